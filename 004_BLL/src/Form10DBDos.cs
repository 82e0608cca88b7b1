/*
 * Writes a client-wise report of STT amounts to a text print stream, using DOS printer control
 * codes for bold, underline and continuation. Ledger inherits its paging state, heading and
 * page-break helpers and the output writer SW from DosPrinting. PrintBody prepares options and the
 * run date, then writes the whole report once per copy. For each client row it prints a party
 * heading built from client, company and user data, then that client's annexure rows grouped by
 * exchange and book type, then totals. Page and line counters are shared with PrintHeader and
 * PrintFooter, and SW is flushed and closed only after the last copy.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;




public partial class Form10DBDos
{
    public Form10DBDos()
    {


    }
    /// <summary>
    /// Prints the STT annexure ledger. The counters, heading text and writer it uses (lnPlineno,
    /// lnPageno, lnPgbreak, tnTotcopies, SW) come from DosPrinting.
    /// </summary>
    public class Ledger : DosPrinting
    {
        /// <summary>
        /// Supplies the run date and the financial year and company name and address lines placed
        /// in every party heading.
        /// </summary>
        modUser CurrUserObj { get; set; }
        /// <summary>
        /// Client code whose rows are being printed. Each client row is compared against it to
        /// decide whether a new party heading is needed, and it selects that client's annexure
        /// rows.
        /// </summary>
        string lcOldClientCode = string.Empty;
        /// <summary>
        /// Current party heading text. It is rebuilt when the client code changes and reused when a
        /// page break reprints the heading.
        /// </summary>
        string lcPartyHead = string.Empty;
        string lcExchSeg = string.Empty;
        /// <summary>
        /// Set to 1 at the start of each copy and to 2 once the first client row has been taken, so
        /// only later rows are compared with lcOldClientCode.
        /// </summary>
        int lnFirst = 1;
        /// <summary>
        /// Index into lstSTTClient kept in step with the foreach position, so lstSTTClient[lcnt] is
        /// the row being processed.
        /// </summary>
        int lcnt = 0;
        public Ledger(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;

        }

        /// <summary>
        /// Writes every copy of the report. lstSTTClient gives the heading data per client, and
        /// lstSTTData gives the amount rows, which are matched to clients by CCLIENTCODE.
        /// tcMemberCode and tcExchOprt are copied into each heading. lstSTTClient must hold at
        /// least one row, because the first heading indexes element 0.
        /// </summary>
        public void PrintBody(List<getSTTPrintOutClient> lstSTTClient, List<getSTTAnnexurePrintOut> lstSTTData, string tcMemberCode, string tcExchOprt)
        {
            DataTable dtCode = new DataTable();
            // Page numbering restarts for each call. Only a page break or the tnPageskip case
            // below changes it.
            lnPageno = 0;

            // Option selection and the run date are prepared before any heading is written, since
            // the headings are produced through the inherited helpers.
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);

            // Each pass writes the full report again to the same writer. With tnTotcopies of zero,
            // nothing is written before the writer is closed.
            for (int loc = 0; loc <= tnTotcopies - 1; loc++)
            {
                string lccheck;
                lnFirst = 1;
                lcnt = 0;
                // lnFirst and lcnt are reset for each copy, so this header is built from the
                // first client row on every pass.
                if (lnFirst == 1)
                {
                    lcPartyHead = lstSTTClient[lcnt].CPREFIX.Trim() + dosChar.dosSpace + lstSTTClient[lcnt].CCLIENTNAME.Trim().PadRight(50) + dosChar.dosSpace + lstSTTClient[lcnt].CCLIENTCODE.PadRight(4) + dosChar.dosSpace + lstSTTClient[lcnt].CTERMCODE.PadRight(12) + dosChar.dosSpace + (lstSTTClient[lcnt].CCORRADDRESS1.Trim() == string.Empty ? lstSTTClient[lcnt].ADDRESS1.Trim() : lstSTTClient[lcnt].CCORRADDRESS1.Trim()) + dosChar.dosSpace + (lstSTTClient[lcnt].CCORRADDRESS1.Trim() == string.Empty ? lstSTTClient[lcnt].ADDRESS2.Trim() : lstSTTClient[lcnt].CCORRADDRESS2.Trim()) + dosChar.dosSpace + (lstSTTClient[lcnt].CCORRADDRESS1.Trim() == string.Empty ? lstSTTClient[lcnt].ADDRESS3.Trim() : lstSTTClient[lcnt].CCORRADDRESS3.Trim()) + dosChar.dosSpace + (lstSTTClient[lcnt].CCORRADDRESS1.Trim() == string.Empty ? lstSTTClient[lcnt].CITY.Trim() : "") + dosChar.dosSpace + (lstSTTClient[lcnt].CCORRADDRESS1.Trim() != string.Empty ? lstSTTClient[lcnt].NCORRPINCODE.ToString().Trim() + dosChar.dosSpace + (lstSTTClient[lcnt].CCORRADDRESS1.Trim() == string.Empty ? lstSTTClient[lcnt].CSTATE.ToString().Trim() : lstSTTClient[lcnt].CCORRSTATE.ToString().Trim()) + (lstSTTClient[lcnt].CCORRADDRESS1.Trim() == string.Empty ? lstSTTClient[lcnt].COUNTRY.ToString().Trim() : lstSTTClient[lcnt].CCORRCOUNTRY.ToString().Trim()) : lstSTTClient[lcnt].PINCODE.ToString().Trim()) + dosChar.dosSpace + lstSTTClient[0].CPANGIR.Trim() + dosChar.dosSpace + lstSTTClient[0].CMAPINID.Trim() + dosChar.dosSpace + tcExchOprt + dosChar.dosSpace + CurrUserObj.FinancialYear.Trim() + dosChar.dosSpace + CurrUserObj.CompanyName.Trim() + dosChar.dosSpace + CurrUserObj.CompanyAddress1.Trim() + dosChar.dosSpace + CurrUserObj.CompanyAddress2.Trim() + dosChar.dosSpace + tcMemberCode + dosChar.OnCont;
                }
                // The line count starts at zero for each copy, so page breaks are measured from
                // the top of that copy.
                lnPlineno = 0;

                tnPageskip = 0;
                // The first heading of a copy is printed before any client rows, so the first
                // client's rows have a heading even though the loop below skips the change check
                // for it.
                PrintHeader(lcPartyHead);
                // If the heading routine set tnPageskip to 1, the copy restarts as page 1 with an
                // empty line count.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
                lccheck = string.Empty;
                foreach (getSTTPrintOutClient clientData in lstSTTClient)//Group by client morethen one clientcode is there then only club client details
                {

                    llBottomconfirmation = false;

                    // When the running line count reaches lnPgbreak, the footer, a new page number
                    // and the current party heading are written before the next client's output.
                    if (lnPlineno >= lnPgbreak)
                    {
                        PrintFooter();
                        lnPageno = lnPageno + 1;
                        PrintHeader(lcPartyHead);
                        lnPlineno = 0;
                    }
                    // The first row only records its client code; its heading was already printed
                    // before the loop.
                    if (lnFirst == 1)
                    {
                        lnFirst = lnFirst + 1;
                        lcOldClientCode = clientData.CCLIENTCODE.Trim();
                    }
                    else
                    {
                        if (lcOldClientCode.Trim() != clientData.CCLIENTCODE.Trim())
                        {
                            lcOldClientCode = clientData.CCLIENTCODE.Trim();
                            // Because lcnt matches the loop position, lstSTTClient[lcnt] is
                            // clientData itself, so the heading describes the new client.
                            lcPartyHead = lstSTTClient[lcnt].CPREFIX.Trim() + dosChar.dosSpace + lstSTTClient[lcnt].CCLIENTNAME.Trim().PadRight(50) + dosChar.dosSpace + lstSTTClient[lcnt].CCLIENTCODE.PadRight(4) + dosChar.dosSpace + lstSTTClient[lcnt].CTERMCODE.PadRight(12) + dosChar.dosSpace + (lstSTTClient[lcnt].CCORRADDRESS1.Trim() == string.Empty ? lstSTTClient[lcnt].ADDRESS1.Trim() : lstSTTClient[lcnt].CCORRADDRESS1.Trim()) + dosChar.dosSpace + (lstSTTClient[lcnt].CCORRADDRESS1.Trim() == string.Empty ? lstSTTClient[lcnt].ADDRESS2.Trim() : lstSTTClient[lcnt].CCORRADDRESS2.Trim()) + dosChar.dosSpace + (lstSTTClient[lcnt].CCORRADDRESS1.Trim() == string.Empty ? lstSTTClient[lcnt].ADDRESS3.Trim() : lstSTTClient[lcnt].CCORRADDRESS3.Trim()) + dosChar.dosSpace + (lstSTTClient[lcnt].CCORRADDRESS1.Trim() == string.Empty ? lstSTTClient[lcnt].CITY.Trim() : "") + dosChar.dosSpace + (lstSTTClient[lcnt].CCORRADDRESS1.Trim() != string.Empty ? lstSTTClient[lcnt].NCORRPINCODE.ToString().Trim() + dosChar.dosSpace + (lstSTTClient[lcnt].CCORRADDRESS1.Trim() == string.Empty ? lstSTTClient[lcnt].CSTATE.ToString().Trim() : lstSTTClient[lcnt].CCORRSTATE.ToString().Trim()) + (lstSTTClient[lcnt].CCORRADDRESS1.Trim() == string.Empty ? lstSTTClient[lcnt].COUNTRY.ToString().Trim() : lstSTTClient[lcnt].CCORRCOUNTRY.ToString().Trim()) : lstSTTClient[lcnt].PINCODE.ToString().Trim()) + dosChar.dosSpace + lstSTTClient[0].CPANGIR.Trim() + dosChar.dosSpace + lstSTTClient[0].CMAPINID.Trim() + dosChar.dosSpace + tcExchOprt + dosChar.dosSpace + CurrUserObj.FinancialYear.Trim() + dosChar.dosSpace + CurrUserObj.CompanyName.Trim() + dosChar.dosSpace + CurrUserObj.CompanyAddress1.Trim() + dosChar.dosSpace + CurrUserObj.CompanyAddress2.Trim() + dosChar.dosSpace + tcMemberCode + dosChar.OnCont;

                            PrintHeader(lcPartyHead);
                            // Eight lines are counted for the reprinted party heading.
                            lnPlineno = lnPlineno + 8;
                            lcOldClientCode = clientData.CCLIENTCODE.Trim();
                        }

                    }

                    // Selects this client's amount rows, with codes trimmed before comparing, and
                    // sorts them by exchange and then by book type. Rows of the same pair are
                    // therefore adjacent and get a single group heading.
                    List<getSTTAnnexurePrintOut> lstdata = lstSTTData.Where(A => A.CCLIENTCODE.Trim() == lcOldClientCode).OrderBy(A => A.EXCHCODE).ThenBy(A => A.BOOKTYPE).ToList();
                    string lcoldexchcode = string.Empty;
                    string lcoldbooktype = string.Empty;
                    double ldvallan = 0;
                    string lccont = string.Empty;
                    double ldexchSTT = 0;
                    double ldsrvexchSTT = 0;
                    double ldchgexchSTT = 0;
                    double ldstampsudstt = 0;
                    // The totals below start at zero for each client row, so the OVERALL STT line
                    // covers only this client's rows.
                    foreach (getSTTAnnexurePrintOut SttData in lstdata)
                    {
                        // A group heading is written whenever the exchange or the book type
                        // differs from the previous row. The heading counts as three lines.
                        if (SttData.EXCHCODE != lcoldexchcode || SttData.BOOKTYPE != lcoldbooktype)
                        {
                            lcoldexchcode = SttData.EXCHCODE;
                            lcoldbooktype = SttData.BOOKTYPE;
                            ldvallan = SttData.VALLAN;
                            lccont = SttData.CCONTRACT;
                            lnPlineno = lnPlineno + 3;
                            lccheck = Bold_On + "EXCHANGE" + Bold_Off + dosChar.dosSpace + dosChar.UndOn + lcoldexchcode + dosChar.dosSpace.PadLeft(8) + dosChar.UndOn + "BOOKTYPE:" + lcoldbooktype + dosChar.UndOff + dosChar.OnCont;
                            WritetoFile(lnSameLine, lccheck);
                        }
                        var xpdt = SttData.NSTTPONDEL + SttData.NSTTSONDEL;
                        var xpd_lev = SttData.NSTTONJOB + (SttData.NSTTPONDEL + SttData.NSTTSONDEL);

                        // One detail line is built as five segments. Each segment holds the client
                        // code padded to 10, then a pair of amounts right-aligned in 20 characters
                        // with invariant "0.00" formatting. The pairs are delivery purchase,
                        // delivery sale, job, option and future/derivative.
                        lccheck = SttData.CCLIENTCODE.PadRight(10) + dosChar.dosSpace + SttData.NSTTPDELVALUE.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(20) + dosChar.dosSpace + SttData.NSTTPONDEL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(20) + dosChar.offCont + dosChar.onCont
                                         + SttData.CCLIENTCODE.PadRight(10) + dosChar.dosSpace + SttData.NSTTSDELVALUE.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(20) + dosChar.dosSpace + SttData.NSTTSONDEL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(20) + dosChar.offCont + dosChar.onCont
                                         + SttData.CCLIENTCODE.PadRight(10) + dosChar.dosSpace + SttData.NSTTJOBVALUE.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(20) + dosChar.dosSpace + SttData.NSTTONJOB.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(20) + dosChar.offCont + dosChar.onCont
                                         + SttData.CCLIENTCODE.PadRight(10) + dosChar.dosSpace + SttData.NOPTCURSTTAMOUNT.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(20) + dosChar.dosSpace + SttData.NOPTSTTAMOUNT.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(20) + dosChar.offCont + dosChar.onCont
                                         + SttData.CCLIENTCODE.PadRight(10) + dosChar.dosSpace + SttData.NDERCURSTTAMOUNT.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(20) + dosChar.dosSpace + SttData.NFUTSTTAMOUNT.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(20) + dosChar.offCont + dosChar.onCont;

                        // The first amount of each pair goes into ldexchSTT, and the second goes
                        // into ldsrvexchSTT. For example, a row with NSTTPDELVALUE 10 and
                        // NSTTSDELVALUE 5 and other amounts zero adds 15 to ldexchSTT.
                        ldexchSTT = ldexchSTT + SttData.NSTTPDELVALUE + SttData.NSTTSDELVALUE + SttData.NSTTJOBVALUE + SttData.NOPTCURSTTAMOUNT + SttData.NDERCURSTTAMOUNT;
                        ldsrvexchSTT = ldsrvexchSTT + SttData.NSTTPONDEL + SttData.NSTTSONDEL + SttData.NSTTONJOB + SttData.NOPTSTTAMOUNT + SttData.NFUTSTTAMOUNT;

                        // Both of these totals only ever add zeros, so they print as 0.00 on the
                        // OVERALL STT line.
                        ldchgexchSTT = ldchgexchSTT + 0 + 0 + 0 + 0 + 0;
                        ldstampsudstt = ldstampsudstt + 0 + 0 + 0 + 0 + 0;


                        // Detail lines are written without advancing lnPlineno. Only group
                        // headings, party headings and the totals block move it toward lnPgbreak.
                        WritetoFile(lnSameLine, lccheck);
                    }
                    // An underline rule separating this client's detail lines from the totals.
                    lccheck = dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOff + dosChar.OnCont;

                    WritetoFile(lnSameLine, lccheck);


                    // Three lines are counted for the totals block.
                    lnPlineno = lnPlineno + 3;

                    // The totals line prints the four running sums in the same 20-character
                    // invariant "0.00" columns as the detail amounts.
                    lccheck = "OVERALL STT" + dosChar.dosSpace + ldexchSTT.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(20) + dosChar.dosSpace + ldsrvexchSTT.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(20) + dosChar.dosSpace + ldchgexchSTT.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(20) + dosChar.dosSpace + ldstampsudstt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(20) + dosChar.OnCont;



                    WritetoFile(lnSameLine, lccheck);

                    lccheck = dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOn + dosChar.UndOff + dosChar.OnCont;
                    // Bold_Off is appended so that bold from the group heading does not carry into
                    // the following output.
                    WritetoFile(lnSameLine, lccheck + Bold_Off);



                    // A wider closing rule, where each underline code is padded to 20 characters,
                    // ending the client's block.
                    lccheck = dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOn.PadRight(20) + dosChar.UndOff.PadRight(20) + dosChar.OnCont;


                    WritetoFile(lnSameLine, lccheck);


                    // Advancing lcnt keeps lstSTTClient[lcnt] aligned with the next client row
                    // used in the heading rebuild.
                    lcnt++;
                }
            }
            // The writer is flushed and closed only after all copies, so every copy ends up in one
            // output.
            SW.Flush();
            SW.Close();



        }
        #region [Print Header Procedure]

        /// <summary>
        /// Fills the inherited report fields and prints the heading. lcDataHeading carries the
        /// party heading text, and no report number or start date is given.
        /// </summary>
        void PrintHeader(string lcPartyHead)
        {

            lcReportnumber = "";
            lcReportHeading = "Details_Of_STT_Paid_DOS_LEDGER";
            lcDataHeading = lcPartyHead + dosChar.dosSpace;
            lcDateFrom = null;



            // The width 105 is also passed by PrintFooter, so headings and page breaks use the
            // same width.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 105, true, false, false,false);



        }
        #endregion

        #region [Page Break]

        /// <summary>
        /// Ends the current page through the inherited page-break helper. PrintBody calls it only
        /// when the line count reaches lnPgbreak, and then reprints the heading.
        /// </summary>
        void PrintFooter()
        {


            GetPageBreak(lcPrintLine, 105, true);


        }
        #endregion





    }
}
