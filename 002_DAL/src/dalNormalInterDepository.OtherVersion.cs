/*
 * Builds depository instruction data and notional pool transfer data by calling the
 * dematInstructions and DematInsertion libraries, and reads pool account numbers with a direct SQL
 * query. The constructor resolves loDB and opens a library connection on pL. The instruction,
 * notional transfer and export methods all run on that pL connection and then read
 * pL.gcErrormessage, because the library reports failures there rather than by throwing.
 * GetNormalDepository and getNotionalTransfer first write a slip book table to an XML file in the
 * download folder and pass its path to the library. GetDetailsforPoolToPrincipal uses only loDB
 * and leaves pL alone.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using dematInstructions;
using DematInsertion;
using System.Web.Configuration;

namespace DAL
{
    /// <summary>
    /// Inter-depository instructions, notional pool transfers and their export. Methods that use pL
    /// kill it in finally, so each instance serves one of them.
    /// </summary>
    public class dalNormalInterDepository
    {
        /// <summary>
        /// Used only by GetDetailsforPoolToPrincipal. The other methods reach the database through
        /// pL.
        /// </summary>
        Database loDB;
        /// <summary>
        /// Holds the most recent pL.gcErrormessage that a method read after a library call. Each
        /// method overwrites it before checking it.
        /// </summary>
        string lcErrormessage;

        #region CurrUserObj
        Model.modUser _currUserObj;
        public Model.modUser CurrUserObj { get { return _currUserObj; } set { _currUserObj = value; } }
        #endregion

        /// <summary>
        /// Library connection opened in the constructor and passed to every library call. The
        /// finally blocks kill it.
        /// </summary>
        Ldcommon.ldclasslibrary pL = null;

        public dalNormalInterDepository(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            loDB = DBHelper.GetDatabase(CurrUserObj);
            pL = new Ldcommon.ldclasslibrary();
            // Opens pL here, before any method passes it to getslipbook or the demat libraries.
            string error = DBConnection.Initconnection(CurrUserObj, pL, "");

        }
        /// <summary>
        /// OptionType picks the log text, procedure id, slip book kind and option. "CDSLTransfer"
        /// gives 792 with book 6 and option 6. "CDSLDebit" gives 860 with book 8 and option 8.
        /// "NSDLCredit" gives 862 with book 1 and the caller's option. Any other value, including
        /// the default "", logs 1448 and uses book 1 with the caller's option. Matching is exact
        /// and case-sensitive.
        /// </summary>
        public DataSet GetNormalDepository(long tnLastserialno, string tcSlipbookxmlfile, string tcDpid, string tcDepository, int tnOptionselected
            , string tcExchangecode, DateTime tdExecutiondate, int tnEntireserialno, long tnStartserial, long tnEndserial, string tcParentbroker
            , string tcOperation, int tnReinitialize, int tnClubisin, string tcOrderby, string OptionType= "")
        {
            DataSet loCommand = null;

            try
            {
                String Str = "|| DisplayClick From : Parameters : '" + tcDpid;
                int StringProcId = 1448;
                if (OptionType == "CDSLTransfer")
                {
                    Str = "|| FromCDSLTransDepository : DTID :  " + tcDpid;
                    StringProcId = 792;
                }else if(OptionType == "CDSLDebit")
                {
                    Str = "|| FromCDSLDebitNormalInterDepository : DTID : " + tcDpid;
                    StringProcId = 860;
                }
                else if (OptionType == "NSDLCredit")
                {
                    Str = "|| FromNSDLCreditNormalInterDepository : DTID : " + tcDpid;
                    StringProcId = 862; 
                }

                // The history entry is written before the slip book is read, so it is logged even
                // when a later step throws.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("", Str , StringProcId, "", "", "", 0, true);

                // A separate library instance is used only to make the getslipbook call, and pL is
                // passed in as the last argument.
                Ldcommon.ldclasslibrary L1 = new Ldcommon.ldclasslibrary();
                DataTable lodt1svw_slipbook ;

                if (OptionType == "CDSLDebit")
                {
                    lodt1svw_slipbook = L1.getslipbook(8, 0, "", "", "", pL);
                }
                else if (OptionType == "CDSLTransfer")
                {
                    lodt1svw_slipbook = L1.getslipbook(6, 0, "", "", "", pL);
                }
                else
                {
                    lodt1svw_slipbook = L1.getslipbook(1, 0, "", "", "", pL);
                }


                lodt1svw_slipbook.TableName = "svw_slipbook";
                // A fresh GUID names each file, so two calls never write to the same path. This
                // method does not delete the file afterwards.
                string loXmlFullPath = string.Format("{0}{1}.xml", bllBase.getDownloadPath(), Guid.NewGuid().ToString());
                // WriteSchema stores the column definitions along with the rows, so the reader
                // gets the typed table back.
                lodt1svw_slipbook.WriteXml(loXmlFullPath, XmlWriteMode.WriteSchema);
                deminst loDeminst = new deminst();
                // The caller's tnOptionselected is overridden so the option always matches the
                // slip book read above.
                if (OptionType == "CDSLDebit" || OptionType=="CDSLTransfer")
                {
                    if (OptionType == "CDSLTransfer")
                    {
                        tnOptionselected = 6;
                    }
                    else
                    {
                        tnOptionselected = 8;
                    }
                }
                // Only the date part of the execution date is passed, so 14:30 on a given day goes
                // through as midnight of that day.
                loCommand = loDeminst.DematInstruction(pL, tnLastserialno, loXmlFullPath, tcDpid, tcDepository, tnOptionselected, tcExchangecode, tdExecutiondate.Date, tnEntireserialno, tnStartserial, tnEndserial, tcParentbroker, tcOperation, tnReinitialize, tnClubisin, tcOrderby);
                
                // The library signals failure through pL.gcErrormessage and not by throwing, so
                // the message must be checked after the call returns.
                lcErrormessage = pL.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    // Here the error text goes through ODBCError.ErrorList before it is thrown.
                    throw new Exception(ODBCError.ErrorList(lcErrormessage));
                }
                
                return loCommand;
            }
            finally
            {
                // Runs on success and on a throw alike, so pL cannot be used by a later call on
                // this instance.
                DBConnection.Kill(pL);
            }
        }

      
        public string DirPath()
        {
            // Fixed root of drive C. It is not read from configuration.
            return @"c:\";
        }
        /// <summary>
        /// Reads only the first cell of the first row. An empty table throws
        /// IndexOutOfRangeException, and a DBNull cell gives an empty path.
        /// </summary>
        private GetDirPath ResultSetFormation(DataTable dtPath)
        {
            GetDirPath resultPath;
            GetDirPath obj = new GetDirPath();
            obj.DirPath = dtPath.Rows[0][0].ToString();
            resultPath = obj;
            return resultPath;
        }

        public  DataTable getNotionalTransfer(String tcExchangecode, String tcBooktypecode, int tnSettlement, String tcRcbdlfile, DateTime tdTransactiondate, String tcBooktype, String tcDepository
        , String tcExchangeOperation, out String tcFiletoimport, int tnDirectpayoutallocation, String tcNsdlbooktype, String tcCdslbooktype, DateTime tdExecutiondate, string tcFiletype, out DataTable loNotional, GetDirPath tcOutputlocation)
        {
            try
            {
                // The library result below replaces this empty table.
                DataTable loDt = new DataTable();

                // pL1 reads the slip book and goes to the library together with loLdmaster as
                // extra instances. pL remains the connection that is passed.
                Ldcommon.ldclasslibrary pL1 = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary loLdmaster = new Ldcommon.ldclasslibrary();
                DematInsertion.DematInsert loDemat = new DematInsertion.DematInsert();
                // Always 0 here.
                int lnNsdleffect = 0;
                // Slip book kind 1 is always read here, whereas GetNormalDepository picks it from
                // OptionType.
                DataTable lodt1svw_slipbook = pL1.getslipbook(1, 0, "", "", "", pL);
                lodt1svw_slipbook.TableName = "svw_slipbook";
                string loXmlFullPath = string.Format("{0}{1}.xml", bllBase.getDownloadPath(), Guid.NewGuid().ToString());
                lodt1svw_slipbook.WriteXml(loXmlFullPath, XmlWriteMode.WriteSchema);

                // The download folder is passed as the working path. The callee must assign
                // tcFiletoimport and loNotional, since both are out values.
                loDt = loDemat.Notionalpooltopoolconversion(lnNsdleffect, tcExchangecode, tcBooktypecode, tnSettlement, pL, tcRcbdlfile, tdTransactiondate, bllBase.getDownloadPath(), "", tcBooktype, tcDepository
                , tcExchangeOperation, out tcFiletoimport, tnDirectpayoutallocation, tcNsdlbooktype, tcCdslbooktype, pL1, loLdmaster, tdExecutiondate, loXmlFullPath, tcFiletype, out loNotional);

                    // The raw message is thrown here, without the ODBCError.ErrorList step that
                    // GetNormalDepository applies.
                    lcErrormessage = pL.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrormessage))
                    {
                        throw new Exception(lcErrormessage);
                    }
                return loDt;
            }
            finally
            {
                DBConnection.Kill(pL);
            }
        }



        public string getNotionalTransferExport(String tcFilepath, String tcXmlFile, DateTime tdExecutiondate, int tnDirectexport
            , int tnTransnet, int tnSettlementPocket, String tcDepository, String tcOperation, String tcExchangecode, int tnSettlement
            , string tcGroupCode, string tcDpCode, out DataTable tcFileName)
        {
            try
            {
                DematInsert loDemat = new DematInsert();
                Ldcommon.ldclasslibrary pL1 = new Ldcommon.ldclasslibrary();
                string loJvrncvFile = string.Empty;

                // ExportDematNotional assigns its own table through the out argument, which
                // replaces this one.
                tcFileName = new DataTable();
                    loJvrncvFile = loDemat.ExportDematNotional(pL, pL1,  tcFilepath,  tcXmlFile,  tdExecutiondate,  tnDirectexport,  tnTransnet,  tnSettlementPocket,  tcDepository,  tcOperation,  tcExchangecode,  tnSettlement, tcGroupCode,  tcDpCode , out  tcFileName);
                lcErrormessage = pL.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
                // Returns the string that ExportDematNotional gives back, and only when no error
                // message was reported.
                return loJvrncvFile;
            }
            finally
            {
                DBConnection.Kill(pL);
            }
        }

        /// <summary>
        /// The ? markers bind by position, so the financial year is added twice, once for each
        /// BETWEEN. Only account numbers that match STP_ACC in STPARAM are returned.
        /// </summary>
        public DataSet GetDetailsforPoolToPrincipal(string Exchange)
        {
            // There is no catch, so query errors reach the caller. The finally block only disposes
            // the command.
            DataSet loDs = new DataSet();
            DbCommand loCmd = null;
            String Str = string.Empty;
            try
            {
                // DISTINCT reduces an account number found on several client rows to a single row.
                Str = "SELECT DISTINCT cm1.npsaccno npsaccno ";
                Str = Str +  " FROM client2 cl2, client1 cm1,STPARAM  WHERE cl2.party_code = cm1.party_code and ";
                // The first ? takes the firm number, matched against eff_tobpcode, and the second
                // takes the exchange. Both year markers need the year to fall within the client's
                // fincyearini to fincyearend range.
                Str = Str + " cm1.eff_tobpcode = ? and cl2.exchange = ? and custodian_code = BRANCH_CD and cm1.npsaccno = STP_ACC AND ? BETWEEN cl2.fincyearini and cl2.fincyearend ";
                Str = Str + " AND ? BETWEEN cl2.fincyearini and cl2.fincyearend ORDER BY cm1.npsaccno";
                loCmd = loDB.GetSqlStringCommand(Str);
                // The names are only labels. Binding follows the order in which parameters are
                // added, so this must stay firm, exchange, year, year, matching the ? markers.
                loDB.AddInParameter(loCmd, "ip_firmnumber", DbType.String, CurrUserObj.FirmNumber);
                loDB.AddInParameter(loCmd, "ip_exchange", DbType.String, Exchange);
                loDB.AddInParameter(loCmd, "ip_financialyear", DbType.String, CurrUserObj.FinancialYear);
                loDB.AddInParameter(loCmd, "ip_financialyear2", DbType.String, CurrUserObj.FinancialYear);
                // The cursor parameter is added after all four inputs, so it does not take a place
                // among the ? bindings.
                DBHelper.AddCursor(ref loCmd, "cur_output");
                loDs = loDB.ExecuteDataSet(loCmd);
            }
            finally
            {
                // Disposes the command on success and on failure. The DataSet is returned only
                // when ExecuteDataSet did not throw.
                if (loCmd != null) loCmd.Dispose();
            }
            return (loDs);
        }
    }
}
