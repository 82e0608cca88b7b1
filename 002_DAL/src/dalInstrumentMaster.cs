/*
 * Reads and maintains instrument, HSN/SAC tax-rate and cheque-box master data in Oracle for the
 * current user's firm, returning DataTables for reads and status strings for writes. The
 * constructor prepares the shared library object objldclass. The three reads query through it and
 * pass it to DBConnection.Kill in a finally block, while the two write methods run a count check
 * and then one insert, update or delete in a transaction on its gcConn. ExProcInstrumentMast calls
 * a stored procedure through an Enterprise Library Database instead. Action codes, log texts,
 * result messages and procedure and parameter names come from A.StringTable.Get lookups, and every
 * method writes history through dalLDClassLibrary.OptionHistory.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.Data.Common;


namespace DAL
{
    /// <summary>
    /// Derives from DalDispose and holds per-user state: the objldclass connection object, the last
    /// error text and an Enterprise Library handle.
    /// </summary>
    public class dalInstrumentMaster : DalDispose
    {
        /// <summary>
        /// Assigned only when ExProcInstrumentMast runs.
        /// </summary>
        private Database objDatabase;
        /// <summary>
        /// Last error text copied from objldclass.gcErrormessage and tested with
        /// ErrorHelper.HasError.
        /// </summary>
        private string gcMessage;
        Ldcommon.ldclasslibrary objldclass = null;
        private Model.modUser _CurrUserrObj;
        private Model.modUser CurrUserObj
        {
            get { return _CurrUserrObj; }
            set { _CurrUserrObj = value; }
        }

        /// <summary>
        /// The library object must exist and the user must be stored before
        /// DBConnection.Initconnection receives both.
        /// </summary>
        public dalInstrumentMaster(Model.modUser vCurrUserObj)
        {
            objldclass = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            DBConnection.Initconnection(CurrUserObj, objldclass, "");
        }
        /// <summary>
        /// A fresh ldclasslibrary runs the lookup with objldclass passed in, and the error text is
        /// read from objldclass afterwards.
        /// </summary>
        public DataTable getInstrument(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend)
        {
            try
            {

                DataTable odtbl = new DataTable();

                Ldcommon.ldclasslibrary vsetblock = new Ldcommon.ldclasslibrary();

                odtbl = vsetblock.getInstrument(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tcBackend, objldclass);

                gcMessage = objldclass.gcErrormessage;

                if (ErrorHelper.HasError(gcMessage)) throw new Exception(gcMessage);

                // History is written only after a successful read. Every OptionHistory call in
                // this class ends with the arguments "", "", 0, true, 1.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(A.StringTable.Get(351495), A.StringTable.Get(3765880), 51, A.StringTable.Get(13356), "", "", 0, true, 1);

                return odtbl;

            }
            finally
            {
                // Runs even when the error check throws, so objldclass is always handed to
                // DBConnection.Kill.
                DBConnection.Kill(objldclass);
            }

        }


        /// <summary>
        /// Reads the POSTOOB.vw_hsnmaster view with no firm filter and no ORDER BY, so rows come
        /// back in the database's order.
        /// </summary>
        public DataTable getHSNMaster()
        {
            try
            {

                DataTable odtbl = new DataTable();

                string nsqlsp = string.Empty;

                // NVL turns null columns into '0', and the aliases give callers the fixed column
                // names Code, CGST, SGST, IGST and UTGST.
                nsqlsp += "select NVL(HSNSAC,'0') As Code,NVL(CGSTPER,'0') AS CGST,NVL(SGSTPER,'0') AS SGST,NVL(IGSTPER,'0') AS IGST,NVL(UTGST,'0') As UTGST from POSTOOB.vw_hsnmaster";

                odtbl = objldclass.Ld_Datatable(nsqlsp);



                gcMessage = objldclass.gcErrormessage;
                if (ErrorHelper.HasError(gcMessage))
                    throw new Exception(gcMessage);

                new dalLDClassLibrary(CurrUserObj).OptionHistory(A.StringTable.Get(351495), "HSN Details Loaded.", 2312, A.StringTable.Get(13356), "", "", 0, true, 1);

                return odtbl;

            }
            finally
            {
                DBConnection.Kill(objldclass);
            }

        }


        public DataTable getChequeBounceBoxMaster()
        {
            try
            {

                DataTable odtbl = new DataTable();

                string nsqlsp = string.Empty;

                // The firm number is placed inside single quotes in the SQL text, and CBOXSERIES
                // is returned under the alias code.
                nsqlsp += "SELECT  CBOXSERIES AS code,NBOXFULL AS NBOXFULL,NTOTALENTRIESALLOWED AS NTOTALENTRIESALLOWED FROM NOWPRIDEREN.CHQBOUNCEBOX WHERE CFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";

                odtbl = objldclass.Ld_Datatable(nsqlsp);



                gcMessage = objldclass.gcErrormessage;
                if (ErrorHelper.HasError(gcMessage))
                    throw new Exception(gcMessage);

                new dalLDClassLibrary(CurrUserObj).OptionHistory(A.StringTable.Get(351495), A.StringTable.Get(3766428), 2312, A.StringTable.Get(13356), "", "", 0, true, 1);

                return odtbl;

            }
            finally
            {
                DBConnection.Kill(objldclass);
            }

        }



        /// <summary>
        /// Each double is rendered with ToString() and wrapped in single quotes, so for example
        /// 1234 is written as '1234' in the count, insert, update and delete statements.
        /// </summary>
        public string InsertHSNDetails(double nHSNCode, double nSACCode, double nCGSTPercent, double nSGSTPercent, double nIGSTPercent, double nUGSTPercent, string UserAction)
        {
            string result = string.Empty;
            string vQuery = string.Empty;
            OracleTransaction TRAN = null;
            // The transaction is begun before the try, so the catch block can always roll it back.
            TRAN = objldclass.gcConn.BeginTransaction();
            OracleCommand CMD = objldclass.gcConn.CreateCommand();
            CMD.CommandType = CommandType.Text;
            CMD.Transaction = TRAN;
            CMD.BindByName = true;
            int nCount = 0;
            try
            {


                ///-- Inserting into Log
                string ncommand = "HSNSAC : " + nHSNCode.ToString().Trim() + ",Action: " + (UserAction == A.StringTable.Get(211612) ? A.StringTable.Get(2834420) : UserAction == A.StringTable.Get(211785) ? A.StringTable.Get(2835526) : A.StringTable.Get(2844474)) + A.StringTable.Get(2844489);
                // The log text combines the HSN code with a label chosen by comparing UserAction
                // to two string-table entries. Every other action gets the third label, and this
                // entry is logged before the change is attempted.
                string cvers = A.StringTable.Get(332915);
                int nmodule = 2312;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(cvers, ncommand, nmodule, A.StringTable.Get(13356), "", "", 0, true, 1);





                // An insert proceeds only when no row matches the HSNSAC and SACCODE pair.
                if (UserAction == A.StringTable.Get(211612))
                {

                    //check if exists.
                    vQuery = string.Empty;
                    vQuery = "select count(1) from posTOOB.mst_hsnmaster where HSNSAC='" + nHSNCode.ToString() + "' and SACCODE='" + nSACCode.ToString() + "'";
                    CMD.CommandText = vQuery;
                    nCount = 0;
                    nCount = Convert.ToInt32(CMD.ExecuteScalar());

                    if (nCount == 0)
                    {

                        vQuery = string.Empty;
                        vQuery += "insert into posTOOB.mst_hsnmaster (HSNSAC,SACCODE,CGSTPER,SGSTPER,IGSTPER,UTGST)";
                        vQuery += " values(";
                        vQuery += "'" + nHSNCode.ToString() + "','" + nSACCode.ToString() + "','" + nCGSTPercent.ToString() + "','" + nSGSTPercent.ToString() + "','" + nIGSTPercent.ToString() + "','" + nUGSTPercent.ToString() + "'";
                        vQuery += ")";
                        CMD.CommandText = vQuery;

                        int N = CMD.ExecuteNonQuery(); 

                    }
                    else
                    {
                        throw new Exception("HSN Code already Exists!");
                    }





                }


                if (UserAction == A.StringTable.Get(211785))
                {



                    //check if exists.
                    vQuery = string.Empty;
                    vQuery = "select count(1) from posTOOB.mst_hsnmaster where HSNSAC='" + nHSNCode.ToString() + "' and SACCODE='" + nSACCode.ToString() + "'";
                    CMD.CommandText = vQuery;
                    nCount = 0;
                    nCount = Convert.ToInt32(CMD.ExecuteScalar());

                    // A modify requires the count to be exactly 1; a count of 0, or any count
                    // above 1, throws.
                    if (nCount == 1)
                    {

                        vQuery = string.Empty;
                        vQuery += "update posTOOB.mst_hsnmaster set ";
                        vQuery += "CGSTPER='" + nCGSTPercent.ToString() + "',SGSTPER='" + nSGSTPercent.ToString() + "',";
                        vQuery += "IGSTPER='" + nIGSTPercent.ToString() + "',UTGST='" + nUGSTPercent.ToString() + "'";
                        vQuery += " where HSNSAC='" + nHSNCode.ToString() + "' and SACCODE='" + nSACCode.ToString() + "'";
                        CMD.CommandText = vQuery;

                        int N = CMD.ExecuteNonQuery();

                    }
                    else
                    {
                        throw new Exception("HSN Code does not exists, Kindly check!");
                    }





                }

                // A delete is selected by its own string-table entry, while the log text above
                // gives the same third label to every action outside the first two, whether or not
                // it matches this entry.
                if (UserAction == A.StringTable.Get(211788))
                {


                    //check if exists.
                    vQuery = string.Empty;
                    vQuery = "select count(1) from posTOOB.mst_hsnmaster where HSNSAC='" + nHSNCode.ToString() + "' and SACCODE='" + nSACCode.ToString() + "'";
                    CMD.CommandText = vQuery;
                    nCount = 0;
                    nCount = Convert.ToInt32(CMD.ExecuteScalar());

                    // A delete also needs exactly one matching row.
                    if (nCount == 1)
                    {

                        vQuery = string.Empty;
                        vQuery += "delete from posTOOB.mst_hsnmaster";                       
                        vQuery += " where HSNSAC='" + nHSNCode.ToString() + "' and SACCODE='" + nSACCode.ToString() + "'";
                        CMD.CommandText = vQuery;

                        int N = CMD.ExecuteNonQuery();


                    }
                    else
                    {
                        throw new Exception("HSN Code does not exists, Kindly check!");
                    }




                }



                // An action matching none of the three branches runs no statement and commits an
                // empty transaction.
                TRAN.Commit();

                //dispose
                CMD.Dispose();
                CMD = null;

                //Log
                new dalLDClassLibrary(CurrUserObj).OptionHistory(A.StringTable.Get(351495), A.StringTable.Get(3766428), 2312, UserAction.Substring(0, 1), "", "", 0, true, 1);



                //send proper message.
                if (UserAction == A.StringTable.Get(211612) || UserAction == A.StringTable.Get(211785))
                {
                    // Add and modify share one result message. Every other action, including one
                    // that matched no branch, gets the second message.
                    result = A.StringTable.Get(3694576);
                }
                else
                {
                    result = A.StringTable.Get(3694629);
                }

            }
            catch (Exception ex)
            {
                TRAN.Rollback();
                // ORA-00001 is Oracle's unique-constraint error and is reported as a duplicate HSN
                // Code. Any other exception, including the existence-check messages above, is
                // rethrown as a new Exception carrying only its message.
                if (ex.Message.StartsWith("ORA-00001"))
                {
                    throw new Exception("The HSN Code already exists.");
                }

                throw new Exception(ex.Message);


            }
            return result;

        }



        /// <summary>
        /// Applies the same check-then-change flow to rows of nowprideren.chqbouncebox, keyed by
        /// series and the current firm number, with every value bound as a parameter.
        /// </summary>
        public string InsertUpdateChqBox(string cboxseries, int nboxfull, int ntotalentriesallowed, string UserAction)
        {
            string result = string.Empty;
            string vQuery = string.Empty;
            OracleTransaction TRAN = null;
            TRAN = objldclass.gcConn.BeginTransaction();
            OracleCommand CMD = objldclass.gcConn.CreateCommand();
            CMD.CommandType = CommandType.Text;
            CMD.Transaction = TRAN;
            CMD.BindByName = true;
            int nCount = 0;
            try
            {


                ///-- Inserting into Log
                string ncommand = "CBOXSERIES : " + cboxseries + ",Action: " + (UserAction == A.StringTable.Get(211612) ? A.StringTable.Get(2834420) : UserAction == A.StringTable.Get(211785) ? A.StringTable.Get(2835526) : A.StringTable.Get(2844474)) + A.StringTable.Get(2844489);
                string cvers = A.StringTable.Get(332915);
                int nmodule = 2312;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(cvers, ncommand, nmodule, A.StringTable.Get(13356), "", "", 0, true, 1);





                if (UserAction == A.StringTable.Get(211612))
                {

                    //check if exists.
                    vQuery = string.Empty;
                    vQuery = "select count(1) from nowprideren.chqbouncebox where CBOXSERIES=:CBOXSERIES and CFIRMNUMBER=:CFIRMNUMBER";
                    CMD.CommandText = vQuery;
                    // Clears any earlier parameters, then binds the series and the firm before the
                    // count query runs.
                    AddChqBoxParameters(CMD, cboxseries);
                    nCount = 0;
                    nCount = Convert.ToInt32(CMD.ExecuteScalar());

                    if (nCount == 0)
                    {

                        vQuery = string.Empty;
                        vQuery += "insert into nowprideren.chqbouncebox (CFIRMNUMBER,CBOXSERIES,NBOXFULL,NTOTALENTRIESALLOWED)";
                        vQuery += " values(";
                        vQuery += ":CFIRMNUMBER,:CBOXSERIES,:NBOXFULL,:NTOTALENTRIESALLOWED";
                        vQuery += ")";
                        CMD.CommandText = vQuery;
                        // The two counts are bound as Int32 after the key parameters. Because
                        // BindByName is true, the four names match the placeholders regardless of
                        // the order in which they were added.
                        CMD.Parameters.Add("NBOXFULL", OracleDbType.Int32).Value = nboxfull;
                        CMD.Parameters.Add("NTOTALENTRIESALLOWED", OracleDbType.Int32).Value = ntotalentriesallowed;

                        int N = CMD.ExecuteNonQuery();


                    }
                    else
                    {
                        throw new Exception("Cheque Box already Exists!");
                    }





                }


                if (UserAction == A.StringTable.Get(211785))
                {



                    //check if exists.
                    vQuery = string.Empty;
                    vQuery = "select count(1) from nowprideren.chqbouncebox where CBOXSERIES=:CBOXSERIES and CFIRMNUMBER=:CFIRMNUMBER";
                    CMD.CommandText = vQuery;
                    AddChqBoxParameters(CMD, cboxseries);
                    nCount = 0;
                    nCount = Convert.ToInt32(CMD.ExecuteScalar());

                    // A modify requires exactly one matching row.
                    if (nCount == 1)
                    {

                        vQuery = string.Empty;
                        vQuery += "update nowprideren.chqbouncebox set ";
                        vQuery += "NBOXFULL=:NBOXFULL,NTOTALENTRIESALLOWED=:NTOTALENTRIESALLOWED";
                        vQuery += " where CBOXSERIES=:CBOXSERIES and CFIRMNUMBER=:CFIRMNUMBER";
                        CMD.CommandText = vQuery;
                        CMD.Parameters.Add("NBOXFULL", OracleDbType.Int32).Value = nboxfull;
                        CMD.Parameters.Add("NTOTALENTRIESALLOWED", OracleDbType.Int32).Value = ntotalentriesallowed;

                        CMD.ExecuteNonQuery();

                    }
                    else
                    {
                        throw new Exception("Cheque Box does not exists, Kindly check!");
                    }

                }

                if (UserAction == A.StringTable.Get(211788))
                {


                    //check if exists.
                    vQuery = string.Empty;
                    vQuery = "select count(1) from nowprideren.chqbouncebox where CBOXSERIES=:CBOXSERIES and CFIRMNUMBER=:CFIRMNUMBER";
                    CMD.CommandText = vQuery;
                    // A delete needs only the two key parameters that were bound for the count
                    // query.
                    AddChqBoxParameters(CMD, cboxseries);
                    nCount = 0;
                    nCount = Convert.ToInt32(CMD.ExecuteScalar());

                    if (nCount == 1)
                    {

                        vQuery = string.Empty;
                        vQuery += "delete from nowprideren.chqbouncebox";
                        vQuery += " where CBOXSERIES=:CBOXSERIES and CFIRMNUMBER=:CFIRMNUMBER";
                        CMD.CommandText = vQuery;

                        int N = CMD.ExecuteNonQuery();


                    }
                    else
                    {
                        throw new Exception("Cheque Box does not exists, Kindly check!");
                    }




                }



                TRAN.Commit();

                //dispose
                CMD.Dispose();
                CMD = null;

                //Log
                new dalLDClassLibrary(CurrUserObj).OptionHistory(A.StringTable.Get(351495), A.StringTable.Get(3766428), 2312, UserAction.Substring(0, 1), "", "", 0, true, 1);



                //send proper message.
                if (UserAction == A.StringTable.Get(211612) || UserAction == A.StringTable.Get(211785))
                {
                    result = A.StringTable.Get(3694576);
                }
                else
                {
                    result = A.StringTable.Get(3694629);
                }

            }
            catch (Exception ex)
            {
                TRAN.Rollback();
                // A unique-constraint error becomes a duplicate-series message; other exceptions
                // keep only their message text.
                if (ex.Message.StartsWith("ORA-00001"))
                {
                    throw new Exception("The Cheque box series already exists.");
                }

                throw new Exception(ex.Message);


            }
            return result;

        }


        /// <summary>
        /// Clearing first stops repeated calls on the same command from piling up duplicate
        /// parameter names. A null series or firm number is sent as DBNull in a Varchar2 parameter.
        /// </summary>
        private void AddChqBoxParameters(OracleCommand cmd, string cboxseries)
        {
            cmd.Parameters.Clear();
            cmd.Parameters.Add("CBOXSERIES", OracleDbType.Varchar2).Value = (object)cboxseries ?? DBNull.Value;
            cmd.Parameters.Add("CFIRMNUMBER", OracleDbType.Varchar2).Value = (object)CurrUserObj.FirmNumber ?? DBNull.Value;
        }


        /// <summary>
        /// Sends five inputs, including icShortvalue, to a stored procedure. UserAction only
        /// chooses the log label; the action passed to the procedure is icuact.
        /// </summary>
        public string ExProcInstrumentMast(Model.InstrumentMaterParam vGetProcsInstruMastParam, string UserAction)
        {

            string result = null;
            objDatabase = DBHelper.GetDatabase(CurrUserObj);
            DbCommand cmd = null;
            try
            {


                string ncommand = A.StringTable.Get(3768460) + (UserAction == A.StringTable.Get(290664) ? A.StringTable.Get(2834420) : UserAction == A.StringTable.Get(288351) ? A.StringTable.Get(2835526) : A.StringTable.Get(2844474)) + A.StringTable.Get(2844489);
                string cvers = A.StringTable.Get(332915);
                int nmodule = 2286;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(cvers, ncommand, nmodule, A.StringTable.Get(13356), "", "", 0, true, 1);

                cmd = objDatabase.GetStoredProcCommand(A.StringTable.Get(3768559));

                objDatabase.AddInParameter(cmd, A.StringTable.Get(10783), DbType.String, vGetProcsInstruMastParam.icFirmnumber);
                objDatabase.AddInParameter(cmd, A.StringTable.Get(3768610), DbType.String, vGetProcsInstruMastParam.icInstrument);
                objDatabase.AddInParameter(cmd, A.StringTable.Get(3768635), DbType.String, vGetProcsInstruMastParam.icExpiryday);
                objDatabase.AddInParameter(cmd, A.StringTable.Get(3768658), DbType.String, vGetProcsInstruMastParam.icShortvalue);

                objDatabase.AddInParameter(cmd, A.StringTable.Get(3442747), DbType.String, vGetProcsInstruMastParam.icuact);
                // No transaction is opened, and the affected-row count is not used.
                int nRowEffected = objDatabase.ExecuteNonQuery(cmd);

                result = A.StringTable.Get(10371);
                // icuact must be non-empty for Substring(0, 1).
                new dalLDClassLibrary(CurrUserObj).OptionHistory(A.StringTable.Get(351495), A.StringTable.Get(3765880), 51, vGetProcsInstruMastParam.icuact.Substring(0, 1), "", "", 0, true, 1);


            }
            catch (Exception ex)
            {
                // Exceptions become the return value, so callers must compare the returned string
                // with the success message, even when the failure came from logging after the
                // procedure had run.
                result = ex.Message;
            }
            finally
            {
                // Only the command is disposed; objDatabase stays assigned on the instance.
                if (cmd != null)
                    cmd.Dispose();
            }
            return result;

        }

    }
}
