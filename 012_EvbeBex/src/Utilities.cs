/*
 * Gathers static helpers that share no state except the MD5Hasher field: a random color,
 * week-boundary dates from the current thread's culture or from fixed weekdays, time parsing, a
 * string array lookup, a dotted MD5 digest used to check an administrator password, TripleDES
 * string encryption keyed by the MD5 hex of a password, and RC2-encrypted binary serialization of
 * objects to files. Several methods catch every exception, log it through Debug.WriteLogLine and
 * return a fallback value instead of throwing. Data written by EncryptTripleDES or SaveDataToDisk
 * reads back only through DecryptTripleDES or ReadDataFromDisk given the same key string.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;
using EvbeBex.GartarelV21;
using System.Windows.Forms;
using System.Drawing;
namespace EvbeBex
{
	/// <summary>
	/// Summary description for Utilities.
	/// </summary>
	public class Utilities
	{
		#region Drawing
		public static Color GetRandomColor()
		{
			Random r = new Random();
			// Random.Next excludes its upper bound, so each channel falls in 50..254 and the color
			// is never near black; alpha stays fully opaque.
			Color c = Color.FromArgb(r.Next(50,255),r.Next(50,255),r.Next(50,255));
			return c;
		}
		#endregion
	
		#region Dates and Times
		public static DateTime GetWeekStartBeforeDate(System.DateTime date){
			
			// Rebuilding from year, month and day drops the time of day, so the result is always
			// midnight.
			DateTime newDate = new DateTime(date.Year, date.Month, date.Day);
			// Steps back at most six days; a date already on the culture's FirstDayOfWeek is
			// returned as is.
			while (newDate.DayOfWeek != System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek)
			{
				newDate = newDate.AddDays(-1);
			}
			return newDate;
		}
		public static DateTime GetWeekEndAfterDate(System.DateTime date){
			try {
				DateTime newDate = new DateTime(date.Year, date.Month, date.Day);;
				// The week's last day is FirstDayOfWeek plus six, wrapped into 0..6: Monday (1)
				// gives 7, which the next check turns into 0, Sunday; Sunday (0) gives 6,
				// Saturday.
				System.DayOfWeek lastDayOfWeek = (System.DayOfWeek)(int)(System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 6);
				if ((int)lastDayOfWeek > (int)System.DayOfWeek.Saturday){
					lastDayOfWeek = (System.DayOfWeek)((int)lastDayOfWeek - 7);
				}
				// Walks forward at most six days, keeping the date itself when it already is the
				// week's last day.
				while (newDate.DayOfWeek != lastDayOfWeek){
					newDate=newDate.AddDays(1);
				}
				return newDate;
			} catch (Exception e) {
				// AddDays past DateTime.MaxValue throws, which ends here and yields the current
				// time instead of a week end.
				Debug.WriteLogLine(e);
				return DateTime.Now;
			}
		}
		public static DateTime GetMondayBeforeDate(System.DateTime date){
			
			// Like GetWeekStartBeforeDate but fixed to Monday whatever the culture; a Monday input
			// returns that day at midnight.
			DateTime newDate = new DateTime(date.Year, date.Month, date.Day);
			while (newDate.DayOfWeek != System.DayOfWeek.Monday)
			{
				newDate = newDate.AddDays(-1);
			}
			return newDate;
		}
		public static DateTime GetSundayAfterDate(System.DateTime date){
			
			try {
				DateTime newDate = new DateTime(date.Year, date.Month, date.Day);;
				System.DayOfWeek lastDayOfWeek = System.DayOfWeek.Sunday;
				if  ((int)lastDayOfWeek > (int)System.DayOfWeek.Saturday){
					lastDayOfWeek = System.DayOfWeek.Sunday;
				}
				// Walks forward to the next Sunday, or keeps the date if it already is a Sunday.
				while (newDate.DayOfWeek != lastDayOfWeek){
					newDate=newDate.AddDays(1);
				}
				return newDate;
			} catch (Exception e) {
				// Overflow near DateTime.MaxValue lands here and returns the current time.
				Debug.WriteLogLine(e);
				return DateTime.Now;
			}
		}
		public static System.DateTime GetTimeForText(string timeText){
			try {
				// Empty text yields year 1 at midnight, equal to DateTime.MinValue, the same value
				// a parse failure returns, so callers cannot tell the two apart.
				if (timeText == ""){
					return new DateTime(1, 1, 1,	0, 0, 0);
				}
				// Bare hours such as "9" become "9:00" so DateTime.Parse reads them as a time; for
				// time-only text Parse fills in today's date.
				if ((timeText.Length<=2) && timeText.IndexOf(":")<0) {
					timeText +=":00";
				}
				// Parsing follows the current thread culture; null text throws at the Length check
				// inside the try and also ends at MinValue.
				System.DateTime result = DateTime.Parse(timeText);
				return result;
			} catch (Exception e) {
				Debug.WriteLogLine(e);
				return System.DateTime.MinValue;
			}
		}
		#endregion

		#region String Array utility functions

		public static bool StringArrayContains(string[] array, string test)
		{
			try {
				// A null array counts as not containing the value.
				if (array != null)
				{
					foreach (string entry in array)
					{
						// CompareTo is culture-sensitive and ranks a null test above no string, so
						// null is never found; a null entry throws, which is logged and reported
						// as false even if a later entry matches.
						if (entry.CompareTo(test) == 0)
						{
							return true;
					
						}
				
					}	
				}
			} catch (Exception e) {
				Debug.WriteLogLine(e);
			}
			return false;
		}
		#endregion

		#region Administrator Registration

		//this is a check that should prevent everyone who can edit the netPassword entry
		// in the *.ini
		public static bool CorrectAdminPassword(string adminPassword, string netPassword)
		{
			// Recomputes the dotted digest and compares it case-sensitively with the stored value,
			// so that value must use the same uppercase, dot-separated form.
			string newhash = CreateNetPassword(adminPassword);
			
			if (newhash == netPassword)
			{
				return true;
			} 
			else
			{
				return false;
			}	
		}

		public static string CreateNetPassword(string adminPassword)
		{
			// Create a MD5 Hasher
			Byte[] phrase =  System.Text.Encoding.UTF8.GetBytes(adminPassword);
			MD5 hashProvider = new MD5CryptoServiceProvider();
			Byte[] result = hashProvider.ComputeHash(phrase);
			
			string newhash = "";
			// MD5 yields 16 bytes and the loop keeps only indexes 0, 2, …, 14, writing each as two
			// uppercase hex digits and a dot: 8 groups make 24 characters, 23 once the trailing
			// dot is cut.
			for (int i = 0; i < result.Length; i=i+2){
				newhash = newhash + result[i].ToString("x2").ToUpper() + ".";
			}
			
			// remove last point, because it is not needed
			newhash=newhash.Substring(0,(newhash.Length-1));
			
			return newhash;
			
		}
		#endregion

		#region RegistrationKey Stuff
		public static string DecodeRegistrationKey(string cryptedBased64Key)
		{			
			// Zero padding leaves trailing NUL characters after decryption, which are trimmed
			// here; a failed decryption returns an empty string.
			return DecryptTripleDES(cryptedBased64Key,"").TrimEnd('\0');
		}
		#endregion

		#region Encryption
		public static string EncryptTripleDES(string cPhrase, string cPassword) 
		{
			TripleDESCryptoServiceProvider tdesProvider = new TripleDESCryptoServiceProvider();
			MD5CryptoServiceProvider hashProvider = new MD5CryptoServiceProvider();
			string cTDESKey = "";
			// The password's MD5 becomes 32 lowercase hex characters whose ASCII bytes supply both
			// IV and key.
			byte[] btHash = hashProvider.ComputeHash(System.Text.Encoding.ASCII.GetBytes(cPassword));

			foreach (byte b in btHash) 
			{
				cTDESKey += string.Format("{0:x2}", b);
			}

			// ASCII encoding turns any non-ASCII character of the phrase into '?', while
			// DecryptTripleDES decodes its output as UTF-8.
			byte[] btBuffer = System.Text.Encoding.ASCII.GetBytes(cPhrase);
			// The first 8 characters give the 8-byte IV TripleDES needs and the first 24 a 24-byte
			// key, so the IV repeats the key's start.
			tdesProvider.IV = System.Text.Encoding.ASCII.GetBytes(cTDESKey.Substring(0, 8));
			tdesProvider.Key = System.Text.Encoding.ASCII.GetBytes(cTDESKey.Substring(0, 24));
			tdesProvider.Mode = CipherMode.CBC;
			// Zero padding fills the plaintext to a multiple of 8 bytes with zeros that decryption
			// cannot tell from data.
			tdesProvider.Padding = PaddingMode.Zeros;

			byte[] encryptedResult = tdesProvider.CreateEncryptor().TransformFinalBlock(btBuffer, 0, btBuffer.Length);

			return Convert.ToBase64String(encryptedResult);
		}

		public static string DecryptTripleDES(string cPhrase, string cPassword) 
		{
			try {
				TripleDESCryptoServiceProvider tdesProvider = new TripleDESCryptoServiceProvider();
				MD5CryptoServiceProvider hashProvider = new MD5CryptoServiceProvider();
				string cTDESKey = "";
				byte[] btHash = hashProvider.ComputeHash(System.Text.Encoding.ASCII.GetBytes(cPassword));

				foreach (byte b in btHash) 
				{
					cTDESKey += string.Format("{0:x2}", b);
				}

				// Invalid Base64, a length not a multiple of 8 or any other failure is logged and
				// turns into an empty string.
				byte[] btBuffer = Convert.FromBase64String(cPhrase);
				tdesProvider.IV = System.Text.Encoding.ASCII.GetBytes(cTDESKey.Substring(0, 8));
				tdesProvider.Key = System.Text.Encoding.ASCII.GetBytes(cTDESKey.Substring(0, 24));
				tdesProvider.Mode = CipherMode.CBC;
				tdesProvider.Padding = PaddingMode.Zeros;
			
				byte[] clearResult = tdesProvider.CreateDecryptor().TransformFinalBlock(btBuffer, 0, btBuffer.Length);
			
				return System.Text.Encoding.UTF8.GetString(clearResult);
			} catch (Exception e) {
				Debug.WriteLogLine(e);
				return string.Empty;
			}
		}
		#endregion

		#region Serialization Utilities
		private static string StripPoints(string hexString)
		{
			string returnValue = hexString;
			// Dots are removed only when the first sits after index 0; the 23-character dotted
			// digest from CreateNetPassword becomes 16 hex characters.
			if (hexString.IndexOf(".")>0){
				returnValue = hexString.Replace(".","");
			}
			return returnValue;
		}

		private static string GetIVFromKey(string keystring)
		{
			// first half of the md5-key
			string result = keystring.Substring(0,(keystring.Length/2));
			return result;
		}

		public static void SaveDataToDisk(string cacheFile, object data, string eKey)
		{
			// The file is created or truncated before the key is applied, so a rejected key leaves
			// an empty file; the finally block closes the stream either way.
			FileStream fileStreamForWriting = new FileStream(cacheFile, FileMode.Create, FileAccess.Write);
			try {
				eKey = StripPoints(eKey);
				UTF8Encoding encorder = new UTF8Encoding();
				RC2CryptoServiceProvider cryptoMachine = new RC2CryptoServiceProvider();
				// The UTF-8 bytes of the stripped key form the RC2 key, so 16 ASCII characters
				// make a 128-bit key.
				cryptoMachine.Key = encorder.GetBytes(eKey);
				cryptoMachine.IV = encorder.GetBytes(GetIVFromKey(eKey));
				CryptoStream cs = new CryptoStream(fileStreamForWriting, cryptoMachine.CreateEncryptor() ,CryptoStreamMode.Write);
				BinaryFormatter binaryFormatter = new BinaryFormatter(null,new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.File));
				using (StreamWriter sw = new StreamWriter(cs))
				{
					// The formatter writes straight into the CryptoStream under the writer;
					// closing the writer closes that stream and flushes the final padded block
					// before the file stream is closed.
					binaryFormatter.Serialize(sw.BaseStream,data);
					sw.Flush();
					sw.Close();
				}
			} finally {
				if (fileStreamForWriting!=null)
				{
					fileStreamForWriting.Close();
				}
			}
		}
		public static object ReadDataFromDisk(string cacheFile, string eKey)
		{
			// A missing file throws here, before any decryption is set up.
			FileStream fileStreamForReading = new FileStream(cacheFile, FileMode.Open, FileAccess.Read);

			try {
				UTF8Encoding encorder = new UTF8Encoding();
				eKey = StripPoints(eKey);
				RC2CryptoServiceProvider cryptoMachine = new RC2CryptoServiceProvider();
				cryptoMachine.Key = encorder.GetBytes(eKey);
				cryptoMachine.IV = encorder.GetBytes(GetIVFromKey(eKey));
				CryptoStream cs = new CryptoStream(fileStreamForReading, cryptoMachine.CreateDecryptor() ,CryptoStreamMode.Read);

				object returnValue = null;
				BinaryFormatter binaryFormatter = new BinaryFormatter(null,new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.File));

				using (StreamReader sw = new StreamReader(cs)) {
					try {
						// The binder is set before Deserialize so stored type names are resolved
						// through SerializationBinder21To22.
						binaryFormatter.Binder = new SerializationBinder21To22();
						returnValue = binaryFormatter.Deserialize(sw.BaseStream);
						sw.Close();
					} catch (CryptographicException eCrypto) {
						// A wrong key or a corrupted file surfaces as CryptographicException and
						// is rethrown to the caller, while any other failure is logged and yields
						// null.
						Debug.WriteLogLine(eCrypto);
						throw eCrypto;
					} catch (Exception e) {
						Debug.WriteLogLine(e);
						return null;
					}
				}
				return returnValue;
			} finally {
				if (fileStreamForReading!=null){
					fileStreamForReading.Close();
				}
			}

		}
		

		#endregion

		#region Debugging
		private static object DeHeaderHandler(Header[] headers)
		{
			// Shows each remoting header's name and value in its own message box; the method
			// always returns null.
			foreach (Header h in headers)
			{
				MessageBox.Show(h.Name + " - " + h.Value);
			}
			return null;
		}
		#endregion

		/// <summary>
		/// One hasher created when the class is first used and shared by callers; the methods above
		/// build their own instances instead.
		/// </summary>
		public static MD5CryptoServiceProvider MD5Hasher = new MD5CryptoServiceProvider();
	}
}
