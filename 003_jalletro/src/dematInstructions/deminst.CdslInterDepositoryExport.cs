/*
 * Writes one text export file built from the rows of the input table and returns the result of a
 * database query with one extra row holding the file path. The method first runs two queries
 * through the shared adapter and connection on loLdcommon, one for the table it returns and one
 * for a numeric prefix. It then sorts the input rows and writes a header line carrying the row
 * count, the prefix and the execution date, followed by one detail line per row. Each detail
 * line's transaction code and reference numbers depend on the row's instruction type and
 * transaction type. tnDirectexport picks the line ending and tnPrefixformat picks the client code
 * shape and the detail layout. On any exception the method logs it, puts the error text in
 * gcErrormessage and returns null.
 */
using System;
using System.Text.RegularExpressions;
using System.Data;
using System.IO;


namespace dematInstructions
{
    public partial class deminst
    {

        /// <summary>
        /// The caller reads the outcome from the return value and from loLdcommon's message fields.
        /// A non-null table means the file was written and gcErrormessage holds a status text. Null
        /// means something threw, and gcErrormessage holds the error text. tblPoatonbfcben must
        /// have every column the body reads by key, and tcDpcode must be at least 8 characters
        /// long.
        /// </summary>
        public DataTable cdslInterdepositoryexport(string tcBackend, DataTable tblPoatonbfcben, DateTime tdExecutiondate, int tnDirectexport, string tcTransfercriteria,string tcFilepath, string tcDpcode, Ldcommon.ldclasslibrary loLdcommon,int tnPrefixformat, string tcTransferreasoncode,string tcTransferreason, int tnPhysicaltransfer)
        {

            // This table is the method's result. It gets its columns from the first query, so the
            // columns written at the file-name row must exist in that query's result or adding the
            // row throws.
            DataTable oDT = new DataTable();
            // The writer is declared outside the try so the catch block can close it and release
            // the file handle after a failure part way through.
            StreamWriter oSW = null;
            try
            {
                string lcLogid = string.Empty;
                string lcCommand = string.Empty;
                lcCommand = GlobalResources.ObjectQueryStore.ReadString(2123914); //Ldad_Getlogid
                // Fill opens the connection itself if it is closed and restores that state
                // afterwards. The connection is therefore left open only when the caller had
                // already opened it.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcCommand, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(oDT);

                // oDV and dView are the same DefaultView object. Setting Sort here also changes
                // the sort of the caller's table view, since the parameter refers to the caller's
                // table.
                DataView oDV = tblPoatonbfcben.DefaultView;
                string XC = GlobalResources.ObjectQueryStore.ReadString(7668023);
                oDV.Sort = XC;
                DataView dView = tblPoatonbfcben.DefaultView;
                // ToTable copies the rows in view order, so the rest of the method works on a
                // sorted copy. The parameter now points at that copy instead of the caller's
                // table.
                tblPoatonbfcben = dView.ToTable();

                double lnTotalquantity = 0; int lnExport = 0; int i = 0;

                // When the loop ends, lnExport equals the row count, and that count is written
                // into the header. A non-numeric or DBNull value in the summed column throws and
                // sends control to the catch.
                while (i <= tblPoatonbfcben.Rows.Count - 1)
                {
                    lnExport = lnExport + 1;
                    XC = GlobalResources.ObjectQueryStore.ReadString(1335216);//QUANTITY
                    lnTotalquantity = lnTotalquantity + Convert.ToDouble(tblPoatonbfcben.Rows[i][XC]);
                    i = i + 1;
                }
                DataTable Dtprefix = new DataTable();
                lcCommand = GlobalResources.ObjectQueryStore.ReadString(2127987);//'Ldad_Getprefix
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcCommand, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(Dtprefix);
                // Only the first row of the prefix query is read, so an empty result throws here.
                // Passing the value through Int32 drops any leading zeros, and the padding below
                // restores width 5. For example, 42 becomes "00042". A value longer than five
                // digits is kept whole.
                string Fprefix = Convert.ToString(Convert.ToInt32(Dtprefix.Rows[0][GlobalResources.ObjectQueryStore.ReadString(2128121)]));//'Prefix
                Fprefix = Fprefix.PadLeft(5, '0');
                // The same prefix goes into both the file name and the header line.
                string Tprefix = Fprefix;
                string DirectoryIssue = string.Empty;
                loLdcommon.Createdirectory(tcFilepath);
                // A blank path falls back to the system temp folder, whose path ends with a
                // directory separator.
                if (tcFilepath.Trim() == "")
                {
                    DirectoryIssue = System.IO.Path.GetTempPath();
                }
                else
                {
                    DirectoryIssue = tcFilepath.Trim();
                }
                string cFileName = string.Empty;
                // The name is joined straight onto the directory with no separator added here, so
                // a non-blank tcFilepath needs its own trailing separator. Characters 2 to 7 of
                // tcDpcode are used, so a code shorter than 8 characters throws
                // ArgumentOutOfRangeException.
                cFileName = DirectoryIssue + GlobalResources.ObjectQueryStore.ReadString(2125210) + tcDpcode.Substring(2, 6) + GlobalResources.ObjectQueryStore.ReadString(2128149) + tdExecutiondate.ToString(GlobalResources.ObjectQueryStore.ReadString(568801)) + GlobalResources.ObjectQueryStore.ReadString(2128149) + Tprefix.ToString();
                // If deleting an existing file fails, the method only records a warning and
                // carries on. The StreamWriter below then opens the same path, and it throws into
                // the outer catch if the file is still locked.
                try
                {
                    if (System.IO.File.Exists(cFileName))
                    {
                        System.IO.File.Delete(cFileName);
                    }
                }
                catch (Exception)
                {
                    loLdcommon.gcWarningmessage = GlobalResources.ObjectQueryStore.ReadString(2125230) + cFileName + GlobalResources.ObjectQueryStore.ReadString(5262);
                }
                // The returned table gets exactly one new row, holding the generated file path.
                DataRow oRow = oDT.NewRow();
                oRow[GlobalResources.ObjectQueryStore.ReadString(443436)] = cFileName;
                oRow[GlobalResources.ObjectQueryStore.ReadString(2123836)] = GlobalResources.ObjectQueryStore.ReadString(5262);
                oDT.Rows.Add(oRow);
                oSW = new StreamWriter(cFileName);
                // The header count is zero-padded to six digits. For example, 42 rows gives
                // "000042". A count above 999999 is written at full length.
                string lcSrno = Convert.ToString(lnExport).PadLeft(6, '0');
                // WriteLine ends the header with Environment.NewLine, while the direct-export
                // branch appends a bare '\n'. The choice made by tnDirectexport here is made again
                // for each detail line.
                if (tnDirectexport == 0)
                {
                    oSW.WriteLine(tcDpcode.Substring(2, 6) + GlobalResources.ObjectQueryStore.ReadString(2128152) + lcSrno + Tprefix + tdExecutiondate.ToString(GlobalResources.ObjectQueryStore.ReadString(568801)));
                }
                else
                {
                    oSW.Write(tcDpcode.Substring(2, 6) + GlobalResources.ObjectQueryStore.ReadString(2128152) + lcSrno + Tprefix + tdExecutiondate.ToString(GlobalResources.ObjectQueryStore.ReadString(568801))  + '\n');
                }
                int lnSrno = 1;
                for (i = 0; i <= tblPoatonbfcben.Rows.Count - 1; i++)
                {
                    // These defaults apply to rows whose instruction type matches none of the
                    // three branches below. For such rows, lcakrnbr stays as a 13-character
                    // space-padded value.
                    string lctranscode = GlobalResources.ObjectQueryStore.ReadString(3063);
                    string lcakrnbr = GlobalResources.ObjectQueryStore.ReadString(5262).PadLeft(13, ' ');

                    string lcInstructiontype = Convert.ToString(tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(21604)]).Trim();
                    // Each of the three branches maps the transaction type to a transaction code.
                    // In all three branches, the three checks that come right before the final
                    // else give the same codes.
                    if (lcInstructiontype == GlobalResources.ObjectQueryStore.ReadString(3637))
                    {
                        string lcTranstype = tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(23580)].ToString();
                        if (lcTranstype == GlobalResources.ObjectQueryStore.ReadString(6132699) || lcTranstype == GlobalResources.ObjectQueryStore.ReadString(3114497))
                        {
                            lctranscode = GlobalResources.ObjectQueryStore.ReadString(7140406);
                        }
                        else if (lcTranstype == GlobalResources.ObjectQueryStore.ReadString(529799))
                        {
                            lctranscode = GlobalResources.ObjectQueryStore.ReadString(7138401);
                        }
                        else if (lcTranstype == GlobalResources.ObjectQueryStore.ReadString(529804))
                        {
                            lctranscode = GlobalResources.ObjectQueryStore.ReadString(7135105);
                        }
                        else if (lcTranstype == GlobalResources.ObjectQueryStore.ReadString(529809))
                        {
                            lctranscode = GlobalResources.ObjectQueryStore.ReadString(2355394);
                        }
                        else if (lcTranstype == GlobalResources.ObjectQueryStore.ReadString(7135090))
                        {
                            lctranscode = GlobalResources.ObjectQueryStore.ReadString(7667726);
                        }
                        else
                        {
                            lctranscode = GlobalResources.ObjectQueryStore.ReadString(7140419);
                        }
                        string lcScripsuffix = string.Empty;
                        // The scrip number is passed through Int32, so leading zeros are lost and
                        // a non-numeric value throws. Its digit count decides which suffix rule
                        // below applies.
                        string isin = Convert.ToInt32(tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(23093)]).ToString().Trim();//"ScripNo"
                        if (isin.Length >= 6)
                        {
                            // The suffix is three digits from position 4, or the last three
                            // digits of a six-digit scrip number.
                            lcScripsuffix = Convert.ToInt32(tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(23093)]).ToString().Trim().Substring(Math.Min(4, isin.Length - 3), 3); //"ScripNo"
                            // This takes characters 2 to 3 and 7 to 8 of the financial-year
                            // string, so that string must be at least 9 characters long. For
                            // example, "ABCDEFGHI" yields "CDHI", and with suffix "567" the log id
                            // is "CDHI567".
                            lcLogid = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcScripsuffix;

                        }
                        else
                        {
                            // Numbers with fewer than six digits are used whole and padded to at
                            // least three digits. For example, 42 gives "042", while 12345 stays
                            // "12345".
                            lcScripsuffix = Convert.ToInt32(tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(23093)]).ToString().Trim();
                            lcScripsuffix = lcScripsuffix.PadLeft(3, '0');
                            lcLogid = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcScripsuffix;


                        }
                        // This value equals the transaction code followed by lcLogid as just
                        // built.
                        lcakrnbr = lctranscode + loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcScripsuffix;//'lcTransorderno
                    }
                    else if (lcInstructiontype == GlobalResources.ObjectQueryStore.ReadString(21625))
                    {
                        string lcTranstype = tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(23580)].ToString();
                        if (lcTranstype == GlobalResources.ObjectQueryStore.ReadString(6132426) || lcTranstype == GlobalResources.ObjectQueryStore.ReadString(6132431))
                        {
                            lctranscode = GlobalResources.ObjectQueryStore.ReadString(7140432);
                        }
                        else if (lcTranstype == GlobalResources.ObjectQueryStore.ReadString(2126661))
                        {
                            lctranscode = GlobalResources.ObjectQueryStore.ReadString(7140445);
                        }
                        else if (lcTranstype == GlobalResources.ObjectQueryStore.ReadString(529799))
                        {
                            lctranscode = GlobalResources.ObjectQueryStore.ReadString(7138401);
                        }
                        else if (lcTranstype == GlobalResources.ObjectQueryStore.ReadString(529804))
                        {
                            lctranscode = GlobalResources.ObjectQueryStore.ReadString(7135105);
                        }
                        else if (lcTranstype == GlobalResources.ObjectQueryStore.ReadString(529809))
                        {
                            lctranscode = GlobalResources.ObjectQueryStore.ReadString(2355394);
                        }
                        else
                        {
                            lctranscode = GlobalResources.ObjectQueryStore.ReadString(7140458);
                        }
                        // In this branch the log id is the whole scrip number with no year part.
                        // The reference number on the next line is again the transaction code
                        // followed by that same value.
                        lcLogid = Convert.ToInt32(tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(23093)]).ToString().Trim();//'"ScripNo"
                        lcakrnbr = lctranscode + Convert.ToInt32(tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(23093)]).ToString().Trim();
                    }
                    else if (lcInstructiontype == GlobalResources.ObjectQueryStore.ReadString(569348))
                    {
                        string lcTranstype = tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(23580)].ToString();
                        if (lcTranstype == GlobalResources.ObjectQueryStore.ReadString(6132426) || lcTranstype == GlobalResources.ObjectQueryStore.ReadString(6132431))
                        {
                            lctranscode = GlobalResources.ObjectQueryStore.ReadString(7141067);
                        }
                        else if (lcTranstype == GlobalResources.ObjectQueryStore.ReadString(2126661))
                        {
                            lctranscode = GlobalResources.ObjectQueryStore.ReadString(7141080);
                        }
                        else if (lcTranstype == GlobalResources.ObjectQueryStore.ReadString(529799))
                        {
                            lctranscode = GlobalResources.ObjectQueryStore.ReadString(7138401);
                        }
                        else if (lcTranstype == GlobalResources.ObjectQueryStore.ReadString(529804))
                        {
                            lctranscode = GlobalResources.ObjectQueryStore.ReadString(7135105);
                        }
                        else if (lcTranstype == GlobalResources.ObjectQueryStore.ReadString(529809))
                        {
                            lctranscode = GlobalResources.ObjectQueryStore.ReadString(2355394);
                        }
                        else
                        {
                            lctranscode = GlobalResources.ObjectQueryStore.ReadString(7141093);
                        }
                        // This repeats the previous branch's log id and reference number rules,
                        // with its own set of transaction codes.
                        lcLogid = Convert.ToInt32(tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(23093)]).ToString().Trim();//'"ScripNo"
                        lcakrnbr = lctranscode + Convert.ToInt32(tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(23093)]).ToString().Trim();
                    }
                    string lcqty = string.Empty;
                    // The quantity text uses a format string from the query store. A DBNull
                    // quantity throws InvalidCastException here.
                    lcqty = string.Format(GlobalResources.ObjectQueryStore.ReadString(2128165),
                            Convert.ToDouble(Convert.ToDouble(tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(1335216)])));  //"QUANTITY"
                    string lcClienttypecode = string.Empty;

                    // Format 0 uses the numeric code alone. Any other value puts the row's BoID
                    // column in front of the code, which is zero-padded to 12 digits. For example,
                    // code 1234 gives "000000001234".
                    if (tnPrefixformat == 0)  //'Client id
                    {
                        lcClienttypecode = Convert.ToInt32(tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(7138684)]).ToString().PadRight(16, ' ');//"Cmbpcode"
                    }
                    else  //'Bo id
                    {
                        // A DBNull BoID converts to an empty string in this concatenation, leaving
                        // only the padded code.
                        lcClienttypecode = tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(2121748)] + Convert.ToInt32(tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(7138684)]).ToString().PadLeft(12, '0');//"BoID"
                    }
                    string lcScripno = Convert.ToInt32(tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(23093)]).ToString().PadLeft(7, '0');//  "ScripNo"

                    // There are three detail layouts. Format 0 writes one layout ended by
                    // WriteLine or by '\n', depending on tnDirectexport. Any other format always
                    // ends with '\n' and adds the transfer reason code, the physical-transfer
                    // flag, the client code again and the user id.
                    if (tnPrefixformat == 0)
                    {
                        if (tnDirectexport == 0)
                        {
                            // Row values are trimmed before they are joined, except for the ISIN
                            // column, which is written exactly as stored. A DBNull value in any of
                            // these columns becomes an empty string.
                            oSW.WriteLine(GlobalResources.ObjectQueryStore.ReadString(2128184)+(tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(2122152)]).ToString().Trim()+//"SOURCE"
                          GlobalResources.ObjectQueryStore.ReadString(2128215)+tdExecutiondate.ToString(GlobalResources.ObjectQueryStore.ReadString(568801))+GlobalResources.ObjectQueryStore.ReadString(2128236) +
                        (tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(7656834)]).ToString().Trim() + //"Transcatype"
                        Convert.ToString(tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(7656811)]).Trim() + //"Transsubtype"
                          GlobalResources.ObjectQueryStore.ReadString(2128263) +
                        Convert.ToString(tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(576044)]) +  //"ISIN"
                         GlobalResources.ObjectQueryStore.ReadString(2128294) +
                        lcqty + GlobalResources.ObjectQueryStore.ReadString(7668173) +
                        (tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(7667441)]).ToString().Trim()+  //"Mkttype"
                         GlobalResources.ObjectQueryStore.ReadString(7668246)+
                        (tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(7667460)]).ToString().Trim() +  //"Mktsegmcode"
                         GlobalResources.ObjectQueryStore.ReadString(2128418)+
                        lctranscode + lcLogid + GlobalResources.ObjectQueryStore.ReadString(2128447) +
                        (lcClienttypecode).Trim() +
                        GlobalResources.ObjectQueryStore.ReadString(2128474)  +
                        (lcakrnbr).Trim() +
                        GlobalResources.ObjectQueryStore.ReadString(2128509)
                              );
                        }
                        else
                        {
                            // This is the same field sequence as the WriteLine branch above, ended
                            // by a bare '\n' so the line ending does not depend on the platform.
                            oSW.Write(GlobalResources.ObjectQueryStore.ReadString(2128184) + (tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(2122152)]).ToString().Trim() + //"SOURCE"
                      GlobalResources.ObjectQueryStore.ReadString(2128215) + tdExecutiondate.ToString(GlobalResources.ObjectQueryStore.ReadString(568801)) + GlobalResources.ObjectQueryStore.ReadString(2128236) +
                    (tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(7656834)]).ToString().Trim() + //"Transcatype"
                    Convert.ToString(tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(7656811)]).Trim() + //"Transsubtype"
                      GlobalResources.ObjectQueryStore.ReadString(2128263) +
                    Convert.ToString(tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(576044)]) +  //"ISIN"
                     GlobalResources.ObjectQueryStore.ReadString(2128294) +
                    lcqty + GlobalResources.ObjectQueryStore.ReadString(7668173) +
                    (tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(7667441)]).ToString().Trim() +  //"Mkttype"
                     GlobalResources.ObjectQueryStore.ReadString(7668246) +
                    (tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(7667460)]).ToString().Trim() +  //"Mktsegmcode"
                     GlobalResources.ObjectQueryStore.ReadString(2128418) +
                    lctranscode + lcLogid + GlobalResources.ObjectQueryStore.ReadString(2128447) +
                    (lcClienttypecode).Trim() +
                    GlobalResources.ObjectQueryStore.ReadString(2128474) +
                    (lcakrnbr).Trim() +
                    GlobalResources.ObjectQueryStore.ReadString(2128509) +
                           '\n'
                        );
                        }
                       

                    }
                    else
                    {
                        // This layout ignores tnDirectexport and always ends the line with '\n'.
                        oSW.Write(GlobalResources.ObjectQueryStore.ReadString(2128184) + (tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(2122152)]).ToString().Trim() + //"SOURCE"
                     GlobalResources.ObjectQueryStore.ReadString(2128215) + tdExecutiondate.ToString(GlobalResources.ObjectQueryStore.ReadString(568801)) + GlobalResources.ObjectQueryStore.ReadString(2128236) +
                   (tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(7656834)]).ToString().Trim() + //"Transcatype"
                   Convert.ToString(tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(7656811)]).Trim() + //"Transsubtype"
                     GlobalResources.ObjectQueryStore.ReadString(2128263) +
                   Convert.ToString(tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(576044)]) +  //"ISIN"
                    GlobalResources.ObjectQueryStore.ReadString(2128294) +
                   lcqty + GlobalResources.ObjectQueryStore.ReadString(7668173) +
                   (tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(7667441)]).ToString().Trim() +//"Mkttype"
                    GlobalResources.ObjectQueryStore.ReadString(7668246)+
                   (tblPoatonbfcben.Rows[i][GlobalResources.ObjectQueryStore.ReadString(7667460)]).ToString().Trim() +  //"Mktsegmcode"
                    GlobalResources.ObjectQueryStore.ReadString(2128418) +
                   lctranscode + lcLogid + GlobalResources.ObjectQueryStore.ReadString(2128447) +
                   (lcClienttypecode).Trim() +
                   GlobalResources.ObjectQueryStore.ReadString(2128474)  +
                   (lcakrnbr).Trim() +
                   GlobalResources.ObjectQueryStore.ReadString(2128556) +
                   tcTransferreasoncode +
                   GlobalResources.ObjectQueryStore.ReadString(2128591) +
                    (tnPhysicaltransfer == 1 ? GlobalResources.ObjectQueryStore.ReadString(21625) : GlobalResources.ObjectQueryStore.ReadString(449325)) +  // PHYSICALTRANSFER
                    GlobalResources.ObjectQueryStore.ReadString(2128624) +
                     (lcClienttypecode).Trim() +
                     GlobalResources.ObjectQueryStore.ReadString(2128679) +
                     ((loLdcommon.gcUserid).Trim().Length < 12 ? (loLdcommon.gcUserid).Trim() : (loLdcommon.gcUserid).Trim().Substring(0, 12)) +  // Userid
                     GlobalResources.ObjectQueryStore.ReadString(7667758) +
                    '\n'
                     );
                    }

                    lnSrno = lnSrno + 1;
                }

                // Close flushes the buffered lines to disk. Until this point the file may be
                // incomplete.
                if (oSW != null)
                {
                    oSW.Close();
                }

                // The status text goes into gcErrormessage even on success, so a caller cannot
                // tell success from failure by that field alone and should check for a null
                // return.
                loLdcommon.gcErrormessage = GlobalResources.ObjectQueryStore.ReadString(23245); // "Text File Generated";
                // The returned rows are the first query's rows plus the file-path row added above.
                return oDT;
            }
            catch (Exception ex)
            {
                int lnLineno = 0;
                // The line number is only looked for when the first pattern matches the stack
                // trace at some position after its start. Otherwise lnLineno stays 0.
                if (Regex.IsMatch(ex.StackTrace, GlobalResources.ObjectQueryStore.ReadString(23252)))
                {
                    Match oMatch = Regex.Match(ex.StackTrace, GlobalResources.ObjectQueryStore.ReadString(23252));
                    if (oMatch.Index > 0)
                    {
                        // The digits are read from the first occurrence of the second pattern in
                        // the whole trace, not from oMatch. The first number after that point is
                        // the line number; without one it stays 0.
                        int.TryParse(Regex.Match(ex.StackTrace.Substring(ex.StackTrace.IndexOf(GlobalResources.ObjectQueryStore.ReadString(23263), 0)), @"\d+").Value, out lnLineno);
                    }
                }
                // The message combines the exception text, the current method name and the line
                // number found above, which is 0 when none was found.
                loLdcommon.gcErrormessage = GlobalResources.ObjectQueryStore.ReadString(23276) + ex.Message + Environment.NewLine + GlobalResources.ObjectQueryStore.ReadString(23323) + System.Reflection.MethodBase.GetCurrentMethod().Name + GlobalResources.ObjectQueryStore.ReadString(218294) + lnLineno;
                loLdcommon.WriteToErrorLog(GlobalResources.ObjectQueryStore.ReadString(7668273), ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
                // Closing here flushes whatever lines were already written, so a partial file
                // stays at cFileName after a failure.
                if (oSW != null)
                {
                    oSW.Close();
                }
                // The shared connection is closed only on this failure path. A connection the
                // caller opened stays open when the method succeeds.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Null is the method's only failure signal. The details are in gcErrormessage and
                // the error log.
                return null;
            }
        }
    }
}
