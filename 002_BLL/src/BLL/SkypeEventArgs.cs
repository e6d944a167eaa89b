using System;

namespace BLL
{
    /// <summary>
    /// The result of attaching to Skype (SkypeAttachHandler).
    /// </summary>
    public class SkypeAttachEventArgs : EventArgs
    {
        public SkypeAttachEventArgs(SkypeAttachStatus attachStatus)
        {
            AttachStatus = attachStatus;
        }

        public SkypeAttachStatus AttachStatus { get; private set; }
    }

    /// <summary>
    /// A response text from Skype (SkypeResponseHandler).
    /// </summary>
    public class SkypeResponseEventArgs : EventArgs
    {
        public SkypeResponseEventArgs(string response)
        {
            Response = response;
        }

        public string Response { get; private set; }
    }
}
