/*
 * Logs a "View" option-history entry under form code 845 and message "741", then returns the data
 * layer's UnRecoEntries string for the given voucher series.
 */
using DAL;
using Model;

namespace BLL
{
    public class BLLUnRecoEntries : BllDisposable
    {
        public BLLUnRecoEntries(modUser currUser)
        {
            currUserObj = currUser;
        }

        private modUser currUserObj { get; set; }

        public string UnRecoEntries(string VoucherSer)
        {
            int nFormCode = 845;
            string messageCode = "741";
            new dalLDClassLibrary(currUserObj).OptionHistory("LD", messageCode, nFormCode, "View", string.Empty, string.Empty, 0, true, 1);
            return new DALUnRecoEntries(currUserObj).UnRecoEntries(VoucherSer);
        }
    }
}
