/*
 * Lists the request kinds the service tells apart and the actions a synced item can carry.
 */
using System.Web;
using NorvaTro.NG;

namespace NorvaTro.Classes
{
    public enum RequestType { UNSET, INVALID, ERROR, LOGIN, SYNC, SYNC_CONFIRM, SYNC_CONTACTS, SYNC_CONTACTS_CONFIRM, GET_FOLDERS, GET_USERS, GET_PHONETYPES, GET_PHONES, }
    public enum SyncAction { INVALID, NEW, CHANGE, DELETE }
}
