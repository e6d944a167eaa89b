/*
 * Hosts a contact list inside a ribbon application: it builds the ribbon page's contact commands
 * and context menus, shows contacts in one of two interchangeable views, and routes each command
 * to the current view, to App.Instance or out to the host through events. The only view switch is
 * userLocalConfig.ContactViewMode: Cards and Table share one grid view, Split uses a WPF wrapper,
 * and the PropertyChanged handler swaps views and keeps the three mode buttons in step.
 * InitializeModule must run before anything else, because it stores the ribbon page whose Manager
 * creates every bar item and then picks the first view, which sets currentView. Each selection
 * change in a view goes through InitContactEdit, which re-enables buttons and rebuilds the mail
 * and call drop-downs for the focused contact.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using BLL;
using BLL.Config;
using BLL.ModuleBase;
using BLL.Resources;
using BLL.Trace;
using BLL.Utilities;
using static BLL.Utilities.Threading;
using ContactControls;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Gartarel.Connector;
using Gartarel.Reports;
using Gartarel.StandardModules;
using StandardModules.ContactControls;

namespace StandardModules
{
	public class ModuleContacts : XtraUserControl, IRibbonPage
	{
		/// <summary>
		/// Reads straight through to the current view, so it works only once InitializeModule has
		/// shown a view; before that currentView is null.
		/// </summary>
		public FolderContactItem FocusedContact
		{
			get
			{
				return this.currentView.FocusedContact;
			}
		}

		/// <summary>
		/// The list comes from the current view; the print handlers sort whatever list this returns
		/// in place by full name.
		/// </summary>
		public List<FolderContactItem> SelectedContacts
		{
			get
			{
				return this.currentView.SelectedContacts;
			}
		}

		/// <summary>
		/// The host handles these; every raise checks for subscribers first, so with no handler
		/// attached the click does nothing, except SendEmailClicked, whose absence makes the mail
		/// handler fall back to a mailto link.
		/// </summary>
		public event EventHandler<ContactEventArgs> CreateContactDialog;

		public event EventHandler<ContactEventArgs> EditContactDialog;

		public event EventHandler<ContactEventArgs> OpenJournalDialog;

		public event EventHandler OpenSearchDialog;

		public event EventHandler OpenPageSetupDialog;

		public event EventHandler Cut;

		public event EventHandler Copy;

		public event EventHandler Paste;

		public event EventHandler<StringDataEventArgs> SendEmailClicked;

		/// <summary>
		/// The config is read before the designer controls are built, and the three subscriptions
		/// last for the module's lifetime; their handlers assume InitializeModule has already
		/// created the ribbon buttons and a current view.
		/// </summary>
		public ModuleContacts()
		{
			this.userLocalConfig = App.Instance.GetUserLocalConfig();
			this.InitializeComponent();
			this.userLocalConfig.PropertyChanged += this.userLocalConfig_PropertyChanged;
			this.userLocalConfig.FolderOpened += this.userLocalConfig_FolderOpened;
			this.userLocalConfig.FolderClosed += this.userLocalConfig_FolderClosed;
		}

		/// <summary>
		/// Swaps the designer's English captions for resource strings; items 0 to 3 must stay in
		/// the order added in InitializeComponent, because the same index is cast to
		/// ContactGroupings. Any exception, such as a missing item, is logged so module start-up
		/// goes on.
		/// </summary>
		private void TranslateDesignerGUI()
		{
			try
			{
				this.radioGroupContactGropuping.Properties.Items[0].Description = StringRes.radioGroupContactGropuping0;
				this.radioGroupContactGropuping.Properties.Items[1].Description = StringRes.radioGroupContactGropuping1;
				this.radioGroupContactGropuping.Properties.Items[2].Description = StringRes.radioGroupContactGropuping2;
				this.radioGroupContactGropuping.Properties.Items[3].Description = StringRes.radioGroupContactGropuping3;
				this.textEditContactLiveSearch.Properties.NullValuePrompt = StringRes.textEditContactLiveSearchValuePrompt;
				this.textEditContactLiveSearch.Properties.Buttons[0].ToolTip = StringRes.textEditContactLiveSearchToolTip;
				// Clearing the text lets the prompt just assigned show through.
				this.textEditContactLiveSearch.Text = null;
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
			}
		}

		/// <summary>
		/// Builds six ribbon groups (contact, view, search, communication, print, clipboard) plus
		/// the print, export, mail, call, contact and category pop-ups. Every item is created on
		/// ribbonPage.Ribbon.Manager, so ribbonPage must already be set. The context menu links to
		/// the same BarButtonItem objects as the ribbon, so enabling or disabling one in
		/// InitContactEdit affects both places. The last step shows the first view, chosen from the
		/// stored view mode.
		/// </summary>
		private void InitializeFuntions()
		{
			this.popupMenuPrint = new PopupMenu(this.ribbonPage.Ribbon.Manager);
			this.popupMenuContact = new PopupMenu(this.ribbonPage.Ribbon.Manager);
			this.popupMenuContactCall = new PopupMenu(this.ribbonPage.Ribbon.Manager);
			this.popupMenuContactSendMail = new PopupMenu(this.ribbonPage.Ribbon.Manager);
			this.popupMenuExport = new PopupMenu(this.ribbonPage.Ribbon.Manager);
			RibbonPageGroup ribbonPageGroup = new RibbonPageGroup();
			ribbonPageGroup.Text = StringRes.MOD_GROUP_CONTACT;
			this.ribbonPage.Groups.Add(ribbonPageGroup);
			this.bbi_new = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_NEWCONTACT);
			this.bbi_new.Glyph = Images.adminadd_16;
			this.bbi_new.LargeGlyph = Images.adminadd_32;
			this.bbi_new.SuperTip = new SuperToolTip();
			this.bbi_new.SuperTip.Items.AddTitle(StringRes.MOD_FUNC_TTT_NEWCONTACT);
			this.bbi_new.SuperTip.Items.Add(StringRes.MOD_FUNC_TT_NEWCONTACT);
			this.bbi_new.ItemClick += this.newContact_ItemClick;
			ribbonPageGroup.ItemLinks.Add(this.bbi_new);
			this.bbi_edit = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_EDITCONTACT);
			this.bbi_edit.Glyph = Images.adminprev_16;
			this.bbi_edit.LargeGlyph = Images.adminprev_32;
			this.bbi_edit.SuperTip = new SuperToolTip();
			this.bbi_edit.SuperTip.Items.AddTitle(StringRes.MOD_FUNC_TTT_EDITCONTACT);
			this.bbi_edit.SuperTip.Items.Add(StringRes.MOD_FUNC_TT_EDITCONTACT);
			this.bbi_edit.ItemClick += this.bbi_edit_ItemClick;
			ribbonPageGroup.ItemLinks.Add(this.bbi_edit);
			this.bbi_delete = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_DELCONTACT);
			this.bbi_delete.Glyph = Images.admindel_16;
			this.bbi_delete.LargeGlyph = Images.admindel_32;
			this.bbi_delete.SuperTip = new SuperToolTip();
			this.bbi_delete.SuperTip.Items.AddTitle(StringRes.MOD_FUNC_TTT_DELCONTACT);
			this.bbi_delete.SuperTip.Items.Add(StringRes.MOD_FUNC_TT_DELCONTACT);
			this.bbi_delete.ItemClick += this.bbi_delete_ItemClick;
			// The true argument starts a new link group, which draws a separator before Delete.
			ribbonPageGroup.ItemLinks.Add(this.bbi_delete, true);
			RibbonPageGroup ribbonPageGroup2 = new RibbonPageGroup();
			ribbonPageGroup2.Text = StringRes.MOD_GROUP_VIEW;
			this.ribbonPage.Groups.Add(ribbonPageGroup2);
			this.bbi_cards = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_CARDS);
			this.bbi_cards.ButtonStyle = BarButtonStyle.Check;
			// Only one of the three mode buttons starts down, because ContactViewMode holds a
			// single value; userLocalConfig_PropertyChanged keeps them in step afterwards.
			this.bbi_cards.Down = (this.userLocalConfig.ContactViewMode == UserLocalConfig.ContactViewModes.Cards);
			this.bbi_cards.LargeGlyph = Images.BusinessCards_32;
			this.bbi_cards.SuperTip = new SuperToolTip();
			this.bbi_cards.SuperTip.Items.AddTitle(StringRes.MOD_FUNC_TTT_CARDS);
			this.bbi_cards.SuperTip.Items.Add(StringRes.MOD_FUNC_TT_CARDS);
			this.bbi_cards.ItemClick += this.cards_ItemClick;
			ribbonPageGroup2.ItemLinks.Add(this.bbi_cards);
			this.bbi_table = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_TABLE);
			this.bbi_table.ButtonStyle = BarButtonStyle.Check;
			this.bbi_table.Down = (this.userLocalConfig.ContactViewMode == UserLocalConfig.ContactViewModes.Table);
			this.bbi_table.LargeGlyph = Images.FILES_32;
			this.bbi_table.SuperTip = new SuperToolTip();
			this.bbi_table.SuperTip.Items.AddTitle(StringRes.MOD_FUNC_TTT_TABLE);
			this.bbi_table.SuperTip.Items.Add(StringRes.MOD_FUNC_TT_TABLE);
			this.bbi_table.ItemClick += this.table_ItemClick;
			ribbonPageGroup2.ItemLinks.Add(this.bbi_table);
			this.bbi_split = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_SPLIT);
			this.bbi_split.ButtonStyle = BarButtonStyle.Check;
			this.bbi_split.Down = (this.userLocalConfig.ContactViewMode == UserLocalConfig.ContactViewModes.Split);
			this.bbi_split.LargeGlyph = Images.splitview;
			this.bbi_split.SuperTip = new SuperToolTip();
			this.bbi_split.SuperTip.Items.AddTitle(StringRes.MOD_FUNC_TTT_SPLIT);
			this.bbi_split.SuperTip.Items.Add(StringRes.MOD_FUNC_TT_SPLIT);
			this.bbi_split.ItemClick += this.bbi_split_ItemClick;
			ribbonPageGroup2.ItemLinks.Add(this.bbi_split);
			this.bbi_journal = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_JOURNAL);
			this.bbi_journal.Glyph = Images.bookclock_16;
			this.bbi_journal.LargeGlyph = Images.bookclock_32;
			this.bbi_journal.SuperTip = new SuperToolTip();
			this.bbi_journal.SuperTip.Items.AddTitle(StringRes.MOD_FUNC_TTT_JOURNAL);
			this.bbi_journal.SuperTip.Items.Add(StringRes.MOD_FUNC_TT_JOURNAL);
			this.bbi_journal.ItemClick += this.bbi_journal_ItemClick;
			ribbonPageGroup2.ItemLinks.Add(this.bbi_journal, true);
			// This item gets no ribbon link; it is reachable only from the contact context menu
			// built below.
			this.bbi_export_vcf = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_EXPORT_VCF);
			this.bbi_export_vcf.ItemClick += this.bbi_export_vcf_ItemClick;
			// As a drop-down button its main part exports PDF through bbi_export_ItemClick, while
			// the arrow opens the four-format export menu.
			this.bbi_export = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_EXPORT);
			this.bbi_export.ButtonStyle = BarButtonStyle.DropDown;
			this.bbi_export.DropDownControl = this.popupMenuExport;
			this.bbi_export.Glyph = Images.foldersave_16;
			this.bbi_export.LargeGlyph = Images.foldersave_32;
			this.bbi_export.SuperTip = new SuperToolTip();
			this.bbi_export.SuperTip.Items.AddTitle(StringRes.MOD_FUNC_TTT_EXPORT);
			this.bbi_export.SuperTip.Items.Add(StringRes.MOD_FUNC_TT_EXPORT);
			this.bbi_export.ItemClick += this.bbi_export_ItemClick;
			ribbonPageGroup2.ItemLinks.Add(this.bbi_export, true);
			RibbonPageGroup ribbonPageGroup3 = new RibbonPageGroup();
			ribbonPageGroup3.Text = StringRes.MOD_GROUP_SEARCH;
			this.ribbonPage.Groups.Add(ribbonPageGroup3);
			this.bbi_search = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_SEARCH);
			this.bbi_search.LargeGlyph = Images.zoom_32;
			this.bbi_search.SuperTip = new SuperToolTip();
			this.bbi_search.SuperTip.Items.AddTitle(StringRes.MOD_FUNC_TTT_SEARCH);
			this.bbi_search.SuperTip.Items.Add(StringRes.MOD_FUNC_TT_SEARCH);
			this.bbi_search.ItemClick += this.bbi_search_ItemClick;
			ribbonPageGroup3.ItemLinks.Add(this.bbi_search);
			RibbonPageGroup ribbonPageGroup4 = new RibbonPageGroup();
			ribbonPageGroup4.Text = StringRes.MOD_GROUP_COMM;
			this.ribbonPage.Groups.Add(ribbonPageGroup4);
			// The drop-down menu starts empty and is refilled by InitContactEdit with each
			// non-empty e-mail address of the focused contact.
			this.bbi_mail = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_MAIL);
			this.bbi_mail.ButtonStyle = BarButtonStyle.DropDown;
			this.bbi_mail.DropDownControl = this.popupMenuContactSendMail;
			this.bbi_mail.Glyph = Images.MAIL_BOX_16;
			this.bbi_mail.LargeGlyph = Images.MAIL_BOX_32;
			this.bbi_mail.SuperTip = new SuperToolTip();
			this.bbi_mail.SuperTip.Items.AddTitle(StringRes.MOD_FUNC_TTT_MAIL);
			this.bbi_mail.SuperTip.Items.Add(StringRes.MOD_FUNC_TT_MAIL);
			this.bbi_mail.ItemClick += this.bbi_mail_ItemClick;
			ribbonPageGroup4.ItemLinks.Add(this.bbi_mail);
			// The drop-down holds one entry per phone number, and the main part dials the number
			// InitContactEdit stores in this item's Tag.
			this.bbi_call = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_CALL);
			this.bbi_call.ButtonStyle = BarButtonStyle.DropDown;
			this.bbi_call.DropDownControl = this.popupMenuContactCall;
			this.bbi_call.Glyph = Images.TELEPHONE_16;
			this.bbi_call.LargeGlyph = Images.TELEPHONE_32;
			this.bbi_call.SuperTip = new SuperToolTip();
			this.bbi_call.SuperTip.Items.AddTitle(StringRes.MOD_FUNC_TTT_CALL);
			this.bbi_call.SuperTip.Items.Add(StringRes.MOD_FUNC_TT_CALL);
			this.bbi_call.ItemClick += this.bbi_call_ItemClick;
			ribbonPageGroup4.ItemLinks.Add(this.bbi_call);
			RibbonPageGroup ribbonPageGroup5 = new RibbonPageGroup();
			ribbonPageGroup5.Text = StringRes.MOD_GROUP_PRINT;
			this.ribbonPage.Groups.Add(ribbonPageGroup5);
			this.bbi_pageset = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_PAGESET);
			this.bbi_pageset.LargeGlyph = Images.printok_32;
			this.bbi_pageset.SuperTip = new SuperToolTip();
			this.bbi_pageset.SuperTip.Items.AddTitle(StringRes.MOD_FUNC_TTT_PAGESET);
			this.bbi_pageset.SuperTip.Items.Add(StringRes.MOD_FUNC_TT_PAGESET);
			this.bbi_pageset.ItemClick += this.bbi_pageset_ItemClick;
			ribbonPageGroup5.ItemLinks.Add(this.bbi_pageset);
			// The print variants created from here on have no ribbon group of their own; they
			// appear only inside popupMenuPrint.
			this.bbi_print_table = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_PRINT_TABLE);
			this.bbi_print_table.ItemClick += this.bbi_print_table_ItemClick;
			this.bbi_print_actual_view = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_PRINT_ACT_VIEW);
			this.bbi_print_actual_view.ItemClick += this.bbi_print_actualview_ItemClick;
			this.bbi_print_actualview_Selected = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_PRINT_ACT_VIEW_SEL);
			this.bbi_print_actualview_Selected.ItemClick += this.bbi_print_actualview_Selected_ItemClick;
			this.bbi_print_phonelist = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_PRINT_PHONELIST);
			this.bbi_print_phonelist.ItemClick += this.bbi_print_phonelist_ItemClick;
			this.bbi_print_emaillist = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_PRINT_EMAILLIST);
			this.bbi_print_emaillist.ItemClick += this.bbi_print_emaillist_ItemClick;
			this.bbi_print_phone_email = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_PRINT_PHONEMAIL);
			this.bbi_print_phone_email.ItemClick += this.bbi_print_phone_email_ItemClick;
			this.bbi_print_email = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_PRINT_EMAIL);
			this.bbi_print_email.ItemClick += this.bbi_print_email_ItemClick;
			this.bbi_print_card = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_PRINT_CARD);
			this.bbi_print_card.ItemClick += this.bbi_print_card_ItemClick;
			this.bbi_print_label_private = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_PRINT_LABEL_PRIVATE);
			this.bbi_print_label_private.ItemClick += this.bbi_print_label_private_ItemClick;
			this.bbi_print_label_business = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_PRINT_LABEL_BUSINESS);
			this.bbi_print_label_business.ItemClick += this.bbi_print_label_business_ItemClick;
			this.bbi_print = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_PRINT);
			this.bbi_print.ButtonStyle = BarButtonStyle.DropDown;
			this.bbi_print.DropDownControl = this.popupMenuPrint;
			this.bbi_print.LargeGlyph = Images.PRINTER_32;
			this.bbi_print.SuperTip = new SuperToolTip();
			this.bbi_print.SuperTip.Items.AddTitle(StringRes.MOD_FUNC_TTT_PRINT);
			this.bbi_print.SuperTip.Items.Add(StringRes.MOD_FUNC_TT_PRINT);
			this.bbi_print.ItemClick += this.bbi_print_ItemClick;
			ribbonPageGroup5.ItemLinks.Add(this.bbi_print);
			RibbonPageGroup ribbonPageGroup6 = new RibbonPageGroup();
			ribbonPageGroup6.Text = StringRes.MOD_GROUP_CLIPBOARD;
			this.ribbonPage.Groups.Add(ribbonPageGroup6);
			this.bbi_cut = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_CUT);
			this.bbi_cut.LargeGlyph = Images.scissors_32;
			this.bbi_cut.SuperTip = new SuperToolTip();
			this.bbi_cut.SuperTip.Items.AddTitle(StringRes.MOD_FUNC_TTT_CUT);
			this.bbi_cut.SuperTip.Items.Add(StringRes.MOD_FUNC_TT_CUT);
			this.bbi_cut.ItemClick += this.bbi_cut_ItemClick;
			ribbonPageGroup6.ItemLinks.Add(this.bbi_cut);
			this.bbi_copy = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_COPY);
			this.bbi_copy.LargeGlyph = Images.NOTEPAD_32;
			this.bbi_copy.SuperTip = new SuperToolTip();
			this.bbi_copy.SuperTip.Items.AddTitle(StringRes.MOD_FUNC_TTT_COPY);
			this.bbi_copy.SuperTip.Items.Add(StringRes.MOD_FUNC_TT_COPY);
			this.bbi_copy.ItemClick += this.bbi_copy_ItemClick;
			ribbonPageGroup6.ItemLinks.Add(this.bbi_copy);
			this.bbi_paste = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_PASTE);
			this.bbi_paste.LargeGlyph = Images.PASTE_32;
			this.bbi_paste.SuperTip = new SuperToolTip();
			this.bbi_paste.SuperTip.Items.AddTitle(StringRes.MOD_FUNC_TTT_PASTE);
			this.bbi_paste.SuperTip.Items.Add(StringRes.MOD_FUNC_TT_PASTE);
			this.bbi_paste.ItemClick += this.bbi_paste_ItemClick;
			ribbonPageGroup6.ItemLinks.Add(this.bbi_paste);
			this.bbi_export_pdf = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_EXPORT_PDF);
			this.bbi_export_pdf.ItemClick += this.bbi_export_pdf_ItemClick;
			this.bbi_export_rtf = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_EXPORT_RTF);
			this.bbi_export_rtf.ItemClick += this.bbi_export_rtf_ItemClick;
			this.bbi_export_html = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_EXPORT_HTML);
			this.bbi_export_html.ItemClick += this.bbi_export_html_ItemClick;
			this.bbi_export_xls = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_EXPORT_XLS);
			this.bbi_export_xls.ItemClick += this.bbi_export_xls_ItemClick;
			// The array order is the order of the print menu entries.
			this.popupMenuPrint.AddItems(new BarItem[]
			{
				this.bbi_print_actual_view,
				this.bbi_print_actualview_Selected,
				this.bbi_print_table,
				this.bbi_print_phonelist,
				this.bbi_print_emaillist,
				this.bbi_print_phone_email,
				this.bbi_print_card,
				this.bbi_print_label_private,
				this.bbi_print_label_business
			});
			// The context menu shown on right-click reuses the ribbon's items, so their handlers
			// and enabled state are shared.
			this.popupMenuContact.ItemLinks.Add(this.bbi_new);
			this.popupMenuContact.ItemLinks.Add(this.bbi_edit);
			this.popupMenuContact.ItemLinks.Add(this.bbi_delete);
			this.popupMenuContact.ItemLinks.Add(this.bbi_journal, true);
			this.popupMenuContact.ItemLinks.Add(this.bbi_print);
			this.popupMenuContact.ItemLinks.Add(this.bbi_export_vcf);
			this.popupMenuContact.ItemLinks.Add(this.bbi_mail, true);
			this.popupMenuContact.ItemLinks.Add(this.bbi_call);
			this.popupMenuExport.ItemLinks.Add(this.bbi_export_pdf);
			this.popupMenuExport.ItemLinks.Add(this.bbi_export_rtf);
			this.popupMenuExport.ItemLinks.Add(this.bbi_export_html);
			this.popupMenuExport.ItemLinks.Add(this.bbi_export_xls);
			// The add-to-folder submenu is filled once, from the folders App returns at this
			// moment; folders that appear later get no entry until the module is built again.
			PopupMenu popupMenu = new PopupMenu(this.ribbonPage.Ribbon.Manager);
			popupMenu.MenuCaption = StringRes.MOD_FUNC_ADD_TO_FOLDER;
			popupMenu.ShowCaption = true;
			foreach (Folder folder in App.Instance.GetPopupFolders(typeof(ContactFolder), App.AccessRightTypes.Read, App.AccessRightTypes.Create))
			{
				BarButtonItem barButtonItem = new BarButtonItem(this.ribbonPage.Ribbon.Manager, folder.ResourceDisplayName);
				barButtonItem.ItemClick += this.bbi_copy_folder_ItemClick;
				// The target folder travels in Tag and is read back and re-checked in
				// bbi_copy_folder_ItemClick.
				barButtonItem.Tag = folder;
				popupMenu.ItemLinks.Add(barButtonItem);
			}
			BarButtonItem barButtonItem2 = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_ADD_TO);
			barButtonItem2.DropDownControl = popupMenu;
			barButtonItem2.ButtonStyle = BarButtonStyle.DropDown;
			this.popupMenuContact.ItemLinks.Add(barButtonItem2, true);
			PopupMenu popupMenu2 = new PopupMenu(this.ribbonPage.Ribbon.Manager);
			popupMenu2.MenuCaption = StringRes.MOD_FUNC_REM_FROM_FOLDER;
			popupMenu2.ShowCaption = true;
			// The remove-from-folder submenu is filled the same way, from the folders App lists
			// for the delete right.
			foreach (Folder folder2 in App.Instance.GetPopupFolders(typeof(ContactFolder), App.AccessRightTypes.Delete, App.AccessRightTypes.Delete))
			{
				BarButtonItem barButtonItem3 = new BarButtonItem(this.ribbonPage.Ribbon.Manager, folder2.ResourceDisplayName);
				barButtonItem3.ItemClick += this.bbi_move_folder_ItemClick;
				barButtonItem3.Tag = folder2;
				popupMenu2.ItemLinks.Add(barButtonItem3);
			}
			BarButtonItem barButtonItem4 = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_REM_FROM);
			barButtonItem4.DropDownControl = popupMenu2;
			barButtonItem4.ButtonStyle = BarButtonStyle.DropDown;
			this.popupMenuContact.ItemLinks.Add(barButtonItem4);
			// Link 0 of the category menu is the fixed remove-all entry;
			// popupMenuCategories_BeforePopup rebuilds every link after it on each opening.
			this.popupMenuCategories = new PopupMenu(this.ribbonPage.Ribbon.Manager);
			this.popupMenuCategories.BeforePopup += this.popupMenuCategories_BeforePopup;
			BarButtonItem barButtonItem5 = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_CAT_REMALL);
			barButtonItem5.ItemClick += this.bbi_removeAllCats_ItemClick;
			this.popupMenuCategories.ItemLinks.Add(barButtonItem5);
			this.bbi_categorize = new BarButtonItem(this.ribbonPage.Ribbon.Manager, StringRes.MOD_FUNC_CATEGORIZE);
			this.bbi_categorize.DropDownControl = this.popupMenuCategories;
			this.bbi_categorize.ButtonStyle = BarButtonStyle.DropDown;
			this.bbi_categorize.Glyph = Images.email_categorize_16;
			this.popupMenuContact.ItemLinks.Add(this.bbi_categorize);
			// The stored grouping enum is cast to the radio index; the assignment raises
			// SelectedIndexChanged, which writes the same value back to the config.
			this.radioGroupContactGropuping.SelectedIndex = (int)this.userLocalConfig.ContactGrouping;
			// Split tries the WPF view; Cards, Table and any other value use the grid view.
			switch (this.userLocalConfig.ContactViewMode)
			{
			case UserLocalConfig.ContactViewModes.Split:
				this.TryShowContactSplitView();
				return;
			default:
				this.ShowContactGridView();
				return;
			}
		}

		/// <summary>
		/// Where the split view's WPF parts cannot be loaded (Mono has no PresentationFramework),
		/// the view mode falls back to Table, which shows the grid view; returns whether the split
		/// view is shown.
		/// </summary>
		private bool TryShowContactSplitView()
		{
			// Only type-load and missing-file errors count as a missing split view; any other
			// exception from ShowContactSplitView reaches the caller.
			try
			{
				this.ShowContactSplitView();
				return true;
			}
			catch (Exception ex) when (ex is TypeLoadException || ex is FileNotFoundException)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
				this.userLocalConfig.ContactViewMode = UserLocalConfig.ContactViewModes.Table;
				return false;
			}
		}

		/// <summary>
		/// NoInlining makes the JIT compile this method on its own, so a failure to load
		/// WpfSplitViewWrapper surfaces at the call inside TryShowContactSplitView's try rather
		/// than while compiling the caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowContactSplitView()
		{
			// Hides the top bar, the letter column and the grouping radio, saves the outgoing
			// view's layout, creates the split view once, puts it into the container unless it is
			// already there, and then reloads data.
			base.SuspendLayout();
			this.panelTop.Visible = false;
			this.panelLeft.Visible = false;
			this.radioGroupContactGropuping.Visible = false;
			if (this.currentView != null)
			{
				// The outgoing view saves its layout before it leaves the container; when the
				// split view is already current, it saves its own layout and stays.
				this.currentView.SaveLayout(this.pathToUserSettingsDir);
			}
			// The view is created and subscribed at most once, so switching back and forth never
			// attaches the four handlers twice.
			if (this.splitView == null)
			{
				this.splitView = new WpfSplitViewWrapper(this.userLocalConfig);
				this.splitView.InitializeView(this.pathToUserSettingsDir, this.ribbonPage);
				this.splitView.Dock = DockStyle.Fill;
				this.splitView.EditContactDialog += this.currentView_EditContactDialog;
				this.splitView.SelectionChanged += this.currentView_SelectionChanged;
				this.splitView.MouseRightClicked += this.currentView_MouseRightClicked;
				this.splitView.CategoryPopupRequested += this.currentView_CategoryPopupRequested;
			}
			// In split view Edit is a toggle whose Down state shows edit mode, which
			// EditContactInSplitView turns on and off.
			this.bbi_edit.ButtonStyle = BarButtonStyle.Check;
			// The view is swapped only when the container does not already hold a split view;
			// Clear detaches the grid view, but the gridView field keeps it for reuse.
			if (this.panel_view_container.Controls.Count <= 0 ||!(this.panel_view_container.Controls[0] is WpfSplitViewWrapper))
			{
				this.panel_view_container.Controls.Clear();
				this.currentView = this.splitView;
				this.panel_view_container.Controls.Add(this.splitView);
				// Unlike the grid branch, the split view reloads its saved layout every time it is
				// swapped in.
				this.currentView.LoadLayout(this.pathToUserSettingsDir);
			}
			base.ResumeLayout();
			// Data is loaded after ResumeLayout, into whichever view is now current.
			this.LoadData();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowContactGridView()
		{
			// Serves both Cards and Table mode; the two differ here only in whether the grouping
			// radio is visible.
			base.SuspendLayout();
			this.panelTop.Visible = true;
			this.panelLeft.Visible = true;
			if (this.userLocalConfig.ContactViewMode == UserLocalConfig.ContactViewModes.Table)
			{
				this.radioGroupContactGropuping.Visible = true;
			}
			else
			{
				this.radioGroupContactGropuping.Visible = false;
			}
			if (this.currentView != null)
			{
				this.currentView.SaveLayout(this.pathToUserSettingsDir);
			}
			if (this.gridView == null)
			{
				this.gridView = new ContactGridView();
				this.gridView.InitializeView(this.pathToUserSettingsDir, this.ribbonPage);
				this.gridView.Dock = DockStyle.Fill;
				this.gridView.EditContactDialog += this.currentView_EditContactDialog;
				this.gridView.SelectionChanged += this.currentView_SelectionChanged;
				this.gridView.MouseRightClicked += this.currentView_MouseRightClicked;
				this.gridView.CategoryPopupRequested += this.currentView_CategoryPopupRequested;
			}
			// Edit becomes a plain button again; bbi_edit_ItemClick also clears its Down state
			// after each grid-mode click.
			this.bbi_edit.ButtonStyle = BarButtonStyle.Default;
			// The view is swapped only when the container's first control is not already the grid
			// view, so repeated calls reuse the one instance.
			if (this.panel_view_container.Controls.Count <= 0 || !(this.panel_view_container.Controls[0] is ContactGridView))
			{
				this.panel_view_container.Controls.Clear();
				this.currentView = this.gridView;
				this.panel_view_container.Controls.Add(this.gridView);
			}
			base.ResumeLayout();
			this.LoadData();
		}

		/// <summary>
		/// Only the split view tracks unsaved edits, so while no split view exists the answer is
		/// false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool HasUnsavedChanges()
		{
			if (this.splitView != null && this.SplitViewContactDirty())
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool SplitViewContactDirty()
		{
			return ((WpfSplitViewWrapper)this.splitView).ContactDirty;
		}

		/// <summary>
		/// Edit requests from either view go to the host unchanged, with the view, not the module,
		/// as sender.
		/// </summary>
		private void currentView_EditContactDialog(object sender, ContactEventArgs e)
		{
			if (this.EditContactDialog != null)
			{
				this.EditContactDialog(sender, e);
			}
		}

		private void currentView_SelectionChanged(object sender, EventArgs e)
		{
			this.InitContactEdit();
		}

		/// <summary>
		/// The context menu appears only if something is selected; button states are refreshed
		/// first so the menu shows the right enabled items.
		/// </summary>
		private void currentView_MouseRightClicked(object sender, EventArgs e)
		{
			this.InitContactEdit();
			if (this.SelectedContacts.Count > 0)
			{
				// A short-lived worker thread opens the popup, so this handler returns first; the
				// worker waits briefly and then marshals back to the UI thread.
				Thread thread = new Thread(new ThreadStart(this.OpenContactPopupDelayed));
				thread.Start();
			}
		}

		/// <summary>
		/// Opening the menu fires BeforePopup, which rebuilds the check marks for the current
		/// selection.
		/// </summary>
		private void currentView_CategoryPopupRequested(object sender, EventArgs e)
		{
			this.popupMenuCategories.ShowPopup(Cursor.Position);
		}

		public void InitializeCustomFields()
		{
			this.currentView.InitializeCustomFields();
		}

		/// <summary>
		/// Null entries are skipped, and for shipping labels each contact's label is set before the
		/// contact is added. The result is null, not an empty list, when nothing is usable, so
		/// callers test for null and skip the preview. Example: a selection of three with one null
		/// entry gives a list of two.
		/// </summary>
		private BindingList<FolderContactItem> GetSelectedContactsAsBindingList(bool isShippingLabel, bool isPrivateShippingLabel, CultureInfo culture)
		{
			BindingList<FolderContactItem> bindingList = new BindingList<FolderContactItem>();
			foreach (FolderContactItem folderContactItem in this.SelectedContacts)
			{
				if (folderContactItem != null)
				{
					if (isShippingLabel)
					{
						// The label is set on the contact objects themselves, which go into the
						// list as they are; the culture comes from the app's config.
						folderContactItem.SetShippingLabel(isPrivateShippingLabel, App.Instance.UserLocalConfig.CurrentCulture, true);
					}
					bindingList.Add(folderContactItem);
				}
			}
			if (bindingList.Count <= 0)
			{
				return null;
			}
			return bindingList;
		}

		/// <summary>
		/// Both shipping-label print handlers use this landscape Monarch-envelope setup with a
		/// fixed left and top margin.
		/// </summary>
		private static void SetShippingLabelPaperFormat(ReportShippingLabel report)
		{
            report.PaperKind = PaperKind.MonarchEnvelope;
            report.Margins.Left = 200;
            report.Margins.Top = 150;
            report.Landscape = true;
		}

		/// <summary>
		/// The worker thread runs this first: it sleeps 10 ms, sees InvokeRequired and re-enters
		/// the same method on the UI thread through Invoke. There the 10 ms sleep runs again,
		/// InvokeRequired is false, and the popup opens at the cursor. Exceptions, for example from
		/// a disposed control, are logged so the worker thread does not fail.
		/// </summary>
		private void OpenContactPopupDelayed()
		{
			try
			{
				Thread.Sleep(10);
				if (base.InvokeRequired)
				{
					VoidDelegate method = new VoidDelegate(this.OpenContactPopupDelayed);
					base.Invoke(method);
				}
				else
				{
					this.popupMenuContact.ShowPopup(Cursor.Position);
				}
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
			}
		}

		/// <summary>
		/// Preselects the filter that matches the requested extension and then overwrites the ref
		/// extension with the filter the user chose. Clicking PDF and then picking Excel in the
		/// dialog therefore exports .xls. The result is null when the dialog is cancelled. An
		/// extension outside the four leaves the previous FilterIndex in place.
		/// </summary>
		private string GetExportPath(ref string extension)
        {
            // The dialog is created once and reused, so later exports reopen it with the last file
            // name it held.
            if (dlg_Export == null)
            {
                dlg_Export = new SaveFileDialog();
                dlg_Export.AddExtension = true;
                dlg_Export.CheckPathExists = true;
                // The filter order fixes FilterIndex 1 to 4, and both if-chains below depend on
                // it; reordering the filters means updating both.
                dlg_Export.Filter = "PDF (*.pdf)|*.pdf|RTF (*.rtf)|*.rtf|HTML (*.html)|*.html|Excel (*.xls)|*.xls";
            }
            if (extension == ".pdf")
            {
                dlg_Export.FilterIndex = 1;
            }
            else if (extension == ".rtf")
            {
                dlg_Export.FilterIndex = 2;
            }
            else if (extension == ".html")
            {
                dlg_Export.FilterIndex = 3;
            }
            else if (extension == ".xls")
            {
                dlg_Export.FilterIndex = 4;
            }
            dlg_Export.DefaultExt = extension;
            if (dlg_Export.ShowDialog() == DialogResult.OK)
            {
                if (dlg_Export.FilterIndex == 1)
                {
                    extension = ".pdf";
                }
                else if (dlg_Export.FilterIndex == 2)
                {
                    extension = ".rtf";
                }
                else if (dlg_Export.FilterIndex == 3)
                {
                    extension = ".html";
                }
                else if (dlg_Export.FilterIndex == 4)
                {
                    extension = ".xls";
                }
                return dlg_Export.FileName;
            }
            return null;
		}

		/// <summary>
		/// Exports come only from the grid view: a Split mode is first switched to Table, and if no
		/// grid view exists at that point nothing is exported.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DoExport(string extension)
		{
			if (this.userLocalConfig.ContactViewMode == UserLocalConfig.ContactViewModes.Split)
			{
				this.userLocalConfig.ContactViewMode = UserLocalConfig.ContactViewModes.Table;
			}
			if (this.gridView != null)
			{
				string exportPath = this.GetExportPath(ref extension);
				if (exportPath != null)
				{
					((ContactGridView)this.gridView).DoExport(exportPath, extension);
				}
			}
		}

		/// <summary>
		/// Split view creates the contact inline; otherwise the host gets a ContactEventArgs with a
		/// null contact, which marks a new contact.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void newContact_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (this.userLocalConfig.ContactViewMode == UserLocalConfig.ContactViewModes.Split)
			{
				this.NewContactInSplitView();
				return;
			}
			if (this.CreateContactDialog != null)
			{
				this.CreateContactDialog(this, new ContactEventArgs(null));
			}
		}

		/// <summary>
		/// The split branches stand in their own methods, so a method that takes the grid branch
		/// never names the WPF wrapper type (Mono cannot load it).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void NewContactInSplitView()
		{
			// Pending edits are settled first: Yes with valid data saves and returns to read-only,
			// Yes with invalid data aborts and leaves the edit open, and No discards the changes.
			// Only then is a new contact started.
			if (((WpfSplitViewWrapper)this.splitView).IsInEditMode)
			{
				if (DevExpress.XtraEditors.XtraMessageBox.Show(Strings.SAVE_CHANGES, Strings.SAVE_CHANGESH, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					if (((WpfSplitViewWrapper)this.splitView).ValidateBeforeSave())
					{
						((WpfSplitViewWrapper)this.splitView).SaveChanges();
						((WpfSplitViewWrapper)this.splitView).SetInReadOnlyMode();
					}
					else
					{
						return;
					}
				}
				else
				{
					((WpfSplitViewWrapper)this.splitView).CancelChanges();
				}
			}
			((WpfSplitViewWrapper)this.splitView).CreateNewContact();
		}

		/// <summary>
		/// Does nothing without a focused contact; in split view it toggles edit mode, in grid view
		/// it asks the host for an edit dialog.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void bbi_edit_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (this.FocusedContact == null)
			{
				return;
			}
			if (this.userLocalConfig.ContactViewMode == UserLocalConfig.ContactViewModes.Split)
			{
				this.EditContactInSplitView();
				return;
			}
			else
			{
				if (this.EditContactDialog != null)
				{
					this.EditContactDialog(this, new ContactEventArgs(this.FocusedContact));
				}
				// Clears any pressed state so the button does not stay down in grid mode.
				this.bbi_edit.Down = false;
				return;
			}
		}

		/// <summary>
		/// Works as a toggle. Leaving edit mode asks whether to save; a failed validation after Yes
		/// returns at once and keeps the edit open, and every other path ends read-only. Outside
		/// edit mode the click enters edit mode.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void EditContactInSplitView()
		{
			if (((WpfSplitViewWrapper)this.splitView).IsInEditMode)
			{
				if (DevExpress.XtraEditors.XtraMessageBox.Show(Strings.SAVE_CHANGES, Strings.SAVE_CHANGESH, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					if (((WpfSplitViewWrapper)this.splitView).ValidateBeforeSave())
					{
						((WpfSplitViewWrapper)this.splitView).SaveChanges();
						((WpfSplitViewWrapper)this.splitView).SetInReadOnlyMode();
					}
					else
					{
						return;
					}
				}
				else
				{
					((WpfSplitViewWrapper)this.splitView).CancelChanges();
				}
				((WpfSplitViewWrapper)this.splitView).SetInReadOnlyMode();
				return;
			}
			((WpfSplitViewWrapper)this.splitView).SetInEditMode();
		}

		/// <summary>
		/// Deletion is left entirely to the current view.
		/// </summary>
		private void bbi_delete_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.currentView.DeleteSelectedContacts();
		}

        /// <summary>
        /// The three mode buttons only write the config; the switch itself and the Down states come
        /// from userLocalConfig_PropertyChanged.
        /// </summary>
        private void cards_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.userLocalConfig.ContactViewMode = UserLocalConfig.ContactViewModes.Cards;
		}

		private void table_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.userLocalConfig.ContactViewMode = UserLocalConfig.ContactViewModes.Table;
		}

		private void bbi_split_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.userLocalConfig.ContactViewMode = UserLocalConfig.ContactViewModes.Split;
		}

		/// <summary>
		/// Acts only on the grid view and does nothing before one exists.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void bbi_collapse_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (this.gridView != null)
			{
				((ContactGridView)this.gridView).CollapseExpandAll();
			}
		}

		/// <summary>
		/// Unlike Edit, this does not check for a focused contact, so the host may receive a null
		/// contact.
		/// </summary>
		private void bbi_journal_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (this.OpenJournalDialog != null)
			{
				this.OpenJournalDialog(this, new ContactEventArgs(this.FocusedContact));
			}
		}

		/// <summary>
		/// The main export button starts with PDF preselected; the dialog can still change the
		/// format.
		/// </summary>
		private void bbi_export_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.DoExport(".pdf");
		}

		private void bbi_export_pdf_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.DoExport(".pdf");
		}

		private void bbi_export_rtf_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.DoExport(".rtf");
		}

		private void bbi_export_html_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.DoExport(".html");
		}

		private void bbi_export_xls_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.DoExport(".xls");
		}

		private void bbi_search_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (this.OpenSearchDialog != null)
			{
				this.OpenSearchDialog(this, new ContactEventArgs(null));
			}
		}

		/// <summary>
		/// Two entry paths. The ribbon button joins the first address of every selected contact
		/// with "; ", and the names of contacts without one go to a warning list. An entry of the
		/// mail drop-down uses its caption, a single address. Example: A has a@x, B has none, C has
		/// c@x, giving "a@x; c@x" and a warning for B. Without any address nothing happens, and
		/// both paths need a non-empty selection.
		/// </summary>
		private void bbi_mail_ItemClick(object sender, ItemClickEventArgs e)
		{
			try
			{
				if (this.SelectedContacts.Count != 0)
				{
					string text = null;
					List<string> list = new List<string>();
					if (e.Item == this.bbi_mail)
					{
						foreach (FolderContactItem folderContactItem in this.SelectedContacts)
						{
							if (string.IsNullOrEmpty(folderContactItem.Email1Address))
							{
								list.Add(folderContactItem.Fullname);
							}
							else
							{
								// Each address gets a trailing "; ", and the last one is cut off
								// below.
								text = text + folderContactItem.Email1Address + "; ";
							}
						}
						if (text != null && text.EndsWith("; "))
						{
							text = text.Substring(0, text.Length - 2);
						}
					}
					else
					{
						text = e.Item.Caption;
					}
					if (!string.IsNullOrEmpty(text))
					{
						bool flag = true;
						if (list.Count > 0)
						{
							string text2 = "";
							// The warning lists at most 11 names: the check comes after each
							// append and breaks once the count exceeds 10, then adds "...".
							int num = 0;
							foreach (string str in list)
							{
								text2 = text2 + str + "\r\n";
								num++;
								if (num > 10)
								{
									text2 += "...\r\n";
									break;
								}
							}
							if (XtraMessageBox.Show(string.Format(Strings.MSG_EMPTY_RECEIVERS, text2), "Gartarel Mail", MessageBoxButtons.YesNo) != DialogResult.Yes)
							{
								flag = false;
							}
						}
						if (flag)
						{
							if (this.SendEmailClicked != null)
							{
								this.SendEmailClicked(this, new StringDataEventArgs(text));
							}
							else
							{
								// Without a host handler the address string goes to the shell as a
								// mailto link.
								Process.Start("mailto:" + text);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine(ex.Message, Tracer.MessageTypes.Error, "Error while sending email.");
			}
		}

		/// <summary>
		/// The number comes from the clicked item's Tag: a drop-down entry holds its own number,
		/// and the main button holds the one InitContactEdit stored. string.Concat turns a null Tag
		/// into an empty string.
		/// </summary>
		private void bbi_call_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (this.FocusedContact == null)
			{
				return;
			}
			// The call goes out only when SkypeProxy.ConectTimeout returns true; otherwise an
			// error box appears.
			if (SkypeProxy.Instance.ConectTimeout())
			{
				SkypeProxy.Instance.Call(string.Concat(e.Item.Tag));
				return;
			}
			DevExpress.XtraEditors.XtraMessageBox.Show(Strings.ERROR_SKYPE_ACCESS, "Gartarel - Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}

		/// <summary>
		/// Any exception from the manual run is logged rather than shown.
		/// </summary>
		private void bbi_xing_ItemClick(object sender, ItemClickEventArgs e)
		{
			try
			{
				XingController.Instance.RunManually();
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
			}
		}

		private void bbi_pageset_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (this.OpenPageSetupDialog != null)
			{
				this.OpenPageSetupDialog(this, new EventArgs());
			}
		}

		/// <summary>
		/// The print button's own click does nothing; its actions live in the drop-down
		/// popupMenuPrint.
		/// </summary>
		private void bbi_print_ItemClick(object sender, ItemClickEventArgs e)
		{
		}

		/// <summary>
		/// Prints the grid as it is now shown, as an A4 landscape preview, after an optional
		/// notice. It casts gridView to ContactGridView, so a grid view must exist.
		/// PrintSelectedRowsOnly is a setting kept on the grid, so this handler and the
		/// selected-rows one each set it before every print.
		/// </summary>
		private void bbi_print_actualview_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (!App.Instance.GetUserLocalConfig().DontShowMsg_PrintActView)
			{
				new FirstViewNotes().ShowDialog();
			}
			((GridView)((ContactGridView)this.gridView).ActGrid.MainView).OptionsPrint.PrintSelectedRowsOnly = false;
			PrintableComponentLink printableComponentLink = new PrintableComponentLink(new PrintingSystem());
			printableComponentLink.Landscape = true;
			printableComponentLink.PaperKind = PaperKind.A4;
			printableComponentLink.Component = (IPrintable)((ContactGridView)this.gridView).ActGrid;
			printableComponentLink.ShowPreviewDialog();
		}

		private void bbi_print_actualview_Selected_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (!App.Instance.GetUserLocalConfig().DontShowMsg_PrintActView)
			{
				new FirstViewNotes().ShowDialog();
			}
			((GridView)((ContactGridView)this.gridView).ActGrid.MainView).OptionsPrint.PrintSelectedRowsOnly = true;
			PrintableComponentLink printableComponentLink = new PrintableComponentLink(new PrintingSystem());
			printableComponentLink.Landscape = true;
			printableComponentLink.PaperKind = PaperKind.A4;
			printableComponentLink.Component = (IPrintable)((ContactGridView)this.gridView).ActGrid;
			printableComponentLink.ShowPreviewDialog();
		}

		/// <summary>
		/// A detail report over the non-null selected contacts; with nothing usable no preview
		/// opens.
		/// </summary>
		private void bbi_print_card_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.ShowMultiPrintMessage();
			ContactReportDetail contactReportDetail = new ContactReportDetail();
			BindingList<FolderContactItem> dataSource = new BindingList<FolderContactItem>();
			dataSource = this.GetSelectedContactsAsBindingList(false, false, App.Instance.UserLocalConfig.CurrentCulture);
			if (dataSource != null)
			{
				contactReportDetail.DataSource = dataSource;
				new ReportPrintTool(contactReportDetail).ShowPreview();
			}
		}

		/// <summary>
		/// The notice appears only in Split mode until the user ticks don't-show-again; the
		/// checkbox result is stored each time the box is shown.
		/// </summary>
		private void ShowMultiPrintMessage()
		{
			if (this.userLocalConfig.ContactViewMode == UserLocalConfig.ContactViewModes.Split && !this.userLocalConfig.DontShowMsg_MultiContactPrint)
			{
				using (InfoMessageBox infoMessageBox = new InfoMessageBox())
				{
					infoMessageBox.InfoHead = StringRes.MSG_MULTIPRINT_HEAD;
					infoMessageBox.InfoText = StringRes.MSG_MULTIPRINT_TEXT;
					infoMessageBox.ShowDialog(this);
					this.userLocalConfig.DontShowMsg_MultiContactPrint = infoMessageBox.DontShowAgain;
				}
			}
		}

		/// <summary>
		/// The selection is sorted in place by full name, using the culture-aware string CompareTo,
		/// before it becomes the phone-book report's data.
		/// </summary>
		private void bbi_print_phone_email_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.ShowMultiPrintMessage();
			List<FolderContactItem> list = this.SelectedContacts;
			list.Sort((FolderContactItem c1, FolderContactItem c2) => c1.Fullname.CompareTo(c2.Fullname));
			ContactReportPhoneBook contactReportPhoneBook = new ContactReportPhoneBook();
			if (list != null)
			{
				contactReportPhoneBook.DataSource = list;
				new ReportPrintTool(contactReportPhoneBook).ShowPreview();
			}
		}

		private void bbi_print_emaillist_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.ShowMultiPrintMessage();
			List<FolderContactItem> list = this.SelectedContacts;
			list.Sort((FolderContactItem c1, FolderContactItem c2) => c1.Fullname.CompareTo(c2.Fullname));
			ContactReportEmailList contactReportEmailList = new ContactReportEmailList();
			if (list != null)
			{
				contactReportEmailList.DataSource = list;
				new ReportPrintTool(contactReportEmailList).ShowPreview();
			}
		}

		private void bbi_print_phonelist_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.ShowMultiPrintMessage();
			List<FolderContactItem> list = this.SelectedContacts;
			list.Sort((FolderContactItem c1, FolderContactItem c2) => c1.Fullname.CompareTo(c2.Fullname));
			ContactReportPhoneNumberList contactReportPhoneNumberList = new ContactReportPhoneNumberList();
			if (list != null)
			{
				contactReportPhoneNumberList.DataSource = list;
				new ReportPrintTool(contactReportPhoneNumberList).ShowPreview();
			}
		}

		/// <summary>
		/// Feeds ContactReportPhoneList with the selection after setting each contact's business
		/// shipping label, since the private flag is false.
		/// </summary>
		private void bbi_print_email_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.ShowMultiPrintMessage();
			ContactReportPhoneList contactReportPhoneList = new ContactReportPhoneList();
			BindingList<FolderContactItem> dataSource = new BindingList<FolderContactItem>();
			dataSource = this.GetSelectedContactsAsBindingList(true, false, App.Instance.UserLocalConfig.CurrentCulture);
			if (dataSource != null)
			{
				contactReportPhoneList.DataSource = dataSource;
				new ReportPrintTool(contactReportPhoneList).ShowPreview();
			}
		}

		/// <summary>
		/// This handler feeds the sorted selection to ContactReportCards.
		/// </summary>
		private void bbi_print_table_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.ShowMultiPrintMessage();
			List<FolderContactItem> list = this.SelectedContacts;
			list.Sort((FolderContactItem c1, FolderContactItem c2) => c1.Fullname.CompareTo(c2.Fullname));
			ContactReportCards contactReportCards = new ContactReportCards();
			if (list != null)
			{
				contactReportCards.DataSource = list;
				new ReportPrintTool(contactReportCards).ShowPreview();
			}
		}

		/// <summary>
		/// The business label is chosen by the false private flag; the private handler below
		/// differs only in passing true.
		/// </summary>
		private void bbi_print_label_business_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.ShowMultiPrintMessage();
			ReportShippingLabel reportShippingLabel = new ReportShippingLabel();
			BindingList<FolderContactItem> dataSource = new BindingList<FolderContactItem>();
			dataSource = this.GetSelectedContactsAsBindingList(true, false, App.Instance.UserLocalConfig.CurrentCulture);
			if (dataSource != null)
			{
				reportShippingLabel.DataSource = dataSource;
				ModuleContacts.SetShippingLabelPaperFormat(reportShippingLabel);
				new ReportPrintTool(reportShippingLabel).ShowPreview();
			}
		}

		private void bbi_print_label_private_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.ShowMultiPrintMessage();
			ReportShippingLabel reportShippingLabel = new ReportShippingLabel();
			BindingList<FolderContactItem> dataSource = new BindingList<FolderContactItem>();
			dataSource = this.GetSelectedContactsAsBindingList(true, true, App.Instance.UserLocalConfig.CurrentCulture);
			if (dataSource != null)
			{
				reportShippingLabel.DataSource = dataSource;
				ModuleContacts.SetShippingLabelPaperFormat(reportShippingLabel);
				new ReportPrintTool(reportShippingLabel).ShowPreview();
			}
		}

		/// <summary>
		/// The clipboard buttons only raise events; the actual clipboard work belongs to the host.
		/// </summary>
		private void bbi_paste_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (this.Paste != null)
			{
				this.Paste(this, new EventArgs());
			}
		}

		private void bbi_copy_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (this.Copy != null)
			{
				this.Copy(this, new EventArgs());
			}
		}

		private void bbi_cut_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (this.Cut != null)
			{
				this.Cut(this, new EventArgs());
			}
		}

		/// <summary>
		/// Writes the focused contact's vCard text, with no other selected contacts, to a file the
		/// user picks. The name is suggested as last name, comma, first name plus ".vcf", e.g.
		/// "L,F.vcf". FileMode.Create overwrites an existing file.
		/// </summary>
		private void bbi_export_vcf_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (this.FocusedContact != null)
			{
				FolderContactItem focusedContact = this.FocusedContact;
				string text = focusedContact.ToVCardString();
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.FileName = focusedContact.Lastname + "," + focusedContact.Firstname + ".vcf";
				if (saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					FileStream fileStream = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write);
					StreamWriter streamWriter = new StreamWriter(fileStream);
					streamWriter.Write(text);
					streamWriter.Close();
					fileStream.Close();
				}
			}
		}

		/// <summary>
		/// The folder and its create right are checked again at click time; then each selected
		/// contact is added through App.
		/// </summary>
		private void bbi_copy_folder_ItemClick(object sender, ItemClickEventArgs e)
		{
			ContactFolder contactFolder = e.Item.Tag as ContactFolder;
			if (contactFolder == null || !contactFolder.CanCreateContent)
			{
				return;
			}
			using (List<FolderContactItem>.Enumerator enumerator = this.SelectedContacts.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					FolderContactItem contact = enumerator.Current;
					App.Instance.AddContactToFolder(contact, contactFolder);
				}
			}
		}

		/// <summary>
		/// A contact that belongs to exactly one folder is skipped, so removal never takes a
		/// contact out of its last folder. Example: a contact in X and Y removed from X leaves X,
		/// but a contact only in X stays.
		/// </summary>
		private void bbi_move_folder_ItemClick(object sender, ItemClickEventArgs e)
		{
			ContactFolder contactFolder = e.Item.Tag as ContactFolder;
			if (contactFolder == null || !contactFolder.CanRemoveContent)
			{
				return;
			}
			using (List<FolderContactItem>.Enumerator enumerator = this.SelectedContacts.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					FolderContactItem contact = enumerator.Current;
					if (contact.GetFolders().Count<ContactFolder>() != 1)
					{
						App.Instance.RemoveContactFromFolder(contact, contactFolder);
					}
				}
			}
		}

		/// <summary>
		/// Removes every link after index 0 from the end backwards, so the fixed remove-all entry
		/// stays and the indices stay valid. It then adds one check item per category from App,
		/// checked only if every selected contact has that category; with an empty selection every
		/// category appears checked. The first category added starts a new group.
		/// </summary>
		private void popupMenuCategories_BeforePopup(object sender, CancelEventArgs e)
		{
			try
			{
				PopupMenu popupMenu = (PopupMenu)sender;
				for (int i = popupMenu.ItemLinks.Count - 1; i > 0; i--)
				{
					popupMenu.ItemLinks.RemoveAt(i);
				}
				using (IEnumerator<Category> enumerator = App.Instance.GetCategories(true).GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						Category cat = enumerator.Current;
						bool flag = true;
						using (List<FolderContactItem>.Enumerator enumerator2 = this.SelectedContacts.GetEnumerator())
						{
							while (enumerator2.MoveNext())
							{
								if (!enumerator2.Current.GetCategories().Where((Category c) => c == cat).Any<Category>())
								{
									flag = false;
									break;
								}
							}
						}
						BarButtonItem barButtonItem = new BarButtonItem(this.ribbonPage.Ribbon.Manager, cat.Name);
						barButtonItem.Glyph = cat.PictureOrColor;
						barButtonItem.ButtonStyle = BarButtonStyle.Check;
						barButtonItem.Down = flag;
						barButtonItem.ItemClick += this.bbi_category_ItemClick;
						barButtonItem.Tag = cat;
						// Count is 1 only before the first category is added, so the separator
						// appears between remove-all and the category list.
						popupMenu.ItemLinks.Add(barButtonItem, popupMenu.ItemLinks.Count == 1);
					}
				}
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
			}
		}

		/// <summary>
		/// The sender is the ribbon bar manager, and its pressed link identifies the clicked
		/// category item. Down is read after the check-style click has toggled it: down adds the
		/// category to every selected contact, up removes it. Example: shown unchecked because one
		/// of two contacts lacked it, a click sets Down and adds it to both.
		/// </summary>
		private void bbi_category_ItemClick(object sender, ItemClickEventArgs e)
		{
			BarButtonItem barButtonItem = (BarButtonItem)((RibbonBarManager)sender).PressedLink.Item;
			Category category = barButtonItem.Tag as Category;
			if (category != null)
			{
				using (List<FolderContactItem>.Enumerator enumerator = this.SelectedContacts.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						FolderContactItem contact = enumerator.Current;
						if (!barButtonItem.Down)
						{
							App.Instance.RemoveCategoryFromItem(contact, category);
						}
						else
						{
							App.Instance.AddCategoryToItem(contact, category);
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes each category that GetCategories reports for each selected contact, one call to
		/// App per pair.
		/// </summary>
		private void bbi_removeAllCats_ItemClick(object sender, ItemClickEventArgs e)
		{
			using (List<FolderContactItem>.Enumerator enumerator = this.SelectedContacts.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					FolderContactItem contact = enumerator.Current;
					foreach (Category category in contact.GetCategories())
					{
						App.Instance.RemoveCategoryFromItem(contact, category);
					}
				}
			}
		}

		/// <summary>
		/// The radio index is cast straight to ContactGroupings, so the item order must match the
		/// enum's values.
		/// </summary>
		private void radioGroupContactGrouping_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.userLocalConfig.ContactGrouping = (UserLocalConfig.ContactGroupings)this.radioGroupContactGropuping.SelectedIndex;
		}

		/// <summary>
		/// Clearing the text runs the TextChanged handler, which removes the filter.
		/// </summary>
		private void textEditLiveSearch_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			this.textEditContactLiveSearch.Text = null;
		}

		/// <summary>
		/// Ignored until the first successful LoadData. Empty text removes the filter, hides the
		/// clear button and resets Text to null; any other text shows the clear button, is
		/// remembered in activeContactsFilter and becomes the current view's filter.
		/// </summary>
		private void textEditContactLiveSearch_TextChanged(object sender, EventArgs e)
		{
			if (!this.initialLoadingFinished)
			{
				return;
			}
			foreach (Control control in base.Controls)
			{
				if (control is CheckButton && ((CheckButton)control).Checked)
				{
					((CheckButton)control).Checked = false;
				}
			}
			string text = this.textEditContactLiveSearch.Text;
			if (text == "")
			{
				this.currentView.SetFilter(null);
				this.textEditContactLiveSearch.Properties.Buttons[0].Visible = false;
				this.textEditContactLiveSearch.Text = null;
				return;
			}
			this.textEditContactLiveSearch.Properties.Buttons[0].Visible = true;
			this.activeContactsFilter = text;
			this.currentView.SetFilter(text);
		}

		/// <summary>
		/// Resets the text box, the remembered filter and the view's filter together.
		/// </summary>
		private void checkButtonShowAll_Click(object sender, EventArgs e)
		{
			this.textEditContactLiveSearch.Text = null;
			this.activeContactsFilter = null;
			this.currentView.ClearFilter();
		}

		private void checkButtonDigits_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// All 26 letter buttons share this handler. A, O and U also send their umlaut forms, and
		/// every other button sends its own caption in upper case. Example: O sends ["O", "Ö"] and
		/// K sends ["K"]. The list goes to the current view's JumpToLetter.
		/// </summary>
		private void checkButtonA_Click(object sender, EventArgs e)
		{
			List<string> list = new List<string>();
			if (sender == this.checkButtonA)
			{
				list.Add("A");
				list.Add("Ä");
			}
			else if (sender == this.checkButtonO)
			{
				list.Add("O");
				list.Add("Ö");
			}
			else if (sender == this.checkButtonU)
			{
				list.Add("U");
				list.Add("Ü");
			}
			else
			{
				list.Add(((Control)sender).Text.ToUpper());
			}
			this.currentView.JumpToLetter(list);
		}

		private void Instance_ContactItemChanged(object sender, EventArgs e)
		{
			this.currentView.ReloadData();
		}

		/// <summary>
		/// Reacts only to ContactViewMode. Cards and Table both show the grid view before setting
		/// the Down states. If the split view cannot be shown, the Down states are not touched
		/// here.
		/// </summary>
		private void userLocalConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "ContactViewMode")
			{
				switch (this.userLocalConfig.ContactViewMode)
				{
				case UserLocalConfig.ContactViewModes.Cards:
					this.ShowContactGridView();
					this.bbi_cards.Down = true;
					this.bbi_table.Down = false;
					this.bbi_split.Down = false;
					return;
				case UserLocalConfig.ContactViewModes.Table:
					this.ShowContactGridView();
					this.bbi_cards.Down = false;
					this.bbi_table.Down = true;
					this.bbi_split.Down = false;
					return;
				case UserLocalConfig.ContactViewModes.Split:
					if (!this.TryShowContactSplitView())
					{
						return;
					}
					this.bbi_cards.Down = false;
					this.bbi_table.Down = false;
					this.bbi_split.Down = true;
					return;
				default:
					return;
				}
			}
		}

		/// <summary>
		/// Opening or closing a folder reloads the current view, since the set of visible contacts
		/// may change.
		/// </summary>
		private void userLocalConfig_FolderOpened(object sender, FolderEventArgs e)
		{
			this.LoadData();
		}

		private void userLocalConfig_FolderClosed(object sender, FolderEventArgs e)
		{
			this.LoadData();
		}

		/// <summary>
		/// Recomputes button state from the focus and selection and rebuilds the mail and call
		/// drop-downs. Categorize is enabled only when every folder that holds the focused contact
		/// allows writing, and a contact in no folder counts as writable. Without a focused contact
		/// bbi_categorize keeps its previous state and both drop-downs stay empty.
		/// </summary>
		private void InitContactEdit()
		{
			this.bbi_edit.Enabled = (this.FocusedContact != null);
			this.bbi_delete.Enabled = ((this.SelectedContacts != null && this.SelectedContacts.Count > 0) || this.FocusedContact != null);
			this.popupMenuContactSendMail.ItemLinks.Clear();
			this.popupMenuContactCall.ItemLinks.Clear();
			this.bbi_mail.Enabled = (this.FocusedContact != null);
			this.bbi_call.Enabled = (this.FocusedContact != null);
			if (this.FocusedContact != null)
			{
				FolderContactItem focusedContact = this.FocusedContact;
				bool enabled = true;
				foreach (ContactFolder contactFolder in focusedContact.GetFolders())
				{
					if (!contactFolder.CanWriteContent)
					{
						enabled = false;
						break;
					}
				}
				this.bbi_categorize.Enabled = enabled;
				if (!string.IsNullOrEmpty(focusedContact.Email1Address))
				{
					// Up to three mail entries, one for each non-empty address field; clicking one
					// sends to that address alone through bbi_mail_ItemClick.
					BarButtonItem barButtonItem = new BarButtonItem();
					barButtonItem.Caption = focusedContact.Email1Address;
					barButtonItem.ItemClick += this.bbi_mail_ItemClick;
					this.popupMenuContactSendMail.ItemLinks.Add(barButtonItem);
				}
				if (!string.IsNullOrEmpty(focusedContact.Email2Address))
				{
					BarButtonItem barButtonItem2 = new BarButtonItem();
					barButtonItem2.Caption = focusedContact.Email2Address;
					barButtonItem2.ItemClick += this.bbi_mail_ItemClick;
					this.popupMenuContactSendMail.ItemLinks.Add(barButtonItem2);
				}
				if (!string.IsNullOrEmpty(focusedContact.Email3Address))
				{
					BarButtonItem barButtonItem3 = new BarButtonItem();
					barButtonItem3.Caption = focusedContact.Email3Address;
					barButtonItem3.ItemClick += this.bbi_mail_ItemClick;
					this.popupMenuContactSendMail.ItemLinks.Add(barButtonItem3);
				}
				// One call entry per non-empty number. The caption reads "type: number" only when
				// the type is known and is otherwise left unset; Tag always carries the bare
				// number.
				if (this.FocusedContact.GetPhoneNumbers().Any<PhoneNumber>())
				{
					string text = null;
					using (IEnumerator<PhoneNumber> enumerator2 = this.FocusedContact.GetPhoneNumbers().GetEnumerator())
					{
						while (enumerator2.MoveNext())
						{
							PhoneNumber number = enumerator2.Current;
							if (!string.IsNullOrEmpty(number.Number))
							{
								BarButtonItem barButtonItem4 = new BarButtonItem();
								if (number.PhoneNumberType != null)
								{
									barButtonItem4.Caption = number.PhoneNumberType.TypeName + ": " + number.Number;
								}
								barButtonItem4.Tag = number.Number;
								barButtonItem4.ItemClick += this.bbi_call_ItemClick;
								this.popupMenuContactCall.ItemLinks.Add(barButtonItem4);
								// The last non-empty number in enumeration order becomes the main
								// button's number. Example: numbers "111", "" and "222" give two
								// entries and a Tag of "222"; with none, Call is disabled.
								text = number.Number;
							}
						}
					}
					if (text != null)
					{
						this.bbi_call.Enabled = true;
						this.bbi_call.Tag = text;
						return;
					}
					this.bbi_call.Enabled = false;
					this.bbi_call.Tag = null;
					return;
				}
				else
				{
					this.bbi_call.Enabled = false;
					this.bbi_call.Tag = null;
				}
			}
		}

		/// <summary>
		/// A fixed identifier for the host, unlike DisplayName, which is localized.
		/// </summary>
		public string ModuleName
		{
			get
			{
				return "ModuleContacts";
			}
		}

		public string DisplayName
		{
			get
			{
				return StringRes.MOD_DISPLAY_NAME;
			}
		}

		/// <summary>
		/// The order matters. The ribbon page and settings path are stored first, because
		/// InitializeFuntions creates items on the ribbon's manager and shows a view that uses the
		/// path. InitializeCustomFields needs the currentView that this sets, and the captions are
		/// translated last.
		/// </summary>
		public void InitializeModule(string culture, RibbonPage ribbonPage, string pathToUserSettingsDir)
		{
			this.ribbonPage = ribbonPage;
			this.pathToUserSettingsDir = pathToUserSettingsDir;
			this.InitializeFuntions();
			this.InitializeCustomFields();
			this.TranslateDesignerGUI();
		}

		/// <summary>
		/// Loading a layout at module level does nothing; the split view loads its own layout when
		/// it is swapped in.
		/// </summary>
		public void LoadLayout(string pathToUserSettingsDir)
		{
		}

		public void SaveLayout(string pathToUserSettingsDir)
		{
			this.currentView.SaveLayout(pathToUserSettingsDir);
		}

		/// <summary>
		/// Tells the view whether an earlier load succeeded. The flag is set only after a load
		/// without exceptions, so a failed first load keeps live search ignored; exceptions are
		/// logged.
		/// </summary>
		public void LoadData()
		{
			try
			{
				this.currentView.LoadData(this.initialLoadingFinished);
				this.LoadLayout(this.pathToUserSettingsDir);
				this.initialLoadingFinished = true;
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
			}
		}

		/// <summary>
		/// The layout is saved only on program exit, not when the module is merely unloaded.
		/// </summary>
		public void UnloadModule(bool programExit)
		{
			if (programExit)
			{
				this.currentView.SaveLayout(this.pathToUserSettingsDir);
			}
		}

		/// <summary>
		/// The clear button sets empty text, which the TextChanged handler treats as clearing the
		/// filter.
		/// </summary>
		private void textEditContactLiveSearch_ButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			this.textEditContactLiveSearch.Text = "";
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The letter buttons A to Z sit in panelLeft at x 5, 23 px apart from y 2 (A) to y 577
		/// (Z), and all use checkButtonA_Click. The radio group gets four items in the order
		/// TranslateDesignerGUI and ContactGroupings rely on. The three panels are added as
		/// container, left, top; WinForms docks the last-added control first, so the top bar and
		/// letter column are placed before the view container fills the rest.
		/// </summary>
		private void InitializeComponent()
		{
			this.radioGroupContactGropuping = new RadioGroup();
			this.checkButtonQ = new SimpleButton();
			this.checkButtonR = new SimpleButton();
			this.checkButtonS = new SimpleButton();
			this.checkButtonT = new SimpleButton();
			this.checkButtonU = new SimpleButton();
			this.checkButtonV = new SimpleButton();
			this.checkButtonW = new SimpleButton();
			this.checkButtonZ = new SimpleButton();
			this.checkButtonY = new SimpleButton();
			this.checkButtonX = new SimpleButton();
			this.checkButtonP = new SimpleButton();
			this.checkButtonO = new SimpleButton();
			this.checkButtonN = new SimpleButton();
			this.checkButtonM = new SimpleButton();
			this.checkButtonL = new SimpleButton();
			this.checkButtonK = new SimpleButton();
			this.checkButtonJ = new SimpleButton();
			this.checkButtonI = new SimpleButton();
			this.checkButtonH = new SimpleButton();
			this.checkButtonG = new SimpleButton();
			this.checkButtonF = new SimpleButton();
			this.checkButtonE = new SimpleButton();
			this.checkButtonD = new SimpleButton();
			this.checkButtonC = new SimpleButton();
			this.checkButtonB = new SimpleButton();
			this.checkButtonA = new SimpleButton();
			this.panel_view_container = new PanelControl();
			this.panelTop = new PanelControl();
			this.textEditContactLiveSearch = new ButtonEdit();
			this.panelLeft = new PanelControl();
			((ISupportInitialize)this.radioGroupContactGropuping.Properties).BeginInit();
			((ISupportInitialize)this.panel_view_container).BeginInit();
			((ISupportInitialize)this.panelTop).BeginInit();
			this.panelTop.SuspendLayout();
			((ISupportInitialize)this.textEditContactLiveSearch.Properties).BeginInit();
			((ISupportInitialize)this.panelLeft).BeginInit();
			this.panelLeft.SuspendLayout();
			base.SuspendLayout();
			this.radioGroupContactGropuping.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.radioGroupContactGropuping.Location = new Point(442, 3);
			this.radioGroupContactGropuping.Name = "radioGroupContactGropuping";
			this.radioGroupContactGropuping.Properties.Appearance.BackColor = Color.Transparent;
			this.radioGroupContactGropuping.Properties.Appearance.Options.UseBackColor = true;
			this.radioGroupContactGropuping.Properties.BorderStyle = BorderStyles.UltraFlat;
			this.radioGroupContactGropuping.Properties.Items.AddRange(new RadioGroupItem[]
			{
				new RadioGroupItem(null, "No Grouping"),
				new RadioGroupItem(null, "Company"),
				new RadioGroupItem(null, "Folder"),
				new RadioGroupItem(null, "Category")
			});
			this.radioGroupContactGropuping.Size = new Size(445, 28);
			this.radioGroupContactGropuping.TabIndex = 0;
			this.radioGroupContactGropuping.SelectedIndexChanged += this.radioGroupContactGrouping_SelectedIndexChanged;
			this.checkButtonQ.AllowFocus = false;
			this.checkButtonQ.Appearance.BackColor = Color.White;
			this.checkButtonQ.Appearance.Options.UseBackColor = true;
			this.checkButtonQ.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonQ.Location = new Point(5, 370);
			this.checkButtonQ.MaximumSize = new Size(28, 20);
			this.checkButtonQ.Name = "checkButtonQ";
			this.checkButtonQ.Size = new Size(28, 20);
			this.checkButtonQ.TabIndex = 31;
			this.checkButtonQ.TabStop = false;
			this.checkButtonQ.Text = "Q";
			this.checkButtonQ.Click += this.checkButtonA_Click;
			this.checkButtonR.AllowFocus = false;
			this.checkButtonR.Appearance.BackColor = Color.White;
			this.checkButtonR.Appearance.Options.UseBackColor = true;
			this.checkButtonR.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonR.Location = new Point(5, 393);
			this.checkButtonR.MaximumSize = new Size(28, 20);
			this.checkButtonR.Name = "checkButtonR";
			this.checkButtonR.Size = new Size(28, 20);
			this.checkButtonR.TabIndex = 30;
			this.checkButtonR.TabStop = false;
			this.checkButtonR.Text = "R";
			this.checkButtonR.Click += this.checkButtonA_Click;
			this.checkButtonS.AllowFocus = false;
			this.checkButtonS.Appearance.BackColor = Color.White;
			this.checkButtonS.Appearance.Options.UseBackColor = true;
			this.checkButtonS.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonS.Location = new Point(5, 416);
			this.checkButtonS.MaximumSize = new Size(28, 20);
			this.checkButtonS.Name = "checkButtonS";
			this.checkButtonS.Size = new Size(28, 20);
			this.checkButtonS.TabIndex = 29;
			this.checkButtonS.TabStop = false;
			this.checkButtonS.Text = "S";
			this.checkButtonS.Click += this.checkButtonA_Click;
			this.checkButtonT.AllowFocus = false;
			this.checkButtonT.Appearance.BackColor = Color.White;
			this.checkButtonT.Appearance.Options.UseBackColor = true;
			this.checkButtonT.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonT.Location = new Point(5, 439);
			this.checkButtonT.MaximumSize = new Size(28, 20);
			this.checkButtonT.Name = "checkButtonT";
			this.checkButtonT.Size = new Size(28, 20);
			this.checkButtonT.TabIndex = 28;
			this.checkButtonT.TabStop = false;
			this.checkButtonT.Text = "T";
			this.checkButtonT.Click += this.checkButtonA_Click;
			this.checkButtonU.AllowFocus = false;
			this.checkButtonU.Appearance.BackColor = Color.White;
			this.checkButtonU.Appearance.Options.UseBackColor = true;
			this.checkButtonU.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonU.Location = new Point(5, 462);
			this.checkButtonU.MaximumSize = new Size(28, 20);
			this.checkButtonU.Name = "checkButtonU";
			this.checkButtonU.Size = new Size(28, 20);
			this.checkButtonU.TabIndex = 27;
			this.checkButtonU.TabStop = false;
			this.checkButtonU.Text = "U";
			this.checkButtonU.Click += this.checkButtonA_Click;
			this.checkButtonV.AllowFocus = false;
			this.checkButtonV.Appearance.BackColor = Color.White;
			this.checkButtonV.Appearance.Options.UseBackColor = true;
			this.checkButtonV.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonV.Location = new Point(5, 485);
			this.checkButtonV.MaximumSize = new Size(28, 20);
			this.checkButtonV.Name = "checkButtonV";
			this.checkButtonV.Size = new Size(28, 20);
			this.checkButtonV.TabIndex = 26;
			this.checkButtonV.TabStop = false;
			this.checkButtonV.Text = "V";
			this.checkButtonV.Click += this.checkButtonA_Click;
			this.checkButtonW.AllowFocus = false;
			this.checkButtonW.Appearance.BackColor = Color.White;
			this.checkButtonW.Appearance.Options.UseBackColor = true;
			this.checkButtonW.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonW.Location = new Point(5, 508);
			this.checkButtonW.MaximumSize = new Size(28, 20);
			this.checkButtonW.Name = "checkButtonW";
			this.checkButtonW.Size = new Size(28, 20);
			this.checkButtonW.TabIndex = 25;
			this.checkButtonW.TabStop = false;
			this.checkButtonW.Text = "W";
			this.checkButtonW.Click += this.checkButtonA_Click;
			this.checkButtonZ.AllowFocus = false;
			this.checkButtonZ.Appearance.BackColor = Color.White;
			this.checkButtonZ.Appearance.Options.UseBackColor = true;
			this.checkButtonZ.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonZ.Location = new Point(5, 577);
			this.checkButtonZ.MaximumSize = new Size(28, 20);
			this.checkButtonZ.Name = "checkButtonZ";
			this.checkButtonZ.Size = new Size(28, 20);
			this.checkButtonZ.TabIndex = 24;
			this.checkButtonZ.TabStop = false;
			this.checkButtonZ.Text = "Z";
			this.checkButtonZ.Click += this.checkButtonA_Click;
			this.checkButtonY.AllowFocus = false;
			this.checkButtonY.Appearance.BackColor = Color.White;
			this.checkButtonY.Appearance.Options.UseBackColor = true;
			this.checkButtonY.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonY.Location = new Point(5, 554);
			this.checkButtonY.MaximumSize = new Size(28, 20);
			this.checkButtonY.Name = "checkButtonY";
			this.checkButtonY.Size = new Size(28, 20);
			this.checkButtonY.TabIndex = 23;
			this.checkButtonY.TabStop = false;
			this.checkButtonY.Text = "Y";
			this.checkButtonY.Click += this.checkButtonA_Click;
			this.checkButtonX.AllowFocus = false;
			this.checkButtonX.Appearance.BackColor = Color.White;
			this.checkButtonX.Appearance.Options.UseBackColor = true;
			this.checkButtonX.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonX.Location = new Point(5, 531);
			this.checkButtonX.MaximumSize = new Size(28, 20);
			this.checkButtonX.Name = "checkButtonX";
			this.checkButtonX.Size = new Size(28, 20);
			this.checkButtonX.TabIndex = 22;
			this.checkButtonX.TabStop = false;
			this.checkButtonX.Text = "X";
			this.checkButtonX.Click += this.checkButtonA_Click;
			this.checkButtonP.AllowFocus = false;
			this.checkButtonP.Appearance.BackColor = Color.White;
			this.checkButtonP.Appearance.Options.UseBackColor = true;
			this.checkButtonP.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonP.Location = new Point(5, 347);
			this.checkButtonP.MaximumSize = new Size(28, 20);
			this.checkButtonP.Name = "checkButtonP";
			this.checkButtonP.Size = new Size(28, 20);
			this.checkButtonP.TabIndex = 21;
			this.checkButtonP.TabStop = false;
			this.checkButtonP.Text = "P";
			this.checkButtonP.Click += this.checkButtonA_Click;
			this.checkButtonO.AllowFocus = false;
			this.checkButtonO.Appearance.BackColor = Color.White;
			this.checkButtonO.Appearance.Options.UseBackColor = true;
			this.checkButtonO.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonO.Location = new Point(5, 324);
			this.checkButtonO.MaximumSize = new Size(28, 20);
			this.checkButtonO.Name = "checkButtonO";
			this.checkButtonO.Size = new Size(28, 20);
			this.checkButtonO.TabIndex = 20;
			this.checkButtonO.TabStop = false;
			this.checkButtonO.Text = "O";
			this.checkButtonO.Click += this.checkButtonA_Click;
			this.checkButtonN.AllowFocus = false;
			this.checkButtonN.Appearance.BackColor = Color.White;
			this.checkButtonN.Appearance.Options.UseBackColor = true;
			this.checkButtonN.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonN.Location = new Point(5, 301);
			this.checkButtonN.MaximumSize = new Size(28, 20);
			this.checkButtonN.Name = "checkButtonN";
			this.checkButtonN.Size = new Size(28, 20);
			this.checkButtonN.TabIndex = 19;
			this.checkButtonN.TabStop = false;
			this.checkButtonN.Text = "N";
			this.checkButtonN.Click += this.checkButtonA_Click;
			this.checkButtonM.AllowFocus = false;
			this.checkButtonM.Appearance.BackColor = Color.White;
			this.checkButtonM.Appearance.Options.UseBackColor = true;
			this.checkButtonM.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonM.Location = new Point(5, 278);
			this.checkButtonM.MaximumSize = new Size(28, 20);
			this.checkButtonM.Name = "checkButtonM";
			this.checkButtonM.Size = new Size(28, 20);
			this.checkButtonM.TabIndex = 18;
			this.checkButtonM.TabStop = false;
			this.checkButtonM.Text = "M";
			this.checkButtonM.Click += this.checkButtonA_Click;
			this.checkButtonL.AllowFocus = false;
			this.checkButtonL.Appearance.BackColor = Color.White;
			this.checkButtonL.Appearance.Options.UseBackColor = true;
			this.checkButtonL.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonL.Location = new Point(5, 255);
			this.checkButtonL.MaximumSize = new Size(28, 20);
			this.checkButtonL.Name = "checkButtonL";
			this.checkButtonL.Size = new Size(28, 20);
			this.checkButtonL.TabIndex = 17;
			this.checkButtonL.TabStop = false;
			this.checkButtonL.Text = "L";
			this.checkButtonL.Click += this.checkButtonA_Click;
			this.checkButtonK.AllowFocus = false;
			this.checkButtonK.Appearance.BackColor = Color.White;
			this.checkButtonK.Appearance.Options.UseBackColor = true;
			this.checkButtonK.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonK.Location = new Point(5, 232);
			this.checkButtonK.MaximumSize = new Size(28, 20);
			this.checkButtonK.Name = "checkButtonK";
			this.checkButtonK.Size = new Size(28, 20);
			this.checkButtonK.TabIndex = 16;
			this.checkButtonK.TabStop = false;
			this.checkButtonK.Text = "K";
			this.checkButtonK.Click += this.checkButtonA_Click;
			this.checkButtonJ.AllowFocus = false;
			this.checkButtonJ.Appearance.BackColor = Color.White;
			this.checkButtonJ.Appearance.Options.UseBackColor = true;
			this.checkButtonJ.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonJ.Location = new Point(5, 209);
			this.checkButtonJ.MaximumSize = new Size(28, 20);
			this.checkButtonJ.Name = "checkButtonJ";
			this.checkButtonJ.Size = new Size(28, 20);
			this.checkButtonJ.TabIndex = 15;
			this.checkButtonJ.TabStop = false;
			this.checkButtonJ.Text = "J";
			this.checkButtonJ.Click += this.checkButtonA_Click;
			this.checkButtonI.AllowFocus = false;
			this.checkButtonI.Appearance.BackColor = Color.White;
			this.checkButtonI.Appearance.Options.UseBackColor = true;
			this.checkButtonI.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonI.Location = new Point(5, 186);
			this.checkButtonI.MaximumSize = new Size(28, 20);
			this.checkButtonI.Name = "checkButtonI";
			this.checkButtonI.Size = new Size(28, 20);
			this.checkButtonI.TabIndex = 14;
			this.checkButtonI.TabStop = false;
			this.checkButtonI.Text = "I";
			this.checkButtonI.Click += this.checkButtonA_Click;
			this.checkButtonH.AllowFocus = false;
			this.checkButtonH.Appearance.BackColor = Color.White;
			this.checkButtonH.Appearance.Options.UseBackColor = true;
			this.checkButtonH.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonH.Location = new Point(5, 163);
			this.checkButtonH.MaximumSize = new Size(28, 20);
			this.checkButtonH.Name = "checkButtonH";
			this.checkButtonH.Size = new Size(28, 20);
			this.checkButtonH.TabIndex = 13;
			this.checkButtonH.TabStop = false;
			this.checkButtonH.Text = "H";
			this.checkButtonH.Click += this.checkButtonA_Click;
			this.checkButtonG.AllowFocus = false;
			this.checkButtonG.Appearance.BackColor = Color.White;
			this.checkButtonG.Appearance.Options.UseBackColor = true;
			this.checkButtonG.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonG.Location = new Point(5, 140);
			this.checkButtonG.MaximumSize = new Size(28, 20);
			this.checkButtonG.Name = "checkButtonG";
			this.checkButtonG.Size = new Size(28, 20);
			this.checkButtonG.TabIndex = 12;
			this.checkButtonG.TabStop = false;
			this.checkButtonG.Text = "G";
			this.checkButtonG.Click += this.checkButtonA_Click;
			this.checkButtonF.AllowFocus = false;
			this.checkButtonF.Appearance.BackColor = Color.White;
			this.checkButtonF.Appearance.Options.UseBackColor = true;
			this.checkButtonF.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonF.Location = new Point(5, 117);
			this.checkButtonF.MaximumSize = new Size(28, 20);
			this.checkButtonF.Name = "checkButtonF";
			this.checkButtonF.Size = new Size(28, 20);
			this.checkButtonF.TabIndex = 11;
			this.checkButtonF.TabStop = false;
			this.checkButtonF.Text = "F";
			this.checkButtonF.Click += this.checkButtonA_Click;
			this.checkButtonE.AllowFocus = false;
			this.checkButtonE.Appearance.BackColor = Color.White;
			this.checkButtonE.Appearance.Options.UseBackColor = true;
			this.checkButtonE.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonE.Location = new Point(5, 94);
			this.checkButtonE.MaximumSize = new Size(28, 20);
			this.checkButtonE.Name = "checkButtonE";
			this.checkButtonE.Size = new Size(28, 20);
			this.checkButtonE.TabIndex = 10;
			this.checkButtonE.TabStop = false;
			this.checkButtonE.Text = "E";
			this.checkButtonE.Click += this.checkButtonA_Click;
			this.checkButtonD.AllowFocus = false;
			this.checkButtonD.Appearance.BackColor = Color.White;
			this.checkButtonD.Appearance.Options.UseBackColor = true;
			this.checkButtonD.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonD.Location = new Point(5, 71);
			this.checkButtonD.MaximumSize = new Size(28, 20);
			this.checkButtonD.Name = "checkButtonD";
			this.checkButtonD.Size = new Size(28, 20);
			this.checkButtonD.TabIndex = 9;
			this.checkButtonD.TabStop = false;
			this.checkButtonD.Text = "D";
			this.checkButtonD.Click += this.checkButtonA_Click;
			this.checkButtonC.AllowFocus = false;
			this.checkButtonC.Appearance.BackColor = Color.White;
			this.checkButtonC.Appearance.Options.UseBackColor = true;
			this.checkButtonC.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonC.Location = new Point(5, 48);
			this.checkButtonC.MaximumSize = new Size(28, 20);
			this.checkButtonC.Name = "checkButtonC";
			this.checkButtonC.Size = new Size(28, 20);
			this.checkButtonC.TabIndex = 8;
			this.checkButtonC.TabStop = false;
			this.checkButtonC.Text = "C";
			this.checkButtonC.Click += this.checkButtonA_Click;
			this.checkButtonB.AllowFocus = false;
			this.checkButtonB.Appearance.BackColor = Color.White;
			this.checkButtonB.Appearance.Options.UseBackColor = true;
			this.checkButtonB.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonB.Location = new Point(5, 25);
			this.checkButtonB.MaximumSize = new Size(28, 20);
			this.checkButtonB.Name = "checkButtonB";
			this.checkButtonB.Size = new Size(28, 20);
			this.checkButtonB.TabIndex = 7;
			this.checkButtonB.TabStop = false;
			this.checkButtonB.Text = "B";
			this.checkButtonB.Click += this.checkButtonA_Click;
			this.checkButtonA.AllowFocus = false;
			this.checkButtonA.Appearance.BackColor = Color.White;
			this.checkButtonA.Appearance.Options.UseBackColor = true;
			this.checkButtonA.ButtonStyle = BorderStyles.UltraFlat;
			this.checkButtonA.Location = new Point(5, 2);
			this.checkButtonA.MaximumSize = new Size(28, 20);
			this.checkButtonA.Name = "checkButtonA";
			this.checkButtonA.Size = new Size(28, 20);
			this.checkButtonA.TabIndex = 6;
			this.checkButtonA.TabStop = false;
			this.checkButtonA.Text = "A";
			this.checkButtonA.Click += this.checkButtonA_Click;
			this.panel_view_container.Dock = DockStyle.Fill;
			this.panel_view_container.Location = new Point(37, 31);
			this.panel_view_container.Margin = new Padding(0);
			this.panel_view_container.Name = "panel_view_container";
			this.panel_view_container.Size = new Size(850, 686);
			this.panel_view_container.TabIndex = 32;
			this.panelTop.Controls.Add(this.textEditContactLiveSearch);
			this.panelTop.Controls.Add(this.radioGroupContactGropuping);
			this.panelTop.Dock = DockStyle.Top;
			this.panelTop.Location = new Point(0, 0);
			this.panelTop.Margin = new Padding(0);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new Size(887, 31);
			this.panelTop.TabIndex = 33;
			this.textEditContactLiveSearch.EditValue = "";
			this.textEditContactLiveSearch.Location = new Point(5, 5);
			this.textEditContactLiveSearch.Name = "textEditContactLiveSearch";
			this.textEditContactLiveSearch.Properties.AutoHeight = false;
			this.textEditContactLiveSearch.Properties.BorderStyle = BorderStyles.UltraFlat;
			SerializableAppearanceObject appearanceObject = new SerializableAppearanceObject();
			appearanceObject.BackColor = Color.White;
			appearanceObject.BorderColor = Color.White;
			appearanceObject.Options.UseBackColor = true;
			appearanceObject.Options.UseBorderColor = true;
			this.textEditContactLiveSearch.Properties.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton(ButtonPredefines.Delete, "", -1, true, false, false, ImageLocation.MiddleCenter, null, new KeyShortcut(Keys.None), appearanceObject, "", null, null, true)
			});
			this.textEditContactLiveSearch.Properties.ButtonsStyle = BorderStyles.UltraFlat;
			this.textEditContactLiveSearch.Size = new Size(206, 22);
			this.textEditContactLiveSearch.TabIndex = 9;
			this.textEditContactLiveSearch.ButtonPressed += this.textEditContactLiveSearch_ButtonPressed;
			this.textEditContactLiveSearch.TextChanged += this.textEditContactLiveSearch_TextChanged;
			this.panelLeft.Controls.Add(this.checkButtonL);
			this.panelLeft.Controls.Add(this.checkButtonM);
			this.panelLeft.Controls.Add(this.checkButtonQ);
			this.panelLeft.Controls.Add(this.checkButtonK);
			this.panelLeft.Controls.Add(this.checkButtonN);
			this.panelLeft.Controls.Add(this.checkButtonR);
			this.panelLeft.Controls.Add(this.checkButtonJ);
			this.panelLeft.Controls.Add(this.checkButtonO);
			this.panelLeft.Controls.Add(this.checkButtonS);
			this.panelLeft.Controls.Add(this.checkButtonI);
			this.panelLeft.Controls.Add(this.checkButtonA);
			this.panelLeft.Controls.Add(this.checkButtonP);
			this.panelLeft.Controls.Add(this.checkButtonT);
			this.panelLeft.Controls.Add(this.checkButtonH);
			this.panelLeft.Controls.Add(this.checkButtonB);
			this.panelLeft.Controls.Add(this.checkButtonX);
			this.panelLeft.Controls.Add(this.checkButtonU);
			this.panelLeft.Controls.Add(this.checkButtonG);
			this.panelLeft.Controls.Add(this.checkButtonC);
			this.panelLeft.Controls.Add(this.checkButtonY);
			this.panelLeft.Controls.Add(this.checkButtonV);
			this.panelLeft.Controls.Add(this.checkButtonF);
			this.panelLeft.Controls.Add(this.checkButtonD);
			this.panelLeft.Controls.Add(this.checkButtonZ);
			this.panelLeft.Controls.Add(this.checkButtonW);
			this.panelLeft.Controls.Add(this.checkButtonE);
			this.panelLeft.Dock = DockStyle.Left;
			this.panelLeft.Location = new Point(0, 31);
			this.panelLeft.Margin = new Padding(0);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new Size(37, 686);
			this.panelLeft.TabIndex = 34;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.panel_view_container);
			base.Controls.Add(this.panelLeft);
			base.Controls.Add(this.panelTop);
			base.Margin = new Padding(0);
			base.Name = "ModuleContacts";
			base.Size = new Size(887, 717);
			((ISupportInitialize)this.radioGroupContactGropuping.Properties).EndInit();
			((ISupportInitialize)this.panel_view_container).EndInit();
			((ISupportInitialize)this.panelTop).EndInit();
			this.panelTop.ResumeLayout(false);
			((ISupportInitialize)this.textEditContactLiveSearch.Properties).EndInit();
			((ISupportInitialize)this.panelLeft).EndInit();
			this.panelLeft.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Set by InitializeModule; its Ribbon.Manager owns every bar item this module creates.
		/// </summary>
		private RibbonPage ribbonPage;

		private UserLocalConfig userLocalConfig;

		/// <summary>
		/// Holds the last non-empty live-search text; Show all clears it.
		/// </summary>
		private string activeContactsFilter;

		/// <summary>
		/// The folder that views save their layouts to and load them from.
		/// </summary>
		private string pathToUserSettingsDir;

		/// <summary>
		/// Stays false until the first LoadData succeeds; it gates the live search and is passed to
		/// each view load.
		/// </summary>
		private bool initialLoadingFinished;

		/// <summary>
		/// Created on the first export and reused afterwards.
		/// </summary>
		private SaveFileDialog dlg_Export;

		/// <summary>
		/// Always either gridView or splitView once a view has been shown; every delegated call
		/// goes here.
		/// </summary>
		private ContactBaseView currentView;

		/// <summary>
		/// Created on the first grid display and kept; grid-only actions cast it to
		/// ContactGridView.
		/// </summary>
		private ContactBaseView gridView;

		/// <summary>
		/// Holds the WPF split view, cast only inside NoInlining methods.
		/// </summary>
		private ContactBaseView splitView;

		private BarButtonItem bbi_new;

		/// <summary>
		/// Switches between Check style in split view and Default style in grid view.
		/// </summary>
		private BarButtonItem bbi_edit;

		private BarButtonItem bbi_delete;

		private BarButtonItem bbi_cards;

		private BarButtonItem bbi_table;

		private BarButtonItem bbi_split;

		private BarButtonItem bbi_journal;

		private BarButtonItem bbi_export;

		private BarButtonItem bbi_export_pdf;

		private BarButtonItem bbi_export_rtf;

		private BarButtonItem bbi_export_html;

		private BarButtonItem bbi_export_xls;

		private BarButtonItem bbi_search;

		private BarButtonItem bbi_mail;

		/// <summary>
		/// Its Tag holds the number the main button dials, and it is null when the focused contact
		/// has none.
		/// </summary>
		private BarButtonItem bbi_call;

		private BarButtonItem bbi_pageset;

		private BarButtonItem bbi_print;

		private BarButtonItem bbi_print_actual_view;

		private BarButtonItem bbi_print_actualview_Selected;

		private BarButtonItem bbi_print_table;

		private BarButtonItem bbi_print_email;

		private BarButtonItem bbi_print_phonelist;

		private BarButtonItem bbi_print_emaillist;

		private BarButtonItem bbi_print_phone_email;

		private BarButtonItem bbi_print_card;

		private BarButtonItem bbi_print_label_private;

		private BarButtonItem bbi_print_label_business;

		private BarButtonItem bbi_cut;

		private BarButtonItem bbi_copy;

		private BarButtonItem bbi_paste;

		private BarButtonItem bbi_export_vcf;

		private PopupMenu popupMenuPrint;

		/// <summary>
		/// Opened on right-click through OpenContactPopupDelayed.
		/// </summary>
		private PopupMenu popupMenuContact;

		/// <summary>
		/// Cleared and refilled on every selection change.
		/// </summary>
		private PopupMenu popupMenuContactCall;

		/// <summary>
		/// Cleared and refilled on every selection change.
		/// </summary>
		private PopupMenu popupMenuContactSendMail;

		private PopupMenu popupMenuExport;

		private BarButtonItem bbi_categorize;

		/// <summary>
		/// Link 0 is fixed; the category links after it are rebuilt before each opening.
		/// </summary>
		private PopupMenu popupMenuCategories;

		private IContainer components;

		/// <summary>
		/// The selected index equals the stored ContactGroupings value.
		/// </summary>
		private RadioGroup radioGroupContactGropuping;

		private SimpleButton checkButtonQ;

		private SimpleButton checkButtonR;

		private SimpleButton checkButtonS;

		private SimpleButton checkButtonT;

		private SimpleButton checkButtonU;

		private SimpleButton checkButtonV;

		private SimpleButton checkButtonW;

		private SimpleButton checkButtonZ;

		private SimpleButton checkButtonY;

		private SimpleButton checkButtonX;

		private SimpleButton checkButtonP;

		private SimpleButton checkButtonO;

		private SimpleButton checkButtonN;

		private SimpleButton checkButtonM;

		private SimpleButton checkButtonL;

		private SimpleButton checkButtonK;

		private SimpleButton checkButtonJ;

		private SimpleButton checkButtonI;

		private SimpleButton checkButtonH;

		private SimpleButton checkButtonG;

		private SimpleButton checkButtonF;

		private SimpleButton checkButtonE;

		private SimpleButton checkButtonD;

		private SimpleButton checkButtonC;

		private SimpleButton checkButtonB;

		private SimpleButton checkButtonA;

		/// <summary>
		/// Holds one view at a time, swapped by the two Show methods.
		/// </summary>
		private PanelControl panel_view_container;

		private PanelControl panelTop;

		private PanelControl panelLeft;

		/// <summary>
		/// Its single Delete button, index 0, is the clear button and is visible only while text is
		/// present.
		/// </summary>
		private ButtonEdit textEditContactLiveSearch;
	}
}
