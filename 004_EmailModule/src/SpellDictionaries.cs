/*
 * Finds spell-check dictionaries in a shared application-data folder and loads them for the
 * DevExpress spell checker. The singleton Instance builds the DICTIONARIES table, turns each
 * subfolder into a dictionary object plus a SpellCulture entry through ParseDirectory, then starts
 * loading the current UI culture's dictionaries on a background thread. Load and LoadAll load the
 * dictionary objects held in the table and raise DictionaryLoaded, while ParseDirectory raises
 * SpellCulturesChanged. The flags IsCulturesLoaded, IsLoaded and AllLoadedAutoLanguage tell
 * callers which stage has finished.
 */
using System;
using System.IO;
using System.Data;
using System.Globalization;
using System.Collections.Generic;
using System.Threading;
using DevExpress.XtraSpellChecker;
using BLL.Trace;

namespace EmailModule
{
    public class SpellDictionaries
    {
        /// <summary>
        /// One row per usable dictionary folder: folder name, CultureInfo, its display name and the
        /// unloaded dictionary object that Load and LoadAll later load.
        /// </summary>
        public DataTable dtDictionaries;
        /// <summary>
        /// Rebuilt by ParseDirectory in step with dtDictionaries, except that it always starts with
        /// one default SpellCulture that has no matching row.
        /// </summary>
        public List<SpellCulture> spellCultures = new List<SpellCulture>();
        
        private bool isCulturesLoaded = false;
        public bool IsCulturesLoaded { get { return isCulturesLoaded; } }

        /// <summary>
        /// Prüft, ob für ein bestimmtes Wörterbuch (Verzeichnis) bereits installiert ist
        /// </summary>
        /// <param name="p_strDirectoryName">Verzeichnisname, z.B. en_US</param>
        public bool IsDictionaryInstalled(String p_strDirectoryName)
        {
            foreach (SpellCulture sc in this.spellCultures)
            {
                // Entries without a DirectoryName, such as the default entry added first if it
                // leaves the name unset, never match.
                if (sc.DirectoryName != null && sc.DirectoryName == p_strDirectoryName)
                    return true;
            }
            return false;
        }

        private bool isLoaded = false;
        public bool IsLoaded { get { return isLoaded; } }

        public event EventHandler SpellCulturesChanged;
        
        public event EventHandler DictionaryLoaded;
        public static string DictionariesBasePath
        {
            get
            {
                string appDataAllUsersPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                // A fixed subfolder under the all-users application-data folder.
                string dictDir = Path.Combine(appDataAllUsersPath, "talbelio\\Gartarel\\Dictionaries");

                try
                {
                    // A failure to create the folder is only traced, and the path is still
                    // returned, so a later directory scan can fail instead.
                    if (!Directory.Exists(dictDir))
                        Directory.CreateDirectory(dictDir);
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString());
                }
                return dictDir;
            }
        }

        /// <summary>
        /// Private so that every caller goes through Instance, which also sets up the table before
        /// any parse.
        /// </summary>
        private SpellDictionaries()
        {
        }

        static SpellDictionaries instance;
        
        public static SpellDictionaries Instance
        {
            get
            {                
                  if (instance == null)
                  {
                      instance = new SpellDictionaries();
                      // The columns must exist before ParseDirectory, which fills them by name.
                      instance.dtDictionaries = new DataTable("DICTIONARIES");
                      instance.dtDictionaries.Columns.Add("NAME", typeof(String));
                      instance.dtDictionaries.Columns.Add("CULTURE", typeof(string));
                      instance.dtDictionaries.Columns.Add("CULTURE_DISPLAY", typeof(string));
                      instance.dtDictionaries.Columns.Add("DICT", typeof(SpellCheckerDictionaryBase));

                      instance.ParseDirectory();
                      // Starts on a worker thread, so the dictionaries are usually still unloaded
                      // when Instance returns; IsLoaded and DictionaryLoaded signal the end.
                      instance.LoadAsync(CultureInfo.CurrentUICulture.ToString());
                  }
                return instance;
            }
        }

        private bool loadingDictionary = false;

        public void LoadAsync(String culture)
        {
            try
            {
                // Skips the request while a load or a scan has the flag set, so a second culture
                // asked for during that time is not loaded.
                if (loadingDictionary)
                    return;
                                
                loadingDictionary = true;
                Thread t = new Thread(Load);
                t.IsBackground = true;
                t.Start(culture);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Runs on the worker thread when reached through LoadAsync, so DictionaryLoaded handlers
        /// run on that thread too.
        /// </summary>
        public void Load(object cultureObj)
        {
            try
            {
                loadingDictionary = true;
                isLoaded = false;

                // Appending an empty string turns a null argument into "" rather than throwing.
                String culture = cultureObj + "";
                
                foreach (DataRow dr in dtDictionaries.Rows)
                {
                    SpellCheckerDictionaryBase dict = (SpellCheckerDictionaryBase)dr["DICT"];

                    // Compares culture names as text, for example "de-DE" against the CultureInfo
                    // set from a folder named de_DE; already loaded dictionaries are not loaded
                    // again.
                    if (dict.Culture.ToString() == culture && !dict.Loaded)
                        dict.Load();
                }

                loadingDictionary = false;
                isLoaded = true;

                if (DictionaryLoaded != null)
                    DictionaryLoaded(this, new EventArgs());
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
            finally
            {
                // Repeated in finally so a failing dictionary still clears the busy flag and lets
                // later LoadAsync calls through.
                loadingDictionary = false;
                isLoaded = true;
            }
        }

        public void ParseDirectory()
        {
            isCulturesLoaded = false;
            
            DirectoryInfo dirInfo = new DirectoryInfo(DictionariesBasePath);

            // Both lists are cleared before the scan, so calling this again replaces the entries
            // rather than adding duplicates.
            dtDictionaries.Rows.Clear();
            this.spellCultures.Clear();
            
            this.spellCultures.Add(new SpellCulture());
            
            DirectoryInfo[] subDirs = dirInfo.GetDirectories();
            foreach (DirectoryInfo subDir in subDirs)
            {
                SpellCheckerDictionaryBase dict = null;

                // Only files directly in the subfolder count; the first entry returned for each
                // extension is used.
                FileInfo[] txtFiles = subDir.GetFiles("*.txt", SearchOption.TopDirectoryOnly);
                FileInfo[] xlgFiles = subDir.GetFiles("*.xlg", SearchOption.TopDirectoryOnly);
                FileInfo[] affFiles = subDir.GetFiles("*.aff", SearchOption.TopDirectoryOnly);
                FileInfo[] dicFiles = subDir.GetFiles("*.dic", SearchOption.TopDirectoryOnly);

                // A folder with all three iSpell files is treated as iSpell even if it also holds
                // a .dic file.
                if (txtFiles.Length > 0 && xlgFiles.Length > 0 && affFiles.Length > 0)
                {
                    //Diktionär vom Typ iSpell
                    SpellCheckerISpellDictionary iSpell = new SpellCheckerISpellDictionary();

                    iSpell.AlphabetPath = txtFiles[0].FullName;
                    iSpell.DictionaryPath = xlgFiles[0].FullName;
                    iSpell.GrammarPath = affFiles[0].FullName;

                    dict = iSpell;
                }
                else if (affFiles.Length > 0 && dicFiles.Length > 0)
                {
                    //Diktionär vom Typ OpenOffice
                    SpellCheckerOpenOfficeDictionary openOffice = new SpellCheckerOpenOfficeDictionary();

                    openOffice.DictionaryPath = dicFiles[0].FullName;
                    openOffice.GrammarPath = affFiles[0].FullName;

                    dict = openOffice;
                }

                if (dict != null)
                {
                    // A folder whose name gives no culture is skipped entirely, with neither a row
                    // nor a SpellCulture.
                    CultureInfo cultureInfo = AssumeCultureFromDir(subDir.Name);

                    if (cultureInfo != null)
                    {
                        dict.Culture = cultureInfo;

                        DataRow dr = dtDictionaries.NewRow();
                        dr["NAME"] = subDir.Name;
                        dr["CULTURE"] = cultureInfo;
                        dr["CULTURE_DISPLAY"] = cultureInfo.DisplayName;
                        dr["DICT"] = dict;

                        dtDictionaries.Rows.Add(dr);

                        SpellCulture sc = new SpellCulture();
                        sc.DirectoryName = subDir.Name;
                        sc.Culture = cultureInfo;
                        spellCultures.Add(sc);
                    }
                }
            }

            isCulturesLoaded = true;
            // Also clears the load guard, so a LoadAsync that overlapped this scan does not leave
            // it set.
            loadingDictionary = false;

            if(SpellCulturesChanged != null)
                SpellCulturesChanged(this, new EventArgs());
        }

        private CultureInfo AssumeCultureFromDir(string dirname)
        {
            try
            {
                dirname = dirname.Replace("_", "-");

                // Only the first five characters are used: "de_DE_frami" becomes "de-DE". A name
                // shorter than five characters throws in Substring and ends in the catch.
                CultureInfo ci = new CultureInfo(dirname.Substring(0, 5));

                return ci;
            }
            catch
            {
                // Covers both the short name and a text that CultureInfo does not accept.
                return null;
            }
        }

        private bool allLoadedAutoLanguage = false;

        public bool AllLoadedAutoLanguage
        {
            get { return allLoadedAutoLanguage; }
            set { allLoadedAutoLanguage = value; }
        }

        /// <summary>
        /// Unlike LoadAsync it has no guard, so two calls can run LoadAll on two threads at once.
        /// </summary>
        public void LoadAllAsync()
        {
            try
            {
                Thread t = new Thread(LoadAll);
                t.IsBackground = true;
                t.Start();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        public void LoadAll()
        {
            try
            {
                // Stays false while the dictionaries load; the finally block sets it back to true
                // even after an exception.
                AllLoadedAutoLanguage = false;
                foreach (DataRow dr in dtDictionaries.Rows)
                {
                    SpellCheckerDictionaryBase dict = (SpellCheckerDictionaryBase)dr["DICT"];

                    // Loads every dictionary whatever its culture, skipping those that Load has
                    // already handled.
                    if (!dict.Loaded)
                        dict.Load();
                }

                // As after Load: the compose windows take the dictionaries of their culture that
                // are loaded now.
                if (DictionaryLoaded != null)
                    DictionaryLoaded(this, new EventArgs());
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
            finally
            {
                AllLoadedAutoLanguage = true;
            }
        }
    }
}
