/*
 * Data access for corporate-action allocations (bonus, split, demerger, liquid bees and combined
 * runs) for the current user's firm. The constructor creates one ldclasslibrary in _ldclass, opens
 * its connection for the user through DBConnection.Initconnection, and gets an Enterprise Library
 * Database. The direct queries run through _database with named bind parameters plus an "o_cursor"
 * added by DBHelper.AddCursor. The allocation and save methods pass _ldclass to
 * CorporateBenefits.DividendAllocation and afterwards turn a non-empty _ldclass.gcErrormessage
 * into an exception. Most of them end with DBConnection.Kill(_ldclass), and getCombinecorpoaction
 * calls Initconnection again before each per-scrip allocation it runs. ErrorLog appends progress
 * lines to a text file in the download folder.
 */
namespace DAL
{
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Ldcommon;
    using Model;
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Text.RegularExpressions;
    using Oracle.ManagedDataAccess.Client;
    using System.Linq;
    using System.Reflection.Emit;


    public partial class dalBonusallocation : DalDispose
    {
        /// <summary>
        /// Enterprise Library database for the current user. Checkscrip, getClearingExchsett and
        /// getCombinecorpoaction query through it rather than through _ldclass.
        /// </summary>
        private Database _database;
        modUser _Mod_User;
        private string _ErrorMessage;
        /// <summary>
        /// One library object shared by every method of the instance. It holds gcConn,
        /// gcFirmnumber, gcUserid, moDataadapter and gcErrormessage. Library calls report failure
        /// by setting gcErrormessage on it, and several methods kill or dispose its connection when
        /// they finish.
        /// </summary>
        private ldclasslibrary _ldclass = null;
        /// <summary>
        /// CurrUserObj must be assigned first, because both Initconnection and GetDatabase read it.
        /// </summary>
        public dalBonusallocation(modUser vCurrUserObj)
        {
            _ldclass = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            DBConnection.Initconnection(CurrUserObj, _ldclass);
            _database = DBHelper.GetDatabase(CurrUserObj);

        }

        private modUser CurrUserObj
        {
            get { return _Mod_User; }
            set { _Mod_User = value; }
        }

        /// <summary>
        /// A separate ldclasslibrary instance runs the lookup with zero and empty filters, while
        /// _ldclass supplies the connection and receives any error message.
        /// </summary>
        public DataTable getBooktype()
        {
            Ldcommon.ldclasslibrary _alderia = new Ldcommon.ldclasslibrary();
            DataTable dtTable = new DataTable();

            try
            {
                // Same pattern as getBooktype: the lookup runs on a fresh ldclasslibrary, and
                // _ldclass carries the connection and the error.
                dtTable = _alderia.getbooktypelookup(0, 0, "", "", "", "", 0, _ldclass);
                _ErrorMessage = _ldclass.gcErrormessage;

                if (ErrorHelper.HasError(_ErrorMessage))
                {
                    throw new Exception(_ErrorMessage);
                }
            }

            finally
            {
                DBConnection.Kill(_ldclass);
            }

            return dtTable;
        }

        /// <summary>
        /// Only the angle selection is passed through. The remaining lookup arguments are fixed
        /// zeros and empty strings.
        /// </summary>
        public DataTable getCompanylisttable(Int32 tnAngleSelection)
        {
            try
            {
                DataTable _dtTable = new DataTable();
                Ldcommon.ldclasslibrary _alderia = new Ldcommon.ldclasslibrary();
                _dtTable = _alderia.getcompanylisttable(tnAngleSelection, 0, "", "", "", "", _ldclass);
                _ErrorMessage = _ldclass.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMessage)) { throw new Exception(_ErrorMessage); }
                return _dtTable;
            }
            finally
            {
                DBConnection.Kill(_ldclass);
            }
        }

        /// <summary>
        /// There are three query shapes. With lbcheckIsin false, Isinmaster rows matched by stock
        /// code are combined by UNION ALL with View_Isinmaster rows matched by ISIN when an ISIN is
        /// given. With lbcheckIsin true and no client code, Isinmaster is matched on both ISIN and
        /// stock code. With a client code, that code is compared against the Isincode column. Firm
        /// number is inlined as a number in every shape.
        /// </summary>
        public DataTable Checkscrip(string tcIsincode, string tcStkcode, string tcClientcode = "", bool lbcheckIsin = false)
        {
            string lcsql = string.Empty;
            DbCommand lcsqlcommand = null;
            DataSet lods = null;
            if (lbcheckIsin == false)
            {
                lcsql = "Select s.Scripname, s.Isincode, s.Termendford||', '||s.Expirydate||', '||";
                lcsql += @" s.Stkcode Stockinfo,s.Prodcode,s.Nbfcproddesc,s.prodratevalidtill,s.Caneodmarkingalwd,s.Cancontramarkingalwd,s.effrecdtcond,s.effrecdatecond ";
                if (!string.IsNullOrEmpty(tcIsincode))
                {
                    lcsql += "From Isinmaster S ";
                }
                lcsql = lcsql + "Where s.Stkcode = :pStkcode ";
                lcsql = lcsql + " and s.Firmnumber = " + _ldclass.gcFirmnumber + " ";
                lcsql += "Union All ";
                lcsql += "Select V.Scripname, V.Isincode, V.Termendford||', '||V.Expirydate||', '||";
                if (!string.IsNullOrEmpty(tcIsincode))
                {
                    lcsql += @" v.Stkcode Stockinfo,v.Prodcode,v.Nbfcproddesc,v.prodratevalidtill,v.Caneodmarkingalwd,v.Cancontramarkingalwd,v.effrecdtcond,v.effrecdatecond ";
                    lcsql += "From View_Isinmaster V ";
                    lcsql = lcsql + "Where v.Isincode = :pIsincode ";
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(tcClientcode))
                {
                    lcsql = "Select S.Scripname,S.Isincode,S.Termendford||', '||S.Expirydate||', '||";
                    lcsql += @" S.Stkcode Stockinfo,S.Prodcode,s.Nbfcproddesc,s.prodratevalidtill,s.Caneodmarkingalwd,s.Cancontramarkingalwd,s.effrecdtcond,s.effrecdatecond ";
                    lcsql += " From Isinmaster S Where S.Isincode = :pIsincode ";
                    lcsql = lcsql + "And S.Stkcode = :pStkcode ";
                    lcsql = lcsql + "And S.Firmnumber = " + _ldclass.gcFirmnumber + " ";
                }
                else
                {
                    lcsql = "Select S.Scripname,S.Isincode,S.Termendford||', '||S.Expirydate||', '||";
                    lcsql += @" S.Stkcode Stockinfo,S.Prodcode,s.Nbfcproddesc,s.prodratevalidtill,s.Caneodmarkingalwd,s.Cancontramarkingalwd,s.effrecdtcond,s.effrecdatecond ";
                    lcsql += " From Isinmaster S Where S.Isincode = :pClientcode ";
                    lcsql = lcsql + "And S.Firmnumber = " + _ldclass.gcFirmnumber + " ";
                }
            }
            // Parameters added below must match the placeholders of the shape chosen above:
            // pStkcode and optionally pIsincode, then pIsincode and pStkcode, then pClientcode
            // alone.
            lcsqlcommand = _database.GetSqlStringCommand(lcsql);
            OracleCommand loOraCommand = lcsqlcommand as OracleCommand;
            // ODP.NET binds by position by default. Binding by name lets the parameters be added
            // in an order that differs from their order in the SQL text, as happens with pIsincode
            // and pStkcode in the second shape.
            if (loOraCommand != null) loOraCommand.BindByName = true;
            if (lbcheckIsin == false)
            {
                _database.AddInParameter(lcsqlcommand, "pStkcode", DbType.String, tcStkcode);
                if (!string.IsNullOrEmpty(tcIsincode))
                {
                    _database.AddInParameter(lcsqlcommand, "pIsincode", DbType.String, tcIsincode);
                }
            }
            else if (string.IsNullOrWhiteSpace(tcClientcode))
            {
                _database.AddInParameter(lcsqlcommand, "pIsincode", DbType.String, tcIsincode);
                _database.AddInParameter(lcsqlcommand, "pStkcode", DbType.String, tcStkcode);
            }
            else
            {
                _database.AddInParameter(lcsqlcommand, "pClientcode", DbType.String, tcClientcode);
            }
            // The cursor parameter is added after the inputs. Only the first table of the returned
            // DataSet is used.
            DBHelper.AddCursor(ref lcsqlcommand, "o_cursor");
            lods = _database.ExecuteDataSet(lcsqlcommand);
            return lods.Tables[0];
        }
        /// <summary>
        /// Extends the shorter overload with pool-only, rights file, combine option and T+1
        /// arguments. strOption "Splitshares" (exact case) selects the split path. Any other option
        /// goes to the bonus paths, chosen by tblAllocatebyqty. Unlike the other allocation
        /// methods, this one does not call DBConnection.Kill, so _ldclass is left as the library
        /// call left it.
        /// </summary>
        public DataTable GetBonusallocation(string tcExchange, string tcBooktypecode, int tnSettlement, string tcscripcode, int tnStartratio, int tnEndration, DateTime tdUptodt, string tcxmlFilename, int tnAvoidfraction, string strOption, bool tblAllocatebyqty, bool tlPoastock, int tnPoolaccount, DateTime tdStartdate, DateTime tdEnddate, bool tlOnlyPOA, int tnAngleselection, bool tlOnlyPool, bool tlRightsOption, string tcRightsFilename, string tcCombineoption, int tnIncludeT1os)
        {
            costbasis.globalcostbasis _Obj = new costbasis.globalcostbasis();
            DataTable _rDataTable = new DataTable();
            CorporateBenefits.DividendAllocation lobjCorporate = new CorporateBenefits.DividendAllocation();

            try
            {
                // Progress lines go to BonusallocationLog.txt through ErrorLog, not to the error
                // table.
                ErrorLog("Started - " + strOption, "");
                if (strOption == "Splitshares")
                {
                    // When only POA stock is wanted, split data comes from the per-transaction
                    // profit-and-loss query for this scrip, covering tdStartdate to tdUptodt,
                    // instead of the library split routine.
                    if ((tlPoastock && tlOnlyPOA))
                    {
                        // The filter is raw SQL text appended by the called routine, so the scrip
                        // code has its quotes doubled here.
                        string strFilter = "and pa.scripcode='" + tcscripcode.Replace("'", "''") + "' ";
                        _rDataTable = _Obj.geteachtranprofitloss(1, "", 1, "", 1, 99999999, tdStartdate, tdUptodt, 0, 11, 0, "Z", tcscripcode, strFilter, "", _ldclass, "", new Ldcommon.ldclasslibrary(), 0, tdUptodt, false, "", 1, "", 0);
                        // The result is also written to Splitshares.xml through XmlFileWriter.
                        XmlFileWriter.DataTableToXml(_rDataTable, "Splitshares.xml", true);
                    }
                    else { _rDataTable = lobjCorporate.getSplitshares(_ldclass, 0, tcExchange, tcBooktypecode, tnSettlement, tcscripcode, tnStartratio, tnEndration, tdUptodt, tcxmlFilename, new Ldcommon.ldclasslibrary(), tnAvoidfraction, tlPoastock, tlOnlyPOA); }
                }
                else
                {
                    ErrorLog("tlAllocateasperqty - " + tblAllocatebyqty, "");
                    if (tblAllocatebyqty == false)
                    {

                        // Only the file name is kept and placed under the download path. For
                        // example, a given path ending in rights.csv becomes the download path
                        // followed by rights.csv. Nothing changes when rights are off or the name
                        // is blank.
                        if (tlRightsOption && !string.IsNullOrWhiteSpace(tcRightsFilename))
                            tcRightsFilename = bllBase.getDownloadPath() + Path.GetFileName(tcRightsFilename);
                        _rDataTable = lobjCorporate.getBonusallocation(_ldclass, 0, tcExchange, tcBooktypecode, tnSettlement, tcscripcode, tnStartratio, tnEndration, tdUptodt, tcxmlFilename, new Ldcommon.ldclasslibrary(), tlPoastock, tnPoolaccount, tdStartdate, tdEnddate, tlOnlyPOA, tnAngleselection, tlOnlyPool, tlRightsOption, tcRightsFilename, tcCombineoption, tnIncludeT1os);
                    }
                    else
                    {
                        CorporateBenefits.DividendAllocation dividendAllocation = new CorporateBenefits.DividendAllocation();
                        // The integer start ratio is passed as the rate. The end ratio, rights and
                        // combine arguments are not used on this path.
                        _rDataTable = dividendAllocation.getBeneficiaryDivAllocation(_ldclass, tcscripcode, tdUptodt, tnStartratio, 0, tcxmlFilename, tblAllocatebyqty, tnAngleselection);
                    }
                }
                // Rows are logged only when the table is non-empty. The label says Splitshares for
                // every option.
                if (_rDataTable != null && _rDataTable.Rows.Count > 0) ErrorLog("Splitshares row - " + _rDataTable.Rows.Count, "");
                // The error is checked after logging, so a failing call still writes its row-count
                // line first when it returned rows.
                _ErrorMessage = _ldclass.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMessage))
                {
                    throw new Exception(_ErrorMessage);
                }
                return _rDataTable;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Save counterpart of GetBonusallocation. Any option containing "Splitshares" is saved as
        /// a split: POA-only splits go to SaveSplitshares with ratios, avoid-fraction, open
        /// settlement and POA date, and all other splits go to SaveSplitsharesforCusa with
        /// funded-stock and clearing settlement details. Every remaining option goes to
        /// SaveBonusallocation.
        /// </summary>
        public string GetBonusallocationsaved(string tcExchcode, string tcBooktypecode, int tnSettlement, DateTime tdUpdate, string tcFilepath, string tcXmlFile,
            string tcScripcode, string tcTranBooktypecode, DateTime tdTransactiondate, DateTime tdDematdate, string tcNewScripcode,
            string tcNewScripname, string tcNewIsincode, string strOption, double tnBonusRate, bool tlAllocateasperqty, bool tlPOAStock, bool tlOnlypoa,
            string tcPOABooktypecode, string tcClearexchcode, string tcClearbooktypecode, int tnClearSettlement, DateTime tdEntrydate, int tnStartratio,
            int tnEndratio, int tnAvoidfraction, int tnOpenSettlement, DateTime tdPOADate, int tnFundedstock, string tcFundedstockExch,
            string tcFundedstockBooktype, int tnFundedstockVallan)
        {
            try
            {
                CorporateBenefits.DividendAllocation _CorporateBenefits = new CorporateBenefits.DividendAllocation();
                // Holds whatever string the library save returns. On bonus or rights issues it can
                // instead hold the error text.
                string Isincode = string.Empty;
                // Contains is a substring test, unlike the exact comparison in GetBonusallocation,
                // so an option such as "Splitshares POA" also counts as a split.
                if (strOption.Contains("Splitshares"))
                {
                    if (tlPOAStock && tlOnlypoa)
                    {
                        Isincode = _CorporateBenefits.SaveSplitshares(_ldclass, tcExchcode, tcBooktypecode, tnSettlement, tcScripcode, tdUpdate,
                            tdDematdate, tcTranBooktypecode, tcNewScripcode, tcNewScripname, tcNewIsincode, tcFilepath, tcXmlFile, tlPOAStock, tlOnlypoa,
                            new Ldcommon.ldclasslibrary(), tcPOABooktypecode, tnStartratio, tnEndratio, tnAvoidfraction, tdTransactiondate, tnOpenSettlement,
                            tdPOADate, tcFundedstockExch, tcFundedstockBooktype, tnFundedstockVallan);
                    }
                    else
                    {
                        Isincode = _CorporateBenefits.SaveSplitsharesforCusa(_ldclass, tcExchcode, tcBooktypecode, tnSettlement, tcScripcode,
                            tdTransactiondate, tdDematdate, tcTranBooktypecode, tcNewScripcode, tcNewScripname, tcNewIsincode, tcFilepath, tcXmlFile,
                            tlPOAStock, tlOnlypoa, new Ldcommon.ldclasslibrary(), tcPOABooktypecode, tnFundedstock, tcFundedstockExch,
                            tcFundedstockBooktype, tnFundedstockVallan, tcClearexchcode, tcClearbooktypecode, tnClearSettlement);
                    }
                }
                else
                {
                    // The boolean passed after tlPOAStock is true only for the exact option
                    // "BENEFITS".
                    Isincode = _CorporateBenefits.SaveBonusallocation(_ldclass, tcExchcode, tcBooktypecode, tnSettlement, tcScripcode, tdDematdate,
                        tcTranBooktypecode, tcFilepath, tcXmlFile, tnBonusRate, tlAllocateasperqty, new Ldcommon.ldclasslibrary(),
                        tlPOAStock, strOption == "BENEFITS" ? true : false, tlOnlypoa, tcPOABooktypecode, tcClearexchcode, tcClearbooktypecode, tnClearSettlement,
                        tdEntrydate, tnFundedstock, tcFundedstockExch, tcFundedstockBooktype, tnFundedstockVallan);
                }
                _ErrorMessage = _ldclass.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMessage))
                {
                    // For options containing "BONUS ISSUE" or "RIGHTS ISSUE", the error text is
                    // returned as the result instead of being thrown. The caller must tell an
                    // error message from a normal result by its content.
                    if (strOption.Contains("BONUS ISSUE") || strOption.Contains("RIGHTS ISSUE"))
                    {
                        Isincode = _ErrorMessage;
                    }
                    else
                        throw new Exception(_ErrorMessage);
                }
                return Isincode;
            }
            finally
            {
                DBConnection.Kill(_ldclass);
            }
        }

        /// <summary>
        /// With both POA flags set, the per-transaction profit-and-loss query runs for the single
        /// day tdUptodt, used as both start and end, and is also written to dstab_Demerger.xml.
        /// Otherwise the library demerger routine builds the table.
        /// </summary>
        public DataTable getScripDemerger(string tcScripcode, string tcExchange, string tcBooktypecode, int tnSettlement, DateTime tdUptodt, bool tlMaincompanyclosure, string tcxmlFilename, bool tlPoastock, bool tlOnlyPOA)
        {
            try
            {
                DataTable rDataTable = new DataTable();
                CorporateBenefits.DividendAllocation _CorporateBenefits = new CorporateBenefits.DividendAllocation();
                costbasis.globalcostbasis _Obj = new costbasis.globalcostbasis();
                if (tlPoastock == true && tlOnlyPOA == true)
                {
                    // Quotes are doubled because the filter is appended as raw SQL.
                    string strFilter = "and pa.scripcode='" + tcScripcode.Replace("'", "''") + "' ";
                    rDataTable = _Obj.geteachtranprofitloss(1, "", 1, "", 1, 99999999, tdUptodt, tdUptodt, 0, 11, 0, "Z", tcScripcode, strFilter, "", _ldclass, "", new Ldcommon.ldclasslibrary(), 0, tdUptodt, false, "", 1, "", 0);
                    XmlFileWriter.DataTableToXml(rDataTable, "dstab_Demerger.xml", true);
                }
                else
                {
                    rDataTable = _CorporateBenefits.getScripdemerger(_ldclass, 0, tcScripcode, tcExchange, tcBooktypecode, tnSettlement, tdUptodt, tlMaincompanyclosure, tcxmlFilename, new Ldcommon.ldclasslibrary(), tlPoastock, tlOnlyPOA);
                }
                _ErrorMessage = _ldclass.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMessage))
                {
                    throw new Exception(_ErrorMessage);
                }
                return rDataTable;
            }
            finally
            {
                DBConnection.Kill(_ldclass);
            }
        }

        /// <summary>
        /// Reads Tccode from the first matching Isinmaster row of the firm (Rownum = 1) and passes
        /// it as the POA choice. It stays empty when the scrip has no row. Either POA flag selects
        /// SaveScripdemerge, and otherwise SaveScripdemergeforCUSA runs. tcscripname is passed
        /// still empty.
        /// </summary>
        public string getScripDemergerSave(DateTime tdUpdate, string tcExchcode, string tcBooktypecode, string tcTranBooktypecode, int tnSettlement, string tcScripcode, string tcFilepath, string tcDemergefile,
            int tnMaincompanyclose, string tcPOABooktypecode, bool tlPoastock, DateTime tdEntrydate, string tcNewscripfile, bool tlOnlyPoastock, int tnOpensettlement,
            DateTime tdPOADate, int tnAvoidfraction)
        {
            try
            {
                string strResult = string.Empty;
                string strPoachoice = string.Empty;
                string lcpoadest = string.Empty;
                string lcpoadestfile = string.Empty;
                string tcscripname = string.Empty;
                DataTable ldt = new DataTable();
                string strSQL = "Select S.Scripname,S.Isincode,S.Termendford||', '||S.Expirydate||', '||";
                strSQL += @" S.Stkcode Stockinfo,S.Prodcode,s.Nbfcproddesc,s.prodratevalidtill,s.Caneodmarkingalwd,s.Cancontramarkingalwd,s.effrecdtcond,s.effrecdatecond ";
                strSQL = strSQL + ",S.Tccode From Isinmaster S Where S.Scripcode = :pScripcode ";
                strSQL = strSQL + "And S.Firmnumber = " + _ldclass.gcFirmnumber + " ";
                strSQL += "And Rownum = 1 ";
                OracleDataAdapter loAdapter = new OracleDataAdapter(strSQL, _ldclass.gcConn);
                // The scrip code is bound as :pScripcode by name instead of being placed in the
                // text. The firm number is still inlined.
                loAdapter.SelectCommand.BindByName = true;
                loAdapter.SelectCommand.Parameters.Add(new OracleParameter("pScripcode", tcScripcode));
                // The adapter is stored on _ldclass, so it remains reachable there after the
                // method returns.
                _ldclass.moDataadapter = loAdapter;
                int noofrows = _ldclass.moDataadapter.Fill(ldt);
                if (ldt != null && ldt.Rows.Count > 0)
                {
                    strPoachoice = Convert.ToString(ldt.Rows[0]["TCCODE"]);
                }
                CorporateBenefits.DividendAllocation _CorporateBenefits = new CorporateBenefits.DividendAllocation();
                // The fuller save runs if either flag is set, not only when both are, unlike the
                // POA-only test in getScripDemerger.
                if (tlPoastock == true || tlOnlyPoastock == true)
                {
                    strResult = _CorporateBenefits.SaveScripdemerge(_ldclass, tdUpdate, tcExchcode, tcBooktypecode, tcTranBooktypecode, tnSettlement, tcScripcode, tcFilepath, tcDemergefile,
                            tnMaincompanyclose, new Ldcommon.ldclasslibrary(), tcPOABooktypecode, tlPoastock, tdEntrydate, tcNewscripfile, tcscripname, strPoachoice, tlOnlyPoastock,
                            tnOpensettlement, tdPOADate, tnAvoidfraction);
                }
                else
                {
                    strResult = _CorporateBenefits.SaveScripdemergeforCUSA(_ldclass, tdUpdate, tcExchcode, tcBooktypecode, tcTranBooktypecode, tnSettlement, tcScripcode, tcFilepath, tcDemergefile,
                            tnMaincompanyclose, new Ldcommon.ldclasslibrary(), tcPOABooktypecode, strPoachoice);
                }
                _ErrorMessage = _ldclass.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMessage))
                {
                    throw new Exception(_ErrorMessage);
                }
                return strResult;
            }
            finally
            {
                DBConnection.Kill(_ldclass);
            }
        }

        /// <summary>
        /// Loads liquid-bees allocation rows for the scrip through the library.
        /// </summary>
        public DataTable getLiquidBeesdetails(string tcScripcode, string tcExchnage, string tcBooktypecode, int tnSettlement, DateTime tdUptodate, string tcXmlFilename)
        {
            try
            {
                DataTable _dtTable = new DataTable();
                CorporateBenefits.DividendAllocation _CorporateBenefits = new CorporateBenefits.DividendAllocation();
                _dtTable = _CorporateBenefits.getLiquidbeesallocation(_ldclass, 0, tcScripcode, tcExchnage, tcBooktypecode, tnSettlement, tdUptodate, tcXmlFilename, new Ldcommon.ldclasslibrary());
                _ErrorMessage = _ldclass.gcErrormessage;
                // The library reports success with a message beginning "OK : Records collected ".
                // Such a message is not thrown even when HasError would treat it as an error.
                if (!_ErrorMessage.StartsWith("OK : Records collected ") && ErrorHelper.HasError(_ErrorMessage))
                {
                    throw new Exception(_ErrorMessage);
                }
                return _dtTable;
            }
            finally
            {
                DBConnection.Kill(_ldclass);
            }
        }

        /// <summary>
        /// Passes the clearing exchange, book type and settlement through to the library save and
        /// returns its result string.
        /// </summary>
        public string saveLiquidbees(DateTime tdUpdate, string tcExchcode, string tcBooktypecode, string tcTranBooktypecode, int tnSettlement, string tcScripcode, string tcFilepath, string tcxmlfilename, string tcClearexchcode, string tcClearbooktypecode, int tnClearSettlement)
        {
            try
            {
                string strResult = string.Empty;
                CorporateBenefits.DividendAllocation _CorporateBenefits = new CorporateBenefits.DividendAllocation();
                strResult = _CorporateBenefits.SaveLiquidbeesallocation(_ldclass, tcExchcode, tcBooktypecode, tnSettlement, tcScripcode, tcxmlfilename, tcFilepath, tcTranBooktypecode, tdUpdate, new Ldcommon.ldclasslibrary(), tcClearexchcode, tcClearbooktypecode, tnClearSettlement);
                _ErrorMessage = _ldclass.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMessage))
                {
                    throw new Exception(_ErrorMessage);
                }
                return strResult;
            }
            finally
            {
                DBConnection.Kill(_ldclass);
            }
        }
        /// <summary>
        /// Returns active CAPITAL segment rows for the firm whose exchange and book type match the
        /// bound parameters. tnvallan is compared with T.Valuation and written into the text as a
        /// number.
        /// </summary>
        public DataTable getClearingExchsett(string tcExchcode, string tcBooktypecode, int tnvallan)
        {
            DbCommand lcsqlcommand = null;
            DataSet lods = null;
            string lcsql = string.Empty;

            lcsql = @"select E.ExchCode as Exchangecode, E.Exchname as Exchangename, e.booktypecode, e.Booktypename,
                        e.settlementnos as Settlements, T.Firmnumber, T.Segment,t.description,t.Valuation
                        from Exchsegments E, view_exchsegmentmaintable T where e.FirmNumber = T.FirmNumber and E.ExchCode = T.ExchCode 
                        and E.Booktypecode = T.Booktypecode and T.SEGMENT = 'CAPITAL' and T.ACTIVE = 'Y' ";
            lcsql = lcsql + " and e.Firmnumber = " + _ldclass.gcFirmnumber + " ";
            // Exchange and book type are bind parameters, while firm number and valuation are
            // concatenated.
            lcsql = lcsql + " and T.ExchCode = :pExchcode and T.Booktypecode = :pBooktypecode and T.Valuation = " + tnvallan.ToString() + "";
            lcsqlcommand = _database.GetSqlStringCommand(lcsql);
            OracleCommand loOraCommand = lcsqlcommand as OracleCommand;
            if (loOraCommand != null) loOraCommand.BindByName = true;
            _database.AddInParameter(lcsqlcommand, "pExchcode", DbType.String, tcExchcode);
            _database.AddInParameter(lcsqlcommand, "pBooktypecode", DbType.String, tcBooktypecode);
            DBHelper.AddCursor(ref lcsqlcommand, "o_cursor");
            lods = _database.ExecuteDataSet(lcsqlcommand);
            return lods.Tables[0];
        }

        /// <summary>
        /// Collects pending delivery-out rows and returns the path of an XML file holding them.
        /// Three UNION ALL parts cover transfer groups 19 and 20 (with DELADDRESS), 600 and 34
        /// (AUCTIONRETURNSLIP, outer joined) and 22 (T2TPLEDGETRANSFER and DELIVERYHEADER). Each
        /// part keeps return slips with STSTATUS 2 whose TDAYOUTREF is not yet in
        /// DELIVERYQUERYSTATUS, and each drops cancelled purchase or transfer rows. Returns null,
        /// with gcErrormessage set, when nothing is found.
        /// </summary>
        public string geteachTran(string tcScripcode, ldclasslibrary loldclasslibrary, DateTime tdUptodate)
        {

            DataTable lodt = new DataTable();
            string lcsql = string.Empty;
            string lcXMLFileName = string.Empty;

            try
            {
                lcsql = "SELECT E.PAYINRECEIVENO,to_char(l.returndate,'DD-Mon-yyyy')LRETUDATE,E.PAYINRECEIVENO DOCUMENTNO, '0'released,"
                                          + "TPV.BILLNUMBER, to_char(TPV.BILLDATE,'DD-Mon-yyyy')BILLDATE,l.PRETURNSLIPNO, l.CLTACCOUNT,  l.RETURNDATE"
                                          + ",l.TSSTYPE TYPECODE,p.RECEIVERTYPE, 'PR' ORIGINTYPE, p.RECEIVERCODE ORIGININFO,0 MARKINGLOADED, 0 RFNO"
                                          + ",h.tranrefno NARRATION,'Reg' NARRTYPE, p.REFNO, e.PAYDATE, e.SCRIPCODE,  scrip.isincode,0 QUANTITY"
                                          + ",scrip.SCRIPNAME,'0' BALANCE_QTY,'REL' DOCTYPE,    l.strelmentcode channelcode,l.reference1, e.EXCHCODE";
                lcsql += @" ,e.SAUDAPARTY,e.APARTY_TYPE,e.BROOKEXCHANGE,e.SCRIPTYPE,e.PAYINNOS,e.DELCDSL,e.TRANCM,e.ACCTYPE,
                          e.ACCTALLOW,e.INCOMPLETE,e.DELNORET,e.AUSER,e.BLOOMID,e.ENTEREDBY,e.MODEBY,e.USERID,e.OURBRANCHCODE,
                          e.TERMINALID,e.HOSTADDRESS,e.REPCODE,e.ENTRYDATE,e.UPDATED,e.SAUDAQTY,e.MULTICLTREFNO,e.PARTYTYPE,e.CPARTICULARS,
                          e.PARTICIPANT_TYPE,e.TRANCUSTCODE,e.PARTY_CHOICE,e.PANNUM,e.PERANNUM ";
                // The first two parts restrict e.scripcode through :pScripcode and keep bills
                // dated on or before tdUptodate. The date is inlined as dd-MM-yyyy and parsed back
                // with the same mask.
                lcsql += @"FROM DELIVERYOUTINSTRUCTION E, PURTRF P,  RETURNSLIP L,  (SELECT * FROM ALLOCRETURNSLIP WHERE REFNO IS NULL) A
                      ,  SCRIPMASTER SCRIP, TAXPURVIEW TPV,  DELADDRESS H WHERE l.FIRMNUMBER = " + loldclasslibrary.gcFirmnumber + @"
                      AND l.STSTATUS = 2 AND L.TRANSGROUPCODE IN (19, 20) AND l.TDAYOUTREF NOT IN (SELECT PAYINRECEIVENO FROM DELIVERYQUERYSTATUS )
                      AND l.TDAYOUTREF = e.PAYINRECEIVENO  AND p.refno = a.refno AND l.OUTREF = a.OUTREF AND l.outref = e.outref 
                      AND e.scripcode = :pScripcode AND scrip.scripcode = e.scripcode AND H.PARTICIPANT_TYPE = E.PARTY_TYPE 
                      AND H.PARTY_CODE = E.APARTY_CODE AND H.DELEXCHCODE = E.EXCHCODE AND H.BOOKTYPECODE = E.BOOKTYPECODE 
                      AND H.SETTNO = E.SETTNO AND  H.PAYINRECEIVENO = '0'  AND TRUNC(TPV.BILLDATE(+)) <= TO_DATE('" + tdUptodate.ToString("dd-MM-yyyy") + @"','dd-MM-yyyy') 
                      AND e.PAYINRECEIVENO = tpv.BILLNO(+) AND p.STATUS <> 'CANCELLED' ";
                lcsql += @"UNION ALL SELECT E.PAYINRECEIVENO,to_char(l.returndate,'DD-Mon-yyyy')LRETUDATE,E.PAYINRECEIVENO DOCUMENTNO, '0'released,"
                                          + "TPV.BILLNUMBER, to_char(TPV.BILLDATE,'DD-Mon-yyyy')BILLDATE, l.PRETURNSLIPNO, l.CLTACCOUNT,  l.RETURNDATE"
                                          + ",l.TSSTYPE TYPECODE,p.RECEIVERTYPE, 'PR' ORIGINTYPE, p.RECEIVERCODE ORIGININFO,0 MARKINGLOADED, 0 RFNO"
                                          + ",h.tranrefno NARRATION,'Reg' NARRTYPE, p.REFNO, e.PAYDATE, e.SCRIPCODE,    scrip.isincode,0 QUANTITY"
                                          + ",scrip.SCRIPNAME,'0' BALANCE_QTY,'REL' DOCTYPE,    l.strelmentcode channelcode,l.reference1, e.EXCHCODE";
                lcsql += @" ,e.SAUDAPARTY,e.APARTY_TYPE,e.BROOKEXCHANGE,e.SCRIPTYPE,e.PAYINNOS,e.DELCDSL,e.TRANCM,e.ACCTYPE,
                          e.ACCTALLOW,e.INCOMPLETE,e.DELNORET,e.AUSER,e.BLOOMID,e.ENTEREDBY,e.MODEBY,e.USERID,e.OURBRANCHCODE,
                          e.TERMINALID,e.HOSTADDRESS,e.REPCODE,e.ENTRYDATE,e.UPDATED,e.SAUDAQTY,e.MULTICLTREFNO,e.PARTYTYPE,e.CPARTICULARS,
                          e.PARTICIPANT_TYPE,e.TRANCUSTCODE,e.PARTY_CHOICE,e.PANNUM,e.PERANNUM ";
                lcsql += @"FROM DELIVERYOUTINSTRUCTION E, PURTRF P, RETURNSLIP L, (SELECT * FROM ALLOCRETURNSLIP WHERE REFNO IS NULL) A,
                      SCRIPMASTER SCRIP, TAXPURVIEW TPV,  AUCTIONRETURNSLIP H WHERE l.FIRMNUMBER = " + loldclasslibrary.gcFirmnumber + @"
                      AND l.STSTATUS = 2 AND L.TRANSGROUPCODE IN (600, 34) AND l.TDAYOUTREF NOT IN (SELECT A.PAYINRECEIVENO FROM DELIVERYQUERYSTATUS A)
                      AND l.TDAYOUTREF = e.PAYINRECEIVENO AND p.refno = a.refno AND  l.OUTREF = a.OUTREF AND l.outref = e.outref AND e.scripcode = :pScripcode 
                      AND scrip.scripcode = e.scripcode AND h.outref(+) = e.outref AND TPV.BILLNO(+) = e.PAYINRECEIVENO AND p.STATUS <> 'CANCELLED' 
                      AND TRUNC(TPV.BILLDATE(+)) <= TO_DATE('" + tdUptodate.ToString("dd-MM-yyyy") + @"','dd-MM-yyyy') ";
                lcsql += @"UNION ALL
                      SELECT E.PAYINRECEIVENO,to_char(l.returndate,'DD-Mon-yyyy')LRETUDATE,E.PAYINRECEIVENO DOCUMENTNO, '0'released,"
                                          + "TPV.BILLNUMBER, to_char(TPV.BILLDATE,'DD-Mon-yyyy')BILLDATE, l.PRETURNSLIPNO, l.CLTACCOUNT,  l.RETURNDATE"
                                          + ",l.TSSTYPE TYPECODE,p.RECEIVERTYPE, 'PTR' ORIGINTYPE , p.RECEIVERCODE ORIGININFO,0 MARKINGLOADED, 0 RFNO"
                                          + ",h.tranrefno NARRATION,'Reg' NARRTYPE, p.REFNO, e.PAYDATE, e.SCRIPCODE,scrip.isincode,0 QUANTITY"
                                          + ",scrip.SCRIPNAME,'0' BALANCE_QTY,'REL' DOCTYPE,    l.strelmentcode channelcode,l.reference1, e.EXCHCODE";
                lcsql += @" ,e.SAUDAPARTY,e.APARTY_TYPE,e.BROOKEXCHANGE,e.SCRIPTYPE,e.PAYINNOS,e.DELCDSL,e.TRANCM,e.ACCTYPE,
                          e.ACCTALLOW,e.INCOMPLETE,e.DELNORET,e.AUSER,e.BLOOMID,e.ENTEredby,e.MODEBY,e.USERID,e.OURBRANCHCODE,
                          e.TERMINALID,e.HOSTADDRESS,e.REPCODE,e.ENTRYDATE,e.UPDATED,e.SAUDAQTY,e.MULTICLTREFNO,e.PARTYTYPE,e.CPARTICULARS,
                          e.PARTICIPANT_TYPE,e.TRANCUSTCODE,e.PARTY_CHOICE,e.PANNUM,e.PERANNUM ";
                // The third part uses pledge transfers, excludes delivery instructions whose
                // status is CANCELLED or CLOSED, and requires a payin receive number and an ISIN.
                lcsql += "FROM DELIVERYOUTINSTRUCTION E, T2TPLEDGETRANSFER P, RETURNSLIP L, (SELECT * FROM ALLOCRETURNSLIP WHERE REFNO IS NULL) A";
                lcsql += " , SCRIPMASTER SCRIP, TAXPURVIEW TPV, DELIVERYHEADER H ";
                lcsql = lcsql + " WHERE l.FIRMNUMBER = " + loldclasslibrary.gcFirmnumber + " ";
                lcsql += " AND l.STSTATUS = 2 AND p.STATUS <> 'CANCELLED' AND e.status not in ('CANCELLED', 'CLOSED') ";
                // With security enabled, client accounts are limited to those granted to the user
                // in USERCLIENTRIGHTS for this firm.
                if (loldclasslibrary.glEnablesecurity)
                {
                    lcsql += " AND l.CLTACCOUNT IN (SELECT CLIENTCODE FROM USERCLIENTRIGHTS";
                    lcsql = lcsql + " WHERE FIRMNUMBER = " + loldclasslibrary.gcFirmnumber + " ";
                    lcsql = lcsql + " AND USERID = '" + loldclasslibrary.gcUserid + "' ";
                    lcsql += ") ";
                }
                lcsql += " AND l.TDAYOUTREF NOT IN (SELECT PAYINRECEIVENO FROM DELIVERYQUERYSTATUS) AND l.TDAYOUTREF = e.PAYINRECEIVENO ";
                lcsql += " AND p.refno = a.refno AND l.OUTREF = a.OUTREF AND e.outref = l.outref AND scrip.scripcode = e.scripcode ";
                lcsql += " AND l.transgroupcode = 22 AND h.outref(+) = e.outref AND TPV.BILLNO(+) = e.PAYINRECEIVENO ";
                lcsql += " AND e.PAYINRECEIVENO IS NOT NULL ";
                lcsql = lcsql + " AND TRUNC(TPV.BILLDATE(+)) <= TO_DATE('" + tdUptodate.ToString("dd-MM-yyyy") + "','dd-MM-yyyy') ";
                // Receiver date is cut off at the same date as the bill date.
                lcsql = lcsql + " AND TRUNC(p.RECEIVERDATE(+)) <= TO_DATE('" + tdUptodate.ToString("dd-MM-yyyy") + "','dd-MM-yyyy') ";
                lcsql += " AND scrip.isincode IS NOT NULL ";
                if (loldclasslibrary.glEnablesecurity)
                {
                    // With security enabled, a row is kept only if its branch and user appear
                    // together in USERBRANCHRIGHTS.
                    lcsql += " AND EXISTS (SELECT 1 FROM USERBRANCHRIGHTS UB";
                    lcsql += " WHERE UB.BRANCHCODE = e.OURBRANCHCODE AND UB.USERID = e.USERID) ";
                }
                // Orders by the first column, PAYINRECEIVENO.
                lcsql += " ORDER BY 1 ";

                OracleDataAdapter loAdapter = new OracleDataAdapter(lcsql, loldclasslibrary.gcConn);
                // The same :pScripcode value is used for every occurrence in the union, because
                // binding is by name.
                loAdapter.SelectCommand.BindByName = true;
                loAdapter.SelectCommand.Parameters.Add(new OracleParameter("pScripcode", tcScripcode));
                loldclasslibrary.moDataadapter = loAdapter;
                loldclasslibrary.moDataadapter.Fill(lodt);

                // An empty result logs the full SQL and closes the connection before returning
                // null, so callers receive null rather than a file path.
                if (lodt.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "No Valid Row Found...ScripCode - " + tcScripcode;
                    loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, "", loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcsql);
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open) loldclasslibrary.gcConn.Close();
                    return null;
                }

                lodt.TableName = "dsdelpen";

                // A new GUID name, with no extension, is used for each call, so repeated runs
                // never overwrite each other's files.
                lcXMLFileName = bllBase.getDownloadPath() + @"\" + System.Guid.NewGuid().ToString();

                // Writing the schema lets a later ReadXml rebuild the columns and their types
                // without a predefined table.
                lodt.WriteXml(lcXMLFileName, XmlWriteMode.WriteSchema);



            }
            catch (Exception led)
            {
                // The original exception is logged with its stack trace and SQL, and then only its
                // message is rethrown in a new exception.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, led.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcsql);
                 throw new Exception(led.Message);
            }
            return lcXMLFileName;
        }

        /// <summary>
        /// Cancels corporate-encashment rows listed in an XML file. It reads encoid, SCRIPCODE,
        /// CORPORATEACTIONTYPE and EXECUTEDATE from each row and runs one array-bound UPDATE inside
        /// a transaction. It returns "SUCCESS", or returns null with the reason in
        /// _ldclass.gcErrormessage. Preconditions are checked in order: open connection, no 32-bit
        /// process on a 64-bit OS, non-empty path, existing file. After the first check fails, each
        /// later failure closes the connection.
        /// </summary>
        public string UpdateCorporateactionstatus(string tcXmlFile)
        {
            string sqlCommand = string.Empty;
            OracleCommand llcmd = _ldclass.gcConn.CreateCommand();
            OracleTransaction tr = null;
            try
            {
                if (!(_ldclass.gcConn.State == ConnectionState.Open))
                {
                    _ldclass.gcErrormessage = "Invalid Connection,Please reconnect.";
                    return null;
                }

                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    _ldclass.gcErrormessage = "Ole Db .Net Framework Data Provider For Oracle (System.Data.OleDb) does not work on 64-bit Operating Systems.Application will need to be built in 'Any CPU' or 'x86' mode on a 64-bit Operating System, OR Change the AppPool Properity [Enable 32-bit Applications] to True";
                    if (_ldclass.gcConn.State == ConnectionState.Open) _ldclass.gcConn.Close();
                    return null;
                }
                if (string.IsNullOrEmpty(tcXmlFile))
                {
                    _ldclass.gcErrormessage = "No access to File location.";
                    if (_ldclass.gcConn.State == ConnectionState.Open) _ldclass.gcConn.Close();
                    return null;
                }

                if (!System.IO.File.Exists(tcXmlFile))
                {
                    _ldclass.gcErrormessage = "File does not exists '" + tcXmlFile.Trim() + "'";
                    if (_ldclass.gcConn.State == ConnectionState.Open) _ldclass.gcConn.Close();
                    return null;
                }

                DataTable _ldt = new DataTable();
                XmlReadMode _lreadmode = _ldt.ReadXml(tcXmlFile);

                List<int> _lilngencoid = new List<int>();
                List<string> _liscripcode = new List<string>();
                List<string> _lillngChoice = new List<string>();
                List<string> _liexecutedate = new List<string>();

                // The transaction starts only after all checks pass, so an early return leaves
                // nothing to roll back.
                tr = _ldclass.gcConn.BeginTransaction();
                llcmd.Connection = _ldclass.gcConn;
                llcmd.Transaction = tr;

               
                // The four lists are filled together, so they always have the same length and
                // position i in each refers to the same XML row.
                for (int _i = 0; _i < _ldt.Rows.Count; _i++)
                {
                    _lilngencoid.Add(Convert.ToInt32(_ldt.Rows[_i]["encoid"]));
                    _liscripcode.Add(Convert.ToString(_ldt.Rows[_i]["SCRIPCODE"]));
                    _lillngChoice.Add(Convert.ToString(_ldt.Rows[_i]["CORPORATEACTIONTYPE"]));
                    // The execute date is formatted dd-MM-yyyy to match to_date(:3, 'dd-MM-yyyy')
                    // in the update.
                    _liexecutedate.Add(Convert.ToDateTime(_ldt.Rows[_i]["EXECUTEDATE"]).ToString("dd-MM-yyyy"));
                }

                sqlCommand = "UPDATE CORPORATE_ENCASHMENT SET status = 'CANCELLED', modifydate = SYSDATE WHERE firmnumber = " + _ldclass.gcFirmnumber + " ";
                // courtesydate is compared with the row's execute date and choice with its
                // corporate action type. Only rows of the current firm are touched.
                sqlCommand = sqlCommand + "and encoid = :1 and scripcode = :2 and courtesydate = to_date(:3, 'dd-MM-yyyy') and choice = :4";
                llcmd.Parameters.Clear();

                OracleParameter oPencoid = new OracleParameter(":1", OracleDbType.Int32);
                OracleParameter oPscripcode = new OracleParameter(":2", OracleDbType.Char);
                OracleParameter oPexecutedate = new OracleParameter(":3", OracleDbType.Char);
                OracleParameter oPchoice = new OracleParameter(":4", OracleDbType.Char);

                // Each parameter takes an array with one value per XML row. For example, three
                // rows give arrays of length 3.
                oPencoid.Value = _lilngencoid.ToArray();
                oPscripcode.Value = _liscripcode.ToArray();
                oPexecutedate.Value = _liexecutedate.ToArray();
                oPchoice.Value = _lillngChoice.ToArray();

                llcmd.CommandType = CommandType.Text;

                llcmd.CommandText = sqlCommand;
                // ArrayBindCount equals the row count, so the single ExecuteNonQuery runs the
                // update once per row. With 3 rows, the statement runs 3 times in one round trip,
                // and _lnsaved is the total number of rows updated.
                llcmd.ArrayBindCount = Convert.ToInt32(_liscripcode.Count);
                llcmd.BindByName = true;
                llcmd.Parameters.Add(oPencoid);
                llcmd.Parameters.Add(oPscripcode);
                llcmd.Parameters.Add(oPexecutedate);
                llcmd.Parameters.Add(oPchoice);
                int _lnsaved = llcmd.ExecuteNonQuery();

                // Committing once means either every row's update is kept or, after an exception,
                // the rollback below discards them all.
                tr.Commit();

                return "SUCCESS";

            }
            catch (Exception ex)
            {
                int _lnlineno = 0;
                if (tr != null) tr.Rollback();
                // Takes the text after the first ":line " marker in the stack trace as the line
                // number. It stays 0 when no such marker exists.
                if (Regex.IsMatch(ex.StackTrace, @":line \d+"))
                {
                    if (Regex.Match(ex.StackTrace, @":line \d+").Index > 0)
                    {
                        _lnlineno = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line", 0) + 6));
                    }
                }

                // The error message keeps the exception text, method name and parsed line number,
                // and the method returns null instead of throwing.
                _ldclass.gcErrormessage = "Exception in " + ex.Message + Environment.NewLine + "Method name - " + MethodBase.GetCurrentMethod().Name + ", Line No. - " + _lnlineno.ToString();

                _ldclass.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, _ldclass.gcErrormessage, _ldclass.gcFirmnumber, _ldclass.gcUserid, "");
                if (_ldclass.gcConn.State == ConnectionState.Open) _ldclass.gcConn.Close();
                return null;
            }
            finally
            {
                // On every exit the adapter and connection are disposed and set to null on
                // _ldclass, so _ldclass needs a new connection before its next database use.
                _ldclass.moDataadapter.Dispose();
                _ldclass.moDataadapter = null;
                _ldclass.gcConn.Dispose();
                _ldclass.gcConn = null;
            }
        }

        /// <summary>
        /// Runs the allocations for every centrally dematerialised corporate action of the firm up
        /// to tdUptodt, taken from buyback and listed-company actions ordered by execute date.
        /// BONUS rows are merged into "dsdelpen", SPLIT rows into "dtExchsettsegdetails" and LB
        /// rows into "beneciallocation", and the action list itself becomes "table". The four
        /// tables are returned in that order. Other action types are skipped.
        /// </summary>
        public DataSet getCombinecorpoaction(DateTime tdTrandate, string tcExchange, string tcBooktypecode, int tnSettlement, DateTime tdUptodt, int tnIncludeT1os)
        {
            string lcsql = string.Empty;
            DataTable ldtCompanylist = new DataTable();
            DataTable dtBonusallocation = new DataTable();
            DataTable ldtGetBonusAllocation = new DataTable();
            DataTable ldtgetPoaDivAllocation = new DataTable();
            DataTable dtExchsettsegdetails = new DataTable();
            DataTable dtExchsettsegment = new DataTable();
            DataTable dtgetScripdemerger = new DataTable();
            DataTable dtbeneciallocation = new DataTable();
            DataSet dsCombinecorpoaction = new DataSet();
            DbCommand lcsqlcommand = null;
            // Angle selection is fixed at 1 for every allocation in the run.
            int tnAngleselection = 1;
            try
            {
                lcsql = "select * from (select scripcode,corporateactiontype,centraldemat,poademat PoaStock,securitytype Securityocde,Scriptype Scriptypecde,";
                lcsql += " Listedcode code,prodcode,nbfcproddesc,prodratevalidtill,ExecuteDate,effrecdtcond,effrecdatecond, symbol ,Caneodmarkingalwd,Cancontramarkingalwd,";
                lcsql += " Sectype, TenderOption, Tender_Per_Current, Tender_Per_Date, SchemeCode, schematype, fromratio, toratio, dividendperunit, effectdate, firmnumber";
                lcsql += " from buyback_corporateaction";
                lcsql += " union all";
                lcsql += " select scripcode,corporateactiontype,centraldemat,poademat PoaStock,securitytype Securityocde,Scriptype Scriptypecde,";
                lcsql += " Listedcode code,prodcode,nbfcproddesc,prodratevalidtill,ExecuteDate,effrecdtcond,effrecdatecond, symbol ,Caneodmarkingalwd,Cancontramarkingalwd,";
                lcsql += " Sectype, TenderOption, Tender_Per_Current, Tender_Per_Date, SchemeCode, schematype, fromratio, toratio, dividendperunit, effectdate, firmnumber from listedcompany_corporateaction)";
                // Effect dates after tdUptodt are excluded. The date is inlined as dd-MM-yyyy.
                lcsql = lcsql + " where trunc(effectdate) <= to_date('" + tdUptodt.ToString("dd-MM-yyyy") + "','dd-MM-yyyy') ";
                lcsql += " and Nvl(CentralDemat,'N') = 'Y'";
                lcsql = lcsql + " and firmnumber = " + _ldclass.gcFirmnumber + " ";
                lcsql += "order by executedate";
                lcsqlcommand = _database.GetSqlStringCommand(lcsql);
                DBHelper.AddCursor(ref lcsqlcommand, "o_cursor");
                ldtCompanylist = _database.ExecuteDataSet(lcsqlcommand).Tables[0];
                // Merging into the empty table copies both the columns and the rows of the action
                // list.
                dtExchsettsegment.Merge(ldtCompanylist);
                dtExchsettsegment.AcceptChanges();

                ErrorLog("lcsql" + lcsql, "");
                if (ldtCompanylist != null)
                {
                    if (ldtCompanylist.Rows.Count > 0)
                    {
                        for (int i = 0; i <= ldtCompanylist.Rows.Count - 1; i++)
                        {
                            ErrorLog("CORPORATEACTIONTYPE " + ldtCompanylist.Rows[i]["CORPORATEACTIONTYPE"]?.ToString(), "");
                            if (Convert.ToString(ldtCompanylist.Rows[i]["CORPORATEACTIONTYPE"]) == "BONUS")
                            {
                                ldtGetBonusAllocation = new DataTable();
                                try
                                {
                                    ErrorLog("BONUS", "");
                                    // The connection on _ldclass is initialised again before each
                                    // allocation. The returned error text is not checked.
                                    string lcerrmsggenericfunc = DBConnection.Initconnection(CurrUserObj, _ldclass);
                                    // Calls the bonus overload with "BENEFITS", both POA flags
                                    // true, execute date as start and end, combine option "C" and
                                    // rights off. The ratios come from FROMRATIO and TORATIO.
                                    ldtGetBonusAllocation = GetBonusallocation(tcExchange, tcBooktypecode, tnSettlement, Convert.ToString(ldtCompanylist.Rows[i]["SCRIPCODE"]), Convert.ToInt32(ldtCompanylist.Rows[i]["FROMRATIO"]), Convert.ToInt32(ldtCompanylist.Rows[i]["TORATIO"]), tdUptodt, "", 0, "BENEFITS", false, true, 0, Convert.ToDateTime(ldtCompanylist.Rows[i]["EXECUTEDATE"]), Convert.ToDateTime(ldtCompanylist.Rows[i]["EXECUTEDATE"]), true, tnAngleselection, false, false, "", "C", tnIncludeT1os);
                                    dtBonusallocation.Merge(ldtGetBonusAllocation);
                                    // AcceptChanges after each merge marks the merged rows
                                    // unchanged, so the returned tables carry no pending row
                                    // state.
                                    dtBonusallocation.AcceptChanges();
                                }
                                catch (Exception ex)
                                {

                                }
                            }
                            else if (Convert.ToString(ldtCompanylist.Rows[i]["CORPORATEACTIONTYPE"]) == "SPLIT")
                            {
                                dtgetScripdemerger = new DataTable();
                                try
                                {
                                    ErrorLog("Split", "");
                                    string lcerrmsggenericfunc = DBConnection.Initconnection(CurrUserObj, _ldclass);
                                    // With option "Splitshares" and both POA flags true, this
                                    // takes the profit-and-loss path of GetBonusallocation, which
                                    // also rewrites Splitshares.xml each time.
                                    dtgetScripdemerger = GetBonusallocation(tcExchange, tcBooktypecode, tnSettlement, Convert.ToString(ldtCompanylist.Rows[i]["SCRIPCODE"]), Convert.ToInt32(ldtCompanylist.Rows[i]["FROMRATIO"]), Convert.ToInt32(ldtCompanylist.Rows[i]["TORATIO"]), tdUptodt, "", 0, "Splitshares", false, true, 0, Convert.ToDateTime(ldtCompanylist.Rows[i]["EXECUTEDATE"]), Convert.ToDateTime(ldtCompanylist.Rows[i]["EXECUTEDATE"]), true, tnAngleselection, false, false, "", "C", tnIncludeT1os);
                                    dtExchsettsegdetails.Merge(dtgetScripdemerger);
                                    dtExchsettsegdetails.AcceptChanges();
                                }
                                catch (Exception ex)
                                {

                                }
                            }
                            else if (Convert.ToString(ldtCompanylist.Rows[i]["CORPORATEACTIONTYPE"]) == "LB")
                            {
                                ldtgetPoaDivAllocation = new DataTable();
                                try
                                {
                                    string lcerrmsggenericfunc = DBConnection.Initconnection(CurrUserObj, _ldclass);
                                    // A new dalBeneficiarydivallocation is created for each LB
                                    // row. DIVIDENDPERUNIT goes through Convert.ToInt32, which
                                    // rounds half to even, so 2.5 becomes 2 and 3.7 becomes 4.
                                    ldtgetPoaDivAllocation = new dalBeneficiarydivallocation(CurrUserObj).getPoaDivAllocation(Convert.ToString(ldtCompanylist.Rows[i]["SCRIPCODE"]), tdUptodt, Convert.ToInt32(ldtCompanylist.Rows[i]["DIVIDENDPERUNIT"]), tdUptodt, false);
                                    dtbeneciallocation.Merge(ldtgetPoaDivAllocation);
                                    dtbeneciallocation.AcceptChanges();
                                }
                                catch (Exception ex)
                                {

                                }
                            }
                        }
                    }
                }
                // Table names are set after the loop, so a table with no merged rows is still
                // added, empty and named.
                dtBonusallocation.TableName = "dsdelpen";
                dtbeneciallocation.TableName = "beneciallocation";
                dtExchsettsegdetails.TableName = "dtExchsettsegdetails";
                dtExchsettsegment.TableName = "table";
                dsCombinecorpoaction.Tables.Add(dtBonusallocation);
                dsCombinecorpoaction.Tables.Add(dtbeneciallocation);
                dsCombinecorpoaction.Tables.Add(dtExchsettsegdetails);
                dsCombinecorpoaction.Tables.Add(dtExchsettsegment);
            }
            finally
            {
                // Kill runs once at the end, after all per-row allocations, even if the initial
                // query throws.
                DBConnection.Kill(_ldclass);
            }
            return dsCombinecorpoaction;
        }
        /// <summary>
        /// Appends sPathName as one line to BonusallocationLog.txt in the download path, creating
        /// the file if it does not exist.
        /// </summary>
        private void ErrorLog(string sPathName, string cStringToLog = "")
        {
            string filename = "";
            filename = "BonusallocationLog.txt";

            string filepath = bllBase.getDownloadPath() + filename.ToString().Trim();
            // FileShare.ReadWrite lets other readers and writers keep the log open while this line
            // is appended.
            System.IO.FileStream objFilestream = new System.IO.FileStream(filepath, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
            System.IO.StreamWriter objStreamWriter = new System.IO.StreamWriter(objFilestream);
            try
            {
                objStreamWriter.WriteLine(sPathName);
                // Closing the writer also flushes and closes the underlying FileStream. The
                // Dispose in finally covers the case where WriteLine throws.
                objStreamWriter.Close();
            }
            finally
            {
                if (objStreamWriter != null) ((IDisposable)objStreamWriter).Dispose();
            }
        }

    }
}
