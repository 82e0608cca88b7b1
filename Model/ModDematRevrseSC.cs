/*
 * Holds one row of demat reversal data in which every date, integer and double is nullable. Null
 * can therefore mark a value that was never filled, and it stays distinct from 0. Strings carry
 * codes, ISIN, settlement, scrip and method values.
 */
using System;

namespace Model
{
    public class ModDematRevrseSC
    {
        public DateTime? Dsettle_Tr_Date { get; set; }
        public DateTime? Ddemat_Tr_Date { get; set; }
        public string Cicin_Filter { get; set; }
        public string Ccash_Settlement_Filter { get; set; }
        public string Cinternalcode { get; set; }
        public DateTime? Dpurc_Tr_Date { get; set; }
        public string Crecordid { get; set; }
        public string Ccategory { get; set; }
        public string Csegment { get; set; }
        /// <summary>
        /// Ncslot and Cxnprocess are int?, and a comparison such as Ncslot &gt; 0 evaluates to
        /// false when Ncslot is null.
        /// </summary>
        public int? Ncslot { get; set; }
        public string Cbooktype { get; set; }
        /// <summary>
        /// Csauda_Date is a DateTime? even though its name begins with C.
        /// </summary>
        public DateTime? Csauda_Date { get; set; }
        public string Cinternal_No { get; set; }
        public string Cisin { get; set; }
        public string Csettlement { get; set; }
        public string Csett_No { get; set; }
        public string Csett_Type { get; set; }
        public string Cscrip_Cd { get; set; }
        public string Cseries { get; set; }
        public string Ctrm_Code { get; set; }
        public string Cxnnode { get; set; }
        public string Cxno { get; set; }
        public int? Cxnprocess { get; set; }
        /// <summary>
        /// Isin_Nseg and Isinnseg are two independent strings.
        /// </summary>
        public string Isin_Nseg { get; set; }
        public string Isinnseg { get; set; }
        /// <summary>
        /// Lifted arithmetic on these double? values yields null if any operand is null: a
        /// Nbuyargqty of 10 multiplied by a null Nbuyavgprice gives null, not 0.
        /// </summary>
        public double? Nbseltp { get; set; }
        public double? Nbuyargqty { get; set; }
        public double? Nbuyavgprice { get; set; }
        public double? Nfacevalue { get; set; }
        public double? Niseltp { get; set; }
        public double? Niesettlement { get; set; }
        public double? Ncal_MktRate { get; set; }
        public double? Niseltpamt { get; set; }
        public double? Niesettlementrecamt { get; set; }
        public double? Nbuyavgamt { get; set; }
        public string Cfin_Method { get; set; }
    }
}
