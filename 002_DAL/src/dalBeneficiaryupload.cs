/*
 * Data access for bulk beneficiary uploads. It lists pending upload headers, pushes files through
 * an FTP upload into a DematInsert processor, stages invalid beneficiary records through an Oracle
 * stored procedure, deletes rejected ISIN rows and looks up client codes. All methods share one
 * Ldcommon.ldclasslibrary, Objcomm, whose gcErrormessage carries errors from the calls it is
 * passed to, and whose gcConn is used directly for the staging transaction. Methods that do not
 * call Initconnection themselves run on whatever connection state the previous call on the same
 * instance left behind.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using Ldcommon;

namespace DAL
{
    /// <summary>
    /// Every public method except DirPath releases Objcomm's connection in its finally block. Only
    /// the constructor, Executebenuplodproc and SaveInvalidBeneficiaryRec call Initconnection.
    /// </summary>
    public class dalBeneficiaryupload
    {
        #region Variable
        /// <summary>
        /// Enterprise Library database for the current user, fetched once in the constructor and
        /// used for the SQL-string and stored-procedure commands.
        /// </summary>
        Database moDatabase;
        /// <summary>
        /// Holds the last error text read from Objcomm by Executebentoclientinsert and
        /// SaveInvalidBeneficiaryRec; the constructor and CheckClientcode declare locals of the
        /// same name that shadow it.
        /// </summary>
        string lcErrMsg;
        Model.modUser obj;
        /// <summary>
        /// Shared state passed to every helper: firm number, error message, Oracle connection and
        /// data adapter.
        /// </summary>
        Ldcommon.ldclasslibrary Objcomm = null;

        #endregion Variable

        #region Constructor

        public dalBeneficiaryupload(Model.modUser vCurrUserObj)
        {
            Objcomm = new Ldcommon.ldclasslibrary();

            CurrUserObj = vCurrUserObj;
            string lcErrMsg = DBConnection.Initconnection(CurrUserObj, Objcomm, "");
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        #endregion

        #region Property

        /// <summary>
        /// Wraps the obj field; the constructor sets it and later methods read FirmNumber and
        /// FinancialYear from it.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get
            {
                return obj;
            }
            set
            {
                obj = value;
            }
        }
        #endregion

        #region Public Function

        /// <summary>
        /// Reads only the first column of the first row, so an empty table makes Rows[0] throw.
        /// </summary>
        private GetDirPath FillDirPath(DataTable oDr)
        {
            GetDirPath obj = new GetDirPath();
            obj.DirPath = oDr.Rows[0][0].ToString();
            return obj;
        }

        /// <summary>
        /// Returns a fixed folder name and touches no database state.
        /// </summary>
        public string DirPath()
        {
            return "UpLoadFile";
        }

        public DataTable GetBenmastforUpload()
        {
            DataTable dtDirPath = null;
            DbCommand cmd = null;
            string lcSql = string.Empty;

            try
            {
                // gcFirmnumber is spliced into the IN list as is, so it must already be a valid
                // comma-separated list; only 'BE' uploads are returned, in txnno order.
                lcSql = "SELECT exch,booktype,descsrcfilename,newclientcode,FILENAME FROM bo_bulkuphdr A \n" +
                    "WHERE A.UPLOADTYPE='BE'   AND A.firm_no IN(" + Objcomm.gcFirmnumber + ")\n" +
                    "ORDER BY txnno";
                cmd = moDatabase.GetSqlStringCommand(lcSql);
                DBHelper.AddCursor(ref cmd, "ResultSet");
                DataSet ds = moDatabase.ExecuteDataSet(cmd);
                dtDirPath = ds.Tables[0];

                // The query ran through moDatabase, but errors are still read from Objcomm; a
                // thrown error skips the return, while the finally block still runs.
                string lcErr = Objcomm.gcErrormessage;
                if (ErrorHelper.HasError(lcErr))
                {
                    throw new Exception(lcErr);
                }
            }
            finally
            {
                DBConnection.Kill(Objcomm);
            }
            return dtDirPath;
        }

        public DataTable Executebenuplodproc(string tcExchcode, string tcBooktypecode, string tcCDSLImportfile, string tcNSDLImportfile, string tcSourcefile, string tcNewfilename, string tcMainfilename, out string mResult, GetDirPath tcOutputlocation)
        {
            DataTable dtProcessval = null;
            // mResult stays "FALSE" on success and is replaced by the exception message on any
            // failure, so a caller detects failure by mResult differing from "FALSE".
            mResult = "FALSE";

            string tcOutputpath = string.Empty;
            string lcErr = string.Empty;
            string processpath = string.Empty;
            try
            {
                string lcErrmsg = DBConnection.Initconnection(CurrUserObj, Objcomm, "");
                tcOutputpath = tcOutputlocation.DirPath;

                // No separator is added, so tcNewfilename needs its own leading one: base
                // "C:\app\" with "\b.txt" gives "C:\app\DownLoadFile\b.txt".
                processpath = AppDomain.CurrentDomain.BaseDirectory.ToString() + "DownLoadFile";

                // The upload must succeed before processing starts; a failure shows only in
                // Objcomm.gcErrormessage, so it is checked at once.
                ftpservertransfer.WebRequestput.Serverfileupload("", processpath + tcNewfilename, tcNewfilename, Objcomm);
                string lcErr1 = Objcomm.gcErrormessage;
                if (ErrorHelper.HasError(lcErr1))
                {
                    throw new Exception(lcErr1);
                }

                int lnBenproduct = 0;
                string lcTranscode = "";
                int lnRetlen = 0;
                DematInsertion.DematInsert objprogram = new DematInsertion.DematInsert();
                Ldcommon.ldclasslibrary objalderia = new Ldcommon.ldclasslibrary();

                // Product code 0 and an empty transaction code are passed in, together with a
                // fresh ldclasslibrary that is separate from Objcomm.
                dtProcessval = objprogram.Benupload(lnBenproduct, tcExchcode, tcBooktypecode, tcSourcefile, Objcomm, lcTranscode, lnRetlen, tcNewfilename, tcOutputpath, objalderia, tcMainfilename);

                lcErr = Objcomm.gcErrormessage;
                // Messages starting with "OK." count as success even if HasError would flag them;
                // any other error is turned into readable text by ODBCError.ErrorList.
                if (!lcErr.StartsWith("OK.") && ErrorHelper.HasError(lcErr))
                    throw new Exception(ODBCError.ErrorList(lcErr));

                return dtProcessval;
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so the table returned here is null if the failure
                // came before Benupload finished.
                mResult = ex.Message;

            }
            finally
            {
                DBConnection.Kill(Objcomm);
            }
            return dtProcessval;
        }

        /// <summary>
        /// Calls no Initconnection. The result string is either the processor's result or an
        /// exception message, so a caller cannot tell them apart by type.
        /// </summary>
        public string Executebentoclientinsert(string tcExchcode, string tcBooktypecode, string tcFilepath, string tcXmlFile, string tcBenID, string tcBendpcode, int tnBenproductcode)
        {

            string Result = string.Empty;
            try
            {

                int TRETVAL = 0;
                string lctranscode = "";


                DematInsertion.DematInsert objbenclientmap = new DematInsertion.DematInsert();
                Ldcommon.ldclasslibrary objalderia = new Ldcommon.ldclasslibrary();

                Result = objbenclientmap.bentocliinsert(tcExchcode, tcBooktypecode, Objcomm, tcFilepath, tcXmlFile, tcBenID, tcBendpcode, tnBenproductcode, TRETVAL, lctranscode, objalderia);

                lcErrMsg = Objcomm.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                    throw new Exception(ODBCError.ErrorList(lcErrMsg));

                return Result;
            }
            catch (Exception ex)
            {
                Result = ex.Message;

            }
            finally
            {
                DBConnection.Kill(Objcomm);
            }
            return Result;
        }

        /// <summary>
        /// Order matters: upload the file, open a transaction on gcConn, clear the staging rows,
        /// run spbulkuploadben, read the rows back, then commit.
        /// </summary>
        public DataTable SaveInvalidBeneficiaryRec(List<Beneficiaryupload> objlstbenup, string lcfilename)
        {
            Beneficiaryupload objbenupl = new Beneficiaryupload();
            DbCommand cmd = null;
            DataTable dt = new DataTable();
            string lcSql = string.Empty;
            string errmsg = string.Empty;
            string processPath = string.Empty;
            try
            {
                DBConnection.Initconnection(CurrUserObj, Objcomm, "");
                processPath = AppDomain.CurrentDomain.BaseDirectory.ToString() + "DownLoadFile";

                ftpservertransfer.WebRequestput.Serverfileupload("", processPath + lcfilename, lcfilename, Objcomm);
                lcErrMsg = Objcomm.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                {
                    throw new Exception(lcErrMsg);
                }

                OracleTransaction trans = null;
                trans = Objcomm.gcConn.BeginTransaction();
                OracleCommand objOracleCommand = new OracleCommand();
                var lcfirmnumber = new OracleParameter("po_firmNo", OracleDbType.Char, 10);
                var lcfinyear = new OracleParameter("pn_Financial_year", OracleDbType.Char, 9);
                var lcFilename = new OracleParameter("P_Filename", OracleDbType.Char, 100);

                objOracleCommand.Parameters.Clear();
                objOracleCommand.CommandType = CommandType.StoredProcedure;
                objOracleCommand.Connection = Objcomm.gcConn;
                objOracleCommand.Transaction = trans;

                // Rows tagged COMPUTERNAME 'BULKUPLOADBEN' are cleared first, so the read below
                // returns only rows produced by this run.
                lcSql = "Delete from TMPTASBENEFICIARY Where COMPUTERNAME='BULKUPLOADBEN'";
                cmd = moDatabase.GetSqlStringCommand(lcSql);
                int cnt = moDatabase.ExecuteNonQuery(cmd);


                string sSql = "spbulkuploadben";
                // OracleCommand binds by position unless BindByName is set, so this order (firm,
                // file name, financial year) must match the procedure's parameter order.
                objOracleCommand.Parameters.Add(lcfirmnumber).Value = CurrUserObj.FirmNumber;
                objOracleCommand.Parameters.Add(lcFilename).Value = lcfilename;
                objOracleCommand.Parameters.Add(lcfinyear).Value = CurrUserObj.FinancialYear;
                objOracleCommand.CommandText = sSql;
                objOracleCommand.ExecuteNonQuery();


                // Each row comes back as one column, TRETSTR, with 21 trimmed fields joined by
                // '|'; Oracle treats a null in || as empty, so a missing field leaves two adjacent
                // pipes.
                lcSql = "SELECT TRIM(COMPANYID) ||'|'|| TRIM(CLIENTCODE) ||'|'|| TRIM(MASTID) ||'|'|| TRIM(BENFISTNAME) ||'|'|| TRIM(BENMIDNAME) ||'|'|| TRIM(BENLASTNAME) ||'|'|| \n" +
                         "TRIM(BENSHORTNAME) ||'|'|| TRIM(BENPANNO) ||'|'|| TRIM(BENPROCODE) ||'|'|| TRIM(BENTYPE) ||'|'|| TRIM(BENTO) ||'|'|| TRIM(BENSTATUS) ||'|'|| TRIM(BENDPCODE) ||'|'|| \n" +
                         "TRIM(BENFROMDT) ||'|'|| TRIM(BENTODT) ||'|'|| TRIM(BENADHARNO) ||'|'|| TRIM(ISSHOLDER) ||'|'|| TRIM(EFFECTFROM) ||'|'|| TRIM(ACCOUNTTYPE) ||'|'|| TRIM(ERRORCODE) ||'|'|| \n" +
                         "TRIM(DESCRIPTION) AS TRETSTR  FROM TMPTASBENEFICIARY \n" +
                         "WHERE COMPUTERNAME='BULKUPLOADBEN'";
                Objcomm.moDataadapter = new OracleDataAdapter(lcSql, Objcomm.gcConn);
                int rows = Objcomm.moDataadapter.Fill(dt);

                lcErrMsg = Objcomm.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg, out errmsg))
                    throw new Exception(lcErrMsg);


                // Commit happens only after the read and the error check pass; the same table is
                // returned whether or not it has rows.
                trans.Commit();
                if (dt.Rows.Count > 0)
                    return dt;



            }
            catch (Exception ex)
            {
                // Only the message is rethrown, and the transaction is not committed on this path;
                // if HasError does not flag the message, the empty table is returned.
                errmsg = ex.Message;
                if (ErrorHelper.HasError(errmsg))
                    throw new Exception(errmsg);

            }
            finally
            {
                DBConnection.Kill(Objcomm);
            }
            return dt;
        }

        //SaveinValidISIN
        public List<Beneficiaryupload> SaveInvalidISINRec(List<Beneficiaryupload> objlstbenup)
        {
            DbCommand cmd = null;

            // Items already marked "TRUE" are skipped, so calling again with the same list retries
            // only the ones that failed before. The list is changed in place and returned.
            foreach (var oitem in objlstbenup)
            {
                try
                {
                    if (oitem.cRemark != "TRUE")
                    {
                        cmd = moDatabase.GetStoredProcCommand("delbenuploadisin");
                        moDatabase.AddInParameter(cmd, "pcFirmno", DbType.String, CurrUserObj.FirmNumber);
                        // Book type, DP codes and ID are fixed values, and the client code
                        // parameter is filled from cScripcode.
                        moDatabase.AddInParameter(cmd, "pcBookType", DbType.String, "00");
                        moDatabase.AddInParameter(cmd, "lcClientcode", DbType.String, oitem.cScripcode);
                        moDatabase.AddInParameter(cmd, "lcISINcode", DbType.String, oitem.cIsincode);
                        moDatabase.AddInParameter(cmd, "lcDpcode", DbType.String, "BUP_ISIN");
                        moDatabase.AddInParameter(cmd, "lcBeneficiariedpcode", DbType.String, "BUP_ISIN");
                        moDatabase.AddInParameter(cmd, "lcID", DbType.String, "ISIN");

                        int retVal = moDatabase.ExecuteNonQuery(cmd);

                        // A remark of "TRUE" marks success; on failure the remark holds the
                        // exception message instead.
                        oitem.cRemark = "TRUE";

                    }
                }


                catch (Exception ex)
                {
                    oitem.cRemark = ex.Message;

                }
                finally
                {
                    // Runs after every item, including skipped ones.
                    DBConnection.Kill(Objcomm);
                }


            }

            return objlstbenup;

        }

        /// <summary>
        /// An empty table means no match for this firm. Null means the query threw, because the
        /// message is kept only in a local variable.
        /// </summary>
        public DataTable CheckClientcode(string tcClientcode)
        {
            DbCommand cmd = null;

            DataTable dtClientCode = null;
            string lcSql = string.Empty;
            string lcErrMsg = "FALSE";

            try
            {

                // The firm number is concatenated into the text, while the client code is bound as
                // :pcClientcode.
                lcSql = "SELECT clientcode FROM client_master WHERE FIRM_NO='" + Objcomm.gcFirmnumber + "' AND CLIENTCODE = :pcClientcode";
                cmd = moDatabase.GetSqlStringCommand(lcSql);
                moDatabase.AddInParameter(cmd, "pcClientcode", DbType.String, tcClientcode);
                DataSet dsClientCode = moDatabase.ExecuteDataSet(cmd);
                dtClientCode = dsClientCode.Tables[0];
            }
            catch (Exception ex)
            {
                lcErrMsg = ex.Message;

            }
            finally
            {
                DBConnection.Kill(Objcomm);
            }
            return dtClientCode;
        }


        #endregion Public Function
    }


}
