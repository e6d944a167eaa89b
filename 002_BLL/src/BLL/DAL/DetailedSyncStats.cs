/*
 * Keeps, for one table, six lists of ItemSummary entries split by side (here or remote) and by
 * kind (added, changed, deleted), and turns the three remote lists into summary text for the user.
 * The constructor only stores the table name, and the lists start empty from their field
 * initializers. Reset swaps all six lists for new empty ones. Both summary methods read only the
 * FromRemote lists and join localized phrases from Strings, and their bodies are the same, so they
 * return the same text for the same lists.
 */
using System;
using System.Collections.Generic;
using BLL.SyncClient;
using BLL.Resources;

namespace BLL.DAL
{
    public class DetailedSyncStats
    {
        /// <summary>
        /// Reset assigns new lists instead of clearing the old ones, so a caller still holding a
        /// reference to an old list keeps its items.
        /// </summary>
        public void Reset()
        {
            AddedFromHere = new List<ItemSummary>();
            ChangedFromHere = new List<ItemSummary>();
            DeletedFromHere = new List<ItemSummary>();
            AddedFromRemote = new List<ItemSummary>();
            ChangedFromRemote = new List<ItemSummary>();
            DeletedFromRemote = new List<ItemSummary>();
        }

        /// <summary>
        /// These are public fields that callers fill directly, and Reset replaces the list
        /// instances behind them.
        /// </summary>
        public List<ItemSummary> AddedFromHere = new List<ItemSummary>();
        public List<ItemSummary> ChangedFromHere = new List<ItemSummary>();
        public List<ItemSummary> DeletedFromHere = new List<ItemSummary>();
        public List<ItemSummary> AddedFromRemote = new List<ItemSummary>();
        public List<ItemSummary> ChangedFromRemote = new List<ItemSummary>();
        public List<ItemSummary> DeletedFromRemote = new List<ItemSummary>();

        private string tablename;
        public DetailedSyncStats(string _tablename)
        {
            this.tablename = _tablename;
        }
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

        /// <summary>
        /// This value is only stored and returned, and no logic in this class reads it.
        /// </summary>
        private DateTime lastRowCount;
        public DateTime LastRowCount
        {
            get { return lastRowCount; }
            set { lastRowCount = value; }
        }

        /// <summary>
        /// Writes one count line per kind of remote change that has at least one item, in the order
        /// add, change, delete, and uses the singular string when a count is 1. For example, 2 adds
        /// and 1 delete give "2 " + SUMINFO_ADD + "\n1 " + SUMINFO_DEL1 + "\n".
        /// </summary>
        public string GetSummaryTextActingUser()
        {
            string txt = "";

            int addCountOthr = 0;
            string countAddOthr = "";
            // Each item adds a "- name" line. The bullet string is therefore empty exactly when
            // its list is empty, which is why the later checks against "" match count > 0.
            foreach (ItemSummary its in AddedFromRemote)
            {
                addCountOthr++;
                countAddOthr += "- " + its.NameString + "\n";
            }

            int chgCountOthr = 0;
            string countChgOthr = "";
            foreach (ItemSummary its in ChangedFromRemote)
            {
                chgCountOthr++;
                countChgOthr += "- " + its.NameString + "\n";
            }

            int delCountOthr = 0;
            string countDelOthr = "";
            foreach (ItemSummary its in DeletedFromRemote)
            {
                delCountOthr++;
                countDelOthr += "- " + its.NameString + "\n";
            }

            // Number of kinds of changes; the items are listed only if there is a single kind
            int position = 0;
            if (addCountOthr > 0)
                position++;
            if (chgCountOthr > 0)
                position++;
            if (delCountOthr > 0)
                position++;

            // With only this kind present (position 1), the header ends in ":\n" followed by the
            // bullets. For example, one added item X gives "1 " + SUMINFO_ADD1 + ":\n- X\n". With
            // two or three kinds, only the count lines are written.
            if (countAddOthr != "")
            {
                txt +=
                    addCountOthr + " " +
                    (addCountOthr == 1 ? Strings.SUMINFO_ADD1 : Strings.SUMINFO_ADD);
                if (position == 1)
                    txt += ":\n" + countAddOthr;
  
                else
                    txt += "\n";
            }
            // The changed block follows the same pattern as the added block, and the newline check
            // keeps each block on its own line.
            if (countChgOthr != "")
            {
                if (txt != "" && !txt.EndsWith("\n"))
                    txt += "\n";
                txt +=
                    chgCountOthr + " " + (chgCountOthr == 1 ? Strings.SUMINFO_CHANGE1 : Strings.SUMINFO_CHANGE);
                if (position == 1)
                    txt += ":\n" + countChgOthr;
                else
                    txt += "\n";
            }
            // The deleted block is handled the same way and is always last in the text.
            if (countDelOthr != "")
            {
                if (txt != "" && !txt.EndsWith("\n"))
                    txt += "\n";
                txt +=
                    delCountOthr + " " + (delCountOthr == 1 ? Strings.SUMINFO_DEL1 : Strings.SUMINFO_DEL);
                if (position == 1)
                    txt += ":\n" + countDelOthr;
                else
                    txt += "\n";
            }

            // Falls back to SUMINFO_NULL only when all three remote lists are empty.
            if (txt == "")
                txt = Strings.SUMINFO_NULL;

            return txt;
        }

        /// <summary>
        /// Builds the same text as GetSummaryTextActingUser, with identical counting, ordering,
        /// singular/plural choice and single-kind listing rules. It also ignores the FromHere
        /// lists.
        /// </summary>
        public string GetCompleteSummaryTextActingUser()
        {
            string txt = "";


            int addCountOthr = 0;
            string countAddOthr = "";
            foreach (ItemSummary its in AddedFromRemote)
            {
                addCountOthr++;
                countAddOthr += "- " + its.NameString + "\n";
            }

            int chgCountOthr = 0;
            string countChgOthr = "";
            foreach (ItemSummary its in ChangedFromRemote)
            {
                chgCountOthr++;
                countChgOthr += "- " + its.NameString + "\n";
            }

            int delCountOthr = 0;
            string countDelOthr = "";
            foreach (ItemSummary its in DeletedFromRemote)
            {
                delCountOthr++;
                countDelOthr += "- " + its.NameString + "\n";
            }


            // Number of kinds of changes; the items are listed only if there is a single kind
            int position = 0;
            // Counts how many of the three kinds are present. Only a result of exactly 1 triggers
            // the per-item listing below.
            if (addCountOthr > 0)
                position++;
            if (chgCountOthr > 0)
                position++;
            if (delCountOthr > 0)
                position++;

            if (countAddOthr != "")
            {
                txt +=
                    addCountOthr + " " +
                    (addCountOthr == 1 ? Strings.SUMINFO_ADD1 : Strings.SUMINFO_ADD);
                if (position == 1)
                    txt += ":\n" + countAddOthr;
  
                else
                    txt += "\n";
            }
            if (countChgOthr != "")
            {
                if (txt != "" && !txt.EndsWith("\n"))
                    txt += "\n";
                txt +=
                    chgCountOthr + " " + (chgCountOthr == 1 ? Strings.SUMINFO_CHANGE1 : Strings.SUMINFO_CHANGE);
                if (position == 1)
                    txt += ":\n" + countChgOthr;
                else
                    txt += "\n";
            }
            if (countDelOthr != "")
            {
                if (txt != "" && !txt.EndsWith("\n"))
                    txt += "\n";
                txt +=
                    delCountOthr + " " + (delCountOthr == 1 ? Strings.SUMINFO_DEL1 : Strings.SUMINFO_DEL);
                if (position == 1)
                    txt += ":\n" + countDelOthr;
                else
                    txt += "\n";
            }

            // An empty result means there were no remote changes, so the text falls back to
            // SUMINFO_NULL.
            if (txt == "")
                txt = Strings.SUMINFO_NULL;

            return txt;
        }

    }
}
