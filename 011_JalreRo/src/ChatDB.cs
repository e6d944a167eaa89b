/*
 * Reads and writes chat messages in the INSTANTMESSAGES table of a Firebird database on the local
 * machine. One shared instance, created on first use of Instance, builds its connection string
 * once and keeps it. Every read or insert then opens its own connection and closes it in a finally
 * block, so the connection is released even when the command throws. Database exceptions are not
 * caught here and reach the caller. The read methods return rows sorted by FROMDATE ascending.
 */
using DAL;
using FirebirdSql.Data.FirebirdClient;
using WelsaTec;
using System;
using System.Data;
using System.IO;

namespace JalreRo
{
    public class ChatDB
    {
        private static ChatDB instance;
        private int dbServerPort;

        private string m_strConnectionstr = "";
        /// <summary>
        /// The connection string is built only here, so a port or path change after the first
        /// access to Instance is not seen until the process restarts.
        /// </summary>
        private ChatDB()
        {
            m_strConnectionstr = GetConnectionString();
        }

        public static ChatDB Instance
        {
            get
            {
                // The instance is created on first access and reused by every later caller.
                if (instance == null)
                {
                    instance = new ChatDB();
                }
                return instance;
            }
        }


        public DataTable GetAllMessages()
        {
            FbConnection connection = null;
            DataTable dtResult = new DataTable();
            try
            {
                connection = new FbConnection(m_strConnectionstr);
                connection.Open();

                string strSql = "SELECT * FROM INSTANTMESSAGES ORDER BY FROMDATE ASC";

                FbDataAdapter cmd = new FbDataAdapter(strSql, connection);
                // The adapter fills the table directly. With no stored messages, the result holds
                // the columns but no rows.
                cmd.Fill(dtResult);

                return dtResult;
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
        }

        public DataTable GetMessagesBetweenDates(DateTime startdate, DateTime enddate)
        {
            FbConnection connection = null;
            DataSet dataset = new DataSet();
            // Both bounds are cut to midnight and the whole end day is included. For example, 3 May
            // 14:00 to 5 May 09:00 queries 3 May 00:00 up to but not including 6 May 00:00.
            DateTime dtstart = startdate.Date;
            DateTime dtend = enddate.Date.AddDays(1);

            try
            {
                connection = new FbConnection(m_strConnectionstr);
                connection.Open();
                string strSql = "Select * From InstantMessages WHERE FROMDATE >= @startdate AND FROMDATE < @enddate ORDER BY FROMDATE ASC";

                FbDataAdapter cmd = new FbDataAdapter(strSql, connection);
                cmd.SelectCommand.Parameters.Add("@startdate", dtstart);
                cmd.SelectCommand.Parameters.Add("@enddate", dtend);
                cmd.Fill(dataset);

                // The SELECT yields one result set, so the adapter creates a single table in the
                // data set, and that table is returned.
                return dataset.Tables[0];
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
        }

        public DataTable GetMessagesFromDate(DateTime date)
        {
            FbConnection connection = null;
            DataSet dataset = new DataSet();

            try
            {
                connection = new FbConnection(m_strConnectionstr);
                connection.Open();

                // The day, month and year parts of FROMDATE are each compared with those of the
                // argument, so all messages of that calendar day match whatever time the argument
                // carries.
                string strSql = "Select * From InstantMessages WHERE Extract(DAY from FROMDATE)=@day AND Extract(MONTH from FROMDATE)= @month AND EXTRACT(YEAR from FROMDATE)=@year ORDER BY FROMDATE ASC";

                FbDataAdapter cmd = new FbDataAdapter(strSql, connection);
                cmd.SelectCommand.Parameters.Add("@day", date.Day);
                cmd.SelectCommand.Parameters.Add("@month", date.Month);
                cmd.SelectCommand.Parameters.Add("@year", date.Year);
                cmd.Fill(dataset);

                return dataset.Tables[0];
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
        }


        public void SaveMessageToDB(ChatMessage msg)
        {
            // A null message is ignored without an error and nothing is written.
            if (msg == null)
                return;

            FbConnection connection = null;
            try
            {
                connection = new FbConnection(m_strConnectionstr);
                connection.Open();
                string strInsert = "INSERT INTO INSTANTMESSAGES (FROMDATE, SENDER, TEXTMSG, COLOR, ISPRIVATE, RECEIVER) VALUES (@fromdate, @sender, @textmsg, @color, @isprivate, @receiver);";

                FbCommand CMD = new FbCommand(strInsert, connection);

                CMD.Parameters.Add("@fromdate", msg.date);
                CMD.Parameters.Add("@sender", msg.Sender);
                CMD.Parameters.Add("@textmsg", msg.TextMessage);
                CMD.Parameters.Add("@color", msg.Color);
                // The private flag is derived from the receiver: 1 when a receiver is set, 0 when
                // it is null.
                CMD.Parameters.Add("@isprivate", msg.Receiver != null ? 1 : 0);
                CMD.Parameters.Add("@receiver", msg.Receiver);


                CMD.ExecuteNonQuery();
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
        }


        private string GetConnectionString()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            path = Path.Combine(path, "talbelio", "Gartarel", "9.2", "PIMEROSERVER_" + ("9.2".Replace(".", "") + ".FDB"));
            // The field starts at 0, so the port lookup runs on the first call and its result is
            // kept for later calls.
            if (dbServerPort == 0)
            {
                dbServerPort = DAL.FirebirdServerDataLayer.FindFirebirdPort();
            }
            // The data source is the loopback address, so the Firebird server must run on this
            // machine. Pooling lets the open and close in every method reuse physical connections.
            string s = string.Format("Port={3};User={0};Password={1};Database={2};DataSource=127.0.0.1;ServerType=0;Charset=UTF8;Pooling=true", "SYSDBA", "masterkey", path, dbServerPort);

            return s;
        }
    }
}
