/*
 * Writes a pipe-delimited text block for each ModSegmentClosure entry, repeated for each copy in
 * tnTotcopies, through the writer and paging state inherited from DosPrinting. A block holds the
 * client name, code, address lines, city, pin code, country and password, and a page break follows
 * each block. GetOptionSelect runs before the copy loop reads tnTotcopies, and SW is flushed and
 * closed once all copies are written.
 */
using System.Collections.Generic;
using Model;
using DAL;

namespace BLL.DosReports
{
    public class dosAccountPassMailer : DosPrinting
    {
        private modUser CurrUserObj { get; set; }

        public void PrintBody(List<ModSegmentClosure> lstsegmentclosure, string RunDate, string RunTime, string tcCompnayName, string optionname,string  pwd)
        {


            GetOptionSelect(false, "");
            for (var i = 0; i <= tnTotcopies - 1; i++)
            {


                lnPlineno = 0;
                lnPageno = 1;


                tnPageskip = 0;
                if (tnPageskip == 1)
                {
                    lnPlineno = 10;
                    lnPageno = 1;
                }

                for (var fil = 0; fil < lstsegmentclosure.Count; fil++)
                {
                    llBottomconfirmation = false;
                    if (lnPlineno >= lnPgbreak)
                    {

                        PrintPageBreak1();
                        lnPageno = lnPageno + 1;
                        lnPlineno =  10;
                    }

                    // With the DemogResetPassword option, the single pwd argument is stored into
                    // every entry's cnewpassword, which changes the caller's objects, so all
                    // blocks print that one value; any other option prints each entry's own
                    // cnewpassword.
                    if (optionname == "DemogResetPassword" )
                    {
                        lstsegmentclosure[fil].cnewpassword = pwd;
                    }
                    // Only the client name is padded, to 35 characters, so the client code after
                    // it starts at the same column in every block; no field is truncated.
                    string Data = "|" + lstsegmentclosure[fil].CCLIENTNAME.PadRight(35) + "|";
                    Data = Data + lstsegmentclosure[fil].CCLIENTCODE + lcCrlf;
                    Data = Data + "|" + lstsegmentclosure[fil].CADDRESS1 + "|" + lcCrlf;
                    Data = Data + "|" + lstsegmentclosure[fil].CADDRESS2 + lcCrlf;

                    Data = Data + "|" + lstsegmentclosure[fil].CADDRESS3 + "|" + lcCrlf;

                    Data = Data + "|" + lstsegmentclosure[fil].CCITY + "," + lstsegmentclosure[fil].CPINCODE + "," + lstsegmentclosure[fil].CCOUNTRY + "|" + lcCrlf;

                    Data = Data + "|" + lstsegmentclosure[fil].cnewpassword + "|" + lcCrlf;



                    WritetoFile(lnSameLine, Data);
                    lnPlineno++;
                    // A page break follows every entry, so each block starts a new page; lnPlineno
                    // goes up by one per block even though the block spans several lines.
                    PrintPageBreak1();
                }





            }
            SW.Flush();
            SW.Close();
        }
        private void PrintPageBreak1()
        {
            GetPageBreak("", 151, true);

        }

    }

}
