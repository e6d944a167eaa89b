// Stand-in for Microsoft.Office.Interop.Word (the Word object model): holds only the members this
// project calls (010 External/MsWordInterface.cs, the mail merge). Word is not installed here:
// creating its Application fails as COM creation fails on a machine without it, so no object of the
// interfaces below ever exists.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public enum WdMailMergeDestination { wdSendToNewDocument = 0, wdSendToPrinter = 1, wdSendToEmail = 2 }
    public enum WdMailMergeMailFormat { wdMailFormatPlainText = 0, wdMailFormatHTML = 1 }
    public enum WdSaveFormat { wdFormatRTF = 6 }

    public interface _Application
    {
        bool Visible { get; set; }
        Documents Documents { get; }
        Document ActiveDocument { get; }
        void Quit(object SaveChanges = null);
    }

    [ComImport, Guid("00020970-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public interface Application : _Application
    {
    }

    /// <summary>The Word application object; Word is not installed, so creating it fails.</summary>
    public class ApplicationClass : Application
    {
        public ApplicationClass()
        {
            // What COM creation reports when the class is not registered (REGDB_E_CLASSNOTREG).
            throw new COMException("Retrieving the COM class factory for component with CLSID {000209FF-0000-0000-C000-000000000046} failed due to the following error: 80040154 Class not registered.", unchecked((int)0x80040154));
        }

        public bool Visible { get { throw new InvalidOperationException(); } set { throw new InvalidOperationException(); } }
        public Documents Documents { get { throw new InvalidOperationException(); } }
        public Document ActiveDocument { get { throw new InvalidOperationException(); } }
        public void Quit(object SaveChanges = null) { throw new InvalidOperationException(); }
    }

    public interface Documents
    {
        Document Open(object FileName, object ConfirmConversions = null, object ReadOnly = null);
    }

    public interface Document
    {
        MailMerge MailMerge { get; }
        void SaveAs(object FileName, object FileFormat = null);
        void Close(object SaveChanges = null);
    }

    public interface MailMerge
    {
        WdMailMergeDestination Destination { get; set; }
        WdMailMergeMailFormat MailFormat { get; set; }
        string MailSubject { get; set; }
        string MailAddressFieldName { get; set; }
        MailMergeDataSource DataSource { get; }
        void OpenDataSource(string Name);
        void Execute(object Pause = null);
    }

    public interface MailMergeDataSource
    {
        int FirstRecord { get; set; }
        int LastRecord { get; set; }
    }
}
