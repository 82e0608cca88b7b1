using System.Data;

public partial class DosMarginDeclaration
{
    public partial class Ledger : DosPrinting
    {
        /// <summary>
        /// Prints the margin declaration that bllMarginStatus asks for, from the pieces' own
        /// writers: for each copy the heading, the detail lines of the data set's second table,
        /// the footer notes and a page break, into tcOutputfile in the download folder.
        /// </summary>
        public void PrintBody(DataSet loDataSet)
        {
            ResultDataSet = loDataSet;
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            for (int lnX = 0; lnX <= (tnTotcopies - 1); lnX++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                CompanyCode = string.Empty;
                WriteReportHeader();
                WriteDetailLines();
                WriteFooterNotes();
                WritePageBreak();
            }
            SW.Close();
        }
    }
}
