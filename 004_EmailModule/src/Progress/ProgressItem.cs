namespace EmailModule.Progress
{
    /// <summary>
    /// One row of the send/receive progress: an account (-1 is the outbox) with its status.
    /// </summary>
    public class ProgressItem
    {
        public int AccountId { get; private set; }
        public string Name { get; private set; }
        public int MaxValue { get; set; }
        public int CurrentValue { get; set; }
        public string StatusText { get; set; }

        public ProgressItem(int accountId, string name, int maxValue, int currentValue, string statusText)
        {
            AccountId = accountId;
            Name = name;
            MaxValue = maxValue;
            CurrentValue = currentValue;
            StatusText = statusText;
        }
    }
}
