using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Windows.Forms;
using BLL.Trace;
using DevExpress.XtraEditors;

namespace BLL.Views
{
    /// <summary>
    /// Sends a log archive to the support upload folder by FTP and shows how it went. The folder's
    /// address is the setting BugUploadTarget (LogCreator.exe.config).
    /// </summary>
    public class BugUploader : XtraForm
    {
        private readonly string fileName;
        private LabelControl labelStatus;
        private SimpleButton simpleButtonClose;

        public BugUploader(string fileName)
        {
            this.fileName = fileName;

            labelStatus = new LabelControl();
            labelStatus.AutoSize = false;
            labelStatus.SetBounds(12, 12, 360, 60);
            simpleButtonClose = new SimpleButton();
            simpleButtonClose.Text = "Close";
            simpleButtonClose.SetBounds(297, 80, 75, 23);
            simpleButtonClose.DialogResult = DialogResult.OK;

            Text = "Upload log archive";
            ClientSize = new System.Drawing.Size(384, 115);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(labelStatus);
            Controls.Add(simpleButtonClose);
            AcceptButton = simpleButtonClose;
            Shown += BugUploader_Shown;
        }

        private void BugUploader_Shown(object sender, EventArgs e)
        {
            labelStatus.Text = "Uploading " + Path.GetFileName(fileName) + " ...";
            Refresh();
            labelStatus.Text = Upload();
        }

        /// <summary>
        /// Stores the archive under a new name (the current ticks) in the upload folder. Returns the
        /// text to show: the server's answer, or why the upload failed.
        /// </summary>
        private string Upload()
        {
            try
            {
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["BugUploadTarget"] + DateTime.Now.Ticks + Path.GetExtension(fileName));
                request.Method = WebRequestMethods.Ftp.UploadFile;
                byte[] b = File.ReadAllBytes(fileName);
                request.ContentLength = b.Length;
                using (Stream reqStream = request.GetRequestStream())
                    reqStream.Write(b, 0, b.Length);
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                    return string.Format("Upload File Complete, status {0}", response.StatusDescription);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Error while uploading the log archive.");
                return "Unable to send the log archive. " + ex.Message;
            }
        }
    }
}
