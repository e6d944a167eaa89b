/*
 * Hashing and symmetric-cipher helpers built on MD5 and TripleDES. CalculateMD5Hash gives the full
 * hex digest, while EncryptAdminPassword keeps every second digest byte, and IsEncryptedPassword
 * recognises that dot-free 16-character form. EncryptTripleDES and DecryptTripleDES derive the key
 * and IV from the hex MD5 of a password and exchange data as Base64. DecodeRegistrationKey
 * decrypts through that routine and strips the zero padding.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace BLL.LowLevelTools
{
    public class EncryptionUtils
    {
        public static string CalculateMD5Hash(string input)
        {
            // step 1, calculate MD5 hash from input
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            // The input is read as ASCII, so characters outside ASCII become '?' before hashing.
            // The 16-byte digest gives 32 uppercase hex characters.
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);
 
            // step 2, convert byte array to hex string
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }




        public static string EncryptAdminPassword(string plainAdminPassword, bool withDots)
        {
            byte[] def = Encoding.UTF8.GetBytes(plainAdminPassword);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] val = md5.ComputeHash(def);
            string retVal = "";
            // Only the even-indexed bytes 0, 2, ..., 14 are used. That is 8 bytes, giving 16
            // uppercase hex characters, or 23 characters with a dot between each pair.
            for (int i = 0; i < val.Length; i = i + 2)
            {
                if (withDots)
                {
                    retVal = retVal + val[i].ToString("x2").ToUpper() + ".";
                }
                else
                {
                    retVal += val[i].ToString("x2").ToUpper();
                }
                
            }
            if (withDots)
            {
                // Drops the trailing dot added after the last pair.
                retVal = retVal.Substring(0,retVal.Length - 1);
            }
            
            
            return retVal;
        }

        public static string DecodeRegistrationKey(string cryptedBased64Key)
        {
            string decrypted = DecryptTripleDES(cryptedBased64Key,"");

            // new char[1] holds a single NUL character, so trailing NULs left by zero padding are
            // removed.
            return decrypted.TrimEnd(new char[1]);
        }

        public static string EncryptTripleDES(string cPhrase, string cPassword)
        {
            TripleDESCryptoServiceProvider des3 = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            string cTriple = "";
            // The key material is the 32-character lowercase hex of the password's MD5. Its first
            // 24 characters, as ASCII, form the 24-byte key, and its first 8 form the IV.
            byte[] tmp = md5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(cPassword));
            foreach (byte cTemp in tmp)
            {
                cTriple += string.Format("{0:x2}", cTemp);
            }
            {
                byte[] ConvertedPhrase = System.Text.Encoding.ASCII.GetBytes(cPhrase);
                des3.IV = System.Text.Encoding.ASCII.GetBytes(cTriple.Substring(0, 8));
                des3.Key = System.Text.Encoding.ASCII.GetBytes(cTriple.Substring(0, 24));
                des3.Mode = CipherMode.CBC;
                // Zero padding fills out the last 8-byte block with zero bytes, and decryption
                // does not remove them.
                des3.Padding = PaddingMode.Zeros;
                byte[] Encrypted = des3.CreateEncryptor().TransformFinalBlock(ConvertedPhrase, 0, ConvertedPhrase.Length);
                return System.Convert.ToBase64String(Encrypted);
            }
        }


        public static string DecryptTripleDES(string cPhrase, string cPassword)
        {
            string resultStr;

            try
            {
                TripleDESCryptoServiceProvider des3 = new TripleDESCryptoServiceProvider();
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                string cTriple = "";
                byte[] tmp = md5.ComputeHash(Encoding.ASCII.GetBytes(cPassword));
                foreach (byte cTemp in tmp)
                {
                    cTriple += string.Format("{0:x2}", cTemp);
                }
                {
                    // Invalid Base64 or a failed decryption is caught below and yields an empty
                    // string. Padding zeros that survive decryption stay in the result as NUL
                    // characters.
                    byte[] ConvertedPhrase = System.Convert.FromBase64String(cPhrase);
                    des3.IV = Encoding.ASCII.GetBytes(cTriple.Substring(0, 8));
                    des3.Key = Encoding.ASCII.GetBytes(cTriple.Substring(0, 24));
                    des3.Mode = CipherMode.CBC;
                    des3.Padding = PaddingMode.Zeros;
                    byte[] Encrypted = des3.CreateDecryptor().TransformFinalBlock(ConvertedPhrase, 0, ConvertedPhrase.Length);
                    resultStr = Encoding.UTF8.GetString(Encrypted);
                }
            }
            catch (Exception)
            {
                resultStr = string.Empty;
            }
          
            
            return resultStr;
        }
        




        public static bool IsEncryptedPassword(string testPwd)
        {
            try
            {
                if (testPwd == null) return false;
                // Accepts exactly the dot-free output of EncryptAdminPassword: 16 characters, each
                // an uppercase hex digit. A lowercase digit fails.
                if (testPwd.Length != 16) return false;

                // check for only these characters!
                string Symbols = "0123456789ABCDEF";
                foreach (char sym in testPwd.ToCharArray())
                {
                    if (!Symbols.Contains(sym.ToString())) return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

    }
}
