/*
 * Reads and writes front-end user preference templates for one user, building all SQL text in this
 * class. getPreferenceData runs one query per entry of a ';'-separated client type list and
 * appends every result to one DataTable, using the shared helper connection and signalling failure
 * as null plus gcErrormessage. AppendClientFilters and AppendInFilter add the optional family,
 * branch, zone, region and dealer IN lists. SaveData journals the action, then creates, replaces
 * or deletes a row of Zmst_user_temp_settings through bound parameters, running the replace in one
 * transaction. InsertPreferenceDetails uploads a file for a stored procedure, and
 * GetFrontendTempData lists template codes and names from two tables.
 */
using ftpservertransfer;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Reflection;
using System;

namespace DAL
{
    /// <summary>
    /// Derives from DalDispose. The helper connection and the database object are set up in the
    /// constructor and shared by every method.
    /// </summary>
    public class DALFrontEndPreference : DalDispose
    {
        /// <summary>
        /// This text ends with one opening quote, which the caller closes after appending the
        /// escaped client type.
        /// </summary>
        private const string CLIENT_TYPE_FILTER = " And ZMST_USER_PREF_SETTINGS.CLI_TYPE = '";
        /// <summary>
        /// Scalar subquery giving the firm number of the client whose FIRMNAME equals the row's
        /// CLI_NAME. It is only a left operand and needs CLIENT_MAPPER_FILTER after it to form a
        /// comparison.
        /// </summary>
        private const string FIRM_NAME_FILTER = " And (select FIRM_NUMBER from EFIN_UCC_CLIENTS where EFIN_UCC_CLIENTS.FIRMNAME=ZMST_USER_PREF_SETTINGS.CLI_NAME)";
        /// <summary>
        /// Completes the comparison: the firm number must be among those of clients whose name
        /// appears as z_clientname in zmst_client_mapper with a matching u_firm. The final
        /// parenthesis closes the Where( group; the In ( group stays open for the caller to close.
        /// </summary>
        private const string CLIENT_MAPPER_FILTER = "  In (Select EFIN_UCC_CLIENTS.FIRM_NUMBER" + "  From EFIN_UCC_CLIENTS,zmst_client_mapper" + "  Where(efin_ucc_clients.firmname = zmst_client_mapper.z_clientname" + "   And efin_ucc_clients.firm_number = zmst_client_mapper.u_firm)";
        /// <summary>
        /// Keeps only clients with at least one collateral row whose value is above zero and whose
        /// expiry date is later than the database's current timestamp. It is added only when
        /// IgnoreSoftProv is 0.
        /// </summary>
        private const string COLLATERAL_FILTER = " And exists(Select cl_code From eod_collateral_details " + "where eod_collateral_details.cl_code " + " = zmst_user_pref_settings.cli_code " + "And " + "eod_collateral_details.collateralvalue " + " > 0 And eod_collateral_details.expirydate > systimestamp)";
        /// <summary>
        /// This and the IN-list constants below all end with "IN ('", so AppendInFilter only adds
        /// the values and the closing "')".
        /// </summary>
        private const string FAMILY_FILTER = " And ZMST_USER_PREF_SETTINGS.CLI_FAMILY_GROUP IN ('";
        private const string SUB_FAMILY_FILTER = " And ZMST_USER_PREF_SETTINGS.CLI_SUB_FAMILYGROUP IN ('";
        private const string BRANCH_FILTER = " And ZMST_USER_PREF_SETTINGS.CLI_POA_BRANCH_CODE IN ('";
        private const string ZONE_FILTER = " And ZMST_USER_PREF_SETTINGS.CLI_POA_ZONE IN ('";
        /// <summary>
        /// Names CLI_POA_ZONE without a table prefix. The REGION case uses it in place of
        /// ZONE_FILTER.
        /// </summary>
        private const string POA_ZONE_FILTER = " And CLI_POA_ZONE IN ('";
        private const string REGION_FILTER = " And ZMST_USER_PREF_SETTINGS.CLI_POA_REGION IN ('";
        private const string DEALER_FILTER = " And ZMST_USER_PREF_SETTINGS.CLI_POA_DEALER_CODE IN ('";

        /// <summary>
        /// Latest gcErrormessage text, copied so it can be tested with ErrorHelper.HasError.
        /// </summary>
        private string vserr;
        /// <summary>
        /// Enterprise Library database for the user, used by SaveData and GetFrontendTempData.
        /// getPreferenceData uses the helper's gcConn instead.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database db;
        /// <summary>
        /// Helper shared by every method; it holds gcConn, moDataadapter, gcFirmnumber and
        /// gcErrormessage. getInstrumentTempCode, InsertPreferenceDetails and SaveData kill its
        /// connection in their finally blocks.
        /// </summary>
        Ldcommon.ldclasslibrary objclsLDClassLibrary = null;

        Model.modUser objModUser = null;

        /// <summary>
        /// Initializes the helper connection first, then obtains db for the same user.
        /// getPreferenceData tests gcConn as left by this call or by the most recent
        /// Initconnection, because it does not open the connection itself.
        /// </summary>
        public DALFrontEndPreference(Model.modUser currUser)
        {
            objclsLDClassLibrary = new Ldcommon.ldclasslibrary();
            objModUser = currUser;
            DBConnection.Initconnection(currUser, objclsLDClassLibrary, "");
            db = DBHelper.GetDatabase(objModUser);
        }

        /// <summary>
        /// Reopens the helper connection, runs the instrument template code query text from
        /// dbStrings, and returns the table. A helper error becomes a FaultException. The catch
        /// rewraps every exception, that one included, as a new FaultException carrying only the
        /// message, and the connection is killed on every path.
        /// </summary>
        public DataTable getInstrumentTempCode()
        {
            DataTable dtTempData = null;
            try
            {
                DBConnection.Initconnection(objModUser, objclsLDClassLibrary, "");
                string vssql = dbStrings.getInstrumentTempCode();

                dtTempData = objclsLDClassLibrary.Ld_Datatable(vssql);
                vserr = objclsLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(vserr))
                {
                    throw new FaultException(vserr);
                }

                return dtTempData;
            }
            catch (Exception ex)
            {
                throw new FaultException(ex.Message);
            }
            finally
            {
                DBConnection.Kill(objclsLDClassLibrary);
            }
        }

        /// <summary>
        /// Runs one query for each entry of the ';'-separated clientType and appends each result's
        /// rows to the same DataTable. "A;B" therefore returns the rows of both queries, duplicates
        /// included. Entries are compared case-sensitively with the DALConstants values. Failure
        /// returns null with the reason in gcErrormessage instead of throwing, after closing the
        /// connection when it was open.
        /// </summary>
        public DataTable getPreferenceData(Model.FEFilterParam oFEFilter)
        {
            DataTable dtTempData = new DataTable();
            string strSql = string.Empty;
            // Only 0 adds COLLATERAL_FILTER. Any other value, e.g. 1, skips the collateral
            // condition in every case.
            int softProv = oFEFilter.IgnoreSoftProv;
            try
            {
                // The method does not open gcConn. A connection that is not Open ends the call
                // with null and the connection-closed message.
                if (!objclsLDClassLibrary.gcConn.State.Equals(ConnectionState.Open))
                {
                    objclsLDClassLibrary.gcErrormessage = dbStrings.getdbConnErrMsg(AldeRia.Resources.DALConstants.eDBConnErr.ConnClosed);
                    return null;
                }

                // A 32-bit process on a 64-bit OS is refused before any query: the message is set,
                // the connection closed if open, and null returned.
                if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
                {
                    objclsLDClassLibrary.gcErrormessage = dbStrings.getdbConnErrMsg(AldeRia.Resources.DALConstants.eDBConnErr.x64Proc);
                    if (objclsLDClassLibrary.gcConn.State.Equals(ConnectionState.Open))
                    {
                        objclsLDClassLibrary.gcConn.Close();
                    }
                    return null;
                }

                // A null clientType throws here and lands in the catch, giving null. Empty
                // entries, e.g. from a trailing ';', match no case.
                string[] arrOfClientType = oFEFilter.clientType.Split(';');

                foreach (string clientType in arrOfClientType)
                {
                    // Apostrophes in the entry are doubled for the CLI_TYPE literal, e.g. O'X
                    // becomes O''X. The switch still compares the raw entry.
                    string safeClientType = clientType.Replace("'", "''");
                    switch (clientType)
                    {
                        // ALL reads zmst_user_pref_settings directly: rows whose b_visible is 1 or
                        // 2 and whose CLI_TYPE equals the entry. With a zone or region filter, the
                        // firm-name and client-mapper conditions are added and closed by " )". The
                        // segment must appear in ZMST_SEGMENT_MAP, Load_Date is compared with
                        // gcFirmnumber, and the user filters put dealer last.
                        case AldeRia.Resources.DALConstants.ALL:
                            strSql = " Select * from zmst_user_pref_settings ";
                            strSql += " Where (zmst_user_pref_settings.b_visible " + " = 1 Or " + "zmst_user_pref_settings.b_visible " + " = 2" + ") ";
                            strSql += CLIENT_TYPE_FILTER + safeClientType + "'";

                            if (!string.IsNullOrWhiteSpace(oFEFilter.ZoneFilter) || !string.IsNullOrWhiteSpace(oFEFilter.RegionFilter))
                            {
                                strSql += FIRM_NAME_FILTER;
                                strSql += CLIENT_MAPPER_FILTER;
                                strSql += " )";
                            }

                            strSql += " And zmst_user_pref_settings.Segment In (Select Segment From ZMST_SEGMENT_MAP)";

                            if (softProv == 0)
                            {
                                strSql += COLLATERAL_FILTER;
                            }

                            // gcFirmnumber is inserted unquoted and unescaped, so SQL reads it as
                            // whatever literal its text forms.
                            strSql += " And ZMST_USER_PREF_SETTINGS.Load_Date = " + objclsLDClassLibrary.gcFirmnumber + "";
                            strSql = AppendClientFilters(strSql, oFEFilter, false, ZONE_FILTER);
                            break;

                        // NEWCOLUMN wraps a UNION ALL of two halves for the Load_Date given by
                        // gcFirmnumber: visible rows (b_visible 1 or 2) of
                        // ZMST_USER_TEMP_SETTINGS, and rows of ERR_ZMST_USER_TEMP_SETTINGS whose
                        // action code is CREATED, MODIFIED, VALIDATED or AUTHORIZED. Both halves
                        // alias their columns to the same names, so the outer SELECT * sees one
                        // column set. The client type, the optional mapper and collateral
                        // conditions and the user filters follow, with dealer before zone.
                        case AldeRia.Resources.DALConstants.NEWCOLUMN:
                            // nvl(x, null) returns x unchanged, so these columns come through as
                            // stored.
                            strSql = " Select * from ( Select c_template_code,c_template_name,instr_template_code,nvl(marginallow_new,null) as marginAllowed,";
                            strSql += " nvl(n_crforsale,null) as nCrforsale,nvl(deliverymarginpercent_new,null) as deliveryMarginPercent,";
                            strSql += " nvl(ownordersallowed_new,null) as ownOrdersAllowed,nvl(allowordershortselling_new,null) as allowOrderShortSelling,";
                            strSql += " nvl(allowautosquareoff_new,null) as allowAutoSquareOff,nvl(allowonlysquareoff_new,null) as allowOnlySquareOff,";
                            strSql += " nvl(marginpercent_new,null) as marginPercent,nvl(t2percent_new,null) as t2Percent,nvl(stopbuying_new,null) as stopBying,";
                            strSql += " nvl(stopselling_new,null) as stopSelling,nvl(nallowpoaqty,null) as nAllowpoaQty,nvl(nstockfordelsell,null) as nStockforDelSell,";
                            strSql += " nvl(deliveryallowed_new,null) as deliveryAllowed,c_modified_by as modifiedby,c_modified_date as modifieddate from ZMST_USER_TEMP_SETTINGS ";
                            strSql += " Where (zmst_user_temp_settings.b_visible " + " = 1 Or " + " zmst_user_temp_settings.b_visible  " + "= 2" + " ) ";
                            strSql += " And ZMST_USER_TEMP_SETTINGS.Load_Date = " + objclsLDClassLibrary.gcFirmnumber + " union all";
                            strSql += " Select c_template_code,c_template_name,instr_template_code,cMarginallow_new as marginAllowed,n_crforsale as nCrforsale,";
                            strSql += " cDeliveryMarginPercent_new as deliveryMarginPercent,cOwnOrdersAllowed_new as ownOrdersAllowed,cAllowOrderShortSelling_new as allowOrderShortSelling,";
                            strSql += " cAllowAutoSquareOff_new as allowAutoSquareOff,cAllowOnlySquareOff_new as allowOnlySquareOff,cMarginPercent_new as marginPercent,";
                            strSql += " cT2Percent_new as t2Percent,cStopBuying_new as stopBying,cStopSelling_new as stopSelling,nAllowpoaQty_new as nAllowpoaQty,";
                            strSql += " nStockforDelSell_new as NStockForDelSell,cDeliveryAllowed_new as deliveryAllowed,modified_by as modifiedby,modified_date as modifieddate";
                            strSql += " from  ERR_ZMST_USER_TEMP_SETTINGS ";
                            // The action codes are concatenated from DALConstants without quotes,
                            // so their text must already be valid SQL literals.
                            strSql += " Where (ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.CREATED + " or ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.MODIFIED + "";
                            strSql += " or ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.VALIDATED + "";
                            strSql += " or ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.AUTHORIZED + ") And ERR_ZMST_USER_TEMP_SETTINGS.Load_Date = " + objclsLDClassLibrary.gcFirmnumber + " )";
                            strSql += CLIENT_TYPE_FILTER + safeClientType + "'";

                            if (!string.IsNullOrWhiteSpace(oFEFilter.ZoneFilter) || !string.IsNullOrWhiteSpace(oFEFilter.RegionFilter))
                            {
                                strSql += FIRM_NAME_FILTER;
                                strSql += CLIENT_MAPPER_FILTER;
                            }

                            if (softProv == 0)
                            {
                                strSql += COLLATERAL_FILTER;
                            }

                            strSql = AppendClientFilters(strSql, oFEFilter, true, ZONE_FILTER);
                            break;

                        // FAMILY builds the same union and conditions as NEWCOLUMN, with dealer
                        // before zone.
                        case AldeRia.Resources.DALConstants.FAMILY:
                            strSql = " Select * from ( Select c_template_code,c_template_name,instr_template_code,nvl(marginallow_new,null) as marginAllowed,";
                            strSql += " nvl(n_crforsale,null) as nCrforsale,nvl(deliverymarginpercent_new,null) as deliveryMarginPercent,nvl(ownordersallowed_new,null) as ownOrdersAllowed,";
                            strSql += " nvl(allowordershortselling_new,null) as allowOrderShortSelling,nvl(allowautosquareoff_new,null) as allowAutoSquareOff,";
                            strSql += " nvl(allowonlysquareoff_new,null) as allowOnlySquareOff,nvl(marginpercent_new,null) as marginPercent,nvl(t2percent_new,null) as t2Percent,";
                            strSql += " nvl(stopbuying_new,null) as stopBying,nvl(stopselling_new,null) as stopSelling,nvl(nallowpoaqty,null) as nAllowpoaQty,";
                            strSql += " nvl(nstockfordelsell,null) as nStockforDelSell,nvl(deliveryallowed_new,null) as deliveryAllowed,c_modified_by as modifiedby,c_modified_date as modifieddate";
                            strSql += " from ZMST_USER_TEMP_SETTINGS ";
                            strSql += " Where (zmst_user_temp_settings.b_visible " + " = 1 Or " + " zmst_user_temp_settings.b_visible  " + "= 2" + " ) ";
                            strSql += " And ZMST_USER_TEMP_SETTINGS.Load_Date = " + objclsLDClassLibrary.gcFirmnumber + " Union All";
                            strSql += " Select c_template_code,c_template_name,instr_template_code,cMarginallow_new as marginAllowed,n_crforsale as nCrforsale,";
                            strSql += " cDeliveryMarginPercent_new as deliveryMarginPercent,cOwnOrdersAllowed_new as ownOrdersAllowed,cAllowOrderShortSelling_new as allowOrderShortSelling,";
                            strSql += " cAllowAutoSquareOff_new as allowAutoSquareOff,cAllowOnlySquareOff_new as allowOnlySquareOff,cMarginPercent_new as marginPercent,";
                            strSql += " cT2Percent_new as t2Percent,cStopBuying_new as stopBying,cStopSelling_new as stopSelling,nAllowpoaQty_new as nAllowpoaQty,";
                            strSql += " nStockforDelSell_new as NStockForDelSell,cDeliveryAllowed_new as deliveryAllowed,modified_by as modifiedby,modified_date as modifieddate";
                            strSql += " from  ERR_ZMST_USER_TEMP_SETTINGS ";
                            strSql += " Where (ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.CREATED + " or ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.MODIFIED + "";
                            strSql += " or ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.VALIDATED + "";
                            strSql += " or ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.AUTHORIZED + ") And ERR_ZMST_USER_TEMP_SETTINGS.Load_Date = " + objclsLDClassLibrary.gcFirmnumber + ")";
                            strSql += CLIENT_TYPE_FILTER + safeClientType + "'";

                            if (!string.IsNullOrWhiteSpace(oFEFilter.ZoneFilter) || !string.IsNullOrWhiteSpace(oFEFilter.RegionFilter))
                            {
                                strSql += FIRM_NAME_FILTER;
                                strSql += CLIENT_MAPPER_FILTER;
                            }

                            if (softProv == 0)
                            {
                                strSql += COLLATERAL_FILTER;
                            }

                            strSql = AppendClientFilters(strSql, oFEFilter, true, ZONE_FILTER);
                            break;

                        // BRANCH repeats the NEWCOLUMN union and conditions as well, dealer before
                        // zone.
                        case AldeRia.Resources.DALConstants.BRANCH:
                            strSql = " Select * from ( Select c_template_code,c_template_name,instr_template_code,nvl(marginallow_new,null) as marginAllowed,";
                            strSql += " nvl(n_crforsale,null) as nCrforsale,nvl(deliverymarginpercent_new,null) as deliveryMarginPercent,nvl(ownordersallowed_new,null) as ownOrdersAllowed,";
                            strSql += " nvl(allowordershortselling_new,null) as allowOrderShortSelling,nvl(allowautosquareoff_new,null) as allowAutoSquareOff,";
                            strSql += " nvl(allowonlysquareoff_new,null) as allowOnlySquareOff,nvl(marginpercent_new,null) as marginPercent,nvl(t2percent_new,null) as t2Percent,";
                            strSql += " nvl(stopbuying_new,null) as stopBying,nvl(stopselling_new,null) as stopSelling,nvl(nallowpoaqty,null) as nAllowpoaQty,";
                            strSql += " nvl(nstockfordelsell,null) as nStockforDelSell,nvl(deliveryallowed_new,null) as deliveryAllowed,c_modified_by as modifiedby,c_modified_date as modifieddate";
                            strSql += " from ZMST_USER_TEMP_SETTINGS ";
                            strSql += " Where (zmst_user_temp_settings.b_visible " + " = 1 Or " + " zmst_user_temp_settings.b_visible  " + "= 2" + " ) ";
                            strSql += " And ZMST_USER_TEMP_SETTINGS.Load_Date = " + objclsLDClassLibrary.gcFirmnumber + "";
                            strSql += " Union All";
                            strSql += " Select c_template_code,c_template_name,instr_template_code,cMarginallow_new as marginAllowed,n_crforsale as nCrforsale,";
                            strSql += " cDeliveryMarginPercent_new as deliveryMarginPercent,cOwnOrdersAllowed_new as ownOrdersAllowed,cAllowOrderShortSelling_new as allowOrderShortSelling,";
                            strSql += " cAllowAutoSquareOff_new as allowAutoSquareOff,cAllowOnlySquareOff_new as allowOnlySquareOff,cMarginPercent_new as marginPercent,";
                            strSql += " cT2Percent_new as t2Percent,cStopBuying_new as stopBying,cStopSelling_new as stopSelling,nAllowpoaQty_new as nAllowpoaQty,";
                            strSql += " nStockforDelSell_new as NStockForDelSell,cDeliveryAllowed_new as deliveryAllowed,modified_by as modifiedby,modified_date as modifieddate";
                            strSql += " from  ERR_ZMST_USER_TEMP_SETTINGS ";
                            strSql += " Where (ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.CREATED + " or ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.MODIFIED + "";
                            strSql += " or ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.VALIDATED + "";
                            strSql += " or ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.AUTHORIZED + ") And ERR_ZMST_USER_TEMP_SETTINGS.Load_Date = " + objclsLDClassLibrary.gcFirmnumber + ")";
                            strSql += CLIENT_TYPE_FILTER + safeClientType + "'";

                            if (!string.IsNullOrWhiteSpace(oFEFilter.ZoneFilter) || !string.IsNullOrWhiteSpace(oFEFilter.RegionFilter))
                            {
                                strSql += FIRM_NAME_FILTER;
                                strSql += CLIENT_MAPPER_FILTER;
                            }

                            if (softProv == 0)
                            {
                                strSql += COLLATERAL_FILTER;
                            }

                            strSql = AppendClientFilters(strSql, oFEFilter, true, ZONE_FILTER);
                            break;

                        // CLIENT builds the same union with one extra CLI_CODE condition in the
                        // first half, and appends the user filters with dealer after region.
                        case AldeRia.Resources.DALConstants.CLIENT:
                            strSql = " Select * from ( Select c_template_code,c_template_name,instr_template_code,nvl(marginallow_new,null) as marginAllowed,";
                            strSql += " nvl(n_crforsale,null) as nCrforsale,nvl(deliverymarginpercent_new,null) as deliveryMarginPercent,nvl(ownordersallowed_new,null) as ownOrdersAllowed,";
                            strSql += " nvl(allowordershortselling_new,null) as allowOrderShortSelling,nvl(allowautosquareoff_new,null) as allowAutoSquareOff,";
                            strSql += " nvl(allowonlysquareoff_new,null) as allowOnlySquareOff,nvl(marginpercent_new,null) as marginPercent,nvl(t2percent_new,null) as t2Percent,";
                            strSql += " nvl(stopbuying_new,null) as stopBying,nvl(stopselling_new,null) as stopSelling,nvl(nallowpoaqty,null) as nAllowpoaQty,";
                            strSql += " nvl(nstockfordelsell,null) as nStockforDelSell,nvl(deliveryallowed_new,null) as deliveryAllowed,c_modified_by as modifiedby,c_modified_date as modifieddate";
                            strSql += " from ZMST_USER_TEMP_SETTINGS ";
                            strSql += " Where (zmst_user_temp_settings.b_visible " + " = 1 Or " + " zmst_user_temp_settings.b_visible  " + "= 2" + " ) ";
                            strSql += " And CLI_CODE IN'zmst_user_temp_settings.cli_code' ";
                            strSql += " And ZMST_USER_TEMP_SETTINGS.Load_Date = " + objclsLDClassLibrary.gcFirmnumber + " ";
                            strSql += " Union All ";
                            strSql += " Select c_template_code,c_template_name,instr_template_code,cMarginallow_new as marginAllowed,n_crforsale as nCrforsale,";
                            strSql += " cDeliveryMarginPercent_new as deliveryMarginPercent,cOwnOrdersAllowed_new as ownOrdersAllowed,cAllowOrderShortSelling_new as allowOrderShortSelling,";
                            strSql += " cAllowAutoSquareOff_new as allowAutoSquareOff,cAllowOnlySquareOff_new as allowOnlySquareOff,cMarginPercent_new as marginPercent,";
                            strSql += " cT2Percent_new as t2Percent,cStopBuying_new as stopBying,cStopSelling_new as stopSelling,nAllowpoaQty_new as nAllowpoaQty,";
                            strSql += " nStockforDelSell_new as NStockForDelSell,cDeliveryAllowed_new as deliveryAllowed,modified_by as modifiedby,modified_date as modifieddate";
                            strSql += " from  ERR_ZMST_USER_TEMP_SETTINGS ";
                            strSql += " Where (ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.CREATED + " or ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.MODIFIED + "";
                            strSql += " or ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.VALIDATED + "";
                            strSql += " or ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.AUTHORIZED + ") And ERR_ZMST_USER_TEMP_SETTINGS.Load_Date = " + objclsLDClassLibrary.gcFirmnumber + ")";
                            strSql += CLIENT_TYPE_FILTER + safeClientType + "'";

                            if (!string.IsNullOrWhiteSpace(oFEFilter.ZoneFilter) || !string.IsNullOrWhiteSpace(oFEFilter.RegionFilter))
                            {
                                strSql += FIRM_NAME_FILTER;
                                strSql += CLIENT_MAPPER_FILTER;
                            }

                            if (softProv == 0)
                            {
                                strSql += COLLATERAL_FILTER;
                            }

                            strSql = AppendClientFilters(strSql, oFEFilter, false, ZONE_FILTER);
                            break;

                        // ZONE uses the same union but never adds the firm-name and client-mapper
                        // conditions, even when zone or region filters are given. Dealer comes
                        // last.
                        case AldeRia.Resources.DALConstants.ZONE:
                            strSql = " Select * from ( Select c_template_code,c_template_name,instr_template_code,nvl(marginallow_new,null) as marginAllowed,";
                            strSql += " nvl(n_crforsale,null) as nCrforsale,nvl(deliverymarginpercent_new,null) as deliveryMarginPercent,";
                            strSql += " nvl(ownordersallowed_new,null) as ownOrdersAllowed,nvl(allowordershortselling_new,null) as allowOrderShortSelling,";
                            strSql += " nvl(allowautosquareoff_new,null) as allowAutoSquareOff,nvl(allowonlysquareoff_new,null) as allowOnlySquareOff,";
                            strSql += " nvl(marginpercent_new,null) as marginPercent,nvl(t2percent_new,null) as t2Percent,nvl(stopbuying_new,null) as stopBying,";
                            strSql += " nvl(stopselling_new,null) as stopSelling,nvl(nallowpoaqty,null) as nAllowpoaQty,nvl(nstockfordelsell,null) as nStockforDelSell,";
                            strSql += " nvl(deliveryallowed_new,null) as deliveryAllowed,c_modified_by as modifiedby,c_modified_date as modifieddate";
                            strSql += " from ZMST_USER_TEMP_SETTINGS ";
                            strSql += " Where (zmst_user_temp_settings.b_visible " + " = 1 Or " + " zmst_user_temp_settings.b_visible  " + "= 2" + " ) ";
                            strSql += " And ZMST_USER_TEMP_SETTINGS.Load_Date = " + objclsLDClassLibrary.gcFirmnumber + "";
                            strSql += " Union All";
                            strSql += " Select c_template_code,c_template_name,instr_template_code,cMarginallow_new as marginAllowed,n_crforsale as nCrforsale,";
                            strSql += " cDeliveryMarginPercent_new as deliveryMarginPercent,cOwnOrdersAllowed_new as ownOrdersAllowed,cAllowOrderShortSelling_new as allowOrderShortSelling,";
                            strSql += " cAllowAutoSquareOff_new as allowAutoSquareOff,cAllowOnlySquareOff_new as allowOnlySquareOff,cMarginPercent_new as marginPercent,";
                            strSql += " cT2Percent_new as t2Percent,cStopBuying_new as stopBying,cStopSelling_new as stopSelling,nAllowpoaQty_new as nAllowpoaQty,";
                            strSql += " nStockforDelSell_new as NStockForDelSell,cDeliveryAllowed_new as deliveryAllowed,modified_by as modifiedby,modified_date as modifieddate";
                            strSql += " from  ERR_ZMST_USER_TEMP_SETTINGS ";
                            strSql += " Where (ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.CREATED + " or ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.MODIFIED + "";
                            strSql += " or ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.VALIDATED + "";
                            strSql += " or ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.AUTHORIZED + ") And ERR_ZMST_USER_TEMP_SETTINGS.Load_Date = " + objclsLDClassLibrary.gcFirmnumber + ")";
                            strSql += CLIENT_TYPE_FILTER + safeClientType + "'";

                            if (softProv == 0)
                            {
                                strSql += COLLATERAL_FILTER;
                            }

                            strSql = AppendClientFilters(strSql, oFEFilter, false, ZONE_FILTER);
                            break;

                        // REGION matches ZONE, except that the zone list uses the unprefixed
                        // CLI_POA_ZONE column through POA_ZONE_FILTER.
                        case AldeRia.Resources.DALConstants.REGION:
                            strSql = " Select * from ( Select c_template_code,c_template_name,instr_template_code,nvl(marginallow_new,null) as marginAllowed,";
                            strSql += " nvl(n_crforsale,null) as nCrforsale,nvl(deliverymarginpercent_new,null) as deliveryMarginPercent,";
                            strSql += " nvl(ownordersallowed_new,null) as ownOrdersAllowed,nvl(allowordershortselling_new,null) as allowOrderShortSelling,";
                            strSql += " nvl(allowautosquareoff_new,null) as allowAutoSquareOff,nvl(allowonlysquareoff_new,null) as allowOnlySquareOff,";
                            strSql += " nvl(marginpercent_new,null) as marginPercent,nvl(t2percent_new,null) as t2Percent,nvl(stopbuying_new,null) as stopBying,";
                            strSql += " nvl(stopselling_new,null) as stopSelling,nvl(nallowpoaqty,null) as nAllowpoaQty,nvl(nstockfordelsell,null) as nStockforDelSell,";
                            strSql += " nvl(deliveryallowed_new,null) as deliveryAllowed,c_modified_by as modifiedby,c_modified_date as modifieddate";
                            strSql += " from ZMST_USER_TEMP_SETTINGS ";
                            strSql += " Where (zmst_user_temp_settings.b_visible " + " = 1 Or " + " zmst_user_temp_settings.b_visible  " + "= 2" + " ) ";
                            strSql += " And ZMST_USER_TEMP_SETTINGS.Load_Date = " + objclsLDClassLibrary.gcFirmnumber + "";
                            strSql += " Union All";
                            strSql += " Select c_template_code,c_template_name,instr_template_code,cMarginallow_new as marginAllowed,n_crforsale as nCrforsale,";
                            strSql += " cDeliveryMarginPercent_new as deliveryMarginPercent,cOwnOrdersAllowed_new as ownOrdersAllowed,cAllowOrderShortSelling_new as allowOrderShortSelling,";
                            strSql += " cAllowAutoSquareOff_new as allowAutoSquareOff,cAllowOnlySquareOff_new as allowOnlySquareOff,cMarginPercent_new as marginPercent,";
                            strSql += " cT2Percent_new as t2Percent,cStopBuying_new as stopBying,cStopSelling_new as stopSelling,nAllowpoaQty_new as nAllowpoaQty,";
                            strSql += " nStockforDelSell_new as NStockForDelSell,cDeliveryAllowed_new as deliveryAllowed,modified_by as modifiedby,modified_date as modifieddate";
                            strSql += " from  ERR_ZMST_USER_TEMP_SETTINGS ";
                            strSql += " Where (ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.CREATED + " or ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.MODIFIED + "";
                            strSql += " or ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.VALIDATED + "";
                            strSql += " or ERR_ZMST_USER_TEMP_SETTINGS.c_action_code = " + AldeRia.Resources.DALConstants.AUTHORIZED + ") And ERR_ZMST_USER_TEMP_SETTINGS.Load_Date = " + objclsLDClassLibrary.gcFirmnumber + ")";
                            strSql += CLIENT_TYPE_FILTER + safeClientType + "'";

                            if (softProv == 0)
                            {
                                strSql += COLLATERAL_FILTER;
                            }

                            strSql = AppendClientFilters(strSql, oFEFilter, false, POA_ZONE_FILTER);
                            break;
                    }

                    // Runs inside the loop, once per entry: each pass creates a new adapter on
                    // gcConn, stores it in the helper, and Fill appends to dtTempData. An entry
                    // that matches no case runs whatever strSql holds from the previous pass, or
                    // an empty string on the first pass.
                    objclsLDClassLibrary.moDataadapter = new OracleDataAdapter(strSql, objclsLDClassLibrary.gcConn);
                    int i = objclsLDClassLibrary.moDataadapter.Fill(dtTempData);
                }
                if (objclsLDClassLibrary.gcConn.State.Equals(ConnectionState.Open))
                {
                    objclsLDClassLibrary.gcConn.Close();
                }
                // The success message is CONST_SUCCESS_MSG followed by the total row count over
                // all entries. For example, entries returning 2, 0 and 5 rows give the constant
                // followed by 7.
                objclsLDClassLibrary.gcErrormessage = dbStrings.CONST_SUCCESS_MSG + dtTempData.Rows.Count;
                return dtTempData;
            }
            catch (Exception ex)
            {
                // On failure, the message, the method name and any stack-trace tail found after
                // "line" go into gcErrormessage. They are logged with the SQL of the failing pass,
                // then the connection is closed and null returned.
                string excetpionPath = string.Empty;
                if (Regex.IsMatch(ex.StackTrace, "line.."))
                {
                    if (Regex.Match(ex.StackTrace, "line..").Index > 0)
                    {
                        excetpionPath = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line..", 0) + 6));
                    }
                }

                objclsLDClassLibrary.gcErrormessage = dbStrings.CONST_FAIL_MSG + ex.Message + System.Environment.NewLine + dbStrings.LINE_NUMBER + System.Reflection.MethodBase.GetCurrentMethod().Name + dbStrings.Manually_Number + excetpionPath;
                // The log call records the FrontEndPreferenceAccess area, the stack trace, the
                // composed message, the firm number, a resource message and the SQL text.
                objclsLDClassLibrary.WriteToErrorLog(eLogMaster.FrontEndPreferenceAccess.ToString(), ex.StackTrace, objclsLDClassLibrary.gcErrormessage, objclsLDClassLibrary.gcFirmnumber, Resources.LdDalCommonResource.Message_DalLoadData, strSql);
                if (objclsLDClassLibrary.gcConn.State.Equals(ConnectionState.Open))
                {
                    objclsLDClassLibrary.gcConn.Close();
                }
                return null;
            }

        }

        /// <summary>
        /// Appends the optional filters in a fixed order: family (or sub-family when family is
        /// blank), branch, dealer when dealerBeforeZone is true, zone with the given clause,
        /// region, then dealer when it is false. With BranchFilter "B1", DealerFilter "D1,D2" and
        /// dealerBeforeZone false, the text gains " And ZMST_USER_PREF_SETTINGS.CLI_POA_BRANCH_CODE
        /// IN ('B1')" and then " And ZMST_USER_PREF_SETTINGS.CLI_POA_DEALER_CODE IN ('D1','D2')".
        /// </summary>
        private static string AppendClientFilters(string strSql, Model.FEFilterParam oFEFilter, bool dealerBeforeZone, string zoneFilter)
        {
            if (!string.IsNullOrWhiteSpace(oFEFilter.FamilyFilter))
                strSql = AppendInFilter(strSql, FAMILY_FILTER, oFEFilter.FamilyFilter);
            else
                strSql = AppendInFilter(strSql, SUB_FAMILY_FILTER, oFEFilter.SubFamilyFilter);
            strSql = AppendInFilter(strSql, BRANCH_FILTER, oFEFilter.BranchFilter);
            // dealerBeforeZone only moves the dealer term within the AND chain; it never adds or
            // removes one, so the order changes only the text.
            if (dealerBeforeZone)
                strSql = AppendInFilter(strSql, DEALER_FILTER, oFEFilter.DealerFilter);
            strSql = AppendInFilter(strSql, zoneFilter, oFEFilter.ZoneFilter);
            strSql = AppendInFilter(strSql, REGION_FILTER, oFEFilter.RegionFilter);
            if (!dealerBeforeZone)
                strSql = AppendInFilter(strSql, DEALER_FILTER, oFEFilter.DealerFilter);
            return strSql;
        }

        /// <summary>
        /// Returns strSql unchanged for null, empty or whitespace values. Otherwise it doubles
        /// apostrophes and turns each comma into "','": "N1,O'K" becomes "N1','O''K", and the
        /// result ends with IN ('N1','O''K'). Spaces are kept, so "A, B" gives the value ' B'.
        /// </summary>
        private static string AppendInFilter(string strSql, string filterClause, string filterValue)
        {
            if (string.IsNullOrWhiteSpace(filterValue))
                return strSql;
            string safeValue = filterValue.Replace("'", "''");
            if (safeValue.Contains(","))
                return strSql + filterClause + safeValue.Replace(",", "','") + "')";
            else
                return strSql + filterClause + safeValue + "')";
        }

        /// <summary>
        /// Doubles apostrophes and passes null through as null. SaveData uses it for the template
        /// code in its existence checks.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Binds the 17 model values as p0 to p16, in the same order as the insert's column list in
        /// SaveData: marginAllowed is p0 for marginallow_new, and instrTemplateCode is p16 for
        /// instr_template_code. Null values become DBNull.Value, stored as NULL. Names and
        /// positions agree, so the binding matches whether the command binds by name or by
        /// position.
        /// </summary>
        private static void AddTemplateParameters(System.Data.Common.DbCommand cmd, Model.ModFEPreferenceDetails m)
        {
            object[] values =
            {
                m.marginAllowed, m.nCrforsale, m.deliveryMarginPercent, m.ownOrdersAllowed, m.allowOrderShortSelling,
                m.allowAutoSquareOff, m.allowOnlySquareOff, m.marginPercent, m.t2Percent, m.stopBying,
                m.stopSelling, m.nAllowpoaQty, m.nStockforDelSell, m.deliveryAllowed, m.cTemplateCode,
                m.cTemplateName, m.instrTemplateCode
            };
            // The index both names the parameter and fixes its position. Adding, removing or
            // reordering an entry shifts every later placeholder.
            for (int i = 0; i < values.Length; i++)
            {
                cmd.Parameters.Add(new OracleParameter("p" + i, values[i] ?? DBNull.Value));
            }
        }

        /// <summary>
        /// Uploads the file, runs the stored procedure named by dbStrings.proc_fe_preference with
        /// the file name, and returns dbStrings.SUCCESS or throws. An upload error reported in
        /// gcErrormessage is thrown as a plain Exception before the try, so on that path the helper
        /// connection is not killed here.
        /// </summary>
        public string InsertPreferenceDetails(string filePath, string fileName, Model.GetDirPath tcOutputlocation)
        {
            string ftpFilePath = DBConnection.Initconnection(objModUser, objclsLDClassLibrary, "");
            // The upload path comes from the FE_DATA_INSERT_STORED_PROC format, with filePath and
            // fileName as arguments. fileName is passed again as the name used on the server.
            WebRequestput.Serverfileupload("", string.Format(dbStrings.FE_DATA_INSERT_STORED_PROC, filePath, fileName), fileName, objclsLDClassLibrary);
            vserr = objclsLDClassLibrary.gcErrormessage;
            if (ErrorHelper.HasError(vserr))
            {
                throw new Exception(vserr);
            }

            Microsoft.Practices.EnterpriseLibrary.Data.Database dbauthor;
            System.Data.Common.DbCommand dbCmd = null;
            Oracle.ManagedDataAccess.Client.OracleConnection Conn = new Oracle.ManagedDataAccess.Client.OracleConnection();
            string strFlag = string.Empty;
            try
            {
                // Connection string built from the user's data source, user name and password. The
                // procedure therefore runs on its own GenericDatabase, not on db or gcConn.
                string strTemp = string.Format(dbStrings.DBCONNSTRING, objModUser.DataString, objModUser.UserName, objModUser.Password);
                dbauthor = new Microsoft.Practices.EnterpriseLibrary.Data.GenericDatabase(strTemp, Oracle.ManagedDataAccess.Client.OracleClientFactory.Instance);
                dbCmd = dbauthor.GetStoredProcCommand(dbStrings.proc_fe_preference);
                // The output parameter named by C_CHRERR holds up to 1000 characters and receives
                // the procedure's result text. pvs_filename is the only input.
                dbauthor.AddOutParameter(dbCmd, dbStrings.C_CHRERR, System.Data.DbType.String, 1000);
                dbauthor.AddInParameter(dbCmd, "pvs_filename", System.Data.DbType.String, fileName);

                int recordAffected = dbauthor.ExecuteNonQuery(dbCmd);
                strFlag = Convert.ToString(dbauthor.GetParameterValue(dbCmd, dbStrings.C_CHRERR));
                // Success requires CONST_SUCCESS_MSG within the first three characters of the
                // output text. Otherwise the text itself is thrown as a FaultException, which the
                // OracleException catch does not intercept. An empty or shorter output makes
                // Substring throw ArgumentOutOfRangeException.
                if (strFlag.Substring(0, 3).Contains(dbStrings.CONST_SUCCESS_MSG))
                {
                    strFlag = dbStrings.SUCCESS;
                }
                else
                {
                    throw new FaultException(strFlag);
                }

                return strFlag;

            }
            catch (OracleException e)
            {
                // Oracle error numbers listed here map to dbStrings messages. Number 28002, 6550
                // without ORA-20001, and any other number keep the driver message. The 1014 test
                // also accepts ErrorCode 1090.
                if (e.Number == 19)
                {
                    throw new FaultException(dbStrings.DBCONN_ERR_DATABASE_FULL);
                }
                else if (e.Number == 1005)
                {
                    throw new FaultException(dbStrings.DBCONN_ERR_NULL_PASSWORD);
                }
                else if (e.Number == 1014 || e.ErrorCode == 1090)
                {
                    throw new FaultException(dbStrings.DBCONN_ERR_POOL_ERRORS);
                }
                else if (e.Number == 1017)
                {
                    throw new FaultException(dbStrings.DBCONN_ERR_INVALID_CRED); // An invalid username or password was entered when attempting to connect to the database.
                }
                else if (e.Number == 1033)
                {
                    throw new FaultException(dbStrings.DBCONN_ERR_INIT_ERRORS);
                }
                else if (e.Number == 1045)
                {
                    throw new FaultException(dbStrings.DBCONN_ERR_NO_CREATE_PRIV);
                }
                else if (e.Number == 1925)
                {
                    throw new FaultException(dbStrings.DBCONN_ERR_NO_QUOTA);
                }
                else if (e.Number == 12154)
                {
                    throw new FaultException(dbStrings.DBCONN_ERR_INVALID_TNSNAME);
                }
                else if (e.Number == 12203)
                {
                    throw new FaultException(dbStrings.DBCONN_ERR_INACTIVE_OR_RESTRICTED);
                }
                else if (e.Number == 28000)
                {
                    throw new FaultException(dbStrings.DBCONN_ERR_ACCOUNT_LOCKED);
                }
                else if (e.Number == 28001)
                {
                    throw new FaultException(dbStrings.DBCONN_ERR_EXPIRED_PASS_IS);
                }
                else if (e.Number == 28002)
                {
                    throw new FaultException(e.Message);
                }
                else if (e.Number == 6550)
                {
                    // A 6550 error whose message carries ORA-20001 is reported with TC_AUTH_ERROR.
                    if (e.Message.Contains("ORA-20001"))
                    {
                        throw new FaultException(dbStrings.TC_AUTH_ERROR);
                    }
                    else
                    {
                        throw new FaultException(e.Message);
                    }
                }
                else
                {
                    throw new FaultException(e.Message);
                }
            }
            finally
            {
                // Disposes the command and kills the helper connection after success and after
                // every FaultException thrown above.
                if ((dbCmd != null))
                {
                    dbCmd.Dispose();
                }
                if ((Conn.State == System.Data.ConnectionState.Open))
                {
                    Conn.Close();
                }

                DBConnection.Kill(objclsLDClassLibrary);
            }
        }

        /// <summary>
        /// Journals the action, then acts on UserAction. "C" inserts a template unless its code
        /// exists, "M" replaces the row or inserts it, and any other value, null included, deletes
        /// by code. The result is DupTempExists when a create found a duplicate, CONST_SUCCESS_MSG
        /// when the helper's gcErrormessage equals it after the write, and an empty string
        /// otherwise. The helper connection is killed in every case.
        /// </summary>
        public string SaveData(Model.ModFEPreferenceDetails modTempSetting, string UserAction)
        {
            string strerr = string.Empty;
            string strSql = string.Empty;
            System.Data.Common.DbCommand p_SqlServerCmd = null;
            System.Data.Common.DbCommand deleteCmd = null;
            // Journal code passed unchanged to OptionHistory.
            int jrnlCode = 2642;
            try
            {
                // Journal text is TEMP_CODE, the template code, Action and the user action,
                // concatenated in that order.
                string strJrnlMsg = dbStrings.TEMP_CODE + modTempSetting.cTemplateCode + dbStrings.Action + UserAction;
                dalLDClassLibrary objCommDLL = new dalLDClassLibrary(objModUser);
                // Written before any check, so duplicates and failed writes are still journaled.
                // An exception here stops the method before any template change.
                objCommDLL.OptionHistory(dbStrings.EXCHANGE_Temp, strJrnlMsg, jrnlCode, dbStrings.TableName, "", "", 0, true, 1);

                if (UserAction == "C")
                {
                    // Existence check with the escaped code in a literal. The lookup runs on a new
                    // dalLDClassLibrary, while the error check reads this object's helper.
                    strSql = " Select * from Zmst_user_temp_settings Where  " + " c_template_code =  " + "'" + EscapeSql(modTempSetting.cTemplateCode) + "'";

                    DataTable tempData = new dalLDClassLibrary(objModUser).LD_DataTable(strSql, true);
                    vserr = objclsLDClassLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(vserr))
                    {
                        throw new Exception(vserr);
                    }

                    // A duplicate sets strerr and builds no command, which skips the execute step
                    // below.
                    if (tempData.Rows.Count > 0)
                    {
                        strerr = dbStrings.DupTempExists;
                    }
                    else
                    {
                        strSql = " Insert Into Zmst_user_temp_settings" + " (";
                        strSql += " marginallow_new,n_crforsale,deliverymarginpercent_new,ownordersallowed_new,allowordershortselling_new," + " allowautosquareoff_new,allowonlysquareoff_new,marginpercent_new,t2percent_new,stopbuying_new,";
                        strSql += " stopselling_new,nallowpoaqty,nstockfordelsell,deliveryallowed_new,c_template_code,c_template_name,instr_template_code" + " )";
                        // Placeholders :p0 to :p16 line up with the 17 columns above and with the
                        // values added by AddTemplateParameters.
                        strSql = strSql + " Values" + " ( :p0,:p1,:p2,:p3,:p4,";
                        strSql = strSql + ":p5,:p6,:p7,:p8,:p9,";
                        strSql = strSql + ":p10,:p11,:p12,:p13,:p14,";
                        strSql = strSql + ":p15,:p16)";
                        p_SqlServerCmd = db.GetSqlStringCommand(strSql);
                        AddTemplateParameters(p_SqlServerCmd, modTempSetting);
                    }
                }
                else if (UserAction == "M")
                {
                    strSql = " Select * from Zmst_user_temp_settings Where  " + " c_template_code =  " + "'" + EscapeSql(modTempSetting.cTemplateCode) + "'";
                    DataTable tempData = new dalLDClassLibrary(objModUser).LD_DataTable(strSql, true);
                    vserr = objclsLDClassLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(vserr))
                    {
                        throw new Exception(vserr);
                    }

                    // A modify is done as delete then insert. Both run in one transaction, so the
                    // template is kept if the insert then fails. A
                    // missing template is simply inserted.
                    if (tempData.Rows.Count > 0)
                    {
                        // Delete keyed on :p0, bound to the template code. deleteCmd keeps this
                        // command while p_SqlServerCmd moves on to the insert.
                        strSql = " Delete from Zmst_user_temp_settings Where  " + " c_template_code =  :p0";
                        p_SqlServerCmd = db.GetSqlStringCommand(strSql);
                        p_SqlServerCmd.Parameters.Add(new OracleParameter("p0", (object)modTempSetting.cTemplateCode ?? DBNull.Value));
                        deleteCmd = p_SqlServerCmd;
                    }

                    strSql = " Insert Into Zmst_user_temp_settings" + " (";
                    strSql += " marginallow_new,n_crforsale,deliverymarginpercent_new,ownordersallowed_new,allowordershortselling_new," + " allowautosquareoff_new,allowonlysquareoff_new,marginpercent_new,t2percent_new,stopbuying_new,";
                    strSql += " stopselling_new,nallowpoaqty,nstockfordelsell,deliveryallowed_new,c_template_code,c_template_name,instr_template_code" + " )";
                    strSql = strSql + " Values" + " ( :p0,:p1,:p2,:p3,:p4,";
                    strSql = strSql + ":p5,:p6,:p7,:p8,:p9,";
                    strSql = strSql + ":p10,:p11,:p12,:p13,:p14,";
                    strSql = strSql + ":p15,:p16)";
                    p_SqlServerCmd = db.GetSqlStringCommand(strSql);
                    AddTemplateParameters(p_SqlServerCmd, modTempSetting);
                }
                else
                {
                    // Delete for any other action. A null code is bound as DBNull.Value, and
                    // "c_template_code = NULL" matches no row in SQL.
                    strSql = " Delete from Zmst_user_temp_settings Where  " + " c_template_code =  :p0";
                    p_SqlServerCmd = db.GetSqlStringCommand(strSql);
                    p_SqlServerCmd.Parameters.Add(new OracleParameter("p0", (object)modTempSetting.cTemplateCode ?? DBNull.Value));
                }

                if (string.IsNullOrWhiteSpace(strerr))
                {
                    // The replace path opens its own connection and transaction and runs both
                    // commands on it. If either command throws, the transaction is disposed
                    // without Commit, which rolls it back.
                    if (deleteCmd != null)
                    {
                        using (System.Data.Common.DbConnection conn = db.CreateConnection())
                        {
                            conn.Open();
                            using (System.Data.Common.DbTransaction tran = conn.BeginTransaction())
                            {
                                db.ExecuteNonQuery(deleteCmd, tran);
                                db.ExecuteNonQuery(p_SqlServerCmd, tran);
                                tran.Commit();
                            }
                        }
                    }
                    else
                    {
                        // Create, the plain insert in "M", and delete each run as a single
                        // statement without a transaction.
                        db.ExecuteNonQuery(p_SqlServerCmd);
                    }
                    // Reads the helper's gcErrormessage after the write. Error text is thrown;
                    // exactly CONST_SUCCESS_MSG becomes the return value.
                    vserr = objclsLDClassLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(vserr))
                    {
                        throw new Exception(vserr);
                    }
                    else if (vserr == dbStrings.CONST_SUCCESS_MSG)
                    {
                        strerr = dbStrings.CONST_SUCCESS_MSG;
                    }
                }
                return strerr;
            }
            finally
            {
                // Runs after a return or an exception, the duplicate case included.
                DBConnection.Kill(objclsLDClassLibrary);
            }
        }

        /// <summary>
        /// Lists templates from zmst_user_pref_templates and zmst_user_temp_settings with columns
        /// Code, Template Code, Template Name and Family Code. Code joins the template code with
        /// '-' to the code again for the first table and to the name for the second, e.g. T1-T1 and
        /// T1-Alpha. A template in both tables therefore appears twice unless its name equals its
        /// code, because UNION removes only rows identical in all four columns.
        /// </summary>
        public DataSet GetFrontendTempData()
        {
            DataSet TempData = new DataSet();
            System.Data.Common.DbCommand p_SqlServerCmd = null;
            string strCmdTxt = string.Empty;
            try
            {
                strCmdTxt = " Select Concat(c_template_code ,'-'|| c_template_code ) Code,(c_template_code) As \"Template Code\",(c_template_name) As \"Template Name\",instr_template_code As \"Family Code\" ";
                strCmdTxt += " From zmst_user_pref_templates ";
                strCmdTxt += " union";
                strCmdTxt += " Select Concat(c_template_code,'-'|| c_template_name ) Code, (c_template_code) As \"Template Code\",(c_template_name) As \"Template Name\",instr_template_code As \"Family Code\" ";
                strCmdTxt += " From zmst_user_temp_settings ";

                p_SqlServerCmd = db.GetSqlStringCommand(strCmdTxt);
                // ExecuteDataSet returns a new DataSet, replacing the empty one created above.
                // Query errors propagate after the finally block disposes the command.
                TempData = db.ExecuteDataSet(p_SqlServerCmd);
            }
            finally
            {
                if ((p_SqlServerCmd != null))
                {
                    p_SqlServerCmd.Dispose();
                }
            }
            return TempData;
        }
    }
}
