/*
 * Shows an email's HTML body in an embedded browser and lets the user save or open its attachments
 * from menu items. When the DataContext changes to a DetailMailViewModel, the control blanks the
 * browser and subscribes to that view model, reloading whenever it reports HtmlContent and
 * marshalling to the UI thread when needed. LoadHtml clears the mail temp folder, writes inline
 * resources and Content-ID attachments into it, strips scripts, rewrites "cid:" references to
 * relative paths, saves the page as currentMail.html and navigates to it. CombineInFolder keeps
 * each derived file path inside its target folder. Clicked http and https links are handed to
 * Process.Start instead of the embedded browser.
 */
using System;
using System.Windows;
using System.Diagnostics;
using System.ComponentModel;
using System.Text;
using System.Security.AccessControl;
using System.Windows.Forms;

// Custom stuff
using EmailModule;
using Rebex.Security.Certificates;
using Rebex.Net;
using Rebex.Mail;
using System.Windows.Controls;
using BLL.Trace;
using System.IO;
using Gartarel.StandardModules.Agenda.ViewModels;
using MenuItem = System.Windows.Controls.MenuItem;

namespace Gartarel.StandardModules.Agenda.Controls
{
    /// <summary>
    /// Interaction logic for MailControl.xaml
    /// </summary>
    public partial class MailControl : DetailControl
    {
        public MailControl()
        {
            InitializeComponent();
            // Each new DataContext is wired up here, so the control reacts to every view model it
            // is given.
            DataContextChanged += MailControl_DataContextChanged;
        }

        void MailControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (this.DataContext != null)
                {
                    // A DataContext of any other type makes this cast throw; the exception is
                    // traced below rather than propagated.
                    DetailMailViewModel mailVM = (DetailMailViewModel) this.DataContext;

                    // Marks the new mail as not yet loaded and shows an empty page, so the
                    // previous mail's body is not visible while the new content arrives.
                    mailVM.ContentLoaded = false;
                    LoadHtml("<html></html>");
                    mailVM.PropertyChanged += mailVM_PropertyChanged;
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        void mailVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "HtmlContent")
                {
                    // PropertyChanged may be raised off the UI thread, and the browser can only be
                    // touched on the dispatcher thread, so the reload is queued with BeginInvoke.
                    if (!this.CheckAccess())
                    {
                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            try
                            {
                                // DataContext is read when the queued work runs, not when the
                                // event fired, so it may be a different view model or null by
                                // then.
                                DetailMailViewModel mailVM = (DetailMailViewModel)this.DataContext;
                                if (mailVM == null) return;

                                LoadHtml(mailVM.HtmlContent);
                                mailVM.ContentLoaded = true;
                            }
                            catch (Exception ex)
                            {
                                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                            }
                        }));
                    }
                    else
                    {
                        DetailMailViewModel mailVM = (DetailMailViewModel)this.DataContext;
                        if (mailVM != null)
                        {
                            LoadHtml(mailVM.HtmlContent);
                            mailVM.ContentLoaded = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        public DetailMailViewModel ViewModel
        {
            get { return this.DataContext as DetailMailViewModel; }
            // Setting the view model reloads the page at once instead of waiting for a HtmlContent
            // notification.
            set
            {
                this.DataContext = value;
                if (value != null)
                    LoadHtml(value.HtmlContent);
            }
        }

        private void DetailControl_Loaded(object sender, RoutedEventArgs e)
        {
            LoadHtml(ViewModel.HtmlContent);
        }



        /// <summary>
        /// Does nothing when the browser is not yet created or html is null; file extraction runs
        /// only when the current message has an HTML body.
        /// </summary>
        internal void LoadHtml(string html)
        {
            if (webBrowserEmail != null && html != null)
            {
                MailMessage mm = null;
                if (ViewModel.CurrentMCEmail != null)
                    mm = ViewModel.CurrentMCEmail.mailMessage;

                if (mm != null && mm.HasBodyHtml)
                {
                    // Delete previous temporary files
                    foreach (string fToDelete in Directory.GetFiles(EmailApp.Instance.MailTemp))
                    {
                        // Every file except the page itself is removed, so images from an earlier
                        // mail do not stay next to the new one. Locked files are skipped with a
                        // warning, but any other IO error escapes LoadHtml.
                        if (!string.IsNullOrEmpty(fToDelete) && !fToDelete.EndsWith(@"currentMail.html"))
                        {
                            try
                            {
                                File.Delete(fToDelete);
                            }
                            catch (UnauthorizedAccessException uaEx)
                            {
                                Tracer.Instance.WriteLine("MailView_ViewMail::UnauthorizedAccessException while cleaning up. Skipping..." + uaEx.Message, Tracer.MessageTypes.Warning);
                            }
                        }
                    }

                    // Extract resources
                    if (mm.Resources.Count > 0)
                    {

                        foreach (LinkedResource resource in mm.Resources)
                        {
                            try
                            {
                                string filePath;
                                // Resources are saved under their Content-ID so the rewritten
                                // "cid:" links below point at them; without a Content-ID the file
                                // name is used instead.
                                if (resource.ContentId != null)
                                    filePath = CombineInFolder(EmailApp.Instance.MailTemp, resource.ContentId.Id);
                                else
                                    filePath = CombineInFolder(EmailApp.Instance.MailTemp, resource.FileName);
                                // A failure is logged per resource and the loop continues with the
                                // next one.
                                resource.Save(filePath);
                            }
                            catch (Exception ex)
                            {
                                Tracer.Instance.WriteLine("MailView_ViewMail::Unable to save linked ressource: " + ex.Message, Tracer.MessageTypes.Error);
                            }
                        }
                    }
                    // Extract embedded attachments
                    if (mm.Attachments.Count > 0)
                    {
                        foreach (Attachment attachment in mm.Attachments)
                        {
                            // Only attachments carrying a Content-ID can be referenced from the
                            // HTML, so the others are not written to the temp folder.
                            if (attachment.ContentId != null)
                            {
                                try
                                {
                                    string filePath = CombineInFolder(EmailApp.Instance.MailTemp, attachment.ContentId.Id);
                                    attachment.Save(filePath);
                                }
                                catch (Exception ex)
                                {
                                    Tracer.Instance.WriteLine("MailView_ViewMail::Unable to save attachment: " + ex.Message, Tracer.MessageTypes.Error);
                                }
                            }
                        }
                    }
                }

                // Script and iframe blocks and script attributes are removed before the page is
                // written to disk and shown.
                string htmlClean = Utility.StripBlock(html, "script");
                htmlClean = Utility.StripBlock(htmlClean, "iframe");
                htmlClean = Utility.StripScriptAttributes(htmlClean);
                // For example, src="cid:logo1" becomes src="./logo1", which resolves next to
                // currentMail.html in the temp folder where the resource was saved as logo1.
                htmlClean = htmlClean.Replace("cid:", "./");
                string htmlFilePath = Path.Combine(EmailApp.Instance.MailTemp, "currentMail.html");
                File.WriteAllText(htmlFilePath, htmlClean, Encoding.UTF8);
                Uri navUri = new Uri("file://" + htmlFilePath.Replace(@"\", @"/"));

                webBrowserEmail.Navigate(navUri);
            }
        }

        /// <summary>
        /// An empty baseFolder means the current directory. Both paths are made absolute, so ".."
        /// segments and rooted names are resolved first; with base C:\Mail, the name "..\x.txt"
        /// resolves to C:\x.txt, fails the case-insensitive prefix test against "C:\Mail\" and
        /// throws IOException.
        /// </summary>
        private static string CombineInFolder(string baseFolder, string name)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            string rootWithSeparator = root.EndsWith(Path.DirectorySeparatorChar.ToString()) ? root : root + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(root, name));
            if (!fullPath.StartsWith(rootWithSeparator, StringComparison.OrdinalIgnoreCase))
                throw new IOException("File name '" + name + "' does not resolve to a path inside " + root);
            return fullPath;
        }

        private void menuItemSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each attachment menu item has the AttachedFile of its row as DataContext; its
                // name pre-fills the save dialog.
                AttachedFile file = (sender as MenuItem).DataContext as AttachedFile;
                Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
                sfd.FileName = file.FileName;
                if (sfd.ShowDialog() == true)
                    file.SaveToDisk(sfd.FileName);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        private void menuItemSaveAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    // The try surrounds the whole loop, so one failing attachment stops the rest;
                    // files already written stay on disk.
                    foreach (AttachedFile attachedFile in ViewModel.Attachments)
                    {
                        string filePath = CombineInFolder(fbd.SelectedPath, attachedFile.FileName);
                        attachedFile.SaveToDisk(filePath);
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        private void menuItemOpen_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AttachedFile file = (sender as MenuItem).DataContext as AttachedFile;

                // The attachment is written to the system temp folder and then opened with
                // whatever program is associated with its file type.
                string tempPath = CombineInFolder(System.IO.Path.GetTempPath(), file.FileName);

                file.SaveToDisk(tempPath);
                Process.Start(tempPath);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        private void menuItemOpen_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                MenuItem menuItem = sender as MenuItem;
                AttachedFile file = menuItem.DataContext as AttachedFile;

                // Open is disabled only when FileExtensionBig equals "EXT" exactly; the comparison
                // is case-sensitive.
                menuItem.IsEnabled = file.FileExtensionBig != "EXT";
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        private void webBrowserEmail_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                var doc = webBrowserEmail.Document as mshtml.HTMLDocument;
                // Clearing each link's target keeps clicks in this browser window, so they pass
                // through webBrowserEmail_Navigating below.
                foreach (mshtml.HTMLAnchorElement link in doc.links)
                {
                    link.target = "";
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        private void webBrowserEmail_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            try
            {
                if (e.Uri == null) return;

                string url = e.Uri.AbsoluteUri as string;
                // Only http and https addresses are redirected; file URIs such as the generated
                // currentMail.html still load in the embedded browser.
                if (url.StartsWith("http://") || url.StartsWith("https://"))
                {
                    Process.Start(url);
                    // Cancelling stops the embedded browser from loading the page that was just
                    // opened externally.
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }
    }
}
