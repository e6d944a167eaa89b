/*
 * A tooltip preset with an info icon, an 800 ms first delay, no reshow delay and ten seconds on
 * screen, shown even when its form is inactive.
 */
using System.Windows.Forms;

namespace Gartarel.Components
{
    class CoolTip : ToolTip
    {
        public CoolTip()
        {
            this.ReshowDelay = 0;
            this.ToolTipIcon = ToolTipIcon.Info;

            this.ShowAlways = true;
            this.InitialDelay = 800;            
            this.AutoPopDelay = 10000;
        }
    }
}
