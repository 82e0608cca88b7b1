using Model;

namespace BLL
{
    /// <summary>
    /// The debit/credit offset screen's business object. No file holds it; its callers
    /// (bllJournalRegister.SaveBudget, bllSendEmail.Serverfileupload) only create it for the
    /// signed-in user, so it holds that user and nothing more.
    /// </summary>
    public class bllOffsetDrCr : BllDisposable
    {
        private modUser CurrUserObj { get; set; }

        public bllOffsetDrCr(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
    }
}
