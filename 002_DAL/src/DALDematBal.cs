using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace DAL
{
    /// <summary>
    /// Demat balance of a settlement group and the margin details of the selected settlements.
    /// </summary>
    public class DALDematBal
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private modUser CurrUserObj;

        public DALDematBal(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>
        /// Builds the demat balance of the exchange and group from the start date, by internal
        /// code when UseIntCode is 1. Returns the procedure's result text.
        /// </summary>
        public string getDematBal(string Exch, string grCode, DateTime startDate, int UseIntCode)
        {
            return dalProcedure.Execute(moDatabase, "USP_GET_DEMATBAL", "ICFIRMNUMBER", CurrUserObj.FirmNumber,
                "ICEXCHCODE", Exch, "ICGROUPCODE", grCode, "IDSTARTDATE", startDate, "INUSEINTCODE", UseIntCode);
        }

        /// <summary>
        /// Margin details of each selected settlement for the book type: one entry a row the
        /// database returns, in the order of the selection. A column the rows lack keeps the
        /// settlement's own value.
        /// </summary>
        public List<getSettlementMaster> getMarginDetails(List<getSettlementMaster> vSettlements, string tcBooktype, GetDirPath vDirPath)
        {
            List<getSettlementMaster> lstResult = new List<getSettlementMaster>();
            foreach (getSettlementMaster settlement in vSettlements)
            {
                DataTable dt = dalProcedure.Table(moDatabase, "USP_GET_DEMATBAL_MARGINDETAILS", "ICFIRMNUMBER", CurrUserObj.FirmNumber,
                    "ICEXCHCODE", settlement.EXCHCODE, "ICGROUPCODE", settlement.GROUPCODE, "ICVALLAN", settlement.VALLAN, "ICBOOKTYPE", tcBooktype);
                foreach (DataRow row in dt.Rows)
                {
                    lstResult.Add(new getSettlementMaster
                    {
                        EXCHCODE = dt.Columns.Contains("EXCHCODE") ? bllBase.String(row["EXCHCODE"]) : settlement.EXCHCODE,
                        GROUPCODE = dt.Columns.Contains("GROUPCODE") ? bllBase.String(row["GROUPCODE"]) : settlement.GROUPCODE,
                        GROUPNAME = dt.Columns.Contains("GROUPNAME") ? bllBase.String(row["GROUPNAME"]) : settlement.GROUPNAME,
                        VALLAN = dt.Columns.Contains("VALLAN") ? bllBase.String(row["VALLAN"]) : settlement.VALLAN,
                        OP_DATE = dt.Columns.Contains("OP_DATE") ? bllBase.String(row["OP_DATE"]) : settlement.OP_DATE,
                        CL_DATE = dt.Columns.Contains("CL_DATE") ? bllBase.String(row["CL_DATE"]) : settlement.CL_DATE,
                        PAYIN_DATE_S = dt.Columns.Contains("PAYIN_DATE_S") ? bllBase.String(row["PAYIN_DATE_S"]) : settlement.PAYIN_DATE_S,
                        PAYOUT_DATE_S = dt.Columns.Contains("PAYOUT_DATE_S") ? bllBase.String(row["PAYOUT_DATE_S"]) : settlement.PAYOUT_DATE_S
                    });
                }
            }
            return lstResult;
        }
    }
}
