/*
 * Business-layer wrapper that reads and updates posting-account details for a given user. Paged
 * reads map rows into GetPostingAccount models and take the total count from a second result table
 * when one is returned. Detail loading builds a comma-separated role string from a role check
 * chosen by the calling module, then packs the posting codes and exchange-master rows into one
 * compressed clsZipFile. Updates go straight to the data layer, and an error it reports is thrown
 * as an exception.
 */
using System;
using System.Collections.Generic;
using Model;
using DAL;
using System.Data;
using System.Linq;

namespace BLL
{
    public class bllPostingAccountDetails : BllDisposable
    {
        public bllPostingAccountDetails(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        private modUser CurrUserObj { get; set; }


        public clsZipFile GetPostingAccount(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcChargeCode, string lcOptionType)
        {
            // vCount starts as the data layer's out value and is replaced by the first cell of
            // table 1 whenever more than one table comes back.
            DataSet loRtnDs = new dalPostingAccountDetail(CurrUserObj).GetPostingAccount(vRecordnumber, AllRecords, out vCount, SearchRecord, lcChargeCode, lcOptionType);
            if (loRtnDs.Tables.Count > 1)
                vCount = Convert.ToInt32(loRtnDs.Tables[1].Rows[0][0]);
            return Compressor.Execute(FillGetModelSc(loRtnDs.Tables[0]));
        }
        List<GetPostingAccount> FillGetModelSc(DataTable vDataTable)
        {
            List<GetPostingAccount> voModel = null;
            System.Collections.IEnumerable enumerable;
            try
            {
                enumerable = (from DataRow dr in vDataTable.Rows
                              select new GetPostingAccount()
                              {
                                  // Rows keep the DataTable order, with no sorting; NRECORDNO is
                                  // filled from the RowNumber column.
                                  CHARGECODE = bllBase.String(dr["CHARGECODE"], true),
                                  INTERNALDESCRIPTION = bllBase.String(dr["INTERNALDESCRIPTION"], true),
                                  POSTINGACCOUNT = bllBase.String(dr["POSTINGACCOUNT"], true),
                                  NRECORDNO = bllBase.Int32(dr["RowNumber"]),
                              });
                voModel = enumerable.Cast<GetPostingAccount>().ToList();
            }
            finally
            {
            }
            return voModel;
        }

        public clsZipFile GetPostingAccountDetail(string tcCallModule, out string vCBDetail)
        {
            int lnExchangeCode = 0;
            int iLDFuture = 2;
            vCBDetail = string.Empty;
            string rolesList = string.Empty;

            string[] roles = null;
            // Only the exact, case-sensitive string "ViewDetail" selects the view-detail role
            // check; any other value, including null, uses the add check.
            if (tcCallModule == "ViewDetail")
                roles=new dalLDClassLibrary(CurrUserObj).RolesCheck("ViewDetail","ViewDetail", "AccChargesAdd");
            else
                roles=new dalLDClassLibrary(CurrUserObj).RolesCheck("AccChargesAdd","AccChargesAdd", "AccChargesAdd");
            // The role string always ends in a comma: roles {"A","B"} give "A,B,", while a null or
            // empty role array gives ",".
            if (roles != null && roles.Length>0) vCBDetail= vCBDetail+string.Join(",", roles) + ",";
            else   vCBDetail =vCBDetail+ ",";

            DataTable dt = new dalPostingAccountDetail(CurrUserObj).GetPostingAccountDetail();
            List<GetExtraCodeMaster> lstpostingcode = FillExtraCodeMstSC(dt);
            // The fixed values 0 and 2 are passed unchanged, and only table 0 of the result is
            // mapped into exchange-master models.
            DataSet dsDerivExBook = new DAL.Masters.dalTerminal(CurrUserObj).GetExchangeBookTypeDetails(lnExchangeCode, iLDFuture);
            List<ExchangeMaster> lstExchangeMasterSC = bllEltalioTerminalMaster.FillgetExchangemasterSC(dsDerivExBook.Tables[0]);
            List<ListContainer> lstContainer = new List<ListContainer>();
            // Posting codes come first and exchange masters second; readers of the packed result
            // depend on these positions.
            lstContainer = Compressor.AddCollection(new byte[][]
                {Compressor.ExeByte<List<GetExtraCodeMaster>>(lstpostingcode), Compressor.ExeByte<List<ExchangeMaster>>(lstExchangeMasterSC)});
            return Compressor.Execute(lstContainer);
        }
        /// <summary>
        /// Same row mapping as the private copy in bllInstrumentCharges, but public: one entry per
        /// row with three string columns.
        /// </summary>
        public List<GetExtraCodeMaster> FillExtraCodeMstSC(DataTable vDataTable)
        {
            List<GetExtraCodeMaster> voModel = null;
            System.Collections.IEnumerable enumerable;
            try
            {
                enumerable = (from DataRow dr in vDataTable.Rows
                              select new GetExtraCodeMaster()
                              {
                                  CHARGECODE = bllBase.String(dr["CHARGECODE"], true),
                                  INTERNALDESCRIPTION = bllBase.String(dr["INTERNALDESCRIPTION"], true),
                                  POSTINGACCOUNT = bllBase.String(dr["POSTINGACCOUNT"], true),
                              });
                voModel = enumerable.Cast<GetExtraCodeMaster>().ToList();
            }
            finally
            {
            }
            return voModel;
        }
        public string GetPostAccountDtlUpdate(PostingAccountDetailSC vPostingAccountDetailSC, string UserAction)
        {
            string lnSaveResult = new dalPostingAccountDetail(CurrUserObj).GetPostAccountDtlUpdate(vPostingAccountDetailSC, UserAction);

            string Error = string.Empty;
            // Unlike the instrument save, there is no "S" shortcut: every result goes to
            // ErrorHelper, and when no exception is thrown the method returns the Error out value
            // rather than the data-layer result.
            if (ErrorHelper.HasError(lnSaveResult, out Error)) throw new Exception(Error);

            return Error;

        }
    }
}
