/*
 * Cuts large report inputs into smaller pieces that can be processed or written separately.
 * List-based splitters take one representative row per trading or client code, partition them with
 * SplitContainer and map each partition back to an INDEX span. DataTable splitters add a 1-based
 * auto-increment row id to a detail table, walk an ordered sequence of client codes in fixed-size
 * windows, find the first and last detail row id for each window's boundary clients and copy that
 * id range. Some results are written to disk, as serialized bytes or as XML through XmlFileWriter,
 * and only the file names are returned; others come back in memory. The code-matching splits
 * assume that the rows of one code sit together and in the same order as the codes they are
 * matched against.
 */
using Reports;
using Model;
using Model.MainReport;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Serialization;

namespace BLL.Report.Helper
{
    /// <summary>
    /// Declares no fields; each method works on its arguments plus the static helpers bllBase,
    /// XmlFileWriter and Server.
    /// </summary>
    public class ReportHelper : BllDisposable
    {
        public ReportHelper()
        {
        }
        /// <summary>
        /// Splits contract rows into files by trading code. SplitContainer partitions the
        /// representatives (the first row of each code by INDEX). Each partition is widened back to
        /// the INDEX span from its first code's first row to its last code's last row. Every row in
        /// that span is serialized with Server.Serialize into its own file, and the written paths
        /// are returned. An empty list yields no partitions and an empty result.
        /// </summary>
        public List<string> Logic(List<CpmmonContractEntity> MainHoldingList, string ReportType = "")
        {
            Dictionary<int, int> dic = new Dictionary<int, int>();
            Dictionary<int, string> dic_string = new Dictionary<int, string>();
            // OrderBy before GroupBy matters: GroupBy keeps keys in order of first appearance, so
            // representatives come out in INDEX order and First() is each code's lowest-INDEX row.
            // Example: INDEX 1 A, 2 A, 3 B gives representatives A(1), B(3).
            var results = MainHoldingList.OrderBy(x => x.INDEX).GroupBy(x => x.TradingCode).Select(c => c.First()).ToList();
            object[] objCont = null;
            // The partition count depends on the number of distinct codes and on ReportType; see
            // SplitContainer.
            objCont = this.SplitContainer(results.Count, results, ReportType);


            // One pass per partition turns its first and last representative codes into an INDEX
            // span.
            for (int i = 0; i < Enumerable.Count(objCont); i++)
            {
                List<CpmmonContractEntity> ij = Enumerable.ElementAt(objCont, i) as List<CpmmonContractEntity>;
                string lcTradingCodeStart = Enumerable.ElementAt(Enumerable.ElementAt(objCont, i) as List<CpmmonContractEntity>, 0).TradingCode;
                string lcTradingCodeEnd = Enumerable.ElementAt(ij, Enumerable.Count(ij) - 1).TradingCode;
                // First and Last follow MainHoldingList's own order, not INDEX order, so these are
                // the code's lowest and highest INDEX only when the caller passes rows already
                // ordered by INDEX. Both would throw on a missing code, but the codes come from
                // this same list.
                int StartIndex = Enumerable.First(Enumerable.Select(Enumerable.Where(MainHoldingList, x => x.TradingCode == lcTradingCodeStart), x => x.INDEX));
                int EndIndex = Enumerable.Last(Enumerable.Select(Enumerable.Where(MainHoldingList, x => x.TradingCode == lcTradingCodeEnd), x => x.INDEX));
                bllBase.WriteLog(900016.getTranslation(), lcTradingCodeStart + 12217.getTranslation() + lcTradingCodeEnd + 900037.getTranslation() + StartIndex.ToString() + 12217.getTranslation() + EndIndex.ToString(), 14588.getTranslation(), true, true);
                // Keyed by StartIndex; Dictionary.Add throws ArgumentException if two partitions
                // produce the same start value.
                dic.Add(StartIndex, EndIndex);
            }

            List<string> lcFilesNames = new List<string>();
            foreach (var ds in dic)
            {
                // The inclusive INDEX filter takes every row in the span whatever its code, so the
                // rows of one code must occupy a contiguous INDEX block for each row to be written
                // exactly once. Example: span 10..25 takes every row with INDEX 10 to 25.
                List<CpmmonContractEntity> results_1 = MainHoldingList.Where(x => x.INDEX >= ds.Key && x.INDEX <= ds.Value).ToList();
                // The path is a translated format filled with the download folder and a name from
                // bllBase.getFileName(), fetched anew for each slice; separate files depend on
                // getFileName returning different names.
                string Filename = string.Format(366324.getTranslation(), bllBase.getDownloadPath("", false), bllBase.getFileName());
                // File.WriteAllBytes creates the file or overwrites an existing one with the
                // serialized slice.
                File.WriteAllBytes(Filename, Server.Serialize(results_1));
                lcFilesNames.Add(Filename);
            }


            return lcFilesNames;
        }
        /// <summary>
        /// Performs the same split as Logic, without the per-partition log entry, and replaces two
        /// substrings of the download path before the file name is built.
        /// </summary>
        public List<string> Logic22(List<CpmmonContractEntity> MainHoldingList, string ReportType = "")
        {
            Dictionary<int, int> dic = new Dictionary<int, int>();
            Dictionary<int, string> dic_string = new Dictionary<int, string>();
            var results = MainHoldingList.OrderBy(x => x.INDEX).GroupBy(x => x.TradingCode).Select(c => c.First()).ToList();
            object[] objCont = null;
            objCont = this.SplitContainer(results.Count, results, ReportType);


            for (int i = 0; i < Enumerable.Count(objCont); i++)
            {
                List<CpmmonContractEntity> ij = Enumerable.ElementAt(objCont, i) as List<CpmmonContractEntity>;
                string lcTradingCodeStart = Enumerable.ElementAt(Enumerable.ElementAt(objCont, i) as List<CpmmonContractEntity>, 0).TradingCode;
                string lcTradingCodeEnd = Enumerable.ElementAt(ij, Enumerable.Count(ij) - 1).TradingCode;
                int StartIndex = Enumerable.First(Enumerable.Select(Enumerable.Where(MainHoldingList, x => x.TradingCode == lcTradingCodeStart), x => x.INDEX));
                int EndIndex = Enumerable.Last(Enumerable.Select(Enumerable.Where(MainHoldingList, x => x.TradingCode == lcTradingCodeEnd), x => x.INDEX));
                dic.Add(StartIndex, EndIndex);
            }

            List<string> lcFilesNames = new List<string>();
            foreach (var ds in dic)
            {
                List<CpmmonContractEntity> results_1 = MainHoldingList.Where(x => x.INDEX >= ds.Key && x.INDEX <= ds.Value).ToList();
                string Filename = string.Format(366324.getTranslation(), bllBase.getDownloadPath("", false).Replace(267536.getTranslation(), 267523.getTranslation()).Replace(482291.getTranslation(), 267523.getTranslation()), bllBase.getFileName());
                File.WriteAllBytes(Filename, Server.Serialize(results_1));
                lcFilesNames.Add(Filename);
            }


            return lcFilesNames;
        }
        /// <summary>
        /// Splits stock register rows by client code into in-memory lists instead of files. The
        /// representative, span and inclusive INDEX filter steps match Logic, using Clientocode as
        /// the key.
        /// </summary>
        public List<List<modStockReg>> LogicmodStockReg(List<modStockReg> MainHoldingList, string ReportType = "")
        {
            Dictionary<int, int> dic = new Dictionary<int, int>();
            Dictionary<int, string> dic_string = new Dictionary<int, string>();
            var results = MainHoldingList.OrderBy(x => x.INDEX).GroupBy(x => x.Clientocode).Select(c => c.First()).ToList();
            // The partition count is capped at six and never exceeds the number of distinct
            // clients, which keeps counter / partitions at least 1 in SplitContainer. Example: 4
            // clients give 4 lists of one client each. 20 clients give a size of 20 / 6 = 3 and
            // groups 0..6, so seven lists, the last holding two clients. With no rows the count is
            // 0, but GroupBy never evaluates its key on an empty sequence, so no division happens
            // and the result is empty.
            int numnberPartitions = 6;
            if (results.Count > 6)
                numnberPartitions = 6;
            else
                numnberPartitions = results.Count;

            object[] objCont = null;

            objCont = this.SplitContainer(results.Count, results, ReportType, numnberPartitions);


            for (int i = 0; i < Enumerable.Count(objCont); i++)
            {
                List<modStockReg> ij = Enumerable.ElementAt(objCont, i) as List<modStockReg>;
                string lcTradingCodeStart = Enumerable.ElementAt(Enumerable.ElementAt(objCont, i) as List<modStockReg>, 0).Clientocode;
                string lcTradingCodeEnd = Enumerable.ElementAt(ij, Enumerable.Count(ij) - 1).Clientocode;
                // As in Logic, First and Last run in list order and cannot miss, because the codes
                // come from this list.
                int StartIndex = Enumerable.First(Enumerable.Select(Enumerable.Where(MainHoldingList, x => x.Clientocode == lcTradingCodeStart), x => x.INDEX));
                int EndIndex = Enumerable.Last(Enumerable.Select(Enumerable.Where(MainHoldingList, x => x.Clientocode == lcTradingCodeEnd), x => x.INDEX));

                dic.Add(StartIndex, EndIndex);
            }

            List<List<modStockReg>> lcFilesNamesList = new List<List<modStockReg>>();
            foreach (var ds in dic)
            {
                // Each list holds every row whose INDEX falls in the inclusive span, whatever its
                // client code.
                List<modStockReg> results_1 = MainHoldingList.Where(x => x.INDEX >= ds.Key && x.INDEX <= ds.Value).ToList();
                lcFilesNamesList.Add(results_1);
            }

           return lcFilesNamesList;
        }
        /// <summary>
        /// Chooses a partition count and cuts results into consecutive groups of counter / count
        /// items. An explicit _numnberPartitions takes precedence. Otherwise a ReportType equal to
        /// one translated value uses a finer table of up to 16 parts, and any other type gets 1 to
        /// 5 parts, more than 1 only above 6000 items. counter is expected to equal results.Count.
        /// </summary>
        private object[] SplitContainer<T>(int counter, List<T> results, string ReportType, int? _numnberPartitions = default(int?))
        {

            int numnberPartitions = 0;
            // A non-null explicit count is used as given. It must lie between 1 and counter;
            // otherwise counter / numnberPartitions becomes zero and the key division throws
            // DivideByZeroException on the first element.
            if (_numnberPartitions != default(int?)) numnberPartitions = _numnberPartitions ?? default(int);
            else if (ReportType == 208117.getTranslation())
            {

                // The thresholds are checked from the top, so the first matching bound wins.
                // Example: 50000 items stop at the > 40000 branch and get 7 partitions. Exactly
                // 100001 items get 9, because only counts above 100001 get 16.
                if (counter > 100001) numnberPartitions = 16;
                else if (counter > 100000) numnberPartitions = 9;
                else if (counter > 80000) numnberPartitions = 9;
                else if (counter > 60000) numnberPartitions = 8;
                else if (counter > 40000) numnberPartitions = 7;
                else if (counter > 20000) numnberPartitions = 6;
                else if (counter > 12000) numnberPartitions = 5;
                else if (counter > 9000) numnberPartitions = 5;
                else if (counter > 6000) numnberPartitions = 5;
                else if (counter > 3000) numnberPartitions = 4;
                else if (counter > 1000) numnberPartitions = 3;
                else if (counter > 500) numnberPartitions = 2;
                else numnberPartitions = 1;

            }
            else if (counter > 3000)
            {

                // Only counts above 3000 reach this branch. 3001 to 6000 items still get a single
                // partition, 6001 to 9000 get 3, 9001 to 12000 get 4, and anything larger gets 5.
                if (counter > 15000) numnberPartitions = 5;
                else if (counter > 12000) numnberPartitions = 5;
                else if (counter > 9000) numnberPartitions = 4;
                else if (counter > 6000) numnberPartitions = 3;
                else numnberPartitions = 1;

            }
            else numnberPartitions = 1;

            // The group key is position / (counter / count) with integer division, so a remainder
            // becomes one extra, shorter group. Example: 7000 items and 3 partitions give a size
            // of 2333, groups 0..2 of 2333 items each and a group 3 holding only position 6999.
            // Each group is a List<T> stored in the object array, and callers cast it back.
            return results.Select((x, index) => new
            {
                Row = x,
                i = index
            }).GroupBy(g => g.i / (counter / numnberPartitions))
                   .Select(g => g.Select(x => x.Row).ToList()).ToArray();
        }
        /// <summary>
        /// Copies _dt into a new table whose first column is a 1-based auto-increment integer, so
        /// each row's id equals its position plus one (first row 1, second 2). SplitDataTable
        /// relies on this: row id k sits at position k - 1. The source table is not modified.
        /// </summary>
        private DataTable AddingColumnNameToDataTable(DataTable _dt)
        {

            DataTable table = new DataTable(_dt.TableName);

            DataColumn RWID = new DataColumn(496175.getTranslation());
            RWID.AutoIncrement = true;
            RWID.AutoIncrementSeed = 1;
            RWID.AutoIncrementStep = 1;
            RWID.DataType = typeof(int);
            table.Columns.Add(RWID);

            // BeginLoadData suspends notifications, index upkeep and constraint checks during
            // Load. Load appends the source columns after the id column and generates one id per
            // loaded row.
            table.BeginLoadData();
            DataTableReader dr1 = new DataTableReader(_dt);
            table.Load(dr1);
            table.EndLoadData();

            return table;

        }
        /// <summary>
        /// Splits a ledger DataTable into windows of chunksize clients. The table is sorted on a
        /// translated client column, the client list by ClientCode, and row ids are added;
        /// SplitDataTable then writes one XML file per window and returns the file names.
        /// </summary>
        public List<string> LogicSplitDT(int chunksize, DataTable MainHoldingList, List<ClientLedgerLetter> _Client, string FileNameSurfix)
        {
            int counter = 0;
            // DefaultView.Sort followed by ToTable yields a sorted copy. This sort and the
            // ClientCode ordering below must give the same client sequence, because each window is
            // mapped to one contiguous row id range.
            MainHoldingList.DefaultView.Sort = 31232.getTranslation();
            MainHoldingList = MainHoldingList.DefaultView.ToTable();

            _Client = _Client.OrderBy(x => x.ClientCode).ToList();
            // Row ids are added after sorting so that they follow the sorted order.
            var table = this.AddingColumnNameToDataTable(MainHoldingList);
            return this.SplitDataTable(chunksize, table, _Client, 31232.getTranslation(), 496168.getTranslation(), FileNameSurfix);

        }
        /// <summary>
        /// Works like LogicSplitDT but passes a different table label, which only changes log
        /// entries and output file names.
        /// </summary>
        public List<string> LogicSplitFinSeg(int chunksize, DataTable MainHoldingList, List<ClientLedgerLetter> _Client, string FileNameSurfix)
        {
            int counter = 0;
            MainHoldingList.DefaultView.Sort = 31232.getTranslation();
            MainHoldingList = MainHoldingList.DefaultView.ToTable();

            _Client = _Client.OrderBy(x => x.ClientCode).ToList();
            var table = this.AddingColumnNameToDataTable(MainHoldingList);
            return this.SplitDataTable(chunksize, table, _Client, 31232.getTranslation(), 900048.getTranslation(), FileNameSurfix);

        }
        /// <summary>
        /// Uses the same pipeline as LogicSplitDT but sorts and matches on a different translated
        /// column and passes another label for logs and file names.
        /// </summary>
        public List<string> LogicSplitDemat(int chunksize, DataTable MainHoldingList, List<ClientLedgerLetter> _Client, string FileNameSurfix)
        {
            int counter = 0;
            MainHoldingList.DefaultView.Sort = 132611.getTranslation();
            MainHoldingList = MainHoldingList.DefaultView.ToTable();
            _Client = _Client.OrderBy(x => x.ClientCode).ToList();
            var table = this.AddingColumnNameToDataTable(MainHoldingList);
            MainHoldingList = null;
            return this.SplitDataTable(chunksize, table, _Client, 132611.getTranslation(), 201262.getTranslation(), FileNameSurfix);

        }
        /// <summary>
        /// Walks _Client in windows of chunksize and writes the detail rows of each window to an
        /// XML file. The first window covers clients 0..chunksize and each later one i + 1..i +
        /// chunksize, so it starts one past the previous window's end. The first row of the
        /// window's first client and the last row of its last client give an id range, and the rows
        /// between are copied. The table passed in is disposed at the end.
        /// </summary>
        private List<string> SplitDataTable(int chunksize, DataTable MainHoldingList, List<ClientLedgerLetter> _Client, string SortColumn, string Mastertbl, string FileNameSurfix)
        {
            // One slot per window plus one, and window i writes slot i / chunksize; chunksize must
            // be positive, or this division throws. Example: 250 clients with chunk 100 give 3
            // slots, filled by windows [0,100], [101,200] and [201,249]. With 200 clients the
            // windows are [0,100] and [101,199], so the third slot stays an empty string.
            List<string> lcFilesNames = Enumerable.ToList(Enumerable.Repeat("", (Enumerable.Count(_Client) / chunksize) + 1));

            IEnumerable<DataRow> rows = MainHoldingList.AsEnumerable();
            int firstIndex = 0;
            int lastIndex = chunksize;
            List<Task> lstTasks = new List<Task>();

            for (int i = 0; i < Enumerable.Count(_Client); i += chunksize)
            {
                // After the first window, client i is skipped because the previous window already
                // ended on it.
                int lnStartIndex = i == 0 ? i : i + 1;
                // Keeps the start inside _Client. Example: 201 clients with chunk 100 reach i =
                // 200, and start 201 is clamped to 200.
                if (lnStartIndex >= Enumerable.Count(_Client)) lnStartIndex = Enumerable.Count(_Client) - 1;

                bllBase.WriteLog(900061.getTranslation() + Mastertbl, firstIndex.ToString() + 12217.getTranslation() + lnStartIndex.ToString() + 12217.getTranslation() + Enumerable.Count(_Client).ToString(), 14588.getTranslation(), true, true);

                // Gets the id of the first row whose trimmed sort column equals the start client.
                // FirstOrDefault returns 0 when the client has no rows, and 0 is never a real id
                // because ids start at 1. Each lookup scans the whole table.
                firstIndex = Enumerable.FirstOrDefault(Enumerable.Select(Enumerable.Where(rows, x => x.Field<string>(SortColumn).Trim() == _Client[lnStartIndex].ClientCode.Trim()), x => x.Field<int>(496175.getTranslation())));

                // In later windows, a start client without rows is replaced by the first id found
                // among the following clients. The first window keeps 0, and the slice then still
                // begins at the first row.
                if (i != 0 && firstIndex == 0) firstIndex = this.LogicFrstSplitDT(lnStartIndex, chunksize, rows, _Client, SortColumn, Mastertbl);

                // The window ends at client i + chunksize, clamped to the last client.
                int lnPrevIndex = i + chunksize;
                if (lnPrevIndex > Enumerable.Count(_Client) - 1) lnPrevIndex = Enumerable.Count(_Client) - 1;

                lastIndex = Enumerable.LastOrDefault(Enumerable.Select(Enumerable.Where(rows, x => x.Field<string>(SortColumn).Trim() == _Client[lnPrevIndex].ClientCode.Trim()), x => x.Field<int>(496175.getTranslation())));

                // An end client without rows is replaced by the last id of the nearest earlier
                // client in the window that has rows.
                if (lastIndex == 0) lastIndex = this.LogicLastSplitDT(lnStartIndex, lnPrevIndex, chunksize, rows, _Client, SortColumn, Mastertbl);

                XmlFileWriter.FileWrite(496273.getTranslation() + Mastertbl, string.Format(496286.getTranslation(), new object[] { _Client[lnStartIndex].ClientCode, _Client[lnPrevIndex].ClientCode, firstIndex, lastIndex, DateTime.Now, i }));

                // Because id k sits at position k - 1, skipping firstIndex - 1 rows and taking
                // lastIndex - firstIndex + 1 yields ids firstIndex..lastIndex. Example: ids 5..9
                // skip 4 rows and take 5.
                var res = Enumerable.Take(Enumerable.Skip(rows, firstIndex - 1), lastIndex - firstIndex + 1);

                DataTable dt = new DataTable();

                // CopyToDataTable throws on an empty sequence, so an empty window keeps the blank
                // table and still produces a file.
                if (res != null && Enumerable.Count(res) > 0) dt = DataTableExtensions.CopyToDataTable(res);


                // The file name combines the table label, the window's starting client offset i
                // and the caller's suffix.
                string rcFileName = string.Format(496470.getTranslation(), Mastertbl, i, FileNameSurfix);

                XmlFileWriter.DataTableToXml(dt, rcFileName, false);

                // The stored name has a translated suffix appended; DataTableToXml received the
                // name without it.
                lcFilesNames[i / chunksize] = rcFileName + 14615.getTranslation();
            }
            // From the public entry points, this disposes the id-augmented copy, not the table the
            // caller passed in.
            MainHoldingList.Dispose();
            MainHoldingList = null;



            return lcFilesNames;
        }

        /// <summary>
        /// Scans clients from lnNxtWinRowCount down to lnWin2Prev and returns the last row id of
        /// the first client that has rows, or 0 if none has any. As called from SplitDataTable, the
        /// parameter named Mastertbl carries the column to match and cli the label used in the log
        /// entry.
        /// </summary>
        private int LogicLastSplitDT(int lnWin2Prev, int lnNxtWinRowCount, int chunksize, IEnumerable<DataRow> rows, List<ClientLedgerLetter> _Client, string Mastertbl, string cli)
        {
            int lastIndex = 0;
            for (int lnPrevIndex = lnNxtWinRowCount; lnPrevIndex >= lnWin2Prev; lnPrevIndex--)
            {
                lastIndex = Enumerable.LastOrDefault(Enumerable.Select(Enumerable.Where(rows, x => x.Field<string>(Mastertbl).Trim() == _Client[lnPrevIndex].ClientCode.Trim()), x => x.Field<int>(496175.getTranslation())));
                if (lastIndex != 0)
                {
                    break;
                }
            }
            XmlFileWriter.FileWrite(496493.getTranslation() + cli, string.Format(496286.getTranslation(), new object[] { _Client[lnWin2Prev].ClientCode, _Client[lnWin2Prev].ClientCode, lastIndex, lnNxtWinRowCount, DateTime.Now, lnWin2Prev }));
            return lastIndex;
        }

        /// <summary>
        /// Scans forward from client lnWin2Prev to lnWin2Prev + chunksize, clamped to the last
        /// client, and returns the first row id of the first client that has rows, or 0 if none has
        /// any. Parameter roles match LogicLastSplitDT: Mastertbl is the column to match and cli
        /// the log label.
        /// </summary>
        private int LogicFrstSplitDT(int lnWin2Prev, int chunksize, IEnumerable<DataRow> rows, List<ClientLedgerLetter> _Client, string Mastertbl, string cli)
        {
            int firstIndex = 0;
            int lnLastIndex = lnWin2Prev + chunksize;
            if (lnLastIndex > Enumerable.Count(_Client) - 1) lnLastIndex = Enumerable.Count(_Client) - 1;
            for (int lnNxtIndex = lnWin2Prev; lnNxtIndex <= lnLastIndex; lnNxtIndex++)
            {
                firstIndex = Enumerable.FirstOrDefault(Enumerable.Select(Enumerable.Where(rows, x => x.Field<string>(Mastertbl).Trim() == _Client[lnNxtIndex].ClientCode.Trim()), x => x.Field<int>(496175.getTranslation())));
                if (firstIndex != 0)
                {
                    break;
                }
            }
            XmlFileWriter.FileWrite(496512.getTranslation() + cli, string.Format(496286.getTranslation(), new object[] { _Client[lnWin2Prev].ClientCode, _Client[lnWin2Prev].ClientCode, firstIndex, firstIndex, DateTime.Now, lnWin2Prev }));
            return firstIndex;
        }

        /// <summary>
        /// Computes one window that starts at client offset lnWinIndex, as one pass of
        /// SplitDataTable does, writes its rows to XML and returns the file name with the
        /// translated suffix appended.
        /// </summary>
        private string LogicSplitDT_1(int lnWinIndex, int chunksize, IEnumerable<DataRow> rows, List<ClientLedgerLetter> _Client, string Mastertbl, string cli, string FileNameSurfix)
        {
            int firstIndex = 0, lastIndex = 0;
            int lnWin2Prev = lnWinIndex == 0 ? lnWinIndex : lnWinIndex + 1;
            if (lnWin2Prev > Enumerable.Count(_Client)) lnWin2Prev = Enumerable.Count(_Client);
            firstIndex = Enumerable.FirstOrDefault(Enumerable.Select(Enumerable.Where(rows, x => x.Field<string>(Mastertbl).Trim() == _Client[lnWin2Prev].ClientCode.Trim()), x => x.Field<int>(496175.getTranslation())));
            if (lnWinIndex != 0 && firstIndex == 0)
                firstIndex = LogicFrstSplitDT(lnWin2Prev, chunksize, rows, _Client, Mastertbl, cli);

            // The window ends at lnWinIndex + chunksize, clamped to the last client. As in
            // SplitDataTable, the start search falls back forward and the end search falls back
            // backward.
            int lnNxtWinRowCount = lnWinIndex + chunksize;
            if (lnNxtWinRowCount > Enumerable.Count(_Client) - 1) lnNxtWinRowCount = Enumerable.Count(_Client) - 1;

            lastIndex = Enumerable.LastOrDefault(Enumerable.Select(Enumerable.Where(rows, x => x.Field<string>(Mastertbl).Trim() == _Client[lnNxtWinRowCount].ClientCode.Trim()), x => x.Field<int>(496175.getTranslation())));
            if (lastIndex == 0)
                lastIndex = LogicLastSplitDT(lnWin2Prev, lnNxtWinRowCount, chunksize, rows, _Client, Mastertbl, cli);

            XmlFileWriter.FileWrite(900092.getTranslation(), string.Format(496286.getTranslation(), new object[] { _Client[lnWin2Prev].ClientCode, _Client[lnNxtWinRowCount].ClientCode, firstIndex, lastIndex, DateTime.Now, lnWinIndex }));

            // Uses the same id-to-position mapping as SplitDataTable: id k is at position k - 1.
            var res = Enumerable.Take(Enumerable.Skip(rows, firstIndex - 1), lastIndex - firstIndex + 1);

            DataTable dt = new DataTable();

            if (res != null && Enumerable.Count(res) > 0) dt = DataTableExtensions.CopyToDataTable(res);


            string fileName = string.Format(496470.getTranslation(), cli, lnWinIndex, FileNameSurfix);

            XmlFileWriter.DataTableToXml(dt, fileName, false);

            return fileName + 14615.getTranslation();

        }

        /// <summary>
        /// Gives the number of buckets SplitCont divides the master rows into. A non-blank
        /// configured value overrides the table and must parse as an integer, or Convert.ToInt32
        /// throws FormatException. Otherwise 100000 or more rows give 30, 50000 or more give 25,
        /// 10000 or more give 12, and fewer give 8.
        /// </summary>
        private int GetBucketCount(int _rowCount)
        {
            if (!string.IsNullOrWhiteSpace(bllBase.WebConfigDirectVal(900103.getTranslation()))) return Convert.ToInt32(bllBase.WebConfigDirectVal(900103.getTranslation()));

            else if (_rowCount >= 100000) return 30;
            else if (_rowCount >= 50000) return 25;
            else if (_rowCount >= 10000) return 12;
            else return 8;

        }

        /// <summary>
        /// Splits a contract detail table into a list of DataTables, one per window of master
        /// client codes. The master table is sorted by client code, and the detail table is copied
        /// with a 1-based row id column. Each window of master rows maps to the detail id range
        /// from its first client's first row to its last client's last row. The detail table is not
        /// re-sorted, so its rows must already be grouped in the master's code order.
        /// </summary>
        public List<DataTable> SplitCont(DataSet ds)
        {

            DataTable dtCont = ds.Tables[365938.getTranslation()];
            DataTable dtContMaster = ds.Tables[482390.getTranslation()];
            dtContMaster.DefaultView.Sort = 31232.getTranslation();
            dtContMaster = dtContMaster.DefaultView.ToTable();
            bllBase.WriteLog(482434.getTranslation(), 900128.getTranslation() + System.DateTime.Now.ToString(), 14588.getTranslation(), true, true);

            // Builds a detail copy with a leading 1-based id column, laid out like dtIncrRowid's
            // result.
            DataTable newTable = new DataTable(dtCont.TableName);
            DataColumn RWID = new DataColumn(900183.getTranslation());
            RWID.AutoIncrement = true;
            RWID.AutoIncrementSeed = 1;
            RWID.AutoIncrementStep = 1;
            RWID.DataType = typeof(int);
            newTable.Columns.Add(RWID);
            newTable.BeginLoadData();
            DataTableReader dr1 = new DataTableReader(dtCont);
            newTable.Load(dr1);
            newTable.EndLoadData();

            bllBase.WriteLog(482434.getTranslation(), 900194.getTranslation() + System.DateTime.Now.ToString(), 14588.getTranslation(), true, true);

            int rowCount = dtContMaster.Rows.Count;

            int numberOfBuckets = this.GetBucketCount(rowCount);
            // The chunk size is master rows per bucket, with a floor of 25. Example: 60000 rows
            // give 25 buckets and chunks of 2400; 100 rows give 8 buckets and 100 / 8 = 12, which
            // is raised to 25.
            var chunksize = rowCount / numberOfBuckets;

            if (chunksize < 25) chunksize = 25;

            List<DataTable> List = new List<DataTable>();

            // rows enumerates newTable afresh for every Where below, so each window scans the
            // whole detail table several times.
            IEnumerable<DataRow> rows = newTable.AsEnumerable();
            int totalRecords = 0;
            bllBase.WriteLog(482434.getTranslation(), 900245.getTranslation() + System.DateTime.Now.ToString(), 14588.getTranslation(), true, true);

            bllBase.WriteLog(900300.getTranslation(), 900319.getTranslation() + newTable.Rows.Count.ToString(), 14588.getTranslation(), true, true);


            // Windows follow the SplitDataTable pattern: [0, chunksize] first, then [i + 1, i +
            // chunksize], clamped to the last master row. An empty master table skips the loop and
            // returns an empty list.
            for (int i = 0; i < rowCount;)
            {
                try
                {
                    int rowStartIndex = i == 0 ? i : i + 1;
                    if (rowStartIndex >= rowCount) rowStartIndex = rowCount - 1;

                    int rowEndIndex = i + chunksize;
                    if (rowEndIndex > rowCount - 1)
                        rowEndIndex = rowCount - 1;

                    // The boundary codes come from the sorted master, so windows are defined over
                    // master positions, not detail rows.
                    string rowStartCode = dtContMaster.Rows[rowStartIndex][31232.getTranslation()].ToString();
                    string rowEndCode = dtContMaster.Rows[rowEndIndex][31232.getTranslation()].ToString();

                    // Codes are compared exactly, without trimming; 0 means the code has no detail
                    // rows, since ids start at 1.
                    var firstIndex = rows.Where(x => x.Field<string>(31232.getTranslation()) == rowStartCode).Select(x => x.Field<int>(900183.getTranslation())).FirstOrDefault();
                    var lastIndex = rows.Where(x => x.Field<string>(31232.getTranslation()) == rowEndCode).Select(x => x.Field<int>(900183.getTranslation())).LastOrDefault();
                    // In windows after the first, a start code without detail rows is replaced by
                    // the following master codes, up to the window end. The i > 0 term leaves the
                    // first window at 0, which the id filter below treats as starting from the
                    // first row.
                    for (int s = rowStartIndex + 1; i > 0 && firstIndex == 0 && s <= rowEndIndex; s++)
                    {
                        string lcCode = dtContMaster.Rows[s][31232.getTranslation()].ToString();
                        firstIndex = rows.Where(x => x.Field<string>(31232.getTranslation()) == lcCode).Select(x => x.Field<int>(900183.getTranslation())).FirstOrDefault();
                    }
                    // A missing end code falls back to earlier codes in the window, down to its
                    // start. If no code in a later window has rows, both ids stay 0 and the slice
                    // is empty.
                    for (int e = rowEndIndex - 1; lastIndex == 0 && e >= rowStartIndex; e--)
                    {
                        string lcCode = dtContMaster.Rows[e][31232.getTranslation()].ToString();
                        lastIndex = rows.Where(x => x.Field<string>(31232.getTranslation()) == lcCode).Select(x => x.Field<int>(900183.getTranslation())).LastOrDefault();
                    }

                    bllBase.WriteLog(900350.getTranslation(), rowStartCode + 12217.getTranslation() + rowEndCode + 900377.getTranslation() + totalRecords.ToString() + 900394.getTranslation() + (lastIndex - firstIndex + 1).ToString() + 31481.getTranslation() + firstIndex.ToString() + 12217.getTranslation() + lastIndex.ToString(), 14588.getTranslation(), true, true);

                    // Filters by id value rather than by position, so every row of the table is
                    // read for each window.
                    var dtTemp1 = rows.Where(x => x.Field<int>(900183.getTranslation()) >= firstIndex && x.Field<int>(900183.getTranslation()) <= lastIndex);
                    // Empty slices are logged instead of added, so the list can hold fewer tables
                    // than there are windows.
                    if (dtTemp1 != null && dtTemp1.Count() > 0) List.Add(DataTableExtensions.CopyToDataTable(dtTemp1));
                    else bllBase.WriteLog(900411.getTranslation(), rowStartCode + 12217.getTranslation() + rowEndCode + 12217.getTranslation() + firstIndex.ToString() + 12217.getTranslation() + lastIndex.ToString(), 14588.getTranslation(), true, true);

                    // bllBase.WriteXmlFlag() turns on an XML dump of each slice, named with the
                    // window's start offset i.
                    if (bllBase.WriteXmlFlag() && dtTemp1.Count() > 0) XmlFileWriter.DataTableToXml(DataTableExtensions.CopyToDataTable(dtTemp1), 900442.getTranslation() + i.ToString(), true);

                    // Running total used only in log entries.
                    totalRecords += lastIndex - firstIndex + 1;

                    bllBase.WriteLog(900300.getTranslation(), 900457.getTranslation() + (lastIndex - firstIndex + 1).ToString(), 14588.getTranslation(), true, true);
                }
                catch (Exception ex)
                {
                    // The message and stack trace are logged before the exception leaves the
                    // method.
                    bllBase.WriteLog(900484.getTranslation(), ex.Message + 12217.getTranslation() + ex.StackTrace, 14588.getTranslation(), true, true);

                    throw ex;
                }

                i += chunksize;
            }
            bllBase.WriteLog(482434.getTranslation(), 900501.getTranslation() + System.DateTime.Now.ToString(), 14588.getTranslation(), true, true);

            return List;

        }


        /// <summary>
        /// Copies the rows of dtContMaster from the first row whose client column equals
        /// startClient through the last row equal to endClient, by position, and names the copy
        /// childs. A client that is not found leaves its position at 0. CopyToDataTable throws
        /// InvalidOperationException when the range is empty, for example when endClient occurs
        /// only before startClient.
        /// </summary>
        private DataTable LogicSplitContFinSegment(DataTable dtContMaster, string startClient, string endClient, string childs)
        {
            DataTable dtFinal = new DataTable();
            IEnumerable<DataRow> rows = dtContMaster.AsEnumerable();
            int firstIndex = 0;
            var data = Enumerable.FirstOrDefault(Enumerable.Where(rows, x => x.Field<string>(31232.getTranslation()) == startClient));
            // Rows.IndexOf gives a 0-based position, so Skip below uses it directly, unlike the
            // 1-based row ids used elsewhere.
            if (data != null) firstIndex = dtContMaster.Rows.IndexOf(data);


            int lastIndex = 0;
            var data_2 = Enumerable.LastOrDefault(Enumerable.Where(rows, x => x.Field<string>(31232.getTranslation()) == endClient));
            if (data_2 != null) lastIndex = dtContMaster.Rows.IndexOf(data_2);

            dtFinal = DataTableExtensions.CopyToDataTable(Enumerable.Take(Enumerable.Skip(rows, firstIndex), lastIndex - firstIndex + 1));
            dtFinal.TableName = childs;

            return dtFinal;

        }

        /// <summary>
        /// Gives the master rows per window for SplitDeault when the caller supplies none. A
        /// non-blank configured value overrides the tiers and must parse as an integer. Otherwise
        /// 500000 or more rows give 25000, 300000 or more give 15000, 100000 or more give 10000,
        /// and fewer give 1500.
        /// </summary>
        private int GetChunkSize(int _rowCount)
        {
            if (!string.IsNullOrWhiteSpace(bllBase.WebConfigDirectVal(900552.getTranslation()))) return Convert.ToInt32(bllBase.WebConfigDirectVal(900552.getTranslation()));

            else if (_rowCount >= 500000) return 25000;
            else if (_rowCount >= 300000) return 15000;
            else if (_rowCount >= 100000) return 10000;
            else return 1500;
        }
        /// <summary>
        /// Returns a copy of dt with a leading 1-based auto-increment id column, the layout
        /// SplitCont builds inline; SplitDeault and SplitDetailTable filter on that id. dt itself
        /// is not modified.
        /// </summary>
        public DataTable dtIncrRowid(DataTable dt)
        {
            DataTable newTable = new DataTable(dt.TableName);
            DataColumn RWID = new DataColumn(900183.getTranslation());
            RWID.AutoIncrement = true;
            RWID.AutoIncrementSeed = 1;
            RWID.AutoIncrementStep = 1;
            RWID.DataType = typeof(int);
            newTable.Columns.Add(RWID);
            newTable.BeginLoadData();
            DataTableReader dr1 = new DataTableReader(dt);
            newTable.Load(dr1);
            newTable.EndLoadData();
            return newTable;
        }
        /// <summary>
        /// Splits a master table and up to four detail tables into one DataSet per window of
        /// lnChunk master rows. Windows do not overlap here: they cover rows [i, i + lnChunk - 1].
        /// The main detail table is cut by the id range from the window's first client's first row
        /// to its last client's last row; each optional detail table is cut the same way through
        /// SplitDetailTable. Each DataSet holds the main detail slice as table 0, the master slice
        /// as table 1 and any optional slices after that, each named after its source table.
        /// </summary>
        public List<DataSet> SplitDeault(DataSet ds, string Mastertbl, string Detailtbl, string Detailtbl_1 = "", string Detailtbl_2 = "", string Detailtbl_3 = "", string lcClientLabel = "CCLIENTCODE", string lcDetailLabel = "CCLIENTCODE", int lnChunk = 0, string OrderClient = "")
        {
            bllBase.WriteLog(482434.getTranslation(), 900128.getTranslation() + System.DateTime.Now.ToString(), 14588.getTranslation(), true, true);

            // Every detail table gets its own ids, each counting from 1.
            var newTable = this.dtIncrRowid(ds.Tables[Detailtbl]);
            DataTable dtContMaster = ds.Tables[Mastertbl];
            // The master is ordered by lcClientLabel only when OrderClient is non-blank; otherwise
            // it is used as given and must already follow the detail tables' client order. Sorting
            // builds a new table and leaves the DataSet unchanged.
            if (!string.IsNullOrWhiteSpace(OrderClient)) dtContMaster = DataTableExtensions.CopyToDataTable(ds.Tables[Mastertbl].AsEnumerable().OrderBy(x => x.Field<string>(lcClientLabel)));

            IEnumerable<DataRow> rows_1 = null;
            IEnumerable<DataRow> rows_2 = null;
            IEnumerable<DataRow> rows_3 = null;
            if (!string.IsNullOrWhiteSpace(Detailtbl_1))
            {
                var _baseRows_1 = this.dtIncrRowid(ds.Tables[Detailtbl_1]);
                rows_1 = _baseRows_1.AsEnumerable();

            }
            if (!string.IsNullOrWhiteSpace(Detailtbl_2))
            {
                var _baseRows_2 = this.dtIncrRowid(ds.Tables[Detailtbl_2]);
                rows_2 = _baseRows_2.AsEnumerable();

            }
            if (!string.IsNullOrWhiteSpace(Detailtbl_3))
            {
                var _baseRows_3 = this.dtIncrRowid(ds.Tables[Detailtbl_3]);
                rows_3 = _baseRows_3.AsEnumerable();

            }
            bllBase.WriteLog(482434.getTranslation(), 900194.getTranslation() + System.DateTime.Now.ToString(), 14588.getTranslation(), true, true);

            int rowCount = dtContMaster.Rows.Count;
            // A chunk of zero or less falls back to GetChunkSize.
            if (lnChunk <= 0)
                lnChunk = this.GetChunkSize(rowCount);

            List<DataSet> List = new List<DataSet>();

            // Both sequences are enumerated afresh on each lookup, so every window scans the whole
            // main detail table several times.
            IEnumerable<DataRow> rows = newTable.AsEnumerable();
            IEnumerable<DataRow> rowsMaster = dtContMaster.AsEnumerable();
            int totalRecords = 0;
            int row_1 = 0;
            int row_2 = 0;
            int row_3 = 0;
            bllBase.WriteLog(482434.getTranslation(), 900245.getTranslation() + System.DateTime.Now.ToString(), 14588.getTranslation(), true, true);

            bllBase.WriteLog(900300.getTranslation(), 900319.getTranslation() + newTable.Rows.Count.ToString(), 14588.getTranslation(), true, true);
            string rowStartCode = "";
            string rowEndCode = "";

            int firstIndex = 0;
            int lastIndex = 0;

            int rowStartIndex = 0;
            int rowEndIndex = 0;

            int rowStartIndex_1 = 0;
            int rowEndIndex_1 = 0;
            int i = 0;
            try
            {

                // Example: 3500 master rows with chunk 1500 give windows [0,1499], [1500,2999] and
                // [3000,3499]. rowStartIndex_1 and rowEndIndex_1 hold the half-open master range
                // [i, i + lnChunk), clamped to rowCount, for copying the master slice.
                // rowStartIndex and rowEndIndex can move during the searches.
                for (i = 0; i < rowCount;)
                {
                    rowStartIndex = i;
                    if (rowStartIndex > rowCount) rowStartIndex = rowCount - 1;

                    rowEndIndex = i + lnChunk - 1;
                    rowStartIndex_1 = rowStartIndex;
                    rowEndIndex_1 = i + lnChunk;
                    if (rowEndIndex > rowCount - 1)
                    {
                        rowEndIndex_1 = rowCount;
                        rowEndIndex = rowCount - 1;

                    }

                    // In windows after the first, a start client with no detail rows is skipped
                    // forward, up to but not past the window's last master row. The first window
                    // keeps its first client and may leave firstIndex at 0, which the id filter
                    // treats as starting from the first detail row.
                    while (true)
                    {
                        // Master and detail codes are trimmed before comparison here, unlike in
                        // SplitCont.
                        rowStartCode = dtContMaster.Rows[rowStartIndex][lcClientLabel].ToString().Trim();

                        firstIndex = rows.Where(x => x.Field<string>(lcDetailLabel).Trim() == rowStartCode).Select(x => x.Field<int>(900183.getTranslation())).FirstOrDefault();

                        if (i > 0 && firstIndex == 0 && rowStartIndex < rowEndIndex_1 - 1)
                        {
                            bllBase.WriteLog(900583.getTranslation(), rowStartCode + 12217.getTranslation() + rowStartIndex.ToString(), 14588.getTranslation(), true, true);

                            rowStartIndex++;

                        }

                        else break;

                    }
                    // lastIndex is reset for each window; the loop below assigns it only when the
                    // end client has rows.
                    lastIndex = 0;

                    // If the window's last client has no detail rows, the search moves on to later
                    // master rows, past the window end if needed, until one has rows or the master
                    // runs out.
                    while (true)
                    {
                        rowEndCode = dtContMaster.Rows[rowEndIndex][lcClientLabel].ToString().Trim();
                        var res1 = rows.Where(x => x.Field<string>(lcDetailLabel).Trim() == rowEndCode);
                        if (res1 != null && res1.Count() > 0)
                        {
                            lastIndex = res1.Select(x => x.Field<int>(900183.getTranslation())).LastOrDefault();
                        }

                        if (lastIndex == 0 && rowEndIndex + 1 < rowCount)
                        {
                            bllBase.WriteLog(900600.getTranslation(), rowEndCode + 12217.getTranslation() + rowEndIndex.ToString(), 14588.getTranslation(), true, true);
                            rowEndIndex = rowEndIndex + 1;

                        }

                        else break;

                    }
                    // When no client from the window end onward has rows, the slice runs to the
                    // final detail row id, which equals the detail row count.
                    if (lastIndex == 0) lastIndex = newTable.Rows.Count;

                    DataSet dstemp = new DataSet();
                    bllBase.WriteLog(900300.getTranslation(), 900615.getTranslation() + firstIndex.ToString() + 12217.getTranslation() + lastIndex.ToString(), 14588.getTranslation(), true, true);

                    DataTable dtTemp_1 = new DataTable();
                    // An inverted range leaves the detail slice as an empty table, so
                    // CopyToDataTable is never called on nothing.
                    if (firstIndex <= lastIndex)
                    {
                        var dtTemp1 = rows.Where(x => x.Field<int>(900183.getTranslation()) >= firstIndex && x.Field<int>(900183.getTranslation()) <= lastIndex);
                        if (dtTemp1 != null && dtTemp1.Count() > 0)
                            dtTemp_1 = DataTableExtensions.CopyToDataTable(dtTemp1);
                    }


                    dstemp.Tables.Add(dtTemp_1);

                    dstemp.Tables[0].TableName = Detailtbl;

                    bllBase.WriteLog(900640.getTranslation(), rowStartIndex_1.ToString() + 31481.getTranslation() + (rowEndIndex_1 - rowStartIndex_1).ToString(), 14588.getTranslation(), false, true);

                    // The master slice uses the unmoved half-open range, so it holds exactly this
                    // window's master rows. With a positive chunk and i < rowCount the range holds
                    // at least one row, so CopyToDataTable has rows to copy.
                    dstemp.Tables.Add(DataTableExtensions.CopyToDataTable(Enumerable.Take(Enumerable.Skip(rowsMaster, rowStartIndex_1), rowEndIndex_1 - rowStartIndex_1)));


                    dstemp.Tables[1].TableName = Mastertbl;

                    totalRecords += lastIndex - firstIndex + 1;

                    if (!string.IsNullOrWhiteSpace(Detailtbl_1))
                    {
                        int FirstIndex = 0, LastIndex = 0;
                        DataTable dt = new DataTable();
                        // Each optional detail table starts its search from rowStartIndex and
                        // rowEndIndex as the main table's search left them, and i tells
                        // SplitDetailTable whether this is the first window. row_1, row_2 and
                        // row_3 carry row counts across windows for logging.
                        row_1 = this.SplitDetailTable(rowStartIndex, rowEndIndex, i, rowCount, dtContMaster, rows_1, out dt, lcClientLabel, lcDetailLabel, row_1);
                        dt.TableName = Detailtbl_1;
                        dstemp.Tables.Add(dt);
                    }


                    if (!string.IsNullOrWhiteSpace(Detailtbl_2))
                    {
                        DataTable dt = new DataTable();
                        row_2 = this.SplitDetailTable(rowStartIndex, rowEndIndex, i, rowCount, dtContMaster, rows_2, out dt, lcClientLabel, lcDetailLabel, row_2);
                        dt.TableName = Detailtbl_2;
                        dstemp.Tables.Add(dt);
                    }

                    if (!string.IsNullOrWhiteSpace(Detailtbl_3))
                    {
                        int FirstIndex = 0, LastIndex = 0;
                        DataTable dt = new DataTable();
                        row_3 = this.SplitDetailTable(rowStartIndex, rowEndIndex, i, rowCount, dtContMaster, rows_3, out dt, lcClientLabel, lcDetailLabel, row_3);
                        dt.TableName = Detailtbl_3;
                        dstemp.Tables.Add(dt);
                    }


                    List.Add(dstemp);
                    bllBase.WriteLog(900667.getTranslation(), "", 14588.getTranslation(), true, true);
                    bllBase.WriteLog(900688.getTranslation(), "", 14588.getTranslation(), true, true);


                    bllBase.WriteLog(900300.getTranslation(), 900457.getTranslation() + (lastIndex - firstIndex + 1).ToString(), 14588.getTranslation(), true, true);


                    i += lnChunk;
                }
            }
            catch (Exception ex)
            {
                // Logs the client code at the current window start, dumps the whole id-augmented
                // main detail table to XML, and rethrows with the exception's stack trace intact.
                bllBase.WriteLog(900715.getTranslation(), dtContMaster.Rows[i][lcClientLabel].ToString().Trim() + 12217.getTranslation() + ex.Message + 12217.getTranslation() + ex.StackTrace, 14588.getTranslation(), true, true);

                XmlFileWriter.DataTableToXml(DataTableExtensions.CopyToDataTable(rows), 900736.getTranslation(), true);
                throw;

            }

            bllBase.WriteLog(482434.getTranslation(), 900501.getTranslation() + System.DateTime.Now.ToString(), 14588.getTranslation(), true, true);

            return List;

        }


        /// <summary>
        /// Cuts one optional detail table for a window. It finds the first id from rowStartIndex
        /// and the last id from rowEndIndex, copies the rows whose ids lie between them into dt,
        /// and returns row_1 plus the size of that id range. dt stays an empty table when the range
        /// is inverted or matches no rows.
        /// </summary>
        private int SplitDetailTable(int rowStartIndex, int rowEndIndex, int row, int rowCount, DataTable dtContMaster, IEnumerable<DataRow> rows_1, out DataTable dt, string _clientCode, string _detailLabel, int row_1)
        {
            int FirstIndex = 0, LastIndex = 0;
            dt = new DataTable();
            FirstIndex = firstIndex_Last(rowStartIndex, row, rowCount, dtContMaster, rows_1, _clientCode, _detailLabel);
            LastIndex = lastIndex_Last(rowEndIndex, rowCount, dtContMaster, rows_1, _clientCode, _detailLabel);

            if (FirstIndex <= LastIndex)
            {
                var dt1 = rows_1.Where(x => x.Field<int>(900183.getTranslation()) >= FirstIndex && x.Field<int>(900183.getTranslation()) <= LastIndex);
                if (dt1 != null && dt1.Count() > 0) dt = DataTableExtensions.CopyToDataTable(dt1);
            }
            bllBase.WriteLog(900688.getTranslation(), 695057.getTranslation() + FirstIndex.ToString() + 900761.getTranslation() + LastIndex.ToString(), 14588.getTranslation(), true, true);
            // The count added is LastIndex - FirstIndex + 1 even when no rows were copied.
            // Example: ids 10..14 add 5.
            row_1 = row_1 + (LastIndex - FirstIndex) + 1; bllBase.WriteLog(900667.getTranslation(), 900774.getTranslation() + row_1 + 900785.getTranslation() + (LastIndex - FirstIndex).ToString(), 14588.getTranslation(), true, true);

            return row_1;

        }




        /// <summary>
        /// Returns the first detail row id for the client at rowStartIndex. When row_1 (the
        /// window's start offset) is above 0 and that client has no rows, later clients are tried
        /// up to the last master row, not only up to the window end. If an exception occurs, the
        /// method returns the value reached so far, 0 at worst.
        /// </summary>
        private int firstIndex_Last(int rowStartIndex, int row_1, int rowCount, DataTable dtContMaster, IEnumerable<DataRow> rows_1, string _clientCode, string _detailLabel)
        {
            int firstIndex = 0;
            try
            {
                while (true)
                {
                    var rowStartCode = dtContMaster.Rows[rowStartIndex][_clientCode].ToString().Trim();
                    var res = rows_1.Where(x => x.Field<string>(_detailLabel).Trim() == rowStartCode);
                    firstIndex = res.Select(x => x.Field<int>(900183.getTranslation())).FirstOrDefault();
                    if (row_1 > 0 && firstIndex == 0 && rowStartIndex < rowCount - 1) rowStartIndex++;
                    else break;

                }

            }
            catch (Exception ex)
            {

            }

            return firstIndex;
        }


        /// <summary>
        /// Returns the last detail row id for the client at rowEndIndex, moving on to later master
        /// rows while none is found. If no client from there to the end has rows, the result is the
        /// detail row count minus one, so 40 detail rows give 39. If an exception occurs, the
        /// method returns the value reached so far.
        /// </summary>
        private int lastIndex_Last(int rowEndIndex, int rowCount, DataTable dtContMaster, IEnumerable<DataRow> rows_1, string _clientCode, string _detailLabel)
        {
            int LastIndex = 0;
            try
            {
                while (true)
                {
                    var rowEndCode = dtContMaster.Rows[rowEndIndex][_clientCode].ToString().Trim();
                    var resEnd = rows_1.Where(x => x.Field<string>(_detailLabel).Trim() == rowEndCode);
                    if (resEnd != null && resEnd.Count() > 0) LastIndex = resEnd.Select(x => x.Field<int>(900183.getTranslation())).LastOrDefault();
                    if (LastIndex == 0 && rowEndIndex + 1 < rowCount) rowEndIndex = rowEndIndex + 1;
                    else break;
                }
                if (LastIndex == 0) LastIndex = rows_1.Count() - 1;
            }
            catch (Exception ex)
            {

            }

            return LastIndex;
        }
        /// <summary>
        /// Cuts dt into consecutive tables of Chunk rows, with a shorter final table for any
        /// remainder. Chunk must be positive; 0 throws DivideByZeroException. Example: 25 rows with
        /// Chunk 10 give tables of 10, 10 and 5 rows. 20 rows give two tables, because the last
        /// pass has no remainder and is skipped.
        /// </summary>
        public List<DataTable> SplitDataTable(DataTable dt, int Chunk)
        {

            // chunkRows counts the full chunks; the loop runs one extra pass for the remainder.
            int chunkRows = dt.Rows.Count / Chunk, rows = 0;
            List<DataTable> List = new List<DataTable>();
            for (int i = 0; i <= chunkRows; i++)
            {
                IEnumerable<DataRow> res = null;
                if (i == chunkRows)
                {
                    var residualRows = dt.Rows.Count % Chunk;
                    // The remainder pass takes rows only when the row count does not divide evenly
                    // by Chunk.
                    if (residualRows > 0) res = Enumerable.Take(Enumerable.Skip(dt.AsEnumerable(), rows), residualRows);
                }
                else res = Enumerable.Take(Enumerable.Skip(dt.AsEnumerable(), rows), Chunk);

                if (res != null && Enumerable.Count(res) > 0)
                {

                    List.Add(res.CopyToDataTable());
                    rows = rows + Chunk;
                }
            }
            return List;
        }

    }
}
