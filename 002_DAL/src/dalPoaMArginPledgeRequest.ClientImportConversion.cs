/*
 * Builds one large collateral table from Oracle master data and up to three pipe-delimited input
 * files, writes it out as one or more XML files, and returns a table that lists the file paths
 * written. Control runs straight through a single method: guard checks first, then lookup queries
 * on the caller's open connection, then one pass per input file that adds or tags rows, then
 * splitting into chunks of at most 25,000 rows and writing each chunk to disk. All queries share
 * the connection and the data adapter held on the ldclasslibrary object, and the adapter is
 * replaced for every query. On a failed guard or any exception the method sets gcErrormessage,
 * closes the connection if it is open, and returns null, so callers must check for null and read
 * that message.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using Ldcommon;
using System.IO;
using System.Reflection;
using System.Linq;

namespace DAL
{
    public partial class dalPoaMArginPledgeRequest : DalDispose
    {
        /// <summary>
        /// Returns a table whose added rows hold the full path of each XML file in CTM_FILENAME, or
        /// null when a guard fails or an exception is caught; in both null cases gcErrormessage
        /// explains why. tcFilePath is the folder for the XML output. The caller must open
        /// loLdcommon.gcConn first, because the method never opens it. On most exits it closes the
        /// connection, so the caller must reopen it before any further database work.
        /// </summary>
        public DataTable FileconversionforClientImport(Ldcommon.ldclasslibrary loLdcommon, string tcExchange, string tcNSEFile, string tcBSEFile, string tcCSVFile, string tcFilePath)
        {
            // Each query overwrites this one string before it runs. The catch block logs whatever
            // it holds at that moment, so the logged SQL is the last query assigned before the
            // failure.
            string sql = string.Empty;
            int Rec = 0;
            bool Savecommit = false;

            // Filled only when the NSE file exists. The NSE pass reads it by exchange value to
            // fill EXCHANGEMAPPINGID and NSETURNOVER.
            System.Data.DataTable dtfundCategory = new System.Data.DataTable();
            // Filled only when the NSE file exists, from the security master. The NSE pass reads
            // it by symbol to fill CMGRIDFNO and CLASSID.
            System.Data.DataTable dtNseSecClass = new System.Data.DataTable();
            // Holds the wallet-to-account mapping. Both the NSE pass and the BSE pass read it by
            // account number to fill CWIDMEMBERCODE.
            System.Data.DataTable dtSubBroker = new System.Data.DataTable();
            // Filled from the firm's member table. The NSE and BSE passes filter it on
            // CD_CLASSNAME and CD_FUCATEGORY to pick a FUNDNAMEID.
            System.Data.DataTable dtBenF = new System.Data.DataTable();
            OracleTransaction Myplaccttrans = null;

            OracleCommand odcmd = loLdcommon.gcConn.CreateCommand();
            try
            {
                // The method needs a connection that is already open and does not try to open one.
                // Any state other than Open ends the call here with null and a message. The
                // connection is not closed on this path.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Database Connection is Not Open. So Check Database Connection !";
                    return null;
                }

                // This rejects only a 32-bit process running on a 64-bit OS. A 64-bit process
                // passes, and so does any process on a 32-bit OS. The connection is closed before
                // returning because the caller opened it and no later step would close it.
                if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "Your IIS is running in 32 bit mode. Please run IIS in 64 bit";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // The call continues when at least one of the three paths names an existing file.
                // File.Exists returns false for null or empty paths, so callers may pass null for
                // inputs they do not have. For example, NSE missing, BSE missing and CSV present
                // still goes ahead, and only the CSV pass runs.
                if (System.IO.File.Exists(tcNSEFile) == false && System.IO.File.Exists(tcBSEFile) == false && System.IO.File.Exists(tcCSVFile) == false)
                {
                    loLdcommon.gcErrormessage = "File Not Found. NSE File Name : " + tcNSEFile + " BSE File Name: " + tcBSEFile + "";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                if (string.IsNullOrWhiteSpace(tcNSEFile) && string.IsNullOrWhiteSpace(tcBSEFile) && string.IsNullOrWhiteSpace(tcCSVFile))
                {
                    loLdcommon.gcErrormessage = "File Not Found. NSE File Name : " + tcNSEFile + " BSE File Name: " + tcBSEFile + "  tcCSVFile File Name: ";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }


                // Reset so that the += appends below build the collateral query from an empty
                // string.
                sql = string.Empty;

                //collaterals
                System.Data.DataTable dtCollType = new System.Data.DataTable();

                // First branch of a UNION over the instrument master. MSYMBOLSERIES is split at
                // its first '-': the part before goes to CMLOTORBOARDLTYPE and the part after goes
                // to CMLOTORBOARDNO. For example 'A-12' gives 'A' and '12', while a value with no
                // dash is copied whole into both. Because this is the first SELECT of the union,
                // its column names set the schema of dtCollType for every later step.
                sql += " SELECT 0 AS CMGRIDFNO,MFISINNO AS CMISINNO,MFUNDCAT AS CMCATEGORY, MNSESECURITY AS CMNSESYMBOL,MBSESECURITY AS CMSCRIP,MSECTORCD AS CMSECTORCODE , HCM_NAME AS CMSECURITYNAME, MFISINNO AS CMSETTISIN,MFISINNO AS CMISINNO,MAIN.MFUNDCAT AS CMSECCATEGORY,";
                sql += " MAIN.MFUNDSEC AS CMSECGROUP, MAIN.MBSESECURITY AS CMSYMBOL,MFISINNO AS CMNSEISIN,MFISINNO AS CMBSEISIN,MAIN.MFUNDCAT AS CMSDFBROKERCODE,";
                sql += " MAIN.MFUNDCAT AS CMDEPSLIPNO,  MAIN.MEFFEXMIC AS CMEXCHANGECODE, (CASE WHEN INSTR(MSYMBOLSERIES, '-') >0 THEN SUBSTR(MSYMBOLSERIES, 1, INSTR(MSYMBOLSERIES, '-')-1) ELSE MSYMBOLSERIES END)CMLOTORBOARDLTYPE,";
                sql += " (CASE WHEN INSTR(MSYMBOLSERIES, '-') >0 THEN SUBSTR(MSYMBOLSERIES, INSTR(MSYMBOLSERIES, '-')+1) ELSE MSYMBOLSERIES END)CMLOTORBOARDNO,";
                sql += " (CASE WHEN INSTR(MSYMBOL_CAPTICAP, '-') >0 THEN SUBSTR(MSYMBOL_CAPTICAP, 1, INSTR(MSYMBOL_CAPTICAP, '-')-1) ELSE MSYMBOL_CAPTICAP END)CMCAPITILACODE,";
                sql += " MAIN.MFUNDSEC AS CMCLASS, HCM_MAIN_INDEX AS CMMAININDEX,MAIN.MFUNDSEC AS CMINSTNAME,  MAIN.MFUNDCAT AS CMORDERNUMBER,  MNSERATING AS CMCALLRATING , MBSERATING AS CMPUTRATING,";
                // Calls a database function once per row, passing both security codes, the series
                // and fixed segment and exchange arguments. Its result becomes CMNSENORMALQTYPER.
                sql += " fun_NSEEQSE_NORMAL_MAXQTY(MAIN.MNSESECURITY,MAIN.MBSESECURITY, MSYMBOLSERIES, 'DY2EQ', 'NSE') AS CMNSENORMALQTYPER, ";
                sql += " 0 AS CMNSEGSECDATAQTY,  0 AS CMNSEMSECDATAQTY, 0 AS CMBSEFQSECDATAQTY,  0 AS CMBSEGSECDATAQTY, 0 AS CMBSEMSECDATAQTY,";
                // The firm number is concatenated straight into the SQL text as a string literal.
                // It fills several ID columns in both branches of the union.
                sql += " 0 AS CMBSEABPERCENTAGE, '" + loLdcommon.gcFirmnumber + "' AS CMDPCMID, '" + loLdcommon.gcFirmnumber + "' AS CMFIRMID,";
                sql += " 0 AS CMCENTERCODE,MAIN.MFUNDCAT AS CMWIDCAT,0 AS CMINSTTYPE, (CASE WHEN instr(MSYMBOLSERIES,'-') > 0 THEN SUBSTR(MSYMBOLSERIES,1, INSTR(MSYMBOLSERIES,'-')-1) END)CMDIRECTINSTTYPE, HCM_NCS_CODE AS CMNCSGENERALCODE,";
                // Any MACRANGE value that contains 'Ungraded' is reported as 'Unrated'; all other
                // values pass through unchanged. The second branch applies the same rule.
                sql += " '' AS CMSTATUS,'' AS CMSUBSTATUS, '" + loLdcommon.gcFirmnumber + "' AS CMINSERTBY, (CASE WHEN instr(MACRANGE,'Ungraded') > 0 THEN 'Unrated' ELSE MACRANGE END) AS CMBOARDLOTTYPE, '0' AS MID,HCM_NSE_CM_SERIES AS CMNSECMSERIES,HCM_NSE_FM_SERIES	AS CMNSEFMSERIES,HCM_NSE_CD_SERIES	AS CMNSECDSERIES,";
                sql += " HCM_NSE_WM_SERIES AS CMNSEWMSERIES,HCM_BSE_CM_SERIES AS CMBSECMSERIES,HCM_BSE_M_SERIES AS CMBSEMSERIES,HCM_BSE_FQ_SERIES AS CMBSEFQSERIES,HCM_BSE_R_SERIES as CMBSERSERIES,HCM_BSE_B_SERIES AS CMBSEBSERIES,HCM_BSE_Z_SERIES AS CMBSEZSERIES,HCM_LPNOSECURITY AS CMLPNOSECURITY,HCM_LPCHANGESECURITY AS CMLPCHANGESECURITY,HCM_LPCOST AS CMLPCOST,HCM_LPPRODID AS CMLPPRODID,HCM_LPGUARID AS CMLPGUARID,HCM_LPSETID AS CMLPSETID,HCM_NSECD AS CMNSECDID,HCM_NSECD1 AS CMNSECD,HCM_NSECD2 AS CMNSECDIND ,HCM_MANUAL_FREEZE AS CMMANUALFREEZE,HCM_MULTIPLIER AS CMMULTIPLIER,HCM_NSE_MW_RLSQ AS CMNSEMWPSLRELEASEQTY,HCM_RGS_PLEDGE_ELIGIBLE_QTY AS CMRGSELIGIBLEQTY,HCM_RGS_RELEASE_ELIGIBLE_QTY AS CMRGSRELEASEQTY,HCM_NSE_SQUARE_OFF_QTY AS CMNSESLBQTY,HCM_BSE_SQUARE_OFF_QTY	AS CMBSESLBQTY,HCM_NSECOLLATRATE AS CMNSECOLATTRATE,HCM_NSENORISKRATE AS CMNSENORISKRATE, MAIN.MFUNDSEC AS CMFSCLCLASS, '0' AS CMINSTNALMID,MAIN.MFUNDSEC AS CMNSSM, '" + loLdcommon.gcFirmnumber + "' AS  CMSEGMENTID,  '" + loLdcommon.gcFirmnumber + "' AS CMFILLER,HCM_MODULES AS CMMODULES,HCM_MANUAL_FREEZE AS CMMANUALFREEZE,HCM_NSENOSALERATE AS CMNSENOSALERATE,HCM_FACEVALUE AS CMFACEVALUE,HCM_NSEISIN AS CMISINNO,HCM_AUTOFREEZE AS CMAUTOFREEZE,HCM_NSE_MARGINPLEDGE AS CMNSEMARGINPLEDGE,HCM_NSE_MARGINRELEASE AS CMNSEMARGINRELEASE,HCM_NSE_TIP_PLEDGE AS CMNSETIPPLEDGE,HCM_NSE_TIP_RELEASE AS CMNSETIPRELEASE,HCM_NSE_POA_PLEDGE AS CMNSEPOAPLEDGE,HCM_NSE_POA_RELEASE AS CMNSEPOARELEASE,HCM_BSE_MARGINPLEDGE AS CMBSEMARGINPLEDGE,HCM_BSE_MARGINRELEASE AS CMBSEMARGINRELEASE,HCM_BSE_TIP_PLEDGE AS CMBSETIPPLEDGE,HCM_BSE_TIP_RELEASE AS CMBSETIPRELEASE,HCM_BSE_POA_PLEDGE AS CMBSEPOAPLEDGE,HCM_BSE_POA_RELEASE AS CMBSEPOARELEASE,MAIN.MFUNDSEC AS CMRGSCATEGORY  ,HCM_RGS_ACTIVE AS CMRGSACTIVE,HCM_RGS_TRADEQTY_ACTIVE AS CMRGSTRADEQTYACT,HCM_RGS_TRADEQTY AS CMRGSTRADEQTY,HCM_BSE_SEC_CODE AS CMBSESEGMENT,HCM_NSECOLLATRATE as CMNSECOLLATERALRATE,HCM_BSECOLLATRATE	as CMBSECOLLATERALRATE,HCM_ADDON AS CMADDONSCRIPS,HCM_ADLROWREQD AS CMDEEMEDCOLLAROWREQUIRED,HCM_NCLRATE AS CMDEEMEDCOLLATERALRATE, ";
                // CMINITIALRATE takes the BSE no-risk rate for rows whose exchange is BSE and the
                // NSE rate for every other row. Start and close dates are fixed at 1 and 99999999
                // on every row.
                sql += " CASE WHEN MAIN.MEFFEXMIC = 'BSE' THEN HCM_BSENORISKRATE ELSE HCM_NSENORISKRATE END  AS CMINITIALRATE, 1 AS CMSTARTDATE ,99999999 AS CMCLOSEDATE, '' AS CMUNDERSATISFICATIONRCA, '' AS CMCLOSINGRATEDATECMS,  '' AS CMSATISFYRCACLOSINGRATE,  '' AS CMLASTRGSDATEBY , 0  AS CMRGSTRADEQTYLOTLOSTQTY, 0 AS  CMRGSRLSBYLOT, 0 AS CMRGSCONBYLOT,  'EQ' AS HCM_DY2SEGMENT";
                // The LEFT JOIN keeps every instrument row, even one with no security-master
                // match. In that case all the HCM_ columns come back null. The join matches on
                // exchange, category, both security codes, series and class, and only
                // security-master rows with exchange 'BSE' and class not equal to 'AB' can match.
                sql += " FROM ALDERIA.MAPPINSTRUMENT MAIN LEFT JOIN LMASCLSAVE.LMEQSMST at2 ON MAIN.MEFFEXMIC= at2.HCM_EXCHANGE AND MAIN.MFUNDCAT = at2.HCM_CATEGORY AND MAIN.MNSESECURITY= at2.HCM_NSYMBOL";
                sql += " AND MAIN.MBSESECURITY= at2.HCM_BSECODE  AND MAIN.MSYMBOLSERIES= at2.HCM_NSE_FM_SERIES  AND MAIN.MFUNDSEC=at2.HCM_CLASS  AND at2.HCM_EXCHANGE = 'BSE' and  at2.HCM_CLASS <> 'AB'";
                // Keeps a row when MBGROUPNA is blank or MBFUNDRELE is non-blank, and then when
                // the series CASE gives 'XX' or the NSE test holds. Traced: an NSE row falls to
                // ELSE 'XX' and passes; a BSE row with series 'BE' returns 'BE' and fails the
                // first test; a BSE row with another series and MFUNDSEC other than 'EQ' also
                // falls to 'XX' and passes.
                sql += " where (NVL(MBGROUPNA, ' ') = ' ' OR NVL(MBFUNDRELE, ' ') <> ' ') and ((case  when MAIN.MEFFEXMIC='BSE' and  MSERIES in('BE','ST','BT','SM') then NVL( MSERIES, 'XX')  when MAIN.MEFFEXMIC = 'BSE' and  MSERIES not in('BE','ST','BT','SM') and  MAIN.MFUNDSEC = 'EQ' then MSERIES else 'XX' end ='XX')  or (( case when MAIN.MEFFEXMIC='NSE'  then NVL( MSERIES, 'XX') end <> 'XX') and (MAIN.MFUNDSEC = at2.HCM_DY2SEGMENT))) ";
                // UNION, not UNION ALL, so the database removes rows that come out identical from
                // both branches. The column list of the second branch must line up by position
                // with the first.
                sql += " union";
                // Second branch of the same master read. Unlike the first, it takes the category
                // from MFUNDSEC, and it adds a CMSERIES column that shows a single space when
                // MSERIES is null.
                sql += " SELECT 0 AS CMGRIDFNO, MFISINNO AS CMISINNO,MAIN.MFUNDSEC AS CMCATEGORY, MNSESECURITY AS CMNSESYMBOL, MBSESECURITY AS CMSCRIP, NVL(MSERIES, ' ') AS CMSERIES,MSECTORCD AS CMSECTORCODE , HCM_NAME  AS CMSECURITYNAME,  MFISINNO AS CMSETTISIN, MFISINNO AS CMISINNO,";
                // The segment code of the joined subquery is mapped: 'DY2FM' becomes 'FB', 'DY2CM'
                // becomes 'EQ', 'DY2CD' becomes 'FC', and any other value passes through. When no
                // subquery row matched, this comes out null.
                sql += " MAIN.MFUNDSEC AS CMSECCATEGORY, (CASE WHEN new.MFUNDSEC='DY2FM'THEN 'FB' WHEN new.MFUNDSEC='DY2CM' THEN 'EQ' WHEN new.MFUNDSEC='DY2CD' THEN 'FC' ELSE new.MFUNDSEC END) AS CMSECGROUP, MBSESECURITY AS CMSYMBOL, MFISINNO AS CMDEBTISIN, NVL(MSERIES, ' ') AS CMSDFBROKERCODE,NVL(MSERIES, ' ') AS CMDEPSLIPNO,  MEFFEXMIC AS CMEXCHANGECODE,NVL(MSERIES, ' ') AS CMLOTORBOARDLTYPE,";
                sql += " NVL(MSERIES, ' ') AS CMLOTORBOARDNO, NVL(MSERIES, ' ') AS CMCAPITILACODE,NVL(MDEBTCLASS, ' ') AS CMCLASS,HCM_MAIN_INDEX AS CMMAININDEX,NVL(MDEBTCLASS, ' ') AS CMINSTNAME,NVL(MDEBTCLASS, ' ') AS CMORDERNUMBER,";
                sql += " NVL(MSERIES, ' ') AS CMCALLRATING, NVL(MSERIES, ' ') AS CMPUTRATING, 0 AS CMNSENORMALQTYPER, 0 AS CMNSEGSECDATAQTY, 0 AS CMNSEMSECDATAQTY,";
                sql += " 0 AS CMBSEFQSECDATAQTY, 0 AS CMBSEGSECDATAQTY, 0 AS CMBSEMSECDATAQTY, 0 AS CMBSEABPERCENTAGE,";
                sql += " '" + loLdcommon.gcFirmnumber + "' AS CMDPCMID,'" + loLdcommon.gcFirmnumber + "' AS CMFIRMID, 0 AS CMCENTERCODE,NVL(MDEBTCLASS, ' ') AS CMWIDCAT,NVL(MDEBTCLASS, ' ') AS CMINSTTYPE,NVL(MDEBTCLASS, ' ') AS CMDIRECTINSTTYPE,";
                sql += " HCM_NCS_CODE AS CMNSSM, '' AS CMSTATUS,'' AS CMSUBSTATUS, '" + loLdcommon.gcFirmnumber + "' AS CMINSERTBY, (CASE WHEN instr(MACRANGE,'Ungraded') > 0 THEN 'Unrated' ELSE MACRANGE END) AS CMBOARDLOTTYPE,'0' AS MID ,HCM_NSE_CM_SERIES AS CMNSECMSERIES,HCM_NSE_FM_SERIES	AS CMNSEFMSERIES,HCM_NSE_CD_SERIES	AS CMNSECDSERIES,HCM_NSE_WM_SERIES AS CMNSEWMSERIES,";
                sql += " HCM_BSE_CM_SERIES AS CMBSECMSERIES,HCM_BSE_M_SERIES AS CMBSEMSERIES,HCM_BSE_FQ_SERIES AS CMBSEFQSERIES, HCM_BSE_R_SERIES as CMBSERSERIES ,HCM_BSE_B_SERIES AS CMBSEBSERIES,HCM_BSE_Z_SERIES AS CMBSEZSERIES,HCM_LPNOSECURITY AS CMLPNOSECURITY,HCM_LPCHANGESECURITY AS CMLPCHANGESECURITY,HCM_LPCOST AS CMLPCOST,HCM_LPPRODID AS CMLPPRODID,HCM_LPGUARID AS CMLPGUARID,HCM_LPSETID AS CMLPSETID,";
                sql += " HCM_NSECD AS CMNSECDID,HCM_NSECD1 AS CMNSECD,HCM_NSECD2 AS CMNSECDIND,HCM_MANUAL_FREEZE AS CMMANUALFREEZE,HCM_MULTIPLIER AS CMMULTIPLIER ,HCM_NSE_MW_RLSQ AS CMNSEMWPSLRELEASEQTY,HCM_RGS_PLEDGE_ELIGIBLE_QTY AS CMRGSELIGIBLEQTY,HCM_RGS_RELEASE_ELIGIBLE_QTY AS CMRGSRELEASEQTY,HCM_NSE_SQUARE_OFF_QTY AS CMNSESLBQTY,HCM_BSE_SQUARE_OFF_QTY	AS CMBSESLBQTY,HCM_NSECOLLATRATE AS CMNSECOLATTRATE,";
                sql += " HCM_NSENORISKRATE AS CMNSENORISKRATE, NVL(MDEBTCLASS, ' ') AS CMFSCLCLASS,'0' AS CMINSTNAMEID, NVL(MDEBTCLASS, ' ') AS CMNSSM, '" + loLdcommon.gcFirmnumber + "' AS  CMSEGMENTID, '" + loLdcommon.gcFirmnumber + "' AS CMFILLER,HCM_MODULES AS CMMODULES,HCM_MANUAL_FREEZE AS CMMANUALFREEZE,HCM_NSENOSALERATE AS CMNSENOSALERATE,HCM_FACEVALUE AS CMFACEVALUE,HCM_NSEISIN AS CMISINNO,HCM_AUTOFREEZE AS CMAUTOFREEZE,";
                sql += " HCM_NSE_MARGINPLEDGE AS CMNSEMARGINPLEDGE,HCM_NSE_MARGINRELEASE AS CMNSEMARGINRELEASE,HCM_NSE_TIP_PLEDGE AS CMNSETIPPLEDGE,HCM_NSE_TIP_RELEASE AS CMNSETIPRELEASE,HCM_NSE_POA_PLEDGE AS CMNSEPOAPLEDGE,HCM_NSE_POA_RELEASE AS CMNSEPOARELEASE,HCM_BSE_MARGINPLEDGE AS CMBSEMARGINPLEDGE,HCM_BSE_MARGINRELEASE AS CMBSEMARGINRELEASE,HCM_BSE_TIP_PLEDGE AS CMBSETIPPLEDGE,HCM_BSE_TIP_RELEASE AS CMBSETIPRELEASE,HCM_BSE_POA_PLEDGE AS CMBSEPOAPLEDGE,HCM_BSE_POA_RELEASE AS CMBSEPOARELEASE,";
                sql += " NVL(MDEBTCLASS, ' ') AS CMRGSCATEGORY  ,HCM_RGS_ACTIVE AS CMRGSACTIVE,HCM_RGS_TRADEQTY_ACTIVE AS CMRGSTRADEQTYACT,HCM_RGS_TRADEQTY AS CMRGSTRADEQTY,HCM_BSE_SEC_CODE AS CMBSESEGMENT,HCM_NSECOLLATRATE as CMNSECOLLATERALRATE,HCM_BSECOLLATRATE	as CMBSECOLLATERALRATE,HCM_ADDON AS CMADDONSCRIPS,HCM_ADLROWREQD AS CMDEEMEDCOLLAROWREQUIRED,HCM_NCLRATE AS CMDEEMEDCOLLATERALRATE,";
                sql += " CASE WHEN MAIN.MEFFEXMIC = 'BSE' THEN HCM_BSENORISKRATE ELSE HCM_NSENORISKRATE END  AS CMINITIALRATE,1 AS CMSTARTDATE,99999999 AS CMCLOSEDATE,'' AS CMUNDERSATISFICATIONRCA,'' AS CMCLOSINGRATEDATECMS,'' AS CMSATISFYRCACLOSINGRATE,'' AS CMLASTRGSDATEBY ,0  AS CMRGSTRADEQTYLOTLOSTQTY,0 AS  CMRGSRLSBYLOT,0 AS CMRGSCONBYLOT,(CASE WHEN new.MFUNDSEC='DY2FM'THEN 'FB' WHEN new.MFUNDSEC='DY2CM' THEN 'EQ' WHEN new.MFUNDSEC='DY2CD' THEN 'FC' ELSE new.MFUNDSEC END) AS  HCM_DY2SEGMENT";
                // Same instrument master again, with the same security-master join as the first
                // branch except that the series is compared through MSERIES.
                sql += " from ALDERIA.MAPPINSTRUMENT MAIN";
                sql += " LEFT JOIN LMASCLSAVE.LMEQSMST at2 ON MAIN.MEFFEXMIC= at2.HCM_EXCHANGE AND MAIN.MFUNDCAT = at2.HCM_CATEGORY AND MAIN.MNSESECURITY= at2.HCM_NSYMBOL  AND MAIN.MBSESECURITY= at2.HCM_BSECODE AND MAIN.MSERIES = at2.HCM_NSE_FM_SERIES AND MAIN.MFUNDSEC=at2.HCM_CLASS   AND at2.HCM_EXCHANGE = 'BSE' and  at2.HCM_CLASS <> 'AB'";
                // The inline view collects distinct NSE 'DY2EQ' instruments that have no ISIN
                // match in the remote table; the left join followed by 'is null' acts as an
                // anti-join. The inline view is then matched back on ISIN, exchange and both
                // security codes.
                sql += " left join (select distinct MFISINNO,MNSESECURITY ,MBSESECURITY ,MFUNDSEC,MEFFEXMIC ,MFUNDCAT ,MSERIES ,COMD_DMTISINNO  from ALDERIA.MAPPINSTRUMENT  MI ";
                // The '@' suffix makes Oracle read this table across a database link, so the query
                // needs that link to be reachable when it runs.
                sql += " LEFT JOIN LMASCLSAVE.GALDERIA_naptscr@marginprogress03032026 NPT ON NPT.COMD_DMTISINNO = MI.MFISINNO and nvl(MNSESECURITY ,'X')||nvl(MBSESECURITY ,'X')<>'XX' ";
                // The subquery's segment must equal the security master's HCM_FM_SERIES, except
                // that a 'DY2EQ' series is compared as 'DY2CM'. Because this is a LEFT JOIN, an
                // instrument with no match keeps its row and has null subquery columns.
                sql += " WHERE MI.MEFFEXMIC = 'NSE' and MI.MFUNDSEC ='DY2EQ' and NPT.COMD_DMTISINNO is null) new ON new.MFISINNO = MAIN.MFISINNO and  new.MEFFEXMIC = MAIN.MEFFEXMIC  and new.MNSESECURITY=MAIN.MNSESECURITY and new.MBSESECURITY=MAIN.MBSESECURITY and new.MEFFEXMIC='NSE' and new.MFUNDSEC =CASE WHEN at2.HCM_FM_SERIES <> 'DY2EQ' THEN at2.HCM_FM_SERIES ELSE 'DY2CM' END     left join  LMASCLSAVE.GALDERIA_naptscr@marginprogress03032026 NAt ON NAt.COMD_DMTISINNO = MAIN.MFISINNO";
                // Same row filter as the first branch, so both halves of the union keep the same
                // set of exchange and series combinations.
                sql += " where (NVL(MBGROUPNA, ' ') = ' ' OR NVL(MBFUNDRELE, ' ') <> ' ') and ((case  when MAIN.MEFFEXMIC='BSE' and  MSERIES in('BE','ST','BT','SM') then NVL( MSERIES, 'XX')";
                sql += " when MAIN.MEFFEXMIC = 'BSE' and  MSERIES not in('BE','ST','BT','SM') and  MAIN.MFUNDSEC = 'EQ' then MSERIES else 'XX' end ='XX')";
                sql += " or (( case when MAIN.MEFFEXMIC='NSE'  then NVL( MSERIES, 'XX')  end <> 'XX')  and (MAIN.MFUNDSEC = at2.HCM_DY2SEGMENT))";
                // Also drops any main row whose ISIN is found in the remote table reached through
                // the second join of that table.
                sql += " and NAt.COMD_DMTISINNO is null";

                // Fill on a connection that is already open leaves it open afterwards. The adapter
                // stored on loLdcommon is replaced again by each later query.
                loLdcommon.moDataadapter = new OracleDataAdapter(sql, loLdcommon.gcConn);
                int K = loLdcommon.moDataadapter.Fill(dtCollType);

                // Wallet query. NVL gives the client's UCC and BP codes when a CLIENT1 row
                // matches, and otherwise falls back to the wallet account number. The NOT IN test
                // sits inside the LEFT JOIN's ON clause, so a wallet that has a matching history
                // entry still appears in the output; only its client match is dropped, and NVL
                // then uses the wallet account.
                sql = string.Empty;
                //Sub broker masters
                sql = @" SELECT 0 AS CGRIDFNO,NVL(CA.BPCODE,WAL.WAL_WALTACCOUNT) AS CWIDMEMBERCODE,NVL(CA.BPCODE,WAL.WAL_WALTACCOUNT) AS CWIDACCOUNTNO,NVL(CA.UCC_CODE,WAL.WAL_WALTACCOUNT) AS CWIDCLIENTCODE,NVL(CA.UCC_CODE,WAL.WAL_WALTACCOUNT) AS CWIDCMCODE, " +
                       " '" + loLdcommon.gcFirmnumber + "' AS CWIDDPCMID        FROM ALDERIA.MAPPWALLET WAL         LEFT JOIN CLIENT1 CA ON CA.UCC_CODE = WAL.WAL_WALTACCOUNT    AND WAL.WAL_WALTACCOUNT || WAL.WAL_MAKERDATE || WAL.WAL_MAKERTIME " +
                       " NOT IN  (SELECT AT.WHL_WALTACCOUNT || AT.WHL_MAKERDATE || WHL_MAKERTIME FROM LMASCLSAVE.LMWHLADINHIS AT         WHERE AT.WHL_WALTACCOUNT = WAL.WAL_WALTACCOUNT         AND AT.WHL_MAKERDATE = WAL.WAL_MAKERDATE         AND AT.WHL_MAKERTIME = WAL.WAL_MAKERTIME) ";
                loLdcommon.moDataadapter = new OracleDataAdapter(sql, loLdcommon.gcConn);
                int L = loLdcommon.moDataadapter.Fill(dtSubBroker);

                sql = string.Empty;
                // Members are limited to the current firm. The firm number is inlined as a quoted
                // literal.
                sql = " SELECT TM_MEMBER AS MEMBERCD,TM_INSURANCETYPE AS MEMBERTYPE,TM_TMID AS BROKERBRANCH FROM INTELLECT.TABLEMEMBERS  WHERE TM_FIRMNO='" + loLdcommon.gcFirmnumber + "'";

                loLdcommon.moDataadapter = new OracleDataAdapter(sql, loLdcommon.gcConn);
                int M = loLdcommon.moDataadapter.Fill(dtBenF);


                // The fund-category and security-class lookups are loaded only here, because only
                // the NSE pass below reads them.
                if (System.IO.File.Exists(tcNSEFile))
                {
                    sql = string.Empty;
                    sql = "SELECT CD_CLASSNAME,CD_FUCATEGORY,CD_FUNDCODE FROM VW_MARGINFUNDCATEGORY";
                    loLdcommon.moDataadapter = new OracleDataAdapter(sql, loLdcommon.gcConn);
                    int N = loLdcommon.moDataadapter.Fill(dtfundCategory);

                    sql = string.Empty;
                    sql = "SELECT HCM_SYMBOL,HCM_CLASS,HCM_SERIES,HCM_AFFILATE_COMPANY,HCM_ISINNO FROM LMASCLSAVE.LMEQSMST";
                    loLdcommon.moDataadapter = new OracleDataAdapter(sql, loLdcommon.gcConn);
                    int O = loLdcommon.moDataadapter.Fill(dtNseSecClass);

                    StreamReader objReader = null;

                    // File.OpenText reads the file as UTF-8. The first line is consumed as a
                    // header and never parsed.
                    objReader = File.OpenText(tcNSEFile);
                    string header = objReader.ReadLine();
                    // Peek returns -1 at end of stream, so the loop reads exactly one record per
                    // remaining line, blank lines included.
                    while (objReader.Peek() != -1)
                    {
                        // Fields are split on '|' with no quoting rules, so a '|' inside a value
                        // moves every later field. The mapping below reads up to index 82, so a
                        // line with fewer than 83 fields throws IndexOutOfRangeException, which
                        // ends the whole call in the catch block with a null result.
                        string[] CMRow = objReader.ReadLine().Split('|');

                        // The row is created from the table's schema but is added only at the end
                        // of the no-match branch. If a match is found, the row is simply
                        // abandoned.
                        DataRow newRow = dtCollType.NewRow();


                        // Both keys are trimmed and then right-padded with spaces to 10 characters
                        // before being compared. For example 'AB' is compared as 'AB' followed by
                        // eight spaces. The values are concatenated into the filter text of a
                        // DataTable.Select expression.
                        DataRow[] drClientdetails = dtCollType.Select("COLLATERAL_TYPE='" + CMRow[1].Trim().PadRight(10, ' ') + "' AND LINE_NO='" + CMRow[4].Trim().PadRight(10, ' ') + "'");

                        // A new row is built only when the lookup found nothing. A record whose
                        // type and line already match is skipped with no changes.
                        if (drClientdetails.Count() == 0)
                        {
                            // Type, line and scrip code come from fields 1, 4 and 2. Category,
                            // subcategory, type name and insert-by are fixed literals for every
                            // NSE row.
                            newRow["CollType"] = CMRow[1];
                            newRow["CategoryID"] = 1;
                            newRow["SubCatID"] = 1;
                            newRow["TypeName"] = "ODIN TERMINAL";
                            newRow["CollCode"] = "";
                            newRow["CollDescription"] = string.Empty;
                            newRow["SHORTNAME"] = string.Empty;
                            newRow["InsertBy"] = "PSSH";
                            newRow["LineNo"] = CMRow[4];
                            newRow["SCRIPCODE"] = CMRow[2];
                            newRow["REQUIRED1"] = string.Empty;
                            newRow["REQUIRED2"] = string.Empty;
                            newRow["REQUIRED3"] = string.Empty;
                            // Commas inside symbol, series and instrument name are turned into
                            // spaces, so 'A,B' is stored as 'A B'. The commission fields below get
                            // the same treatment.
                            newRow["SYMBOL"] = CMRow[11].Replace(',', ' ');
                            newRow["SERIES"] = CMRow[12].Replace(',', ' ');
                            newRow["INSTRUMENTNAME"] = CMRow[13].Replace(',', ' ');
                            newRow["XMLDATE"] = CMRow[14];
                            newRow["SetlementID"] = CMRow[18];

                            // Looks up the symbol in field 15 in the security-class table. The
                            // first match's CMGRIDFNO is stored after trimming; with no match, the
                            // value is an empty string.
                            DataRow[] drdtCollType = dtNseSecClass.Select("CMSYMBOL ='" + CMRow[15].Trim() + "'");
                            newRow["CMGRIDFNO"] = drdtCollType.Count() > 0 ? drdtCollType[0]["CMGRIDFNO"].ToString().Trim() : string.Empty;
                            newRow["SPLTINDEM"] = CMRow[16];

                            // Looks up the exchange in field 17 in the fund-category table. The
                            // first match supplies EXCHANGEMAPPINGID; with no match, the value is
                            // empty.
                            DataRow[] drdtNsegrid = dtfundCategory.Select("CMP_EXCHANGE ='" + CMRow[17].Trim() + "'");
                            newRow["EXCHANGEMAPPINGID"] = drdtNsegrid.Count() > 0 ? drdtNsegrid[0]["EXCHANGEMAPPINGID"].ToString().Trim() : string.Empty;


                            // ISIN and face value come from fields 79 and 80, near the end of the
                            // record, so the file layout must reach those positions.
                            newRow["ISINCODE"] = CMRow[79];

                            newRow["FACEVALUE"] = CMRow[80];
                            newRow["ADDONCOLLAPLICABLE"] = CMRow[30];
                            newRow["NSEMULTIPLIER"] = string.Empty;
                            newRow["ADDONCOLLPERCENTAGE"] = CMRow[31];
                            newRow["NSEADDONAPLLDT"] = string.Empty;
                            newRow["CMPRICE"] = CMRow[10];
                            newRow["ISSUERCREDITRATING"] = CMRow[19];
                            newRow["NSECOMMISIONPER"] = CMRow[20].Replace(',', ' ');
                            newRow["ECSCOMMISSIONPER"] = CMRow[21].Replace(',', ' ');
                            newRow["BSECOMMISSIONPER"] = CMRow[22].Replace(',', ' ');
                            newRow["DELAROWREQUIRED"] = CMRow[23];
                            newRow["COLLATERALRATE"] = CMRow[27];
                            // Same symbol lookup as above but keyed on field 24. Its result fills
                            // CLASSID.
                            DataRow[] drCollType = dtNseSecClass.Select("CMSYMBOL ='" + CMRow[24].Trim() + "'");
                            newRow["CLASSID"] = drCollType.Count() > 0 ? drCollType[0]["CMGRIDFNO"].ToString().Trim() : string.Empty;
                            newRow["ISINCODEID"] = CMRow[25];
                            // Field 25 is used twice: stored raw as ISINCODEID, and as the
                            // exchange key whose first match supplies NSETURNOVER.
                            DataRow[] drdtNsesecclass = dtfundCategory.Select("CMP_EXCHANGE ='" + CMRow[25].Trim() + "'");
                            newRow["NSETURNOVER"] = drdtNsesecclass.Count() > 0 ? drdtNsesecclass[0]["EXCHANGEMAPPINGID"].ToString().Trim() : string.Empty;
                            newRow["OPTIONTYPE"] = string.Empty;
                            newRow["WARSHOUSEDEPOSITORID"] = string.Empty;
                            // The status gets an 'H' prefix, so field value 'A' becomes 'HA'.
                            // COLLSTATUS further down does the same with field 65.
                            newRow["COLLCATERALSTATUS"] = "H" + System.Convert.ToString(CMRow[59]);
                            newRow["VALUE"] = System.Convert.ToString(CMRow[61]);
                            newRow["COLLATERALID"] = CMRow[62];
                            newRow["COLLBEFORESWING"] = "0.00";
                            newRow["COLLAFTERSWING"] = string.Empty;
                            newRow["DOCUMENTNAME"] = string.Empty;
                            newRow["COLLRATECHANGE"] = System.Convert.ToString(CMRow[73]);
                            newRow["DELETEDCOLL"] = string.Empty;
                            newRow["CLSCOLLRATECHANGE"] = string.Empty;
                            newRow["MORNINGCOLLRATECHNG"] = string.Empty;
                            newRow["COLLUPREMARKS"] = CMRow[74];
                            newRow["DELETECOLLDATE"] = string.Empty;
                            newRow["ADVANCECORPORATEACTION"] = string.Empty;
                            newRow["COLLMAILSENT"] = CMRow[74];
                            newRow["BEFORESATISFYCOLL"] = CMRow[82];
                            newRow["OPENPOSITION"] = string.Empty;
                            newRow["LASTSATISFYPOSITION"] = string.Empty;
                            newRow["HIGHESTOPEN"] = string.Empty;
                            newRow["BUYQTY"] = string.Empty;
                            newRow["BUYAMOUNT"] = string.Empty;
                            newRow["BUYAVERAGE"] = string.Empty;
                            newRow["SELLQTY"] = string.Empty;
                            newRow["SELLAMOUNT"] = string.Empty;
                            newRow["SELLAVERAGE"] = string.Empty;
                            newRow["NETQTY"] = string.Empty;
                            newRow["NETQTYUNSATFIED"] = CMRow[29];
                            newRow["OPENBUY"] = string.Empty;
                            newRow["OPENBUYAMT"] = string.Empty;
                            newRow["OPENSELL"] = string.Empty;
                            newRow["OPENSELLAMT"] = string.Empty;
                            newRow["UNSATISFYCOLLDATE"] = string.Empty;
                            newRow["ARPTYPE"] = string.Empty;
                            newRow["OWNCLIENTID"] = string.Empty;
                            newRow["WIDCMID"] = string.Empty;
                            newRow["LASTUPDATEBY"] = string.Empty;
                            newRow["LASTUPDATEDATE"] = string.Empty;
                            newRow["LASTUPDATETIME"] = string.Empty;
                            newRow["COLIDSRNO"] = string.Empty;
                            newRow["OTHERINFO"] = string.Empty;
                            newRow["SATISFYPOSITIONBILLVALUE"] = string.Empty;
                            newRow["EXTRACOLLCLEARINGBILLVALUE"] = string.Empty;
                            newRow["DELETEDPOSITION"] = string.Empty;
                            newRow["OWNCLIENTCODE"] = string.Empty;
                            newRow["CONSTITUENTIND"] = string.Empty;
                            newRow["EXPLICITQTY"] = string.Empty;
                            newRow["SERVICEPROVIDER"] = CMRow[1];
                            newRow["BROKERCODE"] = string.Empty;
                            newRow["SCHEMECODE"] = string.Empty;
                            newRow["PLANCODE"] = string.Empty;
                            newRow["TRANSTYPE"] = string.Empty;
                            newRow["ORDERNO"] = string.Empty;
                            newRow["ORDEREXECUTIONQTY"] = string.Empty;
                            newRow["CLIENTCODE"] = string.Empty;
                            newRow["CLIENTTRANTYPE"] = string.Empty;
                            newRow["BROKERRATE"] = string.Empty;
                            newRow["BROKERTRANSTYPE"] = string.Empty;
                            newRow["BROKERID"] = string.Empty;
                            newRow["CLIENTBROKERID"] = string.Empty;
                            newRow["CLIENTFTEXPENSE"] = string.Empty;
                            // Rows from the NSE file are marked 'NSE'. The BSE pass later appends
                            // '/BSE' to any row it matches, so a collateral present in both files
                            // ends up as 'NSE/BSE'.
                            newRow["COLLID"] = "NSE";
                            newRow["FIRMNUMBER"] = loLdcommon.gcFirmnumber;
                            // The account in field 37 is looked up in the wallet table. The first
                            // match's member code is stored; otherwise the value is empty. The raw
                            // account is kept in CWIDACCOUNTNO either way.
                            DataRow[] drSubtBroker = dtSubBroker.Select("CWIDACCOUNTNO='" + CMRow[37].Trim() + "'");
                            newRow["CWIDMEMBERCODE"] = drSubtBroker.Count() > 0 ? drSubtBroker[0]["CWIDMEMBERCODE"].ToString().Trim() : string.Empty;
                            newRow["CWIDACCOUNTNO"] = CMRow[37];
                            newRow["CLOSINGPRICE"] = CMRow[39];
                            newRow["COLLMAXQTY"] = CMRow[40];
                            newRow["CWIDCLIENTCODE"] = string.Empty;
                            newRow["CWIDCMCODE"] = string.Empty;
                            newRow["CLIENTFTGOVTAX"] = string.Empty;
                            newRow["PRODUCT"] = loLdcommon.gcFirmnumber;
                            // When field 51 is non-empty, its first 8 characters are taken; a
                            // value of 1 to 7 characters makes Substring throw, which ends the
                            // call. When field 51 is empty, field 50 is used whole. For example
                            // 'ABCDEFGHIJKLMNOP' gives 'ABCDEFGH'.
                            newRow["MAKERDATE"] = Convert.ToString(CMRow[51]) != string.Empty ? Convert.ToString(CMRow[51]).Substring(0, 8) : Convert.ToString(CMRow[50]);
                            // The time is taken only when field 51 is exactly 16 characters long.
                            // Substring(7, 8) reads positions 7 to 14, so 'ABCDEFGHIJKLMNOP' gives
                            // 'HIJKLMNO', and position 7 also appears in the date. Any other
                            // length leaves the time empty.
                            newRow["MAKERTIME"] = Convert.ToString(CMRow[51]).Length == 16 ? Convert.ToString(CMRow[51]).Substring(7, 8) : string.Empty;
                            // Filters the member table on the maker date just computed and the
                            // collateral type in field 1. The first match supplies CD_FUNDCODE as
                            // an object; with no match, the value is an empty string.
                            DataRow[] drNseFundCategory = dtBenF.Select("CD_CLASSNAME ='" + newRow["MAKERDATE"]?.ToString() + "' AND CD_FUCATEGORY ='" + CMRow[1] + "'");
                            newRow["FUNDNAMEID"] = drNseFundCategory.Count() > 0 ? drNseFundCategory[0]["CD_FUNDCODE"] : string.Empty;
                            newRow["CHEQUENO"] = string.Empty;
                            newRow["CMPGRIDFNO"] = loLdcommon.gcFirmnumber;
                            newRow["CHEQUEDATE"] = string.Empty;
                            newRow["CHEQUEBANK"] = string.Empty;
                            newRow["GUARANTEBANK"] = string.Empty;
                            newRow["NOMINATEDBANK"] = string.Empty;
                            newRow["BANKNAME"] = string.Empty;
                            newRow["BANKGUARANTEEEXPDATE"] = string.Empty;
                            newRow["COLLPGRIDFNO"] = loLdcommon.gcFirmnumber;
                            newRow["BANKSCHARG"] = string.Empty;
                            newRow["BANKSCHARGPER"] = string.Empty;
                            newRow["FUNDLIMIT"] = string.Empty;
                            newRow["DOCUMENTREF"] = string.Empty;
                            newRow["EXPDATE"] = string.Empty;
                            newRow["CONTACTPERSON"] = string.Empty;
                            newRow["CONTACTPERSON"] = string.Empty;
                            newRow["STATUSCODE"] = string.Empty;
                            newRow["ADDRESS1"] = string.Empty;
                            // Field 6 feeds both SETTLISIN and BSECODE further down.
                            newRow["SETTLISIN"] = CMRow[6];
                            newRow["COLLNAME"] = string.Empty;
                            newRow["COLLSYMBOL"] = string.Empty;
                            newRow["COLLSERIES"] = string.Empty;
                            newRow["COLLOTHER"] = string.Empty;
                            newRow["COLLISIN"] = string.Empty;
                            newRow["COLLSETLISIN"] = string.Empty;
                            newRow["COLLMININSTRU"] = string.Empty;
                            newRow["COLLINSTRUTYPE"] = string.Empty;
                            newRow["COLLCMINST"] = string.Empty;
                            newRow["COLLBSECODE"] = string.Empty;
                            newRow["COLLNSESERIES"] = string.Empty;
                            newRow["COLLINSTNAME"] = string.Empty;
                            newRow["COLLSCRIPTCODE"] = string.Empty;
                            newRow["COLLPRICEBASIS"] = string.Empty;
                            newRow["COLLSETRRCA"] = string.Empty;
                            newRow["COLLSETLTYPE"] = string.Empty;
                            newRow["CLIENTSLB"] = string.Empty;
                            newRow["COLLMAINTENCERATE"] = string.Empty;
                            newRow["COLLFRESHRATE"] = string.Empty;
                            newRow["STTMAILSEND"] = string.Empty;
                            newRow["STTUPLDREMARKS"] = string.Empty;
                            newRow["STTUPDT"] = string.Empty;
                            newRow["COLLSETID"] = string.Empty;
                            newRow["CLIENTID"] = string.Empty;
                            newRow["COLLORDERTYPE"] = string.Empty;
                            newRow["COLLORDERSTATUS"] = string.Empty;
                            newRow["COLLREVISIONNO"] = string.Empty;
                            newRow["COLLSPLAMOUNT"] = string.Empty;
                            newRow["COLLCOMPANYCODE"] = string.Empty;
                            newRow["COLLLTP"] = string.Empty;
                            newRow["COLLBRANCHID"] = string.Empty;
                            newRow["COLLCOUNTERPARTYID"] = string.Empty;
                            newRow["COLLORDERNO"] = string.Empty;
                            newRow["COLLPARTNO"] = string.Empty;
                            newRow["COLLMIS1"] = string.Empty;
                            newRow["COLLMIS2"] = string.Empty;
                            newRow["BSECODE"] = CMRow[6];
                            newRow["NSESERIES"] = CMRow[5];
                            newRow["INSTNAME"] = CMRow[7];
                            newRow["COLLQTY"] = CMRow[35];
                            newRow["MININSTRUMENT"] = CMRow[8];
                            newRow["INSTRUTYPE"] = CMRow[9];
                            newRow["CMINST"] = string.Empty;
                            newRow["COLLLIMITRATE"] = CMRow[36];
                            newRow["COLLWAREHOUSEID"] = string.Empty;
                            newRow["COLLFOLIONO"] = string.Empty;
                            newRow["COLLSTATUS"] = "H" + CMRow[65];
                            newRow["COLLCLIENTCODENAME"] = string.Empty;
                            newRow["COLLFAIRVALUERATE"] = string.Empty;
                            newRow["COLLEXCHANGECODE"] = string.Empty;
                            newRow["COLLMULTPLIER"] = string.Empty;
                            newRow["BROKERBRANCH"] = string.Empty;
                            newRow["CMP_ONEFORID"] = string.Empty;
                            newRow["CMP_DP_ID"] = string.Empty;
                            newRow["COMD_ISIN"] = string.Empty;
                            newRow["NAMEOFINSTFORISIN"] = string.Empty;

                            // Only the rows from the no-match branch reach the table, so later NSE
                            // lines and the BSE pass can see them in their own lookups.
                            dtCollType.Rows.Add(newRow);
                        }
                    }

                    // The reader is closed here after the last line. An exception thrown inside
                    // the loop jumps straight to the catch block instead.
                    objReader.Close();
                }

                //BSE File Mapping
                if (System.IO.File.Exists(tcBSEFile))
                {
                    // The BSE pass uses a different field layout and does no security-class or
                    // fund-category lookups. It uses only the wallet and member tables loaded
                    // earlier.
                    StreamReader objReader = null;

                    objReader = File.OpenText(tcBSEFile);
                    string header = objReader.ReadLine();
                    while (objReader.Peek() != -1)
                    {
                        string[] CMRow = objReader.ReadLine().Split('|');
                        DataRow newRow = dtCollType.NewRow();
                        // Any record whose first field is exactly the string '08917' is skipped,
                        // with no row added and no existing row tagged.
                        if (System.Convert.ToString(CMRow[0]) != "08917")
                        {
                            // Looks for rows whose type and line, from fields 5 and 6, match after
                            // trimming and padding to 10 characters, the same way as the NSE
                            // lookup.
                            DataRow[] drAleryCollType = dtCollType.Select("COLLATERAL_TYPE='" + CMRow[5].Trim().PadRight(10, ' ') + "' AND LINE_NO='" + CMRow[6].Trim().PadRight(10, ' ') + "'");
                            // Select never returns null, so the count decides the branch. Each
                            // matching row gets '/BSE' appended to COLLID, so 'NSE' becomes
                            // 'NSE/BSE'. A second matching BSE line appends again, giving
                            // 'NSE/BSE/BSE'. A null COLLID becomes just '/BSE'.
                            if (drAleryCollType != null && drAleryCollType.Count() > 0)
                            {
                                for (int i = 0; i < drAleryCollType.Length; i++)
                                {
                                    DataRow newRowaa = drAleryCollType[i];
                                    newRowaa["COLLID"] = newRowaa["COLLID"]?.ToString() + "/BSE";
                                }
                            }
                            else
                            {
                                // No existing row matched, so a full BSE row is built. The highest
                                // field index read is 56, so a record needs at least 57 fields or
                                // the call fails into the catch block.
                                newRow["CollType"] = CMRow[5];
                                newRow["CategoryID"] = 1;
                                newRow["SubCatID"] = 1;
                                newRow["TypeName"] = "ODIN TERMINAL";
                                newRow["CollCode"] = "";
                                newRow["CollDescription"] = string.Empty;
                                newRow["SHORTNAME"] = string.Empty;
                                newRow["InsertBy"] = "PSSH";
                                newRow["LineNo"] = CMRow[6];
                                // Scrip code and the three required flags come from fields 56, 51,
                                // 52 and 53. The NSE pass leaves the required flags empty.
                                newRow["SCRIPCODE"] = CMRow[56];
                                newRow["REQUIRED1"] = CMRow[51];
                                newRow["REQUIRED2"] = CMRow[52];
                                newRow["REQUIRED3"] = CMRow[53];
                                newRow["SYMBOL"] = CMRow[10].Replace(',', ' ');
                                newRow["SERIES"] = string.Empty;
                                newRow["INSTRUMENTNAME"] = string.Empty;
                                newRow["XMLDATE"] = CMRow[13];
                                newRow["SetlementID"] = CMRow[14];
                                // Unlike the NSE pass, CMGRIDFNO and EXCHANGEMAPPINGID are copied
                                // straight from fields 12 and 11 with no table lookup.
                                newRow["CMGRIDFNO"] = CMRow[12];
                                newRow["SPLTINDEM"] = string.Empty;
                                newRow["EXCHANGEMAPPINGID"] = CMRow[11];
                                newRow["ISINCODE"] = string.Empty;
                                newRow["FACEVALUE"] = string.Empty;
                                newRow["ADDONCOLLAPLICABLE"] = CMRow[20];
                                newRow["NSEMULTIPLIER"] = string.Empty;
                                newRow["ADDONCOLLPERCENTAGE"] = CMRow[18];
                                newRow["NSEADDONAPLLDT"] = string.Empty;
                                newRow["CMPRICE"] = CMRow[17];
                                newRow["ISSUERCREDITRATING"] = CMRow[9];
                                newRow["NSECOMMISIONPER"] = CMRow[8].Replace(',', ' ');
                                newRow["ECSCOMMISSIONPER"] = string.Empty;
                                newRow["BSECOMMISSIONPER"] = string.Empty;
                                newRow["DELAROWREQUIRED"] = string.Empty;
                                newRow["COLLATERALRATE"] = string.Empty;
                                newRow["CLASSID"] = string.Empty;
                                newRow["ISINCODEID"] = string.Empty;
                                newRow["NSETURNOVER"] = string.Empty;
                                newRow["OPTIONTYPE"] = string.Empty;
                                newRow["WARSHOUSEDEPOSITORID"] = string.Empty;
                                // Status from field 45 gets the same 'H' prefix as NSE rows, while
                                // COLLSTATUS is left empty for BSE rows.
                                newRow["COLLCATERALSTATUS"] = "H" + CMRow[45];
                                newRow["VALUE"] = CMRow[47];
                                newRow["COLLATERALID"] = CMRow[46];
                                newRow["COLLBEFORESWING"] = "0.00";
                                newRow["COLLAFTERSWING"] = string.Empty;
                                newRow["DOCUMENTNAME"] = string.Empty;
                                newRow["COLLRATECHANGE"] = string.Empty;
                                newRow["DELETEDCOLL"] = string.Empty;
                                newRow["CLSCOLLRATECHANGE"] = string.Empty;
                                newRow["MORNINGCOLLRATECHNG"] = string.Empty;
                                newRow["COLLUPREMARKS"] = string.Empty;
                                newRow["DELETECOLLDATE"] = string.Empty;
                                newRow["ADVANCECORPORATEACTION"] = string.Empty;
                                newRow["COLLMAILSENT"] = string.Empty;
                                newRow["BEFORESATISFYCOLL"] = string.Empty;
                                newRow["OPENPOSITION"] = string.Empty;
                                newRow["LASTSATISFYPOSITION"] = string.Empty;
                                newRow["HIGHESTOPEN"] = string.Empty;
                                newRow["BUYQTY"] = string.Empty;
                                newRow["BUYAMOUNT"] = string.Empty;
                                newRow["BUYAVERAGE"] = string.Empty;
                                newRow["SELLQTY"] = string.Empty;
                                newRow["SELLAMOUNT"] = string.Empty;
                                newRow["SELLAVERAGE"] = string.Empty;
                                newRow["NETQTY"] = string.Empty;
                                newRow["NETQTYUNSATFIED"] = CMRow[19];
                                newRow["OPENBUY"] = string.Empty;
                                newRow["OPENBUYAMT"] = string.Empty;
                                newRow["OPENSELL"] = string.Empty;
                                newRow["OPENSELLAMT"] = string.Empty;
                                newRow["UNSATISFYCOLLDATE"] = string.Empty;
                                newRow["ARPTYPE"] = string.Empty;
                                newRow["OWNCLIENTID"] = string.Empty;
                                newRow["WIDCMID"] = string.Empty;
                                newRow["LASTUPDATEBY"] = string.Empty;
                                newRow["LASTUPDATEDATE"] = string.Empty;
                                newRow["LASTUPDATETIME"] = string.Empty;
                                newRow["COLIDSRNO"] = string.Empty;
                                newRow["OTHERINFO"] = string.Empty;
                                newRow["SATISFYPOSITIONBILLVALUE"] = string.Empty;
                                newRow["EXTRACOLLCLEARINGBILLVALUE"] = string.Empty;
                                newRow["DELETEDPOSITION"] = string.Empty;
                                newRow["OWNCLIENTCODE"] = string.Empty;
                                newRow["CONSTITUENTIND"] = string.Empty;
                                newRow["EXPLICITQTY"] = string.Empty;
                                newRow["SERVICEPROVIDER"] = CMRow[5];
                                newRow["BROKERCODE"] = string.Empty;
                                newRow["SCHEMECODE"] = string.Empty;
                                newRow["PLANCODE"] = string.Empty;
                                newRow["TRANSTYPE"] = string.Empty;
                                newRow["ORDERNO"] = string.Empty;
                                newRow["ORDEREXECUTIONQTY"] = string.Empty;
                                newRow["CLIENTCODE"] = string.Empty;
                                newRow["CLIENTTRANTYPE"] = string.Empty;
                                newRow["BROKERRATE"] = string.Empty;
                                newRow["BROKERTRANSTYPE"] = string.Empty;
                                newRow["BROKERID"] = string.Empty;
                                newRow["CLIENTBROKERID"] = string.Empty;
                                newRow["CLIENTFTEXPENSE"] = string.Empty;
                                // Rows created by the BSE pass are marked 'BSE' alone, because
                                // they had no NSE counterpart at this point.
                                newRow["COLLID"] = "BSE";
                                newRow["FIRMNUMBER"] = loLdcommon.gcFirmnumber;
                                // Same wallet lookup as the NSE pass but keyed on field 34.
                                DataRow[] dlrSubtBroker = dtSubBroker.Select("CWIDACCOUNTNO='" + CMRow[34].Trim() + "'");
                                newRow["CWIDMEMBERCODE"] = dlrSubtBroker.Count() > 0 ? dlrSubtBroker[0]["CWIDMEMBERCODE"].ToString().Trim() : string.Empty;
                                newRow["CWIDACCOUNTNO"] = CMRow[34];
                                newRow["CLOSINGPRICE"] = CMRow[35];
                                newRow["COLLMAXQTY"] = string.Empty;
                                newRow["CWIDCLIENTCODE"] = string.Empty;
                                newRow["CWIDCMCODE"] = string.Empty;
                                newRow["CLIENTFTGOVTAX"] = string.Empty;
                                newRow["PRODUCT"] = loLdcommon.gcFirmnumber;
                                // The BSE date rule differs from the NSE one. Field 26 is cut to
                                // its first 8 characters only when it is exactly 16 long; any
                                // other length is kept whole. The time follows the same 7-to-14
                                // slice as the NSE pass.
                                newRow["MAKERDATE"] = Convert.ToString(CMRow[26]).Length == 16 ? Convert.ToString(CMRow[26]).Substring(0, 8) : Convert.ToString(CMRow[26]);
                                newRow["MAKERTIME"] = Convert.ToString(CMRow[26]).Length == 16 ? Convert.ToString(CMRow[26]).Substring(7, 8) : string.Empty;
                                // Fund code lookup on the maker date and the collateral type from
                                // field 5. The first match wins; with no match, the value is
                                // empty.
                                DataRow[] drBSEFundCategory = dtBenF.Select("CD_CLASSNAME ='" + newRow["MAKERDATE"]?.ToString() + "' AND CD_FUCATEGORY ='" + CMRow[5] + "'");
                                newRow["FUNDNAMEID"] = drBSEFundCategory.Count() > 0 ? drBSEFundCategory[0]["CD_FUNDCODE"] : string.Empty;
                                newRow["CHEQUENO"] = string.Empty;
                                newRow["CMPGRIDFNO"] = loLdcommon.gcFirmnumber;
                                newRow["CHEQUEDATE"] = string.Empty;
                                newRow["CHEQUEBANK"] = string.Empty;
                                newRow["GUARANTEBANK"] = string.Empty;
                                newRow["NOMINATEDBANK"] = string.Empty;
                                newRow["BANKNAME"] = string.Empty;
                                newRow["BANKGUARANTEEEXPDATE"] = string.Empty;
                                newRow["COLLPGRIDFNO"] = loLdcommon.gcFirmnumber;
                                newRow["BANKSCHARG"] = string.Empty;
                                newRow["BANKSCHARGPER"] = string.Empty;
                                newRow["FUNDLIMIT"] = string.Empty;
                                newRow["DOCUMENTREF"] = string.Empty;
                                newRow["EXPDATE"] = string.Empty;
                                newRow["CONTACTPERSON"] = string.Empty;
                                newRow["CONTACTPERSON"] = string.Empty;
                                newRow["STATUSCODE"] = string.Empty;
                                newRow["ADDRESS1"] = string.Empty;
                                newRow["SETTLISIN"] = string.Empty;
                                newRow["COLLNAME"] = string.Empty;
                                newRow["COLLSYMBOL"] = string.Empty;
                                newRow["COLLSERIES"] = string.Empty;
                                newRow["COLLOTHER"] = string.Empty;
                                newRow["COLLISIN"] = string.Empty;
                                newRow["COLLSETLISIN"] = string.Empty;
                                newRow["COLLMININSTRU"] = string.Empty;
                                newRow["COLLINSTRUTYPE"] = string.Empty;
                                newRow["COLLCMINST"] = string.Empty;
                                newRow["COLLBSECODE"] = string.Empty;
                                newRow["COLLNSESERIES"] = string.Empty;
                                newRow["COLLINSTNAME"] = string.Empty;
                                newRow["COLLSCRIPTCODE"] = string.Empty;
                                newRow["COLLPRICEBASIS"] = string.Empty;
                                newRow["COLLSETRRCA"] = string.Empty;
                                newRow["COLLSETLTYPE"] = string.Empty;
                                newRow["CLIENTSLB"] = string.Empty;
                                newRow["COLLMAINTENCERATE"] = string.Empty;
                                newRow["COLLFRESHRATE"] = string.Empty;
                                newRow["STTMAILSEND"] = string.Empty;
                                newRow["STTUPLDREMARKS"] = string.Empty;
                                newRow["STTUPDT"] = string.Empty;
                                newRow["COLLSETID"] = string.Empty;
                                newRow["CLIENTID"] = string.Empty;
                                newRow["COLLORDERTYPE"] = string.Empty;
                                newRow["COLLORDERSTATUS"] = string.Empty;
                                newRow["COLLREVISIONNO"] = string.Empty;
                                newRow["COLLSPLAMOUNT"] = string.Empty;
                                newRow["COLLCOMPANYCODE"] = string.Empty;
                                newRow["COLLLTP"] = string.Empty;
                                newRow["COLLBRANCHID"] = string.Empty;
                                newRow["COLLCOUNTERPARTYID"] = string.Empty;
                                newRow["COLLORDERNO"] = string.Empty;
                                newRow["COLLPARTNO"] = string.Empty;
                                newRow["COLLMIS1"] = string.Empty;
                                newRow["COLLMIS2"] = string.Empty;
                                newRow["BSECODE"] = string.Empty;
                                newRow["NSESERIES"] = string.Empty;
                                newRow["INSTNAME"] = string.Empty;
                                newRow["COLLQTY"] = CMRow[55];
                                newRow["MININSTRUMENT"] = string.Empty;
                                newRow["INSTRUTYPE"] = string.Empty;
                                newRow["CMINST"] = string.Empty;
                                newRow["COLLLIMITRATE"] = CMRow[54];
                                newRow["COLLWAREHOUSEID"] = string.Empty;
                                newRow["COLLFOLIONO"] = string.Empty;
                                newRow["COLLSTATUS"] = string.Empty;
                                newRow["COLLCLIENTCODENAME"] = string.Empty;
                                newRow["COLLFAIRVALUERATE"] = string.Empty;
                                newRow["COLLEXCHANGECODE"] = string.Empty;
                                newRow["COLLMULTPLIER"] = string.Empty;
                                newRow["BROKERBRANCH"] = string.Empty;
                                newRow["CMP_ONEFORID"] = string.Empty;
                                newRow["CMP_DP_ID"] = string.Empty;
                                newRow["COMD_ISIN"] = string.Empty;
                                newRow["NAMEOFINSTFORISIN"] = string.Empty;

                                dtCollType.Rows.Add(newRow);
                            }

                        }
                    }
                    objReader.Close();
                }
                // Despite its name, this file is split on '|' just like the others. Every line
                // adds one row, with no lookup and no duplicate check, so a line that repeats an
                // NSE or BSE collateral adds another row.
                if (System.IO.File.Exists(tcCSVFile))
                {
                    StreamReader objReader = null;

                    objReader = File.OpenText(tcCSVFile);
                    string header = objReader.ReadLine();
                    while (objReader.Peek() != -1)
                    {
                        // Fields are read up to index 171, so each line needs at least 172 fields
                        // or the call fails into the catch block.
                        string[] CMRow = objReader.ReadLine().Split('|');
                        DataRow newRow = dtCollType.NewRow();
                        newRow["CollType"] = CMRow[0];
                        // Convert.ToInt32 throws on an empty or non-numeric value such as 'A1',
                        // which ends the whole call with a null result.
                        newRow["CategoryID"] = System.Convert.ToInt32(CMRow[1]);
                        newRow["SubCatID"] = CMRow[2];
                        newRow["TypeName"] = CMRow[3];
                        newRow["CollCode"] = CMRow[4];
                        newRow["CollDescription"] = CMRow[5];
                        newRow["SHORTNAME"] = CMRow[6];
                        newRow["InsertBy"] = CMRow[7];
                        newRow["LineNo"] = CMRow[8];
                        newRow["SCRIPCODE"] = CMRow[9];
                        newRow["REQUIRED1"] = CMRow[10];
                        newRow["REQUIRED2"] = CMRow[11];
                        newRow["REQUIRED3"] = CMRow[12];
                        newRow["SYMBOL"] = CMRow[13].Replace(',', ' ');
                        newRow["SERIES"] = CMRow[14].Replace(',', ' ');
                        newRow["INSTRUMENTNAME"] = CMRow[15].Replace(',', ' ');
                        newRow["XMLDATE"] = CMRow[16];
                        newRow["SetlementID"] = CMRow[17];
                        newRow["CMGRIDFNO"] = CMRow[18];
                        newRow["SPLTINDEM"] = CMRow[19];
                        newRow["EXCHANGEMAPPINGID"] = CMRow[20];
                        newRow["ISINCODE"] = CMRow[21];
                        newRow["FACEVALUE"] = CMRow[22];
                        newRow["ADDONCOLLAPLICABLE"] = CMRow[23];
                        newRow["NSEMULTIPLIER"] = CMRow[24];
                        newRow["ADDONCOLLPERCENTAGE"] = CMRow[25];
                        newRow["NSEADDONAPLLDT"] = CMRow[26];
                        newRow["CMPRICE"] = CMRow[27];
                        newRow["ISSUERCREDITRATING"] = CMRow[28];
                        newRow["NSECOMMISIONPER"] = CMRow[29].Replace(',', ' ');
                        newRow["ECSCOMMISSIONPER"] = CMRow[30].Replace(',', ' ');
                        newRow["BSECOMMISSIONPER"] = CMRow[31].Replace(',', ' ');
                        newRow["DELAROWREQUIRED"] = CMRow[32];
                        newRow["COLLATERALRATE"] = CMRow[33];
                        newRow["CLASSID"] = CMRow[34];
                        newRow["ISINCODEID"] = CMRow[35];
                        newRow["NSETURNOVER"] = CMRow[36];
                        newRow["OPTIONTYPE"] = CMRow[37];
                        newRow["WARSHOUSEDEPOSITORID"] = CMRow[38];
                        newRow["COLLCATERALSTATUS"] = System.Convert.ToString(CMRow[39]);
                        newRow["VALUE"] = System.Convert.ToString(CMRow[40]);
                        newRow["COLLATERALID"] = CMRow[41];
                        // Field 42 is never read; every CSV row gets the fixed value '0.00', the
                        // same as rows from the exchange files.
                        newRow["COLLBEFORESWING"] = "0.00";
                        newRow["COLLAFTERSWING"] = CMRow[43];
                        newRow["DOCUMENTNAME"] = CMRow[44];
                        newRow["COLLRATECHANGE"] = System.Convert.ToString(CMRow[45]);
                        newRow["DELETEDCOLL"] = CMRow[46];
                        newRow["CLSCOLLRATECHANGE"] = CMRow[47];
                        newRow["MORNINGCOLLRATECHNG"] = CMRow[48];
                        newRow["COLLUPREMARKS"] = CMRow[49];
                        newRow["DELETECOLLDATE"] = CMRow[50];
                        newRow["ADVANCECORPORATEACTION"] = CMRow[51];
                        newRow["COLLMAILSENT"] = CMRow[52];
                        newRow["BEFORESATISFYCOLL"] = CMRow[53];
                        newRow["OPENPOSITION"] = CMRow[54];
                        newRow["LASTSATISFYPOSITION"] = CMRow[55];
                        newRow["HIGHESTOPEN"] = CMRow[56];
                        newRow["BUYQTY"] = CMRow[57];
                        newRow["BUYAMOUNT"] = CMRow[58];
                        newRow["BUYAVERAGE"] = CMRow[59];
                        newRow["SELLQTY"] = CMRow[60];
                        newRow["SELLAMOUNT"] = CMRow[61];
                        newRow["SELLAVERAGE"] = CMRow[62];
                        newRow["NETQTY"] = CMRow[63];
                        newRow["NETQTYUNSATFIED"] = CMRow[64];
                        newRow["OPENBUY"] = CMRow[65];
                        newRow["OPENBUYAMT"] = CMRow[66];
                        newRow["OPENSELL"] = CMRow[67];
                        newRow["OPENSELLAMT"] = CMRow[68];
                        newRow["UNSATISFYCOLLDATE"] = CMRow[69];
                        newRow["ARPTYPE"] = CMRow[70];
                        newRow["OWNCLIENTID"] = CMRow[71];
                        newRow["WIDCMID"] = CMRow[72];
                        newRow["LASTUPDATEBY"] = CMRow[73];
                        newRow["LASTUPDATEDATE"] = CMRow[74];
                        newRow["LASTUPDATETIME"] = CMRow[75];
                        newRow["COLIDSRNO"] = CMRow[76];
                        newRow["OTHERINFO"] = CMRow[77];
                        newRow["SATISFYPOSITIONBILLVALUE"] = CMRow[78];
                        newRow["EXTRACOLLCLEARINGBILLVALUE"] = CMRow[79];
                        newRow["DELETEDPOSITION"] = CMRow[80];
                        newRow["OWNCLIENTCODE"] = CMRow[81];
                        newRow["CONSTITUENTIND"] = CMRow[82];
                        newRow["EXPLICITQTY"] = CMRow[83];
                        newRow["SERVICEPROVIDER"] = CMRow[84];
                        newRow["BROKERCODE"] = CMRow[85];
                        newRow["SCHEMECODE"] = CMRow[86];
                        newRow["PLANCODE"] = CMRow[87];
                        newRow["TRANSTYPE"] = CMRow[88];
                        newRow["ORDERNO"] = CMRow[89];
                        newRow["ORDEREXECUTIONQTY"] = CMRow[90];
                        newRow["CLIENTCODE"] = CMRow[91];
                        newRow["CLIENTTRANTYPE"] = CMRow[92];
                        newRow["BROKERRATE"] = CMRow[93];
                        newRow["BROKERTRANSTYPE"] = CMRow[94];
                        // The broker and client expense IDs are set empty, and field numbering
                        // continues without a gap at 95 for COLLID.
                        newRow["BROKERID"] = string.Empty;
                        newRow["CLIENTBROKERID"] = string.Empty;
                        newRow["CLIENTFTEXPENSE"] = string.Empty;
                        newRow["COLLID"] = CMRow[95];
                        newRow["FIRMNUMBER"] = CMRow[96];
                        newRow["CWIDMEMBERCODE"] = CMRow[97];
                        newRow["CWIDACCOUNTNO"] = CMRow[98];
                        newRow["CLOSINGPRICE"] = CMRow[99];
                        newRow["COLLMAXQTY"] = CMRow[100];
                        newRow["CWIDCLIENTCODE"] = CMRow[101];
                        newRow["CWIDCMCODE"] = CMRow[102];
                        newRow["CLIENTFTGOVTAX"] = CMRow[103];
                        newRow["PRODUCT"] = CMRow[104];
                        newRow["MAKERDATE"] = CMRow[105];
                        newRow["MAKERTIME"] = CMRow[106];
                        newRow["FUNDNAMEID"] = CMRow[107];
                        newRow["CHEQUENO"] = CMRow[108];
                        newRow["CMPGRIDFNO"] = CMRow[109];
                        newRow["CHEQUEDATE"] = CMRow[110];
                        newRow["CHEQUEBANK"] = CMRow[111];
                        newRow["GUARANTEBANK"] = CMRow[112];
                        newRow["NOMINATEDBANK"] = CMRow[113];
                        newRow["BANKNAME"] = CMRow[114];
                        newRow["BANKGUARANTEEEXPDATE"] = CMRow[115];
                        // The firm number is used here, not a file field, and the five fields
                        // after it are fixed empty. The CSV indexes resume at 116 with STATUSCODE.
                        newRow["COLLPGRIDFNO"] = loLdcommon.gcFirmnumber;
                        newRow["BANKSCHARG"] = string.Empty;
                        newRow["BANKSCHARGPER"] = string.Empty;
                        newRow["FUNDLIMIT"] = string.Empty;
                        newRow["DOCUMENTREF"] = string.Empty;
                        newRow["EXPDATE"] = string.Empty;
                        newRow["CONTACTPERSON"] = string.Empty;
                        newRow["CONTACTPERSON"] = string.Empty;
                        newRow["STATUSCODE"] = CMRow[116];
                        newRow["ADDRESS1"] = CMRow[117];
                        newRow["SETTLISIN"] = CMRow[118];
                        newRow["COLLNAME"] = CMRow[119];
                        newRow["COLLSYMBOL"] = CMRow[120];
                        newRow["COLLSERIES"] = CMRow[121];
                        newRow["COLLOTHER"] = CMRow[122];
                        newRow["COLLISIN"] = CMRow[123];
                        newRow["COLLSETLISIN"] = CMRow[124];
                        newRow["COLLMININSTRU"] = CMRow[125];
                        newRow["COLLINSTRUTYPE"] = CMRow[126];
                        newRow["COLLCMINST"] = CMRow[127];
                        newRow["COLLBSECODE"] = CMRow[128];
                        newRow["COLLNSESERIES"] = CMRow[129];
                        newRow["COLLINSTNAME"] = CMRow[130];
                        newRow["COLLSCRIPTCODE"] = CMRow[131];
                        newRow["COLLPRICEBASIS"] = CMRow[132];
                        newRow["COLLSETRRCA"] = CMRow[133];
                        newRow["COLLSETLTYPE"] = CMRow[134];
                        newRow["CLIENTSLB"] = CMRow[135];
                        newRow["COLLMAINTENCERATE"] = CMRow[136];
                        newRow["COLLFRESHRATE"] = CMRow[137];
                        newRow["STTMAILSEND"] = CMRow[138];
                        newRow["STTUPLDREMARKS"] = CMRow[139];
                        newRow["STTUPDT"] = CMRow[140];
                        newRow["COLLSETID"] = CMRow[141];
                        newRow["CLIENTID"] = CMRow[142];
                        newRow["COLLORDERTYPE"] = CMRow[143];
                        newRow["COLLORDERSTATUS"] = CMRow[144];
                        newRow["COLLREVISIONNO"] = CMRow[145];
                        newRow["COLLSPLAMOUNT"] = CMRow[146];
                        newRow["COLLCOMPANYCODE"] = CMRow[147];
                        newRow["COLLLTP"] = CMRow[148];
                        newRow["COLLBRANCHID"] = CMRow[149];
                        newRow["COLLCOUNTERPARTYID"] = CMRow[150];
                        newRow["COLLORDERNO"] = CMRow[151];
                        // The part number and the two MIS fields are fixed empty. The file index
                        // resumes at 152 for BSECODE.
                        newRow["COLLPARTNO"] = string.Empty;
                        newRow["COLLMIS1"] = string.Empty;
                        newRow["COLLMIS2"] = string.Empty;
                        newRow["BSECODE"] = CMRow[152];
                        newRow["NSESERIES"] = CMRow[153];
                        newRow["INSTNAME"] = CMRow[154];
                        newRow["COLLQTY"] = CMRow[155];
                        newRow["MININSTRUMENT"] = CMRow[156];
                        newRow["INSTRUTYPE"] = CMRow[157];
                        newRow["CMINST"] = CMRow[158];
                        newRow["COLLLIMITRATE"] = CMRow[159];
                        newRow["COLLWAREHOUSEID"] = CMRow[160];
                        newRow["COLLFOLIONO"] = CMRow[161];
                        newRow["COLLSTATUS"] = CMRow[162];
                        newRow["COLLCLIENTCODENAME"] = CMRow[163];
                        newRow["COLLFAIRVALUERATE"] = CMRow[164];
                        newRow["COLLEXCHANGECODE"] = CMRow[165];
                        newRow["COLLMULTPLIER"] = CMRow[166];
                        newRow["BROKERBRANCH"] = CMRow[167];
                        newRow["CMP_ONEFORID"] = CMRow[168];
                        newRow["CMP_DP_ID"] = CMRow[169];
                        newRow["COMD_ISIN"] = CMRow[170];
                        newRow["NAMEOFINSTFORISIN"] = CMRow[171];

                        dtCollType.Rows.Add(newRow);
                    }
                    objReader.Close();
                }
                // Starts empty; if no rows were collected, no XML files are written and the
                // returned table carries no file paths.
                List<DataTable> allTables = new List<DataTable>();
                if (dtCollType != null && dtCollType.Rows.Count > 0)
                {
                    // Chunk size. For example 60,000 rows become tables of 25,000, 25,000 and
                    // 10,000 rows, named CollTypeTable1, CollTypeTable2 and CollTypeTable3.
                    int maxRows = 25000;
                    int countRows = 0;
                    int tableCount = 1;
                    int totalRows = 0;

                    // Clone copies the columns and constraints but not the rows, so each chunk
                    // starts with the same schema and no data.
                    DataTable currentTable = dtCollType.Clone();

                    currentTable.TableName = "CollTypeTable" + tableCount.ToString();
                    currentTable.Clear();

                    foreach (DataRow row in dtCollType.Rows)
                    {
                        totalRows++;
                        DataRow newRow = currentTable.NewRow();
                        // A DataRow belongs to one table and cannot be added to another, so its
                        // values are copied through ItemArray into a row created by the chunk
                        // table.
                        newRow.ItemArray = row.ItemArray;
                        currentTable.Rows.Add(newRow);
                        countRows++;

                        // A chunk is saved when it is full or when the last source row has been
                        // copied. With exactly 25,000 rows both conditions are true on the same
                        // row, so one table is added. The fresh table prepared after the final
                        // flush is never added.
                        if (countRows == maxRows || totalRows == dtCollType.Rows.Count)
                        {
                            allTables.Add(currentTable);

                            tableCount++;
                            currentTable = dtCollType.Clone();
                            currentTable.TableName = "CollTypeTable" + tableCount.ToString();

                            currentTable.Clear();
                            countRows = 0;
                        }
                    }
                }

                sql = string.Empty;

                System.Data.DataTable dtTablename = new System.Data.DataTable();

                // Builds one fixed-width header string per row for the fixed report code by
                // joining zone, agency and report columns. LPAD pads on the left, so LPAD of 7 to
                // width 5 with '0' gives '00007'. RPAD pads the parties code on the right with
                // spaces. SYSDATE is included in the text.
                sql = "select 'M'||LPAD(CCM_REPORTCODE, 5,  '0') ||'01'||LPAD(CCM_SRCZONECODE, 8,  '0')||LPAD(CCM_ROUTINGCODE, 6,  '0')||TO_CHAR(0,  'FM9999999T99')||SYSDATE|| " +
                      "TO_CHAR(1) ||TO_CHAR(1) ||'P'||'E'||LPAD(CCM_AGENCYCODE, 6,  '0')||RPAD(CCM_PARTIES, 6,  ' ')||'1S9MDPP7   '||'000000001'||LPAD(CCM_DESZONECODE, 8,  '0')|| " +
                      "CTM_FIRSTCOLL||CTM_SECONDCOLL||CTM_THIRDCOLL||CTM_FOURTHCOLL||CTM_FIFTHCLL||CTM_SIXCOLL||CTM_SEVENCOLL||CTM_EIGHTCOLL||CTM_NINECOLL||CTM_TENCOLL||LPAD(0,  7,  '0')|| " +
                      "LPAD(0,  7,  '0')||LPAD(0,  14,  '0') from LD.CMDESZONE AB " +
                      "INNER JOIN LD.CMAGENCYCD BC ON AB.CCM_REPORTCODE= BC.CCM_REPORTCODE INNER JOIN VW_COLLTYPEPIPEREPORT AD " +
                      "ON AB.CCM_REPORTCODE = AD.CTM_REPORTCODE where AB.CCM_REPORTCODE= 11023 ";

                loLdcommon.moDataadapter = new OracleDataAdapter(sql, loLdcommon.gcConn);
                // The rows of this query come first in the returned table. File path rows are
                // appended after them.
                loLdcommon.moDataadapter.Fill(dtTablename);

                for (int i = 0; i < allTables.Count; i++)
                {
                    int t = i + 1;
                    // The path is the folder, then '//CollTypeXML', the 1-based chunk number, an
                    // underscore, today's date as ddMMyyyy, and '.xml'. The second chunk written
                    // on a given day is CollTypeXML2_ plus that date. WriteXml with a path creates
                    // or replaces the file, so a rerun on the same day overwrites files with
                    // matching numbers.
                    string fileExcelDir = tcFilePath + "//CollTypeXML" + t + "_" + DateTime.Now.ToString("ddMMyyyy") + ".xml";
                    // IgnoreSchema writes only the row data, with no inline XSD, so a reader must
                    // know the column layout.
                    allTables[i].WriteXml(fileExcelDir, XmlWriteMode.IgnoreSchema);
                    // Each written path becomes a new row in the result, in chunk order after the
                    // header rows.
                    DataRow newRow = dtTablename.NewRow();
                    newRow["CTM_FILENAME"] = fileExcelDir;
                    dtTablename.Rows.Add(newRow);
                }

                // The shared connection is closed on success as well, so the caller must reopen it
                // for further work.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // DefaultView has no filter or sort here, so ToTable returns a new table holding
                // every row of dtTablename in its current order.
                return dtTablename.DefaultView.ToTable();

            }
            catch (Exception ex)
            {
                string lcFunname = string.Empty;

                // Pulls extra location text from the stack trace. When the 'at name(' pattern is
                // found at a position other than zero, everything from six characters past the
                // first 'at' onward is appended to the message.
                if (Regex.IsMatch(ex.StackTrace, @"at (.*?)\("))
                {
                    if (Regex.Match(ex.StackTrace, @"at (.*?)\(").Index > 0)
                    {
                        lcFunname = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@"at", 0) + 6));
                    }
                }

                // GetCurrentMethod inside the catch returns this method's own name, so the message
                // names it even when the exception came from a deeper call.
                loLdcommon.gcErrormessage = "Message : " + ex.Message + System.Environment.NewLine + "Error in Fun : " + System.Reflection.MethodBase.GetCurrentMethod().Name + "" + lcFunname;

                // Writes the stack trace, the composed message, the firm number, a fixed action
                // label and the last SQL text to the error log through the common library.
                loLdcommon.WriteToErrorLog(@"NSEMFS//02911", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, @"INSERT", sql);

                // Rolls back only when a transaction object exists, still has a connection, and no
                // commit was recorded.
                if (Savecommit == false && Myplaccttrans != null && Myplaccttrans.Connection != null)
                {
                    Myplaccttrans.Rollback();
                }

                // Closes the connection on failure too, so every exit after the guards leaves it
                // closed. The caller must reopen it before its next database call.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Null tells the caller that nothing usable was produced. Any XML files written
                // before the failure stay on disk.
                return null;
            }
        }
    }
}
