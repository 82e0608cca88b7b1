/*
 * Marks institutional trades as fed and as part of an STP batch, and reads the data these steps
 * need: trades not yet fed, trade contract numbers and a client's scheme code. The two update
 * methods first log a history entry or look up contract numbers, then copy the Institutionalsumm
 * list into parallel arrays and run one array-bound command on mobjclslib's Oracle connection, so
 * array element i supplies the keys for execution i. The read methods build SQL text from the firm
 * number and quote-doubled values, run it through moDatabase with a cursor parameter and return
 * the first table. getLotbrok hands off to TradeTransfer and always calls DBConnection.Kill on
 * mobjclslib afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using DAL;
using Microsoft.Practices.EnterpriseLibrary.Data;
using InstTradeTransfer;


namespace DAL
{
    public partial class dalInstitutionalsummary
    {
        /// <summary>
        /// Records an option-history entry, then sets Omgeofeedflag = 1 on the current firm's
        /// trxtinstitutionalsumm rows that match each list row's client, exchange, segment,
        /// quantity, scrip, lot, institute and block-deal values. Returns
        /// Constants.gcSaveSuccessull once the command runs, or the OracleException message; other
        /// exceptions propagate.
        /// </summary>
        public string UpdateOmgeoExport(List<Model.Institutionalsumm> mList, DateTime tdTransactionDate, int tnMenuUniqueID)
        {
            string lcResult = string.Empty;
            string lcsql = string.Empty;
            string lchislog = string.Empty;
            string[] tcClientcode = new string[mList.Count];
            string[] tcExchcode = new string[mList.Count];
            string[] tcBooktypecode = new string[mList.Count];
            int[] tnQuantity = new int[mList.Count];
            string[] tcScripcode = new string[mList.Count];
            int[] tnInstLot = new int[mList.Count];
            int[] tnInstMark = new int[mList.Count];
            int[] tnBlockdeal = new int[mList.Count];
            string hisaction = string.Empty;
            string histable = string.Empty;
            int i;

            Oracle.ManagedDataAccess.Client.OracleCommand lcmd;
            Oracle.ManagedDataAccess.Client.OracleParameter POclientcode, POexchcd, POsegm, POquantity;
            Oracle.ManagedDataAccess.Client.OracleParameter POscripcode, POinslot, POblock, POinstmark;
            // Ids 1435/1437 and 2364/2365 choose the history table label and text, with the first
            // id of each pair giving 'C' and the second 'F'; any other id leaves both empty, and
            // OptionHistory is still called.
            if (tnMenuUniqueID == 1435 || tnMenuUniqueID == 1437)
            {
                hisaction = "UPDATE FIRM_CLIENT_BILLING_DTLS SET COFF_RATE_UPLOAD_FLAG = " + (tnMenuUniqueID == 1435 ? "'C'" : "'F'") + "', " +
                   "UPLOAD_FLAG_DATE = to_date('" + tdTransactionDate.ToString(Constants.gcDbDateFmt);
                histable = "BROKERAGE AND CUTOFF RATE";
            }
            else if (tnMenuUniqueID == 2364 || tnMenuUniqueID == 2365)
            {
                hisaction = " UPDATE ARLIC_CLIENT_BILLING_DTLS SET ARLIC_COFF_RATE_UPLOAD_FLAG = " + (tnMenuUniqueID == 2364 ? "'C'" : "'F'") + "', " +
                    "ARLIC_UPLOAD_FLAG_DATE = to_date('" + tdTransactionDate.ToString(Constants.gcDbDateFmt);
                histable = "BRK AND CUTOFF RATE ARLIC";

            }
            // History is written before the update is tried, so it is logged even when the update
            // fails.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(histable, hisaction, tnMenuUniqueID, Constants.K_LOGTYPE_OPTION_CONFIRMATION, "", "", 0, true);

            for (i = 0; i <= mList.Count - 1; i++)
            {
                tcClientcode[i] = mList[i].icClientcode;
                tcExchcode[i] = mList[i].icExchCode;
                tcBooktypecode[i] = mList[i].icBooktypecode;
                tnQuantity[i] = Convert.ToInt32(mList[i].inVallan);
                tcScripcode[i] = mList[i].icScripcode;
                // Convert.ToInt16 narrowing: values outside the Int16 range throw
                // OverflowException, which the OracleException handler does not catch.
                tnInstLot[i] = Convert.ToInt16(mList[i].inInstitutionlot);
                tnInstMark[i] = Convert.ToInt16(mList[i].inInstMark);
                tnBlockdeal[i] = Convert.ToInt16(mList[i].inBlockdeal);
            }
            lcmd = mobjclslib.gcConn.CreateCommand();
            try
            {
                // The update is wrapped in a begin ... end; anonymous block; with ArrayBindCount
                // set, the block runs once per array element.
                lcsql = "begin ";
                lcsql += "update trxtinstitutionalsumm set Omgeofeedflag = 1 where clientcode=:POCLIENTCODE ";
                lcsql += "and exchcode = :POEXCD and segment = :POSEGM ";
                lcsql += "and quantity = :POQUANTITY and scripcode = :POSCRIPCODE ";
                // instituteflag is compared with both the bound :POINSTMARK and the literal 1, so
                // only list rows whose inInstMark is 1 can update anything; a row with mark 0
                // matches nothing.
                lcsql += "and institutionlot = :POINSLOT and instituteflag = :POINSTMARK and Blockdealflag = :POBLOCK ";
                lcsql += "and instituteflag = 1 ";
                lcsql += "and firmnumber = " + CurrUserObj.FirmNumber + "; ";
                lcsql += "end;";

                lcmd.CommandText = lcsql;
                lcmd.CommandType = CommandType.Text;
                lcmd.BindByName = true;
                // Convert.ToInt16 caps the batch at 32767 rows; a longer list throws
                // OverflowException.
                lcmd.ArrayBindCount = Convert.ToInt16(tcClientcode.Count());

                POclientcode = new OracleParameter(":POCLIENTCODE", OracleDbType.Char, 10, ParameterDirection.Input);
                POexchcd = new OracleParameter(":POEXCD", OracleDbType.Char, 4, ParameterDirection.Input);
                POsegm = new OracleParameter(":POSEGM", OracleDbType.Char, 2, ParameterDirection.Input);
                POquantity = new OracleParameter(":POQUANTITY", OracleDbType.NChar, 7, ParameterDirection.Input);
                POscripcode = new OracleParameter(":POSCRIPCODE", OracleDbType.Char, 10, ParameterDirection.Input);
                POinslot = new OracleParameter(":POINSLOT", OracleDbType.NChar, 1, ParameterDirection.Input);
                POinstmark = new OracleParameter(":POINSTMARK", OracleDbType.NChar, 1, ParameterDirection.Input);
                POblock = new OracleParameter(":POBLOCK", OracleDbType.NChar, 1, ParameterDirection.Input);


                // Each Value is a whole array; all eight hold mList.Count elements, matching
                // ArrayBindCount.
                lcmd.Parameters.Add(POclientcode).Value = tcClientcode;
                lcmd.Parameters.Add(POexchcd).Value = tcExchcode;
                lcmd.Parameters.Add(POsegm).Value = tcBooktypecode;
                lcmd.Parameters.Add(POquantity).Value = tnQuantity;
                lcmd.Parameters.Add(POscripcode).Value = tcScripcode;
                lcmd.Parameters.Add(POinslot).Value = tnInstLot;
                lcmd.Parameters.Add(POinstmark).Value = tnInstMark;
                lcmd.Parameters.Add(POblock).Value = tnBlockdeal;

                int ret = lcmd.ExecuteNonQuery();
                lcResult = Constants.gcSaveSuccessull;
            }
            catch (OracleException lcex)
            {
                lcResult = lcex.Message;
            }
            return lcResult;
        }
        /// <summary>
        /// Returns the current firm's institutional trades from TRXFLAT_INSTI_TRADELOGWRITER_DUMP
        /// joined to TRXTINSTITUTIONALSUMM, with columns renamed for the export, for rows whose
        /// Omgeofeedflag is 0 and INSTITUTEFLAG is 1.
        /// </summary>
        public DataTable GetOmgeolevelrec(string tcMainstring)
        {
            DbCommand dbCommand = null;
            DataSet dataSet = new DataSet();
            string loSql = string.Empty;

            try
            {
                loSql = " Select A.CLIENTCODE as TRADEACCT, A.CONTRACTNO, To_Char(A.FIRMNUMBER) as TERMINALNUMBER, ";
                loSql += " A.TRANSACTIONDATE, To_Date(A.TRANSACTIONDATE,'dd/mm/yyyy') as TRANSACTIONDT,";
                loSql += " A.EXCHCODE as EXCHANGE, A.BOOKTYPE as SEGMENT, A.SCRIPCODE as SCRIPNUMBER,";
                loSql += " A.MARKETTYPE, A.QUANTITY, A.RATE, A.AMOUNT, A.TRANSTYPE,";
                loSql += " B.CONTRACT_REPEAT_NUM as CONTRACTREPEATNUMBER, A.SCRIP_SETTLETYPE as SETTLEMENTTYPE, '' as ISIN ";
                loSql += " From TRXFLAT_INSTI_TRADELOGWRITER_DUMP A ,TRXTINSTITUTIONALSUMM  B";
                // tcMainstring is appended right after the firm test with no connector, so it must
                // be empty or start with its own AND, e.g. " AND A.CLIENTCODE = 'C001'".
                loSql += "  where A.FIRMNUMBER = " + CurrUserObj.FirmNumber + " " + tcMainstring;
                // A trade is returned only when every listed column is equal in both tables; a
                // difference in any one of them, such as order time or order value, drops the
                // trade.
                loSql += "  And A.CONTRACTNO = B.CONTRACTNO  ";
                loSql += "  AND A.FIRMNUMBER = B.FIRMNUMBER";
                loSql += "  AND A.CLIENTCODE = B.CLIENTCODE";
                loSql += "  AND A.EXCHCODE = B.EXCHCODE";
                loSql += "  AND A.SCRIPCODE = B.SCRIPCODE";
                loSql += "  AND A.BOOKTYPE =B.BOOKTYPECODE";
                loSql += "  AND A.SCRIP_SETTLETYPE= B.SETTLEMENTCODE";
                loSql += "  AND A.SERIESFLAG = B.SERIESFLAG";
                loSql += "  AND A.ORDERNUMBER = B.ORDERNUMBER";
                loSql += "  AND A.ORDERTIME = B.ORDERTIME";
                loSql += "  AND A.ORDERDECODE = B.ORDERDECODE";
                loSql += "  AND A.ORDERVAL = B.ORDERVAL";
                loSql += "  AND A.BLOCKDEALFLAG = B.BLOCKDEALFLAG";
                loSql += "  AND A.INSTITUTIONLOT = B.INSTITUTIONLOT";
                loSql += "  AND A.INSTITUTEFLAG = B.INSTITUTEFLAG";
                // This flag is read from the dump table A, while UpdateOmgeoExport sets
                // Omgeofeedflag on trxtinstitutionalsumm.
                loSql += "  AND A.Omgeofeedflag = 0";
                loSql += "  AND A.INSTITUTEFLAG = 1";

                dbCommand = moDatabase.GetSqlStringCommand(loSql);
                DBHelper.AddCursor(ref dbCommand, "o_cursor");
                dataSet = moDatabase.ExecuteDataSet(dbCommand);
            }
            catch (Exception Ex)
            {
                // Failures are rethrown as a plain Exception carrying only the original message.
                throw new Exception(Ex.Message);
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return dataSet.Tables[0];
        }

        /// <summary>
        /// Sets transtatus 16, the given batch number and ackflag 1 and clears batcherrorreason on
        /// matching institutionalsummtmp rows, in one array-bound update keyed on exchange,
        /// segment, quantity, client, scrip and contract number. Contract numbers come from
        /// getcontractno one row at a time first; a failed lookup throws a plain Exception that
        /// escapes, because only OracleException is caught.
        /// </summary>
        public string UpdateSTPflag(List<Model.Institutionalsumm> mList, bool tbCashsegment, int tnbatchnumber, DateTime tdTransactionDate)
        {
            string lcResult = string.Empty;
            string lcsql = string.Empty;
            string strcontractno = string.Empty;
            try
            {
                OracleParameter POclientcode;
                OracleParameter POexchcd;
                OracleParameter POsegm;
                OracleParameter POquantity;
                OracleParameter POscripcode;
                OracleParameter POcontractnumber;

                POexchcd = new OracleParameter(":POEXCD", OracleDbType.Char, 4, ParameterDirection.Input);
                POsegm = new OracleParameter(":POSEGM", OracleDbType.Char, 2, ParameterDirection.Input);
                POquantity = new OracleParameter(":POQUANTITY", OracleDbType.NChar, 7, ParameterDirection.Input);
                POclientcode = new OracleParameter(":POCLIENTCODE", OracleDbType.Char, 10, ParameterDirection.Input);
                POscripcode = new OracleParameter(":POSCRIPCODE", OracleDbType.Char, 10, ParameterDirection.Input);
                POcontractnumber = new OracleParameter(":POCONTRACTNUMBER", OracleDbType.NChar, 10, ParameterDirection.Input);

                Oracle.ManagedDataAccess.Client.OracleCommand lcmd;
                lcmd = mobjclslib.gcConn.CreateCommand();

                // mList.Select(x => x).Count() equals mList.Count, so each array has one slot per
                // list row.
                string[] tcExchcode = new string[mList.Select(x => x).Count()];
                string[] tcClientcode = new string[mList.Select(x => x).Count()];
                string[] tcBooktypecode = new string[mList.Select(x => x).Count()];
                string[] tcScripcode = new string[mList.Select(x => x).Count()];
                Double[] tnquantity = new Double[mList.Select(x => x).Count()];
                Double[] tncontractnumber = new Double[mList.Select(x => x).Count()];
                long lncontractno;

                lcsql = "update institutionalsummtmp set transtatus = 16 ,batchnumber = " + tnbatchnumber + ",ackflag = 1, batcherrorreason = NULL ";
                lcsql += "where exchcode = :POEXCD and segment = :POSEGM ";
                lcsql += "and quantity = :POQUANTITY and clientcode = :POCLIENTCODE and scripcode = :POSCRIPCODE and ";
                lcsql += "contractnumber =:POCONTRACTNUMBER and firmnumber = " + mobjclslib.gcFirmnumber + " ";
                // Rows whose settlementcode is R, RL, Z, LT or T are never changed, even when
                // every key matches.
                lcsql = lcsql + "and settlementcode not in ('R', 'RL', 'Z', 'LT', 'T') ";

                for (int inInt = 0; inInt <= mList.Select(x => x).Count() - 1; inInt++)
                {
                    // Each lookup is a separate query; the update runs only after every row has a
                    // contract number.
                    lncontractno = getcontractno(mList[inInt], tdTransactionDate);
                    tcExchcode[inInt] = mList[inInt].icExchCode;
                    tcClientcode[inInt] = mList[inInt].icClientcode;
                    tcScripcode[inInt] = mList[inInt].icScripcode;
                    tcBooktypecode[inInt] = mList[inInt].icBooktypecode;
                    tnquantity[inInt] = mList[inInt].inVallan;
                    tncontractnumber[inInt] = System.Convert.ToDouble(lncontractno);
                }

                lcmd.CommandText = lcsql;
                lcmd.CommandType = CommandType.Text;
                lcmd.BindByName = true;
                // One execution per list row, taken from the contract-number array;
                // Convert.ToInt16 limits this to 32767.
                lcmd.ArrayBindCount = Convert.ToInt16(tncontractnumber.Count());

                POexchcd.Value = tcExchcode;
                POsegm.Value = tcBooktypecode;
                POquantity.Value = tnquantity;
                POclientcode.Value = tcClientcode;
                POscripcode.Value = tcScripcode;
                POcontractnumber.Value = tncontractnumber;


                // Add returns the parameter it was given, so these locals refer to the same
                // objects whose Value was set above.
                OracleParameter nonQuery = lcmd.Parameters.Add(POexchcd);
                OracleParameter nonQueryNoErrorReport = lcmd.Parameters.Add(POsegm);
                OracleParameter nonQueryAttempts = lcmd.Parameters.Add(POquantity);
                OracleParameter nonQueryExceptions = lcmd.Parameters.Add(POclientcode);
                OracleParameter nonQueryTotal = lcmd.Parameters.Add(POscripcode);
                OracleParameter nonQueryRatio = lcmd.Parameters.Add(POcontractnumber);

                int ret = lcmd.ExecuteNonQuery();
                lcResult = Constants.gcSaveSuccessull;

            }
            catch (OracleException lcex)
            {
                lcResult = lcex.Message;
            }
            return lcResult;
        }

        /// <summary>
        /// Returns TRADECONTRACTNO for an institutionalsummtmp row matching the list row's client,
        /// exchange, segment, quantity, scrip, order number, firm and transaction date. rownum=1
        /// keeps at most one row, and without ORDER BY any matching row may be the one returned.
        /// </summary>
        public long getcontractno(Model.Institutionalsumm mList, DateTime tdTransactionDate)
        {
            DbCommand dbCommand = null;
            DataSet dataSet = new DataSet();

            long nrettradecontractno = 0;
            string loSql = string.Empty;

            try
            {
                // Null text fields are replaced by empty strings and single quotes are doubled, so
                // AB'C becomes AB''C and stays inside its literal.
                loSql = "select TRADECONTRACTNO from institutionalsummtmp where clientcode ='" + (mList.icClientcode ?? string.Empty).Replace("'", "''") + "'";
                loSql = loSql + "and exchcode ='" + (mList.icExchCode ?? string.Empty).Replace("'", "''") + "' and segment ='" + (mList.icBooktypecode ?? string.Empty).Replace("'", "''") + "' and quantity = " + mList.inVallan + "";
                // Ordernumber is used twice: trimmed and padded to at least one character for the
                // Ordernumber column, and unchanged for Orderno.
                loSql = loSql + "and scripcode='" + (mList.icScripcode ?? string.Empty).Replace("'", "''") + "' and Ordernumber='" + mList.Ordernumber.Trim().PadRight(1).Replace("'", "''") + "' and Orderno='" + mList.Ordernumber.Replace("'", "''") + "' ";
                loSql = loSql + "and firmnumber=" + mobjclslib.gcFirmnumber + "";
                loSql = loSql + "and transactiondate ='" + tdTransactionDate.ToString(Constants.gcDbDateFmt) + "' and rownum=1 ";

                dbCommand = moDatabase.GetSqlStringCommand(loSql);

                DBHelper.AddCursor(ref dbCommand, "o_cursor");
                dataSet = moDatabase.ExecuteDataSet(dbCommand);
                // With no matching row, Rows[0] throws and the catch rethrows with the SQL text
                // appended; the return sits inside try, and the finally block still disposes the
                // command.
                nrettradecontractno = Convert.ToInt64(dataSet.Tables[0].Rows[0]["TRADECONTRACTNO"]);
                return nrettradecontractno;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message + loSql);
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
        }

        /// <summary>
        /// Returns the lowest SCHEMECODE among the client's firm_client_child_dtls records with
        /// ClientType '3' that are not Less_Only, not forcibly inactive and active today. Because
        /// min is an aggregate with no GROUP BY, the table always has exactly one row, with a null
        /// SCHEMECODE when no record qualifies.
        /// </summary>
        public DataTable getGSTvalues(string tcClientcode)
        {
            DbCommand dbCommand = null;
            DataSet dataSet = new DataSet();
            string loSql = string.Empty;
            try
            {
                loSql = "Select min(SCHEMECODE) as SCHEMECODE from firm_client_child_dtls where firmnumber='" + mobjclslib.gcFirmnumber + "' and ClientType='3' and clientcode='" + (tcClientcode ?? string.Empty).Replace("'", "''") + "'";
                loSql = loSql + "  And COALESCE(Less_Only, 0) = 0 ";
                loSql = loSql + "  And le_ForceFully_Inactive = 0 ";
                // A null date or the sentinel date in the query means no bound; otherwise today's
                // date must be on or after MintActiveDate and on or before MaxActiveDate. A record
                // whose MaxActiveDate was yesterday gets 0 from the second CASE and is excluded.
                loSql = loSql + "  And (Case When COALESCE(MintActiveDate, TO_DATE('01-01-1900', 'dd-mm-yyyy')) <>  TO_DATE('01-01-1900', 'dd-mm-yyyy')  ";
                loSql = loSql + " Then  Case When (SELECT TRUNC(sysdate) FROM DUAL) < MintActiveDate Then 0 Else 1 End Else 1 End) =  1  ";
                loSql = loSql + " And(Case When COALESCE(MaxActiveDate, TO_DATE('01-01-1900', 'dd-mm-yyyy')) <>  TO_DATE('01-01-1900', 'dd-mm-yyyy')  ";
                loSql = loSql + " Then  Case When (SELECT TRUNC(sysdate) FROM DUAL) <= MaxActiveDate Then 1 Else 0 End Else 1 End) = 1  ";
                dbCommand = moDatabase.GetSqlStringCommand(loSql);
                DBHelper.AddCursor(ref dbCommand, "o_cursor");
                dataSet = moDatabase.ExecuteDataSet(dbCommand);
            }

            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return dataSet.Tables[0];
        }

        /// <summary>
        /// Passes mobjclslib, the contract XML file and the brokerage amount to
        /// TradeTransfer.getLotwiszalrifenage. Failure arrives in mobjclslib.gcErrormessage rather
        /// than as an exception, so it is copied to mcErrormessage and thrown when
        /// ErrorHelper.HasError flags it; DBConnection.Kill(mobjclslib) runs in finally whether the
        /// call returned or threw.
        /// </summary>
        public DataTable getLotbrok(string tcContractxmlfile, Double tnBrokerageamount)
        {
            try
            {
                DataTable lotwiszalrifendt = new System.Data.DataTable();
                TradeTransfer lctt = new TradeTransfer();

                lotwiszalrifendt = lctt.getLotwiszalrifenage(mobjclslib, tcContractxmlfile, tnBrokerageamount);

                mcErrormessage = mobjclslib.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }
                return lotwiszalrifendt;
            }
            finally
            {
                DBConnection.Kill(mobjclslib);
            }
        }
    }
}
