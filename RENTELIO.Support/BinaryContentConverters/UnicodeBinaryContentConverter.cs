/*
 * Converts between strings and bytes with UTF-16 little-endian (Encoding.Unicode), mapping null
 * input to empty.
 */
using System.Text;

namespace RENTELIO.Support.BinaryContentConverters
{
    public class UnicodeBinaryContentConverter : IBinaryContentConverter
    {
        public string ToString(byte[] content)
        {
            return content == null ? string.Empty : Encoding.Unicode.GetString(content);
        }

        public byte[] ToBinaryContent(string content)
        {
            // Each character takes two bytes, so "ab" becomes four bytes, with no byte-order mark.
            return Encoding.Unicode.GetBytes(content ?? string.Empty);
        }
    }
}
