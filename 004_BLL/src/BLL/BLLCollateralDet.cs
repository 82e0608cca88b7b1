/*
 * Logs a "View" entry in the option history under form code 924 and message "633", then returns
 * the collateral detail string the data layer builds for the current user.
 */
using DAL;
using Model;

namespace BLL
{
    public class BLLCollateralDet : BllDisposable
    {
        public BLLCollateralDet(modUser currUser)
        {
            currUserObj = currUser;
        }

        private modUser currUserObj { get; set; }

        public string CollateralDet()
        {
            int nFormCode = 924;
            string messageCode = "633";
            new dalLDClassLibrary(currUserObj).OptionHistory("LD", messageCode, nFormCode, "View", string.Empty, string.Empty, 0, true, 1);
            return new DALCollateralDet(currUserObj).CollateralDet();
        }
    }
}
