// getMemberCode of bllBeneficiaryHolding.5.cs, copied unchanged: that piece stays out (the exchange
// approval calls of bllBeneficiaryHolding.4.cs, constants no file shows) and FileDownloader calls only
// this member; getMemberPAN of the same piece, copied unchanged, for the cash-equivalent export. When
// that piece comes in, these go. getBSEApiCall, which no file holds, is written for this build: its
// address is the host's setting under its own name.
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

		public string getMemberPAN()
		{
			string lcMemberPAN = string.Empty;
			DataTable dt = new DAL.dalLDClassLibrary(CurrentUser).LD_DataTable("select Top 1 PAN_MF from CDSL_Member_Master Where firm_Number='" + CurrentUser.FirmNumber + "' and Year_Name = " + CurrentUser.FinancialYear + " ", true);
			if (dt != null && dt.Rows.Count > 0) lcMemberPAN = Convert.ToString(dt.Rows[0][0]).Trim();
			return lcMemberPAN;
		}

        /// <summary>Uploads the file to the exchange's service at the address the setting "getBSEApiCall" holds, with its date and type.</summary>
        public void getBSEApiCall(string tcFileName, DateTime tdDate, string tcType)
        {
            using (var webClient = new System.Net.WebClient())
            {
                webClient.QueryString.Add("date", tdDate.ToString("yyyyMMdd"));
                webClient.QueryString.Add("type", tcType);
                webClient.UploadFile(bllBase.WebConfigVal(CurrentUser, "getBSEApiCall"), tcFileName);
            }
        }
    }
}
