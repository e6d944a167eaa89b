using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
namespace Gartarel.Views
{
	public partial class SchedulerReportCustomizer : XtraForm
	{
		private void InitializeComponentPart5()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SchedulerReportCustomizer));
			this.SIZEAPPT_MONTH.Properties.Mask.BeepOnError = (bool)resources.GetObject("SIZEAPPT_MONTH.Properties.Mask.BeepOnError");
			this.SIZEAPPT_MONTH.Properties.Mask.EditMask = resources.GetString("SIZEAPPT_MONTH.Properties.Mask.EditMask");
			this.SIZEAPPT_MONTH.Properties.Mask.IgnoreMaskBlank = (bool)resources.GetObject("SIZEAPPT_MONTH.Properties.Mask.IgnoreMaskBlank");
			this.SIZEAPPT_MONTH.Properties.Mask.MaskType = (MaskType)resources.GetObject("SIZEAPPT_MONTH.Properties.Mask.MaskType");
			this.SIZEAPPT_MONTH.Properties.Mask.PlaceHolder = (char)resources.GetObject("SIZEAPPT_MONTH.Properties.Mask.PlaceHolder");
			this.SIZEAPPT_MONTH.Properties.Mask.SaveLiteral = (bool)resources.GetObject("SIZEAPPT_MONTH.Properties.Mask.SaveLiteral");
			this.SIZEAPPT_MONTH.Properties.Mask.ShowPlaceHolders = (bool)resources.GetObject("SIZEAPPT_MONTH.Properties.Mask.ShowPlaceHolders");
			this.SIZEAPPT_MONTH.Properties.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("SIZEAPPT_MONTH.Properties.Mask.UseMaskAsDisplayFormat");
			this.SIZEAPPT_MONTH.Properties.NullValuePrompt = resources.GetString("SIZEAPPT_MONTH.Properties.NullValuePrompt");
			this.SIZEAPPT_MONTH.ValueChanged += this.SPIN_MONTH_ValueChanged;
			resources.ApplyResources(this.LBL_STARTDATE_MONTH, "LBL_STARTDATE_MONTH");
			this.LBL_STARTDATE_MONTH.Name = "LBL_STARTDATE_MONTH";
			resources.ApplyResources(this.LBL_TIMEFONT_MONTH, "LBL_TIMEFONT_MONTH");
			this.LBL_TIMEFONT_MONTH.Name = "LBL_TIMEFONT_MONTH";
			resources.ApplyResources(this.FONTAPPT_MONTH, "FONTAPPT_MONTH");
			this.FONTAPPT_MONTH.Name = "FONTAPPT_MONTH";
			this.FONTAPPT_MONTH.Properties.AccessibleDescription = resources.GetString("FONTAPPT_MONTH.Properties.AccessibleDescription");
			this.FONTAPPT_MONTH.Properties.AccessibleName = resources.GetString("FONTAPPT_MONTH.Properties.AccessibleName");
			this.FONTAPPT_MONTH.Properties.AutoHeight = (bool)resources.GetObject("FONTAPPT_MONTH.Properties.AutoHeight");
			this.FONTAPPT_MONTH.Properties.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton((ButtonPredefines)resources.GetObject("FONTAPPT_MONTH.Properties.Buttons"))
			});
			this.FONTAPPT_MONTH.Properties.NullValuePrompt = resources.GetString("FONTAPPT_MONTH.Properties.NullValuePrompt");
			this.FONTAPPT_MONTH.TextChanged += this.MONTH_DD_TextChanged;
			resources.ApplyResources(this.LBL_ENDDATE_MONTH, "LBL_ENDDATE_MONTH");
			this.LBL_ENDDATE_MONTH.Name = "LBL_ENDDATE_MONTH";
			resources.ApplyResources(this.SIZEDATE_MONTH, "SIZEDATE_MONTH");
			this.SIZEDATE_MONTH.Name = "SIZEDATE_MONTH";
			this.SIZEDATE_MONTH.Properties.AccessibleDescription = resources.GetString("SIZEDATE_MONTH.Properties.AccessibleDescription");
			this.SIZEDATE_MONTH.Properties.AccessibleName = resources.GetString("SIZEDATE_MONTH.Properties.AccessibleName");
			this.SIZEDATE_MONTH.Properties.AutoHeight = (bool)resources.GetObject("SIZEDATE_MONTH.Properties.AutoHeight");
			this.SIZEDATE_MONTH.Properties.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton()
			});
			this.SIZEDATE_MONTH.Properties.Mask.AutoComplete = (AutoCompleteType)resources.GetObject("SIZEDATE_MONTH.Properties.Mask.AutoComplete");
			this.SIZEDATE_MONTH.Properties.Mask.BeepOnError = (bool)resources.GetObject("SIZEDATE_MONTH.Properties.Mask.BeepOnError");
			this.SIZEDATE_MONTH.Properties.Mask.EditMask = resources.GetString("SIZEDATE_MONTH.Properties.Mask.EditMask");
			this.SIZEDATE_MONTH.Properties.Mask.IgnoreMaskBlank = (bool)resources.GetObject("SIZEDATE_MONTH.Properties.Mask.IgnoreMaskBlank");
			this.SIZEDATE_MONTH.Properties.Mask.MaskType = (MaskType)resources.GetObject("SIZEDATE_MONTH.Properties.Mask.MaskType");
			this.SIZEDATE_MONTH.Properties.Mask.PlaceHolder = (char)resources.GetObject("SIZEDATE_MONTH.Properties.Mask.PlaceHolder");
			this.SIZEDATE_MONTH.Properties.Mask.SaveLiteral = (bool)resources.GetObject("SIZEDATE_MONTH.Properties.Mask.SaveLiteral");
			this.SIZEDATE_MONTH.Properties.Mask.ShowPlaceHolders = (bool)resources.GetObject("SIZEDATE_MONTH.Properties.Mask.ShowPlaceHolders");
			this.SIZEDATE_MONTH.Properties.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("SIZEDATE_MONTH.Properties.Mask.UseMaskAsDisplayFormat");
			this.SIZEDATE_MONTH.Properties.NullValuePrompt = resources.GetString("SIZEDATE_MONTH.Properties.NullValuePrompt");
			this.SIZEDATE_MONTH.ValueChanged += this.SPIN_MONTH_ValueChanged;
			resources.ApplyResources(this.LBL_FONT_MONTH, "LBL_FONT_MONTH");
			this.LBL_FONT_MONTH.Appearance.Font = new Font("Tahoma", 10f, FontStyle.Bold);
			this.LBL_FONT_MONTH.Appearance.Options.UseFont = true;
			this.LBL_FONT_MONTH.Name = "LBL_FONT_MONTH";
			resources.ApplyResources(this.DATESTART_MONTH, "DATESTART_MONTH");
			this.DATESTART_MONTH.Cursor = Cursors.Default;
			this.DATESTART_MONTH.Name = "DATESTART_MONTH";
			this.DATESTART_MONTH.Properties.AccessibleDescription = resources.GetString("DATESTART_MONTH.Properties.AccessibleDescription");
			this.DATESTART_MONTH.Properties.AccessibleName = resources.GetString("DATESTART_MONTH.Properties.AccessibleName");
			this.DATESTART_MONTH.Properties.AutoHeight = (bool)resources.GetObject("DATESTART_MONTH.Properties.AutoHeight");
			this.DATESTART_MONTH.Properties.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton((ButtonPredefines)resources.GetObject("DATESTART_MONTH.Properties.Buttons"))
			});
			this.DATESTART_MONTH.Properties.Mask.AutoComplete = (AutoCompleteType)resources.GetObject("DATESTART_MONTH.Properties.Mask.AutoComplete");
			this.DATESTART_MONTH.Properties.Mask.BeepOnError = (bool)resources.GetObject("DATESTART_MONTH.Properties.Mask.BeepOnError");
			this.DATESTART_MONTH.Properties.Mask.EditMask = resources.GetString("DATESTART_MONTH.Properties.Mask.EditMask");
			this.DATESTART_MONTH.Properties.Mask.IgnoreMaskBlank = (bool)resources.GetObject("DATESTART_MONTH.Properties.Mask.IgnoreMaskBlank");
			this.DATESTART_MONTH.Properties.Mask.MaskType = (MaskType)resources.GetObject("DATESTART_MONTH.Properties.Mask.MaskType");
			this.DATESTART_MONTH.Properties.Mask.PlaceHolder = (char)resources.GetObject("DATESTART_MONTH.Properties.Mask.PlaceHolder");
			this.DATESTART_MONTH.Properties.Mask.SaveLiteral = (bool)resources.GetObject("DATESTART_MONTH.Properties.Mask.SaveLiteral");
			this.DATESTART_MONTH.Properties.Mask.ShowPlaceHolders = (bool)resources.GetObject("DATESTART_MONTH.Properties.Mask.ShowPlaceHolders");
			this.DATESTART_MONTH.Properties.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("DATESTART_MONTH.Properties.Mask.UseMaskAsDisplayFormat");
			this.DATESTART_MONTH.Properties.NullValuePrompt = resources.GetString("DATESTART_MONTH.Properties.NullValuePrompt");
			this.DATESTART_MONTH.Properties.VistaTimeProperties.AccessibleDescription = resources.GetString("DATESTART_MONTH.Properties.VistaTimeProperties.AccessibleDescription");
			this.DATESTART_MONTH.Properties.VistaTimeProperties.AccessibleName = resources.GetString("DATESTART_MONTH.Properties.VistaTimeProperties.AccessibleName");
			this.DATESTART_MONTH.Properties.VistaTimeProperties.AutoHeight = (bool)resources.GetObject("DATESTART_MONTH.Properties.VistaTimeProperties.AutoHeight");
			this.DATESTART_MONTH.Properties.VistaTimeProperties.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton()
			});
			this.DATESTART_MONTH.Properties.VistaTimeProperties.Mask.AutoComplete = (AutoCompleteType)resources.GetObject("DATESTART_MONTH.Properties.VistaTimeProperties.Mask.AutoComplete");
			this.DATESTART_MONTH.Properties.VistaTimeProperties.Mask.BeepOnError = (bool)resources.GetObject("DATESTART_MONTH.Properties.VistaTimeProperties.Mask.BeepOnError");
			this.DATESTART_MONTH.Properties.VistaTimeProperties.Mask.EditMask = resources.GetString("DATESTART_MONTH.Properties.VistaTimeProperties.Mask.EditMask");
			this.DATESTART_MONTH.Properties.VistaTimeProperties.Mask.IgnoreMaskBlank = (bool)resources.GetObject("DATESTART_MONTH.Properties.VistaTimeProperties.Mask.IgnoreMaskBlank");
			this.DATESTART_MONTH.Properties.VistaTimeProperties.Mask.MaskType = (MaskType)resources.GetObject("DATESTART_MONTH.Properties.VistaTimeProperties.Mask.MaskType");
			this.DATESTART_MONTH.Properties.VistaTimeProperties.Mask.PlaceHolder = (char)resources.GetObject("DATESTART_MONTH.Properties.VistaTimeProperties.Mask.PlaceHolder");
			this.DATESTART_MONTH.Properties.VistaTimeProperties.Mask.SaveLiteral = (bool)resources.GetObject("DATESTART_MONTH.Properties.VistaTimeProperties.Mask.SaveLiteral");
			this.DATESTART_MONTH.Properties.VistaTimeProperties.Mask.ShowPlaceHolders = (bool)resources.GetObject("DATESTART_MONTH.Properties.VistaTimeProperties.Mask.ShowPlaceHolders");
			this.DATESTART_MONTH.Properties.VistaTimeProperties.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("DATESTART_MONTH.Properties.VistaTimeProperties.Mask.UseMaskAsDisplayFormat");
			this.DATESTART_MONTH.Properties.VistaTimeProperties.NullValuePrompt = resources.GetString("DATESTART_MONTH.Properties.VistaTimeProperties.NullValuePrompt");
			this.DATESTART_MONTH.TextChanged += this.MONTH_DD_TextChanged;
			resources.ApplyResources(this.DATEEND_MONTH, "DATEEND_MONTH");
			this.DATEEND_MONTH.Name = "DATEEND_MONTH";
			this.DATEEND_MONTH.Properties.AccessibleDescription = resources.GetString("DATEEND_MONTH.Properties.AccessibleDescription");
			this.DATEEND_MONTH.Properties.AccessibleName = resources.GetString("DATEEND_MONTH.Properties.AccessibleName");
			this.DATEEND_MONTH.Properties.AutoHeight = (bool)resources.GetObject("DATEEND_MONTH.Properties.AutoHeight");
			this.DATEEND_MONTH.Properties.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton((ButtonPredefines)resources.GetObject("DATEEND_MONTH.Properties.Buttons"))
			});
			this.DATEEND_MONTH.Properties.Mask.AutoComplete = (AutoCompleteType)resources.GetObject("DATEEND_MONTH.Properties.Mask.AutoComplete");
			this.DATEEND_MONTH.Properties.Mask.BeepOnError = (bool)resources.GetObject("DATEEND_MONTH.Properties.Mask.BeepOnError");
			this.DATEEND_MONTH.Properties.Mask.EditMask = resources.GetString("DATEEND_MONTH.Properties.Mask.EditMask");
			this.DATEEND_MONTH.Properties.Mask.IgnoreMaskBlank = (bool)resources.GetObject("DATEEND_MONTH.Properties.Mask.IgnoreMaskBlank");
			this.DATEEND_MONTH.Properties.Mask.MaskType = (MaskType)resources.GetObject("DATEEND_MONTH.Properties.Mask.MaskType");
			this.DATEEND_MONTH.Properties.Mask.PlaceHolder = (char)resources.GetObject("DATEEND_MONTH.Properties.Mask.PlaceHolder");
			this.DATEEND_MONTH.Properties.Mask.SaveLiteral = (bool)resources.GetObject("DATEEND_MONTH.Properties.Mask.SaveLiteral");
			this.DATEEND_MONTH.Properties.Mask.ShowPlaceHolders = (bool)resources.GetObject("DATEEND_MONTH.Properties.Mask.ShowPlaceHolders");
			this.DATEEND_MONTH.Properties.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("DATEEND_MONTH.Properties.Mask.UseMaskAsDisplayFormat");
			this.DATEEND_MONTH.Properties.NullValuePrompt = resources.GetString("DATEEND_MONTH.Properties.NullValuePrompt");
			this.DATEEND_MONTH.Properties.VistaTimeProperties.AccessibleDescription = resources.GetString("DATEEND_MONTH.Properties.VistaTimeProperties.AccessibleDescription");
			this.DATEEND_MONTH.Properties.VistaTimeProperties.AccessibleName = resources.GetString("DATEEND_MONTH.Properties.VistaTimeProperties.AccessibleName");
			this.DATEEND_MONTH.Properties.VistaTimeProperties.AutoHeight = (bool)resources.GetObject("DATEEND_MONTH.Properties.VistaTimeProperties.AutoHeight");
			this.DATEEND_MONTH.Properties.VistaTimeProperties.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton()
			});
			this.DATEEND_MONTH.Properties.VistaTimeProperties.Mask.AutoComplete = (AutoCompleteType)resources.GetObject("DATEEND_MONTH.Properties.VistaTimeProperties.Mask.AutoComplete");
			this.DATEEND_MONTH.Properties.VistaTimeProperties.Mask.BeepOnError = (bool)resources.GetObject("DATEEND_MONTH.Properties.VistaTimeProperties.Mask.BeepOnError");
			this.DATEEND_MONTH.Properties.VistaTimeProperties.Mask.EditMask = resources.GetString("DATEEND_MONTH.Properties.VistaTimeProperties.Mask.EditMask");
			this.DATEEND_MONTH.Properties.VistaTimeProperties.Mask.IgnoreMaskBlank = (bool)resources.GetObject("DATEEND_MONTH.Properties.VistaTimeProperties.Mask.IgnoreMaskBlank");
			this.DATEEND_MONTH.Properties.VistaTimeProperties.Mask.MaskType = (MaskType)resources.GetObject("DATEEND_MONTH.Properties.VistaTimeProperties.Mask.MaskType");
			this.DATEEND_MONTH.Properties.VistaTimeProperties.Mask.PlaceHolder = (char)resources.GetObject("DATEEND_MONTH.Properties.VistaTimeProperties.Mask.PlaceHolder");
			this.DATEEND_MONTH.Properties.VistaTimeProperties.Mask.SaveLiteral = (bool)resources.GetObject("DATEEND_MONTH.Properties.VistaTimeProperties.Mask.SaveLiteral");
			this.DATEEND_MONTH.Properties.VistaTimeProperties.Mask.ShowPlaceHolders = (bool)resources.GetObject("DATEEND_MONTH.Properties.VistaTimeProperties.Mask.ShowPlaceHolders");
			this.DATEEND_MONTH.Properties.VistaTimeProperties.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("DATEEND_MONTH.Properties.VistaTimeProperties.Mask.UseMaskAsDisplayFormat");
			this.DATEEND_MONTH.Properties.VistaTimeProperties.NullValuePrompt = resources.GetString("DATEEND_MONTH.Properties.VistaTimeProperties.NullValuePrompt");
			this.DATEEND_MONTH.TextChanged += this.MONTH_DD_TextChanged;
			resources.ApplyResources(this.GROUPMONTH_RESS, "GROUPMONTH_RESS");
			this.GROUPMONTH_RESS.AppearanceCaption.Font = new Font("Tahoma", 10f, FontStyle.Bold);
			this.GROUPMONTH_RESS.AppearanceCaption.Options.UseFont = true;
			this.GROUPMONTH_RESS.Controls.Add(this.CB_DOWN_MONTH);
			this.GROUPMONTH_RESS.Controls.Add(this.CB_UP_MONTH);
			this.GROUPMONTH_RESS.Controls.Add(this.labelControl3);
			this.GROUPMONTH_RESS.Controls.Add(this.LIST_AVAILABLE_MONTH);
			this.GROUPMONTH_RESS.Controls.Add(this.LIST_USING_MONTH);
			this.GROUPMONTH_RESS.Controls.Add(this.CB_RIGHT_MONTH);
			this.GROUPMONTH_RESS.Controls.Add(this.CB_RIGHTALL_MONTH);
			this.GROUPMONTH_RESS.Controls.Add(this.GROUPBY_MONTH);
			this.GROUPMONTH_RESS.Controls.Add(this.CB_LEFT_MONTH);
			this.GROUPMONTH_RESS.Controls.Add(this.CB_LEFTALL_MONTH);
			this.GROUPMONTH_RESS.Controls.Add(this.labelControl18);
			this.GROUPMONTH_RESS.Controls.Add(this.labelControl20);
			this.GROUPMONTH_RESS.Name = "GROUPMONTH_RESS";
			resources.ApplyResources(this.CB_DOWN_MONTH, "CB_DOWN_MONTH");
			this.CB_DOWN_MONTH.Name = "CB_DOWN_MONTH";
			this.CB_DOWN_MONTH.Click += this.CB_DOWN_MONTH_Click;
			resources.ApplyResources(this.CB_UP_MONTH, "CB_UP_MONTH");
			this.CB_UP_MONTH.Name = "CB_UP_MONTH";
			this.CB_UP_MONTH.Click += this.CB_UP_MONTH_Click;
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.Appearance.Font = new Font("Tahoma", 10f, FontStyle.Bold);
			this.labelControl3.Appearance.Options.UseFont = true;
			this.labelControl3.Name = "labelControl3";
			resources.ApplyResources(this.LIST_AVAILABLE_MONTH, "LIST_AVAILABLE_MONTH");
			this.LIST_AVAILABLE_MONTH.Name = "LIST_AVAILABLE_MONTH";
			resources.ApplyResources(this.LIST_USING_MONTH, "LIST_USING_MONTH");
			this.LIST_USING_MONTH.Name = "LIST_USING_MONTH";
			resources.ApplyResources(this.CB_RIGHT_MONTH, "CB_RIGHT_MONTH");
			this.CB_RIGHT_MONTH.Name = "CB_RIGHT_MONTH";
			this.CB_RIGHT_MONTH.Click += this.CB_RIGHT_MONTH_Click;
			resources.ApplyResources(this.CB_RIGHTALL_MONTH, "CB_RIGHTALL_MONTH");
			this.CB_RIGHTALL_MONTH.Name = "CB_RIGHTALL_MONTH";
			this.CB_RIGHTALL_MONTH.Click += this.CB_RIGHTALL_MONTH_Click;
			resources.ApplyResources(this.GROUPBY_MONTH, "GROUPBY_MONTH");
			this.GROUPBY_MONTH.Name = "GROUPBY_MONTH";
			this.GROUPBY_MONTH.Properties.AccessibleDescription = resources.GetString("GROUPBY_MONTH.Properties.AccessibleDescription");
			this.GROUPBY_MONTH.Properties.AccessibleName = resources.GetString("GROUPBY_MONTH.Properties.AccessibleName");
			this.GROUPBY_MONTH.Properties.AllowNullInput = DefaultBoolean.False;
			this.GROUPBY_MONTH.Properties.AutoHeight = (bool)resources.GetObject("GROUPBY_MONTH.Properties.AutoHeight");
			this.GROUPBY_MONTH.Properties.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton((ButtonPredefines)resources.GetObject("GROUPBY_MONTH.Properties.Buttons"))
			});
			this.GROUPBY_MONTH.Properties.NullText = resources.GetString("GROUPBY_MONTH.Properties.NullText");
			this.GROUPBY_MONTH.Properties.NullValuePrompt = resources.GetString("GROUPBY_MONTH.Properties.NullValuePrompt");
			this.GROUPBY_MONTH.TextChanged += this.MONTH_DD_TextChanged;
			resources.ApplyResources(this.CB_LEFT_MONTH, "CB_LEFT_MONTH");
			this.CB_LEFT_MONTH.Name = "CB_LEFT_MONTH";
			this.CB_LEFT_MONTH.Click += this.CB_LEFT_MONTH_Click;
			resources.ApplyResources(this.CB_LEFTALL_MONTH, "CB_LEFTALL_MONTH");
			this.CB_LEFTALL_MONTH.Name = "CB_LEFTALL_MONTH";
			this.CB_LEFTALL_MONTH.Click += this.CB_LEFTALL_MONTH_Click;
			resources.ApplyResources(this.labelControl18, "labelControl18");
			this.labelControl18.Name = "labelControl18";
			resources.ApplyResources(this.labelControl20, "labelControl20");
			this.labelControl20.Appearance.Font = new Font("Tahoma", 10f, FontStyle.Bold);
			this.labelControl20.Appearance.Options.UseFont = true;
			this.labelControl20.Name = "labelControl20";
			resources.ApplyResources(this.GROUPMONTH_PAPER, "GROUPMONTH_PAPER");
			this.GROUPMONTH_PAPER.AppearanceCaption.Font = new Font("Tahoma", 10f, FontStyle.Bold);
			this.GROUPMONTH_PAPER.AppearanceCaption.Options.UseFont = true;
			this.GROUPMONTH_PAPER.Controls.Add(this.labelControl54);
			this.GROUPMONTH_PAPER.Controls.Add(this.MONTH_PAPERAUSRICHTUNG);
			this.GROUPMONTH_PAPER.Controls.Add(this.LIST_PAPERFORMAT_MONTH);
			this.GROUPMONTH_PAPER.Controls.Add(this.labelControl55);
			this.GROUPMONTH_PAPER.Controls.Add(this.labelControl56);
			this.GROUPMONTH_PAPER.Controls.Add(this.labelControl57);
			this.GROUPMONTH_PAPER.Controls.Add(this.TXT_MONTHMARG_BOTTOM);
			this.GROUPMONTH_PAPER.Controls.Add(this.labelControl58);
			this.GROUPMONTH_PAPER.Controls.Add(this.labelControl59);
			this.GROUPMONTH_PAPER.Controls.Add(this.TXT_MONTHMARG_TOP);
			this.GROUPMONTH_PAPER.Controls.Add(this.labelControl60);
			this.GROUPMONTH_PAPER.Controls.Add(this.TXT_MONTHMARG_RIGHT);
			this.GROUPMONTH_PAPER.Controls.Add(this.TXT_MONTHMARG_LEFT);
			this.GROUPMONTH_PAPER.Name = "GROUPMONTH_PAPER";
			resources.ApplyResources(this.labelControl54, "labelControl54");
			this.labelControl54.Appearance.Font = new Font("Tahoma", 10f, FontStyle.Bold);
			this.labelControl54.Appearance.Options.UseFont = true;
			this.labelControl54.Name = "labelControl54";
			resources.ApplyResources(this.MONTH_PAPERAUSRICHTUNG, "MONTH_PAPERAUSRICHTUNG");
			this.MONTH_PAPERAUSRICHTUNG.Name = "MONTH_PAPERAUSRICHTUNG";
			this.MONTH_PAPERAUSRICHTUNG.Properties.AccessibleDescription = resources.GetString("MONTH_PAPERAUSRICHTUNG.Properties.AccessibleDescription");
			this.MONTH_PAPERAUSRICHTUNG.Properties.AccessibleName = resources.GetString("MONTH_PAPERAUSRICHTUNG.Properties.AccessibleName");
			this.MONTH_PAPERAUSRICHTUNG.Properties.Appearance.BackColor = Color.Transparent;
			this.MONTH_PAPERAUSRICHTUNG.Properties.Appearance.Options.UseBackColor = true;
			this.MONTH_PAPERAUSRICHTUNG.Properties.BorderStyle = BorderStyles.NoBorder;
			this.MONTH_PAPERAUSRICHTUNG.Properties.Items.AddRange(new RadioGroupItem[]
			{
				new RadioGroupItem(resources.GetObject("MONTH_PAPERAUSRICHTUNG.Properties.Items"), resources.GetString("MONTH_PAPERAUSRICHTUNG.Properties.Items1")),
				new RadioGroupItem(resources.GetObject("MONTH_PAPERAUSRICHTUNG.Properties.Items2"), resources.GetString("MONTH_PAPERAUSRICHTUNG.Properties.Items3"))
			});
			this.MONTH_PAPERAUSRICHTUNG.SelectedIndexChanged += this.MONTH_SelectedIndexChanged;
			resources.ApplyResources(this.LIST_PAPERFORMAT_MONTH, "LIST_PAPERFORMAT_MONTH");
			this.LIST_PAPERFORMAT_MONTH.Name = "LIST_PAPERFORMAT_MONTH";
			this.LIST_PAPERFORMAT_MONTH.SelectedIndexChanged += this.MONTH_SelectedIndexChanged;
			resources.ApplyResources(this.labelControl55, "labelControl55");
			this.labelControl55.Appearance.Font = new Font("Tahoma", 10f, FontStyle.Bold);
			this.labelControl55.Appearance.Options.UseFont = true;
			this.labelControl55.Name = "labelControl55";
			resources.ApplyResources(this.labelControl56, "labelControl56");
			this.labelControl56.Appearance.Font = new Font("Tahoma", 10f, FontStyle.Bold);
			this.labelControl56.Appearance.Options.UseFont = true;
			this.labelControl56.Name = "labelControl56";
			resources.ApplyResources(this.labelControl57, "labelControl57");
			this.labelControl57.Name = "labelControl57";
			resources.ApplyResources(this.TXT_MONTHMARG_BOTTOM, "TXT_MONTHMARG_BOTTOM");
			this.TXT_MONTHMARG_BOTTOM.Name = "TXT_MONTHMARG_BOTTOM";
			this.TXT_MONTHMARG_BOTTOM.Properties.AccessibleDescription = resources.GetString("TXT_MONTHMARG_BOTTOM.Properties.AccessibleDescription");
			this.TXT_MONTHMARG_BOTTOM.Properties.AccessibleName = resources.GetString("TXT_MONTHMARG_BOTTOM.Properties.AccessibleName");
			this.TXT_MONTHMARG_BOTTOM.Properties.AutoHeight = (bool)resources.GetObject("TXT_MONTHMARG_BOTTOM.Properties.AutoHeight");
			this.TXT_MONTHMARG_BOTTOM.Properties.DisplayFormat.FormatType = FormatType.Numeric;
			this.TXT_MONTHMARG_BOTTOM.Properties.EditFormat.FormatType = FormatType.Numeric;
			this.TXT_MONTHMARG_BOTTOM.Properties.Mask.AutoComplete = (AutoCompleteType)resources.GetObject("TXT_MONTHMARG_BOTTOM.Properties.Mask.AutoComplete");
			this.TXT_MONTHMARG_BOTTOM.Properties.Mask.BeepOnError = (bool)resources.GetObject("TXT_MONTHMARG_BOTTOM.Properties.Mask.BeepOnError");
			this.TXT_MONTHMARG_BOTTOM.Properties.Mask.EditMask = resources.GetString("TXT_MONTHMARG_BOTTOM.Properties.Mask.EditMask");
			this.TXT_MONTHMARG_BOTTOM.Properties.Mask.IgnoreMaskBlank = (bool)resources.GetObject("TXT_MONTHMARG_BOTTOM.Properties.Mask.IgnoreMaskBlank");
			this.TXT_MONTHMARG_BOTTOM.Properties.Mask.MaskType = (MaskType)resources.GetObject("TXT_MONTHMARG_BOTTOM.Properties.Mask.MaskType");
			this.TXT_MONTHMARG_BOTTOM.Properties.Mask.PlaceHolder = (char)resources.GetObject("TXT_MONTHMARG_BOTTOM.Properties.Mask.PlaceHolder");
			this.TXT_MONTHMARG_BOTTOM.Properties.Mask.SaveLiteral = (bool)resources.GetObject("TXT_MONTHMARG_BOTTOM.Properties.Mask.SaveLiteral");
			this.TXT_MONTHMARG_BOTTOM.Properties.Mask.ShowPlaceHolders = (bool)resources.GetObject("TXT_MONTHMARG_BOTTOM.Properties.Mask.ShowPlaceHolders");
			this.TXT_MONTHMARG_BOTTOM.Properties.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("TXT_MONTHMARG_BOTTOM.Properties.Mask.UseMaskAsDisplayFormat");
			this.TXT_MONTHMARG_BOTTOM.Properties.NullValuePrompt = resources.GetString("TXT_MONTHMARG_BOTTOM.Properties.NullValuePrompt");
			this.TXT_MONTHMARG_BOTTOM.Leave += this.TXT_MONTHMARG_Leave;
			resources.ApplyResources(this.labelControl58, "labelControl58");
			this.labelControl58.Name = "labelControl58";
			resources.ApplyResources(this.labelControl59, "labelControl59");
			this.labelControl59.Name = "labelControl59";
			resources.ApplyResources(this.TXT_MONTHMARG_TOP, "TXT_MONTHMARG_TOP");
			this.TXT_MONTHMARG_TOP.Name = "TXT_MONTHMARG_TOP";
			this.TXT_MONTHMARG_TOP.Properties.AccessibleDescription = resources.GetString("TXT_MONTHMARG_TOP.Properties.AccessibleDescription");
			this.TXT_MONTHMARG_TOP.Properties.AccessibleName = resources.GetString("TXT_MONTHMARG_TOP.Properties.AccessibleName");
			this.TXT_MONTHMARG_TOP.Properties.AutoHeight = (bool)resources.GetObject("TXT_MONTHMARG_TOP.Properties.AutoHeight");
			this.TXT_MONTHMARG_TOP.Properties.EditFormat.FormatType = FormatType.Numeric;
			this.TXT_MONTHMARG_TOP.Properties.Mask.AutoComplete = (AutoCompleteType)resources.GetObject("TXT_MONTHMARG_TOP.Properties.Mask.AutoComplete");
			this.TXT_MONTHMARG_TOP.Properties.Mask.BeepOnError = (bool)resources.GetObject("TXT_MONTHMARG_TOP.Properties.Mask.BeepOnError");
			this.TXT_MONTHMARG_TOP.Properties.Mask.EditMask = resources.GetString("TXT_MONTHMARG_TOP.Properties.Mask.EditMask");
			this.TXT_MONTHMARG_TOP.Properties.Mask.IgnoreMaskBlank = (bool)resources.GetObject("TXT_MONTHMARG_TOP.Properties.Mask.IgnoreMaskBlank");
			this.TXT_MONTHMARG_TOP.Properties.Mask.MaskType = (MaskType)resources.GetObject("TXT_MONTHMARG_TOP.Properties.Mask.MaskType");
			this.TXT_MONTHMARG_TOP.Properties.Mask.PlaceHolder = (char)resources.GetObject("TXT_MONTHMARG_TOP.Properties.Mask.PlaceHolder");
			this.TXT_MONTHMARG_TOP.Properties.Mask.SaveLiteral = (bool)resources.GetObject("TXT_MONTHMARG_TOP.Properties.Mask.SaveLiteral");
			this.TXT_MONTHMARG_TOP.Properties.Mask.ShowPlaceHolders = (bool)resources.GetObject("TXT_MONTHMARG_TOP.Properties.Mask.ShowPlaceHolders");
			this.TXT_MONTHMARG_TOP.Properties.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("TXT_MONTHMARG_TOP.Properties.Mask.UseMaskAsDisplayFormat");
			this.TXT_MONTHMARG_TOP.Properties.NullValuePrompt = resources.GetString("TXT_MONTHMARG_TOP.Properties.NullValuePrompt");
			this.TXT_MONTHMARG_TOP.Leave += this.TXT_MONTHMARG_Leave;
			resources.ApplyResources(this.labelControl60, "labelControl60");
			this.labelControl60.Name = "labelControl60";
			resources.ApplyResources(this.TXT_MONTHMARG_RIGHT, "TXT_MONTHMARG_RIGHT");
			this.TXT_MONTHMARG_RIGHT.Name = "TXT_MONTHMARG_RIGHT";
			this.TXT_MONTHMARG_RIGHT.Properties.AccessibleDescription = resources.GetString("TXT_MONTHMARG_RIGHT.Properties.AccessibleDescription");
			this.TXT_MONTHMARG_RIGHT.Properties.AccessibleName = resources.GetString("TXT_MONTHMARG_RIGHT.Properties.AccessibleName");
			this.TXT_MONTHMARG_RIGHT.Properties.AutoHeight = (bool)resources.GetObject("TXT_MONTHMARG_RIGHT.Properties.AutoHeight");
			this.TXT_MONTHMARG_RIGHT.Properties.DisplayFormat.FormatType = FormatType.Numeric;
			this.TXT_MONTHMARG_RIGHT.Properties.EditFormat.FormatType = FormatType.Numeric;
			this.TXT_MONTHMARG_RIGHT.Properties.Mask.AutoComplete = (AutoCompleteType)resources.GetObject("TXT_MONTHMARG_RIGHT.Properties.Mask.AutoComplete");
			this.TXT_MONTHMARG_RIGHT.Properties.Mask.BeepOnError = (bool)resources.GetObject("TXT_MONTHMARG_RIGHT.Properties.Mask.BeepOnError");
			this.TXT_MONTHMARG_RIGHT.Properties.Mask.EditMask = resources.GetString("TXT_MONTHMARG_RIGHT.Properties.Mask.EditMask");
			this.TXT_MONTHMARG_RIGHT.Properties.Mask.IgnoreMaskBlank = (bool)resources.GetObject("TXT_MONTHMARG_RIGHT.Properties.Mask.IgnoreMaskBlank");
			this.TXT_MONTHMARG_RIGHT.Properties.Mask.MaskType = (MaskType)resources.GetObject("TXT_MONTHMARG_RIGHT.Properties.Mask.MaskType");
			this.TXT_MONTHMARG_RIGHT.Properties.Mask.PlaceHolder = (char)resources.GetObject("TXT_MONTHMARG_RIGHT.Properties.Mask.PlaceHolder");
			this.TXT_MONTHMARG_RIGHT.Properties.Mask.SaveLiteral = (bool)resources.GetObject("TXT_MONTHMARG_RIGHT.Properties.Mask.SaveLiteral");
			this.TXT_MONTHMARG_RIGHT.Properties.Mask.ShowPlaceHolders = (bool)resources.GetObject("TXT_MONTHMARG_RIGHT.Properties.Mask.ShowPlaceHolders");
			this.TXT_MONTHMARG_RIGHT.Properties.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("TXT_MONTHMARG_RIGHT.Properties.Mask.UseMaskAsDisplayFormat");
			this.TXT_MONTHMARG_RIGHT.Properties.NullValuePrompt = resources.GetString("TXT_MONTHMARG_RIGHT.Properties.NullValuePrompt");
			this.TXT_MONTHMARG_RIGHT.Leave += this.TXT_MONTHMARG_Leave;
			resources.ApplyResources(this.TXT_MONTHMARG_LEFT, "TXT_MONTHMARG_LEFT");
			this.TXT_MONTHMARG_LEFT.Name = "TXT_MONTHMARG_LEFT";
			this.TXT_MONTHMARG_LEFT.Properties.AccessibleDescription = resources.GetString("TXT_MONTHMARG_LEFT.Properties.AccessibleDescription");
			this.TXT_MONTHMARG_LEFT.Properties.AccessibleName = resources.GetString("TXT_MONTHMARG_LEFT.Properties.AccessibleName");
			this.TXT_MONTHMARG_LEFT.Properties.AutoHeight = (bool)resources.GetObject("TXT_MONTHMARG_LEFT.Properties.AutoHeight");
			this.TXT_MONTHMARG_LEFT.Properties.DisplayFormat.FormatType = FormatType.Numeric;
			this.TXT_MONTHMARG_LEFT.Properties.EditFormat.FormatType = FormatType.Numeric;
			this.TXT_MONTHMARG_LEFT.Properties.Mask.AutoComplete = (AutoCompleteType)resources.GetObject("TXT_MONTHMARG_LEFT.Properties.Mask.AutoComplete");
			this.TXT_MONTHMARG_LEFT.Properties.Mask.BeepOnError = (bool)resources.GetObject("TXT_MONTHMARG_LEFT.Properties.Mask.BeepOnError");
			this.TXT_MONTHMARG_LEFT.Properties.Mask.EditMask = resources.GetString("TXT_MONTHMARG_LEFT.Properties.Mask.EditMask");
			this.TXT_MONTHMARG_LEFT.Properties.Mask.IgnoreMaskBlank = (bool)resources.GetObject("TXT_MONTHMARG_LEFT.Properties.Mask.IgnoreMaskBlank");
			this.TXT_MONTHMARG_LEFT.Properties.Mask.MaskType = (MaskType)resources.GetObject("TXT_MONTHMARG_LEFT.Properties.Mask.MaskType");
			this.TXT_MONTHMARG_LEFT.Properties.Mask.PlaceHolder = (char)resources.GetObject("TXT_MONTHMARG_LEFT.Properties.Mask.PlaceHolder");
			this.TXT_MONTHMARG_LEFT.Properties.Mask.SaveLiteral = (bool)resources.GetObject("TXT_MONTHMARG_LEFT.Properties.Mask.SaveLiteral");
			this.TXT_MONTHMARG_LEFT.Properties.Mask.ShowPlaceHolders = (bool)resources.GetObject("TXT_MONTHMARG_LEFT.Properties.Mask.ShowPlaceHolders");
			this.TXT_MONTHMARG_LEFT.Properties.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("TXT_MONTHMARG_LEFT.Properties.Mask.UseMaskAsDisplayFormat");
			this.TXT_MONTHMARG_LEFT.Properties.NullValuePrompt = resources.GetString("TXT_MONTHMARG_LEFT.Properties.NullValuePrompt");
			this.TXT_MONTHMARG_LEFT.Leave += this.TXT_MONTHMARG_Leave;
			resources.ApplyResources(this.STYLETAB_TRIFOLD, "STYLETAB_TRIFOLD");
			this.STYLETAB_TRIFOLD.Controls.Add(this.groupControl7);
			this.STYLETAB_TRIFOLD.Controls.Add(this.groupControl8);
			this.STYLETAB_TRIFOLD.Controls.Add(this.groupControl9);
			this.STYLETAB_TRIFOLD.Name = "STYLETAB_TRIFOLD";
			this.STYLETAB_TRIFOLD.PageVisible = false;
			resources.ApplyResources(this.groupControl7, "groupControl7");
			this.groupControl7.AppearanceCaption.Font = new Font("Tahoma", 10f, FontStyle.Bold);
			this.groupControl7.AppearanceCaption.Options.UseFont = true;
			this.groupControl7.Controls.Add(this.lookUpEdit11);
			this.groupControl7.Controls.Add(this.labelControl76);
			this.groupControl7.Controls.Add(this.lookUpEdit10);
			this.groupControl7.Controls.Add(this.labelControl75);
			this.groupControl7.Controls.Add(this.lookUpEdit7);
			this.groupControl7.Controls.Add(this.labelControl6);
			this.groupControl7.Controls.Add(this.fontEdit5);
			this.groupControl7.Controls.Add(this.labelControl51);
			this.groupControl7.Controls.Add(this.labelControl52);
			this.groupControl7.Controls.Add(this.spinEdit5);
			this.groupControl7.Controls.Add(this.labelControl53);
			this.groupControl7.Controls.Add(this.labelControl61);
			this.groupControl7.Controls.Add(this.fontEdit6);
			this.groupControl7.Controls.Add(this.labelControl62);
			this.groupControl7.Controls.Add(this.spinEdit8);
			this.groupControl7.Controls.Add(this.labelControl63);
			this.groupControl7.Controls.Add(this.dateEdit5);
			this.groupControl7.Controls.Add(this.dateEdit6);
			this.groupControl7.Name = "groupControl7";
			resources.ApplyResources(this.lookUpEdit11, "lookUpEdit11");
			this.lookUpEdit11.Name = "lookUpEdit11";
			this.lookUpEdit11.Properties.AccessibleDescription = resources.GetString("lookUpEdit11.Properties.AccessibleDescription");
			this.lookUpEdit11.Properties.AccessibleName = resources.GetString("lookUpEdit11.Properties.AccessibleName");
			this.lookUpEdit11.Properties.AllowNullInput = DefaultBoolean.False;
			this.lookUpEdit11.Properties.AutoHeight = (bool)resources.GetObject("lookUpEdit11.Properties.AutoHeight");
			this.lookUpEdit11.Properties.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton((ButtonPredefines)resources.GetObject("lookUpEdit11.Properties.Buttons"))
			});
			this.lookUpEdit11.Properties.NullText = resources.GetString("lookUpEdit11.Properties.NullText");
			this.lookUpEdit11.Properties.NullValuePrompt = resources.GetString("lookUpEdit11.Properties.NullValuePrompt");
			resources.ApplyResources(this.labelControl76, "labelControl76");
			this.labelControl76.Name = "labelControl76";
			resources.ApplyResources(this.lookUpEdit10, "lookUpEdit10");
			this.lookUpEdit10.Name = "lookUpEdit10";
			this.lookUpEdit10.Properties.AccessibleDescription = resources.GetString("lookUpEdit10.Properties.AccessibleDescription");
			this.lookUpEdit10.Properties.AccessibleName = resources.GetString("lookUpEdit10.Properties.AccessibleName");
			this.lookUpEdit10.Properties.AllowNullInput = DefaultBoolean.False;
			this.lookUpEdit10.Properties.AutoHeight = (bool)resources.GetObject("lookUpEdit10.Properties.AutoHeight");
			this.lookUpEdit10.Properties.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton((ButtonPredefines)resources.GetObject("lookUpEdit10.Properties.Buttons"))
			});
			this.lookUpEdit10.Properties.NullText = resources.GetString("lookUpEdit10.Properties.NullText");
			this.lookUpEdit10.Properties.NullValuePrompt = resources.GetString("lookUpEdit10.Properties.NullValuePrompt");
			resources.ApplyResources(this.labelControl75, "labelControl75");
			this.labelControl75.Name = "labelControl75";
			resources.ApplyResources(this.lookUpEdit7, "lookUpEdit7");
			this.lookUpEdit7.Name = "lookUpEdit7";
			this.lookUpEdit7.Properties.AccessibleDescription = resources.GetString("lookUpEdit7.Properties.AccessibleDescription");
			this.lookUpEdit7.Properties.AccessibleName = resources.GetString("lookUpEdit7.Properties.AccessibleName");
			this.lookUpEdit7.Properties.AllowNullInput = DefaultBoolean.False;
			this.lookUpEdit7.Properties.AutoHeight = (bool)resources.GetObject("lookUpEdit7.Properties.AutoHeight");
			this.lookUpEdit7.Properties.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton((ButtonPredefines)resources.GetObject("lookUpEdit7.Properties.Buttons"))
			});
			this.lookUpEdit7.Properties.NullText = resources.GetString("lookUpEdit7.Properties.NullText");
			this.lookUpEdit7.Properties.NullValuePrompt = resources.GetString("lookUpEdit7.Properties.NullValuePrompt");
			resources.ApplyResources(this.labelControl6, "labelControl6");
			this.labelControl6.Name = "labelControl6";
			resources.ApplyResources(this.fontEdit5, "fontEdit5");
			this.fontEdit5.Name = "fontEdit5";
			this.fontEdit5.Properties.AccessibleDescription = resources.GetString("fontEdit5.Properties.AccessibleDescription");
			this.fontEdit5.Properties.AccessibleName = resources.GetString("fontEdit5.Properties.AccessibleName");
			this.fontEdit5.Properties.AutoHeight = (bool)resources.GetObject("fontEdit5.Properties.AutoHeight");
			this.fontEdit5.Properties.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton((ButtonPredefines)resources.GetObject("fontEdit5.Properties.Buttons"))
			});
			this.fontEdit5.Properties.ImmediatePopup = true;
			this.fontEdit5.Properties.NullValuePrompt = resources.GetString("fontEdit5.Properties.NullValuePrompt");
			resources.ApplyResources(this.labelControl51, "labelControl51");
			this.labelControl51.Name = "labelControl51";
			resources.ApplyResources(this.labelControl52, "labelControl52");
			this.labelControl52.Appearance.Font = new Font("Tahoma", 10f, FontStyle.Bold);
			this.labelControl52.Appearance.Options.UseFont = true;
			this.labelControl52.Name = "labelControl52";
			resources.ApplyResources(this.spinEdit5, "spinEdit5");
			this.spinEdit5.Name = "spinEdit5";
			this.spinEdit5.Properties.AccessibleDescription = resources.GetString("spinEdit5.Properties.AccessibleDescription");
			this.spinEdit5.Properties.AccessibleName = resources.GetString("spinEdit5.Properties.AccessibleName");
			this.spinEdit5.Properties.AutoHeight = (bool)resources.GetObject("spinEdit5.Properties.AutoHeight");
			this.spinEdit5.Properties.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton()
			});
			this.spinEdit5.Properties.Mask.AutoComplete = (AutoCompleteType)resources.GetObject("spinEdit5.Properties.Mask.AutoComplete");
			this.spinEdit5.Properties.Mask.BeepOnError = (bool)resources.GetObject("spinEdit5.Properties.Mask.BeepOnError");
			this.spinEdit5.Properties.Mask.EditMask = resources.GetString("spinEdit5.Properties.Mask.EditMask");
			this.spinEdit5.Properties.Mask.IgnoreMaskBlank = (bool)resources.GetObject("spinEdit5.Properties.Mask.IgnoreMaskBlank");
			this.spinEdit5.Properties.Mask.MaskType = (MaskType)resources.GetObject("spinEdit5.Properties.Mask.MaskType");
			this.spinEdit5.Properties.Mask.PlaceHolder = (char)resources.GetObject("spinEdit5.Properties.Mask.PlaceHolder");
			this.spinEdit5.Properties.Mask.SaveLiteral = (bool)resources.GetObject("spinEdit5.Properties.Mask.SaveLiteral");
			this.spinEdit5.Properties.Mask.ShowPlaceHolders = (bool)resources.GetObject("spinEdit5.Properties.Mask.ShowPlaceHolders");
			this.spinEdit5.Properties.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("spinEdit5.Properties.Mask.UseMaskAsDisplayFormat");
			this.spinEdit5.Properties.NullValuePrompt = resources.GetString("spinEdit5.Properties.NullValuePrompt");
			resources.ApplyResources(this.labelControl53, "labelControl53");
			this.labelControl53.Name = "labelControl53";
			resources.ApplyResources(this.labelControl61, "labelControl61");
			this.labelControl61.Name = "labelControl61";
			resources.ApplyResources(this.fontEdit6, "fontEdit6");
			this.fontEdit6.Name = "fontEdit6";
		}
	}
}
