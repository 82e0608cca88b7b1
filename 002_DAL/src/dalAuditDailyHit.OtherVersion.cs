/*
 * Audit queries over menu usage between two dates: menu load, operator load and daily hit counts.
 * The first two build SQL text from the date range, the software type and the user's FinancialYear
 * value, then run it through dalLDClassLibrary. getDailhit turns comma-separated menu and operator
 * selections into list strings and hands them to the Audit engine. All three read gcErrormessage
 * on the shared ldclasslibrary afterwards and throw when it holds an error.
 */
namespace DAL
{
    #region NameSpaces

    using System;
    using System.Data;
    using System.Text;
    using Ldcommon;
    using Model;
    using Auditreports;
    using LD = DAL.dalLDClassLibrary;

    #endregion

    /// <summary>
    /// Class for performing the action as per the given reports
    /// </summary>
    public class dalAuditDailyHit
    {
        /// <summary>
        /// Connection object that the constructor creates and initialises. Every method reads its
        /// error text.
        /// </summary>
        Ldcommon.ldclasslibrary lcConnectionObject = null;
        string lcErrmessage = string.Empty;
        modUser _currUser = null;

        public dalAuditDailyHit(modUser currUser)
        {
            lcConnectionObject = new Ldcommon.ldclasslibrary();
            _currUser = currUser;
            // The connection is opened here, and MenuLoaded and OperatorLoaded open it again
            // before running their queries.
            string cErrMsg = DBConnection.Initconnection(currUser, lcConnectionObject);
        }

        /// <summary>
        /// This method is used to get the menu option load
        /// </summary>
        /// <returns>DataTable loadDt</returns>
        public DataTable MenuLoaded(DateTime dtFromDate, DateTime dtToDate, string cSoftwareType)
        {
            DataTable loadDt = new DataTable();
            StringBuilder strBuilder = new StringBuilder();
            var sb = strBuilder.Append("SELECT cGridtext, startform, cMenuprompt, moption  ");
            var sb1 = strBuilder.Append("FROM ldmenu ");
            var sb2 = strBuilder.Append("WHERE LEN(RTRIM(cLogKey)) > 3 ");
            // Dates are embedded as month/day/year literals, and the range includes both ends
            // through >= and <=.
            var sb3 = strBuilder.Append("AND ldMenu.tLogrights > 1 ) AND A.ddate >= '" + dtFromDate.ToString("MM/dd/yyyy") + "'");
            strBuilder.Append(" and  A.ddate <= '" + dtToDate.ToString("MM/dd/yyyy") + "'");
            // ALL skips the software-type filter. Any other value is matched as a literal with
            // single quotes doubled, so O'X becomes 'O''X'.
            if (cSoftwareType != "ALL")
                strBuilder.Append(string.Format(" and A.cSoftwaretype = '{0}'", cSoftwareType.Replace("'", "''")));
            strBuilder.Append(" GROUP BY MoveHistory.cLogKey, ldmenu.cMenuprompt ");
            var sb4 = strBuilder.Append("SELECT cGridtext, A.cLogKey, COUNT(cuser) AS TCUSER1 ");
            // The user's FinancialYear value is placed in the FROM clause as the table that A
            // refers to.
            strBuilder.Append(string.Format("FROM {0} A INNER JOIN ", _currUser.FinancialYear));
            var sb5 = strBuilder.Append("(SELECT cGridtext, '' AS startform, cGridtext AS cMenuprompt, cGridtext AS moption ");
            string Errmsg = DBConnection.Initconnection(_currUser, lcConnectionObject);

            LD dalObj = new LD(_currUser);
            // The query runs through a new dalLDClassLibrary, while the error text is read from
            // lcConnectionObject, so only errors recorded on that object are raised.
            loadDt = dalObj.LD_DataTable(strBuilder.ToString(), true);
            lcErrmessage = lcConnectionObject.gcErrormessage;
            if (ErrorHelper.HasError(lcErrmessage))
                throw new System.Exception(lcErrmessage);
            return loadDt;
        }

        /// <summary>
        /// This method is used to get the Operator load
        /// </summary>
        /// <returns>DataTable OperatorDt</returns>
        public DataTable OperatorLoaded(DateTime dtFromDate, DateTime dtToDate, string cSoftwareType)
        {
            string lcSql = "SELECT Name FROM OprVw";
            short lnArea = 1292;
            // The operator view query is recorded as option history for area 1292 before the
            // report query is built.
            var lnResult = new LD(_currUser).OptionHistory("TRANSEC", lcSql, lnArea, "H");
            DataTable OperatorDt = new DataTable();
            StringBuilder strBuilder = new StringBuilder();
            var sb = strBuilder.Append("SELECT StartDate +' - '+ EndDate AS Dailyhit, Name AS Operator ");
            strBuilder.Append("FROM ldmenu ");
            strBuilder.Append("WHERE LEN(RTRIM(cLogKey)) > 3 ");
            var sb1 = strBuilder.Append("AND ldMenu.tLogrights > 1 ) AND A.ddate >= '" + dtFromDate.ToString("MM/dd/yyyy") + "'");
            var sb2 = strBuilder.Append(" and  A.ddate <= '" + dtToDate.ToString("MM/dd/yyyy") + "'");
            if (cSoftwareType != "ALL")
                strBuilder.Append(string.Format(" and A.cSoftwaretype = '{0}'", cSoftwareType.Replace("'", "''")));
            var sb3 = strBuilder.Append(" GROUP BY MoveHistory.cLogKey, ldmenu.cMenuprompt ");
            var sb4 = strBuilder.Append("SELECT cGridtext, A.cLogKey, COUNT(cuser) AS TCUSER1 ");
            var sb5 = strBuilder.Append(string.Format("FROM {0} A INNER JOIN ", _currUser.FinancialYear));
            var sb6 = strBuilder.Append(" ) ");
            string Errmsg = DBConnection.Initconnection(_currUser, lcConnectionObject);

            LD dalObj = new LD(_currUser);
            OperatorDt = dalObj.LD_DataTable(strBuilder.ToString(), true);
            lcErrmessage = lcConnectionObject.gcErrormessage;
            if (ErrorHelper.HasError(lcErrmessage))
                throw new System.Exception(lcErrmessage);
            return OperatorDt;
        }

        /// <summary>
        /// This method is get the daily hit for the corresponding input value
        /// </summary>
        /// <param name="DailyHitParam"></param>
        /// <returns>DataSet DailyDs</returns>
        public DataSet getDailhit(modDailyHitParam DailyHitParam)
        {
            String operator1 = string.Empty;
            string lcOprSql = "Select Name from OprVw";
            // operator1 is still empty at this point. The history text therefore ends in ALL,4
            // when tnEntireoperator is nonzero, and in just ,4 otherwise.
            string lcSql = lcOprSql + (!DailyHitParam.tnEntireoperator.Equals(0) ? "ALL" : operator1) + ",4";
            short lnArea = 1292;
            var lnResult = new LD(_currUser).OptionHistory("TRANSEC", lcSql, lnArea, "H");
            DataSet DailyDs = null;
            string menusplit = string.Empty;
            string menuoption = string.Empty;
            string opsplit = string.Empty;
            string[] menusplitoption;
            string[] opsplitoption;
            Audit daillyhit = new Audit();

            // A tnEntiremenu of 0 means specific menus were chosen. Any other value leaves
            // menuoption empty.
            if (DailyHitParam.tnEntiremenu.Equals(0))
            {
                if (DailyHitParam.tcMenuoption != string.Empty && DailyHitParam.tcMenuoption.Contains(","))
                {
                    // Each part is quoted, with its single quotes doubled, and followed by a
                    // comma, so A,B gives 'A','B', with a trailing comma. The last comma is
                    // dropped below, leaving 'A','B'.
                    menusplitoption = DailyHitParam.tcMenuoption.Split(new string[] { "," }, StringSplitOptions.None);
                    for (int i = 0; i < menusplitoption.Length; i++)
                    {
                        menusplit = "'" + menusplitoption[i].Replace("'", "''") + "',";
                        if (i == 0)
                        { menuoption = menusplit; }
                        else
                        { menuoption += menusplit; }
                    }
                }
                else
                {
                    // A single menu is quoted without a trailing comma. An empty value becomes two
                    // quote characters.
                    menuoption = "'" + DailyHitParam.tcMenuoption.Replace("'", "''") + "'";
                }
                // Removes the one trailing comma left by the loop. A single quoted value from the
                // else branch holds no comma and is kept whole.
                if (menuoption.Contains(","))
                    menuoption = menuoption.Substring(0, menuoption.Length - 1);
            }

            if (DailyHitParam.tnEntireoperator.Equals(0))
            {
                if (DailyHitParam.tcOperatorname != string.Empty && DailyHitParam.tcOperatorname.Contains(","))
                {
                    // Operator names are joined back unquoted, so Op1,Op2 becomes Op1,Op2 with a
                    // trailing comma. That comma is removed below, and the list reaches the engine
                    // as plain comma-separated text.
                    opsplitoption = DailyHitParam.tcOperatorname.Split(new string[] { "," }, StringSplitOptions.None);
                    for (int j = 0; j < opsplitoption.Length; j++)
                    {
                        opsplit = opsplitoption[j] +",";
                        if (j == 0)
                        { operator1 = opsplit; }
                        else
                        { operator1 += opsplit; }
                    }
                }
                else
                {
                    // A single operator gets a trailing comma so that the trim below treats both
                    // branches alike. An empty name ends up as an empty string.
                    operator1 = DailyHitParam.tcOperatorname + ",";
                }
                if (operator1.Contains(","))
                    operator1 = operator1.Substring(0, operator1.Length - 1);
            }
            // The engine receives both flags alongside the lists, so an empty list travels with a
            // nonzero flag. Its errors come back through lcConnectionObject.gcErrormessage.
            DailyDs = daillyhit.getDailhit(lcConnectionObject, DailyHitParam.tdDailstarthitdate,
                DailyHitParam.tdDailendhitdate, DailyHitParam.tcFiredfrom,
                DailyHitParam.tnEntiremenu, menuoption, DailyHitParam.tnEntireoperator, operator1);
            lcErrmessage = lcConnectionObject.gcErrormessage;
            if (ErrorHelper.HasError(lcErrmessage))
                throw new System.Exception(lcErrmessage);
            return DailyDs;
        }
    }
}
