/*
 * Keeps sync pairs in a plain list, finds a pair by either of its two identifiers, and writes an
 * HTML report that sets the two sides of every pair next to each other. Both lookups scan the list
 * in order and return the first match or null. The report walks the list once and emits one block
 * of rows per entry. It overwrites the target file in a single write at the end, so nothing
 * reaches disk if building the text throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NorvaTro.NG
{
    /// <summary>
    /// Inherits all of List, so entries can be added, removed or repeated freely; nothing here
    /// keeps identifiers unique.
    /// </summary>
    public class SyncObjectCollection : List<SyncObject>
    {
        public SyncObjectCollection() { }

        /// <summary>
        /// Linear scan using string ==, which is ordinal and case-sensitive; a null argument
        /// matches an entry whose RID is null. With duplicate RIDs the earliest entry wins, and no
        /// match returns null, so callers must check the result.
        /// </summary>
        public SyncObject GetByRID(String RID)
        {
            foreach (SyncObject SO in this)
                if (SO.RID == RID)
                    return SO;

            return null;
        }

        /// <summary>
        /// Same scan as GetByRID but over LID; for example, two entries with LID "7" yield the one
        /// added first.
        /// </summary>
        public SyncObject GetByLID(String LID)
        {
            foreach (SyncObject SO in this)
                if (SO.LID == LID)
                    return SO;

            return null;
        }

        /// <summary>
        /// Builds the whole HTML page in one StringBuilder and writes it only at the end; an empty
        /// collection still yields a page holding an empty table.
        /// </summary>
        internal void WriteCompareLog(string fileName, System.Data.XmlWriteMode xmlWriteMode)
        {
            StringBuilder Log = new StringBuilder();
            // The tablehead, odd and even classes match the row templates below; a row built from
            // strRow has no class and takes only the base table and cell rules.
            String style = @"<head>
            <style type=""text/css"">
                body 
                {
	                font-family:Verdana;
	                font-size:small;
                }

                table
                {
	                width: 100%;		
                }

                tr.tablehead
                {
	                background-color:#8AB0FF;
	                font-weight:bold;
                }

                tr.odd
                {
	                background-color:#f8f8f8;
	                text-align: left;
	                vertical-align: top;	
                }

                tr.even
                {
	                background-color:#eeeeee;
	                text-align: left;
	                vertical-align: top;
                }

                td
                {
	                padding:4px;
                }
                </style>
            </head>";
            // The three row templates each have five cells, a label column followed by two cells
            // per side, so every String.Format call on them needs five arguments; fewer would
            // throw FormatException.
            String strHeadRow = "<tr class=\"tablehead\"><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td><td>{4}</td></tr>\n";
            String strRow = "<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td><td>{4}</td></tr>\n";
            String strRowAlt = "<tr class=\"even\"><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td><td>{4}</td></tr>\n";
            // Fills half a row with two cells for one side; it is appended twice between an
            // opening label cell and the closing tr.
            String strItemRow = "<td>{0}</td><td>{1}</td>";

            Log.Append("<html>" + style + "<body><table>\n");
            foreach (SyncObject SO in this)
            {
                // The header repeats for each entry so each block can be read on its own: Gartarel
                // takes columns two and three, IOS columns four and five.
                Log.Append(String.Format(strHeadRow, "", "Gartarel", "", "IOS", ""));

                // Null actions are turned into empty strings so the emptiness check below covers
                // both cases.
                String LA = (SO.GetLocalAction() != null) ? SO.GetLocalAction() : "";
                String RA = (SO.GetRemoteAction() != null) ? SO.GetRemoteAction() : "";
                String strRA = "Actions";
                // The label is bolded when either side has an action; for example, an empty local
                // action with a non-empty remote action still marks the block.
                if (LA != "" || RA != "")
                    strRA = "<b>Actions</b>";
                Log.Append(String.Format(strRowAlt, strRA, LA, "", RA, ""));

                // The local id goes under Gartarel and the remote id under IOS, each in the first
                // cell of its side.
                Log.Append(String.Format(strRowAlt, "ID", SO.LID, "", SO.RID, ""));
                // The single last-hash value has no per-side counterpart, so it sits under
                // Gartarel alone.
                Log.Append(String.Format(strRowAlt, "Last Hash", SO.HASHVAL, "", "", ""));
                Log.Append(String.Format(strRowAlt, "Hashes", SO.LHASH, "", SO.RHASH, ""));

                Log.Append("<tr class=\"odd\"><td>Subject</td>");
                // The Gartarel side prints device value then sync value; the IOS side below prints
                // sync then device, so the two sync values sit in the middle columns next to each
                // other.
                if (SO.GartarelAppt != null)
                    Log.Append(String.Format(strItemRow, SO.GartarelAppt.Subject.GetDeviceValueDebug(), SO.GartarelAppt.Subject.GetSyncValueDebug()));
                else
                    Log.Append(String.Format(strItemRow, "", ""));

                // Each property row pairs a Gartarel member with the IOS member placed in the same
                // row; a null appointment on either side gives two empty cells, so the row still
                // has five cells.
                if (SO.IOSAppt != null)
                    Log.Append(String.Format(strItemRow, SO.IOSAppt.ttl.GetSyncValueDebug(), SO.IOSAppt.ttl.GetDeviceValueDebug()));
                else
                    Log.Append(String.Format(strItemRow, "", ""));
                Log.Append("</tr>");

                Log.Append("<tr class=\"odd\"><td>Start</td>");
                // Either appointment may be null on its own; checking each side separately keeps
                // the other side's values shown.
                if (SO.GartarelAppt != null)
                    Log.Append(String.Format(strItemRow, SO.GartarelAppt.Start.GetDeviceValueDebug(), SO.GartarelAppt.Start.GetSyncValueDebug()));
                else
                    Log.Append(String.Format(strItemRow, "", ""));

                if (SO.IOSAppt != null)
                    Log.Append(String.Format(strItemRow, SO.IOSAppt.sd.GetSyncValueDebug(), SO.IOSAppt.sd.GetDeviceValueDebug()));
                else
                    Log.Append(String.Format(strItemRow, "", ""));
                Log.Append("</tr>");

                Log.Append("<tr class=\"odd\"><td>End</td>");
                if (SO.GartarelAppt != null)
                    Log.Append(String.Format(strItemRow, SO.GartarelAppt.End.GetDeviceValueDebug(), SO.GartarelAppt.End.GetSyncValueDebug()));
                else
                    Log.Append(String.Format(strItemRow, "", ""));

                if (SO.IOSAppt != null)
                    Log.Append(String.Format(strItemRow, SO.IOSAppt.ed.GetSyncValueDebug(), SO.IOSAppt.ed.GetDeviceValueDebug()));
                else
                    Log.Append(String.Format(strItemRow, "", ""));
                Log.Append("</tr>");

                Log.Append("<tr class=\"odd\"><td>Description</td>");
                if (SO.GartarelAppt != null)
                    Log.Append(String.Format(strItemRow, SO.GartarelAppt.Description.GetDeviceValueDebug(), SO.GartarelAppt.Description.GetSyncValueDebug()));
                else
                    Log.Append(String.Format(strItemRow, "", ""));

                if (SO.IOSAppt != null)
                    Log.Append(String.Format(strItemRow, SO.IOSAppt.nts.GetSyncValueDebug(), SO.IOSAppt.nts.GetDeviceValueDebug()));
                else
                    Log.Append(String.Format(strItemRow, "", ""));
                Log.Append("</tr>");

                // The label names the Gartarel property; the IOS member in the same row may have a
                // different name, so rows match by position, not by name.
                Log.Append("<tr class=\"odd\"><td>AppointmentType</td>");
                if (SO.GartarelAppt != null)
                    Log.Append(String.Format(strItemRow, SO.GartarelAppt.AppointmentType.GetDeviceValueDebug(), SO.GartarelAppt.AppointmentType.GetSyncValueDebug()));
                else
                    Log.Append(String.Format(strItemRow, "", ""));

                if (SO.IOSAppt != null)
                    Log.Append(String.Format(strItemRow, SO.IOSAppt.recType.GetSyncValueDebug(), SO.IOSAppt.recType.GetDeviceValueDebug()));
                else
                    Log.Append(String.Format(strItemRow, "", ""));
                Log.Append("</tr>");

                Log.Append("<tr class=\"odd\"><td>AllDay</td>");
                if (SO.GartarelAppt != null)
                    Log.Append(String.Format(strItemRow, SO.GartarelAppt.AllDay.GetDeviceValueDebug(), SO.GartarelAppt.AllDay.GetSyncValueDebug()));
                else
                    Log.Append(String.Format(strItemRow, "", ""));

                if (SO.IOSAppt != null)
                    Log.Append(String.Format(strItemRow, SO.IOSAppt.ad.GetSyncValueDebug(), SO.IOSAppt.ad.GetDeviceValueDebug()));
                else
                    Log.Append(String.Format(strItemRow, "", ""));
                Log.Append("</tr>");

                Log.Append("<tr class=\"odd\"><td>Location</td>");
                if (SO.GartarelAppt != null)
                    Log.Append(String.Format(strItemRow, SO.GartarelAppt.Location.GetDeviceValueDebug(), SO.GartarelAppt.Location.GetSyncValueDebug()));
                else
                    Log.Append(String.Format(strItemRow, "", ""));

                if (SO.IOSAppt != null)
                    Log.Append(String.Format(strItemRow, SO.IOSAppt.loc.GetSyncValueDebug(), SO.IOSAppt.loc.GetDeviceValueDebug()));
                else
                    Log.Append(String.Format(strItemRow, "", ""));
                Log.Append("</tr>");

                Log.Append("<tr class=\"odd\"><td>recPat_Id</td>");
                if (SO.GartarelAppt != null)
                    Log.Append(String.Format(strItemRow, SO.GartarelAppt.recPat_Id.GetDeviceValueDebug(), SO.GartarelAppt.recPat_Id.GetSyncValueDebug()));
                else
                    Log.Append(String.Format(strItemRow, "", ""));

                if (SO.IOSAppt != null)
                    Log.Append(String.Format(strItemRow, SO.IOSAppt.recId.GetSyncValueDebug(), SO.IOSAppt.recId.GetDeviceValueDebug()));
                else
                    Log.Append(String.Format(strItemRow, "", ""));
                Log.Append("</tr>");

                // RecurPattern is the last compared field; a new field needs its own label row
                // with both null checks, placed before the spacer rows.
                Log.Append("<tr class=\"odd\"><td>RecurPattern</td>");
                if (SO.GartarelAppt != null)
                    Log.Append(String.Format(strItemRow, SO.GartarelAppt.RecurPattern.GetDeviceValueDebug(), SO.GartarelAppt.RecurPattern.GetSyncValueDebug()));
                else
                    Log.Append(String.Format(strItemRow, "", ""));

                if (SO.IOSAppt != null)
                    Log.Append(String.Format(strItemRow, SO.IOSAppt.recPat.GetSyncValueDebug(), SO.IOSAppt.recPat.GetDeviceValueDebug()));
                else
                    Log.Append(String.Format(strItemRow, "", ""));
                Log.Append("</tr>");

                // Two blank rows separate this block from the next header; the nbsp gives the
                // label cell content so the row keeps its height.
                Log.Append(String.Format(strRow, "&nbsp;", "", "", "", ""));
                Log.Append(String.Format(strRow, "&nbsp;", "", "", "", ""));
            }

            Log.Append("</table></body></html>\n");

            // Encoding.Unicode writes UTF-16 with a byte-order mark and replaces any file already
            // at fileName; a missing directory or a locked file throws out of this method.
            System.IO.File.WriteAllText(fileName, Log.ToString(), Encoding.Unicode);
        }
    }
}
