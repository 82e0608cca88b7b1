/*
 * Carries one client's profit-and-loss row: exchange and client codes as strings, a nullable
 * transaction date, quantity, value and profit figures as doubles, and code and name pairs for
 * each level of the client grouping. All members are independent auto-properties, so totals such
 * as NTOTALPROLOSS hold only what the caller assigns.
 */
using System;

namespace Model
{
    public class tblActualProLoss
    {
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        /// <summary>
        /// CVALLAN is a string here, whereas other models keep NVALLAN as a number, so copying
        /// between them needs an explicit conversion.
        /// </summary>
        public string CVALLAN { get; set; }
        /// <summary>
        /// This date is nullable, so a row without a date keeps null instead of DateTime.MinValue,
        /// and reading .Value on null throws InvalidOperationException.
        /// </summary>
        public DateTime? DTRANSACTIONDATE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        /// <summary>
        /// Debit and credit quantities and values are separate doubles, and NNETQUANTITY is its own
        /// member rather than being computed from them.
        /// </summary>
        public double NDRQUANTITY { get; set; }
        public double NDEBITVALUE { get; set; }
        public double NCRQUANTITY { get; set; }
        public double NCREDITVALUE { get; set; }
        public double NNETQUANTITY { get; set; }
        public double NDELVALUE { get; set; }
        public double NAVERAGE { get; set; }
        public double NSPECDRQTY { get; set; }
        public double NSPECDRVALUE { get; set; }
        public double NSPECCRQTY { get; set; }
        public double NSPECCRVALUE { get; set; }
        /// <summary>
        /// The profit and loss doubles that follow can hold negative values, and each is 0 until
        /// set.
        /// </summary>
        public double NPROLOSS { get; set; }
        public double NFOBOOKEDPROLOSS { get; set; }
        public double NUNBOOKEDPROLOSS { get; set; }
        public double NTOTALPROLOSS { get; set; }
        public double NOPTBOOKEDPROLOSS { get; set; }
        public double NFUTUNBOOKEDPROLOSS { get; set; }
        public double NOPTMARKUNBOOKEDPROLOSS { get; set; }
        public double NUNMARKBOOKEDPROLOSS { get; set; }
        public double NUNOPTBOOKEDPROLOSS { get; set; }
        public double NFUTBOOKEDPROLOSS { get; set; }
        public double NCASHCHARGES { get; set; }
        public double NFOCHARGES { get; set; }
        public double NFOSQOFFQTY { get; set; }
        public double NFOSQOFFVALUE { get; set; }
        /// <summary>
        /// Region and zone each come as a code and a name held in two unrelated strings.
        /// </summary>
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        /// <summary>
        /// From here, each grouping level has a code and a name. Names start as null and are not
        /// looked up from the codes.
        /// </summary>
        public string Cfamilyname { get; set; }
        public string Csubfamilyname { get; set; }
        public string Cdealername { get; set; }
        public string Cteamleadername { get; set; }
        public string Cintroducername { get; set; }
        public string Crelationshipname { get; set; }
        public string Cnationalheadcode { get; set; }
        public string Cnationalheadname { get; set; }
        public string Cregionalheadcode { get; set; }
        public string Cregionalheadname { get; set; }
        public string Cregionalmanagercode { get; set; }
        public string Cregionalmanagername { get; set; }
        public string Careamanagercode { get; set; }
        public string Careamanagername { get; set; }
        public string Cbranchmanagercode { get; set; }
        public string Cbranchmanagername { get; set; }
        public string Cclusterheadcode { get; set; }
        public string Cclusterheadname { get; set; }
        public string Cteammanagercode { get; set; }
        public string Cteammanagername { get; set; }
        /// <summary>
        /// These final doubles are separate members too: for example, nOverallprofitloss is not the
        /// sum of nDeliveryprlo and nOsprofitloss unless a caller stores it that way.
        /// </summary>
        public double nDeliveryprlo { get; set; }
        public double nOsSalesqty { get; set; }
        public double nOssalesdelvalue { get; set; }
        public double nSalesaverage { get; set; }
        public double nOsprofitloss { get; set; }
        public double nOverallprofitloss { get; set; }
        public double nOverallprofitlossonoptions { get; set; }
    }
}
