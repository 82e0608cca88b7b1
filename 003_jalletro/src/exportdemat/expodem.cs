/*
 * Builds up to three fixed-width delivery files from exchange acknowledgement rows in an Oracle
 * database, and returns the rows it used along with the names of the files it wrote.
 * ifcicdslexport first checks the process bitness and that the firm connection is open. It then
 * reads exchange parameters and the slip book through loAldeRia, and commits an incremented
 * TRAN_NO to SLIPBK_MST before any file is written. Next it runs three EXCH_ACK queries that share
 * base filters; for each non-empty set it writes a header line and one detail line per row into a
 * file with its own prefix. Failures come back as null with the reason in
 * loLdcommon.gcErrormessage, and Sqltext escapes quotes in the SQL text built inline.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.IO;
using Ldcommon;

using System.Text.RegularExpressions;

namespace exportdemat
{
    public partial class expodem
    {

        /// <summary>
        /// Returns a DataSet whose tables come in this order: pool rows, inter depository rows,
        /// intra depository rows, then the list of file names. Callers that read the tables by
        /// index rely on that order. On any failure it returns null with the reason in
        /// loLdcommon.gcErrormessage. The failure paths after the connection check close gcConn,
        /// while the success path leaves it open. tcFilepath is joined to the file names with no
        /// separator added, so a supplied folder needs its own trailing separator; the temp path
        /// fallback already ends with one.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public DataSet ifcicdslexport(int tnEntireseries, long tnStartserialno, long tnEndserialno, Int32 tnTransnet, DateTime tdExecutiondate, string tcExchangecode, string tcExchangeoperation, int tnClubisin, string tcBooktypecode, int tnVallan, string tcDepository, DateTime tdTodaydate, string tcSortorder, string tcBackend, string tcDpid, int tnClubbentransfer, string tcFilepath, Ldcommon.ldclasslibrary loLdcommon, Ldcommon.ldclasslibrary loAldeRia, Int32 tnDirectexport, int tnNsdledpm, int tnSettlementPocket)
        {
            // loDatatable holds the slip book and loDatatablefinal the exchange parameters.
            // loDatatable1, loDatatabledel and loDatatable2 hold the three query results,
            // loDatatablescrip the scrip lookup, and loDatatable5 the file list.
            DataSet loDataset = new DataSet();
            DataTable loDatatable = null;
            DataTable loDatatable1 = null;
            DataTable loDatatabledel = null;
            DataTable loDatatable2 = null;
            DataTable loDatatablescrip = null;
            DataTable loDatatablefinal = null;
            DataTable loDatatable5 = null;

            string lcFilename = string.Empty;
            string lcWhere1 = string.Empty;
            string lcSettno3 = string.Empty;
            string lcSettlementno = string.Empty;
            string lcMarkettype = string.Empty;
            string lcQuantity = string.Empty;
            string lcSettlementno1 = string.Empty;
            string lcISIN = string.Empty;

            DataRow loDataRow;
            string lcSqlcommand = string.Empty;
            string lcData = "";
            string lcWhere3 = string.Empty;
            StreamWriter sw = null;
            string lcFilepath = string.Empty;
            double lnAGGQTY = 0.0;
            // i is reused as the loop index in every pass; lnI holds the row count of the current
            // set and is reset before the second and third sets.
            Int32 i = 0, lnI = 0, lnPosition = 0;
            string lcTransactiondate = string.Empty;
            string lcAGGQTY = string.Empty;
            string lcAGGQTY1 = string.Empty;
            double lcClosingbalance1 = 0.0;
            string lcBenbankname = string.Empty;
            double lnAGGQTY2 = 0.0;
            string lcAGGQTY2 = string.Empty;
            string lcExchangeoperation1 = string.Empty;
            string lcBenbankid;
            string lcClientcode;
            string lcClienttype;

            DataRow loDataRowfound;

            try
            {
                // The bitness check applies only on a 64-bit OS, where a 32-bit process is refused
                // and the connection is closed; on a 32-bit OS the method carries on.
                if (System.Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "The Exe Requires a 64 Bit Environment";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }

                // Nothing in this method opens gcConn, so it must already be open when the method
                // is called.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Firm Connection Does Not Exists.";
                    return null;
                }

                lcFilename = string.Empty;
                lcWhere1 = string.Empty;

                // An empty or blank tcFilepath sends the files to the user's temp folder.
                if (tcFilepath.Trim() == "")
                {
                    lcFilepath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcFilepath = tcFilepath.Trim();
                }

                DataTable loDatabasemaster = loAldeRia.getBenmaster(1, 1, lcData, lcWhere3, "", tcBackend, loLdcommon);

                // Each lookup call reports success by leaving gcErrormessage starting with OK. Any
                // other start stops the export with that message left in place. The Substring
                // needs the message to be at least two characters long.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // The exchange code is escaped with Sqltext. The filter joins branch code and
                // folio number with a hyphen and compares the result to gcFinancialyear, so the
                // exchange parameter row is chosen per financial year.
                lcWhere3 = "and TRIM(exch) ='" + Sqltext(tcExchangecode) + "'" + "and trim(br_cd) ||'-'||trim(folio_no) ='" + loLdcommon.gcFinancialyear + "'";

                DataTable loDatabasemaster1 = loAldeRia.getExchangeparameter(1, 1, lcWhere3, "", tcBackend, tcTransactiondb: lcData, tcExchange: tcExchangecode, tcExchangeoperation: tcExchangeoperation, loCommon: loLdcommon);
                // Only the first row of loDatatablefinal is read later, for CC_ID, CMBP_ID,
                // POOL_DPID, POOL_CLIENTID and CC_DPID, so the lookup is expected to return at
                // least one row.
                loDatatablefinal = loDatabasemaster1;

                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // The slip book row is selected by FOLIO_NO equal to the exchange code, and only
                // the first returned row is used.
                DataTable loDatatable3 = loAldeRia.getslipbook(1, 1, "", "FOLIO_NO='" + Sqltext(tcExchangecode) + "'", "", loLdcommon);
                loDatatable = loDatatable3;
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // An empty slip book result stops the export, because the next transaction number
                // is taken from its first row.
                if (loDatatable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Increment Value Does Not Exists In Slip Book.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // The next transaction number is the stored TRAN_NO plus one, written into the
                // in-memory row so the UPDATE below can read it from there; a stored 41 becomes
                // 42.
                loDatatable.Rows[0]["TRAN_NO"] = Convert.ToDouble(loDatatable.Rows[0]["TRAN_NO"]) + 1;

                // list of generated files
                loDatatable5 = new DataTable();
                lcSqlcommand = "";
                // The WHERE 1 = 2 query returns no rows, so Fill only creates the FILENAME column;
                // each file written later adds one row holding its full path.
                lcSqlcommand = " SELECT CAST(NULL AS VARCHAR2(500)) AS FILENAME FROM DUAL WHERE 1 = 2";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDatatable5);

                OracleCommand lcCommand1 = loLdcommon.gcConn.CreateCommand();

                lcCommand1.CommandType = CommandType.Text;
                OracleTransaction tr1 = null;
                // The counter update runs in its own transaction and is committed at once, so the
                // slip book advances even when no file is written or a later step fails.
                tr1 = loLdcommon.gcConn.BeginTransaction();
                lcCommand1.Transaction = tr1;

                lcCommand1.CommandText = " UPDATE SLIPBK_MST SET TRAN_NO =:TRAN_NO WHERE TRIM(BR_CD) =:BR_CD";
                lcCommand1.CommandText = lcCommand1.CommandText + " AND TRIM(FOLIO_NO) =:FOLIO_NO AND TRIM(SLIP_SERIES) =:SLIP_SERIES";
                lcCommand1.CommandText = lcCommand1.CommandText + " AND TRIM(SLIP_TYPE) =:SLIP_TYPE AND TRIM(FY) =:FY";

                // TRAN_NO goes through Convert.ToInt32 here, so a value beyond the Int32 range
                // throws and ends in the catch block.
                lcCommand1.Parameters.Add(":TRAN_NO", Convert.ToInt32(loDatatable.Rows[0]["TRAN_NO"]));
                lcCommand1.Parameters.Add(":BR_CD", loLdcommon.gcFirmnumber);
                lcCommand1.Parameters.Add(":FOLIO_NO", loDatatable.Rows[0]["FOLIO_NO"]);
                lcCommand1.Parameters.Add(":SLIP_SERIES", loDatatable.Rows[0]["SLIP_SERIES"]);
                lcCommand1.Parameters.Add(":SLIP_TYPE", loDatatable.Rows[0]["SLIP_TYPE"]);
                lcCommand1.Parameters.Add(":FY", loDatatable.Rows[0]["FY"]);
                int lnResult1 = lcCommand1.ExecuteNonQuery();
                tr1.Commit();

                // exchangecode splits the PURPOSECODE 1 rows: the pool query keeps rows whose
                // trimmed CP_DEPOSITORY equals it, and the inter depository query keeps those that
                // differ.
                string exchangecode = loLdcommon.getStockexchangecode(tcExchangeoperation.Trim());
                string lcDetailedtype = "D";

                lcWhere1 = "";
                // A tnEntireseries of 0 limits all three queries to the inclusive SERIAL_NO range;
                // any other value takes every serial number above zero.
                if (tnEntireseries == 0)
                {
                    lcWhere1 = " AND SERIAL_NO BETWEEN " + tnStartserialno + " AND " + tnEndserialno + "";
                }

                // pool records
                loDatatable1 = new DataTable();
                // The filters below are shared by all three queries: one branch, exchange, book
                // type, VAL_LAN and execution date; RCV_PAY 1 or 2; a positive quantity; detailed
                // type D; the given depository; non-null slip, scrip and ISIN; and a party other
                // than the firm itself.
                lcSqlcommand = " SELECT EXCHGAP_ID,";
                lcSqlcommand = lcSqlcommand + " EXCGP_DT,";
                lcSqlcommand = lcSqlcommand + " PARTY_CD,";
                lcSqlcommand = lcSqlcommand + " SLIP_NO,";
                lcSqlcommand = lcSqlcommand + " VAL_LAN,";
                lcSqlcommand = lcSqlcommand + " ISIN,";
                lcSqlcommand = lcSqlcommand + " QTY,";
                lcSqlcommand = lcSqlcommand + " EXCHANGE_CD,";
                lcSqlcommand = lcSqlcommand + " BRCD,";
                lcSqlcommand = lcSqlcommand + " FNYR,";
                lcSqlcommand = lcSqlcommand + " RCV_DETAILED_TYPE,";
                lcSqlcommand = lcSqlcommand + " RCV_PAY,";
                lcSqlcommand = lcSqlcommand + " PURPOSECODE,";
                lcSqlcommand = lcSqlcommand + " BOOKTYPE,";
                lcSqlcommand = lcSqlcommand + " SCRIP_CD,";
                lcSqlcommand = lcSqlcommand + " SETT_NO,";
                lcSqlcommand = lcSqlcommand + " CP_DEPOSITORY,";
                lcSqlcommand = lcSqlcommand + " DPID, CLIENTID";
                lcSqlcommand = lcSqlcommand + " FROM EXCH_ACK WHERE TRIM(BR_CD) = '" + loLdcommon.gcFirmnumber + "'";
                lcSqlcommand = lcSqlcommand + " AND TRIM(EXCHANGE_CD) = '" + Sqltext(tcExchangecode) + "'";
                lcSqlcommand = lcSqlcommand + " AND TRIM(BOOKTYPE) = '" + Sqltext(tcBooktypecode) + "'";
                lcSqlcommand = lcSqlcommand + " AND VAL_LAN = " + tnVallan + "";
                lcSqlcommand = lcSqlcommand + " AND EXCGP_DT = '" + tdExecutiondate.ToString("yyyy/MM/dd") + "'";
                lcSqlcommand = lcSqlcommand + " AND (RCV_PAY = 1 OR RCV_PAY = 2)";
                lcSqlcommand = lcSqlcommand + " AND SERIAL_NO > 0" + lcWhere1 + "";
                lcSqlcommand = lcSqlcommand + " AND QTY > 0";
                lcSqlcommand = lcSqlcommand + " AND SCRIP_CD IS NOT NULL";
                lcSqlcommand = lcSqlcommand + " AND";
                lcSqlcommand = lcSqlcommand + " TRIM(RCV_DETAILED_TYPE) = '" + lcDetailedtype + "'";
                lcSqlcommand = lcSqlcommand + " AND TRIM(DEPOSITORY) = '" + Sqltext(tcDepository) + "'";
                lcSqlcommand = lcSqlcommand + " AND TRIM(BRCD) = '" + loLdcommon.gcFirmnumber + "'";
                lcSqlcommand = lcSqlcommand + " AND SLIP_NO IS NOT NULL";
                lcSqlcommand = lcSqlcommand + " AND";
                lcSqlcommand = lcSqlcommand + " TRIM(PARTY_CD) <> '" + loLdcommon.gcFirmnumber + "'";
                lcSqlcommand = lcSqlcommand + " AND ISIN IS NOT NULL";
                lcSqlcommand = lcSqlcommand + " AND TRIM(CP_DEPOSITORY) = '" + exchangecode + "'";
                lcSqlcommand = lcSqlcommand + " AND PURPOSECODE = 1";
                // Only the exact value PARTY sorts by party first, and any other sort order puts
                // ISIN first. This set uses ISIN as the other key, while the two later sets use
                // SCRIP_CD.
                if (tcSortorder == "PARTY")
                {
                    lcSqlcommand = lcSqlcommand + " ORDER BY PARTY_CD, ISIN";
                }
                else
                {
                    lcSqlcommand = lcSqlcommand + " ORDER BY ISIN, PARTY_CD";
                }

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDatatable1);

                // scrip details looked up by scrip code
                loDatatablescrip = new DataTable();
                // The lookup ignores date, serial number and purpose, so rows from the three sets
                // can find settlement, DP and VAL_LAN details by their SCRIP_CD.
                lcSqlcommand = " SELECT DISTINCT SCRIP_CD,";
                lcSqlcommand = lcSqlcommand + " SETT_NO,";
                lcSqlcommand = lcSqlcommand + " DPID,";
                lcSqlcommand = lcSqlcommand + " CLIENTID,";
                lcSqlcommand = lcSqlcommand + " EXCHANGE_CD,";
                lcSqlcommand = lcSqlcommand + " VAL_LAN,";
                lcSqlcommand = lcSqlcommand + " BOOKTYPE,";
                lcSqlcommand = lcSqlcommand + " DEPOSITORY";
                lcSqlcommand = lcSqlcommand + " FROM EXCH_ACK WHERE TRIM(BR_CD) = '" + loLdcommon.gcFirmnumber + "'";
                lcSqlcommand = lcSqlcommand + " AND TRIM(EXCHANGE_CD) = '" + Sqltext(tcExchangecode) + "'";
                lcSqlcommand = lcSqlcommand + " AND TRIM(BOOKTYPE) = '" + Sqltext(tcBooktypecode) + "'";
                lcSqlcommand = lcSqlcommand + " AND VAL_LAN = " + tnVallan + "";
                lcSqlcommand = lcSqlcommand + " AND QTY > 0";
                lcSqlcommand = lcSqlcommand + " AND";
                lcSqlcommand = lcSqlcommand + " TRIM(RCV_DETAILED_TYPE) = '" + lcDetailedtype + "'";
                lcSqlcommand = lcSqlcommand + " AND TRIM(DEPOSITORY) = '" + Sqltext(tcDepository) + "'";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDatatablescrip);
                // Setting SCRIP_CD as the primary key needs each scrip code to appear once in the
                // result, and Rows.Find below depends on this key.
                loDatatablescrip.PrimaryKey = new DataColumn[] { loDatatablescrip.Columns["SCRIP_CD"] };

                lcExchangeoperation1 = tcExchangeoperation.Trim();
                // The settlement number and market type are set once here. They are used on every
                // pool line and on inter depository rows whose SETT_NO is 0. An operation other
                // than CD or DD leaves both empty.
                switch (lcExchangeoperation1)
                {
                    case "CD":
                        // For CD the settlement number is two characters from position 2 and two
                        // from position 7 of gcFinancialyear, then the last three digits of
                        // tnVallan padded with zeros: tnVallan 12345 gives 345, and 7 gives 007.
                        // gcFinancialyear must be at least nine characters long.
                        if (tnVallan.ToString().Trim().Length >= 3)
                        {
                            lcSettno3 = tnVallan.ToString().Trim().Substring(tnVallan.ToString().Trim().Length - 3, 3);
                            lcSettlementno = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcSettno3.PadLeft(3, '0');
                        }
                        else
                        {
                            lcSettlementno = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + tnVallan.ToString().Trim().PadLeft(3, '0');
                        }
                        // The market type is the prefix 0 plus a code for the book type: A gives
                        // 002, W1 gives 011, W2 gives 012, W3 gives 013, and any other book type
                        // gives 001.
                        lcMarkettype = "0";
                        switch (tcBooktypecode)
                        {
                            case "A":
                                lcMarkettype = lcMarkettype + "02";
                                break;
                            case "W1":
                                lcMarkettype = lcMarkettype + "11";
                                break;
                            case "W2":
                                lcMarkettype = lcMarkettype + "12";
                                break;
                            case "W3":
                                lcMarkettype = lcMarkettype + "13";
                                break;
                            default:
                                lcMarkettype = lcMarkettype + "01";
                                break;
                        }
                        break;
                    case "DD":
                        // For DD the settlement number is tnVallan as written and the market type
                        // prefix is 1, so book type A gives 102 and an unlisted book type gives
                        // 101.
                        lcSettlementno = tnVallan.ToString().Trim();
                        lcMarkettype = "1";
                        switch (tcBooktypecode)
                        {
                            case "A":
                                lcMarkettype = lcMarkettype + "02";
                                break;
                            case "W1":
                                lcMarkettype = lcMarkettype + "11";
                                break;
                            case "W2":
                                lcMarkettype = lcMarkettype + "12";
                                break;
                            case "W3":
                                lcMarkettype = lcMarkettype + "13";
                                break;
                            default:
                                lcMarkettype = lcMarkettype + "01";
                                break;
                        }
                        break;
                }

                // Counts the pool rows and sums their QTY for the header; the file is written only
                // when the count is non-zero.
                for (i = 0; i <= loDatatable1.Rows.Count - 1; i++)
                {
                    lnI = lnI + 1;
                    lnAGGQTY = lnAGGQTY + Convert.ToDouble(loDatatable1.Rows[i]["QTY"]);
                }

                if (lnI != 0)
                {
                    lcTransactiondate = tdExecutiondate.ToString("yyyyMMdd");
                    // Each name gets a random part from GetRandomFileName, so repeated runs create
                    // new files instead of reusing a fixed name.
                    lcFilename = lcFilepath + "DL" + System.IO.Path.GetRandomFileName() + ".csv";
                    try
                    {
                        // A failed delete is only recorded as a warning and the run carries on; if
                        // the file is still locked, the StreamWriter constructor below throws into
                        // the outer catch.
                        if (File.Exists(lcFilename))
                        {
                            File.Delete(lcFilename);
                        }
                    }
                    catch (Exception)
                    {
                        loLdcommon.gcWarningmessage = "Delevery File Already In Use.Create New Files By Changing The File Name At Regeneration Of Data Process." + lcFilename + "";
                    }
                    // StreamWriter creates or overwrites the file and writes UTF-8 text.
                    sw = new StreamWriter(lcFilename);
                    loDataRow = loDatatable5.NewRow();
                    loDataRow["FILENAME"] = lcFilename;
                    loDatatable5.Rows.Add(loDataRow);

                    // The header holds the record count padded to six digits, the total quantity
                    // in thousandths padded to 15, then tcDpid and POOL_CLIENTID. For 3 rows
                    // totalling 12.5 it starts 000003000000000012500.
                    lcAGGQTY = lnI.ToString().Trim().PadLeft(6, '0');
                    lcAGGQTY1 = (lnAGGQTY * 1000).ToString().PadLeft(15, '0');
                    sw.WriteLine(lcAGGQTY + lcAGGQTY1 + tcDpid + Convert.ToString(loDatatablefinal.Rows[0]["POOL_CLIENTID"]));

                    for (i = 0; i <= loDatatable1.Rows.Count - 1; i++)
                    {
                        lcClosingbalance1 = Convert.ToDouble(loDatatable1.Rows[i]["QTY"]);
                        // Every pool line uses the same CMBP_ID, right aligned in eight characters
                        // with leading spaces.
                        lcBenbankname = Convert.ToString(loDatatablefinal.Rows[0]["CMBP_ID"]).PadLeft(8, ' ');
                        // The quantity is formatted with three decimals and the point removed, as
                        // in the other two files, so it is in thousandths like the header total.
                        lcQuantity = string.Format("{0:0.000}", lcClosingbalance1).Replace(",", "");
                        // For example, 150 becomes 150.000 and then 150000, and 2.5 becomes 2500,
                        // before padding to 15 digits. In a culture whose decimal mark is a comma,
                        // Replace removes that mark and IndexOf finds no point, which gives the
                        // same digits.
                        lnPosition = lcQuantity.IndexOf('.');
                        if (lnPosition > 0)
                        {
                            lcQuantity = lcQuantity.Substring(0, lnPosition) + lcQuantity.Substring(lnPosition + 1, 3);
                        }
                        lcQuantity = lcQuantity.PadLeft(15, '0');
                        // The ISIN is trimmed and left padded with zeros to 15 characters.
                        lcISIN = loDatatable1.Rows[i]["ISIN"].ToString().Trim().PadLeft(15, '0');

                        // Each pool line has the date as yyyyMMdd, CC_ID, party code, quantity,
                        // the letter D, CMBP_ID, market type, settlement number and ISIN, with no
                        // separators.
                        sw.WriteLine(lcTransactiondate + Convert.ToString(loDatatablefinal.Rows[0]["CC_ID"]).Trim() + Convert.ToString(loDatatable1.Rows[i]["PARTY_CD"]) + lcQuantity + "D" + lcBenbankname + lcMarkettype + lcSettlementno + lcISIN);
                    }
                    sw.Close();
                    // The success text is set only when a file is written; if every set is empty,
                    // gcErrormessage keeps the OK status left by the last lookup call.
                    loLdcommon.gcErrormessage = "OK Files Generated Successfully.";
                }

                // inter depository records
                loDatatabledel = new DataTable();
                lcSqlcommand = " SELECT EXCHGAP_ID,";
                lcSqlcommand = lcSqlcommand + " EXCGP_DT,";
                lcSqlcommand = lcSqlcommand + " PARTY_CD,";
                lcSqlcommand = lcSqlcommand + " SLIP_NO,";
                lcSqlcommand = lcSqlcommand + " VAL_LAN,";
                lcSqlcommand = lcSqlcommand + " ISIN,";
                lcSqlcommand = lcSqlcommand + " QTY,";
                lcSqlcommand = lcSqlcommand + " EXCHANGE_CD,";
                lcSqlcommand = lcSqlcommand + " BRCD,";
                lcSqlcommand = lcSqlcommand + " FNYR,";
                lcSqlcommand = lcSqlcommand + " RCV_DETAILED_TYPE,";
                lcSqlcommand = lcSqlcommand + " RCV_PAY,";
                lcSqlcommand = lcSqlcommand + " PURPOSECODE,";
                lcSqlcommand = lcSqlcommand + " BOOKTYPE,";
                lcSqlcommand = lcSqlcommand + " SCRIP_CD,";
                lcSqlcommand = lcSqlcommand + " SETT_NO,";
                lcSqlcommand = lcSqlcommand + " CP_DEPOSITORY,";
                lcSqlcommand = lcSqlcommand + " DPID, CLIENTID";
                lcSqlcommand = lcSqlcommand + " FROM EXCH_ACK WHERE TRIM(BR_CD) = '" + loLdcommon.gcFirmnumber + "'";
                lcSqlcommand = lcSqlcommand + " AND TRIM(EXCHANGE_CD) = '" + Sqltext(tcExchangecode) + "'";
                lcSqlcommand = lcSqlcommand + " AND TRIM(BOOKTYPE) = '" + Sqltext(tcBooktypecode) + "'";
                lcSqlcommand = lcSqlcommand + " AND VAL_LAN = " + tnVallan + "";
                lcSqlcommand = lcSqlcommand + " AND EXCGP_DT = '" + tdExecutiondate.ToString("yyyy/MM/dd") + "'";
                lcSqlcommand = lcSqlcommand + " AND (RCV_PAY = 1 OR RCV_PAY = 2)";
                lcSqlcommand = lcSqlcommand + " AND SERIAL_NO > 0" + lcWhere1 + "";
                lcSqlcommand = lcSqlcommand + " AND QTY > 0";
                lcSqlcommand = lcSqlcommand + " AND SCRIP_CD IS NOT NULL";
                lcSqlcommand = lcSqlcommand + " AND";
                lcSqlcommand = lcSqlcommand + " TRIM(RCV_DETAILED_TYPE) = '" + lcDetailedtype + "'";
                lcSqlcommand = lcSqlcommand + " AND TRIM(DEPOSITORY) = '" + Sqltext(tcDepository) + "'";
                lcSqlcommand = lcSqlcommand + " AND TRIM(BRCD) = '" + loLdcommon.gcFirmnumber + "'";
                lcSqlcommand = lcSqlcommand + " AND SLIP_NO IS NOT NULL";
                lcSqlcommand = lcSqlcommand + " AND";
                lcSqlcommand = lcSqlcommand + " TRIM(PARTY_CD) <> '" + loLdcommon.gcFirmnumber + "'";
                lcSqlcommand = lcSqlcommand + " AND ISIN IS NOT NULL";
                // This query keeps the same filters as the pool query, except that CP_DEPOSITORY
                // must differ from exchangecode.
                lcSqlcommand = lcSqlcommand + " AND TRIM(CP_DEPOSITORY) <> '" + exchangecode + "'";
                lcSqlcommand = lcSqlcommand + " AND PURPOSECODE = 1";
                if (tcSortorder == "PARTY")
                {
                    lcSqlcommand = lcSqlcommand + " ORDER BY PARTY_CD, SCRIP_CD";
                }
                else
                {
                    lcSqlcommand = lcSqlcommand + " ORDER BY SCRIP_CD, PARTY_CD";
                }

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDatatabledel);

                // The counters are reset so this header reflects only the inter depository rows.
                lnI = 0;
                lnAGGQTY2 = 0;
                for (i = 0; i <= loDatatabledel.Rows.Count - 1; i++)
                {
                    lnI = lnI + 1;
                    lnAGGQTY2 = lnAGGQTY2 + Convert.ToDouble(loDatatabledel.Rows[i]["QTY"]);
                }

                if (lnI != 0)
                {
                    lcTransactiondate = tdExecutiondate.ToString("yyyyMMdd");
                    // This file name also carries tcDpid after the CC prefix.
                    lcFilename = lcFilepath + "CC" + tcDpid + System.IO.Path.GetRandomFileName() + ".csv";
                    try
                    {
                        if (File.Exists(lcFilename))
                        {
                            File.Delete(lcFilename);
                        }
                    }
                    catch (Exception)
                    {
                        loLdcommon.gcWarningmessage = "Delevery File Already In Use.Create New Files By Changing The File Name At Regeneration Of Data Process." + lcFilename + "";
                    }
                    sw = new StreamWriter(lcFilename);
                    loDataRow = loDatatable5.NewRow();
                    loDataRow["FILENAME"] = lcFilename;
                    loDatatable5.Rows.Add(loDataRow);

                    lcAGGQTY = lnI.ToString().Trim().PadLeft(6, '0');
                    lcAGGQTY2 = (lnAGGQTY2 * 1000).ToString().PadLeft(15, '0');
                    // Only the first eight characters of tcDpid go into this header, so tcDpid
                    // must be at least eight characters long.
                    sw.WriteLine(lcAGGQTY + lcAGGQTY2 + tcDpid.Substring(0, 8) + Convert.ToString(loDatatablefinal.Rows[0]["POOL_CLIENTID"]));

                    for (i = 0; i <= loDatatabledel.Rows.Count - 1; i++)
                    {
                        // A row whose scrip code is missing from the lookup gets no detail line,
                        // although it was already counted in the header count and total.
                        loDataRowfound = loDatatablescrip.Rows.Find(new object[] { Convert.ToInt32(loDatatabledel.Rows[i]["SCRIP_CD"]) });

                        if (loDataRowfound != null)
                        {
                            // The quantity uses the same formatting as the pool file, but the QTY
                            // value is formatted directly instead of through a double.
                            lcQuantity = string.Format("{0:0.000}", loDatatabledel.Rows[i]["QTY"]).Replace(",", "");
                            lnPosition = lcQuantity.IndexOf('.');
                            if (lnPosition > 0)
                            {
                                lcQuantity = lcQuantity.Substring(0, lnPosition) + lcQuantity.Substring(lnPosition + 1, 3);
                            }
                            lcQuantity = lcQuantity.PadLeft(15, '0');
                            lcISIN = loDatatabledel.Rows[i]["ISIN"].ToString().Trim().PadLeft(15, '0');

                            // The row's own settlement number is used only when its SETT_NO is
                            // non-zero. For CD it is rebuilt with the financial year characters,
                            // and for any other operation it is SETT_NO as stored.
                            lcSettlementno1 = "";
                            if (Convert.ToInt32(loDatatabledel.Rows[i]["SETT_NO"]) != 0)
                            {
                                if (tcExchangeoperation.Trim() == "CD")
                                {
                                    // With six or more characters only the last three are kept, so
                                    // 1234567 gives 567; shorter values are padded to at least
                                    // three, so 45 gives 045.
                                    if (Convert.ToString(loDatatabledel.Rows[i]["SETT_NO"]).Trim().Length >= 6)
                                    {
                                        lcSettno3 = Convert.ToString(loDatatabledel.Rows[i]["SETT_NO"]).Trim().Substring(Convert.ToString(loDatatabledel.Rows[i]["SETT_NO"]).Trim().Length - 3, 3);
                                        lcSettlementno1 = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcSettno3.Trim().PadLeft(3, '0');
                                    }
                                    else
                                    {
                                        lcSettlementno1 = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + Convert.ToString(loDatatabledel.Rows[i]["SETT_NO"]).Trim().PadLeft(3, '0');
                                    }
                                }
                                else
                                {
                                    lcSettlementno1 = Convert.ToString(loDatatabledel.Rows[i]["SETT_NO"]).Trim();
                                }
                            }

                            // The client code comes from the scrip lookup row. VAL_LAN 7 or 17
                            // uses that row's DPID and CLIENTID. Otherwise a scrip SETT_NO of 0
                            // uses the pool DP and client ids, and any other SETT_NO uses CC_ID.
                            if (Convert.ToInt32(loDataRowfound["VAL_LAN"]) != 7 && Convert.ToInt32(loDataRowfound["VAL_LAN"]) != 17)
                            {
                                if (Convert.ToInt32(loDataRowfound["SETT_NO"]) == 0)
                                {
                                    lcClientcode = Convert.ToString(loDatatablefinal.Rows[0]["POOL_DPID"]).Trim() + Convert.ToString(loDatatablefinal.Rows[0]["POOL_CLIENTID"]);
                                }
                                else
                                {
                                    lcClientcode = Convert.ToString(loDatatablefinal.Rows[0]["CC_ID"]).Trim();
                                }
                            }
                            else
                            {
                                lcClientcode = Convert.ToString(loDataRowfound["DPID"]).Trim() + Convert.ToString(loDataRowfound["CLIENTID"]);
                            }

                            // The beneficiary field is the row's own DPID and CLIENTID when its
                            // SETT_NO is 0, and CC_ID otherwise.
                            if (Convert.ToInt32(loDatatabledel.Rows[i]["SETT_NO"]) == 0)
                            {
                                lcBenbankid = Convert.ToString(loDatatabledel.Rows[i]["DPID"]).Trim() + Convert.ToString(loDatatabledel.Rows[i]["CLIENTID"]).Trim();
                            }
                            else
                            {
                                lcBenbankid = Convert.ToString(loDatatablefinal.Rows[0]["CC_ID"]).Trim();
                            }

                            // The fixed layout is date, client code, party, quantity, D,
                            // beneficiary, 11 spaces, market type, settlement number, ISIN, 17
                            // zeros, A and 94 trailing spaces. A zero SETT_NO falls back to the
                            // settlement number built from tnVallan.
                            sw.WriteLine(lcTransactiondate + lcClientcode + Convert.ToString(loDatatabledel.Rows[i]["PARTY_CD"]) + lcQuantity + "D" + lcBenbankid
                                + new string(' ', 4) + new string(' ', 7) + lcMarkettype
                                + (Convert.ToInt32(loDatatabledel.Rows[i]["SETT_NO"]) == 0 ? lcSettlementno : lcSettlementno1)
                                + lcISIN + new string('0', 2) + new string('0', 15) + "A" + new string(' ', 94));
                        }
                    }
                    sw.Close();
                    loLdcommon.gcErrormessage = "OK Files Generated Successfully.";
                }

                // intra depository records
                loDatatable2 = new DataTable();
                lcSqlcommand = " SELECT EXCHGAP_ID,";
                lcSqlcommand = lcSqlcommand + " EXCGP_DT,";
                lcSqlcommand = lcSqlcommand + " PARTY_CD,";
                lcSqlcommand = lcSqlcommand + " SLIP_NO,";
                lcSqlcommand = lcSqlcommand + " VAL_LAN,";
                lcSqlcommand = lcSqlcommand + " ISIN,";
                lcSqlcommand = lcSqlcommand + " QTY,";
                lcSqlcommand = lcSqlcommand + " EXCHANGE_CD,";
                lcSqlcommand = lcSqlcommand + " BRCD,";
                lcSqlcommand = lcSqlcommand + " FNYR,";
                lcSqlcommand = lcSqlcommand + " RCV_DETAILED_TYPE,";
                lcSqlcommand = lcSqlcommand + " RCV_PAY,";
                lcSqlcommand = lcSqlcommand + " PURPOSECODE,";
                lcSqlcommand = lcSqlcommand + " BOOKTYPE,";
                lcSqlcommand = lcSqlcommand + " SCRIP_CD,";
                lcSqlcommand = lcSqlcommand + " SETT_NO,";
                lcSqlcommand = lcSqlcommand + " CP_DEPOSITORY,";
                lcSqlcommand = lcSqlcommand + " DPID, CLIENTID";
                lcSqlcommand = lcSqlcommand + " FROM EXCH_ACK WHERE TRIM(BR_CD) = '" + loLdcommon.gcFirmnumber + "'";
                lcSqlcommand = lcSqlcommand + " AND TRIM(EXCHANGE_CD) = '" + Sqltext(tcExchangecode) + "'";
                lcSqlcommand = lcSqlcommand + " AND TRIM(BOOKTYPE) = '" + Sqltext(tcBooktypecode) + "'";
                lcSqlcommand = lcSqlcommand + " AND VAL_LAN = " + tnVallan + "";
                lcSqlcommand = lcSqlcommand + " AND EXCGP_DT = '" + tdExecutiondate.ToString("yyyy/MM/dd") + "'";
                lcSqlcommand = lcSqlcommand + " AND (RCV_PAY = 1 OR RCV_PAY = 2)";
                lcSqlcommand = lcSqlcommand + " AND SERIAL_NO > 0" + lcWhere1 + "";
                lcSqlcommand = lcSqlcommand + " AND QTY > 0";
                lcSqlcommand = lcSqlcommand + " AND SCRIP_CD IS NOT NULL";
                lcSqlcommand = lcSqlcommand + " AND";
                lcSqlcommand = lcSqlcommand + " TRIM(RCV_DETAILED_TYPE) = '" + lcDetailedtype + "'";
                lcSqlcommand = lcSqlcommand + " AND TRIM(DEPOSITORY) = '" + Sqltext(tcDepository) + "'";
                lcSqlcommand = lcSqlcommand + " AND TRIM(BRCD) = '" + loLdcommon.gcFirmnumber + "'";
                lcSqlcommand = lcSqlcommand + " AND SLIP_NO IS NOT NULL";
                lcSqlcommand = lcSqlcommand + " AND";
                lcSqlcommand = lcSqlcommand + " TRIM(PARTY_CD) <> '" + loLdcommon.gcFirmnumber + "'";
                lcSqlcommand = lcSqlcommand + " AND ISIN IS NOT NULL";
                // Unlike the other two queries, this one takes PURPOSECODE 2 and has no
                // CP_DEPOSITORY filter, so rows of either depository come in and are told apart
                // line by line below.
                lcSqlcommand = lcSqlcommand + " AND PURPOSECODE = 2";
                if (tcSortorder == "PARTY")
                {
                    lcSqlcommand = lcSqlcommand + " ORDER BY PARTY_CD, SCRIP_CD";
                }
                else
                {
                    lcSqlcommand = lcSqlcommand + " ORDER BY SCRIP_CD, PARTY_CD";
                }

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDatatable2);

                lnI = 0;
                lnAGGQTY2 = 0;
                for (i = 0; i <= loDatatable2.Rows.Count - 1; i++)
                {
                    lnI = lnI + 1;
                    lnAGGQTY2 = lnAGGQTY2 + Convert.ToDouble(loDatatable2.Rows[i]["QTY"]);
                }

                if (lnI != 0)
                {
                    lcTransactiondate = tdExecutiondate.ToString("yyyyMMdd");
                    // The DR file name has no tcDpid in it, unlike the CC file.
                    lcFilename = lcFilepath + "DR" + System.IO.Path.GetRandomFileName() + ".csv";
                    try
                    {
                        if (File.Exists(lcFilename))
                        {
                            File.Delete(lcFilename);
                        }
                    }
                    catch (Exception)
                    {
                        loLdcommon.gcWarningmessage = "Delevery File Already In Use.Create New Files By Changing The File Name At Regeneration Of Data Process." + lcFilename + "";
                    }
                    sw = new StreamWriter(lcFilename);
                    loDataRow = loDatatable5.NewRow();
                    loDataRow["FILENAME"] = lcFilename;
                    loDatatable5.Rows.Add(loDataRow);

                    lcAGGQTY = lnI.ToString().Trim().PadLeft(6, '0');
                    lcAGGQTY2 = (lnAGGQTY2 * 1000).ToString().Trim().PadLeft(15, '0');
                    // tcDpid is trimmed here before its first eight characters are taken, so it
                    // must still be at least eight characters long after trimming.
                    sw.WriteLine(lcAGGQTY + lcAGGQTY2 + tcDpid.Trim().Substring(0, 8) + Convert.ToString(loDatatablefinal.Rows[0]["POOL_CLIENTID"]));

                    for (i = 0; i <= loDatatable2.Rows.Count - 1; i++)
                    {
                        loDataRowfound = loDatatablescrip.Rows.Find(new object[] { Convert.ToInt32(loDatatable2.Rows[i]["SCRIP_CD"]) });

                        if (loDataRowfound != null)
                        {
                            lcQuantity = string.Format("{0:0.000}", loDatatable2.Rows[i]["QTY"]).Replace(",", "");
                            lnPosition = lcQuantity.IndexOf('.');
                            if (lnPosition > 0)
                            {
                                lcQuantity = lcQuantity.Substring(0, lnPosition) + lcQuantity.Substring(lnPosition + 1, 3);
                            }
                            lcQuantity = lcQuantity.PadLeft(15, '0');
                            lcISIN = loDatatable2.Rows[i]["ISIN"].ToString().Trim().PadLeft(15, '0');

                            // A blank DPID on the scrip row gives the pool DP and client ids.
                            // Otherwise VAL_LAN 7 or 17 uses the scrip row's DPID and CLIENTID,
                            // and other values use CC_ID without trimming.
                            if (!string.IsNullOrWhiteSpace(Convert.ToString(loDataRowfound["DPID"])))
                            {
                                if (Convert.ToInt32(loDataRowfound["VAL_LAN"]) != 7 && Convert.ToInt32(loDataRowfound["VAL_LAN"]) != 17)
                                {
                                    lcClientcode = Convert.ToString(loDatatablefinal.Rows[0]["CC_ID"]);
                                }
                                else
                                {
                                    lcClientcode = Convert.ToString(loDataRowfound["DPID"]).Trim() + Convert.ToString(loDataRowfound["CLIENTID"]);
                                }
                            }
                            else
                            {
                                lcClientcode = Convert.ToString(loDatatablefinal.Rows[0]["POOL_DPID"]).Trim() + Convert.ToString(loDatatablefinal.Rows[0]["POOL_CLIENTID"]);
                            }

                            // The row's CLIENTID is written only for rows of another depository
                            // that have a non-blank client id; otherwise eight spaces keep the
                            // field width.
                            if (Convert.ToString(loDatatable2.Rows[i]["CP_DEPOSITORY"]) != exchangecode && !string.IsNullOrWhiteSpace(Convert.ToString(loDatatable2.Rows[i]["CLIENTID"])))
                            {
                                lcBenbankid = Convert.ToString(loDatatable2.Rows[i]["CLIENTID"]).Trim();
                            }
                            else
                            {
                                lcBenbankid = new string(' ', 8);
                            }

                            // For another depository the row's DPID follows; for the same
                            // depository the first eight characters of CC_DPID are used, so it
                            // must be at least eight characters long.
                            if (Convert.ToString(loDatatable2.Rows[i]["CP_DEPOSITORY"]) != exchangecode)
                            {
                                lcClienttype = Convert.ToString(loDatatable2.Rows[i]["DPID"]).Trim();
                            }
                            else
                            {
                                lcClienttype = Convert.ToString(loDatatablefinal.Rows[0]["CC_DPID"]).Substring(0, 8);
                            }

                            // The layout is date, client code, party, quantity, D, client id
                            // field, DP id field, 22 spaces, ISIN, 17 zeros, A and 94 trailing
                            // spaces; unlike the other files, these lines have no market type or
                            // settlement number.
                            sw.WriteLine(lcTransactiondate + lcClientcode + Convert.ToString(loDatatable2.Rows[i]["PARTY_CD"]) + lcQuantity + "D" + lcBenbankid + lcClienttype
                                + new string(' ', 11) + new string(' ', 2) + new string(' ', 2) + new string(' ', 7)
                                + lcISIN + new string('0', 2) + new string('0', 15) + "A" + new string(' ', 94));
                        }
                    }
                    sw.Close();
                    loLdcommon.gcErrormessage = "OK Files Generated Successfully.";
                }

                // All three query tables are returned even when they are empty and no file was
                // written for them; the file list comes last.
                DataTableCollection loDatatableCol = loDataset.Tables;
                loDatatableCol.Add(loDatatable1);
                loDatatableCol.Add(loDatatabledel);
                loDatatableCol.Add(loDatatable2);
                loDatatableCol.Add(loDatatable5);

                return loDataset;
            }
            catch (Exception lo)
            {
                string lcStrackst = string.Empty;
                // The pattern finds a colon, a backslash and a word, as in a drive path in the
                // stack trace. The kept text starts six characters after the start of that match,
                // and it stays empty when no match is found or the match is at position 0.
                if (Regex.IsMatch(lo.StackTrace, @"([\:][\\])([\w]+)"))
                {
                    if ((Regex.Match(lo.StackTrace, @"([\:][\\])([\w]+)").Index > 0))
                    {
                        lcStrackst = lo.StackTrace.Substring((Regex.Match(lo.StackTrace, @"([\:][\\])([\w]+)").Index + 6));
                    }
                }

                // The message joins the exception text, the method name taken by reflection, and
                // the shortened stack trace after an opening bracket.
                loLdcommon.gcErrormessage = "Error While  " + lo.Message + Environment.NewLine + " : " + System.Reflection.MethodBase.GetCurrentMethod().Name + "[" + lcStrackst;

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // The failure is logged with the full stack trace, the firm number, and the user
                // id joined directly with the login IP address.
                loLdcommon.WriteToErrorLog("Error Information From .Net", lo.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, string.Concat(loLdcommon.gcUserid, loLdcommon.gcLoginipaddress), "");

                return null;
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal. Null comes
        /// back unchanged, and string concatenation then adds nothing between the quotes.
        /// </summary>
        private static string Sqltext(string tcValue)
        {
            if (tcValue == null)
            {
                return tcValue;
            }
            return tcValue.Replace("'", "''");
        }
    }
}
