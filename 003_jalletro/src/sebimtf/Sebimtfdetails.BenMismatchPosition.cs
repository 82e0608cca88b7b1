/*
 * Builds and runs one Oracle query that lists MTF customer holdings with client, address, tax,
 * sub-broker and folio details, and returns the rows as a DataTable. The connection, branch
 * settings, filter flags, error text and data adapter all live on the shared loLdcommon object.
 * The caller must open loLdcommon.gcConn first. The method closes it on every exit after that
 * first check, so each later call needs it reopened. Any failure, including an empty result,
 * returns null and leaves the reason in gcErrormessage. Unexpected exceptions are also written to
 * the error log together with the SQL text.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using OracleClient = Oracle.ManagedDataAccess.Client;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security;
using System.Reflection;

namespace sebimtf
{
    public partial class Sebimtfdetails
    {
        /// <summary>
        /// This function get list of  customer not filled client benifical details
        /// </summary>
        /// 
        /// <param name="loLdcommon">Object of ldclasslibrary.ldclasslibrary</param>
        /// <param name="tdTransactiondate">Transactiondate for which  customer details are sent</param>
        /// <param name="tdDematdate">Demat cut of date</param>
        /// <returns>datatable of mtf families details </returns>

        public DataTable Sebimtfbenmistmatchposition(Ldcommon.ldclasslibrary loLdcommon, DateTime tdTransactiondate, DateTime tdDematdate)
        {
            string lcSql = string.Empty;
            DataTable loDatatable = new DataTable();
            string lcSubbranchcode = string.Empty;
            string lcBranchcode = string.Empty;
            int i;
            int lnLinno = 0;
            try
            {
                // A connection that is not open is rejected at once, and this is the only early
                // exit that does not try to close it.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection not open";
                    return null;
                }

                // The process is rejected only when a 32-bit process runs on a 64-bit operating
                // system. On a 32-bit OS, and in any 64-bit process, execution continues.
                if (System.Environment.Is64BitOperatingSystem)
                {
                    if (!System.Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "This utility not support on Inetgics V7.7.3 build 1003,Please contact Northwind Support..!";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }
                // The demat date must be strictly later than the transaction date, so equal dates
                // are rejected too. For example, transaction 01-Apr with demat 01-Apr returns
                // null.
                if (tdDematdate <= tdTransactiondate)
                {
                    loLdcommon.gcErrormessage = "Transactiondate(" + tdTransactiondate.ToString() + ") always less than Dematdate(" + tdDematdate.ToString();
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                lcSubbranchcode = string.Empty;
                lcBranchcode = string.Empty;

                // Branch filtering applies only when gcBranchid starts with "1" and is not exactly
                // "11". For example, "12" is filtered, while "11" or "21" leave both filter
                // strings empty, so the query spans all clients.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "1")
                {
                    if (loLdcommon.gcBranchid != "11")
                    {
                        // When gnSubho is 1, the broker filter becomes an IN list built from
                        // gaSubbranchho, and the extra sub-branch filter may be added. Otherwise a
                        // single equality on gcBranchcode is used and no sub-branch filter is
                        // built.
                        if (loLdcommon.gnSubho == 1)
                        {
                            lcBranchcode = " And Client.Broker IN ( ";
                            // The first entry is always taken. The loop then stops at the first
                            // blank entry that follows, so the array is read as a list padded with
                            // blanks. For example, {"A","B"," "} gives " And Client.Broker IN (
                            // 'A','B' ) ".
                            for (i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                            {
                                lcBranchcode = lcBranchcode + "'" + EscapeSqlLiteral(loLdcommon.gaSubbranchho[i]) + "',";
                                if ((i + 1) <= (loLdcommon.gaSubbranchho.Length - 1))
                                {
                                    if (loLdcommon.gaSubbranchho[(i + 1)].Trim() == string.Empty)
                                    {
                                        break;
                                    }
                                }
                            }
                            // Drops the comma left after the last quoted value before closing the
                            // parenthesis.
                            lcBranchcode = lcBranchcode.TrimEnd(',') + " ) ";
                            // The sub-branch clause is added only if at least one of the seven
                            // filter flags is 1. With none set, lcSubbranchcode stays empty.
                            if ((loLdcommon.gnFamilyfilter == 1) || (loLdcommon.gnSubFamilyfilter == 1) || (loLdcommon.gnDealerfilter == 1)
                                || (loLdcommon.gnTeamleaderfilter == 1) || (loLdcommon.gnIntroducerfilter == 1) || (loLdcommon.gnRelationshipfilter == 1) || (loLdcommon.gnCurDealerfilter == 1))
                            {
                                i = 0;
                                lcSubbranchcode += " And( ";
                                i = 0;
                                // Each code in gaSubbranchcode becomes one OR term. The loop stops
                                // early at the first blank entry after the current one, exactly as
                                // the broker loop does.
                                for (i = 0; i <= (loLdcommon.gaSubbranchcode.Length - 1); i++)
                                {
                                    // Only one column is used for every term, picked by the first
                                    // flag that is set, in this order: family, sub-family, dealer,
                                    // current dealer, team leader, introducer. If none of these is
                                    // set, relation id is used.
                                    if (loLdcommon.gnFamilyfilter == 1)//Family
                                    {
                                        lcSubbranchcode = lcSubbranchcode + " OrgBranch ='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[i]) + "' OR";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcSubbranchcode = lcSubbranchcode + " SubOrgBranch ='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[i]) + "' OR";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)//Dealer
                                    {
                                        lcSubbranchcode = lcSubbranchcode + " Originator_Code ='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[i]) + "' OR";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)//Current Dealer
                                    {
                                        lcSubbranchcode = lcSubbranchcode + " Group3_Code ='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[i]) + "' OR";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)//Teamleader
                                    {
                                        lcSubbranchcode = lcSubbranchcode + " ManagerID ='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[i]) + "' OR";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)//Referby
                                    {
                                        lcSubbranchcode = lcSubbranchcode + " ReferBy ='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[i]) + "' OR";
                                    }
                                    else
                                    {
                                        // Reached when only gnRelationshipfilter among the checked
                                        // flags is set, since the outer condition guarantees at
                                        // least one flag is 1.
                                        lcSubbranchcode = lcSubbranchcode + " Relationid ='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[i]) + "' OR";
                                    }

                                    if ((i + 1) <= (loLdcommon.gaSubbranchcode.Length - 1))
                                    {
                                        if (loLdcommon.gaSubbranchcode[(i + 1)].Trim() == string.Empty)
                                        {
                                            break;
                                        }
                                    }
                                }
                                // Closing with "1=0" absorbs the trailing OR without changing the
                                // result. For example, codes {"X","Y",""} with the family flag
                                // give " And(  OrgBranch ='X' OR OrgBranch ='Y' OR 1=0 )".
                                lcSubbranchcode = lcSubbranchcode + " 1=0 )";
                            }
                        }
                        else
                        {
                            lcBranchcode = " And Client.Broker='" + EscapeSqlLiteral(loLdcommon.gcBranchcode) + "'";
                        }
                    }
                }

                lcSql = string.Empty;
                lcSql = lcSql + " SELECT ";
                lcSql = lcSql + "       s.visaroutemaster_id clientid,";
                lcSql = lcSql + "       s.visaroutemasterboid customeraccountnumber,";
                lcSql = lcSql + "       b.company_name customername,";
                lcSql = lcSql + "       i.contactdtls_add_line_1 clientaddressline1,";
                lcSql = lcSql + "       i.contactdtls_add_line_2 clientaddressline2,";
                lcSql = lcSql + "       i.contactdtls_add_line_3 clientaddressline3,";
                lcSql = lcSql + "       u.geo_zip_code pincode,";
                lcSql = lcSql + "       u.geo_city city,";
                lcSql = lcSql + "       u.geo_state state,";
                lcSql = lcSql + "       u.geo_country country,";
                lcSql = lcSql + "       SUBSTR(n.contrpersonal_dob, 1, 10) dob,";
                lcSql = lcSql + "       'N' constitutionalaccount,";
                lcSql = lcSql + "       n.contrpersonal_resi_phone residencephone,";
                lcSql = lcSql + "       n.contrpersonal_mobile mobilenumber,";
                lcSql = lcSql + "       n.contrpersonal_fax faxnumber,";
                lcSql = lcSql + "       n.contrpersonal_email emailid,";
                lcSql = lcSql + "       a.accountdetails_opening_date openingdate,";
                lcSql = lcSql + "       g.contrctrel_status_code categorycode,";
                lcSql = lcSql + "       f.ctrnhldrpan_value taxid,";
                lcSql = lcSql + "       f.ctrnhldrpan_pan_detail panaccount,";
                lcSql = lcSql + "       '100' visaid,";
                lcSql = lcSql + "       'Commitment' visaname,";
                lcSql = lcSql + "       'N' introducertype,";
                lcSql = lcSql + "       s.visaroutemasterboid oldaccountnumber,";
                lcSql = lcSql + "       h.relshipmgr_code brokerid,";
                lcSql = lcSql + "       h.relshipmgr_code sbrokerid,";
                lcSql = lcSql + "       j.contactdtls_add_line_1 SubBrokerResidentialAddressLine1,";
                lcSql = lcSql + "       j.contactdtls_add_line_2 SubBrokerResidentialAddressLine2,";
                lcSql = lcSql + "       j.contactdtls_add_line_3 SubBrokerResidentialAddressLine3,";
                lcSql = lcSql + "       j.geo_city SubBrokerResidentialCity,";
                lcSql = lcSql + "       j.geo_state SubBrokerResidentialState,";
                lcSql = lcSql + "       j.geo_country SubBrokerResidentialCountry,";
                lcSql = lcSql + "       j.geo_zip_code SubBrokerResidentialPincode, ";
                // codeo is the upper-cased relation code of the account's SELF relation that is
                // active today. It falls back to '00' when there is none. If two distinct codes
                // qualify, Oracle raises a single-row subquery error, which ends in the catch
                // block.
                lcSql = lcSql + "       nvl((SELECT DISTINCT upper(t1.custrelation_rel_code)";
                lcSql = lcSql + "          FROM   msajag.custrelation@nsdlmf t1";
                lcSql = lcSql + "         WHERE  to_date(SYSDATE) BETWEEN t1.CUSTRELATION_ADD_DATE AND  t1.CUSTRELATION_END_DATE ";
                lcSql = lcSql + "           AND    upper(t1.custrelation_status_cat) = 'SELF' ";
                        
                lcSql = lcSql + "           AND    t1.custrelation_account = s.visaroutemasterboallid),'00') codeo, ";
                lcSql = lcSql + "       v.savingsac_demat_account_number clientdemataccountnumber,";
                lcSql = lcSql + "       v.savingsac_scrip_id isinno,";
                lcSql = lcSql + "     (SELECT VALUE FROM MSAJAG.SYSPARAMETER@NSDLMF WHERE PARAM_NAME='COMPANY_NAME') amcname,";
                // The branchcode column holds the database server's current time as text, and
                // date1 to date3 hold the raw server time.
                lcSql = lcSql + "       TO_CHAR(sysdate,'DD-MM-YYYY HH24:MI:SS') branchcode,";
                lcSql = lcSql + "       sysdate date1,";
                lcSql = lcSql + "       sysdate date2,";
                // Oracle date arithmetic adds days, so date4 is the server time plus two days.
                lcSql = lcSql + "       sysdate date3, sysdate + 2 date4,";
                lcSql = lcSql + "       'N' introducerresidentialaddress,";
                // The guid and the name are derived separately. 'I' gives SIN/INDIVIDUAL and 'C'
                // gives COR/CORPORATE. Any other value, including null, gives SIN/CORPORATE.
                lcSql = lcSql + "       decode(b.cmpny_peiv_person_type_aod_cat,'I','SIN','C','COR','SIN') categoryguid,  ";
                lcSql = lcSql + "       CASE WHEN b.cmpny_peiv_person_type_aod_cat='I' THEN 'INDIVIDUAL' ELSE 'CORPORATE' END categoryname, ";
                lcSql = lcSql + "       'Y' categoryindicator, ";
                // A null withholding category is looked up as '76', and a null occupation code as
                // '01', so these descriptions are null only when the code table has no matching
                // row.
                lcSql = lcSql + "       (select customcodes_enum_desc from msajag.customcodes@nsdlmf where customcodes_control_code='WIDTHO' AND CUSTOMCODES_INTERNAL_CODE = (case when A.CMPNY_PIV_WIDTHO_CAT IS NULL THEN '76' ELSE A.CMPNY_PIV_WIDTHO_CAT END)) widthoname, ";
                lcSql = lcSql + "       (select customcodes_enum_desc from msajag.customcodes@nsdlmf where customcodes_control_code='OCCUPATION' AND CUSTOMCODES_INTERNAL_CODE = COALESCE(n.contrpersonal_occupation_code,'01')) occupationname, ";
                // For a non-null client reference, the first two characters of the group code pick
                // a group name among category-15 groups. That name is then mapped back to its
                // group code. A null reference yields '11'.
                lcSql = lcSql + "       case when C.CLIENT_REFNO IS NULL then TO_CHAR('11')  else TO_CHAR((select distinct GROUPS_GROUP_CODE from msajag.groups@NSDLMF where GROUPS_GROUP_NAME =(select distinct GROUPS_GROUP_NAME from msajag.groups@NSDLMF where GROUPS_CONCERNED_SBS_CAT = '15' and  GROUPS_GROUP_CODE = substr(C.CLI_CENT_GROUP_CODE,1,2)))) end AS clienttype, ";
                lcSql = lcSql + "       '' AS subbranchcode, ";
                lcSql = lcSql + "       c.account_group contractrelationid, ";
                lcSql = lcSql + "       c.client_std_mnemonic CurrentDealer,";
                lcSql = lcSql + "       (Select client_std_mnemonic From msajag.client_mstr@NSDLMF Where client_refno = c.cli_pivot_refno) Introducer,";
                lcSql = lcSql + "  '' refer,nvl(l.contrpersonal_email,'')Uccutoffemail,nvl(l.contrpersonal_mobile,'')UccutoffMobile";
                lcSql = lcSql + "  ,(SELECT valval_value";
                lcSql = lcSql + "          FROM   msajag.scrvalassetwise@nsdlmf";
                lcSql = lcSql + "         WHERE  valval_code_value_code = 'NATIONALITY'";
                lcSql = lcSql + "           AND    valval_isin = v.savingsac_scrip_id";
                // The effective date used is the latest one for NATIONALITY across all ISINs, not
                // per ISIN. A holding whose ISIN has no row on that date gets a null Nationality,
                // and rownum<2 keeps at most one row.
                lcSql = lcSql + "           AND    valval_effectfrom = (SELECT MAX(valval_effectfrom) FROM msajag.scrvalassetwise@nsdlmf WHERE valval_code_value_code = 'NATIONALITY') and rownum<2 ) Nationality, ";
                // Inside these subqueries, alias n means voluntary_transaction and shadows the
                // outer person-details n, while a still refers to the outer account table A.
                // demat_request_cell has no @nsdlmf link, so it resolves in the connected schema.
                // ESCAPE '~' makes the pattern match a subtype that is exactly the percent sign.
                // If no transaction dated on or before :xTransdatefrom matches, the account's own
                // folio number is used.
                lcSql = lcSql + " trim(to_char(COALESCE((SELECT COALESCE(o.cellinformation_mf_folio,a.savingsac_mf_folionmbr) FROM cdsl.voluntary_transaction@nsdlmf n, cdsl.demat_request_cell o WHERE n.vtd_dp_id = o.cellinformation_dp_id AND n.vtd_client_id = o.cellinformation_client_id AND n.vtd_demat_id = o.cellinformation_demat_id AND n.vtd_folio_no = a.savingsac_mf_folionmbr AND n.vtd_scheme_code = a.savingsac_mf_scheme_code AND n.COM_CREATION_DATE <= :xTransdatefrom AND n.vtd_created_by LIKE '%UCCCUTOFF%' AND n.vtd_txn_type = 'DEMAT' AND n.VTD_TXN_SUB_TYPE LIKE '~%' ESCAPE '~' AND rownum < 2),a.savingsac_mf_folionmbr) )) AS FOLIO_NO,";
                // The same lookup runs without the type and subtype filters and returns the
                // transaction's creation date. When nothing matches, it falls back to the current
                // server date, formatted DD-MM-YYYY.
                lcSql = lcSql + "  to_char(COALESCE((SELECT n.COM_CREATION_DATE FROM cdsl.voluntary_transaction@nsdlmf n, cdsl.demat_request_cell o WHERE n.vtd_dp_id = o.cellinformation_dp_id AND n.vtd_client_id = o.cellinformation_client_id AND n.vtd_demat_id = o.cellinformation_demat_id AND n.vtd_folio_no = a.savingsac_mf_folionmbr AND n.vtd_scheme_code = a.savingsac_mf_scheme_code AND n.COM_CREATION_DATE <= :xTransdatefrom AND n.vtd_created_by LIKE '%UCCCUTOFF%' AND rownum < 2),sysdate),'DD-MM-YYYY') BO_OPN_DT,";
                lcSql = lcSql + "       a.savingsac_no_of_units";
                // All of these are comma joins across the nsdlmf database link, restricted by the
                // WHERE conditions. Any table without a matching row removes the holding from the
                // result.
                lcSql = lcSql + "  FROM   mf.amccontractmaster@nsdlmf s,";
                lcSql = lcSql + "         msajag.client_mstr@nsdlmf           b,";
                lcSql = lcSql + "         mf.amcpersondetails@nsdlmf     n,";
                lcSql = lcSql + "         mf.amccontractrelationship@nsdlmf     g,";
                lcSql = lcSql + "         msajag.contact_dtls@nsdlmf         i,";
                lcSql = lcSql + "         msajag.client_tax_dtls@nsdlmf      f,";
                lcSql = lcSql + "         msajag.client_brkg_dtls@nsdlmf      h,";
                // k and j are second copies of the relationship and contact tables. They resolve
                // the related customer whose address fills the SubBroker columns, while g and i
                // serve the account holder.
                lcSql = lcSql + "         mf.amccontractrelationship@nsdlmf     k,";
                lcSql = lcSql + "         msajag.contact_dtls@nsdlmf         j,";
                lcSql = lcSql + "         msajag.geography@nsdlmf            u,";
                lcSql = lcSql + "         mf.amcperson_dtls@nsdlmf           l,";
                lcSql = lcSql + "         cdsl.client_mstr@nsdlmf            c,";
                lcSql = lcSql + "         msajag.isin_mstr@NSDLMF v,";
                lcSql = lcSql + "         MF.AMCMASTERACCOUNTDETAILS@NSDLMF A";
                lcSql = lcSql + "";
                lcSql = lcSql + " WHERE S.VISAROUTEMASTER_ID=A.VISAROUTEMASTERCD AND S.VISAROUTEMASTERBOALLID=A.VISAROUTEMASTERBOALLID AND A.ISIN_CD=v.isin_cd AND c.client_refno = s.visaroutemaster_id";
                // Holdings are filtered by today's server date, not by tdTransactiondate. Only
                // savings records whose start-to-end range covers today, on ISINs whose status is
                // not '5', are kept.
                lcSql = lcSql + "   AND    v.isin_status <> '5' AND    to_date(trunc(SYSDATE)) BETWEEN a.savingsac_start_date AND a.savingsac_end_date ";
                // nvl turns a null relation type into a space, so rows with no type are kept and
                // only 'JH' is excluded.
                lcSql = lcSql + "   AND    nvl(k.contrctrel_type_code,' ') <> 'JH'";
                lcSql = lcSql + "   AND    s.visaroutemasterboallid = g.contrctrel_visaroutemasterboallid";
                lcSql = lcSql + "   AND    s.visaroutemaster_id = g.contrctrel_visaroutemaster_id";
                lcSql = lcSql + "   AND    n.amcperdtls_visaroutemaster_id = s.visaroutemaster_id";
                lcSql = lcSql + "   AND    n.amcperdtls_boallid = s.visaroutemasterboallid";
                lcSql = lcSql + "   AND    n.amcperdtls_type IN ('6', 'H')";
                lcSql = lcSql + "   AND    to_date(trunc(SYSDATE)) BETWEEN n.amcperdtls_effect_from AND n.amcperdtls_effect_to";
                lcSql = lcSql + "   AND    l.amcprsdl_amccper_dtls_id = n.amcperdtls_dtls_id";
                lcSql = lcSql + "   AND    b.client_refno = n.amcperdtls_custorg_refno";
                lcSql = lcSql + "   AND    i.contactdtls_product_type = '99'";
                lcSql = lcSql + "   AND    i.contactdtls_cust_refno = n.amcperdtls_custorg_refno";
                lcSql = lcSql + "   AND    h.cli_brkg_product_type = '99'";
                lcSql = lcSql + "   AND    i.contactdtls_zip_code = u.geo_zip_code";
                lcSql = lcSql + "   AND    c.client_refno = h.cli_brkg_client_refno";
                lcSql = lcSql + "   AND    f.ctrhldr_product_type  = '99'";
                lcSql = lcSql + "   AND    k.contrctrel_cust_refno = n.amcperdtls_custorg_refno";
                lcSql = lcSql + "   AND    k.contrctrel_status_cat = '8'";
                lcSql = lcSql + "   AND    j.contactdtls_product_type = '99'";
                lcSql = lcSql + "   AND    j.contactdtls_cust_refno = k.contrctrel_rel_cust_refno";
                lcSql = lcSql + "   AND    j.contactdtls_zip_code = k.contrctrel_zip_code";
                lcSql = lcSql + "   AND    S.VISAROUTEMASTERBOALLID = A.VISAROUTEMASTERBOALLID";
                lcSql = lcSql + "   AND    S.VISAROUTEMASTER_ID=A.VISAROUTEMASTERCD";
                lcSql = lcSql + "   AND    c.client_refno = g.contrctrel_cust_refno";
                lcSql = lcSql + "   AND    f.ctrnhldr_pan_ctgry = '37'";
                lcSql = lcSql + "   AND    c.client_refno = f.ctrnhldr_client_refno";
                // The branch and sub-branch filters are appended last. Each is an empty string
                // when its conditions above did not apply.
                lcSql = lcSql + lcBranchcode;
                lcSql = lcSql + lcSubbranchcode;
                // Rows come out grouped by dealer mnemonic, then account number, then the
                // brokerage mnemonic.
                lcSql = lcSql + " order by c.CLIENT_STD_MNEMONIC,A.VISAROUTEMASTERBOID,c.CWBRKG_MNEMONIC";

                OracleClient.OracleDataAdapter mydataadapt = new OracleClient.OracleDataAdapter(lcSql, loLdcommon.gcConn);
                // Both folio subqueries use :xTransdatefrom. Binding by name lets the one
                // parameter added below fill both places, while ODP.NET's default positional
                // binding would expect one parameter per placeholder.
                mydataadapt.SelectCommand.BindByName = true;
                mydataadapt.SelectCommand.Parameters.Add("xTransdatefrom", OracleClient.OracleDbType.Date).Value = tdTransactiondate;
                // The adapter is kept on loLdcommon, so the caller can still reach its command
                // after this method returns.
                loLdcommon.moDataadapter = mydataadapt;

                int lnRecords = mydataadapt.Fill(loDatatable);
                // An empty result is reported as null with "No records found". Callers tell it
                // apart from real errors only by the message text.
                if (loDatatable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No records found";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // The connection is closed even on success, so the returned DataTable is the only
                // result the caller keeps.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return loDatatable;
            }
            catch (Exception loException)
            {
                lnLinno = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(loException.StackTrace, "line [0-9]"))
                {
                    if (Microsoft.VisualBasic.Conversion.Val((System.Text.RegularExpressions.Regex.Match(loException.StackTrace, "line [0-9]")).Index) > 0)
                    {
                        lnLinno = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(loException.StackTrace, "line ([0-9]+)").Groups[1].Value);
                    }
                }
                // The message combines the exception text, this method's name and the parsed line
                // number. It is stored before the connection is closed and the log is written.
                loLdcommon.gcErrormessage = "Error: " + loException.Message + System.Environment.NewLine + "Error in Prog:" + MethodBase.GetCurrentMethod().Name + " At Line No." + lnLinno;
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The log entry includes lcSql, which holds whatever SQL had been built when the
                // exception occurred, and may be empty if it was thrown before the query was
                // assembled.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, loException.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSql);
                return null;

            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal. For example,
        /// O'Neil becomes O''Neil. A null input returns null, which string concatenation treats as
        /// empty, producing ''.
        /// </summary>
        private static string EscapeSqlLiteral(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
