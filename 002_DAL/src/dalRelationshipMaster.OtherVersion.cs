/*
 * Reads and writes relationship master rows for the firm and financial year of the user passed to
 * the constructor. GetRelationshipMaster joins two SELECT statements on Vmstrelationship into one
 * SQL text. On the paths without a record number it also runs that text through
 * DBHelper.QueryCreator. It then adds two cursors and returns the executed DataSet.
 * SetRelationshipMaster logs the action through OptionHistory, maps the action text to a stored
 * procedure in PKGSPPROCESSING and returns a status or exception message instead of throwing. Both
 * methods use the Database and user that the constructor fixes once per instance.
 */
using Ldcommon;
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Linq;
using Model;
using System.Data.OleDb;
using System.Web;

namespace DAL
{
    public class dalRelationshipMaster
    {
        /// <summary>
        /// Resolved once from the current user by DBHelper.GetDatabase; every command in this class
        /// is built and executed on it.
        /// </summary>
        private Database _database;
       
        private string SQL;

        /// <summary>
        /// The user is stored first because GetDatabase reads it through CurrUserObj; with the two
        /// lines swapped, GetDatabase would receive null.
        /// </summary>
        public dalRelationshipMaster(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            _database = DBHelper.GetDatabase(CurrUserObj);
        }

        private modUser _currUserObj;

        /// <summary>
        /// The FirmNumber and FinancialYear of this user filter every query and feed the audit
        /// entry.
        /// </summary>
        private modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }


        #region Get RelationshipMaster

        public DataSet GetRelationshipMaster(int? vRecordnumber, bool AllRecords, out int Count)
        {


            DataSet vResultDataSet = new DataSet();

            DbCommand cmd = null;
            string vSqlString = string.Empty;

            try
            {
                Count = 0;

                // With AllRecords the second SELECT filters only on firm and is ordered by
                // norelationshipsrnumber. It has no year filter.
                if (AllRecords)
                {
                    // The year is cut to four characters and concatenated unquoted, e.g.
                    // FinancialYear "2023-24" gives "...,0,5)=2023".
                    vSqlString = "select Vmstrelationship.* from  Vmstrelationship where substring(cfinancialyear,0,5)=" + CurrUserObj.FinancialYear.Substring(0, 4) +
                                  " and cactivestatus not in ('I','D')";

                    vSqlString += "select oownname,oowncode,crelationshipaddress1,crelationshipaddress2," +
                         "crelationshipaddress3,crelationshipcity,crelationshipstate,crelationshipcountry, " +
                         " nrelationshippincode,ctelephone1,cmobileno,cemail,crelationshippanno,creltype,nfshareper,nsshareper, " +
                         " norelationshipsrnumber,cisspecialrelation,cincentivetype,cteammanagercode,fissponsor,fiscm,fisteambm,fisafm,fisgenco,fisbm,fissm from  Vmstrelationship where cfirmnumber = '" + CurrUserObj.FirmNumber + "' order by norelationshipsrnumber";

                    string[] QParams = new string[2];
                    QParams[0] = vSqlString;
                    QParams[1] = "Vmstrelationship where cfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                    // QueryCreator receives the full SQL text plus a "table where firm" clause,
                    // and its return value replaces vSqlString.
                    vSqlString = DBHelper.QueryCreator(QParams);
                }
                else
                {
                    vSqlString = "select Vmstrelationship.* from  Vmstrelationship where substring(cfinancialyear,0,5)=" + CurrUserObj.FinancialYear.Substring(0, 4) +
                                  " and cactivestatus not in ('I','D')";

                    if (vRecordnumber == null)
                    {
                        vSqlString += string.Format("select oownname,oowncode,crelationshipaddress1,crelationshipaddress2," +
                            "crelationshipaddress3,crelationshipcity,crelationshipstate,crelationshipcountry," +
                            " nrelationshippincode,ctelephone1,cmobileno,cemail,crelationshippanno,creltype,nfshareper,nsshareper, " +
                            " norelationshipsrnumber,cisspecialrelation,cincentivetype,cteammanagercode,fissponsor,fiscm,fisteambm,fisafm,fisgenco,fisbm,fissm from  Vmstrelationship where cfirmnumber = '{0}' and substring(cfinancialyear,0,5)='{1}'", CurrUserObj.FirmNumber, CurrUserObj.FinancialYear.Substring(0, 4));
                        // Inside this else AllRecords is always false, so the fdeleted-is-null
                        // filter is appended on every pass through this branch.
                        if (AllRecords == false)
                            vSqlString += " and fdeleted is null";

                        string[] QParams = new string[2];
                        QParams[0] = vSqlString;
                        QParams[1] = "Vmstrelationship where cfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                        // Only the path without a record number goes through QueryCreator; the
                        // single-record path below sends its text as built.
                        vSqlString = DBHelper.QueryCreator(QParams);
                    }
                    else
                    {


                        vSqlString += string.Format("select oownname,oowncode,crelationshipaddress1,crelationshipaddress2," +
                            "crelationshipaddress3,crelationshipcity,crelationshipstate,crelationshipcountry," +
                            " nrelationshippincode,ctelephone1,cmobileno,cemail,crelationshippanno,creltype,nfshareper,nsshareper, " +
                            " norelationshipsrnumber,cisspecialrelation,cincentivetype,cteammanagercode,fissponsor,fiscm,fisteambm,fisafm,fisgenco,fisbm,fissm from  Vmstrelationship where cfirmnumber = '{0}' and substring(cfinancialyear,0,5)='{1}'", CurrUserObj.FirmNumber, CurrUserObj.FinancialYear.Substring(0, 4));

                        // The record number is formatted inside quotes, e.g. 15 gives " and
                        // norelationshipsrnumber = '15'", narrowing the second SELECT to one
                        // serial number.
                        vSqlString += string.Format(" and  norelationshipsrnumber = '{0}'", vRecordnumber);

                    }
                }

                cmd = _database.GetSqlStringCommand(vSqlString);
                // Two named cursors are attached to the command before execution, after the SQL
                // text is final.
                DBHelper.AddCursor(ref cmd, "FK");
                DBHelper.AddCursor(ref cmd, "FK_1");

                vResultDataSet = _database.ExecuteDataSet(cmd);
            }
            finally
            {
                // There is no catch, so a failing query propagates to the caller; the command is
                // still disposed here.
                if (cmd != null)
                    cmd.Dispose();
            }

            return vResultDataSet;
        }



        #endregion Get RelationshipMaster

        #region SetRelationshipMaster

        /// <summary>
        /// Runs the stored procedure for UserAction INSERT, EDIT or DELETE with values from
        /// vRelationshipParam. The audit call runs before the try, so an exception in OptionHistory
        /// reaches the caller instead of being returned as text.
        /// </summary>
        public string SetRelationshipMaster(GetRelationshipMaster vRelationshipParam, string UserAction)
        {

            string strDML = null;

            DbCommand cmd = null;

            // The audit text carries OOWNCODE and the raw action, e.g. "relationshipsrnumber: R01
            // useraction:EDIT".
            string VUSERINFO = "relationshipsrnumber: " + vRelationshipParam.OOWNCODE + " useraction:" + UserAction;

            // Passed to OptionHistory as the menu id for this screen's audit entries.
            Int16 _menuid = 1821;

            new dalLDClassLibrary(this.CurrUserObj).OptionHistory("Relationship", VUSERINFO, _menuid, "AppLogOutType", "", "", 0, true);
            try
            {
                // INSERT and EDIT share the same parameter list; only the procedure name differs.
                // The parameter names must match the procedure's argument names.
                if (UserAction == "INSERT" || UserAction == "EDIT")
                {
                    if (UserAction == "INSERT")
                    {
                        cmd = _database.GetStoredProcCommand("PKGSPPROCESSING.SP_RelationshipSubTableWrite");
                    }
                    if (UserAction == "EDIT")
                    {
                        cmd = _database.GetStoredProcCommand("PKGSPPROCESSING.SP_RelationshipUpdate");
                    }

                    _database.AddInParameter(cmd, "THECFIRMNUMBER", DbType.String, vRelationshipParam.CFIRMNUMBER);
                    _database.AddInParameter(cmd, "THECFINANCIALYEAR", DbType.String, vRelationshipParam.CFINANCIALYEAR);
                    _database.AddInParameter(cmd, "THECOWNERCODE", DbType.String, vRelationshipParam.OOWNCODE);


                    _database.AddInParameter(cmd, "THEFIBSACCT", DbType.String, vRelationshipParam.FIBSACCT);
                    _database.AddInParameter(cmd, "THECRELATIONSHIPADDRESS1", DbType.String, vRelationshipParam.CRELATIONSHIPADDRESS1);
                    _database.AddInParameter(cmd, "THECRELATIONSHIPADDRESS2", DbType.String, vRelationshipParam.CRELATIONSHIPADDRESS2);
                    _database.AddInParameter(cmd, "THECRELATIONSHIPADDRESS3", DbType.String, vRelationshipParam.CRELATIONSHIPADDRESS3);
                    _database.AddInParameter(cmd, "THECRELATIONSHIPCITY", DbType.String, vRelationshipParam.CRELATIONSHIPCITY);
                    // Pincode and the two share percentages go as Double, and joining and
                    // resignation dates as Date; the rest are strings.
                    _database.AddInParameter(cmd, "THENRELATIONSHIPPINCODE", DbType.Double, vRelationshipParam.NRELATIONSHIPPINCODE);
                    _database.AddInParameter(cmd, "THECRELATIONSHIPCOUNTRY", DbType.String, vRelationshipParam.CRELATIONSHIPCOUNTRY);
                    _database.AddInParameter(cmd, "THECRELATIONSHIPSTATE", DbType.String, vRelationshipParam.CRELATIONSHIPSTATE);

                    _database.AddInParameter(cmd, "THECTELEPHONE1", DbType.String, vRelationshipParam.CTELEPHONE1);
                    _database.AddInParameter(cmd, "THECMOBILENUMBER", DbType.String, vRelationshipParam.CMOBILENO);
                    _database.AddInParameter(cmd, "THENFSHAREPERCENT", DbType.Double, vRelationshipParam.NFSHAREPERCENT);
                    _database.AddInParameter(cmd, "THENSSHAREPERCENT", DbType.Double, vRelationshipParam.NSSHAREPERCENT);
                    _database.AddInParameter(cmd, "THETEAMMANAGERCODECODE", DbType.String, vRelationshipParam.CTEAMMANAGERCODE);

                    _database.AddInParameter(cmd, "THEINSALARY", DbType.Double, vRelationshipParam.insalary);
                    _database.AddInParameter(cmd, "THEICDATEOFJOINING", DbType.Date, vRelationshipParam.icdateofjoining);
                    _database.AddInParameter(cmd, "THEICDATEOFRESIGNATION", DbType.Date, vRelationshipParam.icdateofresignation);

                    _database.AddInParameter(cmd, "THECINCENTIVETYPE", DbType.String, vRelationshipParam.Cincentivetype);
                }
                else if (UserAction == "DELETE")
                {
                    // Deletion needs only the key fields: firm, financial year and owner code.
                    cmd = _database.GetStoredProcCommand("PKGSPPROCESSING.SP_RelationshipDelete");
                    _database.AddInParameter(cmd, "THECFIRMNUMBER", DbType.String, vRelationshipParam.CFIRMNUMBER);
                    _database.AddInParameter(cmd, "THECFINANCIALYEAR", DbType.String, vRelationshipParam.CFINANCIALYEAR);
                    _database.AddInParameter(cmd, "THECOWNERCODE", DbType.String, vRelationshipParam.OOWNCODE);
                }


                // Errors from execution are caught below and returned as their message. Callers
                // must compare the text with the success form, e.g. "Saved Successfully (EDIT)",
                // to tell the outcomes apart.
                int retVal = _database.ExecuteNonQuery(cmd);
                strDML = "Saved Successfully (" + UserAction + ")";

            }
            catch (Exception e)
            {
                strDML = e.Message.ToString();
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return strDML;

        }
        #endregion
    }
}
