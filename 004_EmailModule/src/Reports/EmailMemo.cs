using System.Drawing;
using DevExpress.XtraReports.UI;
using EmailModule.EmailDB.BLL;

namespace EmailModule.Reports
{
    /// <summary>
    /// Print memo of mails: one block per Rebex MailMessage of the DataSource with sender,
    /// recipients, date, subject and text.
    /// </summary>
    public class EmailMemo : XtraReport
    {
        /// <summary>
        /// The account the printed mails belong to.
        /// </summary>
        public MailAccount Account { get; set; }

        public EmailMemo()
        {
            DetailBand detail = new DetailBand();
            int top = 0;
            foreach (string member in new string[] { "From", "To", "CC", "Date", "Subject" })
            {
                XRLabel label = new XRLabel();
                label.Text = member;
                label.Location = new Point(0, top);
                label.Size = new Size(100, 20);
                XRLabel value = new XRLabel();
                value.Location = new Point(100, top);
                value.Size = new Size(550, 20);
                value.DataBindings.Add("Text", null, member);
                detail.Controls.Add(label);
                detail.Controls.Add(value);
                top += 20;
            }
            XRLabel body = new XRLabel();
            body.Multiline = true;
            body.Location = new Point(0, top + 10);
            body.Size = new Size(650, 400);
            body.DataBindings.Add("Text", null, "BodyText");
            detail.Controls.Add(body);
            Bands.Add(detail);
        }
    }
}
