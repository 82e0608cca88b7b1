/*
 * Holds one wide row of sixty-four auto-properties with no logic: a DTRANSACTIONDATE, client and
 * segment codes, a run of double amounts, many matching CODE and NAME string pairs, then scrip,
 * settlement and value fields. Strings default to null and doubles to 0, so a row built from a
 * partial result has zeros and nulls, not missing members.
 */
using System;

namespace Model
{
    /// <summary>earlypyainutility3: the values the BLL sets and reads on it.</summary>
    public class earlypyainutility3
    {
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCMCCCODE { get; set; }
        public string CSEGMENT { get; set; }
        /// <summary>
        /// NSNAPSHORTNO is a double, so a whole number such as 3 is stored as 3.0, and an exact
        /// equality test works only while values stay integral.
        /// </summary>
        public double NSNAPSHORTNO { get; set; }
        public double NMARGINAMT { get; set; }
        public double NCASHCOMPONENT { get; set; }
        public double NNONCASHCOMPONENT { get; set; }
        public double NEXCESSCOLL { get; set; }
        public double NTOTALCOLL { get; set; }
        public double NSHORTALLOC { get; set; }
        public double NCOLLAVL { get; set; }
        /// <summary>
        /// CREASONCODE is a string while NREASONCODE below is a double. The two are independent, so
        /// setting one leaves the other at its default.
        /// </summary>
        public string CREASONCODE { get; set; }
        public string COTHCC { get; set; }
        public string CFIRMNUMBER { get; set; }
        public double NAMOUNT { get; set; }
        public double NREASONCODE { get; set; }
        public string COTHCMCCCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CTERMINALCODE { get; set; }
        /// <summary>
        /// From here the fields come in CODE and NAME pairs, each made of two separate strings.
        /// Nothing links a code to its name, so filling a code alone leaves its name null.
        /// </summary>
        public string CBRANCHNAME { get; set; }
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        public string CFAMILYNAME { get; set; }
        public string CSUBFAMILYNAME { get; set; }
        public string CDEALERNAME { get; set; }
        public string CTEAMLEADERNAME { get; set; }
        public string CINTRODUCERNAME { get; set; }
        public string CRELATIONSHIPNAME { get; set; }
        public string CNATIONALHEADCODE { get; set; }
        public string CNATIONALHEADNAME { get; set; }
        public string CREGIONALHEADCODE { get; set; }
        public string CREGIONALHEADNAME { get; set; }
        public string CREGIONALMANAGERCODE { get; set; }
        public string CREGIONALMANAGERNAME { get; set; }
        public string CAREAMANAGERCODE { get; set; }
        public string CAREAMANAGERNAME { get; set; }
        public string CBRANCHMANAGERCODE { get; set; }
        public string CBRANCHMANAGERNAME { get; set; }
        public string CCLUSTERHEADCODE { get; set; }
        public string CCLUSTERHEADNAME { get; set; }
        public string CTEAMMANAGERCODE { get; set; }
        public string CTEAMMANAGERNAME { get; set; }
        public string CEXCHCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CSYMBOL { get; set; }
        public string CSERIES { get; set; }
        /// <summary>
        /// NSETTLEMENTNO is a string even though it has the N prefix that marks numbers elsewhere
        /// in this row.
        /// </summary>
        public string NSETTLEMENTNO { get; set; }
        public double NQUANTITY { get; set; }
        public double NAVGVALUE { get; set; }
        public double NTOTALAMOUNT { get; set; }
        public string CRECORDTYPE { get; set; }
        public string cIsincode { get; set; }
        public double NFINANCEVALUE { get; set; }
    }
}
