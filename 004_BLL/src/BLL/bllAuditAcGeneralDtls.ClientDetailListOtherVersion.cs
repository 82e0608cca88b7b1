/*
 * Reads the audit rows of one client-detail change from the FOLiveData database and turns each
 * into a Model.tblAuditcldetailSC that holds old and new values side by side. The single method
 * builds a SQL text query, hands it to the inherited List helper, and supplies a per-row mapping
 * lambda that the helper calls to build each object. A row counter captured by the lambda numbers
 * the results. Each column is read only if the result table has it, so a missing column yields an
 * empty or zero value rather than an error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using D = DAL;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        /// <summary>
        /// Returns every tblAUDITCLDETAIL row whose NAUDITCLDETAILSLNO equals nAuditCldetails,
        /// mapped field by field, as the list built by base.List; if no row matches, the list holds
        /// no rows from the mapper.
        /// </summary>
        public List<Model.tblAuditcldetailSC> lstAuditcldetails(int nAuditCldetails)
        {
            // Counter shared by every call of the mapping lambda below; it lives for one call of
            // this method, so numbering restarts at zero each time.
            int nRowId = 0;
            // The integer key is placed into the SQL text by interpolation, and the selected
            // column list must match the names the mapper checks, or those fields fall back to
            // defaults.
            List<Model.tblAuditcldetailSC> lstdetail = base.List<Model.tblAuditcldetailSC>(D::App.ConnectionStrings.FOLiveData, $"SELECT COLDUPDATECODE, CNEWUPDATECODE, NOLDORDERBROK, NNEWORDERBROK, COLDBSEALLTAXES3, CNEWBSEALLTAXES3, NOLDCONSOLIDATEDELIVERY, NNEWCONSOLIDATEDELIVERY,NOLDPASSONLOTWISE, NNEWPASSONLOTWISE, NOLDMCXCASHUCCEXPORT, NNEWMCXCASHUCCEXPORT, NOLDNSEFUCCEXPORT, NNEWNSEFUCCEXPORT, NOLDIGNOREDPCHARGES, NNEWIGNOREDPCHARGES, NOLDBSEFUCCEXPORT, NNEWBSEFUCCEXPORT, NOLDBSECURUCCEXPORT, NNEWBSECURUCCEXPORT, NOLDTURNOVERREVERSAL, NNEWTURNOVERREVERSAL, NOLDINVESTMENTACCOUNT, NNEWINVESTMENTACCOUNT, NOLDSEBI10000RETAIN, NNEWSEBI10000RETAIN, NOLDBSEMUCCEXPORT, NNEWBSEMUCCEXPORT, NOLDFATCAEXPORT, NNEWFATCAEXPORT, CMODULE, CINTERNALACTION, CMACHINEIP, DMODDATE , CMODIFIEDBY FROM tblAUDITCLDETAIL WHERE NAUDITCLDETAILSLNO = {nAuditCldetails}", param => {
                Model.tblAuditcldetailSC val = new Model.tblAuditcldetailSC();
                // Post-increment spelled out: the current counter becomes RowId and the counter
                // moves on, so three mapped rows get RowId 0, 1 and 2 in the order the helper
                // invokes the mapper.
                int num = nRowId;
                nRowId = num + 1;
                val.RowId = num;
                // Text columns use bllBase.String with the flag true and fall back to an empty
                // string when the result table lacks the column.
                val.COLDUPDATECODE = (param.Table.Columns.Contains("COLDUPDATECODE") ? bllBase.String(param["COLDUPDATECODE"], true) : "");
                DataRow param2 = param;
                object result;
                // Same presence rule as the other text columns, written as an if/else: a missing
                // CNEWUPDATECODE column gives "", otherwise the converted value.
                if (!param.Table.Columns.Contains("CNEWUPDATECODE"))
                {
                    result = "";
                }
                else
                {
                    string text = bllBase.String(param2["CNEWUPDATECODE"], true);
                    result = text;
                }
                val.CNEWUPDATECODE = ((string)result);
                // Numeric old/new pairs go through bllBase.Double and fall back to 0.0 when the
                // column is absent, so a 0.0 here can mean either a stored zero or a column the
                // query did not return.
                val.NOLDORDERBROK = (param.Table.Columns.Contains("NOLDORDERBROK") ? bllBase.Double(param["NOLDORDERBROK"]) : 0.0);
                val.NNEWORDERBROK = (param.Table.Columns.Contains("NNEWORDERBROK") ? bllBase.Double(param["NNEWORDERBROK"]) : 0.0);
                val.COLDBSEALLTAXES3 = (param.Table.Columns.Contains("COLDBSEALLTAXES3") ? bllBase.String(param["COLDBSEALLTAXES3"], true) : "");
                val.CNEWBSEALLTAXES3 = (param.Table.Columns.Contains("CNEWBSEALLTAXES3") ? bllBase.String(param["CNEWBSEALLTAXES3"], true) : "");
                val.NOLDCONSOLIDATEDELIVERY = (param.Table.Columns.Contains("NOLDCONSOLIDATEDELIVERY") ? bllBase.Double(param["NOLDCONSOLIDATEDELIVERY"]) : 0.0);
                val.NNEWCONSOLIDATEDELIVERY = (param.Table.Columns.Contains("NNEWCONSOLIDATEDELIVERY") ? bllBase.Double(param["NNEWCONSOLIDATEDELIVERY"]) : 0.0);
                val.NOLDPASSONLOTWISE = (param.Table.Columns.Contains("NOLDPASSONLOTWISE") ? bllBase.Double(param["NOLDPASSONLOTWISE"]) : 0.0);
                val.NNEWPASSONLOTWISE = (param.Table.Columns.Contains("NNEWPASSONLOTWISE") ? bllBase.Double(param["NNEWPASSONLOTWISE"]) : 0.0);
                val.NOLDMCXCASHUCCEXPORT = (param.Table.Columns.Contains("NOLDMCXCASHUCCEXPORT") ? bllBase.Double(param["NOLDMCXCASHUCCEXPORT"]) : 0.0);
                val.NNEWMCXCASHUCCEXPORT = (param.Table.Columns.Contains("NNEWMCXCASHUCCEXPORT") ? bllBase.Double(param["NNEWMCXCASHUCCEXPORT"]) : 0.0);
                val.NOLDNSEFUCCEXPORT = (param.Table.Columns.Contains("NOLDNSEFUCCEXPORT") ? bllBase.Double(param["NOLDNSEFUCCEXPORT"]) : 0.0);
                val.NNEWNSEFUCCEXPORT = (param.Table.Columns.Contains("NNEWNSEFUCCEXPORT") ? bllBase.Double(param["NNEWNSEFUCCEXPORT"]) : 0.0);
                val.NOLDIGNOREDPCHARGES = (param.Table.Columns.Contains("NOLDIGNOREDPCHARGES") ? bllBase.Double(param["NOLDIGNOREDPCHARGES"]) : 0.0);
                val.NNEWIGNOREDPCHARGES = (param.Table.Columns.Contains("NNEWIGNOREDPCHARGES") ? bllBase.Double(param["NNEWIGNOREDPCHARGES"]) : 0.0);
                val.NOLDBSEFUCCEXPORT = (param.Table.Columns.Contains("NOLDBSEFUCCEXPORT") ? bllBase.Double(param["NOLDBSEFUCCEXPORT"]) : 0.0);
                val.NNEWBSEFUCCEXPORT = (param.Table.Columns.Contains("NNEWBSEFUCCEXPORT") ? bllBase.Double(param["NNEWBSEFUCCEXPORT"]) : 0.0);
                val.NOLDBSECURUCCEXPORT = (param.Table.Columns.Contains("NOLDBSECURUCCEXPORT") ? bllBase.Double(param["NOLDBSECURUCCEXPORT"]) : 0.0);
                val.NNEWBSECURUCCEXPORT = (param.Table.Columns.Contains("NNEWBSECURUCCEXPORT") ? bllBase.Double(param["NNEWBSECURUCCEXPORT"]) : 0.0);
                val.NOLDTURNOVERREVERSAL = (param.Table.Columns.Contains("NOLDTURNOVERREVERSAL") ? bllBase.Double(param["NOLDTURNOVERREVERSAL"]) : 0.0);
                val.NNEWTURNOVERREVERSAL = (param.Table.Columns.Contains("NNEWTURNOVERREVERSAL") ? bllBase.Double(param["NNEWTURNOVERREVERSAL"]) : 0.0);
                val.NOLDINVESTMENTACCOUNT = (param.Table.Columns.Contains("NOLDINVESTMENTACCOUNT") ? bllBase.Double(param["NOLDINVESTMENTACCOUNT"]) : 0.0);
                val.NNEWINVESTMENTACCOUNT = (param.Table.Columns.Contains("NNEWINVESTMENTACCOUNT") ? bllBase.Double(param["NNEWINVESTMENTACCOUNT"]) : 0.0);
                val.NOLDSEBI10000RETAIN = (param.Table.Columns.Contains("NOLDSEBI10000RETAIN") ? bllBase.Double(param["NOLDSEBI10000RETAIN"]) : 0.0);
                val.NNEWSEBI10000RETAIN = (param.Table.Columns.Contains("NNEWSEBI10000RETAIN") ? bllBase.Double(param["NNEWSEBI10000RETAIN"]) : 0.0);
                val.NOLDBSEMUCCEXPORT = (param.Table.Columns.Contains("NOLDBSEMUCCEXPORT") ? bllBase.Double(param["NOLDBSEMUCCEXPORT"]) : 0.0);
                val.NNEWBSEMUCCEXPORT = (param.Table.Columns.Contains("NNEWBSEMUCCEXPORT") ? bllBase.Double(param["NNEWBSEMUCCEXPORT"]) : 0.0);
                val.NOLDFATCAEXPORT = (param.Table.Columns.Contains("NOLDFATCAEXPORT") ? bllBase.Double(param["NOLDFATCAEXPORT"]) : 0.0);
                val.NNEWFATCAEXPORT = (param.Table.Columns.Contains("NNEWFATCAEXPORT") ? bllBase.Double(param["NNEWFATCAEXPORT"]) : 0.0);
                // CMODULE, CINTERNALACTION and CMACHINEIP follow the same empty-string default as
                // the other text columns.
                val.CMODULE = (param.Table.Columns.Contains("CMODULE") ? bllBase.String(param["CMODULE"], true) : "");
                val.CINTERNALACTION = (param.Table.Columns.Contains("CINTERNALACTION") ? bllBase.String(param["CINTERNALACTION"], true) : "");
                val.CMACHINEIP = (param.Table.Columns.Contains("CMACHINEIP") ? bllBase.String(param["CMACHINEIP"], true) : "");
                // Unlike every other field, DMODDATE is read without a Columns.Contains check, so
                // the query must keep returning this column for the mapper to work.
                val.DMODDATE = bllBase.DateTime(param["DMODDATE"]);
                val.CMODIFIEDBY = (param.Table.Columns.Contains("CMODIFIEDBY") ? bllBase.String(param["CMODIFIEDBY"], true) : "");
                return val;
            }, CommandType.Text, 0, false);
            // The list comes back exactly as base.List produced it, with no further filtering or
            // sorting here.
            return lstdetail;
        }
    }
}
