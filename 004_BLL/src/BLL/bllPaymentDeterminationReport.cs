namespace BLL
{
    // The payment determination report screen's form details, which no file holds; written from its
    // caller (bllImportMarginStatement's "formdet" option) for this build: the payment determination
    // rows and branches, as the payment determination screen gives them.
    public class bllPaymentDeterminationReport : BllDisposable
    {
        private readonly Model.modUser CurrUserObj;

        public bllPaymentDeterminationReport(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public Model.clsZipFile PaymentDeterminationDetails()
        {
            int count;
            string[] roleButton;
            return new bllPaymentDetermination(CurrUserObj).GetPaymentDetermination(null, true, "formdet", out count, out roleButton);
        }
    }
}
