/*
 * Imports a pledge add/modify XML file into one of two Oracle pledge tables in a single
 * array-bound insert. UpdatePledgeAddModify checks process bitness, the open connection and the
 * file, and loads the file into a DataTable. It then copies each row's fields into parallel lists,
 * one list per column, binds each list as an array parameter, and inserts every row in one
 * transaction. The connection and the error-message field come from the shared ldclasslibrary
 * object. Every failure path sets gcErrormessage and returns null, closing the connection if it is
 * open. Success returns "S" and leaves the connection open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
using System.IO;
using System.Linq;
using System.Xml;
using Model;
using Ldcommon;

namespace DAL
{
    public partial class dalPoaMArginPledgeRequest : DalDispose
    {
        /// <summary>
        /// Returns "S" after committing, or null with loLdcommon.gcErrormessage set.
        /// tnAngleselection picks the target table and column set: 1 means INS_CM_PLEDGE, and any
        /// other value means INS_CM_POA_PLEDGE. Only the value 2 reads and binds the NSDL, CDSL and
        /// reconciliation ids. The caller must open loLdcommon.gcConn first, because this method
        /// never opens it. tcMachinIP is used only for the table-1 audit columns.
        /// </summary>
        public string UpdatePledgeAddModify(ldclasslibrary loLdcommon, int tnAngleselection, string tcPledgeaddmodifyfile,string tcMachinIP)
        {
            DataTable dtpl = new DataTable();
            string loSql = string.Empty;
            OracleTransaction objTrans = null;
            OracleCommand command = loLdcommon.gcConn.CreateCommand();

            // Rejects a 32-bit process running on a 64-bit OS before any work is done, and closes
            // the shared connection so the caller does not keep a live one.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loLdcommon.gcErrormessage = "Please run this web site in 32 bit mode";
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                return null;
            }

            // No close is needed here because the connection is already not open. This check comes
            // after the bitness check, so a closed connection in a 32-bit process still gets the
            // bitness message.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Database Connection is not open ";
                return null;
            }

            try
            {
                // A null, empty or blank path is rejected before File.Exists, and the path is
                // quoted in the message so blank values can be seen.
                if (string.IsNullOrWhiteSpace(tcPledgeaddmodifyfile))
                {
                    loLdcommon.gcErrormessage = "The file name in not valid for import : '" + tcPledgeaddmodifyfile + "'";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                if (!File.Exists(tcPledgeaddmodifyfile))
                {
                    loLdcommon.gcErrormessage = "File is not exists with file name : '" + tcPledgeaddmodifyfile + "'";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                // DTDs are ignored and no resolver is set, so external references in the file are
                // not fetched. dtpl starts with no columns, so its column set comes entirely from
                // what ReadXml takes from the file.
                using (XmlReader loXmlReader = XmlReader.Create(tcPledgeaddmodifyfile, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                {
                    var r = dtpl.ReadXml(loXmlReader);
                }
                // A file that parses but yields zero rows counts as a failure, not as a successful
                // import of nothing.
                if (dtpl.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "There is no record in the file for import";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                // Parallel lists in which index i in every list belongs to file row i. Array
                // binding sends element i of each parameter array as row i, so each list bound for
                // a run must end up holding exactly one entry per row.
                List<string> scmcode = new List<string>();
                List<string> scmtype = new List<string>();
                List<string> sclienttype = new List<string>();
                List<string> ssecurity = new List<string>();
                List<string> scmfilename = new List<string>();
                List<DateTime> sEntrydate = new List<DateTime>();
                List<string> sxmlfilename = new List<string>();
                List<string> sErrormessage = new List<string>();
                List<double> sApprovedqty = new List<double>();
                List<double> sPledgerecdqty = new List<double>();
                List<double> sShortageqty = new List<double>();
                List<long> slogid = new List<long>();
                List<DateTime?> slogtime = new List<DateTime?>();
                List<long> scomregid = new List<long>();
                List<string> scomreghex = new List<string>();
                List<long> srtnconid = new List<long>();
                List<long> sclibonid = new List<long>();
                List<long> sbzconid = new List<long>();
                List<long> sbahmiconid = new List<long>();
                List<long> susercomplyid = new List<long>();
                List<long> snsdlconid = new List<long>();
                List<long> scdslconid = new List<long>();
                List<long> srecid = new List<long>();
                List<DateTime> sstatusdate = new List<DateTime>();
                List<string> sstatus = new List<string>();

                for (int pnROW = 0; pnROW <= dtpl.Rows.Count - 1; pnROW++)
                {
                    scmcode.Add(Convert.ToString(dtpl.Rows[pnROW]["CM_CODE"]));
                    scmtype.Add(Convert.ToString(dtpl.Rows[pnROW]["CM_TYPE"]));
                    sclienttype.Add(Convert.ToString(dtpl.Rows[pnROW]["CLIENT_TYPE"]));
                    ssecurity.Add(Convert.ToString(dtpl.Rows[pnROW]["SECURITY_CODE"]));
                    scmfilename.Add(Convert.ToString(dtpl.Rows[pnROW]["CM_FILE_NAME"]));
                    sEntrydate.Add(Convert.ToDateTime(dtpl.Rows[pnROW]["DOCUMENT_DATE"]));
                    sxmlfilename.Add(Convert.ToString(dtpl.Rows[pnROW]["FILE_NAME"]));
                    sErrormessage.Add(Convert.ToString(dtpl.Rows[pnROW]["STATUS"]));
                    sApprovedqty.Add(Convert.ToDouble(dtpl.Rows[pnROW]["APPROVED_QTY"]));
                    sPledgerecdqty.Add(Convert.ToDouble(dtpl.Rows[pnROW]["PLEDGE_REC_QTY"]));
                    sShortageqty.Add(Convert.ToDouble(dtpl.Rows[pnROW]["SHORTAGE_QTY"]));
                    // For this one firm number, LOG_ID comes from the next value in INS_LOG_ID
                    // rather than from the file. For example, a current maximum of 41 gives 42.
                    // The query runs once per row, outside the transaction, and nothing in this
                    // method writes INS_LOG_ID. On an empty table, MAX gives NULL, so NULL+1
                    // reaches Convert.ToInt64 as DBNull and throws.
                    if (_CurrentUser.FirmNumber == "Ryklq1117F")
                    {
                        DataTable dttemplog = new DataTable();
                        Int64 pncount = 0;
                        loSql = " SELECT MAX(nvl(A.LOG_ID,0))+1 maxlogid FROM INS_LOG_ID A ";
                        // The adapter is stored on the shared loLdcommon object, so each row
                        // replaces the previous adapter.
                        loLdcommon.moDataadapter = new OracleDataAdapter(loSql, loLdcommon.gcConn);
                        var returnval = loLdcommon.moDataadapter.Fill(dttemplog);

                        pncount = Convert.ToInt64(dttemplog.Rows[0]["maxlogid"]);
                        slogid.Add(pncount);
                    }
                    else
                        slogid.Add(Convert.ToInt64(dtpl.Rows[pnROW]["LOG_ID"]));

                    // DateTime.MinValue in the file is used as a marker for "no log time" and is
                    // stored as null, so the LOG_TIME array binds a database NULL for that row. A
                    // DBNull value still throws in Convert.ToDateTime before this comparison can
                    // happen.
                    if (Convert.ToDateTime(dtpl.Rows[pnROW]["LOG_TIME"]) == DateTime.MinValue)
                        slogtime.Add(null);
                    else
                        slogtime.Add(Convert.ToDateTime(dtpl.Rows[pnROW]["LOG_TIME"]));
                    scomregid.Add(Convert.ToInt64(dtpl.Rows[pnROW]["COMTIRMREG_ID"]));
                    scomreghex.Add(Convert.ToString(dtpl.Rows[pnROW]["COMTIRMREG_HEX"]));
                    srtnconid.Add(Convert.ToInt64(dtpl.Rows[pnROW]["RTNXMLBFR_INS_ID"]));
                    sclibonid.Add(Convert.ToInt64(dtpl.Rows[pnROW]["CLEARBONDING_ID"]));
                    sbzconid.Add(Convert.ToInt64(dtpl.Rows[pnROW]["BUZZ_CONTAB_ID"]));
                    sbahmiconid.Add(Convert.ToInt64(dtpl.Rows[pnROW]["CONTRONT_CONTAB_ID"]));
                    susercomplyid.Add(Convert.ToInt64(dtpl.Rows[pnROW]["USERCOMPLY_ID"]));

                    // For any other selection these three lists stay empty. They are bound below
                    // only when the selection is 2, so their length matches the row count only in
                    // that case.
                    if (tnAngleselection == 2)
                    {
                        snsdlconid.Add(Convert.ToInt64(dtpl.Rows[pnROW]["NSDLCONSUMED_ID"]));
                        scdslconid.Add(Convert.ToInt64(dtpl.Rows[pnROW]["CDSLCONSUMED_ID"]));
                        srecid.Add(Convert.ToInt64(dtpl.Rows[pnROW]["POARECONCILLATION_ID"]));
                    }
                    // For this firm, the status date and message come from the file's STATUS_DATE
                    // and ERROR_MESSAGE. Every other firm gets the current local time and a fixed
                    // success text for every row.
                    if (_CurrentUser.FirmNumber == "Ryklq1117F")
                    {
                        sstatusdate.Add(Convert.ToDateTime(dtpl.Rows[pnROW]["STATUS_DATE"]));
                        sstatus.Add(Convert.ToString(dtpl.Rows[pnROW]["ERROR_MESSAGE"]));
                    }
                    else
                    {
                        sstatusdate.Add(Convert.ToDateTime(DateTime.Now));
                        sstatus.Add("Pledge Siance Sucessfully captured the details");
                    }
                }

                // Each parameter is named for BindByName matching. Its Value is filled later with
                // a whole array, one element per row, not with a single value.
                OracleParameter pstr1 = new OracleParameter("CM_CODE", OracleDbType.Char);
                OracleParameter pstr2 = new OracleParameter("CM_TYPE", OracleDbType.Char);
                OracleParameter pstr3 = new OracleParameter("CLIENT_TYPE", OracleDbType.Char);
                OracleParameter pstr4 = new OracleParameter("SECURITY_CODE", OracleDbType.Char);
                OracleParameter pstr5 = new OracleParameter("CM_FILE_NAME", OracleDbType.Char);
                OracleParameter pdt1 = new OracleParameter("TXN_DATE", OracleDbType.Date);
                OracleParameter pstr6 = new OracleParameter("FILE_NAME", OracleDbType.Char);
                OracleParameter pstr7 = new OracleParameter("EXCEPTION_MESSAGE", OracleDbType.Char);
                OracleParameter pstr9 = new OracleParameter("APROVED_QTY", OracleDbType.Double);
                OracleParameter pstr10 = new OracleParameter("PLEDGE_REJ_QTY", OracleDbType.Double);
                OracleParameter pstr11 = new OracleParameter("SHORTAGE_QTY", OracleDbType.Double);
                OracleParameter plogid = new OracleParameter("LOG_ID", OracleDbType.Int64);
                OracleParameter plogtime = new OracleParameter("LOG_TIME", OracleDbType.Date);
                OracleParameter pstr23 = new OracleParameter("COMPLIANCE_REGISTRY_ID", OracleDbType.Int64);
                OracleParameter pstr14 = new OracleParameter("COMPLIANCE_REGISTRY_HEXID", OracleDbType.Char);
                OracleParameter pstr15 = new OracleParameter("RTN_XML_IMPID", OracleDbType.Int64);
                OracleParameter pstr16 = new OracleParameter("CLEARBONDING_ID", OracleDbType.Int64);
                OracleParameter pstr17 = new OracleParameter("BUZZ_CONFILE_ID", OracleDbType.Int64);
                OracleParameter pstr18 = new OracleParameter("BAHAWI_CONFILE_ID", OracleDbType.Int64);
                OracleParameter pstr19 = new OracleParameter("USERCOMPLY_ID", OracleDbType.Int64);
                OracleParameter pstr20 = new OracleParameter("NSDL_CONSUMED_ID", OracleDbType.Int64);
                OracleParameter pstr21 = new OracleParameter("CDSL_CONSUMED_ID", OracleDbType.Int64);
                OracleParameter pstr22 = new OracleParameter("POARECONCILLATION_ID", OracleDbType.Int64);
                OracleParameter pdt3 = new OracleParameter("STATUS_DATE", OracleDbType.Date);
                OracleParameter pstr8 = new OracleParameter("FINALSTATUS", OracleDbType.Char);
                OracleParameter pcreatedfirm = new OracleParameter("CREATED_FIRM", OracleDbType.Char);
                OracleParameter pbranchid = new OracleParameter("BRANCH_ID", OracleDbType.Char);
                OracleParameter puserid = new OracleParameter("USER_ID", OracleDbType.Char);
                OracleParameter pmachineip = new OracleParameter("MACHINE_IP", OracleDbType.Char);

                // The transaction starts only after every row has been converted, so a bad value
                // in the file fails before anything is written.
                objTrans = loLdcommon.gcConn.BeginTransaction();
                command.Transaction = objTrans;
                // Always true at this point, because the row count was checked above and the loop
                // adds one code per row.
                if (scmcode.Count() > 0)
                {
                    if (tnAngleselection == 1)
                    {
                        // Builds the INS_CM_PLEDGE insert. The firm number is concatenated into
                        // the statement as a quoted literal instead of being bound. For the
                        // special firm, one extra column and the :return_type1 value are appended,
                        // keeping the column and value lists the same length.
                        loSql = " INSERT INTO INS_CM_PLEDGE (&cmcode,&cmtype,&clienttype,&security,&cmfilename,&entrydate,&xmlfilename,";
                        loSql = loSql + "&errmessage,&aprovedqty,&pledgerecdqty,&shortageqty,&status,'" + loLdcommon.gcFirmnumber + "',&plogid,&plogtime,&pcomregid,&pstr14,&pstr15,";
                        loSql = loSql + "&pcliebondid, &pbzconid, &pbahmiconid,&pstr19,&pstr20,&pstr21,&pstr22,&pstr26,&pstr23,&pdt2,&pdt3, CREATED_BY, CREATED_DATE";
                        if (_CurrentUser.FirmNumber == "Ryklq1117F")
                        {
                            loSql = loSql + ",PLANNEDPEDGE_TYPE";
                        }
                        loSql = loSql + ") VALUES (:p1, :p2, :p3, :p4, :p5, :pdt1, :p6, :p7, :p9, :p10, :p11, :p8, :p23, :pdt2, :p24,";
                        loSql = loSql + ":p25, :p26, :p27, :p28, :p29, :p30, :p31, :p32, :p33, :p34, :p35, :p36, :pdt3";
                        if (_CurrentUser.FirmNumber == "Ryklq1117F")
                        {
                            loSql = loSql + ", :return_type1";
                        }
                        // SYSTIMESTAMP is evaluated by the database, so every row inserted by the
                        // one array execution gets a database-side timestamp. The three audit
                        // values follow as named binds.
                        loSql = loSql + ", :CREATED_FIRM,SYSTIMESTAMP";
                        loSql = loSql + ", :BRANCH_ID, :USER_ID, :MACHINE_IP)";
                    }
                    else
                    {
                        // The INS_CM_POA_PLEDGE variant has no firm-specific column and no branch,
                        // user or machine audit binds. Its values list ends with SYSTIMESTAMP.
                        loSql = " INSERT INTO INS_CM_POA_PLEDGE (&cmcode,&cmtype,&clienttype,&security,&cmfilename,&entrydate,&xmlfilename,";
                        loSql = loSql + "&errmessage,&aprovedqty,&pledgerecdqty,&shortageqty,&status,'" + loLdcommon.gcFirmnumber + "',&plogid,&plogtime,&pcomregid,&pstr14,&pstr15,";
                        loSql = loSql + "&pcliebondid, &pbzconid, &pbahmiconid,&pstr19,&pstr20,&pstr21,&pstr22,&pstr26,&pstr23,&pdt2,&pdt3, CREATED_BY, CREATED_DATE";
                        loSql = loSql + ") VALUES (:p1, :p2, :p3, :p4, :p5, :pdt1, :p6, :p7, :p9, :p10, :p11, :p8, :p23, :pdt2, :p24,";
                        loSql = loSql + ":p25, :p26, :p27, :p28, :p29, :p30, :p31, :p32, :p33, :p34, :p35, :p36, :pdt3 ,SYSTIMESTAMP)";
                    }
                    command.CommandType = CommandType.Text;
                    command.CommandText = loSql;
                    // BindByName matches parameters to placeholders by name, not by position.
                    // ArrayBindCount tells the driver that each parameter value is an array of
                    // that length, so one ExecuteNonQuery inserts all rows. Every bound array must
                    // therefore have exactly scmcode.Count elements.
                    command.BindByName = true;
                    command.ArrayBindCount = scmcode.Count();
                    command.Parameters.Clear();
                    pstr1.Value = scmcode.ToArray();
                    pstr2.Value = scmtype.ToArray();
                    pstr3.Value = sclienttype.ToArray();
                    pstr4.Value = ssecurity.ToArray();
                    pstr5.Value = scmfilename.ToArray();
                    pdt1.Value = sEntrydate.ToArray();
                    pstr6.Value = sxmlfilename.ToArray();
                    pstr7.Value = sErrormessage.ToArray();
                    pstr9.Value = sApprovedqty.ToArray();
                    pstr10.Value = sPledgerecdqty.ToArray();
                    pstr11.Value = sShortageqty.ToArray();
                    plogid.Value = slogid.ToArray();
                    plogtime.Value = slogtime.ToArray();
                    pstr23.Value = scomregid.ToArray();
                    pstr14.Value = scomreghex.ToArray();
                    pstr15.Value = srtnconid.ToArray();
                    pstr16.Value = sclibonid.ToArray();
                    pstr17.Value = sbzconid.ToArray();
                    pstr18.Value = sbahmiconid.ToArray();
                    pstr19.Value = susercomplyid.ToArray();
                    // Selection 2 binds the three consumed and reconciliation id arrays. Every
                    // other selection binds the status date and status text arrays instead, so
                    // each table gets only the columns its statement uses.
                    if (tnAngleselection == 2)
                    {
                        pstr20.Value = snsdlconid.ToArray();
                        pstr21.Value = scdslconid.ToArray();
                        pstr22.Value = srecid.ToArray();
                    }
                    else
                    {
                        pdt3.Value = sstatusdate.ToArray();
                        pstr8.Value = sstatus.ToArray();
                    }
                    var returnval = command.Parameters.Add(pstr1);
                    var returnval1 = command.Parameters.Add(pstr2);
                    var returnval2 = command.Parameters.Add(pstr3);
                    var returnval3 = command.Parameters.Add(pstr4);
                    var returnval4 = command.Parameters.Add(pstr5);
                    var returnval5 = command.Parameters.Add(pdt1);
                    var returnval6 = command.Parameters.Add(pstr6);
                    var returnval7 = command.Parameters.Add(pstr7);
                    var returnval9 = command.Parameters.Add(pstr9);
                    var returnval10 = command.Parameters.Add(pstr10);
                    var returnval11 = command.Parameters.Add(pstr11);
                    var returnval12 = command.Parameters.Add(plogid);
                    command.Parameters.Add(plogtime);
                    command.Parameters.Add(pstr23);
                    var returnval14 = command.Parameters.Add(pstr14);
                    var returnval15 = command.Parameters.Add(pstr15);
                    var returnval16 = command.Parameters.Add(pstr16);
                    var returnval17 = command.Parameters.Add(pstr17);
                    var returnval18 = command.Parameters.Add(pstr18);
                    var returnval19 = command.Parameters.Add(pstr19);
                    if (tnAngleselection == 2)
                    {
                        command.Parameters.Add(pstr20);
                        var returnval21 = command.Parameters.Add(pstr21);
                        command.Parameters.Add(pstr22);
                    }
                    else
                    {
                        var returnval24 = command.Parameters.Add(pdt3);
                        command.Parameters.Add(pstr8);
                    }
                    // Audit values are the same for every row, but array binding needs one element
                    // per row. They are therefore repeated to the row count: 3 rows and firm "F1"
                    // give {"F1","F1","F1"}.
                    if (tnAngleselection == 1)
                    {
                        int lnRowCount = scmcode.Count();
                        pcreatedfirm.Value = Enumerable.Repeat(Convert.ToString(loLdcommon.gcFirmnumber), lnRowCount).ToArray();
                        pbranchid.Value = Enumerable.Repeat(Convert.ToString(_CurrentUser.BranchID), lnRowCount).ToArray();
                        puserid.Value = Enumerable.Repeat(Convert.ToString(loLdcommon.gcUserid), lnRowCount).ToArray();
                        pmachineip.Value = Enumerable.Repeat(Convert.ToString(tcMachinIP), lnRowCount).ToArray();
                        command.Parameters.Add(pcreatedfirm);
                        command.Parameters.Add(pbranchid);
                        command.Parameters.Add(puserid);
                        command.Parameters.Add(pmachineip);
                    }
                    // A single round trip inserts every row. A failure on any row throws into the
                    // catch block, and Commit is never reached.
                    var retval = command.ExecuteNonQuery();
                }
                // The connection stays open on success, unlike on the error paths, so the caller
                // remains responsible for closing it.
                objTrans.Commit();
                return "S";
            }
            catch (Exception ex)
            {
                Int32 lnLineNumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line"))
                {
                    // Requires ":line" to appear after the first character. The substring below
                    // still uses the first IndexOf match, which is the same position.
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line").Index > 0)
                    {
                        string lcLineNumber = ex.StackTrace.Substring(ex.StackTrace.IndexOf(@":line", 0) + 6);
                        int lnLineEnd = lcLineNumber.IndexOfAny(new char[] { '\r', '\n' });
                        if (lnLineEnd >= 0)
                            lcLineNumber = lcLineNumber.Substring(0, lnLineEnd);
                        Int32.TryParse(lcLineNumber.Trim(), out lnLineNumber);
                    }
                }

                // The user-facing message combines the exception text with this method's name and
                // the parsed line number. It replaces any earlier gcErrormessage.
                loLdcommon.gcErrormessage = "Unable to import the file due to the below error. Please connect the support desk' " + ex.Message + Environment.NewLine +
                    "Method Name :'" + MethodBase.GetCurrentMethod().Name + " ,Line Number :" + lnLineNumber.ToString();
                // The SQL text is logged as it stood when the exception occurred. When the failure
                // comes from the per-row LOG_ID lookup, that is the INS_LOG_ID query, not the
                // insert.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, loSql);

                // The connection is closed on failure even though the transaction was never
                // committed. The caller must reopen it before calling again, because this method
                // does not open it.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                return null;
            }
        }
    }
}
