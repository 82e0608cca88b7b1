/*
 * Writes a delivery brokerage report from a DataTable into the inherited writer SW, once for each
 * copy. Rows are grouped by consecutive equal first-column values. The first row of each group
 * prints a header with scrip name, subgroup, quantity and settlement number. Every row, that first
 * one included, then prints a transfer line of receiving account, folio, settlement set and
 * destination account and folio. Heading and Footer are invoked from PrintBody at the start and
 * whenever the line counter reaches lnPgbreak, on an 80-column page.
 */
using System;
using System.Data;
using Model;
using Microsoft.VisualBasic;
using BLL;

public class DosDeliveryBrokerageMaster
{
    public DosDeliveryBrokerageMaster()
    {
    }

    public class Ledger : DosPrinting
    {
        private Model.modUser privateCurrUserObj;

        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        Model.modUser CurrUserObj
        {
            get { return privateCurrUserObj; }
            set { privateCurrUserObj = value; }
        }
        public void PrintBody(DataTable loDataTable)
        {
            string lcPlainLine;


            lnPageno = 0;

            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);


            // The page number carries across copies. Only the line counter and the group state
            // restart for each copy.
            for (int copies = 0; copies <= tnTotcopies - 1; copies++)
            {
                lnPlineno = 0;
                tnPageskip = 0;
                Heading();
                if (tnPageskip == 1)
                {

                    lnPlineno = 0;
                    lnPageno = 1;
                }


                string lccol2 = string.Empty;
                string lcsub2 = string.Empty;
                string lcrows2 = string.Empty;
                string lcstarline = string.Empty;


                int partycol2count = 0;
                int partyCount1 = 0;


                foreach (DataRow dr in loDataTable.Rows)
                {
                    llBottomconfirmation = false;

                    if (lnPlineno >= lnPgbreak)
                    {


                        Footer();

                        lnPageno = lnPageno + 1;
                        Heading();

                        lnPlineno = 0;


                    }


                    // partyCount1 restarts at 1 whenever the first column changes, so the header
                    // branch below fires once per group.
                    if (Convert.ToString(dr[0].ToString().Trim()) == lccol2)
                    {
                        partyCount1 = partyCount1 + 1;
                        partycol2count = partycol2count + 1;

                    }
                    else
                    {
                        lccol2 = Convert.ToString(dr[0].ToString().Trim());

                        partyCount1 = 1;
                        partycol2count = partycol2count + 1;
                    }


                    if (Convert.ToString(dr[0].ToString().Trim()) == lccol2 & partyCount1 == 1)
                    {

                        if (lnPlineno >= lnPgbreak)
                        {


                            Footer();

                            lnPageno = lnPageno + 1;
                            Heading();

                            lnPlineno = 0;
                        }

                        lcrows2 = Convert.ToString(dr["RecScripName"]).Trim();
                        lcsub2 = Convert.ToString(dr["SubGrp"]).Trim();



                        // Only the table's first row skips the separator. Later groups get 40
                        // spaces and a newline before their header.
                        if (partycol2count == 1)
                        {
                            lcstarline = string.Empty;
                        }

                        else
                        {
                            lcstarline = new string('*', 40).Replace("*", " ") + "\n";

                        }

                        // The quantity and settlement number on this header line are read from the
                        // group's first row.
                        lcPlainLine = "\t" + lcstarline + "\t" + "" + lcrows2 + "\t" + lcsub2 + "\t" +
                        Convert.ToDouble(dr["ScripQty"]).ToString("#########", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(8).Substring(0, 8) + "\t" +
                        dr["SettNo"].ToString().Trim() + "\n";
                        
                        WritetoFile(lnSameLine, lcPlainLine);
                        // A header counts as seven lines toward the page-break limit, against one
                        // for each transfer line.
                        lnPlineno = lnPlineno + 7;
                    }


                    // Unlike the consolidated report, this line has no lcCpi12 or lcCondensemode
                    // prefix. The numeric fields print as whole numbers: for example, BenFolio 42
                    // gives "      42", and zero gives eight spaces.
                    lcPlainLine = "" + Convert.ToString(dr["RecCdslBenAccNo"]).Trim().PadLeft(10).Substring(0, 10) + "\t"
                    + Convert.ToDouble(dr["BenFolio"]).ToString("#########", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(8).Substring(0, 8) + "\t"
                    + Convert.ToString(dr["Deliveryfolioset"]).Trim().PadRight(3).Substring(0, 3) + "\t"
                    + Convert.ToDouble(dr["ToCdslBenAccNo"]).ToString("#########", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(8).Substring(0, 8) + "\t"
                    + Convert.ToString(dr["ToFolio"]).Trim().PadRight(3).Substring(0, 3) + "" + "\n";
                    WritetoFile(lnSameLine, lcPlainLine);
                    lnPlineno = lnPlineno + 1;
                
                }

                // The closing rule is 90 dashes, while GetHeading and GetPageBreak are given a
                // width of 80.
                WritetoFile(1, new String('-', 90) + "\n");
            }
            // The writer is flushed and closed once, after all copies have been written.
            SW.Flush();
            SW.Close();
            return;
        }


        /// <summary>
        /// The heading text is fixed, and no option value changes it.
        /// </summary>
        private void Heading()
        {
            lcReportnumber = "HOSEC088";
            lcReportHeading = "              D E L I V E R Y   B R O K E R A G E   R E P O R T";
            lcDataHeading = "  R E C E I V E           D E L I V E R                              T O  ";
            lcDateFrom = null;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 80, true, false, false, false);



        }

        /// <summary>
        /// A page ends with a form feed behind the lcCpi12 and lcCondensemode prefixes, at the same
        /// 80-column width as the heading.
        /// </summary>
        private void Footer()
        {
            lcPrintLine = lcCpi12 + lcCondensemode + "\f";
            GetPageBreak(lcPrintLine, 80,true);


        }
    }

}
