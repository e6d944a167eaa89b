/*
 * Keeps a list box of stored signatures in step with the database, and a text box with the
 * selected signature's text. Every change that adds or removes a signature goes through fillList,
 * which reloads all signatures and reselects one by id. Selecting an entry runs showContent, which
 * copies that signature's Content into the text box. Save writes the text box back into the
 * selected Signature object and updates it in place without reloading. Text that was typed but not
 * saved is replaced as soon as another entry is selected, because showContent overwrites the box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EmailModule.EmailDB.BLL;

namespace EmailModule.EmailDB.Views
{
    /// <summary>
    /// Signature manager opened from the account settings: lists the stored signatures, adds a
    /// new one (its name asked by GetSignatureNameView), edits a signature's text and deletes one.
    /// </summary>
    public class ManageSignaturesView : DevExpress.XtraEditors.XtraForm
    {
        private ListBox listSignatures;
        private TextBox txtContent;

        public ManageSignaturesView()
        {
            Text = "Signatures";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(560, 300);

            listSignatures = new ListBox();
            listSignatures.SetBounds(12, 12, 160, 276);
            // The entries are the Signature objects themselves and only their Name is shown, so
            // SelectedItem gives back the full object.
            listSignatures.DisplayMember = "Name";
            listSignatures.SelectedIndexChanged += (s, e) => showContent();
            txtContent = new TextBox();
            txtContent.Multiline = true;
            txtContent.ScrollBars = ScrollBars.Vertical;
            txtContent.SetBounds(180, 12, 276, 276);
            Controls.Add(listSignatures);
            Controls.Add(txtContent);
            // The action buttons share the right-hand column at x 464, each placed 29 pixels below
            // the one before.
            newButton("New...", 12).Click += (s, e) => newSignature();
            newButton("Save", 41).Click += (s, e) => saveSignature();
            newButton("Delete", 70).Click += (s, e) => deleteSignature();
            // Close sits at the bottom of the column. Being the CancelButton, it also answers Esc,
            // and its OK result ends ShowDialog.
            Button close = newButton(Res.Strings.CLOSE, 265);
            close.DialogResult = DialogResult.OK;
            CancelButton = close;

            // Passing -1 opens the form with nothing selected unless a signature has that id, so
            // the text box starts empty and disabled.
            fillList(-1);
        }

        private Button newButton(string text, int top)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(464, top, 84, 23);
            Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Rebuilds the list from DataHandling.getSignatures and selects the entry whose
        /// SignatureId equals selectId. Setting SelectedItem fires SelectedIndexChanged, which
        /// fills the text box.
        /// </summary>
        private void fillList(int selectId)
        {
            listSignatures.Items.Clear();
            foreach (Signature sig in DataHandling.getSignatures())
            {
                listSignatures.Items.Add(sig);
                if (sig.SignatureId == selectId)
                    listSignatures.SelectedItem = sig;
            }
            // Also runs when no entry matched, so the text box is cleared and disabled instead of
            // keeping the previous signature's text.
            showContent();
        }

        private void showContent()
        {
            Signature sig = listSignatures.SelectedItem as Signature;
            txtContent.Text = sig != null ? sig.Content : string.Empty;
            // With nothing selected the box is disabled, so no text can be typed that Save would
            // have no signature to store in.
            txtContent.Enabled = sig != null;
        }

        private void newSignature()
        {
            using (GetSignatureNameView view = new GetSignatureNameView("Signature", "Name of the new signature:"))
            {
                // Cancel, or a name that is blank after trimming, creates nothing.
                if (view.ShowDialog(this) != DialogResult.OK || view.SignatureName.Trim().Length == 0)
                    return;
                Signature sig = new Signature();
                sig.Name = view.SignatureName.Trim();
                sig.Content = string.Empty;
                // Create stores the new empty signature and returns its id. That id is passed to
                // fillList, so the new entry comes back selected and ready for its text.
                fillList(sig.Create(EmailApp.Instance.DataAccess));
            }
        }

        private void saveSignature()
        {
            Signature sig = listSignatures.SelectedItem as Signature;
            if (sig == null)
                return;
            // The list is not reloaded. The edited object is still the list item, so switching
            // back to it shows the saved text.
            sig.Content = txtContent.Text;
            sig.Update(EmailApp.Instance.DataAccess);
        }

        private void deleteSignature()
        {
            Signature sig = listSignatures.SelectedItem as Signature;
            if (sig == null)
                return;
            // Deletes by id, then reloads the list with nothing selected.
            DataHandling.DeleteSiganture(sig.SignatureId);
            fillList(-1);
        }
    }
}
