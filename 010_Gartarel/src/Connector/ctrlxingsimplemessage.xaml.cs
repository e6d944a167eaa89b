/*
 * Shows a text with an Ok button; MessageText sets the text and OkClicked tells the host the user
 * confirmed. ProceedControl only stores a Type for the caller, and this class never reads it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Gartarel.Connector
{
    /// <summary>
    /// Interaction logic for ctrlXingSimpleMessage.xaml
    /// </summary>
    public partial class ctrlXingSimpleMessage : UserControl
    {
        public event EventHandler OkClicked;

        public Type ProceedControl { get; set; }

        public ctrlXingSimpleMessage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rückruf beim anklicken des Buttons "Ok"
        /// </summary>
        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            if (OkClicked != null)
                OkClicked(this, new EventArgs());
        }


        public string MessageText
        {
            set
            {
                info.Text = value;
            }
        }
    }
}
