using Model;

namespace BLL
{
    /// <summary>
    /// The extension form callers use (list.Execute(true, false)): the same work as
    /// Compressor.Execute, serializing and zipping the value.
    /// </summary>
    public static class CompressorExtensions
    {
        public static clsZipFile Execute<T>(this T mData, bool DeleteFile = true, bool DisposeT = false, string FileName = "")
        {
            return Compressor.Execute(mData, DeleteFile, DisposeT, FileName);
        }
    }
}
