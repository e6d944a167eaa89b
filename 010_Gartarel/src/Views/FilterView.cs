/*
 * Holds the calendar filter controls (six checkboxes, a checkable category list and a checkable
 * list of three busy states), builds an AppointmentViewFilter on request and raises the public
 * FilterChanged delegate when the user alters the selection. FilterView_Load fills the category
 * list from the model with every item checked and tagged with its Category. The AppointmentFilter
 * getter reads the controls into a new filter each time it is read. Bulk changes are kept from
 * raising one event per control in two ways: ignoreCheckEvents mutes the checkbox handler, and a
 * disabled list view mutes the item-check handler. The select-all and unselect-all buttons use
 * both, then raise FilterChanged once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using Gartarel.Components;
using EvbeBex;
using EvbeBex.ModelClasses;


namespace Gartarel.Views
{
    public class FilterView : DevComponents.DotNetBar.Office2007Form
    {

        /// <summary>
        /// Invoked with this form as sender and empty event args; listeners are expected to read
        /// AppointmentFilter again to get the new state.
        /// </summary>
        public EventHandler FilterChanged;
        /// <summary>
        /// True only while a select-all or unselect-all button sets the checkboxes, so
        /// checkBox_CheckedChanged stays silent during the batch.
        /// </summary>
        bool ignoreCheckEvents = false;


        #region windows code
        public FilterView()
        {
            InitializeComponent();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabPage tabPageCalendar;
        private Gartarel.Components.BorderPanel borderPanel1;
        private System.Windows.Forms.CheckBox checkBoxNonRecurring;
        private System.Windows.Forms.CheckBox checkBoxCalRecurring;
        private System.Windows.Forms.ListView listViewCalBusyStates;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ListView listViewCalCategories;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Button buttonUnselectAll;
        private System.Windows.Forms.Button buttonSelectAll;
        private System.Windows.Forms.CheckBox checkBoxCalReminderless;
        private System.Windows.Forms.CheckBox checkBoxCalReminder;
        private System.Windows.Forms.CheckBox checkBoxCalAllDay;
        private System.Windows.Forms.CheckBox checkBoxCalNormalAppointments;
        private System.Windows.Forms.TabControl tabControl1;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterView));
            this.tabPageCalendar = new System.Windows.Forms.TabPage();
            this.borderPanel1 = new Gartarel.Components.BorderPanel();
            this.checkBoxCalNormalAppointments = new System.Windows.Forms.CheckBox();
            this.checkBoxCalAllDay = new System.Windows.Forms.CheckBox();
            this.checkBoxCalReminder = new System.Windows.Forms.CheckBox();
            this.checkBoxCalReminderless = new System.Windows.Forms.CheckBox();
            this.buttonSelectAll = new System.Windows.Forms.Button();
            this.buttonUnselectAll = new System.Windows.Forms.Button();
            this.listViewCalCategories = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.listViewCalBusyStates = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.checkBoxCalRecurring = new System.Windows.Forms.CheckBox();
            this.checkBoxNonRecurring = new System.Windows.Forms.CheckBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageCalendar.SuspendLayout();
            this.borderPanel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPageCalendar
            // 
            resources.ApplyResources(this.tabPageCalendar, "tabPageCalendar");
            this.tabPageCalendar.Controls.Add(this.borderPanel1);
            this.tabPageCalendar.Name = "tabPageCalendar";
            this.tabPageCalendar.UseVisualStyleBackColor = true;
            // 
            // borderPanel1
            // 
            this.borderPanel1.BackgroundStyle = Gartarel.Components.BorderPanel.BackgroundStyles.HorizontalGradient;
            this.borderPanel1.Controls.Add(this.checkBoxNonRecurring);
            this.borderPanel1.Controls.Add(this.checkBoxCalRecurring);
            this.borderPanel1.Controls.Add(this.listViewCalBusyStates);
            this.borderPanel1.Controls.Add(this.listViewCalCategories);
            this.borderPanel1.Controls.Add(this.buttonUnselectAll);
            this.borderPanel1.Controls.Add(this.buttonSelectAll);
            this.borderPanel1.Controls.Add(this.checkBoxCalReminderless);
            this.borderPanel1.Controls.Add(this.checkBoxCalReminder);
            this.borderPanel1.Controls.Add(this.checkBoxCalAllDay);
            this.borderPanel1.Controls.Add(this.checkBoxCalNormalAppointments);
            resources.ApplyResources(this.borderPanel1, "borderPanel1");
            this.borderPanel1.GradientColor1 = System.Drawing.Color.LightSteelBlue;
            this.borderPanel1.GradientColor2 = System.Drawing.Color.White;
            this.borderPanel1.Name = "borderPanel1";
            // 
            // checkBoxCalNormalAppointments
            // 
            resources.ApplyResources(this.checkBoxCalNormalAppointments, "checkBoxCalNormalAppointments");
            this.checkBoxCalNormalAppointments.Checked = true;
            this.checkBoxCalNormalAppointments.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxCalNormalAppointments.Name = "checkBoxCalNormalAppointments";
            this.checkBoxCalNormalAppointments.UseVisualStyleBackColor = true;
            this.checkBoxCalNormalAppointments.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxCalAllDay
            // 
            resources.ApplyResources(this.checkBoxCalAllDay, "checkBoxCalAllDay");
            this.checkBoxCalAllDay.Checked = true;
            this.checkBoxCalAllDay.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxCalAllDay.Name = "checkBoxCalAllDay";
            this.checkBoxCalAllDay.UseVisualStyleBackColor = true;
            this.checkBoxCalAllDay.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxCalReminder
            // 
            resources.ApplyResources(this.checkBoxCalReminder, "checkBoxCalReminder");
            this.checkBoxCalReminder.Checked = true;
            this.checkBoxCalReminder.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxCalReminder.Name = "checkBoxCalReminder";
            this.checkBoxCalReminder.UseVisualStyleBackColor = true;
            this.checkBoxCalReminder.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxCalReminderless
            // 
            resources.ApplyResources(this.checkBoxCalReminderless, "checkBoxCalReminderless");
            this.checkBoxCalReminderless.Checked = true;
            this.checkBoxCalReminderless.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxCalReminderless.Name = "checkBoxCalReminderless";
            this.checkBoxCalReminderless.UseVisualStyleBackColor = true;
            this.checkBoxCalReminderless.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // buttonSelectAll
            // 
            resources.ApplyResources(this.buttonSelectAll, "buttonSelectAll");
            this.buttonSelectAll.Name = "buttonSelectAll";
            this.buttonSelectAll.UseVisualStyleBackColor = true;
            this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
            // 
            // buttonUnselectAll
            // 
            resources.ApplyResources(this.buttonUnselectAll, "buttonUnselectAll");
            this.buttonUnselectAll.Name = "buttonUnselectAll";
            this.buttonUnselectAll.UseVisualStyleBackColor = true;
            this.buttonUnselectAll.Click += new System.EventHandler(this.buttonUnselectAll_Click);
            // 
            // listViewCalCategories
            // 
            resources.ApplyResources(this.listViewCalCategories, "listViewCalCategories");
            this.listViewCalCategories.CheckBoxes = true;
            this.listViewCalCategories.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listViewCalCategories.FullRowSelect = true;
            this.listViewCalCategories.Name = "listViewCalCategories";
            this.listViewCalCategories.UseCompatibleStateImageBehavior = false;
            this.listViewCalCategories.View = System.Windows.Forms.View.Details;
            this.listViewCalCategories.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewCalCategories_ItemChecked);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // listViewCalBusyStates
            // 
            resources.ApplyResources(this.listViewCalBusyStates, "listViewCalBusyStates");
            this.listViewCalBusyStates.CheckBoxes = true;
            this.listViewCalBusyStates.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.listViewCalBusyStates.FullRowSelect = true;
            this.listViewCalBusyStates.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewCalBusyStates.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewCalBusyStates.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewCalBusyStates.Items2")))});
            this.listViewCalBusyStates.Name = "listViewCalBusyStates";
            this.listViewCalBusyStates.UseCompatibleStateImageBehavior = false;
            this.listViewCalBusyStates.View = System.Windows.Forms.View.Details;
            this.listViewCalBusyStates.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewCalCategories_ItemChecked);
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // checkBoxCalRecurring
            // 
            resources.ApplyResources(this.checkBoxCalRecurring, "checkBoxCalRecurring");
            this.checkBoxCalRecurring.Checked = true;
            this.checkBoxCalRecurring.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxCalRecurring.Name = "checkBoxCalRecurring";
            this.checkBoxCalRecurring.UseVisualStyleBackColor = true;
            this.checkBoxCalRecurring.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxNonRecurring
            // 
            resources.ApplyResources(this.checkBoxNonRecurring, "checkBoxNonRecurring");
            this.checkBoxNonRecurring.Checked = true;
            this.checkBoxNonRecurring.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxNonRecurring.Name = "checkBoxNonRecurring";
            this.checkBoxNonRecurring.UseVisualStyleBackColor = true;
            this.checkBoxNonRecurring.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageCalendar);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // FilterView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FilterView";
            this.Load += new System.EventHandler(this.FilterView_Load);
            this.tabPageCalendar.ResumeLayout(false);
            this.borderPanel1.ResumeLayout(false);
            this.borderPanel1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

        /// <summary>
        /// Builds a 16x16, 32-bit image list keyed by category name, matching the ImageKey given to
        /// each list item in FilterView_Load. Categories without an image are skipped, so their
        /// items show no icon. On an exception the error is logged and null is returned, which
        /// leaves the category list without images.
        /// </summary>
        private System.Windows.Forms.ImageList GetImageList(List<Category> cats)
        {
            try
            {
                System.Windows.Forms.ImageList images = new System.Windows.Forms.ImageList();
                images.ImageSize = new Size(16, 16);
                images.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
                foreach (Category cat in cats)
                {
                    if (cat.Image != null)
                        images.Images.Add(cat.Name, cat.Image );
                }
                return images;
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
                return null;
            }
        }

        /// <summary>
        /// Loads the categories in the language picked by the local config and adds one checked
        /// item per category, coloured and indented as the category specifies, with the Category
        /// kept in Tag for AppointmentFilter.
        /// </summary>
        private void FilterView_Load(object sender, EventArgs e)
        {
            List<Category> cats = Model.Instance.GetAllAppointmentCategories(Controller.ConfigLocal.GermanLanguage);
            this.listViewCalCategories.Items.Clear();
            this.listViewCalCategories.SmallImageList = this.GetImageList(cats);
            ListViewItem item;
            foreach (Category cat in cats)
            {
                item = new ListViewItem(cat.Name);
                item.ImageKey = cat.Name;
                item.Tag = cat;
                item.ForeColor = cat.Color;
                item.IndentCount = cat.Indentation;
                item.Checked = true;
                this.listViewCalCategories.Items.Add(item);
            }

            // Both lists must be enabled for listViewCalCategories_ItemChecked to pass later check
            // changes on, because that handler ignores disabled lists.
            this.listViewCalCategories.Enabled = true;
            this.listViewCalBusyStates.Enabled = true;

        }

       

        public AppointmentViewFilter AppointmentFilter
        {
            get
            {
                AppointmentViewFilter filter = new AppointmentViewFilter();

                filter.calAllDayAppointments = this.checkBoxCalAllDay.Checked;
                filter.calNormalAppointments = this.checkBoxCalNormalAppointments.Checked;
                filter.calReminderAppointments = this.checkBoxCalReminder.Checked;
                filter.calNonReminderAppointments = this.checkBoxCalReminderless.Checked;
                filter.calRecurringAppointments = this.checkBoxCalRecurring.Checked;
                filter.calNonRecurringAppointments = this.checkBoxNonRecurring.Checked;

                // Null means no category restriction. With 5 categories and 3 checked, the list
                // holds those 3 ids; with none checked it is an empty list, which differs from
                // null. An empty category list also counts as all checked (0 == 0) and gives null.
                if (this.listViewCalCategories.CheckedItems.Count == this.listViewCalCategories.Items.Count)
                    filter.calCategoryIds = null;
                else
                {
                    filter.calCategoryIds = new List<string>(this.listViewCalCategories.CheckedItems.Count);
                    Category cat;
                    foreach (ListViewItem item in this.listViewCalCategories.CheckedItems)
                    {
                        cat = item.Tag as Category;
                        // Checked items whose Tag is not a Category add no id.
                        if (cat != null)
                            filter.calCategoryIds.Add((cat as InfoItem).ItemId);
                    }
                }

                // Busy states are read by position, so the three resource items must stay in busy,
                // free, out-of-office order, and the list must hold at least three items.
                filter.calBusyAppts = this.listViewCalBusyStates.Items[0].Checked;
                filter.calFreeAppts = this.listViewCalBusyStates.Items[1].Checked;
                filter.calOOOAppts = this.listViewCalBusyStates.Items[2].Checked;

                return filter;
            }

        }



        /// <summary>
        /// Shared by all six checkboxes, and also fired by the designer defaults only before any
        /// listener is attached.
        /// </summary>
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.ignoreCheckEvents)
                return;
            if (this.FilterChanged != null) this.FilterChanged(this, new EventArgs());
        }

        /// <summary>
        /// Serves both list views; the sender's Enabled flag, not ignoreCheckEvents, tells a batch
        /// change from a user click.
        /// </summary>
        private void listViewCalCategories_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            ListView view = sender as ListView;
            if (!view.Enabled) // item checked state changes while we're repopulating the listview
                return;
            if (this.FilterChanged != null) this.FilterChanged(this, new EventArgs());
        }

        /// <summary>
        /// The flag and the disabled lists mute every per-control event while the states change.
        /// FilterChanged is raised once afterwards, even if nothing actually changed.
        /// </summary>
        private void buttonSelectAll_Click(object sender, EventArgs e)
        {
            this.ignoreCheckEvents = true;
            this.checkBoxCalAllDay.Checked = true;
            this.checkBoxCalNormalAppointments.Checked = true;
            this.checkBoxCalReminder.Checked = true;
            this.checkBoxCalReminderless.Checked = true;
            this.checkBoxCalRecurring.Checked = true;
            this.checkBoxNonRecurring.Checked = true;

            this.listViewCalCategories.Enabled = false;
            foreach (ListViewItem item in this.listViewCalCategories.Items)
                item.Checked = true;
            this.listViewCalCategories.Enabled = true;

            this.listViewCalBusyStates.Enabled = false;
            foreach (ListViewItem item in this.listViewCalBusyStates.Items)
                item.Checked = true;
            this.listViewCalBusyStates.Enabled = true;

            this.ignoreCheckEvents = false;
            if (this.FilterChanged != null) this.FilterChanged(this, new EventArgs());
        }

        /// <summary>
        /// Leaves every boolean in the next AppointmentFilter false and, if any categories exist,
        /// an empty category list rather than null.
        /// </summary>
        private void buttonUnselectAll_Click(object sender, EventArgs e)
        {
            this.ignoreCheckEvents = true;
            this.checkBoxCalAllDay.Checked = false;
            this.checkBoxCalNormalAppointments.Checked = false;
            this.checkBoxCalReminder.Checked = false;
            this.checkBoxCalReminderless.Checked = false;
            this.checkBoxCalRecurring.Checked = false;
            this.checkBoxNonRecurring.Checked = false;

            this.listViewCalCategories.Enabled = false;
            foreach (ListViewItem item in this.listViewCalCategories.Items)
                item.Checked = false;
            this.listViewCalCategories.Enabled = true;

            this.listViewCalBusyStates.Enabled = false;
            foreach (ListViewItem item in this.listViewCalBusyStates.Items)
                item.Checked = false;
            this.listViewCalBusyStates.Enabled = true;

            this.ignoreCheckEvents = false;
            if (this.FilterChanged != null) this.FilterChanged(this, new EventArgs());

        }
    }
}
