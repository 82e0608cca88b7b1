/*
 * Logs a "View" option-history entry under form code 391 and message "613", then returns the
 * financial balance string the data layer builds for the given account code, start date and
 * UseIntCode value.
 */
using System;
using DAL;
using Model;

namespace BLL
{
    public class BLLFinBalances : BllDisposable
    {
        public BLLFinBalances(modUser currUser)
        {
            currUserObj = currUser;
        }

        private modUser currUserObj { get; set; }

        public string getFinBal(string AccCode, DateTime startDate, int UseIntCode)
        {
            int nFormCode = 391;
            string messageCode = "613";
            new dalLDClassLibrary(currUserObj).OptionHistory("LD", messageCode, nFormCode, "View", string.Empty, string.Empty, 0, true, 1);
            return new DALFinBalance(currUserObj).getFinBal(AccCode, startDate, UseIntCode);
        }
    }
}
