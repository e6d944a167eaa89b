/*
 * Declares a minimal COM interface for an Outlook attachment, exposing its file name and saving it
 * to a given path.
 */
namespace Microsoft.Office.Interop.Outlook {
	
	using System.Runtime.InteropServices;

	
	[TypeIdentifier()]
	[Guid("00063007-0000-0000-C000-000000000046")]
	[ComImport()]
	public interface Attachment {
		
		[DispId(14084)]
		string FileName {
			[DispId(14084)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
		
		[DispId(104)]
		void SaveAsFile([In()] [MarshalAs(UnmanagedType.BStr)] string Path);
	}
}
