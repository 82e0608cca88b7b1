/*
 * Holds one wide record as public auto-properties with no logic: typed identifiers, quantities and
 * dates first, then from ORDERNO on a run of plain strings. Numeric ids are long, amounts double
 * and dates DateTime, so each has a value even when never set, while the strings start as null.
 */
using System;

namespace Model
{
    /// <summary>CDSLFields: the values the BLL sets and reads on it.</summary>
    public class CDSLFields
    {
        /// <summary>
        /// NLINEIDENTIFIER, NPSN and the other long fields read 0 when unset, so a 0 here cannot be
        /// told apart from a value that was never filled.
        /// </summary>
        public long NLINEIDENTIFIER { get; set; }
        public string CPLEDGORBOID { get; set; }
        public string CPLEDGORFHNAME { get; set; }
        public string CPLEDGORSHNAME { get; set; }
        public string CPLEDGORTHNAME { get; set; }
        public string CPLEDGORDPINTREFNO { get; set; }
        public long NPSN { get; set; }
        public string CPLEDGEEBOID { get; set; }
        public string CPLEDGEEFHNAME { get; set; }
        public string CPLEDGEESHNAME { get; set; }
        public string CPLEDGEETHNAME { get; set; }
        public string CPLEDGEEDPINTREFNO { get; set; }
        public string CPLEDGESTATUS { get; set; }
        public string CVERIFYFLAG { get; set; }
        public string CISINCODE { get; set; }
        public string CISINSHORTNAME { get; set; }
        /// <summary>
        /// NPLEDGEQUANTITY and NPLEDGEVALUE are double, so values with a fractional part fit, and
        /// an unset one reads 0.
        /// </summary>
        public double NPLEDGEQUANTITY { get; set; }
        public double NPLEDGEVALUE { get; set; }
        /// <summary>
        /// DateTime is a value type, so these seven dates can never be null; an unset one holds
        /// DateTime.MinValue, which callers must test for when a date may be absent.
        /// </summary>
        public DateTime DPLEDGESETUPDATE { get; set; }
        public DateTime DPLEDGORVERIFICATIONDATE { get; set; }
        public DateTime DPLEDGEACCEPTANCEDATE { get; set; }
        public DateTime DPLEDGEEVERIFICATIONDATE { get; set; }
        public DateTime DREVERSALDATE { get; set; }
        public DateTime DPLEDGECLOSEDATE { get; set; }
        public DateTime DPLEDGEEXPIRYDATE { get; set; }
        /// <summary>
        /// These two totals are doubles like NPLEDGEQUANTITY, and nothing here checks them against
        /// it.
        /// </summary>
        public double NTOTALUNPLEDGEQUANTITY { get; set; }
        public double NTOTALCONFISCATEQTY { get; set; }
        public string CPLEDGEREMARKS { get; set; }
        public string CFREELOCKINFLAG { get; set; }
        public string CLOCKINID { get; set; }
        /// <summary>
        /// Another non-nullable DateTime; an unset value reads DateTime.MinValue, as with the dates
        /// above.
        /// </summary>
        public DateTime DLOCKINEXPIRYDATE { get; set; }
        public long NLOCKINREASONCODE { get; set; }
        public string CLOCKINREASON { get; set; }
        public string CAGREEMENTNO { get; set; }
        public long NPLPARENTSEQUENCENUMBER { get; set; }
        public string CMARGINPLEDGEIDENTIFIER { get; set; }
        public long NMPPARENTPLSEQNO { get; set; }
        public long NEXCHID { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CSEGMENTID { get; set; }
        public long NCCID { get; set; }
        public string CCMID { get; set; }
        public string CTMCPID { get; set; }
        public string CENTITYIDENTIFIER { get; set; }
        public long NREASONCODE { get; set; }
        public string CCLIENTTERMINALCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        /// <summary>
        /// From here on every field is a string, including EXECUTIONDATE and the quantities, so any
        /// number or date in them stays as text until a caller parses it.
        /// </summary>
        public string ORDERNO { get; set; }
        public string TRXTYPE { get; set; }
        public string SETTORNOT { get; set; }
        public string DPID { get; set; }
        public string CLIID { get; set; }
        public string EXECUTIONDATE { get; set; }
        public string EXCTTYPE { get; set; }
        public string EXCHANGEID { get; set; }
        public string ISIN { get; set; }
        public string COMPSEC { get; set; }
        /// <summary>
        /// QTY1 to QTY25 are twenty-five separate string slots rather than a collection, so code
        /// that walks them must name each one.
        /// </summary>
        public string QTY1 { get; set; }
        public string QTY2 { get; set; }
        public string QTY3 { get; set; }
        public string QTY4 { get; set; }
        public string QTY5 { get; set; }
        public string QTY6 { get; set; }
        public string QTY7 { get; set; }
        public string QTY8 { get; set; }
        public string QTY9 { get; set; }
        public string QTY10 { get; set; }
        public string QTY11 { get; set; }
        public string QTY12 { get; set; }
        public string QTY13 { get; set; }
        public string QTY14 { get; set; }
        public string QTY15 { get; set; }
        public string QTY16 { get; set; }
        public string QTY17 { get; set; }
        public string QTY18 { get; set; }
        public string QTY19 { get; set; }
        public string QTY20 { get; set; }
        public string QTY21 { get; set; }
        public string QTY22 { get; set; }
        public string QTY23 { get; set; }
        public string QTY24 { get; set; }
        public string QTY25 { get; set; }
    }
}
