/*
 * Holds a payment gateway's merchant settings as properties, next to string constants whose values
 * name data columns. Each constant's value matches the name of one property, so code can map a
 * column to its property. Two values differ in case from their property: CTPVKEY against CTPVKey
 * and CNTPVKEY against CNTPVKey. A case-sensitive match between column and property names would
 * therefore miss those two.
 */
using System;

namespace Model
{
    /// <summary>ModAtomPaymentGateway: the values DAL and BLL set and read on it.</summary>
    public class ModAtomPaymentGateway
    {
        // Values not in the source, written for this build: the column names are those the data layer's query selects, else each holds its own name.
        public const string CFIRMNUMBER_FIELD = "CFIRMNUMBER";
        public const string CMERCHANTID_FIELD = "CMERCHANTID";
        public const string NTRANSACTIONAMT_FIELD = "NTRANSACTIONAMT";
        public const string CLOGINID_FIELD = "CLOGINID";
        public const string CPASSWORD_FIELD = "CPASSWORD";
        public const string CPRODUCTID_FIELD = "CPRODUCTID";
        public const string CCURRENCY_FIELD = "CCURRENCY";
        public const string CCHANNELID_FIELD = "CCHANNELID";
        public const string CSIGNATURE_REQUEST_FILED = "CSIGNATURE_REQUEST";
        public const string CSIGNATURE_RESPONSE_FILED = "CSIGNATURE_RESPONSE";
        public const string CDISCRIMINATOR_FILED = "CDISCRIMINATOR";
        public const string CURL_FILED = "CURL";
        /// <summary>
        /// The constant's name differs from its value: CUDL_FILED holds "CUPDATEDIRECTLIMIT",
        /// matching the CUPDATEDIRECTLIMIT property.
        /// </summary>
        public const string CUDL_FILED = "CUPDATEDIRECTLIMIT";
        /// <summary>
        /// Likewise CBAR_FILED holds "CVOUCHERSERIES", matching the CVOUCHERSERIES property.
        /// </summary>
        public const string CBAR_FILED = "CVOUCHERSERIES";
        public const string CODE_FILED = "CODE";
        public const string OOWNCODE_FILED = "OOWNCODE";
        /// <summary>
        /// Upper-case value; the property it matches is spelled CTPVKey.
        /// </summary>
        public const string CTPVKey_FIELD = "CTPVKEY";
        public const string CNTPVKey_FIELD = "CNTPVKEY";
        public const string CCheckVPAurl_FIELD = "CCheckVPAurl";
        public const string cTStatusInqueryurl_FIELD = "cTStatusInqueryurl";
        public const string CREQUESTSALT_FIELD = "CREQUESTSALT";
        public const string CRESPONSESALT_FIELD = "CRESPONSESALT";
        /// <summary>
        /// The only property with no column constant above.
        /// </summary>
        public string cUserAction { get; set; }
        public string CFIRMNUMBER { get; set; }
        public string CMERCHANTID { get; set; }
        /// <summary>
        /// An int, so the amount carries no fractional part; it is the only non-string setting.
        /// </summary>
        public int NTRANSACTIONAMT { get; set; }
        public string CLOGINID { get; set; }
        public string CPASSWORD { get; set; }
        public string CPRODUCTID { get; set; }
        public string CCURRENCY { get; set; }
        public string CCHANNELID { get; set; }
        public string CSIGNATURE_REQUEST { get; set; }
        public string CSIGNATURE_RESPONSE { get; set; }
        public string CDISCRIMINATOR { get; set; }
        public string CURL { get; set; }
        public string CUPDATEDIRECTLIMIT { get; set; }
        public string CVOUCHERSERIES { get; set; }
        public string CODE { get; set; }
        public string OOWNCODE { get; set; }
        public string CTPVKey { get; set; }
        public string CNTPVKey { get; set; }
        public string CCheckVPAurl { get; set; }
        public string cTStatusInqueryurl { get; set; }
        public string CREQUESTSALT { get; set; }
        public string CRESPONSESALT { get; set; }
    }
}
