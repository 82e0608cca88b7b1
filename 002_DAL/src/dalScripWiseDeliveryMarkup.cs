/*
 * Fetches outstanding-position data and client lists through a tranposplus object, and posts
 * delivery marking. Each method creates its own tranposplus object in a using block and passes it
 * the shared objinitconnect. After each call it reads objinitconnect.gcErrormessage and throws
 * when ErrorHelper.HasError reports an error. Each method calls DBConnection.Kill in finally, so
 * the connection is released whether the call succeeds or fails. getClientlisttable runs two
 * lookups and sets the connection up again between them.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;

namespace DAL
{
    public class dalScripWiseDeliveryMarkup : DalDispose
    {
        Database gcBaseConnect;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;
        /// <summary>
        /// Holds the error text read back from objinitconnect after the most recent call.
        /// </summary>
        string gcerrormessage;

        /// <summary>
        /// Carries the connection into every tranposplus call and returns errors through
        /// gcErrormessage instead of throwing.
        /// </summary>
        ldclasslibrary objinitconnect = null;
        /// <summary>
        /// CurrUserObj must be assigned first, because GetDatabase and Initconnection both read it.
        /// </summary>
        public dalScripWiseDeliveryMarkup(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            gcBaseConnect = DBHelper.GetDatabase(CurrUserObj);
            objinitconnect = new ldclasslibrary();
            string returnHelpFilePath = DBConnection.Initconnection(CurrUserObj, objinitconnect, string.Empty);
        }
        #region Public Properties
        public Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        public DataTable  getNoDeliveryInformation( string ScripFilter, string OptionName, string FilterString, string FoSettlementFilter,bool tlOptionsatprevclose )
        {
            // The finally block sits inside the using block, so Kill runs before the tranposplus
            // object is disposed.
            using (tranpluspos.tranposplus objtranpluspos = new tranpluspos.tranposplus())
            {
                try
                {
                    DataTable lcTable = new DataTable();
                    // Only "D" passes ScripFilter as the second argument; any other OptionName,
                    // including empty, passes it as the third.
                    if (OptionName.Equals("D"))
                    {
                        // Both branches pass the literal "F" and the flags true and false, and
                        // forward tlOptionsatprevclose unchanged.
                        lcTable = objtranpluspos.cashplusfonetoutstandingposition(8, ScripFilter, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "F", FoSettlementFilter, objinitconnect, FilterString,true, false, tlOptionsatprevclose);
                    }
                    else
                    {
                        lcTable = objtranpluspos.cashplusfonetoutstandingposition(8, string.Empty, ScripFilter, string.Empty, string.Empty, string.Empty, string.Empty, "F", FoSettlementFilter, objinitconnect, FilterString, true,false,tlOptionsatprevclose);
                    }

                    gcerrormessage = objinitconnect.gcErrormessage;
                    if (ErrorHelper.HasError(gcerrormessage))
                        throw new Exception(gcerrormessage);

                    return lcTable;
                }
                finally
                {
                    // Runs even when the error check throws, so a failed fetch still kills the
                    // connection.
                    DBConnection.Kill(objinitconnect);
                }
            }
        }


        public bool GetXMLFileName(string XmlFileName, string tnRateofDelivery,string FilterCriteria)
        {
            bool Status = false;
            using (tranpluspos.tranposplus objtranpluspos = new tranpluspos.tranposplus())
            {
                try
                {
                    Status = objtranpluspos.Updatecommoditydeliverymarking(objinitconnect, XmlFileName, Convert.ToDouble(tnRateofDelivery), FilterCriteria);
                    gcerrormessage = objinitconnect.gcErrormessage;
                    if (ErrorHelper.HasError(gcerrormessage))
                    {
                        throw new Exception(gcerrormessage);
                    }
                }
                finally
                {
                    DBConnection.Kill(objinitconnect);
                }
            }
            return Status;
        }






        public DataSet getClientlisttable(int clientcodeAngle, int ScripCodeAngle, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcCashstring, string tcFostring, string tcBackend, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter)
        {
            DataSet lc = new DataSet();
            using (tranpluspos.tranposplus objtranpluspos = new tranpluspos.tranposplus())
            {

                DataTable lcTable = new DataTable();
                DataTable lcTable1 = new DataTable();

                string lcErrmsg = string.Empty;
                try
                {

                    int Lcllcash = 0;
                    int Lllfo = 0;
                    // Upper-cases both strings and replaces every C or F with Y; e.g. "c" and "f"
                    // give "Y,Y,", and two empty strings give ",,".
                    string lcproceed = tcCashstring.ToUpper().Replace("C", "Y") + "," + tcFostring.ToUpper().Replace("F", "Y") + ",";
                    // The two counters go in as zero and the date as default(DateTime); both
                    // lookups share these values and lcproceed.
                    lcTable = objtranpluspos.getClientlisttable( clientcodeAngle,  tnDatasessionid, tcDbfalias, tcOrdercriteria, tcCashstring, tcFostring, tcBackend, objinitconnect, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcClientfilter, Lcllcash, Lllfo, lcproceed, 0 ,default(DateTime));
                    lcErrmsg = objinitconnect.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrmsg))
                        throw new Exception(lcErrmsg);




                    // ToTable copies the rows into a new table named "Table". A DataTable can
                    // belong to only one DataSet, and the fixed names give callers "Table" and
                    // "Table1".
                    lc.Tables.Add(lcTable.DefaultView.ToTable("Table"));

                    // The connection is set up again before the second lookup, which differs from
                    // the first only in taking ScripCodeAngle.
                    string returnHelpFilePath = DBConnection.Initconnection(CurrUserObj, objinitconnect, string.Empty);





                    lcTable1 = objtranpluspos.getClientlisttable(   ScripCodeAngle, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcCashstring, tcFostring, tcBackend, objinitconnect, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcClientfilter, Lcllcash, Lllfo, lcproceed, 0, default(DateTime));
                    lcErrmsg = objinitconnect.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrmsg))
                        throw new Exception(lcErrmsg);








                    // Added second, so the DataSet always holds the client result at index 0 and
                    // this scrip result at index 1.
                    lc.Tables.Add(lcTable1.DefaultView.ToTable("Table1"));

                }
                finally
                {
                    // One Kill covers both lookups and also runs when either error check throws.
                    DBConnection.Kill(objinitconnect);
                }
            }




            // This is reached only when both lookups succeed; otherwise the exception propagates
            // after the connection is killed.
            return lc;
        }






        #endregion
    }
}
