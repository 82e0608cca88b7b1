using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace Manualdemat
{
    /// <summary>
    /// The demat entries DAL asks dematdetails for besides the ones written out in full: each
    /// runs the procedure of its name through the session (ldclasslibrary.Ld_Procedure); a save
    /// takes the rows the user chose from the XML file. The status is left in gcErrormessage.
    /// </summary>
    public partial class dematdetails : IDisposable
    {
        /// <summary>
        /// The inter-settlement transfers of the settlements in the filter, made between the
        /// two dates, of a scrip when given, that can be deleted.
        /// </summary>
        public DataTable getIntersettlefordelete(int tnAngleselection, string tcDematsettlementfilter, ldclasslibrary loldclasslibrary, DateTime tdStartdate, DateTime tdEnddate, string tcScripfilter)
        {
            return loldclasslibrary.Ld_Procedure("getIntersettlefordelete", new string[0], "tnAngleselection", tnAngleselection, "tcDematsettlementfilter", tcDematsettlementfilter,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcScripfilter", tcScripfilter).Tables[0].Copy();
        }

        /// <summary>Deletes the inter-settlement transfers of the XML file. True when deleted.</summary>
        public bool setIntersettletradesfordelete(string tcTradexmlfile, ldclasslibrary loldclasslibrary)
        {
            string lcXmldata = oraprocedure.Xmldata(loldclasslibrary, tcTradexmlfile);
            if (lcXmldata != null)
                loldclasslibrary.Ld_Procedure("setIntersettletradesfordelete", new string[0], "tcTradexmlfile", lcXmldata);
            return loldclasslibrary.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>The clients of the demat screens, by the caller's order and filters.</summary>
        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcCashstring, string tcFostring, string tcBackend,
            ldclasslibrary loldclasslibrary, string tcMainstring)
        {
            return loldclasslibrary.Ld_Procedure("getClientlisttable", new string[0], "tnAngleselection", tnAngleselection, "tcOrdercriteria", tcOrdercriteria,
                "tcCashstring", tcCashstring, "tcFostring", tcFostring, "tcMainstring", tcMainstring).Tables[0].Copy();
        }

        /// <summary>
        /// The pool-to-pool transfers of the settlements in the filter, made between the two
        /// dates, of a client and scrip when given.
        /// </summary>
        public DataTable getPooltoPoolTransfer(int tnAngleselection, string tcDematsettlementfilter, ldclasslibrary loldclasslibrary, DateTime tdStartdate, DateTime tdEnddate,
            string tcClientfilter, string tcScripfilter)
        {
            return loldclasslibrary.Ld_Procedure("getPooltoPoolTransfer", new string[0], "tnAngleselection", tnAngleselection, "tcDematsettlementfilter", tcDematsettlementfilter,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcClientfilter", tcClientfilter, "tcScripfilter", tcScripfilter).Tables[0].Copy();
        }

        /// <summary>Saves the pool-to-pool transfers of the XML file, executed on the date given. Returns the status.</summary>
        public string SavePooltoPooltransfer(ldclasslibrary loldclasslibrary, string tcXmlfilename, DateTime tdExecutiondate)
        {
            string lcXmldata = oraprocedure.Xmldata(loldclasslibrary, tcXmlfilename);
            if (lcXmldata != null)
                loldclasslibrary.Ld_Procedure("SavePooltoPooltransfer", new string[0], "tcXmlfilename", lcXmldata, "tdExecutiondate", tdExecutiondate);
            return loldclasslibrary.gcErrormessage;
        }

        /// <summary>Deletes the demat trades of the XML file. True when deleted.</summary>
        public bool setDemattradesfordelete(string tcTradexmlfile, ldclasslibrary loldclasslibrary)
        {
            string lcXmldata = oraprocedure.Xmldata(loldclasslibrary, tcTradexmlfile);
            if (lcXmldata != null)
                loldclasslibrary.Ld_Procedure("setDemattradesfordelete", new string[0], "tcTradexmlfile", lcXmldata);
            return loldclasslibrary.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// The physical shares received or given in the settlements of the filter between the
        /// two dates, of a client and scrip when given, that can be deleted.
        /// </summary>
        public DataTable getPhysicalsharesfordelete(int tnAngleselection, string tcPhysicalsettlementfilter, ldclasslibrary loldclasslibrary, DateTime tdStartdate, DateTime tdEnddate,
            string tcClientfilter, string tcScripfilter)
        {
            return loldclasslibrary.Ld_Procedure("getPhysicalsharesfordelete", new string[0], "tnAngleselection", tnAngleselection, "tcPhysicalsettlementfilter", tcPhysicalsettlementfilter,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcClientfilter", tcClientfilter, "tcScripfilter", tcScripfilter).Tables[0].Copy();
        }

        /// <summary>Deletes the physical share entries of the XML file. True when deleted.</summary>
        public bool setPhysicaltradesfordelete(string tcTradexmlfile, ldclasslibrary loldclasslibrary)
        {
            string lcXmldata = oraprocedure.Xmldata(loldclasslibrary, tcTradexmlfile);
            if (lcXmldata != null)
                loldclasslibrary.Ld_Procedure("setPhysicaltradesfordelete", new string[0], "tcTradexmlfile", lcXmldata);
            return loldclasslibrary.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>The demat entries of one transaction of a client's scrip in a settlement, to edit.</summary>
        public DataTable getDemattradesforeditzoom(ldclasslibrary loldclasslibrary, string tcClientcode, string tcExchangecode, string tcBooktypecode, string tnSettlement,
            string tcScripcode, string tnTransaction)
        {
            return loldclasslibrary.Ld_Procedure("getDemattradesforeditzoom", new string[0], "tcClientcode", tcClientcode, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tcScripcode", tcScripcode, "tnTransaction", tnTransaction).Tables[0].Copy();
        }

        /// <summary>
        /// Saves the edited demat entries of the XML file for a client's scrip in a settlement,
        /// to the quantity given. Returns the status.
        /// </summary>
        public string Saveclientwisedematedit(ldclasslibrary loldclasslibrary, string tcXmlfilename, string tcClientcode, string tcExchangecode, string tcBooktypecode,
            string tnSettlement, string tcScripcode, double tnQuantity)
        {
            string lcXmldata = oraprocedure.Xmldata(loldclasslibrary, tcXmlfilename);
            if (lcXmldata != null)
                loldclasslibrary.Ld_Procedure("Saveclientwisedematedit", new string[0], "tcXmlfilename", lcXmldata, "tcClientcode", tcClientcode, "tcExchangecode", tcExchangecode,
                    "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tcScripcode", tcScripcode, "tnQuantity", tnQuantity);
            return loldclasslibrary.gcErrormessage;
        }

        /// <summary>dematdetails holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
