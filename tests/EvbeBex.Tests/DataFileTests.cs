/*
 * Checks the file that Utilities.SaveDataToDisk writes under a password from CreateNetPassword.
 * The category's name must not appear as plain text in it, the same password must read it back
 * with an equal content hash, and another password must yield nothing. Writing into a folder that
 * does not exist must raise an IOException. A second test checks that after a second category is
 * added, PrevContentHash no longer equals ContentHash.
 */
using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using EvbeBex;
using EvbeBex.ModelClasses;
using Xunit;

namespace EvbeBex.Tests
{
    public class DataFileTests
    {
        [Fact]
        public void DataSavedUnderTheNetworkPasswordIsReadBackOnlyWithIt()
        {
            // A GUID in "N" form (32 hex digits, no dashes) gives each run its own folder.
            // Debug.dataBaseDir is pointed at it before anything is saved.
            string dir = Path.Combine(Path.GetTempPath(), "EvbeBexTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            EvbeBex.Debug.dataBaseDir = dir;
            string file = Path.Combine(dir, "categoriesa");
            string netPassword = Utilities.CreateNetPassword("admin");

            InfoItemCollection categories = new InfoItemCollection("customAppointmentCategories");
            categories.AddInfoItemSort(new Category("cat1", "Customer visit", Color.Red, null, 0), true, null);
            Utilities.SaveDataToDisk(file, categories, netPassword);

            // Reading the raw file as text and not finding the name shows that the save does not
            // store the text as it is.
            Assert.DoesNotContain("Customer visit", File.ReadAllText(file));
            InfoItemCollection read = (InfoItemCollection)Utilities.ReadDataFromDisk(file, netPassword);
            Assert.Equal("Customer visit", ((Category)read["cat1"]).name);
            // Equal hash strings show that the collection read back holds the same content as the
            // one saved.
            Assert.Equal(categories.ContentHash.ToString(), read.ContentHash.ToString());

            // A wrong password may either throw CryptographicException, which is swallowed here,
            // or return null. In both cases withOtherPassword stays null, so the assert holds
            // either way.
            object withOtherPassword = null;
            try
            {
                withOtherPassword = Utilities.ReadDataFromDisk(file, Utilities.CreateNetPassword("other"));
            }
            catch (CryptographicException)
            {
            }
            Assert.Null(withOtherPassword);

            // The "missing" subfolder is never created. ThrowsAny also accepts derived types such
            // as DirectoryNotFoundException.
            Assert.ThrowsAny<IOException>(() => categories.WriteCollection(Path.Combine(dir, "missing", "categoriesa"), netPassword));
        }

        [Fact]
        public void AfterAChangeThePreviousContentHashDiffersFromTheNewOne()
        {
            InfoItemCollection categories = new InfoItemCollection("customAppointmentCategories");
            Category visit = new Category("cat1", "Customer visit", Color.Red, null, 0);
            // Each category's own hash is built before it is added, so the collection's hash
            // changes only through the second add.
            visit.BuildContentHash(false, null);
            categories.AddInfoItemSort(visit, true, null);
            Category holiday = new Category("cat2", "Holiday", Color.Green, null, 1);
            holiday.BuildContentHash(false, null);
            categories.AddInfoItemSort(holiday, true, null);

            Assert.False(categories.PrevContentHash.Equals(categories.ContentHash));
        }
    }
}
