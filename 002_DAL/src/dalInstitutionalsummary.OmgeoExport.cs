/*
 * Reads and updates Oracle trade records for institutional and block-deal exports: export-level
 * rows, deal rows and their contract numbers, and per-client tax columns. UpdateOmgeoExport and
 * UpdateSTPflag copy a list of Institutionalsumm rows into parallel arrays and run one array-bound
 * update, so element i of every array supplies the keys for the i-th execution. UpdateSTPflag
 * calls getcontractno once per row before binding, so a failed lookup stops the batch before the
 * update is sent. The query methods build SQL text from the firm number and EscapeSqlText-quoted
 * values and run it through objDatabase with a cursor parameter, returning the first table.
 * getLotbrok and setLotbork hand off to TradeTransfer and always call DBConnection.Kill on dcLib
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Data.OleDb;
using Ldcommon;
using System.IO;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalInstitutionalsummary:DalDispose
    {
        /// <summary>
        /// Logs an option-history entry, then updates omgeolevlrec once per list row through Oracle
        /// array binding. Returns "Records Updated" once the command runs, even when no row
        /// matched, or the OracleException message when the database rejects it; any other
        /// exception propagates to the caller.
        /// </summary>
        public String UpdateOmgeoExport(List<Institutionalsumm> mList, DateTime tdTransactionDate, int tnMenuUniqueID)
        {
            String mcResult = String.Empty;
            String mcCursorSQL = string.Empty;
            String mcparty = String.Empty;
            // One array per bound column, each sized to mList.Count, so index i in every array
            // holds the values taken from mList[i].
            String[] mcParty = new String[mList.Count];
            String[] mcExchange = new String[mList.Count];
            String[] mcBooktype = new String[mList.Count];
            Int32[] mcVallan = new Int32[mList.Count];
            String[] mcScripCode = new String[mList.Count];
            Int32[] mcInstitutionlot = new Int32[mList.Count];
            Int32[] mcInstMark = new Int32[mList.Count];
            Int32[] mcBlockdeal = new Int32[mList.Count];
            String TmAction = String.Empty;
            // Menu ids 1435/1437 and 2364/2365 choose the history text and action code; within
            // each pair the first id gives "Add " and the second "Edit ". Any other id leaves
            // TmAction and mcparty empty, and the history call below still runs with them.
            if ((tnMenuUniqueID == 1435) || (tnMenuUniqueID == 1437))
            {

                mcparty = "Institutional Export " + ((tnMenuUniqueID == 1435 ? "Add " : "Edit ")) + "File for Institutional Trade " + tdTransactionDate.ToString("dd-MM-yyyy");
                TmAction = "1048581";
            }
            else if ((tnMenuUniqueID == 2364) || (tnMenuUniqueID == 2365))
            {
                mcparty = "Block Deal Export " + ((tnMenuUniqueID == 2364 ? "Add " : "Edit ")) + "File for Block Deal " + tdTransactionDate.ToString("dd-MM-yyyy");
                TmAction = "1048616";
            }
            dalLDClassLibrary dalldcl = new dalLDClassLibrary(CurrUserObj);
            // History is written before the update is tried, so an entry exists even when the
            // update later fails.
            dalldcl.OptionHistory(TmAction, mcparty, tnMenuUniqueID, "9", "", "", 0, true, 1);
            for (int llCursorRow = 0; llCursorRow <= (mList.Count - 1); llCursorRow++)
            {
                mcParty[llCursorRow] = mList[llCursorRow].icClientcode;
                mcExchange[llCursorRow] = mList[llCursorRow].icExchCode;
                mcBooktype[llCursorRow] = mList[llCursorRow].icBooktypecode;
                mcVallan[llCursorRow] = Convert.ToInt32(mList[llCursorRow].inVallan);
                mcScripCode[llCursorRow] = mList[llCursorRow].icScripcode;
                // Convert.ToInt16 narrows these three values, so anything outside -32768..32767
                // throws OverflowException, which the OracleException handler below does not
                // catch.
                mcInstitutionlot[llCursorRow] = Convert.ToInt16(mList[llCursorRow].inInstitutionlot);
                mcInstMark[llCursorRow] = Convert.ToInt16(mList[llCursorRow].inInstMark);
                mcBlockdeal[llCursorRow] = Convert.ToInt16(mList[llCursorRow].inBlockdeal);
            }

            OracleCommand mlcUpdCmd = dcLib.gcConn.CreateCommand();
            try
            {
                // The scrip code is refreshed from optionmark rows that share the record's book
                // type and exchange; the sub-select must yield at most one distinct value,
                // otherwise Oracle raises an error whose message becomes the returned text.
                mcCursorSQL = "update omgeolevlrec other ";
                mcCursorSQL += "set other.omscripcode = ( select distinct nvl( optionmark.scripcode, '' ) ";
                mcCursorSQL += "from optionmark optionmark ";
                mcCursorSQL += "where optionmark.booktypecode = other.booktypecode and optionmark.exchcode = other.exchcode ), ";
                mcCursorSQL += "other.quantity = :quantity, ";
                mcCursorSQL += "other.institutionlot = :institutionlot, other.instmark = :instmark, ";
                mcCursorSQL += "other.blockdeal = :blockdeal ";
                mcCursorSQL += "where other.partycode = :partycode ";
                mcCursorSQL += "and other.exchcode = :exchcode and other.booktypecode = :booktype ";
                mcCursorSQL += "and other.scripcode = :scripcode ";
                // The firm filter is fixed text, so every array-bound execution is limited to the
                // current user's firm while only the : parameters vary per row.
                mcCursorSQL = mcCursorSQL + "and other.firmnumber = '" + CurrUserObj.FirmNumber + "' ";
                mlcUpdCmd.CommandText = mcCursorSQL;
                mlcUpdCmd.CommandType = CommandType.Text;
                // BindByName matches each parameter to its :name in the SQL, so the order of the
                // Parameters.Add calls below need not follow the order in the text.
                mlcUpdCmd.BindByName = true;
                // ArrayBindCount makes the single ExecuteNonQuery run the statement once per array
                // element; the count goes through Convert.ToInt16, so more than 32767 rows throws
                // OverflowException.
                mlcUpdCmd.ArrayBindCount = Convert.ToInt16(mcParty.Count());
                OracleParameter mlpartycode = new OracleParameter("partycode", OracleDbType.NChar, 10, System.Data.ParameterDirection.Input);
                OracleParameter mlexchcode = new OracleParameter("exchcode", OracleDbType.Char, 4, System.Data.ParameterDirection.Input);
                OracleParameter mlbooktype = new OracleParameter("booktype", OracleDbType.Char, 2, System.Data.ParameterDirection.Input);
                OracleParameter mlquantity = new OracleParameter("quantity", OracleDbType.NChar, 7, System.Data.ParameterDirection.Input);
                OracleParameter mlscripcode = new OracleParameter("scripcode", OracleDbType.Char, 10, System.Data.ParameterDirection.Input);
                OracleParameter mlinstitutionlot = new OracleParameter("institutionlot", OracleDbType.NChar, 1, System.Data.ParameterDirection.Input);
                OracleParameter mlinstMark = new OracleParameter("instmark", OracleDbType.NChar, 1, System.Data.ParameterDirection.Input);
                OracleParameter mlblockdeal = new OracleParameter("blockdeal", OracleDbType.NChar, 1, System.Data.ParameterDirection.Input);
              
                // Each Value is a whole array rather than a scalar; every array must hold
                // ArrayBindCount elements.
                mlcUpdCmd.Parameters.Add(mlpartycode).Value = mcParty;
                mlcUpdCmd.Parameters.Add(mlexchcode).Value = mcExchange;
                mlcUpdCmd.Parameters.Add(mlbooktype).Value = mcBooktype;
                mlcUpdCmd.Parameters.Add(mlquantity).Value = mcVallan;
                mlcUpdCmd.Parameters.Add(mlscripcode).Value = mcScripCode;
                mlcUpdCmd.Parameters.Add(mlinstitutionlot).Value = mcInstitutionlot;
                mlcUpdCmd.Parameters.Add(mlinstMark).Value = mcInstMark;
                mlcUpdCmd.Parameters.Add(mlblockdeal).Value = mcBlockdeal;
                mlcUpdCmd.ExecuteNonQuery();
                mcResult = "Records Updated";


            }
            catch (OracleException OrclEx)
            {
                mcResult = OrclEx.Message;
            }
            return mcResult;
        }
        /// <summary>
        /// Returns the distinct partycode, allowshortage, brokapprreqd, structname and trdstartdt
        /// values of the current firm's omgeolevlrec rows whose partycode is listed in
        /// tcMainstring.
        /// </summary>
        public DataTable GetOmgeolevelrec(string tcMainstring)
        {
            DbCommand dbCmd = null;
            DataSet dtSet = new DataSet();
            string mcsql = string.Empty;

            try
            {
                {
                    mcsql = "select distinct partycode,allowshortage,brokapprreqd,structname,trdstartdt  ";
                    mcsql += "from (select * from omgeolevlrec,  ";
                    mcsql += "(select recordkeydesc tcActionname, groupname tcOption, logintype tnLogintype from appsecurity) appsecurity  ";
                    // tcMainstring goes inside IN ( ... ) unchanged, so the caller must pass a
                    // comma-separated list of already quoted codes, e.g. 'C001','C002'.
                    mcsql = mcsql + "where firmnumber = '" + CurrUserObj.FirmNumber + "' and partycode in (" + tcMainstring;
                    mcsql += ") ";
                    // The (+) markers make this an Oracle outer join: omgeolevlrec rows are kept
                    // even without a matching appsecurity row, and the logintype = 2 test applies
                    // only to the joined rows instead of filtering the result.
                    mcsql += "and omgeolevlrec.libraryname = appsecurity.tcActionname(+) ";
                    mcsql += "and omgeolevlrec.optionname = appsecurity.tcOption(+) ";
                    mcsql += "and appsecurity.tnLogintype(+) = 2 ";
                    mcsql += ")";
                    dbCmd = objDatabase.GetSqlStringCommand(mcsql);
                    DBHelper.AddCursor(ref dbCmd, "REFCURSOR");
                    dtSet = objDatabase.ExecuteDataSet(dbCmd);

                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception carrying only the original message,
                // so callers cannot catch by the original exception type.
                throw new Exception(ex.Message);
            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return dtSet.Tables[0];
        }

        /// <summary>
        /// Stamps tnbatchnumber into xxstpbatch on the firm's deal rows that match each list row's
        /// exchange, book type, quantity, client, scrip and contract number, in one array-bound
        /// update. Contract numbers are looked up row by row first; a failed lookup throws a plain
        /// Exception that escapes this method, because only OracleException is caught here.
        /// </summary>
        public String UpdateSTPflag(List<Institutionalsumm> mList, bool tbCashsegment, int tnbatchnumber, DateTime tdTransactionDate)
        {
            String mcResult = String.Empty;
            String mcCursorSQL = string.Empty;
            try
            {
                {
                    OracleParameter mlexchcode = new OracleParameter("xxexchcode", OracleDbType.Char, 04, ParameterDirection.Input);
                    OracleParameter mlbooktype = new OracleParameter("booktype", OracleDbType.Char, 02, ParameterDirection.Input);
                    OracleParameter mlvallan = new OracleParameter("quantity", OracleDbType.NChar, 07, ParameterDirection.Input);
                    OracleParameter mlclientcode = new OracleParameter("xxclient", OracleDbType.Char, 10, ParameterDirection.Input);
                    OracleParameter mlscripcode = new OracleParameter("scripcode", OracleDbType.Char, 10, ParameterDirection.Input);
                    OracleParameter mlcontractno = new OracleParameter("contractno", OracleDbType.NChar, 10, ParameterDirection.Input);
                    OracleCommand mlcmd = dcLib.gcConn.CreateCommand();
                    String[] mcexchange = new String[mList.Count()];
                    String[] mcbooktype = new String[mList.Count()];
                    String[] mcparty = new String[mList.Count()];
                    String[] mcscripcode = new String[mList.Count()];
                    Double[] mcvallan = new Double[mList.Count()];
                    Double[] mccontractno = new Double[mList.Count()];
                    // The batch number and dcLib.gcFirmnumber are concatenated as text and stay
                    // the same for every execution; xxbatchnumber is compared with the firm
                    // number.
                    mcCursorSQL = "update deal a set xxstpbatch = " + tnbatchnumber.ToString() + " where xxbatchnumber = '" + dcLib.gcFirmnumber + "' ";
                    mcCursorSQL += "and xxexchcode = :xxexchcode and xxbooktype = :booktype and xxvallan = :quantity ";
                    mcCursorSQL += "and xxclient = :xxclient and xxscripcode = :scripcode and xxcontractno = :contractno ";
                    for (int llCursorRow = 0; llCursorRow <= (mList.Count() - 1); llCursorRow++)
                    {
                        // One query per row: a list of 100 rows means 100 lookups before the
                        // single batch update runs.
                        Int64 llContractnumber = getcontractno(mList[llCursorRow], tdTransactionDate);
                        mcexchange[llCursorRow] = mList[llCursorRow].icExchCode;
                        mcparty[llCursorRow] = mList[llCursorRow].icClientcode;
                        mcscripcode[llCursorRow] = mList[llCursorRow].icScripcode;
                        mcbooktype[llCursorRow] = mList[llCursorRow].icBooktypecode;
                        mcvallan[llCursorRow] = mList[llCursorRow].inVallan;
                        // The Int64 contract number is bound as a Double.
                        mccontractno[llCursorRow] = Convert.ToDouble(llContractnumber);
                    }

                    mlcmd.CommandText = mcCursorSQL;
                    mlcmd.CommandType = CommandType.Text;
                    mlcmd.BindByName = true;
                    // One execution per contract number; Convert.ToInt16 limits this to 32767
                    // rows.
                    mlcmd.ArrayBindCount = Convert.ToInt16(mccontractno.Count());
                    mlexchcode.Value = mcexchange;
                    mlbooktype.Value = mcbooktype;
                    mlvallan.Value = mcvallan;
                    mlclientcode.Value = mcparty;
                    mlscripcode.Value = mcscripcode;
                    mlcontractno.Value = mccontractno;
                    mlcmd.Parameters.Add(mlexchcode);
                    mlcmd.Parameters.Add(mlbooktype);
                    mlcmd.Parameters.Add(mlvallan);
                    mlcmd.Parameters.Add(mlclientcode);
                    mlcmd.Parameters.Add(mlscripcode);
                    mlcmd.Parameters.Add(mlcontractno);
                    Int32 retRes = mlcmd.ExecuteNonQuery();
                    mcResult = "Records Updated";


                }

            }
            catch (OracleException ex)
            {
                mcResult = ex.Message;
            }
            return mcResult;
        }
        /// <summary>
        /// Finds a deal's xxcontractno for one list row by matching client, exchange, book type,
        /// quantity, scrip, institution mark, old contract note (the row's Ordernumber) and firm,
        /// limited to trades dated on or before tdTransactionDate. Returns the first row's value;
        /// the query has no ORDER BY, so with several matches the one that comes first is not
        /// fixed.
        /// </summary>
        public Int64 getcontractno(Institutionalsumm mList, DateTime tdTransactionDate)
        {
            DbCommand dbCmd = null;
            DataSet dtSet = new DataSet();
            Int64 llContractno = 0;
            String mcsql = string.Empty;
            try
            {
                {
                    mcsql = "select xxcontractno from deal ";
                    // Text values pass through EscapeSqlText so embedded quotes stay inside their
                    // literals; inVallan is written as a bare number through ToString.
                    mcsql = mcsql + "where xxclient = '" + EscapeSqlText(mList.icClientcode) + "' and xxexchcode = '" + EscapeSqlText(mList.icExchCode) + "' and xxbooktype = '" + EscapeSqlText(mList.icBooktypecode) + "' and xxvallan = " + mList.inVallan.ToString() + " ";
                    // inInstMark is narrowed with Convert.ToInt16 and compared as quoted text, so
                    // a mark of 1 becomes '1'.
                    mcsql = mcsql + "and xxscripcode = '" + EscapeSqlText(mList.icScripcode) + "' and xxinstmark = '" + Convert.ToInt16(mList.inInstMark).ToString() + "' and xxoldcontractnote = '" + EscapeSqlText(mList.Ordernumber) + "' ";
                    mcsql = mcsql + "and xxbatchnumber = '" + dcLib.gcFirmnumber + "' ";
                    // The date is written dd-MM-yyyy and read back by to_date with the same mask,
                    // so the comparison does not depend on the session's date format.
                    mcsql = mcsql + "and xxtdate <= to_date('" + tdTransactionDate.ToString("dd-MM-yyyy") + "','dd-MM-yyyy')";
                    dbCmd = objDatabase.GetSqlStringCommand(mcsql);
                    DBHelper.AddCursor(ref dbCmd, "REFCURSOR");
                    dtSet = objDatabase.ExecuteDataSet(dbCmd);
                    // With no matching row, Rows[0] throws; the catch below rethrows with the SQL
                    // text appended to the message, which shows the exact key values that found
                    // nothing.
                    llContractno = Convert.ToInt64(dtSet.Tables[0].Rows[0]["xxcontractno"]);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + mcsql);
            }
            finally
            {
                if (dbCmd != null)
                {
                    dbCmd.Dispose();
                }
            }
            return llContractno;
        }
        /// <summary>
        /// Returns the distinct combinations of xxunder1-2 and xxocust1-14 stored on the client's
        /// deal rows whose xxbatchnumber equals the firm number; a client with no such rows gives
        /// an empty table.
        /// </summary>
        public DataTable getGSTvalues(string tcClientcode)
        {
            DbCommand dbCmd = null;
            DataSet dtSet = new DataSet();
            string mcsql = string.Empty;
            try
            {
                {
                    mcsql = "select DISTINCT xxunder1,xxunder2,xxocust1,xxocust2,xxocust3,xxocust4,";
                    mcsql += "xxocust5,xxocust6,xxocust7,xxocust8,xxocust9,xxocust10,xxocust11,xxocust12,xxocust13,xxocust14 ";
                    mcsql = mcsql + "from deal WHERE xxbatchnumber = '" + dcLib.gcFirmnumber + "' ";
                    mcsql = mcsql + "and xxclient = '" + EscapeSqlText(tcClientcode) + "' ";
                    dbCmd = objDatabase.GetSqlStringCommand(mcsql);
                    DBHelper.AddCursor(ref dbCmd, "REFCURSOR");
                    dtSet = objDatabase.ExecuteDataSet(dbCmd);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally

            {
                if (dbCmd != null)
                {
                    dbCmd.Dispose();
                }
            }
            return dtSet.Tables[0];
        }
        /// <summary>
        /// Delegates to TradeTransfer.getLotwiszalrifenage with dcLib, the contract XML file and
        /// the brokerage amount. Failure is reported through dcLib.gcErrormessage rather than as an
        /// exception, so the message is copied to gcErrormessage and thrown when
        /// ErrorHelper.HasError flags it; the finally block passes dcLib to DBConnection.Kill
        /// whether the call returned or threw.
        /// </summary>
        public DataTable getLotbrok(string tcContractxmlfile, double tnBrokerageamount)
        {

            try
            {
                DataTable dt = new DataTable();
                InstTradeTransfer.TradeTransfer InstTradeTransfer = new InstTradeTransfer.TradeTransfer();
                dt = InstTradeTransfer.getLotwiszalrifenage(dcLib, tcContractxmlfile, tnBrokerageamount);
                gcErrormessage = dcLib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return dt;

            }
            finally

            {
                DBConnection.Kill(dcLib);
            }
        }
        /// <summary>
        /// Passes the contract file and clearing method to setLotwiszalrifenage and returns its
        /// string. A message left in dcLib.gcErrormessage becomes an exception, and
        /// DBConnection.Kill(dcLib) runs afterwards on every path.
        /// </summary>
        public String setLotbork(string tcContractxmlfile, bool tlTerminal, int tnClearingmethod)
        {
            String mcResult = String.Empty;
            try
            {
                InstTradeTransfer.TradeTransfer InstTradeTransfer = new InstTradeTransfer.TradeTransfer();
                mcResult = InstTradeTransfer.setLotwiszalrifenage(dcLib, tcContractxmlfile, tnClearingmethod);
                gcErrormessage = dcLib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
            }
            finally

            {
                DBConnection.Kill(dcLib);
            }
            return mcResult;
        }
        /// <summary>
        /// Doubles each single quote so that AB'C becomes AB''C inside a SQL literal; null stays
        /// null, and concatenating null into the query text adds nothing between the quotes.
        /// </summary>
        private static String EscapeSqlText(String tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
