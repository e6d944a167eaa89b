namespace ServerAdmin
{
    public partial class MainView
    {
        /// <summary>
        /// A folder in the undelete destination combo: its OID and the name shown.
        /// </summary>
        public class UndeleteDestination
        {
            public string OID;
            private string name;

            public UndeleteDestination(string oid, string name)
            {
                this.OID = oid;
                this.name = name;
            }

            public override string ToString()
            {
                return name;
            }
        }
    }
}
