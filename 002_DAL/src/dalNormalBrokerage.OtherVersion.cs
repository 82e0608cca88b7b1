/*
 * Reads and writes normal brokerage schemes and their device-wise variants for the current user's
 * firm. The constructor stores the user, takes an Enterprise Library Database from DBHelper for
 * the view, detail and update methods, and initialises an ldclasslibrary connection that only the
 * two browse methods use and release through DBConnection.Kill. The view methods return pages of
 * at most 25 rows, plus a second table with one scheme code's position when the page has rows. On
 * a first-page call they also fill a total count and the firm's maximum client brokerage. Writes
 * go through one of two stored procedures and return "success" or the exception message.
 */
#region "Using" 
using System;
using System.Data;
using System.Linq;
using Model;
using System.Data.Common;
using Ldcommon;
using LDRakshakDll;
#endregion
namespace DAL
{
    public class dalNormalBrokerage
    {
        #region "Declaration"

        /// <summary>
        /// Database used by the paged views, the maximum-brokerage lookup and the stored procedure
        /// writes; built once per instance from the user.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database LDAccessComponent;
        
        private Model.modUser currUserObj;

        /// <summary>
        /// Connection holder used only by the browse methods; they release it in finally, and its
        /// gcErrormessage is how a browse query reports failure.
        /// </summary>
        ldclasslibrary _ldclasslibraryobj = null;
        #endregion

        /// <summary>
        /// CurrUserObj is assigned first because GetDatabase and Initconnection both receive it;
        /// every query below filters on CurrUserObj.FirmNumber.
        /// </summary>
        public dalNormalBrokerage(modUser vCurrUserObj)
        {
            _ldclasslibraryobj = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            LDAccessComponent = DBHelper.GetDatabase(CurrUserObj);
            DBConnection.Initconnection(CurrUserObj, _ldclasslibraryobj, "");
        }
        private Model.modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }

        /// <summary>
        /// Doubles each single quote so a value fits inside a quoted SQL literal, for example A'B
        /// becomes A''B; null stays null.
        /// </summary>
        private static string EscapeSql(string vValue)
        {
            return vValue == null ? null : vValue.Replace("'", "''");
        }

        /// <summary>
        /// Get Net Brokerage Details
        /// </summary>
        /// <returns>Dataset</returns>
        public DataSet GetNormalBrokerageView(int? vRecordnumber,  bool AllRecords, bool SearchRecord, string lcOownCode, out int Count, out double MaxBrok)
        {
            // Four modes. With no record number and not AllRecords, it returns the first 25 codes
            // plus Count and MaxBrok. With no record number and AllRecords, it returns every code.
            // With a record number and SearchRecord, it returns the exact code lcOownCode. With a
            // record number and no SearchRecord, it returns the next 25 codes. Count and MaxBrok
            // stay 0 except in the first mode.
            DataSet loDataset = new DataSet();
            DataTable loCursor = new DataTable();
            DataTable lcMainCedureText = new DataTable();

            DbCommand loDataBaseCommand = null;
            string lcSqlCommand = string.Empty;
            Count = 0;
            MaxBrok = 0;
            // Escaped once here; every later use in the SQL text relies on this already-doubled
            // value, so escaping it again would double the quotes twice.
            lcOownCode = EscapeSql(lcOownCode);

            try
            {
                if (vRecordnumber == null && AllRecords == false)
                {
                    // Count is the firm's total number of schemes from the first cell, and stays 0
                    // if the query returns no row.
                    lcSqlCommand = "SELECT Count(*) From normalbrok Where normalbrok.icfirmnumber = '" + CurrUserObj.FirmNumber + "'";

                    lcMainCedureText = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlCommand, true);
                    if (lcMainCedureText.Rows.Count > 0)
                        Count = Convert.ToInt32(lcMainCedureText.Rows[0][0]);

                    // A second instance is built to read the firm's maximum client brokerage;
                    // MaxBrok is the first cell of its first table and stays 0 when that table has
                    // no row.
                    DataSet loDatasetDetails = new dalNormalBrokerage(CurrUserObj).GetNormalBrokerageOtherDetails();
                    if (loDatasetDetails.Tables[0].Rows.Count > 0)
                        MaxBrok = Convert.ToDouble(loDatasetDetails.Tables[0].Rows[0][0]);
                }
                
                // Every column is cast to Nvarchar, so all values in the returned table are text
                // whatever their stored type.
                lcSqlCommand = "Select Cast(normalbrok.icbrokcode As Nvarchar) As icbrokcode ,Cast(normalbrok.icbrokname As Nvarchar) As icbrokname ";
                lcSqlCommand += ", Cast(normalbrok.inmintotalbrok As Nvarchar) As inmintotalbrok, Cast(normalbrok.icbrokdefault As Nvarchar) As icbrokdefault";
                lcSqlCommand += ", Cast(normalbrok.incontractbrok As Nvarchar) As incontractbrok, Cast(normalbrok.icminbothside As Nvarchar) As icminbothside";
                lcSqlCommand += " , Cast(normalbrok.icbrokdetail As Nvarchar) As icbrokdetail, Cast(normalbrok.inmaxorderbrok As Nvarchar) As inmaxorderbrok";
                lcSqlCommand += ", Cast(normalbrok.infarcontractbrok As Nvarchar) As infarcontractbrok    , Cast(normalbrok.inminimumorderpercentage As Nvarchar) As inminimumorderpercentage";
                lcSqlCommand += ", Cast(normalbrok.infomaxbrok As Nvarchar) As infomaxbrok  , Cast(normalbrok.inTotalContractbrok As Nvarchar) As inTotalContractbrok ";
                if (vRecordnumber == null)
                {
                    lcSqlCommand = lcSqlCommand + "From normalbrok Where normalbrok.icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                    lcSqlCommand = lcSqlCommand + "Order By icBrokCode";
 
                    // FETCH FIRST 25 ROWS ONLY sets the page size; with AllRecords the clause is
                    // left off and every scheme of the firm is returned.
                    if (AllRecords == false)
                    {                        
                           lcSqlCommand += " FETCH FIRST 25 ROWS ONLY";
                    }                                           
                }
                else
                {
                    if (SearchRecord == true)
                    {
                        lcSqlCommand = lcSqlCommand + "From normalbrok Where normalbrok.icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                        lcSqlCommand = lcSqlCommand + " And normalbrok.icbrokcode = '" + lcOownCode +"' Order By icBrokCode";
                    }
                    else
                    {
                
                    lcSqlCommand = lcSqlCommand + "From normalbrok Where normalbrok.icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                    // Next page: codes strictly after vRecordnumber in icBrokCode order. The int
                    // is written as a quoted literal, so with a character code column the
                    // comparison is textual; for example, 2 returns "30" but not "10".
                    lcSqlCommand = lcSqlCommand + " And normalbrok.icbrokcode>'" + vRecordnumber + "' Order By icBrokCode FETCH FIRST 25 ROWS ONLY";                    
                    }
                }


                loDataBaseCommand = LDAccessComponent.GetSqlStringCommand(lcSqlCommand);

                string functionFlow = "Get Normal Brokerage Details";

                // The view is recorded through OptionHistory with the current time and flow text
                // before the query runs.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Convert.ToString(DateTime.Now), functionFlow, 15, "d", "", "", 0, true);

                DBHelper.AddCursor(ref loDataBaseCommand, "icbrokcode");
                DBHelper.AddCursor(ref loDataBaseCommand, "icbrokname");

                // The page lands in Tables[0]. There is no catch block, so a database error
                // reaches the caller after finally disposes the command.
                loDataset = LDAccessComponent.ExecuteDataSet(loDataBaseCommand);


                // Only for a non-empty page, a second table gives userno, the 1-based position of
                // one code among the firm's codes in code order, using ROW_NUMBER partitioned by
                // firm. The code is lcOownCode when given, otherwise the first code on the page.
                // With codes A, B, C and a page starting at B, userno is 2; an empty page leaves
                // one table.
                if (loDataset.Tables[0].Rows.Count > 0)
                {
                    lcSqlCommand = "";
                    lcSqlCommand += "select normalbrok.icbrokcode As icbrokcode, RC.NUMBR As userno   from normalbrok inner join  ";
                    lcSqlCommand += "(      ";
                    lcSqlCommand += "     SELECT normalbrok.icbrokcode, normalbrok.icfirmnumber, ROW_NUMBER() OVER(PARTITION BY normalbrok.icfirmnumber ORDER BY normalbrok.icbrokcode) AS NUMBR FROM normalbrok  ";
                    lcSqlCommand += " ) RC   on normalbrok.icbrokcode = RC.icbrokcode And normalbrok.icfirmnumber = RC.icfirmnumber ";
                    lcSqlCommand = lcSqlCommand + " And normalbrok.icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                   
                    if (string.IsNullOrEmpty(lcOownCode))
                    {
                        // The code read back from the page is escaped here because, unlike
                        // lcOownCode, it was not escaped on entry.
                        lcSqlCommand = lcSqlCommand + "where normalbrok.icbrokcode = '" + EscapeSql(Convert.ToString(loDataset.Tables[0].Rows[0][0])) + "'";
                    }
                    else
                    {
                        lcSqlCommand = lcSqlCommand + "where normalbrok.icbrokcode = '" + lcOownCode + "'";
                    }
                    loCursor = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlCommand, true);
                    loDataset.Tables.Add(loCursor);

                }

            }
            finally
            {
                if (loDataBaseCommand != null)
                    loDataBaseCommand.Dispose();
            }

            return loDataset;
        }

        /// <summary>
        /// Get Device wise Net Brokerage Details
        /// </summary>
        /// <returns>Dataset</returns>
        public DataSet GetNormalBrokerageDeviceView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, out int Count, out double MaxBrok)
        {
            // Same four modes as GetNormalBrokerageView over normaldevicebrok, joined to
            // normalbrok for the scheme name and to chardevices for the device name, and ordered
            // by device name then code.
            DataSet loDataset = new DataSet();
            DataTable loCursor = new DataTable();
            DataTable lcMainCedureText = new DataTable();

            DbCommand loDataBaseCommand = null;
            string lcSqlCommand = string.Empty;
            Count = 0;
            MaxBrok = 0;
            // Both inputs are escaped once on entry and used as they are below.
            lcOownCode = EscapeSql(lcOownCode);
            lcDevice = EscapeSql(lcDevice);

            try
            {
                if (vRecordnumber == null && AllRecords == false)
                {
                    lcSqlCommand = "SELECT Count(*) From normaldevicebrok Where normaldevicebrok.icfirmnumber = '" + CurrUserObj.FirmNumber + "'";

                    lcMainCedureText = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlCommand, true);
                    if (lcMainCedureText.Rows.Count > 0)
                        Count = Convert.ToInt32(lcMainCedureText.Rows[0][0]);

                    DataSet loDatasetDetails = new dalNormalBrokerage(CurrUserObj).GetNormalBrokerageOtherDetails();
                    if (loDatasetDetails.Tables[0].Rows.Count > 0)
                        MaxBrok = Convert.ToDouble(loDatasetDetails.Tables[0].Rows[0][0]);
                }

                lcSqlCommand = "Select normaldevicebrok.icbrokcode AS icbrokcode, normalbrok.icbrokname AS icbrokname ";
                lcSqlCommand = lcSqlCommand + ", normaldevicebrok.indeviceid AS indeviceid, normaldevicebrok.inmintotalbrok AS inmintotalbrok, normaldevicebrok.icbrokdefault AS icbrokdefault   ";
                lcSqlCommand = lcSqlCommand + ", normaldevicebrok.incontractbrok As incontractbrok, normaldevicebrok.icminbothside As icminbothside  ";
                lcSqlCommand = lcSqlCommand + " , normaldevicebrok.icbrokdetail As icbrokdetail, normaldevicebrok.inmaxorderbrok As inmaxorderbrok  ";
                lcSqlCommand = lcSqlCommand + ", normaldevicebrok.infarcontractbrok As infarcontractbrok    , normaldevicebrok.inminimumorderpercentage As inminimumorderpercentage ";
                lcSqlCommand = lcSqlCommand + ", normaldevicebrok.infomaxbrok As infomaxbrok  , normaldevicebrok.inTotalContractbrok  As inTotalContractbrok ";
                lcSqlCommand = lcSqlCommand + ", Upper(chardevices.icdevicename)  AS icdevicename ";

                if (vRecordnumber == null)
                {
                    lcSqlCommand = lcSqlCommand + "From normaldevicebrok inner join normalbrok on normaldevicebrok.icbrokcode = normalbrok.icbrokcode inner join chardevices on normaldevicebrok.indeviceid = chardevices.indeviceid Where normaldevicebrok.icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                    lcSqlCommand = lcSqlCommand + "Order By chardevices.icdevicename,normaldevicebrok.icbrokcode";


                    if (AllRecords == false)
                    {
                        lcSqlCommand += " FETCH FIRST 25 ROWS ONLY";
                    }
                }
                else
                {
                    if (SearchRecord == true)
                    {
                        lcSqlCommand = lcSqlCommand + "From normaldevicebrok inner join normalbrok on normaldevicebrok.icbrokcode = normalbrok.icbrokcode inner join chardevices on normaldevicebrok.indeviceid = chardevices.indeviceid Where normaldevicebrok.icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                        lcSqlCommand = lcSqlCommand + " And normaldevicebrok.icbrokcode = '" + lcOownCode + "'";
                        // lcDevice is matched as a substring of the upper-cased device name, so it
                        // has to be in upper case to match letters.
                        lcSqlCommand = lcSqlCommand + " And Upper(chardevices.icdevicename) like'%" + lcDevice + "%'";
                    }
                    else
                    {
                    lcSqlCommand = lcSqlCommand + "From normaldevicebrok inner join normalbrok on normaldevicebrok.icbrokcode = normalbrok.icbrokcode inner join chardevices on normaldevicebrok.indeviceid = chardevices.indeviceid Where normaldevicebrok.icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                    lcSqlCommand = lcSqlCommand + " And Upper(chardevices.icdevicename + cast(normaldevicebrok.icbrokcode as NVARCHAR))>'" + vRecordnumber + "'";
                    lcSqlCommand = lcSqlCommand + "Order By chardevices.icdevicename,normaldevicebrok.icbrokcode FETCH FIRST 25 ROWS ONLY";                        
                    }
                }


                loDataBaseCommand = LDAccessComponent.GetSqlStringCommand(lcSqlCommand);

                string functionFlow = "Get Device Wise Normal Brokerage Details";

                new dalLDClassLibrary(CurrUserObj).OptionHistory(Convert.ToString(DateTime.Now), functionFlow, 15, "d", "", "", 0, true);

                DBHelper.AddCursor(ref loDataBaseCommand, "icbrokcode");
                DBHelper.AddCursor(ref loDataBaseCommand, "icbrokname");

                loDataset = LDAccessComponent.ExecuteDataSet(loDataBaseCommand);

                // Here the position counts the firm's rows ordered by device id then code. It is
                // looked up for the first page row's code and device id, where column 2 is
                // indeviceid, or for lcOownCode with that same device id.
                if (loDataset.Tables[0].Rows.Count > 0)
                {
                    lcSqlCommand = "";
                    lcSqlCommand = lcSqlCommand + "select normaldevicebrok.icbrokcode As icbrokcode, RC.NUMBR As userno,normaldevicebrok.inDeviceId ";
                    lcSqlCommand = lcSqlCommand + "from normaldevicebrok inner join  ";
                    lcSqlCommand = lcSqlCommand + "(  SELECT normaldevicebrok.icbrokcode, normaldevicebrok.indeviceid, normaldevicebrok.icfirmnumber, ROW_NUMBER() OVER(PARTITION BY normaldevicebrok.icfirmnumber ORDER BY normaldevicebrok.indeviceid, normaldevicebrok.icbrokcode) AS NUMBR FROM normaldevicebrok ";
                    lcSqlCommand = lcSqlCommand + " ) RC   on normaldevicebrok.icbrokcode = RC.icbrokcode And normaldevicebrok.indeviceid = RC.indeviceid And normaldevicebrok.icfirmnumber = RC.icfirmnumber ";
                    lcSqlCommand = lcSqlCommand + " And normaldevicebrok.icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                    if (string.IsNullOrEmpty(lcOownCode))
                    {
                        lcSqlCommand = lcSqlCommand + "  where  normaldevicebrok.icbrokcode = '" + EscapeSql(Convert.ToString(loDataset.Tables[0].Rows[0][0])) + "'";
                        lcSqlCommand = lcSqlCommand + " And normaldevicebrok.indeviceid = '" + loDataset.Tables[0].Rows[0][2] + "'";
                        lcSqlCommand = lcSqlCommand + "  ORDER BY normaldevicebrok.icbrokcode  ";
                    }
                    else
                    {
                        lcSqlCommand = lcSqlCommand + "  where normaldevicebrok.icbrokcode = '" + lcOownCode + "'";
                        lcSqlCommand = lcSqlCommand + " And normaldevicebrok.indeviceid = " + loDataset.Tables[0].Rows[0][2] + " ";
                        lcSqlCommand = lcSqlCommand + "  ORDER BY normaldevicebrok.icbrokcode  ";
                    }

                    loCursor = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlCommand, true);
                    loDataset.Tables.Add(loCursor);
                }

            }
            finally
            {
                if (loDataBaseCommand != null)
                    loDataBaseCommand.Dispose();
            }

            return loDataset;
        }

        /// <summary>
        /// Returns a DataSet whose first table holds inMaxClientBrokerage from
        /// freezenormalbrokerage for the firm. The query is passed through DBHelper.QueryCreator as
        /// a one-element list with a single cursor named _OtherDetails. Both view methods read
        /// Tables[0].Rows[0][0] of this result as MaxBrok.
        /// </summary>
        public DataSet GetNormalBrokerageOtherDetails()
        {
            DataSet Resultset = new DataSet();
            DbCommand loDataBaseCommand = null;
            string lcSqlCommand = string.Empty;

            try
            {
                string[] vTablesList = new string[1] { "SELECT inMaxClientBrokerage From freezenormalbrokerage Where icfirmnumber = '" + CurrUserObj.FirmNumber + "'" };

                lcSqlCommand += DBHelper.QueryCreator(vTablesList);

                loDataBaseCommand = LDAccessComponent.GetSqlStringCommand(lcSqlCommand);

                DBHelper.AddCursor(ref loDataBaseCommand, "_OtherDetails");

                Resultset = LDAccessComponent.ExecuteDataSet(loDataBaseCommand);

            }
            finally
            {
                if (loDataBaseCommand != null)
                    loDataBaseCommand.Dispose();
            }

            return Resultset;
        }

        /// <summary>
        /// Searches the firm's schemes. By default it does a case-insensitive prefix match on the
        /// code. When the text has the form code_name with both parts non-blank, it matches
        /// substrings of code and name together; only the first two parts are used, so "AB_Gold_X"
        /// filters on "AB" and "Gold". Errors come back as text in gcErrormessage, which is copied
        /// to p_Error and then thrown, so p_Error is filled even when the method throws.
        /// </summary>
        public DataTable GetNormalBrokerageBrowse(int tnAngleSelection, string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable gcOffSet = null;

            string _BrowseTableCommand = string.Empty;

            try
            {
                tcMainstring = EscapeSql(tcMainstring);
                // Default filter. An empty tcMainstring gives UPPER('%'), which matches every
                // non-null code.
                string lcFilter = " And UPPER(normalbrok.icbrokcode) Like UPPER ('" + tcMainstring + "%')";
                // A null tcMainstring stays null after EscapeSql and throws NullReferenceException
                // at Trim; the finally block still releases the connection.
                if (tcMainstring.Trim() != string.Empty)
                {
                    string[] splittedString = tcMainstring.Split('_');
                    if (splittedString.Length > 1 && splittedString[0].Trim() != string.Empty && splittedString[1].Trim() != string.Empty)
                    {
                        lcFilter = " And (normalbrok.icbrokcode like'%" + splittedString[0] + "%' AND normalbrok.icbrokname like'%" + splittedString[1] + "%')";
                    }

                }
                _BrowseTableCommand = "Select Cast(normalbrok.icbrokcode As Nvarchar) As icbrokcode ,Cast(normalbrok.icbrokname As Nvarchar) As icbrokname ";
                _BrowseTableCommand += ", Cast(normalbrok.inmintotalbrok As Nvarchar) As inmintotalbrok, Cast(normalbrok.icbrokdefault As Nvarchar) As icbrokdefault";
                _BrowseTableCommand += ", Cast(normalbrok.incontractbrok As Nvarchar) As incontractbrok, Cast(normalbrok.icminbothside As Nvarchar) As icminbothside";
                _BrowseTableCommand += " , Cast(normalbrok.icbrokdetail As Nvarchar) As icbrokdetail, Cast(normalbrok.inmaxorderbrok As Nvarchar) As inmaxorderbrok";
                _BrowseTableCommand += ", Cast(normalbrok.infarcontractbrok As Nvarchar) As infarcontractbrok    , Cast(normalbrok.inminimumorderpercentage As Nvarchar) As inminimumorderpercentage";
                _BrowseTableCommand += ", Cast(normalbrok.infomaxbrok As Nvarchar) As infomaxbrok  , Cast(normalbrok.inTotalContractbrok As Nvarchar) As inTotalContractbrok ";
                _BrowseTableCommand += "From normalbrok Where normalbrok.icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                _BrowseTableCommand += lcFilter;
               
                _BrowseTableCommand += " Order By normalbrok.icbrokcode ";


                // Ld_Datatable reports problems through gcErrormessage rather than an exception;
                // HasError decides whether that text is an error, and if so it is raised as a
                // plain Exception.
                gcOffSet = _ldclasslibraryobj.Ld_Datatable(_BrowseTableCommand);
                p_Error = _ldclasslibraryobj.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                    throw new Exception(p_Error);

                return gcOffSet;
            }
            finally
            {
                // Releases the connection holder on every exit, including the throw above.
                DBConnection.Kill(_ldclasslibraryobj);
            }
        }

        /// <summary>
        /// Same search as GetNormalBrokerageBrowse over the device-wise rows. The part after the
        /// underscore is matched against the device name instead of the scheme name, and results
        /// are ordered by device name then code.
        /// </summary>
        public DataTable GetNormalDeviczalriFenageBrowse(int tnAngleSelection, string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable gcOffSet = null;

            string _BrowseTableCommand = string.Empty;

            try
            {
                tcMainstring = EscapeSql(tcMainstring);
                string lcFilter = " And UPPER(normaldevicebrok.icbrokcode) Like UPPER ('" + tcMainstring + "%')";
                if (tcMainstring.Trim() != string.Empty)
                {
                    string[] splittedString = tcMainstring.Split('_');
                    if (splittedString.Length > 1 && splittedString[0].Trim() != string.Empty && splittedString[1].Trim() != string.Empty)
                    {
                        lcFilter = " And (normaldevicebrok.icbrokcode like'%" + splittedString[0] + "%' AND chardevices.icdevicename like'%" + splittedString[1] + "%')";
                    }

                }
                _BrowseTableCommand = "Select normaldevicebrok.icbrokcode AS icbrokcode, normalbrok.icbrokname AS icbrokname ";
                _BrowseTableCommand = _BrowseTableCommand + ", normaldevicebrok.indeviceid AS indeviceid, normaldevicebrok.inmintotalbrok AS inmintotalbrok, normaldevicebrok.icbrokdefault AS icbrokdefault   ";
                _BrowseTableCommand = _BrowseTableCommand + ", normaldevicebrok.incontractbrok As incontractbrok, normaldevicebrok.icminbothside As icminbothside  ";
                _BrowseTableCommand = _BrowseTableCommand + " , normaldevicebrok.icbrokdetail As icbrokdetail, normaldevicebrok.inmaxorderbrok As inmaxorderbrok  ";
                _BrowseTableCommand = _BrowseTableCommand + ", normaldevicebrok.infarcontractbrok As infarcontractbrok    , normaldevicebrok.inminimumorderpercentage As inminimumorderpercentage ";
                _BrowseTableCommand = _BrowseTableCommand + ", normaldevicebrok.infomaxbrok As infomaxbrok  , normaldevicebrok.inTotalContractbrok As inTotalContractbrok ";
                _BrowseTableCommand = _BrowseTableCommand + ", Upper(chardevices.icdevicename)  AS icdevicename ";
                _BrowseTableCommand = _BrowseTableCommand + "From normaldevicebrok inner join normalbrok on normaldevicebrok.icbrokcode = normalbrok.icbrokcode inner join chardevices on normaldevicebrok.indeviceid = chardevices.indeviceid Where normaldevicebrok.icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                _BrowseTableCommand = _BrowseTableCommand + lcFilter;

                _BrowseTableCommand = _BrowseTableCommand + " Order By chardevices.icdevicename,normaldevicebrok.icbrokcode ";

                gcOffSet = _ldclasslibraryobj.Ld_Datatable(_BrowseTableCommand);
                p_Error = _ldclasslibraryobj.gcErrormessage;

                if (ErrorHelper.HasError(p_Error))
                    throw new Exception(p_Error);

                return gcOffSet;
            }
            finally
            {
                DBConnection.Kill(_ldclasslibraryobj);
            }
        }
        
        /// <summary>
        /// Writes one scheme through a stored procedure chosen by tcOptionType: "Net Brokerage"
        /// picks the normal procedure, and any other value picks the device-wise one, which also
        /// takes icdevicename. Only the UserAction values Update, Insert and LogicalDelete build a
        /// command. The method returns "success" after ExecuteNonQuery, ignoring the affected-row
        /// count, or the exception message if any step fails; the command is disposed either way.
        /// </summary>
        public string GetNormalBrokerageUpdate(Model.NormalBrokerageParam vNormalBrokerageParam, string UserAction, string tcOptionType)
        {
            string p_error = null;
            DbCommand loDataBaseCommand = null;
            try
            {
                if (UserAction == "Update" || UserAction == "Insert" || UserAction == "LogicalDelete")
                {
                    if (tcOptionType == "Net Brokerage")
                    {
                        // History text is the code plus the past-tense action; code NB1 with
                        // Insert gives "NB1 - Created", and anything other than Update or Insert
                        // reads "Deleted".
                        string functionFlow = vNormalBrokerageParam.icbrokcode + " - " + (UserAction == "Update" ? "Updated" : (UserAction == "Insert" ? "Created" : "Deleted"));

                        new dalLDClassLibrary(CurrUserObj).OptionHistory(Convert.ToString(DateTime.Now), functionFlow, 15, "d", "", "", 0, true);

                        loDataBaseCommand = LDAccessComponent.GetStoredProcCommand("alderia_sp_normalbrokupdate");
                        // The action sent to the procedure comes from
                        // vNormalBrokerageParam.icuseraction; UserAction only gates the call and
                        // names the history entry.
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "icfirmnumber", DbType.String, vNormalBrokerageParam.icfirmnumber);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "icfinancialyear", DbType.String, vNormalBrokerageParam.icfinancialyear);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "icuseraction", DbType.String, vNormalBrokerageParam.icuseraction);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "icbrokcode", DbType.String, vNormalBrokerageParam.icbrokcode);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "icbrokname", DbType.String, vNormalBrokerageParam.icbrokname);
                        // inmintotalbrok is the only value passed as DbType.Double; all other
                        // fields are sent as DbType.String.
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "inmintotalbrok", DbType.Double, vNormalBrokerageParam.inmintotalbrok);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "icbrokdefault", DbType.String, vNormalBrokerageParam.icbrokdefault);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "incontractbrok", DbType.String, vNormalBrokerageParam.incontractbrok);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "icminbothside", DbType.String, vNormalBrokerageParam.icminbothside);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "icbrokdetail", DbType.String, vNormalBrokerageParam.icbrokdetail);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "inmaxorderbrok", DbType.String, vNormalBrokerageParam.inmaxorderbrok);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "infarcontractbrok", DbType.String, vNormalBrokerageParam.infarcontractbrok);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "inminimumorderpercentage", DbType.String, vNormalBrokerageParam.inminimumorderpercentage);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "infomaxbrok", DbType.String, vNormalBrokerageParam.infomaxbrok);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "inTotalContractbrok", DbType.String, vNormalBrokerageParam.inTotalContractbrok);
                    }
                    else
                    {
                        
                        string functionFlow = vNormalBrokerageParam.icbrokcode + " - " + (UserAction == "Update" ? "Updated" : (UserAction == "Insert" ? "Created" : "Deleted"));

                        // Device-wise writes are recorded under a different option number from the
                        // normal ones.
                        new dalLDClassLibrary(CurrUserObj).OptionHistory(Convert.ToString(DateTime.Now), functionFlow, 2412, "d", "", "", 0, true);

                        loDataBaseCommand = LDAccessComponent.GetStoredProcCommand("alderia_sp_normaldevicebrokupdate");
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "icfirmnumber", DbType.String, vNormalBrokerageParam.icfirmnumber);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "icfinancialyear", DbType.String, vNormalBrokerageParam.icfinancialyear);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "icuseraction", DbType.String, vNormalBrokerageParam.icuseraction);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "icbrokcode", DbType.String, vNormalBrokerageParam.icbrokcode);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "icdevicename", DbType.String, vNormalBrokerageParam.icdevicename);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "icbrokname", DbType.String, vNormalBrokerageParam.icbrokname);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "inmintotalbrok", DbType.Double, vNormalBrokerageParam.inmintotalbrok);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "icbrokdefault", DbType.String, vNormalBrokerageParam.icbrokdefault);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "incontractbrok", DbType.String, vNormalBrokerageParam.incontractbrok);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "icminbothside", DbType.String, vNormalBrokerageParam.icminbothside);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "icbrokdetail", DbType.String, vNormalBrokerageParam.icbrokdetail);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "inmaxorderbrok", DbType.String, vNormalBrokerageParam.inmaxorderbrok);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "infarcontractbrok", DbType.String, vNormalBrokerageParam.infarcontractbrok);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "inminimumorderpercentage", DbType.String, vNormalBrokerageParam.inminimumorderpercentage);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "infomaxbrok", DbType.String, vNormalBrokerageParam.infomaxbrok);
                        LDAccessComponent.AddInParameter(loDataBaseCommand, "inTotalContractbrok", DbType.String, vNormalBrokerageParam.inTotalContractbrok);
                    }
                }
                int result = LDAccessComponent.ExecuteNonQuery(loDataBaseCommand);
                p_error = "success";
                return p_error;
            }
            catch (Exception ex)
            {
                // Any exception, from the history call, command setup or the procedure, is
                // returned as its message instead of "success".
                p_error = ex.Message;

            }
            finally
            {
                if (loDataBaseCommand != null)
                {
                    loDataBaseCommand.Dispose();
                }
            }
            return p_error;

        }


    }
}
