/*
 * Builds the page header for a printed ledger contract by sending a sequence of text lines to
 * WritetoFile. The output depends on the header entity, the current user's firm number, several
 * configuration strings compared against a marker value, and the disp_name table of the supplied
 * DataSet. The steps run top to bottom: optional title lines, condensed-mode text, line skipping,
 * the branch or company address, client and contract details, the client address block with the
 * page number, GST and PAN lines, institution-only lines, and finally trailing title lines. The
 * line counter lnPlineno is read and advanced here as address lines are written.
 */
using System;
using System.Data;
using System.Linq;
using Model.MainReport;

public partial class CommonContractDosPrint
{

    public partial class Ledger : DosPrinting
    {


        /// <summary>
        /// dsFooterNotes1 must hold tables named disp_name and user_footernotes. Several branches
        /// read the first disp_name row through ElementAt(0), so an empty table throws once one of
        /// those branches runs.
        /// </summary>
        private void PrintHeader(DataTable dtDispName, CpmmonContractEntity objData, DataSet dsFooterNotes1)
        {
            // FirmNumber is compared as text. For these two firm numbers, every page after the
            // first starts with a Title line.
            if ((CurrUserObj.FirmNumber.ToString() == "372457" || CurrUserObj.FirmNumber.ToString() == "932188") && lnPageno > 1)
            {
                WritetoFile(1, Title);
            }
            // For the first of those firms, page one instead starts with a fixed single-character
            // string.
            if (CurrUserObj.FirmNumber.ToString() == "372457" && lnPageno == 1)
            {
                WritetoFile(1, "è") ;
            }

            #region declaration

            // The DataSet indexer returns null for a missing table name, so .Rows would then
            // throw. Turning the rows into arrays lets later code take the first row by position.
            var dispName = dsFooterNotes1.Tables["disp_name"].Rows.Cast<DataRow>()
                   .ToArray();
         

            var dtfootnote = dsFooterNotes1.Tables["user_footernotes"].Rows.Cast<DataRow>()
            .ToArray();

            #endregion

            // Condensed-mode text goes out before any header content, with 0 as the first
            // argument.
            WritetoFile(0, lcCondensemode);

            // Moves lnPlineno forward by ColumnWidth, one step at a time, and leaves lnLinestoskip
            // at zero. For example, a ColumnWidth of 3 moves lnPlineno from 5 to 8.
            if (ColumnWidth != 0)
            {
                lnLinestoskip = ColumnWidth;
                while (lnLinestoskip != 0)
                {
                    lnLinestoskip--;
                    lnPlineno = lnPlineno + 1;
                }
            }

            // When BankName equals the marker, an address block is written. Otherwise only the
            // ColumnWidth title lines are written.
            if (BankName == "SQXQ030")
            {
                if (!string.IsNullOrWhiteSpace(objData.BranchAdress))
                {
                    // Each carriage return in the branch address gets the same padded prefix, so
                    // continuation lines line up. PadLeft(ContractStatus) right-aligns the
                    // 8-character label, so a width of 12 puts four spaces in front of it.
                    string HSADDR = "GST No: ".PadLeft(ContractStatus) + objData.BranchAdress.Replace("\r", "\r" + "GST No: ".PadLeft(ContractStatus));
                    // Writes Title ColumnWidth times before the address, passing the loop index 0,
                    // 1, 2 and so on as the first argument.
                    for (int n = 0; n < ColumnWidth; n++)
                        WritetoFile(n, Title);

                    WritetoFile(lnPlineno, HSADDR);
                    // The counter moves two lines past the address block.
                    lnPlineno = lnPlineno + 2;
                }

                else if (!objData.OrderNumber.Contains("DP"))
                {
                    // Reached only when the branch address is blank and OrderNumber lacks "DP".
                    // Both company address lines are trimmed and joined by a second label.
                    string address = "GST No: ".PadLeft(ContractStatus) + CurrUserObj.CompanyAddress1.Trim() + "GST No: " + CurrUserObj.CompanyAddress2.Trim();
                    for (int n = 0; n < ColumnWidth; n++)
                        WritetoFile(n, Title);

                    WritetoFile(lnPlineno, address);
                    lnPlineno = lnPlineno + 2;
                }

                // Non-institutional clients get a participant line from the first disp_name row.
                // The field is trimmed, so a null value throws.
                if (!objData.INSTITUTE) {

                    string address = "GST No: ".PadLeft(ContractStatus) + "Participant: " + dispName.ElementAt(0).Field<string>("UserPartiPant").Trim() + "\r";

                    if (!string.IsNullOrWhiteSpace(address))
                    {
                        WritetoFile(lnPlineno, address);
                    }
                }
            }

            else
            {
                for (int n = 0; n < ColumnWidth; n++)
                    WritetoFile(n, Title);

            }

            // Writes MarginTop empty strings with lnSameLine as the first argument, counting
            // lnLinestoskip back down to zero.
            if (MarginTop != 0)
            {
                lnLinestoskip = MarginTop;
                while (lnLinestoskip != 0)
                {
                    WritetoFile(lnSameLine, string.Empty);
                    lnLinestoskip = lnLinestoskip - 1;

                }
            }

            // ReportMonth and ContractCount must lie between 0 and 3. Any slot they do not fill
            // stays null, and string concatenation below treats null as empty.
            string[] documentdtls = new string[4];
            documentdtls[ReportMonth] = objData.ContractNumber;
            documentdtls[ContractCount] = objData.SettlementDate.ToString("dd/MM/yyyy");



            // The double-strike start and end codes bracket the client details line only when both
            // CustomerSigner and SellerAddress equal the marker.
            if (CustomerSigner == "SQXQ030" && SellerAddress == "SQXQ030")
            {
                WritetoFile(lnPlineno, lcDoubstrikestart);
            }

            // Another run of Title lines, MarginTop of them, with the loop index as the first
            // argument.
            for (int n = 0; n < MarginTop; n++)
                WritetoFile(n, Title);
            #region getdocument details 

            string ddetails = string.Empty;

            // With the marker set, the details line holds a labelled client name, the A/C code,
            // the UCC code and the branch code, separated by HeaderRows spaces.
            if (ItemName == "SQXQ030")
            {
                ddetails = "".PadLeft(HeaderRows) +
                    "Client Name         : " +
                    objData.ClientName +
                    "".PadLeft(HeaderRows) +

                    "A/C Code            : " +
                    objData.TradingCode +
                    "" +
                     (ItemName == "SQXQ030" ?
                     "".PadLeft(HeaderRows) + "UCC Code          : " + objData.UccCode
                     : "".PadLeft(HeaderRows)
                     )
                     +
                     "" +
                     "".PadLeft(HeaderRows) +
                     objData.BranchCode;

                WritetoFile(lnPlineno,ddetails);
            }
            else
            {
                // Without the marker, the client name has no label and no UCC code is printed.
                ddetails = "".PadLeft(HeaderRows) +
                    objData.ClientName +
                    "".PadLeft(HeaderRows) +
                    "A/C Code            : " +
                    objData.TradingCode +
                    "" +
                    "".PadLeft(HeaderRows) +
                    objData.BranchCode +
                    "";
                WritetoFile(lnPlineno, ddetails);
            }

            int line = 0;

            if (CustomerSigner == "SQXQ030" && SellerAddress == "SQXQ030")
            {
                WritetoFile(lnPlineno, lcDoubstrikeend);
                // line is the padding before the next field: TopOffset minus the details length,
                // minus the end-code length as well when double-strike is on. For example, a
                // TopOffset of 120 with a 70-character details line gives 50 spaces.
                line = TopOffset - ddetails.Length - lcDoubstrikeend.Length;

            }
            else
            {
                line = TopOffset - ddetails.Length;
            }

            // Zero or negative padding falls back to TopOffset, because PadLeft throws on a
            // negative width. An overlong details line therefore pushes the next field TopOffset
            // spaces to the right.
            if (!(line > 0)) { line = TopOffset; }

            // Reads slot 1 of documentdtls, which holds a value only when ReportMonth or
            // ContractCount is 1.
            string ddetails1 = "".PadLeft(line) + "Client Name         : " +
                Convert.ToString(documentdtls[1]) +
                "\r";
            WritetoFile(lnPlineno, ddetails1);
            #endregion

            #region Institual Address printing on RHS and LHS
            string headData = string.Empty;
            string data = string.Empty;

            // data carries slot 2 to the far end of the first address line, unless ContractRemark
            // equals the marker.
            if (ContractRemark != "SQXQ030")
            {
                data = Convert.ToString(documentdtls[2]);
            }

            // For institutional clients the address is split on carriage returns. The first
            // segment carries the page header, the second carries the delivery text, and any
            // further segments are printed indented.
            if (objData.INSTITUTE)
            {
                if (!string.IsNullOrWhiteSpace(objData.ClientAddress))
                {
                    string[] addarr = objData.ClientAddress.Split('\r');
                    string strValue = string.Empty;
                    string lcAddrhead = string.Empty;

                    for (int i = 0; i < addarr.Count(); i++)
                    {
                        // lnPlineno advances once for each address segment, before that segment is
                        // written.
                        lnPlineno = lnPlineno + 1;
                        if (i == 0)
                        {
                            if (dispName.ElementAt(0).Field<string>("SubTaxType").Trim() == "INSTITUTION")
                            {
                                if (!string.IsNullOrWhiteSpace(objData.CPARTICIPANT))
                                {
                                    lcAddrhead = "Trading ID:" + objData.CPARTICIPANT;
                                    // When tlOlereports is set, lcPageno is used and the header is
                                    // padded by DetailRows+60. Otherwise lnPageno is used with no
                                    // padding.
                                    headData = (tlOlereports ? "".PadLeft(DetailRows + 60) +
                                    lcAddrhead + "Pagenumber:" + lcPageno.ToString()
                                     : lcAddrhead + "Pagenumber:" + lnPageno.ToString()) + "Pagenumber:";

                                }
                            }
                            else
                            {
                                headData = (tlOlereports ? "Pagenumber:" + lcPageno.ToString()
                                     : "Pagenumber:" + lnPageno.ToString()) + "   ";
                            }

                            // A segment that is exactly N/A becomes blank padding. A tab inside a
                            // segment becomes a carriage return plus DetailRows spaces, which
                            // starts an indented continuation.
                            string address = addarr[i].Trim() == "N/A" ? "".PadLeft(DetailRows) : addarr[i].Replace("\t", "\r" + "".PadLeft(DetailRows));


                            // len is DetailRows+60 only when address comes out empty, for example
                            // DetailRows 0 with an N/A segment. Otherwise it is 20.
                            int len = address == string.Empty ? DetailRows + 60 : 20;

                            // This is the gap before data. For example, PrintY 136, a 30-character
                            // segment, a 25-character headData, DetailRows 10 and len 20 give 51
                            // spaces. A negative result is padded by its absolute value.
                            int spaceToPrint = PrintY - addarr[i].Length -
                                        headData.Length - DetailRows - len;


                            strValue = ("".PadLeft(DetailRows) + address +
                                        "".PadLeft(len) + headData
                                        + ("".PadLeft(Math.Abs(spaceToPrint))) + data
                                        );

                            WritetoFile(lnPlineno, strValue);
                          
                        }
                        else if (i == 1)
                        {
                            string dataPrint = string.Empty;

                            // Delivery text is set only when DeliveryMode is present and
                            // ProjectAddress is not the marker. The two "Printed for" labels
                            // differ only in spacing, chosen by whether ClientAddress is N/A or
                            // blank.
                            if (!string.IsNullOrWhiteSpace(objData.DeliveryMode))
                            {
                                if (ProjectAddress != "SQXQ030")
                                {
                                    if (objData.DeliveryMode == "Courier")
                                    {
                                        dataPrint = "Delivered by Hand";
                                    }
                                    else
                                    {
                                        dataPrint = ((objData.ClientAddress.Trim() == "N/A" || string.IsNullOrWhiteSpace(objData.ClientAddress)) ? ("Printed for         : " + objData.DeliveryMode)
                                            : ("Printed for     :" + objData.DeliveryMode));
                                    }
                                }
                            }


                            // For the second segment the placeholder checked is ANNEXURE, not N/A.
                            string address = addarr[i].Trim() == "ANNEXURE" ? "".PadLeft(DetailRows) : addarr[i].Replace("\t", "\r" + "".PadLeft(DetailRows));


                            // The gap is the segment length minus DetailRows, made positive by
                            // Math.Abs. For example, a 12-character segment with DetailRows 10
                            // gives 2 spaces.
                            int spaceToPrint = address == string.Empty ? DetailRows + 60 : (addarr[i].Length - DetailRows);

                            strValue = "".PadLeft(DetailRows) + address + "".PadLeft(Math.Abs(spaceToPrint)) +
                                        dataPrint
                                        ;
                            WritetoFile(lnPlineno, strValue);

                        }
                        else
                        {
                            // Later segments are indented and have no trailing field.
                            strValue = "".PadLeft(DetailRows) + addarr[i].Replace("\t", "\r" + "".PadLeft(DetailRows));
                            WritetoFile(lnPlineno, strValue);

                        }
                    }
                }
                else
                {
                    // With no address, a single line carries the page number (lnPageno in both
                    // branches) followed by data.
                    headData = (tlOlereports ? "".PadLeft(DetailRows + 60) + "Pagenumber:" + lnPageno.ToString()
                                        : "".PadLeft(DetailRows + 60) + "Pagenumber:" + lnPageno.ToString()) + "   " + data;

                    WritetoFile(lnPlineno, headData);
                    data = string.Empty;
                }

            }

            // Non-institutional clients use the same split on carriage returns, but only the first
            // segment gets the page number and data.
            if (!objData.INSTITUTE)
            {
                headData = (tlOlereports ? "Pagenumber:" + lnPageno.ToString()
                                        : "Pagenumber:" + lnPageno.ToString()) + "   ";

                if (!string.IsNullOrWhiteSpace(objData.ClientAddress))
                {

                    string lcData = string.Empty;

                    string[] PrintData = objData.ClientAddress.Split('\r');

                    for (int i = 0; i < PrintData.Count(); i++)
                    {
                        lnPlineno = lnPlineno + 1;
                        if (i == 0)
                        {
                            string address = PrintData[i].Trim() == "N/A" ? "".PadLeft(DetailRows) : PrintData[i].Replace("\t", "\r" + "".PadLeft(DetailRows));
                            // A blank first segment shrinks the padding by the segment length.
                            // Otherwise DetailRows spaces separate the address from the page
                            // number.
                            int len = string.IsNullOrWhiteSpace(address) ? DetailRows + 60 - (PrintData[i].Length + DetailRows) : DetailRows;
                            int spaceToPrint = PrintY - PrintData[i].Length - headData.Length - DetailRows - DetailRows;

                            if (string.IsNullOrWhiteSpace(address))
                                spaceToPrint = PrintY - (DetailRows + 60) - PrintData[i].Length;
                            // A negative gap is replaced by PrintY, which puts data a full PrintY
                            // spaces to the right.
                            if (spaceToPrint < 0)
                                spaceToPrint = PrintY;
                            lcData = ("".PadLeft(DetailRows) + address +
                                        "".PadLeft(len) + headData
                                        + ("".PadLeft(Math.Abs(spaceToPrint))) + data
                                        );

                            WritetoFile(lnPlineno, lcData);
                        }
                        else
                        {
                            lcData = "".PadLeft(DetailRows) + PrintData[i].Replace("\t", "\r" + "".PadLeft(DetailRows));
                            WritetoFile(lnPlineno, lcData);
                        }
                    }
                }

                // The forwarding line is written at lnSameLine, uses the ClientType field of the
                // first disp_name row, and is padded by DetailRows+55.
                if (ProjectAddress == "SQXQ030" && CustomerTaxNo == "SQXQ030")
                {
                    var data1 = (dispName.ElementAt(0).Field<string>("ClientType"));
                    string data2 = "".PadLeft(DetailRows + 10 + 45) +
                        "Contract is forwarded wef: " + data1;

                    WritetoFile(lnSameLine, data2);

                }

            }

            WritetoFile(lnPlineno, new string(' ', 0));

            #region GST PART
            int lnspace1 = DetailRows;
            string lcGSTNo = string.Empty;
            // The GST line is written only when chktnGSTContract is 1. It starts with a carriage
            // return and passes lnspace1 (DetailRows) as the first argument. A null CGSTNO throws
            // on Trim.
            if (chktnGSTContract == 1)
            {
                lcGSTNo = "\r" + "".PadLeft(DetailRows) + "Invoice No: " + objData.CINVOICENUMBER +
                          "        " + "    GSTIN NUMBER:" + objData.CGSTNO.Trim() +
                          "  GST State:" + objData.CGSTSTATE + "  State:" + objData.NGSTSTATECODE.ToString();

                WritetoFile(lnspace1, lcGSTNo);


            }//end gst..
            #endregion

            string dataPrintGST = string.Empty;

            // With a PAN, an AttachmentName of "1" prints the PAN alone without padding. Any other
            // value adds the telephone number, trimmed and indented. Without a PAN, page one gets
            // a Title line instead.
            if (!string.IsNullOrWhiteSpace(objData.ClientPAN))
            {
                if (AttachmentName == "1")
                {
                    dataPrintGST = "Pan Details:" + objData.ClientPAN;
                    WritetoFile(lnspace1, dataPrintGST);
                }
                else
                {
                    var Data = "Phone:" + objData.ClientTelephone + "  " + "Pan Details:" + objData.ClientPAN;
                    WritetoFile(lnspace1, "".PadLeft(DetailRows) + Data.Trim());

                }
            }
            else
            {
                if (lnPageno == 1) WritetoFile(lnPlineno, Title);
            }

            if (objData.INSTITUTE)
            {
                // The institutional version of the marker line, built from the CPartipantCode
                // field.
                if (ProjectAddress == "SQXQ030" && CustomerTaxNo == "SQXQ030")
                {
                    string data1 = "".PadLeft(DetailRows + 10 + 45) +
                      "TC=10&FT=51&CT=" + dispName.ElementAt(0).Field<string>("CPartipantCode");

                    WritetoFile(lnPlineno, data1);
                }
            }

            // The SEBI registration is printed only for institutional clients that have a number,
            // padded by lnspace1.
            if (!string.IsNullOrWhiteSpace(objData.ClientSebiRegNo) && objData.INSTITUTE)
            {
                string sebiData = "".PadLeft(lnspace1) + "SEBI Reg: ." + objData.ClientSebiRegNo;
                WritetoFile(lnspace1, sebiData);

            }

            if (objData.INSTITUTE)
            {
                // SubTaxType is compared without trimming here. An empty write comes before the
                // Trading ID line.
                if (dispName.ElementAt(0).Field<string>("SubTaxType") == "INSTITUTION")
                {
                    if (!string.IsNullOrWhiteSpace(objData.CPARTICIPANT))
                    {

                        WritetoFile(lnPlineno, new string(' ', 0));
                        string tradingData = "".PadLeft(DetailRows) + "Trading ID:" + objData.CPARTICIPANT + "\r";
                        WritetoFile(lnPlineno, tradingData);
                    }
                }
            }

            // Ends the header with LineSpacing Title lines at lnSameLine, counting tnPageskip down
            // to zero.
            if (LineSpacing != 0)
            {
                tnPageskip = LineSpacing;
                while (tnPageskip != 0)
                {
                    WritetoFile(lnSameLine, Title);
                    tnPageskip = tnPageskip - 1;
                }

            }


        }
        #endregion
    }
}
