using System.Data;
using System.Web;

namespace NorvaTro.Classes
{
    /// <summary>
    /// Mirrors one row of the sync tracking table: which device and folder hold an item, its last
    /// known hash, and whether the device has confirmed it.
    /// </summary>
    public class SyncHelper
    {
        private bool Confirmed = false;
        public int Id = -1;
        public string TransactionId = "";
        public string LocalId = ""; // the ID of the appointment on the iGartarel device

        public string LastHash = ""; // the last hash of the remote item on the iGartarel device

        public string DeviceId = ""; // UUID of th device

        private string RemoteType = "iGartarel"; // we are an iGartarel, not an daltania

        public string FolderId = ""; // Folder of the remote device

        public SyncHelper(string id, string localhash, string deviceid)
        {
            LocalId = id;
            LastHash = localhash;
            DeviceId = deviceid;
        }
        /// <summary>
        /// Constructor. Takes this class from a DataRow
        /// </summary>
        /// <param name="r">A remote print data row</param>
        public SyncHelper(DataRow r)
        {
            Id = (int)r["RESID"];
            TransactionId = "" + r["RID"] + "";
            LocalId = "" + r["LID"] + "";
            LastHash = "" + r["HASHVAL"] + "";
            // CONFIRMED is read as a short; only 1 counts as confirmed, any other value as
            // unconfirmed.
            Confirmed = ((short)r["CONFIRMED"]) == 1 ? true : false;
            DeviceId = "" + r["RHOST"] + "";
            FolderId = "" + r["FOLDEROID"] + "";
        }

        public void Apply(ref DataRow r)
        {
            r["RID"] = TransactionId;
            r["LID"] = LocalId;
            r["HASHVAL"] = LastHash;
            // Written back as the text "1" or "0", so the column has to accept a string that
            // converts to its type.
            r["CONFIRMED"] = Confirmed ? "1" : "0";
            r["RHOST"] = DeviceId;
            r["FOLDEROID"] = FolderId;
            // Every row written from here is stamped with this fixed remote type, whatever the row
            // held before.
            r["RTYPE"] = RemoteType;
        }

        public void Confirm()
        {
            Confirmed = true;
        }

        public void Disconfirm()
        {
            Confirmed = false;
        }
    }
}
