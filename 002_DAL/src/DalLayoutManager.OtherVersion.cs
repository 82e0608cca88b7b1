/*
 * Saves a report layout into the LAYOUT_MANAGER table, and separately opens an Oracle connection
 * that reports failures as readable text. DoUpload builds a connection string from the credentials
 * carried by the LayoutSC and opens its own connection. It then inserts a row when Status is "ADD"
 * or updates one when Status is "EDIT", disposes that connection, and returns a status string. In
 * both paths a layout flagged "Y" first clears the default flag on every row of that company and
 * report code, so the row written next is left as the one marked default. LD_Connect does not
 * touch DoUpload's connection: it opens one into a field and turns Oracle error numbers into
 * messages through its ref argument.
 */
using Model;
using System;
using System.IO;
using System.Windows;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    public class DalLayoutManager
    {
       
        MemoryStream LayoutDoc = new MemoryStream();

        /// <summary>
        /// Plain holder pairing a file name with a file store URL. Each property reads and writes
        /// its own backing field with no checks.
        /// </summary>
        public class UploadFile
        {

            public UploadFile()
            {

            }

            string _Name;

            public string Name
            {
                get { return _Name; }
                set { _Name = value; }
            }
            string _FileStoreUrl;

            public string FileStoreUrl
            {
                get { return _FileStoreUrl; }
                set { _FileStoreUrl = value; }
            }
        }
        /// <summary>
        /// Assigned and opened only by LD_Connect. DoUpload works on its local connection cn
        /// instead.
        /// </summary>
        OracleConnection oleDbConnection = null;
        /// <summary>
        /// Returns "true" when the final insert or update changed at least one row, and a text
        /// starting "An error occurred : " when anything throws. It returns an empty string
        /// otherwise, for example when Status is neither "ADD" nor "EDIT", or when an EDIT matches
        /// no row and responseData stays 0.
        /// </summary>
        public string DoUpload(LayoutSC layout)
        {
            string strMsg = string.Empty;
            string cSQLString = string.Empty;
            UploadFile objUploadFile = null;
            int responseData = 0;
            OracleConnection cn = null;
            try
            {
                String cDSN = null;
                // The data source, user name and password all come from the layout. gcUserName is
                // also reused below as the COMPANY_CODE value. With Pooling=false, disposing the
                // connection closes the session rather than returning it to a pool.
                cDSN = "Data Source=" + layout.gcDataString + ";User Id=" + layout.gcUserName + "; Password=" + layout.gcPassWord + ";";
                cDSN = cDSN + "Pooling=false;";
                cn = new OracleConnection();

                // The connection created just above is replaced here. Only this one is opened and
                // later disposed.
                cn = new OracleConnection(cDSN);

                cn.Open();

                OracleCommand _cmd = null;
                int I = 0;

                // Status is compared case-sensitively, so a value such as "add" or "Edit" runs
                // neither branch and the method returns an empty string.
                if (layout.Status == "ADD")
                {
                    // When the layout being saved carries "Y", every layout of this company and
                    // report code is first set to 'N'. The statement that follows then writes this
                    // row's own flag from LCDefault.
                    if (layout.LCDefault == "Y")
                    {
                        cSQLString = "";
                        cSQLString += "update LAYOUT_MANAGER set LAYOUT_SET_AS_DEFAULT=";
                        cSQLString += "'N' where COMPANY_CODE=:COMPANY_CODE and";
                        cSQLString += " REPORTCODE=:REPORTCODE";
                        _cmd = new OracleCommand(cSQLString, cn);

                        OracleParameter w1 = new OracleParameter();
                        w1.OracleDbType = OracleDbType.Varchar2;
                        w1.ParameterName = ":COMPANY_CODE";
                        w1.Value = layout.gcUserName;
                        _cmd.Parameters.Add(w1);

                        OracleParameter w2 = new OracleParameter();
                        w2.OracleDbType = OracleDbType.Varchar2;
                        w2.ParameterName = ":REPORTCODE";
                        w2.Value = layout.NReportCode;
                        _cmd.Parameters.Add(w2);

                        I = _cmd.ExecuteNonQuery();
                    }
                    // The insert runs on every ADD whether or not the reset above ran. When
                    // LCDefault is not "Y", rows that are already default keep their flag.
                    cSQLString = "";
                    cSQLString += "Insert into LAYOUT_MANAGER( ";
                    cSQLString += "COMPANY_CODE,REPORTCODE,LAYOUT_NAME,LAYOUT_DATA,LAYOUT_SET_AS_DEFAULT)values";
                    cSQLString += "(:COMPANY_CODE,:REPORTCODE,:LAYOUT_NAME,:LAYOUT_DATA,:LAYOUT_SET_AS_DEFAULT)";

                    _cmd = new OracleCommand(cSQLString, cn);

                    // ODP.NET binds by position unless BindByName is set, so the parameters are
                    // added in the same order as the placeholders: company, report code, name,
                    // data, default flag.
                    OracleParameter p1 = new OracleParameter();
                    p1.OracleDbType = OracleDbType.Char;
                    p1.ParameterName = ":COMPANY_CODE";
                    p1.Value = layout.gcUserName;
                    _cmd.Parameters.Add(p1);

                    OracleParameter p2 = new OracleParameter();
                    p2.OracleDbType = OracleDbType.Double;
                    p2.ParameterName = ":REPORTCODE";
                    p2.Value = layout.NReportCode;
                    _cmd.Parameters.Add(p2);


                    OracleParameter p3 = new OracleParameter();
                    p3.OracleDbType = OracleDbType.Varchar2;
                    p3.ParameterName = ":LAYOUT_NAME";
                    p3.Value = layout.LayoutName;
                    _cmd.Parameters.Add(p3);


                    OracleParameter p4 = new OracleParameter();
                    p4.OracleDbType = OracleDbType.Blob;
                    p4.ParameterName = ":LAYOUT_DATA";
                    // The layout bytes from LayoutStream are bound as a Blob and written to
                    // LAYOUT_DATA in one statement.
                    p4.Value = layout.LayoutStream;
                    _cmd.Parameters.Add(p4);



                    OracleParameter p5 = new OracleParameter();
                    p5.OracleDbType = OracleDbType.Char;
                    p5.ParameterName = ":LAYOUT_SET_AS_DEFAULT";
                    p5.Value = layout.LCDefault;
                    _cmd.Parameters.Add(p5);

                    responseData = _cmd.ExecuteNonQuery();
                }
                else if (layout.Status == "EDIT")
                {
                    // EDIT runs the same reset as ADD, and runs it before the update. That order
                    // lets the edited row's own flag, written next, be the one that remains "Y".
                    if (layout.LCDefault == "Y")
                    {
                        cSQLString = "";
                        cSQLString += "update LAYOUT_MANAGER set LAYOUT_SET_AS_DEFAULT=";
                        cSQLString += "'N' where COMPANY_CODE=:COMPANY_CODE and";
                        cSQLString += " REPORTCODE=:REPORTCODE";
                        _cmd = new OracleCommand(cSQLString, cn);

                        OracleParameter w1 = new OracleParameter();
                        w1.OracleDbType = OracleDbType.Varchar2;
                        w1.ParameterName = ":COMPANY_CODE";
                        w1.Value = layout.gcUserName;
                        _cmd.Parameters.Add(w1);

                        OracleParameter w2 = new OracleParameter();
                        w2.OracleDbType = OracleDbType.Varchar2;
                        w2.ParameterName = ":REPORTCODE";
                        w2.Value = layout.NReportCode;
                        _cmd.Parameters.Add(w2);

                        I = _cmd.ExecuteNonQuery();
                    }


                    // The row is matched on company, report code and layout name, so the name
                    // cannot change here; only the data and the default flag are replaced.
                    cSQLString = "";
                    cSQLString += "Update LAYOUT_MANAGER Set LAYOUT_DATA=:LAYOUT_DATA";



                    cSQLString += ",LAYOUT_SET_AS_DEFAULT=:LAYOUT_SET_AS_DEFAULT";

                    cSQLString += " Where COMPANY_CODE=:COMPANY_CODE and  REPORTCODE=:REPORTCODE and LAYOUT_NAME=:LAYOUT_NAME";


                    _cmd = new OracleCommand(cSQLString, cn);
                    OracleParameter p4 = new OracleParameter();
                    p4.OracleDbType = OracleDbType.Blob;
                    p4.ParameterName = ":LAYOUT_DATA";
                    p4.Value = layout.LayoutStream;
                    _cmd.Parameters.Add(p4);

                    OracleParameter p5 = new OracleParameter();
                    p5.OracleDbType = OracleDbType.Char;
                    p5.ParameterName = ":LAYOUT_SET_AS_DEFAULT";
                    p5.Value = layout.LCDefault;
                    _cmd.Parameters.Add(p5);

                    // The three key parameters come after the two SET parameters so that
                    // positional binding follows the order of the placeholders in the SQL text.
                    OracleParameter w1e = new OracleParameter();
                    w1e.OracleDbType = OracleDbType.Varchar2;
                    w1e.ParameterName = ":COMPANY_CODE";
                    w1e.Value = layout.gcUserName;
                    _cmd.Parameters.Add(w1e);

                    OracleParameter w2e = new OracleParameter();
                    w2e.OracleDbType = OracleDbType.Varchar2;
                    w2e.ParameterName = ":REPORTCODE";
                    w2e.Value = layout.NReportCode;
                    _cmd.Parameters.Add(w2e);

                    OracleParameter w3e = new OracleParameter();
                    w3e.OracleDbType = OracleDbType.Varchar2;
                    w3e.ParameterName = ":LAYOUT_NAME";
                    w3e.Value = layout.LayoutName;
                    _cmd.Parameters.Add(w3e);

                    responseData = _cmd.ExecuteNonQuery();
                    
                }



                // Only the row count of the last statement decides success. The count of the
                // default reset, kept in I, is not checked.
                if (responseData > 0)
                {
                    strMsg = "true";
                }

            }
            catch (Exception e)
            {
                // The driver's message follows a line break after the fixed prefix, and the method
                // returns this text instead of rethrowing.
                strMsg = "An error occurred : " + System.Environment.NewLine + e.Message;
            }
            finally
            {
                // cn is still null when the failure came before any connection object existed,
                // such as an exception while building the connection string.
                if (cn != null)
                {
                    cn.Dispose();
                }
            }
            return strMsg;
        }

        private string GenerateLayoutQuery()
        {
            // Returns a fixed query that selects the constant 1 from DUAL and takes no input.
            string _sql = "Select 1 From Dual";

            return _sql;
        }

        public bool LD_Connect(string p_UserName, string p_Password, string p_DataString, ref string p_ErrorMessage)
        {

            string cDSN = null;
            try
            {
                // Builds the connection string the same way DoUpload does, including
                // Pooling=false. Each call replaces the oleDbConnection field with a new
                // connection. On success the method returns true and sets the message to "OK".
                cDSN = "Data Source=" + p_DataString + ";User Id=" + p_UserName + "; Password=" + p_Password + ";";
                cDSN = cDSN + "Pooling=false;";
                oleDbConnection = new OracleConnection(cDSN);

                oleDbConnection.Open();
                p_ErrorMessage = "OK";
               
                return true;
         
            }
            catch (OracleException ex)
            {
                // Every Oracle failure starts with this prefix, and one suffix is added based on
                // the exception's Number. For example, Number 1017 gives the prefix followed by "
                // INVALID USERNAME/PASSWORD".
                p_ErrorMessage = "ERROR OCCURRED WHILE CONNECTING DATABASE : ";
                OracleException _ex = (OracleException)ex;

                if (_ex.Number == 19)
                {
                    p_ErrorMessage = p_ErrorMessage + " INSUFFICIENT MEMORY! PLEASE RESTART SYSTEM AND TRY.....!";
                }
                else if (_ex.Number == 1005)
                {
                    p_ErrorMessage = p_ErrorMessage + " NULL PASSWORD GIVEN! TRY AGAIN";
                }

                else if (_ex.Number == 1014 | _ex.ErrorCode == 1090)
                {
                    p_ErrorMessage = p_ErrorMessage + "  ORACLE SHUTDOWN IN PROGRESS!";
                }
                else if (_ex.Number == 1017)
                {
                    p_ErrorMessage = p_ErrorMessage + " INVALID USERNAME/PASSWORD";
                }
                else if (_ex.Number == 1033)
                {
                    p_ErrorMessage = p_ErrorMessage + " ORACLE INITIALIZATION OR SHUTDOWN IN PROGRESS!";
                }
                else if (_ex.Number == 1045)
                {
                    p_ErrorMessage = p_ErrorMessage + " INSUFFICIENT PERMISSION...CONTACT SYSTEM ADMINISTRATOR...!!";
                }
                else if (_ex.Number == 1925)
                {
                    p_ErrorMessage = p_ErrorMessage + " ERROR IN NET CONNECTION.... CONTACT NETWORK ADMINISTRATOR";
                }
                else if (_ex.Number == 12154)
                {
                    p_ErrorMessage = p_ErrorMessage + " ERROR DETECTED WHILE CONNECTING.";
                }
                else if (_ex.Number == 12203)
                {
                    p_ErrorMessage = p_ErrorMessage + " NO TNS LISTENER";
                }
                else if (_ex.Number == 28000)
                {
                    p_ErrorMessage = p_ErrorMessage + " LOGIN ATTEMPTED FAILED!";
                }

                else if (_ex.Number == 28001)
                {
                    p_ErrorMessage = p_ErrorMessage + " PASSWORD HAS EXPIRED...!";
                }
                else if (_ex.Number == 28002)
                {


                    // For 28002, as for any number not listed, the driver's own message is
                    // appended straight after the prefix.
                    p_ErrorMessage = p_ErrorMessage + ex.Message;

                }
                else
                {
                    p_ErrorMessage = p_ErrorMessage + ex.Message;
                }
                return false;
     
            }
            catch (Exception e)
            {
                // Failures that are not OracleException get a different prefix plus the current
                // method's name from reflection, which here is "LD_Connect".
                p_ErrorMessage = "ERROR OCCURRED : " + e.Message + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name;
                return false;
            }

        }




       
    }
}
