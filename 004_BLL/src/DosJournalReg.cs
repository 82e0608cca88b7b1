/*
 * Writes a journal register as a fixed-width, 150-column text report from a DataTable, using the
 * printing state and helpers inherited from DosPrinting. PrintBody drives it. It loads options and
 * the run date, then repeats the whole report once per copy, writing a heading and then one entry
 * per row. The shared line counter lnPlineno links the parts: Heading resets it past the heading
 * block, each entry advances it, and reaching lnPgbreak triggers a page break and a fresh heading.
 * The shared writer SW is flushed and closed only after every copy.
 */
using Model;
using System;
using System.Data;
using System.Globalization;
using System.Linq;

public class DosJournalReg
{
    public class Ledger : DosPrinting
    {

        #region Constructors -----------------------------------
        /// <summary>
        /// Keeps the user so PrintBody can pass it to GetRundate.
        /// </summary>
        public Ledger(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        #endregion Constructors --------------------------------

        #region Ports ------------------------------------------
        #endregion Ports ---------------------------------------

        #region Public Properties ------------------------------
        #endregion Public Properties ---------------------------

        #region Private Properties -----------------------------
        modUser CurrUserObj { get; set; }
        #endregion Private Properties --------------------------

        #region Static Methods (Public) ------------------------
        #endregion Static Methods (Public) ---------------------

        #region Static Methods (Non-public) --------------------

        #endregion Static Methods (Non-public) -----------------

        #region Public Methods ---------------------------------
        public void PrintBody(DataTable loDataTable)
        {
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            // Each copy restarts page numbering and line counting from the top.
            for (var I = 0; I <= tnTotcopies - 1; I++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                Heading();
                foreach (DataRow loObjAccount in loDataTable.Rows)
                {

                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    llBottomconfirmation = false;
                    // Checked before the row is written, so an entry that spans several lines can
                    // start just below the break threshold and run past it.
                    if (lnPlineno >= lnPgbreak)
                    {
                        if (lnPlineno >= lnPgbreak)
                        {
                            PageBreakHandle();
                            lnPageno = lnPageno + 1;
                            Heading();
                        }
                    }
                    var lcNarration = Convert.ToString(loObjAccount.Field<string>("trn_detail")) ?? "";
                    // Splits trn_detail into 48-character chunks by grouping each character on
                    // index / 48; a 100-character detail gives chunks of 48, 48 and 4, and an
                    // empty or null detail gives none.
                    var lcLines = lcNarration.Select((lcChar, lnIndex) => new { Item = lcChar, index = lnIndex }).GroupBy(loIndexedChar => loIndexedChar.index / 48, loIndexedChar => loIndexedChar.Item, (lnLineIndex, loLineChars) => new string(loLineChars.ToArray())).ToList();
                    var lcPrintLine = "";
                    // Fields are padded then cut to fixed widths (11, 15, 10, 27, 13, 14) with
                    // single spaces between them, 95 characters in all before the first detail
                    // chunk. Amounts print with two decimals, invariant-culture grouping and
                    // parentheses for negatives, e.g. -1234.5 gives "(1,234.50)". An "N/A" amount
                    // prints blank.
                    lcPrintLine = lcCondensemode + Convert.ToDateTime(loObjAccount["trn_date"]).ToString("dd/MM/yyyy").Trim().PadRight(11).Substring(0, 11) + loObjAccount["trn_narration"].ToString().Trim().PadRight(15).Substring(0, 15) + " " + loObjAccount["trn_reference"].ToString().Trim().PadRight(10).Substring(0, 10) + " " + loObjAccount["acc_name"].ToString().Trim().PadRight(27).Substring(0, 27) + " " + (loObjAccount["trn_debitammt"].ToString() != "N/A" ? Convert.ToDouble(loObjAccount["trn_debitammt"]).ToString("##,##,##,##,##,##0.00;(##,##,##,##,##,##0.00)", CultureInfo.InvariantCulture) : " ").Trim().PadLeft(13).Substring(0, 13) + " " + (loObjAccount["trn_creditammt"].ToString() != "N/A" ? Convert.ToDouble(loObjAccount["trn_creditammt"]).ToString("##,##,##,##,##,##0.00;(##,##,##,##,##,##0.00)", CultureInfo.InvariantCulture) : " ").Trim().PadLeft(14).Substring(0, 14) + " " + (lcLines.Count() > 0 ? lcLines[0] : "") + " ";
                    // Chunks two to five go on continuation lines indented 95 spaces so they sit
                    // under the detail column, each adding a line to the count. Only the first
                    // five chunks (240 characters) are printed.
                    if (lcLines.Count() > 1)
                    {
                        lcPrintLine = lcPrintLine + lcCondensemode + "".PadRight(95) + lcLines[1] + " ";
                        lnPlineno += 1;
                    }
                    if (lcLines.Count() > 2)
                    {
                        lcPrintLine = lcPrintLine + lcCondensemode + "".PadRight(95) + lcLines[2] + " ";
                        lnPlineno = lnPlineno + 1;
                    }
                    if (lcLines.Count() > 3)
                    {
                        lcPrintLine = lcPrintLine + lcCondensemode + "".PadRight(95) + lcLines[3] + " ";
                        lnPlineno = lnPlineno + 1;
                    }
                    if (lcLines.Count() > 4)
                    {
                        lcPrintLine = lcPrintLine + lcCondensemode + "".PadRight(95) + lcLines[4] + " ";
                        lnPlineno = lnPlineno + 1;
                    }


                    WritetoFile(lnSameLine, lcPrintLine);
                    lnPlineno = lnPlineno + 1;
                }
                // lcPrintLine below is the inherited member, not the per-row local, which is out
                // of scope here; it is the same value PageBreakHandle passes to GetPageBreak.
                WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 150) + lcNewline);
                WritetoFile(1, lcPrintLine);
            }
            SW.Flush();
            SW.Close();
        }
        #endregion Public Methods ------------------------------

        #region Private Methods  -------------------------------
        void Heading()
        {
            lcReportnumber = "UTC 031 a";
            lcReportHeading = (lcCondensemode ?? "") + "J O U R N A L    R E G I S T E R";
            lcDataHeading = (lcCondensemode ?? "") + "BATCH   DATE     NARRATION       REF#     ACCT CODE  ACCOUNT TITLE                 DR.BAL(KES)    CR.BAL(KES)";
            // When tnConfirmation is 1 the period reads "All Days" instead of the start date.
            lcDateFrom = lcCondensemode + "PERIOD  : From " + (tnConfirmation != 1 ? tdStartdate.ToString("dd/MM/yyyy") : "All Days") + " To " + tdEnddate.ToString("dd/MM/yyyy") + " " + tcZonecode + " " + tcRegioncode + " " + tcExchangecode + " " + tcBrCode + " " + tcClientName;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 150, true, true, false, false);
            lnPlineno = 12 + lnExtraline;
        }
        void PageBreakHandle()
        {
            GetPageBreak(lcPrintLine, 150, true);
        }
        #endregion Private Methods -----------------------------

        #region Event Methods (Sender, EventArgs e) ------------
        #endregion Event Methods -------------------------------
    }
    #region Classes *********************************************************************************
    #endregion Classes ***************************************************************************
}
