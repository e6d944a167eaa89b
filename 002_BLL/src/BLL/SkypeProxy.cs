/*
 * Places Skype calls through the system handler for skype: URIs, behind one lazily created
 * instance. Call passes the number through NormalizeTarget, which strips formatting, cuts a
 * trailing bracket note and adds an international prefix based on the initial system culture. It
 * then starts the resulting URI with Process.Start, while GetFocus starts a bare skype: URI.
 */
using System;
using System.Diagnostics;
using System.Text;
using BLL.Config;
using BLL.Resources;
using BLL.Trace;

namespace  BLL
{


    /// <summary>
    /// Client Singleton for Skype Local API.
    /// </summary>
    public class SkypeProxy
    {
        private static SkypeProxy skypeProx;


        private SkypeProxy()
        {
           
        }

        /// <summary>
        /// This property allows access to the only allowed instance of the Skype Client.
        /// </summary>
        public static SkypeProxy Instance
        {
            get
            {
                // Created on first access; every later read returns the same object.
                if (skypeProx == null)
                {
                    skypeProx = new SkypeProxy();
                }

                return skypeProx;
            }
        }

        public bool ConectTimeout()
        {
            return true;
        }

        public void Disconnect()
        {
        }

        /// <summary>
        /// Make Phone Number international
        /// </summary>
        public string NormalizeTarget(string target)
        {
            try
            {
                target = target.Replace(" ", "");


                // Separators are stripped only when the number starts with a digit, '+' or '(';
                // other input, such as a Skype name, keeps all its characters.
                if (target.StartsWith("+") ||
                    target.StartsWith("0") ||
                    target.StartsWith("1") ||
                    target.StartsWith("2") ||
                    target.StartsWith("3") ||
                    target.StartsWith("4") ||
                    target.StartsWith("5") ||
                    target.StartsWith("6") ||
                    target.StartsWith("7") ||
                    target.StartsWith("8") ||
                    target.StartsWith("9") ||
                    target.StartsWith("("))
                {
                    //prepared for tapi compatibility
                    target = target.Replace(" ", ""); //get spaces out

                    target = target.Replace("/", ""); //get '/' out
                    target = target.Replace("-", ""); //get '-' out
                    target = target.Replace("(", ""); //get '(' out
                    target = target.Replace(")", ""); //get ')' out
                    target = target.Replace(".", ""); //get (stops) out
                }

                int pos = target.IndexOf("[");

                // Text from the first '[' on is dropped, e.g. "+4912345[home]" becomes "+4912345";
                // a '[' at index 0 stays, because pos must be above zero.
                if (pos > 0)
                {
                    target = target.Substring(0, pos);
                }

                if ((target.StartsWith("00") == false) &&
                    (target.StartsWith("+") == false))
                {
                    // The region part of the culture name ("de-DE" gives "DE") is the key into the
                    // CallingCodes resources; a culture name without a region makes Substring
                    // throw, and the catch returns the number as stripped so far.
                    string suffix = UserLocalConfig.InitialSystemCulture.Name.Substring(3).ToUpper();

                    string culture;

                    culture = CallingCodes.ResourceManager.GetString(suffix).Trim();
                    if (string.IsNullOrEmpty(culture))
                    {
                        return target;
                    }
                    string prefix;

                    prefix = "+" + culture;


                    // One leading trunk zero is replaced by the prefix: with calling code C,
                    // "0711123" becomes "+C711123".
                    if (target.StartsWith("0"))
                    {
                        target = target.Substring(1);
                    }

                    target = prefix + target;

                }
                return target;

            }
			catch (Exception e)
            {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error, "Error in prepare NormalizeTarget().");
                return target;
            }
        }

        /// <summary>
        /// Make call using skype
        /// </summary>
        /// <param name="aNumber"></param>
        public void Call(string aNumber)
        {
            string target = NormalizeTarget(aNumber);
            // With the example above this gives skype:+C711123?call, which Process.Start hands to
            // the application registered for the scheme.
            string skUri = "skype:" + target + "?call";

            Process.Start(skUri);

        }

        public void GetFocus()
        {
            string skUri = "skype:";
            Process.Start(skUri);
        }

    }
}
