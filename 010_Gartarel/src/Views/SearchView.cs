/*
 * Builds a search dialog over the folder items the user may read. A click on Search, or Enter
 * through AcceptButton, fills the list with hits. A double-click hands the chosen hit to the
 * MainView given at construction. The list holds Hit objects: they keep the found item for the
 * double-click and give the list its text through ToString.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BLL;
using DevExpress.XtraEditors;

namespace Gartarel.Views
{
    /// <summary>
    /// Searches the appointments, tasks, contacts and notes the user may read for a text in their
    /// subject, name or description; a double-clicked hit opens in its editor (MainView).
    /// </summary>
    public class SearchView : XtraForm
    {
        private readonly MainView mainView;
        private TextEdit textEditSearch = new TextEdit { Name = "textEditSearch" };
        private SimpleButton simpleButtonSearch = new SimpleButton { Name = "simpleButtonSearch", Text = "Search" };
        private ListBox listBoxResults = new ListBox { Name = "listBoxResults" };

        public SearchView(MainView mainView)
        {
            this.mainView = mainView;
            Text = "Search";
            ClientSize = new Size(500, 360);
            StartPosition = FormStartPosition.CenterParent;
            textEditSearch.SetBounds(12, 12, 390, 22);
            simpleButtonSearch.SetBounds(413, 11, 75, 25);
            listBoxResults.SetBounds(12, 44, 476, 304);
            listBoxResults.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.AddRange(new Control[] { textEditSearch, simpleButtonSearch, listBoxResults });
            AcceptButton = simpleButtonSearch;
            simpleButtonSearch.Click += simpleButtonSearch_Click;
            listBoxResults.DoubleClick += listBoxResults_DoubleClick;
        }

        private void simpleButtonSearch_Click(object sender, EventArgs e)
        {
            // Null text becomes empty, and lowercasing here and on each field below makes the
            // match case-insensitive. For example, "  Meet " searches for "meet", which "Team
            // Meeting" contains.
            string text = (textEditSearch.Text ?? "").Trim().ToLower();
            // The list is cleared before the empty-text check, so searching for nothing empties
            // the results.
            listBoxResults.Items.Clear();
            if (text == "")
                return;
            // Cast gives the appointments the common FolderItem type so the task, contact and note
            // sequences can be appended. Notes are fetched by the ids of the note folders the user
            // may read.
            IEnumerable<FolderItem> items = App.Instance.GetAppointmentsReadable().Cast<FolderItem>()
                .Concat(App.Instance.GetTasksReadable())
                .Concat(App.Instance.GetContactsReadable())
                .Concat(App.Instance.GetNotes(App.Instance.GetNoteFoldersWithReadRight().Select(f => f.OidString)));
            foreach (FolderItem item in items)
            {
                FolderContactItem contact = item as FolderContactItem;
                // A contact shows its full name and a note its description; every other item shows
                // its subject.
                string title = contact != null ? contact.Fullname : item is FolderNoteItem ? item.Description : item.Subject;
                // An item matches on its title or its description, and null fields are skipped.
                // For a note both values are its description.
                if (new[] { title, item.Description }.Any(s => s != null && s.ToLower().Contains(text)))
                    listBoxResults.Items.Add(new Hit(item, title));
            }
        }

        private void listBoxResults_DoubleClick(object sender, EventArgs e)
        {
            Hit hit = listBoxResults.SelectedItem as Hit;
            if (hit != null)
                mainView.OpenViewForFolderItem(hit.Item);
        }

        /// <summary>A found item as the list shows it: its kind and title.</summary>
        private class Hit
        {
            public Hit(FolderItem item, string title) { Item = item; Title = title; }
            public FolderItem Item { get; private set; }
            public string Title { get; private set; }
            public override string ToString()
            {
                // Any item that is not an appointment, task or contact is labelled Note.
                string kind = Item is FolderApptItem ? "Appointment" : Item is FolderTaskItem ? "Task" : Item is FolderContactItem ? "Contact" : "Note";
                return kind + ": " + Title;
            }
        }
    }
}
