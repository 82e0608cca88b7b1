/*
 * Business layer for the bank pledge master: each public method gets rows from the DAL or from its
 * own SQL. It maps them into model objects through one of two private converters and returns them
 * packed by Compressor.Execute. Listing and search share ConvertBankPledgemasterlist, so both
 * result sets must carry the same columns, SrNo included. The two scrip lookups share
 * ConvertBankPledgeScriplist. Changes are logged through OptionHistory before the DAL write runs,
 * and scrip saves read a compressed, serialized list from a file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml;
using Model;
using DAL;

namespace BLL
{
    public class bllBankPledgeMaster : BllDisposable
    {
        public bllBankPledgeMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Set only in the constructor; it is handed to every DAL object and supplies the firm
        /// number used in table names.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Role buttons are fetched before the records. vCount starts as the DAL's out value, but a
        /// second table in the DataSet overrides it with its first cell, so a count table holding
        /// 240 gives 240 whatever the DAL reported.
        /// </summary>
        public Model.clsZipFile getBankPledgeMaster(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcPledgeCode, out string[] RoleButton)
        {
            RoleButton = null;
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("RBBankpledgemaster.aspx", "RBBankpledgemaster.aspx", "RBBankpledgemaster.aspx");

            DataSet ds = new DAL.dalBankPledgeMaster(CurrUserObj).getBankPledgeMaster(vRecordnumber, AllRecords, out vCount, SearchRecord, lcPledgeCode);
            if (ds.Tables.Count > 1)
            {
                vCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }
            List<Model.GetBankPledgeMaster> _List_BankPledge = ConvertBankPledgemasterlist(ds.Tables[0]);
            return Compressor.Execute(_List_BankPledge, true);
        }

        /// <summary>
        /// Row numbers come from INSTR as SrNo so the shared converter finds that column.
        /// lcSubString is appended right after the fixed WHERE clause, so it must begin with its
        /// own connector such as " and ".
        /// </summary>
        public Model.clsZipFile SearchBankPledgeMaster(string lcSearchstring, string lcSubString)
        {
            System.Data.DataTable dt = null;
            int vYear = int.Parse(CurrUserObj.FinancialYear.Substring(0, 4));

            string lcCommand = "";

            lcCommand += " SELECT INSTR('\".LD_DATADIRECTORY.\"TBLBANKPLEDGEMASTER', CPLEDGEECODE) AS SrNo,";
            lcCommand += " TBLBANKPLEDGEMASTER.*,CDESCRIPTION FROM \".LD_DATADIRECTORY.\"TBLBANKPLEDGEMASTER";
            lcCommand += " Left join tblDepository on tblDepository.CDEPCODE = TBLBANKPLEDGEMASTER.cPledgeDpCode";
            // The POA table name is prefixed with the firm number, so firm 12 reads
            // 12_TBLDPPOAMASTER; the join matches both depository code and pledge DP ID.
            lcCommand += " Left join " + CurrUserObj.FirmNumber + "_TBLDPPOAMASTER TBLDPPOAMASTER on TBLDPPOAMASTER.CDPCODE = tblDepository.CDEPCODE and TBLDPPOAMASTER.CDPID = TBLBANKPLEDGEMASTER.CPLEDGEDPID";
            lcCommand += " WHERE CPLEDGEECODE||''= ''";
            lcCommand += lcSubString;

            if (!String.IsNullOrEmpty(lcSearchstring))
            {
                // The searchable columns are joined into one string with a separator marker
                // between them, and INSTR tests whether the search text appears anywhere in it.
                // Single quotes are doubled so the text stays inside the SQL literal.
                lcCommand = lcCommand + " and INSTR( CPLEDGEECODE||'" + "![__]" + "'||CPLDEGEENAME||'" + "![__]" + "'|| NFUNDINGALLOWED||'" + "![__]" + "'|| CAGREENMENTNUMBER||'" + "![__]" + "'||DCLOSUREDATE||'" + "![__]" + "'||CPLEDGEDPCODE||'" + "![__]" + "'|| CPLEDGEDPID||'" + "![__]" + "'||CDEPOSITORYNAME,'" + lcSearchstring.Replace("'", "''") + "') <> 0";
            }

            dt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcCommand, true);
            List<Model.GetBankPledgeMaster> _List_BankPledgemaster = ConvertBankPledgemasterlist(dt);
            List<Model.ListContainer> _List = new List<Model.ListContainer>();
            // Unlike getBankPledgeMaster, the list is wrapped in a ListContainer collection before
            // compression.
            _List = Compressor.AddCollection(Compressor.ExeByte(_List_BankPledgemaster));
            return Compressor.Execute(_List, true);
        }

        /// <summary>
        /// Reads every column by name, so a table lacking any of them, SrNo included, makes the
        /// indexer throw. CDEPOSITORYNAME is filled from the joined CDESCRIPTION column, and an
        /// empty table gives an empty list.
        /// </summary>
        private List<Model.GetBankPledgeMaster> ConvertBankPledgemasterlist(System.Data.DataTable dt)
        {
            List<Model.GetBankPledgeMaster> _ListBankPledge = null;
            try
            {
                _ListBankPledge = dt.Rows.Cast<System.Data.DataRow>().Select(dr => new Model.GetBankPledgeMaster
                                                {
                                                    CPLEDGEECODE = bllBase.String(dr["CPLEDGEECODE"], true),
                                                    CPLDEGEENAME = bllBase.String(dr["CPLDEGEENAME"], true),
                                                    NFUNDINGALLOWED = bllBase.Double(dr["NFUNDINGALLOWED"]),
                                                    CAGREENMENTNUMBER = bllBase.String(dr["CAGREENMENTNUMBER"], true),
                                                    DCLOSUREDATE = bllBase.DateTime(dr["DCLOSUREDATE"]),
                                                    CPLEDGEDPCODE = bllBase.String(dr["CPLEDGEDPCODE"], true),
                                                    CPLEDGEDPID = bllBase.String(dr["CPLEDGEDPID"], true),
                                                    CDEPOSITORYNAME = bllBase.String(dr["CDESCRIPTION"], true),
                                                    NPREFERENCE = bllBase.Int32(dr["npreference"]),
                                                    NEXCHANGE = bllBase.Int32(dr["NEXCHANGE"]),
                                                    NRECORDNO = bllBase.Int32(dr["SrNo"])
                                                }).ToList();
            }
            finally
            {
            }
            return _ListBankPledge;
        }

        public string BankPledgeUpdateDelete(string tcOptionType, string tcPledgeCode, string tcPledgeName, double tnFunding, string tcAgreementNo, DateTime tdClosureDt, string tcDpCode, string tcDpId, int tnPreference, int tnExchange)
        {
            string lcOptype = string.Empty;
            string lcXmlData = string.Empty;

            if (tcOptionType == "U") lcOptype = "UPDATE";
            else if (tcOptionType == "D") lcOptype = "DELETE";
            else if (tcOptionType == "I") lcOptype = "INSERT";

            lcXmlData = "<optype>" + lcOptype + "</optype>" + "<pledgeecode>" + tcPledgeCode;
            // The history entry is written before the DAL change, so it exists even if that change
            // then fails.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("tblbankpledgemaster", lcXmlData, 2629, "PLEDGE", "", "", 0, true, 1);

            string lcResult = string.Empty;
            lcResult = new DAL.dalBankPledgeMaster(CurrUserObj).BankPledgeUpdateDelete(tcOptionType, tcPledgeCode, tcPledgeName, tnFunding, tcAgreementNo, tdClosureDt, tcDpCode, tcDpId, tnPreference, tnExchange);
            return lcResult;
        }

        public Model.clsZipFile getBankPledgeScrip(string tcPledgeeCode, int tnExchPledge)
        {
            DataSet ds = new DAL.dalBankPledgeMaster(CurrUserObj).getBankPledgeScrip(tcPledgeeCode, tnExchPledge);

            return Compressor.Execute(ConvertBankPledgeScriplist(ds.Tables[0]), true);
            
        }

        /// <summary>
        /// Goes through the same converter as pledgee scrips, so any pledgee field missing from
        /// this result comes back empty.
        /// </summary>
        public Model.clsZipFile getPOAPledgeeScrip(string tcDPCode,string tcDPID,int ExchangeMargin,DateTime dApplyDate)
        {
            DataSet ds = new DAL.dalBankPledgeMaster(CurrUserObj).getPOAPledgeeScrip(tcDPCode, tcDPID, ExchangeMargin, dApplyDate);

            return Compressor.Execute(ConvertBankPledgeScriplist(ds.Tables[0]), true);
            
        }

        /// <summary>
        /// Pledgee and scrip text columns are optional and become empty strings when absent, which
        /// lets both scrip queries share this mapping. NVALFACTOR, NELIGIBLE and NMAXLIMIT have no
        /// such check and must be present.
        /// </summary>
        private List<Model.GetBankPledgeScrip> ConvertBankPledgeScriplist(System.Data.DataTable dt)
        {
            List<Model.GetBankPledgeScrip> _ListBankPledgeScrip = null;
            try
            {
                _ListBankPledgeScrip = dt.Rows.Cast<System.Data.DataRow>().Select(dr => new Model.GetBankPledgeScrip
                {
                    CPLEDGEECODE = dt.Columns.Contains("CPLEDGEECODE") ? bllBase.String(dr["CPLEDGEECODE"], true) : "",
                    CPLEDGEEDPID =  dt.Columns.Contains("CPLEDGEEDPID")? bllBase.String(dr["CPLEDGEEDPID"], true):"",
                    CPLDEGEENAME = dt.Columns.Contains("CPLDEGEENAME") ?bllBase.String(dr["CPLDEGEENAME"], true):"",
                    CSCRIPCODE = dt.Columns.Contains("CSCRIPCODE") ? bllBase.String(dr["CSCRIPCODE"], true): "",
                    CSCRIPNAME = dt.Columns.Contains("CSCRIPNAME") ? bllBase.String(dr["CSCRIPNAME"], true):"",
                    NVALFACTOR = bllBase.Double(dr["NVALFACTOR"]),
                    NELIGIBLE = bllBase.Int32(dr["NELIGIBLE"]),
                    NMAXLIMIT = bllBase.Double(dr["NMAXLIMIT"]),
                    cIsincode = BLLConverter.GetString(dr, "cIsin")
                }).ToList();
            }
            finally
            {
            }
            return _ListBankPledgeScrip;
        }

        public string BankPledgeScripSave(string tcXmlFile, string tcPledgeeCode, string tcPledgeeName, int tnExchPledge)
        {
            string lcResult = string.Empty;
            // The file name is resolved against the download path, then read, decompressed and
            // deserialized. Clearing the raw bytes early lets them be collected before the DAL
            // call.
            var reqDeserialize = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("") + tcXmlFile);
            var output = Compressor.getUncompressByteArray(reqDeserialize);
            reqDeserialize = null;
            var reqParam = Serialization.Server.Deserialize(output) as List<Model.GetBankPledgeScrip>;
            lcResult = new DAL.dalBankPledgeMaster(CurrUserObj).BankPledgeScripSave(reqParam, tcPledgeeCode, tcPledgeeName, tnExchPledge);
            string msg = string.Empty;
            // A result other than TRUE that ErrorHelper flags becomes an exception with its
            // message; anything else is returned as it is.
            if (lcResult != "TRUE" && ErrorHelper.HasError(lcResult, out msg)) throw new Exception(msg);
            return lcResult;
        }
    }
}
