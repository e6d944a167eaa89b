using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BLL;
using BLL.Config;
using Gartarel.StandardModules.Agenda.ViewModels;

namespace StandardModules.Agenda
{
    /// <summary>
    /// The appointments of the column's folders from today on, for ShowNextDays days (7 when the
    /// config has none), one row per instance: a recurring appointment gives a row per occurrence.
    /// </summary>
    public class ColumnApptViewModel : ColumnFolderItemViewModel
    {
        private readonly AgendaApptViewConfig apptConfig;

        public ColumnApptViewModel(AgendaApptViewConfig config)
            : base(config, typeof(ApptFolder))
        {
            apptConfig = config;
            ApptInstances = new ObservableCollection<ApptInstanceViewModel>();
        }

        private ObservableCollection<ApptInstanceViewModel> apptInstances;
        public ObservableCollection<ApptInstanceViewModel> ApptInstances
        {
            get { return apptInstances; }
            set { SetProperty(ref apptInstances, value, "ApptInstances"); }
        }

        /// <summary>
        /// Rows in start order; the first row is the list's top, and the first row of each group
        /// (today, tomorrow, later) is a group's top.
        /// </summary>
        protected override void LoadRows(List<string> folderIds)
        {
            DateTime from = DateTime.Today;
            DateTime to = from.AddDays(apptConfig != null && apptConfig.ShowNextDays > 0 ? apptConfig.ShowNextDays : 7);
            List<FolderApptItem> appts = App.Instance.GetAppointments(from, to, folderIds).Distinct().ToList();
            RecurrenceHelper helper = new RecurrenceHelper();
            // Type 0 is a single appointment; series (1) and their changed or deleted
            // occurrences (3, 4) are expanded together.
            IEnumerable<AppointmentInstance> instances = appts.Where(a => a.AppointmentType == 0).Select(a => helper.CreateNonRecurringInstance(a))
                .Concat(helper.CreateApptInstances(appts, from, to));

            ObservableCollection<ApptInstanceViewModel> rows = new ObservableCollection<ApptInstanceViewModel>();
            string groupHeader = null;
            foreach (AppointmentInstance instance in instances.OrderBy(i => i.Start))
            {
                ApptInstanceViewModel row = new ApptInstanceViewModel(this, instance.BaseApptItem);
                row.SeriesInstance = instance.SeriesInstance;
                row.Subject = instance.Subject;
                row.Location = instance.Location;
                row.Description = instance.Description;
                row.Start = instance.Start;
                row.End = instance.End;
                row.IsAllDay = instance.AllDay;
                row.IsPrivate = instance.BaseApptItem.IsPrivate;
                row.IsListTop = rows.Count == 0;
                row.IsGroupTop = row.GroupHeaderText != groupHeader;
                groupHeader = row.GroupHeaderText;
                rows.Add(row);
            }
            ApptInstances = rows;
        }
    }
}
