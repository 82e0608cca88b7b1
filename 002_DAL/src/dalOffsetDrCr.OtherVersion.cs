/*
 * Runs offset debit/credit processing, bulk voucher actions and brokerage updates for the current
 * user's firm and financial year. Most methods work through Enterprise Library stored-procedure
 * commands. Each public method writes an option-history entry through dalLDClassLibrary, then
 * either builds a DbCommand from the current user and a parameter model or delegates to another
 * component. The constructor initializes the shared lskillobj through DBConnection.Initconnection.
 * SebiMtfOffsetdrcr passes lskillobj to DBConnection.Kill when it finishes, and only
 * NilBrokerage's first branch initializes it again. ExecYearSpanreverse, SPBulkVouchDel and
 * NilBrokerage return an exception's message as their string result, while Offsetdrcrexepr and
 * SebiMtfOffsetdrcr throw.
 */
using System;
using System.Data.Common;
using System.Data;
using Ldcommon;
using A = dictionaryencryption.dictionaryencryption;
using DAL;
using Model;
using DBHelper = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory;
using db = DAL.DBAccBase;

namespace DAL
{
    /// <summary>
    /// Holds one user context for its lifetime; mDB is not set in the constructor but reassigned at
    /// the start of each stored-procedure method.
    /// </summary>
    public class dalOffsetDrCr : DalDispose
    {
        #region "VARIABLE DECLARATION"
        /// <summary>
        /// Database resolved for CurrUserObj at the start of each stored-procedure method, so it
        /// holds the most recent lookup.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database mDB;
        private Model.modUser mCurrUserObj;
        /// <summary>
        /// Shared ldclasslibrary created and initialized in the constructor; SebiMtfOffsetdrcr and
        /// NilBrokerage pass it to other components and then read its gcErrormessage to detect
        /// failure.
        /// </summary>
        ldclasslibrary lskillobj = null;
        #endregion
        /// <summary>
        /// CurrUserObj is assigned before Initconnection because that call reads it; the returned
        /// error text is kept only in a local.
        /// </summary>
        public dalOffsetDrCr(Model.modUser vCurrUserObj)
        {
            lskillobj = new ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            string tcErrormsg  = DBConnection.Initconnection(CurrUserObj, lskillobj, "");
        }

        #region "PROPERTY DECLARATION"
        /// <summary>
        /// Private accessor over mCurrUserObj; only the constructor sets it.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return this.mCurrUserObj; }
            set { this.mCurrUserObj = value; }
        }
        #endregion

        /// <summary>
        /// Logs option history, runs one stored procedure with firm, financial year, exchange,
        /// group, VALLAN, two dates, series, offset account, file path and name and four narration
        /// lines, and returns the procedure's output parameter text. On an exception the message is
        /// returned instead, so a caller cannot tell result text from an error by type. If the
        /// output parameter comes back as DBNull, the as-cast yields null.
        /// </summary>
        public string ExecYearSpanreverse(Model.OffDeCrExeParm vGetOffDeCrExeParm, string FilePath, string EXCHCODE, string GROUPNAME, string GROUPCODE, int VALLAN, string FileName)
        {            
            string lcResult = null;
            // Resolved outside the try, so a failure here throws to the caller instead of being
            // returned as a message.
            mDB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbComm = null;           
            try
            {
                dalLDClassLibrary lskillobjdl = new dalLDClassLibrary(CurrUserObj);
                // The history text appends EXCHCODE, a space and VALLAN; for example, an exchange
                // code X and VALLAN 3 end it with "X 3". The entry is written before the procedure
                // runs, so it exists even if the procedure fails.
                lskillobjdl.OptionHistory(A.D("G2xJSkpKTE9MRE9MVEI="), A.D("G0dUXU1YRF1NWV5NXEd3BF9XQEx4RV1bFkpKSkZKTE9MRE9MVBceeFZcV0ZdV0ZQVwgHFkpKSlteRnBbQ1pfXVsbXkNQXVpeF09XXApGek1ZXVpDWFsWa3hAUVZTVxdNWFpdXV5DXQn8xsoZH3hJVUZZRURbQhg8X0BbSHgYeFdcEUlTVVcWflpDVQcuFQdkF2RwcAcYx7DHqB9DVV1ZUF1aXUYfDh8YSF5HTVcYUlBNWldATEdTQ18fGh8HpMzYohpDXEteRh8YS15DVRgYV19RXB9IX0NOUkJTGEtcR1gYVlNVQhhbUUlDWEpHVUJdGFRBWBgfGUhQS0JKR14YVlNVQhhbUUlDWEpHVUIYGFlaX0wYS0hRXBhnYxgfCkdcVl5AGBhZXUpbR2pWXVcYSVlDVR9IS0pLTk1MT0xLTxgYQF9OSxgYV0pJT15GWV1GGFNGTEVLU0ZfSh8Ix7LUwh4fl+LJsNCq4rW10aHG9JQXw7Loz8I=") + Convert.ToString(EXCHCODE) + " " + Convert.ToString(VALLAN), 2429, A.D("G11BTRcURFdbWkxaXFdlXlxRTkBAXUteWkZZSiJ2dHAXSV9STkcfX1BDQVROFUZGRhQzSlhPSFNdXkAXZW0eFBQWF11EVklURVkWUVpTSl1CS1pHCywwSCoYRkdAWEdDX0cY"), EXCHCODE, GROUPCODE, VALLAN, true, 1);
                
                dbComm = mDB.GetStoredProcCommand(A.D("G0dUXU1YRF1NWV5NXEdnU1VdQ0BdXUZTClRJU1RMXXFAXENTWUZQRjxQWVhAUF0n9+jLCxtQUVZSTRAaQ0Zb"));
                mDB.AddInParameter(dbComm, A.D("G0lUWghJWVcgUk1UXFhLU1I="), DbType.String, CurrUserObj.FirmNumber);
                mDB.AddInParameter(dbComm, A.D("G3hSRgg9WUVUSl5DRUk="), DbType.String, CurrUserObj.FinancialYear);
                mDB.AddInParameter(dbComm, A.D("G0dUXU1YRF1NWV5NXEdLVA=="), DbType.String, EXCHCODE);
                mDB.AddInParameter(dbComm, A.D("G0dUXU1YRF1NWV5NXEdAVl9aQ01c"), DbType.String, GROUPNAME);
                mDB.AddInParameter(dbComm, A.D("G0dUXU1YRF1NWV5NXEdeUVk="), DbType.String, GROUPCODE);
                mDB.AddInParameter(dbComm, A.D("G0dXXENQXVkgV1BDQ1lSTQ=="), DbType.Int32, VALLAN);
                mDB.AddInParameter(dbComm, A.D("G352cl1cWEBDWVdDU11DCxdwfWEabA=="), DbType.String, vGetOffDeCrExeParm.IDSECOFFSETDATE);
                mDB.AddInParameter(dbComm, A.D("G352cl1cWEBDWVdDU11DCxdjSXUX"), DbType.String, vGetOffDeCrExeParm.IDOFFSETDATE);
                mDB.AddInParameter(dbComm, A.D("G0JNXkBWUldHTR1bUU9DVg=="), DbType.String, vGetOffDeCrExeParm.ICSERIES);
                mDB.AddInParameter(dbComm, A.D("G35ETFdXW0BSRUEgV0BDVF1HH0BbQlZF"), DbType.String, vGetOffDeCrExeParm.ICOFFSETACCOUNT);
                mDB.AddInParameter(dbComm, A.D("G15NSUlXFkZeSlcXUU9bWldST0Q="), DbType.String, FilePath);
                mDB.AddInParameter(dbComm, A.D("G15NSUlXFkZeSlcXQ0BQWw=="), DbType.String, FileName);
                mDB.AddInParameter(dbComm, A.D("G0FdX15XUkd0XEpYSB1IUVEZRkZaRVk="), DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE1);
                mDB.AddInParameter(dbComm, A.D("G0FdX15XUkd0XEpYSB1IUVEZR11JQ1E="), DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE2);
                mDB.AddInParameter(dbComm, A.D("G0FdX15XUkd0XEpYSB1IUVEZW1ZPXFV="), DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE3);
                mDB.AddInParameter(dbComm, A.D("G0FdX15XUkd0XEpYSB1IUVEZTkNSQEVf"), DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE4);
                // Size 4000 bounds the returned text; output parameters are filled only once
                // ExecuteNonQuery completes, which is why the read comes after it.
                mDB.AddOutParameter(dbComm, A.D("G1lcVUZDWVRbcVRKWlxYQE9a"), DbType.String, 4000);
                // The affected-row count is not used; the result comes solely from the output
                // parameter.
                int vRecAff = mDB.ExecuteNonQuery(dbComm);
                lcResult = mDB.GetParameterValue(dbComm, A.D("G1lcVUZDWVRbcVRKWlxYQE9a")) as string;

            }
            catch (Exception Excp)
            {
                lcResult = Excp.Message;
            }
            finally
            {
                // dbComm is still null if the failure occurred before GetStoredProcCommand, so the
                // check avoids a null dereference.
                if (dbComm != null)
                {
                    dbComm.Dispose();
                }
            }
            return lcResult;
        }
        /// <summary>
        /// Does not touch mDB. It logs history with the series, then hands the model's dates,
        /// series, tag, exchange, narration lines, offset account and product fields to
        /// cashjournal.SebiMtfOffsetdrcr, together with lskillobj and bllBase.getDownloadPath(),
        /// returning its table and output file name. There is no catch, so every exception reaches
        /// the caller.
        /// </summary>
        public DataTable SebiMtfOffsetdrcr(Model.OffDeCrExeParm Param, out string tcOutputfile)
        {
            DataTable dtSpanDaywise = null;
            try
            {
                dalLDClassLibrary lskillobjdl = new dalLDClassLibrary(CurrUserObj);
                // The empty string and 0 occupy the slots where ExecYearSpanreverse passes
                // GROUPCODE and VALLAN.
                lskillobjdl.OptionHistory(A.D("G2xJSkpKTE9MRE9MVEI="), A.D("G0dUXU1YRF1NWV5NXEdqWV9NHlVKRVJURhM7RTslX0tUNlBUYAcHFkpKSlteRnBbQ1pfXVsbXkNQXVpeF09cWkxdHk9QW0BVFn5TWAlsenw9WGN/PMittMDNrtOn0qfQot2W") + Convert.ToString(Param.ICSERIES), 1486, A.D("G11BTRcURFdbWkxaXFdlXlxRTkBAXUteWkZZSiJ2dHAXSV9STkcfX1BDQVROFUZGRhQzSlhPSFNdXkAXZW0eFBQWF11EVklURVkWUVpTSl1CS1pHCywwSCoYRkdAWEdDX0cY"), Param.ICFIRSTEXCHANGE, "", 0, true, 1);
                cashandjournal.cashjournal cashObj = new cashandjournal.cashjournal();
                    // lskillobj is the instance whose gcErrormessage is checked afterwards; the
                    // trailing argument is a separate, newly created ldclasslibrary.
                    dtSpanDaywise = cashObj.SebiMtfOffsetdrcr(Param.tdTransactiondate, Param.tdEnddate,
                        lskillobj, 0, bllBase.getDownloadPath(),
                       Param.ICSERIES, Param.ICSERIESTAG, Param.ICFIRSTEXCHANGE,
                       Param.ICNARRATIONLINE1, Param.ICNARRATIONLINE2, Param.ICNARRATIONLINE3, Param.ICNARRATIONLINE4,
                       Param.ICOFFSETACCOUNT, out tcOutputfile, Param.INPRODUCTCODE, Param.TCPRODUCTTYPE, A.D("G3xweVRted0596k9ZXH/E0MS4U0dTRQ=="), new Ldcommon.ldclasslibrary());
                    // Failure reported through gcErrormessage is turned into an exception here, so
                    // callers see errors only as throws.
                    string tcErrormsg = lskillobj.gcErrormessage;
                    if (ErrorHelper.HasError(tcErrormsg))
                    {
                        throw new Exception(tcErrormsg);
                    }
                return dtSpanDaywise;
            }
            finally
            {
                // Runs on both return and throw, so every call hands the constructor's connection
                // to Kill; afterwards only NilBrokerage's first branch calls Initconnection again.
                DBConnection.Kill(lskillobj);
            }
        }
        /// <summary>
        /// Picks one of two stored procedures by comparing OPTIONTYP with one fixed value. Both
        /// receive firm, financial year, dates, first exchange, series, three Int32 options, offset
        /// account and narration lines. Only the first receives INPRODUCTCODE2 and
        /// inignoreexchange; only the second receives ICSECONDEXCHANGE, INPRODUCTSELECTION and
        /// inignoreinactiveclient. The method returns fixed success text or throws.
        /// </summary>
        public string Offsetdrcrexepr(Model.OffDeCrExeParm vGetOffDeCrExeParm)
        {
            string lcResult = null;
            mDB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbComm = null;            
            try
            {
                // Equals is called on OPTIONTYP, so a null value throws inside the try and reaches
                // the caller wrapped by the catch below.
                if (vGetOffDeCrExeParm.OPTIONTYP.Equals(A.D("G0tdbkZWUlcXW1FLQ1lXRlE=")))
                {            
                    dalLDClassLibrary lskillobjdl = new dalLDClassLibrary(CurrUserObj);
                    lskillobjdl.OptionHistory(A.D("G2xJSkpKTE9MRE9MVEI="), A.D("G0dUXU1YRF1NWV5NXEdnVFVSRx5QQlxAXF9UGFJNUEBEXFFNX0dHVgJ3U1tfHlVKRVJURhM0SkZMFBQWYQ==") + Convert.ToString(vGetOffDeCrExeParm.ICOFFSETACCOUNT), 1935, A.D("G11BTRcURFdbWkxaXFdlXlxRTkBAXUteWkZZSiJ2dHAXSV9STkcfX1BDQVROFUZGRhQzSlhPSFNdXkAXZW0eFBQWF11EVklURVkWUVpTSl1CS1pHCywwSCoYRkdAWEdDX0cY"), vGetOffDeCrExeParm.ICFIRSTEXCHANGE, "", 0, true, 1);
                    //fetch procedure
                    dbComm = mDB.GetStoredProcCommand(A.D("G0lUWghJWVcgRkBcQ1tnQVdaX0NeUE5ATEdBDBgfGFBHXUxMTEYdQFlRXx5RVFFARllAQFRbF15TVighSlBfUE5BRyBBXkBEWE5VTR0iWUMUOSRRVyVAXkBUY1Y4PU1XSFRcIWBleHE5FSslJD8gRiIhLR8aPz8/HiAWQltQUk1KXFFASmY4LSVQW15GTiJzT19TX0pLTFdbUF1RXF9oTUVGQV5CUFxLFFdeYUlDTVpBV0o="));
                    //declare stored procedure parameter
                    mDB.AddInParameter(dbComm, A.D("G0lUWghJWVcgUk1UXFhLU1I="), DbType.String, vGetOffDeCrExeParm.icfirmnumber);
                    // Financial year comes from CurrUserObj, while the firm number above comes
                    // from the model's icfirmnumber, unlike ExecYearSpanreverse, which uses
                    // CurrUserObj.FirmNumber.
                    mDB.AddInParameter(dbComm, A.D("G3hSRgg9WUVUSl5DRUk="), DbType.String, CurrUserObj.FinancialYear);
                    mDB.AddInParameter(dbComm, A.D("HV1bUU9YJURHU0E7XUA8WUdYSw=="), DbType.String, vGetOffDeCrExeParm.IDOFFSETDATE);
                    mDB.AddInParameter(dbComm, A.D("HVlaX0w7XUBFGzhdRD9aXEZCXUA="), DbType.String, vGetOffDeCrExeParm.IDOFFSETDATE);
                    mDB.AddInParameter(dbComm, A.D("G352cl1cWEBDWVdDU11DCxdwfWEabA=="), DbType.String, vGetOffDeCrExeParm.IDTRANSACTIONDATE);
                    mDB.AddInParameter(dbComm, A.D("GWVXVUtHVUcXRkBcQ1tnQVdaX0NeUE4="), DbType.String, vGetOffDeCrExeParm.ICFIRSTEXCHANGE);
                    // PadRight(5, ' ') extends shorter values with trailing spaces, so "AB"
                    // becomes "AB" followed by three spaces. Values of five or more characters
                    // pass unchanged, and a null ICSERIES throws inside the try. The else branch
                    // sends ICSERIES unpadded.
                    mDB.AddInParameter(dbComm, A.D("G0JNXkBWUldHTR1bUU9DVg=="), DbType.String, vGetOffDeCrExeParm.ICSERIES.PadRight(5, ' '));
                    mDB.AddInParameter(dbComm, A.D("GWVfXEZQUFhhQFdMTF9hVlNSWWk="), DbType.Int32, vGetOffDeCrExeParm.INONESIDECREDIT);
                    mDB.AddInParameter(dbComm, A.D("GWRbWllRWUhLVRFEWVtKTUgSPCs5OTgtPBpAWVtTbVpfV001"), DbType.Int32, vGetOffDeCrExeParm.INIGNOREBILLTOBILL);
                    mDB.AddInParameter(dbComm, A.D("GWxXWlpNQmlYWU1GRVhlXlE="), DbType.Int32, vGetOffDeCrExeParm.ININCLUDEMARGIN);
                    mDB.AddInParameter(dbComm, A.D("G352cVdUXVdYZ11HWllAGFZcV0Y="), DbType.String, vGetOffDeCrExeParm.ICOFFSETACCOUNT);
                    mDB.AddInParameter(dbComm, A.D("G0FdX15XUkd0XEpYSB1IUVEZRkZaRVk="), DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE1);
                    mDB.AddInParameter(dbComm, A.D("G0FdX15XUkd0XEpYSB1IUVEZR11JQ1E="), DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE2);
                    mDB.AddInParameter(dbComm, A.D("G0FdX15XUkd0XEpYSB1IUVEZW1ZPXFV="), DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE3);
                    mDB.AddInParameter(dbComm, A.D("G0FdX15XUkd0XEpYSB1IUVEZTkNSQEVf"), DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE4);
                    // This branch sends two product codes, INPRODUCTCODE and INPRODUCTCODE2,
                    // followed by inignoreexchange.
                    mDB.AddInParameter(dbComm, A.D("GVhdWkFURFqtMoqkR0tYUU0LGQ=="), DbType.Int32, vGetOffDeCrExeParm.INPRODUCTCODE);
                    mDB.AddInParameter(dbComm, A.D("GWhdWkFURFqtMoqkR0tYUU0LGZw="), DbType.Int32, vGetOffDeCrExeParm.INPRODUCTCODE2);
                    mDB.AddInParameter(dbComm, A.D("G3VCXkZWVkyvNo6g6ZTPE2xqdA=="), DbType.Int32, vGetOffDeCrExeParm.inignoreexchange);
                    
                    // The row count is discarded; finishing the branch without an exception is
                    // what leads to the success text below.
                    int vRecAff = mDB.ExecuteNonQuery(dbComm);
                }
                else
                {
                    // The history text ends with ICOFFSETACCOUNT, as in the first branch, but uses
                    // a different message and option number.
                    dalLDClassLibrary lskillobjdl = new dalLDClassLibrary(CurrUserObj);
                    lskillobjdl.OptionHistory(A.D("G2xJSkpKTE9MRE9MVEI="), A.D("G0dUXU1YRF1NWV5NXEdnVkFWQ1tfQ19+WVhcXz1fFUhfTU9cPxNdWUFdWlZlX1VRThQ7Y29mYT4dUFpdU24QCAsXSlhPSFNdXkAQUh4wW0BUTVlfRkhGGDETOyVVSBgYFl9HXVpHWWgXWUMfV0EeFBY=") + Convert.ToString(vGetOffDeCrExeParm.ICOFFSETACCOUNT), 1239, A.D("G11BTRcURFdbWkxaXFdlXlxRTkBAXUteWkZZSiJ2dHAXSV9STkcfX1BDQVROFUZGRhQzSlhPSFNdXkAXZW0eFBQWF11EVklURVkWUVpTSl1CS1pHCywwSCoYRkdAWEdDX0cY"), vGetOffDeCrExeParm.ICFIRSTEXCHANGE, "", 0, true, 1);

                    //fetch procedure
                    dbComm = mDB.GetStoredProcCommand(A.D("G0lUWghJWVcgUEpdS1xpSkRDWExMXllDEhwuIwsgUExeX0NP+L+1XkdBXEZRVw5ADRMpJBQWKxk5Iy0EKz8cAzE5N0EuLDImDg9PWGZBWUoKGBdCW0dgTEM4R1FCXlpQVVQaRkpCWEwfZ11XX0QREElZU1RNW1tLHRYiSUVfSkM="));
                    //declare stored procedure parameter
                    mDB.AddInParameter(dbComm, A.D("G0lUWghJWVcgUk1UXFhLU1I="), DbType.String, vGetOffDeCrExeParm.icfirmnumber);
                    mDB.AddInParameter(dbComm, A.D("G3hSRgg9WUVUSl5DRUk="), DbType.String, CurrUserObj.FinancialYear);
                    mDB.AddInParameter(dbComm, A.D("HV1bUU9YJURHU0E7XUA8WUdYSw=="), DbType.String, vGetOffDeCrExeParm.IDOFFSETDATE);
                    mDB.AddInParameter(dbComm, A.D("HVlaX0w7XUBFGzhdRD9aXEZCXUA="), DbType.String, vGetOffDeCrExeParm.IDSECOFFSETDATE);
                    mDB.AddInParameter(dbComm, A.D("G352cl1cWEBDWVdDU11DCxdwfWEabA=="), DbType.String, vGetOffDeCrExeParm.IDTRANSACTIONDATE);
                    mDB.AddInParameter(dbComm, A.D("GWVXVUtHVUcXRkBcQ1tnQVdaX0NeUE4="), DbType.String, vGetOffDeCrExeParm.ICFIRSTEXCHANGE);
                    // The second exchange is sent only from this branch.
                    mDB.AddInParameter(dbComm, A.D("GWVXVUtHVUcXRkBcQ1tnQVdaX0NeUE53bGRwYA=="), DbType.String, vGetOffDeCrExeParm.ICSECONDEXCHANGE);
                    mDB.AddInParameter(dbComm, A.D("G0JNXkBWUldHTR1bUU9DVg=="), DbType.String, vGetOffDeCrExeParm.ICSERIES);
                    mDB.AddInParameter(dbComm, A.D("GWVfXEZQUFhhQFdMTF9hVlNSWWk="), DbType.Int32, vGetOffDeCrExeParm.INONESIDECREDIT);
                    mDB.AddInParameter(dbComm, A.D("GWRbWllRWUhLVRFEWVtKTUgSPCs5OTgtPBpAWVtTbVpfV001"), DbType.Int32, vGetOffDeCrExeParm.INIGNOREBILLTOBILL);
                    mDB.AddInParameter(dbComm, A.D("GWxXWlpNQmlYWU1GRVhlXlE="), DbType.Int32, vGetOffDeCrExeParm.ININCLUDEMARGIN);
                    mDB.AddInParameter(dbComm, A.D("G352cVdUXVdYZ11HWllAGFZcV0Y="), DbType.String, vGetOffDeCrExeParm.ICOFFSETACCOUNT);
                    mDB.AddInParameter(dbComm, A.D("G0FdX15XUkd0XEpYSB1IUVEZRkZaRVk="), DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE1);
                    mDB.AddInParameter(dbComm, A.D("G0FdX15XUkd0XEpYSB1IUVEZR11JQ1E="), DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE2);
                    mDB.AddInParameter(dbComm, A.D("G0FdX15XUkd0XEpYSB1IUVEZW1ZPXFV="), DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE3);
                    mDB.AddInParameter(dbComm, A.D("G0FdX15XUkd0XEpYSB1IUVEZTkNSQEVf"), DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE4);
                    // INPRODUCTSELECTION, INPRODUCTCODE and inignoreinactiveclient are the Int32
                    // values specific to this branch's procedure.
                    mDB.AddInParameter(dbComm, A.D("GVhdWkFURFqtMoqkR0tYUU0LGWG5rikpYMqWvh7Mvkwev77HjqL5yeVHjqL5yeV2umE="), DbType.Int32, vGetOffDeCrExeParm.INPRODUCTSELECTION);

                    mDB.AddInParameter(dbComm, A.D("GVhdWkFURFqtMoqkR0tYUU0LGQ=="), DbType.Int32, vGetOffDeCrExeParm.INPRODUCTCODE);
                    mDB.AddInParameter(dbComm, A.D("G3VCXkZWVkyvNo6gqajB0qlCUllbWll7XUA="), DbType.Int32, vGetOffDeCrExeParm.inignoreinactiveclient);
                    
                    int vRecAff = mDB.ExecuteNonQuery(dbComm);
                }
                // Set after either branch, so this method's callers get either this fixed text or
                // an exception, never an error string.
                lcResult = A.D("E0RFRVRF");
            }
            catch (Exception Excp)
            {
                // The new exception is built from a fixed prefix plus the caught message only,
                // with no inner exception attached.
                throw new Exception(A.D("HUtYQ1wYQ1pMUF9JGDMYNzsYWE1bQltRWktIQQ==") + Excp.Message);
            }
            finally
            {
                // Disposes the command whichever branch ran; it stays null if the failure came
                // before GetStoredProcCommand.
                if (dbComm != null) dbComm.Dispose();
            }
            return (lcResult);
        }

       

        /// <summary>
        /// Acts on the range given by tcStarVou and tcEndVou using one of two stored procedures
        /// chosen by Option. Each procedure receives the current user's firm number and financial
        /// year, then the start and end values, and each branch logs its own history entry first.
        /// Returns fixed success text, or the exception message on failure.
        /// </summary>
        public string SPBulkVouchDel(string tcStarVou, string tcEndVou, string Option)
        {
            string lcResult = null;
            mDB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbComm = null;
            try
            {
                // Compared with ==, so Option must match exactly, including case.
                if (Option == A.D("HldTXQ=="))
                {
                    dalLDClassLibrary lskillobjdl = new dalLDClassLibrary(CurrUserObj);
                    lskillobjdl.OptionHistory(A.D("G2xJSkpKTE9MRE9MVEI="), A.D("G0dUXU1YRF1NWV5NXEdlVF9XH2FHX1NdQRNAXFFbPl00LAsLF1NbXUtaX0xfEEFqXEA9WGN+PUw3DgkZHzMsB0sqIC85HRUVH2YXRkpbTkRLFBIXG0NgUE9IXxgPCxlrRkZIflBeQBgXFVRbUl9LX19+cXgTFBY="), 1632, A.D("G11BTRcURFdbWkxaXFdlXlxRTkBAXUteWkZZSiJ2dHAXSV9STkcfX1BDQVROFUZGRhQzSlhPSFNdXkAXZW0eFBQWF11EVklURVkWUVpTSl1CS1pHCywwSCoYRkdAWEdDX0cY"), "", "", 0, true, 1);
                    dbComm = mDB.GetStoredProcCommand(A.D("G0lUWghJWVcgdlBYW1tfSCFiR1NVXkkPHRs0PyIUMzgdISgKF2NBQVBLTlolRF8kEEZBYlBEVF1DEiA3PEseLzIjERQCFBQlIB0eExUjSRY4Ii44D2NFUEkBCAsEEUBjW0VWTEVbf2FOXF1GWw=="));
                    //declare stored procedure parameter
                    mDB.AddInParameter(dbComm, A.D("G0lUWghJWVcgUk1UXFhLU1I="), DbType.String, CurrUserObj.FirmNumber);
                    mDB.AddInParameter(dbComm, A.D("G3hSRgg9WUVUSl5DRUk="), DbType.String, CurrUserObj.FinancialYear);
                    mDB.AddInParameter(dbComm, A.D("G1BYRQgFE0BeXVkLQk9LVhRXWUJdWnlcUEZaJEVARziA37uSwKDIj9+Ym9WM2ahKYkcjEQUWSxRhVkJTTg=="), DbType.String, tcStarVou);
                    mDB.AddInParameter(dbComm, A.D("G1BYRQgFE0BeXVkLQk9LVhRWU1tNX1JuZ3E="), DbType.String, tcEndVou);
                }
                else if (Option == A.D("HAcNHQ=="))
                {
                    dalLDClassLibrary lskillobjdl = new dalLDClassLibrary(CurrUserObj);
                    lskillobjdl.OptionHistory(A.D("G2xJSkpKTE9MRE9MVEI="), A.D("G0dUXU1YRF1NWV5NXEdlQ1hWF0dGW0VUXkIdbDAbI1lSXV9CXF5XPE5TVF46PWdaITgVDw4iWh0dOysrMSsvARU9KBkNFQcRFl5mZ3dmQ0hRBWJxKx4eI0cN"), 1634, A.D("G11BTRcURFdbWkxaXFdlXlxRTkBAXUteWkZZSiJ2dHAXSV9STkcfX1BDQVROFUZGRhQzSlhPSFNdXkAXZW0eFBQWF11EVklURVkWUVpTSl1CS1pHCywwSCoYRkdAWEdDX0cY"), "", "", 0, true, 1);

                    dbComm = mDB.GetStoredProcCommand(A.D("G0lUWghJWVcgUUdPSlJUWm9FV2dQX05PPx88EkQ4HSQfU0I/LDQdDCQZPC4gPxo4IC8iISZPU35cVkJKRUkSLRsgES0bLRYkMRQhFTQ7Ni8XCyIgUEpLQhQrFScjXmwRZX1tZxk+Kx8zWA4MERcVQk5ZFF9LT0BSWl9VW0NUTkRVWVhWG1xZRkhBR1tXG0hCRVBHWltYUQ=="));
                    mDB.AddInParameter(dbComm, A.D("G0lUWghJWVcgUk1UXFhLU1I="), DbType.String, CurrUserObj.FirmNumber);
                    mDB.AddInParameter(dbComm, A.D("G3hSRgg9WUVUSl5DRUk="), DbType.String, CurrUserObj.FinancialYear);
                    mDB.AddInParameter(dbComm, A.D("G1BYRQgFE0BeXVkLQk9LVhRXWUJdWnlcUEZaJEVARziA37uSwKDIj9+Ym9WM2ahKYkcjEQUWSxRhVkJTTg=="), DbType.String, tcStarVou);
                    mDB.AddInParameter(dbComm, A.D("G1BYRQgFE0BeXVkLQk9LVhRWU1tNX1JuZ3E="), DbType.String, tcEndVou);

                }
                // Runs after either branch. If Option matches neither value, dbComm is still null
                // and no history is written, so this call throws and the catch returns the
                // message.
                int vRecAff = mDB.ExecuteNonQuery(dbComm);
                lcResult = A.D("E0RFRVRF");
            }
            catch (Exception e)
            {
                // Errors become the return value; callers must compare against the success text to
                // detect failure.
                lcResult = e.Message;                
            }
            finally
            {
                if (dbComm != null) dbComm.Dispose();
            }
            return lcResult;
        }

        /// <summary>
        /// The argument selects the action. One value runs scripbookactive.Updatet1scripbooktype on
        /// lskillobj and returns its text. A second value runs a procedure taking only firm and
        /// financial year. Any other value is sent as an extra parameter to a third procedure. The
        /// last two paths log history and return fixed success text, and any exception's message is
        /// returned instead.
        /// </summary>
        public string NilBrokerage(string NilBrokerage)
        {
            string lcResult = null;
            mDB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbComm = null;
            // Created before the try so the finally can always dispose it; a failure in its
            // constructor propagates to the caller.
            scripbookactivation.scripbookactive l_objactive = new scripbookactivation.scripbookactive();
            try
            {
                // Equals is called on the argument, so a null value throws inside the try and its
                // message is returned.
                if (NilBrokerage.Equals(A.D("HlJUX15dTVVXIEBcQ1ZLUls=")))
                {
                    // This branch calls Initconnection again on lskillobj before use; the other
                    // branches rely on mDB only.
                    String lcErrormsg = DBConnection.Initconnection(CurrUserObj, lskillobj, "");
                    lcResult = l_objactive.Updatet1scripbooktype(lskillobj);
                    // The error text returned by Initconnection is overwritten here, so only
                    // gcErrormessage after Updatet1scripbooktype is checked.
                    lcErrormsg = lskillobj.gcErrormessage;

                    if (ErrorHelper.HasError(lcErrormsg))
                    {
                        throw new Exception(lcErrormsg);
                    }
                    // A null or blank result is also treated as failure, so this branch succeeds
                    // only with non-blank text, which becomes the return value. No option history
                    // is written on this path.
                    if (string.IsNullOrWhiteSpace(lcResult)) throw new Exception(A.D("HkBMUUFVPkZQX1A/SmZeZ2wZFQsZFxFfFURRKkRAPD4/VlBREghVE1gdE15KS14mIg=="));
                }                

                else
                {
                    int lnOption;
                    string lcMessage;
                    // The option number and message are chosen first so one OptionHistory call
                    // serves both remaining cases; one message ends with the financial year, the
                    // other with the argument itself.
                    if (NilBrokerage.Equals(A.D("HlJUX140QFREWQ=="))) 
                    {
                        lnOption = 2717;
                        lcMessage = A.D("G0RfXV9AXBZMWlhMShd0cGFfZFRmc3ckTVJKQ1JQV2dYPkNSXF58WFJWcGReYVxWUw==") + CurrUserObj.FinancialYear;
                    }
                    else { lnOption = 1398; lcMessage = A.D("G0RfXV9AXBZ6RV5XFUJTUkNZFldQXk9GOjwmDzkxPSwfUQo6Ky0yMi09XQ==") + Convert.ToString(NilBrokerage); }
                   
                    dalLDClassLibrary lskillobjdl = new dalLDClassLibrary(CurrUserObj);
                    lskillobjdl.OptionHistory(A.D("G2xJSkpKTE9MRE9MVEI="), lcMessage, lnOption, A.D("G11BTRcURFdbWkxaXFdlXlxRTkBAXUteWkZZSiJ2dHAXSV9STkcfX1BDQVROFUZGRhQzSlhPSFNdXkAXZW0eFBQWF11EVklURVkWUVpTSl1CS1pHCywwSCoYRkdAWEdDX0cY"), "", "", 0, true, 1);
                    //fetch procedure
                    if (NilBrokerage.Equals(A.D("HlJUX140QFREWQ==")))  dbComm = mDB.GetStoredProcCommand(A.D("G0lUWghJWVcgRElDQlNlW1tfREZeUlU="));
                    else dbComm = mDB.GetStoredProcCommand(A.D("G0lUWghJWVcgQENBXUdiWl0ZRFpbWVZnV0JNTkJcGT05PTo5GxpCVkRfU15NQjovGQ=="));
                    mDB.AddInParameter(dbComm, A.D("G0lUWghJWVcgUk1UXFhLU1I="), DbType.String, CurrUserObj.FirmNumber);
                    mDB.AddInParameter(dbComm, A.D("G3hSRgg9WUVUSl5DRUk="), DbType.String, CurrUserObj.FinancialYear);                    
                    // Only the third procedure takes this extra parameter, carrying the argument
                    // value unchanged.
                    if (!NilBrokerage.Equals(A.D("HlJUX140QFREWQ=="))) mDB.AddInParameter(dbComm, A.D("HkJcUUBRWEZWUkU6W0BUShIgQVhWX0E/"), DbType.String, NilBrokerage);
                    

                    int vRecAff = mDB.ExecuteNonQuery(dbComm);
                    lcResult = A.D("E0RFRVRF");
                }
            }
            catch (Exception excp)
            {
                lcResult = excp.Message;
            }
            finally
            {
                ((DalDispose)l_objactive).Dispose();
                l_objactive = null;
                // Disposed last, after l_objactive, on every path including the first branch,
                // where dbComm is never created.
                if (dbComm != null) dbComm.Dispose();
            }
            return lcResult;
        }
    }
}
