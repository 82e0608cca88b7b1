using System.Data;
using Ldcommon;
using System;

namespace contract
{
    public partial class exchangecontract
    {
        /// <summary>The contracts the last export read.</summary>
        public DataTable goContractdata;

        // The exchangecontract jobs the older copy of the institutional summary's DAL
        // (dalInstitutionalsummary.RestoreMarket.cs) runs in the forms it calls them, which no file holds: as in
        // exchangecontract.Procedures.cs, each hands its values to the database procedure of its own
        // name through the session (ldclasslibrary.Ld_Procedure) and gives back what it answers.
        public DataTable bse6a7a(ldclasslibrary loLdcommon, string tcExchangecode, string tcBooktypecode,
            int tnSettlement, DateTime tdtrandate, string tcExchangeOperation, string tcOddlotbooktypecode,
            int tnOddlotsettlement, string tcResponsefile, string tcFilepath, out string tcBSE6a7afile,
            int tnNewFormat)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("bse6a7a", new string[] { "tcBSE6a7afile" },
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tdtrandate", tdtrandate,
                "tcExchangeOperation", tcExchangeOperation, "tcOddlotbooktypecode", tcOddlotbooktypecode,
                "tnOddlotsettlement", tnOddlotsettlement, "tcResponsefile", tcResponsefile,
                "tcFilepath", tcFilepath, "tcBSE6a7afile", null, "tnNewFormat", tnNewFormat);
            tcBSE6a7afile = ldclasslibrary.Ld_Output<string>(loResult, "tcBSE6a7afile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>The older form, without the clearing exchange, which answers a text.</summary>
        public string UpdateCustmakupsum(ldclasslibrary loLdcommon, string tcExchange, string tcBooktype,
            string tnSettlement, DateTime tdTrandate, string tcSaudaType, string tcXmlFilename,
            string tcClientfilter, string tcTcscripfilter)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("UpdateCustmakupsum", new string[0], "tcExchange", tcExchange,
                "tcBooktype", tcBooktype, "tnSettlement", tnSettlement, "tdTrandate", tdTrandate,
                "tcSaudaType", tcSaudaType, "tcXmlFilename", tcXmlFilename, "tcClientfilter", tcClientfilter,
                "tcTcscripfilter", tcTcscripfilter);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        public DataSet Stp(ldclasslibrary loLdcommon, string tcCashsettlementfilter, string tcExCashsettlementfilter,
            string tcFilepath, string tcClientfilter, DateTime tdTransactiondate, string tcFileformat, int tnBatchno,
            string tcExportforprovider, DateTime tdToday, int tnSinglestp)
        {
            return loLdcommon.Ld_Procedure("Stp", new string[0],
                "tcCashsettlementfilter", tcCashsettlementfilter, "tcExCashsettlementfilter", tcExCashsettlementfilter,
                "tcFilepath", tcFilepath, "tcClientfilter", tcClientfilter, "tdTransactiondate", tdTransactiondate,
                "tcFileformat", tcFileformat, "tnBatchno", tnBatchno, "tcExportforprovider", tcExportforprovider,
                "tdToday", tdToday, "tnSinglestp", tnSinglestp);
        }

        public DataSet DerStp(ldclasslibrary loLdcommon, string tcCashsettlementfilter, string tcExCashsettlementfilter,
            string tcFilepath, string tcClientfilter, DateTime tdTransactiondate, string tcFileformat, int tnBatchno,
            string tcExportforprovider)
        {
            return loLdcommon.Ld_Procedure("DerStp", new string[0],
                "tcCashsettlementfilter", tcCashsettlementfilter, "tcExCashsettlementfilter", tcExCashsettlementfilter,
                "tcFilepath", tcFilepath, "tcClientfilter", tcClientfilter, "tdTransactiondate", tdTransactiondate,
                "tcFileformat", tcFileformat, "tnBatchno", tnBatchno, "tcExportforprovider", tcExportforprovider);
        }

        // An exchangecontract job DAL's dalInstutionalXLSConfirmation runs that no file holds: as the others in
        // exchangecontract.Procedures.cs, it hands its values to the database procedure of its own name through
        // the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
        public DataTable Instexcelreport(ldclasslibrary loLdcommon, string tcClientcode, int tnCashexist,
            int tnFoexist, DateTime tdTransactiondate, int tnAnglselection, string tcContractselfilter,
            string tcFamilyfilter, string tcCashclientfilter, string tcfoclientfilter, string tcMainString,
            int tnGeneratebyfamily)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Instexcelreport", new string[0],
                "tcClientcode", tcClientcode, "tnCashexist", tnCashexist, "tnFoexist", tnFoexist,
                "tdTransactiondate", tdTransactiondate, "tnAnglselection", tnAnglselection,
                "tcContractselfilter", tcContractselfilter, "tcFamilyfilter", tcFamilyfilter,
                "tcCashclientfilter", tcCashclientfilter, "tcfoclientfilter", tcfoclientfilter,
                "tcMainString", tcMainString, "tnGeneratebyfamily", tnGeneratebyfamily);
            return loResult.Tables[0].Copy();
        }
}
}
