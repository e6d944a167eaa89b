namespace Gartarel.ContactComponents
{
	/// <summary>
	/// Optionen für die Anzeige aller Gartarel-Kontakte (www)
	/// </summary>
	public class ContactViewParameters
	{
		/// <summary>
		/// True shows all contacts at once instead of a grouped view.
		/// </summary>
		public bool flatView; // Alle anzeigen ( = true)
	}
}
