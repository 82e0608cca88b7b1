/*
 * Builds an internal depository transfer text file from a pool of transfer rows and returns a
 * table naming the file written. The method first fills a result table from query text supplied by
 * the shared ldclasslibrary object. It then sorts the input rows by entry time and totals their
 * count and amount. Next it writes a header and one detail line per row, in the layout chosen by
 * the transfer criteria INT, INC or IN7, and records the file's statistics through the same shared
 * object. Any exception is logged there, the writer and an open connection are closed, and null is
 * returned.
 */
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Ldcommon;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
namespace bentopooltransfer
{
   public partial class bentopoolinst
    {
        //tblbentopool--For bento pool transfer 
       public DataTable cdslinternaldpexport(string tcBackend, DataTable tblbentopool, DateTime tdExecutiondate, int tnDirectexport, string tcTransfercriteria,
                                             string tcFilepath, string tcDpcode, ldclasslibrary loLdcommon)
       {
           // Filled from the query below, so its columns must include Filename and Warningmsg,
           // because each layout adds one row naming its file. This table is returned on success;
           // on failure null is returned instead.
           DataTable lodatatable = new DataTable();
           // Declared outside the try so the catch block can close a file left open by an
           // exception.
           StreamWriter issuerdpfile = null;
           // lconline keeps its value across loop iterations. A row whose Currency_code is neither
           // N, O nor 0 reuses the previous row's value, or the empty string on the first row.
           // lcCompanyid is never assigned, so it adds nothing to IN7 detail lines.
           string lconline = string.Empty, lcCompanyid=string.Empty,lctmpfolio;
           // Running amount total, used only by the INT and IN7 headers after scaling by 1000.
           double saum = 0.00;
            int lnTotalrecords = 0;
           try
           {
               // The shared object returns SQL text for the given identifier, and the adapter runs
               // it on the shared connection gcConn. Fill opens a closed connection itself and
               // restores its state afterwards, so only the catch block closes it.
               string lcDptable = loLdcommon.cdssqloradbconnectivity(2000669, 0);
               loLdcommon.moDataadapter = new OracleDataAdapter(lcDptable, loLdcommon.gcConn);
               loLdcommon.moDataadapter.Fill(lodatatable);
               
               // Sorting the default view and copying it with ToTable gives a new table in
               // ascending PoolEntryDateTime order, so detail lines follow entry time. The
               // caller's table keeps its row order, but its DefaultView.Sort is changed.
               tblbentopool.DefaultView.Sort = "PoolEntryDateTime asc";
               tblbentopool = tblbentopool.DefaultView.ToTable();

               // One pass before any file is opened gives the header figures. A row whose trimmed
               // Currency_code is not INR adds TrfQty as is; an INR row adds TrfQty times
               // Currency_exchrate. For example, a non-INR row of 2.5 and an INR row of 3 at rate
               // 2 give saum 8.5 and lnTotalrecords 2.
               for (int irowcnt = 0; irowcnt <= tblbentopool.Rows.Count - 1; irowcnt++)
               {
                   lnTotalrecords++;
                   if (Convert.ToString(tblbentopool.Rows[irowcnt]["Currency_code"]).Trim() != "INR")
                   {
                       saum = saum + Convert.ToDouble(tblbentopool.Rows[irowcnt]["TrfQty"]);
                   }
                   else
                   {
                       saum = saum + (Convert.ToDouble(tblbentopool.Rows[irowcnt]["TrfQty"]) * Convert.ToDouble(tblbentopool.Rows[irowcnt]["Currency_exchrate"]));
                   }
               }

               // lcdptransfercsvfile, lcdptransferdetfile and lnFileNumber are never changed, so
               // the statistics call always receives empty names and file number 0.
               string lcTransferno = string.Empty;
               string lcBenbankid = string.Empty;
               string lcdptransfercsvfile = string.Empty, lcdptransferdetfile = string.Empty;
               int lnFileNumber = 0;

               // Any criteria other than INT, INC or IN7 writes no file and returns the filled
               // table without a file row.
               switch (tcTransfercriteria.Trim())
               {
                   case "INT":
                       #region INT
                       string lcDrivename = string.Empty;
                       // Createdirectory runs before the blank check, so an empty tcFilepath is
                       // still passed to it; the file then goes to the system temp folder.
                       loLdcommon.Createdirectory(tcFilepath);
                       if (tcFilepath.Trim() == "")
                       {
                           lcDrivename = Path.GetTempPath();
                       }
                       else
                       {
                           lcDrivename = tcFilepath.Trim();
                       }

                       string lcissuerdpfile = string.Empty;
                       // tcDpcode must have at least 8 characters, since six are taken from index
                       // 2; a shorter code throws and the method returns null. For a code ABCDEFGH
                       // the file is INCDEFGH.txt in the chosen folder.
                       lcissuerdpfile = lcDrivename + @"\IN" + tcDpcode.Substring(2, 6) + ".txt";

                       try
                       {
                           // A failed delete only sets gcWarningmessage and carries on. The
                           // StreamWriter below then tries to overwrite the file, and if that
                           // fails too, the exception reaches the outer catch.
                           if (File.Exists(lcissuerdpfile))
                           {
                               File.Delete(lcissuerdpfile);
                           }
                       }
                       catch (Exception)
                       {
                           loLdcommon.gcWarningmessage = "Unable to delete the existing file:- " + lcissuerdpfile;
                       }

                       // The file row is added before anything is written; if a later step throws,
                       // the whole table is discarded and null is returned.
                       DataRow dr = lodatatable.NewRow();
                       dr["Filename"] = lcissuerdpfile;
                       dr["Warningmsg"] = "";
                       lodatatable.Rows.Add(dr);
                       // A StreamWriter given only a path creates or truncates the file and writes
                       // UTF-8 without a byte order mark.
                       issuerdpfile = new StreamWriter(lcissuerdpfile);


                       string lctotalrecords;

                       // INT header: a six-digit zero-padded record count, then the total amount
                       // times 1000, zero-padded to 16 characters. For example, 3 rows with saum
                       // 12.5 give 000003 and 0000000000012500. The amount comes from a
                       // double-to-string conversion, so a fractional product keeps its decimal
                       // separator; 1.2345 gives 1234.5.
                       lctotalrecords = Convert.ToString(lnTotalrecords).PadLeft(6, '0');

                       string lctotalamount;

                       lctotalamount = Convert.ToString(saum * 1000).Trim();

                       lctotalamount = lctotalamount.PadLeft(16, '0');

                       // With tnDirectexport 0 the header ends in Environment.NewLine; otherwise
                       // it ends in a single line feed. Detail lines always use WriteLine,
                       // whatever this flag is.
                       if (tnDirectexport == 0)
                       {
                           issuerdpfile.WriteLine(lctotalrecords + lctotalamount);
                       }
                       else
                       {
                           issuerdpfile.Write(lctotalrecords + lctotalamount + '\n');
                       }

                       // lncnttotalrecords is the input row count, and lnexetotamt counts the
                       // detail lines written; both go to the statistics call.
                       int lncnttotalrecords = tblbentopool.Rows.Count;
                       int lnexetotamt = 0;

                       for (int irowcnt = 0; irowcnt <= tblbentopool.Rows.Count - 1; irowcnt++)
                       {
                           lcBenbankid = "";
                           // A row whose code matches neither branch below keeps an empty bank id
                           // and a 13-space transfer number.
                           lcTransferno = "".PadLeft(13, ' ');
                           if (Convert.ToString(tblbentopool.Rows[irowcnt]["Currency_code"]).Trim() == "N")
                           {
                               // For code N, the bank id is issuerbankid, branchno and accountno
                               // joined with no separator. The online number is the
                               // gcFinancialyear characters at indexes 2-3 and 7-8, followed by
                               // the three-digit folio. gcFinancialyear therefore needs at least 9
                               // characters; for ABCDEFGHI and Bentrfno 42 the online number is
                               // CDHI042.
                               lcBenbankid = Convert.ToString(tblbentopool.Rows[irowcnt]["issuerbankid"]) + Convert.ToString(tblbentopool.Rows[irowcnt]["branchno"]) +
                                  Convert.ToString(tblbentopool.Rows[irowcnt]["accountno"]);

                               // Convert.ToInt32 drops leading zeros from Bentrfno. A value that
                               // is not a whole number within Int32 range throws, which ends the
                               // export with null.
                               lctmpfolio = "";

                               // A Bentrfno of 7 or more digits contributes three digits starting
                               // at the fifth; for example, 1234567 gives "567". A shorter number
                               // is zero-padded to three digits; for example, 42 gives "042".
                               if (Convert.ToInt32(tblbentopool.Rows[irowcnt]["Bentrfno"]).ToString().Trim().Length >= 7)
                               {
                                   lctmpfolio = Convert.ToInt32(tblbentopool.Rows[irowcnt]["Bentrfno"]).ToString().Trim().Substring(4, 3);
                                   lconline = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpfolio;
                               }
                               else
                               {
                                   lctmpfolio = Convert.ToInt32(tblbentopool.Rows[irowcnt]["Bentrfno"]).ToString().Trim();
                                   lctmpfolio = lctmpfolio.PadLeft(3, '0');
                                   lconline = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpfolio;
                               }

                               // Equal to lcBenbankid followed by lconline.
                               lcTransferno = lcBenbankid + loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpfolio;
                           }
                           else if (Convert.ToString(tblbentopool.Rows[irowcnt]["Currency_code"]).Trim() == "O" || Convert.ToString(tblbentopool.Rows[irowcnt]["Currency_code"]).Trim() == "0")
                           {
                               // For code O or 0, the online number is Bentrfno without padding,
                               // so its length varies with the number.
                               lcBenbankid = Convert.ToString(tblbentopool.Rows[irowcnt]["issuerbankid"]) + Convert.ToString(tblbentopool.Rows[irowcnt]["branchno"]) +
                                 Convert.ToString(tblbentopool.Rows[irowcnt]["accountno"]);

                               lconline = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[irowcnt]["Bentrfno"])).Trim();

                               lcTransferno = lcBenbankid + lconline;
                           }

                           // accno must have at least 8 characters, otherwise Substring throws.
                           string lcAccountid = Convert.ToString(tblbentopool.Rows[irowcnt]["accno"]).Substring(0, 8);

                           // Invariant culture keeps slashes as separators whatever the machine
                           // culture is, with two-digit month, then two-digit day, then four-digit
                           // year.
                           string lceffdate = tdExecutiondate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);

                           string lcamount = "";
                           // The per-row amount uses the same INR test as the header total, then
                           // multiplies by 1000; for example 2.5 becomes 2500.
                           if (Convert.ToString(tblbentopool.Rows[irowcnt]["Currency_code"]).Trim() != "INR")
                           {
                               lcamount = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[irowcnt]["TrfQty"]) * 1000);
                           }
                           else
                           {
                               lcamount = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[irowcnt]["TrfQty"]) * Convert.ToDouble(tblbentopool.Rows[irowcnt]["Currency_exchrate"]) * 1000);
                           }
                           // The reference is Bentrfno left-aligned in 16 characters; for example,
                           // 42 is followed by 14 spaces.
                           string lcreferencenumber = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[irowcnt]["Bentrfno"])).PadRight(16, ' ');
                           // Fields are joined without delimiters. Only the amount (15 zero-padded
                           // characters here, against 16 in the header), the 8-space filler and
                           // the reference have fixed widths, so the other fields' widths depend
                           // on the data.
                           issuerdpfile.WriteLine(lceffdate + Convert.ToString(tblbentopool.Rows[irowcnt]["bankname"]).Trim() + Convert.ToString(tblbentopool.Rows[irowcnt]["branchname"]).Trim() +
                               Convert.ToString(tblbentopool.Rows[irowcnt]["accountno"]) + lcamount.PadLeft(15, '0') + "0" + "".PadLeft(8, ' ') +
                                        lcAccountid + lcBenbankid + lconline + lcreferencenumber + lcTransferno);
                           lnexetotamt++;
                       }

                       // Closing before the statistics call flushes the writer, so the length and
                       // last write time read from disk describe the complete file.
                       if (issuerdpfile != null)
                       {
                           issuerdpfile.Close();
                       }
                       // All three layouts end with this call, labelled INTERNAL DPTRANSFER,
                       // passing the input row count and the number of lines written.
                       loLdcommon.setUserImportFilesstat(tdExecutiondate, "INTERNAL DPTRANSFER", lcissuerdpfile, lcdptransfercsvfile, lcdptransferdetfile, lnFileNumber, lncnttotalrecords, lnexetotamt,
                           (new System.IO.FileInfo(lcissuerdpfile)).Length, File.GetLastWriteTime(lcissuerdpfile));

                       #endregion
                       break;
                   case "INC":
                       #region INC
                       // Switch sections share one scope in C#, so INC assigns the variables
                       // declared in the INT section instead of redeclaring them.
                       lcDrivename = string.Empty;
                       loLdcommon.Createdirectory(tcFilepath);
                       if (tcFilepath.Trim() == "")
                       {
                           lcDrivename = Path.GetTempPath();
                       }
                       else
                       {
                           lcDrivename = tcFilepath.Trim();
                       }
                       // The INC file name is INC plus the same six tcDpcode characters.
                       lcissuerdpfile = lcDrivename + @"\INC" + tcDpcode.Substring(2, 6) + ".txt";

                       try
                       {
                           if (File.Exists(lcissuerdpfile))
                           {
                               File.Delete(lcissuerdpfile);
                           }
                       }
                       catch (Exception)
                       {
                           loLdcommon.gcWarningmessage = "Unable to delete the existing file:- " + lcissuerdpfile;
                       }

                       dr = lodatatable.NewRow();
                       dr["Filename"] = lcissuerdpfile;
                       dr["Warningmsg"] = "";
                       lodatatable.Rows.Add(dr);
                       issuerdpfile = new StreamWriter(lcissuerdpfile);
                       // INC header: the six DP code characters, a fixed 13-digit constant and the
                       // six-digit record count. It has no amount total, so saum is unused here.
                       lctotalrecords = Convert.ToString(lnTotalrecords).PadLeft(6, '0');

                       if (tnDirectexport == 0)
                       {
                           issuerdpfile.WriteLine(tcDpcode.Substring(2, 6) + "0000000000065" + lctotalrecords);
                       }
                       else
                       {
                           issuerdpfile.Write(tcDpcode.Substring(2, 6) + "0000000000065" + lctotalrecords + '\n');
                       }

                       lncnttotalrecords = tblbentopool.Rows.Count;
                       lnexetotamt = 0;

                       for (int irowcnt = 0; irowcnt <= tblbentopool.Rows.Count - 1; irowcnt++)
                       {
                           lcBenbankid = "";
                           lcTransferno = "".PadLeft(13, ' ');
                           // The bank id, online number and transfer number follow the same rules
                           // as in the INT section.
                           if (Convert.ToString(tblbentopool.Rows[irowcnt]["Currency_code"]).Trim() == "N")
                           {
                               lcBenbankid = Convert.ToString(tblbentopool.Rows[irowcnt]["issuerbankid"]) + Convert.ToString(tblbentopool.Rows[irowcnt]["branchno"]) +
                                  Convert.ToString(tblbentopool.Rows[irowcnt]["accountno"]);

                               lctmpfolio = "";

                               if (Convert.ToInt32(tblbentopool.Rows[irowcnt]["Bentrfno"]).ToString().Trim().Length >= 7)
                               {
                                   lctmpfolio = Convert.ToInt32(tblbentopool.Rows[irowcnt]["Bentrfno"]).ToString().Trim().Substring(4, 3);
                                   lconline = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpfolio;
                               }
                               else
                               {
                                   lctmpfolio = Convert.ToInt32(tblbentopool.Rows[irowcnt]["Bentrfno"]).ToString().Trim();
                                   lctmpfolio = lctmpfolio.PadLeft(3, '0');
                                   lconline = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpfolio;
                               }

                               lcTransferno = lcBenbankid + loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpfolio;
                           }
                           else if (Convert.ToString(tblbentopool.Rows[irowcnt]["Currency_code"]).Trim() == "O" || Convert.ToString(tblbentopool.Rows[irowcnt]["Currency_code"]).Trim() == "0")
                           {
                               lcBenbankid = Convert.ToString(tblbentopool.Rows[irowcnt]["issuerbankid"]) + Convert.ToString(tblbentopool.Rows[irowcnt]["branchno"]) +
                                 Convert.ToString(tblbentopool.Rows[irowcnt]["accountno"]);

                               lconline = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[irowcnt]["Bentrfno"])).Trim();

                               lcTransferno = lcBenbankid + lconline;
                           }

                           string lcamount = "";
                           if (Convert.ToString(tblbentopool.Rows[irowcnt]["Currency_code"]).Trim() != "INR")
                           {
                               lcamount = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[irowcnt]["TrfQty"]) * 1000);
                           }
                           else
                           {
                               lcamount = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[irowcnt]["TrfQty"]) * Convert.ToDouble(tblbentopool.Rows[irowcnt]["Currency_exchrate"]) * 1000);
                           }
                           string lcreferencenumber = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[irowcnt]["Bentrfno"])).PadRight(16, ' ');

                           // Detail line: the fixed BOLRVT tag, issuerbankid, branchno, the
                           // transfer number (13 spaces when no branch matched), the DP code
                           // characters, and Bentrfno padded right to 8 from its raw string rather
                           // than its Int32 form. Then come the names and account, a quantity
                           // field that is always 0000000001, the amount padded to 16, the letter
                           // D and the reference.
                           issuerdpfile.WriteLine("BOLRVT" + Convert.ToString(tblbentopool.Rows[irowcnt]["issuerbankid"]) +
                                   Convert.ToString(tblbentopool.Rows[irowcnt]["branchno"]) + lcTransferno + tcDpcode.Substring(2, 6) +
                                   Convert.ToString(tblbentopool.Rows[irowcnt]["Bentrfno"]).PadRight(8, ' ') +
                                   Convert.ToString(tblbentopool.Rows[irowcnt]["bankname"]).Trim() +
                                   Convert.ToString(tblbentopool.Rows[irowcnt]["branchname"]).Trim() +
                                   Convert.ToString(tblbentopool.Rows[irowcnt]["accountno"]) +
                                   "1".PadLeft(10, '0') + lcamount.PadLeft(16, '0') + "D" + lcreferencenumber);
                           lnexetotamt++;
                       }

                       if (issuerdpfile != null)
                       {
                           issuerdpfile.Close();
                       }

                       loLdcommon.setUserImportFilesstat(tdExecutiondate, "INTERNAL DPTRANSFER", lcissuerdpfile, lcdptransfercsvfile, lcdptransferdetfile, lnFileNumber, lncnttotalrecords, lnexetotamt,
                           (new System.IO.FileInfo(lcissuerdpfile)).Length, File.GetLastWriteTime(lcissuerdpfile));

                       #endregion
                       break;
                   case "IN7":
                       #region IN7
                       //for IN7
                       lcDrivename = string.Empty;
                       loLdcommon.Createdirectory(tcFilepath);
                       if (tcFilepath.Trim() == "")
                       {
                           lcDrivename = Path.GetTempPath();
                       }
                       else
                       {
                           lcDrivename = tcFilepath.Trim();
                       }
                       // IN7 writes to IN1 plus the DP code characters, with an upper-case .TXT
                       // extension.
                       lcissuerdpfile = lcDrivename + @"\IN1" + tcDpcode.Substring(2, 6) + ".TXT";

                       try
                       {
                           if (File.Exists(lcissuerdpfile))
                           {
                               File.Delete(lcissuerdpfile);
                           }
                       }
                       catch (Exception)
                       {
                           loLdcommon.gcWarningmessage = "Unable to delete the existing file:- " + lcissuerdpfile;
                       }

                       dr = lodatatable.NewRow();
                       dr["Filename"] = lcissuerdpfile;
                       dr["Warningmsg"] = "";
                       lodatatable.Rows.Add(dr);
                       issuerdpfile = new StreamWriter(lcissuerdpfile);

                       lctotalrecords = Convert.ToString(lnTotalrecords).PadLeft(6, '0');

                       // The IN7 header has the same count and amount fields as INT, followed by
                       // the 13-digit constant and the DP code characters.
                       lctotalamount = Convert.ToString(saum * 1000).Trim();

                       lctotalamount = lctotalamount.PadLeft(16, '0');

                       if (tnDirectexport == 0)
                       {
                           issuerdpfile.WriteLine(lctotalrecords + lctotalamount + "0000000000065" + tcDpcode.Substring(2, 6));
                       }
                       else
                       {
                           issuerdpfile.Write(lctotalrecords + lctotalamount + "0000000000065" + tcDpcode.Substring(2, 6) + '\n');
                       }

                       lncnttotalrecords = tblbentopool.Rows.Count;
                       lnexetotamt = 0;
                       // Bank id and online number follow the INT rules, but lcTransferno and
                       // lcBenbankid are computed and not written in IN7 lines.
                       for (int irowcnt = 0; irowcnt <= tblbentopool.Rows.Count - 1; irowcnt++)
                       {
                           lcBenbankid = "";
                           lcTransferno = "".PadLeft(13, ' ');
                           if (Convert.ToString(tblbentopool.Rows[irowcnt]["Currency_code"]).Trim() == "N")
                           {
                               lcBenbankid = Convert.ToString(tblbentopool.Rows[irowcnt]["issuerbankid"]) + Convert.ToString(tblbentopool.Rows[irowcnt]["branchno"]) +
                                  Convert.ToString(tblbentopool.Rows[irowcnt]["accountno"]);

                               lctmpfolio = "";

                               if (Convert.ToInt32(tblbentopool.Rows[irowcnt]["Bentrfno"]).ToString().Trim().Length >= 7)
                               {
                                   lctmpfolio = Convert.ToInt32(tblbentopool.Rows[irowcnt]["Bentrfno"]).ToString().Trim().Substring(4, 3);
                                   lconline = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpfolio;
                               }
                               else
                               {
                                   lctmpfolio = Convert.ToInt32(tblbentopool.Rows[irowcnt]["Bentrfno"]).ToString().Trim();
                                   lctmpfolio = lctmpfolio.PadLeft(3, '0');
                                   lconline = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpfolio;
                               }

                               lcTransferno = lcBenbankid + loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpfolio;
                           }
                           else if (Convert.ToString(tblbentopool.Rows[irowcnt]["Currency_code"]).Trim() == "O" || Convert.ToString(tblbentopool.Rows[irowcnt]["Currency_code"]).Trim() == "0")
                           {
                               lcBenbankid = Convert.ToString(tblbentopool.Rows[irowcnt]["issuerbankid"]) + Convert.ToString(tblbentopool.Rows[irowcnt]["branchno"]) +
                                 Convert.ToString(tblbentopool.Rows[irowcnt]["accountno"]);

                               lconline = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[irowcnt]["Bentrfno"])).Trim();

                               lcTransferno = lcBenbankid + lconline;
                           }

                           string lcamount = "";
                           if (Convert.ToString(tblbentopool.Rows[irowcnt]["Currency_code"]).Trim() != "INR")
                           {
                               lcamount = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[irowcnt]["TrfQty"]) * 1000);
                           }
                           else
                           {
                               lcamount = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[irowcnt]["TrfQty"]) * Convert.ToDouble(tblbentopool.Rows[irowcnt]["Currency_exchrate"]) * 1000);
                           }
                           string lcreferencenumber = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[irowcnt]["Bentrfno"])).PadRight(16, ' ');

                           //IN7 Optional value
                           string lcoptionaldata = "";
                           // Unlike the earlier tests, this comparison is not trimmed, so only a
                           // Currency_code of exactly O gets optional data. That data is four
                           // spaces for pool types 01, 02 or 03 and five spaces for any other
                           // type; all other rows end with nothing.
                           if (Convert.ToString(tblbentopool.Rows[irowcnt]["Currency_code"]) == "O")
                           {
                               string lcpooltype = Convert.ToString(tblbentopool.Rows[irowcnt]["Pooltype"]);
                               if (lcpooltype == "01" || lcpooltype == "02" || lcpooltype == "03")
                               {
                                   lcoptionaldata = "".PadLeft(4, ' ');
                               }
                               else
                               {
                                   lcoptionaldata = "".PadLeft(5, ' ');
                               }
                           }

                           // IN7 detail line: date, trimmed bank and branch names, Fiid
                           // right-aligned in 16 characters, and accountno. Then the amount
                           // unpadded (so its width varies), 0, the 16-character reference, the
                           // empty lcCompanyid, the online number and the optional data.
                           issuerdpfile.WriteLine(tdExecutiondate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + Convert.ToString(tblbentopool.Rows[irowcnt]["bankname"]).Trim() +
                                    Convert.ToString(tblbentopool.Rows[irowcnt]["branchname"]).Trim() + Convert.ToString(tblbentopool.Rows[irowcnt]["Fiid"]).Trim().PadLeft(16, ' ') +
                                    Convert.ToString(tblbentopool.Rows[irowcnt]["accountno"]) + lcamount + "0" +
                                    lcreferencenumber + lcCompanyid + lconline + lcoptionaldata);
                           lnexetotamt++;
                       }

                       if (issuerdpfile != null)
                       {
                           issuerdpfile.Close();
                       }
                       loLdcommon.setUserImportFilesstat(tdExecutiondate, "INTERNAL DPTRANSFER", lcissuerdpfile, lcdptransfercsvfile, lcdptransferdetfile, lnFileNumber, lncnttotalrecords, lnexetotamt,
                           (new System.IO.FileInfo(lcissuerdpfile)).Length, File.GetLastWriteTime(lcissuerdpfile));

                       #endregion

                       break;
                   default:
                       break;
               }
               // Clearing gcErrormessage tells callers reading the shared object that the export
               // succeeded; the catch block sets it instead.
               loLdcommon.gcErrormessage = "";
               return lodatatable;
           }
           catch (Exception lex)
           {
               // Recovers a line number from the stack trace. The pattern is anchored to the end,
               // so only a trace whose last text is "line" followed by digits yields a number,
               // taken from the last frame listed. When the trace has no line numbers, 0 is
               // reported.
               int lnLineNumber = 0;
               if (System.Text.RegularExpressions.Regex.IsMatch(lex.StackTrace, "line [0-9]+$"))
               {
                   if (System.Text.RegularExpressions.Regex.Match(lex.StackTrace, "line [0-9]+$").Index > 0)
                   {
                       lnLineNumber = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(lex.StackTrace, "line ([0-9]+)$").Groups[1].Value);
                   }
               }
               // The message joins the exception text, the method name and the parsed line. It is
               // logged under DPTRANSFER with the firm and user from the shared object.
               loLdcommon.gcErrormessage = "Internal DP Entry Error - " + lex.Message + Environment.NewLine + "In function : " + MethodInfo.GetCurrentMethod().Name + "Line no : " + lnLineNumber;
               loLdcommon.WriteToErrorLog("DPTRANSFER", lex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
               // A file opened before the failure is closed but not deleted, so a partial file can
               // remain on disk while the caller receives null.
               if (issuerdpfile != null)
               {
                   issuerdpfile.Close();
               }

               // The shared connection is closed only if it is still open at this point.
               if (loLdcommon.gcConn.State == ConnectionState.Open)
               {
                   loLdcommon.gcConn.Close();
               }

               return null;
           }
       }

      
    }
}
