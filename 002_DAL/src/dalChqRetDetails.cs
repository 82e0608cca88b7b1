/*
 * Handles data access for returned-cheque records. It loads the inward cheque-return dashboard
 * through dalvezo.rel, builds SQL text for lookup lists and for the latest pending row of a box,
 * and writes or deletes CHQ_RETU_MST rows and flags a DPCHEQUE_SERIES row inside Oracle
 * transactions. The constructor sets up one ldclasslibrary object, chqRet; the read and write
 * methods use its gcConn connection and its error text. getChqRetDetails, SaveChqRetDetails and
 * UpdateBoxfillStatus each pass chqRet to DBConnection.Kill at the end, whether they succeed or
 * throw. The query-building methods only return strings and run nothing, and all company scoping
 * comes from CurrUserObj.FirmNumber.
 */
#region imports
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;
using Model;

using Oracle.ManagedDataAccess.Client;

#endregion

namespace DAL
{
    public partial class dalChqRetDetails
    {
        /// <summary>
        /// Database handle resolved by DBHelper for the current user at construction.
        /// </summary>
        Database dbTrnasaction;
        /// <summary>
        /// Last error text read from chqRet.gcErrormessage after the dashboard fetch; when
        /// ErrorHelper reports it as an error it becomes an exception.
        /// </summary>
        private string ErrorInfo;
        private modUser _currUserObj;
        /// <summary>
        /// Connection-carrying object shared by the database methods of an instance; it is set up
        /// once in the constructor and handed to DBConnection.Kill at the end of each call that
        /// uses it.
        /// </summary>
        Ldcommon.ldclasslibrary chqRet = null;
        public dalChqRetDetails(modUser vCurrUserObj)
        {
            
            // The user must be stored first, because both the Database lookup and the connection
            // setup below read CurrUserObj.
            CurrUserObj = vCurrUserObj;           
            dbTrnasaction = DBHelper.GetDatabase(CurrUserObj);
            chqRet = new Ldcommon.ldclasslibrary();
            string strABC = DBConnection.Initconnection(CurrUserObj, chqRet, "");

        }
        public modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }

        /// <summary>
        /// Returns the dashboard table from Chqbouncerequest, filtered either by a date range or by
        /// one filter value chosen through IndexSlcd; tnPreviousyear is passed through in both
        /// cases.
        /// </summary>
        public DataTable getChqRetDetails(modChqRetDetailsparam param)
        {
            // The option use is recorded in history before any data is read.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("RETU_CHEQUE_DETAILS", "Cheque Return- Inward Dashboard", 2271, "R", "", "", 0, true);
            DataTable dt = null;
            DateTime? FromDate = null;
            DateTime? ToDate = null;
            var ChqRet = new dalvezo.rel();
            
            try
            {
                // With the date check set, only the date range is sent and every text filter is
                // left empty.
                if (param.CheckedValue == true)
                {
                    FromDate = Convert.ToDateTime(param.FromDate);
                    ToDate = Convert.ToDateTime(param.ToDate);
                    dt = ChqRet.Chqbouncerequest(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), chqRet, 1, string.Empty, string.Empty, string.Empty, Convert.ToDouble(null), 0, string.Empty, string.Empty, -1, string.Empty, string.Empty, param.tnPreviousyear);
                }
                else if (param.CheckedValue == false)
                {
                    // Without the date check, Convert.ToDateTime on a null gives DateTime.MinValue
                    // for both bounds. IndexSlcd then decides which single argument receives
                    // AllFilter, and the others get empty strings, 0 or -1.
                    FromDate = null;
                    ToDate = null;
                    // Example: IndexSlcd 3 with AllFilter "1500" passes 1500.0 as the numeric
                    // argument, while non-numeric text there throws a FormatException. IndexSlcd 2
                    // passes a ready SQL fragment with single quotes doubled, so O'Neil becomes
                    // O''Neil.
                    dt = ChqRet.Chqbouncerequest(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), chqRet, 1, param.IndexSlcd == 0 ? param.AllFilter : string.Empty, param.IndexSlcd == 1 ? param.AllFilter : string.Empty, param.IndexSlcd == 2 ? "and VOUCHERTYPENAME like'%" + (param.AllFilter ?? string.Empty).Replace("'", "''") : string.Empty, param.IndexSlcd == 3 ? Convert.ToDouble(param.AllFilter) : Convert.ToDouble(null), 1, param.IndexSlcd == 4 ? param.AllFilter : string.Empty, param.IndexSlcd == 5 ? param.AllFilter : string.Empty, param.IndexSlcd == 6 ? Convert.ToDouble(param.AllFilter) : -1, string.Empty, param.IndexSlcd == 7 ? param.AllFilter : string.Empty, param.tnPreviousyear);
                }

                // The library reports failures through gcErrormessage rather than by throwing, so
                // the check runs after either branch.
                ErrorInfo = chqRet.gcErrormessage;
                if (ErrorHelper.HasError(ErrorInfo))
                    throw new Exception(ErrorInfo);

                return dt;
            }
            finally
            {
                DBConnection.Kill(chqRet);

            }
        }



        /// <summary>
        /// Builds, without running, the lookup of dismiss reason codes and names for the user's
        /// company.
        /// </summary>
        public string StatusQuery()
        {
            string statusQuery = string.Empty;
            statusQuery = "Select DISMISSREASONCODE CODE ,DISMISSREASONNAME NAME FROM DISMISSREASONMST WHERE COMPANYCODE='" + CurrUserObj.FirmNumber + "'";
            return statusQuery;
        }

        /// <summary>
        /// Builds the lookup of bounce reason short names and names for the user's company.
        /// </summary>
        public string ReasonMemoQuiry()
        {
            string reasonlist = string.Empty;

            reasonlist = "select BOUNCEREASONSHORTNAME CODE,BOUNCEREASONNAME NAME FROM BOUNCEREASONMST WHERE COMPANYCODE='" + CurrUserObj.FirmNumber + "'";

            return reasonlist;
        }

        /// <summary>
        /// Builds the query listing each distinct box number stored for the user's company.
        /// </summary>
        public string cBoxSeries()
        {
            string cBoxserise = string.Empty;
            cBoxserise = "select DISTINCT(BOXNO) FROM CHQ_RETU_MST WHERE COMPANYCODE='" + CurrUserObj.FirmNumber + "'";

            return cBoxserise;
        }
        /// <summary>
        /// Builds a query for the most recent pending (STATUS P) row of a box in series 0. Sorting
        /// happens in the inner query because Oracle assigns ROWNUM before ORDER BY at the same
        /// level, so ROWNUM=1 outside keeps the latest cheque date, with ties going to the highest
        /// amount.
        /// </summary>
        public string LastRowQuery(string cbox)
        {
            string lastrowquery = string.Empty;
            // Quotes are doubled because the box number is pasted into the SQL text; null becomes
            // an empty string.
            string safeBox = (cbox ?? string.Empty).Replace("'", "''");

            lastrowquery = "SELECT * FROM";
            lastrowquery += " (";
            lastrowquery += " SELECT VOUCHERNUMBER VOUCHNO,CHQDATE CHEQUEDATE,CHQNO,VOUCHERAMOUNT TRNAMT,BOXNO,PARTYCODE ACC,BOUNCEREASONCODE,FIRSTMESSAGE,SECONDMESSAGE,THIRDMESSAGE,FINALMESSAGE,FIRSTSELECTED,SECONDSELECTED,THIRDSELECTED,FINALSELECTED,CCLOSED";
            lastrowquery += " FROM CHQ_RETU_MST";
            lastrowquery = lastrowquery + " WHERE STATUS='P' AND BOXNO='" + safeBox + "' AND SERIES_NO ='0'";
            lastrowquery += " ORDER BY CHQDATE DESC,VOUCHERAMOUNT DESC";
            lastrowquery += " )";
            lastrowquery = lastrowquery + " WHERE ROWNUM=1 AND BOXNO='" + safeBox + "'";
            return lastrowquery;
        }
        /// <summary>
        /// Returns the query for the dismiss reason name stored under code D9. for the user's
        /// company.
        /// </summary>
        public string Defaultstatus1Query()
        {
            string Defaultstatus = string.Empty;
            Defaultstatus = "Select DISMISSREASONNAME from DISMISSREASONMST WHERE DISMISSREASONCODE='D9.' AND COMPANYCODE='" + CurrUserObj.FirmNumber + "'";
            return Defaultstatus;
        }

        /// <summary>
        /// Runs all writes in one transaction on chqRet.gcConn. State A or D merges every item of
        /// list, state M deletes the stored row for the first item's voucher, and any other state
        /// executes nothing yet still commits. The method either returns the success text or
        /// throws, and any exception rolls the transaction back.
        /// </summary>
        public string SaveChqRetDetails(List<modChqRetDetails> list,modChqRetDetailsparam param)
        {
            // The history text reads Approved for states A or D and Modified for every other
            // state.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("RETU_CHEQUE_DETAILS", "Saved Cheque Return" + (param.UserState == "A" || param.UserState == "D" ? " Approved" : " Modified") + " Details", 2271, "R", "", "", 0, true);
            string results = "False";
            var trans = (Oracle.ManagedDataAccess.Client.OracleTransaction)null;
            trans = chqRet.gcConn.BeginTransaction();
            var cmd_base = chqRet.gcConn.CreateCommand();
            cmd_base.CommandType = CommandType.Text;
            cmd_base.Transaction = trans;
            // Binding by name matters here: the MERGE uses CVOUCHERNUMBER, CCOMPANYCODE and the
            // other names more than once, and the parameters are added in a different order from
            // their order in the SQL.
            cmd_base.BindByName = true;
            int count = 0;
            try
            { 
                 if ((param.UserState== "A" || param.UserState== "D"))                    
                 {
                    foreach (var x in list)
                    {
                        string insquery = string.Empty;
                        // The MERGE is keyed on voucher number, company and series 0. A matching
                        // row is overwritten with the item's values; otherwise a new row is
                        // inserted with SERIES_NO 0, so saving the same voucher twice leaves one
                        // row.
                        insquery += " MERGE INTO CHQ_RETU_MST T USING DUAL ON (T.VOUCHER_NUMBER = :CVOUCHERNUMBER AND T.COMPANY_CODE = :CCOMPANYCODE AND T.SERIES_NO = '0')";
                        insquery += " WHEN MATCHED THEN UPDATE SET ACCOUNT_CODE = :CACCOUNTCODE, CHQ_DATE = :DCHEQUEDATE, BOXNO = :CBOXNO,";
                        insquery += " BOUNCE_REASON = :CREASON, FIRST_MESSAGE = :CFIRSTMESSAGE, SECOND_MESSAGE = :CSECONDMESSAGE, THIRD_MESSAGE = :CTHIRDMESSAGE, FINAL_MESSAGE = :CFINALMESSAGE,";
                        insquery += " FIRSTSELECTED = :FIRSTSELECTED, SECONDSELECTED = :SECONDSELECTED, THIRDSELECTED = :THIRDSELECTED, FINALSELECTED = :FINALSELECTED, CHQ_STATUS = :CSTATUS,";
                        insquery += " REMARK1 = :CREMARK1, REMARK2 = :CREMARK2, USERNAME = :USERNAME, MACHINE_IP = :CMACHINEIP, CHQ_NO = :CHEQUENO, AMOUNT = :NVOUCHERAMOUNT";
                        insquery += " WHEN NOT MATCHED THEN INSERT (COMPANY_CODE, ACCOUNT_CODE, VOUCHER_NUMBER, CHQ_DATE, BOXNO, BOUNCE_REASON, FIRST_MESSAGE, SECOND_MESSAGE, THIRD_MESSAGE, FINAL_MESSAGE,";
                        insquery += " FIRSTSELECTED, SECONDSELECTED, THIRDSELECTED, FINALSELECTED, CHQ_STATUS, REMARK1, REMARK2, USERNAME, MACHINE_IP, CHQ_NO, AMOUNT, SERIES_NO)";
                        insquery += " VALUES (:CCOMPANYCODE, :CACCOUNTCODE, :CVOUCHERNUMBER, :DCHEQUEDATE, :CBOXNO, :CREASON, :CFIRSTMESSAGE, :CSECONDMESSAGE, :CTHIRDMESSAGE, :CFINALMESSAGE,";
                        insquery += " :FIRSTSELECTED, :SECONDSELECTED, :THIRDSELECTED, :FINALSELECTED, :CSTATUS, :CREMARK1, :CREMARK2, :USERNAME, :CMACHINEIP, :CHEQUENO, :NVOUCHERAMOUNT, '0')";

                        // The command is reused for every item, so the previous item's parameters
                        // must be cleared before the next execution.
                        cmd_base.Parameters.Clear();
                        cmd_base.Parameters.Add("CVOUCHERNUMBER", ToDbValue(x.CVOUCHERNUMBER));
                        cmd_base.Parameters.Add("CCOMPANYCODE", ToDbValue(CurrUserObj.FirmNumber));
                        cmd_base.Parameters.Add("CACCOUNTCODE", ToDbValue(x.CACCOUNTCODE));
                        // Only the date part is kept; a null date converts to DateTime.MinValue
                        // rather than DBNull.
                        cmd_base.Parameters.Add("DCHEQUEDATE", Convert.ToDateTime(x.DCHEQUEDATE).Date);
                        cmd_base.Parameters.Add("CBOXNO", ToDbValue(x.CBOXNO));
                        cmd_base.Parameters.Add("CREASON", ToDbValue(x.CREASON));
                        cmd_base.Parameters.Add("CFIRSTMESSAGE", ToDbValue(x.CFIRSTMESSAGE));
                        cmd_base.Parameters.Add("CSECONDMESSAGE", ToDbValue(x.CSECONDMESSAGE));
                        cmd_base.Parameters.Add("CTHIRDMESSAGE", ToDbValue(x.CTHIRDMESSAGE));
                        cmd_base.Parameters.Add("CFINALMESSAGE", ToDbValue(x.CFINALMESSAGE));
                        cmd_base.Parameters.Add("FIRSTSELECTED", ToDbValue(x.FirstSelected));
                        cmd_base.Parameters.Add("SECONDSELECTED", ToDbValue(x.SecondSelected));
                        cmd_base.Parameters.Add("THIRDSELECTED", ToDbValue(x.ThirdSelected));
                        cmd_base.Parameters.Add("FINALSELECTED", ToDbValue(x.FinalSelected));
                        cmd_base.Parameters.Add("CSTATUS", ToDbValue(x.CSTATUS));
                        cmd_base.Parameters.Add("CREMARK1", ToDbValue(x.CREMARK1));
                        cmd_base.Parameters.Add("CREMARK2", ToDbValue(x.CREMARK2));
                        cmd_base.Parameters.Add("USERNAME", ToDbValue(CurrUserObj.UserName));
                        cmd_base.Parameters.Add("CMACHINEIP", ToDbValue(x.CMACHINEIP));
                        cmd_base.Parameters.Add("CHEQUENO", ToDbValue(x.CHEQUENO));
                        // The amount bypasses ToDbValue, so it stays numeric; only null becomes
                        // DBNull.
                        cmd_base.Parameters.Add("NVOUCHERAMOUNT", (object)x.NVOUCHERAMOUNT ?? DBNull.Value);

                        cmd_base.CommandText = insquery;
                        cmd_base.ExecuteNonQuery();

                    }
                }
               
                // Only list[0] is used. An empty list throws inside the try and is rolled back
                // like any other failure.
                if ((param.UserState == "M"))
                {
                    string upquery = string.Empty;
                    upquery += "SELECT COUNT(*) FROM CHQ_RETU_MST WHERE SERIES_NO = '0' AND VOUCHER_NUMBER = :CVOUCHERNUMBER AND COMPANY_CODE = :CCOMPANYCODE";

                    cmd_base.Parameters.Clear();
                    cmd_base.Parameters.Add("CVOUCHERNUMBER", ToDbValue(list[0].CVOUCHERNUMBER));
                    cmd_base.Parameters.Add("CCOMPANYCODE", ToDbValue(CurrUserObj.FirmNumber));

                    cmd_base.CommandText = upquery;
                    count = Convert.ToInt32(cmd_base.ExecuteScalar());
                    // The delete runs only when exactly one row matches; zero or several matches
                    // throw, which rolls the transaction back.
                    if (count == 1)
                    {
                        upquery = string.Empty;
                        upquery += "DELETE FROM CHQ_RETU_MST";
                        upquery += " WHERE SERIES_NO = '0' AND VOUCHER_NUMBER = :CVOUCHERNUMBER AND COMPANY_CODE = :CCOMPANYCODE";

                        cmd_base.CommandText = upquery;
                        int rowQty = cmd_base.ExecuteNonQuery();
                    }
                    else
                        throw new Exception("Multiple records get affected please try again later");

                }               
                trans.Commit();
                cmd_base.Dispose();
                cmd_base = null;
                results = "Data saved successfully";
            }
            catch (Exception ex)
            {
                // Oracle errors (messages starting ORA-) are replaced by a generic save message;
                // other messages are rethrown as a new Exception with the same text.
                trans.Rollback();
                if (ex.Message.StartsWith("ORA-"))
                {
                    throw new System.Exception("Error during Save");
                }
                throw new System.Exception(ex.Message);
            }

            finally
            {
                DBConnection.Kill(chqRet);


            }

            return results;
        }


        /// <summary>
        /// Sets CHQ_STATUS to 2 on the DPCHEQUE_SERIES row whose START_NO equals boxseries for the
        /// user's company. It does so only when the row is active (null counts as T), still at
        /// status 0, and not partly used (null counts as F). A call that matches no row still
        /// commits and returns the success text.
        /// </summary>
        public string UpdateBoxfillStatus(string boxseries)
        {
            var results = "False";
            var trans = (Oracle.ManagedDataAccess.Client.OracleTransaction)null;
            trans = chqRet.gcConn.BeginTransaction();
            var cmd_base = chqRet.gcConn.CreateCommand();
            cmd_base.CommandType = CommandType.Text;
            cmd_base.Transaction = trans;
            cmd_base.BindByName = true;
            try
            {
                string upquery = string.Empty;
                upquery += " UPDATE CDSLDP.DPCHEQUE_SERIES";
                upquery += " SET CHQ_STATUS ='2'";
                upquery += " WHERE START_NO = :START_NO AND COMPANY_CODE = :COMPANY_CODE";

                upquery += " AND NVL(isactive, 'T') = 'T'";
                upquery += " AND CHQ_STATUS='0'";
                upquery += " AND NVL(PARTLY_USAGE, 'F') = 'F'";
                cmd_base.Parameters.Add("START_NO", ToDbValue(boxseries));
                cmd_base.Parameters.Add("COMPANY_CODE", ToDbValue(CurrUserObj.FirmNumber));
                cmd_base.CommandText = upquery;
                int  rowQty = cmd_base.ExecuteNonQuery();               
                trans.Commit();
                cmd_base.Dispose();
                cmd_base = null;
                results = "Data saved successfully";
            }
            catch (Exception ex)
            {
                trans.Rollback();
                if (ex.Message.StartsWith("ORA-"))
                {
                    throw new System.Exception("Error during Save");
                }
                throw new System.Exception(ex.Message);
            }

            finally
            {
                DBConnection.Kill(chqRet);


            }

            return results;
        }

        /// <summary>
        /// Turns any value into its string form for binding; null or empty text becomes DBNull. For
        /// example, 0 becomes "0" and "" becomes DBNull, so numeric fields passed through here are
        /// sent as text.
        /// </summary>
        private static object ToDbValue(object value)
        {
            string text = Convert.ToString(value);
            return string.IsNullOrEmpty(text) ? (object)DBNull.Value : text;
        }
        }
    }
