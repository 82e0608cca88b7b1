/*
 * Reads and writes front-end preference templates for one user through two data paths. The first
 * is the oLdclslib helper, whose connection gcConn and message text gcErrormessage carry state
 * between calls. The second is the odatabase object built for the same user. getPreferenceData
 * joins query fragments chosen by client type and filter values, fills a DataTable, and signals
 * failure by returning null with the reason in gcErrormessage; the other methods throw
 * FaultException or Exception instead. SaveData journals the action first and then inserts,
 * replaces or deletes a template row, while InsertPreferenceDetails uploads a file before a stored
 * procedure processes it by name.
 */
using System;
using System.Data;
using System.Data.Common;
using System.ServiceModel;
using System.Text.RegularExpressions;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public class DALFrontEndPreference
    {
        /// <summary>
        /// Holds the last error text copied from oLdclslib.gcErrormessage. Each method that reads
        /// it overwrites it right before testing it, so it only reflects the most recent check.
        /// </summary>
        string errormessage;
        /// <summary>
        /// Database object for the user, built once in the constructor. SaveData and
        /// GetFrontendTempData run their commands through it rather than through the helper's
        /// gcConn.
        /// </summary>
        Database odatabase;
        /// <summary>
        /// Helper that holds the connection gcConn, the adapter moDataadapter, the firm number
        /// gcFirmnumber and the message text gcErrormessage. One instance is shared by every method
        /// of this object, so calls on the same object share that state.
        /// </summary>
        ldclasslibrary oLdclslib = null;

        /// <summary>
        /// User whose credentials feed both the helper connection and odatabase.
        /// InsertPreferenceDetails also reads DataString, UserName and Password from it to build a
        /// separate database object.
        /// </summary>
        modUser moduser = null;

        /// <summary>
        /// Initializes the helper connection before asking DBHelper for the database object, so
        /// both exist once construction ends. getPreferenceData depends on gcConn being open
        /// already, since it never calls Initconnection itself.
        /// </summary>
        public DALFrontEndPreference(modUser currUser)
        {
            oLdclslib = new ldclasslibrary();
            moduser = currUser;
            DBConnection.Initconnection(currUser, oLdclslib, "");
            odatabase = DBHelper.GetDatabase(moduser);
        }

        /// <summary>
        /// Converts any value to text and doubles each apostrophe, so a value placed between single
        /// quotes stays one literal: O'Neil becomes O''Neil. Convert.ToString gives an empty string
        /// for null, so a missing value becomes '' in the SQL. Numbers and dates are formatted with
        /// the current culture.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Runs the instrument template code query on the helper connection and returns its rows.
        /// Initconnection runs again on each call, and DBConnection.Kill in finally runs whether
        /// the query succeeds or fails. Every failure, including the FaultException thrown for a
        /// reported helper error, is rewrapped as a new FaultException that carries only the
        /// message text.
        /// </summary>
        public DataTable getInstrumentTempCode()
        {
            DataTable dtResult = null;
            try
            {
                string strFirmNumber = DBConnection.Initconnection(this.moduser, this.oLdclslib, "");

                string strSQL = STQueryMst.FrontEnd.getInstrumentTempCodeQuery;
                dtResult = this.oLdclslib.Ld_Datatable(strSQL);
                // Errors from Ld_Datatable are checked through gcErrormessage right after the
                // call. An error becomes a FaultException, which the catch below wraps again.
                errormessage = this.oLdclslib.gcErrormessage;
                if (ErrorHelper.HasError(errormessage))
                    throw new FaultException(errormessage);
            }
            catch (Exception ex)
            {
                throw new FaultException(ex.Message);
            }
            finally
            {
                DBConnection.Kill(oLdclslib);
            }
            // Returns whatever Ld_Datatable produced when no error was reported and no exception
            // escaped.
            return dtResult;
        }
        /// <summary>
        /// Builds one SELECT for the requested client type and filters, then fills a new DataTable
        /// from it on the helper connection. clientType is split on ';' and each entry is matched
        /// upper-cased against INSTITUTION, INST-AUTO, PMS and BROKER. Each match assigns
        /// strGetBuySell afresh, so with "PMS;BROKER" only the BROKER query runs. Failure returns
        /// null with the reason in gcErrormessage.
        /// </summary>
        public DataTable getPreferenceData(Model.FEFilterParam oFEFilter)
        {
            DataTable dtResult = new DataTable();
            string strGetBuySell = string.Empty;
            // IgnoreSoftProv is read once. Only the value 0 adds the soft provision fragment; any
            // other value, such as 1, leaves it out in every branch.
            int ignoreSoftProv = oFEFilter.IgnoreSoftProv;
            try
            {
                // This method never opens the connection. A gcConn that is not Open ends the call
                // with null and the login error text from STSqlMst, and the connection is left as
                // it is.
                if (oLdclslib.gcConn.State != ConnectionState.Open)
                {
                    oLdclslib.gcErrormessage = STSqlMst.LoadErrormasg.errorlogin;
                    return null;
                }
                // A 32-bit process on a 64-bit operating system is refused before any SQL is
                // built: the message is set, the connection closed if open, and null returned.
                if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess == false)
                {
                    oLdclslib.gcErrormessage = STSqlMst.LoadErrormasg.errorBitext;
                    if (this.oLdclslib.gcConn.State == ConnectionState.Open)
                    {
                        this.oLdclslib.gcConn.Close();
                    }
                    return null;
                }

                // Split keeps empty entries, so "PMS;" yields "PMS" and "", and the empty one
                // matches no case. A null clientType throws here, ends in the catch block and
                // returns null.
                string[] sClientAllowed = oFEFilter.clientType.Split(';');
                foreach (string cliID in sClientAllowed)
                {
                    // ToUpper makes the match case-insensitive, so "broker" and "Broker" both
                    // select the BROKER branch. When no entry matches, strGetBuySell stays the
                    // empty string set at the start.
                    switch (cliID.ToUpper())
                    {

                        // INSTITUTION query: the getPreferenceDataQuery head, then the main
                        // fragment, A1 to A11, AM, AJ, JE, AL and DP, and the A1 to A5 join
                        // fragments. The SQL is the plain concatenation of these strings, so the
                        // order of the appends is the order of the text.
                        case "INSTITUTION":
                            strGetBuySell = STQueryMst.FrontEnd.getPreferenceDataQuery;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteMain;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA1;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA2;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA3;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA4;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA5;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA6;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA7;

                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA8;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA9;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA10;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA11;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteAM;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteAJ;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteJE;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteAL;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteDP;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA1Join;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA2Join;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA3Join;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA4Join;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA5Join;

                            // The branch, sub-branch, branch mapping and count fragments are added
                            // exactly when a zone or region filter is present, which is also when
                            // the zone or region IN conditions are appended further down.
                            if (!string.IsNullOrEmpty(oFEFilter.ZoneFilter) || !string.IsNullOrEmpty(oFEFilter.RegionFilter))
                            {
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteBranch;
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteSBranch;
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteBranchMapping;
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteSMBranch;
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteSMCnt;
                            }
                            // Zone and region fragments are added unconditionally here and in PMS
                            // and BROKER; INST-AUTO leaves them out.
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteSMZone;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteSMRegion;
                            // The soft provision fragment joins the query only when IgnoreSoftProv
                            // is 0.
                            if (ignoreSoftProv == 0)
                            {
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteSoftProvision;
                            }
                            // gcFirmnumber from the helper is spliced between the two Softmain
                            // fragments as raw text, without going through EscapeSql.
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteSoftmain + oLdclslib.gcFirmnumber + STQueryMst.FrontEnd.contractNoteSoftmain1;
                            // Family and sub-family filters exclude each other: a non-empty
                            // FamilyFilter wins and SubFamilyFilter is ignored even when both are
                            // set. Example: "F1,O'K" escapes to "F1,O''K", the comma replace gives
                            // "F1','O''K", and the closing "')" completes the list, so the
                            // appended text ends with F1','O''K'). DipFamfilter supplies the text
                            // before the first value.
                            if (!string.IsNullOrEmpty(oFEFilter.FamilyFilter))
                            {
                               // Both branches give the same text when there is no comma, because
                               // Replace then changes nothing. A space after a comma is kept, so
                               // "A, B" yields the value ' B' with a leading space.
                               if (oFEFilter.FamilyFilter.Contains(","))
                                strGetBuySell += STQueryMst.FrontEnd.DipFamfilter + EscapeSql(oFEFilter.FamilyFilter).Replace(",", "','") + "')";
                               else
                                strGetBuySell += STQueryMst.FrontEnd.DipFamfilter + EscapeSql(oFEFilter.FamilyFilter) + "')";
                            }
                            else if (!string.IsNullOrEmpty(oFEFilter.SubFamilyFilter))
                            {
                                if (oFEFilter.SubFamilyFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.DipsubFamfilter + EscapeSql(oFEFilter.SubFamilyFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.DipsubFamfilter + EscapeSql(oFEFilter.SubFamilyFilter) + "')";

                            }
                            // Branch, zone, region and dealer filters below follow the same
                            // comma-list pattern. Each is applied independently whenever its value
                            // is non-empty.
                            if (!string.IsNullOrEmpty(oFEFilter.BranchFilter))
                            {
                                if (oFEFilter.BranchFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.DipBranchfilter + EscapeSql(oFEFilter.BranchFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.DipBranchfilter + EscapeSql(oFEFilter.BranchFilter) + "')";
                            }
                            if (!string.IsNullOrEmpty(oFEFilter.ZoneFilter))
                            {
                                if (oFEFilter.ZoneFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.DipZonefilter + EscapeSql(oFEFilter.ZoneFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.DipZonefilter + EscapeSql(oFEFilter.ZoneFilter) + "')";
                            }
                            if (!string.IsNullOrEmpty(oFEFilter.RegionFilter))
                            {
                                if (oFEFilter.RegionFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.DipRegionfilter + EscapeSql(oFEFilter.RegionFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.DipRegionfilter + EscapeSql(oFEFilter.RegionFilter) + "')";
                            }
                            // The dealer filter is appended last. In every client-type branch the
                            // order is family or sub-family, then branch, zone, region and dealer.
                            if (!string.IsNullOrEmpty(oFEFilter.DealerFilter))
                            {
                                if (oFEFilter.DealerFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.dlrFilter + EscapeSql(oFEFilter.DealerFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.dlrFilter + EscapeSql(oFEFilter.DealerFilter) + "')";
                            }
                            break;
                        // INST-AUTO query: the preferenceauto head, with contractNoteAny in place
                        // of A1 and A2. It has no A8 to A11, DP, A1Join or A2Join fragments, and
                        // no zone or region fragments. After the soft-main pair it adds the Auto
                        // pair around gcFirmnumber, and the filters follow in the same order as
                        // INSTITUTION.
                        case "INST-AUTO":
                            strGetBuySell = STQueryMst.FrontEnd.preferenceauto;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteMain;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteAny;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA3;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA4;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA5;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA6;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA7;

                            strGetBuySell += STQueryMst.FrontEnd.contractNoteAM;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteAJ;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteJE;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteAL;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA3Join;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA4Join;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA5Join;

                            // Same zone-or-region condition as INSTITUTION for the branch mapping
                            // fragments.
                            if (!string.IsNullOrEmpty(oFEFilter.ZoneFilter) || !string.IsNullOrEmpty(oFEFilter.RegionFilter))
                            {

                                strGetBuySell += STQueryMst.FrontEnd.contractNoteBranch;
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteSBranch;
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteBranchMapping;
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteSMBranch;
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteSMCnt;
                            }
                            if (ignoreSoftProv == 0)
                            {
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteSoftProvision;
                            }
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteSoftmain + oLdclslib.gcFirmnumber + STQueryMst.FrontEnd.contractNoteSoftmain1;
                            // The Auto fragments embed gcFirmnumber unescaped, in the same way as
                            // the soft-main pair.
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteAuto + oLdclslib.gcFirmnumber + STQueryMst.FrontEnd.contractNoteAuto1;
                            if (!string.IsNullOrEmpty(oFEFilter.FamilyFilter))
                            {
                                if (oFEFilter.FamilyFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.DipFamfilter + EscapeSql(oFEFilter.FamilyFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.DipFamfilter + EscapeSql(oFEFilter.FamilyFilter) + "')";
                            }
                            else if (!string.IsNullOrEmpty(oFEFilter.SubFamilyFilter))
                            {
                                if (oFEFilter.SubFamilyFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.DipsubFamfilter + EscapeSql(oFEFilter.SubFamilyFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.DipsubFamfilter + EscapeSql(oFEFilter.SubFamilyFilter) + "')";
                            }
                            if (!string.IsNullOrEmpty(oFEFilter.BranchFilter))
                            {
                                if (oFEFilter.BranchFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.DipBranchfilter + EscapeSql(oFEFilter.BranchFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.DipBranchfilter + EscapeSql(oFEFilter.BranchFilter) + "')";
                            }
                            if (!string.IsNullOrEmpty(oFEFilter.ZoneFilter))
                            {
                                if (oFEFilter.ZoneFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.DipZonefilter + EscapeSql(oFEFilter.ZoneFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.DipZonefilter + EscapeSql(oFEFilter.ZoneFilter) + "')";
                            }
                            if (!string.IsNullOrEmpty(oFEFilter.RegionFilter))
                            {
                                if (oFEFilter.RegionFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.DipRegionfilter + EscapeSql(oFEFilter.RegionFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.DipRegionfilter + EscapeSql(oFEFilter.RegionFilter) + "')";
                            }
                            if (!string.IsNullOrEmpty(oFEFilter.DealerFilter))
                            {
                                if (oFEFilter.DealerFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.dlrFilter + EscapeSql(oFEFilter.DealerFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.dlrFilter + EscapeSql(oFEFilter.DealerFilter) + "')";
                            }
                            break;
                        
                        // PMS query: the preDealerdefault head with the same join fragments as
                        // INST-AUTO, plus the zone and region fragments used by INSTITUTION. It
                        // then adds DipFamfilter21 around gcFirmnumber and the AM1 fragment before
                        // the user filters.
                        case "PMS":
                            strGetBuySell = STQueryMst.FrontEnd.preDealerdefault;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteMain;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteAny;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA3;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA4;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA5;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA6;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA7;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteAM;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteAJ;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteJE;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteAL;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA3Join;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA4Join;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA5Join;

                            if (!string.IsNullOrEmpty(oFEFilter.ZoneFilter) || !string.IsNullOrEmpty(oFEFilter.RegionFilter))
                            {
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteBranch;
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteSBranch;
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteBranchMapping;
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteSMBranch;
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteSMCnt;
                            }
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteSMZone;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteSMRegion;
                            if (ignoreSoftProv == 0)
                            {
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteSoftProvision;
                            }
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteSoftmain + oLdclslib.gcFirmnumber + STQueryMst.FrontEnd.contractNoteSoftmain1;
                            // DipFamfilter21 is followed by gcFirmnumber and the literal "'))".
                            // The closing quote and the two parentheses therefore come from this
                            // line, not from the fragment.
                            strGetBuySell += STQueryMst.FrontEnd.DipFamfilter21 + oLdclslib.gcFirmnumber + "'))";
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteAM1;

                            if (!string.IsNullOrEmpty(oFEFilter.FamilyFilter))
                            {
                                if (oFEFilter.FamilyFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.DipFamfilter + EscapeSql(oFEFilter.FamilyFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.DipFamfilter + EscapeSql(oFEFilter.FamilyFilter) + "')";
                            }
                            else if (!string.IsNullOrEmpty(oFEFilter.SubFamilyFilter))
                            {
                                if (oFEFilter.SubFamilyFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.DipsubFamfilter + EscapeSql(oFEFilter.SubFamilyFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.DipsubFamfilter + EscapeSql(oFEFilter.SubFamilyFilter) + "')";
                            }
                            if (!string.IsNullOrEmpty(oFEFilter.BranchFilter))
                            {
                                if (oFEFilter.BranchFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.DipBranchfilter + EscapeSql(oFEFilter.BranchFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.DipBranchfilter + EscapeSql(oFEFilter.BranchFilter) + "')";
                            }
                            if (!string.IsNullOrEmpty(oFEFilter.ZoneFilter))
                            {
                                if (oFEFilter.ZoneFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.DipZonefilter + EscapeSql(oFEFilter.ZoneFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.DipZonefilter + EscapeSql(oFEFilter.ZoneFilter) + "')";
                            }
                            if (!string.IsNullOrEmpty(oFEFilter.RegionFilter))
                            {
                                if (oFEFilter.RegionFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.DipRegionfilter + EscapeSql(oFEFilter.RegionFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.DipRegionfilter + EscapeSql(oFEFilter.RegionFilter) + "')";
                            }
                            if (!string.IsNullOrEmpty(oFEFilter.DealerFilter))
                            {
                                if (oFEFilter.DealerFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.dlrFilter + EscapeSql(oFEFilter.DealerFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.dlrFilter + EscapeSql(oFEFilter.DealerFilter) + "')";
                            }
                            break;
                        // BROKER query: identical to PMS up to DipFamfilter21. It then adds AM2,
                        // gcFirmnumber, Dpjoin and AM3 where PMS has AM1, and the user filters
                        // follow in the same order.
                        case "BROKER":
                            strGetBuySell = STQueryMst.FrontEnd.preDealerdefault;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteMain;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteAny;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA3;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA4;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA5;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA6;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA7;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteAM;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteAJ;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteJE;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteAL;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA3Join;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA4Join;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteA5Join;

                            if (!string.IsNullOrEmpty(oFEFilter.ZoneFilter) || !string.IsNullOrEmpty(oFEFilter.RegionFilter))
                            {
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteBranch;
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteSBranch;
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteBranchMapping;
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteSMBranch;
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteSMCnt;
                            }
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteSMZone;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteSMRegion;
                            if (ignoreSoftProv == 0)
                            {
                                strGetBuySell += STQueryMst.FrontEnd.contractNoteSoftProvision;
                            }
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteSoftmain + oLdclslib.gcFirmnumber + STQueryMst.FrontEnd.contractNoteSoftmain1;
                            strGetBuySell += STQueryMst.FrontEnd.DipFamfilter21 + oLdclslib.gcFirmnumber + "'))";
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteAM2 + oLdclslib.gcFirmnumber + STQueryMst.FrontEnd.contractNoteDpjoin;
                            strGetBuySell += STQueryMst.FrontEnd.contractNoteAM3;
                            if (!string.IsNullOrEmpty(oFEFilter.FamilyFilter))
                            {
                                if (oFEFilter.FamilyFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.DipFamfilter + EscapeSql(oFEFilter.FamilyFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.DipFamfilter + EscapeSql(oFEFilter.FamilyFilter) + "')";
                            }
                            else if (!string.IsNullOrEmpty(oFEFilter.SubFamilyFilter))
                            {
                                if (oFEFilter.SubFamilyFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.DipsubFamfilter + EscapeSql(oFEFilter.SubFamilyFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.DipsubFamfilter + EscapeSql(oFEFilter.SubFamilyFilter) + "')";
                            }
                            if (!string.IsNullOrEmpty(oFEFilter.BranchFilter))
                            {
                                if (oFEFilter.BranchFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.DipBranchfilter + EscapeSql(oFEFilter.BranchFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.DipBranchfilter + EscapeSql(oFEFilter.BranchFilter) + "')";
                            }
                            if (!string.IsNullOrEmpty(oFEFilter.ZoneFilter))
                            {
                                if (oFEFilter.ZoneFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.DipZonefilter + EscapeSql(oFEFilter.ZoneFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.DipZonefilter + EscapeSql(oFEFilter.ZoneFilter) + "')";
                            }
                            if (!string.IsNullOrEmpty(oFEFilter.RegionFilter))
                            {
                                if (oFEFilter.RegionFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.DipRegionfilter + EscapeSql(oFEFilter.RegionFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.DipRegionfilter + EscapeSql(oFEFilter.RegionFilter) + "')";
                            }
                            if (!string.IsNullOrEmpty(oFEFilter.DealerFilter))
                            {
                                if (oFEFilter.DealerFilter.Contains(","))
                                    strGetBuySell += STQueryMst.FrontEnd.dlrFilter + EscapeSql(oFEFilter.DealerFilter).Replace(",", "','") + "')";
                                else
                                    strGetBuySell += STQueryMst.FrontEnd.dlrFilter + EscapeSql(oFEFilter.DealerFilter) + "')";
                            }
                            break;
                        
                    }

                }
                // One adapter runs the text built above on the shared connection. It is stored in
                // the helper's moDataadapter, replacing any adapter an earlier call left there. An
                // empty strGetBuySell, from a list with no recognized client type, reaches the
                // adapter unchanged.
                oLdclslib.moDataadapter= new OracleDataAdapter(strGetBuySell, oLdclslib.gcConn);
                // Fill adds rows to the table created at the start of the method; this method
                // fills it only once.
                oLdclslib.moDataadapter.Fill(dtResult);
                if (this.oLdclslib.gcConn.State == ConnectionState.Open)
                {
                    this.oLdclslib.gcConn.Close();
                }
                // Even on success gcErrormessage is overwritten with the row count, e.g. "Total
                // Rows= 42". A caller that reads it afterwards sees this text, not an earlier
                // error.
                oLdclslib.gcErrormessage = "Total Rows= " + dtResult.Rows.Count;
                return dtResult;
            }
            catch (Exception tobeerror)
            {
                // On any exception, the message, the method name and a line number taken from the
                // stack trace go into gcErrormessage. They are logged together with the SQL text,
                // so the failing query can be read from the log.
                string LineofErrore = string.Empty;
                if ((Regex.IsMatch(tobeerror.StackTrace, @":line (?!0)(\d+)$")) &&
                    (Regex.Match(tobeerror.StackTrace, @":line (?!0)(\d+)$").Index > 0))
                {
                    LineofErrore = Convert.ToString(tobeerror.StackTrace.Substring(tobeerror.StackTrace.IndexOf(@":line") + 6));
                }
                // The composed text begins with "//" and names the method found by reflection,
                // which here is getPreferenceData.
                oLdclslib.gcErrormessage = "//" + tobeerror.Message + Environment.NewLine + "// Source - DALFrontEndPreference.cs//Method-->" + System.Reflection.MethodBase.GetCurrentMethod().Name + "//Errorline-->" + LineofErrore;
                // WriteToErrorLog receives the stack trace, the composed message, the firm number,
                // the class name, and whatever SQL had been built before the failure.
                oLdclslib.WriteToErrorLog(tobeerror.StackTrace, oLdclslib.gcErrormessage, oLdclslib.gcFirmnumber, "DALFrontEndPreference", strGetBuySell);
                if (this.oLdclslib.gcConn.State == ConnectionState.Open)
                {
                    this.oLdclslib.gcConn.Close();
                }
                // Null is the failure signal shared with the two guards above; the reason is in
                // gcErrormessage.
                return null;
            }
        }

        /// <summary>
        /// Uploads the file first, then runs InsertFrontEnd.USP_InsertPreferences with the file
        /// name, and returns "Success" or throws. The upload sits outside the try, so an upload
        /// error reported through gcErrormessage surfaces as a plain Exception, while database
        /// errors become FaultException.
        /// </summary>
        public string InsertPreferenceDetails(string filePath, string fileName, GetDirPath tcOutputlocation)
        {
            string strFirmNumber = DBConnection.Initconnection(this.moduser, this.oLdclslib, "");
            // The local path is joined with a backslash: filePath "C:\out" and fileName "pref.csv"
            // give "C:\out\pref.csv". fileName is also passed on as the name used on the server.
            ftpservertransfer.WebRequestput.Serverfileupload("", string.Format(@"{0}\{1}", filePath, fileName), fileName, oLdclslib);
            errormessage = oLdclslib.gcErrormessage;
            if (ErrorHelper.HasError(errormessage))
                throw new Exception(errormessage);
            DbCommand oSPCMD = null;
            OracleConnection oConn = new OracleConnection();
            string strRetMessage = string.Empty;
            try
            {
                // A separate connection string is built from the user's data source, user name and
                // password. The procedure therefore runs on its own GenericDatabase, not on gcConn
                // or odatabase.
                var strOracleString = string.Format(@"DATA SOURCE = {0};USER ID = {1};password = {2}", moduser.DataString, moduser.UserName, moduser.Password);
                Database SPDB = new GenericDatabase(strOracleString, Oracle.ManagedDataAccess.Client.OracleClientFactory.Instance);
                oSPCMD = SPDB.GetStoredProcCommand("InsertFrontEnd.USP_InsertPreferences");
                // RetMessage is an output parameter of up to 1000 characters that receives the
                // procedure's result text. FileName is the only input.
                SPDB.AddOutParameter(oSPCMD, "RetMessage", DbType.String, 1000);
                SPDB.AddInParameter(oSPCMD, "FileName", DbType.String, fileName);

                int num = SPDB.ExecuteNonQuery(oSPCMD);
                strRetMessage = Convert.ToString(SPDB.GetParameterValue(oSPCMD, "RetMessage"));
                // Success is decided by an equals sign in the first three characters of
                // RetMessage: "1= ok" passes and the caller gets "Success", while "ERR: x" becomes
                // a FaultException with that text. An empty or shorter message makes Substring
                // throw ArgumentOutOfRangeException, which the catch below does not handle.
                if (strRetMessage.Substring(0, 3).Contains("="))
                    strRetMessage = "Success";
                else
                    throw new FaultException(strRetMessage);

                return strRetMessage;
            }
            catch (OracleException sqlException)
            {
                // Oracle errors listed here by number become FaultExceptions with fixed texts.
                // Number 28002 and any unlisted number pass on the driver's own message. The
                // FaultException thrown for a failed RetMessage is not an OracleException, so it
                // passes through this catch.
                if (sqlException.Number == 19)//(ORA-00019)
                    throw new FaultException("Line:727:46--Message : Packet for query is too large. Try adjusting the 'max_allowed_packet' variable on the server");
                if (sqlException.Number == 1005)//(ORA-01005)
                    throw new FaultException("Line:727:46--Message : Packet for query is too large. Try adjusting the 'max_allowed_packet' variable on the server");
                // This test also accepts ErrorCode 1090, not only Number 1014.
                if (sqlException.Number == 1014 || sqlException.ErrorCode == 1090) //(ORA-01014)
                    throw new FaultException("Line:727:46--Message `Insert Table is Half way insert record and increases the IB length and try agin.`=1");
                if (sqlException.Number == 1017)//(ORA-01017)
                    throw new FaultException("Line:727:46--Message `Currency ID is Missing`=1");
                if (sqlException.Number == 1033) //(ORA-01033)
                    throw new FaultException("Line:727:46--Message `Integrity constraint violated.The Key already exists`=1");
                if (sqlException.Number == 1045)//(ORA-01045)
                    throw new FaultException("Line:727:46--Message `resource busy and acquire  with NOWAIT specified or timeout expired`=1");
                if (sqlException.Number == 1925)//(ORA-01925)
                    throw new FaultException("Line:727:46--Message `:`=1");
                if (sqlException.Number == 12154)//(ORA-12154)
                    throw new FaultException("Line:727:46--Message `Insert Table is not the Insert Table Definition check the fields`=1");
                if (sqlException.Number == 12203) //(ORA-12203)
                    throw new FaultException("Line:727:46--Message `pocesedure successfully completed` = 1");
                if (sqlException.Number == 28000) //(ORA-28000)
                    throw new FaultException("Line:727:46--Message `successfully record not Inserted in the Insert Table` = 1");
                if (sqlException.Number == 28001)  //(ORA-28001)
                    throw new FaultException("Line:727:46--Message `Inserted record failure due to Instrument temp code inactive `=1");
                if(sqlException.Number == 28002)
                    throw new FaultException(sqlException.Message);
                // For number 6550, a message containing "invalid" gets a fixed text; any other
                // message is passed on as the driver gives it.
                if (sqlException.Number == 6550)  //(ORA-06550)
                {
                    if (sqlException.Message.Contains("invalid"))
                        throw new FaultException("Line:727:46--Message `:`=1");
                    else
                        throw new FaultException(sqlException.Message);
                }
                throw new FaultException(sqlException.Message);

            }
            finally
            {
                // The command is disposed on every exit, including the FaultException paths above.
                if (oSPCMD != null)
                    oSPCMD.Dispose();
                if (oConn.State == ConnectionState.Open)
                    oConn.Close();
            }
        }

        /// <summary>
        /// Journals the action, then runs one SQL statement chosen by UserAction. "INSERT" adds a
        /// template unless the code exists, "UPDATE" removes an existing row and inserts, and any
        /// other value, null included, deletes by template code. The result is an empty string
        /// after a write, the duplicate message when an insert was skipped, or "1" when
        /// gcErrormessage reads exactly "1" afterwards.
        /// </summary>
        public string SaveData(ModFEPreferenceDetails modTempSetting, string UserAction)
        {
            string RetMessage = string.Empty;
            string strSQl = string.Empty;
            DbCommand oSaveCMD = null;
            // Event id passed unchanged to OptionHistory for the journal entry.
            int tnEventId = 2642;
            // Journal memo: the template code in brackets, a newline, then the action, e.g.
            // "FrontEnd Preference Template Code [T01]" followed by a newline and "UPDATE".
            string tcMemo = "FrontEnd Preference Template Code [" + modTempSetting.cTemplateCode + "]" + "\n" + UserAction;
            dalLDClassLibrary oLD = new dalLDClassLibrary(moduser);
            // The journal entry is written before any check. It is recorded even when the insert
            // is skipped as a duplicate or the write fails later.
            oLD.OptionHistory("FRONTEND", tcMemo, tnEventId, String.Empty, String.Empty, String.Empty, 0, true);

            if (UserAction == "INSERT")
            {
                // Existence check by the escaped template code. The lookup goes through a new
                // dalLDClassLibrary, while the error tested next is read from this object's
                // oLdclslib.
                strSQl = "SELECT *  FROM " + MasterTable.FrontEndPreference.LD_PreferenceSettings_ARC + " WHERE CTEMPLATECODE = '" + EscapeSql(modTempSetting.cTemplateCode) + "'";
                DataTable dtOldData = new dalLDClassLibrary(moduser).LD_DataTable(strSQl, true);
                errormessage = oLdclslib.gcErrormessage;
                if (ErrorHelper.HasError(errormessage))
                    throw new Exception(errormessage);
                // A duplicate code skips building the insert. The RetMessage set here then keeps
                // the execute step below from running.
                if (dtOldData.Rows.Count > 0)
                {
                    RetMessage = "Records Already Exists in the Table";
                }
                else
                {
                    // The statement is constant column text followed by a VALUES list of the 17
                    // escaped model values, each between single quotes, in the order
                    // marginAllowed, nCrforsale, deliveryMarginPercent and so on, ending with
                    // cTemplateCode, cTemplateName, instrTemplateCode.
                    strSQl = @"INSERT INTO BS.LD_PreferenceSettings (";
                    strSQl += @"CTEMPLATECODE,CTEMPLATENAME,CCALLIN,CBRANDCHANGE,CCANCELLODER,CFOCALLIN,CFOBRANDCHNGE,CFOCANCELORDER,";
                    strSQl += @"LALLOWBUY,LALLOWSELL,LPCNTMARGIN,MAX_QUANTITY,MAX_SAMEDAY_QUANTITY,";
                    strSQl += @"MAX_ORDER_VALUE,LDEALER_ORDER_ALLOW,LOWNORDERS_ALLOW,MAX_MARGIN_QTY,ORD_SO_LQTY,ACLPRSENT_LQTY,";
                    strSQl += @"CTIMINGTYPE,CCALENDERTYPE,CDEALINGSTARTTIME,CDEALINGENDTIME,CDEALINGDURATION,CDEALINGDAY,CLIQUIDEDITMINS,LTRADESTART,";
                    strSQl += @"LTRADEEND,LC1PERMISSION,LC2PERMISSION,LC5PERMISSION,LC6PERMISSION,LC13PERMISSION,LC17PERMISSION,";
                    strSQl += @"LOFORDERALLOWED,LOFSQFF_ALLOW,LOFBRREPLACE_ALLOW,LOFCANCELLODER_ALLOW,CINSTTEMPCODE,MMARGIN_PER,MDM_MINPER,CDEFORDERTYPE,COTFORDERTYPE,";
                    strSQl += @"SELECTED_ORDTYPESEDIT,CSTARTTIME,CENDTIME,MSTARTINTERVAL,MENDINTERVAL,MBUYPRC_PER,LPOA,LCLM,LCLM_INTERVAL,";
                    strSQl += @"LIMG_CAPTURE,LMULTSCRIP,LD_POST_CONFIRM,ELST_OPTION,CMCLRFORGRP,LFOLD,LCASHHL,LGRPHL,CDEFORDVALIDITY,LD_CONCENTRAT,";
                    strSQl += @"LD_NRINM_ORD,LD_DIVISION,L_OT_SQREQ,L_PWD_REQUIRE,MSELLRATEINTERVAL_PERCENT,FE_OTHERCHARGES,L_SOFT_PROVISION,";
                    strSQl += @"LD_LOCKIN_DAYS,LD_CNSALLOWED,LD_EXPDATEVALID,CINSTAPPLICABLE,LDTX_NOFWD_DAYS,LD_ALGOPT,L_RISK_UT,L_INT_OFF,CIOCLASGYCODE,L_PRIVILEGE_CASH,L_INCLUDE_POA_MRG,L_MRGN_SO_POA,GROUP_RATE,";
                    strSQl += @"BUY_LIMIT_RATE,SELL_LIMIT_RATE,ORD_UPD_ALLOWED, ORD_CANCEL_ALLOWED,EXP_FUT_ALLOWED,LPNLSHOW,MSQBUY_MINTICK,MSQSELL_MINTICK,DIVANNCDAYVAL,ACLDELPRESENT,ORD_VALIDITY_MINS,DIPFAMILYFILTER,DIPSUBFAMILYFILTER,CONCENTRATIONROUNDCOUNT,NCONDEALALLOW,PRICEMODIALLOW,BSECASHCONTRACTQTY,NSECASHCONTRACTQTY,NFOTRADETOPERCENT,T2PERCENT,IPVSDELLEVEL,CDEFAULTPOAMARGIN,CPNLVISIBLE,CONTRACTNOTESELLOT,CONTRACTNOTEZONE,MCPBUYPERCENT,MCPSELLPERCENT,MAXDEALPERTRADE,CONTRACTNOTEBUYTICK,CONTRACTNOTESELLTICK,CHOLDSTOCKCOLOR,CLIENTTYPE,CNTMARGINLVL,CNTMARGINCOLLEVEL,ORDERREJECTBUY,ORDERREJECTSELL,ORDERREJECTAUCBUY,ORDERREJECTAUCSELL,ORDERREJECTHOLDSELL,CNIPVSDELLEVEL,";
                    strSQl += @"KILL,SINGLEPOPUP,STOPBUYING,STOPSELLING,MARGINQTY,MARGINTOTPERCENT,IPVSLEVEL,NSELLRATEOPTEDIT,NSELLQTYVALUE,AUTOPOASO,DELIVERY,";
                    strSQl += @"SQUAREOFF,EQFROMLIMIT,RCLM,LCLM_APPLICABLE,TRIGGER_FOR_SQOFF_AUTH,DELQTY_FOR_AUTHORISATION,CLM_LEVEL_FOR_AUTHORISATION,CLIQUIDBILLMINS,FOCLM,FOCLM_INTERVAL,FOCLM_APPLICABLE,FOUSE_GROUP_CLMPERCENT,FODELQTY_FOR_AUTHORISATION,FOCLM_LEVEL_FOR_AUTHORISATION,FOCLMGRACETIME,MINORDER_MOQALLOWED,MAXTRANTIME_FOSAMEDAYORD,MAXPRICE_FOR_OPT,MAXQTY_FOR_OPT,MAXPRICE_FOR_FUT,MAXQTY_FOR_FUT,CSTARTTIME1,CENDTIME1,DIPPMSFAMILYFILTER,DIPLITEFAMILYFILTER,LOCKIN_PER,LOCKIN_PERTYPE,CLIBETYPE,DEFAULTCALLTYPE,TIMING_TYPE,MOQ_ATNOTIONALVALUE,PRICE_DESCRIPTION,";
                    strSQl += @"STOCK_PRICECEILDOWNPER,FUTOPT_PRICECEILDOWNPER,MCQQ_MCQZONE,COL_LTP,NAKED_SHORTSELLING,ENABLE_SYMBOLONLY,SQ_ACTIVE,ENABLE_MF,CON_SQROFF,CONSLOT_PERCENT,DELAY_CON_SQOFF,HAIRCUTAPC_BULK_BUY,HAIRCUTAPC_BULK_SELL,HAIRCUTAPC_POA_BUY,HAIRCUTAPC_POA_SELL,HAIRCUTAPC_REGULAR_BUY,HAIRCUTAPC_REGULAR_SELL,";
                    strSQl += @"HONOR_MRGN,SKIP_WORST_CASE_SCENARIO";
                    strSQl += @") " + " VALUES ('" + EscapeSql(modTempSetting.marginAllowed) + @"','" + EscapeSql(modTempSetting.nCrforsale) + @"','" + EscapeSql(modTempSetting.deliveryMarginPercent) + @"','" + EscapeSql(modTempSetting.ownOrdersAllowed) + @"','" + EscapeSql(modTempSetting.allowOrderShortSelling) + @"','";
                    strSQl += EscapeSql(modTempSetting.allowAutoSquareOff) + @"','" + EscapeSql(modTempSetting.allowOnlySquareOff) + @"','" + EscapeSql(modTempSetting.marginPercent) + @"','" + EscapeSql(modTempSetting.t2Percent) + @"','" + EscapeSql(modTempSetting.stopBying) + @"','";
                    strSQl += EscapeSql(modTempSetting.stopSelling) + @"','" + EscapeSql(modTempSetting.nAllowpoaQty) + @"','" + EscapeSql(modTempSetting.nStockforDelSell) + @"','" + EscapeSql(modTempSetting.deliveryAllowed) + @"','" + EscapeSql(modTempSetting.cTemplateCode) + @"',";
                    strSQl += @"'" + EscapeSql(modTempSetting.cTemplateName) + @"','" + EscapeSql(modTempSetting.instrTemplateCode) + @"')";
                }
            }
            else if (UserAction == "UPDATE")
            {
                // Same existence check as INSERT, but here a match leads to deleting the row
                // instead of refusing.
                strSQl = "SELECT *  FROM " + MasterTable.FrontEndPreference.LD_PreferenceSettings_ARC + " WHERE CTEMPLATECODE = '" + EscapeSql(modTempSetting.cTemplateCode) + "'";
                DataTable dtOldData = new dalLDClassLibrary(moduser).LD_DataTable(strSQl, true);
                errormessage = oLdclslib.gcErrormessage;
                if (ErrorHelper.HasError(errormessage))
                    throw new Exception(errormessage);
                if (dtOldData.Rows.Count > 0)
                {
                    // The delete runs at once through odatabase, outside any transaction and
                    // before the insert text is built. An insert that fails afterwards finds the
                    // row already removed.
                    strSQl = @"DELETE FROM " + MasterTable.FrontEndPreference.LD_PreferenceSettings_ARC + "  WHERE CTEMPLATECODE = '" + EscapeSql(modTempSetting.cTemplateCode) + "'";
                    oSaveCMD = odatabase.GetSqlStringCommand(strSQl);
                    odatabase.ExecuteNonQuery(oSaveCMD);
                }
                // The insert text is identical to the INSERT branch and is built whether or not a
                // row was deleted, so UPDATE of an unknown code simply inserts it.
                strSQl = @"INSERT INTO BS.LD_PreferenceSettings (";
                strSQl += @"CTEMPLATECODE,CTEMPLATENAME,CCALLIN,CBRANDCHANGE,CCANCELLODER,CFOCALLIN,CFOBRANDCHNGE,CFOCANCELORDER,";
                strSQl += @"LALLOWBUY,LALLOWSELL,LPCNTMARGIN,MAX_QUANTITY,MAX_SAMEDAY_QUANTITY,";
                strSQl += @"MAX_ORDER_VALUE,LDEALER_ORDER_ALLOW,LOWNORDERS_ALLOW,MAX_MARGIN_QTY,ORD_SO_LQTY,ACLPRSENT_LQTY,";
                strSQl += @"CTIMINGTYPE,CCALENDERTYPE,CDEALINGSTARTTIME,CDEALINGENDTIME,CDEALINGDURATION,CDEALINGDAY,CLIQUIDEDITMINS,LTRADESTART,";
                strSQl += @"LTRADEEND,LC1PERMISSION,LC2PERMISSION,LC5PERMISSION,LC6PERMISSION,LC13PERMISSION,LC17PERMISSION,";
                strSQl += @"LOFORDERALLOWED,LOFSQFF_ALLOW,LOFBRREPLACE_ALLOW,LOFCANCELLODER_ALLOW,CINSTTEMPCODE,MMARGIN_PER,MDM_MINPER,CDEFORDERTYPE,COTFORDERTYPE,";
                strSQl += @"SELECTED_ORDTYPESEDIT,CSTARTTIME,CENDTIME,MSTARTINTERVAL,MENDINTERVAL,MBUYPRC_PER,LPOA,LCLM,LCLM_INTERVAL,";
                strSQl += @"LIMG_CAPTURE,LMULTSCRIP,LD_POST_CONFIRM,ELST_OPTION,CMCLRFORGRP,LFOLD,LCASHHL,LGRPHL,CDEFORDVALIDITY,LD_CONCENTRAT,";
                strSQl += @"LD_NRINM_ORD,LD_DIVISION,L_OT_SQREQ,L_PWD_REQUIRE,MSELLRATEINTERVAL_PERCENT,FE_OTHERCHARGES,L_SOFT_PROVISION,";
                strSQl += @"LD_LOCKIN_DAYS,LD_CNSALLOWED,LD_EXPDATEVALID,CINSTAPPLICABLE,LDTX_NOFWD_DAYS,LD_ALGOPT,L_RISK_UT,L_INT_OFF,CIOCLASGYCODE,L_PRIVILEGE_CASH,L_INCLUDE_POA_MRG,L_MRGN_SO_POA,GROUP_RATE,";
                strSQl += @"BUY_LIMIT_RATE,SELL_LIMIT_RATE,ORD_UPD_ALLOWED, ORD_CANCEL_ALLOWED,EXP_FUT_ALLOWED,LPNLSHOW,MSQBUY_MINTICK,MSQSELL_MINTICK,DIVANNCDAYVAL,ACLDELPRESENT,ORD_VALIDITY_MINS,DIPFAMILYFILTER,DIPSUBFAMILYFILTER,CONCENTRATIONROUNDCOUNT,NCONDEALALLOW,PRICEMODIALLOW,BSECASHCONTRACTQTY,NSECASHCONTRACTQTY,NFOTRADETOPERCENT,T2PERCENT,IPVSDELLEVEL,CDEFAULTPOAMARGIN,CPNLVISIBLE,CONTRACTNOTESELLOT,CONTRACTNOTEZONE,MCPBUYPERCENT,MCPSELLPERCENT,MAXDEALPERTRADE,CONTRACTNOTEBUYTICK,CONTRACTNOTESELLTICK,CHOLDSTOCKCOLOR,CLIENTTYPE,CNTMARGINLVL,CNTMARGINCOLLEVEL,ORDERREJECTBUY,ORDERREJECTSELL,ORDERREJECTAUCBUY,ORDERREJECTAUCSELL,ORDERREJECTHOLDSELL,CNIPVSDELLEVEL,";
                strSQl += @"KILL,SINGLEPOPUP,STOPBUYING,STOPSELLING,MARGINQTY,MARGINTOTPERCENT,IPVSLEVEL,NSELLRATEOPTEDIT,NSELLQTYVALUE,AUTOPOASO,DELIVERY,";
                strSQl += @"SQUAREOFF,EQFROMLIMIT,RCLM,LCLM_APPLICABLE,TRIGGER_FOR_SQOFF_AUTH,DELQTY_FOR_AUTHORISATION,CLM_LEVEL_FOR_AUTHORISATION,CLIQUIDBILLMINS,FOCLM,FOCLM_INTERVAL,FOCLM_APPLICABLE,FOUSE_GROUP_CLMPERCENT,FODELQTY_FOR_AUTHORISATION,FOCLM_LEVEL_FOR_AUTHORISATION,FOCLMGRACETIME,MINORDER_MOQALLOWED,MAXTRANTIME_FOSAMEDAYORD,MAXPRICE_FOR_OPT,MAXQTY_FOR_OPT,MAXPRICE_FOR_FUT,MAXQTY_FOR_FUT,CSTARTTIME1,CENDTIME1,DIPPMSFAMILYFILTER,DIPLITEFAMILYFILTER,LOCKIN_PER,LOCKIN_PERTYPE,CLIBETYPE,DEFAULTCALLTYPE,TIMING_TYPE,MOQ_ATNOTIONALVALUE,PRICE_DESCRIPTION,";
                strSQl += @"STOCK_PRICECEILDOWNPER,FUTOPT_PRICECEILDOWNPER,MCQQ_MCQZONE,COL_LTP,NAKED_SHORTSELLING,ENABLE_SYMBOLONLY,SQ_ACTIVE,ENABLE_MF,CON_SQROFF,CONSLOT_PERCENT,DELAY_CON_SQOFF,HAIRCUTAPC_BULK_BUY,HAIRCUTAPC_BULK_SELL,HAIRCUTAPC_POA_BUY,HAIRCUTAPC_POA_SELL,HAIRCUTAPC_REGULAR_BUY,HAIRCUTAPC_REGULAR_SELL,";
                strSQl += @"HONOR_MRGN,SKIP_WORST_CASE_SCENARIO";
                strSQl += @") " + " VALUES ('" + EscapeSql(modTempSetting.marginAllowed) + @"','" + EscapeSql(modTempSetting.nCrforsale) + @"','" + EscapeSql(modTempSetting.deliveryMarginPercent) + @"','" + EscapeSql(modTempSetting.ownOrdersAllowed) + @"','" + EscapeSql(modTempSetting.allowOrderShortSelling) + @"','";
                strSQl += EscapeSql(modTempSetting.allowAutoSquareOff) + @"','" + EscapeSql(modTempSetting.allowOnlySquareOff) + @"','" + EscapeSql(modTempSetting.marginPercent) + @"','" + EscapeSql(modTempSetting.t2Percent) + @"','" + EscapeSql(modTempSetting.stopBying) + @"','";
                strSQl += EscapeSql(modTempSetting.stopSelling) + @"','" + EscapeSql(modTempSetting.nAllowpoaQty) + @"','" + EscapeSql(modTempSetting.nStockforDelSell) + @"','" + EscapeSql(modTempSetting.deliveryAllowed) + @"','" + EscapeSql(modTempSetting.cTemplateCode) + @"',";
                strSQl += @"'" + EscapeSql(modTempSetting.cTemplateName) + @"','" + EscapeSql(modTempSetting.instrTemplateCode) + @"')";
            }
            else
            {
                // Any other action deletes by template code from the table named by
                // MasterTable.FrontEndPreference.LD_PreferenceSettings.
                strSQl = @"DELETE FROM " + MasterTable.FrontEndPreference.LD_PreferenceSettings + "  WHERE CTEMPLATECODE = '" + EscapeSql(modTempSetting.cTemplateCode) + "'";
            }
            // Runs only when no duplicate message was set; otherwise that message is returned as
            // it is.
            if (string.IsNullOrWhiteSpace(RetMessage))
            {
                oSaveCMD = odatabase.GetSqlStringCommand(strSQl);
                odatabase.ExecuteNonQuery(oSaveCMD);
                errormessage = oLdclslib.gcErrormessage;
                if (ErrorHelper.HasError(errormessage))
                    throw new Exception(errormessage);
                // After the write, the helper's gcErrormessage is read back. Exactly "1" is passed
                // on as the return value; any other text that is not an error leaves the result
                // empty.
                if (errormessage == "1")
                    RetMessage = "1";
            }
            return RetMessage;
        }
        /// <summary>
        /// Returns distinct pairs of buy/sell flag and client code collected from six tables. NVL
        /// gives each table its own default: a null flag counts as '1' in LD_Calin and '2' in
        /// LD_BrandChange, but '0' in the other four tables. The outer WHERE drops every pair whose
        /// flag or client code is '0', so rows with a null client code never appear. Query errors
        /// propagate, and the command is disposed either way.
        /// </summary>
        public DataSet GetFrontendTempData()
        {
            DataSet dsResult = new DataSet();
            DbCommand oCmd = null;
            string strSql = string.Empty;
            try
            {
                strSql = "SELECT cBuySellFlag,cClientCode FROM(";
                strSql += "SELECT NVL(cBuySellFlag,'1') AS cBuySellFlag,NVL(cClientCode,'0')  AS cClientCode  FROM BS.LD_Calin UNION ";
                strSql += "SELECT NVL(cBuySellFlag,'2') AS cBuySellFlag,NVL(cClientCode,'0')  AS cClientCode  FROM BS.LD_BrandChange UNION ";
                strSql += "SELECT NVL(cBuySellFlag,'0') AS cBuySellFlag,NVL(cClientCode,'0')  AS cClientCode  FROM BS.LD_CancelOrder UNION ";
                strSql += "SELECT NVL(F_BS_Flag, '0') AS cBuySellFlag,NVL(F_ClientCode, '0') AS cClientCode FROM BS.LF_BrandChange UNION ";
                strSql += "SELECT NVL(F_BS_Flag, '0') AS cBuySellFlag,NVL(F_ClientCode, '0') AS cClientCode FROM BS.LF_Calin UNION ";
                strSql += "SELECT NVL(F_BS_Flag, '0') AS cBuySellFlag,NVL(F_ClientCode, '0') AS cClientCode FROM BS.LF_CancelOrder )";
                strSql += "WHERE CBUYSELLFLAG NOT IN ('0') AND  CCLIENTCODE NOT IN ('0') ";
                // UNION already removes duplicate pairs, so GROUP BY on both columns leaves the
                // same distinct set.
                strSql += "GROUP BY cBuySellFlag,cClientCode ";
                oCmd = odatabase.GetSqlStringCommand(strSql);
                dsResult = odatabase.ExecuteDataSet(oCmd);
            }
            finally
            {
                if (oCmd != null) oCmd.Dispose();
            }
            return dsResult;
        }
    }
}
