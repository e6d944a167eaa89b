/*
 * Pairs a Rebex mail message with the id of the folder it belongs to; both values are set once in
 * the constructor and exposed read-only.
 */
using Rebex.Mail;

namespace EmailModule.EmailDB.BLL
{
    public class MailHandlerResult
    {
        private int folderId;
        private MailMessage msg;

        public MailHandlerResult(int _folderId, MailMessage _msg)
        {
            folderId = _folderId;
            msg = _msg;
        }

        public MailMessage Msg
        {
            get
            {
                return msg;
            }
        }

        public int FolderId
        {
            get
            {
                return folderId;
            }
        }
    }
}
