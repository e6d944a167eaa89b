/*
 * Static painting helpers for a stepped vertical gradient: each blend is split at mid-height into
 * two gradients with a hard step between them, and is filled into a rectangle or a GraphicsPath,
 * optionally with a bevelled border and centered text. Colors come from
 * Configuration.ConfigurationLocal.ColorTable, or from the caller as four colors, or are derived
 * from one base color by the private shade functions. The text-drawing variants and MirrorRegion
 * log any exception through EvbeBex.Debug instead of throwing. MirrorRegion draws a bitmap with a
 * faded reflection below it.
 */
using System;

namespace Gartarel.Components
{
	public class ComponentTools
	{

		public static void FillGlasPath(System.Drawing.Graphics gfx,System.Drawing.Rectangle rect,System.Drawing.Drawing2D.GraphicsPath cardPath,
			 DevComponents.DotNetBar.Rendering.LinearGradientColorTable topColors, DevComponents.DotNetBar.Rendering.LinearGradientColorTable bottomColors,int opacity)
		{
			// The two black colors only satisfy the constructor, because InterpolationColors
			// replaces them. Angle 90 runs the blend from rect's top to its bottom, and the blend
			// is laid over rect rather than over the path's own bounds.
			System.Drawing.Drawing2D.LinearGradientBrush topBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
				rect, System.Drawing.Color.Black, System.Drawing.Color.Black, 90, false);
			System.Drawing.Drawing2D.ColorBlend topBlend = new System.Drawing.Drawing2D.ColorBlend();
			// Opacity is read as a percentage and mapped to alpha: 100 gives 255, and 50 gives
			// 127.5, which is truncated to 127.
			int iAlpha = (byte)(255 *(opacity/100.0));
			// Positions 0.49 and 0.5 lie one percent apart. The top half blends topColors.Start to
			// End, then the color jumps to bottomColors.Start and blends to End in the lower half.
			// For a 40-pixel rect, the step lies near y 20.
			topBlend.Positions = new float[] {0f,0.49f,0.5f, 1f};
			topBlend.Colors = new System.Drawing.Color[] {
				System.Drawing.Color.FromArgb(iAlpha,topColors.Start),
				System.Drawing.Color.FromArgb(iAlpha,topColors.End),
				System.Drawing.Color.FromArgb(iAlpha,bottomColors.Start),
				System.Drawing.Color.FromArgb(iAlpha,bottomColors.End)
			};
			topBrush.InterpolationColors = topBlend;
			gfx.FillPath(topBrush,cardPath);
			topBrush.Dispose();
		}

		/// <summary>
		/// Uses the same alpha mapping as FillGlasPath, but fills a plain two-color top-to-bottom
		/// gradient with no step at mid-height.
		/// </summary>
		public static void FillGradientPath(System.Drawing.Graphics gfx,System.Drawing.Rectangle rect,System.Drawing.Drawing2D.GraphicsPath cardPath,
			System.Drawing.Color colorTop, System.Drawing.Color colorBottom, int opacity)
		{
			int iAlpha = (byte)(255 *(opacity/100.0));
			System.Drawing.Drawing2D.LinearGradientBrush topBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
				rect, System.Drawing.Color.FromArgb(iAlpha,colorTop), System.Drawing.Color.FromArgb(iAlpha,colorBottom),
				90, false);
			gfx.FillPath(topBrush,cardPath);
			topBrush.Dispose();

		}
		
		/// <summary>
		/// Fills rect with the stepped blend built from the active form caption colors, optionally
		/// draws a bevelled border, and then draws the text centered in rect in the caption text
		/// color.
		/// </summary>
		public static void PaintHorizontalGlasBar(System.Drawing.Graphics gfx,System.Drawing.Rectangle rect,string centerText, 
			System.Drawing.Font font, bool drawBorder)
		{
			try
			{

				System.Drawing.Drawing2D.LinearGradientBrush barBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
					rect,System.Drawing.Color.Black,System.Drawing.Color.Black,90,false);
				System.Drawing.Drawing2D.ColorBlend blend = new System.Drawing.Drawing2D.ColorBlend();
				blend.Positions = new float[] {0f,0.49f,0.5f, 1f};
				blend.Colors = new System.Drawing.Color[] {
					Configuration.ConfigurationLocal.ColorTable.Form.Active.CaptionTopBackground.Start,
					Configuration.ConfigurationLocal.ColorTable.Form.Active.CaptionTopBackground.End,
					Configuration.ConfigurationLocal.ColorTable.Form.Active.CaptionBottomBackground.Start,
					Configuration.ConfigurationLocal.ColorTable.Form.Active.CaptionBottomBackground.End};
				barBrush.InterpolationColors = blend;
				gfx.FillRectangle(barBrush,rect);
				if (drawBorder == true) 
				{
					// BorderColors[1] draws the top and left edges and BorderColors[0] draws the
					// bottom and right edges, giving a raised look. The lines end at Right - 1 and
					// Bottom - 1 so they stay inside rect.
					System.Drawing.Pen lightPen = new System.Drawing.Pen(
						Configuration.ConfigurationLocal.ColorTable.Form.Active.BorderColors[1]);
					System.Drawing.Pen darkPen = new System.Drawing.Pen(
						Configuration.ConfigurationLocal.ColorTable.Form.Active.BorderColors[0]);

					// border
					gfx.DrawLine(lightPen,rect.X,rect.Y,rect.Right -1, rect.Y);
					gfx.DrawLine(lightPen,rect.X,rect.Y,rect.X, rect.Bottom - 1);

					gfx.DrawLine(darkPen,rect.X ,rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					gfx.DrawLine(darkPen,rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);

					lightPen.Dispose();
					darkPen.Dispose();
				}
				
				// Text center drawen
				System.Drawing.PointF textLeft = new System.Drawing.PointF(rect.X + rect.Width/2 - gfx.MeasureString(centerText,font).Width/2,
					rect.Y + rect.Height/2 - font.Height/2 -1);
				gfx.DrawString(centerText,font,new System.Drawing.SolidBrush(Configuration.ConfigurationLocal.ColorTable.Form.Active.CaptionText),
					textLeft);
				barBrush.Dispose();

			}
			catch(Exception ex)
			{
				// A failure while painting is logged and swallowed, so the caller carries on and
				// the bar may be left partly drawn.
				EvbeBex.Debug.WriteLogLine(ex);
			}

		}

		/// <summary>
		/// This overload always draws the border.
		/// </summary>
		public static void PaintHorizontalGlasBar(System.Drawing.Graphics gfx,System.Drawing.Rectangle rect,string centerText, 
			System.Drawing.Font font)
		{
			PaintHorizontalGlasBar(gfx,rect,centerText,font,true);
		}
		
		/// <summary>
		/// Derives four shades from baseColor and fills rect with the same stepped vertical blend,
		/// without a border or text.
		/// </summary>
		public static void PaintHorizontalGlasBarBrightBase(System.Drawing.Color baseColor,System.Drawing.Graphics gfx,System.Drawing.Rectangle rect)
		{
			System.Drawing.Color c1;
			System.Drawing.Color c2;
			System.Drawing.Color c3;
			System.Drawing.Color c4;
			baseColor = GetGlassColorsForBrightColor(baseColor, out c1, out c2, out c3, out c4);

			System.Drawing.Drawing2D.LinearGradientBrush barBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
				rect,System.Drawing.Color.Black,System.Drawing.Color.Black,90,false);
			System.Drawing.Drawing2D.ColorBlend blend = new System.Drawing.Drawing2D.ColorBlend();
			blend.Positions = new float[] {0f,0.49f,0.5f, 1f};
			blend.Colors = new System.Drawing.Color[] {c1,c2,c3,c4};
			barBrush.InterpolationColors = blend;
			gfx.FillRectangle(barBrush,rect);
			barBrush.Dispose();
			
		}

		/// <summary>
		/// Works like the theme-colored overload, but the caller supplies the four blend colors and
		/// the text color; the border pens still come from the theme.
		/// </summary>
		internal static void PaintHorizontalGlasBar(System.Drawing.Color c1,System.Drawing.Color c2,System.Drawing.Color c3,System.Drawing.Color c4,System.Drawing.Color textColor,System.Drawing.Graphics gfx,System.Drawing.Rectangle rect,string centerText, 
			System.Drawing.Font font, bool drawBorder)
		{
			try
			{



				System.Drawing.Drawing2D.LinearGradientBrush barBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
					rect,System.Drawing.Color.Black,System.Drawing.Color.Black,90,false);
				System.Drawing.Drawing2D.ColorBlend blend = new System.Drawing.Drawing2D.ColorBlend();
				blend.Positions = new float[] {0f,0.49f,0.5f, 1f};
				blend.Colors = new System.Drawing.Color[] {	c1,c2,c3,c4};

				barBrush.InterpolationColors = blend;
				gfx.FillRectangle(barBrush,rect);
				if (drawBorder == true) 
				{
					System.Drawing.Pen lightPen = new System.Drawing.Pen(
						Configuration.ConfigurationLocal.ColorTable.Form.Active.BorderColors[1]);
					System.Drawing.Pen darkPen = new System.Drawing.Pen(
						Configuration.ConfigurationLocal.ColorTable.Form.Active.BorderColors[0]);

					// border
					gfx.DrawLine(lightPen,rect.X,rect.Y,rect.Right -1, rect.Y);
					gfx.DrawLine(lightPen,rect.X,rect.Y,rect.X, rect.Bottom - 1);

					gfx.DrawLine(darkPen,rect.X ,rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					gfx.DrawLine(darkPen,rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);

					lightPen.Dispose();
					darkPen.Dispose();
				}
				
				// Text center drawen
				System.Drawing.PointF textLeft = new System.Drawing.PointF(rect.X + rect.Width/2 - gfx.MeasureString(centerText,font).Width/2,
					rect.Y + rect.Height/2 - font.Height/2 -1);
				gfx.DrawString(centerText,font,new System.Drawing.SolidBrush(textColor),
					textLeft);
				barBrush.Dispose();

			}
			catch(Exception ex)
			{
				EvbeBex.Debug.WriteLogLine(ex);
			}

		}


		
		/// <summary>
		/// c1 is baseColor, and each further shade scales every channel v by 1 - (255 - v)/k, with
		/// k = 250, 550 and 350 in turn. This darkens dark channels more than bright ones and
		/// leaves 255 at 255. For R = 200: c2 = 200 * 0.78 = 156, c3 = 156 * 0.82 = 127.92,
		/// truncated to 127, and c4 = 127 * 0.634 = 80.55, truncated to 80. Alpha is copied from
		/// baseColor, which is returned unchanged.
		/// </summary>
		private static System.Drawing.Color GetGlassColorsForBrightColor(System.Drawing.Color baseColor,out System.Drawing.Color c1,out System.Drawing.Color c2,
			out System.Drawing.Color c3,out System.Drawing.Color c4)
		{
			c1 = baseColor;
			c2 = System.Drawing.Color.FromArgb(baseColor.A,
				(byte)(c1.R * (1 - (255.0 - c1.R)/250)),
				(byte)(c1.G * (1 - (255.0 - c1.G)/250)),
				(byte)(c1.B * (1 - (255.0 - c1.B)/250)));
			c3 = System.Drawing.Color.FromArgb(baseColor.A,
				(byte)(c2.R * (1 - (255.0 - c2.R)/550)),
				(byte)(c2.G * (1 - (255.0 - c2.G)/550)),
				(byte)(c2.B * (1 - (255.0 - c2.B)/550)));
			c4 = System.Drawing.Color.FromArgb(baseColor.A,
				(byte)(c3.R * (1 - (255.0 - c3.R)/350)),
				(byte)(c3.G * (1 - (255.0 - c3.G)/350)),
				(byte)(c3.B * (1 - (255.0 - c3.B)/350)));
			return baseColor;
		}
		/// <summary>
		/// Keeps c1 as the bright color and c4 as the dark one. c2 darkens c1 once with k = 250,
		/// and c3 brightens c4 once by the factor 1 + (255 - v)/350. That factor stays within
		/// 0-255, because v * (605 - v)/350 rises with v and reaches exactly 255 at v = 255; for v
		/// = 150 it gives 195.
		/// </summary>
		private static void GetGlassColorsForTwoColors(System.Drawing.Color brightBaseColor,System.Drawing.Color darkBaseColor,
			out System.Drawing.Color c1,
			out System.Drawing.Color c2,
			out System.Drawing.Color c3,
			out System.Drawing.Color c4)
		{
			c1 = brightBaseColor;
			c4 = darkBaseColor;
			c2 = System.Drawing.Color.FromArgb(brightBaseColor.A,
				(byte)(c1.R * (1 - (255.0 - c1.R)/250)),
				(byte)(c1.G * (1 - (255.0 - c1.G)/250)),
				(byte)(c1.B * (1 - (255.0 - c1.B)/250)));
			c3 = System.Drawing.Color.FromArgb(darkBaseColor.A,
				(byte)(c4.R * (1 + (255.0 - c4.R)/350)),
				(byte)(c4.G * (1 + (255.0 - c4.G)/350)),
				(byte)(c4.B * (1 + (255.0 - c4.B)/350)));
		}
		/// <summary>
		/// Runs the shade steps in the other direction: it starts from c4 = baseColor and brightens
		/// upward with k = 350, 550 and 250, so c1 is the lightest shade. For example, a channel of
		/// 100 becomes 144 in c3.
		/// </summary>
		private static System.Drawing.Color GetGlassColorsForDarkColor(System.Drawing.Color baseColor,
			out System.Drawing.Color c1,
			out System.Drawing.Color c2,
			out System.Drawing.Color c3,
			out System.Drawing.Color c4)
		{
			 
			c4 = baseColor;
			c3 = System.Drawing.Color.FromArgb(baseColor.A,
				(byte)(c4.R * (1 + (255.0 - c4.R)/350)),
				(byte)(c4.G * (1 + (255.0 - c4.G)/350)),
				(byte)(c4.B * (1 + (255.0 - c4.B)/350)));
			c2 = System.Drawing.Color.FromArgb(baseColor.A,
				(byte)(c3.R * (1 + (255.0 - c3.R)/550)),
				(byte)(c3.G * (1 + (255.0 - c3.G)/550)),
				(byte)(c3.B * (1 + (255.0 - c3.B)/550)));
			c1 = System.Drawing.Color.FromArgb(baseColor.A,
				(byte)(c2.R * (1 + (255.0 - c2.R)/250)),
				(byte)(c2.G * (1 + (255.0 - c2.G)/250)),
				(byte)(c2.B * (1 + (255.0 - c2.B)/250)));
			return baseColor;
		}
		
		/// <summary>
		/// Computes the same four shades as GetGlassColorsForBrightColor inline. It then fills the
		/// left half with a horizontal c1-to-c2 gradient and the right half with c3-to-c4, which
		/// puts the step at mid-width. Each brush rectangle is one pixel wider than its filled
		/// half. For width 100, the two halves cover x 0-49 and 50-99.
		/// </summary>
		public static void PaintVerticalGlasBar(System.Drawing.Color baseColor,System.Drawing.Graphics gfx,System.Drawing.Rectangle rect)
		{
			System.Drawing.Color c1 = baseColor;
			System.Drawing.Color c2 = System.Drawing.Color.FromArgb(baseColor.A,
				(byte)(c1.R * (1 - (255.0 - c1.R)/250)),
				(byte)(c1.G * (1 - (255.0 - c1.G)/250)),
				(byte)(c1.B * (1 - (255.0 - c1.B)/250)));
			System.Drawing.Color c3 = System.Drawing.Color.FromArgb(baseColor.A,
				(byte)(c2.R * (1 - (255.0 - c2.R)/550)),
				(byte)(c2.G * (1 - (255.0 - c2.G)/550)),
				(byte)(c2.B * (1 - (255.0 - c2.B)/550)));
			System.Drawing.Color c4 = System.Drawing.Color.FromArgb(baseColor.A,
				(byte)(c3.R * (1 - (255.0 - c3.R)/350)),
				(byte)(c3.G * (1 - (255.0 - c3.G)/350)),
				(byte)(c3.B * (1 - (255.0 - c3.B)/350)));

			System.Drawing.Drawing2D.LinearGradientBrush leftBarBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
				new System.Drawing.Rectangle(rect.X,rect.Y,rect.Width/2 + 1,rect.Height),c1,c2,0,false);
			System.Drawing.Drawing2D.LinearGradientBrush rightBarBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
				new System.Drawing.Rectangle(rect.X + rect.Width/2,rect.Y,rect.Width/2 + 1,rect.Height),c3,c4,0,false);

			gfx.FillRectangle(leftBarBrush,rect.X,rect.Y,rect.Width/2,rect.Height);
			gfx.FillRectangle(rightBarBrush,rect.X + rect.Width/2,rect.Y,rect.Width/2,rect.Height);
			rightBarBrush.Dispose();
			leftBarBrush.Dispose();
		}

		/// <summary>
		/// Draws the bitmap at point, then a vertically flipped copy directly below it. It then
		/// washes the copy from transparent at its top to white at its bottom, so the reflection
		/// fades out. A 40-pixel-high bitmap at y 10 occupies 10-50, and its reflection occupies
		/// 50-90.
		/// </summary>
		public static void MirrorRegion(System.Drawing.Graphics gfx,System.Drawing.Bitmap contentToMirror,
			System.Drawing.Point point)
		{
			try
			{
				gfx.DrawImage(contentToMirror,point.X,point.Y,contentToMirror.Width,contentToMirror.Height);
				// A negative destination height flips the image; starting at y + 2 * Height makes
				// the copy end at y + Height, just below the original.
				gfx.DrawImage(contentToMirror,point.X,point.Y+contentToMirror.Height * 2,contentToMirror.Width,
					-contentToMirror.Height);
				System.Drawing.Rectangle rctMirror = new System.Drawing.Rectangle(point.X,point.Y + contentToMirror.Height,contentToMirror.Width,
					contentToMirror.Height);
				System.Drawing.Drawing2D.LinearGradientBrush gradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
					rctMirror,System.Drawing.Color.Transparent,System.Drawing.Color.White,90,true);
				gfx.FillRectangle(gradientBrush,rctMirror);

			}
			catch (Exception ex)
			{
				EvbeBex.Debug.WriteLogLine(ex);
			}
		}
	} // ende class
}
