/*
 * Lays out one card per contact of the parent folder in vertical columns that run left to right,
 * and paints them behind a horizontal scroll bar that moves one whole column per step. UpdateData
 * builds the card list and gives each card its bounds in unscrolled layout coordinates. OnPaint,
 * GetCardAtPoint, ScrollIntoView and MouseMove convert between those and client coordinates using
 * hScrollBar.Value * ColumnWidth. Mouse handlers track the card and item under the pointer, and
 * send selection, context menu, link and edit or new requests to the parent folder. A map from
 * each header's first letter to its column lets key presses and bubble buttons jump the scroll
 * bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using DevComponents.DotNetBar;

using Gartarel.Components;
using Gartarel.Configuration;
using Gartarel.Resources;

using EvbeBex;
using EvbeBex.ModelClasses;

namespace Gartarel.ContactComponents
{
    public class Cards : UserControl
    {
        // Data
        private List<Card> cards;
        private int columnWidth;
        /// <summary>
        /// Horizontal offsets inside a card: the label column runs from t1 to t2 and the value
        /// column from t3 to t4. Only the ColumnWidth setter assigns them.
        /// </summary>
        private int t1;
        private int t2;
        private int t3;
        private int t4;
        /// <summary>
        /// Gap in pixels between cards and around each column; it is also taken twice off the
        /// column width to get the card width.
        /// </summary>
        private int spacing = 8;
        private int columnCount = 1;
        private Font headerFont;

        // Parent
        private ContactFolder parentFolder;

        // Aux
        private Hashtable alphabetColumn;
        private SolidBrush containerBackBrush;
        private SolidBrush cardHeaderBackBrush;
        private SolidBrush cardHeaderSelectionBruch;
        /// <summary>
        /// Card and item under the pointer after the latest and the previous MouseMove; comparing
        /// the two pairs decides whether to repaint. PaintCard and the click handler read the
        /// current hotItem.
        /// </summary>
        private Card prevHotCard = null;
        private CardItem prevHotItem = null;
        private Card hotCard = null;
        private CardItem hotItem = null;

        // Designer
        private IContainer components;
        private HScrollBar hScrollBar;
        private WindowsApplication1.TextBubble textBubble;

        /// <summary>
        /// The parent folder supplies the contacts, the selection and the callbacks used by the
        /// mouse handlers.
        /// </summary>
        public Cards(ContactFolder parentFolder)
        {
            this.parentFolder = parentFolder;

            InitializeComponent();

            // Instance setup
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // Together with UserPaint, all drawing happens in OnPaint into an off-screen buffer,
            // so hover and scroll repaints do not flicker.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            // Goes through the setter so t1..t4 are computed; spacing already holds 8 from its
            // initializer, giving a column of 272 and a card of 256.
            ColumnWidth = 256 + 2 * spacing;
            headerFont = new Font(this.Font.FontFamily, this.Font.Size + 1);
            containerBackBrush = new SolidBrush(this.BackColor);
            cardHeaderBackBrush = new SolidBrush(Color.LightGray);
            cardHeaderSelectionBruch = new SolidBrush(Color.LightGray);

            // Every change of Value repaints at once, including the jumps made by ScrollIntoView
            // and the alphabet handlers.
            hScrollBar.ValueChanged += new EventHandler(hScrollBar_ValueChanged);
        }

        private void hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            this.Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics gfx = e.Graphics;

            // Without a local configuration nothing is drawn, not even the background.
            if (Controller.ConfigLocal == null)
                return;

            gfx.TextRenderingHint = Controller.ConfigLocal.textRenderingHint;

            if ((Controller.ConfigLocal.useBgImage) && (Controller.ConfigLocal.bgImage != null))
                gfx.DrawImage(Controller.ConfigLocal.bgImage, this.Bounds);
            else
            {
                // An angle of 90 degrees runs the gradient from the start colour at the top to the
                // end colour at the bottom.
                LinearGradientBrush popupBrush = new LinearGradientBrush(this.Bounds,
                    Gartarel.Configuration.ConfigurationLocal.ColorTable.Bar.PopupToolbarBackground.Start,
                    Gartarel.Configuration.ConfigurationLocal.ColorTable.Bar.PopupToolbarBackground.End,
                    90f, false);
                gfx.FillRectangle(popupBrush, this.Bounds);
            }

            // Cards exist only after UpdateData, so before that only the background shows.
            if (cards == null)
                return;

            // Clips away the scroll bar strip at the bottom and the rightmost two pixels.
            Rectangle R = new Rectangle(0, 0,
                this.ClientRectangle.Width - 2,
                this.ClientRectangle.Height - hScrollBar.Height);

            gfx.SetClip(R);

            int firstColumn = hScrollBar.Value;
            // Example: Value 2 with ColumnWidth 272 gives xOffset -544, so a card laid out at X
            // 552 is drawn at X 8.
            int xOffset = - firstColumn * ColumnWidth;

            foreach (Card card in cards)
            {
                // Cards whose left edge lies left of the view or past its right edge are skipped.
                // A card that starts inside the view but runs past the right edge is still drawn
                // and cut off by the clip.
                if (card.bounds.X + xOffset < 0)
                    continue;

                if (card.bounds.X + xOffset > this.ClientRectangle.Width)
                    continue;

                // Underlining in PaintCard is based on the hotItem field, not on this argument.
                PaintCard(gfx, card, xOffset, null);
            }

            gfx.ResetClip();
        }

        // Geometry Routines

        private GraphicsPath GetTabPath(Rectangle bounds, int tabWidth, int tabHeight)
        {
            // Builds the open outline of the header tab. It runs up the left side from the tab's
            // bottom, around a top-left arc of diameter 8, along the top, around a top-right arc,
            // and down to one pixel above the tab's bottom.
            int r = 8;

            int x = bounds.X;
            int y = bounds.Y;
            int w = bounds.Width;
            int h = bounds.Height;

            int x1 = tabWidth;
            int y1 = tabHeight;

            GraphicsPath path = new GraphicsPath();
            path.AddLine(x, y + y1, x, y + r / 2);
            path.AddArc(x, y, r, r, 180, 90);
            path.AddLine(x + r / 2, y, x + x1 - r, y);
            path.AddArc(x + x1 - r, y, r, r, 270, 90);
            path.AddLine(x + x1, y + r / 2, x + x1, y + y1 - 1);

            return path;
        }

        /// <summary>
        /// Continues the tab outline into the whole card. It runs along the body's top edge from
        /// just right of the tab, then uses corners of radius 2 down the right side and back along
        /// the bottom. CloseAllFigures then joins the bottom-left arc to the tab's start on the
        /// left edge.
        /// </summary>
        private GraphicsPath GetCardPath(Rectangle bounds, int tabWidth, int tabHeight)
        {
            int r = 2;

            int x = bounds.X;
            int y = bounds.Y;
            int w = bounds.Width - 1;
            // Width and height are reduced by one so the right and bottom strokes fall inside the
            // bounds.
            int h = bounds.Height - 1;

            int x1 = tabWidth;
            int y1 = tabHeight;

            GraphicsPath path = GetTabPath(bounds, tabWidth, tabHeight);

            path.AddLine(x + x1 + 1, y + y1, x + w - r / 2, y + y1);
            path.AddArc(x + w - r, y + y1, r, r, 270, 90);
            path.AddLine(x + w, y + y1 + r / 2, x + w, y + h - r / 2);
            path.AddArc(x + w - r, y + h - r, r, r, 0, 90);
            path.AddLine(x + w - r, y + h, x + r / 2, y + h);
            path.AddArc(x, y + h - r, r, r, 90, 90);
            path.CloseAllFigures();

            return path;
        }

        /// <summary>
        /// Fills the card shape, outlines it and writes the header into the tab. Selected cards get
        /// the glass fill in the pressed-button colours; others get a white gradient; both use the
        /// configured opacity.
        /// </summary>
        private void PaintCardSkeleton(Graphics gfx, Rectangle rect, string text, bool selected,
                Color outlineColor, Color gradientBright, Color gradientDark)
        {
            Font f = null;
            if (selected)
                f = new Font(this.Font, FontStyle.Bold);
            else
                f = this.Font;

            // The tab is the text width plus 10 pixels, capped at half the card. A long name on a
            // 256-wide card gives a 128-wide tab, and the text is trimmed with an ellipsis. The
            // height uses the regular font even when the text is bold.
            int tabWidth = Math.Min((int)gfx.MeasureString(text, f).Width + 10, rect.Width/2);
            int tabHeight = this.Font.Height + 8;

            GraphicsPath tabPath = GetTabPath(rect, tabWidth, tabHeight);
            GraphicsPath path = GetCardPath(rect, tabWidth, tabHeight);

            Rectangle tabRect = new Rectangle(rect.X, rect.Y, tabWidth, tabHeight);

            if (selected)
                ComponentTools.FillGlasPath(gfx, rect, path,
                    Configuration.ConfigurationLocal.ColorTable.ButtonItemColors["Office2007WithBackground"].Pressed.TopBackground,
                    Configuration.ConfigurationLocal.ColorTable.ButtonItemColors["Office2007WithBackground"].Pressed.BottomBackground,
                    Controller.ConfigLocal.appoOpacity);
            else
                ComponentTools.FillGradientPath(gfx, rect, path,
                    Color.White, Color.WhiteSmoke, Controller.ConfigLocal.appoOpacity);

            // The pen is disposed right after drawing.
            Pen outline = new Pen(outlineColor);
            gfx.DrawPath(outline, path);
            outline.Dispose();

            // The header text
            if (!String.IsNullOrEmpty(text))
            {
                SolidBrush sf = new SolidBrush(Color.Black);
                StringFormat sformat = new StringFormat();
                sformat.Alignment = StringAlignment.Center;
                sformat.Trimming = StringTrimming.EllipsisCharacter;
                sformat.LineAlignment = StringAlignment.Center;

                gfx.DrawString(text, f, sf, new Rectangle(rect.X, rect.Y, tabWidth, tabHeight), sformat);
                sf.Dispose();
                sformat.Dispose();
            }
        }

        /// <summary>
        /// Draws one card shifted by the scroll offset. Exceptions are logged here, so OnPaint goes
        /// on with the remaining cards.
        /// </summary>
        private void PaintCard(Graphics gfx, Card card, int xOffset, CardItem hotItem)
        {
            try
            {
                Rectangle rect = card.bounds;
                rect.Offset(xOffset, 0);

                Rectangle hrect = new Rectangle(rect.X, rect.Y, rect.Width, card.HeaderHeight);

                // The header text comes from Contact.ToString() and the selected look from the
                // parent folder's SelectedContacts.
                PaintCardSkeleton(gfx, rect, card.Contact.ToString(), parentFolder.SelectedContacts.Contains(card.Contact),
                    Color.FromArgb(220, 220, 220),
                    Configuration.ConfigurationLocal.ColorTable.RibbonBar.MouseOver.TopBackground.Start,
                    Configuration.ConfigurationLocal.ColorTable.RibbonBar.MouseOver.TopBackground.End
                    );

                // Text lines start one pixel below the header area of height card.HeaderHeight.
                int y = hrect.Bottom + 1;

                // Contact Lines
                foreach (CardLine line in card.TextLines)
                {
                    // Each line has a label cell and a value cell positioned from the card's left
                    // edge; a height of LineHeight minus one leaves a one-pixel gap between lines.
                    RectangleF rect1 = new RectangleF(rect.X + t1, y, t2 - t1, card.LineHeight - 1);
                    RectangleF rect2 = new RectangleF(rect.X + t3, y, t4 - t3, card.LineHeight - 1);

                    gfx.DrawString(line.column1Text, this.Font, Brushes.Black, rect1);

                    // Underlines the value only for the line under the pointer, only when the
                    // pointer is over its value, and only for a web page line or a value
                    // containing "@". Cards_MouseClick uses the same test to open the link.
                    if ((this.hotItem != null) && (this.hotItem.CardLine == line) &&
                        (this.hotItem.ItemType == CardItem.ItemTypes.Value) &&
                            ((this.hotItem.CardLine.column1Text == Strings.CONTACT_WEBPAGE) ||
                                (this.hotItem.CardLine.column2Text.Contains("@"))))
                    {
                        Font f = new Font(this.Font, FontStyle.Underline);
                        gfx.DrawString(line.column2Text, f, Brushes.Black, rect2);
                    }
                    else
                    {
                        gfx.DrawString(line.column2Text, this.Font, Brushes.Black, rect2);
                    }

                    y += card.LineHeight;
                }
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        /// <summary>
        /// The setter recomputes the text column offsets. Example: 272 gives CardWidth 256, t1 3,
        /// t2 125, t3 131 and t4 255, so the label column is 122 wide and the value column 124.
        /// </summary>
        public int ColumnWidth
        {
            get { return columnWidth; }
            set
            {
                columnWidth = value;
                t1 = 3;
                t2 = CardWidth / 2 - t1;
                t3 = t2 + 2 * t1;
                t4 = CardWidth - 1;
            }
        }

        public int CardWidth
        {
            get { return this.ColumnWidth - 2 * spacing; }
        }

        private List<Contact> Contacts
        {
            // Read from the parent folder on every access, so UpdateData always uses its current
            // list.
            get { return parentFolder.contacts; }
        }

        /// <summary>
        /// Turns a client point into layout coordinates by adding the scrolled pixels, then returns
        /// the first card containing it. It returns null before UpdateData, over gaps, or on an
        /// exception.
        /// </summary>
        private Card GetCardAtPoint(Point point)
        {
            try
            {
                if (cards == null)
                    return null;

                Point p = point;
                p.Offset(hScrollBar.Value * ColumnWidth, 0);

                foreach (Card card in cards)
                {
                    if (card.bounds.Contains(p))
                        return card;
                }

                return null;
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                return null;
            }
        }

        /// <summary>
        /// Builds the visible area in layout coordinates and tests only the card's top-left corner.
        /// If that corner is outside, the card's column becomes the first one shown; for example X
        /// 552 with width 272 gives column 2.
        /// </summary>
        private void ScrollIntoView(Card card)
        {
            try
            {
                int left = hScrollBar.Value * ColumnWidth;
                int right = left + this.ClientRectangle.Width;

                Rectangle viewRect = new Rectangle(left, this.ClientRectangle.Y,
                    right - left, this.ClientRectangle.Height - hScrollBar.Height);

                Point point = card.bounds.Location;
                if (!viewRect.Contains(point))
                {
                    int firstColumn = point.X / ColumnWidth;
                    hScrollBar.Value = firstColumn;
                }
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        #region public methods

        /// <summary>
        /// Rebuilds all cards and their positions from the parent's contacts. Column breaks depend
        /// on the client height at the time of the call.
        /// </summary>
        public void UpdateData()
        {
            try
            {
                // The letter map is reset first, so no old letters remain. A null contact list
                // leaves an empty card list and returns without touching the scroll bar.
                alphabetColumn = new Hashtable();
                if (Contacts != null)
                    cards = new List<Card>(Contacts.Count);
                else
                {
                    cards = new List<Card>();
                    return;
                }

                int columnIndex = 0;
                Point columnPoint = new Point(spacing, spacing);

                Card visibleCard = null;

                foreach (Contact contact in Contacts)
                {
                    // The card gets its width and the widths of its two text columns; its bounds
                    // height is read just below, before the card is placed.
                    Card card = new Card(this, this.CardWidth, t2 - t1, t4 - t3);
                    // The header always holds ", ", so taking its first character for the letter
                    // map cannot fail; an empty last name makes the key ",".
                    card.header = contact.LastName + ", " + contact.FirstName;
                    card.Contact = contact;
                    // The first selected contact's card is remembered so the view can scroll to it
                    // after layout.
                    if (contact == parentFolder.FirstSelectedContact)
                        visibleCard = card;

                    // A card stays in the current column only if its bottom ends above the scroll
                    // bar and the text bubble; otherwise it opens the next column at the top.
                    // Example: height 561 minus 17 and 19 gives 525, so a 130-high card at Y 400
                    // (bottom 530) moves on. The letter map then keys each first letter to the
                    // column of the first card that has it.
                    if (columnPoint.Y + card.bounds.Height < this.ClientRectangle.Height - hScrollBar.Height - textBubble.Height)
                    {
                        card.bounds.X = columnPoint.X;
                        card.bounds.Y = columnPoint.Y;
                        columnPoint.Y += card.bounds.Height + spacing;
                    }
                    else
                    {
                        columnIndex++;

                        columnPoint.X = spacing + (columnIndex * ColumnWidth);
                        columnPoint.Y = spacing;

                        card.bounds.X = columnPoint.X;
                        card.bounds.Y = columnPoint.Y;

                        columnPoint.Y += card.bounds.Height + spacing;
                    }

                    // Alphabet Markers
                    if (!alphabetColumn.ContainsKey(card.header.Substring(0, 1).ToUpper()))
                        alphabetColumn.Add(card.header.Substring(0, 1).ToUpper(), columnIndex);

                    cards.Add(card);
                }

                // columnIndex is the zero-based index of the last column used.
                columnCount = columnIndex + 1;

                hScrollBar.Maximum = columnCount;
                // Large change is the number of whole columns that fit, for example 895 / 272 = 3.
                hScrollBar.LargeChange = this.ClientRectangle.Width / this.ColumnWidth;

                if (visibleCard != null)
                    ScrollIntoView(visibleCard);
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        #endregion

        #region Events

        private void CardContainer_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The sender must be a ToolStripButton whose text is the letter; letters with no card are
        /// ignored.
        /// </summary>
        private void AlphabetButtonClick(object sender, EventArgs e)
        {
            ToolStripButton b = (ToolStripButton)sender;
            if (alphabetColumn != null && alphabetColumn.ContainsKey(b.Text))
            {
                int column = (int)alphabetColumn[b.Text];
                hScrollBar.Value = column;
            }
        }

        /// <summary>
        /// Repaints only when the hot card changes, when an item appears or disappears, or when the
        /// hot item moves to another line, not on every pixel of movement.
        /// </summary>
        private void Cards_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                hotCard = GetCardAtPoint(e.Location);
                if (hotCard != null)
                {
                    Point p = e.Location;
                    // Item hit testing uses layout coordinates, just like the card lookup.
                    p.Offset(hScrollBar.Value * this.ColumnWidth, 0);
                    hotItem = hotCard.GetCardItemAt(p);
                }
                else
                    hotItem = null;

                if (hotCard != prevHotCard
                    || (prevHotItem == null && hotItem != null)
                    || (hotItem == null && prevHotItem != null)
                    || (hotItem != null && prevHotItem != null && hotItem.CardLine != prevHotItem.CardLine))
                    this.Refresh();

                prevHotCard = hotCard;
                prevHotItem = hotItem;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        private void Cards_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // The selection changes before the menu or link actions, so they act on the
                // clicked card. Only Ctrl on its own counts, since ModifierKeys must equal
                // Keys.Control exactly.
                Card card = GetCardAtPoint(e.Location);
                if (card != null)
                    parentFolder.AddSelection(card.Contact, ModifierKeys == Keys.Control);
                else
                    parentFolder.ClearSelection();

                this.Refresh();

                if (e.Button == MouseButtons.Right)
                    parentFolder.ShowContactContextMenu();
                else if (e.Button == MouseButtons.Left)
                {
                    // Click events
                    if ((this.hotItem != null) && (this.hotItem.CardLine != null) && (this.hotItem.ItemType == CardItem.ItemTypes.Value))
                    {
                        // The web page test comes first, so a web page value containing "@" opens
                        // as a web page. Both tests use hotItem from the last MouseMove.
                        if (!String.IsNullOrEmpty(this.hotItem.CardLine.column1Text) &&
                            this.hotItem.CardLine.column1Text == Strings.CONTACT_WEBPAGE)
                        {
                            // Web page clicked
                            parentFolder.webpageContactClicked(this.hotItem.CardLine.column2Text);
                        }
                        else if (!String.IsNullOrEmpty(this.hotItem.CardLine.column2Text) &&
                            this.hotItem.CardLine.column2Text.Contains("@"))
                        {
                            // Email link clicked
                            parentFolder.EmailLinkClicked(this.hotItem.CardLine.column2Text);
                        }                        
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Updates the selection like a click, then asks to edit the first selected contact. If no
        /// contact is selected, it asks for a new contact instead; each callback is called only
        /// when assigned.
        /// </summary>
        private void Cards_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Card card = GetCardAtPoint(e.Location);
            if (card != null)
                parentFolder.AddSelection(card.Contact, ModifierKeys == Keys.Control);
            else
                parentFolder.ClearSelection();

            this.Refresh();

            if (parentFolder.FirstSelectedContact == null)
            {
                if (parentFolder.newContactClicked != null)
                    parentFolder.newContactClicked();
            }
            else
            {
                if (parentFolder.editContactClicked != null)
                    parentFolder.editContactClicked(parentFolder.FirstSelectedContact);
            }
        }

        private void Cards_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The typed character is upper-cased to match the keys of the letter map; characters
            // that start no header do nothing.
            string c = e.KeyChar.ToString().ToUpper();
            if (alphabetColumn != null && alphabetColumn.ContainsKey(c))
            {
                int column = (int)alphabetColumn[c];
                hScrollBar.Value = column;
            }
        }

        private void textBubble_ButtonClick(object sender, ClickEventArgs e)
        {
            DevComponents.DotNetBar.BubbleButton b = sender as DevComponents.DotNetBar.BubbleButton;
            if (b != null)
            {
                // The bubble button's Name is used as the letter key.
                string c = b.Name;
                if (alphabetColumn != null && alphabetColumn.ContainsKey(c))
                {
                    int column = (int)alphabetColumn[c];
                    hScrollBar.Value = column;
                }
            }
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Both the scroll bar and the text bubble dock to the bottom, with the bubble just above
        /// the scroll bar; the mouse, key and bubble handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.hScrollBar = new HScrollBar();
            this.textBubble = new WindowsApplication1.TextBubble();
            ((ISupportInitialize)(this.textBubble)).BeginInit();
            this.SuspendLayout();
            // 
            // hScrollBar
            // 
            this.hScrollBar.Dock = DockStyle.Bottom;
            this.hScrollBar.Location = new Point(0, 544);
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Size = new Size(895, 17);
            this.hScrollBar.TabIndex = 0;
            // 
            // textBubble
            // 
            this.textBubble.Alignment = eBubbleButtonAlignment.Bottom;
            this.textBubble.AntiAlias = true;
            this.textBubble.BackColor = Color.White;
            this.textBubble.ButtonBackAreaStyle.BackColor = Color.Transparent;
            this.textBubble.ButtonBackAreaStyle.BorderBottomWidth = 1;
            this.textBubble.ButtonBackAreaStyle.BorderColor = Color.FromArgb(180, 245, 245, 245);
            this.textBubble.ButtonBackAreaStyle.BorderLeftWidth = 1;
            this.textBubble.ButtonBackAreaStyle.BorderRightWidth = 1;
            this.textBubble.ButtonBackAreaStyle.BorderTopWidth = 1;
            this.textBubble.ButtonBackAreaStyle.PaddingBottom = 3;
            this.textBubble.ButtonBackAreaStyle.PaddingLeft = 3;
            this.textBubble.ButtonBackAreaStyle.PaddingRight = 3;
            this.textBubble.ButtonBackAreaStyle.PaddingTop = 3;
            this.textBubble.Dock = DockStyle.Bottom;
            this.textBubble.ImageSizeLarge = new Size(32, 32);
            this.textBubble.ImageSizeNormal = new Size(13, 13);
            this.textBubble.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.textBubble.Location = new Point(0, 525);
            this.textBubble.MouseOverTabColors.BorderColor = SystemColors.Highlight;
            this.textBubble.Name = "textBubble";
            this.textBubble.SelectedTabColors.BorderColor = Color.Black;
            this.textBubble.Size = new Size(895, 19);
            this.textBubble.TabIndex = 1;
            this.textBubble.TabsVisible = false;
            this.textBubble.Text = "textBubble1";
            this.textBubble.TextHeightLarge = 32;
            this.textBubble.TextHeightNormal = 13;
            this.textBubble.ButtonClick += new ClickEventHandler(this.textBubble_ButtonClick);
            // 
            // Cards
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.textBubble);
            this.Controls.Add(this.hScrollBar);
            this.DoubleBuffered = true;
            this.Name = "Cards";
            this.Size = new Size(895, 561);
            this.Load += new EventHandler(this.CardContainer_Load);
            this.MouseMove += new MouseEventHandler(this.Cards_MouseMove);
            this.MouseClick += new MouseEventHandler(this.Cards_MouseClick);
            this.MouseDoubleClick += new MouseEventHandler(this.Cards_MouseDoubleClick);
            this.KeyPress += new KeyPressEventHandler(this.Cards_KeyPress);
            ((ISupportInitialize)(this.textBubble)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
