/*
 * Describes one mail attachment, taken either from a file on disk or from an attachment of a mail
 * template, and builds it only through FromPath or FromTemplate. Both factories fill the name, the
 * display name and a readable size, and SaveToDisk later writes the content out from whichever
 * source was recorded. The 16-pixel icon is found lazily from the extension. The first lookup from
 * any instance reads the extension-to-icon map from the Windows registry into a static table that
 * all instances share, and each icon is then pulled from its resource file through shell32.
 */
using System;
using System;
using System.Linq;
using System.IO;
using System.Collections;
using Microsoft.Win32;
using System.Drawing;
using System.Runtime.InteropServices;
using BLL.Trace;
using BLL.Resources;


namespace EmailModule
{
    public class AttachedFile
    {
        /// <summary>
        /// Decides where SaveToDisk reads the content from: Disk uses Path, TemplateMail uses
        /// TemplateAttachement.
        /// </summary>
        public enum FileSources
        {
            Disk,
            TemplateMail
        };
        public FileSources FileSource { get; set; }
        /// <summary>
        /// Passed as the instance handle to every ExtractIcon call made by GetIcon; it is static,
        /// so one value serves all attachments.
        /// </summary>
        public static IntPtr Handle;
        public string Path { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// Lower-case extension with the dot, e.g. "Report.PDF" gives ".pdf"; this is the key
        /// GetIcon looks up.
        /// </summary>
        public string FileExtension => System.IO.Path.GetExtension(FileName).ToLower();
        /// <summary>
        /// Upper-case extension without the dot, e.g. "Report.PDF" gives "PDF".
        /// </summary>
        public string FileExtensionBig => System.IO.Path.GetExtension(FileName).ToUpper().Trim(new char[] { '.' });

        public string DisplayName { get; set; }
        public string Size { get; set; }
        public Rebex.Mail.Attachment TemplateAttachement { get; set; }

        private Image icon;
        public Image Icon
        {
            get
            {
                // Cached per instance, so the registry and shell32 are used at most once per
                // attachment; a null from GetIcon is not kept and is tried again on the next read.
                if (this.icon == null)
                    this.icon = this.GetIcon(this.FileExtension);
                return this.icon;
            }
        }

        /// <summary>
        /// Private so that instances come only from the two factories, which set FileSource
        /// together with Path or TemplateAttachement.
        /// </summary>
        private AttachedFile() { }

        /// <summary>
        /// Cretes info about attached file from mail template
        /// </summary>
        /// <param name="attachment"></param>
        /// <returns></returns>
        public static AttachedFile FromTemplate(Rebex.Mail.Attachment attachment)
        {
            // A null attachment gives null rather than an exception.
            if (attachment == null)
                return null;
            AttachedFile file = new AttachedFile();
            file.FileSource = FileSources.TemplateMail;
            file.FileName = attachment.FileName;
            file.TemplateAttachement = attachment;
            file.DisplayName = attachment.DisplayName;

            long size = attachment.GetContentLength();
            // Integer division truncates: 1023 gives "1023 B", 1536 gives "1 kB", and 5,000,000
            // gives 5000000/1024 = 4882, then 4882/1024 = 4, so "4 MB".
            if (size < 1024)
                file.Size = size + " B";
            else if (size < (1024 * 1024))
                file.Size = (size / 1024).ToString() + " kB";
            else
                file.Size = (size / 1024 / 1024).ToString() + " MB";

            return file;
        }
        /// <summary>
        /// Takes file path and creates logical representation of file
        /// </summary>
        /// <param name="path">
        /// Selected file
        /// </param>
        /// <returns></returns>
        public static AttachedFile FromPath(string path)
        {
            // A missing file or any failure while reading it returns null instead of throwing.
            try
            {
                if (!File.Exists(path))
                    return null;
                FileInfo info = new FileInfo(path);
                if (info == null)
                    return null;
                AttachedFile file = new AttachedFile();
                file.FileSource = FileSources.Disk;
                file.Path = path;
                file.FileName = System.IO.Path.GetFileName(path);
                // Disk files show their bare file name, without the folder.
                file.DisplayName = System.IO.Path.GetFileName(path);
                if (info.Length < 1024)
                    file.Size = info.Length + " B";
                else if (info.Length < (1024 * 1024))
                    file.Size = (info.Length / 1024).ToString() + " kB";
                else
                    file.Size = (info.Length / 1024 / 1024).ToString() + " MB";
                return file;       
            }
            catch
            {
                return null;
            }                            
        }

        /// <summary>
        /// File.Copy is called without overwrite, so an existing file at fullPath makes it throw;
        /// template attachments are written by the Rebex attachment itself.
        /// </summary>
        public void SaveToDisk(string fullPath)
        {
            if (this.FileSource == FileSources.Disk)
            {
                File.Copy(this.Path, fullPath);
            }
            else
            {
                this.TemplateAttachement.Save(fullPath);
              }
        }

        public override string ToString()
        {
            return this.FileName;
        }

        /// <summary>
        /// Icons for all file types
        /// </summary>
        static Hashtable icons;

        /// <summary>
        /// Win32 ExtractIconA returns a handle to the icon at the given index in the given file, or
        /// zero when there is none.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "ExtractIconA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr ExtractIcon(int hInst, string lpszExeFileName, int nIconIndex);

        /// <summary>
        /// Maps each extension key under HKEY_CLASSES_ROOT to the icon location of its file type.
        /// An extension key's default value names a type, and that type's DefaultIcon subkey holds
        /// a location such as "path,index", stored here with quotes removed. Extensions without a
        /// type or without DefaultIcon are left out.
        /// </summary>
        private Hashtable LoadFileTypeAndIcon()
        {
            try
            {
                RegistryKey regRoot = Registry.ClassesRoot;
                string[] strKeys = regRoot.GetSubKeyNames();

                Hashtable ht = new Hashtable();

                foreach (string _key in strKeys)
                {
                    if (string.IsNullOrEmpty(_key))
                        continue;

                    // Only keys whose name starts with a dot are extensions; type keys and all
                    // others are skipped.
                    int _dotIndex = _key.IndexOf(".");

                    if (_dotIndex == 0)
                    {
                        RegistryKey regKey = regRoot.OpenSubKey(_key);

                        if (regKey != null)
                        {
                            object objValue = regKey.GetValue("");

                            if (objValue != null)
                            {
                                string strDefaultIcon = objValue.ToString() + "\\DefaultIcon";

                                RegistryKey regDefaultIcon = regRoot.OpenSubKey(strDefaultIcon);

                                if (regDefaultIcon != null)
                                {
                                    object objValueDefaultIcon = regDefaultIcon.GetValue("");
                                    if (objValueDefaultIcon != null)
                                    {
                                        string _value = objValueDefaultIcon.ToString().Replace("\"", "");
                                        // Keys are stored as the registry spells them, and the
                                        // Hashtable compares them case-sensitively, so an
                                        // extension registered in upper case does not match the
                                        // lowered lookup in GetIcon.
                                        ht.Add(_key, _value);
                                    }

                                    regDefaultIcon.Close();
                                }

                                regKey.Close();
                            }
                        }
                    }
                }

                regRoot.Close();

                return ht;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Turns an extension into a 16x16 image. No registry entry, or an empty one, gives the
        /// world_16 fallback image. A failed extraction gives null, and so does any exception,
        /// which is first written to the tracer.
        /// </summary>
        private Image GetIcon(string fileType)
        {
            try
            {
                // Filled on first use and kept for the life of the process, so later registry
                // changes are not seen.
                if (icons == null)
                    icons = this.LoadFileTypeAndIcon();

                fileType = fileType.ToLower();
                if (!icons.ContainsKey(fileType))
                    return EmailModule.Res.Images.world_16;

                string data = icons[fileType].ToString();
                if (string.IsNullOrEmpty(data))
                    return EmailModule.Res.Images.world_16;

                string strFileName = "";
                int iIndex = 0;
                string strIconSection = "";


                // Splits "file,index": "C:\x.dll,-3" gives the file "C:\x.dll" and index -3, which
                // is raised to 0 below. With no comma, or a comma at position 0, the whole string
                // is the file and the index stays 0. A non-numeric index makes int.Parse throw,
                // which ends in the catch and returns null.
                int i = data.IndexOf(",");
                if (i > 0)
                {
                    strFileName = data.Substring(0, i);
                    strIconSection = data.Substring(i + 1);
                }
                else
                {
                    strFileName = data;
                }
                if (!string.IsNullOrEmpty(strIconSection))
                {
                    iIndex = int.Parse(strIconSection);
                    if (iIndex < 0)
                        iIndex = 0;
                }

                IntPtr hIcon = ExtractIcon(Handle.ToInt32(), strFileName, iIndex);
                if (hIcon != IntPtr.Zero)
                {
                    Icon domIcon = System.Drawing.Icon.FromHandle(hIcon);
                    Bitmap bit = domIcon.ToBitmap();
                    // The extracted icon is shrunk to a 16x16 thumbnail whatever its source size.
                    Image img = bit.GetThumbnailImage(16, 16, null, IntPtr.Zero);
                    return img;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
        }
    }
}
