using System.Data;

namespace riskdetails
{
    public partial class riskinfo
    {
        /// <summary>The last table a report of this class filled.</summary>
        public DataTable gcdatatable;

        /// <summary>
        /// Fills a bank's payment narration legend: each placeholder (ldClientbankname,
        /// ldBankacctno, ldIfsccode, ldTokennumber, ldChequenumber, ldClientcode) is replaced by the
        /// trimmed value given for it.
        /// </summary>
        public string PaymentnarrationLegend(string tcMainstring, string tcClientbankname, string tcBankacctno, string tcIfsccode, string tcTokennumber, string tcChequenumber, string tcClientcode)
        {
            tcMainstring = tcMainstring.Replace("ldClientbankname", tcClientbankname.Trim());
            tcMainstring = tcMainstring.Replace("ldBankacctno", tcBankacctno.Trim());
            tcMainstring = tcMainstring.Replace("ldIfsccode", tcIfsccode.Trim());
            tcMainstring = tcMainstring.Replace("ldTokennumber", tcTokennumber.Trim());
            tcMainstring = tcMainstring.Replace("ldChequenumber", tcChequenumber.Trim());
            tcMainstring = tcMainstring.Replace("ldClientcode", tcClientcode.Trim());
            return tcMainstring;
        }
    }
}
