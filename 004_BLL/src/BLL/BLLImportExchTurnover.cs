/*
 * Fetches exchange rows from the data layer, maps the first result table into ImportExchTurnoverSC
 * objects, keeps only rows with one of five operation codes, and passes that list to
 * Compressor.Execute. A second entry point forwards turnover-import arguments to
 * DALImportExchTurnover, adding bllCommon.filedirectory for the current user. Both data-layer
 * objects are built from the user supplied to the constructor.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace BLL
{
    public class BLLImportExchTurnover : BllDisposable
    {
        #region Constructor
        public BLLImportExchTurnover(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Current user
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        #endregion

        #region Public Method

        public clsZipFile getExchImpExchTurnover()
        {
            // These two values go unchanged to GetExchangeDetails.
            int action = 2;
            int UId = 0;
            System.Data.DataSet MyDataset = new System.Data.DataSet();
            MyDataset = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(UId, action);
            // Only the first table of the returned set is read; a set with no tables makes this
            // indexing throw.
            List<ImportExchTurnoverSC> lstImpExchTurnover = FillgetExchangemasterSC(MyDataset.Tables[0]);

            return Compressor.Execute(lstImpExchTurnover, true, false, "");
        }

        /// <summary>
        /// A missing column or a null value gives "" for that field rather than null, so the filter
        /// below never meets a null code.
        /// </summary>
        public static List<Model.ImportExchTurnoverSC> FillgetExchangemasterSC(DataTable vDataTable)
        {
            List<Model.ImportExchTurnoverSC> lstImportExch1 = null;
            lstImportExch1 = (from dr in vDataTable.Rows.Cast<DataRow>()
                              select new Model.ImportExchTurnoverSC()
                              {
                                  EXCHANGECODE = vDataTable.Columns.Contains("EXCHANGECODE") ? bllBase.String(dr["EXCHANGECODE"], true) ?? "" : "",
                                  OPERATIONCODE = vDataTable.Columns.Contains("OPERATIONCODE") ? bllBase.String(dr["OPERATIONCODE"], true) ?? "": "",
                                  SEGPERMITTED = vDataTable.Columns.Contains("SEGPERMITTED") ? bllBase.String(dr["SEGPERMITTED"], true) ?? "" : ""
                              }).ToList();
            // The match is an exact, case-sensitive string comparison, so rows whose OPERATIONCODE
            // is "" (column absent or empty) are dropped; for example, "nsef" is not kept.
            var lstImportExch = lstImportExch1.Where(oBj => oBj.OPERATIONCODE == "NSEF" || oBj.OPERATIONCODE == "NSEO" || oBj.OPERATIONCODE == "MCXF" || oBj.OPERATIONCODE == "NSEX" || oBj.OPERATIONCODE == "OPERATIONCODE5").ToList();
            return lstImportExch;
        }
        #endregion

        #region Public Methord script export
        public String ImportExchTurnover(string tcExchange, string tcFileName, DateTime tdDwnldDate, int tnFileType, string tcOperation, bool tcScriptFile)
        {
            // The result string comes straight from the data layer.
            return new DAL.DALImportExchTurnover(CurrUserObj).ImportExchTurnover(tcExchange, tcFileName, tdDwnldDate, tnFileType, tcOperation, tcScriptFile, bllCommon.filedirectory(CurrUserObj));
        }
        #endregion
    }
}
