using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Gartarel.Views {
    public partial class SchedulerReportCustomizer : XtraForm {
        /// <summary>
        /// Most property values load from the form's resources, so change them there, not here.
        /// </summary>
        private void InitializeComponentPart2() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchedulerReportCustomizer));
            // 
            // SIZEDATE_DAY
            // 
            this.SIZEDATE_DAY.Name = "SIZEDATE_DAY";
            this.SIZEDATE_DAY.Properties.AccessibleDescription = resources.GetString("SIZEDATE_DAY.Properties.AccessibleDescription");
            this.SIZEDATE_DAY.Properties.AccessibleName = resources.GetString("SIZEDATE_DAY.Properties.AccessibleName");
            this.SIZEDATE_DAY.Properties.AutoHeight = ((bool)(resources.GetObject("SIZEDATE_DAY.Properties.AutoHeight")));
            this.SIZEDATE_DAY.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.SIZEDATE_DAY.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("SIZEDATE_DAY.Properties.Mask.AutoComplete")));
            this.SIZEDATE_DAY.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("SIZEDATE_DAY.Properties.Mask.BeepOnError")));
            this.SIZEDATE_DAY.Properties.Mask.EditMask = resources.GetString("SIZEDATE_DAY.Properties.Mask.EditMask");
            this.SIZEDATE_DAY.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("SIZEDATE_DAY.Properties.Mask.IgnoreMaskBlank")));
            this.SIZEDATE_DAY.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("SIZEDATE_DAY.Properties.Mask.MaskType")));
            this.SIZEDATE_DAY.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("SIZEDATE_DAY.Properties.Mask.PlaceHolder")));
            this.SIZEDATE_DAY.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("SIZEDATE_DAY.Properties.Mask.SaveLiteral")));
            this.SIZEDATE_DAY.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("SIZEDATE_DAY.Properties.Mask.ShowPlaceHolders")));
            this.SIZEDATE_DAY.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("SIZEDATE_DAY.Properties.Mask.UseMaskAsDisplayFormat")));
            this.SIZEDATE_DAY.Properties.NullValuePrompt = resources.GetString("SIZEDATE_DAY.Properties.NullValuePrompt");
            this.SIZEDATE_DAY.ValueChanged += new System.EventHandler(this.DAY_SPINNER_ValueChanged);
            // 
            // FONTAPPT_DAY
            // 
            resources.ApplyResources(this.FONTAPPT_DAY, "FONTAPPT_DAY");
            this.FONTAPPT_DAY.Name = "FONTAPPT_DAY";
            this.FONTAPPT_DAY.Properties.AccessibleDescription = resources.GetString("FONTAPPT_DAY.Properties.AccessibleDescription");
            this.FONTAPPT_DAY.Properties.AccessibleName = resources.GetString("FONTAPPT_DAY.Properties.AccessibleName");
            this.FONTAPPT_DAY.Properties.AutoHeight = ((bool)(resources.GetObject("FONTAPPT_DAY.Properties.AutoHeight")));
            this.FONTAPPT_DAY.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("FONTAPPT_DAY.Properties.Buttons"))))});
            this.FONTAPPT_DAY.Properties.NullValuePrompt = resources.GetString("FONTAPPT_DAY.Properties.NullValuePrompt");
            this.FONTAPPT_DAY.TextChanged += new System.EventHandler(this.DAY_DD_TextChanged);
            // 
            // FONTDATE_DAY
            // 
            resources.ApplyResources(this.FONTDATE_DAY, "FONTDATE_DAY");
            this.FONTDATE_DAY.Name = "FONTDATE_DAY";
            this.FONTDATE_DAY.Properties.AccessibleDescription = resources.GetString("FONTDATE_DAY.Properties.AccessibleDescription");
            this.FONTDATE_DAY.Properties.AccessibleName = resources.GetString("FONTDATE_DAY.Properties.AccessibleName");
            this.FONTDATE_DAY.Properties.AutoHeight = ((bool)(resources.GetObject("FONTDATE_DAY.Properties.AutoHeight")));
            this.FONTDATE_DAY.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("FONTDATE_DAY.Properties.Buttons"))))});
            this.FONTDATE_DAY.Properties.ImmediatePopup = true;
            this.FONTDATE_DAY.Properties.NullValuePrompt = resources.GetString("FONTDATE_DAY.Properties.NullValuePrompt");
            this.FONTDATE_DAY.TextChanged += new System.EventHandler(this.DAY_DD_TextChanged);
            // 
            // DATEEND_DAY
            // 
            resources.ApplyResources(this.DATEEND_DAY, "DATEEND_DAY");
            this.DATEEND_DAY.Name = "DATEEND_DAY";
            this.DATEEND_DAY.Properties.AccessibleDescription = resources.GetString("DATEEND_DAY.Properties.AccessibleDescription");
            this.DATEEND_DAY.Properties.AccessibleName = resources.GetString("DATEEND_DAY.Properties.AccessibleName");
            this.DATEEND_DAY.Properties.AutoHeight = ((bool)(resources.GetObject("DATEEND_DAY.Properties.AutoHeight")));
            this.DATEEND_DAY.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("DATEEND_DAY.Properties.Buttons"))))});
            this.DATEEND_DAY.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("DATEEND_DAY.Properties.Mask.AutoComplete")));
            this.DATEEND_DAY.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("DATEEND_DAY.Properties.Mask.BeepOnError")));
            this.DATEEND_DAY.Properties.Mask.EditMask = resources.GetString("DATEEND_DAY.Properties.Mask.EditMask");
            this.DATEEND_DAY.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("DATEEND_DAY.Properties.Mask.IgnoreMaskBlank")));
            this.DATEEND_DAY.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("DATEEND_DAY.Properties.Mask.MaskType")));
            this.DATEEND_DAY.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("DATEEND_DAY.Properties.Mask.PlaceHolder")));
            this.DATEEND_DAY.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("DATEEND_DAY.Properties.Mask.SaveLiteral")));
            this.DATEEND_DAY.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("DATEEND_DAY.Properties.Mask.ShowPlaceHolders")));
            this.DATEEND_DAY.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("DATEEND_DAY.Properties.Mask.UseMaskAsDisplayFormat")));
            this.DATEEND_DAY.Properties.NullValuePrompt = resources.GetString("DATEEND_DAY.Properties.NullValuePrompt");
            this.DATEEND_DAY.Properties.VistaTimeProperties.AccessibleDescription = resources.GetString("DATEEND_DAY.Properties.VistaTimeProperties.AccessibleDescription");
            this.DATEEND_DAY.Properties.VistaTimeProperties.AccessibleName = resources.GetString("DATEEND_DAY.Properties.VistaTimeProperties.AccessibleName");
            this.DATEEND_DAY.Properties.VistaTimeProperties.AutoHeight = ((bool)(resources.GetObject("DATEEND_DAY.Properties.VistaTimeProperties.AutoHeight")));
            this.DATEEND_DAY.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.DATEEND_DAY.Properties.VistaTimeProperties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("DATEEND_DAY.Properties.VistaTimeProperties.Mask.AutoComplete")));
            this.DATEEND_DAY.Properties.VistaTimeProperties.Mask.BeepOnError = ((bool)(resources.GetObject("DATEEND_DAY.Properties.VistaTimeProperties.Mask.BeepOnError")));
            this.DATEEND_DAY.Properties.VistaTimeProperties.Mask.EditMask = resources.GetString("DATEEND_DAY.Properties.VistaTimeProperties.Mask.EditMask");
            this.DATEEND_DAY.Properties.VistaTimeProperties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("DATEEND_DAY.Properties.VistaTimeProperties.Mask.IgnoreMaskBlank")));
            this.DATEEND_DAY.Properties.VistaTimeProperties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("DATEEND_DAY.Properties.VistaTimeProperties.Mask.MaskType")));
            this.DATEEND_DAY.Properties.VistaTimeProperties.Mask.PlaceHolder = ((char)(resources.GetObject("DATEEND_DAY.Properties.VistaTimeProperties.Mask.PlaceHolder")));
            this.DATEEND_DAY.Properties.VistaTimeProperties.Mask.SaveLiteral = ((bool)(resources.GetObject("DATEEND_DAY.Properties.VistaTimeProperties.Mask.SaveLiteral")));
            this.DATEEND_DAY.Properties.VistaTimeProperties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("DATEEND_DAY.Properties.VistaTimeProperties.Mask.ShowPlaceHolders")));
            this.DATEEND_DAY.Properties.VistaTimeProperties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("DATEEND_DAY.Properties.VistaTimeProperties.Mask.UseMaskAsDisplayFormat")));
            this.DATEEND_DAY.Properties.VistaTimeProperties.NullValuePrompt = resources.GetString("DATEEND_DAY.Properties.VistaTimeProperties.NullValuePrompt");
            this.DATEEND_DAY.TextChanged += new System.EventHandler(this.DAY_DD_TextChanged);
            // 
            // DATESTART_DAY
            // 
            resources.ApplyResources(this.DATESTART_DAY, "DATESTART_DAY");
            this.DATESTART_DAY.Cursor = System.Windows.Forms.Cursors.Default;
            this.DATESTART_DAY.Name = "DATESTART_DAY";
            this.DATESTART_DAY.Properties.AccessibleDescription = resources.GetString("DATESTART_DAY.Properties.AccessibleDescription");
            this.DATESTART_DAY.Properties.AccessibleName = resources.GetString("DATESTART_DAY.Properties.AccessibleName");
            this.DATESTART_DAY.Properties.AutoHeight = ((bool)(resources.GetObject("DATESTART_DAY.Properties.AutoHeight")));
            this.DATESTART_DAY.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("DATESTART_DAY.Properties.Buttons"))))});
            this.DATESTART_DAY.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("DATESTART_DAY.Properties.Mask.AutoComplete")));
            this.DATESTART_DAY.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("DATESTART_DAY.Properties.Mask.BeepOnError")));
            this.DATESTART_DAY.Properties.Mask.EditMask = resources.GetString("DATESTART_DAY.Properties.Mask.EditMask");
            this.DATESTART_DAY.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("DATESTART_DAY.Properties.Mask.IgnoreMaskBlank")));
            this.DATESTART_DAY.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("DATESTART_DAY.Properties.Mask.MaskType")));
            this.DATESTART_DAY.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("DATESTART_DAY.Properties.Mask.PlaceHolder")));
            this.DATESTART_DAY.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("DATESTART_DAY.Properties.Mask.SaveLiteral")));
            this.DATESTART_DAY.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("DATESTART_DAY.Properties.Mask.ShowPlaceHolders")));
            this.DATESTART_DAY.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("DATESTART_DAY.Properties.Mask.UseMaskAsDisplayFormat")));
            this.DATESTART_DAY.Properties.NullValuePrompt = resources.GetString("DATESTART_DAY.Properties.NullValuePrompt");
            this.DATESTART_DAY.Properties.VistaTimeProperties.AccessibleDescription = resources.GetString("DATESTART_DAY.Properties.VistaTimeProperties.AccessibleDescription");
            this.DATESTART_DAY.Properties.VistaTimeProperties.AccessibleName = resources.GetString("DATESTART_DAY.Properties.VistaTimeProperties.AccessibleName");
            this.DATESTART_DAY.Properties.VistaTimeProperties.AutoHeight = ((bool)(resources.GetObject("DATESTART_DAY.Properties.VistaTimeProperties.AutoHeight")));
            this.DATESTART_DAY.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.DATESTART_DAY.Properties.VistaTimeProperties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("DATESTART_DAY.Properties.VistaTimeProperties.Mask.AutoComplete")));
            this.DATESTART_DAY.Properties.VistaTimeProperties.Mask.BeepOnError = ((bool)(resources.GetObject("DATESTART_DAY.Properties.VistaTimeProperties.Mask.BeepOnError")));
            this.DATESTART_DAY.Properties.VistaTimeProperties.Mask.EditMask = resources.GetString("DATESTART_DAY.Properties.VistaTimeProperties.Mask.EditMask");
            this.DATESTART_DAY.Properties.VistaTimeProperties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("DATESTART_DAY.Properties.VistaTimeProperties.Mask.IgnoreMaskBlank")));
            this.DATESTART_DAY.Properties.VistaTimeProperties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("DATESTART_DAY.Properties.VistaTimeProperties.Mask.MaskType")));
            this.DATESTART_DAY.Properties.VistaTimeProperties.Mask.PlaceHolder = ((char)(resources.GetObject("DATESTART_DAY.Properties.VistaTimeProperties.Mask.PlaceHolder")));
            this.DATESTART_DAY.Properties.VistaTimeProperties.Mask.SaveLiteral = ((bool)(resources.GetObject("DATESTART_DAY.Properties.VistaTimeProperties.Mask.SaveLiteral")));
            this.DATESTART_DAY.Properties.VistaTimeProperties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("DATESTART_DAY.Properties.VistaTimeProperties.Mask.ShowPlaceHolders")));
            this.DATESTART_DAY.Properties.VistaTimeProperties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("DATESTART_DAY.Properties.VistaTimeProperties.Mask.UseMaskAsDisplayFormat")));
            this.DATESTART_DAY.Properties.VistaTimeProperties.NullValuePrompt = resources.GetString("DATESTART_DAY.Properties.VistaTimeProperties.NullValuePrompt");
            this.DATESTART_DAY.TextChanged += new System.EventHandler(this.DAY_DD_TextChanged);
            // 
            // LBL_APPTFONT_DAY
            // 
            resources.ApplyResources(this.LBL_APPTFONT_DAY, "LBL_APPTFONT_DAY");
            this.LBL_APPTFONT_DAY.Name = "LBL_APPTFONT_DAY";
            // 
            // LBL_TIMEFONT_DAY
            // 
            resources.ApplyResources(this.LBL_TIMEFONT_DAY, "LBL_TIMEFONT_DAY");
            this.LBL_TIMEFONT_DAY.Name = "LBL_TIMEFONT_DAY";
            // 
            // LBL_ENDHOUR_DAY
            // 
            resources.ApplyResources(this.LBL_ENDHOUR_DAY, "LBL_ENDHOUR_DAY");
            this.LBL_ENDHOUR_DAY.Name = "LBL_ENDHOUR_DAY";
            // 
            // LBL_STARTHOUR_DAY
            // 
            resources.ApplyResources(this.LBL_STARTHOUR_DAY, "LBL_STARTHOUR_DAY");
            this.LBL_STARTHOUR_DAY.Name = "LBL_STARTHOUR_DAY";
            // 
            // LBL_ENDDATE_DAY
            // 
            resources.ApplyResources(this.LBL_ENDDATE_DAY, "LBL_ENDDATE_DAY");
            this.LBL_ENDDATE_DAY.Name = "LBL_ENDDATE_DAY";
            // 
            // LBL_STARTDATE_DAY
            // 
            resources.ApplyResources(this.LBL_STARTDATE_DAY, "LBL_STARTDATE_DAY");
            this.LBL_STARTDATE_DAY.Name = "LBL_STARTDATE_DAY";
            // 
            // LBL_FONT_DAY
            // 
            resources.ApplyResources(this.LBL_FONT_DAY, "LBL_FONT_DAY");
            this.LBL_FONT_DAY.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.LBL_FONT_DAY.Appearance.Options.UseFont = true;
            this.LBL_FONT_DAY.Name = "LBL_FONT_DAY";
            // 
            // LBL_OPTIONS_DAY
            // 
            resources.ApplyResources(this.LBL_OPTIONS_DAY, "LBL_OPTIONS_DAY");
            this.LBL_OPTIONS_DAY.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.LBL_OPTIONS_DAY.Appearance.Options.UseFont = true;
            this.LBL_OPTIONS_DAY.Name = "LBL_OPTIONS_DAY";
            // 
            // LBL_CAPTION
            // 
            resources.ApplyResources(this.LBL_CAPTION, "LBL_CAPTION");
            this.LBL_CAPTION.Appearance.Font = new System.Drawing.Font("Tahoma", 10.25F, System.Drawing.FontStyle.Bold);
            this.LBL_CAPTION.Appearance.Options.UseFont = true;
            this.LBL_CAPTION.Name = "LBL_CAPTION";
            // 
            // CB_CLOSE
            // 
            resources.ApplyResources(this.CB_CLOSE, "CB_CLOSE");
            this.CB_CLOSE.Name = "CB_CLOSE";
            this.CB_CLOSE.Click += new System.EventHandler(this.CB_CLOSE_Click);
            // 
            // TABCONTROL_STYLES
            // 
            resources.ApplyResources(this.TABCONTROL_STYLES, "TABCONTROL_STYLES");
            this.TABCONTROL_STYLES.Name = "TABCONTROL_STYLES";
            this.TABCONTROL_STYLES.SelectedTabPage = this.STYLE_TAB_DETAIL;
            this.TABCONTROL_STYLES.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.STYLETAB_DAY,
            this.STYLETAB_WEEK,
            this.STYLETAB_MONTH,
            this.STYLE_TAB_DETAIL,
            this.STYLETAB_TRIFOLD});
            this.TABCONTROL_STYLES.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.TABCONTROL_STYLES_SelectedPageChanged);
            // 
            // STYLE_TAB_DETAIL
            // 
            resources.ApplyResources(this.STYLE_TAB_DETAIL, "STYLE_TAB_DETAIL");
            this.STYLE_TAB_DETAIL.Controls.Add(this.GROUP_DETAIL_RESS);
            this.STYLE_TAB_DETAIL.Controls.Add(this.GROUPDETAIL_PAPER);
            this.STYLE_TAB_DETAIL.Controls.Add(this.GROUPDETAIL_FORMAT);
            this.STYLE_TAB_DETAIL.Name = "STYLE_TAB_DETAIL";
            // 
            // GROUP_DETAIL_RESS
            // 
            resources.ApplyResources(this.GROUP_DETAIL_RESS, "GROUP_DETAIL_RESS");
            this.GROUP_DETAIL_RESS.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.GROUP_DETAIL_RESS.AppearanceCaption.Options.UseFont = true;
            this.GROUP_DETAIL_RESS.Controls.Add(this.CB_DOWN_DETAIL);
            this.GROUP_DETAIL_RESS.Controls.Add(this.CB_UP_DETAIL);
            this.GROUP_DETAIL_RESS.Controls.Add(this.labelControl4);
            this.GROUP_DETAIL_RESS.Controls.Add(this.LIST_AVAILABLE_DETAIL);
            this.GROUP_DETAIL_RESS.Controls.Add(this.LIST_USING_DETAIL);
            this.GROUP_DETAIL_RESS.Controls.Add(this.CB_RIGHT_DETAIL);
            this.GROUP_DETAIL_RESS.Controls.Add(this.CB_RIGHTALL_DETAIL);
            this.GROUP_DETAIL_RESS.Controls.Add(this.CB_LEFT_DETAIL);
            this.GROUP_DETAIL_RESS.Controls.Add(this.CB_LEFTALL_DETAIL);
            this.GROUP_DETAIL_RESS.Controls.Add(this.CHECK_DETAIL_GROUP);
            this.GROUP_DETAIL_RESS.Controls.Add(this.labelControl13);
            this.GROUP_DETAIL_RESS.Name = "GROUP_DETAIL_RESS";
            // 
            // CB_DOWN_DETAIL
            // 
            resources.ApplyResources(this.CB_DOWN_DETAIL, "CB_DOWN_DETAIL");
            this.CB_DOWN_DETAIL.Name = "CB_DOWN_DETAIL";
            this.CB_DOWN_DETAIL.Click += new System.EventHandler(this.CB_DOWN_DETAIL_Click);
            // 
            // CB_UP_DETAIL
            // 
            resources.ApplyResources(this.CB_UP_DETAIL, "CB_UP_DETAIL");
            this.CB_UP_DETAIL.Name = "CB_UP_DETAIL";
            this.CB_UP_DETAIL.Click += new System.EventHandler(this.CB_UP_DETAIL_Click);
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.labelControl4.Appearance.Options.UseFont = true;
            this.labelControl4.Name = "labelControl4";
            // 
            // LIST_AVAILABLE_DETAIL
            // 
            resources.ApplyResources(this.LIST_AVAILABLE_DETAIL, "LIST_AVAILABLE_DETAIL");
            this.LIST_AVAILABLE_DETAIL.Name = "LIST_AVAILABLE_DETAIL";
            // 
            // LIST_USING_DETAIL
            // 
            resources.ApplyResources(this.LIST_USING_DETAIL, "LIST_USING_DETAIL");
            this.LIST_USING_DETAIL.Name = "LIST_USING_DETAIL";
            // 
            // CB_RIGHT_DETAIL
            // 
            resources.ApplyResources(this.CB_RIGHT_DETAIL, "CB_RIGHT_DETAIL");
            this.CB_RIGHT_DETAIL.Name = "CB_RIGHT_DETAIL";
            this.CB_RIGHT_DETAIL.Click += new System.EventHandler(this.CB_RIGHT_DETAIL_Click);
            // 
            // CB_RIGHTALL_DETAIL
            // 
            resources.ApplyResources(this.CB_RIGHTALL_DETAIL, "CB_RIGHTALL_DETAIL");
            this.CB_RIGHTALL_DETAIL.Name = "CB_RIGHTALL_DETAIL";
            this.CB_RIGHTALL_DETAIL.Click += new System.EventHandler(this.CB_RIGHTALL_DETAIL_Click);
            // 
            // CB_LEFT_DETAIL
            // 
            resources.ApplyResources(this.CB_LEFT_DETAIL, "CB_LEFT_DETAIL");
            this.CB_LEFT_DETAIL.Name = "CB_LEFT_DETAIL";
            this.CB_LEFT_DETAIL.Click += new System.EventHandler(this.CB_LEFT_DETAIL_Click);
            // 
            // CB_LEFTALL_DETAIL
            // 
            resources.ApplyResources(this.CB_LEFTALL_DETAIL, "CB_LEFTALL_DETAIL");
            this.CB_LEFTALL_DETAIL.Name = "CB_LEFTALL_DETAIL";
            this.CB_LEFTALL_DETAIL.Click += new System.EventHandler(this.CB_LEFTALL_DETAIL_Click);
            // 
            // CHECK_DETAIL_GROUP
            // 
            resources.ApplyResources(this.CHECK_DETAIL_GROUP, "CHECK_DETAIL_GROUP");
            this.CHECK_DETAIL_GROUP.Name = "CHECK_DETAIL_GROUP";
            this.CHECK_DETAIL_GROUP.Properties.AccessibleDescription = resources.GetString("CHECK_DETAIL_GROUP.Properties.AccessibleDescription");
            this.CHECK_DETAIL_GROUP.Properties.AccessibleName = resources.GetString("CHECK_DETAIL_GROUP.Properties.AccessibleName");
            this.CHECK_DETAIL_GROUP.Properties.AutoHeight = ((bool)(resources.GetObject("CHECK_DETAIL_GROUP.Properties.AutoHeight")));
            this.CHECK_DETAIL_GROUP.Properties.Caption = resources.GetString("CHECK_DETAIL_GROUP.Properties.Caption");
            this.CHECK_DETAIL_GROUP.Properties.DisplayValueChecked = resources.GetString("CHECK_DETAIL_GROUP.Properties.DisplayValueChecked");
            this.CHECK_DETAIL_GROUP.Properties.DisplayValueGrayed = resources.GetString("CHECK_DETAIL_GROUP.Properties.DisplayValueGrayed");
            this.CHECK_DETAIL_GROUP.Properties.DisplayValueUnchecked = resources.GetString("CHECK_DETAIL_GROUP.Properties.DisplayValueUnchecked");
            this.CHECK_DETAIL_GROUP.CheckedChanged += new System.EventHandler(this.CHECK_DETAIL_GROUP_CheckedChanged);
            // 
            // labelControl13
            // 
            resources.ApplyResources(this.labelControl13, "labelControl13");
            this.labelControl13.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.labelControl13.Appearance.Options.UseFont = true;
            this.labelControl13.Name = "labelControl13";
            // 
            // GROUPDETAIL_PAPER
            // 
            resources.ApplyResources(this.GROUPDETAIL_PAPER, "GROUPDETAIL_PAPER");
            this.GROUPDETAIL_PAPER.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.GROUPDETAIL_PAPER.AppearanceCaption.Options.UseFont = true;
            this.GROUPDETAIL_PAPER.Controls.Add(this.labelControl83);
            this.GROUPDETAIL_PAPER.Controls.Add(this.DETAIL_PAPERAUSRICHTUNG);
            this.GROUPDETAIL_PAPER.Controls.Add(this.LIST_PAPERFORMAT_DETAIL);
            this.GROUPDETAIL_PAPER.Controls.Add(this.labelControl84);
            this.GROUPDETAIL_PAPER.Controls.Add(this.labelControl85);
            this.GROUPDETAIL_PAPER.Controls.Add(this.labelControl86);
            this.GROUPDETAIL_PAPER.Controls.Add(this.TXT_DETAILMARG_BOTTOM);
            this.GROUPDETAIL_PAPER.Controls.Add(this.labelControl87);
            this.GROUPDETAIL_PAPER.Controls.Add(this.labelControl88);
            this.GROUPDETAIL_PAPER.Controls.Add(this.TXT_DETAILMARG_TOP);
            this.GROUPDETAIL_PAPER.Controls.Add(this.labelControl89);
            this.GROUPDETAIL_PAPER.Controls.Add(this.TXT_DETAILMARG_RIGHT);
            this.GROUPDETAIL_PAPER.Controls.Add(this.TXT_DETAILMARG_LEFT);
            this.GROUPDETAIL_PAPER.Name = "GROUPDETAIL_PAPER";
            // 
            // labelControl83
            // 
            resources.ApplyResources(this.labelControl83, "labelControl83");
            this.labelControl83.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.labelControl83.Appearance.Options.UseFont = true;
            this.labelControl83.Name = "labelControl83";
            // 
            // DETAIL_PAPERAUSRICHTUNG
            // 
            resources.ApplyResources(this.DETAIL_PAPERAUSRICHTUNG, "DETAIL_PAPERAUSRICHTUNG");
            this.DETAIL_PAPERAUSRICHTUNG.Name = "DETAIL_PAPERAUSRICHTUNG";
            this.DETAIL_PAPERAUSRICHTUNG.Properties.AccessibleDescription = resources.GetString("DETAIL_PAPERAUSRICHTUNG.Properties.AccessibleDescription");
            this.DETAIL_PAPERAUSRICHTUNG.Properties.AccessibleName = resources.GetString("DETAIL_PAPERAUSRICHTUNG.Properties.AccessibleName");
            this.DETAIL_PAPERAUSRICHTUNG.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.DETAIL_PAPERAUSRICHTUNG.Properties.Appearance.Options.UseBackColor = true;
            this.DETAIL_PAPERAUSRICHTUNG.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.DETAIL_PAPERAUSRICHTUNG.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("DETAIL_PAPERAUSRICHTUNG.Properties.Items"), resources.GetString("DETAIL_PAPERAUSRICHTUNG.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("DETAIL_PAPERAUSRICHTUNG.Properties.Items2"), resources.GetString("DETAIL_PAPERAUSRICHTUNG.Properties.Items3"))});
            this.DETAIL_PAPERAUSRICHTUNG.SelectedIndexChanged += new System.EventHandler(this.DETAIL_PAPERAUSRICHTUNG_SelectedIndexChanged);
            // 
            // LIST_PAPERFORMAT_DETAIL
            // 
            resources.ApplyResources(this.LIST_PAPERFORMAT_DETAIL, "LIST_PAPERFORMAT_DETAIL");
            this.LIST_PAPERFORMAT_DETAIL.Name = "LIST_PAPERFORMAT_DETAIL";
            this.LIST_PAPERFORMAT_DETAIL.SelectedIndexChanged += new System.EventHandler(this.LIST_PAPERFORMAT_DETAIL_SelectedIndexChanged);
            // 
            // labelControl84
            // 
            resources.ApplyResources(this.labelControl84, "labelControl84");
            this.labelControl84.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.labelControl84.Appearance.Options.UseFont = true;
            this.labelControl84.Name = "labelControl84";
            // 
            // labelControl85
            // 
            resources.ApplyResources(this.labelControl85, "labelControl85");
            this.labelControl85.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.labelControl85.Appearance.Options.UseFont = true;
            this.labelControl85.Name = "labelControl85";
            // 
            // labelControl86
            // 
            resources.ApplyResources(this.labelControl86, "labelControl86");
            this.labelControl86.Name = "labelControl86";
            // 
            // TXT_DETAILMARG_BOTTOM
            // 
            resources.ApplyResources(this.TXT_DETAILMARG_BOTTOM, "TXT_DETAILMARG_BOTTOM");
            this.TXT_DETAILMARG_BOTTOM.Name = "TXT_DETAILMARG_BOTTOM";
            this.TXT_DETAILMARG_BOTTOM.Properties.AccessibleDescription = resources.GetString("TXT_DETAILMARG_BOTTOM.Properties.AccessibleDescription");
            this.TXT_DETAILMARG_BOTTOM.Properties.AccessibleName = resources.GetString("TXT_DETAILMARG_BOTTOM.Properties.AccessibleName");
            this.TXT_DETAILMARG_BOTTOM.Properties.AutoHeight = ((bool)(resources.GetObject("TXT_DETAILMARG_BOTTOM.Properties.AutoHeight")));
            this.TXT_DETAILMARG_BOTTOM.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.TXT_DETAILMARG_BOTTOM.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.TXT_DETAILMARG_BOTTOM.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("TXT_DETAILMARG_BOTTOM.Properties.Mask.AutoComplete")));
            this.TXT_DETAILMARG_BOTTOM.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("TXT_DETAILMARG_BOTTOM.Properties.Mask.BeepOnError")));
            this.TXT_DETAILMARG_BOTTOM.Properties.Mask.EditMask = resources.GetString("TXT_DETAILMARG_BOTTOM.Properties.Mask.EditMask");
            this.TXT_DETAILMARG_BOTTOM.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("TXT_DETAILMARG_BOTTOM.Properties.Mask.IgnoreMaskBlank")));
            this.TXT_DETAILMARG_BOTTOM.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("TXT_DETAILMARG_BOTTOM.Properties.Mask.MaskType")));
            this.TXT_DETAILMARG_BOTTOM.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("TXT_DETAILMARG_BOTTOM.Properties.Mask.PlaceHolder")));
            this.TXT_DETAILMARG_BOTTOM.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("TXT_DETAILMARG_BOTTOM.Properties.Mask.SaveLiteral")));
            this.TXT_DETAILMARG_BOTTOM.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("TXT_DETAILMARG_BOTTOM.Properties.Mask.ShowPlaceHolders")));
            this.TXT_DETAILMARG_BOTTOM.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("TXT_DETAILMARG_BOTTOM.Properties.Mask.UseMaskAsDisplayFormat")));
            this.TXT_DETAILMARG_BOTTOM.Properties.NullValuePrompt = resources.GetString("TXT_DETAILMARG_BOTTOM.Properties.NullValuePrompt");
            this.TXT_DETAILMARG_BOTTOM.Leave += new System.EventHandler(this.TXT_DETAILMARG_Leave);
            // 
            // labelControl87
            // 
            resources.ApplyResources(this.labelControl87, "labelControl87");
            this.labelControl87.Name = "labelControl87";
            // 
            // labelControl88
            // 
            resources.ApplyResources(this.labelControl88, "labelControl88");
            this.labelControl88.Name = "labelControl88";
            // 
            // TXT_DETAILMARG_TOP
            // 
            resources.ApplyResources(this.TXT_DETAILMARG_TOP, "TXT_DETAILMARG_TOP");
            this.TXT_DETAILMARG_TOP.Name = "TXT_DETAILMARG_TOP";
            this.TXT_DETAILMARG_TOP.Properties.AccessibleDescription = resources.GetString("TXT_DETAILMARG_TOP.Properties.AccessibleDescription");
            this.TXT_DETAILMARG_TOP.Properties.AccessibleName = resources.GetString("TXT_DETAILMARG_TOP.Properties.AccessibleName");
            this.TXT_DETAILMARG_TOP.Properties.AutoHeight = ((bool)(resources.GetObject("TXT_DETAILMARG_TOP.Properties.AutoHeight")));
            this.TXT_DETAILMARG_TOP.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.TXT_DETAILMARG_TOP.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("TXT_DETAILMARG_TOP.Properties.Mask.AutoComplete")));
            this.TXT_DETAILMARG_TOP.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("TXT_DETAILMARG_TOP.Properties.Mask.BeepOnError")));
            this.TXT_DETAILMARG_TOP.Properties.Mask.EditMask = resources.GetString("TXT_DETAILMARG_TOP.Properties.Mask.EditMask");
            this.TXT_DETAILMARG_TOP.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("TXT_DETAILMARG_TOP.Properties.Mask.IgnoreMaskBlank")));
            this.TXT_DETAILMARG_TOP.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("TXT_DETAILMARG_TOP.Properties.Mask.MaskType")));
            this.TXT_DETAILMARG_TOP.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("TXT_DETAILMARG_TOP.Properties.Mask.PlaceHolder")));
            this.TXT_DETAILMARG_TOP.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("TXT_DETAILMARG_TOP.Properties.Mask.SaveLiteral")));
            this.TXT_DETAILMARG_TOP.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("TXT_DETAILMARG_TOP.Properties.Mask.ShowPlaceHolders")));
            this.TXT_DETAILMARG_TOP.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("TXT_DETAILMARG_TOP.Properties.Mask.UseMaskAsDisplayFormat")));
            this.TXT_DETAILMARG_TOP.Properties.NullValuePrompt = resources.GetString("TXT_DETAILMARG_TOP.Properties.NullValuePrompt");
            this.TXT_DETAILMARG_TOP.Leave += new System.EventHandler(this.TXT_DETAILMARG_Leave);
            // 
            // labelControl89
            // 
            resources.ApplyResources(this.labelControl89, "labelControl89");
            this.labelControl89.Name = "labelControl89";
            // 
            // TXT_DETAILMARG_RIGHT
            // 
            resources.ApplyResources(this.TXT_DETAILMARG_RIGHT, "TXT_DETAILMARG_RIGHT");
            this.TXT_DETAILMARG_RIGHT.Name = "TXT_DETAILMARG_RIGHT";
            this.TXT_DETAILMARG_RIGHT.Properties.AccessibleDescription = resources.GetString("TXT_DETAILMARG_RIGHT.Properties.AccessibleDescription");
            this.TXT_DETAILMARG_RIGHT.Properties.AccessibleName = resources.GetString("TXT_DETAILMARG_RIGHT.Properties.AccessibleName");
            this.TXT_DETAILMARG_RIGHT.Properties.AutoHeight = ((bool)(resources.GetObject("TXT_DETAILMARG_RIGHT.Properties.AutoHeight")));
            this.TXT_DETAILMARG_RIGHT.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.TXT_DETAILMARG_RIGHT.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.TXT_DETAILMARG_RIGHT.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("TXT_DETAILMARG_RIGHT.Properties.Mask.AutoComplete")));
            this.TXT_DETAILMARG_RIGHT.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("TXT_DETAILMARG_RIGHT.Properties.Mask.BeepOnError")));
            this.TXT_DETAILMARG_RIGHT.Properties.Mask.EditMask = resources.GetString("TXT_DETAILMARG_RIGHT.Properties.Mask.EditMask");
            this.TXT_DETAILMARG_RIGHT.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("TXT_DETAILMARG_RIGHT.Properties.Mask.IgnoreMaskBlank")));
            this.TXT_DETAILMARG_RIGHT.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("TXT_DETAILMARG_RIGHT.Properties.Mask.MaskType")));
            this.TXT_DETAILMARG_RIGHT.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("TXT_DETAILMARG_RIGHT.Properties.Mask.PlaceHolder")));
            this.TXT_DETAILMARG_RIGHT.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("TXT_DETAILMARG_RIGHT.Properties.Mask.SaveLiteral")));
            this.TXT_DETAILMARG_RIGHT.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("TXT_DETAILMARG_RIGHT.Properties.Mask.ShowPlaceHolders")));
            this.TXT_DETAILMARG_RIGHT.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("TXT_DETAILMARG_RIGHT.Properties.Mask.UseMaskAsDisplayFormat")));
            this.TXT_DETAILMARG_RIGHT.Properties.NullValuePrompt = resources.GetString("TXT_DETAILMARG_RIGHT.Properties.NullValuePrompt");
            this.TXT_DETAILMARG_RIGHT.Leave += new System.EventHandler(this.TXT_DETAILMARG_Leave);
            // 
            // TXT_DETAILMARG_LEFT
            // 
            resources.ApplyResources(this.TXT_DETAILMARG_LEFT, "TXT_DETAILMARG_LEFT");
            this.TXT_DETAILMARG_LEFT.Name = "TXT_DETAILMARG_LEFT";
            this.TXT_DETAILMARG_LEFT.Properties.AccessibleDescription = resources.GetString("TXT_DETAILMARG_LEFT.Properties.AccessibleDescription");
            this.TXT_DETAILMARG_LEFT.Properties.AccessibleName = resources.GetString("TXT_DETAILMARG_LEFT.Properties.AccessibleName");
            this.TXT_DETAILMARG_LEFT.Properties.AutoHeight = ((bool)(resources.GetObject("TXT_DETAILMARG_LEFT.Properties.AutoHeight")));
            this.TXT_DETAILMARG_LEFT.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.TXT_DETAILMARG_LEFT.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.TXT_DETAILMARG_LEFT.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("TXT_DETAILMARG_LEFT.Properties.Mask.AutoComplete")));
            this.TXT_DETAILMARG_LEFT.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("TXT_DETAILMARG_LEFT.Properties.Mask.BeepOnError")));
            this.TXT_DETAILMARG_LEFT.Properties.Mask.EditMask = resources.GetString("TXT_DETAILMARG_LEFT.Properties.Mask.EditMask");
            this.TXT_DETAILMARG_LEFT.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("TXT_DETAILMARG_LEFT.Properties.Mask.IgnoreMaskBlank")));
            this.TXT_DETAILMARG_LEFT.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("TXT_DETAILMARG_LEFT.Properties.Mask.MaskType")));
            this.TXT_DETAILMARG_LEFT.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("TXT_DETAILMARG_LEFT.Properties.Mask.PlaceHolder")));
            this.TXT_DETAILMARG_LEFT.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("TXT_DETAILMARG_LEFT.Properties.Mask.SaveLiteral")));
            this.TXT_DETAILMARG_LEFT.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("TXT_DETAILMARG_LEFT.Properties.Mask.ShowPlaceHolders")));
            this.TXT_DETAILMARG_LEFT.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("TXT_DETAILMARG_LEFT.Properties.Mask.UseMaskAsDisplayFormat")));
            this.TXT_DETAILMARG_LEFT.Properties.NullValuePrompt = resources.GetString("TXT_DETAILMARG_LEFT.Properties.NullValuePrompt");
            this.TXT_DETAILMARG_LEFT.Leave += new System.EventHandler(this.TXT_DETAILMARG_Leave);
            // 
            // GROUPDETAIL_FORMAT
            // 
            resources.ApplyResources(this.GROUPDETAIL_FORMAT, "GROUPDETAIL_FORMAT");
            this.GROUPDETAIL_FORMAT.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.GROUPDETAIL_FORMAT.AppearanceCaption.Options.UseFont = true;
            this.GROUPDETAIL_FORMAT.Controls.Add(this.DD_STARTEACH);
            this.GROUPDETAIL_FORMAT.Controls.Add(this.CHECK_DETAIL_EACHPAGE);
            this.GROUPDETAIL_FORMAT.Controls.Add(this.FONTDATE_DETAIL);
            this.GROUPDETAIL_FORMAT.Controls.Add(this.LBL_APPTFONT_DETAIL);
            this.GROUPDETAIL_FORMAT.Controls.Add(this.LBL_OPTIONS_DETAIL);
            this.GROUPDETAIL_FORMAT.Controls.Add(this.SIZEAPPT_DETAIL);
            this.GROUPDETAIL_FORMAT.Controls.Add(this.LBL_STARTDATE_DETAIL);
            this.GROUPDETAIL_FORMAT.Controls.Add(this.LBL_TIMEFONT_DETAIL);
            this.GROUPDETAIL_FORMAT.Controls.Add(this.FONTAPPT_DETAIL);
            this.GROUPDETAIL_FORMAT.Controls.Add(this.LBL_ENDDATE_DETAIL);
            this.GROUPDETAIL_FORMAT.Controls.Add(this.SIZEDATE_DETAIL);
            this.GROUPDETAIL_FORMAT.Controls.Add(this.LBL_FONT_DETAIL);
            this.GROUPDETAIL_FORMAT.Controls.Add(this.DATESTART_DETAIL);
            this.GROUPDETAIL_FORMAT.Controls.Add(this.DATEEND_DETAIL);
            this.GROUPDETAIL_FORMAT.Name = "GROUPDETAIL_FORMAT";
            // 
            // DD_STARTEACH
            // 
            resources.ApplyResources(this.DD_STARTEACH, "DD_STARTEACH");
            this.DD_STARTEACH.Name = "DD_STARTEACH";
            this.DD_STARTEACH.Properties.AccessibleDescription = resources.GetString("DD_STARTEACH.Properties.AccessibleDescription");
            this.DD_STARTEACH.Properties.AccessibleName = resources.GetString("DD_STARTEACH.Properties.AccessibleName");
            this.DD_STARTEACH.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.DD_STARTEACH.Properties.AutoHeight = ((bool)(resources.GetObject("DD_STARTEACH.Properties.AutoHeight")));
            this.DD_STARTEACH.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("DD_STARTEACH.Properties.Buttons"))))});
            this.DD_STARTEACH.Properties.NullText = resources.GetString("DD_STARTEACH.Properties.NullText");
            this.DD_STARTEACH.Properties.NullValuePrompt = resources.GetString("DD_STARTEACH.Properties.NullValuePrompt");
            this.DD_STARTEACH.TextChanged += new System.EventHandler(this.DETAIL_TextChanged);
            // 
            // CHECK_DETAIL_EACHPAGE
            // 
            resources.ApplyResources(this.CHECK_DETAIL_EACHPAGE, "CHECK_DETAIL_EACHPAGE");
            this.CHECK_DETAIL_EACHPAGE.Name = "CHECK_DETAIL_EACHPAGE";
            this.CHECK_DETAIL_EACHPAGE.Properties.AccessibleDescription = resources.GetString("CHECK_DETAIL_EACHPAGE.Properties.AccessibleDescription");
            this.CHECK_DETAIL_EACHPAGE.Properties.AccessibleName = resources.GetString("CHECK_DETAIL_EACHPAGE.Properties.AccessibleName");
            this.CHECK_DETAIL_EACHPAGE.Properties.AutoHeight = ((bool)(resources.GetObject("CHECK_DETAIL_EACHPAGE.Properties.AutoHeight")));
            this.CHECK_DETAIL_EACHPAGE.Properties.Caption = resources.GetString("CHECK_DETAIL_EACHPAGE.Properties.Caption");
            this.CHECK_DETAIL_EACHPAGE.Properties.DisplayValueChecked = resources.GetString("CHECK_DETAIL_EACHPAGE.Properties.DisplayValueChecked");
            this.CHECK_DETAIL_EACHPAGE.Properties.DisplayValueGrayed = resources.GetString("CHECK_DETAIL_EACHPAGE.Properties.DisplayValueGrayed");
            this.CHECK_DETAIL_EACHPAGE.Properties.DisplayValueUnchecked = resources.GetString("CHECK_DETAIL_EACHPAGE.Properties.DisplayValueUnchecked");
            this.CHECK_DETAIL_EACHPAGE.CheckedChanged += new System.EventHandler(this.CHECK_DETAIL_EACHPAGE_CheckedChanged);
            // 
            // FONTDATE_DETAIL
            // 
            resources.ApplyResources(this.FONTDATE_DETAIL, "FONTDATE_DETAIL");
            this.FONTDATE_DETAIL.Name = "FONTDATE_DETAIL";
            this.FONTDATE_DETAIL.Properties.AccessibleDescription = resources.GetString("FONTDATE_DETAIL.Properties.AccessibleDescription");
            this.FONTDATE_DETAIL.Properties.AccessibleName = resources.GetString("FONTDATE_DETAIL.Properties.AccessibleName");
            this.FONTDATE_DETAIL.Properties.AutoHeight = ((bool)(resources.GetObject("FONTDATE_DETAIL.Properties.AutoHeight")));
            this.FONTDATE_DETAIL.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("FONTDATE_DETAIL.Properties.Buttons"))))});
            this.FONTDATE_DETAIL.Properties.ImmediatePopup = true;
            this.FONTDATE_DETAIL.Properties.NullValuePrompt = resources.GetString("FONTDATE_DETAIL.Properties.NullValuePrompt");
            this.FONTDATE_DETAIL.TextChanged += new System.EventHandler(this.DETAIL_TextChanged);
            // 
            // LBL_APPTFONT_DETAIL
            // 
            resources.ApplyResources(this.LBL_APPTFONT_DETAIL, "LBL_APPTFONT_DETAIL");
            this.LBL_APPTFONT_DETAIL.Name = "LBL_APPTFONT_DETAIL";
            // 
            // LBL_OPTIONS_DETAIL
            // 
            resources.ApplyResources(this.LBL_OPTIONS_DETAIL, "LBL_OPTIONS_DETAIL");
            this.LBL_OPTIONS_DETAIL.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.LBL_OPTIONS_DETAIL.Appearance.Options.UseFont = true;
            this.LBL_OPTIONS_DETAIL.Name = "LBL_OPTIONS_DETAIL";
            // 
            // SIZEAPPT_DETAIL
            // 
            resources.ApplyResources(this.SIZEAPPT_DETAIL, "SIZEAPPT_DETAIL");
            this.SIZEAPPT_DETAIL.Name = "SIZEAPPT_DETAIL";
            this.SIZEAPPT_DETAIL.Properties.AccessibleDescription = resources.GetString("SIZEAPPT_DETAIL.Properties.AccessibleDescription");
            this.SIZEAPPT_DETAIL.Properties.AccessibleName = resources.GetString("SIZEAPPT_DETAIL.Properties.AccessibleName");
            this.SIZEAPPT_DETAIL.Properties.AutoHeight = ((bool)(resources.GetObject("SIZEAPPT_DETAIL.Properties.AutoHeight")));
            this.SIZEAPPT_DETAIL.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.SIZEAPPT_DETAIL.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("SIZEAPPT_DETAIL.Properties.Mask.AutoComplete")));
            this.SIZEAPPT_DETAIL.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("SIZEAPPT_DETAIL.Properties.Mask.BeepOnError")));
            this.SIZEAPPT_DETAIL.Properties.Mask.EditMask = resources.GetString("SIZEAPPT_DETAIL.Properties.Mask.EditMask");
            this.SIZEAPPT_DETAIL.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("SIZEAPPT_DETAIL.Properties.Mask.IgnoreMaskBlank")));
            this.SIZEAPPT_DETAIL.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("SIZEAPPT_DETAIL.Properties.Mask.MaskType")));
            this.SIZEAPPT_DETAIL.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("SIZEAPPT_DETAIL.Properties.Mask.PlaceHolder")));
            this.SIZEAPPT_DETAIL.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("SIZEAPPT_DETAIL.Properties.Mask.SaveLiteral")));
            this.SIZEAPPT_DETAIL.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("SIZEAPPT_DETAIL.Properties.Mask.ShowPlaceHolders")));
            this.SIZEAPPT_DETAIL.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("SIZEAPPT_DETAIL.Properties.Mask.UseMaskAsDisplayFormat")));
            this.SIZEAPPT_DETAIL.Properties.NullValuePrompt = resources.GetString("SIZEAPPT_DETAIL.Properties.NullValuePrompt");
            this.SIZEAPPT_DETAIL.EditValueChanged += new System.EventHandler(this.DETAIL_EditValueChanged);
            // 
            // LBL_STARTDATE_DETAIL
            // 
            resources.ApplyResources(this.LBL_STARTDATE_DETAIL, "LBL_STARTDATE_DETAIL");
            this.LBL_STARTDATE_DETAIL.Name = "LBL_STARTDATE_DETAIL";
            // 
            // LBL_TIMEFONT_DETAIL
            // 
            resources.ApplyResources(this.LBL_TIMEFONT_DETAIL, "LBL_TIMEFONT_DETAIL");
            this.LBL_TIMEFONT_DETAIL.Name = "LBL_TIMEFONT_DETAIL";
            // 
            // FONTAPPT_DETAIL
            // 
            resources.ApplyResources(this.FONTAPPT_DETAIL, "FONTAPPT_DETAIL");
            this.FONTAPPT_DETAIL.Name = "FONTAPPT_DETAIL";
            this.FONTAPPT_DETAIL.Properties.AccessibleDescription = resources.GetString("FONTAPPT_DETAIL.Properties.AccessibleDescription");
            this.FONTAPPT_DETAIL.Properties.AccessibleName = resources.GetString("FONTAPPT_DETAIL.Properties.AccessibleName");
        }
    }
}
