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
            ZipEntry nextEntry = zipInputStream.GetNextEntry();
            // This needs the entry size to be stored in the header. A single Read may return fewer
            // bytes, and then a mismatch is logged with the count read and the rest of the array
            // stays zero.
            byte[] array = new byte[nextEntry.Size];
            int num = zipInputStream.Read(array, 0, array.Length);
            if (num != nextEntry.Size)
            {
                Service.Get<Logger>().ErrorFormat("Read mismatch on decompressed zip: {0}", new object[] { num });
            }
            zipInputStream.Close();
            baseInputStream.Close();
            zipInputStream.Dispose();
            baseInputStream.Dispose();
            return Encoding.UTF8.GetString(array);
        }
    }
}
