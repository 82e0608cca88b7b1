/*
 * Export jobs plus the class's disposal hook, each job a single procedure call on the session
 * passed as loLdcommon. SpeedeUnPledgeExport follows the pledge exports' pattern of a ref-assigned
 * table 1 and a returned copy of table 0. cdslexport, dpexport, nsdlexport and speedeexport
 * instead hand back the procedure's whole DataSet for the caller to index. These four share a
 * leading block of entries from tcNENTIRESERIES through tcFilepath, which speedeexport sends
 * without tnNSTOCKHOLTRANS. dpexport stops after that block, while the others append their own
 * options. No field is read or written, so calls are independent of each other.
 */
using System;
using System.Data;
using Ldcommon;

namespace exportdemat
{
    /// <summary>
    /// The expodem jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class expodem : IDisposable
    {
        /// <summary>
        /// Only suppresses finalization and releases nothing. Wrapping an expodem in a using block
        /// does not touch the ldclasslibrary sessions, which are passed in per call.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// After the shared block it sends tcNCDSLPOCKENBL and then tcNNSDLEDPM.
        /// </summary>
        public DataTable SpeedeUnPledgeExport(string tcNENTIRESERIES, string tcNSTARTSERIES,
            string tcNENDSERIES, int tnNSTOCKHOLTRANS, ldclasslibrary loLdcommon, string tcFilepath,
            string tcDEXCUTIONDT, int tnNDIRECTCDSLNSDL, string tcEXCHCODE, string tcOPERATION,
            string tcValue, ldclasslibrary loLdcommon2, string tcCOOWNCODE,
            ref DataTable toTbloutexportunpledge, string tcNCDSLPOCKENBL, string tcNNSDLEDPM)
        {
            // The first literal is the procedure name that is run. It matches the method name, so
            // renaming the method alone leaves the database call unchanged.
            DataSet loResult = loLdcommon.Ld_Procedure("SpeedeUnPledgeExport", new string[0],
                "tcNENTIRESERIES", tcNENTIRESERIES, "tcNSTARTSERIES", tcNSTARTSERIES,
                "tcNENDSERIES", tcNENDSERIES, "tnNSTOCKHOLTRANS", tnNSTOCKHOLTRANS, "tcFilepath", tcFilepath,
                "tcDEXCUTIONDT", tcDEXCUTIONDT, "tnNDIRECTCDSLNSDL", tnNDIRECTCDSLNSDL,
                "tcEXCHCODE", tcEXCHCODE, "tcOPERATION", tcOPERATION, "tcValue", tcValue,
                "tcCOOWNCODE", tcCOOWNCODE, "tcNCDSLPOCKENBL", tcNCDSLPOCKENBL, "tcNNSDLEDPM", tcNNSDLEDPM);
            // As in the pledge exports, the ref is set before table 0 is read and copied.
            toTbloutexportunpledge = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Returns the procedure's DataSet as it comes back, so every table it produced stays
        /// together in one object.
        /// </summary>
        public DataSet cdslexport(string tcNENTIRESERIES, string tcNSTARTSERIES, string tcNENDSERIES,
            int tnNSTOCKHOLTRANS, string tcDEXCUTIONDT, string tcEXCHCODE, string tcOPERATION,
            int tnNCLUBCOMMISIN, string tcGROUPCODE, double tnVALLAN, string tcCDEPOSITORY, DateTime tdToday,
            string tcCORDERBY, string tcCSETTLOFF, string tcCOOWNCODE, string tcNBENACCTRANSF,
            string tcFilepath, ldclasslibrary loLdcommon, ldclasslibrary loLdcommon2, int tnNDIRECTCDSLNSDL,
            string tcNNSDLEDPM, string tcNCDSLPOCKENBL, string tcValue, string tcCNINERESON,
            string tcNPHYBATCHTRF, string tcNEASIFORMAT, string tnCuspaPledgetransfer,
            string tnCommonFileformat)
        {
            // tdToday is sent as a DateTime and tnVALLAN as a double. After tcFilepath come
            // tnNDIRECTCDSLNSDL through tcNPHYBATCHTRF, and last tcNEASIFORMAT,
            // tnCuspaPledgetransfer and tnCommonFileformat.
            DataSet loResult = loLdcommon.Ld_Procedure("cdslexport", new string[0],
                "tcNENTIRESERIES", tcNENTIRESERIES, "tcNSTARTSERIES", tcNSTARTSERIES,
                "tcNENDSERIES", tcNENDSERIES, "tnNSTOCKHOLTRANS", tnNSTOCKHOLTRANS,
                "tcDEXCUTIONDT", tcDEXCUTIONDT, "tcEXCHCODE", tcEXCHCODE, "tcOPERATION", tcOPERATION,
                "tnNCLUBCOMMISIN", tnNCLUBCOMMISIN, "tcGROUPCODE", tcGROUPCODE, "tnVALLAN", tnVALLAN,
                "tcCDEPOSITORY", tcCDEPOSITORY, "tdToday", tdToday, "tcCORDERBY", tcCORDERBY,
                "tcCSETTLOFF", tcCSETTLOFF, "tcCOOWNCODE", tcCOOWNCODE, "tcNBENACCTRANSF", tcNBENACCTRANSF,
                "tcFilepath", tcFilepath, "tnNDIRECTCDSLNSDL", tnNDIRECTCDSLNSDL, "tcNNSDLEDPM", tcNNSDLEDPM,
                "tcNCDSLPOCKENBL", tcNCDSLPOCKENBL, "tcValue", tcValue, "tcCNINERESON", tcCNINERESON,
                "tcNPHYBATCHTRF", tcNPHYBATCHTRF, "tcNEASIFORMAT", tcNEASIFORMAT,
                "tnCuspaPledgetransfer", tnCuspaPledgetransfer, "tnCommonFileformat", tnCommonFileformat);
            // No copy is made here: the caller gets the same DataSet object Ld_Procedure returned.
            return loResult;
        }

        /// <summary>
        /// The shortest export list, the shared block through tcFilepath with nothing after it.
        /// </summary>
        public DataSet dpexport(string tcNENTIRESERIES, string tcNSTARTSERIES, string tcNENDSERIES,
            int tnNSTOCKHOLTRANS, string tcDEXCUTIONDT, string tcEXCHCODE, string tcOPERATION,
            int tnNCLUBCOMMISIN, string tcGROUPCODE, double tnVALLAN, string tcCDEPOSITORY, DateTime tdToday,
            string tcCORDERBY, string tcCSETTLOFF, string tcCOOWNCODE, string tcNBENACCTRANSF,
            string tcFilepath, ldclasslibrary loLdcommon, ldclasslibrary loLdcommon2)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("dpexport", new string[0],
                "tcNENTIRESERIES", tcNENTIRESERIES, "tcNSTARTSERIES", tcNSTARTSERIES,
                "tcNENDSERIES", tcNENDSERIES, "tnNSTOCKHOLTRANS", tnNSTOCKHOLTRANS,
                "tcDEXCUTIONDT", tcDEXCUTIONDT, "tcEXCHCODE", tcEXCHCODE, "tcOPERATION", tcOPERATION,
                "tnNCLUBCOMMISIN", tnNCLUBCOMMISIN, "tcGROUPCODE", tcGROUPCODE, "tnVALLAN", tnVALLAN,
                "tcCDEPOSITORY", tcCDEPOSITORY, "tdToday", tdToday, "tcCORDERBY", tcCORDERBY,
                "tcCSETTLOFF", tcCSETTLOFF, "tcCOOWNCODE", tcCOOWNCODE, "tcNBENACCTRANSF", tcNBENACCTRANSF,
                "tcFilepath", tcFilepath);
            return loResult;
        }

        /// <summary>
        /// Matches cdslexport's list, except that tcNPRIFXFORMAT and tcNUCCCOMPULSORY stand where
        /// cdslexport sends tcNEASIFORMAT.
        /// </summary>
        public DataSet nsdlexport(string tcNENTIRESERIES, string tcNSTARTSERIES, string tcNENDSERIES,
            int tnNSTOCKHOLTRANS, string tcDEXCUTIONDT, string tcEXCHCODE, string tcOPERATION,
            int tnNCLUBCOMMISIN, string tcGROUPCODE, double tnVALLAN, string tcCDEPOSITORY, DateTime tdToday,
            string tcCORDERBY, string tcCSETTLOFF, string tcCOOWNCODE, string tcNBENACCTRANSF,
            string tcFilepath, ldclasslibrary loLdcommon, ldclasslibrary loLdcommon2, int tnNDIRECTCDSLNSDL,
            string tcNNSDLEDPM, string tcNCDSLPOCKENBL, string tcValue, string tcCNINERESON,
            string tcNPHYBATCHTRF, string tcNPRIFXFORMAT, string tcNUCCCOMPULSORY,
            string tnCuspaPledgetransfer, string tnCommonFileformat)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("nsdlexport", new string[0],
                "tcNENTIRESERIES", tcNENTIRESERIES, "tcNSTARTSERIES", tcNSTARTSERIES,
                "tcNENDSERIES", tcNENDSERIES, "tnNSTOCKHOLTRANS", tnNSTOCKHOLTRANS,
                "tcDEXCUTIONDT", tcDEXCUTIONDT, "tcEXCHCODE", tcEXCHCODE, "tcOPERATION", tcOPERATION,
                "tnNCLUBCOMMISIN", tnNCLUBCOMMISIN, "tcGROUPCODE", tcGROUPCODE, "tnVALLAN", tnVALLAN,
                "tcCDEPOSITORY", tcCDEPOSITORY, "tdToday", tdToday, "tcCORDERBY", tcCORDERBY,
                "tcCSETTLOFF", tcCSETTLOFF, "tcCOOWNCODE", tcCOOWNCODE, "tcNBENACCTRANSF", tcNBENACCTRANSF,
                "tcFilepath", tcFilepath, "tnNDIRECTCDSLNSDL", tnNDIRECTCDSLNSDL, "tcNNSDLEDPM", tcNNSDLEDPM,
                "tcNCDSLPOCKENBL", tcNCDSLPOCKENBL, "tcValue", tcValue, "tcCNINERESON", tcCNINERESON,
                "tcNPHYBATCHTRF", tcNPHYBATCHTRF, "tcNPRIFXFORMAT", tcNPRIFXFORMAT,
                "tcNUCCCOMPULSORY", tcNUCCCOMPULSORY, "tnCuspaPledgetransfer", tnCuspaPledgetransfer,
                "tnCommonFileformat", tnCommonFileformat);
            return loResult;
        }

        /// <summary>
        /// Takes no tnNSTOCKHOLTRANS, so tcDEXCUTIONDT follows the series range directly. After
        /// tcFilepath it sends tcValue, tcNUCCCOMPULSORY and tnCuspaPledgetransfer, and no
        /// tnCommonFileformat.
        /// </summary>
        public DataSet speedeexport(string tcNENTIRESERIES, string tcNSTARTSERIES, string tcNENDSERIES,
            string tcDEXCUTIONDT, string tcEXCHCODE, string tcOPERATION, int tnNCLUBCOMMISIN,
            string tcGROUPCODE, double tnVALLAN, string tcCDEPOSITORY, DateTime tdToday, string tcCORDERBY,
            string tcCSETTLOFF, string tcCOOWNCODE, string tcNBENACCTRANSF, string tcFilepath,
            ldclasslibrary loLdcommon, ldclasslibrary loLdcommon2, string tcValue, string tcNUCCCOMPULSORY,
            string tnCuspaPledgetransfer)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("speedeexport", new string[0],
                "tcNENTIRESERIES", tcNENTIRESERIES, "tcNSTARTSERIES", tcNSTARTSERIES,
                "tcNENDSERIES", tcNENDSERIES, "tcDEXCUTIONDT", tcDEXCUTIONDT, "tcEXCHCODE", tcEXCHCODE,
                "tcOPERATION", tcOPERATION, "tnNCLUBCOMMISIN", tnNCLUBCOMMISIN, "tcGROUPCODE", tcGROUPCODE,
                "tnVALLAN", tnVALLAN, "tcCDEPOSITORY", tcCDEPOSITORY, "tdToday", tdToday,
                "tcCORDERBY", tcCORDERBY, "tcCSETTLOFF", tcCSETTLOFF, "tcCOOWNCODE", tcCOOWNCODE,
                "tcNBENACCTRANSF", tcNBENACCTRANSF, "tcFilepath", tcFilepath, "tcValue", tcValue,
                "tcNUCCCOMPULSORY", tcNUCCCOMPULSORY, "tnCuspaPledgetransfer", tnCuspaPledgetransfer);
            // Returned whole, like the other DataSet exports.
            return loResult;
        }
    }
}
