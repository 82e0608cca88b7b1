using System.Data;

namespace BLL
{
    public partial class bllClientInformation
    {
        /// <summary>
        /// Checks that the column exists before reading it. Indexing a DataRow by a missing column
        /// name throws ArgumentException, so optional columns like RMID must pass through here. It
        /// returns true only for the three exact results "N", "Y" and "NULL" from bllBase.String.
        /// Any other value, including an empty result, gives false, and the caller then stores
        /// string.Empty.
        /// </summary>
        private bool HasAcceptableColumnValue(string columnName, DataTable dataTableBillInformation, DataRow row)
        {
            // When the column is absent, the inner test is skipped and control falls through to
            // the final return false.
            if (dataTableBillInformation.Columns.Contains(columnName))
                if (bllBase.String(row[columnName], true) == "N"
                    || bllBase.String(row[columnName], true) == "Y"
                    || bllBase.String(row[columnName], true) == "NULL")
                    return true;
                else
                    return false;
            return false;
        }
    }
}
