/*
 * Defines Skype attach status codes as unsigned values and the delegate signature for attach event
 * handlers.
 */
using EWSoftware.PDI.Objects;

namespace BLL {
    public enum SkypeAttachStatus : uint {
        Success = 0x0000,
        PendingAuthorizaion = 0x0001,
        Refused = 0x0002,
        NotAvailable = 0x0003,
        Available = 0x8001
    }

    public delegate void SkypeAttachHandler(object theSender, SkypeAttachEventArgs theEventArgs);
}
