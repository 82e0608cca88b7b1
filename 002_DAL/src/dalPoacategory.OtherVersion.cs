/*
 * Reads and writes POACATEGORY rows for the current user's firm. The constructor stores the user,
 * resolves an Enterprise Library Database for the read and stored-procedure paths, and initialises
 * an ldclasslibrary connection whose gcConn and gcErrormessage the other methods read, so an
 * instance must be fully constructed before any call. getContentdetails returns the rows and a
 * firm-wide count in one DataSet. SaveContainPrint writes two image blobs through a raw Oracle
 * command inside a transaction. ExProcPoacatMast routes copy, update and delete to stored
 * procedures. Every write, and the query builder too, records an OptionHistory entry.
 */
#region All namespaces.
using System;
using System.Data;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Ldcommon;
using Model;
using Oracle.ManagedDataAccess.Client;
#endregion All namespaces

namespace DAL
{
    public class dalPoacategory
    {
        #region Declaring Variables
        /// <summary>
        /// Database used by getContentdetails and ExProcPoacatMast; ExProcPoacatMast resolves it
        /// again from the same user before each use.
        /// </summary>
        Database vDatabase;
        /// <summary>
        /// Holds the connection library's error text after a query so it can be tested and thrown.
        /// </summary>
        string vErrorMessage;
        private Model.modUser mCurrUserObj;
        /// <summary>
        /// Connection library whose gcConn carries the transaction in SaveContainPrint and whose
        /// gcErrormessage is checked after database work.
        /// </summary>
        ldclasslibrary mobjDBCon = null;
        #endregion

        #region Constructor
        /// <summary>
        /// dalPoacategory
        /// </summary>
        public dalPoacategory(Model.modUser vCurrUserObj)
        {
            // The user is stored first because both the Database lookup and the connection
            // initialisation below read it.
            CurrUserObj = vCurrUserObj;
            mobjDBCon = new ldclasslibrary();
            vDatabase = DBHelper.GetDatabase(CurrUserObj);
            #region Initialising new DATABASE connection
            // Opens the connection held in mobjDBCon; SaveContainPrint begins its transaction on
            // mobjDBCon.gcConn, so this must run before any save.
            string vMsgConn = DBConnection.Initconnection(CurrUserObj, mobjDBCon, "");
            #endregion Initialising new DATABASE connection
        }
        #endregion

        #region Property Setter/Getter
        private Model.modUser CurrUserObj
        {
            get { return mCurrUserObj; }
            set  { mCurrUserObj = value; }
        }
        #endregion
        #region Poacategory Quiry

        /// <summary>
        /// Returns the select text for the firm's rows without running it, yet writes an
        /// OptionHistory entry on every call. For firm number 12 the text ends with WHERE
        /// IC_FIRM_NUMBER = '12'.
        /// </summary>
        public string PoacategoryQuiry()
        {
            string sqlstatement = string.Empty;
            sqlstatement = "SELECT *  " + "FROM POACATEGORY " + "WHERE IC_FIRM_NUMBER = '" + CurrUserObj.FirmNumber + "' ";


            new alderia.dal.dalLDClassLibrary(CurrUserObj).OptionHistory("TTL", "Poacategory Quiry", 1859, "", "", "", 0, true);
            return sqlstatement;

        }
        #endregion
        #region Get content details

        /// <summary>
        /// Returns a DataSet holding the requested rows and a firm-wide row count, both fetched by
        /// one command. With no record number, rows are limited to the firm and, unless AllRecords
        /// is set, to fewer than 100 through ROWNUM. With a record number they are narrowed to that
        /// nrecordno. The count query always covers the whole firm, so it does not shrink when a
        /// single record is asked for. A connection-library error is rethrown as an Exception, and
        /// the command is disposed on every exit.
        /// </summary>
        public System.Data.DataSet getContentdetails(int? vRecordnumber, bool AllRecords, out int Count)
        {
            var DS = new DataSet();
            DbCommand DbCmd = null;

            System.Text.StringBuilder SqlStrBuild = new System.Text.StringBuilder();
            string vQuery = string.Empty;

            try
            {
                Count = 0;
                SqlStrBuild.Append("SELECT A.* ");
                SqlStrBuild.Append("FROM  POACATEGORY A  ");
                // WHERE 1=1 lets every later condition start with AND, whichever branch runs.
                SqlStrBuild.Append("WHERE  1=1 ");
                SqlStrBuild.Append(" ");
                if (!vRecordnumber.HasValue)
                {
                    SqlStrBuild.Append(" AND IC_FIRM_NUMBER = '" + CurrUserObj.FirmNumber + "' ");
                    // ROWNUM < 100 keeps at most 99 rows, taken before any ordering because the
                    // query has no ORDER BY.
                    if (!AllRecords)
                        SqlStrBuild.Append("AND ROWNUM < 100 ");
                }
                else
                {
                    // Append changes the builder in place, so the firm and nrecordno filter
                    // reaches the row query built below. For record 7 and firm 12 the tail reads
                    // AND IC_FIRM_NUMBER = '12' AND nrecordno=7.
                    vQuery =Convert.ToString(SqlStrBuild.Append(" AND IC_FIRM_NUMBER = '" + CurrUserObj.FirmNumber + "' AND nrecordno=" + vRecordnumber));
                }
                // The row query comes first and the count query second. The cursor parameters
                // added below follow the same order: io_rsTable, then io_rsTableCount.
                string[] vQueries = new string[] { SqlStrBuild.ToString(), "SELECT COUNT(*) FROM POACATEGORY WHERE IC_FIRM_NUMBER = '" + CurrUserObj.FirmNumber + "' " };
                vQuery = DBHelper.QueryCreator(vQueries);
                DbCmd = vDatabase.GetSqlStringCommand(vQuery);
                DBHelper.AddCursor(ref DbCmd, "io_rsTable");
                DBHelper.AddCursor(ref DbCmd, "io_rsTableCount");

                DS = vDatabase.ExecuteDataSet(DbCmd);
                // Errors are read from the connection library, not from the Database call, so a
                // failure recorded there surfaces as an Exception carrying that text.
                vErrorMessage = mobjDBCon.gcErrormessage;
                if (ErrorHelper.HasError(vErrorMessage))
                    throw new Exception(vErrorMessage);
                return DS;
            }
            finally
            {
                if (DbCmd != null)
                    DbCmd.Dispose();
            }

        }
        #endregion
        #region For save and update data in database
        /// <summary>
        /// save or update the data depend on user action with embedded image data.
        /// </summary>
        public string SaveContainPrint(PoacategoryParam Vparam, string UserAction)
        {
            // Writes one POACATEGORY row, with report and mobile images as blobs, through a single
            // Oracle statement run inside a transaction on mobjDBCon.gcConn. On success it logs an
            // OptionHistory entry, commits and returns Saved Successfully. Any exception rolls
            // back and returns the exception text instead, so callers must compare the returned
            // message rather than expect a throw.
            string messages = "";
            OracleCommand cmd = mobjDBCon.gcConn.CreateCommand();
            OracleParameter param = null;
            OracleTransaction tr = null;

            // The transaction is started before the statement is built. The catch below rolls it
            // back on any failure, including one from OptionHistory, which runs before the commit.
            tr = mobjDBCon.gcConn.BeginTransaction();
            {
                try
                {
                    #region Multi insert statement.
                    // The statement text is an update block followed by an insert block. Both use
                    // the same named parameters (:firmno, :reporttype and the range codes), while
                    // the dates, the NRI value and the two flags are written into the text as
                    // literals.
                    string inssql = "model lanimate        ";
                    inssql = inssql + " roow( update POACATEGORY set IC_FIRM_NUMBER = :firmno";
                    inssql = inssql + ",CREPORT_TYPE = :reporttype";
                    // Dates are rendered with the dd-MMM-yyyy pattern, and the three-letter month
                    // abbreviation follows the current culture.
                    inssql = inssql + ",DSTART_DATE= toDate('" + Vparam.DSTARTDATE.ToString("dd-MMM-yyyy") + "') ";
                    inssql = inssql + ",CIDPROOFIMAGE = ''";
                    inssql = inssql + ",CADDRESSIMAGE = ''";
                    inssql = inssql + ",CREPORTIMAGE_BUTTON = ''";
                    inssql = inssql + ",CREPORTIMAGE_DELETE = ''";
                    inssql = inssql + ",DEND_DATE = toDate('" + Vparam.DENDDATE.ToString("dd-MMM-yyyy") + "')";
                    inssql = inssql + ",CSTARTCLIENTCODE = :startclient";
                    inssql = inssql + ",CENDCLIENTCODE = :endclient";
                    inssql = inssql + ",NRI_CLIENT = " + Vparam.NNRICLIENT + "";
                    // The flag is inverted on write: CLASCLIENT 1 is stored as '0', and any other
                    // value, 0 included, as '1'. CSEBIMTF is handled the same way on the next line
                    // and again in the insert values.
                    inssql = inssql + ",LAS_CLIENT = '" + (Vparam.CLASCLIENT == 1 ? "0" : "1") + "'";
                    inssql = inssql + ",CEBIMTF = '" + (Vparam.CSEBIMTF == 1 ? "0" : "1") + "'";
                    inssql = inssql + ",CSTARTBRANCHCODE = :startbranch";
                    inssql = inssql + ",CENDBRANCHCODE = :endbranch";
                    inssql = inssql + ",CSTARTFAMILYCODE = :startfamily";
                    inssql = inssql + ",CENDFAMILYCODE = :endfamily";
                    inssql = inssql + ",CFONT_NAME = '0'";
                    inssql = inssql + ",CSPECIALMESSAGE = :specialmsg";
                    inssql = inssql + ",CFONT_STYLE = '0'";
                    // Only a DELETE action adds a where clause to the update block, matching firm,
                    // report type and start date; for other actions the update block carries no
                    // condition.
                    if (UserAction == "DELETE")
                    {
                        inssql = inssql + " where IC_FIRM_NUMBER = :firmno and CREPORT_TYPE = :reporttype and DSTART_DATE = toDate('" + Vparam.DSTARTDATE.ToString("dd-MMM-yyyy") + "')";
                    }
                    inssql = inssql + " )";
                    inssql = inssql + " roow(insert into POACATEGORY(IC_FIRM_NUMBER";
                    inssql = inssql + ",CREPORT_TYPE";
                    inssql = inssql + ",DSTART_DATE";
                    inssql = inssql + ",DEND_DATE";
                    inssql = inssql + ",CSTARTCLIENTCODE";
                    inssql = inssql + ",CENDCLIENTCODE";
                    inssql = inssql + ",NRI_CLIENT";
                    inssql = inssql + ",LAS_CLIENT";
                    inssql = inssql + ",CEBIMTF";
                    inssql = inssql + ",CSTARTBRANCHCODE";
                    inssql = inssql + ",CENDBRANCHCODE";
                    inssql = inssql + ",CSTARTFAMILYCODE";
                    inssql = inssql + ",CENDFAMILYCODE";
                    inssql = inssql + ",CFONT_NAME";
                    inssql = inssql + ",CSPECIALMESSAGE";
                    // CREPORTIMAGE and CMOBILEIMAGE receive the blob parameters :1 and :2 bound
                    // below.
                    inssql = inssql + ",CREPORTIMAGE";
                    inssql = inssql + ",CMOBILEIMAGE";
                    inssql = inssql + " )";
                    inssql = inssql + " values(:firmno";
                    inssql = inssql + " ,:reporttype";
                    inssql = inssql + " ,toDate('" + Vparam.DSTARTDATE.ToString("dd-MMM-yyyy") + "')";
                    inssql = inssql + " ,toDate('" + Vparam.DENDDATE.ToString("dd-MMM-yyyy") + "')";
                    inssql = inssql + " ,:startclient";
                    inssql = inssql + " ,:endclient";
                    inssql = inssql + " ," + Vparam.NNRICLIENT + "";
                    inssql = inssql + " ,'" + (Vparam.CLASCLIENT == 1 ? "0" : "1") + "'";
                    inssql = inssql + " ,'" + (Vparam.CSEBIMTF == 1 ? "0" : "1") + "'";
                    inssql = inssql + " ,:startbranch";
                    inssql = inssql + " ,:endbranch";
                    inssql = inssql + " ,:startfamily";
                    inssql = inssql + " ,:endfamily";
                    inssql = inssql + " ,'0'";
                    inssql = inssql + " ,:specialmsg";
                    inssql = inssql + " ,:1,:2 )";
                    #endregion
                    cmd = new OracleCommand(inssql, mobjDBCon.gcConn);
                    // BindByName lets :firmno and the other names appear in both blocks and be
                    // bound once. Without it, ODP.NET binds by position and each repeated
                    // placeholder would need its own value.
                    cmd.BindByName = true;
                    AddTextParameter(cmd, "firmno", Convert.ToString(CurrUserObj.FirmNumber));
                    AddTextParameter(cmd, "reporttype", Convert.ToString(Vparam.CREPORTTYPE));
                    // A null or empty code is sent as the string "0", so these columns never get
                    // an empty value. The same rule holds for the other range codes and for the
                    // special message.
                    AddTextParameter(cmd, "startclient", string.IsNullOrEmpty(Vparam.CSTARTCLIENTCODE) ? "0" : Vparam.CSTARTCLIENTCODE);
                    AddTextParameter(cmd, "endclient", string.IsNullOrEmpty(Vparam.CENDCLIENTCODE) ? "0" : Vparam.CENDCLIENTCODE);
                    AddTextParameter(cmd, "startbranch", string.IsNullOrEmpty(Vparam.CSTARTBRANCHCODE) ? "0" : Vparam.CSTARTBRANCHCODE);
                    AddTextParameter(cmd, "endbranch", string.IsNullOrEmpty(Vparam.CENDBRANCHCODE) ? "0" : Vparam.CENDBRANCHCODE);
                    AddTextParameter(cmd, "startfamily", string.IsNullOrEmpty(Vparam.CSTARTFAMILYCODE) ? "0" : Vparam.CSTARTFAMILYCODE);
                    AddTextParameter(cmd, "endfamily", string.IsNullOrEmpty(Vparam.CENDFAMILYCODE) ? "0" : Vparam.CENDFAMILYCODE);
                    AddTextParameter(cmd, "specialmsg", string.IsNullOrEmpty(Vparam.CSPECIALMESSAGE) ? "0" : Vparam.CSPECIALMESSAGE);
                    // The blob parameters are named "1" and "2" to match the :1 and :2
                    // placeholders at the end of the insert values.
                    param = new OracleParameter();
                    param.OracleDbType = OracleDbType.Blob;
                    param.ParameterName = "1";
                    param.Value = Vparam.PREPORTIMAGE;
                    OracleParameter param1 = cmd.Parameters.Add(param);

                    param = new OracleParameter();
                    param.OracleDbType = OracleDbType.Blob;
                    param.ParameterName = "2";
                    param.Value = Vparam.CMOBILEIMAGE;
                    OracleParameter param2 = cmd.Parameters.Add(param);

                    // Success is judged from the connection library's gcErrormessage, not from the
                    // affected row count returned here.
                    int retval = cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    param.Dispose();
                    messages = "Saved Successfully.";
                    string vSaveError = mobjDBCon.gcErrormessage;
                    if (ErrorHelper.HasError(vSaveError))
                        throw new Exception(vSaveError);

                    // For UserAction UPDATE the history text reads "  Record No UPDATE
                    // Sucessfully", logged under table Contentmast with sock type 2739.
                    string History = "  Record No " + UserAction + " Sucessfully";
                    string TableName = "Contentmast";
                    int SockType = 2739;

                    new alderia.dal.dalLDClassLibrary(CurrUserObj).OptionHistory(TableName, History, SockType, "", "", "", 0, true);
                    tr.Commit();
                    return messages;
                }
                catch (Exception ex)
                {
                    // Rollback undoes the statement. The caller receives the exception text as the
                    // return value, not as a thrown error.
                    tr.Rollback();
                    messages =  ex.Message;
                }
                finally
                {
                    param.Dispose();
                    if (cmd != null)
                        cmd.Dispose();
                }
            }
            return messages;
        }

        /// <summary>
        /// Adds a Varchar2 parameter by name; with BindByName set, the name must match the
        /// placeholder without its colon.
        /// </summary>
        private static void AddTextParameter(OracleCommand cmd, string name, string value)
        {
            cmd.Parameters.Add(name, OracleDbType.Varchar2).Value = value;
        }
        #endregion For save and update data in database
        #region SQL for procedure POA CategoryMast Procedure For Save and Update
        //Save and Update
        public string ExProcPoacatMast(PoacategoryParam vGetProcPoacatParam, string UserAction)
        {
            // Routes a POA category save to a stored procedure chosen by UserAction. COPY calls
            // POACT_CI_POACATEGORY_INS, UPDATE calls POACT_CI_POACATEGORY_UPD, and DELETE calls
            // POACT_CI_POACATEGORY_DLT, which also takes FINYR. The history entry is written
            // before the procedure runs, so it is logged even when the call fails. The result is
            // either a success text or the exception message, never a throw.
            string msg = null;
            vDatabase = DBHelper.GetDatabase(CurrUserObj);
            DbCommand DbCmd = null;
            try
            {
                #region To Save in OPTION_HIST

                //Inserting record into OPTION_HIST Table
                string vOpthistmsg = "Intype-->" + vGetProcPoacatParam.iccategorycode + "0" + UserAction;
                string vTableName = "Contentmast";
                int vHeadSockType = 1859;

                // Logs under table Contentmast with sock type 1859. The text joins the category
                // code, a literal 0 and the action: code C1 with action UPDATE gives
                // Intype-->C10UPDATE.
                new alderia.dal.dalLDClassLibrary(CurrUserObj).OptionHistory(vTableName, vOpthistmsg, vHeadSockType, "", "", "", 0, true);

                #endregion

                #region To Save and Update POACategoryMast
                if (UserAction == "COPY")
                {
                    #region Save Procedure call
                    DbCmd = vDatabase.GetStoredProcCommand("POACT_CI_POACATEGORY_INS");
                    vDatabase.AddInParameter(DbCmd, "IC_FIRM_NUMBER", DbType.String, vGetProcPoacatParam.icfirmnumber);
                    vDatabase.AddInParameter(DbCmd, "IC_CATEGORY_CODE", DbType.String, vGetProcPoacatParam.iccategorycode);
                    vDatabase.AddInParameter(DbCmd, "IC_CATEGORY_NAME", DbType.String, vGetProcPoacatParam.iccategoryname);
                    vDatabase.AddInParameter(DbCmd, "IN_MAX_POA_BENEFIT", DbType.String, vGetProcPoacatParam.inmaxpoabenefit); 
                    #endregion
                }
                else if (UserAction == "UPDATE")
                {
                    #region Update Procedure Call

                    DbCmd = vDatabase.GetStoredProcCommand("POACT_CI_POACATEGORY_UPD");
                    vDatabase.AddInParameter(DbCmd, "IC_FIRM_NUMBER", DbType.String, vGetProcPoacatParam.icfirmnumber);
                    vDatabase.AddInParameter(DbCmd, "IC_CATEGORY_CODE", DbType.String, vGetProcPoacatParam.iccategorycode);
                    vDatabase.AddInParameter(DbCmd, "IC_CATEGORY_NAME", DbType.String, vGetProcPoacatParam.iccategoryname);
                    vDatabase.AddInParameter(DbCmd, "IN_MAX_POA_BENEFIT", DbType.String, vGetProcPoacatParam.inmaxpoabenefit);
                    #endregion
                }
                else if (UserAction == "DELETE")
                {
                    #region Delete Procedure Call

                    DbCmd = vDatabase.GetStoredProcCommand("POACT_CI_POACATEGORY_DLT");
                    vDatabase.AddInParameter(DbCmd, "IC_FIRM_NUMBER", DbType.String, vGetProcPoacatParam.icfirmnumber);
                    // FINYR takes the first four characters of the user's financial year. A
                    // shorter value throws ArgumentOutOfRangeException, which the catch returns as
                    // the message.
                    vDatabase.AddInParameter(DbCmd, "FINYR", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                    vDatabase.AddInParameter(DbCmd, "IC_CATEGORY_CODE", DbType.String, vGetProcPoacatParam.iccategorycode);
                    vDatabase.AddInParameter(DbCmd, "IC_CATEGORY_NAME", DbType.String, vGetProcPoacatParam.iccategoryname);
                    vDatabase.AddInParameter(DbCmd, "IN_MAX_POA_BENEFIT", DbType.String, vGetProcPoacatParam.inmaxpoabenefit); 

                    #endregion
                }
                // Success is signalled by finishing this call without an exception, not by the row
                // count.
                int rowEffect = vDatabase.ExecuteNonQuery(DbCmd);
                msg = "Save process successfully completed";
                #endregion To Save and Update POACategoryMast
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            finally
            {
                if (DbCmd != null)
                    DbCmd.Dispose();
            }
            return msg;
        }
        #endregion SQL for procedure POA CategoryMast Procedure For Save and Update
    }
}
