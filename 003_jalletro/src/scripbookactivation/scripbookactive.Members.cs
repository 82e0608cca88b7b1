using System;
using System.Data;
using System.IO;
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

        /// <summary>
        /// The Bloomberg codes of the scrips, written to a file in the download folder; tcPath
        /// gets the file's name. True when written.
        /// </summary>
        public bool Bloombergcode(ldclasslibrary loLdcommon, ref string tcPath, string tcDownloadpath)
        {
            DataTable loDatatable = oraprocedure.Fill(loLdcommon, "pkg_scripbookactive.Bloombergcode");
            string lcFile = loDatatable == null ? null : oraprocedure.Writefile(loLdcommon, loDatatable, tcDownloadpath, "Bloombergcode.csv", ",");
            if (lcFile == null)
                return false;
            tcPath = lcFile;
            return true;
        }

        /// <summary>
        /// Loads the MCX scrip (contract) master file into the scrips of the exchange, book type
        /// and settlement. Returns the contracts loaded.
        /// </summary>
        public DataTable Mcxscripmaster(int tnAngleselection, string tcExchangecode, string tcBooktypecode, int tnSettlement, ldclasslibrary loLdcommon, string tcScripmasterfile,
            ldclasslibrary loAldeRia, ldclasslibrary loLdmasters)
        {
            return Loadfile(loLdcommon, "pkg_scripbookactive.Mcxscripmaster", tcScripmasterfile, "p_angleselection", tnAngleselection, "p_exchangecode", tcExchangecode,
                "p_booktypecode", tcBooktypecode, "p_settlement", tnSettlement);
        }

        /// <summary>
        /// Loads the RBI reference rates of the file for the exchange, book type and settlement of
        /// the date, under the posting number. Returns the rates loaded.
        /// </summary>
        public DataTable Rbiratemaster(int tnPostingsno, string tcExchangecode, string tcBooktypecode, string tnSettlement, DateTime tdTransactiondate, ldclasslibrary loLdcommon,
            string tcRatefile, ldclasslibrary loAldeRia, ldclasslibrary loLdmasters, string tcOperation)
        {
            return Loadfile(loLdcommon, "pkg_scripbookactive.Rbiratemaster", tcRatefile, "p_postingsno", tnPostingsno, "p_exchangecode", tcExchangecode,
                "p_booktypecode", tcBooktypecode, "p_settlement", tnSettlement, "p_transactiondate", tdTransactiondate, "p_operation", tcOperation);
        }

        /// <summary>Marks the bond scrips of the file as bonds. Returns the status.</summary>
        public string updateBondscrips(ldclasslibrary loLdcommon, string tcScripfilename)
        {
            Loadfile(loLdcommon, "pkg_scripbookactive.updateBondscrips", tcScripfilename);
            return loLdcommon.gcErrormessage;
        }

        /// <summary>
        /// Sets the symbols' stock codes from the reconciliation file (tcOption "I": the
        /// exchange's ISIN file). Returns the status.
        /// </summary>
        public string UpdateSymbolStkcode(ldclasslibrary loLdcommon, string tcOption, string tcFilename)
        {
            Loadfile(loLdcommon, "pkg_scripbookactive.UpdateSymbolStkcode", tcFilename, "p_option", tcOption);
            return loLdcommon.gcErrormessage;
        }

        /// <summary>The scrips common to the exchanges, traded between the two dates.</summary>
        public DataTable getCommonscripdetails(DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_scripbookactive.getCommonscripdetails", "p_startdate", tdStartdate, "p_enddate", tdEnddate);
        }

        // Hands the lines of an exchange's file to the procedure that loads them (p_filedata),
        // and returns the rows it loaded; null, with the reason in gcErrormessage, when the file
        // is missing or the load fails.
        private static DataTable Loadfile(ldclasslibrary loLdcommon, string tcProcedure, string tcFilename, params object[] taValues)
        {
            if (string.IsNullOrWhiteSpace(tcFilename) || !File.Exists(tcFilename))
            {
                loLdcommon.gcErrormessage = "File: '" + tcFilename + "' not found";
                return null;
            }
            object[] laValues = new object[taValues.Length + 2];
            laValues[0] = "p_filedata";
            laValues[1] = File.ReadAllText(tcFilename);
            taValues.CopyTo(laValues, 2);
            return oraprocedure.Fill(loLdcommon, tcProcedure, laValues);
        }

        /// <summary>scripbookactive holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
