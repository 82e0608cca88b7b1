/*
 * Family master business layer: it checks and saves family records, and it packages family,
 * branch, segment-activation and country data for the client. Most read methods share one path.
 * They fetch a DataTable through a DAL object built with the current user, map its rows to model
 * lists through bllCommon or FullFamilyMasterSC, wrap each list with Compressor.ExeByte, and
 * return a clsZipFile from Compressor.Execute. The report paths work differently: they pass the
 * table to dosFamilyMaster, which writes an output file, and that file is zipped by ServerZip. The
 * only shared state is the user object given to the constructor, which every DAL and report object
 * receives.
 */
using DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Model;
using BLL;
using AldeRia;
namespace BLL
{
    /// <summary>
    /// Holds no state but the current user, so each public method stands alone and can be called in
    /// any order after construction.
    /// </summary>
    public class bllFamilyMaster : BllDisposable
    {
        /// <summary>
        /// The user object is stored as given and handed to every dalFamilyMaster,
        /// dalLDClassLibrary and dosFamilyMaster this class creates.
        /// </summary>
        public bllFamilyMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;


        }
        private modUser CurrUserObj { get; set; }


        /// <summary>
        /// Returns the DAL result string on success. If the confirmation-controller check fails, it
        /// returns the check message instead and also sets gMessage to it, so callers must look at
        /// gMessage to tell a rejected save from a saved one. DAL errors reported in the result
        /// string are raised as exceptions rather than returned.
        /// </summary>
        public string SetFamilyDetails(FullFamilyMaster vFamilyParam, string UserAction, out string gMessage)
        {
            string lMessage = string.Empty;
            gMessage = string.Empty;
            string res;
            // The controller check runs only when both conditions hold: the record's cTcoption
            // differs from enumm.cTcOption.Where(), and the action is not enumm.Add.Where(). Adds
            // and records of that option skip straight to the save.
            if (vFamilyParam.cTcoption != AldeRia.enumm.cTcOption.Where())
            {
                if (UserAction != AldeRia.enumm.Add.Where())
                {
                    // A blank CINTAC skips the lookup entirely, so an empty controller is saved
                    // without any check.
                    if (!string.IsNullOrWhiteSpace(vFamilyParam.CINTAC.ToString().Trim()))
                    {
                        // Single quotes in CINTAC are doubled so the value stays inside the quoted
                        // ClientID literal of the filter text. Only the first returned row is
                        // used.
                        DataTable dtCoCode = new dalLDClassLibrary(CurrUserObj).getClientlisttable(41, 0, "Company Code", "ClientCode", "ClientID='" + vFamilyParam.CINTAC.ToString().Trim().Replace("'", "''") + "'", "", "");

                        if (dtCoCode.Rows.Count > 0)
                        {
                            // Column index 2 of the lookup row is compared to CBRCODE, both
                            // trimmed. For example, a row value of "B01 " and a CBRCODE of "B01"
                            // match, while "B02" is rejected.
                            if (dtCoCode.Rows[0][2].ToString().Trim() != vFamilyParam.CBRCODE.Trim())
                            {
                                gMessage = "Entered Cofirmation Controller Code Not Exist.";
                                return gMessage;
                            }
                        }
                        else
                        {
                            // No matching client row means the entered controller id is unknown,
                            // and the save is refused.
                            gMessage = "Please Check Confirmaton controller.";
                            return gMessage;
                        }
                    }
                }

            }


            // The save runs only after the check above has passed or been skipped.
            res = new dalFamilyMaster(CurrUserObj).SetFamilyDetails(vFamilyParam, UserAction);

            // ErrorHelper.HasError reads the DAL result and yields the message to throw. Without
            // this step, a failed save would reach the caller as an ordinary return value.
            if (ErrorHelper.HasError(res, out lMessage))
            {
                throw new Exception(lMessage);
            }
            return res;
        }

        /// <summary>
        /// Returns one compressed collection holding the branch list that the family form needs.
        /// </summary>
        public clsZipFile GetFamilyOtherDetails()
        {
            DataTable dt = null;
            bllCommon objbllCommon = new bllCommon();
            string tcOption = "Branch";

            int p_branch_ID = 0;
            string p_Ativate_Branch = null;
            int p_Angle_Selection = 2;

            string p_searchText = string.Empty;
            string p_SendOnlyBranchMaster = string.Empty;
            List<Model.ListContainer> DataContainer = new List<Model.ListContainer>();


            // The angle selection starts at 2, but it is set to 1 here before the query, so 1 is
            // the value actually sent. Branch id 0, empty search text, an empty activate-branch
            // value and tcOption "Branch" go with it.
            p_Angle_Selection = 1;
            p_Ativate_Branch = string.Empty;
            dt = new dalLDClassLibrary(CurrUserObj).GetBranchMaster(p_Angle_Selection, p_branch_ID, p_searchText, p_Ativate_Branch, p_SendOnlyBranchMaster, tcOption);
            List<GetBranchMaster> branch = bllCommon.FillGetBranchMasterSC(dt);


            // The branch list is the only collection in the container, so it sits at position 0
            // when the client unpacks it.
            DataContainer = Compressor.AddCollection(new[] {
                        Compressor.ExeByte(branch)
                                 }
            );
            return Compressor.Execute(DataContainer,
                                             true,
                                             false
                                             );
        }

        /// <summary>
        /// Dispatches on tcAction. Export actions return the mapped family list as a compressed
        /// collection, and print, Html and PDF actions return a zipped report file. Any other
        /// action value leaves retVal null, so the caller receives null.
        /// </summary>
        public Model.clsZipFile getfamily(string tcMainString, int tnAngleSelection, string tcOutputFileName, int tnNoOfCopies, string tcCompnayName, string tcAction)
        {
            DataTable dtGetfamily = null;
            bllCommon objbllCommon = new bllCommon();
            List<Model.ListContainer> DataContainer = new List<Model.ListContainer>();
            Model.clsZipFile retVal = new Model.clsZipFile();
            retVal = null;

            dtGetfamily = new dalFamilyMaster(CurrUserObj).getfamily(tcMainString, tnAngleSelection);
            // The single | evaluates both comparisons, which gives the same result as || here
            // because both sides are plain string comparisons.
            if (tcAction == AldeRia.enumm.export.Where() | tcAction == AldeRia.enumm.exporttoexcel.Where())
            {
                // The table is named before WriteXml, because DataTable.WriteXml needs a table
                // name. WriteSchema stores the column types with the data. The file name is fixed
                // as temp.xml, so each export replaces the previous file in the download path.
                dtGetfamily.TableName = "getFamilyMaster_Result";
                dtGetfamily.WriteXml(bllBase.getDownloadPath() + "temp.xml", System.Data.XmlWriteMode.WriteSchema);

                // The client gets the mapped list, not the XML file. The XML is only written to
                // disk as a side effect.
                List<FullFamilyMaster> lstfamilymaster = bllCommon.FillFamilyMasterSC(dtGetfamily);
                DataContainer = Compressor.AddCollection(
                                            new[] {
                        Compressor.ExeByte(lstfamilymaster)
                                                 }
                );

                retVal = Compressor.Execute(
                                                 DataContainer,
                                                 true,
                                                 false
                                                 );

            }
            else if (tcAction == AldeRia.enumm.printing.Where() | tcAction == AldeRia.enumm.FConvert.Html.Where() |
                        tcAction == AldeRia.enumm.PDF.Where())
            {//Family
                // The report object must be fully set up before PrintBody is called, because
                // PrintBody writes the file named by tcOutputfile.
                dosFamilyMaster tcobjdosFamilyMaster = new dosFamilyMaster(CurrUserObj);

                // A PDF action is turned into enumm.FConvert.Pdf.Where(); printing and Html values
                // pass through unchanged.
                tcobjdosFamilyMaster.tcReportselect = tcAction == AldeRia.enumm.PDF.Where() ? AldeRia.enumm.FConvert.Pdf.Where() : tcAction;
                // A blank or whitespace name falls back to bllBase.getFileName(). Either way
                // ".LDP" is appended, so "fam" becomes "fam.LDP".
                tcobjdosFamilyMaster.tcOutputfile = (string.IsNullOrWhiteSpace(tcOutputFileName) ? bllBase.getFileName() : tcOutputFileName) + ".LDP";
                tcobjdosFamilyMaster.tnTotcopies = tnNoOfCopies;
                tcobjdosFamilyMaster.gcFinancialyear = CurrUserObj.FinancialYear;
                tcobjdosFamilyMaster.gcFirmname = tcCompnayName;
                tcobjdosFamilyMaster.PrintBody(dtGetfamily);

                // The file zipped is the same path that PrintBody wrote to.
                retVal = ServerZip.fnZipData(tcobjdosFamilyMaster.tcOutputfile);
            }
            return retVal;

        }


        /// <summary>
        /// Always uses angle selection 0. A tnFileType of 2 returns the raw table as an XML file;
        /// any other value renders a report. Both paths return null when the query yields no rows,
        /// with p_OutputType set to an empty string.
        /// </summary>
        public clsZipFile GetDosFamilyMaster(string lcSubString, string tcfilename, int tncopies, int tnFileType, string tcFirmname, out string p_OutputType)
        {
            try
            {
                int tnAngleSelection = 0;
                DataTable dtFamilyMaster = new dalFamilyMaster(CurrUserObj).getfamily(lcSubString, tnAngleSelection);
                // p_OutputType carries the generated temporary file name only on this XML path. On
                // every other path it is empty.
                if (tnFileType == 2)
                {
                    if (dtFamilyMaster.Rows.Count != 0)
                    {
                        string TempPath = "";
                        // A new GUID string serves as the file name, so calls running at the same
                        // time do not overwrite each other's XML.
                        TempPath = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtFamilyMaster, TempPath, true);
                        p_OutputType = TempPath;
                        return ServerZip.fnZipData(TempPath);
                    }
                }
                else
                {
                    // The report format comes from tnFileType. Values equal to
                    // (int)enumm.FConvert.Html or (int)enumm.FConvert.Pdf pick those formats; any
                    // other value picks enumm.htpdfWordExcelCsv.Where().
                    if (dtFamilyMaster.Rows.Count != 0)
                    {
                        bool Date = true;
                        bool Time = true;
                        var objFamilyMaster = new dosFamilyMaster(CurrUserObj)
                        {
                            tcReportselect = tnFileType == (int)enumm.FConvert.Html ? AldeRia.enumm.FConvert.Html.Where() : tnFileType == (int)enumm.FConvert.Pdf ? AldeRia.enumm.FConvert.Pdf.Where() : AldeRia.enumm.htpdfWordExcelCsv.Where(),
                            tcOutputfile = tcfilename + ".LDP",
                            gcSetUpRunDate = Date,
                            gcSetUpRunTime = Time,
                            tnTotcopies = tncopies,
                            tcFirmCode = tcFirmname,
                            gcFinancialyear = CurrUserObj.FinancialYear
                        };
                        // Unlike getfamily, this path turns on the run date and run time, passes
                        // the firm name as tcFirmCode, and appends ".LDP" to tcfilename with no
                        // fallback name.
                        objFamilyMaster.PrintBody(dtFamilyMaster);
                        p_OutputType = "";
                        return ServerZip.fnZipData(objFamilyMaster.tcOutputfile);
                    }
                }
                // Reached only when the table is empty, on either branch.
                p_OutputType = "";
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The default empty option name always uses FillSegmentActivationSC. Only an option equal
        /// to enumm.cTcOption.Where() switches to the FamilyMaster variant of the mapper.
        /// </summary>
        public clsZipFile GetBlankFamilySegmentActivation(string tcOptionName = "")
        {
            DataTable dt = null;
            bllCommon objbllCommon = new bllCommon();
            List<Model.getSegmentActivation> lstGetSegmentActivation = new List<Model.getSegmentActivation>();
            List<Model.ListContainer> DataContainer = new List<Model.ListContainer>();


            dt = new dalFamilyMaster(CurrUserObj).GetBlankFamilySegmentActivation();
            if (tcOptionName == AldeRia.enumm.cTcOption.Where()) lstGetSegmentActivation = bllCommon.FillSegmentActivationSCFamilyMaster(dt);
            else lstGetSegmentActivation = bllCommon.FillSegmentActivationSC(dt);


            DataContainer = Compressor.AddCollection(new[] {  Compressor.ExeByte(lstGetSegmentActivation)  }  );
            return Compressor.Execute(DataContainer, true,  false                                             );
        }

        /// <summary>
        /// Loads the segment-activation rows of one family, with angle selection 1 by default.
        /// lStatus stays empty.
        /// </summary>
        public clsZipFile GetFamilySegmentActivation(string vFamilyCode, int tnAngleSelection = 1)
        {
            DataTable dt = null;
            bllCommon objbllCommon = new bllCommon();
            string tcFilters = string.Empty;
            string lStatus = string.Empty;
            List<Model.ListContainer> DataContainer = new List<ListContainer>();

            // A null or blank family code becomes an empty literal, which gives the filter
            // cFamilyCode = ''. Single quotes in the code are doubled so the value stays inside
            // the literal.
            tcFilters = ("cFamilyCode" + " = '" + (string.IsNullOrWhiteSpace(vFamilyCode) ? "" : vFamilyCode).Trim().Replace("'", "''") + "'");
            dt = new dalLDClassLibrary(CurrUserObj).GetFamilySegmentActivation(0, tnAngleSelection, "", lStatus, tcFilters, "");


            List<Model.getSegmentActivation> lstGetSegmentActivation = bllCommon.FillSegmentActivationSC(dt);

            DataContainer = Compressor.AddCollection(new[] { Compressor.ExeByte(lstGetSegmentActivation) });
            return Compressor.Execute(DataContainer, true, false);

        }

        /// <summary>
        /// Logs the form entry, fetches role buttons, and loads a page of family records together
        /// with the segment activation of one family. Countries are added on request. vCount ends
        /// as the DAL count unless a second table replaces it.
        /// </summary>
        public clsZipFile GetFamilyDetails(int? vRecordnumber, bool AllRecords, string vFamilyCode, bool IsLoadCountry,
            string tcOptionType, out int vCount, out string[] RoleButton)
        {
            DataTable dt;
            List<Model.getCountryMaster> lstCountry;
            string tcFilters;
            List<Model.ListContainer> DataContainer;
            List<Model.getSegmentActivation> lstGetSegmentActivation;

            DataSet ds;

            // The option history entry is written for every option type except
            // enumm.cTcOption.Where().
            if (tcOptionType != AldeRia.enumm.cTcOption.Where())
            {

                string tcQryUsage = "Entering into Family Master Form and the nature of action is " + tcOptionType + "";
                string tcTableName = "TCOPTREGISTER";
                new dalLDClassLibrary(CurrUserObj).OptionHistory(tcTableName, tcQryUsage, 2010,
                    "null", "", "", 0, true, 1);
            }
            RoleButton = null;
            // Role buttons come from the Family option set for cTcOption, and from the
            // ValueDateENquiry set for every other option type.
            if (tcOptionType == AldeRia.enumm.cTcOption.Where())
                RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck(AldeRia.enumm.cTcOption.Family.Where(), AldeRia.enumm.cTcOption.Family.Where(), AldeRia.enumm.cTcOption.cTcOptionFamilyRights.Where());
            else
                RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck(AldeRia.enumm.cTcOption.ValueDateENquiry.Where(), AldeRia.enumm.cTcOption.ValueDateENquiry.Where(), AldeRia.enumm.cTcOption.ValueDateENquiry.Where());


            dt = null;
            lstCountry = null;
            vCount = 0;
            tcFilters = "";
            DataContainer = new List<ListContainer>();
            lstGetSegmentActivation = new List<Model.getSegmentActivation>();

            // The DAL sets vCount through its out parameter, so the earlier vCount = 0 only
            // matters if this call throws.
            ds = new dalFamilyMaster(CurrUserObj).GetFamilyMaster(vRecordnumber, AllRecords, out vCount, tcOptionType);

            if (ds.Tables.Count >= 1)
            {
                // When a second table exists, its first cell replaces the DAL count. This needs
                // that table to have at least one row.
                if (ds.Tables.Count >= 2)
                {
                    vCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
                }

                // The family list is mapped before the row check, but it is only packed when the
                // first table has rows. With no rows, the container stays empty and Execute
                // receives an empty list.
                List<Model.FullFamilyMaster> lstFamilyMaster = FullFamilyMasterSC(ds.Tables[0]);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    // If no family code is passed, the first column of the first row is used. A
                    // request without a code therefore shows the segments of the first family on
                    // the page.
                    tcFilters = ("cFamilyCode" + " = '" + (string.IsNullOrWhiteSpace(vFamilyCode) ? Convert.ToString(ds.Tables[0].Rows[0][0]) : vFamilyCode).Trim().Replace("'", "''") + "'");
                    dt = new dalLDClassLibrary(CurrUserObj).GetFamilySegmentActivation(0, 1, "", "", tcFilters, "");


                    // The mapper choice is the reverse of GetBlankFamilySegmentActivation. Here
                    // cTcOption uses FillSegmentActivationSC, and other options use the
                    // FamilyMaster variant.
                    if (tcOptionType == AldeRia.enumm.cTcOption.Where())
                        lstGetSegmentActivation = bllCommon.FillSegmentActivationSC(dt);
                    else
                        lstGetSegmentActivation = bllCommon.FillSegmentActivationSCFamilyMaster(dt);

                    if (IsLoadCountry)
                    {

                        // If ocountry returns no rows, lstCountry stays null and is still packed
                        // as the third collection.
                        string strsql = "Select * from ocountry";
                        DataTable dtCountry = new dalLDClassLibrary(CurrUserObj).LD_DataTable(strsql);
                        if (dtCountry.Rows.Count > 0)
                        {
                            lstCountry = bllCommon.FillCountryMasterSC(dtCountry);
                        }


                        // Collection order is fixed: families, then segments, then countries when
                        // requested. The client unpacks them by that position.
                        DataContainer = Compressor.AddCollection(
                                                    new[] {
                        Compressor.ExeByte(lstFamilyMaster),Compressor.ExeByte(lstGetSegmentActivation),Compressor.ExeByte(lstCountry)
                                                         }
                        );
                    }
                    else
                    {
                        DataContainer = Compressor.AddCollection(
                                                    new[] {
                        Compressor.ExeByte(lstFamilyMaster),Compressor.ExeByte(lstGetSegmentActivation)
                                                         });

                    }

                }
            }
            // Reached on every path. When the dataset has no tables or no family rows, an empty
            // container is compressed.
            return Compressor.Execute(DataContainer,
                                             true,
                                             false
                                             );
        }

        /// <summary>
        /// Maps each row of the table to a FullFamilyMaster. Every column is first checked with
        /// Columns.Contains, so a missing column gives a default instead of an exception: "" for
        /// text, 0 for numbers, and DateTime.Now for the two dates.
        /// </summary>
        public static List<FullFamilyMaster> FullFamilyMasterSC(DataTable vDataTable)
        {

            List<FullFamilyMaster> vlstFamilyMaster = null;

            try
            {

                // DataColumnCollection.Contains and the row indexer both match column names
                // without regard to case. That is why the checked name "COOWNCODE" and the read
                // name "cOOWNCODE" find the same column.
                vlstFamilyMaster = (from DataRow vrow in vDataTable.Rows
                                    select new FullFamilyMaster
                                    {
                                        // The ?? "" guards against bllBase.String returning null.
                                        // Some properties read a different column than their own
                                        // name: NALLOWACC reads NALLOWALLACC, and the C-prefixed
                                        // flag strings hold the trimmed text of the matching
                                        // N-prefixed integer columns.
                                        COOWNCODE = vDataTable.Columns.Contains("COOWNCODE") ? bllBase.String(vrow["cOOWNCODE"]) ?? "" : "",
                                        CBRCODE = vDataTable.Columns.Contains("CBRCODE") ? bllBase.String(vrow["cBRcode"]) ?? "" : "",
                                        CFIBSACCT = vDataTable.Columns.Contains("CFIBSACCT") ? bllBase.String(vrow["cFIBSACCT"]) ?? "" : "",
                                        CADDRESS1 = vDataTable.Columns.Contains("CADDRESS1") ? bllBase.String(vrow["cADDRESS1"]) ?? "" : "",
                                        CADDRESS2 = vDataTable.Columns.Contains("CADDRESS2") ? bllBase.String(vrow["cADDRESS2"]) ?? "" : "",
                                        CADDRESS3 = vDataTable.Columns.Contains("CADDRESS3") ? bllBase.String(vrow["cADDRESS3"]) ?? "" : "",
                                        CCITY = vDataTable.Columns.Contains("CCITY") ? bllBase.String(vrow["cCITY"]) ?? "" : "",
                                        CPINCODE = vDataTable.Columns.Contains("CPINCODE") ? bllBase.String(vrow["CPINCODE"]) ?? "" : "",
                                        CCOUNTRY = vDataTable.Columns.Contains("CCOUNTRY") ? bllBase.String(vrow["cCOUNTRY"]) ?? "" : "",
                                        CSTATE = vDataTable.Columns.Contains("CSTATE") ? bllBase.String(vrow["CSTATE"]) ?? "" : "",
                                        CINTAC = vDataTable.Columns.Contains("CINTAC") ? bllBase.String(vrow["CINTAC"]) ?? "" : "",
                                        COMGACRY = vDataTable.Columns.Contains("COMGACRY") ? bllBase.String(vrow["COMGACRY"]) ?? "" : "",
                                        NAPPLYCHANGES = vDataTable.Columns.Contains("NAPPLYCHANGES") ? bllBase.Int32(vrow["NAPPLYCHANGES"]) : 0,
                                        CMOBILE = vDataTable.Columns.Contains("CMOBILE") ? bllBase.String(vrow["CMOBILE"]) ?? "" : "",
                                        NBLKFMLY = vDataTable.Columns.Contains("NBLKFMLY") ? bllBase.Int32(vrow["NBLKFMLY"]) : 0,
                                        NOMGCTM = vDataTable.Columns.Contains("NOMGCTM") ? bllBase.Int32(vrow["NOMGCTM"]) : 0,
                                        CATLASID = vDataTable.Columns.Contains("CATLASID") ? bllBase.String(vrow["CATLASID"]) ?? "" : "",
                                        CDOMICILE = vDataTable.Columns.Contains("CDOMICILE") ? bllBase.String(vrow["CDOMICILE"]) ?? "" : "",
                                        NOPTFLG = vDataTable.Columns.Contains("NOPTFLG") ? bllBase.Int32(vrow["NOPTFLG"]) : 0,
                                        CEMAILID = vDataTable.Columns.Contains("CEMAILID") ? bllBase.String(vrow["CEMAILID"]) ?? "" : "",
                                        CFAX = vDataTable.Columns.Contains("CFAX") ? bllBase.String(vrow["CFAX"]) ?? "" : "",
                                        CINSTITUTE = vDataTable.Columns.Contains("NAPPLYCHANGES") ? bllBase.Int32(vrow["NAPPLYCHANGES"]).ToString().Trim() : "0",
                                        COMGCTM = vDataTable.Columns.Contains("NOMGCTM") ? bllBase.Int32(vrow["NOMGCTM"]).ToString().Trim() : "0",
                                        CBLKFMLY = vDataTable.Columns.Contains("NBLKFMLY") ? bllBase.Int32(vrow["NBLKFMLY"]).ToString().Trim() : "0",
                                        COPTFLG = vDataTable.Columns.Contains("NOPTFLG") ? bllBase.Int32(vrow["NOPTFLG"]).ToString().Trim() : "0",
                                        NACTIVE = vDataTable.Columns.Contains("NACTIVE") ? bllBase.Int32(vrow["NACTIVE"]) : 0,
                                        CSTATUSTYPE = vDataTable.Columns.Contains("CSTATUSTYPE") ? bllBase.String(vrow["CSTATUSTYPE"]) ?? "" : "",
                                        CBROKPAIDACCT = vDataTable.Columns.Contains("CBROKPAIDACCT") ? bllBase.String(vrow["CBROKPAIDACCT"]) ?? "" : "",
                                        CFUNDEPOSITACCT = vDataTable.Columns.Contains("CFUNDEPOSITACCT") ? bllBase.String(vrow["CFUNDEPOSITACCT"]) ?? "" : "",
                                        CSHAREDEPOSITACCT = vDataTable.Columns.Contains("CSHAREDEPOSITACCT") ? bllBase.String(vrow["CSHAREDEPOSITACCT"]) ?? "" : "",
                                        CMASTERFRANCHISE = vDataTable.Columns.Contains("CMASTERFRANCHISE") ? bllBase.String(vrow["CMASTERFRANCHISE"]) ?? "" : "",
                                        CGSTNO = vDataTable.Columns.Contains("CGSTNO") ? bllBase.String(vrow["CGSTNO"]) ?? "" : "",
                                        CREMARKS = vDataTable.Columns.Contains("CREMARKS") ? bllBase.String(vrow["CREMARKS"]) ?? "" : "",
                                        DOPENINGDATE = vDataTable.Columns.Contains("DOPENINGDATE") ? bllBase.DateTime(vrow["DOPENINGDATE"]) : DateTime.Now,
                                        DCLOSEDATE = vDataTable.Columns.Contains("DCLOSEDATE") ? bllBase.DateTime(vrow["DCLOSEDATE"]) : DateTime.Now,
                                        NROWNUMBER = vDataTable.Columns.Contains("NROWNUMBER") ? bllBase.Int32(vrow["NROWNUMBER"]) : 0,
                                        crealfamilycode = vDataTable.Columns.Contains("crealfamilycode") ? bllBase.String(vrow["crealfamilycode"]) ?? "" : "",
                                        crealfamilyname = vDataTable.Columns.Contains("crealfamilyname") ? bllBase.String(vrow["crealfamilyname"]) ?? "" : "",
                                        NALLOWACC = vDataTable.Columns.Contains("NALLOWALLACC") ? bllBase.Int32(vrow["NALLOWALLACC"]) : 0,
                                        CPANNO = BLLConverter.GetString(vrow, "CPAN_NO"),
                                    }
                    ).ToList<FullFamilyMaster>();
            }
            finally
            {

            }
            // Holds one model object per row, in row order. An empty table gives an empty list.
            return vlstFamilyMaster;
        }

        /// <summary>
        /// Returns the unmapped table for angle selection 0, which is the same query
        /// GetDosFamilyMaster uses, for callers that print the data themselves.
        /// </summary>
        public DataTable getFamilyMasterForPrinting(string tcMainFilter)
        {
            DataTable dtFamily = null;
            dtFamily = new dalFamilyMaster(CurrUserObj).getfamily(tcMainFilter, 0);
            return dtFamily;
        }
        /// <summary>
        /// Runs the family query with angle selection 1 and returns the bllCommon mapping as a
        /// single compressed collection.
        /// </summary>
        public Model.clsZipFile getfamilyMasterSearch(string tcMainstring)
        {
            int tnAngleSelection = 1;
            DataTable dtbankmaster = null;
            dtbankmaster = new dalFamilyMaster(CurrUserObj).getfamily(tcMainstring, tnAngleSelection);
            List<FullFamilyMaster> lstbankmaster = bllCommon.FillFamilyMasterSC(dtbankmaster);

            List<Model.ListContainer> DataContainer = new List<Model.ListContainer>();
            DataContainer = Compressor.AddCollection(new[] {
                Compressor.ExeByte(lstbankmaster)
                }
            );

            return Compressor.Execute(
                                                                        DataContainer,
                                                                        true,
                                                                        false
                                                                        );
        }



    }
}
