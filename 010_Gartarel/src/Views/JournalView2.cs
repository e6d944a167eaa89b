/*
 * Lists appointments by walking every readable appointment, latest start first, and keeping those
 * whose contact list matches. Each kept one is wrapped in an Entry whose ToString is the text the
 * list box shows, and a double-click hands the wrapped appointment to MainView.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BLL;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;

namespace Gartarel.Views
{
    /// <summary>
    /// The journal of a contact: the appointments the user may read that the contact takes part
    /// in, newest first (with Guid.Empty: the appointments of any contact). A double-clicked entry
    /// opens in the appointment editor (MainView).
    /// </summary>
    public class JournalView2 : XtraForm
    {
        private readonly MainView mainView;
        private ListBox listBoxAppointments = new ListBox { Name = "listBoxAppointments", Dock = DockStyle.Fill };

        public JournalView2(SchedulerControl schedulerControl, MainView mainView, Guid contactId)
        {
            this.mainView = mainView;
            // Guid.Empty skips the lookup; a contact that is not found also leaves contact null,
            // and the loop then keeps any appointment with contacts.
            FolderContactItem contact = contactId == Guid.Empty ? null : App.Instance.GetContactById(contactId, false);
            Text = contact == null ? "Journal" : "Journal - " + contact.Fullname;
            ClientSize = new Size(460, 320);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(listBoxAppointments);
            listBoxAppointments.DoubleClick += listBoxAppointments_DoubleClick;
            foreach (FolderApptItem appt in App.Instance.GetAppointmentsReadable().OrderByDescending(a => a.Start))
            {
                var contacts = App.Instance.GetContactsForAppointment(appt);
                // The contact list is fetched once per appointment, so the work grows with the
                // number of readable appointments.
                if (contact == null ? contacts.Any() : contacts.Any(c => c.OID == contactId))
                    listBoxAppointments.Items.Add(new Entry(appt));
            }
        }

        private void listBoxAppointments_DoubleClick(object sender, EventArgs e)
        {
            Entry entry = listBoxAppointments.SelectedItem as Entry;
            if (entry != null)
                mainView.OpenViewForFolderItem(entry.Appointment);
        }

        private class Entry
        {
            public Entry(FolderApptItem appointment) { Appointment = appointment; }
            public FolderApptItem Appointment { get; private set; }
            /// <summary>
            /// The list shows the start as a short date and time in the current culture, two
            /// spaces, then the subject.
            /// </summary>
            public override string ToString() { return Appointment.Start.ToString("g") + "  " + Appointment.Subject; }
        }
    }
}
