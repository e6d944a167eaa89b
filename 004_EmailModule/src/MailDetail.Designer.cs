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

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the window: ribbon (message, mail merge and spelling pages), the header panel with
        /// sender account, To/CC/BCC, subject and attachment grid, and the editor filling the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ribbonControl1 = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.barButtonItemSend = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemSaveTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemCancel = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAddAtt = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAddSignature = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuSignatures = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barButtonTracking = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuTracking = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barCheckDelivery = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckRead = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemHtml = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemText = new DevExpress.XtraBars.BarCheckItem();
            this.cutItem1 = new DevExpress.XtraRichEdit.UI.CutItem();
            this.copyItem1 = new DevExpress.XtraRichEdit.UI.CopyItem();
            this.pasteItem1 = new DevExpress.XtraRichEdit.UI.PasteItem();
            this.insertPictureItem1 = new DevExpress.XtraRichEdit.UI.InsertPictureItem();
            this.bbi_new_list = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonEditList = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonInsert = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonPreview = new DevExpress.XtraBars.BarButtonItem();
            this.bbi_check = new DevExpress.XtraBars.BarButtonItem();
            this.bbi_liveCheck = new DevExpress.XtraBars.BarCheckItem();
            this.bbi_dicts = new DevExpress.XtraBars.BarButtonItem();
            this.bbi_Language = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBoxLanguage = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barButtonItemAddFile = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDelFile = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemOpenAttachment = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemImage = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPageMail = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.clipboardRibbonPageGroup1 = new DevExpress.XtraRichEdit.UI.ClipboardRibbonPageGroup();
            this.fontRibbonPageGroup1 = new DevExpress.XtraRichEdit.UI.FontRibbonPageGroup();
            this.paragraphRibbonPageGroup2 = new DevExpress.XtraRichEdit.UI.ParagraphRibbonPageGroup();
            this.illustrationsRibbonPageGroup2 = new DevExpress.XtraRichEdit.UI.IllustrationsRibbonPageGroup();
            this.ribbonPageGroup2 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgSignatures = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup3 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupFormat = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageMailMerge = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup4 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup5 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup6 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.popupMenuAtt = new DevExpress.XtraBars.PopupMenu(this.components);
            this.richEditBarController1 = new DevExpress.XtraRichEdit.UI.RichEditBarController();
            this.panelControlHeader = new DevExpress.XtraEditors.PanelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditAccounts = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButtonTo = new DevExpress.XtraEditors.SimpleButton();
            this.emailAddressEditTo = new EmailModule.EmailAddressEdit3000();
            this.simpleButtonCC = new DevExpress.XtraEditors.SimpleButton();
            this.emailAddressEditCC = new EmailModule.EmailAddressEdit3000();
            this.simpleButtonBCC = new DevExpress.XtraEditors.SimpleButton();
            this.emailAddressEditBCC = new EmailModule.EmailAddressEdit3000();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.textEditSubject = new DevExpress.XtraEditors.TextEdit();
            this.gridControlAtt = new DevExpress.XtraGrid.GridControl();
            this.gridViewAtt = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnSize = new DevExpress.XtraGrid.Columns.GridColumn();
            this.richEditControl1 = new DevExpress.XtraRichEdit.RichEditControl();
            this.openFileDialogAtt = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuSignatures)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuTracking)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuAtt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.richEditBarController1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlAtt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewAtt)).BeginInit();
            this.panelControlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbonControl1
            // 
            this.ribbonControl1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemSend,
            this.barButtonItemSaveTemplate,
            this.barButtonItemCancel,
            this.barButtonItemAddAtt,
            this.bbiAddSignature,
            this.barButtonTracking,
            this.barCheckDelivery,
            this.barCheckRead,
            this.barCheckItemHtml,
            this.barCheckItemText,
            this.cutItem1,
            this.copyItem1,
            this.pasteItem1,
            this.insertPictureItem1,
            this.bbi_new_list,
            this.barButtonEditList,
            this.barButtonInsert,
            this.barButtonPreview,
            this.bbi_check,
            this.bbi_liveCheck,
            this.bbi_dicts,
            this.bbi_Language,
            this.barButtonItemAddFile,
            this.barButtonItemDelFile,
            this.barButtonItemOpenAttachment,
            this.barButtonItemImage});
            this.ribbonControl1.MaxItemId = 26;
            this.ribbonControl1.Name = "ribbonControl1";
            this.ribbonControl1.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageMail,
            this.ribbonPageMailMerge,
            this.ribbonPage1});
            this.ribbonControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBoxLanguage});
            this.ribbonControl1.SelectedPage = this.ribbonPageMail;
            // 
            // barButtonItemSend
            // 
            this.barButtonItemSend.Caption = "Send";
            this.barButtonItemSend.Id = 0;
            this.barButtonItemSend.Name = "barButtonItemSend";
            this.barButtonItemSend.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSend_ItemClick);
            // 
            // barButtonItemSaveTemplate
            // 
            this.barButtonItemSaveTemplate.Caption = "Save as draft";
            this.barButtonItemSaveTemplate.Id = 1;
            this.barButtonItemSaveTemplate.Name = "barButtonItemSaveTemplate";
            this.barButtonItemSaveTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSaveTemplate_ItemClick);
            // 
            // barButtonItemCancel
            // 
            this.barButtonItemCancel.Caption = "Discard";
            this.barButtonItemCancel.Id = 2;
            this.barButtonItemCancel.Name = "barButtonItemCancel";
            this.barButtonItemCancel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCancel_ItemClick);
            // 
            // barButtonItemAddAtt
            // 
            this.barButtonItemAddAtt.Caption = "Attach file";
            this.barButtonItemAddAtt.Id = 3;
            this.barButtonItemAddAtt.Name = "barButtonItemAddAtt";
            this.barButtonItemAddAtt.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAddAtt_ItemClick);
            // 
            // bbiAddSignature
            // 
            this.bbiAddSignature.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.bbiAddSignature.Caption = "Signature";
            this.bbiAddSignature.DropDownControl = this.popupMenuSignatures;
            this.bbiAddSignature.Id = 4;
            this.bbiAddSignature.Name = "bbiAddSignature";
            // 
            // popupMenuSignatures
            // 
            this.popupMenuSignatures.Name = "popupMenuSignatures";
            this.popupMenuSignatures.Ribbon = this.ribbonControl1;
            // 
            // barButtonTracking
            // 
            this.barButtonTracking.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.barButtonTracking.Caption = "Tracking";
            this.barButtonTracking.DropDownControl = this.popupMenuTracking;
            this.barButtonTracking.Id = 5;
            this.barButtonTracking.Name = "barButtonTracking";
            // 
            // popupMenuTracking
            // 
            this.popupMenuTracking.ItemLinks.Add(this.barCheckDelivery);
            this.popupMenuTracking.ItemLinks.Add(this.barCheckRead);
            this.popupMenuTracking.Name = "popupMenuTracking";
            this.popupMenuTracking.Ribbon = this.ribbonControl1;
            // 
            // barCheckDelivery
            // 
            this.barCheckDelivery.Caption = "Request delivery receipt";
            this.barCheckDelivery.Id = 6;
            this.barCheckDelivery.Name = "barCheckDelivery";
            // 
            // barCheckRead
            // 
            this.barCheckRead.Caption = "Request read receipt";
            this.barCheckRead.Id = 7;
            this.barCheckRead.Name = "barCheckRead";
            // 
            // barCheckItemHtml
            // 
            this.barCheckItemHtml.Caption = "HTML";
            this.barCheckItemHtml.GroupIndex = 1;
            this.barCheckItemHtml.Id = 8;
            this.barCheckItemHtml.Name = "barCheckItemHtml";
            this.barCheckItemHtml.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemHtml_CheckedChanged);
            // 
            // barCheckItemText
            // 
            this.barCheckItemText.Caption = "Plain text";
            this.barCheckItemText.GroupIndex = 1;
            this.barCheckItemText.Id = 9;
            this.barCheckItemText.Name = "barCheckItemText";
            this.barCheckItemText.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemText_CheckedChanged);
            // 
            // cutItem1
            // 
            this.cutItem1.Id = 10;
            this.cutItem1.Name = "cutItem1";
            // 
            // copyItem1
            // 
            this.copyItem1.Id = 11;
            this.copyItem1.Name = "copyItem1";
            // 
            // pasteItem1
            // 
            this.pasteItem1.Id = 12;
            this.pasteItem1.Name = "pasteItem1";
            // 
            // insertPictureItem1
            // 
            this.insertPictureItem1.Id = 13;
            this.insertPictureItem1.Name = "insertPictureItem1";
            // 
            // bbi_new_list
            // 
            this.bbi_new_list.Caption = "New list";
            this.bbi_new_list.Id = 14;
            this.bbi_new_list.Name = "bbi_new_list";
            this.bbi_new_list.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbi_new_list_ItemClick);
            // 
            // barButtonEditList
            // 
            this.barButtonEditList.Caption = "Edit list";
            this.barButtonEditList.Id = 15;
            this.barButtonEditList.Name = "barButtonEditList";
            this.barButtonEditList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonEditList_ItemClick);
            // 
            // barButtonInsert
            // 
            this.barButtonInsert.Caption = "Insert field";
            this.barButtonInsert.Id = 16;
            this.barButtonInsert.Name = "barButtonInsert";
            this.barButtonInsert.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonInsert_ItemClick);
            // 
            // barButtonPreview
            // 
            this.barButtonPreview.Caption = "Preview";
            this.barButtonPreview.Id = 17;
            this.barButtonPreview.Name = "barButtonPreview";
            this.barButtonPreview.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonPreview_ItemClick);
            // 
            // bbi_check
            // 
            this.bbi_check.Caption = "Check spelling";
            this.bbi_check.Id = 18;
            this.bbi_check.Name = "bbi_check";
            this.bbi_check.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbi_check_ItemClick);
            // 
            // bbi_liveCheck
            // 
            this.bbi_liveCheck.Caption = "Check while typing";
            this.bbi_liveCheck.Id = 19;
            this.bbi_liveCheck.Name = "bbi_liveCheck";
            this.bbi_liveCheck.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.bbi_liveCheck_CheckedChanged);
            // 
            // bbi_dicts
            // 
            this.bbi_dicts.Caption = "Dictionaries";
            this.bbi_dicts.Id = 20;
            this.bbi_dicts.Name = "bbi_dicts";
            this.bbi_dicts.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbi_dicts_ItemClick);
            // 
            // bbi_Language
            // 
            this.bbi_Language.Caption = "Language";
            this.bbi_Language.Edit = this.repositoryItemComboBoxLanguage;
            this.bbi_Language.Id = 21;
            this.bbi_Language.Name = "bbi_Language";
            this.bbi_Language.Width = 150;
            this.bbi_Language.EditValueChanged += new System.EventHandler(this.bbi_Language_EditValueChanged);
            // 
            // repositoryItemComboBoxLanguage
            // 
            this.repositoryItemComboBoxLanguage.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // barButtonItemAddFile
            // 
            this.barButtonItemAddFile.Caption = "Add file";
            this.barButtonItemAddFile.Id = 22;
            this.barButtonItemAddFile.Name = "barButtonItemAddFile";
            this.barButtonItemAddFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAddFile_ItemClick);
            // 
            // barButtonItemDelFile
            // 
            this.barButtonItemDelFile.Caption = "Remove";
            this.barButtonItemDelFile.Id = 23;
            this.barButtonItemDelFile.Name = "barButtonItemDelFile";
            this.barButtonItemDelFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDelFile_ItemClick);
            // 
            // barButtonItemOpenAttachment
            // 
            this.barButtonItemOpenAttachment.Caption = "Open";
            this.barButtonItemOpenAttachment.Id = 24;
            this.barButtonItemOpenAttachment.Name = "barButtonItemOpenAttachment";
            this.barButtonItemOpenAttachment.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemOpenAttachment_ItemClick);
            // 
            // barButtonItemImage
            // 
            this.barButtonItemImage.Caption = "Paste image";
            this.barButtonItemImage.Id = 25;
            this.barButtonItemImage.Name = "barButtonItemImage";
            this.barButtonItemImage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemImage_ItemClick);
            // 
            // ribbonPageMail
            // 
            this.ribbonPageMail.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup1,
            this.clipboardRibbonPageGroup1,
            this.fontRibbonPageGroup1,
            this.paragraphRibbonPageGroup2,
            this.illustrationsRibbonPageGroup2,
            this.ribbonPageGroup2,
            this.rpgSignatures,
            this.ribbonPageGroup3,
            this.ribbonPageGroupFormat});
            this.ribbonPageMail.Name = "ribbonPageMail";
            this.ribbonPageMail.Text = "Message";
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemSend);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemSaveTemplate);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemCancel);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.Text = "Send";
            // 
            // clipboardRibbonPageGroup1
            // 
            this.clipboardRibbonPageGroup1.ItemLinks.Add(this.cutItem1);
            this.clipboardRibbonPageGroup1.ItemLinks.Add(this.copyItem1);
            this.clipboardRibbonPageGroup1.ItemLinks.Add(this.pasteItem1);
            this.clipboardRibbonPageGroup1.Name = "clipboardRibbonPageGroup1";
            // 
            // fontRibbonPageGroup1
            // 
            this.fontRibbonPageGroup1.Name = "fontRibbonPageGroup1";
            // 
            // paragraphRibbonPageGroup2
            // 
            this.paragraphRibbonPageGroup2.Name = "paragraphRibbonPageGroup2";
            // 
            // illustrationsRibbonPageGroup2
            // 
            this.illustrationsRibbonPageGroup2.ItemLinks.Add(this.insertPictureItem1);
            this.illustrationsRibbonPageGroup2.Name = "illustrationsRibbonPageGroup2";
            // 
            // ribbonPageGroup2
            // 
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonItemAddAtt);
            this.ribbonPageGroup2.Name = "ribbonPageGroup2";
            this.ribbonPageGroup2.Text = "Include";
            // 
            // rpgSignatures
            // 
            this.rpgSignatures.ItemLinks.Add(this.bbiAddSignature);
            this.rpgSignatures.Name = "rpgSignatures";
            this.rpgSignatures.Text = "Signatures";
            // 
            // ribbonPageGroup3
            // 
            this.ribbonPageGroup3.ItemLinks.Add(this.barButtonTracking);
            this.ribbonPageGroup3.Name = "ribbonPageGroup3";
            this.ribbonPageGroup3.Text = "Options";
            // 
            // ribbonPageGroupFormat
            // 
            this.ribbonPageGroupFormat.ItemLinks.Add(this.barCheckItemHtml);
            this.ribbonPageGroupFormat.ItemLinks.Add(this.barCheckItemText);
            this.ribbonPageGroupFormat.Name = "ribbonPageGroupFormat";
            this.ribbonPageGroupFormat.Text = "Format";
            // 
            // ribbonPageMailMerge
            // 
            this.ribbonPageMailMerge.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup4});
            this.ribbonPageMailMerge.Name = "ribbonPageMailMerge";
            this.ribbonPageMailMerge.Text = "Mail merge";
            // 
            // ribbonPageGroup4
            // 
            this.ribbonPageGroup4.ItemLinks.Add(this.bbi_new_list);
            this.ribbonPageGroup4.ItemLinks.Add(this.barButtonEditList);
            this.ribbonPageGroup4.ItemLinks.Add(this.barButtonInsert, true);
            this.ribbonPageGroup4.ItemLinks.Add(this.barButtonPreview);
            this.ribbonPageGroup4.Name = "ribbonPageGroup4";
            this.ribbonPageGroup4.Text = "Mail merge";
            // 
            // ribbonPage1
            // 
            this.ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup5,
            this.ribbonPageGroup6});
            this.ribbonPage1.Name = "ribbonPage1";
            this.ribbonPage1.Text = "Spelling";
            // 
            // ribbonPageGroup5
            // 
            this.ribbonPageGroup5.ItemLinks.Add(this.bbi_check);
            this.ribbonPageGroup5.ItemLinks.Add(this.bbi_liveCheck);
            this.ribbonPageGroup5.ItemLinks.Add(this.bbi_dicts);
            this.ribbonPageGroup5.Name = "ribbonPageGroup5";
            this.ribbonPageGroup5.Text = "Spelling";
            // 
            // ribbonPageGroup6
            // 
            this.ribbonPageGroup6.ItemLinks.Add(this.bbi_Language);
            this.ribbonPageGroup6.Name = "ribbonPageGroup6";
            this.ribbonPageGroup6.Text = "Language";
            // 
            // popupMenuAtt
            // 
            this.popupMenuAtt.ItemLinks.Add(this.barButtonItemAddFile);
            this.popupMenuAtt.ItemLinks.Add(this.barButtonItemImage);
            this.popupMenuAtt.ItemLinks.Add(this.barButtonItemOpenAttachment, true);
            this.popupMenuAtt.ItemLinks.Add(this.barButtonItemDelFile);
            this.popupMenuAtt.Name = "popupMenuAtt";
            this.popupMenuAtt.Ribbon = this.ribbonControl1;
            this.popupMenuAtt.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenuAtt_BeforePopup);
            // 
            // richEditBarController1
            // 
            this.richEditBarController1.BarItems.Add(this.cutItem1);
            this.richEditBarController1.BarItems.Add(this.copyItem1);
            this.richEditBarController1.BarItems.Add(this.pasteItem1);
            this.richEditBarController1.BarItems.Add(this.insertPictureItem1);
            this.richEditBarController1.RichEditControl = this.richEditControl1;
            // 
            // panelControlHeader
            // 
            this.panelControlHeader.Controls.Add(this.labelControl1);
            this.panelControlHeader.Controls.Add(this.comboBoxEditAccounts);
            this.panelControlHeader.Controls.Add(this.simpleButtonTo);
            this.panelControlHeader.Controls.Add(this.emailAddressEditTo);
            this.panelControlHeader.Controls.Add(this.simpleButtonCC);
            this.panelControlHeader.Controls.Add(this.emailAddressEditCC);
            this.panelControlHeader.Controls.Add(this.simpleButtonBCC);
            this.panelControlHeader.Controls.Add(this.emailAddressEditBCC);
            this.panelControlHeader.Controls.Add(this.labelControl2);
            this.panelControlHeader.Controls.Add(this.textEditSubject);
            this.panelControlHeader.Controls.Add(this.gridControlAtt);
            this.panelControlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControlHeader.Name = "panelControlHeader";
            this.panelControlHeader.Size = new System.Drawing.Size(1044, 148);
            this.panelControlHeader.TabIndex = 1;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(12, 12);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(75, 13);
            this.labelControl1.Text = "From:";
            // 
            // comboBoxEditAccounts
            // 
            this.comboBoxEditAccounts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxEditAccounts.Location = new System.Drawing.Point(93, 9);
            this.comboBoxEditAccounts.Name = "comboBoxEditAccounts";
            this.comboBoxEditAccounts.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditAccounts.Size = new System.Drawing.Size(669, 20);
            this.comboBoxEditAccounts.TabIndex = 0;
            this.comboBoxEditAccounts.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.comboBoxEditAccounts_EditValueChanging);
            this.comboBoxEditAccounts.Enter += new System.EventHandler(this.headerField_Enter);
            this.comboBoxEditAccounts.Leave += new System.EventHandler(this.headerField_Leave);
            // 
            // simpleButtonTo
            // 
            this.simpleButtonTo.Location = new System.Drawing.Point(12, 36);
            this.simpleButtonTo.Name = "simpleButtonTo";
            this.simpleButtonTo.Size = new System.Drawing.Size(75, 22);
            this.simpleButtonTo.TabIndex = 1;
            this.simpleButtonTo.Text = "To...";
            this.simpleButtonTo.Click += new System.EventHandler(this.simpleButtonTo_Click);
            // 
            // emailAddressEditTo
            // 
            this.emailAddressEditTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.emailAddressEditTo.Location = new System.Drawing.Point(93, 36);
            this.emailAddressEditTo.Name = "emailAddressEditTo";
            this.emailAddressEditTo.Size = new System.Drawing.Size(669, 22);
            this.emailAddressEditTo.TabIndex = 2;
            this.emailAddressEditTo.ContentChanged += new System.EventHandler(this.control_TextChanged);
            this.emailAddressEditTo.Enter += new System.EventHandler(this.headerField_Enter);
            this.emailAddressEditTo.Leave += new System.EventHandler(this.headerField_Leave);
            // 
            // simpleButtonCC
            // 
            this.simpleButtonCC.Location = new System.Drawing.Point(12, 63);
            this.simpleButtonCC.Name = "simpleButtonCC";
            this.simpleButtonCC.Size = new System.Drawing.Size(75, 22);
            this.simpleButtonCC.TabIndex = 3;
            this.simpleButtonCC.Text = "CC...";
            this.simpleButtonCC.Click += new System.EventHandler(this.simpleButtonCC_Click);
            // 
            // emailAddressEditCC
            // 
            this.emailAddressEditCC.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.emailAddressEditCC.Location = new System.Drawing.Point(93, 63);
            this.emailAddressEditCC.Name = "emailAddressEditCC";
            this.emailAddressEditCC.Size = new System.Drawing.Size(669, 22);
            this.emailAddressEditCC.TabIndex = 4;
            this.emailAddressEditCC.ContentChanged += new System.EventHandler(this.control_TextChanged);
            this.emailAddressEditCC.Enter += new System.EventHandler(this.headerField_Enter);
            this.emailAddressEditCC.Leave += new System.EventHandler(this.headerField_Leave);
            // 
            // simpleButtonBCC
            // 
            this.simpleButtonBCC.Location = new System.Drawing.Point(12, 90);
            this.simpleButtonBCC.Name = "simpleButtonBCC";
            this.simpleButtonBCC.Size = new System.Drawing.Size(75, 22);
            this.simpleButtonBCC.TabIndex = 5;
            this.simpleButtonBCC.Text = "BCC...";
            this.simpleButtonBCC.Click += new System.EventHandler(this.simpleButtonBCC_Click);
            // 
            // emailAddressEditBCC
            // 
            this.emailAddressEditBCC.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.emailAddressEditBCC.Location = new System.Drawing.Point(93, 90);
            this.emailAddressEditBCC.Name = "emailAddressEditBCC";
            this.emailAddressEditBCC.Size = new System.Drawing.Size(669, 22);
            this.emailAddressEditBCC.TabIndex = 6;
            this.emailAddressEditBCC.ContentChanged += new System.EventHandler(this.control_TextChanged);
            this.emailAddressEditBCC.Enter += new System.EventHandler(this.headerField_Enter);
            this.emailAddressEditBCC.Leave += new System.EventHandler(this.headerField_Leave);
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(12, 120);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(75, 13);
            this.labelControl2.Text = "Subject:";
            // 
            // textEditSubject
            // 
            this.textEditSubject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textEditSubject.Location = new System.Drawing.Point(93, 117);
            this.textEditSubject.Name = "textEditSubject";
            this.textEditSubject.Size = new System.Drawing.Size(669, 20);
            this.textEditSubject.TabIndex = 7;
            this.textEditSubject.TextChanged += new System.EventHandler(this.control_TextChanged);
            this.textEditSubject.Enter += new System.EventHandler(this.headerField_Enter);
            this.textEditSubject.Leave += new System.EventHandler(this.headerField_Leave);
            // 
            // gridControlAtt
            // 
            this.gridControlAtt.AllowDrop = true;
            this.gridControlAtt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControlAtt.Location = new System.Drawing.Point(772, 9);
            this.gridControlAtt.MainView = this.gridViewAtt;
            this.gridControlAtt.Name = "gridControlAtt";
            this.gridControlAtt.Size = new System.Drawing.Size(260, 128);
            this.gridControlAtt.TabIndex = 8;
            this.gridControlAtt.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewAtt});
            this.gridControlAtt.DragDrop += new System.Windows.Forms.DragEventHandler(this.gridControlAtt_DragDrop);
            this.gridControlAtt.DragOver += new System.Windows.Forms.DragEventHandler(this.gridControlAtt_DragOver);
            // 
            // gridViewAtt
            // 
            this.gridViewAtt.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnName,
            this.gridColumnSize});
            this.gridViewAtt.GridControl = this.gridControlAtt;
            this.gridViewAtt.Name = "gridViewAtt";
            this.gridViewAtt.OptionsBehavior.Editable = false;
            this.gridViewAtt.OptionsView.ShowGroupPanel = false;
            this.gridViewAtt.RowCellClick += new DevExpress.XtraGrid.Views.Grid.RowCellClickEventHandler(this.gridViewAtt_RowCellClick);
            this.gridViewAtt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.gridViewAtt_KeyUp);
            this.gridViewAtt.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridViewAtt_MouseUp);
            // 
            // gridColumnName
            // 
            this.gridColumnName.Caption = "Attachment";
            this.gridColumnName.FieldName = "DisplayName";
            this.gridColumnName.Name = "gridColumnName";
            this.gridColumnName.Visible = true;
            this.gridColumnName.VisibleIndex = 0;
            this.gridColumnName.Width = 180;
            // 
            // gridColumnSize
            // 
            this.gridColumnSize.Caption = "Size";
            this.gridColumnSize.FieldName = "Size";
            this.gridColumnSize.Name = "gridColumnSize";
            this.gridColumnSize.Visible = true;
            this.gridColumnSize.VisibleIndex = 1;
            this.gridColumnSize.Width = 70;
            // 
            // richEditControl1
            // 
            this.richEditControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richEditControl1.MenuManager = this.ribbonControl1.Manager;
            this.richEditControl1.Name = "richEditControl1";
            this.richEditControl1.TabIndex = 2;
            this.richEditControl1.BeforeExport += new DevExpress.XtraRichEdit.BeforeExportEventHandler(this.richEditControl1_BeforeExport);
            this.richEditControl1.BeforeImport += new DevExpress.XtraRichEdit.BeforeImportEventHandler(this.richEditControl1_BeforeImport);
            this.richEditControl1.PreparePopupMenu += new DevExpress.XtraRichEdit.PreparePopupMenuEventHandler(this.richEditControl1_PreparePopupMenu);
            this.richEditControl1.TextChanged += new System.EventHandler(this.control_TextChanged);
            this.richEditControl1.Enter += new System.EventHandler(this.richEditControl1_Enter);
            this.richEditControl1.Leave += new System.EventHandler(this.richEditControl1_Leave);
            // 
            // openFileDialogAtt
            // 
            this.openFileDialogAtt.Multiselect = true;
            // 
            // MailDetail
            // 
            this.ClientSize = new System.Drawing.Size(1044, 718);
            this.Controls.Add(this.richEditControl1);
            this.Controls.Add(this.panelControlHeader);
            this.Controls.Add(this.ribbonControl1);
            this.Name = "MailDetail";
            this.Ribbon = this.ribbonControl1;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Message";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MailDetail_FormClosing);
            this.Load += new System.EventHandler(this.MailDetail_Load);
            this.Shown += new System.EventHandler(this.MailDetail_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuSignatures)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuTracking)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuAtt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.richEditBarController1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlAtt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewAtt)).EndInit();
            this.panelControlHeader.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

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
