/*
 * Declares the Outlook application COM interface with only its Session property, which returns the
 * current NameSpace object.
 */
namespace Microsoft.Office.Interop.Outlook {
	
	using System.Runtime.InteropServices;

    [TypeIdentifier()]
	[Guid("00063001-0000-0000-C000-000000000046")]
	[ComImport()]
	public interface _Application {
		
		[DispId(61451)]
		NameSpace Session {
			[DispId(61451)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
