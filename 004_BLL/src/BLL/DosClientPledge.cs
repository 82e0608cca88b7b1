/*
 * Turns a list of client pledge rows into fixed-width report text and writes it through the
 * helpers inherited from DosPrinting. PrintBody first calls GetOptionSelect and GetRundate, then
 * repeats the whole report once per requested copy. Within each copy it groups the rows by client
 * code and calls HeaderFormat for each client to build the heading: name, address, PAN GIR line
 * and phone numbers. It then writes one padded line per security. PrintBody, HeaderFormat and
 * PrintPageBreak share the inherited line counter lnPlineno and page counter lnPageno, and the
 * stream SW is flushed and closed only after the last copy.
 */
#region
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.VisualBasic;
using Model;
#endregion

namespace BLL
{
    public class DosClientPledge : DosPrinting
    {
        /// <summary>
        /// Set by the constructor and used in this class only to fetch the run date.
        /// </summary>
        private modUser CurrUserObj
        {
            get;
            set;
        }
        
        /// <summary>
        /// Trimmed client code and PAN GIR of the client whose heading is being built; HeaderFormat
        /// overwrites both for each client.
        /// </summary>
        private string lcClientCode = string.Empty;
        private string lcPanGir     = string.Empty;

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="vCurrUserObj"></param>
        public DosClientPledge(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        ///     Print Client Pledge Report
        /// </summary>
        /// <param name="lstClientPledgeRpt"></param>
        public void PrintBody(List<ClientPledgeRptSC> lstClientPledgeRpt)
        {

            // get Option Select
            this.GetOptionSelect(false, "");

            // get Rundate
            this.GetRundate(this.CurrUserObj);

            //
            //total copies required
            // loop required number of copies
            // " TotCopies set from Doslibrary mnTotCopies in DosOptionScreen
            for (int copyInt = 0; copyInt <= (this.tnTotcopies - 1); copyInt++)
                // begin for copyInt
            {

                //
                //Report Statring at which line in paper
                this.lnPlineno = 10;
                // Initialize Page Number
                this.lnPageno = 1;

                //
                // Initialize Page Skip
                this.tnPageskip = 0;

                //
                if (this.tnPageskip == 1)
                {
                    this.lnPlineno = 10;
                    this.lnPageno = 1;
                } // end if pageskip

                // Yields one entry per distinct client code, in order of first appearance, so the
                // input need not be sorted; for example, codes A, B, A give groups A then B, and
                // both A rows print together under A.
                var groupByClientData = from c in lstClientPledgeRpt
                    group c by new {c.CCLIENTCODE}
                    into grp
                    select new
                    {
                        ClientCode = grp.Key.CCLIENTCODE
                    };

                foreach (var client in groupByClientData)
                {
                    llBottomconfirmation = false;
                    // Refilters the full input for each client. The list always has at least one
                    // row because the code came from the input, and the header code relies on that
                    // when it reads lst[0].
                    var lst  = lstClientPledgeRpt.Where(c => c.CCLIENTCODE.Equals(client.ClientCode)).ToList();
                    // Fills the inherited heading fields for this client and passes them to
                    // GetHeading before the client title line is written.
                    HeaderFormat(lst);
                    var strClientHeader = "";
                    // For example, code A1 with name N gives "Client Code: A1    N :".
                    strClientHeader = "Client Code: " + lst[0].CCLIENTCODE + "    " + lst[0].CCLIENTNAME + " :";
                    
                    this.WritetoFile(this.lnSameLine, strClientHeader);

                    // Reserves two lines for the title before the security rows are checked
                    // against lnPgbreak.
                    this.lnPlineno = this.lnPlineno + 2;
                    for (var i = 0; i < lst.Count; i++)
                    {
                        // Checked before each row. When the counter reaches the page limit, a new
                        // page starts, the counter restarts at 15 and the same client's heading is
                        // repeated.
                        if (this.lnPlineno >= this.lnPgbreak)
                        {
                            // begin if print head
                            this.PrintPageBreak();
                            this.lnPlineno = 15;
                            HeaderFormat(lst);
                        }

                        // Each text column is trimmed, padded to one more than its width and cut
                        // back to that width, so short values are space-filled and long ones are
                        // truncated. For example, scrip code "ABC" becomes "ABC" plus seven
                        // spaces, and a 25-character name keeps its first 20. Each number is
                        // printed with two decimals in the invariant culture and right-aligned in
                        // 12 characters, so 1234.5 becomes "     1234.50".
                        var lcStrReport = lst[i].CSCRIPCODE.ToString().Trim().PadRight(11).Substring(0, 10) +
                            lst[i].CISINCODE.ToString().Trim().PadRight(15).Substring(0, 14) +
                            lst[i].CSCRIPNAME.ToString().Trim().PadRight(21).Substring(0, 20) +
                            // marketrate
                            Convert.ToDouble(lst[i].NMARKETRATE).ToString("F", CultureInfo.InvariantCulture).PadLeft(12) +
                            // bensec
                            Convert.ToDouble(lst[i].NBENSTOCK).ToString("F", CultureInfo.InvariantCulture).PadLeft(12) +
                            // stockvalue
                            Convert.ToDouble(lst[i].NSTOCKVALUE).ToString("F", CultureInfo.InvariantCulture).PadLeft(12) +
                            // valfactor
                            Convert.ToDouble(lst[i].NVALFACTOR).ToString("F", CultureInfo.InvariantCulture).PadLeft(12) +
                            // stkvalhv
                            Convert.ToDouble(lst[i].NSTKVALHV).ToString("F", CultureInfo.InvariantCulture).PadLeft(12) +
                            // pledgeqty
                            Convert.ToDouble(lst[i].NPLEDGEQTY).ToString("F", CultureInfo.InvariantCulture).PadLeft(12) +
                            // pledgeval
                            Convert.ToDouble(lst[i].NPLEDGEVAL).ToString("F", CultureInfo.InvariantCulture).PadLeft(12) +
                            // borrow
                            Convert.ToDouble(lst[i].NBORROWING).ToString("F", CultureInfo.InvariantCulture).PadLeft(12) +
                            Strings.Chr(15)
                            ;
                        this.WritetoFile(this.lnSameLine, lcStrReport);
                    }

                    // After the client's rows a page break is forced, so each client's block ends
                    // its page and the line counter starts again from 0.
                    this.lnPlineno++;
                    this.PrintPageBreak();
                    this.lnPlineno = 0;

                }
                // A 170-character dash rule closes each copy, after all of its clients.
                this.WritetoFile(1, new string('-', 170) + Strings.Chr(20));
            } // end for copyInt
            
            // Flushed and closed once, after every copy has been written.
            this.SW.Flush();
            this.SW.Close();
        }

        /// <summary>
        /// Reads every heading value from lst[0] only, since name, address, PAN GIR and phones are
        /// the same for all of one client's rows.
        /// </summary>
        private void HeaderFormat(List<ClientPledgeRptSC> lst)
        {
            // The report number stays blank, so the label reads "Report No: ".
            this.lcReportNo = "";
            this.lcReportnumber = "Report No: " + this.lcReportNo;


            this.lcDateFrom = null;

            this.lcDataHeading = "ISIN            CODE         SCRIP DESCRIPTION    MARKET RATE  BEN.QTY.    STOCK VALUE ";
            this.lcDataHeading = this.lcDataHeading + " VAL.FACTOR     STK.VALUE    PLEDGE QTY.  PLEDGE VAL  BORROWING ";

            this.lcClientCode = lst[0].CCLIENTCODE.ToString().Trim();

            this.lcPanGir = lst[0].CPANGIR.ToString().Trim();

            this.lcReportHeading = Strings.Chr(15) + lst[0].CCLIENTNAME + Strings.Chr(15);


            // Uses the correspondence address when CCORRADDRESS1 is not blank; otherwise it uses
            // the registered address fields.
            if (lst[0].CCORRADDRESS1.ToString().Trim() == string.Empty)
            {
                // A non-blank address field is appended with a trailing Chr(15). When the field is
                // blank, the next field is appended in its place with no separator.
                this.lcReportHeading = this.lcReportHeading + (lst[0].CADDRESS1.ToString().Trim() == string.Empty
                    ? lst[0].CADDRESS2.ToString().Trim()
                    : lst[0].CADDRESS1.ToString().Trim() + Strings.Chr(15));
                this.lcReportHeading = this.lcReportHeading + (lst[0].CADDRESS2.ToString().Trim() == string.Empty
                    ? lst[0].CADDRESS3.ToString().Trim()
                    : lst[0].CADDRESS2.ToString().Trim() + Strings.Chr(15));
                // If ADDRESS3 is blank, the city, pin code and country go here; otherwise ADDRESS3
                // does.
                this.lcReportHeading = this.lcReportHeading + (lst[0].CADDRESS3.ToString().Trim() == string.Empty
                    ? lst[0].CCITY.ToString().Trim() + " - " +
                      lst[0].NPINCODE.ToString().Trim() + Strings.Chr(15) + lst[0].CCOUNTRY.ToString().Trim()
                    : lst[0].CADDRESS3.ToString().Trim() + Strings.Chr(15));
                // If ADDRESS3 is blank, the PAN GIR text is appended here; otherwise the city,
                // pin, state and country line is, with the city part dropped when the city is
                // blank.
                this.lcReportHeading = this.lcReportHeading + (lst[0].CADDRESS3.ToString().Trim() == string.Empty
                    ? "PAN GIR No.: " + lst[0].CPANGIR
                    : (lst[0].CCITY.ToString().Trim() == string.Empty
                        ? ""
                        : lst[0].CCITY.ToString().Trim() + " - ") + lst[0].NPINCODE.ToString().Trim() + " " +
                      lst[0].CSTATE.ToString().Trim() + " " + lst[0].CCOUNTRY.ToString().Trim() + Strings.Chr(15));
                // Repeats the same choice so its first three characters show whether PAN GIR was
                // already written. For example, if ADDRESS3 is "Y", lcTest starts with the city or
                // pin code, so the PAN GIR line is appended next.
                var lcTest = lst[0].CADDRESS3.ToString().Trim() == string.Empty ? "PAN GIR No.: " + this.lcPanGir
                    : (lst[0].CCITY.ToString().Trim() == string.Empty
                        ? ""
                        : lst[0].CCITY.ToString().Trim() + " - ") + lst[0].NPINCODE.ToString().Trim() + " " +
                      lst[0].CSTATE.ToString().Trim() + " " + lst[0].CCOUNTRY.ToString().Trim();
                this.lcReportHeading = this.lcReportHeading + (lcTest.Substring(0, 3) == "PAN" ? ""
                    : "PAN GIR No.: " + this.lcPanGir + Strings.Chr(15));
            }
            else
            {
                // Follows the same pattern as the registered-address branch, using the
                // correspondence fields.
                this.lcReportHeading = this.lcReportHeading + (lst[0].CCORRADDRESS1.ToString().Trim() == string.Empty
                    ? lst[0].CCORRADDRESS2.ToString().Trim()
                    : lst[0].CCORRADDRESS1.ToString().Trim() + Strings.Chr(15));
                this.lcReportHeading = this.lcReportHeading + (lst[0].CCORRADDRESS2.ToString().Trim() == string.Empty
                    ? lst[0].CCORRADDRESS3.ToString().Trim()
                    : lst[0].CCORRADDRESS2.ToString().Trim() + Strings.Chr(15));
                this.lcReportHeading = this.lcReportHeading + (lst[0].CCORRADDRESS3.ToString().Trim() == string.Empty
                    ? lst[0].CCORRCITY.ToString().Trim() + " - " + lst[0].NCORRPINCODE.ToString().Trim() + Strings.Chr(15) +
                      lst[0].CCORRCOUNTRY.ToString().Trim()

                    : lst[0].CCORRADDRESS3.ToString().Trim() + Strings.Chr(15));
                this.lcReportHeading = this.lcReportHeading + (lst[0].CCORRADDRESS3.ToString().Trim() == string.Empty
                    ? "PAN GIR No.: " + this.lcPanGir
                    : (lst[0].CCORRCITY.ToString().Trim() == string.Empty
                           ? ""
                           : lst[0].CCORRCITY.ToString().Trim() + " - ") + lst[0].NCORRPINCODE.ToString().Trim() + " " +
                      lst[0].CCORRSTATE.ToString().Trim() + " " + lst[0].CCORRCOUNTRY.ToString().Trim() + Strings.Chr(15));
                // Decides, as in the other branch, whether PAN GIR still needs appending after the
                // correspondence lines.
                var lcTest = lst[0].CCORRADDRESS3.ToString().Trim() == string.Empty ? "PAN GIR No.: " + this.lcPanGir
                    : (lst[0].CCORRCITY.ToString().Trim() == string.Empty
                           ? ""
                           : lst[0].CCORRCITY.ToString().Trim() + " - ") + lst[0].NCORRPINCODE.ToString().Trim() + " " +
                      lst[0].CCORRSTATE.ToString().Trim() + " " + lst[0].CCORRCOUNTRY.ToString().Trim();
                this.lcReportHeading = this.lcReportHeading + (lcTest.Substring(0, 3) == "PAN" ? ""
                    : "PAN GIR No.: " + this.lcPanGir + Strings.Chr(15));
            }

            // The mobile number, the telephone numbers and the fixed title close the heading. TEL2
            // and TEL3 are joined without a space.
            this.lcReportHeading = this.lcReportHeading + lst[0].CMOBILE.ToString().Trim() + Strings.Chr(15);
            this.lcReportHeading = this.lcReportHeading + "Tel : " + lst[0].CTEL1.ToString().Trim() + " " +
                                   lst[0].CTEL2.ToString().Trim() + lst[0].CTEL3.ToString().Trim() + Strings.Chr(15);
            this.lcReportHeading = this.lcReportHeading + "PledgeSecurity";

            this.GetHeading(this.lcReportnumber, this.lcReportHeading, this.lcDataHeading, this.lcDateFrom, 156, true, true, false, false);
        }
        /// <summary>
        /// Advances the page number before emitting the break.
        /// </summary>
        private void PrintPageBreak()
        {
            this.lnPageno = this.lnPageno + 1;
            this.GetPageBreak("", 151, true);
        }
    }
}
