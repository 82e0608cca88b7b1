/*
 * Turns data-layer tables into model lists and XML copies for the transaction book. Most
 * converters read each DataRow through a parallel but ordered LINQ query, so the resulting list
 * keeps the table's row order. String columns are read with ?. and trimmed, so null stays null,
 * while value-type columns must hold non-null values of exactly the read type. saveSEBIMtfOTP
 * reads a compressed file from the download folder, writes it out as XML and hands it to the data
 * layer. GetDownloadFilePath keeps the file names it is given inside that folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DAL;
using Model;
using System.IO;
using System.Linq;

namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
    {
        /// <summary>
        /// xml_txt_generator process
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="table">data table</param>
        /// <param name="fileName">file name</param>
        /// <param name="columnNames">List of columns </param>
        /// <param name="staticValue">flag</param>
        private void FilterColumnsToXml(string key, DataTable table, string fileName, string[] columnNames, int staticValue)
        {
            List<string> columnList = columnNames.ToList();
            List<string> columnsToRemove = new List<string>();
            string matchedColumn;
            // Only the BREAKUPPOA key filters rows. A staticValue of 0 keeps the rows whose
            // forclosetype is "A"; any other value keeps the "M" rows.
            if (key.Equals("BREAKUPPOA"))
            {
                EnumerableRowCollection<DataRow> filteredRows = null;
                if (staticValue == 0)
                {
                    filteredRows = table.AsEnumerable().Where(l4 => l4.Field<string>("forclosetype") == "A");
                }
                else
                {
                    filteredRows = table.AsEnumerable().Where(l4 => l4.Field<string>("forclosetype") == "M");
                }

                // CopyToDataTable throws on an empty sequence, so when nothing matches the table
                // is cleared instead. The copy is a new table, but Clear empties the caller's own
                // table.
                if (filteredRows != null && filteredRows.Count() > 0)
                {
                    table = filteredRows.CopyToDataTable<DataRow>();
                }
                else
                {
                    table.Clear();
                }
            }

            // A column survives if any requested name contains its name as a case-sensitive
            // substring. For example, with columnNames {"ACCNO_NAME"}, the columns "ACCNO" and
            // "NAME" both stay, while "accno" is removed.
            foreach (DataColumn column in table.Columns)
            {
                string columnName = column.ColumnName;
                matchedColumn = columnList.Where(item => item.Contains(columnName)).FirstOrDefault();

                if (matchedColumn == null || System.Linq.Enumerable.Count(matchedColumn) == 0)
                    columnsToRemove.Add(column.ColumnName);
            }

            // Columns are removed in a second pass because removing from table.Columns while the
            // first loop enumerates it would throw.
            foreach (var columnToRemove in columnsToRemove)
            {
                string removeName = columnToRemove;
                table.Columns.Remove(removeName);
            }

            // The XML holds only the surviving columns and, for BREAKUPPOA, only the filtered
            // rows.
            XmlFileWriter.DataTableToXml(table, fileName, false);
        }

        /// <summary>
        /// Parse Datatable to ModSubCharStatus
        /// </summary>
        private List<ModSubCharStatus> ToSubCharStatusList(DataTable sourceTable)
        {
            List<ModSubCharStatus> statusList = null;
            // Every column is read as Field<string> and then ToString, so a DBNull in any of them
            // throws. Statuscode must parse as an int, and subcharstatus must be exactly one
            // character, or Convert throws.
            statusList = (from DataRow dr in sourceTable.Rows.AsParallel().AsOrdered()
                 let accNo = dr.Field<string>("accnoarr").ToString()
                 let tradeId = dr.Field<string>("tradeid").ToString()
                 let buySell = dr.Field<string>("buysellarr").ToString()
                 let qtyText = dr.Field<string>("qtyarr").ToString()
                 let dpId = dr.Field<string>("dpidarr").ToString()
                 let settNo = dr.Field<string>("settnoarr").ToString()
                 let machineId = dr.Field<string>("machineID").ToString()
                 let statusCode = dr.Field<string>("statuscode").ToString()
                 let buySellText = dr.Field<string>("buysellarr").ToString()
                 let qty = dr.Field<string>("qtyarr")
                 let subCharStatus = dr.Field<string>("subcharstatus").ToString()
                 select new ModSubCharStatus()
                 {
                     // With accnoarr "A1", tradeid "T9", buysellarr "B", qtyarr "10" and dpidarr
                     // "D5", buyorsell1 becomes "A1~T9~B~10~D5~" and buyorsell2 becomes
                     // "A1~T9~B~10~~". Both settlement fields get the same settnoarr.
                     MachineID = machineId,
                     Statuscode = System.Convert.ToInt32(statusCode),
                     SubCharStatus = System.Convert.ToChar(subCharStatus),
                     buyorsell1 = accNo + "~" + tradeId + "~" + buySell + "~" + qty + "~" + dpId + "~",
                     buyorsell2 = accNo + "~" + tradeId + "~" + buySellText + "~" + qty + "~~",
                     settno1 = settNo,
                     settno2 = settNo
                 }).ToList();
            return statusList;
        }

        #region POAAPLEDGER

        private List<MarPOAPLedZoom> ConvertToLedZoomList(DataTable sourceTable)
        {
            // The rename changes the caller's table and happens before the XML copy, so the file
            // shows UNQ. The later "unq" read still finds it, because DataTable column lookup
            // falls back to a case-insensitive match.
            if (sourceTable.Columns.Contains("UNQID"))
                sourceTable.Columns["UNQID"].ColumnName = "UNQ";
            XmlFileWriter.DataTableToXml(sourceTable, bllBase.getFileName(), true);

            DateTime start = DateTime.Now;
            //Parallel.LINQ With Query Syntax.

            List<MarPOAPLedZoom> myCollection = null;
            // Each string goes through ?. before Trim, so a DBNull leaves the property null
            // instead of throwing. The clientid column fills both ClientID and pioneerClientId,
            // and CertNo is always null.
            myCollection = (from DataRow dr in sourceTable.Rows.AsParallel().AsOrdered()
                            select new MarPOAPLedZoom()
                            {
                                DpId = dr.Field<string>("dpid")?.ToString().Trim(),
                                ClientID = dr.Field<string>("clientid")?.ToString().Trim(),
                                ISIN = dr.Field<string>("isin")?.ToString().Trim(),
                                TranDate = dr.Field<string>("trandate")?.ToString().Trim(),
                                TranDesc = dr.Field<string>("trandesc")?.ToString().Trim(),
                                SettlementNo = dr.Field<string>("settno")?.ToString().Trim(),
                                SettlementType = dr.Field<string>("settletype")?.ToString().Trim(),
                                orderNo = dr.Field<string>("orderno")?.ToString().Trim(),
                                orderType = dr.Field<string>("ordertype")?.ToString().Trim(),
                                DrCr = dr.Field<string>("drcr")?.ToString().Trim(),
                                Qty = dr.Field<string>("trdqty")?.ToString().Trim(),
                                Value = dr.Field<string>("value")?.ToString().Trim(),
                                Balance = dr.Field<string>("balance")?.ToString().Trim(),
                                pioneerClientId = dr.Field<string>("clientid")?.ToString().Trim(),
                                CertNo = null,
                                Unq = dr.Field<string>("unq")?.ToString().Trim()
                            }).ToList();

            return myCollection;
        }
        #endregion

        /// <summary>
        /// Parse Data
        /// </summary>
        private List<ModPledgeReplLdgebalanceSC> ToPledgeReplBalanceList(DataTable sourceTable)
        {
            DateTime start = DateTime.Now;
            //Parallel.LINQ With Query Syntax.
            List<ModPledgeReplLdgebalanceSC> myCollection = null;
            // Qty and medger are read with Field<Int64> and Strikeprice with Field<double>. These
            // throw on DBNull and also when the column's stored type differs, such as Int32 for
            // Qty. The string fields are null-tolerant and trimmed.
            myCollection = (from DataRow dr in sourceTable.Rows.AsParallel().AsOrdered()

                            select new ModPledgeReplLdgebalanceSC()
                            {
                                InstallmentAmount = dr.Field<string>("InstallmentAmount")?.ToString().Trim(),
                                InstallmentDate = dr.Field<string>("InstallmentDate")?.ToString().Trim(),
                                AccNo = dr.Field<string>("AccNo")?.ToString().Trim(),
                                ISIN = dr.Field<string>("ISIN")?.ToString().Trim(),
                                tradingDate = dr.Field<string>("tradingDate")?.ToString().Trim(),
                                Qty = dr.Field<Int64>("Qty"),
                                TradeId = dr.Field<string>("TradeId")?.ToString().Trim(),
                                ExpiryDate = dr.Field<string>("ExpiryDate")?.ToString().Trim(),
                                Strikeprice = dr.Field<double>("Strikeprice"),
                                CallPut = dr.Field<string>("CallPut")?.ToString().Trim(),
                                Slone = dr.Field<string>("Slone")?.ToString().Trim(),
                                SellingBroker = dr.Field<string>("SellingBroker")?.ToString().Trim(),
                                DefaultBroker = dr.Field<string>("DefaultBroker")?.ToString().Trim(),
                                Insttype = dr.Field<string>("Insttype")?.ToString().Trim(),
                                Substitution = dr.Field<string>("Substitution")?.ToString().Trim(),
                                Selfpledge = dr.Field<string>("Selfpledge")?.ToString().Trim(),
                                DPDetails = dr.Field<string>("DPDetails")?.ToString().Trim(),
                                SubBucket = dr.Field<string>("SubBucket")?.ToString().Trim(),
                                Adhoc = dr.Field<string>("Adhoc")?.ToString().Trim(),
                                medger = dr.Field<Int64>("medger")
                            }).ToList();

            return myCollection;
        }

        private List<ModPeakMarginSC> ToPeakMarginList(DataTable sourceTable)
        {
            DateTime start = DateTime.Now;
            //Parallel.LINQ With Query Syntax.
            List<ModPeakMarginSC> myCollection = null;
            // All four values are read as non-nullable doubles, so each column must be typed
            // double and hold no null in any row.
            myCollection = (from DataRow dr in sourceTable.Rows.AsParallel().AsOrdered()
                            select new ModPeakMarginSC()
                            {
                                ExchCapApplicable = dr.Field<double>("ExchCapApplicable"),
                                CPCApplicable = dr.Field<double>("CPCApplicable"),
                                LiquidApplicable = dr.Field<double>("LiquidApplicable"),
                                MTMApplicable = dr.Field<double>("MTMApplicable")
                            }).ToList();
            return myCollection;
        }

        /// <summary>
        /// Parallel Parse Data 
        /// </summary>
        private List<getPayoutRequestdata> ToPayoutRequestList(DataTable sourceTable)
        {
            DateTime start = DateTime.Now;
            //Parallel.LINQ With Query Syntax.
            List<getPayoutRequestdata> myCollection = null;
            // Every field is a string read with ?. and Trim, so a DBNull gives null. A row can
            // fail here only if a column is missing or not typed string.
            myCollection = (from DataRow dr in sourceTable.Rows.AsParallel().AsOrdered()
                            select new getPayoutRequestdata()
                            {
                                dpid = dr.Field<string>("dpid")?.ToString().Trim(),
                                clientid = dr.Field<string>("clientid")?.ToString().Trim(),
                                accountno = dr.Field<string>("accountno")?.ToString().Trim(),
                                branchcode = dr.Field<string>("branchcode")?.ToString().Trim(),
                                entdt = dr.Field<string>("entdt")?.ToString().Trim(),
                                convisin = dr.Field<string>("convisin")?.ToString().Trim(),
                                drcr = dr.Field<string>("drcr")?.ToString().Trim(),
                                accountType = dr.Field<string>("accountType")?.ToString().Trim()
                            }).ToList();

            return myCollection;
        }


        /// <summary>
        /// Parse Datatable to getSebiMTFOtp 
        /// </summary>
        private List<getSebiMTFOtp> ToSebiMtfOtpList(DataTable sourceTable)
        {
            DateTime start = DateTime.Now;
            //Parallel.LINQ With Query Syntax.
            List<getSebiMTFOtp> myCollection = null;
            // OtpNumber must be a decimal column, and qty, quantity and duration must be Int64
            // columns with no nulls. The remaining fields are trimmed strings that stay null on
            // DBNull.
            myCollection = (from DataRow dr in sourceTable.Rows.AsParallel().AsOrdered()
                            select new getSebiMTFOtp()
                            {
                                OtpNumber = dr.Field<decimal>("OtpNumber"),
                                UserID = dr.Field<string>("UserID")?.ToString().Trim(),
                                UserName = dr.Field<string>("UserName")?.ToString().Trim(),
                                mailid = dr.Field<string>("mailid")?.ToString().Trim(),
                                mobileno = dr.Field<string>("mobileno")?.ToString().Trim(),
                                SessionID = dr.Field<string>("SessionID")?.ToString().Trim(),
                                horizontaltype = dr.Field<string>("horizontaltype")?.ToString().Trim(),
                                itemvalue1 = dr.Field<string>("itemvalue1")?.ToString().Trim(),
                                itemvalue2 = dr.Field<string>("itemvalue2")?.ToString().Trim(),
                                itemvalue3 = dr.Field<string>("itemvalue3")?.ToString().Trim(),
                                itemvalue4 = dr.Field<string>("itemvalue4")?.ToString().Trim(),
                                itemvalue5 = dr.Field<string>("itemvalue5")?.ToString().Trim(),
                                compsrno = dr.Field<string>("compsrno")?.ToString().Trim(),
                                locsrno = dr.Field<string>("locsrno")?.ToString().Trim(),
                                consentsrno = dr.Field<string>("consentsrno")?.ToString().Trim(),
                                ldgid = dr.Field<string>("ldgid")?.ToString().Trim(),
                                buyorsell = dr.Field<string>("buyorsell")?.ToString().Trim(),
                                trxid = dr.Field<string>("trxid")?.ToString().Trim(),
                                isin = dr.Field<string>("isin")?.ToString().Trim(),
                                orderid = dr.Field<string>("orderid")?.ToString().Trim(),
                                accno = dr.Field<string>("accno")?.ToString().Trim(),
                                tradercode = dr.Field<string>("tradercode")?.ToString().Trim(),
                                qty = dr.Field<Int64>("qty"),
                                quantity = dr.Field<Int64>("quantity"),
                                depository = dr.Field<string>("depository")?.ToString().Trim(),
                                dpid = dr.Field<string>("dpid")?.ToString().Trim(),
                                RMSID = dr.Field<string>("RMSID")?.ToString().Trim(),
                                duration = dr.Field<Int64>("duration"),
                                machineid = dr.Field<string>("machineid")?.ToString().Trim()

                            }).ToList();

            return myCollection;
        }

        public string saveSEBIMtfOTP(string cTradexmlfile, string tcMachineIP, string tcDoneAt, ModPledOTSave _param)
        {
            // The path is resolved first, so a name that resolves outside the download folder
            // throws before any file is read.
            string downloadFilePath = GetDownloadFilePath(cTradexmlfile);
            Byte[] compBytes = Compressor.ConvertFileToByteArr(downloadFilePath);
            Byte[] getDecompBytes = Compressor.getUncompressByteArray(compBytes, "");
            // If the decompressed bytes do not deserialize to a List<getSebiMTFOtp>, the as cast
            // gives null, and that null is what ListToXml receives.
            List<getSebiMTFOtp> getSebiMTFOtpobj = Serialization.Server.Deserialize(getDecompBytes) as List<getSebiMTFOtp>;

            //Serialize Save SebiMTFOtp
            XmlFileWriter.ListToXml(getSebiMTFOtpobj, cTradexmlfile);

            // The data layer receives the resolved path with ".xml" appended, whereas ListToXml
            // above was given the bare file name.
            var results = new DAL.dalTransactionBook(CurrUserObj).saveSEBIMtfOTP(downloadFilePath + ".xml", tcMachineIP, tcDoneAt, _param);

            // A reply starting with "@@@" is turned into "S100"; any other reply is returned
            // unchanged.
            return (results.Substring(0, 3) == "@@@") ? "S100" : results;
        }

        private static string GetDownloadFilePath(string fileName)
        {
            string basePath = bllBase.getDownloadPath("", false);
            // An empty base path stands for the current directory, so baseFull then becomes that
            // directory with a trailing separator.
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." + Path.DirectorySeparatorChar : basePath);
            string filePath = basePath + fileName;
            string fullPath = Path.GetFullPath(filePath);
            // With basePath "C:\dl\" and fileName "a.xml", fullPath "C:\dl\a.xml" is longer than
            // "C:\dl\" and starts with it, so it passes. A name of "..\a.xml" resolves to
            // "C:\a.xml" and throws, as does any name that resolves to the folder itself. The
            // prefix test ignores case.
            if (string.IsNullOrEmpty(fileName) || fullPath.Length <= baseFull.Length || !fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", nameof(fileName));
            // Returns the joined text, not the normalised fullPath.
            return filePath;
        }

        /// <summary>
        /// Write Log Message
        /// </summary>
        /// <param name="message">message</param>
        private void AppendToLogFile(string message)
        {
            string LogPath = "LogBenpos.txt";

            // Uses the same download folder as GetDownloadFilePath, joined to the fixed log name.
            string PathLg = bllBase.getDownloadPath("", false) + LogPath.ToString().Trim();

            // Opening in append mode creates the file if it is absent. Each call writes one line
            // and closes the file through using.
            using (StreamWriter w = new StreamWriter(PathLg, true))
            {
                w.WriteLine(message);
            }
        }

        public List<getpledgepickupvalue> Fillpledgepickupvalue(DataTable vDataTable)
        {
            // Each of the four values comes from BLLConverter.GetDouble by column name. The query
            // is ordered, so list order matches row order.
            return (from DataRow dr in vDataTable.Rows.AsParallel().AsOrdered()
                    select new getpledgepickupvalue
                    {
                        markval = BLLConverter.GetDouble(dr, "markval"),
                        hcpick = BLLConverter.GetDouble(dr, "hcpick"),
                        adddet = BLLConverter.GetDouble(dr, "adddet"),
                        tots = BLLConverter.GetDouble(dr, "tots")
                    }).ToList();
        }
    }
}
