/*
 * Checks that the log creator window packs the tracer's log into an archive and only then enables
 * upload. The test sets a new data directory, writes one unique error line through Tracer, clicks
 * Create, and opens the archive in the temp folder to find that line in the log entry, together
 * with system.txt.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using BLL;
using BLL.Trace;
using Xunit;

namespace LogCreator.Tests
{
    public class LogCreatorTests
    {
        [Fact]
        public void Create_packs_the_log_files_the_tracer_wrote_and_enables_upload()
        {
            // A new data directory per run, so the tracer writes to a fresh log.
            App.SetDataDirManually(Path.Combine(Path.GetTempPath(), "logcreator-tests-" + Guid.NewGuid().ToString("N")));
            string line = "log creator test " + Guid.NewGuid();
            // The GUID makes the line unique, so finding it proves this run's log was packed.
            Tracer.Instance.WriteLine(line, Tracer.MessageTypes.Error, "test");

            using (Form1 form = new Form1())
            {
                form.Show();
                // Controls[...] finds the button by name among the form's direct children only.
                Button upload = (Button)form.Controls["simpleButtonUpload"];
                Assert.False(upload.Enabled);
                ((Button)form.Controls["simpleButtonCreate"]).PerformClick();
                Assert.True(upload.Enabled);
            }

            // The archive is read from a fixed name in the temp folder.
            using (ZipArchive archive = new ZipArchive(File.OpenRead(Path.Combine(Path.GetTempPath(), "LOG.xip"))))
            {
                // The entry is named after the log file, without its folder.
                ZipArchiveEntry log = archive.GetEntry(Path.GetFileName(Tracer.Instance.LogFile));
                Assert.NotNull(log);
                using (StreamReader reader = new StreamReader(log.Open()))
                    Assert.Contains(line, reader.ReadToEnd());
                Assert.NotNull(archive.GetEntry("system.txt"));
            }
        }
    }
}
