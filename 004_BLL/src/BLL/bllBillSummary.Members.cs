using Model;

namespace BLL
{
    public partial class bllBillSummary : BllDisposable
    {
        // The user the summary's DAL objects run for (its pieces' workers read Owner.CurrUserObj),
        // held as in the sibling bll classes; no piece holds it.
        public bllBillSummary(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        private modUser m_CurrUserObj;

        public modUser CurrUserObj
        {
            get { return m_CurrUserObj; }
            set { m_CurrUserObj = value; }
        }
    }
}
