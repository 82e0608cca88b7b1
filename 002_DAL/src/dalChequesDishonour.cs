#region
using Ldcommon;
using System;
using Model;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Linq;



#endregion

namespace DAL
{
    /// <summary>
    /// Each public method follows the same order. It records an option history entry, calls a
    /// report component with the shared _objLib, and turns a non-empty _objLib.gcErrormessage into
    /// an exception.
    /// </summary>
    public partial class dalChequesDishonour
    {
        #region Variables

        Database _db = null;
        private modUser _CurrUserObj = null;

        ldclasslibrary _objLib = null;
        string gcErrorMessage = string.Empty;
        DataTable _dtBase = new DataTable();

        #endregion

        #region Properties

        private modUser CurrUserObj
        {
            get
            {
                return this._CurrUserObj;
            }
            set
            {
                this._CurrUserObj = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The connection state lives in _objLib, which every later call hands to the report
        /// components.
        /// </summary>
        public dalChequesDishonour(modUser vCurrentObj)
        {
            _objLib = new ldclasslibrary();
            CurrUserObj = vCurrentObj;
            string gcErrorMessageInitconnect = DBConnection.Initconnection(
                CurrUserObj,
                _objLib);
        }

        #endregion

        #region Public Functions

        #region GetChequeDishonourDet

        /// <summary>
        /// function for getting cheque dishonour details
        /// </summary>
        /// <param name="tdStartDate"></param>
        /// <param name="tdEndDate"></param>
        /// <param name="tcClientcode"></param>
        /// <returns></returns>
        public DataTable GetChequeDishonourDet(
            DateTime tdStartDate,
            DateTime tdEndDate,
            string tcClientcode)
        {

            try
            {
                // A client code is logged as "Chequedishonour(" followed by the code under message
                // 2775. Without one, the date range is logged under 1195.
                if (!string.IsNullOrWhiteSpace(tcClientcode))
                {
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(
                        "Chequedishonour.cs",
                        "Chequedishonour(" + tcClientcode,
                        2775, "5.5.11");

                }
                else
                {
                    // This builds "(dd-MMM-yyyy:dd-MMM-yyyy:)" with nothing after the last colon.
                    // MMM uses the current culture's abbreviated month names.
                    string tcInputvalue = "(" + tdStartDate.ToString("dd-MMM-yyyy")
                        + ":" + tdEndDate.ToString("dd-MMM-yyyy")
                        + ":" + ")";

                    string tcMessage = "Chequedishonour.cs";
                    int tnMessageno = 1195;

                    new dalLDClassLibrary(CurrUserObj).OptionHistory(
                        tcMessage,
                        tcInputvalue,
                         tnMessageno,
                        "5.5.11");

                }

                chequeprint.Cqprint _oCheque = new chequeprint.Cqprint();
                _dtBase = _oCheque.Chequedishonour(_objLib, tdStartDate, tdEndDate, tcClientcode);

                // The components report failure through gcErrormessage rather than by throwing, so
                // this check is the only point where an error surfaces to the caller.
                gcErrorMessage = _objLib.gcErrormessage;

                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }
            }
            finally
            {
                // This runs whether the call returned or threw, including when the error check
                // above throws.
                DBConnection.Kill(_objLib);
            }

            return _dtBase;
        }


        #endregion

        #region GetVarMarginDetails

        /// <summary>
        /// function for getting varmargin details
        /// </summary>
        /// <param name="tdStartDate"></param>
        /// <param name="tdEndDate"></param>
        /// <param name="tcClientcode"></param>
        /// <returns></returns>
        public DataTable GetVarMarginDetails(
             DateTime tdStartDate,
             DateTime tdEndDate, string tcClientcode)
        {
            try
            {
                string tcInputvalue = "(" + tdStartDate.ToString("dd-MMM-yyyy")
                + ":" + tdEndDate.ToString("dd-MMM-yyyy")
                + ":" + ")";

                string tcMessage = "Varmargin.cs";
                int tnMessageno = 577;

                new dalLDClassLibrary(CurrUserObj).OptionHistory(
                    tcMessage,
                    tcInputvalue,
                    tnMessageno,
                    "5.5.11");

                Inspection.Inspectionofbooksofaccounts objInspect = new Inspection.Inspectionofbooksofaccounts();
                _dtBase = objInspect.getVarmargindetails(tdStartDate,
                    tdEndDate, _objLib, tcClientcode);

                gcErrorMessage = _objLib.gcErrormessage;

                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }

            }
            finally
            {
                DBConnection.Kill(_objLib);
            }

            return _dtBase;
        }


        #endregion

        #region GetManualSpanJVDet

        /// <summary>
        /// function for getting manual span jv details
        /// </summary>
        /// <param name="tdStartDate"></param>
        /// <param name="tdEndDate"></param>
        /// <param name="cSegmentPermitted"></param>
        /// <returns></returns>
        public DataTable GetManualSpanJVDet(string tcExchane,
           string Operation,
            DateTime tdStartDate,
            DateTime tdEndDate,
            string cSegmentPermitted
            )
        {
            try
            {

                // Same shape as the other input values, but with "20" in the last slot, giving
                // "(start:end:20)".
                string tcInputvalue = "(" + tdStartDate.ToString("dd-MMM-yyyy")
                + ":" + tdEndDate.ToString("dd-MMM-yyyy")
                + ":" + "20" + ")";

                string tcMessage = "EXCHANGEMARGIN.cs";
                int tnMessageno = 2619;

                new dalLDClassLibrary(CurrUserObj).OptionHistory(
                    tcMessage,
                    tcInputvalue,
                    tnMessageno,
                    "5.5.11");

                string sqlstr = String.Empty;
                int cChkAc = 0;

                DataSet dsLoanledger = new DataSet();
                DbCommand cmdSelectLoanledger = null;

                DataTable dtMarginAcc;

                // This takes ACCODE from the rows carrying the latest tpassigndate for segment 'M'
                // whose tpconsider is 1.
                sqlstr = @" SELECT trim(ACCODE)Accode
                            FROM   OMCONTROLP
                            WHERE  tpassigndate = (SELECT MAX(tpassigndate)FROM omcontrolp)
                            AND SEGMENT = 'M'";

                sqlstr += @" AND tpconsider = 1";
                sqlstr = sqlstr + @" AND ( EFFFROMDT <= TO_DATE ('" + _objLib.gcFirmnumber + "','dd/MM/yyyy'))";

                _db = DBHelper.GetDatabase(CurrUserObj);
                cmdSelectLoanledger = _db.GetSqlStringCommand(sqlstr);
                DBHelper.AddCursor(ref cmdSelectLoanledger);
                dsLoanledger = _db.ExecuteDataSet(cmdSelectLoanledger);

                dtMarginAcc = dsLoanledger.Tables[0];

                // cChkAc stays 0 when no row matches. Convert.ToInt16 throws if the first ACCODE
                // is not numeric or lies outside -32768 to 32767.
                if (dtMarginAcc != null && dtMarginAcc.Rows.Count > 0)
                {
                    cChkAc = Convert.ToInt16(dtMarginAcc.Rows[0]["Accode"]);
                }


                spanmargin.exchangemargin _objshare = new spanmargin.exchangemargin();

                #region Check parameters

                // The first matching branch wins, so "BOTH" with "Y" yields 5. The comparisons are
                // ordinal and case-sensitive. Any unmatched pair, or a cSegmentPermitted other
                // than "Y" or "C", leaves the default 1.
                int tncChkSeg = 1;

                if ((Operation == "BSE") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 2;

                else if ((Operation == "NSE") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 3;

                else if ((Operation == "NSX") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 4;

                else if ((Operation == "BOTH") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 5;

                else if ((Operation == "NSDXTPO") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 6;

                else if ((Operation == "NCDEX") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 7;

                else if ((Operation == "MCX") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 8;

                else if ((Operation == "NEBOS") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 9;

                else if ((Operation == "NMCXPO") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 10;

                else if ((Operation == "MCXPO") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 11;

                else if ((Operation == "BOTH") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 12;

                else if ((Operation == "BOTH") && (cSegmentPermitted == "C"))
                    tncChkSeg = 13;

                else if ((Operation == "BSE") && (cSegmentPermitted == "C"))
                    tncChkSeg = 14;

                #endregion



                _dtBase = _objshare.ExchangeSpandebit(tdStartDate, tdEndDate, tncChkSeg, _objLib, tcExchane);

                gcErrorMessage = _objLib.gcErrormessage;

                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }

            }
            finally
            {
                DBConnection.Kill(_objLib);
            }

            return _dtBase;
        }


        #endregion

        #region

        /// <summary>
        /// function for saving exchange span debit 
        /// </summary>
        /// <param name="tcSeriescode"></param>
        /// <param name="tcExchcode"></param>
        /// <param name="tcNarrationline1"></param>
        /// <param name="tcNarrationline2"></param>
        /// <param name="tcNarrationline3"></param>
        /// <param name="tcNarrationline4"></param>
        /// <param name="tcSpecialjv"></param>
        /// <param name="tcOffsetaccount"></param>
        /// <param name="tdJournaldate"></param>
        /// <param name="tdReversaldate"></param>
        /// <param name="tcOutputfile"></param>
        /// <param name="tcXmlfile"></param>
        /// <returns></returns>
        public DataTable Saveexchangespandebit(
            string tcSeriescode,
            string tcExchcode,
            string tcNarrationline1,
            string tcNarrationline2,
            string tcNarrationline3,
            string tcNarrationline4,
            string tcSpecialjv,
            string tcOffsetaccount, DateTime tdJournaldate,
            DateTime tdReversaldate,
            out string tcOutputfile,
            string tcXmlfile)
        {
            DataTable _dtSaveBase = new DataTable();
            // An out parameter must be assigned before the method can return. The call below also
            // sets it through its own out argument.
            tcOutputfile = string.Empty;
            // The choice is always 0 from this method.
            int tnChoice = 0;
            string tcFilePath = bllBase.getDownloadPath();
            // gcPassedFileName is read through the type, so it is shared by every instance and not
            // taken from this call.
            string tcFileName = ldclasslibrary.gcPassedFileName;


            try
            {
                spanmargin.exchangemargin _objshare = new spanmargin.exchangemargin();

                _dtSaveBase = _objshare.Saveexchangespandebit(_objLib,
                    tnChoice,
                    tcFilePath,
                    tcSeriescode,
                    tcFileName,
                    tcExchcode,
                    tcNarrationline1,
                    tcNarrationline2,
                    tcNarrationline3,
                    tcNarrationline4,
                    tcSpecialjv, tcOffsetaccount,
                    tdJournaldate, tdReversaldate,
                    out tcOutputfile, tcXmlfile);

                string tcErrorMessage = _objLib.gcErrormessage;

                if (ErrorHelper.HasError(tcErrorMessage))
                {
                    throw new Exception(tcErrorMessage);
                }
            }
            finally
            {
                DBConnection.Kill(_objLib);
            }

            return _dtSaveBase;


        }

        #endregion

        #region GetClientPldgeDetails 

        /// <summary>
        /// Function to get client pledge details
        /// </summary>
        /// <param name="tdTransdate"></param>
        /// <param name="tdMarketdate"></param>
        /// <param name="tnExchangepledge"></param>
        /// <param name="lcXmlFileName"></param>
        /// <returns></returns>
        public DataTable GetClientPldgeDetails(DateTime tdTransdate,
             DateTime tdMarketdate,
            int tnExchangepledge, out string lcXmlFileName)
        {
            try
            {
                DataTable dtBase = new DataTable();
                DataTable dtReport = new DataTable();
                lcXmlFileName = string.Empty;
                string tcInputvalue = "(" + tdTransdate.ToString("dd-MMM-yyyy") + ")";
                string tcMessage = "sebiactionreport.cs";
                int tnMessageno = 2777;

                // Pledge type 0 is logged as BSE under message 2628. Every other value keeps
                // message 2777 with just the date.
                if (tnExchangepledge == 0)
                {
                    tcInputvalue = "BSE" + "(" + tdTransdate.ToString("dd-MMM-yyyy") + ")";
                    tcMessage = "sebiactionreport.cs";
                    tnMessageno = 2628;
                }

                new dalLDClassLibrary(CurrUserObj).OptionHistory(
                        tcMessage,
                        tcInputvalue,
                        tnMessageno, "5.5.11");

                jalletro.Sebienreport _obj = new jalletro.Sebienreport();
                dtBase = _obj.SebiBankPledge_unpledge(tdTransdate,
                    tdMarketdate, _objLib, tnExchangepledge);

                gcErrorMessage = _objLib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }

                // The GUID keeps concurrent calls from overwriting each other's file. The returned
                // name carries neither the folder nor the ".xml" extension, so the caller must add
                // both again.
                var xmlFile = "Table_" + Guid.NewGuid().ToString();
                // The target folder lies under the application's base directory.
                var xmlPath = string.Format(@"{0}static_data\\Activestatic\", AppDomain.CurrentDomain.BaseDirectory);

                // With exchange pledge 0, only rows whose PENDINGDEPOSITLOCK is above zero are
                // written. If no row qualifies, no file is written, but lcXmlFileName is still
                // set. Any other value writes the whole table, even when it has no rows.
                if (tnExchangepledge == 0 && dtBase != null && dtBase.Rows.Count > 0)
                {
                    // Field<decimal> throws if the column is not decimal or holds DBNull, so every
                    // row must carry a numeric value here.
                    var pendingData = dtBase.AsEnumerable().Where(col => col.Field<decimal>("PENDINGDEPOSITLOCK") > 0).ToList();

                    // CopyToDataTable throws on an empty sequence, which is why the count is
                    // checked first.
                    if (pendingData != null && pendingData.Count() > 0)
                    {
                        dtReport = pendingData.CopyToDataTable();
                        dtReport.TableName = "LD_SebiBankPledgeInstruction";
                        // WriteSchema stores the column types with the data, so a reader can
                        // rebuild the table with the same types.
                        dtReport.WriteXml(xmlPath + xmlFile + ".xml", XmlWriteMode.WriteSchema);
                    }
                }
                else
                {
                    dtBase.TableName = "LD_SebiBankPledgeInstruction";
                    dtBase.WriteXml(xmlPath + xmlFile + ".xml", XmlWriteMode.WriteSchema);
                }

                lcXmlFileName = xmlFile;


                // The full table is returned, not the filtered rows written to the file.
                return dtBase;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }


        #endregion

        #region ExportExcPledgeScrip

        /// <summary>
        /// function for export excel pledge scrip. 
        /// </summary>
        /// <returns></returns>
        public DataTable ExportExcPledgeScrip(DateTime tdTransactiondate,
            string tcFilepath,
            string tcFilename,
            string tcExchangecode,
            string tcOperation, out string tcSebiExchfile, out string tcPledgeexportfile, out string tcCDSLExpfile)

        {

            try
            {

                string tcInputvalue = "(" + tdTransactiondate.ToString("dd-MMM-yyyy") + ")";
                string tcMessage = "sebiactionreport.cs";
                int tnMessageno = 2777;

                // All three outputs are cleared first, so any name the chosen branch does not set
                // comes back empty.
                tcSebiExchfile = tcPledgeexportfile = tcCDSLExpfile = string.Empty;

                // When both exchange code and operation are blank, the bank pledge/unpledge export
                // runs and only the CDSL file name is filled. Otherwise the client pledge export
                // runs and only the exchange and pledge export names are filled.
                if ((string.IsNullOrWhiteSpace(tcExchangecode)) && (string.IsNullOrWhiteSpace(tcOperation)))
                {
                    tcInputvalue = "BSE" + "(" + tdTransactiondate.ToString("dd-MMM-yyyy") + ")";
                    tcMessage = "Sebibankpledge.cs";
                    tnMessageno = 2628;
                }

                new dalLDClassLibrary(CurrUserObj).OptionHistory(
                        tcMessage,
                        tcInputvalue,
                        tnMessageno, "5.5.11");

                jalletro.Sebienreport _Sebienreport = new jalletro.Sebienreport();
                DataTable dtbase = new DataTable();

                if ((string.IsNullOrWhiteSpace(tcExchangecode)) && (string.IsNullOrWhiteSpace(tcOperation)))
                {
                    dtbase = _Sebienreport.SebiBankPledge_unpledge_export(tdTransactiondate,
                        _objLib,
                        tcFilepath,
                        tcFilepath + tcFilename,
                        out tcSebiExchfile, new AldeRia.ldclasslibrary(),
                        out tcCDSLExpfile);
                }
                else
                {
                    dtbase = _Sebienreport.SebiClientPledgeexport(tdTransactiondate,
                        _objLib,
                        tcFilepath,
                        tcFilepath + tcFilename,
                        tcExchangecode, tcOperation,
                        out tcSebiExchfile, out tcPledgeexportfile,
                        new AldeRia.ldclasslibrary());
                }

                gcErrorMessage = _objLib.gcErrormessage;

                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }

                return dtbase;
            }
            finally
            {
                DBConnection.Kill(_objLib);
            }
        }




        #endregion

        #region

        /// <summary>
        /// function for client wise pledgeunpledge details
        /// </summary>
        /// <param name="tdStartDate"></param>
        /// <param name="tdEndDate"></param>
        /// <returns></returns>
        public DataTable GetClientWisePledgeUnpledge(DateTime tdStartDate,
            DateTime tdEndDate)
        {
            // This local shadows the _dtBase field, so this method never changes the table the
            // other methods return. It also writes no option history and does not call
            // DBConnection.Kill.
            DataTable _dtBase = new DataTable();
            try
            {

                string tcSqlstr = string.Empty;

                tcSqlstr = "SELECT OMCLIENTP.FIRMNUM , ";
                tcSqlstr = tcSqlstr + "OMCLIENTP.CLICODE , ";
                tcSqlstr = tcSqlstr + "OMCLIENTP.CLINAME , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.BPID , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.DPACCNO , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.DPACCTYPE , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.SCRIPCODE , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.ISINCODE , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.FRACTION , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.FREQRICEINST , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.INSTNUM , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.INSTDATE , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.TOKENNUM , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.UPDQTY , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.UPDBY , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.UPDDT , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.QTYAVAIL , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.QTYPLEDGED , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.tpdate , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.intype , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.endt , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.reference , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.qtyunplg , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.clientid , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.clientdpid , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.exchange , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.requestno , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.confirmno , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.pldgtypu , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.qtytype , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.fundpool , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.pldgsamtdy , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.prevdayqty , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.dpid , ";
                tcSqlstr = tcSqlstr + "OMGREENPLEDGESCRIP.cflag,OMCLIENTP.FNAME,OMCLIENTP.R7 ";
                tcSqlstr = tcSqlstr + "FROM OMGREENPLEDGESCRIP  INNER JOIN OMCLIENTP ON ( OMGREENPLEDGESCRIP.COMPANYCODE = OMCLIENTP.COMPANYCODE ) ";
                tcSqlstr = tcSqlstr + "and ( OMGREENPLEDGESCRIP.CLICODE = OMCLIENTP.CLICODE ) ";
                tcSqlstr = tcSqlstr + "WHERE ( ( OMCLIENTP.FIRMNUM = '" + CurrUserObj.FirmNumber + "') ";
                // BETWEEN includes both ends, and .Date drops the time, so the whole end day is
                // included. The dates go in as dd-MMM-yyyy text, so the comparison relies on
                // Oracle converting them under the session's date settings.
                tcSqlstr = tcSqlstr + "AND ( OMGREENPLEDGESCRIP.TPDATE BETWEEN '" + tdStartDate.Date.ToString("dd-MMM-yyyy") + "' ";
                tcSqlstr = tcSqlstr + "AND '" + tdEndDate.Date.ToString("dd-MMM-yyyy") + "' ) )";
                // The adapter is kept on _objLib and uses its connection string. Fill opens and
                // closes the connection itself when it is not already open.
                _objLib.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(
                    tcSqlstr, _objLib.gcConn);
                _objLib.moDataadapter.Fill(_dtBase);

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return _dtBase;

        }


        #endregion

        #endregion


    }
}
