// Stand-in for SKYPE4COMLib (the Skype desktop COM API): holds only the members this project calls
// (010 SkypeWrapper.cs). Skype is not installed here: creating the Skype object fails as COM creation
// fails on a machine without it.
using System.Runtime.InteropServices;

namespace SKYPE4COMLib
{
    public enum TAttachmentStatus { apiAttachUnknown = -1, apiAttachSuccess = 0 }
    public enum TOnlineStatus { olsUnknown = -1, olsOffline = 0, olsOnline = 1 }

    public interface ISkype
    {
        IClient Client { get; }
        IUser CurrentUser { get; }
        TAttachmentStatus AttachmentStatus { get; }
        int Timeout { get; set; }
        void Attach(int Protocol, bool Wait);
        void PlaceCall(string Target, string Target2, string Target3, string Target4);
        void CreateChatWith(string Username);
    }

    [ComImport, Guid("B1878BFE-53D3-402E-8C86-190B19AF70D5"), CoClass(typeof(SkypeClass))]
    public interface Skype : ISkype
    {
    }

    /// <summary>The Skype object; Skype is not installed, so creating it fails.</summary>
    public class SkypeClass : Skype
    {
        public SkypeClass()
        {
            // What COM creation reports when the class is not registered (REGDB_E_CLASSNOTREG).
            throw new COMException("Retrieving the COM class factory for component with CLSID {830690FC-BF2F-47A6-AC2D-330BCB402664} failed due to the following error: 80040154 Class not registered.", unchecked((int)0x80040154));
        }

        public IClient Client { get { return null; } }
        public IUser CurrentUser { get { return null; } }
        public TAttachmentStatus AttachmentStatus { get { return TAttachmentStatus.apiAttachUnknown; } }
        public int Timeout { get; set; }
        public void Attach(int Protocol, bool Wait) { }
        public void PlaceCall(string Target, string Target2, string Target3, string Target4) { }
        public void CreateChatWith(string Username) { }
    }

    public interface IClient
    {
        bool IsRunning { get; }
        void Start(bool Minimized, bool Nosplash);
        void Focus();
    }

    public interface IUser
    {
        TOnlineStatus OnlineStatus { get; }
    }
}
