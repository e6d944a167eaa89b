/*
 * Plain data holders: a folder record, a read-only right keyed by id, and a set that bundles
 * arrays of both.
 */
using System;

namespace NorvaTro.Classes.JSON
{
    public class Folder
    {
        public String OID;
        public String NAME;
        public String COLOR;
        public String OWNER;
        public String TYPE;
    }

    public class FolderRight
    {
        public String id;
        public Boolean readOnly;
    }

    public class FolderSet
    {
        public Folder[] folders;
        public FolderRight[] rights;
    }
}
