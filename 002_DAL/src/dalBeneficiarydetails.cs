#region

using System;
using System.Data;
using Model;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;

#endregion

namespace DAL
{
    /// <summary>Data Access Layer corresponding to poatransaction module</summary>
    public partial class dalBeneficiarydetails : DalDispose
    {
        private Database ddbLoginDb;
        private modUser mvarCurrUserObj;
        private string mvarErrorm;

        private ldclasslibrary objCurrentDbConnectivity = null;

        #region GetDbSection

        /// <summary>Initializes dbconnection as per company connected</summary>
        public dalBeneficiarydetails(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            ddbLoginDb = DBHelper.GetDatabase(CurrUserObj);
            objCurrentDbConnectivity = new ldclasslibrary();
            var vcMessage = DBConnection.Initconnection(CurrUserObj, objCurrentDbConnectivity);
        }

        #endregion

        public modUser CurrUserObj
        {
            get { return mvarCurrUserObj; }
            set { mvarCurrUserObj = value; }
        }

        /// <summary>
        ///     Method to fetch the company list records from the database.
        /// </summary>
        /// <returns>DataTable holds Company list records.</returns>
        public DataTable getcompanylisttable(string tcOption, string tcBranchfilter, DateTime tdPoadate)
        {
            try
            {
                var toDs = new DataTable();
                var vcSql = string.Empty;
                // Any casing of "BSE" selects list option 2, and every other value selects 3. For
                // example, "bse" gives 2 and "NSE" gives 3.
                var lnOption = !tcOption.ToUpperInvariant().Equals("BSE") ? 3 : 2;
                // The branch filter applies only when tcOption is exactly "Company", and this
                // check is case-sensitive, unlike the BSE check. Quotes are doubled before commas
                // are turned into quoted separators, so "B1,B2" becomes IN('B1','B2') and the
                // added quotes are not doubled.
                if (!string.IsNullOrWhiteSpace(tcBranchfilter) && tcOption.Equals("Company"))
                    vcSql = " AND EXCMST.BRANCHCD IN('" + tcBranchfilter.Replace("'", "''").Replace(",", "','") + "') ";
                var lobjBenholding = new dematconfirmation.dematconf();
                toDs = lobjBenholding.getClientlisttable(lnOption,0,"","E",vcSql,"","", objCurrentDbConnectivity);

                // The library reports failures as text on the connectivity object rather than by
                // throwing, so the text is checked here and rethrown.
                mvarErrorm = objCurrentDbConnectivity.gcErrormessage;
                if (ErrorHelper.HasError(mvarErrorm)) throw new Exception(mvarErrorm);
                return toDs;
            }
            finally
            {
                // This runs on both the success and the error path, so the connection is killed
                // even when the error text is raised.
                DBConnection.Kill(objCurrentDbConnectivity);
            }
        }



        public DataTable GetBeneficiarydet(int tnEntireexchange, string tcExchange, DateTime tdStartdate, DateTime tdEnddate, string tcBeneficiaryfilter, int tnInclDirectpayout, string tcUploadTrantype, string tcScripfilter, string tcClientfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, String tcOptionType, DateTime tdMarketdate, int tnIncludenotionalentries)
        {
            var toDs = new DataTable();


            try
            {
                var vcMsg = string.Empty;
                var vnMsgNo = 0;
                var lobjBenholding = new beneficiaryholding.benholding();

                // The match is exact and case-sensitive. Any other value, including null, takes
                // the demat branch.
                if (tcOptionType == "PayIn" || tcOptionType== "PayOut")
                {
                    // This is the option-history text. PayIn ends with " - " and PayOut ends with
                    // " - PayOut".
                    vcMsg = "Option Name : - Beneficiary Details " + " From Date:- " +
                       tdStartdate.ToString("dd/MM/yyyy") + " To Date :- " + tdEnddate.ToString("dd/MM/yyyy") +
                       (tcOptionType == "PayIn" ? " - " : " - PayOut") ;
                    vnMsgNo = 1962;
                    var objCommon3 = new dalLDClassLibrary(CurrUserObj);
                    // History is written before the query runs, so the request is logged even when
                    // the query then fails.
                    objCommon3.OptionHistory(CurrentDbConnection.Konnection, vcMsg,vnMsgNo, "-", "", "");
                    // Direct payout, upload transaction type, market date and notional entries are
                    // not passed here. Only the demat query uses them.
                    toDs = lobjBenholding.getPersonalPoatransaction(1, tnEntireexchange, tcExchange,
                                   tdStartdate, tdEnddate, objCurrentDbConnectivity, tcBeneficiaryfilter,
                                                       tcScripfilter, tcClientfilter,
                                                       tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter);
                }
                else
                {
                    vcMsg = "Option Name : - Beneficiary Details Demat " + " From Date:- " +
                       tdStartdate.ToString("dd/MM/yyyy") + " To Date :- " + tdEnddate.ToString("dd/MM/yyyy") + " - ";
                    vnMsgNo = 865;
                    var objCommon3 = new dalLDClassLibrary(CurrUserObj);
                    objCommon3.OptionHistory(CurrentDbConnection.Konnection, vcMsg, vnMsgNo, "-", "", "");
                    // The leading 0 differs from the 1 passed in the PayIn/PayOut call.
                    toDs = lobjBenholding.getDematbentransaction(0,tnEntireexchange, tcExchange,
                                                   tdStartdate, tdEnddate, objCurrentDbConnectivity, tcBeneficiaryfilter,tnInclDirectpayout, tcUploadTrantype,
                                                        tcScripfilter, tcClientfilter,
                                                        tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter,tdMarketdate,tnIncludenotionalentries);
                }

                mvarErrorm = objCurrentDbConnectivity.gcErrormessage;
                if (ErrorHelper.HasError(mvarErrorm)) throw new Exception(mvarErrorm);
                return toDs;
            }
            finally
            {
                DBConnection.Kill(objCurrentDbConnectivity);
            }

        }
    }



}
