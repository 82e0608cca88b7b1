/*
 * Reads saved client-query definitions for the current user and hands client-query searches to
 * ClientQuery.clsClientQuery, using one ldclasslibrary instance that the constructor connects.
 * Each public method runs its work in try, copies objLDClass.gcErrormessage, and calls
 * DBConnection.Kill in finally. RetriveClientQuery joins Scrins to an erm_group_dtls table in a
 * schema named after the user; SafeSchemaName filters that name first because it is spliced into
 * the SQL. The two search methods dispose their clsClientQuery before checking for errors, and
 * throw on a reported error or on zero rows.
 */
using Ldcommon;
using Model;
using System;
using System.Data;
using System.Text;

namespace DAL
{
    public class dalClientQuery : DalDispose
    {
        private Model.modUser CurrUserObj { get; set; }

        private string cErrormessage;

        /// <summary>
        /// Passed to Initconnection and clsClientQuery, read for gcErrormessage and passed to Kill
        /// after every call.
        /// </summary>
        private ldclasslibrary objLDClass = null;


        /// <summary>
        /// objLDClass and CurrUserObj must be set before Initconnection, which receives both.
        /// </summary>
        public dalClientQuery(modUser vCurrUserObj)
        {
            objLDClass = new ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            string cDBS = DBConnection.Initconnection(this.CurrUserObj, objLDClass, "");
        }

        public DataTable RetriveClientQuery()
        {
            DataTable dtReturn = null;
            try
            {
                dtReturn = new DataTable();
                string cTablename = "Scrins";
                // Logs option history with a trailing 1 before querying; this runs inside try, so
                // Kill still follows.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("admaster", cTablename, 1396, "Print1", "", "", 0, true, 1);

                StringBuilder Sqlstr = new StringBuilder();
                // DISTINCT applies to the whole selected row; the parentheses do not restrict it
                // to sqlcommand.
                Sqlstr.AppendLine("select distinct(sqlcommand),ClientQueryTemplate,QueryPositionId,NoOfLines,ERMINE_QUERY_GROUP_NAME");
                // A schema name cannot be bound as a parameter, so it is filtered. A null or empty
                // UserName produces ".erm_group_dtls" with no schema prefix.
                Sqlstr.AppendLine("From Scrins inner join " + SafeSchemaName(CurrUserObj.UserName) + ".erm_group_dtls on group_id=query_group_id");
                dtReturn = new dalLDClassLibrary(CurrUserObj).LD_DataTable(Sqlstr.ToString(), true);
                cErrormessage = objLDClass.gcErrormessage;
                return dtReturn;
            }
            finally
            {
                DBConnection.Kill(objLDClass);
            }
        }

        public DataTable getClientQuery(string countryName, string Firmnumber, string test)
        {
            DataTable dtReturn = null;
            try
            {
                dtReturn = new DataTable();
                string cTablename = "Scrins";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("admaster", cTablename, 1396, "Print1", "", "", 0, true, 1);
                ClientQuery.clsClientQuery clsClient = new ClientQuery.clsClientQuery();
                dtReturn = clsClient.getClientQuery(countryName, objLDClass);
                cErrormessage = objLDClass.gcErrormessage;
                // Disposed after gcErrormessage is read and before the checks, so it is released
                // before either throw.
                clsClient.Dispose();
                clsClient = null;
                // An error message is thrown first; otherwise an empty table throws the code
                // "00100".
                if (ErrorHelper.HasError(cErrormessage))
                {
                    throw new Exception(cErrormessage);
                }
                if (!(dtReturn.Rows.Count > 0))
                    throw new Exception("00100");
                return dtReturn;
            }
            finally
            {
                DBConnection.Kill(objLDClass);
            }
        }

        public DataTable getQueryDetails(
               DataTable listDataTable,
               int nchkbranch,
               string tcBranchcode,
               int nchkclientcode,
               string ctxtFromClient,
               string ctxtToClient,
               string cFirmnumber,
               int tnEntireZone,
               string tcZonefilter,
               int tnEntireregion,
               string tcRegionfilter,
               string tcImportclientlist,
               int tnEntireDate, DateTime lcStartDate, DateTime lcEndDate,
               int tnEntirefamily,
               string tcStartfamilycode,
               string tcEndFamilycode
              )
        {
            DataTable dtReturn = null;
            try
            {
                dtReturn = new DataTable();
                ClientQuery.clsClientQuery clsClient = new ClientQuery.clsClientQuery();
                // objLDClass goes between cFirmnumber and tnEntireZone to match clsClientQuery's
                // parameter order.
                dtReturn = clsClient.getQueryDetails(
                    listDataTable,
                    nchkbranch,
                    tcBranchcode,
                    nchkclientcode,
                    ctxtFromClient,
                    ctxtToClient,
                    cFirmnumber,
                    objLDClass, 
                    tnEntireZone,
                    tcZonefilter,
                    tnEntireregion,
                    tcRegionfilter,
                    tcImportclientlist,
                    tnEntireDate, lcStartDate, lcEndDate,
                    tnEntirefamily,
                    tcStartfamilycode,
                    tcEndFamilycode);
                cErrormessage = objLDClass.gcErrormessage;
                clsClient.Dispose();
                clsClient = null;
                if (ErrorHelper.HasError(cErrormessage))
                {
                    throw new Exception(cErrormessage);
                }
                // Same empty-result rule as getClientQuery.
                if (!(dtReturn.Rows.Count > 0))
                    throw new Exception("00100");
                return dtReturn;
            }
            finally
            {
                DBConnection.Kill(objLDClass);
            }
        }

        /// <summary>
        /// Keeps only letters, digits, '_', '$' and '#', so "dbo.user-1" becomes "dbouser1";
        /// char.IsLetterOrDigit also accepts non-Latin letters. Null and empty input are returned
        /// unchanged.
        /// </summary>
        private static string SafeSchemaName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return name;
            StringBuilder sbName = new StringBuilder();
            foreach (char ch in name)
            {
                if (char.IsLetterOrDigit(ch) || ch == '_' || ch == '$' || ch == '#')
                    sbName.Append(ch);
            }
            return sbName.ToString();
        }
    }
}
