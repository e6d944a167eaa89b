/*
 * Contact list control that binds one BindingList of contact items to a single grid control
 * carrying two views, a table view and a card view, and switches between them from the user's
 * view-mode setting. Data is loaded once, then kept in step with the store through a change event
 * that adds and removes entries in that same list. Custom fields become unbound columns whose
 * values are read and written through each item's custom values. Layouts and group expand state
 * are kept in files in the settings directory, so LoadLayout must run before SaveLayout or any
 * grouping or view-mode change, because it creates the group helper those paths use. Focus
 * changes, right clicks, double clicks and category clicks are passed on as base-class
 * notifications.
 */
using System;
using System.Collections.Generic;
using Gartarel.StandardModules;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using BLL;
using DevExpress.Utils;
using System.IO;
using UIControls;
using DevExpress.XtraGrid.Views.Grid;
using System.ComponentModel;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Card.ViewInfo;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraBars.Ribbon;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using BLL.Utilities;
using DevExpress.Data;
using BLL.Trace;
using BLL.Config;

namespace ContactControls
{
    public partial class ContactGridView : ContactBaseView
    {
        #region Members

        /// <summary>
        /// Keeps the table view's group expand state keyed by the "OID" field. It is null until
        /// LoadLayout runs; the sort handlers check for that, while SaveLayout and the config
        /// handler use it without a check.
        /// </summary>
        private RefreshHelper gridViewContactGroupsHelper;
        /// <summary>
        /// Toggle read by CollapseExpandAll. Only the exact value "Collapse" selects collapsing, so
        /// null or any other value expands.
        /// </summary>
        private string collapseAction;
        /// <summary>
        /// Filled by the first LoadLayout call and kept after that, so InitializeCustomFields can
        /// reload the layout without being given a path.
        /// </summary>
        private string pathToUserSettingsDir = "";
        /// <summary>
        /// Time of the last table-view focus change. Row clicks compare against it to tell a plain
        /// category click from the click that moved the focus.
        /// </summary>
        private DateTime focusedRowChangeTime = DateTime.MinValue;
        
        #endregion

        #region Constructor

        /// <summary>
        /// Only builds the designer controls. Data, layouts and the config subscription wait for
        /// InitializeView and LoadData.
        /// </summary>
        public ContactGridView()
        {
            this.InitializeComponent();
        }

        #endregion
        #region InitializeView

        /// <summary>
        /// Order matters here: the base sets up userLocalConfig before it is subscribed, and
        /// LoadLayout creates the group helper that the config handler needs.
        /// </summary>
        public override void InitializeView(string pathToUserSettingsDir, RibbonPage ribbonPage)
        {
            base.InitializeView(pathToUserSettingsDir, ribbonPage);
            userLocalConfig.PropertyChanged += new PropertyChangedEventHandler(userLocalConfig_PropertyChanged);
            this.LoadLayout(pathToUserSettingsDir);
            // A restored layout can leave the table view focused even though the saved setting is
            // Cards, so the main view is switched here to match the setting.
            if (userLocalConfig.ContactViewMode == UserLocalConfig.ContactViewModes.Cards && 
                this.gridControlContacts.FocusedView == this.gridViewContacts)
            {
                    this.gridControlContacts.MainView = cardViewContacts;
            }
        }

        #endregion

        #region Export options

        /// <summary>
        /// Exports whichever view has focus, table or cards. The extension must match one of the
        /// four lowercase strings exactly, including the dot, so ".PDF" or ".xlsx" writes nothing
        /// and raises no error.
        /// </summary>
        public void DoExport(string filename, string extension)
        {
            if (extension == ".pdf")
                gridControlContacts.FocusedView.ExportToPdf(filename);
            if (extension == ".rtf")
                gridControlContacts.FocusedView.ExportToRtf(filename);
            if (extension == ".html")
                gridControlContacts.FocusedView.ExportToHtml(filename);
            if (extension == ".xls")
                gridControlContacts.FocusedView.ExportToXls(filename);
        }

        #endregion

        #region CollapseExpandAll

        /// <summary>
        /// Alternates between collapsing and expanding every card on each call. The first call
        /// expands, because collapseAction starts as null. The loop index is used directly as the
        /// card's row handle.
        /// </summary>
        public void CollapseExpandAll()
        {            
            // Batches all the per-card changes so the card view redraws once, at EndUpdate,
            // instead of once per card.
            cardViewContacts.BeginUpdate();
            if ((collapseAction??"") == "Collapse")
            {
                for (int i = 0; i < cardViewContacts.RowCount; i++) //collapse all
                {
                    cardViewContacts.SetCardCollapsed(i, true);
                    // Setting the toggle to "Expand" here makes the next call take the expand
                    // branch.
                    collapseAction = "Expand";
                }              
            }
            else
            {
                //not collapsed, expand all
                for (int i = 0; i < cardViewContacts.RowCount; i++) 
                {
                    cardViewContacts.SetCardCollapsed(i, false);
                    // Setting the toggle to "Collapse" here makes the next call take the collapse
                    // branch.
                    collapseAction = "Collapse";
                }
            }
            cardViewContacts.EndUpdate();
        }


        #endregion
        #region TranslateDesignerGUI

        /// <summary>
        /// Replaces the designer's English captions with localized strings. Columns are looked up
        /// by their field name, so a renamed FieldName in the designer breaks this lookup. Any
        /// exception stops the remaining captions from being set and is logged.
        /// </summary>
        protected override void TranslateDesignerGUI()
        {
            try
            {
                this.gridViewContacts.GroupPanelText = Gartarel.StandardModules.StringRes.gridViewContactsGroupPanelText;
                this.gridColumnCCategories.Caption = Gartarel.StandardModules.StringRes.gridColumnCCategoriesCaption;
                this.gridColumnCFolders.Caption = Gartarel.StandardModules.StringRes.gridColumnCFoldersCaption;

                // colPicture is bound to "PictureOrDefault", so it cannot be found by a "Picture"
                // key. The card view's picture column is bound to "Picture", which is why it is
                // looked up by that name further down.
                this.colPicture.Caption = Gartarel.StandardModules.StringRes.colPictureCaption;

                this.gridViewContacts.Columns["Created"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_Created;
                this.gridViewContacts.Columns["LastModified"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_LastModified;
                this.gridViewContacts.Columns["Subject"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_Subject;
                this.gridViewContacts.Columns["Description"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_Description;
                this.gridViewContacts.Columns["GenderString"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_GenderString;
                this.gridViewContacts.Columns["Salutation"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_Salutation;
                this.gridViewContacts.Columns["Title"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_Title;
                this.gridViewContacts.Columns["Firstname"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_Firstname;
                this.gridViewContacts.Columns["Middlename"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_Middlename;
                this.gridViewContacts.Columns["Lastname"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_Lastname;
                this.gridViewContacts.Columns["CompanyName"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_CompanyName;
                this.gridViewContacts.Columns["Department"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_Department;
                this.gridViewContacts.Columns["JobTitle"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_JobTitle;
                this.gridViewContacts.Columns["Email1Address"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_Email1Address;
                this.gridViewContacts.Columns["Email2Address"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_Email2Address;
                this.gridViewContacts.Columns["Email3Address"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_Email3Address;
                this.gridViewContacts.Columns["WebPage"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_WebPage;
                this.gridViewContacts.Columns["Birthday"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_Birthday;
                this.gridViewContacts.Columns["Anniversary"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_Anniversary;
                this.gridViewContacts.Columns["Hobby"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_Hobby;
                this.gridViewContacts.Columns["Language"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_Language;
                this.gridViewContacts.Columns["HomeAddressStreet"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_HomeAddressStreet;
                this.gridViewContacts.Columns["HomeAddressCity"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_HomeAddressCity;
                this.gridViewContacts.Columns["HomeAddressState"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_HomeAddressState;
                this.gridViewContacts.Columns["HomeAddressPostalCode"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_HomeAddressPostalCode;
                this.gridViewContacts.Columns["HomeAddressPostOfficeBox"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_HomeAddressPostOfficeBox;
                this.gridViewContacts.Columns["HomeAddressCountry"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_HomeAddressCountry;
                this.gridViewContacts.Columns["BusinessAddressStreet"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_BusinessAddressStreet;
                this.gridViewContacts.Columns["BusinessAddressCity"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_BusinessAddressCity;
                this.gridViewContacts.Columns["BusinessAddressState"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_BusinessAddressState;
                this.gridViewContacts.Columns["BusinessAddressPostalCode"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_BusinessAddressPostalCode;
                this.gridViewContacts.Columns["BusinessAddressPostOfficeBox"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_BusinessAddressPostOfficeBox;
                this.gridViewContacts.Columns["BusinessAddressCountry"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_BusinessAddressCountry;
                this.gridViewContacts.Columns["BusinessPhone"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_BusinessPhone;
                this.gridViewContacts.Columns["BusinessPhone2"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_BusinessPhone2;
                this.gridViewContacts.Columns["BusinessMobilePhone"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_BusinessMobilePhone;
                this.gridViewContacts.Columns["BusinessFax"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_BusinessFax;
                this.gridViewContacts.Columns["HomePhone"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_HomePhone;
                this.gridViewContacts.Columns["HomePhone2"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_HomePhone2;
                this.gridViewContacts.Columns["HomeMobilePhone"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_HomeMobilePhone;
                this.gridViewContacts.Columns["HomeFax"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_HomeFax;
                this.gridViewContacts.Columns["CarPhone"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_CarPhone;
                this.gridViewContacts.Columns["Pager"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_Pager;
                this.gridViewContacts.Columns["Skype"].Caption = Gartarel.StandardModules.StringRes.gridViewContacts_Skype;
                
                this.cardViewContacts.Columns["Picture"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_Picture;
                this.cardViewContacts.Columns["GenderString"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_GenderString;
                this.cardViewContacts.Columns["Salutation"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_Salutation;
                this.cardViewContacts.Columns["Title"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_Title;
                this.cardViewContacts.Columns["Firstname"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_Firstname;
                this.cardViewContacts.Columns["Middlename"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_Middlename;
                this.cardViewContacts.Columns["Lastname"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_Lastname;
                this.cardViewContacts.Columns["CompanyName"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_CompanyName;
                this.cardViewContacts.Columns["Department"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_Department;
                this.cardViewContacts.Columns["JobTitle"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_JobTitle;
                this.cardViewContacts.Columns["Email1Address"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_Email1Address;
                this.cardViewContacts.Columns["Email2Address"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_Email2Address;
                this.cardViewContacts.Columns["Email3Address"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_Email3Address;
                this.cardViewContacts.Columns["WebPage"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_WebPage;
                this.cardViewContacts.Columns["Birthday"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_Birthday;
                this.cardViewContacts.Columns["Anniversary"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_Anniversary;
                this.cardViewContacts.Columns["Hobby"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_Hobby;
                this.cardViewContacts.Columns["Language"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_Language;
                this.cardViewContacts.Columns["HomeAddressStreet"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_HomeAddressStreet;
                this.cardViewContacts.Columns["HomeAddressCity"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_HomeAddressCity;
                this.cardViewContacts.Columns["HomeAddressState"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_HomeAddressState;
                this.cardViewContacts.Columns["HomeAddressPostalCode"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_HomeAddressPostalCode;
                this.cardViewContacts.Columns["HomeAddressPostOfficeBox"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_HomeAddressPostOfficeBox;
                this.cardViewContacts.Columns["HomeAddressCountry"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_HomeAddressCountry;
                this.cardViewContacts.Columns["BusinessAddressStreet"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_BusinessAddressStreet;
                this.cardViewContacts.Columns["BusinessAddressCity"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_BusinessAddressCity;
                this.cardViewContacts.Columns["BusinessAddressState"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_BusinessAddressState;
                this.cardViewContacts.Columns["BusinessAddressPostalCode"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_BusinessAddressPostalCode;
                this.cardViewContacts.Columns["BusinessAddressPostOfficeBox"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_BusinessAddressPostOfficeBox;
                this.cardViewContacts.Columns["BusinessAddressCountry"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_BusinessAddressCountry;
                this.cardViewContacts.Columns["BusinessPhone"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_BusinessPhone;
                this.cardViewContacts.Columns["BusinessPhone2"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_BusinessPhone2;
                this.cardViewContacts.Columns["BusinessMobilePhone"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_BusinessMobilePhone;
                this.cardViewContacts.Columns["BusinessFax"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_BusinessFax;
                this.cardViewContacts.Columns["HomePhone"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_HomePhone;
                this.cardViewContacts.Columns["HomePhone2"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_HomePhone2;
                this.cardViewContacts.Columns["HomeMobilePhone"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_HomeMobilePhone;
                this.cardViewContacts.Columns["HomeFax"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_HomeFax;
                this.cardViewContacts.Columns["CarPhone"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_CarPhone;
                this.cardViewContacts.Columns["Pager"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_Pager;
                this.cardViewContacts.Columns["Skype"].Caption = Gartarel.StandardModules.StringRes.cardViewContacts_Skype;
            
            }
            catch (System.Exception e)
            {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
            }

        }

        #endregion
        #region Custom Fields

        /// <summary>
        /// Brings both views' columns in line with the custom fields defined for contact folders.
        /// Columns are found by a field name equal to the field's OID text. Missing columns are
        /// added as unbound columns, and columns tagged with a field that no longer exists are
        /// removed. Errors are logged, not rethrown.
        /// </summary>
        public override void InitializeCustomFields()
        {
            base.InitializeCustomFields();

            try
            {
                bool newCustomFieldFound = false;

                // The sequence is enumerated several times below, once per view and once per
                // removal pass.
                IEnumerable<CustomField> customFields = BLL.App.Instance.GetCustomFields(FolderTypes.ContactFolder);

                foreach (CustomField cust in customFields)
                {
                    GridColumn grCol = null;
                    // A custom column's FieldName is the OID string set by AddCustomColumn, so
                    // this finds the column created by an earlier call for the same field.
                    foreach (GridColumn c in this.gridViewContacts.Columns)
                    {
                        if (c.FieldName == cust.OID.ToString())
                        {
                            grCol = c;
                            break;
                        }
                    }

                    if (grCol == null)
                    {
                        grCol = this.gridViewContacts.Columns.Add();
                        // This flag stays true for the rest of the loop once any field needed a
                        // new table column, and it also decides whether the layout is reloaded
                        // below.
                        newCustomFieldFound = true;
                    }
                    
                    if (newCustomFieldFound)
                        AddCustomColumn(cust, grCol);

                    grCol = null;
                    // The card view has its own column set, so the same lookup by OID text is
                    // repeated for it.
                    foreach (GridColumn c in this.cardViewContacts.Columns)
                    {
                        if (c.FieldName == cust.OID.ToString())
                        {
                            grCol = c;
                            break;
                        }
                    }

                    if (grCol == null)
                    {
                        grCol = this.cardViewContacts.Columns.Add();
                        AddCustomColumn(cust, grCol);
                    }                    

                    if (newCustomFieldFound)
                        AddCustomColumn(cust, grCol);
                }


                // Walks backwards so that removing a column does not shift the indexes still to be
                // visited.
                for (int i = this.gridViewContacts.Columns.Count - 1; i >= 0; i--)
                {
                    GridColumn gVol = this.gridViewContacts.Columns[i];
                    if (gVol.Tag is CustomField)
                    {
                        bool g = false;
                        foreach (CustomField cust in customFields)
                        {
                            // Matches by reference against the CustomField kept in the column's
                            // Tag. A match refreshes the column's name and caption, so a renamed
                            // field shows its new name.
                            if (cust == gVol.Tag)
                            {
                                g = true;
                                gVol.Name = cust.FieldName;
                                gVol.Caption = cust.FieldName;
                                break;
                            }
                        }

                        if (!g)
                            this.gridViewContacts.Columns.Remove(gVol);
                    }
                }

                // Reloading the saved layout after new columns are added lets stored widths, order
                // and visibility be applied to them. It uses the stored settings path because this
                // method receives none.
                if (newCustomFieldFound)
                    this.LoadLayout(this.pathToUserSettingsDir);

                // This card-view pass matches columns by the field's name against the column's
                // Name, not by the Tag reference the table pass uses.
                for (int i = this.cardViewContacts.Columns.Count - 1; i >= 0; i--)
                {
                    GridColumn gVol = this.cardViewContacts.Columns[i];
                    if (gVol.Tag is CustomField)
                    {
                        bool g = false;
                        foreach (CustomField cust in customFields)
                        {
                            if (cust.FieldName == gVol.Name)
                            {
                                g = true;
                                break;
                            }
                        }

                        if (!g)
                            this.cardViewContacts.Columns.Remove(gVol);
                    }
                }

            }
            catch (System.Exception e)
            {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Turns a grid column into an unbound column for one custom field. The Tag carries the
        /// field so the unbound-data handler and the removal passes can recognize it. The OID text
        /// as FieldName gives each column a unique key that later lookups match.
        /// </summary>
        private static void AddCustomColumn(CustomField cust, GridColumn gridCol)
        {
            gridCol.Name = cust.FieldName;
            gridCol.Caption = cust.FieldName;
            gridCol.Tag = cust;
            gridCol.FieldName = cust.OID.ToString();
            // Only string, decimal and bool map to their own unbound types. Every other field type
            // falls through to DateTime.
            if (cust.FieldType == typeof(string))
            {
                gridCol.UnboundType = DevExpress.Data.UnboundColumnType.String;
            }
            else if (cust.FieldType == typeof(decimal))
            {
                gridCol.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            }
            else if (cust.FieldType == typeof(bool))
            {
                gridCol.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
            }
            else
            {
                gridCol.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
            }
        }

        #endregion

        #region HelperMethodes

        /// <summary>
        /// Reads the focused row from whichever view is the main view. A negative handle, such as a
        /// group row or no focus at all, gives null instead of a group object.
        /// </summary>
        public override FolderContactItem FocusedContact
        {
            get 
            {
                if (this.gridControlContacts.MainView is GridView)
                {
                    if (gridViewContacts.FocusedRowHandle < 0) return null;
                    return gridViewContacts.GetFocusedRow() as FolderContactItem;
                }
                if (cardViewContacts.FocusedRowHandle < 0) return null;
                return cardViewContacts.GetFocusedRow() as FolderContactItem; 
            }
        }

        /// <summary>
        /// Returns the selected contacts of the main view, or the focused contact when nothing is
        /// selected. Negative handles are skipped, so group rows in a multi-selection add nothing.
        /// On an exception the contacts collected so far are returned and the error is logged.
        /// </summary>
        public override List<FolderContactItem> SelectedContacts
        {
            get 
            {
                List<FolderContactItem> l = new List<FolderContactItem>();
                try
                {
                    if (this.gridControlContacts.MainView is GridView)
                    {
                        GridView grView = this.gridControlContacts.MainView as GridView;
                        int[] rowIndices = grView.GetSelectedRows();
                        if (rowIndices.Length > 0)
                        {
                            foreach (int handle in rowIndices)
                            {
                                // Group rows have negative handles and no contact behind them, so
                                // only data rows are read.
                                if (handle >= 0)
                                {
                                    FolderContactItem i = grView.GetRow(handle) as FolderContactItem;
                                    if (i != null)
                                        l.Add(i);
                                }
                            }
                        }
                        else
                        {
                            // With no selection, the focused row alone counts. The list may still
                            // end up empty when nothing is focused.
                            FolderContactItem i = grView.GetFocusedRow() as FolderContactItem;
                            if (i != null)
                                l.Add(i);
                        }
                    }
                    else if (this.gridControlContacts.MainView is CardView)
                    {
                        CardView c = this.gridControlContacts.MainView as CardView;
                        int[] rowIndices = c.GetSelectedRows();
                        if (rowIndices.Length > 0)
                        {
                            foreach (int handle in rowIndices)
                            {
                                if (handle >= 0)
                                {
                                    FolderContactItem i = c.GetRow(handle) as FolderContactItem;
                                    if (i != null)
                                        l.Add(i);
                                }
                            }
                        }
                        else
                        {
                            FolderContactItem i = c.GetFocusedRow() as FolderContactItem;
                            if (i != null)
                                l.Add(i);
                        }
                    }
                }
                catch (System.Exception e)
                {
                    Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
                }
               
                return l; 
            }
        }

        /// <summary>
        /// Calls to this must be balanced by ResumeChanges, because each BeginUpdate on the grid
        /// control needs a matching EndUpdate before the grid repaints.
        /// </summary>
        protected override void SuspendChanges()
        {
            base.SuspendChanges();
            this.gridControlContacts.BeginUpdate();
        }

        /// <summary>
        /// Ends the update started in SuspendChanges. An unmatched call would leave the grid's
        /// update counter off balance.
        /// </summary>
        protected override void ResumeChanges()
        {
            base.ResumeChanges();
            this.gridControlContacts.EndUpdate();
        }
        
        #endregion
        #region SetFilter, ClearFilter, ReloadData

        /// <summary>
        /// The base stores the search text. UpdateItemVisibility reads it as activeContactsFilter
        /// when it rebuilds the list.
        /// </summary>
        public override void SetFilter(string search)
        {
            base.SetFilter(search);
            // After the first load, LoadData here only runs the base method and returns at the
            // viewInitialdataLoaded guard, so the list is not rebound.
            this.LoadData(true);
        }

        public override void ClearFilter()
        {
            base.ClearFilter();
            this.LoadData(true);
        }

        /// <summary>
        /// Same path as SetFilter and ClearFilter without touching the filter. The binding itself
        /// is created only once, in LoadData.
        /// </summary>
        public override void ReloadData()
        {
            this.LoadData(true);
        }
        #endregion
        #region Load and Save Layout

        /// <summary>
        /// Restores group state and both view layouts from the settings directory, skipping each
        /// file that is absent. It always creates the group helper, which SaveLayout, the sort
        /// handlers and the config handler rely on.
        /// </summary>
        public override void LoadLayout(string pathToUserSettingsDir)
        {
            // Only the first non-empty path is remembered. Later calls with another path still
            // read from that other path, but the stored one stays unchanged.
            if (this.pathToUserSettingsDir == "")
                this.pathToUserSettingsDir = pathToUserSettingsDir;
            base.LoadLayout(pathToUserSettingsDir);

            if (System.IO.File.Exists(System.IO.Path.Combine(pathToUserSettingsDir, "gridViewContactGroups")))
            {
                // The helper reads its saved state from the file and ties it to the table view,
                // keying rows by "OID". LoadViewInfo then applies the stored expand state.
                this.gridViewContactGroupsHelper = RefreshHelper.FromFile(System.IO.Path.Combine(pathToUserSettingsDir, "gridViewContactGroups"),
                    this.gridViewContacts, "OID");
                gridViewContactGroupsHelper.LoadViewInfo();
            }
            else
            {
                // With no saved state, a fresh helper is created and every group starts expanded.
                this.gridViewContactGroupsHelper = new RefreshHelper(this.gridViewContacts, "OID");
                this.gridViewContacts.ExpandAllGroups();
            }

            if (System.IO.File.Exists(System.IO.Path.Combine(pathToUserSettingsDir, "gridViewContacts.xml")))
            {
                this.gridViewContacts.RestoreLayoutFromXml(System.IO.Path.Combine(pathToUserSettingsDir, "gridViewContacts.xml"));
            }

            if (System.IO.File.Exists(System.IO.Path.Combine(pathToUserSettingsDir, "cardViewContacts.xml")))
            {
                this.cardViewContacts.RestoreLayoutFromXml(System.IO.Path.Combine(pathToUserSettingsDir, "cardViewContacts.xml"));
                //Hack for keeping gridColumn readonly (since it doesn't work with the API) to block delete btn in uc and context menu
                if (gridColumnCCategories.OptionsColumn.AllowEdit)
                	gridColumnCCategories.OptionsColumn.AllowEdit = false;
                if (!gridColumnCCategories.OptionsColumn.ReadOnly)
                	gridColumnCCategories.OptionsColumn.ReadOnly = true;    
            }            
        }

        /// <summary>
        /// Writes both view layouts and the group state. LoadLayout must have run first, otherwise
        /// the group helper is null and the calls on it fail.
        /// </summary>
        public override void SaveLayout(string pathToUserSettingsDir)
        {
            base.SaveLayout(pathToUserSettingsDir);
            this.gridViewContacts.SaveLayoutToXml(System.IO.Path.Combine(pathToUserSettingsDir, "gridViewContacts.xml"));
            this.cardViewContacts.SaveLayoutToXml(System.IO.Path.Combine(pathToUserSettingsDir, "cardViewContacts.xml"));
            // Captures the current expand state into the helper before saving it, so the file
            // holds the state as it is at this moment.
            this.gridViewContactGroupsHelper.SaveViewInfo();
            this.gridViewContactGroupsHelper.Save(System.IO.Path.Combine(pathToUserSettingsDir, "gridViewContactGroups"));
        }
        #endregion

        #region LoadData
        /// <summary>
        /// The list is bound only on the first call. Later calls run just the base method, and
        /// after that the list is updated in place by UpdateItemVisibility through the store event.
        /// </summary>
        public override void LoadData(bool initialLoadingFinished)
        {
            base.LoadData(initialLoadingFinished);
            if (viewInitialdataLoaded)
                return;
            viewInitialdataLoaded = true;

            // Only contacts in the folders currently open for contact folders are loaded.
            IEnumerable<FolderContactItem> contacts = App.Instance.GetContacts(this.userLocalConfig.GetOpenFolderIds(typeof(ContactFolder).Name));

            // The list is copied into a BindingList so that later Add and Remove calls reach the
            // grid as list-change notifications.
            gridControlContacts.DataSource = new BindingList<FolderContactItem>(new List<FolderContactItem>(contacts));

            // Subscribed inside the once-only branch, so the handler is attached a single time per
            // control.
            App.Instance.StoreChangedAndIncluded += Instance_StoreChangedAndIncluded;
        }

        /// <summary>
        /// The store event can arrive on another thread. Invoke re-enters this same method on the
        /// UI thread, and only there does HandleStoreChangedAndIncluded touch the grid. Exceptions
        /// from either path are logged.
        /// </summary>
        void Instance_StoreChangedAndIncluded(object sender, ObjectStoreChangedEventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                    this.Invoke(new EventHandler<ObjectStoreChangedEventArgs>(Instance_StoreChangedAndIncluded), new object[] { sender, e });
                else
                    HandleStoreChangedAndIncluded(e);
            }
            catch (System.Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Contact, contact-to-folder and folder changes can change which contacts are visible, so
        /// the list is reconciled. Custom-field changes rebuild the columns instead. Other store
        /// types are ignored.
        /// </summary>
        void HandleStoreChangedAndIncluded(ObjectStoreChangedEventArgs e)
        {
            if (e.Changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Contact2Folder
                || e.Changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Contact
                || e.Changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Folder)
            {
                this.UpdateItemVisibility();
            }
            else if (e.Changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.CustomField)
            {
                this.InitializeCustomFields();
            }
        }
 
        /// <summary>
        /// Reconciles the bound list with a fresh query instead of rebinding it. New contacts are
        /// appended and vanished ones removed. The finally block keeps BeginUpdate and EndUpdate
        /// paired even when the cast or the query throws.
        /// </summary>
        protected override void UpdateItemVisibility()
        {
            try
            {
                gridControlContacts.BeginUpdate();
              
                // This cast assumes LoadData has already bound a BindingList. Before that, the
                // exception reaches EndUpdate in finally and then propagates to the caller.
                BindingList<FolderContactItem> items = (BindingList<FolderContactItem>)gridControlContacts.DataSource;

                var contactsFolders = App.Instance.GetContacts(this.userLocalConfig.GetOpenFolderIds(typeof(ContactFolder).Name));

                List<FolderContactItem> l = new List<FolderContactItem>(contactsFolders);

                if (!String.IsNullOrEmpty(this.activeContactsFilter))
                {
                    // Wildcards become spaces and the text is lowercased and trimmed. For example
                    // "*Mei%" turns into "mei" before each contact is tested.
                    string search = this.activeContactsFilter.ToLower().Replace("*", " ").Replace("%", " ").Trim();

                    // Iterates the original query result while removing from the copy l, so the
                    // collection being removed from is not the one being enumerated.
                    foreach (FolderContactItem i in contactsFolders)
                    {
                        if (IsFilteredOut(i, search))
                            l.Remove(i);
                    }
                }

                // Compares the current bound items with the wanted ones. Either result list may be
                // null, which the checks below allow for.
                var lc = new ListComparer<FolderContactItem>(items, l);

                if (lc.NewItems != null)
                {
                    foreach (FolderContactItem n in lc.NewItems)
                    {
                        // Items added to the BindingList show up in the grid through the
                        // list-change notification, and existing rows keep their place.
                        items.Add(n);
                    }
                }
                if (lc.DeletedItems != null)
                {
                    foreach (FolderContactItem c in lc.DeletedItems)
                    {
                        items.Remove(c);
                    }
                }
            }
            finally
            {
                gridControlContacts.EndUpdate();
            }
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Handler for the card view only. It passes the focus change on without recording the time
        /// the table handler keeps.
        /// </summary>
        private void gridControlContacts_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            this.OnSelectionChanged();
        }

        /// <summary>
        /// Only right clicks over real content raise the right-click notification: a data cell in
        /// the table, or a card or its caption in card view. Headers, group rows and empty space
        /// are ignored.
        /// </summary>
        private void gridControlContacts_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;

            if (this.gridControlContacts.MainView is GridView)
            {
                GridView grView = this.gridViewContacts;
                // The screen position of the mouse is converted to grid-client coordinates,
                // because the hit test works in the grid's coordinate space.
                Point pos = grView.GridControl.PointToClient(Control.MousePosition);
                GridHitInfo hitInfo = grView.CalcHitInfo(pos);
                if (hitInfo.HitTest == GridHitTest.RowCell)
                {
                    this.OnMouseRightClicked();
                }                
            }
            else
            {
                CardView grView = this.cardViewContacts;
                Point pos = grView.GridControl.PointToClient(Control.MousePosition);
                CardHitInfo hitInfo = grView.CalcHitInfo(pos);
                if (hitInfo.HitTest == CardHitTest.CardCaption ||
                    hitInfo.HitTest == CardHitTest.Card)
                {
                    this.OnMouseRightClicked();
                }  
            }
        }

        /// <summary>
        /// Opens the edit dialog for the focused contact. A double click on a group row or on empty
        /// space gives a null contact and does nothing.
        /// </summary>
        private void gridControlContacts_DoubleClick(object sender, EventArgs e)
        {
            if (this.FocusedContact != null)
                this.OnEditContactDialog(new StandardModules.ContactEventArgs(this.FocusedContact));
        }

        private void gridControlContacts_DataSourceChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Switching between table and card view changes what FocusedContact and SelectedContacts
        /// return, so listeners are notified. Exceptions from them are logged.
        /// </summary>
        private void gridControlContacts_FocusedViewChanged(object sender, ViewFocusEventArgs e)
        {
            try
            {
                this.OnSelectionChanged();  
            }
            catch (System.Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Adds 14 pixels to every computed row height on top of the grid's own value.
        /// </summary>
        private void gridViewContacts_CalcRowHeight(object sender, RowHeightEventArgs e)
        {
            e.RowHeight += 14;
        }
        /// <summary>
        /// Paints the group row's background and then the default group content, and marks the row
        /// as handled so the grid does not draw it again. Other row kinds are left to the grid.
        /// </summary>
        private void gridViewContacts_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
        {
            try
            {
                GridGroupRowInfo info = e.Info as GridGroupRowInfo;
                if (info == null) return;
                e.Appearance.DrawBackground(e.Cache, e.Bounds);
                e.Painter.DrawObject(info);
                e.Handled = true;
            }
            catch (System.Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// The designer turns off the focused-row appearance, so a row that is both focused and
        /// selected would otherwise not look selected. The selected-row appearance is merged back
        /// in here for footer cells.
        /// </summary>
        private void gridViewContacts_CustomDrawFooterCell(object sender, FooterCellCustomDrawEventArgs e)
        {
            if (this.gridViewContacts.FocusedRowHandle == e.RowHandle &&
                this.gridViewContacts.IsRowSelected(e.RowHandle))
            {
                e.Appearance.Combine(this.gridViewContacts.PaintAppearance.SelectedRow);
            }
        }

        /// <summary>
        /// Same rule for data cells: only the row that is focused and selected at once gets the
        /// selected-row colors merged into its cell appearance.
        /// </summary>
        private void gridViewContacts_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (this.gridViewContacts.FocusedRowHandle == e.RowHandle &&
                this.gridViewContacts.IsRowSelected(e.RowHandle))
            {
                e.Appearance.Combine(this.gridViewContacts.PaintAppearance.SelectedRow);
            }
        }

        /// <summary>
        /// Sorting regroups the rows, so the expand state is captured before the sort and
        /// re-applied in EndSorting. The null check covers sorts that happen before LoadLayout.
        /// </summary>
        private void gridViewContacts_StartSorting(object sender, EventArgs e)
        {
            if (this.gridViewContactGroupsHelper != null)
                this.gridViewContactGroupsHelper.SaveViewInfo();
        }

        private void gridViewContacts_EndSorting(object sender, EventArgs e)
        {
            if (this.gridViewContactGroupsHelper != null)
                this.gridViewContactGroupsHelper.LoadViewInfo();
        }

        /// <summary>
        /// While Ctrl is held, the key is marked handled, so the view's own Ctrl shortcuts do not
        /// run. Other keys pass through.
        /// </summary>
        private void gridViewContacts_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            e.Handled = e.Control;
        }

        private void gridViewContacts_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            e.Handled = e.Control;
        }

        /// <summary>
        /// Both views route unbound-column requests to the same method, so custom fields behave the
        /// same in table and card view.
        /// </summary>
        private void gridViewContacts_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {   
          CustomUnboundColumndata(e);
        }

        /// <summary>
        /// Serves custom-field columns in both directions. A read returns the matching CustomValue
        /// of the row's item and leaves the value unset when there is none. A write updates the
        /// existing value or creates and registers a new one through App. Columns without a
        /// CustomField tag and rows that are not contacts are ignored.
        /// </summary>
        private void CustomUnboundColumndata(CustomColumnDataEventArgs e)
        {
              if (e.Column.Tag != null)
            {
                CustomField cf = e.Column.Tag as CustomField;
                if (cf != null)
                {
                    FolderItem fi = e.Row as FolderContactItem;
                    if (fi != null)
                    {
                        if (e.IsGetData)
                        {
                            foreach (CustomValue cv in fi.GetCustomValues())
                            {
                                // CustomField objects are compared by reference with the instance
                                // stored in the column's Tag.
                                if (cv.CustomField == cf)
                                {
                                    e.Value = cv.Value;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            bool isNew = false;
                            foreach (CustomValue cv in fi.GetCustomValues())
                            {
                                if (cv.CustomField == cf)
                                {
                                    // The flag turns true only when an existing value for this
                                    // field was found and updated, and in that case no new value
                                    // is created below.
                                    isNew = true;
                                    cv.Value = e.Value;
                                    break;
                                }
                            }
                            if (!isNew)
                            {
                                // No value existed yet for this field, so one is created, linked
                                // to the item and handed to App to store.
                                CustomValue cv = ObjectFactory.CreateCustomValue(cf);
                                cv.Value = e.Value;
                                cv.FolderItem = fi;
                                App.Instance.AddCustomValue(cv);
                            }
                        }
                    }
                }
            }
        }

        
        /// <summary>
        /// Card captions show the last name, a comma and a space, then the first name. A row that
        /// is not a contact keeps the default caption.
        /// </summary>
        private void cardViewContacts_CustomDrawCardCaption(object sender, CardCaptionCustomDrawEventArgs e)
        {
            object row = this.cardViewContacts.GetRow(e.RowHandle);
            if (row is FolderContactItem)
            {
                FolderContactItem fc = row as FolderContactItem;
                e.CardCaption = fc.Lastname + ", " + fc.Firstname;
            }
        }

        /// <summary>
        /// Same Ctrl rule as the table view: the key is swallowed so the card view's Ctrl shortcuts
        /// do not run.
        /// </summary>
        private void cardViewContacts_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            e.Handled = e.Control;
        }

        private void cardViewContacts_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            e.Handled = e.Control;
        }

        private void cardViewContacts_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            CustomUnboundColumndata(e);
        }

        #endregion

        #region RowCellClick

        /// <summary>
        /// A left click in the Categories cell asks for the category popup only when more than 200
        /// ms have passed since the focus last moved. The click that first focuses a row therefore
        /// only selects it; for example, a click 150 ms after the focus change opens nothing.
        /// </summary>
        private void gridViewContacts_RowCellClick(object sender, RowCellClickEventArgs e)
        {
            if (e.Column == this.gridColumnCCategories && e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if ((DateTime.Now - this.focusedRowChangeTime).TotalMilliseconds > 200)
                {
                    this.OnCategoryPopupRequested();
                }
            }
        }

        #endregion

        #region FocusedRowChanged

        /// <summary>
        /// The time is recorded before the notification, so the next row-cell click can measure the
        /// gap.
        /// </summary>
        private void gridViewContacts_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            focusedRowChangeTime = DateTime.Now;
            OnSelectionChanged();
        }

        #endregion

        #region PropertyChanged

        /// <summary>
        /// A grouping change moves group index 0 to the one matching column and sets the other two
        /// to -1. It also points the group helper at the field that matches, and any other value
        /// ungroups all three columns. A view-mode change saves the expand state when leaving the
        /// table and restores it when returning.
        /// </summary>
        void userLocalConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ContactGrouping")
            {
                switch (this.userLocalConfig.ContactGrouping)
                {
                    case UserLocalConfig.ContactGroupings.ByCompany:
                        this.gridViewContactGroupsHelper.GroupColumnField = "CompanyName";
                        this.colCompanyName.GroupIndex = 0;
                        this.gridColumnCCategories.GroupIndex = -1;
                        this.gridColumnCFolders.GroupIndex = -1;
                        break;
                    case UserLocalConfig.ContactGroupings.ByFolder:
                        this.gridViewContactGroupsHelper.GroupColumnField = "FolderIdStrings";
                        this.colCompanyName.GroupIndex = -1;
                        this.gridColumnCCategories.GroupIndex = -1;
                        this.gridColumnCFolders.GroupIndex = 0;
                        break;
                    case UserLocalConfig.ContactGroupings.ByCategory:
                        this.gridViewContactGroupsHelper.GroupColumnField = "CategoryIDsCSV";
                        this.colCompanyName.GroupIndex = -1;
                        this.gridColumnCCategories.GroupIndex = 0;
                        this.gridColumnCFolders.GroupIndex = -1;
                        break;
                    default:
                        this.gridViewContactGroupsHelper.GroupColumnField = "";
                        this.colCompanyName.GroupIndex = -1;
                        this.gridColumnCCategories.GroupIndex = -1;
                        this.gridColumnCFolders.GroupIndex = -1;
                        break;
                }
            }
            else if (e.PropertyName == "ContactViewMode")
            {
                if (this.userLocalConfig.ContactViewMode == UserLocalConfig.ContactViewModes.Cards)
                {
                    // The expand state is saved before the table view stops being the main view,
                    // so it can be re-applied when the user switches back.
                    this.gridViewContactGroupsHelper.SaveViewInfo();
                    this.gridControlContacts.MainView = cardViewContacts;
                }
                else if (this.userLocalConfig.ContactViewMode == UserLocalConfig.ContactViewModes.Table)
                {
                    this.gridControlContacts.MainView = this.gridViewContacts;
                    // LoadViewInfo runs after the table becomes the main view again, so the saved
                    // expand state is applied to its rows.
                    this.gridViewContactGroupsHelper.LoadViewInfo();
                }
            }
        }

        #endregion

        #region ShowingEditor

        /// <summary>
        /// Editing is cancelled when no contact is focused or when any folder holding the contact
        /// denies writing. A contact in no folder stays editable, because the loop never runs and
        /// writable stays true.
        /// </summary>
        private void gridViewContacts_ShowingEditor(object sender, CancelEventArgs e)
        {
            if (this.FocusedContact == null)
            {
                e.Cancel = true;
                return;
            }

            bool writable = true;
            foreach (ContactFolder cf in App.Instance.GetContactFoldersForContact(this.FocusedContact))
            {
                if (!cf.CanWriteContent)
                {
                    writable = false;
                    break;
                }
            }

            e.Cancel = !writable;
        }

        #endregion

        /// <summary>
        /// Gives callers the underlying grid control, for example to reach its views directly.
        /// </summary>
        public DevExpress.XtraGrid.GridControl ActGrid { get { return this.gridControlContacts; } }

        #region RowUpdated

        /// <summary>
        /// Shared by both views. After a row edit is committed, store-backed contacts are saved,
        /// and Wait blocks the UI thread until the save finishes. Non-store items are not saved.
        /// Errors are logged.
        /// </summary>
        private void gridViewContacts_RowUpdated(object sender, RowObjectEventArgs e)
        {
            try
            {
                FolderContactItem c = e.Row as FolderContactItem;
                if (c != null && c.IsStoreItem)
                    App.Instance.SaveObject(c).Wait();
            }
            catch (System.Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        private void gridViewContacts_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            
        }

        #endregion


        /// <summary>
        /// Focuses and selects the first row whose sort-column text, in upper case, starts with
        /// validChars[0]. Only that first entry is used, so the list must not be empty. For
        /// example, with "M" a row whose last name is "meier" becomes "MEIER" and matches.
        /// </summary>
        internal override void JumpToLetter(List<string> validChars )
        {
            base.JumpToLetter(validChars);
            ColumnView cv = (ColumnView)this.gridControlContacts.FocusedView;
            GridColumn sortCol = null;
            // The first sort column of the focused view decides which text is compared. With no
            // sorting, the last-name column of that view is used.
            if (cv.SortedColumns.Count > 0)
                sortCol = cv.SortedColumns[0];
            else
            {
                if (cv is CardView)
                    sortCol = this.colLastname1;
                else
                    sortCol = this.colLastname;
            }

            

            int count = cv.DataRowCount;
            for (int i = 0; i < count; i++)
            {
                // Concatenating with "" turns a null cell value into text instead of throwing.
                string cellText = cv.GetRowCellValue(i, sortCol) + "";
                if (cellText.ToUpper().StartsWith(validChars[0]))
                {
                    // The earlier selection is cleared so that only the row that was jumped to
                    // ends up selected.
                    cv.ClearSelection();
                    cv.FocusedRowHandle = i;
                    cv.SelectRow(i);
                    return;
                }
            }

        }
    }
}
