/*
 * Fetches outstanding-position data and client lists through a tranposplus object, and posts
 * delivery marking. Every call shares one ldclasslibrary object that carries the connection and
 * the error text. After each call the code reads that object's gcErrormessage and throws an
 * Exception when ErrorHelper.HasError reports one. The constructor sets up the connection.
 * getNoDeliveryInformation kills it in its finally block, and getClientlisttable sets it up again
 * between its two lookups.
 */
using Model;
using tranpluspos;
using Ldcommon;
using System;
using System.Data;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public class dalScripWiseDeliveryMarkup
    {
        Database _DBObj;
        string _ErrorMessage = "";
        private modUser _CurrUserObj;
        /// <summary>
        /// Created in the constructor and passed into every tranposplus call; its gcErrormessage is
        /// read back after each call.
        /// </summary>
        ldclasslibrary ldObj = null;

        /// <summary>
        /// Order matters: CurrUserObj must be set before DBHelper.GetDatabase and
        /// DBConnection.Initconnection read it.
        /// </summary>
        public dalScripWiseDeliveryMarkup(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            _DBObj = DBHelper.GetDatabase(CurrUserObj);
            ldObj = new ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, ldObj);
        }
        public modUser CurrUserObj
        {
            //Read and write 
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        public DataTable getNoDeliveryInformation(string ScripFilter, string OptionName, string FilterString, string FoSettlementFilter)
        {
            try
            {
                DataTable lcDataTable = new DataTable();
                tranposplus cTranlinkObj = new tranposplus();

                // An empty OptionName sends ScripFilter as the second argument; any other value
                // sends it as the third, and the unused slot gets an empty string.
                if (OptionName.Equals(""))
                {
                    lcDataTable = cTranlinkObj.cashplusfonetoutstandingposition(8, ScripFilter, "", "", "", "", "", " ", FoSettlementFilter, ldObj, FilterString, true);
                }
                else
                {
                    lcDataTable = cTranlinkObj.cashplusfonetoutstandingposition(8, "", ScripFilter, "", "", "", "", " ", FoSettlementFilter, ldObj, FilterString, true);
                }

                // Failures come back as text on ldObj rather than as exceptions, so they are
                // turned into an exception here.
                _ErrorMessage = ldObj.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMessage))
                    throw new Exception(_ErrorMessage);

                return lcDataTable;
            }
            finally
            {

                // Runs on success and on failure, so every call of this method ends with
                // DBConnection.Kill on ldObj.
                DBConnection.Kill(ldObj);
            }
        }

        public bool GetXMLFileName(string XmlFileName,string tnRateofDelivery,string FilterCriteria)
        {

            tranposplus cTranlinkObj = new tranposplus();
            bool d1 = cTranlinkObj.Updatecommoditydeliverymarking(ldObj, XmlFileName, (Convert.ToDouble(tnRateofDelivery)),FilterCriteria);

            _ErrorMessage = ldObj.gcErrormessage;
            if (ErrorHelper.HasError(_ErrorMessage))
                throw new Exception(_ErrorMessage);

            return d1;
        }

        public DataSet getClientlisttable(int clientcodeAngle,int ScripCodeAngle, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcCashstring, string tcFostring, string tcBackend, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter)
        {
            tranposplus cTranlinkObj = new tranposplus();
            DataTable lcDataTablecllient = new DataTable();
            DataTable lcDataTableclscrip = new DataTable();
            DataSet lcDataSet = new DataSet();
            string gcErrormessage = string.Empty;

            int TnPagecount = 0;
            int TnTotalrecordcnt = 0;
            // Strips the " IN (" prefix from both upper-cased filters and joins them with spaces;
            // e.g. " in ('A')" and " in ('B')" give "'A') 'B') ".
            string TcFilterOption = tcCashstring.ToUpper().Replace(" IN (", "") + " " + tcFostring.ToUpper().Replace(" IN (", "") + " ";
            DateTime DtPrevworkdate = new DateTime();

            // The paging counts are passed as zero and the previous work date as an unset
            // DateTime.
            lcDataTablecllient = cTranlinkObj.getClientlisttable(clientcodeAngle, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcCashstring, tcFostring, tcBackend, ldObj, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcClientfilter, TnPagecount, TnTotalrecordcnt, TcFilterOption, 0, DtPrevworkdate);
            gcErrormessage = ldObj.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage))
                throw new Exception(gcErrormessage);
            lcDataSet.Tables.Add(lcDataTablecllient);

            // The connection is set up again before the second lookup, which differs from the
            // first only in taking ScripCodeAngle.
            string lcStr = DBConnection.Initconnection(CurrUserObj, ldObj);
            lcDataTableclscrip = cTranlinkObj.getClientlisttable(ScripCodeAngle, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcCashstring, tcFostring, tcBackend, ldObj, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcClientfilter, TnPagecount, TnTotalrecordcnt, TcFilterOption, 0, DtPrevworkdate);
            gcErrormessage = ldObj.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage))
                throw new Exception(gcErrormessage);
            // The client table is added first and the scrip table second, so callers find them at
            // indexes 0 and 1.
            lcDataSet.Tables.Add(lcDataTableclscrip);

            return lcDataSet;
        }
    }
}
