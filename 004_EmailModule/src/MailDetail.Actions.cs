namespace EmailModule
{
    public partial class MailDetail
    {
        /// <summary>
        /// What the compose window was opened for.
        /// </summary>
        public enum Actions
        {
            NewMail,
            Reply,
            ReplyAll,
            Forward,
            Resume
        }
    }
}
