namespace CallaFen
{
    /// <summary>
    /// 键盘窗口消息号
    /// </summary>
    public enum Msgs
    {
        WM_KEYDOWN = 0x0100,
        WM_KEYUP = 0x0101
    }
}
