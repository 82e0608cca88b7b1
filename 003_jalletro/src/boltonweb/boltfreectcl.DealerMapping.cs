/*
 * Exports the mapped phone numbers of active profiles into one text file per new client code, and
 * returns the query rows. It checks the shared connection and the process bitness, makes sure the
 * output folder exists, then builds one of two Oracle SQL texts depending on tnCntDealermapping.
 * It fills a table through the library's data adapter, walks the sorted rows writing lines, and
 * records each file it creates in the tblFilename out table. State is shared through
 * loldclasslibrary: gcConn must be open on entry and is closed before every return after that
 * first check, gcErrormessage carries the error or summary text, and moDataadapter is replaced by
 * each query. Every failure returns null with tblFilename null.
 */
using System;
using System.Data;
using System.IO;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using System.Reflection;

namespace boltonweb
{
    public partial class boltfreectcl
    {
        /// <summary>
        /// Returns the filled query table and, through tblFilename, one row per output file (its
        /// full path in cFilename, nfilecnt 0). On any failure both are null and gcErrormessage
        /// says why. The flags are compared with 0 or 1: tnEntireclients 0 limits rows to account
        /// numbers starting with tcClientcode, and tnIgnoreInternetclients 1 drops INTERNET service
        /// providers. tnTimeselection 1 together with tcExportdatafor "LDUPDATE" keeps only
        /// profiles updated between tdStartdate and tdEnddate. tnIgnoreprovider 0 adds a provider
        /// exclusion, and tnMapclientacrossdealers 0 ties mapping rows to the profile's own
        /// account.
        /// </summary>
        public DataTable dealermapping(int tnOptionselected, int tnEntireclients, string tcClientcode, int tnIgnoreInternetclients, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, string tcFilepath, string tcFilename, Ldcommon.ldclasslibrary loldclasslibrary, out System.Data.DataTable tblFilename, System.DateTime tdTodaydate, int tnExportactiveclients, int tnMapclientacrossdealers, string tcExportdatafor, string tcFirmfilter, int tnCntDealermapping, int tnIgnoreprovider)
        {
            string outputfilename = string.Empty;
            // Declared outside the try so the catch can close a file that is still open when an
            // exception is raised partway through the export.
            StreamWriter lswriter = null;
            string lcPath = string.Empty;
            string lcFilename = string.Empty;
            int lncntr = 0;
            DataRow lstbFilename = null;
            DataTable lsTable = new DataTable();
            string lcmysql = string.Empty;

            // Nothing has been opened yet, so this early return leaves the connection as it is;
            // FetchResource(1) supplies the message text.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = Ldcommon.ldResourceString.FetchResource(1);
                tblFilename = null;
                return null;
            }

            // Only a 32-bit process on a 64-bit system is refused; on a 32-bit system the check is
            // skipped. From here on the connection is closed on every exit, so the caller must
            // reopen it before the next call.
            if (Environment.Is64BitOperatingSystem == true)
            {
                if (Environment.Is64BitProcess == false)
                {
                    loldclasslibrary.gcErrormessage = "64 bit is not running";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    tblFilename = null;
                    return null;
                }
            }

            /* make sure that the datatable has the same structure as the table and not just a column */
            tblFilename = new DataTable();

            // Everything from here sits in one try. An exception anywhere ends in the outer catch,
            // which logs, closes the connection and returns null; that includes a null tcFilepath,
            // or a null tcClientcode when tnEntireclients is 0, since Trim is called on each.
            try
            {
                #region 'set the download directory variable
                // A blank or all-space path falls back to the user's temp folder. Otherwise the
                // trimmed path is used as given, so a relative path resolves against the process's
                // working directory.
                if (tcFilepath.Trim() == "")
                {
                    lcPath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcPath = tcFilepath.Trim();
                }

                // CreateDirectory also makes any missing parent folders. If it throws, the inner
                // catch turns that into a "Directory not found" message and a null result, rather
                // than letting the outer catch handle it.
                if (System.IO.Directory.Exists(lcPath) == false)
                {
                    try
                    {
                        DirectoryInfo DI = System.IO.Directory.CreateDirectory(lcPath);
                    }

                    catch (System.Exception Exc)
                    {
                        String LsFilename = String.Empty;

                        #region
                        if (System.Text.RegularExpressions.Regex.IsMatch(Exc.StackTrace, @"lnx"))
                        {
                            if (System.Text.RegularExpressions.Regex.Match(Exc.StackTrace, @"lnx").Index > 0)
                            {
                                String lnLinenumber = System.Convert.ToString(Exc.StackTrace.Substring(Exc.StackTrace.IndexOf(@"lnx", 0) + 6));
                            }
                        }
                        #endregion

                        // lcmysql is still the empty string here because no SQL has been built
                        // yet, so this log entry carries no query text, and the firm number and
                        // user id are passed empty.
                        loldclasslibrary.gcErrormessage = "Directory not found>>  " + lcPath + "  and system Cannot create it" + ".";
                        loldclasslibrary.WriteToErrorLog(@"boltfreectl.cs", Exc.StackTrace, loldclasslibrary.gcErrormessage, "", "", lcmysql);

                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        tblFilename = null;
                        return null;
                    }
                }
                #endregion

                // Returns no rows (where 1 = 0); it exists only so that Fill creates the two
                // columns, a text cFilename and a numeric nfilecnt, in tblFilename.
                lcmysql = "select";
                lcmysql += " ' ' cFilename, 0 nfilecnt";
                lcmysql += " from dual";
                lcmysql += " where 1 = 0";

                // The adapter is stored on the shared library object, so each query replaces the
                // adapter left by any earlier call.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcmysql, loldclasslibrary.gcConn);
                // Fill returns 0 here; lncntr is later reused as the loop index.
                lncntr = loldclasslibrary.moDataadapter.Fill(tblFilename);

                // Chooses between two query shapes. A value of 0 builds a single select over
                // active profiles mapped through their dealer prefix. Any other value builds a
                // five-part compound query that also maps through the service provider and through
                // two finmap sources.
                if (tnCntDealermapping == 0)
                {
                    // When tcFirmfilter is given, this text carries the :firmfilter placeholder
                    // that is bound by name after the query is built; without a filter, the shared
                    // gcFirmnumber is written into the text directly.
                    String lcfirmexport = string.IsNullOrEmpty(tcFirmfilter) ? ", firm.lMapclient, firm.cFileexportname, mapping.cNewclientcode cltcodeafter, mapping.firm_id clientafterfirm " + loldclasslibrary.gcFirmnumber + " " : ", firm.lMapclient, firm.cFileexportname, mapping.cNewclientcode, mapping.firm_id clientafterfirm :firmfilter, ";
                    lcmysql = "Select acps.gldlrnme, acps.vcupdttime, acps.vcupdteby, ";
                    lcmysql += " acps.gldlrpfx,acps.gpolcyid,acps.grecid,";
                    lcmysql += " acps.vcacntno, acps.vcsvcprv, acps.vcsubrid,";
                    lcmysql += " acps.vctrmnid, acps.vcfinstn, acps.vcwdaccn,"; 
                    lcmysql += " acps.gdltssdt, acps.gdltsedt, acps.lactive,";
                    lcmysql += " acps.vcsubrpfx, acps.vctrmnpfx, acps.vcfinpfx,"; 
                    // PR1, PR2 and PR3 are three left joins on the same mapping table. They
                    // translate the service provider, the dealer prefix and vcfinstn into mapped
                    // dealer codes and names, and a profile with no match still comes back with
                    // nulls in those columns.
                    lcmysql += " PR2.cDealercode gldlrpfx_after, "; 
                    lcmysql += " PR1.cDealercode vcsvcprv_after,"; 
                    lcmysql += " PR1.cDealerName vcsvcprv_Name,"; 
                    lcmysql += " PR2.cDealername gldlrnme_Name, "; 
                    lcmysql += " PR3.cDealercode vcfinstn_after,";
                    lcmysql += " PR3.CDEALERNAME VCFINSTN_Name,";
                    lcmysql += " mapping.firm_id "; 
                    lcmysql += ", firm.lMapclient, firm.cFileexportname, mapping.cNewclientcode, ";
                    lcmysql += "  acps.vcEmail,acps.vcPhoneno, acps.ldlupdt, acps.dLICpaidto, acps.vCBolt805, acps.vcIMEI,  ";
                    lcmysql += " acps.vMac, acps.vadminpw , acps.dcLicexp, acps.dPwexpdt";
                    lcmysql += " From";
                    lcmysql += " boltactiveprof acps";
                    lcmysql += " left Join matDealermapping_rev2 PR1"; 
                    lcmysql += " On acps.vcsvcprv = PR1.vcSource";
                    lcmysql += " left Join matDealermapping_rev2 PR2"; 
                    lcmysql += " On acps.gldlrpfx = PR2.vcSource";
                    lcmysql += " left Join matDealermapping_rev2 PR3";
                    lcmysql += " On acps.vcfinstn = PR3.vcSource";
                    // mapping is an inner join on the dealer prefix, so only profiles whose
                    // GLDLRPFX appears as a DealerFirmName come back, and each comes back once per
                    // matching mapping row.
                    lcmysql += " inner join matDealermapping_rev2 mapping on mapping.DealerFirmName = acps.GLDLRPFX";
                    // initcompany is joined on the same dealer prefix; its flags are filtered in
                    // the where clause below.
                    lcmysql += " inner join firm on firm.Firm_id = mapping.firm_id inner join initcompany init on init.company_code = acps.GLDLRPFX";

                    // The update-log join is added only when both conditions hold. It keeps
                    // profiles that have an 'Update' row for BOLTACTIVEPROF in ldupdate inside the
                    // range, and a profile updated several times in range appears once per such
                    // row. The dates are written as day, abbreviated month and four-digit year
                    // with no format mask, so the database session's date format must read that
                    // form. to_date gives midnight, so an update later in the day of tdEnddate
                    // falls outside the range.
                    if (tnTimeselection == 1)
                    {
                        if (tcExportdatafor == "LDUPDATE")
                        {
                            lcmysql = lcmysql + " inner join ldupdate LDUPDATE on acps.GRECID = ldupdate.nheaderid and LDUPDATE.ctablename = 'BOLTACTIVEPROF' and LDUPDATE.cAction = 'Update' " + "  AND LDUPDATE.dupdattime >= to_date('" + tdStartdate.ToString("dd-MMM-yyyy") + "')";
                            lcmysql = lcmysql + " and ldupdate.dupdattime <= to_date('" + tdEnddate.ToString("dd-MMM-yyyy") + "')";
                        }
                    }

                    lcmysql += "  where 1 =1 and line_of_business = 'PersonalLines'";
                    lcmysql += " and acps.vctrmnid not in (select efx_prov.grecid from boltactiveprof EFX_prov where EFX_prov.gldlrpfx In (select cprovider_code_new,cdealer_name from efx_provider_mapping where ldeleted = 1 and clicommon in ('Exclude','Remove') ) and efx_prov.vctrmnid is not Null and length(trim(efx_prov.vctrmnid)) <> 0)";
                    lcmysql += " and acps.vcfinstn not in (select efx_prov.grecid from boltactiveprof EFX_prov where EFX_prov.gldlrpfx In (select cprovider_code_new,cdealer_name from efx_provider_mapping where ldeleted = 1 and clicommon in ('Exclude','Remove') ) and efx_prov.vcfinstn is not Null and length(trim(efx_prov.vcfinstn)) <> 0)";

                    if (tnIgnoreprovider == 0)
                    {
                        lcmysql += " and acps.grecid not in (select efx_prov.grecid from boltactiveprof efx_prov where efx_prov.gldlrpfx in (select cprovider_code_new,cdealer_name from efx_provider_mapping where ldeleted = 1 and clicommon in ('Exclude','Remove')))";
                    }

                    // initcompany rows must have lifecodecaefirm 1, lfreeforlife 0 and
                    // companycode_c 'TEST'; the Clicode_c, Dealerfirm_c and Env_C checks are added
                    // further down.
                    lcmysql += " and init.lifecodecaefirm = 1 and init.lfreeforlife = 0" + " and init.companycode_c = " + "'TEST'";
                    lcmysql += " and acps.lactive = 1";
                    // trunc drops the time of day, so a profile counts as current from its start
                    // day through the whole of its end day, measured by the database server's
                    // date.
                    lcmysql += " and  trunc(acps.gdltssdt)  <=  trunc(sysdate)";
                    lcmysql += " and trunc(acps.gdltsedt) >=   trunc(sysdate)";

                    // Compares the left-joined PR1 code. A comparison with null is not true, so
                    // when this filter is on it also drops profiles whose service provider has no
                    // mapping row.
                    if (tnIgnoreInternetclients == 1)
                    {
                        lcmysql += " and PR1.cDealercode <> 'INTERNET'";
                    }

                    // Drops rows missing any of these mapping or firm values, so every output file
                    // name has a client code; the later cNewclientcode <> ' ' check also drops a
                    // single-space code.
                    lcmysql += " and mapping.cClientcode is not null";
                    lcmysql += " and mapping.cNewclientcode is not null";
                    lcmysql += " and mapping.DealerFirmName is not null";
                    lcmysql += " and firm.lMapclient is not null";

                    // Without a firm filter the mapping must be inside its active window:
                    // NewFirmactiveDate no later than today on the database clock, and
                    // NewFirmInactiveDate no earlier than tdTodaydate. With a filter only the
                    // active flag and the end date are checked.
                    if (string.IsNullOrEmpty(tcFirmfilter))
                    {
                        lcmysql += " AND mapping.firm_id = firm.Firm_id";
                        lcmysql += " AND mapping.active = 1 " + " and mapping.NewFirmactiveDate <= trunc(sysdate)";
                        lcmysql = lcmysql + " and mapping.NewFirmInactiveDate >=" + " to_date('" + tdTodaydate.ToString("dd-MMM-yyyy") + "')";
                    }
                    else
                    {
                        lcmysql += " AND mapping.active = 1 ";
                        lcmysql = lcmysql + " and mapping.NewFirmInactiveDate >=" + " to_date('" + tdTodaydate.ToString("dd-MMM-yyyy") + "')";
                    }

                    lcmysql += " and firm.cFileexportname is not null";

                    // Both branches require lMapclient 1 and matching firm ids; only the order of
                    // the conditions differs.
                    if (string.IsNullOrEmpty(tcFirmfilter))
                    {
                        lcmysql += " and firm.Firm_id = mapping.firm_id";
                        lcmysql += " and firm.lMapclient = 1";
                    }
                    else
                    {
                        lcmysql += " and firm.lMapclient = 1 and firm.Firm_id = mapping.firm_id";
                    }

                    // With 0, the mapping row's client code must also be mapped under the
                    // profile's dealer prefix, and the check after the placeholder text adds that
                    // it must equal the profile's account number. Any other value lets a profile
                    // take every mapping row under its dealer prefix, whatever its client code.
                    if (tnMapclientacrossdealers == 0)
                    {
                        lcmysql += " and mapping.cClientcode in (select cClientcode from matDealermapping_rev2 where DealerfirmName = acps.GLDLRPFX)";
                    }
                    lcmysql = lcmysql + " and " + lcfirmexport + " = 1";
                    lcmysql += " and mapping.cNewclientcode <> ' '";

                    if (tnMapclientacrossdealers == 0)
                    {
                        lcmysql += " and mapping.cClientcode = acps.vcacntno";
                    }

                    // Matches on an account-number prefix. The trimmed tcClientcode has each
                    // single quote doubled and % appended, so AB'C becomes like 'AB''C%'. When
                    // tnEntireclients is nonzero, tcClientcode is not read.
                    if (tnEntireclients == 0)
                    {
                        lcmysql = lcmysql + " and acps.vcacntno like '" + tcClientcode.Trim().Replace("'", "''") + "%'";
                    }

                    // Firm and company must share a life code, and the company row must be the
                    // profile's own dealer prefix, which repeats the join condition.
                    lcmysql += " and firm.cLifecode = init.cLifecode";
                    lcmysql += " and acps.GLDLRPFX = init.company_code";
                    lcmysql += " and init.Clicode_c = " + "'CAE'";
                    lcmysql += " and init.Dealerfirm_c = " + "'CAEFirm'";
                    lcmysql += " and init.Env_C = 'Test'";

                    // Sorting by the new client code first keeps each code's rows together. The
                    // file loop below depends on this, because it opens a new file whenever the
                    // code changes.
                    lcmysql += " Order by";
                    lcmysql += " mapping.cNewclientcode,";
                    lcmysql += " acps.gldlrpfx,acps.vcacntno";
                }
                else
                {
                    String lcfirmexport = string.IsNullOrEmpty(tcFirmfilter) ? ", firm.lMapclient, firm.cFileexportname, dlrmap.cNewclientcode cltcodeafter, mapping.firm_id clientafterfirm " + loldclasslibrary.gcFirmnumber + " " : ", firm.lMapclient, firm.cFileexportname, dlrmap.cNewclientcode, mapping.firm_id clientafterfirm :firmfilter, ";

                    // First of five selects joined by set operators. Each part must list the same
                    // number of columns in a matching order, so a column added to one part has to
                    // be added to all five.
                    lcmysql = "Select acps.gldlrnme, acps.vcupdttime, acps.vcupdteby,";
                    // In this branch gldlrpfx is the mapped dealer code from dlrmap, not the
                    // profile's raw prefix, and it is this alias that the final Order by sorts on.
                    lcmysql += " dlrmap.cDealercode gldlrpfx, acps.gpolcyid, acps.grecid,";
                    lcmysql += " acps.vcacntno, acps.vcsvcprv, acps.vcsubrid,";
                    lcmysql += " acps.vctrmnid, acps.vcfinstn, acps.vcwdaccn,";
                    lcmysql += " acps.gdltssdt, acps.gdltsedt, acps.lactive,";
                    lcmysql += " acps.vcsubrpfx, acps.vctrmnpfx, acps.vcfinpfx,";
                    lcmysql += " dlrmap.cDealercode gldlrpfx_after,";
                    lcmysql += " svcmap.cDealercode vcsvcprv_after,";
                    lcmysql += " svcmap.cDealerName vcsvcprv_Name,";
                    lcmysql += " dlrmap.cDealerName gldlrnme_Name,";
                    lcmysql += " svcmap.cDealerCode vcfinstn_after,";
                    lcmysql += " svcmap.cDealerName vcfinstn_Name";
                    lcmysql += ", firm.lMapclient, firm.cFileexportname, dlrmap.cNewclientcode,";
                    // In every part of this compound query these two dates are turned into
                    // DD:MM:YYYY text, while the single query of the other branch returns them as
                    // dates. The column types of the returned table therefore depend on
                    // tnCntDealermapping.
                    lcmysql += " acps.vcEmail, acps.vcPhoneno, To_Char(acps.ldlupdt,'DD:MM:YYYY') ldlupdt, To_Char(acps.dLICpaidto,'DD:MM:YYYY') dLICpaidto, acps.vCBolt805, acps.vcIMEI,";
                    lcmysql += " acps.vMac, acps.vadminpw , acps.dcLicexp, acps.dPwexpdt";
                    // Uses inner joins, unlike the left joins of the other branch, so a profile is
                    // kept only if its service provider, dealer prefix and vcfinstn all have
                    // mapping rows.
                    lcmysql += " From (";
                    lcmysql += " boltactiveprof acps";
                    lcmysql += " inner join matDealermapping_rev2 PR1";
                    lcmysql += " On acps.vcsvcprv = PR1.vcSource";
                    lcmysql += " inner join matDealermapping_rev2 dlrmap";
                    lcmysql += " on acps.gldlrpfx = dlrmap.vcSource";
                    lcmysql += " inner join matDealermapping_rev2 svcmap";
                    lcmysql += " on acps.vcfinstn = svcmap.vcSource)";
                    // The "on 1 = 1" lets each real join condition below begin with "and"; mapping
                    // is matched on the same dealer firm and client code as dlrmap.
                    lcmysql += " inner join matDealermapping_rev2 mapping on 1 = 1";
                    lcmysql += " and mapping.DealerFirmName = dlrmap.DealerFirmName";
                    lcmysql += " and mapping.cClientcode = dlrmap.cClientcode";
                    // This part takes mapping rows with lMapclient 0 and the next part takes those
                    // with 1; otherwise the two match in the same way.
                    lcmysql += " and mapping.lMapclient = 0";
                    lcmysql += " inner join firm";
                    lcmysql += " on firm.Firm_id = mapping.firm_id";
                    lcmysql += " inner join initcompany init";
                    lcmysql += " on init.company_code = acps.GLDLRPFX";

                    if (tnTimeselection == 1)
                    {
                        if (tcExportdatafor == "LDUPDATE")
                        {
                            lcmysql = lcmysql + " inner join ldupdate LDUPDATE on acps.GRECID = ldupdate.nheaderid and LDUPDATE.ctablename = 'BOLTACTIVEPROF' and LDUPDATE.cAction = 'UPDATE' " + "  AND LDUPDATE.dupdattime >= to_date('" + tdStartdate.ToString("dd-MMM-yyyy") + "')";
                            lcmysql = lcmysql + " and LDUPDATE.dupdattime <= to_date('" + tdEnddate.ToString("dd-MMM-yyyy") + "')";
                        }
                    }

                    // The 1 =1 lets each filter below begin with "and".
                    lcmysql += "  where 1 =1";
                    lcmysql += " AND mapping.active = 1 ";
                    lcmysql += " and acps.GLDLRPFX = dlrmap.DealerFIRMNAME";

                    if (tnIgnoreprovider == 0)
                    {
                        // Excludes profiles whose vcfinstn equals the provider status of a deleted
                        // Exclude or Remove entry; the three parts after this one compare with
                        // cprovider_code_new instead.
                        lcmysql += " and acps.VCFINSTN not In (select efx_prov.cproviderstatus from efx_provider_mapping efx_prov where efx_prov.clicommon in ('Exclude' ,'Remove') and efx_prov.cproviderstatus is not Null and length(trim(efx_prov.cproviderstatus)) <> 0 and efx_prov.ldeleted = 1)";
                    }

                    // The parentheses gather the initcompany checks into one condition.
                    lcmysql += " and (init.lifecodecaefirm = 1 and init.lfreeforlife = 0" + " and init.companycode_c = " + "'TEST'";
                    lcmysql += " and init.Clicode_c = " + "'CAE'";
                    lcmysql += " and init.Dealerfirm_c = " + "'CAEFirm'";
                    lcmysql += " and init.Env_C = 'Test')";

                    if (tnIgnoreInternetclients == 1)
                    {
                        // svcmap is an inner join here, so its code is never null when this
                        // comparison runs.
                        lcmysql += " and svcmap.cDealercode <> 'INTERNET'";
                    }

                    lcmysql = lcmysql + " and dlrmap.firm_id = " + lcfirmexport;
                    // Oracle applies UNION and UNION ALL left to right with equal precedence. The
                    // UNION before the last part therefore removes duplicates across the whole
                    // combined result, including any rows the UNION ALL parts repeat.
                    lcmysql += " union ";

                    lcmysql += "Select acps.gldlrnme, acps.vcupdttime, acps.vcupdteby,";
                    lcmysql += " dlrmap.cDealercode gldlrpfx, acps.gpolcyid, acps.grecid,";
                    lcmysql += " acps.vcacntno, acps.vcsvcprv, acps.vcsubrid,";
                    lcmysql += " acps.vctrmnid, acps.vcfinstn, acps.vcwdaccn,";
                    lcmysql += " acps.gdltssdt, acps.gdltsedt, acps.lactive,";
                    lcmysql += " acps.vcsubrpfx, acps.vctrmnpfx, acps.vcfinpfx,";
                    lcmysql += " dlrmap.cDealercode gldlrpfx_after,";
                    lcmysql += " svcmap.cDealercode vcsvcprv_after,";
                    lcmysql += " svcmap.cDealerName vcsvcprv_Name,";
                    lcmysql += " dlrmap.cDealerName gldlrnme_Name,";
                    lcmysql += " svcmap.cDealerCode vcfinstn_after,";
                    lcmysql += " svcmap.cDealerName vcfinstn_Name";
                    lcmysql += ", firm.lMapclient, firm.cFileexportname, dlrmap.cNewclientcode,";
                    lcmysql += " acps.vcEmail, acps.vcPhoneno, To_Char(acps.ldlupdt,'DD:MM:YYYY') ldlupdt, To_Char(acps.dLICpaidto,'DD:MM:YYYY') dLICpaidto, acps.vCBolt805, acps.vcIMEI,";
                    lcmysql += " acps.vMac, acps.vadminpw , acps.dcLicexp, acps.dPwexpdt";
                    lcmysql += " From (";
                    lcmysql += " boltactiveprof acps";
                    lcmysql += " inner join matDealermapping_rev2 PR1";
                    lcmysql += " On acps.vcsvcprv = PR1.vcSource";
                    lcmysql += " inner join matDealermapping_rev2 dlrmap";
                    lcmysql += " on acps.gldlrpfx = dlrmap.vcSource";
                    lcmysql += " inner join matDealermapping_rev2 svcmap";
                    lcmysql += " on acps.vcfinstn = svcmap.vcSource)";
                    lcmysql += " inner join matDealermapping_rev2 mapping on 1 = 1";
                    lcmysql += " and mapping.DealerFirmName = dlrmap.DealerFirmName";
                    lcmysql += " and mapping.cClientcode = dlrmap.cClientcode";
                    // Differs from the first part only in taking mapping rows with lMapclient 1.
                    lcmysql += " and mapping.lMapclient = 1";
                    lcmysql += " inner join firm";
                    lcmysql += " on firm.Firm_id = mapping.firm_id";
                    lcmysql += " inner join initcompany init";
                    lcmysql += " on init.company_code = acps.GLDLRPFX";

                    if (tnTimeselection == 1)
                    {
                        if (tcExportdatafor == "LDUPDATE")
                        {
                            lcmysql = lcmysql + " inner join ldupdate LDUPDATE on acps.GRECID = ldupdate.nheaderid and LDUPDATE.ctablename = 'BOLTACTIVEPROF' and LDUPDATE.cAction = 'UPDATE' " + "  AND LDUPDATE.dupdattime >= to_date('" + tdStartdate.ToString("dd-MMM-yyyy") + "')";
                            lcmysql = lcmysql + " and LDUPDATE.dupdattime <= to_date('" + tdEnddate.ToString("dd-MMM-yyyy") + "')";
                        }
                    }

                    lcmysql += "  where 1 =1";
                    lcmysql += " AND mapping.active = 1 ";
                    lcmysql += " and acps.GLDLRPFX = dlrmap.DealerFIRMNAME";

                    if (tnIgnoreprovider == 0)
                    {
                        lcmysql += " and acps.VCFINSTN not In (select efx_prov.cprovider_code_new from efx_provider_mapping efx_prov where efx_prov.clicommon in ('Exclude' ,'Remove') and efx_prov.cprovider_code_new is not Null and length(trim(efx_prov.cprovider_code_new)) <> 0 and efx_prov.ldeleted = 1)";
                    }

                    lcmysql += " and (init.lifecodecaefirm = 1 and init.lfreeforlife = 0" + " and init.companycode_c = " + "'TEST'";
                    lcmysql += " and init.Clicode_c = " + "'CAE'";
                    lcmysql += " and init.Dealerfirm_c = " + "'CAEFirm'";
                    lcmysql += " and init.Env_C = 'Test')";

                    if (tnIgnoreInternetclients == 1)
                    {
                        lcmysql += " and svcmap.cDealercode <> 'INTERNET'";
                    }

                    lcmysql = lcmysql + " and svcmap.firm_id = " + lcfirmexport;
                    lcmysql += " union all ";

                    // The third part maps through finmap, a further copy of the mapping table
                    // matched on vctrmnid, whose client code must equal mapping's and which must
                    // be active; here mapping follows the service provider's dealer firm.
                    lcmysql += "Select acps.gldlrnme, acps.vcupdttime, acps.vcupdteby,";
                    lcmysql += " dlrmap.cDealercode gldlrpfx, acps.gpolcyid, acps.grecid,";
                    lcmysql += " acps.vcacntno, acps.vcsvcprv, acps.vcsubrid,";
                    lcmysql += " acps.vctrmnid, acps.vcfinstn, acps.vcwdaccn,";
                    lcmysql += " acps.gdltssdt, acps.gdltsedt, acps.lactive,";
                    lcmysql += " acps.vcsubrpfx, acps.vctrmnpfx, acps.vcfinpfx,";
                    lcmysql += " dlrmap.cDealercode gldlrpfx_after,";
                    lcmysql += " svcmap.cDealercode vcsvcprv_after,";
                    lcmysql += " svcmap.cDealerName vcsvcprv_Name,";
                    lcmysql += " dlrmap.cDealerName gldlrnme_Name,";
                    lcmysql += " svcmap.cDealerCode vcfinstn_after,";
                    lcmysql += " svcmap.cDealerName vcfinstn_Name";
                    lcmysql += ", firm.lMapclient, firm.cFileexportname, dlrmap.cNewclientcode,";
                    lcmysql += " acps.vcEmail, acps.vcPhoneno, To_Char(acps.ldlupdt,'DD:MM:YYYY') ldlupdt, To_Char(acps.dLICpaidto,'DD:MM:YYYY') dLICpaidto, acps.vCBolt805, acps.vcIMEI,";
                    lcmysql += " acps.vMac, acps.vadminpw , acps.dcLicexp, acps.dPwexpdt";
                    lcmysql += " From (";
                    lcmysql += " boltactiveprof acps";
                    lcmysql += " inner join matDealermapping_rev2 PR1";
                    lcmysql += " On acps.vcsvcprv = PR1.vcSource";
                    lcmysql += " inner join matDealermapping_rev2 dlrmap";
                    lcmysql += " on acps.gldlrpfx = dlrmap.vcSource";
                    lcmysql += " inner join matDealermapping_rev2 svcmap";
                    lcmysql += " on acps.vcfinstn = svcmap.vcSource)";
                    lcmysql += " inner join matDealermapping_rev2 mapping on 1 = 1";
                    lcmysql += " and mapping.DealerFirmName = svcmap.DealerFirmName";
                    lcmysql += " inner join matDealermapping_rev2 finmap";
                    lcmysql += " on acps.vctrmnid = finmap.vcSource";
                    // Together with the earlier condition on svcmap, this means mapping's
                    // DealerFirmName must equal both svcmap's and dlrmap's, so rows come back only
                    // where the dealer and vcfinstn mappings share one dealer firm name.
                    lcmysql += " and mapping.DealerFirmName = dlrmap.DealerFirmName";
                    lcmysql += " and finmap.cClientcode = mapping.cClientcode";
                    lcmysql += " and finmap.active = 1";
                    lcmysql += " inner join firm";
                    lcmysql += " on firm.Firm_id = mapping.firm_id";
                    lcmysql += " inner join initcompany init";
                    lcmysql += " on init.company_code = acps.GLDLRPFX";

                    if (tnTimeselection == 1)
                    {
                        if (tcExportdatafor == "LDUPDATE")
                        {
                            lcmysql = lcmysql + " inner join ldupdate LDUPDATE on acps.GRECID = ldupdate.nheaderid and LDUPDATE.ctablename = 'BOLTACTIVEPROF' and LDUPDATE.cAction = 'UPDATE' " + "  AND LDUPDATE.dupdattime >= to_date('" + tdStartdate.ToString("dd-MMM-yyyy") + "')";
                            lcmysql = lcmysql + " and LDUPDATE.dupdattime <= to_date('" + tdEnddate.ToString("dd-MMM-yyyy") + "')";
                        }
                    }

                    lcmysql += "  where 1 =1";
                    lcmysql += " AND mapping.active = 1 ";
                    lcmysql += " and acps.GLDLRPFX = dlrmap.DealerFIRMNAME";

                    if (tnIgnoreprovider == 0)
                    {
                        lcmysql += " and acps.VCFINSTN not In (select efx_prov.cprovider_code_new from efx_provider_mapping efx_prov where efx_prov.clicommon in ('Exclude' ,'Remove') and efx_prov.cprovider_code_new is not Null and length(trim(efx_prov.cprovider_code_new)) <> 0 and efx_prov.ldeleted = 1)";
                    }

                    lcmysql += " and (init.lifecodecaefirm = 1 and init.lfreeforlife = 0" + " and init.companycode_c = " + "'TEST'";
                    lcmysql += " and init.Clicode_c = " + "'CAE'";
                    lcmysql += " and init.Dealerfirm_c = " + "'CAEFirm'";
                    lcmysql += " and init.Env_C = 'Test')";

                    if (tnIgnoreInternetclients == 1)
                    {
                        lcmysql += " and svcmap.cDealercode <> 'INTERNET'";
                    }

                    lcmysql = lcmysql + " and finmap.firm_id = " + lcfirmexport;
                    lcmysql += " union all ";

                    // The fourth part repeats the third, but matches finmap on vcsubrid and takes
                    // vcfinstn_after from finmap rather than svcmap.
                    lcmysql += "Select acps.gldlrnme, acps.vcupdttime, acps.vcupdteby,";
                    lcmysql += " dlrmap.cDealercode gldlrpfx, acps.gpolcyid, acps.grecid,";
                    lcmysql += " acps.vcacntno, acps.vcsvcprv, acps.vcsubrid,";
                    lcmysql += " acps.vctrmnid, acps.vcfinstn, acps.vcwdaccn,";
                    lcmysql += " acps.gdltssdt, acps.gdltsedt, acps.lactive,";
                    lcmysql += " acps.vcsubrpfx, acps.vctrmnpfx, acps.vcfinpfx,";
                    lcmysql += " dlrmap.cDealercode gldlrpfx_after,";
                    lcmysql += " svcmap.cDealercode vcsvcprv_after,";
                    lcmysql += " svcmap.cDealerName vcsvcprv_Name,";
                    lcmysql += " dlrmap.cDealerName gldlrnme_Name,";
                    lcmysql += " finmap.cDealerCode vcfinstn_after,";
                    lcmysql += " svcmap.cDealerName vcfinstn_Name";
                    lcmysql += ", firm.lMapclient, firm.cFileexportname, dlrmap.cNewclientcode,";
                    lcmysql += " acps.vcEmail, acps.vcPhoneno, To_Char(acps.ldlupdt,'DD:MM:YYYY') ldlupdt, To_Char(acps.dLICpaidto,'DD:MM:YYYY') dLICpaidto, acps.vCBolt805, acps.vcIMEI,";
                    lcmysql += " acps.vMac, acps.vadminpw , acps.dcLicexp, acps.dPwexpdt";
                    lcmysql += " From (";
                    lcmysql += " boltactiveprof acps";
                    lcmysql += " inner join matDealermapping_rev2 PR1";
                    lcmysql += " On acps.vcsvcprv = PR1.vcSource";
                    lcmysql += " inner join matDealermapping_rev2 dlrmap";
                    lcmysql += " on acps.gldlrpfx = dlrmap.vcSource";
                    lcmysql += " inner join matDealermapping_rev2 svcmap";
                    lcmysql += " on acps.vcfinstn = svcmap.vcSource)";
                    lcmysql += " inner join matDealermapping_rev2 mapping on 1 = 1";
                    lcmysql += " and mapping.DealerFirmName = svcmap.DealerFirmName";
                    lcmysql += " inner join matDealermapping_rev2 finmap";
                    lcmysql += " on acps.vcsubrid = finmap.vcSource";
                    lcmysql += " and mapping.DealerFirmName = dlrmap.DealerFirmName";
                    lcmysql += " and finmap.cClientcode = mapping.cClientcode";
                    lcmysql += " and finmap.active = 1";
                    lcmysql += " inner join firm";
                    lcmysql += " on firm.Firm_id = mapping.firm_id";
                    lcmysql += " inner join initcompany init";
                    lcmysql += " on init.company_code = acps.GLDLRPFX";

                    if (tnTimeselection == 1)
                    {
                        if (tcExportdatafor == "LDUPDATE")
                        {
                            lcmysql = lcmysql + " inner join ldupdate LDUPDATE on acps.GRECID = ldupdate.nheaderid and LDUPDATE.ctablename = 'BOLTACTIVEPROF' and LDUPDATE.cAction = 'UPDATE' " + "  AND LDUPDATE.dupdattime >= to_date('" + tdStartdate.ToString("dd-MMM-yyyy") + "')";
                            lcmysql = lcmysql + " and LDUPDATE.dupdattime <= to_date('" + tdEnddate.ToString("dd-MMM-yyyy") + "')";
                        }
                    }

                    lcmysql += "  where 1 =1";
                    lcmysql += " AND mapping.active = 1 ";
                    lcmysql += " and acps.GLDLRPFX = dlrmap.DealerFIRMNAME";

                    if (tnIgnoreprovider == 0)
                    {
                        lcmysql += " and acps.VCFINSTN not In (select efx_prov.cprovider_code_new from efx_provider_mapping efx_prov where efx_prov.clicommon in ('Exclude' ,'Remove') and efx_prov.cprovider_code_new is not Null and length(trim(efx_prov.cprovider_code_new)) <> 0 and efx_prov.ldeleted = 1)";
                    }

                    lcmysql += " and (init.lifecodecaefirm = 1 and init.lfreeforlife = 0" + " and init.companycode_c = " + "'TEST'";
                    lcmysql += " and init.Clicode_c = " + "'CAE'";
                    lcmysql += " and init.Dealerfirm_c = " + "'CAEFirm'";
                    lcmysql += " and init.Env_C = 'Test')";

                    if (tnIgnoreInternetclients == 1)
                    {
                        lcmysql += " and svcmap.cDealercode <> 'INTERNET'";
                    }

                    lcmysql = lcmysql + " and mapping.firm_id = " + lcfirmexport;
                    lcmysql += " UNION ";

                    // The fifth part is the other branch's single query, with the dates as text
                    // and with extra checks when no firm filter is given.
                    lcmysql += "Select acps.gldlrnme, acps.vcupdttime, acps.vcupdteby, ";
                    lcmysql += " PR2.cDealercode gldlrpfx,acps.gpolcyid,acps.grecid,";
                    lcmysql += " acps.vcacntno, acps.vcsvcprv, acps.vcsubrid,";
                    lcmysql += " acps.vctrmnid, acps.vcfinstn, acps.vcwdaccn,";
                    lcmysql += " acps.gdltssdt, acps.gdltsedt, acps.lactive,";
                    lcmysql += " acps.vcsubrpfx, acps.vctrmnpfx, acps.vcfinpfx,";
                    lcmysql += " PR2.cDealercode gldlrpfx_after,";

                    // Both branches add the same two columns, so tcFirmfilter does not change this
                    // select list.
                    if (string.IsNullOrEmpty(tcFirmfilter))
                    {
                        lcmysql += " PR1.cDealercode vcsvcprv_after, ";
                        lcmysql += " PR1.cDealerName vcsvcprv_Name, ";
                    }
                    else
                    {
                        lcmysql += " PR1.cDealercode vcsvcprv_after,";
                        lcmysql += " PR1.cDealerName vcsvcprv_Name,";
                    }

                    lcmysql += " PR2.cDealername gldlrnme_Name, ";
                    lcmysql += " PR3.cDealercode vcfinstn_after,";
                    lcmysql += " PR3.CDEALERNAME VCFINSTN_Name";
                    lcmysql += ", firm.lMapclient, firm.cFileexportname, mapping.cNewclientcode, ";
                    lcmysql += "  acps.vcEmail,acps.vcPhoneno, To_Char(acps.ldlupdt,'DD:MM:YYYY') ldlupdt, To_Char(acps.dLICpaidto,'DD:MM:YYYY') dLICpaidto, acps.vCBolt805, acps.vcIMEI,  ";
                    lcmysql += " acps.vMac, acps.vadminpw , acps.dcLicexp, acps.dPwexpdt";
                    lcmysql += " From";
                    lcmysql += " boltactiveprof acps";
                    lcmysql += " left Join matDealermapping_rev2 PR1";
                    lcmysql += " On acps.vcsvcprv = PR1.vcSource";
                    lcmysql += " left Join matDealermapping_rev2 PR2";
                    lcmysql += " On acps.gldlrpfx = PR2.vcSource";
                    lcmysql += " left Join matDealermapping_rev2 PR3";
                    lcmysql += " On acps.vcfinstn = PR3.vcSource";
                    lcmysql += " inner join matDealermapping_rev2 mapping on mapping.DealerFirmName = acps.GLDLRPFX";
                    lcmysql += " inner join firm on firm.Firm_id = mapping.firm_id inner join initcompany init on init.company_code = acps.GLDLRPFX";

                    if (tnTimeselection == 1)
                    {
                        if (tcExportdatafor == "LDUPDATE")
                        {
                            lcmysql = lcmysql + " inner join ldupdate LDUPDATE on acps.GRECID = ldupdate.nheaderid and LDUPDATE.ctablename = 'BOLTACTIVEPROF' and LDUPDATE.cAction = 'Update' " + "  AND LDUPDATE.dupdattime >= to_date('" + tdStartdate.ToString("dd-MMM-yyyy") + "')";
                            lcmysql = lcmysql + " and ldupdate.dupdattime <= to_date('" + tdEnddate.ToString("dd-MMM-yyyy") + "')";
                        }
                    }

                    // Repeats the filters of the single query, so a change made there does not
                    // reach this part unless it is made here too.
                    lcmysql += "  where 1 =1 and line_of_business = 'PersonalLines'";
                    lcmysql += " and acps.vctrmnid not in (select efx_prov.grecid from boltactiveprof EFX_prov where EFX_prov.gldlrpfx In (select cprovider_code_new,cdealer_name from efx_provider_mapping where ldeleted = 1 and clicommon in ('Exclude','Remove') ) and efx_prov.vctrmnid is not Null and length(trim(efx_prov.vctrmnid)) <> 0)";
                    lcmysql += " and acps.vcfinstn not in (select efx_prov.grecid from boltactiveprof EFX_prov where EFX_prov.gldlrpfx In (select cprovider_code_new,cdealer_name from efx_provider_mapping where ldeleted = 1 and clicommon in ('Exclude','Remove') ) and efx_prov.vcfinstn is not Null and length(trim(efx_prov.vcfinstn)) <> 0)";

                    if (tnIgnoreprovider == 0)
                    {
                        lcmysql += " and acps.grecid not in (select efx_prov.grecid from boltactiveprof efx_prov where efx_prov.gldlrpfx in (select cprovider_code_new,cdealer_name from efx_provider_mapping where ldeleted = 1 and clicommon in ('Exclude','Remove')))";
                    }

                    lcmysql += " and init.lifecodecaefirm = 1 and init.lfreeforlife = 0" + " and init.companycode_c = " + "'TEST'";
                    lcmysql += " and acps.lactive = 1";
                    lcmysql += " and  trunc(acps.gdltssdt)  <=  trunc(sysdate)";
                    lcmysql += " and trunc(acps.gdltsedt) >=   trunc(sysdate)";

                    if (tnIgnoreInternetclients == 1)
                    {
                        lcmysql += " and PR1.cDealercode <> 'INTERNET'";
                    }

                    lcmysql += " and mapping.cClientcode is not null";
                    lcmysql += " and mapping.cNewclientcode is not null";
                    lcmysql += " and mapping.DealerFirmName is not null";
                    lcmysql += " and firm.lMapclient is not null";

                    if (string.IsNullOrEmpty(tcFirmfilter))
                    {
                        lcmysql += " AND mapping.firm_id = firm.Firm_id";
                        lcmysql += " AND mapping.active = 1 " + " and mapping.NewFirmactiveDate <= trunc(sysdate)";
                        lcmysql = lcmysql + " and mapping.NewFirmInactiveDate >=" + " to_date('" + tdTodaydate.ToString("dd-MMM-yyyy") + "')";
                    }
                    else
                    {
                        lcmysql += " AND mapping.active = 1 ";
                        lcmysql = lcmysql + " and mapping.NewFirmInactiveDate >=" + " to_date('" + tdTodaydate.ToString("dd-MMM-yyyy") + "')";
                    }

                    // Without a firm filter the PR joins are limited further: PR1 must be active,
                    // and PR2 and PR3 must belong to the same firm. Since null never equals a
                    // value, these conditions also drop profiles the left joins left unmatched.
                    if (string.IsNullOrEmpty(tcFirmfilter))
                    {
                        lcmysql += " and firm.cFileexportname is not null";
                        lcmysql += " and firm.Firm_id = mapping.firm_id";
                        lcmysql += " and mapping.cClientcode <> ' '";
                        lcmysql += " and PR1.active = 1";
                        lcmysql += " and PR2.firm_id = firm.Firm_id";
                        lcmysql += " and PR3.firm_id = firm.Firm_id";
                    }
                    else
                    {
                        lcmysql += " and firm.cFileexportname is not null";
                        lcmysql += " and firm.lMapclient = 1 and firm.Firm_id = mapping.firm_id";
                    }

                    if (tnMapclientacrossdealers == 0)
                    {
                        lcmysql += " and mapping.cClientcode in (select cClientcode from matDealermapping_rev2 where DealerfirmName = acps.GLDLRPFX)";
                    }
                    lcmysql = lcmysql + " AND " + lcfirmexport + " = 1";
                    lcmysql += " and mapping.cNewclientcode <> ' '";

                    if (tnMapclientacrossdealers == 0)
                    {
                        lcmysql += " and mapping.cClientcode = acps.vcacntno";
                    }

                    if (tnEntireclients == 0)
                    {
                        lcmysql = lcmysql + " and acps.vcacntno like '" + tcClientcode.Trim().Replace("'", "''") + "%'";
                    }

                    lcmysql += " and firm.cLifecode = init.cLifecode";
                    lcmysql += " and acps.GLDLRPFX = init.company_code";
                    lcmysql += " and (init.Clicode_c = 'CAE')";

                    if (string.IsNullOrEmpty(tcFirmfilter))
                    {
                        lcmysql += " and init.Dealerfirm_c = 'CAEFirm' and init.Env_C = 'Test'";
                        lcmysql += " and firm.lMapclient = 1";
                    }
                    else
                    {
                        lcmysql += " and init.Dealerfirm_c = " + "'CAEFirm'";
                        lcmysql += " and init.Env_C = 'Test'";
                    }

                    // In a compound query Order by can only name select-list columns, hence the
                    // bare aliases; gldlrpfx here is each part's mapped dealer code.
                    lcmysql += " Order by";
                    lcmysql += " cNewclientcode,";
                    lcmysql += " gldlrpfx, vcacntno";
                }

                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcmysql, loldclasslibrary.gcConn);
                // ODP.NET binds by position unless BindByName is set, so it is turned on for the
                // named :firmfilter placeholder, and single quotes are stripped from the value
                // first. With no firm filter nothing is bound, and the text built then has no
                // :firmfilter.
                if (!string.IsNullOrEmpty(tcFirmfilter))
                {
                    loldclasslibrary.moDataadapter.SelectCommand.BindByName = true;
                    loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("firmfilter", tcFirmfilter.Replace("'", ""));
                }
                loldclasslibrary.moDataadapter.Fill(lsTable);

                // An empty result counts as a failure: the connection is closed and the message
                // comes from resource 55115. No file exists yet, because files are opened only
                // after this check.
                if (lsTable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    loldclasslibrary.gcErrormessage = Ldcommon.ldResourceString.FetchResource(55115);

                    tblFilename = null;
                    return null;
                }

                #region

                // The first file is opened from row 0 before the loop, so the loop's first pass
                // sees the same code and writes into it. Each file is named path, backslash, new
                // client code, underscore, tcFilename: path C:\out, code A1 and tcFilename map.txt
                // give C:\out\A1_map.txt.
                lcFilename = Convert.ToString(lsTable.Rows[0]["cNewclientcode"]);
                outputfilename = lcPath + @"\" + Convert.ToString(lsTable.Rows[0]["cNewclientcode"]) + @"_" + tcFilename;

                // StreamWriter with a path creates the file or overwrites an existing one, so a
                // rerun replaces earlier output of the same name.
                lswriter = new StreamWriter(outputfilename);

                // Adds one tblFilename row per file at the moment the file is opened, with
                // nfilecnt set to 0.
                lstbFilename = tblFilename.NewRow();
                lstbFilename["cFilename"] = outputfilename;
                lstbFilename["nfilecnt"] = 0;
                tblFilename.Rows.Add(lstbFilename);

                // Runs over every row. Because the rows are in cNewclientcode order, each change
                // of code closes the current file and opens the next; if a code came back after a
                // different one, its file would be reopened and overwritten.
                for (lncntr = 0; lncntr <= lsTable.Rows.Count - 1; lncntr++)
                {
                    if (lcFilename != Convert.ToString(lsTable.Rows[lncntr]["cNewclientcode"]))
                    {
                        if (lswriter != null)
                        {
                            lswriter.Close();
                        }

                        lcFilename = Convert.ToString(lsTable.Rows[lncntr]["cNewclientcode"]);
                        outputfilename = lcPath + @"\" + Convert.ToString(lsTable.Rows[lncntr]["cNewclientcode"]) + @"_" + tcFilename;
                        lswriter = new StreamWriter(outputfilename);

                        lstbFilename = tblFilename.NewRow();
                        lstbFilename["cFilename"] = outputfilename;
                        lstbFilename["nfilecnt"] = 0;
                        tblFilename.Rows.Add(lstbFilename);
                    }

                    // A row with a non-blank main phone number writes one line: the trimmed mapped
                    // service provider code, the character with code 254 as a separator, then the
                    // trimmed number. For example, D01 and 5551234 give D01, the separator, then
                    // 5551234. Rows without a phone number write nothing but still stay in the
                    // returned table.
                    if (!string.IsNullOrEmpty(Convert.ToString(lsTable.Rows[lncntr]["vcPhoneno"]).Trim()))
                    {
                        lswriter.WriteLine(lsTable.Rows[lncntr]["vcsvcprv_after"].ToString().Trim() + (char)254 + lsTable.Rows[lncntr]["vcPhoneno"].ToString().Trim());
                    }

                    if (Convert.ToString(lsTable.Rows[lncntr]["vcPhoneno"]).Trim() != Convert.ToString(lsTable.Rows[lncntr]["vcoffphoneno"]).Trim())
                    {
                        if (!string.IsNullOrEmpty(Convert.ToString(lsTable.Rows[lncntr]["vcoffphoneno"]).Trim()))
                        {
                            lswriter.WriteLine(lsTable.Rows[lncntr]["vcsvcprv_after"].ToString().Trim() + (char)254 + lsTable.Rows[lncntr]["vcoffphoneno"].ToString().Trim());
                        }
                    }
                }

                // Closing the writer flushes the buffered text of the last file to disk.
                if (lswriter != null)
                {
                    lswriter.Close();
                }

                // On success gcErrormessage carries a summary rather than an error: 12 rows give
                // "Total Order Records ->   12". The count is of query rows, not of lines written.
                loldclasslibrary.gcErrormessage = "Total Order Records ->   " + lsTable.Rows.Count.ToString();

                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                #endregion
                // The caller gets the full query table with all its columns, not only what was
                // written to the files.
                return lsTable;
            }
            catch (System.Exception ex)
            {
                Int32 lnLinenumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @"lnx"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @"lnx").Index > 0)
                    {
                        lnLinenumber = System.Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@"lnx", 0) + 6));
                    }
                }

                // The message joins the exception text with the current method's name, found by
                // reflection. The log call records the firm number, the user id and lcmysql, which
                // holds the last SQL text built, or the empty string if the failure came before
                // any query was built.
                loldclasslibrary.gcErrormessage = "Class >>  " + ex.Message + Environment.NewLine + "Error in Method >>  " + MethodBase.GetCurrentMethod().Name + " line " + lnLinenumber;
                loldclasslibrary.WriteToErrorLog(@"bold/boltfreectl.cs", ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcmysql);

                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                // Closes any file still open so that its handle is released. Files already written
                // stay on disk, although tblFilename comes back null and the caller is not given
                // their names.
                if (lswriter != null)
                {
                    lswriter.Close();
                }

                // Both outputs are null on failure, as on the other failure returns.
                tblFilename = null;
                lsTable = null;
                return null;
            }

        }

    }
}
