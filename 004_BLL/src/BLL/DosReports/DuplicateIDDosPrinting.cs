/*
 * Writes a fixed-width text report of employee rows to the output writer SW, repeating the whole
 * listing tnTotcopies times. Ledger.PrintBody drives the loop: it prints a heading, writes one
 * padded line per DataRow, and when the line counter reaches the page length it draws a rule, adds
 * one to the page number and reprints the heading. PrintHeading builds the branch and family
 * captions from the inherited tcBranchcode and tcFamilyCode fields rather than from its arguments,
 * then resets lnPlineno, which PrintBody advances row by row.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
namespace BLL.DosReports
{
    public class DuplicateIDDosPrinting : BllDisposable
    {
        public DuplicateIDDosPrinting()
        {

        }
        public class Ledger : DosPrinting
        {
            public Ledger()
			{}
			public void PrintBody(DataTable loDataTable)
			{


				GetOptionSelect(false,"");
				// The break test below compares the running line count with this value; with a
				// page length of 60 and a heading that leaves the count at 12, a page holds 48
				// rows.
				lnPgbreak = tnPagelength;
				for (int i = 0; i <= tnTotcopies- 1; i++)
				{
					lnPlineno = 0;
					lnPageno = 1;
					tnPageskip = 0;
					PrintHeading(tcClientcode, tcClientName, tcBrCode);
					foreach(DataRow drSelect in loDataTable.Rows)
					{
						if (tnPageskip == 1)
						{
							lnPlineno = 0;
							lnPageno = 1;
						}
						llBottomconfirmation = false;
						if (lnPlineno >= lnPgbreak)
						{
							PrintBottom(drSelect["EmpCode"].ToString(), drSelect["EmpName"].ToString(), "");
							lnPageno = lnPageno + 1;
							PrintHeading(drSelect["EmpCode"].ToString(), drSelect["EmpName"].ToString(), "");
						}
						// Each column is trimmed, padded and cut to an exact width, so ABC becomes
						// ABC plus seven spaces in the 10-wide code column and longer values are
						// truncated; the whole line is 118 characters.
						string loValue =  "        " + drSelect["EmpCode"].ToString().Trim().PadRight(10).Substring(0,10) + "   " + drSelect["EmpName"].ToString().Trim().PadRight(32).Substring(0,32) + "     " + drSelect["AccountNo"].ToString().Trim().PadRight(10).Substring(0,10) + " " + drSelect["Displayamt"].ToString().Trim().PadRight(10).Substring(0,10) + "        " + drSelect["OldCIFCode"].ToString().Trim().PadRight(30).Substring(0,30) + " ";
						WritetoFile(lnSameLine, loValue);
						lnPlineno += 1;
					}
					WritetoFile(1,new string('-', 90) + "            ");
					WritetoFile(1,lcInitstring1);
				}

				// SW is closed once all copies are written, so the writer takes no further output
				// after this returns.
				SW.Flush();
				SW.Close();
			}
			void PrintHeading(string tcClientcode, string tcClientName, string tcBrCode)
			{
				
				gcSetUpRunDate = true;
				gcSetUpRunTime = true;
				string lcbranchcode = string.Empty;
				string lcFamilyCode=string.Empty;

                int lnc;
                lnc = 0;

                if (tcBranchcode ==string.Empty)
					lcbranchcode ="Branches : ALL  ";
				else
				{
					string[] arraybranchno = tcBranchcode.Split(',');
					List<string> branchnolist = new List<string>(arraybranchno);

					// With three or more codes only the first three are shown, e.g. 01,02,03,04
					// gives 01-02-03 ( More Branches...; with one or two codes the raw list is
					// used.
					if (branchnolist.Count > 2)
					{
						lcbranchcode = arraybranchno[0] + "-" + arraybranchno[1] + "-" + arraybranchno[2] + " ( More Branches...  ";

					}
					else
					{
						lcbranchcode = tcBranchcode;
					}
					
				}
				
				if (tcFamilyCode == string.Empty ) 
					lcFamilyCode ="Family  : ALL  ";
				else
				{
					string[] arrayfamilycode = tcFamilyCode.Split(',');
					List<string> familycodelist = new List<string>(arrayfamilycode);

					if (familycodelist.Count > 2)
					{
						lcFamilyCode = arrayfamilycode[0] + "-" + arrayfamilycode[1] + "-" + arrayfamilycode[2] + " ( More Branches...  ";

					}
					else
					{
						lcFamilyCode = tcFamilyCode;
					}
				}

				lcReportnumber = "Report No.  : ";
				lcReportHeading = "   Duplicate ID (OLD CIFCODE) " +  gcFinancialyear ;

				lcDataHeading =   "   ECODE             NAME                                ACCNO         PAYABLE      OLD CIFCODE ";

				lcDateFrom= "Branch  : "+ lcbranchcode + " " + lcFamilyCode ;

				GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 90, false, false,false,false);
                lnPlineno = 12 + lnc;

            }
			void PrintBottom(string tcClientcode, string tcClientName, string tcBrCode)
			{
				WritetoFile(1,new string('-', 90) + "            ");
			}
		}

    }
}
