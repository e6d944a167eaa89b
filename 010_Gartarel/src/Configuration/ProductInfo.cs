/*
 * Loads licensing and install settings for the running version from the current user's registry
 * and from a key file beside the executable, and exposes trial, variant, culture and URL values
 * derived from them. The constructor calls GetValuesFromRegistry, which logs the registry tree and
 * then reads or records the install date that DaysRemaining and Expired count from. It then picks
 * a default culture and preset paths, and decodes any stored key for RegisterGartarel to set the
 * variant, licence count and dates. SaveRegKey stores a new key in both places so a later
 * GetValuesFromRegistry finds it. The per-version subkey path uses GetVersionString(1), so each
 * new minor version reads its own subkey and records a fresh install date.
 */
#region Using directives



using System;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using EvbeBex;
using Microsoft.Win32;
using System.Globalization;
using Gartarel;
using Gartarel.Resources;


#endregion

namespace Gartarel.Configuration
{
    /// <summary>
    /// Represents the version of Gartarel that is currently running.
    /// </summary>
    public class ProductInfo
    {
        #region Private Fields

        /// <summary>
        /// Length of the trial in days; DaysRemaining subtracts the whole elapsed days from it.
        /// </summary>
        private const int trialDays = 14;

        /// <summary>
        /// Only read by FullProductName, to append a BETA suffix.
        /// </summary>
        private bool isBeta; // = false;
        /// <summary>
        /// Set by RegisterGartarel from the key's product id; Expired treats Professional and
        /// Standard as never expiring.
        /// </summary>
        public ProductVariants productVariant;

        public FreeRegistrationStates freeRegistrationState;

        /// <summary>
        /// Licence count from the key: field four plus one, int.MaxValue for two product ids, and 0
        /// when the key is empty, malformed or has an unknown id.
        /// </summary>
        private int boughtLicenses;

        public string registrationName;
        public DateTime purchaseDate;
        public DateTime updateableUntil;

        /// <summary>
        /// Optional relative path that HolidaysUrl appends to the download base; null or empty
        /// falls back to the free holiday file.
        /// </summary>
        private string presetHolidayUrl;
        public string presetBackgroundPath;

        #endregion

        #region Props

        public int VersionMajor
        {
            get { 
                // Taken from the entry assembly, i.e. the launched executable's version.
                return System.Reflection.Assembly.GetEntryAssembly().GetName().Version.Major;                
            }
        }

        public double VersionMinor
        {
            get { 
                return System.Reflection.Assembly.GetEntryAssembly().GetName().Version.Minor; 
            }
        }
        #endregion

        #region Fields

        /// <summary>
        /// Stays en-US unless the registry's installation language is german.
        /// </summary>
        private CultureInfo defaultCulture = new CultureInfo("en-US");
        private DateTime releaseDate = new DateTime(2007, 5, 23);
        /// <summary>
        /// MinValue until GetValuesFromRegistry reads or records the install date.
        /// </summary>
        private DateTime trialStart = DateTime.MinValue;        

        /// <summary>
        /// Decoded registration key; when it is empty, RegisterGartarel falls back to Trial.
        /// </summary>
        private string plainKey = ""; 
        #endregion

        #region Constructors

        public ProductInfo()
        {
            // Each construction reads and may write the registry, and it can show an error dialog
            // if the install date cannot be stored.
            GetValuesFromRegistry();
        }

        #endregion

        /// <summary>
        /// Writes the whole HKCU\SOFTWARE\Talbelio tree to the debug log. Any failure is logged and
        /// never stops startup.
        /// </summary>
        public void DumpRegistryValues() {
            try
            {
                Debug.WriteLogLine("DebugRegistryValues()");
                RegistryKey currUserKey = Registry.CurrentUser;
                string vs = this.GetVersionString(1);
                RegistryKey talbeLioKey = currUserKey.OpenSubKey(@"SOFTWARE\Talbelio\");
                if (talbeLioKey != null) {
                    DumpSubKeys(talbeLioKey);
                    talbeLioKey.Close();
                }
            }
            catch (Exception ex) {
                Debug.WriteLogLine(ex);
            }
        }



        /// <summary>
        /// Logs one key's name and values, then recurses into each subkey, closing every key it
        /// opens. Indentation is two spaces per path segment: HKEY_CURRENT_USER\SOFTWARE\X has
        /// three segments, so it gets six spaces.
        /// </summary>
        private void DumpSubKeys(RegistryKey key) {

            if (key != null) { 
                string s = "";
                for (int i = 0; i < key.Name.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries).Length; i++)
                {
                    s += "  ";
                }
                Debug.WriteLogLine(s + key.ToString().ToUpper());
                foreach (string valueName in key.GetValueNames())
                {
                    object value = key.GetValue(valueName);
                    // A value named Key, compared case-insensitively, is logged as asterisks
                    // instead of its content.
                    if (string.Equals(valueName, "Key", StringComparison.OrdinalIgnoreCase))
                    {
                        value = "***";
                    }
                    Debug.WriteLogLine(s + "-" + valueName.ToLower() + ": " + value);
                }
                foreach (string subName in key.GetSubKeyNames())
			    {
                    string subKeyPath = key.Name + @"\" + subName;
                    // key.Name holds the full hive-prefixed path, so the prefix is stripped before
                    // the child is reopened under Registry.CurrentUser.
                    subKeyPath = subKeyPath.Replace(@"HKEY_CURRENT_USER\", "");
                    RegistryKey subKey = Registry.CurrentUser.OpenSubKey(subKeyPath);
                    DumpSubKeys(subKey);
			    }
                key.Close();
            }
        }

        /// <summary>
        /// Reads month/day/year separated by slashes, the format GetValuesFromRegistry writes. Too
        /// few parts, non-numbers or an impossible date are logged and today's date is returned, so
        /// DaysRemaining then counts from today.
        /// </summary>
        public DateTime ParseUSDate(string dateStr) {
            DateTime result;
            try
            {
                string[] tmp = dateStr.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                int month = Convert.ToInt32(tmp[0]);
                int day = Convert.ToInt32(tmp[1]);
                int year = Convert.ToInt32(tmp[2]);
                result = new DateTime(year, month, day);
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                result = DateTime.Now.Date;
            }
            return result;
        }

        public void GetValuesFromRegistry()
        {
            try
            {
                Debug.WriteLogLine("GetValuesFromRegistry()");
                // The dump runs first, so the log shows the registry as found before anything is
                // created.
                DumpRegistryValues();
                RegistryKey key = Registry.CurrentUser;
                string version = GetVersionString(1);
                RegistryKey subKey = key.OpenSubKey(@"SOFTWARE\Talbelio\Gartarel\" + version);
                // An existing install date is parsed; otherwise the versioned subkey is created
                // and today's date is written, which starts the trial now.
                if (subKey != null && subKey.GetValue("Installation-Date") != null)
                {
                    Debug.WriteLogLine(@"SOFTWARE\Talbelio\Gartarel\" + "Installation-Date found: " + subKey.GetValue("Installation-Date"));
                    this.trialStart = this.ParseUSDate((string)subKey.GetValue("Installation-Date"));
                    Debug.WriteLogLine("1: " + this.trialStart);
                }
                else
                {
                    if (subKey != null)
                    {
                        subKey.Close();
                    }
                    try
                    {
                        subKey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Talbelio\Gartarel\" + version);
                        // Written as month/day/year without zero padding, so ParseUSDate reads it
                        // back whatever the system culture is.
                        subKey.SetValue("Installation-Date", DateTime.Now.Month + "/" + DateTime.Now.Day + "/" + DateTime.Now.Year);

                        trialStart = DateTime.Now;
                        Debug.WriteLogLine("1a: " + this.trialStart);
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLogLine(ex);
                        // If the subkey cannot be created, trialStart stays MinValue and the
                        // registry error is shown.
                        MessageBoxEx.Show(Strings.ERROR_REGISTRY, "Gartarel", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }

                // Reopened because the else branch may have replaced subKey with a new writable
                // handle or left it closed.
                subKey = key.OpenSubKey(@"SOFTWARE\Talbelio\Gartarel\" + version);

                if (subKey != null && subKey.GetValue("Installation-Language") != null)
                {
                    string installationLanguage = (string)subKey.GetValue("Installation-Language");

                    // An exact, case-sensitive match; any other value keeps the en-US default.
                    if (installationLanguage == "german")
                    {
                        defaultCulture = new CultureInfo("de-DE");
                    }
                }
                if (subKey != null && subKey.GetValue("PresetHolidayUrl") != null)
                {
                    // enterprise version no download region for holidays
                    string installationpresetHolidayUrl = (string)subKey.GetValue("PresetHolidayUrl");
                    this.presetHolidayUrl = installationpresetHolidayUrl;

                }
                if (subKey != null && subKey.GetValue("PresetBackgroundPath") != null)
                {
                    string installationpresetBackgroundPath = (string)subKey.GetValue("PresetBackgroundPath");
                    this.presetBackgroundPath = installationpresetBackgroundPath;
                }

                // A key in the registry takes precedence; the key file is read only when the
                // registry has none.
                if (subKey != null && subKey.GetValue("Key") != null)
                {
                    // Key from registry
                    string code = (string)subKey.GetValue("Key");
                    this.plainKey = EvbeBex.Utilities.DecodeRegistrationKey(code);
                    RegisterGartarel();                    
                }
                else
                {

                    // Key from exe dir
                    string fileName = Application.StartupPath + @"\key";
                    Debug.WriteLogLine("Try to read key from file " + fileName);

                    // A missing key file leaves plainKey empty, and RegisterGartarel is not called.
                    if (System.IO.File.Exists(fileName))
                    {
                        string code = System.IO.File.ReadAllText(fileName, System.Text.Encoding.UTF8);
                        this.plainKey = EvbeBex.Utilities.DecodeRegistrationKey(code);
                        RegisterGartarel();
                    }
                    else
                    {
                        Debug.WriteLogLine("No key file");
                    }
                    
                }
            }
            catch (Exception x)
            {
                Debug.WriteLogLine(x);
            }
        }

        /// <summary>
        /// Reads the decoded key as separator-joined fields: 0 is the purchase date, 1 the product
        /// id, 3 the registration name, 4 the licence count minus one and 5 the updateable-until
        /// date.
        /// </summary>
        public void RegisterGartarel()
        {
            try
            {
                if (plainKey == null || plainKey == String.Empty)
                {
                    //this shoult never happen
                    boughtLicenses = 0;
                    productVariant = ProductVariants.Trial;
                    return;
                }

                // With the split capped at six, any further separators stay inside the last field;
                // fewer than six fields reset the variant to Trial.
                string[] tmp = plainKey.Split(new string[] { "|°|" }, 6, StringSplitOptions.None);

                if (tmp.Length != 6)
                {
                    //this shoult never happen
                    boughtLicenses = 0;
                    productVariant = ProductVariants.Trial;
                    return;
                }

                // Example: a field value of 4 gives 5 bought licences. Non-numeric text makes
                // int.Parse throw, and the catch resets the variant to Trial.
                boughtLicenses = int.Parse(tmp[4]) + 1;

                int productID = int.Parse(tmp[1]);

                // Each recognised id sets the variant, and two of them raise the licence count to
                // int.MaxValue. An unknown id keeps the previous variant with zero licences.
                if (productID == 300119932)
                {
                    productVariant = ProductVariants.Professional;
                }
                else if (productID == 300120532) 
                {
                    productVariant = ProductVariants.Standard;
                }
                else if (productID == 300120915)
                {
                    productVariant = ProductVariants.Professional;
                    boughtLicenses = int.MaxValue;
                }
                else if (productID == 300120917)
                {
                    productVariant = ProductVariants.Standard;
                    boughtLicenses = int.MaxValue;
                }
                else if (productID == 100000000)
                {
                    productVariant = ProductVariants.FreeEdition;
                    boughtLicenses = 1;
                    this.freeRegistrationState = FreeRegistrationStates.Registered;
                } 
                else
                {
                    boughtLicenses = 0;
                }

                registrationName = tmp[3];
                // Both dates are parsed day-first with the German culture; if either fails, the
                // catch replaces the variant already chosen with Trial.
                purchaseDate = DateTime.Parse(tmp[0], new CultureInfo("de-DE"));
                updateableUntil = DateTime.Parse(tmp[5], new CultureInfo("de-DE"));
            }
            catch (Exception ex)
            {
                //this shoult never happen
                boughtLicenses = 0;
                productVariant = ProductVariants.Trial;
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Builds major.minor and keeps at most nachkommaStellen characters after the first two.
        /// Example: 2.15 with 1 gives min(3, 4) = 3 characters, "2.1"; 3.0 with 2 gives min(4, 3) =
        /// 3, "3.0". Zero or less returns only the first character.
        /// </summary>
        public string GetVersionString(int nachkommaStellen)
        {
            // padding with a zero is not done
            string version = VersionMajor.ToString() + "." + VersionMinor.ToString();
            if (nachkommaStellen <= 0)
            {
                return version.Substring(0, 1);
            }
            int maxLength = Math.Min(2 + nachkommaStellen, version.Length);
            return version.Substring(0, maxLength);
        }

        public CultureInfo DefaultCulture
        {
            get
            {
                return defaultCulture;
            }
        }

        /// <summary>
        /// Always reports Free Edition with the minor version as the release number, plus BETA when
        /// isBeta is set; productVariant does not affect it.
        /// </summary>
        public string FullProductName
        //usually this is used in titlebars
        {
            get
            {
                string beta = "";

                if (isBeta)
                {
                    beta = " BETA";
                }

                string productName = "";

                string licenses = "";

                licenses = "";
                productName = "Free Edition";
                return "Gartarel " + productName + ", Version 2007 R" + VersionMinor + beta + licenses;
            }
        }

        /// <summary>
        /// Professional and Standard never expire, and Trial expires once DaysRemaining reaches
        /// zero or below. Every other variant, including FreeEdition, is reported as not expired.
        /// </summary>
        public bool Expired
        {
            get
            {
                if (productVariant == ProductVariants.Professional || productVariant == ProductVariants.Standard)
                { return false; }

                if (productVariant == ProductVariants.Trial)
                {
                    if (DaysRemaining <= 0)
                    { return true; }
                    else
                    { return false; }
                }

                return false;

            }
        }

        /// <summary>
        /// Elapsed days are truncated toward zero: 3.6 days since trialStart gives 14 - 3 = 11.
        /// After the trial the value goes negative rather than stopping at zero.
        /// </summary>
        public int DaysRemaining
        {
            get
            {
                try
                {
                    int Total = trialDays - (int)(DateTime.Now - this.trialStart).TotalDays;
                    return Total;
                }
                catch (Exception)
                {
                    
                    return 0;
                }
                
                
            }
        }

        public int EffectiveLicenses
        {
            get
            {
                // Fixed at 1 whatever boughtLicenses holds.
                return 1;
            }
        }

        
        
        public string HolidaysUrl
        {
            get
            {
                string holidays = "http://www.calendar-vendor.example/download/";

                // A preset is appended to the base as it stands; without one, the free holiday
                // file name is used.
                if (!String.IsNullOrEmpty(this.presetHolidayUrl))
                {
                    return holidays + this.presetHolidayUrl;
                }
                else {
                    return holidays + "/holidays2_free.xml";
                }
            }
        }
        /// <summary>
        /// Stores the encoded key in the versioned registry subkey and in a key file beside the
        /// executable, trying each write independently.
        /// </summary>
        internal void SaveRegKey(string code)
        {
            bool gotException = false;
            bool savedToFile = false;

            try
            {
                // write to registry
                RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Talbelio\Gartarel\" + GetVersionString(1), true);

                key.SetValue("Key", code);

                // Set to true only after the registry write succeeds.
                gotException = true;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }

            try
            {
                // write key to exe dir
                string fileName = Application.StartupPath + @"\key";
                System.IO.File.WriteAllText(fileName, code, System.Text.Encoding.UTF8);

                savedToFile = true;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }

            // The error dialog appears only when both the registry write and the file write
            // failed; one success is enough.
            if (!gotException && !savedToFile)
            {
                MessageBoxEx.Show(Strings.ERROR_REGISTRY, "Gartarel", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
