/*
 * A fixed-size hint dialog built entirely in code: four controls sit at absolute positions in a
 * 400×170 client area, and the three properties pass straight through to the labels and the check
 * box, so the form keeps no state of its own.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace StandardModules
{
    /// <summary>
    /// A hint with a heading, a text and a "don't show again" box; the caller reads DontShowAgain
    /// after ShowDialog and keeps the choice in the user's settings.
    /// </summary>
    public class InfoMessageBox : XtraForm
    {
        private LabelControl labelHead = new LabelControl();
        private LabelControl labelText = new LabelControl();
        private CheckEdit checkDontShowAgain = new CheckEdit();
        private SimpleButton buttonOk = new SimpleButton();

        public InfoMessageBox()
        {
            Text = "Info";
            ClientSize = new Size(400, 170);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            // The heading font is derived from the form's own font, so only the bold style sets it
            // apart from the body text.
            labelHead.Font = new Font(Font, FontStyle.Bold);
            labelHead.SetBounds(12, 12, 376, 20);
            labelText.SetBounds(12, 40, 376, 60);
            checkDontShowAgain.Text = "Don't show this message again";
            checkDontShowAgain.SetBounds(12, 110, 260, 20);
            buttonOk.Text = "OK";
            // With DialogResult on the button, a click ends a modal ShowDialog with OK without a
            // click handler; AcceptButton makes Enter do the same.
            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.SetBounds(308, 135, 80, 25);
            Controls.AddRange(new Control[] { labelHead, labelText, checkDontShowAgain, buttonOk });
            AcceptButton = buttonOk;
        }

        public string InfoHead { get { return labelHead.Text; } set { labelHead.Text = value; } }

        public string InfoText { get { return labelText.Text; } set { labelText.Text = value; } }

        /// <summary>
        /// There is no setter and nothing here sets the box, so every new dialog starts unchecked.
        /// </summary>
        public bool DontShowAgain { get { return checkDontShowAgain.Checked; } }
    }
}
