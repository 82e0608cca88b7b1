/*
 * Data access for template master records and their instrument details. The constructor binds the
 * object to one user and one database. The read methods build SQL text, or a stored-procedure
 * call, against that database. Most of them register ref-cursor parameters through
 * DBHelper.AddCursor, run the command into a DataSet and dispose it in a finally block. The save
 * method uploads the template file before calling the template procedure. The instrument search
 * and the template-code filter pass caller text through EscapeSql or QuoteSqlList before placing
 * it inside quoted literals. The user, the library object and cmdGetData are shared by every call
 * on one instance.
 */
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using System;
using System.Text;
namespace DAL
{
    public partial class dalELTALIOTemplateMaster
    {
       
        /// <summary>
        /// Obtained once in the constructor from the current user. Every query and procedure call
        /// in this class runs through it.
        /// </summary>
        Database dbMoneywareXPress;
        string connectionXPress;    
    
        /// <summary>
        /// Created in the constructor and passed to the connection helpers and the file upload. The
        /// save method reads upload errors back from its gcErrormessage.
        /// </summary>
        Ldcommon.ldclasslibrary objLDClassLibrary = null;
        modUser currentUser = null;  
        /// <summary>
        /// A field rather than a local, so it outlives a single call. UpdateInstruTempDetails
        /// assigns and disposes it. dalcTclTemplateMasterSave's finally block also disposes it when
        /// it is not null.
        /// </summary>
        DbCommand cmdGetData = null;
     
        /// <summary>
        /// The library object must exist before Initconnection is called, because it is passed into
        /// that call. The database handle comes from the same user, so all later calls on this
        /// instance act for that user.
        /// </summary>
        public dalELTALIOTemplateMaster(modUser currUser)
        {
            objLDClassLibrary = new Ldcommon.ldclasslibrary();
            
            currentUser = currUser;
            
            // The connection string from the shared helper is kept here. Queries themselves go
            // through dbMoneywareXPress.
            connectionXPress = DBConnection.Initconnection(currentUser, objLDClassLibrary, "");
            dbMoneywareXPress = DBHelper.GetDatabase(currentUser);           
        }
      
        /// <summary>
        /// To view ELTALIO Template Master grid data.
        /// </summary>
        /// <param name="vRecordnumber">To show only TOP X records</param>
        /// <param name="AllRecords">To show all records or onlt TOP rows</param>
        /// <returns>DataSet object contains table of ELTALIO Template Master requested.</returns>
        public DataSet dalcTclTemplateMasterView(int? vRecordnumber, bool AllRecords, string tcCalledFor, out int Count)
        {

            DataSet dsTemp = new DataSet();
            DbCommand cmdComm = null;
            String sqlStmt = string.Empty;

            //for saving option history
            int moduleID;
            String description;

            // An option-history entry is written before the query runs. If that write throws, no
            // data is read and the exception leaves the method.
            try
            {
                moduleID = (int)Modules.ELTALIO;

                description = "<b>Manage Template </b>" + "user View" + tcCalledFor + "</b>";
                // Records that the template view was opened. tcCalledFor is added to the
                // description text.
                new dalLDClassLibrary(currentUser).OptionHistory(LookupCode.ResultViewed, description, moduleID, ConstantTables.vdatetype,"","",0,true);



                // Count is assigned only so the out parameter is definitely set; it is always 0 on
                // return.
                Count = 0;

                sqlStmt = "Select ";
                sqlStmt += " VT_TEMPLATE_ID,";
                sqlStmt += " rtrim(VT_TEMPLATE_CODE) VT_TEMPLATE_CODE,";
                sqlStmt += " rtrim(VT_TEMPLATE_DESCRIPTION) VT_TEMPLATE_DESCRIPTION,";
                sqlStmt += " rtrim(VT_INSTRUMENT_ID) VT_INSTRUMENT_ID,";
                sqlStmt += " rtrim(VT_TEMPLATE_STATUS) VT_TEMPLATE_STATUS";

                // With no record number, the shared top-rows logic and query helper complete the
                // statement, and TOPLOGIC is appended only when AllRecords is false. With a
                // number, the statement selects from a subquery ordered by VT_TEMPLATE_ID
                // descending and keeps ROWNUM up to that number. For example, 10 gives the ten
                // highest template ids.
                if (!vRecordnumber.HasValue)
                {
                    if (!AllRecords)
                        sqlStmt += ConstantTables.TOPLOGIC;

                    sqlStmt = DBHelper.QueryCreator(sqlStmt.ToString(), CommonSQL.SEARCH_TOP_X_ROWS_ONLY_CONDITION);
                }
                else
                {
                    // The subquery sorts before ROWNUM is applied. Because of this, the filter
                    // keeps the newest ids rather than an arbitrary set of rows.
                    sqlStmt = sqlStmt + " FROM (SELECT * FROM CMBO_VTEMPLATEMASTER ORDER BY VT_TEMPLATE_ID DESC) " +
						" WHERE ROWNUM<=" + vRecordnumber;
                }
                cmdComm = dbMoneywareXPress.GetSqlStringCommand(sqlStmt);
                // Two cursor parameters are registered here, matching what the shared query helper
                // expects. The resulting DataSet may hold more than one table.
                DBHelper.AddCursor(ref cmdComm, "pcurData1");
                DBHelper.AddCursor(ref cmdComm, "pcurData2");
                dsTemp = dbMoneywareXPress.ExecuteDataSet(cmdComm);
            }

            finally
            {
                if (cmdComm != null)
                    cmdComm.Dispose();
            }
            return dsTemp;
        }




        /// <summary>
        /// To view ELTALIO Template instrument details grid data.
        /// </summary>
        /// <param name="InstTempID">Template id</param>
        /// <param name="InstTempCode">Template codes to filter on</param>
        /// <returns>DataSet object contains table of template instrument details requested.</returns>
        /// 
        public DataSet dalcTclTemplateMasterGrid(int? InstTempID, string InstTempCode)
        {
            DataSet dsTemp = new DataSet();
            DbCommand cmdComm = null;
            StringBuilder sbCommand = new StringBuilder();
            String sqlStmt = string.Empty;

            try
            {
                // One row per template and instrument pair. Instrument, settlor and report columns
                // are read straight from CMBO_INSTRUTEMPDETAILS.
                sbCommand.Append("SELECT");
                sbCommand.Append(" VT_TEMPLATE_ID,");
                sbCommand.Append(" VT_TEMPLATE_CODE ,");
                sbCommand.Append(" VT_TEMPLATE_DESCRIPTION,");
                sbCommand.Append(" VT_INSTRUMENT_ID,");
                sbCommand.Append(" VT_TEMPLATE_STATUS,");
                sbCommand.Append(" IT_EXCHANGE,");
                sbCommand.Append(" IT_SEGMENT,");
                sbCommand.Append(" IT_SYMBOL,");
                sbCommand.Append(" IT_SERIES,");
                sbCommand.Append(" IT_INSTRUMENT_NAME,");
                sbCommand.Append(" IT_EXPIRY_DATE,");
                sbCommand.Append(" IT_OPTION_TYPE,");
                sbCommand.Append(" IT_STRIKE_PRICE,");
                sbCommand.Append(" IT_MIN_LOT_QTY,");
                sbCommand.Append(" IT_CLOSE_QTY,");
                sbCommand.Append(" IT_PERMITTED_LOT,");
                sbCommand.Append(" MS_SETTLOR,");
                sbCommand.Append(" IT_MIN_BID_QTY,");
                sbCommand.Append(" IT_MAX_BID_QTY,");
                sbCommand.Append(" IT_MIN_BID_PRICE,");
                sbCommand.Append(" IT_MAX_BID_PRICE,");
                sbCommand.Append(" IT_MIN_SELL_QTY,");
                sbCommand.Append(" IT_MAX_SELL_QTY,");
                sbCommand.Append(" IT_MIN_SELL_PRICE,");
                sbCommand.Append(" IT_MAX_SELL_PRICE,");
                sbCommand.Append(" PT_COUNTER_PARTY_TYPE,");
                sbCommand.Append(" PT_EXCHANGE_TYPE,");
                sbCommand.Append(" PT_REPORT_TYPE,");
                sbCommand.Append(" PT_DATA_TYPE,");
                sbCommand.Append(" PT_IS_ELTALIO,");
                sbCommand.Append(" PT_REPORT,");
                sbCommand.Append(" PT_LAST_REPORT_GENERATED,");
                sbCommand.Append(" PT_REPORT_GENERATED_DATE,");
                sbCommand.Append(" PT_DATE_TYPE,");
                sbCommand.Append(" PT_PAGE_NO,");
                sbCommand.Append(" PT_TOTAL_RECORDS,");
                sbCommand.Append(" PT_GENERATION_FREQUENCY");
                sbCommand.Append(" FROM CMBO_INSTRUTEMPDETAILS ");
                // A null code list returns every row. A non-null list is rebuilt by QuoteSqlList,
                // so an empty string becomes IN ('') and matches only blank codes.
                if (InstTempCode != null)
                    sbCommand.Append(" WHERE VT_TEMPLATE_CODE IN (" + QuoteSqlList(InstTempCode) + ")");

                // Ordering by template code keeps each template's instruments together in the
                // grid.
                sbCommand.Append(" ORDER BY VT_TEMPLATE_CODE");
                sqlStmt = sbCommand.ToString();

                cmdComm = dbMoneywareXPress.GetSqlStringCommand(sqlStmt);
                DBHelper.AddCursor(ref cmdComm, "pcurData1");


                dsTemp = dbMoneywareXPress.ExecuteDataSet(cmdComm);
            }
            finally
            {
                if (cmdComm != null)
                {
                    cmdComm.Dispose();
                }
            }
            return dsTemp;
        }




        public DataSet dalcTClTemplateInstrumentID()
        {
            // Returns only the instrument-type column of the templates that belong to the current
            // user's firm.
            DataSet dsInstrID = new DataSet();
            DbCommand cmdCommand = null;
            StringBuilder sbCommand = new StringBuilder();
            String sqlStmt = string.Empty;

            try
            {
                sbCommand.Append("SELECT");
                sbCommand.Append(" VT_INSTRUMENT_ID");
                sbCommand.Append(" FROM CMBO_VTEMPLATEMASTER");
                // The firm number comes from the user bound in the constructor, not from any
                // caller argument.
                sbCommand.Append(" WHERE FirmNumber='" + currentUser.FirmNumber + "'");
                sqlStmt = sbCommand.ToString();

                cmdCommand = dbMoneywareXPress.GetSqlStringCommand(sqlStmt);
                DBHelper.AddCursor(ref cmdCommand, "pcurData1");
                dsInstrID = dbMoneywareXPress.ExecuteDataSet(cmdCommand);
            }

            finally
            {
                if (cmdCommand != null)
                    cmdCommand.Dispose();
            }
            return dsInstrID;


        }







        /// <summary>
        /// To get Symbol VS Serise table for common use
        /// </summary>
        /// <returns></returns>
        public DataTable CreateSymbolTable()
        {
            // A new three-row table with one FilterType column is built on every call, holding
            // None, Weekly and Monthly in that order.
            DataTable dtSymbol = new DataTable();
            dtSymbol.Columns.Add("FilterType", typeof(String));

            dtSymbol.Rows.Add("None");
            dtSymbol.Rows.Add("Weekly");
            dtSymbol.Rows.Add("Monthly");

            return dtSymbol;

        }
        /// <summary>
        /// Wraps the first cell of the first row of the table as a GetDirPath. An empty table makes
        /// Rows[0] throw.
        /// </summary>
        private GetDirPath CreateGetDirPath(DataTable table)
        {
            GetDirPath objDirPath = new GetDirPath();
            objDirPath.DirPath = table.Rows[0][0].ToString();
            return objDirPath;

        }


        /// <summary>
        /// Returns a fixed download location string. No database lookup takes place.
        /// </summary>
        public string DirPath()
        {


            return "http://203.0.113.10/ELTALIODownload/";

        }



        /// <summary>
        /// Returns null on success, or the message of any exception raised along the way. For Save
        /// and Modify the file is uploaded first, so a failed upload stops the database write.
        /// lcString is split on '|' into code, description and instrument. Only the first letter of
        /// the instrument and of UserAction reach the procedure, so "Modify" is sent as "M". Fewer
        /// than three parts, or an empty instrument part, throws. That exception is caught and its
        /// message returned.
        /// </summary>
        public string dalcTclTemplateMasterSave(string FileName, string lcString, string UserAction, GetDirPath tcOutputlocation)
        {

            string ret = null;
            string Status = string.Empty;
            DbCommand dbCommand = null;
            try
            {
                // Other actions skip the upload and go straight to the history entry and the
                // procedure call.
                if (UserAction == "Save" || UserAction == "Modify")
                {
                    //To put the given file on the FTP server.
                    string remoteDir = bllBase.getDownloadPath(); //DirectoryPath

                    string sErrormsg = DBConnection.Initconnection(currentUser, objLDClassLibrary, "");
                    // The upload helper reports failure through the library object rather than by
                    // throwing, so the error text is read back from gcErrormessage and turned into
                    // an exception.
                    ftpservertransfer.WebRequestput.Serverfileupload("", remoteDir + FileName, FileName, objLDClassLibrary);
                    sErrormsg = objLDClassLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(sErrormsg))
                        throw new Exception(sErrormsg);

                }

                string[] arrString = lcString.Split('|');

                ////for saving option history.
                int moduleId;
                String description;

                moduleId = (int)Modules.ELTALIO;
                // The history text shows the template code from the first '|' field, not the file
                // name.
                description = " filename is<b> " + arrString[0] + " </b> and UserAction is <b>" + UserAction;
                new dalLDClassLibrary(currentUser).OptionHistory(LookupCode.ResultViewed, description, moduleId, ConstantTables.vdatetype,"","",0,true);

                // The same procedure handles each action. The action letter is passed in the
                // scVT_TEMPLATE_ID parameter.
                dbCommand = dbMoneywareXPress.GetStoredProcCommand("PROC_CMBO_VTEMPLATEMASTER");
                dbMoneywareXPress.AddInParameter(dbCommand, "scVT_TEMPLATE_ID", DbType.String, UserAction.Substring(0, 1));
                dbMoneywareXPress.AddInParameter(dbCommand, "snVT_TEMPLATE_CODE", DbType.String, arrString[0]);
                dbMoneywareXPress.AddInParameter(dbCommand, "snVT_TEMPLATE_DESCRIPTION", DbType.String, arrString[1]);
                dbMoneywareXPress.AddInParameter(dbCommand, "scVT_INSTRUMENT_ID", DbType.String, arrString[2].Substring(0, 1));
                dbMoneywareXPress.AddInParameter(dbCommand, "scFILE_NAME", DbType.String, FileName);
                // The stored file location comes from the caller's GetDirPath, not from the upload
                // path used above.
                dbMoneywareXPress.AddInParameter(dbCommand, "scFILE_LOCATION", DbType.String, tcOutputlocation.DirPath);
                dbMoneywareXPress.ExecuteNonQuery(dbCommand);
            }
            catch (Exception Ex)
            {
                ret = Ex.Message;
            }
            finally
            {
                // DBConnection.Kill sits outside the if, so it runs on every exit from this
                // method, whether or not cmdGetData is set.
                if (cmdGetData != null)
                    cmdGetData.Dispose(); DBConnection.Kill(objLDClassLibrary);
            }
            return ret;
        }


        /// <summary>
        /// Load Expiry Date DataSet for respective Segment or Instrument Group
        /// </summary>
        /// <param name="Segment"></param>
        /// <returns>DataSet</returns>
        public DataSet LoadExpiryDate(String Segment)
        {
            // Lists distinct expiry dates for a segment. It is used to populate the expiry choices
            // that LoadEquateData later filters on.
            DataSet dsObj = new DataSet();
            DbCommand cmdCommand = null;
            StringBuilder sbCommand = new StringBuilder();
            String sqlStmt = string.Empty;

            try
            {
                // Dates are formatted as YYYYMMDD text, so sorting MAX_DATE as a string keeps
                // calendar order. For example, 20240105 sorts before 20240210.
                sbCommand.Append("SELECT DISTINCT TO_CHAR(IT_EXPIRY_DATE,'YYYYMMDD') MAX_DATE FROM CMBO_INSTRUMENTMASTER WHERE IT_EXPIRY_DATE IS NOT NULL");
                // FO, CD and CM map to instrument groups F, D and C. Any other value adds no group
                // filter, so every non-null expiry date is returned. A null Segment throws at
                // Equals.
                if (Segment.Equals("FO"))
                {
                    sbCommand.Append(" AND IT_INSTRUMENT_GROUP ='F'");
                }
                else if (Segment.Equals("CD"))
                {
                    sbCommand.Append(" AND IT_INSTRUMENT_GROUP ='D'");
                }
                else if (Segment.Equals("CM"))
                {
                    sbCommand.Append(" AND IT_INSTRUMENT_GROUP ='C'");
                }
                sbCommand.Append(" ORDER BY MAX_DATE");

                // The clause text is finished by the shared query helper. Like the template view,
                // it registers two cursors.
                sqlStmt = DBHelper.QueryCreator(sbCommand.ToString(), CommonSQL.SEARCH_CLAUSE_ONLY);
                cmdCommand = dbMoneywareXPress.GetSqlStringCommand(sqlStmt);

                DBHelper.AddCursor(ref cmdCommand, "pcurData1");
                DBHelper.AddCursor(ref cmdCommand, "pcurData2");
                dsObj = dbMoneywareXPress.ExecuteDataSet(cmdCommand);
            }

            finally
            {
                if (cmdCommand != null)
                    cmdCommand.Dispose();
            }
            return dsObj;
        }

        /// <summary>
        /// Load Data according to the dropdown value for respective column
        /// </summary>
        /// <param name="Segment"></param>
        /// <param name="Code"></param>
        /// <param name="Symbol"></param>
        /// <param name="Series"></param>
        /// <param name="InstrumntName"></param>
        /// <param name="ExpiryDate"></param>
        /// <param name="OptionType"></param>
        /// <param name="StrikePriceFrom"></param>
        /// <param name="StrikePriceTo"></param>
        /// <returns></returns>
        public DataSet LoadEquateData(String Segment, string Code, string Symbol, string Series, string InstrumntName, string ExpiryDate, string OptionType, int StrikePriceFrom, int StrikePriceTo, bool DateChange)
        {
            // Builds an instrument search from whichever filters are set. An empty string, or a
            // strike bound of zero or less, means that filter is off. Segment FO, CD, CM or FNO
            // always adds a group filter. For FO, CD and CM it also drops instruments whose expiry
            // date is before today.
            DataSet dsObj = new DataSet();
            DbCommand cmdCommand = null;
            StringBuilder sbCommand = new StringBuilder();
            String sqlStmt = string.Empty;
            int count;

            try
            {
                sbCommand.Append(" SELECT DISTINCT IT_EXCHANGE EXCH,");
                sbCommand.Append(" IT_SEGMENT SEG,");
                sbCommand.Append(" IT_SYMBOL SYM,");
                sbCommand.Append(" IT_SERIES SERI,");
                sbCommand.Append(" IT_INSTRUMENT_NAME IN_NAM,");
                sbCommand.Append(" IT_OPTION_TYPE OT,");
                sbCommand.Append(" IT_INSTRUMENT_NAME INSTRU_NAM,IT_EXPIRY_DATE EXPI_DAT,");
                sbCommand.Append(" IT_STRIKE_PRICE STRIK_PRIC,");
                sbCommand.Append(" IT_MIN_LOT_QTY MIN_LOT,");
                sbCommand.Append(" IT_CLOSE_QTY CLOS_QTY,");
                sbCommand.Append(" IT_PERMITTED_LOT PER_LOT,");
                sbCommand.Append(" MS_SETTLOR SET_TLOR,");
                sbCommand.Append(" IT_MIN_BID_QTY MIN_BID_QTY,");
                sbCommand.Append(" IT_MAX_BID_QTY MAX_BID_QTY,");
                sbCommand.Append(" IT_MIN_BID_PRICE MIN_BID_PRC,");
                sbCommand.Append(" IT_MAX_BID_PRICE MAX_BID_PRC,");
                sbCommand.Append(" IT_MIN_SELL_QTY MIN_SEL_QTY,");
                sbCommand.Append(" IT_MAX_SELL_QTY MAX_SEL_QTY,");
                sbCommand.Append(" IT_MIN_SELL_PRICE MIN_SEL_PRC,");
                sbCommand.Append(" IT_MAX_SELL_PRICE MAX_SEL_PRC ");
                sbCommand.Append(" FROM CMBO_INSTRUMENTMASTER ");
                sbCommand.Append(" FULL OUTER JOIN CMBO_SETTLORMASTER ON IT_SETTLOR = MS_SETTLOR");


                // WHERE is added exactly when at least one of the conditions below will be
                // written. The checks mirror the later ones, including expiry only counting for
                // FO, CD or CM. Without this, an empty search would leave a dangling WHERE.
                if (Code != string.Empty || Symbol != string.Empty ||
                    Series != string.Empty || InstrumntName != string.Empty || (ExpiryDate != string.Empty && (Segment.Equals("FO") || Segment.Equals("CD") || Segment.Equals("CM"))) ||
                    OptionType != string.Empty || StrikePriceFrom > 0 || StrikePriceTo > 0 ||
                    Segment.Equals("FO") || Segment.Equals("CD") || Segment.Equals("CM") || Segment.Equals("FNO"))
                    sbCommand.Append(" WHERE ");
                // count is 0 until the first condition is written. Each later condition checks it
                // to decide whether it needs a leading AND.
                count = 0;
                if (Code != string.Empty)
                {
                    sbCommand.Append(" IT_EXCHANGE = '" + EscapeSql(Code) + "'");
                    count++;
                }
                if (Symbol != string.Empty)
                {
                    if (count > 0)
                        sbCommand.Append(" AND IT_SYMBOL = '" + EscapeSql(Symbol) + "'");
                    else
                    {
                        sbCommand.Append(" IT_SYMBOL = '" + EscapeSql(Symbol) + "'");
                        count++;
                    }
                }
                if (Series != string.Empty)
                {
                    if (count > 0)
                        sbCommand.Append(" AND IT_SERIES = '" + EscapeSql(Series) + "'");
                    else
                    {
                        sbCommand.Append(" IT_SERIES = '" + EscapeSql(Series) + "'");
                        count++;
                    }
                }
                if (InstrumntName != string.Empty)
                {
                    // The instrument name is a substring match. For example, "BANK" matches any
                    // name that contains BANK.
                    if (count > 0)
                        sbCommand.Append(" AND IT_INSTRUMENT_NAME LIKE '%" + EscapeSql(InstrumntName) + "%'");
                    else
                    {
                        sbCommand.Append(" IT_INSTRUMENT_NAME LIKE '%" + EscapeSql(InstrumntName) + "%'");
                        count++;
                    }
                }
                // The expiry filter is ignored for segments other than FO, CD and CM, even when a
                // date is supplied.
                if (Segment.Equals("FO") || Segment.Equals("CD") || Segment.Equals("CM"))
                {
                    if (ExpiryDate != string.Empty)
                    {
                        if (count > 0)
                            sbCommand.Append(" AND IT_EXPIRY_DATE ='" + EscapeSql(ExpiryDate) + "'");
                        else
                        {
                            sbCommand.Append(" IT_EXPIRY_DATE ='" + EscapeSql(ExpiryDate) + "'");
                            count++;
                        }
                    }
                }
                if (OptionType != string.Empty)
                {
                    if (count > 0)
                        sbCommand.Append(" AND IT_OPTION_TYPE  = '" + EscapeSql(OptionType) + "'");
                    else
                    {
                        sbCommand.Append(" IT_OPTION_TYPE  = '" + EscapeSql(OptionType) + "'");
                        count++;
                    }
                }
                // The range applies when either bound is positive, and the bounds are written as
                // quoted literals. With no positive upper bound, only the lower bound applies.
                if (StrikePriceFrom > 0 || StrikePriceTo > 0)
                {
                    if (count > 0)
                        sbCommand.Append(" AND IT_STRIKE_PRICE " + (StrikePriceTo > 0 ? "BETWEEN '" + StrikePriceFrom + "' AND '" + StrikePriceTo + "'" : ">= '" + StrikePriceFrom + "'"));
                    else
                    {
                        sbCommand.Append(" IT_STRIKE_PRICE " + (StrikePriceTo > 0 ? "BETWEEN '" + StrikePriceFrom + "' AND '" + StrikePriceTo + "'" : ">= '" + StrikePriceFrom + "'"));
                        count++;
                    }

                }

                if (Segment.Equals("FO"))
                {
                    if (count > 0)
                        sbCommand.Append(" AND IT_INSTRUMENT_GROUP ='F'");
                    else
                    {
                        sbCommand.Append(" IT_INSTRUMENT_GROUP ='F'");
                        count++;
                    }
                }
                else if (Segment.Equals("CD"))
                {
                    if (count > 0)
                        sbCommand.Append(" AND IT_INSTRUMENT_GROUP ='D'");
                    else
                    {
                        sbCommand.Append(" IT_INSTRUMENT_GROUP ='D'");
                        count++;
                    }
                }
                else if (Segment.Equals("FNO"))
                {
                    if (count > 0)
                        sbCommand.Append(" AND IT_INSTRUMENT_GROUP IN ('F','C')");
                    else
                    {
                        sbCommand.Append(" IT_INSTRUMENT_GROUP IN ('F','C')");
                        count++;
                    }

                }
                else if (Segment.Equals("CM"))
                {
                    if (count > 0)
                        sbCommand.Append(" AND IT_INSTRUMENT_GROUP ='C'");
                    else
                    {
                        sbCommand.Append(" IT_INSTRUMENT_GROUP ='C'");
                        count++;
                    }
                }
                // This AND is always valid: each of these three segments has already written its
                // group condition above, so count is at least 1.
                if (Segment.Equals("FO") || Segment.Equals("CD") || Segment.Equals("CM"))
                    sbCommand.Append(" AND IT_EXPIRY_DATE >= TRUNC(SYSDATE)");

                sqlStmt = sbCommand.ToString();
                cmdCommand = dbMoneywareXPress.GetSqlStringCommand(sqlStmt);

                DBHelper.AddCursor(ref cmdCommand, "pcurData1");
                dsObj = dbMoneywareXPress.ExecuteDataSet(cmdCommand);
            }

            finally
            {
                if (cmdCommand != null)
                    cmdCommand.Dispose();
            }
            return dsObj;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal. For example,
        /// O'Neil becomes O''Neil. A null value is returned as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Rebuilds a comma-separated list as quoted SQL literals. Items already in single quotes
        /// are read up to their closing quote, with '' inside read as one quote. Unquoted items are
        /// trimmed. Each item is then escaped and requoted. For example, A, 'B''C' becomes
        /// 'A','B''C'.
        /// </summary>
        private static string QuoteSqlList(string values)
        {
            StringBuilder sbList = new StringBuilder();
            int pos = 0;
            // The <= test lets a trailing comma, or an empty input, still produce one final empty
            // item. For example, "A," gives 'A','' and "" gives ''.
            while (pos <= values.Length)
            {
                StringBuilder sbItem = new StringBuilder();
                while (pos < values.Length && char.IsWhiteSpace(values[pos]))
                    pos++;
                if (pos < values.Length && values[pos] == '\'')
                {
                    pos++;
                    while (pos < values.Length)
                    {
                        if (values[pos] == '\'')
                        {
                            if (pos + 1 < values.Length && values[pos + 1] == '\'')
                            {
                                sbItem.Append('\'');
                                pos += 2;
                                continue;
                            }
                            pos++;
                            break;
                        }
                        sbItem.Append(values[pos++]);
                    }
                    // Text after a closing quote, up to the next comma, is skipped, so 'X'junk
                    // reads as X.
                    while (pos < values.Length && values[pos] != ',')
                        pos++;
                }
                else
                {
                    int end = values.IndexOf(',', pos);
                    if (end < 0)
                        end = values.Length;
                    sbItem.Append(values.Substring(pos, end - pos).Trim());
                    pos = end;
                }
                if (sbList.Length > 0)
                    sbList.Append(",");
                sbList.Append("'").Append(EscapeSql(sbItem.ToString())).Append("'");
                // Steps past the comma that ended this item, or past the end of the string, which
                // ends the loop.
                pos++;
            }
            return sbList.ToString();
        }


        /// <summary>
        /// To update instrument template details.
        /// </summary>
        /// <param name="objInstruTempDetParam">Template list, instrument, field name and values to update.</param>
        /// <returns>Status of the resultant action</returns>
        public string UpdateInstruTempDetails(InstruTempDetailsParams objInstruTempDetParam)
        {

            // Status is not reassigned after this line. A completed call returns this initial
            // value; a thrown exception returns its message instead.
            string Status = Messages.failure;
            try
            {
             string   strStoredProcedureName = "PROC_CMBO_INSTRUTEMPDETAILS";

                // The command is held in the shared cmdGetData field rather than a local. The
                // finally block below disposes it once the procedure has run.
                cmdGetData = dbMoneywareXPress.GetStoredProcCommand(strStoredProcedureName);

                // The template list, instrument, field name and both value forms all go to the
                // procedure. The procedure decides which field is updated and whether the text or
                // the double value is used.
                dbMoneywareXPress.AddInParameter(cmdGetData, "scTempList", DbType.String, objInstruTempDetParam.strTempList);
                dbMoneywareXPress.AddInParameter(cmdGetData, "scInstruId", DbType.String, objInstruTempDetParam.strInstruId);
                dbMoneywareXPress.AddInParameter(cmdGetData, "scFieldName", DbType.String, objInstruTempDetParam.strFieldName);
                dbMoneywareXPress.AddInParameter(cmdGetData, "scVal", DbType.String, objInstruTempDetParam.strVal);
                dbMoneywareXPress.AddInParameter(cmdGetData, "dblVal", DbType.Double, objInstruTempDetParam.dblVal);
                dbMoneywareXPress.ExecuteNonQuery(cmdGetData);
                return Status;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                if (cmdGetData != null)
                    cmdGetData.Dispose();
            }
        }
    }
}
