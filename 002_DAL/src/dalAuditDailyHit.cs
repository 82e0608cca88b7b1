/*
 * Supplies the daily hit audit screens: the menu list, the operator list taken from AUDITHIT, and
 * the hit details fetched through the Audit report object. All three methods share one
 * ldclasslibrary object. Each reopens the connection on it just before its query, turns a
 * gcErrormessage error into an exception, and kills the connection in its finally block.
 * OperatorLoaded and getDailhit write an option-history entry first. The menu and operator filters
 * arrive as comma lists and are rebuilt into the list forms the report expects, with menu codes
 * quoted and operator names left bare.
 */
#region NameSpaces

using System;
using System.Data;
using System.Text;
using Ldcommon;
using Auditreports;
using Model;
using System.Data.Common;

#endregion

namespace DAL
{
    /// <summary>
    /// This Class is used to  Menu Loaded, Operator Loaded into the Combo Box
    /// </summary>
    public class dalAuditDailyHit : DalDispose
    {
        /// <summary>
        /// The one connection object that every method opens, queries through and kills; its
        /// gcErrormessage carries query failures back.
        /// </summary>
        ldclasslibrary lclibobj = null; //Library Object Creation...
        string cErrormsg = string.Empty; // Error Message...
        /// <summary>
        /// Supplies the financial year for the menu table name and the user id for the history
        /// entries.
        /// </summary>
        modUser currentuser = null; // User Information...

        /// <summary>
        /// function to initialize the data
        /// </summary>
        /// <param name="currUser">Current User</param>

        public dalAuditDailyHit(modUser currUser)
        {
            // Every method opens the connection again before its query, which replaces the one
            // opened here, and kills it in its finally block.
            lclibobj = new ldclasslibrary();
            currentuser = currUser;
            string err = DBConnection.Initconnection(currUser, lclibobj, "");

        }

        #region functions
        /// <summary>
        /// to fetch the to add menu order  
        /// </summary>
        /// <param name="dtFromDate">from Date</param>
        /// <param name="dtToDate">to Date</param>
        /// <param name="cSoftwareType">soft ware Type</param>
        /// <returns></returns>

        public DataTable MenuLoaded(DateTime dtFromDate, DateTime dtToDate, string cSoftwareType)
        {
            DataTable TempDT = new DataTable();
            StringBuilder sbStrSql = new StringBuilder();

            try
            {
                sbStrSql.Append(@"SELECT MENUNAME,MENU_MENUID  FROM MENU1 X LEFT JOIN MENU_PROCESS M ON X.MENU_MENUID=M.PROC_MPMENUID ");
                sbStrSql.Append(@"WHERE MENU_MENUNAME<>' ' AND X.MENU_PACKAGEID=");

                sbStrSql.Append(" AND X.TRADEDATE BETWEEN ");
                // BETWEEN includes both end dates. Dates go in as quoted dd-MMM-yyyy literals, and
                // their month names follow the current culture.
                sbStrSql.Append("'" + dtFromDate.ToString("dd-MMM-yyyy") + "' ");

                sbStrSql.Append(" AND ");
                sbStrSql.Append("'" + dtToDate.ToString("dd-MMM-yyyy") + "' ");

                // Only an empty string skips the package filter. A null value gets past this test
                // and reaches QuoteList, where its Split throws.
                if (cSoftwareType != "")
                {
                    sbStrSql.Append(string.Format(@"AND PROC_MPPACKAGEID IN ({0})  ", QuoteList(cSoftwareType)));

                }
                // ORDER BY 1 sorts the first statement by menu name.
                sbStrSql.Append(@"ORDER BY 1 ");
                // A second SELECT follows in the same text: a fixed '0' row placed, by UNION ALL,
                // ahead of every named menu in the year's menu table, ordered by menu id.
                sbStrSql.Append(@"SELECT '0' AS MENUNAME,0 AS MENU_MENUID FROM DUAL ");
                sbStrSql.Append(@"UNION ALL ");
                sbStrSql.Append(@"SELECT menuname,menu.menu_menuid ");

                // The menu table is chosen per financial year, so its name is built from
                // currentuser.FinancialYear; a table name cannot be a bind parameter.
                sbStrSql.Append(string.Format(@"FROM MENU{0}", currentuser.FinancialYear));
                // The year's table is aliased MENU, so the join and the select name it the same
                // way whatever the year.
                sbStrSql.Append(@" MENU LEFT JOIN MENU_PROCESS ON MENU.MENU_MENUID =MENU_PROCESS.PROC_MPMENUID ");

                sbStrSql.Append(@" WHERE MENUNAME IS NOT NULL");
                sbStrSql.Append(@" ORDER BY 2 ");
            


        // The connection is reopened here because an earlier call on this instance may have killed
        // the one from the constructor.
        string ErrorMessage = DBConnection.Initconnection(currentuser, lclibobj, "");
                TempDT = new dalLDClassLibrary(currentuser).LD_DataTable(sbStrSql.ToString(), KillSession: true);

                // Query failures are read from gcErrormessage and turned into an exception. The
                // finally block still kills the connection.
                cErrormsg = lclibobj.gcErrormessage;
                if (ErrorHelper.HasError(cErrormsg))
                    throw new Exception(cErrormsg);
            }
            finally
            {
                // This runs on success and failure alike, so every call leaves the connection
                // killed and the next call must open its own.
                DBConnection.Kill(LDClassLib: lclibobj);
                sbStrSql.Clear();
                sbStrSql = null;
            }

            // The table is returned only when no error was reported, because an error has already
            // thrown.
            return TempDT;

        }

        /// <summary>
        /// to fetch the to add Operator order  
        /// </summary>
        /// <param name="dtFromDate">from Date</param>
        /// <param name="dtToDate">to Date</param>
        /// <param name="cSoftwareType">soft ware Type</param>
        /// <returns></returns>
        public DataTable OperatorLoaded(DateTime dtFromDate, DateTime dtToDate, string cSoftwareType)
        {
            string CommentMsg = @"Process for getting Operator Name for Daily Hit Report";
            short nOptmode = 1292;
            // This is logged before the try block, so the history entry is written even when the
            // query fails. It shares option mode 1292 and its label with getDailhit.
            new dalLDClassLibrary(currentuser).OptionHistory("getDailyHitReport()", CommentMsg, nOptmode, currentuser.Userid.ToString(), "", "", 0, true);


            DataTable dtOperatorLoaded = new DataTable();
            StringBuilder sbStrSql = new StringBuilder();

            try
            {

                // The operator list is the distinct FIREDFROM values already recorded in AUDITHIT.
                sbStrSql.Append(@"SELECT DISTINCT(FIREDFROM) FROM ADMIN02.AUDITHIT ");

                // Opened right before the query, as in MenuLoaded, since earlier calls leave the
                // connection killed.
                string ErrorMessage = DBConnection.Initconnection(currentuser, lclibobj, "");
                dtOperatorLoaded = new dalLDClassLibrary(currentuser).LD_DataTable(sbStrSql.ToString(), KillSession: true);

                cErrormsg = lclibobj.gcErrormessage;
                if (ErrorHelper.HasError(cErrormsg))
                    throw new Exception(cErrormsg);


            }
            finally
            {
                DBConnection.Kill(LDClassLib: lclibobj);
                sbStrSql.Clear();
                sbStrSql = null;
            }

            return dtOperatorLoaded;
        }

        /// <summary>
        /// fetch the Daily Hit Detail 
        /// </summary>
        /// <param name="DailyHitParam">Daily Hit Parameter</param>
        /// <returns></returns>

        public DataSet getDailhit(modDailyHitParam DailyHitParam)
        {

            string tcOperatorNameTemp = string.Empty;
            string strMenuSql = @"Function : Sebi cMTM Position";
            short nOption = 1292;
            // This is logged before the try block, so the entry stays even when the fetch fails.
            new dalLDClassLibrary(currentuser).OptionHistory("getDailyHitReport()", strMenuSql, nOption, currentuser.Userid.ToString(), "", "", 0, true);

            DataSet dsDailyhitdetails = null;
            string tcMultimenu = string.Empty;
            string tcMenuoptionTemp = string.Empty;
            string tcMenuList = string.Empty;
            // One Audit object is made per call and used only for this fetch.
            Auditreports.Audit audipobj = new Auditreports.Audit();


            try
            {
                //Menu codes when the entire menu is not selected
                if (DailyHitParam.tnEntiremenu.Equals(0))
                {
                    // Each comma-separated code is quoted with its inner quotes doubled, ready for
                    // an IN list. Example: A,B'C becomes 'A','B''C', and the trailing comma is
                    // then cut.
                    if (DailyHitParam.tcMenuoption != string.Empty && DailyHitParam.tcMenuoption.Contains(",") == true)
                    {
                        // StringSplitOptions.None keeps empty entries, so A,,B becomes 'A','','B'
                        // once the trailing comma is cut.
                        string[] Menu = DailyHitParam.tcMenuoption.Split(new string[] { "," }, StringSplitOptions.None);
                        for (int k = 0; k < Menu.Length; k++)
                        {
                            tcMultimenu = "'" + Menu[k].Replace("'", "''") + "',";
                            if (k != 0)
                            {
                                tcMenuoptionTemp = tcMenuoptionTemp + tcMultimenu;
                            }
                            else
                            {
                                tcMenuoptionTemp = tcMultimenu;
                            }
                        }
                    }
                    else
                    {
                        // A single code gets no trailing comma, so the trim below leaves it whole.
                        tcMenuoptionTemp = "'" + DailyHitParam.tcMenuoption.Replace("'", "''") + "'";
                    }
                    // Only the multi-code path ends with a comma, and dropping the last character
                    // removes it.
                    if (tcMenuoptionTemp.Contains(",") == true)
                        tcMenuoptionTemp = tcMenuoptionTemp.Substring((0), tcMenuoptionTemp.Length - 1);

                }

                //To pass the Entire Operator name as 0 or 1
                if (DailyHitParam.tnEntireoperator.Equals(0))
                {
                    // Operator names are joined as given, with no quoting or trimming. Both paths
                    // add a trailing comma that the check below strips. Example: 7,9 is rebuilt as
                    // 7,9, and trimmed back to 7,9.
                    if (DailyHitParam.tcOperatorname != string.Empty && DailyHitParam.tcOperatorname.Contains(",") == true)
                    {
                        string[] Operator = DailyHitParam.tcOperatorname.Split(new string[] { "," }, StringSplitOptions.None);
                        for (int l = 0; l < Operator.Length; l++)
                        {
                            tcMenuList = Operator[l] + ",";
                            if (l != 0)
                            {
                                tcOperatorNameTemp = tcOperatorNameTemp + tcMenuList;
                            }
                            else
                            {
                                tcOperatorNameTemp = tcMenuList;
                            }
                        }
                    }
                    else
                    {
                        // An empty name becomes a lone comma, and the trim below turns it back
                        // into an empty string.
                        tcOperatorNameTemp = DailyHitParam.tcOperatorname + ",";
                    }
                    // Both paths end with a comma by this point, so the last character removed is
                    // always that comma.
                    if (tcOperatorNameTemp.Contains(",") == true)
                        tcOperatorNameTemp = tcOperatorNameTemp.Substring((0), tcOperatorNameTemp.Length - 1);

                }
                // The connection is reopened here because an earlier call on this instance may have
                // killed the one from the constructor. A list whose entire flag is not 0 is passed empty.
                string ErrorMessage = DBConnection.Initconnection(currentuser, lclibobj, "");
                // The original entire flags travel with the built lists, and tcFiredfrom and both
                // hit dates pass through unchanged.
                dsDailyhitdetails = audipobj.getDailhit(loldclasslibrary: lclibobj, tdDailstarthitdate: DailyHitParam.tdDailstarthitdate, tdDailendhitdate: DailyHitParam.tdDailendhitdate, tcFiredfrom: DailyHitParam.tcFiredfrom, tnEntiremenu: DailyHitParam.tnEntiremenu, tcMenuoption: tcMenuoptionTemp, tnEntireoperator: DailyHitParam.tnEntireoperator, tcOperatorname: tcOperatorNameTemp);
                cErrormsg = lclibobj.gcErrormessage;
                if (ErrorHelper.HasError(cErrormsg))
                    throw new Exception(cErrormsg);


            }
            finally
            {
                DBConnection.Kill(LDClassLib: lclibobj);
                // Disposed after the connection is killed, even when the report call threw.
                audipobj.Dispose();
                audipobj = null;
            }
            return dsDailyhitdetails;
        }

        /// <summary>
        /// Turns a comma list into quoted SQL literals. Example: A, 'B' ,C'D becomes
        /// 'A','B','C''D'.
        /// </summary>
        private static string QuoteList(string values)
        {
            // Split keeps empty parts, so A,,B gives 'A','','B', and a blank part trims to an
            // empty quoted value.
            string[] parts = values.Split(',');
            for (int i = 0; i < parts.Length; i++)
            {
                string value = parts[i].Trim();
                // One pair of surrounding quotes is stripped first, so values that are already
                // quoted are not quoted twice. A lone quote is kept and doubled.
                if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'"))
                    value = value.Substring(1, value.Length - 2);
                parts[i] = "'" + value.Replace("'", "''") + "'";
            }
            // Joined with bare commas, ready to be placed inside IN ( ).
            return string.Join(",", parts);
        }

        #endregion
    }
}
