/*
 * Business-layer pass-through that sends a bank reconciliation voucher date update request, with
 * the user captured at construction, to the data layer and returns its result string unchanged.
 */
using BLL;
using Model;

namespace BLL
{
	public class bllBankRecoVoucherDate : BllDisposable
	{
		#region "Property"

		private modUser currUser { get; set; }

		#endregion

        #region "Constructor"

		public bllBankRecoVoucherDate(modUser objCurrUser)
		{
			this.currUser = objCurrUser;
		}

        #endregion "Constructor"
		public string UpdateBankRecoVoucher(BankRecoVoucherDateRequestSC objBankRecoVoucherDateRequestSC)
		{
			string tcResult = string.Empty;
			tcResult = new DAL.dalBankRecoVoucherDate(currUser).UpdateBankRecoVoucher(objBankRecoVoucherDateRequestSC);
			return tcResult;
		}
	}
}
