/*
 * Checks that the folder picker lays out folders by their Parent links and returns the folder
 * behind the focused node. The test makes two task folders, sets one as the other's child, and
 * gives both to the editor with its settings hosted in design mode. It then opens the popup and
 * inspects the TreeList inside it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BLL;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using UIControls.Editors;
using Xunit;

namespace UIControls.Tests
{
    public class FolderPopupEditTests
    {
        /// <summary>Hosts the editor's settings as the forms designer does, so they do not ask the logged-in App for folders.</summary>
        private class DesignerSite : ISite
        {
            public IComponent Component { get; set; }
            public IContainer Container { get { return null; } }
            public bool DesignMode { get { return true; } }
            public string Name { get; set; }
            public object GetService(Type serviceType) { return null; }
        }

        [Fact]
        public void Folders_put_into_the_popup_show_as_a_tree_and_the_chosen_folder_is_read_back()
        {
            User owner = ObjectFactory.CreateUser("Alice", "A", "alice", "alice@example.org", "secret");
            Folder projects = ObjectFactory.CreateFolder(FolderTypes.TaskFolder, "Projects", owner);
            Folder website = ObjectFactory.CreateFolder(FolderTypes.TaskFolder, "Website", owner);
            website.Parent = projects;

            using (Form form = new Form())
            {
                FolderPopupEdit edit = new FolderPopupEdit();
                edit.Properties.Site = new DesignerSite();
                form.Controls.Add(edit);
                form.Show();
                // The child comes first in the list, yet the tree must still root at the parent,
                // so nesting follows Parent and not list order.
                edit.Properties.Folders = new[] { website, projects };
                edit.ShowPopup();

                TreeList tree = edit.Properties.PopupControl.Controls.OfType<TreeList>().Single();
                TreeListNode root = tree.Nodes.Single();
                Assert.Same(projects, tree.GetDataRecordByNode(root));
                Assert.Equal(projects.ResourceDisplayName, root.Text);

                // The root has exactly one child; focusing it must give back that child folder
                // object itself.
                tree.FocusedNode = root.Nodes.Single();
                Assert.Same(website, tree.GetDataRecordByNode(tree.FocusedNode));
            }
        }
    }
}
