/*
 * Maps DataTable rows into model objects for client search results and for ISIN details, using
 * small nested classes that hold the state each mapping needs. FlagCapture builds a getSearchData
 * per row and masks the PAN, email and mobile values unless IsEnabled is true. IsinDetailBuilder
 * fills an ISINDetailScripwise and uses an empty string for any column its SourceTable lacks.
 * Callers set the fields first, then call the mapping method once per row.
 */
using System.Linq;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        private sealed class FlagCapture
        {
            /// <summary>
            /// False masks PAN, email and mobile; true copies them as read from the row.
            /// </summary>
            public bool IsEnabled;

            /// <summary>
            /// Every column is read by name through the DataRow indexer, so a row missing any of
            /// these columns throws ArgumentException instead of yielding a blank value.
            /// </summary>
            internal Model.getSearchData MapSearchData(System.Data.DataRow row)
            {
                var getSearchData = new Model.getSearchData
                {
                    CCLIENTCODE = bllBase.String(row[Reports.StringTable.Get(31232)], true),
                    CCLIENTNAME = bllBase.String(row[Reports.StringTable.Get(31255)], true),
                    CCOMMONBRANCHCODE = bllBase.String(row[Reports.StringTable.Get(1040344)], true),
                    CTERMINALID = bllBase.String(row[Reports.StringTable.Get(1040379)], true),
                    CPANNUMBER = !this.IsEnabled ? bllBase.MaskPANNumber(bllBase.String(row[Reports.StringTable.Get(316588)], true), 2, 3) : bllBase.String(row[Reports.StringTable.Get(316588)], true),
                    CEMAILADDRESS = !this.IsEnabled ? bllBase.MaskEmailId(bllBase.String(row[Reports.StringTable.Get(776129)], true)) : bllBase.String(row[Reports.StringTable.Get(776129)], true),
                    CMOBILENUMBER = !this.IsEnabled ? bllBase.MaskMobileNumber(bllBase.String(row[Reports.StringTable.Get(1040402)], true), 1, 2) : bllBase.String(row[Reports.StringTable.Get(1040402)], true),
                    DACCOUNTOPENDON = bllBase.String(row[Reports.StringTable.Get(1040429)], true)
                };
                return getSearchData;
            }
        }

        private sealed class IsinDetailBuilder
        {
            /// <summary>
            /// Must be assigned before MapIsinDetail runs, since every field checks its Columns,
            /// and rows passed in should belong to this table.
            /// </summary>
            public System.Data.DataTable SourceTable;

            internal Model.ISINDetailScripwise MapIsinDetail(System.Data.DataRow row)
            {
                var iSINDetailScripwise = new Model.ISINDetailScripwise();
                // The test is written negated here, but the result matches the other fields: empty
                // string when the column is absent.
                iSINDetailScripwise.cFirmNumber = !this.SourceTable.Columns.Contains(Reports.StringTable.Get(1040460)) ? string.Empty : BLLConverter.GetString(row, Reports.StringTable.Get(1040460));
                iSINDetailScripwise.cOownCode = this.SourceTable.Columns.Contains(Reports.StringTable.Get(1040481)) ? BLLConverter.GetString(row, Reports.StringTable.Get(1040481)) : string.Empty;
                iSINDetailScripwise.cISINCode = this.SourceTable.Columns.Contains(Reports.StringTable.Get(1040498)) ? BLLConverter.GetString(row, Reports.StringTable.Get(1040498)) : string.Empty;
                iSINDetailScripwise.cISINSeries = this.SourceTable.Columns.Contains(Reports.StringTable.Get(1040515)) ? BLLConverter.GetString(row, Reports.StringTable.Get(1040515)) : string.Empty;
                iSINDetailScripwise.cISINType = this.SourceTable.Columns.Contains(Reports.StringTable.Get(1040536)) ? BLLConverter.GetString(row, Reports.StringTable.Get(1040536)) : string.Empty;
                iSINDetailScripwise.cISINDefault = this.SourceTable.Columns.Contains(Reports.StringTable.Get(1040553)) ? BLLConverter.GetString(row, Reports.StringTable.Get(1040553)) : string.Empty;
                return iSINDetailScripwise;
            }
        }

        private sealed partial class ClientInformationReader
        {
            public System.Data.DataTable SourceTable;

            public bool IsEnabled;

            public System.DateTime? EffectiveDate;

            /// <summary>
            /// Links the reader back to the containing bllClientInformation instance.
            /// </summary>
            public bllClientInformation Owner;
        }
    }
}
