/*
 * Reads IPO allocation rows from an XML file and writes them to Oracle in one transaction, using
 * array-bound INSERT ... SELECT statements across several tables. The method first checks the open
 * connection, the process bitness, the XML path, a settlement master lookup through loAlderia and
 * a positive market rate. On any of these failures it closes the connection and returns null, with
 * the reason left in loldclasslibrary.gcErrormessage. It then walks the XML rows and fills
 * parallel lists, several of them deduplicated by composite string keys, and binds those lists as
 * arrays to a series of statements that share one command. It commits and returns "SUCCESS"; any
 * exception rolls back, logs, closes the connection and returns null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;

namespace CorporateBenefits
{
    public partial class DividendAllocation
    {
        #region SaveIpoallocation
        /// <summary>
        /// Returns the literal "SUCCESS" after a commit, or null on any failure; callers must read
        /// loldclasslibrary.gcErrormessage to learn why a null came back.
        /// </summary>
        public string SaveIpoallocation(Ldcommon.ldclasslibrary loldclasslibrary,
            string tcExchcode, string tcBooktypecode, int tnSettlement, string tcScripcode, string tcXmlFile,
            DateTime tdTransactiondt, Ldcommon.ldclasslibrary loAlderia, double tnMarketrate)
        {
            // Receives the XML rows at the ReadXml call below; its inferred columns SCRIPCODE,
            // QTY, BONUSQTY, SBUSERID and BENFID are read by name, so a missing column throws
            // during the loop.
            System.Data.DataTable mydatatable = new System.Data.DataTable();
            // One command on the shared connection serves every statement below, which is why
            // Parameters is cleared and ArrayBindCount is reset before each statement.
            OracleCommand loDatacommand = loldclasslibrary.gcConn.CreateCommand();
            // Stays null until BeginTransaction, so an exception raised during validation reaches
            // the catch block with no transaction to roll back.
            OracleTransaction loTransaction = null;
            string lcsql = string.Empty;
            try
            {
                #region "Validations to the inputs"

                // The caller must open the connection; this is the only early exit that does not
                // try to close it.
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = "Connection is not opened";
                    return null;
                }

                // Only a 32-bit process on a 64-bit OS is rejected; on a 32-bit OS this check is
                // skipped entirely.
                if (System.Environment.Is64BitOperatingSystem)
                {
                    if (System.Environment.Is64BitProcess == false)
                    {
                        loldclasslibrary.gcErrormessage =
                            "FTP library uses 64bit FTP library, but it is installed in 32 machine. Please contact support";
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }
                }

                if (string.IsNullOrEmpty(tcXmlFile))
                {
                    loldclasslibrary.gcErrormessage = "Xmlfile not specified";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                if (File.Exists(tcXmlFile) == false)
                {
                    loldclasslibrary.gcErrormessage = "Specified " + tcXmlFile.Trim() + " not exists";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                var mybrokerreport = new System.Data.DataTable();

                // The lookup reports its status through loldclasslibrary.gcErrormessage, not
                // through the returned table, so the message is inspected before the row count.
                mybrokerreport = loAlderia.getSettlementmaster(1, 10, tcExchcode, 
                    tcBooktypecode, tnSettlement, tdTransactiondt,loldclasslibrary);
                // Success requires the message to start with "OK"; a null message, or one shorter
                // than two characters, makes this line throw, and the catch block handles it.
                if (loldclasslibrary.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                // An empty settlement table ends the call with a message naming the exchange, book
                // type and settlement number.
                if (mybrokerreport.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "There are no approved apps for the Exch : " + tcExchcode +
                                                           " Book : " + tcBooktypecode + " Settle : " + tnSettlement +
                                                           "";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                // The rate is checked only after the database lookup, so a zero or negative rate
                // still costs one settlement query.
                if (tnMarketrate <= 0)
                {
                    loldclasslibrary.gcErrormessage = "Market rate cannot be 0 or less than 0";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                #endregion

                // ReadXml infers the schema from the file itself, so column types depend on the
                // XML content.
                mydatatable.ReadXml(tcXmlFile);
                #region "Variable declarations for bulk operations"
                // These per-row lists gain exactly one entry for each XML row with a non-empty
                // SCRIPCODE. They therefore stay equal in length, and that length becomes the
                // ArrayBindCount for the dp0007 and dp0008 statements.
                var laAppno = new List<long>();
                var laQty = new List<double>();
                var laSbuserid = new List<string>();
                var laDpid = new List<string>();
                var laPan = new List<int>();
                var laHolder = new List<int>();
                var laSlipno = new List<string>();
                var mydt = new System.Data.DataTable();

                // Request-level lists, with one entry per distinct laReqkey; all five grow
                // together inside the same branch.
                var laExchange = new List<string>();
                var laBktyp = new List<string>();
                var laScrip = new List<string>();
                var laReqkey = new List<string>();
                var laSettldt = new List<int>();

                // laIsin and laKeyfld gain one entry per distinct laIsinkey and are bound together
                // against dp0016.
                var laIsin = new List<string>();
                var laKeyfld = new List<string>();
                var laIsinkey = new List<string>();

                // Gain one entry per distinct laScripkey and feed the second dp0016 statement.
                var laS2keyfld = new List<string>();
                var laFirmgroup = new List<string>();
                var laS2isin = new List<string>();
                var laScripkey = new List<string>();

                // Gain one entry per distinct laS2key and feed the dp0046 statement.
                var laDps2exch = new List<string>();
                var laDps2settno = new List<int>();
                var laDps2bktyp = new List<string>();
                var laDps2scrip = new List<string>();
                var laS2key = new List<string>();
                #endregion

                // The transaction starts only after all validation has passed. Attaching it to the
                // command makes every later ExecuteNonQuery part of the single commit or rollback.
                loTransaction = loldclasslibrary.gcConn.BeginTransaction();
                loDatacommand.Transaction = loTransaction;
                // The market rate is written as a literal into the last two dp0007 columns for
                // every row.
                double lnAppqty = tnMarketrate;
                for (int iix = 0; iix <= mydatatable.Rows.Count - 1; iix++)
                {
                    // Rows with an empty SCRIPCODE add nothing to any list. If every row is
                    // skipped, laQty stays empty, no statement runs, and the empty transaction is
                    // still committed as "SUCCESS".
                    if (!string.IsNullOrEmpty(Convert.ToString(mydatatable.Rows[iix]["SCRIPCODE"])))
                    {
                        #region Calculation of balance and storing in array
                        // The same unfiltered dpmast query runs again for each row, and only the
                        // first returned row is used, so every collected row gets the same iacno.
                        // An empty result makes Rows[0] throw.
                        mydt.Clear();
                        lcsql = "select * from dpmast where iclosedt is null and cbstlmnt='N'";
                        // The adapter is stored on the shared library object, replacing whatever
                        // adapter it held before.
                        loldclasslibrary.moDataadapter = new OracleDataAdapter(lcsql, loldclasslibrary.gcConn);
                        int iSet = loldclasslibrary.moDataadapter.Fill(mydt);
                        laAppno.Add(Convert.ToInt64(mydt.Rows[0]["iacno"]));

                        // Net quantity is QTY minus BONUSQTY; for example, QTY 150 and BONUSQTY 50
                        // give 100.
                        laQty.Add(Convert.ToDouble(mydatatable.Rows[iix]["QTY"]) - Convert.ToDouble(mydatatable.Rows[iix]["BONUSQTY"]));

                        // Values are trimmed and then right-padded to 4 characters, so "AB "
                        // becomes "AB  ". A longer value keeps its full length.
                        laSbuserid.Add(Convert.ToString(mydatatable.Rows[iix]["SBUSERID"]).Trim().PadRight(4));
                        // SCRIPCODE is padded to 10 characters, matching the declared size of the
                        // keyfld parameter it is later bound to.
                        laDpid.Add(Convert.ToString(mydatatable.Rows[iix]["SCRIPCODE"]).Trim().PadRight(10));
                        laSlipno.Add(Convert.ToString(mydatatable.Rows[iix]["BENFID"]));

                        // pan is always 0. holder is the 1-based XML row index, which counts
                        // skipped rows too; the third XML row gets 3 even if the first row was
                        // skipped.
                        laPan.Add(0);
                        laHolder.Add(iix + 1);

                        string myscripcode;
                        // Book types 3T, AT and BT map to "BSE" and every other book type maps to
                        // "NSE". Because this depends only on tcBooktypecode, the value is the
                        // same for every row of one call.
                        if (tcBooktypecode == "3T" || tcBooktypecode == "AT" || tcBooktypecode == "BT" )
                        {
                            myscripcode = "BSE";
                        }
                        else
                        {
                            myscripcode = "NSE";
                        }
                        string lcscripcode = myscripcode;

                        //starting a new request - getting inserted into reqmast                        
                        if (laReqkey.IndexOf(tcExchcode + "-" + tcBooktypecode + "-" + Convert.ToString(mydatatable.Rows[iix]["BENFID"]) + "-" + tnSettlement) < 0)
                        {
                            // The key is exchange-book-BENFID-settlement. Exchange, book and
                            // settlement are fixed for the call, so this effectively deduplicates
                            // on BENFID. IndexOf is a linear scan, so the cost grows with the
                            // square of the row count.
                            laReqkey.Add(tcExchcode + "-" + tcBooktypecode + "-" + Convert.ToString(mydatatable.Rows[iix]["BENFID"]) + "-" + tnSettlement);
                            laExchange.Add(tcExchcode);
                            laBktyp.Add(tcBooktypecode);
                            laScrip.Add(Convert.ToString(mydatatable.Rows[iix]["BENFID"]));
                            laSettldt.Add(tnSettlement);
                        }

                        // A scrip is recorded once per market suffix, so repeated SCRIPCODE values
                        // add only one laIsin entry.
                        if (laIsinkey.IndexOf(Convert.ToString(mydatatable.Rows[iix]["SCRIPCODE"]) + "-" + lcscripcode) < 0)
                        {
                            //Used in scripmast
                            laIsinkey.Add(Convert.ToString(mydatatable.Rows[iix]["SCRIPCODE"]) + "-" + lcscripcode);
                            laIsin.Add(Convert.ToString(mydatatable.Rows[iix]["SCRIPCODE"]));
                            laKeyfld.Add(lcscripcode);
                        }

                        // The "DPS2" entry is keyed only by market; since the market is fixed per
                        // call, laIsin holds at most one DPS2 entry.
                        if (laIsinkey.IndexOf("DPS2" + "-" + lcscripcode) < 0)
                        {
                            //Used in scripmast
                            laIsinkey.Add("DPS2" + "-" + lcscripcode);
                            //Used in scripmast
                            laIsin.Add("DPS2");
                            //Used in scripmast
                            laKeyfld.Add(lcscripcode);
                        }

                        // The key is SCRIPCODE-BENFID-market, so the same scrip under two
                        // different BENFID values yields two entries.
                        if (laScripkey.IndexOf(Convert.ToString(mydatatable.Rows[iix]["SCRIPCODE"]) + "-" + Convert.ToString(mydatatable.Rows[iix]["BENFID"]) + "-" + lcscripcode) < 0)
                        {
                            //Used for scripmast
                            laScripkey.Add(Convert.ToString(mydatatable.Rows[iix]["SCRIPCODE"]) + "-" + Convert.ToString(mydatatable.Rows[iix]["BENFID"]) + "-" + lcscripcode);
                            laS2keyfld.Add(Convert.ToString(mydatatable.Rows[iix]["SCRIPCODE"]));
                            laFirmgroup.Add(lcscripcode);
                            laS2isin.Add(Convert.ToString(mydatatable.Rows[iix]["BENFID"]));
                        }

                        // Adds one DPS2 entry per distinct BENFID, paired with that BENFID in
                        // laS2isin.
                        if (laScripkey.IndexOf("DPS2" + "-" + Convert.ToString(mydatatable.Rows[iix]["BENFID"]) + "-" + lcscripcode) < 0)
                        {
                            //Used for scripmast
                            laScripkey.Add("DPS2" + "-" + Convert.ToString(mydatatable.Rows[iix]["BENFID"]) + "-" + lcscripcode);
                            //Used for scripmast
                            laS2keyfld.Add("DPS2");
                            //Used for scripmast
                            laFirmgroup.Add(lcscripcode);
                            //Used for scripmast
                            laS2isin.Add(Convert.ToString(mydatatable.Rows[iix]["BENFID"]));
                        }

                        // used for reqnumber update in reqmast
                        if (laS2key.IndexOf(tcExchcode + "-" + tnSettlement + "-" + tcBooktypecode + "-" + Convert.ToString(mydatatable.Rows[iix]["BENFID"])) < 0)
                        {
                            // The part order differs from laReqkey, but with exchange, settlement
                            // and book fixed this also deduplicates on BENFID alone. The laDps2
                            // lists therefore hold the same entries, in the same order, as the
                            // laExchange group.
                            laS2key.Add(tcExchcode + "-" + tnSettlement + "-" + tcBooktypecode + "-" + Convert.ToString(mydatatable.Rows[iix]["BENFID"]));
                            laDps2exch.Add(tcExchcode);
                            laDps2settno.Add(tnSettlement);
                            laDps2bktyp.Add(tcBooktypecode);
                            laDps2scrip.Add(Convert.ToString(mydatatable.Rows[iix]["BENFID"]));
                        }
                        #endregion
                    }
                }

                // These parameter objects are created once and re-added to later statements with
                // new Values; the type and size declared here carry over wherever each one is
                // reused.
                OracleParameter loParamacno = new OracleParameter("acno", OracleDbType.Long, 17, ParameterDirection.Input);
                OracleParameter loParamisin = new OracleParameter("isin", OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter loParamqty = new OracleParameter("qty", OracleDbType.Char, 4, ParameterDirection.Input);
                OracleParameter loParamuserid = new OracleParameter("userid", OracleDbType.NChar, 2, ParameterDirection.Input);
                OracleParameter loParamslipno = new OracleParameter("slipno", OracleDbType.Char, 10, ParameterDirection.Input);
                // Declared without a size or direction, so it uses the provider defaults (input
                // direction).
                OracleParameter loParamSrno = new OracleParameter("srno", OracleDbType.Char);
                OracleParameter loParamdpid = new OracleParameter("dpid", OracleDbType.Char, 4, ParameterDirection.Input);
                OracleParameter loParampan = new OracleParameter("pan", OracleDbType.Int32, 1, ParameterDirection.Input);
                OracleParameter loParamholder = new OracleParameter("holder", OracleDbType.Char, 2, ParameterDirection.Input);
                OracleParameter loParamkeyfld = new OracleParameter("keyfld", OracleDbType.Char, 10, ParameterDirection.Input);

                // All database writes sit inside this block, so they run only when at least one
                // row was collected.
                if (laQty.Count > 0)
                {

                    loDatacommand.Parameters.Clear();
                    // Firm number, settlement number, transaction date and rate are concatenated
                    // into the text as literals; only the colon placeholders are bound. The date
                    // is formatted day-month-year to match the TO_DATE mask.
                    lcsql = "INSERT INTO dp0007 (IACNO, VDPID, INVQTY, CID, CUSERID,I7992RDT,";
                    lcsql = lcsql + "FACNO, ICMID, ISLIPNO, SETLOT, CSCRIPCD, BENFID,ISTATEMENTBATCHNUMBER,NTRANSFERRATIO)";
                    lcsql = lcsql + " VALUES ( ";
                    lcsql = lcsql + ":keyfld";
                    lcsql = lcsql + ", :acno ";
                    lcsql = lcsql + ",:isin";
                    lcsql = lcsql + ",:slipno,:qty,:userid";
                    lcsql = lcsql + ",'" + loldclasslibrary.gcFirmnumber + "',:exchcd," + tnSettlement + ",'IP'";
                    lcsql = lcsql + ",:bktyp,TO_DATE('" + tdTransactiondt.ToString("dd-MM-yyyy") + "','DD-MM-YYYY')";
                    lcsql = lcsql + "," + lnAppqty + "," + lnAppqty + ")";
                    lcsql = lcsql + " ON DUPLICATE KEY UPDATE INVQTY = :qty, CID=:isin, CUSERID=:userid,";
                    lcsql = lcsql + "I7992RDT=SYSDATE,ICMID=:exchcd,CSCRIPCD=:bktyp,BENFID=" + tnSettlement + ",SETLOT='IP'";
                    
                    loDatacommand.CommandType = CommandType.Text;
                    loDatacommand.CommandText = lcsql;
                    // Binding by name is needed because :qty, :isin, :userid, :exchcd and :bktyp
                    // each appear twice in the text. The setting stays on the command for every
                    // later statement.
                    loDatacommand.BindByName = true;

                    // With ArrayBindCount set to N, the statement runs once for each array index,
                    // so every bound array must hold exactly N elements.
                    loDatacommand.ArrayBindCount = laQty.Count();

                    // Arrays are assigned by list, not by parameter name. :isin carries the net
                    // quantities, :qty the padded SBUSERID values, :userid the zero pan entries,
                    // :keyfld the padded SCRIPCODE values and :slipno the BENFID values.
                    OracleParameter loParamkeyfld1 = loDatacommand.Parameters.Add(loParamkeyfld);
                    loParamkeyfld1.Value = laDpid.ToArray();

                    OracleParameter loParamacno1 = loDatacommand.Parameters.Add(loParamacno);
                    loParamacno1.Value = laAppno.ToArray();

                    OracleParameter loParamisin1 = loDatacommand.Parameters.Add(loParamisin);
                    loParamisin1.Value = laQty.ToArray();

                    OracleParameter loParamslipno1 = loDatacommand.Parameters.Add(loParamslipno);
                    loParamslipno1.Value = laSlipno.ToArray();

                    OracleParameter loParamqty1 = loDatacommand.Parameters.Add(loParamqty);
                    loParamqty1.Value = laSbuserid.ToArray();

                    OracleParameter loParamuserid1 = loDatacommand.Parameters.Add(loParamuserid);
                    loParamuserid1.Value = laPan.ToArray();

                    OracleParameter loParamexchcd1 = loDatacommand.Parameters.Add(new OracleParameter("exchcd", OracleDbType.Varchar2, ParameterDirection.Input));
                    // Scalar values are repeated N times because array binding needs an N-element
                    // array for every parameter.
                    loParamexchcd1.Value = Enumerable.Repeat(tcExchcode, laQty.Count()).ToArray();

                    OracleParameter loParambktyp1 = loDatacommand.Parameters.Add(new OracleParameter("bktyp", OracleDbType.Varchar2, ParameterDirection.Input));
                    loParambktyp1.Value = Enumerable.Repeat(tcBooktypecode, laQty.Count()).ToArray();

                    int iSet1 = loDatacommand.ExecuteNonQuery();

                    //variable reset
                    loDatacommand.Parameters.Clear();

                    // Copies dp0007 rows tagged 'IP' for this firm, exchange, book and settlement,
                    // keeping only those whose user and batch also appear in reqnum for the
                    // settlement.
                    lcsql = "insert into dp0008 (IACNO,VSBUSERID,CSCRIPCD, BENFID, CERATIO,NVALUE, ISTATEMENTBATCHNUMBER,I7992RDT,CKEYFLD)";
                    lcsql = lcsql + "select iacno,cusertype,cscripcd,:isin,:acno,:dpid,";
                    lcsql = lcsql + "ISTATEMENTBATCHNUMBER, SYSDATE,cscripcd from dp0007 ";
                    lcsql = lcsql + "WHERE SETLOT='IP'";
                    lcsql = lcsql + " and VDPID='" + loldclasslibrary.gcFirmnumber + "' and ICMID=:exchcd and CSCRIPCD=:bktyp";
                    lcsql = lcsql + " and BENFID=" + tnSettlement + " and CUSERID IN (SELECT USERID FROM reqnum WHERE ISETTLEMENTNUMBER = " + tnSettlement + ")";
                    lcsql = lcsql + " and ISTATEMENTBATCHNUMBER IN (SELECT ISTATEMENTBATCHNUMBER FROM reqnum WHERE ISETTLEMENTNUMBER = " + tnSettlement + ")";
                    lcsql = lcsql + " ON DUPLICATE KEY UPDATE ICMID=:exchcd,CSCRIPCD=:bktyp,BENFID=" + tnSettlement + ",I7992RDT=SYSDATE";

                    loDatacommand.CommandType = CommandType.Text;
                    loDatacommand.CommandText = lcsql;

                    loDatacommand.ArrayBindCount = laQty.Count();

                    // Fresh Char-typed acno and dpid parameters are used here instead of the Long
                    // and Char objects above; loParamisin is reused and now receives the iacno
                    // values.
                    OracleParameter loParamacno2 = new OracleParameter("acno", OracleDbType.Char, ParameterDirection.Input);
                    OracleParameter loParamdpid2 = new OracleParameter("dpid", OracleDbType.Char, ParameterDirection.Input);

                    OracleParameter loParamisin21 = loDatacommand.Parameters.Add(loParamisin);
                    loParamisin21.Value = laAppno.ToArray();

                    OracleParameter loParamacno21 = loDatacommand.Parameters.Add(loParamacno2);
                    // Both :acno and :dpid receive the 1-based row indexes from laHolder.
                    loParamacno21.Value = laHolder.ToArray();

                    OracleParameter loParamdpid21 = loDatacommand.Parameters.Add(loParamdpid2);
                    loParamdpid21.Value = laHolder.ToArray();

                    OracleParameter loParamexchcd2 = loDatacommand.Parameters.Add(new OracleParameter("exchcd", OracleDbType.Varchar2, ParameterDirection.Input));
                    loParamexchcd2.Value = Enumerable.Repeat(tcExchcode, laQty.Count()).ToArray();

                    OracleParameter loParambktyp2 = loDatacommand.Parameters.Add(new OracleParameter("bktyp", OracleDbType.Varchar2, ParameterDirection.Input));
                    loParambktyp2.Value = Enumerable.Repeat(tcBooktypecode, laQty.Count()).ToArray();

                    int iSet2 = loDatacommand.ExecuteNonQuery();

                    //scripmast
                    if (laIsin.Count > 0)
                    {
                        // One execution per laIsin entry. :keyfld takes each SCRIPCODE or "DPS2",
                        // and :srno takes the matching market suffix from laKeyfld.
                        lcsql = "INSERT INTO dp0016 (REQNO,FACNO,KEYFLD,ISIN,I7992RDT,PANARR)";
                        lcsql = lcsql + "SELECT DISTINCT reqnum.REQNO,'" + loldclasslibrary.gcFirmnumber + "', :keyfld , :srno ,SYSDATE,dp0007.CSCRIPCD";
                        lcsql = lcsql + " FROM dp0007 INNER JOIN reqnum ON dp0007.CUSERID = reqnum.USERID";
                        lcsql = lcsql + " WHERE reqnum.REQTYPE = 'DPS'";
                        lcsql = lcsql + " AND dp0007.SETLOT = 'IP'";
                        lcsql = lcsql + " AND dp0007.ISTATEMENTBATCHNUMBER = reqnum.ISTATEMENTBATCHNUMBER";
                        lcsql = lcsql + " ON DUPLICATE KEY UPDATE ";
                        lcsql = lcsql + "I7992RDT=SYSDATE,PANARR=dp0007.CSCRIPCD";
                        loDatacommand.CommandText = lcsql;
                        // ArrayBindCount is a property of the command and the arrays are checked
                        // only at execution, so setting it before Parameters.Clear still applies.
                        loDatacommand.ArrayBindCount = laIsin.Count();
                        loDatacommand.Parameters.Clear();
                        loParamkeyfld.Value = laIsin.ToArray();
                        loParamSrno.Value = laKeyfld.ToArray();
                        OracleParameter OracleParamkeyfld = loDatacommand.Parameters.Add(loParamkeyfld);
                        OracleParameter OracleParamsrno = loDatacommand.Parameters.Add(loParamSrno);
                        loDatacommand.ExecuteNonQuery();
                    }

                    if (laS2keyfld.Count > 0)
                    {
                        // One execution per laS2keyfld entry. :keyfld takes SCRIPCODE or "DPS2",
                        // :slipno takes the BENFID from laS2isin, and :srno takes the market
                        // suffix.
                        lcsql = "INSERT INTO dp0016 (REQNO,FACNO,KEYFLD,ISIN,BENFID,I7992RDT,PANARR)";
                        lcsql = lcsql + "SELECT DISTINCT reqnum.REQNO, '" + loldclasslibrary.gcFirmnumber + "', :keyfld , :slipno , :srno ,SYSDATE,dp0007.CSCRIPCD";
                        lcsql = lcsql + " FROM dp0007 INNER JOIN reqnum ON dp0007.CUSERID = reqnum.USERID";
                        lcsql = lcsql + " WHERE reqnum.REQTYPE = 'DPS'";
                        lcsql = lcsql + " AND dp0007.SETLOT = 'IP'";
                        lcsql = lcsql + " AND dp0007.CSCRIPCD IS NOT NULL";
                        lcsql = lcsql + " ON DUPLICATE KEY UPDATE ";
                        lcsql = lcsql + "I7992RDT=SYSDATE,BENFID=dp0007.BENFID";
                        loDatacommand.CommandText = lcsql;
                        loDatacommand.ArrayBindCount = laS2keyfld.Count();
                        loDatacommand.Parameters.Clear();
                        loParamkeyfld.Value = laS2keyfld.ToArray();
                        loParamslipno.Value = laS2isin.ToArray();
                        loParamSrno.Value = laFirmgroup.ToArray();
                        OracleParameter loParamkeyfld2 = loDatacommand.Parameters.Add(loParamkeyfld);
                        loDatacommand.Parameters.Add(loParamslipno);
                        loDatacommand.Parameters.Add(loParamSrno);
                        int iSet3 = loDatacommand.ExecuteNonQuery();
                    }

                    if (laExchange.Count() > 0)
                    {
                        //TBLDPS2EXCH
                        lcsql = "INSERT INTO dp0005 (REQNO, FACNO, EXCHCD, BTYPE, SETTNO, DPS2EXCH,I7992RDT)";
                        // Binds :dpid to exchange codes, :holder to book types, :pan to settlement
                        // numbers and :slipno to BENFID values, all from the request-level lists.
                        lcsql = lcsql + "SELECT DISTINCT reqnum.REQNO,'" + loldclasslibrary.gcFirmnumber + "', :dpid , :holder , :pan ,";
                        lcsql = lcsql + " :slipno , SYSDATE";
                        lcsql = lcsql + " FROM dp0007 INNER JOIN reqnum ON dp0007.CUSERID = reqnum.USERID";
                        lcsql = lcsql + " WHERE reqnum.REQTYPE = 'DPS'";
                        lcsql = lcsql + " AND dp0007.SETLOT = 'IP'";
                        lcsql = lcsql + " AND reqnum.REQNO IS NOT NULL";
                        lcsql = lcsql + " ON DUPLICATE KEY UPDATE ";
                        lcsql = lcsql + "I7992RDT=SYSDATE,DPS2EXCH=reqnum.REQNO";
                        loDatacommand.CommandText = lcsql;
                        loDatacommand.ArrayBindCount = laExchange.Count();
                        loDatacommand.Parameters.Clear();
                        // The dpid (Char 4), holder (Char 2) and pan (Int32) declarations from
                        // above still apply to these new values.
                        loParamdpid.Value = laExchange.ToArray();
                        loParampan.Value = laSettldt.ToArray();
                        loParamholder.Value = laBktyp.ToArray();
                        loParamslipno.Value = laScrip.ToArray();
                        loDatacommand.Parameters.Add(loParamdpid);
                        OracleParameter loParamholder4 = loDatacommand.Parameters.Add(loParamholder);
                        OracleParameter loParampan4 = loDatacommand.Parameters.Add(loParampan);
                        OracleParameter loParamslipno4 = loDatacommand.Parameters.Add(loParamslipno);
                        int iSet4 = loDatacommand.ExecuteNonQuery();
                    }

                    if (laDps2exch.Count > 0)
                    {
                        // TBLDPS2FIRM
                        lcsql = "INSERT INTO dp0046 (REQNO,FACNO, EXCHCD, BTYPE, SETTNO, DPS2FIRM,I7992RDT)";
                        // Uses the same placeholder layout as the dp0005 statement but takes its
                        // values from the laDps2 lists, whose four arrays share one length.
                        lcsql = lcsql + "SELECT DISTINCT reqnum.REQNO,'" + loldclasslibrary.gcFirmnumber + "', :dpid , :holder , :pan ,";
                        lcsql = lcsql + " :slipno , SYSDATE";
                        lcsql = lcsql + " FROM dp0007 INNER JOIN reqnum ON dp0007.CUSERID = reqnum.USERID";
                        lcsql = lcsql + " WHERE reqnum.REQTYPE = 'DPS'";
                        lcsql = lcsql + " AND dp0007.SETLOT = 'IP'";
                        lcsql = lcsql + " AND dp0007.CUSERID IS NOT NULL";
                        lcsql = lcsql + " ON DUPLICATE KEY UPDATE ";
                        lcsql = lcsql + "I7992RDT=SYSDATE,DPS2FIRM=reqnum.REQNO";
                        loDatacommand.CommandText = lcsql;
                        loDatacommand.ArrayBindCount = laDps2scrip.Count();
                        loDatacommand.Parameters.Clear();
                        loParamdpid.Value = laDps2exch.ToArray();
                        loParampan.Value = laDps2settno.ToArray();
                        loParamholder.Value = laDps2bktyp.ToArray();
                        loParamslipno.Value = laDps2scrip.ToArray();
                        OracleParameter loParamdpid5 = loDatacommand.Parameters.Add(loParamdpid);
                        OracleParameter loParamholder5 = loDatacommand.Parameters.Add(loParamholder);
                        OracleParameter loParampan5 = loDatacommand.Parameters.Add(loParampan);
                        OracleParameter loParamslipno5 = loDatacommand.Parameters.Add(loParamslipno);
                        int iSet5 = loDatacommand.ExecuteNonQuery();
                    }
                }

                // Reached only if every statement above succeeded. Unlike the failure paths, this
                // path leaves the connection open.
                loTransaction.Commit();
                return "SUCCESS";
            }
            catch (Exception e)
            {
                // Stays 0 when the stack trace does not end with a ":line N" suffix.
                int iErrorLine = 0;
                // Rolls back only when the transaction was started and is still bound to a
                // connection; exceptions thrown during validation skip this step.
                if (loTransaction != null && loTransaction.Connection != null)
                {
                    loTransaction.Rollback();
                }
                if (Regex.IsMatch(e.StackTrace, @":line (\d+)$"))
                {
                    if (Regex.Match(e.StackTrace, @":line (\d+)$").Index > 0)
                    {
                        iErrorLine = Convert.ToInt32(Regex.Match(e.StackTrace, @":line (\d+)$").Groups[1].Value);
                    }
                }
                // Produces "Error : <message>", a newline, then "In : SaveIpoallocation at line
                // N".
                loldclasslibrary.gcErrormessage = "Error : " + e.Message + System.Environment.NewLine + "In : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " at line " + iErrorLine;
                // The log entry records the method name, the stack trace, the composed message and
                // the firm and user stored on the library object.
                loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, e.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, "");
                // The connection is closed on the error path, so callers must reopen it before
                // calling again.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }

        }
        #endregion
    }
}
