/*
 * Supports a day-by-day export of cash-equivalent balances. A CashEquivalentRequest carries the
 * owning book, a base date, the filter values and the two result tables, and ExportScope pairs it
 * with a period count. BalanceExportJob's ComputeBalance and ComputeSummary each take a day offset
 * as their object state and fill that offset's slot in shared lists through the owner's DAL. Its
 * WriteXmlFiles writes four tables to XML under one file key. BalanceRowMapper turns one result
 * row into a CashEquivalentBalance, and BrokerageRowBinder holds a result table with book type,
 * record count and exchange code.
 */
using System;
using System.Data;
using System.ComponentModel;
using DAL;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Linq;
using Model;
using Reports;
namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
    {
        /// <summary>
        /// Bundles every argument of the per-day balance and summary queries; the filter fields go
        /// to the DAL calls in a fixed order, and BaseDate is day zero of the range.
        /// </summary>
        private sealed class CashEquivalentRequest
        {
            public DateTime BaseDate;
            public bllTransactionBook Owner;
            public int FilterCodeOne;
            public int FilterCodeTwo;
            public int FilterCodeThree;
            public string FilterText;
            /// <summary>
            /// ExportMode is passed to both queries and also gates the summary query, which
            /// ComputeSummary runs only when this is 1.
            /// </summary>
            public int ExportMode;
            public int FilterCodeFour;
            public int FilterCodeFive;
            public int FilterCodeSix;
            public string FilterName;
            public int FilterCodeSeven;
            public int FilterCodeEight;
            public int FilterCodeNine;
            public int FilterCodeTen;
            /// <summary>
            /// BalanceTable and BalanceSummaryTable are the first two tables WriteXmlFiles writes,
            /// so they must be assigned before it runs.
            /// </summary>
            public DataTable BalanceTable;
            public DataTable BalanceSummaryTable;
        }

        private sealed class ExportScope
        {
            /// <summary>
            /// PeriodCount is passed to both DAL queries in the slot after FilterCodeFour, where no
            /// request field is used.
            /// </summary>
            public int PeriodCount;
            public CashEquivalentRequest Export;
        }

        private sealed class BalanceExportJob
        {
            /// <summary>
            /// Dates, BalanceSets and SummarySets are written by index, not appended, so each must
            /// already hold at least k+1 elements before a compute method runs with k; otherwise
            /// the assignment throws ArgumentOutOfRangeException, which the catch logs.
            /// </summary>
            public List<DateTime> Dates;
            public List<DataSet> BalanceSets;
            public List<DataSet> SummarySets;
            public string FileKey;
            public DataTable DetailTable;
            public DataTable ClientTable;
            public ExportScope Context;
            /// <summary>
            /// BalanceCallback and SummaryCallback have the same Action&lt;object&gt; shape as
            /// ComputeBalance and ComputeSummary.
            /// </summary>
            public Action<object> BalanceCallback;
            public Action<object> SummaryCallback;

            internal void ComputeBalance(object state)
            {
                // state must be a boxed int; any other value throws InvalidCastException here,
                // outside the try, so that failure is not logged by this method.
                int k = (int)state;
                try
                {
                    CashEquivalentRequest req = Context.Export;
                    // Example: k = 3 gives the base date plus three days, and that one day is used
                    // as both the from and the to date of the query below, so each call covers a
                    // single day.
                    Dates[k] = req.BaseDate.AddDays(k);
                    // A new DAL object is built from the owner's current user and stored in the
                    // owner's shared field for each day, and the query is then made through that
                    // field.
                    req.Owner.transactionBookDal = new DAL.dalTransactionBook(req.Owner.CurrUserObj);
                    BalanceSets[k] = req.Owner.transactionBookDal.getCashEquivalentBalance(Dates[k], Dates[k], req.FilterCodeOne, req.FilterCodeTwo, req.FilterCodeThree, req.FilterText, req.ExportMode, req.FilterCodeFour, Context.PeriodCount, req.FilterCodeFive, req.FilterCodeSix, req.FilterName, req.FilterCodeSeven, req.FilterCodeEight, req.FilterCodeNine, req.FilterCodeTen);
                }
                catch (Exception ex)
                {
                    // A failure for one day does not stop the others: the error goes to the log
                    // and to a text file under the download path named with the day index, holding
                    // the index and message, while the day's BalanceSets slot keeps its earlier
                    // value.
                    bllBase.WriteLog("saveHistoryCashEquivalent", "Thread Error: " + ex.Message + "\n" + ex.StackTrace, "", true, true);
                    File.WriteAllText(string.Format("{0}/{1}_File_Error.txt", bllBase.getDownloadPath("", false), k, bllBase.getFileName()), string.Format("{0}\n{1}", k, ex.Message));
                }
            }

            internal void ComputeSummary(object state)
            {
                int k = (int)state;
                try
                {
                    CashEquivalentRequest req = Context.Export;
                    Dates[k] = req.BaseDate.AddDays(k);
                    // In any other mode Dates[k] is still set but the SummarySets slot is left as
                    // it was.
                    if (req.ExportMode == 1)
                    {
                        req.Owner.transactionBookDal = new DAL.dalTransactionBook(req.Owner.CurrUserObj);
                        SummarySets[k] = req.Owner.transactionBookDal.getCashequivalentSummary(Dates[k], Dates[k], req.FilterCodeOne, req.FilterCodeTwo, req.FilterCodeThree, req.FilterText, req.ExportMode, req.FilterCodeFour, Context.PeriodCount, req.FilterCodeFive, req.FilterCodeSix, req.FilterName, req.FilterCodeSeven, req.FilterCodeEight, req.FilterCodeNine, req.FilterCodeTen);
                    }
                }
                catch (Exception ex)
                {
                    bllBase.WriteLog("saveHistoryCashEquivalent", "Thread Error: " + ex.Message + "\n" + ex.StackTrace, "", true, true);
                    File.WriteAllText(string.Format("{0}/{1}_File_Error.txt", bllBase.getDownloadPath("", false), k, bllBase.getFileName()), string.Format("{0}\n{1}", k, ex.Message));
                }
            }

            /// <summary>
            /// Has the BackgroundWorker DoWork signature; sender and e are not read. The balance
            /// table is written under the bare FileKey and the summary, detail and client tables
            /// under FileKey with different prefixes taken from StringTable, all with the same
            /// flag.
            /// </summary>
            internal void WriteXmlFiles(object sender, DoWorkEventArgs e)
            {
                XmlFileWriter.DataTableToXml(Context.Export.BalanceTable, FileKey, true);
                XmlFileWriter.DataTableToXml(Context.Export.BalanceSummaryTable, StringTable.Get(505870) + FileKey, true);
                XmlFileWriter.DataTableToXml(DetailTable, StringTable.Get(372739) + FileKey, true);
                XmlFileWriter.DataTableToXml(ClientTable, StringTable.Get(265425) + FileKey, true);
            }
        }

        private sealed class BalanceRowMapper
        {
            /// <summary>
            /// ExchangeCode and TransDate are copied into every mapped object, and Table is used
            /// only to check which columns exist.
            /// </summary>
            public string ExchangeCode;
            public DataTable Table;
            public DateTime TransDate;

            internal CashEquivalentBalance MapBalance(DataRow dr)
            {
                // CommExch comes from the mapper's ExchangeCode, not from the row.
                CashEquivalentBalance p = new CashEquivalentBalance() { CommExch = ExchangeCode };
                p.Status = BLLConverter.GetString(dr, "Status");
                p.CPANGIR = BLLConverter.GetString(dr, "CPANGIR");
                p.CTERMCODE = BLLConverter.GetString(dr, "CTERMCODE");
                p.OOWNCODE = BLLConverter.GetString(dr, "OOWNCODE");
                p.CCLIENTNAME = BLLConverter.GetString(dr, "CCLIENTNAME");
                p.CEXCHCODE = BLLConverter.GetString(dr, "CEXCHCODE");
                // For this and the next four fields, when Table lacks the named column the value
                // is read from a column whose name StringTable supplies; Table should be the table
                // dr belongs to, or the check does not reflect dr's columns.
                p.BRCODE = Table.Columns.Contains("BRCODE") ? BLLConverter.GetString(dr, "BRCODE") : BLLConverter.GetString(dr, StringTable.Get(198031));
                p.FAMILY = Table.Columns.Contains("FAMILY") ? BLLConverter.GetString(dr, "FAMILY") : BLLConverter.GetString(dr, StringTable.Get(203447));
                p.SUBFAMILY = Table.Columns.Contains("SUBFAMILY") ? BLLConverter.GetString(dr, "SUBFAMILY") : BLLConverter.GetString(dr, StringTable.Get(1071636));
                p.SUBCODE = Table.Columns.Contains("SUBCODE") ? BLLConverter.GetString(dr, "SUBCODE") : BLLConverter.GetString(dr, StringTable.Get(996285));
                p.DEALERCODE = Table.Columns.Contains("DEALERCODE") ? BLLConverter.GetString(dr, "DEALERCODE") : BLLConverter.GetString(dr, StringTable.Get(1071655));
                p.CINTRODUCERCODE = BLLConverter.GetString(dr, "CINTRODUCERCODE");
                p.CTEAMLEADER = BLLConverter.GetString(dr, "CTEAMLEADER");
                p.CRELATIONSHIPCODE = BLLConverter.GetString(dr, "CRELATIONSHIPCODE");
                p.CCLIENTPAN = BLLConverter.GetString(dr, "CCLIENTPAN");
                p.CMTFFG = BLLConverter.GetString(dr, "CMTFFG");
                p.CBANKACCOUNTNUMBER = BLLConverter.GetString(dr, "CBANKACCOUNTNUMBER");
                p.NMTFCASHCOLL = BLLConverter.GetDouble(dr, "NMTFCASHCOLL");
                p.NBALANCE = BLLConverter.GetDouble(dr, "NBALANCE");
                p.NFDBALANCE = BLLConverter.GetDouble(dr, "NFDBALANCE");
                p.NEPIBALANCE = BLLConverter.GetDouble(dr, "NEPIBALANCE");
                p.CPRODTYPE = BLLConverter.GetString(dr, "CPRODTYPE");
                p.NFINALBALANCE = BLLConverter.GetDouble(dr, "NFINALBALANCE");
                p.NLEDBALANCE = BLLConverter.GetDouble(dr, "NLEDBALANCE");
                p.NCLEARBALANCE = BLLConverter.GetDouble(dr, "NCLEARBALANCE");
                p.NGILT = BLLConverter.GetDouble(dr, "NGILT");
                p.NFDR = BLLConverter.GetDouble(dr, "NFDR");
                p.NBANKG = BLLConverter.GetDouble(dr, "NBANKG");
                p.NGSEC = BLLConverter.GetDouble(dr, "NGSEC");
                p.DLASTSETTLEDT = BLLConverter.GetString(dr, "DLASTSETTLEDT");
                // DTRANSDATE is the mapper's TransDate with the time part dropped, so every row
                // mapped by one mapper gets the same value, while DTRANSACTIONDT below is read
                // from the row itself.
                p.DTRANSDATE = TransDate.Date;
                p.DTRANSACTIONDT = BLLConverter.GetDateTime(dr, "DTRANSACTIONDT");
                p.CESINFOTYPE = BLLConverter.GetString(dr, "CESINFOTYPE");
                p.NCREDITORS = BLLConverter.GetDouble(dr, "NCREDITORS");
                p.CUCCCATEGORY = BLLConverter.GetString(dr, "CUCCCATEGORY");
                p.NPEAKCLEARCREDIT = BLLConverter.GetDouble(dr, "NPEAKCLEARCREDIT");
                p.NMCXLEDBALANCE = BLLConverter.GetDouble(dr, "NMCXLEDBALANCE");
                p.NNCDXLEDBALANCE = BLLConverter.GetDouble(dr, "NNCDXLEDBALANCE");
                p.NICXLEDBALANCE = BLLConverter.GetDouble(dr, "NICXLEDBALANCE");
                p.NEPIAMOUNT = BLLConverter.GetDouble(dr, "NEPIAMOUNT");
                p.NPOOLAMOUNT = BLLConverter.GetDouble(dr, "NPOOLAMOUNT");
                p.NUNCLEARCHQ = BLLConverter.GetDouble(dr, "NUNCLEARCHQ");
                p.NCOMMVALUE = BLLConverter.GetDouble(dr, "NCOMMVALUE");
                p.CESINFO = BLLConverter.GetString(dr, "CESINFO");
                p.NESVALUE = BLLConverter.GetDouble(dr, "NESVALUE");
                p.NEXCHCMDEPOSIT = BLLConverter.GetDouble(dr, "NEXCHCMDEPOSIT");
                p.NEXCHTMDEPOSIT = BLLConverter.GetDouble(dr, "NEXCHTMDEPOSIT");
                p.NEXCHCMSTOCKVALE = BLLConverter.GetDouble(dr, "NEXCHCMSTOCKVALE");
                p.NEXCHTMSTOCKVALE = BLLConverter.GetDouble(dr, "NEXCHTMSTOCKVALE");
                p.NEXCHCOVERBGAMT = BLLConverter.GetDouble(dr, "NEXCHCOVERBGAMT");
                // NEXCHCMUNUSED is filled from its own NEXCHCMUNUSED column.
                p.NEXCHCMUNUSED = BLLConverter.GetDouble(dr, "NEXCHCMUNUSED");
                p.NEXCHTMUNUSED = BLLConverter.GetDouble(dr, "NEXCHTMUNUSED");
                p.NCLIENTMARGINUSED = BLLConverter.GetDouble(dr, "NCLIENTMARGINUSED");
                p.NCLIENTMARGIN = BLLConverter.GetDouble(dr, "NCLIENTMARGIN");
                p.NCASHMARGINUSED = BLLConverter.GetDouble(dr, "NCASHMARGINUSED");
                p.NMTMVALUE = BLLConverter.GetDouble(dr, "NMTMVALUE");
                p.NFOCLIENTMARGINUSED = BLLConverter.GetDouble(dr, "NFOCLIENTMARGINUSED");
                return p;
            }
        }

        private sealed partial class BrokerageRowBinder
        {
            /// <summary>
            /// Holds the target table together with the book type, record count and exchange code
            /// as plain public fields, with no checks or defaults set here.
            /// </summary>
            public DataTable ResultTable;
            public string BookType;
            public int RecordCount;
            public string ExchCode;
        }
    }
}
