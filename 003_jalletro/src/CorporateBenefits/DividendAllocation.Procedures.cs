/*
 * Each method forwards its arguments as alternating name/value pairs after an empty string array
 * to one Ld_Procedure call on the ldclasslibrary passed in. It returns either a copy of the
 * answer's first table or the string that ldclasslibrary.Ld_Firstvalue takes from the answer. The
 * class keeps no state between calls: the session object carries the connection and everything the
 * call needs. Query methods return DataTable, while the Save methods return string. A value keeps
 * its C# type when passed, so dates, flags and numbers reach the procedure unconverted.
 */
using System;
using System.Data;
using Ldcommon;

namespace CorporateBenefits
{
    /// <summary>
    /// The DividendAllocation jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class DividendAllocation : IDisposable
    {
        /// <summary>
        /// Only suppresses finalization; the class declares no resources, so there is nothing to
        /// release and calling it twice changes nothing.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sends the client code and the up-to date under those names to the Dividendreconcilation
        /// procedure.
        /// </summary>
        public DataTable Dividendreconcilation(string tcClientcode, ldclasslibrary loLdcommon,
            DateTime tdUptodate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Dividendreconcilation", new string[0],
                "tcClientcode", tcClientcode, "tdUptodate", tdUptodate);
            // Copy detaches the table from loResult so the caller can change it freely; an answer
            // with no tables makes Tables[0] throw.
            return loResult.Tables[0].Copy();
        }

        public DataTable IpoCdsldp28fileconversion(int tnDatasessionid, string tcExchangecode,
            string tcBooktypecode, int tnSettlement, ldclasslibrary loLdcommon, string tcDp29file,
            DateTime tdTransactiondate, string tcFilepath, string tcValue, string tcBooktype,
            string tcExchangeOperation, ldclasslibrary loLdcommon2, ldclasslibrary loLdcommon3)
        {
            // The file, exchange, book type and settlement values pass in the order listed, each
            // preceded by its parameter name.
            DataSet loResult = loLdcommon.Ld_Procedure("IpoCdsldp28fileconversion", new string[0],
                "tnDatasessionid", tnDatasessionid, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tcDp29file", tcDp29file,
                "tdTransactiondate", tdTransactiondate, "tcFilepath", tcFilepath, "tcValue", tcValue,
                "tcBooktype", tcBooktype, "tcExchangeOperation", tcExchangeOperation);
            return loResult.Tables[0].Copy();
        }

        public DataTable IpoCommonfileconversion(int tnDatasessionid, string tcExchangecode,
            string tcBooktypecode, int tnSettlement, ldclasslibrary loLdcommon, string tcDp29file,
            DateTime tdTransactiondate, string tcFilepath, string tcValue, string tcBooktype,
            string tcExchangeOperation, ldclasslibrary loLdcommon2, ldclasslibrary loLdcommon3)
        {
            // Same argument list as IpoCdsldp28fileconversion; the two differ only in the
            // procedure name sent.
            DataSet loResult = loLdcommon.Ld_Procedure("IpoCommonfileconversion", new string[0],
                "tnDatasessionid", tnDatasessionid, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tcDp29file", tcDp29file,
                "tdTransactiondate", tdTransactiondate, "tcFilepath", tcFilepath, "tcValue", tcValue,
                "tcBooktype", tcBooktype, "tcExchangeOperation", tcExchangeOperation);
            return loResult.Tables[0].Copy();
        }

        public string SavePoaDivAllocation(ldclasslibrary loLdcommon, DateTime tdRecorddate, string tcXmlfile,
            bool tlBlValiduptodt = false)
        {
            // tlBlValiduptodt defaults to false, so callers that omit it send false explicitly.
            DataSet loResult = loLdcommon.Ld_Procedure("SavePoaDivAllocation", new string[0],
                "tdRecorddate", tdRecorddate, "tcXmlfile", tcXmlfile, "tlBlValiduptodt", tlBlValiduptodt);
            // The string result comes from the static Ld_Firstvalue applied to the whole DataSet.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        public string SaveScripdemergeforCUSA(ldclasslibrary loLdcommon, DateTime tdUpdate, string tcExchcode,
            string tcBooktypecode, string tcTranBooktypecode, int tnSettlement, string tcScripcode,
            string tcFilepath, string tcDemergefile, int tnMaincompanyclose, ldclasslibrary loLdcommon2,
            string tcPOABooktypecode, string tcPoachoice)
        {
            // Passes the demerge file, the main-company close flag and the POA book type and
            // choice along with the scrip and settlement.
            DataSet loResult = loLdcommon.Ld_Procedure("SaveScripdemergeforCUSA", new string[0],
                "tdUpdate", tdUpdate, "tcExchcode", tcExchcode, "tcBooktypecode", tcBooktypecode,
                "tcTranBooktypecode", tcTranBooktypecode, "tnSettlement", tnSettlement,
                "tcScripcode", tcScripcode, "tcFilepath", tcFilepath, "tcDemergefile", tcDemergefile,
                "tnMaincompanyclose", tnMaincompanyclose, "tcPOABooktypecode", tcPOABooktypecode,
                "tcPoachoice", tcPoachoice);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        public string SaveSplitshares(ldclasslibrary loLdcommon, string tcExchcode, string tcBooktypecode,
            int tnSettlement, string tcScripcode, DateTime tdTransactiondate, DateTime tdDematdate,
            string tcTranBooktypecode, string tcNewScripcode, string tcNewScripname, string tcNewIsincode,
            string tcFilepath, string tcXmlFile, bool tlPOAStock, bool tlOnlypoa, ldclasslibrary loLdcommon2,
            string tcPOABooktypecode, int tnStartratio = 0, int tnEndratio = 0, int tnAvoidfraction = 0,
            DateTime tdTransactiondate2 = default(DateTime), int tnOpenSettlement = 0,
            DateTime tdPOADate = default(DateTime), string tcFundedstockExch = "",
            string tcFundedstockBooktype = "", int tnFundedstockVallan = 0)
        {
            // Omitted optional arguments still go through: 0 for ratios, fraction flag and
            // settlements, DateTime.MinValue for tdTransactiondate2 and tdPOADate, and empty
            // strings for the funded-stock exchange and book type.
            DataSet loResult = loLdcommon.Ld_Procedure("SaveSplitshares", new string[0],
                "tcExchcode", tcExchcode, "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement,
                "tcScripcode", tcScripcode, "tdTransactiondate", tdTransactiondate,
                "tdDematdate", tdDematdate, "tcTranBooktypecode", tcTranBooktypecode,
                "tcNewScripcode", tcNewScripcode, "tcNewScripname", tcNewScripname,
                "tcNewIsincode", tcNewIsincode, "tcFilepath", tcFilepath, "tcXmlFile", tcXmlFile,
                "tlPOAStock", tlPOAStock, "tlOnlypoa", tlOnlypoa, "tcPOABooktypecode", tcPOABooktypecode,
                "tnStartratio", tnStartratio, "tnEndratio", tnEndratio, "tnAvoidfraction", tnAvoidfraction,
                "tdTransactiondate2", tdTransactiondate2, "tnOpenSettlement", tnOpenSettlement,
                "tdPOADate", tdPOADate, "tcFundedstockExch", tcFundedstockExch,
                "tcFundedstockBooktype", tcFundedstockBooktype, "tnFundedstockVallan", tnFundedstockVallan);
            // Returns what Ld_Firstvalue takes from the answer, as the other Save methods do.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        public string SaveSplitsharesforCusa(ldclasslibrary loLdcommon, string tcExchcode,
            string tcBooktypecode, int tnSettlement, string tcScripcode, DateTime tdTransactiondate,
            DateTime tdDematdate, string tcTranBooktypecode, string tcNewScripcode, string tcNewScripname,
            string tcNewIsincode, string tcFilepath, string tcXmlFile, bool tlPOAStock, bool tlOnlypoa,
            ldclasslibrary loLdcommon2, string tcPOABooktypecode, int tnFundedstock, string tcFundedstockExch,
            string tcFundedstockBooktype, int tnFundedstockVallan, string tcClearexchcode,
            string tcClearbooktypecode, int tnClearSettlement)
        {
            // Unlike SaveSplitshares, it sends the funded-stock flag and the clearing exchange,
            // book type and settlement, but no ratios, fraction flag or POA date.
            DataSet loResult = loLdcommon.Ld_Procedure("SaveSplitsharesforCusa", new string[0],
                "tcExchcode", tcExchcode, "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement,
                "tcScripcode", tcScripcode, "tdTransactiondate", tdTransactiondate,
                "tdDematdate", tdDematdate, "tcTranBooktypecode", tcTranBooktypecode,
                "tcNewScripcode", tcNewScripcode, "tcNewScripname", tcNewScripname,
                "tcNewIsincode", tcNewIsincode, "tcFilepath", tcFilepath, "tcXmlFile", tcXmlFile,
                "tlPOAStock", tlPOAStock, "tlOnlypoa", tlOnlypoa, "tcPOABooktypecode", tcPOABooktypecode,
                "tnFundedstock", tnFundedstock, "tcFundedstockExch", tcFundedstockExch,
                "tcFundedstockBooktype", tcFundedstockBooktype, "tnFundedstockVallan", tnFundedstockVallan,
                "tcClearexchcode", tcClearexchcode, "tcClearbooktypecode", tcClearbooktypecode,
                "tnClearSettlement", tnClearSettlement);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        public DataTable getPoolDivAllocation(ldclasslibrary loLdcommon, string tcScripcode,
            DateTime tdRecorddate, double tnRatepershare, DateTime tdEnddate)
        {
            // The rate per share goes as a double parameter, not as text inside SQL.
            DataSet loResult = loLdcommon.Ld_Procedure("getPoolDivAllocation", new string[0],
                "tcScripcode", tcScripcode, "tdRecorddate", tdRecorddate, "tnRatepershare", tnRatepershare,
                "tdEnddate", tdEnddate);
            // A copy of the first table is returned, so the DataSet from Ld_Procedure is not
            // referenced afterwards.
            return loResult.Tables[0].Copy();
        }

        public DataTable getScripdemerger(ldclasslibrary loLdcommon, int tnValue, string tcScripcode,
            string tcExchange, string tcBooktypecode, int tnSettlement, DateTime tdUptodt,
            bool tlMaincompanyclosure, string tcTcxmlFilename, ldclasslibrary loLdcommon2, bool tlPoastock,
            bool tlOnlyPOA)
        {
            // tnValue is the first named argument, followed by the scrip, exchange, settlement,
            // up-to date and the POA flags.
            DataSet loResult = loLdcommon.Ld_Procedure("getScripdemerger", new string[0], "tnValue", tnValue,
                "tcScripcode", tcScripcode, "tcExchange", tcExchange, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tdUptodt", tdUptodt,
                "tlMaincompanyclosure", tlMaincompanyclosure, "tcTcxmlFilename", tcTcxmlFilename,
                "tlPoastock", tlPoastock, "tlOnlyPOA", tlOnlyPOA);
            // A copy of the first table is returned; an answer with no table throws here.
            return loResult.Tables[0].Copy();
        }

        /// <summary>The bonus (or rights, with the rights file) allocation of the scrip, of the pool alone when tlOnlyPool, combined as tcCombineoption asks, T+1 outstanding included when tnIncludeT1os is 1.</summary>
        public DataTable getBonusallocation(ldclasslibrary loldclasslibrary, int tnDatasessionid, string tcExchange, string tcBooktypecode, int tnSettlement,
            string tcScripcode, int tnStartratio, int tnEndratio, DateTime tdUptodt, string tcXmlFilename, ldclasslibrary loAlderia, bool tlPoastock,
            int tnPoolaccount, DateTime tdStartdate, DateTime tdEnddate, bool tlOnlyPOA, int tnAngleselection, bool tlOnlyPool, bool tlRightsOption,
            string tcRightsFilename, string tcCombineoption, int tnIncludeT1os)
        {
            // All option flags, dates and file names pass under their own names, so the procedure
            // decides pool-only, rights and combine behaviour itself.
            DataSet loResult = loldclasslibrary.Ld_Procedure("getBonusallocation", new string[0], "tnDatasessionid", tnDatasessionid, "tcExchange", tcExchange,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tcScripcode", tcScripcode, "tnStartratio", tnStartratio, "tnEndratio", tnEndratio,
                "tdUptodt", tdUptodt, "tcXmlFilename", tcXmlFilename, "tlPoastock", tlPoastock, "tnPoolaccount", tnPoolaccount, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tlOnlyPOA", tlOnlyPOA, "tnAngleselection", tnAngleselection, "tlOnlyPool", tlOnlyPool, "tlRightsOption", tlRightsOption,
                "tcRightsFilename", tcRightsFilename, "tcCombineoption", tcCombineoption, "tnIncludeT1os", tnIncludeT1os);
            // A copy of the first table is returned to the caller.
            return loResult.Tables[0].Copy();
        }

        /// <summary>Saves the bonus allocation, the funded stocks moved to the exchange, book type and settlement given when tnFundedstock is 1.</summary>
        public string SaveBonusallocation(ldclasslibrary loldclasslibrary, string tcExchcode, string tcBooktypecode, int tnSettlement, string tcScripcode,
            DateTime tdTransactiondt, string tcTranBooktypecode, string tcFilepath, string tcXmlFile, double tnRatepershare, bool tlAllocateasperqty,
            ldclasslibrary loAlderia, bool tlPOAStock, bool lbBonusalloc, bool tlOnlyPoa, string tcPOABooktypecode, string tcClearexchcode,
            string tcClearbooktypecode, int tnClearSettlement, DateTime tdEntrydate, int tnFundedstock, string tcFundedstockExch, string tcFundedstockBooktype,
            int tnFundedstockVallan)
        {
            // Rate per share and tlAllocateasperqty are sent together with the clearing and
            // funded-stock values and the entry date.
            DataSet loResult = loldclasslibrary.Ld_Procedure("SaveBonusallocation", new string[0], "tcExchcode", tcExchcode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tcScripcode", tcScripcode, "tdTransactiondt", tdTransactiondt, "tcTranBooktypecode", tcTranBooktypecode,
                "tcFilepath", tcFilepath, "tcXmlFile", tcXmlFile, "tnRatepershare", tnRatepershare, "tlAllocateasperqty", tlAllocateasperqty,
                "tlPOAStock", tlPOAStock, "lbBonusalloc", lbBonusalloc, "tlOnlyPoa", tlOnlyPoa, "tcPOABooktypecode", tcPOABooktypecode,
                "tcClearexchcode", tcClearexchcode, "tcClearbooktypecode", tcClearbooktypecode, "tnClearSettlement", tnClearSettlement, "tdEntrydate", tdEntrydate,
                "tnFundedstock", tnFundedstock, "tcFundedstockExch", tcFundedstockExch, "tcFundedstockBooktype", tcFundedstockBooktype,
                "tnFundedstockVallan", tnFundedstockVallan);
            // Returns the string that Ld_Firstvalue reads from the procedure's answer.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>Saves the scrip demerger into the new scrip of the name given, by the POA choice and date, fractions dropped when tnAvoidfraction is 1.</summary>
        public string SaveScripdemerge(ldclasslibrary loldclasslibrary, DateTime tdUptodate, string tcExchange, string tcBooktypecode,
            string tcTrnfBooktypecode, int tnSettlement, string tcScripcode, string tcFilepath, string tcDemergefile, int tnMaincompanyclose,
            ldclasslibrary loAlderia, string tcPOABooktypecode, bool tlPoastock, DateTime tdEntrydate, string tcNewscripfile, string tcScripname,
            string tcPoachoice, bool tlOnlyPoastock, int tnOpensettlement, DateTime tdPoadate, int tnAvoidfraction)
        {
            // The dates, file names, POA choice and fraction flag all travel as named arguments in
            // one call.
            DataSet loResult = loldclasslibrary.Ld_Procedure("SaveScripdemerge", new string[0], "tdUptodate", tdUptodate, "tcExchange", tcExchange,
                "tcBooktypecode", tcBooktypecode, "tcTrnfBooktypecode", tcTrnfBooktypecode, "tnSettlement", tnSettlement, "tcScripcode", tcScripcode,
                "tcFilepath", tcFilepath, "tcDemergefile", tcDemergefile, "tnMaincompanyclose", tnMaincompanyclose, "tcPOABooktypecode", tcPOABooktypecode,
                "tlPoastock", tlPoastock, "tdEntrydate", tdEntrydate, "tcNewscripfile", tcNewscripfile, "tcScripname", tcScripname, "tcPoachoice", tcPoachoice,
                "tlOnlyPoastock", tlOnlyPoastock, "tnOpensettlement", tnOpensettlement, "tdPoadate", tdPoadate, "tnAvoidfraction", tnAvoidfraction);
            // Returns the procedure's first value as a string, as the other Save methods do.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }
    }
}
