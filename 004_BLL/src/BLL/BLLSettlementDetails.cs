/*
 * Reads settlement data through DALSettlementDetails, maps each DataTable row into a model object
 * and hands the resulting list to Compressor.Execute, so callers receive a clsZipFile rather than
 * raw rows. Each public method creates a new DAL object with the stored user.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public class BLLSettlementDetails : BllDisposable
    {
        /// <summary>
        /// The user given here is passed to the DAL object created in both public methods.
        /// </summary>
        public BLLSettlementDetails(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        private modUser CurrUserObj { get; set; }

        public clsZipFile GetDataCategory()
        {
            // Only the first table of the returned DataSet is mapped, so the DataSet must hold at
            // least one table or the indexer throws.
            DataSet ds = new DALSettlementDetails(CurrUserObj).GetDataCategory();
            List<DataCategory> objList = ListMapperBSE(ds.Tables[0]);
            return Compressor.Execute(objList);
        }

        public clsZipFile getSettlementDetails(string tcDateCategory, DateTime tdTransactionDate, string tcSegment)
        {
            // The three filter values are passed to the DAL unchanged.
            DataTable dt = new DALSettlementDetails(CurrUserObj).getSettlementDetails(tcDateCategory, tdTransactionDate, tcSegment);
            return Compressor.Execute(ListMapper(dt));
        }

        #region class Mapper Member

        /// <summary>
        /// Only the Description column is read, and it is stored in STR1.
        /// </summary>
        private List<DataCategory> ListMapperBSE(DataTable dt)
        {
            List<DataCategory> varlist = null;
            try
            {
                // Empty input yields an empty list, not null, because the query always runs before
                // return; a missing Description column throws.
                varlist = (from DataRow dr in dt.Rows
                           select new DataCategory()
                           {
                               STR1 = bllBase.String(dr["Description"])
                           }).ToList();
            }
            finally
            { }
            return varlist;
        }

        private List<SCSettlementDetails> ListMapper(DataTable dt)
        {
            // The list stays null only if the query throws, and the exception then propagates, so
            // null is never returned.
            List<SCSettlementDetails> varlist = null;
            try
            {
                varlist = (from DataRow dr in dt.Rows
                           select new SCSettlementDetails()
                           {
                               // Every listed column must exist in the table or the row indexer
                               // throws, and each value is converted by the matching bllBase
                               // helper.
                               Exchcode = bllBase.String(dr["Exchcode"]),
                               Groupname = bllBase.String(dr["Groupname"]),
                               Vallan = bllBase.Int32(dr["Vallan"]),
                               Settlevallan = bllBase.Int32(dr["Settlevallan"]),
                               Op_date = bllBase.DateTime(dr["Op_Date"]),
                               Cl_Date = bllBase.DateTime(dr["Cl_Date"]),
                               Payin_date_f = bllBase.DateTime(dr["Payin_Date_f"]),
                               Payin_date_s = bllBase.DateTime(dr["Payin_Date_s"]),
                               Payout_date_f = bllBase.DateTime(dr["Payout_Date_f"]),
                               Payout_date_s = bllBase.DateTime(dr["Payout_Date_s"]),
                           }).ToList();
            }
            finally
            { }
            return varlist;
        }

        #endregion class Mapper Member
    }
}
