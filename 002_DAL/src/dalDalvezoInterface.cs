/*
 * Runs the outsourced interface through the PKG_DALVEZOINTERFACE database package.
 * DalvezoInterface executes an anonymous PL/SQL block that returns its rows through a p_result
 * cursor. ExportDalvezoInterface calls the package's export procedure with the firm and
 * dd-MMM-yyyy dates. Both methods record history under option 2027, and in finally both kill the
 * connection and dispose the command through the inherited DBCmdDispose.
 */
using System;
using System.Data.Common;
using System.Data;
using System.ServiceModel;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System.IO;

namespace DAL
{
    public class dalDalvezoInterface : DalDispose
    {
        Database db;
        Ldcommon.ldclasslibrary _ldClassLibrary = null;
        modUser objmodUser = null;       
        public dalDalvezoInterface(modUser currUser)
        {
            _ldClassLibrary = new Ldcommon.ldclasslibrary();
            objmodUser = currUser;
            string lsConn = DBConnection.Initconnection(currUser, _ldClassLibrary, "");
            db = DBHelper.GetDatabase(objmodUser);
        }
        #region DalvezoInterface
        public DataTable DalvezoInterface(string tcFirmNumber, DateTime tdStartDate, DateTime tdEndDate)
        {
            DbCommand loCmd = null;
            DataSet ds = new DataSet();
            try
            {
                string as_crmname = "PKG_DALVEZOINTERFACE.DalvezoInterface";
                // History is recorded before the block runs, so the entry exists even when the
                // call fails.
                new DAL.dalLDClassLibrary(this.objmodUser).OptionHistory("PKG_DALVEZOINTERFACE", as_crmname, 2027, "Button", "", "", 0, true, 1);
                string lsSQL = string.Empty;
                string lsConnection = DBConnection.Initconnection(this.objmodUser, _ldClassLibrary, "");

                // The block passes named parameters. Dates become quoted dd-MMM-yyyy literals, a
                // null firm becomes an empty literal, single quotes are doubled, and P_RESULT is
                // bound to :p_result, which AddCursor registers below.
                lsSQL = "BEGIN ";
                lsSQL += " PKG_DALVEZOINTERFACE.DalvezoInterface (";
                lsSQL += " PACKAGENAME => '" + "PKG_DALVEZOINTERFACE" + "' ,";
                lsSQL += " STARTDATE => " + "'" + tdStartDate.ToString("dd-MMM-yyyy") + "'" + ",";
                lsSQL += " ENDDATE => " + "'" + tdEndDate.ToString("dd-MMM-yyyy") + "'" + ",";
                lsSQL += " FIRMNUMBER => " + "'" + (tcFirmNumber ?? "").Replace("'", "''") + "'" + ",";
                lsSQL += " OPTIONFLAG => '0' ,";
                lsSQL += " P_RESULT => :p_result ); END;";

                loCmd = db.GetSqlStringCommand(lsSQL);
                // Start and end lines are appended to DalvezoInterface.log, whose path is formed
                // by adding that name directly to the download path string.
                File.AppendAllText(string.Format("{0}DalvezoInterface.log", bllBase.getDownloadPath()), "****** Start DalvezoInterface log for " + DateTime.Today.ToLongTimeString() + "******");
                DBHelper.AddCursor(ref loCmd, "p_result");
                ds = db.ExecuteDataSet(loCmd);
                // The logged message is gcErrormessage as it stands after execution, written
                // before the check below throws on it.
                File.AppendAllText(string.Format("{0}DalvezoInterface.log", bllBase.getDownloadPath()), "msg :=" + _ldClassLibrary.gcErrormessage + "********* end log for " + DateTime.Today.ToLongTimeString() + "******");
                var lsErr = _ldClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(lsErr))
                {
                    throw new Exception(lsErr);
                }
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(_ldClassLibrary);
                DBCmdDispose(ref loCmd);
            }
        }
        #endregion DalvezoInterface
        #region ExportDalvezoInterface
        public string ExportDalvezoInterface(string tcFirmNumber, DateTime tdStartDate, DateTime tdEndDate)
        {
            string Msg = null;
            DbCommand oDbCommand = null;
            try
            {
                oDbCommand = db.GetStoredProcCommand("PKG_DALVEZOINTERFACE.ExportDalvezoInterface");
                db.AddInParameter(oDbCommand, "FIRMNUMBER", DbType.String, tcFirmNumber);
                db.AddInParameter(oDbCommand, "STARTDATE", DbType.String, tdStartDate.ToString("dd-MMM-yyyy"));
                db.AddInParameter(oDbCommand, "ENDDATE", DbType.String, tdEndDate.ToString("dd-MMM-yyyy"));
                db.ExecuteNonQuery(oDbCommand);
                #region Audit Trail and History
                // Export Dalvezo Interface Button Audit Trail and History
                String pageName = "Export Dalvezo Interface";
                // History is written only after the export procedure succeeds, and this page name
                // separates it from the DalvezoInterface entry under the same option 2027.
                new dalLDClassLibrary(this.objmodUser).OptionHistory("PKG_DALVEZOINTERFACE", pageName, 2027, "Button", "", "", 0, true, 1);
                #endregion Audit Trail and History
                // This fixed message is the only value returned; every failure throws instead.
                Msg = "Data has been downloaded.";
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(_ldClassLibrary);
                DBCmdDispose(ref oDbCommand);
            }
            return Msg;
        }

        #endregion ExportDalvezoInterface
    }
}
