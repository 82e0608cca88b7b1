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

        /// <summary>dematdetails holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
