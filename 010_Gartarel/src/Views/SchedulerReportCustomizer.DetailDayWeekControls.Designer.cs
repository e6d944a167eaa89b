using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraScheduler;
using BLL;

namespace Gartarel.Views {
    public partial class SchedulerReportCustomizer : XtraForm {
        /// <summary>
        /// Settings come from this form's resources; a missing bool or char key throws when cast.
        /// </summary>
        private void InitializeComponentPart3() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchedulerReportCustomizer));
            this.FONTAPPT_DETAIL.Properties.AutoHeight = ((bool)(resources.GetObject("FONTAPPT_DETAIL.Properties.AutoHeight")));
            this.FONTAPPT_DETAIL.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("FONTAPPT_DETAIL.Properties.Buttons")))),
            });
            this.FONTAPPT_DETAIL.Properties.NullValuePrompt = resources.GetString("FONTAPPT_DETAIL.Properties.NullValuePrompt");
            this.FONTAPPT_DETAIL.TextChanged += new System.EventHandler(this.DETAIL_TextChanged);
            //
            // LBL_ENDDATE_DETAIL
            //
            resources.ApplyResources(this.LBL_ENDDATE_DETAIL, "LBL_ENDDATE_DETAIL");
            this.LBL_ENDDATE_DETAIL.Name = "LBL_ENDDATE_DETAIL";
            //
            // SIZEDATE_DETAIL
            //
            resources.ApplyResources(this.SIZEDATE_DETAIL, "SIZEDATE_DETAIL");
            this.SIZEDATE_DETAIL.Name = "SIZEDATE_DETAIL";
            this.SIZEDATE_DETAIL.Properties.AccessibleDescription = resources.GetString("SIZEDATE_DETAIL.Properties.AccessibleDescription");
            this.SIZEDATE_DETAIL.Properties.AccessibleName = resources.GetString("SIZEDATE_DETAIL.Properties.AccessibleName");
            this.SIZEDATE_DETAIL.Properties.AutoHeight = ((bool)(resources.GetObject("SIZEDATE_DETAIL.Properties.AutoHeight")));
            this.SIZEDATE_DETAIL.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.SIZEDATE_DETAIL.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("SIZEDATE_DETAIL.Properties.Mask.AutoComplete")));
            this.SIZEDATE_DETAIL.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("SIZEDATE_DETAIL.Properties.Mask.BeepOnError")));
            this.SIZEDATE_DETAIL.Properties.Mask.EditMask = resources.GetString("SIZEDATE_DETAIL.Properties.Mask.EditMask");
            this.SIZEDATE_DETAIL.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("SIZEDATE_DETAIL.Properties.Mask.IgnoreMaskBlank")));
            this.SIZEDATE_DETAIL.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("SIZEDATE_DETAIL.Properties.Mask.MaskType")));
            this.SIZEDATE_DETAIL.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("SIZEDATE_DETAIL.Properties.Mask.PlaceHolder")));
            this.SIZEDATE_DETAIL.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("SIZEDATE_DETAIL.Properties.Mask.SaveLiteral")));
            this.SIZEDATE_DETAIL.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("SIZEDATE_DETAIL.Properties.Mask.ShowPlaceHolders")));
            this.SIZEDATE_DETAIL.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("SIZEDATE_DETAIL.Properties.Mask.UseMaskAsDisplayFormat")));
            this.SIZEDATE_DETAIL.Properties.NullValuePrompt = resources.GetString("SIZEDATE_DETAIL.Properties.NullValuePrompt");
            this.SIZEDATE_DETAIL.EditValueChanged += new System.EventHandler(this.DETAIL_EditValueChanged);

            //
            // LBL_FONT_DETAIL
            //
            resources.ApplyResources(this.LBL_FONT_DETAIL, "LBL_FONT_DETAIL");
            this.LBL_FONT_DETAIL.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.LBL_FONT_DETAIL.Appearance.Options.UseFont = true;
            this.LBL_FONT_DETAIL.Name = "LBL_FONT_DETAIL";
            //
            // DATESTART_DETAIL
            //
            resources.ApplyResources(this.DATESTART_DETAIL, "DATESTART_DETAIL");
            this.DATESTART_DETAIL.Cursor = System.Windows.Forms.Cursors.Default;
            this.DATESTART_DETAIL.Name = "DATESTART_DETAIL";
            this.DATESTART_DETAIL.Properties.AccessibleDescription = resources.GetString("DATESTART_DETAIL.Properties.AccessibleDescription");
            this.DATESTART_DETAIL.Properties.AccessibleName = resources.GetString("DATESTART_DETAIL.Properties.AccessibleName");
            this.DATESTART_DETAIL.Properties.AutoHeight = ((bool)(resources.GetObject("DATESTART_DETAIL.Properties.AutoHeight")));
            this.DATESTART_DETAIL.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("DATESTART_DETAIL.Properties.Buttons"))))});
            this.DATESTART_DETAIL.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("DATESTART_DETAIL.Properties.Mask.AutoComplete")));
            this.DATESTART_DETAIL.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("DATESTART_DETAIL.Properties.Mask.BeepOnError")));
            this.DATESTART_DETAIL.Properties.Mask.EditMask = resources.GetString("DATESTART_DETAIL.Properties.Mask.EditMask");
            this.DATESTART_DETAIL.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("DATESTART_DETAIL.Properties.Mask.IgnoreMaskBlank")));
            this.DATESTART_DETAIL.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("DATESTART_DETAIL.Properties.Mask.MaskType")));
            this.DATESTART_DETAIL.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("DATESTART_DETAIL.Properties.Mask.PlaceHolder")));
            this.DATESTART_DETAIL.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("DATESTART_DETAIL.Properties.Mask.SaveLiteral")));
            this.DATESTART_DETAIL.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("DATESTART_DETAIL.Properties.Mask.ShowPlaceHolders")));
            this.DATESTART_DETAIL.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("DATESTART_DETAIL.Properties.Mask.UseMaskAsDisplayFormat")));
            this.DATESTART_DETAIL.Properties.NullValuePrompt = resources.GetString("DATESTART_DETAIL.Properties.NullValuePrompt");
            this.DATESTART_DETAIL.Properties.VistaTimeProperties.AccessibleDescription = resources.GetString("DATESTART_DETAIL.Properties.VistaTimeProperties.AccessibleDescription");
            this.DATESTART_DETAIL.Properties.VistaTimeProperties.AccessibleName = resources.GetString("DATESTART_DETAIL.Properties.VistaTimeProperties.AccessibleName");
            this.DATESTART_DETAIL.Properties.VistaTimeProperties.AutoHeight = ((bool)(resources.GetObject("DATESTART_DETAIL.Properties.VistaTimeProperties.AutoHeight")));
            this.DATESTART_DETAIL.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.DATESTART_DETAIL.Properties.VistaTimeProperties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("DATESTART_DETAIL.Properties.VistaTimeProperties.Mask.AutoComplete")));
            this.DATESTART_DETAIL.Properties.VistaTimeProperties.Mask.BeepOnError = ((bool)(resources.GetObject("DATESTART_DETAIL.Properties.VistaTimeProperties.Mask.BeepOnError")));
            this.DATESTART_DETAIL.Properties.VistaTimeProperties.Mask.EditMask = resources.GetString("DATESTART_DETAIL.Properties.VistaTimeProperties.Mask.EditMask");
            this.DATESTART_DETAIL.Properties.VistaTimeProperties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("DATESTART_DETAIL.Properties.VistaTimeProperties.Mask.IgnoreMaskBlank")));
            this.DATESTART_DETAIL.Properties.VistaTimeProperties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("DATESTART_DETAIL.Properties.VistaTimeProperties.Mask.MaskType")));
            this.DATESTART_DETAIL.Properties.VistaTimeProperties.Mask.PlaceHolder = ((char)(resources.GetObject("DATESTART_DETAIL.Properties.VistaTimeProperties.Mask.PlaceHolder")));
            this.DATESTART_DETAIL.Properties.VistaTimeProperties.Mask.SaveLiteral = ((bool)(resources.GetObject("DATESTART_DETAIL.Properties.VistaTimeProperties.Mask.SaveLiteral")));
            this.DATESTART_DETAIL.Properties.VistaTimeProperties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("DATESTART_DETAIL.Properties.VistaTimeProperties.Mask.ShowPlaceHolders")));
            this.DATESTART_DETAIL.Properties.VistaTimeProperties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("DATESTART_DETAIL.Properties.VistaTimeProperties.Mask.UseMaskAsDisplayFormat")));
            this.DATESTART_DETAIL.Properties.VistaTimeProperties.NullValuePrompt = resources.GetString("DATESTART_DETAIL.Properties.VistaTimeProperties.NullValuePrompt");
            this.DATESTART_DETAIL.TextChanged += new System.EventHandler(this.DETAIL_TextChanged);

            //
            // DATEEND_DETAIL
            //
            resources.ApplyResources(this.DATEEND_DETAIL, "DATEEND_DETAIL");
            this.DATEEND_DETAIL.Name = "DATEEND_DETAIL";
            this.DATEEND_DETAIL.Properties.AccessibleDescription = resources.GetString("DATEEND_DETAIL.Properties.AccessibleDescription");
            this.DATEEND_DETAIL.Properties.AccessibleName = resources.GetString("DATEEND_DETAIL.Properties.AccessibleName");
            this.DATEEND_DETAIL.Properties.AutoHeight = ((bool)(resources.GetObject("DATEEND_DETAIL.Properties.AutoHeight")));
            this.DATEEND_DETAIL.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("DATEEND_DETAIL.Properties.Buttons"))))});
            this.DATEEND_DETAIL.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("DATEEND_DETAIL.Properties.Mask.AutoComplete")));
            this.DATEEND_DETAIL.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("DATEEND_DETAIL.Properties.Mask.BeepOnError")));
            this.DATEEND_DETAIL.Properties.Mask.EditMask = resources.GetString("DATEEND_DETAIL.Properties.Mask.EditMask");
            this.DATEEND_DETAIL.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("DATEEND_DETAIL.Properties.Mask.IgnoreMaskBlank")));
            this.DATEEND_DETAIL.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("DATEEND_DETAIL.Properties.Mask.MaskType")));
            this.DATEEND_DETAIL.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("DATEEND_DETAIL.Properties.Mask.PlaceHolder")));
            this.DATEEND_DETAIL.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("DATEEND_DETAIL.Properties.Mask.SaveLiteral")));
            this.DATEEND_DETAIL.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("DATEEND_DETAIL.Properties.Mask.ShowPlaceHolders")));
            this.DATEEND_DETAIL.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("DATEEND_DETAIL.Properties.Mask.UseMaskAsDisplayFormat")));
            this.DATEEND_DETAIL.Properties.NullValuePrompt = resources.GetString("DATEEND_DETAIL.Properties.NullValuePrompt");
            this.DATEEND_DETAIL.Properties.VistaTimeProperties.AccessibleDescription = resources.GetString("DATEEND_DETAIL.Properties.VistaTimeProperties.AccessibleDescription");
            this.DATEEND_DETAIL.Properties.VistaTimeProperties.AccessibleName = resources.GetString("DATEEND_DETAIL.Properties.VistaTimeProperties.AccessibleName");
            this.DATEEND_DETAIL.Properties.VistaTimeProperties.AutoHeight = ((bool)(resources.GetObject("DATEEND_DETAIL.Properties.VistaTimeProperties.AutoHeight")));
            this.DATEEND_DETAIL.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.DATEEND_DETAIL.Properties.VistaTimeProperties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("DATEEND_DETAIL.Properties.VistaTimeProperties.Mask.AutoComplete")));
            this.DATEEND_DETAIL.Properties.VistaTimeProperties.Mask.BeepOnError = ((bool)(resources.GetObject("DATEEND_DETAIL.Properties.VistaTimeProperties.Mask.BeepOnError")));
            this.DATEEND_DETAIL.Properties.VistaTimeProperties.Mask.EditMask = resources.GetString("DATEEND_DETAIL.Properties.VistaTimeProperties.Mask.EditMask");
            this.DATEEND_DETAIL.Properties.VistaTimeProperties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("DATEEND_DETAIL.Properties.VistaTimeProperties.Mask.IgnoreMaskBlank")));
            this.DATEEND_DETAIL.Properties.VistaTimeProperties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("DATEEND_DETAIL.Properties.VistaTimeProperties.Mask.MaskType")));
            this.DATEEND_DETAIL.Properties.VistaTimeProperties.Mask.PlaceHolder = ((char)(resources.GetObject("DATEEND_DETAIL.Properties.VistaTimeProperties.Mask.PlaceHolder")));
            this.DATEEND_DETAIL.Properties.VistaTimeProperties.Mask.SaveLiteral = ((bool)(resources.GetObject("DATEEND_DETAIL.Properties.VistaTimeProperties.Mask.SaveLiteral")));
            this.DATEEND_DETAIL.Properties.VistaTimeProperties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("DATEEND_DETAIL.Properties.VistaTimeProperties.Mask.ShowPlaceHolders")));
            this.DATEEND_DETAIL.Properties.VistaTimeProperties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("DATEEND_DETAIL.Properties.VistaTimeProperties.Mask.UseMaskAsDisplayFormat")));
            this.DATEEND_DETAIL.Properties.VistaTimeProperties.NullValuePrompt = resources.GetString("DATEEND_DETAIL.Properties.VistaTimeProperties.NullValuePrompt");
            this.DATEEND_DETAIL.TextChanged += new System.EventHandler(this.DETAIL_TextChanged);
            //
            // STYLETAB_DAY
            //
            resources.ApplyResources(this.STYLETAB_DAY, "STYLETAB_DAY");
            this.STYLETAB_DAY.Controls.Add(this.GROUPDAY_RESS);
            this.STYLETAB_DAY.Controls.Add(this.GROUPDAY_FORMAT);
            this.STYLETAB_DAY.Controls.Add(this.GROUPDAY_PAPER);
            this.STYLETAB_DAY.Name = "STYLETAB_DAY";
            //
            // GROUPDAY_FORMAT
            //
            resources.ApplyResources(this.GROUPDAY_FORMAT, "GROUPDAY_FORMAT");
            this.GROUPDAY_FORMAT.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.GROUPDAY_FORMAT.AppearanceCaption.Options.UseFont = true;
            this.GROUPDAY_FORMAT.Controls.Add(this.CHECK_SHOW_XTRA_CELLS_DAY);
            this.GROUPDAY_FORMAT.Controls.Add(this.CHECK_SHOW_TIMES_DAY);
            this.GROUPDAY_FORMAT.Controls.Add(this.TO_DAY);
            this.GROUPDAY_FORMAT.Controls.Add(this.FROM_DAY);
            this.GROUPDAY_FORMAT.Controls.Add(this.FONTDATE_DAY);
            this.GROUPDAY_FORMAT.Controls.Add(this.LBL_APPTFONT_DAY);
            this.GROUPDAY_FORMAT.Controls.Add(this.LBL_OPTIONS_DAY);
            this.GROUPDAY_FORMAT.Controls.Add(this.SIZEAPPT_DAY);
            this.GROUPDAY_FORMAT.Controls.Add(this.LBL_STARTDATE_DAY);
            this.GROUPDAY_FORMAT.Controls.Add(this.LBL_TIMEFONT_DAY);
            this.GROUPDAY_FORMAT.Controls.Add(this.FONTAPPT_DAY);
            this.GROUPDAY_FORMAT.Controls.Add(this.LBL_ENDDATE_DAY);
            this.GROUPDAY_FORMAT.Controls.Add(this.SIZEDATE_DAY);
            this.GROUPDAY_FORMAT.Controls.Add(this.LBL_FONT_DAY);
            this.GROUPDAY_FORMAT.Controls.Add(this.LBL_STARTHOUR_DAY);
            this.GROUPDAY_FORMAT.Controls.Add(this.DATESTART_DAY);
            this.GROUPDAY_FORMAT.Controls.Add(this.LBL_ENDHOUR_DAY);
            this.GROUPDAY_FORMAT.Controls.Add(this.DATEEND_DAY);
            this.GROUPDAY_FORMAT.Name = "GROUPDAY_FORMAT";

            //
            // CHECK_SHOW_XTRA_CELLS_DAY
            //
            resources.ApplyResources(this.CHECK_SHOW_XTRA_CELLS_DAY, "CHECK_SHOW_XTRA_CELLS_DAY");
            this.CHECK_SHOW_XTRA_CELLS_DAY.Name = "CHECK_SHOW_XTRA_CELLS_DAY";
            this.CHECK_SHOW_XTRA_CELLS_DAY.Properties.AccessibleDescription = resources.GetString("CHECK_SHOW_XTRA_CELLS_DAY.Properties.AccessibleDescription");
            this.CHECK_SHOW_XTRA_CELLS_DAY.Properties.AccessibleName = resources.GetString("CHECK_SHOW_XTRA_CELLS_DAY.Properties.AccessibleName");
            this.CHECK_SHOW_XTRA_CELLS_DAY.Properties.AutoHeight = ((bool)(resources.GetObject("CHECK_SHOW_XTRA_CELLS_DAY.Properties.AutoHeight")));
            this.CHECK_SHOW_XTRA_CELLS_DAY.Properties.Caption = resources.GetString("CHECK_SHOW_XTRA_CELLS_DAY.Properties.Caption");
            this.CHECK_SHOW_XTRA_CELLS_DAY.Properties.DisplayValueChecked = resources.GetString("CHECK_SHOW_XTRA_CELLS_DAY.Properties.DisplayValueChecked");
            this.CHECK_SHOW_XTRA_CELLS_DAY.Properties.DisplayValueGrayed = resources.GetString("CHECK_SHOW_XTRA_CELLS_DAY.Properties.DisplayValueGrayed");
            this.CHECK_SHOW_XTRA_CELLS_DAY.Properties.DisplayValueUnchecked = resources.GetString("CHECK_SHOW_XTRA_CELLS_DAY.Properties.DisplayValueUnchecked");
            this.CHECK_SHOW_XTRA_CELLS_DAY.CheckedChanged += new System.EventHandler(this.CHECK_SHOW_XTRA_CELLS_DAY_CheckedChanged);
            //
            // CHECK_SHOW_TIMES_DAY
            //
            resources.ApplyResources(this.CHECK_SHOW_TIMES_DAY, "CHECK_SHOW_TIMES_DAY");
            this.CHECK_SHOW_TIMES_DAY.Name = "CHECK_SHOW_TIMES_DAY";
            this.CHECK_SHOW_TIMES_DAY.Properties.AccessibleDescription = resources.GetString("CHECK_SHOW_TIMES_DAY.Properties.AccessibleDescription");
            this.CHECK_SHOW_TIMES_DAY.Properties.AccessibleName = resources.GetString("CHECK_SHOW_TIMES_DAY.Properties.AccessibleName");
            this.CHECK_SHOW_TIMES_DAY.Properties.AutoHeight = ((bool)(resources.GetObject("CHECK_SHOW_TIMES_DAY.Properties.AutoHeight")));
            this.CHECK_SHOW_TIMES_DAY.Properties.Caption = resources.GetString("CHECK_SHOW_TIMES_DAY.Properties.Caption");
            this.CHECK_SHOW_TIMES_DAY.Properties.DisplayValueChecked = resources.GetString("CHECK_SHOW_TIMES_DAY.Properties.DisplayValueChecked");
            this.CHECK_SHOW_TIMES_DAY.Properties.DisplayValueGrayed = resources.GetString("CHECK_SHOW_TIMES_DAY.Properties.DisplayValueGrayed");
            this.CHECK_SHOW_TIMES_DAY.Properties.DisplayValueUnchecked = resources.GetString("CHECK_SHOW_TIMES_DAY.Properties.DisplayValueUnchecked");
            this.CHECK_SHOW_TIMES_DAY.CheckedChanged += new System.EventHandler(this.CHECK_SHOW_TIMES_DAY_CheckedChanged);
            //
            // TO_DAY
            //
            resources.ApplyResources(this.TO_DAY, "TO_DAY");
            this.TO_DAY.Name = "TO_DAY";
            this.TO_DAY.Properties.AccessibleDescription = resources.GetString("TO_DAY.Properties.AccessibleDescription");
            this.TO_DAY.Properties.AccessibleName = resources.GetString("TO_DAY.Properties.AccessibleName");
            this.TO_DAY.Properties.Appearance.Options.UseTextOptions = true;
            this.TO_DAY.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.TO_DAY.Properties.AutoHeight = ((bool)(resources.GetObject("TO_DAY.Properties.AutoHeight")));
            this.TO_DAY.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.TO_DAY.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("TO_DAY.Properties.Mask.AutoComplete")));
            this.TO_DAY.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("TO_DAY.Properties.Mask.BeepOnError")));
            this.TO_DAY.Properties.Mask.EditMask = resources.GetString("TO_DAY.Properties.Mask.EditMask");
            this.TO_DAY.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("TO_DAY.Properties.Mask.IgnoreMaskBlank")));
            this.TO_DAY.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("TO_DAY.Properties.Mask.MaskType")));
            this.TO_DAY.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("TO_DAY.Properties.Mask.PlaceHolder")));
            this.TO_DAY.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("TO_DAY.Properties.Mask.SaveLiteral")));
            this.TO_DAY.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("TO_DAY.Properties.Mask.ShowPlaceHolders")));
            this.TO_DAY.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("TO_DAY.Properties.Mask.UseMaskAsDisplayFormat")));
            this.TO_DAY.Properties.NullValuePrompt = resources.GetString("TO_DAY.Properties.NullValuePrompt");
            this.TO_DAY.EditValueChanged += new System.EventHandler(this.TO_DAY_EditValueChanged);
            //
            // FROM_DAY
            //
            resources.ApplyResources(this.FROM_DAY, "FROM_DAY");
            this.FROM_DAY.Name = "FROM_DAY";
            this.FROM_DAY.Properties.AccessibleDescription = resources.GetString("FROM_DAY.Properties.AccessibleDescription");
            this.FROM_DAY.Properties.AccessibleName = resources.GetString("FROM_DAY.Properties.AccessibleName");
            this.FROM_DAY.Properties.Appearance.Options.UseTextOptions = true;
            this.FROM_DAY.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.FROM_DAY.Properties.AutoHeight = ((bool)(resources.GetObject("FROM_DAY.Properties.AutoHeight")));
            this.FROM_DAY.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.FROM_DAY.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("FROM_DAY.Properties.Mask.AutoComplete")));
            this.FROM_DAY.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("FROM_DAY.Properties.Mask.BeepOnError")));
            this.FROM_DAY.Properties.Mask.EditMask = resources.GetString("FROM_DAY.Properties.Mask.EditMask");
            this.FROM_DAY.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("FROM_DAY.Properties.Mask.IgnoreMaskBlank")));
            this.FROM_DAY.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("FROM_DAY.Properties.Mask.MaskType")));
            this.FROM_DAY.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("FROM_DAY.Properties.Mask.PlaceHolder")));
            this.FROM_DAY.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("FROM_DAY.Properties.Mask.SaveLiteral")));
            this.FROM_DAY.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("FROM_DAY.Properties.Mask.ShowPlaceHolders")));
            this.FROM_DAY.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("FROM_DAY.Properties.Mask.UseMaskAsDisplayFormat")));
            this.FROM_DAY.Properties.NullValuePrompt = resources.GetString("FROM_DAY.Properties.NullValuePrompt");
            this.FROM_DAY.EditValueChanged += new System.EventHandler(this.FROM_DAY_EditValueChanged);
            //
            // GROUPDAY_PAPER
            //
            resources.ApplyResources(this.GROUPDAY_PAPER, "GROUPDAY_PAPER");
            this.GROUPDAY_PAPER.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.GROUPDAY_PAPER.AppearanceCaption.Options.UseFont = true;
            this.GROUPDAY_PAPER.Controls.Add(this.labelControl29);
            this.GROUPDAY_PAPER.Controls.Add(this.DAYPAPER_AUSRICHTUNG);
            this.GROUPDAY_PAPER.Controls.Add(this.LIST_PAPERFORMAT_DAY);
            this.GROUPDAY_PAPER.Controls.Add(this.labelControl33);
            this.GROUPDAY_PAPER.Controls.Add(this.labelControl27);
            this.GROUPDAY_PAPER.Controls.Add(this.labelControl28);
            this.GROUPDAY_PAPER.Controls.Add(this.TXT_DAYMARG_BOTTOM);
            this.GROUPDAY_PAPER.Controls.Add(this.labelControl30);
            this.GROUPDAY_PAPER.Controls.Add(this.labelControl32);
            this.GROUPDAY_PAPER.Controls.Add(this.TXT_DAYMARG_TOP);
            this.GROUPDAY_PAPER.Controls.Add(this.labelControl31);
            this.GROUPDAY_PAPER.Controls.Add(this.TXT_DAYMARG_RIGHT);
            this.GROUPDAY_PAPER.Controls.Add(this.TXT_DAYMARG_LEFT);
            this.GROUPDAY_PAPER.Name = "GROUPDAY_PAPER";

            //
            // STYLETAB_WEEK
            //
            resources.ApplyResources(this.STYLETAB_WEEK, "STYLETAB_WEEK");
            this.STYLETAB_WEEK.Controls.Add(this.GROUPWEEK_RESS);
            this.STYLETAB_WEEK.Controls.Add(this.GROUPWEEK_FORMAT);
            this.STYLETAB_WEEK.Controls.Add(this.GROUPWEEK_PAPER);
            this.STYLETAB_WEEK.Name = "STYLETAB_WEEK";
            //
            // GROUPWEEK_RESS
            //
            resources.ApplyResources(this.GROUPWEEK_RESS, "GROUPWEEK_RESS");
            this.GROUPWEEK_RESS.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.GROUPWEEK_RESS.AppearanceCaption.Options.UseFont = true;
            this.GROUPWEEK_RESS.Controls.Add(this.labelControl5);
            this.GROUPWEEK_RESS.Controls.Add(this.WEEK_RES_PER_PAGE);
            this.GROUPWEEK_RESS.Controls.Add(this.CB_DOWN_WEEK);
            this.GROUPWEEK_RESS.Controls.Add(this.CB_UP_WEEK);
            this.GROUPWEEK_RESS.Controls.Add(this.labelControl2);
            this.GROUPWEEK_RESS.Controls.Add(this.LIST_AVAILABLE_WEEK);
            this.GROUPWEEK_RESS.Controls.Add(this.LIST_USING_WEEK);
            this.GROUPWEEK_RESS.Controls.Add(this.CB_RIGHT_WEEK);
            this.GROUPWEEK_RESS.Controls.Add(this.CB_RIGHTALL_WEEK);
            this.GROUPWEEK_RESS.Controls.Add(this.GROUPBY_WEEK);
            this.GROUPWEEK_RESS.Controls.Add(this.CB_LEFT_WEEK);
            this.GROUPWEEK_RESS.Controls.Add(this.CB_LEFTALL_WEEK);
            this.GROUPWEEK_RESS.Controls.Add(this.labelControl9);
            this.GROUPWEEK_RESS.Controls.Add(this.labelControl11);
            this.GROUPWEEK_RESS.Name = "GROUPWEEK_RESS";

            //
            // labelControl5
            //
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            //
            // WEEK_RES_PER_PAGE
            //
            resources.ApplyResources(this.WEEK_RES_PER_PAGE, "WEEK_RES_PER_PAGE");
            this.WEEK_RES_PER_PAGE.Name = "WEEK_RES_PER_PAGE";
            this.WEEK_RES_PER_PAGE.Properties.AccessibleDescription = resources.GetString("WEEK_RES_PER_PAGE.Properties.AccessibleDescription");
            this.WEEK_RES_PER_PAGE.Properties.AccessibleName = resources.GetString("WEEK_RES_PER_PAGE.Properties.AccessibleName");
            this.WEEK_RES_PER_PAGE.Properties.AutoHeight = ((bool)(resources.GetObject("WEEK_RES_PER_PAGE.Properties.AutoHeight")));
            this.WEEK_RES_PER_PAGE.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.WEEK_RES_PER_PAGE.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("WEEK_RES_PER_PAGE.Properties.Mask.AutoComplete")));
            this.WEEK_RES_PER_PAGE.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("WEEK_RES_PER_PAGE.Properties.Mask.BeepOnError")));
            this.WEEK_RES_PER_PAGE.Properties.Mask.EditMask = resources.GetString("WEEK_RES_PER_PAGE.Properties.Mask.EditMask");
            this.WEEK_RES_PER_PAGE.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("WEEK_RES_PER_PAGE.Properties.Mask.IgnoreMaskBlank")));
            this.WEEK_RES_PER_PAGE.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("WEEK_RES_PER_PAGE.Properties.Mask.MaskType")));
            this.WEEK_RES_PER_PAGE.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("WEEK_RES_PER_PAGE.Properties.Mask.PlaceHolder")));
            this.WEEK_RES_PER_PAGE.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("WEEK_RES_PER_PAGE.Properties.Mask.SaveLiteral")));
            this.WEEK_RES_PER_PAGE.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("WEEK_RES_PER_PAGE.Properties.Mask.ShowPlaceHolders")));
            this.WEEK_RES_PER_PAGE.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("WEEK_RES_PER_PAGE.Properties.Mask.UseMaskAsDisplayFormat")));
            this.WEEK_RES_PER_PAGE.Properties.NullValuePrompt = resources.GetString("WEEK_RES_PER_PAGE.Properties.NullValuePrompt");
            this.WEEK_RES_PER_PAGE.ValueChanged += new System.EventHandler(this.WEEK_RES_PER_PAGE_ValueChanged);
            //
            // CB_DOWN_WEEK
            //
            resources.ApplyResources(this.CB_DOWN_WEEK, "CB_DOWN_WEEK");
            this.CB_DOWN_WEEK.Name = "CB_DOWN_WEEK";
            this.CB_DOWN_WEEK.Click += new System.EventHandler(this.CB_DOWN_WEEK_Click);
            //
            // CB_UP_WEEK
            //
            resources.ApplyResources(this.CB_UP_WEEK, "CB_UP_WEEK");
            this.CB_UP_WEEK.Name = "CB_UP_WEEK";
            this.CB_UP_WEEK.Click += new System.EventHandler(this.CB_UP_WEEK_Click);
            //
            // labelControl2
            //
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.labelControl2.Appearance.Options.UseFont = true;
            this.labelControl2.Name = "labelControl2";
            //
            // LIST_AVAILABLE_WEEK
            //
            resources.ApplyResources(this.LIST_AVAILABLE_WEEK, "LIST_AVAILABLE_WEEK");
            this.LIST_AVAILABLE_WEEK.Name = "LIST_AVAILABLE_WEEK";
            //
            // LIST_USING_WEEK
            //
            resources.ApplyResources(this.LIST_USING_WEEK, "LIST_USING_WEEK");
            this.LIST_USING_WEEK.Name = "LIST_USING_WEEK";
            //
            // CB_RIGHT_WEEK
            //
            resources.ApplyResources(this.CB_RIGHT_WEEK, "CB_RIGHT_WEEK");
            this.CB_RIGHT_WEEK.Name = "CB_RIGHT_WEEK";
            this.CB_RIGHT_WEEK.Click += new System.EventHandler(this.CB_RIGHT_WEEK_Click);
            //
            // CB_RIGHTALL_WEEK
            //
            resources.ApplyResources(this.CB_RIGHTALL_WEEK, "CB_RIGHTALL_WEEK");
            this.CB_RIGHTALL_WEEK.Name = "CB_RIGHTALL_WEEK";
            this.CB_RIGHTALL_WEEK.Click += new System.EventHandler(this.CB_RIGHTALL_WEEK_Click);
            //
            // GROUPBY_WEEK
            //
            resources.ApplyResources(this.GROUPBY_WEEK, "GROUPBY_WEEK");
            this.GROUPBY_WEEK.Name = "GROUPBY_WEEK";
            this.GROUPBY_WEEK.Properties.AccessibleDescription = resources.GetString("GROUPBY_WEEK.Properties.AccessibleDescription");
            this.GROUPBY_WEEK.Properties.AccessibleName = resources.GetString("GROUPBY_WEEK.Properties.AccessibleName");
            this.GROUPBY_WEEK.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.GROUPBY_WEEK.Properties.AutoHeight = ((bool)(resources.GetObject("GROUPBY_WEEK.Properties.AutoHeight")));
            this.GROUPBY_WEEK.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("GROUPBY_WEEK.Properties.Buttons"))))});
            this.GROUPBY_WEEK.Properties.NullText = resources.GetString("GROUPBY_WEEK.Properties.NullText");
            this.GROUPBY_WEEK.Properties.NullValuePrompt = resources.GetString("GROUPBY_WEEK.Properties.NullValuePrompt");
            this.GROUPBY_WEEK.TextChanged += new System.EventHandler(this.WEEK_DD_TextChanged);
            //
            // CB_LEFT_WEEK
            //
            resources.ApplyResources(this.CB_LEFT_WEEK, "CB_LEFT_WEEK");
            this.CB_LEFT_WEEK.Name = "CB_LEFT_WEEK";
            this.CB_LEFT_WEEK.Click += new System.EventHandler(this.CB_LEFT_WEEK_Click);
            //
            // CB_LEFTALL_WEEK
            //
            resources.ApplyResources(this.CB_LEFTALL_WEEK, "CB_LEFTALL_WEEK");
            this.CB_LEFTALL_WEEK.Name = "CB_LEFTALL_WEEK";
            this.CB_LEFTALL_WEEK.Click += new System.EventHandler(this.CB_LEFTALL_WEEK_Click);
            //
            // labelControl9
            //
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
            //
            // labelControl11
            //
            resources.ApplyResources(this.labelControl11, "labelControl11");
            this.labelControl11.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.labelControl11.Appearance.Options.UseFont = true;
            this.labelControl11.Name = "labelControl11";
            //
            // GROUPWEEK_FORMAT
            //
            resources.ApplyResources(this.GROUPWEEK_FORMAT, "GROUPWEEK_FORMAT");
            this.GROUPWEEK_FORMAT.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.GROUPWEEK_FORMAT.AppearanceCaption.Options.UseFont = true;
            this.GROUPWEEK_FORMAT.Controls.Add(this.CHECK_SHOW_XTRA_CELLS_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.CHECK_SHOW_TIMES_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.CHECK_WEEK_NO_WEEKEND);
            this.GROUPWEEK_FORMAT.Controls.Add(this.TO_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.FROM_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.LBL_STARTHOUR_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.LBL_ENDHOUR_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.LBL_ARRANGEDAYS_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.LAYOUT_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.LBL_LAYOUT_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.FONTDATE_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.LBL_APPTFONT_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.LBL_OPTIONS_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.SIZEAPPT_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.LBL_STARTDATE_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.LBL_TIMEFONT_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.FONTAPPT_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.LBL_ENDDATE_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.SIZEDATE_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.LBL_FONT_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.DATESTART_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.DATEEND_WEEK);
            this.GROUPWEEK_FORMAT.Controls.Add(this.RG_ARRANGEDAYS);
            this.GROUPWEEK_FORMAT.Name = "GROUPWEEK_FORMAT";

            //
            // CHECK_SHOW_XTRA_CELLS_WEEK
            //
            resources.ApplyResources(this.CHECK_SHOW_XTRA_CELLS_WEEK, "CHECK_SHOW_XTRA_CELLS_WEEK");
            this.CHECK_SHOW_XTRA_CELLS_WEEK.Name = "CHECK_SHOW_XTRA_CELLS_WEEK";
            this.CHECK_SHOW_XTRA_CELLS_WEEK.Properties.AccessibleDescription = resources.GetString("CHECK_SHOW_XTRA_CELLS_WEEK.Properties.AccessibleDescription");
            this.CHECK_SHOW_XTRA_CELLS_WEEK.Properties.AccessibleName = resources.GetString("CHECK_SHOW_XTRA_CELLS_WEEK.Properties.AccessibleName");
            this.CHECK_SHOW_XTRA_CELLS_WEEK.Properties.AutoHeight = ((bool)(resources.GetObject("CHECK_SHOW_XTRA_CELLS_WEEK.Properties.AutoHeight")));
            this.CHECK_SHOW_XTRA_CELLS_WEEK.Properties.Caption = resources.GetString("CHECK_SHOW_XTRA_CELLS_WEEK.Properties.Caption");
            this.CHECK_SHOW_XTRA_CELLS_WEEK.Properties.DisplayValueChecked = resources.GetString("CHECK_SHOW_XTRA_CELLS_WEEK.Properties.DisplayValueChecked");
            this.CHECK_SHOW_XTRA_CELLS_WEEK.Properties.DisplayValueGrayed = resources.GetString("CHECK_SHOW_XTRA_CELLS_WEEK.Properties.DisplayValueGrayed");
            this.CHECK_SHOW_XTRA_CELLS_WEEK.Properties.DisplayValueUnchecked = resources.GetString("CHECK_SHOW_XTRA_CELLS_WEEK.Properties.DisplayValueUnchecked");
            this.CHECK_SHOW_XTRA_CELLS_WEEK.CheckedChanged += new System.EventHandler(this.CHECK_SHOW_XTRA_CELLS_WEEK_CheckedChanged);
            //
            // CHECK_SHOW_TIMES_WEEK
            //
            resources.ApplyResources(this.CHECK_SHOW_TIMES_WEEK, "CHECK_SHOW_TIMES_WEEK");
            this.CHECK_SHOW_TIMES_WEEK.Name = "CHECK_SHOW_TIMES_WEEK";
            this.CHECK_SHOW_TIMES_WEEK.Properties.AccessibleDescription = resources.GetString("CHECK_SHOW_TIMES_WEEK.Properties.AccessibleDescription");
            this.CHECK_SHOW_TIMES_WEEK.Properties.AccessibleName = resources.GetString("CHECK_SHOW_TIMES_WEEK.Properties.AccessibleName");
            this.CHECK_SHOW_TIMES_WEEK.Properties.AutoHeight = ((bool)(resources.GetObject("CHECK_SHOW_TIMES_WEEK.Properties.AutoHeight")));
            this.CHECK_SHOW_TIMES_WEEK.Properties.Caption = resources.GetString("CHECK_SHOW_TIMES_WEEK.Properties.Caption");
            this.CHECK_SHOW_TIMES_WEEK.Properties.DisplayValueChecked = resources.GetString("CHECK_SHOW_TIMES_WEEK.Properties.DisplayValueChecked");
            this.CHECK_SHOW_TIMES_WEEK.Properties.DisplayValueGrayed = resources.GetString("CHECK_SHOW_TIMES_WEEK.Properties.DisplayValueGrayed");
            this.CHECK_SHOW_TIMES_WEEK.Properties.DisplayValueUnchecked = resources.GetString("CHECK_SHOW_TIMES_WEEK.Properties.DisplayValueUnchecked");
            this.CHECK_SHOW_TIMES_WEEK.CheckedChanged += new System.EventHandler(this.CHECK_SHOW_TIMES_WEEK_CheckedChanged);
            //
            // CHECK_WEEK_NO_WEEKEND
            //
            resources.ApplyResources(this.CHECK_WEEK_NO_WEEKEND, "CHECK_WEEK_NO_WEEKEND");
            this.CHECK_WEEK_NO_WEEKEND.Name = "CHECK_WEEK_NO_WEEKEND";
            this.CHECK_WEEK_NO_WEEKEND.Properties.AccessibleDescription = resources.GetString("CHECK_WEEK_NO_WEEKEND.Properties.AccessibleDescription");
            this.CHECK_WEEK_NO_WEEKEND.Properties.AccessibleName = resources.GetString("CHECK_WEEK_NO_WEEKEND.Properties.AccessibleName");
            this.CHECK_WEEK_NO_WEEKEND.Properties.AutoHeight = ((bool)(resources.GetObject("CHECK_WEEK_NO_WEEKEND.Properties.AutoHeight")));
            this.CHECK_WEEK_NO_WEEKEND.Properties.Caption = resources.GetString("CHECK_WEEK_NO_WEEKEND.Properties.Caption");
            this.CHECK_WEEK_NO_WEEKEND.Properties.DisplayValueChecked = resources.GetString("CHECK_WEEK_NO_WEEKEND.Properties.DisplayValueChecked");
            this.CHECK_WEEK_NO_WEEKEND.Properties.DisplayValueGrayed = resources.GetString("CHECK_WEEK_NO_WEEKEND.Properties.DisplayValueGrayed");
            this.CHECK_WEEK_NO_WEEKEND.Properties.DisplayValueUnchecked = resources.GetString("CHECK_WEEK_NO_WEEKEND.Properties.DisplayValueUnchecked");
            this.CHECK_WEEK_NO_WEEKEND.CheckedChanged += new System.EventHandler(this.CHECKWEEK_NO_WEEKEND_CheckedChanged);
            //
            // TO_WEEK
            //
            resources.ApplyResources(this.TO_WEEK, "TO_WEEK");
            this.TO_WEEK.Name = "TO_WEEK";
            this.TO_WEEK.Properties.AccessibleDescription = resources.GetString("TO_WEEK.Properties.AccessibleDescription");
            this.TO_WEEK.Properties.AccessibleName = resources.GetString("TO_WEEK.Properties.AccessibleName");
            this.TO_WEEK.Properties.Appearance.Options.UseTextOptions = true;
            this.TO_WEEK.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.TO_WEEK.Properties.AutoHeight = ((bool)(resources.GetObject("TO_WEEK.Properties.AutoHeight")));
            this.TO_WEEK.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.TO_WEEK.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("TO_WEEK.Properties.Mask.AutoComplete")));
            this.TO_WEEK.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("TO_WEEK.Properties.Mask.BeepOnError")));
            this.TO_WEEK.Properties.Mask.EditMask = resources.GetString("TO_WEEK.Properties.Mask.EditMask");
            this.TO_WEEK.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("TO_WEEK.Properties.Mask.IgnoreMaskBlank")));
            this.TO_WEEK.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("TO_WEEK.Properties.Mask.MaskType")));
            this.TO_WEEK.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("TO_WEEK.Properties.Mask.PlaceHolder")));
            this.TO_WEEK.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("TO_WEEK.Properties.Mask.SaveLiteral")));
            this.TO_WEEK.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("TO_WEEK.Properties.Mask.ShowPlaceHolders")));
            this.TO_WEEK.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("TO_WEEK.Properties.Mask.UseMaskAsDisplayFormat")));
            this.TO_WEEK.Properties.NullValuePrompt = resources.GetString("TO_WEEK.Properties.NullValuePrompt");
            this.TO_WEEK.EditValueChanged += new System.EventHandler(this.TO_WEEK_EditValueChanged);
            //
            // FROM_WEEK
            //
            resources.ApplyResources(this.FROM_WEEK, "FROM_WEEK");
            this.FROM_WEEK.Name = "FROM_WEEK";
            this.FROM_WEEK.Properties.AccessibleDescription = resources.GetString("FROM_WEEK.Properties.AccessibleDescription");
            this.FROM_WEEK.Properties.AccessibleName = resources.GetString("FROM_WEEK.Properties.AccessibleName");
            this.FROM_WEEK.Properties.Appearance.Options.UseTextOptions = true;
            this.FROM_WEEK.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.FROM_WEEK.Properties.AutoHeight = ((bool)(resources.GetObject("FROM_WEEK.Properties.AutoHeight")));
            this.FROM_WEEK.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.FROM_WEEK.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("FROM_WEEK.Properties.Mask.AutoComplete")));
            this.FROM_WEEK.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("FROM_WEEK.Properties.Mask.BeepOnError")));
            this.FROM_WEEK.Properties.Mask.EditMask = resources.GetString("FROM_WEEK.Properties.Mask.EditMask");
            this.FROM_WEEK.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("FROM_WEEK.Properties.Mask.IgnoreMaskBlank")));
            this.FROM_WEEK.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("FROM_WEEK.Properties.Mask.MaskType")));
            this.FROM_WEEK.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("FROM_WEEK.Properties.Mask.PlaceHolder")));
            this.FROM_WEEK.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("FROM_WEEK.Properties.Mask.SaveLiteral")));
            this.FROM_WEEK.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("FROM_WEEK.Properties.Mask.ShowPlaceHolders")));
        }
    }
}
