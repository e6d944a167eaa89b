/*
 * A plain two-column text holder whose ToString joins the columns with " - ".
 */
namespace Gartarel.ContactComponents
{
	public class CardLine
	{
		public string column1Text;
		public string column2Text;

        public CardLine()
		{
		}
        
		public override string ToString()
		{
            return column1Text + " - " + column2Text;
		}
	}
}
