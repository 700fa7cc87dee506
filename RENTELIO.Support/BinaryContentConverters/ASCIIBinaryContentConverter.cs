/*
 * Converts between strings and bytes with ASCII encoding, treating null input on either side as
 * empty.
 */
using System.Text;

namespace RENTELIO.Support.BinaryContentConverters
{
    public class ASCIIBinaryContentConverter : IBinaryContentConverter
    {
        public string ToString(byte[] content)
        {
            return content == null ? string.Empty : Encoding.ASCII.GetString(content);
        }

        public byte[] ToBinaryContent(string content)
        {
            // Characters outside ASCII become '?' under the default encoder fallback.
            return Encoding.ASCII.GetBytes(content ?? string.Empty);
        }
    }
}
