/*
 * Wraps each DematInsert database job in one method that packs its arguments into name/value pairs
 * and runs them through Ld_Procedure on the ldclasslibrary session passed in. It then unpacks the
 * DataSet that comes back. Every call takes the same path: Ld_Procedure runs first, then any named
 * outputs are read with Ld_Output and any second table with Ld_Table, all from that one DataSet.
 * Last, the method returns a copy of table 0, the first value from Ld_Firstvalue, or the whole
 * DataSet. None of these methods reads or writes a field, so they can be called in any order and
 * each result depends only on its arguments.
 */
using System;
using System.Data;
using Ldcommon;

namespace DematInsertion
{
    /// <summary>
    /// The DematInsert jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class DematInsert : IDisposable
    {
        /// <summary>
        /// Dispose releases nothing here and only asks the garbage collector to skip finalization.
        /// Wrapping an instance in a using block therefore leaves every session handed to the
        /// methods untouched.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sends 17 name/value pairs and returns a copy of result table 0, with the file name the
        /// procedure reports passed out through tcFiletoimport.
        /// </summary>
        public DataTable Arbdlconversion(int tnTime, string tcExchangecode, string tcBooktypecode,
            int tnSettlement, string tcGcServer, string tcValue, DateTime tdTransactiondate,
            string tcDownloadPath, string tcDesignFileName, string tcBooktype, string tcDepository,
            string tcExchangeOperation, out string tcFiletoimport, int tnDirectpayoutallocation,
            string tcNsdlbooktype, string tcCdslbooktype, ldclasslibrary loLdcommon,
            ldclasslibrary loLdcommon2, DateTime tdPayoutDate)
        {
            // The array after the procedure name lists the outputs to read back. tcFiletoimport is
            // also sent as a pair whose value is null, so no input value goes in for it, and its
            // value is taken from the result afterwards.
            DataSet loResult = loLdcommon.Ld_Procedure("Arbdlconversion", new string[] { "tcFiletoimport" },
                "tnTime", tnTime, "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tcGcServer", tcGcServer, "tcValue", tcValue,
                "tdTransactiondate", tdTransactiondate, "tcDownloadPath", tcDownloadPath,
                "tcDesignFileName", tcDesignFileName, "tcBooktype", tcBooktype, "tcDepository", tcDepository,
                "tcExchangeOperation", tcExchangeOperation, "tcFiletoimport", null,
                "tnDirectpayoutallocation", tnDirectpayoutallocation, "tcNsdlbooktype", tcNsdlbooktype,
                "tcCdslbooktype", tcCdslbooktype, "tdPayoutDate", tdPayoutDate);
            // Read from the same DataSet that Ld_Procedure returned, so it must come after that
            // call. C# also requires the out parameter to be set before the method can return.
            tcFiletoimport = ldclasslibrary.Ld_Output<string>(loResult, "tcFiletoimport");
            // Copy gives a table with the same columns and rows that belongs to no DataSet, so the
            // caller can add it to another DataSet; the table still inside loResult could not be
            // added there. If the result holds no table at all, Tables[0] throws.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Same shape as Arbdlconversion: 17 pairs go out, table 0 comes back as a copy, and the
        /// named output returns through tcFilename. Int arguments such as tnSelfAuction and
        /// tnAddDollar are sent exactly as given, so their meaning is settled by the procedure.
        /// </summary>
        public DataTable BseAuctionFileconversion(int tnMarketlotfile, string tcExchangecode,
            string tcBooktypecode, int tnSettlement, ldclasslibrary loLdcommon, string tcValue,
            DateTime tdTransactiondate, string tcLocationPath, string tcValue2, string tcBooktype,
            string tcExchangeOperation, ldclasslibrary loLdcommon2, int tnCreditcloseout, int tnSelfAuction,
            int tnAutobreakup, int tnChargeServicetax, int tnAspermarkup, out string tcFilename,
            int tnAddDollar)
        {
            // tcFilename is named in the output array and sent with null. Each other value travels
            // beside its own name string, so moving a parameter in the method signature does not
            // change the pair it is sent in.
            DataSet loResult = loLdcommon.Ld_Procedure("BseAuctionFileconversion",
                new string[] { "tcFilename" }, "tnMarketlotfile", tnMarketlotfile,
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tcValue", tcValue, "tdTransactiondate", tdTransactiondate,
                "tcLocationPath", tcLocationPath, "tcValue2", tcValue2, "tcBooktype", tcBooktype,
                "tcExchangeOperation", tcExchangeOperation, "tnCreditcloseout", tnCreditcloseout,
                "tnSelfAuction", tnSelfAuction, "tnAutobreakup", tnAutobreakup,
                "tnChargeServicetax", tnChargeServicetax, "tnAspermarkup", tnAspermarkup, "tcFilename", null,
                "tnAddDollar", tnAddDollar);
            // Set only after the call has returned its DataSet, which is where the output is held.
            tcFilename = ldclasslibrary.Ld_Output<string>(loResult, "tcFilename");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends 20 pairs, among them the doubles tnPenaltyamount and tnSttcharges. It is the only
        /// method here with both an extra table and a named output: the second result table goes
        /// out through loDataTablee, the file name through tcFilename, and a copy of table 0 is the
        /// return value.
        /// </summary>
        public DataTable NseAuctionFileconversion(int tnColor, string tcExchangecode, string tcBooktypecode,
            int tnSettlement, ldclasslibrary loLdcommon, string tcAuctionfile, string tcReportfile,
            DateTime tdTransactiondate, string tcBackupDir, string tcValue, string tcBooktype,
            string tcExchangeOperation, ldclasslibrary loLdcommon2, int tnCreditcloseout,
            double tnPenaltyamount, int tnCsvfile, int tnFtpfileselection, double tnSttcharges,
            out DataTable loDataTablee, out string tcFilename, int tnAddDollar, string tcFobgfile,
            int tnCommonfileformat)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("NseAuctionFileconversion",
                new string[] { "tcFilename" }, "tnColor", tnColor, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement,
                "tcAuctionfile", tcAuctionfile, "tcReportfile", tcReportfile,
                "tdTransactiondate", tdTransactiondate, "tcBackupDir", tcBackupDir, "tcValue", tcValue,
                "tcBooktype", tcBooktype, "tcExchangeOperation", tcExchangeOperation,
                "tnCreditcloseout", tnCreditcloseout, "tnPenaltyamount", tnPenaltyamount,
                "tnCsvfile", tnCsvfile, "tnFtpfileselection", tnFtpfileselection,
                "tnSttcharges", tnSttcharges, "tcFilename", null, "tnAddDollar", tnAddDollar,
                "tcFobgfile", tcFobgfile, "tnCommonfileformat", tnCommonfileformat);
            // Index 1 picks the second table of the result, kept apart from table 0, which the
            // method returns.
            loDataTablee = ldclasslibrary.Ld_Table(loResult, 1);
            // The file name comes from the named outputs of the same result, not from either
            // table.
            tcFilename = ldclasslibrary.Ld_Output<string>(loResult, "tcFilename");
            // Returned as a copy so it does not stay tied to loResult.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends 15 pairs; unlike Arbdlconversion it sends no depository or NSDL/CDSL book types,
        /// but adds tnCreditcloseout, tnIgnoreStt and tnCommonfileformat. The produced file name
        /// returns through tcFiletoimport.
        /// </summary>
        public DataTable NseSquareoffconversion(int tnTime, string tcExchangecode, string tcBooktypecode,
            int tnSettlement, string tcGcServer, string tcValue, DateTime tdTransactiondate,
            string tcDownloadPath, string tcDesignFileName, string tcBooktype, string tcExchangeOperation,
            ldclasslibrary loLdcommon, int tnCreditcloseout, out string tcFiletoimport, int tnIgnoreStt,
            int tnCommonfileformat)
        {
            // tcFiletoimport is sent as null and named in the output array, following the same
            // pattern as the other file-producing calls.
            DataSet loResult = loLdcommon.Ld_Procedure("NseSquareoffconversion",
                new string[] { "tcFiletoimport" }, "tnTime", tnTime, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tcGcServer", tcGcServer,
                "tcValue", tcValue, "tdTransactiondate", tdTransactiondate, "tcDownloadPath", tcDownloadPath,
                "tcDesignFileName", tcDesignFileName, "tcBooktype", tcBooktype,
                "tcExchangeOperation", tcExchangeOperation, "tnCreditcloseout", tnCreditcloseout,
                "tcFiletoimport", null, "tnIgnoreStt", tnIgnoreStt, "tnCommonfileformat", tnCommonfileformat);
            // Read after the call from the returned DataSet, before the table is copied.
            tcFiletoimport = ldclasslibrary.Ld_Output<string>(loResult, "tcFiletoimport");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends 12 pairs with an empty output array, so the only thing handed back is a copy of
        /// table 0.
        /// </summary>
        public DataTable OddLotconversion(int tnValue, string tcExchangecode, string tcBooktypecode,
            int tnSettlement, ldclasslibrary loLdcommon, string tcOddlotfile, DateTime tdStartdate,
            DateTime tdEnddate, string tcFilepath, string tcValue, string tcBooktype, string tcCdslbook,
            ldclasslibrary loLdcommon2, ldclasslibrary loLdcommon3, string tcExchangeOperation)
        {
            // new string[0] tells Ld_Procedure there is no named output to read, so no pair here
            // is sent as null.
            DataSet loResult = loLdcommon.Ld_Procedure("OddLotconversion", new string[0], "tnValue", tnValue,
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tcOddlotfile", tcOddlotfile, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tcFilepath", tcFilepath, "tcValue", tcValue,
                "tcBooktype", tcBooktype, "tcCdslbook", tcCdslbook, "tcExchangeOperation", tcExchangeOperation);
            // The caller gets a standalone copy of the first result table.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The largest call here: 36 pairs, one for every argument except the two ldclasslibrary
        /// sessions. tnCommonFileformat is optional, so a caller that leaves it out sends 0.
        /// </summary>
        public DataSet Payinupload(int tnDatasessionid, string tcCashsettlementfilter,
            string tcPhysicalsettlementfilter, string tcDematsettlementfilter,
            string tcPayinpayoutsettlementfilter, string tcExCashsettlementfilter, string tcSource,
            ldclasslibrary loLdcommon, string tcDematdetails, string tcFilename, string tcFileDirectory,
            ldclasslibrary loLdcommon2, string tcExchangecode, string tcBooktypecode, int tnSettlement,
            string tcDepository, DateTime tdLedgerupto, DateTime tdTransactiondate,
            DateTime tdTransactionplus2date, DateTime tdBuyindate, string tcPayoutallocation,
            string tcNodeliverysettlementfilter, int tnTilldateholding, DateTime tdHoldingupto,
            int tnNextsalesdeliveryfirst, int tnGrossPayin, int tnSettlementtype,
            string tcIgnorePayinpayoutsettlementfilter, int tnDp57enabled, int tnMultidp,
            string tcOddlotBooktypecode, int tnOddlotSettlement, int tnAdjustPledgeqty, DateTime tdPledgedate,
            string tcMainFilename, string tcValue, string tcXmlFilter, int tnCommonFileformat = 0)
        {
            // Every argument goes in as input and the output array is empty, so nothing is read
            // back through Ld_Output.
            DataSet loResult = loLdcommon.Ld_Procedure("Payinupload", new string[0],
                "tnDatasessionid", tnDatasessionid, "tcCashsettlementfilter", tcCashsettlementfilter,
                "tcPhysicalsettlementfilter", tcPhysicalsettlementfilter,
                "tcDematsettlementfilter", tcDematsettlementfilter,
                "tcPayinpayoutsettlementfilter", tcPayinpayoutsettlementfilter,
                "tcExCashsettlementfilter", tcExCashsettlementfilter, "tcSource", tcSource,
                "tcDematdetails", tcDematdetails, "tcFilename", tcFilename,
                "tcFileDirectory", tcFileDirectory, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tcDepository", tcDepository,
                "tdLedgerupto", tdLedgerupto, "tdTransactiondate", tdTransactiondate,
                "tdTransactionplus2date", tdTransactionplus2date, "tdBuyindate", tdBuyindate,
                "tcPayoutallocation", tcPayoutallocation,
                "tcNodeliverysettlementfilter", tcNodeliverysettlementfilter,
                "tnTilldateholding", tnTilldateholding, "tdHoldingupto", tdHoldingupto,
                "tnNextsalesdeliveryfirst", tnNextsalesdeliveryfirst, "tnGrossPayin", tnGrossPayin,
                "tnSettlementtype", tnSettlementtype,
                "tcIgnorePayinpayoutsettlementfilter", tcIgnorePayinpayoutsettlementfilter,
                "tnDp57enabled", tnDp57enabled, "tnMultidp", tnMultidp,
                "tcOddlotBooktypecode", tcOddlotBooktypecode, "tnOddlotSettlement", tnOddlotSettlement,
                "tnAdjustPledgeqty", tnAdjustPledgeqty, "tdPledgedate", tdPledgedate,
                "tcMainFilename", tcMainFilename, "tcValue", tcValue, "tcXmlFilter", tcXmlFilter,
                "tnCommonFileformat", tnCommonFileformat);
            // The whole DataSet is returned uncopied, so the caller gets every table the procedure
            // produced and owns loResult from here on.
            return loResult;
        }

        /// <summary>
        /// Follows Payinupload with a shorter list of 25 pairs. It leaves out the holding, pledge,
        /// odd-lot, DP57, multi-DP, gross pay-in, ignore-filter and XML-filter values.
        /// tnCommonFileformat again defaults to 0 when omitted.
        /// </summary>
        public DataSet Payoutupload(int tnDatasessionid, string tcCashsettlementfilter,
            string tcPhysicalsettlementfilter, string tcDematsettlementfilter,
            string tcPayinpayoutsettlementfilter, string tcExCashsettlementfilter, string tcSource,
            ldclasslibrary loLdcommon, string tcDematdetails, string tcFilename, string tcFileDirectory,
            ldclasslibrary loLdcommon2, string tcExchangecode, string tcBooktypecode, int tnSettlement,
            string tcDepository, DateTime tdLedgerupto, DateTime tdTransactiondate,
            DateTime tdTransactionplus2date, DateTime tdBuyindate, string tcPayoutallocation,
            string tcNodeliverysettlementfilter, int tnNextsalesdeliveryfirst, int tnSettlementtype,
            string tcMainFilename, string tcValue, int tnCommonFileformat = 0)
        {
            // Output array empty; all 25 pairs are inputs.
            DataSet loResult = loLdcommon.Ld_Procedure("Payoutupload", new string[0],
                "tnDatasessionid", tnDatasessionid, "tcCashsettlementfilter", tcCashsettlementfilter,
                "tcPhysicalsettlementfilter", tcPhysicalsettlementfilter,
                "tcDematsettlementfilter", tcDematsettlementfilter,
                "tcPayinpayoutsettlementfilter", tcPayinpayoutsettlementfilter,
                "tcExCashsettlementfilter", tcExCashsettlementfilter, "tcSource", tcSource,
                "tcDematdetails", tcDematdetails, "tcFilename", tcFilename,
                "tcFileDirectory", tcFileDirectory, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tcDepository", tcDepository,
                "tdLedgerupto", tdLedgerupto, "tdTransactiondate", tdTransactiondate,
                "tdTransactionplus2date", tdTransactionplus2date, "tdBuyindate", tdBuyindate,
                "tcPayoutallocation", tcPayoutallocation,
                "tcNodeliverysettlementfilter", tcNodeliverysettlementfilter,
                "tnNextsalesdeliveryfirst", tnNextsalesdeliveryfirst, "tnSettlementtype", tnSettlementtype,
                "tcMainFilename", tcMainFilename, "tcValue", tcValue, "tnCommonFileformat", tnCommonFileformat);
            // Returned whole, not copied, like the result of Payinupload.
            return loResult;
        }

        /// <summary>
        /// Matches Arbdlconversion plus one more pair, tnCommonFormat, for 18 pairs. It writes the
        /// pair name tdPayoutdate where Arbdlconversion writes tdPayoutDate, and each method sends
        /// its own spelling.
        /// </summary>
        public DataTable Rcbdlconversion(int tnTime, string tcExchangecode, string tcBooktypecode,
            int tnSettlement, string tcGcServer, string tcValue, DateTime tdTransactiondate,
            string tcDownloadPath, string tcDesignFileName, string tcBooktype, string tcDepository,
            string tcExchangeOperation, out string tcFiletoimport, int tnDirectpayoutallocation,
            string tcNsdlbooktype, string tcCdslbooktype, ldclasslibrary loLdcommon,
            ldclasslibrary loLdcommon2, DateTime tdPayoutdate, int tnCommonFormat)
        {
            // tcFiletoimport is named as the one output and sent with null.
            DataSet loResult = loLdcommon.Ld_Procedure("Rcbdlconversion", new string[] { "tcFiletoimport" },
                "tnTime", tnTime, "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tcGcServer", tcGcServer, "tcValue", tcValue,
                "tdTransactiondate", tdTransactiondate, "tcDownloadPath", tcDownloadPath,
                "tcDesignFileName", tcDesignFileName, "tcBooktype", tcBooktype, "tcDepository", tcDepository,
                "tcExchangeOperation", tcExchangeOperation, "tcFiletoimport", null,
                "tnDirectpayoutallocation", tnDirectpayoutallocation, "tcNsdlbooktype", tcNsdlbooktype,
                "tcCdslbooktype", tcCdslbooktype, "tdPayoutdate", tdPayoutdate,
                "tnCommonFormat", tnCommonFormat);
            // Taken from the same result after the call returns.
            tcFiletoimport = ldclasslibrary.Ld_Output<string>(loResult, "tcFiletoimport");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends 7 pairs. It returns a string from Ld_Firstvalue rather than a table, and hands out
        /// the export file name through tcExportOddlotFile.
        /// </summary>
        public string SaveOddlotconversion(ldclasslibrary loLdcommon, string tcOddlotfile,
            string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcFilepath,
            ldclasslibrary loLdcommon2, out string tcExportOddlotFile, DateTime tdTransactiondate)
        {
            // tcExportOddlotFile is named as the only output and sent with null among the pairs.
            DataSet loResult = loLdcommon.Ld_Procedure("SaveOddlotconversion",
                new string[] { "tcExportOddlotFile" }, "tcOddlotfile", tcOddlotfile,
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tcFilepath", tcFilepath, "tcExportOddlotFile", null,
                "tdTransactiondate", tdTransactiondate);
            // Assigned before the return, since C# needs every out parameter set on each path that
            // returns.
            tcExportOddlotFile = ldclasslibrary.Ld_Output<string>(loResult, "tcExportOddlotFile");
            // Ld_Firstvalue takes the string answer from the same DataSet the output was read
            // from.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Sends 14 pairs with no named output, including the double tnValue and the int tnValue2,
        /// and answers with the first value of the result.
        /// </summary>
        public string Savephysicalshareinout(ldclasslibrary loLdcommon, string tcXmlfile, string tcEXCHCODE,
            string tcGROUPCODE, string tcVALLAN, DateTime tdDate, string tcCode, string tcSecondCode,
            string tcThirdCode, string tcValue, string tcValue2, double tnValue, int tnValue2,
            string tcTransType, string tcValue3)
        {
            // The pair names keep their upper-case forms, such as tcEXCHCODE and tcVALLAN, exactly
            // as written.
            DataSet loResult = loLdcommon.Ld_Procedure("Savephysicalshareinout", new string[0],
                "tcXmlfile", tcXmlfile, "tcEXCHCODE", tcEXCHCODE, "tcGROUPCODE", tcGROUPCODE,
                "tcVALLAN", tcVALLAN, "tdDate", tdDate, "tcCode", tcCode, "tcSecondCode", tcSecondCode,
                "tcThirdCode", tcThirdCode, "tcValue", tcValue, "tcValue2", tcValue2, "tnValue", tnValue,
                "tnValue2", tnValue2, "tcTransType", tcTransType, "tcValue3", tcValue3);
            // The string answer comes from Ld_Firstvalue on the returned DataSet.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Sends 9 pairs with no named output and returns the first value as a string.
        /// </summary>
        public string bentocliinsert(string tcExchcode, string tcBooktypecode, ldclasslibrary loLdcommon,
            string tcFilepath, string tcXmlFile, string tcBenID, string tcBendpcode, int tnBenproductcode,
            int tnTRETVAL, string tcTranscode, ldclasslibrary loLdcommon2)
        {
            // Empty output array, so every pair is an input.
            DataSet loResult = loLdcommon.Ld_Procedure("bentocliinsert", new string[0],
                "tcExchcode", tcExchcode, "tcBooktypecode", tcBooktypecode, "tcFilepath", tcFilepath,
                "tcXmlFile", tcXmlFile, "tcBenID", tcBenID, "tcBendpcode", tcBendpcode,
                "tnBenproductcode", tnBenproductcode, "tnTRETVAL", tnTRETVAL, "tcTranscode", tcTranscode);
            // The only result kept is the first value, read by Ld_Firstvalue.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// The smallest call here: 3 pairs, one of them the output tcTcdpc9file sent as null. It
        /// returns both that output and the first value.
        /// </summary>
        public string dpc9FileCreation(ldclasslibrary loLdcommon, string tcFilepath, string tcTcxmlfilename,
            out string tcTcdpc9file)
        {
            // tcTcdpc9file appears both in the output array and as a null pair, so it comes back
            // after the call.
            DataSet loResult = loLdcommon.Ld_Procedure("dpc9FileCreation", new string[] { "tcTcdpc9file" },
                "tcFilepath", tcFilepath, "tcTcxmlfilename", tcTcxmlfilename, "tcTcdpc9file", null);
            // Must be read from loResult after Ld_Procedure, and set before the return below.
            tcTcdpc9file = ldclasslibrary.Ld_Output<string>(loResult, "tcTcdpc9file");
            // The returned string and the out value come from the same result.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Sends 11 pairs, the same list as OddLotconversion except tcExchangeOperation. There are
        /// no named outputs, and a copy of table 0 is returned.
        /// </summary>
        public DataTable dpc9conversion(int tnValue, string tcExchangecode, string tcBooktypecode,
            int tnSettlement, ldclasslibrary loLdcommon, string tcDp9file, DateTime tdStartdate,
            DateTime tdEnddate, string tcDestpath, string tcValue, string tcBooktype, string tcCdslbook,
            ldclasslibrary loLdcommon2, ldclasslibrary loLdcommon3)
        {
            // Empty output array; tcDp9file and tcDestpath go in as plain inputs.
            DataSet loResult = loLdcommon.Ld_Procedure("dpc9conversion", new string[0], "tnValue", tnValue,
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tcDp9file", tcDp9file, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tcDestpath", tcDestpath, "tcValue", tcValue,
                "tcBooktype", tcBooktype, "tcCdslbook", tcCdslbook);
            // The caller gets a copy independent of loResult.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends 4 pairs and returns a copy of the first result table.
        /// </summary>
        public DataTable getClientlisttable(int tnMultidptype, int tnValue, string tcValue,
            ldclasslibrary loLdcommon, string tcMainfilter)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getClientlisttable", new string[0],
                "tnMultidptype", tnMultidptype, "tnValue", tnValue, "tcValue", tcValue,
                "tcMainfilter", tcMainfilter);
            // Copied so the caller can place the table in its own DataSet.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends 6 pairs and returns a copy of the first result table. It has no named outputs.
        /// </summary>
        public DataTable getClientmasterdetails(string tcExchangecode, string tcClientcode, int tnProductcode,
            ldclasslibrary loLdcommon, string tcDepository, DateTime tdLedgerupto, string tcInternalcode)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getClientmasterdetails", new string[0],
                "tcExchangecode", tcExchangecode, "tcClientcode", tcClientcode,
                "tnProductcode", tnProductcode, "tcDepository", tcDepository, "tdLedgerupto", tdLedgerupto,
                "tcInternalcode", tcInternalcode);
            // If the procedure returns no table, Tables[0] throws rather than returning an empty
            // table.
            return loResult.Tables[0].Copy();
        }

        /// <summary>The notional pool-to-pool conversion, its files in the common file format when tnCommonFileformat is 1.</summary>
        public DataTable Notionalpooltopoolconversion(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement,
            ldclasslibrary loLdcommon, string tcRcbdlfile, DateTime tdTransactiondate, string tcFilepath, string tcBackend, string tcBooktype,
            string tcDepository, string tcExchangeOperation, out string tcFiletoimport, int tnDirectpayoutallocation, string tcNsdlbooktype,
            string tcCdslbooktype, ldclasslibrary loAldeRia, ldclasslibrary loLdmasters, DateTime tdExecutiondate, string tcSlipbookxmlfile, string tcFiletype,
            out DataTable tblNotpltopl, int tnCommonFileformat)
        {
            // Sends 19 pairs, with tcFiletoimport as the one named output sent as null.
            DataSet loResult = loLdcommon.Ld_Procedure("Notionalpooltopoolconversion", new string[] { "tcFiletoimport" }, "tnDatasessionid", tnDatasessionid,
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tcRcbdlfile", tcRcbdlfile,
                "tdTransactiondate", tdTransactiondate, "tcFilepath", tcFilepath, "tcBackend", tcBackend, "tcBooktype", tcBooktype, "tcDepository", tcDepository,
                "tcExchangeOperation", tcExchangeOperation, "tcFiletoimport", null, "tnDirectpayoutallocation", tnDirectpayoutallocation,
                "tcNsdlbooktype", tcNsdlbooktype, "tcCdslbooktype", tcCdslbooktype, "tdExecutiondate", tdExecutiondate, "tcSlipbookxmlfile", tcSlipbookxmlfile,
                "tcFiletype", tcFiletype, "tnCommonFileformat", tnCommonFileformat);
            // The file name is read from the named outputs of the result.
            tcFiletoimport = ldclasslibrary.Ld_Output<string>(loResult, "tcFiletoimport");
            // The second result table goes out through tblNotpltopl, separate from the table 0
            // copy returned below.
            tblNotpltopl = ldclasslibrary.Ld_Table(loResult, 1);
            // Table 0 is copied so it stands apart from loResult.
            return loResult.Tables[0].Copy();
        }

        /// <summary>The notional demat export, its files in the common file format when tnCommonFileformat is 1.</summary>
        public string ExportDematNotional(ldclasslibrary loldclasslibrary, ldclasslibrary loAldeRia, string tcFilepath, string tcDpc9XmlFile,
            DateTime tdExecutiondate, int tnDirectexport, int tnTransnet, int tnSettlementPocket, string tcDepository, string tcOperation,
            string tcExchangecode, int tnSettlement, string tcGroupCode, string tcDpCode, out DataTable tblFilename, int tnCommonFileformat)
        {
            // Runs on its first session, loldclasslibrary, with 13 pairs and an empty output
            // array. From the same result it passes the second table out through tblFilename and
            // returns the first value as a string.
            DataSet loResult = loldclasslibrary.Ld_Procedure("ExportDematNotional", new string[0], "tcFilepath", tcFilepath, "tcDpc9XmlFile", tcDpc9XmlFile,
                "tdExecutiondate", tdExecutiondate, "tnDirectexport", tnDirectexport, "tnTransnet", tnTransnet, "tnSettlementPocket", tnSettlementPocket,
                "tcDepository", tcDepository, "tcOperation", tcOperation, "tcExchangecode", tcExchangecode, "tnSettlement", tnSettlement, "tcGroupCode", tcGroupCode,
                "tcDpCode", tcDpCode, "tnCommonFileformat", tnCommonFileformat);
            // Index 1 selects the second result table, which leaves the first value for the return
            // below.
            tblFilename = ldclasslibrary.Ld_Table(loResult, 1);
            // Ld_Firstvalue gives the string answer from the same DataSet.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }
    }
}
