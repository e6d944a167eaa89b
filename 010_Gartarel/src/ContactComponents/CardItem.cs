/*
 * Pairs a card line with a role (none, label, value or header); ToString shows the role alone, or
 * the role followed by the line.
 */
namespace Gartarel.ContactComponents
{
    class CardItem
    {
        internal enum ItemTypes { None, Label, Value, Header }

        internal CardLine CardLine;
        internal ItemTypes ItemType;

        public override string ToString()
        {
            if (CardLine == null)
            {
                return ItemType.ToString();
            }
            else
            {
                return ItemType.ToString() + ": " + CardLine.ToString();
            }
        }

    }
}
