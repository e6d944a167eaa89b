using System;
using System.Drawing;
using System.Windows.Forms;

namespace EmailModule
{
    public partial class MailDetail : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        private void emailAddressEditCC_ActivateNextRequested(object sender, EventArgs e)
        {
            emailAddressEditBCC.Focus();
        }

        void emailAddressEditTo_ActivateNextRequested(object sender, EventArgs e)
        {
            emailAddressEditCC.Focus();
        }

        void richEditControl1_PreparePopupMenu(object sender, DevExpress.XtraRichEdit.PreparePopupMenuEventArgs e)
        {
            bool TxtIsRtf = !String.IsNullOrEmpty(Clipboard.GetText(TextDataFormat.Rtf));
            bool TxtIsText = !String.IsNullOrEmpty(Clipboard.GetText(TextDataFormat.Text));

            DevExpress.XtraRichEdit.RichEditPopupMenu popupMenu = (DevExpress.XtraRichEdit.RichEditPopupMenu)e.Menu;
            Image tempImage = popupMenu.Items[2].Image;
            popupMenu.Items.Remove(popupMenu.Items[2]);

            DevExpress.Utils.Menu.DXMenuItem mnuPastePlainText = new DevExpress.Utils.Menu.DXMenuItem();
            mnuPastePlainText.Caption = Res.Strings.RICHEDIT_CUSTOM_CONTEXT_PASTEPLAIN;
            mnuPastePlainText.Image = (Image)tempImage;
            mnuPastePlainText.Enabled = TxtIsText;
            mnuPastePlainText.Click += new EventHandler(pastePlaneText_Click);
            popupMenu.Items.Insert(2, mnuPastePlainText);

            DevExpress.Utils.Menu.DXMenuItem mnuPasteFormattedText = new DevExpress.Utils.Menu.DXMenuItem();
            mnuPasteFormattedText.Caption = Res.Strings.RICHEDIT_CUSTOM_CONTEXT_PASTEFORMATTED;
            mnuPasteFormattedText.Image = (Image)tempImage;
            mnuPasteFormattedText.Enabled = TxtIsRtf;
            mnuPasteFormattedText.Click += new EventHandler(pasteFormattedText_Click);
            popupMenu.Items.Insert(3, mnuPasteFormattedText);
        }

        void pastePlaneText_Click(object sender, EventArgs e)
        {
            string s = Clipboard.GetText(TextDataFormat.Text);
            DevExpress.XtraRichEdit.API.Native.DocumentPosition target = richEditControl1.Document.CaretPosition;
            richEditControl1.Document.InsertText(target, s);
        }

        void pasteFormattedText_Click(object sender, EventArgs e)
        {
            string s = Clipboard.GetText(TextDataFormat.Rtf);
            DevExpress.XtraRichEdit.API.Native.DocumentPosition target = richEditControl1.Document.CaretPosition;
            richEditControl1.Document.InsertRtfText(target, s);
        }

        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
