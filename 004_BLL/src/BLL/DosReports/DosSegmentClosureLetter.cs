using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Model;

namespace BLL.DosReports
{
    /// <summary>
    /// Writes one segment-closure letter per client and ends each with a form feed, so every letter
    /// starts on a new page.
    /// </summary>
    public class dosSegmentClosureLetter : DosPrinting
    {
        private Model.modUser CurrUserObj;

        public dosSegmentClosureLetter()
        { }

        public void PrintBody(List<Model.ModSegmentClosure> lstsegmentclosure, string RunDate, string RunTime, string tcCompnayName)
        {
            GetOptionSelect(false);
            for (int lnTotalCopies = 0; lnTotalCopies <= tnTotcopies - 1; lnTotalCopies++)
            {
                // Line counting starts at 10, allowing for space above the letter body.
                lnPlineno = 10;
                lnPageno = 1;
                tnPageskip = 0;

                // tnPageskip was set to 0 just above, so this branch never runs.
                if (tnPageskip == 1)
                {
                    lnPlineno = 10;
                    lnPageno = 1;
                }
                for (int i = 0; i < (lstsegmentclosure.Count); i++)
                {
                    llBottomconfirmation = false;   // confirms whether report will be printed in the same page

                    // lnPgbreak is not set in this class, so this check relies on the value held
                    // by the base class.
                    if (lnPlineno >= lnPgbreak)    // check number of line in a page is greater than or equal to the probable line to print this main transaction.
                    {
                        GetPageBreakmodPagefooter();    // writes Form Feed at the end of the page to eject the page from the printer 
                        lnPageno++;    // Page Number is increased by 1 as the report will be printed in a next page.

                        lnPlineno = 10;
                    }
                    // The letter date is the current machine date, read for each letter; the
                    // RunDate and RunTime arguments are not used.
                    string today1 = DateTime.Now.ToString("dd/MM/yyyy");
                    string lcstr = tcCompnayName + " Segment Closure Letter";

                    lcstr = lcstr + "                                       Date.     " + today1 + "\r\n";
                    lcstr += "To,\r\n";
                    // Client fields are joined as they are; a null field adds nothing and leaves a
                    // blank line.
                    lcstr = lcstr + lstsegmentclosure[i].CCLIENTNAME + "\r\n";
                    lcstr = lcstr + lstsegmentclosure[i].CADDRESS1 + " 	\r\n";
                    lcstr = lcstr + lstsegmentclosure[i].CADDRESS2 + "\r\n";
                    lcstr = lcstr + lstsegmentclosure[i].CADDRESS3 + " 	\r\n";
                    lcstr = lcstr + lstsegmentclosure[i].CCITY + "  " + lstsegmentclosure[i].CPINCODE + " " + lstsegmentclosure[i].CCOUNTRY + "\r\n";
                    lcstr += "Dear Sir/Madam,\r\n\r\n";
                    lcstr += "                                      Sub :Segment Closure \r\n\r\n";
                    lcstr += "        This is with reference to closure of  of your Terminal with us.\r\n";
                    lcstr += "Kindly allow 3 Working Days for Exchange System to reflect  your request of Segment closure as the system is in parallel run mode with Legacy System.\r\n";
                    lcstr += "Please note that Trading Generation Terminal Code is not functional if you have subscribed IPBULK for either CM or F&O Segment.\r\n";
                    lcstr = lcstr + "        The Terminal Code mentioned above have been removed from our database for  " + lstsegmentclosure[i].CTERMINALCODE + ".\r\n";
                    lcstr = lcstr + "        We have marked your UCC Code as " + lstsegmentclosure[i].CCLIENTCODE + " in our Database.\r\n\r\n";
                    lcstr += "        You are requested to ensure that no trades are put through this Terminal Code. If done, the same may be transferred\r\n";
                    lcstr += "to your new Terminal Code.\r\n";
                    lcstr = lcstr + "        Special message:  " + lstsegmentclosure[i].CSPECIALMESSAGE + "\r\n\r\n";
                    lcstr += "We request you to Please  Kindly update our records with your correct new Terminal ID Code in your Client Master .\r\n";
                    lcstr += "This will help us to communicate with you more effectively all correspondences to reach our clients without any delay.\r\n";
                    lcstr = lcstr + " " + tcCompnayName + "\r\n";
                    lcstr += "\r\n";

                    // The whole letter is written in one call, so lnPlineno does not count its
                    // lines.
                    WritetoFile(lnSameLine, lcstr);

                    // A page break always follows each letter, whether or not the page is full.
                    GetPageBreakmodPagefooter();    // writes Form Feed at the end of the page to eject the page from the printer 
                    // initial line of the new page is set to 0
                    lnPlineno = 0;
                }
            }
        }
        void GetPageBreakmodPagefooter()    // Printing new page heading while a page is full
        {
            // Empty footer text with a width of 151.
            GetPageBreak("", 151);
        }
    }
}
