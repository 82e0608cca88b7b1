using Model;

// The constructor and CurrUserObj of bllInstitutionalsumm.cs, which stays out (dalInstitutionalsummary's
// GetBatchnumber, CustMrkupsum and UpdtCustMrkupsum, whose pieces stay out), copied unchanged; when it
// comes in, this piece goes.
namespace BLL
{
    public partial class bllInstitutionalsumm : BllDisposable
    {
        /// <summary>
        /// All data-layer calls made by this instance run as this user.
        /// </summary>
        public bllInstitutionalsumm(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        modUser CurrUserObj { get; set; }
    }
}
