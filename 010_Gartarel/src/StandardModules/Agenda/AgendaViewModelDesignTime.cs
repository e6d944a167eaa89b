/*
 * Design-time subclass that fills the normal column list with sample data: a mail-style column
 * with view settings text, an appointment column with generated entries, and two plain columns.
 * Every Add runs after the base constructor subscribed to the list, so each one raises a
 * ShowNoColumnsHint change notice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Gartarel.StandardModules.Agenda.ViewModels;
using System.Collections.ObjectModel;

namespace StandardModules.Agenda
{
    public class AgendaViewModelDesignTime : AgendaViewModel
    {
        public AgendaViewModelDesignTime()
        {
            ColumnViewModels_Normal.Add(new ColumnViewModel() {ColumnName = "Meine Mails", ShowViewSettingDetails = true, CurrentViewSettingsText = "CVText" });

            var apptList = new ColumnApptViewModel(null) { ColumnName = "Ein paar Termine" };
            apptList.ApptInstances = new System.Collections.ObjectModel.ObservableCollection<ApptInstanceViewModel>();
            var hs = new HashSet<DateTime>();
            // Twelve appointments start three hours apart from now, so i = 0 starts now and i = 11
            // starts 33 hours later.
            for (int i = 0; i < 12; i++)
            {
                var start = DateTime.Now.AddHours(i*3);
                var newItem = new ApptInstanceViewModel(null, null);
                {
                    // Zusatzinformation, ob Top
                    if (!hs.Contains(start))
                    {
                        newItem.IsGroupTop = true;
                        hs.Add(start);
                    }

                    // Daten
                    newItem.Subject = "Ich bin ein Subject"; 
                    newItem.Start = start;
                    // Durations grow by 15 minutes per item: the first has zero length and the
                    // last runs 165 minutes.
                    newItem.End = start.AddMinutes(i*15);
                }
                apptList.ApptInstances.Add(newItem);
            }
            ColumnViewModels_Normal.Add(apptList);

            ColumnViewModels_Normal.Add(new ColumnViewModel() { ColumnName = "Todo, Work" });
            ColumnViewModels_Normal.Add(new ColumnViewModel() { ColumnName = "Todo, More Wörk" });
        }

    }
}
