using System;
using System.Data;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        // The state CreateNominee (bllClientInformation.ls.cs) reads, which no piece declares; as
        // NomineeDetailsMapper holds it there: the table whose columns are checked, whether the PAN
        // and mobile stay unmasked, and the birth date used when none is stored.
        private sealed partial class DateFilterContext
        {
            public DataTable DetailsTable;
            public bool HasFilter;
            public DateTime? FallbackDob;
        }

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

        // The state BillDetailsMapper (bllClientInformation.BillDetailsMapper.cs) reads, declared as its sibling
        // contexts declare theirs (BankDetailsContext, RemissierDetailRowContext): no piece holds it.
        private sealed partial class BillDetailsMapper
        {
            /// <summary>The table the mapped rows come from; column presence is checked on it.</summary>
            public DataTable Table;
            public bllClientInformation Owner;
            /// <summary>The authorisation date given when the row has none.</summary>
            public DateTime? DefaultDate;
            /// <summary>When true, the related PANs are given as read; when false, masked.</summary>
            public bool IsSet;
        }
        // The state ClientLoadContext (bllClientInformation.ExtraDetailsBuilders.cs) reads; no piece holds it.
        private sealed partial class ClientLoadContext
        {
            /// <summary>The table the row comes from; column presence is checked on it.</summary>
            public DataTable SourceTable;
            public bllClientInformation Owner;
            /// <summary>The date given when a date column is missing or empty.</summary>
            public DateTime? DefaultDate;
        }
        // The state ClientDetailsMapper (bllClientInformation.KraDetailsMapper.cs) reads; no piece holds it.
        private sealed partial class ClientDetailsMapper
        {
            /// <summary>The table the row comes from; column presence is checked on it.</summary>
            public DataTable ClientTable;
            /// <summary>The date given when a date column is missing or empty.</summary>
            public DateTime? LastUpdated;
        }

        // The table MapGroupMaster (bllClientInformation.GroupMasterMapper.cs) checks its columns against, which
        // no piece declares; as NomineeDetailsMapper holds its DetailsTable (bllClientInformation.ls.cs).
        private sealed partial class DataTableScope
        {
            public DataTable Table;
        }

        /// <summary>
        /// A flag column as the client information's readers of bllClientInformation.MasterAndKycConverters.cs keep it: "Y" when the value is
        /// Y, 1 or true, else "N".
        /// </summary>
        private static string bln(object vValue)
        {
            string lcValue = bllBase.String(vValue).ToUpperInvariant();
            return bllBase.BooltoString(lcValue == "Y" || lcValue == "1" || lcValue == "TRUE");
        }

        /// <summary>A PAN as the readers of bllClientInformation.MasterAndKycConverters.cs show it to a user without the unmask right, masked as bllBase.MaskPANNumber masks.</summary>
        private static string MaskValue(string vValue)
        {
            return bllBase.MaskPANNumber(vValue);
        }

        /// <summary>
        /// A date column's text as bllClientInformation.BrokerageAndOtherConverters.cs's turnover reader keeps it, "dd/MM/yyyy" as the screens print
        /// dates; a text that is no date comes back as it is.
        /// </summary>
        private static string ConvertToDateTime(string vText)
        {
            DateTime ldDate;
            return DateTime.TryParse(vText, out ldDate) ? ldDate.ToString("dd/MM/yyyy") : vText;
        }

        /// <summary>
        /// The data layer that bllClientInformation.MasterLookups.cs's look-ups call by this name, for the
        /// signed-in user: a new one each call, as the other pieces create theirs.
        /// </summary>
        private DAL.dalClientInformation dalClientInformation
        {
            get { return new DAL.dalClientInformation(CurrUserObj); }
        }
    }
}
