/*
 * Builds and runs an Oracle query that returns a client pick-list table, choosing one of three
 * query shapes by the absolute value of the angle selection and narrowing rows by branch or
 * dealer-style filters read from the shared common object. Every value passed through BindValue
 * becomes a named parameter, numbered p0, p1 and so on, on the same command that will later carry
 * the SQL text. The SQL string and the command's parameter list therefore have to be built
 * together on that one command. Results and status flow back through the common object:
 * gcErrormessage carries either a record count or the failure text, and the data adapter is stored
 * on it.
 */
using System;
using System.Data;
using System.Timers;
using System.Reflection;
using System.Diagnostics;
using System.Net.Sockets;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;

namespace DAL
{
    public partial class dalExchangeSpanMargin : DalDispose
    {
        #region Client Fetching
        /// <summary>
        /// Returns the filled table, or null when the shared connection isn't open, when a 64-bit
        /// OS runs this process as 32-bit, or when any exception is thrown. Selections 16 and 17
        /// give the client tree, and 18 and 19 give the current and future views. Any other value
        /// leaves lscSql empty when the fill runs.
        /// </summary>
        public DataTable getClientlisttable(int tnAngleselection, Ldcommon.ldclasslibrary loLdcommon, string tcMainfilter, string tcClientcode, string tcScripcode)
        {
            string lscSql = string.Empty;
            string lcBranchs = "";
            string lcBranchc = "";
            Int32 indx = 0;
            OracleCommand loCommand = new OracleCommand();
            // Binding by name is needed because BindValue names each parameter and the SQL text
            // refers to those names.
            loCommand.BindByName = true;

            try
            {
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection In fail..Pl try Again shortly..!";
                    return null;
                }
                else if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    // In this branch the connection is closed before returning null; the not-open
                    // branch above returns without touching it.
                    loLdcommon.gcErrormessage = "Instance in 32 Bit Mode so Export Data function not working properly..!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Only branch ids that start with H, other than H000000, get a branch restriction.
                // For all other ids lcBranchs and lcBranchc stay empty, so the query covers the
                // whole firm.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "H" && loLdcommon.gcBranchid != "H000000")
                {
                    if (loLdcommon.gnSubho == 1)
                    {
                        indx = 0;
                        // Up to 75 sub-branches, or any count under individual login, are listed
                        // inline as bind parameters. Larger sets use the dealer-association
                        // subquery in the else branch instead.
                        if (loLdcommon.gaSubbranchho.Length <= 75 || loLdcommon.gnIndividuallogin == 1)
                        {
                            // The leading '' gives the IN list a first element, so each real code
                            // can be appended with a comma in front. For example, codes B1 and B2
                            // followed by a blank entry produce "in('',:p0,:p1 )" when no
                            // parameter was bound earlier.
                            lcBranchs = "and a.Branch_Code in(''";
                            for (indx = 0; indx <= (loLdcommon.gaSubbranchho.Length - 1); indx++)
                            {
                                lcBranchs = lcBranchs + "," + BindValue(loCommand, loLdcommon.gaSubbranchho[indx]);
                                // The list is closed either at the first blank next entry, where
                                // the break treats the rest of the array as unused, or after the
                                // last element.
                                if ((indx + 1) <= (loLdcommon.gaSubbranchho.Length - 1))
                                {
                                    if (loLdcommon.gaSubbranchho[indx + 1].Trim() == String.Empty)
                                    {
                                        lcBranchs += " )";
                                        break;
                                    }
                                }
                                else
                                {
                                    lcBranchs += " )";
                                }
                            }

                            // A Sub_Broker list is added only when at least one of these filter
                            // flags is 1. Every branch binds the same sub-branch code, but the
                            // cross-dealer branch binds it a second time for a.cross_dealer, so it
                            // uses two parameters per code.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1 || loLdcommon.gnCrossdealerfilter == 1)
                            {
                                indx = 0;
                                lcBranchc += "and a.Sub_Broker in(''";
                                for (indx = 0; indx <= (loLdcommon.gaSubbranchcode.Length - 1); indx++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1)
                                        lcBranchc = lcBranchc + "," + BindValue(loCommand, loLdcommon.gaSubbranchcode[indx]);
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                        lcBranchc = lcBranchc + "," + BindValue(loCommand, loLdcommon.gaSubbranchcode[indx]);
                                    else if (loLdcommon.gnDealerfilter == 1)
                                        lcBranchc = lcBranchc + "," + BindValue(loCommand, loLdcommon.gaSubbranchcode[indx]);
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                        lcBranchc = lcBranchc + "," + BindValue(loCommand, loLdcommon.gaSubbranchcode[indx]);
                                    else if (loLdcommon.gnCrossdealerfilter == 1)
                                        lcBranchc = lcBranchc + "," + BindValue(loCommand, loLdcommon.gaSubbranchcode[indx]) + " and a.cross_dealer=" + BindValue(loCommand, loLdcommon.gaSubbranchcode[indx]);
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                        lcBranchc = lcBranchc + "," + BindValue(loCommand, loLdcommon.gaSubbranchcode[indx]);
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                        lcBranchc = lcBranchc + "," + BindValue(loCommand, loLdcommon.gaSubbranchcode[indx]);
                                    else
                                        lcBranchc = lcBranchc + "," + BindValue(loCommand, loLdcommon.gaSubbranchcode[indx]);
                                    // Uses the same closing rule as the branch list: stop at the
                                    // first blank next entry, otherwise close after the final
                                    // element.
                                    if ((indx + 1) <= (loLdcommon.gaSubbranchcode.Length - 1))
                                    {
                                        if (loLdcommon.gaSubbranchcode[indx + 1].Trim() == String.Empty)
                                        {
                                            lcBranchc += " )";
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        lcBranchc += " )";
                                    }
                                }
                            }
                        }
                        else
                        {
                            lcBranchs = "And ";
                            lcBranchs = lcBranchs + "a.Branch_Code in(Select a.Branch_Code From Broker_Accounts a,Broker_Profile b Where a.Branch_Status='P' And (a.Client_Type='I' Or a.Client_Type='O') " +
                                                    "And a.BrokerFirm=b.Firm_Number And a.BrokerFirm=" + BindValue(loCommand, loLdcommon.gcFirmnumber) + " And a.Login_Name in(Select User_Code From Exch_Client_Association WHERE dealer_code=" + BindValue(loCommand, loLdcommon.gcUserid) + ") )";
                            lcBranchs += " ";
                        }
                    }
                    else
                    {
                        // When gnSubho isn't 1, only the user's own branch code is allowed.
                        lcBranchs = " and A.Branch_Code=" + BindValue(loCommand, loLdcommon.gcBranchcode) + " ";
                    }
                }

                DataTable loClientdt = new DataTable();

                // Math.Abs lets negative selections reuse the same query shapes. The check inside
                // case 16 compares the signed value, though, so only +16 adds the Not Exists row.
                switch (Math.Abs(tnAngleselection))
                {
                    case 16://Client Tree
                    case 17:
                        // The FilterOrder literal sorts the Select All row first, then real
                        // clients, then any echo row, with client names ordered inside each group.
                        lscSql = "select to_char('**Select All**') as CLIENT_CODE,to_char('**Select All**') as CLIENT_NAME,'1' as FilterOrder ";
                        lscSql += "From dual ";
                        lscSql += "union ";
                        lscSql += "select a.CLIENT_CODE,a.CLIENT_NAME,'2' as FilterOrder ";
                        lscSql += "From v_acct_profile a, v_fetch_login b ";
                        lscSql += "WHERE a.BrokerFirm=b.FIRM_NUMBER and a.CLIENT_TYPE in('C','I') AND b.Firm_Number=" + BindValue(loCommand, loLdcommon.gcFirmnumber) + " " + lcBranchs + lcBranchc;

                        if (tnAngleselection == 16)
                        {
                            lscSql += "union ";
                            // Echoes the bound tcMainfilter value back as a client code named Not
                            // Exists, so the caller's entry appears even without a matching
                            // client.
                            lscSql += "select to_char(" + BindValue(loCommand, tcMainfilter) + ") as client_code,to_char('Not Exists') as client_name,'3' as FilterOrder From dual ";
                        }
                        lscSql += "order by FilterOrder,client_name ";
                        break;
                    case 18://Curr And Future 
                        lscSql = "select to_char('**Select All**') client_code,to_char('**Select All**') as client_name,'0' as FilterOrder From dual ";
                        lscSql += "union ";
                        // Client codes found in SCRIP_MAINTENANCE are listed with the code
                        // doubling as the name, grouped so that each code appears once.
                        lscSql += "Select a.CLIENT_CODE,to_char(a.CLIENT_CODE) as client_name ,'1' as FilterOrder ";
                        lscSql += "From SCRIP_MAINTENANCE a,Acct_Profile b Where a.client_code=b.client_code and b.firm_number=a.trf_num ";
                        lscSql += "Group by a.CLIENT_CODE ";
                        lscSql += "Union ";
                        lscSql += "select to_char('**Combined Display Data**') as client_code,to_char('**Combined Display Data**') as client_name,'2' as FilterOrder From dual ";
                        lscSql += "union ";
                        lscSql += "select a.CLIENT_CODE,a.CLIENT_NAME,'3' as FilterOrder ";
                        lscSql += "From v_acct_profile a, v_fetch_login b ";
                        // Here tcMainfilter is inserted as SQL text, not as a bind value, so the
                        // caller supplies a clause fragment that begins with its own conjunction,
                        // or an empty string.
                        lscSql += "WHERE a.BrokerFirm=b.FIRM_NUMBER and a.CLIENT_TYPE in('C','I') AND BROKER_STATUS IN('ACTV','REOP') AND b.Firm_Number=" + BindValue(loCommand, loLdcommon.gcFirmnumber) + " " + tcMainfilter + lcBranchs + lcBranchc;
                        lscSql += "order by FilterOrder,client_name ";
                        break;
                    case 19://Curr And Future Consolidted View
                        lscSql = "Select client_code,client_name,FilterOrder ";
                        lscSql += "From ";
                        lscSql += "( ";
                        lscSql += "Select to_char('**Select All**') as client_code,'**Select All**' as client_name,'0' as FilterOrder From Dual ";
                        lscSql += "Union ";
                        lscSql += "Select b.client_code,a.client_name ,'1' as FilterOrder ";
                        lscSql += "From tbl_clientmaster a,EXCHANGETEMP_SENSEX b ";
                        // Lists clients that have an EXCHANGETEMP_SENSEX row with option type D
                        // and an expiry date after today, comparing dates only.
                        lscSql += "WHERE a.firm_number=" + BindValue(loCommand, loLdcommon.gcFirmnumber) + " and a.client_code=b.client_code and trunc(b.expiry_date)>trunc(sysdate) and b.Option_Type='D' ";
                        lscSql += ") ";
                        lscSql += "Union ";
                        lscSql += "select '**Combined Display**' as client_code,'**Combined Display**' as client_name,'2' as FilterOrder From dual ";
                        lscSql += "union ";
                        lscSql += "Select client_code,client_name,FilterOrder ";
                        lscSql += "From ";
                        lscSql += "( ";
                        lscSql += "select a.CLIENT_CODE,a.CLIENT_NAME,'3' as FilterOrder ";
                        lscSql += "From v_acct_profile a, v_fetch_login b ";
                        // Unlike the other cases, this branch adds no Firm_Number bind; the firm
                        // restriction comes only from the earlier union part and from tcMainfilter
                        // and the branch clauses.
                        lscSql += "WHERE a.BrokerFirm=b.FIRM_NUMBER and a.CLIENT_TYPE in('C','I') AND BROKER_STATUS IN('ACTV','REOP') " + tcMainfilter + lcBranchs + lcBranchc;
                        lscSql += ") order by FilterOrder,client_name ";
                        break;
                }

                loCommand.Connection = loLdcommon.gcConn;
                loCommand.CommandText = lscSql;
                // The adapter is kept on loLdcommon and replaces any adapter stored there before.
                loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);
                loLdcommon.moDataadapter.Fill(loClientdt);

                // For example, a fill of 25 rows reports "The Total Number of Records fetch 25".
                loLdcommon.gcErrormessage = "Process completed successfully..Pl check..The Total Number of Records fetch " + loClientdt.Rows.Count.ToString();
                return loClientdt;
            }
            catch (Exception e)
            {
                Int32 LineNumber = 0;
                if (Regex.IsMatch(e.StackTrace, @":line (\d+)$"))
                {
                    if (Regex.Match(e.StackTrace, @":line (\d+)$").Index > 0)
                    {
                        LineNumber = Convert.ToInt32(e.StackTrace.Substring(e.StackTrace.IndexOf(":line", 0) + 6));
                    }
                }

                loLdcommon.gcErrormessage = "An Error occured.One of the possible reason is:" + e.Message + System.Environment.NewLine + "Error Occured At:" + MethodBase.GetCurrentMethod().Name + ".line" + LineNumber.ToString();
                // The connection is closed on any failure, so later calls on loLdcommon find it
                // not open and return null until it is reopened.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // Logs the method name, stack trace, message, firm, the user id joined to the
                // login IP, and the SQL text built so far.
                loLdcommon.WriteToErrorLog("DAL." + MethodBase.GetCurrentMethod().Name, e.StackTrace, loLdcommon.gcErrormessage, (loLdcommon.gcFirmnumber), loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lscSql);
                return null;
            }
        }

        /// <summary>
        /// Names each parameter after the current parameter count, so names stay unique within one
        /// command: the first call adds p0 and returns ":p0", the next adds p1. Each call adds a
        /// new parameter, even when the same value is bound twice.
        /// </summary>
        private static string BindValue(OracleCommand loCommand, object loValue)
        {
            string lcName = "p" + loCommand.Parameters.Count.ToString();
            loCommand.Parameters.Add(lcName, loValue);
            return ":" + lcName;
        }
        #endregion
    }
}
