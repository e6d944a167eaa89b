/*
 * Wraps a byte array and compares two instances byte by byte; ToString reports the byte sum, and
 * ArrayToHexString lists each byte in decimal.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace EvbeBex.ModelClasses {
    [Serializable()]
    public class HashObject {
        /// <summary>
        /// Starts empty rather than null, though each method below still handles a null array.
        /// </summary>
        public byte[] array = new byte[0];
        public override bool Equals(object obj) {

            try {
                // special cases
                if (obj == null && this.array == null) {
                    return true; // both objects are equal, since properties are all unset/unused.
                } else if (obj == null && this.array != null) {
                    return false;
                } else if (obj != null && this.array == null) {
                    return false;
                }
                // A non-HashObject argument fails this cast, and a null array in obj throws at
                // Length; both land in the catch and give false.
                HashObject o = (HashObject)obj;
                if (o.array.Length != this.array.Length) {
                    return false;
                }
                for (int i = 0; i < this.array.Length; i++) {
                    if (o.array[i] != this.array[i]) {
                        return false;
                    }
                }
            } catch (Exception ex) {
                Debug.WriteLogLine(ex);
                return false;
            }
            return true;
        }


        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public string ArrayToHexString() {
            StringBuilder sb = new StringBuilder();
            if (this.array == null) {
                return string.Empty;
            }
            for (int i = 0; i < this.array.Length; i++) {
                // D3 pads each byte to three decimal digits, so bytes 7 and 255 give "007255".
                sb.Append(String.Format("{0:D3}", array[i]));
            }
            return sb.ToString();
        }

        public string ArrayToString() {
            if (this.array == null) {
                return string.Empty;
            }
            // Sums the bytes, so 7 and 255 give "262"; an empty array gives "0".
            int result = 0;
            for (int i = 0; i < this.array.Length; i++) {
                result += array[i];
            }
            return "" + result;
        }

        public override string ToString() {
            return this.ArrayToString();
        }
    }
}
