/*
 * Starts the main window as the calendar tests do and checks the settings, category and export
 * windows, the contact and task editors, copy, cut and paste of contacts and notes, the notes page
 * after a delete, and the grouping radios. WithMainWindow, Visible and Field come from
 * CalendarRibbonTests, while Module and OpenFolder come from ImportSearchNotesTests through the
 * using static imports. Piled walks a form's controls recursively for overlaps, and Opening wraps
 * the press-then-wait pattern for windows that a ribbon item opens. Data is seeded through
 * App.Instance before the window starts and read back from the store or from the grids afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BLL;
using BLL.Config;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Xunit;
using static Gartarel.Tests.CalendarRibbonTests;
using static Gartarel.Tests.ImportSearchNotesTests;

namespace Gartarel.Tests
{
    /// <summary>
    /// The main window from the program's start: the Settings, Categories and Outlook export windows,
    /// the contact and task editors, paste of contacts and notes, the notes editor after Delete and the grouping radios.
    /// </summary>
    [Collection("program")]
    public class EditorsPasteGroupingTests : IClassFixture<StartFixture>
    {
        /// <summary>Where the shown controls of the container (on every page, in every group) lie outside it or on each other.</summary>
        private static IEnumerable<string> Piled(Control parent)
        {
            // Only visible children are checked, each against the parent's client rectangle and
            // against every other visible sibling. An overlapping pair is reported twice, once
            // from each side, for example "a on b" and "b on a".
            Control[] shown = parent.Controls.Cast<Control>().Where(c => c.Visible).ToArray();
            foreach (Control c in shown)
            {
                if (!parent.ClientRectangle.Contains(c.Bounds))
                    yield return c.Name + " outside " + parent.Name;
                foreach (Control d in shown.Where(d => d != c && d.Bounds.IntersectsWith(c.Bounds)))
                    yield return c.Name + " on " + d.Name;
                XtraTabControl tabs = c as XtraTabControl;
                // Each tab page is selected in turn before the walk descends into it, so its
                // controls count as visible while they are checked; the last page stays selected.
                // Being an iterator, this tab switching happens only when the caller enumerates
                // the result.
                foreach (XtraTabPage page in tabs == null ? new XtraTabPage[0] : tabs.TabPages.Cast<XtraTabPage>().ToArray())
                {
                    tabs.SelectedTabPage = page;
                    foreach (string piled in Piled(page))
                        yield return piled;
                }
                // Group controls and panels are descended into as well; other containers are not.
                if (c is GroupControl || c is Panel)
                    foreach (string piled in Piled(c))
                        yield return piled;
            }
        }

        /// <summary>Presses the main window's item (as the message loop would) and hands on the window it opens.</summary>
        internal static Func<Form, bool>[] Opening(string item, string window, Action<Form> check)
        {
            // Same two steps as EditWith: post the click so the step returns, then wait until the
            // named window is visible, run the check on it, and close it unless the check already
            // did, for example by pressing OK.
            return new Func<Form, bool>[]
            {
                main => { main.BeginInvoke((Action)(() => Field<BarItem>(main, item).PerformClick())); return true; },
                main =>
                {
                    Form form = Visible(window);
                    if (form == null) return false;
                    check(form);
                    if (form.Visible) form.Close();
                    return true;
                }
            };
        }

        [Fact]
        public void SettingsCategoriesAndOutlookExportShowTheirControlsApartAndASettingIsKept()
        {
            List<string> piled = new List<string>();
            // The three windows open one after another in a single run, and each one's overlaps
            // are collected while it is shown.
            WithMainWindow(Opening("iOptions", "UserLocalConfigView", form =>
            {
                piled.AddRange(Piled(form));
                Field<SpinEdit>(form, "spinEditRssItemCount").Value = 15;
                Field<SimpleButton>(form, "simpleButtonOk").PerformClick();
            }).Concat(Opening("iApptCategories", "CategoryView", form => piled.AddRange(Piled(form))))
              .Concat(Opening("barButtonItemExportToOutlook", "OutlookExportView", form => piled.AddRange(Piled(form)))).ToArray());
            decimal items = 0;
            // A second run opens the settings anew to read the value back, so 15 has to have been
            // saved by OK rather than merely kept in the first form.
            WithMainWindow(Opening("iOptions", "UserLocalConfigView", form => items = Field<SpinEdit>(form, "spinEditRssItemCount").Value));
            Assert.Empty(piled);
            Assert.Equal(15, items);
        }

        [Fact]
        public void ContactGetsABusinessPhoneInItsEditorThatTheListShowsAlsoAfterARestart()
        {
            OpenFolder<ContactFolder>(FolderTypes.ContactFolder, "Suppliers");
            string atOnce = null, afterRestart = null;
            int waits = 0;
            // Reaches the contacts grid's DataSource through the module's gridView field and
            // returns the test contact's business phone, or null while that contact is not listed.
            Func<Form, string> listed = main => ((IEnumerable)Field<GridControl>(Field<object>(Module(main, "ribbonPageContacts"), "gridView"), "gridControlContacts").DataSource)
                .Cast<FolderContactItem>().Where(c => c.Lastname == "Nordmann").Select(c => c.BusinessPhone).FirstOrDefault();
            WithMainWindow(main =>
            {
                object module = Module(main, "ribbonPageContacts");
                // bbi_new is a field of the contacts module, not of the main window, and it is
                // posted so that the step returns before the editor runs.
                main.BeginInvoke((Action)(() => Field<BarItem>(module, "bbi_new").PerformClick()));
                return true;
            }, main =>
            {
                Form editor = Visible("ContactView");
                if (editor == null) return false;
                // The editor's controls are looked up by name among its direct children, so they
                // must stay there.
                editor.Controls["textEditLastname"].Text = "Nordmann";
                editor.Controls["textEditBusinessPhone"].Text = "+49 30 1234";
                ((Button)editor.Controls["simpleButtonOk"]).PerformClick();
                return true;
            }, main => (atOnce = listed(main)) != null || ++waits > 10);
            // A second WithMainWindow starts the program again. waits carries over, so this run
            // stops once the failed polls of both runs exceed 20; for example, 3 failures in the
            // first run leave 18 for this one.
            WithMainWindow(main => (afterRestart = listed(main)) != null || ++waits > 20);
            Assert.Equal("+49 30 1234", atOnce);
            Assert.Equal("+49 30 1234", afterRestart);
        }

        [Fact]
        public void ContactImportedWithABusinessPhoneShowsItAfterARestart()
        {
            ContactFolder folder = OpenFolder<ContactFolder>(FolderTypes.ContactFolder, "Imported");
            // As the CSV import stores a row whose Business phone column is assigned: the number by kind, then the bulk add.
            FolderContactItem contact = ObjectFactory.CreateFolderContactItem();
            contact.Lastname = "Vogt";
            contact.BusinessPhone = "+49 50 9876";
            contact.DesiredFolderIds = folder.OidString;
            contact.DesiredCatIds = "";
            App.Instance.AddContactsBulk(new List<FolderItem> { contact }).Wait();
            string shown = null;
            int waits = 0;
            // Polls the contacts grid after a fresh start and gives up after 11 failed reads,
            // leaving shown null.
            WithMainWindow(main => (shown = ((IEnumerable)Field<GridControl>(Field<object>(Module(main, "ribbonPageContacts"), "gridView"), "gridControlContacts").DataSource)
                .Cast<FolderContactItem>().Where(c => c.Lastname == "Vogt").Select(c => c.BusinessPhone).FirstOrDefault()) != null || ++waits > 10);
            Assert.Equal("+49 50 9876", shown);
        }

        [Fact]
        public void TaskGetsAPriorityAndATypedStartDateInItsEditor()
        {
            TaskFolder folder = OpenFolder<TaskFolder>(FolderTypes.TaskFolder, "Chores");
            DateTime start = new DateTime(2026, 12, 18);
            WithMainWindow(main =>
            {
                object module = Module(main, "ribbonPageTasks");
                main.BeginInvoke((Action)(() => Field<BarItem>(module, "bbi_new_task").PerformClick()));
                return true;
            }, main =>
            {
                Form editor = Visible("TaskView4");
                if (editor == null) return false;
                editor.Controls["textEditSubject"].Text = "Paint the fence";
                ((ComboBoxEdit)editor.Controls["comboBoxEditFolder"]).EditValue = App.Instance.GetFolderById(folder.OID);
                Field<SpinEdit>(editor, "spinEditPriority").Value = 7;
                // Typed key by key at the caret, then the box is left for OK.
                TextBox box = Field<DateEdit>(editor, "dateEditStart").MaskBox;
                box.Focus();
                box.SelectAll();
                // Each character of the date's short form in the current culture replaces the
                // selection in turn, so the mask receives a sequence of typed characters rather
                // than one assigned Text.
                foreach (char key in start.ToShortDateString())
                    box.SelectedText = key.ToString();
                Button ok = (Button)editor.Controls["simpleButtonOk"];
                ok.Focus();
                ok.PerformClick();
                return true;
            });
            // Single fails when the editor stored no task or more than one task in the folder.
            FolderTaskItem task = App.Instance.GetTasks(new[] { folder.OidString }, true, true).Single();
            Assert.Equal(7, task.Priority);
            Assert.Equal(start, task.Start.Date);
        }

        [Fact]
        public void CopiedContactAndNoteArePastedIntoTheirFolders()
        {
            ContactFolder contacts = OpenFolder<ContactFolder>(FolderTypes.ContactFolder, "Friends");
            FolderContactItem contact = ObjectFactory.CreateFolderContactItem();
            contact.Lastname = "Kopie";
            App.Instance.AddContact(contact).Wait();
            App.Instance.AddContactToFolder(contact, contacts).Wait();
            NoteFolder notes = OpenFolder<NoteFolder>(FolderTypes.NoteFolder, "Ideas");
            FolderNoteItem note = ObjectFactory.CreateFolderNoteItem();
            note.Description = "Plant a tree";
            App.Instance.AddNote(note).Wait();
            App.Instance.AddNoteToFolder(note, notes).Wait();
            // Focuses the grid row whose object is the very instance added above, compared by
            // reference, then copies and pastes on the same tick. The notes module holds its grid
            // view directly, while the contacts module holds it under its gridView field.
            Func<Form, string, object, bool> copyAndPaste = (main, page, row) =>
            {
                object module = Module(main, page);
                object view = page == "ribbonPageNotes" ? module : Field<object>(module, "gridView");
                GridView grid = Field<GridView>(view, page == "ribbonPageNotes" ? "gridViewNotes" : "gridViewContacts");
                for (int i = 0; i < grid.RowCount; i++)
                    if (grid.GetRow(i) == row) grid.FocusedRowHandle = i;
                Field<BarItem>(module, "bbi_copy").PerformClick();
                Field<BarItem>(module, "bbi_paste").PerformClick();
                return true;
            };
            WithMainWindow(main => copyAndPaste(main, "ribbonPageContacts", contact), main => copyAndPaste(main, "ribbonPageNotes", note));
            // Pasting into the folder that the copy came from adds a second item of the same name,
            // so two are counted in each folder.
            Assert.Equal(2, App.Instance.GetContacts(new[] { contacts.OidString }).Count(c => c.Lastname == "Kopie"));
            Assert.Equal(2, App.Instance.GetNotes(new[] { notes.OidString }).Count(n => n.Description == "Plant a tree"));
        }

        [Fact]
        public void CutContactIsPastedWithItsPhoneNumber()
        {
            ContactFolder folder = OpenFolder<ContactFolder>(FolderTypes.ContactFolder, "Clients");
            FolderContactItem contact = ObjectFactory.CreateFolderContactItem();
            contact.Lastname = "Schere";
            contact.BusinessPhone = "+49 40 5555";
            contact.DesiredFolderIds = folder.OidString;
            contact.DesiredCatIds = "";
            App.Instance.AddContactsBulk(new List<FolderItem> { contact }).Wait();
            string listed = null;
            WithMainWindow(main =>
            {
                object module = Module(main, "ribbonPageContacts");
                GridView grid = Field<GridView>(Field<object>(module, "gridView"), "gridViewContacts");
                for (int i = 0; i < grid.RowCount; i++)
                    if (((FolderContactItem)grid.GetRow(i)).Lastname == "Schere") grid.FocusedRowHandle = i;
                // Cut and paste run on the same tick. The assertion below expects the contact
                // stored afterwards to have a new OID, so the paste creates an item rather than
                // moving the old one.
                Field<BarItem>(module, "bbi_cut").PerformClick();
                Field<BarItem>(module, "bbi_paste").PerformClick();
                // Single also requires that only one matching row is listed after the paste.
                listed = ((IEnumerable)Field<GridControl>(Field<object>(module, "gridView"), "gridControlContacts").DataSource)
                    .Cast<FolderContactItem>().Where(c => c.Lastname == "Schere").Select(c => c.BusinessPhone).Single();
                return true;
            });
            Assert.NotEqual(contact.OID, App.Instance.GetContacts(new[] { folder.OidString }).Single(c => c.Lastname == "Schere").OID);
            Assert.Equal("+49 40 5555", listed);
        }

        [Fact]
        public void AfterANotesDeleteTheEditorShowsAnotherNoteAndTheSearchBoxClears()
        {
            NoteFolder folder = OpenFolder<NoteFolder>(FolderTypes.NoteFolder, "Diary");
            foreach (string text in new[] { "Monday", "Tuesday" })
            {
                FolderNoteItem note = ObjectFactory.CreateFolderNoteItem();
                note.Description = text;
                App.Instance.AddNote(note).Wait();
                App.Instance.AddNoteToFolder(note, folder).Wait();
            }
            string deleted = null, shown = null, searchAfterClear = null;
            WithMainWindow(main =>
            {
                object module = Module(main, "ribbonPageNotes");
                // The first row's note: the next one then takes its row.
                GridView grid = Field<GridView>(module, "gridViewNotes");
                grid.FocusedRowHandle = 0;
                deleted = ((FolderNoteItem)grid.GetRow(0)).Description;
                // Deletes the focused first row; memoDescription must then show the other note.
                Field<BarItem>(module, "bbi_delete").PerformClick();
                shown = Field<Control>(module, "memoDescription").Text;
                ButtonEdit search = Field<ButtonEdit>(module, "buttonEditSearch");
                search.Text = "Tues";
                // Types a search, then presses the search edit's first button; the text must be
                // empty afterwards.
                search.PerformClick(search.Properties.Buttons[0]);
                searchAfterClear = search.Text;
                return true;
            });
            // Either note may be first in the grid, so the expected text is whichever note was not
            // deleted.
            Assert.Equal(deleted == "Monday" ? "Tuesday" : "Monday", shown);
            Assert.Equal("", searchAfterClear);
        }

        [Fact]
        public void GroupingRadiosSetTheContactsAndTasksGrouping()
        {
            UserLocalConfig config = null;
            Action<object, string, int> click = (module, radios, index) =>
                Field<RadioGroup>(module, radios).Controls[0].Controls.Cast<RadioButton>().ElementAt(index).PerformClick();
            UserLocalConfig.ContactGroupings company = UserLocalConfig.ContactGroupings.None;
            WithMainWindow(main =>
            {
                object contacts = Module(main, "ribbonPageContacts");
                config = Field<UserLocalConfig>(contacts, "userLocalConfig");
                // Index 1 must give ByCompany, read at once from the module's UserLocalConfig,
                // then index 0 goes back to None; index 2 of the task radios must give Folder.
                click(contacts, "radioGroupContactGropuping", 1);
                company = config.ContactGrouping;
                click(contacts, "radioGroupContactGropuping", 0);
                click(Module(main, "ribbonPageTasks"), "radioGroupTaskGrouping", 2);
                return true;
            });
            Assert.Equal(UserLocalConfig.ContactGroupings.ByCompany, company);
            // config is the same object, read after the window has closed, so it holds the last
            // choices.
            Assert.Equal(UserLocalConfig.ContactGroupings.None, config.ContactGrouping);
            Assert.Equal(UserLocalConfig.TaskGroupings.Folder, config.TaskGrouping);
        }

        [Fact]
        public void GroupingRadiosLieApartFromTheBoxesBesideThemAtTheStartSize()
        {
            List<string> over = new List<string>();
            Action<object, string> check = (module, radios) =>
            {
                Control group = Field<Control>(module, radios);
                // Only visible siblings within the radio group's own parent are compared with it.
                over.AddRange(group.Parent.Controls.Cast<Control>().Where(c => c != group && c.Visible && c.Bounds.IntersectsWith(group.Bounds)).Select(c => radios + " on " + c.Name));
            };
            // Each page's module is fetched on a tick of its own before the tick that checks its
            // radios.
            WithMainWindow(main => { Module(main, "ribbonPageTasks"); return true; }, main => { check(Module(main, "ribbonPageTasks"), "radioGroupTaskGrouping"); return true; },
                main => { Module(main, "ribbonPageContacts"); return true; }, main => { check(Module(main, "ribbonPageContacts"), "radioGroupContactGropuping"); return true; });
            Assert.Empty(over);
        }
    }
}
