/*
 * Reads a posting XML file into a DataTable, recomputes each row's bet units from its bet type and
 * other columns, and writes corrected units back to a tally table chosen by firm number, all
 * inside one Oracle transaction on the connection held by loLdcommon. Rows whose stored Units
 * already match are left alone; the rest are split by Pickmodel into two groups of parallel lists.
 * Each group is sent as an array-bound UPDATE whenever the combined queue reaches 50000 rows, and
 * once more after the loop. After that the transaction commits and the parsed table is returned.
 * Failures set gcErrormessage, roll back, close the connection, write to the error log and return
 * null, so callers must open gcConn before calling.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using Oracle.ManagedDataAccess.Client;
using System.Reflection;

namespace tranpluspos
{
    public partial class tranposplus
    {
        /// <summary>
        /// Custom Save method aginst Lottery Transactions
        /// </summary>
        public DataTable savelottransaction(int tnAngleselection, Ldcommon.ldclasslibrary loLdcommon, string tcXmlfile)
        {
            #region variables
            // Holds the SQL text built most recently; the catch block passes it to the error log,
            // so a failure records the statement being run, or an empty string if no SQL had been
            // built yet.
            String lc_storedproc = string.Empty;
            // Stays null until BeginTransaction runs, so the catch block only rolls back when a
            // transaction actually exists.
            OracleTransaction loTrans = null;
            // One command object is reused for every UPDATE; its text, ArrayBindCount and
            // parameter list are all reset before each execution.
            OracleCommand cmd = loLdcommon.gcConn.CreateCommand();
            DataTable ldt_xml;
            List<Int64> listgames;
            // listgames, listplays and listbetunits are parallel: index i in each describes the
            // same queued row with Pickmodel 0.
            List<Int64> listplays;
            List<double> listbetunits;

            // The second group adds list2picks for rows with a non-zero Pickmodel; all four lists
            // grow together so their lengths stay equal.
            List<Int64> list2games;
            List<Int64> list2plays;
            List<double> list2betunits;
            List<Int64> list2picks;

            // The parameter objects are created once and shared by both query shapes; only their
            // Value arrays change between executions.
            OracleParameter para_games;
            OracleParameter para_plays;
            OracleParameter para_Units;
            OracleParameter para_picks;
            // Counts rows queued since the last flush, summed over both groups.
            int item;

            double tmp_Units;
            #endregion variables


            try
            {
                // Returns before any transaction exists; unlike the other failure paths, this one
                // appends to gcErrormessage instead of overwriting it.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = loLdcommon.gcErrormessage + "Database Connection Not Open";
                    return null;
                }
                else if (Environment.Is64BitOperatingSystem)
                {
                    // A 32-bit process on a 64-bit OS is rejected and the connection closed; on a
                    // 32-bit OS this check is skipped.
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "DTS Broadcast Posting tool needs to be run as a X64 application";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }


                // The transaction is begun only after the open-state check above. Every command
                // on gcConn runs inside it.
                loTrans = loLdcommon.gcConn.BeginTransaction();

                // On a missing file the connection is closed and null returned without any commit.
                if (!(File.Exists(tcXmlfile)))
                {
                    loLdcommon.gcErrormessage = "Exception Posting File " + tcXmlfile + " Not Found";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                else
                {

                    ldt_xml = new DataTable();//Initialize the datatable
                    // DTDs are prohibited and no resolver is set, so a file containing a DOCTYPE
                    // raises an XmlException that ends in the catch block; DataTable.ReadXml also
                    // needs an inline schema in the file, otherwise it throws.
                    using (XmlReader loReader = XmlReader.Create(tcXmlfile, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                    {
                        ldt_xml.ReadXml(loReader);//Use ReadXml to open and populate the DataTable
                    }

                    #region sql_and_parameters
                    listgames = new List<Int64>();
                    listplays = new List<Int64>();
                    listbetunits = new List<double>();
                    list2games = new List<Int64>();
                    list2plays = new List<Int64>();
                    list2betunits = new List<double>();
                    list2picks = new List<Int64>();

                    // With BindByName set on the command, these bind by their names, so the order
                    // they are added to Parameters does not matter; the Units parameter is created
                    // without a size.
                    para_games = new OracleParameter(":tnGames", OracleDbType.NChar, 10, ParameterDirection.Input);
                    para_plays = new OracleParameter(":tnPlays", OracleDbType.NChar, 10, ParameterDirection.Input);
                    para_Units = new OracleParameter(":tnUnits", OracleDbType.NChar, ParameterDirection.Input);
                    para_picks = new OracleParameter(":p1", OracleDbType.NChar, 10, ParameterDirection.Input);
                    item = 0;
                    #endregion sql_and_parameters
                    #region loop
                    // Rows are walked from last to first, so each group's arrays hold rows in
                    // reverse file order.
                    for (int rowno = ldt_xml.Rows.Count - 1; rowno >= 0; rowno--)//iterate through each row
                    {

                        tmp_Units = 0;
                        // The trimmed Bettype value picks the formula, so surrounding padding in
                        // the file still matches a case.
                        switch (ldt_xml.Rows[rowno]["Bettype"].ToString().Trim())
                        {
                            case "2D":
                            case "3D":
                            case "4D":
                            case "5D":
                            case "6D":
                            case "1RR":
                            case "2RR":
                                // Units for these types come from Qtytounitconversion, fed Total,
                                // the trimmed bet and board types, Rate and the untrimmed Bettype.
                                tmp_Units = loLdcommon.Qtytounitconversion(Convert.ToDouble(ldt_xml.Rows[rowno]["Total"]), ldt_xml.Rows[rowno]["BetType"].ToString().Trim(), ldt_xml.Rows[rowno]["BoardType"].ToString().Trim(), Convert.ToDouble(ldt_xml.Rows[rowno]["Rate"]), ldt_xml.Rows[rowno]["Bettype"].ToString());
                                break;
                            case "3XD":
                            case "4XD":
                            case "5XD":
                            case "6XD":
                                // XD types use Total * xdgamedynamicvalue1 / (Rate * Permutation);
                                // for example Total 120, value1 1, Rate 10, Permutation 6 gives
                                // 120 / 60 = 2 units.
                                tmp_Units = Convert.ToDouble(ldt_xml.Rows[rowno]["Total"]) * Convert.ToDouble(ldt_xml.Rows[rowno]["xdgamedynamicvalue1"]);
                                // This is double division, so a zero Rate or Permutation yields
                                // Infinity or NaN rather than an exception, and that value then
                                // differs from Units and gets queued.
                                tmp_Units = tmp_Units / (Convert.ToDouble(ldt_xml.Rows[rowno]["Rate"]) * Convert.ToDouble(ldt_xml.Rows[rowno]["Permutation"]));

                                break;
                            case "1RC":
                            case "2RC":
                                // RC types also multiply by xdgamedynamicvalue2 and divide by
                                // NoOfselections; for example Total 240, value1 2, value2 1, Rate
                                // 10, Permutation 4, NoOfselections 3 gives 480 / 120 = 4 units.
                                tmp_Units = Convert.ToDouble(ldt_xml.Rows[rowno]["Total"]) * Convert.ToDouble(ldt_xml.Rows[rowno]["xdgamedynamicvalue1"]) * Convert.ToDouble(ldt_xml.Rows[rowno]["xdgamedynamicvalue2"]);
                                tmp_Units = tmp_Units / (Convert.ToDouble(ldt_xml.Rows[rowno]["Rate"]) * Convert.ToDouble(ldt_xml.Rows[rowno]["Permutation"]) * Convert.ToDouble(ldt_xml.Rows[rowno]["NoOfselections"]));
                                break;
                            // Any other bet type keeps tmp_Units at 0, so such a row is queued to
                            // be set to 0 whenever its stored Units is not 0.
                            default:
                                break;
                        }

                        #region inner_loop
                        // The comparison is exact on doubles; only rows whose stored Units differ
                        // from the computed value are written.
                        if (tmp_Units != Convert.ToDouble(ldt_xml.Rows[rowno]["Units"]))//this part is to check whether units are correct or not and update if not
                        {
                            // Convert.ToInt16 throws on a null or non-numeric Pickmodel, and that
                            // aborts and rolls back the whole post.
                            if (Convert.ToInt16(ldt_xml.Rows[rowno]["Pickmodel"]) == 0)
                            {
                                // BATCHMAILID and LINENO together with the pick value form the key
                                // the UPDATE matches on.
                                listgames.Add(Convert.ToInt64(ldt_xml.Rows[rowno]["BATCHMAILID"]));//Batchmailid column-number
                                listplays.Add(Convert.ToInt64(ldt_xml.Rows[rowno]["LINENO"]));//Lineno column-number
                                listbetunits.Add(tmp_Units);
                            }
                            else
                            {
                                list2games.Add(Convert.ToInt64(ldt_xml.Rows[rowno]["BATCHMAILID"]));//Batchmailid column-number
                                list2plays.Add(Convert.ToInt64(ldt_xml.Rows[rowno]["LINENO"]));//Lineno column-number
                                list2betunits.Add(tmp_Units);
                                list2picks.Add(Convert.ToInt64(ldt_xml.Rows[rowno]["Pickmodel"]));

                            }
                            // Because the counter covers both groups, a flush fires when their
                            // combined size reaches 50000, and both groups are then sent.
                            item += 1;//Batchlimitcounter




                            // Flushing at this size bounds how many array elements are bound to a
                            // single execution.
                            if (item >= 50000)//if the item is quite too large raise this condition
                            {

                                if (listgames.Count != 0)
                                {
                                    lc_storedproc = string.Empty;
                                    // The table name is the word tally followed by gcFirmnumber,
                                    // while the values go in as bind variables; with
                                    // ArrayBindCount N the statement runs once per element,
                                    // setting BETUNITS and PLAYPTSEDIT = 1 on rows whose key
                                    // matches, and coalesce lets a null PICKMODEL match 0.
                                    lc_storedproc = lc_storedproc + "		update tally" + loLdcommon.gcFirmnumber + "" + System.Environment.NewLine
                                                    + "    SET BETUNITS = :TNUNITS," + System.Environment.NewLine
                                                    + "        PLAYPTSEDIT = 1" + System.Environment.NewLine
                                                    + "    WHERE (BATCHMAILID, LINENO, coalesce(PICKMODEL,0)) IN " + System.Environment.NewLine
                                                    + " (" + System.Environment.NewLine
                                                    + "  SELECT :TNGAMES, :TNPLAYS , 0 FROM DUAL "
                                                    + " )" + System.Environment.NewLine;

                                    cmd.CommandText = lc_storedproc;
                                    cmd.CommandType = CommandType.Text;
                                    cmd.BindByName = true;


                                    // ArrayBindCount has to equal the length of every bound array;
                                    // this holds because the group's lists are filled together.
                                    cmd.ArrayBindCount = Convert.ToInt32(listgames.Count);
                                    para_games.Value = listgames.ToArray();//Add first parameter
                                    para_plays.Value = listplays.ToArray();//Add second parameter
                                    para_Units.Value = listbetunits.ToArray();//Add third parameter

                                    // The picks parameter is left out here because this statement
                                    // has no :p1 placeholder.
                                    cmd.Parameters.Clear();//Cleared the parameters so they are not added twice
                                    cmd.Parameters.Add(para_Units);

                                    cmd.Parameters.Add(para_games);
                                    cmd.Parameters.Add(para_plays);



                                    int res = cmd.ExecuteNonQuery();
                                }


                                #region execute for picks if available
                                if (list2games.Count != 0)
                                {
                                    lc_storedproc = string.Empty;
                                    // This shape matches PICKMODEL exactly against :p1, so a tally
                                    // row whose PICKMODEL is null is not matched by it.
                                    lc_storedproc = lc_storedproc + "		update tally" + loLdcommon.gcFirmnumber + "" + System.Environment.NewLine
                                                    + "    SET BETUNITS = :TNUNITS," + System.Environment.NewLine
                                                    + "        PLAYPTSEDIT = 1" + System.Environment.NewLine
                                                    + "    WHERE (BATCHMAILID, LINENO, PICKMODEL) IN " + System.Environment.NewLine
                                                    + " (" + System.Environment.NewLine
                                                    + "  SELECT :TNGAMES, :TNPLAYS, :p1 FROM DUAL " + System.Environment.NewLine
                                                    + " )";
                                    cmd.CommandText = lc_storedproc;
                                    cmd.CommandType = CommandType.Text;
                                    cmd.BindByName = true;
                                    cmd.ArrayBindCount = Convert.ToInt32(list2games.Count);

                                    para_games.Value = list2games.ToArray();//Add first parameter
                                    para_plays.Value = list2plays.ToArray();//Add second parameter
                                    para_Units.Value = list2betunits.ToArray();//Add third parameter
                                    para_picks.Value = list2picks.ToArray();


                                    cmd.Parameters.Clear();//Cleared the parameters so they are not added twice
                                    cmd.Parameters.Add(para_Units);

                                    cmd.Parameters.Add(para_games);
                                    cmd.Parameters.Add(para_plays);
                                    cmd.Parameters.Add(para_picks);



                                    int res1 = cmd.ExecuteNonQuery();
                                }
                                #endregion execute for picks if available


                                // Counter and all seven lists are emptied after every flush,
                                // whether or not each group had rows.
                                item = 0;//reset the batchlimit counter
                                listgames.Clear();
                                listplays.Clear();
                                listbetunits.Clear();
                                list2games.Clear();
                                list2plays.Clear();
                                list2betunits.Clear();
                                list2picks.Clear();

                            }
                        }
                        #endregion inner_loop
                    }
                    // Sends rows left over after the loop; if the last row brought the count to
                    // exactly 50000, the lists are already empty and this block is skipped.
                    if (listgames.Count != 0)
                    {
                        lc_storedproc = string.Empty;
                        lc_storedproc = lc_storedproc + "		update tally" + loLdcommon.gcFirmnumber + "" + System.Environment.NewLine
                                        + "    SET BETUNITS = :TNUNITS," + System.Environment.NewLine
                                        + "        PLAYPTSEDIT = 1" + System.Environment.NewLine
                                        + "    WHERE (BATCHMAILID, LINENO, coalesce(PICKMODEL,0)) IN " + System.Environment.NewLine
                                        + " (" + System.Environment.NewLine
                                        + "  SELECT :TNGAMES, :TNPLAYS , 0 FROM DUAL "
                                        + " )" + System.Environment.NewLine;
                        cmd.CommandText = lc_storedproc;
                        cmd.CommandType = CommandType.Text;
                        cmd.BindByName = true;


                        cmd.ArrayBindCount = Convert.ToInt32(listgames.Count);

                        para_games.Value = listgames.ToArray();//Add one parameter
                        para_plays.Value = listplays.ToArray();//Add two parameter
                        para_Units.Value = listbetunits.ToArray();//Add three parameter
                        cmd.Parameters.Clear();//Cleared the parameters so they are not added twice
                        cmd.Parameters.Add(para_Units);
                        cmd.Parameters.Add(para_games);
                        cmd.Parameters.Add(para_plays);
                        int res = cmd.ExecuteNonQuery();
                    }
                    #endregion loop
                    #region execute for picks if available
                    // Leftover pick rows are sent the same way, with the extra :p1 array bound.
                    if (list2games.Count != 0)
                    {
                        lc_storedproc = string.Empty;
                        lc_storedproc = lc_storedproc + "		update tally" + loLdcommon.gcFirmnumber + "" + System.Environment.NewLine
                                        + "    SET BETUNITS = :TNUNITS," + System.Environment.NewLine
                                        + "        PLAYPTSEDIT = 1" + System.Environment.NewLine
                                        + "    WHERE (BATCHMAILID, LINENO, PICKMODEL) IN " + System.Environment.NewLine
                                        + " (" + System.Environment.NewLine
                                        + "  SELECT :TNGAMES, :TNPLAYS, :p1 FROM DUAL " + System.Environment.NewLine
                                        + " )";
                        cmd.CommandText = lc_storedproc;
                        cmd.CommandType = CommandType.Text;
                        cmd.BindByName = true;
                        cmd.ArrayBindCount = Convert.ToInt32(list2games.Count);

                        para_games.Value = list2games.ToArray();//Add first parameter
                        para_plays.Value = list2plays.ToArray();//Add second parameter
                        para_Units.Value = list2betunits.ToArray();//Add third parameter
                        para_picks.Value = list2picks.ToArray();

                        cmd.Parameters.Clear();//Cleared the parameters so they are not added twice
                        cmd.Parameters.Add(para_Units);

                        cmd.Parameters.Add(para_games);
                        cmd.Parameters.Add(para_plays);
                        cmd.Parameters.Add(para_picks);



                        int res1 = cmd.ExecuteNonQuery();
                    }
                    #endregion execute for picks if available

                    // The commit comes only after every batch has succeeded, so an exception
                    // anywhere earlier undoes all batches, including ones already flushed; the
                    // connection stays open on success.
                    loTrans.Commit();
                    // The returned table holds the file's values as read; recomputed units go only
                    // to the database.
                    return ldt_xml;
                }

            }
            catch (Exception ex)
            {

                int linenumber = 0;

                // A line number is taken only when the stack trace ends in ":line N"; otherwise it
                // stays 0.
                if (Regex.IsMatch(ex.StackTrace, @":line [0-9]+$"))
                {
                    if (Regex.Match(ex.StackTrace, @":line [0-9]+$").Index > 0)
                    {
                        String stackString = ex.StackTrace;
                        String lineString = ex.StackTrace;
                        int startLineNo = lineString.LastIndexOf(":line ");
                        linenumber = (Convert.ToInt32(stackString.Substring(startLineNo + 6)));
                    }

                }



                // The message combines the exception text, the current method's name obtained
                // through reflection, and the parsed number.
                loLdcommon.gcErrormessage = "Error in:" + ex.Message + System.Environment.NewLine + "Line:" + System.Reflection.MethodBase.GetCurrentMethod().Name + "Linenumber:" + linenumber;
                if (loTrans != null)
                {
                    // Rolling back undoes every UPDATE executed so far in this call.
                    loTrans.Rollback();
                }

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The log call gets the stack trace, the message, the firm number, the user id
                // joined to the login IP, and the last SQL text built.
                loLdcommon.WriteToErrorLog("Ldclasslibrary", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lc_storedproc);
                // Every failure path returns null, and the caller reads the details from
                // gcErrormessage.
                return null;
            }

        }
    }
}
