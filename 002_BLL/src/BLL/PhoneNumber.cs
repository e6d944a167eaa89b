using System;
using BLL.Trace;

namespace  BLL
{
	public class PhoneNumber : SyncronizableItem
	{
        private string number;

        public string Number
        {
            get { return number; }
            // Values are passed through Truncate300 before being stored, and the change goes
            // through SetPropertyValue.
            set { SetPropertyValue<String>("Number", ref number, Truncate300(value)); }
        }

        private bool isMainNumber;

        public bool IsMainNumber
        {
            get { return isMainNumber; }
            set { SetPropertyValue<Boolean>("IsMainNumber", ref isMainNumber, value); }
        }

        public PhoneNumberType PhoneNumberType { get; set; }

        public Guid ContactId { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public PhoneNumber()
        {
        }

        public override void SetDesiredReferences()
        {
        }

        public override string ToMimeString(string mimeType)
        {
            throw new Exception("ToMimeString not implemented for specified ContentType.");
        }

        public override void Reload(SyncronizableItem reloadedTaskItem)
        {
            // The cast throws InvalidCastException before the try if the reloaded item is not a
            // PhoneNumber; a null argument instead fails in the finally.
            PhoneNumber reloadedNumber = (PhoneNumber)reloadedTaskItem;

            try
            {
                // BeginLoad and EndLoad bracket the property copies; EndLoad runs even when a copy
                // throws.
                BeginLoad();

                ContactId = reloadedNumber.ContactId;
                IsMainNumber = reloadedNumber.IsMainNumber;
                Number = reloadedNumber.Number;
                PhoneNumberType = reloadedNumber.PhoneNumberType;
                
            }
			catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString(), Tracer.MessageTypes.Error);
			}
            finally
            {
                EndLoad();

                // LastModified is set after EndLoad so it keeps the reloaded value rather than any
                // value the setters produced.
                base.LastModified = reloadedNumber.LastModified;
            }
        }
	}


    /// <summary>
    /// Spezialisierte Version einer PhoneNumber, diese bietet Allgemeine Implementierungen von 'Equals' und 'Clonen' sowie die Möglichkeit komfortablen Zugriff auf die
    /// Quell-Nummer des PDA's zu haben.
    /// </summary>
    public class SimplePhoneNumber : IIdentifying
    {
        /// <summary>
        /// Gibt die Quell-Nummer des PDAs zurück bzw. setzt sie.
        /// </summary>
        /// <remarks>
        /// Kann null sein, wenn diese Instanz manuell erstellt wurde
        /// </remarks>
        public PhoneNumber SourceNumber { get; private set; }


        /// <summary>
        /// Gibt die speziell behandelte Nummer zurück bzw. setzt sie.
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// Gibt den speziell beahndelten Nummerntyp zurück bzw. setzt ihn.
        /// </summary>
        public PhoneNumberType NumberType { get; set; }

        /// <summary>
        /// Erstellt ein neues SimplePhoneNumber-Objekt, setzt die Kopie-Werte aus der sourceNum und verweist in der Source-Eigenschaft darauf.
        /// </summary>
        /// <param name="sourceNum">Die Basis</param>
        public SimplePhoneNumber(PhoneNumber sourceNum)
        {
            SourceNumber = sourceNum;
            // Throws on a null sourceNum, so SourceNumber is always set when built through this
            // constructor.
            Number = sourceNum.Number;
            NumberType = sourceNum.PhoneNumberType;
        }
        #region IIdentifying Members

        /// <summary>
        /// Gibt die Id bzw. setzt sie. Es wird direkt die Id des Sorce-PDAPhoneNumber verwendet.
        /// </summary>
        /// <remarks>
        /// Aufgrund des inneren Aufbaus, ist es essentiell, die Id zu setzen, bevor die Datenanbank verlassen wird, denn die Nummern können auch dort einen referentiellen
        /// Integritätsfehler verursachen, wenn die Nummer-Inhaber in Sourced verwiesen wird. 
        /// </remarks>
        public Guid Id
        {
            get
            {
                if (SourceNumber != null)
                {
                    return SourceNumber.OID;
                }
				else
                {
					return System.Guid.Empty;
				}
            }
            // Writes through to the source number's OID, so it changes the wrapped PhoneNumber as
            // well.
            set { SourceNumber.OID = value; }
        }

        public bool IsEqual(IIdentifying other)
        {
            SimplePhoneNumber otherCnt = other as SimplePhoneNumber;

            if (otherCnt == null) return false;

            // Equality uses only number text and type; Id and the source number are ignored, and
            // NumberType is compared by reference.
            return Number == otherCnt.Number &&
                   NumberType == otherCnt.NumberType;
        }

        #endregion
    }
}
