#define BETA

using System;
using BLL;
using BLL.Trace;
using System.Windows.Forms;

namespace BLL.Utilities
{
    /// <summary>
    /// This exception has a list of public phrases and translation in many languages, identified by its error numbers
    /// </summary>
    public class PublicException : Exception
    {
        public int Number { get; set; }

        public PublicException(int number)
        {
            Number = number;
        }



        /// <summary>
        /// Get message and name by number
        /// </summary>
        /// <param name="p_texts">Place holders for the text with symbol {character}</param>

        public void ShowAndLog(params object[] p_texts)
        {
            // The number must be known to ErrorCollection; the placeholders in its text are filled
            // from p_texts.
            Error error = ErrorCollection.GetError(Number);

            string displayText = error.GetDisplayMessage(p_texts);
            
            Tracer.Instance.WriteLine("Exception: " + Number + " - " + error.Name + "\r\n" + displayText,
                                      Tracer.MessageTypes.Error);
            
            // The message box appears only in interactive runs under a Windows user data
            // directory, never in the service.
            if (App.IsWindowsService == false && App.DataDirMode == App.DataDirModes.WindowsUser)
            {
                MessageBox.Show(displayText);
            }            
        }
    }


}
