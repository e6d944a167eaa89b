/*
 * Declares the HTML selection COM interface, whose createRange returns the selected range as an
 * untyped dispatch object.
 */
namespace mshtml {
	
	using System.Runtime.InteropServices;

    [TypeIdentifier()]
	
	
	[Guid("3050F25A-98B5-11CF-BB82-00AA00BDCE0B")]
	[ComImport()]
	public interface IHTMLSelectionObject {
		
		[DispId(1001)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object createRange();
	}
}
