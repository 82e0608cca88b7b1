/*
 * Checks a pledge-to-client request, loads beneficiary holdings from an XML file into
 * pledgeinputlist_tt with one array-bound insert, then builds and runs two Oracle queries that
 * join MD002 to that table and returns their results in a DataSet. All database work goes through
 * the shared loLdcommon object: its open connection gcConn, its status text gcErrormessage and its
 * adapter moDataadapter. Early exits put a message in gcErrormessage, close gcConn when it is
 * still open and return null. The steps must run in order: setup parameters are read before the
 * date-range checks, the temp table is filled before either query reads it, and the header rows
 * are fetched before the optional pass that prunes them against the gross-holding rows. Quotedlist
 * turns comma-separated filter text into quoted items for the SQL IN clauses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace beneficiarytoclient
{
    public partial class bentoclient
    {
        /// <summary>
        /// Returns a DataSet whose table 0 holds the header rows and table 1 holds the
        /// gross-holding lookup rows, or null on any failure. The outcome is reported through
        /// loLdcommon.gcErrormessage. The connection is closed before returning, on success as well
        /// as on failure.
        /// </summary>
        public DataSet Pledgetoclient(int tnDatasessionid, int tnAngleselection, DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, int tnHaircut
                                     , DateTime tdTransferdate, DateTime tdPayoutdate, DateTime tdTodaydate, DateTime tdHoldingupto, DateTime tdExecutiondate
                                     , string tcBackend, short tnDisplayledgerbalances, short tnClearbalance, short tnIgnorefirmnumber, short tnIncludefobal
                                     , string tcBranchFilter, short tnProcessrequest, Ldcommon.ldclasslibrary loLdcommon
                                     , string tcDpid, string tcBencolldetails, string tcGrossdetails, int tnIncludemargin
                                     , string tcFirmfilter, int tnMarformula, Ldcommon.ldclasslibrary loAldeRia, Ldcommon.ldclasslibrary loLdmasters, DateTime tdPledgedate
                                     , int tnTransfermodeclearance, string tcBenidxmlfile, int tnDonotSquareoff, int tnShortageacrossproduct)

        {

            // Only a 32-bit process on a 64-bit OS is rejected here. On a 32-bit OS this check is
            // skipped entirely.
            if (Environment.Is64BitOperatingSystem)
            {
                if (Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "205 - Code running under 32 BIT, which can show out of memory issue, so end task and run it again";

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
            }

            // The connection must already be open on entry, because nothing in this method opens
            // it. There is nothing to close on this exit, so it returns at once.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "1 -  Database Connection Closed";
                return null;
            }


            // With the firm number ignored, tcFirmfilter becomes the miFirmnumber IN list in
            // lcfirmfilter further down, so it must not be empty.
            if (tnIgnorefirmnumber == 1)
            {
                if (String.IsNullOrEmpty(tcFirmfilter))
                {
                    loLdcommon.gcErrormessage = "220494 - Firm filter is needed, when Ignore Firm Filter Option(F9) enabled";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
            }

            // loDs receives dtHeader and loMargingrossholdingdetails at the end. loDpdetails is
            // only used to check that the selected DP ids exist.
            DataSet loDs = new DataSet();
            DataTable dtHeader = new DataTable();
            DataTable loSetupparameters = new DataTable();
            DataTable loDpdetails = new DataTable();



            // Declared outside the try so the catch block can log the last SQL text that was
            // built.
            string lcSqlcommand = string.Empty;

            try
            {
                // An effective date equal to tdFinupto passes; only a later one is rejected.
                if (tdEffectivedate > tdFinupto)
                {
                    loLdcommon.gcErrormessage = "1172297 - Effective date should be less than or equal to Downloadupto date";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // AddDays keeps the time of day of tdTodaydate, and the comparison uses the full
                // DateTime. With today on day 10, a payout on day 7 passes and a payout on day 6
                // fails.
                if (tdPayoutdate < tdTodaydate.AddDays(-3))
                {
                    loLdcommon.gcErrormessage = "1445297 - PayOut date cannot be earlier than three days before today";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                //Setupparameters
                loSetupparameters = loLdcommon.getsetupparameters(tnDatasessionid, 1);
                // getsetupparameters reports success by a message that starts with "OK". On
                // failure its own message is left in place, and only the connection is closed
                // here.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // The range comes from the first setup row only. The date part of tdFinupto must
                // lie within miDataFrom..miDataTo, with both ends included.
                if ((tdFinupto.Date < Convert.ToDateTime(loSetupparameters.Rows[0]["miDataFrom"])) || (tdFinupto.Date > Convert.ToDateTime(loSetupparameters.Rows[0]["miDataTo"])))
                {
                    loLdcommon.gcErrormessage = "1172431 - ProcessDate is not in the DataRange from the setup";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }


                // Holding Upto is checked against the same data range as tdFinupto, on its date
                // part only.
                if (tdHoldingupto.Date < Convert.ToDateTime(loSetupparameters.Rows[0]["miDataFrom"]) || tdHoldingupto.Date > Convert.ToDateTime(loSetupparameters.Rows[0]["miDataTo"]))
                {
                    loLdcommon.gcErrormessage = "1445408 - Holding Upto date is not in the DataRange from the setup";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // The execution date is checked against the traded range miTradedFrom..miTradedTo
                // instead of the data range.
                if (tdExecutiondate.Date < Convert.ToDateTime(loSetupparameters.Rows[0]["miTradedFrom"]) || tdExecutiondate.Date > Convert.ToDateTime(loSetupparameters.Rows[0]["miTradedTo"]))
                {
                    loLdcommon.gcErrormessage = "1445600 - ExecutionDate is not in the TradedDate Range from the setup";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Unlike the checks above, this compares the full tdPayoutdate value, time
                // included, from miTradedFrom up to mdPayout.
                if (tdPayoutdate < Convert.ToDateTime(loSetupparameters.Rows[0]["miTradedFrom"]) || tdPayoutdate > Convert.ToDateTime(loSetupparameters.Rows[0]["mdPayout"]))
                {
                    loLdcommon.gcErrormessage = "1445773 -  PayOut is not in the defined range with ExecutionDate";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }


                // Only values below zero are rejected here; zero carries on.
                if (tnIgnoreamount < 0)
                {
                    loLdcommon.gcErrormessage = "1172585 - IgnoreAmount cannot be zero or negative";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }


                // Same rule as for tnIgnoreamount: negatives stop the run and zero continues.
                if (tnHaircut < 0)
                {
                    loLdcommon.gcErrormessage = "1445921 -  Haircut cannot be zero or negative";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }



                //Dparray
                loDpdetails = loLdmasters.getdpmaster(1, tnDatasessionid, "dpid", "where dpid in (" + Quotedlist(tcDpid) + ")", "", tcBackend, loLdcommon);
                // getdpmaster reports success by a message that starts with "00", not "OK" as
                // getsetupparameters does. A non-matching prefix leaves the callee's message in
                // place.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "00")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // An empty result means none of the ids in tcDpid were found in the DP master.
                if (loDpdetails.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "1446133 - Selected Dp("+tcDpid+") is not Master Setup Region. Please select any other DP. This maintains Data Integrity";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }


                #region "Building Beneficiarylistxml"

                // This whole block runs only when the XML file exists. Both later queries inner
                // join pledgeinputlist_tt whether or not this block ran.
                if (File.Exists(tcBenidxmlfile))
                {
                    // The insert runs under a transaction opened on gcConn. The later queries use
                    // the same connection and session, so they see the rows inserted here.
                    OracleCommand cmd = loLdcommon.gcConn.CreateCommand();
                    OracleTransaction tran = null;
                    tran = loLdcommon.gcConn.BeginTransaction();
                    cmd.Transaction = tran;
                    DataTable Holdings = new DataTable();
                    // ReadXml takes its columns from the file. The columns read below (miDpid,
                    // miClientid, miScripcode, mqIsin, mnQty, miRowid, mqApprecindicator) must
                    // exist, or the loop throws into the catch.
                    if (!string.IsNullOrWhiteSpace(tcBenidxmlfile))
                    {
                        var rslt = Holdings.ReadXml(tcBenidxmlfile);
                    }
                    // lnRowidconcantedlist holds a text key per distinct input row. The seven
                    // lists after it are filled together, so index i in each list describes the
                    // same row.
                    List<string> lnRowidconcantedlist = new List<string>();

                    List<string> lnApprecdpid = new List<string>();
                    List<string> lnApprecclientid = new List<string>();
                    List<string> lnScripcode = new List<string>();
                    List<string> lnIsin = new List<string>();
                    List<double> lnQuantity = new List<double>();
                    List<int> lnBenrecrowid = new List<int>();
                    List<string> lnBenapprecindicator = new List<string>();




                    // With tnAngleselection 50 the key also includes miRowid and
                    // mqApprecindicator, so two rows for the same DP, client, scrip and ISIN stay
                    // separate when their row ids differ. In any other mode those two rows
                    // collapse into one: with quantities 100 then 50, only 100 is kept, with row
                    // id 0 and an empty indicator.
                    for (int n = 0; n <= Holdings.Rows.Count - 1; n++)
                    {
                        if (tnAngleselection == 50)
                        {
                            int lnIndex;
                            // IndexOf returns -1 when the key is not yet in the list, so a row is
                            // added only the first time its key appears.
                            lnIndex = lnRowidconcantedlist.IndexOf(Convert.ToString(Holdings.Rows[n]["miDpid"]) + Convert.ToString(Holdings.Rows[n]["miClientid"]) + Convert.ToString(Holdings.Rows[n]["miScripcode"]) + Convert.ToString(Holdings.Rows[n]["mqIsin"]) + Convert.ToInt32(Holdings.Rows[n]["miRowid"]) + Convert.ToString(Holdings.Rows[n]["mqApprecindicator"]));
                            if (lnIndex < 0)
                            {
                                lnRowidconcantedlist.Add(Convert.ToString(Holdings.Rows[n]["miDpid"]) + Convert.ToString(Holdings.Rows[n]["miClientid"]) + Convert.ToString(Holdings.Rows[n]["miScripcode"]) + Convert.ToString(Holdings.Rows[n]["mqIsin"]) + Convert.ToInt32(Holdings.Rows[n]["miRowid"]) + Convert.ToString(Holdings.Rows[n]["mqApprecindicator"]));
                                lnApprecdpid.Add(Convert.ToString(Holdings.Rows[n]["miDpid"]));
                                lnApprecclientid.Add(Convert.ToString(Holdings.Rows[n]["miClientid"]));
                                lnScripcode.Add(Convert.ToString(Holdings.Rows[n]["miScripcode"]));
                                lnIsin.Add(Convert.ToString(Holdings.Rows[n]["mqIsin"]));
                                lnQuantity.Add(Convert.ToDouble(Holdings.Rows[n]["mnQty"]));
                                lnBenrecrowid.Add(Convert.ToInt32(Holdings.Rows[n]["miRowid"]));
                                lnBenapprecindicator.Add(Convert.ToString(Holdings.Rows[n]["mqApprecindicator"]));
                            }
                        }
                        else
                        {
                            int lnIndex;
                            // The key here leaves out the row id and the indicator, so later
                            // duplicates keep the first row's quantity.
                            lnIndex = lnRowidconcantedlist.IndexOf(Convert.ToString(Holdings.Rows[n]["miDpid"]) + Convert.ToString(Holdings.Rows[n]["miClientid"]) + Convert.ToString(Holdings.Rows[n]["miScripcode"]) + Convert.ToString(Holdings.Rows[n]["mqIsin"]));
                            if (lnIndex < 0)
                            {
                                lnRowidconcantedlist.Add(Convert.ToString(Holdings.Rows[n]["miDpid"]) + Convert.ToString(Holdings.Rows[n]["miClientid"]) + Convert.ToString(Holdings.Rows[n]["miScripcode"]) + Convert.ToString(Holdings.Rows[n]["mqIsin"]));
                                lnApprecdpid.Add(Convert.ToString(Holdings.Rows[n]["miDpid"]));
                                lnApprecclientid.Add(Convert.ToString(Holdings.Rows[n]["miClientid"]));
                                lnScripcode.Add(Convert.ToString(Holdings.Rows[n]["miScripcode"]));
                                lnIsin.Add(Convert.ToString(Holdings.Rows[n]["mqIsin"]));
                                lnQuantity.Add(Convert.ToDouble(Holdings.Rows[n]["mnQty"]));
                                lnBenrecrowid.Add(0);
                                lnBenapprecindicator.Add(String.Empty);
                            }
                        }

                    }

                    // Insert into pledgeinputlist_tt


                    if (lnApprecdpid.Count != 0)
                    {
                        // The id columns are bound as fixed Char of size 10 and the indicator as
                        // Char of size 2. mnQty and miRowid take their types from OracleDbType
                        // alone.
                        OracleParameter miDpid = new OracleParameter("miDpid", OracleDbType.Char, 10, ParameterDirection.Input);
                        OracleParameter miClientid = new OracleParameter("miClientid", OracleDbType.Char, 10, ParameterDirection.Input);
                        OracleParameter miScripcode = new OracleParameter("miScripcode", OracleDbType.Char, 10, ParameterDirection.Input);
                        OracleParameter mqIsin = new OracleParameter("mqIsin", OracleDbType.Char, 10, ParameterDirection.Input);
                        OracleParameter mnQty = new OracleParameter("mnQty", OracleDbType.Double);
                        OracleParameter miRowid = new OracleParameter("miRowid", OracleDbType.Int32);
                        OracleParameter mqApprecindicator = new OracleParameter("mqApprecindicator", OracleDbType.Char, 2, ParameterDirection.Input);




                        lcSqlcommand = "insert into pledgeinputlist_tt(miDpid,miClientid,miScripcode,mqIsin,mnQty, miRowid,MqApprecindicator) ";
                        lcSqlcommand = lcSqlcommand + "values(:miDpid, :miClientid, :miScripcode, :mqIsin, :mnQty, :miRowid, :mqApprecindicator)";



                        cmd.CommandText = lcSqlcommand;
                        cmd.CommandType = CommandType.Text;
                        // BindByName matches each :name in the SQL to the parameter of the same
                        // name, so the order in which they are added does not matter.
                        cmd.BindByName = true;
                        // With ArrayBindCount set to N, each parameter's Value is an N-element
                        // array, and one ExecuteNonQuery inserts N rows. All seven lists have N
                        // entries because the loop added to them together.
                        cmd.ArrayBindCount = Convert.ToInt32(lnApprecdpid.Count());
                        miDpid.Value = lnApprecdpid.ToArray();
                        miClientid.Value = lnApprecclientid.ToArray();
                        miScripcode.Value = lnScripcode.ToArray();
                        mqIsin.Value = lnIsin.ToArray();
                        mnQty.Value = lnQuantity.ToArray();
                        miRowid.Value = lnBenrecrowid.ToArray();
                        mqApprecindicator.Value = lnBenapprecindicator.ToArray();
                        // Clearing first leaves exactly these seven array-bound parameters on the
                        // command.
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(miDpid);
                        cmd.Parameters.Add(miClientid);
                        cmd.Parameters.Add(miScripcode);
                        cmd.Parameters.Add(mqIsin);
                        cmd.Parameters.Add(mnQty);
                        cmd.Parameters.Add(miRowid);
                        cmd.Parameters.Add(mqApprecindicator);



                        var rowInserted = cmd.ExecuteNonQuery();

                    }

                }

                #endregion "Building Beneficiarylistxml"


                // lcBranchfilter is reassigned before each place it is used. Each join therefore
                // gets its own form of the branch condition: the OR form for b0, and the mtm form
                // for mtm and the final WHERE.
                string lcBranchfilter = string.Empty;
                if (!String.IsNullOrEmpty(tcBranchFilter))
                {
                    lcBranchfilter = "  and x.miBranchcode in (" + Quotedlist(tcBranchFilter) + ") ";
                }



                // These fragments stay empty unless a branch restriction applies below. An empty
                // fragment adds nothing when it is concatenated into the SQL.
                string branchSql = string.Empty;
                string customeridList = string.Empty;
                string firmbranchlist = string.Empty;
                string scripFilter = string.Empty;
                string lcsqlhobranchandBranchmaster = string.Empty;
                // A branch restriction applies only when gcBranchid starts with "0" and is not
                // exactly "0". Substring(0, 1) requires gcBranchid to be non-empty.
                if (loLdcommon.gcBranchid.Substring(0, 1) == Convert.ToString(0))
                {
                    //******** * Filter with BRANCH addon code ***********<>
                    if (loLdcommon.gcBranchid != Convert.ToString(0))
                    {
                        // With gnSubho 1, the four fragments become IN lists over gaSubbranchho.
                        // Otherwise they compare against the single gcBranchcode.
                        if (loLdcommon.gnSubho == 1)
                        {
                            int j;
                            lcsqlhobranchandBranchmaster = "in (";
                            branchSql = " and  (t.miBranchcode in (";
                            customeridList = " and  (    ( mastatements.miBranchcode in (";
                            firmbranchlist = " select bm.miCompanyBranchId from BranchMaster bm where bm.miBranchcode in (";

                            // Each code is added in quotes. A comma follows only when the next
                            // entry is non-blank, and the first blank next entry closes the lists
                            // and breaks. For {"A","B",""}: 'A' then a comma, then 'B'; the next
                            // entry is blank, so the lists close and j stops at 1. For {"A","B"}:
                            // the loop runs out, j ends at 2, and the close after the loop
                            // applies.
                            for (j = 0; j <= loLdcommon.gaSubbranchho.Length - 1; j++)
                            {
                                lcsqlhobranchandBranchmaster += "'" + loLdcommon.gaSubbranchho[j] + "'";
                                branchSql += "'" + loLdcommon.gaSubbranchho[j] + "'";
                                customeridList += "'" + loLdcommon.gaSubbranchho[j] + "'";
                                firmbranchlist += "'" + loLdcommon.gaSubbranchho[j] + "'";

                                if (j + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[j + 1].Trim() != string.Empty)
                                    {
                                        lcsqlhobranchandBranchmaster += ",";
                                        branchSql += ",";
                                        customeridList += ",";
                                        firmbranchlist += ",";
                                    }
                                    else
                                    {
                                        // On this break path customeridList does not close fully.
                                        // Instead it goes on with an OR on
                                        // mastatements.miCompanybranchid.
                                        lcsqlhobranchandBranchmaster += ") ";
                                        branchSql += ")) ";
                                        customeridList += "))  or mastatements.miCompanybranchid in (";
                                        firmbranchlist += ") ";
                                        break;
                                    }
                                }
                            }
                            // j reaches Length only when the loop ran to its end without a break,
                            // so the lists are closed exactly once.
                            if (j == loLdcommon.gaSubbranchho.Length)
                            {
                                lcsqlhobranchandBranchmaster += ") ";
                                branchSql += ")) ";
                                customeridList += "))) ";
                                firmbranchlist += ") ";
                            }

                            //Filter with Family
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                            {
                                int k;
                                scripFilter = scripFilter + " and  (    ( msScripmap.miCompanybranchid in (";

                                // Every branch of this if-chain appends the same quoted code, so
                                // which flag is set does not change the text. The loop stops at
                                // the first blank entry that follows an item.
                                for (k = 0; k <= loLdcommon.gaSubbranchcode.Length - 1; k++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        scripFilter = scripFilter + "'" + loLdcommon.gaSubbranchcode[k] + "',";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        scripFilter = scripFilter + "'" + loLdcommon.gaSubbranchcode[k] + "',";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        scripFilter = scripFilter + "'" + loLdcommon.gaSubbranchcode[k] + "',";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        scripFilter = scripFilter + "'" + loLdcommon.gaSubbranchcode[k] + "',";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        scripFilter = scripFilter + "'" + loLdcommon.gaSubbranchcode[k] + "',";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        scripFilter = scripFilter + "'" + loLdcommon.gaSubbranchcode[k] + "',";
                                    }
                                    else
                                    {
                                        scripFilter = scripFilter + "'" + loLdcommon.gaSubbranchcode[k] + "',";
                                    }

                                    if (k + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[k + 1].Trim() != string.Empty)
                                        {
                                            scripFilter = scripFilter + ",";
                                        }
                                        else
                                        {
                                            scripFilter = scripFilter + ") ";
                                            break;
                                        }
                                    }

                                }

                            }
                        }
                        else
                        {
                            // With a single branch, all four fragments use equality on
                            // gcBranchcode, and scripFilter stays empty.
                            lcsqlhobranchandBranchmaster = "='" + loLdcommon.gcBranchcode + "' ";
                            branchSql = " and  (t.miBranchcode =" + "'" + loLdcommon.gcBranchcode + "'" + ") ";
                            customeridList = " and  (   ( mastatements.miBranchcode ='" + loLdcommon.gcBranchcode + "'" + " ) ";
                            firmbranchlist = " select bm.miCompanyBranchId from BranchMaster bm where bm.miBranchcode ='" + loLdcommon.gcBranchcode + "'" + " ";
                        }



                    }
                }

                lcSqlcommand = string.Empty;
                string lcTbranchfilter = string.Empty;

                // This form has no table alias, because it is used inside the md085 subquery,
                // where miBranchcode belongs to md085.
                if (!String.IsNullOrEmpty(tcBranchFilter))
                {
                    lcTbranchfilter = " and miBranchcode in (" + Quotedlist(tcBranchFilter) + ")";
                }



                // lcfirmfilter restricts the md085 subquery. With gcFirmnumber 5 and the firm
                // number not ignored, it becomes " and (miFirmnumber in (5,0) )". gcFirmnumber is
                // concatenated unquoted, so it must be numeric text.
                string lcfirmfilter = string.Empty;
                if (tnClearbalance == 0)
                {
                    if (tnIgnorefirmnumber == 0)
                    {
                        lcfirmfilter = " and (miFirmnumber in (" + "" + loLdcommon.gcFirmnumber + "," + "0" + ") )  ";
                    }
                    else
                    {
                        lcfirmfilter = " and miFirmnumber in (" + Quotedlist(tcFirmfilter) + ") ";
                    }

                }
                else
                {
                    // When tnClearbalance is nonzero, the same firm condition also gets an
                    // exchange-code limit. Transfer mode clearance 0 allows NSECM only; any other
                    // value allows NSECM, NSEF and NSECD.
                    if (tnIgnorefirmnumber == 0)
                    {
                        lcfirmfilter = " and  (miFirmnumber in (" +"" + loLdcommon.gcFirmnumber  + "," + "0" + ")" + ")  ";
                    }
                    else
                    {
                        lcfirmfilter = " and miFirmnumber in (" + Quotedlist(tcFirmfilter) + ") ";
                    }
                    if (tnTransfermodeclearance == 0)
                    {
                        lcfirmfilter = lcfirmfilter + " and mqExchangecode = 'NSECM'";
                    }
                    else
                    {
                        lcfirmfilter = lcfirmfilter + " and mqExchangecode in ('NSECM','NSEF','NSECD')";
                    }
                }

                string lcFofilter = string.Empty;
                // Rows with product code FO are left out of md085 unless tnIncludefobal is
                // nonzero.
                if (tnIncludefobal == 0)
                {
                    lcFofilter = " AND mqProdcode != 'FO'";
                }
                else
                {
                    lcFofilter = "";
                }

                // The header select takes every MD002 column, plus margin fields from md085,
                // beneficiary fields from b0 under aliased names, and DP name and code. It also
                // adds a constant miDonotsquareoff of 0.
                lcSqlcommand = "SELECT MD002.*, ";
                lcSqlcommand = lcSqlcommand + " md085.miLdmargintimestamp, ";
                lcSqlcommand = lcSqlcommand + " md085.mdldmargindate, ";
                lcSqlcommand = lcSqlcommand + " md085.miLdmarginseqno, ";
                lcSqlcommand = lcSqlcommand + " md085.mnLdsecuritymargin, ";
                lcSqlcommand = lcSqlcommand + " md085.miLdcollddtimeref, ";
                lcSqlcommand = lcSqlcommand + " b0.miPartycode miBenpartycode, " ;
                lcSqlcommand = lcSqlcommand + " b0.miBranchcode miBenbranchcode, ";
                lcSqlcommand = lcSqlcommand + " b0.miFirmnumber miBenfirmnumber, ";
                lcSqlcommand = lcSqlcommand + " b0.miLdgbalancetimestamp miBenLdgbalancetimestamp, ";
                lcSqlcommand = lcSqlcommand + " b0.miLdmargintimestamp miBenLdmargintimestamp, ";
                lcSqlcommand = lcSqlcommand + " b0.miNomineenumber miBenpartycode001, ";
                lcSqlcommand = lcSqlcommand + " mtm.miBrabranchcode, ";
                lcSqlcommand = lcSqlcommand + " dpm.mqDpname, ";
                lcSqlcommand = lcSqlcommand + " dpm.mqDpcode, ";
                lcSqlcommand = lcSqlcommand + " b0.mdBenrepledgestdate, ";
                lcSqlcommand = lcSqlcommand + " 0 miDonotsquareoff ";
                // mqExchangecode is selected only in transfer mode 1, so callers see that column
                // only in that mode.
                if (tnTransfermodeclearance == 1)
                {
                    lcSqlcommand = lcSqlcommand + " , md085.mqExchangecode ";
                }

                // The inner join to pledgeinputlist_tt keeps only MD002 rows whose DP, client,
                // scrip and ISIN match an input row. It also drops rows whose quantity is 0 while
                // mdBhavDate is before mdMaxLogicaldate.
                lcSqlcommand = lcSqlcommand + " FROM MD002 ";
                lcSqlcommand = lcSqlcommand + " inner join " ;
                lcSqlcommand = lcSqlcommand + " (select miDpid,miClientid,miScripcode,mqIsin,mnQty,miRowid,mqApprecindicator from  pledgeinputlist_tt) t ";
                lcSqlcommand = lcSqlcommand + " on MD002.miDpid                   = t.miDpid ";
                lcSqlcommand = lcSqlcommand + " and MD002.miClientid               = t.miClientid"  ;
                lcSqlcommand = lcSqlcommand + " and MD002.miScripcode              = t.miScripcode ";

                lcSqlcommand = lcSqlcommand + " and MD002.mqIsin                   = t.mqIsin ";
                lcSqlcommand = lcSqlcommand + " and  not (md002.mdBhavDate     < md002.mdMaxLogicaldate and md002.mnQty = 0)";

                // md085 is filtered inside the subquery by firm, product, branch, ledger-balance
                // level, financial year and margin date. It is then joined on client to party code
                // and on firm number.
                lcSqlcommand = lcSqlcommand + " left outer join (select * from md085 where 1 = 1 ";
                lcSqlcommand = lcSqlcommand + lcfirmfilter + lcFofilter + lcTbranchfilter + "";
                lcSqlcommand = lcSqlcommand + " and miDisplayledgerbalances >= " + tnDisplayledgerbalances + "";
                lcSqlcommand = lcSqlcommand + " and mdldmargindate is not null ";
                lcSqlcommand = lcSqlcommand + " and miFinancialyear = " + loLdcommon.gnFinancialyear + "";
                // The date is embedded as text in the dd-MMM-yyyy pattern. firmbranchlist, when
                // set, is appended directly after this condition.
                lcSqlcommand = lcSqlcommand + " and mdldmargindate <= '" + tdFinupto.ToString("dd-MMM-yyyy") + "'" + firmbranchlist;
                lcSqlcommand = lcSqlcommand + ") md085 on MD002.miClientid = md085.miPartycode";
                lcSqlcommand = lcSqlcommand + " and md085.miFirmnumber = " + loLdcommon.gcFirmnumber + " ";

                // This replaces the earlier value, so the b0 subquery gets an OR condition on
                // b0.miBranchcode.
                if (!String.IsNullOrEmpty(tcBranchFilter))
                {
                    lcBranchfilter = " or (b0.miBranchcode in (" + Quotedlist(tcBranchFilter) + "))";
                }

                // The repledge and BRA windows run from the payout date through seven days later,
                // with both ends included by the >= and <= tests.
                DateTime ldPayoutfrom = tdPayoutdate;
                DateTime ldPayoutto = tdPayoutdate.AddDays(7);

                // b0 takes MD073 rows with no nominee, for this firm, with a repledge date in the
                // payout window, and filtered by branch. It joins on DP, client and scrip, and
                // exposes its columns under miBen names for the select list.
                lcSqlcommand = lcSqlcommand + " left outer join (select miDpid, miScripcode, miPartycode, miPartycode miBenpartycode, miNomineenumber, miLdgbalancetimestamp, miLdmargintimestamp, miBranchcode, miBranchcode miBenbranchcode, miFirmnumber, miFirmnumber miBenfirmnumber, mdBenrepledgestdate";
                lcSqlcommand = lcSqlcommand + " from MD073 b0 ";
                lcSqlcommand = lcSqlcommand + " where";
                lcSqlcommand = lcSqlcommand + " 1 = 1";
                lcSqlcommand = lcSqlcommand + " and not (miLdgbalancetimestamp >= to_char('1jan 1900', 'ddMONYYYY') and miLdmargintimestamp >= to_char('1jan 1900', 'ddMONYYYY')) ";
                lcSqlcommand = lcSqlcommand + " and (b0.miNomineenumber is null or b0.miNomineenumber = 0)";
                // not (miFirmnumber != x) keeps only rows equal to gcFirmnumber. A null firm
                // number makes the comparison unknown, so those rows are excluded as well.
                lcSqlcommand = lcSqlcommand + " and not (miFirmnumber != " + loLdcommon.gcFirmnumber + " )";
                lcSqlcommand = lcSqlcommand + " and mdBenrepledgestdate >= '" + ldPayoutfrom.ToString("dd-MMM-yyyy") + "'";
                lcSqlcommand = lcSqlcommand + " and mdBenrepledgestdate <= '" + ldPayoutto.ToString("dd-MMM-yyyy") + "'";
                // The sub-HO or single-branch condition is added on miBranchcode only when
                // lcsqlhobranchandBranchmaster was built.
                lcSqlcommand = lcSqlcommand + " and 1 = 1 " + lcBranchfilter + "" + (lcsqlhobranchandBranchmaster == string.Empty ? "" : " and miBranchcode " + lcsqlhobranchandBranchmaster);
                lcSqlcommand = lcSqlcommand + ") b0 on MD002.MiDpid = b0.MiDpid and MD002.MiClientid = b0.miPartycode and MD002.miScripcode = b0.miScripcode ";

                // dns is joined only in this mode, because the WHERE clause refers to it only when
                // tnDonotSquareoff is 1.
                if (tnDonotSquareoff == 1)
                {
                    lcSqlcommand = lcSqlcommand + " left outer join (select miDpid, miClientid, miScripcode from md111) dns ";
                    lcSqlcommand = lcSqlcommand + " on MD002.miDpid = dns.miDpid and MD002.miClientid = dns.miClientid and MD002.miScripcode = dns.miScripcode ";
                }

                // b1 takes every MD073 row for this firm in the payout window, with no nominee or
                // branch filter. It is used only in the WHERE tests on b1.miFirmnumber.
                lcSqlcommand = lcSqlcommand + " left outer join (select miDpid, miPartycode, miScripcode, miFirmnumber from MD073 ";
                lcSqlcommand = lcSqlcommand + " where miFirmnumber = " + loLdcommon.gcFirmnumber + "";
                lcSqlcommand = lcSqlcommand + " and mdBenrepledgestdate >= '" + ldPayoutfrom.ToString("dd-MMM-yyyy") + "'";
                lcSqlcommand = lcSqlcommand + " and mdBenrepledgestdate <= '" + ldPayoutto.ToString("dd-MMM-yyyy") + "'";
                lcSqlcommand = lcSqlcommand + ") b1 on MD002.miDpid = b1.miDpid and MD002.miClientid = b1.miPartycode and MD002.miScripcode = b1.miScripcode ";

                // Replaced again: this form filters on mtm.miBrabranchcode. It is used both inside
                // the mtm subquery and in the final WHERE.
                if (!String.IsNullOrEmpty(tcBranchFilter))
                {
                    lcBranchfilter = " and (mtm.miBrabranchcode in (" + Quotedlist(tcBranchFilter) + "))";
                }

                // mtm pairs MD026 with md002 through the Oracle (+) outer-join marker on the
                // broker DP. It is limited by firm, by mdBradate within the payout window and by
                // the branch fragments, and joined on broker DP and client.
                lcSqlcommand = lcSqlcommand + " left outer join ";
                lcSqlcommand = lcSqlcommand + " (SELECT mtm.*,mtm.mqDpcode";
                lcSqlcommand = lcSqlcommand + " FROM MD026  mtm,md002 mastatements";
                lcSqlcommand = lcSqlcommand + " where mastatements.miDpid = mtm.miBrabrokerdpid (+)";
                lcSqlcommand = lcSqlcommand + " and mtm.miFirmnumber = " + loLdcommon.gcFirmnumber + "";
                lcSqlcommand = lcSqlcommand + " and mtm.mdBradate >= '" + ldPayoutfrom.ToString("dd-MMM-yyyy") + "'";
                lcSqlcommand = lcSqlcommand + " and mtm.mdBradate <= '" + ldPayoutto.ToString("dd-MMM-yyyy") + "'";
                lcSqlcommand = lcSqlcommand + " and 1 = 1 " + lcBranchfilter + "" + customeridList;
                lcSqlcommand = lcSqlcommand + ") mtm";
                lcSqlcommand = lcSqlcommand + " on MD002.miDpid = mtm.miBrabrokerdpid";
                lcSqlcommand = lcSqlcommand + " and MD002.miClientid = mtm.miBrabrokerclientid";
                lcSqlcommand = lcSqlcommand + " left outer join";
                // DP name and code come only from rows whose msisactive is 'Y'. An inactive DP
                // leaves mqDpname and mqDpcode null.
                lcSqlcommand = lcSqlcommand + " (Select dpm.miDpid, dpm.mqDpname, dpm.mqDpcode from md011 dpm where msisactive = 'Y') dpm";
                lcSqlcommand = lcSqlcommand + " on MD002.miDpid = dpm.miDpid";

                lcSqlcommand = lcSqlcommand + " Where 1 = 1";

                // Mode 0 keeps rows with no md085 match or with product CM. In mode 1 the test is
                // true for every row, so there is no product limit.
                if (tnShortageacrossproduct == 0)
                {
                    lcSqlcommand = lcSqlcommand + " and (md085.mqProdcode is null or md085.mqProdcode = 'CM')";
                }
                else
                {
                    lcSqlcommand = lcSqlcommand + " and (md085.mqProdcode is null or md085.mqProdcode is not null)";
                }

                // The zero-quantity exclusion from the join condition is repeated here in WHERE.
                lcSqlcommand = lcSqlcommand + " and not (md002.mnQty       = 0 and mdBhavDate  <  md002.mdMaxLogicaldate )";

                // Mode 0 drops every client listed in md111. In mode 1 the test on dns is true for
                // every row, so the dns join adds columns but removes nothing.
                if (tnDonotSquareoff == 0)
                {
                    lcSqlcommand = lcSqlcommand + " and MD002.miClientid not in (select miClientid from md111)";
                }
                else
                {
                    lcSqlcommand = lcSqlcommand + " and (dns.miClientid is null or dns.miClientid is not null)";
                }

                // In mode 0 a b1 match is kept only with a CM md085 row. In mode 1 a b1 match is
                // kept when any md085 row matched.
                if (tnShortageacrossproduct == 0)
                {
                    lcSqlcommand = lcSqlcommand + " and (b1.miFirmnumber is null or md085.mqProdcode = 'CM')";
                }
                else
                {
                    lcSqlcommand = lcSqlcommand + " and (b1.miFirmnumber is null or md085.mqProdcode is not null)";
                }

                // Each outer-joined table must either have no match or match on gcFirmnumber.
                lcSqlcommand = lcSqlcommand + " and (b0.miBenfirmnumber is null or b0.miBenfirmnumber = " + loLdcommon.gcFirmnumber + ")";
                lcSqlcommand = lcSqlcommand + " and MD002.mdBhavDate <= '" + tdHoldingupto.ToString("dd-MMM-yyyy") + "'";
                lcSqlcommand = lcSqlcommand + " and (md085.miFirmnumber is null or md085.miFirmnumber = " + loLdcommon.gcFirmnumber + ")";
                lcSqlcommand = lcSqlcommand + " and (b1.miFirmnumber is null or b1.miFirmnumber = " + loLdcommon.gcFirmnumber + ")";
                lcSqlcommand = lcSqlcommand + " and (mtm.miFirmnumber is null or mtm.miFirmnumber = " + loLdcommon.gcFirmnumber + ")";
                // These three tests drop rows whose client, DP or scrip appears in md111 under any
                // other firm. The next test then requires the scrip to be in md111 for this firm
                // with a bhav date up to Holding Upto.
                lcSqlcommand = lcSqlcommand + " and MD002.miClientid not in (select miClientid from md111 where miFirmnumber != " + loLdcommon.gcFirmnumber + ")";
                lcSqlcommand = lcSqlcommand + " and MD002.miDpid not in (select miDpid from md111 where miFirmnumber != " + loLdcommon.gcFirmnumber + ")";
                lcSqlcommand = lcSqlcommand + " and MD002.miScripcode not in (select miScripcode from md111 where miFirmnumber != " + loLdcommon.gcFirmnumber + ")";
                lcSqlcommand = lcSqlcommand + " and MD002.miScripcode in (select miScripcode from md111 where miFirmnumber = " + loLdcommon.gcFirmnumber + "";
                lcSqlcommand = lcSqlcommand + " and mdBhavdate <= '" + tdHoldingupto.ToString("dd-MMM-yyyy") + "')";
                // The mtm-form branch filter, the sub-HO fragments and the caller's
                // tcBencolldetails text are appended as they are. Each must begin with its own
                // connector, such as " and ".
                lcSqlcommand = lcSqlcommand + "" + lcBranchfilter + branchSql + scripFilter + tcBencolldetails;
                lcSqlcommand = lcSqlcommand + " order by MD002.miClientid, MD002.miScripcode";

                // Each query replaces loLdcommon.moDataadapter, so it holds the adapter of the
                // last query run.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                int loDatatablemraginclient = loLdcommon.moDataadapter.Fill(dtHeader);

                // The connection is closed before the message is set; the result is null either
                // way.
                if (dtHeader.Rows.Count == 0)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    loLdcommon.gcErrormessage = "1246519 - No Data Fetched";
                    return null;
                }

                // The gross-holding rows use the same input-table join and zero-quantity
                // exclusion, limited to firm gcFirmnumber or 0. The caller's tcGrossdetails and
                // the branch and scrip fragments are added to the WHERE.
                DataTable loMargingrossholdingdetails = new DataTable();
                lcSqlcommand = string.Empty;
                lcSqlcommand = lcSqlcommand + " select MD002.miDpid,MD002.miClientid, MD002.miScripcode,MD002.mqIsin,t.miBranchcode miBenBranchcode ";
                lcSqlcommand = lcSqlcommand + "  from MD002 ";
                lcSqlcommand = lcSqlcommand + " inner join  ";
                lcSqlcommand = lcSqlcommand + " (select miDpid,miClientid,miScripcode,mqIsin,mnQty,miRowid,mqApprecindicator from  pledgeinputlist_tt) t  ";
                lcSqlcommand = lcSqlcommand + " on MD002.miDpid                   = t.miDpid ";
                lcSqlcommand = lcSqlcommand + " and MD002.miClientid               = t.miClientid  ";
                lcSqlcommand = lcSqlcommand + " and MD002.miScripcode              = t.miScripcode ";

                lcSqlcommand = lcSqlcommand + " and MD002.mqIsin                   = t.mqIsin ";
                lcSqlcommand = lcSqlcommand + " and  not (md002.mdBhavDate     < md002.mdMaxLogicaldate and md002.mnQty = 0) ";
                lcSqlcommand = lcSqlcommand + " and MD002.miFirmnumber in (" + loLdcommon.gcFirmnumber + ", 0)";
                lcSqlcommand = lcSqlcommand + " where 1=1" + tcGrossdetails + branchSql + scripFilter;

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                int loMargingrossholding = loLdcommon.moDataadapter.Fill(loMargingrossholdingdetails);


                // Working from the last row back, each header row is looked up in the
                // gross-holding rows by DP, client, scrip and ISIN, with single quotes doubled for
                // the Select filter. Rows with no match are deleted. For a match with
                // miBenBranchcode 12, both miBenBranchcode and miBenpartycode001 become 12; with
                // 0, only miBenBranchcode is set.
                if (tnProcessrequest == 1)
                {
                    for (int i = dtHeader.Rows.Count - 1; i >= 0; i += -1)
                    {
                        var loRowcheck = loMargingrossholdingdetails.Select("miDpid = '" + Convert.ToString(dtHeader.Rows[i]["miDpid"]).Replace("'", "''") + "' and miClientid = '" + Convert.ToString(dtHeader.Rows[i]["miClientid"]).Replace("'", "''") + "' and miScripcode = '" + Convert.ToString(dtHeader.Rows[i]["miScripcode"]).Replace("'", "''") + "' and mqIsin = '" + Convert.ToString(dtHeader.Rows[i]["mqIsin"]).Replace("'", "''") + "' ");
                        if (loRowcheck.Length == 0)
                        {
                            dtHeader.Rows[i].Delete();
                        }
                        else
                        {
                            dtHeader.Rows[i]["miBenBranchcode"] = loRowcheck[0]["miBenBranchcode"];
                            if (Convert.ToDouble(loRowcheck[0]["miBenBranchcode"]) > 0)
                            {
                                dtHeader.Rows[i]["miBenpartycode001"] = loRowcheck[0]["miBenBranchcode"];
                            }
                        }
                    }
                    // AcceptChanges removes the rows marked deleted, so the count reported below
                    // covers only the rows that were kept.
                    dtHeader.AcceptChanges();

                }

                // The success message carries the row count: 42 kept rows give "23245 - 42".
                loLdcommon.gcErrormessage = "23245 - " + Convert.ToString(dtHeader.Rows.Count);

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // Callers find the header rows at index 0 and the gross-holding rows at index 1.
                loDs.Tables.Add(dtHeader);
                loDs.Tables.Add(loMargingrossholdingdetails);

                return loDs;

            }
            catch (Exception loEx)
            {

                // lnStartpoint takes the first line number that follows "BENTOCLIENT.CS:line" in
                // the stack trace. It stays 0 when there is no such frame or when the match starts
                // at index 0.
                int lnStartpoint = 0;
                if (Regex.IsMatch(loEx.StackTrace, @"BENTOCLIENT\.CS:line (\d+)"))
                {
                    if (Regex.Match(loEx.StackTrace, @"BENTOCLIENT\.CS:line (\d+)").Index > 0)
                    {
                        lnStartpoint = Convert.ToInt32(Regex.Match(loEx.StackTrace, @"BENTOCLIENT\.CS:line (\d+)").Groups[1].Value);
                    }
                }
                loLdcommon.gcErrormessage = "23276 - " + loEx.Message + Environment.NewLine + "23323 - " + MethodBase.GetCurrentMethod().Name + "218294 - " + lnStartpoint;
                // The log gets the method name, the stack trace, the composed message, the firm,
                // the user and the last SQL text built before the failure.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, loEx.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSqlcommand);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }

        /// <summary>
        /// Splits on commas, trims spaces and then surrounding single quotes from each item,
        /// doubles any quotes still inside, and wraps each item in quotes. "A, 'B',C" becomes
        /// "'A','B','C'", and an empty string becomes "''".
        /// </summary>
        private static string Quotedlist(string tcList)
        {
            return string.Join(",", tcList.Split(',').Select(lcItem => "'" + lcItem.Trim().Trim('\'').Replace("'", "''") + "'"));
        }
    }
}
