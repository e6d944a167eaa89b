namespace SyncService.Classes
{
    /// <summary>
    /// Application wide constatns
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Distinct from ApplicationConfig.GartarelVersion; the two are not kept in step by this
        /// code.
        /// </summary>
        public const string version = "4";
        
    }
}
