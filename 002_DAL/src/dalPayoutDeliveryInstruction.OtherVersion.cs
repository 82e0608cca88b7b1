/*
 * Builds payout delivery instructions for one user. The constructor opens a connection on a shared
 * ldclasslibrary instance. GetPayoutInstruction logs a history event, checks the slip book read,
 * and saves the slip book to a GUID-named XML file. It then passes that file to
 * dematInstructions.deminst.DematInstruction with option 3, raises an exception when
 * gcErrormessage reports an error, and kills the connection in finally.
 */
using System;
using System.Data;
using WELVAVEX.Windows.BLL;
using WELVAVEX.Windows.Model;
using WELVAVEX.WINDOWS.KeyValues;
using WELVAVEX.WINDOWS.BLL;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Ldcommon;
using dsplstatement;
namespace DAL
{
    public class dalPayoutDeliveryInstruction
    {
        #region "Database object"
        /// <summary>
        /// Set from the user in the constructor; the method here works through _ldclass only.
        /// </summary>
        Database MyDb;
        string tcErrormsg = null;
        Model.modUser _CurrUserObj;
        /// <summary>
        /// Holds the connection opened by the constructor; GetPayoutInstruction kills it when it
        /// ends.
        /// </summary>
        Ldcommon.ldclasslibrary _ldclass = null;
        #endregion

        #region "Constructors "

        public dalPayoutDeliveryInstruction(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            MyDb = DBHelper.GetDatabase(CurrUserObj);
            _ldclass = new Ldcommon.ldclasslibrary();
            System.String initconnectrtn = DBConnection.Initconnection(CurrUserObj, _ldclass, "");
        }

        #endregion

        #region "Properties"

        public Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        #endregion

        #region "public spreads"

        /// <summary>
        /// This routine populates data in the datagridview 
        /// </summary>
        /// <param name="tnLastserialno">optional</param>
        /// <param name="tcSlipbookxmlfile">mandatory</param>
        /// <param name="tcDpid">mandatory</param>
        /// <param name="tcDepository">mandatory</param>
        /// <param name="tnOptionselected">mandatory</param>
        /// <param name="tcExchangecode">optional</param>
        /// <param name="tdExecutiondate">mandatory</param>
        /// <param name="tnEntireserialno">mandatory</param>
        /// <param name="tnStartserial">mandatory</param>
        /// <param name="tnEndserial">mandatory</param>
        /// <param name="tcParentbroker">optional</param>
        /// <param name="tcOperation">mandatory</param>
        /// <param name="tnReinitialize">1 - Y / 0 - N</param>
        /// <param name="tnClubisin">optional</param>
        /// <param name="tcOrderby">optional</param>
        /// <returns></returns>
        public DataSet GetPayoutInstruction(System.Int64 tnLastserialno,
                                        System.String tcSlipbookxmlfile,
                                        System.String tcDpid,
                                        System.String tcDepository,
                                        System.Int32 tnOptionselected,
                                        System.String tcExchangecode,
                                        System.DateTime tdExecutiondate,
                                        System.Int32 tnEntireserialno,
                                        System.Int64 tnStartserial,
                                        System.Int64 tnEndserial,
                                        System.String tcParentbroker,
                                        System.String tcOperation,
                                        System.Int32 tnReinitialize,
                                        System.Int32 tnClubisin,
                                        System.String tcOrderby)
        {
            DataSet dsReturn = null;
            try
            {
                // History goes in first, with the execution date and the exchange code, so the
                // event is logged even when the later steps throw.
                System.Int32 tcEventCode = 328;
                System.String tcEventdesc = "Executed on " + tdExecutiondate + "";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("DEMAT", tcEventdesc, tcEventCode, tcExchangecode: tcExchangecode);
                Ldcommon.ldclasslibrary clkxml = new Ldcommon.ldclasslibrary();
                DataTable dtxml = clkxml.getslipbook(1, 0, "", "", "", _ldclass);
                // The slip book read is checked before anything is written: gcErrormessage must
                // begin with OK, or its text becomes the exception.
                tcErrormsg = _ldclass.gcErrormessage;

                if (tcErrormsg.Substring(0, 2) != "OK")
                {
                    throw new Exception(tcErrormsg);
                }
                dtxml.TableName = "table1";
                // The file is written with its schema, under a GUID name in the download path;
                // DematInstruction reads the slip book from this file.
                String xmlpath = String.Format("{0}" + Guid.NewGuid().ToString() + "" + ".xml", bllBase.getDownloadPath());
                dtxml.WriteXml(xmlpath, XmlWriteMode.WriteSchema);

                dematInstructions.deminst obj = new dematInstructions.deminst();
                // Option 3 is fixed and the parent broker is passed empty. Unlike
                // GetInterSettlementTransfer, the execution date keeps its time part.
                dsReturn = obj.DematInstruction(
                                                _ldclass, tnLastserialno,
                                                xmlpath,
                                                tcDpid,
                                                tcDepository,
                                                3,
                                                tcExchangecode,
                                                tdExecutiondate,
                                                tnEntireserialno,
                                                tnStartserial,
                                                tnEndserial,
                                                "",
                                                tcOperation,
                                                tnReinitialize,
                                                tnClubisin,
                                                tcOrderby);
                tcErrormsg = _ldclass.gcErrormessage;

                // This second check uses ErrorHelper.HasError on the text left by
                // DematInstruction; the dataset is returned only if the check passes.
                if (ErrorHelper.HasError(tcErrormsg))
                {
                    throw new Exception(tcErrormsg);
                }
                return dsReturn;
            }
            finally
            {
                //Kill the DB Connection after all the datarows are retrieved
                DBConnection.Kill(_ldclass);
            }
        }
        #endregion

    }
}
