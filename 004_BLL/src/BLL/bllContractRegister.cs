/*
 * Builds the contract register report payloads. Most public methods ask a DAL object, created with
 * the current user, for a DataTable, turn its rows into model lists, and pack them with Compressor
 * into a clsZipFile. The SEBI MTF square-off methods first read a compressed, serialized list from
 * a file under the download folder. They write that list back out as XML and pass the XML path to
 * the DAL. ResolveDownloadFile checks every file name taken from a parameter before it is read or
 * written.
 */
namespace BLL
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using DAL;
    using Reports;

    public partial class bllContractRegister : BllDisposable
    {
        /// <summary>
        /// Backing field for CurrUserObj, hidden from the debugger's variable view.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::Model.modUser currentUser;
        /// <summary>
        /// The user given here is passed to every DAL and helper object that the methods below
        /// create, so it must be set before any report call.
        /// </summary>
        public bllContractRegister(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Maps a caller-supplied file name onto the download folder and throws
        /// UnauthorizedAccessException if the name is empty or resolves outside that folder.
        /// </summary>
        private static string ResolveDownloadFile(string fileName)
        {
            string basePath = bllBase.getDownloadPath("", false) ?? string.Empty;
            // Appending "_" and taking the directory name gives the folder that basePath points
            // into, whether or not basePath ends in a separator. For example, "C:\dl\" gives
            // "C:\dl\". The added trailing separator stops a sibling such as "C:\dl2\" from
            // matching the root "C:\dl".
            string root = Path.GetDirectoryName(Path.GetFullPath(basePath + "_")).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(basePath + fileName);
            // With basePath "C:\dl\" and fileName "..\x.txt", fullPath is "C:\x.txt". That does
            // not start with "C:\dl\", so the call throws. The comparison ignores case.
            if (string.IsNullOrEmpty(fileName) || !fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException();
            // The returned path is the plain concatenation, not the normalized fullPath that was
            // checked.
            return basePath + fileName;
        }

        private Model.modUser CurrUserObj
        {
            get
            {
                return currentUser;
            }

            set
            {
                currentUser = value;
            }
        }

        /// <summary>
        /// Gathers the lookup lists for the zonal comparison screen: exchanges and book types from
        /// one DataSet, plus products and firms. For two option values it also adds default
        /// settings, and for one of those it adds a client list.
        /// </summary>
        public Model.clsZipFile getZonalCompairDetail(string tcoption)
        {
            dalLDClassLibrary objDal = new dalLDClassLibrary(CurrUserObj);
            DataSet ds = objDal.GetExchangeDetails(0, 2);
            objDal.Dispose();
            objDal = null;
            List<Model.getExchangemaster> exchgList = bllCommon.FillgetExchangemasterSC(ds.Tables[0]);

            // Book types are ordered by GetBookTypeName before packing. Table 1 of the DataSet
            // holds book types, and table 0 holds exchanges.
            List<Model.Booktype> booktypelist = bllCommon.FillBooktypeSC(ds.Tables[1]).OrderBy(GetBookTypeName).ToList();
            List<Model.GetProductMaster> prdlist = bllCommon.FillGetProductMasterSC(new dalLDClassLibrary(CurrUserObj).GetProductMaster(2, 0, "", "", ""));
            DataTable objEntityTable = new dalLDClassLibrary(CurrUserObj).GetFirmMaster("");
            List<Model.GetFirmMaster> FirmList = bllCommon.FillGetFirmMasterSC(objEntityTable);
            List<Model.ListContainer> listcont = new List<Model.ListContainer>();
            List<Model.getClientlisttable> clientlisttable = new List<Model.getClientlisttable>();
            byte[] bendefsetting = null;
            // bendefsetting stays null unless tcoption matches one of these two strings. The null
            // is still passed on in its slot below.
            if (tcoption == StringTable.GetString(241165) || tcoption == StringTable.GetString(241219)) bendefsetting = new bllBenToClient(CurrUserObj).getDefaultSetting(tcoption, DateTime.Now);
            // Only this option loads the client list. For every other option clientlisttable stays
            // an empty list.
            if (tcoption == StringTable.GetString(241219))
            {
                int nPosition = 35;
                string tcClientFilter = StringTable.GetString(132429);
                string tcFirmFilter = StringTable.GetString(12395);
                string tcBranchFilter = StringTable.GetString(132552);
                objEntityTable = new dalLDClassLibrary(CurrUserObj).getClientlisttable(nPosition, 0, tcBranchFilter, tcFirmFilter, tcClientFilter, "", StringTable.GetString(10962), "");
                clientlisttable = bllCommon.FillgetClientListTableSC(objEntityTable);
            }

            // Six payloads go into the container in a fixed order: exchanges, book types, firms,
            // products, default setting, client list. Slots that were not loaded are still
            // present, as null or empty.
            listcont = Compressor.AddCollection(Compressor.ExeByte(exchgList), Compressor.ExeByte(booktypelist), Compressor.ExeByte(FirmList), Compressor.ExeByte(prdlist), bendefsetting, Compressor.ExeByte(clientlisttable));
            return Compressor.Execute(listcont);
        }

        /// <summary>
        /// Passes every filter straight to the DAL and returns the resulting rows, converted by
        /// ToBrokerDateCompareList, as a single packed collection.
        /// </summary>
        public Model.clsZipFile getbrokdatecompare(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, DateTime tdPrevstartdate, DateTime tdPrevenddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcSaudatype, string tcMethodofdisplay, int tnDeductSubbrokerage, int tnPreviousyear, string tcFirmFilter)
        {
            DataTable brokdatecompare = new DataTable();
            dalContractRegister objcontractdal = new dalContractRegister(CurrUserObj);
            brokdatecompare = objcontractdal.getbrokdatecompare(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tdPrevstartdate, tdPrevenddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tcSaudatype, tcMethodofdisplay, tnDeductSubbrokerage, tnPreviousyear, tcFirmFilter);
            objcontractdal.Dispose();
            objcontractdal = null;
            List<Model.ModbrokdatecompareSC> brokdatecompareSCList = ToBrokerDateCompareList(brokdatecompare);
            List<Model.ListContainer> listcont = new List<Model.ListContainer>();
            listcont = Compressor.AddCollection(Compressor.ExeByte(brokdatecompareSCList));
            return Compressor.Execute(listcont);
        }

        /// <summary>
        /// Same pattern as getbrokdatecompare: DAL call, conversion with FillNBFCControlSC, and one
        /// packed collection.
        /// </summary>
        public Model.clsZipFile Nbfcctrl(int tnClearbalance, int tnClearstocks, string tcFirmFilter, string tcPoaFirmnumber, DateTime tdPoadate, DateTime tdFinancedate, DateTime tdMarketdate, int tnTransfermodeclearance)
        {
            DataTable nbfccontrol = new DataTable();
            dalContractRegister objcontractdal = new dalContractRegister(CurrUserObj);
            nbfccontrol = objcontractdal.Nbfcctrl(tnClearbalance, tnClearstocks, tcFirmFilter, tcPoaFirmnumber, tdPoadate, tdFinancedate, tdMarketdate, tnTransfermodeclearance);
            objcontractdal.Dispose();
            objcontractdal = null;
            List<Model.ModNBFCControlSheetSC> nbfccontrolSCList = FillNBFCControlSC(nbfccontrol);
            List<Model.ListContainer> listcont = new List<Model.ListContainer>();
            listcont = Compressor.AddCollection(Compressor.ExeByte(nbfccontrolSCList));
            return Compressor.Execute(listcont);
        }

        /// <summary>
        /// Produces the MTF control sheet as two packed collections, the funded rows first and the
        /// hedge rows second. Which path runs depends on OptionTyp.
        /// </summary>
        public Model.clsZipFile Sebimtfctrl(Model.ModContractParam _param)
        {
            List<Model.ModNBFCControlSheetSC> nbfccontrolSCList = new List<Model.ModNBFCControlSheetSC>();
            var Task = new List<Task>();
            var nbfccontrolFunded = new DataTable();
            var tblhedg = new DataTable();
            dalContractRegister objdal = new dalContractRegister(CurrUserObj);
            dalContractRegister objdalSqrOf = new dalContractRegister(CurrUserObj);

            try
            {
                // On this option no DAL query runs. nbfccontrolFunded and tblhedg stay the empty
                // tables created above, so both packed collections come out empty.
                if (_param.OptionTyp == StringTable.GetString(523607))
                {
                    // Starts two tasks in parallel, passing state 1 and state 2 to Exec.dummy.
                    for (int i = 1; i <= 2; i++)
                    {
                        Task.Add(System.Threading.Tasks.Task.Factory.StartNew(state =>
                        {
                            Exec exec = new Exec();
                            exec.dummy((int)state);
                        }, i));
                    }

                    try
                    {
                        // Blocks until both tasks finish. A failure in either one surfaces as an
                        // AggregateException.
                        System.Threading.Tasks.Task.WaitAll(Task.ToArray());
                    }
                    catch (AggregateException ex)
                    {
                        string msg = string.Empty;
                        // Joins each inner exception's message and stack trace, separated by a
                        // fixed string, into one text. That text is logged and then thrown as a
                        // plain Exception.
                        foreach (var innerException in ex.InnerExceptions)
                            msg += innerException.Message + StringTable.GetString(8730) + innerException.StackTrace;
                        bllBase.WriteLog(StringTable.GetString(523640), StringTable.GetString(217023) + msg + DateTime.Now.ToString(), StringTable.GetString(14588), true, true);
                        throw new Exception(msg);
                    }
                }
                else
                {
                    // The hedge table comes back through the out parameter tblhedg.
                    nbfccontrolFunded = objdal.Sebimtfctrl(_param.tnClearbalance, _param.tdVardate, _param.tdTodaydate, _param.tdFinancedate, _param.tdMarketdate, _param.tnSebimtfProductcode, _param.tnClearstocks, _param.tnManualvalfactor, _param.tnRiskpercentage, _param.tnTransfermodeclearance, _param.tnRetaintionpercentage, _param.tnRetaintiononvar, _param.tnFundedstockatcost, _param.tnIncludePoastock, _param.tnIgnoreELM, _param.tnAngleSelection, _param.tnPledgeenabled, _param.tnExcludestockforshortage, _param.tnMtfvalfactor, _param.tnCollatscripvalfactor, _param.tnAdditionalpercentage, _param.tnUseAgreementnumber, _param.tnDeductMargin, _param.tnUseFinancedebit, _param.tnUseMarginaccount, _param.tnFundedstkglval, _param.tnVaratlower, _param.tnIgnoreMTM, _param.tnMaximumMasterLimit, _param.tnClearMtfcash, _param.tnNewcircular, _param.tnGrossPayin, _param.tnPaymenttransfer, _param.tcCashbankcode, _param.tnUseCommonSequence, out tblhedg, _param.tnMultiexchange);
                }

                // Funded rows are converted only when present. Otherwise the empty list created at
                // the start is packed.
                if (nbfccontrolFunded != null && nbfccontrolFunded.Rows.Count > 0)
                    nbfccontrolSCList = ToControlSheetList(nbfccontrolFunded);
                List<Model.ListContainer> listcont = new List<Model.ListContainer>();
                // The hedge table is converted without a row check, so an empty table yields an
                // empty second collection.
                listcont = Compressor.AddCollection(Compressor.ExeByte(nbfccontrolSCList), Compressor.ExeByte(ToControlSheetList(tblhedg)));
                var result = Compressor.Execute(listcont);
                // When tnNewcircular is 1 a task calling Exec.dummy2(1) is started. It is not
                // awaited, and the method returns without waiting for it.
                if (_param.tnNewcircular == 1)
                {
                    Task = new List<Task>();
                    Task.Add(System.Threading.Tasks.Task.Factory.StartNew(state =>
                    {
                        Exec exec = new Exec();
                        exec.dummy2(1);
                    }, 0));
                }

                // The lists are released only after Execute has already produced result.
                this.DisposeGenericList(ref nbfccontrolSCList);
                this.DisposeGenericList(ref listcont);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                objdal.Dispose();
                objdal = null;
                objdalSqrOf.Dispose();
                objdalSqrOf = null;
                DisposeDataTable(ref nbfccontrolFunded);
                // tblhedg is disposed only when tnNewcircular is 0.
                if (_param.tnNewcircular == 0) DisposeDataTable(ref tblhedg);
                Task.Clear();
                Task = null;
            }
        }

        /// <summary>
        /// Runs the breakup query and hands the converted list to Execute directly, without
        /// wrapping it through AddCollection first.
        /// </summary>
        public Model.clsZipFile Sebimtfctrlbreakup(Model.ModContractParam _param)
        {
            DataTable nbfccontrol = new DataTable();
            dalContractRegister objcontractdal = new dalContractRegister(CurrUserObj);
            nbfccontrol = objcontractdal.Sebimtfctrlbreakup(_param.tnClearbalance, _param.tdVardate, _param.tdTodaydate, _param.tdFinancedate, _param.tdMarketdate, _param.tnSebimtfProductcode, _param.tnClearstocks, _param.tnManualvalfactor, _param.tnFundedstockatcost, _param.tnIncludePoastock, _param.tnIgnoreELM, _param.tnPledgeenabled, _param.tnMtfvalfactor, _param.tnCollatscripvalfactor, _param.tnAdditionalpercentage, _param.tnUseAgreementnumber, _param.tnFundedstkglval, _param.tnVaratlower, _param.tnIgnoreMTM, _param.tnMaximumMasterLimit, _param.tnNewcircular, _param.tnGrossPayin, _param.tnMultiexchange);
            objcontractdal.Dispose();
            objcontractdal = null;

            List<Model.ModNBFCControlSheetSC> nbfccontrolSCList = ToControlSheetList(nbfccontrol);
            var result = Compressor.Execute(nbfccontrolSCList);
            this.DisposeGenericList(ref nbfccontrolSCList);
            DisposeDataTable(ref nbfccontrol);
            return result;
        }

        /// <summary>
        /// Loads a serialized control sheet list from the named download file and writes it out as
        /// XML. It then lets the DAL compute square-off rows from that XML and returns them packed.
        /// </summary>
        public Model.clsZipFile SEBIMTF_Malphodo(Model.ModContractParam _param)
        {
            DataTable dtMalphodoDetails = new DataTable();
            byte[] result = Compressor.ConvertFileToByteArr(ResolveDownloadFile(_param.tcFileName));
            byte[] outputdata = Compressor.getUncompressByteArray(result);
            // The "as" cast yields null if the file holds a different type.
            List<Model.ModNBFCControlSheetSC> lstSqrOff = Serialization.Server.Deserialize(outputdata) as List<Model.ModNBFCControlSheetSC>;
            dtMalphodoDetails = XmlFileWriter.ListToDataTable(lstSqrOff);
            dalContractRegister objcontractdal = new dalContractRegister(CurrUserObj);
            try
            {
                if (dtMalphodoDetails != null && dtMalphodoDetails.Rows.Count > 0)
                {
                    // The XML base name is the uploaded file name with one fixed substring
                    // removed.
                    string XmlFileName = _param.tcFileName.Replace(StringTable.GetString(8733), "");
                    // The XML path is checked against the download folder before DataTableToXml
                    // writes anything. A name that escapes the folder throws first.
                    string xmlPath = ResolveDownloadFile(XmlFileName + StringTable.GetString(14615));
                    XmlFileWriter.DataTableToXml(dtMalphodoDetails, XmlFileName, true);
                    XmlFileName = xmlPath;
                    // The DAL receives the resolved full XML path, not the bare name that was
                    // passed to the writer. Its result replaces the input table.
                    dtMalphodoDetails = objcontractdal.SEBIMTF_Malphodo(_param.tdFinancedate, _param.tdMarketdate, XmlFileName);
                }

                List<Model.modSebiMtfSqrOff> lstFillSqrOf = new List<Model.modSebiMtfSqrOff>();
                // An empty input file also reaches this throw, because then no DAL call replaced
                // the empty table.
                if (dtMalphodoDetails != null && dtMalphodoDetails.Rows.Count > 0)
                    lstFillSqrOf = ToSebiMtfSquareOffList(dtMalphodoDetails);
                else
                    throw new Exception(StringTable.GetString(523661));
                return Compressor.Execute(lstFillSqrOf);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                result = null;
                outputdata = null;
                // This disposes whichever table the variable holds at this point. That is the DAL
                // result when the query ran.
                DisposeDataTable(ref dtMalphodoDetails);
                objcontractdal.Dispose();
                objcontractdal = null;
            }
        }

        /// <summary>
        /// Exports square-off rows: deserializes the uploaded list, writes it as XML, and has the
        /// DAL produce files in the download folder. It zips the files named in the returned rows.
        /// </summary>
        public Model.clsZipFile SEBIMTF_MalphodoExport(Model.ModContractParam _param)
        {
            Model.clsZipFile clsZipFile = new Model.clsZipFile();
            string zipname = bllBase.getFileName();
            string downloadLocation = bllBase.getDownloadPath("", false);
            DataTable dtSqrOffDetails = new DataTable();
            List<Model.ListContainer> finallist = new List<Model.ListContainer>();
            byte[] result = Compressor.ConvertFileToByteArr(ResolveDownloadFile(_param.tcFileName));
            byte[] outputdata = Compressor.getUncompressByteArray(result);
            List<Model.modSebiMtfSqrOff> lstSqrOffContent = Serialization.Server.Deserialize(outputdata) as List<Model.modSebiMtfSqrOff>;
            dtSqrOffDetails = XmlFileWriter.ListToDataTable(lstSqrOffContent);
            dalContractRegister objcontractdal = new dalContractRegister(CurrUserObj);
            try
            {
                if (dtSqrOffDetails != null && dtSqrOffDetails.Rows.Count > 0)
                {
                    // zipname is reused here, first for the XML base name and then for its
                    // resolved path.
                    zipname = _param.tcFileName.Replace(StringTable.GetString(8733), "");
                    string xmlPath = ResolveDownloadFile(zipname + StringTable.GetString(14615));
                    XmlFileWriter.DataTableToXml(dtSqrOffDetails, zipname, true);
                    zipname = xmlPath;
                    // The DAL receives both the XML path and the download folder, and returns one
                    // row per file it produced.
                    dtSqrOffDetails = objcontractdal.SEBIMTF_MalphodoExport(zipname, downloadLocation);

                    if (dtSqrOffDetails != null && dtSqrOffDetails.Rows.Count > 0)
                    {
                        // One column of each returned row supplies a file name. The zip is built
                        // from these names under a fresh name from getFileName.
                        string[] nameArr = dtSqrOffDetails.AsEnumerable().Select(row => row.Field<string>(StringTable.GetString(523755))).ToArray<string>();
                        clsZipFile = Compressor.createZip(bllBase.getFileName(), nameArr);
                        finallist = Compressor.AddCollection(clsZipFile.ZipStream);
                    }
                }

                // If the input or the DAL result is empty, finallist stays empty and an empty
                // container is packed instead of a zip.
                return Compressor.Execute(finallist);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                result = null;
                outputdata = null;
                DisposeDataTable(ref dtSqrOffDetails);
                objcontractdal.Dispose();
                objcontractdal = null;
            }
        }
    }
}
