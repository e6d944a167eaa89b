/*
 * Lets the user edit two category trees, appointments and contacts, each on its own tab of a
 * dialog. When the form opens, each tree is bound to a list of clones of the categories from
 * App.Instance. Adding, deleting, editing and dragging to a new parent all act on those copies,
 * and the originals stay in the old lists. When OK is clicked, each old list is compared with its
 * edit list, and the differences are sent to App.Instance: new items are added, missing ones
 * deleted and changed ones saved. Nothing reaches App.Instance before OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BLL;
using BLL.Trace;
using BLL.Utilities;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

namespace Gartarel.Views
{
    public class CategoryView : XtraForm
    {
        /// <summary>
        /// When showContacts is true, the contacts tab is selected on open. InitDataBinding must
        /// run after InitializeComponent because it sets DataSource on tree lists that
        /// InitializeComponent creates.
        /// </summary>
        public CategoryView(bool showContacts)
        {
            InitializeComponent();
            InitDataBinding();

            if (showContacts)
            {
                xtraTabControl1.SelectedTabPage = xtraTabPage2;
            }
        }

        /// <summary>
        /// Categories exactly as returned by App.Instance; on OK they are the baseline against
        /// which the edit lists are compared to find new, deleted and changed items.
        /// </summary>
        IEnumerable<Category> oldListACats;
        IEnumerable<Category> oldListCCats;

        /// <summary>
        /// Clones shown in the trees, which every UI edit changes. A BindingList is used so that
        /// Add and Remove show up in the bound tree list.
        /// </summary>
        private BindingList<Category> editListACats;
        private BindingList<Category> editListCCats;

        private void InitDataBinding()
        {
            try
            {
                // The flag selects the set: false gives appointment categories, true gives contact
                // categories, matching the use of IsContactCategory in the delete handler.
                var apptCats = App.Instance.GetCategories(false);
                oldListACats = apptCats;
                editListACats = new BindingList<Category>();
                foreach (var apptCategory in apptCats)
                {
                    // Cloning keeps edits off the stored objects until OK, when the comparer pairs
                    // each clone with its original.
                    editListACats.Add((Category)apptCategory.Clone());
                }
                treeListCategoriesAppt.DataSource = editListACats;
                // Nodes are expanded up front because ShowButtons is false, which hides the expand
                // buttons.
                treeListCategoriesAppt.ExpandAll();

                var conCats = App.Instance.GetCategories(true);
                oldListCCats = conCats;
                editListCCats = new BindingList<Category>();
                foreach (var conCategory in conCats)
                {
                    editListCCats.Add((Category)conCategory.Clone());
                }
                treeListCatCon.DataSource = editListCCats;
                treeListCatCon.ExpandAll();
            }
            catch (Exception ex)
            {
                // The failure is only traced, so the form still opens, possibly with one or both
                // trees unbound.
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Error in Category View");
            }
        }

        private void CategoryView_Load(object sender, EventArgs e)
        {

        }

        private void treeListCategories_GetStateImage(object sender, GetStateImageEventArgs e)
        {

        }

        private void simpleButtonAdd_Click(object sender, EventArgs e)
        {
            // Both Add buttons share this handler, and the sender decides which tab and list get
            // the new category.
            bool isCon = (sender == simpleButtonAddCon);
            var dlg = new CategoryDetailView();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The new category is only added to the edit list, so it shows up as a new item
                // when OK is processed.
                Category category = ObjectFactory.CreateCategory();
                category.Name = dlg.Catname;
                category.Color = dlg.CatColor;
                category.Picture = dlg.CatImage;

                if (isCon)
                {
                    category.FolderType = FolderTypes.Contacts;
                    editListCCats.Add(category);
                }
                else
                {
                    category.FolderType = FolderTypes.Appointments;
                    editListACats.Add(category);
                }
            }
        }

        private void simpleButtonDelete_Click(object sender, EventArgs e)
        {
            // Both Delete buttons share this handler, and the sender picks which tree's focused
            // node is read. cat is null when no node is focused, and then nothing happens.
            bool isCon = (sender == simpleButtonDelCon);
            Category cat = null;
            if (isCon)
            {
                cat = treeListCatCon.GetDataRecordByNode(treeListCatCon.FocusedNode) as Category;
            }
            else
            {
                cat = treeListCategoriesAppt.GetDataRecordByNode(treeListCategoriesAppt.FocusedNode) as Category;
            }
            if (cat != null)
            {
                // Child categories are found in the stored list from App.Instance by matching
                // Parent.OID. If there are any, the user must confirm, and No is the default
                // button.
                if (App.Instance.GetCategories(cat.IsContactCategory).Where(pCat => pCat.Parent != null && pCat.Parent.OID == cat.OID).Any())
                {
                    if (DevExpress.XtraEditors.XtraMessageBox.Show(this, Resources.Strings.MSG_DEL_CAT_TEXT,
                        Resources.Strings.MSG_DEL_CAT_CAPTION, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
                        MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    {
                        return;
                    }
                }

                // The list is chosen by the category's own IsContactCategory flag, not by which
                // button was pressed.
                if (cat.IsContactCategory)
                {
                    editListCCats.Remove(cat);
                }
                else
                {
                    editListACats.Remove(cat);
                }
            }
        }

        private void TreeListCategoriesApptNeu_AfterDragNode(object sender, AfterDragNodeEventArgs e)
        {
            var newParentNode = e.Node.ParentNode;
            // A node dropped at top level has no parent node, so its Parent is cleared.
            if (newParentNode != null)
            {
                // The tree takes its hierarchy from ParentOid, so setting Parent keeps the
                // Category in step with its new position, and the comparer can see the change on
                // OK.
                var newParent = treeListCategoriesAppt.GetDataRecordByNode(newParentNode) as Category;
                var currentCategory = treeListCategoriesAppt.GetDataRecordByNode(e.Node) as Category;
                currentCategory.Parent = newParent;
            }
            else
            {
                var currentCategory = treeListCategoriesAppt.GetDataRecordByNode(e.Node) as Category;
                currentCategory.Parent = null;
            }
        }

        private void TreeListCatConNeu_AfterDragNode(object sender, AfterDragNodeEventArgs e)
        {
            // Same as the appointments handler, applied to the contacts tree.
            var newParentNode = e.Node.ParentNode;
            if (newParentNode != null)
            {
                var newParent = treeListCatCon.GetDataRecordByNode(newParentNode) as Category;
                var currentCategory = treeListCatCon.GetDataRecordByNode(e.Node) as Category;
                currentCategory.Parent = newParent;
            }
            else
            {
                var currentCategory = treeListCatCon.GetDataRecordByNode(e.Node) as Category;
                currentCategory.Parent = null;
            }
        }

        /// <summary>
        /// simpleButtonOk carries DialogResult.OK, so the form closes after this handler returns.
        /// Appointment categories are saved before contact categories.
        /// </summary>
        private void simpleButtonOk_Click(object sender, EventArgs e)
        {
            // Save changes
            ListComparerById<Category> comp = new ListComparerById<Category>(oldListACats, editListACats);
            SaveChanges(comp);

            comp = new ListComparerById<Category>(oldListCCats, editListCCats);
            SaveChanges(comp);
        }

        private void SaveChanges(ListComparerById<Category> comp)
        {
            // Adds run first, then deletes, then updates. Each call is waited on before the next
            // one starts, so they run one at a time in this order.
            foreach (var newItem in comp.NewItems)
            {
                App.Instance.AddCategorie(newItem).Wait();
            }

            foreach (var delItem in comp.DeletedItems)
            {
                App.Instance.DeleteCategory(delItem).Wait();
            }

            foreach (var item in comp.GetChangedItemsAsComparedObjects())
            {
                // StoreObject is the original from the old list and ModifiedTempObject is the
                // edited clone. The original is reloaded from the clone, and then the clone is
                // passed to SaveObject.
                Category origItem = (Category)item.StoreObject;
                Category tempItem = (Category)item.ModifiedTempObject;
                origItem.Reload(tempItem);
                App.Instance.SaveObject(tempItem);
            }
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {

        }

        private void CategoryView_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void labelControl2_Click(object sender, EventArgs e)
        {

        }

        private void treeListCategoriesAppt_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            // Delete and Edit are enabled only while a node has focus.
            simpleButtonDeleteAppt.Enabled = treeListCategoriesAppt.FocusedNode != null;
            simpleButtonEditAppt.Enabled = treeListCategoriesAppt.FocusedNode != null;
        }

        private void treeListCatCon_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            simpleButtonEditCon.Enabled = treeListCatCon.FocusedNode != null;
            simpleButtonDelCon.Enabled = treeListCatCon.FocusedNode != null;
        }

        private void simpleButtonEdit_Click(object sender, EventArgs e)
        {
            // The sender picks the tree, so the double-click handlers pass the matching Edit
            // button to reach the right tree.
            TreeList tli = (sender == simpleButtonEditCon) ? treeListCatCon : treeListCategoriesAppt;

            var currentCategory = tli.GetDataRecordByNode(tli.FocusedNode) as Category;
            if (currentCategory != null)
            {
                var dlg = new CategoryDetailView();
                dlg.Catname = currentCategory.Name;
                dlg.CatColor = currentCategory.Color;
                dlg.CatImage = currentCategory.Picture;
                // Values are copied back only on OK. Cancelling the detail dialog leaves the
                // category unchanged.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    currentCategory.Name = dlg.Catname;
                    currentCategory.Color = dlg.CatColor;
                    currentCategory.Picture = dlg.CatImage;
                }
            }
        }

        private void treeListCategoriesAppt_DoubleClick(object sender, EventArgs e)
        {
            // A null EventArgs is passed because the handler ignores it.
            simpleButtonEdit_Click(simpleButtonEditAppt, null);

        }

        private void treeListCatCon_DoubleClick(object sender, EventArgs e)
        {
            simpleButtonEdit_Click(simpleButtonEditCon, null);

        }

        private IContainer components;
        private TreeList treeListCategoriesAppt;
        private TreeListColumn treeListColumn1;
        private RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private XtraTabControl xtraTabControl1;
        private XtraTabPage xtraTabPage1;
        private XtraTabPage xtraTabPage2;
        private SimpleButton simpleButtonDeleteAppt;
        private SimpleButton simpleButtonAddAppt;
        private TreeListColumn treeListColumn2;
        private TreeListColumn treeListColumn3;
        private RepositoryItemPictureEdit repositoryItemPictureEdit1;
        private RepositoryItemColorEdit repositoryItemColorEdit1;
        private LabelControl labelControl1;
        private SimpleButton simpleButton1;
        private SimpleButton simpleButtonOk;
        private ImageList imageList1;
        private LabelControl labelControl2;
        private SimpleButton simpleButtonDelCon;
        private SimpleButton simpleButtonAddCon;
        private TreeList treeListCatCon;
        private TreeListColumn treeListColumn4;
        private RepositoryItemPictureEdit repositoryItemPictureEdit2;
        private TreeListColumn treeListColumn5;
        private TreeListColumn treeListColumn6;
        private RepositoryItemColorEdit repositoryItemColorEdit2;
        private RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private SimpleButton simpleButtonEditAppt;
        private SimpleButton simpleButtonEditCon;

        /// <summary>
        /// The components container is disposed only when disposing is true and it exists; after
        /// that, the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both trees get the same setup. KeyFieldName OID and ParentFieldName ParentOid make each
        /// tree list build its hierarchy from a flat list. DragNodes is on and Editable is off, so
        /// names, colors and pictures can be changed only through the detail dialog. The Cancel
        /// button carries DialogResult.Cancel and does nothing else, so closing with it saves
        /// nothing.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CategoryView));
            treeListCategoriesAppt = new TreeList();
            treeListColumn2 = new TreeListColumn();
            repositoryItemPictureEdit1 = new RepositoryItemPictureEdit();
            treeListColumn1 = new TreeListColumn();
            treeListColumn3 = new TreeListColumn();
            repositoryItemColorEdit1 = new RepositoryItemColorEdit();
            repositoryItemCheckEdit1 = new RepositoryItemCheckEdit();
            imageList1 = new ImageList();
            xtraTabControl1 = new XtraTabControl();
            xtraTabPage1 = new XtraTabPage();
            simpleButtonEditAppt = new SimpleButton();
            labelControl1 = new LabelControl();
            simpleButtonDeleteAppt = new SimpleButton();
            simpleButtonAddAppt = new SimpleButton();
            xtraTabPage2 = new XtraTabPage();
            simpleButtonEditCon = new SimpleButton();
            labelControl2 = new LabelControl();
            simpleButtonDelCon = new SimpleButton();
            simpleButtonAddCon = new SimpleButton();
            treeListCatCon = new TreeList();
            treeListColumn4 = new TreeListColumn();
            repositoryItemPictureEdit2 = new RepositoryItemPictureEdit();
            treeListColumn5 = new TreeListColumn();
            treeListColumn6 = new TreeListColumn();
            repositoryItemColorEdit2 = new RepositoryItemColorEdit();
            repositoryItemCheckEdit2 = new RepositoryItemCheckEdit();
            simpleButton1 = new SimpleButton();
            simpleButtonOk = new SimpleButton();
            ((ISupportInitialize)treeListCategoriesAppt).BeginInit();
            ((ISupportInitialize)repositoryItemPictureEdit1).BeginInit();
            ((ISupportInitialize)repositoryItemColorEdit1).BeginInit();
            ((ISupportInitialize)repositoryItemCheckEdit1).BeginInit();
            ((ISupportInitialize)xtraTabControl1).BeginInit();
            xtraTabControl1.SuspendLayout();
            xtraTabPage1.SuspendLayout();
            xtraTabPage2.SuspendLayout();
            ((ISupportInitialize)treeListCatCon).BeginInit();
            ((ISupportInitialize)repositoryItemPictureEdit2).BeginInit();
            ((ISupportInitialize)repositoryItemColorEdit2).BeginInit();
            ((ISupportInitialize)repositoryItemCheckEdit2).BeginInit();
            SuspendLayout();
            // 
            // treeListCategoriesAppt
            // 
            resources.ApplyResources(treeListCategoriesAppt, "treeListCategoriesAppt");
            treeListCategoriesAppt.BorderStyle = BorderStyles.NoBorder;
            treeListCategoriesAppt.Columns.AddRange(new TreeListColumn[] { treeListColumn2, treeListColumn1, treeListColumn3 });
            treeListCategoriesAppt.KeyFieldName = "OID";
            treeListCategoriesAppt.Name = "treeListCategoriesAppt";
            treeListCategoriesAppt.OptionsBehavior.DragNodes = true;
            treeListCategoriesAppt.OptionsBehavior.Editable = false;
            treeListCategoriesAppt.OptionsBehavior.ImmediateEditor = false;
            treeListCategoriesAppt.OptionsSelection.EnableAppearanceFocusedCell = false;
            treeListCategoriesAppt.OptionsView.ShowButtons = false;
            treeListCategoriesAppt.OptionsView.ShowFocusedFrame = false;
            treeListCategoriesAppt.OptionsView.ShowHorzLines = false;
            treeListCategoriesAppt.OptionsView.ShowIndicator = false;
            treeListCategoriesAppt.OptionsView.ShowRoot = false;
            treeListCategoriesAppt.OptionsView.ShowVertLines = false;
            treeListCategoriesAppt.ParentFieldName = "ParentOid";
            treeListCategoriesAppt.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemCheckEdit1, repositoryItemPictureEdit1, repositoryItemColorEdit1 });
            treeListCategoriesAppt.TreeLineStyle = LineStyle.None;
            treeListCategoriesAppt.GetStateImage += new GetStateImageEventHandler(treeListCategories_GetStateImage);
            treeListCategoriesAppt.AfterDragNode += new AfterDragNodeEventHandler(TreeListCategoriesApptNeu_AfterDragNode);
            treeListCategoriesAppt.FocusedNodeChanged += new FocusedNodeChangedEventHandler(treeListCategoriesAppt_FocusedNodeChanged);
            treeListCategoriesAppt.DoubleClick += new EventHandler(treeListCategoriesAppt_DoubleClick);
            // 
            // treeListColumn2
            // 
            resources.ApplyResources(treeListColumn2, "treeListColumn2");
            treeListColumn2.ColumnEdit = repositoryItemPictureEdit1;
            treeListColumn2.FieldName = "Picture";
            treeListColumn2.Name = "treeListColumn2";
            // 
            // repositoryItemPictureEdit1
            // 
            repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
            resources.ApplyResources(repositoryItemPictureEdit1, "repositoryItemPictureEdit1");
            repositoryItemPictureEdit1.SizeMode = PictureSizeMode.Squeeze;
            // 
            // treeListColumn1
            // 
            resources.ApplyResources(treeListColumn1, "treeListColumn1");
            treeListColumn1.FieldName = "Name";
            treeListColumn1.Name = "treeListColumn1";
            // 
            // treeListColumn3
            // 
            resources.ApplyResources(treeListColumn3, "treeListColumn3");
            treeListColumn3.ColumnEdit = repositoryItemColorEdit1;
            treeListColumn3.FieldName = "Color";
            treeListColumn3.Name = "treeListColumn3";
            // 
            // repositoryItemColorEdit1
            // 
            resources.ApplyResources(repositoryItemColorEdit1, "repositoryItemColorEdit1");
            repositoryItemColorEdit1.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)resources.GetObject("repositoryItemColorEdit1.Buttons")) });
            repositoryItemColorEdit1.ColorAlignment = HorzAlignment.Center;
            repositoryItemColorEdit1.Name = "repositoryItemColorEdit1";
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // imageList1
            // 
            imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = Color.Transparent;
            imageList1.Images.SetKeyName(0, "clockprev_16.png");
            imageList1.Images.SetKeyName(1, "copyprev_16.png");
            // 
            // xtraTabControl1
            // 
            resources.ApplyResources(xtraTabControl1, "xtraTabControl1");
            xtraTabControl1.Name = "xtraTabControl1";
            xtraTabControl1.SelectedTabPage = xtraTabPage1;
            xtraTabControl1.TabPages.AddRange(new XtraTabPage[] { xtraTabPage1, xtraTabPage2 });
            // 
            // xtraTabPage1
            // 
            xtraTabPage1.Controls.Add(simpleButtonEditAppt);
            xtraTabPage1.Controls.Add(labelControl1);
            xtraTabPage1.Controls.Add(simpleButtonDeleteAppt);
            xtraTabPage1.Controls.Add(simpleButtonAddAppt);
            xtraTabPage1.Controls.Add(treeListCategoriesAppt);
            xtraTabPage1.Image = (Image)resources.GetObject("xtraTabPage1.Image");
            xtraTabPage1.Name = "xtraTabPage1";
            resources.ApplyResources(xtraTabPage1, "xtraTabPage1");
            // 
            // simpleButtonEditAppt
            // 
            resources.ApplyResources(simpleButtonEditAppt, "simpleButtonEditAppt");
            simpleButtonEditAppt.Name = "simpleButtonEditAppt";
            simpleButtonEditAppt.Click += new EventHandler(simpleButtonEdit_Click);
            // 
            // labelControl1
            // 
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";
            // 
            // simpleButtonDeleteAppt
            // 
            resources.ApplyResources(simpleButtonDeleteAppt, "simpleButtonDeleteAppt");
            simpleButtonDeleteAppt.Name = "simpleButtonDeleteAppt";
            simpleButtonDeleteAppt.Click += new EventHandler(simpleButtonDelete_Click);
            // 
            // simpleButtonAddAppt
            // 
            resources.ApplyResources(simpleButtonAddAppt, "simpleButtonAddAppt");
            simpleButtonAddAppt.Name = "simpleButtonAddAppt";
            simpleButtonAddAppt.Click += new EventHandler(simpleButtonAdd_Click);
            // 
            // xtraTabPage2
            // 
            xtraTabPage2.Controls.Add(simpleButtonEditCon);
            xtraTabPage2.Controls.Add(labelControl2);
            xtraTabPage2.Controls.Add(simpleButtonDelCon);
            xtraTabPage2.Controls.Add(simpleButtonAddCon);
            xtraTabPage2.Controls.Add(treeListCatCon);
            xtraTabPage2.Image = (Image)resources.GetObject("xtraTabPage2.Image");
            xtraTabPage2.Name = "xtraTabPage2";
            resources.ApplyResources(xtraTabPage2, "xtraTabPage2");
            // 
            // simpleButtonEditCon
            // 
            resources.ApplyResources(simpleButtonEditCon, "simpleButtonEditCon");
            simpleButtonEditCon.Name = "simpleButtonEditCon";
            simpleButtonEditCon.Click += new EventHandler(simpleButtonEdit_Click);
            // 
            // labelControl2
            // 
            resources.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Name = "labelControl2";
            labelControl2.Click += new EventHandler(labelControl2_Click);
            // 
            // simpleButtonDelCon
            // 
            resources.ApplyResources(simpleButtonDelCon, "simpleButtonDelCon");
            simpleButtonDelCon.Name = "simpleButtonDelCon";
            simpleButtonDelCon.Click += new EventHandler(simpleButtonDelete_Click);
            // 
            // simpleButtonAddCon
            // 
            resources.ApplyResources(simpleButtonAddCon, "simpleButtonAddCon");
            simpleButtonAddCon.Name = "simpleButtonAddCon";
            simpleButtonAddCon.Click += new EventHandler(simpleButtonAdd_Click);
            // 
            // treeListCatCon
            // 
            resources.ApplyResources(treeListCatCon, "treeListCatCon");
            treeListCatCon.BorderStyle = BorderStyles.NoBorder;
            treeListCatCon.Columns.AddRange(new TreeListColumn[] { treeListColumn4, treeListColumn5, treeListColumn6 });
            treeListCatCon.KeyFieldName = "OID";
            treeListCatCon.Name = "treeListCatCon";
            treeListCatCon.OptionsBehavior.DragNodes = true;
            treeListCatCon.OptionsBehavior.Editable = false;
            treeListCatCon.OptionsBehavior.ImmediateEditor = false;
            treeListCatCon.OptionsSelection.EnableAppearanceFocusedCell = false;
            treeListCatCon.OptionsView.ShowButtons = false;
            treeListCatCon.OptionsView.ShowFocusedFrame = false;
            treeListCatCon.OptionsView.ShowHorzLines = false;
            treeListCatCon.OptionsView.ShowIndicator = false;
            treeListCatCon.OptionsView.ShowRoot = false;
            treeListCatCon.OptionsView.ShowVertLines = false;
            treeListCatCon.ParentFieldName = "ParentOid";
            treeListCatCon.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemCheckEdit2, repositoryItemPictureEdit2, repositoryItemColorEdit2 });
            treeListCatCon.TreeLineStyle = LineStyle.None;
            treeListCatCon.AfterDragNode += new AfterDragNodeEventHandler(TreeListCatConNeu_AfterDragNode);
            treeListCatCon.FocusedNodeChanged += new FocusedNodeChangedEventHandler(treeListCatCon_FocusedNodeChanged);
            treeListCatCon.DoubleClick += new EventHandler(treeListCatCon_DoubleClick);
            // 
            // treeListColumn4
            // 
            resources.ApplyResources(treeListColumn4, "treeListColumn4");
            treeListColumn4.ColumnEdit = repositoryItemPictureEdit2;
            treeListColumn4.FieldName = "Picture";
            treeListColumn4.Name = "treeListColumn4";
            // 
            // repositoryItemPictureEdit2
            // 
            repositoryItemPictureEdit2.Name = "repositoryItemPictureEdit2";
            resources.ApplyResources(repositoryItemPictureEdit2, "repositoryItemPictureEdit2");
            repositoryItemPictureEdit2.SizeMode = PictureSizeMode.Squeeze;
            // 
            // treeListColumn5
            // 
            resources.ApplyResources(treeListColumn5, "treeListColumn5");
            treeListColumn5.FieldName = "Name";
            treeListColumn5.Name = "treeListColumn5";
            // 
            // treeListColumn6
            // 
            resources.ApplyResources(treeListColumn6, "treeListColumn6");
            treeListColumn6.ColumnEdit = repositoryItemColorEdit2;
            treeListColumn6.FieldName = "Color";
            treeListColumn6.Name = "treeListColumn6";
            // 
            // repositoryItemColorEdit2
            // 
            resources.ApplyResources(repositoryItemColorEdit2, "repositoryItemColorEdit2");
            repositoryItemColorEdit2.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)resources.GetObject("repositoryItemColorEdit2.Buttons")) });
            repositoryItemColorEdit2.ColorAlignment = HorzAlignment.Center;
            repositoryItemColorEdit2.Name = "repositoryItemColorEdit2";
            // 
            // repositoryItemCheckEdit2
            // 
            resources.ApplyResources(repositoryItemCheckEdit2, "repositoryItemCheckEdit2");
            repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
            // 
            // simpleButton1
            // 
            resources.ApplyResources(simpleButton1, "simpleButton1");
            simpleButton1.DialogResult = DialogResult.Cancel;
            simpleButton1.Name = "simpleButton1";
            simpleButton1.Click += new EventHandler(simpleButton1_Click);
            // 
            // simpleButtonOk
            // 
            resources.ApplyResources(simpleButtonOk, "simpleButtonOk");
            simpleButtonOk.DialogResult = DialogResult.OK;
            simpleButtonOk.Name = "simpleButtonOk";
            simpleButtonOk.Click += new EventHandler(simpleButtonOk_Click);
            // 
            // CategoryView
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(simpleButtonOk);
            Controls.Add(simpleButton1);
            Controls.Add(xtraTabControl1);
            Name = "CategoryView";
            FormClosed += new FormClosedEventHandler(CategoryView_FormClosed);
            Load += new EventHandler(CategoryView_Load);
            ((ISupportInitialize)treeListCategoriesAppt).EndInit();
            ((ISupportInitialize)repositoryItemPictureEdit1).EndInit();
            ((ISupportInitialize)repositoryItemColorEdit1).EndInit();
            ((ISupportInitialize)repositoryItemCheckEdit1).EndInit();
            ((ISupportInitialize)xtraTabControl1).EndInit();
            xtraTabControl1.ResumeLayout(false);
            xtraTabPage1.ResumeLayout(false);
            xtraTabPage1.PerformLayout();
            xtraTabPage2.ResumeLayout(false);
            xtraTabPage2.PerformLayout();
            ((ISupportInitialize)treeListCatCon).EndInit();
            ((ISupportInitialize)repositoryItemPictureEdit2).EndInit();
            ((ISupportInitialize)repositoryItemColorEdit2).EndInit();
            ((ISupportInitialize)repositoryItemCheckEdit2).EndInit();
            ResumeLayout(false);
        }
    }
}
