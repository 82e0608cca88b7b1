namespace BLL
{
    // Values not in the source, written for this build: the payment option's name holds its own name.
    public partial class bllCommon
    {
        public const string optPayment = "optPayment";
    }
}
