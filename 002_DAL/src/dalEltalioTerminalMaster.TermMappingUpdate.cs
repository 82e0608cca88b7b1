/*
 * Adds, edits and marks as deleted the terminal and dealer mapping rows in CMN.CTCLBROKERCODE for
 * the current firm, on the Oracle connection held by objLdCommon. The single method escapes its
 * text inputs and opens a transaction. On Add it may first count existing rows to reject
 * duplicates. It then runs one INSERT ... SELECT or one UPDATE, chosen by tcOptionType and
 * lcOptionType. It commits on success, rolls back on any exception, and always passes objLdCommon
 * to DBConnection.Kill in finally. Results are PrefixTables codes rather than exceptions, except
 * when ErrorHelper flags the error.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using Model;
using System.Data.SqlClient;



namespace DAL
{
    public partial class dalEltalioTerminalMaster : DalDispose
    {


        private Model.modUser _CurrUserObj;



        #region GetWholeELTALIODetailsdal
        #endregion

        #region getClientName

        #endregion


        #region GetEltalioTerminalMaster
        #endregion

        #region getCTCLDOSDetails

        #endregion

        #region EltalioTermMappingUpdate
        /// <summary>
        /// tcOptionType chooses the action: Add, Edit or Delete. Any other value runs nothing,
        /// commits an empty transaction and returns PrefixTables.None. lcOptionType chooses which
        /// input lands in which column. CodeEdit uses tcTerminal; SearchTraderCode,
        /// SearchTerminalID and CommandOnDemand use tcTerminalID. Any other value is a dealer
        /// mapping that uses tcTerminal, tcTerminalID and tcDealercode together.
        /// </summary>
        public string EltalioTermMappingUpdate(
           string tcOptionType,
           string tcExchange,
           string tcTerminal,
           string tcTerminalID,
           string tcDealercode,
           string lcOptionType)
        {
            // Stays PrefixTables.None only when tcOptionType is none of Add, Edit or Delete.
            string tcValue = PrefixTables.None;
            string sql = string.Empty;
            // Declared outside the try so the catch block can roll it back.
            Oracle.ManagedDataAccess.Client.OracleTransaction oTran = null;
            // Doubling single quotes keeps a value such as A'B inside its SQL literal as A''B.
            // tcOptionType and lcOptionType are only compared with constants, never concatenated,
            // so they are not escaped.
            tcExchange = EscapeSql(tcExchange);
            tcTerminal = EscapeSql(tcTerminal);
            tcTerminalID = EscapeSql(tcTerminalID);
            tcDealercode = EscapeSql(tcDealercode);
            try
            {
                // Every statement of one call runs in this transaction, so the duplicate count and
                // the write share one connection and a failed write is rolled back.
                oTran = objLdCommon.gcConn.BeginTransaction();
                Oracle.ManagedDataAccess.Client.OracleCommand oCmd = objLdCommon.gcConn.CreateCommand();
                oCmd.Transaction = oTran;
                oCmd.BindByName = true;
                oCmd.CommandType = System.Data.CommandType.Text;
                
                if (tcOptionType == "Add" || tcOptionType == "Edit")
                {
                    if (lcOptionType == "SearchTraderCode" || lcOptionType == "SearchTerminalID" || lcOptionType == "CommandOnDemand"
                    || lcOptionType == "CodeEdit")
                    {
                        // Duplicate checks run only for Add; Edit inserts without checking.
                        if (tcOptionType == "Add")
                        {
                            // This default check is kept for SearchTraderCode: any firm row on
                            // this exchange whose EXCHCODE equals tcTerminalID counts as a
                            // duplicate. FirmNumber is concatenated unquoted, as a number.
                            sql = "SELECT COUNT(*) FROM CMN.CTCLBROKERCODE "
                            + "WHERE FIRMNUMBER=" + CurrUserObj.FirmNumber + " "
                            + "AND EXCHCD='" + tcExchange + "' "
                            + "AND EXCHCODE='" + tcTerminalID + "'";
                            // CommandOnDemand and SearchTerminalID instead match tcTerminalID
                            // against EXCHANGETRADERID, and CodeEdit matches tcTerminal against
                            // EXCHCODE.
                            if (lcOptionType == "CommandOnDemand")
                                sql = "SELECT COUNT(*) FROM CMN.CTCLBROKERCODE "
                                + "WHERE FIRMNUMBER=" + CurrUserObj.FirmNumber + " "
                                + "AND EXCHCD='" + tcExchange + "' "
                                + "AND EXCHANGETRADERID='" + tcTerminalID + "'";
                            else if (lcOptionType == "SearchTerminalID")
                                sql = "SELECT COUNT(*) FROM CMN.CTCLBROKERCODE "
                                + "WHERE FIRMNUMBER=" + CurrUserObj.FirmNumber + " "
                                + "AND EXCHCD='" + tcExchange + "' "
                                + "AND EXCHANGETRADERID='" + tcTerminalID + "'";
                            else if (lcOptionType == "CodeEdit")
                                sql = "SELECT COUNT(*) FROM CMN.CTCLBROKERCODE "
                                + "WHERE FIRMNUMBER=" + CurrUserObj.FirmNumber + " "
                                + "AND EXCHCD='" + tcExchange + "' "
                                + "AND EXCHCODE='" + tcTerminal + "'";
                            oCmd.CommandText = sql;
                            int lnval = 0;
                            // COUNT(*) always returns one row, so ExecuteScalar yields a number
                            // here; e.g. two matching rows give lnval = 2 and the Add is refused.
                            lnval = Convert.ToInt32(oCmd.ExecuteScalar());
                            if (lnval > 0)
                            {
                                tcValue = PrefixTables.DuplicateCode;
                                // Returning here skips Commit, but nothing has been written yet
                                // and the finally block still runs.
                                return tcValue;
                            }
                        }
                        // CodeEdit writes tcTerminal into both EXCHANGETRADERID and EXCHCODE, with
                        // a NULL DEALERCODE.
                        if (lcOptionType == "CodeEdit")
                        {
                            sql = string.Empty;
                            sql += "INSERT INTO CMN.CTCLBROKERCODE( ";
                            sql = sql + "							FIRMNUMBER, ";
                            sql = sql + "							FIRMROWORDER, ";
                            sql = sql + "							FIRMYEAR, ";
                            sql = sql + "							FINYEAR, "; 
                            sql = sql + "							EXCHCD, "; 
                            sql = sql + "							EXCHANGETRADERID, "; 
                            sql = sql + "							EXCHCODE, "; 
                            sql = sql + "							FLAG, ";  
                            sql = sql + "							CLIENTSTARTCODE,  ";
                            sql = sql + "							DEALERCODE, "; 
                            sql = sql + "							GENCODENO, ";
                            sql = sql + "							GENCODENODESC, ";
                            sql = sql + "							DONE, ";
                            sql = sql + "							DONEDATE, ";
                            sql = sql + "							FILLER, ";
                            sql = sql + "							MAIN, ";
                            sql = sql + "							STATUS ";
                            sql = sql + " ) ";

                            // An INSERT ... SELECT with only aggregates and no GROUP BY yields
                            // exactly one row even when no source row matches, so each such
                            // statement adds one row.
                            sql = sql + "   SELECT " + CurrUserObj.FirmNumber + ", ";
                            // FIRMROWORDER is one more than the highest among the matching rows,
                            // or 1 when none match; orders 3 and 7 give 8.
                            sql = sql + "   NVL(MAX(FIRMROWORDER),0) + 1, ";
                            sql = sql + "   '123', ";
                            sql = sql + "   '123', "; 
                            sql = sql + "   '" + tcExchange + "', "; 
                            sql = sql + "   '" + tcTerminal + "', "; 
                            sql = sql + "   '" + tcTerminal + "', "; 
                            // FLAG has no NVL, so with no matching row MAX(FLAG)+1 is NULL; with
                            // flags 2 and 5 it is 6.
                            sql = sql + "   MAX(FLAG)+1, ";  
                            sql = sql + "   'B3F57B97-33F5-4E7E-B8AF-09BAA88DD898',  ";
                            sql = sql + "   NULL, ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '0', ";
                            sql = sql + "   sysdate, ";
                            sql = sql + "   '1', ";
                            sql = sql + "   'CTCLDEALER', ";
                            sql = sql + "   'S'";

                            // The aggregates range only over the firm's CTCLDEALER rows on this
                            // exchange with the same EXCHCODE, so numbering is per terminal code,
                            // not table-wide.
                            sql = sql + "    FROM CMN.CTCLBROKERCODE ";
                            sql = sql + "    WHERE FIRMNUMBER = " + CurrUserObj.FirmNumber + " ";
                            sql = sql + "    AND EXCHCD  = '" + tcExchange + "' ";
                            sql = sql + "    AND EXCHCODE  = '" + tcTerminal + "' ";
                            sql = sql + "    AND MAIN  = 'CTCLDEALER' ";

                        }

                        else if (lcOptionType == "CommandOnDemand")
                        {
                            // CommandOnDemand writes tcTerminalID into both the trader-id and code
                            // columns and stores the dealer code as a number.
                            sql = string.Empty;
                            sql += "INSERT INTO CMN.CTCLBROKERCODE( ";
                            sql = sql + "							FIRMNUMBER, ";
                            sql = sql + "							FIRMROWORDER, ";
                            sql = sql + "							FIRMYEAR, ";
                            sql = sql + "							FINYEAR, "; 
                            sql = sql + "							EXCHCD, "; 
                            sql = sql + "							EXCHANGETRADERID, "; 
                            sql = sql + "							EXCHCODE, "; 
                            sql = sql + "							FLAG, ";  
                            sql = sql + "							CLIENTSTARTCODE,  ";
                            sql = sql + "							DEALERCODE, "; 
                            sql = sql + "							GENCODENO, ";
                            sql = sql + "							GENCODENODESC, ";
                            sql = sql + "							DONE, ";
                            sql = sql + "							DONEDATE, ";
                            sql = sql + "							FILLER, ";
                            sql = sql + "							MAIN, ";
                            sql = sql + "							STATUS ";
                            sql = sql + " ) ";

                            sql = sql + "   SELECT " + CurrUserObj.FirmNumber + ", ";
                            sql = sql + "   NVL(MAX(FIRMROWORDER),0) + 1, ";
                            sql = sql + "   '123', ";
                            sql = sql + "   '123', "; 
                            sql = sql + "   '" + tcExchange + "', "; 
                            sql = sql + "   '" + tcTerminalID + "', "; 
                            sql = sql + "   '" + tcTerminalID + "', "; 
                            sql = sql + "   MAX(FLAG)+1, ";  
                            sql = sql + "   'B3F57B97-33F5-4E7E-B8AF-09BAA88DD898',  ";
                            // Convert.ToInt16 accepts only whole numbers from -32768 to 32767, and
                            // a null string becomes 0. Any other text, e.g. "40000" or "D1",
                            // throws, and the catch rolls back. The resulting number is written
                            // unquoted.
                            sql = sql + "   " + Convert.ToInt16(tcDealercode).ToString() + ", ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '0', ";
                            sql = sql + "   sysdate, ";
                            sql = sql + "   '1', ";
                            sql = sql + "   'CTCLDEALER', ";
                            sql = sql + "   'S'";

                            sql = sql + "    FROM CMN.CTCLBROKERCODE ";
                            sql = sql + "    WHERE FIRMNUMBER = " + CurrUserObj.FirmNumber + " ";
                            sql = sql + "    AND EXCHCD  = '" + tcExchange + "' ";
                            sql = sql + "    AND EXCHCODE  = '" + tcTerminalID + "' ";
                            // Here the aggregates are further limited to rows with the same dealer
                            // code, compared as quoted text.
                            sql = sql + "    AND DEALERCODE  = '" + tcDealercode + "' ";
                            sql = sql + "    AND MAIN  = 'CTCLDEALER' ";

                        }
                        else if (lcOptionType == "SearchTerminalID")
                        {
                            // SearchTerminalID and the final else, reached by SearchTraderCode,
                            // build the same statement: tcTerminalID in both columns and a NULL
                            // dealer code.
                            sql = string.Empty;
                            sql += "INSERT INTO CMN.CTCLBROKERCODE( ";
                            sql = sql + "							FIRMNUMBER, ";
                            sql = sql + "							FIRMROWORDER, ";
                            sql = sql + "							FIRMYEAR, ";
                            sql = sql + "							FINYEAR, "; 
                            sql = sql + "							EXCHCD, "; 
                            sql = sql + "							EXCHANGETRADERID, "; 
                            sql = sql + "							EXCHCODE, "; 
                            sql = sql + "							FLAG, ";  
                            sql = sql + "							CLIENTSTARTCODE,  ";
                            sql = sql + "							DEALERCODE, "; 
                            sql = sql + "							GENCODENO, ";
                            sql = sql + "							GENCODENODESC, ";
                            sql = sql + "							DONE, ";
                            sql = sql + "							DONEDATE, ";
                            sql = sql + "							FILLER, ";
                            sql = sql + "							MAIN, ";
                            sql = sql + "							STATUS ";
                            sql = sql + " ) ";

                            sql = sql + "   SELECT " + CurrUserObj.FirmNumber + ", ";
                            sql = sql + "   NVL(MAX(FIRMROWORDER),0) + 1, ";
                            sql = sql + "   '123', ";
                            sql = sql + "   '123', "; 
                            sql = sql + "   '" + tcExchange + "', "; 
                            sql = sql + "   '" + tcTerminalID + "', "; 
                            sql = sql + "   '" + tcTerminalID + "', "; 
                            sql = sql + "   MAX(FLAG)+1, ";  
                            sql = sql + "   'B3F57B97-33F5-4E7E-B8AF-09BAA88DD898',  ";
                            sql = sql + "   NULL, ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '0', ";
                            sql = sql + "   sysdate, ";
                            sql = sql + "   '1', ";
                            sql = sql + "   'CTCLDEALER', ";
                            sql = sql + "   'S'";

                            sql = sql + "    FROM CMN.CTCLBROKERCODE ";
                            sql = sql + "    WHERE FIRMNUMBER = " + CurrUserObj.FirmNumber + " ";
                            sql = sql + "    AND EXCHCD  = '" + tcExchange + "' ";
                            sql = sql + "    AND EXCHCODE  = '" + tcTerminalID + "' ";
                            sql = sql + "    AND MAIN  = 'CTCLDEALER' ";

                        }
                        else
                        {
                            sql = string.Empty;
                            sql += "INSERT INTO CMN.CTCLBROKERCODE( ";
                            sql = sql + "							FIRMNUMBER, ";
                            sql = sql + "							FIRMROWORDER, ";
                            sql = sql + "							FIRMYEAR, ";
                            sql = sql + "							FINYEAR, "; 
                            sql = sql + "							EXCHCD, "; 
                            sql = sql + "							EXCHANGETRADERID, "; 
                            sql = sql + "							EXCHCODE, "; 
                            sql = sql + "							FLAG, ";  
                            sql = sql + "							CLIENTSTARTCODE,  ";
                            sql = sql + "							DEALERCODE, "; 
                            sql = sql + "							GENCODENO, ";
                            sql = sql + "							GENCODENODESC, ";
                            sql = sql + "							DONE, ";
                            sql = sql + "							DONEDATE, ";
                            sql = sql + "							FILLER, ";
                            sql = sql + "							MAIN, ";
                            sql = sql + "							STATUS ";
                            sql = sql + " ) ";

                            sql = sql + "   SELECT " + CurrUserObj.FirmNumber + ", ";
                            sql = sql + "   NVL(MAX(FIRMROWORDER),0) + 1, ";
                            sql = sql + "   '123', ";
                            sql = sql + "   '123', "; 
                            sql = sql + "   '" + tcExchange + "', "; 
                            sql = sql + "   '" + tcTerminalID + "', "; 
                            sql = sql + "   '" + tcTerminalID + "', "; 
                            sql = sql + "   MAX(FLAG)+1, ";  
                            sql = sql + "   'B3F57B97-33F5-4E7E-B8AF-09BAA88DD898',  ";
                            sql = sql + "   NULL, ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '0', ";
                            sql = sql + "   sysdate, ";
                            sql = sql + "   '1', ";
                            sql = sql + "   'CTCLDEALER', ";
                            sql = sql + "   'S'";

                            sql = sql + "    FROM CMN.CTCLBROKERCODE ";
                            sql = sql + "    WHERE FIRMNUMBER = " + CurrUserObj.FirmNumber + " ";
                            sql = sql + "    AND EXCHCD  = '" + tcExchange + "' ";
                            sql = sql + "    AND EXCHCODE  = '" + tcTerminalID + "' ";
                            sql = sql + "    AND MAIN  = 'CTCLDEALER' ";
                        }
                        // One statement runs for every lcOptionType in this group. Its row count
                        // is not inspected, and Success is set once it returns.
                        oCmd.CommandText = sql;
                        int lnret = oCmd.ExecuteNonQuery();
                        tcValue = PrefixTables.Success;
                    }
                    else
                    {
                        // Any other lcOptionType is a dealer mapping. Its duplicate check on Add
                        // also requires the same dealer code, so one terminal ID may carry several
                        // dealers.
                        if (tcOptionType == "Add")
                        {
                            sql = string.Empty;
                            sql = sql + "SELECT COUNT(*) FROM CMN.CTCLBROKERCODE ";
                            sql = sql + "WHERE FIRMNUMBER = " + CurrUserObj.FirmNumber + " ";
                            sql = sql + "AND EXCHCD = '" + tcExchange + "' ";
                            sql = sql + "AND EXCHCODE = '" + tcTerminalID + "'  ";
                            sql = sql + "AND DEALERCODE = '" + tcDealercode + "' ";
                            oCmd.CommandText = sql;
                            int lnvalue = 0;
                            lnvalue = Convert.ToInt32(oCmd.ExecuteScalar());
                            if (lnvalue > 0)
                            {
                                tcValue = PrefixTables.DuplicateCode;
                                return tcValue;
                            }
                        }

                        sql = string.Empty;
                        sql += "INSERT INTO CMN.CTCLBROKERCODE( ";
                        sql = sql + "							FIRMNUMBER, ";
                        sql = sql + "							FIRMROWORDER, ";
                        sql = sql + "							FIRMYEAR, ";
                        sql = sql + "							FINYEAR, "; 
                        sql = sql + "							EXCHCD, "; 
                        sql = sql + "							EXCHANGETRADERID, "; 
                        sql = sql + "							EXCHCODE, "; 
                        sql = sql + "							FLAG, ";  
                        sql = sql + "							CLIENTSTARTCODE,  ";
                        sql = sql + "							DEALERCODE, "; 
                        sql = sql + "							GENCODENO, ";
                        sql = sql + "							GENCODENODESC, ";
                        sql = sql + "							DONE, ";
                        sql = sql + "							DONEDATE, ";
                        sql = sql + "							FILLER, ";
                        sql = sql + "							MAIN, ";
                        sql = sql + "							STATUS ";
                        sql = sql + " ) ";

                        sql = sql + "   SELECT " + CurrUserObj.FirmNumber + ", ";
                        sql = sql + "   NVL(MAX(FIRMROWORDER),0) + 1, ";
                        sql = sql + "   '123', ";
                        sql = sql + "   '123', "; 
                        sql = sql + "   '" + tcExchange + "', "; 
                        // This branch splits the inputs: tcTerminal goes to EXCHANGETRADERID and
                        // tcTerminalID to EXCHCODE. The dealer code is stored as quoted text.
                        sql = sql + "   '" + tcTerminal + "', "; 
                        sql = sql + "   '" + tcTerminalID + "', "; 
                        sql = sql + "   MAX(FLAG)+1, ";  
                        sql = sql + "   'B3F57B97-33F5-4E7E-B8AF-09BAA88DD898',  ";
                        sql = sql + "   '" + tcDealercode + "', ";
                        sql = sql + "   '1', ";
                        sql = sql + "   '1', ";
                        sql = sql + "   '1', ";
                        sql = sql + "   '0', ";
                        sql = sql + "   sysdate, ";
                        sql = sql + "   '1', ";
                        sql = sql + "   'CTCLDEALER', ";
                        sql = sql + "   'S'";

                        sql = sql + "    FROM CMN.CTCLBROKERCODE ";
                        sql = sql + "    WHERE FIRMNUMBER = " + CurrUserObj.FirmNumber + " ";
                        sql = sql + "    AND EXCHCD  = '" + tcExchange + "' ";
                        // The aggregates here are scoped by EXCHCODE equal to tcTerminal, not
                        // tcTerminalID. FIRMROWORDER and FLAG therefore continue from rows whose
                        // code is tcTerminal.
                        sql = sql + "    AND EXCHCODE  = '" + tcTerminal + "' ";
                        sql = sql + "    AND MAIN  = 'CTCLDEALER' ";
                        oCmd.CommandText = sql;
                        int lnret = oCmd.ExecuteNonQuery();
                        tcValue = PrefixTables.Success;
                    }
                }
                else if (tcOptionType == "Delete")
                {
                    // Delete changes STATUS on every matching row and removes none.
                    sql = string.Empty;

                    // CodeEdit marks rows with '-', and all other modes with 'X'. Here FirmNumber
                    // is compared as a quoted literal and tcExchange is trimmed, unlike in the add
                    // and edit statements.
                    if (lcOptionType == "CodeEdit")
                        sql = sql + "UPDATE CMN.CTCLBROKERCODE SET STATUS = '-' "
                        + "WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "' "
                        + "AND EXCHCD = '" + tcExchange.Trim() + "' "
                        + "AND EXCHCODE = '" + tcTerminal + "' ";
                    else if (lcOptionType == "SearchTraderCode")
                        sql = sql + "UPDATE CMN.CTCLBROKERCODE SET STATUS = 'X' "
                        + "WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "' "
                        + "AND EXCHCD = '" + tcExchange.Trim() + "' "
                        + "AND EXCHCODE = '" + tcTerminalID + "' ";
                    else if (lcOptionType == "SearchTerminalID")
                        sql = sql + "UPDATE CMN.CTCLBROKERCODE SET STATUS = 'X' "
                        + "WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "' "
                        + "AND EXCHCD = '" + tcExchange.Trim() + "' "
                        + "AND EXCHCODE = '" + tcTerminalID + "' ";
                    else if (lcOptionType == "CommandOnDemand")
                        sql = sql + "UPDATE CMN.CTCLBROKERCODE SET STATUS = 'X' "
                        + "WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "' "
                        + "AND EXCHCD = '" + tcExchange.Trim() + "' "
                        + "AND EXCHANGETRADERID = '" + tcTerminalID + "' ";
                    else
                        sql = sql + "UPDATE CMN.CTCLBROKERCODE SET STATUS = 'X' "
                        + "WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "' "
                        + "AND EXCHCD = '" + tcExchange.Trim() + "' "
                        + "AND EXCHANGETRADERID = '" + tcTerminal + "' "
                        + "AND EXCHCODE = '" + tcTerminalID + "' "
                        + "AND DEALERCODE = '" + tcDealercode + "' ";

                    // The dealer-mapping delete in the final else needs all four inputs to match.
                    // The other modes mark every row sharing the exchange and one code.
                    oCmd.CommandText = sql;
                    oCmd.ArrayBindCount = 1;
                    int lnret = oCmd.ExecuteNonQuery();
                    tcValue = PrefixTables.Success;
                }
                // Commit runs only after the chosen statement returned without error.
                oTran.Commit();
                oCmd.Dispose();
                oCmd = null;
                oTran = null;
            }


            catch (Exception ex)
            {
                // Any failure, including a bad dealer code or an Oracle error, rolls back
                // everything this call wrote.
                oTran.Rollback();
                // The returned text is PrefixTables.ErrorMessage followed by the raw message;
                // callers see it only when the error is not rethrown below.
                tcValue = PrefixTables.ErrorMessage + ex.Message;
                // When ErrorHelper.HasError recognises the message, a new exception carrying
                // ODBCError.ErrorList's translation is thrown instead of returning.
                if (ErrorHelper.HasError(ex.Message))
                    throw new Exception(ODBCError.ErrorList(ex.Message));
            }
            finally
            {
                // Runs on every exit, including the duplicate return and a rethrow, so
                // DBConnection.Kill receives objLdCommon after each call.
                DBConnection.Kill(objLdCommon);

            }

            return tcValue;
        }
        #endregion

        /// <summary>
        /// Doubles each single quote and passes null through unchanged; e.g. A'B becomes A''B.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
