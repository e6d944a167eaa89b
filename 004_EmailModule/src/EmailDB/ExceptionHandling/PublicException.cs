using System;

namespace EmailModule.EmailDB.ExceptionHandling
{
    /// <summary>
    /// The mail store's PublicException: BLL's numbered public error together with the texts
    /// that fill the placeholders of its message.
    /// </summary>
    public class PublicException : global::BLL.Utilities.PublicException
    {
        public object[] Texts { get; private set; }

        public PublicException(int number, params object[] texts)
            : base(number)
        {
            Texts = texts;
        }

        public void ShowAndLog()
        {
            ShowAndLog(Texts);
        }
    }
}
