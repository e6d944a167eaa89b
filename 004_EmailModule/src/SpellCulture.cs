using System.Globalization;

namespace EmailModule
{
    /// <summary>
    /// One entry of the compose window's spell-check language list: an installed dictionary
    /// folder and its culture (none for the default entry).
    /// </summary>
    public class SpellCulture
    {
        public string DirectoryName { get; set; }
        public CultureInfo Culture { get; set; }

        public override string ToString()
        {
            return Culture != null ? Culture.DisplayName : string.Empty;
        }
    }
}
