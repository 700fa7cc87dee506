/*
 * Contract for turning byte content into text and back, implemented per encoding.
 */
namespace RENTELIO.Support.BinaryContentConverters
{
    public interface IBinaryContentConverter
    {
        string ToString(byte[] content);

        byte[] ToBinaryContent(string content);
    }
}
