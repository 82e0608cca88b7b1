// The fields and constructor of BLLDebitCreditNote.cs, which stays out (it needs FL3Voucher, the FL3 PDF
// voucher writer, which no file holds); copied unchanged. When it comes in, this piece goes.
using System.Diagnostics;
using Model;

namespace BLL
{
   public partial class BLLDebitCreditNote : BllDisposable
    {
        /// <summary>
        /// This hides the backing field in the debugger so only the CurrUserObj property shows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser currentUser = null;
        public BLLDebitCreditNote(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        private modUser CurrUserObj
        {
            get { return currentUser; }
            set { currentUser = value; }
        }
    }
}
