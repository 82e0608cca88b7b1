/*
 * Builds SQL Server query text for group, role, menu and user listings, and the builder methods
 * only return that text without running it. Each builder reads the firm number from the user
 * stored in currUserObj. The group-based builders first cut the group id down to its digits before
 * splicing it into the SQL. The one-argument constructor also resolves DataBaseObj and calls the
 * connection setup, while the two-argument one only stores the user and creates objclass.
 * UserReportQuiry is the one builder with a side effect: it calls OptionHistory before returning a
 * long batch of temp tables and cursors that has to run as one batch.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;

namespace DAL
{
    public partial class dalGroupMenuRoleUser
    {
        /// <summary>
        /// Set only by the one-argument constructor, so it stays null when the two-argument
        /// constructor is used.
        /// </summary>
        private Database DataBaseObj;
        private string sSQL;
        /// <summary>
        /// Written by UserReportQuiry just before its OptionHistory call, together with lcOption
        /// and lcUserParam, so all three hold the values of the most recent report request on this
        /// instance.
        /// </summary>
        private int iRetVal;
        private modUser currUserObj;
        /// <summary>
        /// Created in both constructors; the one-argument constructor hands this instance to
        /// DBConnection.Initconnection.
        /// </summary>
        private ldclasslibrary objclass = null;
        private string lcOption = string.Empty;
        private string lcUserParam = string.Empty;

        /// <summary>
        /// Stores the user and creates objclass, but never resolves DataBaseObj or calls
        /// DBConnection.Initconnection, so it suits callers that only need the query strings.
        /// </summary>
        public dalGroupMenuRoleUser(modUser vCurrUserObj, string PassValue)
        {
            currUserObj = vCurrUserObj;
            objclass = new ldclasslibrary();
        }

        /// <summary>
        /// The user is stored first because both the database lookup and the connection setup take
        /// it, and objclass is created before Initconnection so that call receives an instance
        /// rather than null.
        /// </summary>
        public dalGroupMenuRoleUser(modUser vCurrUserObj)
        {
            currUserObj = vCurrUserObj;
            objclass = new ldclasslibrary();
            DataBaseObj = DBHelper.GetDatabase(currUserObj);
            DBConnection.Initconnection(currUserObj, objclass, "");
        }
        private modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }

        /// <summary>
        /// Keeps only characters for which char.IsDigit is true, so "12a3" becomes "123" and null
        /// becomes empty; char.IsDigit also accepts non-ASCII decimal digits. Input with no digits
        /// leaves nothing after the "=" in the callers' WHERE clauses.
        /// </summary>
        private static string DigitsOnly(string value)
        {
            return value == null ? string.Empty : new string(value.Where(char.IsDigit).ToArray());
        }

        /// <summary>
        /// Lists the group names of the current user's firm. The firm number goes into the text
        /// without quotes, so it is compared as a number and FirmNumber needs to hold digits.
        /// </summary>
        public string GroupViewQuiry()
        {
            string lcSql = string.Empty;
            lcSql = "select Name from [ldsystem].[dbo].[Groups] ";
            lcSql = lcSql + "where [ldsystem].dbo.[Groups].firm=" + CurrUserObj.FirmNumber + "";
            lcSql = lcSql + " order by name ";
            return lcSql;
        }

        public string RoleQuiry(string lcGroupId)
        {
            // Cleaned before any text is built, because the id is spliced straight into the WHERE
            // clauses of both union halves below.
            lcGroupId = DigitsOnly(lcGroupId);
            string lcSql = string.Empty;
            lcSql = lcSql + " select distinct [ALDERIA].DBO.Roles.Name from [ldsystem].dbo.[GroupDetail], [ALDERIA].DBO.Roles ";
            // Matches roles by their id divided by 100; when roleid is an integer column this is
            // integer division, so group 12 matches role ids 1200 through 1299.
            lcSql = lcSql + " where [ldsystem].dbo.[GroupDetail].roleid / 100 = " + lcGroupId + " and ";
            // The same FunctionAreaId filter is repeated in the second half, so both sources
            // return the same kind of role.
            lcSql = lcSql + " [ldsystem].dbo.[GroupDetail].roleId = [ALDERIA].DBO.Roles.uid and [ALDERIA].DBO.Roles.FunctionAreaId = 74 ";

            // Only firms "1" and "3" also pull roles from the alderia copy of GroupDetail. Every
            // other firm reads ldsystem only.
            if (CurrUserObj.FirmNumber == "1" || CurrUserObj.FirmNumber == "3")
            {
                // UNION drops duplicates, so a role name found in both copies of GroupDetail
                // appears once.
                lcSql = lcSql + " union";
                lcSql = lcSql + " select distinct [ALDERIA].DBO.Roles.Name ";
                lcSql = lcSql + " from [alderia].dbo.[GroupDetail], ";
                lcSql = lcSql + " [ALDERIA].DBO.Roles ";
                lcSql = lcSql + " where [alderia].dbo.[GroupDetail].roleid / 100 = " + lcGroupId + " and ";
                lcSql = lcSql + " [alderia].dbo.[GroupDetail].roleId = [ALDERIA].DBO.Roles.uid ";
                lcSql = lcSql + " and [ALDERIA].DBO.Roles.FunctionAreaId = 74 ";
            }
            else lcSql = lcSql + " ";

            // Appended after the optional union so the ORDER BY sorts the combined result; it has
            // to stay the last clause of the text.
            lcSql = lcSql + " order by [ALDERIA].DBO.Roles.Name ";
            return lcSql;
        }

        /// <summary>
        /// Lists each role of the group with its menu name. The rows come from two sources: group
        /// rows in ldsystem that carry a menucontrol, and RolesMenu links in ALDERIA.
        /// </summary>
        public string menuLookup(string lcGroupId)
        {
            // Same digit filter as RoleQuiry; the id is used in both union halves below.
            lcGroupId = DigitsOnly(lcGroupId);
            string lcSql = string.Empty;
            // The union is wrapped in the derived table "a" so the outer query can put the columns
            // in the order Actual_Menu_Name, Menu, ROLEID and sort the combined rows by the alias
            // names.
            lcSql = lcSql + "select Actual_Menu_Name,Menu, ROLEID from (";
            lcSql = lcSql + "select [ldsystem].dbo.[GroupDetail].roleid, [ldsystem].dbo.[Groups].name as Actual_Menu_Name, [ALDERIA].dbo.[Menu].name as Menu ";
            lcSql = lcSql + "from [ldsystem].dbo.[GroupDetail], ";
            lcSql = lcSql + "[ldsystem].dbo.[Groups], ";
            lcSql = lcSql + "[ALDERIA].dbo.[Menu] ";
            lcSql = lcSql + "where [ldsystem].dbo.[GroupDetail].roleId / 100 = " + lcGroupId + " and ";
            // Groups whose menucontrol is zero or less are left out, since only a positive value
            // can match a Menu id here.
            lcSql = lcSql + "[ldsystem].dbo.[GroupDetail].roleId = [ldsystem].dbo.[Groups].roleId and [ldsystem].dbo.[Groups].menucontrol > 0 and ";
            lcSql = lcSql + "[ldsystem].dbo.[Groups].menucontrol = [ALDERIA].dbo.[Menu].id ";
            lcSql = lcSql + " union ";
            // UNION matches columns by position, so this select has to keep the order role id,
            // role name, menu name to line up with the first half.
            lcSql = lcSql + "select [ALDERIA].DBO.RolesMenu.RoleId, [ALDERIA].DBO.Roles.Name as Actual_Menu_Name, [ALDERIA].dbo.[Menu].name as Menu ";
            lcSql = lcSql + "from [ALDERIA].DBO.RolesMenu, [ALDERIA].DBO.Roles, [ALDERIA].dbo.[Menu] ";
            lcSql = lcSql + "where [ALDERIA].DBO.RolesMenu.RoleId / 100 = " + lcGroupId + " and  ";
            lcSql = lcSql + "[ALDERIA].DBO.RolesMenu.MenuId = [ALDERIA].dbo.[Menu].id and [ALDERIA].DBO.RolesMenu.RoleId = [ALDERIA].DBO.Roles.Uid ";
            lcSql = lcSql + ") as a order by Actual_Menu_Name, Menu ";
            return lcSql;
        }

        /// <summary>
        /// Returns one of two queries. A non-blank UserAppr gives a plain user list; null, empty or
        /// whitespace gives a multi-step batch built on temp tables #temp, #temp2 and #temp3.
        /// </summary>
        public string UserDetailQuiry(string UserAppr = null)
        {
            string lcSql = string.Empty;
            if (!String.IsNullOrWhiteSpace(UserAppr))
            {
                lcSql = lcSql + "select alderia.dbo.users.Login,convert(varchar,alderia.dbo.Users.firm) + '-' + alderia.dbo.Users.firmname AS firm,";
                // Left(13,4) turns the integer 13 into text and keeps up to four characters,
                // giving '13'. Users with no login date show '13' as LAST_LOGIN_DATE, and only
                // those rows get '13' in STARTEDON from Right(13,4); the rest get NULL there.
                lcSql = lcSql + " case when alderia.dbo.Users.LAST_LOGIN_DATE is null then Left(13,4) else convert(varchar, alderia.dbo.Users.LAST_LOGIN_DATE) End as LAST_LOGIN_DATE , Case When alderia.dbo.Users.LAST_LOGIN_DATE is NULL then Right(13,4) End as STARTEDON ";
                lcSql = lcSql + "from alderia.dbo.users ";
                // Only firm "1" adds a WHERE, limiting the list to firm 1 users whose Status is
                // not 'X'; for any other firm the query lists every user.
                if (CurrUserObj.FirmNumber.Equals("1")) lcSql = lcSql + " where users.[Status] <> 'X' and users.firm = '" + CurrUserObj.FirmNumber + "'";
                lcSql = lcSql + " order by alderia.dbo.Users.login ";
            }
            else
            {
                // The batch first fills #temp with pairs of login date and firm, then collects the
                // matching logins in #temp2, and finally builds #temp3 and selects from it. Only
                // that final select returns rows.
                lcSql = lcSql + "declare @totalLogins int, @cnt int, @Last int, @Middle int";
                lcSql = lcSql + " set @totalLogins = 10";
                lcSql = lcSql + " set @cnt = 1";
                lcSql = lcSql + " set @Last = @totalLogins";
                lcSql = lcSql + " if OBJECT_ID('tempdb..#temp') is not null";
                lcSql = lcSql + "  Drop Table #temp";
                lcSql = lcSql + "  Create Table #temp([Left] Varchar(20), [Right] Varchar(25))";
                // Starting values: @totalLogins 10, @cnt 1, @Last 10 and @Middle 10%2 = 0. The
                // loop runs while @cnt < 10, so @cnt takes the values 1 through 9.
                lcSql = lcSql + "  set @Middle = @totalLogins%2";
                lcSql = lcSql + "  while @cnt<@totalLogins";
                lcSql = lcSql + " begin";
                lcSql = lcSql + " if(@cnt = (@totalLogins-@Last))";
                lcSql = lcSql + " Begin";
                lcSql = lcSql + "  Insert into #temp";
                lcSql = lcSql + "  select 'yyyy-MM-dd hh:mm:ss',''";
                lcSql = lcSql + "  select @Last = @Last-1";
                lcSql = lcSql + " end";
                lcSql = lcSql + "  else If((@Middle%2 !=0 ) and (@cnt = ((@totalLogins)/2))) OR (@Last = @cnt)";
                lcSql = lcSql + " begin";
                lcSql = lcSql + "  Insert into #temp ";
                lcSql = lcSql + " select 'yyyy-MM-dd hh:mm:ss',''";
                lcSql = lcSql + " select @Middle = @Middle-1";
                lcSql = lcSql + " end";
                lcSql = lcSql + " else";
                lcSql = lcSql + " begin";
                lcSql = lcSql + " insert into #temp select a.LAST_LOGIN_DATE, u.firm";
                lcSql = lcSql + " from";
                // u numbers users within each firm by LAST_LOGIN_DATE, and a numbers all users by
                // the same column; joined on LOGIN, a pass inserts only when the user at overall
                // position @cnt also sits at position @Last inside its firm. The first pass that
                // reaches this branch, with @Last 10 and @cnt 1, pairs 10 with 1, and the next
                // pairs 9 with 2.
                lcSql = lcSql + "(SELECT row_number() over(Partition by firm order by LAST_LOGIN_DATE) as rownum, *from alderia.dbo.users) u";
                lcSql = lcSql + " Left outer join(SELECT row_number() over(Order by LAST_LOGIN_DATE) as rownum, *from alderia.dbo.users )";
                lcSql = lcSql + " a on u.LOGIN = a.LOGIN";
                lcSql = lcSql + " where u.rownum =@Last and a.rownum =@cnt";
                lcSql = lcSql + " select @Middle = @Middle-1";
                lcSql = lcSql + " select @Last = @Last-1";
                lcSql = lcSql + " end";
                // Wraps @Last back to 10 once it counts down to zero, so it never reaches zero at
                // the next comparison.
                lcSql = lcSql + " if(@Last=0)";
                lcSql = lcSql + " Set @Last = @totalLogins";
                lcSql = lcSql + " select @cnt = @cnt+1";
                lcSql = lcSql + " end";
                lcSql = lcSql + " if OBJECT_ID('tempdb..#temp2') is not null";
                lcSql = lcSql + "  Drop Table #temp2";
                lcSql = lcSql + "  create table #temp2(Logindetails Varchar(128))";
                // Turns the (date, firm) pairs back into logins. A NULL login date is read as ''
                // so it can meet a #temp row, and the firm has to match as well.
                lcSql = lcSql + "  insert into #temp2 select alderia.dbo.users.login";
                lcSql = lcSql + "  from alderia.dbo.Users inner join #temp ";
                lcSql = lcSql + " on isnull(users.LAST_LOGIN_DATE,'') = #temp.[Left]  ";
                lcSql = lcSql + " and users.firm = #temp.[Right] ";
                lcSql = lcSql + " if OBJECT_ID('tempdb..#temp3') is not null";
                lcSql = lcSql + "  Drop Table #temp3";
                lcSql = lcSql + "  create table #temp3(Login Varchar(128), firm varchar(128), STARTEDON varchar(128), LAST_LOGIN_DATE varchar(128))";
                lcSql = lcSql + "  insert into #temp3 select users.login, ";
                // Both arms open a CASE that the next line closes, so the text stays valid for
                // either firm. For firm "1", users of firm 1 are labelled 'ALL'; the other arm's
                // test 1 = 0 is never true, so every user gets "number-firmname".
                if (CurrUserObj.FirmNumber.Equals("1")) lcSql = lcSql + "case when convert(varchar,alderia.dbo.Users.firm) = '" + CurrUserObj.FirmNumber + "' then 'ALL' else";
                else lcSql = lcSql + "case when 1 = 0 then '' else";
                lcSql = lcSql + " convert(varchar,alderia.dbo.Users.firm) + '-' + alderia.dbo.users.firmname  end firm,";
                // A user with no login date gets 13 in the STARTEDON column and '13' in
                // LAST_LOGIN_DATE; a user with a date gets NULL in STARTEDON and the converted
                // date.
                lcSql = lcSql + " case when alderia.dbo.Users.LAST_LOGIN_DATE is Null then 13 end, case when alderia.dbo.Users.LAST_LOGIN_DATE is Null then '13' else convert(varchar, alderia.dbo.Users.LAST_LOGIN_DATE) end";
                lcSql = lcSql + "  from alderia.dbo.Users inner join #temp2";
                // Keeps only users whose STATUS is 'A' or who have logged in at least once, among
                // the logins collected in #temp2.
                lcSql = lcSql + "  ON (users.STATUS='A' OR users.LAST_LOGIN_DATE is Not NULL) and users.LOGIN = #temp2.LogInDetails";
                // LOGIN_TIME falls back to STARTEDON for rows written with 13 because they had no
                // login date, and otherwise repeats LAST_LOGIN_DATE.
                lcSql = lcSql + "  select *, (case when LAST_LOGIN_DATE = 13 then STARTEDON else LAST_LOGIN_DATE END) AS LOGIN_TIME from #temp3";
                lcSql = lcSql + "  order by LAST_LOGIN_DATE desc";
            }
            return lcSql;
        }

        /// <summary>
        /// Calls OptionHistory and then returns a batch that runs in stages: users go into #temp,
        /// then #firmtable, then one row per login into #firmlogin and #firmtable1. Three cursor
        /// passes then copy rows into #firmfinal, #firmfinal1 and #firmfinalfinal, and the final
        /// select returns #firmfinalfinal.
        /// </summary>
        public string UserReportQuiry(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            lcOption = "FIRMCALL";
            // Both dates are written in 24-hour form with HH, as two rows joined by UNION ALL; the
            // same format is used again for the date filter below.
            lcUserParam = "Select 'yyyy-MM-dd hh:mm:ss', '" + DtFrom.ToString("yyyy-MM-dd HH:mm:ss") + "'";
            lcUserParam = lcUserParam + "Union all Select 'yyyy-MM-dd hh:mm:ss', '" + DtTo.ToString("yyyy-MM-dd HH:mm:ss") + "';";
            iRetVal = 2156;
            // Runs on every call, before any SQL is built, whether or not the caller later
            // executes the returned text.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(lcOption, lcUserParam, iRetVal, "Firm", "", "", 0, true);

            string lcSql = string.Empty;
            // Every temp table in this batch is dropped first if it already exists, so running the
            // batch again on the same connection does not fail at CREATE TABLE.
            lcSql = lcSql + "IF OBJECT_ID('tempdb..#temp') is not null";
            lcSql = lcSql + " Drop Table #temp";
            // Login is the primary key, so the insert fails if ALDERIA.dbo.users holds the same
            // login twice.
            lcSql = lcSql + " CREATE Table #temp (Login varchar(50) Primary Key, Status varchar(1), Description varchar(250), LastLogin varchar(30), Firm integer)";
            lcSql = lcSql + " INSERT INTO #temp ( Select users.login,  users.status, users.description, isnull(users.LAST_LOGIN_DATE, ''), users.firm";
            lcSql = lcSql + " from ALDERIA.dbo.users";
            // Only the exact, case-sensitive string "true" adds the date range, and both bounds
            // are exclusive; any other value, such as "True", returns all users.
            if (ChkDate == "true")
            {
                lcSql = lcSql + " WHERE ((users.LAST_LOGIN_DATE > '" + DtFrom.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                lcSql = lcSql + " and users.LAST_LOGIN_DATE < '" + DtTo.ToString("yyyy-MM-dd HH:mm:ss") + "')";
            }
            lcSql = lcSql + ")";
            lcSql = lcSql + " IF OBJECT_ID('tempdb..#firmtable') is not null ";
            lcSql = lcSql + " Drop table #firmtable";
            lcSql = lcSql + " Create Table #firmtable (Login_ID varchar(50) Primary Key, Status varchar(1), Name varchar(250), Last_Login varchar(30), Firm_ID integer)";
            lcSql = lcSql + " INSERT INTO #FIRMTABLE (";
            lcSql = lcSql + " Select #temp.login as Login_ID,";
            // Status 'A' is shown as 'Enabled' and an empty status as 'Active'; any other code is
            // passed through unchanged.
            lcSql = lcSql + " Case When #temp.status ='A' Then 'Enabled' When #temp.status ='' THEN 'Active' Else #temp.status End as Status,";
            lcSql = lcSql + " #temp.description as Name, #temp.lastlogin as Last_Login, #temp.firm as Firm_ID";
            // The inner join keeps only users whose firm number has a row in alderia.dbo.firm;
            // users of any other firm drop out of the report here.
            lcSql = lcSql + " from #temp inner join alderia.dbo.firm";
            lcSql = lcSql + " on #temp.firm = alderia.dbo.firm.number)";
            lcSql = lcSql + " IF OBJECT_ID('tempdb..#firmtable1') is not null";
            lcSql = lcSql + " Drop table #firmtable1";
            lcSql = lcSql + " Create Table #firmtable1(RowNum Integer Identity, Login_ID varchar(50) Primary Key, Status varchar(1), Name varchar(250), Last_Login varchar(30), Firm_ID integer)";
            lcSql = lcSql + " IF OBJECT_ID('tempdb..#firmlogin') is not null";
            lcSql = lcSql + " Drop Table #firmlogin";
            lcSql = lcSql + " Create Table #firmlogin (Firm_ID integer, Login_ID varchar(50), Login varchar(50), RowNum Integer)";
            // Walks each distinct login in order and writes one row per login into #firmlogin. The
            // row with the lowest Firm_ID is chosen, and the login is stored twice, as Login_ID
            // and as Login.
            lcSql = lcSql + " DECLARE Cite_Names CURSOR";
            lcSql = lcSql + " Forward_only Static For";
            lcSql = lcSql + " Select DISTINCT(Login_ID) from #firmtable";
            lcSql = lcSql + " order by login_ID";
            lcSql = lcSql + " DECLARE @Login varchar(50)";
            lcSql = lcSql + "  DECLARE	@Firm_ID Integer,";
            lcSql = lcSql + "   @Login_ID varchar(50),";
            lcSql = lcSql + "   @RowNum	Integer";
            lcSql = lcSql + " OPEN Cite_Names";
            lcSql = lcSql + " FETCH NEXT FROM Cite_Names INTO @Login";
            lcSql = lcSql + " WHILE @@FETCH_STATUS = 0";
            lcSql = lcSql + " BEGIN";
            lcSql = lcSql + "  INSERT INTO #firmlogin";
            lcSql = lcSql + "  (";
            // row_number restarts for each Login_ID and TOP (1) follows the same Firm_ID order, so
            // the row taken always has RowNum 1.
            lcSql = lcSql + "  SELECT TOP (1)" + "Firm_ID" + ", " + "Login_ID" + " , " + "@Login" + ", " + "RowNum" + "";
            lcSql = lcSql + "  From (";
            lcSql = lcSql + "  Select row_number() over(Partition by Login_ID order by Firm_ID asc) as Rownum, #firmtable.*From  #firmtable";
            lcSql = lcSql + "  Where #firmtable.Login_ID = " + "@Login" + "";
            lcSql = lcSql + "  ) #firmtable";
            lcSql = lcSql + "  ORDER BY Firm_ID asc";
            lcSql = lcSql + " )";
            lcSql = lcSql + " FETCH NEXT FROM Cite_Names INTO @Login";
            lcSql = lcSql + " END";
            lcSql = lcSql + " CLOSE Cite_Names";
            lcSql = lcSql + " DEALLOCATE Cite_Names";
            // IDENTITY_INSERT lets the RowNum values from #firmlogin be written into the identity
            // column, which needs the explicit column list below. Only one table per session can
            // have it ON, hence the OFF right after the insert.
            lcSql = lcSql + " SET IDENTITY_INSERT #firmtable1 ON";
            lcSql = lcSql + " Insert Into #firmtable1 (RowNum, Login_ID, Status, Name, Last_Login, Firm_ID) Select " + "#firmlogin" + "." + "RowNum" + ",";
            lcSql = lcSql + " #firmlogin.Login_ID, #firmtable.Status, #firmtable.Name, #firmtable.Last_Login, " + "#firmlogin." + "Firm_ID" + " from #firmtable , #firmlogin";
            // Joins back on both the login and the firm, so each #firmlogin row picks up the
            // Status, Name and Last_Login of exactly its own #firmtable row.
            lcSql = lcSql + " where #firmtable.Login_ID = " + "#firmlogin" + "." + "Login" + " and #firmtable.Firm_ID = " + "#firmlogin" + "." + "Firm_ID" + "";
            lcSql = lcSql + " Order by #firmlogin.Firm_ID";
            lcSql = lcSql + " SET IDENTITY_INSERT #firmtable1 OFF";
            lcSql = lcSql + " if OBJECT_ID('tempdb..#firmfinal') is not null";
            lcSql = lcSql + "  Drop Table #firmfinal";
            lcSql = lcSql + "  Create Table #firmfinal(RowNum Integer, LoginFinal_ID varchar(256), Status varchar(1), Name varchar(128), Last_Login varchar(30), Firm_ID integer, All_Firm varchar(128));";
            // Second stage: for each #firmlogin row it looks up the firm name and the row's
            // status, name and last login, then writes one row to #firmfinal.
            lcSql = lcSql + "  DECLARE Firm_Name CURSOR";
            lcSql = lcSql + "  FORWARD_ONLY STATIC FOR";
            lcSql = lcSql + "  select RowNum, Login_ID, Firm_ID";
            lcSql = lcSql + "  From #firmlogin";
            lcSql = lcSql + "  ORDER BY RowNum";
            lcSql = lcSql + " Declare @Firm_Name_ID integer";
            lcSql = lcSql + "  Declare	@Row_Num integer";
            lcSql = lcSql + "  Declare";
            lcSql = lcSql + "  @Name  varchar(128),";
            lcSql = lcSql + "  @Last_Login varchar(30),";
            lcSql = lcSql + "  @ALL_Firm   varchar(128),";
            lcSql = lcSql + "  @All_FirmName   varchar(128),";
            lcSql = lcSql + "  @Status   varchar(1),";
            lcSql = lcSql + "  @All_Desc   varchar(128)";
            lcSql = lcSql + "  OPEN Firm_Name;";
            lcSql = lcSql + " FETCH NEXT FROM Firm_Name INTO @Row_Num, @Login_ID, @Firm_Name_ID;";
            lcSql = lcSql + "  WHILE @@FETCH_STATUS = 0";
            lcSql = lcSql + "  BEGIN";
            // Reset on every pass because SELECT @x = ... leaves the variable unchanged when no
            // row matches, which would otherwise carry the previous login's values forward.
            lcSql = lcSql + "   SET @ALL_Firm = ''";
            lcSql = lcSql + "   SET @All_FirmName = ''";
            lcSql = lcSql + "   SET @Status = ''";
            lcSql = lcSql + "   SET @All_Desc = ''";
            lcSql = lcSql + " select @ALL_Firm = #firmlogin.firm_id";
            lcSql = lcSql + "   from #firmlogin";
            lcSql = lcSql + "  where RowNum = @Row_Num";
            lcSql = lcSql + "  and Login_ID = @Login_ID";
            lcSql = lcSql + "  select @All_FirmName = alderia.dbo.firm.name";
            lcSql = lcSql + "  from ALDERIA.dbo.firm";
            lcSql = lcSql + "  where alderia.dbo.firm.number = isnull(@ALL_Firm,0)";
            lcSql = lcSql + "   select @Status = #firmtable1.status";
            lcSql = lcSql + "  from #firmtable1";
            lcSql = lcSql + "   where RowNum = @Row_Num";
            lcSql = lcSql + "  and Login_ID = @Login_ID";
            lcSql = lcSql + "  select @All_Desc = #firmtable1.name";
            lcSql = lcSql + "  from #firmtable1";
            lcSql = lcSql + "   where RowNum = @Row_Num";
            lcSql = lcSql + "  and Login_ID = @Login_ID";
            lcSql = lcSql + "   select @Last_Login = #firmtable1.Last_Login";
            lcSql = lcSql + "  from #firmtable1";
            lcSql = lcSql + "  where #firmtable1.RowNum = @Row_Num";
            lcSql = lcSql + "  and #firmtable1.Login_ID = @Login_ID";
            lcSql = lcSql + " INSERT INTO #firmfinal (";
            lcSql = lcSql + " Select #firmtable1.RowNum as Row_Num, #firmtable1.Login_ID as LoginFinal_ID, #firmtable1.Status,";
            lcSql = lcSql + " case when @ALL_Firm < '0' then #firmtable1.Name else @All_Desc end Name,";
            lcSql = lcSql + " Case When " + "#firmtable1" + ".Last_Login ='' THEN 'Never Logged In' ELSE " + "#firmtable1" + ".Last_Login END as Last_Login, #firmtable1.firm_ID,";
            // @ALL_Firm is varchar, so these are string comparisons: firm 12 gives '12' > '0' and
            // the label "12 - <firm name>", while firm 0 fails the test and gets 'All'.
            lcSql = lcSql + " Case When @ALL_Firm > '0' Then convert(varchar,#firmtable1.firm_ID) + ' - ' + @All_FirmName Else 'All' End As ALL_Firm";
            lcSql = lcSql + " from #firmtable1";
            lcSql = lcSql + " where RowNum = @Row_Num";
            lcSql = lcSql + " and Login_ID = @Login_ID";
            lcSql = lcSql + " )";
            lcSql = lcSql + " FETCH NEXT FROM Firm_Name INTO @Row_Num, @Login_ID, @Firm_Name_ID;";
            lcSql = lcSql + "  END";
            lcSql = lcSql + "  CLOSE Firm_Name";
            lcSql = lcSql + " DEALLOCATE Firm_Name";
            lcSql = lcSql + "  if OBJECT_ID('tempdb..#firmfinal1') is not null";
            lcSql = lcSql + "  Drop Table #firmfinal1";
            lcSql = lcSql + "  Create Table #firmfinal1(RowNum Integer, LoginFinal_ID varchar(256), Status varchar(1), Name varchar(128), Last_Login varchar(30), Firm_ID integer, All_Firm varchar(128));";
            // Third stage: copies #firmfinal into #firmfinal1 row by row. The variables it fills
            // are reset on each pass for the same reason as in the previous loop.
            lcSql = lcSql + "  DECLARE Firm_Details CURSOR";
            lcSql = lcSql + "  FORWARD_ONLY STATIC FOR";
            lcSql = lcSql + "  select *";
            lcSql = lcSql + "  From #firmfinal";
            lcSql = lcSql + "  ORDER BY RowNum";
            lcSql = lcSql + " Declare @Security_ID integer";
            lcSql = lcSql + "  Declare	@Security_Row integer";
            lcSql = lcSql + "  Declare	@Security_Login varchar(256),";
            lcSql = lcSql + "  @Security_FirmName varchar(128),";
            lcSql = lcSql + "  @Security_LastLogin varchar(30),";
            lcSql = lcSql + "  @Security_AllFirm varchar(128),";
            lcSql = lcSql + "  @Security_Status varchar(1)";
            lcSql = lcSql + "  OPEN Firm_Details;";
            lcSql = lcSql + " FETCH NEXT FROM Firm_Details INTO @Security_Row, @Security_Login, @Security_Status, @Security_FirmName, @Security_LastLogin, @Security_ID, @Security_AllFirm;";
            lcSql = lcSql + "  WHILE @@FETCH_STATUS = 0";
            lcSql = lcSql + "  BEGIN";
            lcSql = lcSql + "   SET @Security_FirmName = ''";
            lcSql = lcSql + "   SET @Security_LastLogin = ''";
            lcSql = lcSql + "   SET @Security_Status = ''";
            lcSql = lcSql + "   SET @Security_AllFirm = ''";
            lcSql = lcSql + "   select @Security_Status = #firmfinal.status";
            lcSql = lcSql + "  from #firmfinal";
            lcSql = lcSql + "   where RowNum = @Security_Row";
            lcSql = lcSql + "  and LoginFinal_ID = @Security_Login";
            lcSql = lcSql + "  select @Security_FirmName = #firmfinal.name";
            lcSql = lcSql + "  from #firmfinal";
            lcSql = lcSql + "   where RowNum = @Security_Row";
            lcSql = lcSql + "  and LoginFinal_ID = @Security_Login";
            lcSql = lcSql + "   select @Security_LastLogin = #firmfinal.Last_Login";
            lcSql = lcSql + "  from #firmfinal";
            lcSql = lcSql + "  where #firmfinal.RowNum = @Security_Row";
            lcSql = lcSql + "  and #firmfinal.LoginFinal_ID = @Security_Login";
            lcSql = lcSql + "  select @Security_AllFirm = #firmfinal.ALL_Firm";
            lcSql = lcSql + "  from #firmfinal";
            lcSql = lcSql + "  where #firmfinal.RowNum = @Security_Row";
            lcSql = lcSql + "  and #firmfinal.LoginFinal_ID = @Security_Login";
            lcSql = lcSql + " INSERT INTO #firmfinal1 (";
            lcSql = lcSql + " Select #firmfinal.RowNum as Row_Num, #firmfinal.LoginFinal_ID as LoginFinal_ID, #firmfinal.Status,";
            lcSql = lcSql + " #firmfinal.Name,";
            lcSql = lcSql + " Case When " + "#firmfinal" + ".Last_Login ='' THEN 'Never Logged In' ELSE " + "#firmfinal" + ".Last_Login END as Last_Login, #firmfinal.firm_ID,";
            // Only the label 'All' survives this copy; any "number - name" label becomes NULL
            // because the CASE has no ELSE.
            lcSql = lcSql + " Case When @Security_AllFirm ='All' Then 'All' End As ALL_Firm";
            lcSql = lcSql + " from #firmfinal";
            lcSql = lcSql + " where RowNum = @Security_Row";
            lcSql = lcSql + " and LoginFinal_ID = @Security_Login";
            lcSql = lcSql + " )";
            lcSql = lcSql + " FETCH NEXT FROM Firm_Details INTO @Security_Row, @Security_Login, @Security_Status, @Security_FirmName, @Security_LastLogin, @Security_ID, @Security_AllFirm;";
            lcSql = lcSql + "  END";
            lcSql = lcSql + "  CLOSE Firm_Details";
            lcSql = lcSql + " DEALLOCATE Firm_Details";
            lcSql = lcSql + " if OBJECT_ID('tempdb..#firmfinalfinal') is not null";
            lcSql = lcSql + "  Drop Table #firmfinalfinal";
            lcSql = lcSql + "  Create Table #firmfinalfinal(Row_Num Integer, Login varchar(256), Status varchar(1), Name varchar(128), Last_Login varchar(30), Firm_ID integer, All_Firm varchar(128));";
            // Last stage: copies #firmfinal1 into #firmfinalfinal, renaming LoginFinal_ID to Login
            // and keeping the same 'All' rule.
            lcSql = lcSql + "  DECLARE Firm_Details1 CURSOR";
            lcSql = lcSql + "  FORWARD_ONLY STATIC FOR";
            lcSql = lcSql + "  select *";
            lcSql = lcSql + "  From #firmfinal1";
            lcSql = lcSql + "  ORDER BY RowNum";
            lcSql = lcSql + " Declare @Final_Security_ID integer";
            lcSql = lcSql + "  Declare	@Final_Security_Row integer";
            lcSql = lcSql + "  Declare	@Final_Security_Login varchar(256),";
            lcSql = lcSql + "  @Final_Security_FirmName varchar(128),";
            lcSql = lcSql + "  @Final_Security_LastLogin varchar(30),";
            lcSql = lcSql + "  @Final_Security_AllFirm varchar(128)";
            lcSql = lcSql + "  OPEN Firm_Details1;";
            // Fetches the status into @Status, which is declared in the Firm_Name stage of this
            // same batch; that declaration has to stay earlier in the text.
            lcSql = lcSql + " FETCH NEXT FROM Firm_Details1 INTO @Final_Security_Row, @Final_Security_Login, @Status, @Final_Security_FirmName, @Final_Security_LastLogin, @Final_Security_ID, @Final_Security_AllFirm;";
            lcSql = lcSql + "  WHILE @@FETCH_STATUS = 0";
            lcSql = lcSql + "  BEGIN";
            lcSql = lcSql + "   SET @Final_Security_FirmName = ''";
            lcSql = lcSql + "   SET @Final_Security_LastLogin = ''";
            lcSql = lcSql + "   SET @Final_Security_AllFirm = ''";
            lcSql = lcSql + "  select @Final_Security_FirmName = #firmfinal1.name";
            lcSql = lcSql + "  from #firmfinal1";
            lcSql = lcSql + "   where RowNum = @Final_Security_Row";
            lcSql = lcSql + "  and LoginFinal_ID = @Final_Security_Login";
            lcSql = lcSql + "   select @Final_Security_LastLogin = #firmfinal1.Last_Login";
            lcSql = lcSql + "  from #firmfinal1";
            lcSql = lcSql + "  where #firmfinal1.RowNum = @Final_Security_Row";
            lcSql = lcSql + "  and #firmfinal1.LoginFinal_ID = @Final_Security_Login";
            lcSql = lcSql + "  select @Final_Security_AllFirm = #firmfinal1.ALL_Firm";
            lcSql = lcSql + "  from #firmfinal1";
            lcSql = lcSql + "  where #firmfinal1.RowNum = @Final_Security_Row";
            lcSql = lcSql + "  and #firmfinal1.LoginFinal_ID = @Final_Security_Login";
            lcSql = lcSql + " INSERT INTO #firmfinalfinal (";
            lcSql = lcSql + " Select #firmfinal1.RowNum as Row_Num, #firmfinal1.LoginFinal_ID as Login, #firmfinal1.Status,";
            lcSql = lcSql + " #firmfinal1.Name,";
            lcSql = lcSql + " Case When " + "#firmfinal1" + ".Last_Login ='' THEN 'Never Logged In' ELSE " + "#firmfinal1" + ".Last_Login END as Last_Login, #firmfinal1.firm_ID,";
            lcSql = lcSql + " Case When @Final_Security_AllFirm ='All' Then 'All' End As ALL_Firm";
            lcSql = lcSql + " from #firmfinal1";
            lcSql = lcSql + " where RowNum = @Final_Security_Row";
            lcSql = lcSql + " and LoginFinal_ID = @Final_Security_Login";
            lcSql = lcSql + " )";
            lcSql = lcSql + " FETCH NEXT FROM Firm_Details1 INTO @Final_Security_Row, @Final_Security_Login, @Status, @Final_Security_FirmName, @Final_Security_LastLogin, @Final_Security_ID, @Final_Security_AllFirm;";
            lcSql = lcSql + "  END";
            lcSql = lcSql + "  CLOSE Firm_Details1";
            lcSql = lcSql + " DEALLOCATE Firm_Details1";
            // This is the only SELECT in the batch that returns rows to the caller; they are
            // ordered by the RowNum carried over from #firmlogin.
            lcSql = lcSql + "  select * from #firmfinalfinal order by row_Num";
            return lcSql;
        }
    }

}
