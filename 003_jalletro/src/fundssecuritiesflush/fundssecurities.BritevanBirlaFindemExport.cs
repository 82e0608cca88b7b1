/*
 * Builds a daily export for one firm. It reads fund-security settings and holdings from two XML
 * files and refreshes Oracle work tables with one long generated SQL script. It then writes one
 * CSV per member plus a DAILY and a DAILY_FIN CSV, and returns the tables it used in a DataSet.
 * The settings table, keyed on COL_VARCHAR_30, links each holding's AccountId to a settings row,
 * and the SQL result, keyed on COL_VARCHAR_30 and COL_VARCHAR_255, takes per-holding adjustments.
 * Member writers are opened before the holding passes and closed after them. Failure returns null,
 * and success hands the two summary files to CopyFiletoServer before returning.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;

namespace fundssecuritiesflush
{
    public partial class fundssecurities
    {
        /// <summary>
        /// Runs the whole export and returns a DataSet, or null on any failure, with gcErrormessage
        /// carrying the outcome. tcFilepath is the working folder. tcXmlFile and
        /// tcBenholdingxmlfile are file names appended to that folder. Most integer flags are
        /// tested only against 0 or 1. For tnPledgeignore and tnExcludeFutureoffmarket, the SQL
        /// DECODE treats any non-zero value like 1. The dates are formatted as yyyyMMdd and
        /// compared inside the SQL text.
        /// </summary>
        public DataSet BritevanBirlafindemexport(DateTime tdStartdate, Ldcommon.ldclasslibrary loLdcommon, string tcFilepath, string tcXmlFile, string tcBenholdingxmlfile, string tcExchangecode, string tcFinfilename, DateTime tdVoucherdate, DateTime tdTodaydate, DateTime tdPoadate, DateTime tdMarketdate, string tcDatacriteria, int tnClearstocks, int tnCollateraladd, int tnApplyhaircut, Ldcommon.ldclasslibrary loAldeRia, int tnConsideralldone, int tnScripvarmargin, int tnBatchnumber, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate, int tnExcludeFutureoffmarket, int tnIgnorecusastocks)
        {

            string lcSqlstring = string.Empty;
            // One command object is reused for the array-bound delete and its commit further down.
            // Every other statement here goes through loLdcommon.moDataadapter instead.
            OracleCommand lcCmd = loLdcommon.gcConn.CreateCommand();

            DataTable ltblTemp;
            string lcFindetailstable;
            DataTable ltblFindetails;
            string lcFile;
            bool lnRtncode;
            DataTable ltblFinsettings;
            List<string> laScrip;
            int I, lnScripno;
            DataTable ltblBenmaster;
            DataColumn lcColonnew;
            string lcFilename;
            int lnToday;
            OracleParameter lcScriparray;
            DataTable ltblSettings;
            DataTable ltblPrevholdtable;
            StreamWriter loDatastream;
            string lcOutfilename;
            StreamWriter loDatastreamone;
            string lcIsinno;
            double lnHaircutamt, lnAltohair;
            DataRow lrowFindetails;
            int lnJ, lnK;
            double lnQty;
            DataRow lrowBenhold, lrowPrevholdtable, lrowPrevhold;
            int lnT, lnI, lnL;
            string lcNewfilename;
            string lcFinfilename;
            string lcFirmnumber;
            string lcDatacriteria;
            DataSet ds;

            try
            {
                // Nothing below can run without an open connection, so the method stops here with
                // a message before any file is touched.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Database connection failed";
                    return null;
                }
                // The check applies only on a 64-bit OS. There, a 32-bit process is refused. On a
                // 32-bit OS the method continues.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "Please run this utility in 64 Bit mode";
                        // Both branches return null. The connection message replaces the 64-bit
                        // message only if the connection has dropped since the check above.
                        if (loLdcommon.gcConn.State != ConnectionState.Open)
                        {
                            loLdcommon.gcErrormessage = "Database connection failed";
                            return null;
                        }
                        else
                        {
                            return null;
                        }
                    }
                }

                // Single quotes are doubled because the firm number and data criteria are pasted
                // into SQL string literals by concatenation throughout. For example, O'X becomes
                // O''X inside '...'.
                lcFirmnumber = (loLdcommon.gcFirmnumber ?? string.Empty).Replace("'", "''");
                lcDatacriteria = (tcDatacriteria ?? string.Empty).Replace("'", "''");

                ltblTemp = new DataTable();

                // Picks the WEB_CUST_DETAILS rows whose COL_NUMBER_4 matches COL_NUMBER_2 of the
                // DAILY_TXNS interface parameter, leaving out 0. The result is returned unchanged
                // as the Settdetails table.
                lcSqlstring = "SELECT WCD.COL_VARCHAR_40 AS CMBPID FROM INTERFACE_PARAMETER IPM,WEB_CUST_DETAILS WCD WHERE IPM.COL_VARCHAR_255='DAILY_TXNS' AND WCD.COL_NUMBER_4=IPM.COL_NUMBER_2 AND WCD.COL_NUMBER_4<>0";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(ltblTemp);


                lcFindetailstable = string.Empty;
                ltblFindetails = new DataTable();

                lcSqlstring = string.Empty;

                // Findetails is a concatenated tag: finyrstart, finyrend, '1', one periodicity
                // letter (M for anything unlisted), the first three characters of gds_finfilename,
                // then '-DEM1'. For example, A1, B2, 'Half Yearly' and FINDATA give
                // A1B21HFIN-DEM1.
                lcSqlstring += " select ";
                lcSqlstring += "gds_finyrstart ";
                lcSqlstring += "||gds_finyrend ";
                lcSqlstring += "||'1' ";
                lcSqlstring += "||case when gds_periodicity='Monthly'  then 'M'  ";
                lcSqlstring += " when  gds_periodicity='Quarterly' then 'Q'  ";
                lcSqlstring += " when  gds_periodicity='Half Yearly' then 'H'  ";
                lcSqlstring += " when  gds_periodicity='Yearly' then 'Y' ";
                lcSqlstring += " Else 'M' End ";
                lcSqlstring += "||substr(gds_finfilename,1,3) ";
                lcSqlstring += "||'-DEM1' Findetails,gds_finfilename,EMAIL_ID,CASE WHEN GDS_CMBP_ID ='CDSL' THEN CONCAT(GDS_CMBP_ID,GDS_INH_BP_ID)  ELSE GDS_INH_BP_ID END CMBPID  FROM gl_demater_settings ";
                // Only rows flagged gds_defaultformat=1 for this firm are read, and only the first
                // row is looked at below.
                lcSqlstring = lcSqlstring + " where gds_defaultformat=1 and gds_firmnumber = '" + lcFirmnumber + "'";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(ltblFindetails);

                // If the settings query returns no rows, Rows[0] throws and the catch block
                // returns null. Otherwise the cleanup script is built only when the first row's
                // tag is not empty.
                if (!string.IsNullOrEmpty(Convert.ToString(ltblFindetails.Rows[0]["Findetails"])))
                {
                    // This text is not executed here. It is spliced into the main script after the
                    // holdings insert. Each UPDATE joins a map table to itself on refdesc and
                    // copies every column of row b into row a wherever their findetails differ.
                    lcFindetailstable += "UPDATE ";
                    lcFindetailstable += " ( ";
                    lcFindetailstable += " select  a.findetails as a_findetails, ";
                    lcFindetailstable += " a.fcm_fincountername as a_fcm_fincountername, ";
                    lcFindetailstable += " a.fcm_match as a_fcm_match, ";
                    lcFindetailstable += " a.fcm_provider as a_fcm_provider, ";
                    lcFindetailstable += " a.fcm_bouncecode as a_fcm_bouncecode, ";
                    lcFindetailstable += " a.fcm_systemgenerated as a_fcm_systemgenerated, ";
                    lcFindetailstable += " a.fcm_firmnumber as a_fcm_firmnumber , ";
                    lcFindetailstable += " b.findetails as b_findetails, ";
                    lcFindetailstable += " b.fcm_fincountername as b_fcm_fincountername, ";
                    lcFindetailstable += " b.fcm_match as b_fcm_match, ";
                    lcFindetailstable += " b.fcm_provider as b_fcm_provider, ";
                    lcFindetailstable += " b.fcm_bouncecode as b_fcm_bouncecode, ";
                    lcFindetailstable += " b.fcm_systemgenerated as b_fcm_systemgenerated, ";
                    lcFindetailstable += " b.fcm_firmnumber as b_fcm_firmnumber ";
                    lcFindetailstable += " from findetails_cdsl_map a, ";
                    lcFindetailstable += " findetails_cdsl_map b ";
                    lcFindetailstable += " where a.findetails <> b.findetails and a.refdesc = b.refdesc ) ";
                    lcFindetailstable += "set a_findetails = b_findetails, ";
                    lcFindetailstable += "    a_fcm_fincountername = b_fcm_fincountername, ";
                    lcFindetailstable += "    a_fcm_match = b_fcm_match, ";
                    lcFindetailstable += "    a_fcm_provider = b_fcm_provider, ";
                    lcFindetailstable += "    a_fcm_bouncecode = b_fcm_bouncecode, ";
                    lcFindetailstable += "    a_fcm_systemgenerated = b_fcm_systemgenerated, ";
                    lcFindetailstable += "    a_fcm_firmnumber = b_fcm_firmnumber ; ";
                    // The commit statements inside the text make each map update durable before
                    // the deletes that follow in the same script.
                    lcFindetailstable += "commit; ";
                    lcFindetailstable += "UPDATE ";
                    lcFindetailstable += " ( ";
                    lcFindetailstable += " select  a.findetails as a_findetails, ";
                    lcFindetailstable += " a.fcm_fincountername as a_fcm_fincountername, ";
                    lcFindetailstable += " a.fcm_match as a_fcm_match, ";
                    lcFindetailstable += " a.fcm_provider as a_fcm_provider, ";
                    lcFindetailstable += " a.fcm_bouncecode as a_fcm_bouncecode, ";
                    lcFindetailstable += " a.fcm_systemgenerated as a_fcm_systemgenerated, ";
                    lcFindetailstable += " a.fcm_firmnumber as a_fcm_firmnumber , ";
                    lcFindetailstable += " b.findetails as b_findetails, ";
                    lcFindetailstable += " b.fcm_fincountername as b_fcm_fincountername, ";
                    lcFindetailstable += " b.fcm_match as b_fcm_match, ";
                    lcFindetailstable += " b.fcm_provider as b_fcm_provider, ";
                    lcFindetailstable += " b.fcm_bouncecode as b_fcm_bouncecode, ";
                    lcFindetailstable += " b.fcm_systemgenerated as b_fcm_systemgenerated, ";
                    lcFindetailstable += " b.fcm_firmnumber as b_fcm_firmnumber ";
                    lcFindetailstable += " from findetails_map a, ";
                    lcFindetailstable += " findetails_map b ";
                    lcFindetailstable += " where a.findetails <> b.findetails and a.refdesc = b.refdesc ) ";
                    lcFindetailstable += "set a_findetails = b_findetails, ";
                    lcFindetailstable += "    a_fcm_fincountername = b_fcm_fincountername, ";
                    lcFindetailstable += "    a_fcm_match = b_fcm_match, ";
                    lcFindetailstable += "    a_fcm_provider = b_fcm_provider, ";
                    lcFindetailstable += "    a_fcm_bouncecode = b_fcm_bouncecode, ";
                    lcFindetailstable += "    a_fcm_systemgenerated = b_fcm_systemgenerated, ";
                    lcFindetailstable += "    a_fcm_firmnumber = b_fcm_firmnumber ; ";
                    lcFindetailstable += "commit; ";

                    // Each delete sits in its own BEGIN/EXCEPTION block. The handler turns a
                    // no_data_found error into a no-op, so the rest of the script still runs.
                    lcFindetailstable += "  begin ";
                    lcFindetailstable += "    delete from gt_demat_trf_dtls where EXTRACTGRPID IN  ('BENHOLDING','BENPLEDGE') ";

                    // With the flag set to 1, only rows with GETID5='2' are cleared. Otherwise
                    // every BENHOLDING and BENPLEDGE row goes.
                    if (tnIgnoreSebimtfproduct == 1)
                    {
                        lcFindetailstable += " AND GETID5='2' ";
                    }

                    lcFindetailstable += " ;  ";
                    lcFindetailstable += "    exception when no_data_found then null;   ";
                    lcFindetailstable += "    end;  ";
                    lcFindetailstable += "    begin ";
                    // demattxns rows are cleared only for this firm and for CREATED_ON equal to
                    // tdTodaydate, so rows from other days stay in place.
                    lcFindetailstable = lcFindetailstable + "    delete from demattxns where firmnumber= '" + lcFirmnumber + "'";
                    lcFindetailstable += " and EXTRACTGRPID IN  ('BENHOLDING','BENPLEDGE') ";
                    lcFindetailstable = lcFindetailstable + " AND CREATED_ON=TO_DATE('" + tdTodaydate.ToString("yyyyMMdd") + "','yyyymmdd') ";

                    if (tnIgnoreSebimtfproduct == 1)
                    {
                        lcFindetailstable += " AND GETID5='2' ";
                    }

                    lcFindetailstable += " ;       ";
                    lcFindetailstable += " exception when no_data_found then null;   ";
                    lcFindetailstable += "  end; ";
                }




                lcFile = string.Empty;

                // Createdirectory receives the untrimmed path. Its false result ends the export
                // with the connection closed.
                lnRtncode = loLdcommon.Createdirectory(tcFilepath);
                if (lnRtncode == false)
                {
                    loLdcommon.gcErrormessage = "Unable to create a folder in Client Machine";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
                else
                {
                    // A blank path falls back to the system temp folder. Because later names are
                    // appended with no separator, a non-blank tcFilepath is expected to end with
                    // one. Path.GetTempPath already does.
                    if (tcFilepath.Trim() == "")
                    {
                        lcFile = Path.GetTempPath();
                    }
                    else
                    {
                        lcFile = tcFilepath.Trim();
                    }
                }




                ltblFinsettings = new DataTable();
                // DefaultView.ToTable yields a new table sorted by COL_VARCHAR_30. dtTemp is the
                // same object, so rows found through its key below are the very rows later written
                // to DAILY_FIN. A duplicate or empty COL_VARCHAR_30 makes the PrimaryKey
                // assignment throw.
                ltblFinsettings.ReadXml(lcFile + tcXmlFile);
                ltblFinsettings.DefaultView.Sort = "COL_VARCHAR_30";
                ltblFinsettings = ltblFinsettings.DefaultView.ToTable();
                DataTable dtTemp = ltblFinsettings;
                dtTemp.PrimaryKey = new DataColumn[] { ltblFinsettings.Columns["COL_VARCHAR_30"] };
                laScrip = new List<string>();
                for (I = 0; I <= ltblFinsettings.Rows.Count - 1; I++)
                {
                    // && binds tighter than ||, so the test reads (num16≠0 or num1≠0) and flag=0,
                    // or else flag=1. With flag 0, a row with COL_NUMBER_16=0 and COL_NUMBER_1=3
                    // is kept, and one with both at 0 is skipped. With flag 1, every row is kept.
                    if ((Convert.ToDouble(ltblFinsettings.Rows[I]["COL_NUMBER_16"]) != 0 || Convert.ToDouble(ltblFinsettings.Rows[I]["COL_NUMBER_1"]) != 0) && tnConsideralldone == 0 || tnConsideralldone == 1)
                    {
                        // IndexOf keeps laScrip free of repeats. The list later drives the
                        // array-bound delete of earlier rows for these scrips.
                        lnScripno = laScrip.IndexOf(Convert.ToString(ltblFinsettings.Rows[I]["COL_VARCHAR_30"]));
                        if (lnScripno < 0)
                        {
                            laScrip.Add(Convert.ToString(ltblFinsettings.Rows[I]["COL_VARCHAR_30"]));
                        }
                    }
                }




                ltblBenmaster = new DataTable();

                ltblBenmaster = loAldeRia.getBenmaster(2, 1, string.Empty, string.Empty, string.Empty, string.Empty, loLdcommon);
                // getBenmaster reports success through a code starting with "OK". Any other prefix
                // aborts the export. A message shorter than two characters makes Substring throw.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }

                // Each member row stores its own open StreamWriter in this column, so the holding
                // pass can write to the right file by finding the row. The writers stay open until
                // the loop after the DAILY file is closed.
                lcColonnew = new DataColumn("MemberId", typeof(StreamWriter));
                ltblBenmaster.Columns.Add(lcColonnew);


                lcFilename = string.Empty;
                // tblBenhold is an instance field rather than a local, so the table stays on the
                // object after the call and is also returned as Balancems. Sorting by AccountId
                // lets both holding passes treat consecutive rows with the same AccountId as one
                // group.
                tblBenhold = new DataTable();
                tblBenhold.ReadXml(lcFile + tcBenholdingxmlfile);
                tblBenhold.DefaultView.Sort = "AccountId";
                tblBenhold = tblBenhold.DefaultView.ToTable();
                // lnToday is only a row index. Each member gets one CSV whose name joins PAN,
                // DPAccountNo and the current time to the second.
                for (lnToday = 0; lnToday <= ltblBenmaster.Rows.Count - 1; lnToday++)
                {
                    lcFilename = lcFile + @"\M" + Convert.ToString(ltblBenmaster.Rows[lnToday]["PAN"]).Trim() + "_" + Convert.ToString(ltblBenmaster.Rows[lnToday]["DPAccountNo"]).Trim() + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv";
                    // Failures while deleting an old file are ignored. The StreamWriter
                    // constructor below creates the file or overwrites an existing one.
                    try
                    {
                        if (File.Exists(lcFilename))
                        {
                            File.Delete(lcFilename);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    ltblBenmaster.Rows[lnToday]["MemberId"] = new StreamWriter(lcFilename);
                    // fullFilepath is assigned, not added, so the table returned by getBenmaster
                    // must already have that column, or the indexer throws.
                    ltblBenmaster.Rows[lnToday]["fullFilepath"] = lcFilename;
                }



                // With array binding, ArrayBindCount runs the single DELETE once per element of
                // laScrip. For example, two scrips remove created_by=1 rows for each of them in
                // one round trip. An empty list skips the delete entirely.
                if (laScrip.Count > 0)
                {
                    lcScriparray = new Oracle.ManagedDataAccess.Client.OracleParameter("ScriptText", OracleDbType.Char, 10, ParameterDirection.Input);
                    lcSqlstring = "delete from  gt_fl_findetails where created_by=1 and  col_varchar_30=(:ScriptText)";
                    lcCmd.CommandText = lcSqlstring;
                    lcCmd.CommandType = CommandType.Text;
                    lcCmd.BindByName = true;
                    lcCmd.ArrayBindCount = Convert.ToInt32(laScrip.Count());
                    lcScriparray.Value = laScrip.ToArray();
                    lcCmd.Parameters.Clear();
                    lcCmd.Parameters.Add(lcScriparray);
                    int lnScrctcnt = lcCmd.ExecuteNonQuery();
                    // The commit reuses the same command. Parameters are cleared and
                    // ArrayBindCount is reset to 0 so the commit runs once with no binds.
                    lcCmd.CommandText = "commit";
                    lcCmd.Parameters.Clear();
                    lcCmd.ArrayBindCount = 0;
                    lcCmd.CommandType = CommandType.Text;
                    int lnCommitcnt = lcCmd.ExecuteNonQuery();
                }


                ltblSettings = new DataTable();
                ltblPrevholdtable = new DataTable();
                lcSqlstring = string.Empty;
                lcSqlstring += "INSERT INTO gt_fl_findetails ";
                lcSqlstring += "   ( COL_VARCHAR_255,COL_VARCHAR_40,COL_VARCHAR_30,COL_VARCHAR_5,COL_VARCHAR_2,COL_NUMBER_8,COL_NUMBER_9,COL_NUMBER_10,COL_NUMBER_12, ";
                lcSqlstring += "COL_NUMBER_13,COL_NUMBER_14,COL_NUMBER_17,COL_NUMBER_16,COL_NUMBER_1,COL_NUMBER_15,created_by,firmnumber) ";
                // The first insert copies this firm's portfolio rows whose COL_VARCHAR_30 starts
                // with F- into the work table, tagged 'MCX-SX' and created_by=1.
                lcSqlstring += "   ( SELECT  'MCX-SX',COL_VARCHAR_40,CCP.COL_VARCHAR_30,COL_VARCHAR_5,COL_VARCHAR_2,COL_NUMBER_8,COL_NUMBER_9,COL_NUMBER_10,COL_NUMBER_12,COL_NUMBER_13,COL_NUMBER_14,COL_NUMBER_17,COL_NUMBER_16,COL_NUMBER_1,COL_NUMBER_15, ";
                lcSqlstring += "  1 as created_by,CCP.ROWOWNERFIRMNUMBER as firmnumber  FROM col_cust_portfolio CCP ";
                lcSqlstring += "WHERE CCP.COL_VARCHAR_30 LIKE 'F-%' ";
                lcSqlstring = lcSqlstring + "AND CCP.ROWOWNERFIRMNUMBER = '" + lcFirmnumber + "'";
                // DECODE picks which quantity must be positive. With tnPledgeignore 0 the test is
                // COL_NUMBER_1+COL_NUMBER_9>0. Otherwise it is
                // COL_NUMBER_1+COL_NUMBER_16+COL_NUMBER_17>0. For example, 0+0+0+4 passes with a
                // non-zero flag.
                lcSqlstring = lcSqlstring + " AND CCP.COL_NUMBER_1 + DECODE(" + tnPledgeignore + "";
                lcSqlstring += ",0,CCP.COL_NUMBER_9,CCP.COL_NUMBER_16 + CCP.COL_NUMBER_17) > 0 ";
                // Scrips with a qualifying row dated on or after tdPledgedate are excluded. Only
                // scrips that also have a row dated on or after tdTodaydate are kept.
                lcSqlstring += " and CCP.COL_VARCHAR_30 not in (SELECT COL_VARCHAR_30 FROM col_cust_portfolio WHERE COL_VARCHAR_30 LIKE 'F-%' ";
                lcSqlstring = lcSqlstring + "  AND ROWOWNERFIRMNUMBER = '" + lcFirmnumber + "'";
                lcSqlstring = lcSqlstring + "  AND COL_DATE_4 >= to_date('" + tdPledgedate.ToString("yyyyMMdd") + "','yyyymmdd') ";
                lcSqlstring = lcSqlstring + "  AND COL_NUMBER_1 + DECODE(" + tnPledgeignore + "";
                lcSqlstring += ",0,COL_NUMBER_9,COL_NUMBER_16 + COL_NUMBER_17) > 0 ) ";
                lcSqlstring += " and CCP.COL_VARCHAR_30 in (SELECT COL_VARCHAR_30 FROM col_cust_portfolio WHERE COL_VARCHAR_30 LIKE 'F-%' ";
                lcSqlstring = lcSqlstring + "  AND ROWOWNERFIRMNUMBER = '" + lcFirmnumber + "'";
                lcSqlstring = lcSqlstring + "  AND COL_DATE_4 >= to_date('" + tdTodaydate.ToString("yyyyMMdd") + "','yyyymmdd') ";
                // With tnExcludeFutureoffmarket 0, COL_DATE_4 = COL_DATE_4 matches any non-null
                // date. Otherwise the scrip's date must equal the firm's earliest COL_DATE_4 among
                // F- rows.
                lcSqlstring = lcSqlstring + "  AND COL_DATE_4 = DECODE(" + tnExcludeFutureoffmarket + "";
                lcSqlstring += ",0,COL_DATE_4,(SELECT min(COL_DATE_4) FROM col_cust_portfolio WHERE COL_VARCHAR_30 LIKE 'F-%' AND ROWOWNERFIRMNUMBER = CCP.ROWOWNERFIRMNUMBER)) ) ";
                // With tnScripvarmargin 0, COL_NUMBER_15 of zero is accepted. Otherwise it must be
                // strictly positive. The same flag decides the varmargin column of the final
                // SELECT.
                if (tnScripvarmargin == 0)
                {
                    lcSqlstring += " and CCP.COL_NUMBER_15 >= 0 ";
                }
                else
                {
                    lcSqlstring += " and CCP.COL_NUMBER_15 > 0 ";
                }
                lcSqlstring += " ); ";
                // With tnClearstocks 0, only rows with no COL_NUMBER_1 have 16 and 17 zeroed. With
                // any other value, all three quantities are zeroed on every created_by=1 row.
                if (tnClearstocks == 0)
                {
                    lcSqlstring += "UPDATE gt_fl_findetails ";
                    lcSqlstring += " SET COL_NUMBER_16 = 0, COL_NUMBER_17 = 0 ";
                    lcSqlstring += " WHERE created_by = 1 AND COL_NUMBER_1 = 0 ; ";
                }
                else
                {
                    lcSqlstring += "UPDATE gt_fl_findetails ";
                    lcSqlstring += " SET COL_NUMBER_1 = 0, COL_NUMBER_16 = 0, COL_NUMBER_17 = 0 ";
                    lcSqlstring += " WHERE created_by = 1 ; ";
                }
                lcSqlstring += "INSERT ";
                lcSqlstring += " INTO gt_benholding_holddetails ";
                lcSqlstring += " ( ";
                lcSqlstring += "   col_varchar_255,col_varchar_2,col_varchar_30, ";
                lcSqlstring += " col_varchar_40,col_varchar_5,col_number_1,col_number_16,col_number_17,col_number_13,col_number_14,col_number_18,col_number_19,col_number_20, ";
                lcSqlstring += " col_varchar_15,col_timestamp_7,col_number_8,col_timestamp_9 ,firmnumber";
                lcSqlstring += " ) ";
                lcSqlstring += "SELECT DISTINCT ";
                // REGEXP_REPLACE turns every '9' in the key into '0' before insertion. The CASE
                // maps the four values '-1' to '-4' to fixed three-letter codes and any other
                // value to an empty string.
                lcSqlstring += " REGEXP_REPLACE(D.col_varchar_255 , '9' , '0') AS UCC , ";
                lcSqlstring += " case when  a.col_varchar_30='-1' then 'BFY' when a.col_varchar_30='-2' then'BOW' when a.col_varchar_30='-3' then'BOL' when a.col_varchar_30='-4' then'BPL' else '' end  ";
                lcSqlstring += "  COL_VARCHAR_30,COL_VARCHAR_40 AS ISIN,a.COL_VARCHAR_5 ,  ";
                // Quantities are summed per key, ISIN and code. Note the renaming: source column 8
                // lands in column 14, 9 in 18, 10 in 19 and 12 in 20.
                lcSqlstring += "  SUM(a.col_number_1) col_number_1, SUM(a.col_number_16) col_number_16, SUM(a.col_number_17) col_number_17, SUM(a.col_number_13) col_number_13, ";
                lcSqlstring += "  SUM(a.col_number_8) col_number_14, SUM(a.col_number_9) col_number_18, SUM(a.col_number_10) col_number_19, SUM(a.col_number_12) col_number_20, ";
                lcSqlstring += "  'N' col_varchar_15, max(col_date_11) col_timestamp_7, null col_number_8, max(col_date_12) col_timestamp_9, ";
                lcSqlstring += "  a.rowownerfirmnumber as firmnumber";
                lcSqlstring += " FROM col_cust_portfolio_beta a,";
                lcSqlstring += "  (SELECT * ";
                lcSqlstring += "   FROM cms_cust_com_pos ";
                lcSqlstring += "   WHERE col_varchar_120   = 'F' ";
                lcSqlstring += "   AND col_varchar_255 IS NOT NULL ) D ";
                lcSqlstring += " WHERE a.COL_VARCHAR_255 = D.COL_VARCHAR_255 and a.REJECTED_FLAG<>'M' ";
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSqlstring += " AND a.COL_VARCHAR_255 IN (SELECT col_varchar_255 FROM demattxns ";
                    lcSqlstring += " WHERE EXTRACTGRPID IN  ('BENHOLDING','BENPLEDGE') ";
                    lcSqlstring += " AND GETID5='2') ";
                }
                lcSqlstring += " AND a.COL_NUMBER_1 <> 0 ";
                lcSqlstring += " AND D.rowownerfirmnumber = a.rowownerfirmnumber ";
                lcSqlstring = lcSqlstring + " and a.rowownerfirmnumber= '" + lcFirmnumber + "'";
                lcSqlstring += " GROUP BY D.COL_VARCHAR_255, ";
                lcSqlstring += "   col_varchar_2, ";
                lcSqlstring += "   a.COL_VARCHAR_30, ";
                lcSqlstring += "   a.COL_VARCHAR_40, ";
                lcSqlstring += "   a.COL_VARCHAR_5, a.rowownerfirmnumber ";
                // A group is inserted only if its latest COL_DATE_1 is not after tdTodaydate.
                lcSqlstring += " HAVING max(a.COL_DATE_1) ";
                lcSqlstring = lcSqlstring + " <= TO_DATE('" + tdTodaydate.ToString("yyyyMMdd") + "','yyyymmdd') ";
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSqlstring += " AND GETID5='2' ";
                }
                lcSqlstring += " ;       ";
                lcSqlstring += " commit; ";
                lcSqlstring += " ";
                // The optional cleanup text from above runs here, after the holdings insert and
                // before the map-based insert. An empty string leaves the script unchanged.
                lcSqlstring = lcSqlstring + lcFindetailstable + "";
                lcSqlstring += " commit; ";
                // The second insert adds F- scrips from findetails_map that are not already
                // present as created_by=1 rows. This keeps scrips already taken from the portfolio
                // from being doubled.
                lcSqlstring += "INSERT INTO gt_fl_findetails ";
                lcSqlstring += "   ( COL_VARCHAR_255,COL_VARCHAR_40,COL_VARCHAR_30,COL_VARCHAR_5,COL_VARCHAR_2,COL_NUMBER_8,COL_NUMBER_9,COL_NUMBER_10,COL_NUMBER_12, ";
                lcSqlstring += "COL_NUMBER_13,COL_NUMBER_14,COL_NUMBER_17,COL_NUMBER_16,COL_NUMBER_1,COL_NUMBER_15,created_by,firmnumber) ";
                lcSqlstring += " SELECT fm.col_varchar_255,col_varchar_40,fm.col_varchar_30,col_varchar_5,col_varchar_2, ";
                lcSqlstring += "             col_number_8, ";
                lcSqlstring += "             col_number_9, ";
                lcSqlstring += "             col_number_10, ";
                lcSqlstring += "             col_number_12, ";
                lcSqlstring += "             col_number_13, ";
                lcSqlstring += "             col_number_14, ";
                lcSqlstring += "             col_number_17, ";
                lcSqlstring += "             col_number_16, ";
                lcSqlstring += "             col_number_1, ";
                lcSqlstring += "             col_number_15, ";
                lcSqlstring += "             1 as created_by,";
                lcSqlstring += "             fm.fcm_firmnumber as firmnumber";
                lcSqlstring += " FROM findetails_map fm ";
                lcSqlstring += " where fm.col_varchar_30 LIKE 'F-%' ";
                // With tnIgnorecusastocks 1, keys that have a custbank row with col_varchar_15 of
                // S or P are left out.
                if (tnIgnorecusastocks == 1)
                {
                    lcSqlstring += " and fm.col_varchar_255 not in (select col_varchar_255 from custbank where col_varchar_15 in('S','P')) ";
                }
                else
                {
                    lcSqlstring += " ";
                }
                lcSqlstring += " and fm.col_varchar_30 not in (select col_varchar_30 from gt_fl_findetails where created_by=1 ";
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSqlstring += " and col_varchar_255 in (select col_varchar_255 from demattxns ";
                    lcSqlstring += " where EXTRACTGRPID IN  ('BENHOLDING','BENPLEDGE') ";
                    lcSqlstring += " AND GETID5='2') ";
                }
                lcSqlstring += " ) ";
                lcSqlstring += " and fm.col_varchar_30 in (select col_varchar_30 from col_settings_fundsecurities ";
                lcSqlstring += " where col_varchar_30 LIKE 'F-%' ";
                lcSqlstring = lcSqlstring + " and rowownerfirmnumber= '" + lcFirmnumber + "'";
                // The scrip must be active in col_settings_fundsecurities: COL_NUMBER_1 or 16
                // positive, or 17 and 13 both positive, with col_date_4 not after tdTodaydate.
                lcSqlstring += " and ((col_number_1>0 OR COL_NUMBER_16>0) OR ";
                lcSqlstring += " (COL_NUMBER_17>0 AND COL_NUMBER_13>0)) ";
                lcSqlstring += " and col_date_4 ";
                lcSqlstring += " ";
                lcSqlstring = lcSqlstring + " <= TO_DATE('" + tdTodaydate.ToString("yyyyMMdd") + "','yyyymmdd') ";
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSqlstring += " AND GETID5='2' ";
                }
                lcSqlstring += " ;       ";
                lcSqlstring += " commit; ";
                // unitcoll=1 marks work rows whose key has a BENHOLDING or BENPLEDGE transaction
                // created on tdPoadate for this firm.
                lcSqlstring += "UPDATE gt_fl_findetails ";
                lcSqlstring += " SET unitcoll = 1 ";
                lcSqlstring += " WHERE created_by = 1 ";
                lcSqlstring += " AND col_varchar_255 in (select col_varchar_255 from demattxns ";
                lcSqlstring += " where EXTRACTGRPID IN  ('BENHOLDING','BENPLEDGE') ";
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSqlstring += " AND GETID5='2' ";
                    lcSqlstring += " ";
                    lcSqlstring += " ";
                }
                lcSqlstring = lcSqlstring + " AND CREATED_ON=TO_DATE('" + tdPoadate.ToString("yyyyMMdd") + "','yyyymmdd')";
                lcSqlstring = lcSqlstring + " and firmnumber= '" + lcFirmnumber + "'";
                lcSqlstring += " ) ";
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSqlstring += " AND GETID5='2' ";
                }
                lcSqlstring += " ;       ";
                // The flags form a precedence chain. nochrg is set only where unitcoll is 0, and
                // illiquid only where both are 0. The three illiquid updates run in order and each
                // later one requires illiquid=0, so a row keeps the first code that matches: 1,
                // then 2, then 3.
                lcSqlstring += "UPDATE gt_fl_findetails ";
                lcSqlstring += " SET nochrg = 1 ";
                lcSqlstring += " WHERE created_by = 1 AND unitcoll = 0 ";
                lcSqlstring += " AND col_varchar_30 in (select col_varchar_30 from col_cust_portfolio ";
                lcSqlstring += " WHERE COL_VARCHAR_30 LIKE 'F-%' ";
                lcSqlstring = lcSqlstring + " AND ROWOWNERFIRMNUMBER = '" + lcFirmnumber + "'";
                lcSqlstring = lcSqlstring + " AND COL_DATE_4 <= TO_DATE('" + tdTodaydate.ToString("yyyyMMdd") + "','yyyymmdd') ";
                lcSqlstring += " ";
                lcSqlstring += ") ; ";
                lcSqlstring += "UPDATE gt_fl_findetails ";
                lcSqlstring += " SET illiquid = 1 ";
                lcSqlstring += " WHERE created_by = 1 AND unitcoll = 0 AND nochrg = 0 ";
                lcSqlstring += " AND col_varchar_40 in (select col_varchar_40 from custbank ";
                lcSqlstring = lcSqlstring + " where rowownerfirmnumber='" + lcFirmnumber + "') ";
                lcSqlstring += " AND col_varchar_255 in (select col_varchar_255 from custbank ";
                lcSqlstring += " where col_varchar_15 in('S','P') ";
                lcSqlstring = lcSqlstring + " and rowownerfirmnumber='" + lcFirmnumber + "'";
                // Code 1 needs the ISIN in custbank and the key in custbank with status S or P as
                // of tdMarketdate. Code 2 needs col_date_2 on or before tdIlliquiddate. Code 3
                // needs the key in both cms_cust_com_pos and custbank, with col_varchar_2 equal to
                // tcDatacriteria.
                lcSqlstring = lcSqlstring + " and col_date_3<=to_date('" + tdMarketdate.ToString("yyyyMMdd") + "','yyyymmdd') ";
                lcSqlstring += " ) ; ";
                lcSqlstring += "UPDATE gt_fl_findetails ";
                lcSqlstring += " SET illiquid = 2 ";
                lcSqlstring += " WHERE created_by = 1 AND unitcoll = 0 AND nochrg = 0 AND illiquid = 0 ";
                lcSqlstring += " AND col_varchar_40 in (select col_varchar_40 from custbank ";
                lcSqlstring = lcSqlstring + " where rowownerfirmnumber='" + lcFirmnumber + "') ";
                lcSqlstring = lcSqlstring + " AND col_date_2 <= to_date('" + tdIlliquiddate.ToString("yyyyMMdd") + "','yyyymmdd') ; ";
                lcSqlstring += "UPDATE gt_fl_findetails ";
                lcSqlstring += " SET illiquid = 3 ";
                lcSqlstring += " WHERE created_by = 1 AND unitcoll = 0 AND nochrg = 0 AND illiquid = 0 ";
                lcSqlstring += " AND col_varchar_255 in (select col_varchar_255 from cms_cust_com_pos ";
                lcSqlstring = lcSqlstring + " where rowownerfirmnumber = '" + lcFirmnumber + "'";
                lcSqlstring += " and col_varchar_120 = 'F' ";
                lcSqlstring = lcSqlstring + " and col_varchar_255 in (select col_varchar_255 from custbank where rowownerfirmnumber='" + lcFirmnumber + "'";
                lcSqlstring += " ) ";
                lcSqlstring += " ) ";
                lcSqlstring += " AND col_varchar_2 ";
                lcSqlstring = lcSqlstring + " = '" + lcDatacriteria + "'";
                lcSqlstring += " ";
                lcSqlstring += " ";
                lcSqlstring += " ";
                lcSqlstring += " ;       ";
                // The script ends with a SELECT over the created_by=1 rows ordered by
                // COL_VARCHAR_30. Its columns are the ones the key and the holding passes below
                // rely on, including col_number_18 and varmargin.
                lcSqlstring += "SELECT COL_VARCHAR_30, ";
                lcSqlstring += " COL_VARCHAR_255, COL_VARCHAR_40, ";
                lcSqlstring += " col_number_13, col_number_17, col_number_18, col_number_23, ";
                lcSqlstring += " col_number_1, col_number_16, ";
                lcSqlstring += " col_number_15 ";
                if (tnScripvarmargin == 0)
                {
                    lcSqlstring += " , 0 varmargin ";
                }
                else
                {
                    lcSqlstring += " , col_number_14 varmargin ";
                }
                lcSqlstring += " FROM gt_fl_findetails ";
                lcSqlstring += " WHERE created_by = 1 ";
                lcSqlstring += " ";
                lcSqlstring += " ";
                lcSqlstring += " ";
                lcSqlstring += " ";
                lcSqlstring += " ";
                lcSqlstring += " ";
                lcSqlstring += " ";
                lcSqlstring += " ";
                lcSqlstring += " order by 1";



                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                // The whole generated text goes to the adapter as one command. ltblPrevholdtable
                // becomes the TotalFinsummary table of the result.
                int LnCnt =  loLdcommon.moDataadapter.Fill(ltblPrevholdtable);

                DataTable dtTemp1 = ltblPrevholdtable;
                // The pair COL_VARCHAR_30 plus COL_VARCHAR_255 must be unique, or setting the key
                // throws. The lookups below search this key with a settings scrip and a holding's
                // isin value.
                dtTemp1.PrimaryKey = new DataColumn[] { ltblPrevholdtable.Columns["COL_VARCHAR_30"], ltblPrevholdtable.Columns["COL_VARCHAR_255"] };

                loDatastream = null;
                // The DEMTRF/CDSL subfolder under lcFile must already exist, or the StreamWriter
                // constructor throws and the catch returns null.
                lcOutfilename = lcFile + @"DEMTRF/CDSL/DAILY_FILE_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv";
                loDatastreamone = new StreamWriter(lcOutfilename);
                loLdcommon.gnTotalrecords  = tblBenhold.Rows.Count;
                lcIsinno = string.Empty;
                // lcIsinno holds an AccountId, not an ISIN. It is seeded with the first holding's
                // AccountId so the first row does not count as a group change.
                if (tblBenhold.Rows.Count != 0) {
                    lcIsinno = Convert.ToString(tblBenhold.Rows[0]["AccountId"]);
                }

                lnHaircutamt = 0;
                lnAltohair = 0;
                lrowFindetails = null;

                for (lnJ = 0; lnJ <= tblBenhold.Rows.Count - 1; lnJ++)
                {
                    if (lcIsinno != Convert.ToString(tblBenhold.Rows[lnJ]["AccountId"]))
                    {

                        // On an AccountId change, the finished group's total plus the settings
                        // row's COL_NUMBER_16 is stored in col_number_23. The running totals
                        // restart for the new group.
                        lrowFindetails = dtTemp.Rows.Find(lcIsinno);
                        if (lrowFindetails != null)
                        {
                            lrowFindetails["col_number_23"] = Convert.ToDouble(lrowFindetails["COL_NUMBER_16"]) + lnHaircutamt;
                            lcIsinno = Convert.ToString(tblBenhold.Rows[lnJ]["AccountId"]);
                            lnHaircutamt = 0;
                            lnAltohair = 0;
                        }
                    }
                    // Each row adds col_number_13×NoOfShares minus Haircutpercent to lnHaircutamt.
                    // For example, 10×20−50 gives 150. lnAltohair uses the same shape with
                    // col_number_14 as an extra factor and col_number_19 as the subtrahend.
                    lnHaircutamt += (Convert.ToDouble(tblBenhold.Rows[lnJ]["Haircutpercent"]) * -1) + (Convert.ToDouble(tblBenhold.Rows[lnJ]["col_number_13"]) * Convert.ToDouble(tblBenhold.Rows[lnJ]["NoOfShares"]));
                    lnAltohair += (Convert.ToDouble(tblBenhold.Rows[lnJ]["col_number_19"]) * -1) + (Convert.ToDouble(tblBenhold.Rows[lnJ]["col_number_13"]) * Convert.ToDouble(tblBenhold.Rows[lnJ]["NoOfShares"]) * Convert.ToDouble(tblBenhold.Rows[lnJ]["col_number_14"]));
                }
                lcIsinno = string.Empty;
                for (lnK = 0; lnK <= tblBenhold.Rows.Count - 1; lnK++)
                {
                    // lrowFindetails is looked up once per AccountId group and reused for the
                    // following rows of that group. It stays null for groups with no matching
                    // settings row.
                    if (lcIsinno != Convert.ToString(tblBenhold.Rows[lnK]["AccountId"]))
                    {
                        lrowFindetails = dtTemp.Rows.Find(tblBenhold.Rows[lnK]["AccountId"]);
                        lcIsinno = Convert.ToString(tblBenhold.Rows[lnK]["AccountId"]);
                    }
                    if (lrowFindetails != null)
                    {
                        // Only rows with a positive col_number_13 are exported. That value becomes
                        // the quantity, and the member is found by col_varchar_1 and trmcode. The
                        // member lookup relies on a two-column primary key on the table
                        // getBenmaster returns.
                        if (Convert.ToDouble(tblBenhold.Rows[lnK]["col_number_13"]) > 0)
                        {
                            lnQty = Convert.ToDouble(tblBenhold.Rows[lnK]["col_number_13"]);
                            lrowBenhold = ltblBenmaster.Rows.Find(new Object[] { tblBenhold.Rows[lnK]["col_varchar_1"], tblBenhold.Rows[lnK]["trmcode"] });
                            if (lrowBenhold != null)
                            {
                                // The holding's Haircutpercent and col_number_19 are overwritten
                                // with values rather than percentages. For example, col_number_13
                                // 5, NoOfShares 100 and col_number_14 0.2 give 500 and 100. The
                                // same 500 appears as the value field in the DAILY line.
                                tblBenhold.Rows[lnK]["Haircutpercent"] = Convert.ToDouble(tblBenhold.Rows[lnK]["col_number_13"]) * Convert.ToDouble(tblBenhold.Rows[lnK]["NoOfShares"]);
                                tblBenhold.Rows[lnK]["col_number_19"] = Convert.ToDouble(tblBenhold.Rows[lnK]["col_number_13"]) * Convert.ToDouble(tblBenhold.Rows[lnK]["NoOfShares"]) * Convert.ToDouble(tblBenhold.Rows[lnK]["col_number_14"]);
                                loDatastream = (StreamWriter)lrowBenhold["MemberId"];

                                // The member CSV line has six fields: a fixed tag, scrip, isin,
                                // quantity, enrichedrefid and counterparty.
                                loDatastream.WriteLine("DEMTRF/CDSL/DAILY" +
                                            "," +
                                            Convert.ToString(lrowFindetails["COL_VARCHAR_30"]) +
                                            "," +
                                            Convert.ToString(tblBenhold.Rows[lnK]["isin"]) +
                                            "," +
                                            lnQty.ToString().Trim() +
                                            "," +
                                            Convert.ToString(tblBenhold.Rows[lnK]["enrichedrefid"]).Trim() +
                                            "," +
                                            Convert.ToString(tblBenhold.Rows[lnK]["counterparty"]).Trim());
                                if (lnQty != 0)
                                {
                                    // The DAILY line has ten fields and ends with a comma. The
                                    // eighth field is quantity times NoOfShares.
                                    loDatastreamone.WriteLine(Convert.ToString(lrowFindetails["COL_VARCHAR_30"]) +
                                                                "," +
                                                                Convert.ToString(tblBenhold.Rows[lnK]["isin"]) +
                                                                "," +
                                                                Convert.ToString(tblBenhold.Rows[lnK]["enrichedrefid"]).Trim() +
                                                                "," +
                                                                Convert.ToString(tblBenhold.Rows[lnK]["counterparty"]).Trim() +
                                                                "," +
                                                                Convert.ToString(tblBenhold.Rows[lnK]["col_number_20"]) +
                                                                "," +
                                                                Convert.ToString(tblBenhold.Rows[lnK]["col_number_18"]) +
                                                                "," +
                                                                lnQty.ToString().Trim() +
                                                                "," +
                                                                Convert.ToString(lnQty * Convert.ToDouble(tblBenhold.Rows[lnK]["NoOfShares"])) +
                                                                "," +
                                                                Convert.ToString(tblBenhold.Rows[lnK]["BalCollateralVal"]).Trim() +
                                                                "," +
                                                                Convert.ToString(tblBenhold.Rows[lnK]["ReleaseDate"]).Trim() +
                                                                ",");
                                }
                                // The matching result row gains the holding's col_number_18. The
                                // quantity comes off col_number_17 only when col_varchar_15 is N
                                // and tnCollateraladd is 1. In every other case it comes off
                                // col_number_13.
                                lrowPrevholdtable = dtTemp1.Rows.Find(new Object[] { lrowFindetails["COL_VARCHAR_30"], tblBenhold.Rows[lnK]["isin"] });
                                if (lrowPrevholdtable != null)
                                {
                                    lrowPrevholdtable["col_number_18"] = Convert.ToDouble(lrowPrevholdtable["col_number_18"]) + Convert.ToDouble(tblBenhold.Rows[lnK]["col_number_18"]);
                                    if (Convert.ToString(tblBenhold.Rows[lnK]["col_varchar_15"]) == "N" && tnCollateraladd == 1)
                                    {
                                        lrowPrevholdtable["col_number_17"] = Convert.ToDouble(lrowPrevholdtable["col_number_17"]) - lnQty;
                                    }
                                    else
                                    {
                                        lrowPrevholdtable["col_number_13"] = Convert.ToDouble(lrowPrevholdtable["col_number_13"]) - lnQty;
                                    }
                                }
                            }
                            // gnRecordsover counts each exported-quantity row, even when no member
                            // row was found. The continue skips the error path below, so each
                            // holding row raises exactly one of the two counters.
                            loLdcommon.gnRecordsover++;
                            continue;
                        }
                    }

                    // Rows with no settings match or a non-positive quantity are not exported. If
                    // a settings row exists, their col_number_18 still adds into the result row,
                    // and they count as error records.
                    if (lrowFindetails != null)
                    {
                        lrowPrevhold = dtTemp1.Rows.Find(new Object[] { lrowFindetails["COL_VARCHAR_30"], tblBenhold.Rows[lnK]["isin"] });
                        if (lrowPrevhold != null)
                        {
                            lrowPrevhold["col_number_18"] = Convert.ToDouble(lrowPrevhold["col_number_18"]) + Convert.ToDouble(tblBenhold.Rows[lnK]["col_number_18"]);
                        }
                    }
                    loLdcommon.gnErrorrecords++;
                }


                if (tnConsideralldone == 1)
                {
                    for (lnT = 0; lnT <= ltblFinsettings.Rows.Count - 1; lnT++)
                    {
                        // A settings row is skipped when either date is set and either
                        // COL_NUMBER_9 or COL_NUMBER_10 is non-zero. This is the exact complement
                        // of the DAILY_FIN filter below.
                        if (!(Convert.ToDateTime(ltblFinsettings.Rows[lnT]["COL_DATE_3"]) == DateTime.MinValue) || !(Convert.ToDateTime(ltblFinsettings.Rows[lnT]["COL_DATE_4"]) == DateTime.MinValue))
                        {
                            if (Convert.ToInt32(ltblFinsettings.Rows[lnT]["COL_NUMBER_9"]) != 0)
                            {
                                continue;
                            }
                            if (Convert.ToInt32(ltblFinsettings.Rows[lnT]["COL_NUMBER_10"]) != 0)
                            {
                                continue;
                            }
                        }

                        // Scrips with both COL_NUMBER_16 and COL_NUMBER_17 at zero still get a
                        // DAILY line: the scrip, a 0 quantity, and four fields of ten spaces.
                        if (Convert.ToDouble(ltblFinsettings.Rows[lnT]["COL_NUMBER_16"]) == 0)
                        {
                            if (Convert.ToDouble(ltblFinsettings.Rows[lnT]["COL_NUMBER_17"]) == 0)
                            {
                                loDatastreamone.WriteLine(Convert.ToString(ltblFinsettings.Rows[lnT]["COL_VARCHAR_30"]) +
                                            "," +
                                            "".PadRight(10, ' ') +
                                            "," +
                                            "".PadRight(10, ' ') +
                                            "," +
                                            Convert.ToString("0") +
                                            "," +
                                            "".PadRight(10, ' ') +
                                            "," +
                                            "".PadRight(10, ' ') +
                                            ",");
                            }
                        }
                    }
                    // The DAILY writer is closed here when the flag is 1 and again just below in
                    // every case. A second Close on a StreamWriter has no effect.
                    loDatastreamone.Close();
                }



                loDatastreamone.Close();
                // Every member writer is closed, including ones that received no lines, which
                // leaves those files empty.
                for (lnI = 0; lnI <= ltblBenmaster.Rows.Count - 1; lnI++)
                {
                    loDatastream = (StreamWriter)ltblBenmaster.Rows[lnI]["MemberId"];
                    loDatastream.Close();

                }



                // DAILY_FIN gets a new timestamped name in the same subfolder. It is written from
                // the settings table, including any col_number_23 values set during the holding
                // pass.
                lcNewfilename = lcFile + @"DEMTRF/CDSL/DAILY_FIN_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv";
                loDatastreamone = new StreamWriter(lcNewfilename);
                for (lnL = 0; lnL <= ltblFinsettings.Rows.Count - 1; lnL++)
                {

                    // && binds tighter than ||: a row is written when both dates are
                    // DateTime.MinValue, or when both COL_NUMBER_9 and COL_NUMBER_10 are zero.
                    if ((Convert.ToDateTime(ltblFinsettings.Rows[lnL]["COL_DATE_3"]) == DateTime.MinValue) && (Convert.ToDateTime(ltblFinsettings.Rows[lnL]["COL_DATE_4"]) == DateTime.MinValue) || (Convert.ToInt32(ltblFinsettings.Rows[lnL]["COL_NUMBER_9"]) == 0) && (Convert.ToInt32(ltblFinsettings.Rows[lnL]["COL_NUMBER_10"]) == 0))
                    {
                        // An empty or null COL_VARCHAR_255 becomes an empty string, which is
                        // appended trimmed as the last of seventeen fields.
                        lcFinfilename = (!string.IsNullOrEmpty(Convert.ToString(ltblFinsettings.Rows[lnL]["COL_VARCHAR_255"]))) ? Convert.ToString(ltblFinsettings.Rows[lnL]["COL_VARCHAR_255"]) : "";

                        loDatastreamone.WriteLine(
                                    Convert.ToString(ltblFinsettings.Rows[lnL]["COL_VARCHAR_30"]) +
                                    "," +
                                    Convert.ToString(ltblFinsettings.Rows[lnL]["COL_VARCHAR_2"]) +
                                    "," +
                                    Convert.ToString(ltblFinsettings.Rows[lnL]["COL_NUMBER_8"]) +
                                    "," +
                                    Convert.ToString(ltblFinsettings.Rows[lnL]["COL_VARCHAR_5"]) +
                                    "," +
                                    Convert.ToString(ltblFinsettings.Rows[lnL]["COL_VARCHAR_40"]) +
                                    "," +
                                    Convert.ToString(ltblFinsettings.Rows[lnL]["COL_NUMBER_12"]) +
                                    "," +
                                    Convert.ToString(ltblFinsettings.Rows[lnL]["COL_DATE_11"]) +
                                    "," +
                                    Convert.ToString(ltblFinsettings.Rows[lnL]["COL_DATE_12"]) +
                                    "," +
                                    Convert.ToString(ltblFinsettings.Rows[lnL]["COL_NUMBER_14"]) +
                                    "," +
                                    Convert.ToString(ltblFinsettings.Rows[lnL]["COL_NUMBER_13"]) +
                                    "," +
                                    Convert.ToString(ltblFinsettings.Rows[lnL]["COL_NUMBER_18"]) +
                                    "," +
                                    Convert.ToString(ltblFinsettings.Rows[lnL]["COL_NUMBER_16"]) +
                                    "," +
                                    Convert.ToString(ltblFinsettings.Rows[lnL]["COL_NUMBER_1"]) +
                                    "," +
                                    Convert.ToString(ltblFinsettings.Rows[lnL]["COL_DATE_13"]) +
                                    "," +
                                    Convert.ToString(ltblFinsettings.Rows[lnL]["COL_NUMBER_15"]) +
                                    "," +
                                    lcFinfilename.Trim() +
                                    ",");
                    }
                }
                loDatastreamone.Close();






                // These names identify the tables in the returned DataSet. They must differ from
                // one another for Tables.Add to accept all five.
                ltblPrevholdtable.TableName = "TotalFinsummary";
                tblBenhold.TableName = "Balancems";
                ltblTemp.TableName = "Settdetails";
                ltblBenmaster.TableName = "SettdetailspriortohairFENNERIO";


                lcSqlstring = string.Empty;

                lcSqlstring += "select distinct ";
                lcSqlstring += "   col_varchar_255 AS UCC,  ";
                lcSqlstring += "   col_varchar_40 AS ISIN, ";
                // The summary query returns fixed literal values in several columns and nulls in
                // benext1, benext2 and benext6, next to each row's key, ISIN, qty and amt.
                lcSqlstring += "  qty, '1' clearingsession ,'20110105' enrichmentid,'BORROW/LEND ON REQUEST' memberbuy ,null benext1,null benext2,  ";
                lcSqlstring += "    amt,null benext6 ,col_number_3,col_date_1,col_number_4,col_date_2,col_number_1,col_number_2  ";
                lcSqlstring += " from gt_fl_findetails ";
                // Rows qualify when any of the three collateral markers is non-zero and qty is
                // non-zero. They also need col_date_1 on or before tdTodaydate, col_date_2 on or
                // after it, and a transaction created today for this firm.
                lcSqlstring += " where (unitcoll<>0 or unitcollpayoutdate<>0 or unitcollrecdate<>0)  and qty<>0 ";
                lcSqlstring += "    ";
                lcSqlstring = lcSqlstring + " and col_date_1 <= to_date('" + tdTodaydate.ToString("yyyyMMdd") + "','yyyymmdd')";
                lcSqlstring += " and col_varchar_255 in (select col_varchar_255 from demattxns ";
                lcSqlstring += " where EXTRACTGRPID IN  ('BENHOLDING','BENPLEDGE') ";
                lcSqlstring += " ";
                lcSqlstring += " ";
                lcSqlstring += " ";
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSqlstring += " AND ";
                    lcSqlstring += " GETID5=";
                    lcSqlstring += "'2' ";
                }
                lcSqlstring = lcSqlstring + " and firmnumber= '" + lcFirmnumber + "'";
                lcSqlstring += " ";
                lcSqlstring = lcSqlstring + " AND CREATED_ON=TO_DATE('" + tdTodaydate.ToString("yyyyMMdd") + "','yyyymmdd') ";
                lcSqlstring = lcSqlstring + " ) and col_date_2 >= to_date('" + tdTodaydate.ToString("yyyyMMdd") + "','yyyymmdd') ";
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSqlstring += " AND GETID5='2' ";
                }
                lcSqlstring += " ";
                lcSqlstring += " ";
                lcSqlstring += " ";
                lcSqlstring += " ";
                lcSqlstring += " ";
                lcSqlstring += " ";
                lcSqlstring += " ";
                lcSqlstring += " ";
                lcSqlstring += " ";
                lcSqlstring += " ";
                lcSqlstring += " ";
                lcSqlstring += " order by 1 ";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                int LnCSCnt = loLdcommon.moDataadapter.Fill(ltblSettings);
                ltblSettings.TableName = "dematsummary";
                // The order of the returned tables is TotalFinsummary,
                // SettdetailspriortohairFENNERIO, Balancems, Settdetails, dematsummary.
                ds = new DataSet();
                ds.Tables.Add(ltblPrevholdtable);
                ds.Tables.Add(ltblBenmaster);
                ds.Tables.Add(tblBenhold);
                ds.Tables.Add(ltblTemp);
                ds.Tables.Add(ltblSettings);
                // CopyFiletoServer receives the DAILY and DAILY_FIN paths. The DataSet is returned
                // only if it reports true. After the directory step, every exit, including the
                // catch, closes the connection if it is still open.
                lnRtncode = CopyFiletoServer(tdVoucherdate, tcFinfilename, lcOutfilename, lcNewfilename, loLdcommon, tdTodaydate, tnBatchnumber);
                if (lnRtncode == false)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
                else
                {

                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    // The success message is set only here, after a successful copy. Callers can
                    // tell success from the non-null DataSet together with this message.
                    loLdcommon.gcErrormessage = "Exported Sucessfully";
                    return ds;
                }
            }
            catch (Exception ex)
            {
                int errlinenum;
                errlinenum = 0;

                // The line number is the one of the first ":line" in the stack trace.
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line\s\d+"))

                {
                    if (Conversion.Val((System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line\s\d+")).Index) > 0)
                    {
                        Int32.TryParse(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line\s(\d+)").Groups[1].Value, out errlinenum);
                    }
                }
                // GetCurrentMethod inside the catch names this export method. The reported line
                // comes from the stack trace parsed above.
                loLdcommon.gcErrormessage = "Error in processing To Get Data in:" + ex.Message + Environment.NewLine + " in function :" + System.Reflection.MethodBase.GetCurrentMethod().Name + " at line no " + errlinenum;
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The log entry includes lcSqlstring, which is whichever SQL text was built most
                // recently before the failure. This helps when the generated script itself failed.
                loLdcommon.WriteToErrorLog("ALDERIA_DLL_DEMAT.MAKE_FILE_EXPORT_DATA", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlstring);
                return null;
            }
        }

    }

}
