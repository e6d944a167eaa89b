/*
 * Tests how the updater picks the older data folder to take over. Each test builds version folders
 * under a private root, each holding a session file that names a database. The database file may
 * be left out, and its write time marks which version was used last.
 * DataDirInfoCollection.LoadCollection reads these folders, and the tests check which folders it
 * lists and which one it marks for the update, both on its own and after the user's choice.
 */
using System;
using System.IO;
using System.Linq;
using BLL.Config;
using Xunit;

namespace GartarelUpdater.Tests
{
    /// <summary>
    /// Which older data folder the update takes: the folders of the known versions under the data
    /// root of the user (here a temporary XDG_CONFIG_HOME), each with a session and its database.
    /// </summary>
    [Collection("data root")]
    public class VersionChoiceTests : IDisposable
    {
        /// <summary>
        /// Field initializers run for each new instance, and xUnit builds one instance per test, so
        /// each test gets its own root.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "upd-" + Guid.NewGuid().ToString("N"));

        public VersionChoiceTests()
        {
            // The variable is set for the whole process; the "data root" collection keeps the
            // tests that depend on it from running in parallel.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", root);
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Builds root/talbelio/Gartarel/version with a session file that names the database. When
        /// withDatabase is false, the session points to a file that does not exist.
        /// </summary>
        private void MakeDataDir(string version, DateTime written, bool withDatabase = true)
        {
            string dir = Path.Combine(root, "talbelio", "Gartarel", version);
            Directory.CreateDirectory(dir);
            string db = Path.Combine(dir, "PIMUSER_TEST.FDB");
            new LoginSession { DbName = db }.WriteSessionNew(Path.Combine(dir, "session"));
            if (withDatabase)
            {
                File.WriteAllText(db, "");
                // The write time of the database is what marks a version as last used.
                File.SetLastWriteTime(db, written);
            }
        }

        [Fact]
        public void NewestVersionIsTakenWhenItIsAlsoTheLastUsed()
        {
            MakeDataDir("9.1", DateTime.Now.AddDays(-1));
            MakeDataDir("8.2", DateTime.Now.AddDays(-30));
            // This version has no database, so it must not be listed, although it is the newest by
            // write time.
            MakeDataDir("7.3", DateTime.Now, false);

            DataDirInfoCollection coll = new DataDirInfoCollection();
            coll.LoadCollection(false);

            // Only folders with a database are kept, newest version first.
            Assert.Equal(new[] { 9.1m, 8.2m }, coll.List.Select(d => d.VersionNum));
            Assert.Equal(9.1m, coll.List.Single(d => d.UseForUpdate).VersionNum);
        }

        [Fact]
        public void OlderVersionUsedLastLeavesTheChoiceToTheUser()
        {
            // Here the older version was written more recently, so neither version is picked
            // automatically.
            MakeDataDir("9.1", DateTime.Now.AddDays(-30));
            MakeDataDir("8.2", DateTime.Now.AddDays(-1));

            DataDirInfoCollection coll = new DataDirInfoCollection();
            int changes = 0;
            // Subscribed before loading, so the count covers the load and both later changes.
            coll.CheckedItemChanged += (s, e) => changes++;
            coll.LoadCollection(false);
            Assert.DoesNotContain(coll.List, d => d.UseForUpdate);

            // The user's choice in the dialog: one checked folder at a time.
            coll.List[0].UseForUpdate = true;
            // Checking the second folder unchecks the first; the event was raised twice in all.
            coll.List[1].UseForUpdate = true;
            Assert.Equal(8.2m, coll.List.Single(d => d.UseForUpdate).VersionNum);
            Assert.Equal(2, changes);
        }
    }
}
