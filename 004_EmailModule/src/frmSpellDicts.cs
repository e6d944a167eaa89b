/*
 * Lists every SpellCulture known to SpellDictionaries that has a DirectoryName, shown as
 * "directory - culture", and lets the user install a .dic file together with its .aff sibling.
 * Installing copies both files into a folder under DictionariesBasePath named after the file,
 * rescans through ParseDirectory and refills the list, so the list always shows the result of the
 * last scan. The list is filled once in the constructor and again only after an install.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace EmailModule
{
    /// <summary>
    /// The compose window's dictionary dialog: lists the spell-check dictionaries installed under
    /// SpellDictionaries.DictionariesBasePath and installs an OpenOffice dictionary (a .dic with
    /// the .aff of the same name beside it) into a folder named after the file, e.g. de_DE.
    /// </summary>
    public class frmSpellDicts : XtraForm
    {
        private ListBox listDictionaries;

        public frmSpellDicts()
        {
            Text = "Dictionaries";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 300);

            listDictionaries = new ListBox();
            listDictionaries.SetBounds(12, 12, 296, 244);

            SimpleButton install = new SimpleButton();
            install.Text = "Install...";
            install.SetBounds(12, 265, 90, 23);
            install.Click += simpleButtonInstall_Click;
            SimpleButton close = new SimpleButton();
            close.Text = "OK";
            close.SetBounds(233, 265, 75, 23);
            // Setting DialogResult.OK closes the dialog when this button is pressed during a modal
            // ShowDialog, and AcceptButton also ties the Enter key to it.
            close.DialogResult = DialogResult.OK;
            Controls.AddRange(new Control[] { listDictionaries, install, close });
            AcceptButton = close;

            fillList();
        }

        private void fillList()
        {
            listDictionaries.Items.Clear();
            foreach (SpellCulture sc in SpellDictionaries.Instance.spellCultures)
            {
                // Cultures without a directory are skipped, so only dictionaries found on disk are
                // listed.
                if (sc.DirectoryName != null)
                    listDictionaries.Items.Add(sc.DirectoryName + " - " + sc);
            }
        }

        private void simpleButtonInstall_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "OpenOffice dictionary (*.dic)|*.dic";
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                // The folder and both copied files take the base name of the .dic file; e.g.
                // de_DE.dic gives a folder de_DE holding de_DE.dic and de_DE.aff.
                string name = Path.GetFileNameWithoutExtension(dlg.FileName);
                string aff = Path.ChangeExtension(dlg.FileName, ".aff");
                // A dictionary with no .aff beside it is refused: the warning shows the expected
                // .aff path and nothing is copied.
                if (!File.Exists(aff))
                {
                    XtraMessageBox.Show(aff, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // A name that is already installed is left alone, and no message is shown.
                if (SpellDictionaries.Instance.IsDictionaryInstalled(name))
                    return;
                string dir = Path.Combine(SpellDictionaries.DictionariesBasePath, name);
                Directory.CreateDirectory(dir);
                // Overwrite is on, so files already sitting in a folder of that name are replaced.
                File.Copy(dlg.FileName, Path.Combine(dir, name + ".dic"), true);
                File.Copy(aff, Path.Combine(dir, name + ".aff"), true);
                // The rescan raises SpellCulturesChanged, which refills the compose window's
                // language list.
                SpellDictionaries.Instance.ParseDirectory();
                fillList();
            }
        }
    }
}
