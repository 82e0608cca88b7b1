/*
 * Stores the user given at construction and a set of text fields and a copy count that start empty
 * or zero, plus a helper that turns negative integers into zero.
 */
using System.Diagnostics;

namespace BLL
{
    public partial class DOSPaymentDetails : DosPrinting
    {
        /// <summary>
        /// Hidden from debugger variable windows; the constructor sets it through CurrUserObj.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser currentUser;

        private string firstLine = string.Empty;
        private string headerText = string.Empty;
        private string footerText = string.Empty;
        private string fourthLine = string.Empty;
        private string notesText = string.Empty;
        private int copyCount = 0;

        public DOSPaymentDetails(Model.modUser currUser)
        {
            CurrUserObj = currUser;
        }

        private Model.modUser CurrUserObj
        {
            get { return currentUser; }
            set { currentUser = value; }
        }

        /// <summary>
        /// Returns val unchanged when zero or positive and 0 otherwise, so -3 gives 0 and 5 gives
        /// 5.
        /// </summary>
        private int ClampToZero(int val)
        {
            if (val < 0) return 0;
            else return val;
        }
    }
}
