/*
 * Wraps dividend, pool, IPO and POA allocation work. Most public methods create a
 * DividendAllocation helper and pass it the shared lobj_ldclasslibrary. They then read that
 * library's gcErrormessage and throw when ErrorHelper reports an error. The constructor must run
 * first: it opens the connection through DBConnection.Initconnection on lobj_ldclasslibrary and
 * obtains dbORAFC, which the client-search and series methods use to run their own SQL text. Most
 * wrappers call DBConnection.Kill on the shared library in finally, whether they succeeded or
 * failed. The eight-argument getPoaDivAllocation works directly on a caller-supplied library's
 * Oracle connection. It can stage folios from an XML file before selecting POA holdings, and it
 * reports every outcome through gcErrormessage instead of exceptions.
 */
using Ldcommon;
using CorporateBenefits;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace DAL
{
    public partial class dalBeneficiarydivallocation : DalDispose
    {
        #region "Declaration Part"

        /// <summary>
        /// Enterprise Library database handle obtained in the constructor for the current user.
        /// GetSearchclientlist, GetSearchtdsclientlist and GetLastseries build commands on it,
        /// while the allocation wrappers go through lobj_ldclasslibrary instead.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database dbORAFC;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _currUserObj = null;
        /// <summary>
        /// Holds the user passed to the constructor. GetSearchclientlist reads UserName and
        /// FinancialYear from it, and saveiopalloc hands it to dalLDClassLibrary.
        /// </summary>
        private Model.modUser CurrUserObj { get { return _currUserObj; } set { _currUserObj = value; } }
        /// <summary>
        /// Last error or status text, shared by every method of the instance. It is overwritten on
        /// each call, so it only reflects the most recent one.
        /// </summary>
        private string gcMessage;
        /// <summary>
        /// Shared library object whose connection and gcErrormessage carry state between this class
        /// and the DividendAllocation calls. It is created in the constructor and passed to nearly
        /// every wrapper.
        /// </summary>
        private Ldcommon.ldclasslibrary lobj_ldclasslibrary = null;

        #endregion

        #region "Initiializer and Saver"
        /// <summary>
        /// Order matters here: the library object must exist before DBConnection.Initconnection
        /// receives it, and dbORAFC is fetched only after the user has been stored.
        /// </summary>
        public dalBeneficiarydivallocation(Model.modUser vCurrUserObj)
        {
            lobj_ldclasslibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string isDBConn = DBConnection.Initconnection(CurrUserObj, lobj_ldclasslibrary, "");
            dbORAFC = DBHelper.GetDatabase(CurrUserObj);
        }
        #endregion

        #region "Lookups"

        /// <summary>
        /// Returns the book type lookup from a fresh ldclasslibrary, passing lobj_ldclasslibrary as
        /// its last argument. Unlike the other lookups, it neither checks gcErrormessage nor calls
        /// DBConnection.Kill.
        /// </summary>
        public DataTable getBooktype()
        {
            Ldcommon.ldclasslibrary lobj_alderialibrary = new Ldcommon.ldclasslibrary();
            DataTable DT = lobj_alderialibrary.getbooktypelookup(0, 0, "", "", "", "", 0, lobj_ldclasslibrary);
            return DT;
        }

        /// <summary>
        /// Reads the company list through a fresh library, passing lobj_ldclasslibrary. Any error
        /// text left in lobj_ldclasslibrary.gcErrormessage becomes an exception, and the finally
        /// block always kills the shared connection, on success or failure.
        /// </summary>
        public DataTable getcompanylisttable()
        {
            try
            {
                DataTable DT = new DataTable();
                Ldcommon.ldclasslibrary lobj_alderialibrary = new Ldcommon.ldclasslibrary();
                DT = lobj_alderialibrary.getcompanylisttable(12, 0, "", "Firmnumber", "Firmname", "", lobj_ldclasslibrary);
                gcMessage = lobj_ldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcMessage))
                {
                    throw new Exception(gcMessage);
                }
                return DT;
            }
            finally
            {
                DBConnection.Kill(lobj_ldclasslibrary);
            }
        }

        /// <summary>
        /// Builds the client search SQL by string concatenation. Each optional filter is an empty
        /// string when its argument is blank, so the Where 1 = 1 anchor keeps the query valid with
        /// any subset of filters.
        /// </summary>
        public DataTable GetSearchclientlist(string tcFirmnumber, string tcFiltercond, string tcBranchFilter, string lcSubfilerstring)
        {
            string lcParam = string.Empty;
            string lcFirmFilter = string.Empty;
            string lcBranchFirmFilter = string.Empty;
            string lcFilter = string.Empty;
            string lcBranchFilter = string.Empty;
            DbCommand lCmd = null;
            DataSet DS = new DataSet();
            // Any user name other than exactly "admin" (case-sensitive) is restricted to the
            // branches mapped to that user for the current financial year.
            bool llRestrictedUser = !CurrUserObj.UserName.Equals("admin");

            if (!string.IsNullOrWhiteSpace(tcFirmnumber))
            {
                // A comma list becomes an In list, with single quotes doubled first; for example,
                // A1,B2 turns into In ('A1','B2'). The same list is applied to BRM.Firmnumber, so
                // with a firm filter, clients whose branch has no matching branch master row drop
                // out despite the left outer join.
                lcFirmFilter = " And CLT.Firmnumber In ('" + tcFirmnumber.Replace("'", "''").Replace(",", "','") + "')";
                lcBranchFirmFilter = " And BRM.Firmnumber In ('" + tcFirmnumber.Replace("'", "''").Replace(",", "','") + "')";
            }
            if (!string.IsNullOrWhiteSpace(tcFiltercond))
            {
                // A pattern containing % is used as a Like on the client name. Otherwise a *
                // selects every client with a name, and any other text adds no name filter at all.
                // When both characters are present, the % branch wins.
                if (tcFiltercond.Contains("%"))
                    lcFilter = " And CLT.Clientname Like '" + tcFiltercond.Replace("'", "''") + "'";
                else if (tcFiltercond.Contains("*"))
                    lcFilter = " And CLT.Clientname Is Not Null";
                else
                    lcFilter = string.Empty;
            }
            else
                lcFilter = string.Empty;
            // Branch codes follow the same comma-to-In conversion and quote doubling as firm
            // numbers.
            if (!string.IsNullOrWhiteSpace(tcBranchFilter))
                lcBranchFilter = " And CLT.Branchcode In ('" + tcBranchFilter.Replace("'", "''").Replace(",", "','") + "')";

            try
            {
                lcParam = "Select CLT.Firmnumber, CLT.Clientcode, CLT.Clientname, CLT.Branchcode, BRM.Branchname, CLT.Pannumber" + " From CLTMCLIENTMASTER CLT" + " Left Outer Join CLTMBRANCHMASTER BRM On BRM.Firmnumber = CLT.Firmnumber And BRM.Branchcode = CLT.Branchcode";
                if (llRestrictedUser)
                {
                    // The inner join keeps only clients whose firm and branch appear in
                    // USRMUSERBRANCH; the matching user and year conditions are appended after the
                    // other filters.
                    lcParam += " Inner Join USRMUSERBRANCH UUB On UUB.Firmnumber = CLT.Firmnumber And UUB.Branchcode = CLT.Branchcode";
                }
                lcParam += " Where 1 = 1";
                // lcSubfilerstring is appended verbatim between the name filter and the branch
                // master filter, so it must be empty or a complete clause fragment starting with a
                // connector such as And.
                lcParam = lcParam + lcFirmFilter + lcFilter + lcSubfilerstring + lcBranchFirmFilter + lcBranchFilter;
                if (llRestrictedUser)
                {
                    // Only these two values are bound parameters; every other filter is inlined
                    // text.
                    lcParam += " And UUB.Userid = :userid And UUB.Financialyear = :financialyear";
                }
                lcParam += " Order By CLT.Clientname";

                lCmd = dbORAFC.GetSqlStringCommand(lcParam);
                DBHelper.AddCursor(ref lCmd, "myCursor");
                // Parameters are added under the same condition that appended their placeholders,
                // so binds and placeholders always correspond.
                if (llRestrictedUser)
                {
                    DBHelper.AddInParameter(lCmd, "userid", DbType.String, CurrUserObj.UserName);
                    DBHelper.AddInParameter(lCmd, "financialyear", DbType.String, CurrUserObj.FinancialYear);
                }
                DS = dbORAFC.ExecuteDataSet(lCmd);
                // An empty result is not an error: the empty table is still returned, and only
                // gcMessage records No record found.
                if (DS.Tables[0].Rows.Count == 0)
                {
                    gcMessage = "No record found";
                }
            }
            catch (Exception ex)
            {
                // Rethrowing with just the message replaces the original exception type and stack
                // trace, so callers see only the text.
                throw new Exception(ex.Message);
            }
            finally
            {
                if (lCmd != null)
                    lCmd.Dispose();
            }
            return DS.Tables[0];
        }

        /// <summary>
        /// Same search as GetSearchclientlist, but limited to clients flagged Tdsapplicable = 'Y'.
        /// It has no per-user branch restriction, so every user sees the same rows.
        /// </summary>
        public DataTable GetSearchtdsclientlist(string tcFirmnumber, string tcFiltercond, string tcBranchFilter, string lcSubfilerstring)
        {
            string lcParam = string.Empty;
            string lcFirmFilter = string.Empty;
            string lcBranchFirmFilter = string.Empty;
            string lcFilter = string.Empty;
            string lcBranchFilter = string.Empty;
            DbCommand lCmd = null;
            DataSet DS = new DataSet();

            if (!string.IsNullOrWhiteSpace(tcFirmnumber))
            {
                lcFirmFilter = " And CLT.Firmnumber In ('" + tcFirmnumber.Replace("'", "''").Replace(",", "','") + "')";
                lcBranchFirmFilter = " And BRM.Firmnumber In ('" + tcFirmnumber.Replace("'", "''").Replace(",", "','") + "')";
            }
            if (!string.IsNullOrWhiteSpace(tcFiltercond))
            {
                if (tcFiltercond.Contains("%"))
                    lcFilter = " And CLT.Clientname Like '" + tcFiltercond.Replace("'", "''") + "'";
                else if (tcFiltercond.Contains("*"))
                    lcFilter = " And CLT.Clientname Is Not Null";
                else
                    lcFilter = string.Empty;
            }
            else
                lcFilter = string.Empty;
            if (!string.IsNullOrWhiteSpace(tcBranchFilter))
                lcBranchFilter = " And CLT.Branchcode In ('" + tcBranchFilter.Replace("'", "''").Replace(",", "','") + "')";

            string lcTdsflag = "Y";
            try
            {
                lcParam = "Select CLT.Firmnumber, CLT.Clientcode, CLT.Clientname, CLT.Branchcode, BRM.Branchname, CLT.Pannumber" + " From CLTMCLIENTMASTER CLT" + " Left Outer Join CLTMBRANCHMASTER BRM On BRM.Firmnumber = CLT.Firmnumber And BRM.Branchcode = CLT.Branchcode";
                lcParam += " Where 1 = 1";
                // The Y flag is a fixed literal, so inlining it needs no quote doubling.
                lcParam = lcParam + " And CLT.Tdsapplicable = '" + lcTdsflag + "'";
                lcParam = lcParam + lcFirmFilter + lcFilter + lcSubfilerstring + lcBranchFirmFilter + lcBranchFilter;
                lcParam += " Order By CLT.Clientname";

                lCmd = dbORAFC.GetSqlStringCommand(lcParam);
                DBHelper.AddCursor(ref lCmd, "myCursor");
                DS = dbORAFC.ExecuteDataSet(lCmd);
                if (DS.Tables[0].Rows.Count == 0)
                {
                    gcMessage = "No record found";
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (lCmd != null)
                    lCmd.Dispose();
            }
            return DS.Tables[0];
        }

        #endregion

        #region "Beneficiary Div Allocation"
        /// <summary>
        /// Wraps DividendAllocation.getBeneficiaryDivAllocation. The result table comes from that
        /// call, and any error text in lobj_ldclasslibrary becomes an exception.
        /// </summary>
        public DataTable getBenDivAllocation(string tcScripcode, DateTime tdTransactiondt, double tnRatepershare, int tnDebitqtyforDiv, string tcxmlfilename, bool tlAllocationbyqty, int tnAngleselction)
        {
            try
            {
                DataTable DT = new DataTable();
                DividendAllocation objcorp = new DividendAllocation();
                // Formatting to dd/MM/yyyy and parsing back keeps only the calendar date: a value
                // at 14:30 on some day becomes 00:00 on that same day. The fixed en-US culture
                // makes the round trip independent of the machine's culture.
                DateTime transdt = DateTime.ParseExact(tdTransactiondt.ToString("dd/MM/yyyy", new CultureInfo("en-US")), "dd/MM/yyyy", new CultureInfo("en-US"));
                DT = objcorp.getBeneficiaryDivAllocation(lobj_ldclasslibrary, tcScripcode, transdt, tnRatepershare, tnDebitqtyforDiv, tcxmlfilename, tlAllocationbyqty, tnAngleselction);
                gcMessage = lobj_ldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcMessage))
                {
                    throw new Exception(gcMessage);
                }
                return DT;
            }
            catch (Exception ex)
            {
                // The error thrown above is caught here and rethrown with the same message, so
                // callers get one plain Exception either way.
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(lobj_ldclasslibrary);
            }
        }


        /// <summary>
        /// Forwards every argument to SaveCorpobendivjvexport. The xml file name and file path are
        /// passed right after tcDebitaccode, ahead of tcExchCode, so the helper's argument order
        /// differs from this signature's.
        /// </summary>
        public DataTable CorBenDivjvexport(string tcScripcode, string tcScripname, string tcJvnumber, int tnUseseries, string tcDebitaccode, string tcExchCode, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, string tcSeriscode, string tcSeriestag, DateTime tdUpdatedt, DateTime tdJvDate, int tnMarkDebitqty, double tnRatepershare, string tcxmlFileName, string tcFilePath, bool tbBeneficiarydiv, bool tblScripwisealloc, string tcTdsaccount, double tnTdsrate)
        {
            try
            {
                DividendAllocation objcorp = new DividendAllocation();
                DataTable Dt = new DataTable();

                Dt = objcorp.SaveCorpobendivjvexport(lobj_ldclasslibrary, tcScripcode, tcScripname, tcJvnumber, tnUseseries, tcDebitaccode, tcxmlFileName, tcFilePath, tcExchCode, tcNarration1, tcNarration2, tcNarration3, tcNarration4, tcSeriscode, tcSeriestag, tdUpdatedt, tdJvDate, tnMarkDebitqty, tnRatepershare, tbBeneficiarydiv, tblScripwisealloc,tcTdsaccount,tnTdsrate);
                gcMessage = lobj_ldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcMessage))
                {
                    throw new Exception(gcMessage);
                }
                return Dt;
            }
            finally
            {
                DBConnection.Kill(lobj_ldclasslibrary);
            }
        }
        /// <summary>
        /// Returns the Sertagsno rows for one series code within the shared library's firm and
        /// financial year.
        /// </summary>
        public DataTable GetLastseries(string tcSeriescode)
        {
            DataSet DS = new DataSet();
            string lcParam = string.Empty;

            DbCommand lCmd = null;
            
            try
            {
                // RPAD on the column and PadRight on the argument bring both sides to width 5, so
                // a code AB is compared as AB followed by three spaces.
                lcParam = "Select Sertagsno From CLTMTagno where Firmnumber = :firmnumber And Financialyear=:financialyear And RPAD(securitiesseriestypecode,5,' ') = :Securitiesseriestypecode  " + "";

                lCmd = dbORAFC.GetSqlStringCommand(lcParam);
                
                DBHelper.AddCursor(ref lCmd, "myCursor");                
                // Firm number and financial year come from lobj_ldclasslibrary, not from
                // CurrUserObj.
                DBHelper.AddInParameter(lCmd, "firmnumber", DbType.String, lobj_ldclasslibrary.gcFirmnumber);                
                DBHelper.AddInParameter(lCmd, "financialyear", DbType.String, lobj_ldclasslibrary.gcFinancialyear);
                
                DBHelper.AddInParameter(lCmd, "Securitiesseriestypecode", DbType.String, tcSeriescode.PadRight(5, ' '));
              
                DS = dbORAFC.ExecuteDataSet(lCmd);
            }
            catch (Exception ex)
            {
                // Only messages that ErrorHelper classifies as errors are rethrown, using its
                // output text; other exceptions are absorbed and execution continues to the
                // return.
                if (ErrorHelper.HasError(ex.Message, out gcMessage))
                    throw new Exception(gcMessage);
            }
            finally
            {
                if (lCmd != null)
                    lCmd.Dispose();
            }
            return DS.Tables[0];
        }

        #endregion

        #region "Pool Account Allocation"

        /// <summary>
        /// Wraps getPoolDivAllocation with the same error-to-exception and kill-in-finally pattern
        /// as the other wrappers.
        /// </summary>
        public DataTable getPoolacdetails(string tcScripcode, DateTime tdRecorddate, double tnRatepershare, DateTime tdEnddate)
        {
            try
            {
                DataTable DT = new DataTable();
                DividendAllocation objcorp = new DividendAllocation();
                DT = objcorp.getPoolDivAllocation(lobj_ldclasslibrary, tcScripcode, tdRecorddate, tnRatepershare, tdEnddate);
                gcMessage = lobj_ldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcMessage))
                {
                    throw new Exception(gcMessage);
                }
                return DT;
            }
            finally
            {
                DBConnection.Kill(lobj_ldclasslibrary);
            }

        }

        #endregion

        #region "IPO Allocation"


        /// <summary>
        /// Chooses one of four file conversions. IsCommonFile equal to 1 wins over everything;
        /// otherwise IsNsdl selects the NSDL conversion; otherwise IsDP28file equal to 1 selects
        /// DP28, and every remaining case goes to DP29. For example, IsNsdl true with IsCommonFile
        /// 1 still runs the common-file conversion.
        /// </summary>
        public DataTable getipoallocation(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDp29file, DateTime tdTransactiondate, string tcFilepath, string tcBackend, string tcBooktype, string tcExchangeOperation, bool IsNsdl, int IsDP28file, int IsCommonFile)
        {
            DataTable DT = new DataTable();
            try
            {
                tnDatasessionid = 0;
                // Two extra fresh library objects are passed to whichever conversion runs,
                // alongside the shared lobj_ldclasslibrary.
                Ldcommon.ldclasslibrary lobj_ldadoncommonlibrary = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary lobj_ldcommonlibrary = new Ldcommon.ldclasslibrary();
                DividendAllocation objcorp = new DividendAllocation();
                if (IsCommonFile == 1)
                    DT = objcorp.IpoCommonfileconversion(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, lobj_ldclasslibrary, tcDp29file, tdTransactiondate, tcFilepath, "Backend", tcBooktype, tcExchangeOperation, lobj_ldadoncommonlibrary, lobj_ldcommonlibrary);
                else if (IsNsdl == true)
                    DT = objcorp.IpoNsdlbenfileconversion(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, lobj_ldclasslibrary, tcDp29file, tdTransactiondate, tcFilepath, "Backend", tcBooktype, tcExchangeOperation, lobj_ldadoncommonlibrary, lobj_ldcommonlibrary);
                else if (IsNsdl == false && IsDP28file == 1)
                    DT = objcorp.IpoCdsldp28fileconversion(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, lobj_ldclasslibrary, tcDp29file, tdTransactiondate, tcFilepath, "Backend", tcBooktype, tcExchangeOperation, lobj_ldadoncommonlibrary, lobj_ldcommonlibrary);
                else
                    DT = objcorp.IpoCdsldp29fileconversion(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, lobj_ldclasslibrary, tcDp29file, tdTransactiondate, tcFilepath, "Backend", tcBooktype, tcExchangeOperation, lobj_ldadoncommonlibrary, lobj_ldcommonlibrary);
                gcMessage = lobj_ldclasslibrary.gcErrormessage;
                // Messages starting with OK, or with the window type 31 header text, count as
                // success even if ErrorHelper would flag them. Any other error text is thrown.
                if (!gcMessage.StartsWith("OK") && !gcMessage.StartsWith("Header Name for Window Type 31 values are updated successfully") && ErrorHelper.HasError(gcMessage))
                {
                    throw new Exception(gcMessage);
                }
                return DT;
            }
            catch (Exception ex)
            {
                // The catch rethrows only when ErrorHelper sees an error in the message. Otherwise
                // the method falls through and returns DT, which is still the empty table if no
                // conversion assigned it.
                if (ErrorHelper.HasError(ex.Message, out gcMessage))
                    throw new Exception(gcMessage);
            }
            finally
            {
                DBConnection.Kill(lobj_ldclasslibrary);
            }
            return DT;
        }


        /// <summary>
        /// Logs an entry to option history through a separate dalLDClassLibrary, then calls
        /// SaveIpoallocation, which receives a fresh library object as its extra argument. The
        /// returned string is passed back unchanged.
        /// </summary>
        public string saveiopalloc(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcScripcode, string tcXmlFile, DateTime tdTransactiondt, double tnMarketrate)
        {
            string isIPOAllocSave = string.Empty;
            try
            {
                string lcErrorInToken;
                lcErrorInToken = "Start of save ipo allocation";
                dalLDClassLibrary dalClassLib = new dalLDClassLibrary(CurrUserObj);
                dalClassLib.OptionHistory("ENTRY", lcErrorInToken, 2678, "", "", "", 0, true, 1);
                DividendAllocation objcorp = new DividendAllocation();
                isIPOAllocSave = objcorp.SaveIpoallocation(lobj_ldclasslibrary, tcExchcode, tcBooktypecode, tnSettlement, tcScripcode, tcXmlFile, tdTransactiondt, new Ldcommon.ldclasslibrary(), tnMarketrate);
                gcMessage = lobj_ldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcMessage))
                {
                    throw new Exception(gcMessage);
                }
                return isIPOAllocSave;
            }
            catch (Exception ex)
            {
                // When the message is not classified as an error, the exception is absorbed and
                // the string gathered so far, possibly empty, is returned below.
                if (ErrorHelper.HasError(ex.Message, out gcMessage))
                    throw new Exception(gcMessage);
            }

            finally
            {
                DBConnection.Kill(lobj_ldclasslibrary);
            }
            return isIPOAllocSave;
        }

        #endregion

        #region "POA Allocation"

        /// <summary>
        /// Wraps DividendAllocation.getPoaDivAllocation, not the overload below. lbCalledfromBendiv
        /// lets the beneficiary dividend flow treat a POA entry close message as harmless.
        /// </summary>
        public DataTable getPoaDivAllocation(string tcScripcode, DateTime tdRecorddate, double tnRatepershare, DateTime tdEnddate, bool lbCalledfromBendiv = false)
        {
            try
            {
                Ldcommon.ldclasslibrary lobj_ldcommonlibrary = new Ldcommon.ldclasslibrary();
                DataTable DT = new DataTable();

                DividendAllocation objcorp = new DividendAllocation();
                DT = objcorp.getPoaDivAllocation(lobj_ldclasslibrary, tcScripcode, tdRecorddate, tnRatepershare, tdEnddate);
                gcMessage = lobj_ldclasslibrary.gcErrormessage;
                // IndexOf greater than 0 requires the text to appear after the first character of
                // the trimmed message; in that case the message is cleared and the table returned.
                // A message starting with Datatable Successfully built with rows is also treated
                // as success.
                if (gcMessage.Trim().IndexOf("POA entry close") > 0 && lbCalledfromBendiv)
                {
                    gcMessage = "";
                }
                else if (!gcMessage.StartsWith("Datatable Successfully built with rows ") && ErrorHelper.HasError(gcMessage))
                {
                    throw new Exception(gcMessage);
                }
                return DT;
            }
            catch (Exception ex)
            {
                // The finally block is empty and there is no DBConnection.Kill, unlike the sibling
                // wrappers, so the shared connection is left as the helper leaves it.
                throw new Exception(ex.Message);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Saves the POA allocation from an XML file via SavePoaDivAllocation and returns its
        /// result string. Error text becomes an exception, and the shared connection is killed in
        /// finally.
        /// </summary>
        public string SavePOAAllocation(string tcXmlfile, DateTime tdRecorddate, bool blValiduptodt)
        {
            string isPOAAllocation = string.Empty;
            try
            {
                DividendAllocation objcorp = new DividendAllocation();
                isPOAAllocation = objcorp.SavePoaDivAllocation(lobj_ldclasslibrary, tdRecorddate, tcXmlfile, blValiduptodt);
                gcMessage = lobj_ldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcMessage))
                {
                    throw new Exception(gcMessage);
                }
                return isPOAAllocation;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(lobj_ldclasslibrary);
            }

        }


        /// <summary>
        /// Works directly on loLdcommon.gcConn, which must already be open. Every outcome, success
        /// included, is reported through loLdcommon.gcErrormessage, and failures return null
        /// instead of throwing. The finally block disposes and nulls the connection on every path,
        /// so loLdcommon needs a new connection before any further use.
        /// </summary>
        public DataTable getPoaDivAllocation(Ldcommon.ldclasslibrary loLdcommon, string tcScripcode, DateTime tdRecorddate, double tnRatepershare, DateTime tdEnddate, bool tlScripfileimport, string tcScripxmlfile, Ldcommon.ldclasslibrary loLdmasters)
        {
            string lcquery = string.Empty;

            try
            {
                if (!(loLdcommon.gcConn.State == ConnectionState.Open))
                {
                    loLdcommon.gcErrormessage = "Database connection is not open";
                    return null;
                }
                // A 32-bit process on a 64-bit OS is refused before any query runs; the connection
                // is closed here and disposed again in finally.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "This application does not support running as a 32-bit process on a 64-bit operating system";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // File import mode needs a non-empty path to an existing file; each failure sets
                // its own message and returns null.
                if (tlScripfileimport)
                {
                    if (string.IsNullOrEmpty(tcScripxmlfile))
                    {
                        loLdcommon.gcErrormessage = "Scrip file name is empty";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                    if (File.Exists(tcScripxmlfile) == false)
                    {
                        loLdcommon.gcErrormessage = "Scrip file not found '" + tcScripxmlfile.Trim() + "'";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }
                lcquery = string.Empty;
                DataTable DT = new DataTable();
                DataTable DtCLTScripimport = new DataTable();
                DataTable DTCLTscrip = new DataTable();
                if (!tlScripfileimport)
                {
                    // Without a file, every active beneficiary whose firm/group and PE id codes
                    // match the firm number, ignoring case and outer spaces, is left-joined to its
                    // NSDL and CDSL holdings in the scrip with a positive balance. Because of the
                    // outer join, beneficiaries with no holding still come back, with null holding
                    // columns.
                    lcquery = "select CltOPHolding.FOLIONUMBER " + " ,CltOPHolding.SEQUENCENUMBER ," + " CltOPHolding.ScripCode ," + " CltBenaddress.ACTIVEFROM ," + " CltOPHolding.EXCHANGECODE ," + " CltOPHolding.Balanceqty ," + " CltBenaddress.Sebitrnsindicator ," + " CltOPHolding.securitiesseriestypecode " + " from " + " (select FOLIONUMBER ,SEQUENCENUMBER ,activefrom from CLTMBENADDRESS CBA where CBA.Firmnumber=:firmnumber and upper(ltrim(rtrim(CBA.FIRMORGROUPIDCODE)))=upper(ltrim(rtrim(:firmnumber))) and upper(ltrim(rtrim(CBA.PEIDCODE)))=upper(ltrim(rtrim(:firmnumber))) and CBA.BENEFICIARYSTATUS='Y') CltBenaddress " + "left outer join " + " (SELECT DDOH.FOLIONUMBER ,DDOH.SEQUENCENUMBER ," + " DDOH.ScripCode ," + " 'NSDL' As EXCHANGECODE ," + " DDOH.Balanceqty ," + " DDOH.securitiesseriestypecode " + " FROM DBONSDLOPTRN DDOH " + " Where DDOH.firmnumber=:firmnumber And DDOH.Scripcode=:scripcode and DDOH.Balanceqty>0 and DDOH.beneficiarystatus='Y'" + " Union all" + " Select DOH.folionumber ," + " DOH.Sequencenumber ," + " DOH.Scripcode ," + " 'CDSL' As EXCHANGECODE ," + " DOH.Balanceqty ," + " DOH.securitiesseriestypecode " + " From DBOOPTRN DOH " + " Where DOH.firmnumber=:firmnumber And DOH.Scripcode=:scripcode  And DOH.BALANCEQTY>0 and DOH.beneficiarystatus='Y' ) CltOPHolding " + "on CltBenaddress.FOLIONUMBER =CltOPHolding.Folionumber " + "And CltBenaddress.SEQUENCENUMBER =CltOPHolding.Sequencenumber  ";
                }
                else
                {
                    // The XML must supply FOLIONUMBER, TOTALQTY and POAHANDOVERDATE columns, which
                    // the loop below reads by name.
                    DtCLTScripimport.ReadXml(tcScripxmlfile);
                    if (DtCLTScripimport.Rows.Count == 0)
                    {
                        loLdcommon.gcErrormessage = "No records found in the scrip file";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        lcquery = null;
                        DTCLTscrip?.Rows?.Clear();
                        DTCLTscrip?.Dispose();
                        DTCLTscrip = null;
                        DtCLTScripimport?.Rows?.Clear();
                        DtCLTScripimport?.Dispose();
                        DtCLTScripimport = null;
                        return null;
                    }


                    List<string> scripcode_list = new List<string>();
                    List<double> qty_list = new List<double>();
                    List<DateTime> createdon_list = new List<DateTime>();
                    // STATUS and REMARKS are added to the imported rows so that each folio can be
                    // marked valid or invalid.
                    DtCLTScripimport.Columns.Add("STATUS", typeof(string));
                    DataColumn dc = DtCLTScripimport.Columns.Add("REMARKS", typeof(string));



                    // Collects every known folio with its ISIN or scrip code from the four folio
                    // sources; UNION drops exact duplicate pairs.
                    lcquery = "SELECT CDH.FOLIONUMBER FOLIONUMBER," + " CDH.ISINCODE AS Scripcode" + " FROM DBOOPTRN CDH" + " WHERE CDH.Firmnumber=:firmnumber" + " UNION " + " SELECT DDH.FOLIONUMBER AS FOLIONUMBER," + " DDH.ISINCODE AS Scripcode" + " FROM DBONSDLOPTRN DDH" + " WHERE DDH.Firmnumber=:firmnumber" + " union" + " select CDH.FOLIONO AS FOLIONUMBER ," + " CDH.SCRIPCODE AS Scripcode" + " from CLTBSECMST CDH" + " where CDH.Firmnumber=:firmnumber" + " union" + " select CDH.folioNO AS FOLIONUMBER ," + " CDH.isincode AS Scripcode" + " from CLTBSECMSTIMPORT CDH" + " where CDH.Firmnumber=:firmnumber";
                    OracleDataAdapter loScripAdapter = new OracleDataAdapter(lcquery, loLdcommon.gcConn);
                    loScripAdapter.SelectCommand.BindByName = true;
                    loScripAdapter.SelectCommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                    loLdcommon.moDataadapter = loScripAdapter;
                    int lnCltScrtable = loLdcommon.moDataadapter.Fill(DTCLTscrip);
                    lcquery = string.Empty;
                    // Setting FOLIONUMBER as primary key requires each folio number to appear only
                    // once in each table.
                    DTCLTscrip.PrimaryKey = new DataColumn[] { DTCLTscrip.Columns["FOLIONUMBER"] };
                    DtCLTScripimport.PrimaryKey = new DataColumn[] { DtCLTScripimport.Columns["FOLIONUMBER"] };

                    for (int i = 0; i <= DtCLTScripimport.Rows.Count - 1; i++)
                    {

                        // A transaction is begun for every imported row. It is committed only when
                        // an insert runs; otherwise it is disposed uncommitted at the end of the
                        // iteration.
                        OracleTransaction lcUptTnxscrip = loLdcommon.gcConn.BeginTransaction();

                        // The imported folio is padded to 12 characters before the lookup, so a
                        // folio ABC12 is searched as ABC12 followed by seven spaces.
                        var rowdtrset = DTCLTscrip.Select("FOLIONUMBER" + "=" + "'" + (DtCLTScripimport.Rows[i]["FOLIONUMBER"]).ToString().PadRight(12, ' ') + "'");

                        // An unmatched folio is only marked invalid; it adds nothing to the lists
                        // and triggers no insert.
                        if (rowdtrset.Length == 0)
                        {
                            // Status and remarks are shown in the error report
                            DtCLTScripimport.Rows[i]["STATUS"] = true;
                            DtCLTScripimport.Rows[i]["REMARKS"] = "Invalid scripname or FOLIO Number";
                        }
                        else
                        {
                            // Status and remarks are shown in the error report
                            DtCLTScripimport.Rows[i]["STATUS"] = "Valid";
                            DtCLTScripimport.Rows[i]["REMARKS"] = "";

                            // PadRight never shortens a string, so a stored folio that is already
                            // 12 characters wide is inserted unchanged.
                            scripcode_list.Add((Convert.ToString(rowdtrset[0]["FOLIONUMBER"]).PadRight(10, ' ')));
                            qty_list.Add((Convert.ToDouble(DtCLTScripimport.Rows[i]["TOTALQTY"])));
                            createdon_list.Add((Convert.ToDateTime(DtCLTScripimport.Rows[i]["POAHANDOVERDATE"])));
                        }

                        // The lists are cleared after each insert, so every array-bound insert
                        // carries exactly the one row just validated.
                        if (scripcode_list.Count > 0)
                        {
                            OracleCommand insertCommand = loLdcommon.gcConn.CreateCommand();

                            // The folio number is stored in the SCRIPCODE column of CLTSBULKFOLIO;
                            // the query below joins on that column.
                            insertCommand.CommandText = " Insert Into" + " CLTSBULKFOLIO" + "(SCRIPCODE,TOTALQTY,POAHANDOVERDATE) ";
                            insertCommand.CommandText += " values(:P_SCRIPCODE, :P_TOTALQTY,:P_POAHANDOVERDATE )";
                            insertCommand.CommandType = CommandType.Text;

                            insertCommand.Transaction = lcUptTnxscrip;

                            insertCommand.BindByName = true;
                            // ArrayBindCount must equal the length of each array parameter. All
                            // three lists grow and clear together, so their lengths always match.
                            insertCommand.ArrayBindCount = scripcode_list.Count();

                            insertCommand.Parameters?.Clear();
                            OracleParameter param_scripcode = insertCommand.Parameters.Add("P_SCRIPCODE", scripcode_list.ToArray());
                            OracleParameter param_totalqty = insertCommand.Parameters.Add("P_TOTALQTY", qty_list.ToArray());
                            OracleParameter param_poahandoverdate = insertCommand.Parameters.Add("P_POAHANDOVERDATE", createdon_list.ToArray());

                            insertCommand.ExecuteNonQuery();

                            lcUptTnxscrip.Commit();

                            lcUptTnxscrip?.Dispose();
                            lcUptTnxscrip = null;


                            insertCommand?.Parameters?.Clear();
                            insertCommand?.Dispose();
                            insertCommand = null;

                            scripcode_list?.Clear();
                            qty_list?.Clear();
                            createdon_list?.Clear();



                            lcquery = string.Empty;
                            // Once any folio is staged, the query limits beneficiaries to those in
                            // CLTSBULKFOLIO whose handover date equals their ACTIVEFROM, then
                            // joins holdings as in the non-file query. Here the trimmed,
                            // upper-cased codes are compared with :firmnumber as given, without
                            // upper-casing the parameter.
                            lcquery += "select CltOPHolding.FOLIONUMBER " + " ,CltOPHolding.SEQUENCENUMBER ," + " CltOPHolding.ScripCode ," + " CltBenaddress.ACTIVEFROM ," + " CltOPHolding.EXCHANGECODE ," + " CltOPHolding.Balanceqty ," + " CltBenaddress.Sebitrnsindicator ," + " CltOPHolding.securitiesseriestypecode " + " from " + " (select FOLIONUMBER ,SEQUENCENUMBER ,activefrom from CLTMBENADDRESS CBA " + " inner join CLTSBULKFOLIO on CLTSBULKFOLIO.SCRIPCODE=CBA.FOLIONUMBER and CLTSBULKFOLIO.POAHANDOVERDATE=CBA.ACTIVEFROM " + "where CBA.Firmnumber=:firmnumber and upper(ltrim(rtrim(CBA.FIRMORGROUPIDCODE)))= :firmnumber and upper(ltrim(rtrim(CBA.PEIDCODE)))= :firmnumber and CBA.BENEFICIARYSTATUS='Y') CltBenaddress " + "left outer join " + " (SELECT DDOH.FOLIONUMBER ,DDOH.SEQUENCENUMBER ," + " DDOH.ScripCode ," + " 'NSDL' As EXCHANGECODE ," + " DDOH.Balanceqty ," + " DDOH.securitiesseriestypecode " + " FROM DBONSDLOPTRN DDOH " + " Where DDOH.firmnumber=:firmnumber And DDOH.Scripcode = :scripcode and DDOH.Balanceqty>0 and DDOH.beneficiarystatus='Y'" + " Union all" + " Select DOH.folionumber ," + " DOH.Sequencenumber ," + " DOH.Scripcode ," + " 'CDSL' As EXCHANGECODE ," + " DOH.Balanceqty ," + " DOH.securitiesseriestypecode " + " From DBOOPTRN DOH " + " Where DOH.firmnumber=:firmnumber And DOH.Scripcode = :scripcode And DOH.BALANCEQTY>0 and DOH.beneficiarystatus='Y' ) CltOPHolding " + "on CltBenaddress.FOLIONUMBER =CltOPHolding.Folionumber " + "And CltBenaddress.SEQUENCENUMBER =CltOPHolding.Sequencenumber  ";
                        }
                        lcUptTnxscrip?.Dispose();
                    }
                    // lcquery is still empty only when no imported folio matched; this case gets
                    // the same message as an empty result.
                    if (string.IsNullOrEmpty(lcquery))
                    {
                        loLdcommon.gcErrormessage = "No POA clients found";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }

                OracleDataAdapter loPoaAdapter = new OracleDataAdapter(lcquery, loLdcommon.gcConn);
                loPoaAdapter.SelectCommand.BindByName = true;
                loPoaAdapter.SelectCommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                // Both query forms contain :scripcode. The code is padded to 12 characters, and a
                // null code becomes twelve spaces; for example, ABC is bound as ABC plus nine
                // spaces.
                if (lcquery.Contains(":scripcode"))
                    loPoaAdapter.SelectCommand.Parameters.Add("scripcode", (tcScripcode ?? string.Empty).PadRight(12, ' '));
                loLdcommon.moDataadapter = loPoaAdapter;
                loLdcommon.moDataadapter.Fill(DT);
                // An empty result returns null with No POA clients found, after releasing the work
                // tables.
                if (DT.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No POA clients found";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    lcquery = null;
                    DTCLTscrip?.Rows?.Clear();
                    DTCLTscrip?.Dispose();
                    DTCLTscrip = null;
                    DtCLTScripimport?.Rows?.Clear();
                    DtCLTScripimport?.Dispose();
                    DtCLTScripimport = null;
                    return null;
                }
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // On success the message carries the row count; for example, three rows give View
                // clients with ownerships against handover date: 3.
                loLdcommon.gcErrormessage = "View clients with ownerships against handover date: " + DT.Rows.Count.ToString();
                lcquery = null;
                DTCLTscrip?.Rows?.Clear();
                DTCLTscrip?.Dispose();
                DTCLTscrip = null;
                DtCLTScripimport?.Rows?.Clear();
                DtCLTScripimport?.Dispose();
                DtCLTScripimport = null;
                return DT;
            }
            catch (Exception ex)
            {
                int lnline = 0;
                // A line number is taken from the stack trace only when the trace ends in line
                // followed by digits; otherwise Lineno stays 0.
                if (Regex.IsMatch(ex.StackTrace, "line (?i)([0-9]+)$"))
                {
                    if (Microsoft.VisualBasic.Conversion.Val(Regex.Match(ex.StackTrace, "line (?i)([0-9]+)$").Index) > 0)
                    {
                        lnline = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line", 0) + 6));
                    }
                }
                loLdcommon.gcErrormessage = "Error@: " + ex.Message + Environment.NewLine + "SP Name:" + MethodBase.GetCurrentMethod().Name + " Lineno:" + lnline.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The error log receives the method name, stack trace, message, firm, user id
                // joined to the login IP, and the query text in use when the failure occurred.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcquery);
                return null;
            }
            finally
            {
                // Runs on every path, including the early returns, so the adapter and connection
                // are always disposed and cleared on loLdcommon.
                loLdcommon.moDataadapter?.Dispose();
                loLdcommon.moDataadapter = null;
                loLdcommon.gcConn.Dispose();
                loLdcommon.gcConn = null;
            }
        }

        #endregion
    }
}
