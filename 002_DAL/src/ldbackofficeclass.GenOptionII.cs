/*
 * Reads one client's option and risk rows for the current firm from TBLRISKREPORT into DataTables
 * for three views. The first is a flat option grid; the other two join TBLRISKCRITERIA for an
 * expiry date and add a running maximum price. Every method needs gcConn on the shared
 * ldclasslibrary object to be open already, binds the client code and gcFirmnumber, fills through
 * moDataadapter and reports the outcome in gcErrormessage. A null return means failure or no rows,
 * and gcErrormessage tells which one.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;

namespace DAL
{
    public partial class ldbackofficeclass : DalDispose
    {
        /// <summary>
        /// Returns the flat grid: one row per report row, with buy, sell and open quantities,
        /// price, strike and portfolio value.
        /// </summary>
        public DataTable getGenOptionIGrid(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {   
            // An open connection is a precondition, since nothing here opens one. This early exit
            // leaves both the connection and the adapter untouched.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Server Connection Error.";
                return null;
            }
            // Fails only when a 64-bit OS runs this code as a 32-bit process; a 32-bit OS or a
            // 64-bit process passes. Unlike the closed-connection exit, this one closes gcConn, so
            // the caller must reopen it before the next call.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "You must Have 64 bit OS...!!";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
          
            else
            {
                string lcSQLQry = string.Empty;
                DataTable lodata = new DataTable();

                try
                {
                    #region "ALDERIA94 Backoffice Start:: CheckOption I"


                    lcSQLQry = "SELECT 'C' AS PARENT_ASSET,";
                    lcSQLQry += " CASE";
                    // A negative portfolio value gives CALL. Zero, positive and NULL values all
                    // fall to the ELSE and give PUT, because NULL < 0 is not true.
                    lcSQLQry += " WHEN RR.PORTFOLIO_VALUE < 0 THEN";
                    lcSQLQry += " 'CALL'";
                    lcSQLQry += " ELSE";
                    lcSQLQry += " 'PUT'";
                    lcSQLQry += " END POSITION_TYPE,";
                    lcSQLQry += "  RR.SETTLE_NO,";
                    lcSQLQry += "  RR.BUY_QTY        BUY_QUANTITY,";
                    lcSQLQry += "  RR.SEL_QTY        SELL_QUANTITY,";
                    lcSQLQry += "  RR.OPEN_POSN      OPEN_POSITION,";
                    lcSQLQry += "  RR.INSTRUMENT,";
                    // PRICE is unqualified, but TBLRISKREPORT is the only table in the FROM
                    // clause, so it resolves to RR.PRICE.
                    lcSQLQry += "  PRICE,";
                    lcSQLQry += "  RR.STRIKE_PRICE,";
                    lcSQLQry += "  RR.PORTFOLIO_VALUE";
                    lcSQLQry += "  FROM TBLRISKREPORT RR";
                    lcSQLQry += "  WHERE RR.CLIENTCODE = :tcClientCode ";
                    lcSQLQry += "  AND RR.FIRMNUMBER = :tcFirmnumber ";
                    OracleCommand locommand = new OracleCommand(lcSQLQry, loldclasslibrary.gcConn);
                    // Oracle binds parameters by position unless BindByName is set. With it set,
                    // :tcClientCode and :tcFirmnumber are matched by name, so the order of the Add
                    // calls below does not matter.
                    locommand.BindByName = true;
                    // A null client code or firm number is sent as DBNull. RR.CLIENTCODE = NULL is
                    // never true, so no rows come back and the method ends in the "No Records"
                    // branch.
                    locommand.Parameters.Add("tcClientCode", OracleDbType.Varchar2).Value = (object)tcClientCode ?? DBNull.Value;
                    locommand.Parameters.Add("tcFirmnumber", OracleDbType.Varchar2).Value = (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value;
                    // The adapter is stored on the shared object, so each call replaces the one
                    // left there by the previous call.
                    loldclasslibrary.moDataadapter = new OracleDataAdapter(locommand);

                    int c = loldclasslibrary.moDataadapter.Fill(lodata);
                    // An empty result returns null instead of an empty table and also closes the
                    // connection. A following call on the same object then fails with "Server
                    // Connection Error." until gcConn is reopened.
                    if (lodata.Rows.Count == 0)
                    {
                        if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        loldclasslibrary.gcErrormessage = "No Records For selected Criteria";
                        return null;
                    }

                    // On success gcErrormessage holds the row count, so three rows give "Records =
                    // 3", and gcConn stays open for the next call.
                    loldclasslibrary.gcErrormessage = "Records = " + lodata.Rows.Count.ToString();
                    return lodata;                  

                    #endregion
                }
                catch (Exception ex)
                {
                    // Every exception ends in a null return. gcErrormessage carries the exception
                    // message and the connection is left as it was.
                    loldclasslibrary.gcErrormessage = ex.Message;
                    Int32 lnlinenumber = 0;
                    if (ex.StackTrace != null && Regex.IsMatch(ex.StackTrace, "line"))
                    {
                        if (Regex.Match(ex.StackTrace, "line").Index > 0)
                        {
                            Int32.TryParse(Regex.Match(ex.StackTrace, @"line (\d+)").Groups[1].Value, out lnlinenumber);
                        }
                    }
                    
                    return null;
                }
            }
        }

        /// <summary>
        /// Uses the same checks and result handling as getGenOptionIGrid. The query drops the buy
        /// and sell quantities, adds EXPIRY_DATE and the running maximum MCX, and repeats the open
        /// position under the name FUTURES_HOLDINGS. It has no ORDER BY, so rows come back in
        /// whatever order Oracle returns them.
        /// </summary>
        public DataTable getGenOptionII(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Server Connection Error.";
                return null;
            }
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "You must Have 64 bit OS...!!";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            
            else
            {
                string lcSQLQry = string.Empty;
                DataTable lodata = new DataTable();

                try
                {
                    #region "ALDERIA94 Backoffice Start:: CheckOption II"

                    // The LEFT JOIN keeps report rows that match no criteria row on both
                    // instrument and market code, with EXPIRY_DATE set to NULL. A report row that
                    // matches several criteria rows appears once per match. MAX with an ORDER BY
                    // and no frame is a running maximum up to the current row, and rows tied on
                    // all three keys share a value. For example, settlement 1 at price 30 followed
                    // by settlement 2 at price 20 gives MCX 30 for both rows.
                    lcSQLQry = "SELECT 'C' AS PARENT_ASSET, " 
                    + "CASE WHEN RR.PORTFOLIO_VALUE < 0 THEN 'CALL' ELSE 'PUT' END POSITION_TYPE, "
                    + "RR.OPEN_POSN OPEN_POSITION, "
                    + "R.PRODUCT_DATELIST " + "EXPIRY_DATE, "
                    + "RR.INSTRUMENT, "
                    + "RR.PRICE UNDERLYING_PRICE, "
                    + "MAX(RR.PRICE) OVER (ORDER BY RR.SETTLE_NO, RR.PRICE, RR.INSTRUMENT ASC) AS MCX, "
                    + "RR.STRIKE_PRICE STRIKE_PRICE, "
                    + "RR.OPEN_POSN FUTURES_HOLDINGS "
                    + "FROM TBLRISKREPORT RR "
                    + "LEFT JOIN TBLRISKCRITERIA R " 
                    + "ON RR.INSTRUMENT = R.INSTRUMENT " 
                    + "AND RR.MARKET_CODE = R.MARKET_CODE "
                    + "WHERE RR.CLIENTCODE = :tcClientCode "
                    + "AND RR.FIRMNUMBER = :tcFirmnumber ";

                    OracleCommand locommand = new OracleCommand(lcSQLQry, loldclasslibrary.gcConn);
                    locommand.BindByName = true;
                    locommand.Parameters.Add("tcClientCode", OracleDbType.Varchar2).Value = (object)tcClientCode ?? DBNull.Value;
                    locommand.Parameters.Add("tcFirmnumber", OracleDbType.Varchar2).Value = (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value;
                    loldclasslibrary.moDataadapter = new OracleDataAdapter(locommand);

                    int c = loldclasslibrary.moDataadapter.Fill(lodata);
                    // As in the grid method, no rows gives null with "No Records For selected
                    // Criteria" and closes the connection.
                    if (lodata.Rows.Count == 0)
                    {
                        if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        loldclasslibrary.gcErrormessage = "No Records For selected Criteria";
                        return null;
                    }

                    // The row count goes into gcErrormessage and the connection stays open.
                    loldclasslibrary.gcErrormessage = "Records = " + lodata.Rows.Count.ToString();
                    return lodata;

                    #endregion
                }
                catch (Exception ex)
                {
                    loldclasslibrary.gcErrormessage = ex.Message;
                    Int32 lnlinenumber = 0;
                    if (ex.StackTrace != null && Regex.IsMatch(ex.StackTrace, "line"))
                    {
                        if (Regex.Match(ex.StackTrace, "line").Index > 0)
                        {
                            Int32.TryParse(Regex.Match(ex.StackTrace, @"line (\d+)").Groups[1].Value, out lnlinenumber);
                        }
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Grid form of getGenOptionII. It has the same columns, except that the last one is named
        /// FUTURES, and its rows are sorted by instrument.
        /// </summary>
        public DataTable getGenOptionIIGrid(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Server Connection Error.";
                return null;
            }
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "You must Have 64 bit OS...!!";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            
            else
            {
                string lcSQLQry = string.Empty;
                DataTable lodata = new DataTable();

                try
                {
                    #region "ALDERIA94 Backoffice Start:: CheckOption II Grid View"


                    // The query is built from appended fragments, so the spaces at each fragment's
                    // edges keep tokens apart. "RR.OPEN_POSN FUTURES" depends on the two spaces
                    // that open the FROM fragment.
                    lcSQLQry = "SELECT 'C' AS PARENT_ASSET,";
                    lcSQLQry += " CASE";
                    lcSQLQry += " WHEN RR.PORTFOLIO_VALUE < 0 THEN";
                    lcSQLQry += " 'CALL'";
                    lcSQLQry += " ELSE";
                    lcSQLQry += " 'PUT'";
                    lcSQLQry += " END";
                    lcSQLQry += " POSITION_TYPE,";
                    lcSQLQry += " RR.OPEN_POSN OPEN_POSITION,";
                    lcSQLQry += " R.PRODUCT_DATELIST EXPIRY_DATE, ";
                    lcSQLQry += " RR.INSTRUMENT, ";
                    lcSQLQry += " RR.PRICE UNDERLYING_PRICE,";
                    // The window is ordered by settlement, price and instrument, separately from
                    // the final ORDER BY RR.INSTRUMENT. A row's MCX therefore reflects its place
                    // in settlement order, not its position in the returned grid.
                    lcSQLQry += " MAX(RR.PRICE) OVER(ORDER BY RR.SETTLE_NO, RR.PRICE, RR.INSTRUMENT ASC) AS MCX,";
                    lcSQLQry += "RR.STRIKE_PRICE STRIKE_PRICE,";
                    lcSQLQry += "RR.OPEN_POSN FUTURES";          
                    lcSQLQry += "  FROM TBLRISKREPORT RR";
                    lcSQLQry += "  LEFT JOIN TBLRISKCRITERIA R";
                    lcSQLQry += "  ON RR.INSTRUMENT = R.INSTRUMENT";
                    lcSQLQry += "  AND RR.MARKET_CODE = R.MARKET_CODE";
                    lcSQLQry += "  WHERE RR.CLIENTCODE = :tcClientCode ";
                    lcSQLQry += "  AND RR.FIRMNUMBER = :tcFirmnumber ";
                    lcSQLQry += "  ORDER BY RR.INSTRUMENT";

                    OracleCommand locommand = new OracleCommand(lcSQLQry, loldclasslibrary.gcConn);
                    locommand.BindByName = true;
                    locommand.Parameters.Add("tcClientCode", OracleDbType.Varchar2).Value = (object)tcClientCode ?? DBNull.Value;
                    locommand.Parameters.Add("tcFirmnumber", OracleDbType.Varchar2).Value = (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value;
                    loldclasslibrary.moDataadapter = new OracleDataAdapter(locommand);

                    int c = loldclasslibrary.moDataadapter.Fill(lodata);
                    // No rows gives null and closes the connection, so the caller must reopen
                    // gcConn before making another call.
                    if (lodata.Rows.Count == 0)
                    {
                        if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        loldclasslibrary.gcErrormessage = "No Records For selected Criteria";
                        return null;
                    }

                    // A grid of, say, twelve rows sets gcErrormessage to "Records = 12".
                    loldclasslibrary.gcErrormessage = "Records = " + lodata.Rows.Count.ToString();
                    return lodata;

                    #endregion
                }
                catch (Exception ex)
                {
                    // The catch follows the same path as in the other methods: it returns null,
                    // puts the exception text in gcErrormessage and does not close gcConn.
                    loldclasslibrary.gcErrormessage = ex.Message;
                    Int32 lnlinenumber = 0;
                    if (ex.StackTrace != null && Regex.IsMatch(ex.StackTrace, "line"))
                    {
                        if (Regex.Match(ex.StackTrace, "line").Index > 0)
                        {
                            Int32.TryParse(Regex.Match(ex.StackTrace, @"line (\d+)").Groups[1].Value, out lnlinenumber);
                        }
                    }
                    return null;
                }
            }
        }
    }
}
