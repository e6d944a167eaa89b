/*
 * A text editor that treats Tab as input, so the editor receives the key instead of focus moving
 * away.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using BLL.Trace;

namespace UIControls
{
    public class TabTextBox : TextEdit
    {
        protected override bool IsInputKey(Keys keyData)
        {
            if (keyData == Keys.Tab)
                return true;

            return base.IsInputKey(keyData);
        }
    }
}
