/*
 * Serves the unpledge screens in two layers. The public wrappers write a history narration, hand
 * the shared objldclasslibrary to a pledgeholding.pledge routine, then read gcErrormessage from
 * that object and throw when ErrorHelper reports an error. The worker methods take a
 * ldclasslibrary whose Oracle connection is already open. They load an XML file with ReadXmlFile,
 * keep rows with a positive quantity, and run array-bound INSERT or UPDATE statements on
 * PLEDOUT_BO_CONFIRMDETAIL inside one transaction, or they build and fill SELECTs over the vault,
 * hypothecation and pledge tables. Inside their try blocks the workers report failure by setting
 * gcErrormessage, closing the connection and returning null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Ldmasters;
using Model;
using System.Text;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;


namespace DAL
{
    /// <summary>
    /// Keeps a database handle, the current user and one ldclasslibrary for the life of the
    /// instance. Every public wrapper passes that same library object on, so the constructor's
    /// connection setup has to run before any of them.
    /// </summary>
    public class dalUnpledgeRequest
    {
        #region Private Variables
        /// <summary>
        /// Type   : object
        /// Name   : loDB
        /// Purpose: To access the database controllers
        /// </summary>
        private Database loDB;

        /// <summary>
        /// Type   : object
        /// Name   : loUser
        /// Purpose: To get the Object of the User
        /// </summary>
        private modUser loUser;

        /// <summary>
        /// Shared library object prepared by DBConnection.Initconnection in the constructor. The
        /// wrappers pass it as the connection argument and afterwards read its gcErrormessage to
        /// decide whether to throw.
        /// </summary>
        Ldcommon.ldclasslibrary objldclasslibrary = null;
        #endregion
        #region Constructors
        /// <summary>
        /// Function Name   : dalUnpledgeRequest
        /// Function Purpose: Acquires the access to the Users
        /// </summary>
        public dalUnpledgeRequest( modUser vCurrUserObj)
        {
            // The user is assigned first because GetDatabase and Initconnection below both read
            // CurrUserObj, which returns null until this line runs.
            CurrUserObj = vCurrUserObj;
            loDB = DBHelper.GetDatabase(CurrUserObj);
            objldclasslibrary = new Ldcommon.ldclasslibrary();
            // Initconnection prepares objldclasslibrary for the current user. Its returned message
            // is kept only in this local and is not inspected here.
            string  fcconnectionmessage = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Backed by loUser. The constructor sets it before any database object is created, and the
        /// history helpers pass it on to dalLDClassLibrary.
        /// </summary>
        public modUser CurrUserObj
        {
           
            get { return loUser; }
            set { loUser = value; }
        }
      
        /// <summary>
        /// Loads the pledgee master list. A separate ldclasslibrary instance makes the call, but
        /// the shared objldclasslibrary is passed as the connection argument. That is why the error
        /// text is read from the shared object and not from loldpledge.
        /// </summary>
        public DataTable GetPledgeDetails()
        {
            string strErrormsg = string.Empty;
            Ldcommon.ldclasslibrary loldpledge = new Ldcommon.ldclasslibrary();
            DataTable dtPledgeemaster;
            dtPledgeemaster = loldpledge.getPledgeemaster(2,0,"","","",null, objldclasslibrary);
            strErrormsg = objldclasslibrary.gcErrormessage;
            // Any text that ErrorHelper treats as an error is rethrown as a plain Exception, so
            // callers get either the table or an exception.
            if (ErrorHelper.HasError(strErrormsg))
                throw new Exception(strErrormsg);
            return dtPledgeemaster;
        }
        /// <summary>
        /// Returns the summary rows for one beneficiary. A PROCESSING history entry is written
        /// before the query, so the entry exists even when the query then fails and this method
        /// throws.
        /// </summary>
        public DataTable getpledgeSummaryDetails(modPledgeRequestparam param)
        {
            string strErrormsg = string.Empty;
            pledgeholding.pledge objpledge = new pledgeholding.pledge();
            Ldcommon.ldclasslibrary loldcommon = new Ldcommon.ldclasslibrary();
            DataTable dtpledge = new DataTable();
            SavingSummaryHistory(Convert.ToString(param.tnPledgeSerialno), param.BenID, param.BenCode, param.PledgeeID, param.PledgeeCode, "PROCESSING");

            // The two conditions form a WHERE fragment that is passed to Pledgesummary. SqlText
            // doubles embedded quotes and turns null into an empty string. A BenCode of O'K
            // becomes 'O''K' inside the fragment, and a null BenID becomes ''.
            StringBuilder sbscrips = new StringBuilder();
            sbscrips.AppendFormat(" b.cBenDPId = '{0}'", SqlText(param.BenID));
            sbscrips.AppendFormat(" AND b.cBenDPAcNo = '{0}'", SqlText(param.BenCode));

            // The branch, region and zone arguments are passed through unchanged; Pledgesummary
            // decides how they narrow the result.
            dtpledge = objpledge.Pledgesummary(10, param.tdHoldingupto, param.tdTransferDate, objldclasslibrary, sbscrips.ToString(), param.nEntireBranch, param.FilteredBranch,
                param.nEntireregion, param.cRegion, param.nEntirezone, param.cZone);
            strErrormsg = objldclasslibrary.gcErrormessage;
            if (ErrorHelper.HasError(strErrormsg))
                throw new Exception(strErrormsg);
            return dtpledge;

        }
        /// <summary>
        /// Saves the summary rows listed in the XML file. The value returned is gcErrormessage read
        /// after the save, not the string the save itself returns. On success the caller therefore
        /// receives whatever message the save left on the shared object.
        /// </summary>
        public string SavepledgeSummaryDetails( string tcXmlFile, modPledgeRequestparam param)
        {
            string strErrormsg = string.Empty;
            string strresult = string.Empty;
            Ldcommon.ldclasslibrary loldcommn = new Ldcommon.ldclasslibrary();
            DataTable dtPledgeDetails = new DataTable();
            pledgeholding.pledge objpledge = new pledgeholding.pledge();
            // The agreement and serial numbers go through Convert.ToInt32. A value it cannot turn
            // into an int throws here, before any database work starts.
            strErrormsg = objpledge.SavePledgedetails(objldclasslibrary, tcXmlFile, param.PledgeeID, param.PledgeeCode,
                                                  param.tdExecDate,param.tdTransferDate,
                                                  Convert.ToInt32(param.tnAgreemnetno),
                                                  Convert.ToInt32(param.tnPledgeSerialno)
                                                  );
            strresult = objldclasslibrary.gcErrormessage;
            if (ErrorHelper.HasError(strresult))
                throw new Exception(strresult);
            return strresult;
        }




        /// <summary>
        /// Function Name       : SavePledgedetails
        /// Function Description: SavePledgedetails
        /// Return Value        : string
        /// </summary>
        /// <param cc="">Database gateway connection</param>

        public string SavePledgedetails(Ldcommon.ldclasslibrary loLdcommon, string tcXmlfile, string tcPledgeBenDpid,
                                        string tcPledgeBendpcode, DateTime tdExecutiondate, DateTime tdTransferdate,
                                        int tnAgreemnetno,int tnPledgeSerialno)
        {

            // Declared outside the try block so the catch block can write the statement text to
            // the error log. It stays null when the failure happens before the INSERT text is
            // built.
            string lcSqlrt = null;
            OracleCommand loCommand = loLdcommon.gcConn.CreateCommand();
            OracleTransaction ltran = null;
            DataTable dttable;
            List<Double> lnbalnceQty;
            List<string> lcisin, lcscripname, lcscrip_cd, lcexDate, lctransferDate;
            OracleParameter prmDecQty, prmIsin, prmDate, prmcSecurityType, prmcScripcode, prmctransferdate;
            int i;
            #region checkParameter
            try
            {
                // The order of the checks matters. An unopened connection returns at once with
                // nothing to close, while each later failure closes the open connection before
                // returning null.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "DataBase Connection State Fails. Please, check Database Connection.";
                    return null;
                }
                // Passes when the OS is 32-bit or the process is 64-bit, and fails only for a
                // 32-bit process on a 64-bit OS. For example, a 64-bit process on a 64-bit OS and
                // a 32-bit process on a 32-bit OS both continue.
                if (!(!Environment.Is64BitOperatingSystem || Environment.Is64BitProcess))
                {
                    loLdcommon.gcErrormessage = "Please set platform as x64 in project setting to run this process";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // The path must name an existing file on this machine. The message embeds the path
                // so the error text shows which file was missing.
                if (!System.IO.File.Exists(tcXmlfile))
                {
                    loLdcommon.gcErrormessage = "File doesn't exists" + tcXmlfile + " Physical path of Xml file";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;



                }
                dttable = new DataTable();
                // Columns such as NETQTY, ISIN, SCRIP_CD, exDate and transferDate come from the
                // XML. If the table lacks one of them, the loop below throws and ends in the catch
                // block.
                ReadXmlFile(dttable, tcXmlfile);
                // A file that parses to zero rows is treated as having no pledge detail: the
                // message is set, the connection closed and null returned, before any transaction
                // has started.
                if (dttable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Pledge detail Does not Exists...";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                lnbalnceQty = new List<Double>();
                lcisin = new List<string>();
                lcscripname = new List<string>();
                lcscrip_cd = new List<string>();
                lcexDate = new List<string>();
                lctransferDate = new List<string>();
                // With BindByName set below, each parameter is matched to its :name placeholder in
                // the statement text. Only the names, not the order of the Add calls, decide which
                // array feeds which placeholder.
                prmDecQty = new OracleParameter("pnnetqty", OracleDbType.Double);

                prmIsin = new OracleParameter("pcsecuritytype", OracleDbType.Char);
                prmDate = new OracleParameter("pddate", OracleDbType.Char);
                prmcSecurityType = new OracleParameter("scripname", OracleDbType.Char);
                prmcScripcode = new OracleParameter("scripcode", OracleDbType.Char);
                prmctransferdate = new OracleParameter("ptransferdate", OracleDbType.Char);
                // The transaction starts only after every validation has passed, so none of the
                // early returns above leaves a transaction open.
                ltran = loLdcommon.gcConn.BeginTransaction();

                loCommand.CommandType = CommandType.Text;
                loCommand.BindByName = true;
                // Keeps only rows whose NETQTY is above zero and adds to all six lists together,
                // so index k in every list describes the same XML row. With quantities 50, 0 and
                // -3, only the first row is kept and each list ends with one element.
                for (i = 0; i <= dttable.Rows.Count - 1; i++)
                {
                    if (Convert.ToDouble(dttable.Rows[i]["NETQTY"]) > 0)
                    {
                        lcscrip_cd.Add(Convert.ToString(dttable.Rows[i]["ISIN"]));
                        lcscripname.Add(Convert.ToString(dttable.Rows[i]["SCRIP_CD"]));
                        lcisin.Add(Convert.ToString(dttable.Rows[i]["ISIN"]));
                        lnbalnceQty.Add(Convert.ToDouble(dttable.Rows[i]["NETQTY"]));
                        lcexDate.Add(Convert.ToString(dttable.Rows[i]["exDate"]));
                        lctransferDate.Add(Convert.ToString(dttable.Rows[i]["transferDate"]));
                    }
                }
                // When no row has a positive quantity, nothing is inserted, yet the transaction is
                // still committed and the success string is returned.
                if (lcscrip_cd.Count > 0)
                {
                    // Values that are the same for every row are written into the text as
                    // literals: firm, execution date, pledgee DP id and code, agreement number,
                    // serial and transfer date. The per-row values are the :name placeholders
                    // filled from arrays, and doctype and uploadstatus are fixed literals.
                    lcSqlrt = "INSERT INTO pledout_bo_confirmdetail(";
                    lcSqlrt = lcSqlrt + "  cfirmno,pledgedate,cPledgeBenDpid,cPledgeBendpcode,nagreementno,nserialno,respondtransferdate,";
                    lcSqlrt = lcSqlrt + "  cscripcode,cscripname,nqty,cisin,exdate,transferdate,doctype,uploadstatus ) ";
                    lcSqlrt = lcSqlrt + "  VALUES ( ";
                    // Dates are formatted as dd-MM-yyyy in C# and read back in TO_DATE with the
                    // matching DD-MM-YYYY mask, so the two masks must change together. The time
                    // part is dropped.
                    lcSqlrt = lcSqlrt + "  '" + SqlText(loLdcommon.gcFirmnumber) + "',TO_DATE('" + tdExecutiondate.ToString("dd-MM-yyyy") + "','DD-MM-YYYY'),";
                    lcSqlrt = lcSqlrt + "  '" + SqlText(tcPledgeBenDpid) + "','" + SqlText(tcPledgeBendpcode) + "',";
                    lcSqlrt = lcSqlrt + "  " + tnAgreemnetno + "," + tnPledgeSerialno + ",TO_DATE('" + tdTransferdate.ToString("dd-MM-yyyy") + "','DD-MM-YYYY'), :scripcode, :scripname, :pnnetqty, :pcsecuritytype, :pddate, :ptransferdate, 'UnPledge', 'Recived' )";
                    loCommand.CommandText = lcSqlrt;
                    // ArrayBindCount is the number of kept rows. Every bound array has that same
                    // length because the lists grew together, and the single ExecuteNonQuery
                    // inserts one row per element.
                    loCommand.ArrayBindCount = Convert.ToInt32(lcscrip_cd.Count);
                    loCommand.Parameters.Clear();
                    loCommand.Parameters.Add(prmctransferdate).Value = lctransferDate.ToArray();
                    loCommand.Parameters.Add(prmDate).Value = lcexDate.ToArray();
                    loCommand.Parameters.Add(prmIsin).Value = lcscrip_cd.ToArray();
                    loCommand.Parameters.Add(prmcScripcode).Value = lcscripname.ToArray();
                    loCommand.Parameters.Add(prmcSecurityType).Value = lcscripname.ToArray();
                    loCommand.Parameters.Add(prmDecQty).Value = lnbalnceQty.ToArray();
                    loCommand.ExecuteNonQuery();
                }

                // Commits the insert. Success returns a fixed string, while failures come back as
                // null with gcErrormessage set.
                ltran.Commit();

                return "1898:Successfully Updated";
            }
            #endregion
            catch (Exception erb)
            {
                int lcexception = 0;
                // Tries to read a number that follows the word line in the stack trace. When the
                // trace has no such text, or the text sits at position zero, lcexception stays 0.
                if (Regex.IsMatch(erb.StackTrace, "line"))
                {
                    if (Regex.Match(erb.StackTrace, "line").Index > 0)
                    {
                        lcexception = Convert.ToInt32(erb.StackTrace.Substring(erb.StackTrace.IndexOf("line", 0) + 6));
                    }
                }
                // The message carries the exception text, this method's name and lcexception, and
                // it replaces whatever gcErrormessage held before.
                loLdcommon.gcErrormessage = "Error : \r\n" + erb.Message + Environment.NewLine + " at : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " line no: " + lcexception;
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Logs the SQL text built so far, which is null if the failure came before it was
                // built, along with the user id joined to the login IP address. The firm number
                // here is read from the class field objldclasslibrary, not from loLdcommon.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, erb.StackTrace, loLdcommon.gcErrormessage, objldclasslibrary.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlrt);
                // Null is the failure signal; callers find the reason in gcErrormessage.
                return null;
            }


        }




        /// <summary>
        /// Records the pledge response in history, then saves it through pledgeholding.pledge and
        /// rethrows any error text left on the shared object.
        /// </summary>
        public string SavePledgeResponce(string tcXmlFile, modPledgeRequestparam param)
        {
            string strErrormsg = string.Empty;
            string strresult = string.Empty;
            Ldcommon.ldclasslibrary loldcommn = new Ldcommon.ldclasslibrary();
            DataTable dtPledgeDetails = new DataTable();
            pledgeholding.pledge objpledge = new pledgeholding.pledge();
            // The history status is CONFIRMED only when tcUserAction is exactly ~ and REJECTED for
            // any other value. tcUserAction itself is passed to the save unchanged.
            SavingHistoryOption(param.FormType, Convert.ToString(param.tnPledgeSerialno), param.BenID, param.BenCode, param.PledgeeID, param.PledgeeCode,
           param.tcUserAction == "~" ? "CONFIRMED" : "REJECTED");
            strErrormsg = objpledge.SavePledgeResponce(objldclasslibrary, tcXmlFile, param.PledgeeID, param.PledgeeCode,
                                                     param.BenID, param.BenCode, Convert.ToInt32(param.tnPledgeSerialno),param.tcUserAction);
            strresult = objldclasslibrary.gcErrormessage;
            if (ErrorHelper.HasError(strresult))
                throw new Exception(strresult);
            return strresult;
        }


        /// <summary>
        /// Function Name       : SavePledgeResponce
        /// Function Description: Save the Responce for particular pledge
        /// Return Value        : string
        /// Argument            : tcXmlfile
        /// Argument            : tcUserAction
        /// </summary>
        public string SavePledgeResponce(Ldcommon.ldclasslibrary loLdcommon, string tcXmlfile, string tcPledgeBenDpid,
            string tcPledgeBendpcode, string tcBenDpid, string tcBenDpcode, int tnPledgeSerialno, string tcUserAction)
        {

            string lcSqlrt = null;
            OracleCommand loCommand = loLdcommon.gcConn.CreateCommand();
            OracleTransaction ltran = null;
            DataTable dttable;
            List<double> lnbalnceQty;
            List<string> lcscrip_cd;
            List<int> lnPledgeSerial;
            OracleParameter prmDecQty, prmcScripcode, prmctransferdate;
            int i;
            #region checkParameter
            // Runs the same checks in the same order as SavePledgedetails: connection, bitness,
            // file, then rows. A transaction opens only after all of them pass.
            try
            {
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "DataBase Connection State Fails. Please, check Database Connection.";
                    return null;
                }
                if (!(!Environment.Is64BitOperatingSystem || Environment.Is64BitProcess))
                {
                    loLdcommon.gcErrormessage = "Please set platform as x64 in project setting to run this process";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                if (!System.IO.File.Exists(tcXmlfile))
                {
                    loLdcommon.gcErrormessage = "File doesn't exists" + tcXmlfile + " Physical path of Xml file";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                dttable = new DataTable();
                ReadXmlFile(dttable, tcXmlfile);
                if (dttable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Pledge detail doesn't exists...";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                lnbalnceQty = new List<double>();
                lcscrip_cd = new List<string>();
                lnPledgeSerial = new List<int>();
                // The placeholders in the UPDATE texts below are matched by name. The confirm
                // branch uses :pnnetqty, :ptransferdate and :pddate, and the reject branch uses
                // only :pddate.
                prmDecQty = new OracleParameter("pnnetqty", OracleDbType.Double);
                prmcScripcode = new OracleParameter("pddate", OracleDbType.Char);
                prmctransferdate = new OracleParameter("ptransferdate", OracleDbType.NChar);

                ltran = loLdcommon.gcConn.BeginTransaction();

                loCommand.CommandType = CommandType.Text;
                loCommand.BindByName = true;


                // Only the exact, case-sensitive text CONFIRMED takes the confirm branch. Any
                // other value, including null or an empty string, runs the reject branch.
                if (tcUserAction == "CONFIRMED")
                {
                    for (i = 0; i <= dttable.Rows.Count - 1; i++)
                    {
                        // The confirm branch keeps only rows with PNNETQTY above zero and grows
                        // three lists in step, so their elements line up by index.
                        if (Convert.ToDouble(dttable.Rows[i]["PNNETQTY"]) > 0)
                        {
                            // The EXPRIYDATE value is what each array element uses to pick rows,
                            // through the :pddate match on respondexdate.
                            lcscrip_cd.Add(Convert.ToString(dttable.Rows[i]["EXPRIYDATE"]));

                            lnbalnceQty.Add(Convert.ToDouble(dttable.Rows[i]["PNNETQTY"]));
                            lnPledgeSerial.Add(Convert.ToInt32(dttable.Rows[i]["PNPLEDGESERIALNO"]));


                        }
                    }
                    if (lcscrip_cd.Count > 0)
                    {

                        lcSqlrt = "";
                        // The ISINMASTER subqueries are correlated with each target row's own
                        // RESPONDCISIN. Security type and short name therefore come from the ISIN
                        // already stored on that row, not from the XML.
                        lcSqlrt = lcSqlrt + "UPDATE PLEDOUT_BO_CONFIRMDETAIL SET ";

                        lcSqlrt = lcSqlrt + " TRANSFERDATE = :ptransferdate, ";
                        lcSqlrt = lcSqlrt + "UPLOADSTATUS = 'CONFIRMED',";
                        lcSqlrt = lcSqlrt + "Respondcsecuritytype =(SELECT CISINTYPE FROM ISINMASTER WHERE CISIN = RESPONDCISIN),";
                        lcSqlrt = lcSqlrt + "Respondcscripcode = (SELECT CSHRTNAME FROM ISINMASTER WHERE CISIN = RESPONDCISIN),";
                        lcSqlrt = lcSqlrt + "Respondnqty = :pnnetqty ";
                        lcSqlrt = lcSqlrt + " where ";
                        // The firm, beneficiary, pledgee and serial tests are literals shared by
                        // all elements. Only respondexdate varies, so one element updates every
                        // row of this pledge whose respondexdate equals that element's value,
                        // which can be several rows.
                        lcSqlrt = lcSqlrt + " cfirmno='" + SqlText(loLdcommon.gcFirmnumber) + "'";
                        lcSqlrt = lcSqlrt + " and cbenentity = '" + SqlText(tcBenDpid) + "'";
                        lcSqlrt = lcSqlrt + " and cbendpcode = '" + SqlText(tcBenDpcode) + "'";
                        lcSqlrt = lcSqlrt + " and nserialno= " + tnPledgeSerialno + "";
                        lcSqlrt = lcSqlrt + " and cPledgeBenDpid= '" + SqlText(tcPledgeBenDpid) + "'";
                        lcSqlrt = lcSqlrt + " and cPledgeBendpcode= '" + SqlText(tcPledgeBendpcode) + "'";
                        lcSqlrt = lcSqlrt + " and respondexdate = :pddate";


                        loCommand.CommandText = lcSqlrt;
                        // One array element per kept row; ExecuteNonQuery runs the UPDATE once per
                        // element inside the open transaction.
                        loCommand.ArrayBindCount = Convert.ToInt32(lcscrip_cd.Count);
                        loCommand.Parameters.Clear();
                        loCommand.Parameters.Add(prmDecQty).Value = lnbalnceQty.ToArray();
                        loCommand.Parameters.Add(prmctransferdate).Value = lnPledgeSerial.ToArray();
                        loCommand.Parameters.Add(prmcScripcode).Value = lcscrip_cd.ToArray();
                        int lne = loCommand.ExecuteNonQuery();
                    }
                }
                else
                {
                    // The reject branch takes every XML row whatever its quantity, and collects
                    // only EXPRIYDATE.
                    for (i = 0; i <= dttable.Rows.Count - 1; i++)
                    {


                        lcscrip_cd.Add(Convert.ToString(dttable.Rows[i]["EXPRIYDATE"]));

                    }
                    if (lcscrip_cd.Count > 0)
                    {

                        lcSqlrt = "";
                        // Rejection marks rows REJECTED and clears the response columns, setting
                        // the text columns to '' and the quantity to 0. Oracle stores '' as NULL.
                        // Rows are matched through :pddate, as in the confirm branch.
                        lcSqlrt = lcSqlrt + "UPDATE PLEDOUT_BO_CONFIRMDETAIL SET ";
                        lcSqlrt = lcSqlrt + "UPLOADSTATUS = 'REJECTED',";
                        lcSqlrt = lcSqlrt + "Respondcsecuritytype ='',";
                        lcSqlrt = lcSqlrt + "Respondcscripcode = '',";
                        lcSqlrt = lcSqlrt + "Respondnqty = 0,";
                        lcSqlrt = lcSqlrt + "Respondcisin= '',";
                        lcSqlrt = lcSqlrt + "Respondexdate ='',";
                        lcSqlrt = lcSqlrt + "Respondtransferdate =''";
                        lcSqlrt = lcSqlrt + " where ";
                        lcSqlrt = lcSqlrt + " cfirmno='" + SqlText(loLdcommon.gcFirmnumber) + "'";
                        lcSqlrt = lcSqlrt + " and cbenentity = '" + SqlText(tcBenDpid) + "'";
                        lcSqlrt = lcSqlrt + " and cbendpcode = '" + SqlText(tcBenDpcode) + "'";
                        lcSqlrt = lcSqlrt + " and nserialno= " + tnPledgeSerialno + "";
                        lcSqlrt = lcSqlrt + " and cPledgeBenDpid= '" + SqlText(tcPledgeBenDpid) + "'";
                        lcSqlrt = lcSqlrt + " and cPledgeBendpcode= '" + SqlText(tcPledgeBendpcode) + "'";
                        lcSqlrt = lcSqlrt + " and respondexdate = :pddate";


                        loCommand.CommandText = lcSqlrt;
                        loCommand.ArrayBindCount = Convert.ToInt32(lcscrip_cd.Count);
                        loCommand.Parameters.Clear();

                        // Only :pddate appears in this statement, so only its array is bound.
                        loCommand.Parameters.Add(prmcScripcode).Value = lcscrip_cd.ToArray();
                        loCommand.ExecuteNonQuery();
                    }

                }
                // One commit covers whichever branch ran. When no element was collected there is
                // nothing to write, and the success string is still returned.
                ltran.Commit();
                return "1898:Successfully Updated";
            }
            #endregion
            catch (Exception erb)
            {
                int lcexception = 0;
                if (Regex.IsMatch(erb.StackTrace, "line"))
                {
                    if (Regex.Match(erb.StackTrace, "line").Index > 0)
                    {
                        lcexception = Convert.ToInt32(erb.StackTrace.Substring(erb.StackTrace.IndexOf("line", 0) + 6));
                    }
                }
                loLdcommon.gcErrormessage = "Error : \r\n" + erb.Message + Environment.NewLine + " at : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " line no: " + lcexception;
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, erb.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlrt);
                return null;
            }


        }

        public DataSet getUnpledgeReqDetails(modPledgeRequestparam param)
        {
            string strErrormsg = string.Empty;
            pledgeholding.pledge objpledge = new pledgeholding.pledge();
            DataSet dsPledgeInfo = new DataSet();
            // Writes a PROCESSING history entry before the lookup, with FormType choosing the
            // narration wording and code.
            SavingHistoryOption(param.FormType, Convert.ToString(param.tnPledgeSerialno), param.BenID, param.BenCode, param.PledgeeID, param.PledgeeCode, "PROCESSING");
            // A FormType of PLEDGEE asks UnPledgeInformation for selection 2. Any other FormType,
            // including null, asks for selection 1.
            dsPledgeInfo = objpledge.UnPledgeInformation(param.FormType == "PLEDGEE" ? 2 : 1, objldclasslibrary, param.BenID, param.BenCode, param.PledgeeID, param.PledgeeCode, Convert.ToInt32(param.tnPledgeSerialno));
            strErrormsg = objldclasslibrary.gcErrormessage;
            if (ErrorHelper.HasError(strErrormsg))
                throw new Exception(strErrormsg);
            return dsPledgeInfo;

        }
        

        /// <summary>
        /// Function Name       : UnPledgeInformation
        /// Function Description: Unpledge request details of the beneficiary and the pledgee
        /// Return Value        : DataSet
        /// </summary>
        /// <param cc="">Database gateway connection</param>

        public DataSet UnPledgeInformation(int tnAngleselection, Ldcommon.ldclasslibrary loldclasslibrary,
            string tcBendpid, string tcBendpcode, string tcPledgeedpid, string tcPledgeedpcode, int tnPledgeserial = 0)
        {
            string lccommand = string.Empty;
            DataSet dsPledgeInfo;
            DataTable dtPledgeBenInfo, dtPledgeeInfo;
            string lcbranchbind;
            string lccond;
            #region checkParameter
            try
            {
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = "DataBase Connection State Fails. Please, check Database Connection.";
                    return null;
                }
                if (!(!Environment.Is64BitOperatingSystem || Environment.Is64BitProcess))
                {
                    loldclasslibrary.gcErrormessage = "Please set platform as x64 in project setting to run this process";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                // Both tables are created up front and both are added to the result. With
                // selection 1 the PledgeeDetails table is therefore present but empty.
                dsPledgeInfo = new DataSet();
                dtPledgeBenInfo = new DataTable();
                dtPledgeeInfo = new DataTable();

                // Both filter fragments start empty, so users outside the branch rule below get no
                // branch or code restriction.
                lcbranchbind = "";
                lccond = "";


                // The branch filter applies only when gcBranchid starts with B and is not B00000.
                // For example, B00012 gets a filter, while B00000 or an id starting with another
                // letter gets none.
                if ((loldclasslibrary.gcBranchid.Substring(0, 1) == "B") && (loldclasslibrary.gcBranchid != "B00000"))
                {
                    // A gnSubho of 1 builds an IN list from gaSubbranchho. Any other value falls
                    // to the single gcBranchcode test further down.
                    if (loldclasslibrary.gnSubho == 1)
                    {
                        int lnFunI = 0;
                        lcbranchbind = "  AND ( a.ncurrbrkposno IN (";

                        // Quotes each code and adds a comma when the next entry is not blank. At
                        // the first blank next entry it closes the list with two parentheses and
                        // stops. With entries B1, B2 and a blank, the fragment becomes  AND (
                        // a.ncurrbrkposno IN ('B1','B2')).
                        for (lnFunI = 0; lnFunI <= loldclasslibrary.gaSubbranchho.Length - 1; lnFunI++)
                        {
                            lcbranchbind = lcbranchbind + "'" + loldclasslibrary.gaSubbranchho[lnFunI] + "'";
                            if (((lnFunI + 1) <= (loldclasslibrary.gaSubbranchho.Length - 1)))
                            {
                                if ((loldclasslibrary.gaSubbranchho[(lnFunI + 1)].Trim() != string.Empty))
                                {
                                    lcbranchbind = lcbranchbind + ",";
                                }
                                else
                                {
                                    lcbranchbind = lcbranchbind + "))";
                                    break;
                                }
                            }
                        }

                        // The negated chain of != 1 tests is true when at least one of the seven
                        // filter flags equals 1. Only then is the OR ( a.csauda IN (...)) fragment
                        // built from gaSubbranchcode.
                        if (!((loldclasslibrary.gnFamilyfilter != 1)
                            && (loldclasslibrary.gnSubFamilyfilter != 1)
                            && (loldclasslibrary.gnDealerfilter != 1)
                            && (loldclasslibrary.gnTeamleaderfilter != 1)
                            && (loldclasslibrary.gnIntroducerfilter != 1)
                            && (loldclasslibrary.gnRelationshipfilter != 1)
                            && (loldclasslibrary.gnCurDealerfilter != 1)))
                        {
                            lnFunI = 0;
                            lccond = lccond + "  OR ( a.csauda IN (";
                            for (lnFunI = 0; (lnFunI <= (loldclasslibrary.gaSubbranchcode.Length - 1)); lnFunI = (lnFunI + 1))
                            {
                                // The first flag that is 1, in the order tested, picks the element
                                // form. The family and sub-family flags insert a subquery on
                                // famgrpmaster by head code or by category code; every other case
                                // inserts the code as a quoted literal.
                                if ((loldclasslibrary.gnFamilyfilter == 1))
                                    lccond = lccond + " (SELECT cfamilycode from famgrpmaster WHERE cfamilyheadcode = '" + loldclasslibrary.gaSubbranchcode[lnFunI] + "')";
                                else if ((loldclasslibrary.gnSubFamilyfilter == 1))
                                    lccond = lccond + " (SELECT cfamilycode from famgrpmaster WHERE cfamilycatcode='" + loldclasslibrary.gaSubbranchcode[lnFunI] + "')";
                                else if ((loldclasslibrary.gnDealerfilter == 1))
                                    lccond = lccond + "'" + loldclasslibrary.gaSubbranchcode[lnFunI] + "'";
                                else if ((loldclasslibrary.gnCurDealerfilter == 1))
                                    lccond = lccond + "'" + loldclasslibrary.gaSubbranchcode[lnFunI] + "'";
                                else if ((loldclasslibrary.gnTeamleaderfilter == 1))
                                    lccond = lccond + "'" + loldclasslibrary.gaSubbranchcode[lnFunI] + "'";
                                else if ((loldclasslibrary.gnIntroducerfilter == 1))
                                    lccond = lccond + "'" + loldclasslibrary.gaSubbranchcode[lnFunI] + "'";
                                else
                                    lccond = lccond + "'" + loldclasslibrary.gaSubbranchcode[lnFunI] + "'";
                                // Ends the list the same way as the branch list above: a comma
                                // before a non-blank next code, and two closing parentheses and a
                                // stop at the first blank one.
                                if (((lnFunI + 1)
                                            <= (loldclasslibrary.gaSubbranchcode.Length - 1)))
                                {
                                    if ((loldclasslibrary.gaSubbranchcode[(lnFunI + 1)].Trim() != string.Empty))
                                        lccond = lccond + ",";
                                    else
                                    {
                                        lccond = lccond + "))";
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        lcbranchbind = "  AND a.ncurrbrkposno = '" + loldclasslibrary.gcBranchcode + "'";
                    }
                }
                // Selections 1 and 2 build different SELECT texts; any other value leaves
                // lccommand empty.
                switch (tnAngleselection)
                {
                    case 1:
                        lccommand = "SELECT  ";
                        lccommand = lccommand + " p.cfirmno AS Cfirmno, p.cBenDpId as PledgorDpId, p.cBenDpAcNo AS PledgorClientId, ";
                        lccommand = lccommand + " b.cPamName1 AS Pangeneratortransferorname, i.cShrtname AS Cscripname, i.CISINTYPE AS Csecuritytype, ";
                        lccommand = lccommand + " p.cIsin AS Cisin, p.nBalProQty AS Nqty, TRUNC(c.dPledgeDate) AS Athcllpdate, ";
                        lccommand = lccommand + " c.cPledgeBenDPId AS Pledgedpid, c.cPledgeBenAcno AS Pledgeclid, ";
                        lccommand = lccommand + " (case WHEN c.cStatus IS NULL THEN 'Approved' else c.cStatus END) as cStatus ";
                        // p is the UNION of four holding tables projected onto the same five
                        // columns. UNION also removes rows that are identical across them.
                        lccommand = lccommand + " FROM (SELECT cFirmNo,cBenDPId,cBenDpAcNo,cIsin,nBalProQty FROM Pm_Vault UNION SELECT cFirmNo,cBenDPId,cBenDpAcNo,cIsin,nBalProQty FROM Pm_Hyp";
                        lccommand = lccommand + " UNION SELECT cFirmNo,cBenDPId,cBenDpAcNo,cIsin,nBalProQty FROM TM_Vault UNION SELECT cFirmNo,cBenDPId,cBenDpAcNo,cIsin,nBalProQty FROM tm_hyp) p ";
                        lccommand = lccommand + " LEFT JOIN bendets b ON (p.cBenDPId = b.cBenDPId AND p.cBenDpAcNo = b.cBenDPAcNo) ";
                        lccommand = lccommand + " LEFT JOIN isinmaster i ON (p.cIsin = i.cIsin) ";
                        // Pledgein_Vd is joined on firm, on ISIN and on cScrollData equal to the
                        // beneficiary DP id. A null cStatus is shown as Approved.
                        lccommand = lccommand + " LEFT JOIN Pledgein_Vd c ON (p.cFirmNo = c.cFirmNo AND p.cBenDPId = c.cScrollData AND p.cIsin = c.cIsin) ";
                        lccommand = lccommand + " WHERE p.cFirmNo = '" + SqlText(loldclasslibrary.gcFirmnumber) + "'";
                        lccommand = lccommand + " AND p.cBenDPId ='" + SqlText(tcBendpid) + "'";
                        lccommand = lccommand + " AND p.cBenDpAcNo ='" + SqlText(tcBendpcode) + "'";
                        // nvl maps a missing serial to 0, so the default tnPledgeserial of 0
                        // matches pledge rows stored without a serial.
                        lccommand = lccommand + " AND nvl(c.nplgserial,0)= " + tnPledgeserial + "";
                        // These tests on c keep only rows where Pledgein_Vd matched. A row with no
                        // match has null c columns and fails them, despite the LEFT JOIN.
                        lccommand = lccommand + " AND c.cPledgeBenDPId ='" + SqlText(tcPledgeedpid) + "'";
                        lccommand = lccommand + " AND c.cPledgeBenacno ='" + SqlText(tcPledgeedpcode) + "'";
                        // Beneficiary accounts must have status A or S. The branch and code
                        // fragments built above are appended right after this test.
                        lccommand = lccommand + " AND b.cBenAccStatus IN ('A','S') " + lcbranchbind + lccond;
                        lccommand = lccommand + " AND c.cFirmNo = '" + SqlText(loldclasslibrary.gcFirmnumber) + "'";
                        lccommand = lccommand + " AND p.nBalProQty > 0 ";
                        lccommand = lccommand + " ORDER BY p.cIsin ";
                        break;
                    // Selection 2 adds the safekeeping account name, two names from FGETNAME on
                    // csdlinfo PLEDGETXN/APD entries, and remarks from the PLEDGEGEN/REMARKS
                    // entry. Unlike selection 1 it has no serial test and no c.cFirmNo test, so
                    // tnPledgeserial does not narrow it.
                    case 2:
                        lccommand = "SELECT ";
                        lccommand = lccommand + " p.cfirmno AS Cfirmno, p.cBenDpId as PledgorDpId, p.cBenDpAcNo AS PledgorClientId, ";
                        lccommand = lccommand + " b.cPamName1 AS Pangeneratortransferorname, ";
                        lccommand = lccommand + " b.cSafkeepdpbenid, safkeepbo.cPamName1 AS safkeepbo_name, ";
                        lccommand = lccommand + " FGETNAME(Part1.cPamCode2,Part1.cFirmno) AS auditor_name1, FGETNAME(Part1.cPamCode4,Part1.cFirmno) AS auditor_name2, ";
                        lccommand = lccommand + " i.cShrtname AS Cscripname, i.CISINType AS Csecuritytype, p.cIsin AS Cisin, p.nBalProQty AS Nqty, ";
                        lccommand = lccommand + " TRUNC(c.dPledgeDate) AS Athcllpdate, c.cPledgeBenDPId AS Pledgedpid, c.cPledgeBenAcno AS Pledgeclid, gl.cPamCode5 AS remarks, ";
                        lccommand = lccommand + " (case WHEN c.cStatus IS NULL THEN 'Approved' else c.cStatus END) as cStatus ";
                        lccommand = lccommand + " FROM (SELECT cFirmNo,cBenDPId,cBenDpAcNo,cIsin,nBalProQty FROM Pm_Vault UNION SELECT cFirmNo,cBenDPId,cBenDpAcNo,cIsin,nBalProQty FROM Pm_Hyp";
                        lccommand = lccommand + " UNION SELECT cFirmNo,cBenDPId,cBenDpAcNo,cIsin,nBalProQty FROM TM_Vault UNION SELECT cFirmNo,cBenDPId,cBenDpAcNo,cIsin,nBalProQty FROM tm_hyp) p ";
                        lccommand = lccommand + " LEFT JOIN bendets b ON (p.cBenDPId = b.cBenDPId AND p.cBenDpAcNo = b.cBenDPAcNo) ";
                        lccommand = lccommand + " LEFT JOIN bendets safkeepbo ON (b.cSafkeepdpbenid = safkeepbo.cBenDPId) ";
                        lccommand = lccommand + " LEFT JOIN isinmaster i ON (p.cIsin = i.cIsin) ";
                        lccommand = lccommand + " LEFT JOIN Pledgein_Vd c ON (p.cFirmNo = c.cFirmNo AND p.cBenDPId = c.cScrollData AND p.cIsin = c.cIsin) ";
                        lccommand = lccommand + " LEFT JOIN csdlinfo Part1 ON (Part1.Cfamilycode = c.Cfirmno AND Part1.nflag = c.nplgserial AND Part1.cScrollno = c.cPledgeBendpid AND Part1.Cptype = 'PLEDGETXN' AND Part1.cParam = 'APD') ";
                        lccommand = lccommand + " LEFT JOIN csdlinfo gl ON (c.cFirmNo = gl.Cfamilycode AND c.nPlgserial = gl.nFlag AND gl.Cptype = 'PLEDGEGEN' AND gl.cParam = 'REMARKS') ";
                        lccommand = lccommand + " WHERE p.cFirmNo = '" + SqlText(loldclasslibrary.gcFirmnumber) + "'";
                        lccommand = lccommand + " AND p.cBenDPId ='" + SqlText(tcBendpid) + "'";
                        lccommand = lccommand + " AND p.cBenDpAcNo ='" + SqlText(tcBendpcode) + "'";
                        lccommand = lccommand + " AND c.cPledgeBenDPId ='" + SqlText(tcPledgeedpid) + "'";
                        lccommand = lccommand + " AND c.cPledgeBenacno ='" + SqlText(tcPledgeedpcode) + "'";
                        lccommand = lccommand + " AND b.cBenAccStatus IN ('A','S') " + lcbranchbind + lccond;
                        lccommand = lccommand + " AND p.nBalProQty > 0 ";
                        lccommand = lccommand + " ORDER BY p.cIsin ";
                        break;
                    default:
                        break;

                }



                // Runs the first query into BenDetails. Zero rows end the method with a message
                // and null, so the second query does not run.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lccommand, loldclasslibrary.gcConn);
                int nAdd = loldclasslibrary.moDataadapter.Fill(dtPledgeBenInfo);
                if (dtPledgeBenInfo.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "Data doesn't exists..";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                // Only selection 2 loads PledgeeDetails, from the reclg sent and received tables.
                // A row is marked Rejected when a received detail with csrlvalue NP exists and
                // Approved otherwise, and sent details count only where ncheckduplicat is '0'.
                if (tnAngleselection == 2)
                {
                    lccommand = "SELECT ";
                    lccommand = lccommand + " x5.cfirmno AS Cfirmno, x5.cbenentity AS Pledgedpid, x5.cbenaccyesno AS Pledgeclid, ";
                    lccommand = lccommand + " x6.cPamName1 AS Pangeneratortransferorname, x1.cscripdesc AS Cscripname, ";
                    lccommand = lccommand + " x1.cISIN AS Cisin, x2.nnetqty AS Nqty, x7.dcreatedon AS Athcllpdate, ";
                    lccommand = lccommand + " (case WHEN x16.csrlvalue IS NULL THEN 'Approved' else 'Rejected' END) as cStatus ";
                    lccommand = lccommand + " FROM isinmaster x1 INNER JOIN reclg_detsent x2 ON (x1.cisin = x2.cisin AND x2.ncheckduplicat = '0') ";
                    lccommand = lccommand + " INNER JOIN reclg_hdrsent x5 ON (x2.cbenecrlgsaccyesno = x5.cbenecrlgsaccyesno AND x2.creclgref = x5.creclgref) ";
                    lccommand = lccommand + " INNER JOIN bendets x6 ON (x5.cbenentity = x6.cbendpid AND x5.cbenaccyesno = x6.cbendpacno) ";
                    lccommand = lccommand + " INNER JOIN reclg_hdrsent x7 ON (x7.cbenecrlgsaccyesno = x2.cbenecrlgsaccyesno AND x7.creclgref = x2.creclgref) ";
                    lccommand = lccommand + " LEFT JOIN reclg_detrcvd x16 ON (x7.cbenecrlgsaccyesno = x16.cbenecrlgsaccyesno AND x7.creclgref = x16.creclgref AND x16.csrlvalue = 'NP') ";
                    lccommand = lccommand + " WHERE x5.cfirmno = '" + SqlText(loldclasslibrary.gcFirmnumber) + "'";
                    lccommand = lccommand + " AND x6.cBenAccStatus IN ('A','S') " + lcbranchbind + lccond;
                    lccommand = lccommand + " ORDER BY x1.cISIN ";
                    loldclasslibrary.moDataadapter = new OracleDataAdapter(lccommand, loldclasslibrary.gcConn);
                    loldclasslibrary.moDataadapter.Fill(dtPledgeeInfo);
                    // On this path gcErrormessage is overwritten with the success text plus the
                    // BenDetails row count, so 3 rows give 1898:Successfully Updated3, and the
                    // connection is closed. With selection 1 neither step happens, and the
                    // connection stays open after a successful return.
                    loldclasslibrary.gcErrormessage = "1898:Successfully Updated" + Convert.ToString(dtPledgeBenInfo.Rows.Count);
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                }
                dtPledgeBenInfo.TableName = "BenDetails";
                dtPledgeeInfo.TableName = "PledgeeDetails";
                dsPledgeInfo.Tables.Add(dtPledgeBenInfo);
                dsPledgeInfo.Tables.Add(dtPledgeeInfo);
                return dsPledgeInfo;
            }
            #endregion
            catch (Exception erb)
            {
                int lcexception = 0;
                if (Regex.IsMatch(erb.StackTrace, "line"))
                {
                    if (Regex.Match(erb.StackTrace, "line").Index > 0)
                    {
                        lcexception = Convert.ToInt32(erb.StackTrace.Substring(erb.StackTrace.IndexOf("line", 0) + 6));
                    }
                }
                // Handles errors as the save methods do, except that the log label is prefixed
                // with Error at and the SELECT text is logged.
                loldclasslibrary.gcErrormessage = "Error : \r\n" + erb.Message + Environment.NewLine + " at : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " line no: " + lcexception;
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                loldclasslibrary.WriteToErrorLog("Error at" + System.Reflection.MethodBase.GetCurrentMethod().Name, erb.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, lccommand);
                return null;
            }

        }


        /// <summary>
        /// Function Name       : UpdateUnpledgerequest
        /// Function Description: Update the unpledge request for particular pledge
        /// Return Value        : string
        /// Argument            : tcXmlFile
        /// </summary>

        public string UpdateUnpledgerequest(string tcXmlFile, modPledgeRequestparam param)
        {
            string strErrormsg = string.Empty;
            string strresult = string.Empty;
            Ldcommon.ldclasslibrary loldcommn = new Ldcommon.ldclasslibrary();
            DataTable dtPledgeDetails = new DataTable();
            // Writes a PROCESSING history entry first, so the entry exists even if the update sent
            // through pledgeholding.pledge then fails and this method rethrows its error text.
            SavingHistoryOption(param.FormType, Convert.ToString(param.tnPledgeSerialno), param.BenID, param.BenCode, param.PledgeeID, param.PledgeeCode, "PROCESSING");
            pledgeholding.pledge objpledge = new pledgeholding.pledge();
            strErrormsg = objpledge.UpdateUnpledgerequest(objldclasslibrary, tcXmlFile, param.PledgeeID, param.PledgeeCode,
                                                     param.BenID, param.BenCode, Convert.ToInt32(param.tnPledgeSerialno), param.tdExecDate);
            strresult = objldclasslibrary.gcErrormessage;
            if (ErrorHelper.HasError(strresult))
                throw new Exception(strresult);
            return strresult;
        }


        /// <summary>
        /// Function Name       : getPledgeResponce
        /// Function Description: Responce details of a particular pledge
        /// Return Value        : DataTable
        /// </summary>
        public DataTable getPledgeResponce(Ldcommon.ldclasslibrary loldclasslibrary, int tnAngleselection, string tcPledgeBenDpid,
            string tcPledgeBendpcode, string tcBenDpid, string tcBendpcode, int tnPledgeserial)
        {
            string lccommand = string.Empty;
            DataTable dtPledgeResponce;
            try
            {
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = "DataBase Connection State Fails. Please, check Database Connection.";
                    return null;
                }
                if (!(!Environment.Is64BitOperatingSystem || Environment.Is64BitProcess))
                {
                    loldclasslibrary.gcErrormessage = "Please set platform as x64 in project setting to run this process";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                // Builds the same two SELECT shapes as UnPledgeInformation but without the branch
                // fragments. Here both selections test the serial and c.cFirmNo, and any selection
                // other than 1 or 2 leaves lccommand empty.
                dtPledgeResponce = new DataTable();
                if (tnAngleselection == 1)
                {
                    lccommand = "SELECT  ";
                    lccommand = lccommand + " p.cfirmno AS Cfirmno, p.cBenDpId as PledgorDpId, p.cBenDpAcNo AS PledgorClientId, ";
                    lccommand = lccommand + " b.cPamName1 AS Pangeneratortransferorname, i.cShrtname AS Cscripname, i.CISINTYPE AS Csecuritytype, ";
                    lccommand = lccommand + " p.cIsin AS Cisin, p.nBalProQty AS Nqty, TRUNC(c.dPledgeDate) AS Athcllpdate, ";
                    lccommand = lccommand + " c.cPledgeBenDPId AS Pledgedpid, c.cPledgeBenAcno AS Pledgeclid, ";
                    lccommand = lccommand + " (case WHEN c.cStatus IS NULL THEN 'Approved' else c.cStatus END) as cStatus ";
                    lccommand = lccommand + " FROM (SELECT cFirmNo,cBenDPId,cBenDpAcNo,cIsin,nBalProQty FROM Pm_Vault UNION SELECT cFirmNo,cBenDPId,cBenDpAcNo,cIsin,nBalProQty FROM Pm_Hyp";
                    lccommand = lccommand + " UNION SELECT cFirmNo,cBenDPId,cBenDpAcNo,cIsin,nBalProQty FROM TM_Vault UNION SELECT cFirmNo,cBenDPId,cBenDpAcNo,cIsin,nBalProQty FROM tm_hyp) p ";
                    lccommand = lccommand + " LEFT JOIN bendets b ON (p.cBenDPId = b.cBenDPId AND p.cBenDpAcNo = b.cBenDPAcNo) ";
                    lccommand = lccommand + " LEFT JOIN isinmaster i ON (p.cIsin = i.cIsin) ";
                    lccommand = lccommand + " LEFT JOIN Pledgein_Vd c ON (p.cFirmNo = c.cFirmNo AND p.cBenDPId = c.cScrollData AND p.cIsin = c.cIsin) ";
                    lccommand = lccommand + " WHERE p.cFirmNo = '" + SqlText(loldclasslibrary.gcFirmnumber) + "'";
                    lccommand = lccommand + " AND p.cBenDPId ='" + SqlText(tcBenDpid) + "'";
                    lccommand = lccommand + " AND p.cBenDpAcNo ='" + SqlText(tcBendpcode) + "'";
                    lccommand = lccommand + " AND nvl(c.nplgserial,0)= " + tnPledgeserial + "";
                    lccommand = lccommand + " AND c.cPledgeBenDPId ='" + SqlText(tcPledgeBenDpid) + "'";
                    lccommand = lccommand + " AND c.cPledgeBenacno ='" + SqlText(tcPledgeBendpcode) + "'";
                    lccommand = lccommand + " AND b.cBenAccStatus IN ('A','S') ";
                    lccommand = lccommand + " AND c.cFirmNo = '" + SqlText(loldclasslibrary.gcFirmnumber) + "'";
                    lccommand = lccommand + " AND p.nBalProQty > 0 ";
                    lccommand = lccommand + " ORDER BY p.cIsin ";
                }
                else if (tnAngleselection == 2)
                {
                    lccommand = "SELECT  ";
                    lccommand = lccommand + " p.cfirmno AS Cfirmno, p.cBenDpId as PledgorDpId, p.cBenDpAcNo AS PledgorClientId, ";
                    lccommand = lccommand + " b.cPamName1 AS Pangeneratortransferorname, ";
                    lccommand = lccommand + " b.cSafkeepdpbenid, safkeepbo.cPamName1 AS safkeepbo_name, ";
                    lccommand = lccommand + " FGETNAME(Part1.cPamCode2,Part1.cFirmno) AS auditor_name1, FGETNAME(Part1.cPamCode4,Part1.cFirmno) AS auditor_name2, ";
                    lccommand = lccommand + " i.cShrtname AS Cscripname, i.CISINTYPE AS Csecuritytype, p.cIsin AS Cisin, p.nBalProQty AS Nqty, ";
                    lccommand = lccommand + " TRUNC(c.dPledgeDate) AS Athcllpdate, c.cPledgeBenDPId AS Pledgedpid, c.cPledgeBenAcno AS Pledgeclid, gl.cPamCode5 AS remarks, ";
                    lccommand = lccommand + " (case WHEN c.cStatus IS NULL THEN 'Approved' else c.cStatus END) as cStatus ";
                    lccommand = lccommand + " FROM (SELECT cFirmNo,cBenDPId,cBenDpAcNo,cIsin,nBalProQty FROM Pm_Vault UNION SELECT cFirmNo,cBenDPId,cBenDpAcNo,cIsin,nBalProQty FROM Pm_Hyp";
                    lccommand = lccommand + " UNION SELECT cFirmNo,cBenDPId,cBenDpAcNo,cIsin,nBalProQty FROM TM_Vault UNION SELECT cFirmNo,cBenDPId,cBenDpAcNo,cIsin,nBalProQty FROM tm_hyp) p ";
                    lccommand = lccommand + " LEFT JOIN bendets b ON (p.cBenDPId = b.cBenDPId AND p.cBenDpAcNo = b.cBenDPAcNo) ";
                    lccommand = lccommand + " LEFT JOIN bendets safkeepbo ON (b.cSafkeepdpbenid = safkeepbo.cBenDPId) ";
                    lccommand = lccommand + " LEFT JOIN isinmaster i ON (p.cIsin = i.cIsin) ";
                    lccommand = lccommand + " LEFT JOIN Pledgein_Vd c ON (p.cFirmNo = c.cFirmNo AND p.cBenDPId = c.cScrollData AND p.cIsin = c.cIsin) ";
                    lccommand = lccommand + " LEFT JOIN csdlinfo Part1 ON (Part1.Cfamilycode = c.Cfirmno AND Part1.nflag = c.nplgserial AND Part1.cScrollno = c.cPledgeBendpid AND Part1.Cptype = 'PLEDGETXN' AND Part1.cParam = 'APD') ";
                    lccommand = lccommand + " LEFT JOIN csdlinfo gl ON (c.cFirmNo = gl.Cfamilycode AND c.nPlgserial = gl.nFlag AND gl.Cptype = 'PLEDGEGEN' AND gl.cParam = 'REMARKS') ";
                    lccommand = lccommand + " WHERE p.cFirmNo = '" + SqlText(loldclasslibrary.gcFirmnumber) + "'";
                    lccommand = lccommand + " AND p.cBenDPId ='" + SqlText(tcBenDpid) + "'";
                    lccommand = lccommand + " AND p.cBenDpAcNo ='" + SqlText(tcBendpcode) + "'";
                    lccommand = lccommand + " AND nvl(c.nplgserial,0)= " + tnPledgeserial + "";
                    lccommand = lccommand + " AND c.cPledgeBenDPId ='" + SqlText(tcPledgeBenDpid) + "'";
                    lccommand = lccommand + " AND c.cPledgeBenacno ='" + SqlText(tcPledgeBendpcode) + "'";
                    lccommand = lccommand + " AND b.cBenAccStatus IN ('A','S') ";
                    lccommand = lccommand + " AND c.cFirmNo = '" + SqlText(loldclasslibrary.gcFirmnumber) + "'";
                    lccommand = lccommand + " AND p.nBalProQty > 0 ";
                    lccommand = lccommand + " ORDER BY p.cIsin ";
                }
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lccommand, loldclasslibrary.gcConn);
                int nAdd = loldclasslibrary.moDataadapter.Fill(dtPledgeResponce);
                if (dtPledgeResponce.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "Data doesn't exists..";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                // Success overwrites gcErrormessage with the success text plus the row count and
                // closes the connection. A later call that uses the same library object then stops
                // at the closed-connection check.
                loldclasslibrary.gcErrormessage = "1898:Successfully Updated" + Convert.ToString(dtPledgeResponce.Rows.Count);
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return dtPledgeResponce;
            }
            catch (Exception erb)
            {
                int lcexception = 0;
                if (Regex.IsMatch(erb.StackTrace, "line"))
                {
                    if (Regex.Match(erb.StackTrace, "line").Index > 0)
                    {
                        lcexception = Convert.ToInt32(erb.StackTrace.Substring(erb.StackTrace.IndexOf("line", 0) + 6));
                    }
                }
                loldclasslibrary.gcErrormessage = "Error : \r\n" + erb.Message + Environment.NewLine + " at : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " line no: " + lcexception;
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name + System.Reflection.MethodBase.GetCurrentMethod().Name, erb.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, lccommand);
                return null;
            }
        }


        /// <summary>
        /// Function Name       : UpdateUnpledgerequest
        /// Function Description: Save the Responce for particular unpledge request
        /// Return Value        : string
        /// Argument            : tcPldegeXmlfile
        /// Argument            : tdExecutiondate
        /// </summary>
        public string UpdateUnpledgerequest(Ldcommon.ldclasslibrary loLdcommon, string tcPldegeXmlfile, string tcPledgeBenDpid,
            string tcPledgeBendpcode, string tcBenDpid, string tcBenDpcode, int tnPledgeSerialno, DateTime tdExecutiondate)
        {
            string lcSqlrt = null;
            OracleCommand loCommand = loLdcommon.gcConn.CreateCommand();
            OracleTransaction ltran = null;
            DataTable dttable;
            List<double> lnbalnceQty;
            List<string> lcscrip_cd, lcRespondisin;
            List<int> lnPledgeSerial;
            OracleParameter prmDecQty, prmIsin, prmcScripcode, prmctransferdate;
            int i;
            #region checkParameter
            try
            {
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "DataBase Connection State Fails. Please, check Database Connection.";
                    return null;
                }
                if (!(!Environment.Is64BitOperatingSystem || Environment.Is64BitProcess))
                {
                    loLdcommon.gcErrormessage = "Please set platform as x64 in project setting to run this process";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                if (!System.IO.File.Exists(tcPldegeXmlfile))
                {
                    loLdcommon.gcErrormessage = "File doesn't exists" + tcPldegeXmlfile + " Physical path of Xml file";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                dttable = new DataTable();
                ReadXmlFile(dttable, tcPldegeXmlfile);
                if (dttable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Pledge detail doesn't exists...";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                lnbalnceQty = new List<double>();
                lcRespondisin = new List<string>();
                lcscrip_cd = new List<string>();
                lnPledgeSerial = new List<int>();
                // The placeholders :respondqty, :pddate, :respondisin and :pnpledgeserial are
                // matched by name. The same four parameter objects are reused by both UPDATE
                // passes.
                prmDecQty = new OracleParameter("respondqty", OracleDbType.Double);
                prmcScripcode = new OracleParameter("pddate", OracleDbType.Char);
                prmIsin = new OracleParameter("respondisin", OracleDbType.Char);
                prmctransferdate = new OracleParameter("pnpledgeserial", OracleDbType.NChar);


                ltran = loLdcommon.gcConn.BeginTransaction();

                loCommand.CommandType = CommandType.Text;
                loCommand.BindByName = true;
                // Keeps rows with PNNETQTY above zero and fills four parallel lists: EXPRIYDATE,
                // quantity, CISIN and PNPLEDGESERIALNO. A row that fails the quantity test adds
                // nothing to any list.
                for (i = 0; i <= dttable.Rows.Count - 1; i++)
                {
                    if (Convert.ToDouble(dttable.Rows[i]["PNNETQTY"]) > 0)
                    {
                        lcscrip_cd.Add(Convert.ToString(dttable.Rows[i]["EXPRIYDATE"]));
                        lnbalnceQty.Add(Convert.ToDouble(dttable.Rows[i]["PNNETQTY"]));
                        lcRespondisin.Add(Convert.ToString(dttable.Rows[i]["CISIN"]));
                        lnPledgeSerial.Add(Convert.ToInt32(dttable.Rows[i]["PNPLEDGESERIALNO"]));



                    }
                }
                // Nothing runs when no row was kept, yet the transaction is committed and the
                // success string is returned.
                if (lnbalnceQty.Count > 0)
                {
                    lcSqlrt = "";
                    // respondpledgedate and Respondtransferdate take SYSDATE, the database
                    // server's clock, not a value from the XML or the caller.
                    lcSqlrt = lcSqlrt + "UPDATE PLEDOUT_BO_CONFIRMDETAIL SET respondpledgedate = SYSDATE,";
                    lcSqlrt = lcSqlrt + " UPLOADSTATUS = 'CONFIRMED', Respondcsecuritytype =";
                    // :respondisin appears four times in this statement. With BindByName one
                    // parameter feeds all four, so the security type, the short name, the ISIN and
                    // the row match all come from the same CISIN value of the row.
                    lcSqlrt = lcSqlrt + " (SELECT CISINTYPE FROM ISINMASTER WHERE CISIN = :respondisin),";
                    lcSqlrt = lcSqlrt + " Respondcscripcode = (SELECT CSHRTNAME FROM ISINMASTER WHERE CISIN = :respondisin),";
                    lcSqlrt = lcSqlrt + " Respondnqty = :respondqty, Respondcisin = :respondisin, ";
                    lcSqlrt = lcSqlrt + " Respondexdate = :pddate,Respondtransferdate= "; 
                    lcSqlrt = lcSqlrt + "  SYSDATE";
                    lcSqlrt = lcSqlrt + " where ";
                    // The firm, beneficiary, serial and pledgee tests are literals shared by all
                    // elements; the per-element tests follow them.
                    lcSqlrt = lcSqlrt + " cfirmno='" + SqlText(loLdcommon.gcFirmnumber) + "'";
                    lcSqlrt = lcSqlrt + " and cbenentity = '" + SqlText(tcBenDpid) + "'";
                    lcSqlrt = lcSqlrt + " and cbendpcode = '" + SqlText(tcBenDpcode) + "'";
                    lcSqlrt = lcSqlrt + " and nserialno= " + tnPledgeSerialno + "";
                    lcSqlrt = lcSqlrt + " and cPledgeBenDpid= '" + SqlText(tcPledgeBenDpid) + "'";
                    lcSqlrt = lcSqlrt + " and cPledgeBendpcode= '" + SqlText(tcPledgeBendpcode) + "'";
                    // Each array element matches only rows whose serial equals both the literal
                    // tnPledgeSerialno and that element's PNPLEDGESERIALNO. With tnPledgeSerialno
                    // 12, an XML row carrying serial 12 updates its matches, and a row carrying 13
                    // updates nothing. Each element also matches only the rows of its own CISIN.
                    lcSqlrt = lcSqlrt + " and nvl(nserialno,0) = :pnpledgeserial and cisin = :respondisin";


                    loCommand.CommandText = lcSqlrt;
                    // One element per kept row. All four arrays have this length because they grew
                    // in the same loop.
                    loCommand.ArrayBindCount = Convert.ToInt32(lnbalnceQty.Count);
                    loCommand.Parameters.Clear();
                    loCommand.Parameters.Add(prmDecQty).Value = lnbalnceQty.ToArray();
                    loCommand.Parameters.Add(prmctransferdate).Value = lnPledgeSerial.ToArray();
                    loCommand.Parameters.Add(prmcScripcode).Value = lcscrip_cd.ToArray();
                    loCommand.Parameters.Add(prmIsin).Value = lcRespondisin.ToArray();
                    int lna = loCommand.ExecuteNonQuery();
                    // This second pass runs in the same transaction. It stamps doctype 'UnPledge'
                    // and writes the respond values again. Its WHERE uses only the firm, the
                    // serial, the pledge date and the element's CISIN, with no beneficiary or
                    // pledgee test, so it reaches every row of the firm with that serial and ISIN
                    // dated on or before tdExecutiondate. TRUNC drops the time, so a pledge made on
                    // the execution day itself still qualifies.
                    lcSqlrt = "UPDATE PLEDOUT_BO_CONFIRMDETAIL SET doctype = 'UnPledge', ";
                    lcSqlrt = lcSqlrt + " respondnqty = :respondqty, respondcisin = :respondisin, respondexdate = :pddate ";
                    lcSqlrt = lcSqlrt + " where ";
                    // The execution date goes in as dd-MM-yyyy text that TO_DATE reads with the
                    // matching mask, so it stands for the start of that day.
                    lcSqlrt = lcSqlrt + " cfirmno='" + SqlText(loLdcommon.gcFirmnumber) + "' and TRUNC(pledgedate) <= TO_DATE('" + tdExecutiondate.ToString("dd-MM-yyyy") + "','DD-MM-YYYY')";
                    lcSqlrt = lcSqlrt + " and nserialno= " + tnPledgeSerialno + " and nvl(nserialno,0) = :pnpledgeserial and cisin = :respondisin";
                    loCommand.CommandText = lcSqlrt;
                    // Uses the count of lcscrip_cd, which equals that of lnbalnceQty because both
                    // lists grew together. With name binding, the parameters can be added in a
                    // different order from the first pass.
                    loCommand.ArrayBindCount = Convert.ToInt32(lcscrip_cd.Count);
                    loCommand.Parameters.Clear();
                    loCommand.Parameters.Add(prmIsin).Value = lcRespondisin.ToArray();
                    loCommand.Parameters.Add(prmcScripcode).Value = lcscrip_cd.ToArray();
                    loCommand.Parameters.Add(prmctransferdate).Value = lnPledgeSerial.ToArray();
                    loCommand.Parameters.Add(prmDecQty).Value = lnbalnceQty.ToArray();
                    int lnm = loCommand.ExecuteNonQuery();
                }
                // Both passes are committed together. When an exception interrupts them, the
                // commit is skipped.
                ltran.Commit();
                return "1898:Successfully Updated";
            }
            #endregion
            catch (Exception erb)
            {
                int lcexception = 0;
                if (Regex.IsMatch(erb.StackTrace, "line"))
                {
                    if (Regex.Match(erb.StackTrace, "line").Index > 0)
                    {
                        lcexception = Convert.ToInt32(erb.StackTrace.Substring(erb.StackTrace.IndexOf("line", 0) + 6));
                    }
                }
                loLdcommon.gcErrormessage = "Error : \r\n" + erb.Message + Environment.NewLine + " at : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " line no: " + lcexception;
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, erb.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlrt);
                return null;
            }


        }

        #endregion

        /// <summary>
        /// Builds the narration from six values and writes it with a fixed code through
        /// dalLDClassLibrary.OptionHistory for the current user. For serial 12, beneficiary D1/C1,
        /// pledgee D2/C2 and PROCESSING, the text is Unpledge summary for pledge serial 12,
        /// beneficiary D1/C1, pledgee D2/C2 : PROCESSING.
        /// </summary>
        private void SavingSummaryHistory(string tcconformity, string benid, string bencode, string pledgeeId, string pledgeecode, string tcnaration)
        {
            string lcFormat = "Unpledge summary for pledge serial {0}, beneficiary {1}/{2}, pledgee {3}/{4} : {5}";
            string Narration = string.Format(lcFormat, tcconformity, benid, bencode, pledgeeId, pledgeecode, tcnaration);
            Int32 lnCode = 1562;
            dalLDClassLibrary dalLDClassLibobj = new dalLDClassLibrary(CurrUserObj);
            dalLDClassLibobj.OptionHistory("History", Narration, lnCode, "2738", "", "", 0, true);
        }

        /// <summary>
        /// Picks the narration wording and code by tcOption, using exact, case-sensitive matches.
        /// UNPLEDGESUMMARY and PLEDGEE each replace the default, and any other value, null
        /// included, keeps the default wording and code. Since one string cannot equal both, at
        /// most one of the two ifs replaces the default.
        /// </summary>
        private void SavingHistoryOption(string tcOption, string tcconformity, string benid, string bencode, string pledgeeId, string pledgeecode, string tcnaration)
        {
            string Narration = string.Format("Unpledge request for pledge serial {0}, beneficiary {1}/{2}, pledgee {3}/{4} : {5}", tcconformity, benid, bencode, pledgeeId, pledgeecode, tcnaration);
            Int32 lnCode = 1607;
            if (tcOption == "UNPLEDGESUMMARY")
            {
                Narration = string.Format("Unpledge summary request for pledge serial {0}, beneficiary {1}/{2}, pledgee {3}/{4} : {5}", tcconformity, benid, bencode, pledgeeId, pledgeecode, tcnaration);
                lnCode = 1609;
            }
            if (tcOption == "PLEDGEE")
            {
                Narration = string.Format("Unpledge request by pledgee for pledge serial {0}, beneficiary {1}/{2}, pledgee {3}/{4} : {5}", tcconformity, benid, bencode, pledgeeId, pledgeecode, tcnaration);
                lnCode = 1572;
            }
            dalLDClassLibrary dalLDClassLibobj = new dalLDClassLibrary(CurrUserObj);
            dalLDClassLibobj.OptionHistory("History", Narration, lnCode, "2738", "", "", 0, true);
        }

        /// <summary>
        /// Prepares text for use between single quotes in the SQL built above. Null becomes empty
        /// and each quote is doubled, so ab'c turns into ab''c. Numeric values in the statements
        /// are appended directly and do not pass through here.
        /// </summary>
        private static string SqlText(string tcValue)
        {
            return (tcValue ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Opens the file through an XmlReader that ignores any DTD and has no resolver, so DOCTYPE
        /// declarations are skipped and no external resource is loaded. DataTable.ReadXml then
        /// fills the caller's table, and the using block closes the file even when reading throws.
        /// </summary>
        private static void ReadXmlFile(DataTable tdTable, string tcXmlfile)
        {
            System.Xml.XmlReaderSettings loSettings = new System.Xml.XmlReaderSettings();
            loSettings.DtdProcessing = System.Xml.DtdProcessing.Ignore;
            loSettings.XmlResolver = null;
            using (System.Xml.XmlReader loReader = System.Xml.XmlReader.Create(tcXmlfile, loSettings))
            {
                tdTable.ReadXml(loReader);
            }
        }

    }
}
