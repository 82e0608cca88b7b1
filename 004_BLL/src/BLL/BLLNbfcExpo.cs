/*
 * Builds downloadable report packages for an NBFC exposure screen. Each public method fetches a
 * DataTable through a DAL class that runs as the current user, maps or prints the rows, and
 * returns a Model.clsZipFile from Compressor or ServerZip. getNbfcscripDetails and getDosFile run
 * the same nbfcsinglescripexposure query with the same arguments. The first turns the rows into
 * typed objects and also saves an XML copy next to the zip. The second sends them to a text ledger
 * printer and zips the printed file. Column names, sort keys and file suffixes all come from
 * Reports.StringTable.FillMessage lookups, not literals.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Xml.Linq;
using System.Collections.Generic;
using DAL;
using Model;

namespace BLL
{
    /// <summary>
    /// Each instance is tied to one user object, which is passed to every DAL and printer it
    /// creates, so all queries run in that user's context.
    /// </summary>
    public class BLLNbfcExpo:BllDisposable
    {
        /// <summary>
        /// Set only by the constructor and never reassigned, so one instance always serves the same
        /// user.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        public BLLNbfcExpo(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }


        public Model.clsZipFile getNbfcscripDetails(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate,
            int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcMainstring, string tcSubstring)
        {
            try 
	        {	        
                DataTable ldtNbfcExpo = new DataTable();
                // The DAL returns the table, so the empty DataTable created just above is replaced
                // at once; all filter and date arguments are passed through unchanged.
                ldtNbfcExpo = new DALGetNbfcExpo(CurrUserObj).nbfcsinglescripexposure(tnDatasessionid, tdStartdate, tdEnddate, tdMarketdate, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcMainstring,tcSubstring);
               
                string FileName = bllBase.getFileName();
                // The sort key is the same message id (31255) that names the ClientName column
                // below, so rows come out in the order of that column.
                ldtNbfcExpo.DefaultView.Sort = Reports.StringTable.FillMessage(31255);
                DataTable tbl = new DataTable();  
                // ToTable materialises the sorted view as a new table, so both the object list and
                // the XML file follow the sorted order, while ldtNbfcExpo itself keeps the DAL row
                // order.
                tbl = ldtNbfcExpo.DefaultView.ToTable();

                List<Model.getNbfcScripDetails> Lst = new List<Model.getNbfcScripDetails>();
                // Code columns such as Scripcode and Clientcode are read with StringWithoutTrim,
                // while names use String, so padding in codes is kept. Numeric columns go through
                // bllBase.Double. The block from Crocode onward first checks Columns.Contains, so
                // a query that leaves out one of these hierarchy columns yields "" instead of an
                // exception. Every column above Crocode is required.
                Lst = tbl.Rows.Cast<DataRow>().Select(dr => new Model.getNbfcScripDetails()
                {
                    Isincode = bllBase.String(dr[Reports.StringTable.FillMessage(204532)], true),
                    Scripcode = bllBase.StringWithoutTrim(dr[Reports.StringTable.FillMessage(204161)], true),
                    Scripname = bllBase.String(dr[Reports.StringTable.FillMessage(204140)], true),
                    Clientcode = bllBase.StringWithoutTrim(dr[Reports.StringTable.FillMessage(31232)], true),
                    ClientName = bllBase.String(dr[Reports.StringTable.FillMessage(31255)], true),
                    DematQty = bllBase.Double(dr[Reports.StringTable.FillMessage(1019836)]),
                    Market = bllBase.Double(dr[Reports.StringTable.FillMessage(10237)]),
                    Marketvalue = bllBase.Double(dr[Reports.StringTable.FillMessage(10252)]),
                    Haircut = bllBase.Double(dr[Reports.StringTable.FillMessage(914484)]),
                    MaxFactvalue = bllBase.Double(dr[Reports.StringTable.FillMessage(1019855)]),
                    Finbalance = bllBase.Double(dr[Reports.StringTable.FillMessage(141508)]),
                    Stockvalue = bllBase.Double(dr[Reports.StringTable.FillMessage(1019882)]),
                    Factorvalue = bllBase.Double(dr[Reports.StringTable.FillMessage(687479)]),
                    Singlescrip = bllBase.Double(dr[Reports.StringTable.FillMessage(1019905)]),
                    Percent = bllBase.Double(dr[Reports.StringTable.FillMessage(1019930)]),
                    Family = bllBase.String(dr[Reports.StringTable.FillMessage(257063)], true),
                    branchcode = bllBase.String(dr[Reports.StringTable.FillMessage(107871)], true),
                    SubFamily = bllBase.String(dr[Reports.StringTable.FillMessage(193492)], true),
                    termCode = bllBase.String(dr[Reports.StringTable.FillMessage(193189)], true),
                    DealerCode = bllBase.String(dr[Reports.StringTable.FillMessage(193145)], true),
                    Teamleadercode = bllBase.String(dr[Reports.StringTable.FillMessage(193513)], true),
                    IntroCode = bllBase.String(dr[Reports.StringTable.FillMessage(193536)], true),
                    RelationshipCode = bllBase.String(dr[Reports.StringTable.FillMessage(193567)], true),
                    Crocode = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(333257)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(333257)], true) : "" ,
                    Croname = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(333225)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(333225)], true) : "" ,
                    Czocode = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(683835)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(683835)], true) : "" ,
                    Czoname = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(683850)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(683850)], true):"",
                    Cbranchname = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(306172)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(306172)], true) : "",
                    Cfamilyname = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(719050)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(719050)], true) : "",
                    Csubfamilyname = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(718982)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(718982)], true) : "",
                    Cdealername = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(608399)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(608399)], true) : "",
                    Cteamleadername = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(716674)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(716674)], true) : "",
                    Cintroducername = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(716705)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(716705)], true) : "",
                    Crelationshipname = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(1034386)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(1034386)], true) : "",
                    Cnationalheadcode = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(1034421)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(1034421)], true) : "",
                    Cnationalheadname = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(1034456)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(1034456)], true) : "",
                    Cregionalheadcode = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(1034491)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(1034491)], true) : "",
                    Cregionalheadname = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(1034526)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(1034526)], true) : "",
                    Cregionalmanagercode = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(1034561)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(1034561)], true) : "",
                    Cregionalmanagername = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(1034602)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(1034602)], true) : "",
                    Careamanagercode = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(1034643)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(1034643)], true) : "",
                    Careamanagername = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(1034676)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(1034676)], true) : "",
                    Cbranchmanagercode = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(1034709)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(1034709)], true) : "",
                    Cbranchmanagername = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(1034746)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(1034746)], true) : "",
                    Cclusterheadcode = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(1034783)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(1034783)], true) : "",
                    Cclusterheadname = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(1034816)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(1034816)], true) : "",
                    Cteammanagercode = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(1034849)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(1034849)], true) : "",
                    Cteammanagername = ldtNbfcExpo.Columns.Contains(Reports.StringTable.FillMessage(1034882)) == true ? bllBase.String(dr[Reports.StringTable.FillMessage(1034882)], true) : ""                                                                        

                }).ToList(); 

                Model.clsZipFile clsZip = new Model.clsZipFile();
                // The zip is built from the typed list, not from the DataTable; its ZipName is
                // then used to name the XML file that goes with it.
                clsZip = Compressor.Execute(Lst);
                tbl.TableName = Reports.StringTable.FillMessage(27601);
                // The XML file name is the zip name up to its first '.' plus the suffix from
                // message 14615. For example, "a1b2.zip" becomes "a1b2" plus that suffix, inside
                // the download folder. A ZipName with no '.' makes IndexOf return -1, and
                // Remove(-1) throws. WriteSchema stores the column types with the data.
                tbl.WriteXml(bllBase.getDownloadPath("", false) + clsZip.ZipName.Remove(clsZip.ZipName.IndexOf('.')) + Reports.StringTable.FillMessage(14615), XmlWriteMode.WriteSchema);
                return clsZip;

	        }
            catch (Exception ex)
            {
                
                // Any failure in the query, the mapping or the file writing reaches the caller as
                // an exception; no zip object is returned in that case.
                throw ex;
            }
        }


        // Method fetch Zone, Region, Branch masters
        public Model.clsZipFile getNbfcDetails()
        {
            try
            {
                DataTable tbl = null;
                bllCommon BC = new bllCommon();

                // These values go to the branch and zonal master queries; the region query below
                // receives a literal 2 and empty strings instead.
                int tnNbfcData = 1;
                int tnFreeFormSerial = 0;
                string tcFreeFormDbName = "";

                #region getBranchMaster
                // Each master is read into the same tbl variable in turn and converted to a typed
                // list right away. After the last step, tbl holds only the zonal master table.
                tbl = new dalLDClassLibrary(CurrUserObj).GetBranchMaster(tnNbfcData, tnFreeFormSerial, tcFreeFormDbName, "", "", Reports.StringTable.FillMessage(10962));
                List<GetBranchMaster> mlstGetMaster = bllCommon.FillGetBranchMasterSC(tbl);

                #endregion getBranchMaster

                #region getRegionMaster
                // Unlike the branch and zonal calls, this one passes 2 in place of tnNbfcData (1).
                tbl = new dalLDClassLibrary(CurrUserObj).GetRegionmaster(2, tnFreeFormSerial, "", "", "");
                List<GetRegionMaster> mlstGetregionMaster = bllCommon.FillGetRegionMasterSC(tbl);

                #endregion getRegionMaster

                #region getZonalMaster
                tbl = new dalLDClassLibrary(CurrUserObj).GetZonalMaster(tnNbfcData, tnFreeFormSerial, "", "", "");
                List<GetZonalMaster> mlstGetZonalMaster = bllCommon.FillGetZonalMasterSC(tbl);

                #endregion getZonalMaster



                Model.clsZipFile clsZip = new Model.clsZipFile();

                List<Model.ListContainer> Multipletabinoneexcel = new List<Model.ListContainer>();
                // The three lists are serialised to byte arrays in the order branch, region, zonal
                // and packed into one ListContainer collection. That order is the order their tabs
                // appear in the single output.
                Multipletabinoneexcel = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<GetBranchMaster>>(mlstGetMaster),  
                Compressor.ExeByte<List<GetRegionMaster>>(mlstGetregionMaster),Compressor.ExeByte<List<GetZonalMaster>>(mlstGetZonalMaster)});


                clsZip = Compressor.Execute<List<Model.ListContainer>>(Multipletabinoneexcel);
                // Because tbl was last set by the zonal query, only the zonal master is written to
                // the companion XML file, using the same naming rule as in getNbfcscripDetails.
                tbl.TableName = Reports.StringTable.FillMessage(27601);
                tbl.WriteXml(bllBase.getDownloadPath("", false) + clsZip.ZipName.Remove(clsZip.ZipName.IndexOf('.')) + Reports.StringTable.FillMessage(14615), XmlWriteMode.WriteSchema);
                return clsZip;
            }
            catch (Exception ex)
            {
                
                throw ex;
            }
        }

        /// <summary>
        /// <para>For fetching clients detailed information.</para>
        /// </summary>
        /// <param name="lcFilter">Client list filter</param>
        /// <returns></returns>
        public Model.clsZipFile getClientlisttable(string lcFilter)
        {
            try
            {
                DataTable tbl = new DataTable();
                bllCommon BC = new bllCommon();

                #region Input Parameter

                string lcStringPar3 = "";
                string lcStringPar4 = "";

                int tnPageNumber = 0;
                // 33 selects the client-list mode of the shared DAL query. Page number 0 is passed
                // together with it.
                int tnNbfcData = 33;
                // Both filter parameters get the same message text; the DAL receives them in the
                // order par2, par1.
                string tcFilterPar1 = Reports.StringTable.FillMessage(107743);
                string tcFilterPar2 = Reports.StringTable.FillMessage(107743);
                // There are three cases. If lcFilter equals message 65835, a fixed clause from
                // message 737126 is used. If it equals message 792724, lcStringPar3 stays "". Any
                // other value, including "", is wrapped between messages 737373 and 478994.
                if (lcFilter == Reports.StringTable.FillMessage(65835))
                {
                    lcStringPar3 = Reports.StringTable.FillMessage(737126);
                }
                else if (lcFilter != Reports.StringTable.FillMessage(792724))
                {
                    // lcFilter is concatenated as given, with no escaping or trimming. A filter
                    // value X becomes message 737373 + X + message 478994.
                    lcStringPar3 = Reports.StringTable.FillMessage(737373) + lcFilter + Reports.StringTable.FillMessage(478994);
                }
                #endregion
                tbl = new dalLDClassLibrary(CurrUserObj).getClientlisttable(tnNbfcData, tnPageNumber, tcFilterPar2, tcFilterPar1, lcStringPar3, lcStringPar4, Reports.StringTable.FillMessage(10962), "");
                List<Model.getClientlisttable> mlstgetClientlisttable = bllCommon.FillgetClientListTableSC(tbl);
                // Unlike the other two zip methods, this one writes no companion XML file; only
                // the compressed list is returned.
                return Compressor.Execute<List<Model.getClientlisttable>>(mlstgetClientlisttable);
            }
            catch (Exception ex)
            {
                
                throw ex;
            }
        }

        // Method created w.r.to tnDatasessionid = getNbfcscripDetails
        public Model.clsZipFile getDosFile(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate,
            int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, 
            string tcMainstring, string tcSubstring, string p_XmlFileName, string ctxtFileName, int tnCopies,
            string gcCompanyName, bool	gcSetupDate, bool gcSetupTime)
        {
            try
            {
                DataTable ldtNbfclist = new DataTable();
                // The same query and arguments as getNbfcscripDetails, so both outputs cover the
                // same rows for a given set of inputs.
                ldtNbfclist = new DALGetNbfcExpo(CurrUserObj).nbfcsinglescripexposure(tnDatasessionid, tdStartdate, tdEnddate, tdMarketdate, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcMainstring, tcSubstring);
                // The ledger printer is set up entirely through properties, and all of them must
                // be assigned before PrintBody, which reads them while writing the output.
                NbfcDosPrinting.Ledger tobjLedger = new NbfcDosPrinting.Ledger(CurrUserObj);

                // p_XmlFileName picks the report layout for the printer, not an output path.
                tobjLedger.tcReportselect = p_XmlFileName;
                // The output path is the caller's file name plus the suffix from message 8733. The
                // same property is read again later to find the file to zip.
                tobjLedger.tcOutputfile = ctxtFileName + Reports.StringTable.FillMessage(8733);
                tobjLedger.tnTotcopies = tnCopies;
                // The financial year comes from the current user, not from a parameter.
                tobjLedger.gcFinancialyear = CurrUserObj.FinancialYear;
                tobjLedger.gcFirmname = gcCompanyName;
                tobjLedger.tdStartdate = tdStartdate;
                tobjLedger.tdMarketdate = tdMarketdate;
                tobjLedger.tdEnddate = tdEnddate;
                // These flags decide whether the run date and run time are printed; the parameter
                // names say setup, but they map onto the RunDate and RunTime properties.
                tobjLedger.gcSetUpRunDate = gcSetupDate;
                tobjLedger.gcSetUpRunTime = gcSetupTime;

                // Same sort key as getNbfcscripDetails, so the printed ledger and the zipped list
                // share one row order.
                ldtNbfclist.DefaultView.Sort = Reports.StringTable.FillMessage(31255);

                // PrintBody gets a sorted copy of the rows made by ToTable; ldtNbfclist itself is
                // not reordered.
                tobjLedger.PrintBody(ldtNbfclist.DefaultView.ToTable());

                // Zips the file that PrintBody wrote at tcOutputfile, so this call depends on
                // printing having finished first.
                return ServerZip.fnZipData(tobjLedger.tcOutputfile);
            }
            catch (Exception ex)
            {
                throw ex;
                
            }
        }

    }
}
