namespace NetManager
{
    /// <summary>
    /// Processor passes "finish" as message when the FTP transfer state returns to None.
    /// </summary>
    public delegate void MyProgress(long total, long value, string message);

    public delegate void NetHandler(object param);
}
