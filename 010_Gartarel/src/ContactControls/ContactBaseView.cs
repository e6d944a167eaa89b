/*
 * Runs the shared part of every contact view and leaves the list handling to the derived views,
 * which override the empty virtual hooks. InitializeView reads the user's local config and then
 * calls the translation and custom-field hooks. LoadData refreshes the shown items only once a
 * derived view has set viewInitialdataLoaded. The search text from SetFilter is kept for derived
 * views to test with IsFilteredOut. DeleteSelectedContacts brackets its deletes with
 * SuspendChanges and ResumeChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using BLL.Config;
using BLL.Trace;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using StandardModules;

namespace ContactControls
{
    /// <summary>
    /// Base of the contact views that ModuleContacts shows in its container (the grid/card view
    /// and the split view): the view's settings, quick-search filter, events for the module and
    /// the delete of the selected contacts.
    /// </summary>
    public class ContactBaseView : XtraUserControl
    {
        protected UserLocalConfig userLocalConfig;
        /// <summary>
        /// Nothing in this class sets this flag, so LoadData does nothing until a derived view sets
        /// it after its first load.
        /// </summary>
        protected bool viewInitialdataLoaded;
        /// <summary>
        /// Null means no quick-search filter is active, which is the state ClearFilter restores.
        /// </summary>
        protected string activeContactsFilter;

        public event EventHandler<ContactEventArgs> EditContactDialog;
        public event EventHandler SelectionChanged;
        public event EventHandler MouseRightClicked;
        public event EventHandler CategoryPopupRequested;

        public virtual FolderContactItem FocusedContact { get { return null; } }

        /// <summary>
        /// The base view returns an empty list, so DeleteSelectedContacts deletes nothing unless a
        /// derived view overrides this.
        /// </summary>
        public virtual List<FolderContactItem> SelectedContacts { get { return new List<FolderContactItem>(); } }

        public virtual void InitializeView(string pathToUserSettingsDir, RibbonPage ribbonPage)
        {
            // The config is read before the two hooks run, so their overrides can already use
            // userLocalConfig.
            this.userLocalConfig = App.Instance.GetUserLocalConfig();
            this.TranslateDesignerGUI();
            this.InitializeCustomFields();
        }

        protected virtual void TranslateDesignerGUI() { }

        public virtual void InitializeCustomFields() { }

        public virtual void LoadLayout(string pathToUserSettingsDir) { }

        public virtual void SaveLayout(string pathToUserSettingsDir) { }

        /// <summary>Once the view holds its data, a later load only brings the shown list up to date.</summary>
        public virtual void LoadData(bool initialLoadingFinished)
        {
            if (this.viewInitialdataLoaded)
                this.UpdateItemVisibility();
        }

        public virtual void ReloadData()
        {
            this.LoadData(true);
        }

        protected virtual void UpdateItemVisibility() { }

        public virtual void SetFilter(string search)
        {
            // The text is stored unchanged, but IsFilteredOut compares it against lower-cased
            // fields. For example, "ber" matches a city "Berlin", but "Ber" never matches
            // anything.
            this.activeContactsFilter = search;
        }

        public virtual void ClearFilter()
        {
            this.activeContactsFilter = null;
        }

        internal virtual void JumpToLetter(List<string> validChars) { }

        protected virtual void SuspendChanges() { }

        protected virtual void ResumeChanges() { }

        /// <summary>True when none of the contact's names, company, e-mail addresses and cities contain the lower-case search text.</summary>
        protected bool IsFilteredOut(FolderContactItem contact, string search)
        {
            string[] fields = { contact.Fullname, contact.Firstname, contact.Lastname, contact.CompanyName, contact.Email1Address, contact.Email2Address,
                contact.Email3Address, contact.BusinessAddressCity, contact.HomeAddressCity };
            // Null fields are skipped. With an empty search, any non-null field contains it, so a
            // contact is filtered out only when all nine fields are null.
            return !fields.Any(f => f != null && f.ToLower().Contains(search));
        }

        public void DeleteSelectedContacts()
        {
            List<FolderContactItem> contacts = this.SelectedContacts;
            if (contacts == null)
                return;
            this.SuspendChanges();
            try
            {
                foreach (FolderContactItem contact in contacts)
                    App.Instance.DeleteContact(contact).Wait();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                // The finally block makes sure ResumeChanges runs even when a delete has thrown.
                this.ResumeChanges();
            }
            // This runs after ResumeChanges, and also after a failed delete, so the list shows
            // whatever was actually removed.
            this.UpdateItemVisibility();
        }

        protected void OnEditContactDialog(ContactEventArgs e)
        {
            if (this.EditContactDialog != null)
                this.EditContactDialog(this, e);
        }

        protected void OnSelectionChanged()
        {
            if (this.SelectionChanged != null)
                this.SelectionChanged(this, EventArgs.Empty);
        }

        protected void OnMouseRightClicked()
        {
            if (this.MouseRightClicked != null)
                this.MouseRightClicked(this, EventArgs.Empty);
        }

        protected void OnCategoryPopupRequested()
        {
            if (this.CategoryPopupRequested != null)
                this.CategoryPopupRequested(this, EventArgs.Empty);
        }
    }
}
