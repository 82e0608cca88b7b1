using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace scripbookactivation
{
    /// <summary>
    /// The scrip lookups and saves DAL asks scripbookactive for. Each runs its procedure of
    /// package pkg_scripbookactive on the session's connection; a save takes the rows the user
    /// chose from the XML file. The status is left in the session's gcErrormessage.
    /// </summary>
    public partial class scripbookactive : IDisposable
    {
        /// <summary>The exchanges and book types the scrip is active in.</summary>
        public DataTable getScripexbooktype(string tcScripcode, int tnAngleselection, ldclasslibrary loLdcommon)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_scripbookactive.getScripexbooktype", "p_scripcode", tcScripcode, "p_angleselection", tnAngleselection);
        }

        /// <summary>The client's own valuation of his scrips.</summary>
        public DataTable Clispecificvaluation(string tcClientcode, ldclasslibrary loLdcommon, int tnAngleselection)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_scripbookactive.Clispecificvaluation", "p_clientcode", tcClientcode, "p_angleselection", tnAngleselection);
        }

        /// <summary>Saves the client's scrip valuations of the XML file. Returns the status.</summary>
        public string Saveclientscripval(ldclasslibrary loLdcommon, string tcXmlfilename)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            if (lcXmldata != null)
                oraprocedure.Execute(loLdcommon, "pkg_scripbookactive.Saveclientscripval", "p_xmldata", lcXmldata);
            return loLdcommon.gcErrormessage;
        }

        /// <summary>scripbookactive holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
