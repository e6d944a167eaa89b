/*
 * Pairs one SQL schema statement with the version number the updaters compare against DDL_VERSION
 * to decide whether it still runs.
 */
using System;

namespace DAL
{
    public class UpdateStatement
    {

        #region Eigenschaften

        public int Version { get; set; }

        public string SQL { get; set; }

        #endregion

        #region Konstruktoren

        public UpdateStatement(int version, string sql)
        {
            this.Version = version;
            this.SQL = sql;
        }

        #endregion

    }
}
