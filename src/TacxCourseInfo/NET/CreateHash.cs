/*
 * Computes MD5 digests and returns them as uppercase hexadecimal strings, taking a string, a byte
 * array or an open file stream as input. The string overload encodes the text and delegates to the
 * byte-array overload.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;


namespace TacxCourseInfo.NET
{
    public static class CreateHash
    {
        public static string createHash(string input)
        {
            // Convert the input string to a byte array and compute the hash.
            byte[] data = System.Text.Encoding.ASCII.GetBytes(input);

            // ASCII encoding turns every non-ASCII character into '?', so texts that differ only
            // in such characters hash alike.
            return createHash(data);
        }

        public static string createHash(byte[] input)
        {            
            //Instanz von MD5CryptoServiceProvider
            MD5 md5 = MD5.Create();
            byte[] data = md5.ComputeHash(input);

            StringBuilder hashAsString = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                // "X2" writes each byte as two uppercase hex digits, e.g. 10 becomes "0A"; the
                // 16-byte digest gives 32 characters.
                hashAsString.Append(data[i].ToString("X2"));
            }
            return hashAsString.ToString();
        }

        public static string createHash(FileStream file)
        {
            //Instanz von MD5CryptoServiceProvider
            MD5 md5 = MD5.Create();
            // Hashes from the stream's current position to its end, leaving the position at the
            // end.
            byte[] data = md5.ComputeHash(file);

            StringBuilder hashAsString = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                hashAsString.Append(data[i].ToString("X2"));
            }
            return hashAsString.ToString();
        }
    }
}
