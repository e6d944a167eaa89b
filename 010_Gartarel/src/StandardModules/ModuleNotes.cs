/*
 * Shows the notes from the user's open note folders as a list on the left and a text editor for
 * the focused note on the right, and adds this module's ribbon page. The host calls the
 * constructor, then InitializeModule, which builds the localized strings and ribbon items, and
 * then LoadData, which binds the grid to a BindingList. Opening or closing folders, folder-related
 * store changes and typing in the search box all run UpdateItemVisibility, which adds and removes
 * rows in that same list. Focusing a row sets FocusedNote, which enables ribbon items and fills
 * the detail pane through showNote. Leaving the memo writes its text back to the note.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using BLL;
using BLL.Config;
using BLL.ModuleBase;
using Gartarel.StandardModules;
using Resources = BLL.Resources;
using Trace = BLL.Trace;

namespace StandardModules
{
    public partial class ModuleNotes : XtraUserControl, IRibbonPage
    {
        /// <summary>
        /// Localized ribbon texts keyed by MOD_ names, filled by InitializeStrings. Each key read
        /// by InitializeFuntions or DisplayName must exist in both language branches, or the
        /// dictionary lookup throws.
        /// </summary>
        private Dictionary<string, string> moduleStrings;
        /// <summary>
        /// The host page handed to InitializeModule. Its Ribbon.Manager owns every bar item and
        /// popup menu built here, so it must be set before InitializeFuntions runs.
        /// </summary>
        private RibbonPage ribbonPage;
        /// <summary>
        /// Stored by InitializeModule so that UnloadModule can pass it on to SaveLayout.
        /// </summary>
        private string pathToUserSettingsDir;
        /// <summary>
        /// Per-user settings. They supply the open folder ids used for every note query, the
        /// HideNotesCategory flag read by the draw handlers, and the folder open and close events
        /// subscribed to in the constructor.
        /// </summary>
        private UserLocalConfig userLocalConfig;

        private BindingList<FolderNoteItem> NotesForOpenFolders { get; set; }
        /// <summary>
        /// Compared with folder owners when bbi_new_ItemClick picks the folder for a new note.
        /// </summary>
        private User actingUser;

        /// <summary>
        /// Fonts for custom drawing. fontDate comes from labelFolders. fontSubject is the
        /// 11.25-point preview font and is also used to measure how many characters fit in a row.
        /// </summary>
        internal Font fontDate;
        internal Font fontSubject;
        /// <summary>
        /// Set once LoadData has bound the grid. Later LoadData calls then do nothing, and until it
        /// is set search edits do not refilter.
        /// </summary>
        private bool initialLoadingFinished;
        /// <summary>
        /// True from the memo's Enter until a Leave that happens while a note is focused. Exposed
        /// as IsCopyInEditMode.
        /// </summary>
        private bool isInEditMode;

        #region Ribbonseite
        /// <summary>
        /// Each item is created once in InitializeFuntions and then linked into ribbon groups and
        /// popup menus. Enabling or disabling it in FocusedNote therefore applies everywhere it
        /// appears.
        /// </summary>
        private BarButtonItem bbi_new;
        private BarButtonItem bbi_categorize;
        private BarButtonItem bbi_delete;
        private BarButtonItem bbi_search;
        private BarButtonItem bbi_pageset;
        private BarButtonItem bbi_print;
        private BarButtonItem bbi_cut;
        private BarButtonItem bbi_copy;
        private BarButtonItem bbi_paste;
        private BarButtonItem bbi_folders; 

        /// <summary>
        /// Check item whose state mirrors the inverse of userLocalConfig.HideNotesCategory.
        /// </summary>
        private BarCheckItem bbi_showCats;
 
        /// <summary>
        /// popupMenuNote holds note commands. popupMenuCats is the categorize dropdown and is also
        /// shown on a right-click of the category picture; LoadCategories fills it.
        /// </summary>
        private PopupMenu popupMenuNote;
        private PopupMenu popupMenuCats;

        /// <summary>
        /// popupMenuFolders is rebuilt each time it opens. contextMenuNotes is shown when a grid
        /// row is right-clicked.
        /// </summary>
        private PopupMenu popupMenuFolders;
        private PopupMenu contextMenuNotes;

        /// <summary>
        /// Raised for the host to handle. If nothing has subscribed, the matching ribbon button has
        /// no effect.
        /// </summary>
        public event EventHandler OpenSearchDialog;
        public event EventHandler OpenPageSetupDialog;

        /// <summary>
        /// Clipboard requests are raised for the host in the same way. Cut and Copy start disabled
        /// and follow the focused note's rights.
        /// </summary>
        public event EventHandler Cut;
        public event EventHandler Copy;
        public event EventHandler Paste;

        /// <summary>
        /// Builds five ribbon groups: note, search, print, clipboard and settings, then the two
        /// note menus. It reads ribbonPage.Ribbon.Manager and moduleStrings, so InitializeModule
        /// sets both first. Passing true as the second argument to ItemLinks.Add starts a new group
        /// with a separator. Categorize, folders, delete, cut and copy start disabled until the
        /// FocusedNote setter enables them for a note.
        /// </summary>
        private void InitializeFuntions()
        {
            popupMenuNote = new PopupMenu(ribbonPage.Ribbon.Manager);
            popupMenuCats = new PopupMenu(ribbonPage.Ribbon.Manager);
            popupMenuFolders = new PopupMenu(ribbonPage.Ribbon.Manager);
            // The folder list is built when the menu opens, so it shows the folders and the
            // selected note's membership as they are at that moment.
            popupMenuFolders.BeforePopup += popupMenuFolders_BeforePopup;
            
            // Karteikartengruppe
            RibbonPageGroup groupDataSet = new RibbonPageGroup();
            groupDataSet.Text = moduleStrings["MOD_GROUP_NOTES"];
            ribbonPage.Groups.Add(groupDataSet);

            bbi_new = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_NEWNOTE"]);
            bbi_new.Glyph = Resources.Images.notepadadd_16;
            bbi_new.LargeGlyph = Resources.Images.notepadadd_32;
            bbi_new.SuperTip = new SuperToolTip();
            bbi_new.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_NEWNOTE"]);
            bbi_new.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_NEWNOTE"]);
            bbi_new.ItemClick += new ItemClickEventHandler(bbi_new_ItemClick);
            groupDataSet.ItemLinks.Add(bbi_new);

            // A DropDown-style button: its arrow opens popupMenuCats as DropDownControl, and its
            // main part raises ItemClick, which shows the same menu at the cursor.
            bbi_categorize = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_CATNOTE"]);
            bbi_categorize.ButtonStyle = BarButtonStyle.DropDown;
            bbi_categorize.DropDownControl = popupMenuCats;
            bbi_categorize.Enabled = false;
            bbi_categorize.Glyph = Resources.Images.notepadprev_16;
            bbi_categorize.LargeGlyph = Resources.Images.notepadprev_32;
            bbi_categorize.SuperTip = new SuperToolTip();
            bbi_categorize.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_CATNOTE"]);
            bbi_categorize.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_CATNOTE"]);
            bbi_categorize.ItemClick += new ItemClickEventHandler(bbi_categorize_ItemClick);
            groupDataSet.ItemLinks.Add(bbi_categorize, true);

            bbi_folders = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_FOLDERS"]);
            bbi_folders.ButtonStyle = BarButtonStyle.DropDown;
            bbi_folders.DropDownControl = popupMenuFolders;
            bbi_folders.Enabled = false;
            bbi_folders.Glyph = Resources.Images.foldersave_16;
            bbi_folders.LargeGlyph = Resources.Images.foldersave_32;
            bbi_folders.SuperTip = new SuperToolTip();
            bbi_folders.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_FOLDERS"]);
            bbi_folders.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_FOLDERS"]);
            groupDataSet.ItemLinks.Add(bbi_folders);

            bbi_delete= new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_DELNOTE"]);
            bbi_delete.Enabled = false;
            bbi_delete.Glyph = Resources.Images.notepaddel_16;
            bbi_delete.LargeGlyph = Resources.Images.notepaddel_32;
            bbi_delete.SuperTip = new SuperToolTip();
            bbi_delete.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_DELNOTE"]);
            bbi_delete.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_DELNOTE"]);
            bbi_delete.ItemClick += new ItemClickEventHandler(bbi_delete_ItemClick);
            groupDataSet.ItemLinks.Add(bbi_delete, true);

            // Suchengruppe          
            RibbonPageGroup groupSearch = new RibbonPageGroup();
            groupSearch.Text = moduleStrings["MOD_GROUP_SEARCH"];
            ribbonPage.Groups.Add(groupSearch);

            bbi_search = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_SEARCH"]);
            bbi_search.LargeGlyph = Resources.Images.zoom_32;
            bbi_search.SuperTip = new SuperToolTip();
            bbi_search.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_SEARCH"]);
            bbi_search.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_SEARCH"]);
            bbi_search.ItemClick += new ItemClickEventHandler(bbi_search_ItemClick);
            groupSearch.ItemLinks.Add(bbi_search);

            // Druckengruppe
            RibbonPageGroup groupPrint = new RibbonPageGroup();
            groupPrint.Text = moduleStrings["MOD_GROUP_PRINT"];
            ribbonPage.Groups.Add(groupPrint);

            bbi_pageset = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_PAGESET"]);
            bbi_pageset.LargeGlyph = Resources.Images.printok_32;
            bbi_pageset.Glyph = Resources.Images.printok_16;
            bbi_pageset.SuperTip = new SuperToolTip();
            bbi_pageset.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_PAGESET"]);
            bbi_pageset.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_PAGESET"]);
            bbi_pageset.ItemClick += new ItemClickEventHandler(bbi_pageset_ItemClick);
            groupPrint.ItemLinks.Add(bbi_pageset);

            bbi_print = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_PRINT"]);
            bbi_print.LargeGlyph = Resources.Images.PRINTER_32;
            bbi_print.Glyph = Resources.Images.PRINTER_16;
            bbi_print.SuperTip = new SuperToolTip();
            bbi_print.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_PRINT"]);
            bbi_print.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_PRINT"]);
            bbi_print.ItemClick += new ItemClickEventHandler(bbi_print_ItemClick);
            groupPrint.ItemLinks.Add(bbi_print);

            // Ablagegruppe
            RibbonPageGroup groupClip = new RibbonPageGroup();
            groupClip.Text = moduleStrings["MOD_GROUP_CLIPBOARD"];
            ribbonPage.Groups.Add(groupClip);

            bbi_cut = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_CUT"]);
            bbi_cut.LargeGlyph = Resources.Images.scissors_32;
            bbi_cut.Enabled = false;
            bbi_cut.SuperTip = new SuperToolTip();
            bbi_cut.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_CUT"]);
            bbi_cut.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_CUT"]);
            bbi_cut.ItemClick += new ItemClickEventHandler(bbi_cut_ItemClick);
            groupClip.ItemLinks.Add(bbi_cut);

            bbi_copy = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_COPY"]);
            bbi_copy.LargeGlyph = Resources.Images.NOTEPAD_32;
            bbi_copy.Enabled = false;
            bbi_copy.SuperTip = new SuperToolTip();
            bbi_copy.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_COPY"]);
            bbi_copy.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_COPY"]);
            bbi_copy.ItemClick += new ItemClickEventHandler(bbi_copy_ItemClick);
            groupClip.ItemLinks.Add(bbi_copy);

            bbi_paste = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_PASTE"]);
            bbi_paste.LargeGlyph = Resources.Images.PASTE_32;
            bbi_paste.SuperTip = new SuperToolTip();
            bbi_paste.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_PASTE"]);
            bbi_paste.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_PASTE"]);
            bbi_paste.ItemClick += new ItemClickEventHandler(bbi_paste_ItemClick);
            groupClip.ItemLinks.Add(bbi_paste);

            // Einstellungengruppe
            RibbonPageGroup groupEdit = new RibbonPageGroup();
            groupEdit.Text = moduleStrings["MOD_GROUP_SETTINGS"];
            ribbonPage.Groups.Add(groupEdit);

            // The second constructor argument is the initial checked state, so the item is checked
            // while categories are shown.
            bbi_showCats = new BarCheckItem(ribbonPage.Ribbon.Manager, !userLocalConfig.HideNotesCategory);
            bbi_showCats.Caption = moduleStrings["MOD_FUNC_SHOWCATS"];
            bbi_showCats.LargeGlyph = Resources.Images.email_categorize_32;
            bbi_showCats.SuperTip = new SuperToolTip();
            bbi_showCats.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_SHOWCATS"]);
            bbi_showCats.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_SHOWCATS"]);
            bbi_showCats.ItemClick += new ItemClickEventHandler(bbi_showCats_ItemClick);
            groupEdit.ItemLinks.Add(bbi_showCats);
     
            // Menüs setzen
            popupMenuNote.ItemLinks.Add(bbi_new);
            popupMenuNote.ItemLinks.Add(bbi_categorize);
            popupMenuNote.ItemLinks.Add(bbi_folders);
            popupMenuNote.ItemLinks.Add(bbi_delete, true);

            contextMenuNotes = new PopupMenu(ribbonPage.Ribbon.Manager);
            contextMenuNotes.ItemLinks.Add(bbi_new);
            contextMenuNotes.ItemLinks.Add(bbi_categorize, true);
            contextMenuNotes.ItemLinks.Add(bbi_folders);
            contextMenuNotes.ItemLinks.Add(bbi_delete, true);
            contextMenuNotes.ItemLinks.Add(bbi_pageset, true);
            contextMenuNotes.ItemLinks.Add(bbi_print);
        }

        /// <summary>
        /// Empties the menu from the last index down, so indices that are still to be removed do
        /// not shift. It then adds one check-style item per folder returned for the note folder
        /// type with the two access-right values passed. Any exception is traced and leaves the
        /// menu partly filled.
        /// </summary>
        void popupMenuFolders_BeforePopup(object sender, CancelEventArgs e)
        {
            try
            {
                PopupMenu menu = (PopupMenu)sender;
                for (int i = menu.ItemLinks.Count - 1; i >= 0; i--)
                {
                    menu.ItemLinks.RemoveAt(i);
                }

                foreach (BLL.Folder folder in App.Instance.GetPopupFolders(typeof(NoteFolder), App.AccessRightTypes.Read, App.AccessRightTypes.Create))
                {
                    // A folder is checked only when every selected note already lies in it.
                    // SelectedNotes holds at most the focused note, so with no focused note the
                    // loop is skipped and every folder shows checked.
                    bool isChecked = true;
                    foreach (FolderNoteItem n in this.SelectedNotes)
                    {
                        if (!n.GetFolders().Where(f => f == folder).Any())
                        {
                            isChecked = false;
                            break;
                        }
                    }
                    BarButtonItem barButtonItem = new BarButtonItem(ribbonPage.Ribbon.Manager, folder.ResourceDisplayName);
                    barButtonItem.Glyph = folder.GetThumbnailImage(16);
                    // The Check style makes the click flip Down. bbi_folder_ItemClick reads Down
                    // as the state the user chose.
                    barButtonItem.ButtonStyle = BarButtonStyle.Check;
                    barButtonItem.Down = isChecked;
                    barButtonItem.ItemClick += new ItemClickEventHandler(bbi_folder_ItemClick);
                    // The folder travels in Tag so the click handler can get it back without a
                    // lookup.
                    barButtonItem.Tag = folder;
                    menu.ItemLinks.Add(barButtonItem);
                }
            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Gets the clicked item through the bar manager's PressedLink and its folder from Tag.
        /// Folders that are not NoteFolder are ignored. For each selected note, the item being down
        /// means add the note to the folder and up means remove it. Each App call's task is waited
        /// on, so the UI thread blocks until the store has changed.
        /// </summary>
        void bbi_folder_ItemClick(object sender, ItemClickEventArgs e)
        {
            BarButtonItem barButtonItem = (BarButtonItem)(((BarManager)sender).PressedLink.Item);
            NoteFolder folder = barButtonItem.Tag as NoteFolder;

            if (folder == null) return;

            foreach (FolderNoteItem n in SelectedNotes)
            {
                if (!barButtonItem.Down)
                {
                    App.Instance.RemoveNoteFromFolder(n, folder).Wait();
                }
                else
                {
                    App.Instance.AddNoteToFolder(n, folder).Wait();
                }
            }
            // Repaints the rows and rebuilds the folder icons in the detail pane, so the new
            // membership shows at once.
            gridViewNotes.RefreshData();
            showNote(this.FocusedNote);
        }
        #region properties
        /// <summary>
        /// Setting the same instance returns early, so nothing is redrawn twice. Any note enables
        /// copy. CanWriteContent controls categorize and folders, and CanRemoveContent controls cut
        /// and delete. Null disables all five. The setter touches ribbon items, so it needs
        /// InitializeModule to have run first.
        /// </summary>
        public FolderNoteItem FocusedNote
        {
            get { return focusedNote; }
            set
            {
                if (value == focusedNote)
                    return;
                focusedNote = value;

                if (focusedNote != null)
                {
                    bbi_copy.Enabled = true;
                    bool canWriteContent = focusedNote.CanWriteContent;
                    bool canRemoveContent = focusedNote.CanRemoveContent;

                    bbi_categorize.Enabled = canWriteContent;
                    bbi_folders.Enabled = canWriteContent; 
                    bbi_cut.Enabled = canRemoveContent;
                    bbi_delete.Enabled = canRemoveContent;
                }
                else
                {
                    bbi_copy.Enabled = false;
                    bbi_categorize.Enabled = false;
                    bbi_folders.Enabled = false;
                    bbi_cut.Enabled = false;
                    bbi_delete.Enabled = false;
                }
                // Runs on every real change, including to null, which hides the editor controls.
                showNote(focusedNote);
            }
            
        }

        private FolderNoteItem focusedNote;

        /// <summary>
        /// Returns a new list on each read, holding the focused note or nothing. Changing that list
        /// does not change the grid or the focus.
        /// </summary>
        public List<FolderNoteItem> SelectedNotes
        {
            get
            {
                List<FolderNoteItem> selectedNotes = new List<FolderNoteItem>();
                if (FocusedNote != null)
                    selectedNotes.Add(FocusedNote);

                return selectedNotes;

            }
        }

        /// <summary>
        /// Replaces popupMenuCats' items with one entry per category, using the category's color
        /// picture as glyph and the category in Tag. Errors are traced, and the menu may be left
        /// partly filled.
        /// </summary>
        private void LoadCategories()
        {
            try
            {
                popupMenuCats.ItemLinks.Clear();
                foreach (Category category in App.Instance.GetCategories(false))
                {
                    BarButtonItem bbi = new BarButtonItem(ribbonPage.Ribbon.Manager, category.Name);
                    bbi.Glyph = category.GetColorPicture();
                    bbi.Tag = category;
                    bbi.ItemPress += new ItemClickEventHandler(catItem_ItemPress);

                    popupMenuCats.ItemLinks.Add(bbi);
                }
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        // Kategorisieren
        private void catItem_ItemPress(object sender, ItemClickEventArgs e)
        {
            // Replaces every category on the focused note with the chosen one. Removals run first
            // and then the add, each task waited on, so afterwards the note holds exactly that
            // category. Items without a Category tag, or no focused note, do nothing.
            try
            {
                Category cat = e.Item.Tag as Category;  // Kategorie ermitteln
                if (cat == null) return;

                if (FocusedNote == null) return;

                // Vorige Kategorien entfernen
                FolderNoteItem item = (FolderNoteItem)FocusedNote;
                foreach (Category prevCat in item.GetCategories())
                {
                    App.Instance.RemoveCategoryFromItem(item, prevCat).Wait();
                }

                // Neue Kategorie zuweisen und Karte abspeichern
                App.Instance.AddCategoryToItem(item, cat).Wait();

                // Redraws the detail pane so the category label and picture show the new category.
                showNote(FocusedNote);
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString());
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Config and acting user are fetched before InitializeComponent and before any handler can
        /// use them. Ribbon items are not created here; that happens in InitializeModule.
        /// </summary>
        public ModuleNotes()
        {
            userLocalConfig = App.Instance.GetUserLocalConfig();
            actingUser = App.Instance.GetActingUser();
            InitializeComponent();

            // Preview rows show Description (the designer's PreviewFieldName) in an 11.25-point
            // font of the control's own font family.
            gridViewNotes.Appearance.Preview.Font = new Font(Font.FontFamily, 11.25f);

            gridColumn1.AppearanceCell.Font = gridViewNotes.Appearance.Preview.Font;

            // These two fonts are read by the custom draw handlers and by getMaxCharsToDisplay.
            this.fontDate = labelFolders.Appearance.Font;
            this.fontSubject = gridViewNotes.Appearance.Preview.Font;

            // Folder open and close events run UpdateItemVisibility, so the list follows the
            // folders the user opens.
            userLocalConfig.FolderOpened += userLocalConfig_FolderOpened;
            userLocalConfig.FolderClosed += userLocalConfig_FolderClosed;
            userLocalConfig.PropertyChanged += userLocalConfig_PropertyChanged;
            // Runs while initialLoadingFinished is still false, so the EditValueChanged handler
            // returns at once and does not query notes.
            buttonEditSearch.Text = null;
        }

        /// <summary>
        /// Cultures starting with "de", such as "de-CH", get German texts and all others get
        /// English. StartsWith is case-sensitive, so "DE" falls to English. Both branches add the
        /// same key set, because lookups elsewhere throw on a missing key and Add throws on a
        /// duplicate. A null culture throws here.
        /// </summary>
        private void InitializeStrings(string culture)
        {
            moduleStrings = new Dictionary<string, string>();

            // deutsch
            if (culture.StartsWith("de"))
            {
                // Modulname
                moduleStrings.Add("MOD_DISPLAY_NAME", "Notizen");

                // Gruppe "Notiz"
                moduleStrings.Add("MOD_GROUP_NOTES", "Notiz");

                // neue Notiz
                moduleStrings.Add("MOD_FUNC_NEWNOTE", "Neue Notiz");
                moduleStrings.Add("MOD_FUNC_TTT_NEWNOTE", "Eine neue Notiz anlegen");
                moduleStrings.Add("MOD_FUNC_TT_NEWNOTE", "Öffnet einen neuen Notizendialog");

                // kategorisieren
                moduleStrings.Add("MOD_FUNC_CATNOTE", "Kategorisieren");
                moduleStrings.Add("MOD_FUNC_TTT_CATNOTE", "Notiz kategorisieren");
                moduleStrings.Add("MOD_FUNC_TT_CATNOTE", "Weist der Notiz eine Kategorie zu");

                // löschen
                moduleStrings.Add("MOD_FUNC_DELNOTE", "Löschen");
                moduleStrings.Add("MOD_FUNC_TTT_DELNOTE", "Notiz löschen");
                moduleStrings.Add("MOD_FUNC_TT_DELNOTE", "Löscht die ausgewählte Notiz");
                // ordner
                moduleStrings.Add("MOD_FUNC_FOLDERS", "Ordner");
                moduleStrings.Add("MOD_FUNC_TTT_FOLDERS", "Notiz in Ordner ablegen");
                moduleStrings.Add("MOD_FUNC_TT_FOLDERS", "Bestimmt in welchem Ordner die Notiz abgelegt werden soll.");

                // Gruppe "Suchen"
                moduleStrings.Add("MOD_GROUP_SEARCH", "Suchen");

                // suchen
                moduleStrings.Add("MOD_FUNC_SEARCH", "Suchen");
                moduleStrings.Add("MOD_FUNC_TTT_SEARCH", "Such-Dialog öffnen");
                moduleStrings.Add("MOD_FUNC_TT_SEARCH", "Nach Einträgen suchen");

                // Gruppe "Drucken"
                moduleStrings.Add("MOD_GROUP_PRINT", "Drucken");

                // Seite einrichten
                moduleStrings.Add("MOD_FUNC_PAGESET", "Seite einrichten");
                moduleStrings.Add("MOD_FUNC_TTT_PAGESET", "Seiten-Einstellungen");
                moduleStrings.Add("MOD_FUNC_TT_PAGESET", "Zeigt den Dialog für Seiten-Einstellungen");

                // Drucken
                moduleStrings.Add("MOD_FUNC_PRINT", "Drucken...");
                moduleStrings.Add("MOD_FUNC_TTT_PRINT", "Drucken");
                moduleStrings.Add("MOD_FUNC_TT_PRINT", "Kontakt-Ausdruck in verschiedenen Formaten");
                // Listenformat
                moduleStrings.Add("MOD_FUNC_PRINT_SHORT", "Listen-Format");

                // Detailiertformat
                moduleStrings.Add("MOD_FUNC_PRINT_FULL", "Detailliertes Format");

                // Gruppe "Ablage"
                moduleStrings.Add("MOD_GROUP_CLIPBOARD", "Ablage");

                // Ausschneiden
                moduleStrings.Add("MOD_FUNC_CUT", "Ausschneiden");
                moduleStrings.Add("MOD_FUNC_TTT_CUT", "Einträge Ausschneiden");
                moduleStrings.Add("MOD_FUNC_TT_CUT", "Schneidet alle ausgewählten Einträge aus und legt sie in der Zwischenablage ab");

                // Kopieren
                moduleStrings.Add("MOD_FUNC_COPY", "Kopieren");
                moduleStrings.Add("MOD_FUNC_TTT_COPY", "Einträge Kopieren");
                moduleStrings.Add("MOD_FUNC_TT_COPY", "Legt alle ausgewählten Einträge in der Zwischenablage ab");

                // Einfügen
                moduleStrings.Add("MOD_FUNC_PASTE", "Einfügen");
                moduleStrings.Add("MOD_FUNC_TTT_PASTE", "Einträge Einfügen");
                moduleStrings.Add("MOD_FUNC_TT_PASTE", "Fügt Einträge aus der Zwischenablage in die Liste ein.");

                // Gruppe "Einstellungen"
                moduleStrings.Add("MOD_GROUP_SETTINGS", "Einstellungen");

                // SpalteKategorie anzeigen
                moduleStrings.Add("MOD_FUNC_SHOWCATS", "Kategorie anzeigen");
                moduleStrings.Add("MOD_FUNC_TTT_SHOWCATS", "Kategorie in der Liste anzeigen");
                moduleStrings.Add("MOD_FUNC_TT_SHOWCATS", "Legt fest, ob die Kategorie in der Liste angezeigt wird");
            }
            else
            {
                // Modulname
                moduleStrings.Add("MOD_DISPLAY_NAME", "Notes");

                // Gruppe "Notiz"
                moduleStrings.Add("MOD_GROUP_NOTES", "Note");

                // neue Notiz
                moduleStrings.Add("MOD_FUNC_NEWNOTE", "New Note");
                moduleStrings.Add("MOD_FUNC_TTT_NEWNOTE", "Create a new note");
                moduleStrings.Add("MOD_FUNC_TT_NEWNOTE", "Open the note dialog");

                // kategorisieren
                moduleStrings.Add("MOD_FUNC_CATNOTE", "Categorize");
                moduleStrings.Add("MOD_FUNC_TTT_CATNOTE", "Categorize note");
                moduleStrings.Add("MOD_FUNC_TT_CATNOTE", "Assigns a categorie to the note");

                // löschen
                moduleStrings.Add("MOD_FUNC_DELNOTE", "Delete");
                moduleStrings.Add("MOD_FUNC_TTT_DELNOTE", "Delete note");
                moduleStrings.Add("MOD_FUNC_TT_DELNOTE", "Delete the selected note");
                // ordner
                moduleStrings.Add("MOD_FUNC_FOLDERS", "Folder(s)");
                moduleStrings.Add("MOD_FUNC_TTT_FOLDERS", "Move note to folders");
                moduleStrings.Add("MOD_FUNC_TT_FOLDERS", "Determine where the note should be stored.");

                // Gruppe "Suchen"
                moduleStrings.Add("MOD_GROUP_SEARCH", "Search");
                
                // Suchen
                moduleStrings.Add("MOD_FUNC_SEARCH", "Search");
                moduleStrings.Add("MOD_FUNC_TTT_SEARCH", "Open the search dialog");
                moduleStrings.Add("MOD_FUNC_TT_SEARCH", "Search for entries");

                // Gruppe "Drucken"
                moduleStrings.Add("MOD_GROUP_PRINT", "Print");

                // Seite einrichten
                moduleStrings.Add("MOD_FUNC_PAGESET", "Page setup");
                moduleStrings.Add("MOD_FUNC_TTT_PAGESET", "Page setup");
                moduleStrings.Add("MOD_FUNC_TT_PAGESET", "Shows the dialog for setting up the print page");

                // Drucken
                moduleStrings.Add("MOD_FUNC_PRINT", "Print...");
                moduleStrings.Add("MOD_FUNC_TTT_PRINT", "Print");
                moduleStrings.Add("MOD_FUNC_TT_PRINT", "Print a contact in different formats");
                // Listenformat
                moduleStrings.Add("MOD_FUNC_PRINT_SHORT", "Short Format");

                // Detailiertformat
                moduleStrings.Add("MOD_FUNC_PRINT_FULL", "Detailed Format");

                // Gruppe "Ablage"
                moduleStrings.Add("MOD_GROUP_CLIPBOARD", "Clipboard");

                // Ausschneiden
                moduleStrings.Add("MOD_FUNC_CUT", "Cut");
                moduleStrings.Add("MOD_FUNC_TTT_CUT", "Cut");
                moduleStrings.Add("MOD_FUNC_TT_CUT", "Cutting out entries and add them to the clipboard.");

                // Kopieren
                moduleStrings.Add("MOD_FUNC_COPY", "Copy");
                moduleStrings.Add("MOD_FUNC_TTT_COPY", "Copy entries");
                moduleStrings.Add("MOD_FUNC_TT_COPY", "Add selected entries to the clipboard.");

                // Einfügen
                moduleStrings.Add("MOD_FUNC_PASTE", "Paste");
                moduleStrings.Add("MOD_FUNC_TTT_PASTE", "Paste entries");
                moduleStrings.Add("MOD_FUNC_TT_PASTE", "Adds the entries from the clipboard to the current list.");

                // Gruppe "Einstellungen"
                moduleStrings.Add("MOD_GROUP_SETTINGS", "Settings");

                // SpalteKategorie anzeigen
                moduleStrings.Add("MOD_FUNC_SHOWCATS", "Show category");
                moduleStrings.Add("MOD_FUNC_TTT_SHOWCATS", "Show category in list");
                moduleStrings.Add("MOD_FUNC_TT_SHOWCATS", "Turn display of category in list on or of");
            }
        }
        #region IRibbonPage members

        /// <summary>
        /// A fixed identifier that does not depend on culture, unlike DisplayName.
        /// </summary>
        public string ModuleName
        {
            get { return "ModuleNotes"; }
        }

        /// <summary>
        /// Works only after InitializeModule, since moduleStrings is null until InitializeStrings
        /// runs.
        /// </summary>
        public string DisplayName
        {
            get { return moduleStrings["MOD_DISPLAY_NAME"]; }
        }

        /// <summary>
        /// Order matters: ribbonPage and strings must exist before InitializeFuntions reads them.
        /// The store-change subscription can deliver events from other threads;
        /// Instance_StoreChangedAndIncluded moves them onto the UI thread.
        /// </summary>
        public void InitializeModule(string culture, RibbonPage ribbonPage, string pathToUserSettingsDir)
        {
            this.ribbonPage = ribbonPage;
            InitializeStrings(culture);
            InitializeFuntions();
            // Replaces the search prompt that the designer loaded from resources with the shared
            // StringRes text.
            this.buttonEditSearch.Properties.NullValuePrompt = StringRes.textEditContactLiveSearchValuePrompt;
            this.pathToUserSettingsDir = pathToUserSettingsDir;

            App.Instance.StoreChangedAndIncluded += new EventHandler<ObjectStoreChangedEventArgs>(Instance_StoreChangedAndIncluded);
        }

        public void LoadLayout(string pathToUserSettingsDir)
        {
        }

        public void SaveLayout(string pathToUserSettingsDir)
        {
        }

        /// <summary>
        /// Runs once. If an exception occurs, initialLoadingFinished stays false and the next call
        /// tries again. The fetched notes are copied into a new BindingList, so
        /// UpdateItemVisibility can later add and remove rows in place.
        /// </summary>
        public void LoadData()
        {
            try
            {
                if (initialLoadingFinished)
                    return;
                currentSearchString = "";

                IEnumerable<FolderNoteItem> notesFetched = App.Instance.GetNotes(
                    userLocalConfig.GetOpenFolderIds(typeof(NoteFolder).Name));
                gridControlNotes.DataSource = new BindingList<FolderNoteItem>(new List<FolderNoteItem>(notesFetched));
                LoadCategories();
                // On the first load FocusedNote is usually still null, so this hides the editor
                // until a row gains focus.
                this.showNote(this.FocusedNote);
                initialLoadingFinished = true;
            }

            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// If called off the UI thread, Invoke runs this same handler synchronously on the UI
        /// thread, where the else branch does the work. Exceptions on either path are traced and
        /// not rethrown.
        /// </summary>
        void Instance_StoreChangedAndIncluded(object sender, ObjectStoreChangedEventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new EventHandler<ObjectStoreChangedEventArgs>(Instance_StoreChangedAndIncluded), new object[] {sender, e});
                }
                else
                {
                    HandleStoreChangedAndIncluded(e);
                }
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Only folder and note-to-folder store changes can change which notes belong in the list.
        /// Other store types are ignored here.
        /// </summary>
        private void HandleStoreChangedAndIncluded(ObjectStoreChangedEventArgs e)
        {
            if (e.Changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Folder ||
                e.Changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Note2Folder)
            {
                UpdateItemVisibility();
            }
        }

        /// <summary>
        /// Queries the open folders' notes again, removes those the search text rules out, and then
        /// changes the bound list only by the difference. The grid keeps its data source instead of
        /// being rebound. It expects gridControlNotes.DataSource to be the BindingList that
        /// LoadData set.
        /// </summary>
        private void UpdateItemVisibility()
        {
            BindingList<FolderNoteItem> currentList = (BindingList<FolderNoteItem>)gridControlNotes.DataSource;
            IEnumerable<FolderNoteItem> curDateUpdated = App.Instance.GetNotes(
                    userLocalConfig.GetOpenFolderIds(typeof(NoteFolder).Name));

            // The copy is edited while the loop below iterates over curDateUpdated, so the
            // sequence being enumerated is never changed.
            List<FolderNoteItem> shouldBeInDataSource = new System.Collections.Generic.List<FolderNoteItem>(curDateUpdated);

            // apply quick search filter
            if (String.Concat(buttonEditSearch.EditValue) != "")
            {
                // Lowercases the text and turns '*' and '%' into spaces before trimming. For
                // example "*Meet*" becomes "meet", and "a%b" becomes "a b", which then matches
                // literally, space included.
                string quickSearchFilter = buttonEditSearch.Text.ToLower().Replace('*', ' ').Replace('%', ' ').Trim();

                foreach (FolderNoteItem task in curDateUpdated)
                {
                    if (IsFilteredOut(task, quickSearchFilter))
                    {
                        shouldBeInDataSource.Remove(task);
                    }
                }
            }

            // NewItems are appended and DeletedItems removed from currentList. A null result from
            // either side is skipped.
            BLL.Utilities.ListComparer<FolderNoteItem> comparer =
                new BLL.Utilities.ListComparer<FolderNoteItem>(currentList, shouldBeInDataSource);
            if (comparer.NewItems != null)
            {
                foreach (FolderNoteItem task in comparer.NewItems)
                {
                    currentList.Add(task);
                }
            }
            if (comparer.DeletedItems != null)
            {
                foreach (FolderNoteItem task in comparer.DeletedItems)
                {
                    currentList.Remove(task);
                }
            }
        }

        /// <summary>
        /// Keeps a note when the filter is empty or the lowercased Description contains the filter,
        /// which is already lowercase. A note with a null Description is dropped whenever a filter
        /// is set.
        /// </summary>
        private bool IsFilteredOut(FolderNoteItem task, string quickSearchFilter)
        {
            if (string.IsNullOrEmpty(quickSearchFilter))
            {
                return false;
            }
            if (task.Description != null && task.Description.ToLower().Contains(quickSearchFilter))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The layout is saved only when the whole program exits, not when the module is just
        /// unloaded.
        /// </summary>
        public void UnloadModule(bool programExit)
        {
            if (programExit)
            {
                SaveLayout(pathToUserSettingsDir);
            }
        }

        /// <summary>
        /// Closing a folder removes its notes from the list in place.
        /// </summary>
        private void userLocalConfig_FolderClosed(object sender, FolderEventArgs e)
        {
            UpdateItemVisibility();
        }

        /// <summary>
        /// Opening a folder adds its notes in place, filtered by the current search text.
        /// </summary>
        private void userLocalConfig_FolderOpened(object sender, FolderEventArgs e)
        {
            UpdateItemVisibility();
        }

        void userLocalConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        #endregion

        #region Eventhandler
        // Spalte Kategorie anzeigen
        void bbi_showCats_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Flips the persisted flag. The repaint makes both draw handlers read the new value
            // and show or drop the color strips.
            userLocalConfig.HideNotesCategory = !userLocalConfig.HideNotesCategory;
            refreshData();
        } 

        private void bbi_categorize_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Used by the main part of the categorize button, so both parts open the same category
            // menu.
            popupMenuCats.ShowPopup(Cursor.Position);
        }

        // Einfügen
        void bbi_paste_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Paste requests go to the host's subscriber.
            if (this.Paste != null)
                this.Paste(this, new EventArgs());
        }

        // Kopieren
        void bbi_copy_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Copy requests go to the host's subscriber.
            if (this.Copy != null)
                this.Copy(this, new EventArgs());
        }

        // Ausschneiden
        void bbi_cut_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Cut requests go to the host's subscriber.
            if (this.Cut != null)
                this.Cut(this, new EventArgs());
        }

        // Drucken
        void bbi_print_ItemClick(object sender, ItemClickEventArgs e)
        {
          // Builds a fresh report over the grid's selected rows. A preview opens only if at least
          // one row was collected.
          Reports.NotesReport report = new Reports.NotesReport();

               BindingList<FolderNoteItem> notes =new BindingList<FolderNoteItem>();
           foreach (Int32 rowHandle in gridViewNotes.GetSelectedRows())
           {
               FolderNoteItem note = gridViewNotes.GetRow(rowHandle) as FolderNoteItem;
               notes.Add(note);
           }

           if (notes.Count > 0)
           {
               report.DataSource = notes;
               DevExpress.XtraReports.UI.ReportPrintTool printTool = new DevExpress.XtraReports.UI.ReportPrintTool(report);
               printTool.ShowPreview();
        }
        }

        // Seite einrichten
        void bbi_pageset_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Page setup requests go to the host's subscriber.
            if (this.OpenPageSetupDialog != null)
                this.OpenPageSetupDialog(this, new EventArgs());
        }

        // Öffnet den Dialog zum suchen
        void bbi_search_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Search dialog requests go to the host's subscriber.
            if (this.OpenSearchDialog != null)
                this.OpenSearchDialog(this, new EventArgs());
        }

        // löscht den selektierten Eintrag
        void bbi_delete_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Category and folder links are removed first, each waited on, and only then is the
            // note deleted. Nothing happens without a focused note.
            if (FocusedNote == null) return;

            FolderNoteItem item = (FolderNoteItem)FocusedNote;
            // Kategorien entfernen
            foreach (Category cat in item.GetCategories())
            {
                App.Instance.RemoveCategoryFromItem(item, cat).Wait();
            }

            foreach (NoteFolder folder in item.GetFolders())
            {
                App.Instance.RemoveNoteFromFolder(item, folder).Wait();
            }

            App.Instance.DeleteNote(item);
            // The next note takes the deleted one's row, whose handle stays the same: the grid raises no
            // FocusedRowChanged, so the editor is moved on to the focused row's note here.
            FocusedNote = gridViewNotes.GetRow(gridViewNotes.FocusedRowHandle) as FolderNoteItem;
        }
        // neuer Eintrag
        private void bbi_new_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The text typed into the open note is kept: a ribbon item takes no focus, so the
                // editor is not left before the new note replaces it.
                memoDescription_Leave(memoDescription, EventArgs.Empty);
                // A new note has an empty Description, which any non-empty filter rules out in
                // IsFilteredOut. Clearing the search keeps it visible and lets the row lookup
                // below find it. Setting EditValue also runs EditValueChanged and so
                // UpdateItemVisibility.
                buttonEditSearch.EditValue = null;
                // Destination order: the acting user's default folder that is open, then any open
                // folder the user owns, then any open public folder. Only folders with create
                // right are considered. For example, with an owned non-default folder and a public
                // folder both open, the owned one wins.
                Folder destination = null;
                IEnumerable<string> openFolderIds = userLocalConfig.GetOpenFolderIds(typeof(NoteFolder).Name);
                destination = App.Instance.GetNoteFoldersWithCreateRight().Where(f => f.Owner == this.actingUser && f.IsDefaultFolder && openFolderIds.Contains(f.OID.ToString())).FirstOrDefault();

                if (destination == null)
                {
                    destination = App.Instance.GetNoteFoldersWithCreateRight().Where(f => f.Owner == this.actingUser && openFolderIds.Contains(f.OID.ToString())).FirstOrDefault();
                }

                if (destination == null)
                {
                    destination = App.Instance.GetNoteFoldersWithCreateRight().Where(f => f.IsPublic && openFolderIds.Contains(f.OID.ToString())).FirstOrDefault();
                }

                // With no open writable folder, the user is told and no note is created.
                if (destination == null)
                {
                    XtraMessageBox.Show(StringRes.MSG_NO_OPEN_FOLDER);
                    return;
                }

                FolderNoteItem folderNote = ObjectFactory.CreateFolderNoteItem();
                // Starts as an empty string rather than null, so drawing and saving deal with a
                // real value.
                folderNote.Description = "";
                
                // Both calls are waited on in order, so the folder link is made for a note that
                // has already been added.
                App.Instance.AddNote(folderNote).Wait();
                App.Instance.AddNoteToFolder(folderNote, (NoteFolder)destination).Wait();

                // Looks up the new note's row by reference so that it gets focus and the editor
                // opens on it.
                for (int i = 0; gridViewNotes.IsValidRowHandle(i); i++)
                {
                   FolderNoteItem curNoteIterate = gridViewNotes.GetRow(i) as FolderNoteItem;
                    if (curNoteIterate == folderNote)
                     {
                        gridViewNotes.FocusedRowHandle = i;
                        break;
                        }
                    }
                // Moving focus to the memo raises its Enter event, which puts the module in edit
                // mode for typing.
                memoDescription.Focus();
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString());
            }
        }
        #endregion
        #region Steuerelementsimulation
        /// <summary>
        /// Forwards the newly focused row's note to FocusedNote. A row that is not a FolderNoteItem
        /// gives null, which clears the editor. Errors are traced.
        /// </summary>
        private void gridViewNotes_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            try
            {
                FolderNoteItem note = (sender as GridView).GetRow(e.FocusedRowHandle) as FolderNoteItem;
                FocusedNote= note;
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine("ModuleNotes::GridViewNotes_FocusedRowChanged::EX: " + ex);
            }
        }
        // Notiz in Fenster anzeigen
        private void showNote(FolderNoteItem note)
        {
            // Works on a ToList snapshot because disposing a control removes it from its parent's
            // Controls during the loop. Each icon's own ToolTipController is disposed with it.
            foreach (Control oldControl in flowLayoutPanel1.Controls.Cast<Control>().ToList())
            {
                PictureEdit oldImg = oldControl as PictureEdit;
                ToolTipController oldController = oldImg != null ? oldImg.ToolTipController : null;
                oldControl.Dispose();
                if (oldController != null)
                    oldController.Dispose();
            }
            flowLayoutPanel1.Controls.Clear();
            // With no note, the editor, folder label and last-edited label are hidden and all
            // detail texts and the picture are cleared.
            if (note == null)
            {
                labelFolders.Visible = false;
                labelLastEdited.Visible = false;
                memoDescription.Visible = false;
                lblCategories.Text = "";
                lblDate.Text = "";
                memoDescription.Text = "";
                pictureEditCategory.Image = null;
                return;
            }
            labelFolders.Visible = true;
            labelLastEdited.Visible = true;
            memoDescription.Visible = true;
            // The detail pane shows LastModified, while list rows draw the Created date.
            lblDate.Text = note.LastModified.ToShortDateString(); 
            memoDescription.Text = note.Description;
            // Only the first category is shown, both as a name and as a picture.
            if (note.GetCategories().FirstOrDefault() != null)
            {
                lblCategories.Text = note.GetCategories().FirstOrDefault().Name;
                pictureEditCategory.Image = note.GetCategories().FirstOrDefault().PictureOrColor;
            }
            else
            {
                lblCategories.Text = "";
                pictureEditCategory.Image = null;
            }
            // One 20 by 20 borderless, read-only icon per folder. Each gets a new
            // ToolTipController and a tip with the folder's name, and the next showNote disposes
            // them.
            if (note.GetFolders().FirstOrDefault() != null)
            {
                foreach(BLL.Folder f in note.GetFolders())
                {
                    PictureEdit img = new PictureEdit();
                    img.Height = 20;
                    img.Width = 20;
                    img.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                    img.Image = f.GetThumbnailImage(20);
                    img.ToolTipController = new ToolTipController();
                    img.SuperTip = new SuperToolTip();
                    img.SuperTip.Items.Add(f.ResourceDisplayName);
                    img.Properties.ShowMenu = false;
                    img.Properties.ReadOnly = true;
                    flowLayoutPanel1.Controls.Add(img);
                }
            }
        }
        #endregion
        #region Notizeditor
        /// <summary>
        /// Static brushes shared by every instance. The draw handlers use the first two for date
        /// and subject text.
        /// </summary>
        internal static SolidBrush brushFocusedText = new SolidBrush(Color.DarkGray);
        internal static SolidBrush brushSubjectText = new SolidBrush(Color.Black);
        internal static SolidBrush brushTest = new SolidBrush(Color.LemonChiffon); 

        // Liegt eine Eintrag im Editmodus oder nicht
        public bool IsCopyInEditMode
        {
            // True while the memo has focus, from Enter until Leave has run for a focused note.
            get { return isInEditMode; }
        }

        // Speichern
        private void memoDescription_Enter(object sender, EventArgs e)
        {
            // Marks editing so the host can tell a note's text is being typed into.
            this.isInEditMode = true;
        }

        /// <summary>
        /// Copies the memo text into the focused note and saves it only when the text differs.
        /// bbi_new_ItemClick also calls this directly. With no focused note it returns at once and
        /// isInEditMode stays as it was.
        /// </summary>
        private void memoDescription_Leave(object sender, EventArgs e)
        {
            FolderNoteItem selectedItem = FocusedNote;
            if (selectedItem== null) return;
            if (FocusedNote.Description != memoDescription.Text)
            {
                FocusedNote.Description = memoDescription.Text;
                App.Instance.SaveObject(selectedItem);
            }
            this.isInEditMode = false;
        }
        #endregion
        #region kleine Eventhandler
        // Clear-Button bearbeiten
        private void buttonEditSearch_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            try
            {
                // A Delete-kind button clears the text, which runs EditValueChanged and refilters
                // the list.
                ButtonEdit button = sender as ButtonEdit;
                if (e.Button.Kind == ButtonPredefines.Delete)
                    button.Text = null;
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine("ModuleNotes::ButtonEditSearch_ButtonClick::EX: " + ex);
            }
        }
        // Suchbutton bearbeiten
        private void buttonEditSearch_EditValueChanged(object sender, EventArgs e)
        {
            // Ignored before LoadData has bound the grid, so the constructor's clearing of the box
            // does no work.
            if (!initialLoadingFinished)
                return;
            try
            {
                ButtonEdit button = sender as ButtonEdit;
                string searchText = button.Text ?? "";
                // The first editor button is shown only while there is text, so it can act as the
                // clear button.
                buttonEditSearch.Properties.Buttons[0].Visible
                    = !string.IsNullOrEmpty(searchText);

                currentSearchString = button.Text;
                UpdateItemVisibility();
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine("ModuleNotes::ButtonEditSearch_EditValueChanged: " + ex);
            }
        }

        private void timerSearch_Tick(object sender, EventArgs e)
        {
        }
        #endregion

        //Eigene CopyBeifügenfunktionalität speichern
        public class CopyNoteItem
        {
            /// <summary>
            /// Plain text form of a note for copy and paste: description, folder ids and category
            /// ids.
            /// </summary>
            public string Description { get; set; }
            public string DesiredFolderIds { get; set; }
            public string CategoryIdsCSV { get; set; }

            /// <summary>
            /// The three fields are joined with this separator. Description has it replaced, so
            /// splitting still gives three parts.
            /// </summary>
            static string sep = "|$|";
            static string[] splitter = { sep };

            /// <summary>
            /// Expects a non-null Description. For example, Description "a|$|b", folders "1,2" and
            /// no categories gives "a b|$|1,2|$|". Folder and category strings are written as they
            /// are.
            /// </summary>
            public string ToDataString()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(this.Description.Replace(sep, " "));
                sb.Append(sep);
                sb.Append(this.DesiredFolderIds);
                sb.Append(sep);
                sb.Append(this.CategoryIdsCSV);
                return sb.ToString();
            }

            /// <summary>
            /// Splits on the full separator string. Anything but exactly three parts leaves the
            /// fields unchanged. For example, "x|$|1|$|" gives Description "x", folders "1" and an
            /// empty category list.
            /// </summary>
            public void fromDataString(string str)
            {
                string[] splitted = str.Split(splitter, StringSplitOptions.None);
                if (splitted.Length != 3)
                {
                    return;
                }
                this.Description = splitted[0];
                this.DesiredFolderIds= splitted[1];
                this.CategoryIdsCSV = splitted[2];
            }

            public CopyNoteItem()
            {
            }
        }

        #region steuerelementsimulation zusatz
        private void refreshData()
        {
            // Makes the grid redraw its rows, which runs the custom draw handlers again.
            gridViewNotes.RefreshData();
        }
        /// <summary>
        /// recalcSizeNeeded starts true and is set again when the splitter moves. charsToShow holds
        /// 20 until the first preview draw measures it.
        /// </summary>
        private bool recalcSizeNeeded = true;
        private int charsToShow = 20;
        private string currentSearchString = "";

        // Einträge farbig hervorheben
        private void gridViewNotes_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // Draws each row's upper line: a highlight, the Created date, and a category color
            // strip.
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            FolderNoteItem note = (FolderNoteItem)view.GetRow(e.RowHandle);

            string text = note.Created.ToShortDateString();
            // The date rectangle is exactly this measured width and 20 pixels high, starting 5
            // pixels in from the top left.
            int textTotalWidth = getTextWidth(text, fontDate, e.Graphics);

            // Hintergrund hervorheben wenn der Eintrag den Fokus hat
            if ((e.RowHandle == view.FocusedRowHandle) || (view.IsRowSelected(e.RowHandle)))
            {
                // The focused or selected row gets a light gray-blue fill, 1 pixel larger than the
                // cell on every side, to cover the cell edges.
                SolidBrush solidBrush = new SolidBrush(Color.FromArgb(222, 224, 229));
                Point pnt = new Point(e.Bounds.Left - 1, e.Bounds.Top - 1);
                Size sz = new Size(e.Bounds.Width + 2, e.Bounds.Height + 2);
                Rectangle rectangle = new Rectangle(pnt, sz);
                e.Graphics.FillRectangle(solidBrush, rectangle);
            }

            // Datum anzeigen
            Point pntDateStart = new Point(e.Bounds.Left + 5, e.Bounds.Top + 5);
            Size szDate = new Size(textTotalWidth, 20);
            Rectangle rectDate = new Rectangle(pntDateStart, szDate);
            e.Graphics.DrawString(text, fontDate, brushFocusedText, rectDate);

            // Kategoriefarbe anzeigen
            if (!userLocalConfig.HideNotesCategory)
            {
                
                IEnumerable<Category> cats = note.GetCategories();
                if (cats != null && cats.Count() > 0) 
                {
                    Color catColor = cats.FirstOrDefault().Color;

                    // ARGB 0 is fully transparent black and -1 is opaque white. Neither would show
                    // on the row, so no strip is drawn for them.
                    if (catColor.ToArgb() != 0 && catColor.ToArgb() != -1)
                    {
                        SolidBrush solidBrush = new SolidBrush(catColor);

                        Point pnt = new Point(e.Bounds.Left - 1, e.Bounds.Top - 1);
                        // A 3-pixel strip down the left edge, in the note's first category color.
                        Size sz = new Size(3, e.Bounds.Height + 2);
                        Rectangle rectangle = new Rectangle(pnt, sz);
                        e.Graphics.FillRectangle(solidBrush, rectangle);
                    }
                }
            }
        }
        // Listeneintrag bearbeiten
        private void gridViewNotes_CustomDrawRowPreview(object sender, RowObjectCustomDrawEventArgs e)
        {
            // Text der maximal angezeigt werden kann im gridview
            if (recalcSizeNeeded)
            {
                // Measured lazily here because a Graphics object is available only during
                // painting. The result is reused until the splitter moves.
                charsToShow = getMaxCharsToDisplay(fontSubject, e.Graphics);
                recalcSizeNeeded = false;
            }

            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            FolderNoteItem note = (FolderNoteItem)view.GetRow(e.RowHandle);

            // Farbe des Eintrages im Fokus ändern
            if ((e.RowHandle == view.FocusedRowHandle) || (view.IsRowSelected(e.RowHandle)))
            {
                // Same highlight as the cell, so the preview and its row look like one block.
                SolidBrush solidBrush = new SolidBrush(Color.FromArgb(222, 224, 229));
                e.Graphics.FillRectangle(solidBrush, e.Bounds);
            }
            else
            {
                // Other rows are painted white, since Handled below suppresses the grid's own
                // background.
                e.Graphics.FillRectangle(new SolidBrush(Color.White), e.Bounds);
            }

            // Kategoriefarbe anzeigen
            if (!userLocalConfig.HideNotesCategory)
            {
                IEnumerable<Category> cats = note.GetCategories();
                if (cats != null && cats.Count() > 0)
                {
                    Color catColor = cats.FirstOrDefault().Color;

                    if (catColor.ToArgb() != 0 && catColor.ToArgb() != -1)
                    {
                        SolidBrush solidBrush = new SolidBrush(catColor);

                        // Starts at Left rather than Left - 1, unlike the cell strip, so the two
                        // strips line up.
                        Point pnt = new Point(e.Bounds.Left, e.Bounds.Top - 1);
                        Size sz = new Size(3, e.Bounds.Height + 2);
                        Rectangle rectangle = new Rectangle(pnt, sz);
                        e.Graphics.FillRectangle(solidBrush, rectangle);
                    }
                }
            }

            // Text für Anzeige
            Point pntSubject = new Point(e.Bounds.Left + 5, e.Bounds.Top - 3);
            Size szSubject = new Size(e.Bounds.Width - 10, 20);
            Rectangle rectSubject = new Rectangle(pntSubject, szSubject);
            // Leading spaces and line breaks are dropped, then the text is cut so that, with
            // "...", it fits charsToShow. For example, with charsToShow 30, a 40-character
            // description becomes its first 27 characters plus "...".
            string subject = (note.Description ?? "").TrimStart(new char[] { ' ', '\r', '\n' });
            if (subject.Length > charsToShow - 3)
            {
                subject = subject.Substring(0, charsToShow - 3) + "...";
            }
            e.Graphics.DrawString(subject, fontSubject, brushSubjectText, rectSubject);

            // Stops the grid from drawing the default preview text over this custom one.
            e.Handled = true;
        }

        /// <summary>
        /// Rounds the measured width down and adds 1 pixel. For example, 57.6 becomes 58, so text
        /// is never cut short by the truncation.
        /// </summary>
        internal static int getTextWidth(string text, Font f, Graphics gfx)
        {
            return (int)gfx.MeasureString(text, f).Width + 1;
        }

        /// <summary>
        /// Shortens text until it measures narrower than r, replacing the tail with " ...". For a
        /// 10-character text, the first pass measures the whole text and, if too wide, tries the
        /// first 7 characters plus " ...". Each later pass drops one more character. The last pass,
        /// at x = 3, sets one character plus " ..." without measuring it. Texts of up to 3
        /// characters come back unchanged with clipped false.
        /// </summary>
        internal static string clipString(
            string text, Font f, Graphics gfx, Rectangle r, out bool clipped)
        {
            clipped = false;
            string s = text;
            for (int x = text.Length - 1; x > 2; x--)
            {
                if (gfx.MeasureString(s, f).Width < r.Width)
                {
                    break;
                }
                s = text.Substring(0, x - 2) + " ...";
                clipped = true;
            }
            return s;
        }

        // Wieviel Zeichen werden im gridview angezeigt
        private int getMaxCharsToDisplay(Font f, Graphics gfx)
        {
            // The splitter position is taken as the list width, with 'e' as a typical character.
            // The result is the length of the first run of e's wider than that, 20 if even 20 are
            // too wide, and 4000 at most.
            int maxWidth = splitContainerControl1.SplitterPosition;

            int charsToShow = 20;
            string test = "eeeeeeeeeeeeeeeeeeee";
            for (int i = 20; i < 4000; i++)
            {
                SizeF textWidth = gfx.MeasureString(test, f);
                if (textWidth.Width > maxWidth)
                {
                    break;
                }
                test += "e";
                charsToShow++;
            }
            return charsToShow;
        }
        #endregion
        // Eintrag kategorisieren
        private void pictureEditCategory_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Only right-clicks open the category menu. The designer also wires lblCategories
                // to this handler.
                if (e.Button == MouseButtons.Right)
                    popupMenuCats.ShowPopup(Cursor.Position);
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine("ModuleNotes::PictureEditCat_MouseClick::EX: " + ex);
            }
        }

        private void splitContainerControl1_SplitterPositionChanged(object sender, EventArgs e)
        {
            // The preview handler measures again on the next paint, because the available width
            // has changed.
            recalcSizeNeeded = true;
        }

        // Kontextmenü
        private void gridViewNotes_RowClick(object sender, RowClickEventArgs e)
        {
            // Opens the context menu at the click point, which is converted from grid coordinates
            // to screen coordinates.
            if (e.Button == MouseButtons.Right)
                contextMenuNotes.ShowPopup(((sender as GridView).GridControl).PointToScreen(e.Location));
        }
    }
}
