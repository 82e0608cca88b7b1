using System;
using System.Data;
using System.Linq;
using Model;

namespace DAL
{
    /// <summary>
    /// The number fields of the contract parameters (plan based, intraday zero brokerage, order
    /// minimum percentage) come in as text; the contract parameter insert and the contract and remissier detail take
    /// them as int.
    /// </summary>
    public partial class dalClientInformation
    {
        private static int GetPlanBasedValue(string tcValue) => ToContractNumber(tcValue);

        private static int GetIntraZeroBrokValue(string tcValue) => ToContractNumber(tcValue);

        private static int GetOrdMinPerValue(string tcValue) => ToContractNumber(tcValue);

        private static int ToPlanBasedValue(string tcValue) => ToContractNumber(tcValue);

        private static int ToIntraZeroValue(string tcValue) => ToContractNumber(tcValue);

        /// <summary>Blank text is 0; any other text is read as a whole number.</summary>
        private static int ToContractNumber(string tcValue)
        {
            return string.IsNullOrWhiteSpace(tcValue) ? 0 : Convert.ToInt32(tcValue.Trim());
        }
    }

    // The client master's save and the look-ups bllClientInformation.MasterLookups.cs calls, which no file
    // holds the body of: each runs the stored procedure of its name, with the caller's values as
    // parameters. The procedure names are this build's; they are not in the source.
    public partial class dalClientInformation
    {
        /// <summary>The error text of the last look-up, as dalClientInformation.PanAndBrokerageRows.cs's PAN verification codes read it.</summary>
        private string gcErrormessage;

        public DataTable NPProof()
        {
            return Lookup("NPProof");
        }

        public DataTable GetRiskProfile()
        {
            return Lookup("GetRiskProfile");
        }

        public DataTable GetSubBrokerMaster()
        {
            return Lookup("GetSubBrokerMaster");
        }

        public DataTable GetRefMaster()
        {
            return Lookup("GetRefMaster");
        }

        public DataTable GetCurDealerMaster()
        {
            return Lookup("GetCurDealerMaster");
        }

        public DataTable GetRealFamilyMasterSC()
        {
            return Lookup("GetRealFamilyMasterSC");
        }

        public DataTable GetRelationship()
        {
            return Lookup("GetRelationship");
        }

        public DataTable GetInvestorMaster()
        {
            return Lookup("GetInvestorMaster");
        }

        public DataTable GetPOACategoryMaster()
        {
            return Lookup("GetPOACategoryMaster");
        }

        public DataTable GetCompBranchMaster()
        {
            return Lookup("GetCompBranchMaster");
        }

        public DataTable GetLabelidentifier()
        {
            return Lookup("GetLabelidentifier");
        }

        public DataTable GetBenMasterDetail()
        {
            return Lookup("GetBenMasterDetail");
        }

        public DataTable GetOnlyDPBankDetail()
        {
            return Lookup("GetOnlyDPBankDetail");
        }

        public DataTable GetDPDetail()
        {
            return Lookup("GetDPDetail");
        }

        public DataTable GetExchDetail()
        {
            return Lookup("GetExchDetail");
        }

        public DataTable GetCompBranch()
        {
            return Lookup("GetCompBranch");
        }

        public DataTable GetClientMaster()
        {
            return Lookup("GetClientMaster");
        }

        public DataTable GetClientMasterForSettlement()
        {
            return Lookup("GetClientMasterForSettlement");
        }

        public DataTable GetClientPoaCategoryMaster()
        {
            return Lookup("GetClientPoaCategoryMaster");
        }

        public DataTable GetSubFamilyMaster(string Branchcode)
        {
            return Lookup("GetSubFamilyMaster", "ICBRANCHCODE", Branchcode);
        }

        public DataTable GetNewDealerMaster(string branchcode, int mode, string fromdate)
        {
            return Lookup("GetNewDealerMaster", "ICBRANCHCODE", branchcode, "INMODE", mode, "ICFROMDATE", fromdate);
        }

        public DataTable GetTeamLeaderMaster(string branchcode, int mode)
        {
            return Lookup("GetTeamLeaderMaster", "ICBRANCHCODE", branchcode, "INMODE", mode);
        }

        public DataTable GetIntrocucerMaster(int mode)
        {
            return Lookup("GetIntrocucerMaster", "INMODE", mode);
        }

        public DataTable GetClientDetail(string ClCode)
        {
            return Lookup("GetClientDetail", "ICCLIENTCODE", ClCode);
        }

        public DataTable GetBrokerageDetailMaster(string Clientcode)
        {
            return Lookup("GetBrokerageDetailMaster", "ICCLIENTCODE", Clientcode);
        }

        public DataTable GetSBmasterData(string SbCode)
        {
            return Lookup("GetSBmasterData", "ICSBCODE", SbCode);
        }

        public DataTable GetFamilyMasterByBranch(string Branchcode)
        {
            return Lookup("GetFamilyMasterByBranch", "ICBRANCHCODE", Branchcode);
        }

        /// <summary>The codes of the depositories and banks the client's XML data selects, one a row.</summary>
        public int[] DPBankSelectedCode(ClientDetailsSC objclientdetailsc)
        {
            DataTable dt = Lookup("DPBankSelectedCode", "ICXMLDATA", objclientdetailsc.CXmlData);
            int[] codes = new int[dt.Rows.Count];
            for (int i = 0; i < codes.Length; i++)
                codes[i] = Convert.ToInt32(dt.Rows[i][0]);
            return codes;
        }

        /// <summary>The client's templates and the nominee authorisation modes, in that order.</summary>
        public DataSet GetClientTemplate(ClientDetailsSC objclientdetailsc)
        {
            return dalProcedure.Query(_objDb, "GetClientTemplate", new[] { "RESULT1", "RESULT2" },
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICFINANCIALYEAR", CurrUserObj.FinancialYear, "ICXMLDATA", objclientdetailsc.CXmlData);
        }

        /// <summary>The client's span broker details: nine tables, the other details fifth and the income history sixth.</summary>
        public DataSet GetClientDetailSpanBroker(ClientDetailsSC objclientdetailsc)
        {
            return dalProcedure.Query(_objDb, "GetClientDetailSpanBroker", new[] { "RESULT1", "RESULT2", "RESULT3", "RESULT4", "RESULT5", "RESULT6", "RESULT7", "RESULT8", "RESULT9" },
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICFINANCIALYEAR", CurrUserObj.FinancialYear, "ICXMLDATA", objclientdetailsc.CXmlData);
        }

        /// <summary>
        /// The client master as the screen saves it: the sections it sends (one client record for a
        /// single save, else the 45 sections of the entry screen) go to the procedure of this name
        /// as XML, with the action and whether it is an institution's master; the procedure's
        /// result text comes back.
        /// </summary>
        public string ClientMasterUpdate(System.Collections.Generic.List<object> objlist, string UserAction, bool IsInstitutionMaster)
        {
            System.Text.StringBuilder xml = new System.Text.StringBuilder("<ClientMaster>");
            foreach (object section in objlist)
            {
                if (section == null)
                    continue;
                System.IO.StringWriter writer = new System.IO.StringWriter();
                new System.Xml.Serialization.XmlSerializer(section.GetType()).Serialize(writer, section);
                string sectionXml = writer.ToString();
                xml.Append(sectionXml.Substring(sectionXml.IndexOf("?>") + 2));
            }
            xml.Append("</ClientMaster>");
            return dalProcedure.Execute(_objDb, "ClientMasterUpdate",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICFINANCIALYEAR", CurrUserObj.FinancialYear, "ICUSERID", CurrUserObj.UserId,
                "ICUSERACTION", UserAction, "INISINSTITUTIONMASTER", IsInstitutionMaster, "ICXMLDATA", xml.ToString());
        }

        /// <summary>The sub-broker codes of every branch: the branch look-up with no branch given.</summary>
        public DataTable SubBrokerCodeDetail()
        {
            return SubBrokerCodeDetail(string.Empty);
        }

        /// <summary>
        /// Runs the look-up procedure of the given name for the user's firm and year, with the
        /// caller's values as parameters, and hands back its result table.
        /// </summary>
        private DataTable Lookup(string vProcedure, params object[] vParameters)
        {
            object[] lvFirm = new object[] { "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICFINANCIALYEAR", CurrUserObj.FinancialYear };
            return dalProcedure.Table(_objDb, vProcedure, lvFirm.Concat(vParameters).ToArray());
        }
    }
}
