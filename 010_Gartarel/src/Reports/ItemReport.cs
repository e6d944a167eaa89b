/*
 * Builds DevExpress report layouts for contacts and tasks. ItemReport makes a title page header
 * and a detail band, and each subclass adds labels bound to members of the current record.
 * AddField places labels left to right by a running offset. Some reports also add labels at fixed
 * positions below the first row. The phone reports swap their contact data source for
 * ContactPhoneRow objects only while CreateDocument runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BLL;
using DevExpress.XtraReports.UI;

namespace Gartarel.Reports
{
    /// <summary>
    /// Layout shared by the contact and task reports: a page header with the title and one
    /// detail band per record whose labels are bound to the record's properties.
    /// </summary>
    public class ItemReport : XtraReport
    {
        protected readonly DetailBand detail = new DetailBand();
        /// <summary>
        /// Running left offset of the next AddField label. It starts at 0, grows by each width and
        /// is never reset, so fields appear in the order they are added.
        /// </summary>
        private int x;

        public ItemReport(string title, int detailHeight)
        {
            PageHeaderBand header = new PageHeaderBand();
            // The 650-wide title matches the full row width that the subclasses lay out.
            XRLabel titleLabel = new XRLabel { Text = title, Font = new Font("Arial", 14f, FontStyle.Bold), Bounds = new Rectangle(0, 0, 650, 30) };
            header.Controls.Add(titleLabel);
            header.Height = 40;
            detail.Height = detailHeight;
            Bands.Add(header);
            Bands.Add(detail);
        }

        /// <summary>Adds a label bound to the record member at the next column of the detail band.</summary>
        protected XRLabel AddField(string member, int width, int height = 20)
        {
            XRLabel label = new XRLabel { Bounds = new Rectangle(x, 0, width, height), Multiline = true, CanGrow = true };
            // The binding has no data source of its own, so member is read from the report's
            // current record. The name must match a property of the records in DataSource.
            label.DataBindings.Add("Text", null, member);
            detail.Controls.Add(label);
            // Widths 220, 200 and 230 place labels at x 0, 220 and 420, ending at 650.
            x += width;
            return label;
        }
    }

    /// <summary>A contact's name, company and phone numbers as one printable row.</summary>
    public class ContactPhoneRow
    {
        public ContactPhoneRow(FolderContactItem contact)
        {
            Fullname = contact.Fullname;
            CompanyName = contact.CompanyName;
            // Each number gets its own line, prefixed with its type name when it has one: type
            // "Home" and number "123" give "Home: 123". The AddField label is multiline and can
            // grow, so it shows every line.
            PhoneNumbers = string.Join("\n", contact.GetPhoneNumbers().Select(n => (n.PhoneNumberType == null ? "" : n.PhoneNumberType.TypeName + ": ") + n.Number));
        }

        public string Fullname { get; private set; }
        public string CompanyName { get; private set; }
        public string PhoneNumbers { get; private set; }
    }

    /// <summary>Base of the phone reports: the contacts are printed through their phone rows.</summary>
    public class ContactPhoneReport : ItemReport
    {
        public ContactPhoneReport(string title) : base(title, 20)
        {
            AddField("Fullname", 220);
            AddField("CompanyName", 200);
            AddField("PhoneNumbers", 230);
        }

        public override void CreateDocument()
        {
            // The caller's value is kept so it can be restored. The Cast requires every element to
            // be a FolderContactItem.
            object contacts = DataSource;
            DataSource = ((IEnumerable)contacts).Cast<FolderContactItem>().Select(c => new ContactPhoneRow(c)).ToList();
            // The finally restores the contacts even when building fails, so the caller's
            // DataSource never stays replaced.
            try { base.CreateDocument(); }
            finally { DataSource = contacts; }
        }
    }

    public class ContactReportPhoneBook : ContactPhoneReport
    {
        public ContactReportPhoneBook() : base("Phone book") { }
    }

    public class ContactReportPhoneNumberList : ContactPhoneReport
    {
        public ContactReportPhoneNumberList() : base("Phone numbers") { }
    }

    public class ContactReportPhoneList : ContactPhoneReport
    {
        public ContactReportPhoneList() : base("Phone list") { }
    }

    public class ContactReportEmailList : ItemReport
    {
        public ContactReportEmailList() : base("E-mail list", 20)
        {
            AddField("Fullname", 220);
            AddField("CompanyName", 200);
            AddField("Email1Address", 230);
        }
    }

    /// <summary>One card per contact: name, company, job, e-mail, addresses.</summary>
    public class ContactReportCards : ItemReport
    {
        public ContactReportCards() : base("Contacts", 60)
        {
            AddField("Fullname", 220, 20).Font = new Font("Arial", 10f, FontStyle.Bold);
            AddField("CompanyName", 200);
            AddField("JobTitle", 230);
            // Placed by hand at y 20, below the first row, without moving the AddField offset.
            XRLabel mail = new XRLabel { Bounds = new Rectangle(0, 20, 650, 20) };
            mail.DataBindings.Add("Text", null, "Email1Address");
            detail.Controls.Add(mail);
        }
    }

    /// <summary>The details of each contact: name, company, job, e-mail, web page, addresses.</summary>
    public class ContactReportDetail : ItemReport
    {
        public ContactReportDetail() : base("Contact", 200)
        {
            AddField("Fullname", 300).Font = new Font("Arial", 12f, FontStyle.Bold);
            AddField("CompanyName", 350);
            string[] members = { "JobTitle", "Department", "Email1Address", "Email2Address", "WebPage", "BusinessAddressStreet", "BusinessAddressCity", "HomeAddressStreet", "HomeAddressCity" };
            for (int i = 0; i < members.Length; i++)
            {
                // Row i starts at 22 + 18·i: the last member (i = 8) spans y 166 to 184, inside
                // the 200-high band.
                XRLabel label = new XRLabel { Bounds = new Rectangle(0, 22 + i * 18, 650, 18) };
                label.DataBindings.Add("Text", null, members[i]);
                detail.Controls.Add(label);
            }
            // The break on the band's last unit starts each contact on a new page.
            detail.Controls.Add(new XRPageBreak { Bounds = new Rectangle(0, 199, 650, 1) });
        }
    }

    /// <summary>One label per contact with the address block that SetShippingLabel built.</summary>
    public class ReportShippingLabel : ItemReport
    {
        public ReportShippingLabel() : base("", 120)
        {
            // Drops the header the base constructor added, so the empty title never prints.
            Bands.Remove(Bands.GetBandByType(typeof(PageHeaderBand)));
            AddField("ShippingLabel", 400, 110);
            // Ends every shipping label with a page break, one label per page.
            detail.Controls.Add(new XRPageBreak { Bounds = new Rectangle(0, 119, 400, 1) });
        }
    }

    /// <summary>The tasks with subject, dates, state and description.</summary>
    public class TaskReportDetail : ItemReport
    {
        public TaskReportDetail() : base("Tasks", 60)
        {
            AddField("Subject", 250).Font = new Font("Arial", 10f, FontStyle.Bold);
            AddField("Start", 100);
            AddField("Deadline", 100);
            AddField("Progress", 60);
            AddField("InstancyName", 140);
            // The first row's widths sum to 650 (250+100+100+60+140); the description spans that
            // full width under it and grows with its text.
            XRLabel description = new XRLabel { Bounds = new Rectangle(0, 20, 650, 40), Multiline = true, CanGrow = true };
            description.DataBindings.Add("Text", null, "Description");
            detail.Controls.Add(description);
        }
    }
}
