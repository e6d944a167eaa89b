/*
 * Checks that the settings window keeps what is changed in it and shows the same values when the
 * settings are loaded again from disk. Also checks that its Google page, opened from code, offers
 * no connection. The values are reread with UserLocalConfig.Load from the file in the user's
 * settings path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using BLL;
using BLL.Config;
using Gartarel.Views;
using Xunit;

namespace Gartarel.Views.Tests
{
    public partial class ViewTests
    {
        [Fact]
        public void SettingsAreSavedAndShownAgain()
        {
            User alice = App.Instance.GetActingUser();
            // The view edits the config returned by GetLocalConfig, and Save below writes that
            // config.
            using (UserLocalConfigView view = new UserLocalConfigView(alice.GetLocalConfig(), new DefaultLookAndFeel(), false))
            {
                view.Show();
                Field<CheckEdit>(view, "checkEditStartMinimized").Checked = true;
                Field<TextEdit>(view, "textEditRssUrl").Text = "http://127.0.0.1/feed.xml";
                Field<SpinEdit>(view, "spinEditApptDuration").Value = 45;
                // Combos are set by index or by item text, and the second view must show the same
                // index and texts.
                Field<ComboBoxEdit>(view, "comboBoxEditTimeRangeStart").SelectedIndex = 7;
                Field<ComboBoxEdit>(view, "comboBoxEditDefaultReminder").SelectedItem = "1 hour";
                Field<ComboBoxEdit>(view, "comboBoxEditPartition").SelectedItem = "15";
                Field<SimpleButton>(view, "simpleButtonOk").PerformClick();
            }
            // What MainView does after OK.
            alice.GetLocalConfig().Save();

            // Loading from the file, not from GetLocalConfig, proves the values reached the disk
            // and not only the object in memory.
            string path = Path.Combine(App.Instance.GetLocalUserSettingsPath(alice), "userLocalConfig");
            using (UserLocalConfigView view = new UserLocalConfigView(UserLocalConfig.Load(path, alice), new DefaultLookAndFeel(), false))
            {
                view.Show();
                Assert.True(Field<CheckEdit>(view, "checkEditStartMinimized").Checked);
                Assert.Equal("http://127.0.0.1/feed.xml", Field<TextEdit>(view, "textEditRssUrl").Text);
                Assert.Equal(45, (int)Field<SpinEdit>(view, "spinEditApptDuration").Value);
                Assert.Equal(7, Field<ComboBoxEdit>(view, "comboBoxEditTimeRangeStart").SelectedIndex);
                Assert.Equal("1 hour", Field<ComboBoxEdit>(view, "comboBoxEditDefaultReminder").SelectedItem);
                Assert.Equal("15", Field<ComboBoxEdit>(view, "comboBoxEditPartition").SelectedItem);
            }
        }

        [Fact]
        public void GooglePageOpenedInCodeWithoutAServerOffersNoConnect()
        {
            using (UserLocalConfigView view = new UserLocalConfigView(App.Instance.GetActingUser().GetLocalConfig(), new DefaultLookAndFeel(), false))
            {
                // As MainView's Google sync button does.
                view.GotoGoogleConfig();
                view.Show();
                // With no server set, both the account box and the connect button stay disabled.
                Assert.False(Field<TextEdit>(view, "textEditXGAccount").Enabled);
                Assert.False(Field<SimpleButton>(view, "simpleButtonXGConnect").Enabled);
            }
        }
    }
}
