/*
 * Writes a fixed-width text report from a list of PoolToPrincipal records, using output helpers
 * inherited from DosPrinting. PrintBody groups the records by Serial and writes each group in
 * three parts: a heading built by DoSetHeaing, one line per record, and a footer with the group's
 * quantity total and line count. The whole report is written again for each of tnTotcopies copies,
 * and only then is SW flushed and closed. The line counter lnPlineno and page counter lnPageno are
 * shared between the body loop and the page-break logic. DoSetHeaing gets its run code from
 * getNVALLAN, which builds a year-plus-run string when the exchange is "Depository".
 */
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;

namespace BLL
{
    public class dosPoolToPrincipal : DosPrinting
    {
        private Model.modUser _currUserobj;
        /// <summary>
        /// przrdnum is the 1-based row number printed on each line, and crdnum counts the lines
        /// written for the footer. Both are reset at the start of every serial group.
        /// </summary>
        private int przrdnum = 0, crdnum = 0;
        public dosPoolToPrincipal(Model.modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }
        public modUser currUserobj { get => _currUserobj; set => _currUserobj = value; }
        /// <summary>
        /// Each group heading takes Serial, Vallan, ICPREFIX and CMarkettype from the group's first
        /// record. DPID goes into the heading, while _dpId and _ClientId are printed on every body
        /// line.
        /// </summary>
        public void PrintBody(List<PoolToPrincipal> _listInterSettlementmain,string temp, string DPID, DateTime ExecutionDate, string ForLast, string FinancialYear, string Address, string Depository,string _BoAccNo,string _dpId ,string _ClientId,string tcExchange)
        {
            lnPageno = 0;
            GetOptionSelect(false, "");
            // Each pass writes the complete report again, so the output holds tnTotcopies
            // identical copies.
            for (int t = 0; t <= tnTotcopies - 1; t++)
            {
                lnPlineno = 0;
                tnPageskip = 0;

                string tcScheme_Cd = "";

                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
                // LINQ GroupBy keeps groups in the order their keys first appear. With serials 5,
                // 7, 5, group 5 (both rows) is written before group 7.
                var Grouping = _listInterSettlementmain.GroupBy(s => new { s.Serial}).Select(m => new { m.Key.Serial });
                foreach (var i in Grouping)
                {
                    long tnQty = 0;
                    przrdnum = 1;
                    crdnum = 0;
                    // Every group came from the list, so outerFor always has at least one element
                    // and outerFor[0] is valid.
                    var outerFor = _listInterSettlementmain.Where(s => s.Serial.Equals(i.Serial)).ToList();
                    DoSetHeaing( temp,Convert.ToInt32(outerFor[0].Serial), DPID, tcScheme_Cd, _BoAccNo, Convert.ToString(outerFor[0].Vallan), ExecutionDate,ForLast, FinancialYear, tcExchange,Address, Depository,outerFor[0].ICPREFIX,outerFor[0].CMarkettype);
                    for (var j = 0; j <= (outerFor.Count - 1); j++)
                    {
                        int tnGivenQty = Convert.ToInt32(outerFor[j].Givqty);
                        string tcWords = GetNoInWords(tnGivenQty);
                        // The check runs before a line is written. When the page is full, the page
                        // number advances and the current record's heading is reprinted before its
                        // line.
                        if ((lnPlineno >= lnPgbreak))
                        {
                            lnPageno += 1;
                            DoPageBreak();
                            DoSetHeaing(temp,Convert.ToInt32(outerFor[j].Serial), DPID, tcScheme_Cd, _BoAccNo, Convert.ToString(outerFor[j].Vallan), ExecutionDate, ForLast, FinancialYear, tcExchange, Address, Depository, outerFor[j].ICPREFIX, outerFor[j].CMarkettype);
                            lnPlineno = 0;
                        }
                        llBottomconfirmation = false;
                        var shortscrip1 = Convert.ToString(outerFor[j].Shortscrip);
                        // The scrip name is cut to 20 characters and padded to 21, so at least one
                        // space always separates it from the ISIN column.
                        if (shortscrip1.Length > 20)
                        {
                            shortscrip1 = shortscrip1.Substring(0, 20);
                        }
                        // Column widths are 4 (row number), 10 (dp id), 12 (client id), 21
                        // (scrip), 14 (ISIN), 12 (right-aligned quantity) and 12 (words). PadRight
                        // never truncates, so a longer dp id, client id or ISIN pushes the later
                        // columns to the right.
                        string lcLine = Chr(8730) + przrdnum.ToString().PadRight(4);
                        lcLine += _dpId.ToString().PadRight(10);
                        lcLine += _ClientId.PadRight(12);
                        lcLine += shortscrip1.PadRight(21)
                                                       + Convert.ToString(outerFor[j].Isincode).Trim().PadRight(14)
                                                       + Convert.ToString(outerFor[j].Givqty).Trim().PadLeft(12) + Chr(8730) + Convert.ToString(tcWords).Trim().PadRight(12) + Chr(109889);
                        // The total is summed as Int64, so a group of many large quantities can
                        // exceed the Int32 range without overflow.
                        tnQty = tnQty + Convert.ToInt64(outerFor[j].Givqty);
                        WritetoFile(lnSameLine, lcLine);
                        przrdnum=przrdnum+ 1;
                        crdnum = crdnum + 1;
                        
                        lnPlineno = lnPlineno + 1;
                    }
                    // The footer rule is 141 characters, the same width passed to GetHeading and
                    // GetPageBreak.
                    var lcLine1 = PrintLine("-", 141);
                    lcLine1 += Chr(109889);
                    lcLine1 = lcLine1 + Chr(281702) + tnQty.ToString() + Chr(352368) + crdnum.ToString() + Chr(342727) + ForLast + Chr(352417);
                    lnPlineno = lnPlineno + 1;
                    WritetoFile(lnSameLine, lcLine1);
                    WritetoFile(1, new string('-', 141) + Chr(8880));
                    
                }
            }
            // Flush and close happen only after every copy and group has been written.
            SW.Flush();
            SW.Close();
       

        }
        /// <summary>
        /// Concatenates Char count times, so a count of zero or less returns an empty string. For
        /// example, PrintLine("-", 3) returns "---".
        /// </summary>
        public string PrintLine(string Char, int count)
        {
            string ls_Print = string.Empty;
            for (var i = 0; i < count; i++)
            {
                ls_Print += Char;
            }

            return ls_Print;
        }
        /// <summary>
        /// Address must split on '?' into at least six parts, or the indexing below throws. Part 0
        /// gets its own heading line, and parts 1 to 5 are joined on the next line. The execution
        /// date and today's date are both formatted as dd/MM/yyyy.
        /// </summary>
        private void DoSetHeaing(string HeadingCaption, int tnRunno, string tcDpId, string tcdefopt, string tcBope, string tcNvallan, DateTime cExecutionDate, string cForLAst, string tcFinnoyr, string tcExchange, string Address, string tcDepository,string dp,string c)
        {
            string afterslash = getNVALLAN(tcExchange, tcNvallan, tcFinnoyr);
            string[] tcExchangeaddress = Address.Split(new char[] { '?' });
            string Execuiondt = cExecutionDate.ToString("dd/MM/yyyy");
            string DisplayDate = DateTime.Today.ToString("dd/MM/yyyy");
            lcReportHeading = Chr(8730) + HeadingCaption + Chr(109889);
            lcReportHeading = lcReportHeading + Chr(8730) + tcExchangeaddress[0].Trim() + Chr(109889);
            lcReportHeading = lcReportHeading + Chr(8730) + tcExchangeaddress[1].Trim() + Chr(8730) + tcExchangeaddress[2].Trim() + Chr(8730) + tcExchangeaddress[3].Trim() + Chr(8730) + tcExchangeaddress[4].Trim() + Chr(8730) + tcExchangeaddress[5].Trim() + Chr(278333);
            lcReportHeading = lcReportHeading + Chr(352482);
            bllSerialPrefix objSerialPrefix = new bllSerialPrefix();
            // The serial prefix depends on dp (the record's ICPREFIX), the depository and the run
            // number. It is printed between dp and the run number padded to 16.
            string tcSerialPrefix = objSerialPrefix.GetSerialPrefix(dp, tcDepository, Convert.ToString(tnRunno));
            lcReportHeading = lcReportHeading + Chr(342865) + dp + tcSerialPrefix + tnRunno.ToString().PadRight(16) + Chr(352573) + tcDpId + Chr(109889);
            lcReportHeading = lcReportHeading + Chr(352608) + tcBope.PadRight(25) + Chr(109889);
            lcReportHeading = lcReportHeading + Chr(352645) + currUserobj.CompanyName.PadRight(25) + Chr(109889);
            lcReportHeading = lcReportHeading + Chr(342997) + Execuiondt.PadRight(28) + Chr(352682) + DisplayDate + Chr(109889);
            lcReportHeading = lcReportHeading + Chr(343063) + c.PadRight(28) + Chr(352717) + afterslash + Chr(109889);
            lcDataHeading = Chr(352752);
            lcDataHeading = lcDataHeading + Chr(352978);
            lcDateFrom = null;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 141, true, true, true, false);
            

        }
        private void DoPageBreak()
        {
            GetPageBreak("", 141, true);
        }

        public string getNVALLAN(string Exchange, string NVALLAN, string FinancialYear)
        {
            string PDC = string.Empty;

            // For any other exchange the run number is returned unchanged, so "45" stays "45".
            if (Exchange == "Depository")
            {
                string first = string.Empty;
                if (NVALLAN.Length < 3)
                {
                    // Pad a shorter run number to three characters with leading zeros.
                    NVALLAN = NVALLAN.PadLeft(3, '0');
                }
                string[] nv = NVALLAN.Select(x => x.ToString()).ToArray();
                // Keep only the last three characters of the padded run number. With "45" padded
                // to "045" and a year of "2023-2024", the result is "2324" + "045" = "2324045". A
                // one-character run number is padded to three first.
                first = nv[NVALLAN.Length - 3] + nv[NVALLAN.Length - 2] + nv[NVALLAN.Length - 1];
                string second = FinancialYear;
                string[] PDC1 = second.Select(x => x.ToString()).ToArray();
                // FinancialYear must be at least nine characters long, because characters 2, 3, 7
                // and 8 are read.
                second = PDC1[2] + PDC1[3] + PDC1[7] + PDC1[8];
                PDC = second + first;
                return PDC;

            }
            else
            {
                return NVALLAN;
            }

        }

    }
}
