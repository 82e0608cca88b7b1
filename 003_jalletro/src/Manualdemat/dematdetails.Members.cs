using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace Manualdemat
{
    /// <summary>
    /// The demat entries DAL asks dematdetails for besides the ones written out in full: each
    /// runs its procedure of package pkg_dematdetails on the session's connection; a save takes
    /// the rows the user chose from the XML file. The status is left in gcErrormessage.
    /// </summary>
    public partial class dematdetails : IDisposable
    {
        /// <summary>
        /// The inter-settlement transfers of the settlements in the filter, made between the
        /// two dates, of a scrip when given, that can be deleted.
        /// </summary>
        public DataTable getIntersettlefordelete(int tnAngleselection, string tcDematsettlementfilter, ldclasslibrary loldclasslibrary, DateTime tdStartdate, DateTime tdEnddate, string tcScripfilter)
        {
            return oraprocedure.Fill(loldclasslibrary, "pkg_dematdetails.getIntersettlefordelete", "p_angleselection", tnAngleselection, "p_settlementfilter", tcDematsettlementfilter,
                "p_startdate", tdStartdate, "p_enddate", tdEnddate, "p_scripfilter", tcScripfilter);
        }

        /// <summary>Deletes the inter-settlement transfers of the XML file. True when deleted.</summary>
        public bool setIntersettletradesfordelete(string tcTradexmlfile, ldclasslibrary loldclasslibrary)
        {
            string lcXmldata = oraprocedure.Xmldata(loldclasslibrary, tcTradexmlfile);
            return lcXmldata != null && oraprocedure.Execute(loldclasslibrary, "pkg_dematdetails.setIntersettletradesfordelete", "p_xmldata", lcXmldata);
        }

        /// <summary>The clients of the demat screens, by the caller's order and filters.</summary>
        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcCashstring, string tcFostring, string tcBackend,
            ldclasslibrary loldclasslibrary, string tcMainstring)
        {
            return oraprocedure.Fill(loldclasslibrary, "pkg_dematdetails.getClientlisttable", "p_angleselection", tnAngleselection, "p_ordercriteria", tcOrdercriteria,
                "p_cashstring", tcCashstring, "p_fostring", tcFostring, "p_mainstring", tcMainstring);
        }

        /// <summary>
        /// The pool-to-pool transfers of the settlements in the filter, made between the two
        /// dates, of a client and scrip when given.
        /// </summary>
        public DataTable getPooltoPoolTransfer(int tnAngleselection, string tcDematsettlementfilter, ldclasslibrary loldclasslibrary, DateTime tdStartdate, DateTime tdEnddate,
            string tcClientfilter, string tcScripfilter)
        {
            return oraprocedure.Fill(loldclasslibrary, "pkg_dematdetails.getPooltoPoolTransfer", "p_angleselection", tnAngleselection, "p_settlementfilter", tcDematsettlementfilter,
                "p_startdate", tdStartdate, "p_enddate", tdEnddate, "p_clientfilter", tcClientfilter, "p_scripfilter", tcScripfilter);
        }

        /// <summary>Saves the pool-to-pool transfers of the XML file, executed on the date given. Returns the status.</summary>
        public string SavePooltoPooltransfer(ldclasslibrary loldclasslibrary, string tcXmlfilename, DateTime tdExecutiondate)
        {
            string lcXmldata = oraprocedure.Xmldata(loldclasslibrary, tcXmlfilename);
            if (lcXmldata != null)
                oraprocedure.Execute(loldclasslibrary, "pkg_dematdetails.SavePooltoPooltransfer", "p_xmldata", lcXmldata, "p_executiondate", tdExecutiondate);
            return loldclasslibrary.gcErrormessage;
        }

        /// <summary>Deletes the demat trades of the XML file. True when deleted.</summary>
        public bool setDemattradesfordelete(string tcTradexmlfile, ldclasslibrary loldclasslibrary)
        {
            string lcXmldata = oraprocedure.Xmldata(loldclasslibrary, tcTradexmlfile);
            return lcXmldata != null && oraprocedure.Execute(loldclasslibrary, "pkg_dematdetails.setDemattradesfordelete", "p_xmldata", lcXmldata);
        }

        /// <summary>
        /// The physical shares received or given in the settlements of the filter between the
        /// two dates, of a client and scrip when given, that can be deleted.
        /// </summary>
        public DataTable getPhysicalsharesfordelete(int tnAngleselection, string tcPhysicalsettlementfilter, ldclasslibrary loldclasslibrary, DateTime tdStartdate, DateTime tdEnddate,
            string tcClientfilter, string tcScripfilter)
        {
            return oraprocedure.Fill(loldclasslibrary, "pkg_dematdetails.getPhysicalsharesfordelete", "p_angleselection", tnAngleselection, "p_settlementfilter", tcPhysicalsettlementfilter,
                "p_startdate", tdStartdate, "p_enddate", tdEnddate, "p_clientfilter", tcClientfilter, "p_scripfilter", tcScripfilter);
        }

        /// <summary>Deletes the physical share entries of the XML file. True when deleted.</summary>
        public bool setPhysicaltradesfordelete(string tcTradexmlfile, ldclasslibrary loldclasslibrary)
        {
            string lcXmldata = oraprocedure.Xmldata(loldclasslibrary, tcTradexmlfile);
            return lcXmldata != null && oraprocedure.Execute(loldclasslibrary, "pkg_dematdetails.setPhysicaltradesfordelete", "p_xmldata", lcXmldata);
        }

        /// <summary>The demat entries of one transaction of a client's scrip in a settlement, to edit.</summary>
        public DataTable getDemattradesforeditzoom(ldclasslibrary loldclasslibrary, string tcClientcode, string tcExchangecode, string tcBooktypecode, string tnSettlement,
            string tcScripcode, string tnTransaction)
        {
            return oraprocedure.Fill(loldclasslibrary, "pkg_dematdetails.getDemattradesforeditzoom", "p_clientcode", tcClientcode, "p_exchangecode", tcExchangecode,
                "p_booktypecode", tcBooktypecode, "p_settlement", tnSettlement, "p_scripcode", tcScripcode, "p_transaction", tnTransaction);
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
                oraprocedure.Execute(loldclasslibrary, "pkg_dematdetails.Saveclientwisedematedit", "p_xmldata", lcXmldata, "p_clientcode", tcClientcode, "p_exchangecode", tcExchangecode,
                    "p_booktypecode", tcBooktypecode, "p_settlement", tnSettlement, "p_scripcode", tcScripcode, "p_quantity", tnQuantity);
            return loldclasslibrary.gcErrormessage;
        }

        /// <summary>dematdetails holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
