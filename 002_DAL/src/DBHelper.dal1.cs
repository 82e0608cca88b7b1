using System.Data.Common;

namespace DAL
{
    public static partial class DBHelper
    {
        /// <summary>
        /// Adds a ref-cursor output parameter whose name the caller leaves open: it is named by
        /// its place among the command's parameters (CURSOR1, CURSOR2, ...), so two cursors on one
        /// command never share a name and the result sets come back in the order they were added.
        /// </summary>
        public static void AddCursor(ref DbCommand DbCommand)
        {
            AddCursor(ref DbCommand, "CURSOR" + (DbCommand.Parameters.Count + 1));
        }
    }
}
