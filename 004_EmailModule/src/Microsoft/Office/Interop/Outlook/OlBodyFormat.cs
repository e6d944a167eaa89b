/*
 * Lists the body formats an Outlook item may use, from unspecified through plain, HTML and rich
 * text, with fixed COM values.
 */
namespace Microsoft.Office.Interop.Outlook {
	
	using System.Runtime.InteropServices;

	[TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlBodyFormat")]
	public enum OlBodyFormat {
		
		olFormatUnspecified = 0,
		
		olFormatPlain = 1,
		
		olFormatHTML = 2,
		
		olFormatRichText = 3,
	}
}
