/*
 * Wraps helper components to produce settlement reports and to create or save settlement and
 * transfer instructions, and also exports stored client documents to disk. Most methods follow one
 * path: log an option-history entry through dalLDClassLibrary, create the helper, pass it the
 * shared _objLdcommon, copy its gcErrormessage into this instance, throw if an error is present,
 * and kill _objLdcommon in finally. Because each call kills that shared object, calls carry no
 * open connection from one to the next. getImageSEBI works differently. It opens its own Oracle
 * connection, reads rows from dpf301, writes each blob to a file named through DocumentFileName,
 * and returns the written paths joined by commas.
 */
using DAL;
using System;
using System.Data;
using System.IO;
using System.Linq;
using Ldcommon;
using System.Web;
using Microsoft.Win32;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;

namespace DAL
{
    public partial class dalTransactionBook : DalDispose
    {
        #region Sebi Client Changes
        /// <summary>
        /// IsRaiseException decides what happens when the helper reports an error. When it is
        /// false, the error text is still copied into gcErrormessage, but the helper's table is
        /// returned anyway. A caller passing false must check gcErrormessage itself. Every other
        /// method in this file throws unconditionally on an error.
        /// </summary>
        public DataTable getSebiClientFinanceReport(DateTime tdStartdate, int tnBatchnumber, string tcClientcode, DateTime tdEndDate, bool IsRaiseException)
        {
            try
            {
                dalLDClassLibrary loLDDal = new dalLDClassLibrary(CurrUserObj);
                loLDDal.OptionHistory("INTF", "LDSebiClientFinanceReport", 5555, "dalTransactionBook.getSebiClientFinanceReport", "", "", 0, true);

                DataTable loResult = new DataTable();
                fundssecuritiesflush.fundssecurities loDerb = new fundssecuritiesflush.fundssecurities();
                loResult = loDerb.SebiClientFinanceReport(_objLdcommon, tdStartdate, tnBatchnumber, tcClientcode, tdEndDate);
                loDerb.Dispose();
                loDerb = null;
                gcErrormessage = _objLdcommon.gcErrormessage;
                if (IsRaiseException && ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
                return loResult;
            }
            finally
            {
                // The finally block releases the shared _objLdcommon connection on every path,
                // including exceptions, so each public call leaves it killed. A later call on this
                // instance cannot rely on it staying open.
                DBConnection.Kill(_objLdcommon);
            }
        }
        #endregion
        public DataTable PoaTransfer(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDematsettlementfilter, DateTime tdTransactiondate, string tcDepository, string tcOption)
        {
            // The helper is created before try so the finally block can dispose it on every path.
            // If this constructor throws, the finally block never runs and _objLdcommon is not
            // killed.
            Autobeneficiary.Autobendemat loBen = new Autobeneficiary.Autobendemat();
            try
            {
                dalLDClassLibrary loLDDal = new dalLDClassLibrary(CurrUserObj);
                string tccallerclassmethodname = "dalLDTransactionBook.PoaTransfer";
                // The comparison is exact and case-sensitive. Only "NSDL" selects BENTRANSALLNS,
                // 1304 and helper flag 0. Any other value, including "nsdl" or null, selects
                // BENTRANSALLCD, 1415 and flag 1.
                string tcprogramcode = tcOption == "NSDL"? "BENTRANSALLNS" : "BENTRANSALLCD";
                loLDDal.OptionHistory(tccallerclassmethodname, tcprogramcode, tcOption == "NSDL" ? 1304 : 1415, "dalTransactionBook.PoaTransfer", "", "", 0, true);

                DataTable loResult = new DataTable();
                // The result table created on the line above is replaced by whatever the helper
                // returns. The literals 0 and 1 and a fresh ldclasslibrary are passed on every
                // call.
                loResult = loBen.PoaTransfer(0, tcExchangecode, tcBooktypecode, tnSettlement, 1,
                    tcDematsettlementfilter, _objLdcommon, new Ldcommon.ldclasslibrary(), tdTransactiondate, tcDepository, tcOption == "NSDL" ? 0 : 1);

                // The helper reports failure through _objLdcommon.gcErrormessage instead of throwing.
                // The message is copied to this instance before it is checked.
                this.gcErrormessage = this._objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(this.gcErrormessage)) throw new Exception(this.gcErrormessage);
                return loResult;
            }
            finally
            {
                // The shared object is killed before the helper is disposed, so the helper's
                // Dispose runs with that object already released.
                DBConnection.Kill(this._objLdcommon);
                loBen.Dispose();
                loBen = null;
            }

        }

        /// <summary>
        /// Returns "SUCCESS" or "FAILURE" from the helper's boolean, with the error message taking
        /// precedence. A true result still throws if gcErrormessage holds an error. A false result
        /// with no error text returns "FAILURE" instead of throwing.
        /// </summary>
        public string PoaTransferadd(string tcInstructionxmlfile, string tcOption)
        {
            Autobeneficiary.Autobendemat loBen = new Autobeneficiary.Autobendemat();
            try
            {
                dalLDClassLibrary loLDDal = new dalLDClassLibrary(CurrUserObj);
                string tccallerclassmethodname = "dalLDTransactionBook.PoaTransferadd";
                // The same tcOption test as in PoaTransfer picks the program code, the number and
                // the helper flag. For example, "NSDL" gives POATRANSFERADDNS, 1304 and 0.
                loLDDal.OptionHistory(tccallerclassmethodname,
                    tcOption == "NSDL" ? "POATRANSFERADDNS" : "POATRANSFERADDCD",
                    tcOption == "NSDL" ? 1304 : 1415,
                    "dalTransactionBook.PoaTransferadd", "", "", 0, true);

                bool loResult = loBen.PoaTransferadd(
                    _objLdcommon,
                    tcInstructionxmlfile,
                    tcOption == "NSDL" ? 0 : 1);

                this.gcErrormessage = this._objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(this.gcErrormessage)) throw new Exception(this.gcErrormessage);
                return loResult ? "SUCCESS" : "FAILURE";

            }
            finally
            {
                DBConnection.Kill(this._objLdcommon);
                loBen.Dispose();
                loBen = null;
            }

        }
        /// <summary>
        /// The helper's table is returned as-is. The variable starts as null, so the caller gets
        /// whatever the helper returns, including null.
        /// </summary>
        public DataTable Autoholdsettlementinstruction(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate,
                                                        int tnIgnoreArstatus, DateTime tdExecutiondate, string tcDepository, int tnAcrossExchange, int tnIgnoreauction)
        {
            try
            {

                dalLDClassLibrary loLDDal = new dalLDClassLibrary(CurrUserObj);
                loLDDal.OptionHistory("PROG", "LDHoldSummDemat", 829, "dalTransactionBook.Autoholdsettlementinstruction", "", "", 0, true);

                DataTable loHoldandintersettlement = null;
                Intersettle.HoldandIntersettle loHoldInter = new Intersettle.HoldandIntersettle();
                // Two separate new ldclasslibrary instances are passed here, together with the
                // shared _objLdcommon.
                loHoldandintersettlement = loHoldInter.Autoholdsettlementinstruction(tnDatasessionid, tdStartdate, tdEnddate, _objLdcommon, new Ldcommon.ldclasslibrary(),
                                                                   new Ldcommon.ldclasslibrary(), tnIgnoreArstatus, tdExecutiondate,
                                                                   tcDepository, tnAcrossExchange, tnIgnoreauction);

                loHoldInter.Dispose();
                loHoldInter = null;
                this.gcErrormessage = this._objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(this.gcErrormessage)) throw new Exception(this.gcErrormessage);
                return loHoldandintersettlement;
            }
            finally
            {
                DBConnection.Kill(this._objLdcommon);
            }

        }
        /// <summary>
        /// Has the same structure as Autoholdsettlementinstruction but calls InterSettledelivery,
        /// which takes no auction flag. It logs under program LDTransSummDemat with 294.
        /// </summary>
        public DataTable getInterSettleDelivery(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, int tnIgnoreArstatus,
                                              DateTime tdExecutiondate, string tcDepository, int tnAcrossExchange)
        {
            try
            {
                DataTable loHoldandintersettlement = null;
                dalLDClassLibrary loLDDal = new dalLDClassLibrary(CurrUserObj);
                loLDDal.OptionHistory("PROG", "LDTransSummDemat", 294, "dalTransactionBook.getInterSettleDelivery", "", "", 0, true);

                Intersettle.HoldandIntersettle loHoldInter = new Intersettle.HoldandIntersettle();
                loHoldandintersettlement = loHoldInter.InterSettledelivery(tnDatasessionid, tdStartdate, tdEnddate, _objLdcommon, new Ldcommon.ldclasslibrary(),
                                                                    new Ldcommon.ldclasslibrary(), tnIgnoreArstatus, tdExecutiondate,
                                                                    tcDepository, tnAcrossExchange);

                loHoldInter.Dispose();
                loHoldInter = null;
                this.gcErrormessage = this._objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(this.gcErrormessage)) throw new Exception(this.gcErrormessage);
                return loHoldandintersettlement;
            }
            finally
            {
                DBConnection.Kill(this._objLdcommon);
            }

        }
        /// <summary>
        /// Delegates to the exchangecontract helper. The trade file name and exchange operation
        /// string are passed through unchanged, and the table it returns is handed back.
        /// </summary>
        public DataTable FoTradeconfirmation(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement,
                                           DateTime tdTransactiondate, string tcTradefile, string tcBooktype,
                                           string tcExchangeOperation)
        {
            try
            {
                dalLDClassLibrary loLDDal = new dalLDClassLibrary(CurrUserObj);
                loLDDal.OptionHistory("PROG", "LDFOtradeconfirmation", 829, "dalTransactionBook.FoTradeconfirmation", "", "", 0, true);

                DataTable loHoldandintersettlement = null;
                contract.exchangecontract loExDeriv = new contract.exchangecontract();
                loHoldandintersettlement = loExDeriv.FoTradeconfirmation(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement,
                                                                   _objLdcommon, tdTransactiondate, tcTradefile, tcBooktype,
                                                                   tcExchangeOperation, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary());

                loExDeriv.Dispose();
                loExDeriv = null;
                this.gcErrormessage = this._objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(this.gcErrormessage)) throw new Exception(this.gcErrormessage);
                return loHoldandintersettlement;
            }
            finally
            {
                DBConnection.Kill(this._objLdcommon);
            }

        }

        /// <summary>
        /// Builds the summary form of inter-settlement instructions.
        /// BreakIntersettlementinstruction calls the same helper method with mode 2 and a different
        /// program code.
        /// </summary>
        public DataTable SummIntersettlementinstruction(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter,
                                                string tcDematsettlementfilter, DateTime tdExecutiondate, string tcDematLesssettlementfilter,
                                                int tnCdslGrossPayin, int tnNsdlGrosspayin, int tnBenTransfer, int tnPoaTransfer)
        {


            try
            {
                dalLDClassLibrary loLDDal = new dalLDClassLibrary(CurrUserObj);
                loLDDal.OptionHistory("PROG", "LDSummInterSettInst", 824, "dalTransactionBook.SummIntersettlementinstruction", "", "", 0, true);
                Intersettle.HoldandIntersettle loHoldInter = new Intersettle.HoldandIntersettle();
                DataTable loResult = new DataTable("LDSETTLEINSTRUCTION");

                // Prefixes each column that follows "and " with the alias a. For example, "and x =
                // 1 and y = 2" becomes "and a.x = 1 and a.y = 2". The match is case-sensitive and
                // needs the trailing space, so "AND x" or a first condition without a leading "and
                // " stays unqualified. A null filter throws here, before the helper is called.
                string tcActioncashsettfilter = tcCashsettlementfilter.Replace("and ", "and a.");

                // Passes program code LDSummInterSettInst and mode 1, together with the original
                // and the alias-prefixed cash filters.
                loResult = loHoldInter.Intersettlementinstruction(tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter,
                                                                   tcDematsettlementfilter, "LDSummInterSettInst", tdExecutiondate, _objLdcommon, tcDematLesssettlementfilter,
                                                                   new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), 1,
                                                                   tcActioncashsettfilter, tnCdslGrossPayin, tnNsdlGrosspayin, tnBenTransfer, tnPoaTransfer);
                loHoldInter.Dispose();
                loHoldInter = null;
                gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(this.gcErrormessage)) throw new Exception(this.gcErrormessage);
                return loResult;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }

        /// <summary>
        /// Unlike the summary method, this method records no option-history entry before calling
        /// the helper.
        /// </summary>
        public DataTable BreakIntersettlementinstruction(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter,
                                                 string tcDematsettlementfilter, DateTime tdExecutiondate, string tcDematLesssettlementfilter,
                                                int tnCdslGrossPayin, int tnNsdlGrosspayin, int tnBenTransfer, int tnPoaTransfer)
        {


            try
            {
                Intersettle.HoldandIntersettle loHoldInter = new Intersettle.HoldandIntersettle();
                DataTable loResult = new DataTable("LDSETTLEINSTRUCTIONBREAK");
                string tcActioncashsettfilter = tcCashsettlementfilter.Replace("and ", "and a.");
                // Passes program code LDBreakInterSettlementInst and mode 2. All other arguments
                // match the summary call, including the alias-prefixed cash filter.
                loResult = loHoldInter.Intersettlementinstruction(tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter,
                                                                   tcDematsettlementfilter, "LDBreakInterSettlementInst", tdExecutiondate,
                                                                   _objLdcommon, tcDematLesssettlementfilter, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(),
                                                                   2, tcActioncashsettfilter, tnCdslGrossPayin, tnNsdlGrosspayin, tnBenTransfer, tnPoaTransfer);
                loHoldInter.Dispose();
                loHoldInter = null;
                gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(this.gcErrormessage)) throw new Exception(this.gcErrormessage);
                return loResult;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }

        /// <summary>
        /// Passes both the summary XML file and the break XML file, the four dates and the flags to
        /// the helper in one call. The helper's string result is returned after the error check.
        /// </summary>
        public string SaveAutointersettleinst(string tcSummXmlFile, string tcBreakXmlFile,
                                            DateTime tdTransactiondate, DateTime tdTrnasferdate, DateTime tdDoExecutiondt,
                                            DateTime tdPayoutdate, int tnAutoAllocateqty, int tnCDSLgrosspayin, int tnNSDLgrosspayin,
                                            int tnBeneficiaryTransfer)
        {
            try
            {
                dalLDClassLibrary loLDDal = new dalLDClassLibrary(CurrUserObj);
                loLDDal.OptionHistory("PROG", "LDBreakSummDemat", 824, "dalTransactionBook.SaveAutointersettleinst", "", "", 0, true);
                Intersettle.HoldandIntersettle loHoldInter = new Intersettle.HoldandIntersettle();
                string returnValue = string.Empty;
                returnValue = loHoldInter.SaveAutointersettleinst(_objLdcommon, tcSummXmlFile, tcBreakXmlFile, tdTransactiondate, tdTrnasferdate, tdDoExecutiondt,
                                                                  tdPayoutdate, tnAutoAllocateqty, tnCDSLgrosspayin, tnNSDLgrosspayin, tnBeneficiaryTransfer);

                loHoldInter.Dispose();
                loHoldInter = null;
                gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(this.gcErrormessage)) throw new Exception(this.gcErrormessage);
                return returnValue;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }

        /// <summary>
        /// The bool tbtransferholdtoBen is passed through to the helper unchanged. The returned
        /// string comes straight from SaveAutoholdtransfer.
        /// </summary>
        public string SaveAutoholdtransfer(string tcXmlFilename, DateTime tdTransactiondate, bool tbtransferholdtoBen, DateTime tdExecutiondate)
        {
            try
            {
                dalLDClassLibrary loLDDal = new dalLDClassLibrary(CurrUserObj);
                loLDDal.OptionHistory("PROG", "LDSAVEAUTOHOLDTRANS", 829, "dalTransactionBook.SaveAutoholdtransfer", "", "", 0, true);
                string returnValue = string.Empty;

                Intersettle.HoldandIntersettle loHoldInter = new Intersettle.HoldandIntersettle();
                returnValue = loHoldInter.SaveAutoholdtransfer(_objLdcommon, tcXmlFilename, tdTransactiondate, tbtransferholdtoBen, tdExecutiondate);
                loHoldInter.Dispose();
                loHoldInter = null;
                gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(this.gcErrormessage)) throw new Exception(this.gcErrormessage);
                return returnValue;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }
       
        /// <summary>
        /// Builds its own connection instead of using _objLdcommon, so the DBConnection.Kill
        /// pattern does not apply here. The finally block closes this connection instead.
        /// </summary>
        public string getImageSEBI(DateTime tdTrandate, string ClientCode, string tcFileLocation)
        {
            OracleConnection myConnection = null;
            try
            {
                var pass = "DB_PASSWORD_PLACEHOLDER";
                // A non-blank value under this configuration key replaces the default password.
                // The key is read twice, once to test it and once to use it.
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "SEBICLIENTGESCHANGENETWORK")))
                {
                    pass = bllBase.WebConfigVal(CurrUserObj, "SEBICLIENTGESCHANGENETWORK");
                }

                string CONNSTR1 = null;
                var moDataDbase = CurrUserObj.DataString;
                var username = CurrUserObj.UserName;
                var password = CurrUserObj.Password;
                myConnection = new OracleConnection();
                // When this key is set, the data source comes from configuration and the user name
                // and password are replaced together. Otherwise the current user's own credentials
                // and data string are used.
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "SEBICLIENTGESCHANGENETWORKDATASTRING")))
                {
                    moDataDbase = bllBase.WebConfigVal(CurrUserObj, "SEBICLIENTGESCHANGENETWORKDATASTRING"); ;
                    username = "DB_PASSWORD_PLACEHOLDER";
                    password = pass;
                }

                // A DataString of exactly 10 characters overrides both branches above. Its last
                // seven characters (from index 3) become the user id, with pass and the SESSIONDB
                // data source. This test reads CurrUserObj.DataString, not moDataDbase, so the
                // configured data string never affects it.
                if (CurrUserObj.DataString.Length == 10)
                    CONNSTR1 = "User Id=" + CurrUserObj.DataString.Substring(3, CurrUserObj.DataString.Length - 3) + ";Password=" + pass + ";Data Source=SESSIONDB";
                else
                    CONNSTR1 = "User Id=" + username + ";Password=" + password + ";Data Source=" + moDataDbase;

                // Enlist=false keeps this connection out of any ambient System.Transactions
                // transaction.
                CONNSTR1 += ";Enlist=false;";
                myConnection = new OracleConnection(CONNSTR1);
                myConnection.Open();
                string lcSQLCommand = string.Empty;
                lcSQLCommand = lcSQLCommand + " select dpf301.FILENAME, dpf301.filecontnets ";
                lcSQLCommand = lcSQLCommand + " From dpf301 ";
                lcSQLCommand = lcSQLCommand + " Where dpf301.floatingpoolid = :floatingpoolid ";
                lcSQLCommand = lcSQLCommand + " And dpf301.tranid = :tranid ";
                // Trunc on the stored date and .Date on the argument make the comparison ignore
                // time of day. A row stamped at any time on the given day matches.
                lcSQLCommand = lcSQLCommand + " And Trunc(dpf301.trandt) = :trandt ";

                OracleCommand loCommand = new OracleCommand(lcSQLCommand, myConnection);
                // BindByName makes the parameters match the named placeholders instead of their
                // order of addition.
                loCommand.BindByName = true;
                loCommand.Parameters.Add("floatingpoolid", (object)CurrUserObj.FirmNumber ?? DBNull.Value);
                loCommand.Parameters.Add("tranid", OracleDbType.Varchar2).Value = (object)ClientCode ?? DBNull.Value;
                loCommand.Parameters.Add("trandt", OracleDbType.Date).Value = tdTrandate.Date;

                // moDataadapter is an instance field, so each call overwrites the adapter left by
                // the previous one.
                moDataadapter = new OracleDataAdapter(loCommand);

                DataTable loDataSet = new DataTable();
                int rows = this.moDataadapter.Fill(loDataSet);
                // An empty result is treated as an error rather than returning an empty string.
                if (loDataSet.Rows.Count < 1)
                    throw new Exception("No Image is in Database");
                else
                {
                    Byte[] blob;
                    string result = string.Empty;
                    // Each row becomes one file. Two rows with the same name write the same path,
                    // so the later row's content wins and the path appears twice in the result.
                    foreach (DataRow row in loDataSet.Rows)
                    {
                        // The stored name is validated before any path is built. A name carrying a
                        // directory part throws instead of writing outside tcFileLocation.
                        string lcFileName = DocumentFileName(row["FILENAME"]);
                        // FileMode.Create overwrites an existing file of the same name.
                        FileStream stream = new FileStream(tcFileLocation + "\\" + lcFileName, FileMode.Create, FileAccess.ReadWrite);
                        blob = (Byte[])(row["filecontnets"]);
                        stream.Write(blob, 0, blob.Length);
                        stream.Close();
                        stream = null;
                        result = result + tcFileLocation + "\\" + lcFileName + "," ;
                    }
                    if(!string.IsNullOrWhiteSpace(result) )
                        result = result.Substring(0, result.Length - 1);
                    return result;
                }
            }

            finally
            {
                myConnection.Close();
                myConnection = null;
            }
        }

        /// <summary>
        /// Accepts only a bare file name. Null or empty input gives an empty leaf and throws.
        /// "sub\x.pdf" yields leaf "x.pdf", which differs from the input and throws. "." and ".."
        /// are rejected. A name containing any character from GetInvalidFileNameChars is also
        /// rejected.
        /// </summary>
        private static string DocumentFileName(object toValue)
        {
            string lcName = toValue?.ToString() ?? string.Empty;
            string lcLeaf = Path.GetFileName(lcName);
            if (string.IsNullOrEmpty(lcLeaf) || lcLeaf != lcName || lcLeaf == "." || lcLeaf == ".."
                || lcLeaf.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                throw new Exception("Invalid file name in Database");
            return lcLeaf;
        }
    }
}
