/*
 * Implements the task list module: a grid of the tasks in the folders the user has open, with a
 * ribbon page, context menus, quick search, grouping and printing. The host calls InitializeModule
 * first, which builds the localized strings, ribbon buttons, popup menus and custom-field columns,
 * then LoadData, which binds a BindingList to the grid, restores the saved layout and subscribes
 * to store changes. After that, the list is kept current by UpdateItemVisibility, which diffs a
 * fresh query against the bound list. Folder open/close, filter changes in UserLocalConfig and
 * store change notifications all trigger it. Dialogs, search, page setup and clipboard actions are
 * only raised as events for the host to handle.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using BLL;
using System.Drawing;
using BLL.Trace;
using BLL.Utilities;
using BLL.Resources;
using BLL.Config;
using BLL.ModuleBase;
using UIControls;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraEditors.Controls;
using Gartarel.Reports;

namespace StandardModules
{
  public partial class ModuleTasks : XtraUserControl, IRibbonPage
  {

    #region Public Stuff

    public PrintingSystem MainViewPrintingSystem;

    #endregion

    #region Event Declarations

    /// <summary>
    /// Raised to ask the host to open the task dialog for a new task; the argument carries a null
    /// task.
    /// </summary>
    public event EventHandler<TaskEventArgs> CreateTaskDialog;
    /// <summary>
    /// Raised with the focused task when the user edits via the ribbon, the context menu or a
    /// double click.
    /// </summary>
    public event EventHandler<TaskEventArgs> EditTaskDialog;
    public event EventHandler OpenSearchDialog;
    public event EventHandler OpenPageSetupDialog;
    public event EventHandler Cut;
    public event EventHandler Copy;
    public event EventHandler Paste;

    #endregion

    #region Private Variables

    /// <summary>
    /// Localized captions and tooltips keyed by ids such as "MOD_FUNC_NEWTASK"; null until
    /// InitializeStrings runs, so DisplayName and InitializeFuntions must come after it.
    /// </summary>
    private Dictionary<string, string> moduleStrings;

    /// <summary>
    /// Ribbon page supplied by the host in InitializeModule; its Ribbon.Manager owns every bar item
    /// and popup menu created here.
    /// </summary>
    private RibbonPage ribbonPage;

    private BarButtonItem bbi_new_task;
    private BarButtonItem bbi_edit_task;
    private BarButtonItem bbi_finish_task;
    private BarButtonItem bbi_delete_task;

    private BarButtonItem bbi_SingleLine;
    private BarButtonItem bbi_MultiLine;

    private BarButtonItem bbi_search;

    private BarButtonItem bbi_pageset;
    private BarButtonItem bbi_print;
    private BarButtonItem bbi_print_short_un;

    private BarButtonItem bbi_print_short;
    private BarButtonItem bbi_print_full;

    private BarButtonItem bbi_cut;
    private BarButtonItem bbi_copy;
    private BarButtonItem bbi_paste;

    /// <summary>
    /// Right-click menu for grid rows; it reuses the ribbon's task and print buttons, so enabling a
    /// ribbon button enables the menu entry too.
    /// </summary>
    private PopupMenu popupMenuTask;
    private PopupMenu popupMenuPrint;
    private UserLocalConfig userLocalConfig;

    /// <summary>
    /// Saves and restores grouping and expansion state across sorts and sessions; stays null until
    /// LoadLayout runs, which is why the sort handlers and SaveLayout check it.
    /// </summary>
    private RefreshHelper gridViewTasksGroupsHelper = null;
    /// <summary>
    /// Settings folder stored by InitializeModule and read by LoadData and UnloadModule, so those
    /// two must run after InitializeModule.
    /// </summary>
    private string pathToUserSettingsDir = null;

    /// <summary>
    /// Set once LoadData has bound the grid; it makes LoadData run only once and keeps the
    /// quick-search handler idle while the GUI is still being set up.
    /// </summary>
    private bool initialLoadingFinished = false;
    PopupMenu popupMenuCategories;


    #endregion

    #region Constructors

    /// <summary>
    /// Gets the user config before InitializeComponent so it is available to any handler, then
    /// subscribes to config changes and folder open/close, each of which refreshes the grid.
    /// </summary>
    public ModuleTasks()
    {
      userLocalConfig = App.Instance.GetUserLocalConfig();

      InitializeComponent();

      userLocalConfig.PropertyChanged += new PropertyChangedEventHandler(userLocalConfig_PropertyChanged);

      userLocalConfig.FolderOpened += new EventHandler<FolderEventArgs>(userLocalConfig_FolderOpened);
      userLocalConfig.FolderClosed += new EventHandler<FolderEventArgs>(userLocalConfig_FolderClosed);
    }
    #endregion

    #region Dynamic Designer GUI Initialization

    /// <summary>
    /// Fills moduleStrings with German texts when the culture starts with "de" and English ones
    /// otherwise. Both branches add the same keys; a key added to only one branch makes the indexer
    /// lookups in InitializeFuntions throw KeyNotFoundException for the other language, and adding
    /// a key twice makes Dictionary.Add throw.
    /// </summary>
    private void InitializeStrings(string culture)
    {
      moduleStrings = new Dictionary<string, string>();
      
      if (culture.StartsWith("de")) {


        moduleStrings.Add("MOD_DISPLAY_NAME", "Aufgaben");
        
        moduleStrings.Add("MOD_GROUP_TASKS", "Aufgabe");
        
        moduleStrings.Add("MOD_FUNC_NEWTASK", "Neue Aufgabe");
        moduleStrings.Add("MOD_FUNC_TTT_NEWTASK", "Einen neue Aufgabe anlegen");
        moduleStrings.Add("MOD_FUNC_TT_NEWTASK", "Öffnet einen neuen Aufgabendialog");
        
        moduleStrings.Add("MOD_FUNC_EDITTASK", "Bearbeiten");
        moduleStrings.Add("MOD_FUNC_TTT_EDITTASK", "Aufgabe bearbeiten");
        moduleStrings.Add("MOD_FUNC_TT_EDITTASK", "Öffnet den Aufgabendialog");
        
        moduleStrings.Add("MOD_FUNC_FINISHTASK", "Fertigstellen");
        moduleStrings.Add("MOD_FUNC_TTT_FINISHTASK", "Aufgabe Fertigstellen");
        moduleStrings.Add("MOD_FUNC_TT_FINISHTASK", "Markiert die ausgewählte Aufgabe als abgeschlossen");
        
        moduleStrings.Add("MOD_FUNC_DELTASK", "Löschen");
        moduleStrings.Add("MOD_FUNC_TTT_DELTASK", "Aufgabe löschen");
        moduleStrings.Add("MOD_FUNC_TT_DELTASK", "Löscht die ausgewählte Aufgabe");
        
        moduleStrings.Add("MOD_GROUP_VIEW", "Ansicht");
        
        moduleStrings.Add("MOD_FUNC_SINGLE", "Einzeilig");
        moduleStrings.Add("MOD_FUNC_TTT_SINGLE", "Zur einzeiligen Ansicht wechseln");
        moduleStrings.Add("MOD_FUNC_TT_SINGLE", "Zeigt jede Aufgabe in einer Tabellenzeile an");
        
        moduleStrings.Add("MOD_FUNC_MULTI", "Mehrzeilig");
        moduleStrings.Add("MOD_FUNC_TTT_MULTI", "Zur mehrzeiligen Ansicht wechseln");
        moduleStrings.Add("MOD_FUNC_TT_MULTI", "Die Beschreibungen der Aufgaben werden zusätzlich eingeblendet.");
        
        moduleStrings.Add("MOD_FUNC_TIMELINE", "Zeitleiste");
        moduleStrings.Add("MOD_FUNC_TTT_TIMELINE", "Aufgaben in Zeitleiste darstellen");
        moduleStrings.Add("MOD_FUNC_TT_TIMELINE", "Aufgaben mit Zeitangaben werden entlang einer Zeitachse angeordnet.");
        
        moduleStrings.Add("MOD_GROUP_SEARCH", "Suchen");
        moduleStrings.Add("MOD_FUNC_SEARCH", "Suchen");
        moduleStrings.Add("MOD_FUNC_TTT_SEARCH", "Such-Dialog öffnen");
        moduleStrings.Add("MOD_FUNC_TT_SEARCH", "Nach Einträgen suchen");
        
        moduleStrings.Add("MOD_GROUP_PRINT", "Drucken");
        moduleStrings.Add("MOD_FUNC_PAGESET", "Seite einrichten");
        moduleStrings.Add("MOD_FUNC_TTT_PAGESET", "Seiten-Einstellungen");
        moduleStrings.Add("MOD_FUNC_TT_PAGESET", "Zeigt den Dialog für Seiten-Einstellungen");
        moduleStrings.Add("MOD_FUNC_PRINT", "Drucken...");
        moduleStrings.Add("MOD_FUNC_TTT_PRINT", "Drucken");
        moduleStrings.Add("MOD_FUNC_TT_PRINT", "Kontakt-Ausdruck in verschiedenen Formaten");
        moduleStrings.Add("MOD_FUNC_PRINT_SHORT_UN", "Aktuelle Ansicht");
        moduleStrings.Add("MOD_FUNC_PRINT_SHORT", "Aktuelle Ansicht (Selektierte Aufgaben)");
        moduleStrings.Add("MOD_FUNC_PRINT_FULL", "Detailliertes Format");
        
        moduleStrings.Add("MOD_GROUP_CLIPBOARD", "Ablage");
        moduleStrings.Add("MOD_FUNC_CUT", "Ausschneiden");
        moduleStrings.Add("MOD_FUNC_TTT_CUT", "Einträge Ausschneiden");
        moduleStrings.Add("MOD_FUNC_TT_CUT", "Schneidet alle ausgewählten Einträge aus und legt sie in der Zwischenablage ab");
        moduleStrings.Add("MOD_FUNC_COPY", "Kopieren");
        moduleStrings.Add("MOD_FUNC_TTT_COPY", "Einträge Kopieren");
        moduleStrings.Add("MOD_FUNC_TT_COPY", "Legt alle ausgewählten Einträge in der Zwischenablage ab");
        moduleStrings.Add("MOD_FUNC_PASTE", "Einfügen");
        moduleStrings.Add("MOD_FUNC_TTT_PASTE", "Einträge Einfügen");
        moduleStrings.Add("MOD_FUNC_TT_PASTE", "Fügt Einträge aus der Zwischenablage in die Liste ein.");

        moduleStrings.Add("MOD_FUNC_ADD_TO_FOLDER", "Ausgewählte Aufgabe hinzufügen zu:");
        moduleStrings.Add("MOD_FUNC_ADD_TO", "Hinzufügen zu...");
        moduleStrings.Add("MOD_FUNC_REM_FROM_FOLDER", "Ausgewählte Aufgaben löschen aus:");
        moduleStrings.Add("MOD_FUNC_REM_FROM", "Löschen aus...");
        moduleStrings.Add("MOD_FUNC_CATEGORIZE", "Kategorisieren...");
        moduleStrings.Add("MOD_FUNC_CAT_REMALL", "Alle Kategorien löschen");
      } else {


        moduleStrings.Add("MOD_DISPLAY_NAME", "Tasks");

        moduleStrings.Add("MOD_GROUP_TASKS", "Task");

        moduleStrings.Add("MOD_FUNC_NEWTASK", "New Task");
        moduleStrings.Add("MOD_FUNC_TTT_NEWTASK", "Create a new task");
        moduleStrings.Add("MOD_FUNC_TT_NEWTASK", "Open the task dialog");

        moduleStrings.Add("MOD_FUNC_EDITTASK", "Edit");
        moduleStrings.Add("MOD_FUNC_TTT_EDITTASK", "Edit task");
        moduleStrings.Add("MOD_FUNC_TT_EDITTASK", "Open the task dialog");

        moduleStrings.Add("MOD_FUNC_FINISHTASK", "Finish");
        moduleStrings.Add("MOD_FUNC_TTT_FINISHTASK", "Finish Task");
        moduleStrings.Add("MOD_FUNC_TT_FINISHTASK", "Marks the selected task as finished");

        moduleStrings.Add("MOD_FUNC_DELTASK", "Delete");
        moduleStrings.Add("MOD_FUNC_TTT_DELTASK", "Delete task");
        moduleStrings.Add("MOD_FUNC_TT_DELTASK", "Delete the selected task");

        moduleStrings.Add("MOD_GROUP_VIEW", "View");

        moduleStrings.Add("MOD_FUNC_SINGLE", "Single Line");
        moduleStrings.Add("MOD_FUNC_TTT_SINGLE", "Switch to single line view");
        moduleStrings.Add("MOD_FUNC_TT_SINGLE", "Shows one row per task");

        moduleStrings.Add("MOD_FUNC_MULTI", "Multiple Lines");
        moduleStrings.Add("MOD_FUNC_TTT_MULTI", "Switch to multiple lines view");
        moduleStrings.Add("MOD_FUNC_TT_MULTI", "Tasks descriptions will be displayed additionally.");

        moduleStrings.Add("MOD_FUNC_TIMELINE", "Timeline");
        moduleStrings.Add("MOD_FUNC_TTT_TIMELINE", "Show tasks in timeline view");
        moduleStrings.Add("MOD_FUNC_TT_TIMELINE", "Tasks with timing information will be displayed along a time axis.");

        moduleStrings.Add("MOD_GROUP_SEARCH", "Search");
        moduleStrings.Add("MOD_FUNC_SEARCH", "Search");
        moduleStrings.Add("MOD_FUNC_TTT_SEARCH", "Open the search dialog");
        moduleStrings.Add("MOD_FUNC_TT_SEARCH", "Search for entries");

        moduleStrings.Add("MOD_GROUP_PRINT", "Print");
        moduleStrings.Add("MOD_FUNC_PAGESET", "Page setup");
        moduleStrings.Add("MOD_FUNC_TTT_PAGESET", "Page setup");
        moduleStrings.Add("MOD_FUNC_TT_PAGESET", "Shows the dialog for setting up the print page");
        moduleStrings.Add("MOD_FUNC_PRINT", "Print...");
        moduleStrings.Add("MOD_FUNC_TTT_PRINT", "Print");
        moduleStrings.Add("MOD_FUNC_TT_PRINT", "Print a contact in different formats");
        moduleStrings.Add("MOD_FUNC_PRINT_SHORT_UN", "Current view");
        moduleStrings.Add("MOD_FUNC_PRINT_SHORT", "Current view (selected Tasks)");
        moduleStrings.Add("MOD_FUNC_PRINT_FULL", "Detailed Format");

        moduleStrings.Add("MOD_GROUP_CLIPBOARD", "Clipboard");
        moduleStrings.Add("MOD_FUNC_CUT", "Cut");
        moduleStrings.Add("MOD_FUNC_TTT_CUT", "Cut");
        moduleStrings.Add("MOD_FUNC_TT_CUT", "Cutting out entries and add them to the clipboard.");
        moduleStrings.Add("MOD_FUNC_COPY", "Copy");
        moduleStrings.Add("MOD_FUNC_TTT_COPY", "Copy entries");
        moduleStrings.Add("MOD_FUNC_TT_COPY", "Add selected entries to the clipboard.");
        moduleStrings.Add("MOD_FUNC_PASTE", "Paste");
        moduleStrings.Add("MOD_FUNC_TTT_PASTE", "Paste entries");
        moduleStrings.Add("MOD_FUNC_TT_PASTE", "Adds the entries from the clipboard to the current list.");

        moduleStrings.Add("MOD_FUNC_ADD_TO_FOLDER", "Add selected task(s) to:");
        moduleStrings.Add("MOD_FUNC_ADD_TO", "Add to...");
        moduleStrings.Add("MOD_FUNC_REM_FROM_FOLDER", "Remove selected tasks(s) from:");
        moduleStrings.Add("MOD_FUNC_REM_FROM", "Remove from...");
        moduleStrings.Add("MOD_FUNC_CATEGORIZE", "Categorize...");
        moduleStrings.Add("MOD_FUNC_CAT_REMALL", "Remove all categories");
      }
    }

    /// <summary>
    /// Overrides designer captions for the culture. Columns are looked up by field name through the
    /// Columns indexer, which is why the instancy column is addressed as "gridColumnTInstancy", its
    /// FieldName. The English branch sets only some captions; the rest keep their designer values.
    /// Any exception is traced, and the captions after the failing line stay untranslated.
    /// </summary>
    private void TranslateDesignerGUI(String culture)
    {
      try {
        if (culture.StartsWith("de")) {
          gridViewTasks.Columns["Subject"].Caption = "Betreff";
          gridViewTasks.Columns["Description"].Caption = "Beschreibung";
          gridViewTasks.Columns["Priority"].Caption = "Priorität";
          gridViewTasks.Columns["Deadline"].Caption = "Fälligkeit";
          gridViewTasks.Columns["Finished"].Caption = "Abgeschlossen";
          gridColumnTCancelled.Caption = "Abgebrochen";
          gridViewTasks.Columns["Progress"].Caption = "Fortschritt";
          gridViewTasks.Columns["gridColumnTInstancy"].Caption = "Dringlichkeit";
          gridColumnTCategories.Caption = "Kategorien";
          gridColumnTFolders.Caption = "Ordner";
          gridColumnTEffortPlan.Caption = "Geplanter Aufwand";
          gridColumnTEffortReal.Caption = "Tatsächlicher Aufwand";
          gridColumnTStart.Caption = "Start";
          checkEditShowFinishedTasks.Text = "Abgeschlossene";
          checkEditShowCancelledTasks.Text = "Abgebrochene";
          radioGroupTaskGrouping.Properties.Items[0].Description = "Nicht Gruppieren";
          radioGroupTaskGrouping.Properties.Items[1].Description = "Dringlichkeit";
          radioGroupTaskGrouping.Properties.Items[2].Description = "Ordner";
          radioGroupTaskGrouping.Properties.Items[3].Description = "Kategorie";
          textEditLiveSearch.Properties.NullValuePrompt = "Schnellsuche";
          textEditLiveSearch.Properties.Buttons[0].ToolTip = "Filter löschen";
        } else {
          gridViewTasks.Columns["Subject"].Caption = "Subject";
          gridViewTasks.Columns["Description"].Caption = "Description";
          gridViewTasks.Columns["Priority"].Caption = "Priority";
          gridViewTasks.Columns["Deadline"].Caption = "Due Date";
          gridViewTasks.Columns["Progress"].Caption = "Progress";
          gridViewTasks.Columns["Finished"].Caption = "Finished";
          gridViewTasks.Columns["gridColumnTInstancy"].Caption = "Instancy";
          gridColumnTCategories.Caption = "Categories";
          gridColumnTFolders.Caption = "Folders";
          textEditLiveSearch.Properties.Buttons[0].ToolTip = "Clear filter";
        }

        // Clears the search box last; TextChanged fires, but the handler returns early because
        // initialLoadingFinished is still false.
        textEditLiveSearch.Text = null;
      } catch (Exception e) {
        Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
      }

    }

    /// <summary>
    /// Builds the ribbon groups (Task, View, Search, Print, Clipboard) and the row context menu,
    /// then loads the saved filter, grouping and view mode into the controls. It requires
    /// ribbonPage and moduleStrings to be set, and it runs before LoadLayout, so the grouping
    /// helper is still null here.
    /// </summary>
    private void InitializeFuntions()
    {
      popupMenuTask = new PopupMenu(ribbonPage.Ribbon.Manager);
      popupMenuPrint = new PopupMenu(ribbonPage.Ribbon.Manager);


      RibbonPageGroup tg = new RibbonPageGroup();
      tg.Text = moduleStrings["MOD_GROUP_TASKS"];
      ribbonPage.Groups.Add(tg);

      //new Aufgabe
      bbi_new_task = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_NEWTASK"]);
      bbi_new_task.Glyph = Images.docadd_16;
      bbi_new_task.LargeGlyph = Images.docadd_32;
      bbi_new_task.SuperTip = new SuperToolTip();
      bbi_new_task.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_NEWTASK"]);
      bbi_new_task.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_NEWTASK"]);
      bbi_new_task.ItemClick += new ItemClickEventHandler(bbi_new_task_ItemClick);
      tg.ItemLinks.Add(bbi_new_task);

      //edit Aufgabe
      bbi_edit_task = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_EDITTASK"]);
      // Edit, finish and delete start disabled; UpdateButtonStates enables them once a row gets
      // focus or selection.
      bbi_edit_task.Enabled = false;
      bbi_edit_task.Glyph = Images.copyprev_16;
      bbi_edit_task.LargeGlyph = Images.copyprev_32;
      bbi_edit_task.SuperTip = new SuperToolTip();
      bbi_edit_task.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_EDITTASK"]);
      bbi_edit_task.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_EDITTASK"]);
      bbi_edit_task.ItemClick += new ItemClickEventHandler(bbi_edit_task_ItemClick);
      tg.ItemLinks.Add(bbi_edit_task);

      //mark Aufgabe as finished
      bbi_finish_task = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_FINISHTASK"]);
      bbi_finish_task.Enabled = false;
      bbi_finish_task.Glyph = Images.docok_16;
      bbi_finish_task.LargeGlyph = Images.docok_32;
      bbi_finish_task.SuperTip = new SuperToolTip();
      bbi_finish_task.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_FINISHTASK"]);
      bbi_finish_task.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_FINISHTASK"]);
      bbi_finish_task.ItemClick += new ItemClickEventHandler(bbi_finish_task_ItemClick);
      tg.ItemLinks.Add(bbi_finish_task);
      
      //delete Aufgabe
      bbi_delete_task = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_DELTASK"]);
      bbi_delete_task.Enabled = false;
      bbi_delete_task.Glyph = Images.docdel_16;
      bbi_delete_task.LargeGlyph = Images.docdel_32;
      bbi_delete_task.SuperTip = new SuperToolTip();
      bbi_delete_task.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_DELTASK"]);
      bbi_delete_task.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_DELTASK"]);
      bbi_delete_task.ItemClick += new ItemClickEventHandler(bbi_delete_task_ItemClick);
      // The second argument starts a new link group, so a separator appears before Delete in the
      // ribbon group.
      tg.ItemLinks.Add(bbi_delete_task, true);


      RibbonPageGroup vg = new RibbonPageGroup();
      vg.Text = moduleStrings["MOD_GROUP_VIEW"];
      ribbonPage.Groups.Add(vg);

      //show single line grid view
      bbi_SingleLine = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_SINGLE"]);
      bbi_SingleLine.ButtonStyle = BarButtonStyle.Check;
      // Check-style buttons reflect the saved view mode; clicks only write the config, and
      // userLocalConfig_PropertyChanged then switches the view and resets both Down states.
      bbi_SingleLine.Down = userLocalConfig.TaskGridViewMode == UserLocalConfig.TaskGridViewModes.SingleLineGridView ? true : false;
      bbi_SingleLine.Glyph = Images.docok_16;
      bbi_SingleLine.SuperTip = new SuperToolTip();
      bbi_SingleLine.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_SINGLE"]);
      bbi_SingleLine.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_SINGLE"]);
      bbi_SingleLine.ItemClick += new ItemClickEventHandler(bbi_SingleLine_ItemClick);
      vg.ItemLinks.Add(bbi_SingleLine);

      
      bbi_MultiLine = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_MULTI"]);
      bbi_MultiLine.ButtonStyle = BarButtonStyle.Check;
      bbi_MultiLine.Down = userLocalConfig.TaskGridViewMode == UserLocalConfig.TaskGridViewModes.MultiLineGridView ? true : false;
      bbi_MultiLine.Glyph = Images.copyprev_16;
      bbi_MultiLine.SuperTip = new SuperToolTip();
      bbi_MultiLine.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_MULTI"]);
      bbi_MultiLine.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_MULTI"]);
      bbi_MultiLine.ItemClick += new ItemClickEventHandler(bbi_MultiLine_ItemClick);
      vg.ItemLinks.Add(bbi_MultiLine);



      //search tasks
      RibbonPageGroup sg = new RibbonPageGroup();
      sg.Text = moduleStrings["MOD_GROUP_SEARCH"];
      ribbonPage.Groups.Add(sg);

      //open search dialog
      bbi_search = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_SEARCH"]);
      bbi_search.LargeGlyph = Images.zoom_32;
      bbi_search.SuperTip = new SuperToolTip();
      bbi_search.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_SEARCH"]);
      bbi_search.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_SEARCH"]);
      bbi_search.ItemClick += new ItemClickEventHandler(bbi_search_ItemClick);
      sg.ItemLinks.Add(bbi_search);



      RibbonPageGroup rpg_print = new RibbonPageGroup();
      rpg_print.Text = moduleStrings["MOD_GROUP_PRINT"];
      ribbonPage.Groups.Add(rpg_print);

      //page setup for printing
      bbi_pageset = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_PAGESET"]);
      bbi_pageset.LargeGlyph = Images.printok_32;
      bbi_pageset.SuperTip = new SuperToolTip();
      bbi_pageset.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_PAGESET"]);
      bbi_pageset.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_PAGESET"]);
      bbi_pageset.ItemClick += new ItemClickEventHandler(bbi_pageset_ItemClick);
      rpg_print.ItemLinks.Add(bbi_pageset);


      // These three items have no ribbon link of their own; they are reachable only through the
      // Print drop-down built at the end of this method.
      bbi_print_short_un = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_PRINT_SHORT_UN"]);
      bbi_print_short_un.ItemClick += new ItemClickEventHandler(bbi_print_short_un_ItemClick);

      //print single, short dataset (selected row only)
      bbi_print_short = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_PRINT_SHORT"]);
      bbi_print_short.ItemClick += new ItemClickEventHandler(bbi_print_short_ItemClick);

      //print single, detailed dateset (all fields of selected row)
      bbi_print_full = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_PRINT_FULL"]);
      bbi_print_full.ItemClick += new ItemClickEventHandler(bbi_print_full_ItemClick);

      // Drop-down button: the arrow opens popupMenuPrint, while clicking the button itself runs
      // bbi_print_ItemClick, which prints the detailed format.
      bbi_print = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_PRINT"]);
      bbi_print.ButtonStyle = BarButtonStyle.DropDown;
      bbi_print.DropDownControl = popupMenuPrint;
      bbi_print.LargeGlyph = Images.PRINTER_32;
      bbi_print.SuperTip = new SuperToolTip();
      bbi_print.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_PRINT"]);
      bbi_print.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_PRINT"]);
      bbi_print.ItemClick += new ItemClickEventHandler(bbi_print_ItemClick);
      rpg_print.ItemLinks.Add(bbi_print);



      RibbonPageGroup rpg_cb = new RibbonPageGroup();
      rpg_cb.Text = moduleStrings["MOD_GROUP_CLIPBOARD"];
      ribbonPage.Groups.Add(rpg_cb);


      bbi_cut = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_CUT"]);
      bbi_cut.LargeGlyph = Images.scissors_32;
      bbi_cut.SuperTip = new SuperToolTip();
      bbi_cut.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_CUT"]);
      bbi_cut.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_CUT"]);
      bbi_cut.ItemClick += new ItemClickEventHandler(bbi_cut_ItemClick);
      rpg_cb.ItemLinks.Add(bbi_cut);
      
      bbi_copy = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_COPY"]);
      bbi_copy.LargeGlyph = Images.NOTEPAD_32;
      bbi_copy.SuperTip = new SuperToolTip();
      bbi_copy.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_COPY"]);
      bbi_copy.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_COPY"]);
      bbi_copy.ItemClick += new ItemClickEventHandler(bbi_copy_ItemClick);
      rpg_cb.ItemLinks.Add(bbi_copy);
      
      bbi_paste = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_PASTE"]);
      bbi_paste.LargeGlyph = Images.PASTE_32;
      bbi_paste.SuperTip = new SuperToolTip();
      bbi_paste.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_PASTE"]);
      bbi_paste.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_PASTE"]);
      bbi_paste.ItemClick += new ItemClickEventHandler(bbi_paste_ItemClick);
      rpg_cb.ItemLinks.Add(bbi_paste);



      // The print menu order is: whole current view, selected rows of the view, detailed report.
      popupMenuPrint.AddItems(new BarItem[] { bbi_print_short_un, bbi_print_short, bbi_print_full });


      popupMenuTask.ItemLinks.Add(bbi_new_task);
      popupMenuTask.ItemLinks.Add(bbi_edit_task);
      popupMenuTask.ItemLinks.Add(bbi_finish_task);
      popupMenuTask.ItemLinks.Add(bbi_delete_task, true);
      // Print begins its own group in the context menu, as Delete does.
      popupMenuTask.ItemLinks.Add(bbi_print, true);
      
      //add to folder
      PopupMenu copyPlacePopupTask = new PopupMenu(ribbonPage.Ribbon.Manager);
      copyPlacePopupTask.MenuCaption = moduleStrings["MOD_FUNC_ADD_TO_FOLDER"];
      copyPlacePopupTask.ShowCaption = true;

      // The "Add to" list offers folders with the Read and Create rights passed here. The
      // list is fixed when the menu is built.
      foreach (Folder f in App.Instance.GetPopupFolders(typeof(TaskFolder), App.AccessRightTypes.Read, App.AccessRightTypes.Create)) {
        // Each folder is stored in the item's Tag so the shared click handler knows the target
        // folder.
        BarButtonItem li = new BarButtonItem(ribbonPage.Ribbon.Manager, f.ResourceDisplayName);
        li.ItemClick += new ItemClickEventHandler(bbi_copy_folder_ItemClick);
        li.Tag = f;
        copyPlacePopupTask.ItemLinks.Add(li);
      }

      BarButtonItem copyPlaceTask = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_ADD_TO"]);
      copyPlaceTask.DropDownControl = copyPlacePopupTask;
      copyPlaceTask.ButtonStyle = BarButtonStyle.DropDown;
      popupMenuTask.ItemLinks.Add(copyPlaceTask, true);
      
      // remove from folder
      PopupMenu removePlacePopupTask = new PopupMenu(ribbonPage.Ribbon.Manager);
      removePlacePopupTask.MenuCaption = moduleStrings["MOD_FUNC_REM_FROM_FOLDER"];
      removePlacePopupTask.ShowCaption = true;

      // The "Remove from" list uses the Delete right, and it is also fixed when the menu is built.
      foreach (Folder f in App.Instance.GetPopupFolders(typeof(TaskFolder), App.AccessRightTypes.Delete, App.AccessRightTypes.Delete)) {
        BarButtonItem li = new BarButtonItem(ribbonPage.Ribbon.Manager, f.ResourceDisplayName);
        li.ItemClick += new ItemClickEventHandler(bbi_move_folder_ItemClick);
        li.Tag = f;
        removePlacePopupTask.ItemLinks.Add(li);
      }

      BarButtonItem removePlaceTask = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_REM_FROM"]);
      removePlaceTask.DropDownControl = removePlacePopupTask;
      removePlaceTask.ButtonStyle = BarButtonStyle.DropDown;
      popupMenuTask.ItemLinks.Add(removePlaceTask);

      // The categories menu starts with only "Remove all categories"; the category entries are
      // rebuilt on every opening in popupMenuCategories_BeforePopup.
      popupMenuCategories = new PopupMenu(ribbonPage.Ribbon.Manager);
      popupMenuCategories.BeforePopup += new System.ComponentModel.CancelEventHandler(popupMenuCategories_BeforePopup);
      BarButtonItem removeAllCategoriesCategory = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_CAT_REMALL"]);
      removeAllCategoriesCategory.ItemClick += new ItemClickEventHandler(bbi_removeAllCats_ItemClick);
      popupMenuCategories.ItemLinks.Add(removeAllCategoriesCategory);

      BarButtonItem bsiCategories = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_CATEGORIZE"]);
      bsiCategories.DropDownControl = popupMenuCategories;
      bsiCategories.ButtonStyle = BarButtonStyle.DropDown;
      bsiCategories.Glyph = Images.email_categorize_16;
      popupMenuTask.ItemLinks.Add(bsiCategories);

      //load user settings
      radioGroupTaskGrouping.SelectedIndex = (int)userLocalConfig.TaskGrouping;
      checkEditShowFinishedTasks.Checked = userLocalConfig.TaskFilterShowFinished;
      checkEditShowCancelledTasks.Checked = userLocalConfig.TaskFilterShowCancelled;
      // A saved timeline mode is replaced by single-line mode at start, and SwitchToGridView shows
      // the grid.
      if (userLocalConfig.TaskGridViewMode == UserLocalConfig.TaskGridViewModes.TimeLineGridView) {
        //am Anfang jedenfalls kein Zeitleisten-Modus
        userLocalConfig.TaskGridViewMode = UserLocalConfig.TaskGridViewModes.SingleLineGridView;
        this.SwitchToGridView();
      }
    }


    /// <summary>
    /// Makes one unbound grid column per custom task field. A column matched by name is reused,
    /// otherwise a new one is added; columns tagged with a CustomField that no longer exists are
    /// hidden rather than removed. Errors are traced, not thrown.
    /// </summary>
    public void InitializeCustomFields()
    {
      try
      {

        IEnumerable<CustomField> customFields = App.Instance.GetCustomFields(FolderTypes.Task);

        //Liste aller möglichen Spalten
        foreach (CustomField cust in customFields)
        {
          // ColumnByName matches the column Name, which AddCustomColumn sets to the field name, so
          // a second call finds the columns made by the first instead of adding duplicates.
          GridColumn colCustom = gridViewTasks.Columns.ColumnByName(cust.FieldName);
          if (colCustom == null)
          {
            colCustom = gridViewTasks.Columns.Add();
          }

          AddCustomColumn(cust, colCustom);
        }

        foreach (GridColumn gc in gridViewTasks.Columns)
        {
          //eventuell Spalten verstecken
          if (gc.Tag is CustomField)
          {
            bool found = false;
            foreach (CustomField cust in customFields)
            {
              // Compares the field name with the column Name; the match is by name, not by
              // CustomField reference.
              if (cust.FieldName == gc.Name)
              {
                found = true;
                break;
              }
            }

            if (!found)
            {
              gc.Visible = false;
            }

          }
        }
      }
      catch (Exception e)
      {
        Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
      }
    }

    /// <summary>
    /// Names and captions the column after the field and keeps the field in Tag, which marks the
    /// column as custom for InitializeCustomFields and gridViewTasks_CustomUnboundColumnData.
    /// String, decimal and bool map to matching unbound types, and any other field type falls
    /// through to DateTime.
    /// </summary>
    private static void AddCustomColumn(CustomField cust, GridColumn gridCol)
    {
      gridCol.Name = cust.FieldName;
      gridCol.Caption = cust.FieldName;
      gridCol.Tag = cust;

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

    /// <summary>
    /// Shows the grouping radio group and brings the grid to the front, then refreshes the button
    /// states for the current focus.
    /// </summary>
    private void SwitchToGridView()
    {
      this.radioGroupTaskGrouping.Visible = true;
      this.gridControlTasks.BringToFront();
      UpdateButtonStates();
    }

    #endregion

    #region Public Properties


    /// <summary>
    /// Null when no row is focused or the focused row is a group row; both have negative row
    /// handles.
    /// </summary>
    public FolderTaskItem FocusedTask
    {
      get
      {
        if (gridViewTasks.FocusedRowHandle < 0)
          return null;

        return gridViewTasks.GetFocusedRow() as FolderTaskItem;
      }
    }


    /// <summary>
    /// Builds a new list on each read. GetSelectedRows can include group rows, whose handles are
    /// negative, so only handles &gt;= 0 are turned into tasks; with nothing selected the list is
    /// empty, not null.
    /// </summary>
    public System.Collections.Generic.List<FolderTaskItem> SelectedTasks
    {
      get
      {
        List<FolderTaskItem> tasks = new List<FolderTaskItem>();
        foreach (int rowHandle in gridViewTasks.GetSelectedRows())
        {
          if (rowHandle >= 0)
            tasks.Add((FolderTaskItem)gridViewTasks.GetRow(rowHandle));
        }
        return tasks;
      }
    }



    #endregion

    #region App events

    /// <summary>
    /// Store events may arrive on another thread. If so, Invoke re-enters this same method on the
    /// UI thread, waiting for it, and the else branch then does the work there. Exceptions are
    /// traced so a failing refresh does not reach the raiser.
    /// </summary>
    private void Instance_StoreChangedAndIncluded(object sender, ObjectStoreChangedEventArgs e)
    {
      try
      {
        if (this.InvokeRequired)
        {
          this.Invoke(new EventHandler<ObjectStoreChangedEventArgs>(Instance_StoreChangedAndIncluded), new object[] { sender, e });
        }
        else
        {

          HandleStoreChangedAndIncluded(e);
        }
      }
      catch (Exception ex)
      {
        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
      }
    }

    /// <summary>
    /// Only folder, task-to-folder and task changes refresh the grid; changes to other store types
    /// are ignored.
    /// </summary>
    private void HandleStoreChangedAndIncluded(ObjectStoreChangedEventArgs e)
    {
      //Tasks
      if (e.Changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Folder
        || e.Changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Task2Folder
        || e.Changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Task)
      {
        UpdateItemVisibility();
      }
    }

    /// <summary>
    /// Re-queries the tasks of the open task folders with the current finished/cancelled filters,
    /// applies the quick search, and brings the bound BindingList in line with the result. It adds
    /// and removes items in place, so the grid keeps its data source object.
    /// </summary>
    private void UpdateItemVisibility()
    {
      BindingList<FolderTaskItem> oldDS = gridControlTasks.DataSource as BindingList<FolderTaskItem>;

      IEnumerable<FolderTaskItem> tasks = App.Instance.GetTasks(userLocalConfig.GetOpenFolderIds(typeof(TaskFolder).Name), userLocalConfig.TaskFilterShowFinished, userLocalConfig.TaskFilterShowCancelled);

      // A copy is filtered so that the loop below can iterate the original sequence while removing
      // from the list.
      List<FolderTaskItem> newList = new List<FolderTaskItem>(tasks);


      if (!string.IsNullOrEmpty(textEditLiveSearch.Text))
      {
        // Normalizes the search text: lower case, '*' and '%' turned into spaces, ends trimmed.
        // For example "*Report%" becomes "report", while "a*b" becomes "a b" and then needs a
        // literal space.
        string quickSearchFilter = textEditLiveSearch.Text.ToLower().Replace("*", " ").Replace("%", " ").Trim();
        foreach (FolderTaskItem task in tasks)
        {
          if (IsFilteredOut(task, quickSearchFilter))
          {
            newList.Remove(task);
          }
        }
      }
      // Items the comparer reports as new are appended to the bound list, and those reported as
      // deleted are removed; the rest stay where they are.
      ListComparer<FolderTaskItem> comparer = new ListComparer<FolderTaskItem>(oldDS, newList);
      
      if (comparer.NewItems != null)
      {
        foreach (FolderTaskItem newTask in comparer.NewItems)
        {
          oldDS.Add(newTask);
        }
      }
      
      if (comparer.DeletedItems != null)
      {
        foreach (FolderTaskItem deletedTask in comparer.DeletedItems)
        {
          oldDS.Remove(deletedTask);
        }
      }
    }

    /// <summary>
    /// Returns true when the task should be hidden. An empty filter hides nothing; otherwise the
    /// task stays if its Subject or Description, lowercased, contains the filter. For example "rep"
    /// keeps a task whose subject is "Monthly Report". Null text fields count as no match.
    /// </summary>
    private bool IsFilteredOut(FolderTaskItem task, string quickSearchFilter)
    {
      if (string.IsNullOrEmpty(quickSearchFilter))
      {
        return false;
      }

      if (task.Subject != null && task.Subject.ToLower().Contains(quickSearchFilter))
      {
        return false;
      }
      if (task.Description != null && task.Description.ToLower().Contains(quickSearchFilter))
      {
        return false;
      }
      else
      {
        return true;
      }
    }

    private void userLocalConfig_FolderClosed(object sender, FolderEventArgs e)
    {
      try
      {
        UpdateItemVisibility();
      }
      catch (Exception ex)
      {
        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
      }
    }

    private void userLocalConfig_FolderOpened(object sender, FolderEventArgs e)
    {
      try
      {
        UpdateItemVisibility();
      }
      catch (Exception ex)
      {
        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
      }
    }

    /// <summary>
    /// Reacts to config changes, whether they come from this module's own controls or from
    /// elsewhere. View mode toggles the preview and the description column; the two filters
    /// re-query the grid; grouping moves the group index to one column.
    /// </summary>
    private void userLocalConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "TaskGridViewMode")
      {
        SwitchToGridView();
        // In multi-line mode the description appears as a row preview (PreviewFieldName is
        // Description), so its column is hidden; single-line mode shows the column and no preview;
        // timeline mode turns both off.
        this.gridViewTasks.OptionsView.ShowPreview = userLocalConfig.TaskGridViewMode == UserLocalConfig.TaskGridViewModes.MultiLineGridView;
        this.gridColumnTDesc.Visible = userLocalConfig.TaskGridViewMode == UserLocalConfig.TaskGridViewModes.SingleLineGridView;
        bbi_SingleLine.Down = userLocalConfig.TaskGridViewMode == UserLocalConfig.TaskGridViewModes.SingleLineGridView;
        bbi_MultiLine.Down = userLocalConfig.TaskGridViewMode == UserLocalConfig.TaskGridViewModes.MultiLineGridView;
        return;
      }
      
      if (e.PropertyName == "TaskFilterShowFinished")
      {
        UpdateItemVisibility();
        return;
      }

      if (e.PropertyName == "TaskFilterShowCancelled")
      {
        UpdateItemVisibility();
        return;
      }

      if (e.PropertyName == "TaskGrouping")
      {
        // Each case sets the helper's group field and gives GroupIndex 0 to at most one of the
        // three groupable columns, with -1 for the others, so only one grouping is active at a
        // time.
        switch (userLocalConfig.TaskGrouping)
        {
          case UserLocalConfig.TaskGroupings.Instancy:
            gridViewTasksGroupsHelper.GroupColumnField = "InstancyName";
            gridColumnTInstancy.GroupIndex = 0;
            // Descending sort on the instancy column uses the custom int comparison in
            // gridViewTasks_CustomColumnSort, so higher instancy values come first.
            gridColumnTInstancy.SortOrder = ColumnSortOrder.Descending;
            gridColumnTInstancy.SortIndex = 0;

            gridColumnTCategories.GroupIndex = -1;
            gridColumnTFolders.GroupIndex = -1;
            break;

          case UserLocalConfig.TaskGroupings.Folder:
            gridViewTasksGroupsHelper.GroupColumnField = "FolderIdStrings";
            gridColumnTInstancy.GroupIndex = -1;
            gridColumnTCategories.GroupIndex = -1;
            gridColumnTFolders.GroupIndex = 0;
            break;

          case UserLocalConfig.TaskGroupings.Categories:
            gridViewTasksGroupsHelper.GroupColumnField = "CategoryIDsCSV";
            gridColumnTInstancy.GroupIndex = -1;
            gridColumnTCategories.GroupIndex = 0;
            gridColumnTFolders.GroupIndex = -1;
            break;

          default:
            gridViewTasksGroupsHelper.GroupColumnField = "";
            gridColumnTInstancy.GroupIndex = -1;
            gridColumnTCategories.GroupIndex = -1;
            gridColumnTFolders.GroupIndex = -1;
            break;
        }
        return;
      }
    }

    /// <summary>
    /// Rebuilds the category entries each time the menu opens so their check states match the
    /// current selection. A category shows as checked only if every selected task has it; with no
    /// tasks selected the inner loop does not run and every entry is checked.
    /// </summary>
    void popupMenuCategories_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
    {
      try
      {
        PopupMenu disablePriorityMenu = (PopupMenu)sender;

        // Remove all items (except 'Remove all categories') from the popup menu.          
        for (int i = disablePriorityMenu.ItemLinks.Count - 1; i > 0; i--)
        {
          disablePriorityMenu.ItemLinks.RemoveAt(i);
        }

        foreach (Category cat in App.Instance.GetCategories(false))
        {
          //ist die Kategorie enabledd?
          bool down = true;
          foreach (FolderTaskItem task in SelectedTasks)
          {
            if (!task.GetCategories().Where(c => c == cat).Any())
            {
              down = false;
              break;
            }
          }


          BarButtonItem bbi_cat = new BarButtonItem(ribbonPage.Ribbon.Manager, cat.Name);
          bbi_cat.Glyph = cat.PictureOrColor;
          bbi_cat.ButtonStyle = BarButtonStyle.Check;
          bbi_cat.Down = down;
          bbi_cat.ItemClick += new ItemClickEventHandler(bbi_category_ItemClick);
          bbi_cat.Tag = cat;

          // The begin-group flag is true only while the remove-all item is alone (Count == 1), so
          // a single separator goes before the first category.
          disablePriorityMenu.ItemLinks.Add(bbi_cat, disablePriorityMenu.ItemLinks.Count == 1);
        }
      }
      catch (Exception ex)
      {
        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
      }
    }

    /// <summary>
    /// Adds or removes the clicked category on each selected task, going by the button's Down state
    /// as read in this handler: not down removes, down adds. A task is skipped if any of its
    /// folders lacks CanWriteContent; a task with no folders passes.
    /// </summary>
    private void bbi_category_ItemClick(object sender, ItemClickEventArgs e)
    {
      try
      {
        // The sender here is the BarManager, so the clicked item is read from its PressedLink.
        BarButtonItem bbi = (BarButtonItem)((BarManager)sender).PressedLink.Item;

        Category cat = bbi.Tag as Category;
        if (cat != null)
        {
          foreach (FolderTaskItem task in SelectedTasks)
          {
            bool canWrite = true;
            foreach (TaskFolder f in task.GetFolders())
            {
              if (!f.CanWriteContent)
              {
                canWrite = false;
                break;
              }
            }
            if (!canWrite)
              continue;

            if (!bbi.Down)
            {
              App.Instance.RemoveCategoryFromItem(task, cat);
            }
            else
            {
              App.Instance.AddCategoryToItem(task, cat);
            }
          }
        }
      }
      catch (Exception ex)
      {
        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
      }
    }

    /// <summary>
    /// Removes every category from each selected task that all of its folders allow writing to;
    /// tasks in a read-only folder keep their categories.
    /// </summary>
    private void bbi_removeAllCats_ItemClick(object sender, ItemClickEventArgs e)
    {
      foreach (FolderTaskItem task in SelectedTasks)
      {
        bool canWrite = true;
        foreach (TaskFolder f in task.GetFolders())
        {
          if (!f.CanWriteContent)
          {
            canWrite = false;
            break;
          }
        }
        if (!canWrite)
          continue;

        // Loops over what GetCategories returns while RemoveCategoryFromItem runs for each entry.
        foreach (Category dbcat in task.GetCategories())
        {
          App.Instance.RemoveCategoryFromItem(task, dbcat);
        }
      }
    }

    #endregion

    #region Ribbon Created Events

    /// <summary>
    /// Deletes every selected task through App; no folder write check is made here.
    /// </summary>
    private void bbi_delete_task_ItemClick(object sender, ItemClickEventArgs e)
    {
      foreach (FolderTaskItem a in SelectedTasks)
      {
        App.Instance.DeleteTask(a);
      }
    }

    /// <summary>
    /// Marks each selected task finished and saves it, skipping tasks that sit in any folder
    /// without CanWriteContent.
    /// </summary>
    private void bbi_finish_task_ItemClick(object sender, ItemClickEventArgs e)
    {
        foreach (FolderTaskItem a in SelectedTasks)
        {
          bool canWrite = true;
          foreach (TaskFolder f in a.GetFolders())
          {
            if (!f.CanWriteContent)
            {
              canWrite = false;
              break;
            }
          }
          if (!canWrite)
            continue;

          a.Finished = true;
          App.Instance.SaveObject(a);
        }
    }

    /// <summary>
    /// Raises EditTaskDialog for the focused task, or CreateTaskDialog if no row is focused.
    /// Nothing happens without an EditTaskDialog subscriber. The following LoadData returns at once
    /// after the first load; later refreshes come through the store-changed event.
    /// </summary>
    private void bbi_edit_task_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (EditTaskDialog != null)
      {
        if (FocusedTask != null)
        {
          EditTaskDialog.Invoke(this, new TaskEventArgs(FocusedTask));
        }
        else
        {
          CreateTaskDialog.Invoke(this, new TaskEventArgs(null));
        }
        LoadData();
      }
    }

    private void bbi_new_task_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (CreateTaskDialog != null)
      {
        CreateTaskDialog.Invoke(this, new TaskEventArgs(null));
        LoadData();
      }
    }

    /// <summary>
    /// These handlers only write the view mode; userLocalConfig_PropertyChanged applies it.
    /// </summary>
    private void bbi_MultiLine_ItemClick(object sender, ItemClickEventArgs e)
    {
      userLocalConfig.TaskGridViewMode = UserLocalConfig.TaskGridViewModes.MultiLineGridView;
    }

    private void bbi_TimeLine_ItemClick(object sender, ItemClickEventArgs e)
    {
      userLocalConfig.TaskGridViewMode = UserLocalConfig.TaskGridViewModes.TimeLineGridView;
    }

    private void bbi_SingleLine_ItemClick(object sender, ItemClickEventArgs e)
    {
      userLocalConfig.TaskGridViewMode = UserLocalConfig.TaskGridViewModes.SingleLineGridView;
    }

    #endregion

    #region Searching

    private void bbi_search_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (OpenSearchDialog != null)
      {
        OpenSearchDialog.Invoke(this, new EventArgs());
      }
    }

    #endregion

    #region Printing

    private void bbi_pageset_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (OpenPageSetupDialog != null)
      {
        OpenPageSetupDialog.Invoke(this, new EventArgs());
      }
    }

    private void bbi_print_ItemClick(object sender, ItemClickEventArgs e)
    {
      bbi_print_full_ItemClick(sender, e);
    }

    /// <summary>
    /// Prints the grid as shown but limited to selected rows, landscape A4, through a preview
    /// dialog. It does nothing when no task is selected. The notice dialog is shown modally first
    /// unless the user turned it off in the config.
    /// </summary>
    private void bbi_print_short_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (SelectedTasks == null || SelectedTasks.Count == 0)
        return;

      if (!BLL.App.Instance.GetUserLocalConfig().DontShowMsg_PrintActView)
      {


        FirstViewNotes f = new FirstViewNotes();
        f.ShowDialog();
      }

      ((GridView)gridControlTasks.MainView).OptionsPrint.PrintSelectedRowsOnly = true;
      PrintableComponentLink link = new PrintableComponentLink(new PrintingSystem());

      link.Landscape = true;
      link.PaperKind = System.Drawing.Printing.PaperKind.A4;
      link.Component = gridControlTasks;
      link.ShowPreviewDialog();
    }

    /// <summary>
    /// Same as bbi_print_short_ItemClick but prints every row of the view; it still needs at least
    /// one selected task to run.
    /// </summary>
    private void bbi_print_short_un_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (SelectedTasks == null || SelectedTasks.Count == 0)
        return;

      if (!BLL.App.Instance.GetUserLocalConfig().DontShowMsg_PrintActView)
      {

        FirstViewNotes f = new FirstViewNotes();
        f.ShowDialog();
      }

      ((GridView)gridControlTasks.MainView).OptionsPrint.PrintSelectedRowsOnly = false;
      PrintableComponentLink link = new PrintableComponentLink(new PrintingSystem());

      link.Landscape = true;
      link.PaperKind = System.Drawing.Printing.PaperKind.A4;
      link.Component = gridControlTasks;
      link.ShowPreviewDialog();
    }

    /// <summary>
    /// Builds the detailed report with the selected tasks as its data source and shows a preview;
    /// nothing happens when no task is selected.
    /// </summary>
    private void bbi_print_full_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (SelectedTasks == null || SelectedTasks.Count == 0)
        return;

      TaskReportDetail report = new TaskReportDetail();
      report.DataSource = SelectedTasks;

      ReportPrintTool tool = new ReportPrintTool(report);
      tool.ShowPreviewDialog();
    }

    #endregion

    #region Clipboard

    private void bbi_paste_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (Paste != null)
      {
        Paste.Invoke(this, new EventArgs());
      }
    }

    private void bbi_copy_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (Copy != null)
      {
        Copy.Invoke(this, new EventArgs());
      }
    }

    private void bbi_cut_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (Cut != null)
      {
        Cut.Invoke(this, new EventArgs());
      }
    }

    #endregion

    #region Context Menu
    /// <summary>
    /// Adds each selected task to the folder stored in the clicked item's Tag, if that folder
    /// allows creating content.
    /// </summary>
    private void bbi_copy_folder_ItemClick(object sender, ItemClickEventArgs e)
    {
      TaskFolder folder = e.Item.Tag as TaskFolder;
      if (folder == null)
        return;

      if (!folder.CanCreateContent)
        return;

      foreach (FolderTaskItem task in SelectedTasks)
      {
        App.Instance.AddTaskToFolder(task, folder);
      }
    } 

    /// <summary>
    /// Removes the selected tasks from the folder in the item's Tag, if it allows removing content.
    /// A task whose folder count is exactly one is left untouched, so its single folder link stays.
    /// </summary>
    private void bbi_move_folder_ItemClick(object sender, ItemClickEventArgs e)
    {
      TaskFolder folder = e.Item.Tag as TaskFolder;
      if (folder == null)
        return;

      if (!folder.CanRemoveContent)
        return;

      foreach (FolderTaskItem task in SelectedTasks)
      {
        if (task.GetFolders().Count() != 1)
        {
          App.Instance.RemoveTaskFromFolder(task, folder);
        }
      }
    }

    private void gfa1_FocusedObjectChanged(object sender, EventArgs e)
    {
      UpdateButtonStates();
    }

    private void gfa1_ObjectDoubleClicked(object sender, EventArgs e)
    {
      if (FocusedTask != null && EditTaskDialog != null)
        EditTaskDialog.Invoke(this, new TaskEventArgs(FocusedTask));
    }

    private void gridControlTasks_DoubleClick(object sender, EventArgs e)
    {
      if (FocusedTask != null && EditTaskDialog != null)
        EditTaskDialog.Invoke(this, new TaskEventArgs(FocusedTask));
    }

    /// <summary>
    /// Edit needs a focused task; Finish and Delete need a focused or selected task; Print needs at
    /// least one selected task, which matches the early returns of the print handlers.
    /// </summary>
    void UpdateButtonStates()
    {
      bbi_edit_task.Enabled = FocusedTask != null;
      bbi_finish_task.Enabled = FocusedTask != null || (SelectedTasks != null && SelectedTasks.Count > 0);
      bbi_delete_task.Enabled = FocusedTask != null || (SelectedTasks != null && SelectedTasks.Count > 0);
      
      bbi_print.Enabled = SelectedTasks != null && SelectedTasks.Count > 0;
    }


    #endregion

    #region Designer Events

    private void checkEditShowFinishedTasks_CheckedChanged(object sender, EventArgs e)
    {
      userLocalConfig.TaskFilterShowFinished = checkEditShowFinishedTasks.Checked;
    }
    private void checkEditShowCancelledTasks_CheckedChanged(object sender, EventArgs e)
    {
      userLocalConfig.TaskFilterShowCancelled = checkEditShowCancelledTasks.Checked;
    }

    /// <summary>
    /// Refreshes the grid on every edit once loading is done. An empty text is set to null so the
    /// editor shows its NullValuePrompt, and the clear button shows only while text is present.
    /// Setting Text here raises TextChanged again, and that nested call runs the null branch.
    /// </summary>
    private void textEditLiveSearch_TextChanged(object sender, EventArgs e)
    {
      if (!initialLoadingFinished)
        return;

      if (textEditLiveSearch.Text == "")
      {
        textEditLiveSearch.Text = null;
        textEditLiveSearch.Properties.Buttons[0].Visible = false;
      }
      else
      {
        textEditLiveSearch.Properties.Buttons[0].Visible = true;
      }
      UpdateItemVisibility();
    }

    /// <summary>
    /// Clearing the text raises TextChanged, which hides the button and refreshes the grid without
    /// the filter.
    /// </summary>
    private void textEditLiveSearch_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
      textEditLiveSearch.Text = null;
    }

    /// <summary>
    /// The radio index is cast to the TaskGroupings enum; the grid update happens in the config
    /// PropertyChanged handler.
    /// </summary>
    private void radioGroupTaskGrouping_SelectedIndexChanged(object sender, EventArgs e)
    {
      userLocalConfig.TaskGrouping = (UserLocalConfig.TaskGroupings)radioGroupTaskGrouping.SelectedIndex;
    }

    private void gridViewTasks_CalcRowHeight(object sender, DevExpress.XtraGrid.Views.Grid.RowHeightEventArgs e)
    {
      // Adds 14 pixels to every row's computed height; for example a 16 pixel row becomes 30.
      e.RowHeight += 14;
    }

    /// <summary>
    /// Sorts the instancy column, which holds images, by the task's Instancy enum as an int. For
    /// example values 2 and 1 give a result of 1, putting the first task after the second in
    /// ascending order. Other columns keep the default sort.
    /// </summary>
    private void gridViewTasks_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
    {
      try
      {
        if (e.Column == gridColumnTInstancy)
        {
          FolderTaskItem task1 = e.RowObject1 as FolderTaskItem;
          FolderTaskItem task2 = e.RowObject2 as FolderTaskItem;
          e.Result = ((int)task1.Instancy).CompareTo((int)task2.Instancy);
          e.Handled = true;
        }
      }
      catch (Exception ex)
      {
        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
      }
    }
    /// <summary>
    /// Supplies values for unbound columns. The instancy column gets an image built from the row's
    /// task, sized to the column width and 20 pixels high. Custom-field columns read the matching
    /// CustomValue on get, and on set update it or create and register a new one. A get with no
    /// matching value leaves e.Value unset.
    /// </summary>
    private void gridViewTasks_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
    {
      try
      {
        if (e.Column == gridColumnTInstancy)
        {
          // The row is looked up in the bound BindingList by list source index, so this relies on
          // the data source being that list type.
          FolderTaskItem o = ((BindingList<FolderTaskItem>)gridControlTasks.DataSource)[e.ListSourceRowIndex];
          e.Value = o.GetInstancyImageAndText(e.Column.Width, 20, gridViewTasks.Appearance.Row.Font, Color.Transparent);
        }
        else if(e.Column.Tag != null) {
          CustomField cust = e.Column.Tag as CustomField;
          if (cust != null)
          {

            FolderItem item = e.Row as FolderTaskItem;
            if (item != null)
            {
              if (e.IsGetData)
              {
                //get data
                foreach (CustomValue cv in App.Instance.GetCustomValueForItem(item))
                {
                  if (cv.CustomField == cust)
                  {
                    e.Value = cv.Value;
                    break;
                  }
                }
              }
              else
              {
                //set data
                bool exists = false;
                foreach (CustomValue cv in App.Instance.GetCustomValueForItem(item))
                {
                  if (cv.CustomField == cust)
                  {
                    exists = true;
                    cv.Value = e.Value;
                    break;
                  }
                }
                if (!exists)
                {
                  CustomValue cv = BLL.ObjectFactory.CreateCustomValue(cust);
                  cv.Value = e.Value;
                  cv.FolderItem = item;
                  App.Instance.AddCustomValue(cv);
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
      }
    }
    /// <summary>
    /// Groups instancy rows by the same int comparison as the sort, so tasks with equal Instancy
    /// share a group even though their cell images are separate objects.
    /// </summary>
    private void gridViewTasks_CustomColumnGroup(object sender, CustomColumnSortEventArgs e)
    {
      try
      {
        if (e.Column == gridColumnTInstancy)
        {
          FolderTaskItem task1 = e.RowObject1 as FolderTaskItem;
          FolderTaskItem task2 = e.RowObject2 as FolderTaskItem;
          e.Result = ((int)task1.Instancy).CompareTo((int)task2.Instancy);
          e.Handled = true;
        }
      }
      catch (Exception ex)
      {
        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
      }
    }
    /// <summary>
    /// Paints group rows: background first, then for instancy groups the group text is cleared and
    /// the image drawn 5 pixels right of the expand button, centered on it. For example a button
    /// with bottom 30 and height 20 (center 20) and a 16 pixel image gives y = 30 - 10 - 8 = 12.
    /// The default painter then draws the rest.
    /// </summary>
    private void gridViewTasks_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
    {
      try
      {
        GridGroupRowInfo info = e.Info as GridGroupRowInfo;
        if (info == null)
          return;
        info.Paint.FillRectangle(e.Graphics, e.Appearance.GetBackBrush(e.Cache), e.Bounds);
        if (info.Column == gridColumnTInstancy)
        {
          if (info.EditValue != null && info.EditValue is System.Drawing.Image)
          {
            info.GroupText = "";
            e.Graphics.DrawImage((Image)info.EditValue, info.ButtonBounds.Right + 5, info.ButtonBounds.Bottom - info.ButtonBounds.Height / 2 - ((Image)info.EditValue).Height / 2);
          }
        }
        e.Painter.DrawObject(info);
        e.Handled = true;
      }
      catch (Exception ex)
      {
        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
      }
    }
    /// <summary>
    /// Instancy cells show the task's InstancyName as text; rows with a negative list source index
    /// are skipped. The two effort columns are formatted by GetDurationDisplayText.
    /// </summary>
    private void gridViewTasks_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
    {
      try
      {
        if (e.Column == gridColumnTInstancy)
        {
          if (e.ListSourceRowIndex >= 0)
          {
            BindingList<FolderTaskItem> ds = (BindingList<FolderTaskItem>)gridControlTasks.DataSource;
            FolderTaskItem task = ds[e.ListSourceRowIndex];

            e.DisplayText = task.InstancyName;
          }
        }
        else if (e.Column == gridColumnTEffortPlan)
        {
          e.DisplayText = GetDurationDisplayText(e);
        }
        else if (e.Column == gridColumnTEffortReal)
        {
          e.DisplayText = GetDurationDisplayText(e);
        }

      }
      catch (Exception ex)
      {
        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
      }
    }

    /// <summary>
    /// Unboxes the value as int, so a value of another type throws, and divides it by 60. The
    /// result is shown in weeks if divisible by 168, else in days if divisible by 24, else as is
    /// with the hours label. For example 10080 gives 168, shown as "1" weeks; 5400 gives 90, shown
    /// as "90" hours; 0 gives "0" weeks. A null value gives an empty string.
    /// </summary>
    private static string GetDurationDisplayText(CustomColumnDisplayTextEventArgs e)
    {
      string displayText = "";
      if (e.Value == null)
      {
        return displayText;
      }
      int effort_in_min = (int)e.Value / 60;
      if ((effort_in_min % (24 * 7)) == 0)
      {
        displayText = ((effort_in_min / 24) / 7) + " " + Strings.WEEKS;
      }
      else if ((effort_in_min % 24) == 0)
      {
        displayText = ((effort_in_min / 24)) + " " + Strings.DAYS;
      }
      else
      {
        displayText = effort_in_min + " " + Strings.HOURS;
      }
      return displayText;
    }

    /// <summary>
    /// Paints the preview area with alternating backgrounds by row handle: even handles White, odd
    /// WhiteSmoke.
    /// </summary>
    private void gridViewTasks_CustomDrawRowPreview(object sender, RowObjectCustomDrawEventArgs e)
    {
      if (e.RowHandle % 2 == 0)
      {
        e.Appearance.BackColor = Color.White;
      }
      else
      {
        e.Appearance.BackColor = Color.WhiteSmoke;
      }
      e.Appearance.DrawBackground(e.Cache, e.Bounds);
    }

    /// <summary>
    /// The designer turns off the focused-row appearance, so the focused row gets the selected-row
    /// look only while it is also selected.
    /// </summary>
    private void gridViewTasks_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
      if (gridViewTasks.FocusedRowHandle == e.RowHandle && gridViewTasks.IsRowSelected(e.RowHandle))
        e.Appearance.Combine(gridViewTasks.PaintAppearance.SelectedRow);
    }

    /// <summary>
    /// Time of the last focus change; gridViewTasks_RowCellClick uses it to tell a click that moves
    /// focus from a later click on the same row.
    /// </summary>
    private DateTime focusedRowChangeTime = DateTime.MinValue;

    /// <summary>
    /// Sorting rebuilds the rows, so group expansion state is saved before and restored after; both
    /// steps are skipped until LoadLayout has made the helper.
    /// </summary>
    private void gridViewTasks_StartSorting(object sender, EventArgs e)
    {
      if (gridViewTasksGroupsHelper != null)
      {
        gridViewTasksGroupsHelper.SaveViewInfo();
      }
    }

    private void gridViewTasks_EndSorting(object sender, EventArgs e)
    {
      if (gridViewTasksGroupsHelper != null)
      {
        gridViewTasksGroupsHelper.LoadViewInfo();
      }
    }

    /// <summary>
    /// Opens the category menu on a left click in the categories cell, but only if more than 200 ms
    /// have passed since focus changed. For example a click that focuses a new row at time t opens
    /// nothing, while a second click at t + 500 ms opens the menu.
    /// </summary>
    private void gridViewTasks_RowCellClick(object sender, DevExpress.XtraGrid.Views.Grid.RowCellClickEventArgs e)
    {
      if (e.Column == gridColumnTCategories && e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        if ((DateTime.Now - focusedRowChangeTime).TotalMilliseconds > 200)
        {
          popupMenuCategories.ShowPopup(Cursor.Position);
        }
      }
    }

    private void gridViewTasks_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
    {
      focusedRowChangeTime = DateTime.Now;
      UpdateButtonStates();
    }

    private void gridViewTasks_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
    {
      UpdateButtonStates();
    }

    /// <summary>
    /// Right-click opens the task menu at the click point, converted from grid to screen
    /// coordinates, and only while a task row is focused.
    /// </summary>
    private void gridViewTasks_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Right && FocusedTask != null)
      {
        popupMenuTask.ShowPopup(gridControlTasks.PointToScreen(e.Location));
      }
    }

    /// <summary>
    /// Marks any key press with Ctrl as handled, so the grid does not act on Ctrl combinations;
    /// KeyUp does the same.
    /// </summary>
    private void gridViewTasks_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      e.Handled = e.Control;
    }

    private void gridViewTasks_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      e.Handled = e.Control;
    }

    /// <summary>
    /// After an older saved layout is restored, the deadline column gets its DateTime format back
    /// with "g", the general short date and time pattern.
    /// </summary>
    private void gridViewTasks_LayoutUpgrade(object sender, LayoutUpgradeEventArgs e)
    {
      try
      {
        if (gridColumnTDeadline.DisplayFormat.FormatType != DevExpress.Utils.FormatType.DateTime)
        {
          gridColumnTDeadline.DisplayFormat.FormatType = FormatType.DateTime;
          gridColumnTDeadline.DisplayFormat.FormatString = "g";
        }
      }
      catch (Exception ex)
      {
        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
      }
    }
    /// <summary>
    /// Writes a Finished cell change straight to the focused task and saves it; errors are traced.
    /// </summary>
    private void gridViewTasks_CellValueChanging(object sender, CellValueChangedEventArgs e)
    {
      if (e.Column.Name == "gridColumnTFinished")
      {
        try
        {
          FocusedTask.Finished = (bool)e.Value;
          App.Instance.SaveObject(FocusedTask);

        }
        catch (Exception ex)
        {
          Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
        }
      }
    }

    /// <summary>
    /// Copies the track bar value, 0 to 100 as set by the designer, into the focused task's
    /// Progress and saves it.
    /// </summary>
    private void repositoryItemTrackBarTProgress_MouseUp(object sender, MouseEventArgs e)
    {
      try
      {
        FocusedTask.Progress = ((TrackBarControl)sender).Value;
        App.Instance.SaveObject(FocusedTask);
      }
      catch (Exception ex)
      {
        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
      }
    }

    #endregion

    #region IModule Members

    public string ModuleName
    {
      get { return "ModuleTasks"; }
    }

    /// <summary>
    /// Throws if read before InitializeStrings has filled moduleStrings.
    /// </summary>
    public string DisplayName
    {
      get
      {
        return moduleStrings["MOD_DISPLAY_NAME"];
      }
    }

    /// <summary>
    /// Setup entry point for the host. Each step depends on the previous one: strings before ribbon
    /// items, ribbon items before custom columns and translation. The settings path is stored for
    /// LoadData and UnloadModule.
    /// </summary>
    public void InitializeModule(string culture, RibbonPage ribbonPage, string pathToUserSettingsDir)
    {
      this.ribbonPage = ribbonPage;
      InitializeStrings(culture);
      InitializeFuntions();
      InitializeCustomFields();
      TranslateDesignerGUI(culture);

      this.pathToUserSettingsDir = pathToUserSettingsDir;

    }

    /// <summary>
    /// Restores grouping state from the helper file if present; otherwise it makes a new helper
    /// keyed on "OID", sets its group field from the saved grouping and expands all groups. The
    /// grid layout XML is then restored if present.
    /// </summary>
    public void LoadLayout(String pathToUserSettingsDir)
    {

      if (File.Exists(Path.Combine(pathToUserSettingsDir, "gridViewTasksGroups")))
      {
        gridViewTasksGroupsHelper = RefreshHelper.FromFile(Path.Combine(pathToUserSettingsDir, "gridViewTasksGroups"), this.gridViewTasks, "OID");
        gridViewTasksGroupsHelper.LoadViewInfo();
      }
      else
      {
        gridViewTasksGroupsHelper = new RefreshHelper(this.gridViewTasks, "OID");
        switch (userLocalConfig.TaskGrouping)
        {
          case UserLocalConfig.TaskGroupings.Instancy:
            gridViewTasksGroupsHelper.GroupColumnField = "InstancyName";
            break;
          case UserLocalConfig.TaskGroupings.Folder:
            gridViewTasksGroupsHelper.GroupColumnField = "FolderIdStrings";
            break;
          case UserLocalConfig.TaskGroupings.Categories:
            gridViewTasksGroupsHelper.GroupColumnField = "CategoryIDsCSV";

            break;
          default:
            gridViewTasksGroupsHelper.GroupColumnField = "";
            break;
        }
        gridViewTasks.ExpandAllGroups();
      }
      
      if (File.Exists(Path.Combine(pathToUserSettingsDir, "gridViewTasks.xml")))
      {
        this.gridViewTasks.RestoreLayoutFromXml(Path.Combine(pathToUserSettingsDir, "gridViewTasks.xml"));

        // The designer has the layout store all column options, so a restored layout can turn
        // editing back on; the categories column is forced back to not editable and read-only.
        if (gridColumnTCategories.OptionsColumn.AllowEdit)
        {
          gridColumnTCategories.OptionsColumn.AllowEdit = false;
        }
        if (!gridColumnTCategories.OptionsColumn.ReadOnly)
        {
          gridColumnTCategories.OptionsColumn.ReadOnly = true;
        }
      }
    }

    /// <summary>
    /// Always writes the grid layout XML. Grouping state is saved only when LoadLayout has created
    /// the helper, first capturing the current view state, then writing it to the file LoadLayout
    /// reads.
    /// </summary>
    public void SaveLayout(String pathToUserSettingsDir)
    {
      this.gridViewTasks.SaveLayoutToXml(Path.Combine(pathToUserSettingsDir, "gridViewTasks.xml"));
      
      if (gridViewTasksGroupsHelper != null)
      {
        gridViewTasksGroupsHelper.SaveViewInfo();
        gridViewTasksGroupsHelper.Save(Path.Combine(pathToUserSettingsDir, "gridViewTasksGroups"));
      }
    }

    /// <summary>
    /// Runs once. It binds a BindingList of the open folders' tasks, restores the layout,
    /// subscribes to store changes and sets initialLoadingFinished, after which later calls return
    /// at once. The subscription comes after binding because the store handler updates the bound
    /// list. Errors are traced and leave the flag false, so a later call tries again.
    /// </summary>
    public void LoadData()
    {

      try
      {
        if (initialLoadingFinished)
        {
          return;
        }

        IEnumerable<FolderTaskItem> tasks = App.Instance.GetTasks(userLocalConfig.GetOpenFolderIds(typeof(TaskFolder).Name), userLocalConfig.TaskFilterShowFinished, userLocalConfig.TaskFilterShowCancelled);

        gridControlTasks.DataSource = new BindingList<FolderTaskItem>(new List<FolderTaskItem>(tasks));

        LoadLayout(pathToUserSettingsDir);
        App.Instance.StoreChangedAndIncluded += new EventHandler<ObjectStoreChangedEventArgs>(Instance_StoreChangedAndIncluded);

        initialLoadingFinished = true;
      }
      catch (Exception e)
      {
        Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
      }
    }


    /// <summary>
    /// The layout is saved only when the whole program exits, not when the module is unloaded
    /// otherwise.
    /// </summary>
    public void UnloadModule(bool programExit)
    {
      if (programExit)
      {
        this.SaveLayout(pathToUserSettingsDir);
      }
    }

    public void ApplyLookAndFeelChanges()
    {
    }

    #endregion
  }
}
