/*
 * Holds one signature row, its id, name and content, and saves itself through DataAccess: Create
 * returns the value of InsertSignature and Update the bool of UpdateSiganture.
 */
using System;
using System.Data;
using EmailModule.EmailDB.Utility;

namespace EmailModule.EmailDB.BLL
{
    /// <summary>
    /// Represents a signature item fetched from datasource
    /// </summary>
    class Signature
    {
        //fields
        private int signatureid;
        private string name;
        private string content;

        public Signature() { }

        /// <summary>
        ///  Create a signature item by a row returned from a query.
        /// </summary>
        /// <param name="row"></param>
        public Signature(DataRow row)
        {
            // SIGNATUREID and NAME are cast without a null check and must be present; only CONTENT
            // may be null, and it becomes String.Empty then.
            signatureid = (int)row["SIGNATUREID"];
            name = (string)row["NAME"];
            if (row["CONTENT"].GetType() == typeof(System.DBNull))
                content = String.Empty;
            else
                content = (string)row["CONTENT"];

        }


        // properties

        public int SignatureId
        {
            get { return signatureid; }
            set { signatureid = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Content
        {
            get { return content; }
            set { content = value; }
        }


        //methods
        internal int Create(DAL.DataAccess dac)
        {
            return dac.InsertSignature(this);
        }
        internal bool Update(DAL.DataAccess dac)
        {
            return dac.UpdateSiganture(this);
        }
    }
}
