/*
 * Holds one key/value pair read from a DataRow for display in a list: the key column must hold a
 * string, since it is cast directly, and ToString returns that key.
 */
using System.Data;

namespace EmailModule.EmailDB.BLL
{
    class ComboObjectRules
    {
        object value;
        string key;
        public ComboObjectRules(DataRow row, string keymember, string valuemember)
        {
            key = (string)row[keymember];
            value = row[valuemember];
        }
        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }
        public string Key
        {
            get { return key; }
            set { key = value; }
        }
        public override string ToString()
        {
            return key;
        }
    }
}
