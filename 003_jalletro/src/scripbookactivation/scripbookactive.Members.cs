using System;
using System.Data;
using System.IO;
using Ldcommon;
using OracleErrortrap;

namespace scripbookactivation
{
    /// <summary>
    /// The scrip lookups and saves DAL asks scripbookactive for. Each runs the procedure of its
    /// name through the session (ldclasslibrary.Ld_Procedure); a save takes the rows the user
    /// chose from the XML file. The status is left in the session's gcErrormessage.
    /// </summary>
    public partial class scripbookactive : IDisposable
    {
        /// <summary>The exchanges and book types the scrip is active in.</summary>
        public DataTable getScripexbooktype(string tcScripcode, int tnAngleselection, ldclasslibrary loLdcommon)
        {
            return loLdcommon.Ld_Procedure("getScripexbooktype", new string[0], "tcScripcode", tcScripcode, "tnAngleselection", tnAngleselection).Tables[0].Copy();
        }

        /// <summary>The client's own valuation of his scrips.</summary>
        public DataTable Clispecificvaluation(string tcClientcode, ldclasslibrary loLdcommon, int tnAngleselection)
        {
            return loLdcommon.Ld_Procedure("Clispecificvaluation", new string[0], "tcClientcode", tcClientcode, "tnAngleselection", tnAngleselection).Tables[0].Copy();
        }

        /// <summary>Saves the client's scrip valuations of the XML file. Returns the status.</summary>
        public string Saveclientscripval(ldclasslibrary loLdcommon, string tcXmlfilename)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            if (lcXmldata != null)
                loLdcommon.Ld_Procedure("Saveclientscripval", new string[0], "tcXmlfilename", lcXmldata);
            return loLdcommon.gcErrormessage;
        }

        /// <summary>
        /// The Bloomberg codes of the scrips, written to a file in the download folder; tcPath
        /// gets the file's name. True when written.
        /// </summary>
        public bool Bloombergcode(ldclasslibrary loLdcommon, ref string tcPath, string tcDownloadpath)
        {
            DataTable loDatatable = loLdcommon.Ld_Procedure("Bloombergcode", new string[0]).Tables[0].Copy();
            string lcFile = loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone ? null : oraprocedure.Writefile(loLdcommon, loDatatable, tcDownloadpath, "Bloombergcode.csv", ",");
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
            return Loadfile(loLdcommon, "Mcxscripmaster", tcScripmasterfile, "tnAngleselection", tnAngleselection, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement);
        }

        /// <summary>
        /// Loads the RBI reference rates of the file for the exchange, book type and settlement of
        /// the date, under the posting number. Returns the rates loaded.
        /// </summary>
        public DataTable Rbiratemaster(int tnPostingsno, string tcExchangecode, string tcBooktypecode, string tnSettlement, DateTime tdTransactiondate, ldclasslibrary loLdcommon,
            string tcRatefile, ldclasslibrary loAldeRia, ldclasslibrary loLdmasters, string tcOperation)
        {
            return Loadfile(loLdcommon, "Rbiratemaster", tcRatefile, "tnPostingsno", tnPostingsno, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tdTransactiondate", tdTransactiondate, "tcOperation", tcOperation);
        }

        /// <summary>Marks the bond scrips of the file as bonds. Returns the status.</summary>
        public string updateBondscrips(ldclasslibrary loLdcommon, string tcScripfilename)
        {
            Loadfile(loLdcommon, "updateBondscrips", tcScripfilename);
            return loLdcommon.gcErrormessage;
        }

        /// <summary>
        /// Sets the symbols' stock codes from the reconciliation file (tcOption "I": the
        /// exchange's ISIN file). Returns the status.
        /// </summary>
        public string UpdateSymbolStkcode(ldclasslibrary loLdcommon, string tcOption, string tcFilename)
        {
            Loadfile(loLdcommon, "UpdateSymbolStkcode", tcFilename, "tcOption", tcOption);
            return loLdcommon.gcErrormessage;
        }

        /// <summary>The scrips common to the exchanges, traded between the two dates.</summary>
        public DataTable getCommonscripdetails(DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon)
        {
            return loLdcommon.Ld_Procedure("getCommonscripdetails", new string[0], "tdStartdate", tdStartdate, "tdEnddate", tdEnddate).Tables[0].Copy();
        }

        // Hands the lines of an exchange's file to the procedure that loads them (tcFilename),
        // and returns the rows it loaded, the status in gcErrormessage; null, with the reason,
        // when the file is missing.
        private static DataTable Loadfile(ldclasslibrary loLdcommon, string tcProcedure, string tcFilename, params object[] taValues)
        {
            if (string.IsNullOrWhiteSpace(tcFilename) || !File.Exists(tcFilename))
            {
                loLdcommon.gcErrormessage = "File: '" + tcFilename + "' not found";
                return null;
            }
            object[] laValues = new object[taValues.Length + 2];
            laValues[0] = "tcFilename";
            laValues[1] = File.ReadAllText(tcFilename);
            taValues.CopyTo(laValues, 2);
            return loLdcommon.Ld_Procedure(tcProcedure, new string[0], laValues).Tables[0].Copy();
        }

        /// <summary>scripbookactive holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        // The scrip jobs DAL's exchange span margin screen runs, in the forms it calls them: each hands
        // its values to the database procedure of its own name through the session
        // (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
        public DataTable FrrNowVarmargin(int tnValue, DateTime tdIlliquiddate, ldclasslibrary loLdcommon,
            string tcScripmasterfile, ldclasslibrary loAldeRia, ldclasslibrary loAldeRia2,
            string tcBsebhavcopycsvfile, string tcExchangegsmfile, out DataTable tblFilename, string tcDwpath)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("FrrNowVarmargin", new string[0],
                "tnValue", tnValue, "tdIlliquiddate", tdIlliquiddate, "tcScripmasterfile", tcScripmasterfile,
                "tcBsebhavcopycsvfile", tcBsebhavcopycsvfile, "tcExchangegsmfile", tcExchangegsmfile,
                "tcDwpath", tcDwpath);
            tblFilename = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0].Copy();
        }
}
}
