/*
 * Produces a fixed-width text printout of client annexure rows, grouped by exchange, book type,
 * session and contract, using the writer and counters inherited from DosPrinting. PrintBody drives
 * everything: for each copy it builds a client header block, then for each client row it filters
 * and sorts that client's annexure rows and prints group headings, one line per row, running
 * totals and a footer with company name and date. PrintHeader and PrintPageBreak wrap the general
 * GetSTTCashHeading and GetPageBreakCustom with this report's width of 127 and its fixed column
 * heading. All methods share the inherited line counter lnPlineno, which is compared with
 * lnPgbreak to decide when to start a new page.
 */
using DocumentFormat.OpenXml.Vml;
using DocumentFormat.OpenXml.Vml.Office;
using DocumentFormat.OpenXml.Vml.Spreadsheet;
using DocumentFormat.OpenXml.Vml.Wordprocessing;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

/// <summary>
/// Outer holder with an empty constructor; all printing is done by the nested Ledger class.
/// </summary>
public class STTClientBreakUpCashDos
{
    public STTClientBreakUpCashDos()
    {
    }
    /// <summary>
    /// Reads and updates state inherited from DosPrinting (line and page counters, mode strings,
    /// the SW writer); PrintBody closes SW when it finishes.
    /// </summary>
    public class Ledger : DosPrinting
    {
        /// <summary>
        /// Hidden from the debugger's variable view; the private property below is its only
        /// accessor.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;
        /// <summary>
        /// Trimmed code of the client whose header is current; compared with each client row to
        /// detect a change, and used to select that client's annexure rows.
        /// </summary>
        private string _clientcode = string.Empty;
        /// <summary>
        /// Header text for the current client (name, codes, address, pan and Map values), kept in a
        /// field so that page breaks reprint the same header.
        /// </summary>
        private string ClientAdress1 = string.Empty;
        /// <summary>
        /// The user object supplies the company name, address and financial year printed in headers
        /// and footers.
        /// </summary>
        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        private Model.modUser CurrUserObj
        {
            get { return this._CurrUserObj; }
            set { this._CurrUserObj = value; }
        }

       
        /// <summary>
        /// Precondition: lstSTTClient must hold at least one row, and each client code in it needs
        /// at least one matching annexure row, since both lists are read at index 0 without a
        /// check.
        /// </summary>
        public void PrintBody(List<Model.getSTTPrintOutClient> lstSTTClient, List<Model.getSTTAnnexurePrintOut> lstSTTData)
        {
            // Keys of the group being printed; a row whose exchange, book type, session, contract
            // or product code differs from these starts a new group.
            string _excode = string.Empty;
            string _booktype = string.Empty;
            double _vallan = 0;
            double _productcode = 0;
            string _contractno = string.Empty;
            // Running amount for the current group, reset to zero each time its total line is
            // printed.
            double totalamt = 0;

            Boolean lccondensemode = false;


            // Page number is set to zero once, before the copies loop, so later copies continue
            // the numbering.
            lnPageno = 0;
            // Print options (condensed mode off) and the run date are set up through inherited
            // methods before any output.
            GetOptionSelect(lccondensemode, "");
            GetRundate(CurrUserObj);


            // Copies are written one after another into the same output; with tnTotcopies 2 the
            // loop runs for 0 and 1.
            for (int copiesPrinted = 0; copiesPrinted <= tnTotcopies - 1; copiesPrinted++)
            {

// Every copy starts from the first client row, so the first page's header always belongs to that
// client.
_clientcode= Convert.ToString( lstSTTClient[0].CCLIENTCODE.Trim());
// Name is padded to 50 and client and term codes to 12 each, so the labels line up across clients
// whatever the value lengths.
ClientAdress1 =
 lstSTTClient[0].CPREFIX.Trim() + 
(string.IsNullOrWhiteSpace(lstSTTClient[0].CPREFIX.Trim()) ? "" : " ") +
 lstSTTClient[0].CCLIENTNAME.Trim().PadRight(50) +
 "       " + "Client Code :" +
lstSTTClient[0].CCLIENTCODE.PadRight(12) +
"Trm Code :" +
lstSTTClient[0].CTERMCODE.PadRight(12) +
string.Empty;

// A blank first correspondence line selects the permanent address fields, otherwise the
// correspondence fields. Parts are joined with nothing between them, and a pin code that converts
// to empty or "0" is dropped along with the state: PINCODE 0 prints neither, PINCODE 123456 with
// CSTATE "X" appends "123456 X".
if (string.IsNullOrWhiteSpace(lstSTTClient[0].CCORRADDRESS1.Trim()))
{
    ClientAdress1 = ClientAdress1 +
(string.IsNullOrWhiteSpace(lstSTTClient[0].ADDRESS1.Trim()) ? "" :   lstSTTClient[0].ADDRESS1.Trim() + string.Empty) +
(string.IsNullOrWhiteSpace(lstSTTClient[0].ADDRESS2.Trim()) ? "" :   lstSTTClient[0].ADDRESS2.Trim() + string.Empty) +
(string.IsNullOrWhiteSpace(lstSTTClient[0].ADDRESS3.Trim()) ? "" :  lstSTTClient[0].ADDRESS3.Trim() + string.Empty) +
(string.IsNullOrWhiteSpace(lstSTTClient[0].CITY.Trim()) ? "" : lstSTTClient[0].CITY.Trim()) +
(Convert.ToString(lstSTTClient[0].PINCODE) == string.Empty | Convert.ToString(lstSTTClient[0].PINCODE) == "0"
                        ? ""
                        : lstSTTClient[0].PINCODE.ToString().Trim() + " " +
                          (string.IsNullOrWhiteSpace(lstSTTClient[0].CSTATE)
                              ? ""
                              : lstSTTClient[0].CSTATE.ToString().Trim()) + string.Empty) +
    "     pan :" +
    lstSTTClient[0].CPANGIR.Trim() +
    " Map :" +
    lstSTTClient[0].CMAPINID.Trim() +
    string.Empty;
}
else
{
    ClientAdress1 = ClientAdress1 +
(string.IsNullOrWhiteSpace(lstSTTClient[0].CCORRADDRESS1.Trim()) ? "" : lstSTTClient[0].CCORRADDRESS1.Trim() + string.Empty) +
(string.IsNullOrWhiteSpace(lstSTTClient[0].CCORRADDRESS2.Trim()) ? "" : lstSTTClient[0].CCORRADDRESS2.Trim() + string.Empty) +
(string.IsNullOrWhiteSpace(lstSTTClient[0].CCORRADDRESS3.Trim()) ? "" : lstSTTClient[0].CCORRADDRESS3.Trim() + string.Empty) +
(string.IsNullOrWhiteSpace(lstSTTClient[0].CITY1.Trim()) ? "" : lstSTTClient[0].CITY1.Trim()) +
(Convert.ToString(lstSTTClient[0].NCORRPINCODE) == string.Empty | Convert.ToString(lstSTTClient[0].NCORRPINCODE) == "0"
                     ? ""
                     : lstSTTClient[0].NCORRPINCODE.ToString().Trim() + " " +
                       (string.IsNullOrWhiteSpace(lstSTTClient[0].CCORRSTATE)
                           ? ""
                           : lstSTTClient[0].CCORRSTATE.ToString().Trim()) + string.Empty) +
 "     pan :" +
 lstSTTClient[0].CPANGIR.Trim() +
 " Map :" +
 lstSTTClient[0].CMAPINID.Trim() +
 string.Empty;
}


// First page starts counting at line zero before its header.
lnPlineno = 0; tnPageskip = 0;
// Trace: lnPlineno goes from 0 to 12 here, 6 added inside GetSTTCashHeading and 6 more by
// PrintHeader.
PrintHeader(ClientAdress1);


// Only when tnPageskip is 1 are the header's lines left out of the count.
if (tnPageskip == 1)
{
    lnPlineno = 0;
}



              string  lcPrintLine = string.Empty;


                // One pass per client row; each row, not only each new client, closes any open
                // total and then prints the annexure for the current _clientcode.
                foreach (Model.getSTTPrintOutClient objsttnew in lstSTTClient)
                {

                    // On a client change the header text is rebuilt as above and 7 lines are
                    // counted; the new text is printed only at the next page break.
                    if (objsttnew.CCLIENTCODE.Trim() != _clientcode)
                    {


                        _clientcode =  objsttnew.CCLIENTCODE.Trim();

ClientAdress1 =

 objsttnew.CPREFIX.Trim() +
(string.IsNullOrWhiteSpace(objsttnew.CPREFIX.Trim()) ? "" : " ") +
 objsttnew.CCLIENTNAME.Trim().PadRight(50) +
 "       " + "Client Code :" +
objsttnew.CCLIENTCODE.PadRight(12) +
"Trm Code :" +
objsttnew.CTERMCODE.PadRight(12) +
string.Empty;

// Same choice between permanent and correspondence address fields as for the first client.
if (string.IsNullOrWhiteSpace(objsttnew.CCORRADDRESS1.Trim()))
                        {
                            ClientAdress1 = ClientAdress1 +
(string.IsNullOrWhiteSpace(objsttnew.ADDRESS1.Trim()) ? "" :  objsttnew.ADDRESS1.Trim() + string.Empty) +
(string.IsNullOrWhiteSpace(objsttnew.ADDRESS2.Trim()) ? "" :  objsttnew.ADDRESS2.Trim() + string.Empty) +
(string.IsNullOrWhiteSpace(objsttnew.ADDRESS3.Trim()) ? "" :  objsttnew.ADDRESS3.Trim() + string.Empty) +
(string.IsNullOrWhiteSpace(objsttnew.CITY.Trim()) ? "" : objsttnew.CITY.Trim()) +
(Convert.ToString(objsttnew.PINCODE) == string.Empty | Convert.ToString(objsttnew.PINCODE) == "0"
                                    ? ""
                                    : objsttnew.PINCODE.ToString().Trim() + " " +
                                      (string.IsNullOrWhiteSpace(objsttnew.CSTATE)
                                          ? ""
                                          : objsttnew.CSTATE.ToString().Trim()) + string.Empty) +
                            "     pan :" +
                             objsttnew.CPANGIR.Trim() +
                            " Map :" +
                             objsttnew.CMAPINID.Trim() +
                            string.Empty;

                            lnPlineno = lnPlineno + 7;
                        }
                        else
                        {
                            ClientAdress1 = ClientAdress1 +
(string.IsNullOrWhiteSpace(objsttnew.CCORRADDRESS1.Trim()) ? "" :  objsttnew.CCORRADDRESS1.Trim() + string.Empty) +
(string.IsNullOrWhiteSpace(objsttnew.CCORRADDRESS2.Trim()) ? "" :  objsttnew.CCORRADDRESS2.Trim() + string.Empty) +
(string.IsNullOrWhiteSpace(objsttnew.CCORRADDRESS3.Trim()) ? "" :   objsttnew.CCORRADDRESS3.Trim() + string.Empty) +
(string.IsNullOrWhiteSpace(objsttnew.CITY1.Trim()) ? "" : objsttnew.CITY1.Trim()) +
(Convert.ToString(objsttnew.NCORRPINCODE) == string.Empty | Convert.ToString(objsttnew.NCORRPINCODE) == "0"
                              ? ""
                              : objsttnew.NCORRPINCODE.ToString().Trim() + " " +
                                (string.IsNullOrWhiteSpace(objsttnew.CCORRSTATE)
                                    ? ""
                                    : objsttnew.CCORRSTATE.ToString().Trim()) + string.Empty) +
         "     pan :" +
          objsttnew.CPANGIR.Trim() +
         " Map :" +
          objsttnew.CMAPINID.Trim() +
         string.Empty;

                            lnPlineno = lnPlineno + 7;
                        }

                    }

llBottomconfirmation = false;

            // Page check before this row's footer and annexure; a new page gets the current
            // client's header and resets the count to zero, so those header lines are not counted.
            if (lnPlineno >= lnPgbreak)
            {
                PrintPageBreak();
                lnPageno = lnPageno + 1;
                PrintHeader(ClientAdress1);
                lnPlineno = 0;
            }


                        // A non-zero total left from the previous pass closes that group with its
                        // total line, the company name and today's date. Math.Round rounds half to
                        // even, so 12.5 prints as 12.00 and 12.6 as 13.00.
                        if (totalamt != 0)
                        {
                            lcPrintLine = "Total For Val Lan " + "        ".PadLeft(69) + Math.Round(totalamt, 0).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(9) + "       ";
                            WritetoFile(lnSameLine, lcPrintLine);
                            lnPlineno = lnPlineno + 4;

                            // This footer adds 4, 5 and 2 to the line count.
                            lcPrintLine = " "+ CurrUserObj.CompanyName+ "       ";
                            lnPlineno = lnPlineno + 5;

                            WritetoFile(lnSameLine, lcPrintLine);
                            lcPrintLine = "Date : " + DateTime.Now.ToString("dd/MM/yyyy") + string.Empty;
                            lnPlineno = lnPlineno + 2;
                            WritetoFile(lnSameLine, lcPrintLine);
                            totalamt = 0;
                        }


                        // Only this client's annexure rows are printed, sorted so that rows
                        // sharing exchange, book type, session and contract sit together. The
                        // group-change test further down needs that order. Without it, one group
                        // would print its heading and total several times. The client code is
                        // trimmed here and on the header side, so codes stored with trailing
                        // spaces still match.
                        var lstData = lstSTTData.Where(cd => cd.CCLIENTCODE.Trim() == _clientcode)
                            .OrderBy(c => c.EXCHCODE)
                            .ThenBy(c => c.BOOKTYPE)
                            .ThenBy(c => c.VALLAN)
                            .ThenBy(c => c.CCONTRACT)
                            .ToList();
                        // The first group's heading is printed before the loop, so the first row
                        // matches these keys and its heading is not printed twice.
                        _excode = lstData[0].EXCHCODE;
                        _booktype = lstData[0].BOOKTYPE;
                        _vallan = lstData[0].VALLAN;
                        _productcode = lstData[0].NPRODUCTCODE;
                        _contractno = lstData[0].CCONTRACT;
                        // Session is padded to 7; product code is part of the group key but is not
                        // shown in the heading.
                        lcPrintLine =
                    "Exchange :" +
                    _excode +
                    " ".PadLeft(8) +
                    "Booktype :" + _booktype + " ".PadLeft(8) + "Session : " +
                    _vallan.ToString().PadLeft(7) + " ".PadLeft(8) + "Contract No" + "   :" + _contractno +
                    "       ";
                        lnPlineno = lnPlineno + 5;
                        WritetoFile(lnSameLine, lcPrintLine);



                        foreach (Model.getSTTAnnexurePrintOut objstt in lstData)
                            {
                                // The check runs only at the start of a row, so a heading or total
                                // printed after it can go a few lines past lnPgbreak before the
                                // next check.
                                if (lnPlineno >= lnPgbreak)
                                {
                                    PrintPageBreak();
                                    lnPageno = lnPageno + 1;
                                    PrintHeader(ClientAdress1);
                                    lnPlineno = 0;
                                }


                                // Product code is compared as well, though it is not a sort key,
                                // so within one sorted group a new heading prints whenever the
                                // product code differs from the row before.
                                if (objstt.EXCHCODE != _excode |
                            objstt.BOOKTYPE != _booktype |
                            objstt.VALLAN != _vallan |
                            objstt.CCONTRACT != _contractno |
                            objstt.NPRODUCTCODE != _productcode)
                            {
                                _excode = objstt.EXCHCODE;
                                _booktype = objstt.BOOKTYPE;
                                _vallan = objstt.VALLAN;
                                _productcode = objstt.NPRODUCTCODE;
                                _contractno = objstt.CCONTRACT;


                                // Closes the previous group's total before the new heading; this
                                // path adds 5 lines and prints no company or date footer.
                                if (totalamt != 0)
                                {
                                    lcPrintLine = "Total For Val Lan " + "        ".PadLeft(69) + Math.Round(totalamt, 0).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(9) + "       " ;
                                    WritetoFile(lnSameLine, lcPrintLine);
                                    lnPlineno = lnPlineno + 5;
                                    totalamt = 0;
                                }
                                lcPrintLine =
                     "Exchange :" +
                     _excode +
                     " ".PadLeft(8) +
                     "Booktype :" + _booktype + " ".PadLeft(8) + "Session : " +
                     _vallan.ToString().PadLeft(7) + " ".PadLeft(8) + "Contract No" + "   :" + _contractno +
                     "       ";
                                lnPlineno = lnPlineno + 5;
                                WritetoFile(lnSameLine, lcPrintLine);
                            }


                            // Quantities decide which column blocks a row fills. After the
                            // 15-character scrip name come three blocks of quantity, NWAP,
                            // quantity times NWAP and one NSTT amount, then a row total; unused
                            // blocks are written as spaces so columns stay aligned. Quantities
                            // format to whole numbers with "0"; NWAP uses "########0.00", so 0.5
                            // prints as 0.50.
                            double lcbuyqty = objstt.NBUYQTY;
                            double lcsellqty = objstt.NSELLQTY;
                            double lcNetqtyBuy = (lcbuyqty - lcsellqty);
                            // Equal non-zero buy and sell, e.g. buy 100 sell 100: only the third
                            // block is filled, with the buy quantity and NSTTONJOB, which is also
                            // the row total.
                            if (lcbuyqty != 0 && lcsellqty != 0 && lcNetqtyBuy == 0)
                            {
                                // PadRight then Substring fixes the name at 15 characters: a
                                // 17-character name loses its last 2, a shorter one is padded with
                                // spaces.
                                lcPrintLine = objstt.CSCRIPNAME.PadRight(15).Substring(0, 15) +
                                              " " + " ".PadLeft(6) +
                                              " " + " ".PadLeft(8) +
                                              " " + " ".PadLeft(9) +
                                              " " + " ".PadLeft(7) +
                                              " " + " ".PadLeft(6) +
                                              " " + " ".PadLeft(8) +
                                              " " + " ".PadLeft(9) +
                                              " " + " ".PadLeft(7) +
                                              " " +
                                              lcbuyqty.ToString("0", CultureInfo.InvariantCulture).PadLeft(6) +
                                              " " +
                                              objstt.NWAP.ToString("########0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(8) +
                                              " " +
                                              (lcbuyqty * objstt.NWAP)
                                                  .ToString("########0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(10) +
                                              " " +
                                              objstt.NSTTONJOB.ToString("0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(7) +
                                              " " +
                                              objstt.NSTTONJOB.ToString("0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(8) +
                                              " ";
                                // Each case adds to totalamt exactly the amount it prints as its
                                // row total.
                                totalamt = totalamt + objstt.NSTTONJOB;
                            }

                            else if (lcsellqty > lcbuyqty & lcbuyqty != 0 & lcNetqtyBuy != 0)
                            {
                                // Sell above a non-zero buy, e.g. buy 40 sell 100: the second
                                // block shows the 60 difference with NSTTSONDEL, the third shows
                                // the 40 bought with NSTTONJOB, and the row total is their sum.
                                lcPrintLine = objstt.CSCRIPNAME.PadRight(15).Substring(0, 15) +
                                              " " + " ".PadLeft(6) +
                                              " " + " ".PadLeft(8) +
                                              " " + " ".PadLeft(9) +
                                              " " + " ".PadLeft(7) +
                                              " " +
                                              (lcsellqty - lcbuyqty).ToString("0", CultureInfo.InvariantCulture)
                                                  .PadLeft(6) +
                                              " " +
                                              objstt.NWAP.ToString("########0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(8) +
                                              " " +
                                              ((lcsellqty - lcbuyqty) * objstt.NWAP)
                                                  .ToString("########0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(10) +
                                              " " +
                                              objstt.NSTTSONDEL.ToString("0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(7) +
                                              " " +
                                              lcbuyqty.ToString("0", CultureInfo.InvariantCulture)
                                                  .PadLeft(6) +
                                              " " +
                                              objstt.NWAP.ToString("########0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(8) +
                                              " " +
                                              (lcbuyqty * objstt.NWAP)
                                                  .ToString("########0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(10) +
                                              " " +
                                              objstt.NSTTONJOB.ToString("0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(7) +
                                              " " +
                                              (objstt.NSTTONJOB + objstt.NSTTSONDEL).ToString(
                                                  "0.00", CultureInfo.InvariantCulture).PadLeft(7) +
                                              " ";
                                totalamt = totalamt + objstt.NSTTONJOB + objstt.NSTTSONDEL;
                            }


                            else if (lcsellqty > lcbuyqty &
                                     lcbuyqty == 0 &
                                     lcNetqtyBuy < 0)
                            {
                                // Sell with no buy, e.g. buy 0 sell 50: the second block shows all
                                // 50 with NSTTSONDEL, the third block is blank, and NSTTSONDEL is
                                // the row total.
                                lcPrintLine = objstt.CSCRIPNAME.PadRight(15).Substring(0, 15) +
                                              " " + " ".PadLeft(6) +
                                              " " + " ".PadLeft(8) +
                                              " " + " ".PadLeft(9) +
                                              " " + " ".PadLeft(7) +
                                              " " +
                                              lcsellqty.ToString("0", CultureInfo.InvariantCulture)
                                                  .PadLeft(6) +
                                              " " +
                                              objstt.NWAP.ToString("########0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(8) +
                                              " " +
                                              (lcsellqty * objstt.NWAP)
                                                  .ToString("########0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(10) +
                                              " " +
                                              objstt.NSTTSONDEL.ToString("0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(7) +
                                              " " + " ".PadLeft(6) +
                                              " " + " ".PadLeft(8) +
                                              " " + " ".PadLeft(9) +
                                              " " + " ".PadLeft(7) +
                                              " " +
                                              objstt.NSTTSONDEL.ToString("0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(8) +
                                              " ";
                                totalamt = totalamt + objstt.NSTTSONDEL;
                            }


                            else if (lcbuyqty > lcsellqty & lcsellqty != 0 & lcNetqtyBuy != 0)
                            {
                                // Buy above a non-zero sell, e.g. buy 100 sell 30: the first block
                                // shows the 70 difference with NSTTPONDEL, the third the 30 sold
                                // with NSTTONJOB, and the row total sums both.
                                lcPrintLine = objstt.CSCRIPNAME.PadRight(15).Substring(0, 15) +
                                              " " +
                                              (lcbuyqty - lcsellqty).ToString("0", CultureInfo.InvariantCulture)
                                                  .PadLeft(6) +
                                              " " +
                                              objstt.NWAP.ToString("########0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(8) +
                                              " " +
                                              ((lcbuyqty - lcsellqty) * objstt.NWAP)
                                                  .ToString("########0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(10) +
                                              " " +
                                              objstt.NSTTPONDEL.ToString("0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(7) +
                                              " " + " ".PadLeft(6) +
                                              " " + " ".PadLeft(8) +
                                              " " + " ".PadLeft(9) +
                                              " " + " ".PadLeft(7) +
                                              " " +
                                              lcsellqty.ToString("0", CultureInfo.InvariantCulture)
                                                  .PadLeft(6) +
                                              " " +
                                              objstt.NWAP.ToString("########0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(8) +
                                              " " +
                                              (lcsellqty * objstt.NWAP)
                                                  .ToString("########0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(10) +
                                              " " +
                                              objstt.NSTTONJOB.ToString("0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(7) +
                                              " " +
                                              (objstt.NSTTPONDEL + objstt.NSTTONJOB).ToString(
                                                  "0.00", CultureInfo.InvariantCulture).PadLeft(7) +
                                              " ";
                                totalamt = totalamt + objstt.NSTTPONDEL + objstt.NSTTONJOB;
                            }


                            else if (lcbuyqty > lcsellqty &
                                     lcsellqty == 0 &
                                     lcNetqtyBuy == lcbuyqty)
                            {
                                // Buy with no sell, e.g. buy 80 sell 0: only the first block is
                                // filled, with 80 and NSTTPONDEL, which is also the row total.
                                lcPrintLine = objstt.CSCRIPNAME.PadRight(15).Substring(0, 15) +
                                              " " +
                                              lcbuyqty.ToString("0", CultureInfo.InvariantCulture)
                                                  .PadLeft(6) +
                                              " " +
                                              objstt.NWAP.ToString("########0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(8) +
                                              " " +
                                              (lcbuyqty * objstt.NWAP)
                                                  .ToString("########0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(10) +
                                              " " +
                                              objstt.NSTTPONDEL.ToString("0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(7) +
                                              " " + " ".PadLeft(6) +
                                              " " + " ".PadLeft(8) +
                                              " " + " ".PadLeft(9) +
                                              " " + " ".PadLeft(7) +
                                              " " + " ".PadLeft(6) +
                                              " " + " ".PadLeft(8) +
                                              " " + " ".PadLeft(9) +
                                              " " + " ".PadLeft(7) +
                                              " " +
                                              objstt.NSTTPONDEL.ToString("0.00", CultureInfo.InvariantCulture)
                                                  .PadLeft(8) +
                                              " ";
                                totalamt = totalamt + objstt.NSTTPONDEL;
                            }
                            // Each row line counts as one line.
                            lnPlineno = lnPlineno + 1;
                            WritetoFile(lnSameLine, lcPrintLine);
                            
                        }

                    }

               
                // After the last client row the final group's total and footer are printed; this
                // footer adds 5, 5 and 2 lines.
                if (totalamt != 0)
                {
                   
                   lcPrintLine = "Total For Val Lan " + "        ".PadLeft(69) + Math.Round(totalamt, 0).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(9) + "       ";
                    WritetoFile(lnSameLine, lcPrintLine);
                    lnPlineno = lnPlineno + 5;

                    lcPrintLine = " "+ CurrUserObj.CompanyName+"       ";
                   lnPlineno = lnPlineno + 5;
                    WritetoFile(lnSameLine, lcPrintLine);

                    lnPlineno = lnPlineno + 2;
                    lcPrintLine = "Date : " + DateTime.Now.ToString("dd/MM/yyyy") + string.Empty;
                    WritetoFile(lnSameLine, lcPrintLine);
                    totalamt = 0;
                }
                // The writer is flushed inside the copies loop and closed once all copies are
                // written.
                WritetoFile(lnSameLine, Environment.NewLine);


                SW.Flush();

            }
            // Closed once after all copies; PrintBody writes nothing more after this.
            SW.Close();

        }


        /// <summary>
        /// Prints this report's page header for the given client text: report code "RS", no report
        /// heading or date-from line, the fixed column heading, width 127, condensed mode off and
        /// the page number shown.
        /// </summary>
        private void PrintHeader(string tcClientAdd)
        {
            lcReportnumber = "RS";
            lcReportHeading = string.Empty;
            lcDataHeading = "Rate     Trd Amount  Stt-Sell S.Exp Br    S.Tax  Stamp  Other    Total  Net Amt  Date     Confirm        ";
            lcDateFrom = null;


            GetSTTCashHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, tcClientAdd, 127, true, false, false);

            
            // lnExtraline is still 6 from GetSTTCashHeading, so each header adds 12 to lnPlineno
            // in total.
            lnPlineno = lnPlineno + lnExtraline;
        }

        /// <summary>
        /// Writes in order: run date, time, page and report code; firm name between lcHeaderstart
        /// and lcHeaderend; company address, financial year and client text; an optional date-from
        /// line; an optional condense code; then a rule, the column heading and another rule.
        /// </summary>
        public void GetSTTCashHeading(
          string lcReportNumber, string lcReportHeading, string lcDataHeading, string lcDateFrom, string tcClientAdd,
          int lnRepeatNoOfChracter = 156, Boolean ShowFinYear = true, Boolean ShowCondense = true, Boolean gcSetPageNumber = false)
        {
            // Reset so that the count added below covers only this header.
            lnExtraline = 0;
            // Run date and time are refreshed only when their set-up flags are on; otherwise the
            // values already held in the inherited fields are printed.
            if (gcSetUpRunDate)
            {
                lcRundate = "DATE: " + DateTime.Today.Date.ToString("dd/MM/yyyy");
            }
            if (gcSetUpRunTime)
            {

                lcRuntime = "TIME: " + DateTime.Now.ToString("HH:mm:ss");
            }
            // With gcSetPageNumber false the label is rebuilt from lnPageno, which is 0 on the
            // first page.
            if (gcSetPageNumber == false)
            {
                lcPageno = "PAGE: " + lnPageno.ToString();
            }



            // Condensed mode prefixes the first line with lcCondensemode; both branches end it
            // with lcNormalmode.
            if (ShowCondense)
            {
                WritetoFile(1,
                    lcCondensemode + lcRundate + "".PadLeft(5) + lcRuntime + "".PadLeft(6)  +
                    lcPageno + "".PadLeft(9) +
                    lcReportnumber + lcNormalmode);

            }


            else
            {
                WritetoFile(1,
                    lcRundate + "".PadLeft(5) + lcRuntime + "".PadLeft(6)  +
                    lcPageno + "".PadLeft(9) +
                    lcReportnumber +
                    lcNormalmode);
            }



            WritetoFile(1, lcHeaderstart + gcFirmname + lcHeaderend);

            // Both branches write the same line, so ShowFinYear does not change the output.
            if (ShowFinYear)
            {
                WritetoFile(1,
                    CurrUserObj.CompanyAddress1 + " " + CurrUserObj.CompanyAddress2 +
                    "      FinYear: " + CurrUserObj.FinancialYear + "   " + tcClientAdd + string.Empty);
            }


            else
            {
                WritetoFile(1,
                   CurrUserObj.CompanyAddress1 + " " + CurrUserObj.CompanyAddress2 +
                    "      FinYear: "+ CurrUserObj.FinancialYear + "   " + tcClientAdd + string.Empty);
            }

            // Skipped when PrintHeader calls, since it passes null.
            if (lcDateFrom != null)
            {
                WritetoFile(1, lcHeaderstart + lcDateFrom + lcHeaderend);

            }

            if (ShowCondense)
                WritetoFile(1, lcCondensemode);

            // Six lines are counted whatever optional lines were written.
            lnExtraline = lnExtraline + 6;

            // Rule width: the default 156 becomes 150 dashes; any other value is used as given, so
            // PrintHeader's 127 gives 127.
            WritetoFile(
                1, new string('-', (lnRepeatNoOfChracter != 156) ? lnRepeatNoOfChracter : 150)
                );

            if (ShowCondense)
            {
                WritetoFile(1,
                    lcCondensemode + lcDataHeading );
            }
            else
            {
                WritetoFile(1,
                    lcDataHeading );
            }



            WritetoFile(
                1, new string('-', (lnRepeatNoOfChracter != 156) ? lnRepeatNoOfChracter : 150)
                );

            lnPlineno = lnPlineno + lnExtraline;
        }


        /// <summary>
        /// Ends a page by writing 127 spaces and a newline: the empty string sends
        /// GetPageBreakCustom to its blank-line branch. lcPrintLine here is the inherited field,
        /// not PrintBody's local.
        /// </summary>
        private void PrintPageBreak()
        {
            lcPrintLine = string.Empty;
            GetPageBreakCustom(lcPrintLine, 127, false);
        }

        /// <summary>
        /// With text: an optional dash rule and the text, then an '=' rule and newline; with an
        /// empty string only a line of spaces and a newline. Widths follow the same 156-to-150 rule
        /// as the header.
        /// </summary>
        public void GetPageBreakCustom(string lcPrintLine, int lnRepeatNoOfChracter = 156, Boolean ShowLine = true)
        {

            if (lcPrintLine != string.Empty)
            {
                if (ShowLine)
                {
                    WritetoFile(1,
                        new string('-',
                            (lnRepeatNoOfChracter != 156) ? lnRepeatNoOfChracter : 150)
                    );
                    WritetoFile(1, lcPrintLine);
                }

                WritetoFile(
                    1, new string(
                           '=', (lnRepeatNoOfChracter != 156) ? lnRepeatNoOfChracter : 150) + Environment.NewLine
                );
            }
            else
                WritetoFile(
                    1,
                    new string(' ', (lnRepeatNoOfChracter != 156) ? lnRepeatNoOfChracter : 150) + Environment.NewLine
                );

        }
    }
}
