namespace EvbeBex.ModelClasses
{
    using System;
    using System.Globalization;
    using System.Net;
    using System.Net.Mail;
    using EvbeBex.Resources;

    public partial class Model : IXmlIO
    {
        /// <summary>
        /// Sends the message from the acting user's address through the given SMTP host, logging in
        /// with the account and password where an account is given. Invalid settings or a failed send
        /// give false, with the reason in the log (that of invalid settings in the given culture).
        /// </summary>
        public bool SendMailFromActingUser(MailMessage message, bool smtpSettingsValid, CultureInfo culture, string smtpHost, string smtpAccount, string smtpPassword)
        {
            try
            {
                if (!smtpSettingsValid)
                {
                    Debug.WriteLogLine(Strings.ResourceManager.GetString("ERROR_INVALID_SMTP_SETTINGS", culture));
                    return false;
                }
                message.From = new MailAddress(ActingUser.Email);
                SmtpClient client = new SmtpClient(smtpHost);
                if (!string.IsNullOrEmpty(smtpAccount))
                    client.Credentials = new NetworkCredential(smtpAccount, smtpPassword);
                client.Send(message);
                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return false;
            }
        }
    }
}
