/*
 * Holds one flat record as public auto-properties with no logic. The upper-case block is mostly
 * NOLD/NNEW and DOLD/DNEW pairs plus module, action, machine, time and user members. A second,
 * mixed-case block holds single values typed as string, decimal or DateTime. Because C# names are
 * case-sensitive, CSCRIPNAME and Cscripname are two distinct properties; setting one leaves the
 * other null.
 */
using System;

namespace Model
{
    public class AuditHavalaSC
    {
        public string CEXCHANGE { get; set; }
        public string CBOOKTYPE { get; set; }
        public double NSETTLEMENT { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        /// <summary>
        /// Old/new pairs of doubles: a change is read by comparing each NOLD value with its NNEW
        /// partner, and the class never checks that they differ.
        /// </summary>
        public double NOLDMAKUP_NORM { get; set; }
        public double NNEWMAKUP_NORM { get; set; }
        public double NOLDBUY_MARG { get; set; }
        public double NNEWBUY_MARG { get; set; }
        public double NOLDSELL_MARG { get; set; }
        public double NNEWSELL_MARG { get; set; }
        public double NOLDVOLBUYPER { get; set; }
        public double NNEWVOLBUYPER { get; set; }
        public double NOLDVOLSELLPER { get; set; }
        public double NNEWVOLSELLPER { get; set; }
        public double NOLDPDMARGIN { get; set; }
        public double NNEWPDMARGIN { get; set; }
        public double NOLDSDMARGIN { get; set; }
        public double NNEWSDMARGIN { get; set; }
        public double NOLDPCMARGIN { get; set; }
        public double NNEWPCMARGIN { get; set; }
        public double NOLDSCMARGIN { get; set; }
        public double NNEWSCMARGIN { get; set; }
        /// <summary>
        /// Unlike the numeric pairs around them, NOLDBCFLAG and NNEWBCFLAG are strings, so callers
        /// should go by the declared type, not the N prefix.
        /// </summary>
        public string NOLDBCFLAG { get; set; }
        public string NNEWBCFLAG { get; set; }
        public double NOLDBADLARATE { get; set; }
        public double NNEWBADLARATE { get; set; }
        /// <summary>
        /// DateTime members default to DateTime.MinValue, never null, so an unset old or new
        /// timestamp cannot be told apart from that value.
        /// </summary>
        public DateTime DOLDLDATETIME { get; set; }
        public DateTime DNEWLDATETIME { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        public string CMACHINEIP { get; set; }
        public DateTime DMODDATE { get; set; }
        public string CUSERNAME { get; set; }
        /// <summary>
        /// From here the members use mixed-case names and carry amounts as decimal. C# has no
        /// implicit conversion between decimal and double, so combining Damount with the double
        /// members above needs an explicit cast.
        /// </summary>
        public DateTime Dhavaladate { get; set; }
        public DateTime Expirydate { get; set; }
        public string Chavalano { get; set; }
        public string Cshortname { get; set; }
        public string Tdrawee { get; set; }
        public string Cdraweeselfother { get; set; }
        public string Cdraweebank { get; set; }
        public string Cbankbranchname { get; set; }
        public string Cpaymentmethodhavala { get; set; }
        public decimal Damount { get; set; }
        public string Cacname { get; set; }
        public string Cadddealer { get; set; }
        public string Ampccbcab { get; set; }
        public decimal Dotherhavala { get; set; }
        public string Comment { get; set; }
        public string Comment1 { get; set; }
        /// <summary>
        /// Mamount is a string held beside the decimal Damount; nothing derives one from the other.
        /// </summary>
        public string Mamount { get; set; }
        public string Cuserid { get; set; }
        public string Username { get; set; }
        public DateTime Ddeposit { get; set; }
        public decimal Hbillamount { get; set; }
        /// <summary>
        /// Staffno is a decimal, so it can hold a fractional value such as 12.5.
        /// </summary>
        public decimal Staffno { get; set; }
        public string Cquarterly { get; set; }
        public string Dautoreceipt { get; set; }
        public string Stype { get; set; }
        public string Stypedetails { get; set; }
        public string Cpurpose { get; set; }
        public string Cpurposedetail { get; set; }
        public string Cauthpersonal { get; set; }
        public string Cpermanent { get; set; }
        /// <summary>
        /// This is a separate property from CSCRIPNAME above; the two are never synchronised.
        /// </summary>
        public string Cscripname { get; set; }
        public string Cbeneficiaryname { get; set; }
        public string Cpfremarks { get; set; }
        public decimal Ttax { get; set; }
        public decimal Tinterest { get; set; }
        public decimal Tpenalty { get; set; }
        public string Cbenifaccountno { get; set; }
        public string Cclrtype { get; set; }
        public DateTime Dused { get; set; }
        public string Musedby { get; set; }
        public decimal Hpasshalf { get; set; }
        /// <summary>
        /// Noscqpfrom and Noscqpto are independent decimals; nothing enforces that the first is not
        /// greater than the second.
        /// </summary>
        public decimal Noscqpfrom { get; set; }
        public decimal Noscqpto { get; set; }
    }
}
