using System.Collections.Generic;
using FirebirdSql.Data.FirebirdClient;

namespace EmailModule.EmailDB.DAL
{
    /// <summary>
    /// What the views' search box searches: the search text and the fields it is looked for in
    /// (sender, receiver, subject, body).
    /// </summary>
    public class SearchOptions
    {
        public bool Sender { get; private set; }
        public bool Receiver { get; private set; }
        public bool Subject { get; private set; }
        public bool Body { get; private set; }
        public string SearchString { get; private set; }

        public SearchOptions(bool sender, bool receiver, bool subject, bool body, string searchString)
        {
            Sender = sender;
            Receiver = receiver;
            Subject = subject;
            Body = body;
            SearchString = searchString;
        }

        /// <summary>
        /// The search as an SQL fragment (" AND (...)", or empty when there is nothing to search)
        /// with its parameters. The body is searched in the stored preview text. With no field
        /// ticked (as the views start) the text is looked for in all of them.
        /// </summary>
        public SearchHandling GetSearchHandling()
        {
            SearchHandling sh = new SearchHandling();
            if (string.IsNullOrEmpty(SearchString))
                return sh;

            bool all = !(Sender || Receiver || Subject || Body);
            List<string> terms = new List<string>();
            if (Sender || all) terms.Add("UPPER(EMAIL.FROMADDRESS) CONTAINING UPPER(@searchtext)");
            if (Receiver || all) terms.Add("UPPER(EMAIL.TOADDRESS) CONTAINING UPPER(@searchtext)");
            if (Subject || all) terms.Add("UPPER(EMAIL.SUBJECT) CONTAINING UPPER(@searchtext)");
            if (Body || all) terms.Add("UPPER(EMAIL.PREVIEW) CONTAINING UPPER(@searchtext)");

            sh.Sql = " AND (" + string.Join(" OR ", terms.ToArray()) + ")";
            sh.Parameters = new FbParameter[] { new FbParameter("@searchtext", SearchString) };
            return sh;
        }
    }

    /// <summary>
    /// A search turned into SQL: the WHERE fragment and the parameters it names.
    /// </summary>
    public class SearchHandling
    {
        public string Sql = string.Empty;
        public FbParameter[] Parameters = new FbParameter[0];
    }
}
