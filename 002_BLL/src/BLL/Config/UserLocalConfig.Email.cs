using System;
using System.Collections.Generic;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace BLL.Config
{
    /// <summary>
    /// The state of the e-mail folder tree, kept with the user's settings.
    /// </summary>
    public partial class UserLocalConfig
    {
        private EmailTreeListViewState m_MailFolderState;

        public EmailTreeListViewState MailFolderState { get { return m_MailFolderState; } set { Set(ref m_MailFolderState, value, "MailFolderState"); } }
    }

    /// <summary>
    /// The expanded and the focused nodes of the e-mail folder tree, kept with the user's settings.
    /// </summary>
    [Serializable]
    public class EmailTreeListViewState
    {
        [NonSerialized]
        private TreeList treeList;
        private List<int> expandedNodeIds = new List<int>();
        private int focusedNodeId = -1;

        public EmailTreeListViewState(TreeList treeList)
        {
            this.treeList = treeList;
        }

        public TreeList TreeList
        {
            get { return treeList; }
            set { treeList = value; }
        }

        /// <summary>
        /// Takes the tree's present expanded and focused nodes.
        /// </summary>
        public void SaveState()
        {
            expandedNodeIds.Clear();
            AddExpanded(treeList.Nodes);
            focusedNodeId = treeList.FocusedNode == null ? -1 : treeList.FocusedNode.Id;
        }

        private void AddExpanded(TreeListNodes nodes)
        {
            foreach (TreeListNode node in nodes)
            {
                if (node.Expanded)
                    expandedNodeIds.Add(node.Id);
                AddExpanded(node.Nodes);
            }
        }
    }
}
