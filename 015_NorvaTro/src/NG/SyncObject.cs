using System;
using System.Data;
using System.Runtime.CompilerServices;

// The NG model is built once, here; 019_SyncService's SyncAppts uses it through a project reference.
[assembly: InternalsVisibleTo("SyncService")]

namespace NorvaTro.NG
{
    /// <summary>
    /// One sync pair: the stored sync result (LID, RID, HASHVAL) with the device's appointment
    /// (IOSAppt, hashed into RHASH) and the Gartarel appointment (GartarelAppt, hashed into LHASH).
    /// An empty string stands for "not known" in every id and hash.
    /// </summary>
    public class SyncObject
    {
        public string RID = "";
        public string LID = "";
        public string RHASH = "";
        public string LHASH = "";
        public string HASHVAL = "";
        public string RHOST = "";

        /// <summary>
        /// The SYNCRES row this pair was read from; null for a pair seen for the first time.
        /// </summary>
        public DataRow ResRow;

        public IOSAppointment IOSAppt;
        public GartarelAppointment GartarelAppt;

        public static SyncObject FromDataRow(DataRow row)
        {
            SyncObject obj = new SyncObject();
            obj.RID = row["RID"] + "";
            obj.LID = row["LID"] + "";
            obj.HASHVAL = row["HASHVAL"] + "";
            obj.RHOST = row["RHOST"] + "";
            obj.ResRow = row;
            return obj;
        }

        /// <summary>
        /// What the device has to do: "new" for a Gartarel item it never got, "delete" when the
        /// Gartarel item is gone, "update" when Gartarel changed since the last sync (Gartarel wins
        /// when both sides changed); "" for nothing.
        /// </summary>
        public string GetRemoteAction()
        {
            if (LID != "" && RID == "" && HASHVAL == "")
                return "new";
            if (RID != "" && LID != "")
            {
                if (LHASH == "")
                    return "delete";
                if (LHASH != HASHVAL && RHASH != "")
                    return "update";
            }
            return "";
        }

        /// <summary>
        /// What Gartarel has to do: "new" for a device item never seen, "delete" when the device no
        /// longer has it, "update" when only the device changed it; "" for nothing.
        /// </summary>
        public string GetLocalAction()
        {
            if (RID != "" && LID == "" && HASHVAL == "")
                return "new";
            if (RID != "" && LID != "")
            {
                if (RHASH == "")
                    return "delete";
                if (RHASH != HASHVAL && LHASH == HASHVAL)
                    return "update";
            }
            return "";
        }

        /// <summary>
        /// Takes the device's values over into the Gartarel appointment.
        /// </summary>
        public void AcceptIOSValues()
        {
            if (GartarelAppt == null)
                GartarelAppt = new GartarelAppointment();
            GartarelAppt.FillFromIOS(IOSAppt);
        }

        /// <summary>
        /// Takes the Gartarel values over into the device's appointment.
        /// </summary>
        public void AcceptGartarelValues()
        {
            if (IOSAppt == null)
                IOSAppt = new IOSAppointment();
            IOSAppt.FillFromGartarel(GartarelAppt);
        }
    }
}
