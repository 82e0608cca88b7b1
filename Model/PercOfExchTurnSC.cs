/*
 * A plain row holder that combines traded and delivered quantities, values and percentages with a
 * client's hierarchy codes and names. With no logic inside, strings start null and doubles start
 * at 0, and the percentage fields are stored as given rather than computed from the quantities.
 */
namespace Model
{
    /// <summary>PercOfExchTurnSC: the values the BLL sets and reads on it.</summary>
    public class PercOfExchTurnSC
    {
        public string CLIENTCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public string SCRIPTCODE { get; set; }
        public string SCRIPTNAME { get; set; }
        public double TRADEDQTY { get; set; }
        public double TRADEVALUE { get; set; }
        public double EXTRADEDQTY { get; set; }
        /// <summary>
        /// TRDPERC and DELPERC are independent doubles that nothing here derives, so a caller that
        /// changes TRADEDQTY or DELQTY must recompute them. Under double arithmetic, dividing by
        /// zero yields Infinity or NaN rather than throwing.
        /// </summary>
        public double TRDPERC { get; set; }
        public double DELQTY { get; set; }
        public double DELVALUE { get; set; }
        public double DELPERC { get; set; }
        /// <summary>
        /// DTRDATE is a string, not a DateTime, so its format is whatever the assigning code
        /// supplies, and comparing two values orders them as text, not as dates.
        /// </summary>
        public string DTRDATE { get; set; }
        public double TOTALTURNOVER { get; set; }
        public string CEXCHANGE { get; set; }
        public double EXDELQTY { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CBRANCHNAME { get; set; }
        /// <summary>
        /// From here on the names switch to mixed case. C# property names are case-sensitive, so
        /// any code that binds columns by property name must match these exactly.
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
    }
}
