using System.IO;
using System.IO.Compression;

namespace ILOG.Rules.ExecutionServer.Model.Archive
{
    /// <summary>
    /// Reads a packed ruleset archive: a zip holding the entries "bom" (the business object model assembly),
    /// "brl" (the binary ruleset) and "dll" (the ruleset compiled as an assembly), each one optional.
    /// </summary>
    public static class RuleSetArchiveUtil
    {
        /// <summary>
        /// False, with all three null, when the data is no packed archive (a plain binary ruleset).
        /// </summary>
        public static bool unpack(byte[] data, out byte[] bom, out byte[] brl, out byte[] dll)
        {
            bom = brl = dll = null;
            if (data == null || data.Length < 4 || data[0] != 'P' || data[1] != 'K')
            {
                return false;
            }
            using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
            {
                bom = ReadEntry(zip, "bom");
                brl = ReadEntry(zip, "brl");
                dll = ReadEntry(zip, "dll");
            }
            return true;
        }

        private static byte[] ReadEntry(ZipArchive zip, string name)
        {
            ZipArchiveEntry entry = zip.GetEntry(name);
            if (entry == null)
            {
                return null;
            }
            using (Stream input = entry.Open())
            using (MemoryStream bytes = new MemoryStream())
            {
                input.CopyTo(bytes);
                return bytes.ToArray();
            }
        }
    }
}
