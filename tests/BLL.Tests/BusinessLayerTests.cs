using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using BLL;
using BLL.Config;
using BLL.Trace;
using BLL.Utilities;
using Xunit;

// The business layer keeps its data folder in static state (App.DataDir), so its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BLL.Tests
{
    public class BusinessLayerTests
    {
        private static string UseTempDataDir()
        {
            App.WebRoot = Path.Combine(Path.GetTempPath(), "bll-tests-" + Guid.NewGuid().ToString("N"));
            App.DataDirMode = App.DataDirModes.WebRoot;
            return App.DataDir;
        }

        [Fact]
        public void A_change_stamps_LastModified_and_notifies_but_loading_does_not()
        {
            FolderApptItem appt = ObjectFactory.CreateFolderApptItem();
            var changed = new List<string>();
            appt.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            appt.BeginLoad();
            appt.Subject = "loaded";
            appt.EndLoad();
            Assert.Empty(changed);
            Assert.Equal(appt.Created, appt.LastModified);

            appt.Subject = "edited";
            appt.Subject = "edited";
            Assert.Equal(new[] { "Subject" }, changed);
            Assert.True(appt.LastModified > appt.Created);
        }

        [Fact]
        public void Reload_finds_the_items_changed_in_the_database_and_takes_their_values()
        {
            FolderTaskItem stored = ObjectFactory.CreateFolderTaskItem();
            FolderTaskItem reloaded = ObjectFactory.CreateFolderTaskItem();
            reloaded.BeginLoad();
            reloaded.OID = stored.OID;
            reloaded.Subject = "changed elsewhere";
            reloaded.Progress = 50;
            reloaded.EndLoad();
            reloaded.LastModified = stored.LastModified.AddMinutes(1);

            var comparer = new ListComparerById<FolderTaskItem>(new[] { stored }, new[] { reloaded });
            ComparedObjects pair = Assert.Single(comparer.GetChangedItemsAsComparedObjects());
            Assert.Same(stored, pair.StoreObject);

            stored.Reload(reloaded);
            Assert.Equal("changed elsewhere", stored.Subject);
            Assert.Equal(50, stored.Progress);
            Assert.Equal(reloaded.LastModified, stored.LastModified);
            Assert.Empty(new ListComparerById<FolderTaskItem>(new[] { stored }, new[] { reloaded }).GetChangedItemsAsComparedObjects());
        }

        [Fact]
        public void Tracer_writes_to_the_log_folder_and_packs_it()
        {
            string dataDir = UseTempDataDir();
            string line = "trace test " + Guid.NewGuid();

            Tracer.Instance.WriteLine(line, Tracer.MessageTypes.Error, "context");

            string logFile = Assert.Single(Directory.GetFiles(Path.Combine(dataDir, "Log"), "*.log"));
            string logged = File.ReadAllText(logFile);
            Assert.Contains(line, logged);
            Assert.Contains("Error", logged);

            string xip = Path.Combine(dataDir, "LOG.xip");
            Assert.True(Tracer.Instance.CreateXIP(true, false, xip));
            using (ZipArchive archive = new ZipArchive(File.OpenRead(xip)))
            using (StreamReader reader = new StreamReader(Assert.Single(archive.Entries).Open()))
                Assert.Contains(line, reader.ReadToEnd());
        }

        [Fact]
        public void UserLocalConfig_keeps_its_settings_across_save_and_load()
        {
            string path = Path.Combine(UseTempDataDir(), "userLocalConfig");
            Folder folder = ObjectFactory.CreateFolder(FolderTypes.ContactFolder, "Customers", null);
            var opened = new List<string>();

            UserLocalConfig config = UserLocalConfig.Load(path, null);
            config.FolderOpened += (s, e) => opened.Add(e.oidString);
            config.ContactViewMode = UserLocalConfig.ContactViewModes.Table;
            config.EmailMarkAsReadTime = 5000;
            config.WindowStates["MailDetailReadOnly"] = new WindowState { X = 10, Width = 640 };
            config.CheckFolder(folder, typeof(ContactFolder).Name, true);
            config.CheckFolder(folder, typeof(ContactFolder).Name, true);
            config.Save();

            UserLocalConfig loaded = UserLocalConfig.Load(path, null);
            Assert.Equal(new[] { folder.OidString }, opened);
            Assert.Equal(UserLocalConfig.ContactViewModes.Table, loaded.ContactViewMode);
            Assert.Equal(5000, loaded.EmailMarkAsReadTime);
            Assert.Equal(640, loaded.WindowStates["MailDetailReadOnly"].Width);
            Assert.Equal(new[] { folder.OidString }, loaded.GetOpenFolderIds(typeof(ContactFolder).Name).ToArray());
            Assert.Equal(config.CurrentCulture.Name, loaded.CurrentCulture.Name);
        }
    }
}
