/*
 * Builds one DataSet of per-client brokerage totals by running nine aggregate queries in a fixed
 * order and adding each result as a named table: Between_CM, Between_FM, Between_BCM, Between_BFM,
 * then Between_5 through Between_9. The caller's sort key is cleaned and split once, then
 * rewritten into the ORDER BY column before each query, and the caller's direction word is mapped
 * to ASC, DESC or nothing. Every query shares the connection objDBConn and reports failure through
 * its gcErrormessage, which is copied to p_Error and thrown, ending the run. The finally block
 * kills that connection on both return and throw.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
namespace DAL
{
    public partial class dalNormalBrokerage : DalDispose
    {

        #region View Device Brokerage DataSet


        /// <summary>
        /// Returns the DataSet, or throws with p_Error holding the database message. tcMainstring
        /// is a sort key whose first two underscore-separated parts become the ORDER BY column.
        /// tcSubString is a direction word that only the four queries summing pre-computed
        /// brokerage columns use. The other five queries always sort ascending. A key "Ab_Cd" sorts
        /// the first query by ClientAb_Cd_Id and every later query by NORM_BROKERAGE.Ab_Cd_Id.
        /// </summary>
        public DataSet GetNormalDeliveryDeviczalriFenageBrowse(int tnAngleSelection, string tcMainstring, string tcSubString, ref string p_Error)
        {
            // Tables are added in query order, so callers can reach each one by name or by
            // position. Position 0 is Between_CM and position 8 is Between_9.
            DataSet dataSetBrowseDevice = new DataSet();
            // Reassigned by each query. Only a copy or a schema clone of it is stored in the
            // DataSet, so reusing this variable never changes a table that was already added.
            DataTable ldt_NormalDeviczalriFenage = null;
            string lcSelectQuery = string.Empty;
            // Stays empty unless the sort key is non-blank. Every later read of strArr[0] and
            // strArr[1] sits under the same non-blank test on tcMainstring.
            string[] strArr = new string[0];
            try
            {
                // A blank key skips the rewrite. tcMainstring is then passed unchanged into every
                // ORDER BY below.
                if (tcMainstring.Trim() != string.Empty)
                {
                    // Keeps only letters, digits, underscore and dot, because the key is pasted
                    // straight into the SQL text as a column name. For example, "Ab_Cd; x" becomes
                    // "Ab_Cdx".
                    tcMainstring = Regex.Replace(tcMainstring, "[^A-Za-z0-9_.]", string.Empty);
                    // Splits on underscore and keeps empty parts. "Ab_Cd" gives ["Ab","Cd"]. Only
                    // the first two parts are used here and in every later rewrite, so "Ab_Cd_Ef"
                    // is treated like "Ab_Cd".
                    strArr = tcMainstring.Split(new string[] { "_" }, System.StringSplitOptions.None);
                    // The single & evaluates both sides. The key is rewritten only when both of
                    // its first two parts are non-blank. Otherwise the cleaned string is used as
                    // typed for this first query.
                    if (strArr[0].Trim() != string.Empty & strArr[1].Trim() != string.Empty)
                    {
                        // The first query sorts by an unqualified column: "Ab_Cd" becomes
                        // "ClientAb_Cd_Id".
                        tcMainstring = "Client" + strArr[0] + "_" + strArr[1] + "_Id";
                    }
                }

                #region Query Between Date NSE CASH

                // First query (Between_CM). It reads normtrans rows with Trans_Cat 'N', a non-zero
                // Tamount and a Boid, with no exchange filter. Rows are grouped per DP and client,
                // and Brokerage is split by document code PU, SR, SD and BD, each rounded to two
                // places. Rows PU 10.004 and SR 5.5 give Purchase 10, Sales 5.5 and Normal
                // ROUND(15.504,2) = 15.5.
                lcSelectQuery = "SELECT ";
                lcSelectQuery += "NORM_BROKERAGE.Dp_Id ";
                lcSelectQuery += "|| '_' ";
                lcSelectQuery += "|| Client_Id ";
                lcSelectQuery += "|| ' - ' ";
                // The Ac label joins DP id, client id and the upper-cased name. For example, DP
                // "D1", client "C7" and name "ram" give "D1_C7 - RAM".
                lcSelectQuery += "|| UPPER(Client_Name) AS Ac ";
                lcSelectQuery += ", Client_Id, ";
                lcSelectQuery += "Dp_Id, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'PU' Then Brokerage Else 0 End)),2) AS Purchase_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'SR' Then Brokerage Else 0 End)),2) AS Sales_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'SD' Then Brokerage Else 0 End)),2) AS Sell_Dummy_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'BD' Then Brokerage Else 0 End)),2) AS Buy_Dummy_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Brokerage)),2) AS Normal_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Add_Brokerage)),2) AS Intraday_Brokerage ";
                // The firm number from CurrUserObj is prefixed directly to the table name, so each
                // firm's queries read that firm's own prefixed table.
                lcSelectQuery += "FROM  " + CurrUserObj.FirmNumber + "normtrans NORM_BROKERAGE ";
                lcSelectQuery += "WHERE ";
                lcSelectQuery += "NORM_BROKERAGE.Trans_Cat = 'N' ";
                lcSelectQuery += "AND NORM_BROKERAGE.Tamount <> 0 and NORM_BROKERAGE.Boid IS NOT NULL  ";
                lcSelectQuery += "Group By ";
                lcSelectQuery += "NORM_BROKERAGE.Dp_Id ";
                lcSelectQuery += ", Client_Id ";
                lcSelectQuery += ", Client_Id ";
                lcSelectQuery += ", Client_Name, ";
                lcSelectQuery += "Dp_Id ";
                // Keeps a client only if rounded Brokerage or rounded Add_Brokerage is non-zero. A
                // group whose brokerage sums to 0.004 and whose Add_Brokerage is zero rounds to 0
                // on both and is dropped.
                lcSelectQuery += "HAVING (ROUND(SUM(Brokerage),2) <> 0 Or ROUNd(SUM(Add_Brokerage),2) <> 0)  ";
                lcSelectQuery += "ORDER by ";
                // The direction here is fixed to ASC and ignores tcSubString.
                lcSelectQuery = lcSelectQuery + " " + tcMainstring + " ";
                lcSelectQuery += "ASC ";

                // Ld_Datatable reports failure through gcErrormessage rather than by throwing, so
                // the message is read right after the call.
                ldt_NormalDeviczalriFenage = objDBConn.Ld_Datatable(lcSelectQuery);
                p_Error = objDBConn.gcErrormessage;
                // Throwing here leaves p_Error set for the caller, skips every remaining query,
                // and still runs the finally that kills the connection.
                if (ErrorHelper.HasError(p_Error))
                {
                    throw new Exception(p_Error);
                }
                // The name is set before the table is stored, because the copy or clone added
                // below carries this name into the DataSet.
                ldt_NormalDeviczalriFenage.TableName = "Between_CM";
                // With rows, Copy adds schema and data. With none, Clone adds the schema only, so
                // an empty result still yields a named table with the same columns.
                if (ldt_NormalDeviczalriFenage != null && ldt_NormalDeviczalriFenage.Rows.Count > 0)
                {
                    dataSetBrowseDevice.Tables.Add(ldt_NormalDeviczalriFenage.Copy());
                }
                else
                {
                    dataSetBrowseDevice.Tables.Add(ldt_NormalDeviczalriFenage.Clone());
                }
                #endregion

                #region Query Between Date NSE FUT
                // From the second query on, the key is qualified with the NORM_BROKERAGE alias:
                // "Ab_Cd" becomes "NORM_BROKERAGE.Ab_Cd_Id". The same rewrite is repeated before
                // each later query and gives the same text each time.
                if (tcMainstring.Trim() != string.Empty)
                {
                    tcMainstring = "NORM_BROKERAGE" + "." + strArr[0] + "_" + strArr[1] + "_Id";
                }
                // Normalises the direction. "Ascending" becomes ASC and "Descending" becomes DESC.
                // "asc" or "desc" in any case is kept as typed. Anything else is blanked, so only
                // these words reach the SQL. A blank direction leaves the database default, which
                // is ascending.
                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == "Ascending")
                    {
                        tcSubString = "ASC";
                    }
                    else if (tcSubString.Trim() == "Descending")
                    {
                        tcSubString = "DESC";
                    }
                    else if (tcSubString.Trim().ToUpper() != "ASC" && tcSubString.Trim().ToUpper() != "DESC")
                    {
                        tcSubString = string.Empty;
                    }
                }
                // Second query (Between_FM). It reads the firm's V_NORM_FUT_BROKERAGE source,
                // which already has Purchase, Sales and Normal brokerage columns, so these are
                // summed without rounding. SD, BD and Intraday_Brokerage are constant zeros, so
                // this table has nine columns like the first. The dummy columns are named SD and
                // BD here.
                lcSelectQuery = "SELECT ";
                lcSelectQuery += "NORM_BROKERAGE.Dp_Id ";
                lcSelectQuery += "|| '_' ";
                lcSelectQuery += "|| Client_Id ";
                lcSelectQuery += "|| ' - ' ";
                lcSelectQuery += "|| UPPER(Client_Name) AS Ac ";
                lcSelectQuery += ", Client_Id    , Dp_Id , ";
                lcSelectQuery += "SUM(Purchase_Brokerage) AS Purchase_Brokerage ";
                lcSelectQuery += ",SUM(Sales_Brokerage) AS Sales_Brokerage, ";
                lcSelectQuery += "0 AS SD ";
                lcSelectQuery += ",0 AS BD ";
                lcSelectQuery += ",SUM(Normal_Brokerage) AS Normal_Brokerage ";
                lcSelectQuery += ", 0 AS Intraday_Brokerage ";
                lcSelectQuery += "FROM  " + CurrUserObj.FirmNumber + "V_NORM_FUT_BROKERAGE NORM_BROKERAGE ";
                lcSelectQuery += "WHERE ";
                // This query has no Trans_Cat filter. Only non-zero Tamount and a present Boid
                // restrict its rows.
                lcSelectQuery += "NORM_BROKERAGE.Tamount <> 0 and NORM_BROKERAGE.Boid IS NOT NULL ";
                lcSelectQuery += "GROUP BY NORM_BROKERAGE.Client_Id, Client_Name, ";
                lcSelectQuery += "NORM_BROKERAGE.Dp_Id ";
                // Keeps a client only when the unrounded Normal_Brokerage total is non-zero.
                // Intraday is constant zero here, so it is not tested.
                lcSelectQuery += "HAVING (SUM(Normal_Brokerage) <> 0) ";
                lcSelectQuery += "ORDER by ";
                lcSelectQuery = lcSelectQuery + " " + tcMainstring + " ";
                // Unlike the first query, this one appends the normalised caller direction, so
                // "Descending" sorts this table in reverse.
                lcSelectQuery = lcSelectQuery + " " + tcSubString + " ";

                // The connection is reinitialised before each later query, but not before the
                // first one, which relies on objDBConn already being set up by the class.
                DBConnection.Initconnection(CurrUserObj, objDBConn, "");
                // The reinitialised objDBConn runs this query, and its gcErrormessage now reflects
                // this call only.
                ldt_NormalDeviczalriFenage = objDBConn.Ld_Datatable(lcSelectQuery);
                p_Error = objDBConn.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                {
                    throw new Exception(p_Error);
                }
                // This result is stored as Between_FM.
                ldt_NormalDeviczalriFenage.TableName = "Between_FM";
                if (ldt_NormalDeviczalriFenage != null && ldt_NormalDeviczalriFenage.Rows.Count > 0)
                {
                    dataSetBrowseDevice.Tables.Add(ldt_NormalDeviczalriFenage.Copy());
                }
                else
                {
                    dataSetBrowseDevice.Tables.Add(ldt_NormalDeviczalriFenage.Clone());
                }
                #endregion

                #region Query Between Date BSE CASH
                // Third query (Between_BCM). It has the same rounded PU/SR/SD/BD split as the
                // first query, restricted to Exchange 'BSE'. It also selects Tamount and groups by
                // it, so one client gets a separate row for each distinct Tamount. Rows with
                // Tamount 100 and 250 for the same client give two rows.
                if (tcMainstring.Trim() != string.Empty)
                {
                    tcMainstring = "NORM_BROKERAGE" + "." + strArr[0] + "_" + strArr[1] + "_Id";
                }
                lcSelectQuery = "SELECT ";
                lcSelectQuery += "NORM_BROKERAGE.Dp_Id ";
                lcSelectQuery += "|| '_' ";
                lcSelectQuery += "|| Client_Id ";
                lcSelectQuery += "|| ' - ' ";
                lcSelectQuery += "|| UPPER(Client_Name) AS Ac ";
                lcSelectQuery += ", Client_Id ";
                lcSelectQuery += ", Dp_Id, ";
                lcSelectQuery += "NORM_BROKERAGE.Tamount, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'PU' Then Brokerage Else 0 End)),2) AS Purchase_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'SR' Then Brokerage Else 0 End)),2) AS Sales_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'SD' Then Brokerage Else 0 End)),2) AS Sell_Dummy_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'BD' Then Brokerage Else 0 End)),2) AS Buy_Dummy_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Brokerage)),2) AS Normal_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Add_Brokerage)),2) AS Intraday_Brokerage ";
                lcSelectQuery += "FROM  " + CurrUserObj.FirmNumber + "normtrans NORM_BROKERAGE ";
                lcSelectQuery += "WHERE ";
                // "1 = 1" is always true, so each following condition can begin with AND.
                lcSelectQuery += "1 = 1 ";
                lcSelectQuery += "AND NORM_BROKERAGE.Trans_Cat = 'N' ";
                lcSelectQuery += "AND NORM_BROKERAGE.Tamount <> 0 and NORM_BROKERAGE.Boid IS NOT NULL  ";
                lcSelectQuery += "And NORM_BROKERAGE.Exchange = 'BSE' ";
                lcSelectQuery += "Group By ";
                lcSelectQuery += "NORM_BROKERAGE.Dp_Id ";
                lcSelectQuery += ", Client_Id ";
                lcSelectQuery += ", Client_Name ";
                lcSelectQuery += ", Dp_Id ";
                lcSelectQuery += ", Tamount ";
                // Rows are filtered by rounded totals, as in the first query, but per DP, client
                // and Tamount group.
                lcSelectQuery += "HAVING (ROUND(SUM(Brokerage),2) <> 0 Or ROUNd(SUM(Add_Brokerage),2) <> 0) ";
                lcSelectQuery += "ORDER by ";
                lcSelectQuery = lcSelectQuery + " " + tcMainstring + " ";
                // This query also sorts ascending regardless of tcSubString.
                lcSelectQuery += "ASC ";

                DBConnection.Initconnection(CurrUserObj, objDBConn, "");
                ldt_NormalDeviczalriFenage = objDBConn.Ld_Datatable(lcSelectQuery);
                p_Error = objDBConn.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                {
                    throw new Exception(p_Error);
                }
                // This result is stored as Between_BCM.
                ldt_NormalDeviczalriFenage.TableName = "Between_BCM";
                if (ldt_NormalDeviczalriFenage != null && ldt_NormalDeviczalriFenage.Rows.Count > 0)
                {
                    dataSetBrowseDevice.Tables.Add(ldt_NormalDeviczalriFenage.Copy());
                }
                else
                {
                    dataSetBrowseDevice.Tables.Add(ldt_NormalDeviczalriFenage.Clone());
                }
                #endregion

                #region Query Between Date BSE FM
                // Fourth query (Between_BFM). The key is rewritten and the direction normalised
                // again. Both give the same values as before the second query, because the inputs
                // have not changed since.
                if (tcMainstring.Trim() != string.Empty)
                {
                    tcMainstring = "NORM_BROKERAGE" + "." + strArr[0] + "_" + strArr[1] + "_Id";
                }
                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == "Ascending")
                    {
                        tcSubString = "ASC";
                    }
                    else if (tcSubString.Trim() == "Descending")
                    {
                        tcSubString = "DESC";
                    }
                    else if (tcSubString.Trim().ToUpper() != "ASC" && tcSubString.Trim().ToUpper() != "DESC")
                    {
                        tcSubString = string.Empty;
                    }
                }
                // Client_Name appears in the select list, so it is also listed in GROUP BY.
                lcSelectQuery = "SELECT NORM_BROKERAGE.Dp_Id || '_' || Client_Id || ' - ' || UPPER(Client_Name) AS Ac, ";
                lcSelectQuery += "Client_Id   , Dp_Id , ";
                // Tamount is selected, so it must also appear in GROUP BY below. Each distinct
                // Tamount per client becomes its own row.
                lcSelectQuery += "NORM_BROKERAGE.Tamount , ";
                lcSelectQuery += "SUM(Purchase_Brokerage) AS Purchase_Brokerage ";
                lcSelectQuery += ",SUM(Sales_Brokerage) AS Sales_Brokerage, ";
                lcSelectQuery += "0 AS SD ";
                lcSelectQuery += ",0 AS BD ";
                lcSelectQuery += ",SUM(Normal_Brokerage) AS Normal_Brokerage ";
                lcSelectQuery += ", 0 AS Intraday_Brokerage ";
                // This reads the firm's Normtrans table, restricted to Exchange 'BSE', and sums
                // its Purchase_Brokerage, Sales_Brokerage and Normal_Brokerage columns directly,
                // in the same shape as the second query. It has no Trans_Cat filter.
                lcSelectQuery += "FROM  " + CurrUserObj.FirmNumber + "Normtrans NORM_BROKERAGE ";
                lcSelectQuery += "WHERE ";
                lcSelectQuery += "1 = 1 ";
                lcSelectQuery += "AND NORM_BROKERAGE.Tamount <> 0 and NORM_BROKERAGE.Boid IS NOT NULL ";
                lcSelectQuery += "And NORM_BROKERAGE.Exchange = 'BSE' ";
                lcSelectQuery += "GROUP BY NORM_BROKERAGE.Client_Id, Client_Name, ";
                lcSelectQuery += "NORM_BROKERAGE.Dp_Id ";
                lcSelectQuery += ", Tamount ";
                lcSelectQuery += "HAVING (SUM(Normal_Brokerage) <> 0) ";
                lcSelectQuery += "ORDER by ";
                lcSelectQuery = lcSelectQuery + " " + tcMainstring + " ";
                // This query appends the caller's normalised direction after the key.
                lcSelectQuery = lcSelectQuery + " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objDBConn, "");
                ldt_NormalDeviczalriFenage = objDBConn.Ld_Datatable(lcSelectQuery);
                p_Error = objDBConn.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                {
                    throw new Exception(p_Error);
                }
                // This result is stored as Between_BFM.
                ldt_NormalDeviczalriFenage.TableName = "Between_BFM";
                if (ldt_NormalDeviczalriFenage != null && ldt_NormalDeviczalriFenage.Rows.Count > 0)
                {
                    dataSetBrowseDevice.Tables.Add(ldt_NormalDeviczalriFenage.Copy());
                }
                else
                {
                    dataSetBrowseDevice.Tables.Add(ldt_NormalDeviczalriFenage.Clone());
                }
                #endregion

                // The remaining five queries repeat the third and fourth shapes for Exchange codes
                // '5' to '9'. Only the exchange code and the stored table name Between_<code>
                // change between them.
                if (tcMainstring.Trim() != string.Empty)
                {
                    tcMainstring = "NORM_BROKERAGE" + "." + strArr[0] + "_" + strArr[1] + "_Id";
                }
                // Fifth query (Between_5). It uses the rounded document-code split with Tamount
                // grouping, filtered to Exchange '5', and always sorts ascending.
                lcSelectQuery = "SELECT ";
                lcSelectQuery += "NORM_BROKERAGE.Dp_Id ";
                lcSelectQuery += "|| '_' ";
                lcSelectQuery += "|| Client_Id ";
                lcSelectQuery += "|| ' - ' ";
                lcSelectQuery += "|| UPPER(Client_Name) AS Ac ";
                lcSelectQuery += ", Client_Id ";
                lcSelectQuery += ", Dp_Id, ";
                lcSelectQuery += "NORM_BROKERAGE.Tamount, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'PU' Then Brokerage Else 0 End)),2) AS Purchase_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'SR' Then Brokerage Else 0 End)),2) AS Sales_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'SD' Then Brokerage Else 0 End)),2) AS Sell_Dummy_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'BD' Then Brokerage Else 0 End)),2) AS Buy_Dummy_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Brokerage)),2) AS Normal_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Add_Brokerage)),2) AS Intraday_Brokerage ";
                lcSelectQuery += "FROM  " + CurrUserObj.FirmNumber + "normtrans NORM_BROKERAGE ";
                lcSelectQuery += "WHERE ";
                lcSelectQuery += "1 = 1 ";
                lcSelectQuery += "AND NORM_BROKERAGE.Trans_Cat = 'N' ";
                lcSelectQuery += "AND NORM_BROKERAGE.Tamount <> 0 and NORM_BROKERAGE.Boid IS NOT NULL  ";
                // The exchange value is compared as text, so the column must hold the string '5'
                // for a row to match.
                lcSelectQuery += "And NORM_BROKERAGE.Exchange = '5' ";
                lcSelectQuery += "Group By ";
                lcSelectQuery += "NORM_BROKERAGE.Dp_Id ";
                lcSelectQuery += ", Client_Id ";
                lcSelectQuery += ", Client_Name ";
                lcSelectQuery += ", Dp_Id ";
                lcSelectQuery += ", Tamount ";
                lcSelectQuery += "HAVING (ROUND(SUM(Brokerage),2) <> 0 Or ROUNd(SUM(Add_Brokerage),2) <> 0) ";
                lcSelectQuery += "ORDER by ";
                lcSelectQuery = lcSelectQuery + " " + tcMainstring + " ";
                lcSelectQuery += "ASC ";

                DBConnection.Initconnection(CurrUserObj, objDBConn, "");
                ldt_NormalDeviczalriFenage = objDBConn.Ld_Datatable(lcSelectQuery);
                p_Error = objDBConn.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                {
                    throw new Exception(p_Error);
                }
                // This result is stored as Between_5.
                ldt_NormalDeviczalriFenage.TableName = "Between_5";
                if (ldt_NormalDeviczalriFenage != null && ldt_NormalDeviczalriFenage.Rows.Count > 0)
                {
                    dataSetBrowseDevice.Tables.Add(ldt_NormalDeviczalriFenage.Copy());
                }
                else
                {
                    dataSetBrowseDevice.Tables.Add(ldt_NormalDeviczalriFenage.Clone());
                }

                // Sixth query (Between_6). The key and direction are re-derived as before and give
                // the same values again.
                if (tcMainstring.Trim() != string.Empty)
                {
                    tcMainstring = "NORM_BROKERAGE" + "." + strArr[0] + "_" + strArr[1] + "_Id";
                }
                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == "Ascending")
                    {
                        tcSubString = "ASC";
                    }
                    else if (tcSubString.Trim() == "Descending")
                    {
                        tcSubString = "DESC";
                    }
                    else if (tcSubString.Trim().ToUpper() != "ASC" && tcSubString.Trim().ToUpper() != "DESC")
                    {
                        tcSubString = string.Empty;
                    }
                }
                // This uses the summed-column shape of the fourth query, restricted to Exchange
                // '6'. Tamount is grouped and rows are kept only when the unrounded
                // Normal_Brokerage total is non-zero.
                lcSelectQuery = "SELECT NORM_BROKERAGE.Dp_Id || '_' || Client_Id || ' - ' || UPPER(Client_Name) AS Ac, ";
                lcSelectQuery += "Client_Id   , Dp_Id , ";
                lcSelectQuery += "NORM_BROKERAGE.Tamount , ";
                lcSelectQuery += "SUM(Purchase_Brokerage) AS Purchase_Brokerage ";
                lcSelectQuery += ",SUM(Sales_Brokerage) AS Sales_Brokerage, ";
                lcSelectQuery += "0 AS SD ";
                lcSelectQuery += ",0 AS BD ";
                lcSelectQuery += ",SUM(Normal_Brokerage) AS Normal_Brokerage ";
                lcSelectQuery += ", 0 AS Intraday_Brokerage ";
                lcSelectQuery += "FROM  " + CurrUserObj.FirmNumber + "Normtrans NORM_BROKERAGE ";
                lcSelectQuery += "WHERE ";
                lcSelectQuery += "1 = 1 ";
                lcSelectQuery += "AND NORM_BROKERAGE.Tamount <> 0 and NORM_BROKERAGE.Boid IS NOT NULL ";
                lcSelectQuery += "And NORM_BROKERAGE.Exchange = '6' ";
                lcSelectQuery += "GROUP BY NORM_BROKERAGE.Client_Id, Client_Name, ";
                lcSelectQuery += "NORM_BROKERAGE.Dp_Id ";
                lcSelectQuery += ", Tamount ";
                lcSelectQuery += "HAVING (SUM(Normal_Brokerage) <> 0) ";
                lcSelectQuery += "ORDER by ";
                lcSelectQuery = lcSelectQuery + " " + tcMainstring + " ";
                // The caller's normalised direction applies to this table.
                lcSelectQuery = lcSelectQuery + " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objDBConn, "");
                ldt_NormalDeviczalriFenage = objDBConn.Ld_Datatable(lcSelectQuery);
                p_Error = objDBConn.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                {
                    throw new Exception(p_Error);
                }
                // This result is stored as Between_6.
                ldt_NormalDeviczalriFenage.TableName = "Between_6";
                if (ldt_NormalDeviczalriFenage != null && ldt_NormalDeviczalriFenage.Rows.Count > 0)
                {
                    dataSetBrowseDevice.Tables.Add(ldt_NormalDeviczalriFenage.Copy());
                }
                else
                {
                    dataSetBrowseDevice.Tables.Add(ldt_NormalDeviczalriFenage.Clone());
                }

                // Seventh query (Between_7). It uses the rounded document-code split, filtered to
                // Exchange '7', with a fixed ascending sort.
                if (tcMainstring.Trim() != string.Empty)
                {
                    tcMainstring = "NORM_BROKERAGE" + "." + strArr[0] + "_" + strArr[1] + "_Id";
                }
                lcSelectQuery = "SELECT ";
                lcSelectQuery += "NORM_BROKERAGE.Dp_Id ";
                lcSelectQuery += "|| '_' ";
                lcSelectQuery += "|| Client_Id ";
                lcSelectQuery += "|| ' - ' ";
                lcSelectQuery += "|| UPPER(Client_Name) AS Ac ";
                lcSelectQuery += ", Client_Id ";
                lcSelectQuery += ", Dp_Id, ";
                lcSelectQuery += "NORM_BROKERAGE.Tamount, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'PU' Then Brokerage Else 0 End)),2) AS Purchase_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'SR' Then Brokerage Else 0 End)),2) AS Sales_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'SD' Then Brokerage Else 0 End)),2) AS Sell_Dummy_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'BD' Then Brokerage Else 0 End)),2) AS Buy_Dummy_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Brokerage)),2) AS Normal_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Add_Brokerage)),2) AS Intraday_Brokerage ";
                lcSelectQuery += "FROM  " + CurrUserObj.FirmNumber + "normtrans NORM_BROKERAGE ";
                lcSelectQuery += "WHERE ";
                lcSelectQuery += "1 = 1 ";
                lcSelectQuery += "AND NORM_BROKERAGE.Trans_Cat = 'N' ";
                lcSelectQuery += "AND NORM_BROKERAGE.Tamount <> 0 and NORM_BROKERAGE.Boid IS NOT NULL  ";
                lcSelectQuery += "And NORM_BROKERAGE.Exchange = '7' ";
                lcSelectQuery += "Group By ";
                lcSelectQuery += "NORM_BROKERAGE.Dp_Id ";
                lcSelectQuery += ", Client_Id ";
                lcSelectQuery += ", Client_Name ";
                lcSelectQuery += ", Dp_Id ";
                lcSelectQuery += ", Tamount ";
                lcSelectQuery += "HAVING (ROUND(SUM(Brokerage),2) <> 0 Or ROUNd(SUM(Add_Brokerage),2) <> 0) ";
                lcSelectQuery += "ORDER by ";
                lcSelectQuery = lcSelectQuery + " " + tcMainstring + " ";
                // The direction is fixed to ASC, as in every rounded-split query.
                lcSelectQuery += "ASC ";

                DBConnection.Initconnection(CurrUserObj, objDBConn, "");
                ldt_NormalDeviczalriFenage = objDBConn.Ld_Datatable(lcSelectQuery);
                p_Error = objDBConn.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                {
                    throw new Exception(p_Error);
                }
                // This result is stored as Between_7.
                ldt_NormalDeviczalriFenage.TableName = "Between_7";
                if (ldt_NormalDeviczalriFenage != null && ldt_NormalDeviczalriFenage.Rows.Count > 0)
                {
                    dataSetBrowseDevice.Tables.Add(ldt_NormalDeviczalriFenage.Copy());
                }
                else
                {
                    dataSetBrowseDevice.Tables.Add(ldt_NormalDeviczalriFenage.Clone());
                }

                // Eighth query (Between_8). It has the same rounded-split shape, filtered to
                // Exchange '8'.
                if (tcMainstring.Trim() != string.Empty)
                {
                    tcMainstring = "NORM_BROKERAGE" + "." + strArr[0] + "_" + strArr[1] + "_Id";
                }
                lcSelectQuery = "SELECT ";
                lcSelectQuery += "NORM_BROKERAGE.Dp_Id ";
                lcSelectQuery += "|| '_' ";
                lcSelectQuery += "|| Client_Id ";
                lcSelectQuery += "|| ' - ' ";
                lcSelectQuery += "|| UPPER(Client_Name) AS Ac ";
                lcSelectQuery += ", Client_Id ";
                lcSelectQuery += ", Dp_Id, ";
                lcSelectQuery += "NORM_BROKERAGE.Tamount, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'PU' Then Brokerage Else 0 End)),2) AS Purchase_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'SR' Then Brokerage Else 0 End)),2) AS Sales_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'SD' Then Brokerage Else 0 End)),2) AS Sell_Dummy_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'BD' Then Brokerage Else 0 End)),2) AS Buy_Dummy_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Brokerage)),2) AS Normal_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Add_Brokerage)),2) AS Intraday_Brokerage ";
                lcSelectQuery += "FROM  " + CurrUserObj.FirmNumber + "normtrans NORM_BROKERAGE ";
                lcSelectQuery += "WHERE ";
                lcSelectQuery += "1 = 1 ";
                lcSelectQuery += "AND NORM_BROKERAGE.Trans_Cat = 'N' ";
                lcSelectQuery += "AND NORM_BROKERAGE.Tamount <> 0 and NORM_BROKERAGE.Boid IS NOT NULL  ";
                // A different code only changes which rows match. The columns, grouping and HAVING
                // stay as in the seventh query.
                lcSelectQuery += "And NORM_BROKERAGE.Exchange = '8' ";
                lcSelectQuery += "Group By ";
                lcSelectQuery += "NORM_BROKERAGE.Dp_Id ";
                lcSelectQuery += ", Client_Id ";
                lcSelectQuery += ", Client_Name ";
                lcSelectQuery += ", Dp_Id ";
                lcSelectQuery += ", Tamount ";
                lcSelectQuery += "HAVING (ROUND(SUM(Brokerage),2) <> 0 Or ROUNd(SUM(Add_Brokerage),2) <> 0) ";
                lcSelectQuery += "ORDER by ";
                lcSelectQuery = lcSelectQuery + " " + tcMainstring + " ";
                lcSelectQuery += "ASC ";

                DBConnection.Initconnection(CurrUserObj, objDBConn, "");
                ldt_NormalDeviczalriFenage = objDBConn.Ld_Datatable(lcSelectQuery);
                p_Error = objDBConn.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                {
                    throw new Exception(p_Error);
                }
                // This result is stored as Between_8.
                ldt_NormalDeviczalriFenage.TableName = "Between_8";
                if (ldt_NormalDeviczalriFenage != null && ldt_NormalDeviczalriFenage.Rows.Count > 0)
                {
                    dataSetBrowseDevice.Tables.Add(ldt_NormalDeviczalriFenage.Copy());
                }
                else
                {
                    dataSetBrowseDevice.Tables.Add(ldt_NormalDeviczalriFenage.Clone());
                }

                // Ninth and last query (Between_9). It has the same rounded-split shape, filtered
                // to Exchange '9'.
                if (tcMainstring.Trim() != string.Empty)
                {
                    tcMainstring = "NORM_BROKERAGE" + "." + strArr[0] + "_" + strArr[1] + "_Id";
                }
                lcSelectQuery = "SELECT ";
                lcSelectQuery += "NORM_BROKERAGE.Dp_Id ";
                lcSelectQuery += "|| '_' ";
                lcSelectQuery += "|| Client_Id ";
                lcSelectQuery += "|| ' - ' ";
                lcSelectQuery += "|| UPPER(Client_Name) AS Ac ";
                lcSelectQuery += ", Client_Id ";
                lcSelectQuery += ", Dp_Id, ";
                lcSelectQuery += "NORM_BROKERAGE.Tamount, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'PU' Then Brokerage Else 0 End)),2) AS Purchase_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'SR' Then Brokerage Else 0 End)),2) AS Sales_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'SD' Then Brokerage Else 0 End)),2) AS Sell_Dummy_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Case Documents When 'BD' Then Brokerage Else 0 End)),2) AS Buy_Dummy_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Brokerage)),2) AS Normal_Brokerage, ";
                lcSelectQuery += "ROUND((SUM(Add_Brokerage)),2) AS Intraday_Brokerage ";
                lcSelectQuery += "FROM  " + CurrUserObj.FirmNumber + "normtrans NORM_BROKERAGE ";
                lcSelectQuery += "WHERE ";
                lcSelectQuery += "1 = 1 ";
                lcSelectQuery += "AND NORM_BROKERAGE.Trans_Cat = 'N' ";
                lcSelectQuery += "AND NORM_BROKERAGE.Tamount <> 0 and NORM_BROKERAGE.Boid IS NOT NULL  ";
                // Rows whose Exchange column holds none of the codes tested in these queries never
                // appear in any table. The first query still counts them, because it has no
                // exchange filter.
                lcSelectQuery += "And NORM_BROKERAGE.Exchange = '9' ";
                lcSelectQuery += "Group By ";
                lcSelectQuery += "NORM_BROKERAGE.Dp_Id ";
                lcSelectQuery += ", Client_Id ";
                lcSelectQuery += ", Client_Name ";
                lcSelectQuery += ", Dp_Id ";
                lcSelectQuery += ", Tamount ";
                lcSelectQuery += "HAVING (ROUND(SUM(Brokerage),2) <> 0 Or ROUNd(SUM(Add_Brokerage),2) <> 0) ";
                lcSelectQuery += "ORDER by ";
                lcSelectQuery = lcSelectQuery + " " + tcMainstring + " ";
                lcSelectQuery += "ASC ";

                DBConnection.Initconnection(CurrUserObj, objDBConn, "");
                ldt_NormalDeviczalriFenage = objDBConn.Ld_Datatable(lcSelectQuery);
                p_Error = objDBConn.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                {
                    throw new Exception(p_Error);
                }
                // This result is stored as Between_9. A successful run leaves nine tables in the
                // DataSet.
                ldt_NormalDeviczalriFenage.TableName = "Between_9";
                if (ldt_NormalDeviczalriFenage != null && ldt_NormalDeviczalriFenage.Rows.Count > 0)
                {
                    dataSetBrowseDevice.Tables.Add(ldt_NormalDeviczalriFenage.Copy());
                }
                else
                {
                    dataSetBrowseDevice.Tables.Add(ldt_NormalDeviczalriFenage.Clone());
                }

                // The DataSet is returned only after all nine queries succeed. Any failure throws
                // before this point, so the caller never gets a partial set.
                return dataSetBrowseDevice;
            }
            finally
            {
                // Runs on both return and throw. The connection is always released, even when a
                // query failed partway through the nine.
                DBConnection.Kill(objDBConn);
            }
        }
        #endregion
    }
}
