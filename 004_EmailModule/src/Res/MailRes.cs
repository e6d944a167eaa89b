namespace EmailModule.Res
{
    /// <summary>
    /// The views name the module's image set MailRes; it is the one set in Images.
    /// </summary>
    public class MailRes : Images
    {
        internal MailRes() { }
    }
}
