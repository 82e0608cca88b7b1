/*
 * Exports accounting data for a date range. The constructor creates the shared _cls object and
 * sets up the database connection with it. DalGetData logs the requested range, hands _cls to the
 * export call chosen by option, then reads the error message left on _cls and throws if it holds
 * one.
 */
using System;
using System.Data;
using System.Web;
using Model;

namespace DAL
{
    public class dalEdelweiss : DalDispose
    {

        string _cErrormsg; Ldcommon.ldclasslibrary _cls = null;
        modUser _CurrUser = null;
        public dalEdelweiss(modUser currUser)
        {
            _cls = new Ldcommon.ldclasslibrary();
            _CurrUser = currUser;
            // The connection is set up against _cls, so later export calls that receive _cls rely
            // on this constructor having run.
            DBConnection.Initconnection(currUser, _cls, "");
        }

        public DataTable DalGetData(DateTime startdate, DateTime enddate, string option)
        {

            string _Fetch = "Start Date :" + startdate.ToString("dd-MMM-yyyy") + " to  End Date :" + enddate.ToString("dd-MMM-yyyy");
            
            dalLDClassLibrary dalld = new dalLDClassLibrary(_CurrUser);
            // The request is logged before the export runs, so it is recorded even when the export
            // then fails.
            dalld.OptionHistory("edelweissexport", _Fetch, 2398, "", "", "", 0, true, 1);
            DataTable dt = new DataTable();
            edelweiss.Entireexport _export = new edelweiss.Entireexport();
            
            switch (option)
            {               
                case "CashBankDetails":
                    dt = _export.getcashbankdetails(startdate, enddate,0,_cls);
                    break;
                case "FinancialStatement":
                    dt = _export.getFinancialstatement(startdate, enddate,_cls,0);
                    break;
                case "Journalvoucher":
                    dt = _export.getJournalvoucher(startdate, enddate,0,_cls);
                    break;
                // An unknown or null option falls through here and returns an empty DataTable with
                // no columns.
                default:
                    break;
            }

            // The export calls report failures through _cls instead of throwing, so the message is
            // checked once, after the switch.
            _cErrormsg = _cls.gcErrormessage;
            if (ErrorHelper.HasError(_cErrormsg)) throw new Exception(_cErrormsg);

            return dt;

        }

    }

}
