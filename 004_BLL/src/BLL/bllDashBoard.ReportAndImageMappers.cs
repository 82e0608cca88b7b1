/*
 * Converts rows from dashboard query results into model objects: phone-menu call records, report
 * settings, grid rows, control sheet amounts and stored dashboard files. Each nested mapper class
 * carries fields that the caller sets once, before handing its map method the rows of one table,
 * so those fields act as state shared by every row of that table. Some mappers first check
 * Table.Columns.Contains, so one mapper can serve result sets whose columns differ. The file
 * mappers and the grid mapper call back into the owning bllDashBoard through Owner for values they
 * do not read straight from the row.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace BLL
{
    public partial class bllDashBoard : BllDisposable
    {

        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Copies one call row field by field through BLLConverter. Only callreceivedon and
            /// reportdate become dates; starttime and endtime stay text, so any time arithmetic on
            /// them needs parsing later.
            /// </summary>
            internal Model.modDashIvr MapDashIvr(DataRow row) => new Model.modDashIvr
            {
                ClientCode = BLLConverter.GetString(row, "cClientCode"),
                ClientName = BLLConverter.GetString(row, "cClientName"),
                Cbackoffice = BLLConverter.GetString(row, "cbackoffice"),
                callreceivedon = BLLConverter.GetDateTime(row, "callreceivedon"),
                reportdate = BLLConverter.GetDateTime(row, "reportdate"),
                optionselected = BLLConverter.GetString(row, "optionselected"),
                telephoneno = BLLConverter.GetString(row, "telephoneno"),
                starttime = BLLConverter.GetString(row, "starttime"),
                endtime = BLLConverter.GetString(row, "endtime"),
                status = BLLConverter.GetString(row, "status")
            };
        }
        /// <summary>
        /// Has one switch, UseShortCode, that picks which column supplies the client code. It must
        /// be set before MapReportBase runs over the rows.
        /// </summary>
        private sealed class ReportBaseRowMapper
        {
            /// <summary>
            /// When true, cClientcode is the CCLIENTCODE text as stored. When false, it is NCODE
            /// read as a 16-bit integer and formatted, so an NCODE of 42 gives "42".
            /// </summary>
            public bool UseShortCode;
            public ReportBaseRowMapper()
            {
            }

            internal Model.modReportBase MapReportBase(DataRow row) => new Model.modReportBase
            {
                CPRODUCTFILTER = BLLConverter.GetString(row, "CPRODUCTFILTER"),
                nAngleselection = BLLConverter.GetInt32(row, "nAngleselection"),
                cClientcode = (UseShortCode ? BLLConverter.GetString(row, "CCLIENTCODE") : BLLConverter.GetInt16(row, "NCODE").ToString())
            };
        }
        /// <summary>
        /// Both Owner and Table must be assigned before MapGridRow is used; if either is null,
        /// mapping a row throws NullReferenceException.
        /// </summary>
        private sealed class GridDataContext
        {
            public bllDashBoard Owner;
            public DataTable Table;
            public GridDataContext()
            {
            }

            /// <summary>
            /// Most fields are converted directly from columns of the same name. NINT_3 and NINT_6
            /// instead come from Owner.GetColumnTotal, so they depend on the owning instance and
            /// not only on the row.
            /// </summary>
            internal Model.modGridDataSource MapGridRow(DataRow row) => new Model.modGridDataSource
            {
                DDATE_0 = BLLConverter.GetDateTime(row, "DDATE_0"),
                NINT_0 = BLLConverter.GetInt32(row, "NINT_0"),
                CSTRING_0 = BLLConverter.GetString(row, "CSTRING_0"),
                CSTRING_1 = BLLConverter.GetString(row, "CSTRING_1"),
                NINT_64_0 = BLLConverter.GetInt64(row, "NINT_64_0"),
                CSTRING_2 = BLLConverter.GetString(row, "CSTRING_2"),
                NDOUBLE_0 = BLLConverter.GetDouble(row, "NDOUBLE_0"),
                NDOUBLE_1 = BLLConverter.GetDouble(row, "NDOUBLE_1"),
                NDOUBLE_2 = BLLConverter.GetDouble(row, "NDOUBLE_2"),
                NDOUBLE_3 = BLLConverter.GetDouble(row, "NDOUBLE_3"),
                NINT_3 = Owner.GetColumnTotal(row, "NINT_3"),
                NINT_4 = BLLConverter.GetInt32(row, "NINT_4"),
                NINT_5 = BLLConverter.GetInt32(row, "NINT_5"),
                NINT_6 = Owner.GetColumnTotal(row, "NINT_6"),
                NINT_1 = BLLConverter.GetInt32(row, "NINT_1"),
                CSTRING_7 = BLLConverter.GetString(row, "CSTRING_7"),
                DDATE_1 = BLLConverter.GetDateTime(row, "DDATE_1"),
                CSTRING_8 = BLLConverter.GetString(row, "CSTRING_8"),
                NINT_2 = BLLConverter.GetInt32(row, "NINT_2"),
                CSTRING_9 = BLLConverter.GetString(row, "CSTRING_9"),
                CSTRING_10 = BLLConverter.GetString(row, "CSTRING_10"),
                NINT_64_2 = BLLConverter.GetInt64(row, "NINT_64_2"),
                NINT_64_3 = BLLConverter.GetInt64(row, "NINT_64_3"),
                CSTRING_11 = BLLConverter.GetString(row, "CSTRING_11"),
                CSTRING_12 = BLLConverter.GetString(row, "CSTRING_12"),
                NULL_DDATE_0 = (Table.Columns.Contains("NULL_DDATE_0") ? BLLConverter.GetNullableDateTime(row, "NULL_DDATE_0") : default(DateTime?))
            };
        }
        /// <summary>
        /// Maps NBFC control sheet rows. The descriptive columns are optional and default to "" or
        /// 0.0 when absent. The amount columns are read with no existence check, so every table
        /// passed here must contain them.
        /// </summary>
        private sealed class ControlSheetRowMapper
        {
            public DataTable Table;
            /// <summary>
            /// Stands in for any amount whose column reads as zero. It may be null, and then the
            /// model field is null instead of 0.
            /// </summary>
            public double? FallbackAmount;
            public ControlSheetRowMapper()
            {
            }

            internal Model.ModNBFCControlSheetSC MapControlSheet(DataRow row) => new Model.ModNBFCControlSheetSC
            {
                CCLIENTCODE = (Table.Columns.Contains("CCLIENTCODE") ? bllBase.String(row["CCLIENTCODE"], true) : ""),
                CCLIENTNAME = (Table.Columns.Contains("CCLIENTNAME") ? bllBase.String(row["CCLIENTNAME"], true) : ""),
                NQUANTITY = (Table.Columns.Contains("NQUANTITY") ? bllBase.Double(row["NQUANTITY"]) : 0.0),
                cNbfceligible = (Table.Columns.Contains("cNbfceligible") ? bllBase.String(row["cNbfceligible"], true) : ""),
                NMARKETRATE = (Table.Columns.Contains("NMARKETRATE") ? bllBase.Double(row["NMARKETRATE"]) : 0.0),
                NVALFACTOR = (Table.Columns.Contains("NVALFACTOR") ? bllBase.Double(row["NVALFACTOR"]) : 0.0),
                NSECAPPBENSTK = ((bllBase.Double(row["aprsecstkval"]) == 0.0) ? FallbackAmount : bllBase.Double(row["aprsecstkval"])),
                NSECUNAPPBENSTK = ((bllBase.Double(row["unaprsecstkval"]) == 0.0) ? FallbackAmount : bllBase.Double(row["unaprsecstkval"])),
                NAPPROVEDCOLLAT = ((bllBase.Double(row["APPROVEDCOLLAT"]) == 0.0) ? FallbackAmount : bllBase.Double(row["APPROVEDCOLLAT"])),
                NUNAPPROVEDCOLLAT = ((bllBase.Double(row["UNAPPROVEDCOLLAT"]) == 0.0) ? FallbackAmount : bllBase.Double(row["UNAPPROVEDCOLLAT"])),
                NNBFCSECAPPBENSTK = ((bllBase.Double(row["NBFC_aprsecstkval"]) == 0.0) ? FallbackAmount : bllBase.Double(row["NBFC_aprsecstkval"])),
                NNBFCSECUNAPPBENSTK = ((bllBase.Double(row["NBFC_unaprsecstkval"]) == 0.0) ? FallbackAmount : bllBase.Double(row["NBFC_unaprsecstkval"])),
                NNBFCAPPROVEDCOLLAT = ((bllBase.Double(row["NBFC_APPROVEDCOLLAT"]) == 0.0) ? FallbackAmount : bllBase.Double(row["NBFC_APPROVEDCOLLAT"])),
                NNBFCUNAPPROVEDCOLLAT = ((bllBase.Double(row["NBFC_UNAPPROVEDCOLLAT"]) == 0.0) ? FallbackAmount : bllBase.Double(row["NBFC_UNAPPROVEDCOLLAT"])),
                NCLIAPPPOASTOCK = ((bllBase.Double(row["APPROVEDCLIPOA"]) == 0.0) ? FallbackAmount : bllBase.Double(row["APPROVEDCLIPOA"])),
                NCLIUNAPPPOASTK = ((bllBase.Double(row["UNAPPROVEDCLIPOA"]) == 0.0) ? FallbackAmount : bllBase.Double(row["UNAPPROVEDCLIPOA"])),
                NTOTALAPPSTK = ((bllBase.Double(row["TOTALAPPSTK"]) == 0.0) ? FallbackAmount : bllBase.Double(row["TOTALAPPSTK"])),
                NTOTALUNAPPSTK = ((bllBase.Int64(row["TOTALUNAPPSTK"]) == 0L) ? FallbackAmount : bllBase.Double(row["TOTALUNAPPSTK"])),
                NTOTALSTK = ((bllBase.Double(row["TOTALMF"]) == 0.0) ? FallbackAmount : bllBase.Double(row["TOTALMF"]))
            };
        }
        /// <summary>
        /// Builds file records where ClientCode is stamped on every record instead of being read
        /// from the row. ImageKey is passed with each row to Owner.ReadDocumentBytes to obtain the
        /// bytes.
        /// </summary>
        private sealed class DashBoardImageContext
        {
            public string ClientCode;
            public bllDashBoard Owner;
            public string ImageKey;

            public DashBoardImageContext()
            {
            }


            /// <summary>
            /// cFileType and cFileName are read without a column check, so the source table must
            /// contain both columns.
            /// </summary>
            internal Model.modDashBoardImages MapDashboardImage(DataRow row) => new Model.modDashBoardImages
            {
                cClientCode = ClientCode,
                cFileType = BLLConverter.GetString(row, "cFileType"),
                cFileName = BLLConverter.GetString(row, "cFileName"),
                ImageByte = Owner.ReadDocumentBytes(row, ImageKey)
            };

        }
        /// <summary>
        /// Same shape as DashBoardImageContext, but Table must also be set. File type and file name
        /// are optional here and become "" when their columns are missing, so only the byte read
        /// depends on the row's layout.
        /// </summary>
        private sealed class DashBoardImageLoadContext
        {
            public string ClientCode;

            public bllDashBoard Owner;

            public string ImageKey;

            public DataTable Table;
            public DashBoardImageLoadContext()
            {
            }

            internal Model.modDashBoardImages MapImageByFileName(DataRow row) => new Model.modDashBoardImages
            {
                cClientCode = ClientCode,
                cFileType = (Table.Columns.Contains("cfiletype") ? BLLConverter.GetString(row, "cfiletype") : ""),
                cFileName = (Table.Columns.Contains("cFileName") ? BLLConverter.GetString(row, "cFileName") : ""),
                ImageByte = Owner.ReadDocumentBytes(row, ImageKey)
            };
        }
        /// <summary>
        /// Adds dFileDate to the file record, read as a nullable date, and takes the file type from
        /// the column named cFileTyp. ClientCode, Owner and ImageKey must be set before use, as
        /// with the other file mappers.
        /// </summary>
        private sealed class DashBoardImageVisibleContext
        {
            public string ClientCode;
            public bllDashBoard Owner;

            public string ImageKey;
            public DashBoardImageVisibleContext()
            {
            }

            internal Model.modDashBoardImages MapImageWithDate(DataRow row) => new Model.modDashBoardImages
            {
                cClientCode = ClientCode,
                cFileType = BLLConverter.GetString(row, "cFileTyp"),
                dFileDate = BLLConverter.GetNullableDateTime(row, "dFileDate"),
                cFileName = BLLConverter.GetString(row, "cFileName"),
                ImageByte = Owner.ReadDocumentBytes(row, ImageKey)
            };

        }

        private sealed partial class ClientCodeScope
        {

            /// <summary>
            /// The only state this scope holds; the code shown never reads it.
            /// </summary>
            public string ClientCode;
            public ClientCodeScope()
            {
            }
        }
    }
}
