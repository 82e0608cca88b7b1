/*
 * Builds an Oracle query for client contacts (mobile number and email normalised in SQL), fills a
 * table from it, then loads a comma-separated client file into a second table whose columns are
 * read from the database's column list. Both tables go back in one DataSet: "Webcontact" holds the
 * query rows and "InputAddon" the file rows. Each failure path sets gcErrormessage on the shared
 * library object and returns null, mostly after closing its connection. On success the connection
 * is left open and the shared data adapter holds the column-name query.
 */
using System;
using System.Data;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Globalization;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using Veldevio;


namespace Veldevio
{
    public partial class clientdetail
    {
        /// <summary>
        /// Needs gcConn already open. The firm bind takes gcFirmnumber from the library object, not
        /// tcFirmnumber, which only feeds the extra in-list. The error, exception and "No records"
        /// paths return null; the not-open path leaves the connection as it is.
        /// </summary>
        public DataSet getOdinWebcontact(ldclasslibrary loldclasslibrary,string tcFirmnumber, string tcContactfile, string tcfilepath,
        string tcBlankemailaddress, string tcBlankmobilenumber, DateTime tdDateofbirth, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate)
        {
            string cQryWebContact = string.Empty;
            string tcFirmnumbers = string.Empty;
            string lcClientcode = string.Empty;
            // Stays empty when no firm list is given, so the bind loop further down adds no :firmN
            // parameters.
            string[] laFirmnumbers = new string[0];
            DataSet WebContactDs = new DataSet();
            StreamReader clntStreamReadr = null;
            try
            {

                // Checked first, so this path never tries to close the connection.
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = "Network connection not established";
                    return null;
                }

                // A 32-bit process on a 64-bit OS is rejected. A 32-bit OS passes straight
                // through.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!(Environment.Is64BitProcess))
                    {
                        loldclasslibrary.gcErrormessage = AddonsCodeCleanupExceptionHandle.LD_APPLICATION_64BIT_ERROR;
                      
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }
                }



                // Splits on either ';' or ',' and trims each entry. For example, "A1; B2" gives
                // binds :firm0 and :firm1 with values "A1" and "B2". An empty entry, as in
                // "A1;;B2", still becomes a bind whose value is an empty string.
                if (!string.IsNullOrWhiteSpace(tcFirmnumber))
                {
                    laFirmnumbers = tcFirmnumber.Split(new char[] { ';', ',' });
                    string[] laFirmbinds = new string[laFirmnumbers.Length];
                    for (int lnFirm = 0; lnFirm < laFirmnumbers.Length; lnFirm++)
                    {
                        laFirmnumbers[lnFirm] = laFirmnumbers[lnFirm].Trim();
                        laFirmbinds[lnFirm] = ":firm" + lnFirm;
                    }
                    // Held aside and appended later to the second branch of the union only.
                    tcFirmnumbers = "and mtc.firmnumber in (" + string.Join(",", laFirmbinds) + ")";
                }

                // Null and empty paths are rejected here. File.Exists below then rejects paths
                // that don't exist.
                if (string.IsNullOrEmpty(tcContactfile))
                {
                    loldclasslibrary.gcErrormessage = "Invalid client contact file";
                    

                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    return null;
                }

                if (File.Exists(tcContactfile) == false)
                {
                    loldclasslibrary.gcErrormessage = " Client Info file not found " + tcContactfile + " No update made";

                 
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    return null;
                }

                //Client Webcontact Query

                DataTable WebContactDt = new DataTable();

                // The query is two selects joined by UNION, so duplicate rows from the two
                // branches collapse into one.
                cQryWebContact = string.Empty;
                cQryWebContact = "         select mtc.firmnumber firmnumber,mtc.clientcode clientcode,                                         ";
                cQryWebContact = cQryWebContact + "  case when mtc.MOBILENUMBER is  null      then  null                                      ";
                // Oracle treats substr position 0 as 1, so this tests the first character. A
                // number starting with 0, or one longer than ten characters, gives a null mob.
                cQryWebContact = cQryWebContact + "  when  substr(mtc.MOBILENUMBER,0,1)=0 or length(mtc.MOBILENUMBER) >10  then  null       ";
                // When countrycode is 44, the first two characters are compared with 447, and if
                // they differ '447' is prefixed. In every kept case, spaces are then removed from
                // the result.
                cQryWebContact = cQryWebContact + "  else replace(case when mtc.countrycode=44 and substr(mtc.MOBILENUMBER,0,2) <>447        ";
                cQryWebContact = cQryWebContact + "  then '447'||mtc.MOBILENUMBER else mtc.MOBILENUMBER end, ' ','')                         ";
                cQryWebContact = cQryWebContact + "  end mob,                                                                                ";
                // Null, or no '@' at all, gives null. The domain is the text after the first '@'.
                cQryWebContact = cQryWebContact + "  case when mtc.EMAILADDRESS is null then null when mtc.EMAILADDRESS is not null         ";
                cQryWebContact = cQryWebContact + "  and mtc.EMAILADDRESS not like '%@%' then null                                          ";
                // A domain with fewer than two dots is kept only when '@' is not the first
                // character. A domain with two or more dots is kept either way. Kept values are
                // lower-cased and right-trimmed, and anything else is null.
                cQryWebContact = cQryWebContact + "  when SUBSTR(mtc.EMAILADDRESS,INSTR(mtc.EMAILADDRESS,'@',1,1)+1) not                    ";
                cQryWebContact = cQryWebContact + " like '%.%.%' and INSTR(mtc.EMAILADDRESS,'@',1,1)<>1 then                               ";
                cQryWebContact = cQryWebContact + "  lower(rtrim(mtc.EMAILADDRESS)) when mtc.EMAILADDRESS like '%@%' and                    ";
                cQryWebContact = cQryWebContact + "  SUBSTR(mtc.EMAILADDRESS,INSTR(mtc.EMAILADDRESS,'@',1,1)+1) like '%.%.%'                ";
                cQryWebContact = cQryWebContact + "  then  lower(rtrim(mtc.EMAILADDRESS)) else null end email                                ";
                // :firmnumber appears in both branches and is bound once by name.
                cQryWebContact = cQryWebContact + "  from mc_client mtc where mtc.firmnumber = :firmnumber ";

                // The dates are written as day, abbreviated month name and four-digit year in the
                // current culture. They are left for Oracle to convert from text. Together these
                // two conditions keep rows whose expiry is after the start date and not before the
                // end date, or rows with no expiry.
                cQryWebContact = cQryWebContact + "   and (mtc.EXPIRYDATE > '" + tdStartdate.ToString("dd-MMM-yyyy") + "' or mtc.EXPIRYDATE is null)";
                cQryWebContact = cQryWebContact + "   and (mtc.EXPIRYDATE >= '" + tdEnddate.ToString("dd-MMM-yyyy") + "' or mtc.EXPIRYDATE is null)";


	// The first branch matches city or country missing while the base code is present, or email
	// missing, or one of the listed placeholder values, or any date of birth.
	cQryWebContact = cQryWebContact + "	and mtc.stage not  in (0,499)                       ";
                cQryWebContact = cQryWebContact + "	and ((mtc.CITY      is null and mtc.BASECITYCODE   is not null                       ";
                cQryWebContact = cQryWebContact + "	or mtc.COUNTRY   is null and mtc.BASECOUNTRYCODE   is not null                       ";
                cQryWebContact = cQryWebContact + "	or mtc.EMAILADDRESS   is null)                                                        ";
                cQryWebContact = cQryWebContact + "	or                                                                                    ";
                // The listed values are compared as stored, before the mob normalisation above.
                cQryWebContact = cQryWebContact + "	(mtc.MOBILENUMBER  in ('7700900001','7700900002','7700900003','4400900','7700900005')";
                cQryWebContact = cQryWebContact + "	or mtc.EMAILADDRESS in  ('na','o','test','test@sample-domain.example','xxx@xxx.com')";
                cQryWebContact = cQryWebContact + "	or mtc.DATEOFBIRTH is not null ))";
                // The second branch has no expiry condition. Everything appended after this point
                // filters that branch only.
                cQryWebContact = cQryWebContact + "	union	 ";

               cQryWebContact = cQryWebContact + " select mtc.firmnumber firmnumber,mtc.clientcode clientcode,                                         ";
		cQryWebContact = cQryWebContact + "  case when mtc.MOBILENUMBER is  null      then  null                                      ";
		cQryWebContact = cQryWebContact + "  when  substr(mtc.MOBILENUMBER,0,1)=0 or length(mtc.MOBILENUMBER) >10  then  null       ";
		cQryWebContact = cQryWebContact + "  else replace(case when mtc.countrycode=44 and substr(mtc.MOBILENUMBER,0,2) <>447        ";
		cQryWebContact = cQryWebContact + "  then '447'||mtc.MOBILENUMBER else mtc.MOBILENUMBER end, ' ','')                         ";
		cQryWebContact = cQryWebContact + "  end mob,                                                                                ";
		cQryWebContact = cQryWebContact + "  case when mtc.EMAILADDRESS is null then null when mtc.EMAILADDRESS is not null         ";
		cQryWebContact = cQryWebContact + "  and mtc.EMAILADDRESS not like '%@%' then null                                          ";
		cQryWebContact = cQryWebContact + "  when SUBSTR(mtc.EMAILADDRESS,INSTR(mtc.EMAILADDRESS,'@',1,1)+1) not                    ";
		cQryWebContact = cQryWebContact + " like '%.%.%' and INSTR(mtc.EMAILADDRESS,'@',1,1)<>1 then                               ";
		cQryWebContact = cQryWebContact + "  lower(rtrim(mtc.EMAILADDRESS)) when mtc.EMAILADDRESS like '%@%' and                    ";
		cQryWebContact = cQryWebContact + "  SUBSTR(mtc.EMAILADDRESS,INSTR(mtc.EMAILADDRESS,'@',1,1)+1) like '%.%.%'                ";
		cQryWebContact = cQryWebContact + "  then  lower(rtrim(mtc.EMAILADDRESS)) else null end email                                ";
		// Same column expressions and firm bind as the first branch.
		cQryWebContact = cQryWebContact + "  from mc_client mtc where mtc.firmnumber = :firmnumber ";
 
		cQryWebContact = cQryWebContact + "	and mtc.stage not  in (0,499)                       ";
		cQryWebContact = cQryWebContact + "	and ((mtc.CITY      is null and mtc.BASECITYCODE   is not null                       ";
		cQryWebContact = cQryWebContact + "	or mtc.COUNTRY   is null and mtc.BASECOUNTRYCODE   is not null                       ";
		cQryWebContact = cQryWebContact + "	or mtc.EMAILADDRESS   is null)                                                        ";
		cQryWebContact = cQryWebContact + "	or                                                                                    ";
		cQryWebContact = cQryWebContact + "	mtc.MOBILENUMBER  in ('7700900001','7700900002','7700900003','4400900','7700900005')";
		cQryWebContact = cQryWebContact + "	or mtc.EMAILADDRESS in  ('na','o','test','test@sample-domain.example',           ";
		cQryWebContact = cQryWebContact + "	'xxx@xxx.com')";
                cQryWebContact = cQryWebContact + "	or mtc.DATEOFBIRTH is not null";

                // Any nonzero tnEntiredate skips the creation-date range.
                if (tnEntiredate == 0)
                {
                    cQryWebContact = cQryWebContact + "	and mtc.createdate  between '" + tdStartdate.ToString("dd-MMM-yyyy") + "'";
                    cQryWebContact = cQryWebContact + "	and '" + tdEnddate.ToString("dd-MMM-yyyy") + "'  ";
                }

                // Empty when no firm list was given.
                cQryWebContact = cQryWebContact + "  " + tcFirmnumbers + "  ";
                // :blankemail and :blankmobile are bound below, and the third entry is the
                // formatted tdDateofbirth text. The two closing brackets end this list and the
                // branch's open group.
                cQryWebContact = cQryWebContact + "  and mtc.clientcode in (:blankemail";
                cQryWebContact = cQryWebContact + ",:blankmobile";
                cQryWebContact = cQryWebContact + ",'" + tdDateofbirth.ToString("dd-MMM-yyyy") + "' ))";

                // Replaces whatever adapter the library object held before.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(cQryWebContact, loldclasslibrary.gcConn);
                // Named binding lets :firmnumber be used twice and the :firmN binds be matched by
                // name rather than by the order they were added.
                loldclasslibrary.moDataadapter.SelectCommand.BindByName = true;
                // Both blank values are trimmed before binding, and a null argument would throw
                // inside the try.
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("firmnumber", loldclasslibrary.gcFirmnumber);
                for (int lnFirm = 0; lnFirm < laFirmnumbers.Length; lnFirm++)
                {
                    loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("firm" + lnFirm, laFirmnumbers[lnFirm]);
                }
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("blankemail", tcBlankemailaddress.Trim());
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("blankmobile", tcBlankmobilenumber.Trim());

                // Fill opens nothing here; it uses the connection already checked as open.
                loldclasslibrary.moDataadapter.Fill(WebContactDt);

                // An empty result returns before the file is read.
                if (WebContactDt.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "No records";
                   
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                DataTable dtinputfile = new DataTable();
                cQryWebContact = string.Empty;
                // This query returns one row per column name, and each name becomes a column of
                // the input table. The CSV rows are then added to that table by index, so it
                // needs at least five columns for the assignments below.
                cQryWebContact = "select column_name from user_tab_columns where table_name='D_CLIENT_DETAIL_ADDONS'";

                loldclasslibrary.moDataadapter = new OracleDataAdapter(cQryWebContact, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(dtinputfile);
                DataTable dtcolumnnames = dtinputfile;
                // The names table is swapped for an empty one with those names as columns. Its own
                // rows are not kept.
                dtinputfile = new DataTable();
                foreach (DataRow drcolumn in dtcolumnnames.Rows)
                {
                    dtinputfile.Columns.Add(Convert.ToString(drcolumn[0]));
                }

                // The first line is read and then discarded, so the file's first line is never
                // loaded.
                clntStreamReadr = File.OpenText(tcContactfile);
                string line1 = clntStreamReadr.ReadLine();

                line1 = string.Empty;
                while (clntStreamReadr.Peek() != -1)
                {
                    line1 = clntStreamReadr.ReadLine();
                    // A plain comma split. Each line needs at least 19 fields, since index 18 is
                    // read. A shorter or blank line throws inside the try, and the catch logs the
                    // client code of that line.
                    string[] arr = line1.Split(',');

                    DataRow dr = dtinputfile.NewRow();
                    dr[0] = arr[0];
                lcClientcode = Convert.ToString(arr[0]);
                
                    dr[1] = arr[1];
                    // File fields 16 and 18 go to the third and fourth columns, and field 5 drives
                    // the fifth.
                    dr[2] = arr[16];
                    dr[3] = arr[18];
                    //if date of birth
                    if (!string.IsNullOrEmpty(arr[5]))
                    {
                        // A dash-separated value such as "5-January-90" becomes "05/January/90".
                        // It is parsed with the full English month name and a two-digit year. An
                        // abbreviated month such as "Mar" fails ParseExact and goes to the catch.
                        if (arr[5].Contains("-"))
                        {
                            var dtformat = arr[5].Split(new string[] { "-" }, StringSplitOptions.None);

                            var dob = string.Format("{0}/{1}/{2}", dtformat[0].PadLeft(2, '0'), dtformat[1].PadLeft(2, '0'), dtformat[2]);

                            dr[4] = DateTime.ParseExact(dob, "dd/MMMM/yy", new CultureInfo("en-GB"));
                        }
                        else
                        {
                            // A date of birth without dashes, or an empty one, falls back to
                            // tdDateofbirth.
                            dr[4] = tdDateofbirth;
                        }
                    }
                    else
                    {
                        dr[4] = tdDateofbirth;
                    }

                    dtinputfile.Rows.Add(dr);//inserting new row and data into datatable 

                }

                // The reader is closed here on success and in the catch on failure. Neither path
                // uses a using block.
                if (clntStreamReadr != null)
                {
                    clntStreamReadr.Close();
                }

                // These table names are how callers tell the query rows from the file rows.
                WebContactDt.TableName = "Webcontact";
                WebContactDs.Tables.Add(WebContactDt);

                dtinputfile.TableName = "InputAddon";
                WebContactDs.Tables.Add(dtinputfile);

                return WebContactDs;
            }
           
            catch (Exception ex)
            {
                int lnErrorpos = 0;
                // The line number found here, or 0 when none is found, goes into the message
                // below.
                if (Regex.IsMatch(ex.StackTrace, "([0-9]+):"))
                {
                    // Requires the first numeric-with-colon match in the stack trace to be past
                    // position zero before parsing a line number; the parse takes the digits after
                    // the first ":line", and stays 0 when there are none.
                    if (Regex.Match(ex.StackTrace, "([0-9]+):").Index > 0)
                    {
                        int.TryParse(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value, out lnErrorpos);
                    }
                }

                // The message adds the method name and the client code of the last file line
                // reached. The client code is empty if the failure came before the file was read.
                loldclasslibrary.gcErrormessage = AddonsCodeCleanupExceptionHandle.LD_EXCEPTION_GEN + ex.Message + Environment.NewLine + AddonsCodeCleanupExceptionHandle.LD_TAGMETHODNAME + MethodBase.GetCurrentMethod().Name + AddonsCodeCleanupExceptionHandle.LD_TAGLINENUMBER + lnErrorpos + AddonsCodeCleanupExceptionHandle.LD_CLIENTCODE + lcClientcode;

                // The log entry carries the text of the last query built, which may be the
                // column-name query rather than the contact query.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage,
                    loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, AddonsCodeCleanupExceptionHandle.LD_CLIENTCODE + lcClientcode + AddonsCodeCleanupExceptionHandle.LD_QUERY + cQryWebContact);

                // The reader may still be open when a line fails to parse.
                if (clntStreamReadr != null)
                {
                    clntStreamReadr.Close();
                }

              
                // After an exception the connection is closed, unlike on the success path.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                return null;
            }

        }

    }
}
