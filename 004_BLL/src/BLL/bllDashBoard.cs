/*
 * Serves the client dashboard. Each public method reads data through a DAL object built from the
 * current user, maps the returned DataTables into model lists and packs them with Compressor into
 * a clsZipFile payload. Multi-part results are lists of containers whose positions the reader
 * depends on. The one shared state is the user object: the NSDL methods set its
 * IsNsdlAuthoriseUser flag, and later calls on the same user reuse it. ReadDocumentBytes writes
 * document files into the download folder, and every generated name first passes through
 * PathInFolder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace BLL
{
    public partial class bllDashBoard : BllDisposable
    {
        #region Properties

        /// <summary>
        /// Backing field for CurrUserObj. Every DAL and helper object created in this class is
        /// given this user.
        /// </summary>
        Model.modUser currUser;
        string lastValue;
        int changeCount;
        double balance;
        string currentBoid;
        int defaultCount = 1;

        /// <summary>
        /// The user must be non-null. The NSDL methods read IsNsdlAuthoriseUser from it and may set
        /// it, and the caller holding the same object sees that change.
        /// </summary>
        public bllDashBoard(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        private static double netBalance    = 0.0;
        private static string defaultLabel  = string.Empty;
        Model.modUser CurrUserObj 
        { 
            get { return currUser; }
            set { currUser = value; }
        }

        #endregion

        #region DashBoardSelectionCriteria

        /// <summary>
        /// Builds the selection payload: the finance screen's own containers, then one container
        /// with firm and client, then one with the trade dates around dTransactiondate.
        /// </summary>
        public Model.clsZipFile GetDashBoardSelectionCriteria(Model.modDashBoard vDashBoardCriteria, DateTime dTransactiondate)
        {
            string cFirm = string.Empty;
            string cClientCode = string.Empty;
            // Firm and client code come back through the out parameters and are reused below. The
            // finance-screen containers stay first in the list.
            List<Model.ListContainer> listOfContainers = new bllFinanceScreen(CurrUserObj).getSelectionDetailsList(out cFirm, out cClientCode);

            List<Model.tblld> ListFirmClient = new List<Model.tblld>();

            #region get other dates list
            // Next traded dates after dTransactiondate, one for cash pay-in and one for F&O
            // pay-in. Each lookup creates its own DAL object.
            string cNextCashPayinDate     = new DAL.dalLDClassLibrary(CurrUserObj).NextTradedDate(dTransactiondate, (int)App.BllTradeDateType.CashPayin);
            string cNextFO_PayinDate      = new DAL.dalLDClassLibrary(CurrUserObj).NextTradedDate(dTransactiondate, (int)App.BllTradeDateType.FO_PayIn);
            List<Model.tblDates> ListDays = new List<Model.tblDates>();

            // A single-element list. LastTrdDate uses the F&O pay-in calendar and Last2TrdDate the
            // cash pay-in calendar, matching the two next-date lookups above.
            ListDays.Add(new Model.tblDates
            {
                FOPAYINDATE   = cNextFO_PayinDate,
                CASHPAYINDATE = cNextCashPayinDate,
                LastTrdDate   = new DAL.dalLDClassLibrary(CurrUserObj).LastTradedDate(dTransactiondate, (int)App.BllTradeDateType.FO_PayIn),
                Last2TrdDate  = new DAL.dalLDClassLibrary(CurrUserObj).LastTradedDate(dTransactiondate, (int)App.BllTradeDateType.CashPayin),
            });

            #endregion

            ListFirmClient.Add(new Model.tblld
            {
                Str1 = cFirm,
                Str2 = cClientCode,
            });

            // Appended in this order, firm/client and then dates, after the finance-screen
            // containers. A reader that picks containers by index breaks if the order changes.
            listOfContainers.Add(new Model.ListContainer { ListItem = Compressor.ExeByte(ListFirmClient, "BllDashBoard") });
            listOfContainers.Add(new Model.ListContainer { ListItem = Compressor.ExeByte(ListDays, "BllDashBoard") });
            return Compressor.Execute(listOfContainers, true, false, "BllDashBoard");
        }

        public Model.clsZipFile GetDashBoradClientListTable(int nAngleSelection, string cOrderCriteria, string cMainString, string cSubString)
        {
            // The DAL does the filtering and ordering. FillAccounts only maps the rows into
            // getClientlisttable items.
            DataTable dtClient                       = new DAL.dalDashBoard(CurrUserObj).GetClientListTable(nAngleSelection, cOrderCriteria, cMainString, cSubString);
            List<Model.getClientlisttable> listItems = bllFinanceScreen.FillAccounts(dtClient);
            return Compressor.Execute(listItems, true, false, "BllDashBoard");
        }
        #endregion

        #region Client Details - General - Images

        public Model.clsZipFile GetClientImages(string vClientCode, int vFirmNo, string vDpBoid, string vSoftwareType)
        {
            // Stays an empty clsZipFile when the DAL returns null or no tables. In that case no
            // compressed list is produced at all.
            Model.clsZipFile ZipFile = new Model.clsZipFile();
            DataSet ds               = new DataSet();

            #region Get Images from Server
            ds = new DAL.dalDashBoard(CurrUserObj).GetClientImages(vClientCode, vFirmNo, vDpBoid, vSoftwareType);
            if (ds != null && ds.Tables.Count > 0)
            {
                List<Model.modDashBoardImages> ListContainer = new List<Model.modDashBoardImages>();

                // A software type outside these branches still produces a payload, a compressed
                // empty list. The image readers keep the rows of the client given last (the slot
                // before it, their firm filter, they don't read).
                if (vSoftwareType == SOFTWARE_TYPE.LD.ToString() || vSoftwareType == SOFTWARE_TYPE.LDCdsl.ToString())
                    ListContainer = GetDashBoardImages(ds.Tables[0], vSoftwareType, vClientCode);
                else if (vSoftwareType == SOFTWARE_TYPE.LDT.ToString())
                    ListContainer = GetVisibleDashBoardImages(ds.Tables[0], vSoftwareType, vClientCode);
                else if (vSoftwareType == SOFTWARE_TYPE.CTL.ToString() || vSoftwareType == SOFTWARE_TYPE.Intelliwin.ToString() || vSoftwareType == SOFTWARE_TYPE.LDComp.ToString())
                    ListContainer = GetDashBoardImagesWithErrorLog(ds.Tables[0], vSoftwareType, vClientCode);

                ZipFile = Compressor.Execute(ListContainer, true, false, "BllDashBoard");
            }
            #endregion

            return ZipFile;
        }

        public Model.clsZipFile GetClientNotes(string vClientCode, string vSoftwareType)
        {
            // The client code is set up front, so the payload carries it even when no note rows
            // are found.
            Model.modDashBoardImages ClientNotes = new Model.modDashBoardImages { cClientCode = vClientCode };
            DataSet ds                           = new DAL.dalDashBoard(CurrUserObj).GetClientNotes(vClientCode, vSoftwareType);

            if (ds != null && ds.Tables.Count > 0)
            {
                // Both lookup tables are read through the same value column, whose name also comes
                // from the string table.
                string cNameTable   = Reports.StringTable.Get(871167);
                string cTypeTable   = Reports.StringTable.Get(871193);
                string cValueColumn = Reports.StringTable.Get(871182);

                // Only the first row is read. A missing or empty table leaves cFileName or
                // cFileType unset.
                if (ds.Tables[cNameTable] != null && ds.Tables[cNameTable].Rows.Count > 0)
                    ClientNotes.cFileName = Convert.ToString(ds.Tables[cNameTable].Rows[0][cValueColumn]);
                if (ds.Tables[cTypeTable] != null && ds.Tables[cTypeTable].Rows.Count > 0)
                    ClientNotes.cFileType = Convert.ToString(ds.Tables[cTypeTable].Rows[0][cValueColumn]);
            }

            // Compressed whether or not the DataSet was returned.
            return Compressor.Execute(ClientNotes, true, false, "BllDashBoard");
        }

        /// <summary>
        /// Returns the document bytes of one image row. The columns read depend on the software
        /// type. For an LDComp row the stored zip is unpacked first. A PDF name makes the method
        /// copy the document into the download folder and return other bytes instead. A null row,
        /// or a type none of the branches match, yields null.
        /// </summary>
        private byte[] ReadDocumentBytes(DataRow row, string vSoftwareType)
        {
            byte[] result = null;
            if (row != null)
            {
                string cFilePath       = string.Empty;
                byte[] documentContent = null;

                // LD reads name and image from the client columns. LDT reads the name from the
                // CDSL attachment column and the image from the LD image column. CTL and
                // Intelliwin have no file name, so their bytes are never treated as PDF.
                if (vSoftwareType == SOFTWARE_TYPE.LD.ToString())
                {
                    cFilePath       = Convert.ToString(row[LDDashBoardClient.Attachment]);
                    documentContent = row[LDDashBoardClient.Image] as byte[];
                }
                else if (vSoftwareType == SOFTWARE_TYPE.LDT.ToString())
                {
                    cFilePath       = Convert.ToString(row[LDCDSLDashBoardClient.Attachment]);
                    documentContent = row[LDDashBoardClient.Image] as byte[];
                }
                else if (vSoftwareType == SOFTWARE_TYPE.CTL.ToString() || vSoftwareType == SOFTWARE_TYPE.Intelliwin.ToString())
                {
                    cFilePath       = string.Empty;
                    documentContent = row[CTL_MSDRDashBoardClient.Image] as byte[];
                }
                else if (vSoftwareType == SOFTWARE_TYPE.LDComp.ToString())
                {
                    // The stored bytes are written to a temporary file named after the row's file
                    // name. Backslashes become slashes, and PathInFolder rejects a name that
                    // resolves outside the download folder.
                    cFilePath       = Convert.ToString(row[LDDashBoardLDT.Filename]);
                    byte[] VMbyte   = row[LDDashBoardLDT.Image] as byte[];
                    string cTempPath = PathInFolder(bllBase.getDownloadPath(), cFilePath.Replace(@"\", @"/"));     //Write a File as temp and extract and provide the content

                    File.WriteAllBytes(cTempPath, VMbyte);

                    try
                    {
                        if (VMbyte != null && VMbyte.Length > 0)
                        {
                            // Runs only when the stored bytes are non-empty. Files listed by the
                            // extractor that no longer exist are skipped.
                            List<string> strExtactList = Compressor.ExtractZipFile(cTempPath);
                            if (strExtactList != null && strExtactList.Count > 0)
                            {
                                // Each existing extracted file overwrites the previous content and
                                // name. With two files a.pdf and b.txt, the result is b.txt's
                                // bytes and name.
                                foreach (string cExtracFIle in strExtactList)
                                {
                                    if (File.Exists(cExtracFIle))
                                    {
                                        documentContent = File.ReadAllBytes(cExtracFIle);
                                        // The name is made relative by removing the download path.
                                        // It is written back into the row, so later readers of the
                                        // row see the extracted name instead of the zip name.
                                        cFilePath       = cExtracFIle.Replace(bllBase.getDownloadPath(), "");
                                        row[LDDashBoardLDT.Filename] = cFilePath;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure during extraction or reading falls back to the stored zipped
                        // bytes.
                        documentContent = row[LDDashBoardLDT.Image] as byte[];  // Write the secured File as it is for no file found
                    }
                }

                // The last three characters are compared case-insensitively. "scan.Pdf" gives
                // "PDF" and takes this branch, while a name of only three characters such as "pdf"
                // does not, because of the Length > 3 test.
                if (!string.IsNullOrWhiteSpace(cFilePath) && cFilePath.Length > 3 && cFilePath.Substring(cFilePath.Length - 3, 3).ToUpper() == "PDF")
                {
                    // For a PDF the return value is the content of Common/LOApp.dll under the
                    // application base directory. The document itself goes to the download folder.
                    string cPath = AppDomain.CurrentDomain.BaseDirectory + @"Common/LOApp.dll";

                    if (File.Exists(cPath))
                    {
                        result               = File.ReadAllBytes(cPath);
                        string cFileLocation = PathInFolder(bllBase.getDownloadPath(), cFilePath);  // Create the File Location in the Download Directory and Copy the content

                        // An existing file is deleted first, so the new document replaces it.
                        if (File.Exists(cFileLocation)) File.Delete(cFileLocation);
                        File.WriteAllBytes(cFileLocation, documentContent);
                    }
                    else
                        throw new Exception("Corrupt File.");
                }
                else
                    result = documentContent;
            }

            return result;
        }

        /// <summary>
        /// Joins folder and name by plain concatenation, so vFolder must end with a separator. It
        /// then checks that the resolved path lies under the resolved folder and is longer than it,
        /// and throws IOException otherwise.
        /// </summary>
        private static string PathInFolder(string vFolder, string vName)
        {
            string cFolder   = vFolder ?? string.Empty;
            // An empty or null folder is checked against the current directory. A name with no
            // folder therefore resolves relative to the process working directory.
            string cFullBase = Path.GetFullPath(string.IsNullOrEmpty(cFolder) ? Directory.GetCurrentDirectory() : cFolder);
            string cFullPath = Path.GetFullPath(cFolder + (vName ?? string.Empty));

            // With folder "C:/dl/" and name "a.pdf" the check passes. With name "../x.pdf" the
            // path resolves to "C:/x.pdf", which does not start with "C:/dl", so it throws. A
            // blank name resolves to the folder itself and fails the length test.
            if (!cFullPath.StartsWith(cFullBase, StringComparison.OrdinalIgnoreCase) || cFullPath.Length <= cFullBase.Length)
                throw new IOException("Invalid file name.");

            // Returns the unresolved concatenation, not the full path computed for the check.
            return cFolder + vName;
        }

        #endregion

        #region NBFC Control Sheet

        /// <summary>
        /// Runs the same NBFC control query twice, once as a delivery report and once as a smart
        /// position. The two calls differ only in the delivery type.
        /// </summary>
        public Model.clsZipFile Nbfcctrl(int tnClearbalance, int tnClearstocks, string tcFirmFilter, DateTime tdPoadate, DateTime tdFinancedate, DateTime tdMarketdate, int tnTransfermodeclearance, string tcClientcode)
        {
            int nDel = (int)App.BllNBFC_Delivery_Type.Delivery_Report;
            DataTable dtDelivery_Report = new DAL.dalDashBoard(CurrUserObj).Nbfcctrl(tnClearbalance, tnClearstocks, tcFirmFilter, tdPoadate, nDel, tdFinancedate, tdMarketdate, tnTransfermodeclearance, tcClientcode);

            nDel                        = (int)App.BllNBFC_Delivery_Type.Smart_Position;
            DataTable dtSmart_Position  = new DAL.dalDashBoard(CurrUserObj).Nbfcctrl(tnClearbalance, tnClearstocks, tcFirmFilter, tdPoadate, nDel, tdFinancedate, tdMarketdate, tnTransfermodeclearance, tcClientcode);

            List<Model.ListContainer> listOfContainers= new List<Model.ListContainer>();

            // Container 0 holds the delivery report and container 1 the smart position.
            // AddCollection's result replaces the empty list created above.
            listOfContainers = Compressor.AddCollection(new byte[][]
            {
                Compressor.ExeByte(FillNBFCControlSC_1(dtDelivery_Report), "BllDashBoard"),
                Compressor.ExeByte(FillNBFCControlSC_2(dtSmart_Position), "BllDashBoard"),
            });

            return Compressor.Execute(listOfContainers, true, false, "BllDashBoard");
        }

        #endregion       

        public Model.clsZipFile GetNSDLParam(string Clientcode, bool vIsFinanciaYear, bool vIsDpDetails, bool vIsHoldingDates, out string vError)
        {
            vError                                        = string.Empty;
            List<Model.ListContainer> listOfContainers    = new List<Model.ListContainer>();

            // vError holds only the error from the last DAL lookup inside LoadNsdlParameters,
            // because each earlier error is cleared before the next call.
            listOfContainers = LoadNsdlParameters(Clientcode, vIsFinanciaYear, vIsDpDetails, vIsHoldingDates, out vError);

            return Compressor.Execute(listOfContainers, true, false, "BllDashBoard");
        }

        #region NSDL Holding Parameter

        /// <summary>
        /// Collects four parts for the NSDL holding screen: financial years, DP details, holding
        /// dates and client user details. The vIs… flags are not read; every part is always loaded.
        /// </summary>
        private List<Model.ListContainer> LoadNsdlParameters(string Clientcode, bool vIsFinanciaYear, bool vIsDpDetails, bool vIsHoldingDates, out string vError)
        {
            vError                                        = string.Empty;
            List<Model.ListContainer> listOfContainers    = new List<Model.ListContainer>();
            List<Model.modFillComboBox> ListFinYrItems    = new List<Model.modFillComboBox>();
            List<Model.modReportBase> ListDP              = new List<Model.modReportBase>();
            List<Model.modGridDataSource> ListDate        = new List<Model.modGridDataSource>();
            // A separate user object describing the client's row. Its fields and authorisation
            // flag never touch CurrUserObj.
            Model.modUser modUser                         = new Model.modUser();

            DAL.dalDashBoard dalDashBoard                 = new DAL.dalDashBoard(CurrUserObj);
            DataTable dtClientDetails                     = dalDashBoard.getNSDLClientDetails(Clientcode, out vError);
            if (dtClientDetails != null && dtClientDetails.Rows.Count > 0)
            {
                // When a PAN image exists, it is written as <client code> plus the PNG extension
                // into the temp folder under the base directory. The folder is created first if
                // missing. The name passes through PathInFolder.
                if (dtClientDetails.Rows[0]["PAN_IMAGE"] != DBNull.Value)
                {if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + ApplicationData.Temp_Folder_Name_App_Common))
                    {DirectoryInfo di = Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + ApplicationData.Temp_Folder_Name_App_Common);}File.WriteAllBytes(PathInFolder(AppDomain.CurrentDomain.BaseDirectory + ApplicationData.Temp_Folder_Name_App_Common, dtClientDetails.Rows[0]["CLIENT_CODE"]?.ToString() + FilterExtentions.PNG), dtClientDetails.Rows[0]["PAN_IMAGE"] as Byte[]);
                }
                modUser.UserName  = Convert.ToString(dtClientDetails.Rows[0]["USER_NAME"]);
                modUser.Commodity = Convert.ToInt32(dtClientDetails.Rows[0]["COMMODITY"]);
                modUser.BranchID  = Convert.ToString(dtClientDetails.Rows[0]["BRANCH_ID"]);
                // The authorisation is looked up only when the current user is not already
                // authorised and both user name and branch are non-blank. Otherwise the client
                // object keeps its default flag.
                if (!CurrUserObj.IsNsdlAuthoriseUser && !string.IsNullOrWhiteSpace(modUser.UserName) && !string.IsNullOrWhiteSpace(modUser.BranchID))
                    modUser.IsNsdlAuthoriseUser = GetNsdlAuthention(modUser.UserName, modUser.BranchID);
            }

            // Each lookup clears the table and error first. A lookup that returns no rows leaves
            // its list empty rather than stale.
            dtClientDetails           = null;
            vError                    = string.Empty;
            dtClientDetails           = dalDashBoard.GetFinancialDates(Clientcode, out vError);
            if (dtClientDetails != null && dtClientDetails.Rows.Count > 0)
                ListFinYrItems        = ToFinancialDateItems(dtClientDetails);

            dtClientDetails           = null;
            vError                    = string.Empty;
            dtClientDetails           = dalDashBoard.GetDPDetails(Clientcode, out vError);
            if (dtClientDetails != null && dtClientDetails.Rows.Count > 0)
                ListDP                = ToReportBaseList(dtClientDetails, true);

            dtClientDetails           = null;
            vError                    = string.Empty;
            dtClientDetails           = dalDashBoard.GetHoldingDate(out vError);
            if (dtClientDetails != null && dtClientDetails.Rows.Count > 0)
                ListDate              = ToHoldingDateList(dtClientDetails);

            // Fixed order: years, DP, dates, user. An empty list is still serialized, so the
            // reader always gets four containers.
            listOfContainers          = Compressor.AddCollection(new byte[][]{
                Compressor.ExeByte(ListFinYrItems, "BllDashBoard"),
                Compressor.ExeByte(ListDP, "BllDashBoard"),
                Compressor.ExeByte(ListDate, "BllDashBoard"),
                Compressor.ExeByte(modUser, "BllDashBoard"),
            });

            return listOfContainers;
        }

        #endregion

        #region NSDL Client Wise Holding
        /// <summary>
        /// Client-wise NSDL holding for a client range. Branch, family, group and name filters are
        /// passed empty, and the report runs as a closing-date normal-billing report.
        /// </summary>
        public Model.clsZipFile NSDLClientWiseHolding(DateTime p_HoldingDate, DateTime p_ClosingDate, string p_FromClientCode, string p_ToClientCode, string p_FinYear, bool p_Ledgerbal, bool p_NoHolding, bool IsNSDL, int vFirmNumber, string vDp_ID, out string vError)
        {
            vError                                     = string.Empty;
            bool p_IsClosingDate                       = true;
            bool p_EntireClient                        = false;
            string p_BranchCode                        = "";
            string p_FromFamilyCode                    = "";
            string p_ToFamilyCode                      = "";
            string p_GroupCode                         = "";
            string p_UDSClientId                       = "";
            string p_FromClientName                    = "";
            string p_ToClientName                      = "";
            long p_SortOrder                           = 0;
            string p_FiredFrom                         = "FRMGRIDNrmlBilling";
            string p_ReportOption                      = "NrmlBilling";
            List<Model.modGridDataSource> listOfHoding = new List<Model.modGridDataSource>();

            // A blank from-client returns a compressed empty list before any authorisation check
            // or DAL call.
            if (string.IsNullOrWhiteSpace(p_FromClientCode))
                return Compressor.Execute(listOfHoding, true, false, "BllDashBoard");

            // Sets the flag on the shared user object. Once it is true, later calls skip the
            // lookup.
            if (!CurrUserObj.IsNsdlAuthoriseUser)
                CurrUserObj.IsNsdlAuthoriseUser = GetNsdlAuthention(p_FromClientCode,vDp_ID);

            listOfHoding = FetchClientWiseHolding(p_HoldingDate, p_ClosingDate, p_IsClosingDate, p_EntireClient, p_BranchCode, p_FromFamilyCode, p_ToFamilyCode, p_GroupCode,p_UDSClientId,p_FromClientName,p_ToClientName,p_FromClientCode,p_ToClientCode,p_SortOrder,p_FinYear,p_FiredFrom,p_Ledgerbal,p_NoHolding,vFirmNumber,p_ReportOption,out vError);
            
            return Compressor.Execute(listOfHoding, true, false, "BllDashBoard"); ;
        }

        private List<Model.modGridDataSource> FetchClientWiseHolding(DateTime p_HoldingDate, DateTime p_ClosingDate, bool p_IsClosingDate, bool p_EntireClient, string p_BranchCode, string p_FromFamilyCode, string p_ToFamilyCode, string p_GroupCode, string p_UDSClientId, string p_FromClientName,string p_ToClientName, string p_FromClientCode, string p_ToClientCode, long p_SortOrder, string p_FinYear, string p_FiredFrom, bool p_Ledgerbal, bool p_NoHolding, int vFirmNumber, string p_ReportOption, out string vError)
        {
            vError                                     = string.Empty;
            List<Model.modGridDataSource> listOfHoding = new List<Model.modGridDataSource>();

            DAL.dalLDClassLibrary dalLD                = new DAL.dalLDClassLibrary(CurrUserObj);
            // Records an option-history entry before the holding query runs.
            dalLD.OptionHistory(Reports.StringTable.Get(871492), 2775);
            
            listOfHoding                               = FetchNsdlClientWiseHolding(p_HoldingDate, p_ClosingDate, p_IsClosingDate, p_EntireClient, p_BranchCode, p_FromFamilyCode, p_ToFamilyCode, p_GroupCode, p_UDSClientId, p_FromClientName, p_ToClientName, p_FromClientCode, p_ToClientCode, p_SortOrder, p_FinYear, p_FiredFrom, p_Ledgerbal, p_NoHolding, vFirmNumber, p_ReportOption, out vError, true);
            return listOfHoding;
        }

        /// <summary>
        /// Returns the holding rows sorted by ToSortedGridList. When the DataSet lacks the holding
        /// table, it returns an empty list with vError as the DAL left it.
        /// </summary>
        private List<Model.modGridDataSource> FetchNsdlClientWiseHolding(DateTime p_HoldingDate, DateTime p_ClosingDate, bool p_IsClosingDate, bool p_EntireClient, string p_BranchCode, string p_FromFamilyCode, string p_ToFamilyCode, string p_GroupCode, string p_UDSClientId, string p_FromClientName, string p_ToClientName, string p_FromClientCode, string p_ToClientCode, long p_SortOrder, string p_FinYear, string p_FiredFrom, bool p_Ledgerbal, bool p_NoHolding, int vFirmNumber, string p_ReportOption, out string vError, bool isNSDL = true)
        {
            List<Model.modGridDataSource> listOfHoding = new List<Model.modGridDataSource>();

            vError = string.Empty;
            DataSet ds = new DAL.dalDashBoard(CurrUserObj).NSDLClientWiseHolding(p_HoldingDate, p_ClosingDate, p_IsClosingDate, p_EntireClient, p_BranchCode, p_FromFamilyCode, p_ToFamilyCode, p_GroupCode, p_UDSClientId, p_FromClientName, p_ToClientName, p_FromClientCode, p_ToClientCode, p_SortOrder, p_FinYear, p_FiredFrom, p_Ledgerbal, p_NoHolding, vFirmNumber, p_ReportOption, out vError);
            // Tables.Contains is looked up by name, so a DataSet whose tables are named
            // differently yields no rows.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables.Contains(App.TAB_DASHBOARD_HOLDING))
                listOfHoding = ToSortedGridList(ds.Tables[App.TAB_DASHBOARD_HOLDING]);
            return listOfHoding;
        }
        #endregion

        #region NSDL Holding For Report

        /// <summary>
        /// Report form of the client-wise holding. It returns report rows plus, through vNotes, the
        /// firm's report notes as text.
        /// </summary>
        public List<Model.modHoldingXReport> GetNsdlHolding4Report(DateTime p_HoldingDate, DateTime p_ClosingDate, bool p_IsClosingDate, bool p_EntireClient, string p_BranchCode, string p_FromFamilyCode, string p_ToFamilyCode, string p_GroupCode, string p_UDSClientId, string p_FromClientName, string p_ToClientName, string p_FromClientCode, string p_ToClientCode, long p_SortOrder, string p_FinYear, string p_FiredFrom, bool p_Ledgerbal, bool p_NoHolding, int vFirmNumber, string vDp_ID, string p_ReportOption, out string vNotes, out string vError, bool IsRaiseError = true)
        {
            vNotes                                      = string.Empty;
            // The flag is set on CurrUserObj before the DAL object below is built from it.
            if (!CurrUserObj.IsNsdlAuthoriseUser)
                CurrUserObj.IsNsdlAuthoriseUser = GetNsdlAuthention(p_FromClientCode, vDp_ID);

            List<Model.modHoldingXReport> listOfHoding = new List<Model.modHoldingXReport>();

            vError     = string.Empty;
            DataSet ds = new DAL.dalDashBoard(CurrUserObj).NSDLClientWiseHolding(p_HoldingDate, p_ClosingDate, p_IsClosingDate, p_EntireClient, p_BranchCode, p_FromFamilyCode, p_ToFamilyCode, p_GroupCode, p_UDSClientId, p_FromClientName, p_ToClientName, p_FromClientCode, p_ToClientCode, p_SortOrder, p_FinYear, p_FiredFrom, p_Ledgerbal, p_NoHolding, vFirmNumber, p_ReportOption, out vError);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables.Contains(App.TAB_DASHBOARD_HOLDING))
                listOfHoding = FillNSDLHoldingReport(ds.Tables[App.TAB_DASHBOARD_HOLDING]);

            // This call replaces vError, so an error from the holding query does not reach the
            // caller.
            DataTable dtNotes = new DAL.dalDashBoard(CurrUserObj).getNSDLReportNotes((int) App.Client_Notes_Module.Report, vFirmNumber, out vError);
            vNotes            = BuildNotesText(dtNotes, true);
            return listOfHoding;
        }

        /// <summary>
        /// Turns the first notes row into text, one line per column in table order. COMMODITY and
        /// one column named in the string table are skipped. A null or empty table returns "".
        /// </summary>
        private string BuildNotesText(DataTable dtNotes, bool vAddBlankLine = true)
        {
            StringBuilder sbNotes = new StringBuilder();
            if (dtNotes == null || dtNotes.Rows.Count == 0)
                return Convert.ToString(sbNotes);

            // With columns COMMODITY, N1 and N2 and blank lines on, the output is N1's line, a
            // blank line, N2's line and a blank line.
            foreach (DataColumn column in dtNotes.Columns)
            {
                if (column.ColumnName != "COMMODITY" && column.ColumnName != Reports.StringTable.Get(871604))
                {
                    // The format string comes from the string table, and the cell value is its
                    // single argument.
                    string cLine = string.Format(Reports.StringTable.Get(202083), dtNotes.Rows[0][column.ColumnName]);
                    sbNotes.AppendLine(cLine);
                    if (vAddBlankLine)
                        sbNotes.AppendLine();
                }
            }

            return Convert.ToString(sbNotes);
        }
        #endregion
    }
}
