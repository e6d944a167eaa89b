using System;
using System.Collections.Generic;
using System.IO;
using DevExpress.XtraGrid.Views.Grid;

namespace UIControls
{
    /// <summary>
    /// Keeps a grid's view state across reloads and sessions: the grouping field and the focused
    /// row (found again by its key field). Save/FromFile keep it in a file of the user's settings
    /// folder.
    /// </summary>
    public class RefreshHelper
    {
        private readonly GridView view;
        private readonly string keyFieldName;
        private object focusedKey;

        public RefreshHelper(GridView view, string keyFieldName)
        {
            this.view = view;
            this.keyFieldName = keyFieldName;
            GroupColumnField = "";
        }

        /// <summary>The field the grid is grouped by, "" for none.</summary>
        public string GroupColumnField { get; set; }

        public static RefreshHelper FromFile(string path, GridView view, string keyFieldName)
        {
            RefreshHelper helper = new RefreshHelper(view, keyFieldName);
            string[] lines = File.ReadAllLines(path);
            if (lines.Length > 0) helper.GroupColumnField = lines[0];
            if (lines.Length > 1 && lines[1] != "") helper.focusedKey = lines[1];
            return helper;
        }

        public void Save(string path)
        {
            List<string> lines = new List<string> { GroupColumnField ?? "", focusedKey == null ? "" : focusedKey.ToString() };
            File.WriteAllLines(path, lines);
        }

        public void SaveViewInfo()
        {
            object key = view.GetRowCellValue(view.FocusedRowHandle, keyFieldName);
            focusedKey = key == null ? null : key.ToString();
        }

        public void LoadViewInfo()
        {
            if (focusedKey == null)
                return;
            for (int i = 0; i < view.DataRowCount; i++)
            {
                object key = view.GetRowCellValue(i, keyFieldName);
                if (key != null && key.ToString() == focusedKey.ToString())
                {
                    view.FocusedRowHandle = i;
                    return;
                }
            }
        }
    }
}
