namespace CallaFen
{
    /// <summary>
    /// 鼠标窗口消息号 (WM_xxx)
    /// </summary>
    public enum WindowsMessages
    {
        MOUSEMOVE = 0x0200,
        LBUTTONUP = 0x0202,
        RBUTTONUP = 0x0205
    }
}
