// Stands in for DevExpress (namespace DevExpress.XtraWizard): holds only the members this project calls.
// A wizard shows one page at a time above Back/Next/Finish/Cancel buttons and raises the page events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraWizard
{
    public enum Direction { Backward, Forward }
    public enum WizardStyle { Wizard97, WizardAero }

    public class BaseWizardPage : Panel
    {
        public BaseWizardPage() { Dock = DockStyle.Fill; Visible = false; }

        private bool allowNext = true;

        /// <summary>Whether Next is enabled while this page is shown (set at any time).</summary>
        public bool AllowNext
        {
            get { return allowNext; }
            set
            {
                allowNext = value;
                WizardControl wizard = Parent == null ? null : Parent.Parent as WizardControl;
                if (wizard != null && wizard.SelectedPage == this) wizard.UpdateButtons();
            }
        }

        public event WizardPageValidatingEventHandler PageValidating;
        public event EventHandler PageCommit;

        internal void RaisePageValidating(WizardPageValidatingEventArgs e) { if (PageValidating != null) PageValidating(this, e); }
        internal void RaisePageCommit() { if (PageCommit != null) PageCommit(this, EventArgs.Empty); }
    }

    public class WizardPage : BaseWizardPage
    {
    }

    /// <summary>
    /// The welcome page and the completion page here are plain panels like any other page;
    /// DevExpress draws them in their own style, with an introduction or finish text and a side
    /// image, and gives them properties for those texts.
    /// </summary>
    public class WelcomeWizardPage : BaseWizardPage
    {
    }

    public class CompletionWizardPage : BaseWizardPage
    {
    }

    /// <summary>A command button of the wizard as the CustomizeCommandButtons handlers see it.</summary>
    public class ButtonInfo
    {
        private readonly Button button;

        internal ButtonInfo(Button button) { this.button = button; }

        public bool Visible { get { return button.Visible; } set { button.Visible = value; } }
        public bool Enabled { get { return button.Enabled; } set { button.Enabled = value; } }
        public string Text { get { return button.Text; } set { button.Text = value; } }
        public Button Button { get { return button; } }
    }

    public class WizardCommandButtonClickEventArgs : EventArgs
    {
        public WizardCommandButtonClickEventArgs(BaseWizardPage page) { Page = page; }
        public BaseWizardPage Page { get; private set; }
        public bool Handled { get; set; }
    }

    public delegate void WizardCommandButtonClickEventHandler(object sender, WizardCommandButtonClickEventArgs e);

    public class WizardPageChangedEventArgs : EventArgs
    {
        public WizardPageChangedEventArgs(BaseWizardPage prevPage, BaseWizardPage page, Direction direction) { PrevPage = prevPage; Page = page; Direction = direction; }
        public BaseWizardPage PrevPage { get; private set; }
        public BaseWizardPage Page { get; set; }
        public Direction Direction { get; private set; }
    }

    public delegate void WizardPageChangedEventHandler(object sender, WizardPageChangedEventArgs e);

    public class WizardPageChangingEventArgs : WizardPageChangedEventArgs
    {
        public WizardPageChangingEventArgs(BaseWizardPage prevPage, BaseWizardPage page, Direction direction) : base(prevPage, page, direction) { }
        public bool Cancel { get; set; }
    }

    public delegate void WizardPageChangingEventHandler(object sender, WizardPageChangingEventArgs e);

    public class WizardPageValidatingEventArgs : EventArgs
    {
        public WizardPageValidatingEventArgs(Direction direction) { Direction = direction; Valid = true; }
        public Direction Direction { get; private set; }
        public bool Valid { get; set; }
        public string ErrorText { get; set; }
    }

    public delegate void WizardPageValidatingEventHandler(object sender, WizardPageValidatingEventArgs e);

    public class CustomizeCommandButtonsEventArgs : EventArgs
    {
        internal CustomizeCommandButtonsEventArgs(WizardControl wizard)
        {
            PrevButton = new ButtonInfo(wizard.BackButton);
            NextButton = new ButtonInfo(wizard.NextButton);
            FinishButton = new ButtonInfo(wizard.FinishButton);
            CancelButton = new ButtonInfo(wizard.CancelButton);
            Page = wizard.SelectedPage;
        }

        public ButtonInfo PrevButton { get; private set; }
        public ButtonInfo NextButton { get; private set; }
        public ButtonInfo FinishButton { get; private set; }
        public ButtonInfo CancelButton { get; private set; }
        public BaseWizardPage Page { get; private set; }
    }

    public delegate void WizardCustomizeCommandButtonsEventHandler(object sender, CustomizeCommandButtonsEventArgs e);

    public class WizardPageCollection : CollectionBase
    {
        private readonly WizardControl owner;

        internal WizardPageCollection(WizardControl owner) { this.owner = owner; }

        public BaseWizardPage this[int index] { get { return (BaseWizardPage)List[index]; } }
        public int Add(BaseWizardPage page) { return Contains(page) ? IndexOf(page) : List.Add(page); }
        // The pages go in the order given here, whatever order the designer added them as controls in.
        public void AddRange(BaseWizardPage[] pages) { foreach (BaseWizardPage p in pages) { if (Contains(p)) List.Remove(p); Add(p); } }
        public int IndexOf(BaseWizardPage page) { return List.IndexOf(page); }
        public bool Contains(BaseWizardPage page) { return List.Contains(page); }

        protected override void OnInsertComplete(int index, object value)
        {
            BaseWizardPage page = (BaseWizardPage)value;
            if (page.Parent != owner.PageArea) owner.PageArea.Controls.Add(page);
            if (owner.SelectedPage == null) owner.Show(page);
            else owner.UpdateButtons();
        }
    }

    public class WizardControl : Control, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }

        private BaseWizardPage selectedPage;

        public WizardControl()
        {
            Dock = DockStyle.Fill;
            PageArea = new Panel { Dock = DockStyle.Fill };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            CancelButton = new Button { Text = "Cancel" };
            FinishButton = new Button { Text = "Finish" };
            NextButton = new Button { Text = "Next >" };
            BackButton = new Button { Text = "< Back" };
            buttons.Controls.AddRange(new Control[] { CancelButton, FinishButton, NextButton, BackButton });
            base.Controls.Add(PageArea);
            base.Controls.Add(buttons);
            Pages = new WizardPageCollection(this);
            BackButton.Click += (s, e) => Go(Direction.Backward);
            NextButton.Click += (s, e) => Go(Direction.Forward);
            FinishButton.Click += (s, e) =>
            {
                CancelEventArgs a = new CancelEventArgs();
                if (FinishClick != null) FinishClick(this, a);
                if (!a.Cancel) CloseForm(DialogResult.OK);
            };
            CancelButton.Click += (s, e) =>
            {
                CancelEventArgs a = new CancelEventArgs();
                if (CancelClick != null) CancelClick(this, a);
                if (!a.Cancel) CloseForm(DialogResult.Cancel);
            };
        }

        public event WizardPageChangedEventHandler SelectedPageChanged;
        public event WizardPageChangingEventHandler SelectedPageChanging;
        public event WizardPageValidatingEventHandler PageValidating;
        public event WizardCommandButtonClickEventHandler NextClick;
        public event CancelEventHandler FinishClick;
        public event CancelEventHandler CancelClick;
        public event WizardCustomizeCommandButtonsEventHandler CustomizeCommandButtons;

        public WizardPageCollection Pages { get; private set; }
        /// <summary>
        /// WizardStyle and Image are only stored in this stub and never change how the wizard
        /// looks, unlike DevExpress, where WizardStyle switches between the Wizard97 and Aero look
        /// and Image is drawn in the wizard's header or side area.
        /// </summary>
        public WizardStyle WizardStyle { get; set; }
        public Image Image { get; set; }

        internal Panel PageArea { get; private set; }
        internal Button BackButton { get; private set; }
        internal Button NextButton { get; private set; }
        internal Button FinishButton { get; private set; }
        internal Button CancelButton { get; private set; }

        public BaseWizardPage SelectedPage
        {
            get { return selectedPage; }
            set { if (value != null) Change(value, Pages.IndexOf(value) < Pages.IndexOf(selectedPage) ? Direction.Backward : Direction.Forward); }
        }


        /// <summary>Pages added by the designer as child controls are put in the page area.</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            BaseWizardPage page = e.Control as BaseWizardPage;
            if (page != null && !Pages.Contains(page)) Pages.Add(page);
            else if (page != null) PageArea.Controls.Add(page);
        }

        private void Go(Direction direction)
        {
            if (selectedPage == null) return;
            WizardPageValidatingEventArgs v = new WizardPageValidatingEventArgs(direction);
            if (direction == Direction.Forward)
            {
                selectedPage.RaisePageValidating(v);
                if (PageValidating != null) PageValidating(this, v);
            }
            if (!v.Valid)
            {
                if (!string.IsNullOrEmpty(v.ErrorText)) MessageBox.Show(this, v.ErrorText);
                return;
            }
            WizardCommandButtonClickEventArgs c = new WizardCommandButtonClickEventArgs(selectedPage);
            if (direction == Direction.Forward && NextClick != null) NextClick(this, c);
            if (c.Handled) return;
            if (direction == Direction.Forward) selectedPage.RaisePageCommit();
            int index = Pages.IndexOf(selectedPage) + (direction == Direction.Forward ? 1 : -1);
            if (index >= 0 && index < Pages.Count) Change(Pages[index], direction);
        }

        private void Change(BaseWizardPage page, Direction direction)
        {
            if (page == selectedPage) return;
            BaseWizardPage prev = selectedPage;
            WizardPageChangingEventArgs e = new WizardPageChangingEventArgs(prev, page, direction);
            if (prev != null && SelectedPageChanging != null) SelectedPageChanging(this, e);
            if (e.Cancel || e.Page == null) return;
            Show(e.Page);
            if (SelectedPageChanged != null) SelectedPageChanged(this, new WizardPageChangedEventArgs(prev, e.Page, direction));
        }

        internal void Show(BaseWizardPage page)
        {
            if (selectedPage != null) selectedPage.Visible = false;
            selectedPage = page;
            page.Visible = true;
            UpdateButtons();
        }

        /// <summary>Sets the buttons for the current page and lets CustomizeCommandButtons change them.</summary>
        public void UpdateButtons()
        {
            int index = Pages.IndexOf(selectedPage);
            BackButton.Enabled = index > 0;
            NextButton.Visible = index < Pages.Count - 1;
            NextButton.Enabled = selectedPage.AllowNext;
            FinishButton.Visible = index == Pages.Count - 1 || selectedPage is CompletionWizardPage;
            if (CustomizeCommandButtons != null) CustomizeCommandButtons(this, new CustomizeCommandButtonsEventArgs(this));
        }

        private void CloseForm(DialogResult result)
        {
            Form form = FindForm();
            if (form == null) return;
            form.DialogResult = result;
            form.Close();
        }
    }
}
