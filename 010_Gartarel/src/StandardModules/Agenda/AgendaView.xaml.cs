/*
 * Builds the agenda control. The user's saved column configs become column view models, split
 * between the view model's normal and minimized lists. There is also a detail pane that shows one
 * item at a time. Columns are built by ColumnViewModel.Create and filled through LoadColumn, which
 * traces load errors and carries on. SaveColumns writes every change to the lists back to the
 * config. OpenDetail sets DetailColumnViewModel, DetailViewModel and DetailViewMode together;
 * CloseDetail clears all three and reloads only that column. The mail buttons do no work here;
 * they raise events that carry the mail's EmailId for the host.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BLL;
using BLL.Config;
using BLL.Management;
using BLL.Trace;
using Gartarel.StandardModules.Agenda.Res;
using Gartarel.StandardModules.Agenda.ViewModels;

namespace StandardModules.Agenda
{
    /// <summary>
    /// The agenda: the columns the user set up (saved in UserLocalConfig.AgendaViews), each
    /// listing the rows of its kind; a double click on a row opens it in the detail pane, where an
    /// appointment can be edited and a mail read. Mail commands go to the host as events.
    /// </summary>
    public partial class AgendaView : UserControl
    {
        /// <summary>
        /// Shared with the XAML as DataContext; it holds both column lists and the detail-pane
        /// state.
        /// </summary>
        private readonly AgendaViewModel viewModel;

        /// <summary>
        /// These four events fire only while the detail pane holds a mail; see RaiseForDetailMail.
        /// </summary>
        public event EventHandler<MailEventArgs> OpenMail;
        public event EventHandler<MailEventArgs> DeleteMailClicked;
        public event EventHandler<MailEventArgs> ReplyMail;
        public event EventHandler<MailEventArgs> ForwardMail;
        /// <summary>
        /// Carries no mail id, so the host gets no context with it.
        /// </summary>
        public event EventHandler NewMail;

        public AgendaView(AgendaViewModel viewModel)
        {
            InitializeComponent();
            this.viewModel = viewModel;
            DataContext = viewModel;
            // Both placeholders are replaced, so the resource text may use either token for a line
            // break.
            textNoColumns.Text = Strings.NoCols1.Replace("{nl}", Environment.NewLine).Replace("{n}", Environment.NewLine);

            // The kinds of column, as the main window has their modules.
            bool allModules = Info.Instance.ProductVariant != ProductVariantDefs.Task && Info.Instance.ProductVariant != ProductVariantDefs.TaskLite;
            // Appointments, tasks and notes are always offered; contacts and emails are offered
            // only outside the Task and TaskLite variants.
            AddColumnKind(Strings.Appointments, typeof(ApptFolder));
            AddColumnKind(Gartarel.Resources.Strings.TASKS, typeof(TaskFolder));
            AddColumnKind(Gartarel.Resources.Strings.NOTES, typeof(NoteFolder));
            if (allModules)
            {
                AddColumnKind(Gartarel.Resources.Strings.CONTACTS, typeof(ContactFolder));
                // The email kind has a null folder type, and ColumnKind_Click passes that null on
                // to NewConfig.
                if (App.Instance.CurrentLocalConfig.AllowEmail)
                    AddColumnKind(Strings.Emails, null);
            }
        }

        /// <summary>
        /// The Tag holds the folder type and the Header the caption; ColumnKind_Click reads both
        /// back from the clicked item.
        /// </summary>
        private void AddColumnKind(string caption, Type folderType)
        {
            MenuItem item = new MenuItem();
            item.Header = caption;
            item.Tag = folderType;
            item.Click += ColumnKind_Click;
            menuAddColumn.Items.Add(item);
        }

        /// <summary>
        /// Reads the saved columns and their rows again; nothing is read while an item is open in
        /// the detail pane.
        /// </summary>
        public void LoadColumns()
        {
            // Returns without rebuilding while the detail pane is open; CloseDetail reloads the
            // detail's own column instead.
            if (viewModel.DetailViewMode)
                return;
            viewModel.ColumnViewModels_Normal.Clear();
            viewModel.ColumnViewModels_Minimized.Clear();
            // Only configs that yield a column use up an index. For configs A, B, C where B yields
            // null, A gets 0 and C gets 1.
            int index = 0;
            foreach (AgendaViewConfig config in App.Instance.UserLocalConfig.AgendaViews)
            {
                // A config that yields null is dropped here, and the next SaveColumns drops it
                // from the saved list too, because saving rebuilds that list from the view model.
                ColumnViewModel column = ColumnViewModel.Create(config);
                if (column == null)
                    continue;
                column.VisibleIndex = index++;
                LoadColumn(column);
                if (config.IsMinimized)
                    viewModel.ColumnViewModels_Minimized.Add(column);
                else
                    viewModel.ColumnViewModels_Normal.Add(column);
            }
        }

        private static void LoadColumn(ColumnViewModel column)
        {
            try
            {
                // A column whose load throws is still added to its list, with whatever data it
                // holds.
                column.LoadData();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Saves the columns in the order AgendaViewModel keeps: the normal ones, then the
        /// minimized ones.
        /// </summary>
        private void SaveColumns()
        {
            // Because normal columns are written before minimized ones, the next LoadColumns
            // numbers them in that order; a restored column ends up after the other normal ones.
            App.Instance.UserLocalConfig.AgendaViews = viewModel.ColumnViewModels_Normal.Concat(viewModel.ColumnViewModels_Minimized).Select(c => c.Config).ToList();
            App.Instance.UserLocalConfig.SaveAsync();
        }

        private void AddColumn_Click(object sender, RoutedEventArgs e)
        {
            // Opens the kind menu anchored to the add button on a plain click.
            menuAddColumn.PlacementTarget = buttonAddColumn;
            menuAddColumn.IsOpen = true;
        }

        private void ColumnKind_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem item = (MenuItem)sender;
                // The Tag, a Type or null for emails, and the Header caption become a fresh
                // config.
                ColumnViewModel column = ColumnViewModel.Create(ColumnViewModel.NewConfig((Type)item.Tag, (string)item.Header));
                if (column == null)
                {
                    // There is no folder of that kind that the user may read.
                    MessageBox.Show(Strings.SelectOneFolder, (string)item.Header);
                    return;
                }
                LoadColumn(column);
                // The new column goes at the end of the normal list, and the full list is then
                // saved.
                viewModel.ColumnViewModels_Normal.Add(column);
                SaveColumns();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        private static ColumnViewModel ColumnOf(object sender)
        {
            // Buttons inside a column template inherit the column as DataContext; any other
            // DataContext gives null.
            return ((FrameworkElement)sender).DataContext as ColumnViewModel;
        }

        private void RemoveColumn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.ColumnViewModels_Normal.Remove(ColumnOf(sender));
            SaveColumns();
        }

        private void MinimizeColumn_Click(object sender, RoutedEventArgs e)
        {
            ColumnViewModel column = ColumnOf(sender);
            // The flag is set before saving, so the stored config keeps the minimized state across
            // restarts.
            column.Config.IsMinimized = true;
            viewModel.ColumnViewModels_Normal.Remove(column);
            viewModel.ColumnViewModels_Minimized.Add(column);
            SaveColumns();
        }

        private void RestoreColumn_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Uses the selected entry of the minimized list; with nothing selected, nothing
            // changes.
            ColumnViewModel column = ((ListBox)sender).SelectedItem as ColumnViewModel;
            if (column == null)
                return;
            column.Config.IsMinimized = false;
            viewModel.ColumnViewModels_Minimized.Remove(column);
            viewModel.ColumnViewModels_Normal.Add(column);
            SaveColumns();
        }

        private void Row_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListItemViewModel item = ((ListBox)sender).SelectedItem as ListItemViewModel;
            if (item != null)
                OpenDetail(item);
        }

        /// <summary>
        /// A new appointment of the column, from the next full hour for one hour.
        /// </summary>
        private void NewAppointment_Click(object sender, RoutedEventArgs e)
        {
            // At 14:20 this gives today 00:00 plus 15 hours, so 15:00 to 16:00. At 23:40 it gives
            // 00:00 the next day.
            DateTime start = DateTime.Today.AddHours(DateTime.Now.Hour + 1);
            // The cast holds only for a button inside an appointment column; the second argument
            // is null because the item is new.
            ApptInstanceViewModel item = new ApptInstanceViewModel((ColumnApptViewModel)ColumnOf(sender), null);
            item.IsNewItem = true;
            item.Start = start;
            item.End = start.AddHours(1);
            OpenDetail(item);
        }

        /// <summary>
        /// Shows the item in the detail pane; an appointment the user may change opens for editing.
        /// </summary>
        private void OpenDetail(ListItemViewModel item)
        {
            try
            {
                // The detail kind is chosen by the type of the item's column; a null result means
                // that kind has no detail view, and nothing opens.
                DetailItemViewModel detail = ListItemViewModel.CreateDetailItemViewModel(item.ParentViewModel.GetType());
                if (detail == null)
                    return;
                detail.ListItemViewModel = item;
                detail.LoadData();
                DetailApptViewModel appt = detail as DetailApptViewModel;
                if (appt != null)
                    appt.IsInEditMode = appt.CanEdit;
                // These three are set only after LoadData returns, so an exception leaves the
                // overview as it was.
                viewModel.DetailColumnViewModel = item.ParentViewModel;
                viewModel.DetailViewModel = detail;
                viewModel.DetailViewMode = true;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Back to the columns; the column of the item is read again.
        /// </summary>
        private void CloseDetail()
        {
            // The column is captured before the state is cleared, so it can be reloaded afterwards
            // and show the saved or new item.
            ColumnViewModel column = viewModel.DetailColumnViewModel;
            viewModel.DetailViewMode = false;
            viewModel.DetailViewModel = null;
            viewModel.DetailColumnViewModel = null;
            if (column != null)
                LoadColumn(column);
        }

        private void BackToOverview_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The detail view model can refuse to close; the pane stays open when
                // CanExitDetailMode returns false.
                if (viewModel.DetailViewModel == null || viewModel.DetailViewModel.CanExitDetailMode())
                    CloseDetail();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        private void SaveDetail_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A false result keeps the pane open in edit mode, so the user can correct the
                // input.
                if (viewModel.DetailViewModel.SaveChanges())
                {
                    viewModel.DetailViewModel.IsInEditMode = false;
                    CloseDetail();
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        private void CancelDetail_Click(object sender, RoutedEventArgs e)
        {
            // Leaves without saving, so edits are dropped.
            viewModel.DetailViewModel.IsInEditMode = false;
            CloseDetail();
        }

        private void RaiseForDetailMail(EventHandler<MailEventArgs> handler)
        {
            // Nothing is raised unless the detail item is a mail and the host has subscribed.
            MailViewModel mail = viewModel.DetailViewModel == null ? null : viewModel.DetailViewModel.ListItemViewModel as MailViewModel;
            if (mail != null && handler != null)
                handler(this, new MailEventArgs(mail.EmailId));
        }

        private void OpenMail_Click(object sender, RoutedEventArgs e)
        {
            RaiseForDetailMail(OpenMail);
        }

        private void ReplyMail_Click(object sender, RoutedEventArgs e)
        {
            RaiseForDetailMail(ReplyMail);
        }

        private void ForwardMail_Click(object sender, RoutedEventArgs e)
        {
            RaiseForDetailMail(ForwardMail);
        }

        private void DeleteMail_Click(object sender, RoutedEventArgs e)
        {
            RaiseForDetailMail(DeleteMailClicked);
            // The handler runs synchronously, so the column reloads after the host has handled the
            // delete; the pane closes even with no subscriber.
            CloseDetail();
        }

        private void NewMail_Click(object sender, RoutedEventArgs e)
        {
            // The null check skips raising the event when the host has not subscribed.
            if (NewMail != null)
                NewMail(this, EventArgs.Empty);
        }
    }
}
