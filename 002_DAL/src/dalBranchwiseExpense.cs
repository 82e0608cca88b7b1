#region

using System;
using System.Data;
using Model;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;

#endregion

namespace DAL
{
    public partial class dalBranchwiseExpense : DalDispose
    {
        private modUser mvarCurrUserObj;
        private string mvarErrorm;

        private ldclasslibrary objCurrentDbConnectivity = null;
        public dalBranchwiseExpense(modUser vCurrUserObj)
        {
            objCurrentDbConnectivity = new ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            string vcMessage = DBConnection.Initconnection(CurrUserObj, objCurrentDbConnectivity);
        }

        #region Created Objects

        private modUser CurrUserObj
        {
            get { return mvarCurrUserObj; }
            set { mvarCurrUserObj = value; }
        }

        #endregion

        public DataTable getBranchExpense(
            DateTime tdStartdate,
            DateTime tdEnddate,
            int tnIgnorefirmnumber,
            int tnAngleselection,
            int tnDatasessionid,
             string tcBackend,
            string tcDbfalias,
            string tcMainstring,
            string tcSubstring,
            string tcFirmfilter,
            string tcoptnname,
            string PreFinancialYear = "")
        {
            DataTable toDs = null;
            try
            {
                // Option names are compared exactly. The two short options log through
                // SysKonnection, while the default branch logs through Konnection.
                if (tcoptnname == "MARGIN SHORT")
                {
                    var objCommon3 = new dalLDClassLibrary(CurrUserObj);
                    objCommon3.OptionHistory(CurrentDbConnection.SysKonnection,"D0046",2812, "-", "", "");


                    brokerage.brokqry lobjBikzalriFenCusto = new brokerage.brokqry();
                    toDs = lobjBikzalriFenCusto.getTurnoverbreakup(tdStartdate, tdEnddate, objCurrentDbConnectivity, tnAngleselection);
                    // The relative path resolves against the process working directory, not the
                    // application folder.
                    XmlFileWriter.DataTableToXml(toDs, "./TurnamountBrk.xml");
                    mvarErrorm = objCurrentDbConnectivity.gcErrormessage;
                    // ORA-00904 is Oracle's invalid-identifier error, meaning a column the query
                    // expects is missing. It is checked before the generic error so the user sees
                    // the patch message instead of the raw database text.
                    if (mvarErrorm.ToLower().Contains("ora-00904"))
                        throw new Exception("Please Apply Latest Patch");
                    if (ErrorHelper.HasError(mvarErrorm)) throw new Exception(mvarErrorm);
                }
                else if (tcoptnname == "COMMDEL SHORT")
                {
                    var objCommon3 = new dalLDClassLibrary(CurrUserObj);
                    objCommon3.OptionHistory(CurrentDbConnection.SysKonnection, "D0046",2810, "-", "", "");


                    brokerage.brokqry lobjBikzalriFenCusto = new brokerage.brokqry();
                    toDs = lobjBikzalriFenCusto.getCommdelturnover(tdStartdate, tdEnddate, objCurrentDbConnectivity, tnAngleselection);
                    XmlFileWriter.DataTableToXml(toDs, "./CommDelturnover.xml");
                    mvarErrorm = objCurrentDbConnectivity.gcErrormessage;
                    if (mvarErrorm.ToLower().Contains("ora-00904"))
                        throw new Exception("Please Apply Latest Patch");
                    if (ErrorHelper.HasError(mvarErrorm)) throw new Exception(mvarErrorm);
                }
                else
                {
                    var objCommon = new dalLDClassLibrary(CurrUserObj);

                    objCommon.OptionHistory(CurrentDbConnection.Konnection, "D0091" + " From " + tdStartdate.ToString("dd/MM/yyyy") + " To Date :- " + tdEnddate.ToString("dd/MM/yyyy") + " - ",1510, "-", "", "");
                    toDs = new DataTable();
                    var lobjCust = new AldeRia.ldclasslibrary();
                    var lobjCust1 = new genericfunctions.genfunction();

                    // The user's own financial year is kept here so it can be put back after a
                    // query against another year.
                    var finAngel1 = CurrUserObj.FinancialYear;
                    // The connection is switched only for a non-blank year that differs from the
                    // current one. Reconnecting with the changed year points the query at that
                    // year's data.
                    if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
                    {
                        var tempUSerDbString = CurrUserObj.DataString;
                        CurrUserObj.FinancialYear = PreFinancialYear;
                        DBConnection.Initconnection(CurrUserObj, objCurrentDbConnectivity);
                    }

                    toDs = lobjCust1.getBranchexpense(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcFirmfilter, objCurrentDbConnectivity);
                    
                    // Both the connectivity object and the user object get the saved year back
                    // before the error check, so a reported database error still leaves the year
                    // restored.
                    objCurrentDbConnectivity.gcFinancialyear = finAngel1;
                    CurrUserObj.FinancialYear = finAngel1;
                    mvarErrorm = objCurrentDbConnectivity.gcErrormessage;
                    if (ErrorHelper.HasError(mvarErrorm)) throw new Exception(mvarErrorm);
                    // Only this branch treats an empty result as an error. The short options
                    // return empty tables as they are.
                    if (toDs.Rows.Count <= 0) throw new Exception("No Records Found");
                }
                return toDs;                
            }
            finally
            {
                DBConnection.Kill(objCurrentDbConnectivity);
            }
        }



        /// <summary>
        /// Journal account split for a period. The fixed arguments 1, 0 and the empty strings go to
        /// the library unchanged.
        /// </summary>
        public DataSet getJournalacctbifur(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            string tcMainstring, string tcFirmfilter, string tcGroupcode)
        {
            Lmscust.Lms lobjCust = new Lmscust.Lms();
            DataSet toDs = null;
            try
            {
                var objCommon = new dalLDClassLibrary(CurrUserObj);

                // History is written through SysKonnection before the query, with the group code
                // included in the text.
                objCommon.OptionHistory(CurrentDbConnection.SysKonnection, "D1023" + " From " + tdStartdate.ToString("dd/MM/yyyy") + " To Date :- " + tdEnddate.ToString("dd/MM/yyyy") + " " + tcGroupcode + " - ", 2612, "-", "", "");
                 toDs = lobjCust.getJournalacctbifur(tdStartdate, tdEnddate, tnIgnorefirmnumber, 1, 0, "", string.Empty,
                                                       tcMainstring, string.Empty, tcFirmfilter,
                                                       objCurrentDbConnectivity, tcGroupcode);

                mvarErrorm = objCurrentDbConnectivity.gcErrormessage;
                if (mvarErrorm.ToLower().Contains("ora-00904"))
                    throw new Exception("Please Apply Latest Patch");
                if (ErrorHelper.HasError(mvarErrorm)) throw new Exception(mvarErrorm);
                // A result with no tables is reported with the same patch message as a missing
                // column.
                if (toDs.Tables.Count <= 0) throw new Exception("Please Apply Latest Patch");
               
                return toDs;
            }
            finally
            {
                // The connection is killed before the library object is disposed, and both steps
                // run even when an error was raised.
                DBConnection.Kill(objCurrentDbConnectivity);
                lobjCust.Dispose();
                lobjCust = null;
            }
        }

    }
}
