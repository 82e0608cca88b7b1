/*
 * Builds the header block of a text-printed contract note by making a long series of WritetoFile
 * calls from a contract entity, a DataSet and many instance settings (countValueNN widths and
 * counts, textValueNN "Yes"/"Y" flags, line counters). Control runs top to bottom in a fixed
 * order: firm-specific header text, lcCondensemode, then an optional company or branch address
 * block, the client line, and the contract number. Next come the client address lines carrying
 * page number and settlement date, and finally the GST, PAN, SEBI and participant lines and
 * trailing header lines. The INSTITUTE flag on the entity switches between two layouts for the
 * address and identity lines. lnPlineno is advanced as the method goes and is shared with the rest
 * of the Ledger class.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;

public partial class CommonContractDosLorvoliaPrint
{
    public partial class Ledger : DosPrinting
    {
        #region write to file

        /// <summary>
        /// Needs a "Sauda_Remarks" table with at least one row and a "ReportData" table in
        /// _objContractdata. Every dsTerminalData.ElementAt(0) below throws
        /// ArgumentOutOfRangeException when "Sauda_Remarks" is empty, and a missing table fails
        /// before anything else is read.
        /// </summary>
        private void PrintContract(DataTable dtContract, Model.MainReport.CpmmonContractEntity rptCns, DataSet _objContractdata)
        {
            // FirmNumber is compared as text against the two listed numbers. For those firms,
            // headerText is written again on every page after the first.
            if ((CurrUserObj.FirmNumber.ToString() == Convert.ToString(372457) || CurrUserObj.FirmNumber.ToString() == Convert.ToString(932188)) && lnPageno > 1)
                WritetoFile(1, headerText);

            if (CurrUserObj.FirmNumber.ToString() == Convert.ToString(372457) && lnPageno == 1)
                WritetoFile(1, "GF-UCC-CONTR-001");

            // The first row of "Sauda_Remarks" supplies Branch_Name, Depository_Participant_Id and
            // Client_Type for the later lines.
            var dsTerminalData = _objContractdata.Tables["Sauda_Remarks"].Rows.Cast<DataRow>().ToArray();
            var dsreportData = _objContractdata.Tables["ReportData"].Rows.Cast<DataRow>().ToArray();


            // lcCondensemode is written before any header content, with 0 as the first argument.
            WritetoFile(0, lcCondensemode);

            if (countValue19 != 0)
            {
                // Counts lnLinestoskip down from countValue19, adding 1 to lnPlineno each pass.
                // For example, countValue19 = 3 moves lnPlineno forward by 3 without writing
                // anything.
                lnLinestoskip = countValue19;
                while (lnLinestoskip != 0)
                {
                    lnLinestoskip -= 1;
                    lnPlineno = lnPlineno + 1;
                }
            }

            if (textValue11 == "Yes")
            {
                // A branch address takes priority over the company address. When the branch
                // address is blank and OrderNumber contains "Duplicate", no address line is
                // printed at all.
                if (!string.IsNullOrWhiteSpace(rptCns.BranchAdress))
                {
                    // Convert.ToString((char)32) is a single space, so every PadLeft(n) here
                    // yields an n-wide blank indent. Each "~" in the address is
                    // followed by the same indent so wrapped address lines line up.
                    string lineadd1 = Convert.ToString((char)32).PadLeft(countValue35) + rptCns.BranchAdress.Replace("~", ("~" + Convert.ToString((char)32).PadLeft(countValue35)));

                    for (int i = 0; i < countValue19; i++) WritetoFile(i, headerText);

                    WritetoFile(lnPlineno, lineadd1);

                    // Moves lnPlineno down two rows past the address, so the branch line below
                    // starts one row lower.
                    lnPlineno = lnPlineno + 2;
                }
                else if (!rptCns.OrderNumber.Contains("Duplicate"))
                {
                    string lineadd1 = Convert.ToString((char)32).PadLeft(countValue35) + CurrUserObj.CompanyAddress1.Trim() + Convert.ToString((char)32) + CurrUserObj.CompanyAddress2.Trim();

                    for (int i = 0; i < countValue19; i++) WritetoFile(i, headerText);

                    WritetoFile(lnPlineno, lineadd1);

                    lnPlineno = lnPlineno + 2;
                }

                if (!rptCns.INSTITUTE)
                {
                    // The trailing "~" follows the same convention as the address strings, where
                    // "~" separates printed lines.
                    string lineadd1 = Convert.ToString((char)32).PadLeft(countValue35) + "Branch  : " + dsTerminalData.ElementAt(0).Field<string>("Branch_Name").Trim() + "~";
                    if (!string.IsNullOrWhiteSpace(lineadd1))
                    {
                        WritetoFile(lnPlineno, lineadd1);
                    }
                }
            }
            else
            {
                // Without the address block, only the countValue19 header repetitions are written.
                for (int i = 0; i < countValue19; i++) WritetoFile(i, headerText);
            }

            if (countValue16 != 0)
            {
                lnLinestoskip = countValue16;
                while (lnLinestoskip != 0)
                {
                    // Writes countValue16 empty strings, using lnSameLine as the first argument.
                    WritetoFile(lnSameLine, string.Empty);
                    lnLinestoskip -= 1;
                }
            }

            // countValue22 and countValue23 must each lie in 0 to 3, or the assignments throw
            // IndexOutOfRangeException. Only slots 1 and 2 are read later, so with countValue22 =
            // 1 and countValue23 = 2 the contract number and the settlement date both appear.
            string[] linearray = new string[4];
            linearray[countValue22] = rptCns.ContractNumber;
            linearray[countValue23] = rptCns.SettlementDate.ToString("dd/MM/yyyy");

            // When both textValue25 and textValue08 are "Yes", lcDoubstrikestart and
            // lcDoubstrikeend are written around the client line.
            if (textValue25 == "Yes" && textValue08 == "Yes")
            {
                WritetoFile(lnPlineno, lcDoubstrikestart);
            }

            for (int i = 0; i < countValue16; i++) WritetoFile(i, headerText);

            string lineadd = string.Empty;

            if (textValue17 == "Yes")
            {
                // The label reads "Contract#" but is followed by ClientName. Name, trading code,
                // UCC code and branch code are each preceded by countValue33 spaces.
                lineadd = string.Empty.PadLeft(countValue33) + "Contract#  : " + rptCns.ClientName + Convert.ToString((char)32).PadLeft(countValue33) + "Trading Code# : " + rptCns.TradingCode + Convert.ToString((char)32) +
                            (textValue17 == "Yes" ? Convert.ToString((char)32).PadLeft(countValue33) + "UCC CODE : " + rptCns.UccCode : Convert.ToString((char)32).PadLeft(countValue33)) +
                            Convert.ToString((char)32) + Convert.ToString((char)32).PadLeft(countValue33) + rptCns.BranchCode;

                WritetoFile(lnPlineno, lineadd);
            }
            else
            {
                // Without textValue17, the line prints ClientName and a "Client Code" label, and
                // ends with "~".
                lineadd = Convert.ToString((char)32).PadLeft(countValue33) + rptCns.ClientName + Convert.ToString((char)32).PadLeft(countValue33) + "Client Code : " + rptCns.TradingCode + Convert.ToString((char)32) + Convert.ToString((char)32).PadLeft(countValue33) + rptCns.BranchCode + "~";

                WritetoFile(lnPlineno, lineadd);
            }

            int defaultpadduration = 0;

            if (textValue25 == "Yes" && textValue08 == "Yes")
            {
                WritetoFile(lnPlineno, lcDoubstrikeend);

                // Pads the contract number so it ends near column countValue26, after the client
                // line and the end marker. For example, countValue26 = 100 with a 70-character
                // lineadd and a 2-character marker gives 28 spaces.
                defaultpadduration = countValue26 - lineadd.Length - lcDoubstrikeend.Length;
            }
            else
            {
                defaultpadduration = countValue26 - lineadd.Length;
            }

            // When the client line already reaches countValue26, the padding falls back to the
            // full countValue26 instead of going negative.
            if (defaultpadduration <= 0)
                defaultpadduration = countValue26;

            string lineadd9 = string.Empty.PadLeft(defaultpadduration) + "Contract#  : " + Convert.ToString(linearray[1]) + "~";

            WritetoFile(lnPlineno, lineadd9);

            string datewa = string.Empty;
            string temp_String = string.Empty;

            // temp_String holds the settlement date unless textValue16 is "Yes"; it is appended at
            // the right end of the first address line.
            if (textValue16 != "Yes")
            {
                temp_String = Convert.ToString(linearray[2]);
            }

            if (rptCns.INSTITUTE)
            {
                if (!String.IsNullOrWhiteSpace(rptCns.ClientAddress))
                {
                    var ClientAddress = rptCns.ClientAddress.Split('\r');
                    string lninstcldatewa = string.Empty;
                    string lninstwanumber = string.Empty;

                    for (int i = 0; i < ClientAddress.Count(); i++)
                    {
                        lnPlineno = lnPlineno + 1;

                        if (i == 0)
                        {
                            if (dsTerminalData.ElementAt(0).Field<string>("Branch_Name").Trim() == @"NSDL FASTRACK")
                            {
                                if (!string.IsNullOrWhiteSpace(rptCns.CPARTICIPANT))
                                {
                                    lninstwanumber = @"Wa Number : " + rptCns.CPARTICIPANT;
                                    // When tlOlereports is true, the Wa Number text is indented by
                                    // countValue34 + 60 and shows lcPageno instead of lnPageno.
                                    datewa = (!tlOlereports ? lninstwanumber + " Page No# " + lnPageno : Convert.ToString((char)32).PadLeft(countValue34 + 60) + lninstwanumber + " Page No# " + lcPageno) + " Page No# ";
                                }
                            }
                            else
                            {
                                datewa = (!tlOlereports ? @" Page No# " + lnPageno : @" Page No# " + lcPageno) + " Page No# ";
                            }

                            // An address line that is only "~" becomes a blank indent. Otherwise
                            // each "~" gains a countValue34-wide indent after it.
                            var prtKycExp_date = ClientAddress[i].Trim() == "~" ? String.Empty.PadLeft(countValue34) : ClientAddress[i].Replace("~", "~" + Convert.ToString((char)32).PadLeft(countValue34));

                            // dduration can go negative. Math.Abs turns it into positive padding,
                            // so for example -10 still produces 10 spaces before temp_String.
                            int padkycname = prtKycExp_date == string.Empty ? countValue34 + 60 : 20;
                            int dduration = countValue27 - ClientAddress[i].Length - datewa.Length - countValue34 - padkycname;

                            string lineadd_kyc = Convert.ToString((char)32).PadLeft(countValue34) + prtKycExp_date + String.Empty.PadLeft(padkycname) + datewa + String.Empty.PadLeft(Math.Abs(dduration)) + temp_String;

                            WritetoFile(lnPlineno, lineadd_kyc);
                        }
                        else if (i == 1)
                        {
                            string delmode = string.Empty;

                            if (!string.IsNullOrWhiteSpace(rptCns.DeliveryMode))
                            {
                                if (textValue14 != "Yes")
                                {
                                    // "NOT APPLICABLE" is printed as CERTIFIED TRANSFER. When
                                    // textValue14 is "Yes", no delivery text is shown.
                                    if (rptCns.DeliveryMode == "NOT APPLICABLE")
                                    {
                                        delmode = "Delivery Mode : CERTIFIED TRANSFER";
                                    }
                                    else
                                    {
                                        delmode = rptCns.ClientAddress.Trim() == "~" || string.IsNullOrWhiteSpace(rptCns.ClientAddress) ?
                                                    "Core Trading Code : " + rptCns.DeliveryMode : "Delivery Mode : " + rptCns.DeliveryMode;
                                    }
                                }
                            }

                            // On the second line, "(R)" alone is blanked the same way "~" is on
                            // the first line.
                            var prtKycExp_date = ClientAddress[i].Trim() == "(R)" ? String.Empty.PadLeft(countValue34) : ClientAddress[i].Replace("~", "~" + Convert.ToString((char)32).PadLeft(countValue34));

                            int padkycname = prtKycExp_date == string.Empty ? countValue34 + 60 : ClientAddress[i].Length - countValue34;

                            lninstcldatewa = Convert.ToString((char)32).PadLeft(countValue34) + prtKycExp_date + String.Empty.PadLeft(Math.Abs(padkycname)) + delmode;

                            WritetoFile(lnPlineno, lninstcldatewa);
                        }
                        else
                        {
                            lninstcldatewa = Convert.ToString((char)32).PadLeft(countValue34) + ClientAddress[i].Replace("~", "~" + Convert.ToString((char)32).PadLeft(countValue34));
                            WritetoFile(lnPlineno, lninstcldatewa);
                        }
                    }
                }
                else
                {
                    // With no client address, a single line carries the page number, indented by
                    // countValue34 + 60, together with the date.
                    datewa = (!tlOlereports ? Convert.ToString((char)32).PadLeft(countValue34 + 60) + " Page No# " + lnPageno : Convert.ToString((char)32).PadLeft(countValue34 + 60) + " Page No# " + lnPageno) + " Page No# " + temp_String;

                    WritetoFile(lnPlineno, datewa);

                    temp_String = string.Empty;
                }
            }

            if (!rptCns.INSTITUTE)
            {
                // For non-institute clients both branches of the conditional produce the same
                // text, with lnPageno.
                datewa = (!tlOlereports ? @" Page No# " + lnPageno : @" Page No# " + lnPageno) + " Page No# ";

                if (!string.IsNullOrWhiteSpace(rptCns.ClientAddress))
                {
                    string KycExp_date = string.Empty;
                    var ClientAddress = rptCns.ClientAddress.Split('\r');

                    for (int i = 0; i < ClientAddress.Count(); i++)
                    {
                        lnPlineno = lnPlineno + 1;

                        if (i == 0)
                        {
                            var prtKycExp_date = ClientAddress[i].Trim() == "~" ? Convert.ToString((char)32).PadLeft(countValue34) : ClientAddress[i].Replace("~", "~" + Convert.ToString((char)32).PadLeft(countValue34));
                            // For a blank first line, the gap shrinks by the address length so the
                            // page number still lands near column countValue34 + 60. Otherwise the
                            // gap is countValue34.
                            int padkycname = string.IsNullOrWhiteSpace(prtKycExp_date) ? countValue34 + 60 - (ClientAddress[i].Length + countValue34) : countValue34;
                            int dduration = countValue27 - ClientAddress[i].Length - datewa.Length - countValue34 - countValue34;

                            if (string.IsNullOrWhiteSpace(prtKycExp_date))
                                dduration = countValue27 - (countValue34 + 60) - ClientAddress[i].Length;

                            // Unlike the institute layout, a negative gap here is replaced by the
                            // full countValue27 rather than by its absolute value.
                            if (dduration < 0)
                                dduration = countValue27;

                            KycExp_date = Convert.ToString((char)32).PadLeft(countValue34) + prtKycExp_date + String.Empty.PadLeft(padkycname) + datewa + Convert.ToString((char)32).PadLeft(Math.Abs(dduration)) + temp_String;

                            WritetoFile(lnPlineno, KycExp_date);
                        }
                        else
                        {
                            KycExp_date = Convert.ToString((char)32).PadLeft(countValue34) + ClientAddress[i].Replace("~", "~" + Convert.ToString((char)32).PadLeft(countValue34));

                            WritetoFile(lnPlineno, KycExp_date);
                        }
                    }
                }

                if (textValue14 == "Yes" && textValue06 == "Yes")
                {
                    // The participant id is indented by countValue34 + 55 and written with
                    // lnSameLine when textValue14 and textValue06 are both "Yes".
                    var wanum = Convert.ToString((char)32).PadLeft(countValue34 + 10 + 45) + "Depository Participant Id  : " + dsTerminalData.ElementAt(0).Field<string>("Depository_Participant_Id");

                    WritetoFile(lnSameLine, wanum);
                }
            }

            WritetoFile(lnPlineno, string.Empty);

            int sebipadduration = countValue34;

            string gstline = string.Empty;

            if (chktnGSTContract == 1)
            {
                // The GST line starts with "~" and includes NGSTSTATECODE converted with ToString.
                gstline = "~" + Convert.ToString((char)32).PadLeft(countValue34) + "Invoice No : " + rptCns.CINVOICENUMBER + "  GSTIN : " + rptCns.CGSTNO.Trim() + "  State : " + rptCns.CGSTSTATE + "  State Code : " + rptCns.NGSTSTATECODE.ToString();

                WritetoFile(countValue34, gstline);
            }

            string panline = string.Empty;

            if (!string.IsNullOrWhiteSpace(rptCns.ClientPAN))
            {
                // This check uses "Y", not "Yes". With "Y", the PAN line is written without the
                // countValue34 indent and without the telephone number.
                if (textValue27 == "Y")
                {
                    panline = "PAN : " + rptCns.ClientPAN;

                    WritetoFile(countValue34, panline);
                }
                else
                {
                    panline = "Tel : " + rptCns.ClientTelephone + "  PAN : " + rptCns.ClientPAN;

                    WritetoFile(countValue34, Convert.ToString((char)32).PadLeft(countValue34) + panline.Trim());
                }
            }
            else
            {
                // When PAN is missing, headerText fills that slot, but only on page 1.
                if (lnPageno == 1)
                    WritetoFile(lnPlineno, headerText);
            }

            if (rptCns.INSTITUTE)
            {
                if (textValue14 == "Yes" && textValue06 == "Yes")
                {
                    var wanum = Convert.ToString((char)32).PadLeft(countValue34 + 10 + 45) + "Client Type   : " + dsTerminalData.ElementAt(0).Field<string>("Client_Type");

                    WritetoFile(lnPlineno, wanum);
                }
            }

            if (!string.IsNullOrWhiteSpace(rptCns.ClientSebiRegNo) && rptCns.INSTITUTE)
            {
                string sebiregno = Convert.ToString((char)32).PadLeft(sebipadduration) + "SEBI Registration#  : " + rptCns.ClientSebiRegNo;

                WritetoFile(sebipadduration, sebiregno);
            }

            if (rptCns.INSTITUTE)
            {
                // Branch_Name is compared here without Trim, unlike the "NSDL FASTRACK" check
                // above.
                if (dsTerminalData.ElementAt(0).Field<string>("Branch_Name") == "Wherehouse Finance")
                {
                    if (!string.IsNullOrWhiteSpace(rptCns.CPARTICIPANT))
                    {
                        WritetoFile(lnPlineno, string.Empty);

                        var wanum = Convert.ToString((char)32).PadLeft(countValue34) + "Wa Number : " + rptCns.CPARTICIPANT + "~";

                        WritetoFile(lnPlineno, wanum);
                    }
                }
            }

            if ((countValue20 != 0))
            {
                // tnPageskip counts down from countValue20, writing headerText once per pass with
                // lnSameLine.
                tnPageskip = countValue20;
                while (tnPageskip != 0)
                {
                    WritetoFile(lnSameLine, headerText);
                    tnPageskip -= 1;
                }
            }
        }

        #endregion
    }


}
