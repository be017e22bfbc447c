/*
 * Tests two stream helpers: ReadCustomString, which reads a uint length prefix followed by that
 * many UTF-8 bytes, and Utils.CopyToStream, which copies at most a given byte count through a
 * caller-supplied buffer.
 */
using System.IO;
using System.Text;
using Xunit;

namespace KingdomDefense.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void ReadCustomStringReadsLengthPrefixedUtf8()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            // The ö takes two bytes in UTF-8, so the prefix is 8 while the string has 7
            // characters, which checks that the prefix counts bytes.
            byte[] text = Encoding.UTF8.GetBytes("Kingdöm");
            writer.Write((uint)text.Length);
            writer.Write(text);
            // A zero prefix must read back as an empty string.
            writer.Write((uint)0);
            stream.Position = 0;

            BinaryReader reader = new BinaryReader(stream);
            Assert.Equal("Kingdöm", reader.ReadCustomString());
            Assert.Equal("", reader.ReadCustomString());
        }

        [Fact]
        public void CopyToStreamStopsWhereTheSourceEnds()
        {
            MemoryStream src = new MemoryStream(new byte[] { 1, 2, 3, 4, 5 });
            MemoryStream dst = new MemoryStream();

            // The 2-byte buffer is smaller than the count of 3, so the copy has to loop, and it
            // must stop after exactly three bytes.
            Utils.CopyToStream(src, dst, new byte[2], 3);
            Assert.Equal(new byte[] { 1, 2, 3 }, dst.ToArray());

            // The source is now at position 3, so only 4 and 5 remain even though 10 are asked
            // for; they are appended after the first three.
            Utils.CopyToStream(src, dst, new byte[2], 10);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, dst.ToArray());
        }
    }
}
