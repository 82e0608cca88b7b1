/*
 * Business-layer service for depository master and broker master records. Each method creates a
 * DAL.dalDpMaster bound to the current user, runs one query, maps the returned DataTable rows into
 * model lists and packs them with Compressor or ServerZip into a clsZipFile for the caller. The
 * listing methods and getDpDetails first write an option-history entry; the listing methods also
 * fetch role button permissions when called without a record number. getDpDetails and
 * getBrokerDetails choose their output by an action string: a serialized list, a grid export, or a
 * generated report file. The update methods turn a non-"Done" DAL result into an exception when
 * ErrorHelper reports an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllDpMaster : BllDisposable
    {
        /// <summary>
        /// Stores the user context. Every DAL object created later receives it, and several methods
        /// read ActiveFirmName or FinancialYear from it, so it must not be null.
        /// </summary>
        public bllDpMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
   #region Constructors and Properties

        /// <summary>
        /// User context shared by all methods of this instance; it is passed to each DAL
        /// constructor and to dosDpMaster.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
   #endregion
        #region public function

        /// <summary>
        /// Builds the depository list for one record or a page of records. vCount first comes from
        /// the DAL out parameter and can then be replaced by the count in a second result table.
        /// RoleButton is only filled when vRecordnumber is null, so with vRecordnumber = 5 it comes
        /// back null.
        /// </summary>
        public Model.clsZipFile GetDpDetails(int? vRecordnumber, Boolean AllRecords, String tcOptiontype, out int vCount, out String[] RoleButton)
        {
            String tcRemarks = "Option id " + tcOptiontype + " Is clicked";
            String cckeyname = "00000AldeRia1";
            int vOptionId = 45;
            // History is written with option id 45 before the query runs, so the click is recorded
            // even if the read later throws.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(cckeyname, tcRemarks, vOptionId, CurrUserObj.ActiveFirmName, "", "", 0, true);

            RoleButton = null;

            if (!vRecordnumber.HasValue)
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("bntNewDpMasterRecord", "bntSaveDpMasterRecord", "bntDeleteDpMasterRecord");
            System.Data.DataSet queryResult = new DAL.dalDpMaster(CurrUserObj).getDpMaster(vRecordnumber, AllRecords, out vCount);
            // When the DAL returns a second table, its first cell becomes the total count and
            // overrides the out value. The table must then hold at least one row.
            if (queryResult.Tables.Count > 1)
            {
                vCount = Convert.ToInt32(queryResult.Tables[1].Rows[0][0]);
            }
            return Compressor.Execute(GetDpMasterSC(queryResult.Tables[0]));
        }
        /// <summary>
        /// Turns each row into a DpMasterSC through the bllBase converters. Every named column must
        /// exist, because the DataRow string indexer throws ArgumentException otherwise. An empty
        /// table gives an empty list, not null. GetDpDetails and GetDpAccCriteria both use this
        /// mapping.
        /// </summary>
        private List<DpMasterSC> GetDpMasterSC(DataTable tableToConvert)
        {
            List<DpMasterSC> modInstance = null;
            try
            {
                modInstance = tableToConvert.Rows.Cast<DataRow>().Select(d => new DpMasterSC
                {
                    FirmNumber = bllBase.String(d["FirmNumber"]),
                    InternalCode = bllBase.String(d["InternalCode"]),
                    DepositoryName = bllBase.String(d["DepositoryName"]),
                    DpCode = bllBase.String(d["DpCode"]),
                    ContactPerson1 = bllBase.String(d["ContactPerson1"]),
                    ContactPerson2 = bllBase.String(d["ContactPerson2"]),
                    Address1 = bllBase.String(d["Address1"]),
                    Address2 = bllBase.String(d["Address2"]),
                    Address3 = bllBase.String(d["Address3"]),
                    City = bllBase.String(d["City"]),
                    State = bllBase.String(d["State"]),
                    PinCode = bllBase.Int32(d["PinCode"]),
                    OfficeTelephone1 = bllBase.String(d["OfficeTelephone1"]),
                    OfficeTelephone2 = bllBase.String(d["OfficeTelephone2"]),
                    OfficeTelephone3 = bllBase.String(d["OfficeTelephone3"]),
                    Fax = bllBase.String(d["Fax"]),
                    Mobile = bllBase.String(d["Mobile"]),
                    Pager = bllBase.String(d["Pager"]),
                    Depository = bllBase.String(d["Depository"]),
                    NROWNUMBER = bllBase.Int32(d["NROWNUMBER"])
                }).ToList();
            }
            finally
            {
            }
            return modInstance;
        }
        /// <summary>
        /// "Done" short-circuits the check, so lcErrorMessage stays empty and an empty string is
        /// returned. Any other result goes to ErrorHelper.HasError. If it reports an error, an
        /// Exception with its message is thrown; if not, the message it produced is returned.
        /// </summary>
        public String UpdateDpMaster(DpMasterParam vDpMasterParam, String UserAction)
        {
            String result = new DAL.dalDpMaster(CurrUserObj).UpdateDpMaster(vDpMasterParam, UserAction);
            String lcErrorMessage = String.Empty;

            if (result != "Done" && DAL.ErrorHelper.HasError(result, out lcErrorMessage))
            {
                throw new Exception(lcErrorMessage);
            }

            return lcErrorMessage;
        }
        /// <summary>
        /// Search results reuse the depository mapping, so the DAL query must return the same
        /// column set as getDpMaster.
        /// </summary>
        public Model.clsZipFile GetDpAccCriteria(string strSearchCriteria)
        {
            System.Data.DataSet queryResult = new DAL.dalDpMaster(CurrUserObj).getDpAccCriteria(strSearchCriteria);
            return Compressor.Execute(GetDpMasterSC(queryResult.Tables[0]));
        }

        /// <summary>
        /// Returns the depository lookup list; only the Depository column is read from the first
        /// table.
        /// </summary>
        public Model.clsZipFile GetDpLookupDetails()
        {
            System.Data.DataSet queryResult = new DAL.dalDpMaster(CurrUserObj).getDpLookupDetails();
            return Compressor.Execute(GetDpLookup(queryResult.Tables[0]));
        }



        /// <summary>
        /// Projects each row to a DpLookup carrying just the Depository value; an empty table
        /// yields an empty list.
        /// </summary>
        private List<DpLookup> GetDpLookup(DataTable tableToConvert)
        {

            List<DpLookup> modInstance = null;
            try
            {
                modInstance = tableToConvert.Rows.Cast<DataRow>().Select(d => new DpLookup
                {
                    
                    Depository = bllBase.String(d["Depository"])

                }).ToList();
            }
            finally
            {
            }
            return modInstance;
        }

        /// <summary>
        /// Passes the option name to the DAL and returns the internal codes found for it.
        /// </summary>
        public Model.clsZipFile GetInternalCode(string tcOptionName)
        {
            System.Data.DataSet queryResult = new DAL.dalDpMaster(CurrUserObj).getInternalCode(tcOptionName);
            return Compressor.Execute(GetDpInternalCode(queryResult.Tables[0]));
        }

        /// <summary>
        /// Reads the InternalCode column into the Internalcode property of each DpInternalCode.
        /// </summary>
        private List<DpInternalCode> GetDpInternalCode(DataTable tableToConvert)
        {

            List<DpInternalCode> modInstance = null;
            try
            {
                modInstance = tableToConvert.Rows.Cast<DataRow>().Select(d => new DpInternalCode
                {

                   Internalcode = bllBase.String(d["InternalCode"])

                }).ToList();
            }
            finally
            {
            }
            return modInstance;
        }

        /// <summary>
        /// Path.GetFileName keeps only the last path segment before ".pdf" is appended. For
        /// example, "reports\\dp1" gives "dp1.pdf", while null, whitespace or "reports\\" (empty
        /// file name) fall back to bllBase.getFileName() plus ".pdf".
        /// </summary>
        private static String ReportFileName(String tcOutputFileName)
        {
            String lcName = string.IsNullOrWhiteSpace(tcOutputFileName) ? null : System.IO.Path.GetFileName(tcOutputFileName);
            return (string.IsNullOrWhiteSpace(lcName) ? bllBase.getFileName() : lcName) + ".pdf";
        }

        /// <summary>
        /// Picks the output by exact, case-sensitive comparison of tcAction, which is also passed
        /// to the DAL query. Any action other than SAVE, GRIDPRINT, PRINT, PREVIEW or PRINTPREVIEW
        /// returns null.
        /// </summary>
        public Model.clsZipFile getDpDetails(
   String tcMainString,
   String tcOutputFileName,
   int tnNoOfCopies,
   String tcCompnayName,
   String tcAction
   )
        {
            String tcRemarks = "Option id " + tcAction + " Is clicked";
            String cckeyname = "00000AldeRia1";
            int vOptionId = 45;
            // Logged with the same option id 45 as GetDpDetails, but the remarks carry the action
            // string.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(cckeyname, tcRemarks, vOptionId, CurrUserObj.ActiveFirmName, "", "", 0, true);
            bllCommon ollBllCommon = new bllCommon();

            List<ListContainer> lstcontain = new List<ListContainer>();
            clsZipFile _return = new clsZipFile();
            _return = null;

            DataSet vDataSet = new DataSet();
            vDataSet = new DAL.dalDpMaster(CurrUserObj).getDpDetails(tcMainString, tcAction);


            DataTable ldataTable = new DataTable();
          

            // The SAVE path maps rows through bllCommon.FillDpMasterSC, serializes the list to
            // bytes, wraps them in a container list and compresses that.
            if (tcAction == "SAVE")
            {
                    List<DpMasterSC> lstDpMasterSC = bllCommon.FillDpMasterSC(vDataSet.Tables[0]);
                    lstcontain = Compressor.AddCollection(                  
                                     Compressor.ExeByte(lstDpMasterSC)
                                     );
                    _return = Compressor.Execute(lstcontain);
             }
            else if (tcAction == "GRIDPRINT")
            {
                // A fresh GUID names the export, so concurrent grid prints do not share a path.
                // The method returns here instead of falling through to the shared return.
                String Relativepath = "";
                Relativepath = System.Guid.NewGuid().ToString();
                // DefaultView.ToTable() copies the table as its default view presents it before
                // writing the XML.
                XmlFileWriter.DataTableToXml(vDataSet.Tables[0].DefaultView.ToTable(), Relativepath);
                return ServerZip.fnZipData(Relativepath);
            }

            else if (tcAction == "PRINT" ||
                tcAction == "PREVIEW" ||
                tcAction == "PRINTPREVIEW")

            {
                // The report settings are assigned before PrintBody runs. The zip is taken from
                // dos.tcOutputfile, so it uses the same name the report was given.
                BLL.DosReports.dosDpMaster dos = new BLL.DosReports.dosDpMaster(CurrUserObj);
                dos.tcReportselect = "DpMaster";
                dos.tcOutputfile = ReportFileName(tcOutputFileName);
                dos.tnTotcopies = tnNoOfCopies;
                dos.gcFinancialyear = this.CurrUserObj.FinancialYear;
                dos.gcFirmname = tcCompnayName;
                dos.PrintBody(vDataSet.Tables[0]);


                _return = ServerZip.fnZipData(dos.tcOutputfile);

            }
            return _return;
        }
        #endregion

        #region Broker Master function

        /// <summary>
        /// Same flow as GetDpDetails, but it logs option id 42, checks the broker role buttons,
        /// queries getBrokerMaster and uses the broker mapping. vCount can again be overridden by a
        /// second result table.
        /// </summary>
        public Model.clsZipFile GetBrokerDetails(int? vRecordnumber, Boolean AllRecords, string tcOptionType, out int vCount, out String[] RoleButton)
        {
            String tcRemarks = "Option id " + tcOptionType + " Is clicked";
            String cckeyname = "00000AldeRia1";
            int vOptionId = 42;
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(cckeyname, tcRemarks, vOptionId, CurrUserObj.ActiveFirmName, "", "", 0, true);

            RoleButton = null;
            if (!vRecordnumber.HasValue)
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("BntNewBrokerMaster", "BntBrokerMasterSave", "BntBrokerMasterDelete");
            System.Data.DataSet queryResult = new DAL.dalDpMaster(CurrUserObj).getBrokerMaster(vRecordnumber, AllRecords, out vCount);

            if (queryResult.Tables.Count > 1)
            {
                vCount = Convert.ToInt32(queryResult.Tables[1].Rows[0][0]);
            }

            return Compressor.Execute(GetBrokerMasterSC(queryResult.Tables[0]));
        }

        /// <summary>
        /// Broker rows also land in DpMasterSC, but this mapping reads Membership, Defaulter,
        /// Fareflect and CODE instead of the contact persons and Depository. The source table must
        /// contain these columns.
        /// </summary>
        private List<DpMasterSC> GetBrokerMasterSC(DataTable tableToConvert)
        {
            List<DpMasterSC> modInstance = null;
            try
            {
                modInstance = tableToConvert.Rows.Cast<DataRow>().Select(d => new DpMasterSC
                {

                    FirmNumber = bllBase.String(d["FirmNumber"]),

                    InternalCode = bllBase.String(d["InternalCode"]),

                    DepositoryName = bllBase.String(d["DepositoryName"]),

                    DpCode = bllBase.String(d["DpCode"]),

                    Membership = bllBase.String(d["Membership"]),

                    Address1 = bllBase.String(d["Address1"]),

                    Address2 = bllBase.String(d["Address2"]),

                    Address3 = bllBase.String(d["Address3"]),

                    City = bllBase.String(d["City"]),

                    State = bllBase.String(d["State"]),

                    PinCode = bllBase.Int32(d["PinCode"]),

                    OfficeTelephone1 = bllBase.String(d["OfficeTelephone1"]),

                    OfficeTelephone2 = bllBase.String(d["OfficeTelephone2"]),

                    OfficeTelephone3 = bllBase.String(d["OfficeTelephone3"]),

                    Fax = bllBase.String(d["Fax"]),

                    Mobile = bllBase.String(d["Mobile"]),

                    Pager = bllBase.String(d["Pager"]),

                    Defaulter = bllBase.String(d["Defaulter"]),

                    Fareflect = bllBase.String(d["Fareflect"]),

                    CODE = bllBase.String(d["CODE"]),

                    NROWNUMBER = bllBase.Int32(d["NROWNUMBER"])

                }).ToList();
            }
            finally
            {
            }
            return modInstance;
        }

        /// <summary>
        /// Broker search results go through the broker mapping, so the query must return the broker
        /// column set.
        /// </summary>
        public Model.clsZipFile GetBrokerAccCriteria(string strSearchCriteria)
        {
            System.Data.DataSet queryResult = new DAL.dalDpMaster(CurrUserObj).getBrokAccCriteria(strSearchCriteria);
            return Compressor.Execute(GetBrokerMasterSC(queryResult.Tables[0]));
        }
        /// <summary>
        /// Unlike getDpDetails, this writes no option history. Its GRIDPRINT branch returns the
        /// compressed mapped list instead of an XML export. Actions not listed return null.
        /// </summary>
        public Model.clsZipFile getBrokerDetails(
String tcMainString,
String tcOutputFileName,
int tnNoOfCopies,
String tcCompnayName,
String tcAction
)
        {
            bllCommon ollBllCommon = new bllCommon();

            List<ListContainer> lstcontain = new List<ListContainer>();
            clsZipFile _return = new clsZipFile();
            _return = null;

            DataSet vDataSet = new DataSet();
            vDataSet = new DAL.dalDpMaster(CurrUserObj).getBrokerDetails(tcMainString, tcAction);
            DataTable ldataTable = new DataTable();


            if (tcAction == "SAVE")
            {
                List<DpMasterSC> lstDpMasterSC = bllCommon.FillDpMasterSC(vDataSet.Tables[0]);
                lstcontain = Compressor.AddCollection(
                                 Compressor.ExeByte(lstDpMasterSC)
                                 );
                _return = Compressor.Execute(lstcontain);
            }

            else if (tcAction == "GRIDPRINT")
            {
                // The grid print is mapped with FillDpMasterSC and compressed directly, the same
                // way as the SAVE data but without the byte container step.
                List<DpMasterSC> lstDpMasterSC = bllCommon.FillDpMasterSC(vDataSet.Tables[0]);
                _return = Compressor.Execute(lstDpMasterSC);
            }

            else if (tcAction == "PRINT" ||
                tcAction == "PREVIEW" ||
                tcAction == "PRINTPREVIEW")

            {
                // Broker reports are generated with the same dosDpMaster and report name
                // "DpMaster" as depository reports. The output name is taken from ReportFileName.
                BLL.DosReports.dosDpMaster dos = new BLL.DosReports.dosDpMaster(CurrUserObj);
                dos.tcReportselect = "DpMaster";
                dos.tcOutputfile = ReportFileName(tcOutputFileName);
                dos.tnTotcopies = tnNoOfCopies;
                dos.gcFinancialyear = this.CurrUserObj.FinancialYear;
                dos.gcFirmname = tcCompnayName;
                dos.PrintBody(vDataSet.Tables[0]);


                _return = ServerZip.fnZipData(dos.tcOutputfile);

            }
            return _return;
        }

        /// <summary>
        /// Result handling matches UpdateDpMaster: "Done" returns an empty string, an error found
        /// by HasError throws, and otherwise its message is returned.
        /// </summary>
        public String UpdatzalriFenMaster(DpMasterParam vDpMasterParam, String UserAction)
        {
            String result = new DAL.dalDpMaster(CurrUserObj).UpdatzalriFenMaster(vDpMasterParam, UserAction);
            String lcErrorMessage = String.Empty;

            if (result != "Done" && DAL.ErrorHelper.HasError(result, out lcErrorMessage))
            {
                throw new Exception(lcErrorMessage);
            }

            return lcErrorMessage;
        }

        #endregion
    }
}
