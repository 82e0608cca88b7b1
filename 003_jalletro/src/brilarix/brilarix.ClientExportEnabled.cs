/*
 * Exports policy traveller rows for one firm or a list of firms to a comma-separated file and
 * returns the same rows as a DataTable. Clientexportenabled first checks that the shared
 * connection on loldclasslibrary is open and that a 64-bit system is not running a 32-bit process.
 * It then settles the output folder and builds one SQL text from a select over live policy tables
 * and a select over the deleted-policy tables, with optional firm, client, active-client, date and
 * changes-only filters. The text is filled through an OracleDataAdapter kept on
 * loldclasslibrary.moDataadapter, each row is written as one line of the file, and the file path
 * is handed back through tcProductfile. Every exit after the connection check closes the shared
 * connection and leaves a message in gcErrormessage, so callers must reopen the connection before
 * the next call.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;

namespace brilarix
{
    public partial class brilarix
    {
        /// <summary>
        /// Returns the filled table and sets tcProductfile to the written file on success. On any
        /// failure it returns null, sets tcProductfile to null and puts the reason in
        /// loldclasslibrary.gcErrormessage. The flags are tested against exact values:
        /// tnTimeselection 1 turns on the date window, tnOnlymodified 1 the change-log restriction,
        /// tnOnlyactiveclient 1 the client-status filter, and tnEntireclient 0 the client-code
        /// pattern. A null or empty tcFirmfilter means the single firm in
        /// loldclasslibrary.gcFirmnumber.
        /// </summary>
        public DataTable Clientexportenabled(string tcFilepath, ldclasslibrary loldclasslibrary, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcProductfile, string tcVersionnumber, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnOnlymodified, int tnMarketwatch, int tncodefilter)
        {
            #region if the connection not open
            // Nothing is logged and nothing is closed on this path, because the connection is not
            // open; the caller only sees the INFO message and a null result.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "INFO:Database connection failed";
                tcProductfile = null;
                return null;
            }
            #endregion
            // A 32-bit process on a 64-bit system is refused before any folder or query work. The
            // connection is closed, null is returned, and the message names the mismatch.
            if (Environment.Is64BitOperatingSystem)
            {
                if (Environment.Is64BitProcess == false)
                {
                    loldclasslibrary.gcErrormessage = "OPERATING SYSTEM IS 64 BIT AND PROCESS IS RUNNING IN 32 BIT ";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    tcProductfile = null;
                    return null;
                }
            }

            // The writer and the SQL text are declared outside the try. This lets the catch close
            // a writer opened before a failure, and lets the error log record the SQL built so
            // far.
            StreamWriter textwriter = null;
            string lcSqlstr = string.Empty;

            #region
            string gcFilepath;


            try
            {
                // A blank or whitespace-only path falls back to the system temp folder. A null
                // tcFilepath throws on Trim and ends in the outer catch with a logged error.
                if (tcFilepath.Trim() == "")
                    gcFilepath = Path.GetTempPath();
                else
                    gcFilepath = tcFilepath.Trim();

                // A missing folder is created together with any missing parents. If creation
                // fails, the error is logged with the still-empty SQL text, the connection is
                // closed and null is returned.
                if (Directory.Exists(gcFilepath) == false)
                {
                    try
                    {
                        Directory.CreateDirectory(gcFilepath);
                    }
                    catch (Exception v_ex)
                    {
                        loldclasslibrary.gcErrormessage = "ERROR:Invalid path " + gcFilepath + ".Please select a valid folder and try again.";
                        loldclasslibrary.WriteToErrorLog("error", v_ex.StackTrace, loldclasslibrary.gcErrormessage, "", "ERROR", lcSqlstr);
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                            loldclasslibrary.gcConn.Close();
                        tcProductfile = null;
                        return null;
                    }
                }

                string lcdtfiler1 = string.Empty;
                // The date window applies only when tnTimeselection is 1. Both bounds are
                // inclusive, are compared on the date part, and are written as MM/dd/yyyy text.
                // The window is written against alias a and later rewritten for the deleted-policy
                // select, whose range table carries the alias range.
                if (tnTimeselection == 1)
                {

                    lcdtfiler1 = lcdtfiler1 + " and date(a.travelend) >=" + "'" + tdStartdate.ToString("MM/dd/yyyy") + "'";
                    lcdtfiler1 = lcdtfiler1 + " and date(a.travelend) <=" + "'" + tdEnddate.ToString("MM/dd/yyyy") + "'";
                }
                string lcPincodefile = string.Empty;
                // The file name is the trimmed user id, an underscore, today's date as yyyyMMdd
                // and .csv, placed in the chosen folder. A second run by the same user on the same
                // day writes over the earlier file, because the StreamWriter below opens the path
                // for overwrite.
                lcPincodefile = gcFilepath + "\\" + loldclasslibrary.gcUserid.Trim() + "_" + DateTime.Now.ToString("yyyyMMdd") + ".csv";

                // Filled by the query and returned to the caller; these are the same rows that go
                // into the file.
                DataTable tableedirector = new DataTable();

                // BindByName makes the provider match parameters by name rather than by position.
                // That lets the firm placeholders be repeated in several subqueries and appear in
                // any order relative to :clientlike.
                OracleCommand loCommand = new OracleCommand();
                loCommand.BindByName = true;
                string lcFirmlist = string.Empty;
                // Single quotes are stripped and the list is split on commas, with each entry
                // trimmed and bound as its own parameter. Example: "'A', 'B'" gives values A and B
                // bound as firm0 and firm1, and lcFirmlist becomes :firm0,:firm1 for the IN lists
                // below. An entry left empty by a trailing comma is still bound, as an empty
                // string.
                if (!string.IsNullOrEmpty(tcFirmfilter))
                {
                    string[] laFirms = tcFirmfilter.Replace(@"'", @"").Split(',');
                    for (int j = 0; j < laFirms.Length; j++)
                    {
                        string lcParam = "firm" + j.ToString();
                        loCommand.Parameters.Add(lcParam, OracleDbType.Varchar2).Value = laFirms[j].Trim();
                        lcFirmlist = lcFirmlist + (j > 0 ? "," : "") + ":" + lcParam;
                    }
                }

                // Live-policy select. Its constant code column is 1 here and 0 in the
                // deleted-policy select, so the first field of each output line shows which source
                // a row came from. Its column list matches the deleted-policy select name for name
                // and in the same order.
                lcSqlstr = lcSqlstr + "select CAST(1 AS double PRECISION) as code,";
                lcSqlstr = lcSqlstr + " CAST(upper('hi@vendor.example') AS varchar(100)) as BDMEmail,";
                lcSqlstr = lcSqlstr + " CAST(upper(p.pin) AS varchar(100)) COLLATE SQL_Latin1_General_CP1_CS_AS as PointOfSle,";
                lcSqlstr = lcSqlstr + " CAST('Gross Premium INR' AS varchar(100)) as payment,";
                lcSqlstr = lcSqlstr + " CAST(a.taxpaidto AS varchar(100)) as toCode,";
                lcSqlstr = lcSqlstr + " CAST(a.firstname AS varchar(100)) as fNmaeOfTra,";
                // When the first name is a single space, the middle name moves into the last-name
                // column and the middle-name column becomes null; otherwise first, middle and last
                // pass through unchanged. Example: first ' ', middle X, last Y gives first ' ',
                // middle null, last X.
                lcSqlstr = lcSqlstr + " CAST( CASE WHEN a.firstname =' ' THEN NULL ELSE a.middlename END AS varchar(100)) as mNmaeOfTra,";
                lcSqlstr = lcSqlstr + " CAST( CASE WHEN a.firstname =' ' THEN a.middlename ELSE a.lastname END AS varchar(100)) as lNmaeOfTra,";
                lcSqlstr = lcSqlstr + " CAST(0 AS double PRECISION) as Ageband,";
                lcSqlstr = lcSqlstr + " CAST(trunc(a.startvalue,0) AS int) as Age,";
                // Datefrom shifts the travel date forward by whole months, one month per travel
                // row of the policy whose country has taxtype S, with a null taxtype counted as X.
                // The shift applies only when taxpaidto is 58; any other value adds zero months.
                // Example: taxpaidto 58 with two such rows moves the date two months later.
                lcSqlstr = lcSqlstr + "CAST(ADD_MONTHS(CAST(a.traveldatavalue AS date),(CASE taxpaidto WHEN 58 THEN (select count(travel1.countryid)  from travel travel1  LEFT JOIN country ON travel1.countryid = country.countryid where ISNULL(country.taxtype,'X') = 'S' and travel1.policyid = pol.policyid ) ELSE 0 END)) as date) as Datefrom,";
                // Dateto is the same shifted date minus 1, which is one day earlier. With no
                // shift, Dateto is the day before the travel date itself.
                lcSqlstr = lcSqlstr + "CAST(ADD_MONTHS(CAST(a.traveldatavalue AS date),(CASE taxpaidto WHEN 58 THEN (select count(travel1.countryid)  from travel travel1 LEFT JOIN country ON travel1.countryid = country.countryid where ISNULL(country.taxtype,'X') = 'S' and travel1.policyid = pol.policyid ) ELSE 0 END)) - 1 AS date) as Dateto,";
                lcSqlstr = lcSqlstr + " CAST(a.firstname AS varchar(100)) as nmanom1,";
                lcSqlstr = lcSqlstr + " CAST( CASE WHEN a.firstname =' ' THEN NULL ELSE a.middlename END AS varchar(100)) as nmamom1,";
                lcSqlstr = lcSqlstr + " CAST( CASE WHEN a.firstname =' ' THEN a.middlename ELSE a.lastname END AS varchar(100)) as nmalnam1,";
                lcSqlstr = lcSqlstr + " CAST(a.passportnumber AS varchar(100)) as pnom1,";
                lcSqlstr = lcSqlstr + " CAST(country.name AS varchar(100)) as cityom1,";
                // The listed generationofapplicat values replace the stored email with a fixed
                // address; every other row keeps its own email.
                lcSqlstr = lcSqlstr + " CAST(CASE WHEN generationofapplicat in (14139822,121407,121406) THEN 'TA@INSURER.EXAMPLE' ELSE email END as varchar(100)) as email,";
                lcSqlstr = lcSqlstr + " CAST('INDIA' AS varchar(100)) as CountryName,";
                lcSqlstr = lcSqlstr + " CAST('2CP' AS varchar(100)) as formoccclassout,";
                lcSqlstr = lcSqlstr + " CAST('A002' AS varchar(100)) as alphacode8,";
                lcSqlstr = lcSqlstr + " CAST('INDIA' AS varchar(100)) as countryname1,";
                lcSqlstr = lcSqlstr + " CAST('Asia Minus Japan' AS varchar(100)) as desttypeid,";
                lcSqlstr = lcSqlstr + " CAST(0 AS int) as paidby,";
                lcSqlstr = lcSqlstr + " CAST(pol.policyid AS varchar(100)) as ourref,";
                lcSqlstr = lcSqlstr + " CAST('V2340030' AS varchar(100)) as vcode,";
                lcSqlstr = lcSqlstr + " CAST(1 AS long) as pnoom1,";
                // If more than one joined travel row has country id 12, a fixed region label is
                // used. Otherwise the column holds the policy's single country name, or an empty
                // string when the policy's countries do not resolve to exactly one.
                lcSqlstr = lcSqlstr + " case when (sum(case when ISNULL(travel.countryid,0) = 12 then 1 else 0 end) > 1) then  'WW EXCLUDING USA & CANADA' else CAST((CASE WHEN (select count(tempcountry.countryid) from country tempcountry where tempcountry.countryid in (select ss.countryid from travel ss where ss.policyid = pol.policyid)) = 1 THEN (SELECT name from country where countryid in (select ss.countryid from travel ss where ss.policyid = pol.policyid)) else '' end) as varchar(100)) END as countrynom1,";
                lcSqlstr = lcSqlstr + " CAST('Gross Premium INR' AS varchar(100)) as paymentgwp,";
                lcSqlstr = lcSqlstr + " CAST(0 AS long) as num0,";
                lcSqlstr = lcSqlstr + " CAST(Cast(5 as long) as long)  as spcover,";
                lcSqlstr = lcSqlstr + " CAST('SS' AS varchar(100))  as covcheck,";
                lcSqlstr = lcSqlstr + " CAST('' AS varchar(100)) as Data1,";
                lcSqlstr = lcSqlstr + " CAST('' AS varchar(100)) as Data2,";
                lcSqlstr = lcSqlstr + " CAST('' AS varchar(100)) as Data3,";
                lcSqlstr = lcSqlstr + " CAST('' AS varchar(100)) as Data4,";
                lcSqlstr = lcSqlstr + " CAST('' AS varchar(100)) as Data5,";
                lcSqlstr = lcSqlstr + " CAST('' AS varchar(100)) as Data6,";
                lcSqlstr = lcSqlstr + " CAST('' AS varchar(100)) as Data7,";
                lcSqlstr = lcSqlstr + " CAST(0 AS long) as numcountrynom1";
                lcSqlstr = lcSqlstr + " from policy AS pol";
                lcSqlstr = lcSqlstr + " left join departmen as dept on dept.departmentid = pol.departmentid";
                lcSqlstr = lcSqlstr + " left join pin as p on p.pinid = dept.pinid";
                lcSqlstr = lcSqlstr + " left JOIN taxrange AS a ON pol.policyid = a.policyid";
                lcSqlstr = lcSqlstr + " LEFT JOIN travel AS travel ON pol.policyid = travel.policyid";
                lcSqlstr = lcSqlstr + " LEFT JOIN country AS country ON travel.countryid = country.countryid";
                lcSqlstr = lcSqlstr + " LEFT JOIN data1 as data1 on data1.data1id = pol.data1id";
                lcSqlstr = lcSqlstr + " LEFT JOIN firm as firm ON pol.firmnumber = firm.firmnumber";
                // Excludes policies by rate name: two substring patterns, plus five names matched
                // with LIKE without wildcards, which acts as an equality test.
                lcSqlstr = lcSqlstr + " where pol.ratelongname not like '%?tune Travel%' ";
                lcSqlstr = lcSqlstr + " and pol.ratelongname not like '%Tune Protect%' ";
                lcSqlstr = lcSqlstr + " And NOT (Pol.RateLongName LIKE 'Capri' OR Pol.RateLongName LIKE 'eDirectors' OR Pol.RateLongName LIKE 'eFlipper' OR Pol.RateLongName LIKE 'eOutlook' OR Pol.RateLongName   LIKE 'iGuard') ";
                // Keeps only policies whose travel rows name exactly one country, so policies with
                // no travel rows or with several distinct countries drop out. The deleted-policy
                // select repeats the same test.
                lcSqlstr = lcSqlstr + " and (select count(tempcountry.countryid) from country tempcountry where tempcountry.countryid in (select ss.countryid from travel ss where ss.policyid = pol.policyid)) = 1";

                // With no tcFirmfilter, the session firm number is written into the text;
                // otherwise the bound :firmN list built above is used. Every subquery below makes
                // the same choice.
                if (string.IsNullOrEmpty(tcFirmfilter))
                    lcSqlstr = lcSqlstr + " and pol.firmnumber = " + loldclasslibrary.gcFirmnumber + "";
                else
                    lcSqlstr = lcSqlstr + " and pol.firmnumber  in (" + lcFirmlist + ")";


                // Drops live policies whose status starts with C or equals OX.
                lcSqlstr = lcSqlstr + "  and pol.policy_status not like 'C%'";
                lcSqlstr = lcSqlstr + " and pol.policy_status not in ('OX')";

                // Only when changes alone are requested: keeps only the policy ids found in the
                // alteration, cancellation, endorsement, travel, travel-log and release-5000
                // sources. Each source gets the same firm filter and, when tnTimeselection is 1,
                // the same date window.
                if (tnOnlymodified == 1)
                {
                    lcSqlstr = lcSqlstr + " and pol.policyid in ( ";
                    lcSqlstr = lcSqlstr + " select  endorsementid as polid";
                    lcSqlstr = lcSqlstr + " from polalog";
                    lcSqlstr = lcSqlstr + " where action = 'ALTERED'";
                    if (string.IsNullOrEmpty(tcFirmfilter))
                        lcSqlstr = lcSqlstr + " and firmnumber = " + loldclasslibrary.gcFirmnumber + "";
                    else
                        lcSqlstr = lcSqlstr + " and firmnumber  in (" + lcFirmlist + ")";

                    if (tnTimeselection == 1)
                    {
                        lcSqlstr = lcSqlstr + " and  dateandtime::date  >=" + "'" + tdStartdate.ToString("MM/dd/yyyy") + "'";
                        lcSqlstr = lcSqlstr + " and dateandtime::date <=" + "'" + tdEnddate.ToString("MM/dd/yyyy") + "'";
                    }
                    lcSqlstr = lcSqlstr + " union ";
                    // action_value is cast to int so this branch yields integer policy ids like
                    // the other branches of the IN list.
                    lcSqlstr = lcSqlstr + "  select action_value::int as polid  from operationallog a";
                    lcSqlstr = lcSqlstr + " where menu_en = 'CANCELLATION'";
                    if (string.IsNullOrEmpty(tcFirmfilter))
                        lcSqlstr = lcSqlstr + " and firmnumber = " + loldclasslibrary.gcFirmnumber + "";
                    else
                        lcSqlstr = lcSqlstr + " and firmnumber  in (" + lcFirmlist + ")";
                    if (tnTimeselection == 1)
                    {
                        lcSqlstr = lcSqlstr + " and  dateandtime::date  >=" + "'" + tdStartdate.ToString("MM/dd/yyyy") + "'";
                        lcSqlstr = lcSqlstr + " and dateandtime::date <=" + "'" + tdEnddate.ToString("MM/dd/yyyy") + "'";
                    }

                    //polendorsementlog
                    lcSqlstr = lcSqlstr + " union ";
                    lcSqlstr = lcSqlstr + "  select  endorsementid as polid";
                    lcSqlstr = lcSqlstr + "  from polendorsementlog";
                    if (string.IsNullOrEmpty(tcFirmfilter))
                        lcSqlstr = lcSqlstr + "  where firmnumber = " + loldclasslibrary.gcFirmnumber + "";
                    else
                        lcSqlstr = lcSqlstr + "  where firmnumber  in (" + lcFirmlist + ")";
                    if (tnTimeselection == 1)
                    {
                        lcSqlstr = lcSqlstr + " and  dateandtime::date  >=" + "'" + tdStartdate.ToString("MM/dd/yyyy") + "'";
                        lcSqlstr = lcSqlstr + " and dateandtime::date <=" + "'" + tdEnddate.ToString("MM/dd/yyyy") + "'";
                    }
                    lcSqlstr = lcSqlstr + " union ";
                    lcSqlstr = lcSqlstr + "  select  endorsementid as polid";
                    lcSqlstr = lcSqlstr + "  from polendorsementlog where activeno = 4";
                    if (string.IsNullOrEmpty(tcFirmfilter))
                        lcSqlstr = lcSqlstr + "  and firmnumber = " + loldclasslibrary.gcFirmnumber + "";
                    else
                        lcSqlstr = lcSqlstr + "  and firmnumber  in (" + lcFirmlist + ")";
                    if (tnTimeselection == 1)
                    {
                        lcSqlstr = lcSqlstr + " and  dateandtime::date  >=" + "'" + tdStartdate.ToString("MM/dd/yyyy") + "'";
                        lcSqlstr = lcSqlstr + " and dateandtime::date <=" + "'" + tdEnddate.ToString("MM/dd/yyyy") + "'";
                    }

                    // from travel
                    lcSqlstr = lcSqlstr + " union ";
                    // Travel rows are picked by dateadded rather than dateandtime, with the same
                    // inclusive bounds.
                    lcSqlstr = lcSqlstr + "  select distinct policyid as polid";
                    lcSqlstr = lcSqlstr + "  from travel";
                    if (string.IsNullOrEmpty(tcFirmfilter))
                        lcSqlstr = lcSqlstr + "  where firmnumber = " + loldclasslibrary.gcFirmnumber + "";
                    else
                        lcSqlstr = lcSqlstr + "  where firmnumber  in (" + lcFirmlist + ")";
                    if (tnTimeselection == 1)
                    {
                        lcSqlstr = lcSqlstr + " and  dateadded::date  >=" + "'" + tdStartdate.ToString("MM/dd/yyyy") + "'";
                        lcSqlstr = lcSqlstr + " and dateadded::date <=" + "'" + tdEnddate.ToString("MM/dd/yyyy") + "'";
                    }
                    // from travellog

                    lcSqlstr = lcSqlstr + " union ";
                    lcSqlstr = lcSqlstr + "  select distinct policyid as polid";
                    lcSqlstr = lcSqlstr + "  from travellog";
                    if (string.IsNullOrEmpty(tcFirmfilter))
                        lcSqlstr = lcSqlstr + "  where firmnumber = " + loldclasslibrary.gcFirmnumber + "";
                    else
                        lcSqlstr = lcSqlstr + "  where firmnumber  in (" + lcFirmlist + ")";
                    if (tnTimeselection == 1)
                    {
                        lcSqlstr = lcSqlstr + " and  dateandtime::date  >=" + "'" + tdStartdate.ToString("MM/dd/yyyy") + "'";
                        lcSqlstr = lcSqlstr + " and dateandtime::date <=" + "'" + tdEnddate.ToString("MM/dd/yyyy") + "'";
                    }
                    // from policy
                    lcSqlstr = lcSqlstr + " union ";
                    lcSqlstr = lcSqlstr + "  select policyid as polid";
                    // Policies with release_number 5000 are included, with dateadded as their date
                    // column.
                    lcSqlstr = lcSqlstr + "  from policy where release_number = 5000";
                    if (string.IsNullOrEmpty(tcFirmfilter))
                        lcSqlstr = lcSqlstr + "  and firmnumber = " + loldclasslibrary.gcFirmnumber + "";
                    else
                        lcSqlstr = lcSqlstr + "  and firmnumber  in (" + lcFirmlist + ")";
                    if (tnTimeselection == 1)
                    {
                        lcSqlstr = lcSqlstr + " and  dateadded::date  >=" + "'" + tdStartdate.ToString("MM/dd/yyyy") + "'";
                        lcSqlstr = lcSqlstr + " and dateadded::date <=" + "'" + tdEnddate.ToString("MM/dd/yyyy") + "'";
                    }




                    // Closes the change-log list and adds a union, so that the deleted-policy
                    // select below attaches to the live one.
                    lcSqlstr = lcSqlstr + " ) union ";




                }

                // Deleted-policy select, reading the deleted tables and using DISTINCT to drop
                // rows repeated by the joins. Unlike the live select, email is always the fixed
                // address, and Datefrom and Dateto both equal the travel date with no month shift.
                lcSqlstr = lcSqlstr + (@"SELECT distinct CAST(0 AS double PRECISION) as code,");
                lcSqlstr = lcSqlstr + (@" CAST(upper('hi@vendor.example') AS varchar(100))  as BDMEmail,");
                lcSqlstr = lcSqlstr + (@" CAST(upper(p.pin) AS varchar(100)) as PointOfSle,");
                lcSqlstr = lcSqlstr + (@" CAST('Gross Premium INR' AS varchar(100)) as payment,");
                lcSqlstr = lcSqlstr + (@" CAST(range.taxpaidto AS varchar(100)) as toCode,");
                lcSqlstr = lcSqlstr + (@" CAST(range.firstname AS varchar(100)) as fNmaeOfTra,");
                lcSqlstr = lcSqlstr + (@" CAST( CASE WHEN range.firstname =' ' THEN NULL ELSE range.middlename END AS varchar(100)) as mNmaeOfTra,");
                lcSqlstr = lcSqlstr + (@" CAST( CASE WHEN range.firstname =' ' THEN range.middlename ELSE range.lastname END AS varchar(100)) as lNmaeOfTra,");
                lcSqlstr = lcSqlstr + (@" CAST(0 AS double PRECISION) as Ageband,");
                lcSqlstr = lcSqlstr + (@" CAST(trunc(range.startvalue,0) AS int) as Age,");
                lcSqlstr = lcSqlstr + (@" CAST( range.traveldatavalue AS date) as Datefrom,");
                lcSqlstr = lcSqlstr + (@" CAST(range.traveldatavalue AS date)  as Dateto,");
                lcSqlstr = lcSqlstr + (@" CAST(range.firstname AS varchar(100)) as nmanom1,");
                lcSqlstr = lcSqlstr + (@" CAST( CASE WHEN range.firstname =' ' THEN NULL ELSE range.middlename END AS varchar(100)) as nmamom1,");
                lcSqlstr = lcSqlstr + (@" CAST( CASE WHEN range.firstname =' ' THEN range.middlename ELSE range.lastname END AS varchar(100)) as nmalnam1,");
                lcSqlstr = lcSqlstr + (@" CAST(range.passportnumber AS varchar(100)) as pnom1,");
                lcSqlstr = lcSqlstr + (@" CAST(country.name AS varchar(100)) as cityom1,");
                lcSqlstr = lcSqlstr + (@" CAST('TA@INSURER.EXAMPLE' AS varchar(100)) as email,");
                lcSqlstr = lcSqlstr + (@" CAST('INDIA' AS varchar(100)) as CountryName,");
                lcSqlstr = lcSqlstr + (@" CAST('2CP' AS varchar(100)) as formoccclassout,");
                lcSqlstr = lcSqlstr + (@" CAST('A002' AS varchar(100)) as alphacode8,");
                lcSqlstr = lcSqlstr + (@" CAST('INDIA' AS varchar(100)) as countryname1,");
                lcSqlstr = lcSqlstr + (@" CAST('Asia Minus Japan' AS varchar(100)) as desttypeid,");
                lcSqlstr = lcSqlstr + (@" CAST(0 AS int) as paidby,");
                lcSqlstr = lcSqlstr + (@" CAST(pol.policyid AS varchar(100)) as ourref,");
                lcSqlstr = lcSqlstr + (@" CAST('V2340030' AS varchar(100))as vcode,");
                lcSqlstr = lcSqlstr + (@" CAST(1 AS long) as pnoom1,");
                // Holds the single country name when the policy's travel rows resolve to one
                // country, else a single space; this select has no region-label case.
                lcSqlstr = lcSqlstr + (@" CAST((CASE WHEN (select count(tempcountry.countryid) from country tempcountry where tempcountry.countryid in (select ss.countryid from travel ss where ss.policyid = pol.policyid)) = 1 THEN (SELECT name from country where countryid in (select ss.countryid from travel ss where ss.policyid = pol.policyid)) else ' ' end) as varchar(100)) as countrynom1,");
                lcSqlstr = lcSqlstr + (@" CAST('Gross Premium INR' AS varchar(100)) as paymentgwp,");
                lcSqlstr = lcSqlstr + (@" CAST(0 AS long) as num0,");
                lcSqlstr = lcSqlstr + (@" CAST(Cast(5 as long) as long) as spcover,");
                lcSqlstr = lcSqlstr + (@" CAST('SS' AS varchar(100)) as covcheck,");
                lcSqlstr = lcSqlstr + (@" CAST('' AS varchar(100)) as Data1,");
                lcSqlstr = lcSqlstr + (@" CAST('' AS varchar(100)) as Data2,");
                lcSqlstr = lcSqlstr + (@" CAST('' AS varchar(100)) as Data3,");
                lcSqlstr = lcSqlstr + (@" CAST('' AS varchar(100)) as Data4,");
                lcSqlstr = lcSqlstr + (@" CAST('' AS varchar(100)) as Data5,");
                lcSqlstr = lcSqlstr + (@" CAST('' AS varchar(100)) as Data6,");
                lcSqlstr = lcSqlstr + (@" CAST('' AS varchar(100)) as Data7,");
                lcSqlstr = lcSqlstr + (@" CAST(0 AS long) as numcountrynom1");
                lcSqlstr = lcSqlstr + (@" FROM polpolicydeleted pol");
                lcSqlstr = lcSqlstr + (@" left JOIN taxdeletedrange range ON pol.policyid = range.policyid");
                lcSqlstr = lcSqlstr + (@" LEFT JOIN traveldeleted travel ON pol.policyid = travel.policyid");
                lcSqlstr = lcSqlstr + (@" LEFT JOIN country ON travel.countryid = country.countryid");
                lcSqlstr = lcSqlstr + (@" left join departmen as dept on dept.departmentid = pol.departmentid");
                lcSqlstr = lcSqlstr + (@" left join pin as p on p.pinid = dept.pinid");
                // Applies the same rate-name exclusions as the live select, with the five names
                // compared by = here.
                lcSqlstr = lcSqlstr + (@" where pol.ratelongname not like '%?tune Travel%'");
                lcSqlstr = lcSqlstr + (@" and pol.ratelongname not like '%Tune Protect%' ");
                lcSqlstr = lcSqlstr + (@" And NOT (Pol.RateLongName = 'Capri' OR Pol.RateLongName = 'eDirectors' OR Pol.RateLongName = 'eFlipper' OR Pol.RateLongName = 'eOutlook' OR Pol.RateLongName   = 'iGuard') ");
                lcSqlstr = lcSqlstr + (@" and (select count(tempcountry.countryid) from country tempcountry where tempcountry.countryid in (select ss.countryid from travel ss where ss.policyid = pol.policyid)) = 1");
                // Drops deleted policies whose trimmed policy_valid is C.
                lcSqlstr = lcSqlstr + (@" and trim(pol.policy_valid) not in ('C')");

                // Applies the date window built earlier, with its alias switched from a to range.
                // When tnTimeselection is not 1 the string is empty and nothing is added.
                lcSqlstr = lcSqlstr + lcdtfiler1.Replace("a.travelend", "range.travelend");

                if (tnEntireclient == 0)
                {
                    // A null client pattern becomes empty. Surrounding single quotes are removed
                    // and doubled quotes inside are reduced to one, so a value already quoted as a
                    // SQL literal binds as the raw pattern. Example: 'AB''C%' becomes AB'C% and
                    // matches client codes starting with AB'C. A lone quote is shorter than 2
                    // characters and is left as it is.
                    string lcClientlike = (tcClientlike ?? string.Empty).Trim();
                    if (lcClientlike.Length >= 2 && lcClientlike.StartsWith("'") && lcClientlike.EndsWith("'"))
                        lcClientlike = lcClientlike.Substring(1, lcClientlike.Length - 2).Replace("''", "'");
                    loCommand.Parameters.Add("clientlike", OracleDbType.Varchar2).Value = lcClientlike;
                    lcSqlstr = lcSqlstr + (@" and pol.clientcode like :clientlike");
                }

                if (string.IsNullOrEmpty(tcFirmfilter))
                    lcSqlstr = lcSqlstr + (@" and pol.firmnumber = " + loldclasslibrary.gcFirmnumber + "");
                else
                    lcSqlstr = lcSqlstr + (@" and pol.firmnumber  in (" + lcFirmlist + ")");

                // Active clients only: drops rows marked DT in tobedeleted and rows whose trimmed
                // clientstatus is DO, DT or TT.
                if (tnOnlyactiveclient == 1)
                {
                    lcSqlstr = lcSqlstr + (@" and pol.tobedeleted not in ('DT') AND trim(pol.clientstatus) NOT IN ('DO','DT','TT')");
                }

                if (tnOnlymodified == 1)
                {
                    lcSqlstr = lcSqlstr + (@" and tablename in ('policy','taxrange','travel','country')");
                }
                // Rows are sorted by the policy reference ourref and then by the Datefrom
                // result column. A policy's travellers therefore come out together, in
                // date order, in both the table and the file.
                lcSqlstr = lcSqlstr + (@" order by ourref, Datefrom");

                // The command runs on the shared connection, and the adapter is stored on
                // loldclasslibrary, so it stays reachable after this method returns. Fill returns
                // the number of rows added, which equals the count later reported in
                // gcErrormessage.
                loCommand.CommandText = lcSqlstr;
                loCommand.Connection = loldclasslibrary.gcConn;
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                int lnrecordcount = loldclasslibrary.moDataadapter.Fill(tableedirector);


                // The file is opened only after the query has run, so a failing query leaves any
                // existing file of the same name untouched.
                textwriter = new StreamWriter(lcPincodefile);


                // Each row becomes one comma-joined line of 19 fields, with code and pnom1 each
                // written twice. Columns are read by name, so reordering the select does not
                // change the file. Null columns come out as empty fields.
                for (int i = 0; i <= tableedirector.Rows.Count - 1; i++)
                {
                    // BDMEmail is padded with spaces or cut to exactly 40 characters and is not
                    // trimmed afterwards, so its field is always 40 wide; nmalnam1 is cut to 45
                    // and then trimmed. Dates are written as the current culture's DateTime text.
                    // The cover field writes 5 when spcover is 0 and 4 otherwise; both selects set
                    // spcover to 5, so these rows get 4.
                    textwriter.WriteLine(Convert.ToString(tableedirector.Rows[i]["code"]).Trim() + "," +
                                            Convert.ToString(tableedirector.Rows[i]["BDMEmail"]).Trim().PadRight(40, ' ').Substring(0, 40) + "," +
                                            Convert.ToString(tableedirector.Rows[i]["code"]).Trim() + "," +
                                            Convert.ToString(tableedirector.Rows[i]["fNmaeOfTra"]).Trim() + "," +
                                            Convert.ToString(tableedirector.Rows[i]["mNmaeOfTra"]).Trim() + "," +
                                            Convert.ToString(tableedirector.Rows[i]["lNmaeOfTra"]).Trim() + "," +
                                            Convert.ToString(tableedirector.Rows[i]["Ageband"]).Trim() + "," +
                                            Convert.ToString(tableedirector.Rows[i]["Datefrom"]).Trim() + "," +
                                            Convert.ToString(tableedirector.Rows[i]["Dateto"]).Trim() + "," +
                                            Convert.ToString(tableedirector.Rows[i]["Age"]).Trim() + "," +
                                            Convert.ToString(tableedirector.Rows[i]["nmanom1"]).Trim() + "," +
                                            Convert.ToString(tableedirector.Rows[i]["nmamom1"]).Trim() + "," +
                                            Convert.ToString(tableedirector.Rows[i]["nmalnam1"]).PadRight(45, ' ').Substring(0, 45).Trim() + "," +
                                            Convert.ToString(tableedirector.Rows[i]["pnom1"]).Trim() + "," +
                                            Convert.ToString(tableedirector.Rows[i]["cityom1"]).Trim() + "," +
                                            Convert.ToString(tableedirector.Rows[i]["pnom1"]).Trim() + "," +
                                            Convert.ToString(tableedirector.Rows[i]["countrynom1"]).Trim() + "," +
                                            (Convert.ToString(tableedirector.Rows[i]["spcover"]).Trim() == "0" ? "5" : "4") + "," +
                                            Convert.ToString(tableedirector.Rows[i]["covcheck"]).Trim()

                                        );
                }

                // Closing flushes the buffered lines to disk before the path is reported back.
                if (textwriter != null)
                {
                    textwriter.Close();
                }

                tcProductfile = lcPincodefile;
                // On success the message is INFO: followed by the row count, for example INFO:12
                // for twelve rows.
                loldclasslibrary.gcErrormessage = "INFO:" + tableedirector.Rows.Count.ToString();


                // The shared connection is closed on success, just as on every failure path.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();

                return tableedirector;
            }
            #endregion
            catch (Exception e)
            {
                int lnlineno = 0;
                if (Regex.IsMatch(e.StackTrace, @":line \d+$"))
                {
                    if (Regex.Match(e.StackTrace, @":line \d+$").Index > 0)
                        lnlineno = Convert.ToInt32(e.StackTrace.Substring(e.StackTrace.IndexOf(@":line ", 0) + 6));
                }

                // The message names the method through reflection. It is logged with the firm, the
                // user and the SQL text built so far, so the query in use at the failure can be
                // read from the log.
                loldclasslibrary.gcErrormessage = "Error in brilarix => Clientexportenabled" + " " + e.Message + Environment.NewLine + "Method: " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()" + " Line No:" + lnlineno;

                loldclasslibrary.WriteToErrorLog("ERROR", e.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcSqlstr);


                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();

                // Closing the writer here flushes the lines written before the failure, so a
                // partial file stays on disk.
                if (textwriter != null)
                {
                    textwriter.Close();
                }

                // A failure reports null for both the file path and the table, even when a file
                // was created.
                tcProductfile = null;
                return null;
            }

        }
    }
}
