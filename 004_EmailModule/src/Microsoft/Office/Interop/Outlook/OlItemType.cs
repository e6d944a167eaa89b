/*
 * Enumerates Outlook item kinds with fixed COM values; MAPIFolder.DefaultItemType returns one of
 * these, with mail items at zero.
 */
namespace Microsoft.Office.Interop.Outlook {
	
	using System.Runtime.InteropServices;

	[TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlItemType")]
	public enum OlItemType {
		
		olMailItem = 0,
		
		olAppointmentItem = 1,
		
		olContactItem = 2,
		
		olTaskItem = 3,
		
		olJournalItem = 4,
		
		olNoteItem = 5,
		
		olPostItem = 6,
		
		olDistributionListItem = 7,
	}
}
