// Stands in for DevExpress (namespace DevExpress.XtraBars.Alerter): holds only the members this project calls.
// An alert is a small borderless window near the owner form's bottom showing a caption, a text and buttons;
// clicking it raises AlertClick, its buttons raise ButtonClick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Alerter
{
    public enum AlertFormDisplaySpeed { Instant, Fast, Moderate, Slow }

    public class AlertInfo
    {
        public AlertInfo(string caption, string text) { Caption = caption; Text = text; }
        public AlertInfo(string caption, string text, Image image) : this(caption, text) { Image = image; }

        public string Caption { get; set; }
        public string Text { get; set; }
        public Image Image { get; set; }
        public object Tag { get; set; }
    }

    public class AlertButton
    {
        public AlertButton() { }
        public AlertButton(Image image) { Image = image; }

        public string Name { get; set; }
        public string Hint { get; set; }
        public Image Image { get; set; }
    }

    public class AlertButtonCollection : List<AlertButton>
    {
        public AlertButton this[string name] { get { return Find(b => b.Name == name); } }
        public new void AddRange(IEnumerable<AlertButton> buttons) { base.AddRange(buttons); }
    }

    public class AlertForm : Form
    {
        internal AlertForm(AlertControl control, AlertInfo info)
        {
            Info = info;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(300, 100);
            Text = info.Caption;
            Label text = new Label { Text = info.Text, Dock = DockStyle.Fill, Padding = new Padding(6) };
            text.Click += (s, e) => control.OnAlertClick(this);
            if (info.Image != null) Controls.Add(new PictureBox { Image = info.Image, Dock = DockStyle.Left, Width = info.Image.Width + 8, SizeMode = PictureBoxSizeMode.CenterImage });
            Controls.Add(text);
            text.BringToFront();
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 28, FlowDirection = FlowDirection.RightToLeft };
            foreach (AlertButton b in control.Buttons)
            {
                AlertButton current = b;
                Button button = new Button { Text = b.Hint ?? b.Name, Image = b.Image, AutoSize = true };
                button.Click += (s, e) => control.OnButtonClick(this, current);
                buttons.Controls.Add(button);
            }
            if (buttons.Controls.Count > 0) Controls.Add(buttons);
        }

        public AlertInfo Info { get; private set; }
    }

    public class AlertClickEventArgs : EventArgs
    {
        public AlertClickEventArgs(AlertInfo info, AlertForm form) { Info = info; AlertForm = form; }
        public AlertInfo Info { get; private set; }
        public AlertForm AlertForm { get; private set; }
    }

    public delegate void AlertClickEventHandler(object sender, AlertClickEventArgs e);

    public class AlertButtonClickEventArgs : AlertClickEventArgs
    {
        public AlertButtonClickEventArgs(AlertButton button, AlertInfo info, AlertForm form) : base(info, form) { Button = button; }
        public AlertButton Button { get; private set; }
        public string ButtonName { get { return Button.Name; } }
    }

    public delegate void AlertButtonClickEventHandler(object sender, AlertButtonClickEventArgs e);

    public class AlertFormEventArgs : EventArgs
    {
        public AlertFormEventArgs(AlertForm form) { AlertForm = form; Location = form.Location; }
        public AlertForm AlertForm { get; private set; }
        public Point Location { get; set; }
    }

    public delegate void AlertFormEventHandler(object sender, AlertFormEventArgs e);

    public class AlertControl : Component
    {
        public AlertControl() { Buttons = new AlertButtonCollection(); AlertFormList = new List<AlertForm>(); }
        public AlertControl(IContainer container) : this() { if (container != null) container.Add(this); }

        public event AlertClickEventHandler AlertClick;
        public event AlertButtonClickEventHandler ButtonClick;
        public event AlertFormEventHandler BeforeFormShow;
        public event AlertFormEventHandler FormClosing;

        public AlertButtonCollection Buttons { get; private set; }
        public List<AlertForm> AlertFormList { get; private set; }
        /// <summary>
        /// FormDisplaySpeed is stored but never read, so the alert appears at once, unlike
        /// DevExpress, which animates the alert window at this speed.
        /// </summary>
        public AlertFormDisplaySpeed FormDisplaySpeed { get; set; }
        /// <summary>
        /// AutoHeight is never read, so the form stays 100 pixels high, while DevExpress fits the
        /// alert's height to its content when it is true.
        /// </summary>
        public bool AutoHeight { get; set; }
        /// <summary>
        /// AllowHtmlText is never read, and the Label shows any tags as plain text, where
        /// DevExpress draws HTML formatting when it is true.
        /// </summary>
        public bool AllowHtmlText { get; set; }

        public void Show(Form owner, string caption, string text) { Show(owner, new AlertInfo(caption, text)); }
        public void Show(Form owner, string caption, string text, Image image) { Show(owner, new AlertInfo(caption, text, image)); }

        public void Show(Form owner, AlertInfo info)
        {
            AlertForm form = new AlertForm(this, info);
            Rectangle area = owner != null ? owner.Bounds : Screen.PrimaryScreen.WorkingArea;
            form.Location = new Point(area.Right - form.Width - 10, area.Bottom - form.Height - 10);
            AlertFormEventArgs e = new AlertFormEventArgs(form);
            if (BeforeFormShow != null) BeforeFormShow(this, e);
            form.Location = e.Location;
            form.FormClosed += (s, a) =>
            {
                AlertFormList.Remove(form);
                if (FormClosing != null) FormClosing(this, new AlertFormEventArgs(form));
            };
            AlertFormList.Add(form);
            {
                // The alert closes itself after a few seconds.
                Timer timer = new Timer { Interval = 7000 };
                timer.Tick += (s, a) => { timer.Dispose(); if (!form.IsDisposed) form.Close(); };
                timer.Start();
            }
            form.Show(owner);
        }

        internal void OnAlertClick(AlertForm form)
        {
            if (AlertClick != null) AlertClick(this, new AlertClickEventArgs(form.Info, form));
        }

        internal void OnButtonClick(AlertForm form, AlertButton button)
        {
            if (ButtonClick != null) ButtonClick(this, new AlertButtonClickEventArgs(button, form.Info, form));
        }
    }
}
