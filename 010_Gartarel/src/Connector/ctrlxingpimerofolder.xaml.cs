/*
 * Lets the user pick an existing contact folder, or create a new one, as the target of a XING
 * import. On load, the combo box lists the contact folders where the user holds Create or Write
 * rights. The new-folder button swaps the selection panel for a naming panel. Saving creates the
 * folder, colors it, stores it, refreshes the list and raises FolderSelected. Choosing from the
 * combo box also sets Folder before raising the same event, so listeners read Folder afterwards.
 * Every handler passes exceptions to HandleError.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BLL;
using BLL.Trace;

namespace Gartarel.Connector
{
    /// <summary>
    /// Interaction logic for ctrlXingGartarelFolder.xaml
    /// </summary>
    public partial class ctrlXingGartarelFolder : UserControl, IXingCtrl
    {
        /// <summary>
        /// Raised from HandleError; ErrorMessage then holds the message of the exception that
        /// caused it.
        /// </summary>
        public event EventHandler StoppedWithError;
        public event EventHandler FolderSelected;
        private string errorMessage;
        public string ErrorText;

        /// <summary>
        /// Set just before FolderSelected fires, either to the chosen combo item or to the newly
        /// created folder.
        /// </summary>
        public ContactFolder Folder;

        public ctrlXingGartarelFolder()
        {
            InitializeComponent();
        }

        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }
        }

        #region "some routines"

        /// <summary>
        /// The full exception is always traced. The message is stored and StoppedWithError raised
        /// only when a handler is attached, so with no subscriber ErrorMessage keeps its old value.
        /// </summary>
        private void HandleError(Exception ex)
        {
            Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.ERROR);
            if (StoppedWithError != null)
            {
                errorMessage = ex.Message;
                StoppedWithError(this, new EventArgs());
            }
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                comboBoxGartarelFolders.DisplayMemberPath = "ResourceDisplayName";
                // Lists only contact folders where the user holds Create or Write rights.
                comboBoxGartarelFolders.ItemsSource = App.Instance.GetFoldersWithTypeAndRight(typeof(ContactFolder), App.AccessRightTypes.Create, App.AccessRightTypes.Write).ToList();
            }
            catch (Exception ex)
            {
                HandleError(ex);
            }
        }
        private void buttonNeuerOrdner_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Swaps the selection panel for the naming panel; buttonBack_Click swaps them
                // back.
                XAMLTools.FadeControl(false, this.stackPanelOrdnerAuswahl, true);
                XAMLTools.FadeControl(true, this.stackPanelNeuerOrdner, false);
            }
            catch (Exception ex)
            {
                HandleError(ex);
            }
        }


        #region Neuer Ordner

        private void buttonBack_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                XAMLTools.FadeControl(false, stackPanelNeuerOrdner, true);
                XAMLTools.FadeControl(true, stackPanelOrdnerAuswahl, false);
            }
            catch (Exception ex)
            {
                HandleError(ex);
            }
        }

        private void buttonSpeichern_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // OrdnerErstellen returns false only for an empty name; then no event fires and
                // the warning stays shown.
                if (!this.OrdnerErstellen())
                    return;
                if (this.FolderSelected != null)
                    this.FolderSelected(this, new EventArgs());
            }
            catch (Exception ex)
            {
                HandleError(ex);
            }
        }

        private void ordner_Enter(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                // Compares the key name as text, so only Return triggers the save.
                if (e.Key.ToString() == "Return")
                {
                    buttonSpeichern_Click(sender, e);
                }
            }
            catch (Exception ex)
            {
                HandleError(ex);
            }
        }


        #endregion


        /// <summary>
        /// Routine zum speichern eines neuen Kontakt Ordners
        /// </summary>
        private bool OrdnerErstellen()
        {
            //Wenn kein Ordnername angegeben wurde, beende die Operation
            if (this.textBoxOrdnerName.Text == string.Empty)
            {
                XAMLTools.FadeControl(true, this.meldung, false);
                return false;
            }
            // Hides the empty-name warning left over from an earlier failed attempt.
            XAMLTools.FadeControl(false, this.meldung, false);

            User actingUser = App.Instance.GetActingUser();
            this.Folder = (ContactFolder)ObjectFactory.CreateFolder(FolderTypes.Contact, this.textBoxOrdnerName.Text, actingUser);

            // The seed is the current second (0 to 59), so two runs in the same second pick the
            // same index. The index runs from 0 to Colors.Count - 1.
            int i = new Random(DateTime.Now.Second).Next(0, User.Colors.Count);
            this.Folder.Color = User.Colors[i];
            // Waits for the add task to finish before access rights and the folder list are
            // reloaded.
            App.Instance.AddFolder(Folder).Wait();

            // Reloads rights before rebuilding the list, which is filtered by those rights.
            App.Instance.LoadFolderAccessMatrix();
            this.comboBoxGartarelFolders.ItemsSource = App.Instance.GetFoldersWithTypeAndRight(typeof(ContactFolder), App.AccessRightTypes.Create, App.AccessRightTypes.Write).ToList();

            App.Instance.UserLocalConfig.CheckFolder(Folder, Folder.GetType().Name, true);

            return true;
        }

        private void buttonStartXingImport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Folder = this.comboBoxGartarelFolders.SelectedItem as ContactFolder;
                // Null when nothing is selected; a hint fades in and no event fires.
                if (this.Folder == null)
                {
                    XAMLTools.FadeControl(true, this.textBlockSelectFolder, false);
                    return;
                }
                if (this.FolderSelected != null)
                    this.FolderSelected(this, new EventArgs());
            }
            catch (Exception ex)
            {
                HandleError(ex);
            }
        }

        private void comboBoxGartarelFolders_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Hides the select-a-folder hint once a selection is made.
                XAMLTools.FadeControl(false, this.textBlockSelectFolder, false);
            }
            catch (Exception ex)
            {
                HandleError(ex);
            }
        }
    }
}
