/*
 * Loads exchange client registration (UCC) data for the current user's firm as a DataSet. The
 * caller picks one of two queries: a list of client codes for every eligible NSE client, or a full
 * detail row for one client code. Each query is built as SQL text with the firm number, and any
 * client code, placed directly into the string. It then runs through the shared database object
 * with a cursor parameter. Each successful run is recorded in option history, and the command is
 * disposed whether or not the run succeeds.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;
using System.Data.OleDb;
using System.Security.Cryptography;

namespace DAL
{
   public partial class dalCliuccdetails
    {
        #region  UCC Details
        /// <summary>
        /// Count is an out parameter that must be assigned before return; it is only ever set to
        /// zero, so callers should count rows in the returned DataSet instead.
        /// </summary>
        public DataSet GetUccDetails(int? vRecordnumber, bool AllRecords, string ccliencode, out int Count)
        {
            DataSet dsTmpRecord = new DataSet();

            DbCommand dbSq = null; string sSQL = string.Empty;
            // Initialises the connection with the current user before any SQL is built; the same
            // lcl instance later supplies the operator filter for the all-records query.
            Ldcommon.ldclasslibrary lcl = new ldclasslibrary(); DBConnection.Initconnection(CurrUserObj, lcl, "");
            try
            {
                Count = 0;
                #region branch condition
                // True returns only the stakcode column for NSE clients of category B or C; false
                // returns the wide detail row, using column aliases, for the single client in
                // ccliencode.
                if (AllRecords == true)
                {
                    sSQL = @"select  c.stakcode" +
                      " from client c inner join clientexchange e on c.branchcode = e.excparent" +
                      @" inner join exchange m on m.excode = e.exccode
                     where csinceno is not null and (stakcat = 'B' or stakcat = 'C') and
                     exchange= 'NSE'";

                    // The firm number is appended unquoted here, while the single-client branch
                    // wraps it in quotes.
                    sSQL = sSQL + " and orgcode =" + CurrUserObj.FirmNumber;

                    // Adds the logged-in operator's restriction on column stakcode of alias c, so
                    // the list covers only clients that operator may see.
                    sSQL += lcl.Loginoperatorfilter("c", "stakcode", 1, true);


                }
                else
                {
                    sSQL = @" SELECT 
 
CCGRPCODE CliCode, 
CCNAME CliName,
CCUCCCODE UCC_CODE,
CCNATURECODE PAN,
--CCNATURECODE PAN_RELATED,
DECODE(CCGEN, 1, 'MALE', 'FEMALE') GEN,
CCPERIOD DOB,
CASE WHEN CCTYPGRCODE = '01' THEN 'INDIVIDUAL' ELSE 'NON INDIVIDUAL' END TYPGR,
CCREF FATHERNAME,
CCPENNO OCC_CODE,
CCADD1 ADD1,
CCADD2 ADD2,
CCADD3 ADD3,
CCPIN PIN,
CCTRADE CITY,
CCTYPECODE STATE,
CCUSERNAME COUNTRY,
CCINSTANO PHONNO,
CCEMAIL EMAIL,
CCINSREF ANNUALINCOME,
CCDRVLNO GUARDIANNAME,
CCDRVLNO GUARDIANPAN,
CCDNO NETWORTH,
--CCBANKBRANCH IDENTIFICATIONTYPE,
--CCDPNAME IDENTIFICATIONNUMBER,
CASE WHEN CCDESPTCODE = '01' THEN 'ASIAN - INDIAN' ELSE 'Others' END NATIONALITY,
CCSCRCODE RES_STATUS,
DECODE(CCCharge, 1, 'BENEFICIARY OWNER', 'POA Holder') ACC_HOLDER,
--CCCharge BEN_OWNER,
--Exchangean SIS_REASON_CD,
--Exchange1an SIS_EXECUTION_DT,
case when CCSMSENABLED=0 then 'ALL' else '' end PROHIBITIONCODE,
CCDESPTCODE NATIONALITY,
substr(cccategory,1,10) TAX_STATUS,
toinch(VICODE) MAPIN_ID,
CCBANKACNO BANK_ACC_NO,
CCDEPOSRNAME BANK_NAME,
CCDEPOSRCODE BANK_TYPE_CD,
CCBANKACTYPE BANK_TYPE,
CCBANKBRANCH BANK_BRANCH_NAME,
case when ccauthinstano='' then null else 'DPID_CODE' end ACC_TYPE,
DECODE(CCTYPGRCODE, '01', 1, 2) CASH_DERIVATIVE,
CCDOJ EFF_FROM,
ccclosdt eff_to,
CCHALFYEAR HO_BRANCH_CODE,
CCAASCODE LIVINGSINCE,
CCDLWNO  INCOMERANGE,
CCDLPRNAME  GSTSTATECODE,
CCSTATE OCCDETAIL,
ccmothername MOTHERNAME,
ccaddcode priroldcode,
CCCOURIERABBR ACCOPENDATE,
CCSUBTYPECODE EXPYEAR,
CCOPERATION AlternateCONTACTPERSON,
CCEVERIFICATION GRADE,
CCRECEVENT INSUFFEXPYEAR,
CCBROKERABBR AADHARNO,
CCLANGUAGE LANGUAGE,
'TRADED_BY' TRADED_BY,
ccgst PMLA_FLAG,
ccserialno formno,
CCEXCNAME MaritalStatus,
CCCALLEXCLUDE RULE,
CCDTVALUES1 MiddleName,
CCLOGPULL KRA_VERIFIED,
ccsegdate KRA,
cccontactper designation,
cceveripaddress DRN_CODE,
ccblock HOLDINGVAL_NO,
ccslip FIRSTNAME  ,
'' LASTNAME  ,
CCGSTIN TITLECODE  ,
'' COUNTRYCODE ,
'' ADDRSTATUS1 ,
'' ADDRSTATUS2 ,
'' ADDR_STAT_3 ,
'' GUARD_PAN ,
ccblock HOLDING ,
'' FIRST_HOLDER_PAN , 
CCSTINBRANCH FIRST_ALERN_CNO , 
'' SECOND_HOLDER_NAME,
'' SECOND_HOLDER_PAN,
ccdikdate IDENI_VERI ,
'' ADDR_SAME_FLG ,
CCRECWEFR START_DATE  ,
'' END_DATE  ,
'' NEW_UCC ,

UGECodeName as CCBS,
substr(RTRIM(:Ugstgstin_sCbscode,','),9,2) STCBSCODE,
ccpenno occupator,
NVL(SUBSTR(CCSWD,7,2), substr(CCSWD,1,2)) TITLE,
regexp_replace(CCACDTLS, '[<20><>]+', '') RESSTD,
RTRIM(:Ugstgstin_sCbscode,',') CBSCODE
--CCCATEGORY,
  FROM CLIENT 
 
WHERE CSINCENO IS NOT NULL AND AUTHORISE IN (0,3) and 
         Ccdivbank =1 and Orgcode= '" + CurrUserObj.FirmNumber + "'";

                    // Null becomes an empty string, and each single quote is doubled so a code
                    // such as O'NEIL stays inside the SQL literal.
                    sSQL = sSQL + @" AND CCGRPCODE ='" + (ccliencode ?? string.Empty).Replace("'", "''") + "'";
                }
                #endregion
                dbSq = dBase.GetSqlStringCommand(sSQL);
                // A cursor output parameter named REFCURSOR is attached before execution.
                DBHelper.AddCursor(ref dbSq, "REFCURSOR");

                dsTmpRecord = dBase.ExecuteDataSet(dbSq);

                // The message depends on whether ccliencode equals "ALL", not on AllRecords, so an
                // all-records call with any other code is logged as "Single Client".
                string sMsg = @"Excution Query No 1382 for " + (ccliencode == "ALL" ? "All Clients" : "Single Client");
                short iClientcount = 1382;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("UCCList", sMsg, iClientcount, "", "", "", 0, true);

            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception that carries only the original message text.
                throw new Exception(ex.Message.ToString());
            }
            finally
            {
                // dbSq is still null if the failure happened before the command was created.
                if (dbSq != null) dbSq.Dispose();
            }
            return dsTmpRecord;
        }
        #endregion
    }
}
