using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;
using System.Linq;


namespace DAL
{
    /// <summary>
    /// Data access for contract notes and the digital contract files built from them. The
    /// constructor opens a connection into LDCOM, and most public methods end by passing LDCOM to
    /// DBConnection.Kill in a finally block, whatever the outcome.
    /// </summary>
    public partial class dalContracts
    {
        private string errormsg = String.Empty;
        private Ldcommon.ldclasslibrary LDCOM = null;
        private modUser _CurrUser = null;
        public dalContracts(Model.modUser currUser)
        {
            LDCOM = new Ldcommon.ldclasslibrary();
            _CurrUser = currUser;
            string ErrorMsg = DBConnection.Initconnection(currUser, LDCOM);
        }

        /// <summary>
        /// Builds the derivatives contract note data set. tcGroupName goes into the XML file name
        /// only and is not passed to the query. tcCliinstfilter is passed only on the
        /// non-negotiated path.
        /// </summary>
        public DataSet derivativescontract(string tcExchangecode, string tcBooktypecode, string tcGroupName, int tnSettlement, string tcClientfilter, DateTime tdTransactiondate,
                                 int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection, bool tlContbillcombine, string tcExchangeOperation, string tcScripfilter, int tnSortorder,
                                 int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcCliinstfilter, 
                                 string tcStartClientCode, string tcEndClientCode, out string vXmlFileName,bool MessageBox = true, DataTable Settle = null)
        {
            try
            {
                DataSet vContracts_derivatives = new DataSet();
                vXmlFileName = String.Empty;
                contract.exchangecontract dal = new contract.exchangecontract();
                AldeRia.ldclasslibrary aldeRia = new AldeRia.ldclasslibrary();
                // NEGOTIATED books go through derivativescontract. Every other book type goes
                // through cashcontract.
                if(tcBooktypecode == "NEGOTIATED")
                { 
                                vContracts_derivatives = dal.derivativescontract(LDCOM, tcExchangecode, tcBooktypecode, 
                                tnSettlement, tcClientfilter, tdTransactiondate, tnPrintbouncedcontract, tnOnlyfailures, tnAnglselection, 
                                tlContbillcombine, tcExchangeOperation, tcScripfilter, tnSortorder, tnEntirecontract, tnStartcontractno, tnEndcontractno, 
                                tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, aldeRia, 
                                tcStartClientCode, tcEndClientCode);
                }
                else
                {
                    // Exercise, assignment and explicit long trade books always run with angle
                    // selection 1, whatever the caller passed.
                    if (tcBooktypecode == "EXERCISE" | tcBooktypecode == "ASSIGNMENT" | tcBooktypecode == "EXPLICITLONGTRADE")
                        tnAnglselection = 1;

                    vContracts_derivatives = dal.cashcontract(LDCOM, tcExchangecode, tcBooktypecode,
                               tnSettlement, tcClientfilter, tdTransactiondate, tnPrintbouncedcontract, tnOnlyfailures, tnAnglselection,
                               tlContbillcombine, tcExchangeOperation, tcScripfilter, tnSortorder, tnEntirecontract, tnStartcontractno, tnEndcontractno,
                               tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcCliinstfilter, aldeRia, 
                               tcStartClientCode, tcEndClientCode);
                }
                errormsg = LDCOM.gcErrormessage;
                string vError = String.Empty;
                // With MessageBox false, an error reported in LDCOM.gcErrormessage is not thrown,
                // and the data set is returned as it came back.
                if (MessageBox)
                    if (ErrorHelper.HasError(errormsg, out vError))
                        throw new System.Exception(vError);
                if (errormsg.Substring(0, 3) == "ERR")
                {
                    // Copy() is required here because a DataTable can belong to only one DataSet.
                    // The same applies to Settle below.
                    DataSet FirmDetails = new dalContracts(_CurrUser).GetFirmDetails();
                    vContracts_derivatives.Tables.Add(FirmDetails.Tables[0].Copy());
                    if(Settle!= null)
                        vContracts_derivatives.Tables.Add(Settle.Copy());
                    // The download path is the format argument and is used as a prefix with no
                    // separator added. For example, exchange "NSE", group "A" and settlement 12
                    // give "<path>DerivativesContract_NSE_A_12_<guid>.xml". The guid keeps names
                    // unique across runs. A null exchange code or group name throws at Trim.
                    vXmlFileName = String.Format(@"{0}DerivativesContract_" + tcExchangecode.Trim() + "_" 
                                    + tcGroupName.Trim() + "_" + tnSettlement.ToString().Trim() + "_" + Guid.NewGuid().ToString() + ".xml",bllBase.getDownloadPath());
                    // The schema is written with the data, so the file can be read back into a
                    // typed DataSet.
                    vContracts_derivatives.WriteXml(vXmlFileName, XmlWriteMode.WriteSchema);
                }
                return vContracts_derivatives;
            }
            finally
            {
                DBConnection.Kill(LDCOM);
            }

        }

        /// <summary>
        /// Writes one quoted, comma-separated line per row, followed by an optional copy into
        /// tcFilePath. CopyToDataTable throws when the source has no rows, so the caller must pass
        /// a non-empty table.
        /// </summary>
        public void GlobalDigitalDatFile(DataTable dataTable,
                                    string FileName,
                                    string tcFilePath = "")
        {
    
               DataTable dt = dataTable.AsEnumerable().
    Select(row => row).
    Distinct().CopyToDataTable();
               string contractString = string.Empty;
               // Lines are appended one at a time, so any existing file must be removed first.
               // Otherwise a rerun would add to the old content.
               if (File.Exists(FileName))
               {
            File.Delete(FileName);
               }
               for (int i = 0; i <= dt.Rows.Count - 1; i++)
               {
                   // Keep the column order as it is. expirydate, billpoints and exchangetonumber
                   // are written unquoted, every other field is quoted, and every line ends with a
                   // trailing comma. tcFilePath is prefixed to seebifromnumber here, and this
                   // layout includes orderno.
                   contractString = '"' + dt.Rows[i]["RECORDCODE"].ToString().Trim() + '"' + ","
                   + '"' + dt.Rows[i]["dpid"].ToString().Trim() + '"' + ","
                   + '"' + dt.Rows[i]["brokercode"].ToString().Trim() + '"' + ","
                    + '"' + dt.Rows[i]["exchangecode"].ToString().Trim() + '"' + ","
                   + '"' + dt.Rows[i]["symbol"].ToString().Trim() + '"' + ","
                   + bllBase.DateTime(dt.Rows[i]["expirydate"]).ToString("ddMMyyyy") + ","
                   + '"' + dt.Rows[i]["quantity"].ToString().Trim() + '"' + ","
                   + '"' + dt.Rows[i]["price"].ToString().Trim() + '"' + ","
                   + dt.Rows[i]["billpoints"].ToString().Trim() + ","
                   + '"' + dt.Rows[i]["seebitonumber"].ToString().Trim() + '"' + ","
                   + '"' + tcFilePath.Trim() + dt.Rows[i]["seebifromnumber"].ToString().Trim() + '"' + ','
                   + '"' + dt.Rows[i]["servicetax"].ToString().Trim() + '"' + ","
                   + '"' + dt.Rows[i]["sebiturnover"].ToString().Trim() + '"' + ","
                   + '"' + dt.Rows[i]["stampduty"].ToString().Trim() + '"' + ','
                    + '"'+ dt.Rows[i]["exchangefromnumber"].ToString().Trim() +'"'  + ','
                    + dt.Rows[i]["exchangetonumber"].ToString().Trim() + ','
                    + '"'+ dt.Rows[i]["othercharges"].ToString().Trim() +'"'  + ','
                    + '"'+ dt.Rows[i]["clientcode"].ToString().Trim() +'"'  + ','
                    + '"'+ dt.Rows[i]["orderno"].ToString().Trim() +'"'  + ','
                    + '"'+ dt.Rows[i]["traderepresentative"].ToString().Trim() +'"' + ',';

                #region DATFILE GENERATION
                // The writer is opened in append mode for each row, so the lines accumulate in row
                // order.
                using (StreamWriter file = new StreamWriter(FileName, true))
                {
                    file.WriteLine(contractString);
                }
                #endregion
            }      
               if (!string.IsNullOrWhiteSpace(tcFilePath))
               {
                   // A copy that already exists under tcFilePath is kept. The overwrite flag never
                   // comes into play, because the copy only runs when the target is absent.
                   if (!string.IsNullOrWhiteSpace(tcFilePath) && !File.Exists(tcFilePath + Path.GetFileName(FileName)))
                       File.Copy(FileName, tcFilePath + Path.GetFileName(FileName), true);
               }
                    
        }

        /// <summary>
        /// Writes the digital contract detail file. When the table is null or has no rows, nothing
        /// is written and no existing file is touched.
        /// </summary>
        public void DigitalDatFile(DataTable dataTable,
                                    string FileName,
                                    string tcFilePath = "",string cOptFileType="")
        {
            if (dataTable == null || dataTable.Rows.Count == 0)
            {

            }
            else
            {
                DataTable dt = dataTable.AsEnumerable().
    Select(row => row).
    Distinct().CopyToDataTable();
                string contractString = string.Empty;
                // The old file must be removed before the append loop, or a rerun would add its
                // lines after the previous ones.
                if (File.Exists(FileName))
                {
                    File.Delete(FileName);
                }
                string cScripname = string.Empty;
                // Only the "DAT File" type sets the literal "Symbol" as the scrip column for every
                // row. This also turns on the backslash collapsing below.
                if (cOptFileType == "DAT File")
                    cScripname = "Symbol";
                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {
                    // tcFilePath is prefixed to seebitonumber unless that value already contains
                    // it. This keeps a stored full path from being doubled.
                    string tcDownLoadFilePath = (dt.Rows[i]["seebitonumber"].ToString().Trim().Contains(tcFilePath) == true ? "" : tcFilePath.Trim())
                                                + dt.Rows[i]["seebitonumber"].ToString().Trim();
                    if (string.IsNullOrWhiteSpace(cScripname))
                        cScripname = dt.Rows[i]["symbol"].ToString().Trim();
                    // Collapses doubled backslashes. For example, "C:\\dir\\a.pdf" becomes
                    // "C:\dir\a.pdf".
                    if (cScripname == "Symbol")
                        tcDownLoadFilePath = tcDownLoadFilePath.Replace(@"\\", @"\");
                    // Keep this column order. It differs from GlobalDigitalDatFile: stampduty
                    // comes before exchangefromnumber and sebiturnover, and orderno is not
                    // written. The built download path goes in the seebitonumber position.
                    contractString = '"' + dt.Rows[i]["RECORDCODE"].ToString().Trim() + '"' + ","
                    + '"' + dt.Rows[i]["dpid"].ToString().Trim() + '"' + ","
                    + '"' + dt.Rows[i]["brokercode"].ToString().Trim() + '"' + ","
                     + '"' + dt.Rows[i]["exchangecode"].ToString().Trim() + '"' + ","
                    + '"' + cScripname + '"' + ","
                    + bllBase.DateTime(dt.Rows[i]["expirydate"]).ToString("ddMMyyyy") + ","
                    + '"' + dt.Rows[i]["quantity"].ToString().Trim() + '"' + ","
                    + '"' + dt.Rows[i]["price"].ToString().Trim() + '"' + ","
                    + dt.Rows[i]["billpoints"].ToString().Trim() + ","
                    + '"' + tcDownLoadFilePath + '"' + ','
                     + '"' + dt.Rows[i]["seebifromnumber"].ToString().Trim() + '"' + ','
                    + '"' + dt.Rows[i]["servicetax"].ToString().Trim() + '"' + ","
                    + '"' + dt.Rows[i]["stampduty"].ToString().Trim() + '"' + ','
                     + '"' + dt.Rows[i]["exchangefromnumber"].ToString().Trim() + '"' + ','
                    + '"' + dt.Rows[i]["sebiturnover"].ToString().Trim() + '"' + ','
                     + dt.Rows[i]["exchangetonumber"].ToString().Trim() + ','
                     + '"' + dt.Rows[i]["othercharges"].ToString().Trim() + '"' + ','
                     + '"' + dt.Rows[i]["clientcode"].ToString().Trim() + '"' + ','
                     + '"' + dt.Rows[i]["traderepresentative"].ToString().Trim() + '"' + ',';
                                   

                    #region DATFILE GENERATION
                    using (StreamWriter file = new StreamWriter(FileName, true))
                    {
                        file.WriteLine(contractString);
                    }
                    #endregion
                }

                // An existing copy under tcFilePath is left in place. The copy is made only when
                // none exists.
                if (!string.IsNullOrWhiteSpace(tcFilePath))
                {
                    if (!string.IsNullOrWhiteSpace(tcFilePath) && !File.Exists(tcFilePath + Path.GetFileName(FileName)))
                        File.Copy(FileName, tcFilePath + Path.GetFileName(FileName), true);
                }
            }

        }

        ///<summary>
        ///This method is used to return the Client Wise Digital Contract
        ///</summary>
        public DataTable ContdigitalclifilterDataTbl(DateTime tdTransactiondate, int tnAngleselection, int tnDatasessionid, string tcClientfilter,
                     string tcClientnamefilter, string tcDigitalprovider, string tcFilepath, int tnPrintonlybounced, int tnPrintonlyFailures,
                     string tcCashsettlementfilter, string tcFosettlementfilter, int tnIgnoreeconfirm, int tnIgnoreFamily, int tnMergecontract,
                     int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, string tcContractselfilter, int tnIgnoresubbroker,
                     string ReportLocation = "", Boolean MessageFlag = true, int tnGlobalcontract = 0, int tnIgnoreinstitution = 0, int tnSegment = 0)

        {
            // Returns the digital contract rows without writing a file. With MessageFlag false, an
            // error reported in LDCOM.gcErrormessage is not thrown.
            try
            {
                DataTable vContdigitalclifilter = new DataTable();

                string tcFromToClient = string.Empty;
                string tcToClient = string.Empty;
                if (!string.IsNullOrWhiteSpace(tcContractselfilter))
                {
                    // The whole filter is upper-cased, including any literal values in it. "
                    // FROMCLIENT " becomes a lower bound in one copy and an upper bound in the
                    // other. For example, "x FROMCLIENT 'a1'" becomes "X AND ACCOUNTCODE >= 'A1'"
                    // and "X AND ACCOUNTCODE <= 'A1'".
                    tcFromToClient = tcContractselfilter.ToUpper().Replace(" FROMCLIENT ", " AND ACCOUNTCODE >= ");
                    tcToClient = tcContractselfilter.ToUpper().Replace(" FROMCLIENT ", " AND ACCOUNTCODE <= ");
                    // Each " -/" is reduced to a single space in both bounds after the FROMCLIENT
                    // rewrite.
                    tcFromToClient = tcFromToClient.Replace(" -/", " ");
                    tcToClient = tcToClient.Replace(" -/", " ");
                }

                contract.exchangecontract dalpg = new contract.exchangecontract();
                vContdigitalclifilter = dalpg.Contdigitalclifilter(tdTransactiondate, LDCOM, tnAngleselection,
                    tnDatasessionid, tcClientfilter, tcClientnamefilter, tcDigitalprovider,
                    tcFilepath, tnPrintonlybounced, tnPrintonlyFailures, new AldeRia.ldclasslibrary(),
                    tcCashsettlementfilter, tcFosettlementfilter, tnIgnoreeconfirm, tnIgnoreFamily,
                    tnMergecontract, tnEntirecontract, tnStartcontractno, tnEndcontractno,
                    tcContractselfilter, tnIgnoresubbroker, tcFromToClient, tcToClient, tnGlobalcontract, tnIgnoreinstitution, tnSegment);
                errormsg = LDCOM.gcErrormessage;
                if (MessageFlag && ErrorHelper.HasError(errormsg))
                {
                    throw new System.Exception(errormsg);
                }
                return vContdigitalclifilter;
            }
            finally
            {
                DBConnection.Kill(LDCOM);
            }

        }

        ///<summary>
        ///This method is used to return the Client Wise Digital Contract
        ///</summary>
        public string Contdigitalclifilter(DateTime tdTransactiondate, int tnAngleselection, int tnDatasessionid, string tcClientfilter,
                     string tcClientnamefilter, string tcDigitalprovider, string tcFilepath, int tnPrintonlybounced, int tnPrintonlyFailures,
                     string tcCashsettlementfilter, string tcFosettlementfilter, int tnIgnoreeconfirm, int tnIgnoreFamily, int tnMergecontract,
                     int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, string tcContractselfilter, int tnIgnoresubbroker,
                     string ReportLocation = "", string DigitalFileName = "", int tnGlobalcontract = 0, string tcFromToClient = ""
                                        , int tnIgnoreinstitution = 0, int tnSegment = 0)
        {
            // Fetches the digital contract rows and writes them to a .dat file, then returns the
            // file's path. When no rows come back, no file is written but the path is still
            // returned.
            try
            {
                DataTable vContdigitalclifilter = new DataTable();

                string tcFromToClientPltaform = string.Empty;
                string tcToClientPltaform = string.Empty;
                if (!string.IsNullOrWhiteSpace(tcContractselfilter))
                {
                    // This uses the same FROMCLIENT rewrite as ContdigitalclifilterDataTbl. The
                    // whole filter is upper-cased and split into ">=" and "<=" copies.
                    tcFromToClientPltaform = tcContractselfilter.ToUpper().Replace(" FROMCLIENT ", " AND ACCOUNTCODE >= ");
                    tcToClientPltaform = tcContractselfilter.ToUpper().Replace(" FROMCLIENT ", " AND ACCOUNTCODE <= ");
                    tcFromToClientPltaform = tcFromToClientPltaform.Replace(" -/", " ");
                    tcToClientPltaform = tcToClientPltaform.Replace(" -/", " ");
                }

                // tcFromToClient is appended only to filters that are already non-empty. An empty
                // filter stays empty rather than becoming a bare client condition.
                if(!string.IsNullOrWhiteSpace(tcFromToClient))
                {
                    tcCashsettlementfilter = string.IsNullOrWhiteSpace(tcCashsettlementfilter)? "": tcCashsettlementfilter + tcFromToClient; 
                    // The F&O filter and the platform bounds refer to the client table as CM1, so
                    // the appended condition's "CM." alias is renamed to match.
                    tcFosettlementfilter = string.IsNullOrWhiteSpace(tcFosettlementfilter)? "": tcFosettlementfilter + tcFromToClient.Replace("CM.", "CM1."); 
                    tcFromToClientPltaform = string.IsNullOrWhiteSpace(tcFromToClientPltaform) ? "" : tcFromToClientPltaform + tcFromToClient.Replace("CM.", "CM1.");
                    tcToClientPltaform = string.IsNullOrWhiteSpace(tcToClientPltaform) ? "" : tcToClientPltaform + tcFromToClient.Replace("CM.", " CM1."); ;
                }
                contract.exchangecontract dalpg = new contract.exchangecontract();
                // The short code "ASBA" is expanded to the provider name passed downstream. Other
                // provider values pass through unchanged.
                if (tcDigitalprovider == "ASBA")
                    tcDigitalprovider = "ASBA Payment Details";
                vContdigitalclifilter = dalpg.Contdigitalclifilter(tdTransactiondate, LDCOM, tnAngleselection,
                    tnDatasessionid, tcClientfilter, tcClientnamefilter, tcDigitalprovider,
                    tcFilepath, tnPrintonlybounced, tnPrintonlyFailures, new AldeRia.ldclasslibrary(),
                    tcCashsettlementfilter, tcFosettlementfilter, tnIgnoreeconfirm, tnIgnoreFamily,
                    tnMergecontract, tnEntirecontract, tnStartcontractno, tnEndcontractno, tcContractselfilter,
                    tnIgnoresubbroker, tcFromToClientPltaform, tcToClientPltaform, tnGlobalcontract, tnIgnoreinstitution, tnSegment);
                errormsg = LDCOM.gcErrormessage;
                // This check has no suppress flag, so any reported error always throws before a
                // file is written.
                if (ErrorHelper.HasError(errormsg))
                {
                    throw new System.Exception(errormsg);
                }
                // The default name is a fresh guid in the download path. DigitalFileName overrides
                // it, and a non-empty ReportLocation overrides both.
                string FileName = bllBase.getDownloadPath() + @"\" + Guid.NewGuid().ToString() + ".dat";
                if (!string.IsNullOrWhiteSpace(DigitalFileName))
                    FileName = bllBase.getDownloadPath() + @"\" + DigitalFileName + ".dat";
                if (!string.IsNullOrWhiteSpace(ReportLocation))
                {
                    // The report folder is created on demand, so a missing folder does not fail
                    // the write.
                    if (!Directory.Exists(ReportLocation))
                    {
                        DirectoryInfo di = Directory.CreateDirectory(ReportLocation);
                    }
                    // For this firm number the name depends only on the transaction date, and
                    // DigitalFileName is ignored. A second run for the same date deletes and
                    // rewrites the same file.
                    if (_CurrUser.FirmNumber == "333333")
                        FileName = ReportLocation + "\\" + "DigiDetails_" + tdTransactiondate.ToString("dd-MM-yyyy") + ".dat";
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(DigitalFileName))
                            FileName = ReportLocation + "\\" + DigitalFileName + ".dat";
                        else
                            FileName = ReportLocation + "\\" + "DigiDetails_" + Guid.NewGuid().ToString() + ".dat";
                    }
                    
                }
                    
                // An empty tcFilePath is passed, so no copy is made and seebitonumber is written
                // without a prefix.
                DigitalDatFile(vContdigitalclifilter, FileName, "", "");

                return FileName;
            }
            finally
            {
                DBConnection.Kill(LDCOM);
            }

        }

        /// <summary>
        /// Same query and filter rewrite as ContdigitalclifilterDataTbl, with ShowMsg controlling
        /// whether a reported error throws.
        /// </summary>
        public DataTable ContdigitalclifilterTable(DateTime tdTransactiondate, int tnAngleselection, int tnDatasessionid, string tcClientfilter,
                    string tcClientnamefilter, string tcDigitalprovider, string tcFilepath, int tnPrintonlybounced, int tnPrintonlyFailures,
                    string tcCashsettlementfilter, string tcFosettlementfilter, int tnIgnoreeconfirm, int tnIgnoreFamily, int tnMergecontract,
                    int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, string tcContractselfilter, int tnIgnoresubbroker,
                    string ReportLocation = "", string DigitalFileName = "", int tnGlobalcontract = 0, int tnIgnoreinstitution = 0, bool ShowMsg = true, int tnSegment = 0)
        {
            try
            {
                DataTable vContdigitalclifilter = new DataTable();
                string tcFromToClient = string.Empty;
                string tcToClient = string.Empty;
                if (!string.IsNullOrWhiteSpace(tcContractselfilter))
                {
                    tcFromToClient = tcContractselfilter.ToUpper().Replace(" FROMCLIENT ", " AND ACCOUNTCODE >= ");
                    tcToClient = tcContractselfilter.ToUpper().Replace(" FROMCLIENT ", " AND ACCOUNTCODE <= ");
                    tcFromToClient = tcFromToClient.Replace(" -/", " ");
                    tcToClient = tcToClient.Replace(" -/", " ");
                }

                contract.exchangecontract dalpg = new contract.exchangecontract();
                vContdigitalclifilter = dalpg.Contdigitalclifilter(tdTransactiondate, LDCOM, tnAngleselection,
                    tnDatasessionid, tcClientfilter, tcClientnamefilter, tcDigitalprovider,
                    tcFilepath, tnPrintonlybounced, tnPrintonlyFailures, new AldeRia.ldclasslibrary(),
                    tcCashsettlementfilter, tcFosettlementfilter, tnIgnoreeconfirm, tnIgnoreFamily,
                    tnMergecontract, tnEntirecontract, tnStartcontractno, tnEndcontractno, tcContractselfilter,
                    tnIgnoresubbroker, tcFromToClient, tcToClient, tnGlobalcontract, tnIgnoreinstitution, tnSegment);
                errormsg = LDCOM.gcErrormessage;
                if (ShowMsg)
                    if (ErrorHelper.HasError(errormsg))
                        throw new System.Exception(errormsg);
                return vContdigitalclifilter;
                
            }
            finally
            {
                DBConnection.Kill(LDCOM);
            }

        }
        /// <summary>
        /// Global digital variant. The provider is fixed to "Globaldigital", and the session id and
        /// all bounce, failure, confirmation, family and sub-broker flags are forced to 0.
        /// </summary>
        public string Globaldigitalclientfilter(DateTime tdTransactiondate, int tnAngleselection,
                                         string tcClientfilter, string tcClientnamefilter, string tcFilepath, string ReportLocation = "")
        {
            try
            {
                DataTable vContdigitalclifilter = new DataTable();
                int tnDatasessionid = 0;
                string tcDigitalprovider = "Globaldigital";
                int tnPrintonlybounced = 0;
                int tnPrintonlyFailures = 0;
                int tnIgnoreeconfirm = 0;
                int tnIgnoreFamily = 0;
                int tnIgnoresubbroker = 0;

                globalreports.globaldetails dalpg = new globalreports.globaldetails();
                vContdigitalclifilter = dalpg.Globaldigitalclientfilter(tdTransactiondate, LDCOM, tnAngleselection,
                    tnDatasessionid, tcClientfilter, tcClientnamefilter, tcDigitalprovider,
                    tcFilepath, tnPrintonlybounced, tnPrintonlyFailures, new AldeRia.ldclasslibrary(),
                    tnIgnoreeconfirm, tnIgnoreFamily, tnIgnoresubbroker);
                errormsg = LDCOM.gcErrormessage;
                // Errors here are appended to a text file in the download path instead of thrown.
                // The .dat file is still written from whatever rows came back.
                if (ErrorHelper.HasError(errormsg))
                {
                    System.IO.File.AppendAllText(bllBase.getDownloadPath() + "\\error_generatedigitalfilter.txt", errormsg);
                }
                string FileName = bllBase.getDownloadPath() + @"\" + Guid.NewGuid().ToString() + ".dat";
                if (!string.IsNullOrWhiteSpace(ReportLocation))
                {
                    if (!Directory.Exists(ReportLocation))
                    {
                        DirectoryInfo di = Directory.CreateDirectory(ReportLocation);
                    }
                    // As in Contdigitalclifilter, this firm number gets one file per transaction
                    // date, and every other firm gets a guid-named file.
                    if (_CurrUser.FirmNumber == "333333")
                        FileName = ReportLocation + "\\" + "DigiDetails_" + tdTransactiondate.ToString("dd-MM-yyyy") + ".dat";
                    else
                        FileName = ReportLocation + "\\" + "DigiDetails_" + Guid.NewGuid().ToString() + ".dat";
                }
                // tcFilepath is passed as the download prefix, so seebitonumber values that lack
                // it get it prepended. A copy of the file is also placed there when none exists.
                DigitalDatFile(vContdigitalclifilter, FileName, tcFilepath, "");
                return FileName;

            }

            finally
            {
                DBConnection.Kill(LDCOM);
            }
        }

        ///<summary>
        ///This method is used to return the Client Wise Digital Contract
        ///</summary>
        public string confdigitalclientfilter(DateTime tdTransactiondate, int tnAngleselection, int tnDatasessionid, string tcClientfilter,
                     string tcClientnamefilter, string tcDigitalprovider, string tcFilepath, int tnPrintonlybounced, int tnPrintonlyFailures,
                     string tcCashsettlementfilter, string tcFosettlementfilter, int tnIgnoreeconfirm, int tnIgnoreFamily, int tnMergecontract,
                     int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, string tcContractselfilter, int tnIgnoresubbroker,
                     string ReportLocation = "",string tcDownLoadFilePath="" )
        {
            try
            {
                DataTable vConfDigitalDetails = new DataTable();
                tranpluspos.tranposplus dalpg = new tranpluspos.tranposplus();
                vConfDigitalDetails = dalpg.Confdigitalclientfilter(tdTransactiondate, LDCOM, tnAngleselection,
                    tnDatasessionid, tcClientfilter, tcClientnamefilter, tcDigitalprovider,
                    tcFilepath, tnPrintonlybounced, tnPrintonlyFailures, new AldeRia.ldclasslibrary(),
                    tcCashsettlementfilter, tcFosettlementfilter, tnIgnoreeconfirm, tnIgnoreFamily,
                    tnMergecontract, tnEntirecontract, tnStartcontractno, tnEndcontractno,
                    tcContractselfilter, tnIgnoresubbroker);
                errormsg = LDCOM.gcErrormessage;
                if (ErrorHelper.HasError(errormsg))
                {
                    System.IO.File.AppendAllText(bllBase.getDownloadPath() + "\\error_generatedigitalfilter.txt", errormsg);
                }
                string FileName = bllBase.getDownloadPath() + @"\" + Guid.NewGuid().ToString() + ".dat";
                if (!string.IsNullOrWhiteSpace(ReportLocation))
                {
                    if (!Directory.Exists(ReportLocation))
                        Directory.CreateDirectory(ReportLocation);

                    if (_CurrUser.FirmNumber == "333333")
                        FileName = ReportLocation + "\\" + "DigiDetails_" + tdTransactiondate.ToString("dd-MM-yyyy") + ".dat";
                    else
                        FileName = ReportLocation + "\\" + "DigiDetails_" + Guid.NewGuid().ToString() + ".dat";
                }
                // DigitalDatFile is only called when rows exist. With no rows the returned path
                // names a file this call did not create.
                if(vConfDigitalDetails != null && vConfDigitalDetails.Rows.Count > 0)
                 DigitalDatFile(vConfDigitalDetails, FileName, tcDownLoadFilePath,"");
                return FileName;
            }
            finally
            {
                DBConnection.Kill(LDCOM);
            }

        }

        /// <summary>
        /// Builds the merged contract data set. It records an option-history entry first, so the
        /// run is logged even if the fetch then fails.
        /// </summary>
        public DataSet MergedContract(string tcCashsettlementfilter,
                                    string tcFosettlementfilter,
                                    string tcSettlementfilter,
                                    string tcLedgerfilter,
                                    string tcDigitalfilter,
                                    string tcContractFilter,
                                    string tcBillChargesFilter,
                                    string tcClientfilter,
                                    string tcExchangefilter,
                                    DateTime tdTransactiondate,
                                    int tnPrintbouncedcontract,
                                    int tnOnlyfailures,
                                    int tnAnglselection,
                                    bool tlContbillcombine,
                                    string tcExchangeOperation,
                                    string tcScripfilter,
                                    int tnSortorder,
                                    int tnEntirecontract,
                                    double tnStartcontractno,
                                    double tnEndcontractno,
                                    int tnIgnoresubbroker,
                                    int tnIgnoreeconfirm,
                                    int tnIgnoreFamily,
                                    string tcCliinstfilter,
                                    int tnIgnoreinstitution,
                                    string tcStartClientCode,
                                    string tcEndClientCode,
                                    out string vXmlFileName,
                                    Boolean tblasttradedt, string tcDeliverystatus,
                                    int tnPrintatHo, string tcBuysellindicator = "", Boolean MessageFlag = true, string OptionType = "", 
                                    int tnGSTContract = 0,int tnGlobalcontract = 0, int tnSegment = 0,int tnEnableclearcorp=0)
        {
            try
            {
                DataSet vMergeContract = new DataSet();
                vXmlFileName = String.Empty;

                contract.exchangecontract dalpg = new contract.exchangecontract();
                string tcFromToClientPltaform = string.Empty;
                string tcFromToClientSetMaster = string.Empty;
                string tcToClientSetMaster = string.Empty;
                if (!string.IsNullOrWhiteSpace(tcBillChargesFilter))
                {
                    // Bill-charge filters use the BPPC alias. FROMCLIENT becomes a lower bound on
                    // BPPC.ACCOUNTCODE, and the CM account and client columns and the bill number
                    // are renamed to BPPC columns.
                    tcFromToClientPltaform = tcBillChargesFilter.ToUpper().Replace(" FROMCLIENT ", " AND BPPC.ACCOUNTCODE >= ");
                    tcFromToClientPltaform = tcFromToClientPltaform.Replace("CM.ACCOUNTCODE", "BPPC.ACCOUNTCODE");
                    tcFromToClientPltaform = tcFromToClientPltaform.Replace("BILL.BILLNUMBER", "BPPC.PLATFORMNUMBER");
                    tcFromToClientPltaform = tcFromToClientPltaform.Replace("CM.CLIENTCODE", "BPPC.CLIENTCODE");
                }
                if (!string.IsNullOrWhiteSpace(tcSettlementfilter))
                {
                    // The order here matters. The FROMCLIENT rewrite inserts CM.ACCOUNTCODE, and
                    // the next two replacements rename it, along with any existing CM.ACCOUNTCODE,
                    // to the SM alias.
                    tcFromToClientSetMaster = tcSettlementfilter.ToUpper().Replace(" FROMCLIENT ", " AND CM.ACCOUNTCODE >= ");
                    tcToClientSetMaster = tcSettlementfilter.ToUpper().Replace(" FROMCLIENT ", " AND CM.ACCOUNTCODE <= ");
                    tcFromToClientSetMaster = tcFromToClientSetMaster.Replace("CM.ACCOUNTCODE", "SM.ACCOUNTCODE");
                    tcToClientSetMaster = tcToClientSetMaster.Replace("CM.ACCOUNTCODE", "SM.ACCOUNTCODE");
                }
                string OptionLog = String.Empty;
                int lnReptOptions_pk = 0;
                // Maps OptionType to the history log type and report-options key. Any other
                // OptionType logs an empty type with key 0.
                if (OptionType == "MERGEDCONTRACT")
                {
                    OptionLog = "NSEOPTBAT";
                    lnReptOptions_pk = 363;
                }
                if (OptionType == "EXCHANGECONTRACT" || OptionType == "EXCHMERGECONTRACT")
                {
                    OptionLog = "NSEFUTUPDATE";
                    lnReptOptions_pk = 2111;
                }
                if (OptionType == "CONTRACTNOTE")
                {
                    OptionLog = "NSEDEREQPROCESS";
                    lnReptOptions_pk = 983;
                }
                new dalLDClassLibrary(_CurrUser).OptionHistory(lcOptiontype: OptionLog, lcOptionname: OptionType, lnReptoptions_pk: lnReptOptions_pk, lcReportno: "319");
                // When there is no instrument filter and both range ends contain "/" but differ,
                // the start code becomes the client filter and both range ends are cleared.
                if (string.IsNullOrWhiteSpace(tcCliinstfilter) && tcStartClientCode.Contains("/") && tcEndClientCode.Contains("/")
                    && tcStartClientCode != tcEndClientCode)
                {
                    tcClientfilter = tcStartClientCode;
                    tcStartClientCode = tcEndClientCode = string.Empty;
                }

                // Angle selection 51 is switched to 57 only when the user's licence value equals
                // this fixed string.
                if (tnAnglselection == 51 && _CurrUser.lcLicVal == "53440f1995f59c0d58912a26a86b311c08f930945c7d3341b9b79b2a80a3fd66")
                    tnAnglselection = 57;
                // Only the GST path receives the buy/sell indicator, segment and clear-corp flag.
                // The other path ignores those arguments.
                if (tnGSTContract == 1)
                {
                    vMergeContract = dalpg.Mergecontract_gst(LDCOM, tcCashsettlementfilter,
                                            tcFosettlementfilter,
                                            tcSettlementfilter,
                                            tcLedgerfilter,
                                            tcDigitalfilter,
                                            tcContractFilter,
                                            tcBillChargesFilter,
                                            tcClientfilter,
                                            tcExchangefilter,
                                            tdTransactiondate,
                                            tnPrintbouncedcontract,
                                            tnOnlyfailures,
                                            tnAnglselection,
                                            tlContbillcombine,
                                            tcExchangeOperation,
                                            tcScripfilter,
                                            tnSortorder,
                                            tnEntirecontract,
                                            tnStartcontractno,
                                            tnEndcontractno,
                                            tnIgnoresubbroker,
                                            tnIgnoreeconfirm,
                                            tnIgnoreFamily,
                        tcCliinstfilter, new AldeRia.ldclasslibrary(), tcFromToClientPltaform, tnIgnoreinstitution,
                            tcStartClientCode, tcEndClientCode,
                            tcFromToClientSetMaster, tcToClientSetMaster, tblasttradedt, tnGlobalcontract, tcDeliverystatus, tnPrintatHo, tcBuysellindicator, tnSegment, tnEnableclearcorp);

                }
                else
                    vMergeContract =  dalpg.Mergecontract(LDCOM, tcCashsettlementfilter,
                     tcFosettlementfilter,
                     tcSettlementfilter,
                     tcLedgerfilter,
                     tcDigitalfilter,
                     tcContractFilter,
                     tcBillChargesFilter,
                     tcClientfilter,
                     tcExchangefilter,
                     tdTransactiondate,
                     tnPrintbouncedcontract,
                     tnOnlyfailures,
                     tnAnglselection,
                     tlContbillcombine,
                     tcExchangeOperation,
                     tcScripfilter,
                     tnSortorder,
                     tnEntirecontract,
                     tnStartcontractno,
                     tnEndcontractno,
                     tnIgnoresubbroker,
                     tnIgnoreeconfirm,
                     tnIgnoreFamily,
                     tcCliinstfilter, new AldeRia.ldclasslibrary(), tcFromToClientPltaform, tnIgnoreinstitution,
                               tcStartClientCode, tcEndClientCode,
                               tcFromToClientSetMaster, tcToClientSetMaster, tblasttradedt, tnGlobalcontract, tcDeliverystatus, tnPrintatHo);
                errormsg = LDCOM.gcErrormessage;
                string vError = String.Empty;
                // With MessageFlag false, an error reported in LDCOM.gcErrormessage is not thrown.
                if (MessageFlag)
                    if (ErrorHelper.HasError(errormsg, out vError))
                        throw new System.Exception(vError);
                return vMergeContract;
            }
            finally
            {
                DBConnection.Kill(LDCOM);
            }

        }

        ///<summary>
        ///This method is used to return the FirmDetails
        ///</summary>
        public DataSet GetFirmDetails()
        {
            string Query = String.Empty;
            DataSet vFirmDetails = null;
            try
            {
                Query = string.Format(" SELECT fm.* FROM FIRMMASTER fm WHERE fm.firmnumber = {0} AND"
                          + " fm.FINANCIALYEAR = {1} ", SqlLiteral(_CurrUser.FirmNumber), SqlLiteral(_CurrUser.FinancialYear));
                Database dbCon = DBConnection.GetDatabase(_CurrUser);
                DbCommand dbConCommand = dbCon.GetSqlStringCommand(Query);
                vFirmDetails = dbCon.ExecuteDataSet(dbConCommand);
            }
            catch (Exception)
            {
            }
            finally
            {
            }
            return vFirmDetails;
        }

        /// <summary>
        /// Quotes a value as an SQL string literal and doubles embedded single quotes. For example,
        /// O'Neil becomes 'O''Neil', and a null value becomes ''.
        /// </summary>
        private static string SqlLiteral(object value)
        {
            return "'" + (Convert.ToString(value) ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Lists the clients that have contracts. It never returns an empty table: zero rows throw
        /// "No Rows Found". It does not release LDCOM.
        /// </summary>
        public DataTable Contclifilter(string tcClientfilter, DateTime tdTransactiondate, int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection
            , int  tnEntirecontract, double tnStartcontractno, double tnEndcontractno, string tcContractselfilter, int tnIgnoresubbroker, int tnIgnoreeconfirm
            , int tnIgnoreFamily, string tcCashClientFilter, string tcFutureClientFilter, string tcDigitalClientFilter, string tcNameFilter)
        {
            DataTable Contractcli = new DataTable();
            contract.exchangecontract dalpg = new contract.exchangecontract();
            // A BETWEENCLIENTCODE range in the client filter also replaces the name filter.
            if (tcClientfilter.Contains("BETWEENCLIENTCODE"))
                tcNameFilter = tcClientfilter;
            Contractcli = dalpg.Contclifilter(LDCOM, tcClientfilter, tdTransactiondate, tnPrintbouncedcontract, 
                tnOnlyfailures, tnAnglselection, tnEntirecontract, tnStartcontractno, tnEndcontractno, tcContractselfilter,
                tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcCashClientFilter, tcFutureClientFilter, tcDigitalClientFilter, tcNameFilter);
            errormsg = LDCOM.gcErrormessage;
            // The "no input data" message is turned into an ordinary "No rows found" error. It
            // still throws.
            errormsg = errormsg.Trim() == "Cannot find input data for process" ? "No rows found" : errormsg;
            if (ErrorHelper.HasError(errormsg))
                throw new System.Exception(errormsg);
            if (Contractcli.Rows.Count <= 0)
                throw new System.Exception("No Rows Found");
            return Contractcli;
        }
        /// <summary>
        /// Builds one "Key&amp;@&amp;Value" row per firm heading, plus the user name and financial
        /// year. The rows are written to XML under "FirmNameForPrints_CONTRACT", and the first
        /// row's text is returned.
        /// </summary>
        public String GetContractInformation(string lcFirmNumber, string lcFinancialYear)
        {
            string strLogoPath = string.Empty;
            string lcFirm = SqlLiteral(lcFirmNumber);
            string lcYear = SqlLiteral(lcFinancialYear);
            // In PostgreSQL, || with a null yields null, so each null subheading is replaced by a
            // single space. This keeps every row present with a value. Each branch repeats the
            // firm and year match, so no matching firm means no rows at all.
            string Query = "select 'FirmName&@&'|| fm.FIRMNAME    FIRMNAME    from firmmaster fm where fm.FIRMNUMBER =  " + lcFirm +
                  "	and	fm.FINANCIALYEAR = " + lcYear + " UNION ALL " +
                  "	select       'FirmSubHeading1&@&'|| case when Fm.FIRMSUBHEADING1 is null then ' ' else fm.FIRMSUBHEADING1 end  SUBHEADING1    from firmmaster fm where fm.FIRMNUMBER =   " + lcFirm +
                  "			and	fm.FINANCIALYEAR = " + lcYear + " UNION ALL " +
                  "		select 'FirmSubHeading2&@&'|| case when Fm.FIRMSUBHEADING2 is null then ' ' else fm.FIRMSUBHEADING2 end   SUBHEADING2    from firmmaster fm where fm.FIRMNUMBER = " + lcFirm +
                  "			and	fm.FINANCIALYEAR = " + lcYear + " UNION ALL " +
                  "		select 'FirmSubHeading3&@&'|| case when Fm.FIRMSUBHEADING3 is null then ' ' else fm.FIRMSUBHEADING3 end   SUBHEADING3    from firmmaster fm where fm.FIRMNUMBER = " + lcFirm +
                  "			and	fm.FINANCIALYEAR = " + lcYear + "  UNION ALL " +
                  "		select  'FirmSubHeading4&@&'|| case when Fm.FIRMSUBHEADING4 is null then ' ' else fm.FIRMSUBHEADING4 end    SUBHEADING4    from firmmaster fm where fm.FIRMNUMBER = " + lcFirm +
                  "			and	fm.FINANCIALYEAR = " + lcYear + " UNION ALL " +
                  "		select  'FirmSubHeading5&@&'|| case when Fm.FIRMSUBHEADING5 is null then ' ' else fm.FIRMSUBHEADING5 end    SUBHEADING5    from firmmaster fm where fm.FIRMNUMBER = " + lcFirm +
                  "			and	fm.FINANCIALYEAR = " + lcYear + " UNION ALL " +
                  "		select  'FirmSubHeading6&@&'|| case when Fm.FIRMSUBHEADING6 is null then ' ' else fm.FIRMSUBHEADING6 end    SUBHEADING6    from firmmaster fm where fm.FIRMNUMBER = " + lcFirm +
                  "			and	fm.FINANCIALYEAR = " + lcYear + " UNION ALL " +
                  "		select  'UserName&@&'|| " + SqlLiteral(_CurrUser.UserName) + "    UpdatedBy    from firmmaster fm where fm.FIRMNUMBER = " + lcFirm +
                  "			and	fm.FINANCIALYEAR = " + lcYear + "  UNION ALL" +
                  "		select  'FinancialYear&@&'|| " + SqlLiteral(_CurrUser.FinancialYear) + "    FinancialYear    from firmmaster fm where fm.FIRMNUMBER = " + lcFirm +
                  "			and	fm.FINANCIALYEAR = " + lcYear;

            DataTable DT_CompanyDetails = new dalLDClassLibrary(_CurrUser).LD_DataTable(Query, true);
            errormsg = LDCOM.gcErrormessage;
            if (ErrorHelper.HasError(errormsg))
                throw new System.Exception(errormsg);
            // Returns only the first row's text, for example "FirmName&@&<firm name>". When there
            // are no rows it returns an empty string.
            if (DT_CompanyDetails != null && DT_CompanyDetails.Rows.Count > 0)
            {
                strLogoPath = DT_CompanyDetails.Rows[0][0].ToString();
            }
            else
            {
                strLogoPath = "";
            }
            DALHelper.DataTableToXml("FirmNameForPrints_CONTRACT", DT_CompanyDetails);
            return strLogoPath;

        }
        /// <summary>
        /// Returns the firm's logo row and passes the heading text back through loCompanyDetails,
        /// with a "FirmLogoPath&amp;@&amp;" entry appended.
        /// </summary>
        public DataTable GetContractLogo(String lcFirmNumber, string lcFinancialYear, out string loCompanyDetails)
        {
            loCompanyDetails = GetContractInformation(lcFirmNumber, lcFinancialYear);
            // This query matches on firm number only, not financial year, and the first row is
            // used. A null logo is returned as the text 'no logo'.
            string Query = "select coalesce(fm.firmlogo,'no logo')::text as firmlogo    from firmmaster fm where fm.FIRMNUMBER = " + SqlLiteral(lcFirmNumber);
            // The connection is opened again before this query.
            string StConString = DBConnection.Initconnection(_CurrUser, LDCOM);
            DataTable DT_CompanyLogo = new dalLDClassLibrary(_CurrUser).LD_DataTable(Query, true);
            errormsg = LDCOM.gcErrormessage;
            if (ErrorHelper.HasError(errormsg))
                throw new System.Exception(errormsg);
            if (DT_CompanyLogo != null && DT_CompanyLogo.Rows.Count > 0)
            {
                // The logo entry starts on a new line with a leading space: "\n
                // FirmLogoPath&@&<value>".
                loCompanyDetails += "\n FirmLogoPath&@&" + System.Convert.ToString(DT_CompanyLogo.Rows[0]["firmlogo"]);
                return DT_CompanyLogo;
            }
            else
            {
                // With no logo row this returns null, but loCompanyDetails still holds the heading
                // text.
                return null;
            }

        }
    }


}
