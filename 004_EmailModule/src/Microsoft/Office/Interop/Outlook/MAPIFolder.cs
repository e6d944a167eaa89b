/*
 * Declares a COM interface for an Outlook folder. It exposes the folder's default item type, entry
 * id, subfolders, items and name. Each accessor repeats its property's DispId so late-bound calls
 * reach the same member.
 */
namespace Microsoft.Office.Interop.Outlook {
	
	using System.Runtime.InteropServices;

    [TypeIdentifier()]
	[Guid("00063006-0000-0000-C000-000000000046")]
	[ComImport()]
	public interface MAPIFolder {
		
		[DispId(12550)]
		OlItemType DefaultItemType {
			[DispId(12550)]
			get;
		}
		
		[DispId(61470)]
		string EntryID {
			[DispId(61470)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
		
		[DispId(8451)]
		Folders Folders {
			[DispId(8451)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		
		[DispId(12544)]
		Items Items {
			[DispId(12544)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		
		[DispId(12289)]
		string Name {
			[DispId(12289)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			// Name is the only member here with a setter, so a folder can be renamed through this
			// interface.
			[DispId(12289)]
			[param: In()]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
	}
}
