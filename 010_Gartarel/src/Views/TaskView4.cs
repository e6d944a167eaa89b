/*
 * Builds a modal task editor that works on the FolderTaskItem it is given, or on a new one when
 * given null. The constructor lays out the editors and fills them, either with defaults or from
 * the task. The OK handler copies the values back, then adds a new task to the chosen folder or
 * saves the existing one, and waits for the store before closing with OK. A failed store is logged
 * and shown, and the dialog stays open with the edits.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BLL;
using BLL.Trace;
using DevExpress.XtraEditors;

namespace Gartarel.Views
{
    /// <summary>
    /// The task editor: subject, start, deadline, progress, priority, done and the description of a task.
    /// A new task (null) is stored in the chosen task folder; OK stores, Cancel drops the edits.
    /// </summary>
    public class TaskView4 : XtraForm
    {
        private readonly FolderTaskItem task;
        private TextEdit textEditSubject = new TextEdit { Name = "textEditSubject" };
        private DateEdit dateEditStart = new DateEdit { Name = "dateEditStart" };
        private DateEdit dateEditDeadline = new DateEdit { Name = "dateEditDeadline" };
        private SpinEdit spinEditProgress = new SpinEdit { Name = "spinEditProgress" };
        private SpinEdit spinEditPriority = new SpinEdit { Name = "spinEditPriority" };
        private CheckEdit checkEditFinished = new CheckEdit { Name = "checkEditFinished", Text = "Done" };
        private ComboBoxEdit comboBoxEditFolder = new ComboBoxEdit { Name = "comboBoxEditFolder" };
        private MemoEdit memoEditDescription = new MemoEdit { Name = "memoEditDescription" };
        private SimpleButton simpleButtonOk = new SimpleButton { Name = "simpleButtonOk", Text = "OK" };
        /// <summary>
        /// Its DialogResult alone closes a modal dialog with Cancel. No handler stores anything, so
        /// the task keeps its values.
        /// </summary>
        private SimpleButton simpleButtonCancel = new SimpleButton { Name = "simpleButtonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };

        public TaskView4(FolderTaskItem task)
        {
            this.task = task;
            Text = task == null ? "New task" : task.Subject;
            ClientSize = new Size(460, 360);
            StartPosition = FormStartPosition.CenterParent;
            AddRow("Subject", textEditSubject, 0);
            AddRow("Start", dateEditStart, 1);
            AddRow("Deadline", dateEditDeadline, 2);
            AddRow("Progress %", spinEditProgress, 3);
            AddRow("Priority", spinEditPriority, 4);
            AddRow("Folder", comboBoxEditFolder, 5);
            // The priority is a number from 0 to 10, as the tasks list's Priority column edits it.
            spinEditPriority.Properties.MaxValue = 10;
            checkEditFinished.SetBounds(100, 190, 200, 20);
            memoEditDescription.SetBounds(12, 220, 436, 95);
            simpleButtonOk.SetBounds(292, 325, 75, 25);
            simpleButtonCancel.SetBounds(373, 325, 75, 25);
            Controls.AddRange(new Control[] { checkEditFinished, memoEditDescription, simpleButtonOk, simpleButtonCancel });
            AcceptButton = simpleButtonOk;
            CancelButton = simpleButtonCancel;
            simpleButtonOk.Click += simpleButtonOk_Click;

            // Only folders the user may create tasks in are offered. With none, a new task gets a
            // null folder and OK refuses to store it.
            foreach (Folder folder in App.Instance.GetTaskFoldersWithCreateRight())
                comboBoxEditFolder.Properties.Items.Add(folder);
            if (task == null)
            {
                // A new task starts today with its deadline one day later.
                dateEditStart.DateTime = DateTime.Today;
                dateEditDeadline.DateTime = DateTime.Today.AddDays(1);
                comboBoxEditFolder.EditValue = comboBoxEditFolder.Properties.Items.Cast<Folder>().FirstOrDefault();
                return;
            }
            textEditSubject.Text = task.Subject;
            dateEditStart.DateTime = task.Start;
            dateEditDeadline.DateTime = task.Deadline;
            spinEditProgress.Value = task.Progress;
            spinEditPriority.Value = task.Priority;
            checkEditFinished.Checked = task.Finished;
            memoEditDescription.Text = task.Description;
            // An existing task shows the first of its folders and the folder cannot be changed, so
            // OK only saves the task where it is.
            comboBoxEditFolder.EditValue = task.GetFolders().FirstOrDefault();
            comboBoxEditFolder.Enabled = false;
        }

        /// <summary>
        /// Places a caption and its editor on the given row, 30 pixels apart. For example, row 5
        /// (Folder) puts the label at y 164 and the editor from 162 to 184, which leaves the Done
        /// check at 190 below the last row.
        /// </summary>
        private void AddRow(string caption, Control editor, int row)
        {
            Controls.Add(new LabelControl { Text = caption, Bounds = new Rectangle(12, 14 + row * 30, 85, 20) });
            editor.SetBounds(100, 12 + row * 30, 348, 22);
            Controls.Add(editor);
        }

        private void simpleButtonOk_Click(object sender, EventArgs e)
        {
            // The folder is read as a TaskFolder; anything else counts as no folder, which only
            // blocks a new task.
            TaskFolder folder = comboBoxEditFolder.EditValue as TaskFolder;
            if (task == null && folder == null)
            {
                XtraMessageBox.Show(this, "Please choose a task folder.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try
            {
                // An existing task is edited in place, so its fields change before the save is
                // attempted.
                FolderTaskItem item = task ?? ObjectFactory.CreateFolderTaskItem();
                item.Subject = textEditSubject.Text;
                item.Start = dateEditStart.DateTime;
                item.Deadline = dateEditDeadline.DateTime;
                // The casts drop any fraction of the spin values, so 42.7 becomes 42.
                item.Progress = (int)spinEditProgress.Value;
                item.Priority = (int)spinEditPriority.Value;
                item.Finished = checkEditFinished.Checked;
                item.Description = memoEditDescription.Text;
                if (task == null)
                {
                    // The store links a new task to the folders it names and saves it only with them.
                    item.DesiredFolderIds = folder.OidString;
                    // Wait blocks until the store finishes, and a failure reaches the catch
                    // wrapped in an AggregateException.
                    App.Instance.AddTask(item).Wait();
                }
                else
                    App.Instance.SaveObject(item).Wait();
                // Setting OK before Close means ShowDialog reports OK only after a store has
                // succeeded.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
