/*
 * Code-behind for a test form whose text boxes match the parameters Service reads (command,
 * remoteHost, user, pass), plus a contact count and two contact entries; both handlers are empty,
 * so this class does no processing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SyncService {
    public class TestContact : System.Web.UI.Page {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox remoteHost;
        protected System.Web.UI.WebControls.TextBox command;
        protected System.Web.UI.WebControls.TextBox contactCount;
        protected System.Web.UI.WebControls.TextBox user;
        protected System.Web.UI.WebControls.TextBox pass;
        protected System.Web.UI.WebControls.TextBox contact_0;
        protected System.Web.UI.WebControls.TextBox contact_1;
        protected System.Web.UI.WebControls.Button Button1;

        protected void Page_Load(object sender, EventArgs e) {
        }

        protected void Button1_Click(object sender, EventArgs e) {
        }
    }
}
