/*
 * Builds a filtered list of beneficiary holdings and pending payments for one exchange, book type
 * and settlement, plus a per-client margin summary, and returns both as a DataSet. It validates
 * the platform, the open connection and every date and amount argument against the settlement
 * master and setup parameters fetched through the passed-in library objects. If an index XML file
 * exists, its rows are bulk-inserted into frombotwise_idx and later used to narrow the main query.
 * It then builds a large Oracle union query, fills it, sorts it, and optionally prunes and
 * annotates it with margin figures. Every failure is reported through loLdcommon.gcErrormessage,
 * the shared connection is closed when open, and null is returned.
 */
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using Oracle.ManagedDataAccess.Client;
using Microsoft.VisualBasic;
using System.Collections.Generic;
using System.Linq;

namespace beneficiarytoclient {
    public partial class bentoclient {
        /// <summary>
        /// On success, returns a DataSet whose first table is the sorted holdings list and whose
        /// second is the margin summary; on any failure it returns null and leaves the reason in
        /// loLdcommon.gcErrormessage. The caller must pass loLdcommon with gcConn already open,
        /// because every query runs on that shared connection. The method closes gcConn on every
        /// exit except when the connection was not open to begin with, so the caller has to reopen
        /// it before any further call.
        /// </summary>
        public DataSet beneficiarytoclient(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement,
            int tnAngleselection, DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, int tnHaircut, DateTime tdTransferdate,
            DateTime tdPayoutdate, DateTime tdTodaydate, DateTime tdHoldingupto, DateTime tdExecutiondate, string tcBendetails, string tcBackend,
            Int16 tnDisplayledgerbalances, Int16 tnClearbalance, Int16 tnIgnorefirmnumber, Int16 tnIncludefobal, string tcBranchFilter, string tcStatus,
            Int16 tnProcessrequest, Ldcommon.ldclasslibrary loLdcommon, string tcDematdetails, string tcDpid, string tcBencolldetails, string tcGrossdetails,
            int tnIncludemargin, string tcFirmfilter, int tnMarformula, Ldcommon.ldclasslibrary loAldeRia, Ldcommon.ldclasslibrary loLdmasters, int tnIsincheck,
            DateTime tdPledgedate, int tnTransfermodeclearance, string tcBenidxmlfile, int tnDonotSquareoff, int tnShortageacrossproduct) {

            // The platform check only applies on a 64-bit operating system, where a 32-bit process
            // is rejected. On a 32-bit operating system no check is made and execution continues.
            if (Environment.Is64BitOperatingSystem) {
                if (!(Environment.Is64BitProcess)) {
                    loLdcommon.gcErrormessage = "1sy001Add-on requires 64 bit environment!";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
            }


            // No Close call is made here because the connection is already not open; every later
            // early exit does close it.
            if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open) {
                loLdcommon.gcErrormessage = "9cu001Database connection is not open.";
                return null;
            }

            // When firm numbers are ignored, tcFirmfilter later becomes a SQL IN list for the
            // ledger-balance branch, so it must be non-empty before any query is built.
            if (tnIgnorefirmnumber == 1) {
                if (string.IsNullOrEmpty(tcFirmfilter)) {
                    loLdcommon.gcErrormessage = "3eb324Valid firm numbers not specified. Unable to proceed!";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
            }

            // loDS stays empty until the end, when the sorted result table and the margin table
            // are added in that order. loDT is replaced by a sorted copy after the fill, so
            // anything holding the original reference would see the unsorted rows.
            var loDS = new DataSet();
            var loDT = new DataTable();
            var loSettlement = new DataTable();
            var loSetuppara = new DataTable();
            var loDpmaster = new DataTable();
            var loBenmaster = new DataTable();
            var lcCmdtext = string.Empty;
            int lnRetvalue;
            bool llIdxFileExists;

            OracleCommand loCmd;
            OracleTransaction loTransaction;
            DataTable loIdxtable;
            List<string> loBsecodelist, loScripcodelist, loPancodelist, loFrombotcodelist;
            List<double> loIdxqtylist;
            List<int> loDematlist;
            List<string> loDematreflist;
            List<string> loMatreflist;
            List<int> loModdiflist;

            int lnIdxrow, lnRowindex;
            OracleParameter p_bsecode;
            OracleParameter p_scripcode;
            OracleParameter p_pancode;
            OracleParameter p_frombotcode;
            OracleParameter p_idxqty;
            OracleParameter p_dematrefcode;
            OracleParameter p_dmat;
            OracleParameter p_modifreason;
            int lnSubbranchho, lnSubbranchcode;
            bool llNegativeback;
            DataTable loUserfilter;
            string lcBranchhocon;
            string lcBranchcodecon;
            string lcFamilycon;
            string lcSubbroker;
            string lcBranchcode;
            string lcSubbranchcode;
            string lcSubbranchho;
            string lcBranchfiltercon;
            string lcAdditionalcmd;
            string lcFobalcon;
            int lnFilledrows;
            DateTime ldDate1;
            DateTime ldDate2;
            DataRow[] lrow;
            int lnIndex;
            // Any exception from here on, including conversion errors on result columns or
            // database errors, is handled by the catch block at the end. That block logs the last
            // command text and returns null.
            try {
                // lnRetvalue is first passed as a selector to getSettlementmaster. It is then
                // reused for the lock status result and for discarded fill counts, so its value
                // here carries no meaning beyond this call.
                lnRetvalue = 5;
                loSettlement = loAldeRia.getSettlementmaster(tnDatasessionid, lnRetvalue, tcExchangecode, tcBooktypecode, tnSettlement, System.DateTime.Now, loLdcommon);
                // The helper signals success by starting gcErrormessage with "OK"; any other
                // prefix means the helper has already written its own error text, which is kept. A
                // message shorter than two characters would make Substring throw, and the catch
                // block would report that instead.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK") {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }

                // A settlement lookup that returns no row is treated as an invalid exchange, book
                // type or settlement combination. The begin and end dates of row 0 are read
                // further down, so that row must exist.
                if ((loSettlement.Rows.Count == 0)) {
                    loLdcommon.gcErrormessage = "Entered exchange / booktype / settlement code not found in settlement master!!!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
                // This compares full DateTime values, time of day included. An effective date
                // equal to tdFinupto passes.
                if ((tdEffectivedate > tdFinupto)) {
                    loLdcommon.gcErrormessage = "Query from date cannot be greater than financial period date!!!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }

                // The transfer date is compared by calendar day only, and both settlement bounds
                // are inclusive. A transfer on the begindate or the enddate passes, and a transfer
                // one day outside either bound is rejected.
                if ((tdTransferdate.Date < Convert.ToDateTime(loSettlement.Rows[0]["begindate"])
                    || tdTransferdate.Date > Convert.ToDateTime(loSettlement.Rows[0]["enddate"]))) {
                    loLdcommon.gcErrormessage = "Transfer date not in the exchange settlement period!!!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }

                // The payout date may lie up to three days before today. If today is day T, a
                // payout on T-3 at the same time of day passes and one on T-4 fails. The
                // comparison keeps the time component of tdTodaydate.
                if (tdPayoutdate < tdTodaydate.AddDays(-3)) {
                    loLdcommon.gcErrormessage = "Payout date cannot be lesser than today date!!!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }

                // Setup parameters supply the financial-period window. Only row 0's begindate and
                // enddate are used, and they are read without a row-count check.
                loSetuppara = loLdcommon.getsetupparameters(tnDatasessionid, 1);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK") {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
                // tdFinupto, tdHoldingupto and tdExecutiondate must each fall inside the financial
                // period by calendar day, with inclusive bounds. The first two failures share the
                // same message text.
                if ((tdFinupto.Date < Convert.ToDateTime(loSetuppara.Rows[0]["begindate"]) || tdFinupto.Date > Convert.ToDateTime(loSetuppara.Rows[0]["enddate"]))) {
                    loLdcommon.gcErrormessage = "Query from date not in the financial period date!!!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
                if ((tdHoldingupto.Date < Convert.ToDateTime(loSetuppara.Rows[0]["begindate"]) || tdHoldingupto.Date > Convert.ToDateTime(loSetuppara.Rows[0]["enddate"]))) {
                    loLdcommon.gcErrormessage = "Query from date not in the financial period date!!!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
                if ((tdExecutiondate.Date < Convert.ToDateTime(loSetuppara.Rows[0]["begindate"]) || tdExecutiondate.Date > Convert.ToDateTime(loSetuppara.Rows[0]["enddate"]))) {
                    loLdcommon.gcErrormessage = "Execustion date not in the financial period date!!!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
                // Unlike the three checks above, the payout date is compared with its time of day
                // included. A payout stamped later on the enddate than the stored enddate value
                // falls outside the window.
                if ((tdPayoutdate < Convert.ToDateTime(loSetuppara.Rows[0]["begindate"]) || tdPayoutdate > Convert.ToDateTime(loSetuppara.Rows[0]["enddate"]))) {
                    loLdcommon.gcErrormessage = "Payout date not in the financial date!!!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }

                // Zero is accepted for both the ignore amount and the haircut; only negative
                // values stop the run.
                if (tnIgnoreamount < 0) {
                    loLdcommon.gcErrormessage = "Ignore amount cannot be negative!!!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
                if (tnHaircut < 0) {
                    loLdcommon.gcErrormessage = "Haircut cannot be negative!!!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }


                // A return of 0 from checklockstatus stops the run. No message is set at this
                // point, so whatever text the helper left in gcErrormessage is what the caller
                // sees.
                lnRetvalue = loLdcommon.checklockstatus("80", tcExchangecode, tcBooktypecode, tnSettlement, "15", DateAndTime.Now, false);
                if (lnRetvalue == 0) {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }


                // The three selection strings are compared to string.Empty, so only an exact empty
                // string is rejected here; a null passes this check. tcDematdetails is later
                // appended verbatim into the holdings subqueries.
                if ((tcBendetails == string.Empty) || (tcDematdetails == string.Empty) || (tcBencolldetails == string.Empty)) {
                    loLdcommon.gcErrormessage = "Check the selection window data streams!!!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }


                // Each single quote in the DP id is doubled before it is embedded in the filter
                // text; for example A'B becomes A''B. A null id is treated as empty. This helper
                // reports success with a "00" prefix rather than "OK".
                loDpmaster = loLdmasters.getdpmaster(1, tnDatasessionid, "dpid", "dpmaster.dpid = '" + (tcDpid ?? string.Empty).Replace("'", "''") + "'", "", tcBackend, loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "00") {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
                if (loDpmaster.Rows.Count == 0) {
                    loLdcommon.gcErrormessage = "Given dpid " + tcDpid + " not found in Dp code master!!!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }


                // tcBendetails is passed through as the beneficiary-master filter. An empty result
                // is treated as an error even though the returned rows are not used again in this
                // method.
                loBenmaster = loAldeRia.getBenmaster(1, tnDatasessionid, "firmnumber,bencoll.settlementtype,bencoll.settlementno,dpgeneral.transpaytype", tcBendetails, "", tcBackend, loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK") {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
                if (loBenmaster.Rows.Count == 0) {
                    loLdcommon.gcErrormessage = "No benficiaries matching the selected accounts!!!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }


                // llIdxFileExists records whether the index file was found. It later switches the
                // main query to require matching frombotwise_idx rows, so a missing file silently
                // widens the selection instead of failing. File.Exists returns false for a null or
                // empty path.
                llIdxFileExists = false;
                if (File.Exists(tcBenidxmlfile)) {
                    llIdxFileExists = true;
                    loCmd = loLdcommon.gcConn.CreateCommand();
                    loTransaction = null;
                    // The bulk insert runs under a transaction begun on the shared connection. The
                    // SELECT queries that follow run on the same connection.
                    loTransaction = loLdcommon.gcConn.BeginTransaction();
                    loCmd.Transaction = loTransaction;
                    loIdxtable = new DataTable();

                    // The reader prohibits DTD processing and resolves no external resources, so a
                    // file that contains a DTD makes ReadXml throw and the run ends in the catch
                    // block. ReadXml infers the table's columns from the file, so every column
                    // read below must be present.
                    if (!string.IsNullOrWhiteSpace(tcBenidxmlfile)) {
                        var loXmlsettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                        using (var loXmlreader = XmlReader.Create(tcBenidxmlfile, loXmlsettings)) {
                            loIdxtable.ReadXml(loXmlreader);
                        }
                    }

                    // The nine lists are parallel: position i in each describes the same distinct
                    // index row. loBsecodelist holds only the concatenated duplicate key. The
                    // values themselves go into the other lists under offset names; for example,
                    // loScripcodelist holds bsecode and loMatreflist holds pancode.
                    loBsecodelist = new List<string>();
                    loScripcodelist = new List<string>();
                    loPancodelist = new List<string>();
                    loMatreflist = new List<string>();
                    loFrombotcodelist = new List<string>();
                    loIdxqtylist = new List<double>();
                    loDematlist = new List<int>();
                    loDematreflist = new List<string>();
                    loModdiflist = new List<int>();

                    // In mode 50 the duplicate key also includes dmat and tmat. In every other
                    // mode it is bsecode, scripcode, pancode and frombotcode only. IndexOf scans
                    // the whole key list for each row, so the work grows with the square of the
                    // row count.
                    for (lnIdxrow = 0; lnIdxrow <= loIdxtable.Rows.Count - 1; lnIdxrow++) {
                        if (tnAngleselection == 50) {
                            // The key is a plain concatenation with no separator. For example,
                            // bsecode X1, scripcode S, pancode P, frombotcode F, dmat 2 and tmat T
                            // give X1SPF2T. Different field splits that concatenate to the same
                            // text count as duplicates.
                            lnRowindex = loBsecodelist.IndexOf(Convert.ToString(loIdxtable.Rows[lnIdxrow]["bsecode"]) + Convert.ToString(loIdxtable.Rows[lnIdxrow]["scripcode"]) +
                                Convert.ToString(loIdxtable.Rows[lnIdxrow]["pancode"]) + Convert.ToString(loIdxtable.Rows[lnIdxrow]["frombotcode"]) + Convert.ToInt32(loIdxtable.Rows[lnIdxrow]["dmat"]) +
                                Convert.ToString(loIdxtable.Rows[lnIdxrow]["tmat"]));

                            // Only the first row for a key is kept. Later duplicates are dropped
                            // entirely, so their idxqty is neither summed nor used.
                            if (lnRowindex < 0) {
                                loBsecodelist.Add(Convert.ToString(loIdxtable.Rows[lnIdxrow]["bsecode"]) + Convert.ToString(loIdxtable.Rows[lnIdxrow]["scripcode"]) +
                                    Convert.ToString(loIdxtable.Rows[lnIdxrow]["pancode"]) + Convert.ToString(loIdxtable.Rows[lnIdxrow]["frombotcode"]) + Convert.ToInt32(loIdxtable.Rows[lnIdxrow]["dmat"]) +
                                      Convert.ToString(loIdxtable.Rows[lnIdxrow]["tmat"]));
                                loScripcodelist.Add(Convert.ToString(loIdxtable.Rows[lnIdxrow]["bsecode"]));
                                loPancodelist.Add(Convert.ToString(loIdxtable.Rows[lnIdxrow]["scripcode"]));
                                loMatreflist.Add(Convert.ToString(loIdxtable.Rows[lnIdxrow]["pancode"]));

                                loFrombotcodelist.Add(Convert.ToString(loIdxtable.Rows[lnIdxrow]["frombotcode"]));
                                loIdxqtylist.Add(Convert.ToDouble(loIdxtable.Rows[lnIdxrow]["idxqty"]));
                                // In mode 50, dmat goes into the integer list that is bound to the
                                // dematrefcode column, and tmat goes into the string list that is
                                // bound to the dmat column.
                                loDematlist.Add(Convert.ToInt32(loIdxtable.Rows[lnIdxrow]["dmat"]));
                                loDematreflist.Add(Convert.ToString(loIdxtable.Rows[lnIdxrow]["tmat"]));
                                loModdiflist.Add(Convert.ToInt32(loIdxtable.Rows[lnIdxrow]["modifreason"]));
                            }
                        } else {
                            lnRowindex = loBsecodelist.IndexOf(Convert.ToString(loIdxtable.Rows[lnIdxrow]["bsecode"]) + Convert.ToString(loIdxtable.Rows[lnIdxrow]["scripcode"]) +
                                Convert.ToString(loIdxtable.Rows[lnIdxrow]["pancode"]) + Convert.ToString(loIdxtable.Rows[lnIdxrow]["frombotcode"]));

                            if (lnRowindex < 0) {
                                loBsecodelist.Add(Convert.ToString(loIdxtable.Rows[lnIdxrow]["bsecode"]) + Convert.ToString(loIdxtable.Rows[lnIdxrow]["scripcode"]) +
                                    Convert.ToString(loIdxtable.Rows[lnIdxrow]["pancode"]) + Convert.ToString(loIdxtable.Rows[lnIdxrow]["frombotcode"]));
                                loScripcodelist.Add(Convert.ToString(loIdxtable.Rows[lnIdxrow]["bsecode"]));
                                loPancodelist.Add(Convert.ToString(loIdxtable.Rows[lnIdxrow]["scripcode"]));
                                loMatreflist.Add(Convert.ToString(loIdxtable.Rows[lnIdxrow]["pancode"]));
                                loFrombotcodelist.Add(Convert.ToString(loIdxtable.Rows[lnIdxrow]["frombotcode"]));
                                loIdxqtylist.Add(Convert.ToDouble(loIdxtable.Rows[lnIdxrow]["idxqty"]));
                                // Outside mode 50 the dematrefcode value is always 0 and the dmat
                                // value is always an empty string. This keeps every list at the
                                // same length as the key list.
                                loDematlist.Add(0);
                                loDematreflist.Add("");
                                loModdiflist.Add(Convert.ToInt32(loIdxtable.Rows[lnIdxrow]["modifreason"]));
                            }
                        }
                    }
                    // When the file has no rows, no insert is issued at all.
                    if (loBsecodelist.Count != 0) {
                        // The four code parameters are fixed-length CHAR(10) and dmat is CHAR(2),
                        // so Oracle pads shorter values with blanks. idxqty, dematrefcode and
                        // modifreason are created without an explicit direction.
                        p_bsecode = new OracleParameter("bsecode", OracleDbType.Char, 10, ParameterDirection.Input);
                        p_scripcode = new OracleParameter("scripcode", OracleDbType.Char, 10, ParameterDirection.Input);
                        p_pancode = new OracleParameter("pancode", OracleDbType.Char, 10, ParameterDirection.Input);
                        p_frombotcode = new OracleParameter("frombotcode", OracleDbType.Char, 10, ParameterDirection.Input);
                        p_idxqty = new OracleParameter("idxqty", OracleDbType.Double);
                        p_dematrefcode = new OracleParameter("dematrefcode", OracleDbType.Int32);
                        p_dmat = new OracleParameter("dmat", OracleDbType.Char, 2, ParameterDirection.Input);
                        p_modifreason = new OracleParameter("modifreason", OracleDbType.Int32);

                        lcCmdtext = "insert into frombotwise_idx(bsecode,scripcode,pancode,frombotcode,idxqty,dematrefcode,dmat,modifreason) " +
                           "values(:bsecode, :scripcode, :pancode, :frombotcode, :idxqty, :dematrefcode, :dmat, :modifreason)";

                        loCmd.CommandText = lcCmdtext;
                        loCmd.CommandType = CommandType.Text;
                        loCmd.BindByName = true;
                        // ArrayBindCount makes the single ExecuteNonQuery insert one row per list
                        // element. Every bound array must therefore hold exactly this many values,
                        // which holds because all nine lists are appended together and only on a
                        // key's first occurrence.
                        loCmd.ArrayBindCount = Convert.ToInt32(loBsecodelist.Count());
                        p_bsecode.Value = loScripcodelist.ToArray();
                        p_scripcode.Value = loPancodelist.ToArray();
                        p_pancode.Value = loMatreflist.ToArray();
                        p_frombotcode.Value = loFrombotcodelist.ToArray();
                        p_idxqty.Value = loIdxqtylist.ToArray();
                        p_dematrefcode.Value = loDematlist.ToArray();
                        p_dmat.Value = loDematreflist.ToArray();
                        p_modifreason.Value = loModdiflist.ToArray();
                        // Clearing first removes any parameters on the command before the eight
                        // array parameters are added. With BindByName set, the insert placeholders
                        // are matched by name rather than by order.
                        loCmd.Parameters.Clear();
                        var loInsertsl = loCmd.Parameters.Add(p_bsecode);
                        loCmd.Parameters.Add(p_scripcode);
                        var loPancode = loCmd.Parameters.Add(p_pancode);
                        var loFrombotcode = loCmd.Parameters.Add(p_frombotcode);
                        var loIdxqty = loCmd.Parameters.Add(p_idxqty);
                        var loDematrefcode = loCmd.Parameters.Add(p_dematrefcode);
                        loCmd.Parameters.Add(p_dmat);
                        loCmd.Parameters.Add(p_modifreason);
                        loCmd.ExecuteNonQuery();
                    }
                }
                // llNegativeback starts false and becomes true only when the first row of the
                // firm's branch-user-group join has negativebackup equal to 1 after trimming. An
                // empty result leaves it false.
                llNegativeback = false;
                loUserfilter = new DataTable();
                lcCmdtext =
                    "select negativebackup from branchusergroup a, userdetails b where a.firmnumber=b.firmnumber and " +
                    "a.branchcode=b.branchcode and a.usergroupcode=b.usergroupcode and a.firmnumber ='" + loLdcommon.gcFirmnumber + "'";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcCmdtext, loLdcommon.gcConn);
                lnRetvalue = loLdcommon.moDataadapter.Fill(loUserfilter);
                if (loUserfilter.Rows.Count != 0) {
                    if (Convert.ToString(loUserfilter.Rows[0]["negativebackup"]).Trim() == "1") {
                        llNegativeback = true;
                    }
                }
                // Quotes in the branch filter act as item separators. For example, B1'B2 becomes
                // "and bomaster.subbranchcode in ('B1','B2')". lcBranchhocon is later rebuilt
                // against other tables before each part of the query that uses it.
                lcBranchhocon = string.Empty;
                if (!string.IsNullOrEmpty(tcBranchFilter)) {
                    lcBranchhocon = "and bomaster.subbranchcode in ('" + tcBranchFilter.Replace("'", "','") + "') ";
                }
                lcBranchcodecon = string.Empty;
                lcFamilycon = string.Empty;
                lcSubbroker = string.Empty;
                lcBranchcode = string.Empty;
                lcSubbranchcode = string.Empty;
                lcSubbranchho = string.Empty;
                // Branch restrictions apply only when gcBranchid starts with H and is not exactly
                // HO. In every other case all restriction strings stay empty and the query covers
                // every branch of the firm.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "H") {
                    if (loLdcommon.gcBranchid != "HO") {
                        // With gnSubho set to 1, the allowed branches come from gaSubbranchho and
                        // are joined into OR groups, one per target table or column naming style.
                        // Otherwise a single equality on gcBranchcode is used.
                        if (loLdcommon.gnSubho == 1) {
                            lnSubbranchho = 1;
                            lcSubbranchho = " and (";
                            lcFamilycon = " and (";
                            lcBranchcodecon = " and (";
                            lcSubbranchcode = " and (";
                            lcBranchcode = " and (";
                            // With gaSubbranchho of A, B and an empty entry, each string becomes,
                            // for example, " and (bomaster.subbranchho='A' or
                            // bomaster.subbranchho='B') ". The loop then stops at the empty entry.
                            for (lnSubbranchho = 0; lnSubbranchho <= loLdcommon.gaSubbranchho.Length - 1; lnSubbranchho++) {
                                lcSubbranchho = lcSubbranchho + "bomaster.subbranchho='" + loLdcommon.gaSubbranchho[lnSubbranchho] + "'";
                                lcFamilycon = lcFamilycon + "srcfmast.subbranchho='" + loLdcommon.gaSubbranchho[lnSubbranchho] + "'";
                                lcBranchcodecon = lcBranchcodecon + "frombotwise_master.subbranchho='" + loLdcommon.gaSubbranchho[lnSubbranchho] + "'";
                                lcSubbranchcode = lcSubbranchcode + "subbranchho='" + loLdcommon.gaSubbranchho[lnSubbranchho] + "'";
                                lcBranchcode = lcBranchcode + "subbranchho ='" + loLdcommon.gaSubbranchho[lnSubbranchho] + "'";
                                // The loop looks one entry ahead. A non-blank next entry adds " or
                                // ", and a blank next entry closes the group and stops, so entries
                                // after the first blank one are ignored.
                                if (lnSubbranchho + 1 <= loLdcommon.gaSubbranchho.Length - 1) {
                                    if (loLdcommon.gaSubbranchho[lnSubbranchho + 1].Trim() != string.Empty) {
                                        lcSubbranchho = lcSubbranchho + " or ";
                                        lcFamilycon = lcFamilycon + " or ";
                                        lcBranchcodecon = lcBranchcodecon + " or ";
                                        lcSubbranchcode = lcSubbranchcode + " or ";
                                        lcBranchcode = lcBranchcode + " or ";
                                    } else {
                                        lcSubbranchho = lcSubbranchho + ") ";
                                        lcFamilycon = lcFamilycon + ") ";
                                        lcBranchcodecon = lcBranchcodecon + ") ";
                                        lcSubbranchcode = lcSubbranchcode + ") ";
                                        lcBranchcode = lcBranchcode + ") ";
                                        break;
                                    }
                                }
                            }
                            // When the array ends without a blank entry, the loop finishes with
                            // the group still open. This closes the four strings that feed the
                            // queries.
                            if (!lcSubbranchho.EndsWith(") ")) {
                                lcSubbranchho = lcSubbranchho + ") ";
                                lcFamilycon = lcFamilycon + ") ";
                                lcBranchcodecon = lcBranchcodecon + ") ";
                                lcSubbranchcode = lcSubbranchcode + ") ";
                            }
                            // The sub-broker restriction is built only when at least one hierarchy
                            // filter flag is set. Its values come from gaSubbranchcode.
                            if ((loLdcommon.gnFamilyfilter == 1) || (loLdcommon.gnSubFamilyfilter == 1) || (loLdcommon.gnDealerfilter == 1) || (loLdcommon.gnTeamleaderfilter == 1) ||
                                (loLdcommon.gnIntroducerfilter == 1) || (loLdcommon.gnRelationshipfilter == 1) || (loLdcommon.gnCurDealerfilter == 1)) {
                                lnSubbranchcode = 0;
                                lcSubbroker = lcSubbroker + " and (";
                                for (lnSubbranchcode = 0; lnSubbranchcode <= loLdcommon.gaSubbranchcode.Length - 1; lnSubbranchcode++) {
                                    // Only one column is used for the whole list. Precedence is
                                    // family, subfamily, dealer, current dealer, team leader,
                                    // introducer, then relationship, so with both family and
                                    // dealer flags set every value is matched against familycode.
                                    if (loLdcommon.gnFamilyfilter == 1) {
                                        lcSubbroker = lcSubbroker + "bomaster.familycode='" + loLdcommon.gaSubbranchcode[lnSubbranchcode] + "'";
                                    } else if (loLdcommon.gnSubFamilyfilter == 1) {
                                        lcSubbroker = lcSubbroker + "bomaster.subfamilycode='" + loLdcommon.gaSubbranchcode[lnSubbranchcode] + "'";
                                    } else if (loLdcommon.gnDealerfilter == 1) {
                                        lcSubbroker = lcSubbroker + "bomaster.dealercode='" + loLdcommon.gaSubbranchcode[lnSubbranchcode] + "'";
                                    } else if (loLdcommon.gnCurDealerfilter == 1) {
                                        lcSubbroker = lcSubbroker + "bomaster.curdealercode='" + loLdcommon.gaSubbranchcode[lnSubbranchcode] + "'";
                                    } else if (loLdcommon.gnTeamleaderfilter == 1) {
                                        lcSubbroker = lcSubbroker + "bomaster.teamleadercode='" + loLdcommon.gaSubbranchcode[lnSubbranchcode] + "'";
                                    } else if (loLdcommon.gnIntroducerfilter == 1) {
                                        lcSubbroker = lcSubbroker + "bomaster.introducercode='" + loLdcommon.gaSubbranchcode[lnSubbranchcode] + "'";
                                    } else {
                                        lcSubbroker = lcSubbroker + "bomaster.relationshipcode='" + loLdcommon.gaSubbranchcode[lnSubbranchcode] + "'";
                                    }
                                    // This uses the same one-entry lookahead as the branch loop: a
                                    // blank next entry closes the group and ends it, and otherwise
                                    // values are joined with " or ".
                                    if (lnSubbranchcode + 1 <= loLdcommon.gaSubbranchcode.Length - 1) {
                                        if (loLdcommon.gaSubbranchcode[lnSubbranchcode + 1].Trim() != string.Empty) {
                                            lcSubbroker = lcSubbroker + " or ";
                                        } else {
                                            lcSubbroker = lcSubbroker + ") ";
                                            break;
                                        }
                                    }
                                }
                                if (!lcSubbroker.EndsWith(") ")) {
                                    lcSubbroker = lcSubbroker + ") ";
                                }
                            }
                        } else {
                            // A branch user without sub-HO rights is restricted to its own
                            // gcBranchcode in every table style.
                            lcSubbranchho = " and bomaster.subbranchho='" + loLdcommon.gcBranchcode + "'";
                            lcFamilycon = " and srcfmast.subbranchho='" + loLdcommon.gcBranchcode + "'";
                            lcBranchcodecon = " and frombotwise_master.subbranchho='" + loLdcommon.gcBranchcode + "'";
                            lcSubbranchcode = " and subbranchho='" + loLdcommon.gcBranchcode + "'";
                            lcBranchcode = " and subbranchho ='" + loLdcommon.gcBranchcode + "'";
                        }
                    }
                }

                // The main query is assembled in parts: aggregated beneficiary holdings;
                // optionally ledger balances; direct holdings for the given DP id; a join with
                // index or holdings totals; three union parts for payment summaries, settlement
                // holdings and recent DP transfers; and a final filter on the combined rows
                // aliased x. Parts are appended in this order, and each part relies on the filters
                // and aliases appended before it.
                lcCmdtext = string.Empty;
                lcCmdtext += "select min(bomaster.subbranchcode) subbranchcode,min(srcfmast.describe) sdescribe, max(bomaster.subbranchho) ho, min(bomaster.effectivefrom) subeffectivefrom, ";
                lcCmdtext += "nvl(max(bomaster.effectiveupto),to_date('31-12-2099','dd-mm-yyyy')) subeffectiveupto, max(bomaster.describe) hdescribe, ";
                lcCmdtext += "min(bengine.bsecode) bsecode, min(bengine.scripname) scripname, ";
                lcCmdtext += "min(dpgeneral.dpid) dpid, min(dpgeneral.benid) benid, min(bencoll.settlementtype) settlementtype, min(bencoll.settlementno) settlementno, ";
                lcCmdtext += "min(bccmaster.bookclosedate) bookclosedate, max(bccmaster.exdate) exdate, min(matnamehist.matname) benname, ";
                lcCmdtext += "min(dpgeneral.transgivendate) transgivendate, min(bencoll.modifdate) modifdate, min(bencollpaysum.lastpaymentdate) lastpaymentdate, ";
                lcCmdtext += "min(bencollpaysum.lastpaymentno) lastpaymentno, min(bencollpaysum.noofpayments) noofpayments, min(bencoll.frombotcode) frombotcode,  ";
                lcCmdtext += "sum(bencoll.holdqty) holdqty,  ";
                lcCmdtext += "min(frombotwise_master.subbranchcode) subbranchcode1,  ";
                lcCmdtext += "sum(greatest(nvl(bencollpaysum.sumofamount, 0),0)) openpayamt  ";
                lcCmdtext = lcCmdtext + "from dpgeneral,frombotwise_master,matnamehist, bomaster,bomaster srcfmast, bencollpaysum, bencoll, bccmaster, bengine, exclsubbroker ";
                lcCmdtext = lcCmdtext + "where  dpgeneral.firmnumber = frombotwise_master.firmnumber and dpgeneral.dpcode = frombotwise_master.dpcode and ";
                lcCmdtext = lcCmdtext + "dpgeneral.firmnumber = bencoll.firmnumber and dpgeneral.dpid = bencoll.dpid and  dpgeneral.benid = bencoll.benid and ";
                lcCmdtext = lcCmdtext + "dpgeneral.firmnumber = matnamehist.firmnumber and dpgeneral.clientcode = matnamehist.matcode and ";
                lcCmdtext = lcCmdtext + "frombotwise_master.firmnumber = bomaster.firmnumber and frombotwise_master.subbranchcode = bomaster.subbranchcode and frombotwise_master.firmnumber=srcfmast.firmnumber(+) and frombotwise_master.subbranchcode=srcfmast.subbranchcode(+) and ";
                lcCmdtext = lcCmdtext + "bomaster.firmnumber = bccmaster.firmnumber and bomaster.exchangecode = bccmaster.exchangecode and bomaster.booktypecode = bccmaster.booktypecode and ";
                lcCmdtext = lcCmdtext + "bomaster.settlementno = bccmaster.settlementnumber and bccmaster.firmnumber = bengine.firmnumber and bccmaster.bsecode = bengine.bsecode and ";
                lcCmdtext = lcCmdtext + "bomaster.firmnumber = exclsubbroker.firmnumber(+) and bomaster.subbranchcode = exclsubbroker.subbranchcode(+) and ";
                lcCmdtext = lcCmdtext + "bencoll.firmnumber = bencollpaysum.firmnumber(+) and bencoll.dpid = bencollpaysum.dpid(+) and bencoll.benid = bencollpaysum.benid(+) and ";
                // The firm number is embedded as literal text here and in many predicates below.
                lcCmdtext = lcCmdtext + "bencoll.firmnumber = '" + loLdcommon.gcFirmnumber + "'";
                // The branch, branch-code and sub-broker strings each start with " and ", so they
                // can be appended directly. When they are empty they add nothing.
                lcCmdtext = lcCmdtext + " " + lcBranchhocon + lcBranchcodecon + lcSubbroker;
                lcCmdtext += " ";
                // Only beneficiary rows with a positive DP holding and no positive tconqty are
                // kept; a null tconqty counts as 0.
                lcCmdtext += "and dpgeneral.holdqty > 0 and nvl(bencoll.tconqty,0)<=0 ";

                // This is the same quote-to-list conversion as above, but on the unqualified
                // subbranchcode column of the ledger subquery.
                lcBranchfiltercon = string.Empty;
                if (!string.IsNullOrEmpty(tcBranchFilter)) {
                    lcBranchfiltercon = "and subbranchcode in ('" + tcBranchFilter.Replace("'", "','") + "') ";
                }

                // With ledger balances displayed, a union over cliledger is added and filtered by
                // firm, clearance mode, FO balance, branch, financial year and ledger date.
                // Otherwise the holdings part instead excludes straight-command rows and DP
                // branches whose dptrbranch contains #.
                if (tnDisplayledgerbalances == 1) {
                    lcAdditionalcmd = string.Empty;
                    // The firm predicate is the current firm, or the quoted list from tcFirmfilter
                    // when firm numbers are ignored. For example, F1'F2 gives "where firmnumber in
                    // ('F1','F2')".
                    if (tnClearbalance == 0) {
                        lcAdditionalcmd = tnIgnorefirmnumber == 0 ? "where firmnumber = '" + loLdcommon.gcFirmnumber + "'" : "where firmnumber in ('" + tcFirmfilter.Replace("'", "','") + "') ";
                    } else {
                        lcAdditionalcmd = tnIgnorefirmnumber == 0 ? "where firmnumber = '" + loLdcommon.gcFirmnumber + "'" : "where firmnumber in ('" + tcFirmfilter.Replace("'", "','") + "') ";
                        // In clear-balance mode, clearance mode 0 keeps only positive cleared
                        // balances. Any other clearance mode instead excludes parties listed as
                        // custodians in cmbankmaster.
                        if (tnTransfermodeclearance == 0) {
                            lcAdditionalcmd += " and clearedbalance > 0 ";
                        } else {
                            lcAdditionalcmd += " and cmbparty not in (select custodianname from cmbankmaster) ";
                        }
                    }
                    // FO balances are excluded unless tnIncludefobal is nonzero, by requiring the
                    // transaction type to equal nclienttype.
                    lcFobalcon = tnIncludefobal == 0 ? "and (transactiontypecode)=nclienttype " : "";
                    lcCmdtext = lcCmdtext + "union all select firmnumber,clientcode,ddpiheld,bsecode,scripcode,datatype, ";
                    lcCmdtext = lcCmdtext + "frombotcode,'' subbranchcode,'' hdescribe,'' subbranchcode1, '' ho,'' subeffectivefrom,'' subeffectiveupto,'' sdescribe,sum(extraqty) holdqty,'' settlementtype, ";
                    lcCmdtext = lcCmdtext + "'' settlementno,'' lastpaymentdate,'' modifdate,'' noofpayments,sum(openpayamt) openpayamt ";
                    lcCmdtext = lcCmdtext + ",'' bookclosedate,'' exdate,'' benname from ( ";
                    lcCmdtext = lcCmdtext + "select firmnumber,clientcode,ddpiheld,bsecode,scripcode,datatype,frombotcode,extraqty,openpayamt, ";
                    lcCmdtext = lcCmdtext + "subbranchcode,subbranchho,transactiontypecode,nclienttype,clearedbalance,cmbparty,financialyear,ledgerdate ";
                    lcCmdtext = lcCmdtext + "from cliledger ";
                    // In clearance mode 1, rows from cliledger_clearance whose party is a
                    // custodian are added to the ledger rows before filtering.
                    if (tnTransfermodeclearance == 1) {
                        lcCmdtext = lcCmdtext + "union all select firmnumber,clientcode,ddpiheld,bsecode,scripcode,datatype,frombotcode,extraqty,openpayamt, ";
                        lcCmdtext = lcCmdtext + "subbranchcode,subbranchho,transactiontypecode,nclienttype,clearedbalance,cmbparty,financialyear,ledgerdate ";
                        lcCmdtext = lcCmdtext + "from cliledger_clearance ";
                        lcCmdtext = lcCmdtext + "where cmbparty in (select custodianname from cmbankmaster) ";
                    }
                    lcCmdtext = lcCmdtext + ") ";
                    lcCmdtext = lcCmdtext + lcAdditionalcmd + lcFobalcon + lcBranchfiltercon + "";
                    lcCmdtext += " ";
                    // Ledger rows are limited to the session's financial year and to ledger dates
                    // on or before tdFinupto. The date is formatted as day, abbreviated month and
                    // four-digit year, and ToString uses the current culture for the month
                    // abbreviation.
                    lcCmdtext = lcCmdtext + "and financialyear = " + loLdcommon.gnFinancialyear + "";
                    lcCmdtext = lcCmdtext + " and ledgerdate <= to_date('" + tdFinupto.ToString("dd-MMM-yyyy") + "','dd-mon-yyyy') " + lcSubbranchcode;
                    lcCmdtext += " ";
                    lcCmdtext += "group by firmnumber,clientcode,ddpiheld,bsecode,scripcode,datatype,frombotcode ";
                } else {
                    lcCmdtext = lcCmdtext + "and nvl(dpgeneral.straightcmd,0) <> 1 and dpgeneral.dptrbranch NOT LIKE '%#%' ";
                }

                // This part selects holdings only for the DP id bound to :dpid. It is joined to
                // branch and sub-branch masters and limited to sub-brokers whose restrictedno is
                // set and not 00.
                lcCmdtext = lcCmdtext + "union all select dpgeneral.firmnumber,dpgeneral.clientcode,dpgeneral.ddpiheld,bencoll.bsecode,'' scripcode,bencoll.datatype,bencoll.frombotcode, ";
                lcCmdtext = lcCmdtext + "frombotwise_master.subbranchcode, bomaster.describe hdescribe, bomaster.subbranchho ho, bomaster.effectivefrom subeffectivefrom, ";
                lcCmdtext = lcCmdtext + "nvl(bomaster.effectiveupto,to_date('31-12-2099','dd-mm-yyyy')) subeffectiveupto, srcfmast.describe sdescribe, ";
                lcCmdtext = lcCmdtext + "extraqty holdqty,bencoll.settlementtype settlementtype,bencoll.settlementno settlementno,bencoll.lastpaymentdate lastpaymentdate, ";
                lcCmdtext = lcCmdtext + "bencoll.modifdate modifdate,bencoll.noofpayments noofpayments,openpayamt,'' bookclosedate,'' exdate,'' benname ";
                lcCmdtext = lcCmdtext + "from dpgeneral,bencoll,frombotwise_master,exclsubbroker, bomaster, bomaster srcfmast ";
                lcCmdtext = lcCmdtext + "where dpgeneral.firmnumber = bencoll.firmnumber and dpgeneral.dpid = bencoll.dpid and dpgeneral.benid = bencoll.benid and ";
                lcCmdtext = lcCmdtext + "dpgeneral.firmnumber = frombotwise_master.firmnumber and dpgeneral.dpcode = frombotwise_master.dpcode and ";
                lcCmdtext = lcCmdtext + "dpgeneral.firmnumber = '" + loLdcommon.gcFirmnumber + "'";
                lcCmdtext = lcCmdtext + " and dpgeneral.dpid = :dpid ";
                lcCmdtext = lcCmdtext + "and frombotwise_master.firmnumber = bomaster.firmnumber and frombotwise_master.subbranchcode = bomaster.subbranchcode and ";
                lcCmdtext = lcCmdtext + "bomaster.firmnumber = srcfmast.firmnumber(+) and bomaster.subbranchho = srcfmast.subbranchcode(+) and ";
                lcCmdtext = lcCmdtext + "frombotwise_master.firmnumber = exclsubbroker.firmnumber and frombotwise_master.subbranchcode =  exclsubbroker.subbranchcode and ";
                lcCmdtext = lcCmdtext + "exclsubbroker.firmnumber = '" + loLdcommon.gcFirmnumber + "'";
                lcCmdtext = lcCmdtext + " and bencoll.dpid = :dpid ";
                // Only beneficiary collateral pledged on or before tdPledgedate is included.
                lcCmdtext = lcCmdtext + "and bencoll.pledgedate <= to_date('" + tdPledgedate.ToString("dd-MMM-yyyy") + "','dd-mon-yyyy') ";
                lcCmdtext = lcCmdtext + "and (exclsubbroker.restrictedno is not null and exclsubbroker.restrictedno <>'00') ";
                // A holding must stay positive after subtracting the quantity already adjusted
                // into the pool; a null adjustedinpool counts as 0.
                lcCmdtext = lcCmdtext + "and dpgeneral.holdqty > 0 and (dpgeneral.holdqty-nvl(dpgeneral.adjustedinpool,0)) >0 and nvl(bencoll.tconqty,0)<=0 ";
                lcCmdtext = lcCmdtext + "and dpgeneral.matuserid not like '%SUPERUSER' ";
                // A pan1 either equals the firm's TAN value returned by dputility.gettan followed
                // by #, or contains no # at all.
                lcCmdtext = lcCmdtext + "and (dpgeneral.pan1 = (select dputility.gettan('" + loLdcommon.gcFirmnumber + "#')||'#' from dual) ";
                lcCmdtext = lcCmdtext + "or dpgeneral.pan1 not like '%#%') ";
                lcCmdtext = lcCmdtext + "and exists (select 1 from bengine where firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and bsecode = bencoll.bsecode) ";
                lcCmdtext = lcCmdtext + "and exists (select 1 from matnamehist where firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and matcode = dpgeneral.clientcode) ";
                lcCmdtext = lcCmdtext + "and exists (select 1 from bccmaster where firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and bsecode = bencoll.bsecode and exchangecode = bomaster.exchangecode and booktypecode = bomaster.booktypecode) ";
                // Clients marked stopped in donotsquareoffclients are removed from this part
                // regardless of the tnDonotSquareoff argument.
                lcCmdtext = lcCmdtext + "and not exists (select 1 from donotsquareoffclients where firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and clientcode = dpgeneral.clientcode and stopped = '1') ";

                // Without negative backup, only unmodified DP rows pass. With it, modified rows
                // also pass when the holding cut-off is on or before their modified date and
                // negativebck is not 3. Both branches exclude grey sub-brokers.
                if (!llNegativeback) {
                    lcCmdtext = lcCmdtext + "and (bomaster.grey = 0 or bomaster.grey is null) ";
                    lcCmdtext = lcCmdtext + "and (bomaster.restrictionflag = '1' or nvl(bomaster.restrictionflag,'0') <> '1') and dpgeneral.modified is null ";
                    lcCmdtext = lcCmdtext + "and matnamehist.firmnumber = '" + loLdcommon.gcFirmnumber + "'";
                    lcCmdtext = lcCmdtext + " and (to_date('" + tdHoldingupto.ToString("dd-MMM-yyyy") + "','dd-mon-yyyy')";
                    lcCmdtext = lcCmdtext + " <= nvl(dpgeneral.modified,to_date('06-jun-1980','dd-mon-yyyy')) or dpgeneral.modified is null) ";
                } else {
                    lcCmdtext = lcCmdtext + "and (bomaster.grey = 0 or bomaster.grey is null) ";
                    lcCmdtext = lcCmdtext + "and (bomaster.restrictionflag = '1' or nvl(bomaster.restrictionflag,'0') <> '1') ";
                    lcCmdtext = lcCmdtext + "and matnamehist.firmnumber = '" + loLdcommon.gcFirmnumber + "'";
                    lcCmdtext = lcCmdtext + " and (to_date('" + tdHoldingupto.ToString("dd-MMM-yyyy") + "','dd-mon-yyyy')";
                    lcCmdtext = lcCmdtext + " <= nvl(dpgeneral.modified,to_date('06-jun-1980','dd-mon-yyyy')) ";
                    lcCmdtext = lcCmdtext + "and nvl(bencoll.negativebck,0) <>'3' ";
                    lcCmdtext = lcCmdtext + "or dpgeneral.modified is null) ";
                }

                // In mode 50, the holdings are joined to index quantities per firm, PAN, security,
                // source code, dmat and tmat. In other modes they are joined to holding totals per
                // firm, client, security and source code.
                if (tnAngleselection == 50) {
                    lcCmdtext = lcCmdtext + ") y, (select dpgeneral.firmnumber,dpgeneral.pan1,bencoll.bsecode,bencoll.frombotcode,frombotwise_idx.dmat, ";
                    lcCmdtext = lcCmdtext + "frombotwise_idx.tmat,sum(frombotwise_idx.idxqty) idxqty,min(frombotwise_idx.modifreason) modifreason ";
                    lcCmdtext = lcCmdtext + "from dpgeneral,bencoll,frombotwise_idx,bomaster,frombotwise_master ";
                    lcCmdtext = lcCmdtext + "where dpgeneral.firmnumber = bencoll.firmnumber and dpgeneral.dpid = bencoll.dpid and dpgeneral.benid = bencoll.benid ";
                    lcCmdtext = lcCmdtext + "and bencoll.bsecode = frombotwise_idx.bsecode and bencoll.frombotcode = frombotwise_idx.frombotcode ";
                    lcCmdtext = lcCmdtext + "and dpgeneral.pan1 = frombotwise_idx.pancode ";
                    lcCmdtext = lcCmdtext + "and dpgeneral.firmnumber = frombotwise_master.firmnumber and dpgeneral.dpcode = frombotwise_master.dpcode ";
                    lcCmdtext = lcCmdtext + "and frombotwise_master.firmnumber = bomaster.firmnumber and frombotwise_master.subbranchcode = bomaster.subbranchcode ";
                    lcCmdtext = lcCmdtext + "and frombotwise_master.firmnumber = '" + loLdcommon.gcFirmnumber + "'";
                    lcCmdtext = lcCmdtext + " and bencoll.firmnumber = bomaster.firmnumber ";
                    lcCmdtext = lcCmdtext + "and bomaster.firmnumber = '" + loLdcommon.gcFirmnumber + "'";
                    lcCmdtext = lcCmdtext + " and bencoll.tconqty is null ";
                    lcCmdtext = lcCmdtext + "and dpgeneral.firmnumber = '" + loLdcommon.gcFirmnumber + "'";
                    // tcDematdetails is appended as raw SQL text. It must therefore begin with its
                    // own " and " or be empty.
                    lcCmdtext = lcCmdtext + "" + tcDematdetails;
                    lcCmdtext = lcCmdtext + " and to_date('" + tdHoldingupto.ToString("dd-MMM-yyyy") + "','dd-mon-yyyy') ";
                    lcCmdtext = lcCmdtext + "" + lcBranchhocon + lcFamilycon + lcBranchcodecon + lcSubbroker;
                    lcCmdtext = lcCmdtext + " <= nvl(dpgeneral.modified,to_date('06-jun-1980','dd-mon-yyyy')) ";
                    lcCmdtext = lcCmdtext + "group by dpgeneral.firmnumber,dpgeneral.pan1,bencoll.bsecode,bencoll.frombotcode,frombotwise_idx.dmat,frombotwise_idx.tmat) z ";
                    lcCmdtext = lcCmdtext + "where y.firmnumber = z.firmnumber(+) and y.pan1 = z.pan1(+) and y.bsecode = z.bsecode(+) and y.frombotcode = z.frombotcode(+) ";
                    lcCmdtext = lcCmdtext + "group by y.firmnumber,y.pan1,y.bsecode,y.frombotcode,z.dmat,z.tmat ";
                } else {
                    lcCmdtext = lcCmdtext + ") y, ";
                    // This re-creates the same bomaster branch filter that was built earlier, so
                    // the holdings subquery still sees it.
                    if (!string.IsNullOrEmpty(tcBranchFilter)) {
                        lcBranchhocon = "and bomaster.subbranchcode in ('" + tcBranchFilter.Replace("'", "','") + "') ";
                    }
                    lcCmdtext = lcCmdtext + "(select dpgeneral.firmnumber,dpgeneral.clientcode,dpgeneral.pan1,bencoll.bsecode,bengine.scripcode,bencoll.datatype, ";
                    lcCmdtext = lcCmdtext + "bencoll.frombotcode,bencoll.ddpiheld,sum(dpgeneral.holdqty) extraqty ";
                    lcCmdtext = lcCmdtext + "from ";
                    lcCmdtext = lcCmdtext + "(select * from dpgeneral where firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                    lcCmdtext = lcCmdtext + tcDematdetails + ") dpgeneral, ";
                    lcCmdtext = lcCmdtext + "bencoll, bengine, bomaster, frombotwise_master where to_date('" + tdHoldingupto.ToString("dd-MMM-yyyy") + "','dd-mon-yyyy') ";
                    lcCmdtext = lcCmdtext + "<= nvl(dpgeneral.modified,to_date('06-jun-1980','dd-mon-yyyy')) ";
                    lcCmdtext = lcCmdtext + "and bomaster.firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                    lcCmdtext = lcCmdtext + "and dpgeneral.firmnumber = bencoll.firmnumber and dpgeneral.dpid = bencoll.dpid and dpgeneral.benid = bencoll.benid ";
                    lcCmdtext = lcCmdtext + "and bencoll.bsecode = bengine.bsecode and bencoll.firmnumber = bengine.firmnumber ";
                    lcCmdtext = lcCmdtext + "and dpgeneral.firmnumber = frombotwise_master.firmnumber and dpgeneral.dpcode = frombotwise_master.dpcode ";
                    lcCmdtext = lcCmdtext + "and frombotwise_master.subbranchcode = bomaster.subbranchcode ";
                    lcCmdtext = lcCmdtext + "and bccmaster.firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                    lcCmdtext = lcCmdtext + " " + lcBranchhocon + lcFamilycon + lcBranchcodecon + lcSubbroker;
                    lcCmdtext = lcCmdtext + " group by dpgeneral.firmnumber,dpgeneral.clientcode,dpgeneral.pan1,bencoll.ddpiheld, ";
                    lcCmdtext = lcCmdtext + "bencoll.bsecode,bengine.scripcode,bencoll.datatype,bencoll.frombotcode) z ";
                    lcCmdtext = lcCmdtext + "where y.firmnumber = z.firmnumber(+) and y.clientcode = z.clientcode(+) and y.bsecode = z.bsecode(+) ";
                    lcCmdtext = lcCmdtext + "and y.frombotcode = z.frombotcode(+) ";
                    lcCmdtext = lcCmdtext + "group by y.firmnumber,y.clientcode,y.bsecode,y.frombotcode ";
                }

                // This union part takes sub-brokers with a positive payment-summary balance inside
                // the payout window, where the beneficiary PAN differs from the DP PAN. When there
                // is no payment summary, the DP code from dpmaster is used as dpid.
                lcCmdtext = lcCmdtext + "union all ";
                lcCmdtext = lcCmdtext + "select bomaster.subbranchcode,bomaster.subbranchcode||'('||bomaster.describe||')' sdescribe, bomaster.subbranchho ho, ";
                lcCmdtext = lcCmdtext + "bomaster.subbranchho||'('||bomaster.subbranchho_des||')' hdescribe, ";
                lcCmdtext = lcCmdtext + "bomaster.effectivefrom subeffectivefrom,bomaster.enddate subeffectiveupto, ";
                lcCmdtext = lcCmdtext + "frombotwise_master.subbranchcode subbranchcode1, ";
                lcCmdtext = lcCmdtext + "0 as tranho, decode(bencollpaysum.dpid, null, dpmaster.dpcode, bencollpaysum.dpid) dpid ,'' pan1, ";
                lcCmdtext = lcCmdtext + "bengine.bsecode,'' scripcode,'0' benid,to_date('01-jan-1980','dd-mon-yyyy') dptransdate,null korder, ";
                lcCmdtext = lcCmdtext + "min(bencollpaysum.lastpaymentdate) lastpaymentdate,min(bencollpaysum.lastmodified) modifdate,min(bencollpaysum.noofpayments) noofpayments, ";
                lcCmdtext = lcCmdtext + "0 as filenos,bencoll.frombotcode frombotcode,'' dpremarks,'' matname,'' scripname, ";
                lcCmdtext = lcCmdtext + "0 dpamount,0 holdqty,0 amount,sum(greatest(bencollpaysum.sumofamount,0)) openpayamt, ";
                // The window runs from the payout date to seven days after it. A row passes when
                // its last payment is on or after day D and its modification is on or before day
                // D+7; a missing last payment date counts as a fixed early date and so fails the
                // lower bound.
                ldDate1 = tdPayoutdate;
                ldDate2 = tdPayoutdate.AddDays(7);
                // For this part the branch filter targets frombotwise_master instead of bomaster.
                if (!string.IsNullOrEmpty(tcBranchFilter)) {
                    lcBranchhocon = "and frombotwise_master.subbranchcode in ('" + tcBranchFilter.Replace("'", "','") + "') ";
                }
                lcCmdtext = lcCmdtext + "bencoll.settlementtype settlementtype,bencoll.settlementno settlementno, ";
                lcCmdtext = lcCmdtext + "to_date('01-jan-1980','dd-mon-yyyy') bookclosedate,to_date('01-jan-1980','dd-mon-yyyy') exdate, ";
                // When shortage across products is not forced, each sub-broker's own setting is
                // returned; otherwise every row reports 1. Because the final filter requires 0
                // only when the argument is 0, forcing it keeps these rows.
                if (tnShortageacrossproduct == 0) {
                    lcCmdtext = lcCmdtext + "bomaster.shortageacrossproduct as shortageacrossproduct, ";
                } else {
                    lcCmdtext = lcCmdtext + "1 as shortageacrossproduct, ";
                }
                lcCmdtext = lcCmdtext + "6 as marginsetting,6 as subsetting, ";
                lcCmdtext = lcCmdtext + "'0' left_dp_holding, ";
                lcCmdtext = lcCmdtext + "0 totalamount, ";
                // With tnDonotSquareoff set, the flag is computed per client. Any matching
                // donotsquareoffclients row for the firm, sub-broker and client gives 1, and none
                // gives 0.
                if (tnDonotSquareoff == 0) {
                    lcCmdtext = lcCmdtext + "bomaster.donotsquareoff as donotsquareoff, ";
                    lcCmdtext = lcCmdtext + "'' benname ";
                } else {
                    lcCmdtext = lcCmdtext + "decode((select count(*) from donotsquareoffclients ";
                    lcCmdtext = lcCmdtext + "where donotsquareoffclients.firmnumber = bomaster.firmnumber ";
                    lcCmdtext = lcCmdtext + "and donotsquareoffclients.subbranchcode = bomaster.subbranchcode ";
                    lcCmdtext = lcCmdtext + "and donotsquareoffclients.clientcode = dpgeneral.clientcode),0,0,1) ";
                    lcCmdtext = lcCmdtext + "as donotsquareoff, ";
                    lcCmdtext = lcCmdtext + "'' ";
                    lcCmdtext = lcCmdtext + " ";
                    lcCmdtext = lcCmdtext + "benname ";
                }
                lcCmdtext = lcCmdtext + "from bomaster,bencollpaysum,frombotwise_master,bccmaster,";
                lcCmdtext = lcCmdtext + "exclsubbroker ,dpgeneral, bencoll, bengine, dpmaster ";
                lcCmdtext = lcCmdtext + "where frombotwise_master.subbranchcode = bomaster.subbranchcode and bomaster.describe  is not null ";
                lcCmdtext = lcCmdtext + " and (bomaster.covering_of is null or bomaster.covering_of ='') ";
                lcCmdtext = lcCmdtext + "and frombotwise_master.subbranchcode = exclsubbroker.subbranchcode and ";
                lcCmdtext = lcCmdtext + "(exclsubbroker.restrictedno is not null and exclsubbroker.restrictedno <>'00') and ";
                lcCmdtext = lcCmdtext + "bomaster.firmnumber = bccmaster.firmnumber and bomaster.exchangecode = bccmaster.exchangecode and ";
                lcCmdtext = lcCmdtext + "bomaster.booktypecode = bccmaster.booktypecode and bomaster.settlementno = bccmaster.settlementnumber and ";
                lcCmdtext = lcCmdtext + "bccmaster.firmnumber = bengine.firmnumber and bccmaster.bsecode = bengine.bsecode ";
                lcCmdtext = lcCmdtext + "and dpgeneral.firmnumber = bencoll.firmnumber and dpgeneral.dpid = bencoll.dpid and dpgeneral.benid = bencoll.benid ";
                lcCmdtext = lcCmdtext + "and bencoll.firmnumber = bencollpaysum.firmnumber(+) and bencoll.dpid = bencollpaysum.dpid(+) and bencoll.benid = bencollpaysum.benid(+) ";
                lcCmdtext = lcCmdtext + "and bomaster.firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and bomaster.firmnumber = dpgeneral.firmnumber and bomaster.exchangecode = bencoll.exchangecode ";
                lcCmdtext = lcCmdtext + "and bomaster.booktypecode = bencoll.booktypecode and bomaster.settlementno = bencoll.settlementno ";
                lcCmdtext = lcCmdtext + "and bomaster.subbranchcode = frombotwise_master.subbranchcode and frombotwise_master.dpcode=dpmaster.dpcode ";
                lcCmdtext = lcCmdtext + "and (bencollpaysum.sumofamount > 0 or dpgeneral.holdqty > 0) ";
                // Only active sub-brokers are included: subeffectiveupto is null, started is 1,
                // and stopped is 1 or null.
                lcCmdtext = lcCmdtext + "and bomaster.subeffectiveupto is null and started='1' and nvl(stopped,'3')='1' ";
                lcCmdtext = lcCmdtext + "and bomaster.subbranchcode not in (select subbranchcode from exclsubbroker where restrictedno = '00') ";
                lcCmdtext = lcCmdtext + "and nvl(bencollpaysum.lastpaymentdate,to_date('01-jan-1980','dd-mon-yyyy')) ";
                lcCmdtext = lcCmdtext + ">= to_date('" + ldDate1.ToString("dd-MMM-yyyy") + "','dd-mon-yyyy') ";
                lcCmdtext = lcCmdtext + "and bencoll.modifdate <= to_date('" + ldDate2.ToString("dd-MMM-yyyy") + "','dd-mon-yyyy') ";
                lcCmdtext = lcCmdtext + "and bencoll.pan <> dpgeneral.pan1 ";
                lcCmdtext = lcCmdtext + " " + lcBranchhocon + "" + lcSubbranchho;
                lcCmdtext = lcCmdtext + " group by bomaster.subbranchcode ,bomaster.describe ,bomaster.subbranchho,bomaster.subbranchho_des, ";
                lcCmdtext = lcCmdtext + "bomaster.effectivefrom, bomaster.enddate , ";
                lcCmdtext = lcCmdtext + "frombotwise_master.subbranchcode,decode(bencollpaysum.dpid, null, dpmaster.dpcode, bencollpaysum.dpid), ";
                lcCmdtext = lcCmdtext + "bencoll.frombotcode,bengine.bsecode,bencoll.settlementtype,bencoll.settlementno, ";
                lcCmdtext = lcCmdtext + "bomaster.donotsquareoff,bomaster.shortageacrossproduct ";
                lcCmdtext = lcCmdtext + ",dpgeneral.clientcode ";
                lcCmdtext = lcCmdtext + "having sum(greatest(bencollpaysum.sumofamount,0)) > 0 ";
                // With tnDonotSquareoff set, the grouped rows are further limited to clients that
                // appear in donotsquareoffclients under a sub-broker listed in subbranchheirarchy.
                if (tnDonotSquareoff == 1) {
                    lcCmdtext = lcCmdtext + "and dpgeneral.clientcode in (select clientcode from donotsquareoffclients ";
                    lcCmdtext = lcCmdtext + "where subbranchcode in (select subbranchcode from subbranchheirarchy)) ";
                }
                // This union part sums beneficiary holdings per sub-broker, DP code, PAN and
                // security inside the same payout window. Groups whose total holding is not
                // positive are dropped.
                lcCmdtext = lcCmdtext + "union all ";
                lcCmdtext = lcCmdtext + "select bomaster.subbranchcode,bomaster.subbranchcode||'('||bomaster.describe||')' sdescribe, bomaster.subbranchho ho, ";
                lcCmdtext = lcCmdtext + "bomaster.subbranchho||'('||bomaster.subbranchho_des||')' hdescribe, ";
                lcCmdtext = lcCmdtext + "bomaster.effectivefrom subeffectivefrom,bomaster.enddate subeffectiveupto, ";
                lcCmdtext = lcCmdtext + "frombotwise_master.subbranchcode subbranchcode1, ";
                lcCmdtext = lcCmdtext + "0 as tranho, dpmaster.dpcode dpid ,bencoll.pan pan1, ";
                lcCmdtext = lcCmdtext + "bengine.bsecode,'' scripcode,'0' benid,to_date('01-jan-1980','dd-mon-yyyy') dptransdate,null korder, ";
                lcCmdtext = lcCmdtext + "min(bencoll.lastpaymentdate) lastpaymentdate,min(bencoll.modifdate) modifdate,min(bencoll.noofpayments) noofpayments, ";
                lcCmdtext = lcCmdtext + "0 as filenos,bencoll.frombotcode frombotcode,'' dpremarks,'' matname,'' scripname, ";
                lcCmdtext = lcCmdtext + "0 dpamount,sum(bencoll.holdqty) holdqty,0 amount,0 openpayamt, ";
                lcCmdtext = lcCmdtext + "bencoll.settlementtype settlementtype,bencoll.settlementno settlementno, ";
                lcCmdtext = lcCmdtext + "to_date('01-jan-1980','dd-mon-yyyy') bookclosedate,to_date('01-jan-1980','dd-mon-yyyy') exdate, ";
                lcCmdtext = lcCmdtext + "bomaster.shortageacrossproduct as shortageacrossproduct, ";
                lcCmdtext = lcCmdtext + "6 as marginsetting,6 as subsetting,'0' left_dp_holding,0 totalamount, ";
                lcCmdtext = lcCmdtext + "bomaster.donotsquareoff as donotsquareoff,'' benname ";
                lcCmdtext = lcCmdtext + "from bomaster,frombotwise_master,bccmaster,exclsubbroker,bencoll,bengine,dpmaster ";
                lcCmdtext = lcCmdtext + "where frombotwise_master.subbranchcode = bomaster.subbranchcode and bomaster.describe is not null ";
                lcCmdtext = lcCmdtext + "and frombotwise_master.subbranchcode = exclsubbroker.subbranchcode ";
                lcCmdtext = lcCmdtext + "and bomaster.firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and bomaster.firmnumber = bccmaster.firmnumber and bomaster.exchangecode = bccmaster.exchangecode ";
                lcCmdtext = lcCmdtext + "and bomaster.booktypecode = bccmaster.booktypecode and bomaster.settlementno = bccmaster.settlementnumber ";
                lcCmdtext = lcCmdtext + "and bccmaster.firmnumber = bengine.firmnumber and bccmaster.bsecode = bengine.bsecode ";
                lcCmdtext = lcCmdtext + "and bencoll.firmnumber = bomaster.firmnumber and bencoll.bsecode = bengine.bsecode ";
                lcCmdtext = lcCmdtext + "and bomaster.exchangecode = bencoll.exchangecode and bomaster.booktypecode = bencoll.booktypecode ";
                lcCmdtext = lcCmdtext + "and bomaster.settlementno = bencoll.settlementno and frombotwise_master.dpcode=dpmaster.dpcode ";
                lcCmdtext = lcCmdtext + "and bomaster.subeffectiveupto is null and started='1' and nvl(stopped,'3')='1' ";
                lcCmdtext = lcCmdtext + "and (exclsubbroker.restrictedno is not null and exclsubbroker.restrictedno <>'00') ";
                lcCmdtext = lcCmdtext + "and nvl(bencoll.lastpaymentdate,to_date('01-jan-1980','dd-mon-yyyy')) ";
                lcCmdtext = lcCmdtext + ">= to_date('" + ldDate1.ToString("dd-MMM-yyyy") + "','dd-mon-yyyy') ";
                lcCmdtext = lcCmdtext + "and bencoll.modifdate <= to_date('" + ldDate2.ToString("dd-MMM-yyyy") + "','dd-mon-yyyy') ";
                lcCmdtext = lcCmdtext + "group by bomaster.subbranchcode ,bomaster.describe , bomaster.subbranchho,bomaster.subbranchho_des, ";
                lcCmdtext = lcCmdtext + "bomaster.effectivefrom, bomaster.enddate , ";
                lcCmdtext = lcCmdtext + "frombotwise_master.subbranchcode,dpmaster.dpcode,bencoll.pan, ";
                lcCmdtext = lcCmdtext + "bencoll.frombotcode,bengine.bsecode,bencoll.settlementtype,bencoll.settlementno, ";
                lcCmdtext = lcCmdtext + "bomaster.donotsquareoff ,bomaster.shortageacrossproduct ";
                lcCmdtext = lcCmdtext + "having sum(bencoll.holdqty) > 0 ";
                // The bomaster form of the branch filter is restored for the DP-transfer part that
                // follows.
                if (!string.IsNullOrEmpty(tcBranchFilter)) {
                    lcBranchhocon = "and bomaster.subbranchcode in ('" + tcBranchFilter.Replace("'", "','") + "') ";
                }
                // This union part sums DP holdings whose transfer date falls between the payout
                // date and seven days later. A missing transfer date fails the lower bound.
                lcCmdtext = lcCmdtext + "union all ";
                lcCmdtext = lcCmdtext + "select bomaster.subbranchcode,bomaster.subbranchcode||'('||bomaster.describe||')' sdescribe, bomaster.subbranchho ho, ";
                lcCmdtext = lcCmdtext + "bomaster.subbranchho||'('||bomaster.subbranchho_des||')' hdescribe, ";
                lcCmdtext = lcCmdtext + "bomaster.effectivefrom subeffectivefrom,bomaster.enddate subeffectiveupto, ";
                lcCmdtext = lcCmdtext + "frombotwise_master.subbranchcode subbranchcode1, ";
                lcCmdtext = lcCmdtext + "0 as tranho, dpmaster.dpcode dpid ,dpgeneral.pan1 pan1, ";
                lcCmdtext = lcCmdtext + "bengine.bsecode,'' scripcode,'0' benid,to_date('01-jan-1980','dd-mon-yyyy') dptransdate,null korder, ";
                lcCmdtext = lcCmdtext + "null lastpaymentdate,null modifdate,0 noofpayments, ";
                lcCmdtext = lcCmdtext + "0 as filenos,dpgeneral.frombotcode frombotcode,'' dpremarks,dpgeneral.matname matname,'' scripname, ";
                lcCmdtext = lcCmdtext + "0 dpamount,sum(dpgeneral.holdqty) holdqty,0 amount,0 openpayamt, ";
                lcCmdtext = lcCmdtext + "'' settlementtype,'' settlementno, ";
                lcCmdtext = lcCmdtext + "to_date('01-jan-1980','dd-mon-yyyy') bookclosedate,to_date('01-jan-1980','dd-mon-yyyy') exdate, ";
                lcCmdtext = lcCmdtext + "bomaster.shortageacrossproduct as shortageacrossproduct, ";
                lcCmdtext = lcCmdtext + "6 as marginsetting,6 as subsetting,'0' left_dp_holding,0 totalamount, ";
                lcCmdtext = lcCmdtext + "bomaster.donotsquareoff as donotsquareoff,dpgeneral.matname benname ";
                lcCmdtext = lcCmdtext + "from bomaster,frombotwise_master,exclsubbroker,dpgeneral,bengine,dpmaster ";
                lcCmdtext = lcCmdtext + "where frombotwise_master.subbranchcode = bomaster.subbranchcode and bomaster.describe is not null ";
                lcCmdtext = lcCmdtext + "and bomaster.firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and frombotwise_master.subbranchcode = exclsubbroker.subbranchcode ";
                lcCmdtext = lcCmdtext + "and dpgeneral.firmnumber = frombotwise_master.firmnumber and dpgeneral.dpcode = frombotwise_master.dpcode ";
                lcCmdtext = lcCmdtext + "and dpgeneral.bsecode = bengine.bsecode and dpgeneral.firmnumber = bengine.firmnumber ";
                lcCmdtext = lcCmdtext + "and frombotwise_master.dpcode=dpmaster.dpcode and dpgeneral.holdqty > 0 ";
                lcCmdtext = lcCmdtext + "and bomaster.subeffectiveupto is null and started='1' and nvl(stopped,'3')='1' ";
                lcCmdtext = lcCmdtext + "and nvl(dpgeneral.dptransdate,to_date('01-jan-1980','dd-mon-yyyy')) ";
                lcCmdtext = lcCmdtext + ">= to_date('" + ldDate1.ToString("dd-MMM-yyyy") + "','dd-mon-yyyy') ";
                lcCmdtext = lcCmdtext + "and dpgeneral.dptransdate <= to_date('" + ldDate2.ToString("dd-MMM-yyyy") + "','dd-mon-yyyy') ";
                lcCmdtext = lcCmdtext + "and (exclsubbroker.restrictedno is not null and exclsubbroker.restrictedno <>'00') ";
                lcCmdtext = lcCmdtext + " " + lcBranchhocon + "" + lcFamilycon;
                lcCmdtext = lcCmdtext + " group by bomaster.subbranchcode ,bomaster.describe , bomaster.subbranchho,bomaster.subbranchho_des, ";
                lcCmdtext = lcCmdtext + "bomaster.effectivefrom, bomaster.enddate ,frombotwise_master.subbranchcode,dpmaster.dpcode, ";
                lcCmdtext = lcCmdtext + "dpgeneral.pan1,dpgeneral.frombotcode,dpgeneral.matname,bengine.bsecode, ";
                lcCmdtext = lcCmdtext + "bomaster.donotsquareoff ,bomaster.shortageacrossproduct ";
                // Everything below filters the combined rows aliased x. The values bound to
                // :exchangecode exclude suspended and banned securities for the requested
                // exchange.
                lcCmdtext = lcCmdtext + ") x where ";
                // When shortage across products is not forced, a PAN is excluded only for the
                // securities it has in shortageproduct. Otherwise any shortageproduct row for the
                // PAN excludes all of that PAN's rows.
                if (tnShortageacrossproduct == 0) {
                    lcCmdtext = lcCmdtext + "not exists (select 1 from shortageproduct where shortageproduct.firmnumber = x.firmnumber ";
                    lcCmdtext = lcCmdtext + "and shortageproduct.bsecode = x.bsecode ";
                    lcCmdtext = lcCmdtext + "and shortageproduct.pan1 = x.pan1) ";
                } else {
                    lcCmdtext = lcCmdtext + "not exists (select 1 from shortageproduct where shortageproduct.firmnumber = x.firmnumber ";
                    lcCmdtext = lcCmdtext + "and shortageproduct.pan1 = x.pan1) ";
                }
                lcCmdtext = lcCmdtext + "and x.dpid is not null ";
                lcCmdtext = lcCmdtext + "and exists (select 1 from bomaster ";
                lcCmdtext = lcCmdtext + "where bomaster.subbranchcode = x.subbranchcode ";
                lcCmdtext = lcCmdtext + "and bomaster.firmnumber = x.firmnumber ";
                lcCmdtext = lcCmdtext + "and bomaster.subeffectiveupto is null ";
                lcCmdtext = lcCmdtext + "and bomaster.firmnumber = '" + loLdcommon.gcFirmnumber + "') ";
                lcCmdtext = lcCmdtext + "and exists (select 1 from frombotwise_master ";
                lcCmdtext = lcCmdtext + "where frombotwise_master.subbranchcode = x.subbranchcode1 ";
                lcCmdtext = lcCmdtext + "and frombotwise_master.firmnumber = '" + loLdcommon.gcFirmnumber + "') ";
                // Rows are excluded when the PAN and security are on hold, pledged, or when the
                // PAN is frozen.
                lcCmdtext = lcCmdtext + "and not exists (select 1 from bencoll_hold ";
                lcCmdtext = lcCmdtext + "where bencoll_hold.pan = x.pan1 and bencoll_hold.bsecode = x.bsecode ";
                lcCmdtext = lcCmdtext + "and bencoll_hold.firmnumber = '" + loLdcommon.gcFirmnumber + "') ";
                lcCmdtext = lcCmdtext + "and not exists (select 1 from bccmaster ";
                lcCmdtext = lcCmdtext + "where bccmaster.bsecode = x.bsecode and bccmaster.suspended = '1' ";
                lcCmdtext = lcCmdtext + "and bccmaster.exchangecode = :exchangecode ";
                lcCmdtext = lcCmdtext + ") ";
                lcCmdtext = lcCmdtext + "and not exists (select 1 from scripban ";
                lcCmdtext = lcCmdtext + "where scripban.bsecode = x.bsecode ";
                lcCmdtext = lcCmdtext + "and scripban.exchangecode = :exchangecode ";
                lcCmdtext = lcCmdtext + ") ";
                lcCmdtext = lcCmdtext + "and not exists (select 1 from pledgemaster ";
                lcCmdtext = lcCmdtext + "where pledgemaster.pan1 = x.pan1 and pledgemaster.bsecode = x.bsecode ";
                lcCmdtext = lcCmdtext + "and pledgemaster.firmnumber = '" + loLdcommon.gcFirmnumber + "') ";
                lcCmdtext = lcCmdtext + "and not exists (select 1 from freezemaster ";
                lcCmdtext = lcCmdtext + "where freezemaster.pan1 = x.pan1 ";
                lcCmdtext = lcCmdtext + "and freezemaster.firmnumber = '" + loLdcommon.gcFirmnumber + "') ";
                lcCmdtext = lcCmdtext + "and x.holdqty >= 0 ";
                lcCmdtext = lcCmdtext + "and x.openpayamt >= 0 ";

                // When an index file was loaded, rows must match an inserted index row by
                // security, PAN and source code. Otherwise mode 2 requires a positive holding for
                // the client and security, and other modes require one for the PAN and security.
                if (llIdxFileExists) {
                    lcCmdtext = lcCmdtext + "and exists (select 1 from frombotwise_idx ";
                    lcCmdtext = lcCmdtext + "where frombotwise_idx.bsecode = x.bsecode ";
                    lcCmdtext = lcCmdtext + "and frombotwise_idx.pancode = x.pan1 ";
                    lcCmdtext = lcCmdtext + "and frombotwise_idx.frombotcode = x.frombotcode) ";
                } else if (tnAngleselection == 2) {
                    lcCmdtext = lcCmdtext + "and exists (select 1 from dpgeneral ";
                    lcCmdtext = lcCmdtext + "where dpgeneral.clientcode = x.clientcode ";
                    lcCmdtext = lcCmdtext + "and dpgeneral.bsecode = x.bsecode ";
                    lcCmdtext = lcCmdtext + "and dpgeneral.holdqty > 0) ";
                } else {
                    lcCmdtext = lcCmdtext + "and exists (select 1 from dpgeneral ";
                    lcCmdtext = lcCmdtext + "where dpgeneral.pan1 = x.pan1 ";
                    lcCmdtext = lcCmdtext + "and dpgeneral.bsecode = x.bsecode ";
                    lcCmdtext = lcCmdtext + "and dpgeneral.holdqty > 0) ";
                }
                lcCmdtext = lcCmdtext + "and x.subbranchcode is not null ";
                lcCmdtext = lcCmdtext + "and (x.ho is not null or x.subbranchcode = x.subbranchcode1) ";
                // tnIsincheck is embedded as a number. With 0 the text reads "0 = 0 or exists
                // ...", which is always true. With 1 it reads "1 = 0 or exists ...", so the
                // security must have an ISIN and must not be in isinsuspend.
                lcCmdtext = lcCmdtext + "and (";
                lcCmdtext = lcCmdtext + tnIsincheck + " = 0 or exists (select 1 from bengine where bengine.bsecode = x.bsecode and bengine.isin is not null)) ";
                lcCmdtext = lcCmdtext + "and (";
                lcCmdtext = lcCmdtext + tnIsincheck + " = 0 or not exists (select 1 from isinsuspend where isinsuspend.bsecode = x.bsecode)) ";
                lcCmdtext = lcCmdtext + "and x.frombotcode is not null ";
                if (tnAngleselection == 2) {
                    lcCmdtext = lcCmdtext + "and x.clientcode is not null ";
                }
                // Rows flagged do-not-square-off are removed, so a null flag counts as 0.
                lcCmdtext = lcCmdtext + "and nvl(x.donotsquareoff,0) = 0 ";
                // Without negative backup, the holding and open payment amount must sum to a
                // positive value. With it, either one being positive is enough.
                if (!llNegativeback) {
                    lcCmdtext = lcCmdtext + "and nvl(x.holdqty,0) + nvl(x.openpayamt,0) > 0 ";
                } else {
                    lcCmdtext = lcCmdtext + "and (nvl(x.holdqty,0) > 0 or nvl(x.openpayamt,0) > 0) ";
                }
                lcCmdtext = lcCmdtext + "and x.settlementno is not null ";
                if (tnShortageacrossproduct == 0) {
                    lcCmdtext = lcCmdtext + "and nvl(x.shortageacrossproduct,0) = 0 ";
                }
                // In mode 2, the client needs a ledger closing row not modified before today, and
                // no negative closing on today's ledger date.
                if (tnAngleselection == 2) {
                    lcCmdtext = lcCmdtext + "and exists (select 1 from ledbalclosing where ledbalclosing.clientcode = x.clientcode ";
                    lcCmdtext = lcCmdtext + "and ledbalclosing.firmnumber = '" + loLdcommon.gcFirmnumber + "'";
                    lcCmdtext = lcCmdtext + " and ledbalclosing.matuserid not like '%SUPERUSER' ";
                    lcCmdtext = lcCmdtext + "and to_date('" + tdTodaydate.ToString("dd-MMM-yyyy") + "','dd-mon-yyyy') ";
                    lcCmdtext = lcCmdtext + "<= nvl(ledbalclosing.modified,to_date('06-jun-1980','dd-mon-yyyy'))) ";
                    lcCmdtext = lcCmdtext + "and not exists (select 1 from ledbalclosing where ledbalclosing.clientcode = x.clientcode ";
                    lcCmdtext = lcCmdtext + "and ledbalclosing.firmnumber = '" + loLdcommon.gcFirmnumber + "'";
                    lcCmdtext = lcCmdtext + " and ledbalclosing.closing < 0 ";
                    lcCmdtext = lcCmdtext + "and ledbalclosing.ledgerdate >= to_date('" + tdTodaydate.ToString("dd-MMM-yyyy") + "','dd-mon-yyyy') ";
                    lcCmdtext = lcCmdtext + "and ledbalclosing.ledgerdate <= to_date('" + tdTodaydate.ToString("dd-MMM-yyyy") + "','dd-mon-yyyy')) ";
                }
                // Negative clients are excluded in both cases. The negativebck check is added only
                // without negative backup.
                if (!llNegativeback) {
                    lcCmdtext = lcCmdtext + "and not exists (select 1 from negativeclient ";
                    lcCmdtext = lcCmdtext + "where negativeclient.pan1 = x.pan1 ";
                    lcCmdtext = lcCmdtext + "and negativeclient.bsecode = x.bsecode) ";
                    lcCmdtext = lcCmdtext + "and nvl(x.negativebck,0) <> '3' ";
                } else {
                    lcCmdtext = lcCmdtext + "and not exists (select 1 from negativeclient ";
                    lcCmdtext = lcCmdtext + "where negativeclient.pan1 = x.pan1 ";
                    lcCmdtext = lcCmdtext + "and negativeclient.bsecode = x.bsecode) ";
                }
                lcCmdtext = lcCmdtext + "and x.bsecode is not null ";
                // With an index file in mode 50, the security and dmat must match an index row.
                // Otherwise only the security must, or, without a file, the security must exist in
                // bengine.
                if (llIdxFileExists) {
                    if (tnAngleselection == 50) {
                        lcCmdtext = lcCmdtext + "and exists (select 1 from frombotwise_idx ";
                        lcCmdtext = lcCmdtext + "where frombotwise_idx.bsecode = x.bsecode ";
                        lcCmdtext = lcCmdtext + "and frombotwise_idx.dmat = x.dmat) ";
                    } else {
                        lcCmdtext = lcCmdtext + "and exists (select 1 from frombotwise_idx ";
                        lcCmdtext = lcCmdtext + "where frombotwise_idx.bsecode = x.bsecode) ";
                    }
                } else {
                    lcCmdtext = lcCmdtext + "and x.bsecode in (select bsecode from bengine ";
                    lcCmdtext = lcCmdtext + "where bengine.bsecode = x.bsecode) ";
                }
                // These existence checks tie each row to a current branch master, a mapping, a DP
                // code of this firm, and a sub-broker that is not restricted with 00.
                lcCmdtext = lcCmdtext + "and exists (select 1 from bomaster where bomaster.subbranchcode = x.subbranchcode ";
                lcCmdtext = lcCmdtext + "and bomaster.firmnumber = '" + loLdcommon.gcFirmnumber + "') ";
                lcCmdtext = lcCmdtext + "and exists (select 1 from frombotwise_master where frombotwise_master.subbranchcode = x.subbranchcode1 ";
                lcCmdtext = lcCmdtext + "and frombotwise_master.firmnumber = '" + loLdcommon.gcFirmnumber + "') ";
                lcCmdtext = lcCmdtext + "and exists (select 1 from dpmaster where dpmaster.dpcode = x.dpid ";
                lcCmdtext = lcCmdtext + "and dpmaster.firmnumber = '" + loLdcommon.gcFirmnumber + "') ";
                lcCmdtext = lcCmdtext + "and not exists (select 1 from exclsubbroker where exclsubbroker.subbranchcode = x.subbranchcode ";
                lcCmdtext = lcCmdtext + "and exclsubbroker.firmnumber = '" + loLdcommon.gcFirmnumber + "' and exclsubbroker.restrictedno = '00') ";
                // PANs that are blocked in bencoll_block, blocked in matnamehist, or held in
                // dpgeneral_hold are removed.
                lcCmdtext = lcCmdtext + "and not exists (select 1 from bencoll_block where bencoll_block.pan = x.pan1 ";
                lcCmdtext = lcCmdtext + "and bencoll_block.firmnumber = '" + loLdcommon.gcFirmnumber + "') ";
                lcCmdtext = lcCmdtext + "and not exists (select 1 from matnamehist where matnamehist.pan1 = x.pan1 and matnamehist.blocked = '1' ";
                lcCmdtext = lcCmdtext + "and matnamehist.firmnumber = '" + loLdcommon.gcFirmnumber + "') ";
                lcCmdtext = lcCmdtext + "and not exists (select 1 from dpgeneral_hold where dpgeneral_hold.pan1 = x.pan1 ";
                lcCmdtext = lcCmdtext + "and dpgeneral_hold.firmnumber = '" + loLdcommon.gcFirmnumber + "') ";
                lcCmdtext = lcCmdtext + "and x.firmnumber is not null ";
                // A non-empty status string becomes an IN list, using the same quote-to-item
                // conversion, for example A'B gives ('A','B').
                if (tcStatus != "") {
                    lcCmdtext = lcCmdtext + "and b.status in ('" + tcStatus.Replace("'", "','") + "') ";
                }

                // BindByName lets each of :dpid and :exchangecode, used twice in the text, take
                // one parameter value by name.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcCmdtext, loLdcommon.gcConn);
                loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("dpid", OracleDbType.Varchar2).Value = tcDpid;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("exchangecode", OracleDbType.Varchar2).Value = tcExchangecode;
                lnFilledrows = loLdcommon.moDataadapter.Fill(loDT);
                // The sorted view is copied into a new table, so loDT afterwards holds the rows in
                // order of sub-broker, description, security, PAN and mapping, and in mode 50 also
                // dmat.
                if (tnAngleselection == 50) {
                    loDT.DefaultView.Sort = "subbranchcode, sdescribe,bsecode,pan1,subbranchcode1,dmat";
                    loDT = loDT.DefaultView.ToTable();
                } else {
                    loDT.DefaultView.Sort = "subbranchcode, sdescribe,bsecode,pan1,subbranchcode1";
                    loDT = loDT.DefaultView.ToTable();
                }
                // An empty result is reported as an error with a null return, even though the
                // query itself succeeded.
                if (loDT.Rows.Count == 0) {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    loLdcommon.gcErrormessage = "No records found !";
                    return null;
                }

                // calculate marginformula
                var loTempdt = new DataTable();
                lcCmdtext = string.Empty;
                // With formula 0, each holding's margin comes from the hierarchy view. For
                // example, a holding of 100 at a close price of 25.5 with a 20 percent margin
                // gives an amount of 2550 and a finalapplyamount of 510 after rounding.
                if (tnMarformula == 0) {
                    lcCmdtext = lcCmdtext + "select min(subbranchcode) subbranchcode,min(sdescribe) sdescribe, max(ho) ho, min(hdescribe) hdescribe, ";
                    lcCmdtext = lcCmdtext + "min(subbranchcode1) as subbranchcode1 ,pan1,korder,bsecode, ";
                    lcCmdtext = lcCmdtext + "sum(holdqty) holdqty,sum(amount) amount,max(mar_percentage) as mar_percentage, ";
                    lcCmdtext = lcCmdtext + "sum(finalapplyamount) finalapplyamount,sum(tqty) tqty from ( ";
                    lcCmdtext = lcCmdtext + "select bomaster.subbranchcode,bomaster.describe sdescribe,bomaster.subbranchho ho,bomaster.subbranchho_des hdescribe, ";
                    lcCmdtext = lcCmdtext + "frombotwise_master.subbranchcode subbranchcode1,dpgeneral.pan1,dpgeneral.korder,dpgeneral.bsecode, ";
                    lcCmdtext = lcCmdtext + "dpgeneral.holdqty,dpgeneral.holdqty*bengine.closeprice amount,c.mar_percentage, ";
                    lcCmdtext = lcCmdtext + "round(dpgeneral.holdqty*bengine.closeprice*c.mar_percentage/100,0) finalapplyamount, ";
                    // tqty is the holding less the pool-adjusted quantity, floored at 0. For
                    // example, 100 held with 30 adjusted gives 70, and 100 held with 120 adjusted
                    // gives 0.
                    lcCmdtext = lcCmdtext + "greatest(dpgeneral.holdqty-nvl(dpgeneral.adjustedinpool,0),0) tqty ";
                    lcCmdtext = lcCmdtext + "from dpgeneral,frombotwise_master,bomaster,bengine,bccmaster,vw_margin_heirarchy c ";
                    lcCmdtext = lcCmdtext + "where dpgeneral.firmnumber = frombotwise_master.firmnumber and dpgeneral.dpcode = frombotwise_master.dpcode ";
                    lcCmdtext = lcCmdtext + "and frombotwise_master.subbranchcode = bomaster.subbranchcode and bomaster.subbranchcode = c.subbranchcode(+) ";
                    lcCmdtext = lcCmdtext + "and dpgeneral.bsecode = bengine.bsecode and bengine.firmnumber = bccmaster.firmnumber and bengine.bsecode = bccmaster.bsecode ";
                    lcCmdtext = lcCmdtext + "and dpgeneral.firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                    lcCmdtext = lcCmdtext + "and bomaster.firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                    lcCmdtext = lcCmdtext + "and dpgeneral.holdqty > 0 and dpgeneral.modified is null ";
                    lcCmdtext = lcCmdtext + "and bccmaster.firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                    lcCmdtext = lcCmdtext + "and bomaster.exchangecode = bccmaster.exchangecode and bomaster.booktypecode = bccmaster.booktypecode ";
                    lcCmdtext = lcCmdtext + "and bomaster.exchangecode = :exchangecode ";
                    lcCmdtext = lcCmdtext + "and bomaster.booktypecode = :booktypecode ";
                    lcCmdtext = lcCmdtext + "and bomaster.settlementno = " + tnSettlement + "" + lcBranchcodecon + lcSubbroker;
                    // In this formula the gross selection text has its dpgeneral and bencollpaysum
                    // prefixes rewritten to bencoll before it is appended.
                    lcCmdtext += tcGrossdetails.Replace("dpgeneral.", "bencoll.").Replace("bencollpaysum.", "bencoll.");
                } else {
                    // Any nonzero formula takes the amount as the greater of the getheld_close and
                    // getsbchg_holding values, and the rate from getsbchg_mrate. The rate is also
                    // grouped on, so different rates give separate rows.
                    lcCmdtext = lcCmdtext + "select subbranchcode,min(sdescribe) sdescribe,min(ho) ho, min(hdescribe) hdescribe, ";
                    lcCmdtext = lcCmdtext + "min(subbranchcode1) as subbranchcode1 ,pan1,korder,bsecode, ";
                    lcCmdtext = lcCmdtext + "sum(holdqty) holdqty,sum(amount) amount,getsbchg_mrate as mar_percentage, ";
                    lcCmdtext = lcCmdtext + "sum(finalapplyamount) finalapplyamount,sum(tqty) tqty from ( ";
                    lcCmdtext = lcCmdtext + "select bomaster.subbranchcode,bomaster.subbranchcode||'('||bomaster.describe||')' sdescribe, ";
                    lcCmdtext = lcCmdtext + "bomaster.subbranchho ho,bomaster.subbranchho||'('||bomaster.subbranchho_des||')' hdescribe, ";
                    lcCmdtext = lcCmdtext + "frombotwise_master.subbranchcode subbranchcode1,dpgeneral.pan1,dpgeneral.korder,dpgeneral.bsecode, ";
                    lcCmdtext = lcCmdtext + "dpgeneral.holdqty,greatest(getheld_close,getsbchg_holding) amount,getsbchg_mrate, ";
                    lcCmdtext = lcCmdtext + "round(greatest(getheld_close,getsbchg_holding)*getsbchg_mrate/100,0) finalapplyamount, ";
                    lcCmdtext = lcCmdtext + "greatest(dpgeneral.holdqty-nvl(dpgeneral.adjustedinpool,0),0) tqty ";
                    lcCmdtext = lcCmdtext + "from dpgeneral,frombotwise_master,bomaster,bengine,bccmaster ";
                    lcCmdtext = lcCmdtext + "where dpgeneral.firmnumber = frombotwise_master.firmnumber and dpgeneral.dpcode = frombotwise_master.dpcode ";
                    lcCmdtext = lcCmdtext + "and frombotwise_master.subbranchcode = bomaster.subbranchcode ";
                    lcCmdtext = lcCmdtext + "and dpgeneral.bsecode = bengine.bsecode and bengine.firmnumber = bccmaster.firmnumber and bengine.bsecode = bccmaster.bsecode ";
                    lcCmdtext = lcCmdtext + "and bomaster.exchangecode = bccmaster.exchangecode and bomaster.booktypecode = bccmaster.booktypecode ";
                    lcCmdtext = lcCmdtext + "and bomaster.settlementno = bccmaster.settlementnumber ";
                    lcCmdtext = lcCmdtext + "and dpgeneral.holdqty > 0 and dpgeneral.modified is null ";
                    lcCmdtext = lcCmdtext + "and (bomaster.restrictionflag = '1' or nvl(bomaster.restrictionflag,'0') <> '1') ";
                    lcCmdtext = lcCmdtext + "and bomaster.subeffectiveupto is null ";
                    lcCmdtext = lcCmdtext + "and dpgeneral.matuserid not like '%SUPERUSER' ";
                    lcCmdtext = lcCmdtext + "and dpgeneral.firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                    lcCmdtext = lcCmdtext + "and bomaster.firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                    lcCmdtext = lcCmdtext + "and dpgeneral.pan1 not like '%#%' ";
                    lcCmdtext = lcCmdtext + "and bccmaster.firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                    lcCmdtext = lcCmdtext + "and bomaster.settlementno = bccmaster.settlementnumber ";
                    lcCmdtext = lcCmdtext + "and bengine.closeprice > 0 ";
                    lcCmdtext = lcCmdtext + " " + tcGrossdetails + lcBranchcodecon + lcSubbroker;
                }
                // Margin rows are grouped per sub-broker, PAN, korder and security, so several DP
                // rows for the same key collapse into one summed row.
                lcCmdtext = lcCmdtext + ") group by subbranchcode,pan1,korder,bsecode ";
                if (tnMarformula != 0) {
                    lcCmdtext = lcCmdtext + ",getsbchg_mrate ";
                }

                // Only formula 0 uses the :exchangecode and :booktypecode placeholders, so
                // parameters are attached only in that case.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcCmdtext, loLdcommon.gcConn);
                if (tnMarformula == 0) {
                    loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add("exchangecode", OracleDbType.Varchar2).Value = tcExchangecode;
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add("booktypecode", OracleDbType.Varchar2).Value = tcBooktypecode;
                }
                lnRetvalue = loLdcommon.moDataadapter.Fill(loTempdt);
                // When tnProcessrequest is 1, each result row gets a marginamount column of the
                // same type as tqty. Rows with no matching margin row are deleted.
                if (tnProcessrequest == 1) {
                    loDT.Columns.Add("marginamount", loTempdt.Columns["tqty"].DataType);
                    // The loop runs backwards and visits each row once. Deleted rows are only
                    // marked until AcceptChanges, so the indexes stay valid.
                    for (lnIndex = loDT.Rows.Count - 1; lnIndex >= 0; lnIndex--) {
                        // The filter embeds each row's values in single quotes. A value that
                        // itself contains a quote would break the expression and end the run in
                        // the catch block.
                        lrow = loTempdt.Select("pan1 = '" + loDT.Rows[lnIndex]["pan1"] + "' and korder = '" + loDT.Rows[lnIndex]["korder"]
                            + "' and subbranchcode1 = '" + loDT.Rows[lnIndex]["subbranchcode1"] + "' and bsecode = '" + loDT.Rows[lnIndex]["bsecode"] + "'");
                        if (lrow.Length == 0) {
                            loDT.Rows[lnIndex].Delete();
                        } else {
                            // The first matching margin row supplies tqty. The row's amount is
                            // replaced only when tqty is positive; for example, a tqty of 0 leaves
                            // the original amount in place.
                            loDT.Rows[lnIndex]["marginamount"] = lrow[0]["tqty"];
                            if (Convert.ToDouble(lrow[0]["tqty"]) > 0) {
                                loDT.Rows[lnIndex]["amount"] = lrow[0]["tqty"];
                            }
                        }
                    }
                    // AcceptChanges removes the rows marked as deleted, so the returned table
                    // holds only matched rows.
                    loDT.AcceptChanges();
                }
                // On success the message carries the final row count instead of an OK prefix,
                // counted after any pruning.
                loLdcommon.gcErrormessage = "Records found = " + loDT.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                // Callers read the results by position: table 0 is the holdings list and table 1
                // is the margin summary.
                loDS.Tables.Add(loDT);
                loDS.Tables.Add(loTempdt);
                return loDS;
            } catch (Exception loe) {
                // The reported number stays 0 unless the stack trace text contains a ":line"
                // marker at a position past its first character.
                var lnLinenumber = 0;
                if (Regex.IsMatch(loe.StackTrace, @":line (\d+)")) {
                    var lnM = Regex.Match(loe.StackTrace, @":line (\d+)");
                    if (lnM.Index > 0) {
                        lnLinenumber = Convert.ToInt32(lnM.Groups[1].Value);
                    }
                }

                // The message names the exception text and the current method's name.
                // MethodBase.GetCurrentMethod returns the method that is running when the catch
                // executes.
                loLdcommon.gcErrormessage = "Error = " + loe.Message + (Environment.NewLine) + "Method = " + System.Reflection.MethodBase.GetCurrentMethod().Name + " at Line Number = " + lnLinenumber;
                // The last command text is passed to the error log, so the exact SQL that was
                // assembled or running is recorded with the firm and the user.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, loe.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcCmdtext);
                // The connection is closed on the error path as well, which matches every other
                // exit, and null tells the caller to read gcErrormessage.
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                return null;
            }
        }
    }
}
