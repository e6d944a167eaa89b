/*
 * Records a form's position, size and window state and reapplies them later, using caller-supplied
 * defaults whenever the stored values are unusable. FillFromForm captures the values from a live
 * form. SetForm checks the stored values and passes either them or the defaults to DoSetForm,
 * which applies them. The class is serializable, so the fields can be persisted between runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BLL.Config
{
	[Serializable()]
	public class WindowState
	{
		public int X;
		public int Y;
		public int Width;
		public int Height;
		public FormWindowState FormState;

		public Rectangle GetBounds()
		{
			return new Rectangle(X, Y, Width, Height);
		}

		public void FillFromForm(Form p_form)
		{
			// A minimized form is skipped so that the last normal or maximized values are kept
			// instead of the minimized placement.
			if (p_form == null || p_form.WindowState == FormWindowState.Minimized)
				return;

			X = p_form.Location.X;
			Y = p_form.Location.Y;
			Width = p_form.Width;
			Height = p_form.Height;
			FormState = p_form.WindowState;
		}

		public void SetForm(Form p_Form, int defaultX, int defaultY, int defaultWidth, int defaultHeight, FormWindowState defaultState)
		{
			// Manual start position is needed; otherwise Windows Forms ignores the Location
			// assigned later.
			p_Form.StartPosition = FormStartPosition.Manual;

			// A zero width or height means no state has been captured yet, which is the case for a
			// fresh instance.
			if ((Width == 0) || (Height == 0))
			{
				DoSetForm(p_Form, defaultX, defaultY, defaultWidth, defaultHeight, defaultState);
				return;
			}

			Point locationPoint = new Point(X, Y);

			bool fitsOnScreen = false;
			if (FormState == FormWindowState.Maximized)
			{
				fitsOnScreen = true;
			}
			else
			{
				// Only the top-left corner is tested; for example, X = -3000 on a single 1920x1080
				// screen falls back to the defaults.
				foreach (Screen screen in Screen.AllScreens)
				{
					if (screen.Bounds.Contains(locationPoint))
					{
						fitsOnScreen = true;
						break;
					}
				}
			}

			if (!fitsOnScreen)
			{
				DoSetForm(p_Form, defaultX, defaultY, defaultWidth, defaultHeight, defaultState);
				return;
			}

			DoSetForm(p_Form, X, Y, Width, Height, FormState);
		}

		public static void DoSetForm(Form p_Form, int x, int y, int width, int height, FormWindowState state)
		{
			p_Form.WindowState = state;
			// For a maximized state the coordinates are ignored and only WindowState is set.
			if (state == FormWindowState.Normal)
			{
				p_Form.Location = new Point(x, y);
				p_Form.Size = new Size(width, height);
			}
		}
	}
}
