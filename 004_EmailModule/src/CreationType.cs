namespace EmailModule
{
    /// <summary>
    /// Where the compose window stores the mail it creates: in the drafts or in the outbox (to be sent).
    /// </summary>
    public enum CreationType
    {
        draft,
        Outbox
    }
}
