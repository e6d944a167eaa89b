using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace NorvaTro.Classes
{
    /// <summary>
    /// Static helper class for hashing.
    /// </summary>
    public static class HashHelper
    {
        // A shared MD5 instance
        private static MD5 md5 = new MD5CryptoServiceProvider();

        /// <summary>
        /// Implementation of Gartarel's MD5 Hash.
        /// </summary>
        /// <remarks>
        /// To be compliant with Gartarel's hashing algorithm we use UTF-16 encoding
        /// instead of UTF-8 which is used by .NET's translation algorithms.
        /// </remarks>
        /// <param name="str"></param>
        /// <returns></returns>
        private static String GetMd5Sum(String str)
        {
            // UTF-16 keeps these hashes comparable with the ones computed in the Hash class.
            Encoder enc = System.Text.Encoding.Unicode.GetEncoder();
            Byte[] unicodeText = new byte[str.Length * 2];
            enc.GetBytes(str.ToCharArray(), 0, str.Length, unicodeText, 0, true);
            byte[] result = md5.ComputeHash(unicodeText);

            // Format this ---- "75-35-22-D9-55-90-87-D5-3B-E3-4E-F0-98-88-0B-06"; to this "75352D95590887D53BE34EF098880B06"
            return BitConverter.ToString(result).Replace("-", "");
        }
        
        /// <summary>
        /// The hash covers whatever Appointment.ToString includes, so adding a field there changes
        /// every stored hash.
        /// </summary>
        public static String GetHash(NorvaTro.Classes.JSON.Appointment a)
        {
            return GetMd5Sum(a.ToString());
        }

        public static String GetHash(NorvaTro.Classes.JSON.Contact a)
        {
            return GetMd5Sum(a.ToString());
        }

        public static String GetHash(String a)
        {
            return GetMd5Sum(a.ToString());
        }


        /// <summary>
        /// Hashes ASCII bytes and returns lowercase hex, so its output never matches GetMd5Sum for
        /// the same text; non-ASCII characters become '?' before hashing.
        /// </summary>
        public static string PlainMD5(string input)
        {
            // Create a new instance of the MD5CryptoServiceProvider object.
            MD5 md5Hasher = MD5.Create();

            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hasher.ComputeHash(Encoding.ASCII.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();

        }
    }
}
