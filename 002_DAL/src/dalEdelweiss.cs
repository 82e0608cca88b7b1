/*
 * Exports accounting data for a date range in one of three report shapes, and records each export
 * request first. DalGetData logs the request through OptionHistory, then picks a Titan
 * Entireexport method from the option code. Afterwards it turns any error left on the shared
 * library object into an exception.
 */
using System;
using System.Data;
using edelweiss = Titan;


namespace DAL
{
    public class dalEdelweiss
    {
        private string errorMessage;
        private Ldcommon.ldclasslibrary dalEdelweissObj = null;
        private Model.modUser currUser = null;
        public dalEdelweiss(Model.modUser currUser)
        {
            this.dalEdelweissObj = new Ldcommon.ldclasslibrary();
            this.currUser = currUser;
            var vCheck = DBConnection.Initconnection(currUser, dalEdelweissObj, "");
        }

        public DataTable DalGetData(DateTime startdate, DateTime enddate, string option)
        {
            string tcAssessquery;
            DataTable tblexottcllient = new DataTable();
            // Only the date part of each bound is kept, formatted yyyy-MM-dd; this text is handed
            // to OptionHistory as the logged query.
            tcAssessquery = "insert into baxaslog(calias,querystring,ntpin,ctime,ldeleted)" + "values ('sp_EdelweissExport','" + startdate.ToString("yyyy-MM-dd") + "'" + ",'" + enddate.ToString("yyyy-MM-dd") + "',getdateint(),0)";
            new DAL.dalLDClassLibrary(this.currUser).OptionHistory("E-DelweissExport", tcAssessquery, 2398, "10077(s)-", "", "", 0, true);
            tblexottcllient = new DataTable();
            var objEdelweiss = new edelweiss.Entireexport();
            /** Choosing Option based on selected button 
             *  CPR      -  cash bank details
             *  Datamart -  t-statement financial
             *  DSR      -  Journal voucher
            */
            switch (option)
            {
                // An option matching none of the three cases leaves a new, empty table, though the
                // error check below still runs.
                case "CPR":
                    tblexottcllient = objEdelweiss.getcashbankdetails(startdate, enddate, 0, this.dalEdelweissObj);
                    break;
                // start fin statement report
                case "Datamart":
                    tblexottcllient = objEdelweiss.getFinancialstatement(startdate, enddate, this.dalEdelweissObj, 0);
                    break;
                // end fin statement report
                case "DSR":
                    tblexottcllient = objEdelweiss.getJournalvoucher(startdate, enddate, 0, this.dalEdelweissObj);
                    break;

            }

            // Errors are read from the library object rather than caught, so a recorded error
            // throws here instead of returning the table.
            errorMessage = this.dalEdelweissObj.gcErrormessage;
            if (ErrorHelper.HasError(errorMessage)) throw new System.Exception(errorMessage);

            return tblexottcllient;
        }


    }
}
