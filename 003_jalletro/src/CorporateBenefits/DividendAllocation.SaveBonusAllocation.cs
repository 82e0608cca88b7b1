/*
 * Reads a bonus or split allocation XML file and posts its unposted rows to the database in one
 * Oracle transaction. It first checks the open connection, the process bitness, the input file and
 * the settlement master. Then one pass over the rows writes each STOCK row as a comma-separated
 * line to a timestamped text file. The same pass gathers rows whose POSTFLAG is 0 into two sets of
 * parallel lists, STOCK rows and all other rows, and collects de-duplicated account, ISIN and
 * settlement keys from every row. These lists drive array-bound UPDATE statements, the commit, and
 * finally CopyFiletoServer on the text file. Outcome is reported through gcErrormessage, with "OK"
 * returned on success and null on every other path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;

namespace CorporateBenefits
{
    public partial class DividendAllocation
    {
        /// <summary>
        /// tlOnlyPoa skips the transaction-book settlement check, and lbBonusalloc picks bonus
        /// (code 13, tag BNA) or split (code 14, tag SCA). tcFilepath is the output folder,
        /// tcXmlFile the input, and tdEntrydate the date written into the file and into D_CUMDATE.
        /// tnClearSettlement filters only the STOCK-branch updates.
        /// </summary>
        public string SaveBonusallocation(Ldcommon.ldclasslibrary loldclasslibrary, string tcExchcode, string tcBooktypecode, int tnSettlement, string tcScripcode, DateTime tdTransactiondt, string tcTranBooktypecode, string tcFilepath, string tcXmlFile, double tnRatepershare, bool tlAllocateasperqty, Ldcommon.ldclasslibrary loAlderia, bool tlPOAStock, bool lbBonusalloc, bool tlOnlyPoa, string tcPOABooktypecode, string tcClearexchcode, string tcClearbooktypecode, int tnClearSettlement, DateTime tdEntrydate)
        {
            // Starts as null so the catch block can tell whether the output file was ever opened
            // before closing it.
            System.IO.StreamWriter loFs = null;
            DataTable loDttemp = new DataTable();
            // A single command object runs every UPDATE in this method. It is tied to the
            // transaction only after the transaction starts further down.
            OracleCommand loOraCmd = loldclasslibrary.gcConn.CreateCommand();
            OracleTransaction loOraTrans = null;
            string lcSqlstmt = string.Empty;
            string lcPOAExchCode = string.Empty;
            string lcPOABookType = string.Empty;
            int lnFirmNum = 0;
            double lnratepershr = 0;
            DataTable ldttemp;
            bool llStock;
            DataRow[] loDrc;
            string lcfilename;
            bool llfolderexists;
            string lcfilepathname;
            // STOCK rows with POSTFLAG 0: the same index across lnPostingno, lnChanRatesh,
            // lcQuantity, lccustaccno, lcisincode, lcPostref, lcHolderid and lclinenumber
            // describes one row, so these lists must grow together.
            List<long> lnPostingno;
            List<double> lnChanRatesh;
            List<string> lcQuantity;
            List<string> lccustaccno;
            List<string> lcPostref;
            List<int> lclinenumber;
            List<int> lcHolderid;
            // Same layout as the STOCK lists, but filled from rows of any other DATATYPE. They
            // feed the POA updates, which use the POA book and the exchange and book read from the
            // settlement master.
            List<long> lnPostingno1;
            List<double> lnChanRatesh1;
            List<string> lcQuantity1;
            List<string> lccustaccno1;
            List<string> lcPostref1;
            List<int> lclinenumber1;
            List<int> lcHolderid1;
            List<string> lcisincode;
            List<string> lcisincode1;
            // Unique settlement keys. lcSettKey holds the joined key used for the duplicate test,
            // and lcExchCode, lcBookType, lcSettIsin and lnSetlNumber hold its parts at the same
            // index.
            List<string> lcExchCode;
            List<string> lcBookType;
            List<string> lcSettIsin;
            List<string> lcSettKey;
            List<int> lnSetlNumber;
            List<string> lcHoldAccno;
            List<string> lcHoldBooktype;
            // lcAccno and lcPostingno2 are joined keys searched with IndexOf to drop duplicates.
            // The lcHold* and lcIsin* lists hold the split-out values that are bound to the
            // POSTING_CHAIN updates.
            List<string> lcAccno;
            List<string> lcIsinAccno;
            List<string> lcIsinBooktype;
            List<string> lcIsinCode;
            List<string> lcPostingno2;
            List<string> lcClauseExch;
            List<int> lnClauseSettno;
            List<string> lcClauseBooktype;
            List<string> lcClauseIsin;
            List<string> lcTempclause;
            int lnBonuscode;
            string lcsqlcmd;
            string lctranBooktype;
            string lcContrabooktype;

            try
            {
                // The connection must already be open. This early exit sets the message but leaves
                // the connection as it is.
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = "Server Connection??";
                    return null;
                }

                // A 32-bit process on a 64-bit system is refused before any file or database work
                // begins. Like the later checks, it closes the connection before returning null.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loldclasslibrary.gcErrormessage = "Unable to upload file. Your system is 64 bit operating system. Please update Base team to setup 64 bit folder";
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }
                }

                if (string.IsNullOrEmpty(tcXmlFile))
                {
                    loldclasslibrary.gcErrormessage = "Please select file path. Filepath is not passed.";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                // The path is trimmed only for the message. File.Exists gets the path exactly as
                // passed.
                if (!File.Exists(tcXmlFile))
                {
                    loldclasslibrary.gcErrormessage = "Invalid file :" + tcXmlFile.Trim() + ", please check this file exists.";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                ldttemp = new DataTable();
                // Unless only POA rows are handled, the settlement master for the transaction book
                // must load. Success is judged by gcErrormessage starting with "OK". A message
                // shorter than two characters makes Substring throw, and that exception is handled
                // by the catch block.
                if (!tlOnlyPoa)
                {
                    ldttemp = loAlderia.getSettlementmaster(1, 10, tcExchcode, tcTranBooktypecode, tnSettlement, tdTransactiondt, loldclasslibrary);
                    if (loldclasslibrary.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }

                    if (ldttemp.Rows.Count == 0)
                    {
                        loldclasslibrary.gcErrormessage = "Unable to load settlement master";
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }
                }

                // ReadXml infers the columns from the file. Later steps read DATATYPE, POSTFLAG,
                // RATEPERSHARE, QUANTITY, CUSTACCNO, ISINCODE, POSTINGNO, HOLDERID, LINENUMBER,
                // SCRIPCODE, CLIENTID and DPID, so a file without one of these fails in the loop
                // and the transaction is rolled back.
                loDttemp.ReadXml(tcXmlFile);
                llStock = false;
                // A STOCK row anywhere in the file, or any row of another type, forces the POA
                // settlement lookup, even when tlPOAStock is false.
                loDrc = loDttemp.Select("DATATYPE='STOCK'");
                if (loDrc.Length > 0)
                {
                    llStock = true;
                }

                // Traced through the condition, the POA lookup is skipped only when tlPOAStock is
                // false and the file has no rows. For example, 3 rows that are all STOCK still
                // enter, because llStock is true.
                if (tlPOAStock == true || llStock == true || loDrc.Length < loDttemp.Rows.Count)
                {
                    ldttemp = loAlderia.getSettlementmaster(1, 10, tcExchcode, tcPOABooktypecode, tnSettlement, tdTransactiondt, loldclasslibrary);
                    if (loldclasslibrary.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }

                    if (ldttemp.Rows.Count == 0)
                    {
                        loldclasslibrary.gcErrormessage = "Unable to load settlement master";
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }

                    // Only the first settlement-master row is used. Its POA exchange and book
                    // become the clear exchange and clear book filters, and NUSERID becomes the
                    // clear settlement number in the POA-branch updates. If this block is skipped,
                    // they stay empty and 0.
                    lcPOAExchCode = Convert.ToString(ldttemp.Rows[0]["CPOAEXCH"]);
                    lcPOABookType = Convert.ToString(ldttemp.Rows[0]["CPOABOOK"]);
                    lnFirmNum = Convert.ToInt32(ldttemp.Rows[0]["NUSERID"]);
                }

                lcfilename = string.Empty;
                // The folder is created from tcFilepath before the empty-path check below. When
                // tcFilepath is blank, the result still depends on what Createdirectory returns
                // for it.
                llfolderexists = loldclasslibrary.Createdirectory(tcFilepath);
                if (!llfolderexists)
                {
                    loldclasslibrary.gcErrormessage = "Unable to open bonus allocation file";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                // The file name is appended straight to the folder, so a non-blank tcFilepath must
                // end with its own directory separator. Path.GetTempPath already ends with one.
                if (tcFilepath.Trim() == "")
                {
                    lcfilename = Path.GetTempPath();
                }
                else
                {
                    lcfilename = tcFilepath.Trim();
                }

                // The time part uses "hh", a 12-hour clock. Two runs by the same user for the same
                // exchange and book, 12 hours apart to the second, would produce the same name.
                lcfilepathname = lcfilename + "Bonus_" + tcExchcode.Trim() + "_" + tcBooktypecode.Trim() + "_" + loldclasslibrary.gcUserid.Trim() + "_" + DateTime.Now.ToString("dd-MM-yyyy-hh-mm-ss") + ".txt";
                // StreamWriter creates the file or overwrites an existing one with the same name.
                loFs = new StreamWriter(lcfilepathname);

                lnPostingno = new List<long>();
                lnChanRatesh = new List<double>();
                lcQuantity = new List<string>();
                lccustaccno = new List<string>();
                lcPostref = new List<string>();
                lclinenumber = new List<int>();
                lcHolderid = new List<int>();

                lnPostingno1 = new List<long>();
                lnChanRatesh1 = new List<double>();
                lcQuantity1 = new List<string>();
                lccustaccno1 = new List<string>();
                lcPostref1 = new List<string>();
                lclinenumber1 = new List<int>();
                lcHolderid1 = new List<int>();

                lcisincode = new List<string>();
                lcisincode1 = new List<string>();
                lcExchCode = new List<string>();
                lcBookType = new List<string>();
                lcSettIsin = new List<string>();
                lcSettKey = new List<string>();
                lnSetlNumber = new List<int>();
                lcHoldAccno = new List<string>();
                lcHoldBooktype = new List<string>();
                lcAccno = new List<string>();
                lcIsinAccno = new List<string>();
                lcIsinBooktype = new List<string>();
                lcIsinCode = new List<string>();
                lcPostingno2 = new List<string>();
                lcClauseExch = new List<string>();
                lnClauseSettno = new List<int>();
                lcClauseBooktype = new List<string>();
                lcClauseIsin = new List<string>();
                lcTempclause = new List<string>();

                // Both values are written into every STOCK line of the output file. The numeric
                // code is the last value but two on each line.
                lnBonuscode = lbBonusalloc ? 13 : 14;
                lcsqlcmd = lbBonusalloc ? "BNA" : "SCA";

                // The transaction starts only after all validation and the file opening succeed.
                // Every UPDATE below runs inside it until the single Commit.
                loOraTrans = loldclasslibrary.gcConn.BeginTransaction();
                loOraCmd.Transaction = loOraTrans;
                DataTable ldttemp1 = new DataTable();
                string lcsql = string.Empty;

                // One pass does three jobs: it writes STOCK lines, it collects unposted rows into
                // the array-bind lists, and it gathers unique keys from every row, posted or not.
                for (int lnRow = 0; lnRow <= loDttemp.Rows.Count - 1; lnRow++)
                {
                    if (Convert.ToString(loDttemp.Rows[lnRow]["DATATYPE"]).ToUpperInvariant().Equals("STOCK"))
                    {
                        // Only rows whose POSTFLAG is 0 are queued for the updates. Rows already
                        // posted are still written to the file and still add keys to the
                        // delay-reason lists.
                        short lnPosted = Convert.ToInt16(loDttemp.Rows[lnRow]["POSTFLAG"]);
                        if (lnPosted.Equals(0))
                        {
                            ldttemp1 = new DataTable();
                            // Each unposted row costs one database round trip to take its own
                            // sequence value. That value becomes the N_POSTINGNO_SA the updates
                            // match on.
                            lcsql = "SELECT NUSERID.NEXTVAL FROM dual";
                            loldclasslibrary.moDataadapter = new OracleDataAdapter(lcsql, loldclasslibrary.gcConn);
                            loldclasslibrary.moDataadapter.Fill(ldttemp1);
                            lnPostingno.Add(Convert.ToInt64(ldttemp1.Rows[0]["NEXTVAL"]));
                            lnChanRatesh.Add(Convert.ToDouble(loDttemp.Rows[lnRow]["RATEPERSHARE"]));
                            lcQuantity.Add(Convert.ToString(loDttemp.Rows[lnRow]["QUANTITY"]));
                            lccustaccno.Add(Convert.ToString(loDttemp.Rows[lnRow]["CUSTACCNO"]));
                            lcisincode.Add(Convert.ToString(loDttemp.Rows[lnRow]["ISINCODE"]));
                            lcPostref.Add(Convert.ToString(loDttemp.Rows[lnRow]["POSTINGNO"]));
                            lcHolderid.Add(Convert.ToInt32(loDttemp.Rows[lnRow]["HOLDERID"]));
                            // This is the 1-based position in the file, not the file's LINENUMBER
                            // column. It is later bound as both ends of a BETWEEN, so it matches
                            // exactly one PC.N_LINENO.
                            lclinenumber.Add(lnRow + 1);
                        }

                        // LINENUMBER is written twice, the second time plus 2: a LINENUMBER of 5
                        // gives "5,7". CLIENTID and DPID become the text NULL when CUSTACCNO is
                        // blank. Two later columns are NULL when DPID starts with "IN" and 'Y'
                        // otherwise. A DPID shorter than two characters makes Substring throw.
                        loFs.WriteLine(tcExchcode + "," +
                            tcTranBooktypecode + "," + tnSettlement + "," +
                            Convert.ToString(Convert.ToInt32(loDttemp.Rows[lnRow]["LINENUMBER"])) + "," +
                            Convert.ToString(Convert.ToInt32(loDttemp.Rows[lnRow]["LINENUMBER"]) + 2) + "," +
                            tdEntrydate.ToString("dd-MMM-yyyy") + "," + Convert.ToString(loDttemp.Rows[lnRow]["ISINCODE"]) + "," +
                            Convert.ToString(loDttemp.Rows[lnRow]["CUSTACCNO"]) + "," +
                            Convert.ToString(loDttemp.Rows[lnRow]["SCRIPCODE"]) + "," +
                            Convert.ToString(Convert.ToDouble(loDttemp.Rows[lnRow]["RATEPERSHARE"])) + "," +
                            (Convert.ToString(loDttemp.Rows[lnRow]["CUSTACCNO"]).Trim() == "" ? "NULL" : Convert.ToString(loDttemp.Rows[lnRow]["CLIENTID"])) + "," +
                            (Convert.ToString(loDttemp.Rows[lnRow]["CUSTACCNO"]).Trim() == "" ? "NULL" : Convert.ToString(loDttemp.Rows[lnRow]["DPID"])) + "," +
                            lcsqlcmd + "," + tdEntrydate.ToString("dd-MMM-yyyy") + "," +
                            (Convert.ToString(loDttemp.Rows[lnRow]["DPID"]).Substring(0, 2) == "IN" ? "NULL" : "'Y'") + "," +
                            (Convert.ToString(loDttemp.Rows[lnRow]["DPID"]).Substring(0, 2) == "IN" ? "NULL" : "'Y'") + "," +
                            Convert.ToString(loDttemp.Rows[lnRow]["CUSTACCNO"]) + "," +
                            Convert.ToString(lnBonuscode) + "," + Convert.ToString(loDttemp.Rows[lnRow]["HOLDERID"]) + "," +
                            Convert.ToString(loDttemp.Rows[lnRow]["QUANTITY"]));
                    }
                    else
                    {
                        // Non-STOCK rows are only queued for the POA updates. Nothing is written
                        // to the output file for them.
                        short lnPosted = Convert.ToInt16(loDttemp.Rows[lnRow]["POSTFLAG"]);
                        if (lnPosted.Equals(0))
                        {
                            ldttemp1 = new DataTable();
                            lcsql = "SELECT NUSERID.NEXTVAL FROM dual";
                            loldclasslibrary.moDataadapter = new OracleDataAdapter(lcsql, loldclasslibrary.gcConn);
                            loldclasslibrary.moDataadapter.Fill(ldttemp1);

                            lnPostingno1.Add(Convert.ToInt64(ldttemp1.Rows[0]["NEXTVAL"]));
                            lnChanRatesh1.Add(Convert.ToDouble(loDttemp.Rows[lnRow]["RATEPERSHARE"]));
                            lcQuantity1.Add(Convert.ToString(loDttemp.Rows[lnRow]["QUANTITY"]));
                            lccustaccno1.Add(Convert.ToString(loDttemp.Rows[lnRow]["CUSTACCNO"]));
                            lcisincode1.Add(Convert.ToString(loDttemp.Rows[lnRow]["ISINCODE"]));
                            lcPostref1.Add(Convert.ToString(loDttemp.Rows[lnRow]["POSTINGNO"]));
                            lcHolderid1.Add(Convert.ToInt32(loDttemp.Rows[lnRow]["HOLDERID"]));
                            lclinenumber1.Add(lnRow + 1);
                        }
                    }

                    // Book types PU, SR and NM map to "21", and any other maps to "99". For
                    // example, tcTranBooktypecode "DL" gives "99". The value depends only on the
                    // parameter, so it is the same on every row.
                    if (!(tcTranBooktypecode == "PU" || tcTranBooktypecode == "SR" || tcTranBooktypecode == "NM"))
                    {
                        lcContrabooktype = "99";
                    }
                    else
                    {
                        lcContrabooktype = "21";
                    }

                    lctranBooktype = lcContrabooktype;

                    // The exchange, book and settlement are the same for every row, so this list
                    // ends with one entry per distinct ISIN, in first-seen order. Each IndexOf
                    // scans the whole list, so the cost grows with rows times distinct keys.
                    if (lcSettKey.IndexOf(tcExchcode + "-" + tcTranBooktypecode + "-" + Convert.ToString(loDttemp.Rows[lnRow]["ISINCODE"]) + "-" + tnSettlement) < 0)
                    {
                        lcSettKey.Add(tcExchcode + "-" + tcTranBooktypecode + "-" + Convert.ToString(loDttemp.Rows[lnRow]["ISINCODE"]) + "-" + tnSettlement);
                        lcExchCode.Add(tcExchcode);
                        lcBookType.Add(tcTranBooktypecode);
                        lcSettIsin.Add(Convert.ToString(loDttemp.Rows[lnRow]["ISINCODE"]));
                        lnSetlNumber.Add(tnSettlement);
                    }

                    // Each distinct customer account is recorded once with the contra book. For
                    // example, two rows for account "A1" and contra book "99" add a single
                    // "A1-99".
                    if (lcAccno.IndexOf(Convert.ToString(loDttemp.Rows[lnRow]["CUSTACCNO"]) + "-" + lctranBooktype) < 0)
                    {
                        lcAccno.Add(Convert.ToString(loDttemp.Rows[lnRow]["CUSTACCNO"]) + "-" + lctranBooktype);
                        lcHoldAccno.Add(Convert.ToString(loDttemp.Rows[lnRow]["CUSTACCNO"]));
                        lcHoldBooktype.Add(lctranBooktype);
                    }

                    // The fixed account 603 is added once per contra book. Each of its updates
                    // then covers 603 alongside the customer accounts.
                    if (lcAccno.IndexOf("603-" + lctranBooktype) < 0)
                    {
                        lcAccno.Add("603-" + lctranBooktype);
                        lcHoldAccno.Add("603");
                        lcHoldBooktype.Add(lctranBooktype);
                    }

                    // Keys are account, ISIN and contra book, so one account holding two ISINs
                    // yields two entries for the ISIN-level POSTING_CHAIN update.
                    if (lcPostingno2.IndexOf(Convert.ToString(loDttemp.Rows[lnRow]["CUSTACCNO"]) + "-" + Convert.ToString(loDttemp.Rows[lnRow]["ISINCODE"]) + "-" + lctranBooktype) < 0)
                    {
                        lcPostingno2.Add(Convert.ToString(loDttemp.Rows[lnRow]["CUSTACCNO"]) + "-" + Convert.ToString(loDttemp.Rows[lnRow]["ISINCODE"]) + "-" + lctranBooktype);
                        lcIsinAccno.Add(Convert.ToString(loDttemp.Rows[lnRow]["CUSTACCNO"]));
                        lcIsinBooktype.Add(lctranBooktype);
                        lcIsinCode.Add(Convert.ToString(loDttemp.Rows[lnRow]["ISINCODE"]));
                    }

                    // Account 603 gets one entry per distinct ISIN, so the ISIN-level update
                    // always covers it for every ISIN in the file.
                    if (lcPostingno2.IndexOf("603-" + Convert.ToString(loDttemp.Rows[lnRow]["ISINCODE"]) + "-" + lctranBooktype) < 0)
                    {
                        lcPostingno2.Add("603-" + Convert.ToString(loDttemp.Rows[lnRow]["ISINCODE"]) + "-" + lctranBooktype);
                        lcIsinAccno.Add("603");
                        lcIsinBooktype.Add(lctranBooktype);
                        lcIsinCode.Add(Convert.ToString(loDttemp.Rows[lnRow]["ISINCODE"]));
                    }

                    // The key uses the same four values as lcSettKey in another order. These lists
                    // therefore hold the same ISINs in the same order, and they drive the
                    // NSDL_FLOW_ORG update.
                    if (lcTempclause.IndexOf(tcExchcode + "-" + tnSettlement + "-" + tcTranBooktypecode + "-" + Convert.ToString(loDttemp.Rows[lnRow]["ISINCODE"])) < 0)
                    {
                        lcTempclause.Add(tcExchcode + "-" + tnSettlement + "-" + tcTranBooktypecode + "-" + Convert.ToString(loDttemp.Rows[lnRow]["ISINCODE"]));
                        lcClauseExch.Add(tcExchcode);
                        lnClauseSettno.Add(tnSettlement);
                        lcClauseBooktype.Add(tcTranBooktypecode);
                        lcClauseIsin.Add(Convert.ToString(loDttemp.Rows[lnRow]["ISINCODE"]));
                    }
                }

                // The file is complete and closed before any UPDATE runs. The catch block closes
                // it again if a later step fails.
                if (loFs != null)
                {
                    loFs.Close();
                }

                // For a bonus, the rate is tnRatepershare only when allocating by quantity and 0
                // otherwise. For a split, it is always tnRatepershare. The value is concatenated
                // into the SQL text, not bound.
                if (lbBonusalloc)
                {
                    lnratepershr = tlAllocateasperqty ? tnRatepershare : 0;
                }
                else
                {
                    lnratepershr = tnRatepershare;
                }

                // These parameter objects are reused by several statements, with their Value
                // replaced each time. Because BindByName is turned on below for this one command,
                // each name must match its :placeholder, and the order in which they are added
                // does not matter.
                OracleParameter lncontransatevalue = new OracleParameter("ldcon_transate", OracleDbType.Long, 17, ParameterDirection.Input);
                OracleParameter lncurracc = new OracleParameter("ldcon_curracc", OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter lnPosting = new OracleParameter("ldinscont_postin", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter lTranType = new OracleParameter("ldcor_trantype", OracleDbType.NChar, 2, ParameterDirection.Input);
                OracleParameter lchplace = new OracleParameter("ldcon_chplace", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter lnpoint = new OracleParameter("ldcon_conporsa", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter lnpostingmy = new OracleParameter("ldconportsa_postin", OracleDbType.Char);
                OracleParameter lnpossa = new OracleParameter("ldcon_possa", OracleDbType.Char, 4, ParameterDirection.Input);
                OracleParameter lnclosebal = new OracleParameter("ldcon_closebal", OracleDbType.Int32, 1, ParameterDirection.Input);
                OracleParameter lcseq = new OracleParameter("ldcon_seq", OracleDbType.Char, 2, ParameterDirection.Input);

                // STOCK branch. Each statement below runs once per queued STOCK row through array
                // binding, with settlement, entry date, rate and clear settlement written into the
                // text as literals.
                if (lnPostingno.Count > 0)
                {
                    lcSqlstmt = "UPDATE sett_bonusposting SET ";
                    lcSqlstmt += "N_RATEPERSHARE = :ldcon_transate, ";
                    lcSqlstmt += "X_ISINCODE = :ldcon_chplace, ";
                    lcSqlstmt += "N_SLIPNO = :ldinscont_postin, ";
                    lcSqlstmt += "N_HOLDERID = :ldcor_trantype, ";
                    lcSqlstmt += "N_STATUS = '0', ";
                    lcSqlstmt += "N_FLAG = 1, ";
                    lcSqlstmt += "X_CUSTODIANCODE = :ldcust_code, X_EXCHCODE = :ldexch_code, N_SETTNO = " + tnSettlement + ", ";
                    lcSqlstmt += "X_BOOKTYPE = :ldbook_type, D_CUMDATE = '" + tdEntrydate.ToString("dd-MMM-yyyy") + "', ";
                    lcSqlstmt += "N_DIVIDEND_RATE = " + lnratepershr + ", N_INSCONTRARATE = " + lnratepershr + " ";
                    lcSqlstmt += "WHERE N_POSTINGNO_SA = :ldcon_curracc ";
                    lcSqlstmt += "AND X_CLEAR_EXCHCODE = :ldclear_exch ";
                    lcSqlstmt += "AND X_CLEAR_BOOKTYPE = :ldclear_book AND N_CLEAR_SETTNO = " + tnClearSettlement;

                    loOraCmd.CommandType = CommandType.Text;
                    loOraCmd.CommandText = lcSqlstmt;
                    loOraCmd.BindByName = true;
                    // ArrayBindCount must be set before AddArrayParameter is called, because that
                    // helper sizes its repeated arrays from it. Every bound array must have
                    // exactly this many elements.
                    loOraCmd.ArrayBindCount = lnPostingno.Count();
                    loOraCmd.Parameters.Clear();
                    loOraCmd.Parameters.Add(lncontransatevalue).Value = lnChanRatesh.ToArray();
                    loOraCmd.Parameters.Add(lncurracc).Value = lnPostingno.ToArray();
                    loOraCmd.Parameters.Add(lchplace).Value = lcisincode.ToArray();
                    loOraCmd.Parameters.Add(lnPosting).Value = lcPostref.ToArray();
                    // Holder ids are bound to a parameter declared as NChar of size 2, and posting
                    // references to Char with no declared size. The declared size limits the
                    // values that can be passed.
                    loOraCmd.Parameters.Add(lTranType).Value = lcHolderid.ToArray();
                    // Values that are the same for every row are expanded into arrays of
                    // ArrayBindCount copies. Array binding needs every parameter to be an array of
                    // that length.
                    AddArrayParameter(loOraCmd, "ldcust_code", Convert.ToString(loldclasslibrary.gcFirmnumber));
                    AddArrayParameter(loOraCmd, "ldexch_code", tcExchcode);
                    AddArrayParameter(loOraCmd, "ldbook_type", tcTranBooktypecode);
                    AddArrayParameter(loOraCmd, "ldclear_exch", tcClearexchcode);
                    AddArrayParameter(loOraCmd, "ldclear_book", tcClearbooktypecode);

                    int lnRowcnt = loOraCmd.ExecuteNonQuery();

                    // The collection is cleared so that each statement binds only its own
                    // placeholders. In this statement, ldinscont_postin carries the quantity,
                    // where the previous one bound it to the posting reference.
                    loOraCmd.Parameters.Clear();
                    lcSqlstmt = "UPDATE NSDL_FLOW_POA SET ";
                    lcSqlstmt += "N_RATEPERSHARE = :ldcon_transate, ";
                    lcSqlstmt += "X_ISINCODE = :ldcon_chplace, ";
                    lcSqlstmt += "X_ACCNO = :ldcon_conporsa, N_QUANTITY = :ldinscont_postin, ";
                    lcSqlstmt += "N_HOLDERID = :ldcor_trantype, ";
                    lcSqlstmt += "N_STATUS = '0', ";
                    lcSqlstmt += "N_FLAG = 0, ";
                    lcSqlstmt += "X_CUSTODIANCODE = :ldcust_code, X_EXCHCODE = :ldexch_code, N_SETTNO = " + tnSettlement + ", ";
                    lcSqlstmt += "X_BOOKTYPE = :ldbook_type, D_CUMDATE = '" + tdEntrydate.ToString("dd-MMM-yyyy") + "', ";
                    lcSqlstmt += "N_DIVIDEND_RATE = " + lnratepershr + ", N_INSCONTRARATE = " + lnratepershr + " ";
                    lcSqlstmt += "WHERE N_POSTINGNO_SA = :ldcon_curracc ";
                    lcSqlstmt += "AND X_CLEAR_EXCHCODE = :ldclear_exch ";
                    lcSqlstmt += "AND X_CLEAR_BOOKTYPE = :ldclear_book AND N_CLEAR_SETTNO = " + tnClearSettlement;

                    loOraCmd.CommandType = CommandType.Text;
                    loOraCmd.CommandText = lcSqlstmt;
                    loOraCmd.ArrayBindCount = lnPostingno.Count();
                    loOraCmd.Parameters.Add(lnpoint).Value = lccustaccno.ToArray();
                    loOraCmd.Parameters.Add(lncontransatevalue).Value = lnChanRatesh.ToArray();
                    loOraCmd.Parameters.Add(lncurracc).Value = lnPostingno.ToArray();
                    loOraCmd.Parameters.Add(lchplace).Value = lcisincode.ToArray();
                    loOraCmd.Parameters.Add(lnPosting).Value = lcQuantity.ToArray();
                    loOraCmd.Parameters.Add(lTranType).Value = lcHolderid.ToArray();
                    AddArrayParameter(loOraCmd, "ldcust_code", Convert.ToString(loldclasslibrary.gcFirmnumber));
                    AddArrayParameter(loOraCmd, "ldexch_code", tcExchcode);
                    AddArrayParameter(loOraCmd, "ldbook_type", tcTranBooktypecode);
                    AddArrayParameter(loOraCmd, "ldclear_exch", tcClearexchcode);
                    AddArrayParameter(loOraCmd, "ldclear_book", tcClearbooktypecode);
                    loOraCmd.ExecuteNonQuery();

                    loOraCmd.Parameters.Clear();
                    // This marks the matching NSDL_FLOW_ORG rows with the delay reasons. Rows are
                    // matched through POSTING_CHAIN entries whose contra origin number is the
                    // row's sequence value and whose line number is the row's file position,
                    // limited to rows still at status 0.
                    lcSqlstmt = "UPDATE nsdl_flow_org SET ";
                    lcSqlstmt += "X_DELAY_REASON='IA-BSANOLDEXST',";
                    lcSqlstmt += "C_DELAY_REASON='D'";
                    lcSqlstmt += " WHERE N_TRAN_ID IN (SELECT PC.N_POST_CHAIN_NO FROM POSTING_CHAIN PC WHERE PC.N_CONTRA_ORG_PC_NO = :ldcon_curracc";
                    lcSqlstmt += " AND PC.X_CUSTODIANCODE = :ldcust_code AND PC.X_EXCHCODE = :ldexch_code AND PC.X_BOOKTYPE = :ldbook_type";
                    lcSqlstmt += " AND PC.N_SETTNO = " + tnSettlement + " AND PC.N_ORG_SETTNO = " + tnSettlement + " AND PC.N_LINENO BETWEEN :RUP AND :RU";
                    lcSqlstmt += " AND PC.X_TYPE = 'MY') AND N_SETTNO = " + tnSettlement + " AND N_STATUS = 0";
                    lcSqlstmt += " AND X_CLEAR_EXCHCODE = :ldclear_exch";
                    lcSqlstmt += " AND X_CLEAR_BOOKTYPE = :ldclear_book AND N_CLEAR_SETTNO = " + tnClearSettlement;

                    loOraCmd.CommandType = CommandType.Text;
                    loOraCmd.CommandText = lcSqlstmt;
                    loOraCmd.ArrayBindCount = lnPostingno.Count();

                    // RUP and RU both receive the same line-number array, so BETWEEN :RUP AND :RU
                    // is an equality test on one line.
                    OracleParameter objPrm5 = new OracleParameter("RUP", OracleDbType.Char, ParameterDirection.Input);
                    OracleParameter objPrm4 = new OracleParameter("RU", OracleDbType.Char, ParameterDirection.Input);

                    loOraCmd.Parameters.Add(lncurracc).Value = lnPostingno.ToArray();
                    AddArrayParameter(loOraCmd, "ldcust_code", Convert.ToString(loldclasslibrary.gcFirmnumber));
                    AddArrayParameter(loOraCmd, "ldexch_code", tcExchcode);
                    AddArrayParameter(loOraCmd, "ldbook_type", tcTranBooktypecode);
                    loOraCmd.Parameters.Add(objPrm5).Value = lclinenumber.ToArray();
                    loOraCmd.Parameters.Add(objPrm4).Value = lclinenumber.ToArray();
                    AddArrayParameter(loOraCmd, "ldclear_exch", tcClearexchcode);
                    AddArrayParameter(loOraCmd, "ldclear_book", tcClearbooktypecode);

                    int lnUpdcnt1 = loOraCmd.ExecuteNonQuery();
                }

                // POA branch. It matches on the POA book and on the exchange and book from the
                // settlement master, and N_CLEAR_SETTNO is compared with lnFirmNum, not with
                // tnClearSettlement.
                if (lnPostingno1.Count > 0)
                {
                    lcSqlstmt = "UPDATE sett_bonusposting SET ";
                    lcSqlstmt += "N_RATEPERSHARE = :ldcon_transate, ";
                    lcSqlstmt += "X_ISINCODE = :ldcon_chplace, ";
                    lcSqlstmt += "N_SLIPNO = :ldinscont_postin, ";
                    lcSqlstmt += "N_HOLDERID = :ldcor_trantype, ";
                    lcSqlstmt += "N_STATUS = '0', ";
                    lcSqlstmt += "N_FLAG = 1, X_CUSTODIANCODE = :ldcust_code, X_EXCHCODE = :ldexch_code, N_SETTNO = " + tnSettlement + " ";
                    lcSqlstmt += ", X_BOOKTYPE = :ldbook_type, D_CUMDATE = '" + tdEntrydate.ToString("dd-MMM-yyyy") + "', N_DIVIDEND_RATE = " + lnratepershr + ", N_INSCONTRARATE = " + lnratepershr + " ";
                    lcSqlstmt += "WHERE N_POSTINGNO_SA = :ldcon_curracc AND X_CLEAR_EXCHCODE = :ldclear_exch ";
                    lcSqlstmt += "AND X_CLEAR_BOOKTYPE = :ldclear_book AND N_CLEAR_SETTNO = " + lnFirmNum;

                    loOraCmd.CommandType = CommandType.Text;
                    loOraCmd.CommandText = lcSqlstmt;
                    loOraCmd.BindByName = true;
                    loOraCmd.ArrayBindCount = lnPostingno1.Count();
                    loOraCmd.Parameters.Clear();
                    loOraCmd.Parameters.Add(lncontransatevalue).Value = lnChanRatesh1.ToArray();
                    loOraCmd.Parameters.Add(lncurracc).Value = lnPostingno1.ToArray();
                    loOraCmd.Parameters.Add(lchplace).Value = lcisincode1.ToArray();
                    loOraCmd.Parameters.Add(lnPosting).Value = lcPostref1.ToArray();
                    loOraCmd.Parameters.Add(lTranType).Value = lcHolderid1.ToArray();
                    AddArrayParameter(loOraCmd, "ldcust_code", Convert.ToString(loldclasslibrary.gcFirmnumber));
                    AddArrayParameter(loOraCmd, "ldexch_code", tcExchcode);
                    AddArrayParameter(loOraCmd, "ldbook_type", tcPOABooktypecode);
                    AddArrayParameter(loOraCmd, "ldclear_exch", lcPOAExchCode);
                    AddArrayParameter(loOraCmd, "ldclear_book", lcPOABookType);
                    loOraCmd.ExecuteNonQuery();

                    loOraCmd.Parameters.Clear();
                    lcSqlstmt = "UPDATE NSDL_FLOW_POA SET ";
                    lcSqlstmt += "N_RATEPERSHARE = :ldcon_transate, X_ISINCODE = :ldcon_chplace, ";
                    lcSqlstmt += "X_ACCNO = :ldcon_conporsa, N_QUANTITY = :ldinscont_postin, ";
                    lcSqlstmt += "N_HOLDERID = :ldcor_trantype, N_STATUS = '0', ";
                    lcSqlstmt += "N_FLAG = 0, X_CUSTODIANCODE = :ldcust_code, X_EXCHCODE = :ldexch_code, N_SETTNO = " + tnSettlement + " ";
                    // Unlike the STOCK branch, this update writes the rate to N_CONTRA_RATE and
                    // also requires N_STATUS = '0'.
                    lcSqlstmt += ", X_BOOKTYPE = :ldbook_type, D_CUMDATE = '" + tdEntrydate.ToString("dd-MMM-yyyy") + "', N_CONTRA_RATE = " + lnratepershr + ", N_INSCONTRARATE = " + lnratepershr + " ";
                    lcSqlstmt += "WHERE N_POSTINGNO_SA = :ldcon_curracc AND X_CLEAR_EXCHCODE = :ldclear_exch ";
                    lcSqlstmt += "AND X_CLEAR_BOOKTYPE = :ldclear_book AND N_CLEAR_SETTNO = " + lnFirmNum + " AND N_STATUS = '0'";

                    loOraCmd.CommandType = CommandType.Text;
                    loOraCmd.CommandText = lcSqlstmt;
                    loOraCmd.ArrayBindCount = lnPostingno1.Count();
                    loOraCmd.Parameters.Add(lnpoint).Value = lccustaccno1.ToArray();
                    loOraCmd.Parameters.Add(lncontransatevalue).Value = lnChanRatesh1.ToArray();
                    loOraCmd.Parameters.Add(lncurracc).Value = lnPostingno1.ToArray();
                    loOraCmd.Parameters.Add(lchplace).Value = lcisincode1.ToArray();
                    loOraCmd.Parameters.Add(lnPosting).Value = lcQuantity1.ToArray();
                    loOraCmd.Parameters.Add(lTranType).Value = lcHolderid1.ToArray();
                    AddArrayParameter(loOraCmd, "ldcust_code", Convert.ToString(loldclasslibrary.gcFirmnumber));
                    AddArrayParameter(loOraCmd, "ldexch_code", tcExchcode);
                    AddArrayParameter(loOraCmd, "ldbook_type", tcPOABooktypecode);
                    AddArrayParameter(loOraCmd, "ldclear_exch", lcPOAExchCode);
                    AddArrayParameter(loOraCmd, "ldclear_book", lcPOABookType);
                    loOraCmd.ExecuteNonQuery();

                    loOraCmd.Parameters.Clear();
                    // The POA origin table is filtered on X_POA_EXCHCODE, where the STOCK branch
                    // filters nsdl_flow_org on X_CLEAR_EXCHCODE.
                    lcSqlstmt = "UPDATE nsdl_flow_poa_org SET ";
                    lcSqlstmt += "X_DELAY_REASON='IA-BSANOLDEXST',";
                    lcSqlstmt += "C_DELAY_REASON='D'";
                    lcSqlstmt += " WHERE N_TRAN_ID IN (SELECT PC.N_POST_CHAIN_NO FROM POSTING_CHAIN PC WHERE PC.N_CONTRA_ORG_PC_NO = :ldcon_curracc";
                    lcSqlstmt += " AND PC.X_CUSTODIANCODE = :ldcust_code AND PC.X_EXCHCODE = :ldexch_code AND PC.X_BOOKTYPE = :ldbook_type";
                    lcSqlstmt += " AND PC.N_SETTNO = " + tnSettlement + " AND PC.N_ORG_SETTNO = " + tnSettlement + " AND PC.N_LINENO BETWEEN :RUP AND :RU";
                    lcSqlstmt += " AND PC.X_TYPE = 'MY') AND N_SETTNO = " + tnSettlement + " AND N_STATUS = 0";
                    lcSqlstmt += " AND X_POA_EXCHCODE = :ldclear_exch";
                    lcSqlstmt += " AND X_CLEAR_BOOKTYPE = :ldclear_book AND N_CLEAR_SETTNO = " + lnFirmNum;

                    loOraCmd.CommandType = CommandType.Text;
                    loOraCmd.CommandText = lcSqlstmt;
                    loOraCmd.ArrayBindCount = lnPostingno1.Count();

                    OracleParameter objPrm5 = new OracleParameter("RUP", OracleDbType.Char, ParameterDirection.Input);
                    OracleParameter objPrm4 = new OracleParameter("RU", OracleDbType.Char, ParameterDirection.Input);

                    loOraCmd.Parameters.Add(lncurracc).Value = lnPostingno1.ToArray();
                    AddArrayParameter(loOraCmd, "ldcust_code", Convert.ToString(loldclasslibrary.gcFirmnumber));
                    AddArrayParameter(loOraCmd, "ldexch_code", tcExchcode);
                    AddArrayParameter(loOraCmd, "ldbook_type", tcPOABooktypecode);
                    loOraCmd.Parameters.Add(objPrm5).Value = lclinenumber1.ToArray();
                    loOraCmd.Parameters.Add(objPrm4).Value = lclinenumber1.ToArray();
                    AddArrayParameter(loOraCmd, "ldclear_exch", lcPOAExchCode);
                    AddArrayParameter(loOraCmd, "ldclear_book", lcPOABookType);
                    int lnUpdcnt2 = loOraCmd.ExecuteNonQuery();
                }

                // Account-level delay reasons on POSTING_CHAIN. X_CLAUSE is matched against the
                // contra book from the loop, so each entry touches one account and book pair.
                if (lcHoldAccno.Count > 0)
                {
                    lcSqlstmt = "UPDATE POSTING_CHAIN SET X_DELAY_REASON='IA-BSANOLDEXST',C_DELAY_REASON='D'";
                    lcSqlstmt = lcSqlstmt + " WHERE X_CUSTODIANCODE = :ldcust_code";
                    lcSqlstmt += " AND X_ACCNO = :ldcon_conporsa";
                    lcSqlstmt += " AND C_DEALTYPE = 'SA'";
                    lcSqlstmt += " AND C_RECTYPE = 'E'";
                    lcSqlstmt += " AND X_CLAUSE = :ldconportsa_postin";
                    lcSqlstmt += " AND X_TYPE = 'MY'";
                    lcSqlstmt += " AND N_STATUS = 0";

                    loOraCmd.CommandText = lcSqlstmt;
                    // The count is set before Parameters.Clear and before AddArrayParameter, so
                    // the repeated custodian array gets the same length as the account arrays.
                    loOraCmd.ArrayBindCount = lcHoldAccno.Count();
                    loOraCmd.Parameters.Clear();
                    // Values are assigned before the objects are added. The reused lnpoint and
                    // lnpostingmy now carry account and contra-book arrays, not the data they held
                    // earlier.
                    lnpoint.Value = lcHoldAccno.ToArray();
                    lnpostingmy.Value = lcHoldBooktype.ToArray();
                    AddArrayParameter(loOraCmd, "ldcust_code", Convert.ToString(loldclasslibrary.gcFirmnumber));
                    loOraCmd.Parameters.Add(lnpoint);
                    loOraCmd.Parameters.Add(lnpostingmy);
                    loOraCmd.ExecuteNonQuery();
                }

                // ISIN-level pass. It sets only C_DELAY_REASON and has no N_STATUS filter, so it
                // also reaches POSTING_CHAIN rows that are not at status 0.
                if (lcIsinAccno.Count > 0)
                {
                    lcSqlstmt = "UPDATE POSTING_CHAIN SET C_DELAY_REASON='D'";
                    lcSqlstmt = lcSqlstmt + " WHERE X_CUSTODIANCODE = :ldcust_code ";
                    lcSqlstmt += "AND X_ACCNO = :ldcon_conporsa";
                    lcSqlstmt += " AND C_DEALTYPE = 'SA'";
                    lcSqlstmt += " AND C_RECTYPE = 'E'";
                    lcSqlstmt += " AND X_ISIN_CODE = :ldcon_chplace";
                    lcSqlstmt += " AND X_TYPE = 'MY'";
                    lcSqlstmt += " AND X_CLAUSE = :ldconportsa_postin";

                    loOraCmd.CommandText = lcSqlstmt;
                    loOraCmd.ArrayBindCount = lcIsinAccno.Count();
                    loOraCmd.Parameters.Clear();
                    lnpoint.Value = lcIsinAccno.ToArray();
                    lchplace.Value = lcIsinCode.ToArray();
                    lnpostingmy.Value = lcIsinBooktype.ToArray();
                    AddArrayParameter(loOraCmd, "ldcust_code", Convert.ToString(loldclasslibrary.gcFirmnumber));
                    loOraCmd.Parameters.Add(lnpoint);
                    loOraCmd.Parameters.Add(lchplace);
                    loOraCmd.Parameters.Add(lnpostingmy);
                    loOraCmd.ExecuteNonQuery();
                }

                // Settlement-level pass, one execution per distinct ISIN. It sets only
                // X_DELAY_REASON on every SA, E, MY chain row for that exchange, book, settlement
                // and ISIN.
                if (lcExchCode.Count() > 0)
                {
                    lcSqlstmt = "UPDATE POSTING_CHAIN SET X_DELAY_REASON='IA-BSANOLDEXST'";
                    lcSqlstmt = lcSqlstmt + " WHERE X_CUSTODIANCODE = :ldcust_code ";
                    lcSqlstmt += "AND X_EXCHCODE = :ldcon_possa";
                    lcSqlstmt += " AND X_BOOKTYPE = :ldcon_seq";
                    lcSqlstmt += " AND C_DEALTYPE = 'SA'";
                    lcSqlstmt += " AND C_RECTYPE = 'E'";
                    lcSqlstmt += " AND N_SETTNO = :ldcon_closebal";
                    lcSqlstmt += " AND X_TYPE = 'MY'";
                    lcSqlstmt += " AND X_ISIN_CODE = :ldcon_chplace";

                    loOraCmd.CommandText = lcSqlstmt;
                    // The settlement lists were filled together in the loop, so lcExchCode,
                    // lcBookType, lnSetlNumber and lcSettIsin all have this length.
                    loOraCmd.ArrayBindCount = lcExchCode.Count();
                    loOraCmd.Parameters.Clear();
                    lnpossa.Value = lcExchCode.ToArray();
                    lnclosebal.Value = lnSetlNumber.ToArray();
                    lcseq.Value = lcBookType.ToArray();
                    lchplace.Value = lcSettIsin.ToArray();
                    AddArrayParameter(loOraCmd, "ldcust_code", Convert.ToString(loldclasslibrary.gcFirmnumber));
                    loOraCmd.Parameters.Add(lnpossa);
                    loOraCmd.Parameters.Add(lcseq);
                    loOraCmd.Parameters.Add(lnclosebal);
                    loOraCmd.Parameters.Add(lchplace);
                    loOraCmd.ExecuteNonQuery();
                }

                // The same settlement-level marking is applied to NSDL_FLOW_ORG, using the clause
                // lists built in the loop.
                if (lcClauseExch.Count > 0)
                {
                    lcSqlstmt = "UPDATE NSDL_FLOW_ORG SET X_DELAY_REASON='IA-BSANOLDEXST'";
                    lcSqlstmt = lcSqlstmt + " WHERE X_CUSTODIANCODE = :ldcust_code ";
                    lcSqlstmt += "AND X_EXCHCODE = :ldcon_possa";
                    lcSqlstmt += " AND X_BOOKTYPE = :ldcon_seq";
                    lcSqlstmt += " AND C_DEALTYPE = 'SA'";
                    lcSqlstmt += " AND C_RECTYPE = 'E'";
                    lcSqlstmt += " AND N_SETTNO = :ldcon_closebal";
                    lcSqlstmt += " AND X_TYPE = 'MY'";
                    lcSqlstmt += " AND X_ISINCODE = :ldcon_chplace";

                    loOraCmd.CommandText = lcSqlstmt;
                    loOraCmd.ArrayBindCount = lcClauseIsin.Count();
                    loOraCmd.Parameters.Clear();
                    lnpossa.Value = lcClauseExch.ToArray();
                    lnclosebal.Value = lnClauseSettno.ToArray();
                    lcseq.Value = lcClauseBooktype.ToArray();
                    lchplace.Value = lcClauseIsin.ToArray();
                    AddArrayParameter(loOraCmd, "ldcust_code", Convert.ToString(loldclasslibrary.gcFirmnumber));
                    loOraCmd.Parameters.Add(lnpossa);
                    loOraCmd.Parameters.Add(lcseq);
                    loOraCmd.Parameters.Add(lnclosebal);
                    loOraCmd.Parameters.Add(lchplace);
                    loOraCmd.ExecuteNonQuery();
                }

                // The commit comes before the file copy. If CopyFiletoServer then returns false,
                // the database changes stay committed while the method still returns null.
                loOraTrans.Commit();
                // llStock is reused to hold the copy result. Its earlier meaning, that the file
                // has STOCK rows, is no longer needed at this point.
                llStock = CopyFiletoServer(lcfilepathname, loldclasslibrary);
                if (!llStock)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                return "OK";
            }
            catch (Exception ex)
            {
                int lnLineno = 0;
                // Rollback runs only when a transaction was started and its Connection is still
                // set. An exception before BeginTransaction therefore skips it.
                if (loOraTrans != null && loOraTrans.Connection != null)
                {
                    loOraTrans.Rollback();
                }
                if (Regex.IsMatch(ex.StackTrace, "alderia_bonusdivallocate.cs"))
                {
                    if (Regex.Match(ex.StackTrace, "alderia_bonusdivallocate.cs").Index > 0)
                    {
                        lnLineno = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("alderia_bonusdivallocate.cs", 0) + 6));
                    }
                }
                // The message does not begin with "OK", so callers that test only the first two
                // characters treat this as a failure.
                loldclasslibrary.gcErrormessage = "Error occured : " + ex.Message + Environment.NewLine + "Error Method : " + MethodBase.GetCurrentMethod().Name + ", Line No : " + lnLineno;
                // The error is logged with the method name, stack trace, firm number and user id,
                // after gcErrormessage has been set.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage,
                    loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, "");

                if (loOraTrans != null && loOraTrans.Connection != null)
                {
                    loOraTrans.Rollback();
                }
                // On any exception the connection is closed and the output file is closed, so the
                // caller must reopen the connection before calling again.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                if (loFs != null)
                {
                    loFs.Close();
                }

                return null;
            }
        }

        /// <summary>
        /// Turns one scalar into an input parameter holding ArrayBindCount copies of it. For
        /// example, a count of 3 and "X1" bind ["X1","X1","X1"]. The command's ArrayBindCount must
        /// be set before this is called, or the array length will not match the other parameters.
        /// </summary>
        private static void AddArrayParameter(OracleCommand toCmd, string tcName, string tcValue)
        {
            OracleParameter loParam = new OracleParameter(tcName, OracleDbType.Char, ParameterDirection.Input);
            loParam.Value = Enumerable.Repeat(tcValue, toCmd.ArrayBindCount).ToArray();
            toCmd.Parameters.Add(loParam);
        }
    }
}
