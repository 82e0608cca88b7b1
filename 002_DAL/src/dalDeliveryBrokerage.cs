/*
 * Reads and writes two firm-scoped brokerage tables in the AldeRia schema: TP_ADDONBROKERAGE, and
 * TB_ADDONDEVICZALRIFENAGE, which is also keyed by device. The View methods build a SQL string
 * filtered by the current user's firm number and run it through the Enterprise Library Database
 * with two cursor entries. When a row comes back, they append a second table holding every row
 * that shares the first row's code (and device), plus a 'delete' action column. The Browse methods
 * query through the shared ldclasslibrary instance set up in the constructor and always end with
 * DBConnection.Kill on it. The Update method writes an option-history entry and then runs one of
 * two stored procedures.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public partial class dalDeliveryBrokerage
    {
        /// <summary>
        /// Built from the user in the constructor and used by the View, OtherDetails and Update
        /// methods. The Browse methods do not use it.
        /// </summary>
        private Database db = null;
        private Model.modUser pCurrUserObj;
        /// <summary>
        /// Passed to DBConnection.Initconnection in the constructor. The Browse methods run their
        /// queries through it and pass it to DBConnection.Kill when they finish.
        /// </summary>
        private Ldcommon.ldclasslibrary pSysCommon = null;
        
        /// <summary>
        /// The user must be stored before the Database is fetched and the connection is
        /// initialised, because both read CurrUserObj.
        /// </summary>
        public dalDeliveryBrokerage(Model.modUser vCurrUserObj)
        {
            pSysCommon = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
            string tcErrormsg = DBConnection.Initconnection(CurrUserObj, pSysCommon, "");
        }
        private Model.modUser CurrUserObj
        {
            get { return pCurrUserObj; }
            set { pCurrUserObj = value; }
        }

        /// <summary>
        /// Accepts a trimmed, non-empty name of letters, digits, '_' or '.' that does not start
        /// with a digit. "AldeRia.TP_BROKNAME" passes; "1col" and "a b" fail. Unicode letters also
        /// pass.
        /// </summary>
        private static bool IsColumnName(string tcName)
        {
            // Because the name is trimmed here, a padded name such as " TP_BROKNAME " passes, and
            // callers insert the trimmed form. A null name throws from Trim.
            string lcName = tcName.Trim();
            return lcName.Length > 0 && !char.IsDigit(lcName[0]) && lcName.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '.');
        }

        /// <summary>
        /// Tables[0] holds the firm's rows whose TP_CODE is not '000000'. With no record number it
        /// returns all of them. With a record number it matches lcOownCode when SearchRecord is
        /// true and cdbrecordnumber otherwise. Count and MaxBrok stay 0 unless vRecordnumber is
        /// null and AllRecords is false.
        /// </summary>
        public DataSet GetDeliveryBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, out int Count, out double MaxBrok)
        {
            DataSet ldsResult = new DataSet();
            DataTable ldtQueryResults = new DataTable();
            DbCommand dbcommand = null;
            DataTable ldtTemp = new DataTable();
            string lcQuery = string.Empty;
            Count = 0;
            MaxBrok = 0;
            try
            {
                // Count takes the first row's TP_BROKCODE converted to an integer, so that code
                // must be numeric text or Convert.ToInt32 throws. MaxBrok takes the firm's highest
                // TP_BROKDEFAULTBROK from GetDeliveryBrokerageOtherDetails.
                if (vRecordnumber == null && AllRecords != true)
                {
                    lcQuery = "Select TP_BROKCODE from AldeRia.TP_ADDONBROKERAGE where TP_FIRMNUMBER = " + CurrUserObj.FirmNumber +"";
                    ldtTemp =new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuery, true);

                    if (ldtTemp.Rows.Count > 0)
                        Count = Convert.ToInt32(ldtTemp.Rows[0][0]);


                    // A fresh instance runs the constructor again, fetching another Database and
                    // initialising another connection for the same user.
                    DataSet lmds = new dalDeliveryBrokerage(CurrUserObj).GetDeliveryBrokerageOtherDetails();

                    if (lmds.Tables[0].Rows.Count > 0)
                        MaxBrok = Convert.ToDouble(lmds.Tables[0].Rows[0][0]);
                }
             
                // Each branch below adds the same firm condition again, which does not change
                // which rows match.
                lcQuery = "Select TP_BROKCODE,TP_BROKNAME,TP_BROKDEFAULTBROK,TP_CONTRACTBROK,TP_BROKDETAIL,TP_MaxOrderbrok from AldeRia.TP_ADDONBROKERAGE ";
                lcQuery += " where TP_CODE <> '000000'";
                lcQuery += " and TP_FIRMNUMBER = " + CurrUserObj.FirmNumber + "";
                
                if (vRecordnumber == null)
                {
                    lcQuery = lcQuery + " and TP_FIRMNUMBER = " + CurrUserObj.FirmNumber + "";
                    lcQuery = lcQuery + "       ";

                    // AllRecords adds nothing to the filter. It only decides, above, whether Count
                    // and MaxBrok are filled.
                    if (AllRecords != true)
                    {
                        lcQuery = lcQuery + "       ";
                        
                    }
                }
                else
                {
                    if (SearchRecord == true)
                    {
                        lcQuery = lcQuery + " and TP_FIRMNUMBER = " + CurrUserObj.FirmNumber + "";
                        // A null code becomes an empty string, and single quotes are doubled, so
                        // O'K is sent as 'O''K'.
                        lcQuery = lcQuery + " and TP_BROKCODE = '" + (lcOownCode ?? "").Replace("'", "''") + "'";
                    }
                    else
                    {
                        lcQuery = lcQuery + " and TP_FIRMNUMBER = " + CurrUserObj.FirmNumber + "";
                        // The nullable int is concatenated as its number, so 42 gives
                        // "cdbrecordnumber = 42".
                        lcQuery = lcQuery + " and cdbrecordnumber = " + vRecordnumber +"";
                    }
                }
                dbcommand = db.GetSqlStringCommand(lcQuery);
                // Two named cursor entries are added before execution, and ExecuteDataSet returns
                // what the command yields as ldsResult.
                DBHelper.AddCursor(ref dbcommand, "cursor1");
                DBHelper.AddCursor(ref dbcommand, "cursor2");

                ldsResult = db.ExecuteDataSet(dbcommand);

                // Only the first returned row drives the follow-up query. If that row's code is
                // B01, the added table lists every firm row with TP_BROKCODE 'B01', including rows
                // with TP_CODE '000000', because this query has no TP_CODE filter.
                if (ldsResult.Tables[0].Rows.Count > 0)
                {

                    lcQuery = "";
                    lcQuery += " select*,'delete' as action from ";
                    lcQuery += " (select TP_BROKCODE,TP_BROKNAME,TP_BROKDEFAULTBROK,TP_CONTRACTBROK,TP_BROKDETAIL,TP_MaxOrderbrok";
                    lcQuery = lcQuery + " from AldeRia.TP_ADDONBROKERAGE where TP_FIRMNUMBER = " + CurrUserObj.FirmNumber + "";

                    lcQuery = lcQuery + " and TP_BROKCODE = '" + Convert.ToString(ldsResult.Tables[0].Rows[0][0]).Replace("'", "''") + "'";
                    lcQuery = lcQuery + ") a order by TP_BROKCODE ";

                    
                    ldtQueryResults = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuery, true);
                    ldsResult.Tables.Add(ldtQueryResults);
                }


            }
            finally
            {
                // Only the command last assigned to dbcommand is disposed here.
                if (dbcommand != null) dbcommand.Dispose();
            }
            return ldsResult;
        }

        /// <summary>
        /// Mirrors GetDeliveryBrokerageView for the device table, where a row is identified by both
        /// TB_BROKCODE and TB_DEVICE. MaxBrok comes from a parameterised scalar query instead of a
        /// helper method.
        /// </summary>
        public DataSet GetDeliveryDeviczalriFenageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, out int Count, out double MaxBrok)
        {
            DataSet ldsResult = new DataSet();
            DataTable ldtQueryResults = new DataTable();
            DbCommand dbcommand = null;
            DataTable ldtTemp = new DataTable();
            string lcQuery = string.Empty;
            Count = 0;
            MaxBrok = 0;
            try
            {
                if (vRecordnumber == null && AllRecords != true)
                {
                    lcQuery = "Select TB_BROKCODE from AldeRia.TB_ADDONDEVICZALRIFENAGE where TB_FIRMNUMBER = " + CurrUserObj.FirmNumber +"";
                    ldtTemp = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuery, true);

                    // As in the general view, Count is the first row's TB_BROKCODE converted to an
                    // integer.
                    if (ldtTemp.Rows.Count > 0)
                        Count = Convert.ToInt32(ldtTemp.Rows[0][0]);


                    // The firm number is bound as the string parameter :firmnumber instead of
                    // being concatenated into the text.
                    dbcommand = db.GetSqlStringCommand("select MAX(TB_DEFAULTBROK) from AldeRia.TB_ADDONDEVICZALRIFENAGE where TB_FIRMNUMBER = :firmnumber");
                    db.AddInParameter(dbcommand, "firmnumber", DbType.String, CurrUserObj.FirmNumber);
                    object loMax = db.ExecuteScalar(dbcommand);
                    // Disposed here because dbcommand is reassigned below, and the finally block
                    // only disposes the last command.
                    dbcommand.Dispose();

                    // This takes the highest default rate from the device table.
                    if (loMax != null && loMax != DBNull.Value)
                        MaxBrok = Convert.ToDouble(loMax);
                }

               
                lcQuery = "Select TB_BROKCODE,TB_DEVICE,TB_BROKNAME,TB_DEFAULTBROK,TB_CONTRACTBROK,TB_BROKDETAIL,TB_MaxOrderbrok from AldeRia.TB_ADDONDEVICZALRIFENAGE";
                lcQuery += " where TB_CODE <> '111111'";
                lcQuery += " and TB_FIRMNUMBER = " + CurrUserObj.FirmNumber + "";
                
                if (vRecordnumber == null)
                {
                    lcQuery = lcQuery + " and TB_FIRMNUMBER = " + CurrUserObj.FirmNumber + "";
                    lcQuery = lcQuery + "       ";

                    if (AllRecords != true)
                    {
                        lcQuery = lcQuery + "       ";
                        
                    }
                }
                else
                {
                    if (SearchRecord == true)
                    {
                        lcQuery = lcQuery + " and TB_FIRMNUMBER = " + CurrUserObj.FirmNumber + "";
                        // In search mode both the code and the device must match. Null values
                        // become empty strings, and quotes are doubled.
                        lcQuery = lcQuery + " and TB_BROKCODE = '" + (lcOownCode ?? "").Replace("'", "''") + "'";
                        lcQuery = lcQuery + " and TB_DEVICE = '" + (lcDevice ?? "").Replace("'", "''") + "'";
                    }
                    else
                    {
                        lcQuery = lcQuery + " and TB_FIRMNUMBER = " + CurrUserObj.FirmNumber + "";
                        lcQuery = lcQuery + " and cdbrecordnumber = " + vRecordnumber + "";
                    }
                }
                dbcommand = db.GetSqlStringCommand(lcQuery);
                string results = "";
                // Writes an option-history entry with activity code 21 and an empty description
                // each time this view runs, before the main query executes.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("OHOP_FORMID", results, 21, "OHOP_ACTION", "", "", 0, true);

                DBHelper.AddCursor(ref dbcommand, "cursor1");
                DBHelper.AddCursor(ref dbcommand, "cursor2");

                ldsResult = db.ExecuteDataSet(dbcommand);

                if (ldsResult.Tables[0].Rows.Count > 0)
                {

                    lcQuery = "";
                    lcQuery += " select*,'delete' as action from ";
                    lcQuery += " (select TB_BROKCODE,TB_DEVICE,TB_BROKNAME,TB_DEFAULTBROK,TB_CONTRACTBROK,TB_BROKDETAIL,TB_MaxOrderbrok";
                    lcQuery = lcQuery + " from AldeRia.TB_ADDONDEVICZALRIFENAGE where TB_FIRMNUMBER = " + CurrUserObj.FirmNumber + "";

                    // Column 0 is TB_BROKCODE and column 1 is TB_DEVICE, given the select order
                    // above, so the added table holds the rows for that code and device pair.
                    lcQuery = lcQuery + " and TB_BROKCODE = '" + Convert.ToString(ldsResult.Tables[0].Rows[0][0]).Replace("'", "''") + "'";
                    lcQuery = lcQuery + " and TB_DEVICE = '" + Convert.ToString(ldsResult.Tables[0].Rows[0][1]).Replace("'", "''") + "'";
                    lcQuery = lcQuery + ") a order by TB_BROKCODE ";

                    
                    ldtQueryResults = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuery, true);
                    ldsResult.Tables.Add(ldtQueryResults);
                }


            }
            finally
            {
                if (dbcommand != null) dbcommand.Dispose();
            }
            return ldsResult;
        }

        /// <summary>
        /// Returns a one-row, one-column DataSet with the firm's highest TP_BROKDEFAULTBROK.
        /// GetDeliveryBrokerageView reads it as MaxBrok.
        /// </summary>
        public DataSet GetDeliveryBrokerageOtherDetails()
        {
            DataSet ldsResult = new DataSet(); ;
            DbCommand dbcommand = null;
            string lcQuery = string.Empty;
            try
            {
                lcQuery += DBHelper.QueryCreator(new string[] { "select MAX(TP_BROKDEFAULTBROK) from AldeRia.TP_ADDONBROKERAGE Where TP_FIRMNUMBER = " + CurrUserObj.FirmNumber + ""});
            
                dbcommand = db.GetSqlStringCommand(lcQuery);
                DBHelper.AddCursor(ref dbcommand, "cursor1");

                ldsResult = db.ExecuteDataSet(dbcommand);
            }
            finally
            {
                if (dbcommand != null) dbcommand.Dispose();
            }
            return ldsResult;
        }

        /// <summary>
        /// tcMainstring is "column·text". For example, "TP_BROKNAME·ab" becomes " and TP_BROKNAME
        /// ilike '%ab%'", a case-insensitive contains match. tcSubString picks active rows,
        /// inactive rows or no status filter.
        /// </summary>
        public DataTable GetDeliveryBrokerageBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable ldtResult = null;
            string lcQuery = string.Empty;
            try
            {
                if (tcMainstring.Trim() != string.Empty)
                {
                    string[] lcarr = tcMainstring.Split(new string[] { "·" }, StringSplitOptions.None);
                    // Non-empty text must contain "·", otherwise lcarr has one element and
                    // lcarr[1] throws. The non-short-circuit & evaluates both sides. A blank
                    // column or a blank value drops the filter entirely.
                    if (lcarr[0].Trim() != string.Empty & lcarr[1].Trim() != string.Empty)
                    {
                        // The column is checked with IsColumnName because it is inserted as bare
                        // SQL. The value is quoted with its quotes doubled.
                        if (!IsColumnName(lcarr[0])) throw new ArgumentException("Invalid search column.", "tcMainstring");
                        tcMainstring = " and " + lcarr[0].Trim() + " ilike '%" + lcarr[1].Replace("'", "''") + "%'";
                    }
                    else
                    {
                        tcMainstring = string.Empty;
                    }
                }
                if (tcSubString.Trim() != string.Empty)
                {
                    // strStatus selects rows whose TP_CODE is not '000000', and strNotStatus
                    // selects rows whose TP_CODE is '000000'. Any other text means no status
                    // filter.
                    if (tcSubString.Trim() == LdConstants.strStatus)
                    {
                        tcSubString = "and TP_CODE<>'000000'";
                    }
                    else if (tcSubString.Trim() == LdConstants.strNotStatus)
                    {
                        tcSubString = "and TP_CODE='000000'";
                    }
                    else
                    {
                        tcSubString = string.Empty;
                    }
                }
                lcQuery = "Select TP_BROKCODE,TP_BROKNAME,TP_BROKDEFAULTBROK as defaultbrokerage,TP_CONTRACTBROK as contractbrokerage,TP_BROKDETAIL as BrokerageDetails,TP_MaxOrderbrok ";
                // Concatenating the integer 1 produces "1= '1'", which is always true, so every
                // later condition can start with "and".
                lcQuery = lcQuery + " from AldeRia.TP_ADDONBROKERAGE Where 1= '" + 1 + "'";
                lcQuery = lcQuery + " and TP_FIRMNUMBER = " + CurrUserObj.FirmNumber + "";
                lcQuery = lcQuery + "     ";
                lcQuery = lcQuery + " " + tcMainstring + " ";
                lcQuery = lcQuery + " " + tcSubString + " ";

                // Ld_Datatable reports failure through gcErrormessage. That message is copied to
                // p_Error and turned into an exception when HasError finds an error.
                ldtResult = pSysCommon.Ld_Datatable(lcQuery);
                p_Error = pSysCommon.gcErrormessage;
                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);
                return ldtResult;
            }
            finally
            {
                // Runs on success and on any exception, so the connection on pSysCommon is killed
                // after every Browse call.
                DBConnection.Kill(pSysCommon);
            }
        }

        /// <summary>
        /// Same flow as GetDeliveryBrokerageBrowse for the device table. It also returns TB_DEVICE,
        /// and uses '111111' as its status code.
        /// </summary>
        public DataTable GetDeliveryDeviczalriFenageBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable ldtResult = null;
            string lcQuery = string.Empty;
            try
            {
                if (tcMainstring.Trim() != string.Empty)
                {
                    string[] lcarr = tcMainstring.Split(new string[] { "·" }, StringSplitOptions.None);
                    if (lcarr[0].Trim() != string.Empty & lcarr[1].Trim() != string.Empty)
                    {
                        if (!IsColumnName(lcarr[0])) throw new ArgumentException("Invalid search column.", "tcMainstring");
                        tcMainstring = " and " + lcarr[0].Trim() + " ilike '%" + lcarr[1].Replace("'", "''") + "%'";
                    }
                    else
                    {
                        tcMainstring = string.Empty;
                    }
                }
                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == LdConstants.strStatus)
                    {
                        tcSubString = "and TB_CODE<>'111111'";
                    }
                    else if (tcSubString.Trim() == LdConstants.strNotStatus)
                    {
                        tcSubString = "and TB_CODE='111111'";
                    }
                    else
                    {
                        tcSubString = string.Empty;
                    }
                }
                lcQuery = "Select TB_BROKCODE,TB_DEVICE,TB_BROKNAME,TB_DEFAULTBROK as defaultbrokerage,TB_CONTRACTBROK as contractbrokerage,TB_BROKDETAIL as BrokerageDetails,TB_MaxOrderbrok ";
                lcQuery = lcQuery + " from AldeRia.TB_ADDONDEVICZALRIFENAGE Where 1= '" + 1 + "'";
                lcQuery = lcQuery + " and TB_FIRMNUMBER = " + CurrUserObj.FirmNumber + "";
                lcQuery = lcQuery + "     ";
                lcQuery = lcQuery + " " + tcMainstring + " ";
                lcQuery = lcQuery + " " + tcSubString + " ";

                ldtResult = pSysCommon.Ld_Datatable(lcQuery);
                p_Error = pSysCommon.gcErrormessage;
                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);
                return ldtResult;
            }
            finally
            {
                DBConnection.Kill(pSysCommon);
            }
        }

        /// <summary>
        /// Only ADD, EDIT or DEL build a command. The option type strAddOnBrokerage selects the
        /// general procedure with activity 21, and any other type selects the device procedure with
        /// activity 2416, which also takes icdevice. The result is LdMessage.strINFO001 on success,
        /// or the message of any caught exception.
        /// </summary>
        public string GetDeliveryBrokerageUpdate(DeliveryBrokerageParam vDeliveryBrokerageParam, string UserAction, string tcOptionType)
        {
            string strReturn = null;
            DbCommand dbcommand = null;
            try
            {

                if (UserAction == LdConstants.ADD || UserAction == LdConstants.EDIT || UserAction == LdConstants.DEL)
                {

                    if (tcOptionType == LdConstants.strAddOnBrokerage)
                    {
                        // For code B01 with ADD, the description is "B01-" followed by
                        // LdConstants.strADD. Any action that is neither ADD nor EDIT, which here
                        // can only be DEL, gets strDELETE.
                        string OptionDescription = "" + vDeliveryBrokerageParam.icbrokcode + "" + "-" + (UserAction == LdConstants.ADD ? LdConstants.strADD : UserAction == LdConstants.EDIT ? LdConstants.strEDIT : LdConstants.strDELETE) + "";
                        string Optionid = "OHOP_FORMID";
                        int activitycode = 21;
                        // History is written before the procedure runs, so the entry remains even
                        // if the procedure later fails.
                        new dalLDClassLibrary(CurrUserObj).OptionHistory(Optionid, OptionDescription, activitycode,"OHOP_ACTION", "", "", 0, true);
                        dbcommand = db.GetStoredProcCommand("AldeRia.PROC_GENERAL_BROKERAGE_UPDATION");

                        db.AddInParameter(dbcommand, "icfirmnumber", DbType.String, vDeliveryBrokerageParam.icfirmnumber);
                        db.AddInParameter(dbcommand, "icfinancialyear", DbType.String, vDeliveryBrokerageParam.icfinancialyear);
                        // The procedure receives the action from
                        // vDeliveryBrokerageParam.icuseraction, not from the UserAction argument,
                        // so callers must keep the two consistent. Parameter names must match the
                        // procedure's argument names.
                        db.AddInParameter(dbcommand, "icuseraction", DbType.String, vDeliveryBrokerageParam.icuseraction);
                        db.AddInParameter(dbcommand, "icbrokcode", DbType.String, vDeliveryBrokerageParam.icbrokcode);
                        db.AddInParameter(dbcommand, "icbrokname", DbType.String, vDeliveryBrokerageParam.icbrokname);
                        db.AddInParameter(dbcommand, "icbrokdefault", DbType.String, vDeliveryBrokerageParam.icbrokdefault);
                        // The general procedure receives incontractbrok as Double, while the
                        // device procedure receives it as String.
                        db.AddInParameter(dbcommand, "incontractbrok", DbType.Double, vDeliveryBrokerageParam.incontractbrok);
                        db.AddInParameter(dbcommand, "icbrokdetail", DbType.String, vDeliveryBrokerageParam.icbrokdetail);
                        db.AddInParameter(dbcommand, "inMaxOrderbrok", DbType.String, vDeliveryBrokerageParam.inMaxOrderbrok);
                    }
                    else
                    {
                        string OptionDescription = "" + vDeliveryBrokerageParam.icbrokcode + "" + "-" + (UserAction == LdConstants.ADD ? LdConstants.strADD : UserAction == LdConstants.EDIT ? LdConstants.strEDIT : LdConstants.strDELETE) + "";
                        string Optionid = "OHOP_FORMID";
                        int activitycode = 2416;
                        new dalLDClassLibrary(CurrUserObj).OptionHistory(Optionid, OptionDescription, activitycode,"OHOP_ACTION", "", "", 0, true);
                        dbcommand = db.GetStoredProcCommand("AldeRia.PROC_DEVICE_BROKERAGE_UPDATION");

                        db.AddInParameter(dbcommand, "icfirmnumber", DbType.String, vDeliveryBrokerageParam.icfirmnumber);
                        db.AddInParameter(dbcommand, "icfinancialyear", DbType.String, vDeliveryBrokerageParam.icfinancialyear);
                        db.AddInParameter(dbcommand, "icuseraction", DbType.String, vDeliveryBrokerageParam.icuseraction);
                        db.AddInParameter(dbcommand, "icbrokcode", DbType.String, vDeliveryBrokerageParam.icbrokcode);
                        db.AddInParameter(dbcommand, "icdevice", DbType.String, vDeliveryBrokerageParam.icdevice);
                        db.AddInParameter(dbcommand, "icbrokname", DbType.String, vDeliveryBrokerageParam.icbrokname);
                        db.AddInParameter(dbcommand, "icbrokdefault", DbType.String, vDeliveryBrokerageParam.icbrokdefault);
                        db.AddInParameter(dbcommand, "incontractbrok", DbType.String, vDeliveryBrokerageParam.incontractbrok);
                        db.AddInParameter(dbcommand, "icbrokdetail", DbType.String, vDeliveryBrokerageParam.icbrokdetail);
                        db.AddInParameter(dbcommand, "inMaxOrderbrok", DbType.String, vDeliveryBrokerageParam.inMaxOrderbrok);
                    }
                }

                // RowsAffected is not read. An update that touches zero rows still returns
                // strINFO001.
                int RowsAffected = db.ExecuteNonQuery(dbcommand);

                strReturn = LdMessage.strINFO001;
            }
            catch (Exception ex)
            {
                // Errors are returned instead of thrown, so callers must compare the result to
                // strINFO001 to detect failure.
                strReturn = ex.Message;
            }
            finally
            {
                if (dbcommand != null) dbcommand.Dispose();

            }
            return strReturn;

        }

    }
}
