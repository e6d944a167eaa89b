// Stand-in for Microsoft.Office.Interop.Word (the Word object model): holds only the members this
// project calls (010 External/MsWordInterface.cs, the mail merge). Word is not installed here:
// creating its Application fails as COM creation fails on a machine without it, so no object of the
// types below ever exists.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public enum WdMailMergeDestination { wdSendToNewDocument, wdSendToPrinter, wdSendToEmail }
    public enum WdMailMergeMailFormat { wdMailFormatPlainText, wdMailFormatHTML }
    public enum WdSaveFormat { wdFormatRTF }

    /// <summary>The Word application object; Word is not installed, so creating it fails.</summary>
    public class Application
    {
        public Application()
        {
            // What COM creation reports when the class is not registered (REGDB_E_CLASSNOTREG).
            throw new COMException("Class not registered", unchecked((int)0x80040154));
        }

        public bool Visible { set { } }
        public Documents Documents { get { return null; } }
        public Document ActiveDocument { get { return null; } }
        public void Quit(object SaveChanges) { }
    }

    public interface Documents
    {
        Document Open(object FileName, object ConfirmConversions, object ReadOnly);
    }

    public interface Document
    {
        MailMerge MailMerge { get; }
        void SaveAs(object FileName, object FileFormat);
        void Close(object SaveChanges);
    }

    public interface MailMerge
    {
        WdMailMergeDestination Destination { set; }
        WdMailMergeMailFormat MailFormat { set; }
        string MailSubject { set; }
        string MailAddressFieldName { set; }
        MailMergeDataSource DataSource { get; }
        void OpenDataSource(string Name);
        void Execute(object Pause);
    }

    public interface MailMergeDataSource
    {
        int FirstRecord { set; }
        int LastRecord { set; }
    }
}
