/*
 * Prepares institutional confirmation data for export. The client list is loaded through
 * dalInstutionalXLSConfirmation, mapped into getFIIXLSClientDetail objects and packaged by
 * Compressor into a clsZipFile. For the clients passed in, Instexcelreport fetches each one's
 * confirmation DataSet and rewrites cells of its first table according to that client's
 * NSHOWHEADER, FORMATNUMBER and CASHEXIST flags. It then drops working columns and returns a zip
 * entry plus the serialized selection. getFIIXLSFamilyMaster runs a family lookup limited to the
 * current user's firm, and every data call shares the user object given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;
using Model;
using System.Data.SqlClient;
using DAL;
using System.Text.RegularExpressions;
using BLL;

namespace BLL
{
   public class bllInstutionalXLSConfirmation : BllDisposable
   {

       /// <summary>
       /// User context passed to every DAL object this class creates; its FirmNumber also limits
       /// the family query.
       /// </summary>
       private modUser mCurrUserObj;
       public bllInstutionalXLSConfirmation(modUser vCurrUserObj)
       {
           this.mCurrUserObj = vCurrUserObj;
       }

       /// <summary>
       /// Fetches the client table from the DAL and maps each row field by field into
       /// getFIIXLSClientDetail. FILETYPE is upper-cased so later comparisons need not care about
       /// case. TOSEND, lbClubfamily and IsSent always start false, since they are not read from
       /// the row.
       /// </summary>
       public clsZipFile InstXLSGetClient(string tcClientFilter, DateTime tdTransactiondate, int tnAnglselection, string tcContractselfilter, string tcCashclientfilter, string tcfoclientfilter, int tnClearingmethod)
       {
           DataTable ldtList = new DataTable();
           List<ListContainer> lstdata = new List<ListContainer>();
           ldtList = new dalInstutionalXLSConfirmation(mCurrUserObj).InstXLSGetClient(tcClientFilter, tdTransactiondate, tnAnglselection, tcContractselfilter, tcCashclientfilter, tcfoclientfilter, tnClearingmethod);

           List<getFIIXLSClientDetail> lResult = ldtList.AsEnumerable()
           .Select(row => new getFIIXLSClientDetail
           {
               CLIENTCODE = bllBase.String(row["CLIENTCODE"], true),
               CLIENTNAME = bllBase.String(row["CLIENTNAME"], true),
               BRANCHCODE = bllBase.String(row["BRANCHCODE"], true),
               TERMCODE = bllBase.String(row["TERMCODE"], true),
               INTERNALCODE = bllBase.String(row["INTERNALCODE"], true),
               FAMILY = bllBase.String(row["family"], true),
               EXCHCODE = bllBase.String(row["EXCHCODE"], true),
               BOOKTYPE = bllBase.String(row["BOOKTYPE"], true),
               EGROUP = bllBase.String(row["EGROUP"], true),
               SETTLEMENT = bllBase.Double(row["SETTLEMENT"]),
               CASHEXIST = bllBase.Int32(row["CASHEXIST"]),
               FOEXIST = bllBase.Int32(row["FOEXIST"]),
               SEGMENT = bllBase.String(row["SEGMENT"], true),
               FORMATNUMBER = bllBase.Int32(row["FORMATNUMBER"]),
               TOSEND = false,
               lbClubfamily = false,
               HEADERRECORD = bllBase.String(row["HEADERRECORD"], true),
               HEADER1 = bllBase.String(row["HEADER1"], true),
               HEADER2 = bllBase.String(row["HEADER2"], true),
               HEADER3 = bllBase.String(row["HEADER3"], true),
               HEADER4 = bllBase.String(row["HEADER4"], true),
               HEADER5 = bllBase.String(row["HEADER5"], true),
               FOOTER1 = bllBase.String(row["FOOTER1"], true),
               FOOTER2 = bllBase.String(row["FOOTER2"], true),
               FOOTER3 = bllBase.String(row["FOOTER3"], true),
               FOOTER4 = bllBase.String(row["FOOTER4"], true),
               FOOTER5 = bllBase.String(row["FOOTER5"], true),
               HEADER6 = bllBase.String(row["HEADER6"], true),
               HEADER7 = bllBase.String(row["HEADER7"], true),
               HEADER8 = bllBase.String(row["HEADER8"], true),
               HEADER9 = bllBase.String(row["HEADER9"], true),
               HEADER10 = bllBase.String(row["HEADER10"], true),
               HEADER11 = bllBase.String(row["HEADER11"], true),
               HEADER12 = bllBase.String(row["HEADER12"], true),
               HEADER13 = bllBase.String(row["HEADER13"], true),
               FOOTER6 = bllBase.String(row["FOOTER6"], true),
               FOOTER7 = bllBase.String(row["FOOTER7"], true),
               FOOTER8 = bllBase.String(row["FOOTER8"], true),
               FOOTER9 = bllBase.String(row["FOOTER9"], true),
               FOOTER10 = bllBase.String(row["FOOTER10"], true),
               FILETYPE = bllBase.String(row["FILETYPE"], true).ToUpper(),
               EXCHPREFIXVALUE = bllBase.String(row["EXCHPREFIXVALUE"], true),
               EXCHSUFIXVALUE = bllBase.String(row["EXCHSUFIXVALUE"], true),
               FOOTER11 = bllBase.String(row["FOOTER11"], true),
               FOOTER12 = bllBase.String(row["FOOTER12"], true),
               FOOTER13 = bllBase.String(row["FOOTER13"], true),
               TRADEWISEDETAILS = bllBase.String(row["TRADEWISEDETAILS"], true),
               GROUPBYTOTAL = bllBase.String(row["GROUPBYTOTAL"], true),
               EMAILBODY = bllBase.String(row["EMAILBODY"], true),
               EMAILID = bllBase.String(row["EMAILID"], true),
               EMAILIDBC = bllBase.String(row["EMAILIDBC"], true),
               EMAILIDCC = bllBase.String(row["EMAILIDCC"], true),
               SUBJECT = bllBase.String(row["SUBJECT"], true),
               FILENAMEING = bllBase.String(row["FILENAMEING"], true),
               FILESEPRATOR = bllBase.String(row["FILESEPRATOR"], true),
               VERTICALCONTRACT = bllBase.String(row["VERTICALCONTRACT"], true),
               IsSent = false,
               NSHOWHEADER = BLLConverter.GetInt16(row, "NSHOWHEADER"),
               SETTLEMENTDATE = BLLConverter.GetDateString(row, "SETTLEMENTDATE")
           }).ToList();
           // The list is handed through Compressor.ExeByte, AddCollection and Execute, in that
           // order, to produce the single clsZipFile returned to the caller.
           lstdata = Compressor.AddCollection(Compressor.ExeByte(lResult, ""));
           return Compressor.Execute(lstdata);
       }
       /// <summary>
       /// Builds the confirmation data client by client and returns two entries: the result of
       /// Compressor.createZip, then the serialized vFIISelected list. Each client gets its own
       /// DataSet from InsertFIIXLSConfirmation, keyed by that client's INTERNALCODE and
       /// CLIENTNAME. Only the first, second, third and fourth to tenth tables of that DataSet are
       /// read, so it must hold at least ten tables when the position block runs.
       /// </summary>
       public List<clsZipFile> Instexcelreport(List<getFIIXLSClientDetail> vFIISelected, DateTime tdTransactiondate, int tnAnglselection,
           string tcContractselfilter, string tcFamilyfilter, string tcCashclientfilter, string tcfoclientfilter, string tcFromEmailId, 
           string tcSubject, string tcEmailBody, bool tlSendMail, bool ClubExcel, string tcToEmailId,int tnClearingmethod)
       {
           #region declaretion
           string lcFilePaths = string.Empty;
           string lcAttachmentsxls = string.Empty;
           List<clsZipFile> lstResultReport = new List<clsZipFile>();
           string msg = string.Empty;
           List<string> filePaths = new List<string>();
           DataTable ldtdatatable = new DataTable();
           List<ListContainer> lstdata = new List<ListContainer>();
           DataTable ldtdatatable1 = new DataTable();
           int rowindex = 0;
           #endregion declaretion

           // The loop runs over a ToList copy, so removing the current row from vFIISelected
           // inside the delegate does not disturb the iteration.
           vFIISelected.ToList().ForEach(delegate (getFIIXLSClientDetail row)
           {
               DataSet ldsresult = new DataSet();
               ldsresult = new dalInstutionalXLSConfirmation(mCurrUserObj).InsertFIIXLSConfirmation(row.INTERNALCODE, tdTransactiondate, tnAnglselection, tcContractselfilter, tcFamilyfilter, true, tcCashclientfilter, tcfoclientfilter, row.CLIENTNAME,tnClearingmethod);
               // Reset for each client, so sequence numbers restart at 1 for every client's rows.
               rowindex = 0;
               foreach (DataRow dr in ldsresult.Tables[0].Rows)
               {
                   // Columns are visited in table order and each test is a substring match on the
                   // lower-cased name. A rule that reads another column, such as rateinpaisa
                   // reading GrossRate, therefore sees an already rewritten value only when that
                   // column comes earlier in the table.
                   foreach (DataColumn col in ldsresult.Tables[0].Columns)
                   {
                       if (Regex.IsMatch(col.ColumnName.ToLower(), "seqno"))
                       {
                           // The pre-increment makes the first row 1. A row with several columns
                           // whose names contain seqno advances the counter once per such column.
                           dr[col] = ++rowindex;
                       }
                       if (Regex.IsMatch(col.ColumnName.ToLower(), "netamountv1"))
                       {
                           // NSHOWHEADER 1 takes precedence, and FORMATNUMBER 3 is checked only
                           // when it is not 1. Example: buysell B with netamount 1234.567 gives
                           // -1234.57, while any other side gives 1234.57.
                           if (row.NSHOWHEADER == 1)
                           {
                               dr[col] = dr["buysell"].ToString().Equals("B") ? Math.Round((Convert.ToDouble(dr["netamount"]) * -1), 2) : Math.Round(Convert.ToDouble(dr["netamount"]), 2);
                           }
                           else if (row.FORMATNUMBER == 3)
                           {
                               dr[col] = Math.Round(Convert.ToDouble(dr["netamount"]), 2);
                           }
                       }
                       if (Regex.IsMatch(col.ColumnName.ToLower(), "grossrate"))
                       {
                           if (row.NSHOWHEADER == 1 && row.CASHEXIST == 1 && row.FORMATNUMBER == 3)
                           {
                               // Gross rate is net amount per unit. Example: netamount 1000 and
                               // Quantity 3 give 333.33. Because the division is in double, a zero
                               // Quantity gives Infinity, or NaN when netamount is also zero, and
                               // does not throw.
                               dr[col] = Math.Round((Convert.ToDouble(dr["netamount"]) / Convert.ToDouble(dr["Quantity"])), 2);
                           }

                       }
                       if (Regex.IsMatch(col.ColumnName.ToLower(), "rateinpaisa"))
                       {
                           // Copies GrossRate rounded to 2 places. This has to happen here,
                           // because GrossRate and GrossValue are removed from the table after the
                           // loop.
                           dr[col] = Math.Round(Convert.ToDouble(dr["GrossRate"]), 2);
                       }
                       if (Regex.IsMatch(col.ColumnName.ToLower(), "rateinindian"))
                       {
                           dr[col] = Math.Round(Convert.ToDouble(dr["GrossValue"]), 2);
                       }
                       if (Regex.IsMatch(col.ColumnName.ToLower(), "buysell"))
                       {
                           if (row.NSHOWHEADER == 1 && row.FORMATNUMBER == 3)
                           {
                               string lcBookName = Convert.ToString(dr["BOOKNAME"]);
                               // Takes the first BUYSELL in the second table whose BOOKNAME equals
                               // this row's, and overwrites the cell only when that value is not
                               // blank.
                               var itemrow = ldsresult.Tables[1].AsEnumerable().Where(x => x.Field<string>("BOOKNAME") == lcBookName).Select(x => x.Field<string>("BUYSELL")).FirstOrDefault();
                               if (!string.IsNullOrWhiteSpace(itemrow))
                               {
                                   dr[col] = itemrow;
                               }
                           }
                       }
                       if (Regex.IsMatch(col.ColumnName.ToLower(), "symbol"))
                       {
                           if (row.NSHOWHEADER == 1 && row.FORMATNUMBER == 3)
                           {
                               // The symbol cell is read as an internal code and looked up in the
                               // third table. It is replaced by the matching SYMBOL only when one
                               // is found and is not blank.
                               string lcInternalCode = Convert.ToString(dr[col]);
                               string symbol = ldsresult.Tables[2].AsEnumerable().Where(x => x.Field<string>("INTERNALCODE") == lcInternalCode).Select(x => x.Field<string>("SYMBOL")).FirstOrDefault();
                               if (!string.IsNullOrWhiteSpace(symbol))
                               {
                                   dr[col] = symbol;
                               }
                           }

                       }
                       if (Regex.IsMatch(col.ColumnName.ToLower(), "clientname"))
                       {
                           if (!string.IsNullOrWhiteSpace(tcFamilyfilter))
                           {
                               {
                                   // The family filter is a semicolon list of name=replacement
                                   // pairs, matched against the trimmed client name. Example:
                                   // "ABC=Alpha" turns a cell of " ABC " into "Alpha". The cell is
                                   // re-read for each pair, so "A=B;B=C" turns A into C. A
                                   // matching entry with no '=' makes the [1] index throw.
                                   string[] lclientname = tcFamilyfilter.Split(';');
                                   foreach (string clientname in lclientname)
                                   {
                                       string lcclientname = !string.IsNullOrWhiteSpace(Convert.ToString(dr[col])) ? Convert.ToString(dr[col]).Trim() : string.Empty;
                                       if (clientname.Split('=')[0] == Convert.ToString(lcclientname))
                                       {
                                           dr[col] = clientname.Split('=')[1];
                                       }

                                   }
                               }
                           }
                       }
                       if (Regex.IsMatch(col.ColumnName.ToLower(), "OthersAmountPerUnit"))
                       {
                           double ldblOthers = Math.Round(Convert.ToDouble(dr["OthersAmountPerUnit"]), 4);

                           dr[col] = ldblOthers;
                       }
                   }
               }
               // DataColumnCollection.Remove throws when a column is absent, so the DAL result
               // must always contain every column named here.
               ldsresult.Tables[0].Columns.Remove("QtyMulPriceInPaisa");
               ldsresult.Tables[0].Columns.Remove("ContractDate");
               ldsresult.Tables[0].Columns.Remove("OtherChargesINR");
               ldsresult.Tables[0].Columns.Remove("Quantity");
               ldsresult.Tables[0].Columns.Remove("QtyMulPriceInPaisaV1");
               ldsresult.Tables[0].Columns.Remove("segment"); ldsresult.Tables[0].Columns.Remove("GrossValue"); ldsresult.Tables[0].Columns.Remove("OthersAmountPerUnit"); ldsresult.Tables[0].Columns.Remove("fill_id"); ldsresult.Tables[0].Columns.Remove("GrossRate");

               // Drops the processed client from the caller's list, and that list is the one
               // serialized into the second returned entry.
               vFIISelected.Remove(row);


               // Finds the first row of the fourth table whose CLIENTCODE matches the client of
               // the first trade row. It fills that row's position fields from the single cell of
               // tables five to ten, then stops. The first table needs at least one row, and each
               // of those six tables needs one, whenever the fourth table has rows.
               foreach (DataRow dr1 in ldsresult.Tables[3].Rows)
               {
                   string lclientCode = ldsresult.Tables[0].Rows[0]["CLIENTCODE"].ToString();
                   if (dr1["CLIENTCODE"].ToString() == lclientCode)
                   {
                       dr1["CASHDAYPOSITION"] = ldsresult.Tables[4].Rows[0][0].ToString();
                       dr1["TOTALPOSITIONVAL"] = ldsresult.Tables[5].Rows[0][0].ToString();
                       dr1["PRIDAYLONGQTYTOT"] = ldsresult.Tables[6].Rows[0][0].ToString();
                       dr1["PRIDAYSHORTQTY"] = ldsresult.Tables[7].Rows[0][0].ToString();
                       dr1["PRIDAYLONGVALUE"] = ldsresult.Tables[8].Rows[0][0].ToString();
                       dr1["PRIDAYSHORTVALUE"] = ldsresult.Tables[9].Rows[0][0].ToString();

                       break;
                   }
               }
               // Appends the client's reshaped trades to one combined table across all processed
               // clients.
               ldtdatatable.Merge(ldsresult.Tables[0]);
          

           });

           #region byte format
           // The zip is built from filePaths under the name from bllBase.getFileName. The
           // serialized list then goes through the same Compressor chain as InstXLSGetClient.
           lstResultReport.Add(Compressor.createZip(bllBase.getFileName(),filePaths.ToArray()));
           lstdata = Compressor.AddCollection(Compressor.ExeByte(vFIISelected, ""));
           lstResultReport.Add(Compressor.Execute(lstdata));
           #endregion

           return lstResultReport;
       }
       #region get FIIFamily Master
       /// <summary>
       /// Returns branch-qualified family names for the user's firm, packaged the same way as the
       /// client list. FAMILY is shown as branch-family, using the family's own branch when it has
       /// one and otherwise the firm's branch row.
       /// </summary>
       public clsZipFile getFIIXLSFamilyMaster(string lcSearchstring, string lcSubString)
       {
           DataTable ldtbllist = null;
           string lcQuery = "";
           lcQuery += "select '' as CPs,{fn ifnull(branches.branch, branches_1.branch)} + '-' + families.family AS FAMILY, branches_1.branch AS BRANCH";
           // The WHERE clause opens a parenthesis after the length test and does not close it.
           // lcSearchstring must supply the closing parenthesis and any extra conditions.
           lcQuery += " from  families inner join branches as branches_1 on families.firmno = branches_1.branch_code left Outer join branches on families.branch_code = branches.branch_code Where families.firmno='" + mCurrUserObj.FirmNumber + "' and (length(families.family)<=15";
           // Column 1 is the constant CPs literal, so it cannot tell rows apart, and rows are in
           // effect ordered by BRANCH.
           lcQuery += lcSearchstring + " order by 1, 3";
		   ldtbllist = new DAL.dalLDClassLibrary(mCurrUserObj).LD_DataTable(lcQuery, true);
           List<getFIIFamilyMaster> lResult = ldtbllist.AsEnumerable()
              .Select(row => new getFIIFamilyMaster
              {
                  FAMILYCODE = bllBase.String(row["CPs"], true),
                  FAMILYNAME = bllBase.String(row["FAMILY"], true),
                  BRANCH = bllBase.String(row["BRANCH"], true),
              }).ToList();
           List<ListContainer> lstdata = new List<ListContainer>();
           lstdata = Compressor.AddCollection(Compressor.ExeByte(lResult, ""));
           return Compressor.Execute(lstdata);
       }
         #endregion get FIIFamily Master
       /// <summary>
       /// Applies the same cell rewrites as Instexcelreport to a result set and returns it. Each
       /// rule is guarded by whether the needed columns exist rather than by client flag values.
       /// Column names are matched case-sensitively here, unlike the lower-cased matching in
       /// Instexcelreport.
       /// </summary>
       private DataSet TrimWhiteSpace(DataSet lresult, String lcFamilyfilter)
       {
           bool lbBuySell = lresult.Tables[0].Columns.Contains("buysell");
           bool lbNseSctt = lresult.Tables[0].Columns.Contains("NSE_scttamt");
           bool lbCashExist = lresult.Tables[0].Columns.Contains("CASHEXIST");
           bool lbSymbol = lresult.Tables[0].Columns.Contains("SYMBOL");
           bool lbInternalcode = lresult.Tables[0].Columns.Contains("INTERNALCODE");
           bool lbShowHeader = lresult.Tables[0].Columns.Contains("NSHOWHEADER");
           bool lbFormatNumber = lresult.Tables[0].Columns.Contains("FORMATNUMBER");
           bool lbNetAmount = lresult.Tables[0].Columns.Contains("netamount");
           bool lbNetAmt = lresult.Tables[0].Columns.Contains("NETAMOUNT");
           bool lbQty = lresult.Tables[0].Columns.Contains("Quantity");
           // Only the filter string is trimmed, with null passed through unchanged; a null or
           // blank filter skips the client name rule.
           lcFamilyfilter = lcFamilyfilter != null ? lcFamilyfilter.Trim() : lcFamilyfilter;

           try
           {
               int i = 1;
               foreach (DataRow dr in lresult.Tables[0].Rows)
               {
                   foreach (DataColumn col in lresult.Tables[0].Columns)
                   {
                       if (Regex.IsMatch(col.ColumnName, "seqno"))
                       {
                           // Uses the row's position, starting at 1, so several seqno columns in
                           // one row all get the same number.
                           dr[col] = i;
                       }
                       if (Regex.IsMatch(col.ColumnName, "netamountv1"))
                       {
                           // The signed form needs buysell and netamount. Otherwise, when
                           // NSE_scttamt and NETAMOUNT exist, the plain rounded net amount is
                           // used. If neither pair exists the cell is left as it was.
                           if (lbBuySell && lbNetAmount)
                           {
                               dr[col] = Convert.ToString(dr["buysell"]).Equals("B") ? Math.Round((Convert.ToDouble(dr["netamount"]) * -1), 2) : Math.Round(Convert.ToDouble(dr["netamount"]), 2);
                           }
                           else if (lbNseSctt && lbNetAmt)
                           {
                               dr[col] = Math.Round(Convert.ToDouble(dr["NETAMOUNT"]), 2);
                           }
                       }
                       if (Regex.IsMatch(col.ColumnName, "grossrate"))
                       {
                           // Like the per-unit rate in Instexcelreport, but it depends only on the
                           // CASHEXIST, netamount and Quantity columns existing, not on their
                           // values.
                           if (lbCashExist && lbNetAmount && lbQty)
                           {
                               dr[col] = Math.Round((Convert.ToDouble(dr["netamount"]) / Convert.ToDouble(dr["Quantity"])), 2);
                           }
                       }
                       if (Regex.IsMatch(col.ColumnName, "rateinpaisa"))
                       {
                           dr[col] = Math.Round(Convert.ToDouble(dr["GrossRate"]), 2);
                       }
                       if (Regex.IsMatch(col.ColumnName, "rateinindian"))
                       {
                           dr[col] = Math.Round(Convert.ToDouble(dr["GrossValue"]), 2);
                       }
                       if (Regex.IsMatch(col.ColumnName, "buysell"))
                       {
                           // Only the presence of the NSHOWHEADER and FORMATNUMBER columns is
                           // tested, not their values, before the BOOKNAME lookup in the second
                           // table.
                           if (lbShowHeader && lbFormatNumber)
                           {
                               string lcBookName = Convert.ToString(dr["BOOKNAME"]);
                               string itemrow = lresult.Tables[1].AsEnumerable().Where(x => lcBookName == x.Field<string>("BOOKNAME")).Select(x => x.Field<string>("BUYSELL")).FirstOrDefault();
                               if (!string.IsNullOrWhiteSpace(itemrow))
                               {
                                   dr[col] = itemrow;
                               }
                           }
                       }
                       if (Regex.IsMatch(col.ColumnName, "symbol"))
                       {
                           if (lbSymbol && lbInternalcode)
                           {
                               string lcInternalCode = Convert.ToString(dr[col]);
                               string symbol = lresult.Tables[2].AsEnumerable().Where(x => lcInternalCode == x.Field<string>("INTERNALCODE")).Select(x => x.Field<string>("SYMBOL")).FirstOrDefault();
                               if (!string.IsNullOrWhiteSpace(symbol))
                               {
                                   dr[col] = symbol;
                               }
                           }
                       }
                       if (Regex.IsMatch(col.ColumnName, "clientname"))
                       {
                           if (!string.IsNullOrWhiteSpace(lcFamilyfilter))
                           {
                               // Pairs apply in order to the trimmed cell, with the same
                               // name=replacement format and the same chaining as in
                               // Instexcelreport.
                               foreach (string clientname in lcFamilyfilter.Split(';'))
                               {
                                   string lcclientname = !string.IsNullOrWhiteSpace(Convert.ToString(dr[col])) ? Convert.ToString(dr[col]).Trim() : string.Empty;
                                   if (clientname.Split('=')[0] == lcclientname)
                                   {
                                       dr[col] = clientname.Split('=')[1];
                                   }
                               }
                           }
                       }
                       if (Regex.IsMatch(col.ColumnName, "OthersAmountPerUnit"))
                       {
                           dr[col] = Math.Round(Convert.ToDouble(dr["OthersAmountPerUnit"]), 4);
                       }
                   }
                   i++;
               }
               // These columns must exist or Remove throws. The error is logged by the catch below
               // and then rethrown.
               lresult.Tables[0].Columns.Remove("OthersAmountPerUnit");
               lresult.Tables[0].Columns.Remove("QtyMulPriceInPaisa");
               lresult.Tables[0].Columns.Remove("ContractDate");
               lresult.Tables[0].Columns.Remove("OtherChargesINR");
               lresult.Tables[0].Columns.Remove("GrossRate");
           }
           catch (Exception exc)
           {
               // Appends the message to an _EXPORTERROR.TXT file under the download path. The bare
               // throw then rethrows the exception with its original stack trace.
               File.AppendAllText(string.Format("{0}_EXPORTERROR.TXT", bllBase.getDownloadPath("", false)), "\n" + exc.Message.ToString());
               throw;
           }
           return lresult;
       }
        #region decimal precision 
        /// <summary>
        /// Maps a decimal count to a numeric format string with a leading space and that many zeros
        /// after the point. Example: 3 gives " 0.000". Values 1 to 10 are covered; 0, negatives and
        /// anything above 10 fall back to two decimals.
        /// </summary>
        public string GetFormatByPrecision(int i)
       {
           string lcFormattype = string.Empty;

           switch (i)
           {
                case 1:
                    lcFormattype = " 0.0";
                    break;
                case 2:
                    lcFormattype = " 0.00";
                    break;
               case 3:
                   lcFormattype = " 0.000";
                   break;
               case 4:
                   lcFormattype = " 0.0000";
                   break;
               case 5:
                   lcFormattype = " 0.00000";
                   break;
               case 6:
                   lcFormattype = " 0.000000";
                   break;
               case 7:
                   lcFormattype = " 0.0000000";
                   break;
               case 8:
                   lcFormattype = " 0.00000000";
                   break;
               case 9:
                   lcFormattype = " 0.000000000";
                   break;
               case 10:
                   lcFormattype = " 0.0000000000";
                   break;
               default:
                   lcFormattype = " 0.00";
                   break;
           }
           return lcFormattype;
       }
        #endregion       
    }

}
