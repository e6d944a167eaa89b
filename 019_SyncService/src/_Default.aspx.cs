/*
 * Code-behind for an appointment test form with fields for the parameters Service checks, an
 * appointment count, a SCOPEFROM and SCOPETO range and two appointment entries.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SyncService
{
    public class _Default : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox remoteHost;
        protected System.Web.UI.WebControls.TextBox command;
        protected System.Web.UI.WebControls.TextBox apptCount;
        protected System.Web.UI.WebControls.TextBox user;
        protected System.Web.UI.WebControls.TextBox pass;
        protected System.Web.UI.WebControls.TextBox SCOPEFROM;
        protected System.Web.UI.WebControls.TextBox SCOPETO;
        protected System.Web.UI.WebControls.TextBox appt_0;
        protected System.Web.UI.WebControls.TextBox appt_1;
        protected System.Web.UI.WebControls.Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Empty, so clicking Button1 runs no code in this class beyond the postback itself.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
        }
    }
}
