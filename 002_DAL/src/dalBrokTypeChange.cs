/*
 * Supports changing clients' brokerage type. It serves lookup lists of exchanges, book types,
 * products and brokerage codes, and lists the uploaded change files. It uploads an import file and
 * runs the stored procedure chosen by option and client status, then stages, reads and remarks
 * per-client change rows. Almost every query is filtered by the current user's firm number and run
 * through dalLDClassLibrary.LD_DataTable or the Database in db; errors are read back from
 * objCommand.gcErrormessage and raised as faults. The constructor must run first, and all methods
 * reuse the same instance fields, so one instance should not serve overlapping calls.
 */
namespace DAL
{
    public partial class dalBrokTypeChange
    {
        /// <summary>
        /// Enterprise Library database chosen for the current user; SaveToTemp and
        /// UpdateBrokTypechange run their statements through it rather than through objCommand.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database db = null;
        private System.DateTime dtCurDate;
        /// <summary>
        /// Last error text copied from objCommand.gcErrormessage after a query, tested with
        /// ErrorHelper.HasError.
        /// </summary>
        private string _Error = string.Empty;
        private Model.modUser _CurrUserObj;
        /// <summary>
        /// Shared connection helper: methods read its gcErrormessage after each query, and
        /// InsertBrokTypeData opens its transaction on its gcConn.
        /// </summary>
        Ldcommon.ldclasslibrary objCommand = null;
        string _StrSQL = string.Empty;
        /// <summary>
        /// SQL text buffer overwritten by each method before it runs a query.
        /// </summary>
        string glbSQLStatement = string.Empty;
        /// <summary>
        /// Holds the result of the latest query; each method replaces it and returns the new table.
        /// </summary>
        System.Data.DataTable glbDataTable = new System.Data.DataTable();
        /// <summary>
        /// Command created from db by the save and update methods and disposed in their finally
        /// blocks.
        /// </summary>
        System.Data.Common.DbCommand dbcmd = null;
        /// <summary>
        /// Receives the out text from ErrorHelper.HasError in InsertBrokTypeData.
        /// </summary>
        string str = string.Empty;
        /// <summary>
        /// Order matters: objCommand must exist before Initconnection receives it, and CurrUserObj
        /// must be set before GetDatabase and Initconnection read it.
        /// </summary>
        public dalBrokTypeChange(Model.modUser vCurrUserObj)
        {
            objCommand = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
            DBConnection.Initconnection(CurrUserObj, objCommand, "");
            // Formatting the current time as dd-MMM-yyyy and parsing it back drops the time of
            // day, so dtCurDate holds today's date at midnight.
            this.dtCurDate = System.DateTime.ParseExact(System.DateTime.Now.ToString("dd-MMM-yyyy"), "dd-MMM-yyyy", new System.Globalization.CultureInfo("en-US"));
        }
        private Model.modUser CurrUserObj
        {
            get { return this._CurrUserObj; }
            set { this._CurrUserObj = value; }
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a single-quoted SQL literal, e.g.
        /// O'Neil becomes O''Neil; null stays null and is appended as nothing.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// To Get ExchangeList
        /// </summary>
        public System.Data.DataTable GetExchangeList()
        {
            // Returns exchange code and name for the user's firm, sorted by exchange code.
            this.glbSQLStatement = "Select CExchCd,CExchNm from Exchange ";

            this.glbSQLStatement = this.glbSQLStatement + " Where CFIRMNO = " + CurrUserObj.FirmNumber + " ";
            this.glbSQLStatement = this.glbSQLStatement + " AND CFIRMNO = " + CurrUserObj.FirmNumber + " ORDER BY CEXCHCD ASC";

            // LD_DataTable runs the query; the error, if any, is then read from objCommand rather
            // than from the returned table.
            this.glbDataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(this.glbSQLStatement, true);
            this._Error = objCommand.gcErrormessage;

            if (ErrorHelper.HasError(_Error))
                throw new System.ServiceModel.FaultException(this._Error);
            return this.glbDataTable;
        }

        /// <summary>
        /// To Get Booktype from BookType master
        /// </summary>
        public System.Data.DataTable GetBookTypeList()
        {
            // A fixed row with code '0' and name -All- is selected from dual and joined with UNION
            // ALL, so callers always get an "all" choice ahead of the firm's book types without a
            // duplicate-removing sort.
            this.glbSQLStatement = "select '0' CBoktype,'-All-' CName from dual";
            this.glbSQLStatement = this.glbSQLStatement + " Union All";
            this.glbSQLStatement = this.glbSQLStatement + " select CBoktype,CName from booktype Where Cfirmno = " + CurrUserObj.FirmNumber + "";

            this.glbDataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(this.glbSQLStatement, true);
            this._Error = objCommand.gcErrormessage;

            if (ErrorHelper.HasError(_Error))
                throw new System.ServiceModel.FaultException(this._Error);
            return this.glbDataTable;
        }

        /// <summary>
        /// To Get Product list
        /// </summary>
        public System.Data.DataTable GetProductList()
        {
            // The product code is returned under the column name nproductcode, matching the
            // NPRODUCTCODE field used elsewhere in this class.
            this.glbSQLStatement = "Select Cproductcode nproductcode,cproduct from product";

            this.glbSQLStatement = this.glbSQLStatement + " Where Cfirmno = " + CurrUserObj.FirmNumber + "";

            this.glbDataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(this.glbSQLStatement, true);
            this._Error = objCommand.gcErrormessage;

            if (ErrorHelper.HasError(_Error))
                throw new System.ServiceModel.FaultException(this._Error);
            return this.glbDataTable;
        }

        /// <summary>
        /// To Get Broktype Data from BroktypeChange 
        /// </summary>
        /// <param name="OptName">Option name</param>
        public System.Data.DataTable GetBrokTypeData(string OptName)
        {
            // This local str hides the field of the same name inside this method.
            string str = string.Empty;
            int option = 0;
            // Only the exact text "Import" gives "Import View" with option 1776; any other value,
            // including null, gives "Report" with 1759.
            if (OptName == "Import")
            {
                str = "Import View";
                option = 1776;
            }
            else
            {
                str = "Report";
                option = 1759;
            }
            DAL.dalLDClassLibrary objWebService = new DAL.dalLDClassLibrary(CurrUserObj);

            // The invocation is written to option history before the listing query runs, so it is
            // recorded even if the query then fails.
            objWebService.OptionHistory("INVOKED", str, option, "", "", "", 0, true);

            // CINPUTTIMESTAMP is selected twice; the first copy is returned under the column name
            // to_char.
            this.glbSQLStatement = "select  Cfilename,NUSERCODE,CINPUTTIMESTAMP to_char,CINPUTTIMESTAMP ,Cnodefilepath";
            this.glbSQLStatement = this.glbSQLStatement + " from brokerprog.broktypechange";
            this.glbSQLStatement = this.glbSQLStatement + " where CFIRMNO = " + CurrUserObj.FirmNumber + "";

            // Keeps only change rows whose process flag is W, the flag SaveToTemp writes, or P.
            this.glbSQLStatement = this.glbSQLStatement + " and ( BrokerProg.broktypechange.CPROCESSFLAG='W'";
            this.glbSQLStatement = this.glbSQLStatement + " or";
            this.glbSQLStatement = this.glbSQLStatement + " (BrokerProg.broktypechange.cProcessflag = 'P'";
            this.glbSQLStatement = this.glbSQLStatement + " ))";

            // Grouping on every selected column collapses the many per-client rows of one file
            // into one row per file name, user, timestamp and path, newest first.
            this.glbSQLStatement = this.glbSQLStatement + " group by Cfilename,NUSERCODE,CINPUTTIMESTAMP,Cnodefilepath";
            this.glbSQLStatement = this.glbSQLStatement + " order by CINPUTTIMESTAMP desc";

            this.glbDataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(this.glbSQLStatement, true);

            _Error = objCommand.gcErrormessage;

            if (ErrorHelper.HasError(_Error))
                throw new System.ServiceModel.FaultException(this._Error);

            return this.glbDataTable;
        }

        /// <summary>
        /// To Get BrokAgeCode list for validate in BrokCategory
        /// </summary>
        public System.Data.DataTable getBrokarageCode()
        {
            System.Data.Common.DbCommand dbcmd = null;
            string strSQL = string.Empty;
            try
            {
                // UNION rather than UNION ALL, so a brokerage code found in several of the five
                // tables is returned once; each branch drops null codes.
                strSQL = "SELECT DISTINCT Cbrokcode FROM NTGROUP WHERE CFIRMNO = " + CurrUserObj.FirmNumber + " AND CBROKCODE IS NOT NULL ";
                strSQL = strSQL + "UNION SELECT DISTINCT Cbrokcode FROM BROKERAGE WHERE CFIRMNO = " + CurrUserObj.FirmNumber + " AND CBROKCODE IS NOT NULL ";
                strSQL = strSQL + "UNION SELECT DISTINCT CBROKCODE FROM BROKVER WHERE CFIRMNO = " + CurrUserObj.FirmNumber + " AND CBROKCODE IS NOT NULL ";
                strSQL = strSQL + "UNION SELECT DISTINCT CFUTBROKCODE FROM CLIENTREG WHERE CFIRMNO = " + CurrUserObj.FirmNumber + " AND CFUTBROKCODE IS NOT NULL ";
                strSQL = strSQL + "UNION SELECT DISTINCT C_BROKCODE FROM CLIENTBANK WHERE CFIRMNO = " + CurrUserObj.FirmNumber + " AND C_BROKCODE IS NOT NULL ";

                glbDataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(strSQL, true);
                _Error = objCommand.gcErrormessage;
                if (ErrorHelper.HasError(_Error))
                    throw new System.ServiceModel.FaultException(this._Error);

            }
            finally
            {
                if (dbcmd != null)
                    dbcmd.Dispose();
            }
            return glbDataTable;
        }

        //======================================= Functions To Mannage Import Excel ===========================================================
        /// <summary>
        /// To Get Directory Path
        /// </summary>
        private Model.GetDirPath GetDirPath(System.Data.DataTable dt)
        {
            // Reads the first column of the first row, so dt must hold at least one row or Rows[0]
            // throws.
            Model.GetDirPath objgetDirPath = new Model.GetDirPath();
            objgetDirPath.DirPath = dt.Rows[0][0].ToString();
            return objgetDirPath;
        }

        /// <summary>
        /// Always returns the fixed folder name OutputFile.
        /// </summary>
        public string DirPath()
        {
            return "OutputFile";
        }

        /// <summary>
        /// To Get List Of BrokeTying history for grid
        /// </summary>
        public System.Data.DataTable InsertBrokTypeData(string filename, string flag, string OptionName, Model.GetDirPath tcOutputlocation)
        {
            // Uploads the file, runs the matching stored procedure inside a transaction, and
            // returns the rows then found in Client_maintmp_Trans.
            System.Data.DataTable DataTable = new System.Data.DataTable();
            string strSQL = string.Empty;
            // Value bound to the OPTION_ parameter in the report branch.
            int FLAG = 1;
            string Path = string.Empty;
            string str = string.Empty;
            string glbErrStr = string.Empty;
            try
            {
                // The local file is the download path joined with filename; an upload error is
                // thrown before any database work starts.
                Path = bllBase.getDownloadPath();
                // Reopens objCommand's connection, because methods of this class end by passing
                // objCommand to DBConnection.Kill.
                glbErrStr = DBConnection.Initconnection(CurrUserObj, objCommand, "");
                ftpservertransfer.WebRequestput.Serverfileupload("", Path + filename, filename, objCommand);
                glbErrStr = objCommand.gcErrormessage;
                if (ErrorHelper.HasError(glbErrStr))
                {
                    throw new System.Exception(glbErrStr);
                }
                Oracle.ManagedDataAccess.Client.OracleTransaction ODBTran = null;
                // The procedure call is bound to this transaction and to the same connection.
                ODBTran = objCommand.gcConn.BeginTransaction();
                Oracle.ManagedDataAccess.Client.OracleCommand cmndInsert = new Oracle.ManagedDataAccess.Client.OracleCommand();
                // ODP.NET binds stored procedure parameters by position unless BindByName is set,
                // so the order of the Add calls below must follow the procedure's parameter order;
                // the names given here are not what matches them.
                Oracle.ManagedDataAccess.Client.OracleParameter odbFirmno = new Oracle.ManagedDataAccess.Client.OracleParameter("FIRMNO", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 10);
                Oracle.ManagedDataAccess.Client.OracleParameter odbYear = new Oracle.ManagedDataAccess.Client.OracleParameter("FINYEAR", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 9);
                Oracle.ManagedDataAccess.Client.OracleParameter odbFilename = new Oracle.ManagedDataAccess.Client.OracleParameter("FILENAME", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 100);
                Oracle.ManagedDataAccess.Client.OracleParameter odbOutputLocation = new Oracle.ManagedDataAccess.Client.OracleParameter("@LOCATION", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 30);
                Oracle.ManagedDataAccess.Client.OracleParameter odbFlag = new Oracle.ManagedDataAccess.Client.OracleParameter("OPTION_", Oracle.ManagedDataAccess.Client.OracleDbType.NChar, 1);

                cmndInsert.Parameters.Clear();
                cmndInsert.CommandType = System.Data.CommandType.StoredProcedure;
                cmndInsert.Connection = objCommand.gcConn;
                cmndInsert.Transaction = ODBTran;
                // The Import option always calls SP_MAIN_BROKTYPECHANGE with four parameters; any
                // other option chooses a procedure by flag and adds the OPTION_ parameter as a
                // fifth.
                if (OptionName == "Import")
                {
                    strSQL = "BROKERPROG.SP_MAIN_BROKTYPECHANGE";
                    str = "Text Used Is : ";
                    new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("INVOKED", str, 1776, "Slctd", "", "", 0, true);
                    cmndInsert.Parameters.Add(odbFirmno).Value = CurrUserObj.FirmNumber;
                    cmndInsert.Parameters.Add(odbYear).Value = CurrUserObj.FinancialYear;
                    cmndInsert.Parameters.Add(odbFilename).Value = filename;
                    cmndInsert.Parameters.Add(odbOutputLocation).Value = tcOutputlocation.DirPath;

                    cmndInsert.CommandText = strSQL;
                    int rowsAffected = cmndInsert.ExecuteNonQuery();
                }
                else
                {
                    // "Dormant" and "Dormant Clients" share one procedure, "Inactive" and "Active"
                    // have their own; any other flag leaves strSQL and the history text empty.
                    if (flag == "Dormant" || flag == "Dormant Clients")
                    {
                        str = "You Are Viewing Dormant Client Report";
                        strSQL = "BrokerProg.SP_MAIN_BROKTYPECHANGES";
                    }
                    else if (flag == "Inactive")
                    {
                        str = "You Are Viewing Inactive Client Report";
                        strSQL = "BrokerProg.SP_MAIN_BROKTYPECHANGESINA";
                    }
                    else if (flag == "Active")
                    {
                        str = "You Are Viewing Active Client Report";
                        strSQL = "BrokerProg.SP_MAIN_BROKTYPECHANGESAC";
                    }
                    DAL.dalLDClassLibrary objWebService = new DAL.dalLDClassLibrary(CurrUserObj);

                    objWebService.OptionHistory("INVOKED", str, 1759, "Slctd", "", "", 0, true);

                    cmndInsert.Parameters.Add(odbFirmno).Value = CurrUserObj.FirmNumber;
                    cmndInsert.Parameters.Add(odbYear).Value = CurrUserObj.FinancialYear;
                    cmndInsert.Parameters.Add(odbFilename).Value = filename;
                    cmndInsert.Parameters.Add(odbOutputLocation).Value = tcOutputlocation.DirPath;
                    cmndInsert.Parameters.Add(odbFlag).Value = FLAG;
                    cmndInsert.CommandText = strSQL;
                    int rowsAffected = cmndInsert.ExecuteNonQuery();
                }

                // Reads the procedure's results on the same connection, using column aliases such
                // as Cfilename, Nusercode and Cnodefilepath that match the ones GetBrokTypeData
                // returns.
                this.glbSQLStatement = "Select cTmpFileName  Cfilename,cInputType CinputType, To_Char(cInputtimestamp) CInputtimestamp,NUSERCODE Nusercode,Cnodefilepath from Client_maintmp_Trans";
                objCommand.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(this.glbSQLStatement, objCommand.gcConn);
                objCommand.moDataadapter.Fill(DataTable);

                glbErrStr = objCommand.gcErrormessage;

                // The out text from HasError goes into the field str; only the boolean decides
                // whether to throw.
                if (ErrorHelper.HasError(glbErrStr, out this.str))
                {
                    throw new System.Exception(glbErrStr);
                }

                // Commit is reached only after the procedure and the result read both succeed; any
                // exception before it skips the commit.
                ODBTran.Commit();

                // Both this return and the one after the finally block hand back the same table,
                // so an empty result is returned as an empty table, not null.
                if (DataTable.Rows.Count > 0)
                {
                    return DataTable;
                }
            }
            catch (System.Exception ex)
            {
                // An exception is rethrown with the same message only when HasError treats that
                // message as an error; otherwise execution falls through and returns whatever
                // DataTable holds.
                if (ErrorHelper.HasError(ex.Message))
                {
                    throw new System.Exception(ex.Message);
                }
            }
            finally
            {
                // Runs on every exit path, so objCommand needs Initconnection again before its
                // connection is used.
                DBConnection.Kill(objCommand);
            }
            return DataTable;
        }

        /// <summary>
        /// To Check Client Exist or Not
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        public string CheckClientCode(string tcClientCode)
        {
            // Returns the client's CCLIENT60 value for the first matching row, or an empty string
            // when no row matches.
            string _Result = string.Empty;
            System.Data.DataTable DataTable = new System.Data.DataTable();
            glbSQLStatement = "SELECT CCLIENT60, CCLIENTCODE FROM CLIENT WHERE CFIRMNO =  " + CurrUserObj.FirmNumber + " ";
            // The code is trimmed before matching; a null code throws from Trim before any query
            // runs.
            glbSQLStatement = glbSQLStatement + " AND CCLIENTCODE = '" + EscapeSql(tcClientCode.Trim()) + "'";
            // Appends the condition text returned by objCommand.Loginoperatorfilter for
            // CLIENT.CBRANCHCD, then restricts the result to rows with NORDER = 1.
            glbSQLStatement += objCommand.Loginoperatorfilter("CLIENT", "CBRANCHCD", 1, true);

            glbSQLStatement += " AND NORDER = 1 ";

            DataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(glbSQLStatement, true);
            if (DataTable.Rows.Count > 0)
            {
                _Result = DataTable.Rows[0]["CCLIENT60"].ToString();
            }
            // The error is checked after the result is read, so a reported error raises a fault
            // even if a name was found.
            string strError = objCommand.gcErrormessage;
            if (ErrorHelper.HasError(strError))
                throw new System.ServiceModel.FaultException(strError);
            return _Result;
        }

        /// <summary>
        /// To SaveToTemp
        /// </summary>
        /// <param name="vBrokTypeParam">Model object</param>
        /// <param name="optionName">Option name</param>
        /// <param name="jobStartDate">Job start date</param>
        public string SaveToTemp(Model.modBrokTypeChange vBrokTypeParam, string optionName, System.DateTime jobStartDate)
        {
            // Stages one client's change with process flag W, replacing any row already staged for
            // that client.
            System.Data.DataTable dtTemp7;
            try
            {
                dtTemp7 = new System.Data.DataTable();
                glbSQLStatement = @"SELECT * FROM BrokerProg.BroktypeChange 
                                        WHERE CCLIENTCODE = '" + EscapeSql(vBrokTypeParam.cClientcode) + @"'";
                dtTemp7 = new dalLDClassLibrary(CurrUserObj).LD_DataTable(glbSQLStatement, true);
                if (dtTemp7.Rows.Count > 0)
                {
                    // Earlier rows for this client in the current firm are deleted before the
                    // insert, so saving a client again replaces its pending row instead of adding
                    // another.
                    glbSQLStatement = "DELETE FROM BrokerProg.Broktypechange WHERE CFIRMNO = " + CurrUserObj.FirmNumber + " AND CCLIENTCODE = '" + EscapeSql(vBrokTypeParam.cClientcode) + "'";
                    dbcmd = db.GetSqlStringCommand(glbSQLStatement);
                    db.ExecuteNonQuery(dbcmd);
                }

                // W is one of the two flags GetBrokTypeData lists; the remark is cleared on every
                // save.
                vBrokTypeParam.cprocessflag = "W";
                vBrokTypeParam.cRemark = "";
                glbSQLStatement = @"Insert Into BrokerProg.BroktypeChange(
                CFIRMNO,CCLIENTCODE,CODE,
                GROUPCODE,CBROKCODE,NPRODUCTCODE,DCUTOFFDT,CPROCESSFLAG,NAPPROVEDBY,CREMARK,DSAVEDATE,CBROKCATEGORY)
                VALUES(";

                // Dates are written as dd-MMM-yyyy text literals; napprovedby is inserted unquoted
                // as a number, and every other value is quoted and escaped.
                glbSQLStatement = glbSQLStatement + CurrUserObj.FirmNumber + "," +
                                                    "'" + EscapeSql(vBrokTypeParam.cClientcode) + "'," +
                                                    "'" + EscapeSql(vBrokTypeParam.CODE) + "'," +
                                                    "'" + EscapeSql(System.Convert.ToString(vBrokTypeParam.GroupCode)) + "'," +
                                                    "'" + EscapeSql(System.Convert.ToString(vBrokTypeParam.cBrokCode)) + "'," +
                                                    "'" + EscapeSql(System.Convert.ToString(vBrokTypeParam.NPRODUCTCODE)) + "'," +
                                                    "'" + vBrokTypeParam.dCutOffDt.ToString("dd-MMM-yyyy") + "'," +
                                                    "'" + EscapeSql(System.Convert.ToString(vBrokTypeParam.cprocessflag)) + "'," + vBrokTypeParam.napprovedby + "," +
                                                    "'" + EscapeSql(System.Convert.ToString(vBrokTypeParam.cRemark)) + "'," +
                                                    "'" + jobStartDate.ToString("dd-MMM-yyyy") + "'," +
                                                    "'" + EscapeSql(System.Convert.ToString(vBrokTypeParam.cBrokCategory)) + "')";
                dbcmd = db.GetSqlStringCommand(glbSQLStatement);
                db.ExecuteNonQuery(dbcmd);


                // Success returns "Successfull"; any exception returns its message instead of
                // throwing, so callers must compare the returned text.
                _StrSQL = "Successfull";

                return _StrSQL;
            }
            catch (System.Exception ex)
            {
                _StrSQL = ex.Message.ToString();
                return _StrSQL;
            }
            finally
            {
                if (dbcmd != null)
                    dbcmd.Dispose();
            }
        }

        /// <summary>
        /// To Get Client Details 
        /// </summary>
        public System.Data.DataTable GetClientlist(string OptionName, string StartDate)
        {

            // Lists the staged client rows saved on the given date with flag W, adding the product
            // name through a subquery matched on product code and firm.
            this.glbSQLStatement = "SELECT DISTINCT CBroktype,CClientCode,CClient60,NGROUPCODE,NproductCode,CBrokCode,dCutoffDt,cProcessFlag,cRemark,DSAVEDATE ";
            this.glbSQLStatement += ",CExchCD,cSegmntCD,(select cName from product where cProductCode = BrokerProg.clientsegbrokeproduct.cproductcode and cfirmno = BrokerProg.clientsegbrokeproduct.cfirmno) DISPPRODUCT ";

            this.glbSQLStatement = this.glbSQLStatement + "from BrokerProg.CLIENTSEGBROKEPRODUCT ";
            this.glbSQLStatement = this.glbSQLStatement + "Where Cfirmno = " + CurrUserObj.FirmNumber + " ";
            // Only the first ten characters of StartDate are compared with DSAVEDATE, so StartDate
            // must be at least ten characters long or Substring throws.
            this.glbSQLStatement = this.glbSQLStatement + "and DSAVEDATE = '" + EscapeSql(StartDate.Substring(0, 10)) + "' ";
            this.glbSQLStatement = this.glbSQLStatement + "and CProcessFlag = 'W'";

            this.glbDataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(this.glbSQLStatement, true);

            // An empty or null result raises "No Records Found!" instead of returning an empty
            // table.
            if (this.glbDataTable != null && this.glbDataTable.Rows.Count > 0)
            {
                return glbDataTable;
            }
            else
                throw new System.Exception("No Records Found!");
        }

        /// <summary>
        /// To Save Broktype
        /// </summary>
        public void UpdateBrokTypechange(System.Collections.Generic.List<Model.modBrokTypeChange> lstmain, string StartDate)
        {
            // Each item gets its own UPDATE setting cRemark, matched on firm, save date and client
            // code; statements run one by one, so when one fails, those before it have already
            // run.
            try
            {
                foreach (Model.modBrokTypeChange s in lstmain)
                {
                    glbSQLStatement = "UPDATE brokerprog.clientsegbrokeproduct SET cRemark = '" + EscapeSql(s.cRemark) + "'";
                    glbSQLStatement = glbSQLStatement + " WHERE CFIRMNO = " + CurrUserObj.FirmNumber;
                    // Uses the same ten-character date prefix as GetClientlist, so the rows
                    // updated are the ones it listed.
                    glbSQLStatement = glbSQLStatement + " and DSAVEDATE = '" + EscapeSql(StartDate.Substring(0, 10)) + "'";
                    glbSQLStatement = glbSQLStatement + " and CLIENTCODE = '" + EscapeSql(s.cClientcode) + "'";

                    dbcmd = db.GetSqlStringCommand(glbSQLStatement);
                    db.ExecuteNonQuery(dbcmd);


                    _StrSQL = "Record Successfully Saved";
                }
            }
            catch (System.Exception ex)
            {
                _StrSQL = ex.Message;
                // Any failure reaches the caller as a FaultException carrying the original
                // message.
                throw new System.ServiceModel.FaultException(ex.Message);
            }
            finally
            {
                if (dbcmd != null)
                    dbcmd.Dispose();
            }
        }

        /// <summary>
        /// To Update ClientDetails
        /// </summary>
        /// <param name="lstBroktype">MasterWiseImport list</param>
        public System.Collections.Generic.List<Model.modBrokTypeChange> GetDetailsfromimport(System.Collections.Generic.List<Model.modBrokTypeChange> lstBroktype)
        {
            // Looks up each imported client's name and marks the entries that cannot be found.
            try
            {
                for (var i = 0; i < lstBroktype.Count; i++)
                {
                    // Uses the same firm, branch-filter and NORDER = 1 conditions as
                    // CheckClientCode; a null client code throws from Trim.
                    glbSQLStatement = "select CClient60 from client where CFIRMNO =" + CurrUserObj.FirmNumber + " " +
                                      "and CCLIENTCODE = '" + EscapeSql(lstBroktype[i].cClientcode.Trim()) + "'";
                    glbSQLStatement += objCommand.Loginoperatorfilter("CLIENT", "CBRANCHCD", 1, true);
                    glbSQLStatement += " AND NORDER = 1 ";
                    glbDataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(glbSQLStatement, true);

                    if (glbDataTable.Rows.Count > 0)
                    {
                        // The list items are changed in place, and the same list object is
                        // returned.
                        lstBroktype[i].cClientname = glbDataTable.Rows[0]["CCLIENT60"].ToString();
                        lstBroktype[i].cRemark = "";
                    }
                    else
                    {
                        // A client that is not found gets an empty name and the remark "Client Not
                        // Found", which callers can use to reject the row.
                        lstBroktype[i].cClientname = "";
                        lstBroktype[i].cRemark = "Client Not Found";
                    }
                }
            }
            finally
            {
                // objCommand is passed to Kill even if a lookup throws midway, leaving the earlier
                // items already filled.
                DBConnection.Kill(objCommand);
            }
            return lstBroktype;
        }
    }
}
