/*
 * Provides three data-access operations on the shared data-layer class. CheckLockSettlement turns
 * an action description into exchange entries and asks checklockstatus about each one, throwing on
 * the first locked entry. getKycDoc reads KYC image rows from an Oracle database and writes each
 * image to a file under the caller's folder. getMargincode looks up a client's MARGINAPPLIEDON
 * value through m_DALInitconnection. getMargincode passes that connection to DBConnection.Kill
 * when it finishes, whether or not it succeeded.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;
using System.IO;
using System.Security.Cryptography;
using System.Data.SqlTypes;

namespace DAL
{
    public partial class dalLDClassLibrary : DalDispose
    {

        #region Checking EOD is Locked..

        /// <summary>
        /// The input is uppercased and action words are removed. "IMPORT" and commas separate
        /// entries, and "MODIFY/UPDATE" and pipes separate the fields inside an entry. Each entry
        /// needs at least three fields, and the third must parse as an int. Empty input leaves an
        /// entry with one field, which throws IndexOutOfRangeException. A null input throws at
        /// ToUpper. Example: "A|B|5,C|D|7" checks (A,B,5) and then (C,D,7).
        /// </summary>
        public void CheckLockSettlement(string tchecklockstatus)
        {
            int lintcheck = 0;
            string[] strExchdetail = null;

            tchecklockstatus = tchecklockstatus.ToUpper();
            tchecklockstatus = tchecklockstatus.Replace("SAVE/INSERT", "");
            tchecklockstatus = tchecklockstatus.Replace("MODIFY/UPDATE", "|");
            tchecklockstatus = tchecklockstatus.Replace("IMPORT", ",");
            // "DELETE DEMAT" is removed before "DELETE", and "TRADER REMAP" before "REMAP".
            // Otherwise "DEMAT" or "TRADER" would be left behind inside a field.
            tchecklockstatus = tchecklockstatus.Replace("DELETE DEMAT", "");
            tchecklockstatus = tchecklockstatus.Replace("DELETE", "");
            tchecklockstatus = tchecklockstatus.Replace("ADMINISTRATION", "");
            tchecklockstatus = tchecklockstatus.Replace("EXPORT", "");
            tchecklockstatus = tchecklockstatus.Replace("TRADER REMAP", "");
            tchecklockstatus = tchecklockstatus.Replace("REMAP", "");
            tchecklockstatus = tchecklockstatus.Replace("DELETE DEMAT", "");
            tchecklockstatus = tchecklockstatus.Replace("UPDATE DESCRIPTION", "");
            tchecklockstatus = tchecklockstatus.Replace("STATEMENT PRINT", "");
            tchecklockstatus = tchecklockstatus.Replace("CONTRACT PRINTING", "");
            tchecklockstatus = tchecklockstatus.Replace("BROKERAGE STATEMENT", "");
            tchecklockstatus = tchecklockstatus.Replace("MULTIPLE AMEND", "");
            tchecklockstatus = tchecklockstatus.Replace("VOUCHERS", "");
            tchecklockstatus = tchecklockstatus.Replace("ADMINISTRATION", "");

            strExchdetail = tchecklockstatus.Split(new string[] { "," }, StringSplitOptions.None);
            foreach (string tcdata in strExchdetail)
            {
                string[] tcmodifydetail = tcdata.Split(new string[] { "|" }, StringSplitOptions.None);

                // Each entry is checked through a new instance built with the same oUser. A result
                // of 0 means the entry is locked.
                lintcheck = new dalLDClassLibrary(oUser).checklockstatus("EN", tcmodifydetail[0].Trim(),
                                                            tcmodifydetail[1].Trim(), Convert.ToInt32(tcmodifydetail[2].Trim()), "0", DateTime.MinValue, false);

                if (lintcheck == 0)
                {
                    // The loop stops at the first locked entry, so entries after it are not
                    // checked.
                    throw new Exception(tcmodifydetail[0].Trim() + "," + tcmodifydetail[1].Trim() + "," 
                        + Convert.ToInt32(tcmodifydetail[2]).ToString() + " LOCKED. KINDLY CHECK!!");
                }
            }
        }

        #endregion

        /// <summary>
        /// Reads FileLocation, USERNAME and PASSWORD from configuration and stops if any is blank.
        /// It then opens an Oracle connection with pooling disabled and queries the client's
        /// documents. Each row's image is written to tcFileLocation, and the method returns the
        /// path of the last file written.
        /// </summary>
        public string getKycDoc(string ClientCode, string FileType, string tcFileLocation)
        {
            string File_Path = "";
            OracleConnection con = null;
            try
            {
                #region Variables

                string scon = string.Empty;
                string fileDir = null;

                #region WebConfig
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(oUser, "FileLocation"))) fileDir = bllBase.WebConfigVal(oUser, "FileLocation");
                #endregion

                #region Oracle
                string OracleName = "*";
                string Oracleusrname = bllBase.WebConfigVal(oUser, "USERNAME");
                string Oraclepass = string.Empty;
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(oUser, "PASSWORD"))) Oraclepass = bllBase.WebConfigVal(oUser, "PASSWORD");
                #endregion

                #endregion

                #region Validation

                if (string.IsNullOrWhiteSpace(fileDir)) throw new Exception("Server Location Not Configured (FileLocation)");
                if (string.IsNullOrWhiteSpace(Oracleusrname)) throw new Exception("Server IP Address Not Configured (USERNAME)\r\nPlease Insert in WebConfig File:\r\n<add key=\"USERNAME\" value=\"<USERNAME>\"/>");
                if (string.IsNullOrWhiteSpace(Oraclepass)) throw new Exception("Server Location Not Configured (PASSWORD)\r\nPlease Insert in WebConfig File:\r\n<add key=\"PASSWORD\" value=\"<PASSWORD>\"/>");

                #endregion

                #region Connection

                #region OracleConnectionString

                con = new Oracle.ManagedDataAccess.Client.OracleConnection();

                scon = "Data Source=" + OracleName + ";User ID=" + Oracleusrname + ";Password=" + Oraclepass + ";Unicode=True;";
                scon += "Pooling=false";

                con = new Oracle.ManagedDataAccess.Client.OracleConnection(scon);
                con.Open();

                #endregion

                #endregion

                #region StoredProc&Vender Call

                string tcqry = string.Empty;

                tcqry += "select * from FEDETAIL a left join RMS_CUST_DETAIL b ";
                tcqry += "on (a.FE_CODE = b.FECODE) where FE_CODE = :ClientCode and DOC_TYPE = :FileType";

                // The query text is logged through bllBase.FileWrite. The parameter values are not
                // part of that text.
                bllBase.FileWrite("Kyc_Doc.txt", tcqry);

                OracleCommand cmd = new OracleCommand(tcqry, con);
                // BindByName makes the :ClientCode and :FileType placeholders match by name rather
                // than by position. FileType is uppercased, so a null FileType throws here.
                cmd.BindByName = true;
                cmd.Parameters.Add(new OracleParameter("ClientCode", (object)ClientCode ?? DBNull.Value));
                cmd.Parameters.Add(new OracleParameter("FileType", FileType.ToUpper()));

                // The adapter is stored on the shared m_DALInitconnection object, replacing
                // whatever adapter it held before.
                m_DALInitconnection.moDataadapter = new OracleDataAdapter(cmd);

                DataTable objDataTable = new DataTable();
                m_DALInitconnection.moDataadapter.Fill(objDataTable);

                #region FileValidation And Stream

                if (objDataTable.Rows.Count < 1) throw new Exception("Kyc Image Not Available!!");

                Byte[] objData;

                foreach (DataRow objDataRow in objDataTable.Rows)
                {
                    #region File Path

                    string tgposition = Convert.ToString(objDataRow["POSITION"]).ToLower();

                    // The file name comes from the lowercased POSITION. Example: "Photo1" becomes
                    // "1.jpeg". If POSITION has no "photo" but FILETYPE is blank, "undefined" is
                    // stripped and ".jpeg" is added. Otherwise POSITION is used as it stands, with
                    // no extension added.
                    if (tgposition.Contains("photo"))
                        tgposition = tgposition.Replace("photo", "") + ".jpeg";
                    else if (string.IsNullOrWhiteSpace(Convert.ToString(objDataRow["FILETYPE"])))
                        tgposition = tgposition.Replace("undefined", "") + ".jpeg";
                    #endregion

                    FileStream objFileStream;

                    string lcBaseDir = Path.GetFullPath(tcFileLocation + "\\");
                    string lcTargetPath = Path.GetFullPath(tcFileLocation + "\\" + tgposition);

                    // GetFullPath resolves ".." segments, so names like "..\\x" resolve outside
                    // the folder and are rejected. The length test also rejects a name that
                    // resolves to the folder itself.
                    if (!lcTargetPath.StartsWith(lcBaseDir, StringComparison.OrdinalIgnoreCase) || lcTargetPath.Length <= lcBaseDir.Length)
                        throw new Exception("Invalid Kyc Image File Name!!");

                    // FileMode.Create overwrites an existing file with the same name, so rows that
                    // produce the same name leave only the last image.
                    objFileStream = new FileStream(lcTargetPath, FileMode.Create, FileAccess.ReadWrite);

                    // If FEDOC_IMAGE is DBNull, this cast throws InvalidCastException.
                    objData = (Byte[])(objDataRow["FEDOC_IMAGE"]);

                    objFileStream.Write(objData, 0, objData.Length);

                    objFileStream.Close();

                    objFileStream = null;

                    // Each row overwrites File_Path. The path is built from the unnormalized
                    // tcFileLocation and name, not from lcTargetPath.
                    File_Path = tcFileLocation + "\\" + tgposition ;

                }

               
                #endregion

                #endregion

                return File_Path;
            }
            finally
            {
                // The connection is closed on both success and exception, including the validation
                // and no-rows exceptions.
                if (con != null) con.Close();
                con = null;
            }
        }

        /// <summary>
        /// Returns MARGINAPPLIEDON for the client under the current firm number. It returns an
        /// empty string when there is no matching row.
        /// </summary>
        public string getMargincode(string tcClientCode)
        {
            DataTable objDataTable = null;
            string Ty_stmt = string.Empty;
            string tcclientcode = string.Empty;
            try
            {
                #region Datatable

                Ty_stmt = "";
                Ty_stmt += "SELECT CLIENTCODE, RMSCODE, MARGINAPPLIEDON  FROM  RMS_CUST_DETAIL";
                Ty_stmt = Ty_stmt + " WHERE ENTITYID = '" + m_DALInitconnection.gcFirmnumber + "'";
                // A null client code is treated as empty. Doubling single quotes keeps the value
                // inside the SQL string literal.
                Ty_stmt = Ty_stmt + " AND CLIENTCODE = '" + (tcClientCode ?? string.Empty).Replace("'", "''") + "'";

                objDataTable = m_DALInitconnection.Ld_Datatable(Ty_stmt);

                // Any error from Ld_Datatable is read from gcErrormessage after the call and
                // rethrown as an exception.
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                { throw new Exception(lcErrormessage); }

                #endregion

                // When several rows match, only the first row's value is used.
                if (objDataTable.Rows.Count > 0)
                {
                    tcclientcode = Convert.ToString(objDataTable.Rows[0]["MARGINAPPLIEDON"]);

                }

                return tcclientcode;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }

    }
}
