/*
 * Decodes Base64 text and reads the resulting bytes as UTF-16 little-endian characters.
 */
using System;

internal class StringHelper {
    internal static string DecodeBase64(string value)
    {
        byte[] bytes = Convert.FromBase64String(value);
        return System.Text.Encoding.Unicode.GetString(bytes, 0, bytes.Length);
    }
}
