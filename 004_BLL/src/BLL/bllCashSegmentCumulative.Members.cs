using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    // The two helpers that the pieces from bllCashSegmentCumulative.InclRowMapper.cs to bllCashSegmentCumulative.TransactionSegList.cs call, taken out of bllCashSegmentCumulative.TransApiAndFillers.cs
    // when it waited on DAL.dalCashSegmentCumulative, so one copy of each is built; and the
    // state of bllCashSegmentCumulative.SegmentRowMapper.cs's mapper.
    public partial class bllCashSegmentCumulative
    {
        // The file, under the download folder, getCashPlustTransDetails_Api logs its parameters to,
        // which no piece declares: not in the source, written for this build, named after the member.
        private const string DownloadPath = "DownloadPath.txt";

        /// <summary>
        /// Returns minuend minus subtrahend, or 0.00 when either column is missing.
        /// </summary>
        private double GetColumnDifference(DataRow row, DataTable table, string minuendColumn, string subtrahendColumn)
        {
            if (table.Columns.Contains(subtrahendColumn) && table.Columns.Contains(minuendColumn))
                return bllBase.Double((row[minuendColumn])) - bllBase.Double((row[subtrahendColumn]));
            else
                return 0.00;
        }

        /// <summary>
        /// The value is rounded by formatting it with n and the digit count and then parsing it
        /// back. For example, 1234.567 with 2 digits gives "1,234.57" and then 1234.57. The parse
        /// must accept the group separator of the current culture.
        /// </summary>
        public static double FormatNumber(double value, int Digit)
        {
            return bllBase.Double(value.ToString("n" + Digit));
        }

        // The state the row mapper of bllCashSegmentCumulative.SegmentRowMapper.cs reads, which no piece
        // declares: the table its rows come from and the screen whose helpers it calls, as
        // CashSegmentInclContext (bllCashSegmentCumulative.InclRowMapper.cs) holds them.
        private sealed partial class CashSegmentContext
        {
            public bllCashSegmentCumulative Owner;
            public System.Data.DataTable Table;
        }
    }
}
