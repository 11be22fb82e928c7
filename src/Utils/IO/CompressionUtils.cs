using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using StaRTS.Utils.Core;
using StaRTS.Utils.Diagnostics;

namespace StaRTS.Utils.IO
{
    /// <summary>
    /// Unzips only the first entry of the archive and decodes it as UTF-8.
    /// </summary>
    public static class CompressionUtils
    {
        public static string GetDecompressedString(byte[] compressedData)
        {
            Stream baseInputStream = new MemoryStream(compressedData);
            ZipInputStream zipInputStream = new ZipInputStream(baseInputStream);
            ZipEntry entry = zipInputStream.GetNextEntry();
            // The entry is read to its end, whether or not its header holds its size; a size in the
            // header that differs from the count read is logged.
            MemoryStream memoryStream = new MemoryStream();
            zipInputStream.CopyTo(memoryStream);
            byte[] data = memoryStream.ToArray();
            int bytesRead = data.Length;
            if (entry.Size >= 0L && bytesRead != entry.Size)
            {
                Service.Get<Logger>().ErrorFormat("Read mismatch on decompressed zip: {0}", new object[] { bytesRead });
            }
            zipInputStream.Close();
            baseInputStream.Close();
            zipInputStream.Dispose();
            baseInputStream.Dispose();
            return Encoding.UTF8.GetString(data);
        }
    }
}
