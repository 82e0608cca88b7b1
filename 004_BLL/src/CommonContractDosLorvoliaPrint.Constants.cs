/// <summary>
/// Its values are not in the source and were written for this build: the contract print's
/// blank and the exchange its remisier line is left out for. SPACE is a blank, as its name says;
/// YES is the exchange the twin contract print (CommonContractDosBelrorelPrint.Charges) compares the
/// contract's Exchange with at the same line, "2006".
/// </summary>
public partial class CommonContractDosLorvoliaPrint
{
    public static class Constants
    {
        public const string SPACE = " ";
        public const string YES = "2006";
    }
}
