/*
 * Builds the cash-segment cost-basis, cumulative and transaction reports. Each public method
 * creates a new dalCashSegmentCumulative in the shared cashSegmentDal field, queries it, may write
 * the result to a file under bllBase.getDownloadPath(), and calls ReleaseDal in a finally block on
 * success and failure alike. The cost-basis report either runs one query for the filtered clients
 * or, for all clients, splits the client codes into nine regex batches and writes one file per
 * batch. File content comes from FillCashSegmentCostPrice compressed with Compressor.ExeByte, from
 * WriteClientListReport (which first adds scheme names), or from DataTable.WriteXml with its
 * schema. Because the DAL lives in one field, two calls running at once on the same instance would
 * replace each other's cashSegmentDal, and WriteClientListReport replaces and releases that field
 * itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL;
using System.Data;
using Model;
namespace BLL
{
    public partial class bllCashSegmentCumulative : DummyBllDisposable
    {
        #region Methods

        
        #region getCashSegmentCostBasisReport
        /// <summary>
        /// Returns the cost-basis table and, as a side effect, writes report files named from
        /// OptType, a batch number and FileExt; for example OptType "Excel_New", batch 3 and
        /// FileExt "xls" give CashSeg_NoSubTotalExcel_New3.xls. With EntireClients == 1 the
        /// returned table is the one from the last query run, so in the batched path it holds only
        /// the last batch, and it stays empty if the marker file blocks every query. Any other
        /// EntireClients value takes the single filtered query.
        /// </summary>
        public DataTable getCashSegmentCostBasisReport(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype,
                 string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
                 int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend,
                 string tcClientfilter, string tcSubstring, string tchavingfilter, string tcFirmFilter,
                 int tnMarkethistory, DateTime tdMarketdate, int EntireClients, string FileExt, string OptType,
                string tcProductfilter, int tnShowPendingTrades, int nAccessFrom=1)
        {
            string objclientcode = string.Empty;
            string objclientcode_prev = string.Empty;
            DataTable dtcashsegment=new DataTable();
            List<string> clientlist = new List<string>();
            int kotatran = 0;
            try
            {
                if (EntireClients == 1)
                {
                    
                    // Only a result of exactly 1 takes the single-query path; any other value runs
                    // the nine regex batches.
                    kotatran = (new DAL.Masters.dalTerminal(CurrUserObj)).getkotataccess();
                    
                    if (kotatran == 1)
                    {
                        // If a file named didnotfindreceive exists in the download folder, the
                        // query and the write are skipped. The path is joined by plain
                        // concatenation, so getDownloadPath must end with a separator for this
                        // check to look inside that folder.
                        if (!File.Exists(bllBase.getDownloadPath() + "didnotfindreceive"))
                        {
                            cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);
                            dtcashsegment = cashSegmentDal.getCashSegmentCostBasis(tnEntireExchange, tcEXchangeCode,
                                tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate,
                                tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                                tcClientfilter, tcSubstring, tchavingfilter, tcFirmFilter, tnMarkethistory,
                                tdMarketdate, tcProductfilter, tnShowPendingTrades, nAccessFrom);

                            // The single-query path always uses batch number 0 in the file name
                            // and writes only when OptType is "1"; for any other OptType the table
                            // is returned without a file.
                            string newFileName = string.Format(@"CashSeg_NoSubTotal{0}{1}.{2}", OptType, 0, FileExt);
                            string newFileNamewithFilePath = string.Format("{0}//{1}", bllBase.getDownloadPath(), newFileName);
                            if (OptType == "1") File.WriteAllBytes(newFileNamewithFilePath, Compressor.ExeByte(FillCashSegmentCostPrice(dtcashsegment)));
                        }
                    }
                    else
                    {
                        // Nine passes, i = 0 to 8, each covering three leading letters of the
                        // client code so the whole client base is queried in nine slices; each
                        // pass overwrites dtcashsegment.
                        for (int i = 0; i <= 8; i++)
                        {
                            int startchar = 0;
                            // Only these OptType values get a batch regex. For others, such as
                            // OptToTxtPath, tcSubstring keeps its incoming value and all nine
                            // passes run the same query, differing only in file name.
                            if ((OptType == "1")||(OptType == "Excel_New")||(OptType=="OptToTxt") || (OptType=="FileName") || (OptType=="FileName_New") || (OptType == "OptToTxtSFTP") || (OptType == "Excel"))
                            {
                                startchar = i * 3;
                                // For i = 1, startchar is 3 and the filter becomes
                                // ^[D][0-9]|^[E][0-9]|^[F][0-9][0-9], so codes starting with D or
                                // E plus a digit, or F plus two digits, fall in this batch.
                                string regexFilter = @"^[" + ((char)('A' + startchar)) + @"][0-9]";
                                regexFilter += "|^[" + ((char)('A' + startchar + 1)) + @"][0-9]";
                                // The last pass (startchar 24) covers Y and Z followed by a digit
                                // and swaps the third letter for codes that start with three or
                                // more digits; letters beyond Z are never reached.
                                if (i != 8) regexFilter += "|^[" + ((char)('A' + startchar + 2)) + @"][0-9][0-9]"; else regexFilter += @"|^[0-9]{3,}";
                                // The regex reaches the DAL only through tcSubstring, which is
                                // reassigned on every pass, so the caller's own substring filter
                                // is not used in this path.
                                if (EntireClients == 1)
                                {
                                    objclientcode = regexFilter;
                                    objclientcode_prev = regexFilter;
                                    tcSubstring = regexFilter;
                                }

                            }

                            if (!File.Exists(bllBase.getDownloadPath() + "didnotfindreceive"))
                            {
                                cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);
                                dtcashsegment = cashSegmentDal.getCashSegmentCostBasis(tnEntireExchange, tcEXchangeCode,
                                    tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate,
                                    tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                                    tcClientfilter, tcSubstring, tchavingfilter, tcFirmFilter, tnMarkethistory,
                                    tdMarketdate, tcProductfilter, tnShowPendingTrades, nAccessFrom);
                                // Each pass writes its own file, with the pass index as the batch
                                // number, so one run can leave up to nine files.
                                string newFileName = string.Format(@"CashSeg_NoSubTotal{0}{1}.{2}", OptType, i, FileExt);
                                string newFileNamewithFilePath = string.Format("{0}//{1}", bllBase.getDownloadPath(), newFileName);
                                if (OptType == "FileName_New")
                                {
                                    // A separate bllCashSegmentCumulative does the lookup, leaving
                                    // this instance's cashSegmentDal untouched; here
                                    // tnAngleselection is passed, whereas the filtered path passes
                                    // 19.
                                    DataTable oclnt = new BLL.bllCashSegmentCumulative(this.CurrUserObj).getClientList(tnAngleselection, string.Empty, string.Empty, tcFirmFilter);
                                    DataColumnCollection columns = dtcashsegment.Columns;
                                    // The scheme column is added only once; if the result already
                                    // has one, its values stay as the DAL returned them.
                                    if (!columns.Contains("scheme"))
                                    {
                                        DataColumn column1 = dtcashsegment.Columns.Add("scheme", typeof(string));
                                        // Inner join on clientcode: rows with no matching client
                                        // keep a null scheme, and if a client code appears twice
                                        // in oclnt the later match overwrites the earlier one.
                                        var iQuery = (from x in dtcashsegment.AsEnumerable()
                                                      join y in oclnt.AsEnumerable() on x.Field<string>("clientcode") equals y.Field<string>("clientcode")
                                                      select new
                                                      {
                                                          row = x,
                                                          schemename = y != null ? Convert.ToString(y["schemename"]) : null
                                                      }).ToList();
                                        for (int i1 = 0; i1 < iQuery.Count(); i1++)
                                        {
                                            iQuery[i1].row.SetField("scheme", iQuery[i1].schemename);
                                        }
                                    }
                                }
                                // The listed OptType values write the compressed cost-price bytes
                                // directly, the text values go through WriteClientListReport with
                                // the batch regex as its client filter, and any other value, such
                                // as "Excel", writes nothing.
                                if (OptType == "1" || OptType == "Excel_New" || OptType == "FileName" || OptType == "FileName_New") File.WriteAllBytes(newFileNamewithFilePath, Compressor.ExeByte(FillCashSegmentCostPrice(dtcashsegment)));
                                else if (OptType == "OptToTxt" || OptType == "OptToTxtPath" || OptType == "OptToTxtSFTP") WriteClientListReport(tcSubstring, tcFirmFilter, dtcashsegment, newFileNamewithFilePath);
                            }
                         }
                    }           
                }
                else
                {
                    objclientcode = tcClientfilter;
                    cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);
                    dtcashsegment = cashSegmentDal.getCashSegmentCostBasis(tnEntireExchange, tcEXchangeCode,
                        tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate,
                        tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                        tcClientfilter, tcSubstring, tchavingfilter, tcFirmFilter, tnMarkethistory,
                        tdMarketdate, tcProductfilter, tnShowPendingTrades, nAccessFrom);
                    // The table is named General before SwapColumnNames and WriteXml run, and
                    // WriteXml uses that name as the XML element name for each row.
                    dtcashsegment.TableName = "General";
                    SwapColumnNames(ref dtcashsegment);

                    // The filtered path uses the SubTotal file name with a fixed batch number of
                    // 0.
                    String newFileName = string.Format(@"CashSeg_SubTotal{0}{1}.{2}", OptType, 0, FileExt);
                    String newFileNamewithFilePath = string.Format("{0}//{1}", bllBase.getDownloadPath(), newFileName);
                    if (OptType == "FileName_New")
                    {
                        // This is the same scheme lookup as in the batched path, but with a fixed
                        // first argument of 19.
                        DataTable oclnt = new BLL.bllCashSegmentCumulative(this.CurrUserObj).getClientList(19, string.Empty, string.Empty, tcFirmFilter);
                        DataColumnCollection columns = dtcashsegment.Columns;
                        if (!columns.Contains("scheme"))
                        {
                            DataColumn column1 = dtcashsegment.Columns.Add("scheme", typeof(string));
                            var iQuery = (from x in dtcashsegment.AsEnumerable()
                                          join y in oclnt.AsEnumerable() on x.Field<string>("clientcode") equals y.Field<string>("clientcode")
                                          select new
                                          {
                                              row = x,
                                              schemename = y != null ? Convert.ToString(y["schemename"]) : null
                                          }).ToList();
                            for (int i1 = 0; i1 < iQuery.Count(); i1++)
                            {
                                iQuery[i1].row.SetField("scheme", iQuery[i1].schemename);
                            }
                        }
                    }
                    // Here the listed OptType values, including Bridge, write plain XML with its
                    // schema rather than the compressed cost-price bytes used in the batched path.
                    if (OptType == "1" || OptType == "Bridge" || OptType == "Excel_New" || OptType == "FileName" || OptType == "FileName_New") dtcashsegment.WriteXml(newFileNamewithFilePath, XmlWriteMode.WriteSchema);
                    else if (OptType == "OptToTxt" || OptType == "OptToTxtPath" || OptType == "OptToTxtSFTP")
                    {
                        if (OptType == "OptToTxtPath" || OptType == "OptToTxtSFTP")
                        {
                            // A FileExt with neither ".txt" nor a backslash is treated as a folder
                            // name under the download path, so "out" gives the download path plus
                            // out\. Otherwise FileExt is the complete target path, and the
                            // CashSeg_SubTotal name built above is not used.
                            if (!FileExt.Contains(".txt") && !FileExt.Contains(@"\"))
                                newFileNamewithFilePath =bllBase.getDownloadPath() + FileExt + @"\";
                            else
                                newFileNamewithFilePath = FileExt;
                        }
                        // Here tcSubstring is the caller's own value and becomes the client filter
                        // passed to getClientList.
                        WriteClientListReport(tcSubstring, tcFirmFilter, dtcashsegment, newFileNamewithFilePath);
                    }
                }
                return dtcashsegment;
            }
            catch (Exception ex)
            {
                throw ex;

            }

            finally
            {
                // Releases whatever DAL cashSegmentDal holds at this point, which may be the one
                // WriteClientListReport created.
                ReleaseDal();
            }

        }
        #endregion

        #region Real Cash Segment Interface
        /// <summary>
        /// Passes the filters, plus scrip, strike price, option type and sort parameters, straight
        /// to getRealCashSegmentCostBasis. There is no batching and no file output, and the table
        /// is returned as the DAL gives it.
        /// </summary>
        public DataTable getRealCashSegmentCostBasisReport(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype,
                 string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
                 int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend,
                 string tcClientfilter, string tcSubstring, string tchavingfilter, string tcFirmFilter,
                 int tnMarkethistory, DateTime tdMarketdate, int EntireClients, string FileExt, string OptType,
                string tcProductfilter, int tnShowPendingTrades,
                 string tcScripfilter, int tnStrikeprice, string tcOptiontype, string tcSortorder, int tnAscdesc)
        {
            try
            {
                cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);
                DataTable dtcashsegment = cashSegmentDal.getRealCashSegmentCostBasis(tnEntireExchange, tcEXchangeCode,
                   tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate,
                   tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                   tcClientfilter, tcSubstring, tchavingfilter, tcFirmFilter, tnMarkethistory,
                   tdMarketdate, tcProductfilter, tcScripfilter, tnShowPendingTrades, tnStrikeprice, tcOptiontype,
                    tcSortorder, tnAscdesc);

                return dtcashsegment;
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                ReleaseDal();
            }
        }
        #endregion

        #region Extra Code
        /// <summary>
        /// Adds a schemename column filled from getClientList(20, ..., tcClientfilter,
        /// tcFirmFilter) and writes the compressed cost-price bytes to the given path. It replaces
        /// cashSegmentDal and releases it in its finally block, so it must run only after the
        /// caller has finished its own query; the caller's later ReleaseDal then acts on this
        /// method's DAL.
        /// </summary>
        private void WriteClientListReport(string tcClientfilter, string tcFirmFilter, DataTable dtcashsegment, string newFileNamewithFilePath)
        {
            try
            {
                cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);
                DataTable oclnt = cashSegmentDal.getClientList(20, string.Empty, tcClientfilter, tcFirmFilter);
                // If schemename already exists, nothing is filled and the table is written as it
                // is.
                if (!dtcashsegment.Columns.Contains("schemename"))
                {
                    DataColumn column1 = dtcashsegment.Columns.Add("schemename", typeof(string));
                    // Grouping by clientcode means each client is looked up in oclnt only once.
                    // The inner loop then scans the whole table again for each client, so the work
                    // grows with clients times rows.
                    foreach (var group in from p in dtcashsegment.AsEnumerable()
                                          group p by p.Field<String>("clientcode") into g
                                          select g)
                    {
                        // A failure for one client is discarded, so the remaining clients still
                        // get their scheme names and the file is still written.
                        try
                        {
                            // Only the first matching client row supplies the scheme, and rows
                            // whose client is missing from oclnt keep a null schemename.
                            DataRow client = (from inr in oclnt.AsEnumerable()
                                              where inr.Field<string>("clientcode") == @group.Key
                                              select inr).FirstOrDefault();
                            if (client != null)
                            {
                                foreach (DataRow row in from outr in dtcashsegment.AsEnumerable()
                                                        where outr.Field<string>("clientcode") == client.Field<string>("clientcode")
                                                        select outr)
                                {
                                    row.SetField("schemename", client.Field<string>("schemename"));
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                File.WriteAllBytes(newFileNamewithFilePath, Compressor.ExeByte(FillCashSegmentCostPrice(dtcashsegment)));
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                ReleaseDal();
            }
        }

        /// <summary>
        /// Writes a subtotal table and a client-wise table into one XML file with its schema.
        /// Adding the tables renames the caller's own table objects to SubTotal and ClientWise, and
        /// DataSet.Tables.Add throws if either table already belongs to another DataSet.
        /// </summary>
        private void WriteTablesToXml(DataTable dtsub, DataTable dtclientwise, string newFileNamewithFilePath)
        {
            DataSet ods = new DataSet();
            ods.Tables.Add(dtsub);
            ods.Tables[0].TableName = "SubTotal";
            ods.Tables.Add(dtclientwise);
            ods.Tables[1].TableName = "ClientWise";
            // Making scrip_cd the primary key of SubTotal requires unique, non-null values;
            // setting the key throws otherwise, and the key is kept in the written schema.
            DataColumn[] keys = new DataColumn[1];
            keys[0] = ods.Tables[0].Columns["scrip_cd"];
            ods.Tables[0].PrimaryKey = keys;
            ods.WriteXml(newFileNamewithFilePath, XmlWriteMode.WriteSchema);
        }
        #endregion

        #region    GetCashSegmentCumulative

        /// <summary>
        /// Returns a bill breakup or the cumulative report straight from the DAL; unlike the
        /// cost-basis report it writes no file.
        /// </summary>
        public DataTable getCashCumulativeReport(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype,
        string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
        int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend,
        string tcMainstring, string tcSubstring, int tnIgnoreexchange, string tchavingfilter,
        string tcTransactiontype, bool tlIgnorebroughtforward, string tcClientfilter, int tnIgnoreExtra,
        int tnMarkethistory, DateTime tdMarketdate, string tcFirmFilter, string tcProductfilter, string tcScripFilter, string OptType,
            int EntireClients, bool IncludeCharges, int tnExcludeOptionsbf, int nAccessFrom = 1)
        {
            string objclientcode = string.Empty;
            string objscripfilter = string.Empty;
            string tlsql = string.Empty;
            DataTable dtcashsegment = new DataTable();
            try
            {
                // EntireClients == 1 clears both the client and scrip filters so the query covers
                // every client and scrip; any other value passes the caller's filters through.
                if (EntireClients == 1)
                {
                    objclientcode = "";
                    objscripfilter = "";
                }
                else
                {
                    objclientcode = tcClientfilter;
                    objscripfilter = tcScripFilter;
                }
                cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);
                // OptToTxt selects getDerBillBreakup, which receives neither OptType nor
                // IncludeCharges; every other OptType goes to getCashSegmentCumulative.
                if (OptType == "OptToTxt")
                {
                    dtcashsegment = cashSegmentDal.getDerBillBreakup(tnEntireExchange,
                        tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, 
                        tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                        tcMainstring, tcSubstring, tnIgnoreexchange, tchavingfilter, tcTransactiontype, tlIgnorebroughtforward,
                        objclientcode, tnIgnoreExtra, tnMarkethistory, tdMarketdate, tcFirmFilter, tcProductfilter, 
                        objscripfilter, tnExcludeOptionsbf);
                }
                else
                {
                    dtcashsegment = cashSegmentDal.getCashSegmentCumulative(tnEntireExchange,
                        tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, 
                        tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                        tcMainstring, tcSubstring, tnIgnoreexchange, tchavingfilter, tcTransactiontype, tlIgnorebroughtforward,
                        objclientcode, tnIgnoreExtra, tnMarkethistory, tdMarketdate, tcFirmFilter, tcProductfilter, 
                        objscripfilter, OptType, IncludeCharges, out tlsql, 1);
                }

                return dtcashsegment;
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                ReleaseDal();
            }
        }
        #endregion
        /// <summary>
        /// Saves the cash-plus transactions as XML in a uniquely named .txt file, returns a zip
        /// built from FillTransactionCashSegment's output, and reports the file path through
        /// tcFullFilePath.
        /// </summary>
        public clsZipFile getCashPlustTransDetails(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnIgnoreexchange, string tchavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, bool tlIgnorebroughtforward, string tcClientfilter, string tcFirmFilter, string tcProductfilter, string tcScripFilter, string OptType,out string tcFullFilePath)
        {
            try
            {

                // A new Guid on every call keeps each call's file name distinct, so concurrent
                // requests do not write to the same file.
                string tcFileName = string.Format(@"CashPlus_trans_{0}", Guid.NewGuid()) + ".txt";
                // The path is set before the query runs, so it is returned even when the table is
                // null and no file exists there.
                tcFullFilePath = bllBase.getDownloadPath() + tcFileName;


                cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);
                DataTable dtcashseg = cashSegmentDal.getCashPlusTransaction(tnEntireExchange, tcEXchangeCode,
                    tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate,
                    tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring,
                    tnIgnoreexchange, tchavingfilter, tcCashTransactiontype, tcFoTransactiontype, tlIgnorebroughtforward,
                    tcClientfilter, tcFirmFilter, tcProductfilter, tcScripFilter, OptType, 1);

                // A null result skips the XML file, but the null table is still passed on to
                // FillTransactionCashSegment.
                if (dtcashseg!=null)
                {
                    dtcashseg.TableName = "Transactions";
                    dtcashseg.WriteXml(tcFullFilePath, XmlWriteMode.WriteSchema);
                }
                return Compressor.Execute(FillTransactionCashSegment(dtcashseg));
                 
            }
            catch (Exception ex)
            { throw ex; }
            finally
            {
                ReleaseDal();
            }
        }
        
        #endregion Methods
        
    }
}
