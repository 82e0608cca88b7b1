using System;
using System.Collections.Generic;
using System.Linq;
using Ldcommon;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using System.IO;

namespace DAL
{
    //--------------------------------------------------------
    //Version     : 9.0.0.0
    //Created On  : 13 Nov 2019
    //Description : DAL functions
    //--------------------------------------------------------
    public partial class DALClientFundRep : DalDispose
    {
        #region Fields
        //For Database
        /// <summary>
        /// Database
        /// </summary>
        private Database moDBEngine;

        /// <summary>
        /// mUser
        /// </summary>
        private modUser mUser;

        /// <summary>
        /// mCommand -- Command
        /// </summary>
        private DbCommand mCommand = null;

        /// <summary>
        /// mData -- DataSet
        /// </summary>
        private DataSet mData = new DataSet();

        private ldclasslibrary Oledb = null;

        #endregion

        #region Constructor
        /// <summary>
        /// Prepares two access paths. The Enterprise Library database serves getMembCode, and the
        /// Oledb connection serves getClientFund.
        /// </summary>
        public DALClientFundRep(modUser currUser)
        {
            mUser = currUser;
            this.Oledb = new ldclasslibrary();
            // This is To get the Database from Microsoft Enterprize Library.
            // DataBase Name is taken from the App.Config                
            moDBEngine = DBHelper.GetDatabase(mUser);
            string lcErrorMessage = DBConnection.Initconnection(mUser, this.Oledb, "");
        }
        #endregion

        /// <summary>
        /// Returns mData with the log, bill and ledger summary tables, in that order.
        /// </summary>
        public DataSet getClientFund(string tcExch, DateTime dtStartDate, DateTime dtEndDate, int tnFileGen,
            string tcFileName, int tnIgnoreFO, int tnLedgerBal, GetDirPath tcOutputlocation)
        {
            try
            {
                try
                {
                    string lcsql;

                    string lcErrorMessage = string.Empty;
                    string lcOutputPath = tcOutputlocation.DirPath;

                    // Checked before gcConn is used, so an error left from connection setup stops
                    // the run.
                    lcErrorMessage = this.Oledb.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrorMessage))
                    {
                        throw new Exception(lcErrorMessage);
                    }
                    OracleTransaction orct = null;
                    // The procedure and the three queries below share this connection and
                    // transaction, so the queries read what the procedure left in Log_Table, Bill
                    // and Ledger_Summary_Temp.
                    orct = (OracleTransaction)this.Oledb.gcConn.BeginTransaction();

                    OracleCommand mCmd = new OracleCommand();
                    OracleParameter lcFirmNo = new OracleParameter("p_firm_no", OracleDbType.Char, 10);
                    OracleParameter lcFinYear = new OracleParameter("p_fin_year", OracleDbType.Char, 10);
                    OracleParameter lcExchange = new OracleParameter("p_exchange", OracleDbType.Char, 10);
                    OracleParameter lcStartDate = new OracleParameter("p_start_date", OracleDbType.Date, 10);
                    OracleParameter lcEndDate = new OracleParameter("p_end_date", OracleDbType.Date, 10);
                    OracleParameter lcFileGeneration = new OracleParameter("p_file_generation", OracleDbType.Int32, 10);
                    OracleParameter lcFileName = new OracleParameter("p_file_name", OracleDbType.Char, 10);
                    OracleParameter lcOutputFilePath = new OracleParameter("p_txt_path", OracleDbType.Char, 20);
                    OracleParameter lcIgnoreFO = new OracleParameter("p_ignorefo", OracleDbType.Int32, 10);
                    OracleParameter lcLedgerBal = new OracleParameter("p_ledger_check", OracleDbType.Int32, 10);

                    mCmd.Parameters.Clear();
                    mCmd.CommandType = CommandType.StoredProcedure;
                    mCmd.Connection = this.Oledb.gcConn;
                    mCmd.Transaction = orct;

                    // ODP.NET binds by position unless BindByName is set, so these Add calls must
                    // stay in the procedure's parameter order.
                    mCmd.Parameters.Add(lcFirmNo).Value = this.mUser.FirmNumber;
                    mCmd.Parameters.Add(lcFinYear).Value = this.mUser.FinancialYear;
                    mCmd.Parameters.Add(lcExchange).Value = tcExch;
                    mCmd.Parameters.Add(lcStartDate).Value = dtStartDate;
                    mCmd.Parameters.Add(lcEndDate).Value = dtEndDate;
                    mCmd.Parameters.Add(lcFileGeneration).Value = tnFileGen;
                    mCmd.Parameters.Add(lcFileName).Value = tcFileName;
                    mCmd.Parameters.Add(lcOutputFilePath).Value = lcOutputPath;
                    mCmd.Parameters.Add(lcIgnoreFO).Value = tnIgnoreFO;
                    mCmd.Parameters.Add(lcLedgerBal).Value = tnLedgerBal;

                    mCmd.CommandText = "sp_rpt_clientBill_Final";

                    int inseffectedrow = mCmd.ExecuteNonQuery();

                    DataTable dtLog = new DataTable();

                    lcsql = string.Empty;
                    // Gives one row per distinct log combination, each with an empty Error_Msg, so
                    // the row count tells how many distinct log entries exist.
                    lcsql = "Select '' Error_Msg  " + "\n";
                    lcsql += "From   " + "\n";
                    lcsql += "(Select distinct(Trim(Category)||' --- '||Trim(Type_Order)||' --- '||Trim(Int_Code)||' --- '||Trim(Sec_Code)) From   Log_Table  " + "\n";
                    lcsql += " ) ";

                    this.Oledb.moDataadapter = new OracleDataAdapter(lcsql, this.Oledb.gcConn);
                    int lncount = this.Oledb.moDataadapter.Fill(dtLog);
                    lcErrorMessage = this.Oledb.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrorMessage)) throw new Exception(lcErrorMessage);

                    mData.Tables.Add(dtLog);


                    DataTable dtBill = new DataTable();

                    lcsql = string.Empty;
                    lcsql = "Select '' As Int_code,'' As Sec_code,'' As Original_amt,'' As Credit_amt,'' As Sec_time  " + "\n";
                    // ROWNUM < 1 is never true, so this branch returns no row and only sets the
                    // column names of the union. UNION also drops duplicate bill rows.
                    lcsql += " From  Dual Where ROWNUM < 1 " + "\n";
                    lcsql += " UNION " + "\n";
                    lcsql += " Select Distinct Int_code,Sec_code,Original_amt,Credit_amt,To_Char(Sec_time,'DD-MM-YYYY HH24:MI:SS') as Sec_time " + "\n";
                    lcsql += " From Bill " + "\n";
                    lcsql += " Where Firm_No = :p_firm_no" + "\n";

                    OracleDataAdapter loBillAdapter = new OracleDataAdapter(lcsql, this.Oledb.gcConn);
                    // Only the bill rows are filtered by firm. The log and ledger summary queries
                    // read their tables unfiltered.
                    loBillAdapter.SelectCommand.Parameters.Add("p_firm_no", OracleDbType.Char).Value = this.mUser.FirmNumber;
                    this.Oledb.moDataadapter = loBillAdapter;
                    int lncount1 = this.Oledb.moDataadapter.Fill(dtBill);
                    lcErrorMessage = this.Oledb.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrorMessage)) throw new Exception(lcErrorMessage);

                    mData.Tables.Add(dtBill);


                    DataTable dtLedgersum = new DataTable();

                    lcsql = string.Empty;
                    // ROWNUM = 0 never matches, so this branch only names the columns. A union
                    // takes its names from the first branch, so the last column is trans_date, not
                    // Sec_time. UNION ALL keeps duplicates.
                    lcsql = " Select '' As Int_code,'' As Application_NO,'' As Ledger_Name,'' As Ledger_Type,'' As Amount,'' As Amt_Type,'' As Narration,'' As trans_date  From Dual WHERE ROWNUM = 0 " + "\n";
                    lcsql += " UNION ALL " + "\n";
                    lcsql += " Select Int_code, Application_NO, Ledger_Name, Ledger_Type, Amount, Amt_Type,Narration,To_Char(trans_date,'DD-MM-YYYY HH24:MI:SS') as Sec_time " + "\n";
                    lcsql += " From Ledger_Summary_Temp " + "\n";

                    this.Oledb.moDataadapter = new OracleDataAdapter(lcsql, this.Oledb.gcConn);
                    int lncount2 = this.Oledb.moDataadapter.Fill(dtLedgersum);
                    lcErrorMessage = this.Oledb.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrorMessage)) throw new Exception(lcErrorMessage);

                    mData.Tables.Add(dtLedgersum);
                }
                catch (Exception ex)
                {
                    string lcErrorMsg = ex.Message;
                    // The exception is rethrown only when HasError reports an error. Otherwise it
                    // is swallowed and mData is returned with whichever tables were already added.
                    if (ErrorHelper.HasError(lcErrorMsg, out lcErrorMsg)) //Refer Common/Helper/ErrorHelper.cs
                    {
                        throw new Exception(lcErrorMsg);
                    }
                }
            }
            finally
            {
                // Runs whether the calls succeed or fail.
                DBConnection.Kill(this.Oledb);
            }

            return mData;
        }

        /// <summary>
        /// 2D	Methods >> Class Methods >> Fill
        /// Set Output File Path.
        /// </summary>
        /// <param name="dtDir">DataTable</param>
        /// <returns>DirectoryPath</returns>
        private GetDirPath GetOutputFilePath(DataTable dtDir)
        {
            // Expects the path in the first column of the first row; an empty table throws here.
            GetDirPath voDirectory = new GetDirPath()
            {
                DirPath = dtDir.Rows[0][0].ToString(), //Output File Path.
            };

            return voDirectory; //Output File Path.
        }

        /// <summary>
        /// 2D	Methods >> Class Methods >> Fill
        /// Setting ConnectDB Type
        /// </summary>
        /// <returns>Connection DB type</returns>
        private string GetConnectDBType()
        {
            return "ORACLE";
        }

        /// <summary>
        /// MemberCode
        /// </summary>
        /// <param name="tcExchange">string</param>
        /// <returns>DataTable</returns>
        public DataTable getMembCode(string tcExchange)
        {
            string lcsql = string.Empty;
            DataSet retTable = new DataSet();
            this.mCommand = null;

            try
            {
                // All columns are joined with ' | ' into one string, so the result has a single
                // column, and DISTINCT applies to the whole joined text.
                lcsql = "SELECT DISTINCT FIRM_NO||' | '||FIN_YEAR||' | '||EXCHANGE||' | '||MEMBER_ID||' | '||MEMBER_NAME||' | '||";
                lcsql += "MEMBER_SNAME||' | '||MEMBER_CP||' | '||ity_expr||' | '||Scheme||' | '||UCC CODE FROM MCX_EXCh ";

                lcsql += "WHERE COMP_FLAG = 'Y' AND EXCHANGE = :p_exchange" + "\n";
                lcsql += "AND FIRM_NO = :p_firm_no ";
                lcsql += "AND FIN_YEAR = :p_fin_year ";

                this.mCommand = moDBEngine.GetSqlStringCommand(lcsql);
                moDBEngine.AddInParameter(this.mCommand, "p_exchange", DbType.String, tcExchange);
                moDBEngine.AddInParameter(this.mCommand, "p_firm_no", DbType.String, mUser.FirmNumber);
                moDBEngine.AddInParameter(this.mCommand, "p_fin_year", DbType.String, mUser.FinancialYear);
                retTable = moDBEngine.ExecuteDataSet(this.mCommand);
            }
            catch (Exception ex)
            {
                string lcErrorMsg = ex.Message;
                if (ErrorHelper.HasError(lcErrorMsg)) //Refer Common/Helper/ErrorHelper.cs
                {
                    throw new Exception(lcErrorMsg);
                }
            }
            finally
            {
                if (this.mCommand != null) this.mCommand.Dispose();
            }

            // If the query failed and the error was swallowed, retTable has no tables and this
            // indexer throws.
            return retTable.Tables[0];
        }

        /// <summary>
        /// 2A	Methods >> Class Methods >> Create DAT File
        /// Create DAT File
        /// </summary>
        /// <param name="lstFileName"></param>
        /// <param name="lstFileData"></param>
        public string CreateDAT(List<string> lstFileName, List<string> lstFileData)
        {
            // Entries are paired by index, so lstFileData needs at least as many items as
            // lstFileName.
            for (int i = 0; i < lstFileName.Count; i++)
            {
                FileStream f = null;
                if (!File.Exists(lstFileName[i]))
                {
                    f = File.Create(lstFileName[i]);
                }
                else
                {
                    // FileMode.Create truncates an existing file, so both branches start writing
                    // into an empty file.
                    f = File.Open(lstFileName[i], FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                }

                StreamWriter wrtr = new StreamWriter(f);

                String astrr = lstFileData[i];
                // Each '~' becomes a line break; for example, "a~b~" writes "a", "b" and a final
                // empty line.
                string[] lines = astrr.Split('~');
                foreach (string s1 in lines)
                {
                    wrtr.WriteLine(s1);
                }

                // Closing the writer flushes the buffered text to the file.
                wrtr.Close();
                f.Close();
            }
            // Always returns an empty string.
            return "";
        }

    }
}
