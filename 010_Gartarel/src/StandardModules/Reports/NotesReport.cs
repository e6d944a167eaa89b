/*
 * Lays out one report entry per note: the bold subject and its last-modified date side by side,
 * then the note text beneath them in a multiline label that grows with long text.
 */
using Gartarel.Reports;

namespace StandardModules.Reports
{
    /// <summary>The selected notes with subject, date and text.</summary>
    public class NotesReport : ItemReport
    {
        public NotesReport() : base("Notes", 60)
        {
            AddField("Subject", 450).Font = new System.Drawing.Font("Arial", 10f, System.Drawing.FontStyle.Bold);
            AddField("LastModified", 200);
            DevExpress.XtraReports.UI.XRLabel text = new DevExpress.XtraReports.UI.XRLabel { Bounds = new System.Drawing.Rectangle(0, 20, 650, 40), Multiline = true, CanGrow = true };
            text.DataBindings.Add("Text", null, "Description");
            detail.Controls.Add(text);
        }
    }
}
