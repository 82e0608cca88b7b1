/// <summary>
/// Its values are not in the source and were written for this build. ConstFirmId_Diamond is the
/// firm number that gets the wide (188-column) contract layout: a distinct number, the first
/// declared. The stamp duty and signature captions are, in the twin contract print
/// (CommonContractDosLorvoliaPrint.Totals), hidden strings: they hold no text.
/// </summary>
public static class clsDynamicConstants
{
    public const string ConstFirmId_Diamond = "1";
    public const string ConstStampduty = "";
    public const string ConstFSignature = "";
}
