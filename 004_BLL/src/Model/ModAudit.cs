/*
 * Plain data classes that each carry one audit record filled by the row mappers. Each record has
 * some key fields, old and new pairs for the value before and after a change, and a shared tail of
 * module, action, machine, date and user fields. Strings start as "" so text is not null unless
 * something assigns null, numbers default to 0, and dates default to DateTime.MinValue.
 */
using System;

namespace Model
{
    public partial class AuditBenMasterSC
    {
        /// <summary>
        /// Initialised to "" so a record built without the mapper still has empty, non-null text.
        /// </summary>
        public string CBENDPCODE { get; set; } = "";
        public string CBENDPID { get; set; } = "";
        public string COLDDESCRIPTION { get; set; } = "";
        public string CNEWDESCRIPTION { get; set; } = "";
        public string COLDMARGINACCOUNT { get; set; } = "";
        public string CNEWMARGINACCOUNT { get; set; } = "";
        public string COLDSEGMENT { get; set; } = "";
        public string CNEWSEGMENT { get; set; } = "";
        /// <summary>
        /// Numeric codes are doubles that default to 0, the same value the mapper uses when the
        /// column is missing.
        /// </summary>
        public double NOLDPRODUCTCODE { get; set; }
        public double NNEWPRODUCTCODE { get; set; }
        public double NOLDNBFCAPPROVEDSCRIPS { get; set; }
        public double NNEWNBFCAPPROVEDSCRIPS { get; set; }
        public string COLDMARGINEXCHANGE { get; set; } = "";
        public string CNEWMARGINEXCHANGE { get; set; } = "";

        // Audit fields
        public string CMODULE { get; set; } = "";
        public string CINTERNALACTION { get; set; } = "";
        public string CMACHINEIP { get; set; } = "";
        /// <summary>
        /// Has no initializer, so an unmapped record holds DateTime.MinValue; the mapper assigns it
        /// from the row on every call.
        /// </summary>
        public DateTime DMODDATE { get; set; }
        public string CUSERNAME { get; set; } = "";
    }

    public partial class AuditLockTableSC
    {
        public string CEXCHANGE { get; set; } = "";
        public string CBOOKTYPECODE { get; set; } = "";
        /// <summary>
        /// Settlement is a double that defaults to 0, matching the mapper's fallback when the
        /// column is absent.
        /// </summary>
        public double NSETTLEMENT { get; set; }
        public string COLDSAUDAFILE { get; set; } = "";
        public string CNEWSAUDAFILE { get; set; } = "";
        public string COLDNODELIVERYFILE { get; set; } = "";
        public string CNEWNODELIVERYFILE { get; set; } = "";
        public string COLDHAVALAFILE { get; set; } = "";
        public string CNEWHAVALAFILE { get; set; } = "";
        public string COLDDAILYMARGINFILE { get; set; } = "";
        public string CNEWDAILYMARGINFILE { get; set; } = "";
        public string COLDVOLATILITYFILE { get; set; } = "";
        public string CNEWVOLATILITYFILE { get; set; } = "";
        public string COLDBILLFILE { get; set; } = "";
        public string CNEWBILLFILE { get; set; } = "";
        public string COLDSHAREIOFILE { get; set; } = "";
        public string CNEWSHAREIOFILE { get; set; } = "";
        public string COLDFINANCIALPOSTING { get; set; } = "";
        public string CNEWFINANCIALPOSTING { get; set; } = "";
        /// <summary>
        /// The old and new entry dates have no initializer and default to DateTime.MinValue. Unlike
        /// the text pairs, the mapper assigns them on every call instead of falling back to a
        /// default.
        /// </summary>
        public DateTime DOLDCASHBANKRECEIPTENTRY { get; set; }
        public DateTime DNEWCASHBANKRECEIPTENTRY { get; set; }
        public DateTime DOLDCASHBANKFINANCIALENTRY { get; set; }
        public DateTime DNEWCASHBANKFINANCIALENTRY { get; set; }
        public DateTime DOLDJOURNALENTRY { get; set; }
        public DateTime DNEWJOURNALENTRY { get; set; }
        public string COLDDEMATIOFILE { get; set; } = "";
        public string CNEWDEMATIOFILE { get; set; } = "";

        // Audit fields
        public string CMODULE { get; set; } = "";
        public string CINTERNALACTION { get; set; } = "";
        public string CMACHINEIP { get; set; } = "";
        /// <summary>
        /// Default is DateTime.MinValue until the mapper reads it from the row.
        /// </summary>
        public DateTime DMODDATE { get; set; }
        public string CUSERNAME { get; set; } = "";
    }

    public partial class AuditOpenBalSC
    {
        /// <summary>
        /// Filled through a different string helper than the other text fields of this class.
        /// </summary>
        public string CCLIENTCODE { get; set; } = "";
        public string CCLIENTNAME { get; set; } = "";
        public string CEXCHCODE { get; set; } = "";
        public string CBRANCH { get; set; } = "";
        public double NPRODUCTCODE { get; set; }
        public double NSUBPRODUCTCODE { get; set; }
        /// <summary>
        /// The old and new opening amounts; their debit or credit side is kept separately in
        /// COLDDEBITCREDIT and CNEWDEBITCREDIT.
        /// </summary>
        public double NOLDOPENING { get; set; }
        public double NNEWOPENING { get; set; }
        public string COLDDEBITCREDIT { get; set; } = "";
        public string CNEWDEBITCREDIT { get; set; } = "";

        // Audit fields
        public string CMODULE { get; set; } = "";
        public string CINTERNALACTION { get; set; } = "";
        public string CMACHINEIP { get; set; } = "";
        /// <summary>
        /// Has no initializer; the mapper always assigns it, so its column must exist in the source
        /// table.
        /// </summary>
        public DateTime DMODDATE { get; set; }
        public string CUSERNAME { get; set; } = "";
    }
}
