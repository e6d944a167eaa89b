/*
 * Keeps the agenda's columns in two observable lists, normal and minimized, and reacts when either
 * list changes. When a column is moved within a list, VisibleIndex is renumbered across both
 * lists, normal columns first, and the column configs are written in that order to the user's
 * local config and saved. Adds and removes only refresh ShowNoColumnsHint. The detail-mode
 * properties hold the state for showing a single column or item in detail.
 */
using BLL;
using BLL.Config;
using BLL.Trace;
using EvbeBex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using Gartarel.StandardModules.Agenda.ViewModels;

namespace StandardModules.Agenda
{
    public class AgendaViewModel : ViewModelBase
    {
        private ObservableCollection<ColumnViewModel> columnViewModels_Normal;

        public ObservableCollection<ColumnViewModel> ColumnViewModels_Normal
        {
            get { return columnViewModels_Normal; }
            set 
            { 
                // The handler is attached only when SetProperty returns true and the new list is
                // not null, so a null assignment subscribes nothing.
                if (SetProperty(ref columnViewModels_Normal,  value) && value != null)
                {
                    value.CollectionChanged += value_CollectionChanged;
                }
            }
        }

        private ObservableCollection<ColumnViewModel> columnViewModels_Minimized;
        public ObservableCollection<ColumnViewModel> ColumnViewModels_Minimized
        {
            get { return columnViewModels_Minimized; }
            set
            {
                if (SetProperty(ref columnViewModels_Minimized, value) && value != null)
                {
                    value.CollectionChanged += value_CollectionChanged;
                }
            }
        }
        
        public bool ShowNoColumnsHint
        {
            get
            {
                // Reads both lists, so both must be non-null. For example, 2 normal and 0
                // minimized columns give false, and the hint shows only when both lists are empty.
                return ColumnViewModels_Normal.Count + ColumnViewModels_Minimized.Count == 0;
            }
        }

        /// <summary>
        /// Creating both lists here, through the setters, attaches the change handler and gives
        /// ShowNoColumnsHint two lists to count.
        /// </summary>
        public AgendaViewModel()
        {
            ColumnViewModels_Normal = new ObservableCollection<ColumnViewModel>();
            ColumnViewModels_Minimized = new ObservableCollection<ColumnViewModel>();
        }

        void value_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                // ObservableCollection reports Move only for a reorder inside one collection;
                // taking a column from one list and adding it to the other arrives as Remove and
                // Add, which fall to the else branch.
                if (e.Action == NotifyCollectionChangedAction.Move)
                {
                    // es wurde verschoben
                    // dann: Änderung auf Disk speichern
                    var list= new List<AgendaViewConfig>();
                    // One counter runs through both loops, so the indices continue across lists: 3
                    // normal and 2 minimized columns get 0, 1, 2 and then 3, 4.
                    int counter = 0;
                    foreach (var varNormal in this.ColumnViewModels_Normal)
                    {
                        list.Add(varNormal.Config);
                        // neuer VisibleIndex
                        varNormal.VisibleIndex = counter++;
                    }
                    foreach (var varMin in this.ColumnViewModels_Minimized)
                    {
                        list.Add(varMin.Config);
                        // neuer VisibleIndex
                        varMin.VisibleIndex = counter++;
                    }
                    // The whole AgendaViews list is replaced, so the saved order matches the
                    // on-screen order, normal before minimized.
                    BLL.App.Instance.UserLocalConfig.AgendaViews = list;
                    BLL.App.Instance.UserLocalConfig.SaveAsync();
                }
                else if (e.NewItems != null || e.OldItems != null)
                {
                    // Änderung auf Visualisierungsebene
                    // bisher wird nur abgefragt, ob irgend welche Spalten vorhanden sind
                    this.FirePropertyChanged("ShowNoColumnsHint");
                }
            }
            catch (Exception ex)
            {
                // Any exception is traced as an error and swallowed, so it does not propagate out
                // of the collection's change notification.
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        // Props for Detail Mode
        private bool detailViewMode;
        /// <summary>
        /// Plain notifying properties; SetProperty raises change notice so the bound view can
        /// switch into or out of detail mode.
        /// </summary>
        public bool DetailViewMode
        {
            get { return detailViewMode; }
            set { SetProperty(ref detailViewMode, value); }
        }

        private ColumnViewModel detailColumnViewModel;
        public ColumnViewModel DetailColumnViewModel
        {
            get { return detailColumnViewModel; }
            set { SetProperty(ref detailColumnViewModel, value); }
        }


        private Gartarel.StandardModules.Agenda.ViewModels.DetailItemViewModel detailViewModel;
        public Gartarel.StandardModules.Agenda.ViewModels.DetailItemViewModel DetailViewModel
        {
            get { return detailViewModel; }
            set { SetProperty(ref detailViewModel, value); }
        }
    }
}
