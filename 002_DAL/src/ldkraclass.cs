/*
 * Reads one client's KYC details from a firm-specific Oracle table whose name is client followed
 * by the firm number: the first, second or third holder's data, or the client's bank details. All
 * four methods follow one pattern. Each verifies that the connection in the shared ldclasslibrary
 * object is open, refuses a 32-bit process on a 64-bit OS (closing the connection), and selects
 * from client plus the firm number matched on the trimmed client code. It then fills a new
 * DataTable through the adapter stored on that object. Success and failure are both reported in
 * gcErrormessage, and failures return null. The second and third holder queries alias their
 * columns to the first holder's names, so callers can read all three tables by the same column
 * names.
 */
#region System Using References

using System;

using System.Data;




using System.Runtime.CompilerServices;


using System.Text.RegularExpressions;

using Oracle.ManagedDataAccess.Client;

#endregion

namespace DAL
{
    /// <summary>
    /// Derives from DalDispose and holds no fields, so each call depends only on its arguments and
    /// the ldclasslibrary object.
    /// </summary>
    public class ldkraclass : DalDispose
    {

        #region --> Constructor

        public ldkraclass()
        {
        }
        #endregion
        #region FirstHolder
        /// <summary>
        /// Selects the first holder's name, PAN, address, permanent address, occupation, license
        /// and net worth columns, plus the PAN flag pairs of all three holders, for the client
        /// whose trimmed clicode equals tcClientCode. Returns the table, which may be empty, or
        /// null on a guard failure or exception.
        /// </summary>
        public DataTable getFirstHolder(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            // Checked first so that a closed connection gives a readable message instead of an
            // exception from the command.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection Failed While Fetching Client KYC Information";
                return null;
            }

            // Refuses a 32-bit process on a 64-bit OS and closes the caller's connection, so later
            // calls on the same ldclasslibrary fail at the connection check until the connection
            // is reopened.
            if (Environment.Is64BitOperatingSystem && !(Environment.Is64BitProcess))
            {
                loldclasslibrary.gcErrormessage = "Application PlatformTarget should be set to x64 to run Client KYC Information, In Projects Tab , Application Properties ,Complilation ";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;
            }

            string lcSql = string.Empty;

            DataTable ltKraTable = new DataTable();
            try
            {
                // Text columns are right-trimmed and wrapped in nvl, and the two dates become
                // DD/MM/YYYY strings through TO_CHAR, so every column except networth reaches the
                // DataTable as text.
                lcSql = "Select  nvl(rtrim(firstholdername),'') as firstholdername, ";
                lcSql += "nvl(rtrim(firstpanno),'') as firstpanno,";
                lcSql += "TO_CHAR(firstpan_db_lookup_date,'DD/MM/YYYY') as firstpan_db_lookup_date,";
                lcSql += "TO_CHAR(firstpan_action_date,'DD/MM/YYYY') as firstpan_action_date,";
                lcSql += "nvl(rtrim(firstaddress1),'') as firstaddress1,";
                lcSql += "nvl(rtrim(firstaddress2),'') as firstaddress2,";
                lcSql += "nvl(rtrim(firstaddress3),'') as firstaddress3,";
                lcSql += "nvl(rtrim(firstcity),'') as firstcity,";
                lcSql += "nvl(rtrim(firstpincode),'') as firstpincode,";
                lcSql += "nvl(rtrim(firststate),'') as firststate,";
                lcSql += "nvl(rtrim(firstcountry),'') as firstcountry,";
                lcSql += "nvl(rtrim(firsttelno),'') as firsttelno,";
                lcSql += "nvl(rtrim(firstemail),'') as firstemail,";
                lcSql += "nvl(rtrim(firstperadd1),'') as firstperadd1,";
                lcSql += "nvl(rtrim(firstperadd2),'') as firstperadd2,";
                lcSql += "nvl(rtrim(firstperadd3),'') as firstperadd3,";
                lcSql += "nvl(rtrim(firstpercity),'')  as firstpercity,";
                lcSql += "nvl(rtrim(firstperpincode),'') as  firstperpincode,";
                lcSql += "nvl(rtrim(firstperstate),'') as firstperstate,";
                lcSql += "nvl(rtrim(firstpercountry),'') as firstpercountry,";
                lcSql += "nvl(rtrim(firstfather_name),'') as firstfather_name,";
                lcSql += "nvl(rtrim(firstoccupationcode),'') as firstoccupationcode,";
                lcSql += "nvl(rtrim(firstoccupation),'') as firstoccupation,";
                lcSql += "nvl(rtrim(firstdob),'') as firstdob,";
                lcSql += "nvl(rtrim(licnote),'') as licnote,";
                lcSql += "nvl(rtrim(lic_issuedate),'') as lic_issuedate,";
                lcSql += "nvl(rtrim(lic_expiredate),'') as lic_expiredate,";
                lcSql += "nvl(rtrim(networthdate),'') as networthdate,";
                lcSql += "nvl(rtrim(networth_expiredate),'') as networth_expiredate,";
                // The only numeric column; a missing net worth comes back as 0.
                lcSql += "nvl(networth,0) as networth,";
                // Flag and description pairs for all three holders are returned under
                // firstpanFlag, secondpanFlag and thirdpanFlag, the same names the second and
                // third holder queries reuse.
                lcSql += "nvl(rtrim(firstpangruir),'') as firstpanFlag ,";
                lcSql += "nvl(rtrim(dispdispfirstpangruir),'') as firstpanFlagDesc ,";
                lcSql += "nvl(rtrim(secondpangruir),'') as secondpanFlag ,";
                lcSql += "nvl(rtrim(dispdispsecondpangruir),'') as secondpanFlagDesc,";
                lcSql += "nvl(rtrim(thirdpangruir),'') as thirdpanFlag ,";
                lcSql += "nvl(rtrim(dispdispthirdpangruir),'') as thirdpanFlagDesc";                
                // The table name is formed from gcFirmnumber by concatenation because an
                // identifier cannot be a bind variable, so each firm number selects its own client
                // table.
                lcSql += " from client" + loldclasslibrary.gcFirmnumber;
                // rtrim on the column lets a padded stored code match, but the parameter itself is
                // not trimmed. For example, "ABC " passed in does not match a stored "ABC".
                lcSql += " where rtrim(clicode) = :clicode ";

                OracleCommand loCommand = new OracleCommand(lcSql, loldclasslibrary.gcConn);
                // A null client code is sent as an empty string rather than a null reference.
                // There is only one placeholder, so positional binding works without BindByName.
                loCommand.Parameters.Add(new OracleParameter("clicode", tcClientCode ?? string.Empty));
                // The adapter is stored on the shared object, replacing whatever an earlier call
                // left there.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);

                int iReccount = loldclasslibrary.moDataadapter.Fill(ltKraTable);

                // The success status carries the row count, which is zero when no clicode matches.
                loldclasslibrary.gcErrormessage = "Record Retrieved Sucessfully, Number of Records :" + ltKraTable.Rows.Count;

                return ltKraTable;
            }
            catch (Exception scap)
            {
                // The exception message becomes the status, and control falls through to the null
                // return after the catch.
                loldclasslibrary.gcErrormessage = scap.Message;
                int lcLine = 0;
                if (Regex.IsMatch(scap.StackTrace, "([0-9]:line [0-9]*)"))
                {
                    if (Regex.Match(scap.StackTrace, "([0-9]:line [0-9]*)").Index > 0)
                    {
                        lcLine = Convert.ToInt32(scap.StackTrace.Substring(scap.StackTrace.IndexOf("line", 0) + 6));
                    }
                }
            }

            // Reached only after an exception, since the try block returns on success.
            return null;
        }
        #endregion
        #region Secondholder

        /// <summary>
        /// Returns the second holder's name, PAN, dates and addresses under the first holder's
        /// column names. The license and net worth columns are constant blanks and 0. The phone,
        /// email, permanent address, father name, occupation and birth date columns of the
        /// first-holder table are not selected.
        /// </summary>
        public DataTable getSecondHolder(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection Failed While Fetching Client KYC Information";
                return null;
            }

            if (Environment.Is64BitOperatingSystem && !(Environment.Is64BitProcess))
            {
                loldclasslibrary.gcErrormessage = "Application PlatformTarget should be set to x64 to run Client KYC Information, In Projects Tab , Application Properties ,Complilation ";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;
            }

            string lcSql = string.Empty;

            DataTable ltKraTable = new DataTable();
            try
            {
                // Each column is aliased to its first-holder name, so the caller can read this
                // table like the getFirstHolder result.
                lcSql = "Select  nvl(rtrim(secondholdername),'') as firstholdername,";
                lcSql += "nvl(rtrim(secondpanno),'') as firstpanno,";
                lcSql += "TO_CHAR(Secondpan_db_lookup_date,'DD/MM/YYYY') as firstpan_db_lookup_date,";
                lcSql += "TO_CHAR(Secondpan_action_date,'DD/MM/YYYY') as firstpan_action_date,";                
                lcSql += "nvl(rtrim(Secondaddress1),'') as firstaddress1,";
                lcSql += "nvl(rtrim(Secondaddress2),'') as firstaddress2,";
                lcSql += "nvl(rtrim(Secondaddress3),'') as firstaddress3,";
                lcSql += "nvl(rtrim(Secondcity),'') as firstcity,";
                lcSql += "nvl(rtrim(Secondpincode),'') as firstpincode,";
                lcSql += "nvl(rtrim(Secondstate),'') as firststate,";
                lcSql += "nvl(rtrim(Secondcountry),'') as firstcountry,";
                // Constant columns keep the column set in line with the first-holder table: '' for
                // the license and net worth fields and 0 for networth.
                lcSql += "'' as licnote,";
                lcSql += "'' as lic_issuedate,";
                lcSql += "'' as lic_expiredate,";
                lcSql += "'' as networthdate,";
                lcSql += "'' as networth_expiredate,";
                lcSql += "0 as networth,";
                // The flags move up one place: the second holder's flag fills firstpanFlag, the
                // third holder's fills secondpanFlag, and the third pair is left blank.
                lcSql += "nvl(rtrim(secondpangruir),'') as firstpanFlag,";
                lcSql += "nvl(rtrim(dispdispsecondpangruir),'') as firstpanFlagDesc,";
                lcSql += "nvl(rtrim(thirdpangruir),'') as secondpanFlag,";
                lcSql += "nvl(rtrim(dispdispthirdpangruir),'') as secondpanFlagDesc,";
                lcSql += "'' as thirdpanFlag, '' as thirdpanFlagDesc";               

                // The firm number is concatenated into the table name, as in getFirstHolder, and
                // the trimmed clicode is compared with the untrimmed parameter.
                lcSql += " from client" + loldclasslibrary.gcFirmnumber;
                lcSql += " where rtrim(clicode) = :clicode ";

                OracleCommand loCommand = new OracleCommand(lcSql, loldclasslibrary.gcConn);
                loCommand.Parameters.Add(new OracleParameter("clicode", tcClientCode ?? string.Empty));
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);

                int iReccount = loldclasslibrary.moDataadapter.Fill(ltKraTable);

                loldclasslibrary.gcErrormessage = "Record Retrieved Sucessfully, Number of Records :" + ltKraTable.Rows.Count;

                return ltKraTable;

            }
            catch (Exception scap)
            {
                loldclasslibrary.gcErrormessage = scap.Message;
                int lcLine = 0;
                if (Regex.IsMatch(scap.StackTrace, "([0-9]:line [0-9]*)"))
                {
                    if (Regex.Match(scap.StackTrace, "([0-9]:line [0-9]*)").Index > 0)
                    {
                        lcLine = Convert.ToInt32(scap.StackTrace.Substring(scap.StackTrace.IndexOf("line", 0) + 6));
                    }
                }
            }

            return null;
        }
        #endregion

        #region ThirdHolder
        /// <summary>
        /// Returns the third holder's name, PAN, dates and addresses under the first holder's
        /// column names, with the same constant columns as getSecondHolder and extra conditions on
        /// the third holder's name and PAN.
        /// </summary>
        public DataTable getThirdHolder(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection Failed While Fetching Client KYC Information";
                return null;
            }

            if (Environment.Is64BitOperatingSystem && !(Environment.Is64BitProcess))
            {
                loldclasslibrary.gcErrormessage = "Application PlatformTarget should be set to x64 to run Client KYC Information, In Projects Tab , Application Properties ,Complilation ";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;
            }

            string lcSql = string.Empty;

            DataTable ltKraTable = new DataTable();
            try
            {
                // Aliased to the first holder's column names, like the getSecondHolder query.
                lcSql = "Select  nvl(rtrim(thirdholdername),'') as firstholdername,";
                lcSql += "nvl(rtrim(thirdpanno),'') as firstpanno,";
                lcSql += "TO_CHAR(Thirdpan_db_lookup_date,'DD/MM/YYYY') as firstpan_db_lookup_date,";
                lcSql += "TO_CHAR(Thirdpan_action_date,'DD/MM/YYYY') as firstpan_action_date,";
                lcSql += "nvl(rtrim(Thirdaddress1),'') as firstaddress1,";
                lcSql += "nvl(rtrim(Thirdaddress2),'') as firstaddress2,";
                lcSql += "nvl(rtrim(Thirdaddress3),'') as firstaddress3,";
                lcSql += "nvl(rtrim(Thirdcity),'') as firstcity,";
                lcSql += "nvl(rtrim(Thirdpincode),'') as firstpincode,";
                lcSql += "nvl(rtrim(Thirdstate),'') as firststate,";
                lcSql += "nvl(rtrim(Thirdcountry),'') as firstcountry,";
                lcSql += "'' as licnote,";
                lcSql += "'' as lic_issuedate,";
                lcSql += "'' as lic_expiredate,";
                lcSql += "'' as networthdate,";
                lcSql += "'' as networth_expiredate,";
                lcSql += "0 as networth,";
                lcSql += "nvl(rtrim(secondpangruir),'') as firstpanFlag,";
                lcSql += "nvl(rtrim(dispdispsecondpangruir),'') as firstpanFlagDesc,";
                lcSql += "nvl(rtrim(thirdpangruir),'') as secondpanFlag,";
                lcSql += "nvl(rtrim(dispdispthirdpangruir),'') as secondpanFlagDesc,";
                lcSql += "'' as thirdpanFlag,";
                lcSql += "'' as thirdpanFlagDesc";

                lcSql += " from client" + loldclasslibrary.gcFirmnumber;
                lcSql += " where rtrim(clicode) = :clicode ";
                // Adds conditions on the trimmed third holder name and on the database function
                // decryptformdata applied to thirdpanno, on top of the client-code match used by
                // the other queries.
                lcSql += " and  nvl(rtrim(thirdholdername),'') <> '' and rtrim(decryptformdata(thirdpanno)) <> ''";

                OracleCommand loCommand = new OracleCommand(lcSql, loldclasslibrary.gcConn);
                loCommand.Parameters.Add(new OracleParameter("clicode", tcClientCode ?? string.Empty));
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);

                int iReccount = loldclasslibrary.moDataadapter.Fill(ltKraTable);

                loldclasslibrary.gcErrormessage = "Record Retrieved Sucessfully, Number of Records :" + ltKraTable.Rows.Count;

                return ltKraTable;

            }
            catch (Exception scap)
            {
                loldclasslibrary.gcErrormessage = scap.Message;
                int lcLine = 0;
                if (Regex.IsMatch(scap.StackTrace, "([0-9]:line [0-9]*)"))
                {
                    if (Regex.Match(scap.StackTrace, "([0-9]:line [0-9]*)").Index > 0)
                    {
                        lcLine = Convert.ToInt32(scap.StackTrace.Substring(scap.StackTrace.IndexOf("line", 0) + 6));
                    }
                }
            }

            return null;
        }
        #endregion

        #region AdditionalInformation
        /// <summary>
        /// Returns the client's bank name, branch, address, account type and number, MICR and IFSC
        /// codes and proof-of-bank fields, plus blank relationdesc and net worth date columns and a
        /// networth of 0.
        /// </summary>
        public DataTable getAdditionalInformation(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection Failed While Fetching Client KYC Information";
                return null;
            }

            if (Environment.Is64BitOperatingSystem && !(Environment.Is64BitProcess))
            {
                loldclasslibrary.gcErrormessage = "Application PlatformTarget should be set to x64 to run Client KYC Information, In Projects Tab , Application Properties ,Complilation ";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;
            }

            string lcSql = string.Empty;

            DataTable ltKraTable = new DataTable();
            try
            {
                // Appended to the empty string set above. Unlike the holder queries, the bank
                // columns are only right-trimmed without nvl, micr_code is taken as stored, and
                // only the proof-of-bank columns get defaults.
                lcSql += "select rtrim(clibankname) clibankname,rtrim(clibranchname) clibranchname, ";
                lcSql += "rtrim(clibankaddress1) clibankaddress1, ";
                lcSql += "rtrim(clibankaddress2) clibankaddress2,  ";
                lcSql += "rtrim(clibankaddress3) clibankaddress3, ";
                lcSql += "rtrim(clibankcity) clibankcity,rtrim(clibankpincode) clibankpincode, ";
                lcSql += "rtrim(clibankstate) clibankstate,rtrim(clibankcountry) clibankcountry, ";
                lcSql += "rtrim(cliacctype) cliacctype, rtrim(cliaccnumber)  cliaccnumber,micr_code,";
                lcSql += "rtrim(ifsc_code) ifsc_code,";
                // Missing proof-of-bank values default to 'Y', with the description 'COPY OF
                // CANCELLED CHEQUE'.
                lcSql += "rtrim(nvl(proofofbank,'Y')) proofofbank,";
                lcSql += "rtrim(nvl(dispdispproofofbank,'COPY OF CANCELLED CHEQUE')) dispdispproofofbank,";
                lcSql += "'' relationdesc,";
                lcSql += "'' networthdate,";
                lcSql += "'' networth_expiredate,";
                lcSql += "0 networth";
                lcSql += " from client" + loldclasslibrary.gcFirmnumber;
                lcSql += " where rtrim(clicode) = :clicode ";

                OracleCommand loCommand = new OracleCommand(lcSql, loldclasslibrary.gcConn);
                loCommand.Parameters.Add(new OracleParameter("clicode", tcClientCode ?? string.Empty));
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);

                // The row count returned by Fill is not kept; the status line below reads it from
                // the table instead.
                loldclasslibrary.moDataadapter.Fill(ltKraTable);

                loldclasslibrary.gcErrormessage = "Record Retrieved Sucessfully, Number of Records :" + ltKraTable.Rows.Count;

                return ltKraTable;
            }
            catch (Exception scap)
            {
                // The exception message becomes the status, and control falls through to the null
                // return after the catch.
                loldclasslibrary.gcErrormessage = scap.Message;
                int lcLine = 0;
                if (Regex.IsMatch(scap.StackTrace, "([0-9]:line [0-9]*)"))
                {
                    if (Regex.Match(scap.StackTrace, "([0-9]:line [0-9]*)").Index > 0)
                    {
                        lcLine = Convert.ToInt32(scap.StackTrace.Substring(scap.StackTrace.IndexOf("line", 0) + 6));
                    }
                }
            }

            // Reached only after an exception, since the try block returns on success.
            return null;
        }
        #endregion

    }
}
