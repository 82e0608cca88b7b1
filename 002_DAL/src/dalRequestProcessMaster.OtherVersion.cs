/*
 * Reads and writes the per-firm request charge-level settings in VMSTREQUESTCHARGELEVEL. It uses
 * named parameters whose placeholders come from BuildParameterName. GetData returns the user's
 * firm's rows. InsertRequestprocMas logs the action, then inserts or updates the eight numeric
 * settings for the given firm number and returns a status or exception message. The command,
 * DataSet and SQL text live in instance fields shared across calls. Each method re-resolves the
 * Database from the user before use.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.OleDb;
using Ldcommon;
using Model;
using System.Web.Util;

namespace DAL
{
    public class dalRequestProcessMaster
    {
        private Database _database;
        private modUser _currUserObj;
        /// <summary>
        /// Created in the constructor and handed to DBConnection.Initconnection.
        /// </summary>
        private ldclasslibrary _objClass = null;
        /// <summary>
        /// Shared by both methods; each call overwrites it with its own command.
        /// </summary>
        private DbCommand _cmd = null;
        private DataSet _ds = null;
        private string _strsql = null;

        /// <summary>
        /// _objClass and the user must be set before Initconnection, which is called with both.
        /// </summary>
        public dalRequestProcessMaster(modUser vCurrUserObj)
        {
            _objClass = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            _database = DBHelper.GetDatabase(CurrUserObj);
            string strConn = DBConnection.Initconnection(CurrUserObj, _objClass, "");
        }

        private modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }

        /// <summary>
        /// The firm number is bound as a parameter. BuildParameterName gives the provider-specific
        /// placeholder, while AddInParameter takes the bare name PFIRMNUMBER.
        /// </summary>
        public DataSet GetData()
        {
            _database = DBHelper.GetDatabase(CurrUserObj);

            _strsql = "Select * from VMSTREQUESTCHARGELEVEL";
            _strsql = _strsql + "  WHERE CFIRMNUMBER=" + _database.BuildParameterName("PFIRMNUMBER");
            _cmd = _database.GetSqlStringCommand(_strsql);
            _database.AddInParameter(_cmd, "PFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
            _ds = _database.ExecuteDataSet(_cmd);

            return _ds;
        }

        /// <summary>
        /// Inserts (INSERT) or updates (EDIT) the settings row for tcFirmnumber. Any other action
        /// is logged as DELETE but runs no statement and returns an empty string. Logging sits
        /// inside the try, so its failures also come back as the message.
        /// </summary>
        public string InsertRequestprocMas(Model.ProcessMasterSC _listobj, string tcFirmnumber, string useraction)
        {
            string bRetVal = string.Empty;
            string strDML = string.Empty;
            _database = DBHelper.GetDatabase(CurrUserObj);

            try
            {
                // "INSERT" and "EDIT" stay as they are, and every other value becomes "DELETE" in
                // the audit text.
                string UserActionDecription = useraction == "INSERT" ? "INSERT" : (useraction == "EDIT" ? "EDIT" : "DELETE");
                string vPWD = "useraction:" + UserActionDecription;
                // Passed to OptionHistory as the menu id for this screen.
                Int16 _menuid = 2286;
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("Request Chargelevel", vPWD, _menuid, "AppLogOutType", "", "", 0, true);

                if (useraction == "INSERT")
                {
                    strDML = "";
                    strDML = strDML + " INSERT INTO VMSTREQUESTCHARGELEVEL(CFIRMNUMBER,MINLEG,ADDDEBITPER,";
                    strDML = strDML + " NETMARGIN,NETMARBHAIRCUT,OSSALEPER,ADDTODAYHOLDPER,";
                    strDML = strDML + " ADDSTOCKPER,ADDINTERESTPER)";
                    // Each placeholder is built by BuildParameterName and must match a name bound
                    // with AddInParameter below.
                    strDML = strDML + " Values(" + _database.BuildParameterName("PFIRMNUMBER") + ",";
                    strDML = strDML + " " + _database.BuildParameterName("PMINLEG") + ",";
                    strDML = strDML + " " + _database.BuildParameterName("PADDDEBITPER") + ",";
                    strDML = strDML + " " + _database.BuildParameterName("PNETMARGIN") + ",";
                    strDML = strDML + " " + _database.BuildParameterName("PNETMARBHAIRCUT") + ",";
                    strDML = strDML + " " + _database.BuildParameterName("POSSALEPER") + ",";
                    strDML = strDML + " " + _database.BuildParameterName("PADDTODAYHOLDPER") + ",";
                    strDML = strDML + " " + _database.BuildParameterName("PADDSTOCKPER") + ",";
                    strDML = strDML + " " + _database.BuildParameterName("PADDINTERESTPER") + ")";

                    _cmd = _database.GetSqlStringCommand(strDML);
                    _database.AddInParameter(_cmd, "PFIRMNUMBER", DbType.String, tcFirmnumber);
                    _database.AddInParameter(_cmd, "PMINLEG", DbType.Decimal, _listobj.lnminleg);
                    _database.AddInParameter(_cmd, "PADDDEBITPER", DbType.Decimal, _listobj.lnadddebitper);
                    _database.AddInParameter(_cmd, "PNETMARGIN", DbType.Decimal, _listobj.lnnetmargin);
                    _database.AddInParameter(_cmd, "PNETMARBHAIRCUT", DbType.Decimal, _listobj.lnnetmarbhaircut);
                    _database.AddInParameter(_cmd, "POSSALEPER", DbType.Decimal, _listobj.lnossaleper);
                    // The ADDTODAYHOLDPER column is filled from lnaddspanper; the other seven map
                    // by name.
                    _database.AddInParameter(_cmd, "PADDTODAYHOLDPER", DbType.Decimal, _listobj.lnaddspanper);
                    _database.AddInParameter(_cmd, "PADDSTOCKPER", DbType.Decimal, _listobj.lnaddstockper);
                    _database.AddInParameter(_cmd, "PADDINTERESTPER", DbType.Decimal, _listobj.lnaddinterper);
                    int retVal = _database.ExecuteNonQuery(_cmd);
                    bRetVal = "Saved Successfully";
                }
                else if (useraction == "EDIT")
                {
                    strDML = "";
                    // Overwrites all eight settings on every row matching the firm number, which
                    // is bound last as PFIRMNUMBER.
                    strDML = strDML + " UPDATE VMSTREQUESTCHARGELEVEL SET";
                    strDML = strDML + " MINLEG=" + _database.BuildParameterName("PMINLEG") + ",";
                    strDML = strDML + " ADDDEBITPER=" + _database.BuildParameterName("PADDDEBITPER") + ",";
                    strDML = strDML + " NETMARGIN=" + _database.BuildParameterName("PNETMARGIN") + ",";
                    strDML = strDML + " NETMARBHAIRCUT=" + _database.BuildParameterName("PNETMARBHAIRCUT") + ",";
                    strDML = strDML + " OSSALEPER=" + _database.BuildParameterName("POSSALEPER") + ",";
                    strDML = strDML + " ADDTODAYHOLDPER=" + _database.BuildParameterName("PADDTODAYHOLDPER") + ",";
                    strDML = strDML + " ADDSTOCKPER=" + _database.BuildParameterName("PADDSTOCKPER") + ",";
                    strDML = strDML + " ADDINTERESTPER=" + _database.BuildParameterName("PADDINTERESTPER");
                    strDML = strDML + " WHERE CFIRMNUMBER=" + _database.BuildParameterName("PFIRMNUMBER");

                    _cmd = _database.GetSqlStringCommand(strDML);
                    _database.AddInParameter(_cmd, "PMINLEG", DbType.Decimal, _listobj.lnminleg);
                    _database.AddInParameter(_cmd, "PADDDEBITPER", DbType.Decimal, _listobj.lnadddebitper);
                    _database.AddInParameter(_cmd, "PNETMARGIN", DbType.Decimal, _listobj.lnnetmargin);
                    _database.AddInParameter(_cmd, "PNETMARBHAIRCUT", DbType.Decimal, _listobj.lnnetmarbhaircut);
                    _database.AddInParameter(_cmd, "POSSALEPER", DbType.Decimal, _listobj.lnossaleper);
                    _database.AddInParameter(_cmd, "PADDTODAYHOLDPER", DbType.Decimal, _listobj.lnaddspanper);
                    _database.AddInParameter(_cmd, "PADDSTOCKPER", DbType.Decimal, _listobj.lnaddstockper);
                    _database.AddInParameter(_cmd, "PADDINTERESTPER", DbType.Decimal, _listobj.lnaddinterper);
                    _database.AddInParameter(_cmd, "PFIRMNUMBER", DbType.String, tcFirmnumber);
                    _database.ExecuteNonQuery(_cmd);
                    bRetVal = "Updated Successfully";
                }
            }
            catch (Exception ex)
            {
                bRetVal = ex.Message;
            }
            finally
            {
                // When neither branch runs, _cmd still holds any command an earlier call left in
                // the field, and that command is disposed here.
                if (_cmd != null)
                    _cmd.Dispose();
            }
            return bRetVal;

        }

    }
}
