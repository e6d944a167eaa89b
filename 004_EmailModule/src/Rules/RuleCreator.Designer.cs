namespace EmailModule.Rules
{
    partial class RuleCreator
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleCreator));
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule1 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            this.teName = new DevExpress.XtraEditors.TextEdit();
            this.rgConditions = new DevExpress.XtraEditors.RadioGroup();
            this.btCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btOK = new DevExpress.XtraEditors.SimpleButton();
            this.flpActions = new System.Windows.Forms.FlowLayoutPanel();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.flpConditions = new System.Windows.Forms.FlowLayoutPanel();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.lblAccount = new DevExpress.XtraEditors.LabelControl();
            this.chkAllAccs = new DevExpress.XtraEditors.CheckEdit();
            this.chkExecuteNow = new DevExpress.XtraEditors.CheckEdit();
            this.dxvpRuleName = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
            this.grcRuleName = new DevExpress.XtraEditors.GroupControl();
            this.grcConditions = new DevExpress.XtraEditors.GroupControl();
            this.grcActions = new DevExpress.XtraEditors.GroupControl();
            this.grcOptions = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.teName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgConditions.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkAllAccs.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkExecuteNow.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxvpRuleName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grcRuleName)).BeginInit();
            this.grcRuleName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grcConditions)).BeginInit();
            this.grcConditions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grcActions)).BeginInit();
            this.grcActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grcOptions)).BeginInit();
            this.grcOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // teName
            // 
            resources.ApplyResources(this.teName, "teName");
            this.dxvpRuleName.SetIconAlignment(this.teName, System.Windows.Forms.ErrorIconAlignment.BottomRight);
            this.teName.Name = "teName";
            this.teName.Properties.AccessibleDescription = resources.GetString("teName.Properties.AccessibleDescription");
            this.teName.Properties.AccessibleName = resources.GetString("teName.Properties.AccessibleName");
            this.teName.Properties.AutoHeight = ((bool)(resources.GetObject("teName.Properties.AutoHeight")));
            this.teName.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("teName.Properties.Mask.AutoComplete")));
            this.teName.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("teName.Properties.Mask.BeepOnError")));
            this.teName.Properties.Mask.EditMask = resources.GetString("teName.Properties.Mask.EditMask");
            this.teName.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("teName.Properties.Mask.IgnoreMaskBlank")));
            this.teName.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("teName.Properties.Mask.MaskType")));
            this.teName.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("teName.Properties.Mask.PlaceHolder")));
            this.teName.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("teName.Properties.Mask.SaveLiteral")));
            this.teName.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("teName.Properties.Mask.ShowPlaceHolders")));
            this.teName.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("teName.Properties.Mask.UseMaskAsDisplayFormat")));
            this.teName.Properties.NullValuePrompt = resources.GetString("teName.Properties.NullValuePrompt");
            // 
            // conditionValidationRule1
            // 
            conditionValidationRule1.ConditionOperator = DevExpress.XtraEditors.DXErrorProvider.ConditionOperator.IsNotBlank;
            resources.ApplyResources(conditionValidationRule1, "conditionValidationRule1");
            this.dxvpRuleName.SetValidationRule(this.teName, conditionValidationRule1);
            // 
            // rgConditions
            // 
            resources.ApplyResources(this.rgConditions, "rgConditions");
            this.rgConditions.Name = "rgConditions";
            this.rgConditions.Properties.AccessibleDescription = resources.GetString("rgConditions.Properties.AccessibleDescription");
            this.rgConditions.Properties.AccessibleName = resources.GetString("rgConditions.Properties.AccessibleName");
            this.rgConditions.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgConditions.Properties.Appearance.Options.UseBackColor = true;
            this.rgConditions.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgConditions.Properties.Columns = 3;
            this.rgConditions.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetString("rgConditions.Properties.Items"), resources.GetString("rgConditions.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetString("rgConditions.Properties.Items2"), resources.GetString("rgConditions.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetString("rgConditions.Properties.Items4"), resources.GetString("rgConditions.Properties.Items5"))});
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            // 
            // btOK
            // 
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Name = "btOK";
            // 
            // flpActions
            // 
            resources.ApplyResources(this.flpActions, "flpActions");
            this.flpActions.ForeColor = System.Drawing.Color.Black;
            this.flpActions.Name = "flpActions";
            // 
            // panelControl1
            // 
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Controls.Add(this.flpConditions);
            this.panelControl1.Name = "panelControl1";
            // 
            // flpConditions
            // 
            resources.ApplyResources(this.flpConditions, "flpConditions");
            this.flpConditions.Name = "flpConditions";
            // 
            // panelControl2
            // 
            resources.ApplyResources(this.panelControl2, "panelControl2");
            this.panelControl2.Controls.Add(this.flpActions);
            this.panelControl2.Name = "panelControl2";
            // 
            // lblAccount
            // 
            resources.ApplyResources(this.lblAccount, "lblAccount");
            this.lblAccount.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblAccount.Appearance.Options.UseFont = true;
            this.lblAccount.Name = "lblAccount";
            // 
            // chkAllAccs
            // 
            resources.ApplyResources(this.chkAllAccs, "chkAllAccs");
            this.chkAllAccs.Name = "chkAllAccs";
            this.chkAllAccs.Properties.AccessibleDescription = resources.GetString("chkAllAccs.Properties.AccessibleDescription");
            this.chkAllAccs.Properties.AccessibleName = resources.GetString("chkAllAccs.Properties.AccessibleName");
            this.chkAllAccs.Properties.AutoHeight = ((bool)(resources.GetObject("chkAllAccs.Properties.AutoHeight")));
            this.chkAllAccs.Properties.Caption = resources.GetString("chkAllAccs.Properties.Caption");
            this.chkAllAccs.Properties.DisplayValueChecked = resources.GetString("chkAllAccs.Properties.DisplayValueChecked");
            this.chkAllAccs.Properties.DisplayValueGrayed = resources.GetString("chkAllAccs.Properties.DisplayValueGrayed");
            this.chkAllAccs.Properties.DisplayValueUnchecked = resources.GetString("chkAllAccs.Properties.DisplayValueUnchecked");
            // 
            // chkExecuteNow
            // 
            resources.ApplyResources(this.chkExecuteNow, "chkExecuteNow");
            this.chkExecuteNow.Name = "chkExecuteNow";
            this.chkExecuteNow.Properties.AccessibleDescription = resources.GetString("chkExecuteNow.Properties.AccessibleDescription");
            this.chkExecuteNow.Properties.AccessibleName = resources.GetString("chkExecuteNow.Properties.AccessibleName");
            this.chkExecuteNow.Properties.AutoHeight = ((bool)(resources.GetObject("chkExecuteNow.Properties.AutoHeight")));
            this.chkExecuteNow.Properties.Caption = resources.GetString("chkExecuteNow.Properties.Caption");
            this.chkExecuteNow.Properties.DisplayValueChecked = resources.GetString("chkExecuteNow.Properties.DisplayValueChecked");
            this.chkExecuteNow.Properties.DisplayValueGrayed = resources.GetString("chkExecuteNow.Properties.DisplayValueGrayed");
            this.chkExecuteNow.Properties.DisplayValueUnchecked = resources.GetString("chkExecuteNow.Properties.DisplayValueUnchecked");
            // 
            // grcRuleName
            // 
            resources.ApplyResources(this.grcRuleName, "grcRuleName");
            this.grcRuleName.Controls.Add(this.teName);
            this.grcRuleName.Controls.Add(this.lblAccount);
            this.grcRuleName.Name = "grcRuleName";
            // 
            // grcConditions
            // 
            resources.ApplyResources(this.grcConditions, "grcConditions");
            this.grcConditions.Controls.Add(this.rgConditions);
            this.grcConditions.Controls.Add(this.panelControl1);
            this.grcConditions.Name = "grcConditions";
            // 
            // grcActions
            // 
            resources.ApplyResources(this.grcActions, "grcActions");
            this.grcActions.Controls.Add(this.panelControl2);
            this.grcActions.Name = "grcActions";
            // 
            // grcOptions
            // 
            resources.ApplyResources(this.grcOptions, "grcOptions");
            this.grcOptions.Controls.Add(this.chkExecuteNow);
            this.grcOptions.Controls.Add(this.chkAllAccs);
            this.grcOptions.Name = "grcOptions";
            // 
            // RuleCreator
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grcOptions);
            this.Controls.Add(this.grcActions);
            this.Controls.Add(this.grcConditions);
            this.Controls.Add(this.grcRuleName);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.btCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RuleCreator";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RuleCreator_FormClosing);
            this.Load += new System.EventHandler(this.RuleCreator_Load);
            ((System.ComponentModel.ISupportInitialize)(this.teName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgConditions.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkAllAccs.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkExecuteNow.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxvpRuleName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grcRuleName)).EndInit();
            this.grcRuleName.ResumeLayout(false);
            this.grcRuleName.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grcConditions)).EndInit();
            this.grcConditions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grcActions)).EndInit();
            this.grcActions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grcOptions)).EndInit();
            this.grcOptions.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.TextEdit teName;
        private DevExpress.XtraEditors.RadioGroup rgConditions;
        private DevExpress.XtraEditors.SimpleButton btCancel;
        private DevExpress.XtraEditors.SimpleButton btOK;
        private System.Windows.Forms.FlowLayoutPanel flpActions;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private System.Windows.Forms.FlowLayoutPanel flpConditions;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.LabelControl lblAccount;
        private DevExpress.XtraEditors.CheckEdit chkAllAccs;
        private DevExpress.XtraEditors.CheckEdit chkExecuteNow;
        private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider dxvpRuleName;
        private DevExpress.XtraEditors.GroupControl grcRuleName;
        private DevExpress.XtraEditors.GroupControl grcConditions;
        private DevExpress.XtraEditors.GroupControl grcActions;
        private DevExpress.XtraEditors.GroupControl grcOptions;
    }
}
