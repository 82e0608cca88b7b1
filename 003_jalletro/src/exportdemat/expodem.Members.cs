/*
 * Five export calls, each a thin pass-through to one database procedure run on the caller's
 * session object. Every method builds the same alternating name/value list. It starts with a
 * shared block from tcNENTIRESERIES through tcCOOWNCODE and then adds only the options its own
 * procedure takes. The procedure's DataSet is split: its second table goes out through the ref
 * parameter and a copy of its first table is the return value. No state is kept between calls, so
 * the methods can run in any order.
 */
using System;
using System.Data;
using Ldcommon;

namespace exportdemat
{
    /// <summary>
    /// The pledge and unpledge exports in the form DAL's dalImportExchange calls them (the demat
    /// setup's values, the file-format and DDPI options, the table handed back by ref): each hands its
    /// values to the database procedure of its own name through the session (ldclasslibrary.Ld_Procedure)
    /// and gives back what the procedure answers, its second table in the ref table.
    /// </summary>
    public partial class expodem
    {
        /// <summary>
        /// Sends tcCSCRIPCODE, both DDPI POA values and tcNNSDLEDPM after the shared block. It is
        /// the only pledge export here that sends no tnCommonFileformat.
        /// </summary>
        public DataTable SpeedePledgeExport(string tcNENTIRESERIES, string tcNSTARTSERIES,
            string tcNENDSERIES, int tnNSTOCKHOLTRANS, ldclasslibrary loLdcommon, string tcFilepath,
            string tcDEXCUTIONDT, int tnNDIRECTCDSLNSDL, string tcEXCHCODE, string tcOPERATION,
            string tcValue, ldclasslibrary loLdcommon2, string tcCOOWNCODE,
            ref DataTable toTbloutexportpledge, string tcCSCRIPCODE, string tcDdpiPoaid, string tcDdpiPoacode, string tcNNSDLEDPM)
        {
            // Each string literal is the name the procedure receives, followed by its value.
            // Renaming a C# parameter leaves the literal unchanged, while editing a literal
            // changes what is sent. The empty string array is handed to Ld_Procedure as its second
            // argument.
            DataSet loResult = loLdcommon.Ld_Procedure("SpeedePledgeExport", new string[0],
                "tcNENTIRESERIES", tcNENTIRESERIES, "tcNSTARTSERIES", tcNSTARTSERIES,
                "tcNENDSERIES", tcNENDSERIES, "tnNSTOCKHOLTRANS", tnNSTOCKHOLTRANS, "tcFilepath", tcFilepath,
                "tcDEXCUTIONDT", tcDEXCUTIONDT, "tnNDIRECTCDSLNSDL", tnNDIRECTCDSLNSDL,
                "tcEXCHCODE", tcEXCHCODE, "tcOPERATION", tcOPERATION, "tcValue", tcValue,
                "tcCOOWNCODE", tcCOOWNCODE,
                "tcCSCRIPCODE", tcCSCRIPCODE, "tcDdpiPoaid", tcDdpiPoaid, "tcDdpiPoacode", tcDdpiPoacode, "tcNNSDLEDPM", tcNNSDLEDPM);
            // The ref table is assigned before Tables[0] is read. If the DataSet has no first
            // table and the indexer throws, the caller's ref variable already holds the new table.
            toTbloutexportpledge = ldclasslibrary.Ld_Table(loResult, 1);
            // Copy gives a table that belongs to no DataSet, so the caller can add it to a DataSet
            // of its own. The original table, still owned by loResult, could not be added that
            // way.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends tcNNSDLEDPM and then tnCommonFileformat after the shared block. tnCommonFileformat
        /// is typed and sent as a string despite its tn prefix.
        /// </summary>
        public DataTable NsdlPledgeExport(string tcNENTIRESERIES, string tcNSTARTSERIES,
            string tcNENDSERIES, int tnNSTOCKHOLTRANS, ldclasslibrary loLdcommon, string tcFilepath,
            string tcDEXCUTIONDT, int tnNDIRECTCDSLNSDL, string tcEXCHCODE, string tcOPERATION,
            string tcValue, ldclasslibrary loLdcommon2, string tcCOOWNCODE,
            ref DataTable toTbloutexportpledge, string tcNNSDLEDPM, string tnCommonFileformat)
        {
            // tnNSTOCKHOLTRANS and tnNDIRECTCDSLNSDL are the only int values in this list. Every
            // later option is passed as text.
            DataSet loResult = loLdcommon.Ld_Procedure("NsdlPledgeExport", new string[0],
                "tcNENTIRESERIES", tcNENTIRESERIES, "tcNSTARTSERIES", tcNSTARTSERIES,
                "tcNENDSERIES", tcNENDSERIES, "tnNSTOCKHOLTRANS", tnNSTOCKHOLTRANS, "tcFilepath", tcFilepath,
                "tcDEXCUTIONDT", tcDEXCUTIONDT, "tnNDIRECTCDSLNSDL", tnNDIRECTCDSLNSDL,
                "tcEXCHCODE", tcEXCHCODE, "tcOPERATION", tcOPERATION, "tcValue", tcValue,
                "tcCOOWNCODE", tcCOOWNCODE,
                "tcNNSDLEDPM", tcNNSDLEDPM, "tnCommonFileformat", tnCommonFileformat);
            toTbloutexportpledge = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Adds tcNCDSLPOCKENBL ahead of tcNNSDLEDPM and tnCommonFileformat. The unpledge table
        /// goes out through toTbloutexportunpledge.
        /// </summary>
        public DataTable NsdlUnPledgeExport(string tcNENTIRESERIES, string tcNSTARTSERIES,
            string tcNENDSERIES, int tnNSTOCKHOLTRANS, ldclasslibrary loLdcommon, string tcFilepath,
            string tcDEXCUTIONDT, int tnNDIRECTCDSLNSDL, string tcEXCHCODE, string tcOPERATION,
            string tcValue, ldclasslibrary loLdcommon2, string tcCOOWNCODE,
            ref DataTable toTbloutexportunpledge, string tcNCDSLPOCKENBL, string tcNNSDLEDPM, string tnCommonFileformat)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("NsdlUnPledgeExport", new string[0],
                "tcNENTIRESERIES", tcNENTIRESERIES, "tcNSTARTSERIES", tcNSTARTSERIES,
                "tcNENDSERIES", tcNENDSERIES, "tnNSTOCKHOLTRANS", tnNSTOCKHOLTRANS, "tcFilepath", tcFilepath,
                "tcDEXCUTIONDT", tcDEXCUTIONDT, "tnNDIRECTCDSLNSDL", tnNDIRECTCDSLNSDL,
                "tcEXCHCODE", tcEXCHCODE, "tcOPERATION", tcOPERATION, "tcValue", tcValue,
                "tcCOOWNCODE", tcCOOWNCODE,
                "tcNCDSLPOCKENBL", tcNCDSLPOCKENBL, "tcNNSDLEDPM", tcNNSDLEDPM, "tnCommonFileformat", tnCommonFileformat);
            toTbloutexportunpledge = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Carries the most extras of the pledge calls. In order they are tcNBENACCTRANSF,
        /// tcDdpiPoaid, tcDdpiPoacode, tcNNSDLEDPM and tnCommonFileformat.
        /// </summary>
        public DataTable CdslPledgeExport(string tcNENTIRESERIES, string tcNSTARTSERIES,
            string tcNENDSERIES, int tnNSTOCKHOLTRANS, ldclasslibrary loLdcommon, string tcFilepath,
            string tcDEXCUTIONDT, int tnNDIRECTCDSLNSDL, string tcEXCHCODE, string tcOPERATION,
            string tcValue, ldclasslibrary loLdcommon2, string tcCOOWNCODE,
            ref DataTable toTbloutexportpledge, string tcNBENACCTRANSF, string tcDdpiPoaid, string tcDdpiPoacode, string tcNNSDLEDPM, string tnCommonFileformat)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("CdslPledgeExport", new string[0],
                "tcNENTIRESERIES", tcNENTIRESERIES, "tcNSTARTSERIES", tcNSTARTSERIES,
                "tcNENDSERIES", tcNENDSERIES, "tnNSTOCKHOLTRANS", tnNSTOCKHOLTRANS, "tcFilepath", tcFilepath,
                "tcDEXCUTIONDT", tcDEXCUTIONDT, "tnNDIRECTCDSLNSDL", tnNDIRECTCDSLNSDL,
                "tcEXCHCODE", tcEXCHCODE, "tcOPERATION", tcOPERATION, "tcValue", tcValue,
                "tcCOOWNCODE", tcCOOWNCODE,
                "tcNBENACCTRANSF", tcNBENACCTRANSF, "tcDdpiPoaid", tcDdpiPoaid, "tcDdpiPoacode", tcDdpiPoacode, "tcNNSDLEDPM", tcNNSDLEDPM, "tnCommonFileformat", tnCommonFileformat);
            toTbloutexportpledge = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The only export in this group that sends tnDirectPayin. It also sends tcNBENACCTRANSF
        /// and tcNCDSLPOCKENBL but no tcNNSDLEDPM.
        /// </summary>
        public DataTable CdslUnPledgeExport(string tcNENTIRESERIES, string tcNSTARTSERIES,
            string tcNENDSERIES, int tnNSTOCKHOLTRANS, ldclasslibrary loLdcommon, string tcFilepath,
            string tcDEXCUTIONDT, int tnNDIRECTCDSLNSDL, string tcEXCHCODE, string tcOPERATION,
            string tcValue, ldclasslibrary loLdcommon2, string tcCOOWNCODE,
            ref DataTable toTbloutexportunpledge, string tcNBENACCTRANSF, string tcNCDSLPOCKENBL, string tnCommonFileformat, string tnDirectPayin)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("CdslUnPledgeExport", new string[0],
                "tcNENTIRESERIES", tcNENTIRESERIES, "tcNSTARTSERIES", tcNSTARTSERIES,
                "tcNENDSERIES", tcNENDSERIES, "tnNSTOCKHOLTRANS", tnNSTOCKHOLTRANS, "tcFilepath", tcFilepath,
                "tcDEXCUTIONDT", tcDEXCUTIONDT, "tnNDIRECTCDSLNSDL", tnNDIRECTCDSLNSDL,
                "tcEXCHCODE", tcEXCHCODE, "tcOPERATION", tcOPERATION, "tcValue", tcValue,
                "tcCOOWNCODE", tcCOOWNCODE,
                "tcNBENACCTRANSF", tcNBENACCTRANSF, "tcNCDSLPOCKENBL", tcNCDSLPOCKENBL, "tnCommonFileformat", tnCommonFileformat, "tnDirectPayin", tnDirectPayin);
            // Same order as the other exports: table 1 goes to the ref first, then a copy of table
            // 0 is returned.
            toTbloutexportunpledge = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0].Copy();
        }
    }
}
