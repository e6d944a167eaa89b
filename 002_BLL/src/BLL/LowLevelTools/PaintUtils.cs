/*
 * GDI+ drawing helpers: small bordered gradient squares used as color swatches, rounded
 * rectangles, a speech bubble with a pointer, a two-tone glass bar, and image resizing that keeps
 * the aspect ratio. Each drawing method paints onto a Graphics the caller supplies and does not
 * dispose it. The square and glass methods derive lighter or darker shades from one base color
 * before filling.
 */
using System;

using System.Drawing;
using System.Drawing.Drawing2D;

namespace BLL.LowLevelTools
{
   public class PaintUtils
    {
        public static void PaintRoundFilledSquare(Graphics gfx, Color fillColor, int x, int y)
        {
            // Each channel is raised to 10 plus 1.4 times its value, capped at 255, so 100 becomes
            // 150 and 200 becomes 255. The 90-degree gradient runs from this lighter shade at the
            // top to fillColor at the bottom.
            Color color1 = Color.FromArgb(Math.Min(255, (int)(10 + fillColor.R * 1.4)), Math.Min(255, (int)(10 + fillColor.G * 1.4)), Math.Min(255, (int)(10 + fillColor.B * 1.4)));
            Color color2 = Color.Gray;
            // The 7x7 fill starts one pixel in. The four gray lines frame it but skip the corner
            // pixels, so the 9x9 swatch looks rounded.
            Rectangle cDemoBox = new Rectangle(x + 1, y + 1, 7, 7);
            using (LinearGradientBrush bgb = new LinearGradientBrush(cDemoBox, color1, fillColor, 90f))
            {
                gfx.FillRectangle(bgb, cDemoBox);
                using (Pen p = new Pen(color2))
                {
                    gfx.DrawLine(p, x + 1, y, x + 7, y);
                    gfx.DrawLine(p, x, y + 1, x, y + 7);
                    gfx.DrawLine(p, x + 8, y + 1, x + 8, y + 7);
                    gfx.DrawLine(p, x + 1, y + 8, x + 7, y + 8);

                }
            }
        }

        public static void PaintRoundFilledSquare(Graphics gfx, Color fillColor, int x, int y, int size)
        {
            Color color1 = Color.FromArgb(Math.Min(255, (int)(10 + fillColor.R * 1.4)), Math.Min(255, (int)(10 + fillColor.G * 1.4)), Math.Min(255, (int)(10 + fillColor.B * 1.4)));
            Color color2 = Color.Gray;
            Rectangle cDemoBox;
            // On an odd y the fill is one pixel taller; otherwise it is a square of side size-1.
            // It is framed by gray lines from x to x+size that again leave out the corners.
            if (y % 2 == 0)
            {
                cDemoBox = new Rectangle(x + 1, y + 1, size-1, size-1);
            }
            else
            {
                cDemoBox = new Rectangle(x + 1, y + 1, size-1, size);
            }
            using (LinearGradientBrush bgb = new LinearGradientBrush(cDemoBox, color1, fillColor, 90f))
            {
                gfx.FillRectangle(bgb, cDemoBox);
                using (Pen p = new Pen(color2))
                {
                    gfx.DrawLine(p, x + 1, y, x + size - 1, y);
                    gfx.DrawLine(p, x, y + 1, x, y + size - 1);
                    gfx.DrawLine(p, x + size, y + 1, x + size, y + size - 1);
                    gfx.DrawLine(p, x + 1, y + size, x + size - 1, y + size);

                }
            }
        }



        public static void DrawRoundedRectangle(Graphics g, Rectangle r, int d, Pen p)
        {
            GraphicsPath gp = new GraphicsPath();
            // d is the diameter of each corner arc. The arcs run clockwise from the top-left,
            // consecutive arcs in one figure are joined by straight lines, and the final line runs
            // back up the left side.
            gp.AddArc(r.X, r.Y, d, d, 180, 90);
            gp.AddArc(r.X + r.Width - d, r.Y, d, d, 270, 90);
            gp.AddArc(r.X + r.Width - d, r.Y + r.Height - d, d, d, 0, 90);
            gp.AddArc(r.X, r.Y + r.Height - d, d, d, 90, 90);
            gp.AddLine(r.X, r.Y + r.Height - d, r.X, r.Y + d / 2);
            g.DrawPath(p, gp);
        }

        public static void DrawRoundedRectangleFilled(Graphics g, Rectangle r, int d, Pen p, Brush b)
        {
            GraphicsPath gp = new GraphicsPath();
            gp.AddArc(r.X, r.Y, d, d, 180, 90);
            gp.AddArc(r.X + r.Width - d, r.Y, d, d, 270, 90);
            gp.AddArc(r.X + r.Width - d, r.Y + r.Height - d, d, d, 0, 90);
            gp.AddArc(r.X, r.Y + r.Height - d, d, d, 90, 90);
            gp.AddLine(r.X, r.Y + r.Height - d, r.X, r.Y + d / 2);
            // The path is filled first and then outlined, so the pen stays visible over the fill.
            g.FillPath(b, gp);
            g.DrawPath(p, gp);
        }

        public static void DrawSpeechBubble(Graphics g, Rectangle r, int d, Pen p, Color c1, Color c2, bool pointerOnTop, Point pointer, bool drawOutline)
        {
            
            GraphicsPath gp = new GraphicsPath();
            // The rectangle and the pointer are both shifted so that r starts at 0,0. The path is
            // built in that local space, so the bubble is drawn at the Graphics origin whatever
            // r's original position.
            pointer.Offset(-r.X, -r.Y);
            r.Offset(-r.X, -r.Y);
            
            using (Brush b = new LinearGradientBrush(r, c1, c2, 90, false))
            {
                // The body of the bubble ends ph pixels above the rectangle's bottom to leave room
                // for the pointer. The pointer is a triangle pw pixels wide whose tip sits at the
                // pointer's x.
                int pw = 19; // pointer width
                int ph = 9; // pointer height
                int xoffset = pointer.X - r.X;
                gp.AddArc(r.X, r.Y + 1, d, d, 180, 90);
                gp.AddArc(r.X + r.Width - d - 1, r.Y + 1, d, d, 270, 90);
                gp.AddArc(r.X + r.Width - d - 1, r.Y + r.Height - d - ph-1, d, d, 0, 90);
                gp.AddLine(r.X + xoffset + (pw / 2), r.Y + r.Height - d + ph - 1, r.X + xoffset, r.Y + r.Height - d + ph + ph - 1);
                gp.AddLine(r.X + xoffset - (pw / 2), r.Y + r.Height - d + ph - 1, r.X + d, r.Y + r.Height - d + ph - 1);
                gp.AddArc(r.X, r.Y + r.Height - d - ph-1, d, d, 90, 90);

                
                gp.AddLine(r.X, r.Y + r.Height - d - ph-1, r.X, r.Y + d / 2);

                if (pointerOnTop)
                {
                    // Flips the path vertically within the rectangle's height (y becomes Height -
                    // y), so the pointer ends up on top. The brush was created before the flip, so
                    // the gradient direction is unchanged.
                    gp.Transform(new Matrix(1, 0, 0, -1, 0, r.Height));
                }
                g.FillPath(b, gp);
                if (drawOutline)
                {
                    g.DrawPath(p, gp);
                }
            }
        }
        static Color GetGlassColorsForBrightColor(Color baseColor, out Color c1, out Color c2, out Color c3, out Color c4)
        {
            c1 = baseColor;
            // Each step darkens a channel by the factor 1 - (255 - value)/k, with k = 250, 550 and
            // 350 in turn. A channel of 200 goes to 156, then 127, then 80, while 255 stays 255
            // throughout, so darker inputs darken faster.
            c2 = Color.FromArgb((int)baseColor.A, (byte)(c1.R * (1 - (255 - c1.R) / 250d)), (byte)(c1.G * (1 - (255 - c1.G) / 250d)), (byte)(c1.B * (1 - (255 - c1.B) / 250d)));
            c3 = Color.FromArgb((int)baseColor.A, (byte)(c2.R * (1 - (255 - c2.R) / 550d)), (byte)(c2.G * (1 - (255 - c2.G) / 550d)), (byte)(c2.B * (1 - (255 - c2.B) / 550d)));
            c4 = Color.FromArgb((int)baseColor.A, (byte)(c3.R * (1 - (255 - c3.R) / 350d)), (byte)(c3.G * (1 - (255 - c3.G) / 350d)), (byte)(c3.B * (1 - (255 - c3.B) / 350d)));
            // baseColor comes back unchanged; the shades are returned through the out parameters.
            return baseColor;
        }
        public static void PaintHorizontalGlasBarBrightBase(Color baseColor, Graphics gfx, Rectangle rect)
        {
            Color c1;
            Color c2;
            Color c3;
            Color c4;
            baseColor = GetGlassColorsForBrightColor(baseColor, out c1, out c2, out c3, out c4);

            using (LinearGradientBrush lgb = new LinearGradientBrush(rect, Color.Black, Color.Black, 89.9f, false))
            {
                ColorBlend cb = new ColorBlend();
                // c1 fades to c2 over the top half, then c3 starts abruptly at 0.5 and fades to c4
                // at the bottom. The 89.9-degree angle makes the gradient run almost exactly top
                // to bottom.
                cb.Positions = new float[] { 0F, 0.49F, .5F, 1F };
                cb.Colors = new Color[]{ 
                    c1,
                    c2,
                    c3,
                    c4
                    };
                lgb.InterpolationColors = cb;
                gfx.FillRectangle(lgb, rect);
            }
        }
        #region Bitmap stuff
        public static Image ResizeImage(Image imgToResize, Size boundSize)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;


            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;

            // Scales by the smaller of the two ratios, so the result fits inside boundSize with
            // the aspect ratio kept. For example, 400x200 into 100x100 gives ratios 0.25 and 0.5,
            // so the result is 100x50. Ratios above 1 enlarge the image.
            nPercentW = ((float)boundSize.Width / (float)sourceWidth);
            nPercentH = ((float)boundSize.Height / (float)sourceHeight);
            if (nPercentH < nPercentW)
                nPercent = nPercentH;
            else
                nPercent = nPercentW;

            // The casts truncate, so the target sizes round down.
            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);
            
            Bitmap b = new Bitmap(destWidth, destHeight);
            Graphics g = Graphics.FromImage((Image)b);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
            g.Dispose();

            return (Image)b;
        }
        #endregion
    }
}
