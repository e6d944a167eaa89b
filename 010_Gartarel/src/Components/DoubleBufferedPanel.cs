using System.Windows.Forms;

namespace Gartarel.Components
{
	/// <summary>
	/// A Panel that paints double-buffered, so the calendar areas that repaint on every mouse move
	/// during a drag do not flicker.
	/// </summary>
	public class DoubleBufferedPanel : Panel
	{
		public DoubleBufferedPanel()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
		}
	}
}
