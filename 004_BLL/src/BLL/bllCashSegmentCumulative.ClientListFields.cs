/*
 * Converts DataTables into typed lists. GetList maps each row of a client listing table to a
 * getClientlisttable record. GetExcelHeaderFields reads a table of field and column name pairs
 * into getExcelHeaderFields records. Every column name comes from an Encryption.decrypt call on a
 * constant string rather than from a literal, and the call runs again at each lookup, for every
 * row. The two methods share no state, and each depends only on the DataTable it is given.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Net.Mail;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Web.Hosting;
using System.Data.OleDb;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Web;
using System.Web.Mail;
namespace BLL
{
    /// <summary>
    /// Maps rows of a client listing table to getClientlisttable records and reads field-to-column
    /// pairs for spreadsheet headers.
    /// </summary>
    public partial class bllCashSegmentCumulative : DummyBllDisposable
    {
        /// <summary>
        /// Produces one record per row, in row order; an empty table gives an empty list. OOWNCODE
        /// and FIBSACCT use StringWithoutTrim, so surrounding spaces in those cells are kept, while
        /// the other text fields go through bllBase.String with true. CPANNUMBER skips the
        /// Columns.Contains check and calls BLLConverter.GetString with the row and the name, so
        /// its handling of a missing column rests on that helper. RECORDNUMBER is the row's 1-based
        /// position, found by dt.Rows.IndexOf. For example, the third row gets 3, and IndexOf scans
        /// the rows again for each record.
        /// </summary>
        public List<getClientlisttable> GetList(DataTable dt)
        {
            // Several fields try a first column name and fall back to a second one, so tables from
            // either layout can be mapped; when neither column is present the field gets
            // string.Empty, and TOTALRECORDS gets 0.
            return (dt.AsEnumerable().Select((DataRow r) => new getClientlisttable
            {
                OOWNCODE = (dt.Columns.Contains(Encryption.decrypt(@"eYhGH0TYJbl5XQ==")) ? bllBase.StringWithoutTrim(r[Encryption.decrypt(@"eYhGH0TYJbl5XQ==")], true) : (dt.Columns.Contains(Encryption.decrypt(@"dO8Bu2tFdxU=")) ? bllBase.StringWithoutTrim(r[Encryption.decrypt(@"dO8Bu2tFdxU=")], true) : string.Empty)),
                FIBSACCT = (dt.Columns.Contains(Encryption.decrypt(@"IrKM4ljtpe4=")) ? bllBase.StringWithoutTrim(r[Encryption.decrypt(@"IrKM4ljtpe4=")], true) : (dt.Columns.Contains(Encryption.decrypt(@"5PTde+O+Pkw=")) ? bllBase.StringWithoutTrim(r[Encryption.decrypt(@"5PTde+O+Pkw=")], true) : string.Empty)),
                BRCODE = (dt.Columns.Contains(Encryption.decrypt(@"deInCkbhISw=")) ? bllBase.String(r[Encryption.decrypt(@"deInCkbhISw=")], true) : ("")),
                CTERMCODE = (dt.Columns.Contains(Encryption.decrypt(@"A4/C+2WyUBM=")) ? bllBase.String(r[Encryption.decrypt(@"A4/C+2WyUBM=")], true) : ("")),
                FIBSTYPE = (dt.Columns.Contains(Encryption.decrypt(@"buIMvcnBP3g=")) ? bllBase.String(r[Encryption.decrypt(@"buIMvcnBP3g=")], true) : ("")),
                CODE = (dt.Columns.Contains(Encryption.decrypt(@"3ViL/mI+W50=")) ? bllBase.String(r[Encryption.decrypt(@"3ViL/mI+W50=")], true) : ("")),
                FAMILY = (dt.Columns.Contains(Encryption.decrypt(@"2Q4c3Qiyl5g=")) ? bllBase.String(r[Encryption.decrypt(@"2Q4c3Qiyl5g=")], true) : ("")),
                SUBCODE = (dt.Columns.Contains(Encryption.decrypt(@"bzwM+kbdS+w=")) ? bllBase.String(r[Encryption.decrypt(@"bzwM+kbdS+w=")], true) : ("")),
                GROUPCODE = (dt.Columns.Contains(Encryption.decrypt(@"bfGr1PNyyvg=")) ? bllBase.String(r[Encryption.decrypt(@"bfGr1PNyyvg=")], true) : ("")),
                SUBFAMILY = (dt.Columns.Contains(Encryption.decrypt(@"gxbBhqYJi1I=")) ? bllBase.String(r[Encryption.decrypt(@"gxbBhqYJi1I=")], true) : ("")),
                CINTRODUCERCODE = (dt.Columns.Contains(Encryption.decrypt(@"HyXSTJxM+CQ=")) ? bllBase.String(r[Encryption.decrypt(@"HyXSTJxM+CQ=")], true) : ("")),
                CRELATIONSHIPCODE = (dt.Columns.Contains(Encryption.decrypt(@"UO5AWMsLDeM=")) ? bllBase.String(r[Encryption.decrypt(@"UO5AWMsLDeM=")], true) : ("")),
                DEALERCODE = (dt.Columns.Contains(Encryption.decrypt(@"AqUZwiYCvHs=")) ? bllBase.String(r[Encryption.decrypt(@"AqUZwiYCvHs=")], true) : ("")),
                TOTALRECORDS = (dt.Columns.Contains(Encryption.decrypt(@"M0y8To3GS45UwWwoJ/5jNw==")) ? bllBase.Int64(r[Encryption.decrypt(@"M0y8To3GS45UwWwoJ/5jNw==")]) : 0L),
                TOMailAddress = (dt.Columns.Contains(Encryption.decrypt(@"nqNSDKWA82M=")) ? bllBase.String(r[Encryption.decrypt(@"nqNSDKWA82M=")], true) : (dt.Columns.Contains(Encryption.decrypt(@"YgkbuMts+RQ=")) ? bllBase.String(r[Encryption.decrypt(@"YgkbuMts+RQ=")], true) : (""))),
                CCMailAddress = (dt.Columns.Contains(Encryption.decrypt(@"Uw47Rp8hO0w=")) ? bllBase.String(r[Encryption.decrypt(@"Uw47Rp8hO0w=")], true) : ("")),
                BCCMailAddress = (dt.Columns.Contains(Encryption.decrypt(@"8JBmCWqHSWc=")) ? bllBase.String(r[Encryption.decrypt(@"8JBmCWqHSWc=")], true) : (dt.Columns.Contains(Encryption.decrypt(@"iZl5LlqwFf4=")) ? bllBase.String(r[Encryption.decrypt(@"iZl5LlqwFf4=")], true) : (""))),
                CPANNUMBER = BLLConverter.GetString(r, Encryption.decrypt(@"DViQTIYQ0gA=")),
                RECORDNUMBER = ((dt.Rows.IndexOf(r) + 1))
            }).ToList());
        }
        /// <summary>
        /// Each row gives one FieldName/ColumnName pair, kept in row order.
        /// </summary>
        public List<getExcelHeaderFields> GetExcelHeaderFields(DataTable dt)
        {
            // Casts each item of dt.Rows to DataRow through the query syntax and keeps duplicates,
            // so two rows with the same pair give two records. Here bllBase.String is called with
            // the cell alone, unlike the two-argument calls in GetList. How a DBNull cell is
            // turned into text therefore follows that one-argument overload.
            return (
                from DataRow r in dt.Rows
                select new getExcelHeaderFields
                {
                    // Unlike GetList, neither column is checked first; the indexer throws when the
                    // table lacks either one.
                    FieldName = bllBase.String(r[Encryption.decrypt(@"qMYCPGdsImg=")]),
                    ColumnName = bllBase.String(r[Encryption.decrypt(@"uJqZsLaCXTc=")])
                }).ToList();
        }
    }
}
