/*
 * Converts bytes to text and back, using Base64 or two-digit uppercase hex as chosen by the shared
 * static useHex flag. Encoding inserts CRLF every 72 characters. Decoding drops every byte outside
 * the chosen alphabet, so line breaks and other noise are ignored. Both directions must run with
 * the same useHex value.
 */
using System;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Text;
using System.Collections;

namespace a2
{
    internal class TEncoder
    {
        internal static bool useHex = false;

        internal static string FilterEncodeBytes(byte[] data) // base64 or hex filtered
        {
            if (useHex)
                return HexFilterEncodeBytes(data);

            return AddNL(Convert.ToBase64String(data));
        }

        private static readonly int MAX_NL = 72;

        /// <summary>
        /// Adds CRLF after every 72nd character; a 144-character string gets breaks after
        /// characters 72 and 144, so output whose length is a multiple of 72 ends with CRLF.
        /// </summary>
        private static string AddNL(string s)
        {
            StringBuilder sb = new StringBuilder();
            int c = 0;
            for (int i = 0; i < s.Length; i++)
            {
                sb.Append(s[i]);
                c++;
                if (c % MAX_NL == 0)
                    sb.Append("\r\n");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Keeps only the Base64 alphabet, that is A-Z, a-z, 0-9, '+', '/' and '='; CR, LF, spaces
        /// and any other byte are dropped.
        /// </summary>
        private static string RemoveNL(byte[] data)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < data.Length; i++)
            {
                int c = data[i];
                switch (c)
                {
                    case 43:  // +
                    case 47:  // /
                    case 61:  // =
                        {
                            sb.Append((char)c);
                            continue;
                        }
                }

                if (c >= 48 && c <= 57 || c >= 65 && c <= 90 || c >= 97 && c <= 122)
                    sb.Append((char)c);
            }
            return sb.ToString();
        }

        internal static byte[] FilterDecodeBytes(byte[] data) // base64 or hex filtered
        {
            if (useHex)
                return HexFilterDecodeBytes(data);

            string text = RemoveNL(data);
            // Convert.FromBase64String throws FormatException if the filtered text is not valid
            // Base64, for example when its length is not a multiple of four.
            return Convert.FromBase64String(text);
        }

        // STATIC

        private static string HexFilterEncodeBytes(byte[] data)
        {
            StringBuilder sb = new StringBuilder();
            int c = 0;
            for (int i = 0; i < data.Length; i++)
            {
                // Values below 16 get a leading zero so each byte is exactly two digits: 10
                // becomes 0A.
                if (data[i] < 16)
                    sb.Append("0");
                sb.Append(data[i].ToString("X"));
                c += 2;
                // c counts hex characters, so a CRLF follows every 36 bytes, which is 72
                // characters.
                if (c % MAX_NL == 0)
                    sb.Append("\r\n");
            }
            return sb.ToString();
        }

        private static byte[] HexFilterDecodeBytes(byte[] data)
        {
            ArrayList list = new ArrayList();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                int c = data[i];
                // Accepts 0-9, A-F and a-f and pairs digits in order; a single trailing digit is
                // dropped.
                if (c >= 48 && c <= 57 || c >= 65 && c <= 70 || c >= 97 && c <= 102)
                {
                    sb.Append((char)c);
                    if (sb.Length == 2)
                    {
                        list.Add((byte)Convert.ToInt32(sb.ToString(), 16));
                        sb = new StringBuilder();
                    }
                }
            }
            // Returns null, not an empty array, when no complete pair was found.
            if (list.Count > 0)
            {
                byte[] data2 = new byte[list.Count];
                list.CopyTo(data2);
                return data2;
            }
            return null;
        }

    }
}
