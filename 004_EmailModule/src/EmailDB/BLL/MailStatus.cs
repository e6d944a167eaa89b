namespace EmailModule.EmailDB.BLL
{
    /// <summary>
    /// Values of EMAIL.STATUSVAL.
    /// </summary>
    public enum EmailStatus
    {
        New = 0,
        Read = 1,
        Answered = 2,
        Forwarded = 3
    }

    /// <summary>
    /// The STATUSVAL a mail takes from its IMAP flags (\Seen, \Answered).
    /// </summary>
    public static class MailKeywordFlags
    {
        public const int Fresh = (int)EmailStatus.New;
        public const int Read = (int)EmailStatus.Read;
        public const int Replied = (int)EmailStatus.Answered;
    }

    /// <summary>
    /// Values of EMAIL.CATEGORYVAL; 0 is no category.
    /// </summary>
    public enum MailCategoryTypes
    {
        DEFAULT = 0
    }
}
