/*
 * Holds one settlement row as plain properties: keys, dates, rates and amounts. The first group of
 * numbers are plain doubles that read 0 when unset. A later group uses nullable types, so there an
 * unset value is null and can be told apart from 0. Nothing is computed here, so IFINALAMT,
 * IFINALRATE and the rest hold whatever the filler assigns.
 */
using System;

namespace Model
{
    public class ModProviAuctderSC
    {
        public int NSETTLEMENT { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        /// <summary>
        /// A non-nullable DateTime that defaults to DateTime.MinValue, while DRECORDDATE1 further
        /// down is nullable and defaults to null.
        /// </summary>
        public DateTime DRECORDDATE { get; set; }
        public double IAUCTQTY { get; set; }
        public double IAUCTVALUE { get; set; }
        public double IDELIVERY { get; set; }
        public double IFINALAMT { get; set; }
        public double IFINALRATE { get; set; }
        public double IPENDING { get; set; }
        public double ISETTLEMENTAMT { get; set; }
        public double NAUCTDRATE { get; set; }
        public double NBSERATE { get; set; }
        public double NNSERATE { get; set; }
        public double NSCRATE { get; set; }
        public string CBCODE { get; set; }
        public string CCONTTYPE { get; set; }
        public string CSECBCODE { get; set; }
        public string Cinst_CD { get; set; }
        public string CIMPORT { get; set; }
        public string CINTERNALCODE { get; set; }
        public string CISINCODE { get; set; }
        /// <summary>
        /// Cmode and CMODE further down differ only in case. C# treats them as two properties, so
        /// setting one does not change the other.
        /// </summary>
        public string Cmode { get; set; }
        public string CNEWISIN { get; set; }
        public string CONLINETYPE { get; set; }
        public string COPPBCODE { get; set; }
        public string CSCRIP_CD { get; set; }
        public string CSERIES { get; set; }
        public string CSETTLETYPE { get; set; }
        public string CSYMBOL { get; set; }
        public string CTRDMOD { get; set; }
        public string CTRMCODE { get; set; }
        public string CTYPE { get; set; }
        public string CVARIABLERECEIPT { get; set; }
        /// <summary>
        /// From here most numbers, bools and dates are nullable. Reading .Value on an unset one
        /// throws InvalidOperationException, so use HasValue or GetValueOrDefault.
        /// </summary>
        public int? IID { get; set; }
        public double? NACTRATE { get; set; }
        public double? NBROKRATEAMT { get; set; }
        public double? NRATE { get; set; }
        /// <summary>
        /// A bool? has three states: true, false and unset.
        /// </summary>
        public bool? LBROKERFACTOR { get; set; }
        public double? AUCTIONBROKERFACTOR { get; set; }
        public double? IUNDERFACTORDUE { get; set; }
        public double? IEXCFACTORDUE { get; set; }
        public double? Idr_i { get; set; }
        public double? Surcharge_i { get; set; }
        public double? SBTCRATE { get; set; }
        public double? SBTC { get; set; }
        public double? SBTCSEC { get; set; }
        public double? NMARKUPAMT { get; set; }
        public double? IFACTORBALANCEAMT { get; set; }
        public double? ISURCHARGEAMT { get; set; }
        public double? IPROVISIONALFACTOR { get; set; }
        public double? LBENCHMARKRATENSE { get; set; }
        public double? LBENCHMARKRATEBSE { get; set; }
        public DateTime? DRECORDDATE1 { get; set; }
        public DateTime? DTRADE_DATE { get; set; }
        public DateTime? DPAYIN_DATE { get; set; }
        public DateTime? DPAYOUT_DATE { get; set; }
        public string CREVERSALTYPE { get; set; }
        public double? NTRANSACTCHARGESRATE { get; set; }
        public double? NBILLRATE { get; set; }
        public string CSCRIP_NSE { get; set; }
        public string Cscrip_Bse { get; set; }
        public double? Ssman { get; set; }
        public string CAPICALCTYPE { get; set; }
        public bool? LFIX_ROUNDING { get; set; }
        public string CMODE { get; set; }
        /// <summary>
        /// Back to a non-nullable DateTime, so unlike the nullable dates above it can never be
        /// null.
        /// </summary>
        public DateTime DORDERDATE { get; set; }
    }
}
