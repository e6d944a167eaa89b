/*
 * A Panel that paints its own background, either a solid BackColor or a two-color linear gradient
 * picked by BackgroundStyle, and then draws a one-pixel grey frame along its edge. The styles set
 * in the constructor make both paint overrides run from WM_PAINT, so the background is filled
 * first and the frame is drawn over it. Changing BackgroundStyle or either gradient color does not
 * repaint the panel by itself.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Gartarel.Components
{
	public class BorderPanel:Panel
	{
		
		#region Locals
		/// <summary>
		/// Starts as Plain, the enum's zero value, so a new panel fills with BackColor.
		/// </summary>
		private BackgroundStyles backgroundStyle;
		private Color gradientColor1 = Color.LightSteelBlue;
		private Color gradientColor2 = Color.White;
		#endregion 

		#region Konstanten

		public enum BackgroundStyles : int
		{
			Plain,
			VerticalGradient,
			HorizontalGradient
		}

		#endregion


		#region Konstruktoren...
		public BorderPanel()
		{
			// With UserPaint and AllPaintingInWmPaint, the control paints itself, and background
			// and foreground are both painted during WM_PAINT rather than erasing in a separate
			// step.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.UserPaint, true);
		}
		#endregion 

		#region Events ueberschreiben...
		/// <summary>
		/// Zeichnet neuen Rahmen
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			Pen p = new Pen(Color.FromArgb(165,172,178));
			// Width - 1 and Height - 1 keep the right and bottom lines inside the client area; a
			// rectangle of the full size would put them one pixel outside.
			e.Graphics.DrawRectangle(p,new Rectangle(0,0,this.Width - 1,this.Height - 1));
			p.Dispose();
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground (e);
			Rectangle rctBackground = new Rectangle(0,0,this.Width,this.Height);
			switch (this.backgroundStyle)
			{
				case BackgroundStyles.Plain:
					e.Graphics.FillRectangle(new SolidBrush(this.BackColor),rctBackground);
					break;
					// Angle 0 runs the gradient along the x axis, from gradientColor1 at the left
					// edge to gradientColor2 at the right; the HorizontalGradient case uses 90,
					// top to bottom.
					case BackgroundStyles.VerticalGradient:
					System.Drawing.Drawing2D.LinearGradientBrush verticalGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
						rctBackground,this.gradientColor1,this.gradientColor2,0f);
					e.Graphics.FillRectangle(verticalGradientBrush,rctBackground);
					break;
					case BackgroundStyles.HorizontalGradient:
					System.Drawing.Drawing2D.LinearGradientBrush horizontalGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
						rctBackground,this.gradientColor1,this.gradientColor2,90);
					e.Graphics.FillRectangle(horizontalGradientBrush,rctBackground);
					break;
				default:
					break;
			}
		}
		#endregion 
		#region Eigenschaften

		public BorderPanel.BackgroundStyles BackgroundStyle
		{
			get
			{
				return backgroundStyle;
			}
			set
			{
				this.backgroundStyle = value;
			}
		}

		public Color GradientColor1
		{
			get
			{
				return this.gradientColor1;
			}
			set
			{
				this.gradientColor1 = value;
			}
		}

		public Color GradientColor2
		{
			get
			{
				return this.gradientColor2;
			}
			set
			{
				this.gradientColor2 = value;
			}
		}
		#endregion 

	}
}
