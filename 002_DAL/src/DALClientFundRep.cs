/*
 * Builds the data for a client fund report file and writes the finished text out to disk.
 * getClientFund first runs the stored procedure up_genclient_fund, then reads three result sets
 * (header, detail and trailer rows) from the tables that procedure is expected to fill, and adds
 * them to the shared moDataset field. getMembCode looks up broker member codes through the
 * Enterprise Library Database object instead of the raw Oracle connection. CreateDAT writes
 * caller-built text to one file per name. The constructor must run first, because both access
 * paths depend on the user and connection objects it sets up.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;
using Oracle.ManagedDataAccess.Client;
using System.IO;

namespace DAL
{
    public partial class DALClientFundRep
    {
        /// <summary>
        /// Enterprise Library handle used only by getMembCode; getClientFund works through the
        /// Oracle connection held in loLdClass instead.
        /// </summary>
        Database moDatabase;
        DbCommand moDBCommand = null;
        modUser moUser;
        /// <summary>
        /// Created once per instance, so each getClientFund call on the same object appends its
        /// three tables to the tables already in this set.
        /// </summary>
        DataSet moDataset = new DataSet();
        ldclasslibrary loLdClass = null;
        /// <summary>
        /// Sets up two separate data paths from the same user: the Database object for
        /// parameterised Enterprise Library queries, and an initialised ldclasslibrary whose
        /// connection and error message getClientFund reads.
        /// </summary>
        public DALClientFundRep(modUser currUser)
        {
            moUser = currUser;
            loLdClass = new ldclasslibrary();
            moDatabase = DBHelper.GetDatabase(moUser);
            string lcErrmsg = DBConnection.Initconnection(moUser, loLdClass, "");
        }

        public DataSet getClientFund(string tcExch, DateTime dtStartDate, DateTime dtEndDate, int tnFileGen, string tcFileName, int tnIgnoreFO, int tnLedgerBal, GetDirPath tcOutputlocation)
        {
            try
            {
                try
                {
                    string lcsql = string.Empty;
                    string lcrhdrnm = tcOutputlocation.DirPath;
                    // An error left on loLdClass by the connection setup in the constructor stops
                    // the report before any database work starts.
                    string lcerrmsg = loLdClass.gcErrormessage;
                    if (ErrorHelper.HasError(lcerrmsg))
                    {
                        throw new Exception(lcerrmsg);
                    }
                    OracleTransaction Txn = null;
                    // The procedure call is enlisted in a transaction on the shared connection, so
                    // its work is visible to the later SELECTs that use the same connection.
                    Txn = loLdClass.gcConn.BeginTransaction();
                    OracleCommand loCmd = new OracleCommand();
                    OracleParameter loparfirmnumber = new OracleParameter("P_FIRM_NUMBER", OracleDbType.Char, 10);
                    OracleParameter loparfinyear = new OracleParameter("P_FIN_YEAR", OracleDbType.Char, 10);
                    OracleParameter loparExchange = new OracleParameter("P_EXCHANGE", OracleDbType.Char, 10);
                    OracleParameter lopardtStartDate = new OracleParameter("P_START_DATE", OracleDbType.Date, 10);
                    OracleParameter lopardtEndDate = new OracleParameter("P_END_DATE", OracleDbType.Date, 10);
                    OracleParameter lopartnFileGen = new OracleParameter("P_FILE_GEN", OracleDbType.Int32, 10);
                    // The file name and output location parameters have no size, so their length
                    // comes from the assigned string values.
                    OracleParameter lopartcFileName = new OracleParameter("P_FILE_NAME", OracleDbType.Char);
                    OracleParameter loparcOutLocation = new OracleParameter("P_OUTPUT_LOCATION", OracleDbType.Char);
                    OracleParameter lopartnIgnoreFO = new OracleParameter("P_IGNORE_FO", OracleDbType.Int32, 10);
                    OracleParameter lopartnLedgerBal = new OracleParameter("P_LEDGER_BAL", OracleDbType.Int32, 10);
                    loCmd.Parameters.Clear();
                    loCmd.CommandType = CommandType.StoredProcedure;
                    loCmd.Connection = loLdClass.gcConn;
                    loCmd.Transaction = Txn;
                    loCmd.Parameters.Add(loparfirmnumber).Value = moUser.FirmNumber;
                    loCmd.Parameters.Add(loparfinyear).Value = moUser.FinancialYear;
                    loCmd.Parameters.Add(loparExchange).Value = tcExch;
                    loCmd.Parameters.Add(lopardtStartDate).Value = dtStartDate;
                    loCmd.Parameters.Add(lopardtEndDate).Value = dtEndDate;
                    loCmd.Parameters.Add(lopartnFileGen).Value = tnFileGen;
                    loCmd.Parameters.Add(lopartcFileName).Value = tcFileName;
                    loCmd.Parameters.Add(loparcOutLocation).Value = lcrhdrnm;
                    loCmd.Parameters.Add(lopartnIgnoreFO).Value = tnIgnoreFO;
                    loCmd.Parameters.Add(lopartnLedgerBal).Value = tnLedgerBal;
                    // The procedure is expected to populate CLIENT_FUND and D3ADDON.TMP_CMP_FUND,
                    // which the three queries below read.
                    loCmd.CommandText = "up_genclient_fund";
                    int x = loCmd.ExecuteNonQuery();
                    DataTable ldtbl_ClientFund = new DataTable();
                    lcsql = string.Empty;
                    // Header rows: a SUMMARY box maps to record type 1C and a DETAIL box maps to
                    // 2C. The amount is the absolute opening balance zero-padded to 23 characters,
                    // so 1500 becomes 19 zeros followed by 1500. The sign is kept as a separate
                    // text column.
                    lcsql = "SELECT Distinct trim(C.TBDBTYPE) AS BOX,DECODE( upper(trim(C.TBDBTYPE)),'SUMMARY', '1C'";
                    lcsql = lcsql + " ,'DETAIL', '2C')  AS RECTYPE,C.TBDMEMID AS AGENCY";
                    lcsql = lcsql + " ,TO_CHAR(C.TBDBOPBAL) AS C_AMOUNT_SIGN,LPAD(abs(TBDBOPBAL),23,0) AS C_AMOUNT";
                    lcsql = lcsql + " ,' ' AS UNITS_ALPHA,' ' AS C_UNITS_SIGN,LPAD('0',11,0) AS C_UNIT";
                    lcsql = lcsql + " ,' ' AS FILLER_L ";
                    lcsql = lcsql + " FROM CLIENT_FUND C ";
                    lcsql = lcsql + " WHERE TBDREFCODE='OP' ";
                    lcsql = lcsql + " ORDER BY RECTYPE ASC";
                    loLdClass.moDataadapter = new OracleDataAdapter(lcsql, loLdClass.gcConn);
                    int x1 = loLdClass.moDataadapter.Fill(ldtbl_ClientFund);
                    lcerrmsg = loLdClass.gcErrormessage;
                    if (ErrorHelper.HasError(lcerrmsg)) throw new Exception(lcerrmsg);
                    moDataset.Tables.Add(ldtbl_ClientFund);

                    // Detail rows (4C) for the current firm. The account field joins the bank
                    // account number, padded to 20 characters, the bank name, padded to 30, and
                    // the branch and MICR values as stored, giving fixed column positions for the
                    // first two parts.
                    DataTable ldtbl_ClientFund2 = new DataTable();
                    lcsql = string.Empty;
                    lcsql = " SELECT  '4C' AS RECTYPE, SUBSTR(TBDCMPCODE,1,5) AS COMPID,TBDMEMID AS AGENCY ";
                    lcsql = lcsql + " ,RPAD(CL_BANK_ACCNO,20,' ')||RPAD(CL_BANK_NAME,30,' ')||CL_BANK_BRANCH||CL_BANK_MICR AS C_ACCOUNT_NO ";
                    lcsql = lcsql + " ,CL_BANK_TYPE AS ACCTYPE ";
                    lcsql = lcsql + " ,TBDCMPNAME AS CLNAME,CL_BANK_IFSC AS IFSC_CODE ";
                    lcsql = lcsql + " ,' ' AS FILLER_R  FROM CLIENT_FUND WHERE TBDREFCODE='OP' AND FIRM_NO=:FIRM_NO";
                    OracleCommand loSelCmd = new OracleCommand(lcsql, loLdClass.gcConn);
                    loSelCmd.Parameters.Add(new OracleParameter("FIRM_NO", moUser.FirmNumber));
                    loLdClass.moDataadapter = new OracleDataAdapter(loSelCmd);
                    int x2 = loLdClass.moDataadapter.Fill(ldtbl_ClientFund2);
                    lcerrmsg = loLdClass.gcErrormessage;
                    if (ErrorHelper.HasError(lcerrmsg)) throw new Exception(lcerrmsg);
                    moDataset.Tables.Add(ldtbl_ClientFund2);
                    DataTable ldtbl_ClientFund1 = new DataTable();
                    lcsql = string.Empty;
                    // Trailer row (9C) that totals the temporary table: a count of 1C rows, the
                    // debit and credit sums of 1C rows padded to 23, and counts of 3C and 2C rows
                    // padded to 11.
                    lcsql = " SELECT '9C'  AS REC_TYPE ";
                    lcsql = lcsql + " ,SUM(TO_NUMBER(DECODE(RECTYPE,'1C',1,0))) AS NO_OF_COMPANIES ";
                    lcsql = lcsql + " ,LPAD(SUM(TO_NUMBER(DECODE(RECTYPE,'1C',ABS(TBDDEBAMT),0))),23,0) AS C_TOT_DEBIT ";
                    lcsql = lcsql + " ,LPAD(SUM(TO_NUMBER(DECODE(RECTYPE,'1C',ABS(TBDCRAMT),0))),23,0) AS C_TOT_CREDIT ";
                    lcsql = lcsql + " ,LPAD(SUM(TO_NUMBER(DECODE(RECTYPE,'3C',1))),11,0) AS C_TOT_TXN ";
                    lcsql = lcsql + " ,LPAD(SUM(TO_NUMBER(DECODE(RECTYPE,'2C',1))),11,0) AS TOT_DETAIL_REC ";
                    lcsql = lcsql + " ,' ' AS FILLER_R ";
                    lcsql = lcsql + " FROM  D3ADDON.TMP_CMP_FUND ";
                    loLdClass.moDataadapter = new OracleDataAdapter(lcsql, loLdClass.gcConn);
                    int x3 = loLdClass.moDataadapter.Fill(ldtbl_ClientFund1);
                    lcerrmsg = loLdClass.gcErrormessage;
                    if (ErrorHelper.HasError(lcerrmsg)) throw new Exception(lcerrmsg);
                    moDataset.Tables.Add(ldtbl_ClientFund1);
                }
                catch (Exception ex)
                {
                    // The exception is thrown again as a new Exception carrying the message that
                    // HasError returns through its out parameter.
                    string lcerrmsg = ex.Message;
                    if (ErrorHelper.HasError(lcerrmsg, out lcerrmsg))
                    {
                        throw new Exception(lcerrmsg);
                    }
                }
            }
            finally
            {
                // Runs whether or not the queries succeed, so the connection held by loLdClass is
                // released on both paths.
                DBConnection.Kill(loLdClass);
            }
            // Table order in the returned set is header, detail, then trailer; callers that index
            // the tables depend on that order.
            return moDataset;
        }
        /// <summary>
        /// Reads only the first cell of the first row, so the table must hold at least one row or
        /// the indexer throws.
        /// </summary>
        private GetDirPath getRHDRFront(DataTable tdsRHDRFront)
        {
            GetDirPath _getFront = new GetDirPath();
            _getFront.DirPath = tdsRHDRFront.Rows[0][0].ToString();
            return _getFront;
        }
        /// <summary>
        /// Returns a fixed eight-character value regardless of firm or user.
        /// </summary>
        private string getFirmSetDate()
        {
            return "20150121";
        }

        public DataTable getMembCode(string tcExchange)
        {
            string lcsql = string.Empty;
            DataSet ldsMember = new DataSet();
            moDBCommand = null;
            try
            {
                // Fields are compared after trim on both sides, so stored values with padding
                // spaces still match the exchange, firm and financial year of the current user.
                lcsql = "SELECT trim(D.BM_ENTTY) AS BM_ENTTY,trim(D.BM_TMID) AS BM_TMID,trim(D.BM_MEMID) AS BM_MEMID ";
                lcsql = lcsql + " FROM  MSE_BROKER_MASTER D WHERE ";
                lcsql = lcsql + " trim(d.BM_EXCH)=:BM_EXCH ";
                lcsql = lcsql + " AND trim(d.BM_FIRM_NO)=:BM_FIRM_NO";
                lcsql = lcsql + " AND trim(d.BM_FINYR)=:BM_FINYR";
                moDBCommand = moDatabase.GetSqlStringCommand(lcsql);
                moDatabase.AddInParameter(moDBCommand, "BM_EXCH", DbType.String, tcExchange);
                moDatabase.AddInParameter(moDBCommand, "BM_FIRM_NO", DbType.String, moUser.FirmNumber);
                moDatabase.AddInParameter(moDBCommand, "BM_FINYR", DbType.String, moUser.FinancialYear);
                ldsMember = moDatabase.ExecuteDataSet(moDBCommand);
            }
            catch (Exception ex)
            {
                string lcerrmsg = ex.Message;
                if (ErrorHelper.HasError(lcerrmsg))
                {
                    throw new Exception(lcerrmsg);
                }
            }
            finally
            {
                if (moDBCommand != null) moDBCommand.Dispose();
            }
            // The first table of the result set holds one row per matching broker, with the
            // entity, TM id and member id trimmed.
            return ldsMember.Tables[0];
        }
        /// <summary>
        /// lstFileData is matched to lstFileName by index, so it needs at least as many entries.
        /// Each string is split on '~' and each piece is written as its own line, so "A~B" yields
        /// two lines, A and B. The method always returns an empty string.
        /// </summary>
        public string CreateDAT(List<string> lstFileName, List<string> lstFileData)
        {
            for (int i = 0; i < lstFileName.Count; i++)
            {
                FileStream fs = null;
                if (!File.Exists(lstFileName[i]))
                {
                    // Both branches leave an empty file ready to write: File.Create makes a new
                    // one, and FileMode.Create on an existing file truncates it while letting
                    // other handles read and write.
                    fs = File.Create(lstFileName[i]);
                }
                else
                {
                    fs = File.Open(lstFileName[i], FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                }
                StreamWriter sw = new StreamWriter(fs);
                string[] lststr = lstFileData[i].Split('~');
                for (int j = 0; j < lststr.Length; j++)
                    sw.WriteLine(lststr[j]);
                // Closing the writer flushes buffered text; without it the file could stay
                // incomplete.
                sw.Close();
                fs.Close();
            }
            return "";
        }
    }
}
