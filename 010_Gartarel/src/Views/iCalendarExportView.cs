/*
 * Exports every appointment in the scheduler storage passed to the constructor as an iCalendar
 * file. As soon as the form is shown, it asks for a target path with a save dialog. It then writes
 * the file and closes itself, whether the dialog was confirmed or cancelled.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.iCalendar;

namespace Gartarel.Views
{
    /// <summary>
    /// Writes the appointments of the calendar's storage to an iCalendar (.ics) file.
    /// </summary>
    public class iCalendarExportView : XtraForm
    {
        private readonly SchedulerStorage storage;

        public iCalendarExportView(SchedulerStorage storage)
        {
            this.storage = storage;
            Text = "iCalendar Export";
            Shown += iCalendarExportView_Shown;
        }

        private void iCalendarExportView_Shown(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "iCalendar (*.ics)|*.ics";
                dialog.FileName = "appointments.ics";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Only runs when the user confirmed the dialog, and the whole storage is
                    // written to the chosen path.
                    new iCalendarExporter(storage).Export(dialog.FileName);
                }
            }
            // Reached on both OK and Cancel, so the form never stays open after the dialog.
            Close();
        }
    }
}
