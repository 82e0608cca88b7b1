/*
 * Serves the sub group (sub-family) master screen. Each public method creates a dalLDClassLibrary
 * or dalSubGroupMaster for the current user and reads a DataTable or DataSet from it. It then
 * returns a clsZipFile, a raw DataTable or a result string. Listing and search rows are mapped to
 * FullFamilyMaster by bllCommon.FillFamilyMasterSC and compressed through Compressor. Print
 * actions instead feed the table to a dosSubGroup report writer and zip the .lst file it produces
 * with ServerZip. The only shared state is the user object given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;
using DAL;
using System.Web;
using System.Data.OleDb;

namespace BLL
{
    public class bllSubGroupMaster : BllDisposable
    {
        /// <summary>
        /// Passed to every data-layer object created here; its FinancialYear goes into report
        /// headers and its LoginID into option history.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        public bllSubGroupMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public clsZipFile GetSubfamily(int tnAngleselection, string tcMainString, string cOutputFileName, int NoOfCopies, string tcCompnayName, string cAction)
        {

            List<ListContainer> collection = new List<ListContainer>();
            clsZipFile clsZip = new clsZipFile();
            clsZip = null;
            int cLastMstComp = 0;
            string tcInstNum = string.Empty;
            string tcTrnys = string.Empty;
            // Passed as the last GetSubfamily argument; GetDosSubFamilyMaster passes the same
            // value 2 as a literal.
            int p_getnursryindent = 2;
            DataTable trnnursrytable = new dalLDClassLibrary(CurrUserObj).GetSubfamily(tnAngleselection, cLastMstComp, tcInstNum, tcMainString, tcTrnys, p_getnursryindent);
            // Any action other than Export, XP, Print, PP or Preview skips both branches, and the
            // method returns null.
            if (cAction == "Export" | cAction == "XP")
            {
                // WriteXml needs a table name, so the table is named before it is written, with
                // its schema, to SubFamMasterRepData.xml in the download folder, replacing any
                // earlier file of that name.
                trnnursrytable.TableName = "tempdtable";
                trnnursrytable.WriteXml(bllBase.getDownloadPath("", false) + "/SubFamMasterRepData.xml", System.Data.XmlWriteMode.WriteSchema);
                // The XML file is a side output only; the caller receives the rows mapped to
                // FullFamilyMaster and compressed.
                List<FullFamilyMaster> lstObj = bllCommon.FillFamilyMasterSC(trnnursrytable);
                collection = Compressor.AddCollection(Compressor.ExeByte(lstObj, ""));
                clsZip = Compressor.Execute(collection, true);
            }
            else if (cAction == "Print" | cAction == "PP" | cAction == "Preview")
            {
                dosSubGroup dos = new dosSubGroup();
                // Preview maps to the report code "rvs_subg"; Print and PP pass through unchanged,
                // so cAction "PP" gives tcReportselect "PP".
                dos.tcReportselect = cAction == "Preview" ? "rvs_subg" : cAction;
                // A name of "rep1" yields "rep1.lst"; a blank or whitespace name falls back to
                // bllBase.getFileName(), and ".lst" is still appended.
                dos.tcOutputfile = (string.IsNullOrWhiteSpace(cOutputFileName) ? bllBase.getFileName() : cOutputFileName) + ".lst";
                dos.tnTotcopies = NoOfCopies;
                dos.gcFinancialyear = CurrUserObj.FinancialYear;
                dos.gcFirmname = tcCompnayName;
                dos.PrintBody(trnnursrytable);
                // PrintBody must run first, because the zip is built from the file named in
                // tcOutputfile.
                clsZip = ServerZip.fnZipData(dos.tcOutputfile);
            }
            return clsZip;
        }

        public clsZipFile GetDosSubFamilyMaster(string lcMainString, string lcSubString, string tcfilename, int tncopies, int tnFileType, string tcFirmname, out string p_OutputType)
        {

            try
            {
                int tnAngleselection = 1;
                int cLastMstComp = 0;
                string tcInstNum = "";

                // Unlike GetSubfamily, this uses angle selection 1 and passes lcSubString where
                // that method passes an empty string.
                DataTable dosSubFamMstTable = new dalLDClassLibrary(CurrUserObj).GetSubfamily(tnAngleselection, cLastMstComp, tcInstNum, lcMainString, lcSubString, 2);

                // tnFileType 2 exports XML; every other value produces a printed report.
                if (tnFileType == 2)
                {

                    if (dosSubFamMstTable.Rows.Count != 0)
                    {
                        string strls = "";

                        // A fresh Guid names the XML output, and the same name is handed back
                        // through p_OutputType so the caller can identify the file.
                        strls = Guid.NewGuid().ToString();

                        XmlFileWriter.DataTableToXml(dosSubFamMstTable, strls, true);

                        p_OutputType = strls;

                        return ServerZip.fnZipData(strls);
                    }
                }
                else
                {
                    if (dosSubFamMstTable.Rows.Count != 0)
                    {
                        bool gcSetUpRunDate = true;
                        bool gcSetUpRunTime = true;

                        // tnFileType 0 selects "P", 1 selects "D" and any other value gives "O"; 2
                        // never arrives here because the branch above handles it. Run date and run
                        // time are switched on for the report.
                        dosSubGroup objsubgroup = new dosSubGroup() { tcReportselect = tnFileType == 0 ? "P" : tnFileType == 1 ? "D" : "O", tcOutputfile = tcfilename + ".lst", gcSetUpRunDate = gcSetUpRunDate, gcSetUpRunTime = gcSetUpRunTime, tnTotcopies = tncopies, tcFirmCode = tcFirmname, gcFinancialyear = CurrUserObj.FinancialYear };

                        objsubgroup.PrintBody(dosSubFamMstTable);

                        p_OutputType = "";

                        return ServerZip.fnZipData(objsubgroup.tcOutputfile);

                    }
                }
                // Reached when the table has no rows, whatever the file type: the caller gets null
                // and an empty p_OutputType.
                p_OutputType = "";
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public clsZipFile GetSubGroupMaster(int? vRecordnumber, bool AllRecords, string vFamilyCode, bool IsLoadCountry, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            var Reason = "Status for " + tcOptionType;
            var user = CurrUserObj.LoginID;
            var gnOptionCode = (int)OptionList.SubFamilyMaster;
            // Every call writes an "F7" option history entry, with a reason built from
            // tcOptionType, before any data is read.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(user, Reason, gnOptionCode, "F7");

            // Holds the buttons this user is allowed on the frmSubgroupmaster screen.
            RoleButton = null; RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("OptionScreen", "ScreenName", "frmSubgroupmaster");

            vCount = 0;
            List<ListContainer> collection = new List<ListContainer>();
            DataSet dsResult = new dalSubGroupMaster(CurrUserObj).GetSubGroupMaster(vRecordnumber, AllRecords, out vCount);

            List<FullFamilyMaster> lstObj = bllCommon.FillFamilyMasterSC(dsResult.Tables[0]);

            if (dsResult.Tables.Count >= 1)
            {
                if (dsResult.Tables.Count >= 2)
                {
                    // When a second table is returned, its first cell replaces the count from the
                    // data layer; a single row holding 250 sets vCount to 250, even if the first
                    // table holds fewer rows.
                    vCount = Convert.ToInt32(dsResult.Tables[1].Rows[0][0]);
                }
            }

            collection = Compressor.AddCollection(Compressor.ExeByte(lstObj, ""));
            return Compressor.Execute(collection, true);
        }

        public string SetSubGroupMaster(FullFamilyMaster vFamilyParam, String UserAction, out string gMessage)
        {
            string cErrMsg = string.Empty; gMessage = string.Empty;
            // The client check runs for every action except insert ("I"), and only when CINTAC is
            // non-blank after trimming.
            if (UserAction != "I")
            {
                if (!string.IsNullOrWhiteSpace((vFamilyParam.CINTAC).ToString().Trim()))
                {

                    // Quotes in the code are doubled before it goes into the filter, so A'B
                    // becomes 'A''B'.
                    DataTable trnclientcodelisttable = new dalLDClassLibrary(CurrUserObj).getClientlisttable(41, 0, "", "", " CINTAC='" + (vFamilyParam.CINTAC).ToString().Trim().Replace("'", "''") + "'", "", ",CINTAC", "");
                    if (trnclientcodelisttable.Rows.Count > 0)
                    {
                        // Column 2 of the first matching row is compared with CBRCODE after both
                        // are trimmed; any difference blocks the save.
                        if (trnclientcodelisttable.Rows[0][2].ToString().Trim() != vFamilyParam.CBRCODE.Trim())
                        {
                            gMessage = "Family and Sub Family's Sales Executive and Client's Sales Executive are different so update on Client master client code";
                        }
                    }
                    else { gMessage = "Client Code does not exist"; }
                }
            }

            string sResult = string.Empty;

            // A non-empty gMessage skips the data layer entirely, so nothing is saved and the
            // message itself becomes the result.
            if (string.IsNullOrWhiteSpace(gMessage))
                sResult = new dalSubGroupMaster(CurrUserObj).SetSubGroupMaster(vFamilyParam, UserAction);
            else
                sResult = gMessage;
            // A result ending in " Successfully" skips the error check. Anything else, including a
            // validation message from above, goes to ErrorHelper.HasError and is thrown as an
            // exception when that method reports an error.
            if (!sResult.EndsWith(" Successfully") && ErrorHelper.HasError(sResult, out cErrMsg))
            {
                throw new Exception(cErrMsg);
            }

            return sResult;
        }



        public DataTable getSubGroupMasterForPrinting(string tcMainFilter)
        {
            DataTable getSubFamilyMaster = null;
            // Uses angle selection 0, whereas getSubGroupMasterSearch uses 1; the raw table is
            // returned without mapping or compression.
            getSubFamilyMaster = new dalSubGroupMaster(CurrUserObj).getSubfamily(tcMainFilter, 0);

            return getSubFamilyMaster;

        }

        public clsZipFile getSubGroupMasterSearch(string tcMainstring)
        {
            int tnAngleselection = 1;

            DataTable trnoptionwiseclientlist = null;
            trnoptionwiseclientlist = new dalSubGroupMaster(CurrUserObj).getSubfamily(tcMainstring, tnAngleselection);

            // Search results are mapped and compressed the same way as the full listing.
            List<FullFamilyMaster> getSubFamilyMaster = bllCommon.FillFamilyMasterSC(trnoptionwiseclientlist);
            List<ListContainer> collection = new List<ListContainer>();
            collection = Compressor.AddCollection(Compressor.ExeByte(getSubFamilyMaster, ""));
            return Compressor.Execute(collection, true);



        }

    }
}
