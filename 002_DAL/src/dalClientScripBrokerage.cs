/*
 * Reads and saves client-and-scrip brokerage records. The view method builds a select over
 * blm_main, joined to the client, scrip, firm and commodity tables, and runs it with two cursor
 * parameters. When rows come back, it adds a table with the lowest and highest vano for the first
 * row's values. The update method writes a history entry through OptionHistory and then passes the
 * record to the stored procedure ioproup03. Both methods use the shared CurrUserObj and db. The
 * view method opens its connection before building the query and always releases it in finally.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;


namespace DAL
{
    public partial class dalClientScripBrokerage
    {


     
          


        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; for example
        /// O'Neil becomes O''Neil, and null is returned unchanged.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// There are three query shapes: a null vRecordnumber lists records through
        /// DBHelper.QueryCreator, a value with SearchRecord true filters by owner and scrip code,
        /// and any other value returns rows whose vano is greater than vRecordnumber.
        /// </summary>
        public DataSet GetClientScripBrokerageView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode, string lcScripCode)
        {
            DataSet MyDataSet = new DataSet();
            DataTable MyTable = new DataTable();
            Ldcommon.ldclasslibrary liblocal = new Ldcommon.ldclasslibrary();
            // The connection opened here is released by DBConnection.Kill in finally, even when
            // building or running the query throws.
            DBConnection.Initconnection(CurrUserObj, liblocal, "");


            System.Data.Common.DbCommand cmdselect = null;
            string lcQuery = string.Empty;

            try
            {
                // The out parameter has to be assigned before the method returns, and nothing
                // later changes it, so callers always get 0.
                Count = 0;
                // REF joins the trimmed client code, the date as DD/MM/YYYY, the scrip code and
                // vano with colons; client C1, scrip S2 and vano 7 give C1:dd/mm/yyyy:S2:7.
                lcQuery = "select trim(blm_main.icclientcode) || ':' || trim(to_char(blm_main.vadate,'DD/MM/YYYY')) || ':' || trim(blm_main.cbmscripcode) || ':' || trim(blm_main.vano) AS REF ";
                lcQuery += " ,blm_main.icclientcode ,scm.clientname as icclientname ,blm_main.cbmscripcode ,bsm.scripname as icscripname,to_char(blm_main.vadate,'DD/MM/YYYY') as vadate , blm_main.vano,Blm_main.icfirmnumber ";
                lcQuery += " ,Blm_main.livaperc ,Blm_main.cbmnetbrokperc ,Blm_main.cbmcabroklunit ,Blm_main.cbmbroklunit";

                if (vRecordnumber == null)
                {
                    // This REF expression puts the current firm number in front of the same four
                    // parts.
                    lcQuery += " , '" + CurrUserObj.FirmNumber + "' || ':'   || trim(blm_main.icclientcode) || ':' || trim(to_char(blm_main.vadate,'DD/MM/YYYY')) || ':' || trim(blm_main.cbmscripcode) || ':' || trim(blm_main.vano) AS REF ";
                    lcQuery += " ,cmm.icname as firmName  ";
                    lcQuery += "  , blm_main.IIMSOwnerCode,oth.name as IIMSOwnerName, blm_main.IIMSScripCode,scd.SCRIPNAME as IIMSScripName ";
                    // Whatever text Loginoperatorfilter returns is placed inside the select list,
                    // just before the from clause.
                    lcQuery += liblocal.Loginoperatorfilter("blm_main", "blm_main", 1, true);
                    lcQuery += "  from blm_main ";
                    lcQuery += "  join scm on scm.ICCLIENTCODE=blm_main.icclientcode ";
                    lcQuery += "  join bsm on bsm.CBMSCRIPCODE=blm_main.CBMSCRIPCODE ";
                    lcQuery += "  join CMM on CMM.ICFIRMNUMBER=blm_main.ICFIRMNUMBER ";
                    // Left joins keep records that have no matching owner or commodity scrip; in
                    // those rows the name columns come back null.
                    lcQuery += "  left outer join other_commodity_Tbl oth on oth.code=blm_main.IIMSOwnerCode ";
                    lcQuery += "  left outer join SCRIP_COMMODITY_DETAILS scd on scd.SCRIP_CODE= blm_main.IIMSScripCode ";

                    // With AllRecords true, no deleted_status condition is added here, so deleted
                    // rows are included.
                    if (!AllRecords)
                    {
                        lcQuery += " where   blm_main.deleted_status=false ";
                    }

                    // Str[0] holds the query built so far and Str[1] a where clause limited to
                    // undeleted rows of the current firm, plus the operator filter; QueryCreator
                    // combines the two into the final text.
                    string[] Str = new string[2];
                    Str[0] = lcQuery;
                    Str[1] = " where  blm_main.deleted_status=false  and blm_main.Icfirmnumber='" + CurrUserObj.FirmNumber + "' " + liblocal.Loginoperatorfilter("blm_main", "blm_main", 1, true);
                    lcQuery = DBHelper.QueryCreator(Str);
                }
                else
                {
                    //********Search Mode************
                    if (SearchRecord == true)
                    {
                        lcQuery += " , '" + CurrUserObj.FirmNumber + "' || ':'   || trim(blm_main.icclientcode) || ':' || trim(to_char(blm_main.vadate,'DD/MM/YYYY')) || ':' || trim(blm_main.cbmscripcode) || ':' || trim(blm_main.vano) AS REF ";
                        lcQuery += " ,cmm.icname as firmName  ";
                        lcQuery += "  , blm_main.IIMSOwnerCode,oth.name as IIMSOwnerName, blm_main.IIMSScripCode,scd.SCRIPNAME as IIMSScripName ";
                        lcQuery += liblocal.Loginoperatorfilter("blm_main", "blm_main", 1, true);
                        lcQuery += "  from blm_main ";
                        lcQuery += "  join scm on scm.ICCLIENTCODE=blm_main.icclientcode ";
                        lcQuery += "  join bsm on bsm.CBMSCRIPCODE=blm_main.CBMSCRIPCODE ";
                        lcQuery += "  join CMM on CMM.ICFIRMNUMBER=blm_main.ICFIRMNUMBER ";
                        lcQuery += "  left outer join other_commodity_Tbl oth on oth.code=blm_main.IIMSOwnerCode ";
                        lcQuery += "  left outer join SCRIP_COMMODITY_DETAILS scd on scd.SCRIP_CODE= blm_main.IIMSScripCode ";
                        // The non-short-circuit & evaluates both Trim calls, so a null in either
                        // argument throws; the filter is added only when both codes are non-empty,
                        // and otherwise the search returns every joined row.
                        if (lcOownCode.Trim() != string.Empty & lcScripCode.Trim() != string.Empty)
                        {



                            // Both codes go through SqlText before they are wrapped in quotes.
                            lcQuery += " where   blm_main.deleted_status=false And blm_main.IIMSOwnerCode = '" + SqlText(lcOownCode) + "' And blm_main.IIMSScripCode ='" + SqlText(lcScripCode) + "' ";
                        }

                    }
                    else
                    {

                        lcQuery += " , '" + CurrUserObj.FirmNumber + "' || ':'  || trim(blm_main.icclientcode) || ':' || trim(to_char(blm_main.vadate,'DD/MM/YYYY')) || ':' || trim(blm_main.cbmscripcode) || ':' || trim(blm_main.vano) AS REF ";
                        lcQuery += " ,cmm.icname as firmName  ";
                        lcQuery += "  , blm_main.IIMSOwnerCode,oth.name as IIMSOwnerName, blm_main.IIMSScripCode,scd.SCRIPNAME as IIMSScripName ";
                        lcQuery += "  from blm_main ";
                        lcQuery += "  join scm on scm.ICCLIENTCODE=blm_main.icclientcode ";
                        lcQuery += "  join bsm on bsm.CBMSCRIPCODE=blm_main.CBMSCRIPCODE ";
                        lcQuery += "  join CMM on CMM.ICFIRMNUMBER=blm_main.ICFIRMNUMBER ";
                        lcQuery += "  left outer join other_commodity_Tbl oth on oth.code=blm_main.IIMSOwnerCode ";
                        lcQuery += "  left outer join SCRIP_COMMODITY_DETAILS scd on scd.SCRIP_CODE= blm_main.IIMSScripCode ";
                        lcQuery += liblocal.Loginoperatorfilter("blm_main", "blm_main", 1, true);
                        // vRecordnumber is concatenated as a number, so 12 gives "where
                        // blm_main.vano >12"; in this branch the operator filter comes after the
                        // joins.
                        lcQuery += " where   blm_main.vano >" + vRecordnumber + " ";

                    }

                }
                //********Query Run for View cursor************
                cmdselect = db.GetSqlStringCommand(lcQuery);
                // The two cursor parameters are attached before execution, and ExecuteDataSet
                // fills MyDataSet from the command.
                DBHelper.AddCursor(ref cmdselect, "OutCursor1");
                DBHelper.AddCursor(ref cmdselect, "OutCursor2");

                MyDataSet = db.ExecuteDataSet(cmdselect);

                // The bounds query runs only when the first table has rows; for an empty result,
                // the data set is returned without the extra table.
                if (MyDataSet.Tables[0].Rows.Count > 0)
                {
                    lcQuery = " select min(blm_main.vano) as first " ;
                    lcQuery += ", max(blm_main.vano) as last" ;
                    lcQuery += "  from blm_main";
                    lcQuery = lcQuery + " where   blm_main.deleted_status=false  and blm_main.Icfirmnumber='" + CurrUserObj.FirmNumber + "' ";
                    // The values are taken from positions 0 and 2 of the first row, converted to
                    // strings and quoted through SqlText.
                    lcQuery = lcQuery + " and blm_main.icclientcode='" + SqlText(Convert.ToString(MyDataSet.Tables[0].Rows[0][0])) + "' ";
                    lcQuery = lcQuery + " and blm_main.cbmscripcode='" + SqlText(Convert.ToString(MyDataSet.Tables[0].Rows[0][2])) + "' ";

                    // The query returns the min and max vano among undeleted rows of that firm,
                    // client and scrip; for vanos 3, 7 and 9 it gives first 3 and last 9, and the
                    // result becomes a further table of MyDataSet.
                    MyTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuery, true);
                    MyDataSet.Tables.Add(MyTable);
                }
            }
            finally
            {
                if (cmdselect != null)
                        cmdselect.Dispose();
                // Kill runs whether or not an exception was raised.
                DBConnection.Kill(liblocal);
            }

            return MyDataSet;
        }




       
        /// <summary>
        /// Returns an empty string on success and the exception message on failure, so callers
        /// check the returned text instead of catching exceptions.
        /// </summary>
        public string GetClientScripBrokerageUpdate(ClientScripBrokerageParam vClientScripBrokerageParam, string UserAction)
        {

            string lcErrorMsg = null;
            System.Data.Common.DbCommand cmInsert = null;
            try
            {
                // The non-short-circuit | compares all three action names; any other action skips
                // both the history entry and building the command.
                if (UserAction == "AddMode" | UserAction == "EditMode" | UserAction == "DeleteMode")
                {
                    string lcinparameter = null;
                    // For client C1 and scrip S2 in EditMode, the log text is
                    // "Client=C1,Scrip=S2,Status=Record Modified".
                    lcinparameter = "Client=" + vClientScripBrokerageParam.icclientcode + ",Scrip=" + vClientScripBrokerageParam.icscripcode ;
                    lcinparameter = lcinparameter + ",Status=" + ((UserAction == "AddMode") ? "New Record Added" : (UserAction == "EditMode") ? "Record Modified" : "Record Deleted") + "" ;
                    string lccalledfrom = "CommonLog";
                    int lnManualnumber = 17;
                    // The history entry is written before the procedure runs, so a procedure that
                    // fails still leaves its log entry.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(lccalledfrom, lcinparameter, lnManualnumber, "User Defined", "", "", 0, true);

                    // The parameter names must match the procedure's own; the action sent to it
                    // comes from icuseraction, not from UserAction.
                    cmInsert = db.GetStoredProcCommand("ioproup03");
                    db.AddInParameter(cmInsert, "varsicfirmnumber", System.Data.DbType.String, vClientScripBrokerageParam.icfirmnumber);
                    db.AddInParameter(cmInsert, "varsicfinancialyear", System.Data.DbType.String, vClientScripBrokerageParam.icfinancialyear);
                    db.AddInParameter(cmInsert, "varsicuseraction", System.Data.DbType.String, vClientScripBrokerageParam.icuseraction);
                    db.AddInParameter(cmInsert, "varsiccode", System.Data.DbType.String, vClientScripBrokerageParam.icclientcode);
                    db.AddInParameter(cmInsert, "varsicscripcode", System.Data.DbType.String, vClientScripBrokerageParam.icscripcode);
                    db.AddInParameter(cmInsert, "varsicdescription", System.Data.DbType.String, vClientScripBrokerageParam.icdescription);
                    db.AddInParameter(cmInsert, "varsicbrokdetail", System.Data.DbType.String, vClientScripBrokerageParam.icbrokdetail);
                   
                }
                int liRowAffected = db.ExecuteNonQuery(cmInsert);
                // The empty string marks success once ExecuteNonQuery has completed without
                // throwing.
                lcErrorMsg = "" ;

                return lcErrorMsg;
            }
            catch (Exception ex)
            {
                // The message is returned by the final return statement, after finally has
                // disposed the command.
                lcErrorMsg = ex.Message;
            }
            finally
            {
                if (cmInsert != null) cmInsert.Dispose();
            }

            return lcErrorMsg;
        }

      }
}
