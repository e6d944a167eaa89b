/*
 * The Create button writes a trace archive to a fixed path in the temp folder through
 * Tracer.Instance.CreateXIP, and enables Upload only when that call returns true. The Upload
 * button opens a modal BugUploader for the path stored in the filename field. That field is the
 * only state the two handlers share, so Upload relies on Create having run first.
 */
using System;
using System.Windows.Forms;
using Ionic.Zip;
using BLL.Trace;
using BLL.Views;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace LogCreator
{
    /// <summary>
    /// Main Form
    /// </summary>
    public partial class Form1 : XtraForm
    {
        /// <summary>
        /// Stays empty until Create runs, and Upload passes whatever it holds.
        /// </summary>
        private string filename = "";

        /// <summary>
        /// Form constructor
        /// </summary>
        public Form1()
        {
            InitializeComponent();
        }

        #region Click for (Create)
        /// <summary>
        /// Handles Create button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void simpleButtonCreate_Click(object sender, EventArgs e)
        {
            try
            {
                // The name is fixed, so each Create targets the same temp file.
                filename = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "LOG.xip");

                bool val = Tracer.Instance.CreateXIP(true, true, filename);
                // A false result disables Upload again, even after an earlier success.
                simpleButtonUpload.Enabled = val;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Cursor = Cursors.Default;
                Refresh();
            }
        }
        #endregion

        #region AddFileToArchive
        /// <summary>
        /// Copies sourceFile beside itself under newFileName, adds that copy to the archive, then
        /// deletes the copy.
        /// </summary>
        private static void AddFileToArchive(ZipFile archive, string sourceFile, string newFileName)
        {
            string path = System.IO.Path.GetDirectoryName(sourceFile);
            // A leftover file with that name is removed first, because File.Copy without overwrite
            // throws when the target exists.
            if (System.IO.File.Exists(System.IO.Path.Combine(path, newFileName)))
            {
                System.IO.File.Delete(System.IO.Path.Combine(path, newFileName));
            }
            System.IO.File.Copy(sourceFile, System.IO.Path.Combine(path, newFileName));
            archive.AddFile(System.IO.Path.Combine(path, newFileName));
            if (System.IO.File.Exists(System.IO.Path.Combine(path, newFileName)))
                System.IO.File.Delete(System.IO.Path.Combine(path, newFileName));
        }
        #endregion

        #region Click For (Upload)
        /// <summary>
        /// Handles the upload event on the opened log file.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            try
            {
                BugUploader upload = new BugUploader(filename);
                upload.ShowDialog(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

    }
}
