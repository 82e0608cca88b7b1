/*
 * Holds one demat transfer row: its scrip, client and depository details, then every hierarchy
 * level with its code and name. Receive and give sides sit in paired fields, RECQTY/GIVQTY and
 * RECDEPOSITORY/GIVDEPOSITORY. The transfer-side TRFEGROUP and TRFVALLAN sit beside EGROUP and
 * VALLAN, and the class does not copy one pair into the other.
 */
using System;
namespace Model
{
    public class DelSharesDematEntity
    {
        public string OOWNCODE { get; set; }
        public string DEMAT { get; set; }
        public string EXCHCODE { get; set; }
        public string EGROUP { get; set; }
        /// <summary>
        /// TRANSFERDATE is non-nullable, so an unset row reads DateTime.MinValue.
        /// </summary>
        public DateTime TRANSFERDATE { get; set; }
        /// <summary>
        /// VALLAN and TRFVALLAN are int, SERIAL and NEWTRANSACTION are double, and NTRANSACTION and
        /// NSUBTRANSACTION are long. Because the numeric keys do not share one type, comparing
        /// across them needs a conversion.
        /// </summary>
        public int VALLAN { get; set; }
        public string COMPCODE { get; set; }
        public string SHORTSCRIP { get; set; }
        public string CLIENTNAME { get; set; }
        public string ISINCODE { get; set; }
        public string DIRCLINT { get; set; }
        public string DIRNAME { get; set; }
        public double RECQTY { get; set; }
        public double GIVQTY { get; set; }
        public double SERIAL { get; set; }
        public string GIVDEPOSITORY { get; set; }
        public string RECDEPOSITORY { get; set; }
        public string DPCODE { get; set; }
        public string DPID { get; set; }
        public string TRANSFERFLAG { get; set; }
        public string TRFEGROUP { get; set; }
        public int TRFVALLAN { get; set; }
        public string POOLTOPOOL { get; set; }
        public double NEWTRANSACTION { get; set; }
        public int NORIGINATEDFROM { get; set; }
        public string BOOKTYPE { get; set; }
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        /// <summary>
        /// From here on the hierarchy names use mixed case, unlike the upper-case fields above. Any
        /// mapping by name must match each spelling as written.
        /// </summary>
        public string CBRANCHNAME { get; set; }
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
        /// NTRANSACTION and NSUBTRANSACTION are long and start at 0.
        /// </summary>
        public long NTRANSACTION { get; set; }
        public long NSUBTRANSACTION { get; set; }
    }
}
