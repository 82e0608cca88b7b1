namespace BLL
{
    /// <summary>
    /// The constants the mail and letter jobs read. The date format is the data layer's
    /// (DAL.DALResources.DateFormat); the log's file name and the application's name serve only as
    /// names, so each holds its own member name. cSuccess, the status text a save hands back to the
    /// user on success, is a message whose text no file shows: it holds no text.
    /// </summary>
    public static partial class Constants
    {
        public const string DateFormat = DAL.DALResources.DateFormat;
        public const string ExceptionLog = "ExceptionLog";
        public const string app_Name = "app_Name";
        public const string cSuccess = "";

        // The second nominee's column names (bllClientInformation.SecondNomineeMapper), a table that comes from the
        // database: each holds its own member name. EmptyString is "", as its name says.
        public const string EmptyString = "";
        public const string EmailidColumn = "EmailidColumn";
        public const string NomineeProofIDColumn = "NomineeProofIDColumn";
        public const string NomineeProofNoColumn = "NomineeProofNoColumn";
        public const string NomineeRelationColumn = "NomineeRelationColumn";
        public const string NomineeaddressColumn = "NomineeaddressColumn";
        public const string NomineecityColumn = "NomineecityColumn";
        public const string NomineecountryColumn = "NomineecountryColumn";
        public const string NomineedescColumn = "NomineedescColumn";
        public const string NomineedobColumn = "NomineedobColumn";
        public const string NomineefaxnoColumn = "NomineefaxnoColumn";
        public const string NomineeminorflagColumn = "NomineeminorflagColumn";
        public const string NomineemobileColumn = "NomineemobileColumn";
        public const string NomineenameColumn = "NomineenameColumn";
        public const string NomineepagerColumn = "NomineepagerColumn";
        public const string NomineepannoColumn = "NomineepannoColumn";
        public const string NomineepincodeColumn = "NomineepincodeColumn";
        public const string NomineepperColumn = "NomineepperColumn";
        public const string NomineeprefixColumn = "NomineeprefixColumn";
        public const string NomineerelationshipColumn = "NomineerelationshipColumn";
        public const string NomineestateColumn = "NomineestateColumn";
        public const string NomineetelColumn = "NomineetelColumn";
        public const string NomineevidColumn = "NomineevidColumn";
        public const string UnitidColumn = "UnitidColumn";

        // Column names of the segment-collateral export and retained-amount rows
        // (bllBankRecoSummary.SegCollRetainedMappers), tables that come from the database: each holds its own member name.
        public const string CBPCODEcolumn = "CBPCODEcolumn";
        public const string CBRANCHCODEColumn = "CBRANCHCODEColumn";
        public const string CBRANCHNAMEColumn = "CBRANCHNAMEColumn";
        public const string CCLIENTCODEColumn = "CCLIENTCODEColumn";
        public const string CCLIENTNAMEColumn = "CCLIENTNAMEColumn";
        public const string CCOMPANYNOColumn = "CCOMPANYNOColumn";
        public const string CDATEcolumn = "CDATEcolumn";
        public const string CDEALERCODEcolumn = "CDEALERCODEcolumn";
        public const string CDEALERNAMEColumn = "CDEALERNAMEColumn";
        public const string CFAMILYCODEColumn = "CFAMILYCODEColumn";
        public const string CFAMILYNAMEColumn = "CFAMILYNAMEColumn";
        public const string CINTRODUCERCODEColumn = "CINTRODUCERCODEColumn";
        public const string CINTRODUCERNAMEColumn = "CINTRODUCERNAMEColumn";
        public const string CREGIONCODEColumn = "CREGIONCODEColumn";
        public const string CREGIONNAMEColumn = "CREGIONNAMEColumn";
        public const string CRELATIONSHIPCODEColumn = "CRELATIONSHIPCODEColumn";
        public const string CRELATIONSHIPNAMEColumn = "CRELATIONSHIPNAMEColumn";
        public const string CSEGMENT = "CSEGMENT";
        public const string CSUBFAMILYColumn = "CSUBFAMILYColumn";
        public const string CSUBFAMILYNAMECol = "CSUBFAMILYNAMECol";
        public const string CTEAMLEADERColumn = "CTEAMLEADERColumn";
        public const string CTEAMLEADERNAMEColumn = "CTEAMLEADERNAMEColumn";
        public const string CTERMCODEColumn = "CTERMCODEColumn";
        public const string CTMPANNOColumn = "CTMPANNOColumn";
        public const string CZONALCODEColumn = "CZONALCODEColumn";
        public const string CZONALNAMEColumn = "CZONALNAMEColumn";
        public const string NAPRSTOCKCASHCOLLColumn = "NAPRSTOCKCASHCOLLColumn";
        public const string NAPRSTOCKNONCASHCOLLColumn = "NAPRSTOCKNONCASHCOLLColumn";
        public const string NCLEARBALANCEColumn = "NCLEARBALANCEColumn";
        public const string NEPIAMOUNTColumn = "NEPIAMOUNTColumn";
        public const string NLEDBALANCEColumn = "NLEDBALANCEColumn";
        public const string NPOOLVALUEColumn = "NPOOLVALUEColumn";
        public const string NUNAPRSTOCKCOLLColumn = "NUNAPRSTOCKCOLLColumn";

        // The mail screen's row states (bllSendEmail), not in the source and written for this
        // build: distinct numbers in the order declared.
        public const string RowState_Server_Safe_Unchanged = "1";
        public const string RowState_Server_Ignore = "2";

        // The delivery SEBI payout's document folder (bllDelSebiPayout), not in the source and
        // written for this build: none is 0, bllBase.getDocumentPath's own default.
        public static class CommunicationType
        {
            public const int none = 0;
        }

        // The offline order entry's option names are cipher texts it decrypts (Compressor.Decrypt):
        // hidden strings, whose text is not in the source, so they hold none.
        public const string offlineclient = "";
        public const string SbOfflineOrderEntry = "";
    }
}
