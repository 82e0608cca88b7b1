/*
 * Builds the lookup data for beneficiary ID mapping and saves a mapping. getExchangesBranch makes
 * three DAL reads (exchange codes, branch codes, DP ID/DP code rows) and turns the first table of
 * each into a model list with the Fill methods. It then packs the three lists into one compressed
 * ListContainer payload. SetBeneFiciaryIDMap logs an option-history entry, passes the four chosen
 * codes to the DAL save, and turns any error string it reports into an exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;

namespace BLL
{
    public class bllBeneficiaryIDMap : BllDisposable
    {
        public bllBeneficiaryIDMap(Model.modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }

        /// <summary>
        /// Handed to each DAL object the class creates; the constructor sets it and no method here
        /// checks it for null.
        /// </summary>
        public Model.modUser currUserobj { get; set; }
        public Model.clsZipFile getExchangesBranch()
        {
            //Exchange Code
            int nCheckCDSLCode = 0;
            // Passed with nCheckCDSLCode to GetExchangeBookTypeDetails to select which exchange
            // rows come back; only Tables[0] of the result is read.
            int nCheckFlag = 2;

            var dataSet = new DAL.Masters.dalTerminal(currUserobj).GetExchangeBookTypeDetails(nCheckCDSLCode,nCheckFlag);
            
            var dataFromExchange = FillgetExchangemasterSC(dataSet.Tables[0]);

            // Branch code 
            dataSet = new DAL.dalBeneficiaryIDMap(currUserobj).getbranchmaster();
            var dataFromBranchMaster = FillBranchMasterSC(dataSet.Tables[0]);


           // Here dpid and dpcode
            dataSet = new DAL.dalBeneficiaryIDMap(currUserobj).GetDpIDDpCode();
            var dataFromBeneficiaryidmap = FillDPIDDPCODE(dataSet.Tables[0]);

            List<Model.ListContainer> listToSendData = new List<Model.ListContainer>() { };
            
            // The byte arrays are added in a fixed order (exchanges, branches, DP rows), so the
            // receiving side must unpack them by position; the branch and DP lists share the
            // SCBeneficiaryIDMap type and differ only in which properties are filled.
            listToSendData = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<Model.ExchangeMaster>>(dataFromExchange, ""),
             Compressor.ExeByte<List<Model.SCBeneficiaryIDMap>>(dataFromBranchMaster, ""), Compressor.ExeByte<List<Model.SCBeneficiaryIDMap>>(dataFromBeneficiaryidmap, "")
            });
            
            return Compressor.Execute<List<Model.ListContainer>>(listToSendData, true);
        }
         public List<Model.SCBeneficiaryIDMap> FillDPIDDPCODE(DataTable vDataTable) {

            // Each row becomes one SCBeneficiaryIDMap with the DP and margin fields; an empty
            // table gives an empty list, and a missing column makes the row indexer throw, which
            // the empty finally does not catch.
            List<Model.SCBeneficiaryIDMap> result = null;
            try {
                result = vDataTable.Rows.Cast<DataRow>().Select(dr => new Model.SCBeneficiaryIDMap() {
                    DPID = bllBase.String(dr["DPID"], true),
                    DPCode = bllBase.String(dr["DPCODE"], true),
                    Description = bllBase.String(dr["DESCRIPTION"], true),
                    MarginAccount = bllBase.String(dr["MARGINACCT"], true),
                    Segment = bllBase.String(dr["SEGMENT"], true),
                    ProductCode = bllBase.String(dr["PRODUCTCODE"], true),
                    NBFCApprovedScrips = bllBase.String(dr["NBFCAPPROVEDSCRIPS"], true),
                    MarginExchange = bllBase.String(dr["MARGINEXCHANGE"], true)

                }).ToList();
            }finally {
            }
            return result;
        }

         public List<Model.ExchangeMaster> FillgetExchangemasterSC(DataTable vDataTable) {
            
            List<Model.ExchangeMaster> result = null;
            try {
                result = vDataTable.Rows.Cast<DataRow>().Select(dr => new Model.ExchangeMaster() {

                    CODE = bllBase.String(dr["CODE"], true),
                }).ToList();

            }finally {
            }
            return result;
        }

        public List<Model.SCBeneficiaryIDMap> FillBranchMasterSC(DataTable vDataTable){
            List<Model.SCBeneficiaryIDMap> result = null;
            try {
                // Fills only BranchCode and BranchName; the other SCBeneficiaryIDMap properties
                // keep their defaults.
                result = vDataTable.Rows.Cast<DataRow>().Select(dr => new Model.SCBeneficiaryIDMap() {

                    BranchCode = bllBase.String(dr["BRANCHCODE"], true),
                    BranchName = bllBase.String(dr["BRANCHNAME"], true),

                }).ToList();

            }finally {
            }
            return result;
        }

        public string SetBeneFiciaryIDMap(string ExchangeCode,string BranchCode,string DPID,string DPCODE)
        {
            int nMenuId = 2428;
            string cOptionName = Form.oForm.getText(TLabel.T0167);

            // The option-history entry is written before the save runs, so it is recorded even
            // when the save below fails or throws.
            new DAL.dalLDClassLibrary(currUserobj).OptionHistory(bllBase.GetPopFormName(), cOptionName, nMenuId, Constants.Str.SavingOpt, "", "", 0, true, 1 );

            string msErrMessage = string.Empty;

            string result = new DAL.dalBeneficiaryIDMap(currUserobj).SetBeneFiciaryIDMap(ExchangeCode, BranchCode, DPID, DPCODE);

            // A null result skips the error check and is returned as null; a non-null string goes
            // through ErrorHelper.HasError, and when that reports an error its message becomes the
            // exception text, otherwise the DAL string is returned unchanged.
            if (result != null){
                if (DAL.ErrorHelper.HasError(result, out msErrMessage)) {
                    
                    throw new Exception(msErrMessage);
                }
            }
            return result;
        }
    }
}
