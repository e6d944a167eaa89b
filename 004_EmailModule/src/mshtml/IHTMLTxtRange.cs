/*
 * Declares a text range COM interface whose text property reads or replaces the range's plain
 * text.
 */
namespace mshtml {
	
	using System.Runtime.InteropServices;

    [TypeIdentifier()]
	[Guid("3050F220-98B5-11CF-BB82-00AA00BDCE0B")]
	[ComImport()]
	public interface IHTMLTxtRange {
		
		/// <summary>
		/// Reserves one vtable slot so text binds at its COM position.
		/// </summary>
		void _VtblGap1_1();
		
		[DispId(1004)]
		string text {
			[DispId(1004)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(1004)]
			[param: In()]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
	}
}
