/*
 * A modal dialog that asks for one non-blank name and returns it through GroupName. OK closes with
 * OK only when the validation provider accepts the text box. Cancel closes with Cancel. Because
 * KeyPreview is on, Enter and Escape reach the form's KeyDown handler, which reuses the two button
 * handlers.
 */
using System;
using System.Windows.Forms;

namespace Gartarel.Views
{
  public class GroupView : DevExpress.XtraEditors.XtraForm
  {
    private System.ComponentModel.IContainer components;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
    private DevExpress.XtraEditors.SimpleButton simpleButtonOk;
    private DevExpress.XtraEditors.TextEdit textEdit1;
    private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider dxValidationProvider1;

    public GroupView()
    {
      InitializeComponent();
    }

    public string GroupName
    {
      get { return textEdit1.Text; }
      set { textEdit1.Text = value; }
    }

    private void GroupView_Load(object sender, EventArgs e)
    {
      ActiveControl = textEdit1;
    }

    private void simpleButtonOk_Click(object sender, EventArgs e)
    {
      if (!dxValidationProvider1.Validate())
      {
        // The OK button's own DialogResult is applied before Click runs, so resetting it to None
        // keeps the form open when validation fails.
        DialogResult = DialogResult.None;
        return;
      }
      DialogResult = DialogResult.OK;
    }

    private void simpleButtonCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
    }

    private void GroupView_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyData == Keys.Return)
      {
        // Enter goes through the same validation as a click.
        simpleButtonOk_Click(sender, e);
      }
      else if (e.KeyData == Keys.Escape)
      {
        simpleButtonCancel_Click(sender, e);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupView));
      DevExpress.XtraEditors.DXErrorProvider.ConditionValidatonRule conditionValidatonRule1 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidatonRule();
      labelControl1 = new DevExpress.XtraEditors.LabelControl();
      simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
      simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
      textEdit1 = new DevExpress.XtraEditors.TextEdit();
      dxValidationProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(components);
      ((System.ComponentModel.ISupportInitialize)textEdit1.Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)dxValidationProvider1).BeginInit();
      SuspendLayout();
      // 
      // labelControl1
      // 
      resources.ApplyResources(labelControl1, "labelControl1");
      labelControl1.Name = "labelControl1";
      // 
      // simpleButtonCancel
      // 
      resources.ApplyResources(simpleButtonCancel, "simpleButtonCancel");
      simpleButtonCancel.DialogResult = DialogResult.Cancel;
      simpleButtonCancel.Name = "simpleButtonCancel";
      simpleButtonCancel.Click += new EventHandler(simpleButtonCancel_Click);
      // 
      // simpleButtonOk
      // 
      resources.ApplyResources(simpleButtonOk, "simpleButtonOk");
      simpleButtonOk.DialogResult = DialogResult.OK;
      simpleButtonOk.Name = "simpleButtonOk";
      simpleButtonOk.Click += new EventHandler(simpleButtonOk_Click);
      // 
      // textEdit1
      // 
      resources.ApplyResources(textEdit1, "textEdit1");
      textEdit1.Name = "textEdit1";
      textEdit1.Properties.AccessibleDescription = resources.GetString("textEdit1.Properties.AccessibleDescription");
      textEdit1.Properties.AccessibleName = resources.GetString("textEdit1.Properties.AccessibleName");
      textEdit1.Properties.AutoHeight = (bool)resources.GetObject("textEdit1.Properties.AutoHeight");
      textEdit1.Properties.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)resources.GetObject("textEdit1.Properties.Mask.AutoComplete");
      textEdit1.Properties.Mask.BeepOnError = (bool)resources.GetObject("textEdit1.Properties.Mask.BeepOnError");
      textEdit1.Properties.Mask.IgnoreMaskBlank = (bool)resources.GetObject("textEdit1.Properties.Mask.IgnoreMaskBlank");
      textEdit1.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)resources.GetObject("textEdit1.Properties.Mask.MaskType");
      textEdit1.Properties.Mask.PlaceHolder = (char)resources.GetObject("textEdit1.Properties.Mask.PlaceHolder");
      textEdit1.Properties.Mask.SaveLiteral = (bool)resources.GetObject("textEdit1.Properties.Mask.SaveLiteral");
      textEdit1.Properties.Mask.ShowPlaceHolders = (bool)resources.GetObject("textEdit1.Properties.Mask.ShowPlaceHolders");
      textEdit1.Properties.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("textEdit1.Properties.Mask.UseMaskAsDisplayFormat");
      conditionValidatonRule1.ConditionOperator = DevExpress.XtraEditors.DXErrorProvider.ConditionOperator.IsNotBlank;
      resources.ApplyResources(conditionValidatonRule1, "conditionValidatonRule1");
      dxValidationProvider1.SetValidationRule(textEdit1, conditionValidatonRule1);
      // 
      // dxValidationProvider1
      // 
      dxValidationProvider1.ValidationMode = DevExpress.XtraEditors.DXErrorProvider.ValidationMode.Auto;
      // 
      // GroupView
      // 
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(textEdit1);
      Controls.Add(simpleButtonOk);
      Controls.Add(simpleButtonCancel);
      Controls.Add(labelControl1);
      KeyPreview = true;
      Name = "GroupView";
      Load += new EventHandler(GroupView_Load);
      KeyDown += new KeyEventHandler(GroupView_KeyDown);
      ((System.ComponentModel.ISupportInitialize)textEdit1.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)dxValidationProvider1).EndInit();
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
