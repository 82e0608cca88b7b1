/*
 * Builds a per-account dividend allocation table for one scrip by running a single Oracle query
 * over holder, ledger, POA and POA-address tables on the shared connection held by the
 * ldclasslibrary object. The query computes each holder's net dividend and tax amount from the
 * supplied rate per share and their latest share balance up to the end date. Results and status
 * both flow back through that object: the method returns the filled DataTable or null, and always
 * writes a status or error text into gcErrormessage. Every exit after the opening connection check
 * closes the shared connection, so callers must reopen it before the next call.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using Ldcommon;
using Microsoft.VisualBasic;
using Oracle.ManagedDataAccess.Client;

namespace CorporateBenefits
{
    public partial class DividendAllocation
    {
        /// <summary>
        /// Returns null on any failure or when no rows match, so callers must check for null and
        /// read gcErrormessage for the reason.
        /// </summary>
        public DataTable getPoaDivAllocation(ldclasslibrary loldclasslibrary, string tcScripcode, DateTime tdRecorddate, double tnRatepershare, DateTime tdEnddate )
        {
            DataTable loDt = new DataTable();

            string lcSql = string.Empty;

            try
            {
                // The connection is never opened here; the caller owns opening it, and this early
                // exit leaves it untouched.
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = "Connection not opened";
                    return null;
                }               

                // On a 64-bit OS a 32-bit process is refused, and the connection is closed before
                // returning.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loldclasslibrary.gcErrormessage = "Cannot run unless choose program is ran in 64 bit mode";

                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                            loldclasslibrary.gcConn.Close();

                        return null;
                    }
                }

                lcSql = string.Empty;
                lcSql += "Select A.First_Name, A.Middle_Name, A.Last_Name, A.Pers_Corp  Client_Type, E.Dtcc_Record_Type Account_Title, ";
                lcSql += "B.Firm_Number, D.First_Name Brk_First, D.Middle_Name Brk_Mid, D.Last_Name Brk_Last,  E.Poa_Number Broker_Num, E.Dtcc_Account_Type Alloc_type, ";
                lcSql += "B.Account_Number, A.Pers_Optfld_22 Soc_No, A.Addr1, A.Addr2, A.City, A.State, A.Zip, A.Country, B.Share, A.Intdiv_Id, A.Fnd_BaseCurrency Ale_Id, ";
                lcSql += "Shrs_Owned_Bal R_Bal, A.Exc_Id, A.Tax_Country, B.Scrip_Code Subject, ";
                lcSql += "G.Addr1 A_Addr1, G.Addr2 A_Addr2, G.City, G.State, G.Zip, G.Country, F.Account_Number  Broker_account_No, ";
                lcSql += "A.Pers_Optfld_13 Id_Scheme, A.Pers_Optfld_19 Beneficial_Owner_Type, A.Pers_Optfld_29 CCPT_Rules, A.Pers_Optfld_18 CCPT_Elect, ";
                lcSql += "A.Pers_Optfld_25 AFSA_Indc , A.Pers_Optfld_26 AFSA_Type, A.Pers_Optfld_16 FBO_Account_No, A.Pers_Optfld_21 Non_Participant_Id, E.Dtcc_Account_Type Account_Type, ";
                lcSql += "Currency_Code Gross_Curr, A.Pers_Optfld_28 Tax_Elect, B.Amount Gross_Div, ";
                // InvariantCulture keeps the decimal point in the SQL text, so a rate of 0.5 with
                // a balance of 200 yields Netdiv 100 rather than breaking on a locale comma such
                // as "0,5".
                lcSql = lcSql + "(" + tnRatepershare.ToString(System.Globalization.CultureInfo.InvariantCulture) + " * Shrs_Owned_Bal) Netdiv, ";
                lcSql += "NULL Netdiv_2, ";
                // Tax is the net dividend times Pers_Optfld_3 as a percentage: with Netdiv 100 and
                // a value of 30, Tax_Amt is 30.
                lcSql = lcSql + "((" + tnRatepershare.ToString(System.Globalization.CultureInfo.InvariantCulture) + " * Shrs_Owned_Bal) * A.Pers_Optfld_3 / 100) Tax_Amt ";
                lcSql += "From ActHolders A, GenLedger B, ActHolders D, Poa E, ActHolders F, Poa_Addr G ";
                lcSql += "Where A.Firm_Number = :firmnumber ";
                lcSql += "And B.Scrip_Code = :scripcode ";
                lcSql += "And A.Firm_Number = B.Firm_Number ";
                lcSql += "And A.Account_Number = B.Account_Number ";
                // The (+) outer joins make the D holder row optional, so its broker name columns
                // may be null; E, F and G are inner joins and drop accounts without a POA record
                // and address.
                lcSql += "And B.Firm_Number = D.Firm_Number(+) ";
                lcSql += "And A.Pers_optfld_12 = D.Account_Number(+) ";
                lcSql += "And A.Firm_Number = E.Firm_Number ";
                lcSql += "And A.Pers_optfld_12 = E.Account_Number ";
                lcSql += "And E.Firm_Number = F.Firm_Number ";
                lcSql += "And E.Poa_Number = F.Account_Number ";
                lcSql += "And E.Firm_Number = G.Firm_Number ";
                lcSql += "And E.Poa_Number = G.Account_Number ";
                // Picks only the ledger row with the latest effective date on or before the end
                // date for each account: with entries on days 10 and 40 and an end day of 30, the
                // day 10 row is used.
                lcSql += "And B.Effective_Date = ";
                lcSql += "(Select Max(Z.Effective_Date) From GenLedger Z Where Z.Firm_Number = :subfirmnumber ";
                lcSql += "And Z.Scrip_Code = :subscripcode ";
                lcSql = lcSql + "And Z.Effective_Date <= To_Date('" + tdEnddate.ToString("yyyy-MM-dd") + "', 'YYYY-MM-DD') ";
                lcSql += "And Z.Account_Number = B.Account_Number) ";
                lcSql += "And Shrs_Owned_Bal > 0 ";
                // Sorts by first, middle and last name, then Account_Title, the fifth select
                // column.
                lcSql += "Order By 1,2,3,5 ";

                OracleCommand loCommand = new OracleCommand(lcSql, loldclasslibrary.gcConn);
                // Binding by name is required because firm and scrip are each passed twice under
                // separate names for the outer query and the subquery; null values are sent as
                // DBNull.
                loCommand.BindByName = true;
                loCommand.Parameters.Add("firmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                loCommand.Parameters.Add("scripcode", (object)tcScripcode ?? DBNull.Value);
                loCommand.Parameters.Add("subfirmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                loCommand.Parameters.Add("subscripcode", (object)tcScripcode ?? DBNull.Value);

                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                int iFill = loldclasslibrary.moDataadapter.Fill(loDt);

                // An empty result is treated as a failure, returning null rather than an empty
                // table.
                if (loDt.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "No Data to build correct allocation information }";

                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();

                    return null;
                }

                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();

                loldclasslibrary.gcErrormessage ="Datatable Successfully built with rows " + loDt.Rows.Count.ToString();

                return loDt;
            }//try
            catch (Exception ex)
            {
                int liLineNumber = 0;

                if (Regex.IsMatch(ex.StackTrace, @":line \d+"))
                {
                    if (Conversion.Val(Regex.Match(ex.StackTrace, @":line \d+").Index) > 0)
                    {
                        liLineNumber = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }

                loldclasslibrary.gcErrormessage = "Error occured in file "  + " err " + ex.Message + Environment.NewLine + " Method Name "
                                                  + System.Reflection.MethodBase.GetCurrentMethod().Name + " :line " + liLineNumber;

                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();

                // The error log receives the method name, trace, message, firm, user id joined to
                // login IP, and the SQL text built so far.
                loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, lcSql);
                return null;
            }//catch
        }//getPoaDivAllocation
    }
}
