using Model;

namespace BLL
{
    /// <summary>
    /// The extension form callers use (list.Execute(true, false), list.ExeByte(),
    /// bytes.DecompExecute(), list.ListToDataTable()): the same work as Compressor's and
    /// XmlFileWriter's members of those names.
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

        /// <summary>The extension form of Compressor.DecompExecute: the bytes deserialized to T.</summary>
        public static T DecompExecute<T>(this byte[] mResult, string Seriallizetype = "")
        {
            return Compressor.DecompExecute<T>(mResult, Seriallizetype);
        }

        /// <summary>The extension form of XmlFileWriter.ListToDataTable: the list as a table.</summary>
        public static System.Data.DataTable ListToDataTable<T>(this System.Collections.Generic.List<T> list)
        {
            return XmlFileWriter.ListToDataTable(list);
        }
    }
}
