/*
 * Holds one version string constant with the value "1".
 */
namespace NorvaTro.Classes
{
    public class Constants
    {
        public const string version = "1";
    }
}
