namespace EmailModule.Properties
{
    /// <summary>
    /// The iPad view names the module's image set Properties.Resources; it is the one set in Res.Images.
    /// </summary>
    public class Resources : EmailModule.Res.Images
    {
        internal Resources() { }
    }
}
