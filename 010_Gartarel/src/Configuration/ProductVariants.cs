namespace Gartarel.Configuration
{
    /// <summary>
    /// Progress of the free edition's registration on this machine.
    /// </summary>
    public enum FreeRegistrationStates
    {
        /// <summary>
        /// No Info is available
        /// </summary>
        Unknown,
        /// <summary>
        /// Request for Registration sent
        /// </summary>
        RegistrationRequested,
        /// <summary>
        /// Local System is registered
        /// </summary>
        Registered
        
    }

    /// <summary>
    /// The edition the program runs as.
    /// </summary>
    public enum ProductVariants
    {
        Trial, Professional, Standard, FreeEdition,
        /// <summary>
        /// What a registration code that registers nothing leaves: ProductInfo.RegisterGartarel falls back to Trial
        /// for an empty, unreadable or malformed key.
        /// </summary>
        Invalid = Trial
    }
}
