/*
 * Reads and writes commodity-specific stamp records for the signed-in user's firm, using an
 * Enterprise Library Database plus a helper class library for some reads. The constructor resolves
 * the database and connection from the user object, and every later method relies on that user's
 * FirmNumber. It is spliced into table names such as TNX plus the firm number and into filter
 * values. The view, details and update methods run commands through gcDB and dispose them in
 * finally blocks. The browse method instead reads through dglddll and always ends by killing that
 * library's connection.
 */
using System;
using dbConnection = System.Data.Common.DbConnection;
using dbCommand = System.Data.Common.DbCommand;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using Model;
using Ldcommon;

namespace DAL
{
    public class dalCommoditySpecific : DalDispose
    {
     
        //global db object
        private Database gcDB;
        //class library
        private Ldcommon.ldclasslibrary dglddll = null;

        //Creates the constructor
        public dalCommoditySpecific(Model.modUser vCurrUserObj)
        {
            // The helper library is created first because the connection initialisation below is
            // handed this instance.
            dglddll = new ldclasslibrary();
            // The user must be stored before GetDatabase, since the database lookup is driven by
            // it.
            CurrUserObj = vCurrUserObj;
            gcDB = DBHelper.GetDatabase(CurrUserObj);
            string lsConnection = DBConnection.Initconnection(CurrUserObj, dglddll, "");
        }

        #region Constructor Helpers

        /// <summary>
        /// Holds the caller's user, whose FirmNumber picks the firm-suffixed tables and the
        /// FIRM_NUMBER filter in every query here.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        #endregion Constructor Helpers

        #region Functional Methods

        /// <summary>
        /// Builds an Oracle anonymous block that opens a ref cursor and returns the results as a
        /// DataSet. The branch depends on vRecordnumber, AllRecords and SearchRecord. Count is set
        /// to zero on every path, which satisfies the out parameter.
        /// </summary>
        public DataSet GetCommoditySpecificView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode)
        {
            DataSet loDs = new DataSet();
            DataTable ldt = new DataTable();
            string lscmd;
            dbCommand loDCmd = null;
            string sQry = string.Empty;
            try
            {
                // Only the combination of record number 55 with AllRecords reads straight from
                // STD_COMM_SPECIFIC_UPLOAD. It fills placeholder empty columns so the result has
                // the same column names as the TNX branch.
                if (vRecordnumber == 55 && AllRecords == true)
                {
                    Count = 0;
                    sQry = "Begin";
                    sQry += @" OPEN :cursor1 FOR ";
                    sQry += @" SELECT DISTINCT ";
                    sQry += @" '' ""Bill_Seq_no"", '' ""tnxstat"", OWN_CODE ""OWN_CODE"", '' ""title"", '' ""userdesc"", '' creationdt, bil_stamp_code AS ""Stampcode"", ";
                    sQry = sQry + "'' lastupdatedt, '' approver , term_code , '' remarks FROM STD_COMM_SPECIFIC_UPLOAD  WHERE FIRM_NUMBER = '" + CurrUserObj.FirmNumber + "'";
                    // ROWNUM<1000 caps the result at 999 rows.
                    sQry += @" AND ROWNUM<1000 ";
                    sQry += "; END;";

                    loDCmd = gcDB.GetSqlStringCommand(sQry);
                    DBHelper.AddCursor(ref loDCmd, "CURSOR1");
                    loDs = gcDB.ExecuteDataSet(loDCmd);
                }
                else
                {
                    Count = 0;
                    sQry = "Begin";
                    sQry += @" OPEN :cursor1 FOR ";
                    sQry += @" SELECT Count(1) from (Select ";
                    sQry += @" A.tnxno ""Seq_no"", a.tnxstat tnxstat,a.ownercode ""OWN_CODE"", a.title title, '' userdesc, a.creationdt creationdt, ";
                    sQry += @" nvl(stamp.desc_code,'General') AS ""Stampcode"", a.lastupdatedt lastupdatedt, a.approver approver , ";
                    sQry += @" '' term_code , '' remarks ";
                    // A null record number means list every type-1214 transaction. When AllRecords
                    // is false, the listed statuses are also excluded.
                    if (!vRecordnumber.HasValue)
                    {
                        sQry = sQry + "From TNX " + CurrUserObj.FirmNumber + " a , GEN_STAMP_DETAILS stamp WHERE A.STAMPCODE = stamp.COMP_CODE(+) AND stamp.data_class(+) = 'STD' ";
                        sQry += @" AND A.TNXTYPE = '1214' ";
                        if (AllRecords == false)
                        {
                            sQry += @" AND TNXSTAT NOT IN (12,1,6,5,7) ";
                        }
                        sQry = DBHelper.QueryCreator(new string[] { sQry, @" WHERE ROWNUM<1000) " + CurrUserObj.FirmNumber + "" });

                    }
                    else
                    {
                        // In search mode, lcOwnCode carries two search terms joined by a fixed
                        // separator string. The first is matched against owner code and the second
                        // against stamp code.
                        if (SearchRecord)
                        {
                            string[] columnSearch = lcOownCode.Split(new[] { "bradaNix2021" }, StringSplitOptions.None);
                            // Filter text is added only when both halves are non-empty. Otherwise
                            // the query has no FROM clause.
                            if (columnSearch[0] != string.Empty & columnSearch[1] != string.Empty)
                            {
                                sQry = sQry + "From TNX " + CurrUserObj.FirmNumber + " a , GEN_STAMP_DETAILS stamp WHERE A.STAMPCODE = stamp.COMP_CODE(+) AND stamp.data_class(+) = 'STD' ";
                                sQry += @" AND TNXSTAT NOT IN(12,1,6,5,7) ";
                                sQry += @" AND A.TNXTYPE = '1214' ";
                                // Single quotes in the terms are doubled so they stay inside the
                                // SQL literals. A row matches if either the owner code or the
                                // stamp code contains its term.
                                sQry = sQry + @" AND (UPPER(a.ownercode) LIKE /*AA*/ '%" + columnSearch[0].Replace("'", "''") + @"%' ";
                                sQry = sQry + @" OR upper(a.stampcode) LIKE /*AA*/ '%" + columnSearch[1].Replace("'", "''") + @"%') ";
                            }
                        }
                        else

                        {
                            sQry = sQry + "From TNX " + CurrUserObj.FirmNumber + " a , GEN_STAMP_DETAILS stamp WHERE A.STAMPCODE = stamp.COMP_CODE(+) AND stamp.data_class(+) = 'STD' ";
                            sQry += @" AND TNXSTAT NOT IN(12,1,6,5,7) ";
                            sQry += @" AND A.TNXTYPE = '1214' ";
                            // The record number is matched as a substring, so 42 also matches
                            // transaction numbers 142 and 420.
                            sQry += @"And A.Tnxno Like '%" + (vRecordnumber) + "%' ";
                        }

                    }

                    loDCmd = gcDB.GetSqlStringCommand(sQry);

                    lscmd = "SELECT Count(0) FROM TNX";


                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Count", lscmd, 1214, "SELECT", "", "", 0, true, 1);


                    // The cursor parameters are bound by name after the command text is fixed.
                    DBHelper.AddCursor(ref loDCmd, "CURSOR1");
                    DBHelper.AddCursor(ref loDCmd, "CURSOR2");
                    loDs = gcDB.ExecuteDataSet(loDCmd);
                    // When the first cursor returns rows, a follow-up query is built from the
                    // first row's column 0 and column 2 values. Its table is appended to loDs
                    // after the cursor tables.
                    if (loDs.Tables[0].Rows.Count > 0)
                    {
                        sQry = "";
                        sQry += @" select distinct TNXNO,a.ownercode,stamp.DESC_CODE stamp from TNX" + CurrUserObj.FirmNumber + @" a, std_comm_specific_upload stamp ";
                        sQry += @" where a.firmnumber = stamp.firm_number AND a.ownercode = stamp.OWN_CODE and a.tnxtype = 1214 and a.Firmnumber = '" + CurrUserObj.FirmNumber + @"' ";
                        sQry += @" and term_code = '" + (loDs.Tables[0].Rows[0][0]) + @"' and stamp.TERM_CODE = '" + (loDs.Tables[0].Rows[0][2]) + @"'";
                        sQry += @" ORDER BY ROWNUM ";
                        ldt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sQry, true);
                        loDs.Tables.Add(ldt);
                    }

                }
            }
            finally
            {
                // The command is disposed whether or not execution threw.
                if ((loDCmd != null))
                    loDCmd.Dispose();
            }
            return loDs;
        }

        /// <summary>
        /// Returns the firm's company master row, such as addresses, registration numbers and name,
        /// from the table named com plus the firm number. The result comes back through a cursor
        /// named pr_cursor.
        /// </summary>
        public DataSet GetCommoditySpecificOtherDetails()
        {
            DataSet loDs = new DataSet();
            string lsCmdtext = string.Empty;
            dbCommand loDCmd = null;
            try
            {
                string[] strFldsGetCompnayDetails = new[] { " SELECT std_txt_pg1,std_txt_pg2,com_add1,com_add2,com_town_city_1,com_zip_1,sebi_regn_no,Inspection_no " +
                                                    " ,form_number, broker_code, com_zip_2,com_add3,com_add4,com_town_city_2,BOID_NSDL, GSTIN_NUMBER " +
                                                    " zskbs_registrationNumber,tms_clent_code,led_std_com_dfl,com_name from com " + CurrUserObj.FirmNumber + " " };
                lsCmdtext += DBHelper.QueryCreator(strFldsGetCompnayDetails);

                loDCmd = gcDB.GetSqlStringCommand(lsCmdtext);
                DBHelper.AddCursor(ref loDCmd, "pr_cursor");
                loDs = gcDB.ExecuteDataSet(loDCmd);
            }
            finally
            {
                if ((loDCmd != null))
                    loDCmd.Dispose();
            }
            return loDs;
        }

        /// <summary>
        /// Returns a browse list of type-1214 transactions joined to users, stamp details and
        /// upload rows. It narrows the list with optional filters and reports library errors
        /// through p_Error as well as by throwing.
        /// </summary>
        public DataTable GetCommoditySpecificBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable ldt = null;                           /* Used to Hold new DataTable for Returning the Fuction as Browse */
            string lscmd = string.Empty;
            try
            {
                // tcMainstring holds owner code and stamp code joined by the separator. For
                // example, ABC and XYZ become the exact-match filter "and ( b.ownercode = 'ABC'
                // and a.stampcode = 'XYZ')". If either half is blank, the filter is dropped.
                if (!(tcMainstring.Trim() == string.Empty))
                {
                    var columnSearch = tcMainstring.Split(new[] { "bradaNix2021" }, StringSplitOptions.None);

                    if ((columnSearch[0].Trim() != string.Empty) && (columnSearch[1].Trim() != string.Empty))
                    {
                        tcMainstring = @"  and ( b.ownercode = '" + columnSearch[0].Replace("'", "''") + @"' and a.stampcode = '" + columnSearch[1].Replace("'", "''") + @"')";
                    }
                    else
                        tcMainstring = string.Empty;
                }

                if (tcSubString.Trim() != string.Empty)

                {
                    // Both recognised keywords map to the same status exclusion. Any other
                    // non-blank value clears the sub-filter entirely.
                    if (tcSubString.Trim() == "BrowseonPAN")
                        tcSubString = "AND TNXSTAT NOT IN (12,1,6,5,7)";
                    else if (tcSubString.Trim() == "LoadExisting")
                        tcSubString = "AND TNXSTAT NOT IN (12,1,6,5,7)";
                    else
                        tcSubString = string.Empty;
                }

                lscmd = @" select distinct * from (SELECT distinct cast(b.tnxno as number) ""Seq_no"" , b.ownerid ""OWN_CODE"",stamp.desc_code ""Stampcode"", b.tnxstat """"";
                // The inline view strips everything up to and including the first hyphen from
                // TTH_PROJECT_FILE_NO. That lets it be compared with target_usr_term_code below.
                // For example, "P-77" becomes "77".
                lscmd = lscmd + @" FROM (SELECT SUBSTR(UM.TTH_PROJECT_FILE_NO,INSTR(UM.TTH_PROJECT_FILE_NO,'-')+1,LENGTH(UM.TTH_PROJECT_FILE_NO)) AS TTH_PROJECT_FILE_NO, UM.* FROM UTH_MASTER_MIG UM) UTM, TNX" + CurrUserObj.FirmNumber + " B, GEN_STAMP_DETAILS stamp,std_comm_specific_upload A  ";
                lscmd = lscmd + @" WHERE  ";
                lscmd = lscmd + @" UTM.USERBASE = B.OWNERID ";
                lscmd = lscmd + @" AND A.target_usr_term_code = UTM.TTH_PROJECT_FILE_NO ";
                lscmd = lscmd + @" AND A.FIRM_NUMBER = B.FIRMNUMBER ";
                lscmd = lscmd + @" AND A.FIRM_NUMBER = '" + (CurrUserObj.FirmNumber) + @"' ";
                lscmd = lscmd + @" AND A.COM_CODE=stamp.com_CODE(+) and stamp.data_class(+)='GTD'";
                lscmd = lscmd + @" AND TNXTYPE = '1214' ";
                lscmd = lscmd + @" AND FIRMNUMBER = A.FIRM_NUMBER ";
                lscmd = lscmd + @" AND TNXSTAT NOT IN (12,1,6,5,7) ";

                // The rewritten filters are appended last, so each starts with "and"/"AND" to
                // extend the WHERE clause.
                lscmd = lscmd + "" + (tcMainstring) + "";
                lscmd = lscmd + "" + (tcSubString) + "";

                // This read goes through the class library rather than gcDB, so its failures
                // appear in gcErrormessage instead of as exceptions.
                ldt = dglddll.Ld_Datatable(lscmd);

                p_Error = dglddll.gcErrormessage;
                // A non-empty library error is turned into an exception after p_Error is set, so
                // the caller gets the message both ways.
                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);
                return ldt;
            }
            finally
            {
                // The library connection is killed on every exit, including the throw above.
                DBConnection.Kill(dglddll);
            }
        }

        /// <summary>
        /// Sends add, copy or modify requests to a stored procedure with seven string inputs taken
        /// from the parameter object. It returns "Y" on success or the exception message on
        /// failure.
        /// </summary>
        public string GetCommoditySpecificUpdate(CommoditySpecificParam vCommoditySpecificParam, string UserAction)
        {
            string Out_Msg = null;
            dbCommand loDCmd = null;
            try
            {
                // Only ADD, COPY and MODIFY build and bind the procedure command. The action
                // itself is passed from the parameter object's icuseraction, not from UserAction.
                if (UserAction == "ADD" || UserAction == "COPY" || UserAction == "MODIFY")
                {
                    loDCmd = gcDB.GetStoredProcCommand("PKG_STD_COMMODITY_SPECIFIC.PROC_STD_COMMODITY_SPECIFIC");
                    gcDB.AddInParameter(loDCmd, "Icuseraction", DbType.String, vCommoditySpecificParam.icuseraction);
                    gcDB.AddInParameter(loDCmd, "Icfirmnumber", DbType.String, vCommoditySpecificParam.icfirmnumber);
                    gcDB.AddInParameter(loDCmd, "Icstampcode", DbType.String, vCommoditySpecificParam.icstampcode);
                    gcDB.AddInParameter(loDCmd, "Iccompcode", DbType.String, vCommoditySpecificParam.iccompcode);
                    gcDB.AddInParameter(loDCmd, "Iccommoditydesc", DbType.String, vCommoditySpecificParam.iccommoditydesc);
                    gcDB.AddInParameter(loDCmd, "Icchargeon", DbType.String, vCommoditySpecificParam.icchargeon);
                    gcDB.AddInParameter(loDCmd, "Iccomstampdetails", DbType.String, vCommoditySpecificParam.iccomstampdetails);

                }
                gcDB.ExecuteNonQuery(loDCmd);
                // Callers detect success by comparing the result to "Y". Any other text is an
                // error message from the catch block.
                Out_Msg = "Y";
                return Out_Msg;
            }
            catch (Exception ex)
            {
                Out_Msg = ex.Message;
            }
            finally
            {
                if ((loDCmd != null))
                    loDCmd.Dispose();
            }
            return Out_Msg;
        }

        #endregion Functional Methods
    }
}
