/// <summary>
/// Its values are not in the source and were written for this build. Where the twin contract
/// print (CommonContractDosLorvoliaPrint.Body.cs, .Totals.cs and .PageHeader.cs) writes the same line, its value is taken: the
/// setup flags it compares the same setup rows with ("Yes"), the captions it prints there as plain
/// text, the order-number mode it cuts to 8 characters ("FO") and its progress file ("Ledger.rtf").
/// The total, round-off, in-words and branch captions are hidden strings there: they hold no text.
/// The small paper is the one the screen asks for with "YES" (the foreign-currency rate column);
/// the print-instruction table is named after the member.
/// </summary>
public partial class CommonContractDosBelrorelPrint
{
    public static class ConstantValues
    {
        public const string DOS_ALPHANUMERIC_SIZE_8 = "FO";
        public const string DOS_PAPER_SMALL = "YES";
    }

    public static class BranchContants
    {
        public const string PRINT_INSTRUCTION = "PRINT_INSTRUCTION";
    }

    public partial class Ledger : DosPrinting
    {
        private const string AccReport_Path = "Ledger.rtf";
        private const string lcTrue = "Yes";
        private const string lcpageno = " Page No# ";
        private const string lcpg1 = "UCC CODE : ";
        private const string lcParticipant = "Wa Number : ";
        private const string lcDelivery = "Delivery Mode : CERTIFIED TRANSFER";
        private const string lcDel = "Core Trading Code : ";
        private const string lcprDp = "Delivery Mode : ";
        private const string lcderacharge = "Depository Participant Id  : ";
        private const string lcinvno = "Invoice No : ";
        private const string lcgstno = "  GSTIN : ";
        private const string lcgststate = "  State : ";
        private const string lcpanno = "PAN : ";
        private const string lcphoneno = "Tel : ";
        private const string lcpanno1 = "  PAN : ";
        private const string lcBroCode = "Client Type   : ";
        private const string lcSEBIREG = "SEBI Registration#  : ";
        private string lcpagetotmsg = string.Empty;
        private string lcNotetotmsg = string.Empty;
        private string i46Accountingmsg = string.Empty;
        private string m_round_off = string.Empty;
        private const string lcOGLBranch = "";
    }
}
