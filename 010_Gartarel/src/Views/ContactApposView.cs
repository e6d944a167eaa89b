/*
 * Shows the appointments linked to one contact: a combo box of the acting user's readable
 * contacts, a grid of subject, location, start and duration, and labels for the row count and
 * summed duration. UpdateView runs on Load and again whenever the combo selection changes, and the
 * Contact property can preset which contact is shown before the form loads. The combo box is
 * refilled only when the hex form of the user's contacts content hash differs from the one saved
 * at the last refill, while the grid is cleared and refilled on every call. Exceptions go to the
 * debug log instead of reaching the caller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

using Gartarel.Components;
using EvbeBex;
using EvbeBex.ModelClasses;
using System.Timers;

namespace Gartarel.Views
{
    public class ContactApposView : DevComponents.DotNetBar.Office2007Form
    {

        #region windows code
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.DataGridView dataGridViewAppos;
        private System.Windows.Forms.ComboBox comboBoxContact;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelTotalDuration;
        private System.Windows.Forms.Label labelCount;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Appointment;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnLocation;
        private System.Windows.Forms.DataGridViewTextBoxColumn Date;
        private System.Windows.Forms.DataGridViewTextBoxColumn Duration;
        Contact contact;
        /// <summary>
        /// Hex string of the contacts hash at the last combo refill; it starts null, so the first
        /// UpdateView always fills the combo.
        /// </summary>
        string displayedContactsHash;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactApposView));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelCount = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelTotalDuration = new System.Windows.Forms.Label();
            this.dataGridViewAppos = new System.Windows.Forms.DataGridView();
            this.Appointment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLocation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Duration = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.comboBoxContact = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewAppos)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.labelCount);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.labelTotalDuration);
            this.groupBox1.Controls.Add(this.dataGridViewAppos);
            this.groupBox1.Controls.Add(this.comboBoxContact);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // labelCount
            // 
            resources.ApplyResources(this.labelCount, "labelCount");
            this.labelCount.Name = "labelCount";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // labelTotalDuration
            // 
            resources.ApplyResources(this.labelTotalDuration, "labelTotalDuration");
            this.labelTotalDuration.Name = "labelTotalDuration";
            // 
            // dataGridViewAppos
            // 
            this.dataGridViewAppos.AllowUserToAddRows = false;
            this.dataGridViewAppos.AllowUserToDeleteRows = false;
            this.dataGridViewAppos.AllowUserToOrderColumns = true;
            resources.ApplyResources(this.dataGridViewAppos, "dataGridViewAppos");
            this.dataGridViewAppos.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewAppos.BackgroundColor = System.Drawing.Color.LightSteelBlue;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewAppos.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewAppos.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewAppos.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Appointment,
            this.ColumnLocation,
            this.Date,
            this.Duration});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewAppos.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewAppos.Name = "dataGridViewAppos";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewAppos.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewAppos.RowHeadersVisible = false;
            // 
            // Appointment
            // 
            this.Appointment.FillWeight = 90F;
            resources.ApplyResources(this.Appointment, "Appointment");
            this.Appointment.Name = "Appointment";
            this.Appointment.ReadOnly = true;
            // 
            // ColumnLocation
            // 
            this.ColumnLocation.FillWeight = 70F;
            resources.ApplyResources(this.ColumnLocation, "ColumnLocation");
            this.ColumnLocation.Name = "ColumnLocation";
            this.ColumnLocation.ReadOnly = true;
            // 
            // Date
            // 
            this.Date.FillWeight = 60F;
            resources.ApplyResources(this.Date, "Date");
            this.Date.Name = "Date";
            this.Date.ReadOnly = true;
            // 
            // Duration
            // 
            this.Duration.FillWeight = 40F;
            resources.ApplyResources(this.Duration, "Duration");
            this.Duration.Name = "Duration";
            this.Duration.ReadOnly = true;
            // 
            // comboBoxContact
            // 
            resources.ApplyResources(this.comboBoxContact, "comboBoxContact");
            this.comboBoxContact.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxContact.FormattingEnabled = true;
            this.comboBoxContact.Name = "comboBoxContact";
            this.comboBoxContact.Sorted = true;
            this.comboBoxContact.SelectedIndexChanged += new System.EventHandler(this.comboBoxContact_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // ContactApposView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.groupBox1);
            this.Name = "ContactApposView";
            this.Load += new System.EventHandler(this.ContactApposView_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewAppos)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion


        public ContactApposView()
        {
            InitializeComponent();
        }

        private void ContactApposView_Load(object sender, EventArgs e)
        {
            UpdateView();
        }

        public Contact Contact
        {
            get
            {
                return this.contact;
            }
            set
            {
                this.contact = value;
            }
        }

      
        /// <summary>
        /// Refills the contact list if the contacts hash changed, selects this.contact, then
        /// rebuilds the grid and totals from the model's appointment list for that contact, read
        /// with the archive folder under the data directory and the session's network password.
        /// </summary>
        public void UpdateView()
        {
            try
            {
                User user = Controller.ApplicationSession.ActingUser;
                if (user.contacts.ContentHash.ArrayToHexString() != displayedContactsHash)
                {
                    this.comboBoxContact.BeginUpdate();
                    this.comboBoxContact.Items.Clear();
                    InfoItemCollection cont;
                    cont = new InfoItemCollection("contacts");
                    cont = Model.Instance.GetReadEnabledUsersContacts(Controller.ApplicationSession.ActingUser, "", "", Controller.ProductInfo.EffectiveLicenses);
                    foreach (Contact cc in cont.Values)
                        comboBoxContact.Items.Add(cc);
                    this.comboBoxContact.EndUpdate();
                    displayedContactsHash = user.contacts.ContentHash.ArrayToHexString();
                }
                // Changing the selection here can raise SelectedIndexChanged, which re-enters
                // UpdateView with the same contact; the nested call finds the hash and selection
                // unchanged, so it goes no deeper.
                this.comboBoxContact.SelectedItem = this.contact;

                this.dataGridViewAppos.Rows.Clear();

                List<Appointment> apps = Model.Instance.GetAppointmentsForContact(this.contact,
                                                                                  user,
                                                                                  Controller.dataBasedir + "\\archive",
                                                                                  Controller.ApplicationSession.NetworkPassword);
                // A null list leaves the grid empty and both labels showing their previous text.
                if (apps == null)
                    return;

                object[] appRow;
                // Durations are summed as the rows are added, so two appointments of 1:30 and 0:45
                // give a total of 02:15:00 and a count of 2.
                TimeSpan duration = new TimeSpan();
                int count = 0;

                foreach (Appointment app in apps)
                {
                    appRow = new object[] { 
                        app.Subject(user, Model.Instance), 
                        app.Location(user, Model.Instance),
                        app.Start,
                        app.Duration
                        };

                    duration = duration.Add(app.Duration);
                    dataGridViewAppos.Rows.Add(appRow);
                    count++;
                }
                // TimeSpan text gains a day part past 24 hours, so 26 hours shows as 1.02:00:00.
                this.labelTotalDuration.Text = duration.ToString();
                this.labelCount.Text = count.ToString();


            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }

        }

        /// <summary>
        /// Stores the picked contact before refreshing, since UpdateView reads this.contact rather
        /// than the combo box.
        /// </summary>
        private void comboBoxContact_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.contact = (Contact)this.comboBoxContact.SelectedItem;
            UpdateView();
        }


        /// <summary>
        /// The button also carries DialogResult.OK, so a modal caller sees OK once the form closes.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            Close();
        }


    }
}
