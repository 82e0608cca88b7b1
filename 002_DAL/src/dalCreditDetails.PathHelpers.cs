/*
 * Shared data-access fields for the partial dalCreditDetails class, plus two helpers: one wraps
 * the first cell of a result table as a directory path, the other accepts only a bare file name.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;

namespace DAL
{
    public partial class dalCreditDetails:DalDispose
    {
        Database gcDB = null;
        DbCommand  oraCmd = null;

        private GetDirPath GetDirPathResult(DataTable outputfiledetails)
        {
            // Throws if the table has no rows or columns, so callers must check for an empty
            // result first.
            GetDirPath dirClass = new GetDirPath { DirPath = outputfiledetails.Rows[0][0].ToString() };
            return dirClass;
        }
        private static bool IsPlainFileName(string name)
        {
            // A name containing a directory part fails the last check, because GetFileName strips
            // that part and the result no longer equals the input.
            return !string.IsNullOrEmpty(name)
                && name != "." && name != ".."
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && string.Equals(Path.GetFileName(name), name, StringComparison.Ordinal);
        }
    }
}
