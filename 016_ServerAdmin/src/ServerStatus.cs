namespace ServerAdmin
{
    /// <summary>
    /// The outcome of a web service availability check (the same values as GuidedHelp's
    /// HelperClass.ServerStatus).
    /// </summary>
    public enum ServerStatus
    {
        UnknownError = 0,
        Avail = 1,
        WrongServer = 2,
        NoServer = 3
    }
}
