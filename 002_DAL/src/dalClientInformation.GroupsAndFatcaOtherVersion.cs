/*
 * Wraps calls on clsClientInformation that fetch client-related tables: code lookups, group lists,
 * per-client FATCA, KYC and demat details, and duplicate checks on client code, PAN, mobile
 * number, email and subscription code. Each method hands the shared m_DALInitconnection to the
 * helper, then reads that connection's gcErrormessage into the shared lcErrorMsg and turns a
 * reported error into an exception. The getDematDetails, duplicate-check and subscription-code
 * methods also pass the connection to DBConnection.Kill in a finally block. The other methods
 * leave the connection as it is. m_DALInitconnection must be non-null before any call, because its
 * gcErrormessage is read right after the helper returns.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using Model;

namespace DAL
{
    public partial class dalClientInformation
    {
         /// <summary>
         /// Every method in this class follows the same steps. It builds a fresh
         /// clsClientInformation, passes it m_DALInitconnection, then copies that
         /// object's gcErrormessage into lcErrorMsg. It throws a plain
         /// Exception carrying that text, so callers cannot tell failures apart by exception type.
         /// The branch code is passed through unchanged.
         /// </summary>
         public DataTable DealerGroupDetail(string cbranchcode)
         {
             // This empty table is replaced by whatever getDealerGroup returns, so callers get the
             // helper's table, or null if the helper returns null.
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getDealerGroup(m_DALInitconnection, cbranchcode);
             // The message is copied on every call, success or failure, so
             // lcErrorMsg only ever reflects the most recent call made
             // through this instance.
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             // The ErrorHelper check alone decides success. If it reports an error, the table
             // already fetched is dropped and only the message reaches the caller.
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         /// <summary>
         /// Like DealerGroupDetail, the branch code filters the result. The family groups come from
         /// getRealFamilyGroup.
         /// </summary>
         public DataTable RealFamilyGroupDetail(string cbranchcode)
         {
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getRealFamilyGroup(m_DALInitconnection, cbranchcode);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         /// <summary>
         /// Takes no filter and returns whatever getTeamDealerGroup yields for the shared
         /// connection. It uses the HasErrorNoDet check like the other lookups.
         /// </summary>
         public DataTable TeamLeaderGroupDetail()
         {
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getTeamDealerGroup(m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         /// <summary>
         /// Lookup with no parameters. The error test uses HasErrorNoDet, not the HasError check
         /// used by the duplicate checks below.
         /// </summary>
         public DataTable SourceWealthDetails()
         {
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getSourceWealthLookup(m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         public DataTable TaxExemptionDetails()
         {
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getTaxExemptionCodeLookup(m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         /// <summary>
         /// Takes no branch code, unlike DealerGroupDetail and RealFamilyGroupDetail, so any
         /// filtering is left to getIntroducerGroup.
         /// </summary>
         public DataTable IntroducerGroupDetail()
         {
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getIntroducerGroup(m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         public DataTable RelationshipGroupDetail()
         {
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getRelationshipGroup(m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         public DataTable PoacategoryGroupDetail()
         {
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getPoaCategoryGroup(m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         public DataTable InvestorGroupDetail()
         {
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getInvestorGroup(m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         /// <summary>
         /// The master lookups from here to GetIncomeGridMaster have the same shape as the group
         /// lookups above. None of them closes the connection, so it stays usable for the next call
         /// on this instance.
         /// </summary>
         public DataTable GetReferenceMasterDetail()
         {
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getReferenceMaster(m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         public DataTable GetRiskProfileMaster()
         {
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getRiskProfileMaster(m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         public DataTable GetAmlProfileMaster()
         {
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getAmlProfileMaster(m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         public DataTable GetSubCategoryCommodity()
         {
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getSubCategoryCommodity(m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         public DataTable GetIncomeGridMaster()
         {
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getIncomeGridMaster(m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }

         /// <summary>
         /// Unlike the lookups above, this method closes the shared connection whichever way it
         /// exits.
         /// </summary>
         public DataTable getDematDetails(string ClientCode, DPDetailsSC listDpDetails)
         {
             DataTable dt = null;
             try
             {
                 dt = new DataTable();
                clsClientInformation objClientInfo = new clsClientInformation();
                // The helper takes the client code and DP details first and the connection last,
                // the reverse of the lookup helpers' argument order.
                dt = objClientInfo.getDematDetails(ClientCode, listDpDetails,m_DALInitconnection);
                lcErrorMsg = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dt;
             }
             finally
             {
                 // Runs after the return value is set or the Exception is thrown, so both success
                 // and failure hand m_DALInitconnection to Kill. A later call on this instance
                 // uses the same field afterwards.
                 DBConnection.Kill(m_DALInitconnection);
             }
         }
         /// <summary>
         /// Checks a client code and terminal code pair for a duplicate. Callers get the helper's
         /// table as is and judge the duplicate from its rows.
         /// </summary>
         public DataTable getDuplicateCode(string ClientCode, string TerminalCode)
         {
             DataTable dt = null;
             try
             {
                 dt = new DataTable();
                 clsClientInformation objClientInfo = new clsClientInformation();
                 dt = objClientInfo.CheckDuplicateCode(ClientCode, TerminalCode, m_DALInitconnection);
                 lcErrorMsg = m_DALInitconnection.gcErrormessage;
                 // Uses ErrorHelper.HasError rather than HasErrorNoDet. ErrorHelper alone decides
                 // which messages count as errors under each check.
                 if (ErrorHelper.HasError(lcErrorMsg))
                     throw new Exception(lcErrorMsg);
                 return dt;
             }
             finally
             {
                 DBConnection.Kill(m_DALInitconnection);
             }
         }
         /// <summary>
         /// Same shape as getDuplicateCode. The PAN is upper-cased before the lookup, so "abc12"
         /// and "ABC12" are checked as the same value.
         /// </summary>
         public DataTable CheckDuplicatePanCard(string PanCardNo)
         {
             DataTable dt = null;
             try
             {
                 dt = new DataTable();
                 clsClientInformation objClientInfo = new clsClientInformation();
                 // A null PanCardNo makes ToUpper throw NullReferenceException before the helper
                 // runs. Because this is inside try, the finally still kills the connection.
                 // ToUpper follows the current culture's casing rules.
                 dt = objClientInfo.CheckDuplicatePanCard(PanCardNo.ToUpper(), m_DALInitconnection);
                 lcErrorMsg = m_DALInitconnection.gcErrormessage;
                 if (ErrorHelper.HasError(lcErrorMsg))
                     throw new Exception(lcErrorMsg);
                 return dt;
             }
             finally
             {
                 DBConnection.Kill(m_DALInitconnection);
             }
         }
         /// <summary>
         /// The mobile number goes through as given, with no trimming or case change, so matching
         /// depends entirely on the helper's comparison.
         /// </summary>
         public DataTable CheckDuplicateMobileNo(string vMobileNo)
         {
             DataTable dt = null;
             try
             {
                 dt = new DataTable();
                 clsClientInformation objClientInfo = new clsClientInformation();
                 dt = objClientInfo.CheckDuplicateMobile(vMobileNo, m_DALInitconnection);
                 lcErrorMsg = m_DALInitconnection.gcErrormessage;
                 if (ErrorHelper.HasError(lcErrorMsg))
                     throw new Exception(lcErrorMsg);
                 return dt;
             }
             finally
             {
                 DBConnection.Kill(m_DALInitconnection);
             }
         }
         /// <summary>
         /// Unlike the PAN check, the email address is not upper-cased here. Any case-insensitive
         /// matching must happen in CheckDuplicateEmail or the database.
         /// </summary>
         public DataTable CheckDuplicateEmailID(string vEmailID)
         {
             DataTable dt = null;
             try
             {
                 dt = new DataTable();
                 clsClientInformation objClientInfo = new clsClientInformation();
                 dt = objClientInfo.CheckDuplicateEmail(vEmailID, m_DALInitconnection);
                 lcErrorMsg = m_DALInitconnection.gcErrormessage;
                 if (ErrorHelper.HasError(lcErrorMsg))
                     throw new Exception(lcErrorMsg);
                 // As in the other duplicate checks, the returned table is passed back untouched.
                 // This class draws no duplicate or not-duplicate conclusion from it.
                 return dt;
             }
             finally
             {
                 DBConnection.Kill(m_DALInitconnection);
             }
         }
         /// <summary>
         /// Returns a string rather than a table. It checks errors with HasError but, unlike the
         /// duplicate checks, does not kill the connection.
         /// </summary>
         public string InternalCode(string UserAction, string clientcode)
         {
             string dt = string.Empty;
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.GetInternalCode(m_DALInitconnection, UserAction, clientcode);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasError(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             // Blank results are turned into null, so callers see one "no code" value. For
             // example, "" or "   " both come back as null. A non-blank code such as " X1 " is
             // returned untrimmed.
             if (string.IsNullOrWhiteSpace(dt))
                 return null;
             else
                 return dt;
         }
         /// <summary>
         /// Per-client FATCA details, filtered by client code and branch code. The DataSet is never
         /// used. The table comes only from getFatcadetails.
         /// </summary>
         public DataTable FatcaDetails(string ccliencode, string cbranchcode)
         {
             DataSet ds = new DataSet();
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getFatcadetails(ccliencode, cbranchcode, m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         /// <summary>
         /// Same shape as FatcaDetails but calls getFatcadetailsI. The two differ only in which
         /// helper method they use.
         /// </summary>
         public DataTable FatcaDetailsI(string ccliencode, string cbranchcode)
         {
             DataSet ds = new DataSet();
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getFatcadetailsI(ccliencode, cbranchcode, m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         /// <summary>
         /// Second-holder variant of FatcaDetails. The client and branch codes go through unchanged
         /// to getSecondHolderFatcadetails, with the connection last.
         /// </summary>
         public DataTable SecondHolderFatcaDetails(string ccliencode, string cbranchcode)
         {
             DataSet ds = new DataSet();
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getSecondHolderFatcadetails(ccliencode, cbranchcode, m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         /// <summary>
         /// Third-holder variant, built like SecondHolderFatcaDetails but calling
         /// getThirdHolderFatcadetails.
         /// </summary>
         public DataTable ThirdHolderFatcaDetails(string ccliencode, string cbranchcode)
         {
             DataSet ds = new DataSet();
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getThirdHolderFatcadetails(ccliencode, cbranchcode, m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         /// <summary>
         /// The local and global ISIC lookups differ only in which helper they call. Neither takes
         /// a filter.
         /// </summary>
         public DataTable ISICLocalDetails()
         {
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getLocalISICLookup(m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         public DataTable ISICGlobalDetails()
         {
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getGlobalISICLookup(m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         /// <summary>
         /// FATCA details for non-individual clients, with the same client and branch code
         /// parameters and the same HasErrorNoDet check as the individual variants.
         /// </summary>
         public DataTable NonIndFatcaDetails(string ccliencode, string cbranchcode)
         {
             DataSet ds = new DataSet();
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getNonIndFatcadetails(ccliencode, cbranchcode, m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         /// <summary>
         /// Holder-type lookup with no parameters. It leaves the connection open, like the other
         /// lookups.
         /// </summary>
         public DataTable HolderTypeLooupDetail()
         {
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getHolderTypeLookup(m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         /// <summary>
         /// Central KYC details for one client and branch, built like the FATCA methods, with an
         /// unused DataSet.
         /// </summary>
         public DataTable CentralKycDetail(string ccliencode, string cbranchcode)
         {
             DataSet ds = new DataSet();
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.getCentralKycDetails(ccliencode, cbranchcode, m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         /// <summary>
         /// Takes no user argument. The user whose default DP is read is whatever GetUserDefaultDP
         /// gets from m_DALInitconnection.
         /// </summary>
         public DataTable GetUserDefaultDP()
         {
             DataTable dt = new DataTable();
             clsClientInformation objClientInfo = new clsClientInformation();
             dt = objClientInfo.GetUserDefaultDP(m_DALInitconnection);
             lcErrorMsg = m_DALInitconnection.gcErrormessage;
             if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                 throw new Exception(lcErrorMsg);
             return dt;
         }
         /// <summary>
         /// Subscription-code duplicate check. Like the other Kill methods it closes the connection
         /// in finally, and it uses HasError for the error test.
         /// </summary>
         public DataTable CheckSubScripCode(string SubScriptionCode)
         {
             DataTable dt = null;
             try
             {
                 dt = new DataTable();
                 clsClientInformation objClientInfo = new clsClientInformation();
                 dt = objClientInfo.CheckSubScriptionCode(SubScriptionCode, m_DALInitconnection);
                 lcErrorMsg = m_DALInitconnection.gcErrormessage;
                 if (ErrorHelper.HasError(lcErrorMsg))
                     throw new Exception(lcErrorMsg);
                 return dt;
             }
             finally
             {
                 // Reached after both the return and the thrown Exception, so the connection is
                 // handed to Kill on every exit, including when the helper itself throws.
                 DBConnection.Kill(m_DALInitconnection);
             }
         }
    }
}
