/*
 * Turns each row of a DataTable of address-audit data into a Model.tblAuditcladdressdetailSC
 * record, carrying old and new values of the foreign city, pin, state, country, phone, fax, mobile
 * and GSTNO fields side by side. For each old/new pair the code also sets a numbered NVALCONVERTER
 * flag: 0 when the two values match and 1 when they differ. Module, action, machine IP, modifier
 * and modification date are copied as they are. The rows are projected in table order, and each
 * record gets a running RowId from a counter that the projection shares.
 */
using BLL;
using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using Model;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        #region Other methods
        #region Get_Addresses
        /// <summary>
        /// Returns one record per DataRow, in the table's row order, so an empty table yields an
        /// empty list. The method keeps no state between calls: the RowId counter starts again at 0
        /// each time.
        /// </summary>
        public List<Model.tblAuditcladdressdetailSC> Get_Addresses(System.Data.DataTable dataTable)
        {
            // The lambda below captures this local and post-increments it once per row. ToList
            // runs the projection at once, in row order, so the first row gets RowId 0 and the
            // next gets 1. Because the count restarts on every call, RowId is only unique within
            // one returned list.
            int _rowId = 0;
            List<Model.tblAuditcladdressdetailSC> _listtblAuditcladdressdetailSC = new List<Model.tblAuditcladdressdetailSC>();
            // A text field that is not a column of the table becomes "" instead of being read. The
            // NVALCONVERTER expressions and DMODDATE read their columns by name with no Contains
            // check, so the table needs both columns of every compared pair plus DMODDATE. In each
            // comparison a null result from bllBase.String is replaced by "" before the ordinal
            // string equality. For example, old "Pune" and new null compare as "Pune" against ""
            // and give 1, while old null and new "" both become "" and give 0. The comparison is
            // case-sensitive, so "PUNE" against "Pune" also gives 1.
            _listtblAuditcladdressdetailSC = dataTable.AsEnumerable().Select(dataRow => new Model.tblAuditcladdressdetailSC
            {

                RowId = _rowId++,
                COLDFOREIGNCITY = dataTable.Columns.Contains("COLDFOREIGNCITY") ? (BLL.bllBase.String(dataRow["COLDFOREIGNCITY"], true)) : "",
                CNEWFOREIGNCITY = dataTable.Columns.Contains("CNEWFOREIGNCITY") ? (BLL.bllBase.String(dataRow["CNEWFOREIGNCITY"], true)) : "",
                NVALCONVERTER74 = ((BLL.bllBase.String(dataRow["COLDFOREIGNCITY"], true) == null ? "" : BLL.bllBase.String(dataRow["COLDFOREIGNCITY"], true)) == (BLL.bllBase.String(dataRow["CNEWFOREIGNCITY"], true) == null ? "" : BLL.bllBase.String(dataRow["CNEWFOREIGNCITY"], true))) ? 0 : 1,
                COLDFOREIGNPIN = dataTable.Columns.Contains("COLDFOREIGNPIN") ? (BLL.bllBase.String(dataRow["COLDFOREIGNPIN"], true)) : "",
                CNEWFOREIGNPIN = dataTable.Columns.Contains("CNEWFOREIGNPIN") ? (BLL.bllBase.String(dataRow["CNEWFOREIGNPIN"], true)) : "",
                NVALCONVERTER75 = ((BLL.bllBase.String(dataRow["COLDFOREIGNPIN"], true) == null ? "" : BLL.bllBase.String(dataRow["COLDFOREIGNPIN"], true)) == (BLL.bllBase.String(dataRow["CNEWFOREIGNPIN"], true) == null ? "" : BLL.bllBase.String(dataRow["CNEWFOREIGNPIN"], true))) ? 0 : 1,
                COLDFOREIGNSTATE = dataTable.Columns.Contains("COLDFOREIGNSTATE") ? (BLL.bllBase.String(dataRow["COLDFOREIGNSTATE"], true)) : "",
                CNEWFOREIGNSTATE = dataTable.Columns.Contains("CNEWFOREIGNSTATE") ? (BLL.bllBase.String(dataRow["CNEWFOREIGNSTATE"], true)) : "",
                NVALCONVERTER76 = ((BLL.bllBase.String(dataRow["COLDFOREIGNSTATE"], true) == null ? "" : BLL.bllBase.String(dataRow["COLDFOREIGNSTATE"], true)) == (BLL.bllBase.String(dataRow["CNEWFOREIGNSTATE"], true) == null ? "" : BLL.bllBase.String(dataRow["CNEWFOREIGNSTATE"], true))) ? 0 : 1,
                COLDFOREIGNCOUNTRY = dataTable.Columns.Contains("COLDFOREIGNCOUNTRY") ? (BLL.bllBase.String(dataRow["COLDFOREIGNCOUNTRY"], true)) : "",
                CNEWFOREIGNCOUNTRY = dataTable.Columns.Contains("CNEWFOREIGNCOUNTRY") ? (BLL.bllBase.String(dataRow["CNEWFOREIGNCOUNTRY"], true)) : "",
                NVALCONVERTER77 = ((BLL.bllBase.String(dataRow["COLDFOREIGNCOUNTRY"], true) == null ? "" : BLL.bllBase.String(dataRow["COLDFOREIGNCOUNTRY"], true)) == (BLL.bllBase.String(dataRow["CNEWFOREIGNCOUNTRY"], true) == null ? "" : BLL.bllBase.String(dataRow["CNEWFOREIGNCOUNTRY"], true))) ? 0 : 1,
                COLDFOREIGNRESTEL = dataTable.Columns.Contains("COLDFOREIGNRESTEL") ? (BLL.bllBase.String(dataRow["COLDFOREIGNRESTEL"], true)) : "",
                CNEWFOREIGNRESTEL = dataTable.Columns.Contains("CNEWFOREIGNRESTEL") ? (BLL.bllBase.String(dataRow["CNEWFOREIGNRESTEL"], true)) : "",
                NVALCONVERTER78 = ((BLL.bllBase.String(dataRow["COLDFOREIGNRESTEL"], true) == null ? "" : BLL.bllBase.String(dataRow["COLDFOREIGNRESTEL"], true)) == (BLL.bllBase.String(dataRow["CNEWFOREIGNRESTEL"], true) == null ? "" : BLL.bllBase.String(dataRow["CNEWFOREIGNRESTEL"], true))) ? 0 : 1,
                COLDFOREIGNOFFICETEL = dataTable.Columns.Contains("COLDFOREIGNOFFICETEL") ? (BLL.bllBase.String(dataRow["COLDFOREIGNOFFICETEL"], true)) : "",
                CNEWFOREIGNOFFICETEL = dataTable.Columns.Contains("CNEWFOREIGNOFFICETEL") ? (BLL.bllBase.String(dataRow["CNEWFOREIGNOFFICETEL"], true)) : "",
                NVALCONVERTER79 = ((BLL.bllBase.String(dataRow["COLDFOREIGNOFFICETEL"], true) == null ? "" : BLL.bllBase.String(dataRow["COLDFOREIGNOFFICETEL"], true)) == (BLL.bllBase.String(dataRow["CNEWFOREIGNOFFICETEL"], true) == null ? "" : BLL.bllBase.String(dataRow["CNEWFOREIGNOFFICETEL"], true))) ? 0 : 1,
                COLDFOREIGNRESFAX = dataTable.Columns.Contains("COLDFOREIGNRESFAX") ? (BLL.bllBase.String(dataRow["COLDFOREIGNRESFAX"], true)) : "",
                CNEWFOREIGNRESFAX = dataTable.Columns.Contains("CNEWFOREIGNRESFAX") ? (BLL.bllBase.String(dataRow["CNEWFOREIGNRESFAX"], true)) : "",
                NVALCONVERTER80 = ((BLL.bllBase.String(dataRow["COLDFOREIGNRESFAX"], true) == null ? "" : BLL.bllBase.String(dataRow["COLDFOREIGNRESFAX"], true)) == (BLL.bllBase.String(dataRow["CNEWFOREIGNRESFAX"], true) == null ? "" : BLL.bllBase.String(dataRow["CNEWFOREIGNRESFAX"], true))) ? 0 : 1,
                COLDFOREIGNOFFICEFAX = dataTable.Columns.Contains("COLDFOREIGNOFFICEFAX") ? (BLL.bllBase.String(dataRow["COLDFOREIGNOFFICEFAX"], true)) : "",
                CNEWFOREIGNOFFICEFAX = dataTable.Columns.Contains("CNEWFOREIGNOFFICEFAX") ? (BLL.bllBase.String(dataRow["CNEWFOREIGNOFFICEFAX"], true)) : "",
                NVALCONVERTER81 = ((BLL.bllBase.String(dataRow["COLDFOREIGNOFFICEFAX"], true) == null ? "" : BLL.bllBase.String(dataRow["COLDFOREIGNOFFICEFAX"], true)) == (BLL.bllBase.String(dataRow["CNEWFOREIGNOFFICEFAX"], true) == null ? "" : BLL.bllBase.String(dataRow["CNEWFOREIGNOFFICEFAX"], true))) ? 0 : 1,
                COLDFOREIGNMOBILE = dataTable.Columns.Contains("COLDFOREIGNMOBILE") ? (BLL.bllBase.String(dataRow["COLDFOREIGNMOBILE"], true)) : "",
                CNEWFOREIGNMOBILE = dataTable.Columns.Contains("CNEWFOREIGNMOBILE") ? (BLL.bllBase.String(dataRow["CNEWFOREIGNMOBILE"], true)) : "",
                NVALCONVERTER82 = ((BLL.bllBase.String(dataRow["COLDFOREIGNMOBILE"], true) == null ? "" : BLL.bllBase.String(dataRow["COLDFOREIGNMOBILE"], true)) == (BLL.bllBase.String(dataRow["CNEWFOREIGNMOBILE"], true) == null ? "" : BLL.bllBase.String(dataRow["CNEWFOREIGNMOBILE"], true))) ? 0 : 1,
                COLDGSTNO = dataTable.Columns.Contains("COLDGSTNO") ? (BLL.bllBase.String(dataRow["COLDGSTNO"], true)) : "",
                CNEWGSTNO = dataTable.Columns.Contains("CNEWGSTNO") ? (BLL.bllBase.String(dataRow["CNEWGSTNO"], true)) : "",
                NVALCONVERTER83 = ((BLL.bllBase.String(dataRow["COLDGSTNO"], true) == null ? "" : BLL.bllBase.String(dataRow["COLDGSTNO"], true)) == (BLL.bllBase.String(dataRow["CNEWGSTNO"], true) == null ? "" : BLL.bllBase.String(dataRow["CNEWGSTNO"], true))) ? 0 : 1,
                CMODULE = dataTable.Columns.Contains("CMODULE") ? (BLL.bllBase.String(dataRow["CMODULE"], true)) : "",
                CINTERNALACTION = dataTable.Columns.Contains("CINTERNALACTION") ? (BLL.bllBase.String(dataRow["CINTERNALACTION"], true)) : "",
                CMACHINEIP = dataTable.Columns.Contains("CMACHINEIP") ? (BLL.bllBase.String(dataRow["CMACHINEIP"], true)) : "",
                DMODDATE = BLL.bllBase.DateTime(dataRow["DMODDATE"]),
                CMODIFIEDBY = dataTable.Columns.Contains("CMODIFIEDBY") ? (BLL.bllBase.String(dataRow["CMODIFIEDBY"], true)) : "",
            }).ToList();

            // The list is fully built at this point, because ToList has already run the
            // projection. The flags in it therefore match the table as it was during this call,
            // and later changes to dataTable do not affect them.
            return _listtblAuditcladdressdetailSC;
        }
        #endregion
        #endregion
    }
}
