using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using DAL;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
   /// <summary>
   /// Back-office data access for one user. glcc is set up once in the constructor and reused by
   /// every method, and most methods pass it to DBConnection.Kill before returning.
   /// </summary>
   public partial class dalAlbezoTrade : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database gcDBase;
        string gcErrormessage;

        private Ldcommon.ldclasslibrary glcc = null;

        /// <summary>
        /// GetBill replaces this adapter on each call.
        /// </summary>
        public OracleDataAdapter moDataadapter = new OracleDataAdapter();
        modUser guser = null;

        /// <summary>
        /// Prepares glcc through DBConnection.Initconnection and resolves gcDBase for the same
        /// user.
        /// </summary>
        public dalAlbezoTrade(modUser currUser)
        {
            glcc = new Ldcommon.ldclasslibrary();
            guser = currUser;
            DBConnection.Initconnection(currUser, glcc, "");
            gcDBase = DBHelper.GetDatabase(guser);
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal, e.g. O'Neil becomes
        /// O''Neil. It is only valid inside such literals. Null stays null, which concatenation
        /// turns into ''.
        /// </summary>
        private static string QuoteSql(string tcValue)
        {
            return tcValue?.Replace("'", "''");
        }

        #region Financial Statement
        /// <summary>
        /// getFinancial Statement
        /// </summary>
        public DataTable getFinancialstatement(string tcClientcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode,
            int tnEntireproduct, string tcProductcode, string tcFilepath)
        {

            // The literals below are passed by position and must follow the parameter order of
            // lobLD.getFinancialstatement.
            financialstatement.financestmt lobLD = new financialstatement.financestmt();
            try
            {
                DataSet finalDataSet = new DataSet();

                int Accountbrokeragetype = 0;
                int groupforfootersummary = 3;
                int godisplayunbilled = 1;
                string menu_group = "FIRMPRODUCT";

                string includeprodcode = "clientgrid|" + tcClientcode + "|" + "false";

                if (tnEntireproduct == 0)
                {
                    // Turns a comma list into the pipe grid format. For client "C1" and products
                    // "A,B" the result is "clientgrid|C1|false|productgrid|A|false|B|false".
                    // tcProductcode must not be null when tnEntireproduct is 0.
                    includeprodcode += "|" + "productgrid|" + tcProductcode.Replace(",", "|false|") + "|false";
                }

                int selectbillrefno = 0;
                int userhasmasteraccess = 0;
                int parameter = 0;
                string basefolder = "";
                string pdffile = "";
                finalDataSet = lobLD.getFinancialstatement(tdStartdate, tdEnddate, Accountbrokeragetype, groupforfootersummary,
                                                godisplayunbilled, menu_group, "",
                                                includeprodcode, "", selectbillrefno,
                                                userhasmasteraccess, tnParticularexchange, tcExchangecode, parameter
                                                , basefolder, pdffile, glcc, 0, 0, 0);

                // Only the first table of the returned set is used; a set with no tables throws
                // here.
                return finalDataSet.Tables[0];

            }
            finally
            {
                // Runs on every exit path, so glcc is handed to DBConnection.Kill whether or not
                // the call succeeded.
                DBConnection.Kill(glcc);
                lobLD.Dispose();
                lobLD = null;
            }

        }
        #endregion

        public DataSet ExportTradefile(DateTime tdStartdate, DateTime tdEnddate)
        {
            string lcsql = string.Empty;
            DataSet TradeDetails = new DataSet();
            try
            {
                Albezo.Albezo oblmgl = new Albezo.Albezo();
                TradeDetails = oblmgl.getTradefile(glcc, tdStartdate, tdEnddate);
                gcErrormessage = glcc.gcErrormessage;
                // The called code reports failure through glcc.gcErrormessage instead of throwing,
                // so the message is checked here and turned into an exception.
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
                return TradeDetails;
            }
            finally
            {
                DBConnection.Kill(glcc);
            }
        }

        public DataTable getClientdetails(string tcClientcode)
        {
            string lcSql = string.Empty;
            try
            {
                DataTable dt = new DataTable();
                // The two SELECTs joined by UNION ALL must keep the same column count and order.
                // The first gives one row for the client itself, with CLIENT_CODE as ACCOUNTCODE.
                // The second gives one row per CLIENT_accounts entry, with DEALING_CODE as
                // ACCOUNTCODE. The '' columns hold the fixed output layout.
                lcSql = @"SELECT C.CLIENT_NAME CLIENTNAME, C.CLIENT_NAME NAME, C.CLIENT_CODE INSTITUTIONCODE, C.CLIENT_CODE CLIENTCODE,C.CLIENT_CODE ACCOUNTCODE,
C.CLIENT_STATUS ACCOUNTSTATUS, to_date(CLI.REGISTRATION_DATE, 'DD-MM-YYYY') INSTITUTIN_REG_DATE, CLI.CLIENT_TYPE INSTITUTIONTYPE, '' INSTITUTION_REG_NO,
'' AGRIATTACHMENT1, '' AGRIATTACHMENT2, '' AGRIATTACHMENT3, '' CASTATTACHMENT1, '' CASTATTACHMENT2, '' CASTATTACHMENT3, '' CASTATTACHMENT4, '' ID_ATTACH1, 
'' ID_NUMBER, '' ID_PLACE, '' ID_TYPE, 
to_date(CLI.START_DATE, 'DD-MM-YYYY') FILLER1, to_date(C.CONFIRMATION_DATE, 'DD-MM-YYYY') FILLER2, 
to_date(CLI.REGISTRATION_DATE, 'DD-MM-YYYY') FILLER3,
'' FILLER4,'' FILLER5,'' FILLER6,'' FILLER7,'' FILLER8,'' FILLER9,'' FILLER10,
'' ADDRESS1,C.ADDL_ADDRESS1 ADDITIONAL_ADDRESS1,C.ADDL_ADDRESS2 ADDITIONAL_ADDRESS2,
C.ADDRESS1 AS JURIDICTION_ADDRESS1,C.ADDRESS2 JURIDICTION_ADDRESS2,C.ADDRESS3 JURIDICTION_ADDRESS3,
'' LAND_MARK, C.CITY CITY,C.CITY COUNTRY,C.PIN_CODE ZIP,C.CITY STATE,
C.ADDRESS1 MAILING_ADDRESS1,C.ADDRESS2 MAILING_ADDRESS2,C.ADDRESS3 MAILING_ADDRESS3,
  '' MOBILE1,'' MOBILE2,  
C.PHONE_OFF PHONE1,C.PHONE_RES PHONE2,   '' DMAT_AC_NO, '' DMAT_DPID,''   
PANNO,'' PANSTATUS, PAN_EXM_CATEGORY PANEXEMPTCATEGORY, PAN_HOLDERTYPE PANHOLDERTYPE,'' EXEMPTCATEGORY
, '' EDUCATION, '' FAX1,'' FAX2, '' TAX_STATUS, C.EMAIL_ADDRESS EMAIL1,C.EMAIL_ADDRESS EMAIL2,
'' BSEUCC ,'' NSECMBUCC ,'' NSEFOCM ,'' NSECDUCC ,'' MCXUCC,'' NCDEXUCCCODE ,'' NSEFONCF ,'' MEMBERSHORTNAME
,'' DELIVER_MAIL_TO,'' DELIVER_ADD1,'' DELIVER_ADD2,'' DELIVER_ADD3,
'' DELIVER_MODE,'' DELIVERY_FREQUENCY,'' BOID,'' RATIONCARDNO,
'' BANK1_CODE,'' BANK1_NAME,'' BANK1_AC_NO,'' BANK1_AC_TYPE,'' BANK1_BRANCH_ADD1,'' BANK1_BRANCH_ADD2,'' BANK1_BRANCH_CITY
,'' BANK1_MIRCR_CODE,'' BANK1_MICR,'' BANK1_IFSC,'' BANK1_PRIMARY
,'' BANK2_CODE,'' BANK2_NAME,'' BANK2_AC_NO,'' BANK2_AC_TYPE,'' BANK2_BRANCH_ADD1,'' BANK2_BRANCH_ADD2,'' BANK2_BRANCH_CITY
,'' BANK2_MIRCR_CODE,'' BANK2_MICR,'' BANK2_IFSC,'' BANK2_PRIMARY
,'' BANK3_CODE,'' BANK3_NAME,'' BANK3_AC_NO,'' BANK3_AC_TYPE,'' BANK3_BRANCH_ADD1,'' BANK3_BRANCH_ADD2,'' BANK3_BRANCH_CITY
,'' BANK3_MIRCR_CODE,'' BANK3_MICR,'' BANK3_IFSC,'' BANK3_PRIMARY
,'' BANK4_CODE,'' BANK4_NAME,'' BANK4_AC_NO,'' BANK4_AC_TYPE,'' BANK4_BRANCH_ADD1,'' BANK4_BRANCH_ADD2,'' BANK4_BRANCH_CITY
,'' BANK4_MIRCR_CODE,'' BANK4_MICR,'' BANK4_IFSC,'' BANK4_PRIMARY
,'' BANK5_CODE,'' BANK5_NAME,'' BANK5_AC_NO,'' BANK5_AC_TYPE,'' BANK5_BRANCH_ADD1,'' BANK5_BRANCH_ADD2,'' BANK5_BRANCH_CITY
,'' BANK5_MIRCR_CODE,'' BANK5_MICR,'' BANK5_IFSC,'' BANK5_PRIMARY
, C.DOB DOB, C.DOB DOR,
'' ID5_ATTACH1,'' ID5_NUMBER,'' ID5_PLACE,'' ID4_TYPE,
'' ID4_ATTACH1,'' ID4_NUMBER,'' ID4_PLACE,'' ID4_TYPE, ''  NATIONALITY
,C.EMAIL_ADDRESS NOMINEE_NAME, '' NOMINEE_RELATION
, case when UPPER(C.SEX_INSTITUTION) = 'MALE' then 'm' else 'f' end    GENDER, case when UPPER(C.SEX_INSTITUTION) = 'MALE' then 'Mr' else '' end   TITLE
, to_date(CLI.REGISTRATION_DATE, 'DD-MM-YYYY') INSERTAUDITUPDATE
, C.REMARKS UPDATECONFIRM, '' NSEFOCM_PERM_RECIEVE ,'' NSECMBUCC_PERM_RECIEVE ,'' NSECDUCC_PERM_RECIEVE
, '' BSEUCC_PERM_RECIEVE, '' MCXUCC_PERM_RECIEVE, '' NCDEXUCCCODE_PERM_RECIEVE, '' FILLER11,'' FILLER12,'' FILLER13,'' FILLER14
,'' FILLER15,'' FILLER16,'' FILLER17,'' FILLER18,'' FILLER19,'' FILLER20,'' FILLER21,'' FILLER22,'' FILLER23,'' FILLER24,'' FILLER25,'' FILLER26,'' FILLER27,'' FILLER28,'' FILLER29,'' FILLER30
From CLIENT1 C
LEFT JOIN CLIENT2 CLI ON CLI.CLIENT_CODE = C.CLIENT_CODE
WHERE  C.CLIENT_CODE = '" + QuoteSql(tcClientcode) + "'";
                lcSql += " AND C.FIRM_NUMBER = '" + glcc.gcFirmnumber + "'";
                // The WHERE on CA.CLIENT_CODE drops clients with no account rows, so this half
                // adds nothing for them.
                lcSql += @" UNION ALL 
SELECT C.CLIENT_NAME CLIENTNAME, C.CLIENT_NAME NAME, C.CLIENT_CODE INSTITUTIONCODE, CA.CLIENT_CODE CLIENTCODE,CA.DEALING_CODE ACCOUNTCODE,
CA.CLIENT_STATUS ACCOUNTSTATUS, to_date(CLI.REGISTRATION_DATE, 'DD-MM-YYYY') INSTITUTIN_REG_DATE, CLI.CLIENT_TYPE INSTITUTIONTYPE, '' INSTITUTION_REG_NO,
'' AGRIATTACHMENT1, '' AGRIATTACHMENT2, '' AGRIATTACHMENT3, '' CASTATTACHMENT1, '' CASTATTACHMENT2, '' CASTATTACHMENT3, '' CASTATTACHMENT4, '' ID_ATTACH1, 
'' ID_NUMBER, '' ID_PLACE, '' ID_TYPE, 
to_date(CLI.START_DATE, 'DD-MM-YYYY') FILLER1, to_date(C.CONFIRMATION_DATE, 'DD-MM-YYYY') FILLER2, 
to_date(CLI.REGISTRATION_DATE, 'DD-MM-YYYY') FILLER3,
'' FILLER4,'' FILLER5,'' FILLER6,'' FILLER7,'' FILLER8,'' FILLER9,'' FILLER10,
'' ADDRESS1,C.ADDL_ADDRESS1 ADDITIONAL_ADDRESS1,C.ADDL_ADDRESS2 ADDITIONAL_ADDRESS2,
C.ADDRESS1 AS JURIDICTION_ADDRESS1,C.ADDRESS2 JURIDICTION_ADDRESS2,C.ADDRESS3 JURIDICTION_ADDRESS3,
'' LAND_MARK, C.CITY CITY,C.CITY COUNTRY,C.PIN_CODE ZIP,C.CITY STATE,
C.ADDRESS1 MAILING_ADDRESS1,C.ADDRESS2 MAILING_ADDRESS2,C.ADDRESS3 MAILING_ADDRESS3,
  '' MOBILE1,'' MOBILE2,  
C.PHONE_OFF PHONE1,C.PHONE_RES PHONE2,   '' DMAT_AC_NO, '' DMAT_DPID,''   
PANNO,'' PANSTATUS, PAN_EXM_CATEGORY PANEXEMPTCATEGORY, PAN_HOLDERTYPE PANHOLDERTYPE,'' EXEMPTCATEGORY
, '' EDUCATION, '' FAX1,'' FAX2, '' TAX_STATUS, C.EMAIL_ADDRESS EMAIL1,C.EMAIL_ADDRESS EMAIL2,
'' BSEUCC ,'' NSECMBUCC ,'' NSEFOCM ,'' NSECDUCC ,'' MCXUCC,'' NCDEXUCCCODE ,'' NSEFONCF ,'' MEMBERSHORTNAME
,'' DELIVER_MAIL_TO,'' DELIVER_ADD1,'' DELIVER_ADD2,'' DELIVER_ADD3,
'' DELIVER_MODE,'' DELIVERY_FREQUENCY,'' BOID,'' RATIONCARDNO,
'' BANK1_CODE,'' BANK1_NAME,'' BANK1_AC_NO,'' BANK1_AC_TYPE,'' BANK1_BRANCH_ADD1,'' BANK1_BRANCH_ADD2,'' BANK1_BRANCH_CITY
,'' BANK1_MIRCR_CODE,'' BANK1_MICR,'' BANK1_IFSC,'' BANK1_PRIMARY
,'' BANK2_CODE,'' BANK2_NAME,'' BANK2_AC_NO,'' BANK2_AC_TYPE,'' BANK2_BRANCH_ADD1,'' BANK2_BRANCH_ADD2,'' BANK2_BRANCH_CITY
,'' BANK2_MIRCR_CODE,'' BANK2_MICR,'' BANK2_IFSC,'' BANK2_PRIMARY
,'' BANK3_CODE,'' BANK3_NAME,'' BANK3_AC_NO,'' BANK3_AC_TYPE,'' BANK3_BRANCH_ADD1,'' BANK3_BRANCH_ADD2,'' BANK3_BRANCH_CITY
,'' BANK3_MIRCR_CODE,'' BANK3_MICR,'' BANK3_IFSC,'' BANK3_PRIMARY
,'' BANK4_CODE,'' BANK4_NAME,'' BANK4_AC_NO,'' BANK4_AC_TYPE,'' BANK4_BRANCH_ADD1,'' BANK4_BRANCH_ADD2,'' BANK4_BRANCH_CITY
,'' BANK4_MIRCR_CODE,'' BANK4_MICR,'' BANK4_IFSC,'' BANK4_PRIMARY
,'' BANK5_CODE,'' BANK5_NAME,'' BANK5_AC_NO,'' BANK5_AC_TYPE,'' BANK5_BRANCH_ADD1,'' BANK5_BRANCH_ADD2,'' BANK5_BRANCH_CITY
,'' BANK5_MIRCR_CODE,'' BANK5_MICR,'' BANK5_IFSC,'' BANK5_PRIMARY
, C.DOB DOB, C.DOB DOR,
'' ID5_ATTACH1,'' ID5_NUMBER,'' ID5_PLACE,'' ID4_TYPE,
'' ID4_ATTACH1,'' ID4_NUMBER,'' ID4_PLACE,'' ID4_TYPE, ''  NATIONALITY
,C.EMAIL_ADDRESS NOMINEE_NAME, '' NOMINEE_RELATION
, case when UPPER(C.SEX_INSTITUTION) = 'MALE' then 'm' else 'f' end    GENDER, case when UPPER(C.SEX_INSTITUTION) = 'MALE' then 'Mr' else '' end   TITLE
, to_date(CLI.REGISTRATION_DATE, 'DD-MM-YYYY') INSERTAUDITUPDATE
, C.REMARKS UPDATECONFIRM, '' NSEFOCM_PERM_RECIEVE ,'' NSECMBUCC_PERM_RECIEVE ,'' NSECDUCC_PERM_RECIEVE
, '' BSEUCC_PERM_RECIEVE, '' MCXUCC_PERM_RECIEVE, '' NCDEXUCCCODE_PERM_RECIEVE, '' FILLER11,'' FILLER12,'' FILLER13,'' FILLER14
,'' FILLER15,'' FILLER16,'' FILLER17,'' FILLER18,'' FILLER19,'' FILLER20,'' FILLER21,'' FILLER22,'' FILLER23,'' FILLER24,'' FILLER25,'' FILLER26,'' FILLER27,'' FILLER28,'' FILLER29,'' FILLER30
From CLIENT1 C
LEFT JOIN CLIENT2 CLI ON CLI.CLIENT_CODE = C.CLIENT_CODE
LEFT JOIN CLIENT_accounts CA ON CA.CLIENT_CODE = C.CLIENT_CODE
WHERE CA.CLIENT_CODE = '" + QuoteSql(tcClientcode) + "'";
                lcSql += " AND CA.FIRM_NUMBER = '" + glcc.gcFirmnumber + "'";
                glcc.moDataadapter = new OracleDataAdapter(lcSql, glcc.gcConn);
                int i = glcc.moDataadapter.Fill(dt);
                // On success the message is overwritten with a row count, which clears any earlier
                // error text in glcc.
                glcc.gcErrormessage = "Fetching Client Done. Count:" + dt.Rows.Count;
                return dt;
            }
            catch (Exception ex)
            {
                int iLineNo = 0;
                // A line number is read only when the trace ends in ":line N". The +6 skips ":line
                // " (6 characters), so "...:line 203" yields 203. iLineNo stays 0 when the trace
                // carries no line info.
                if (Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    if (Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
                    {
                        iLineNo = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line") + 6));
                    }
                }

                glcc.gcErrormessage = "[Err:" + ex.Message + Environment.NewLine + "At Function:" + MethodBase.GetCurrentMethod().Name + " Line No." + iLineNo.ToString();
                glcc.WriteToErrorLog("Albezo Export", ex.StackTrace, glcc.gcErrormessage, glcc.gcFirmnumber, "Exportmastercaptital", lcSql);
                if (glcc.gcConn.State == System.Data.ConnectionState.Open) glcc.gcConn.Close();
                // This method reports failure by returning null and leaving the text in
                // glcc.gcErrormessage, so callers must test for null.
                return null;
            }
        }

        public DataTable getUltimateDelivery(int tnAngleselection, string tcFirmFilter, DateTime tdStartdate, int tnProductgroup,
            string tcClientfilter, string tcScripfilter, int tnLoginfirm, string _ProductFilter, int tnOnlymismatch)
        {
            DataTable dtNetPosition = null;
            try
            {
                string gcSql = string.Empty;

                // Looks up the firm category for the client filter value. When a row is found the
                // filter becomes "value|false|category|false", e.g. "C1|false|RET|false". With no
                // row the filter is passed on unchanged.
                gcSql = @"
                      SELECT firm_category'firmcategory'
                      from settlorzone
                      WHERE firm_number='" + QuoteSql(tcClientfilter) + "'";
                DataTable dtterminal = new DataTable();
                glcc.moDataadapter = new OracleDataAdapter(gcSql, glcc.gcConn);
                int i = glcc.moDataadapter.Fill(dtterminal);
                if (dtterminal.Rows.Count > 0)
                {
                    tcClientfilter = tcClientfilter + "|false|" + dtterminal.Rows[0]["firmcategory"]?.ToString() + "|false";
                }
                Shortage.Shortdelivery dalULTIMATE = new Shortage.Shortdelivery();

                AldeRia.ldclasslibrary lobjLDclasslibrary = new AldeRia.ldclasslibrary();

                // Inverts the flag: 1 becomes 0 and any other value becomes 1.
                int lnProductgroup = tnProductgroup == 1 ? 0 : 1;
                dtNetPosition = dalULTIMATE.NetFinaldelivery(tnAngleselection, tcFirmFilter, tdStartdate, lnProductgroup, tcClientfilter, tcScripfilter
                                                , glcc, tnLoginfirm, _ProductFilter, lobjLDclasslibrary, tnOnlymismatch);

                string lcErrormessage = glcc.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);
                return dtNetPosition;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DBConnection.Kill(glcc);
            }
        }

        public DataTable getNetPosition(int tnAngleselection, string tcExchange, string tcBookType, string tcFirmFilter, string tcClientfilter,
            DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, string tcProductfilter, int tnIncludeCharges)
        {
            DataTable dtNetPosition = null;
            globalreports.globaldetails lobjNetPosition = new globalreports.globaldetails();
            AldeRia.ldclasslibrary lobjLDclasslibrary = new AldeRia.ldclasslibrary();
            try
            {
                string gcSql = string.Empty;
                
                gcSql = @"
                      SELECT firm_category'firmcategory'
                      from settlorzone
                      WHERE firm_number='" + QuoteSql(tcClientfilter) + "'";
                DataTable dtterminal = new DataTable();
                glcc.moDataadapter = new OracleDataAdapter(gcSql, glcc.gcConn);
                int i = glcc.moDataadapter.Fill(dtterminal);
                if (dtterminal.Rows.Count > 0)
                {
                    tcClientfilter = tcClientfilter + "|false|" + dtterminal.Rows[0]["firmcategory"]?.ToString() + "|false";
                }

                int lnAllexchange = 0;
                // A blank exchange or book type switches to all exchanges or all book types.
                if (string.IsNullOrWhiteSpace(tcExchange))
                {
                    lnAllexchange = 1;
                }
                int lnAllbooktype = 0;
                if (string.IsNullOrWhiteSpace(tcBookType))
                {
                    lnAllbooktype = 1;
                }

                // 0 selects the figures without charges; any other value selects the _incl
                // variant.
                if (tnIncludeCharges==0)
                {
                    dtNetPosition = lobjNetPosition.globalnetoutstandingposition(lnAllexchange, tcExchange, lnAllbooktype, tcBookType, 
                        1, 9999999, tdStartdate, tdEnddate,
                     0, tnAngleselection, 0, "FIRMPRODUCT", "", "", 0, "", "",
                     false, tcClientfilter, 0, 0, tdMarketdate, tcFirmFilter, glcc, tcProductfilter, "",
                     lobjLDclasslibrary, false, -1, "", "", 0);
                }
                else
                {
                    dtNetPosition = lobjNetPosition.globalnetoutstandingposition_incl(lnAllexchange, tcExchange, lnAllbooktype, tcBookType,
                        1, 9999999, tdStartdate, tdEnddate,
                     0, tnAngleselection, 0, "FIRMPRODUCT", "", "", 0, "", "",
                     false, tcClientfilter, 0, 0, tdMarketdate, tcFirmFilter, glcc, tcProductfilter, "",
                     lobjLDclasslibrary, false, -1, "", "", 0);
                }
                string lcErrormessage = glcc.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);
                return dtNetPosition;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DBConnection.Kill(glcc);
                lobjNetPosition.Dispose();
                lobjLDclasslibrary.Dispose();
                lobjLDclasslibrary = null;
            }
        }

        public DataTable getDigitalContract(string Clientcode, DateTime StartDate, DateTime EndDate, string Product, string Exchange)
        {
            try
            {
                StringBuilder strQuery = new StringBuilder();
                strQuery.Append(@" select362069 substitute '/' ,005c869 substitute '&', base26080CA8Bfrom inward, electronic_contract_note where inward.cont_note= electronic_contract_note.contract_no 
                                    and inward.exchange= electronic_contract_note.exchange and inward.firm_number=electronic_contract_note.firm_number and inward.client_code = electronic_contract_note.client_code ");
                // Notes for exchanges FO, CD and IN and products FXFOR and FX are excluded. Only
                // notes with a positive STT_CHARGE are listed.
                strQuery.Append(" AND ELECTRONIC_CONTRACT_NOTE.EXCHANGE <> 'FO'");
                strQuery.Append(" AND ELECTRONIC_CONTRACT_NOTE.EXCHANGE <> 'CD'");
                strQuery.Append(" AND ELECTRONIC_CONTRACT_NOTE.EXCHANGE <> 'IN'");
                strQuery.Append(" AND ELECTRONIC_CONTRACT_NOTE.PRODUCT <> 'FXFOR'");
                strQuery.Append(" AND ELECTRONIC_CONTRACT_NOTE.PRODUCT <> 'FX'");
                strQuery.Append(" AND ELECTRONIC_CONTRACT_NOTE.FIRM_NUMBER='" + glcc.gcFirmnumber + "'");
                strQuery.Append(" AND ELECTRONIC_CONTRACT_NOTE.CLIENT_CODE='" + QuoteSql(Clientcode) + "'");
                // BETWEEN includes both end dates. The month abbreviation comes from the current
                // thread culture.
                strQuery.Append(" AND ELECTRONIC_CONTRACT_NOTE.CONTRACT_DATE BETWEEN '" + StartDate.ToString("dd-MMM-yyyy") + "'");
                strQuery.Append(" AND '" + EndDate.ToString("dd-MMM-yyyy") + "'");
                strQuery.Append(" AND structcnt0b4C23!= '-1'");
                strQuery.Append(" AND ELECTRONIC_CONTRACT_NOTE.STT_CHARGE > 0");

                if (!string.IsNullOrEmpty(Product))
                {
                    // LIKE lets Product carry % or _ wildcards.
                    strQuery.Append(" AND ELECTRONIC_CONTRACT_NOTE.PRODUCT LIKE '" + QuoteSql(Product) + "'");
                }

                if (!string.IsNullOrEmpty(Exchange))
                {
                    // The outer value is trimmed, but the items are not. "NSE,BSE" gives IN
                    // ('NSE','BSE'), while "NSE, BSE" gives 'NSE',' BSE'.
                    strQuery.Append(" AND ELECTRONIC_CONTRACT_NOTE.EXCHANGE IN ('" + QuoteSql(Exchange.Trim()).Replace(",", "','") + "')");
                }
                strQuery.Append(" GROUP BY CA4DC4883F4F424D05C869 substitute '&', base26080CA8B");
                DataTable tmpTable = glcc.Ld_Datatable(strQuery.ToString());
                // The query text is written to BillFiles.txt only after it has run.
                DALHelper.FileWrite("BillFiles.txt", strQuery.ToString());
                string lcErrormessage = glcc.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);
                return tmpTable;
            }

            finally
            {
                DBConnection.Kill(glcc);
            }
        }


        /// <summary>
        /// Reads the stored contract files matching the given notes on a separate OracleConnection,
        /// not on glcc, and writes each one to tcFileLocation. Returns the written paths joined
        /// with "|", or "" when none are built. The list must hold at least one item, since its
        /// first item supplies the cont_note filter.
        /// </summary>
        public string GetBill(List<DigitalContract> _DigCont, string tcFileLocation)
        {
            OracleConnection conn = null;

            try
            {
                string filepath = null;
                conn = new OracleConnection();
                string AmazonUserName = "awstest";
                if (!string.IsNullOrWhiteSpace(guser.WebConfigVal("KeyOracleUserName"))) AmazonUserName = guser.WebConfigVal("KeyOracleUserName");

                // The DataSourcetns config value takes precedence. Otherwise a DataString longer
                // than 10 characters is used with the user's own credentials. Anything shorter has
                // its first 3 characters dropped, so "ABCXYZ" gives "XYZ", and a DataString
                // shorter than 3 characters makes Substring throw.
                if (!string.IsNullOrWhiteSpace(guser.WebConfigVal("DataSourcetns")))
                {
                    filepath = "Data Source=" + guser.WebConfigVal("DataSourcetns") + ";User Id=" + AmazonUserName + ";";
                }
                else if (guser.DataString.Length > 10) filepath = "Data Source=" + guser.DataString + ";User Id=" + guser.UserName + ";Password=" + guser.Password + ";";
                else filepath = "Data Source=" + guser.DataString.Substring(3, guser.DataString.Length - 3) + ";User Id=" + AmazonUserName + ";";

                // Pooling settings are appended to every variant. Connection Lifetime and
                // Connection Timeout are both 900 seconds.
                filepath += "Min Pool Size=0;Max Pool Size = 200; Pooling=True;Connection Lifetime=900; Connection Timeout=900;";
                conn = new OracleConnection(filepath);

                conn.Open();

                string tcsql = string.Empty;
                // FILENAME is built from 20 characters of ZIPFILE starting at 'TRADE', then
                // TRADE_CODE, then '00_DIGCONT.PDF'. The firm number is passed to
                // SUBTRADEREPORT.FETCHQUERY as its second argument.
                tcsql = @"SELECT SUBTRADEREPORT.FETCHQUERY(SUBSTR(ZIPFILE,INSTR(ZIPFILE,'TRADE'),20)||ELECTRONIC_CONTRACT_NOTE.TRADE_CODE ||'00_DIGCONT.PDF','";
                tcsql += @guser.FirmNumber + "'";
                tcsql += @") FILENAME, CONVERT(ELECTRONIC_CONTRACT_NOTE.CONTRACT_FILE_FORMAT,'AMERICAN_AMERICA.WE8ISO8859P1') AS CONTRACT_FILE FROM ELECTRONIC_CONTRACT_NOTE";
                tcsql += @" WHERE TRADE_CODE IN (SELECT CA4DC4883F4F424D05C869 substitute '&', base26080CA8B FROM INWARD";
                // Only the first item's Clientcode feeds the cont_note subquery, even though each
                // OR condition below uses its own item's client code.
                tcsql += @" WHERE cont_note= '" + QuoteSql(_DigCont[0].Clientcode) + "'";
                tcsql += @")) AND ";

                foreach (var imyArr1 in _DigCont)
                {
                    if (imyArr1.Exchange.Trim() == "NSE" && imyArr1.BookType == "T") // if it is NSE Turnover - CM CD FO - F&O and integrated
                    {
                        tcsql += string.Format(@"(ELECTRONIC_CONTRACT_NOTE.CLIENT_CODE='{0}' AND ELECTRONIC_CONTRACT_NOTE.CONTRACT_DATE = '{1}' AND ELECTRONIC_CONTRACT_NOTE.EXCHANGE = '{2}'
                                                AND ELECTRONIC_CONTRACT_NOTE.CONTRACT_NO = '{3}' AND ELECTRONIC_CONTRACT_NOTE.PRODUCT = '{4}') OR ", QuoteSql(imyArr1.Clientcode.Trim()), imyArr1.ContDate.ToString("dd-MMM-yyyy") , QuoteSql(imyArr1.Exchange.Trim()), QuoteSql(Convert.ToString(imyArr1.Contract)), QuoteSql(Convert.ToString(imyArr1.Product)));
                    }
                    else// Rest of the exchange
                    {
                        tcsql += string.Format(@"(ELECTRONIC_CONTRACT_NOTE.CONTRACT_DATE = '{0}' AND ELECTRONIC_CONTRACT_NOTE.CLIENT_CODE='{1}' AND ELECTRONIC_CONTRACT_NOTE.EXCHANGE = '{2}' AND ELECTRONIC_CONTRACT_NOTE.CONTRACT_NO = '{3}' 
                                    AND ELECTRONIC_CONTRACT_NOTE.PRODUCT = '{4}') OR ", imyArr1.ContDate.ToString("dd-MMM-yyyy"), QuoteSql(imyArr1.Clientcode.Trim()), QuoteSql(imyArr1.Exchange.Trim()), QuoteSql(Convert.ToString(imyArr1.Contract)), QuoteSql(Convert.ToString(imyArr1.Product)));
                    }
                }

                // Each condition appended "(...) OR ", so cutting the last three characters
                // removes the trailing "OR " and the added ")" closes the filter. For example
                // "...(A) OR " becomes "...(A) )". The loop always adds at least one condition,
                // because an empty list already fails at _DigCont[0].
                tcsql = tcsql.Substring(0, tcsql.Length - 3) + ")";
                XmlFileWriter.FileWrite(@"C:\TranplusTemp\Querypdf.txt", tcsql + System.Environment.NewLine);

                moDataadapter = new OracleDataAdapter(tcsql, conn);

                DataTable tmpTable = new DataTable();

                DALHelper.FileWrite(@"C:\TranplusTemp\PDFBill.txt", tcsql);

                int filecnt = moDataadapter.Fill(tmpTable);
                // Having no matching contract files is treated as an error, not as an empty
                // result.
                if (tmpTable.Rows.Count < 1) throw new Exception("No Digital Contracts");

                string filenamestr = string.Empty;

                foreach (DataRow row in tmpTable.Rows)
                {
                    FileStream pdfStreamer = new FileStream(tcFileLocation + @"//" + row["FILENAME"]?.ToString(), FileMode.OpenOrCreate, FileAccess.ReadWrite);
                    // A null CONTRACT_FILE makes this cast throw.
                    byte[] content = (byte[])row["CONTRACT_FILE"];
                    pdfStreamer.Write(content, 0, content.Length);
                    pdfStreamer.Close(); pdfStreamer = null;

                    // The paths returned here are joined to tcFileLocation directly, while the
                    // written file path inserts "//" between the two parts.
                    filenamestr = filenamestr + tcFileLocation + row["FILENAME"]?.ToString() + "|";
                }

                // Drops the final "|", so "a|b|" becomes "a|b".
                if (!string.IsNullOrWhiteSpace(filenamestr)) filenamestr = filenamestr.Substring(0, filenamestr.Length - 1);

                return filenamestr;

            }
            finally
            {
                conn.Close();
                conn = null;
            }
        }
    }
}
