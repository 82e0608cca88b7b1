/*
 * Prints a fixed-width text ledger statement for each selected client and, on request, a demat
 * transaction and holding section, writing every line through the DosPrinting helpers. The nested
 * Ledger class keeps the client list, grid filter, filter criteria and user given to its
 * constructor. PrintBody loops once per copy: it fetches the statement rows, groups them by
 * client, and prints a header, one or more lines per entry with a running balance, and a closing
 * total through PrintTotal. PrintLine, PrintLine1, PrintHdr, PrintTotal and PrintCpHeadDP all
 * advance or reset the shared counters lnPlineno and lnPageno, and these counters decide every
 * page break. When no statement rows come back, PrintBody can print opening balances instead; when
 * tnFinanceDematDos is 1 it calls PrintBody2 for each copy, and it flushes and closes SW when all
 * copies are done.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Model;

namespace BLL.DosReports
{
    /// <summary>
    /// Outer holder for the Ledger printer. Its own constructor does nothing, and all report
    /// building, paging and writing happens in the nested Ledger class.
    /// </summary>
    public class FinancialStatementDOSPrint : BllDisposable
    {
        /// <summary>
        /// Constructor of FinancialStatement DOS Report
        /// </summary>
        public FinancialStatementDOSPrint()
        {
        }

        /// <summary>
        /// Defines the <see cref="Ledger" />
        /// </summary>
        public class Ledger : DosPrinting
        {
            /// <summary>
            /// Defines the _FinancialGridFilter
            /// </summary>
            private FinancialGridFilter _FinancialGridFilter;

            /// <summary>
            /// Defines the _FinanceFilterCriteria
            /// </summary>
            private FinanceFilterCriteria _FinanceFilterCriteria;

            /// <summary>
            /// Defines the lnClientCount
            /// </summary>
            public double lnClientCount = 0;

            /// <summary>
            /// Defines the _ClientMaster
            /// </summary>
            private List<getClientlisttable> _ClientMaster;

            /// <summary>
            /// Defines the dictSebidemat
            /// </summary>
            Dictionary<int, string> dictSebidemat = new Dictionary<int, string>();
            /// <summary>
            /// Defines the holding
            /// </summary>
            string holding = string.Empty;

            /// <summary>
            /// Gets or sets the CurrUserObj
            /// </summary>
            private modUser CurrUserObj { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="Ledger"/> class.
            /// </summary>
            /// <param name="_objClientMaster">The <see cref="List{getClientlisttable}"/></param>
            /// <param name="_objFinancialGridFilter">The <see cref="FinancialGridFilter"/></param>
            /// <param name="vCurrUserObj">The <see cref="modUser"/></param>
            /// <param name="_objFinanceFilterCriteria">The <see cref="FinanceFilterCriteria"/></param>
            public Ledger(List<getClientlisttable> _objClientMaster, FinancialGridFilter _objFinancialGridFilter, modUser vCurrUserObj, FinanceFilterCriteria _objFinanceFilterCriteria)
            {
                // PrintBody later writes AngleSelection and strMain on _FinancialGridFilter and
                // FileType on _FinanceFilterCriteria, so these fields carry state that changes
                // while copies are printed, and later copies see the changed values.
                _ClientMaster = _objClientMaster;
                _FinancialGridFilter = _objFinancialGridFilter;
                _FinanceFilterCriteria = _objFinanceFilterCriteria;
                CurrUserObj = vCurrUserObj;
                // GetRundate runs once here, right after the user is stored, and again at the
                // start of PrintBody2, so both sections make the same call before they print.
                GetRundate(CurrUserObj);
            }

            /// <summary>
            /// Gets or sets a value indicating whether PageSkipChecked
            /// </summary>
            public bool PageSkipChecked { get; set; }

            /// <summary>
            /// Prints the ledger statement of every client
            /// </summary>
            public void PrintBody(DataTable loDataTable, string tcMainstring)
            {
                // Index of the first entry in the current page section of a client. At each page
                // break the entries from lnStart up to, but not including, the current one are
                // totalled, and lnStart then moves to the current index.
                int lnStart = 0;

                // Threshold for the checks made before a client header and in PrintCpHeadDP. The
                // checks made after each entry line use exact multiples of 54 instead, and
                // PrintBody2 inherits this value of 50 when it is called from here.
                lnPgbreak = 50;
                // Runs once before any copy is printed, so whatever it sets up applies to every
                // pass of the copies loop below.
                GetOptionSelect(false, "");

                // One full pass per copy: the statement data is fetched again and every client is
                // printed again on each pass. With tnTotcopies 2 the loop runs for 0 and 1. With 0
                // or less it never runs, but SW is still flushed and closed at the end.
                for (int tnTotCopiesSet = 0; tnTotCopiesSet <= (tnTotcopies - 1); tnTotCopiesSet++)
                {
                    // Every copy starts on page 1 with no lines counted, so page numbers restart
                    // for each copy.
                    lnPlineno = 0;
                    lnPageno = 1;

                    tnPageskip = 0;

                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }

                    // Stays empty when EntireAccounts is not 0. In that case
                    // _FinancialGridFilter.strMain keeps whatever value it already had when the
                    // data is fetched.
                    string lcNewWhere = string.Empty;

                    if (_FinanceFilterCriteria.EntireAccounts == 0)
                    {
                        // For a chosen account range, the placeholder FIBSACCT in the caller's
                        // condition becomes a.DrAc_number. For example, "FIBSACCT >= 'A'" turns
                        // into "a.DrAc_number >= 'A'".
                        lcNewWhere = tcMainstring.Replace("FIBSACCT", "a.DrAc_number");
                    }
                    else
                    {
                        // When all accounts are selected and GroupSelection is 1, AngleSelection
                        // is forced to 9 without margin or to 19 when IncludeMargin is 1. Any
                        // other combination keeps the caller's value. The change is written to the
                        // shared filter, so it also applies to later copies.
                        if (_FinanceFilterCriteria.GroupSelection == 1 && _FinanceFilterCriteria.IncludeMargin == 0)
                            _FinancialGridFilter.AngleSelection = 9;
                        else if (_FinanceFilterCriteria.GroupSelection == 1 && _FinanceFilterCriteria.IncludeMargin == 1)
                            _FinancialGridFilter.AngleSelection = 19;
                    }

                    // Runs only in the account-range case, because lcNewWhere is empty otherwise.
                    // The rewritten condition then replaces strMain for this and every later copy.
                    if (lcNewWhere.Length > 0)
                    {
                        _FinancialGridFilter.strMain = lcNewWhere;

                        // When AngleSelection is 13, the OOWNCODE and FIBSACCT placeholders in the
                        // rewritten condition are replaced with DoNotConsider before the fetch.
                        if (_FinancialGridFilter.AngleSelection == 13)
                        {
                            _FinancialGridFilter.strMain = _FinancialGridFilter.strMain.Replace("OOWNCODE", "DoNotConsider");
                            _FinancialGridFilter.strMain = _FinancialGridFilter.strMain.Replace("FIBSACCT", "DoNotConsider");
                        }
                    }

                    // Fetches the statement rows for the whole selection in one call. When
                    // ExchangeName contains ALL, the exchange arguments become 1 for ignore and 0
                    // for particular, whatever the filter holds. Otherwise IgnoreExchange and
                    // PerticularExchange are passed through unchanged.
                    DataSet loDataSet = new DAL.dalFinanceScreen(CurrUserObj).GetFinancialstatement(
                                                                            _FinancialGridFilter.StartDate,
                                                                            _FinancialGridFilter.EndDate,
                                                                            _FinancialGridFilter.IgnoreFirmNumber,
                                                                            _FinancialGridFilter.AngleSelection,
                                                                            _FinancialGridFilter.DataSessionID,
                                                                            _FinancialGridFilter.strBackEnd,
                                                                            _FinancialGridFilter.strDbFalias,
                                                                            _FinancialGridFilter.strMain,
                                                                            _FinancialGridFilter.strSub,
                                                                            _FinancialGridFilter.IgnoreStartDate,
                                                                            _FinancialGridFilter.ExchangeName.Contains("ALL") ? 1 : _FinancialGridFilter.IgnoreExchange,
                                                                            _FinancialGridFilter.ExchangeName.Contains("ALL") ? 0 : _FinancialGridFilter.PerticularExchange,
                                                                            _FinancialGridFilter.ExchangeName,
                                                                            _FinancialGridFilter.PerticularBranch,
                                                                            _FinancialGridFilter.BranchCode,
                                                                            _FinancialGridFilter.FirmCodes,
                                                                            _FinancialGridFilter.tnEconfirmFlag,
                                                                            _FinanceFilterCriteria.PrintWithoutTxn,
                                                                            _FinancialGridFilter.PreFinancialYear);

                    // Only the first table of the returned set is mapped into entities. All later
                    // filtering and running balances work on this list.
                    List<FinancialStatementEntity> lst_FEn = bllFinanceScreen.FillFinancialGrid(loDataSet.Tables[0]);

                    // When no rows came back, the else branch below prints opening balances
                    // instead, but only when PrintWithoutTxn is 1. Otherwise the copy ends with
                    // just the optional message, the demat section and the footer.
                    if (lst_FEn.Count > 0)
                    {
                        // Distinct (OOWNCODE, FIBSACCT) pairs taken from the client list. Printing
                        // is driven by this list and not by the statement rows, so a row whose
                        // ClientCode matches no client is never printed.
                        var gdp_FEn = from c in _ClientMaster
                                      group c by new { c.OOWNCODE, c.FIBSACCT } into g
                                      select g.Key;

                        // When SortingBy is "Name", clients are ordered by FIBSACCT. Any other
                        // value, including null, orders them by OOWNCODE.
                        if (_FinanceFilterCriteria.SortingBy == "Name") gdp_FEn = gdp_FEn.OrderBy(z => z.FIBSACCT);
                        else gdp_FEn = gdp_FEn.OrderBy(z => z.OOWNCODE);

                        foreach (var item in gdp_FEn)
                        {
                            var ClientGroup = item;

                            // Statement rows for this client, kept in the order the data layer
                            // returned them. The running balance below is built in this order, so
                            // reordering the rows changes every balance printed after the first.
                            List<FinancialStatementEntity> l_FEn = lst_FEn.Where(e => e.ClientCode.Equals(Convert.ToString(ClientGroup.OOWNCODE))).ToList();

                            // All client master rows with this code. The first one supplies the
                            // header fields on every page printed for this client.
                            List<getClientlisttable> List_CList = _ClientMaster.Where(e => e.OOWNCODE.Equals(Convert.ToString(ClientGroup.OOWNCODE))).ToList();

                            // The list cannot be empty, because the code being matched was taken
                            // from _ClientMaster itself.
                            getClientlisttable _ClientInfo = List_CList[0];

                            // A client with no rows in the period is skipped entirely in this
                            // branch, with no header and no total.
                            if (l_FEn.Count > 0)
                            {
                                // Cleared before each printed client.
                                llBottomconfirmation = false;

                                // if lnPlineno >= lnPgbreak then start a new page before printing the client
                                if (lnPlineno >= lnPgbreak)
                                {
                                    // Ends the current page with a rule, prints a new header for
                                    // this client and sets the count to 12. The class uses 12
                                    // throughout as the line count after a header.
                                    Printfooter();
                                    lnPageno = (lnPageno + 1);
                                    PrintHdr(_ClientInfo);
                                    lnPlineno = 12;
                                }

                                // When we have to print each client in seperate page
                                if (_FinanceFilterCriteria.PageSkipPerClient == 1)
                                {
                                    // With one client per page, a client that would start partway
                                    // down a page first closes the current page and starts a new
                                    // page number. For the very first client lnPlineno is 0, so no
                                    // empty page is produced.
                                    if (lnPlineno > 0)
                                    {
                                        Printfooter();
                                        lnPageno = lnPageno + 1;
                                        lnPlineno = 0;
                                    }
                                }

                                // Print Header Part
                                PrintHdr(_ClientInfo);

                                // Adds 5 for the header just printed. PrintHdr itself only adds
                                // lines for the confirmation parts of the header.
                                lnPlineno = (lnPlineno + 5);

                                // Running balance as debit minus credit, reset for each client.
                                // For example, rows of Dr 100, Cr 30 and Cr 90 give 100, 70 and
                                // -20, and a negative value is printed in the credit position by
                                // PrintLine.
                                double lnDrrunning = 0;

                                // Each client's first section starts at its first row, so a break
                                // slice never reaches back into the previous client's rows.
                                lnStart = 0;


                                for (int i = lnStart; i < l_FEn.Count; i++)
                                {
                                    // Counts rows since the last reset. PrintHdr treats 0 as the
                                    // first header of a confirmation, and PrintTotal compares this
                                    // count with the list size to decide when to print the closing
                                    // confirmation block.
                                    lnClientCount++;

                                    lnDrrunning = (lnDrrunning + (l_FEn[i].DrAmt - l_FEn[i].CrAmt));
                                    // The running balance is stored on the row itself, and
                                    // PrintLine prints it as the last column of the main line.
                                    l_FEn[i].FinalAmt = lnDrrunning;

                                    // When SingleLineNarr is 0, long narrations wrap onto
                                    // continuation lines. Any other value prints one line, and
                                    // PrintLine cuts the description to 45 characters.
                                    if (_FinanceFilterCriteria.SingleLineNarr == 0)
                                    {
                                        // Descriptions of 45 characters or fewer fit the column
                                        // and take the single-line path near the end of this
                                        // branch.
                                        if (l_FEn[i].Description.Length > 45)
                                        {
                                            // Keeps the full text, because each printed piece
                                            // overwrites Description on the row. Once the row is
                                            // done, Description holds only the last piece printed.
                                            string strTemp11 = l_FEn[i].Description;
                                            // The split rule depends on the entry code. Code 5
                                            // uses 35-character pieces or a dash, code 4 uses
                                            // 45-character pieces, and any other code splits after
                                            // the first dot.
                                            if (l_FEn[i].EntryCode == 5)
                                            {
                                                // Texts over 75 characters print as three lines:
                                                // characters 0–34, 35–69, and 70 to the end. For
                                                // example, an 80-character text prints pieces of 35,
                                                // 35 and 10.
                                                if (strTemp11.Length > 75)
                                                {
                                                    // The first piece goes through PrintLine with date,
                                                    // mode, voucher, amounts and balance. Later pieces
                                                    // go through PrintLine1, which prints only the
                                                    // indented text.
                                                    string strDiv = l_FEn[i].Description.Substring(0, 35);
                                                    l_FEn[i].Description = strDiv;
                                                    PrintLine(l_FEn[i]);

                                                    // A break fires when the count lands exactly on a
                                                    // multiple of 54. The rows before this one are
                                                    // totalled with FinalTotal false and NextTotal true,
                                                    // then a rule and a fresh header follow. The same
                                                    // slice is then printed again with FinalTotal true
                                                    // and NextTotal false, which gives a balance line
                                                    // with no total line.
                                                    if (lnPlineno % 54 == 0)
                                                    {
                                                        // For example, with lnStart 0 and a break at i 7,
                                                        // rows 0 to 6 are totalled, and the next section
                                                        // starts at row 7. If a break falls on the same row
                                                        // as the previous one, the range is empty and both
                                                        // PrintTotal calls write nothing.
                                                        List<FinancialStatementEntity> _gfilter = l_FEn.GetRange(lnStart, i - lnStart);
                                                        lnStart = i; // Update lnStart for the next section

                                                        PrintTotal(_gfilter
                                                               , lnDrrunning
                                                               , lst_FEn[i].EntryDate
                                                               , _FinancialGridFilter.StartDate
                                                               , _FinancialGridFilter.EndDate
                                                               , _FinanceFilterCriteria.PrintWithoutTxn
                                                               , _FinancialGridFilter.tnOnlyactiveclients
                                                               , false
                                                               , true);

                                                        // Print a line separator
                                                        WritetoFile(1, new string('-', 155) + "\n");

                                                        // The page number moves on before the header is
                                                        // printed, so the new header shows the new page.
                                                        lnPageno = lnPageno + 1;
                                                        PrintHdr(_ClientInfo);
                                                        // Sets the count to 12 after the header, overriding
                                                        // any lines PrintHdr or the first PrintTotal added.
                                                        // The next exact break therefore comes at 54, after
                                                        // 42 more lines.
                                                        lnPlineno = 12;

                                                        // We need to print the total
                                                        PrintTotal(_gfilter
                                                               , lnDrrunning
                                                               , lst_FEn[i].EntryDate
                                                               , _FinancialGridFilter.StartDate
                                                               , _FinancialGridFilter.EndDate
                                                               , _FinanceFilterCriteria.PrintWithoutTxn
                                                               , _FinancialGridFilter.tnOnlyactiveclients
                                                               , true
                                                               , false);

                                                    }

                                                    // Second piece, characters 35 to 69, printed on a
                                                    // continuation line.
                                                    string strDiv1 = strTemp11.Substring(35, 35);
                                                    l_FEn[i].Description = strDiv1;
                                                    PrintLine1(l_FEn[i]);

                                                    // Checked again after the continuation line, because
                                                    // each printed line advances lnPlineno and any one
                                                    // of them can land on a multiple of 54.
                                                    if (lnPlineno % 54 == 0)
                                                    {
                                                        List<FinancialStatementEntity> _gfilter = l_FEn.GetRange(lnStart, i - lnStart);
                                                        lnStart = i; // Update lnStart for the next section
                                                        PrintTotal(_gfilter
                                                              , lnDrrunning
                                                              , lst_FEn[i].EntryDate
                                                              , _FinancialGridFilter.StartDate
                                                              , _FinancialGridFilter.EndDate
                                                              , _FinanceFilterCriteria.PrintWithoutTxn
                                                              , _FinancialGridFilter.tnOnlyactiveclients
                                                              , false
                                                              , true);

                                                        // Print a line separator
                                                        WritetoFile(1, new string('-', 155) + "\n");

                                                        lnPageno = lnPageno + 1;
                                                        PrintHdr(_ClientInfo);
                                                        lnPlineno = 12;

                                                        // We need to print the total
                                                        PrintTotal(_gfilter
                                                            , lnDrrunning
                                                            , lst_FEn[i].EntryDate
                                                            , _FinancialGridFilter.StartDate
                                                            , _FinancialGridFilter.EndDate
                                                            , _FinanceFilterCriteria.PrintWithoutTxn
                                                            , _FinancialGridFilter.tnOnlyactiveclients
                                                            , true
                                                            , false);
                                                    }

                                                    // The rest of the text from character 70. A length
                                                    // over 75 guarantees at least 6 characters here.
                                                    string strDiv2 = strTemp11.Substring(70, strTemp11.Length - 70);
                                                    l_FEn[i].Description = strDiv2;
                                                    PrintLine1(l_FEn[i]);

                                                    // Same break handling after the third piece of the
                                                    // same row. lnStart can already equal i from an
                                                    // earlier break on this row, giving an empty slice.
                                                    if (lnPlineno % 54 == 0)
                                                    {
                                                        List<FinancialStatementEntity> _gfilter = l_FEn.GetRange(lnStart, i - lnStart);
                                                        lnStart = i; // Update lnStart for the next section
                                                        PrintTotal(_gfilter
                                                            , lnDrrunning
                                                            , lst_FEn[i].EntryDate
                                                            , _FinancialGridFilter.StartDate
                                                            , _FinancialGridFilter.EndDate
                                                            , _FinanceFilterCriteria.PrintWithoutTxn
                                                            , _FinancialGridFilter.tnOnlyactiveclients
                                                            , false
                                                            , true);

                                                        // Print a line separator
                                                        WritetoFile(1, new string('-', 155) + "\n");

                                                        lnPageno += 1;
                                                        PrintHdr(_ClientInfo);
                                                        lnPlineno = 12;

                                                        // We need to print the total
                                                        PrintTotal(_gfilter
                                                            , lnDrrunning
                                                            , lst_FEn[i].EntryDate
                                                            , _FinancialGridFilter.StartDate
                                                            , _FinancialGridFilter.EndDate
                                                            , _FinanceFilterCriteria.PrintWithoutTxn
                                                            , _FinancialGridFilter.tnOnlyactiveclients
                                                            , true
                                                            , false);
                                                    }
                                                }
                                                else
                                                {
                                                    // For code 5 texts of 46 to 75 characters, the split
                                                    // point is the first dash. The part before it goes
                                                    // on the main line and the part from the dash onward
                                                    // on a continuation line, so "ABC-DEF" prints "ABC"
                                                    // and then "-DEF".
                                                    int intIndexov = l_FEn[i].Description.IndexOf('-');
                                                    string strDiv = l_FEn[i].Description.Substring(0, intIndexov);
                                                    l_FEn[i].Description = strDiv;
                                                    PrintLine(l_FEn[i]);

                                                    // Break check after the main line of a dash-split
                                                    // entry.
                                                    if (lnPlineno % 54 == 0)
                                                    {
                                                        List<FinancialStatementEntity> _gfilter = l_FEn.GetRange(lnStart, i - lnStart);
                                                        lnStart = i; // Update lnStart for the next section
                                                        PrintTotal(_gfilter
                                                            , lnDrrunning
                                                            , lst_FEn[i].EntryDate
                                                            , _FinancialGridFilter.StartDate
                                                            , _FinancialGridFilter.EndDate
                                                            , _FinanceFilterCriteria.PrintWithoutTxn
                                                            , _FinancialGridFilter.tnOnlyactiveclients
                                                            , false
                                                            , true);

                                                        // Print a line separator
                                                        WritetoFile(1, new string('-', 155) + "\n");

                                                        lnPageno += 1;
                                                        PrintHdr(_ClientInfo);
                                                        lnPlineno = 12;

                                                        // We need to print the total
                                                        PrintTotal(_gfilter
                                                            , lnDrrunning
                                                            , lst_FEn[i].EntryDate
                                                            , _FinancialGridFilter.StartDate
                                                            , _FinancialGridFilter.EndDate
                                                            , _FinanceFilterCriteria.PrintWithoutTxn
                                                            , _FinancialGridFilter.tnOnlyactiveclients
                                                            , true
                                                            , false);
                                                    }

                                                    // The dash itself starts the continuation text,
                                                    // because the substring begins at the dash's index.
                                                    string strDiv1 = strTemp11.Substring(intIndexov, strTemp11.Length - intIndexov);
                                                    l_FEn[i].Description = strDiv1;
                                                    PrintLine1(l_FEn[i]);

                                                    // Break check after the continuation line of a
                                                    // dash-split entry.
                                                    if (lnPlineno % 54 == 0)
                                                    {
                                                        List<FinancialStatementEntity> _gfilter = l_FEn.GetRange(lnStart, i - lnStart);
                                                        lnStart = i; // Update lnStart for the next section
                                                        PrintTotal(_gfilter
                                                            , lnDrrunning
                                                            , lst_FEn[i].EntryDate
                                                            , _FinancialGridFilter.StartDate
                                                            , _FinancialGridFilter.EndDate
                                                            , _FinanceFilterCriteria.PrintWithoutTxn
                                                            , _FinancialGridFilter.tnOnlyactiveclients
                                                            , false
                                                            , true);

                                                        // Print a line separator
                                                        WritetoFile(1, new string('-', 155) + "\n");

                                                        lnPageno = lnPageno + 1;
                                                        PrintHdr(_ClientInfo);
                                                        lnPlineno = 12;

                                                        // We need to print the total
                                                        PrintTotal(_gfilter
                                                            , lnDrrunning
                                                            , lst_FEn[i].EntryDate
                                                            , _FinancialGridFilter.StartDate
                                                            , _FinancialGridFilter.EndDate
                                                            , _FinanceFilterCriteria.PrintWithoutTxn
                                                            , _FinancialGridFilter.tnOnlyactiveclients
                                                            , true
                                                            , false);

                                                    }
                                                }
                                            }
                                            else if (l_FEn[i].EntryCode == 4)
                                            {
                                                // Code 4 texts are cut into 45-character pieces.
                                                // Since this branch needs a description over 45
                                                // characters, there are always at least two pieces.
                                                int length = l_FEn[i].Description.Length;

                                                // The division is done in int before the result is
                                                // converted to decimal, so the value is already
                                                // whole. The remainder check then rounds up. For
                                                // example, 100 characters give 100 / 45 = 2 with
                                                // remainder 10, so k becomes 3: pieces of 45, 45 and
                                                // 10.
                                                decimal temp = length / 45;
                                                int k = (int)Math.Round(temp, MidpointRounding.ToEven);

                                                decimal tmod = length % 45;
                                                if (tmod > 0)
                                                    k++;

                                                // j steps through the start offsets 0, 45, 90 and so
                                                // on, in step with n.
                                                for (int n = 0, j = 0; n < k; n++, j = j + 45)
                                                {
                                                    // The first piece goes on the main line with date
                                                    // and amounts. It is cut from Description, which
                                                    // still holds the full text at this point.
                                                    if (n == 0)
                                                    {
                                                        string strFirstLine = l_FEn[i].Description.Substring(j, 45);
                                                        l_FEn[i].Description = strFirstLine;
                                                        PrintLine(l_FEn[i]);

                                                        // Break check after the main line of a code 4 entry.
                                                        if (lnPlineno % 54 == 0)
                                                        {
                                                            List<FinancialStatementEntity> _gfilter = l_FEn.GetRange(lnStart, i - lnStart);
                                                            lnStart = i; // Update lnStart for the next section
                                                            PrintTotal(_gfilter
                                                                , lnDrrunning
                                                                , lst_FEn[i].EntryDate
                                                                , _FinancialGridFilter.StartDate
                                                                , _FinancialGridFilter.EndDate
                                                                , _FinanceFilterCriteria.PrintWithoutTxn
                                                                , _FinancialGridFilter.tnOnlyactiveclients
                                                                , false
                                                                , true);

                                                            // Print a line separator
                                                            WritetoFile(1, new string('-', 155) + "\n");

                                                            lnPageno = lnPageno + 1;
                                                            PrintHdr(_ClientInfo);
                                                            lnPlineno = 12;

                                                            // We need to print the total
                                                            PrintTotal(_gfilter
                                                                , lnDrrunning
                                                                , lst_FEn[i].EntryDate
                                                                , _FinancialGridFilter.StartDate
                                                                , _FinancialGridFilter.EndDate
                                                                , _FinanceFilterCriteria.PrintWithoutTxn
                                                                , _FinancialGridFilter.tnOnlyactiveclients
                                                                , true
                                                                , false);
                                                        }
                                                    }
                                                    else if (n > k - 2)
                                                    {
                                                        // Only the final piece, n = k - 1, reaches here. It
                                                        // takes everything from offset j to the end, for
                                                        // example from offset 90 in a 100-character text.
                                                        if (n == k - 1)
                                                        {
                                                            // Cut from strTemp11, because Description was
                                                            // already overwritten by the first piece.
                                                            string strLastLine = strTemp11.Substring(j);
                                                            l_FEn[i].Description = strLastLine;
                                                            PrintLine1(l_FEn[i]);

                                                            // Break check after the last piece of a code 4
                                                            // entry.
                                                            if (lnPlineno % 54 == 0)
                                                            {
                                                                List<FinancialStatementEntity> _gfilter = l_FEn.GetRange(lnStart, i - lnStart);
                                                                lnStart = i; // Update lnStart for the next section
                                                                PrintTotal(_gfilter
                                                                    , lnDrrunning
                                                                    , lst_FEn[i].EntryDate
                                                                    , _FinancialGridFilter.StartDate
                                                                    , _FinancialGridFilter.EndDate
                                                                    , _FinanceFilterCriteria.PrintWithoutTxn
                                                                    , _FinancialGridFilter.tnOnlyactiveclients
                                                                    , false
                                                                    , true);

                                                                // Print a line separator
                                                                WritetoFile(1, new string('-', 155) + "\n");

                                                                lnPageno = lnPageno + 1;
                                                                PrintHdr(_ClientInfo);
                                                                lnPlineno = 12;

                                                                // We need to print the total
                                                                PrintTotal(_gfilter
                                                                    , lnDrrunning
                                                                    , lst_FEn[i].EntryDate
                                                                    , _FinancialGridFilter.StartDate
                                                                    , _FinancialGridFilter.EndDate
                                                                    , _FinanceFilterCriteria.PrintWithoutTxn
                                                                    , _FinancialGridFilter.tnOnlyactiveclients
                                                                    , true
                                                                    , false);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Middle pieces, n from 1 to k - 2, are exactly 45
                                                        // characters. With k = 3, only n = 1 comes here.
                                                        string strMidLines = strTemp11.Substring(j, 45);
                                                        l_FEn[i].Description = strMidLines;
                                                        PrintLine1(l_FEn[i]);

                                                        // Break check after each middle piece. A long
                                                        // narration can cross a page boundary partway
                                                        // through its own lines.
                                                        if (lnPlineno % 54 == 0)
                                                        {
                                                            List<FinancialStatementEntity> _gfilter = l_FEn.GetRange(lnStart, i - lnStart);
                                                            lnStart = i; // Update lnStart for the next section
                                                            PrintTotal(_gfilter
                                                                , lnDrrunning
                                                                , lst_FEn[i].EntryDate
                                                                , _FinancialGridFilter.StartDate
                                                                , _FinancialGridFilter.EndDate
                                                                , _FinanceFilterCriteria.PrintWithoutTxn
                                                                , _FinancialGridFilter.tnOnlyactiveclients
                                                                , false
                                                                , true);

                                                            // Print a line separator
                                                            WritetoFile(1, new string('-', 155) + "\n");

                                                            lnPageno = lnPageno + 1;
                                                            PrintHdr(_ClientInfo);
                                                            lnPlineno = 12;

                                                            // We need to print the total
                                                            PrintTotal(_gfilter
                                                                , lnDrrunning
                                                                , lst_FEn[i].EntryDate
                                                                , _FinancialGridFilter.StartDate
                                                                , _FinancialGridFilter.EndDate
                                                                , _FinanceFilterCriteria.PrintWithoutTxn
                                                                , _FinancialGridFilter.tnOnlyactiveclients
                                                                , true
                                                                , false);

                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Other codes split after the first dot, and the
                                                // main line shows the text up to and including that
                                                // dot. For example, "Ref no. 1234 paid" prints "Ref
                                                // no." and then " 1234 paid".
                                                int indexOfFirstDot = l_FEn[i].Description.IndexOf('.');
                                                // A dot at index 0, or no dot at all (index -1),
                                                // uses the fixed 35-character split in the else
                                                // branch instead.
                                                if (indexOfFirstDot > 0)
                                                {

                                                    // Moving one past the dot keeps the dot with the
                                                    // first piece and starts the remainder after it.
                                                    indexOfFirstDot++;
                                                    string strFirstLine1 = l_FEn[i].Description.Substring(0, indexOfFirstDot);
                                                    l_FEn[i].Description = strFirstLine1;
                                                    PrintLine(l_FEn[i]);

                                                    // Break check after the main line of a dot-split
                                                    // entry.
                                                    if (lnPlineno % 54 == 0)
                                                    {
                                                        List<FinancialStatementEntity> _gfilter = l_FEn.GetRange(lnStart, i - lnStart);
                                                        lnStart = i; // Update lnStart for the next section
                                                        PrintTotal(_gfilter
                                                            , lnDrrunning
                                                            , lst_FEn[i].EntryDate
                                                            , _FinancialGridFilter.StartDate
                                                            , _FinancialGridFilter.EndDate
                                                            , _FinanceFilterCriteria.PrintWithoutTxn
                                                            , _FinancialGridFilter.tnOnlyactiveclients
                                                            , false
                                                            , true);

                                                        // Print a line separator
                                                        WritetoFile(1, new string('-', 155) + "\n");

                                                        lnPageno = lnPageno + 1;
                                                        PrintHdr(_ClientInfo);
                                                        lnPlineno = 12;

                                                        // We need to print the total
                                                        PrintTotal(_gfilter
                                                                 , lnDrrunning
                                                                 , lst_FEn[i].EntryDate
                                                                 , _FinancialGridFilter.StartDate
                                                                 , _FinancialGridFilter.EndDate
                                                                 , _FinanceFilterCriteria.PrintWithoutTxn
                                                                 , _FinancialGridFilter.tnOnlyactiveclients
                                                                 , true
                                                                 , false);
                                                    }

                                                    // The remainder after the dot. Over 35 characters it
                                                    // takes two continuation lines, the first of 35
                                                    // characters and the second with the rest. Otherwise
                                                    // it takes one line.
                                                    string SecondTempStr = strTemp11.Substring(indexOfFirstDot, strTemp11.Length - indexOfFirstDot);
                                                    if (SecondTempStr.Length > 35)
                                                    {
                                                        string strDiv = SecondTempStr.Substring(0, 35);
                                                        l_FEn[i].Description = strDiv;
                                                        PrintLine1(l_FEn[i]);

                                                        // Break check after the first continuation piece of
                                                        // the remainder.
                                                        if (lnPlineno % 54 == 0)
                                                        {
                                                            List<FinancialStatementEntity> _gfilter = l_FEn.GetRange(lnStart, i - lnStart);
                                                            lnStart = i; // Update lnStart for the next section
                                                            PrintTotal(_gfilter
                                                                , lnDrrunning
                                                                , lst_FEn[i].EntryDate
                                                                , _FinancialGridFilter.StartDate
                                                                , _FinancialGridFilter.EndDate
                                                                , _FinanceFilterCriteria.PrintWithoutTxn
                                                                , _FinancialGridFilter.tnOnlyactiveclients
                                                                , false
                                                                , true);

                                                            // Print a line separator
                                                            WritetoFile(1, new string('-', 155) + "\n");

                                                            lnPageno = lnPageno + 1;
                                                            PrintHdr(_ClientInfo);
                                                            lnPlineno = 12;

                                                            // We need to print the total
                                                            PrintTotal(_gfilter
                                                                , lnDrrunning
                                                                , lst_FEn[i].EntryDate
                                                                , _FinancialGridFilter.StartDate
                                                                , _FinancialGridFilter.EndDate
                                                                , _FinanceFilterCriteria.PrintWithoutTxn
                                                                , _FinancialGridFilter.tnOnlyactiveclients
                                                                , true
                                                                , false);
                                                        }

                                                        // Everything past the first 35 characters of the
                                                        // remainder goes on this single line, however long
                                                        // it is.
                                                        string strDiv1 = SecondTempStr.Substring(35);
                                                        l_FEn[i].Description = strDiv1;
                                                        PrintLine1(l_FEn[i]);

                                                        // Break check after the second continuation piece of
                                                        // the remainder.
                                                        if (lnPlineno % 54 == 0)
                                                        {
                                                            List<FinancialStatementEntity> _gfilter = l_FEn.GetRange(lnStart, i - lnStart);
                                                            lnStart = i; // Update lnStart for the next section
                                                            PrintTotal(_gfilter
                                                                , lnDrrunning
                                                                , lst_FEn[i].EntryDate
                                                                , _FinancialGridFilter.StartDate
                                                                , _FinancialGridFilter.EndDate
                                                                , _FinanceFilterCriteria.PrintWithoutTxn
                                                                , _FinancialGridFilter.tnOnlyactiveclients
                                                                , false
                                                                , true);

                                                            // Print a line separator
                                                            WritetoFile(1, new string('-', 155) + "\n");

                                                            lnPageno = lnPageno + 1;
                                                            PrintHdr(_ClientInfo);
                                                            lnPlineno = 12;

                                                            // We need to print the total
                                                            PrintTotal(_gfilter
                                                                , lnDrrunning
                                                                , lst_FEn[i].EntryDate
                                                                , _FinancialGridFilter.StartDate
                                                                , _FinancialGridFilter.EndDate
                                                                , _FinanceFilterCriteria.PrintWithoutTxn
                                                                , _FinancialGridFilter.tnOnlyactiveclients
                                                                , true
                                                                , false);

                                                        }
                                                    }
                                                    else
                                                    {
                                                        // The whole remainder, 35 characters or fewer, fits
                                                        // on one continuation line.
                                                        l_FEn[i].Description = SecondTempStr;
                                                        PrintLine1(l_FEn[i]);

                                                        // Break check after the only continuation line of a
                                                        // short remainder.
                                                        if (lnPlineno % 54 == 0)
                                                        {
                                                            List<FinancialStatementEntity> _gfilter = l_FEn.GetRange(lnStart, i - lnStart);
                                                            lnStart = i; // Update lnStart for the next section
                                                            PrintTotal(_gfilter
                                                                , lnDrrunning
                                                                , lst_FEn[i].EntryDate
                                                                , _FinancialGridFilter.StartDate
                                                                , _FinancialGridFilter.EndDate
                                                                , _FinanceFilterCriteria.PrintWithoutTxn
                                                                , _FinancialGridFilter.tnOnlyactiveclients
                                                                , false
                                                                , true);

                                                            // Print a line separator
                                                            WritetoFile(1, new string('-', 155) + "\n");

                                                            lnPageno += 1;
                                                            PrintHdr(_ClientInfo);
                                                            lnPlineno = 12;

                                                            // We need to print the total
                                                            PrintTotal(_gfilter
                                                                , lnDrrunning
                                                                , lst_FEn[i].EntryDate
                                                                , _FinancialGridFilter.StartDate
                                                                , _FinancialGridFilter.EndDate
                                                                , _FinanceFilterCriteria.PrintWithoutTxn
                                                                , _FinancialGridFilter.tnOnlyactiveclients
                                                                , true
                                                                , false);

                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Without a usable dot, the first 35 characters go
                                                    // on the main line. The text is already known to be
                                                    // over 45 characters, so this cut always fits.
                                                    string SecondTempStr = l_FEn[i].Description.Substring(0, 35);
                                                    l_FEn[i].Description = SecondTempStr;
                                                    PrintLine(l_FEn[i]);

                                                    // Break check after the main line of a fixed-split
                                                    // entry.
                                                    if (lnPlineno % 54 == 0)
                                                    {
                                                        List<FinancialStatementEntity> _gfilter = l_FEn.GetRange(lnStart, i - lnStart);
                                                        lnStart = i; // Update lnStart for the next section
                                                        PrintTotal(_gfilter
                                                            , lnDrrunning
                                                            , lst_FEn[i].EntryDate
                                                            , _FinancialGridFilter.StartDate
                                                            , _FinancialGridFilter.EndDate
                                                            , _FinanceFilterCriteria.PrintWithoutTxn
                                                            , _FinancialGridFilter.tnOnlyactiveclients
                                                            , false
                                                            , true);

                                                        // Print a line separator
                                                        WritetoFile(1, new string('-', 155) + "\n");

                                                        lnPageno = lnPageno + 1;
                                                        PrintHdr(_ClientInfo);
                                                        lnPlineno = 12;

                                                        // We need to print the total
                                                        PrintTotal(_gfilter
                                                            , lnDrrunning
                                                            , lst_FEn[i].EntryDate
                                                            , _FinancialGridFilter.StartDate
                                                            , _FinancialGridFilter.EndDate
                                                            , _FinanceFilterCriteria.PrintWithoutTxn
                                                            , _FinancialGridFilter.tnOnlyactiveclients
                                                            , true
                                                            , false);

                                                    }

                                                    // At 70 characters or more, the pieces are
                                                    // characters 35–69 and 70 to the end. Under 70,
                                                    // everything from character 35 goes on one line.
                                                    // Blank pieces are not printed, so trailing spaces
                                                    // do not produce empty continuation lines.
                                                    if (strTemp11.Length >= 70)
                                                    {
                                                        string SecondTempStr1 = strTemp11.Substring(35, 35);
                                                        if (!string.IsNullOrWhiteSpace(SecondTempStr1))
                                                        {
                                                            l_FEn[i].Description = SecondTempStr1;
                                                            PrintLine1(l_FEn[i]);

                                                            // Break check after the middle piece, reached only
                                                            // when that piece is not blank.
                                                            if (lnPlineno % 54 == 0)
                                                            {
                                                                List<FinancialStatementEntity> _gfilter = l_FEn.GetRange(lnStart, i - lnStart);
                                                                lnStart = i; // Update lnStart for the next section
                                                                PrintTotal(_gfilter
                                                                    , lnDrrunning
                                                                    , lst_FEn[i].EntryDate
                                                                    , _FinancialGridFilter.StartDate
                                                                    , _FinancialGridFilter.EndDate
                                                                    , _FinanceFilterCriteria.PrintWithoutTxn
                                                                    , _FinancialGridFilter.tnOnlyactiveclients
                                                                    , false
                                                                    , true);

                                                                // Print a line separator
                                                                WritetoFile(1, new string('-', 155) + "\n");

                                                                lnPageno = lnPageno + 1;
                                                                PrintHdr(_ClientInfo);
                                                                lnPlineno = 12;

                                                                // We need to print the total
                                                                PrintTotal(_gfilter
                                                                    , lnDrrunning
                                                                    , lst_FEn[i].EntryDate
                                                                    , _FinancialGridFilter.StartDate
                                                                    , _FinancialGridFilter.EndDate
                                                                    , _FinanceFilterCriteria.PrintWithoutTxn
                                                                    , _FinancialGridFilter.tnOnlyactiveclients
                                                                    , true
                                                                    , false);

                                                            }
                                                        }

                                                        // At exactly 70 characters this piece is empty, so
                                                        // the blank check skips it.
                                                        string SecondTempStr2 = strTemp11.Substring(70, strTemp11.Length - 70);
                                                        if (!string.IsNullOrWhiteSpace(SecondTempStr2))
                                                        {
                                                            l_FEn[i].Description = SecondTempStr2;
                                                            PrintLine1(l_FEn[i]);

                                                            // Break check after the last piece, reached only
                                                            // when that piece is not blank.
                                                            if (lnPlineno % 54 == 0)
                                                            {
                                                                List<FinancialStatementEntity> _gfilter = l_FEn.GetRange(lnStart, i - lnStart);
                                                                lnStart = i; // Update lnStart for the next section
                                                                PrintTotal(_gfilter
                                                                    , lnDrrunning
                                                                    , lst_FEn[i].EntryDate
                                                                    , _FinancialGridFilter.StartDate
                                                                    , _FinancialGridFilter.EndDate
                                                                    , _FinanceFilterCriteria.PrintWithoutTxn
                                                                    , _FinancialGridFilter.tnOnlyactiveclients
                                                                    , false
                                                                    , true);

                                                                // Print a line separator
                                                                WritetoFile(1, new string('-', 155) + "\n");

                                                                lnPageno = lnPageno + 1;
                                                                PrintHdr(_ClientInfo);
                                                                lnPlineno = 12;

                                                                // We need to print the total
                                                                PrintTotal(_gfilter
                                                                    , lnDrrunning
                                                                    , lst_FEn[i].EntryDate
                                                                    , _FinancialGridFilter.StartDate
                                                                    , _FinancialGridFilter.EndDate
                                                                    , _FinanceFilterCriteria.PrintWithoutTxn
                                                                    , _FinancialGridFilter.tnOnlyactiveclients
                                                                    , true
                                                                    , false);

                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Texts of 46 to 69 characters leave 11 to 34
                                                        // characters for this single continuation line.
                                                        string SecondTempStr1 = strTemp11.Substring(35);
                                                        if (!string.IsNullOrWhiteSpace(SecondTempStr1))
                                                        {
                                                            l_FEn[i].Description = SecondTempStr1;
                                                            PrintLine1(l_FEn[i]);

                                                            // Break check after the single continuation line of
                                                            // a fixed-split entry.
                                                            if (lnPlineno % 54 == 0)
                                                            {
                                                                List<FinancialStatementEntity> _gfilter = l_FEn.GetRange(lnStart, i - lnStart);
                                                                lnStart = i; // Update lnStart for the next section
                                                                PrintTotal(_gfilter
                                                                    , lnDrrunning
                                                                    , lst_FEn[i].EntryDate
                                                                    , _FinancialGridFilter.StartDate
                                                                    , _FinancialGridFilter.EndDate
                                                                    , _FinanceFilterCriteria.PrintWithoutTxn
                                                                    , _FinancialGridFilter.tnOnlyactiveclients
                                                                    , false
                                                                    , true);

                                                                // Print a line separator
                                                                WritetoFile(1, new string('-', 155) + "\n");

                                                                lnPageno = lnPageno + 1;
                                                                PrintHdr(_ClientInfo);
                                                                lnPlineno = 12;

                                                                // We need to print the total
                                                                PrintTotal(_gfilter
                                                                    , lnDrrunning
                                                                    , lst_FEn[i].EntryDate
                                                                    , _FinancialGridFilter.StartDate
                                                                    , _FinancialGridFilter.EndDate
                                                                    , _FinanceFilterCriteria.PrintWithoutTxn
                                                                    , _FinancialGridFilter.tnOnlyactiveclients
                                                                    , true
                                                                    , false);

                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A description of 45 characters or fewer on the
                                            // wrapping path prints as one line with no
                                            // continuation.
                                            PrintLine(l_FEn[i]);

                                            // Break check for the one-line entry on the wrapping
                                            // path.
                                            if (lnPlineno % 54 == 0)
                                            {
                                                List<FinancialStatementEntity> _gfilter = l_FEn.GetRange(lnStart, i - lnStart);
                                                lnStart = i; // Update lnStart for the next section
                                                PrintTotal(_gfilter
                                                    , lnDrrunning
                                                    , lst_FEn[i].EntryDate
                                                    , _FinancialGridFilter.StartDate
                                                    , _FinancialGridFilter.EndDate
                                                    , _FinanceFilterCriteria.PrintWithoutTxn
                                                    , _FinancialGridFilter.tnOnlyactiveclients
                                                    , false
                                                    , true);

                                                // Print a line separator
                                                WritetoFile(1, new string('-', 155) + "\n");

                                                lnPageno = lnPageno + 1;
                                                PrintHdr(_ClientInfo);
                                                lnPlineno = 12;

                                                // We need to print the total
                                                PrintTotal(_gfilter
                                                    , lnDrrunning
                                                    , lst_FEn[i].EntryDate
                                                    , _FinancialGridFilter.StartDate
                                                    , _FinancialGridFilter.EndDate
                                                    , _FinanceFilterCriteria.PrintWithoutTxn
                                                    , _FinancialGridFilter.tnOnlyactiveclients
                                                    , true
                                                    , false);

                                            }
                                        }
                                    }
                                    else
                                    {
                                        // In single-line mode, PrintLine cuts the description to
                                        // its first 45 characters, so nothing after that is
                                        // printed.
                                        PrintLine(l_FEn[i]);

                                        // Break check in single-line mode. Here every row adds
                                        // exactly one line, so the count reaches each multiple of
                                        // 54 exactly.
                                        if (lnPlineno % 54 == 0)
                                        {
                                            List<FinancialStatementEntity> _gfilter = l_FEn.GetRange(lnStart, i - lnStart);
                                            lnStart = i; // Update lnStart for the next section
                                            PrintTotal(_gfilter
                                                , lnDrrunning
                                                , lst_FEn[i].EntryDate
                                                , _FinancialGridFilter.StartDate
                                                , _FinancialGridFilter.EndDate
                                                , _FinanceFilterCriteria.PrintWithoutTxn
                                                , _FinancialGridFilter.tnOnlyactiveclients
                                                , false
                                                , true);

                                            // Print a line separator
                                            WritetoFile(1, new string('-', 155) + "\n");

                                            lnPageno += 1;
                                            PrintHdr(_ClientInfo);
                                            lnPlineno = 12;

                                            // We need to print the total
                                            PrintTotal(_gfilter
                                                , lnDrrunning
                                                , lst_FEn[i].EntryDate
                                                , _FinancialGridFilter.StartDate
                                                , _FinancialGridFilter.EndDate
                                                , _FinanceFilterCriteria.PrintWithoutTxn
                                                , _FinancialGridFilter.tnOnlyactiveclients
                                                , true
                                                , false);

                                        }
                                    }
                                }

                                // Whenever there any records to print we need print the closing balance
                                PrintTotal(l_FEn,
                                    lnDrrunning,
                                    _FinancialGridFilter.EndDate,
                                    _FinancialGridFilter.StartDate,
                                    _FinancialGridFilter.EndDate,
                                    _FinanceFilterCriteria.PrintWithoutTxn,
                                    _FinancialGridFilter.tnOnlyactiveclients,
                                    true,
                                    true);
                            }
                        }
                    }
                    else
                    {
                        // If only we have print optnion then only print the account
                        if (_FinanceFilterCriteria.PrintWithoutTxn == 1)
                        {
                            // Used only when no statement rows came back and PrintWithoutTxn is 1.
                            // Each client gets a one-row list holding an opening-balance row built
                            // here, and the list is replaced after each client.
                            List<FinancialStatementEntity> lst_Opening = new List<FinancialStatementEntity>();


                            // Walks every entry of _ClientMaster, not the distinct pairs used in
                            // the transaction path, so a code listed twice prints twice.
                            for (int i = 0; i < _ClientMaster.Count; i++)
                            {

                                // Single quotes in the code are doubled before it is embedded in
                                // the condition, so a code AB'C becomes 'AB''C'.
                                string lcNewWhere1 = string.Format("OOWNCODE = '{0}'", (Convert.ToString(_ClientMaster[i].OOWNCODE) ?? string.Empty).Replace("'", "''"));
                                // Only the TOTALNET column of the first returned row is read for
                                // this client.
                                DataTable dtOpening = new bllFinanceScreen(CurrUserObj).getOpeningBalance(lcNewWhere1, _FinanceFilterCriteria.IncludeMargin, _ClientMaster[i].OOWNCODE, _FinancialGridFilter.strMain, _FinancialGridFilter.StartDate);

                                // A client with no opening row prints nothing at all, not even a
                                // header.
                                if (dtOpening.Rows.Count > 0)
                                {
                                    FinancialStatementEntity _newrow = new FinancialStatementEntity();
                                    _newrow.ClientCode = _ClientMaster[i].OOWNCODE;
                                    _newrow.EntryDate = _FinancialGridFilter.StartDate;
                                    // Labelled as a credit by default, and switched to a debit
                                    // label below when FinalAmt is positive.
                                    _newrow.Description = "Opening Credit Balance : ";
                                    _newrow.ModeType = "opening";
                                    _newrow.Voucher = "";
                                    _newrow.ChequeName = "";

                                    if (dtOpening.Rows[0]["TOTALNET"] != DBNull.Value)
                                    {
                                        // A negative TOTALNET is shown as a positive credit
                                        // amount, while FinalAmt keeps the sign. For example, -500
                                        // gives CrAmt 500 and FinalAmt -500, while 500 gives DrAmt
                                        // 500 and FinalAmt 500.
                                        if (Convert.ToDouble(dtOpening.Rows[0]["TOTALNET"]) < 0)
                                        {
                                            _newrow.CrAmt = Convert.ToDouble(dtOpening.Rows[0]["TOTALNET"]) * -1;
                                            _newrow.FinalAmt = Convert.ToDouble(dtOpening.Rows[0]["TOTALNET"]);
                                        }
                                        else
                                        {
                                            _newrow.DrAmt = Convert.ToDouble(dtOpening.Rows[0]["TOTALNET"]);
                                            _newrow.FinalAmt = Convert.ToDouble(dtOpening.Rows[0]["TOTALNET"]);
                                        }
                                    }
                                    else
                                    {
                                        // A null TOTALNET gives zero amounts, so the credit label
                                        // stays.
                                        _newrow.DrAmt = 0;
                                        _newrow.FinalAmt = 0;
                                        _newrow.CrAmt = 0;

                                    }
                                    // Only a strictly positive balance gets the debit label, so
                                    // zero stays labelled as credit.
                                    if (_newrow.FinalAmt > 0)
                                        _newrow.Description = "Opening Debit Balance : ";

                                    lst_Opening.Add(_newrow);

                                    // The same page-break check as in the transaction path, made
                                    // before this client's header.
                                    if (lnPlineno >= lnPgbreak)
                                    {
                                        Printfooter();
                                        lnPageno += 1;
                                        PrintHdr(_ClientMaster[i]);
                                        lnPlineno = 12;
                                    }

                                    // Printed for every client with an opening row, even right
                                    // after the header printed by the break above.
                                    PrintHdr(_ClientMaster[i]);

                                    // Counts one line for the header before PrintLine adds one for
                                    // the opening row.
                                    lnPlineno = (lnPlineno + 1);
                                    PrintLine(lst_Opening[0]);

                                    // The balance passed is TOTALNET itself, or 0 when it is null.
                                    // FinalTotal and NextTotal are both true, so a net balance
                                    // line and a total line follow the opening row.
                                    PrintTotal(lst_Opening, dtOpening.Rows[0]["TOTALNET"] != DBNull.Value ? Convert.ToDouble(dtOpening.Rows[0]["TOTALNET"]) : 0
                                        , _FinancialGridFilter.EndDate,
                                        _FinancialGridFilter.StartDate,
                                        _FinancialGridFilter.EndDate,
                                        _FinanceFilterCriteria.PrintWithoutTxn,
                                        _FinancialGridFilter.tnOnlyactiveclients, true, true);

                                    // A fresh list for the next client keeps lst_Opening[0] above
                                    // pointing at the current client's row.
                                    lst_Opening = new List<FinancialStatementEntity>();
                                }
                            }


                        }

                    }

                    // When the special message is not blank, it follows all clients of this copy,
                    // followed by a 156-dash rule.
                    if (!string.IsNullOrWhiteSpace(_FinanceFilterCriteria.SplMsg))
                    {
                        WritetoFile(1, _FinanceFilterCriteria.SplMsg);
                        WritetoFile(1, new string('-', 156) + "\n");
                    }

                    // When tnFinanceDematDos is 1, the demat report is appended to every copy,
                    // after the ledger and before the copy's final footer.
                    if (_FinancialGridFilter.tnFinanceDematDos == 1)
                    {
                        List<string> filenames = new List<string>();

                        // Built from strSub followed by EXG\Dematmast, and passed to the demat
                        // call below.
                        string lcNewFname = _FinancialGridFilter.strSub + @"EXG\Dematmast";
                        // Set to 2 on the shared criteria before the call, and it stays 2 for the
                        // rest of this instance's use.
                        _FinanceFilterCriteria.FileType = 2;

                        // The returned set may hold HoldingDetails and beneficiaryholding tables,
                        // and each one is handled below only when present.
                        DataSet loDataSet2 = new BLLClientDematConf(CurrUserObj).getFinDematTransaction(
                                                _FinanceFilterCriteria.DataCriteria,
                                    _FinanceFilterCriteria.StartDate,
                                    _FinanceFilterCriteria.EndDate,
                                    _FinanceFilterCriteria.IncludeBeneficiary,
                                    _FinanceFilterCriteria.FDEntireExchange,
                                    _FinanceFilterCriteria.FDExchange,
                                    _FinanceFilterCriteria.ConfirmStatement,
                                    _FinanceFilterCriteria.FileType,
                                    _FinanceFilterCriteria.NoOfCopies,
                                    _FinanceFilterCriteria.FileName,
                                    _FinanceFilterCriteria.FromName,
                                    _FinanceFilterCriteria.ToName,
                                    _FinanceFilterCriteria.ClientNameFrom,
                                    _FinanceFilterCriteria.ClientNameTo,
                                    _FinanceFilterCriteria.UDSString,
                                    _FinanceFilterCriteria.redAlpha,
                                    _FinanceFilterCriteria.RangeSelected,
                                    _FinanceFilterCriteria.UDSSelected,
                                    _FinanceFilterCriteria.EntAcc,
                                    _FinanceFilterCriteria.AlphaSel,
                                    _FinancialGridFilter.tnOnlyactiveclients,
                                    out filenames,
                                    lcNewFname,
                                    _FinanceFilterCriteria.SendOutPutTo, 0, "");


                        // The exchange parameter table feeds the exchange and registration lines
                        // in the demat section header.
                        DataTable exToClientParam = new DAL.dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "EXCHPARA", "", "", "");

                        // Each list stays null when its source table is missing. PrintBody2 checks
                        // loDataTable1 and loExchSetupParm for null before using them.
                        List<ClientDematDetails> lst_SHoldingDetails = null;

                        List<beneficiaryholdingSC> lst_beneficiary = null;

                        List<GetExcWiseSetupParam> lst_ExcSetupParm = null;

                        // To Avoid Missing Columns
                        if (loDataSet2.Tables.Contains("HoldingDetails"))
                        {
                            // Renames the HoldingDetails columns to the C- and N-prefixed names
                            // before the table is passed to FillDemattransactionSC. The same names
                            // are then read as properties in PrintBody2.
                            loDataSet2.Tables["HoldingDetails"].Columns["CLIENTCODE"].ColumnName = "CCLIENTCODE";
                            loDataSet2.Tables["HoldingDetails"].Columns["DEMATTYPE"].ColumnName = "NDEMATTYPE";
                            loDataSet2.Tables["HoldingDetails"].Columns["DTRANDATE"].ColumnName = "DTRANSFERDATE";
                            loDataSet2.Tables["HoldingDetails"].Columns["BOOKTYPE"].ColumnName = "CBOOKTYPE";
                            loDataSet2.Tables["HoldingDetails"].Columns["CompCode"].ColumnName = "CSCRIPCODE";
                            loDataSet2.Tables["HoldingDetails"].Columns["ScripName"].ColumnName = "CSCRIPNAME";
                            loDataSet2.Tables["HoldingDetails"].Columns["ISINNO"].ColumnName = "CISINCODE";
                            loDataSet2.Tables["HoldingDetails"].Columns["DIRCLIENTCODE"].ColumnName = "CDIRECTCLIENTCODE";
                            loDataSet2.Tables["HoldingDetails"].Columns["DIRCLIENTNAME"].ColumnName = "CDIRECTNAME";
                            loDataSet2.Tables["HoldingDetails"].Columns["DPCODE"].ColumnName = "CDPCODE";
                            loDataSet2.Tables["HoldingDetails"].Columns["DPID"].ColumnName = "CDPID";
                            loDataSet2.Tables["HoldingDetails"].Columns["TRANSFERFLAG"].ColumnName = "CTRANSFERFLAG";
                            loDataSet2.Tables["HoldingDetails"].Columns["RECEIVEDINSLIP"].ColumnName = "CRECDEPOSITORY";
                            lst_SHoldingDetails = new BLLClientDematConf(CurrUserObj).FillDemattransactionSC(loDataSet2.Tables["HoldingDetails"]);
                        }

                        // Balance Report
                        if (loDataSet2.Tables.Contains("beneficiaryholding"))
                        {
                            // The balance rows become the opening-balance block printed for each
                            // client in PrintBody2.
                            lst_beneficiary = new BLLClientDematConf(CurrUserObj).FillbeneficiaryholdingSC(loDataSet2.Tables["beneficiaryholding"]);
                        }

                        // A null parameter table leaves lst_ExcSetupParm null, and the demat
                        // header then prints only the period line.
                        if (exToClientParam != null)
                            lst_ExcSetupParm = new BLLClientDematConf(CurrUserObj).FillExcWiseSetupParam(exToClientParam);

                        // PrintBody2 runs its own copies loop, so it is given a single copy inside
                        // each copy of this one, and it resets the page and line counters.
                        var lnSavedCopies = tnTotcopies;
                        tnTotcopies = 1;
                        PrintBody2(lst_SHoldingDetails, lst_beneficiary, lst_ExcSetupParm);
                        // Restored right after the call, so the outer copies loop keeps its full
                        // count.
                        tnTotcopies = lnSavedCopies;
                    }

                    // Closes each copy with a 156-dash rule.
                    Printfooter();

                }

                // Flushed before closing so buffered lines reach the output. Nothing in this class
                // writes through SW after this point.
                SW.Flush();
                SW.Close();
            }

            /// <summary>
            /// The PrintLine
            /// </summary>
            /// <param name="pl">The <see cref="FinancialStatementEntity"/></param>
            private void PrintLine(FinancialStatementEntity pl)
            {
                // Counts the line before writing it, so the caller's modulo-54 check includes this
                // line.
                lnPlineno++;
                string lcDramount;
                string lcCramount;

                // Zero or negative amounts print as 17 blanks. The debit text is padded but not
                // cut, so a value wider than 17 characters pushes the later columns to the right.
                if (pl.DrAmt > 0)
                    lcDramount = string.Format("{0:n2}", Convert.ToDouble(pl.DrAmt)).PadLeft(17);
                else
                    lcDramount = "".PadLeft(17).Substring(0, 17);

                // The credit text is padded and then cut to its first 17 characters.
                if (pl.CrAmt > 0)
                    lcCramount = string.Format("{0:n2}", Convert.ToDouble(pl.CrAmt)).PadLeft(17).Substring(0, 17);
                else
                    lcCramount = "".PadLeft(17).Substring(0, 17);

                // The fixed columns are date 12, mode 6, voucher 15, cheque 11, description 45,
                // debit 17 and credit 17, then the balance. A positive balance fills a 15-wide
                // field. Zero or negative prints its absolute value right-aligned in 30, which
                // places it 15 characters further right.
                string lcPartlne = Convert.ToString(pl.EntryDate.ToString("dd/MM/yy")).Trim().PadRight(12).Substring(0, 12)
                    + pl.ModeType.PadRight(6).Substring(0, 6)
                    + Convert.ToString(pl.Voucher).Trim().PadRight(15).Substring(0, 15)
                    + Convert.ToString(pl.ChequeName).Trim().PadRight(11).Substring(0, 11)
                    + Convert.ToString(pl.Description).Trim().PadRight(45).Substring(0, 45)
                    + lcDramount
                    + lcCramount
                    + (pl.FinalAmt > 0 ? string.Format("{0:n2}", Convert.ToDouble(pl.FinalAmt)).PadLeft(15).Substring(0, 15) : string.Format("{0:n2}", Convert.ToDouble(pl.FinalAmt * -1)).PadLeft(30));

                lcPartlne = lcPartlne + "\n";
                WritetoFile(lnSameLine, lcPartlne);
            }

            /// <summary>
            /// The PrintLine1
            /// </summary>
            /// <param name="pl">The <see cref="FinancialStatementEntity"/></param>
            private void PrintLine1(FinancialStatementEntity pl)
            {
                // The 44 spaces match 12 + 6 + 15 + 11, so continuation text starts in the same
                // column as the description in PrintLine. It is not cut to 45, so a piece wider
                // than 45 runs into the amount area.
                string lcPartlne = Convert.ToString("".PadLeft(44)) + pl.Description;
                lcPartlne = lcPartlne + "\n";
                WritetoFile(lnSameLine, lcPartlne);
                // Counted after writing, unlike PrintLine. Either way, the count includes this
                // line when control returns to the caller.
                lnPlineno = lnPlineno + 1;
            }

            /// <summary>
            /// The PrintHdr
            /// </summary>
            /// <param name="clientinfo">The <see cref="getClientlisttable"/></param>
            /// <param name="FromLedger">The <see cref="bool"/></param>
            private void PrintHdr(getClientlisttable clientinfo, bool FromLedger = false)
            {
                // Heading texts come from Reports.StringTable by number and are not spelled out in
                // this class.
                lcReportnumber = Reports.StringTable.Get(1459550);
                lcReportHeading = "";

                // When FinConfirmation is 1, the heading starts with the two company address lines
                // in upper case.
                if (_FinanceFilterCriteria.FinConfirmation == 1)
                {
                    lcReportHeading = CurrUserObj.CompanyAddress1.ToUpperInvariant() + "\n";
                    lcReportHeading = lcReportHeading + CurrUserObj.CompanyAddress2.ToUpperInvariant() + "\n";
                }

                // The period dates are printed as dd/MM/yy.
                lcReportHeading = lcReportHeading + string.Format(Reports.StringTable.Get(1459575),
                    _FinancialGridFilter.StartDate.ToString("dd/MM/yy"),
                    _FinancialGridFilter.EndDate.ToString("dd/MM/yy"));

                // The confirmation block goes only on the first header of a client's confirmation.
                // lnClientCount is 0 before the first row is counted and again after PrintTotal
                // resets it, and headers from Printendconfirmation pass FromLedger true.
                bool llFirstConfirmation = _FinanceFilterCriteria.FinConfirmation == 1 && lnClientCount == 0 && !FromLedger;

                if (llFirstConfirmation)
                {
                    lcReportHeading = lcReportHeading + string.Format(Reports.StringTable.Get(1130543),
                        string.IsNullOrWhiteSpace(CurrUserObj.ComplianceOfficer) ? string.Empty : CurrUserObj.ComplianceOfficer.Trim(),
                        string.IsNullOrWhiteSpace(CurrUserObj.ComplianceEmail) ? string.Empty : CurrUserObj.ComplianceEmail.Trim(),
                        string.IsNullOrWhiteSpace(CurrUserObj.CompliancePhone) ? string.Empty : CurrUserObj.CompliancePhone.Trim());
                    lcReportHeading = lcReportHeading + _FinanceFilterCriteria.SebiNumber;

                    // Adds one line per line of SebiNumber plus 2. For example, a two-line value
                    // adds 4.
                    string[] lcSebiLines = _FinanceFilterCriteria.SebiNumber.Split(new string[] { "\n" }, StringSplitOptions.None);
                    lnPlineno = lnPlineno + lcSebiLines.Length + 2;
                }
                else
                {
                    // Otherwise the heading ends with the exchange, EXG, product and segment
                    // summary built by GetSegment.
                    lcReportHeading = lcReportHeading + GetSegment(_FinanceFilterCriteria);
                }

                // The client name is padded or cut to 70 characters, and the two codes to 10 each,
                // so the data heading keeps a fixed width.
                lcDataHeading = Reports.StringTable.Get(1459678) + clientinfo.FIBSACCT.PadRight(70).Substring(0, 70)
                    + Reports.StringTable.Get(1459705) + clientinfo.OOWNCODE.PadRight(10).Substring(0, 10)
                    + Reports.StringTable.Get(1459734) + clientinfo.CTERMCODE.PadRight(10).Substring(0, 10)
                    + Reports.StringTable.Get(286482);

                // The address block adds a fixed 11 to the count, whether or not some address
                // lines were blank and left out.
                if (llFirstConfirmation)
                {
                    lcDataHeading = lcDataHeading + (!string.IsNullOrWhiteSpace(clientinfo.Address1) ? clientinfo.Address1.Trim() + "\n" : string.Empty);
                    lcDataHeading = lcDataHeading + (!string.IsNullOrWhiteSpace(clientinfo.Address2) ? clientinfo.Address2.Trim() + "\n" : string.Empty);
                    lcDataHeading = lcDataHeading + (!string.IsNullOrWhiteSpace(clientinfo.Address3) ? clientinfo.Address3.Trim() + "\n" : string.Empty);
                    lcDataHeading = lcDataHeading + string.Format(Reports.StringTable.Get(1459763), clientinfo.CityName, clientinfo.PinCode, clientinfo.Country);
                    lcDataHeading = lcDataHeading + Reports.StringTable.Get(1459796);
                    lcDataHeading = lcDataHeading + Reports.StringTable.Get(1459823);
                    lcDataHeading = lcDataHeading + Reports.StringTable.Get(1459888);
                    lcDataHeading = lcDataHeading + Reports.StringTable.Get(1460104);
                    lcDataHeading = lcDataHeading + Reports.StringTable.Get(1460332);
                    lnPlineno = lnPlineno + 11;
                }

                // Column headings are printed only on ledger headers, not on those repeated during
                // the confirmation block.
                if (!FromLedger)
                {
                    lcDataHeading = lcDataHeading + Reports.StringTable.Get(1460542);
                    lcDataHeading = lcDataHeading + Reports.StringTable.Get(1460856);
                    lcDataHeading = lcDataHeading + Reports.StringTable.Get(1461172);
                }

                lcDateFrom = null;
                // GetHeading is given width 155. Apart from the confirmation additions, this
                // method does not change the line count, so callers add 5 or set 12 themselves.
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 155, false, true, false, false);
            }

            /// <summary>
            /// The Printfooter
            /// </summary>
            private void Printfooter()
            {
                // A 156-dash rule, while the separators printed at page breaks use 155 dashes.
                WritetoFile(1, new string('-', 156) + "\n");
            }

            /// <summary>
            /// The PrintTotal
            /// </summary>
            /// <param name="CFstualist">The <see cref="List{FinancialStatementEntity}"/></param>
            /// <param name="Amount">The <see cref="double"/></param>
            /// <param name="CurrEntry">The <see cref="DateTime"/></param>
            /// <param name="CFromdate">The <see cref="DateTime"/></param>
            /// <param name="CTodate">The <see cref="DateTime"/></param>
            /// <param name="PrintZeroTxn">The <see cref="int"/></param>
            /// <param name="OnlyactiveClient">The <see cref="int"/></param>
            /// <param name="FinalTotal">The <see cref="bool"/></param>
            /// <param name="NextTotal">The <see cref="bool"/></param>
            /// <param name="FundingnoTrans">The <see cref="int"/></param>
            private void PrintTotal(List<FinancialStatementEntity> CFstualist, double Amount, DateTime CurrEntry, DateTime CFromdate, DateTime CTodate, int PrintZeroTxn, int OnlyactiveClient, bool FinalTotal = false, bool NextTotal = true, int FundingnoTrans = 0)
            {
                // An empty list prints nothing and leaves the counters untouched. This happens
                // when a page break falls on the same row as the previous break.
                if (CFstualist.Count() > 0)
                {
                    double CurrBalDebit = CFstualist.Count() > 0 ? 0 : Convert.ToDouble(CFstualist[CFstualist.Count() - 1].DrRunning);
                    double CurrBalCredit = CFstualist.Count() > 0 ? 0 : Convert.ToDouble(CFstualist[CFstualist.Count() - 1].CrRunning);


                    // Sums every debit and every credit amount in the slice, then rounds each sum
                    // to 2 places.
                    double lnParty = CFstualist.Select(e => e.DrAmt).Sum();
                    double lnAmount = CFstualist.Select(e => e.CrAmt).Sum();

                    double lnPartyA = Math.Round(lnParty, 2);
                    double lnAmountA = Math.Round(lnAmount, 2);

                    string plcCpi12 = "";

                    // A positive amount is labelled DR and a zero or negative one CR. The same
                    // rule decides between opening debit and opening credit in the carried-forward
                    // line.
                    if (FinalTotal)
                        plcCpi12 = Amount > 0 ? "Net Debit Balance (DR)" : "Net Credit Balance (CR)";
                    else
                        plcCpi12 = Amount > 0 ? "Opening Debit Balance : " : "Opening Credit Balance : ";

                    // The label is padded to end at column 77. A negative balance, printed as its
                    // absolute value, ends at column 106, under PrintLine's debit column. A
                    // positive one ends at column 123, under the credit column.
                    string lcPCr = "".PadRight(12).Substring(0, 12) + plcCpi12.PadLeft(65) + Convert.ToString(Amount < 0 ? string.Format("{0:n2}", Amount * -1).PadLeft(29) : string.Format("{0:n2}", Amount).PadLeft(46)) + "\n";
                    WritetoFile(lnSameLine, lcPCr);
                    lnPlineno = lnPlineno + 1;

                    // The balance is added to the opposite side so both totals match. For example,
                    // Dr 100 and Cr 30 give Amount 70, added to credit: 30 + 70 = 100, equal to
                    // the debit total of 100.
                    if (Amount < 0)
                    {
                        lnPartyA += (Amount * -1);
                    }
                    else
                    {
                        lnAmountA += Amount;
                    }

                    string lcTmpPTotal = "";

                    if (CurrBalDebit + CurrBalCredit == 0)
                        lcTmpPTotal = ("".PadRight(12).Substring(0, 12) + "Total Rs.:  " + Convert.ToString(string.Format("{0:n2}", lnPartyA)).PadLeft(106) + Convert.ToString(string.Format("{0:n2}", lnAmountA)).PadLeft(17).Substring(0, 17) + "".PadLeft(30)) + "\n";
                    else
                        lcTmpPTotal = ("".PadRight(12).Substring(0, 12) + "Total Rs.:  " + Convert.ToString(string.Format("{0:n2}", lnPartyA)).PadLeft(106) + Convert.ToString(string.Format("{0:n2}", lnAmountA)).PadLeft(17).Substring(0, 17) + "".PadLeft(30)) + "\n";

                    // A final total without confirmation adds the company name after 126 spaces
                    // and counts 3 lines. This text is written only when NextTotal is also true.
                    if (FinalTotal && _FinanceFilterCriteria.FinConfirmation == 0)
                    {
                        lcTmpPTotal = lcTmpPTotal + "".PadLeft(126).Substring(0, 126) + CurrUserObj.CompanyName.ToUpper() + "\n";
                        lnPlineno = lnPlineno + 3;
                    }
                    // When all accounts are selected and each client is not on its own page, a
                    // footer rule follows every written total.
                    if (NextTotal)
                    {
                        WritetoFile(lnSameLine, lcTmpPTotal);

                        if (_FinanceFilterCriteria.PageSkipPerClient == 0 && _FinanceFilterCriteria.EntireAccounts == 1)
                            Printfooter();

                        lnPlineno = lnPlineno + 3;
                    }

                    // A final total with confirmation prints the client's segment funding lines,
                    // then possibly the closing confirmation block.
                    if (FinalTotal && (_FinanceFilterCriteria.FinConfirmation == 1))
                    {

                        string lcSQL = "";
                        // Finds the client by the first row's ClientCode. A slice always holds
                        // rows of one client, so its first row identifies that client.
                        var clientList = _ClientMaster.Where(e => e.OOWNCODE.Equals(CFstualist[0].ClientCode)).ToList();

                        // Single quotes in the code are doubled before it is embedded in the
                        // condition.
                        string lcWhere = string.Format("OOWNCODE = '{0}'", (clientList[0].OOWNCODE ?? string.Empty).Replace("'", "''"));
                        int lni2 = 2;
                        // IncludeMargin 1 changes the first argument passed to
                        // getclientsegactivate from 2 to 4.
                        if (_FinanceFilterCriteria.IncludeMargin == 1)
                        {
                            lni2 = 4;
                            lcWhere = lcWhere.Replace("C.OCLCODE", "O.OCLCODE");
                        }

                        DataTable SegDtl = new bllFinanceScreen(CurrUserObj).getclientsegactivate(lni2, 0, "", lcWhere, "", "EXCHPARA", CFromdate, CTodate, 1, "", FundingnoTrans, PrintZeroTxn, OnlyactiveClient);
                        if (SegDtl.Rows.Count > 0)
                        {
                            // A heading line is followed by one line per row: exchange code in 9
                            // characters, APPLIED in 25 and the agreement number in 4.
                            lcSQL = lcSQL + "2,3 - Exchange-wise Segment Funding Status" + "\n";
                            foreach (DataRow Row1 in SegDtl.Rows)
                            {
                                lcSQL = lcSQL + string.Format("EX - {0}   {1}   {2}\n", Convert.ToString(Row1["CExchangeCode"]).PadRight(9).Substring(0, 9), Convert.ToString(Row1["APPLIED"]).PadRight(25).Substring(0, 25), Convert.ToString(Row1["CAGREEMENTNO"]).PadRight(4).Substring(0, 4));
                            }
                        }

                        WritetoFile(lnSameLine, lcSQL);

                        // The closing block prints only when lnClientCount equals the slice size.
                        // The count is then reset, so the next client's first header is a
                        // confirmation header again. For example, a client with 12 rows and a
                        // count of 0 before it reaches 12 and matches a 12-row list.
                        if (lnClientCount == CFstualist.Count)
                        {
                            lnClientCount = 0;
                            var CliDetail = clientList[0];

                            string lcBank = "";

                            // Each step adds one line and then calls Printendconfirmation, so a
                            // count that lands on a multiple of 54 starts a new page before the
                            // block is written.
                            lnPlineno = lnPlineno + 1;
                            Printendconfirmation(CliDetail, true);

                            lcBank = lcBank + "\n";

                            lnPlineno = lnPlineno + 1;
                            Printendconfirmation(CliDetail, true);

                            lcBank = lcBank + "";
                            lnPlineno = lnPlineno + 1;
                            Printendconfirmation(CliDetail, true);

                            lcBank = lcBank + "";

                            lnPlineno = lnPlineno + 1;
                            Printendconfirmation(CliDetail, true);

                            lcBank = lcBank + Columnconfir;
                            lnPlineno = lnPlineno + 1;
                            Printendconfirmation(CliDetail, true);

                            lcBank = lcBank + Columnconfir1;
                            // The client name is padded to 90 characters and followed by the
                            // company name. The client and company PAN numbers follow two lines
                            // later.
                            lcBank = lcBank + string.Format("   {0}", CliDetail.FIBSACCT.PadRight(90).Substring(0, 90)) + CurrUserObj.CompanyName + "\n";
                            lcBank = lcBank + "" + "\n";
                            lcBank = lcBank + "" + "\n";
                            lcBank = lcBank + string.Format("   {0}                                                      {1}", CliDetail.PANNumber, CurrUserObj.PANNumber);
                            lcBank = lcBank + "".PadLeft(126).Substring(0, 126) + CurrUserObj.CompanyName.ToUpper() + "\n";

                            // Written in one piece after all the page checks, so any page break
                            // those checks triggered comes before the block and not inside it.
                            WritetoFile(lnSameLine, lcBank);
                            Printfooter();

                            // After the confirmation block, the next client starts from a count of
                            // 0 on the next page number.
                            lnPlineno = 0;
                            lnPageno += 1;
                        }
                    }
                    else
                        lnPlineno = lnPlineno + 1;

                }
            }

            /// <summary>
            /// The GetSegment
            /// </summary>
            /// <param name="_CFinanceFilterCriteria">The <see cref="FinanceFilterCriteria"/></param>
            /// <returns>The <see cref="string"/></returns>
            private string GetSegment(FinanceFilterCriteria _CFinanceFilterCriteria)
            {
                // Builds four lines, each naming the chosen value or ALL. Product is decided by a
                // null check, while exchange, EXG and segment use their Entire flags.
                string lcSegment = "";

                if (_CFinanceFilterCriteria.EntireExchange == 0)
                    lcSegment = lcSegment + "Exchange: " + _CFinanceFilterCriteria.ExchangeName.ToString().Trim() + "\n";
                else
                    lcSegment = lcSegment + "Exchange: ALL" + "\n";

                if (_CFinanceFilterCriteria.EntireOperation == 0)
                    lcSegment = lcSegment + "EXG: " + _CFinanceFilterCriteria.OperationName.ToString().Trim() + "\n";
                else
                    lcSegment = lcSegment + "EXG: ALL" + "\n";


                if (_CFinanceFilterCriteria.ProductName != null)
                    lcSegment = lcSegment + "Product : " + _CFinanceFilterCriteria.ProductName.ToString().Trim() + "\n";
                else
                    lcSegment = lcSegment + "Product: ALL" + "\n";

                if (_CFinanceFilterCriteria.EntireSegment == 0)
                    lcSegment = lcSegment + "Segment: " + _CFinanceFilterCriteria.SegmentName + "\n";
                else
                    lcSegment = lcSegment + "Segment: ALL" + "\n";

                return lcSegment;
            }

            /// <summary>
            /// The Printendconfirmation
            /// </summary>
            /// <param name="clientinfo">The <see cref="getClientlisttable"/></param>
            /// <param name="FromLedger">The <see cref="bool"/></param>
            private void Printendconfirmation(getClientlisttable clientinfo, bool FromLedger)
            {
                // Acts only when the count is exactly a multiple of 54. A count that jumps past
                // one, for example from 53 to 55, does not start a page.
                if (lnPlineno % 54 == 0)
                {
                    WritetoFile(1, new string('-', 155) + "\n");
                    lnPageno = lnPageno + 1;
                    // FromLedger true leaves out both the confirmation block and the column
                    // headings from this header.
                    PrintHdr(clientinfo, FromLedger);
                    lnPlineno = 12;
                }
            }

            /// <summary>
            /// The PrintBody2
            /// </summary>
            /// <param name="loDataTable">The <see cref="List{ClientDematDetails}"/></param>
            /// <param name="loDataTable1">The <see cref="List{beneficiaryholdingSC}"/></param>
            /// <param name="loExchSetupParm">The <see cref="List{GetExcWiseSetupParam}"/></param>
            public void PrintBody2(List<ClientDematDetails> loDataTable, List<beneficiaryholdingSC> loDataTable1, List<GetExcWiseSetupParam> loExchSetupParm)
            {

                // Texts keyed by NDEMATTYPE values 0 to 6. A type outside this range has no entry,
                // so the lookup below throws KeyNotFoundException.
                dictSebidemat[0] = "PHYSICAL    Quantity IN                                Quantity Released To Beneficiary";
                dictSebidemat[1] = "PHYSICAL    Quantity Out                               Quantity Arranged From Beneficiary";
                dictSebidemat[2] = "DEMAT       Quantity To Pool A/C                       Quantity Arranged From Beneficiary";
                dictSebidemat[3] = "DEMAT       Quantity From Pool A/C                     Quantity Released To Beneficiary";
                dictSebidemat[4] = "Remat       Quantity To Pool A/C                       Quantity Arranged From Beneficiary";
                dictSebidemat[5] = "PICK UP       From FROM Stock                          To clients pool a/c";
                dictSebidemat[6] = "PICK UP       From FROM Another member clients pool    To clients pool a/c";

                GetRundate(CurrUserObj);
                // When reached from PrintBody, tnTotcopies is 1 here, so this loop runs once for
                // each ledger copy.
                for (int tnTotCopiesSet = 0; tnTotCopiesSet <= (tnTotcopies - 1); tnTotCopiesSet++)
                {
                    // Resets the counters, so page numbers in the demat section start again at 1.
                    lnPlineno = 0;
                    lnPageno = 1;

                    tnPageskip = 0;

                    // The header sets the count to 12 plus lnExtraline, so the check just below
                    // only fires when that sum reaches lnPgbreak.
                    PrintHdr(loExchSetupParm);
                    llBottomconfirmation = false;

                    if (lnPlineno >= lnPgbreak)
                    {
                        if (lnPlineno >= lnPgbreak)
                        {
                            Printfooter();
                            lnPageno = lnPageno + 1;
                            PrintHdr(loExchSetupParm);
                        }
                    }

                    // One representative row per trimmed client code, in the order each code first
                    // appears in the list.
                    IEnumerable<ClientDematDetails> gdp = from c in loDataTable
                                                          group c by c.CCLIENTCODE.Trim() into g
                                                          select g.First();

                    foreach (var item in gdp)
                    {
                        var ClientGroup = item;
                        List<ClientDematDetails> lst_SHolding = loDataTable.Where(e => e.CCLIENTCODE == ClientGroup.CCLIENTCODE).ToList();

                        holding = "CC CODE: " + ClientGroup.CCLIENTCODE + "   CC NAME :  " + ClientGroup.CCLIENTCODE;

                        // The client line is written as built, with no newline added here.
                        WritetoFile(lnSameLine, holding);
                        lnPlineno = lnPlineno + 1;

                        // Called before each block and before each detail line, so a count at or
                        // past lnPgbreak starts a new page with the demat header.
                        PrintCpHeadDP(loExchSetupParm);

                        // One representative row per NDEMATTYPE, so each type heading prints once
                        // per client.
                        IEnumerable<ClientDematDetails> HoldingDetails = from c in lst_SHolding
                                                                         group c by c.NDEMATTYPE into g
                                                                         select g.First();

                        foreach (var item1 in HoldingDetails)
                        {
                            var CurHold = item1;

                            string lcTempHold = dictSebidemat[Convert.ToInt32(CurHold.NDEMATTYPE)];
                            holding = lcTempHold.ToString();

                            WritetoFile(lnSameLine, holding);
                            // Counts 3 lines for the type heading.
                            lnPlineno = lnPlineno + 3;

                            PrintCpHeadDP(loExchSetupParm);

                            IEnumerable<ClientDematDetails> lst_DetailsByDemattype = lst_SHolding.Where(e => e.NDEMATTYPE == CurHold.NDEMATTYPE);

                            if (lst_DetailsByDemattype.Count() > 0)
                            {
                                foreach (ClientDematDetails HoldDet in lst_DetailsByDemattype)
                                {
                                    PrintCpHeadDP(loExchSetupParm);

                                    // Each field is padded one wider than it is cut, so it holds
                                    // at most its width plus one separating space. The dd/MM/yy
                                    // date is cut to 5 characters, keeping day and month. A
                                    // settlement number or quantity of 0 prints blank.
                                    holding = lcCondensemode + HoldDet.DTRANSFERDATE.ToString("dd/MM/yy").PadRight(6).Substring(0, 5) + " "
                                      + HoldDet.CBOOKTYPE.PadRight(16).Substring(0, 15) + " "
                                      + (HoldDet.NSETTLEMENTNUMBER.Equals(0) ? " " : HoldDet.NSETTLEMENTNUMBER.ToString()).PadLeft(9).Substring(0, 8) + " "
                                      + HoldDet.CSCRIPCODE.Trim().PadRight(8).Substring(0, 7) + " "
                                      + HoldDet.CSCRIPNAME.Trim().PadRight(16).Substring(0, 15) + " "
                                      + HoldDet.CISINCODE.Trim().PadRight(14).Substring(0, 13) + " "
                                      + HoldDet.CDIRECTCLIENTCODE.Trim().PadRight(12).Substring(0, 11) + " "
                                      + HoldDet.CDIRECTNAME.Trim().PadRight(17).Substring(0, 16) + " "
                                      + HoldDet.CDPCODE.Trim().PadRight(10).Substring(0, 9) + " "
                                      + HoldDet.CDPID.Trim().PadRight(9).Substring(0, 8) + " "
                                      + HoldDet.CTRANSFERFLAG.Trim().PadRight(1).Substring(0, 1) + " "
                                      + HoldDet.NSERIAL.ToString().Trim().PadLeft(13).Substring(0, 12) + " "
                                      + HoldDet.CRECDEPOSITORY.Trim().PadRight(3).Substring(0, 2) + " "
                                      + (!HoldDet.NRECQTY.Equals(0) ? HoldDet.NRECQTY.ToString("", CultureInfo.InvariantCulture) : " ").Trim().PadLeft(10).Substring(0, 10) + " "
                                      + (!HoldDet.NGIVQTY.Equals(0) ? HoldDet.NGIVQTY.ToString("", CultureInfo.InvariantCulture) : " ").Trim().PadLeft(10).Substring(0, 10) + "\n";

                                    WritetoFile(lnSameLine, holding);
                                    lnPlineno = lnPlineno + 1;

                                }
                            }

                        }
                        // The opening-balance block prints only for clients that have beneficiary
                        // rows with a matching CLIENTOCODE.
                        if (loDataTable1 != null && loDataTable1.Count() > 0)
                        {
                            // Balance Report
                            if (loDataTable1.Where(e => (e.CLIENTOCODE == ClientGroup.CCLIENTCODE)).Count() > 0)
                            {
                                // Counts 2 lines for the opening balance heading.
                                holding = "OPENING BALANCE \n";
                                WritetoFile(lnSameLine, holding);
                                lnPlineno = lnPlineno + 2;

                                PrintCpHeadDP(loExchSetupParm);
                                foreach (var Item3 in loDataTable1.Where(e => e.CLIENTOCODE == ClientGroup.CCLIENTCODE))
                                {
                                    var BeneDet = Item3;
                                    PrintCpHeadDP(loExchSetupParm);
                                    // Balance fields in fixed widths. Zero quantity, rate, value
                                    // or factor values print blank, and each field is cut to its
                                    // width.
                                    holding = lcCondensemode + BeneDet.DPCODE.PadRight(9).Substring(0, 9) + " "
                                         + BeneDet.DPID.PadRight(9).Substring(0, 9) + " "
                                         + BeneDet.COMPCODE.PadRight(10).Substring(0, 10) + " "
                                         + BeneDet.SCRIPNAME.PadRight(20).Substring(0, 20) + " "
                                         + (!BeneDet.QUANTITY.Equals(0) ? BeneDet.QUANTITY.ToString("", CultureInfo.InvariantCulture) : " ").PadRight(9).Substring(0, 9) + " "
                                         + (!BeneDet.NMARKETRATE.Equals(0) ? BeneDet.NMARKETRATE.ToString() : " ").PadRight(7).Substring(0, 7) + " "
                                         + (!BeneDet.NMARKETVALUE.Equals(0) ? BeneDet.NMARKETVALUE.ToString() : " ").PadRight(13).Substring(0, 13) + " "
                                         + (!BeneDet.NVALFACTOR.Equals(0) ? BeneDet.NVALFACTOR.ToString() : " ").PadRight(4).Substring(0, 4) + " "
                                         + (!BeneDet.NFACTORVALUE.Equals(0) ? BeneDet.NFACTORVALUE.ToString() : " ").PadLeft(10).Substring(0, 10) + "\n";

                                    WritetoFile(lnSameLine, holding);
                                    lnPlineno += 1;
                                }
                            }
                        }
                    }
                }

                // Ends the demat section with a 155-dash rule after the mode codes, then writes
                // lcPrintLine.
                WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 155) + "\n");
                WritetoFile(1, lcPrintLine);
            }



            /// <summary>
            /// The PrintHdr
            /// </summary>
            /// <param name="loExchSetupParm">The <see cref="List{GetExcWiseSetupParam}"/></param>
            private void PrintHdr(List<GetExcWiseSetupParam> loExchSetupParm)
            {
                // Fixed report number and column headings for the demat section. The period is
                // printed as dd/MM/yyyy, unlike the ledger's dd/MM/yy.
                lcReportnumber = "LDA0062K0";
                lcReportHeading = lcCondensemode + "Transaction   Demat  ";
                lcDataHeading = lcCondensemode + "Date--Book Type------------ Stlmnt  scrip    Script Name    ISIN           DirClient  Direct                     Dp      Dpid   T--Doc--------------- Received     Given     ";
                lcDateFrom = string.Format("Period From {0} To {1}", _FinancialGridFilter.StartDate.ToString("dd/MM/yyyy"), _FinancialGridFilter.EndDate.ToString("dd/MM/yyyy")) + "\n";

                if (loExchSetupParm != null && loExchSetupParm.Count > 0)
                {
                    lcDateFrom = lcDateFrom + "\n";
                    int lnCounter = 0;
                    // Exchanges are listed three per line. While the counter is 0 to 2, an
                    // exchange is appended to the current line; the fourth resets the counter,
                    // starts a new line and is appended there. For example, 7 exchanges give lines
                    // of 3, 3 and 1.
                    foreach (var item in loExchSetupParm)
                    {
                        if (lnCounter < 3)
                        {
                            lcDateFrom = lcDateFrom + lcCondensemode + "Exchange: " + item.CExchangeCode + "  Sebi Regn # : " + item.CSebiRegistrationNumber;
                            lnCounter = lnCounter + 1;
                        }
                        else
                        {
                            lnCounter = 0;
                            lcDateFrom = lcDateFrom + "\n";
                            lcDateFrom = lcDateFrom + lcCondensemode + "Exchange: " + item.CExchangeCode + "  Sebi Regn # : " + item.CSebiRegistrationNumber;
                            lnCounter = lnCounter + 1;
                        }
                    }
                }
                // The sixth argument is true here, while the ledger header passes false.
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 155, true, true, false, false);
                // Sets the count rather than adding to it, so lines counted before the header are
                // dropped.
                lnPlineno = 12 + lnExtraline;
            }


            /// <summary>
            /// The PrintCpHeadDP
            /// </summary>
            /// <param name="loExchSetupParm">The <see cref="List{GetExcWiseSetupParam}"/></param>
            private void PrintCpHeadDP(List<GetExcWiseSetupParam> loExchSetupParm)
            {
                // Uses >= lnPgbreak, so unlike the exact modulo-54 checks in the ledger, a count
                // cannot step past the break. The count is zeroed before the footer, and PrintHdr
                // then sets it to 12 plus lnExtraline.
                if (lnPlineno >= lnPgbreak)
                {
                    lnPlineno = 0;
                    Printfooter();
                    lnPageno = lnPageno + 1;
                    PrintHdr(loExchSetupParm);
                }
            }
        }
    }
}
