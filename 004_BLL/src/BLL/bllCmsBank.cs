/*
 * Business-layer access to CMS bank data. It reads rows through dalCmsBank and dalLDClassLibrary,
 * maps DataTable rows into modCMSBank or getClientlisttable objects, and hands those lists to
 * Compressor to build clsZipFile results. The user given to the constructor is passed to every
 * data-access object it creates. Read methods take the first returned table as the rows; when a
 * second table exists, the out count is replaced by that table's first cell. Write methods forward
 * to the data layer and turn a failure string into an exception unless the string starts with a
 * known success prefix.
 */
using System.Data;
using System.Linq;
using System;
using System.Collections.Generic;
using DAL;
using Model;

namespace BLL
{
    /// <summary>
    /// Each instance is tied to one user, who is supplied once at construction and used for every
    /// call.
    /// </summary>
    public class bllCmsBank : BllDisposable
    {
        /// <summary>
        /// Passed to each dalLDClassLibrary and dalCmsBank instance, so all queries and history
        /// entries run as this user.
        /// </summary>
        modUser CurrUserObj { get; set; }
        public bllCmsBank(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Export path: records option history, looks up role buttons, then fetches every record
        /// for the option. The count that the data layer returns is not passed back to the caller.
        /// </summary>
        public clsZipFile GetCMSBankExcel(int? vRecordnumber, string tcOptionType, out string[] RoleButton)
        {
            // The route and URL ID depend on the option. For "CMS_Bank" the route is
            // "Communcation/CMS_Bank/modal/" with 2921. For any other option, such as "X", the
            // route is "Masters/X/modal/" with 2313.
            if (tcOptionType == "CMS_Bank")
            {

                string routeName = "Communcation/" + tcOptionType + "/modal/";
                string pageName = "index";
                int UrlID = 2921;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(pageName, routeName, UrlID, "", "", "", 0, true);
            }
            else
            {

                string routeName = "Masters/" + tcOptionType + "/modal/";
                string pageName = "index";
                int UrlID = 2313;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(pageName, routeName, UrlID, "", "", "", 0, true);
            }
            int vCount = 0;

            RoleButton = null;
            // Role buttons are always looked up for Communcation/CMS_Bank, whatever tcOptionType
            // is.
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("Communcation", "CMS_Bank", "/");

            List<ListContainer> list = new List<ListContainer>();
            // AllRecords is fixed to true here, unlike GetCMSBank, where the caller chooses it.
            DataSet ds = new dalCmsBank(CurrUserObj).GetCMSBankDetails(vRecordnumber, true, tcOptionType, out vCount);

            if (ds.Tables.Count >= 0)
            {
                // Only the first table is mapped; Tables[0] must exist for this indexer to
                // succeed.
                List<modCMSBank> mCMSBanklist = ConvertDtToCMSBank(ds.Tables[0]);

                return Compressor.Execute(mCMSBanklist);
            }
            return null;
        }
        /// <summary>
        /// Returns the mapped first table and sets vCount. vCount starts as the data layer's out
        /// value and is replaced by the second table's first cell when that table is present. Role
        /// buttons are looked up before the fetch.
        /// </summary>
        public clsZipFile GetCMSBank(int? vRecordnumber, bool AllRecords, string tcOptionName, out int vCount, out string[] RoleButton)
        {
            vCount = 0;
            RoleButton = null;
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("Communcation", "CMS_Bank", "/");

            List<ListContainer> list = new List<ListContainer>();
            DataSet ds = new dalCmsBank(CurrUserObj).GetCMSBankDetails(vRecordnumber, AllRecords, tcOptionName, out vCount);
            // For the two intro option names, a DataSet with no tables returns null. For example,
            // Type1 with two tables and Tables[1].Rows[0][0] = 57 sets vCount to 57 and returns
            // the mapped rows.
            if (tcOptionName == "CMSBankIntro_Type1")
            {
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables.Count > 1)
                    {
                        // Assumes the count table has at least one row; an empty second table
                        // would make Rows[0] throw.
                        vCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
                    }
                    List<modCMSBank> MCMSlst = ConvertDtToCMSBank(ds.Tables[0]);
                    return Compressor.Execute(MCMSlst);
                }
            }
            else if (tcOptionName == "CMSBankIntro_Type2")
            {
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables.Count > 1)
                    {
                        vCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
                    }
                    List<modCMSBank> MCMSBankIType2lst = ConvertDtToCMSBank(ds.Tables[0]);
                    return Compressor.Execute(MCMSBankIType2lst);
                }
            }
            else
            {
                // Any other option name always reaches the mapping step.
                if (ds.Tables.Count >= 0)
                {
                    if (ds.Tables.Count > 1)
                    {
                        vCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
                    }
                    List<modCMSBank> mCMSBanklist = ConvertDtToCMSBank(ds.Tables[0]);

                    return Compressor.Execute(mCMSBanklist);
                }
            }
            return null;
        }
        /// <summary>
        /// Same fetch as GetCMSBank, but it records no history and checks no roles. The mapped list
        /// goes through Compressor.ExeByte and Compressor.AddCollection, and the resulting
        /// ListContainer list is what Compressor.Execute receives.
        /// </summary>
        public clsZipFile CMSBankData(int? vRecord, bool Record, string tcOptionName, out int Count)
        {
            DataSet ds = new dalCmsBank(CurrUserObj).GetCMSBankDetails(vRecord, Record, tcOptionName, out Count);

            if (ds.Tables.Count > 1)
            {
                // Overrides the data layer's Count with the total carried in the second table.
                Count = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }
            List<modCMSBank> mCMSBankcollection = ConvertDtToCMSBank(ds.Tables[0]);

            List<ListContainer> collection = new List<ListContainer>();
            collection = Compressor.AddCollection(Compressor.ExeByte(mCMSBankcollection));

            return Compressor.Execute(collection);

        }
        /// <summary>
        /// Returns an empty string when the result begins with "The Record(s) has been ". In that
        /// case ErrorHelper.HasError is skipped by short-circuiting, so ErrorCode stays empty.
        /// Otherwise, if HasError reports an error, the extracted code is thrown as the exception
        /// message. If it reports none, whatever HasError wrote to ErrorCode is returned.
        /// </summary>
        public string DataModifyOperation(modCMSBank mCMSData, string UserAction, string tcOptionName)
        {
            string ErrorCode = String.Empty;
            DataTable dt = new DataTable();

            string strResult = String.Empty;
            // UserAction and tcOptionName are passed through unchanged; this layer does not
            // inspect them.
            strResult = new dalCmsBank(CurrUserObj).AddUpdateDelOperation(mCMSData, UserAction, tcOptionName);
            if (!strResult.StartsWith("The Record(s) has been ") && ErrorHelper.HasError(strResult, out ErrorCode))
                throw new Exception(ErrorCode);
            return ErrorCode;
        }

        /// <summary>
        /// Saves an introducer master record. A result starting with "Introducer Data " counts as
        /// success and yields an empty string. Any other result that ErrorHelper.HasError flags is
        /// thrown as an Exception carrying the error code.
        /// </summary>
        public string GetCmsBankDetails(FullIntroducerMaster vCMSData, string UserAction)
        {
            string ErrorCode = String.Empty;
            DataTable dtTo = new DataTable();
            string strResult = new dalCmsBank(CurrUserObj).SetIntroducerMaster(vCMSData, UserAction);
            if (!strResult.StartsWith("Introducer Data ") && ErrorHelper.HasError(strResult, out ErrorCode))
                throw new Exception(ErrorCode);
            return ErrorCode;
        }
        /// <summary>
        /// Fetches the bank list through getClientlisttable with fixed arguments, maps it to
        /// getClientlisttable objects and wraps it the same way as CMSBankData.
        /// </summary>
        public clsZipFile getBankCodeDetails()
        {

            DataTable dt = null;
            List<getClientlisttable> getClientlistTable = new List<getClientlisttable>();
            dt = new dalLDClassLibrary(CurrUserObj).getClientlisttable(8, 0, "","G_0003_Bank","","","","");
            getClientlistTable = FillgetClientListTableSC(dt);

            List<ListContainer> collection = Compressor.AddCollection(Compressor.ExeByte(getClientlistTable));
            return Compressor.Execute(collection); ;

        }
        /// <summary>
        /// Static, so it can be called without a user. Each row becomes one getClientlisttable. A
        /// missing OOWNCODE or FIBSACCT column yields an empty string, and an empty table yields an
        /// empty list. The two columns are read through different bllBase helpers.
        /// </summary>
        public static List<getClientlisttable> FillgetClientListTableSC(DataTable vDataTable)
        {

            List<getClientlisttable> retClTablebll = null;
            var myEnumerableFeaprd = from DataRow _dr in vDataTable.Rows
                                     select new getClientlisttable
                                     {
                                         OOWNCODE = vDataTable.Columns.Contains("OOWNCODE") ? bllBase.StringWithoutTrim(_dr["OOWNCODE"], true) : "",
                                         FIBSACCT = vDataTable.Columns.Contains("FIBSACCT") ? bllBase.String(_dr["FIBSACCT"], true) : ""
                                     };

            // The query is deferred; ToList runs it here, once per row.
            retClTablebll = myEnumerableFeaprd.ToList();
            return retClTablebll;
        }

        /// <summary>
        /// Maps each row to a modCMSBank. Most fields check the column first and fall back to an
        /// empty string, 0 or DateTime.Now. Because of the fallback, a missing date column shows up
        /// as the current time rather than a minimum value. isReadOnly is always true.
        /// </summary>
        List<modCMSBank> ConvertDtToCMSBank(DataTable dt)
        {
            var myEnumerableFeaprd = from DataRow _dr in dt.Rows
                                     select new modCMSBank
                                     {
                                         // CISINNUMBER, DIPODATE, cCmccode, cSegment, nMinamount,
                                         // cAccountcode and cProductcode have no column check.
                                         // What happens when those columns are absent depends on
                                         // BLLConverter.
                                         CISINNUMBER = BLLConverter.GetString(_dr, "CISINNUMBER"),
                                         DIPODATE = BLLConverter.GetDateTime(_dr, "DIPODATE"),
                                         OOWNCODE = dt.Columns.Contains("OOWNCODE") ? bllBase.StringWithoutTrim(_dr["OOWNCODE"], true) : string.Empty,
                                         FIBSACCT = dt.Columns.Contains("FIBSACCT") ? BLLConverter.TryGetString(_dr, "FIBSACCT") : string.Empty,
                                         cbanktype = dt.Columns.Contains("cbanktype") ? BLLConverter.TryGetString(_dr, "cbanktype") : string.Empty,
                                         ccmsbankcode = dt.Columns.Contains("ccmsbankcode") ? BLLConverter.TryGetString(_dr, "ccmsbankcode") : string.Empty,
                                         ncmstype = dt.Columns.Contains("ncmstype") ? BLLConverter.TryGetInt32(_dr, "ncmstype") == 0 ? "Product" : "Util" : string.Empty,
                                         nfinancialyear = dt.Columns.Contains("nfinancialyear") ? BLLConverter.TryGetInt32(_dr, "nfinancialyear") : 0,
                                         cfirmnumber = dt.Columns.Contains("cfirmnumber") ? BLLConverter.TryGetString(_dr, "cfirmnumber") : string.Empty,
                                         isReadOnly = true,
                                         nRownumber = dt.Columns.Contains("nRownumber") ? (short)BLLConverter.GetInt16(_dr, "nRownumber") : (short)0,

                                         CCIRCULARID = dt.Columns.Contains("CCIRCULARID") ? BLLConverter.GetString(_dr, "CCIRCULARID") : string.Empty,
                                         DDOCUMENTDT = dt.Columns.Contains("DDOCUMENTDT") ? BLLConverter.GetDateTime(_dr, "DDOCUMENTDT") : DateTime.Now,
                                         CDOCUMENTDESCRIPTION = dt.Columns.Contains("CDOCUMENTDESCRIPTION") ? BLLConverter.GetString(_dr, "CDOCUMENTDESCRIPTION") : string.Empty,
                                         CDOCUMENTPATH = dt.Columns.Contains("CDOCUMENTPATH") ? BLLConverter.GetString(_dr, "CDOCUMENTPATH") : string.Empty,
                                         CDOCFOR = dt.Columns.Contains("CDOCFOR") ? BLLConverter.GetString(_dr, "CDOCFOR") : string.Empty,
                                         CIDEATYPE = dt.Columns.Contains("CIDEATYPE ") ? BLLConverter.GetString(_dr, "CIDEATYPE ") : string.Empty,
                                         DIDEARECOMMENDDATE = dt.Columns.Contains("DIDEARECOMMENDDATE ") ? BLLConverter.GetDateTime(_dr, "DIDEARECOMMENDDATE ") : DateTime.Now,
                                         DIDEAVALIDUPTODATE = dt.Columns.Contains("DIDEAVALIDUPTODATE") ? BLLConverter.GetDateTime(_dr, "DIDEAVALIDUPTODATE") : DateTime.Now,
                                         CSCRIPCODE = dt.Columns.Contains("CSCRIPCODE ") ? BLLConverter.GetString(_dr, "CSCRIPCODE ") : string.Empty,
                                         CBUYSELL = dt.Columns.Contains("CBUYSELL") ? BLLConverter.GetString(_dr, "CBUYSELL") : string.Empty,
                                         NSTARTENTRYPRICE = dt.Columns.Contains("NSTARTENTRYPRICE") ? BLLConverter.GetDouble(_dr, "NSTARTENTRYPRICE") : 0,
                                         NENDENTRYPRICE = dt.Columns.Contains("NENDENTRYPRICE") ? BLLConverter.GetDouble(_dr, "NENDENTRYPRICE") : 0,
                                         NTARGETPRICE = dt.Columns.Contains("NTARGETPRICE ") ? BLLConverter.GetDouble(_dr, "NTARGETPRICE ") : 0,
                                         NRETURNPER = dt.Columns.Contains("NRETURNPER ") ? BLLConverter.GetDouble(_dr, "NRETURNPER ") : 0,
                                         CREMARK = dt.Columns.Contains("CREMARK ") ? BLLConverter.GetString(_dr, "CREMARK ") : string.Empty,
                                         CRESEARCHID = dt.Columns.Contains("CRESEARCHID") ? BLLConverter.GetString(_dr, "CRESEARCHID") : string.Empty,
                                         COPTIONTYPE = dt.Columns.Contains("COPTIONTYPE") ? BLLConverter.GetString(_dr, "COPTIONTYPE") : string.Empty,
                                         NSTRIKEPRICE = dt.Columns.Contains("NSTRIKEPRICE") ? BLLConverter.GetDouble(_dr, "NSTRIKEPRICE") : 0,
                                         DLASTUP = dt.Columns.Contains("DLASTUP") ? BLLConverter.GetDateTime(_dr, "DLASTUP") : DateTime.Now,
                                         CUSER = dt.Columns.Contains("CUSER") ? BLLConverter.GetString(_dr, "CUSER") : string.Empty,
                                         CCALLTYPE = dt.Columns.Contains("CCALLTYPE") ? BLLConverter.GetString(_dr, "CCALLTYPE") : string.Empty,
                                         cClientcode = dt.Columns.Contains("cClientcode") ? BLLConverter.GetString(_dr, "cClientcode") : string.Empty,
                                         nUpfrontBrok = dt.Columns.Contains("nUpfrontBrok") ? BLLConverter.GetDouble(_dr, "nUpfrontBrok") : 0,
                                         dPlanStart = dt.Columns.Contains("dPlanStart") ? BLLConverter.GetDateTime(_dr, "dPlanStart") : DateTime.Now,
                                         dPlanEnd = dt.Columns.Contains("dPlanEnd") ? BLLConverter.GetDateTime(_dr, "dPlanEnd") : DateTime.Now,
                                         dExpiry = dt.Columns.Contains("dExpiry") ? BLLConverter.GetDateTime(_dr, "dExpiry") : DateTime.Now,
                                         cClientState = dt.Columns.Contains("cClientState") ? BLLConverter.GetString(_dr, "cClientState") : string.Empty,
                                         cServiceState = dt.Columns.Contains("cServiceState") ? BLLConverter.GetString(_dr, "cServiceState") : string.Empty,

                                         cCmccode = BLLConverter.GetString(_dr, "cCmccode"),
                                         cSegment = BLLConverter.GetString(_dr, "cSegment"),
                                         nMinamount = BLLConverter.GetDouble(_dr, "nMinamount"),
                                         cAccountcode = BLLConverter.GetString(_dr, "cAccountcode"),
                                         cProductcode = BLLConverter.GetString(_dr, "cProductcode"),

                                     };
            // The deferred query is evaluated here; an empty table gives an empty list.
            return myEnumerableFeaprd.ToList();
        }
    }
}
