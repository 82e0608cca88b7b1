/*
 * Builds one Oracle command over the detail data table for a bulk brokerage request, runs it
 * through a data adapter and returns the filled DataTable, or null. getBulkbrokeragedet_1 first
 * checks the shared connection, the process bitness and, for a plain request, the brokerage
 * inputs. It then picks one of two command shapes depending on whether a product or client-code
 * change is requested, and the clearing-exchange flag chooses derivative or equity filters inside
 * each shape. Values are bound by name through AddTextParameter, all as Varchar2 text. Results and
 * errors are reported through loLdcommon.gcErrormessage, and the finally block disposes and nulls
 * loLdcommon's adapter and connection, so the caller must supply a fresh open connection before
 * every call.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlTypes;
using Oracle.ManagedDataAccess.Client;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using Ldcommon;


namespace DAL
{
    public partial class dalInstitutionalsummary : DAL.DalDispose
    {
        /// <summary>
        /// Returns the rows produced by the built command, or null when validation fails, no rows
        /// come back or an exception is caught; in each null case gcErrormessage says why.
        /// tcInstsettlementfilter is bound as :Settlement and reused as a segment value, a LIKE
        /// prefix and a 'dd/mm/yyyy' date, while tnIgnoreSpecialInd and tnProductcode go into the
        /// text as literals rather than parameters.
        /// </summary>
        public DataTable getBulkbrokeragedet_1(Ldcommon.ldclasslibrary loLdcommon, double tnBrokerage
                                                  , string tcBroktype, string tcBrokcode, string tcInstsettlementfilter
                                                  , bool tlProductchange, int tnProductcode, bool tlClientcodechange, string tcClientcode, int tnIgnoreSpecialInd
                                                  , string tcStarttime, string tcEndtime, int tnClearingexchange)
        {
            // Declared before the try block so the catch block can pass the command text built so
            // far to the error log.
            string lcSqlStr = string.Empty;
            try
            {
                // The method reuses the caller's connection and never opens one. This early return
                // still runs the finally block, which disposes and nulls gcConn.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Transaction Connection not found!";
                    return null;
                }
                // Rejects a 32-bit process running on a 64-bit OS; a 32-bit OS, or a 64-bit
                // process, passes this check.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "Application has been launched in 32 bit mode, Please restart your application!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // Input checks run only for a plain request (no product or client change) with a
                // blank brokerage code; a non-blank code skips all of them. Example: with a blank
                // code, type 'X' fails first whatever the brokerage, type 'B' with 3.0 fails the
                // 2.50 cap, and type '%' with 0 fails the zero check.
                if (tlProductchange == false && tlClientcodechange == false)
                {
                    if (string.IsNullOrWhiteSpace(tcBrokcode) == true)
                    {
                        if (tcBroktype != "B" && tcBroktype != "%")
                        {
                            loLdcommon.gcErrormessage = "Brokerage type brokerage code was found blank. Invalid request unable to process";
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            return null;
                        }

                        // Only percent-type ('B') brokerage is capped, and the cap is inclusive,
                        // so exactly 2.50 passes.
                        if (tcBroktype == "B" && tnBrokerage > 2.50)
                        {
                            loLdcommon.gcErrormessage = "Percent brokerage was found more than 2.50%. not posseble to insert in master.";
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            return null;
                        }

                        // Zero and negative values are both rejected, so the accepted range is
                        // strictly above zero. tnBrokerage is not bound into the command; it only
                        // gates the request here.
                        if (tnBrokerage == 0 || tnBrokerage < 0)
                        {
                            loLdcommon.gcErrormessage = "Brokerage was found zero or minus zero.";
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            return null;
                        }

                    }
                }
                // Plain request: the text starts with a DELETE scoped to the brokerage type and to
                // clients not updated from the master, then continues with a UNION ALL SELECT over
                // the 'CHOICE' rows and ends with ORDER BY.
                if (tlProductchange == false && tlClientcodechange == false)
                {
                    lcSqlStr += " DELETE FROM SCRIPIWSYS.DETAIL_DATA_1 WHERE TRANTYPE=:Broktype";
                    lcSqlStr += " AND PARTY_CODE IN (SELECT CLIENT_CODE FROM MSAJAG.CLIENT_BROK_DETAILS WHERE CL_TYPE=:Broktype";
                    lcSqlStr += " AND BROKUPFROMMASTER=0)";
                    // A clearing-exchange flag of 0 selects derivative exchanges and non-'EQ'
                    // instruments keyed by SYMBOL; any other value selects cash exchanges and 'EQ'
                    // instruments keyed by ANAND_CODE.
                    if (tnClearingexchange == 0)
                    {
                        lcSqlStr += " AND EXCHANGE IN('NSEFO','BSEFO','NSX')";
                        // The settlement filter is used as a prefix through Oracle's ||
                        // concatenation, so a filter 'ABC' matches settlements starting with
                        // 'ABC'.
                        lcSqlStr += " AND SCRIP_CD IN(SELECT SYMBOL FROM MSAJAG.ANAND1 WHERE INSTRUMENT!='EQ' AND  SETTLEMENT LIKE :Settlement || '%'";
                        lcSqlStr += " AND BROKERAGE IN(SELECT DISTINCT BROK_COMPUTION_CODE FROM MSAJAG.BROKTABLE WHERE BROK_TERMINAL_TAG IN('I')))";
                    }
                    else
                    {
                        lcSqlStr += " AND EXCHANGE IN('BSE','NSE','NSX')";
                        lcSqlStr += " AND SCRIP_CD IN(SELECT ANAND_CODE FROM MSAJAG.ANAND1 WHERE INSTRUMENT='EQ' AND  SETTLEMENT LIKE :Settlement || '%'";
                        lcSqlStr += " AND BROKERAGE IN(SELECT DISTINCT BROK_COMPUTION_CODE FROM MSAJAG.BROKTABLE WHERE BROK_TERMINAL_TAG IN('I')))";
                    }
                    lcSqlStr += " AND SEGMENT=:Settlement";
                    // Excludes parties listed as slave codes in MASTERBROK whose dates fall in the
                    // window built from :Firmnumber and :Settlement, both parsed as 'dd/mm/yyyy'.
                    lcSqlStr += " AND PARTY_CODE NOT IN (SELECT SLAVECODE FROM msajag.MASTERBROK WHERE";
                    lcSqlStr += " eFFdTE>TO_DATE(:Firmnumber,'dd/mm/yyyy') AND efftdate<=TO_DATE(:Settlement,'dd/mm/yyyy'))";
                    // The time window is added only when both start and end are non-blank. If
                    // either one is blank, no TIMEADDED filter is added and the two parameters are
                    // not bound. Both bounds are inclusive.
                    if (string.IsNullOrWhiteSpace(tcStarttime) == false
                        && string.IsNullOrWhiteSpace(tcEndtime) == false)
                    {
                        lcSqlStr = lcSqlStr + " AND TIMEADDED>=:Starttime AND TIMEADDED<=:Endtime";
                    }
                    lcSqlStr += " AND CO_CODE NOT IN ('NKCPL')";
                    lcSqlStr += " AND EXCHANGE NOT IN ('MFSS')";
                    lcSqlStr += " AND GRP_CODE NOT IN ('ARDER')";
                    // The special indicator is an int appended as a literal, so 1 gives 'AND
                    // SPLAPP=1'; no parameter is bound for it.
                    lcSqlStr += " AND SPLAPP=" + tnIgnoreSpecialInd.ToString();
                    // Restricts parties to clients of the current firm and financial year whose
                    // trimmed cl_type equals the brokerage code and whose sub-broker is active and
                    // not in category 'I'. The same clause is repeated in every block below, so a
                    // change to it must be made in each copy.
                    lcSqlStr = lcSqlStr + " AND party_code IN (SELECT client_code FROM MSAJAG.client_brok_details WHERE exch=:Firmnumber AND year="
                         + ":Financialyear AND ltrim(rtrim(cl_type))=:Brokcode AND BROKUPFROMMASTER=0 AND SEGMENT_TYPE=:Settlement"
                         + " AND SUB_BROKER IN (SELECT cl_code FROM MSAJAG.client_master WHERE b_category<>'I' AND status<>'I' AND ltrim(rtrim(trantype))=ltrim(rtrim(cl_type))))";
                    // Adds a second OR-ed exchange and scrip test. With flag 0 it keeps rows whose
                    // scrip is absent from the other instrument class for each exchange group;
                    // with any other value it keeps rows whose scrip is present in it.
                    if (tnClearingexchange == 0)
                    {
                        lcSqlStr += " AND ((EXCHANGE IN('NSE','BSE','NSX') AND SCRIP_CD NOT IN(SELECT SYMBOL FROM MSAJAG.ANAND1 WHERE INSTRUMENT!='EQ'))";
                        lcSqlStr += " OR (EXCHANGE IN('NSEFO','BSEFO','NSX') AND SCRIP_CD NOT IN(SELECT ANAND_CODE FROM MSAJAG.ANAND1 WHERE INSTRUMENT='EQ')))";
                    }
                    else
                    {
                        lcSqlStr += " AND ((EXCHANGE IN('NSE','BSE','NSX') AND SCRIP_CD IN(SELECT ANAND_CODE FROM MSAJAG.ANAND1 WHERE INSTRUMENT='EQ'))";
                        lcSqlStr += " OR (EXCHANGE IN('NSEFO','BSEFO','NSX') AND SCRIP_CD IN(SELECT SYMBOL FROM MSAJAG.ANAND1 WHERE INSTRUMENT!='EQ')))";
                    }
                    if (string.IsNullOrWhiteSpace(tcStarttime) == false
                        && string.IsNullOrWhiteSpace(tcEndtime) == false)
                    {
                        lcSqlStr = lcSqlStr + " AND TIMEADDED>=:Starttime AND TIMEADDED<=:Endtime";
                    }
                    // UNION ALL keeps duplicate rows across the joined blocks instead of removing
                    // them.
                    lcSqlStr += " UNION ALL";
                    // Each selected row is normalised: TRANTYPE is fixed to 'XX', Productfrom to
                    // 'N' and Segment to the settlement filter. The cash exchanges BSE, NSE and
                    // NSX collapse to 'B', with IsCurrMember 'N' and SAUDATE replaced by the
                    // filter, while other exchanges keep their own values with IsCurrMember 'Y'.
                    lcSqlStr += " SELECT PARTY_CODE,0 AS SauDatedCode,'N' AS Productfrom,'XX' AS TranType,:Settlement as Segment,SEGMENT_TYPE AS Segmenttype,years";
                    lcSqlStr += ",CASE WHEN exchange IN ('BSE','NSE','NSX') THEN :Settlement ELSE SAUDATE END AS SAUDATE";
                    lcSqlStr += ",CASE WHEN exchange IN ('BSE','NSE','NSX') THEN 'N' ELSE 'Y' end AS IsCurrMember,dayclose,dealingtime,synchtime";
                    lcSqlStr += ",CASE WHEN exchange IN ('BSE','NSE','NSX') THEN 'B' else Exchange end as Exchange,COALESCE(TURNOVERTAX,0)AS TURNOVERTAX";
                    // COALESCE makes the result carry 0 instead of null for each charge column.
                    lcSqlStr += ",COALESCE(INSURANCE,0) AS INSURANCE,COALESCE(IMPORTDUTY,0) AS IMPORTDUTY,COALESCE(REGISTERFEEPRESENT,0) AS REGISTERFEEPRESENT";
                    lcSqlStr += ",COALESCE(TRANSFERCHARGE,0) AS TRANSFERCHARGE,COALESCE(MSEITAX,0) AS MSEITAX,COALESCE(STTPRESENT,0) AS STTPRESENT";
                    lcSqlStr += ",COALESCE(SEBITAX,0) AS SEBITAX,COALESCE(CSGLPRESENT,0) AS CSGLPRESENT,COALESCE(NNFINISE,0) AS NNFINISE";
                    lcSqlStr += ",COALESCE(CSINDEXFUTDT,0) AS CSINDEXFUTDT,COALESCE(ECPRESENT,0) AS ECPRESENT,COALESCE(CDGLPRESENT,0) AS CDGLPRESENT";
                    lcSqlStr += ",COALESCE(INSTENSETURNOVERCM,0) AS INSTENSETURNOVERCM,COALESCE(HNICDAY,0) AS HNICDAY,COALESCE(HNICBADELIVERY,0) AS HNICBADELIVERY,COALESCE(BAENSETURNOVERCM,0) AS BAENSETURNOVERCM,CH_TERMINAL_TAG,COALESCE(COMMITTEDTAXPAY,0) AS COMMITTEDTAXPAY";
                    lcSqlStr += ",COALESCE(LEVYONSCRIPS,0) AS LEVYONSCRIPS";
                    lcSqlStr += " FROM SCRIPIWSYS.DETAIL_DATA_1";
                    lcSqlStr += " WHERE TRANTYPE=:Broktype";
                    // This block reads only rows whose EXCHANGE and EXCHG are both 'CHOICE'.
                    // Unlike the DELETE part, it has no SEGMENT or instrument filter and no MFSS
                    // exclusion.
                    lcSqlStr += " AND EXCHANGE='CHOICE' AND EXCHG='CHOICE'";
                    lcSqlStr += " AND PARTY_CODE IN (SELECT CLIENT_CODE FROM MSAJAG.CLIENT_BROK_DETAILS WHERE CL_TYPE=:Broktype";
                    lcSqlStr += " AND BROKUPFROMMASTER=0)";
                    lcSqlStr += " AND PARTY_CODE NOT IN (SELECT SLAVECODE FROM msajag.MASTERBROK WHERE";
                    lcSqlStr += " eFFdTE>TO_DATE(:Firmnumber,'dd/mm/yyyy') AND efftdate<=TO_DATE(:Settlement,'dd/mm/yyyy'))";
                    if (string.IsNullOrWhiteSpace(tcStarttime) == false
                        && string.IsNullOrWhiteSpace(tcEndtime) == false)
                    {
                        lcSqlStr = lcSqlStr + " AND TIMEADDED>=:Starttime AND TIMEADDED<=:Endtime";
                    }
                    lcSqlStr += " AND CO_CODE NOT IN ('NKCPL')";
                    lcSqlStr += " AND GRP_CODE NOT IN ('ARDER')";
                    lcSqlStr += " AND SPLAPP=" + tnIgnoreSpecialInd.ToString();
                    lcSqlStr = lcSqlStr + " AND party_code IN (SELECT client_code FROM MSAJAG.client_brok_details WHERE exch=:Firmnumber AND year="
                         + ":Financialyear AND ltrim(rtrim(cl_type))=:Brokcode AND BROKUPFROMMASTER=0 AND SEGMENT_TYPE=:Settlement"
                         + " AND SUB_BROKER IN (SELECT cl_code FROM MSAJAG.client_master WHERE b_category<>'I' AND status<>'I' AND ltrim(rtrim(trantype))=ltrim(rtrim(cl_type))))";
                    // Sorting keeps each party's rows together, ordered by exchange and then by
                    // segment.
                    lcSqlStr += " ORDER BY PARTY_CODE,EXCHANGE,SEGMENT";
                }
                else
                {
                    // Product or client change: the text is a DELETE followed by two UNION ALL
                    // SELECT blocks. The first block keeps each row's TRANTYPE with Productfrom
                    // 'N'; the second has Productfrom 'Y' and is filtered by ASBA_CODE.
                    lcSqlStr += " DELETE FROM SCRIPIWSYS.DETAIL_DATA_1 WHERE TRANTYPE=:Broktype";
                    lcSqlStr += " AND PARTY_CODE IN (SELECT CLIENT_CODE FROM MSAJAG.CLIENT_BROK_DETAILS WHERE CL_TYPE=:Broktype";
                    lcSqlStr += " AND BROKUPFROMMASTER=0";
                    // With a client change, the client subquery is narrowed to the single
                    // :Clientcode, which is why its closing parenthesis is appended only after
                    // this optional clause.
                    if (tlClientcodechange == true)
                    {
                        lcSqlStr = lcSqlStr + " AND CLIENT_CODE=:Clientcode";
                    }
                    lcSqlStr += ")";
                    lcSqlStr += " AND SEGMENT=:Settlement";
                    lcSqlStr += " AND PARTY_CODE NOT IN (SELECT SLAVECODE FROM msajag.MASTERBROK WHERE";
                    lcSqlStr += " eFFdTE>TO_DATE(:Firmnumber,'dd/mm/yyyy') AND efftdate<=TO_DATE(:Settlement,'dd/mm/yyyy')";
                    // In the same way, the MASTERBROK exclusion is narrowed to the padded
                    // :Slavecode, so only that client's own master link can exclude it.
                    if (tlClientcodechange == true)
                    {
                        lcSqlStr = lcSqlStr + " AND SLAVECODE=:Slavecode";
                    }
                    lcSqlStr += ")";
                    if (tnClearingexchange == 0)
                    {
                        lcSqlStr += " AND EXCHANGE IN('NSEFO','BSEFO','NSX')";
                        lcSqlStr += " AND SCRIP_CD IN(SELECT SYMBOL FROM MSAJAG.ANAND1 WHERE INSTRUMENT!='EQ' AND  SETTLEMENT LIKE :Settlement || '%'";
                        // WHERE 1=2 is always false, so the OR term that follows decides the match
                        // on its own. Because AND binds tighter than OR, the terminal-tag and
                        // computation-code conditions appended next attach to that OR term.
                        lcSqlStr += " AND BROKERAGE IN(SELECT DISTINCT BROK_COMPUTION_CODE FROM MSAJAG.BROKTABLE WHERE 1=2";
                        if (tlProductchange == true)
                        {
                            // With a product change, the product code int is compared as a quoted
                            // string literal, so 7 gives BROK_SERVICE_TYPE='7'. Without one, any
                            // product code of a non-'EQ' instrument qualifies.
                            lcSqlStr += " OR BROK_SERVICE_TYPE='" + tnProductcode.ToString() + "'";
                        }
                        else
                        {
                            lcSqlStr += " OR BROK_SERVICE_TYPE IN(SELECT DISTINCT PROD_CODE FROM ANAND1 WHERE INSTRUMENT!='EQ')";
                        }
                        lcSqlStr += " AND BROK_TERMINAL_TAG IN('I')";
                        lcSqlStr += " AND BROK_COMPUTION_CODE IN(SELECT MAX(A.BROK_COMPUTION_CODE) FROM MSAJAG.BROKTABLE A WHERE CL_TYPE=:Broktype";
                        lcSqlStr += " AND TO_DATE(:Settlement,'dd/mm/yyyy')";
                        lcSqlStr += " BETWEEN BROK_PERS_FROM AND BROK_PERS_TO AND BROK_TERMINAL_TAG IN('I')" + "";
                        lcSqlStr += " AND REF_BROK_CODE=0 AND SAUDATEDCODE=0 AND TRANTYPE='XX' AND 1=2";
                        lcSqlStr += " GROUP BY BROK_SEGMENT,BROK_SERVICE_TYPE,BROK_SCRIP_NATURE,BROK_SCRIP_TYPE,BROK_TERMINAL_TAG))))";
                        // On top of the wider IN list above, the exchange is then pinned to a
                        // single value: 'NSEFO' in this branch and 'BSE' in the other.
                        lcSqlStr += " AND EXCHANGE='NSEFO'";
                        // Rows with these transaction types, a zero sctax or the 'ARDER' group are
                        // left out.
                        lcSqlStr += " AND TRANTYPE NOT IN('H','N','P','M')";
                        lcSqlStr += " AND SCRIP_CD NOT IN (SELECT SYMBOL FROM MSAJAG.ANAND1 WHERE INSTRUMENT!='EQ')";
                        lcSqlStr += " AND sctax!=0";
                        lcSqlStr += " AND GRP_CODE!='ARDER'";
                    }
                    else
                    {
                        // Cash-exchange counterpart of the block above: it uses 'EQ' instruments
                        // keyed by ANAND_CODE and takes the product match from 'EQ' instruments.
                        lcSqlStr += " AND EXCHANGE IN('BSE','NSE','NSX')";
                        lcSqlStr += " AND SCRIP_CD IN(SELECT ANAND_CODE FROM MSAJAG.ANAND1 WHERE INSTRUMENT='EQ' AND  SETTLEMENT LIKE :Settlement || '%'";
                        lcSqlStr += " AND BROKERAGE IN(SELECT DISTINCT BROK_COMPUTION_CODE FROM MSAJAG.BROKTABLE WHERE 1=2";
                        if (tlProductchange == true)
                        {
                            lcSqlStr += " OR BROK_SERVICE_TYPE='" + tnProductcode.ToString() + "'";
                        }
                        else
                        {
                            lcSqlStr += " OR BROK_SERVICE_TYPE IN(SELECT DISTINCT PROD_CODE FROM ANAND1 WHERE INSTRUMENT='EQ')";
                        }
                        lcSqlStr += " AND BROK_TERMINAL_TAG IN('I')";
                        lcSqlStr += " AND BROK_COMPUTION_CODE IN(SELECT MAX(A.BROK_COMPUTION_CODE) FROM MSAJAG.BROKTABLE A WHERE CL_TYPE=:Broktype";
                        lcSqlStr += " AND TO_DATE(:Settlement,'dd/mm/yyyy')";
                        lcSqlStr += " BETWEEN BROK_PERS_FROM AND BROK_PERS_TO AND BROK_TERMINAL_TAG IN('I')" + "";
                        lcSqlStr += " AND REF_BROK_CODE=0 AND SAUDATEDCODE=0 AND TRANTYPE='XX' AND 1=2";
                        lcSqlStr += " GROUP BY BROK_SEGMENT,BROK_SERVICE_TYPE,BROK_SCRIP_NATURE,BROK_SCRIP_TYPE,BROK_TERMINAL_TAG))))";
                        lcSqlStr += " AND EXCHANGE='BSE'";
                        lcSqlStr += " AND TRANTYPE NOT IN('H','N','P','M')";
                        lcSqlStr += " AND SCRIP_CD IN (SELECT ANAND_CODE FROM MSAJAG.ANAND1 WHERE INSTRUMENT='EQ')";
                        lcSqlStr += " AND sctax!=0";
                        lcSqlStr += " AND GRP_CODE!='ARDER'";
                    }
                    // Trailing filters shared by the DELETE part: the excluded company code and
                    // exchange, the special-indicator literal and the client membership clause.
                    lcSqlStr += " AND CO_CODE NOT IN ('NKCPL')";
                    lcSqlStr += " AND EXCHANGE NOT IN ('MFSS')";
                    lcSqlStr += " AND SPLAPP=" + tnIgnoreSpecialInd.ToString();
                    lcSqlStr = lcSqlStr + " AND party_code IN (SELECT client_code FROM MSAJAG.client_brok_details WHERE exch=:Firmnumber AND year="
                         + ":Financialyear AND ltrim(rtrim(cl_type))=:Brokcode AND BROKUPFROMMASTER=0 AND SEGMENT_TYPE=:Settlement"
                         + " AND SUB_BROKER IN (SELECT cl_code FROM MSAJAG.client_master WHERE b_category<>'I' AND status<>'I' AND ltrim(rtrim(trantype))=ltrim(rtrim(cl_type))))";
                    lcSqlStr += " UNION ALL";
                    // Unlike the plain-request SELECT, this block keeps each row's own
                    // SAUDATEDCODE and TRANTYPE and takes Segmenttype from SEGMENT.
                    lcSqlStr += " SELECT PARTY_CODE,SAUDATEDCODE,'N' AS Productfrom,TRANTYPE,:Settlement as Segment,SEGMENT as Segmenttype,years";
                    lcSqlStr += ",CASE WHEN exchange IN ('BSE','NSE','NSX') THEN :Settlement ELSE SAUDATE END AS SAUDATE";
                    lcSqlStr += ",CASE WHEN exchange IN ('BSE','NSE','NSX') THEN 'N' ELSE 'Y' end AS IsCurrMember,dayclose,dealingtime,synchtime";
                    lcSqlStr += ",CASE WHEN exchange IN ('BSE','NSE','NSX') THEN 'B' else Exchange end as Exchange,COALESCE(TURNOVERTAX,0)AS TURNOVERTAX";
                    lcSqlStr += ",COALESCE(INSURANCE,0) AS INSURANCE,COALESCE(IMPORTDUTY,0) AS IMPORTDUTY,COALESCE(REGISTERFEEPRESENT,0) AS REGISTERFEEPRESENT";
                    lcSqlStr += ",COALESCE(TRANSFERCHARGE,0) AS TRANSFERCHARGE,COALESCE(MSEITAX,0) AS MSEITAX,COALESCE(STTPRESENT,0) AS STTPRESENT";
                    lcSqlStr += ",COALESCE(SEBITAX,0) AS SEBITAX,COALESCE(CSGLPRESENT,0) AS CSGLPRESENT,COALESCE(NNFINISE,0) AS NNFINISE";
                    lcSqlStr += ",COALESCE(CSINDEXFUTDT,0) AS CSINDEXFUTDT,COALESCE(ECPRESENT,0) AS ECPRESENT,COALESCE(CDGLPRESENT,0) AS CDGLPRESENT";
                    lcSqlStr += ",COALESCE(INSTENSETURNOVERCM,0) AS INSTENSETURNOVERCM,COALESCE(HNICDAY,0) AS HNICDAY,COALESCE(HNICBADELIVERY,0) AS HNICBADELIVERY,COALESCE(BAENSETURNOVERCM,0) AS BAENSETURNOVERCM,CH_TERMINAL_TAG,COALESCE(COMMITTEDTAXPAY,0) AS COMMITTEDTAXPAY";
                    lcSqlStr += ",COALESCE(LEVYONSCRIPS,0) AS LEVYONSCRIPS";
                    // Client-change narrowing is not applied in this block, so its client filter
                    // comes only from the membership clause appended below.
                    lcSqlStr += " FROM scripiwsys.detail_data_1 WHERE TRANTYPE=:Broktype";
                    // Flag 0 reads NSEFO rows and any other value reads BSE rows; the OR-ed
                    // exchange and scrip test placed before the exchange pin is applied together
                    // with it.
                    if (tnClearingexchange == 0)
                    {
                        lcSqlStr += " AND ((EXCHANGE IN('BSE','NSE','NSX') AND SCRIP_CD NOT IN(SELECT ANAND_CODE FROM MSajag.ANAND1 WHERE INSTRUMENT!='EQ' AND  SETTLEMENT LIKE :Settlement || '%'))";
                        lcSqlStr += " OR (EXCHANGE IN('NSEFO','BSEFO','NSX') AND SCRIP_CD NOT IN(SELECT SYMBOL FROM MSajag.ANAND1 WHERE INSTRUMENT='EQ' AND  SETTLEMENT LIKE :Settlement || '%')))";
                        lcSqlStr += " AND EXCHANGE='NSEFO'";
                        lcSqlStr += " AND TRANTYPE NOT IN('H','N','P','M')";
                        lcSqlStr += " AND SCRIP_CD NOT IN (SELECT SYMBOL FROM MSAJAG.ANAND1 WHERE INSTRUMENT!='EQ')";
                        lcSqlStr += " AND sctax!=0";
                        lcSqlStr += " AND GRP_CODE!='ARDER'";
                    }
                    else
                    {
                        // In this branch ANAND1 is named without the MSAJAG schema prefix, so
                        // Oracle resolves it against the connecting user's schema or a synonym.
                        lcSqlStr += " AND ((EXCHANGE IN('BSE','NSE','NSX') AND SCRIP_CD NOT IN(SELECT ANAND_CODE FROM ANAND1 WHERE INSTRUMENT='EQ' AND  SETTLEMENT LIKE :Settlement || '%'))";
                        lcSqlStr += " OR (EXCHANGE IN('NSEFO','BSEFO','NSX') AND SCRIP_CD NOT IN(SELECT SYMBOL FROM ANAND1 WHERE INSTRUMENT!='EQ' AND  SETTLEMENT LIKE :Settlement || '%')))";
                        lcSqlStr += " AND EXCHANGE='BSE'";
                        lcSqlStr += " AND TRANTYPE NOT IN('H','N','P','M')";
                        lcSqlStr += " AND SCRIP_CD IN (SELECT ANAND_CODE FROM ANAND1 WHERE INSTRUMENT='EQ')";
                        lcSqlStr += " AND sctax!=0";
                        lcSqlStr += " AND GRP_CODE!='ARDER'";
                    }
                    lcSqlStr += " AND CO_CODE NOT IN ('NKCPL')";
                    lcSqlStr += " AND EXCHANGE NOT IN ('MFSS')";
                    lcSqlStr += " AND SPLAPP=" + tnIgnoreSpecialInd.ToString();
                    lcSqlStr = lcSqlStr + " AND party_code IN (SELECT client_code FROM MSAJAG.client_brok_details WHERE exch=:Firmnumber AND year="
                         + ":Financialyear AND ltrim(rtrim(cl_type))=:Brokcode AND BROKUPFROMMASTER=0 AND SEGMENT_TYPE=:Settlement"
                         + " AND SUB_BROKER IN (SELECT cl_code FROM MSAJAG.client_master WHERE b_category<>'I' AND status<>'I' AND ltrim(rtrim(trantype))=ltrim(rtrim(cl_type))))";
                    lcSqlStr += " UNION ALL";
                    // Third block: Productfrom 'Y', TRANTYPE fixed to 'XX', SAUDATEDCODE 0 and
                    // Segmenttype taken from BROK_SEGMENT. The rows it returns are chosen by
                    // ASBA_CODE below.
                    lcSqlStr += " SELECT PARTY_CODE,0 AS SAUDATEDCODE,'Y' AS Productfrom,'XX' AS TranType,:Settlement as Segment,BROK_SEGMENT as Segmenttype,years";
                    lcSqlStr += ",CASE WHEN exchange IN ('BSE','NSE','NSX') THEN :Settlement ELSE SAUDATE END AS SAUDATE";
                    lcSqlStr += ",CASE WHEN exchange IN ('BSE','NSE','NSX') THEN 'N' ELSE 'Y' end AS IsCurrMember,dayclose,dealingtime,synchtime";
                    lcSqlStr += ",CASE WHEN exchange IN ('BSE','NSE','NSX') THEN 'B' else Exchange end as Exchange,COALESCE(TURNOVERTAX,0)AS TURNOVERTAX";
                    lcSqlStr += ",COALESCE(INSURANCE,0) AS INSURANCE,COALESCE(IMPORTDUTY,0) AS IMPORTDUTY,COALESCE(REGISTERFEEPRESENT,0) AS REGISTERFEEPRESENT";
                    lcSqlStr += ",COALESCE(TRANSFERCHARGE,0) AS TRANSFERCHARGE,COALESCE(MSEITAX,0) AS MSEITAX,COALESCE(STTPRESENT,0) AS STTPRESENT";
                    lcSqlStr += ",COALESCE(SEBITAX,0) AS SEBITAX,COALESCE(CSGLPRESENT,0) AS CSGLPRESENT,COALESCE(NNFINISE,0) AS NNFINISE";
                    lcSqlStr += ",COALESCE(CSINDEXFUTDT,0) AS CSINDEXFUTDT,COALESCE(ECPRESENT,0) AS ECPRESENT,COALESCE(CDGLPRESENT,0) AS CDGLPRESENT";
                    lcSqlStr += ",COALESCE(INSTENSETURNOVERCM,0) AS INSTENSETURNOVERCM,COALESCE(HNICDAY,0) AS HNICDAY,COALESCE(HNICBADELIVERY,0) AS HNICBADELIVERY,COALESCE(BAENSETURNOVERCM,0) AS BAENSETURNOVERCM,CH_TERMINAL_TAG,COALESCE(COMMITTEDTAXPAY,0) AS COMMITTEDTAXPAY";
                    lcSqlStr += ",COALESCE(LEVYONSCRIPS,0) AS LEVYONSCRIPS";
                    lcSqlStr += " FROM scripiwsys.detail_data_1 WHERE TRANTYPE=:Broktype";
                    if (tnClearingexchange == 0)
                    {
                        lcSqlStr += " AND EXCHANGE='NSEFO'";
                        lcSqlStr += " AND TRANTYPE NOT IN('H','N','P','M')";
                        lcSqlStr += " AND SCRIP_CD IN (SELECT SYMBOL FROM MSAJAG.ANAND1 WHERE INSTRUMENT!='EQ')";
                        lcSqlStr += " AND sctax!=0";
                        lcSqlStr += " AND GRP_CODE!='ARDER'";
                    }
                    else
                    {
                        lcSqlStr += " AND EXCHANGE='BSE'";
                        lcSqlStr += " AND TRANTYPE NOT IN('H','N','P','M')";
                        lcSqlStr += " AND SCRIP_CD IN (SELECT ANAND_CODE FROM MSAJAG.ANAND1 WHERE INSTRUMENT='EQ')";
                        lcSqlStr += " AND sctax!=0";
                        lcSqlStr += " AND GRP_CODE!='ARDER'";
                    }
                    // With a product change, ASBA_CODE must be an nse_cd from brokall whose
                    // bkg_flag equals the product code, appended unquoted as a number, and
                    // PRODUCTCODE must be 0. Without one, any service type of BROKTABLE rows with
                    // scrip nature 'A' and terminal tag 'I' or 'A' qualifies.
                    if (tlProductchange == true)
                    {
                        lcSqlStr += " AND ASBA_CODE IN (select nse_cd from MSAJAG.brokall where bkg_flag=" + tnProductcode.ToString();
                        lcSqlStr += ") AND PRODUCTCODE=0";
                    }
                    else
                    {
                        lcSqlStr += " AND ASBA_CODE IN(SELECT DISTINCT (BROK_SERVICE_TYPE) FROM MSAJAG.BROKTABLE WHERE BROK_SCRIP_NATURE='A'";
                        lcSqlStr += " AND BROK_TERMINAL_TAG IN('I','A') AND REF_BROK_CODE=0 AND SAUDATEDCODE=0 AND TRANTYPE='XX')";
                    }
                    lcSqlStr += " AND CO_CODE NOT IN ('NKCPL')";
                    lcSqlStr += " AND GRP_CODE NOT IN ('ARDER')";
                    lcSqlStr += " AND SPLAPP=" + tnIgnoreSpecialInd.ToString();
                    lcSqlStr = lcSqlStr + " AND party_code IN (SELECT client_code FROM MSAJAG.client_brok_details WHERE exch=:Firmnumber AND year="
                         + ":Financialyear AND ltrim(rtrim(cl_type))=:Brokcode AND BROKUPFROMMASTER=0 AND SEGMENT_TYPE=:Settlement"
                         + " AND SUB_BROKER IN (SELECT cl_code FROM MSAJAG.client_master WHERE b_category<>'I' AND status<>'I' AND ltrim(rtrim(trantype))=ltrim(rtrim(cl_type))))";
                    lcSqlStr += " ORDER BY PARTY_CODE,EXCHANGE,FromELTALIO,SEGMENT";
                }
                // The command runs on the caller's connection. With BindByName set, each
                // placeholder is matched by name, so :Settlement and :Broktype, which occur many
                // times, each need only one parameter.
                OracleCommand loCommand = new OracleCommand(lcSqlStr, loLdcommon.gcConn);
                loCommand.BindByName = true;
                // These five parameters are added on every path because both command shapes
                // reference them.
                AddTextParameter(loCommand, "Broktype", tcBroktype);
                AddTextParameter(loCommand, "Brokcode", tcBrokcode);
                AddTextParameter(loCommand, "Settlement", tcInstsettlementfilter);
                AddTextParameter(loCommand, "Firmnumber", loLdcommon.gcFirmnumber);
                AddTextParameter(loCommand, "Financialyear", loLdcommon.gnFinancialyear.ToString());
                // Start and end are bound under exactly the condition that added the TIMEADDED
                // filter, so the text and the parameters stay in step.
                if (tlProductchange == false && tlClientcodechange == false
                    && string.IsNullOrWhiteSpace(tcStarttime) == false
                    && string.IsNullOrWhiteSpace(tcEndtime) == false)
                {
                    AddTextParameter(loCommand, "Starttime", tcStarttime);
                    AddTextParameter(loCommand, "Endtime", tcEndtime);
                }
                // Both client placeholders take the same code, but Slavecode is padded with spaces
                // to 10 characters, so 'A123' becomes 'A123' followed by six spaces. A null client
                // code makes PadRight throw, which lands in the catch block and returns null.
                if (tlClientcodechange == true)
                {
                    AddTextParameter(loCommand, "Clientcode", tcClientcode);
                    AddTextParameter(loCommand, "Slavecode", tcClientcode.PadRight(10, ' '));
                }
                // The adapter is stored on the shared loLdcommon object and disposed in the
                // finally block.
                loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);
                DataTable dtResults = new DataTable();
                // Fill executes the built command text and loads whatever rows it yields into
                // dtResults.
                int lnRows = loLdcommon.moDataadapter.Fill(dtResults);
                // An empty result counts as a failure: the table is disposed, null is returned and
                // gcErrormessage tells the caller why.
                if (dtResults.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No Data Found for Selected Product";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    dtResults?.Dispose();
                    dtResults = null;
                    lcSqlStr = null;
                    return null;
                }
                else
                {
                    // On success gcErrormessage carries the row count, so 12 rows give 'Number of
                    // Rows updated :- 12'; the field is therefore not only an error channel.
                    loLdcommon.gcErrormessage = "Number of Rows updated :- " + dtResults.Rows.Count.ToString();
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                }
                lcSqlStr = null;
                return dtResults;
            }
            catch (Exception excep)
            {
                string lcStackTrace = string.Empty;
                // Pulls a line-number suffix from the stack trace. When 'line' occurs after the
                // trace's first character, the text starting six characters past its first
                // occurrence is kept; otherwise the suffix stays empty.
                if (Regex.IsMatch(excep.StackTrace, @"line"))
                {
                    if (Regex.Match(excep.StackTrace, @"line").Index > 0)
                    {
                        lcStackTrace = Convert.ToString(excep.StackTrace.Substring
                                                        (excep.StackTrace.IndexOf("line", 0) + 6));
                    }
                }
                // The message combines the exception text, the method name and the extracted
                // suffix. It is logged together with the firm, the user and the command text built
                // up to the failure.
                loLdcommon.gcErrormessage = excep.Message + Environment.NewLine + " At method :" + MethodInfo.GetCurrentMethod().Name + " In Line Number " + lcStackTrace;
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, excep.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUsername, lcSqlStr);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
            finally
            {
                // Runs on every exit, including the early validation returns. The shared adapter
                // and connection are disposed and nulled, so loLdcommon holds no connection after
                // any call and must be given a new open one before the next.
                loLdcommon.moDataadapter?.Dispose();
                loLdcommon.moDataadapter = null;
                loLdcommon.gcConn?.Dispose();
                loLdcommon.gcConn = null;
            }
        }

        /// <summary>
        /// Adds a named Varchar2 parameter, so every value, numeric ones included, is sent as text.
        /// The cast to object lets ?? combine a string with DBNull.Value, so a null argument is
        /// sent as a database NULL.
        /// </summary>
        private static void AddTextParameter(OracleCommand loCommand, string tcName, string tcValue)
        {
            OracleParameter loParameter = new OracleParameter(tcName, OracleDbType.Varchar2);
            loParameter.Value = (object)tcValue ?? DBNull.Value;
            loCommand.Parameters.Add(loParameter);
        }
    }
}
