/*
 * Exports tagged demat records from an Oracle database as JSON-style instruction files, one file
 * per serial-number group. fortisexport first checks the process bitness and the shared connection
 * on loLdcommon, then reads parameter, pool, beneficiary, exchange and slip book data through
 * loAldeRia, then advances the slip number in a short committed transaction. It then runs four
 * tagging queries in turn, each built by getTagcommand with the same five named parameters, and
 * writes one file per run of adjacent rows that share a serialno. Any failure closes the shared
 * connection, leaves the reason in loLdcommon.gcErrormessage and returns null. getSqlliteral
 * quotes the values that are pasted straight into where text.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Data;
using Oracle.ManagedDataAccess.Client;

using System.Text.RegularExpressions;

using System.Data.SqlClient;


namespace exportdemat
{
    public partial class expodem
    {
        /// <summary>
        /// Writes the day's tagged demat records to the depository as instruction files in four
        /// passes (FileType 5, 6, 7 and 8), one file per serial number in each pass. Returns null
        /// on any failure, with the reason left in loLdcommon.gcErrormessage and the connection
        /// closed. On success it returns the source tables and the table of written paths.
        /// </summary>
        public DataSet fortisexport(int tnEntireseries,
                             long tnStartserialno,
                             long tnEndserialno,
                             int tnNorletro,
                             DateTime tdExecutiondate,
                             string tcExchangecode,
                             string tcExchangeoperation,
                             int tnClubisin,
                             string tcBooktypecode,
                             int tnVallan,
                             string tcDepository,
                             DateTime tdTodaydate,
                             string tcSortorder,
                             string tcBackend,
                             string tcDpid,
                             int tnClubbentransfer,
                             string tcFilepath,
                             Ldcommon.ldclasslibrary loLdcommon,
                             Ldcommon.ldclasslibrary loAldeRia,
                             int tnDirectexport,
                             int tnNsdledpm,
                             int tnSettlementPocket)
        {

            // loDsResult is filled and returned only at the very end of the try block. Every early
            // exit returns null instead, so a caller never receives a partly filled set.
            DataSet loDsResult = new DataSet();
            DataTable loDtBenmaster = null;
            DataTable loDtSlipbook = null;
            // loDtExporttag, loDtDptag and loDtResult hold the results of the first three passes,
            // and they are returned in that order ahead of the file path table.
            DataTable loDtExporttag = null;
            DataTable loDtDptag = null;
            DataTable loDtExchangeparam = null;
            DataTable loDtResult = null;
            DataTable loDtExportfile = null;
            // loDtExportdptagpocket holds the rows of the fourth pass only. It is not added to the
            // returned DataSet, so callers never see those rows.
            DataTable loDtExportdptagpocket = null;
            DataTable loDtExportparameter = null;
            DataTable loDtPool = null;
            string lcWhere;
            string lcTrxcode;
            DataRow lrDr;
            string lcSql;
            // lnError and lnSlipno keep their starting value of 1 throughout. They are passed as
            // the first two arguments to the getBenmaster and getExchangeparameter reads.
            int lnError = 1;
            int lnSlipno = 1;

            // One writer variable serves every file in every pass. Each group's loop body opens a
            // new writer and closes it before the next group starts, so at most one file is open
            // at a time.
            System.IO.StreamWriter loDw = null;
            // lcFilepath is the directory prefix that every output file name is appended to:
            // either the temp path or the trimmed caller path.
            string lcFilepath;
            string lcSettlementno;
            string lcDemattrxopt;
            string lcTrxsettlement;
            string lcCurrdate;
            string lcFilenamepath;
            string lcOwnerSoftwareCode;
            string lcOwnerUsername;
            OracleCommand loCommand;
            OracleTransaction loTrans;
            // lnParentcounter holds the serialno of the group being written. Each inner while loop
            // compares every row with it to decide where the file ends.
            int lnParentcounter;
            // lcYear is the settlement number for the header. It is computed once, before the
            // first pass, and the first three passes reuse it unchanged.
            string lcYear;
            try
            {

                // The Oracle library used here must run in a 64-bit process, so a 32-bit process
                // on a 64-bit OS stops here before touching the database.
                if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
                {
                    // The message does not start with "OK", so a caller that tests the "OK" prefix
                    // sees a failure.
                    loLdcommon.gcErrormessage = "Error : This application needs to run in a 64 bit process as the required library is not compatible in other process.";

                    //close the database connection if left open by classlibrary
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }


                    // This check runs before any query, so in this case no file is written and the
                    // slip book is not changed.
                    return null;
                }

                // Every later query shares this connection, so without an open one there is
                // nothing to do.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    // The connection is not open here, so this path has nothing to close before it
                    // returns.
                    loLdcommon.gcErrormessage = "Error : No Connection";


                    return null;
                }


                // These defaults matter later. lcTrxcode and lcDemattrxopt stay "0" when the book
                // type matches no case in the switches below.
                lcWhere = "";
                lcTrxcode = "0";
                lcSql = "";
                lcFilepath = "";
                lcSettlementno = "";
                lcDemattrxopt = "0";
                lcTrxsettlement = "";
                lcCurrdate = "";
                lcFilenamepath = "";
                lcYear = "";
                lnParentcounter = 0;
                string lcSqlwhr = string.Empty;

                DateTime today = System.DateTime.Now;
                string tcCurrtime = today.ToString("ddMMyyyyHHmmssffff");

                loDw = null;

                // GetTempPath always ends with a directory separator. A caller-supplied path is
                // joined to the file name with no separator added, so it has to end with one too.
                if (tcFilepath.Trim() == "")
                {
                    lcFilepath = Path.GetTempPath();
                }
                else
                {
                    // Only leading and trailing whitespace is removed. A relative path resolves
                    // against the process's working directory when StreamWriter opens the file.
                    lcFilepath = tcFilepath.Trim();
                }

                loDtExportparameter = new DataTable();
                loDtPool = new DataTable();
                // The parameter view is read in full with no filter, so every row it exposes ends
                // up in loDtExportparameter.
                lcSql = "SELECT ALDERIA.EXPORTNSDLFILEPARAMETER_VW.CLIENTID, ALDERIA.EXPORTNSDLFILEPARAMETER_VW.DEPOSITORYPARTICIPANTID, ";
                lcSql += "ALDERIA.EXPORTNSDLFILEPARAMETER_VW.FILETYPECODE, ALDERIA.EXPORTNSDLFILEPARAMETER_VW.FILESCOPE, ";
                lcSql += "ALDERIA.EXPORTNSDLFILEPARAMETER_VW.FILEPREFIX, ALDERIA.EXPORTNSDLFILEPARAMETER_VW.PRESENTSEQUENCENUMBER, ";
                lcSql += "ALDERIA.EXPORTNSDLFILEPARAMETER_VW.FILEENCRYPTIONFLAG, ALDERIA.EXPORTNSDLFILEPARAMETER_VW.NDMLVERSION, ";
                lcSql += "ALDERIA.EXPORTNSDLFILEPARAMETER_VW.UPLOADTYPE, ALDERIA.EXPORTNSDLFILEPARAMETER_VW.NDMLUPLOADDIRECTORY, ";
                lcSql += "ALDERIA.EXPORTNSDLFILEPARAMETER_VW.DATADIRECTORY, ALDERIA.EXPORTNSDLFILEPARAMETER_VW.BACKUPDIRECTORY, ";
                lcSql += "ALDERIA.EXPORTNSDLFILEPARAMETER_VW.ERRORDATADIRECTORY, ALDERIA.EXPORTNSDLFILEPARAMETER_VW.SETTLEMENTDATADIRECTORY, ";
                lcSql += "ALDERIA.EXPORTNSDLFILEPARAMETER_VW.DISPLAYNAME, ALDERIA.EXPORTNSDLFILEPARAMETER_VW.TAGVALUE, ";
                lcSql += "ALDERIA.EXPORTNSDLFILEPARAMETER_VW.EXCHANGECODE, ALDERIA.EXPORTNSDLFILEPARAMETER_VW.TRXCODE, ";
                lcSql += "ALDERIA.EXPORTNSDLFILEPARAMETER_VW.DLGATEDOPTION, ALDERIA.EXPORTNSDLFILEPARAMETER_VW.DLGATEDDLGLIC, ";
                lcSql += "ALDERIA.EXPORTNSDLFILEPARAMETER_VW.DLGATEDDLGUCC, ALDERIA.EXPORTNSDLFILEPARAMETER_VW.EMAILID ";
                lcSql += "FROM ALDERIA.EXPORTNSDLFILEPARAMETER_VW";

                // Each query puts a new adapter, bound to the shared connection, into
                // loLdcommon.moDataadapter. That field therefore holds only the most recent
                // adapter.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDtExportparameter);

                // Pool rows with POOLTYPE '1' are summed per client, ISIN, certificate, serial
                // number and beneficiary account. One row comes back for each combination,
                // carrying the total POOLQUANTITY.
                lcSql = "SELECT POOL.CLIENTID AS INTERNALBENFICIARYID, POOL.ISIN AS ISIN,POOL.CERTIFICATENUMBER AS CERTIFICATENUMBER,SUM(POOL.POOLQUANTITY) AS POOLQUANTITY,POOL.SERIALNO AS SERIALNUMBER,POOL.BENEFICIARYACCOUNT AS BENEFICIARYACCOUNT  FROM POOL WHERE POOL.POOLTYPE = '1'"
                      + "  group by POOL.CLIENTID,POOL.ISIN,POOL.CERTIFICATENUMBER,POOL.SERIALNO, POOL.BENEFICIARYACCOUNT";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDtPool);

                // getBenmaster gets empty strings for its three text arguments. Its outcome is
                // read from gcErrormessage right after the call, not from the returned table.
                loDtBenmaster = loAldeRia.getBenmaster(lnError, lnSlipno, "", "", "", tcBackend, loLdcommon);
                // The class library reports success by starting gcErrormessage with "OK". This
                // check needs the message to be at least two characters long, or Substring throws
                // and the catch block handles it.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    // Every failure path closes the shared connection when it is open. A null
                    // return therefore always leaves gcConn closed.
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    // Nothing has been written at this point. The slip book is still unchanged and
                    // no file exists yet.
                    return null;
                }


                // Both values go inside quoted literals in a where clause built as text, so single
                // quotes are doubled first.
                lcWhere = "STOCKEXCHANGEFIRMSTATUS.STOCKEXCHANGECODE = '" + getSqlliteral(tcExchangecode) + "' and STOCKEXCHANGEFIRMSTATUS.FINANCIALYEAR = '" + getSqlliteral(loLdcommon.gcFinancialyear) + "'";

                // The first three passes read only Rows[0] of this table for the header
                // StockExchangeCode. If the table is empty, that read throws inside the first
                // group of a pass, and the catch block reports the run as an unexpected error.
                loDtExchangeparam = loAldeRia.getExchangeparameter(lnError, lnSlipno, lcWhere, "", tcBackend, "", tcExchangecode, tcExchangeoperation, loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                // The slip book is filtered by exchange code only. If several rows match, only the
                // first one is advanced and written back below.
                loDtSlipbook = loAldeRia.getslipbook(1, 1, "", "exchangecode = '" + getSqlliteral(tcExchangecode) + "'", "", loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                // The slip book row is needed for the increment below, and only row 0 is used.
                if (loDtSlipbook.Rows.Count == 0)
                {
                    // getslipbook reported OK but returned no rows, so this branch sets its own
                    // message before closing the connection.
                    loLdcommon.gcErrormessage = "ERROR : SLIPBOOK IS NOT SET";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }


                loDtExportfile = new DataTable();
                lcSql = "";

                // loDtExportfile starts from this OWNERSOFTWARE read. Each pass then appends one
                // row per written file, and the table is returned last in the result set.
                lcSql = "SELECT OWNERSOFTWARE.OWNERSOFTWARECODE FROM OWNERSOFTWARE";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDtExportfile);

                lcOwnerSoftwareCode = loLdcommon.getStockexchangecode(tcExchangeoperation.Trim());
                lcOwnerUsername = "dp_demo_user";

                lcSqlwhr = "";
                // A zero tnEntireseries limits the export to a range of client ids. Characters 9
                // to 16 of the client id are compared with the bounds as text, not as numbers.
                if (tnEntireseries == 0)
                {
                    // The bounds are longs, so they cannot carry quotes into the text. Because the
                    // comparison is between strings, with bounds 100 and 200 a client id whose
                    // characters 9 to 16 are '15000000' passes: it sorts after '100' and before
                    // '200'.
                    lcSqlwhr = " and  substr(nvl(a.clientid,b.clientid),9,8) >= '" + tnStartserialno + "' and substr(nvl(a.clientid,b.clientid),9,8)<= '" + tnEndserialno + "'";
                }

                // The slip number goes up by one in the in-memory row first, and the UPDATE below
                // writes that new value back.
                loDtSlipbook.Rows[0]["LASTSLIPNUMBER"] = Convert.ToDouble(loDtSlipbook.Rows[0]["LASTSLIPNUMBER"]) + 1;

                // This command carries only the slip book UPDATE. The tagging queries get their
                // own commands from getTagcommand.
                loCommand = loLdcommon.gcConn.CreateCommand();
                loCommand.CommandType = CommandType.Text;
                loTrans = null;
                // This transaction covers only the slip book update and is committed at once. The
                // slip number therefore stays advanced even if no records are found or a later
                // step fails.
                loTrans = loLdcommon.gcConn.BeginTransaction();
                loCommand.Transaction = loTrans;
                // The statement names five placeholders. Their values come from the slip book row
                // and from the class library's firm number, added just below.
                loCommand.CommandText = "UPDATE SLIPBOOK SET LASTSLIPNUMBER = :lnLastslipnumber, ";
                loCommand.CommandText += "CONTROLTIME = :lcControltime , CONTROLFIRM = :lcControlfirm  WHERE SLIPBOOK.FIRMNUMBER = :lcFirmnumber ";
                loCommand.CommandText += "AND SLIPBOOK.SLIPBOOKCODE = :lcSlipbookcode ";
                // The stored value was raised as a double just above, so it is converted back to
                // an integer for the parameter.
                OracleParameter lcLastslipnumber = loCommand.Parameters.Add("lnLastslipnumber", Convert.ToInt32(loDtSlipbook.Rows[0]["LASTSLIPNUMBER"]));
                // The firm number comes from the class library's session value, not from the slip
                // book row. The other three values are copied from that row as read.
                OracleParameter lcFirmnumber = loCommand.Parameters.Add("lcFirmnumber", loLdcommon.gcFirmnumber);
                OracleParameter lcControltime = loCommand.Parameters.Add("lcControltime", loDtSlipbook.Rows[0]["CONTROLTIME"]);
                OracleParameter lcControlfirm = loCommand.Parameters.Add("lcControlfirm", loDtSlipbook.Rows[0]["CONTROLFIRM"]);
                OracleParameter lcSlipbookcode = loCommand.Parameters.Add("lcSlipbookcode", loDtSlipbook.Rows[0]["SLIPBOOKCODE"]);

                // The count of affected rows is not read. The transaction commits and the run
                // continues whether or not the WHERE clause matched a row.
                loCommand.ExecuteNonQuery();
                loTrans.Commit();
                loDtExporttag = new DataTable();




                // A zero tnClubisin joins the tagging view with holdings and folios and takes each
                // field from the tagging row when it is present, else from the joined row. Any
                // other value reads only the tagging view.
                if (tnClubisin == 0)
                {
                    // The aliases here (serialno, ClientId, isin, BeneId, BenQty) are the names
                    // the writing loops read. DataRow lookups by name ignore case when there is no
                    // exact match, so ISIN finds isin.
                    lcSql = "SELECT a.serialno, ";
                    lcSql = lcSql + "       NVL(a.ClientID,b.CLIENTID) ClientId, ";
                    lcSql = lcSql + "       NVL(a.isin,c.isin) isin, ";
                    lcSql = lcSql + "       NVL(a.AccountType,b.DPACCOUNTTYPECODE) AccountType, ";
                    lcSql = lcSql + "       NVL(a.BeneficiaryId,c.CERTIFICATENUMBER) as BeneId, ";
                    lcSql = lcSql + "       NVL(a.BeneficiaryStatus,b.BENEFICIARYACCOUNTCODE) BeneficiaryStatus, ";
                    lcSql = lcSql + "       NVL(a.LineB3ADCode,b.DISTINCTIVENUMBERFROM) as DISTINCTIVENUMBERFROM, ";
                    lcSql = lcSql + "       NVL(a.LineB3ADCodeTo,b.DISTINCTIVENUMBERTO) as DISTINCTIVENUMBERTO,";
                    lcSql = lcSql + "       NVL(a.CertNo,c.CERTIFICATENUMBER) CertNo,";
                    lcSql = lcSql + "       NVL(a.PFromNo,b.POOLFROMNUMBER) PFromNo,";
                    // The PinNo and BenQtyPool expressions have no alias, so Oracle names those
                    // columns after the expression text.
                    lcSql = lcSql + "       NVL(a.PinNo,b.POOLTONUMBER),";
                    lcSql = lcSql + "       NVL(a.BenQtyPool,b.POOLQUANTITY),";
                    lcSql = lcSql + "       NVL(a.BenQty,c.CERTIFICATEQUANTITY) as BenQty ";


                    // Full outer joins keep rows that appear in only one view. The NVL calls above
                    // then take each value from whichever side exists, preferring the tagging row.
                    lcSql = lcSql + "       from DPTAGGING_VW a";
                    lcSql = lcSql + "       full outer join dpholding_vw b ";
                    lcSql = lcSql + "       on  a.firmnumber = b.firmnumber ";
                    lcSql = lcSql + "       and a.exchangecode = b.exchangecode ";
                    lcSql = lcSql + "       and a.transactionissue = b.transactionissue ";
                    lcSql = lcSql + "       and a.specialexchangecode = b.specialexchangecode ";
                    lcSql = lcSql + "       and a.clientid = b.clientid ";
                    lcSql = lcSql + "       and a.isin = b.isin ";
                    lcSql = lcSql + "       and a.accounttype = b.dpaccounttypecode ";
                    lcSql = lcSql + "       full outer join folio_vw c ";
                    lcSql = lcSql + "       on  b.firmnumber = c.firmnumber ";
                    lcSql = lcSql + "       and b.exchangecode = c.exchangecode ";
                    lcSql = lcSql + "       and b.specialexchangecode = c.specialexchangecode ";
                    // The folio view is matched on its accounttypecode against the holding's
                    // clientid. Its transaction issue may match either the tagging side or the
                    // holding side.
                    lcSql = lcSql + "       and b.clientid = c.accounttypecode ";
                    lcSql = lcSql + "       and b.isin = c.isin ";
                    lcSql = lcSql + "       and (a.transactionissue = c.transactionissuenumber or b.transactionissue = c.transactionissuenumber) ";
                    lcSql = lcSql + "       where Nvl(a.FIRMNUMBER,b.firmnumber) = :lcFirmnumber";
                    lcSql = lcSql + "       and Nvl(a.EXCHANGECODE,b.exchangecode) = :lcExchangecode";
                    lcSql = lcSql + "       and Nvl(a.CLOSEBALSHARETYPE,b.DPACCOUNTTYPECODE) = :lcBooktypecode";
                    // tnVallan is an int, so this branch compares CLOSEBALFLAG as a number. The
                    // other branch trims CLOSEBALFLAG and compares it with tnVallan as a quoted
                    // string.
                    lcSql = lcSql + "       and Nvl(a.CLOSEBALFLAG,b.CLOSEBALFLAG) = " + tnVallan + "";
                    // Trunc drops the time of day, so a row executed at any time on the given date
                    // matches the bound date.
                    lcSql = lcSql + "       and Trunc(Nvl(a.DETAILSEXECDATE,b.TAGGINGEXECDATE)) = to_date(:lcExecutiondate,'DD/MM/YYYY')";
                    // lcSqlwhr is empty when tnEntireseries is nonzero, so in that case the
                    // client-id range filter is left out entirely.
                    lcSql = lcSql + lcSqlwhr;
                    lcSql = lcSql + "       and Nvl(a.DEMATDEPOSITORYCODE,b.DEPOSITORYCODE) = :lcDepository";
                    // One :lcFirmnumber bind fills the firm, participant and export firm checks,
                    // so all three must equal gcFirmnumber for a row to be exported.
                    lcSql = lcSql + "       and Nvl(a.DEMATDEPOSITORYPARTICIPANTIDCODE,b.DEPOSITORYPARTICIPANTID) = :lcFirmnumber";
                    lcSql = lcSql + "       and Nvl(a.EXPORTFIRMNUMBER,b.exportfirmnumber) = :lcFirmnumber";
                }
                else
                {
                    // Without the joins, only tagging rows count. In this mode a holding that has
                    // no tagging row is never exported.
                    lcSql = "SELECT a.serialno, ";
                    lcSql = lcSql + "       a.ClientID ClientId, ";
                    lcSql = lcSql + "       a.isin isin, ";
                    lcSql = lcSql + "       a.AccountType AccountType, ";
                    lcSql = lcSql + "       a.BeneficiaryId as BeneId, ";
                    lcSql = lcSql + "       a.BeneficiaryStatus BeneficiaryStatus, ";
                    lcSql = lcSql + "       a.LineB3ADCode as DISTINCTIVENUMBERFROM, ";
                    lcSql = lcSql + "       a.LineB3ADCodeTo as DISTINCTIVENUMBERTO,";
                    lcSql = lcSql + "       a.CertNo CertNo,";
                    lcSql = lcSql + "       a.PFromNo PFromNo,";
                    lcSql = lcSql + "       a.PinNo,";
                    lcSql = lcSql + "       a.BenQtyPool,";
                    lcSql = lcSql + "       a.BenQty as BenQty ";


                    lcSql = lcSql + "       from DPTAGGING_VW a";
                    lcSql = lcSql + "       where a.FIRMNUMBER =  :lcFirmnumber";
                    lcSql = lcSql + "       and a.EXCHANGECODE =  :lcExchangecode";
                    lcSql = lcSql + "       and a.CLOSEBALSHARETYPE =  :lcBooktypecode";
                    lcSql = lcSql + "       and trim(a.CLOSEBALFLAG) =  '" + tnVallan + "'";
                    lcSql = lcSql + "       and Trunc(a.DETAILSEXECDATE) = to_date(:lcExecutiondate,'DD/MM/YYYY')";
                    lcSql = lcSql + lcSqlwhr;
                    lcSql = lcSql + "       and a.DEMATDEPOSITORYCODE = :lcDepository";
                    lcSql = lcSql + "       and a.DEMATDEPOSITORYPARTICIPANTIDCODE = :lcFirmnumber";
                    lcSql = lcSql + "       and a.EXPORTFIRMNUMBER = :lcFirmnumber";
                }

                // The grouping loops below rely on this order. Rows with the same serialno have to
                // sit next to each other, or one serial number would be split across several
                // files.
                lcSql = lcSql + "          order by serialno";

                // Fill leaves an already open connection open, so every later query and pass can
                // keep using gcConn without reopening it.
                loLdcommon.moDataadapter = new OracleDataAdapter(getTagcommand(lcSql, loLdcommon, tcExchangecode, tcBooktypecode, tcDepository, tdExecutiondate));
                loLdcommon.moDataadapter.Fill(loDtExporttag);


                // The first pass only records the empty result and goes on. The passes that follow
                // return null when their own query comes back empty.
                if (loDtExporttag.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "ERROR : NO RECORDS FOUND";
                }


                // For the "TST" operation the settlement number is built from the financial year
                // plus a three-digit number. If gcFinancialyear is "2023-2024", characters 2-3 and
                // 7-8 give "2324". A tnVallan of 2023145 has at least 3 digits, so its last three
                // are kept, giving "2324145". A tnVallan of 45 is left-padded, giving "2324045".
                // gcFinancialyear must be at least 9 characters long.
                if (tcExchangeoperation.Trim() == "TST")
                {
                    if (tnVallan.ToString().Trim().Length >= 3)
                    {
                        lcSettlementno = tnVallan.ToString().Trim().Substring(tnVallan.ToString().Trim().Length - 3, 3);
                        lcYear = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcSettlementno.ToString().Trim().PadLeft(3, '0');
                    }
                    else
                    {
                        lcYear = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + tnVallan.ToString().Trim().PadLeft(3, '0');
                    }
                }
                else
                {
                    // For operations other than TST, the settlement number is tnVallan written as
                    // plain decimal digits. A tnVallan of 145 gives "145".
                    lcYear = tnVallan.ToString().Trim();
                }

                //Bookclosure type 
                lcDemattrxopt = "0";


                // The header purpose code depends on the book type. Any book type not listed keeps
                // "0".
                switch (tcBooktypecode)
                {
                    case "URGS":
                        lcDemattrxopt = "22";
                        break;
                    case "BMS":
                        lcDemattrxopt = "2";
                        break;
                    case "2BMS":
                    case "0BMS":
                        lcDemattrxopt = "3";
                        break;
                    case "TRS":
                        lcDemattrxopt = "4";
                        break;
                    case "2TRS":
                    case "0TRS":
                        lcDemattrxopt = "5";
                        break;
                    case "CI":
                        lcDemattrxopt = "14";
                        break;
                    case "ZCTB":
                    case "ZCTV":
                        lcDemattrxopt = "13";
                        break;
                    default:
                        break;
                }

                // lcCurrdate is formatted once and written unchanged into the header of every file
                // in the first three passes.
                lcCurrdate = tdExecutiondate.ToString("DDMMMMyyyy");


                // The inner while loop moves i forward through one serial-number group. The outer
                // loop then starts on the next group.
                for (int i = 0; i <= loDtExporttag.Rows.Count - 1; i++)
                {
                    // Convert.ToInt32 throws on a null or non-numeric serialno. That sends the
                    // whole run to the catch block, and files written so far stay on disk.
                    lnParentcounter = Convert.ToInt32(loDtExporttag.Rows[i]["serialno"]);

                    // Each group gets a random file name, so files from the same run and pass do
                    // not overwrite each other.
                    lcFilenamepath = lcFilepath + "" + System.IO.Path.GetRandomFileName() + "XXIEX XXDEMOBANK";

                    // StreamWriter creates the file, or overwrites one already at that path. A
                    // missing directory or denied access throws, which ends the run through the
                    // catch block.
                    loDw = new StreamWriter(lcFilenamepath);

                    // Each path is recorded as soon as its file is opened, so the returned list
                    // covers every file written.
                    lrDr = loDtExportfile.NewRow();
                    lrDr["DPINSTRUCTFILEPATH"] = lcFilenamepath;
                    loDtExportfile.Rows.Add(lrDr);


                    // The file content is built as JSON text by hand. Convert.ToChar(34) is the
                    // double quote, and field values are written as they are, with no escaping.
                    loDw.WriteLine("{" + Convert.ToChar(34) + "IDTPA_HEADER" + Convert.ToChar(34) + ":");
                    loDw.WriteLine("[{" + Convert.ToChar(34) + "IMMSCodeIND" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + "NSDLIND" + Convert.ToChar(34) + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "INIT_DPA_CODE" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + Convert.ToChar(34) + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "BSRCode" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + Convert.ToChar(34) + ",");
                    // FileType is the only header value that differs among the first three passes.
                    // The other header lines are written the same way in each.
                    loDw.WriteLine(Convert.ToChar(34) + "FileType" + Convert.ToChar(34) + ":" + 5 + "}]," + Convert.ToChar(34) + "IDTPA_ACTIVITY_TYPE" + Convert.ToChar(34) + ":[{");
                    // InstructionCount holds the group's serialno, not the number of rows written.
                    // A group of three rows with serialno 12 writes 12.
                    loDw.WriteLine(Convert.ToChar(34) + "InstructionCount" + Convert.ToChar(34) + ":" + loDtExporttag.Rows[i]["serialno"].ToString().Trim() + ",");
                    // The exchange code comes from the first exchange parameter row, so every file
                    // in the first three passes carries the same value.
                    loDw.WriteLine(Convert.ToChar(34) + "StockExchangeCode" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + loDtExchangeparam.Rows[0]["STOCKEXCHANGECODE"].ToString().Trim() + Convert.ToChar(34) + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "MarketTypeCode" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + Convert.ToChar(34) + ",");
                    // TrxPurpose is written without quotes, so it appears as a bare number such as
                    // 22 for URGS.
                    loDw.WriteLine(Convert.ToChar(34) + "TrxPurpose" + Convert.ToChar(34) + ":" + lcDemattrxopt.Trim() + ",");
                    // SettlementNo is quoted, so leading zeros, as in "2324045", are kept as part
                    // of the text.
                    loDw.WriteLine(Convert.ToChar(34) + "SettlementNo" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + lcYear + Convert.ToChar(34) + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "DematRequestDate" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + lcCurrdate + Convert.ToChar(34) + "}],");
                    // The group's detail lines are written between this line and the closing lines
                    // that follow the while loop.
                    loDw.WriteLine(Convert.ToChar(34) + "IDTPA_DP_ACCOUNT" + Convert.ToChar(34) + ":[");

                    // Stops at the end of the table or at the first row with a different serialno,
                    // so one file holds exactly one group.
                    while (i < loDtExporttag.Rows.Count && Convert.ToInt32(loDtExporttag.Rows[i]["serialno"]) == lnParentcounter)
                    {
                        // These codes match the header purpose codes except for URGS, which is 16
                        // here and 22 in the header. A book type not listed keeps the last value
                        // of lcTrxcode, which starts as "0".
                        switch (tcBooktypecode)
                        {
                            case "URGS":
                                lcTrxcode = "16";
                                break;
                            case "BMS":
                                lcTrxcode = "2";
                                break;
                            case "2BMS":
                            case "0BMS":
                                lcTrxcode = "3";
                                break;
                            case "TRS":
                                lcTrxcode = "4";
                                break;
                            case "2TRS":
                            case "0TRS":
                                lcTrxcode = "5";
                                break;
                            case "CI":
                                lcTrxcode = "14";
                                break;
                            case "ZCTB":
                            case "ZCTV":
                                lcTrxcode = "13";
                                break;
                            default:
                                break;
                        }

                        // Per row, this applies the same settlement rule as the header, using the
                        // row's CLOSEBALFLAG instead of tnVallan.
                        if (tcExchangeoperation.Trim() == "TST")
                        {
                            // Here the cut-off is six characters, not three as in the header. With
                            // gcFinancialyear "2023-2024", a CLOSEBALFLAG of "2023145" keeps "145"
                            // and gives "2324145". "12345" goes to the else branch whole, and
                            // PadLeft never shortens, so it gives "232412345".
                            if (loDtExporttag.Rows[i]["CLOSEBALFLAG"].ToString().Trim().Length >= 6)
                            {
                                lcSettlementno = loDtExporttag.Rows[i]["CLOSEBALFLAG"].ToString().Trim().Substring(loDtExporttag.Rows[i]["CLOSEBALFLAG"].ToString().Trim().Length - 3, 3);
                                lcTrxsettlement = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcSettlementno.Trim().PadLeft(3, '0');
                            }
                            else
                            {
                                lcTrxsettlement = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + loDtExporttag.Rows[i]["CLOSEBALFLAG"].ToString().Trim().PadLeft(3, '0');
                            }
                        }
                        else
                        {
                            // Outside TST, the row's CLOSEBALFLAG is written as it is, apart from
                            // trimming.
                            lcTrxsettlement = loDtExporttag.Rows[i]["CLOSEBALFLAG"].ToString().Trim();
                        }

                        // Quantity is written unquoted from BenQty. A DBNull BenQty turns into an
                        // empty string, so nothing appears after the colon.
                        loDw.WriteLine("{" + Convert.ToChar(34) + "TrxType" + Convert.ToChar(34) + ":" + lcTrxcode.Trim() + ","
                            + Convert.ToChar(34) + "SettlementNo" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + lcTrxsettlement + Convert.ToChar(34) + ","
                            + Convert.ToChar(34) + "ISIN" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + Convert.ToString(loDtExporttag.Rows[i]["ISIN"]).Trim() + Convert.ToChar(34) + ","
                            + Convert.ToChar(34) + "Quantity" + Convert.ToChar(34) + ":" + loDtExporttag.Rows[i]["BenQty"].ToString().Trim() + "},");
                        // i advances inside the while loop. The condition tests the table bound
                        // before reading serialno, so the last row of the table ends its group
                        // without an out-of-range read.
                        i++;
                    }
                    // The while loop leaves i on the first row of the next group. Stepping back
                    // one lets the for loop's i++ land on that row instead of skipping it.
                    i--;

                    loDw.WriteLine("]}]");
                    loDw.WriteLine("}");

                    // Closing flushes the buffered text. A file is complete on disk only after
                    // this call.
                    loDw.Close();
                }

                // The second pass runs the same query again and writes FileType 6 files, which
                // list the beneficiary id with each line.
                loDtDptag = new DataTable();
                // The same two query shapes as in the first pass are rebuilt in full. A change to
                // the filter or columns has to be made in every pass that repeats them.
                if (tnClubisin == 0)
                {
                    lcSql = "SELECT a.serialno, ";
                    lcSql = lcSql + "       NVL(a.ClientID,b.CLIENTID) ClientId, ";
                    lcSql = lcSql + "       NVL(a.isin,c.isin) isin, ";
                    lcSql = lcSql + "       NVL(a.AccountType,b.DPACCOUNTTYPECODE) AccountType, ";
                    lcSql = lcSql + "       NVL(a.BeneficiaryId,c.CERTIFICATENUMBER) as BeneId, ";
                    lcSql = lcSql + "       NVL(a.BeneficiaryStatus,b.BENEFICIARYACCOUNTCODE) BeneficiaryStatus, ";
                    lcSql = lcSql + "       NVL(a.LineB3ADCode,b.DISTINCTIVENUMBERFROM) as DISTINCTIVENUMBERFROM, ";
                    lcSql = lcSql + "       NVL(a.LineB3ADCodeTo,b.DISTINCTIVENUMBERTO) as DISTINCTIVENUMBERTO,";
                    lcSql = lcSql + "       NVL(a.CertNo,c.CERTIFICATENUMBER) CertNo,";
                    lcSql = lcSql + "       NVL(a.PFromNo,b.POOLFROMNUMBER) PFromNo,";
                    lcSql = lcSql + "       NVL(a.PinNo,b.POOLTONUMBER),";
                    lcSql = lcSql + "       NVL(a.BenQtyPool,b.POOLQUANTITY),";
                    lcSql = lcSql + "       NVL(a.BenQty,c.CERTIFICATEQUANTITY) as BenQty ";

                    lcSql = lcSql + "       from DPTAGGING_VW a";
                    lcSql = lcSql + "       full outer join dpholding_vw b ";
                    lcSql = lcSql + "       on  a.firmnumber = b.firmnumber ";
                    lcSql = lcSql + "       and a.exchangecode = b.exchangecode ";
                    lcSql = lcSql + "       and a.transactionissue = b.transactionissue ";
                    lcSql = lcSql + "       and a.specialexchangecode = b.specialexchangecode ";
                    lcSql = lcSql + "       and a.clientid = b.clientid ";
                    lcSql = lcSql + "       and a.isin = b.isin ";
                    lcSql = lcSql + "       and a.accounttype = b.dpaccounttypecode ";
                    lcSql = lcSql + "       full outer join folio_vw c ";
                    lcSql = lcSql + "       on  b.firmnumber = c.firmnumber ";
                    lcSql = lcSql + "       and b.exchangecode = c.exchangecode ";
                    lcSql = lcSql + "       and b.specialexchangecode = c.specialexchangecode ";
                    lcSql = lcSql + "       and b.clientid = c.accounttypecode ";
                    lcSql = lcSql + "       and b.isin = c.isin ";
                    lcSql = lcSql + "       and (a.transactionissue = c.transactionissuenumber or b.transactionissue = c.transactionissuenumber) ";
                    lcSql = lcSql + "       where Nvl(a.FIRMNUMBER,b.firmnumber) = :lcFirmnumber";
                    lcSql = lcSql + "       and Nvl(a.EXCHANGECODE,b.exchangecode) = :lcExchangecode";
                    lcSql = lcSql + "       and Nvl(a.CLOSEBALSHARETYPE,b.DPACCOUNTTYPECODE) = :lcBooktypecode";
                    lcSql = lcSql + "       and Nvl(a.CLOSEBALFLAG,b.CLOSEBALFLAG) = " + tnVallan + "";
                    lcSql = lcSql + "       and Trunc(Nvl(a.DETAILSEXECDATE,b.TAGGINGEXECDATE)) = to_date(:lcExecutiondate,'DD/MM/YYYY')";
                    lcSql = lcSql + lcSqlwhr;
                    lcSql = lcSql + "       and Nvl(a.DEMATDEPOSITORYCODE,b.DEPOSITORYCODE) = :lcDepository";
                    lcSql = lcSql + "       and Nvl(a.DEMATDEPOSITORYPARTICIPANTIDCODE,b.DEPOSITORYPARTICIPANTID) = :lcFirmnumber";
                    lcSql = lcSql + "       and Nvl(a.EXPORTFIRMNUMBER,b.exportfirmnumber) = :lcFirmnumber";
                }
                else
                {
                    lcSql = "SELECT a.serialno, ";
                    lcSql = lcSql + "       a.ClientID ClientId, ";
                    lcSql = lcSql + "       a.isin isin, ";
                    lcSql = lcSql + "       a.AccountType AccountType, ";
                    lcSql = lcSql + "       a.BeneficiaryId as BeneId, ";
                    lcSql = lcSql + "       a.BeneficiaryStatus BeneficiaryStatus, ";
                    lcSql = lcSql + "       a.LineB3ADCode as DISTINCTIVENUMBERFROM, ";
                    lcSql = lcSql + "       a.LineB3ADCodeTo as DISTINCTIVENUMBERTO,";
                    lcSql = lcSql + "       a.CertNo CertNo,";
                    lcSql = lcSql + "       a.PFromNo PFromNo,";
                    lcSql = lcSql + "       a.PinNo,";
                    lcSql = lcSql + "       a.BenQtyPool,";
                    lcSql = lcSql + "       a.BenQty as BenQty ";

                    lcSql = lcSql + "       from DPTAGGING_VW a";
                    lcSql = lcSql + "       where a.FIRMNUMBER =  :lcFirmnumber";
                    lcSql = lcSql + "       and a.EXCHANGECODE =  :lcExchangecode";
                    lcSql = lcSql + "       and a.CLOSEBALSHARETYPE =  :lcBooktypecode";
                    lcSql = lcSql + "       and trim(a.CLOSEBALFLAG) =  '" + tnVallan + "'";
                    lcSql = lcSql + "       and Trunc(a.DETAILSEXECDATE) = to_date(:lcExecutiondate,'DD/MM/YYYY')";
                    lcSql = lcSql + lcSqlwhr;
                    lcSql = lcSql + "       and a.DEMATDEPOSITORYCODE = :lcDepository";
                    lcSql = lcSql + "       and a.DEMATDEPOSITORYPARTICIPANTIDCODE = :lcFirmnumber";
                    lcSql = lcSql + "       and a.EXPORTFIRMNUMBER = :lcFirmnumber";
                }

                // The second pass sorts by serialno too, so its files break on the same groups as
                // the first pass.
                lcSql = lcSql + "          order by serialno";

                // This is a separate query, so rows that change in the database between passes can
                // give this pass a different set from the first.
                loLdcommon.moDataadapter = new OracleDataAdapter(getTagcommand(lcSql, loLdcommon, tcExchangecode, tcBooktypecode, tcDepository, tdExecutiondate));
                loLdcommon.moDataadapter.Fill(loDtDptag);
                // From this pass on, an empty result ends the run. Files already written by
                // earlier passes stay on disk.
                if (loDtDptag.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "ERROR : NO RECORDS FOUND";

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }


                    return null;
                }



                // This loop groups rows exactly as the first pass does, with the same random
                // naming and the same recording of paths in loDtExportfile.
                for (int i = 0; i <= loDtDptag.Rows.Count - 1; i++)
                {
                    lnParentcounter = Convert.ToInt32(loDtDptag.Rows[i]["serialno"]);
                    lcFilenamepath = lcFilepath + "" + System.IO.Path.GetRandomFileName() + "XXIEX XXDEMOBANK";
                    loDw = new StreamWriter(lcFilenamepath);

                    lrDr = loDtExportfile.NewRow();
                    lrDr["DPINSTRUCTFILEPATH"] = lcFilenamepath;
                    loDtExportfile.Rows.Add(lrDr);

                    loDw.WriteLine("{" + Convert.ToChar(34) + "IDTPA_HEADER" + Convert.ToChar(34) + ":");
                    loDw.WriteLine("[{" + Convert.ToChar(34) + "IMMSCodeIND" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + "NSDLIND" + Convert.ToChar(34) + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "INIT_DPA_CODE" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + Convert.ToChar(34) + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "BSRCode" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + Convert.ToChar(34) + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "FileType" + Convert.ToChar(34) + ":" + 6 + "}]," + Convert.ToChar(34) + "IDTPA_ACTIVITY_TYPE" + Convert.ToChar(34) + ":[{");
                    loDw.WriteLine(Convert.ToChar(34) + "InstructionCount" + Convert.ToChar(34) + ":" + loDtDptag.Rows[i]["serialno"].ToString().Trim() + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "StockExchangeCode" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + loDtExchangeparam.Rows[0]["STOCKEXCHANGECODE"].ToString().Trim() + Convert.ToChar(34) + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "MarketTypeCode" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + Convert.ToChar(34) + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "TrxPurpose" + Convert.ToChar(34) + ":" + lcDemattrxopt.Trim() + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "SettlementNo" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + lcYear + Convert.ToChar(34) + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "DematRequestDate" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + lcCurrdate + Convert.ToChar(34) + "}],");
                    loDw.WriteLine(Convert.ToChar(34) + "IDTPA_DP_ACCOUNT" + Convert.ToChar(34) + ":[");

                    // As in the first pass, the bound is checked first, and i stops on the first
                    // row past the group.
                    while (i < loDtDptag.Rows.Count && Convert.ToInt32(loDtDptag.Rows[i]["serialno"]) == lnParentcounter)
                    {
                        // BeneficiaryID here is the row's ClientId, trimmed. The header in this
                        // pass is the same as in the first pass apart from FileType.
                        loDw.WriteLine("{" + Convert.ToChar(34) + "StockExchangeCode" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + Convert.ToString(loDtDptag.Rows[i]["STOCKEXCHANGECODE"]).Trim() + Convert.ToChar(34) + ","
                            + Convert.ToChar(34) + "BeneficiaryID" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + Convert.ToString(loDtDptag.Rows[i]["ClientId"]).Trim() + Convert.ToChar(34) + ","
                            + Convert.ToChar(34) + "ISIN" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + Convert.ToString(loDtDptag.Rows[i]["ISIN"]).Trim() + Convert.ToChar(34) + ","
                            + Convert.ToChar(34) + "Quantity" + Convert.ToChar(34) + ":" + loDtDptag.Rows[i]["BenQty"].ToString().Trim() + "},");
                        i++;
                    }
                    // Steps back so the for loop's i++ resumes at the first row of the next group.
                    i--;

                    loDw.WriteLine("]}]");
                    loDw.WriteLine("}");

                    loDw.Close();
                }

                // The third pass writes FileType 7 files, where the beneficiary id is the exchange
                // code joined directly to the client id.
                loDtResult = new DataTable();
                if (tnClubisin == 0)
                {
                    // The third pass repeats the same query text and binds, so with unchanged data
                    // it returns the same rows as the first two passes.
                    lcSql = "SELECT a.serialno, ";
                    lcSql = lcSql + "       NVL(a.ClientID,b.CLIENTID) ClientId, ";
                    lcSql = lcSql + "       NVL(a.isin,c.isin) isin, ";
                    lcSql = lcSql + "       NVL(a.AccountType,b.DPACCOUNTTYPECODE) AccountType, ";
                    lcSql = lcSql + "       NVL(a.BeneficiaryId,c.CERTIFICATENUMBER) as BeneId, ";
                    lcSql = lcSql + "       NVL(a.BeneficiaryStatus,b.BENEFICIARYACCOUNTCODE) BeneficiaryStatus, ";
                    lcSql = lcSql + "       NVL(a.LineB3ADCode,b.DISTINCTIVENUMBERFROM) as DISTINCTIVENUMBERFROM, ";
                    lcSql = lcSql + "       NVL(a.LineB3ADCodeTo,b.DISTINCTIVENUMBERTO) as DISTINCTIVENUMBERTO,";
                    lcSql = lcSql + "       NVL(a.CertNo,c.CERTIFICATENUMBER) CertNo,";
                    lcSql = lcSql + "       NVL(a.PFromNo,b.POOLFROMNUMBER) PFromNo,";
                    lcSql = lcSql + "       NVL(a.PinNo,b.POOLTONUMBER),";
                    lcSql = lcSql + "       NVL(a.BenQtyPool,b.POOLQUANTITY),";
                    lcSql = lcSql + "       NVL(a.BenQty,c.CERTIFICATEQUANTITY) as BenQty ";

                    lcSql = lcSql + "       from DPTAGGING_VW a";
                    lcSql = lcSql + "       full outer join dpholding_vw b ";
                    lcSql = lcSql + "       on  a.firmnumber = b.firmnumber ";
                    lcSql = lcSql + "       and a.exchangecode = b.exchangecode ";
                    lcSql = lcSql + "       and a.transactionissue = b.transactionissue ";
                    lcSql = lcSql + "       and a.specialexchangecode = b.specialexchangecode ";
                    lcSql = lcSql + "       and a.clientid = b.clientid ";
                    lcSql = lcSql + "       and a.isin = b.isin ";
                    lcSql = lcSql + "       and a.accounttype = b.dpaccounttypecode ";
                    lcSql = lcSql + "       full outer join folio_vw c ";
                    lcSql = lcSql + "       on  b.firmnumber = c.firmnumber ";
                    lcSql = lcSql + "       and b.exchangecode = c.exchangecode ";
                    lcSql = lcSql + "       and b.specialexchangecode = c.specialexchangecode ";
                    lcSql = lcSql + "       and b.clientid = c.accounttypecode ";
                    lcSql = lcSql + "       and b.isin = c.isin ";
                    lcSql = lcSql + "       and (a.transactionissue = c.transactionissuenumber or b.transactionissue = c.transactionissuenumber) ";
                    lcSql = lcSql + "       where Nvl(a.FIRMNUMBER,b.firmnumber) = :lcFirmnumber";
                    lcSql = lcSql + "       and Nvl(a.EXCHANGECODE,b.exchangecode) = :lcExchangecode";
                    lcSql = lcSql + "       and Nvl(a.CLOSEBALSHARETYPE,b.DPACCOUNTTYPECODE) = :lcBooktypecode";
                    lcSql = lcSql + "       and Nvl(a.CLOSEBALFLAG,b.CLOSEBALFLAG) = " + tnVallan + "";
                    lcSql = lcSql + "       and Trunc(Nvl(a.DETAILSEXECDATE,b.TAGGINGEXECDATE)) = to_date(:lcExecutiondate,'DD/MM/YYYY')";
                    lcSql = lcSql + lcSqlwhr;
                    lcSql = lcSql + "       and Nvl(a.DEMATDEPOSITORYCODE,b.DEPOSITORYCODE) = :lcDepository";
                    lcSql = lcSql + "       and Nvl(a.DEMATDEPOSITORYPARTICIPANTIDCODE,b.DEPOSITORYPARTICIPANTID) = :lcFirmnumber";
                    lcSql = lcSql + "       and Nvl(a.EXPORTFIRMNUMBER,b.exportfirmnumber) = :lcFirmnumber";
                }
                else
                {
                    lcSql = "SELECT a.serialno, ";
                    lcSql = lcSql + "       a.ClientID ClientId, ";
                    lcSql = lcSql + "       a.isin isin, ";
                    lcSql = lcSql + "       a.AccountType AccountType, ";
                    lcSql = lcSql + "       a.BeneficiaryId as BeneId, ";
                    lcSql = lcSql + "       a.BeneficiaryStatus BeneficiaryStatus, ";
                    lcSql = lcSql + "       a.LineB3ADCode as DISTINCTIVENUMBERFROM, ";
                    lcSql = lcSql + "       a.LineB3ADCodeTo as DISTINCTIVENUMBERTO,";
                    lcSql = lcSql + "       a.CertNo CertNo,";
                    lcSql = lcSql + "       a.PFromNo PFromNo,";
                    lcSql = lcSql + "       a.PinNo,";
                    lcSql = lcSql + "       a.BenQtyPool,";
                    lcSql = lcSql + "       a.BenQty as BenQty ";

                    lcSql = lcSql + "       from DPTAGGING_VW a";
                    lcSql = lcSql + "       where a.FIRMNUMBER =  :lcFirmnumber";
                    lcSql = lcSql + "       and a.EXCHANGECODE =  :lcExchangecode";
                    lcSql = lcSql + "       and a.CLOSEBALSHARETYPE =  :lcBooktypecode";
                    lcSql = lcSql + "       and trim(a.CLOSEBALFLAG) =  '" + tnVallan + "'";
                    lcSql = lcSql + "       and Trunc(a.DETAILSEXECDATE) = to_date(:lcExecutiondate,'DD/MM/YYYY')";
                    lcSql = lcSql + lcSqlwhr;
                    lcSql = lcSql + "       and a.DEMATDEPOSITORYCODE = :lcDepository";
                    lcSql = lcSql + "       and a.DEMATDEPOSITORYPARTICIPANTIDCODE = :lcFirmnumber";
                    lcSql = lcSql + "       and a.EXPORTFIRMNUMBER = :lcFirmnumber";
                }

                lcSql = lcSql + "          order by serialno";

                loLdcommon.moDataadapter = new OracleDataAdapter(getTagcommand(lcSql, loLdcommon, tcExchangecode, tcBooktypecode, tcDepository, tdExecutiondate));
                loLdcommon.moDataadapter.Fill(loDtResult);

                // An empty third result ends the run even though the first two passes have already
                // written their files and recorded their paths.
                if (loDtResult.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "ERROR : NO RECORDS FOUND";


                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }


                for (int i = 0; i <= loDtResult.Rows.Count - 1; i++)
                {
                    lnParentcounter = Convert.ToInt32(loDtResult.Rows[i]["serialno"]);
                    lcFilenamepath = lcFilepath + "" + System.IO.Path.GetRandomFileName() + "XXIEX XXDEMOBANK";
                    loDw = new StreamWriter(lcFilenamepath);

                    lrDr = loDtExportfile.NewRow();
                    lrDr["DPINSTRUCTFILEPATH"] = lcFilenamepath;
                    loDtExportfile.Rows.Add(lrDr);

                    loDw.WriteLine("{" + Convert.ToChar(34) + "IDTPA_HEADER" + Convert.ToChar(34) + ":");
                    loDw.WriteLine("[{" + Convert.ToChar(34) + "IMMSCodeIND" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + "NSDLIND" + Convert.ToChar(34) + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "INIT_DPA_CODE" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + Convert.ToChar(34) + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "BSRCode" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + Convert.ToChar(34) + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "FileType" + Convert.ToChar(34) + ":" + 7 + "}]," + Convert.ToChar(34) + "IDTPA_ACTIVITY_TYPE" + Convert.ToChar(34) + ":[{");
                    loDw.WriteLine(Convert.ToChar(34) + "InstructionCount" + Convert.ToChar(34) + ":" + loDtResult.Rows[i]["serialno"].ToString().Trim() + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "StockExchangeCode" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + loDtExchangeparam.Rows[0]["STOCKEXCHANGECODE"].ToString().Trim() + Convert.ToChar(34) + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "MarketTypeCode" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + Convert.ToChar(34) + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "TrxPurpose" + Convert.ToChar(34) + ":" + lcDemattrxopt.Trim() + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "SettlementNo" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + lcYear + Convert.ToChar(34) + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "DematRequestDate" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + lcCurrdate + Convert.ToChar(34) + "}],");
                    loDw.WriteLine(Convert.ToChar(34) + "IDTPA_DP_ACCOUNT" + Convert.ToChar(34) + ":[");

                    while (i < loDtResult.Rows.Count && Convert.ToInt32(loDtResult.Rows[i]["serialno"]) == lnParentcounter)
                    {
                        // The exchange code is trimmed but the client id is not, so any padding on
                        // ClientId stays inside BeneficiaryID. "AB" and "12345678" give
                        // "AB12345678".
                        loDw.WriteLine("{" + Convert.ToChar(34) + "BeneficiaryID" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + loDtResult.Rows[i]["STOCKEXCHANGECODE"].ToString().Trim() + Convert.ToString(loDtResult.Rows[i]["ClientId"]) + Convert.ToChar(34) + ","
                            + Convert.ToChar(34) + "ISIN" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + Convert.ToString(loDtResult.Rows[i]["ISIN"]).Trim() + Convert.ToChar(34) + ","
                            + Convert.ToChar(34) + "Quantity" + Convert.ToChar(34) + ":" + loDtResult.Rows[i]["BenQty"].ToString().Trim() + "},");
                        i++;
                    }
                    // Steps back so the for loop's i++ resumes at the first row of the next group.
                    i--;

                    loDw.WriteLine("]}]");
                    loDw.WriteLine("}");

                    loDw.Close();
                }

                // Rebuilds the client-id range filter with the same values for the pocket query.
                lcSqlwhr = "";
                if (tnEntireseries == 0)
                {
                    // The filter refers to alias b, which the pocket query also defines through
                    // its full outer join, so the same text fits here.
                    lcSqlwhr = " and  substr(nvl(a.clientid,b.clientid),9,8) >= '" + tnStartserialno + "' and substr(nvl(a.clientid,b.clientid),9,8)<= '" + tnEndserialno + "'";
                }

                // The pocket query filters on the ISIN-wise holding and close-balance execution
                // dates instead of the tagging dates used by the first three passes.
                loDtExportdptagpocket = new DataTable();
                lcSql = "";

                // DPID is the first eight characters of the firm number, and it is the column the
                // ORDER BY below sorts on.
                lcSql = "SELECT a.serialno,SUBSTR(NVL(a.FIRMNUMBER, b.FIRMNUMBER),1,8) AS DPID ";
                // Most columns here prefer the holding or folio value and fall back to the tagging
                // view. The pool from and to numbers go the other way and prefer the tagging view.
                lcSql = lcSql + ", NVL(b.DEPOSITORYCODE, a.DEMATDEPOSITORYCODE) as STOCKEXCH";
                lcSql = lcSql + ", NVL(b.DEPOSITORYPARTICIPANTID, a.DEMATDEPOSITORYPARTICIPANTIDCODE) as CMCLIENTID";
                lcSql = lcSql + ", NVL(b.CLIENTID, a.CLIENTID) as BENEID";
                lcSql = lcSql + ", NVL(b.EXCHANGECODE, a.EXCHANGECODE) as STCHGCODE";
                lcSql = lcSql + ", NVL(b.closebalshareType, a.Accounttype) as CLOSEBALSHARETYPE";
                lcSql = lcSql + ", NVL(b.isin, a.isin) as ISIN";
                lcSql = lcSql + ", NVL(c.CERTIFICATENUMBER, a.CertNo) as DistinctiveNoINT";
                lcSql = lcSql + ", NVL(c.DISTINCTIVENUMBERFROM, a.LineB3ADCode)  as DISTINCTIVENUMBERFROM";
                // DISTINCTIVENUMBERTO falls back to LineB3ADCode, the same tagging column
                // DISTINCTIVENUMBERFROM falls back to.
                lcSql = lcSql + ", NVL(c.DISTINCTIVENUMBERTO, a.LineB3ADCode)  as DISTINCTIVENUMBERTO";
                lcSql = lcSql + ", NVL(c.CERTIFICATENUMBER, a.CertNo) as CERTIFICATENUMBER";
                lcSql = lcSql + ", NVL(a.POOLFROMNO, b.poolfromnumber) as POOLFROMNUMBER";
                lcSql = lcSql + ", NVL(a.POOLTONO, b.poolTOnumber) as POOLTONUMBER";
                lcSql = lcSql + ", NVL(b.POOLQUANTITY, a.BENQTYPOOL) as POOLQUANTITY";
                lcSql = lcSql + ", a.BenQty";

                lcSql = lcSql + " FROM DPTAGGING_VW a";

                lcSql = lcSql + " full outer JOIN dpholding_vw b ";
                lcSql = lcSql + "       on a.FIRMNUMBER = b.FIRMNUMBER ";
                lcSql = lcSql + "       AND a.EXCHANGECODE = b.EXCHANGECODE ";
                lcSql = lcSql + "       AND a.CLOSEBALSHARETYPE = b.DPACCOUNTTYPECODE ";
                lcSql = lcSql + "       AND a.TRANSACTIONISSUE = b.TRANSACTIONISSUE ";
                lcSql = lcSql + "       AND a.SPECIALEXCHANGECODE = b.SPECIALEXCHANGECODE ";
                lcSql = lcSql + "       AND a.CLIENTID = b.CLIENTID ";
                lcSql = lcSql + "       AND a.ISIN = b.ISIN ";
                lcSql = lcSql + "       AND a.ACCOUNTTYPE = b.DPACCOUNTTYPECODE ";
                lcSql = lcSql + " FULL OUTER JOIN FOLIO_VW c";

                lcSql = lcSql + "        ON b.firmnumber = c.firmnumber ";
                lcSql = lcSql + "        AND b.exchangecode = c.EXCHANGECODE ";
                lcSql = lcSql + "        AND b.SPECIALEXCHANGECODE = c.specialexchangecode ";
                lcSql = lcSql + "        AND b.CLIENTID = c.ACCOUNTTYPECODE ";
                lcSql = lcSql + "        AND b.ISIN = c.ISIN ";
                // Both the tagging and the holding transaction issue must match the folio, so a
                // folio row joins only when both sides exist and agree. The first three queries
                // accept either side.
                lcSql = lcSql + "        AND a.TRANSACTIONISSUE = c.TRANSACTIONISSUENUMBER ";
                lcSql = lcSql + "        AND b.TRANSACTIONISSUE = c.TRANSACTIONISSUENUMBER ";
                lcSql = lcSql + " WHERE Nvl(a.FIRMNUMBER,b.firmnumber) = :lcFirmnumber";
                lcSql = lcSql + " AND Nvl(a.EXCHANGECODE,b.exchangecode) = :lcExchangecode";
                lcSql = lcSql + " AND Nvl(a.CLOSEBALSHARETYPE,b.DPACCOUNTTYPECODE) = :lcBooktypecode";
                lcSql = lcSql + " and Nvl(a.CLOSEBALFLAG,b.CLOSEBALFLAG) = " + tnVallan + "";
                lcSql = lcSql + " AND Trunc(Nvl(a.isinwisehobalexecdate,b.CLOSEBALANCEEXECUTEDATE)) = to_date(:lcExecutiondate,'DD/MM/YYYY')";
                lcSql = lcSql + lcSqlwhr;
                lcSql = lcSql + " and Nvl(a.DEMATDEPOSITORYCODE,b.DEPOSITORYCODE) = :lcDepository";
                lcSql = lcSql + " and Nvl(a.DEMATDEPOSITORYPARTICIPANTIDCODE,b.DEPOSITORYPARTICIPANTID) = :lcFirmnumber";
                lcSql = lcSql + " and Nvl(a.EXPORTFIRMNUMBER,b.exportfirmnumber) = :lcFirmnumber";
                // Rows are sorted by DPID, not by serialno. The grouping loop below still starts a
                // new file whenever serialno changes between neighbouring rows.
                lcSql = lcSql + "         ORDER BY DPID";

                loLdcommon.moDataadapter = new OracleDataAdapter(getTagcommand(lcSql, loLdcommon, tcExchangecode, tcBooktypecode, tcDepository, tdExecutiondate));
                // This pass fills its own table, so the three tables destined for the result are
                // not overwritten.
                loLdcommon.moDataadapter.Fill(loDtExportdptagpocket);

                if (loDtExportdptagpocket.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "ERROR : NO RECORDS FOUND";

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    // The FileType 5, 6 and 7 files have been written and their paths recorded in
                    // loDtExportfile by now, but loDtExportfile is not returned on this path.
                    return null;
                }

                // The fourth pass writes FileType 8 files. Their header lists the request date in
                // lower case and has no purpose or settlement fields.
                lcCurrdate = tdExecutiondate.ToString("DDMMMMyyyy");

                for (int i = 0; i <= loDtExportdptagpocket.Rows.Count - 1; i++)
                {
                    // serialno is still the key that decides where each file ends, as in the
                    // earlier passes.
                    lnParentcounter = Convert.ToInt32(loDtExportdptagpocket.Rows[i]["serialno"]);
                    lcFilenamepath = lcFilepath + "" + System.IO.Path.GetRandomFileName() + "XXIEX XXDEMOBANK";
                    loDw = new StreamWriter(lcFilenamepath);

                    lrDr = loDtExportfile.NewRow();
                    lrDr["DPINSTRUCTFILEPATH"] = lcFilenamepath;
                    loDtExportfile.Rows.Add(lrDr);

                    loDw.WriteLine("{" + Convert.ToChar(34) + "IDTPA_HEADER" + Convert.ToChar(34) + ":");
                    loDw.WriteLine("[{" + Convert.ToChar(34) + "IMMSCodeIND" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + "NSDLIND" + Convert.ToChar(34) + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "INIT_DPA_CODE" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + Convert.ToChar(34) + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "BSRCode" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + Convert.ToChar(34) + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "FileType" + Convert.ToChar(34) + ":" + 8 + "}]," + Convert.ToChar(34) + "IDTPA_ACTIVITY_TYPE" + Convert.ToChar(34) + ":[{");
                    loDw.WriteLine(Convert.ToChar(34) + "InstructionCount" + Convert.ToChar(34) + ":" + loDtExportdptagpocket.Rows[i]["serialno"].ToString().Trim() + ",");
                    // StockExchangeCode here comes from the row's STOCKEXCH alias, which holds the
                    // depository code the query picked, not from the exchange parameter table.
                    loDw.WriteLine(Convert.ToChar(34) + "StockExchangeCode" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + loDtExportdptagpocket.Rows[i]["STOCKEXCH"].ToString().Trim() + Convert.ToChar(34) + ",");
                    loDw.WriteLine(Convert.ToChar(34) + "DematRequestDate" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + lcCurrdate.ToLower() + Convert.ToChar(34) + "}],");
                    loDw.WriteLine(Convert.ToChar(34) + "IDTPA_DP_ACCOUNT" + Convert.ToChar(34) + ":[");

                    while (i < loDtExportdptagpocket.Rows.Count && Convert.ToInt32(loDtExportdptagpocket.Rows[i]["serialno"]) == lnParentcounter)
                    {
                        // When the from and to allotment numbers match, DPID and BeneficiaryID are
                        // filled and BOID is left empty. Otherwise only BOID is filled, with the
                        // exchange code and client id joined.
                        Boolean llSameallotment = Convert.ToString(loDtExporttag.Rows[i]["dpfrmallotmentno"]) == Convert.ToString(loDtExporttag.Rows[i]["dpToAllotmentNo"]);

                        // llSameallotment compares string forms, so two null allotment numbers
                        // both become empty strings and count as equal, which selects the DPID and
                        // BeneficiaryID form.
                        loDw.WriteLine("{" + Convert.ToChar(34) + "DPID" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + (llSameallotment ? Convert.ToString(loDtExporttag.Rows[i]["STOCKEXCHANGECODE"]).Trim() : "") + Convert.ToChar(34) + ","
                            + Convert.ToChar(34) + "BeneficiaryID" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + (llSameallotment ? Convert.ToString(loDtExporttag.Rows[i]["ClientId"]).Trim() : "") + Convert.ToChar(34) + ","
                            + Convert.ToChar(34) + "BOID" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + (!llSameallotment ? Convert.ToString(loDtExporttag.Rows[i]["STOCKEXCHANGECODE"]).Trim() + Convert.ToString(loDtExporttag.Rows[i]["ClientId"]) : "") + Convert.ToChar(34) + ","
                            + Convert.ToChar(34) + "ISIN" + Convert.ToChar(34) + ":" + Convert.ToChar(34) + Convert.ToString(loDtExporttag.Rows[i]["ISIN"]) + Convert.ToChar(34) + ","
                            + Convert.ToChar(34) + "Quantity" + Convert.ToChar(34) + ":" + loDtExporttag.Rows[i]["BenQty"].ToString().Trim() + "},");
                        i++;
                    }
                    // Steps back so the for loop's i++ resumes at the first row of the next group.
                    i--;

                    loDw.WriteLine("]}]");
                    loDw.WriteLine("}");

                    loDw.Close();
                }

                // The tables are added in this order, so their positions in the returned DataSet
                // follow it.
                loDsResult.Tables.Add(loDtExporttag);
                loDsResult.Tables.Add(loDtDptag);
                loDsResult.Tables.Add(loDtResult);
                loDsResult.Tables.Add(loDtExportfile);

                // With the tables added in this order, callers find the written file paths at
                // index 3 and the first pass's rows at index 0.
                return loDsResult;

            }

            catch (Exception loErr)
            {
                // lcStacktrace stays empty unless the trace contains " in ", which appears only
                // when file information is present in the trace.
                String lcStacktrace = "";
                // Keeps only the part of the stack trace after the first " in ", so the message
                // stays short.
                if (System.Text.RegularExpressions.Regex.IsMatch(loErr.StackTrace, " in "))
                {
                    // Index > 0 rules out a match at the very start of the trace, so the substring
                    // never begins before the trace text.
                    if (System.Text.RegularExpressions.Regex.Match(loErr.StackTrace, " in ").Index > 0)
                    {
                        lcStacktrace = loErr.StackTrace.Substring(System.Text.RegularExpressions.Regex.Match(loErr.StackTrace, " in ").Index + 6);
                    }
                }
                // The message starts with "UNEXPECTED ERROR", so callers checking for an "OK"
                // prefix see a failure.
                loLdcommon.gcErrormessage = "UNEXPECTED ERROR : " + loErr.Message + System.Environment.NewLine + "SOURCE          : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + lcStacktrace;




                //close the database connection if left open by classlibrary
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // The error is logged after the connection is closed, using the message built
                // above.
                loLdcommon.WriteToErrorLog("fortisexport_VW", loErr.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, "");

                // Returning null after logging keeps the method's failure contract: a null result
                // paired with a message that does not start with "OK".
                return null;
            }

        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal. A null value
        /// becomes an empty string.
        /// </summary>
        private static string getSqlliteral(string tcValue)
        {
            // "AB'C" becomes "AB''C", which Oracle reads back as AB'C inside a quoted literal.
            return tcValue == null ? "" : tcValue.Replace("'", "''");
        }

        /// <summary>
        /// Builds the command for the tagging queries with the shared named parameters. Each query
        /// has to use only these names.
        /// </summary>
        private OracleCommand getTagcommand(string tcSql, Ldcommon.ldclasslibrary loLdcommon, string tcExchangecode, string tcBooktypecode, string tcDepository, DateTime tdExecutiondate)
        {
            // Each call returns a new command. The caller hands it straight to a new adapter and
            // never reuses it.
            OracleCommand loTagcommand = loLdcommon.gcConn.CreateCommand();
            loTagcommand.CommandType = CommandType.Text;
            // Binding by name lets one :lcFirmnumber parameter fill every place that name appears
            // in the text. Positional binding would need one parameter per occurrence.
            loTagcommand.BindByName = true;
            loTagcommand.CommandText = tcSql;
            // Every tagging query uses all five names, so each parameter added here has a matching
            // placeholder in the text.
            loTagcommand.Parameters.Add("lcFirmnumber", loLdcommon.gcFirmnumber);
            loTagcommand.Parameters.Add("lcExchangecode", tcExchangecode);
            loTagcommand.Parameters.Add("lcBooktypecode", tcBooktypecode);
            // The date is sent as text in dd/MM/yyyy. This has to stay in step with the
            // to_date(...,'DD/MM/YYYY') mask used in every query.
            loTagcommand.Parameters.Add("lcExecutiondate", tdExecutiondate.ToString("dd/MM/yyyy"));
            loTagcommand.Parameters.Add("lcDepository", tcDepository);
            return loTagcommand;
        }


    }

}
