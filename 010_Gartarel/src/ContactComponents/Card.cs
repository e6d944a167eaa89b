/*
 * Builds and hit-tests a contact card drawn on a WinForms control. Assigning Contact rebuilds the
 * list of label/value lines from the contact's fields, address blocks, e-mails, birthday and
 * custom fields, then recalculates the card height. Header and line heights are read from the
 * parent control's font, so the same metrics drive both the height calculation and GetCardItemAt,
 * which maps a point to the header, a label or a value cell. The line list and the height exist
 * only after Contact has been set at least once.
 */
using System;
using System.Collections.Generic;
using EvbeBex.ModelClasses;
using System.Drawing;
using System.Windows.Forms;

namespace Gartarel.ContactComponents
{
    //Alle zu einem Kontakt gehörenden Informationen sind in der Karte enthalten.
    public class Card
    {
        //Der Kopf der Karte (ist hier der Name des Kontakts).
        public string header;

        //Die einzelnen Zeilen der Karte.
        private List<CardLine> textLines;

        //Der Kontakt, dessen Informationen in der Karte stehen sollen.
        private Contact contact;

        //Das Control, auf dem die Karte gezeichnet wird.
        private Control parent;

        //Die Grenzkoordinaten der Karte.
        public Rectangle bounds = new Rectangle();

        //Die Breiten der beiden Spalten der Karte.
        int column1Width;
        int column2Width;

        //Liegt die Karte nicht innerhalb eines Tooltip?
        bool interactive;



        public Card(Control parent, int width, int column1Width, int column2Width)
        {
            //Parameter initialisieren.
            this.parent = parent;
            // Only the width is fixed here; the height is computed in FillCardLines and the
            // position of bounds is not set in this class.
            this.bounds.Width = width;
            // column1Width is the right edge of the label column that GetCardItemAt uses to tell
            // label clicks from value clicks.
            this.column1Width = column1Width;
            this.column2Width = column2Width;
        }
        //********************************



        //*** EIGENSCHAFTEN ***
        #region Eigenschaften

        //Liefert den Kontakt der Karte oder setzt einen neuen Kontakt.
        internal Contact Contact
        {
            get
            {
                return this.contact;
            }
            set
            {
                // The contact must not be null, because FillCardLines reads its fields directly;
                // every assignment, even of the same contact, discards the old lines and builds
                // new ones.
                this.contact = value;
                this.FillCardLines();
            }
        }
        //Höhe des Kopfes in Pixel.
        internal int HeaderHeight
        {
            get
            {
                // For a font height of 13 pixels the header is 25 pixels tall.
                return parent.Font.Height + 12;
            }
        }
        //Höhe einer Karten-Zeile in Pixel.
        internal int LineHeight
        {
            get
            {
                // With the same font a line is 16 pixels; both heights are read live, so a new
                // parent font changes hit-testing at once but bounds.Height only on the next
                // Contact assignment.
                return parent.Font.Height + 3;
            }
        }
        //Die einzelnen Textzeilen der Karte.
        internal List<CardLine> TextLines
        {
            get
            {
                return this.textLines;
            }
        }
        //Liegt die Karte nicht innerhalb einer ToolTip?
        internal bool Interactive
        {
            get
            {
                return this.interactive;
            }
            set
            {
                this.interactive = value;
            }
        }
        #endregion
        //********************************



        //*** METHODEN ***
        #region Methoden

        //Erstellt alle Zeilen, die auf der Karte angezeigt werden (aus den Informationen des aktuellen Kontakts) 
        //und befüllt damit die Zeilen-Liste.
        private void FillCardLines()
        {
            //Textzeilen-Liste initialisieren.
            this.textLines = new List<CardLine>();

            // Single-value entries pass false, so each non-empty one gets its own label, and the
            // returned flag is ignored.
            this.AddCardLine(false, Gartarel.Resources.Strings.CONTACT_COMPANY, this.contact.CompanyName);
            this.AddCardLine(false, Gartarel.Resources.Strings.CONTACT_DEPARTMENT, this.contact.Department);
            this.AddCardLine(false, Gartarel.Resources.Strings.CONTACT_TITLE, this.contact.Title);
            this.AddCardLine(false, Gartarel.Resources.Strings.CONTACT_JOBTITLE, this.contact.JobTitle);

            //-----------------------------
            bool lableset = false;
            if (contact.BusinessAddressInfoFilled)
            {
                lableset = false;
                // Splitting on the characters \r and \n separately leaves an empty entry inside
                // each CRLF pair; AddCardLine drops it, and only the first non-empty line carries
                // the label, e.g. "Main St 1\r\nTown" gives a labelled Main St 1 row and an
                // unlabelled Town row.
                foreach (string line in contact.BusinessAddressInfo.Split("\r\n".ToCharArray()))
                    lableset = AddCardLine(lableset, Gartarel.Resources.Strings.CONTACT_BUSINESS_ADDR, line);
            }

            //-----------------------------
            this.AddCardLine(false, Gartarel.Resources.Strings.CONTACT_PRIMARY_TELEPHONE, this.contact.PrimaryTelephoneNumber);
            this.AddCardLine(false, Gartarel.Resources.Strings.CONTACT_BUSINESS_TELEPHONE, this.contact.BusinessTelephoneNumber);
            this.AddCardLine(false, Gartarel.Resources.Strings.CONTACT_BUSINESS_MOBILE_TELEPHONE, this.contact.BusinessMobileTelephoneNumber);
            this.AddCardLine(false, Gartarel.Resources.Strings.CONTACT_BUSINESS_FAX, this.contact.BusinessFaxNumber);
            this.AddCardLine(false, Gartarel.Resources.Strings.CONTACT_CAR_TELEPHONE, this.contact.CarTelephoneNumber);
            this.AddCardLine(false, Gartarel.Resources.Strings.CONTACT_PAGER, this.contact.PagerNumber);

            //-----------------------------
            if (!string.IsNullOrEmpty(this.contact.Email1Address) || !string.IsNullOrEmpty(this.contact.Email2Address) || !string.IsNullOrEmpty(this.contact.Email3Address))
            {
                // The label goes to the first non-empty address, so if only Email2 is filled, its
                // line still gets the label.
                lableset = false;
                lableset = AddCardLine(lableset, Gartarel.Resources.Strings.CONTACT_EMAIL, this.contact.Email1Address);
                lableset = AddCardLine(lableset, Gartarel.Resources.Strings.CONTACT_EMAIL, this.contact.Email2Address);
                lableset = AddCardLine(lableset, Gartarel.Resources.Strings.CONTACT_EMAIL, this.contact.Email3Address);
            }

            //-----------------------------
            if (contact.PrivateAddressInfoFilled)
            {
                // The flag is reset so the private address block gets its own label even after the
                // e-mail block has used one.
                lableset = false;
                foreach (string line in contact.PrivateAddressInfo.Split("\r\n".ToCharArray()))
                    lableset = AddCardLine(lableset, Gartarel.Resources.Strings.CONTACT_PRIVATE_ADDR , line);
            }

            this.AddCardLine(false, Gartarel.Resources.Strings.CONTACT_PRIVATE_MOBILE_TELEPHONE, this.contact.PrivateMobileTelephoneNumber);
            this.AddCardLine(false, Gartarel.Resources.Strings.CONTACT_PRIVATE_TELEPHONE, this.contact.PrivatePhoneNumber); 


            //-----------------------------
            this.AddCardLine(false, Gartarel.Resources.Strings.CONTACT_WEBPAGE, this.contact.WebPage);
            CardLine birthdayline;
            // DateTime.MinValue marks a missing birthday; this line is added directly, bypassing
            // AddCardLine, and the date uses the current culture's short date pattern.
            if (contact.Birthday != DateTime.MinValue)
            {
                birthdayline = new CardLine();
                birthdayline.column1Text = Gartarel.Resources.Strings.CONTACT_BIRTHDAY ;
                birthdayline.column2Text = contact.Birthday.ToShortDateString();
                this.textLines.Add(birthdayline);
            }

            //Benutzerdefinierten Felder initialisieren.
            InfoItemCollection customFields = Model.Instance.GetCustomContactFields(true, false);
            if (customFields != null)
            {
                //Die benutzerdefinierten Felder durchlaufen.
                foreach (CustomContactField customField in customFields.Values)
                {
                    //Wert des Feldes ermitteln.
                    object customValue = null;
                    // Fields the contact has no entry for, or whose value is null, produce no
                    // line; other values are shown via ToString under the field's name, and
                    // AddCardLine still drops results that are empty or only spaces.
                    if (contact.CustomValues != null && contact.CustomValues.ContainsKey (customField.ItemId))
                    {
                        customValue = contact.CustomValues[customField.ItemId];
                        //Wenn ein Wert verfügbar ist, diesen auf der Karte vermerken.
                        if (customValue != null)
                            this.AddCardLine (false,  customField.Name , customValue.ToString ())  ;
                    }
                }
            }

            //Höhe der Karte neu berechnen.
            this.bounds.Height = this.HeaderHeight + (this.textLines.Count * this.LineHeight) + 5;
        }
        //-------------------------------------------------
        //Fügt der Karte eine neue Zeile hinzu.
        //Wenn die Kartenzeile aus einem Mehrzeiligeneintrag stammt (zb AddresseninfoText) 
        //, wird labelSet true zurückgegeben und als Parameter übergeben false bei den weiteren Zeilen 
        //um das Label nur einmalig anzugeben.
        private bool AddCardLine(bool labelSet , string label , string value )
        {
            //Nur Nicht-Leere Zeilen hinzufügen.
            if (!string.IsNullOrEmpty(value) && value.Replace(" ", "").Length > 0)
            {
                // Each added line adds LineHeight to the height computed at the end of
                // FillCardLines, e.g. 4 lines with a 13-pixel font give 25 + 4 * 16 + 5 = 94
                // pixels.
                CardLine line = new CardLine ();
                // Only spaces are stripped for the emptiness test above, so a value made of tabs
                // still produces a line.
                if (labelSet == false)
                {
                    line.column1Text = label;
                    labelSet = true ;
                }
                line.column2Text = value;
                this.textLines.Add(line);
            }
            // The result is true once this or an earlier line of the block has taken the label,
            // otherwise the flag passed in.
            return labelSet;
        }
        //-------------------------------------------------
        private string GetShortenedText(string text, float width)
        {
            try
            {
                // The Graphics object comes from the parent so measurements match its font, and
                // the using block disposes it after measuring.
                using (Graphics g = parent.CreateGraphics())
                {
                // Text strictly narrower than the width is returned unchanged, without an
                // ellipsis.
                if (g.MeasureString(text, parent.Font).Width < width)
                    return text;

                // One character is removed per step and the ellipsis width is added to each
                // measurement, so the returned text plus "..." fits within width.
                string shortenedText = text.Substring(0, text.Length - 1);
                float threeDotsWidth = g.MeasureString("...", parent.Font).Width;

                while (g.MeasureString(shortenedText, parent.Font).Width + threeDotsWidth > width)
                {
                    shortenedText = shortenedText.Substring(0, shortenedText.Length - 1);
                }
                return shortenedText + "...";
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a Substring call once the string has no characters
                // left, is logged and the original unshortened text is returned.
                EvbeBex.Debug.WriteLogLine (ex);
                return text;
            }
        }
        //-------------------------------------------------
        internal CardItem GetCardItemAt(Point point)
        {
            try
            {
                // Rectangle.Contains includes the top and left edges but excludes the right and
                // bottom ones.
                if (this.bounds.Contains(point))
                {
                    //Header-Rahmen?
                    if (point.Y <= this.bounds.Top + this.HeaderHeight)
                    {
                        // The header test uses <=, so the pixel row at Top + HeaderHeight still
                        // counts as header.
                        CardItem cardItem = new CardItem();
                        cardItem.CardLine = null;
                        cardItem.ItemType = CardItem.ItemTypes.Header;

                        return cardItem;
                    }

                    //Zeile und Spalte ermitteln.
                    int relativeY = point.Y - this.bounds.Top - this.HeaderHeight;
                    int relativeX = point.X - this.bounds.Left;

                    // Example with Top 0, a 13-pixel font and 4 lines: y = 60 gives relativeY 35
                    // and lineNum 2, the third line, while y from 89 to 93 in the bottom padding
                    // gives lineNum 4, equal to Count, and so null.
                    int lineNum = relativeY / this.LineHeight;

                    //In einer Informationszeile?
                    if (lineNum >= 0 && lineNum < this.textLines.Count)
                    {
                        CardItem cardItem = new CardItem();
                        cardItem.CardLine = this.textLines[lineNum];

                        // Everything right of column1Width inside the card counts as a value.
                        if (relativeX <= this.column1Width)
                            cardItem.ItemType = CardItem.ItemTypes.Label;
                        else
                            cardItem.ItemType = CardItem.ItemTypes.Value;

                        return cardItem;
                    }
                    else
                        //Nicht in einer Kartenzeile.
                        return null;
                }
                else
                    //Nicht in der Karte.
                    return null;
            }
            catch (Exception ex)
            {
                // A failure is logged and treated as a point outside any item.
                EvbeBex.Debug.WriteLogLine (ex);
                return null;
            }
        }
        #endregion
        //********************************

    }
}
