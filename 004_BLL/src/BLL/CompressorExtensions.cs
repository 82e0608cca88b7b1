using Model;

namespace BLL
{
    /// <summary>
    /// The extension form callers use (list.Execute(true, false), list.ExeByte()): the
    /// same work as Compressor.Execute and Compressor.ExeByte.
    /// </summary>
    public static class CompressorExtensions
    {
        public static clsZipFile Execute<T>(this T mData, bool DeleteFile = true, bool DisposeT = false, string FileName = "")
        {
            return Compressor.Execute(mData, DeleteFile, DisposeT, FileName);
        }

        /// <summary>The extension form of Compressor.ExeByte: the value serialized to bytes.</summary>
        public static byte[] ExeByte<T>(this T mData, string Option = "")
        {
            return Compressor.ExeByte(mData, Option);
        }
    }
}
