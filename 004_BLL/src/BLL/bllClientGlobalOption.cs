/*
 * Loads and saves client global options for the current user's firm. getClientGlobalDetails can
 * first look up one value for the code that follows a pipe in the option name. It then fetches
 * role buttons and branch master rows, and maps those rows through FillGetBranchMaster. It
 * attaches the looked-up value to the first item and returns the list compressed.
 * getclientglobalupdate either builds SQL text for two option kinds or passes the parameters to
 * the data layer, then raises any error found in the result text.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    #region 318_Client Global Option

    public class bllClientGlobalOption : BllDisposable
    {
        public bllClientGlobalOption(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        private modUser CurrUserObj { get; set; }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; for example
        /// O'Neil becomes O''Neil, and a null object becomes an empty string.
        /// </summary>
        private static string SqlValue(object value)
        {
            return System.Convert.ToString(value).Replace("'", "''");
        }

        public static List<getClientGlobalDetails> FillGetBranchMaster(System.Data.DataTable vDataTable)
        {
            List<getClientGlobalDetails> vList = null;
            // Each field reads its column only when the table has it and falls back to an empty
            // string otherwise, so a partial result set still maps; zero rows gives an empty list.
            try { vList = vDataTable.Rows.Cast<System.Data.DataRow>().Select(row => new getClientGlobalDetails { BRANCHCODE = vDataTable.Columns.Contains(Reports.StringTable.Get(132254)) ? bllBase.String(row[Reports.StringTable.Get(132254)], true) : "", BRANCHNAME = vDataTable.Columns.Contains(Reports.StringTable.Get(716085)) ? bllBase.String(row[Reports.StringTable.Get(716085)], true) : "", CRONAME = vDataTable.Columns.Contains(Reports.StringTable.Get(333225)) ? bllBase.String(row[Reports.StringTable.Get(333225)], true) : "", CROCODE = vDataTable.Columns.Contains(Reports.StringTable.Get(333257)) ? bllBase.String(row[Reports.StringTable.Get(333257)], true) : "", CZOCODE = vDataTable.Columns.Contains(Reports.StringTable.Get(683835)) ? bllBase.String(row[Reports.StringTable.Get(683835)], true) : "", CZONAME = vDataTable.Columns.Contains(Reports.StringTable.Get(683850)) ? bllBase.String(row[Reports.StringTable.Get(683850)], true) : "" }).ToList(); }
            finally { }
            return vList;
        }

        public Model.clsZipFile getClientGlobalDetails(string OptionName, out string[] RoleButton)
        {
            try
            {
                RoleButton = null;

                var vClMargVerf = string.Empty;

                // When the marker is present, the option name must contain a pipe, because element
                // [1] of the split is read and would throw without one.
                if (OptionName.Contains(Reports.StringTable.Get(626972)))
                {
                    var vArrStr = OptionName.Split('|');
                    string validCodeQuery = Reports.StringTable.Get(626993);

                    // Only the code from the option name goes through SqlValue; the firm number is
                    // appended as is.
                    validCodeQuery = validCodeQuery + Reports.StringTable.Get(627371) + CurrUserObj.FirmNumber + Reports.StringTable.Get(627426) + SqlValue(vArrStr[1]) + Reports.StringTable.Get(627477);

                    var vDtMargVerf = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(validCodeQuery, true);

                    // Only the first cell of the first row is kept; no rows leaves vClMargVerf
                    // empty.
                    if (vDtMargVerf != null && vDtMargVerf.Rows.Count > 0)
                    {
                        vClMargVerf = System.Convert.ToString(vDtMargVerf.Rows[0][0]);
                    }
                }

                // RoleButton is set before the branch lookup so the out value is filled on every
                // normal return.
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("", Reports.StringTable.Get(107804), "");

                System.Data.DataTable vTb;
                bllCommon vClsCom;
                int vMaxRows;

                vTb = null;
                vClsCom = new bllCommon();
                vMaxRows = 0;

                // vMaxRows is still 0 at this call.
                vTb = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(1, vMaxRows, "", "", "", Reports.StringTable.Get(10962));

                var vList = FillGetBranchMaster(vTb);

                // The looked-up value rides on the first item only, so a caller must read it
                // there; with no branches it is dropped.
                if (vList != null && vList.Count > 0)
                    vList[0].ClMargVerf = vClMargVerf;

                return Compressor.Execute(vList, true);
            }
            catch (System.Exception Error)
            {
                throw Error;
            }
        }

        public string getclientglobalupdate(CliGlobalOptionParam vGlobalParam, string UserAction)
        {
            var Data = string.Empty;
            // The option kind decides the path: two kinds get SQL built here, and any other goes
            // to the data layer.
            if (vGlobalParam.icoption == Reports.StringTable.Get(627671))
            {
                var strQry = Reports.StringTable.Get(627696) + SqlValue(vGlobalParam.icActInActive) + Reports.StringTable.Get(627753) + CurrUserObj.FirmNumber + Reports.StringTable.Get(627794) + SqlValue(vGlobalParam.icclientfrom) + Reports.StringTable.Get(172183);

                System.Data.DataTable dtresult = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(strQry, true);
                // Data gets a fixed text after the query runs; it does not depend on what the
                // query returned.
                Data = Reports.StringTable.Get(627827);
            }
            else if (vGlobalParam.icoption == Reports.StringTable.Get(626972))
            {
                var strQry = Reports.StringTable.Get(627888) + SqlValue(vGlobalParam.chkMargSep) + Reports.StringTable.Get(627951) + SqlValue(vGlobalParam.chkCrgCFMArg) + Reports.StringTable.Get(627976) + SqlValue(vGlobalParam.chkExSpanMarg) + Reports.StringTable.Get(628005) + SqlValue(vGlobalParam.chkMTMMarg) + Reports.StringTable.Get(628048) + SqlValue(vGlobalParam.chkSpanMargtoMarg) + Reports.StringTable.Get(627753) + CurrUserObj.FirmNumber + Reports.StringTable.Get(627794) + SqlValue(vGlobalParam.icclientfrom) + Reports.StringTable.Get(172183);

                System.Data.DataTable dtresult = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(strQry, true);

                // The cash margin update runs only for non-blank text, so a blank field leaves the
                // stored value unchanged.
                if (!string.IsNullOrWhiteSpace(vGlobalParam.txtCashMargin))
                {
                    strQry = Reports.StringTable.Get(628109) + SqlValue(vGlobalParam.txtCashMargin) + Reports.StringTable.Get(627753) + CurrUserObj.FirmNumber + Reports.StringTable.Get(627794) + SqlValue(vGlobalParam.icclientfrom) + Reports.StringTable.Get(172183);

                    dtresult = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(strQry, true);
                }

                Data = Reports.StringTable.Get(627827);
            }
            else
                Data = new DAL.dalClientGlobalOption(CurrUserObj).getclientglobaloption(vGlobalParam, UserAction);

            var vErrorMsg = string.Empty;

            // HasError reads the message out of Data; when it finds an error, the method throws
            // with that message.
            if (ErrorHelper.HasError(Data, out vErrorMsg))
            {
                throw new System.Exception(vErrorMsg);
            }

            // On success the method returns the message that HasError produced, not Data itself.
            return vErrorMsg;
        }
    }

    #endregion

}
