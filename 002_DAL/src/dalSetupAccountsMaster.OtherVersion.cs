/*
 * Reads, filters and saves account master records for one user's firm. GetSetupAccountMaster and
 * GetSetupAccountTable build SELECT text by concatenation and run it through
 * dalLDClassLibrary.LD_DataTable. GetSetupAccountMasterUpdate picks StpUpsetupAccountsMaster or
 * StpDlSetupAccountsMaster by action code and fills its parameters from a SetupAccountsParam. The
 * constructor creates the ldclasslibrary, stores the user and obtains the Database, and all
 * methods share these. Read methods throw on failure, while the update method returns either
 * "Success" or an "Error :" string.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;

using Model;

namespace DAL
{
    public class dalSetupAccountsMaster
    {
        #region Variables
        /// <summary>
        /// Obtained once in the constructor. Only the update method uses it, to build stored
        /// procedure commands; reads go through dalLDClassLibrary instead.
        /// </summary>
        Microsoft.Practices.EnterpriseLibrary.Data.Database db;
        modUser _CurrUserObj;

        /// <summary>
        /// Its connection is initialised in the constructor. GetSetupAccountTable reads its
        /// gcErrormessage after a query and passes it to DBConnection.Kill in its finally block.
        /// </summary>
        Ldcommon.ldclasslibrary _LDObj = null;





        #endregion Variables

        #region Constructor

        public dalSetupAccountsMaster(modUser vCurrUserObj)
        {
            _LDObj = new Ldcommon.ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(this.CurrUserObj);

            // Initialises the connection held by _LDObj for this user. The returned value is not
            // kept.
            var myLib = DBConnection.Initconnection(this.CurrUserObj, _LDObj, "");

        }//

        #endregion Constructor

        #region Properties



        private modUser CurrUserObj
        {
            get
            {
                return _CurrUserObj;
            }

            set
            {
                _CurrUserObj = value;
            }
        }

        #endregion

        #region DataAccess
        /// <summary>
        /// Returns a DataSet in which table 0 holds the joined account rows. Table 1 holds the
        /// group's May_Be_Used_For_client_ope value and is added only when AllRecords is false.
        /// vRecordnumber is not read.
        /// </summary>
        public DataSet GetSetupAccountMaster(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode, out int SearchRecNo)
        {

            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            DataTable dt2 = new DataTable();
            DbCommand dbCommand = null;
            string cSqlStatement = string.Empty;

            string vIcBankCode = string.Empty;
            try
            {

                // When the user's OleClass flag is set, the bank clause below compares against
                // DefaultBankCodeDisplay. Otherwise vIcBankCode stays empty and the clause
                // compares against ''.
                if (this.CurrUserObj.OleClass == true)
                {
                    vIcBankCode = LDFirmConfig.DefaultBankCodeDisplay;
                }


                // Out parameters must be assigned before any return. Both are set to 0 here and
                // never changed, so callers always receive 0.
                SearchRecNo = 0;

                Count = 0;


                cSqlStatement = "";

                // Several joined columns are aliased, for example g.icshortdescription as
                // icchequeprintname, so the result columns carry these names instead of the source
                // names.
                cSqlStatement += " SELECT icclientcode,a.icaccountcode,a.icmainclientcode,a.icinternalclientcode,icfirmnumber,icfinancialyear,g.icshortdescription as icchequeprintname,a.icbranchcode,";
                cSqlStatement += " b.icinternalclientcode as branchname,icrestrictbranchaccess,icconstitution, noactivityyears,icaccountprefix,";


                cSqlStatement += "icaccountname,";
                cSqlStatement += "icaccounttype,d.icshortdescription as icshortaccountgroupcode,icaccountgroupcode,";

                cSqlStatement += "icaddressline1,icaddressline2,icaddressline3,iccity,inpincode,a.icstate as icststecode,s.icstatename as icstate,iccountry,";
                cSqlStatement += "icisdstdnumber,ictelephone1,ictelephone2,ictelephone3,icfax,icmobile,icpager,icemailaddress,icpangir,icreferredby,icbankcode,";
                cSqlStatement += "icbankname,icbankaccountnumber,icbankaccounttype,d.icshortdescription AS icshortbankaccounttype,a.icbankbranchcode,icbankbranch,a.iccmsbank,i.iccmsbankdesc,";


                cSqlStatement += "a.icmicrbankcode,j.icmicrbankdesc,";

                cSqlStatement += "a.icbankdetails,a.icoperationtype,ex.icoperationdesc,icoraefincode,icfirmbankaccounttype,";
                cSqlStatement += " icgstnumber,inaccounttype,k.icdematdpname AS icdematdpdesc,icaccounttypename,l.icclientcode as icrclientcode,l.icclientname as icrclientname,";
                cSqlStatement += " m.icclientcode as iclclientcode,m.icclientname as iclclientname,registrar.icclientcode as rtclientcode ,registrar.icclientname as rtclientname,icsourcebankcode,";
                cSqlStatement += " registraraccount.icclientcode as rtaccount,registraraccount.icclientname as rtaccountname, ictempclientcode,isnull(inodelinkDate, 0) as inodelinkDate, a.igrpcode";
                // The INNER JOINs drop any account whose branch, client, account group or
                // icegrpcode group has no matching row. The LEFT OUTER JOINs keep the account and
                // leave the description columns NULL.
                cSqlStatement += " FROM accmaster a";
                cSqlStatement += " INNER JOIN clientmaster b";
                cSqlStatement += " ON a.icbranchcode = b.icclientcode";
                cSqlStatement += " INNER JOIN clientmaster c";
                cSqlStatement += " ON a.icclientcode = c.icclientcode";
                cSqlStatement += " INNER JOIN accgroup d";
                cSqlStatement += " ON a.icaccountgroupcode = d.icaccountgroupcode";
                cSqlStatement += " INNER JOIN accgroup f";
                cSqlStatement += " ON a.icegrpcode = f.icaccountgroupcode";
                cSqlStatement += " LEFT OUTER JOIN gblbankmaster as g";
                cSqlStatement += " ON a.icbankcode = g.icbankcode";
                cSqlStatement += " LEFT OUTER JOIN gblstate as s";
                cSqlStatement += " ON a.icstate = s.icstatecode";
                cSqlStatement += " LEFT OUTER JOIN gblbankdesc as i";
                cSqlStatement += " ON a.iccmsbank = i.iccmsbankcode";
                cSqlStatement += " LEFT OUTER JOIN gblmicrdesc as j";
                cSqlStatement += " ON a.icmicrbankcode = j.icmicrbankcode";
                cSqlStatement += " LEFT OUTER JOIN gbloperationtype as ex";
                cSqlStatement += " ON a.icoperationtype = ex.icoperationcode";
                cSqlStatement += " LEFT OUTER JOIN accdematdplist as k";
                cSqlStatement += " ON a.icdematdpname = k.icdematdpcode";
                cSqlStatement += " LEFT OUTER JOIN accrclientmaster as l";
                cSqlStatement += " ON a.ICRCLIENTCODE = l.icclientcode";
                cSqlStatement += " LEFT OUTER JOIN acciclientmaster as m";
                cSqlStatement += " ON a.ICICLIENTCODE = m.icclientcode";
                cSqlStatement += " LEFT OUTER JOIN accmutualfundregistrardesc as registrar";
                cSqlStatement += " ON a.rtclientcode = registrar.icclientcode";
                cSqlStatement += " LEFT OUTER JOIN accdpclient as registraraccount";
                cSqlStatement += " ON a.rtaccountnumber = registraraccount.icclientcode";
                // The firm number is placed directly between quotes, so every row belongs to the
                // current user's firm.
                cSqlStatement += " WHERE a.icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                // A row passes when the client's lnetworthnotverified is not 1, or when it is 1
                // and the account's LNOTVERIFIED is not 1. The bank clause keeps rows with no
                // gblbankdesc match, or whose code equals vIcBankCode.
                cSqlStatement += " AND (c.lnetworthnotverified <> 1 OR (c.lnetworthnotverified = 1 AND a.LNOTVERIFIED <> 1)) AND (i.icbankcode IS NULL OR i.icbankcode = '" + vIcBankCode + "')";

                // The group filter is skipped only for a plain full listing: AllRecords true,
                // SearchRecord false and lcOownCode empty. For example, AllRecords true,
                // SearchRecord true and lcOownCode "G1" add "and d.icaccountgroupcode = 'G1'". A
                // null lcOownCode in any other combination makes SqlText return null, which
                // concatenates as nothing and gives = ''.
                if (!(AllRecords == true && SearchRecord == false && string.IsNullOrEmpty(lcOownCode)))
                {
                    cSqlStatement += " and d.icaccountgroupcode = '" + SqlText(lcOownCode) + "'";
                }

                // Table Index 0- Records
                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(cSqlStatement, true);
                ds.Tables.Add(dt);

                // The second query runs only for single-record reads, so full listings return a
                // one-table DataSet.
                if (AllRecords == false)
                {
                    cSqlStatement = "";


                    cSqlStatement += " SELECT May_Be_Used_For_client_ope";
                    cSqlStatement += " FROM gblaccgroup a";
                    cSqlStatement += " INNER JOIN accgroup as b";
                    cSqlStatement += " ON a.new_group = b.icshortdescription";
                    cSqlStatement += " AND b.icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                    cSqlStatement += " WHERE icaccountgroupcode=";

                    // Inside this block AllRecords is false, so this condition is always true and
                    // the group code is always appended.
                    if (!(AllRecords == true && SearchRecord == false && string.IsNullOrEmpty(lcOownCode)))
                    {
                        cSqlStatement += "'" + SqlText(lcOownCode) + "'";
                    }

                    // Table Index 1- aloowEdit
                    dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(cSqlStatement, true);
                    ds.Tables.Add(dt);

                }

                return ds;
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
        }//

        /// <summary>
        /// Calls OptionHistory first and then returns group rows with constant firm and bank code
        /// columns. It throws on a reported error or when no rows come back.
        /// </summary>
        public DataTable GetSetupAccountTable(string tcMainString, string tcSubString)
        {

            string lccallfrom = "GetSetupAccountTable";

            int liCount = 10;


            new dalLDClassLibrary(CurrUserObj).OptionHistory(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.FullName, lccallfrom, liCount, "BL", "", "", 0, true);

            DataTable dt = null;
            string cSqlStatement = string.Empty;

            string lcErrorMessage = string.Empty;
            try
            {
                string vIcBankCode = string.Empty;

                if (this.CurrUserObj.OleClass == true)
                {
                    vIcBankCode = LDFirmConfig.DefaultBankCodeVBA;
                }

                // The bank code column is the literal DefaultBankCodeDisplay unless tcSubString
                // holds more than one comma-separated part. In that case it is an empty literal:
                // "G1" gives the default code, while "G1,X" gives ''.
                string vIcBankColumn = "'" + LDFirmConfig.DefaultBankCodeDisplay + "'";

                // Split with StringSplitOptions.None always returns at least one element, even for
                // an empty string, so filter[0] exists. A null tcSubString throws here, and the
                // finally block still runs.
                string[] filter = tcSubString.Split(new string[] { @"," }, StringSplitOptions.None);

                if (filter.Count() > 1)
                {
                    vIcBankColumn = "''";
                }



                cSqlStatement += "SELECT May_Be_Used_For_client_ope,";
                cSqlStatement += " b.icaccountgroupcode,";
                cSqlStatement += " b.icshortdescription,";
                // The firm number and the chosen bank code are returned as the same constant
                // values on every row.
                cSqlStatement += " '" + CurrUserObj.FirmNumber + "' AS icfirmnumber, " + vIcBankColumn + " AS icbankcode";
                cSqlStatement += " FROM gblaccgroup a INNER JOIN accgroup as b ON a.new_group = b.icshortdescription WHERE icaccountgroupcode=";
                if (!string.IsNullOrEmpty(filter[0]))
                {
                    cSqlStatement += "'" + SqlText(filter[0]) + "'";
                }


                // tcMainString is appended verbatim inside parentheses as an extra AND condition,
                // so it must already be valid SQL condition text.
                if (!string.IsNullOrEmpty(tcMainString))
                {
                    cSqlStatement += " AND (" + tcMainString + ")";
                }




                // Table Index 0 - Records
                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(cSqlStatement, true);
                //Checks if data set have error
                lcErrorMessage = _LDObj.gcErrormessage;
                // A non-empty error read from _LDObj is raised before the row check, so it takes
                // priority over "Data not found..".
                if (ErrorHelper.HasError(lcErrorMessage)) throw new Exception(lcErrorMessage);

                // An empty result counts as an error: the caller gets an exception instead of an
                // empty table.
                if ((dt == null) || (dt.Rows.Count <= 0))
                {
                    throw new Exception("Data not found..");
                }

                return dt;
            }




            finally
            {
                // Runs on success and on every throw, including the "Data not found.." one.
                DBConnection.Kill(_LDObj);
            }
        }//


        /// <summary>
        /// Adds or edits an account when UserAction is "A" or "E", and deletes one when it is "D".
        /// Failures inside the try come back as text rather than as exceptions.
        /// </summary>
        public string GetSetupAccountMasterUpdate(SetupAccountsParam vSetupAccountsParam, string UserAction)
        {
            string vReturnString = null;
            DbCommand dbCommandUpdate = null;


            try
            {
                // For an add, the first icinternalclientcode in descending order across all of
                // ACCMASTER is copied into the caller's parameter object before it is sent. This
                // lookup has no firm filter. If the table is empty, the caller's value is kept.
                if (UserAction == "A")
                {

                    DataTable dt = new DataTable();
                    string sql = string.Empty;
                    sql += "SELECT TOP 1 icinternalclientcode FROM ACCMASTER ORDER BY icinternalclientcode DESC ";
                    dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sql, true);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        vSetupAccountsParam.icinternalclientcode = dt.Rows[0]["icinternalclientcode"].ToString();
                    }
                }

                if (UserAction == "A" || UserAction == "E")
                {
                    // Example: action "E" with main client code "C1" and name "Cash" yields "Setup
                    // Accounts Master : C1 - Cash - Update".
                    string Activity = "Setup Accounts Master : " + vSetupAccountsParam.icmainclientcode + " - " + vSetupAccountsParam.icaccountname + ((UserAction == "A") ? " - Save" : " - Update");
                    int irel_Code = 10;

                    new dalLDClassLibrary(CurrUserObj).OptionHistory(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.FullName, Activity, irel_Code, "BL", "", "", 0, true);
                    // The same procedure serves both add and edit. For an add, it receives the
                    // internal client code found above.
                    dbCommandUpdate = db.GetStoredProcCommand("[StpUpsetupAccountsMaster]");

                    db.AddInParameter(dbCommandUpdate, "icfirmnumber", DbType.String, vSetupAccountsParam.icfirmnumber);
                    db.AddInParameter(dbCommandUpdate, "icfinancialyear", DbType.String, vSetupAccountsParam.icfinancialyear);

                    db.AddInParameter(dbCommandUpdate, "icinternalclientcode", DbType.String, vSetupAccountsParam.icinternalclientcode);

                    db.AddInParameter(dbCommandUpdate, "icmainclientcode", DbType.String, vSetupAccountsParam.icmainclientcode);
                    db.AddInParameter(dbCommandUpdate, "icaccountname", DbType.String, vSetupAccountsParam.icaccountname);
                    db.AddInParameter(dbCommandUpdate, "icchequeprintname", DbType.String, vSetupAccountsParam.icchequeprintname);
                    db.AddInParameter(dbCommandUpdate, "icaccounttype", DbType.String, vSetupAccountsParam.icaccounttype);
                    db.AddInParameter(dbCommandUpdate, "icaccountgroupcode", DbType.String, vSetupAccountsParam.icaccountgroupcode);
                    db.AddInParameter(dbCommandUpdate, "icbranchcode", DbType.String, vSetupAccountsParam.icbranchcode);
                    db.AddInParameter(dbCommandUpdate, "icrestrictbranchaccess", DbType.String, vSetupAccountsParam.icrestrictbranchaccess);
                    db.AddInParameter(dbCommandUpdate, "icaccountprefix", DbType.String, vSetupAccountsParam.icaccountprefix);

                    db.AddInParameter(dbCommandUpdate, "icaddressline1", DbType.String, vSetupAccountsParam.icaddressline1);
                    db.AddInParameter(dbCommandUpdate, "icaddressline2", DbType.String, vSetupAccountsParam.icaddressline2);
                    db.AddInParameter(dbCommandUpdate, "icaddressline3", DbType.String, vSetupAccountsParam.icaddressline3);
                    db.AddInParameter(dbCommandUpdate, "iccity", DbType.String, vSetupAccountsParam.iccity);
                    // The pin code is sent as a Double, unlike the string address fields around
                    // it.
                    db.AddInParameter(dbCommandUpdate, "inpincode", DbType.Double, vSetupAccountsParam.inpincode);
                    db.AddInParameter(dbCommandUpdate, "icstate", DbType.String, vSetupAccountsParam.icstate);
                    db.AddInParameter(dbCommandUpdate, "iccountry", DbType.String, vSetupAccountsParam.iccountry);
                    db.AddInParameter(dbCommandUpdate, "icisdstdnumber", DbType.String, vSetupAccountsParam.icisdstdnumber);
                    db.AddInParameter(dbCommandUpdate, "ictelephone1", DbType.String, vSetupAccountsParam.ictelephone1);
                    db.AddInParameter(dbCommandUpdate, "ictelephone2", DbType.String, vSetupAccountsParam.ictelephone2);
                    db.AddInParameter(dbCommandUpdate, "ictelephone3", DbType.String, vSetupAccountsParam.ictelephone3);
                    db.AddInParameter(dbCommandUpdate, "icfax", DbType.String, vSetupAccountsParam.icfax);
                    db.AddInParameter(dbCommandUpdate, "icmobile", DbType.String, vSetupAccountsParam.icmobile);
                    db.AddInParameter(dbCommandUpdate, "icpager", DbType.String, vSetupAccountsParam.icpager);
                    db.AddInParameter(dbCommandUpdate, "icemailaddress", DbType.String, vSetupAccountsParam.icemailaddress);
                    db.AddInParameter(dbCommandUpdate, "icpangir", DbType.String, vSetupAccountsParam.icpangir);
                    db.AddInParameter(dbCommandUpdate, "icreferredby", DbType.String, vSetupAccountsParam.icreferredby);
                    // For these five bank parameters, null or empty values are sent as "" rather
                    // than null.
                    db.AddInParameter(dbCommandUpdate, "icbankcode", DbType.String, string.IsNullOrEmpty(vSetupAccountsParam.icbankcode) ? "" : vSetupAccountsParam.icbankcode);
                    db.AddInParameter(dbCommandUpdate, "icbankname", DbType.String, string.IsNullOrEmpty(vSetupAccountsParam.icbankname) ? "" : vSetupAccountsParam.icbankname);
                    // The icbankaccountnumber parameter takes its value from the icaccountnumber
                    // property.
                    db.AddInParameter(dbCommandUpdate, "icbankaccountnumber", DbType.String, string.IsNullOrEmpty(vSetupAccountsParam.icaccountnumber) ? "" : vSetupAccountsParam.icaccountnumber);
                    db.AddInParameter(dbCommandUpdate, "icbankaccounttype", DbType.String, vSetupAccountsParam.icbankaccounttype);
                    db.AddInParameter(dbCommandUpdate, "icbankbranchcode", DbType.String, string.IsNullOrEmpty(vSetupAccountsParam.icbankbranchcode) ? "" : vSetupAccountsParam.icbankbranchcode);
                    db.AddInParameter(dbCommandUpdate, "iccmsbank", DbType.String, vSetupAccountsParam.iccmsbank);
                    db.AddInParameter(dbCommandUpdate, "icmicrbankcode", DbType.String, string.IsNullOrEmpty(vSetupAccountsParam.icmicrbankcode) ? "" : vSetupAccountsParam.icmicrbankcode);
                    db.AddInParameter(dbCommandUpdate, "icbankdetails", DbType.String, vSetupAccountsParam.icbankdetails);
                    db.AddInParameter(dbCommandUpdate, "icoperationtype", DbType.String, vSetupAccountsParam.icoperationtype);
                    db.AddInParameter(dbCommandUpdate, "icoraefincode", DbType.String, vSetupAccountsParam.icoraefincode);
                    db.AddInParameter(dbCommandUpdate, "icfirmbankaccounttype", DbType.String, vSetupAccountsParam.icfirmbankaccounttype);
                    db.AddInParameter(dbCommandUpdate, "icgstnumber", DbType.String, vSetupAccountsParam.icgstnumber);

                    db.AddInParameter(dbCommandUpdate, "inaccounttype", DbType.Int32, vSetupAccountsParam.inaccounttype);
                    db.AddInParameter(dbCommandUpdate, "icsourcebankcode", DbType.String, vSetupAccountsParam.icsourcebankcode);



                }
                else if (UserAction == "D")
                {
                    string Activity = "Setup Accounts Master Delete : " + vSetupAccountsParam.icmainclientcode + " - " + vSetupAccountsParam.icaccountname + " - Delete";
                    int irel_Code = 10;

                    new dalLDClassLibrary(CurrUserObj).OptionHistory(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.FullName, Activity, irel_Code, "BL", "", "", 0, true);
                    // Delete identifies the record by client code and name, not by the internal
                    // client code used for add and edit.
                    dbCommandUpdate = db.GetStoredProcCommand("[StpDlSetupAccountsMaster]");
                    db.AddInParameter(dbCommandUpdate, "icfirmnumber", DbType.String, vSetupAccountsParam.icfirmnumber);
                    db.AddInParameter(dbCommandUpdate, "icfinancialyear", DbType.String, vSetupAccountsParam.icfinancialyear);
                    db.AddInParameter(dbCommandUpdate, "icclientcode", DbType.String, vSetupAccountsParam.icclientcode);
                    db.AddInParameter(dbCommandUpdate, "icclientname", DbType.String, vSetupAccountsParam.icclientname);



                }

                // Action codes other than "A", "E" and "D" build no command before this call.
                db.ExecuteNonQuery(dbCommandUpdate);

                vReturnString = "Success";

                return vReturnString;
            }
            catch (Exception ex)
            {
                // The "Error :" prefix lets callers tell a failure from the literal "Success".
                vReturnString = "Error :" + ex.Message;

            }
            finally
            {
                if (dbCommandUpdate != null)
                    dbCommandUpdate.Dispose();
            }

            // This line is reached only after the catch block has set the error text.
            return vReturnString;

        }//

        /// <summary>
        /// Doubles every apostrophe so the value stays inside a single-quoted literal; for example,
        /// a'b becomes a''b. A null value returns null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion


















    }
}//
