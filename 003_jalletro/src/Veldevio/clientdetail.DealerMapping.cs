/*
 * Exports client-to-dealer mapping records from an Oracle database into comma-separated text
 * files, one file per dealer code, and returns the fetched rows. dealermapping checks the shared
 * connection and the process bitness, then picks or creates the output folder. It builds either
 * one SELECT or a six-part UNION, depending on tnCntDealermapping, binds the firm and client
 * parameters by name, and fills a DataTable ordered by dealercode. It then writes the rows,
 * starting a new file whenever the dealer code changes and listing each file's path in the
 * tblFilename output table. SplitFirmfilter and FirmfilterInlist turn a firm filter string into
 * parameter values and a matching list of :firmfilterN placeholders, and both are driven by the
 * same count. The ldclasslibrary object passed in carries the connection, the data adapter, the
 * firm number, the user id and the result or error message, and gcConn is closed before the method
 * returns once it has been used.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;

namespace Veldevio
{
    public partial class clientdetail
    {
        /// <summary>
        /// Returns the fetched mapping rows, or null when nothing matched, when any step fails, or
        /// when tnOnlyFileexport is 1. Through tblFilename it also returns one row per written
        /// file, or null on failure. The outcome text (a row count or an error) is always left in
        /// loldclasslibrary.gcErrormessage. tdStartdate and tdEnddate only take effect when
        /// tnTimeselection is 1 and tcExportdatafor is exactly "Key1", and tdTodaydate sets the
        /// key1 cut-off. A value of 0 in tnEntireclients restricts the export to tcClientcode, and
        /// tcFirmfilter replaces the single firm number with a list.
        /// </summary>
        public DataTable dealermapping(int tnOptionselected, int tnEntireclients, string tcClientcode, int tnIgnoreInternetclients, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, string tcFilepath, string tcFilename, Ldcommon.ldclasslibrary loldclasslibrary, out DataTable tblFilename, DateTime tdTodaydate, int tnExportactiveclients, int tnMapclientacrossdealers,string tcExportdatafor,string tcFirmfilter,int tnCntDealermapping,int tnDealerHomapping,int tnOnlyFileexport)
        {
            // No query can run without an open connection, so the method stops before touching any
            // file and returns null for both outputs.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection closed,Please try again";
                tblFilename = null;
                return null;
            }

            #region BitnessCheck
            // On a 64-bit operating system a process that is not 64-bit stops here with the
            // message and the connection closed. On a 32-bit operating system this check is
            // skipped entirely.
            if (Environment.Is64BitOperatingSystem)
            {
                if ((Environment.Is64BitProcess == false))
                {
                    loldclasslibrary.gcErrormessage = "Use 32Bit Process for 32bit ODAC";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    tblFilename = null;
                    return null;
                }
            }
            #endregion
            // The writer is declared outside the try so the catch block can close a file left open
            // part-way through writing.
            StreamWriter lopw = null;
            DataTable ldt = new DataTable();
            // tblFilename is assigned before the try so the out parameter has a value on every
            // path, and it gets its columns from the empty query further down.
            tblFilename = new DataTable();
            String lcSql = string.Empty;
            String lcPath, lcFileName, lcTempfilename;
            DataRow lrw;

            // retData carries the single return value, so each exit inside the try sets it before
            // the common return at the end.
            DataTable retData;

            try
            {
                // Validate the filepath
                #region Filepath Validation
                if (tcFilepath.Trim() == "")
                {
                    // A blank or all-space path falls back to the user's temp folder. A null
                    // tcFilepath throws at Trim and is handled by the catch below.
                    lcPath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcPath = tcFilepath.Trim();
                }

                // A missing folder is created, together with any missing parent folders. If
                // creation fails, the error is logged, the connection is closed and both outputs
                // come back null.
                if (System.IO.Directory.Exists(lcPath) == false)
                {
                    try
                    {
                        System.IO.DirectoryInfo lodir = System.IO.Directory.CreateDirectory(lcPath);
                    }
                    catch (Exception oErr)
                    {
                        loldclasslibrary.gcErrormessage = "File path - " + lcPath + " for downloading is invalid or not supported";
                        // lcSql is still empty at this point, so the logged statement text is
                        // blank.
                        loldclasslibrary.WriteToErrorLog("OutputError", oErr.StackTrace, loldclasslibrary.gcErrormessage, "", "", lcSql);

                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }

                        tblFilename = null;
                        retData = null;
                        return retData;
                    }
                }
                #endregion

                #region Sql command
                // The WHERE 1 = 2 clause returns no rows but still gives Fill the column layout:
                // Filename as text up to 4000 characters, and a numeric Reccount. This gives
                // tblFilename its schema without adding data.
                lcSql = "select cast(null as varchar2(4000)) as Filename,";
                lcSql = lcSql + " 0 as Reccount";
                lcSql = lcSql + " from dual";
                lcSql = lcSql + " where 1 = 2";
                #endregion
                // This adapter replaces any adapter already stored on the shared library object,
                // and it is replaced again before the main query runs.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                // Always returns 0, because the query matches no rows.
                var lnRows = loldclasslibrary.moDataadapter.Fill(tblFilename);
                // laFirmfilter stays null when no filter is given, and it is only read in branches
                // guarded by a non-empty tcFirmfilter.
                string[] laFirmfilter = String.IsNullOrEmpty(tcFirmfilter) ? null : SplitFirmfilter(tcFirmfilter);
                // A value of 0 selects the single-SELECT export. Any other value selects the UNION
                // of six SELECTs below, which also picks up clients linked through dealer_mapping
                // or the head-office dealer.
                if (tnCntDealermapping == 0)
                {
                    String lcActiveFilter = String.Empty;

                    // Without a filter the firm comes from the bound :firmno. With a filter such
                    // as "('A,B')", SplitFirmfilter yields two values and the clause becomes "and
                    // cliemast.firm_no in (:firmfilter0,:firmfilter1)".
                    lcActiveFilter = String.IsNullOrEmpty(tcFirmfilter) ? "and cliemast.firm_no = :firmno" : "and cliemast.firm_no in " + FirmfilterInlist(laFirmfilter.Length);
                    // mail_add1 takes the US address line when mail_country is 'USA', and the
                    // foreign line otherwise. Either one is replaced by a fixed notice when it
                    // contains a line feed (chr(10)), because the value is written unquoted at the
                    // end of a file line and a line feed would split the record in two.
                    lcSql = "SELECT DISTINCT deale_info.dealercode,  DECODE(cliemast.mail_country, 'USA', (CASE WHEN instr(cliemast.mail_add1, chr (10)) > 0 THEN  'Please print to open clients file, not to 1040' ELSE  cliemast.mail_add1  END), (CASE WHEN instr(cliemast.mail_foreignadd1, CHR (10)) > 0 THEN 'Please print to open clients file, not to 1040' ELSE cliemast.mail_foreignadd1  END)) as mail_add1, ";
                    lcSql = lcSql + " cliemast.remote as remote,";
                    lcSql = lcSql + " deale_info.Business_Type,  ";
                    lcSql = lcSql + " cliemast.clientcode as client_id,";
                    lcSql = lcSql + " cliemast.client_password,";
                    lcSql = lcSql + " cliemast.code,";
                    lcSql = lcSql + " deale_info.dealercode  as rcv_id,";
                    // clmast_id is the dealer code with '{^}' appended. It therefore never equals
                    // rcv_id, even when dealercode is null, and this is why the writer below emits
                    // a second line for each row.
                    lcSql = lcSql + " deale_info.dealercode||'{^}' as clmast_id, ";
                    lcSql = lcSql + " '2' as txp_prp,";
                    lcSql = lcSql + " '1' as client_type,";
                    lcSql = lcSql + " deale_info.lastname as signer_fname,";
                    lcSql = lcSql + " deale_info.FirstName as signer_lname,";
                    lcSql = lcSql + " deale_info.spouse_ssn as sproepin,";
                    lcSql = lcSql + " deale_info.TelePhoneNo as phoneextno,";
                    lcSql = lcSql + " deale_info.ssn as sroepin,";
                    lcSql = lcSql + " deale_info.eseal_cumm_customer_number,";
                    // The account name is the owner name prefixed with "NEW ".
                    lcSql = lcSql + " 'NEW '||cliemast.ownername as acc_name,";
                    lcSql = lcSql + " to_char(cliemast.firmdob,'YYYYMMDD') as DOB,";
                    lcSql = lcSql + " cliemast.mail_city,";
                    lcSql = lcSql + " cliemast.mail_state,";
                    lcSql = lcSql + " substr(cliemast.mail_state,1,2) as st_cd,";
                    lcSql = lcSql + " cliemast.mail_zip,";
                    lcSql = lcSql + " '5' as loc_cd,";
                    lcSql = lcSql + " cliemast.spousessn,";
                    lcSql = lcSql + " cliemast.ssn,";
                    lcSql = lcSql + " '0' as signerpin,";
                    lcSql = lcSql + " cliemast.taxid,";
                    lcSql = lcSql + " cliemast.extension1099  as loc_typ,";
                    lcSql = lcSql + " case when cliemast.businessident = 'S' then '2' else '1' END AS FILER_FRM,";
                    // married values '0', '9' and 'T' map to '1', and '1', '2' and '3' map to '2'.
                    // Any other value, including null, gives a null spouse_status.
                    lcSql = lcSql + " case when cliemast.married in('0','9','T') then '1' when cliemast.married in ('1','2','3') then '2' end AS spouse_status ";
                    // This is an implicit join: a client matches a dealer row only when both the
                    // firm number and the dealer code agree.
                    lcSql = lcSql + " FROM cliemast, deale_info ";
                    lcSql = lcSql + " WHERE cliemast.firm_no=deale_info.firm_no ";
                    lcSql = lcSql + " AND deale_info.class = 'DLR_CD' ";
                    lcSql = lcSql + " AND cliemast.dealer_code = deale_info.dealercode ";
                    lcSql = lcSql + " AND process_status <>'P'";

                    // The key1 range is applied only for a time-selection run that exports "Key1".
                    // Both dates are inserted as quoted text in day, abbreviated-month,
                    // four-digit-year form, so Oracle converts them to dates when comparing.
                    if (tnTimeselection == 1)
                    {
                        if ((tcExportdatafor == "Key1"))
                        {
                            lcSql = lcSql + " AND cliemast.key1 between '" + tdStartdate.ToString("dd-MMM-yyyy") + "' AND '" + tdEnddate.ToString("dd-MMM-yyyy") + "'";
                        }
                    }
                  
                    lcSql = lcSql + " and cliemast.title ='01'";
                    lcSql = lcSql + " and deale_info.Business_Type not in ('8','9')";
                    // A row qualifies when either the dealer's remote flag is '3' or the client's
                    // remote flag is '3' or '4'.
                    lcSql = lcSql + " AND (deale_info.remote = '3' OR cliemast.remote in ('3', '4'))";
                    
                    if ((tnIgnoreInternetclients == 1))
                    {
                        lcSql = lcSql + " and cliemast.mailtype <> 'N'";
                    }
                    // NVL treats a null active flag as active and a null bookkeeping_only flag as
                    // not bookkeeping-only, so clients with neither flag set are kept.
                    lcSql = lcSql + " AND NVL(cliemast.active,'T')  <> 'F' and nvl(cliemast.bookkeeping_only,'F') <> 'T'";

                    // Both branches require a dealer firm number. The unfiltered branch also
                    // requires a client firm number. The parenthesis opened here is closed after
                    // the next block, so a client passes when key1 falls on or before tdTodaydate
                    // or when key1 is null.
                    if (string.IsNullOrEmpty(tcFirmfilter))
                    {
                        lcSql = lcSql + " AND deale_info.firm_no is not null";
                        lcSql = lcSql + " AND cliemast.firm_no is not null";
                        lcSql = lcSql + " and (trunc(cliemast.key1) <=  '" + tdTodaydate.ToString("dd-MMM-yyyy") + "'";
                    }
                    else
                    {
                        lcSql = lcSql + " AND deale_info.firm_no is not null";
                        lcSql = lcSql + " and (trunc(cliemast.key1) <=  '" + tdTodaydate.ToString("dd-MMM-yyyy") + "'";
                    }
                    lcSql = lcSql + " OR cliemast.key1 IS NULL)";

                    // The decode picks which dealer row a client maps to. Without head-office
                    // mapping, a non-null dealer_mapping must equal the dealer code, while a null
                    // dealer_mapping makes the test compare dealercode with itself, which passes.
                    // With head-office mapping, the same rule applies only when the client firm
                    // number equals ho_dealercode; otherwise the dealer code must equal
                    // ho_dealercode.
                    if (string.IsNullOrEmpty(tcFirmfilter))
                    {
                        lcSql = lcSql + " AND cliemast.firm_no = deale_info.firm_no";
                        if (tnDealerHomapping == 1)
                        {
                            lcSql = lcSql + " AND deale_info.dealercode = decode(cliemast.firm_no,deale_info.ho_dealercode,decode(cliemast.dealer_mapping,null,deale_info.dealercode,cliemast.dealer_mapping),deale_info.ho_dealercode)";
                        }
                        else
                        {
                            lcSql = lcSql + " AND deale_info.dealercode = decode(cliemast.dealer_mapping,null,deale_info.dealercode,cliemast.dealer_mapping)";
                        }
                    }
                    else
                    {
                        if (tnDealerHomapping == 1)
                        {
                            lcSql = lcSql + " AND deale_info.dealercode = decode(cliemast.firm_no,deale_info.ho_dealercode,decode(cliemast.dealer_mapping,null,deale_info.dealercode,cliemast.dealer_mapping),deale_info.ho_dealercode)";
                        }
                        else
                        {
                            lcSql = lcSql + " AND deale_info.dealercode = decode(cliemast.dealer_mapping,null,deale_info.dealercode,cliemast.dealer_mapping)";
                        }
                    }

                    // When clients are not mapped across dealers, null firm numbers on either side
                    // are excluded, in addition to the tests above.
                    if (tnMapclientacrossdealers == 0)
                    {
                        lcSql = lcSql + " and cliemast.firm_no is not null";
                    }

                    // Appends the firm condition chosen earlier. The :firmno or :firmfilterN names
                    // it contains are bound after the statement is complete.
                    lcSql = lcSql + " " + lcActiveFilter + "";

                    if (tnMapclientacrossdealers == 0)
                    {
                        lcSql = lcSql + " AND deale_info.firm_no is not null";
                    }

                    // The single-client restriction is bound to the trimmed tcClientcode further
                    // down.
                    if (tnEntireclients == 0)
                    {
                        lcSql = lcSql + " and cliemast.clientcode = :clientcode";
                    }

                    // Sorting by dealercode is required by the writer loop. It starts a new file
                    // each time the code changes, so unsorted rows would reopen the same path, and
                    // because StreamWriter overwrites, earlier lines would be lost.
                    lcSql = lcSql + " ORDER by dealercode";
                }
                else
                {
                    String lcActiveFilter = String.Empty;

                    // In this branch the client restriction is folded into lcActiveFilter, so the
                    // first four SELECTs get it through this string. The last two SELECTs add it a
                    // second time on their own, which is harmless because :clientcode is bound by
                    // name and one value serves every occurrence.
                    lcActiveFilter = String.IsNullOrEmpty(tcFirmfilter) ? "and cliemast.firm_no = :firmno" : "and cliemast.firm_no in " + FirmfilterInlist(laFirmfilter.Length);
                    if (tnEntireclients == 0)
                    {
                        lcActiveFilter = lcActiveFilter + " and cliemast.clientcode = :clientcode";
                    }
                 
                    // Every part of the UNION must list the same columns in the same order with
                    // compatible types, so a column added here has to be added to all six SELECTs.
                    // UNION also removes rows that are identical across the parts. loc_cd is '1'
                    // in the first four parts and '5' in the last two, so the same client can
                    // appear once per value.
                    lcSql = "  SELECT DISTINCT deale_info.dealercode, DECODE(cliemast.mail_country, 'USA', (CASE WHEN instr(cliemast.mail_add1,chr(10)) > 0 THEN 'Please print to open clients file, not to 1040' ELSE cliemast.mail_add1 END),(CASE WHEN instr(cliemast.mail_foreignadd1,chr(10)) > 0 THEN 'Please print to open clients file, not to 1040' ELSE cliemast.mail_foreignadd1 END)) as mail_add1, ";
                    lcSql = lcSql + " cliemast.remote as remote,";
                    lcSql = lcSql + " deale_info.Business_Type,  ";
                    lcSql = lcSql + " cliemast.clientcode as client_id,  ";
                    lcSql = lcSql + " cliemast.client_password,  ";
                    lcSql = lcSql + " cliemast.code,  ";
                    lcSql = lcSql + " deale_info.dealercode  as rcv_id,  ";
                    lcSql = lcSql + " deale_info.dealercode||'{^}' as clmast_id,";
                    lcSql = lcSql + " '2' as txp_prp,  ";
                    lcSql = lcSql + " '1' as client_type, ";
                    lcSql = lcSql + " deale_info.lastname as signer_fname,  ";
                    lcSql = lcSql + " deale_info.firstname as signer_lname,  ";
                    lcSql = lcSql + " deale_info.spouse_ssn as sproepin, ";
                    lcSql = lcSql + " deale_info.telephoneno as phoneextno, ";
                    lcSql = lcSql + " deale_info.ssn as sroepin, ";
                    lcSql = lcSql + " deale_info.eseal_cumm_customer_number, ";
                    lcSql = lcSql + " 'NEW' ||' '||cliemast.ownername as acc_name, ";
                    lcSql = lcSql + " to_char(cliemast.firmdob,'YYYYMMDD') as DOB,  ";
                    lcSql = lcSql + " cliemast.mail_city,  ";
                    lcSql = lcSql + " cliemast.mail_state,  ";
                    lcSql = lcSql + " substr(cliemast.mail_state,1,2) as st_cd,  ";
                    lcSql = lcSql + " cliemast.mail_zip,  ";
                    lcSql = lcSql + " '1' as loc_cd, ";
                    lcSql = lcSql + " cliemast.spousessn,  ";
                    lcSql = lcSql + " cliemast.ssn,  ";
                    lcSql = lcSql + " '0' as signerpin,  ";
                    lcSql = lcSql + " cliemast.taxid, ";
                    lcSql = lcSql + " cliemast.extension1099  as loc_typ, ";
                    lcSql = lcSql + " case when cliemast.businessident = 'S' then '2' else '1' END AS FILER_FRM, ";
                    lcSql = lcSql + " case when cliemast.married in('0','9','T') then '1' when cliemast.married in ('1','2','3') then '2' end AS spouse_status ";
                    lcSql = lcSql + " FROM cliemast ";
                    // This first part reaches the dealer through the client's dealer_code and has
                    // no firm-number join, so a dealer row from any firm with that code can match.
                    lcSql = lcSql + "  INNER JOIN deale_info ON cliemast.dealer_code = deale_info.dealercode ";
                    lcSql = lcSql + " WHERE deale_info.class = 'DLR_CD' ";
                    lcSql = lcSql + " AND process_status <>'P' ";
                    // In these four parts only a client remote flag of '4' qualifies on the client
                    // side, and dealer Business_Type is not filtered.
                    lcSql = lcSql + " AND (deale_info.remote = '3' OR cliemast.remote='4') ";

                    if (tnTimeselection == 1)
                    {
                        if ((tcExportdatafor == "Key1"))
                        {
                            lcSql = lcSql + " AND cliemast.key1 between '" + tdStartdate.ToString("dd-MMM-yyyy") + "' AND '" + tdEnddate.ToString("dd-MMM-yyyy") + "'";
                        }
                    }
                    
                    lcSql = lcSql + "  AND title ='01' ";
                    lcSql = lcSql + " AND NVL(cliemast.active,'T')  <> 'F' and nvl(cliemast.bookkeeping_only,'F') <> 'T'";
                    
                    if ((tnIgnoreInternetclients == 1))
                    {
                        lcSql = lcSql + " and cliemast.mailtype <> 'N'";
                    }

                    lcSql = lcSql + " " + lcActiveFilter;
                    lcSql = lcSql + " UNION ";

                    lcSql = lcSql + "  SELECT DISTINCT deale_info.dealercode, DECODE(cliemast.mail_country, 'USA', (CASE WHEN instr(cliemast.mail_add1,chr(10)) > 0 THEN 'Please print to open clients file, not to 1040' ELSE cliemast.mail_add1 END),(CASE WHEN instr(cliemast.mail_foreignadd1,chr(10)) > 0 THEN 'Please print to open clients file, not to 1040' ELSE cliemast.mail_foreignadd1 END)) as mail_add1, ";
                    lcSql = lcSql + " cliemast.remote as remote,";
                    lcSql = lcSql + " deale_info.Business_Type,  ";
                    lcSql = lcSql + " cliemast.clientcode as client_id,  ";
                    lcSql = lcSql + " cliemast.client_password,  ";
                    lcSql = lcSql + " cliemast.code,  ";
                    lcSql = lcSql + " deale_info.dealercode  as rcv_id,  ";
                    lcSql = lcSql + " deale_info.dealercode||'{^}' as clmast_id,";
                    lcSql = lcSql + " '2' as txp_prp,  ";
                    lcSql = lcSql + " '1' as client_type, ";
                    lcSql = lcSql + " deale_info.lastname as signer_fname,  ";
                    lcSql = lcSql + " deale_info.firstname as signer_lname,  ";
                    lcSql = lcSql + " deale_info.spouse_ssn as sproepin, ";
                    lcSql = lcSql + " deale_info.telephoneno as phoneextno, ";
                    lcSql = lcSql + " deale_info.ssn as sroepin, ";
                    lcSql = lcSql + " deale_info.eseal_cumm_customer_number, ";
                    lcSql = lcSql + " 'NEW' ||' '||cliemast.ownername as acc_name, ";
                    lcSql = lcSql + " to_char(cliemast.firmdob,'YYYYMMDD') as DOB,  ";
                    lcSql = lcSql + " cliemast.mail_city,  ";
                    lcSql = lcSql + " cliemast.mail_state,  ";
                    lcSql = lcSql + " substr(cliemast.mail_state,1,2) as st_cd,  ";
                    lcSql = lcSql + " cliemast.mail_zip,  ";
                    lcSql = lcSql + " '1' as loc_cd, ";
                    lcSql = lcSql + " cliemast.spousessn,  ";
                    lcSql = lcSql + " cliemast.ssn,  ";
                    lcSql = lcSql + " '0' as signerpin,  ";
                    lcSql = lcSql + " cliemast.taxid, ";
                    lcSql = lcSql + " cliemast.extension1099  as loc_typ, ";
                    lcSql = lcSql + " case when cliemast.businessident = 'S' then '2' else '1' END AS FILER_FRM, ";
                    lcSql = lcSql + " case when cliemast.married in('0','9','T') then '1' when cliemast.married in ('1','2','3') then '2' end AS spouse_status ";
                    lcSql = lcSql + " FROM cliemast ";
                    // This second part reaches the dealer through the client's dealer_mapping
                    // column instead of dealer_code.
                    lcSql = lcSql + "  INNER JOIN deale_info ON cliemast.dealer_mapping = deale_info.dealercode ";
                    lcSql = lcSql + " WHERE deale_info.class = 'DLR_CD' ";
                    lcSql = lcSql + " AND process_status <>'P' ";
                    lcSql = lcSql + " AND (deale_info.remote = '3' OR cliemast.remote='4') ";

                    if (tnTimeselection == 1)
                    {
                        if ((tcExportdatafor == "Key1"))
                        {
                            lcSql = lcSql + " AND cliemast.key1 between '" + tdStartdate.ToString("dd-MMM-yyyy") + "' AND '" + tdEnddate.ToString("dd-MMM-yyyy") + "'";
                        }
                    }

                    lcSql = lcSql + "  AND title ='01' ";
                    lcSql = lcSql + " AND NVL(cliemast.active,'T')  <> 'F' and nvl(cliemast.bookkeeping_only,'F') <> 'T'";

                    if ((tnIgnoreInternetclients == 1))
                    {
                        lcSql = lcSql + " and cliemast.mailtype <> 'N'";
                    }

                    lcSql = lcSql + " " + lcActiveFilter;
                    lcSql = lcSql + " UNION ";

                    lcSql = lcSql + "  SELECT DISTINCT deale_info.dealercode, DECODE(cliemast.mail_country, 'USA', (CASE WHEN instr(cliemast.mail_add1,chr(10)) > 0 THEN 'Please print to open clients file, not to 1040' ELSE cliemast.mail_add1 END),(CASE WHEN instr(cliemast.mail_foreignadd1,chr(10)) > 0 THEN 'Please print to open clients file, not to 1040' ELSE cliemast.mail_foreignadd1 END)) as mail_add1, ";
                    lcSql = lcSql + " cliemast.remote as remote,";
                    lcSql = lcSql + " deale_info.Business_Type,  ";
                    lcSql = lcSql + " cliemast.clientcode as client_id,  ";
                    lcSql = lcSql + " cliemast.client_password,  ";
                    lcSql = lcSql + " cliemast.code,  ";
                    lcSql = lcSql + " deale_info.dealercode  as rcv_id,  ";
                    lcSql = lcSql + " deale_info.dealercode||'{^}' as clmast_id,";
                    lcSql = lcSql + " '2' as txp_prp,  ";
                    lcSql = lcSql + " '1' as client_type, ";
                    lcSql = lcSql + " deale_info.lastname as signer_fname,  ";
                    lcSql = lcSql + " deale_info.firstname as signer_lname,  ";
                    lcSql = lcSql + " deale_info.spouse_ssn as sproepin, ";
                    lcSql = lcSql + " deale_info.telephoneno as phoneextno, ";
                    lcSql = lcSql + " deale_info.ssn as sroepin, ";
                    lcSql = lcSql + " deale_info.eseal_cumm_customer_number, ";
                    lcSql = lcSql + " 'NEW' ||' '||cliemast.ownername as acc_name, ";
                    lcSql = lcSql + " to_char(cliemast.firmdob,'YYYYMMDD') as DOB,  ";
                    lcSql = lcSql + " cliemast.mail_city,  ";
                    lcSql = lcSql + " cliemast.mail_state,  ";
                    lcSql = lcSql + " substr(cliemast.mail_state,1,2) as st_cd,  ";
                    lcSql = lcSql + " cliemast.mail_zip,  ";
                    lcSql = lcSql + " '1' as loc_cd, ";
                    lcSql = lcSql + " cliemast.spousessn,  ";
                    lcSql = lcSql + " cliemast.ssn,  ";
                    lcSql = lcSql + " '0' as signerpin,  ";
                    lcSql = lcSql + " cliemast.taxid, ";
                    lcSql = lcSql + " cliemast.extension1099  as loc_typ, ";
                    lcSql = lcSql + " case when cliemast.businessident = 'S' then '2' else '1' END AS FILER_FRM, ";
                    lcSql = lcSql + " case when cliemast.married in('0','9','T') then '1' when cliemast.married in ('1','2','3') then '2' end AS spouse_status ";
                    lcSql = lcSql + " from cliemast ";
                    // The later test on deale_info.class removes clients with no matching dealer
                    // row, because their class is null after the outer join.
                    lcSql = lcSql + " left outer join deale_info ON cliemast.dealer_code=deale_info.dealercode ";
                    lcSql = lcSql + " where deale_info.class = 'DLR_CD' ";
                    lcSql = lcSql + " and cliemast.process_status <>'P'";
                    lcSql = lcSql + " AND (deale_info.remote = '3' OR cliemast.remote='4') ";

                    if (tnTimeselection == 1)
                    {
                        if ((tcExportdatafor == "Key1"))
                        {
                            lcSql = lcSql + " AND cliemast.key1 between '" + tdStartdate.ToString("dd-MMM-yyyy") + "' AND '" + tdEnddate.ToString("dd-MMM-yyyy") + "'";
                        }
                    }

                    lcSql = lcSql + "  AND cliemast.title ='01' ";
                    lcSql = lcSql + " AND NVL(cliemast.active,'T')  <> 'F' and nvl(cliemast.bookkeeping_only,'F') <> 'T'";

                    if ((tnIgnoreInternetclients == 1))
                    {
                        lcSql = lcSql + " and cliemast.mailtype <> 'N'";
                    }

                    lcSql = lcSql + " " + lcActiveFilter;
                    lcSql = lcSql + " UNION ";

                    lcSql = lcSql + "  SELECT DISTINCT deale_info.dealercode, DECODE(cliemast.mail_country, 'USA', (CASE WHEN instr(cliemast.mail_add1,chr(10)) > 0 THEN 'Please print to open clients file, not to 1040' ELSE cliemast.mail_add1 END),(CASE WHEN instr(cliemast.mail_foreignadd1,chr(10)) > 0 THEN 'Please print to open clients file, not to 1040' ELSE cliemast.mail_foreignadd1 END)) as mail_add1, ";
                    lcSql = lcSql + " cliemast.remote as remote,";
                    lcSql = lcSql + " deale_info.Business_Type,  ";
                    lcSql = lcSql + " cliemast.clientcode as client_id,  ";
                    lcSql = lcSql + " cliemast.client_password,  ";
                    lcSql = lcSql + " cliemast.code,  ";
                    lcSql = lcSql + " deale_info.dealercode  as rcv_id,  ";
                    lcSql = lcSql + " deale_info.dealercode||'{^}' as clmast_id,";
                    lcSql = lcSql + " '2' as txp_prp,  ";
                    lcSql = lcSql + " '1' as client_type, ";
                    lcSql = lcSql + " deale_info.lastname as signer_fname,  ";
                    lcSql = lcSql + " deale_info.firstname as signer_lname,  ";
                    lcSql = lcSql + " deale_info.spouse_ssn as sproepin, ";
                    lcSql = lcSql + " deale_info.telephoneno as phoneextno, ";
                    lcSql = lcSql + " deale_info.ssn as sroepin, ";
                    lcSql = lcSql + " deale_info.eseal_cumm_customer_number, ";
                    lcSql = lcSql + " 'NEW' ||' '||cliemast.ownername as acc_name, ";
                    lcSql = lcSql + " to_char(cliemast.firmdob,'YYYYMMDD') as DOB,  ";
                    lcSql = lcSql + " cliemast.mail_city,  ";
                    lcSql = lcSql + " cliemast.mail_state,  ";
                    lcSql = lcSql + " substr(cliemast.mail_state,1,2) as st_cd,  ";
                    lcSql = lcSql + " cliemast.mail_zip,  ";
                    lcSql = lcSql + " '1' as loc_cd, ";
                    lcSql = lcSql + " cliemast.spousessn,  ";
                    lcSql = lcSql + " cliemast.ssn,  ";
                    lcSql = lcSql + " '0' as signerpin,  ";
                    lcSql = lcSql + " cliemast.taxid, ";
                    lcSql = lcSql + " cliemast.extension1099  as loc_typ, ";
                    lcSql = lcSql + " case when cliemast.businessident = 'S' then '2' else '1' END AS FILER_FRM, ";
                    lcSql = lcSql + " case when cliemast.married in('0','9','T') then '1' when cliemast.married in ('1','2','3') then '2' end AS spouse_status ";
                    lcSql = lcSql + " from cliemast ";
                    // This fourth part is the outer-join counterpart of the second part, linking
                    // through dealer_mapping.
                    lcSql = lcSql + " left outer join deale_info ON cliemast.dealer_mapping=deale_info.dealercode ";
                    lcSql = lcSql + " where deale_info.class = 'DLR_CD' ";
                    lcSql = lcSql + " and cliemast.process_status <>'P'";
                    lcSql = lcSql + " AND (deale_info.remote = '3' OR cliemast.remote='4') ";

                    if (tnTimeselection == 1)
                    {
                        if ((tcExportdatafor == "Key1"))
                        {
                            lcSql = lcSql + " AND cliemast.key1 between '" + tdStartdate.ToString("dd-MMM-yyyy") + "' AND '" + tdEnddate.ToString("dd-MMM-yyyy") + "'";
                        }
                    }

                    lcSql = lcSql + "  AND cliemast.title ='01' ";
                    lcSql = lcSql + " AND NVL(cliemast.active,'T')  <> 'F' and nvl(cliemast.bookkeeping_only,'F') <> 'T'";

                    if ((tnIgnoreInternetclients == 1))
                    {
                        lcSql = lcSql + " and cliemast.mailtype <> 'N'";
                    }

                    lcSql = lcSql + " " + lcActiveFilter;
                    lcSql = lcSql + " UNION ";

                    // This fifth part repeats the single-SELECT join on firm number and dealer
                    // code, but always applies the head-office decode, whatever tnDealerHomapping
                    // holds.
                    lcSql = lcSql + "SELECT DISTINCT deale_info.dealercode,  DECODE(cliemast.mail_country, 'USA', (CASE WHEN instr(cliemast.mail_add1, chr (10)) > 0 THEN  'Please print to open clients file, not to 1040' ELSE  cliemast.mail_add1  END), (CASE WHEN instr(cliemast.mail_foreignadd1, CHR (10)) > 0 THEN 'Please print to open clients file, not to 1040' ELSE cliemast.mail_foreignadd1  END)) as mail_add1, ";
                    lcSql = lcSql + " cliemast.remote as remote,";
                    lcSql = lcSql + " deale_info.Business_Type,  ";
                    lcSql = lcSql + " cliemast.clientcode as client_id,";
                    lcSql = lcSql + " cliemast.client_password,";
                    lcSql = lcSql + " cliemast.code,";
                    lcSql = lcSql + " deale_info.dealercode  as rcv_id,";
                    lcSql = lcSql + " deale_info.dealercode||'{^}' as clmast_id, ";
                    lcSql = lcSql + " '2' as txp_prp,";
                    lcSql = lcSql + " '1' as client_type,";
                    lcSql = lcSql + " deale_info.lastname as signer_fname,";
                    lcSql = lcSql + " deale_info.FirstName as signer_lname,";
                    lcSql = lcSql + " deale_info.spouse_ssn as sproepin,";
                    lcSql = lcSql + " deale_info.TelePhoneNo as phoneextno,";
                    lcSql = lcSql + " deale_info.ssn as sroepin,";
                    lcSql = lcSql + " deale_info.eseal_cumm_customer_number,";
                    lcSql = lcSql + " 'NEW '||cliemast.ownername as acc_name,";
                    lcSql = lcSql + " to_char(cliemast.firmdob,'YYYYMMDD') as DOB,";
                    lcSql = lcSql + " cliemast.mail_city,";
                    lcSql = lcSql + " cliemast.mail_state,";
                    lcSql = lcSql + " substr(cliemast.mail_state,1,2) as st_cd,";
                    lcSql = lcSql + " cliemast.mail_zip,";
                    lcSql = lcSql + " '5' as loc_cd,";
                    lcSql = lcSql + " cliemast.spousessn,";
                    lcSql = lcSql + " cliemast.ssn,";
                    lcSql = lcSql + " '0' as signerpin,";
                    lcSql = lcSql + " cliemast.taxid,";
                    lcSql = lcSql + " cliemast.extension1099  as loc_typ,";
                    lcSql = lcSql + " case when cliemast.businessident = 'S' then '2' else '1' END AS FILER_FRM,";
                    lcSql = lcSql + " case when cliemast.married in('0','9','T') then '1' when cliemast.married in ('1','2','3') then '2' end AS spouse_status ";
                    lcSql = lcSql + " FROM cliemast, deale_info ";
                    lcSql = lcSql + " WHERE cliemast.firm_no=deale_info.firm_no ";
                    lcSql = lcSql + " AND deale_info.class = 'DLR_CD' ";
                    lcSql = lcSql + " AND cliemast.dealer_code = deale_info.dealercode ";
                    lcSql = lcSql + " AND process_status <>'P'";

                    if (tnTimeselection == 1)
                    {
                        if ((tcExportdatafor == "Key1"))
                        {
                            lcSql = lcSql + " AND cliemast.key1 between '" + tdStartdate.ToString("dd-MMM-yyyy") + "' AND '" + tdEnddate.ToString("dd-MMM-yyyy") + "'";
                        }
                    }

                    lcSql = lcSql + " and cliemast.title ='01'";
                    lcSql = lcSql + " and deale_info.Business_Type not in ('8','9')";
                    lcSql = lcSql + " AND (deale_info.remote = '3' OR cliemast.remote in ('3', '4'))";

                    if ((tnIgnoreInternetclients == 1))
                    {
                        lcSql = lcSql + " and cliemast.mailtype <> 'N'";
                    }
                    lcSql = lcSql + " AND NVL(cliemast.active,'T')  <> 'F' and nvl(cliemast.bookkeeping_only,'F') <> 'T'";

                    if (string.IsNullOrEmpty(tcFirmfilter))
                    {
                        lcSql = lcSql + " AND deale_info.firm_no is not null";
                        lcSql = lcSql + " AND cliemast.firm_no is not null";
                        // The key1 cut-off is opened here and closed on the following OR, the same
                        // as in the single-SELECT form.
                        lcSql = lcSql + " and (trunc(cliemast.key1) <=  '" + tdTodaydate.ToString("dd-MMM-yyyy") + "'";
                    }
                    else
                    {
                        lcSql = lcSql + " AND deale_info.firm_no is not null";
                        lcSql = lcSql + " and (trunc(cliemast.key1) <=  '" + tdTodaydate.ToString("dd-MMM-yyyy") + "'";
                    }
                    lcSql = lcSql + " OR cliemast.key1 IS NULL)";

                    if (string.IsNullOrEmpty(tcFirmfilter))
                    {
                        lcSql = lcSql + " AND cliemast.firm_no = deale_info.firm_no";
                        // This is the head-office rule: a client whose firm number equals
                        // ho_dealercode follows dealer_mapping, and any other client maps to the
                        // head-office dealer code.
                        lcSql = lcSql + " AND deale_info.dealercode = decode(cliemast.firm_no,deale_info.ho_dealercode,decode(cliemast.dealer_mapping,null,deale_info.dealercode,cliemast.dealer_mapping),deale_info.ho_dealercode)";
                    }
                    else
                    {
                        lcSql = lcSql + " AND deale_info.dealercode = decode(cliemast.firm_no,deale_info.ho_dealercode,decode(cliemast.dealer_mapping,null,deale_info.dealercode,cliemast.dealer_mapping),deale_info.ho_dealercode)";
                    }

                    if (tnMapclientacrossdealers == 0)
                    {
                        lcSql = lcSql + " and cliemast.firm_no is not null";
                    }

                    // Because lcActiveFilter already carries the client restriction in this
                    // branch, the clause added after it repeats the same condition.
                    lcSql = lcSql + " " + lcActiveFilter + "";

                    if (tnMapclientacrossdealers == 0)
                    {
                        lcSql = lcSql + " AND deale_info.firm_no is not null";
                    }

                    if (tnEntireclients == 0)
                    {
                        lcSql = lcSql + " and cliemast.clientcode = :clientcode";
                    }

                    lcSql = lcSql + " UNION ";

                    // This sixth part applies the plain dealer_mapping decode, so together with
                    // the fifth part both mapping rules contribute rows to the union.
                    lcSql = lcSql + "SELECT DISTINCT deale_info.dealercode,  DECODE(cliemast.mail_country, 'USA', (CASE WHEN instr(cliemast.mail_add1, chr (10)) > 0 THEN  'Please print to open clients file, not to 1040' ELSE  cliemast.mail_add1  END), (CASE WHEN instr(cliemast.mail_foreignadd1, CHR (10)) > 0 THEN 'Please print to open clients file, not to 1040' ELSE cliemast.mail_foreignadd1  END)) as mail_add1, ";
                    lcSql = lcSql + " cliemast.remote as remote,";
                    lcSql = lcSql + " deale_info.Business_Type,  ";
                    lcSql = lcSql + " cliemast.clientcode as client_id,";
                    lcSql = lcSql + " cliemast.client_password,";
                    lcSql = lcSql + " cliemast.code,";
                    lcSql = lcSql + " deale_info.dealercode  as rcv_id,";
                    lcSql = lcSql + " deale_info.dealercode||'{^}' as clmast_id, ";
                    lcSql = lcSql + " '2' as txp_prp,";
                    lcSql = lcSql + " '1' as client_type,";
                    lcSql = lcSql + " deale_info.lastname as signer_fname,";
                    lcSql = lcSql + " deale_info.FirstName as signer_lname,";
                    lcSql = lcSql + " deale_info.spouse_ssn as sproepin,";
                    lcSql = lcSql + " deale_info.TelePhoneNo as phoneextno,";
                    lcSql = lcSql + " deale_info.ssn as sroepin,";
                    lcSql = lcSql + " deale_info.eseal_cumm_customer_number,";
                    lcSql = lcSql + " 'NEW '||cliemast.ownername as acc_name,";
                    lcSql = lcSql + " to_char(cliemast.firmdob,'YYYYMMDD') as DOB,";
                    lcSql = lcSql + " cliemast.mail_city,";
                    lcSql = lcSql + " cliemast.mail_state,";
                    lcSql = lcSql + " substr(cliemast.mail_state,1,2) as st_cd,";
                    lcSql = lcSql + " cliemast.mail_zip,";
                    lcSql = lcSql + " '5' as loc_cd,";
                    lcSql = lcSql + " cliemast.spousessn,";
                    lcSql = lcSql + " cliemast.ssn,";
                    lcSql = lcSql + " '0' as signerpin,";
                    lcSql = lcSql + " cliemast.taxid,";
                    lcSql = lcSql + " cliemast.extension1099  as loc_typ,";
                    lcSql = lcSql + " case when cliemast.businessident = 'S' then '2' else '1' END AS FILER_FRM,";
                    lcSql = lcSql + " case when cliemast.married in('0','9','T') then '1' when cliemast.married in ('1','2','3') then '2' end AS spouse_status ";
                    lcSql = lcSql + " FROM cliemast, deale_info ";
                    lcSql = lcSql + " WHERE cliemast.firm_no=deale_info.firm_no ";
                    lcSql = lcSql + " AND deale_info.class = 'DLR_CD' ";
                    lcSql = lcSql + " AND cliemast.dealer_code = deale_info.dealercode ";
                    lcSql = lcSql + " AND process_status <>'P'";

                    if (tnTimeselection == 1)
                    {
                        if ((tcExportdatafor == "Key1"))
                        {
                            lcSql = lcSql + " AND cliemast.key1 between '" + tdStartdate.ToString("dd-MMM-yyyy") + "' AND '" + tdEnddate.ToString("dd-MMM-yyyy") + "'";
                        }
                    }

                    lcSql = lcSql + " and cliemast.title ='01'";
                    lcSql = lcSql + " and deale_info.Business_Type not in ('8','9')";
                    lcSql = lcSql + " AND (deale_info.remote = '3' OR cliemast.remote in ('3', '4'))";

                    if ((tnIgnoreInternetclients == 1))
                    {
                        lcSql = lcSql + " and cliemast.mailtype <> 'N'";
                    }
                    lcSql = lcSql + " AND NVL(cliemast.active,'T')  <> 'F' and nvl(cliemast.bookkeeping_only,'F') <> 'T'";

                    if (string.IsNullOrEmpty(tcFirmfilter))
                    {
                        lcSql = lcSql + " AND deale_info.firm_no is not null";
                        lcSql = lcSql + " AND cliemast.firm_no is not null";
                        lcSql = lcSql + " and (trunc(cliemast.key1) <=  '" + tdTodaydate.ToString("dd-MMM-yyyy") + "'";
                    }
                    else
                    {
                        lcSql = lcSql + " AND deale_info.firm_no is not null";
                        lcSql = lcSql + " and (trunc(cliemast.key1) <=  '" + tdTodaydate.ToString("dd-MMM-yyyy") + "'";
                    }
                    lcSql = lcSql + " OR cliemast.key1 IS NULL)";

                    if (string.IsNullOrEmpty(tcFirmfilter))
                    {
                        lcSql = lcSql + " AND deale_info.firm_no is not null";
                        // Without a filter this part adds a dealer firm-number check, and the firm
                        // numbers are already joined in its WHERE clause.
                        lcSql = lcSql + " AND deale_info.dealercode = decode(cliemast.dealer_mapping,null,deale_info.dealercode,cliemast.dealer_mapping)";
                    }
                    else
                    {
                        lcSql = lcSql + " AND deale_info.dealercode = decode(cliemast.dealer_mapping,null,deale_info.dealercode,cliemast.dealer_mapping)";
                    }

                    if (tnMapclientacrossdealers == 0)
                    {
                        lcSql = lcSql + " and cliemast.firm_no is not null";
                    }

                    lcSql = lcSql + " " + lcActiveFilter + "";

                    if (tnMapclientacrossdealers == 0)
                    {
                        lcSql = lcSql + " AND deale_info.firm_no is not null";
                    }

                    if (tnEntireclients == 0)
                    {
                        lcSql = lcSql + " and cliemast.clientcode = :clientcode";
                    }

                    // This ORDER BY applies to the whole UNION and groups rows by dealer code for
                    // the writer loop, for the same reason as in the single-SELECT form.
                    lcSql = lcSql + " ORDER by dealercode";
                }

                OracleCommand loCommand = new OracleCommand(lcSql, loldclasslibrary.gcConn);
                // Binding by name is needed because parameters are added in a different order from
                // their appearance in the text, and :firmno and :clientcode can occur in several
                // UNION parts.
                loCommand.BindByName = true;
                if (String.IsNullOrEmpty(tcFirmfilter))
                {
                    // The session's firm number fills every :firmno placeholder.
                    loCommand.Parameters.Add("firmno", loldclasslibrary.gcFirmnumber);
                }
                else
                {
                    // One value is bound per split item, named firmfilter0, firmfilter1 and so on.
                    // This matches the placeholders FirmfilterInlist produced from the same array
                    // length, so every placeholder receives a value.
                    for (int lnFirm = 0; lnFirm < laFirmfilter.Length; lnFirm++)
                    {
                        loCommand.Parameters.Add("firmfilter" + lnFirm, laFirmfilter[lnFirm]);
                    }
                }
                if (tnEntireclients == 0)
                {
                    // The client code is trimmed before binding. A null tcClientcode throws here
                    // and is handled by the catch.
                    loCommand.Parameters.Add("clientcode", tcClientcode.Trim());
                }
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                // Running the built statement fills ldt. A database error lands in the catch with
                // lcSql available for the log.
                var lnRows1 = loldclasslibrary.moDataadapter.Fill(ldt);

                // An empty result closes the connection and returns null for both outputs, and no
                // file is created.
                if (ldt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    loldclasslibrary.gcErrormessage = "No data found to export";

                    tblFilename = null;
                    retData = null;

                    return retData;
                }
                else
                {
                    // The first file is opened before the loop from row 0's dealer code. Its path
                    // is the folder, a backslash, the dealer code and tcFilename; for example,
                    // folder C:\out, code D1 and "_map.csv" give C:\out\D1_map.csv.
                    lcTempfilename = Convert.ToString(ldt.Rows[0]["dealercode"]);
                    lcFileName = lcPath + "\\" + Convert.ToString(ldt.Rows[0]["dealercode"]) + "" + tcFilename + "";

                    // StreamWriter replaces any existing file at this path.
                    lopw = new StreamWriter(lcFileName);

                    // Each opened file gets one tblFilename row holding its full path, with
                    // Reccount set to 0.
                    lrw = tblFilename.NewRow();
                    lrw["Filename"] = lcFileName;
                    lrw["Reccount"] = 0;
                    tblFilename.Rows.Add(lrw);
                }

                // Row 0 already matches lcTempfilename, so the loop does not reopen its file.
                for (int lnCnt = 0; lnCnt <= ldt.Rows.Count - 1; lnCnt++)
                {
                    // A change in dealer code closes the current file and opens the next one.
                    // Since the rows are sorted, every dealer code gets exactly one file.
                    if (lcTempfilename != Convert.ToString(ldt.Rows[lnCnt]["dealercode"]))
                    {
                        if (lopw != null)
                        {
                            lopw.Close();
                        }

                        lcTempfilename = Convert.ToString(ldt.Rows[lnCnt]["dealercode"]);
                        lcFileName = lcPath + "\\" + Convert.ToString(ldt.Rows[lnCnt]["dealercode"]) + "" + tcFilename + "";
                        lopw = new StreamWriter(lcFileName);

                        lrw = tblFilename.NewRow();
                        lrw["Filename"] = lcFileName;
                        lrw["Reccount"] = 0;
                        tblFilename.Rows.Add(lrw);
                    }

                    // The first line of each record is written only when rcv_id is not blank. Its
                    // fields are an empty leading field for "Key1" exports or "832" otherwise,
                    // rcv_id twice, client_type as an integer, the trimmed phone number, and the
                    // address line. For example, a Key1 export with D1, type '1', phone 555 and
                    // address "1 Main" writes ",D1,D1,1,555,1 Main".
                    if (!string.IsNullOrEmpty(Convert.ToString(ldt.Rows[lnCnt]["rcv_id"]).Trim()))
                    {
                        lopw.WriteLine((tcExportdatafor == "Key1" ? "" : "832") + "," + ldt.Rows[lnCnt]["rcv_id"].ToString().Trim() + "," + ldt.Rows[lnCnt]["rcv_id"].ToString().Trim() + "," + Convert.ToInt32(ldt.Rows[lnCnt]["client_type"]) + "," + ldt.Rows[lnCnt]["phoneextno"].ToString().Trim() + "," + ldt.Rows[lnCnt]["mail_add1"]);
                    }

                    // clmast_id always differs from rcv_id, so this test passes for every row. A
                    // row with a non-empty rcv_id therefore writes a second line with the '{^}'
                    // form in the third field, such as ",D1,D1{^},1,555,1 Main".
                    if (Convert.ToString(ldt.Rows[lnCnt]["rcv_id"]) != Convert.ToString(ldt.Rows[lnCnt]["clmast_id"]))
                    {
                        if (!string.IsNullOrEmpty(Convert.ToString(ldt.Rows[lnCnt]["rcv_id"])))
                        {
                            lopw.WriteLine((tcExportdatafor == "Key1" ? "" : "832") + "," + ldt.Rows[lnCnt]["rcv_id"].ToString().Trim() + "," + ldt.Rows[lnCnt]["clmast_id"].ToString().Trim() + "," + Convert.ToInt32(ldt.Rows[lnCnt]["client_type"]) + "," + ldt.Rows[lnCnt]["phoneextno"].ToString().Trim() + "," + ldt.Rows[lnCnt]["mail_add1"]);
                        }
                    }
                }

                // This closes the file for the last dealer code so its buffered lines are flushed
                // to disk.
                if (lopw != null)
                {
                    lopw.Close();
                }

                // The reported total is the number of fetched rows, not the number of lines
                // written, which is up to twice that.
                loldclasslibrary.gcErrormessage = "Total records fetched - " + ldt.Rows.Count.ToString();

                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                // In file-only mode the data table is dropped from the return value, while the
                // file list in tblFilename is still returned.
                if (tnOnlyFileexport == 1)
                {
                    ldt = null;
                }

                retData = ldt;

            }
            catch (Exception oErr)
            {
                Int32 lnAddnum = 0;
                if (Regex.IsMatch(oErr.StackTrace, @":line \d+"))
                {
                    if (Regex.Match(oErr.StackTrace, @":line \d+").Index > 0)
                    {
                        Int32.TryParse(Regex.Match(oErr.StackTrace, @":line (\d+)").Groups[1].Value, out lnAddnum);
                    }
                }

                // The message combines the exception text, this method's name and the extracted
                // line number.
                loldclasslibrary.gcErrormessage = "Error - " + oErr.Message + Environment.NewLine + "Validate in procedure " + MethodBase.GetCurrentMethod().Name + " at line number " + lnAddnum;

                // The log entry includes the firm number, the user id and whatever SQL text had
                // been built when the failure happened.
                loldclasslibrary.WriteToErrorLog("RetKituError", oErr.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcSql);

                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                // Any file open at the time of failure is closed as it stands and may hold only
                // part of its records.
                if (lopw != null)
                {
                    lopw.Close();
                }

                // After a failure both outputs are null, so callers can test either one.
                tblFilename = null;
                ldt = null;
                retData = null;
            }

            return retData;
        }

        /// <summary>
        /// Strips one pair of surrounding parentheses and then one pair of surrounding single
        /// quotes, and splits the rest on commas. For example, "('A,B')" becomes "'A,B'", then
        /// "A,B", then ["A","B"]. Items are not trimmed, and string.Split always returns at least
        /// one element, so the result is never empty.
        /// </summary>
        private static string[] SplitFirmfilter(string tcFirmfilter)
        {
            string lcList = tcFirmfilter.Trim();
            if (lcList.StartsWith("(") && lcList.EndsWith(")"))
            {
                lcList = lcList.Substring(1, lcList.Length - 2).Trim();
            }
            // The length check keeps a lone quote character from counting as both the opening and
            // the closing quote, which would make Substring throw on a negative length.
            if (lcList.Length >= 2 && lcList.StartsWith("'") && lcList.EndsWith("'"))
            {
                lcList = lcList.Substring(1, lcList.Length - 2);
            }
            return lcList.Split(',');
        }

        /// <summary>
        /// Builds a parenthesised list of numbered bind names, so a count of 3 gives
        /// "(:firmfilter0,:firmfilter1,:firmfilter2)" and a count of 0 gives "()". The names must
        /// match those bound in dealermapping, which uses the same prefix and numbering.
        /// </summary>
        private static string FirmfilterInlist(int tnCount)
        {
            string[] laNames = new string[tnCount];
            for (int lnCnt = 0; lnCnt < tnCount; lnCnt++)
            {
                laNames[lnCnt] = ":firmfilter" + lnCnt;
            }
            return "(" + string.Join(",", laNames) + ")";
        }
    }

}
