using System;
using System.Linq;
using Ldcommon;
using Model;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using DematInsertion;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    /// <summary>
    /// Converts depository instruction files for a settlement using the firm database taken in the
    /// constructor.
    /// </summary>
    public partial class dalDpc9fileconversion : DalDispose
    {
        Database _dbFirmDB;
        string _strErrorMessage;
        Ldcommon.ldclasslibrary _LDClasslibrary = null;
        Model.modUser _modUser = null;
        public dalDpc9fileconversion(modUser currUser)
        {
            _LDClasslibrary = new Ldcommon.ldclasslibrary();
            _modUser = currUser;
            string errmesg = DBConnection.Initconnection(currUser, _LDClasslibrary, "");
            _dbFirmDB = DBHelper.GetDatabase(_modUser);
        }
        /// <summary>
        /// Records an option-history entry, then builds the file. Errors left on the library
        /// surface as plain exceptions, and the connection state is released either way.
        /// </summary>
        public string GetDpc9filecreation(string tcFilepath , string tcxmlfilename , out string tcdpc9file)
        {
            string strRetMessage = string.Empty;
            try
            {
                string filepath = "D:\\Marfatiaprod" + "\\xmlfiles\\";
                dalLDClassLibrary _Laddons = new dalLDClassLibrary(_modUser);
                 _Laddons.OptionHistory("TBOOKOPTION", filepath, 999, "LAN", "", "", 0, true, 1);


                DematInsertion.DematInsert _DematInsert = new DematInsertion.DematInsert();
                strRetMessage = _DematInsert.dpc9FileCreation(_LDClasslibrary, tcFilepath , tcxmlfilename, out tcdpc9file);

                _strErrorMessage = _LDClasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(_strErrorMessage))
                    throw new Exception(_strErrorMessage);
                return strRetMessage;
            }
            finally
            {
                DBConnection.Kill(_LDClasslibrary);
            }
        }

        /// <summary>
        /// The tcCdslbook passed in is used only when the book master has no row for this firm,
        /// exchange and book type.
        /// </summary>
        public DataTable GetDPc9recs(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDp9file,
           DateTime tdStartdate, DateTime tdEnddate, string tcBooktype, string tcCdslbook)
        {
            DataTable dt = null;
            string Select = string.Empty;
            try
            {

                string filepath = "D:\\Marfatiaprod" + "\\xmlfiles\\" + tcExchangecode + "_" + tcBooktypecode + "_" + Convert.ToString(tnSettlement) + "_";


                dalLDClassLibrary _Laddons = new dalLDClassLibrary(_modUser);
                _Laddons.OptionHistory("TBOOKOPTION", filepath, 999, "LAN", "", "", 0, true, 1);



                DbCommand cmdStr = null;
                DataSet dsWizard = null;
                Select = "select T_CDSLBOOK from TBOOKMASTER where T_FIRMNUMBER = " + _modUser.FirmNumber + "";
                // Single quotes are doubled so the exchange and book type stay inside their SQL
                // string literals; null becomes an empty string.
                Select = Select + " AND T_Exchange = '" + (tcExchangecode ?? "").Replace("'", "''") + "'";
                Select = Select + " AND T_BOOKTYPE = '" + (tcBooktypecode ?? "").Replace("'", "''") + "'";

                cmdStr = _dbFirmDB.GetSqlStringCommand(Select);

                DBHelper.AddCursor(ref cmdStr, "Cur_table");

                dsWizard = _dbFirmDB.ExecuteDataSet(cmdStr);
                dt = dsWizard.Tables[0];
                if (dt.Rows.Count > 0)
                {

                    // Only the first matching row's book is taken.
                    tcCdslbook = Convert.ToString(dt.Rows[0]["T_CDSLBOOK"]);
                }
                dt = new DataTable();



                DematInsert _DematInsert = new DematInsert();
                AldeRia.ldclasslibrary _AldeRia = new AldeRia.ldclasslibrary();
                Ldmasters.ldclasslibrary _Masters = new Ldmasters.ldclasslibrary();


                string filePath = bllBase.getDownloadPath();

                // The file name is confined to the download folder before conversion.
                tcDp9file = CombineWithinFolder(filePath, tcDp9file);
                dt = _DematInsert.dpc9conversion(0,
                    tcExchangecode, tcBooktypecode, tnSettlement,_LDClasslibrary, tcDp9file, tdStartdate, tdEnddate,
                   filePath, "" , tcBooktype, tcCdslbook, _AldeRia, _Masters);
                _strErrorMessage = _LDClasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(_strErrorMessage))
                    throw new Exception(_strErrorMessage);

                return dt;
            }
            catch (Exception ex)
            {
                // Rethrows with the message only; the original exception type and stack trace are
                // not kept.
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(_LDClasslibrary);
            }
        }

        /// <summary>
        /// Joins a name onto a folder and rejects any result that resolves outside it. With base
        /// C:\dl, "a.txt" gives C:\dl\a.txt, but "..\a.txt" resolves to C:\a.txt and throws. The
        /// trailing separator on root keeps C:\dl2 from passing as C:\dl. The unnormalised joined
        /// path is returned.
        /// </summary>
        private static string CombineWithinFolder(string baseFolder, string fileName)
        {
            string combined = baseFolder + "\\" + fileName;
            string root = System.IO.Path.GetFullPath(baseFolder + "\\");
            string full = System.IO.Path.GetFullPath(combined);
            if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new Exception("Invalid file name.");
            return combined;
        }
    }
}
