/*
 * Delegate signature for handlers of Skype response events.
 */
using EWSoftware.PDI.Objects;

namespace BLL {
    public delegate void SkypeResponseHandler(object theSender, SkypeResponseEventArgs theEventArgs);
}
