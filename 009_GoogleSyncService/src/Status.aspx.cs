/*
 * Reports progress for one session by reading the prozent, text and url Application entries that
 * the service page writes under the same session id. A missing or empty entry falls back to 0, the
 * initializing text or an empty url. The answer is either XML, without the url, or three
 * newline-separated lines. Any error, including a missing sessionid, is written back as its
 * message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace GoogleSyncService
{
    public class Status : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                String sessionid = Request["sessionid"];

                if (String.IsNullOrEmpty(sessionid)) throw new Exception("No sessionID");

                String prozent = "0";
                String text = Resources.Strings.INITIALIZING;
                String url = "";

                if (!String.IsNullOrEmpty(Application[sessionid + "prozent"] + "")) //Werden mit in GSyncService Sync_All gesetzt
                    prozent = Application[sessionid + "prozent"] + "";
                if (!String.IsNullOrEmpty(Application[sessionid + "text"] + ""))
                    text = Application[sessionid + "text"] + "";
                if (!String.IsNullOrEmpty(Application[sessionid + "url"] + ""))
                    url = Application[sessionid + "url"] + "";

                if (Request["xml"] == "1") OutputHelper.WriteStatusXML(Response, prozent, text);
                else OutputHelper.WriteResponse(Response, prozent + "\n" + text + "\n" + url);
            }
            catch (Exception abc) { OutputHelper.WriteResponse(Response, abc.Message); }
        }
    }
}
