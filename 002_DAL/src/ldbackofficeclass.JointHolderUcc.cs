/*
 * Reads one client's row set from registration_details for a given client code and the firm number
 * held on the shared ldclasslibrary object, and returns it as a DataTable. All three methods share
 * the same steps: they require an already open gcConn, refuse to run in a 32-bit process on a
 * 64-bit OS, bind the client code and firm number by name, and fill a table through an adapter
 * stored on loldclasslibrary. They differ only in the column list they select. Each reports its
 * outcome through gcErrormessage and returns null instead of an empty table. The connection is
 * closed on the bitness and no-rows paths but not on success or on an exception, so a caller must
 * reopen gcConn after some null results before calling again.
 */
using System;
using System.Data;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class ldbackofficeclass : DalDispose
    {
        #region get client details for Ldms
        /// <summary>
        /// Returns the joint-holder, bank and depository columns for one client within the current
        /// firm. The result is either a table with at least one row or null; it is never an empty
        /// table. gcErrormessage says which case occurred.
        /// </summary>
        public DataTable getJointHolder(string tcClientCode,ldclasslibrary loldclasslibrary)
        {
            // Precondition: the caller opens gcConn first; this method never opens it, so a closed
            // or broken connection returns null at once with "Connection failed".
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection failed";
                return null; ;
            }
            // Blocks only a 32-bit process running on a 64-bit OS; a 32-bit process on a 32-bit OS
            // and a 64-bit process both pass.
            if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Operation failed. Execute only in x64 mode.";
                // This path closes the connection before returning, unlike the first check, so the
                // caller must reopen gcConn before any further call.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            string lquery = String.Empty;
            // A fresh table is made on every call, so rows from an earlier call never leak into
            // this result.
            DataTable goDatatable = new DataTable();
            try
            {
                // Many columns are renamed with aliases, so callers must read the returned table
                // by these alias names (for example ClientCode, PBank1, JTAPan), not by the
                // database column names.
                lquery = "select registration_details.Client_code as ClientCode,registration_details.Cl_name as ClientName,registration_details.cl_phone1 as PAN,registration_details.cl_phone2 as PMobile1,registration_details.Cl_email as PEmail,";
                lquery += "registration_details.Add1 as ClientAdd1,registration_details.Add2 as ClientAdd2,registration_details.Add3 as ClientAdd3,registration_details.City,registration_details.BankName as PBank1,";
                lquery += "registration_details.BankBranch as PBranch1,registration_details.Pin as ClientPin, registration_details.BankAddress1 as PBank2,registration_details.BankAddress2 as PBranch2,";
                lquery += "registration_details.DPId as PDPId,registration_details.DPType as PDPType,registration_details.BenAcc as PBenAc, ";
                lquery += "registration_details.DPAddress as PDPAddress1,registration_details.DPCity as PDPAddress2,registration_details.HolderStatus as HolderType, ";
                lquery += "registration_details.DPPin as PDPPin,registration_details.FatherName as sFatherName,registration_details.PanStatus as sPanStatus,";
                lquery += "registration_details.DateofBirth as DOB,registration_details.Allow_New_Trd as sAllowTrade,registration_details.JtName1 as JTAName, ";
                lquery += "Registration_Details.JtName2 AS JTBTrader,registration_details.JAdd1 as JTAAdd1, registration_details.JAdd2 as JTBAdd1, ";
                lquery += "registration_details.JCity as JTAAdd2, registration_details.JPin as JTAAdd3, registration_details.JtTaxstatus1 AS JTBTaxStatus, ";
                lquery += "registration_details.JtPan1 as JTAPan, registration_details.JtPan2 as JTBPan, registration_details.Nomination as PNomination,";
                lquery += "registration_details.POA,registration_details.Client_Group,Registration_Details.JtTaxStatus2 as sJTPTaxStatus,Registration_Details.JtPan3 as sPPAN, Registration_Details.FaxNumber as ClientFax, registration_details.ClientMobile as ClientMobile ";
                lquery += "from registration_details ";
                // The client code is bound as a parameter, not pasted into the SQL, so its text is
                // never parsed as part of the statement.
                lquery += "where registration_details.party_code=:pClientCode ";
                lquery += "and registration_details.ber. :pFirmNumber";
                OracleCommand loCommand = new OracleCommand(lquery, loldclasslibrary.gcConn);
                // With BindByName set, each value is matched to its placeholder by name, so the
                // order of the Parameters.Add calls below does not matter.
                loCommand.BindByName = true;
                loCommand.Parameters.Add("pClientCode", tcClientCode);
                loCommand.Parameters.Add("pFirmNumber", loldclasslibrary.gcFirmnumber);
                // The adapter is stored on the shared loldclasslibrary object and replaced on
                // every call, so any earlier adapter held there is overwritten.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                int recCount = loldclasslibrary.moDataadapter.Fill(goDatatable);
                // When no row matches, the empty table is turned into null and the connection is
                // closed; callers cannot tell "no rows" from an error except through
                // gcErrormessage.
                if (goDatatable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No records found";
                    return null;
                }
                // On success the message carries the row count, for example "Records found 2" for
                // two rows, and the connection is left open for the caller.
                loldclasslibrary.gcErrormessage = "Records found " + goDatatable.Rows.Count;
                return goDatatable;
            }
            catch (Exception loERR)
            {
                // Every exception ends in null, and gcErrormessage carries the exception message.
                loldclasslibrary.gcErrormessage = loERR.Message;
                int lnI = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(loERR.StackTrace, @":line (\d+)$"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(loERR.StackTrace, @":line (\d+)$").Index > 0)
                    {
                        lnI = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(loERR.StackTrace, @":line (\d+)$").Groups[1].Value);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Same steps and return rules as getJointHolder, but selects the client's type, status,
        /// contact and the registered, office and correspondence address columns.
        /// </summary>
        public DataTable getUccDetails(string tcClientCode, ldclasslibrary loldclasslibrary)
        {
            // Returns null without touching the connection when gcConn is not open.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection failed";
                return null; ;
            }
            // A 32-bit process on a 64-bit OS gets null and a closed connection.
            if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Operation failed. Execute only in x64 mode.";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            string lquery = String.Empty;
            DataTable goDatatable = new DataTable();
            try
            {
                // LastChange and ClChangeType are the only columns here without the table prefix,
                // and several columns keep their database names with no alias.
                lquery = "select registration_details.Client_code as ClientCode,registration_details.Cl_type as CType,registration_details.AC_Status as AType,";
                lquery += "registration_details.Cl_name as CName,registration_details.Father_Name as CFather_Name,registration_details.Cl_phone1 as CPAN,";
                lquery += "registration_details.Allow_New_Trd as CAllow_New_Trd,registration_details.Cl_phone2 as CPMobile1,registration_details.Cl_email as CPEmail,";
                lquery += "registration_details.Add1 as CAdd1,registration_details.Add2 as CAdd2,registration_details.Add3 as CAdd3,registration_details.City,";
                lquery += "registration_details.Pin as CPin,registration_details.Phone_No as CPhone_No,LastChange ,ClChangeType ,registration_details.Client_Group,";
                lquery += "registration_details.Introducer,registration_details.Land_Holding,Registration_Details.Industry as CIndustry, ";
                lquery += "registration_details.Networth,registration_details.Net_Yearist,registration_details.I_TaxPr,registration_details.Appln_No,";
                lquery += "registration_details.RegAddL1,registration_details.RegAddL2,registration_details.RegCity,registration_details.RegPin,";
                lquery += "registration_details.OffAddL1,registration_details.OffAddL2,registration_details.OffCity,registration_details.OffPin,";
                lquery += "registration_details.CorAddL1,registration_details.CorAddL2,registration_details.CorCity,registration_details.CorPin,";
                lquery += "registration_details.BankNameL1,registration_details.NomReg,registration_details.GST_State_Code,registration_details.FaxNumber as CFax";
                lquery += " from registration_details ";
                lquery += "where registration_details.party_code=:pClientCode ";
                lquery += "and registration_details.berecordfrom :pFirmNumber";
                OracleCommand loCommand = new OracleCommand(lquery, loldclasslibrary.gcConn);
                // Placeholders are matched by name, so the order of the Add calls below does not
                // matter.
                loCommand.BindByName = true;
                loCommand.Parameters.Add("pClientCode", tcClientCode);
                loCommand.Parameters.Add("pFirmNumber", loldclasslibrary.gcFirmnumber);
                // Overwrites the adapter left on the shared object by any earlier call.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                int recCount = loldclasslibrary.moDataadapter.Fill(goDatatable);
                // An empty result becomes null and the connection is closed, so gcConn must be
                // reopened before the next call.
                if (goDatatable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No records found";
                    return null;
                }
                // A non-empty table is returned with gcConn still open.
                loldclasslibrary.gcErrormessage = "Records found " + goDatatable.Rows.Count;
                return goDatatable;
            }
            catch (Exception loERR)
            {
                // Exceptions return null with gcErrormessage set to the exception message.
                loldclasslibrary.gcErrormessage = loERR.Message;
                // Reads the trailing number after ":line " in the stack trace when that match does
                // not start at position 0; it is 0 otherwise.
                int lnI = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(loERR.StackTrace, @":line (\d+)$"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(loERR.StackTrace, @":line (\d+)$").Index > 0)
                    {
                        lnI = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(loERR.StackTrace, @":line (\d+)$").Groups[1].Value);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Same steps and return rules as getJointHolder, but selects the client's depository
        /// columns (DP type, id, account, bank, branch, address, contact and the DP_Rel_Type
        /// fields).
        /// </summary>
        public DataTable getGenOptionI(string tcClientCode, ldclasslibrary loldclasslibrary)
        {
            // Needs an open gcConn from the caller; a closed one gives null and "Connection
            // failed".
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection failed";
                return null; ;
            }
            // Only a 32-bit process on a 64-bit OS is refused here.
            if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Operation failed. Execute only in x64 mode.";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            string lquery = String.Empty;
            DataTable goDatatable = new DataTable();
            try
            {
                // Columns are written without the table prefix, which works because only
                // Registration_Details appears in the from clause.
                lquery = " select Client_code as ClientCode, Cl_Name as ClientName, Father_Name as FatherName,Dp_Type as DpType,Dpid,DP_Ac" ;
                lquery += " ,DP_Bank,DP_Branch,DP_Add1,DP_Add2,DP_Add3,DP_Contact,DP_Rel_Type,DP_Rel_Type1,DP_Rel_Type2,DP_Rel_Type3" ;
                lquery += " from Registration_Details ";
                lquery += "where registration_details.party_code=:pClientCode ";
                lquery += "and registration_details.berecordfrom :pFirmNumber";
                OracleCommand loCommand = new OracleCommand(lquery, loldclasslibrary.gcConn);
                // Named binding lets each value reach its placeholder whatever the order of the
                // Add calls.
                loCommand.BindByName = true;
                loCommand.Parameters.Add("pClientCode", tcClientCode);
                loCommand.Parameters.Add("pFirmNumber", loldclasslibrary.gcFirmnumber);
                // Overwrites the adapter stored on the shared object by any earlier call.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                int recCount = loldclasslibrary.moDataadapter.Fill(goDatatable);
                // No matching row closes the connection and returns null with "No records found".
                if (goDatatable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No records found";
                    return null;
                }
                // Success leaves gcConn open and reports the count, for example "Records found 1".
                loldclasslibrary.gcErrormessage = "Records found " + goDatatable.Rows.Count;
                return goDatatable;
            }
            catch (Exception loERR)
            {
                // Exceptions return null with gcErrormessage set to the exception message.
                loldclasslibrary.gcErrormessage = loERR.Message;
                // Holds the number after a trailing ":line " in the stack trace when one is
                // present away from position 0, and 0 otherwise.
                int lnI = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(loERR.StackTrace, @":line (\d+)$"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(loERR.StackTrace, @":line (\d+)$").Index > 0)
                    {
                        lnI = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(loERR.StackTrace, @":line (\d+)$").Groups[1].Value);
                    }
                }
                // Every exception path ends in null with gcConn left in whatever state the failure
                // left it.
                return null;
            }
        }
        #endregion
    }
}
