/*
 * Turns an exchange square-off upload file into a comma-separated text file of sell or buy lines,
 * one per matched holding. The method first checks the process, the connection and the inputs,
 * then loads the settlement master and exchange parameters through loAldeRia. It reads the upload
 * file into an in-memory sheet and splits each sheet row that has a blank margin across the latest
 * certified holdings from tblpersondetails. Results go back through the returned sheet, the
 * tcOutputfile out parameter and loLdcommon.gcErrormessage. The connection on loLdcommon is shared
 * state: once the try block is entered, it is disposed and set to null on every exit, so each call
 * needs a fresh open connection.
 */
using System;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using System.Reflection;

namespace DAL
{
    public partial class dalImportHairCut : DalDispose
    {
        /// <summary>
        /// On success it returns the parsed sheet and sets tcOutputfile to the path of the written
        /// file. On failure it returns null, leaves tcOutputfile null and puts the reason in
        /// loLdcommon.gcErrormessage. tnCommonfileformat 0 selects the seven-column layout and any
        /// other value selects the wide layout. tnCreditcloseout 0 writes S lines numbered from
        /// 10000, and any other value writes B lines numbered from 1. In the wide layout, only 0
        /// and 1 let rows through.
        /// </summary>
        public DataTable NseSquareoffconversion(int tnDatasessionid, string tcExchangecode, string tcBooktypecode,
            int tnSettlement, Ldcommon.ldclasslibrary loLdcommon, string tcPrnfile, DateTime tdTransactiondate
            , string tcFilepath, string tcBackend, string tcBooktype, string tcExchangeOperation,
            Ldcommon.ldclasslibrary loAldeRia, int tnCreditcloseout, out string tcOutputfile, int tnIgnoreStt, int tnCommonfileformat)
        {
            // The out parameter must be assigned before the early returns below, which exit
            // without reaching the try block.
            tcOutputfile = null;
            // A 32-bit process on a 64-bit system is refused. This return and the next one sit
            // outside the try, so the finally block does not run: the connection is closed here
            // but neither disposed nor cleared.
            if ((Environment.Is64BitOperatingSystem == true) && (Environment.Is64BitProcess == false))
            {
                loLdcommon.gcErrormessage = "OI0112: Please run Protrader 64 bit version for this operation, per user base setting. Export is cancelled.";
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
            // Everything below queries through loLdcommon.gcConn, so it must already be open; this
            // method never opens it.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Problem in database connection, please try again after re-login.";
                return null;
            }
            // Declared outside the try so the catch block can close whichever streams were opened
            // before a failure.
            StreamWriter loSequentialText = null;
            StreamReader loStrReader = null;
            // Holds the last SQL text built. The catch block passes it to the error log, so a
            // failure reports the most recent query, or an empty string if none was built yet.
            string gsquery = string.Empty;
            try
            {
                // Created empty so the early-exit cleanup below can dispose it uniformly before it
                // is replaced by the settlement master result.
                DataTable dt_settslmentmaster = new DataTable();
                if (string.IsNullOrEmpty(tcPrnfile))
                {
                    loLdcommon.gcErrormessage = "OI0022:Upload File is not found";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    if (dt_settslmentmaster != null)
                    {
                        dt_settslmentmaster.Rows.Clear();
                        dt_settslmentmaster.Dispose();
                    }
                    return null;
                }

                // Only the BSECM operation is accepted; any other value ends here with a message.
                if (tcExchangeOperation.Trim() != "BSECM")
                {
                    loLdcommon.gcErrormessage = "This method is valid for BSECM Exchange.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    if (dt_settslmentmaster != null)
                    {
                        dt_settslmentmaster.Rows.Clear();
                        dt_settslmentmaster.Dispose();
                    }
                    return null;
                }

                if (!File.Exists(tcPrnfile))
                {
                    loLdcommon.gcErrormessage = "OI0099: Metafile " + tcPrnfile +
                        " is missing,Null Value not valid ,make sure correct file is uploaded";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    if (dt_settslmentmaster != null)
                    {
                        dt_settslmentmaster.Rows.Clear();
                        dt_settslmentmaster.Dispose();
                    }
                    return null;
                }

                // Settlement type passed to getSettlementmaster; it is used for nothing else.
                int tnSettmentype = 5;

                dt_settslmentmaster = loAldeRia.getSettlementmaster(tnDatasessionid, tnSettmentype,
                    tcExchangecode, tcBooktypecode, tnSettlement, DateTime.Now, loLdcommon);
                // loAldeRia reports success through a message whose first two characters are "OK".
                // A message shorter than two characters makes Substring throw, which lands in the
                // catch block.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    if (dt_settslmentmaster != null)
                    {
                        dt_settslmentmaster.Rows.Clear();
                        dt_settslmentmaster.Dispose();
                    }
                    return null;
                }

                // The settlement master rows are only checked for presence; nothing later reads
                // their values.
                if (dt_settslmentmaster.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Settlement Dates has not set in settlement master";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    if (dt_settslmentmaster != null)
                    {
                        dt_settslmentmaster.Rows.Clear();
                        dt_settslmentmaster.Dispose();
                    }
                    return null;
                }


                // Only the first row of this result is used later, for its INSTRUMENTIDENTIFIER
                // column, which goes into every output line.
                DataTable dt_gttExchangeparameter = loAldeRia.getExchangeparameter(2, 1, "", ""
                    , System.Convert.ToString(1986207), System.Convert.ToString(1986224), tcExchangecode, "", loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    if (dt_gttExchangeparameter != null)
                    {
                        dt_gttExchangeparameter.Rows.Clear();
                        dt_gttExchangeparameter.Dispose();
                    }
                    if (dt_settslmentmaster != null)
                    {
                        dt_settslmentmaster.Rows.Clear();
                        dt_settslmentmaster.Dispose();
                    }
                    return null;
                }

                if (dt_gttExchangeparameter.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "OI0047: NSE Cash Exchange Rows Not computed as Exchange parameter not found for exchange " +
                        tcExchangecode;
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    if (dt_gttExchangeparameter != null)
                    {
                        dt_gttExchangeparameter.Rows.Clear();
                        dt_gttExchangeparameter.Dispose();
                    }
                    if (dt_settslmentmaster != null)
                    {
                        dt_settslmentmaster.Rows.Clear();
                        dt_settslmentmaster.Dispose();
                    }
                    gsquery = null;
                    return null;
                }

                // A blank tcFilepath falls back to the system temp folder. The output name is
                // appended to this path without a separator, so a supplied path needs a trailing
                // one, as Path.GetTempPath's result has.
                string strPathext = string.Empty;
                if (tcFilepath.Trim() == "")
                {
                    strPathext = Path.GetTempPath();
                }
                else
                {
                    strPathext = tcFilepath.Trim();
                }
                if (!Directory.Exists(strPathext))
                {
                    // When the folder cannot be created, the method returns null without setting a
                    // message here. The finally block still disposes the connection.
                    bool Createdirectory = loLdcommon.Createdirectory(strPathext);
                    if (Createdirectory == false)
                    {
                        if (dt_gttExchangeparameter != null)
                        {
                            dt_gttExchangeparameter.Rows.Clear();
                            dt_gttExchangeparameter.Dispose();
                        }
                        if (dt_settslmentmaster != null)
                        {
                            dt_settslmentmaster.Rows.Clear();
                            dt_settslmentmaster.Dispose();
                        }
                        gsquery = null;
                        return null;
                    }
                }

                DataTable dt_StockHaircut = new DataTable();

                gsquery = string.Empty;
                // Selects stock rows for the firm, exchange, book type and settlement with
                // Calstoppage 'N'. They are joined to small.scrip1 on SEBISCRIPCODE = SYMBOL and
                // limited to trade dates equal to BSEDATE or -1. The filled table is not read
                // again in this method.
                gsquery = "select trim(tsrcontrol.CLIENT1) CLIENT1, trim(ISIN) ISIN, SELLQTY,PAYAMOUNT,SETTLEMENTTYPE,SETTLEMENTNUMBER, CASH_STTPCT from tsrcontrol, small.scrip1 where trim(tsrcontrol.firmnumber)= :firmnumber ";
                gsquery = gsquery + "and CASH_STTPCT In(0.025,0.1) ";
                gsquery = gsquery + "and TSRCONTROL.EXCHANGE =  :exchangecode ";
                gsquery = gsquery + "and TSRCONTROL.BOOKTYPE =  :booktypecode ";
                gsquery = gsquery + "and TSRCONTROL.Calstoppage =  'N'";
                gsquery = gsquery + "and TSRCONTROL.SETTLEMENTNUMBER =  :settlementnumber ";
                gsquery = gsquery + "and (TSRCONTROL.TRADE_DATE = BSEDATE or TSRCONTROL.TRADE_DATE = -1) and TSRCONTROL.SEBISCRIPCODE = SCRIP1.SYMBOL";
                OracleCommand loCommand = new OracleCommand(gsquery, loLdcommon.gcConn);
                // With BindByName, the :name placeholders match parameters by name rather than by
                // the order they were added.
                loCommand.BindByName = true;
                loCommand.Parameters.Add("firmnumber", OracleDbType.Char).Value = loLdcommon.gcFirmnumber;
                loCommand.Parameters.Add("exchangecode", OracleDbType.Char).Value = tcExchangecode;
                loCommand.Parameters.Add("booktypecode", OracleDbType.Char).Value = tcBooktypecode;
                loCommand.Parameters.Add("settlementnumber", OracleDbType.Int32).Value = tnSettlement;
                // The adapter is kept on loLdcommon, so the finally block disposes whichever
                // adapter was assigned last.
                loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);
                int gnrows = loLdcommon.moDataadapter.Fill(dt_StockHaircut);

                gsquery = string.Empty;
                // For each refno, this keeps rows at the highest batchno among reportable,
                // certified rows. Holdings are later matched on client1 and supply sharesheld and
                // acctype.
                gsquery = "select trim(client1) client1, trim(isin) isin, sharesheld, acctype from tblpersondetails ";
                gsquery = gsquery + "where (batchno, refno) in (select max(batchno), refno from tblpersondetails ";
                gsquery = gsquery + "where whetreportable = 1 and iscertified = 1 ";
                gsquery = gsquery + "group by refno) ";
                loLdcommon.moDataadapter = new OracleDataAdapter(gsquery, loLdcommon.gcConn);
                DataTable dt_Holding = new DataTable();
                int gnrows1 = loLdcommon.moDataadapter.Fill(dt_Holding);
                DataTable dt_SquareoffSheet = new DataTable();
                dt_SquareoffSheet.Columns.Add("ScripCode");
                dt_SquareoffSheet.Columns.Add("Symbol");
                dt_SquareoffSheet.Columns.Add("Clientcode");
                dt_SquareoffSheet.Columns.Add("Rateperguy");
                dt_SquareoffSheet.Columns.Add("VolumeSettled");
                dt_SquareoffSheet.Columns.Add("Settlementamt");
                dt_SquareoffSheet.Columns.Add("Marginamt");

                loStrReader = File.OpenText(tcPrnfile);
                // The first line is read and split only to skip it as a header; the loop
                // overwrites its fields. An empty file gives a null line here, and Split throws
                // into the catch block.
                string lcLinesprn = loStrReader.ReadLine();
                string[] lcFields = lcLinesprn.Split(new Char[] { ',' });
                double result;

                // A line with fewer comma-separated fields than an index read below throws
                // IndexOutOfRangeException, which aborts the whole run through the catch block.
                while (loStrReader.Peek() != -1)
                {
                    lcLinesprn = loStrReader.ReadLine();
                    lcFields = lcLinesprn.Split(new Char[] { ',' });
                    if(tnCommonfileformat==0)
                    {
                       // Because && binds tighter than ||, a row passes when field 4 is numeric
                       // and one of three cases holds. Book type 1, 2 or 3 passes when field 2 is
                       // not PENDING or CLOSED. Book type 4 or 9 passes when field 1 is PENDING or
                       // CLOSED, or when field 2 equals BSECM. Example: book type "4" with PENDING
                       // in field 1 is kept, and its Symbol is stored blank.
                       if (double.TryParse(lcFields[4], out result)
                        && ((tcBooktypecode.Trim() == "1" || tcBooktypecode.Trim() == "2"
                        || tcBooktypecode.Trim() == "3") && (lcFields[2] != "PENDING" && lcFields[2] != "CLOSED")
                        || ((tcBooktypecode.Trim() == "4" || tcBooktypecode.Trim() == "9") && (lcFields[1] == "PENDING" || lcFields[1] == "CLOSED"))
                        || ((tcBooktypecode.Trim() == "4" || tcBooktypecode.Trim() == "9") && lcFields[2] == "BSECM")))
                        {
                            DataRow dr = dt_SquareoffSheet.NewRow();
                            dr["ScripCode"] = lcFields[0];
                            // A PENDING or CLOSED value in field 1 is stored as a blank Symbol,
                            // and the firm-parameter lookup below then matches on that blank
                            // value.
                            dr["Symbol"] = (Convert.ToString(lcFields[1]).Trim() == "PENDING" || Convert.ToString(lcFields[1]).Trim() == "CLOSED") ? "" : lcFields[1];
                            dr["Clientcode"] = lcFields[2];
                            // A non-numeric rate, volume or amount leaves its own column unset.
                            // The Marginamt assignments in these else branches are replaced by the
                            // final margin step, which alone decides Marginamt.
                            if (double.TryParse(lcFields[3], out result))
                            {
                                dr["Rateperguy"] = lcFields[3];
                            }
                            else
                            {
                                dr["Marginamt"] = "";
                            }

                            if (double.TryParse(lcFields[4], out result))
                            {
                                dr["VolumeSettled"] = lcFields[4];
                            }
                            else
                            {
                                dr["Marginamt"] = "";
                            }

                            if (double.TryParse(lcFields[5], out result))
                            {
                                dr["Settlementamt"] = lcFields[5];
                            }
                            else
                            {
                                dr["Marginamt"] = "";
                            }

                            // Marginamt ends as field 6 when that field is numeric and blank
                            // otherwise. Only rows with a blank Marginamt are written to the
                            // output file below.
                            if (double.TryParse(lcFields[6], out result))
                            {
                                dr["Marginamt"] = lcFields[6];
                            }
                            else
                            {
                                dr["Marginamt"] = "";
                            }
                            dt_SquareoffSheet.Rows.Add(dr);
                        }       
                    }
                    else
                    {
                        // Wide layout: field 16 must be numeric and field 14 must be "Normal".
                        // Field 15 must be "C" when tnCreditcloseout is 0, or "F" when it is 1.
                        // Field 9 must not be PENDING or CLOSED for book types 1 to 3, and must be
                        // PENDING or CLOSED for book types 4 and 9.
                        if (double.TryParse(lcFields[16], out result) && System.Convert.ToString(lcFields[14]) == "Normal"
                        && (((tnCreditcloseout == 0) && (lcFields[15] == "C")) || (tnCreditcloseout == 1 && lcFields[15] == "F"))
                        && ((tcBooktypecode.Trim() == "1" || tcBooktypecode.Trim() == "2"
                        || tcBooktypecode.Trim() == "3") && (lcFields[9] != "PENDING" && lcFields[9] != "CLOSED")
                        || ((tcBooktypecode.Trim() == "4" || tcBooktypecode.Trim() == "9") && (lcFields[9] == "PENDING" || lcFields[9] == "CLOSED"))))
                        {
                            DataRow dr = dt_SquareoffSheet.NewRow();
                            // ScripCode is padded to ten characters in this layout only, and the
                            // holding and firm-parameter lookups compare against the padded text.
                            dr["ScripCode"] = System.Convert.ToString(lcFields[8]).ToString().PadRight(10, ' ');
                            dr["Symbol"] = (System.Convert.ToString(lcFields[9]).Trim() == "PENDING" || System.Convert.ToString(lcFields[9]).Trim() == "CLOSED") ? "" : lcFields[9];
                            dr["Clientcode"] = lcFields[5];
                            // Field mapping for this layout: 6 is the rate, 16 the volume, 17 the
                            // settlement amount and 18 the margin. As above, only field 18 decides
                            // the final Marginamt.
                            if (double.TryParse(lcFields[6], out result))
                            {
                                dr["Rateperguy"] = lcFields[6];
                            }
                            else
                            {
                                dr["Marginamt"] = "";
                            }

                            if (double.TryParse(lcFields[16], out result))
                            {
                                dr["VolumeSettled"] = lcFields[16];
                            }
                            else
                            {
                                dr["Marginamt"] = "";
                            }

                            if (double.TryParse(lcFields[17], out result))
                            {
                                dr["Settlementamt"] = lcFields[17];
                            }
                            else
                            {
                                dr["Marginamt"] = "";
                            }

                            if (double.TryParse(lcFields[18], out result))
                            {
                                dr["Marginamt"] = lcFields[18];
                            }
                            else
                            {
                                dr["Marginamt"] = "";
                            }
                            dt_SquareoffSheet.Rows.Add(dr);
                        }
                    }
                }

                // This call signals success with a message whose first two characters are "00",
                // not the "OK" prefix checked after the loAldeRia calls. Its rows supply the ISIN
                // for each output line.
                DataTable dt_Firmparam = loLdcommon.CompanyForExchange_Booktype(tcExchangecode, tcBooktypecode,
                    0, "", 1, 1, "", 13);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "00")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    if (loStrReader != null)
                    {
                        loStrReader.Close();
                    }
                    if (dt_Firmparam != null)
                    {
                        dt_Firmparam.Rows.Clear();
                        dt_Firmparam.Dispose();
                    }
                    if (dt_gttExchangeparameter != null)
                    {
                        dt_gttExchangeparameter.Rows.Clear();
                        dt_gttExchangeparameter.Dispose();
                    }
                    if (dt_settslmentmaster != null)
                    {
                        dt_settslmentmaster.Rows.Clear();
                        dt_settslmentmaster.Dispose();
                    }
                    gsquery = null;
                    return null;
                }
                // The file name combines exchange, book type, user id and the current time to the
                // second. Two runs in the same second for the same user and codes name the same
                // file, and StreamWriter overwrites it.
                string INSTRUMENTIDENTIFIER = strPathext + "BSECMSqroff_" + tcExchangecode.Trim() + "_" + tcBooktypecode.Trim() + "_" + loLdcommon.gcUserid.Trim() + "_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".txt";
                loSequentialText = new StreamWriter(INSTRUMENTIDENTIFIER);
                // Fixed value written as the fifth field of every output line.
                string alcolu = "2AR";
                string lcdata = string.Empty;

                // The sequence number appears twice in each line, padded to seven digits after the
                // transaction date. With tnCreditcloseout 0, the first line's key reads ddMMyyyy
                // followed by 0010000.
                int tnseq = 1;
                if(tnCreditcloseout==0)
                {
                    tnseq = 10000;
                }

                for (int sn = 0; sn <= dt_SquareoffSheet.Rows.Count - 1; sn++)
                {
                    // Rows with a numeric Marginamt stay in the returned sheet but produce no
                    // output line.
                    if (string.IsNullOrWhiteSpace(Convert.ToString(dt_SquareoffSheet.Rows[sn]["Marginamt"])))
                    {
                        string lcisin = string.Empty;
                        DataRow[] loDataHC;
                        // Takes the ISIN from the first firm-parameter row matching this ScripCode
                        // and Symbol. With no match, lcisin stays empty and the line carries an
                        // empty ISIN field. An apostrophe in either value makes the filter text
                        // invalid and throws into the catch block.
                        loDataHC = dt_Firmparam.Select("CLIENT1 = '" + Convert.ToString(dt_SquareoffSheet.Rows[sn]["ScripCode"])
                            + "' and SCRIP1.SYMBOL = '" + Convert.ToString(dt_SquareoffSheet.Rows[sn]["Symbol"]) + "'");
                        if (loDataHC.Length != 0)
                        {
                            lcisin = Convert.ToString(loDataHC[0]["ISIN"]);
                        }

                        // Saved so the original volume can be restored after the allocation loop
                        // reduces VolumeSettled.
                        double lnvolume = Convert.ToDouble(dt_SquareoffSheet.Rows[sn]["VolumeSettled"]);

                        DataRow[] loRowselor;
                        loRowselor = null;
                        // Holdings are matched on client1 against the sheet's ScripCode value. The
                        // returned rows belong to dt_Holding, so balances reduced here carry over
                        // to later sheet rows that match the same client1.
                        loRowselor = dt_Holding.Select("CLIENT1 = '" + Convert.ToString(dt_SquareoffSheet.Rows[sn]["ScripCode"]) + "'");
                        if (loRowselor.Length != 0)
                        {
                            // Allocates the volume across holdings in table order. Example: a
                            // volume of 100 with holdings of 30, 50 and 40 writes a line of 30
                            // (volume drops to 70) and a line of 50 (volume drops to 20). The 40
                            // holding exceeds the remaining 20, so a line of 20 is written, that
                            // holding keeps 20 and the loop breaks. With holdings of only 30 and
                            // 50, lines of 30 and 50 are written and the remaining 20 gets no
                            // line.
                            for (int k = 0; k <= loRowselor.Length - 1; k++)
                            {
                                // A holding no larger than the remaining volume is used in full:
                                // its quantity goes on the line and the holding is zeroed.
                                if (Convert.ToDouble(loRowselor[k]["sharesheld"])
                                    <= Convert.ToDouble(dt_SquareoffSheet.Rows[sn]["VolumeSettled"]))
                                {
                                    // Fourteen fields: the date plus sequence, scrip code, symbol,
                                    // ISIN, the fixed code, S or B, quantity, settlement amount,
                                    // account type and instrument identifier. Then come two
                                    // date-time stamps, the date plus sequence again and a final
                                    // stamp. The sheet's settlement amount is written unchanged on
                                    // every split line. With tnIgnoreStt 1 each time part is
                                    // 000000; otherwise it is the current clock time.
                                    string mdata = tdTransactiondate.ToString("ddMMyyyy") + tnseq.ToString().PadLeft(7, '0')
                                        + "," + Convert.ToString(dt_SquareoffSheet.Rows[sn]["ScripCode"]) + ","
                                        + Convert.ToString(dt_SquareoffSheet.Rows[sn]["Symbol"]) + ","
                                        + lcisin + "," + alcolu + "," + (tnCreditcloseout == 0 ? "S" : "B") + ","
                                        + Convert.ToString(loRowselor[k]["sharesheld"]).Trim() + ","
                                        + Convert.ToString(dt_SquareoffSheet.Rows[sn]["Settlementamt"]).Trim() + ","
                                        + Convert.ToString(loRowselor[k]["acctype"]).Trim() + ","
                                        + Convert.ToString(dt_gttExchangeparameter.Rows[0]["INSTRUMENTIDENTIFIER"]).Trim() + ","
                                        + (tnIgnoreStt != 1 ? $"{tdTransactiondate:ddMMyyyy}{DateTime.Now:HHmmss}" : tdTransactiondate.ToString("ddMMyyyy") + "000000") + ","
                                        + tdTransactiondate.ToString("ddMMyyyy") + (tnIgnoreStt != 1 ? $"{DateTime.Now:HHmmss}" : "000000") + ","
                                        + tdTransactiondate.ToString("ddMMyyyy") + tnseq.ToString().PadLeft(7, '0') + ","
                                        + (tnIgnoreStt != 1 ? $"{tdTransactiondate:ddMMyyyy}{DateTime.Now:HHmmss}" : tdTransactiondate.ToString("ddMMyyyy") + "000000");
                                    lcdata = string.Concat(mdata);
                                    loSequentialText.WriteLine(lcdata);
                                    // Reduces the remaining volume so the next holding is compared
                                    // against what is left.
                                    dt_SquareoffSheet.Rows[sn]["VolumeSettled"] = Convert.ToDouble(dt_SquareoffSheet.Rows[sn]["VolumeSettled"])
                                        - Convert.ToDouble(loRowselor[k]["sharesheld"]);
                                    // Zeroing marks the holding as used for any later sheet row
                                    // with the same client1.
                                    loRowselor[k]["sharesheld"] = 0;
                                    tnseq++;
                                }
                                else
                                {
                                    // Same layout as above, but the quantity is the remaining
                                    // volume, which fits inside this holding.
                                    string mdata = tdTransactiondate.ToString("ddMMyyyy") + tnseq.ToString().PadLeft(7, '0') + ","
                                        + Convert.ToString(dt_SquareoffSheet.Rows[sn]["ScripCode"]) + ","
                                        + Convert.ToString(dt_SquareoffSheet.Rows[sn]["Symbol"]) + ","
                                        + lcisin + "," + alcolu + "," + (tnCreditcloseout == 0 ? "S" : "B") + ","
                                        + Convert.ToString(dt_SquareoffSheet.Rows[sn]["VolumeSettled"]).Trim() + ","
                                        + Convert.ToString(dt_SquareoffSheet.Rows[sn]["Settlementamt"]).Trim() + ","
                                        + Convert.ToString(loRowselor[k]["acctype"]).Trim() + ","
                                        + Convert.ToString(dt_gttExchangeparameter.Rows[0]["INSTRUMENTIDENTIFIER"]).Trim() + ","
                                        + (tnIgnoreStt != 1 ? $"{tdTransactiondate:ddMMyyyy}{DateTime.Now:HHmmss}" : tdTransactiondate.ToString("ddMMyyyy") + "000000") + ","
                                        + tdTransactiondate.ToString("ddMMyyyy") + (tnIgnoreStt != 1 ? $"{DateTime.Now:HHmmss}" : "000000") + ","
                                        + tdTransactiondate.ToString("ddMMyyyy") + tnseq.ToString().PadLeft(7, '0') + ","
                                        + (tnIgnoreStt != 1 ? $"{tdTransactiondate:ddMMyyyy}{DateTime.Now:HHmmss}" : tdTransactiondate.ToString("ddMMyyyy") + "000000");
                                    lcdata = string.Concat(mdata);
                                    loSequentialText.WriteLine(lcdata);
                                    // The holding keeps the unallocated balance; for example, 40
                                    // held against 20 remaining leaves 20 for a later sheet row.
                                    loRowselor[k]["sharesheld"] = Convert.ToDouble(loRowselor[k]["sharesheld"])
                                        - Convert.ToDouble(dt_SquareoffSheet.Rows[sn]["VolumeSettled"]);
                                    tnseq++;
                                    // The remaining volume is fully covered, so no further
                                    // holdings are used for this row.
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // With no holding for the client, the full volume goes on one line of
                            // thirteen fields, because the account type field is left out.
                            string mdata = tdTransactiondate.ToString("ddMMyyyy") + tnseq.ToString().PadLeft(7, '0') + ","
                                + Convert.ToString(dt_SquareoffSheet.Rows[sn]["ScripCode"]) + ","
                                + Convert.ToString(dt_SquareoffSheet.Rows[sn]["Symbol"]) + ","
                                + lcisin + "," + alcolu + "," + (tnCreditcloseout == 0 ? "S" : "B") + ","
                                + Convert.ToString(dt_SquareoffSheet.Rows[sn]["VolumeSettled"]).Trim() + ","
                                + Convert.ToString(dt_SquareoffSheet.Rows[sn]["Settlementamt"]).Trim() + ","
                                + Convert.ToString(dt_gttExchangeparameter.Rows[0]["INSTRUMENTIDENTIFIER"]).Trim() + ","
                                + (tnIgnoreStt != 1 ? $"{tdTransactiondate:ddMMyyyy}{DateTime.Now:HHmmss}" : tdTransactiondate.ToString("ddMMyyyy") + "000000") + ","
                                + tdTransactiondate.ToString("ddMMyyyy") + (tnIgnoreStt != 1 ? $"{DateTime.Now:HHmmss}" : "000000") + ","
                                + tdTransactiondate.ToString("ddMMyyyy") + tnseq.ToString().PadLeft(7, '0') + ","
                                + (tnIgnoreStt != 1 ? $"{tdTransactiondate:ddMMyyyy}{DateTime.Now:HHmmss}" : tdTransactiondate.ToString("ddMMyyyy") + "000000");
                            lcdata = string.Concat(mdata);
                            loSequentialText.WriteLine(lcdata);
                            tnseq++;
                        }
                        // Restores the volume read from the upload file, so the returned sheet
                        // shows original volumes rather than what was left after allocation.
                        dt_SquareoffSheet.Rows[sn]["VolumeSettled"] = lnvolume;
                    }
                }

                // The streams are closed, then disposed, then set to null, so that if a later
                // cleanup step throws, the catch block does not close them again.
                if (loSequentialText != null)
                {
                    loSequentialText.Close();
                }
                if (loStrReader != null)
                {
                    loStrReader.Close();
                }

                if (loSequentialText != null)
                {
                    loSequentialText.Dispose();
                }

                if (loStrReader != null)
                {
                    loStrReader.Dispose();
                }

                loStrReader = null;
                loSequentialText = null;
                // The lookup tables are emptied and disposed; the sheet itself is returned to the
                // caller and stays alive.
                if (dt_Firmparam != null)
                {
                    dt_Firmparam.Rows.Clear();
                    dt_Firmparam.Dispose();
                }
                if (dt_gttExchangeparameter != null)
                {
                    dt_gttExchangeparameter.Rows.Clear();
                    dt_gttExchangeparameter.Dispose();
                }

                if (dt_settslmentmaster != null)
                {
                    dt_settslmentmaster.Rows.Clear();
                    dt_settslmentmaster.Dispose();
                }
                gsquery = null;

                // The output path is handed out only after the writer has been closed, so the file
                // is complete when the caller sees it.
                tcOutputfile = INSTRUMENTIDENTIFIER;
                // On success, the message reports how many sheet rows were parsed from the upload
                // file. That count includes rows skipped for a numeric margin, so it can differ
                // from the number of lines written.
                loLdcommon.gcErrormessage = "Number of records generated: " + dt_SquareoffSheet.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The connection closed just above is also disposed and cleared by the finally
                // block before the caller receives this table.
                return dt_SquareoffSheet;
            }
            catch (Exception exception)
            {
                // Tries to read a position number from the stack trace text after "linenum". It
                // stays 0 when that text is absent or sits at the very start of the trace.
                int position = 0;
                if (Regex.IsMatch(exception.StackTrace, @"\blinenum"))
                {

                    if (Regex.Match(exception.StackTrace, @"\blinenum").Index > 0)
                    {

                        position = Convert.ToInt32(exception.StackTrace.Substring(exception.StackTrace.IndexOf("linenum", 0) + 6));

                    }

                }

                // The failure message begins with code OI0387 and names this method.
                // WriteToErrorLog also receives the last query text held in gsquery.
                loLdcommon.gcErrormessage = "OI0387: " + exception.Message + Environment.NewLine + "Method failure: " +
                    MethodBase.GetCurrentMethod().Name + "-linenum:" + position.ToString();
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, exception.StackTrace,
                    loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, gsquery);
                tcOutputfile = null;
                // Any partly written output file is closed here but not deleted.
                if (loSequentialText != null)
                {
                    loSequentialText.Close();
                }
                if (loStrReader != null)
                {
                    loStrReader.Close();
                }
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
            finally
            {
                // Runs after every return inside the try and after the catch, so the adapter and
                // connection on loLdcommon are disposed and nulled on each exit once the try has
                // started. The caller must assign a new connection before reusing loLdcommon.
                loLdcommon.moDataadapter?.Dispose();
                loLdcommon.moDataadapter = null;
                loLdcommon.gcConn.Dispose();
                loLdcommon.gcConn = null;
            }
        }
    }
}
