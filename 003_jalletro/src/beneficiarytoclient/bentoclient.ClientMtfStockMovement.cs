/*
 * Builds and runs an Oracle query that lists clients with their dealer, FMC, scheme, employer,
 * branch and spouse details for one firm within a start and end date range, and returns the rows
 * as a DataTable. The shared Ldcommon object supplies the open connection, the user's branch,
 * sub-branch and filter flags, and receives the adapter used, so its state drives both the SQL
 * text and the outcome. The branch part of the WHERE clause is assembled first, then the optional
 * client-id list, then the base query, the date range and the security clause. Client ids go in as
 * named bind parameters; every other value is spliced into the SQL text. Failures come back as
 * null with the reason in gcErrormessage.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Net.Mail;
using Oracle.ManagedDataAccess.Client;
using System.Timers;
using Microsoft.VisualBasic;

namespace beneficiarytoclient
{
    public partial class bentoclient
    {
        /// <summary>
        /// Returns null on every failure, with the reason in loLdcommon.gcErrormessage. On success
        /// gcErrormessage holds a "Total Records" message instead, so callers read that field
        /// either way. The connection must already be open, and it stays open after a successful
        /// fill. tcClientfilter is an optional comma-separated list of client ids, which may be
        /// wrapped in single quotes.
        /// </summary>
        public DataTable getClientmtfstockmovement(System.DateTime tdStartdate, System.DateTime tdEnddate, int tnAngleselection, Ldcommon.ldclasslibrary loLdcommon, string tcClientfilter)
        {
            string lcSql = "";
            string lcBranchfilter,lcSubbranchfilter;
            int lnHo;

            DataTable ldt;
            string lcFiltercondition;
            string[] laClientids = new string[0];
            int lnError;

            try
            {
                // Precondition: the caller opens gcConn before calling. Here the connection is
                // left untouched and null is returned.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connectionstring not established.";
                    return null;
                }
                // Only a 32-bit process on a 64-bit OS is rejected. A 32-bit OS, or a 64-bit
                // process, passes straight on. The connection is closed before returning, so the
                // caller has to reopen it.
                if (System.Environment.Is64BitOperatingSystem == true)
                {
                    if (System.Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "The application is running in 64bit mode.  This means that you need a 64bit library (i.e c:\\lnk\\libgw32.dll).  This can be downloaded from downloads.example/updates/libgw64.dll";

                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        return null;
                    }
                }
                // Both fragments start empty. When gcBranchid does not start with "*", or equals
                // "*BO", neither is filled and the query gets no branch restriction at all.
                lcBranchfilter = "";
                lcSubbranchfilter = "";


                if (loLdcommon.gcBranchid.Substring(0, 1) == "*")
                {  // Ho
                    if (loLdcommon.gcBranchid != "*BO")
                    {
                        if (loLdcommon.gnSubho == 1)
                        {

                            {//fill list from header
                                // The sub-branch codes are listed inline only when there are at
                                // most 75 of them, or when gnIndividuallogin is 1. Longer lists
                                // are replaced by the subquery further down.
                                if (loLdcommon.gaSubbranchho.Length <= 75 || loLdcommon.gnIndividuallogin == 1)
                                {
                                    lcBranchfilter = "and nvl(subbranchcode,'\0') in " + "(";
                                    // Each code is quoted and followed by " ,". The loop stops at
                                    // the first blank entry that follows. Example: codes A, B and
                                    // a blank give "in ('A' ,'B' ,)" before the break at lnHo = 1.
                                    for (lnHo = 0; lnHo <= loLdcommon.gaSubbranchho.Length - 1; lnHo++)
                                    {
                                        lcBranchfilter = lcBranchfilter + "'" + loLdcommon.gaSubbranchho[lnHo] + "'" + " ,";
                                        if (lnHo + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                        {
                                            if (loLdcommon.gaSubbranchho[(lnHo + 1)].Trim() != string.Empty)
                                            {
                                                lcBranchfilter += "";
                                            }
                                            else
                                            {
                                                lcBranchfilter += ")";
                                                break;
                                            }
                                        }
                                    }
                                    // Trimming trailing ")", "," and " " and then adding one ")"
                                    // makes both exits agree. A loop that broke early and a loop
                                    // that ran to the end both give "in ('A' ,'B')".
                                    lcBranchfilter = lcBranchfilter.TrimEnd(')', ',', ' ') + ")";
                                    // filter can be by family or individual dealer or integrated dealer
                                    if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1
                                        || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1
                                        || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1
                                        || loLdcommon.gnCurDealerfilter == 1 || loLdcommon.gnCrossdealerfilter == 1)
                                    {
                                        lnHo = 0;
                                        lcSubbranchfilter += "and branchcode in " + "(";
                                        for (lnHo = 0; lnHo <= loLdcommon.gaSubbranchcode.Length - 1; lnHo++)
                                        {

                                            // The prefix is chosen by the first flag set, in this
                                            // order: family, sub-family, dealer, current dealer,
                                            // cross-dealer, team leader, introducer. When only
                                            // gnRelationshipfilter is set, the code falls into the
                                            // final else and gets the BOFIN prefix. The prefix is
                                            // joined to the code by Oracle string concatenation
                                            // inside the IN list.
                                            if (loLdcommon.gnFamilyfilter == 1)
                                            {
                                                lcSubbranchfilter = lcSubbranchfilter + "'FIN'|| '" + loLdcommon.gaSubbranchcode[lnHo] + "'" + " ,";
                                            }
                                            else if (loLdcommon.gnSubFamilyfilter == 1)
                                            {
                                                lcSubbranchfilter = lcSubbranchfilter + "'FIN MIS'|| '" + loLdcommon.gaSubbranchcode[lnHo] + "'" + " ,";
                                            }
                                            else if (loLdcommon.gnDealerfilter == 1)
                                            {
                                                lcSubbranchfilter = lcSubbranchfilter + "'LFIN'|| '" + loLdcommon.gaSubbranchcode[lnHo] + "'" + " ,";
                                            }
                                            else if (loLdcommon.gnCurDealerfilter == 1)
                                            {
                                                lcSubbranchfilter = lcSubbranchfilter + "'CULFIN'|| '" + loLdcommon.gaSubbranchcode[lnHo] + "'" + " ,";
                                            }

                                            else if (loLdcommon.gnCrossdealerfilter == 1)
                                            {
                                                // Cross-dealer mode adds two entries per sub-branch
                                                // code, one with the LFIN prefix and one with the
                                                // DIP prefix.
                                                lcSubbranchfilter = lcSubbranchfilter + "'LFIN'|| '" + loLdcommon.gaSubbranchcode[lnHo] + "'" + " ,"
                                                + "'DIP'|| '" + loLdcommon.gaSubbranchcode[lnHo] + "'" + " ,";
                                            }
                                            else if (loLdcommon.gnTeamleaderfilter == 1)
                                            {
                                                lcSubbranchfilter = lcSubbranchfilter + "'TLLFIN'|| '" + loLdcommon.gaSubbranchcode[lnHo] + "'" + " ,";
                                            }
                                            else if (loLdcommon.gnIntroducerfilter == 1)
                                            {
                                                lcSubbranchfilter = lcSubbranchfilter + "'INTLFIN'|| '" + loLdcommon.gaSubbranchcode[lnHo] + "'" + " ,";
                                            }

                                            else
                                            {
                                                lcSubbranchfilter = lcSubbranchfilter + "'BOFIN'|| '" + loLdcommon.gaSubbranchcode[lnHo] + "'" + " ,";
                                            }

                                            // Same stopping rule as the sub-branch loop: the first
                                            // blank entry that follows closes the list. Everything
                                            // after that blank is ignored.
                                            if (lnHo + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                            {
                                                if (loLdcommon.gaSubbranchcode[lnHo + 1].Trim() != string.Empty)
                                                {
                                                    lcSubbranchfilter += "";
                                                }
                                                else
                                                {
                                                    lcSubbranchfilter += ")";
                                                    break;
                                                }
                                            }

                                        }

                                        // The same trailing trim as the list above applies, so an
                                        // early break and a full run give the same closing ")".
                                        lcSubbranchfilter = lcSubbranchfilter.TrimEnd(')', ',', ' ') + ")";
                                    }
                                }
                                else
                                {//Filter list is too long so we fetch from sql db
                                    // When the list is too long to inline, the sub-branch codes
                                    // are read from xsubbranchsec for the current firm and user.
                                    lcBranchfilter = @" and nvl(subbranchcode,'\0') in  (
                                    select subbranchcode from lserp.xsubbranchsec 
                                        where firmnumber='" + loLdcommon.gcFirmnumber + @"'
                                        and userid ='" + loLdcommon.gcUserid + "'" + ")";
                                }
                            }//END of - get subbranch names from Ho subbranch table
                        }
                        else
                        {
                            // A user without sub-head-office rights is limited to their single
                            // gcBranchcode.
                            lcBranchfilter = " and branchcode = '" + loLdcommon.gcBranchcode + "'";
                        }
                    }
                }
                // END of - get Branch/Subbranch

                // get clients from beneficiary system

                ldt = new DataTable();
                lcFiltercondition = string.Empty;

                // When no client filter is given, lcFiltercondition stays empty and laClientids
                // stays empty, so no parameters are bound.
                if (!string.IsNullOrEmpty(tcClientfilter))
                {
                    // Only single-quote characters at each end are trimmed; spaces are kept.
                    // Example: "'C1','C2'" gives C1 and C2.
                    laClientids = tcClientfilter.Split(',').Select(c => c.Trim('\'')).ToArray();
                    // The placeholders are numbered by position. Example: two ids give "in
                    // (:clientid0,:clientid1)". The binding loop below must add exactly these
                    // names.
                    lcFiltercondition = " and firsticareclients.clientid in (" + string.Join(",", laClientids.Select((c, i) => ":clientid" + i)) + ")";
                }
                lcSql = "";
                // LEFT JOINs keep every client row even when the dealer, FMC, branch, employer,
                // scheme or spouse branch has no match; those columns then come back as nulls.
                // DISTINCT collapses rows that repeat across joins.
                lcSql += @" SELECT DISTINCT FFIRMNUMBER AS firmnumber,'0' AS branchcode,a.SUBBRANCHCODE AS subbranchcode, 
a.SUB_BRANCH_CODE  AS sub_branch_code,  s.SUB_BRANCH_DESC  AS sub_branch_desc,
 dealer.dealer_code  AS Dealer,  dealer.dealer_name  AS Dealer_Name,  fmc.fmc_code  AS Fmc_Code,
   fmc.fmc_name  AS Fmc_Name,  SCHEME.SCHEME_CODE  AS SCHEME_CODE,  SCHEME.SCHEME_NAME  AS SCHEME_NAME,
  firsticareclients.clientid AS CLIENTCODE,  firsticareclients.CLIENTID   AS CLIENTID,
  firsticareclients.client_name   AS CLIENT_NAME,  firsticareclients.client_dob   AS CLIENT_DOB,
firsticareclients.client_age   AS Client_age,  firsticareclients.enrolmentdate   AS enrolmentdate,
firsticareclients.DEMOGRAPHY_TYPE   AS DEMOGRAPHY_TYPE,  firsticareclients.SEGMENTCODE   AS SEGMENTCODE,
    firsticareclients.client_contact1   AS CLient_Contact,  firsticareclients.client_contactemail   AS CLient_Contactemail,
    firsticareclients.client_cellphone   AS CLient_Cellphone,  firsticareclients.client_mobileconpref   AS CLient_Mobileconpref,
   firsticareclients.PAYROLL_NUMBER   AS Payroll_Number,  EMPLOYER.EMPLOYER_NAME   AS EMPLOYER_NAME,
  firsticareclients.PAYROLL_OFFICE   AS Payroll_Office,  firsticareclients.payrollstartdate AS Payroll_Startdate,
      firsticareclients.phyAddress_1   AS phyAddress_1,  firsticareclients.phyAddress_2   AS phyAddress_2,
    firsticareclients.phyAddress_3   AS phyAddress_3,   firsticareclients.phyAddress_4   AS phyAddress_4,
   firsticareclients.phyAddress_5   AS phyAddress_5,   firsticareclients.phyAddress_6   AS phyAddress_6,
      firsticareclients.RESIDENTIAL_TYPE   AS RESIDENTIAL_TYPE,  firsticareclients.NATIONALITY   AS NATIONALITY,
     firsticareclients.STATE_DWELLER_SINCE   AS STATE_DWELLER_SINCE,  firsticareclients.HOUSEHOLD_INCOME   AS HOUSEHOLD_INCOME,
     firsticareclients.FINANCIAL_LIABILITIES   AS FINANCIAL_LIABILITIES,  firsticareclients.HOUSEHOLD_EXPENSES   AS HOUSEHOLD_EXPENSES,
      firsticareclients.PROPERTY_OWN_STATUS   AS PROPERTY_OWN_STATUS,  firsticareclients.INVESTMENT_ASSETS   AS INVESTMENT_ASSETS,
   firsticareclients.SPOUSE_MMBRSHIP   AS SPOUSE_MMBRSHIP,  firsticareclients.SPOUSE_NAME   AS SPOUSE_NAME,
      firsticareclients.SPOUSE_PH_NUMBER   AS SPOUSE_PH_NUMBER,  SPOUSE_BRNCH.SUB_BRANCH_CODE   AS SPOUSE_BRNCH_CODE,
   SPOUSE_BRNCH.SUB_BRANCH_DESC   AS SPOUSE_BRNCH_DESC,  firsticareclients.SPOUSE_DOB   AS SPOUSE_DOB,
       firsticareclients.SPOUSE_AGE   AS SPOUSE_AGE,  fmc.FMC_CENTRE   AS FMC_CENTRE
      FROM DOREMI.DORMEI_CLIENT firsticareclients  LEFT JOIN DOREMI.DORMEI_UFWRKDLR dealer   ON firsticareclients.DEALER_CODE = dealer.DEALER_CODE 
      LEFT JOIN DOREMI.DORMEI_UFWRKFMC fmc   ON firsticareclients.FMC_CODE = fmc.FMC_CODE   LEFT JOIN DOREMI.DORMEI_UFINSBRNCH s   ON firsticareclients.BRANCH_CODE = s.SUB_BRANCH_CODE 
      LEFT JOIN DOREMI.DORMEI_EMPLOYER EMPLOYER   ON firsticareclients.EMPLOYER_CODE = EMPLOYER.EMPLOYER_CODE   LEFT JOIN DOREMI.DORMEI_PRODUCTDETAILS SCHEME   ON firsticareclients.SCHEME_CODE = SCHEME.SCHEME_CODE   
      LEFT JOIN DOREMI.DORMEI_UFINSBRNCH SPOUSE_BRNCH   ON firsticareclients.SPOUSE_BRANCH_CODE = SPOUSE_BRNCH.SUB_BRANCH_CODE";
                // With security on, the WHERE clause opens with "((" plus a condition, and the
                // firm, date and branch filters that follow are joined with "and". One of those
                // parentheses is closed at the end. The order of these three steps must stay as it
                // is.
                if (loLdcommon.glEnablesecurity)
                {
                    lcSql += @" left join a.securitylevel l2  on a.firmnumber = l2.firmnumber  
and l2.dataset ='CLIENT'  and (a.rowperm is not null and a.rowperm= l2.seclevelnumber) left join a.userlogin l1  
on a.firmnumber = l1.firmnumber  and l1.dataset ='CLIENT' and l1.firmnumber ='" + loLdcommon.gcFirmnumber + "' and l1.userid = '" + loLdcommon.gcUserid + "' where " + " ((l1.seclevelnumber + l2.seclevelnumber > 0 or optimizesec = 1) and  firsticareclients.clientid< case when l2.seclevelnumber is null or instr(l2.otherprivate,'CLIENTID')>0 " +
                                                "  then '1000' else firsticareclients.clientid ||'Z' end";
                }

                // The keyword depends on whether the security block already opened the WHERE
                // clause. The range covers whole days. Example: start and end on the same day give
                // 00:00:00 to 23:59:59 of that day.
                lcSql = lcSql + (loLdcommon.glEnablesecurity ? " and" : " where") + @" firsticareclients.firmnumber ='" + loLdcommon.gcFirmnumber + "' and to_date(subbranchclients.mtfdate,'YYYY-MM-DD HH:MI:SS')  >= to_date('" + tdStartdate.ToString("yyyy-MM-dd") + @" 00:00:00','yyyy-MM-dd HH:MI:SS') and to_date(subbranchclients.mtfdate,'YYYY-MM-DD HH:MI:SS')  <= to_date('" + tdEnddate.ToString("yyyy-MM-dd") + " 23:59:59','yyyy-MM-dd HH:MI:SS') "
                    + "" + lcBranchfilter
                    + "" + lcSubbranchfilter
                    + lcFiltercondition
                    + "";

                if (loLdcommon.glEnablesecurity)
                {
                    // This closes the parenthesis group opened by the security clause, after all
                    // filters are inside it.
                    lcSql += @")";
                }
                lcSql += @" order by firsticareclients.clientid";

                var loAdapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                // BindByName makes Oracle match the parameters by the :clientidN names instead of
                // by position.
                loAdapter.SelectCommand.BindByName = true;
                for (int lnClient = 0; lnClient < laClientids.Length; lnClient++)
                {
                    loAdapter.SelectCommand.Parameters.Add("clientid" + lnClient, OracleDbType.Varchar2).Value = laClientids[lnClient];
                }
                // The adapter is stored on the shared object, so a later call replaces it.
                loLdcommon.moDataadapter = loAdapter;
                var loFill = loLdcommon.moDataadapter.Fill(ldt);
                // The success message reuses gcErrormessage and carries the row count.
                loLdcommon.gcErrormessage = "Change Details - Total Records:" + ldt.Rows.Count.ToString();


                return ldt;


            }
            catch (Exception oError)
            {

                lnError = 0;

                if (Regex.IsMatch(oError.StackTrace, @":line \d+$"))
                {
                    if (Regex.Match(oError.StackTrace, @":line \d+$").Index > 0)
                    {
                        lnError = Convert.ToInt32(oError.StackTrace.Substring(
                          oError.StackTrace.LastIndexOf(@":line ") + 6));
                    }
                }

                loLdcommon.gcErrormessage = "Message :" + oError.Message + Environment.NewLine
                 + "Function: " + MethodBase.GetCurrentMethod().Name + "; Line Number: "
                + lnError;

                // The log receives the SQL text built so far, which is empty when the failure
                // happened before the query was assembled.
                loLdcommon.WriteToErrorLog("###Error", oError.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSql);

                // Close connections
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();

                // Unlike the success path, a failure always closes the connection.
                return null;
            }
        }
    }
}
