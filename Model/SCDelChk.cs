/*
 * Holds one row of exchange, book type and settlement keys, client and company details, delivery
 * indicators and quantities, followed by a long block of hierarchy code and name members.
 */
namespace Model
{
    public class SCDelChk
    {
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public int NSETTLEMENT { get; set; }
        /// <summary>
        /// Active and MarkDel are bool and default to false, while OldActive is a string, so
        /// comparing current and previous state needs a conversion by the caller.
        /// </summary>
        public bool Active { get; set; }
        public string OOWNCODE { get; set; }
        public bool MarkDel { get; set; }
        public int NPRODUCTCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public string COMPCODE { get; set; }
        public string COMPANYNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string BRCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        /// <summary>
        /// CBUYSELLINDICATOR, CDELIVERY, CFII, CINSTITUTE, CWAREHOUSING and CNODELIVERY are
        /// strings, so their accepted values are set by callers.
        /// </summary>
        public string CBUYSELLINDICATOR { get; set; }
        public string CDELIVERY { get; set; }
        public string OldActive { get; set; }
        public string CFII { get; set; }
        public string CINSTITUTE { get; set; }
        public string CWAREHOUSING { get; set; }
        public string CNODELIVERY { get; set; }
        /// <summary>
        /// DELQTY, NDELAPPQTY and NMISMATCHQTY are independent doubles; NMISMATCHQTY is not derived
        /// from the other two here.
        /// </summary>
        public double DELQTY { get; set; }
        public double NDELAPPQTY { get; set; }
        public double NMISMATCHQTY { get; set; }
        /// <summary>
        /// The code and name members from here on are independent strings; nothing in the class
        /// keeps any name consistent with any code.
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
        public string Crocode { get; set; }
        public string Croname { get; set; }
        public string Czocode { get; set; }
        public string Czoname { get; set; }
        /// <summary>
        /// Member names mix casing styles (CLIENTNAME, Cfamilyname, CBranchName); C# names are
        /// case-sensitive, so any code that refers to them by name, including reflection, must
        /// match each spelling exactly.
        /// </summary>
        public string CBranchName { get; set; }
    }
}
