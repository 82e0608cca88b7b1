/*
 * Second part of the early pay-in class, holding an older GetEarlyPayIn overload and a matching
 * export overload. Both use loLdcommon, which the constructor in the other part connects.
 * GetEarlyPayIn writes the slip book to a GUID-named XML file and passes it to
 * deminst.EarlyPayininstruction. getEarlyPayInExport calls deminst.ExportEarlyPayin. After each
 * library call, the status text in loLdcommon.gcErrormessage is checked and thrown as an exception
 * when it reports a failure.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Web;
using System.Web.Security;

namespace DAL
{
    /// <summary>
    /// Builds and exports early pay-in instructions. Only getEarlyPayInExport kills loLdcommon, so an
    /// instance that has exported cannot be used again.
    /// </summary>
    public partial class dalEarlyPayIn
    {
        /// <summary>
        /// Last status text read from loLdcommon, held here so it can be thrown.
        /// </summary>
        string lcErrormessage;

        #region CurrUserObj
        /// <summary>
        /// A field of its own, separate from mUserObj, which backs CurrUserObj in the other part.
        /// The methods here read CurrUserObj, not this field.
        /// </summary>
        Model.modUser _currUserObj;
        #endregion


        /// <summary>
        /// Passes tnOptionselected through unchanged. The cash and ex-cash filters are converted
        /// with bllBase.ClearExchConvert using "2" and "3". loLdcommon is not killed here, so an
        /// export can follow on the same instance.
        /// </summary>
        public DataSet GetEarlyPayIn(int tnLastserialno, string tcDpid, string tcDepository, int tnOptionselected, string tcExchangecode, DateTime tdExecutiondate
            , int tnEntireserialno, long tnStartserial, long tnEndserial, string tcCashsettlementfilter, string tcExcashsettlementfilter, string tcOperation, int tnReinitialize, int tnClubisin, string tcOrderby, string tcDematsettlementfilter)
        {

            // The log text names process 1118 and gives the execution date as day, short month
            // name and four-digit year.
            String lcStr = "Option Clicked (procid : 1118"  + ")" + "|| Parameters : '" + tdExecutiondate.ToString("dd-MMM-yyyy") + "'|| Initial";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("", lcStr, Convert.ToInt32(1118), "", "", "", 0, true);

            DataSet loCommand = new DataSet();
            String lcSlipbookxmlfileFullPath = string.Empty;
            Ldcommon.ldclasslibrary L1 = new Ldcommon.ldclasslibrary();
            DataTable lodt1svw_slipbook = L1.getslipbook(1, 0, "", "", "", loLdcommon);
            // When the text getslipbook left in loLdcommon does not start with "OK", the run stops
            // before any file is written.
            lcErrormessage = loLdcommon.gcErrormessage;
            if (lcErrormessage.Substring(0, 2) != "OK")
            {
                throw new Exception(lcErrormessage);
            }
            else
            {
                lodt1svw_slipbook.TableName = "svw_slipbook";
                // A new GUID per call keeps runs from sharing a file. WriteXml depends on the
                // table name set just above.
                lcSlipbookxmlfileFullPath = string.Format("{0}{1}.xml", bllBase.getDownloadPath(), Guid.NewGuid().ToString());
                lodt1svw_slipbook.WriteXml(lcSlipbookxmlfileFullPath, XmlWriteMode.WriteSchema);
                dematInstructions.deminst loDeminst = new dematInstructions.deminst();

                    loCommand = loDeminst.EarlyPayininstruction(loLdcommon, tnLastserialno, lcSlipbookxmlfileFullPath, tcDpid, tcDepository, tnOptionselected, tcExchangecode, tdExecutiondate, tnEntireserialno, tnStartserial, tnEndserial, bllBase.ClearExchConvert(tcCashsettlementfilter, "2"), bllBase.ClearExchConvert(tcExcashsettlementfilter, "3"), tcOperation, tnReinitialize, tnClubisin, tcOrderby, tcDematsettlementfilter);
                lcErrormessage = loLdcommon.gcErrormessage;
                // After the instruction build the check uses ErrorHelper.HasError rather than the
                // "OK" prefix.
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

            }
            // Reached only when neither check threw, and carries the DataSet built by
            // EarlyPayininstruction.
            return loCommand;     
        }
        public DataTable getEarlyPayInExport(string tcFilepath, string tcXmlFile, string tcDpCode, int tnSpeedeformat, int tnActualpayin, int tnDirectexport,
        DateTime tdExecutiondate, int tnNsdledpm, string tcDepository, int tnTransnet)
        {
            try
            {
                // Same log text as GetEarlyPayIn except for the closing label.
                String lcStr = "Option Clicked (procid : " + "1118" + ")" + "|| Parameters : '" + tdExecutiondate.ToString("dd-MMM-yyyy") + "'|| Early Pay In";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("", lcStr, Convert.ToInt32(1118), "", "", "", 0, true);

                // L1 is passed to ExportEarlyPayin as the second library argument, after
                // loLdcommon.
                Ldcommon.ldclasslibrary L1 = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary loLd = new Ldcommon.ldclasslibrary();
                dematInstructions.deminst loDeminst = new dematInstructions.deminst();
                // loLd is a fresh library object. loLdcommon carries the connection from the constructor
                // and the error text read below.
                DataTable loDt = loDeminst.ExportEarlyPayin(loLdcommon, L1, loLd, tcFilepath, tcXmlFile, tcDpCode, tnSpeedeformat, tnActualpayin, tnDirectexport, tdExecutiondate, tnNsdledpm, tcDepository, tnTransnet);
                lcErrormessage = loLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage)) { 
                       throw new Exception(lcErrormessage);
                }
                return loDt;
            }
            finally
            {
                // Kills loLdcommon on success and on failure.
                DBConnection.Kill(loLdcommon);
            }
        }


    }
}
