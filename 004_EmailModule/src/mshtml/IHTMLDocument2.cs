/*
 * Declares an HTML document COM interface exposing only its current selection.
 */
namespace mshtml {
	
	using System.Runtime.InteropServices;

    [TypeIdentifier()]
	[Guid("332C4425-26CB-11D0-B483-00C04FD90119")]
	[ComImport()]
	public interface IHTMLDocument2 : IHTMLDocument {
		
		/// <summary>
		/// Reserves fourteen vtable slots so selection binds at its COM position.
		/// </summary>
		void _VtblGap1_14();
		
		[DispId(1017)]
		IHTMLSelectionObject selection {
			[DispId(1017)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
