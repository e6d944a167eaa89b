/*
 * Names the database system kinds: a generic one and Firebird.
 */
using DevExpress.Xpo;

namespace BLL.DAL
{
    public enum DBMS_Types {
        Generic,
        Firebird
    }
}
