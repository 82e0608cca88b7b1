/*
 * Provides data access for editing demat share in/out entries: list them, zoom into one, and save
 * its edit. Each method passes the instance's ldclasslibrary object into Manualdemat.dematdetails
 * and then checks that object's gcErrormessage, throwing when ErrorHelper.HasError flags it. The
 * list and save methods first write an option-history entry built from the transaction date and
 * the client and scrip filters.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System.Data.Common;
using System.Data.SqlClient;


namespace DAL
{
    public partial class dalDematshareInOutEdit
    {
        private Database database;
        private modUser currUserObj;
        Ldcommon.ldclasslibrary oLdClassPitch = null;

        /// <summary>
        /// The database is resolved before the library object exists. Initconnection then opens the
        /// connection on the new library object, and its returned message is not checked.
        /// </summary>
        public dalDematshareInOutEdit(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            database = DBHelper.GetDatabase(CurrUserObj);
            oLdClassPitch = new Ldcommon.ldclasslibrary();
            string tcMessage = "";
            tcMessage = DBConnection.Initconnection(CurrUserObj, oLdClassPitch, tcMessage);
        }

        public modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }
        public DataTable getDematShareEditionDet(modDematshareInOutEdit param)
        {
            string tcErrMsg = "";
            dalLDClassLibrary xcz = new dalLDClassLibrary(CurrUserObj);
            xcz.OptionHistory("AldeRia", "AldeRia" + "-" + "DemComp" + "-" + "init--" + Convert.ToDateTime(param.TransDate).ToString(LDFAautomation.modAppConstants.CsDateFormat) + "-" + param.tcClientfilter + "-" + param.tcScripfilter, 125, LDFAautomation.modAppConstants.Csfaerrorlog, "", "", 0, true);

            Manualdemat.dematdetails ManDemat = new Manualdemat.dematdetails();
            DataTable clientlistdt = new DataTable();
            // Uses fixed arguments: angle selection 2 and transaction type QTY. Null or blank
            // client and scrip filters become empty strings, and the from and to dates are
            // converted with Convert.ToDateTime, which throws on text it cannot parse.
            clientlistdt = ManDemat.getDemattradesforedit(2, 
                param.tcDematsettlementfilter, oLdClassPitch, Convert.ToDateTime( param.FromDate), Convert.ToDateTime(
                param.ToDate),!string.IsNullOrWhiteSpace(param.tcClientfilter) ? param.tcClientfilter : "",
                !string.IsNullOrWhiteSpace(param.tcScripfilter) ? param.tcScripfilter : "",
                param.tcMethod, "QTY", param.tcDepository);
            tcErrMsg = oLdClassPitch.gcErrormessage;
            if (ErrorHelper.HasError(tcErrMsg))
                throw new Exception(tcErrMsg);
            return clientlistdt;

        }
        /// <summary>
        /// Loads detail rows for one entry, keyed by the selected row's client, exchange, book
        /// type, settlement, scrip and transaction. No history entry is written here.
        /// </summary>
        public DataTable getDematShareEditionDetZoom(DematshareInOutEditDet listDematEditition)
        {
            string tcErrMsg = "";
            Manualdemat.dematdetails ManDemat = new Manualdemat.dematdetails();
            DataTable clientlistdt = new DataTable();
            clientlistdt = ManDemat.getDemattradesforeditzoom(
                 oLdClassPitch, listDematEditition.CCLIENTCODE, listDematEditition.CEXCHCODE, listDematEditition.CBOOKTYPECODE,listDematEditition.NSETTLEMENT, 
                 listDematEditition.CSCRIPCODE,listDematEditition.NTRANSACTION);
            tcErrMsg = oLdClassPitch.gcErrormessage;
            if (ErrorHelper.HasError(tcErrMsg))
                throw new Exception(tcErrMsg);
            return clientlistdt;

        }

        public string SaveDematShareEditionDet(DematshareInOutEditDet listDematEdititionparam, string xmlfile, modDematshareInOutEdit param, string FilePath)
        { 

            string result = string.Empty;
            string retString = string.Empty;

            dalLDClassLibrary xcz = new dalLDClassLibrary(CurrUserObj);
            xcz.OptionHistory("AldeRia", "AldeRia" + "-" + "DemComp" + "-" + "save--" + Convert.ToDateTime(param.TransDate).ToString(LDFAautomation.modAppConstants.CsDateFormat) + "-" + param.tcClientfilter + "-" + param.tcScripfilter, 125, LDFAautomation.modAppConstants.Csfaerrorlog, "", "", 0, true);

            Manualdemat.dematdetails ManDemat = new Manualdemat.dematdetails();
            // Saves the edit for the entry identified by the selected row's keys, with param.Qty
            // converted to double as the quantity. The helper's string result is returned only
            // when no error is flagged.
            retString = ManDemat.Saveclientwisedematedit(oLdClassPitch, xmlfile, listDematEdititionparam.CCLIENTCODE, listDematEdititionparam.CEXCHCODE
                , listDematEdititionparam.CBOOKTYPECODE, listDematEdititionparam.NSETTLEMENT, listDematEdititionparam.CSCRIPCODE, Convert.ToDouble(param.Qty));

            string tcErrMsg = string.Empty;
            tcErrMsg = oLdClassPitch.gcErrormessage;
            if (ErrorHelper.HasError(tcErrMsg))
                throw new Exception(tcErrMsg);
            return retString;
        }
    }
}
