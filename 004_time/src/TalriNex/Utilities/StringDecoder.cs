/*
 * Turns a Base64 string into text by reading its decoded bytes as UTF-16 little-endian characters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TalriNex;

namespace TalriNex.Utilities
{
    partial class StringDecoder
    {
        internal static string Decode(string c)
        {
            // Malformed Base64 throws FormatException, and a null argument throws
            // ArgumentNullException.
            byte[] data = Convert.FromBase64String(c);
            string text = System.Text.Encoding.Unicode.GetString(data, 0, data.Length);
            return text;
        }
    }
}
