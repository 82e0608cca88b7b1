
using System;
using System.Data;
using System.Runtime.Remoting.Messaging;

namespace DAL
{
    /// <summary>
    /// Every public method calls DBConnection.Kill in its finally block, so a second call on the
    /// same instance runs after that Kill on the ldclasslibrary the constructor set up.
    /// </summary>
    public partial class DALGetBrokerage : DalDispose
    {
        private string gcErrormessage;
        private Ldcommon.ldclasslibrary ldclasslibrary = null;

        public DALGetBrokerage(Model.modUser vCurrUserObj)
        {
            ldclasslibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            DBConnection.Initconnection(CurrUserObj, ldclasslibrary, "");
        }
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Runs the sub-broker gross-refund comparison and logs it under option 1542, the same
        /// number getBrokerage uses for Option10. Unlike getBrokerage, an empty result is returned
        /// as is, without the NoData exception.
        /// </summary>
        public DataTable getSubbrokerGrossRefundcompare
            (int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement,
            int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection,
            int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcTransactiontype,
            int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch,string tcBranchfilter, string tcFirmFilter,
            int tnEntireproduct, string tcProductfilter,
            string tcStartclientname, string tcEndclientname)
        {
            DataTable loData = null;
            try 
	        {
                brokerage.brokqry objbrokerage = new brokerage.brokqry();
                AldeRia.ldclasslibrary alderia = new AldeRia.ldclasslibrary();

                loData = objbrokerage.getSubbrokerGrossRefundcompare(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement,
                    tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection,
                    tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcTransactiontype,
                    tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, ldclasslibrary,alderia, 
                    tnEntireproduct, tcProductfilter,
                    tcStartclientname, tcEndclientname);

                // The query reports failure through ldclasslibrary.gcErrormessage, not by
                // throwing, so the field is checked before the history entry is written. A failed
                // run is never logged.
                gcErrormessage = ldclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                #region Option History

                string lcHistorytablename = Resources.Resources.Slipsection;
                string lcHistoryCriteria = "angelOptionsHistory_NewDB";
                int lhNopoption = 1542;
                string lcHistoryfilename = string.Empty;
                string lcFromSegment = string.Empty;

                // Only the first code of a comma-separated list is logged, e.g. "NSE,BSE" gives
                // "NSE". A null list leaves the segment empty.
                if (tcExchangecode != null)
                {
                    string[] strArr = tcExchangecode.Split(',');
                    lcFromSegment = strArr[0];
                }

                string lcHistoryToSegment = string.Empty;

                if (tcBooktypecode != null)
                {
                    string[] strArr = tcBooktypecode.Split(',');
                    lcHistoryToSegment = strArr[0];
                }

                new dalLDClassLibrary(CurrUserObj).OptionHistory(lcHistorytablename, lcHistoryCriteria, lhNopoption, lcHistoryfilename, lcFromSegment, lcHistoryToSegment,
                0, true, 1);

                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                #endregion

                return loData;
	        }
	        finally
	        {
                DBConnection.Kill(ldclasslibrary);
	        }
        }
        
        /// <summary>
        /// OptionType picks the query. Option1 runs Levelbrok, Option2 to Option7 run
        /// getBrokeragedetail, Option8 and Option9 run getSubbrokerage, and Option10 runs
        /// getSubbrokerGrossRefundcompare. Any other value, including OptionExceptionReport, runs
        /// no query and keeps the empty table created below.
        /// </summary>
        public DataTable getBrokerage 
            (int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, 
            int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection,
            int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcTransactiontype,
            int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, 
            string tcBranchfilter, string lcFirmFilter, int tnEntireproduct, string tcProductfilter,string OptionType,string ExceptionHandle="")
        {
            DataTable loData = null;
            try
            {
                // This empty table is what later reaches the NoData check when OptionType matches
                // no query branch.
                loData = new DataTable();
                brokerage.brokqry objbrokerage = new brokerage.brokqry();
                AldeRia.ldclasslibrary alderia = new AldeRia.ldclasslibrary();
                if (OptionType == "Option1")
                {
                    loData = objbrokerage.Levelbrok(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, lcFirmFilter, ldclasslibrary);
                }


                if (OptionType == "Option2" | OptionType == "Option3" | OptionType == "Option4" | OptionType == "Option5" | OptionType == "Option6" | OptionType == "Option7")
                {
                    int tnHelpCall = 0;
                    loData = objbrokerage.getBrokeragedetail(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement,
                                                                 tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                                                                 tcDbfalias, tcMainstring, tcSubstring, tcTransactiontype,
                                                                 tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, lcFirmFilter,
                                                                 ldclasslibrary, alderia, tnEntireproduct,
                                                                 tcProductfilter, tnHelpCall,
                                                                 "","", 0);
                }

                if (OptionType == "Option8" || OptionType == "Option9")
                {

                    loData = objbrokerage.getSubbrokerage(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement,
                                                                tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                                                                tcMainstring, tcSubstring, tcTransactiontype,
                                                                tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch,
                                                                tcBranchfilter, lcFirmFilter, ldclasslibrary );

                    // Option8 and Option9 run the same query and differ only in which XML file
                    // they write. Both are logged as option 939.
                    if (OptionType == "Option8")
                    {
                        // The file is written before gcErrormessage is checked, so it is written
                        // even when the query reported an error.
                        DALHelper.DataTableToXml("z:\\XMLData\\BrokdetBrokWithSlab.xml", loData);
                    }
                    if (OptionType == "Option9")
                    {
                        DALHelper.DataTableToXml("z:\\XMLData\\BrokdetBrokWithSlabWithRefund.xml", loData);
                    }
                }

                if (OptionType == "Option10")
                {
                    // Client name bounds are passed empty here, while the public
                    // getSubbrokerGrossRefundcompare passes the caller's bounds.
                    loData = objbrokerage.getSubbrokerGrossRefundcompare(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement,
                                                                         tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection,
                                                                         tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcTransactiontype,
                                                                         tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, lcFirmFilter,
                                                                         ldclasslibrary,alderia, tnEntireproduct, tcProductfilter, "", "");
                }


                #region Option History

                // This check covers every branch, so a reported error stops the run before any
                // history entry is written.
                gcErrormessage = ldclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                string lcHistoryCriteria = string.Empty;
                string lcHistorytablename = string.Empty;
                int lhNopoption = 0;
                string lcHistoryfilename = string.Empty;
                string lcFromSegment = string.Empty;

                // Each OptionType maps to its own history option number. A type with no branch
                // here is logged with option 0 and empty criteria and table name.
                if (OptionType == "Option4")
                {
                    // Option4 formats both dates with the current culture's default format, time
                    // included. The other branches use dd/MM/yyyy, e.g. "05/04/2024".
                    lcHistoryCriteria = "Date range ( " + tdStartdate.ToString() + " To " + tdEnddate.ToString();
                    lcHistorytablename = Resources.Resources.Slipsection;
                    lhNopoption = 339;
                }
                else if (OptionType == "Option2")
                {
                    lcHistoryCriteria = "Date range ( " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
                    lcHistorytablename = Resources.Resources.Slipsection;
                    lhNopoption = 340;
                }
                else if (OptionType == "Option1")
                {
                    lcHistoryCriteria = "Date range ( " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
                    lcHistorytablename = Resources.Resources.Slipsection;
                    lhNopoption = 1284;
                }
                else if (OptionType == "Option5")
                {
                    lcHistoryCriteria = "Date range ( " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
                    lcHistorytablename = Resources.Resources.Slipsection;
                    lhNopoption = 341;
                }
                else if (OptionType == "Option6")
                {
                    lcHistoryCriteria = "Date range ( " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
                    // Option6 passes the table name as a literal rather than through
                    // Resources.Resources.Slipsection.
                    lcHistorytablename = "slipsection";
                    lhNopoption = 343;
                }
                else if (OptionType == "Option3")
                {
                    lcHistoryCriteria = "Date range ( " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
                    lcHistorytablename = Resources.Resources.Slipsection;
                    lhNopoption = 346;
                }
                else if (OptionType == "Option7")
                {
                    lcHistoryCriteria = "Date range ( " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
                    // Option7 passes this literal as the table name, while
                    // getSubbrokerGrossRefundcompare passes the same text as the criteria.
                    lcHistorytablename = "angelOptionsHistory_NewDB";
                    lhNopoption = 344;
                }
                else if (OptionType == "Option8" || OptionType == "Option9")
                {
                    lcHistoryCriteria = "Date range ( " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
                    lcHistorytablename = Resources.Resources.Slipsection;
                    lhNopoption = 939;
                }
                else if (OptionType == "Option10")
                {
                    lcHistoryCriteria = "Date range ( " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
                    lcHistorytablename = Resources.Resources.Slipsection;
                    lhNopoption = 1542;
                }
                else if (OptionType == "OptionExceptionReport")
                {
                    lcHistoryCriteria = "Date range ( " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
                    lcHistorytablename = Resources.Resources.Slipsection;
                    lhNopoption = 2588;
                }

                if (tcExchangecode != null)
                {
                    string[] strArr = tcExchangecode.Split(',');
                    lcFromSegment = strArr[0];
                }

                string lcHistoryToSegment = string.Empty;

                if (tcBooktypecode != null)
                {
                    string[] strArr = tcBooktypecode.Split(',');
                    lcHistoryToSegment = strArr[0];
                }

                
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(lcHistorytablename, lcHistoryCriteria, lhNopoption, lcHistoryfilename, lcFromSegment, lcHistoryToSegment,
                        0, true, 1);
                
                #endregion

                // History is already written at this point, so a run that returns no rows is still
                // logged. An empty ExceptionHandle turns an empty result into a NoData exception.
                // Any other value returns the empty table to the caller.
                if (ExceptionHandle == "")
                {
                    if (!(loData.Rows.Count > 0))
                        throw new Exception(Resources.Resources.NoData);
                }

                return loData;
            }
            finally
            {
                DBConnection.Kill(ldclasslibrary);
            }
        }

        /// <summary>
        /// Returns the company list. Unlike the brokerage queries, this writes no option history
        /// entry.
        /// </summary>
        public DataTable getcompanylisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring)
        {
            DataTable loData=null;
            try
            {
                loData = new DataTable();
                string lcErrmsg = string.Empty;
                AldeRia.ldclasslibrary loaddon = new AldeRia.ldclasslibrary();


                loData = loaddon.getcompanylisttable(tnAngleselection, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcMainstring, tcSubstring, ldclasslibrary);
               
                gcErrormessage = ldclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                return loData;
            }
            finally
            {
                DBConnection.Kill(ldclasslibrary);
            }
        }
    }
}
