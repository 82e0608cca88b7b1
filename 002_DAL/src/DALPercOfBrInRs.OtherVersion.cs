/*
 * Produces either the quarterly SEBI inspection report or the client PIE comparison, chosen by the
 * Option string. The constructor creates an ldclasslibrary and opens its connection.
 * Clientpiecomparision first records an option-history entry through dalLDClassLibrary and then
 * builds the chosen report on that same connection. Afterwards it checks gcErrormessage and
 * rethrows any error. In every case it calls DBConnection.Kill.
 */
using System;
using System.Data;

namespace DAL
{
    public class DALPercOfBrInRs
    {
        Model.modUser _CurrUserObj = null;
        Ldcommon.ldclasslibrary _ldclass = null;
        string msResult = string.Empty;

        public DALPercOfBrInRs(Model.modUser CurrUser)
        {
            CurrUserObj = CurrUser;
            _ldclass = new Ldcommon.ldclasslibrary();
            string msResult = DBConnection.Initconnection(CurrUserObj, _ldclass);
        }

        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Only the SEBI branch uses the settlement dates, _tnAngleSelection and tnTopclients. Only
        /// the comparison branch uses tnOnlypremium and the branch, region and zone flags and
        /// filters.
        /// </summary>
        public DataTable Clientpiecomparision(DateTime tdStartdate, DateTime tdEnddate, Int32 tnOnlypremium, Int32 tnEntirebranch,
            string tcBranchfilter, Int32 tnEntireregion, string tcRegionfilter, Int32 tnEntirezone, string tcZonefilter, DateTime tdStartSettledate, DateTime tdEndSettledate, string Option, Int32 _tnAngleSelection, Int32 tnTopclients)
        {
            DataTable dtClient = new DataTable();
            try
            {
                // Only this exact string selects the SEBI report. Any other value, null included,
                // falls through to the comparison.
                if (Option == "SEBI QUARTERLY Inspection Report")
                {                    
                    dalLDClassLibrary objApp = new dalLDClassLibrary(CurrUserObj);
                    // The history entry is written before the report is built, so it is recorded
                    // even when the report call later fails.
                    objApp.OptionHistory("SC", "OPTION=SEBI QUARTERLY Inspection Report" +
                            ";STARTDATE=" + tdStartdate.ToString("dd-MM-yyyy") + ";ENDDATE=" + tdEnddate.ToString("dd-MM-yyyy") + ";ACROSSSEGMENT=true", 2800, "AM", "", "", 0, true);

                    fundssecuritiesflush.fundssecurities objApp2 = new fundssecuritiesflush.fundssecurities();

                    dtClient = objApp2.SebiInspectionqtrReport(_ldclass, tdStartdate, tdEnddate, tdStartSettledate, tdEndSettledate, _tnAngleSelection, tnTopclients);
                }
                else
                {
                    dalLDClassLibrary objApp = new dalLDClassLibrary(CurrUserObj);
                    objApp.OptionHistory("EC", "OPTION=Client PIE Comparision" +
                            ";STARTDATE=" + tdStartdate.ToString("dd-MM-yyyy") + ";ENDDATE=" + tdEnddate.ToString("dd-MM-yyyy") + ";ACROSSSEGMENT=true", 986, "AM", "", "", 0, true);

                    // The comparison always receives 1 in this position, whatever the caller
                    // sends.
                    Int32 tnAcrosssegment = 1;
                    genericfunctions.genfunction objApp1 = new genericfunctions.genfunction();
                    dtClient = objApp1.Clientpiecomparision(tdStartdate, tdEnddate, tnAcrosssegment, _ldclass, tnOnlypremium,
                        tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter,
                        tnEntirezone, tcZonefilter);
                   
                }                

                // HasError swaps msResult, through its out parameter, for the text that is thrown.
                msResult = _ldclass.gcErrormessage;
                if (ErrorHelper.HasError(msResult, out msResult))
                    throw new Exception(msResult);
            }
            finally
            {
                // The connection is released even when the report or the error check throws.
                DBConnection.Kill(_ldclass);
            }
            return dtClient;
        }

    }
}
