/*
 * Collects a client's delivery and billing options, margin and turnover limits, authorization,
 * contact relations, and bill and invoice generation fields in one flat object. Options, limits
 * and per-bill output values sit side by side with no logic linking them. Booleans start false,
 * numbers start at 0, strings start null, and non-nullable dates start at DateTime.MinValue.
 */
using System;

namespace Model
{
    /// <summary>BillDetailsSC: the values DAL and BLL set and read on it.</summary>
    public class BillDetailsSC
    {
        /// <summary>
        /// The three delivery modes are free strings.
        /// </summary>
        public string Ccontractdelivery { get; set; }
        public string Cbilldelivery { get; set; }
        public string Csharesdelivery { get; set; }
        /// <summary>
        /// Each print or charge option is an independent bool that starts false, and nothing here
        /// makes them exclusive.
        /// </summary>
        public bool Cprintbill { get; set; }
        public bool Cscripwisebill { get; set; }
        public bool Cconsolidatebill { get; set; }
        public bool Cchargecfmargininbill { get; set; }
        public bool Cshowmarginseperately { get; set; }
        public bool Cshowbadlaseperately { get; set; }
        public bool Cchargedailymargininbill { get; set; }
        public bool Cchargevolmargininbill { get; set; }
        public bool Ninterexchangeiv { get; set; }
        public bool Nconsolidate { get; set; }
        /// <summary>
        /// This is a string account value, unlike the numeric limits that follow.
        /// </summary>
        public string Ccashmarginac { get; set; }
        public double Nvarpercentage { get; set; }
        /// <summary>
        /// The turnover limit and times are ints, while the margins and net worth are doubles.
        /// </summary>
        public int Nturnoverlimit { get; set; }
        public int Nturnovertimes { get; set; }
        public double Nturnovermargin { get; set; }
        public double Nmarktomarket { get; set; }
        public int Nnetexposure { get; set; }
        public double Nnetmargin { get; set; }
        public double Nnetworth { get; set; }
        public string Cfinancialmargin { get; set; }
        public string Cauthorizationtype { get; set; }
        /// <summary>
        /// This is nullable, so null means no authorization date. The bill dates below are not
        /// nullable.
        /// </summary>
        public DateTime? Dauthorizationdate { get; set; }
        public string Cstatus { get; set; }
        public string CPoacategoryname { get; set; }
        public string CPoacategorycode { get; set; }
        public string CSubscriptionCode { get; set; }
        public string cMobileFamilyrelan { get; set; }
        public string cMobileAOP { get; set; }
        public string cEmailFamilyreln { get; set; }
        public string cEmailAOP { get; set; }
        public string cNamemobrel { get; set; }
        public string cNameEmailrel { get; set; }
        public string cmobrelpan { get; set; }
        public string cemailrelpan { get; set; }
        /// <summary>
        /// The masked PAN values are stored separately from cmobrelpan and cemailrelpan, and
        /// nothing here masks them.
        /// </summary>
        public string Maskedmobrelpan { get; set; }
        public string Maskedemailrelpan { get; set; }
        /// <summary>
        /// Id and UploadedID are ints that default to 0.
        /// </summary>
        public int Id { get; set; }
        public int UploadedID { get; set; }
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        /// <summary>
        /// FromDate, ToDate and BillDate are non-nullable, and their order is not checked.
        /// </summary>
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public DateTime BillDate { get; set; }
        public string sbtc_flag { get; set; }
        public string sub_broker_id { get; set; }
        public string other_sub_broker_id { get; set; }
        public string billfilename { get; set; }
        /// <summary>
        /// This is a plain string.
        /// </summary>
        public string filePassword { get; set; }
        public string validationdesc { get; set; }
        public string raisedinvoiceof { get; set; }
        /// <summary>
        /// The invoice number, date and parts are strings, so invoicedate is not parsed.
        /// </summary>
        public string invoiceno { get; set; }
        public string invoicedate { get; set; }
        public string invoicefullno { get; set; }
        public string invoicefooter { get; set; }
        public string invoiceheader { get; set; }
        public string invoiceperiod { get; set; }
        public string invoicebreakup { get; set; }
        public string insufunds { get; set; }
        public string shortdelivery { get; set; }
        public string bigwhitedelivery { get; set; }
        public string holdingvalue { get; set; }
        public string DayLedgerAmount { get; set; }
        public string tradingmessage { get; set; }
        public string pdffilename { get; set; }
        /// <summary>
        /// These two are ints, while isprocessed is a string and the Is-prefixed flags further down
        /// are bools. The class does no conversion between these forms.
        /// </summary>
        public int isExpMailSent { get; set; }
        public int isemailsent { get; set; }
        public string isprocessed { get; set; }
        public string varno { get; set; }
        public string amountpayableother { get; set; }
        public string leviesgstonbrok { get; set; }
        public string markettype { get; set; }
        public string amountpayabletousother { get; set; }
        public string drcr { get; set; }
        /// <summary>
        /// These three flags are strings.
        /// </summary>
        public string NBFCEMAIL { get; set; }
        public string AUTOEMAILSEND { get; set; }
        public string ISBOUNCED { get; set; }
        /// <summary>
        /// These bools start false.
        /// </summary>
        public bool IsConsolidated { get; set; }
        public bool IsFileCreated { get; set; }
        public bool IsPassword { get; set; }
        public string RMID { get; set; }
        public string RMDEALERCODE { get; set; }
        public bool IsKBATSegment { get; set; }
        /// <summary>
        /// This is a string, while the neighbouring IsKBATSegment and IsToHTML are bools.
        /// </summary>
        public string IsLDAttached { get; set; }
        public bool IsToHTML { get; set; }
    }
}
