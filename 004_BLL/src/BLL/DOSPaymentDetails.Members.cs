using System;
using System.Data;

namespace BLL
{
    /// <summary>
    /// The cheque print's layout is not in the source and was written for this build, in its
    /// plainest form: one cheque a leaf (a form feed after each), the date at the right, the payee,
    /// the amount in words on up to three lines of 50 characters (ConvertAmountToWords,
    /// getNumberInWords), the amount in figures "0.00" as the reports beside it print amounts, and
    /// the firm's name to sign for; dates "dd/MM/yyyy" as GetRundate prints them. A plain cheque
    /// also prints its cheque number, and with bank details the payee's bank and account. Each
    /// cheque printed is marked in the cash receipts (UpdateCashReceipt).
    /// </summary>
    public partial class DOSPaymentDetails
    {
        public string PrintChequeBody(string tcXmlfile, string tcLayout, string tnPlainCheque, string tnPrintBankDetails, string tnPause, string tcBankCode)
        {
            DataTable ldtCheques = new DataTable();
            ldtCheques.ReadXml(tcXmlfile);
            string lcLedgerName = GetLedgerName();
            GetOptionSelect(false, "");
            for (copyCount = 0; copyCount < tnTotcopies; copyCount++)
            {
                foreach (DataRow row in ldtCheques.Rows)
                {
                    double lnAmount = Convert.ToDouble(row["NDEBITAMOUNT"]);
                    if (tnPlainCheque == "1")
                        WritetoFile(lnNxtLine, "".PadLeft(5) + Convert.ToString(row["CCHEQUENO"]).Trim());
                    WritetoFile(lnNxtLine, "".PadLeft(60) + Convert.ToDateTime(row["DTRANSACTIONDATE"]).ToString("dd/MM/yyyy"));
                    WritetoFile(lnNxtLine, "");
                    WritetoFile(lnNxtLine, "".PadLeft(10) + Convert.ToString(row["CCHEQUEPRINTNAME"]).Trim());
                    if (tnPrintBankDetails == "1")
                        WritetoFile(lnNxtLine, "".PadLeft(10) + Convert.ToString(row["CBANKNAME"]).Trim() + " A/c " + Convert.ToString(row["CACCOUNTNUMBER"]).Trim());
                    getNumberInWords(ConvertAmountToWords(lnAmount, "13"), 50);
                    WritetoFile(lnNxtLine, "".PadLeft(15) + firstLine);
                    WritetoFile(lnNxtLine, "".PadLeft(5) + headerText);
                    WritetoFile(lnNxtLine, "".PadLeft(5) + footerText);
                    WritetoFile(lnNxtLine, "".PadLeft(55) + "**" + lnAmount.ToString("0.00"));
                    WritetoFile(lnNxtLine, "");
                    WritetoFile(lnNxtLine, "".PadLeft(50) + "For " + lcLedgerName);
                    WritetoFile(lnSameLine, lcPageeject);
                    if (copyCount == 0)
                        UpdateCashReceipt(tcBankCode, Convert.ToString(row["CVOUCHERNUMBER"]).Trim());
                }
            }
            SW.Flush();
            SW.Close();
            return string.Empty;
        }
    }
}
