/*
 * Collects ItemSummary records of what a client/server synchronization added, changed and deleted
 * on each side, in six public lists. Add merges another summary into this one, and Reset starts
 * over with empty lists. The ForMe methods, GetSummaryTextActingUser and CreateSuperTip read only
 * the three remote lists and keep entries whose ForActingUser is set, to build results for the
 * GUI. ToString instead reports raw counts of all six lists.
 */
using System;
using System.Collections.Generic;
using BLL.Resources;
using DevExpress.Utils;
using BLL.Trace;

namespace  BLL.SyncClient
{
    /// <summary>
    /// This class contains a summary of the data that changed
    /// in the Client and Server during Client/Server-Synchronization.
    /// </summary>
    public class SynchronizationSummary
    {
        /// <summary>
        /// FromHere lists hold changes made on this client, FromRemote lists those coming from the
        /// server; the fields are public, so callers may fill or replace them directly.
        /// </summary>
        public List<ItemSummary> AddedFromHere = new List<ItemSummary>();
        public List<ItemSummary> ChangedFromHere = new List<ItemSummary>();
        public List<ItemSummary> DeletedFromHere = new List<ItemSummary>();
        public List<ItemSummary> AddedFromRemote = new List<ItemSummary>();
        public List<ItemSummary> ChangedFromRemote = new List<ItemSummary>();
        public List<ItemSummary> DeletedFromRemote = new List<ItemSummary>();


        /// <summary>
        /// Resets all tracking collections to empty
        /// </summary>
        public void Reset()
        {
            // New lists are assigned rather than the old ones cleared, so a list a caller obtained
            // earlier from a field keeps its old entries.
            AddedFromHere = new List<ItemSummary>();
            ChangedFromHere = new List<ItemSummary>();
            DeletedFromHere = new List<ItemSummary>();
            AddedFromRemote = new List<ItemSummary>();
            ChangedFromRemote = new List<ItemSummary>();
            DeletedFromRemote = new List<ItemSummary>();
        }

        /// <summary>
        /// Adds the content of the specified summary to this one
        /// </summary>
        /// <param name="synchronizationSummary"></param>
        public void Add(SynchronizationSummary synchronizationSummary)
        {
            // A null summary is ignored; otherwise the other summary's ItemSummary references are
            // appended, not copied, so both summaries then share the same objects and the source
            // keeps its entries.
            if (synchronizationSummary == null)
                return;

            foreach (ItemSummary itemSum in synchronizationSummary.AddedFromHere)
                AddedFromHere.Add(itemSum);

            foreach (ItemSummary itemSum in synchronizationSummary.ChangedFromHere)
                ChangedFromHere.Add(itemSum);

            foreach (ItemSummary itemSum in synchronizationSummary.DeletedFromHere)
                DeletedFromHere.Add(itemSum);

            foreach (ItemSummary itemSum in synchronizationSummary.AddedFromRemote)
                AddedFromRemote.Add(itemSum);

            foreach (ItemSummary itemSum in synchronizationSummary.ChangedFromRemote)
                ChangedFromRemote.Add(itemSum);

            foreach (ItemSummary itemSum in synchronizationSummary.DeletedFromRemote)
                DeletedFromRemote.Add(itemSum);      

        }

        /// <summary>
        /// Returns a new list, so changing the result leaves AddedFromRemote untouched; the same
        /// holds for the two methods below.
        /// </summary>
        public List<ItemSummary> AddedFromRemoteForMe()
        {
            List<ItemSummary> ret = new List<ItemSummary>();

            foreach (ItemSummary itemSummary in AddedFromRemote)
                if (itemSummary.ForActingUser)
                    ret.Add(itemSummary);

            return ret;
        }

        public List<ItemSummary> ChangedFromRemoteForMe()
        {
            List<ItemSummary> ret = new List<ItemSummary>();

            foreach (ItemSummary itemSummary in ChangedFromRemote)
                if (itemSummary.ForActingUser)
                    ret.Add(itemSummary);

            return ret;
        }

        public List<ItemSummary> DeletedFromRemoteForMe()
        {
            List<ItemSummary> ret = new List<ItemSummary>();

            foreach (ItemSummary itemSummary in DeletedFromRemote)
                if (itemSummary.ForActingUser)
                    ret.Add(itemSummary);

            return ret;
        }

        /// <summary>
        /// Returns a text that can be displayed in the GUI
        /// </summary>
        public string GetSummaryTextActingUser()
        {
            try
            {
                string text = "";

                int cntAdded = 0;
                string strAdded = "";
                // Each of the three loops counts the acting user's entries in one remote list and
                // builds one "- Name" line per entry.
                foreach (ItemSummary itemSummary in AddedFromRemote)
                {
                    if (itemSummary.ForActingUser)
                    {
                        cntAdded++;
                        strAdded += "- " + itemSummary.NameString + "\n";
                    }
                }

                int cntUpdated = 0;
                string strUpdated = "";
                foreach (ItemSummary itemSummary in ChangedFromRemote)
                {
                    if (itemSummary.ForActingUser)
                    {
                        cntUpdated++;
                        strUpdated += "- " + itemSummary.NameString + "\n";
                    }
                }

                int cntDeleted = 0;
                string strDeleted = "";
                foreach (ItemSummary itemSummary in DeletedFromRemote)
                {
                    if (itemSummary.ForActingUser)
                    {
                        cntDeleted++;
                        strDeleted += "- " + itemSummary.NameString + "\n";
                    }
                }


                // count is how many of the three groups have any entry; names are listed under a
                // group only when it is the single non-empty one.
                int count = 0;
                if (cntAdded > 0)
                    count++;
                if (cntUpdated > 0)
                    count++;
                if (cntDeleted > 0)
                    count++;


                // With 2 added, none changed and 1 deleted, count is 2 and the text is "2 " plus
                // SUMINFO_ADD and a line break, then "1 " plus SUMINFO_DEL1 and a line break; with
                // only one deleted item named X it is "1 " plus SUMINFO_DEL1 followed by ":\n-
                // X\n".
                if (strAdded != "")
                {
                    // A count of exactly 1 picks the singular resource string, any other count the
                    // plural one.
                    text += cntAdded + " " + ((cntAdded == 1) ? Strings.SUMINFO_ADD1 : Strings.SUMINFO_ADD);
                    if (count == 1)
                    {
                        text += ":\n" + strAdded;
                    }
                    else
                        text += "\n";

                }

                if (strUpdated != "")
                {
                    // Adds a line break when the text so far does not end with one, so each group
                    // starts on its own line.
                    if ((text != "") && (!text.EndsWith("\n")))
                        text += "\n";

                    text += cntUpdated + " " + ((cntUpdated == 1) ? Strings.SUMINFO_CHANGE1 : Strings.SUMINFO_CHANGE);
                    if (count == 1)
                    {
                        text += ":\n" + strUpdated;
                    }
                    else
                        text += "\n";
                   

                }

                if (strDeleted != "")
                {
                    if ((text != "") && (!text.EndsWith("\n")))
                        text += "\n";

                    text += cntDeleted + " " + ((cntDeleted == 1) ? Strings.SUMINFO_DEL1 : Strings.SUMINFO_DEL);
                    if (count == 1)
                    {
                        text += ":\n" + strDeleted;
                    }
                    else
                        text += "\n";
                   
                }

                // When no remote list holds an entry for the acting user, the SUMINFO_NULL text is
                // returned.
                if (text == "")
                    text = Strings.SUMINFO_NULL;

                return text;
            }
			catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString(), Tracer.MessageTypes.Error);
				// Any exception is logged and a fixed English text is returned instead of a
				// summary.
				return "Error - No Info";
			}
        }

        /// <summary>
        /// Returns a text that can be displayed in the GUI
        /// </summary>
        public override string ToString()
        {
            // Counts every entry in all six lists whatever its ForActingUser value, unlike the
            // methods above.
            string ret = "Synchronization statistics:\r\n\r\n";

            ret += "Items added from this pc: " + AddedFromHere.Count + "\r\n";
            ret += "Items changed from this pc: " + ChangedFromHere.Count + "\r\n";
            ret += "Items deleted from this pc: " + DeletedFromHere.Count + "\r\n\r\n";

            ret += "Items added from server: " + AddedFromRemote.Count + "\r\n";
            ret += "Items changed from server: " + ChangedFromRemote.Count + "\r\n";
            ret += "Items deleted from server: " + DeletedFromRemote.Count + "\r\n";


            return ret;
        }

        /// <summary>
        /// Create a DevX superToolTip from this summary
        /// </summary>
        public SuperToolTip CreateSuperTip(int maxItemsPerGroup)
        {
            // The tooltip is created before the try, so after an exception it is still returned
            // with the items added before the failure.
            SuperToolTip ret = new SuperToolTip();
            try
            {
                App app = App.Instance;
                app.GetActingUser();

                // Groups appear in the order deleted, updated, added; each loop adds a bold header
                // before its first acting-user entry, so a group with no such entry adds nothing
                // at all.
                bool first = true;
                int cnt = 0;
                foreach (ItemSummary item in DeletedFromRemote)
                {
                    if (item.ForActingUser)
                    {
                        if (first)
                        {
                            ToolTipItem ttItem1 = new ToolTipItem();
                            ttItem1.Text = Strings.ITEMS_DELETED;
                            // The header reuses the item's default font, switched to bold style.
                            ttItem1.Font = new System.Drawing.Font(ttItem1.Font, System.Drawing.FontStyle.Bold);
                            ret.Items.Add(ttItem1);
                            first = false;
                        }

                        ToolTipItem ttItem = new ToolTipItem();

                        // At most maxItemsPerGroup names are shown, then one "..." item ends the
                        // group: with 2 allowed and three entries the group is header, A, B,
                        // "..."; with exactly two entries no "..." appears, and with 0 allowed
                        // only the header and "...".
                        if (cnt < maxItemsPerGroup)
                        {
                            ttItem.Text = item.Name;

                            // Deleted entries get the delete variant of their type's icon; an
                            // unrecognised or null Type leaves the item without an image.
                            if (item.Type == typeof(FolderApptItem))
                            {
                                ttItem.Image = Resources.Images.clockdel_16;
                            }
                            else if (item.Type == typeof(FolderTaskItem))
                            {
                                ttItem.Image = Resources.Images.docdel_16;
                            }
                            else if (item.Type == typeof(FolderNoteItem))
                            {
                                ttItem.Image = Resources.Images.notepaddel_16;
                            }
                            else if (item.Type == typeof(FolderContactItem))
                            {
                                ttItem.Image = Resources.Images.admindel_16;
                            }
                            ret.Items.Add(ttItem);
                            cnt++;
                        }
                        else
                        {
                            ttItem.Text = "...";
                            ret.Items.Add(ttItem);
                            break;
                        }
                    }
                }

                first = true;
                cnt = 0;
                foreach (ItemSummary item in ChangedFromRemote)
                {
                    if (item.ForActingUser)
                    {
                        if (first)
                        {
                            ToolTipItem ttItem1 = new ToolTipItem();
                            ttItem1.Text = Strings.ITEMS_UPDATED;
                            ttItem1.Font = new System.Drawing.Font(ttItem1.Font, System.Drawing.FontStyle.Bold);
                            ret.Items.Add(ttItem1);
                            first = false;
                        }

                        ToolTipItem ttItem = new ToolTipItem();

                        if (cnt < maxItemsPerGroup)
                        {
                            ttItem.Text = item.Name;

                            // Updated entries use the same plain icons as ItemSummary.TypeIcon.
                            if (item.Type == typeof(FolderApptItem))
                            {
                                ttItem.Image = Resources.Images.CLOCK_16;
                            }
                            else if (item.Type == typeof(FolderTaskItem))
                            {
                                ttItem.Image = Resources.Images.DOCUMENT_16;
                            }
                            else if (item.Type == typeof(FolderNoteItem))
                            {
                                ttItem.Image = Resources.Images.NOTEPAD_16;
                            }
                            else if (item.Type == typeof(FolderContactItem))
                            {
                                ttItem.Image = Resources.Images.ADMINISTRATOR_16;
                            }
                            ret.Items.Add(ttItem);
                            cnt++;
                        }
                        else
                        {
                            ttItem.Text = "...";
                            ret.Items.Add(ttItem);
                            break;
                        }
                    }
                }

                first = true;
                cnt = 0;
                foreach (ItemSummary item in AddedFromRemote)
                {
                    if (item.ForActingUser)
                    {
                        if (first)
                        {
                            ToolTipItem ttItem1 = new ToolTipItem();
                            ttItem1.Text = Strings.ITEMS_ADDED;
                            ttItem1.Font = new System.Drawing.Font(ttItem1.Font, System.Drawing.FontStyle.Bold);
                            ret.Items.Add(ttItem1);
                            first = false;
                        }

                        ToolTipItem ttItem = new ToolTipItem();

                        if (cnt < maxItemsPerGroup)
                        {
                            ttItem.Text = item.Name;

                            // Added entries use the add variants of the icons.
                            if (item.Type == typeof(FolderApptItem))
                            {
                                ttItem.Image = Resources.Images.clockadd_16;
                            }
                            else if (item.Type == typeof(FolderTaskItem))
                            {
                                ttItem.Image = Resources.Images.docadd_16;
                            }
                            else if (item.Type == typeof(FolderNoteItem))
                            {
                                ttItem.Image = Resources.Images.notepadadd_16;
                            }
                            else if (item.Type == typeof(FolderContactItem))
                            {
                                ttItem.Image = Resources.Images.adminadd_16;
                            }
                            ret.Items.Add(ttItem);
                            cnt++;
                        }
                        else
                        {
                            ttItem.Text = "...";
                            ret.Items.Add(ttItem);
                            break;
                        }
                    }
                }



            }
			catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString(), Tracer.MessageTypes.Error);
			}
            return ret;
        }

        /// <summary>
        /// These two values take no part in Reset, Add or any text or tooltip output, so Reset
        /// leaves them as they are.
        /// </summary>
        private string tablename;
        private DateTime lastRowCount;

        public string Tablename
        {
            get
            {
                return tablename;
            }
            set
            {
                tablename = value;
            }
        }

        public DateTime LastRowCount
        {
            get
            {
                return lastRowCount;
            }
            set
            {
                lastRowCount = value;
            }
        }
    }
}
