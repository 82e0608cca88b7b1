/*
 * Business layer for the beneficiary master. The listing logs a history entry and fetches role
 * buttons before reading a page of records, while search builds its own SQL. Both map rows through
 * ConvertBeneficiarymasterlist before Compressor packs them. BeneficiaryMasterDetails returns the
 * exchange and product lookup lists together in one container. GetBeneficiaryDetails passes a
 * request to the DAL and turns a flagged error into an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Model;
using DAL;

namespace BLL
{
    public class bllBeneficiaryMaster: BllDisposable
    {
        public bllBeneficiaryMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Every call logs "OptionType: " plus tcOptionType against this table before reading. As
        /// with pledges, a second table in the DataSet overrides the DAL's count with its first
        /// cell.
        /// </summary>
        public Model.clsZipFile GetBeneficiaryMaster(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcBendpid,string lcBendpcode,string tcOptionType, out string[] RoleButton)
        {
            string vOptionType = "OptionType: " + tcOptionType;
            string vTableName = "tblbeneficiary";
            int vForMasterTable = 1191;
                
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(vTableName, vOptionType, vForMasterTable, "PLEDGE", "", "", 0, true, 1);
            RoleButton = null;
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("RBBeneficiaryMaster.aspx", "RBBeneficiaryMaster.aspx", "RBBeneficiaryMaster.aspx");

            DataSet ds = new DAL.dalBeneficiaryMaster(CurrUserObj).GetBeneficiaryMaster(vRecordnumber, AllRecords, out vCount, SearchRecord, lcBendpid, lcBendpcode);
            if (ds.Tables.Count > 1)
            {
                vCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }
            List<Model.GetBeneficiaryMaster> _List_Beneficiary = ConvertBeneficiarymasterlist(ds.Tables[0]);
            return Compressor.Execute(_List_Beneficiary, true);
        }

        /// <summary>
        /// Numeric flags become Yes/No text where exactly 1 gives Yes. NMARGINACCOUNT is also
        /// normalised to 1 or 0, while NNBFCAPPROVEDSCRIPS and NPLEDGEACCOUNT keep the raw value,
        /// so a stored 2 gives NMARGINACCOUNT 0 but NPLEDGEACCOUNT 2. NCMACCOUNT keeps the column
        /// as text.
        /// </summary>
        private List<Model.GetBeneficiaryMaster> ConvertBeneficiarymasterlist(System.Data.DataTable dt)
        {
            List<Model.GetBeneficiaryMaster> _ListBeneficiary = null;
            try
            {
                _ListBeneficiary = dt.Rows.Cast<System.Data.DataRow>().Select(dr => new Model.GetBeneficiaryMaster
                {
                    CBENDPID = bllBase.String(dr["CBENDPID"], true),
                    CBENDPCODE = bllBase.String(dr["CBENDPCODE"], true),
                    CDESCRIPTION = bllBase.String(dr["CDESCRIPTION"], true),
                    CMARGINACCOUNT = bllBase.Double(dr["NMARGINACCOUNT"]) == 1 ? "Yes" : "No",
                    NMARGINACCOUNT = bllBase.Double(dr["NMARGINACCOUNT"]) == 1 ? 1 : 0,
                    CSEGMENT = bllBase.String(dr["CSEGMENT"], true),
                    NPRODUCTCODE = bllBase.Double(dr["NPRODUCTCODE"]),
                    CPRODUCTDESCRIPTION = bllBase.String(dr["CPRODUCTDESCRIPTION"], true),
                    NNBFCAPPROVEDSCRIPS = bllBase.Double(dr["NNBFCAPPROVEDSCRIPS"]),
                    CNBFCAPPROVEDSCRIPS = bllBase.Double(dr["NNBFCAPPROVEDSCRIPS"]) != 1 ? "No" : "Yes",
                    CODE = bllBase.String(dr["CODE"], true),
                    NPLEDGEACCOUNT = bllBase.Double(dr["NPLEDGEACCOUNT"]),
                    CPLEDGEACCOUNT = bllBase.Double(dr["NPLEDGEACCOUNT"]) == 1 ? "Yes" : "No",
                    NCMACCOUNT = bllBase.String(dr["NCMACCOUNT"], true),
                    CCMACCOUNT = bllBase.Double(dr["NCMACCOUNT"]) == 1 ? "Yes" : "No",
                    NRECORDNO = bllBase.Int32(dr["SrNo"])
                }).ToList();
            }
            finally
            {
            }
            return _ListBeneficiary;
        }

        /// <summary>
        /// Exchanges are fetched with version 2 and products with version 2, code 0 and empty
        /// filters. Both lists go into one container with exchanges first, and callers unpack them
        /// in that order.
        /// </summary>
        public Model.clsZipFile BeneficiaryMasterDetails()
        {
            bllCommon _bll = new bllCommon();
            var ProductCode = 0;
            int vVersionNo = 2;
            
            var ds = new dalLDClassLibrary(this.CurrUserObj).GetExchangeDetails(0, vVersionNo);
            var getexchangemasterLst = bllCommon.FillgetExchangemasterSC(ds.Tables[0]);

            vVersionNo = 2;
            var getproductmasterLst = bllCommon.FillGetProductMasterSC(new dalLDClassLibrary(this.CurrUserObj).GetProductMaster(vVersionNo, ProductCode,"", "", ""));
            
            List<Model.ListContainer> _List = new List<Model.ListContainer>();
            _List = Compressor.AddCollection(Compressor.ExeByte(getexchangemasterLst), Compressor.ExeByte(getproductmasterLst));
            return Compressor.Execute(_List, true);
        }

        /// <summary>
        /// Follows the pledge search pattern: SrNo comes from INSTR, and lcSubString is appended
        /// after the fixed WHERE, so it needs its own leading connector.
        /// </summary>
        public Model.clsZipFile SearchBeneficiaryMaster(string lcSearchstring, string lcSubString)
        {
            System.Data.DataTable dt = null;
            int vYear = int.Parse(CurrUserObj.FinancialYear.Substring(0, 4));

            string lcCommand = "";

            lcCommand += " SELECT INSTR('\".LD_DATADIRECTORY.\"tblBeneficiary', CBENDPID) AS SrNo,";
            lcCommand += " tleBeneficiary.*,CPRODUCTDESCRIPTION,CDESCRIPTION FROM \".LD_DATADIRECTORY.\"tblBeneficiary";
            // The additional details table is firm-prefixed, so firm 12 reads
            // 12_tblBeneficiaryAdditionalDetails, joined on both DP ID and DP code. Products are
            // then joined through its NPRODUCTCODE.
            lcCommand += " Left join " + CurrUserObj.FirmNumber + "_tblBeneficiaryAdditionalDetails on ";
            lcCommand += " " + CurrUserObj.FirmNumber + "_tblBeneficiaryAdditionalDetails.CBENDPID = tleBeneficiary.CBENDPID and ";
            lcCommand += " " + CurrUserObj.FirmNumber + "_tblBeneficiaryAdditionalDetails.CBENDPCODE = tleBeneficiary.CBENDPCODE";
            lcCommand += " left join tblProduct on tblProduct.NPRODUCTCODE =" + CurrUserObj.FirmNumber + "_tblBeneficiaryAdditionalDetails.NPRODUCTCODE";
            lcCommand += " WHERE tleBeneficiary.CBENDPID!= ''";
            lcCommand += lcSubString;

            if (!String.IsNullOrEmpty(lcSearchstring))
            {
                // DP ID, DP code, description, NBFC flag and product description are joined with a
                // separator marker and searched with INSTR. Quotes in the search text are doubled.
                lcCommand = lcCommand + " and INSTR( tleBeneficiary.CBENDPID||'"+"![__]"+"'||tleBeneficiary.CBENDPCODE||'"+"![__]"+"'||tleBeneficiary.CDESCRIPTION||'"+"![__]"+"'||CNBFCAPPROVEDSCRIPS||'"+"![__]"+"'||CPRODUCTDESCRIPTION,'" + lcSearchstring.Replace("'", "''") + "') <> 0";
            }

            dt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcCommand, true);
            List<Model.GetBeneficiaryMaster> _List_Beneficiary = ConvertBeneficiarymasterlist(dt);
            List<Model.ListContainer> _List = new List<Model.ListContainer>();
            _List = Compressor.AddCollection(Compressor.ExeByte(_List_Beneficiary));
            return Compressor.Execute(_List, true);
        }

        /// <summary>
        /// Returns msg, not the DAL result: a result of "Success" skips ErrorHelper and returns an
        /// empty string. Any other result that ErrorHelper does not flag returns whatever msg it
        /// produced, and a flagged one throws.
        /// </summary>
        public string GetBeneficiaryDetails(Model.BeneficiaryMasterParam vBeneficiaryMasterParam, string UserAction)
        {

            string beneficiaryMasterRes = new DAL.dalBeneficiaryMaster(CurrUserObj).GetBeneficiaryDetails(vBeneficiaryMasterParam, UserAction);
            string msg = string.Empty;
            if (beneficiaryMasterRes != "Success" && ErrorHelper.HasError(beneficiaryMasterRes, out msg))
            {
                throw new Exception(msg);
            }
            return msg;
        }
    }
}
