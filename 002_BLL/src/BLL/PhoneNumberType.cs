namespace  BLL
{
    /// <summary>
    /// Enthält die Beschreibung eines Telefon-Nummerntyps. 
    /// </summary>
    public class PhoneNumberType
    {
        /// <summary>
        /// Die Datenbank-ID der Einheit.
        /// </summary>
        /// <remarks>
        /// siehe auch: StandardDataTypes.UnderlyingList
        /// </remarks>
        public int OID;

        /// <summary>
        /// Die englische Bezeichnung der Telefon-Nummernart.
        /// </summary>
        public string TypeName_EN;

        /// <summary>
        /// Die deutsche Bezeichnung der Telefon-Nummernart.
        /// </summary>
        public string TypeName_DE;

        /// <summary>
        /// Gibt je nach Kulturaussstattung des Threads entweder den deutschen oder englischen Begriff zurück
        /// </summary>
        public string TypeName
        {
            get
            {
                // Only the exact culture "de-DE" gets the German name; other German cultures such
                // as "de-AT" get the English one.
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name == "de-DE")
                {
                    return TypeName_DE;
                }
                return TypeName_EN;
            }
        }
    }
}
