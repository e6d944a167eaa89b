using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DevExpress.XtraRichEdit.Services;

namespace EmailModule
{
    public partial class MailDetail
    {
        /// <summary>
        /// Gives the HTML export of the editor its image URIs: each image is saved as a PNG in the
        /// "_files" folder below the given folder, where getLinkedRes picks it up again as a
        /// linked resource of the mail.
        /// </summary>
        public class UriProvider : IUriProvider
        {
            private readonly string directory;

            public UriProvider(string directory)
            {
                this.directory = directory;
            }

            public string CreateImageUri(string rootUri, Image image, string relativeUri)
            {
                string dir = Path.Combine(directory, "_files");
                Directory.CreateDirectory(dir);
                string name = "image" + Guid.NewGuid().ToString("N");
                image.Save(Path.Combine(dir, name + ".png"), ImageFormat.Png);
                return "_files/" + name + ".png";
            }

            public string CreateCssUri(string rootUri, string styleText, string relativeUri)
            {
                return string.Empty;
            }
        }
    }
}
