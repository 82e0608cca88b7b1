/*
 * Builds client-query lookup tables for the current user and hands client-query searches to
 * ClientQuery.clsClientQuery. The constructor must run first, because it sets up the connection on
 * the shared objclass instance that every method relies on. Each public method runs its query
 * inside try, copies objclass.gcErrormessage into cErrormessage, and calls
 * DBConnection.Kill(objclass) in finally, so the connection is released whether the call succeeds
 * or throws. getClientQuery and getQueryDetails raise an exception for a reported error or an
 * empty result; RetriveClientQuery returns whatever table comes back.
 */
using System;
using System.Data;

namespace DAL
{
    public class dalClientQuery
    {
        /// <summary>
        /// Holds the error text copied from objclass after each query; it is overwritten on every
        /// call and never returned.
        /// </summary>
        private string cErrormessage;
        Model.modUser _CurrUserObj;

        /// <summary>
        /// Shared library instance used for Initconnection, passed into clsClientQuery, read for
        /// gcErrormessage and passed to Kill.
        /// </summary>
        Ldcommon.ldclasslibrary objclass = null;

        /// <summary>
        /// objclass is created and CurrUserObj assigned before Initconnection, because both are
        /// passed into it.
        /// </summary>
        public dalClientQuery(Model.modUser vCurrUserObj)
        {
            objclass = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string lcError = clsUtility_wrapper.DBConnection.Initconnection(CurrUserObj, objclass, string.Empty);
        }

        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Returns one fixed first row unioned with each country linked through fc to the firm
        /// number equal to the user's name, together with that country's currency; errors are
        /// recorded but not thrown.
        /// </summary>
        public DataTable RetriveClientQuery()
        {
            DataTable objDatatable = null;
            try
            {
                objDatatable = new DataTable();

                string gcTerritory = clsConstants_wrapper.Territory.INDIA;

                // Runs inside try, so Kill still runs if the history write throws.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(clsConstants_wrapper.AldeRiaExe.CLIENT_QUERY, gcTerritory, 1396, clsConstants_wrapper.Modules.CLIENTQUERY_INFORMATION, string.Empty, string.Empty, 0, true);

                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                // Zero and Space(3), a three-space string, pad the fixed row so it has the same
                // four columns as the second SELECT, which the UNION requires.
                sb.AppendLine("Select iconvert(1001) as nCountry, iConvert(1003) as cCountry, " +
                "0 as nCurrency,Space(3) as cCurrency from serverdata..country where nCountry=1162234 ");

                // Doubling quotes keeps the name inside the literal, so O'Neil becomes O''Neil,
                // and a null UserName becomes ''. Excluding the fixed country id keeps it out of
                // the joined rows. The final ORDER BY sorts the combined result.
                sb.AppendLine("Union Select c.nCountry as nCountry, c.Ccountry as cCountry, " +
                            " c.nCurrency as nCurrency, cu.ccurrency as cCurrency from serverdata..country c " +
                            " inner join serverdata..fc f on f.nCountry=c.nCountry " +
                            " inner join serverdata..currency cu on c.nCurrency=cu.nCurrency where c.ncountry<>1162234 and f.cfirmnumber='" + (CurrUserObj.UserName ?? string.Empty).Replace("'", "''") + "' order by c.cCountry");
                
                objDatatable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sb.ToString(), true);

                cErrormessage = objclass.gcErrormessage;
                return objDatatable;
            }
            finally
            {
                // Runs on both the return path and the exception path.
                clsUtility_wrapper.DBConnection.Kill(objclass);
            }
        }

        /// <summary>
        /// Passes countryName and objclass to clsClientQuery and turns its outcome into either a
        /// non-empty table or an exception.
        /// </summary>
        public DataTable getClientQuery(string countryName, string Firmnumber, string test)
        {
            DataTable objDatatable = null;
            try
            {
                objDatatable = new DataTable();

                string gcTerritory = clsConstants_wrapper.Territory.INDIA;

                new dalLDClassLibrary(CurrUserObj).OptionHistory(clsConstants_wrapper.AldeRiaExe.CLIENT_QUERY, gcTerritory, 1396, clsConstants_wrapper.Modules.CLIENTQUERY_INFORMATION, string.Empty, string.Empty, 0, true);

                ClientQuery.clsClientQuery objClientQ = new ClientQuery.clsClientQuery();
                objDatatable = objClientQ.getClientQuery(countryName, objclass);

                cErrormessage = objclass.gcErrormessage;

                // The error check comes first, so a reported error wins over an empty result; zero
                // rows throws RECORD_NOT_FOUND, so callers never receive an empty table.
                if (ErrorHelper.HasError(cErrormessage))
                {
                    throw new Exception(cErrormessage);
                }
                else
                {
                    if (objDatatable.Rows.Count <= 0)
                        throw new Exception(clsConstants_wrapper.Messages.RECORD_NOT_FOUND);
                }
                return objDatatable;
            }
            finally
            {
                clsUtility_wrapper.DBConnection.Kill(objclass);
            }
        }

        /// <summary>
        /// Forwards every filter argument unchanged, with objclass inserted after cFirmnumber to
        /// match clsClientQuery's parameter order; unlike the other two methods, it writes no
        /// option history.
        /// </summary>
        public DataTable getQueryDetails(DataTable listDataTable, int nchkbranch, string tcBranchcode, int nchkclientcode, string ctxtFromClient,
          string ctxtToClient, string cFirmnumber, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string tcImportclientlist, 
          int tnEntireDate, DateTime lcStartDate, DateTime lcEndDate, int tnEntirefamily, string tcStartfamilycode, string tcEndFamilycode)
        {
            DataTable objDatatable = null;
            try
            {
                objDatatable = new DataTable();

                ClientQuery.clsClientQuery objClientQ = new ClientQuery.clsClientQuery();
                objDatatable = objClientQ.getQueryDetails(listDataTable, nchkbranch, tcBranchcode, nchkclientcode, ctxtFromClient, ctxtToClient, cFirmnumber, objclass,
                    tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tcImportclientlist, tnEntireDate, lcStartDate, lcEndDate, tnEntirefamily, tcStartfamilycode, tcEndFamilycode);
                cErrormessage = objclass.gcErrormessage;

                if (ErrorHelper.HasError(cErrormessage))
                {
                    throw new Exception(cErrormessage);
                }
                else
                {
                    // Zero rows throws RECORD_NOT_FOUND after the error check, as in
                    // getClientQuery.
                    if (objDatatable.Rows.Count <= 0)
                        throw new Exception(clsConstants_wrapper.Messages.RECORD_NOT_FOUND);
                }
                return objDatatable;
            }
            finally
            {
                clsUtility_wrapper.DBConnection.Kill(objclass);
            }
        }
    }
}
