/*
 * Saves a customised report layout into the LayOut table, and separately opens an Oracle
 * connection that reports failures as readable text. DoUpload builds a connection string from the
 * LayoutSC credentials and opens a local connection. It then inserts a row when Status is "SAVE"
 * or replaces the blob and default flag of an existing row when Status is "MODIFY", disposes the
 * connection, and returns a status string. When the layout's default flag is "Y", both paths first
 * set every row of that user and report id to 'N', so the row written next is left as the one
 * marked "Y". LD_Connect opens a connection into the conn field and maps Oracle error numbers to
 * messages through its ref argument.
 */
using System;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using Model;

namespace DAL
{
    public class DalLayoutManager : DalDispose
        
    {
        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        /// <summary>
        /// Assigned and opened by LD_Connect. DoUpload declares a local of the same name, which
        /// hides this field inside that method.
        /// </summary>
        OracleConnection conn = null;
        public DalLayoutManager()
        {
           
        }


      

        /// <summary>
        /// Returns "Success" when the final insert or update affected at least one row, and a text
        /// beginning " There are some errors" when anything throws. It returns an empty string
        /// otherwise, for example for an unknown Status or a MODIFY that matches no row.
        /// </summary>
        public string DoUpload(LayoutSC layout)
        {
            UploadFile uploadFile;
            string sErrormsg = string.Empty;
            UploadFile file;

            int EPComit = 0;
            OracleConnection conn = null;

            try
            {
                string strconn = null;

                // The statement cache keeps up to 50 parsed statements for reuse on this
                // connection. The 600 second timeout bounds how long Open waits. Pooling is left
                // at its default, so Dispose hands the session back to the pool.
                strconn = "Data Source=" + layout.gcDataString + ";User ID=" + layout.gcUserName + ";Password=" + layout.gcPassWord + "; Statement Cache Size=50 ";

                strconn += ";Connection Timeout=600";



                conn = new OracleConnection();
                conn = new OracleConnection(strconn);
                conn.Open();


                OracleCommand cmd = null;
                String sSqlCommand = string.Empty;

                // These locals are dynamic, so the == "Y" tests below are bound at run time from
                // the actual type of the value.
                dynamic p_Username = layout.gcUserName;
                dynamic p_Comp = layout.NReportCode;
                dynamic p_LName = layout.LayoutName;
                dynamic p_LCDefault = layout.LCDefault;
                byte[] p_Image = layout.LayoutStream;
                OracleParameter paraCHR = default(OracleParameter);
                // Status is matched case-sensitively against "SAVE" and "MODIFY". Any other value
                // writes nothing and leaves EPComit at 0.
                if (layout.Status == "SAVE")
                {
                    if ((p_LCDefault == "Y"))
                    {
                        sSqlCommand = "";
                        sSqlCommand += " Update LayOut Set Lc_Default ='N'";
                        sSqlCommand += " where (USER_ID = :USER_ID) and (REP_ID = :REP_ID)";
                        cmd = new OracleCommand(sSqlCommand, conn);
                        // Parameters are bound by position by default, so they are added in the
                        // order USER_ID then REP_ID, matching the placeholders.
                        cmd.Parameters.Add("USER_ID", OracleDbType.Varchar2).Value = p_Username;
                        cmd.Parameters.Add("REP_ID", OracleDbType.Double).Value = p_Comp;
                        int i = cmd.ExecuteNonQuery();
                    }
                    // The insert runs on every SAVE. When the flag is not "Y", rows that are
                    // already default are left as they are.
                    sSqlCommand = "";
                    sSqlCommand += " Insert into LayOut";
                    sSqlCommand += " (USER_ID,REP_ID,LAYOUT_NAME,LAYOUT,LC_DEFAULT)";
                    sSqlCommand += " Values ";
                    sSqlCommand += " (:USER_ID, :REP_ID, :LAYOUT_NAME, :LAYOUT, :LC_DEFAULT) ";
                 
                    cmd = new OracleCommand(sSqlCommand, conn);
                    //Insert
                     paraCHR = new OracleParameter();
                    paraCHR.OracleDbType = OracleDbType.Char;
                    paraCHR.ParameterName = "USER_ID";
                    paraCHR.Value = p_Username;
                     OracleParameter MydefImg1 = cmd.Parameters.Add(paraCHR);

                     paraCHR = new OracleParameter();
                    paraCHR.OracleDbType = OracleDbType.Double;
                    paraCHR.ParameterName = "REP_ID";
                    paraCHR.Value = p_Comp;
                     OracleParameter MydefImg2 = cmd.Parameters.Add(paraCHR);

                     paraCHR = new OracleParameter();
                    paraCHR.OracleDbType = OracleDbType.Varchar2;
                    paraCHR.ParameterName = "LAYOUT_NAME";
                    paraCHR.Value = p_LName;
                     OracleParameter MydefImg3 = cmd.Parameters.Add(paraCHR);

                     paraCHR = new OracleParameter();
                    paraCHR.OracleDbType = OracleDbType.Blob;
                    paraCHR.ParameterName = "LAYOUT";
                    paraCHR.Value = p_Image;
                     OracleParameter MydefImg31 = cmd.Parameters.Add(paraCHR);

                     paraCHR = new OracleParameter();
                    paraCHR.OracleDbType = OracleDbType.Char;
                    paraCHR.ParameterName = "LC_DEFAULT";
                    paraCHR.Value = p_LCDefault;
                     OracleParameter MydefImg4 = cmd.Parameters.Add(paraCHR);
                    EPComit = cmd.ExecuteNonQuery();
                }
                else if (layout.Status == "MODIFY")
                {
                    // MODIFY runs the same reset before its update, so the flag written by the
                    // update is the one that survives.
                    if ((p_LCDefault == "Y"))
                    {
                        sSqlCommand = "";
                        sSqlCommand += " Update LayOut Set Lc_Default ='N'";
                        sSqlCommand += " where (USER_ID = :USER_ID) and (REP_ID = :REP_ID)";
                        cmd = new OracleCommand(sSqlCommand, conn);
                        cmd.Parameters.Add("USER_ID", OracleDbType.Varchar2).Value = p_Username;
                        cmd.Parameters.Add("REP_ID", OracleDbType.Double).Value = p_Comp;
                        cmd.ExecuteNonQuery();

                    }

                    sSqlCommand = "";
                    // Only the LAYOUT blob and default flag of the row matched by user, report and
                    // layout name are replaced. The layout name itself is never changed here.
                    sSqlCommand += " Update LayOut Set LAYOUT = :LAYOUT, LC_DEFAULT = :LC_DEFAULT ";
                    sSqlCommand += " where (USER_ID = :USER_ID) and (REP_ID = :REP_ID) and (LAYOUT_NAME = :LAYOUT_NAME)";

                    cmd = new OracleCommand(sSqlCommand, conn);

                    //Modify
                     paraCHR = new OracleParameter();
                    paraCHR.OracleDbType = OracleDbType.Blob;
                    paraCHR.ParameterName = "LAYOUT";
                    paraCHR.Value = p_Image;
                     OracleParameter MydefImg5 = cmd.Parameters.Add(paraCHR);

                     paraCHR = new OracleParameter();
                    paraCHR.OracleDbType = OracleDbType.Char;
                    paraCHR.ParameterName = "LC_DEFAULT";
                    paraCHR.Value = p_LCDefault;
                     OracleParameter MydeffImg6 = cmd.Parameters.Add(paraCHR);
                    cmd.Parameters.Add("USER_ID", OracleDbType.Varchar2).Value = p_Username;
                    cmd.Parameters.Add("REP_ID", OracleDbType.Double).Value = p_Comp;
                    cmd.Parameters.Add("LAYOUT_NAME", OracleDbType.Varchar2).Value = p_LName;
                    EPComit = cmd.ExecuteNonQuery();
                }
                // Only the count from the final insert or update decides success. The count from
                // the default reset is not used.
                if (EPComit > 0)
                {
                    sErrormsg = "Success";
                }

            }
            catch (Exception e)
            {
                // The driver's message is appended after a line break, and the method returns this
                // text instead of rethrowing.
                sErrormsg = " There are some errors whilst saving customised layout."+ Environment.NewLine + e.Message;
            }
            finally
            {
                // conn stays null when the exception came before a connection object was created,
                // such as while building the connection string.
                if (conn != null)
                {
                    conn.Dispose();
                }
            }

            return sErrormsg;
        }




        #region "UploadFile Class"

        /// <summary>
        /// Plain holder pairing an attached file's name with its file store URL. The properties are
        /// plain get/set over private fields.
        /// </summary>
        public class UploadFile
        {
            public UploadFile()
            {
                //do nothing
            }


            private string m_Name;
            private string m_FileStoreUrl;

            /// <summary>
            /// The name of the file attached.
            /// </summary>
            public string Name
            {
                set { m_Name = value; }
                get { return m_Name; }
            }
            /// <summary>
            /// The FileStoreUrl of the file attached.
            /// </summary>
            public string FileStoreUrl
            {
                set { m_FileStoreUrl = value; }
                get { return m_FileStoreUrl; }
            }
        }
        #endregion

                #region "LD_Connect"
        /// <summary>
        /// Used to connect to the authentication database
        /// </summary>
        public bool LD_Connect(string p_UserName, string p_Password, string p_DataString, ref string p_ErrorMessage)
        {
            string M_strConnection = null;

            //-------------------------------------------------------
            // Get the connection to the Oracle Database string here
            //-------------------------------------------------------

            try
            {
                // Each call replaces conn with a new connection and opens it, with Open waiting at
                // most 30 seconds. On success it returns true with "Connection successful"; on
                // failure it returns false with the reason in p_ErrorMessage.
                M_strConnection = "Data Source=" + p_DataString + ";User ID=" + p_UserName + ";Password=" + p_Password + "; Connection Timeout=30";
                conn = new OracleConnection(M_strConnection);
                conn.Open();
                p_ErrorMessage = "Connection successful";
                return true;

            }

            catch (OracleException excep)
            {

                // Every Oracle failure starts with this sentence, and the switch on Number adds
                // one more after a space. For example, 1017 gives "Cannot connect to
                // authentication database. Invalid login, please try again."
                p_ErrorMessage = "Cannot connect to authentication database.";
                OracleException ExceptionValue = excep;

                switch (ExceptionValue.Number)
                {
                    //-------------
                    // Constraints
                    //-------------
                    case 19:
                        p_ErrorMessage = p_ErrorMessage + " " + "A table constraint has been violated.";
                        break;

                    case 1005:
                        p_ErrorMessage = p_ErrorMessage + " " + "No data area passed.";
                        break;


                    // 1014 falls through to the 1090 case, so both numbers produce the same
                    // message.
                    case 1014:
                    case 1090:
                        p_ErrorMessage = p_ErrorMessage + " " + "The user login has been aborted.";
                        break;

                    case 1017:
                        p_ErrorMessage = p_ErrorMessage + " " + "Invalid login, please try again.";
                        break;


                    case 1033:
                        p_ErrorMessage = p_ErrorMessage + " " + "Oracle process is initializing. Please try to login after some time.";
                        break;

                    // 1045 and 1925 append the same text, "Unable to login at this time."
                    case 1045:
                        p_ErrorMessage = p_ErrorMessage + " " + "Unable to login at this time.";
                        break;

                    case 1925:
                        p_ErrorMessage = p_ErrorMessage + " " + "Unable to login at this time.";
                        break;

                    case 12154:
                        p_ErrorMessage = p_ErrorMessage + " " + "Invalid data dictionary string";
                        break;

                    case 12203:
                        p_ErrorMessage = p_ErrorMessage + " " + "Unable to make connection to authentication database.";
                        break;


                    case 28000:
                        p_ErrorMessage = p_ErrorMessage + " " + "Unauthorised user login or password.";
                        break;

                    case 28001:
                        p_ErrorMessage = p_ErrorMessage + " " + "Your account has been locked.";
                        break;

                    // 28002 and every unlisted number append the driver's message directly,
                    // without the space the other cases insert.
                    case 28002:
                        p_ErrorMessage = p_ErrorMessage + excep.Message;
                        break;



                    //----------------------
                    //Unhandled exceptions.
                    //----------------------
                    default:
                        p_ErrorMessage = p_ErrorMessage + excep.Message;
                        break;


                }
                return false;
            }


            catch (Exception excep1)
            {
                // Failures that are not OracleException get a different wording that names the
                // method through reflection, which here is "LD_Connect".
                p_ErrorMessage = "Unexpected error " + excep1.Message + " occured in " + System.Reflection.MethodBase.GetCurrentMethod().Name;
                return false;
            }

        }
        #endregion

    }



   
}
