using DevComponents.DotNetBar;

namespace WindowsApplication1
{
    /// <summary>
    /// The letter bar under the contact cards: one bubble button per letter A to Z, each named and
    /// captioned with its letter, so a click (ButtonClick, the button as sender) names the letter
    /// whose cards to scroll to.
    /// </summary>
    public class TextBubble : BubbleBar
    {
        public TextBubble()
        {
            for (char letter = 'A'; letter <= 'Z'; letter++)
            {
                BubbleButton button = new BubbleButton();
                button.Name = letter.ToString();
                button.Text = letter.ToString();
                Buttons.Add(button);
            }
        }
    }
}
