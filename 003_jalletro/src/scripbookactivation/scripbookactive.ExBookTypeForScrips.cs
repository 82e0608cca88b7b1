/*
 * Loads the stored scrip rows for one exchange and firm from SCRIPINFO, reads an exchange text
 * file into a working table seeded from SCRIPMASTER, matches the two, and writes the results back
 * inside one Oracle transaction using array-bound statements. The trimmed operation code picks the
 * branch. "S" reads comma-separated lines and matches on ISIN, while "I" reads pipe-separated
 * lines and matches on scrip code, underlying and secondary symbol. Each matched row appends to
 * several parallel lists at once, and each list becomes one array parameter, so lists filled
 * together must keep equal length. SCRIPINFO is then queried again and handed back through the out
 * table. Every failure path sets gcErrormessage on the shared library object and returns null,
 * closing the connection when it is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data;
using System.IO;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace scripbookactivation
{
    public partial class scripbookactive
    {

        /// <summary>
        /// Returns "S" after a commit and null on any failure. It returns an empty string when a
        /// branch ends without committing: "S" with a nonzero corporate action or no working rows,
        /// and "I" when either table is empty. tblExscrip is assigned only as the last step of the
        /// try block, so it is null on every null return. The success path does not close gcConn.
        /// </summary>
        public string exbooktypeforscrips(string tcExchangefile, string tcExchange, string tcExchOperation, int tnCorporateaction, ldclasslibrary loldclasslibrary, out DataTable tblExscrip)
        {
            // Held at method scope so the catch block can pass the most recent SQL text to the
            // error log along with the stack trace.
            string lcSql="";

            string lcretstr = string.Empty;
            DataTable lotable = new DataTable();
            // One command object serves every write in both branches. Before each statement its
            // text, type, bind mode, array count and parameters are all reset, and after
            // BeginTransaction it is enlisted in tr.
            OracleCommand lCommand = loldclasslibrary.gcConn.CreateCommand();
            // Stays null until a branch begins its transaction. The catch block rolls back only
            // when it is non-null, so failures during validation or file reading have nothing to
            // undo.
            OracleTransaction tr = null;
            StreamReader ldReadFile;
            // Parallel lists fed by the matching loops. Every list appended in the same iteration
            // holds, at index k, a value for the same matched row, which is what lets them bind
            // side by side as arrays to one statement.
            var lsttradelevel1 = new List<int>();
            var lsttradelevel2 = new List<int>();
            var lstscrip_cd = new List<string>();
            var lsttradelevel = new List<int>();
            var lstexbooktype = new List<string>();
            var lstscrip_code = new List<string>();
            var lstinstrumenttype = new List<string>();
            var lstisin = new List<string>();
            var lstfo_exp_date = new List<string>();
            var lstfo_option_type = new List<string>();
            var lstbooktype = new List<string>();
            var lstScripcode = new List<string>();
            var lstscrip_namefo = new List<string>();
            var lstscrip_cdfo = new List<string>();
            var lstnewscrips = new List<string>();
            var lstisinfile = new List<string>();
            var lstscripfo_code = new List<string>();
            var lstscrip_cdscrip = new List<string>();
            var lstfo_code = new List<string>();

            // An out parameter must be assigned before any return. Null here is what the caller
            // sees on every early exit.
            tblExscrip = null;

            try
            {

                //Check whether connection open 
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    //Confirm the connection string is valid or the connection with Database is open.

                    loldclasslibrary.gcErrormessage = "Invalid Connection string or close the Database connecton";
                    //--------------------Function end part-------------------
                    return null;
                }

                // A 64-bit operating system running this process as 32-bit stops here. On a 32-bit
                // operating system the first test is false, so the check passes.
                if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
                {
                    loldclasslibrary.gcErrormessage = "main DLL(Assembly) runing as 32Bit, expected 64Bit (check IIS Application pool setting) ";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                // The file is checked before any query runs, so a missing path fails fast without
                // touching the database.
                if (File.Exists(tcExchangefile) == false)
                {
                    loldclasslibrary.gcErrormessage = "Exchange file : " + tcExchangefile + " does not exists";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                // Only "I" or "S" after trimming is accepted. A blank or other code stops here,
                // and a null code throws on Trim and ends in the catch block.
                if (tcExchOperation.Trim() != "I" && tcExchOperation.Trim() != "S")
                {
                    loldclasslibrary.gcErrormessage = "Invalid operation I - Initial or S - Subsequent";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
               


                // The first read of SCRIPINFO for this exchange and firm, bound by name below.
                // Both branches use this table as the target that file and master rows are matched
                // against.
                lcSql = "select ";
                lcSql = lcSql + "SCRIP_CODE ";
                lcSql = lcSql + ",ISIN ";
                lcSql = lcSql + ",scrip_type ";
                lcSql = lcSql + ",scrip_stock_status ";
                // The column set differs by operation. "I" reads m_xy_instrument, eq_tln and
                // m_xn_instrument, while "S" reads OE_SCRIPCODE, OE_DELETIONFLAG and eq_tln, so
                // later code must only name columns present for its branch.
                if (tcExchOperation.Trim() == "I")
                {
                    lcSql = lcSql + ",m_xy_instrument ";
                    lcSql = lcSql + ",eq_tln ";
                    lcSql = lcSql + ",m_xn_instrument ";
                }
                else
                {
                    lcSql = lcSql + ",OE_SCRIPCODE ";
                    lcSql = lcSql + ",OE_DELETIONFLAG ";
                    lcSql = lcSql + ",eq_tln ";
                }
                // Maps the instrument into a short code. For example, a row with fo_instrument
                // 'FUTSTK' yields '71', and any instrument outside the four listed yields null.
                lcSql = lcSql + ",case when fo_instrument = 'OPTSTK' then '70' when fo_instrument = 'FUTSTK' then '71' when fo_instrument = 'OPTIDX' then '72' when fo_instrument = 'FUTIDX' then '73' else null end fo_tlv ";
                // Removes every character that is not a letter, digit or space. For example,
                // "A-B.1 X" becomes "AB1 X".
                lcSql = lcSql + ",regexp_replace(ARTIT_1,'[^[:alnum:] ]','') ARTIT_1 ";
                lcSql = lcSql + ",FO_CODE ";
                lcSql = lcSql + ",FO_UNDERLYING ";
                // The expiry is returned as DD-MM-YYYY text rather than a date, and a null expiry
                // stays null. DataTable filters and inserts therefore handle it as a string.
                lcSql = lcSql + ",case when FO_EXP_DATE is null then null else TO_CHAR(FO_EXP_DATE,'DD-MM-YYYY') end FO_EXP_DATE ";
                lcSql = lcSql + ",FO_INSTRUMENT_TYPE ";
                lcSql = lcSql + ",FO_OPTION_TYPE ";
                lcSql = lcSql + ",FO_STRIKE_OFFSET ";
                lcSql = lcSql + ",FO_SPREAD_NUMBER ";
                lcSql = lcSql + ",FO_CORPORATE ";
                lcSql = lcSql + ",FO_SETTLEMENT_DATE ";
                lcSql = lcSql + ",SECONDARY_SYMBOL ";
                // Aliased as scrip_cd. The "I" branch filters on trim(scrip_cd) and reads scrip_cd
                // from matched rows under this name.
                lcSql = lcSql + ",m_ticker as scrip_cd ";
                lcSql = lcSql + "FROM ";
                lcSql = lcSql + "SCRIPINFO";
                lcSql = lcSql + " WHERE ";
                lcSql = lcSql + "equal(m_nt_instrument,4)=1 ";
                lcSql = lcSql + "and equal(m_market_type, :v_exchange) = 1 ";
                lcSql = lcSql + "and equal(m_client_code, :v_firmnumber)= 1 ";

                // The "S" operation adds one more predicate. The same clause is repeated in the
                // final reload, so both reads of SCRIPINFO apply the same filter.
                if (tcExchOperation.Trim().Equals("S"))
                {
                    lcSql = lcSql + " AND equal(OE_DELETIONFLAG,'Y')=2";
                }

                // The adapter is stored on the shared library object and replaced by each query in
                // this method. Only the most recent one stays referenced there.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                // Named binding lets :v_exchange and :v_firmnumber bind by name regardless of the
                // order they are added.
                loldclasslibrary.moDataadapter.SelectCommand.BindByName = true;
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("v_exchange", OracleDbType.Varchar2).Value = tcExchange;
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("v_firmnumber", OracleDbType.Varchar2).Value = loldclasslibrary.gcFirmnumber;
                // Fills lotable with all matching rows. An empty result is allowed here, and each
                // branch reacts to it differently later.
                loldclasslibrary.moDataadapter.Fill(lotable);
                // This composite unique constraint makes Fill's data constrained. If two stored
                // rows share all four values, adding the constraint throws and the whole method
                // fails through the catch block.
                lotable.Constraints.Add(new UniqueConstraint(new DataColumn[] { lotable.Columns["SCRIP_CODE"], lotable.Columns["FO_UNDERLYING"], lotable.Columns["FO_EXP_DATE"], lotable.Columns["FO_OPTION_TYPE"] }));

                ldReadFile = null;

                // These parameter objects are created once and reused. Before each statement the
                // collection is cleared and the needed ones are re-added with fresh array values,
                // so the placeholder name, not the variable name, decides where a value lands.
                OracleParameter oleiids = new OracleParameter("v_iid", OracleDbType.Int32);
                OracleParameter olestrike_price = new OracleParameter("v_istrike_price", OracleDbType.Int32);

                OracleParameter olecscrip_cd = new OracleParameter("v_cscrip_cd", OracleDbType.Char);
                OracleParameter olecscrip_code = new OracleParameter("v_cscrip_code", OracleDbType.Char);
                OracleParameter olecstockstatus = new OracleParameter("v_cstockstatus", OracleDbType.NChar);

                OracleParameter olequantity = new OracleParameter("v_nquantity", OracleDbType.Char);
                OracleParameter olentradelevel = new OracleParameter("v_iticker", OracleDbType.Char);

                OracleParameter oletradelevel1 = new OracleParameter("v_iticker1", OracleDbType.Char);
                OracleParameter oletradelevel2 = new OracleParameter("v_iticker2", OracleDbType.Char);
                OracleParameter oleitradelevel = new OracleParameter("v_itradelevel", OracleDbType.Char);
                OracleParameter olentradelevel1 = new OracleParameter("v_iticker11", OracleDbType.Char);
                OracleParameter olentradelevel2 = new OracleParameter("v_iticker22", OracleDbType.Char);
                OracleParameter olentrade1 = new OracleParameter("v_iticker111", OracleDbType.Char);
                OracleParameter olentrade2 = new OracleParameter("v_iticker222", OracleDbType.Char);
                OracleParameter oleusertradelevel = new OracleParameter("v_iusertradelevel", OracleDbType.Char);
                OracleParameter oleinstrumenttype = new OracleParameter("v_cinstrumenttype", OracleDbType.Char);
                OracleParameter olenexbooktype = new OracleParameter("v_nexbooktype", OracleDbType.Char);

                // The operation was already limited to "I" or "S", so exactly one case runs.
                // Either way the code then falls through to the final reload.
                switch (tcExchOperation.Trim())
                {
                    case "S":

                        // This working table starts with the SCRIPMASTER rows from the query
                        // below. File rows are appended to it, so the matching loop covers both
                        // stored and file rows.
                        DataTable lodbtaskclusterscrips = new DataTable();
                        // A nonzero corporate action leaves the "S" branch before the file is read
                        // and before any transaction starts. The method still reloads SCRIPINFO
                        // and returns an empty string.
                        if (tnCorporateaction != 0)
                        {
                            break;
                        }

                        lcSql = "select cscrip_cd";
                        lcSql = lcSql + ",last_scrip_cd";
                        lcSql = lcSql + ",isin";
                        lcSql = lcSql + ",scrip_type";
                        lcSql = lcSql + ",scrip_stockstatus";
                        lcSql = lcSql + ",scrip_instrument";
                        lcSql = lcSql + ",scrip_group";
                        lcSql = lcSql + ",fo_instrument";
                        lcSql = lcSql + ",scrip_name";
                        lcSql = lcSql + ",fo_code";
                        lcSql = lcSql + ",fo_underlying";
                        lcSql = lcSql + ",TO_CHAR(fo_exp_date,'DD-MM-YYYY') fo_exp_date";
                        lcSql = lcSql + ",fo_instrument_type";
                        lcSql = lcSql + ",fo_option_type";
                        lcSql = lcSql + ",fo_strike_offset";
                        lcSql = lcSql + ",fo_spread_number";
                        lcSql = lcSql + ",issue_date";
                        lcSql = lcSql + ",scrippartition";
                        lcSql = lcSql + ",sectionname";
                        lcSql = lcSql + ",market_lot";
                        lcSql = lcSql + ",tradelevel";
                        lcSql = lcSql + ",face_value";
                        lcSql = lcSql + ",denomination";
                        lcSql = lcSql + ",corporate_action";
                        lcSql = lcSql + ",ticker1";
                        lcSql = lcSql + " FROM SCRIPMASTER";
                        lcSql = lcSql + " WHERE oe_deletionflag='N'";

                        loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                        loldclasslibrary.moDataadapter.Fill(lodbtaskclusterscrips);
                        // Assigning this four-column key throws if loaded rows repeat a key or
                        // hold null in a key column. Later, Rows.Add throws for any file line
                        // whose key is already present. Both cases end the call in the catch
                        // block.
                        lodbtaskclusterscrips.PrimaryKey = new DataColumn[] { lodbtaskclusterscrips.Columns["cscrip_cd"], lodbtaskclusterscrips.Columns["fo_strike_offset"], lodbtaskclusterscrips.Columns["isin"], lodbtaskclusterscrips.Columns["scrip_type"] };

                        // Opened only after the master rows are loaded, and closed on both the
                        // bad-line exit and the normal exit below.
                        ldReadFile = File.OpenText(tcExchangefile);

                        // Reads line by line until Peek reports end of stream. A blank line splits
                        // into one field and therefore fails the length check.
                        while (ldReadFile.Peek() != -1)
                        {
                            var strLine1 = ldReadFile.ReadLine();
                            // A plain comma split with no quoting, so a field that contains a
                            // comma shifts the count and aborts the run.
                            string[] lsFilerecord = strLine1.Split(',');
                            // variable length check 
                            if (lsFilerecord.Length != 25)
                            {
                                // Any line without exactly 25 fields aborts the whole call. Rows
                                // gathered so far exist only in memory and no transaction has
                                // begun, so nothing is written.
                                ldReadFile.Close();
                                loldclasslibrary.gcErrormessage = "Unable to read features file, invalid file in feature column ";
                                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                                {
                                    loldclasslibrary.gcConn.Close();
                                }
                                //--------------------Function end part-------------------
                                return null;
                            }

                            // Only five exact, untrimmed scrip type values are kept. Lines with
                            // any other value in field 3 are read, checked for length and then
                            // skipped.
                            if (lsFilerecord[3] == "Issuer Call" || lsFilerecord[3] == "ICEBERG" || lsFilerecord[3] == "Conditional" || lsFilerecord[3] == "E" || lsFilerecord[3] == "Pl impexec")
                            {
                                DataRow lodrScripbook = lodbtaskclusterscrips.NewRow();
                                lodrScripbook["cscrip_cd"] = lsFilerecord[0];
                                lodrScripbook["last_scrip_cd"] = lsFilerecord[1];
                                lodrScripbook["isin"] = lsFilerecord[2];
                                // Normalises the kept types. "Pl impexec" becomes "ICEBERG" and
                                // "E" becomes "Issuer Call", while "Issuer Call", "ICEBERG" and
                                // "Conditional" pass through unchanged. Because of the filter
                                // above, file rows only ever store those last three values.
                                lodrScripbook["scrip_type"] = lsFilerecord[3].Trim() == "Pl impexec" ? "ICEBERG" : lsFilerecord[3].Trim() == "E" ? "Issuer Call" : lsFilerecord[3];
                                lodrScripbook["scrip_stockstatus"] = lsFilerecord[4];
                                lodrScripbook["scrip_instrument"] = lsFilerecord[5];
                                lodrScripbook["scrip_group"] = lsFilerecord[6];
                                lodrScripbook["fo_instrument"] = lsFilerecord[7];
                                lodrScripbook["scrip_name"] = lsFilerecord[8];
                                lodrScripbook["fo_code"] = lsFilerecord[9];
                                lodrScripbook["fo_underlying"] = lsFilerecord[10];
                                lodrScripbook["fo_exp_date"] = lsFilerecord[11];
                                lodrScripbook["fo_instrument_type"] = lsFilerecord[12];
                                lodrScripbook["fo_option_type"] = lsFilerecord[13];
                                lodrScripbook["fo_strike_offset"] = lsFilerecord[14];
                                lodrScripbook["fo_spread_number"] = lsFilerecord[15];
                                lodrScripbook["issue_date"] = lsFilerecord[16];
                                lodrScripbook["scrippartition"] = lsFilerecord[17];
                                lodrScripbook["sectionname"] = lsFilerecord[18];
                                lodrScripbook["market_lot"] = lsFilerecord[19];
                                lodrScripbook["tradelevel"] = lsFilerecord[20];
                                lodrScripbook["face_value"] = lsFilerecord[21];
                                lodrScripbook["denomination"] = lsFilerecord[22];
                                lodrScripbook["corporate_action"] = lsFilerecord[23];
                                lodrScripbook["ticker1"] = lsFilerecord[24];

                                // This is where the primary key is enforced for file rows. A line
                                // whose cscrip_cd, strike offset, ISIN and type repeat an existing
                                // row throws here.
                                lodbtaskclusterscrips.Rows.Add(lodrScripbook);

                            }
   
                        }

                        // The reader is closed before any database write, so no file handle stays
                        // open during the transaction.
                        ldReadFile.Close();

                        // The transaction starts only after the file has been fully validated, so
                        // a bad line never leaves anything to roll back.
                        tr = loldclasslibrary.gcConn.BeginTransaction();
                        lCommand.Transaction = tr;

                        // With no stored or file rows, the case ends with lcretstr still empty and
                        // without reaching the commit below.
                        if (lodbtaskclusterscrips.Rows.Count <= 0)
                        {
                            break;
                        }

                        // For each working row, whether from the master or the file, every
                        // SCRIPINFO row with the same ISIN adds one entry to the parallel lists.
                        // Three matches for one ISIN therefore add three entries.
                        for (int idxForupdate = 0; idxForupdate < lodbtaskclusterscrips.Rows.Count; idxForupdate++)
                        {
                            DataRow lodrScrip = lodbtaskclusterscrips.Rows[idxForupdate];
                            // The ISIN is placed inside single quotes in the DataTable filter
                            // expression, so it is compared as text for an exact match.
                            var loDRS = lotable.Select("ISIN='" + Convert.ToString(lodrScrip["isin"]) + "'");

                            if (loDRS.Count() > 0)
                            {
                                for (int cmpparticular = 0; cmpparticular <= loDRS.Count() - 1; cmpparticular++)
                                {
                                    string lcscriptype = Convert.ToString(lodrScrip["scrip_type"]);
                                    string lcoptiontype = Convert.ToString(loDRS[cmpparticular]["FO_OPTION_TYPE"]);
                                    // Decides whether an entry is active. For example, type
                                    // "ICEBERG" with option type "OPTIDX" gives true, and so does
                                    // any row whose option type is "FUTCUR". Type "Conditional"
                                    // with "FUTSTK" gives false.
                                    bool llactive = ((lcscriptype == "Issuer Call" || lcscriptype == "E") && (lcoptiontype == "OPTSTK" || lcoptiontype == "OPTCUR" || lcoptiontype == "FUTSTK"))
                                        || lcoptiontype == "FUTCUR"
                                        || ((lcscriptype == "ICEBERG" || lcscriptype == "Conditional") && (lcoptiontype == "OPTFUT" || lcoptiontype == "OPTIDX"));

                                    // Active entries get book type "Y" and level 1, inactive ones
                                    // get "S" and level 0. These two values feed the eq_tln update
                                    // and the m_xn_instrument column of the insert.
                                    lstexbooktype.Add(llactive ? "Y" : "S");
                                    lsttradelevel.Add(llactive ? 1 : 0);
                                    lstisin.Add(Convert.ToString(lodrScrip["isin"]));
                                    lstinstrumenttype.Add(lcscriptype);
                                    lstfo_option_type.Add(lcoptiontype);
                                    // Built by joining the ISIN and the scrip type. For example,
                                    // ISIN "AB12" with type "ICEBERG" gives "AB12ICEBERG", which
                                    // the insert below writes into Artit_1.
                                    lstscrip_code.Add(Convert.ToString(lodrScrip["isin"]) + lcscriptype);
                                    // The same "70" is added for every entry and is later bound as
                                    // m_nt_instrument in both the update and the insert.
                                    lstbooktype.Add("70");
                                    lstScripcode.Add(Convert.ToString(loDRS[cmpparticular]["SCRIP_CODE"]));
                                    lstscrip_cd.Add(Convert.ToString(loDRS[cmpparticular]["scrip_cd"]));
                                    lstfo_exp_date.Add(Convert.ToString(loDRS[cmpparticular]["FO_EXP_DATE"]));
                                }
                            }
                        }

                        // Sets eq_tln to each entry's 1 or 0 for the row identified by firm,
                        // exchange, SCRIP_CODE and option type. The statement runs once per entry
                        // in one array-bound call.
                        if (lstisin.Count > 0)
                        {
                            lCommand.CommandText = "update SCRIPINFO ";
                            lCommand.CommandText = lCommand.CommandText + "set eq_tln= :v_cstockstatus ";
                            lCommand.CommandText = lCommand.CommandText + "where m_client_code= :v_firmnumber ";
                            lCommand.CommandText = lCommand.CommandText + "and SCRIP_CODE= :v_nquantity ";
                            lCommand.CommandText = lCommand.CommandText + "and m_market_type= :v_exchange ";
                            lCommand.CommandText = lCommand.CommandText + "and FO_OPTION_TYPE= :v_iticker";

                            lCommand.CommandType = CommandType.Text;
                            lCommand.BindByName = true;
                            // The count comes from lstScripcode, but every list bound here was
                            // appended in the same loop iteration, so all arrays have that length.
                            // An Oracle array bind rejects arrays shorter than the count.
                            lCommand.ArrayBindCount = lstScripcode.Count();
                            lCommand.Parameters.Clear();
                            lCommand.Parameters.Add(olecstockstatus).Value = lsttradelevel.ToArray();
                            lCommand.Parameters.Add(olequantity).Value = lstScripcode.ToArray();
                            lCommand.Parameters.Add(olentradelevel).Value = lstfo_option_type.ToArray();
                            // Values that are the same for every row are repeated to the array
                            // length, because each parameter of an array-bound command must carry
                            // one value per execution.
                            lCommand.Parameters.Add("v_firmnumber", OracleDbType.Varchar2).Value = Enumerable.Repeat(loldclasslibrary.gcFirmnumber, lCommand.ArrayBindCount).ToArray();
                            lCommand.Parameters.Add("v_exchange", OracleDbType.Varchar2).Value = Enumerable.Repeat(tcExchange, lCommand.ArrayBindCount).ToArray();
                            lCommand.ExecuteNonQuery();
                        }

                        // Rewrites scrip_type and m_nt_instrument for each entry, keyed
                        // additionally by ISIN. This uses the same entry count as the update
                        // above.
                        if (lstinstrumenttype.Count > 0)
                        {
                            lCommand.CommandText = "update SCRIPINFO ";
                            lCommand.CommandText = lCommand.CommandText + "set scrip_type= :v_itradelevel ";
                            lCommand.CommandText = lCommand.CommandText + ",m_nt_instrument= :v_iticker2 ";
                            lCommand.CommandText = lCommand.CommandText + "where m_client_code= :v_firmnumber ";
                            lCommand.CommandText = lCommand.CommandText + "and SCRIP_CODE= :v_nquantity ";
                            lCommand.CommandText = lCommand.CommandText + "and m_market_type= :v_exchange ";
                            lCommand.CommandText = lCommand.CommandText + "and ISIN= :v_iticker22";

                            lCommand.CommandType = CommandType.Text;
                            lCommand.BindByName = true;
                            lCommand.ArrayBindCount = lstScripcode.Count();
                            lCommand.Parameters.Clear();
                            lCommand.Parameters.Add(oleitradelevel).Value = lstinstrumenttype.ToArray();
                            lCommand.Parameters.Add(olequantity).Value = lstScripcode.ToArray();
                            lCommand.Parameters.Add(oletradelevel2).Value = lstbooktype.ToArray();
                            lCommand.Parameters.Add(olentradelevel2).Value = lstisin.ToArray();
                            lCommand.Parameters.Add("v_firmnumber", OracleDbType.Varchar2).Value = Enumerable.Repeat(loldclasslibrary.gcFirmnumber, lCommand.ArrayBindCount).ToArray();
                            lCommand.Parameters.Add("v_exchange", OracleDbType.Varchar2).Value = Enumerable.Repeat(tcExchange, lCommand.ArrayBindCount).ToArray();
                            lCommand.ExecuteNonQuery();

                            // Removes existing transaction type '6' rows that match each entry's
                            // ISIN and scrip type. The type value is bound to both scrip_type and
                            // m_xy_instrument. The insert below then adds type '6' rows for the
                            // same entries.
                            lCommand.CommandText = "DELETE FROM SCRIPINFO ";
                            lCommand.CommandText = lCommand.CommandText + "WHERE m_client_code= :v_firmnumber ";
                            lCommand.CommandText = lCommand.CommandText + "AND m_market_type= :v_exchange ";
                            lCommand.CommandText = lCommand.CommandText + "AND ISIN= :v_iticker22 ";
                            lCommand.CommandText = lCommand.CommandText + "AND scrip_type= :v_itradelevel ";
                            lCommand.CommandText = lCommand.CommandText + "AND m_xy_instrument= :v_iticker11 ";
                            lCommand.CommandText = lCommand.CommandText + "AND m_transaction_type = '6'";

                            lCommand.CommandType = CommandType.Text;
                            lCommand.BindByName = true;
                            // Counted from lstisin, which was appended in the same iteration as
                            // lstScripcode, so it equals the count used by the other statements.
                            lCommand.ArrayBindCount = lstisin.Count();
                            lCommand.Parameters.Clear();
                            lCommand.Parameters.Add(olentradelevel2).Value = lstisin.ToArray();
                            lCommand.Parameters.Add(oleitradelevel).Value = lstinstrumenttype.ToArray();
                            lCommand.Parameters.Add(olentradelevel1).Value = lstinstrumenttype.ToArray();
                            lCommand.Parameters.Add("v_firmnumber", OracleDbType.Varchar2).Value = Enumerable.Repeat(loldclasslibrary.gcFirmnumber, lCommand.ArrayBindCount).ToArray();
                            lCommand.Parameters.Add("v_exchange", OracleDbType.Varchar2).Value = Enumerable.Repeat(tcExchange, lCommand.ArrayBindCount).ToArray();
                            lCommand.ExecuteNonQuery();

                            // Adds one type '6' row per entry. The expiry text fills both
                            // fo_exp_date and fo_settlement_date, the option type fills both
                            // fo_option_type and fo_instrument_type, and the Y or S book type
                            // fills m_xn_instrument.
                            lCommand.CommandText = "INSERT INTO SCRIPINFO ";
                            lCommand.CommandText = lCommand.CommandText + "(m_client_code ";
                            lCommand.CommandText = lCommand.CommandText + ", m_market_type ";
                            lCommand.CommandText = lCommand.CommandText + ", m_transaction_type ";
                            lCommand.CommandText = lCommand.CommandText + ", Scrip_code ";
                            lCommand.CommandText = lCommand.CommandText + ", m_ticker ";
                            lCommand.CommandText = lCommand.CommandText + ", Artit_1 ";
                            lCommand.CommandText = lCommand.CommandText + ", isin ";
                            lCommand.CommandText = lCommand.CommandText + ", scrip_type ";
                            lCommand.CommandText = lCommand.CommandText + ", fo_exp_date ";
                            lCommand.CommandText = lCommand.CommandText + ", fo_option_type ";
                            lCommand.CommandText = lCommand.CommandText + ", fo_settlement_date ";
                            lCommand.CommandText = lCommand.CommandText + ", fo_instrument_type ";
                            lCommand.CommandText = lCommand.CommandText + ", m_xn_instrument ";
                            lCommand.CommandText = lCommand.CommandText + ", m_nt_instrument ";
                            lCommand.CommandText = lCommand.CommandText + ") VALUES ";
                            lCommand.CommandText = lCommand.CommandText + "(:v_firmnumber ";
                            lCommand.CommandText = lCommand.CommandText + ", :v_exchange ";
                            lCommand.CommandText = lCommand.CommandText + ", '6' ";
                            lCommand.CommandText = lCommand.CommandText + ", :v_nquantity ";
                            lCommand.CommandText = lCommand.CommandText + ", :v_cscrip_cd ";
                            lCommand.CommandText = lCommand.CommandText + ", :v_iticker111 ";
                            lCommand.CommandText = lCommand.CommandText + ", :v_iticker22 ";
                            lCommand.CommandText = lCommand.CommandText + ", :v_itradelevel ";
                            lCommand.CommandText = lCommand.CommandText + ", :v_iticker222 ";
                            lCommand.CommandText = lCommand.CommandText + ", :v_iticker ";
                            lCommand.CommandText = lCommand.CommandText + ", :v_iusertradelevel ";
                            lCommand.CommandText = lCommand.CommandText + ", :v_cinstrumenttype ";
                            lCommand.CommandText = lCommand.CommandText + ", :v_iticker1 ";
                            lCommand.CommandText = lCommand.CommandText + ", :v_iticker2 ";
                            lCommand.CommandText = lCommand.CommandText + ") ";

                            lCommand.CommandType = CommandType.Text;
                            lCommand.BindByName = true;
                            lCommand.ArrayBindCount = lstScripcode.Count();
                            lCommand.Parameters.Clear();
                            lCommand.Parameters.Add(olequantity).Value = lstScripcode.ToArray();
                            lCommand.Parameters.Add(olecscrip_cd).Value = lstscrip_cd.ToArray();
                            lCommand.Parameters.Add(olentrade1).Value = lstscrip_code.ToArray();
                            lCommand.Parameters.Add(olentradelevel2).Value = lstisin.ToArray();
                            lCommand.Parameters.Add(oleitradelevel).Value = lstinstrumenttype.ToArray();
                            lCommand.Parameters.Add(olentrade2).Value = lstfo_exp_date.ToArray();
                            lCommand.Parameters.Add(olentradelevel).Value = lstfo_option_type.ToArray();
                            lCommand.Parameters.Add(oleusertradelevel).Value = lstfo_exp_date.ToArray();
                            lCommand.Parameters.Add(oleinstrumenttype).Value = lstfo_option_type.ToArray();
                            lCommand.Parameters.Add(oletradelevel1).Value = lstexbooktype.ToArray();
                            lCommand.Parameters.Add(oletradelevel2).Value = lstbooktype.ToArray();
                            lCommand.Parameters.Add("v_firmnumber", OracleDbType.Varchar2).Value = Enumerable.Repeat(loldclasslibrary.gcFirmnumber, lCommand.ArrayBindCount).ToArray();
                            lCommand.Parameters.Add("v_exchange", OracleDbType.Varchar2).Value = Enumerable.Repeat(tcExchange, lCommand.ArrayBindCount).ToArray();
                            lCommand.ExecuteNonQuery();
                        }

                        // Both the commit and the "S" result are reached even when no SCRIPINFO
                        // row matched and every write above was skipped.
                        tr.Commit();
                        lcretstr = "S";
                        break;

                    case "I":
                        // The "I" working table starts from SCRIPMASTER rows with DELETIONFLAG
                        // 'N', and qualifying file rows are added to it.
                        DataTable lodbexchangescrips = new DataTable();
                        lcSql = string.Empty;
                        lcSql = lcSql + "select iid";
                        lcSql = lcSql + ",scrip_code";
                        lcSql = lcSql + ",FO_UNDERLYING";
                        lcSql = lcSql + ",isin";
                        lcSql = lcSql + ",instrument_type";
                        lcSql = lcSql + ",stock_status";
                        lcSql = lcSql + ",scrip_symbol";
                        lcSql = lcSql + ",ticker";
                        lcSql = lcSql + ",ticker1";
                        lcSql = lcSql + ",trade_level";
                        lcSql = lcSql + ",tradelevel";
                        lcSql = lcSql + ",scrip_instrument";
                        lcSql = lcSql + ",instrument";
                        lcSql = lcSql + ",exbooktype";
                        lcSql = lcSql + ",issue_date";
                        lcSql = lcSql + ",fo_code";
                        lcSql = lcSql + ",scrip_name";
                        lcSql = lcSql + ",scrippartition";
                        lcSql = lcSql + ",market_lot";
                        lcSql = lcSql + ",face_value";
                        lcSql = lcSql + ",denomination";
                        lcSql = lcSql + ",fo_option_type";
                        lcSql = lcSql + ",fo_strike_offset";
                        lcSql = lcSql + ",fo_spread_number";
                        lcSql = lcSql + ",strike_price";
                        lcSql = lcSql + ",fo_corporate";
                        lcSql = lcSql + ",fo_settlement_date";
                        lcSql = lcSql + " from SCRIPMASTER ";
                        lcSql = lcSql + "where DELETIONFLAG = 'N'";

                        loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                        loldclasslibrary.moDataadapter.Fill(lodbexchangescrips);
                        // Keyed on iid and underlying. A file row repeating a stored or earlier
                        // key makes Rows.Add throw, and the call ends in the catch block.
                        lodbexchangescrips.PrimaryKey = new DataColumn[] { lodbexchangescrips.Columns["iid"], lodbexchangescrips.Columns["FO_UNDERLYING"] };

                        ldReadFile = File.OpenText(tcExchangefile);

                        while (ldReadFile.Peek() != -1)
                        {
                            var strLine1 = ldReadFile.ReadLine();
                            // Pipe-separated with exactly 27 fields. Indexes 0 to 25 are copied
                            // into the row, and index 26 is never read.
                            string[] lsFilerecord = strLine1.Split('|');
                            // variable length check 
                            if (lsFilerecord.Length != 27)
                            {
                                // As in the "S" case, one malformed line ends the call before any
                                // transaction exists, so nothing is written.
                                ldReadFile.Close();
                                loldclasslibrary.gcErrormessage = "Unable to read features file, invalid file in feature column ";
                                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                                {
                                    loldclasslibrary.gcConn.Close();
                                }
                                //--------------------Function end part-------------------
                                return null;
                            }

                            // A row is added only when field 0 begins with "BK" and field 17
                            // begins with "ND". Other well-formed lines are skipped without error.
                            if (lsFilerecord[0].ToString().StartsWith("BK"))
                            {

                                if (lsFilerecord[17].StartsWith("ND"))
                                {

                                    DataRow lodrScripbook = lodbexchangescrips.NewRow();

                                    // The iid is field 0 as a number, reduced by 500000 when it is
                                    // larger. For example, 500123 gives 123 and 42 stays 42. Text
                                    // that is not a number throws FormatException, which the catch
                                    // block handles.
                                    if (Convert.ToInt32(lsFilerecord[0]) > 500000)
                                    {
                                        lodrScripbook["iid"] = Convert.ToInt32(lsFilerecord[0]) - 500000;
                                    }
                                    else
                                    {
                                        lodrScripbook["iid"] = Convert.ToInt32(lsFilerecord[0]);
                                    }

                                    // The raw field 0 is kept as scrip_code, while iid holds the
                                    // possibly reduced number.
                                    lodrScripbook["scrip_code"] = lsFilerecord[0];
                                    lodrScripbook["FO_UNDERLYING"] = lsFilerecord[1];
                                    lodrScripbook["isin"] = lsFilerecord[2];
                                    lodrScripbook["instrument_type"] = lsFilerecord[3];
                                    lodrScripbook["stock_status"] = lsFilerecord[4];
                                    lodrScripbook["scrip_symbol"] = lsFilerecord[5];
                                    lodrScripbook["ticker"] = lsFilerecord[6];
                                    lodrScripbook["ticker1"] = lsFilerecord[7];
                                    // Integer division truncates. For example, 250 gives 2 and 99
                                    // gives 0.
                                    lodrScripbook["trade_level"] = Convert.ToInt32(lsFilerecord[8]) / 100;
                                    lodrScripbook["tradelevel"] = lsFilerecord[9];
                                    lodrScripbook["scrip_instrument"] = lsFilerecord[10];
                                    lodrScripbook["instrument"] = lsFilerecord[11];
                                    lodrScripbook["exbooktype"] = lsFilerecord[12];
                                    // A non-blank issue date is parsed with the current culture
                                    // and stored as dd-MM-yyyy text. Unparseable text throws into
                                    // the catch block.
                                    if (string.IsNullOrWhiteSpace(lsFilerecord[13]) == false)
                                    {
                                        DateTime tmpissue_date = Convert.ToDateTime(lsFilerecord[13]);
                                        lodrScripbook["issue_date"] = tmpissue_date.ToString("dd-MM-yyyy");
                                    }
                                    else
                                    {
                                        // Convert.ToString of DBNull yields an empty string, so a
                                        // blank issue date is stored as "" rather than a database
                                        // null.
                                        lodrScripbook["issue_date"] = Convert.ToString(System.DBNull.Value);
                                    } 

                                    lodrScripbook["fo_code"] = lsFilerecord[14];
                                    lodrScripbook["scrip_name"] = lsFilerecord[15];
                                    lodrScripbook["scrippartition"] = lsFilerecord[16];
                                    // This is the same field that must begin with "ND" for the row
                                    // to be kept at all.
                                    lodrScripbook["market_lot"] = lsFilerecord[17];
                                    lodrScripbook["face_value"] = lsFilerecord[18];
                                    lodrScripbook["denomination"] = lsFilerecord[19];
                                    lodrScripbook["fo_option_type"] = lsFilerecord[20];
                                    lodrScripbook["fo_strike_offset"] = lsFilerecord[21];
                                    lodrScripbook["fo_spread_number"] = lsFilerecord[22];
                                    lodrScripbook["strike_price"] = lsFilerecord[23];
                                    lodrScripbook["fo_corporate"] = lsFilerecord[24];
                                    lodrScripbook["fo_settlement_date"] = lsFilerecord[25];

                                    lodbexchangescrips.Rows.Add(lodrScripbook);
                                }
                            }
                        }

                        ldReadFile.Close();

                        // The transaction begins here even when one of the tables is empty. In
                        // that case the guards below skip every write and the commit, and lcretstr
                        // stays empty.
                        tr = loldclasslibrary.gcConn.BeginTransaction();
                        lCommand.Transaction = tr;

                        string lcscripid = string.Empty;
                        // A ticker's membership in one of these two lists sets the trade level for
                        // futures and for "OPTCOM" rows in the switch further down.
                        string[] lafutureticker = { "BSXOPT", "MCXSX-OPT", "I", "NSEOPT", "A", "B", "C", "D", "F", "G", "H", "J", "K", "L", "M", "N", "O" };
                        string[] laoptionticker = { "P", "Q", "R", "F", "T", "U", "V", "W", "Pl impexec" };

                        // All writes and the commit sit inside these two guards, so either table
                        // being empty means nothing is written.
                        if (lotable.Rows.Count > 0)
                        {
                            if (lodbexchangescrips.Rows.Count > 0)
                            {
                                for (int idxForchkscrip = 0; idxForchkscrip < lodbexchangescrips.Rows.Count; idxForchkscrip++)
                                {
                                    DataRow lodrExchscrip = lodbexchangescrips.Rows[idxForchkscrip];
                                    // The iid is reformatted as an integer and right-padded to ten
                                    // characters. For example, 123 becomes "123" followed by seven
                                    // spaces. Every cscrip_cd and m_ticker value bound in this
                                    // branch uses the same width.
                                    lcscripid = Convert.ToString(Convert.ToInt32(lodrExchscrip["iid"].ToString())).PadRight(10, ' ');
                                    // Only exchange rows with tradelevel from 1 to 100 inclusive
                                    // are queued. For example, 0 or 150 adds nothing.
                                    if (Convert.ToInt32(lodrExchscrip["tradelevel"]) >= 1)
                                    {
                                        if (Convert.ToInt32(lodrExchscrip["tradelevel"]) <= 100)
                                        {
                                            lsttradelevel1.Add(Convert.ToInt32(lodrExchscrip["tradelevel"]));
                                            lsttradelevel2.Add(Convert.ToInt32(lodrExchscrip["trade_level"]));
                                            lstscrip_cd.Add(lcscripid);
                                            lstisinfile.Add(Convert.ToString(lodrExchscrip["isin"]));
                                        }
                                    }
                                }

                                if (lsttradelevel1.Count > 0)
                                {
                                    // Writes the tradelevel, the divided trade_level and the ISIN
                                    // back to SCRIPMASTER for each queued padded cscrip_cd of this
                                    // firm. The four lists were appended together, so they have
                                    // equal length.
                                    lCommand.CommandText = "update SCRIPMASTER set tradelevel= :v_iid, nquantity= :v_istrike_price, isin= :v_nexbooktype ";
                                    lCommand.CommandText = lCommand.CommandText + "where cli_firmnumber= :v_firmnumber and cscrip_cd= :v_cscrip_cd";

                                    lCommand.CommandType = CommandType.Text;
                                    lCommand.BindByName = true;
                                    lCommand.ArrayBindCount = lstscrip_cd.Count();
                                    lCommand.Parameters.Clear();
                                    lCommand.Parameters.Add(oleiids).Value = lsttradelevel1.ToArray();
                                    lCommand.Parameters.Add(olestrike_price).Value = lsttradelevel2.ToArray();
                                    lCommand.Parameters.Add(olenexbooktype).Value = lstisinfile.ToArray();
                                    lCommand.Parameters.Add(olecscrip_cd).Value = lstscrip_cd.ToArray();
                                    lCommand.Parameters.Add("v_firmnumber", OracleDbType.Varchar2).Value = Enumerable.Repeat(loldclasslibrary.gcFirmnumber, lCommand.ArrayBindCount).ToArray();
                                    lCommand.ExecuteNonQuery();
                                }

                                // Cleared so that the list holds only entries from the loop below.
                                // Otherwise, its length would no longer match lstScripcode and the
                                // other arrays bound with it.
                                lstscrip_cd = new List<string>();
                                if (lotable.Rows.Count > 0)
                                {
                                    if (lodbexchangescrips.Rows.Count > 0)
                                    {
                                        for (int idxindexForUpdate = 0; idxindexForUpdate < lodbexchangescrips.Rows.Count; idxindexForUpdate++)
                                        {
                                            DataRow lodrExchscrip = lodbexchangescrips.Rows[idxindexForUpdate];
                                            // First tries an exact match on trimmed scrip_cd,
                                            // underlying and trimmed secondary symbol. The iid in
                                            // the filter is unpadded, which is why the trimmed
                                            // column is compared.
                                            var loDRS = lotable.Select("trim(scrip_cd)='" + Convert.ToString(lodrExchscrip["iid"]) + "' and FO_UNDERLYING='" + Convert.ToString(lodrExchscrip["FO_UNDERLYING"]) + "' and trim(secondary_symbol)='" + Convert.ToString(lodrExchscrip["SCRIP_SYMBOL"]) + "'");
                                            if (loDRS.Count() == 0)
                                            {
                                                // When the exact match finds nothing, the code
                                                // retries on symbol and underlying alone, so one
                                                // exchange row may then match several stored rows.
                                                loDRS = lotable.Select("trim(secondary_symbol)='" + Convert.ToString(lodrExchscrip["SCRIP_SYMBOL"]) + "' and FO_UNDERLYING='" + Convert.ToString(lodrExchscrip["FO_UNDERLYING"]) + "'");
                                            }

                                            if (loDRS.Count() > 0)
                                            {
                                                // A name and its padded code are added only
                                                // together, keeping the two scrip-name lists paired
                                                // for the name update.
                                                if (string.IsNullOrWhiteSpace(Convert.ToString(lodrExchscrip["SCRIP_NAME"])) == false)
                                                {
                                                    lstscrip_namefo.Add(Convert.ToString(lodrExchscrip["SCRIP_NAME"]));
                                                    lstscrip_cdfo.Add(Convert.ToString(loDRS[0]["scrip_cd"]).PadRight(10, ' '));
                                                }
                                                // One entry per matched exchange row, always taken
                                                // from the first match. These three lists feed only
                                                // the NTRADINGACTIVE insert and can differ in length
                                                // from the per-match lists.
                                                lstscripfo_code.Add(Convert.ToString(loDRS[0]["SCRIP_CODE"]));
                                                lstscrip_cdscrip.Add(Convert.ToString(loDRS[0]["scrip_cd"]).PadRight(10, ' '));
                                                lstfo_code.Add(Convert.ToString(loDRS[0]["FO_CODE"]).PadRight(10, ' '));

                                                for (int cmpparticular = 0; cmpparticular <= loDRS.Count() - 1; cmpparticular++)
                                                {
                                                    // Matched rows with a blank FO_CODE are skipped
                                                    // entirely, both for the deletion-flag reset and for
                                                    // the SCRIPINFO writes.
                                                    if (string.IsNullOrEmpty(Convert.ToString(loDRS[cmpparticular]["FO_CODE"]).Trim()) == false)
                                                    {
                                                        // Added before the option-type switch, so a row
                                                        // whose option type yields -1 still has its
                                                        // SCRIPMASTER deletion flag reset later.
                                                        lstnewscrips.Add(Convert.ToString(loDRS[cmpparticular]["scrip_cd"]));
                                                        string lcticker = Convert.ToString(lodrExchscrip["ticker"]).Trim();
                                                        int lntradelevel = -1;
                                                        // For "FUTIDX" and "FUTSTK" the level is 1 when the
                                                        // ticker is in the futures list. For "OPTCOM" it is
                                                        // 1 when the ticker is in the option list. "OPTIDX"
                                                        // is always 1, and any other type stays -1.
                                                        switch (Convert.ToString(loDRS[cmpparticular]["FO_OPTION_TYPE"]))
                                                        {
                                                            case "FUTIDX":
                                                            case "FUTSTK":
                                                                lntradelevel = lafutureticker.Contains(lcticker) ? 1 : 0;
                                                                break;
                                                            case "OPTCOM":
                                                                lntradelevel = laoptionticker.Contains(lcticker) ? 1 : 0;
                                                                break;
                                                            case "OPTIDX":
                                                                lntradelevel = 1;
                                                                break;
                                                        }

                                                        // At -1 nothing is appended, so these eight lists
                                                        // grow only together and stay aligned for the array
                                                        // binds below.
                                                        if (lntradelevel != -1)
                                                        {
                                                            lsttradelevel.Add(lntradelevel);
                                                            lstexbooktype.Add(lntradelevel == 1 ? "Y" : "S");
                                                            // The trimmed FO_CODE is padded to twelve
                                                            // characters. For example, "AB1" becomes "AB1"
                                                            // followed by nine spaces. It is then written as
                                                            // Artit_1 by the insert.
                                                            lstscrip_code.Add(Convert.ToString(loDRS[cmpparticular]["FO_CODE"]).Trim().PadRight(12, ' '));
                                                            lstscrip_cd.Add(Convert.ToString(loDRS[cmpparticular]["scrip_cd"]).PadRight(10, ' '));
                                                            lstfo_exp_date.Add(Convert.ToString(loDRS[cmpparticular]["FO_EXP_DATE"]));
                                                            lstfo_option_type.Add(Convert.ToString(loDRS[cmpparticular]["FO_OPTION_TYPE"]));
                                                            lstbooktype.Add("70");
                                                            lstScripcode.Add(Convert.ToString(loDRS[cmpparticular]["SCRIP_CODE"]));
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // The check uses lstscrip_cd, but the binds use
                                        // lstScripcode. Both were appended in the same block, so
                                        // they have the same length.
                                        if (lstscrip_cd.Count > 0)
                                        {
                                            // Sets eq_tln to the 1 or 0 level for each matched
                                            // row, keyed by firm, exchange, SCRIP_CODE and option
                                            // type.
                                            lCommand.CommandText = "update SCRIPINFO ";
                                            lCommand.CommandText = lCommand.CommandText + "set eq_tln= :v_cstockstatus ";
                                            lCommand.CommandText = lCommand.CommandText + "where m_client_code= :v_firmnumber ";
                                            lCommand.CommandText = lCommand.CommandText + "and SCRIP_CODE= :v_nquantity ";
                                            lCommand.CommandText = lCommand.CommandText + "and m_market_type= :v_exchange ";
                                            lCommand.CommandText = lCommand.CommandText + "and FO_OPTION_TYPE= :v_iticker";

                                            lCommand.CommandType = CommandType.Text;
                                            lCommand.BindByName = true;
                                            lCommand.ArrayBindCount = lstScripcode.Count();
                                            lCommand.Parameters.Clear();
                                            lCommand.Parameters.Add(olecstockstatus).Value = lsttradelevel.ToArray();
                                            lCommand.Parameters.Add(olequantity).Value = lstScripcode.ToArray();
                                            lCommand.Parameters.Add(olentradelevel).Value = lstfo_option_type.ToArray();
                                            lCommand.Parameters.Add("v_firmnumber", OracleDbType.Varchar2).Value = Enumerable.Repeat(loldclasslibrary.gcFirmnumber, lCommand.ArrayBindCount).ToArray();
                                            lCommand.Parameters.Add("v_exchange", OracleDbType.Varchar2).Value = Enumerable.Repeat(tcExchange, lCommand.ArrayBindCount).ToArray();
                                            lCommand.ExecuteNonQuery();

                                            // Stores the padded scrip code as m_ticker and the
                                            // constant book type as m_nt_instrument for the same
                                            // rows.
                                            lCommand.CommandText = "update SCRIPINFO ";
                                            lCommand.CommandText = lCommand.CommandText + "set m_ticker= :v_cscrip_cd ";
                                            lCommand.CommandText = lCommand.CommandText + ",m_nt_instrument= :v_iticker2 ";
                                            lCommand.CommandText = lCommand.CommandText + "where m_client_code= :v_firmnumber ";
                                            lCommand.CommandText = lCommand.CommandText + "and SCRIP_CODE= :v_nquantity ";
                                            lCommand.CommandText = lCommand.CommandText + "and m_market_type= :v_exchange ";
                                            lCommand.CommandText = lCommand.CommandText + "and FO_OPTION_TYPE= :v_iticker";

                                            lCommand.CommandType = CommandType.Text;
                                            lCommand.BindByName = true;
                                            lCommand.ArrayBindCount = lstScripcode.Count();
                                            lCommand.Parameters.Clear();
                                            lCommand.Parameters.Add(olequantity).Value = lstScripcode.ToArray();
                                            lCommand.Parameters.Add(olecscrip_cd).Value = lstscrip_cd.ToArray();
                                            lCommand.Parameters.Add(olentradelevel).Value = lstfo_option_type.ToArray();
                                            lCommand.Parameters.Add(oletradelevel2).Value = lstbooktype.ToArray();
                                            lCommand.Parameters.Add("v_firmnumber", OracleDbType.Varchar2).Value = Enumerable.Repeat(loldclasslibrary.gcFirmnumber, lCommand.ArrayBindCount).ToArray();
                                            lCommand.Parameters.Add("v_exchange", OracleDbType.Varchar2).Value = Enumerable.Repeat(tcExchange, lCommand.ArrayBindCount).ToArray();
                                            lCommand.ExecuteNonQuery();

                                            // Unlike the "S" insert, this one writes no isin or
                                            // scrip_type columns. Expiry and option type are still
                                            // each written to two columns.
                                            lCommand.CommandText = "INSERT INTO SCRIPINFO ";
                                            lCommand.CommandText = lCommand.CommandText + "(m_client_code ";
                                            lCommand.CommandText = lCommand.CommandText + ", m_market_type ";
                                            lCommand.CommandText = lCommand.CommandText + ", m_transaction_type ";
                                            lCommand.CommandText = lCommand.CommandText + ", Scrip_code ";
                                            lCommand.CommandText = lCommand.CommandText + ", m_ticker ";
                                            lCommand.CommandText = lCommand.CommandText + ", Artit_1 ";
                                            lCommand.CommandText = lCommand.CommandText + ", fo_exp_date ";
                                            lCommand.CommandText = lCommand.CommandText + ", fo_option_type ";
                                            lCommand.CommandText = lCommand.CommandText + ", fo_settlement_date ";
                                            lCommand.CommandText = lCommand.CommandText + ", fo_instrument_type ";
                                            lCommand.CommandText = lCommand.CommandText + ", m_xn_instrument ";
                                            lCommand.CommandText = lCommand.CommandText + ", m_nt_instrument ";
                                            lCommand.CommandText = lCommand.CommandText + ") VALUES ";
                                            lCommand.CommandText = lCommand.CommandText + "(:v_firmnumber ";
                                            lCommand.CommandText = lCommand.CommandText + ", :v_exchange ";
                                            lCommand.CommandText = lCommand.CommandText + ", '6' ";
                                            lCommand.CommandText = lCommand.CommandText + ", :v_nquantity ";
                                            lCommand.CommandText = lCommand.CommandText + ", :v_cscrip_cd ";
                                            lCommand.CommandText = lCommand.CommandText + ", :v_iticker111 ";
                                            lCommand.CommandText = lCommand.CommandText + ", :v_iticker222 ";
                                            lCommand.CommandText = lCommand.CommandText + ", :v_iticker ";
                                            lCommand.CommandText = lCommand.CommandText + ", :v_iusertradelevel ";
                                            lCommand.CommandText = lCommand.CommandText + ", :v_cinstrumenttype ";
                                            lCommand.CommandText = lCommand.CommandText + ", :v_iticker1 ";
                                            lCommand.CommandText = lCommand.CommandText + ", :v_iticker2 ";
                                            lCommand.CommandText = lCommand.CommandText + ") ";

                                            lCommand.CommandType = CommandType.Text;
                                            lCommand.BindByName = true;
                                            lCommand.ArrayBindCount = lstScripcode.Count();
                                            lCommand.Parameters.Clear();
                                            lCommand.Parameters.Add(olequantity).Value = lstScripcode.ToArray();
                                            lCommand.Parameters.Add(olecscrip_cd).Value = lstscrip_cd.ToArray();
                                            lCommand.Parameters.Add(olentrade1).Value = lstscrip_code.ToArray();
                                            lCommand.Parameters.Add(olentrade2).Value = lstfo_exp_date.ToArray();
                                            lCommand.Parameters.Add(olentradelevel).Value = lstfo_option_type.ToArray();
                                            lCommand.Parameters.Add(oleusertradelevel).Value = lstfo_exp_date.ToArray();
                                            lCommand.Parameters.Add(oleinstrumenttype).Value = lstfo_option_type.ToArray();
                                            lCommand.Parameters.Add(oletradelevel1).Value = lstexbooktype.ToArray();
                                            lCommand.Parameters.Add(oletradelevel2).Value = lstbooktype.ToArray();
                                            lCommand.Parameters.Add("v_firmnumber", OracleDbType.Varchar2).Value = Enumerable.Repeat(loldclasslibrary.gcFirmnumber, lCommand.ArrayBindCount).ToArray();
                                            lCommand.Parameters.Add("v_exchange", OracleDbType.Varchar2).Value = Enumerable.Repeat(tcExchange, lCommand.ArrayBindCount).ToArray();
                                            lCommand.ExecuteNonQuery();

                                            // Writes one NTRADINGACTIVE row per matched exchange
                                            // row from the first-match lists. It therefore sets
                                            // its own ArrayBindCount from lstscripfo_code.
                                            lCommand.CommandText = "INSERT INTO NTRADINGACTIVE ";
                                            lCommand.CommandText = lCommand.CommandText + "(cli_firmnumber ";
                                            lCommand.CommandText = lCommand.CommandText + ", market_type ";
                                            lCommand.CommandText = lCommand.CommandText + ", scrip_code ";
                                            lCommand.CommandText = lCommand.CommandText + ", scrip_cd ";
                                            lCommand.CommandText = lCommand.CommandText + ", fo_code ";
                                            lCommand.CommandText = lCommand.CommandText + ") VALUES ";
                                            lCommand.CommandText = lCommand.CommandText + "(:v_firmnumber ";
                                            lCommand.CommandText = lCommand.CommandText + ", :v_exchange ";
                                            lCommand.CommandText = lCommand.CommandText + ", :v_nquantity ";
                                            lCommand.CommandText = lCommand.CommandText + ", :v_cscrip_cd ";
                                            lCommand.CommandText = lCommand.CommandText + ", :v_iticker111 ";
                                            lCommand.CommandText = lCommand.CommandText + ") ";

                                            lCommand.CommandType = CommandType.Text;
                                            lCommand.BindByName = true;
                                            lCommand.ArrayBindCount = lstscripfo_code.Count();
                                            lCommand.Parameters.Clear();
                                            lCommand.Parameters.Add(olequantity).Value = lstscripfo_code.ToArray();
                                            lCommand.Parameters.Add(olecscrip_cd).Value = lstscrip_cdscrip.ToArray();
                                            lCommand.Parameters.Add(olentrade1).Value = lstfo_code.ToArray();
                                            lCommand.Parameters.Add("v_firmnumber", OracleDbType.Varchar2).Value = Enumerable.Repeat(loldclasslibrary.gcFirmnumber, lCommand.ArrayBindCount).ToArray();
                                            lCommand.Parameters.Add("v_exchange", OracleDbType.Varchar2).Value = Enumerable.Repeat(tcExchange, lCommand.ArrayBindCount).ToArray();
                                            lCommand.ExecuteNonQuery();
                                        }

                                        // Marks every matched stored scrip with a non-blank
                                        // FO_CODE as not deleted in SCRIPMASTER. If the same scrip
                                        // matched more than once, it appears more than once here.
                                        if (lstnewscrips.Count > 0)
                                        {
                                            // Keyed by the raw scrip_cd from SCRIPINFO, without
                                            // the padding that the other cscrip_cd binds in this
                                            // branch apply.
                                            lCommand.CommandText = "update SCRIPMASTER set deletionflag = 'N' where cli_firmnumber= :v_firmnumber and cscrip_cd= :v_cscrip_cd";

                                            lCommand.CommandType = CommandType.Text;
                                            lCommand.BindByName = true;
                                            lCommand.ArrayBindCount = lstnewscrips.Count();
                                            lCommand.Parameters.Clear();
                                            lCommand.Parameters.Add(olecscrip_cd).Value = lstnewscrips.ToArray();
                                            lCommand.Parameters.Add("v_firmnumber", OracleDbType.Varchar2).Value = Enumerable.Repeat(loldclasslibrary.gcFirmnumber, lCommand.ArrayBindCount).ToArray();
                                            lCommand.ExecuteNonQuery();

                                            // Copies each non-blank exchange scrip name onto the
                                            // matched master row.
                                            lCommand.CommandText = "update SCRIPMASTER ";
                                            lCommand.CommandText = lCommand.CommandText + "set scrip_name= :v_cscrip_code ";
                                            lCommand.CommandText = lCommand.CommandText + "where cli_firmnumber= :v_firmnumber ";
                                            lCommand.CommandText = lCommand.CommandText + "and cscrip_cd= :v_cscrip_cd";

                                            lCommand.CommandType = CommandType.Text;
                                            lCommand.BindByName = true;
                                            // If no file row carried a name, this count is zero
                                            // and the update is skipped.
                                            lCommand.ArrayBindCount = lstscrip_cdfo.Count();
                                            lCommand.Parameters.Clear();
                                            lCommand.Parameters.Add(olecscrip_cd).Value = lstscrip_cdfo.ToArray();
                                            lCommand.Parameters.Add(olecscrip_code).Value = lstscrip_namefo.ToArray();
                                            lCommand.Parameters.Add("v_firmnumber", OracleDbType.Varchar2).Value = Enumerable.Repeat(loldclasslibrary.gcFirmnumber, lCommand.ArrayBindCount).ToArray();
                                            if (lstscrip_cdfo.Count > 0)
                                            {
                                                lCommand.ExecuteNonQuery();
                                            }
                                        }
                                    }
                                }

                                // Reached only when both tables had rows. Only then does the
                                // method return "S".
                                tr.Commit();
                                lcretstr = "S";
                            }
                        }
                        break;
                }

                // A fresh table is queried after the writes, so the caller sees SCRIPINFO as
                // committed, including rows inserted above.
                lotable = new DataTable();
                lcSql = string.Empty;
                lcSql = lcSql + "select ";
                lcSql = lcSql + "SCRIP_CODE ";
                lcSql = lcSql + ",ISIN ";
                lcSql = lcSql + ",scrip_type ";
                lcSql = lcSql + ",scrip_stock_status ";
                // Unlike the first read, this column list is the same for both operations. An "S"
                // caller therefore gets m_xy_instrument and m_xn_instrument but not OE_SCRIPCODE
                // or OE_DELETIONFLAG.
                lcSql = lcSql + ",m_xy_instrument ";
                lcSql = lcSql + ",eq_tln ";
                lcSql = lcSql + ",m_xn_instrument ";
                lcSql = lcSql + ",case when fo_instrument = 'OPTSTK' then '70' when fo_instrument = 'FUTSTK' then '71' when fo_instrument = 'OPTIDX' then '72' when fo_instrument = 'FUTIDX' then '73' else null end fo_tlv ";
                lcSql = lcSql + ",regexp_replace(ARTIT_1,'[^[:alnum:] ]','') ARTIT_1 ";
                lcSql = lcSql + ",FO_CODE ";
                lcSql = lcSql + ",FO_UNDERLYING ";
                lcSql = lcSql + ",case when FO_EXP_DATE is null then null else TO_CHAR(FO_EXP_DATE,'DD-MM-YYYY') end FO_EXP_DATE ";
                lcSql = lcSql + ",FO_INSTRUMENT_TYPE ";
                lcSql = lcSql + ",FO_OPTION_TYPE ";
                lcSql = lcSql + ",FO_STRIKE_OFFSET ";
                lcSql = lcSql + ",FO_SPREAD_NUMBER ";
                lcSql = lcSql + ",FO_CORPORATE ";
                lcSql = lcSql + ",FO_SETTLEMENT_DATE ";
                lcSql = lcSql + ",SECONDARY_SYMBOL ";
                lcSql = lcSql + ",m_ticker as scrip_cd ";
                lcSql = lcSql + "FROM ";
                lcSql = lcSql + "SCRIPINFO";
                lcSql = lcSql + " WHERE ";
                lcSql = lcSql + "equal(m_nt_instrument,4)=1 ";
                lcSql = lcSql + "and equal(m_market_type, :v_exchange) = 1 ";
                lcSql = lcSql + "and equal(m_client_code, :v_firmnumber)= 1 ";
                if (tcExchOperation.Trim().Equals("S"))
                {
                    lcSql = lcSql + " AND equal(OE_DELETIONFLAG,'Y')=2";
                }

                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.SelectCommand.BindByName = true;
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("v_exchange", OracleDbType.Varchar2).Value = tcExchange;
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("v_firmnumber", OracleDbType.Varchar2).Value = loldclasslibrary.gcFirmnumber;
                loldclasslibrary.moDataadapter.Fill(lotable);

                // The out table is set only here, after every write and the reload have succeeded.
                tblExscrip = lotable;
            }

            catch (Exception ex)
            {
                // The line number is read from the text after the first ":line " in the stack
                // trace. It stays 0 when no such marker is found.
                int lnLineNumber = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line \d"))
                {
                    if (Regex.Match(ex.StackTrace, @":line \d").Index > 0)
                    {
                        lnLineNumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@":line") + 6));
                    }
                }

                // Combines the exception message, the method name and the line number. The same
                // text is also passed to WriteToErrorLog with the firm, the user and IP, and the
                // last SQL.
                loldclasslibrary.gcErrormessage = "Error : " + ex.Message + Environment.NewLine + "Method Name : " + System.Reflection.MethodBase.GetCurrentMethod().Name + ", Line Number:" + lnLineNumber + "";

                //--------To log in file Error--------------
                loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, lcSql);
                // Undoes every array-bound write of the branch that had started a transaction. For
                // failures before BeginTransaction, tr is still null.
                if (tr != null)
                {
                    tr.Rollback();
                }
                // The connection is closed on this failure path, unlike the success path, so the
                // caller must reopen it before reusing the library object.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                //--------------------Function end part-------------------
                return null;
            }

            //--------------------Function end part-------------------
            return lcretstr;
        }
    }
}
