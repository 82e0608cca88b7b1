/*
 * Reads and maintains instrument, HSN/SAC tax-rate and cheque-box series master data in an Oracle
 * database for the current user's firm. The constructor prepares a shared ldclasslibrary object,
 * cnldclaslib, which every method except ExProcInstrumentMast works through. The three get methods
 * return a DataTable and hand that object to DBConnection.Kill afterwards. The two write methods
 * run a count check and then one insert, update or delete inside a transaction on its gcConn.
 * ExProcInstrumentMast calls a stored procedure through an Enterprise Library Database instead,
 * and every method records its work through dalLDClassLibrary.OptionHistory.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using System.Data;

namespace DAL
{
    public class dalInstrumentMaster
    {
        /// <summary>
        /// Enterprise Library database handle, assigned only when ExProcInstrumentMast runs.
        /// </summary>
        private Database _db;
        /// <summary>
        /// Last error text copied from cnldclaslib.gcErrormessage, so that ErrorHelper.HasError can
        /// decide whether to throw.
        /// </summary>
        private string _ErrLocal;
        private Model.modUser _currUserObj;
        /// <summary>
        /// Library object created in the constructor and shared by every method that reads through
        /// Ld_Datatable or writes through gcConn.
        /// </summary>
        Ldcommon.ldclasslibrary cnldclaslib = null;

        /// <summary>
        /// Order matters here: the library object must exist and the user must be stored before
        /// DBConnection.Initconnection, which receives both, is called.
        /// </summary>
        public dalInstrumentMaster(Model.modUser vCurrUserObj)
        {
            cnldclaslib = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            DBConnection.Initconnection(CurrUserObj, cnldclaslib, "");
        }
        private Model.modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }
        /// <summary>
        /// A fresh ldclasslibrary runs the lookup, with cnldclaslib passed as its last argument.
        /// The error text is then read back from cnldclaslib rather than from the object that ran
        /// the call.
        /// </summary>
        public DataTable getInstrument(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend)
        {
            // The try/finally makes DBConnection.Kill run on cnldclaslib even when the error check
            // below throws.
            try
            {
                DataTable ldDt = new DataTable();
                var ObjLDMasters = new Ldcommon.ldclasslibrary();
                ldDt = ObjLDMasters.getInstrument(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tcBackend,cnldclaslib);
                _ErrLocal = cnldclaslib.gcErrormessage;
                // When ErrorHelper.HasError reports an error, the read ends in an exception, so
                // the history entry below is written only after a successful read.
                if (ErrorHelper.HasError(_ErrLocal))
                    throw new Exception(_ErrLocal);

                DAL.dalLDClassLibrary dalLdClass = new dalLDClassLibrary(CurrUserObj);
                // nameof(getInstrument) yields the literal text "getInstrument" as the history
                // detail, logged under code 51.
                dalLdClass.OptionHistory("BATCH_MASTER", nameof(getInstrument), 51);
                return ldDt;
            }
            finally { DBConnection.Kill(cnldclaslib); }
        }    
        /// <summary>
        /// Returns every row of HSNSACTAX_MASTER ordered by HSNCODE, with no firm filter, unlike
        /// the cheque-box read below.
        /// </summary>
        public DataTable getHSNMaster()
        {
            try
            {
                DataTable dtTable = new DataTable();
                string sSQL = string.Empty;
                sSQL += " Select t1.* From HSNSACTAX_MASTER T1 Order By T1.HSNCODE ";

                dtTable = cnldclaslib.Ld_Datatable(sSQL);

                _ErrLocal = cnldclaslib.gcErrormessage;
                if(ErrorHelper.HasError(_ErrLocal))
                    throw new Exception(_ErrLocal); 

                DAL.dalLDClassLibrary dalLdClass = new dalLDClassLibrary(CurrUserObj);
                dalLdClass.OptionHistory("BATCH_MASTER", "HSN_SAC_TAX_MASTER", 2312);
                return dtTable;

            }
            finally
            { DBConnection.Kill(cnldclaslib); }
        }
        public DataTable getChequeBounceBoxMaster()
        {
            try
            {
                DataTable dtTable = new DataTable();
                string sSQL = string.Empty;
                sSQL += " Select t1.* From Chqbxseries_Master T1 ";
                // The current user's FirmNumber is appended directly into the SQL text, without
                // quotes.
                sSQL += " Where t1.firmnumber = " + CurrUserObj.FirmNumber + " ";

                dtTable = cnldclaslib.Ld_Datatable(sSQL);

                _ErrLocal = cnldclaslib.gcErrormessage;
                if(ErrorHelper.HasError(_ErrLocal))
                    throw new Exception(_ErrLocal);

                DAL.dalLDClassLibrary dalLdClass = new dalLDClassLibrary(CurrUserObj);
                dalLdClass.OptionHistory("BATCH_MASTER", "CHQ_BOX_SERIES_MASTER", 2312);
                return dtTable;

            }
            finally
            { DBConnection.Kill(cnldclaslib); }
        }
        /// <summary>
        /// UserAction "A" inserts a row, "M" updates its four percentages, and "D" deletes it, each
        /// keyed by the hsncode and saccode pair. Every value is written into the SQL text rather
        /// than bound as a parameter.
        /// </summary>
        public string InsertHSNDetails(Double nHSNCode, Double nSACCode, Double nCGSTPercent, Double nSGSTPercent, Double nIGSTPercent, Double nUGSTPercent, string UserAction)
        {
            string _strRetMsg = "Operation Successful";
            string strSql = string.Empty;
            OracleTransaction myTrans = null;
            //Begin the transaction
            myTrans = cnldclaslib.gcConn.BeginTransaction();
            OracleCommand dbSqlCommand = cnldclaslib.gcConn.CreateCommand();
            dbSqlCommand.CommandType = CommandType.Text;
            dbSqlCommand.Transaction = myTrans;
            dbSqlCommand.BindByName = true;
            int lnExist = 0;
            try
            {
                // For nHSNCode 1234 and UserAction "M", the detail reads "HSNCODE - 1234 | ACTION
                // - MODIFY". Any action other than A or M is labelled DELETE. This entry is logged
                // before the change is attempted.
                string vStrUserDetail = "HSNCODE - " + nHSNCode.ToString().Trim() + " | ACTION - " + (UserAction == "A" ? "ADD" : UserAction == "M" ? "MODIFY" : "DELETE");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("BATCH_MASTER", vStrUserDetail, 2312);

                if (UserAction == "A")
                {
                    // check for Ins
                    strSql = string.Empty;
                    // The count decides the outcome: an insert proceeds only when no row holds
                    // this HSN and SAC pair; otherwise the 101-prefixed exception is thrown.
                    strSql = "Select Count(1) From Hsnsactax_master where hsncode = " + nHSNCode + " and saccode = " + nSACCode;
                    dbSqlCommand.CommandText = strSql;
                    lnExist = 0;
                    lnExist = Convert.ToInt32(dbSqlCommand.ExecuteScalar());
                    if (lnExist == 0)
                    {
                        strSql = string.Empty;
                        strSql = strSql + " Insert into Hsnsactax_master (hsncode,saccode,cgstpercent,sgstpercent,igstpercent,ugstpercent) " + Environment.NewLine;
                        // Doubles are rendered with ToString(), which follows the current culture,
                        // so for example 18.5 appears in the SQL text exactly as that culture
                        // formats it.
                        strSql = strSql + " Values (" + nHSNCode.ToString() + ", " + nSACCode.ToString() + ", " + nCGSTPercent.ToString() + ", " + nSGSTPercent.ToString() + ", " + nIGSTPercent.ToString() + ", " + nUGSTPercent.ToString() + ") ";
                        dbSqlCommand.CommandText = strSql;
                        int rowAffected = dbSqlCommand.ExecuteNonQuery();
                    }
                    else
                    {
                        throw new Exception("101-EX-012618 Setup exists for this HSN Code and SAC Code. Kindly Modify from Grid.");
                    }
                }

                if (UserAction == "M")
                {
                    // check for Update
                    strSql = string.Empty;
                    strSql = "Select Count(1) From Hsnsactax_master where hsncode = " + nHSNCode + " and saccode = " + nSACCode;
                    dbSqlCommand.CommandText = strSql;
                    lnExist = 0;
                    lnExist = Convert.ToInt32(dbSqlCommand.ExecuteScalar());
                    // A modify requires the count to be exactly 1. A count of 0, or any count
                    // above 1, throws.
                    if (lnExist == 1)
                    {
                        strSql = string.Empty;
                        strSql = strSql + " Update Hsnsactax_master Set ";
                        strSql = strSql + " cgstpercent = " + nCGSTPercent + ", sgstpercent = " + nSGSTPercent + ",";
                        strSql = strSql + " igstpercent = " + nIGSTPercent + ", ugstpercent = " + nUGSTPercent;
                        strSql = strSql + " where hsncode = " + nHSNCode + " and saccode = " + nSACCode;
                        dbSqlCommand.CommandText = strSql;
                        int rowAffected = dbSqlCommand.ExecuteNonQuery();
                    }
                    else
                    {
                        throw new Exception("101-EX-012619 Setup does not exist for this HSN Code and SAC Code. Kindly Refresh Grid.");
                    }
                }

                if (UserAction == "D")
                {
                    // check for Delete
                    strSql = string.Empty;
                    strSql = "Select Count(1) From Hsnsactax_master where hsncode = " + nHSNCode + " and saccode = " + nSACCode;
                    dbSqlCommand.CommandText = strSql;
                    lnExist = 0;
                    lnExist = Convert.ToInt32(dbSqlCommand.ExecuteScalar());
                    // A delete uses the same exactly-one rule as a modify.
                    if (lnExist == 1)
                    {
                        strSql = string.Empty;
                        strSql = strSql + " Delete From Hsnsactax_master where hsncode = " + nHSNCode + " and saccode = " + nSACCode;
                        dbSqlCommand.CommandText = strSql;
                        int rowAffected = dbSqlCommand.ExecuteNonQuery();
                    }
                    else
                    {
                        throw new Exception("101-EX-012619 Setup does not exist for this HSN Code and SAC Code. Kindly Refresh Grid.");
                    }
                }

                // The commit comes after whichever branch ran. An action matching none of A, M or
                // D runs no statement and commits an empty transaction.
                myTrans.Commit();
                dbSqlCommand.Dispose();
                dbSqlCommand = null;

                DAL.dalLDClassLibrary dalLdClass = new dalLDClassLibrary(CurrUserObj);
                // UserAction must be at least one character long, because Substring(0, 1) is taken
                // of it here.
                dalLdClass.OptionHistory("BATCH_MASTER", "CHQ_BOX_SERIES_MASTER", 2312, UserAction.Substring(0, 1));
                // Any action other than A or M, including one that matched no branch, returns the
                // deletion message.
                if (UserAction == "A" || UserAction == "M")
                {
                    _strRetMsg = "Record Updated Successfully";
                }
                else
                {
                    _strRetMsg = "Record Deleted Successfully";
                }
            }

            catch (Exception ex)
            {
                myTrans.Rollback();
                // The 101-prefixed messages thrown above are replaced by a generic message naming
                // the method. Every other exception is rethrown as a new Exception that carries
                // only the original message.
                if (ex.Message.StartsWith("101"))
                {
                    throw new Exception("InsertHSNDetails: Operation failed.");
                }
                else
                {
                    throw new Exception(ex.Message);
                }
            }

            return _strRetMsg;
        }
        /// <summary>
        /// Applies the same check-then-change flow to cheque-box series of the current firm, keyed
        /// by icseriesno and firmnumber.
        /// </summary>
        public string InsertUpdateChqBox(string cboxseries, int nboxfull, int ntotalentriesallowed, string UserAction)
        {
            string _strRetMsg = "Operation Successful";
            string strSql = string.Empty;
            OracleTransaction myTrans = null;
            //Begin the transaction
            myTrans = cnldclaslib.gcConn.BeginTransaction();
            OracleCommand dbSqlCommand = cnldclaslib.gcConn.CreateCommand();
            dbSqlCommand.CommandType = CommandType.Text;
            dbSqlCommand.Transaction = myTrans;
            dbSqlCommand.BindByName = true;
            // The series and firm number are bound once, by name, before any statement runs.
            // Because BindByName is true, the select, insert, update and delete all reuse these
            // two parameters, and a null value is sent as DBNull.
            dbSqlCommand.Parameters.Add("icseriesno", (object)cboxseries ?? DBNull.Value);
            dbSqlCommand.Parameters.Add("firmnumber", (object)CurrUserObj.FirmNumber ?? DBNull.Value);
            int lnExist = 0;
            try
            {
                string vStrUserDetail = "SERIES - " + cboxseries + " | ACTION - " + (UserAction == "A" ? "ADD" : UserAction == "M" ? "MODIFY" : "DELETE");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("BATCH_MASTER", vStrUserDetail, 2312);

                if (UserAction == "A")
                {
                    // check for Ins
                    strSql = string.Empty;
                    strSql = "Select Count(1) From chqbxseries_master Where icSeriesNo = :icseriesno and Firmnumber = :firmnumber ";
                    dbSqlCommand.CommandText = strSql;
                    lnExist = 0;
                    lnExist = Convert.ToInt32(dbSqlCommand.ExecuteScalar());
                    if (lnExist == 0)
                    {
                        strSql = string.Empty;
                        strSql = strSql + " Insert Into chqbxseries_master (firmnumber,icseriesno,dfullbox,itotalentry) " + Environment.NewLine;
                        // nboxfull and ntotalentriesallowed go into the SQL text itself; only the
                        // series and the firm are bound as parameters.
                        strSql = strSql + " Values (:firmnumber, :icseriesno," + nboxfull + "," + ntotalentriesallowed + ") ";
                        dbSqlCommand.CommandText = strSql;
                        int rowAffected = dbSqlCommand.ExecuteNonQuery();
                    }
                    else
                    {
                        throw new Exception("101-EX-012620 Series exists. Kindly Modify from Grid.");
                    }
                }

                if (UserAction == "M")
                {
                    // check for Update
                    strSql = string.Empty;
                    strSql = "Select Count(1) From chqbxseries_master Where icSeriesNo = :icseriesno and Firmnumber = :firmnumber ";
                    dbSqlCommand.CommandText = strSql;
                    lnExist = 0;
                    lnExist = Convert.ToInt32(dbSqlCommand.ExecuteScalar());
                    // As with HSN codes, a modify or delete needs exactly one matching row.
                    if (lnExist == 1)
                    {
                        strSql = string.Empty;
                        strSql = strSql + " Update chqbxseries_master Set  " + Environment.NewLine;
                        strSql = strSql + " dfullbox=" + nboxfull + ", " + Environment.NewLine;
                        strSql = strSql + " itotalentry=" + ntotalentriesallowed + Environment.NewLine;
                        strSql = strSql + " where icseriesno=:icseriesno and firmnumber=:firmnumber ";
                        dbSqlCommand.CommandText = strSql;
                        int rowAffected = dbSqlCommand.ExecuteNonQuery();
                    }
                    else
                    {
                        throw new Exception("101-EX-012621 Series does not exist. Kindly Refresh Grid.");
                    }
                }

                if (UserAction == "D")
                {
                    // check for Delete
                    strSql = string.Empty;
                    strSql = "Select Count(1) From chqbxseries_master Where icSeriesNo = :icseriesno and Firmnumber = :firmnumber ";
                    dbSqlCommand.CommandText = strSql;
                    lnExist = 0;
                    lnExist = Convert.ToInt32(dbSqlCommand.ExecuteScalar());
                    if (lnExist == 1)
                    {
                        strSql = string.Empty;
                        strSql = strSql + " Delete From chqbxseries_master where icseriesno=:icseriesno and firmnumber=:firmnumber ";
                        dbSqlCommand.CommandText = strSql;
                        int rowAffected = dbSqlCommand.ExecuteNonQuery();
                    }
                    else
                    {
                        throw new Exception("101-EX-012622 Series does not exist. Kindly Refresh Grid.");
                    }
                }

                myTrans.Commit();
                dbSqlCommand.Dispose();
                dbSqlCommand = null;

                DAL.dalLDClassLibrary dalLdClass = new dalLDClassLibrary(CurrUserObj);
                // UserAction must be non-empty here, for the same Substring reason as in
                // InsertHSNDetails.
                dalLdClass.OptionHistory("BATCH_MASTER", "CHQ_BOX_SERIES_MASTER", 2312, UserAction.Substring(0, 1));
                if (UserAction == "A" || UserAction == "M")
                {
                    _strRetMsg = "Record Updated Successfully";
                }
                else
                {
                    _strRetMsg = "Record Deleted Successfully";
                }
            }

            catch (Exception ex)
            {
                myTrans.Rollback();
                // The 101-prefixed messages become a generic failure message; any other exception
                // keeps only its message text.
                if (ex.Message.StartsWith("101"))
                {
                    throw new Exception("InsertUpdateChqBox: Operation failed.");
                }
                else
                {
                    throw new Exception(ex.Message);
                }
            }

            return _strRetMsg;
        }

        /// <summary>
        /// Calls Pr_Xinstrumentmaster_Ins with the firm, instrument, expiry day and action taken
        /// from the parameter object. UserAction only shapes the log text (ADD, MODIFY, or DELETE
        /// for anything else); the action sent to the procedure is icuact.
        /// </summary>
        public string ExProcInstrumentMast(Model.InstrumentMaterParam vGetProcsInstruMastParam, string UserAction)
        {
            string _strRetMsg = null;
            _db = DBHelper.GetDatabase(CurrUserObj);
            DbCommand cmd = null;
            try
            {
                string vStrUserDetail = "INSTRUMENT MASTER | ACTION - " + (UserAction == "ADD" ? "ADD" : UserAction == "MODIFY" ? "MODIFY" : "DELETE");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("BATCH_MASTER", vStrUserDetail, 2286);

                cmd = _db.GetStoredProcCommand("Pr_Xinstrumentmaster_Ins");
                _db.AddInParameter(cmd, "icFirmnumber", DbType.String, vGetProcsInstruMastParam.icFirmnumber);
                _db.AddInParameter(cmd, "icInstrument", DbType.String, vGetProcsInstruMastParam.icInstrument);
                _db.AddInParameter(cmd, "icExpiryday", DbType.String, vGetProcsInstruMastParam.icExpiryday);
                _db.AddInParameter(cmd, "icUact", DbType.String, vGetProcsInstruMastParam.icuact);

                // No transaction is opened here, and the affected-row count is not used.
                var numr = _db.ExecuteNonQuery(cmd);
                _strRetMsg = "Operation Successful";

                DAL.dalLDClassLibrary dalLdClass = new dalLDClassLibrary(CurrUserObj);
                // icuact must be non-empty for Substring(0, 1).
                dalLdClass.OptionHistory("BATCH_MASTER", nameof(getInstrument), 51, vGetProcsInstruMastParam.icuact.Substring(0, 1));
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown. The caller receives the exception message in place
                // of "Operation Successful" and must compare the returned string to tell the two
                // apart, even when the failure came from logging after the procedure had already
                // run.
                _strRetMsg = ex.Message;
            }
            finally
            {
                // Only the command is disposed; _db stays assigned on the instance.
                if (cmd != null) cmd.Dispose();
            }
            return _strRetMsg;
        }

    }
}
