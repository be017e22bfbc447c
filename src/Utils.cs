/*
 * Binary stream helpers: ReadCustomString reads a 4-byte unsigned length then that many UTF-8
 * bytes. CopyToStream moves up to numBytes through the caller's buffer, stopping early when src
 * returns no data.
 */
using System;
using System.IO;
using System.Text;

public static class Utils {
    public static string ReadCustomString(this BinaryReader reader) {
        int count = (int)reader.ReadUInt32();
        byte[] bytes = reader.ReadBytes(count);
        return Encoding.UTF8.GetString(bytes);
    }

    public static void CopyToStream(Stream src, Stream dst, byte[] buffer, int numBytes) {
        while (numBytes > 0) {
            int read = Math.Min(buffer.Length, numBytes);
            int numRead = src.Read(buffer, 0, read);
            if (numRead <= 0)
                break;
            dst.Write(buffer, 0, numRead);
            numBytes -= numRead;
        }
    }
}
