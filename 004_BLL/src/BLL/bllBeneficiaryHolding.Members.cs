// getMemberCode of bllBeneficiaryHolding.5.cs, copied unchanged: that piece stays out (the exchange
// approval calls of bllBeneficiaryHolding.4.cs, constants no file shows) and FileDownloader calls only
// this member. When that piece comes in, this one goes.
using System;
using System.Data;

namespace BLL
{
    public partial class bllBeneficiaryHolding : BllDisposable
    {
        public string getMemberCode(string tcExchangecode)
        {
			string lcMemberCode = string.Empty;
            DataTable dt = new DAL.dalLDClassLibrary(CurrentUser).LD_DataTable("select [Member Code] from CDSL_Member_Master Where firm_Number='" + CurrentUser.FirmNumber + "' and Exchange_Code = '" + (tcExchangecode ?? string.Empty).Replace("'", "''") + "' and Year_Name = " + CurrentUser.FinancialYear + " ", true);
			if (dt != null && dt.Rows.Count > 0) lcMemberCode = Convert.ToString(dt.Rows[0][0]).Trim();
			return lcMemberCode;
        }
    }
}
