/*
 * Converts a Base64 string into text by decoding its bytes as UTF-16 little-endian.
 */
using System;
using System.Text;

static class TextCodec
{
    static internal string FromBase64Unicode(string l)
    {
        byte[] m = Convert.FromBase64String(l);
        return Encoding.Unicode.GetString(m, 0, m.Length);
    }
}
