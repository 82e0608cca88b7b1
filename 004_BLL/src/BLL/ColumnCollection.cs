// Values not in the source, written for this build: the column names hold their own names.
namespace BLL
{
    /// <summary>The column names the terminal screen's pledgee, scan and child-category mappers read.</summary>
    public static class ColumnCollection
    {
        /// <summary>
        /// Each value is the full member name with the clm prefix included, so clmCCODE holds
        /// "clmCCODE" rather than "CCODE". Members are in ordinal order: the names with C after clm
        /// come first, then N, O, P and T.
        /// </summary>
        public const string clmCCHEQUEBARCODE = "clmCCHEQUEBARCODE";
        public const string clmCCHEQUEDEPOID = "clmCCHEQUEDEPOID";
        public const string clmCCHEQUENO = "clmCCHEQUENO";
        public const string clmCCODE = "clmCCODE";
        /// <summary>
        /// clmCCONTRACTNO and clmNCONTRACTNO further down are different columns that differ only in
        /// the letter after clm.
        /// </summary>
        public const string clmCCONTRACTNO = "clmCCONTRACTNO";
        public const string clmCDATE = "clmCDATE";
        public const string clmCHANDOVERCODE = "clmCHANDOVERCODE";
        public const string clmCHRKFILE = "clmCHRKFILE";
        public const string clmCIFIRMCODE = "clmCIFIRMCODE";
        public const string clmCINTRODUCERNAME = "clmCINTRODUCERNAME";
        public const string clmCLEDGERCODE = "clmCLEDGERCODE";
        public const string clmCORDERID = "clmCORDERID";
        public const string clmCORDERTRANSDATE = "clmCORDERTRANSDATE";
        /// <summary>
        /// clmCPAN and clmPANNUMBER are two separate names with different values.
        /// </summary>
        public const string clmCPAN = "clmCPAN";
        /// <summary>
        /// The pledgee text columns run from clmCPLEDGEEAADHAARNO to clmCPLEDGEETYPEDESC, while
        /// clmNPLEDGEECODE and clmNPLEDGEEPINCODE share the PLEDGEE part but sort under N.
        /// </summary>
        public const string clmCPLEDGEEAADHAARNO = "clmCPLEDGEEAADHAARNO";
        public const string clmCPLEDGEEADD1 = "clmCPLEDGEEADD1";
        public const string clmCPLEDGEEADD2 = "clmCPLEDGEEADD2";
        public const string clmCPLEDGEEADD3 = "clmCPLEDGEEADD3";
        public const string clmCPLEDGEECITY = "clmCPLEDGEECITY";
        public const string clmCPLEDGEEEMAIL = "clmCPLEDGEEEMAIL";
        public const string clmCPLEDGEEMOBILENO = "clmCPLEDGEEMOBILENO";
        public const string clmCPLEDGEENAME = "clmCPLEDGEENAME";
        public const string clmCPLEDGEEPHONE1 = "clmCPLEDGEEPHONE1";
        public const string clmCPLEDGEEPHONE2 = "clmCPLEDGEEPHONE2";
        public const string clmCPLEDGEESTATE = "clmCPLEDGEESTATE";
        public const string clmCPLEDGEETYPEDESC = "clmCPLEDGEETYPEDESC";
        public const string clmCPRODUCTCODE = "clmCPRODUCTCODE";
        public const string clmCREGISTRATIONNO = "clmCREGISTRATIONNO";
        public const string clmCSCRIPCODE = "clmCSCRIPCODE";
        public const string clmCSTATUS = "clmCSTATUS";
        public const string clmCTPSENTRYDETAILS = "clmCTPSENTRYDETAILS";
        public const string clmCTPSOURCE = "clmCTPSOURCE";
        public const string clmCVERSION = "clmCVERSION";
        public const string clmNCONTRACTNO = "clmNCONTRACTNO";
        /// <summary>
        /// clmNDOCID and clmNUNITDOCID are distinct, as are clmCDATE and clmTDSCANDATE.
        /// </summary>
        public const string clmNDOCID = "clmNDOCID";
        public const string clmNDPID = "clmNDPID";
        public const string clmNPLEDGEECODE = "clmNPLEDGEECODE";
        public const string clmNPLEDGEEPINCODE = "clmNPLEDGEEPINCODE";
        public const string clmNQUANTITY = "clmNQUANTITY";
        public const string clmNSTSLSLIMIT = "clmNSTSLSLIMIT";
        public const string clmNUNITDOCID = "clmNUNITDOCID";
        public const string clmOFFILECOMPLETE = "clmOFFILECOMPLETE";
        public const string clmPANNUMBER = "clmPANNUMBER";
        /// <summary>
        /// This is the last member. All values are const, so a changed one reaches another assembly
        /// only after that assembly is rebuilt.
        /// </summary>
        public const string clmTDSCANDATE = "clmTDSCANDATE";
    }
}
