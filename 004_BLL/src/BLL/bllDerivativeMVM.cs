/*
 * Loads, saves and exports derivative margin records for the user given at construction, which is
 * the only state the class holds. Each public method creates a fresh DAL object with that user,
 * reads a DataSet, maps its rows into model lists and packs them with Compressor into a clsZipFile
 * for the caller. The load path picks the plain or MCX query and mapper from the option name, then
 * adds the exchange list as a second collection. Saving passes values straight to the DAL and
 * turns an error status into an exception. The DOS path writes either an XML file or a report file
 * and returns it zipped.
 */
using System;
using System.Data;
using Model;
using DAL;
using System.Linq;
using System.Collections.Generic;
namespace BLL
{
	public class bllDerivativeMVM: BllDisposable 
	{
		/// <summary>
		/// Every DAL call below receives this user object, so it must be set before any method is
		/// used.
		/// </summary>
		public bllDerivativeMVM(Model.modUser vCurrUserObj)
		{
			currUserobj = vCurrUserObj;
		}

	    public modUser currUserobj { get; set; }

		/// <summary>
		/// Only the exact, case-sensitive string "DERIVATIVE MVM" selects the plain branch; any
		/// other name goes to the MCX branch, and a null name throws on the Equals call. RoleButton
		/// stays null unless RecordNum is null.
		/// </summary>
		public clsZipFile GetbllDerivativeMVMLoad(int? RecordNum, Boolean  AllRecords, string OptionName, string tcOptionType, out int vcount, out string[] RoleButton )
		{
			 RoleButton = null;
			DataSet dsbllDerivativeMVMLoad = new DataSet();
					
            // Only this branch writes an option history entry; the MCX branch records none.
            if(OptionName.Equals("DERIVATIVE MVM"))
            {
                string StrOption = "Derivative MVM (" + tcOptionType + ")";
                string actionType = "View";
                int nDept = 1009;
                new dalLDClassLibrary(currUserobj).OptionHistory(actionType, StrOption, nDept, "", "", "", 0, true, 1);
                // Role buttons are fetched only for a load without a record number, so a
                // single-record load returns RoleButton as null.
                if (!RecordNum.HasValue)
                    RoleButton = new dalLDClassLibrary(currUserobj).RolesCheck("Derivative MVM", "Derivative MVM Applicable Date", "Derivative MVM Applicable Date Check");
                dsbllDerivativeMVMLoad = new dalDerivativeMVM(currUserobj).GetdalDerivativeMVMLoad(RecordNum, AllRecords, out vcount);
            }
            else
            {

                if (!RecordNum.HasValue)
                    RoleButton = new dalLDClassLibrary(currUserobj).RolesCheck("MCX Derivative MVM", "MCX Derivative MVM Applicable Date", "MCX Derivative MVM Applicable Date Check");
                dsbllDerivativeMVMLoad = new dalDerivativeMVM(currUserobj).GetMCXDerivativeMVM(RecordNum, AllRecords, out vcount);
            }

			// When the query returns a second table, its first cell replaces the count set by the
			// DAL out parameter; that table must then have at least one row, or the row indexer
			// throws.
			if (dsbllDerivativeMVMLoad.Tables.Count > 1)
			 {
				vcount = Convert.ToInt32(dsbllDerivativeMVMLoad.Tables[1].Rows[0][0]);
			 }

            List<GetDerivativeMVM> derivativeMVMDetails = null;

            // The same option test as above picks the mapper, so the query and the mapper always
            // match; the MCX mapper also reads ExpiryDate.
            if (OptionName.Equals("DERIVATIVE MVM"))
            {
                derivativeMVMDetails = GetDerivativeMVM(dsbllDerivativeMVMLoad.Tables[0]);
            }
            else
                derivativeMVMDetails = GetMCXDerivativeMVM(dsbllDerivativeMVMLoad.Tables[0]);

            List<getExchangemaster> exchangemasterDetails = null;

            // An empty result is turned into null before compression, so the caller gets null in
            // place of an empty list.
            if (derivativeMVMDetails.Count == 0)
            {
                derivativeMVMDetails = null;
            }


            // The DataSet variable is reused for the exchange query once the margin rows have been
            // mapped, so the earlier tables are no longer reachable here.
            dsbllDerivativeMVMLoad = new dalLDClassLibrary(currUserobj).GetExchangeDetails(0,2);

            exchangemasterDetails = exchangemasterE(dsbllDerivativeMVMLoad.Tables[0]);

            List<ListContainer> containerModel = new List<ListContainer>();

            // The two collections are packed in this order, margin details first and exchanges
            // second, so swapping them changes their positions in the container.
            containerModel = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(derivativeMVMDetails), Compressor.ExeByte(exchangemasterDetails) });

            return Compressor.Execute(containerModel);
		}

        /// <summary>
        /// Maps each row of the plain query's table through the bllBase converters, reading column
        /// names from getDerivativeMVM.ColumnNames; an empty table yields an empty list.
        /// </summary>
        private List<Model.GetDerivativeMVM> GetDerivativeMVM(DataTable pDataTable)
        {
            List<Model.GetDerivativeMVM> getDerivativeMVMCollection = null;

            try
            {
                getDerivativeMVMCollection = pDataTable.Rows.Cast<DataRow>().Select(c => new GetDerivativeMVM
                {
                    Exchange = bllBase.String(c[getDerivativeMVM.ColumnNames.Exchange], true),
                    SecurityCode = bllBase.String(c[getDerivativeMVM.ColumnNames.SecurityCode], true),
                    SecurityName = bllBase.String(c[getDerivativeMVM.ColumnNames.SecurityName], true),
                    ApplicableDate = bllBase.DateTime(c[getDerivativeMVM.ColumnNames.ApplicableDate]),
                    Margin = bllBase.Double(c[getDerivativeMVM.ColumnNames.Margin]),
                    AdditionalLongMargin = bllBase.Double(c[getDerivativeMVM.ColumnNames.AdditionalLongMargin]),
                    AdditionalShortMargin = bllBase.Double(c[getDerivativeMVM.ColumnNames.AdditionalShortMargin]),
                    SpecialLongMargin = bllBase.Double(c[getDerivativeMVM.ColumnNames.SpecialLongMargin]),
                    SpecialShortMargin =  bllBase.Double(c[getDerivativeMVM.ColumnNames.SpecialShortMargin]),                
                    ASMmar = bllBase.Double(c[getDerivativeMVM.ColumnNames.ASMmar]),       
                    NROWNUMBER = bllBase.Int32(c[getDerivativeMVM.ColumnNames.NROWNUMBER])
                }).ToList();

            }
            finally
            {
            }

            return getDerivativeMVMCollection;
        }

        /// <summary>
        /// Same mapping as GetDerivativeMVM plus ExpiryDate, so the MCX table must carry that
        /// column or the row indexer throws.
        /// </summary>
        private List<Model.GetDerivativeMVM> GetMCXDerivativeMVM(DataTable pDataTable)
        {
            List<Model.GetDerivativeMVM> getDerivativeMVMCollection = null;

            try
            {
                getDerivativeMVMCollection = pDataTable.Rows.Cast<DataRow>().Select(c => new GetDerivativeMVM
                {
                    Exchange = bllBase.String(c[getDerivativeMVM.ColumnNames.Exchange], true),
                    SecurityCode = bllBase.String(c[getDerivativeMVM.ColumnNames.SecurityCode], true),
                    SecurityName = bllBase.String(c[getDerivativeMVM.ColumnNames.SecurityName], true),
                    ApplicableDate = bllBase.DateTime(c[getDerivativeMVM.ColumnNames.ApplicableDate]),
                    Margin = bllBase.Double(c[getDerivativeMVM.ColumnNames.Margin]),
                    AdditionalLongMargin = bllBase.Double(c[getDerivativeMVM.ColumnNames.AdditionalLongMargin]),
                    AdditionalShortMargin = bllBase.Double(c[getDerivativeMVM.ColumnNames.AdditionalShortMargin]),
                    SpecialLongMargin = bllBase.Double(c[getDerivativeMVM.ColumnNames.SpecialLongMargin]),
                    SpecialShortMargin = bllBase.Double(c[getDerivativeMVM.ColumnNames.SpecialShortMargin]),
                    ASMmar = bllBase.Double(c[getDerivativeMVM.ColumnNames.ASMmar]),
                    ExpiryDate = bllBase.DateTime(c[getDerivativeMVM.ColumnNames.ExpiryDate]),
                    NROWNUMBER = bllBase.Int32(c[getDerivativeMVM.ColumnNames.NROWNUMBER])
                }).ToList();

            }
            finally
            {
            }

            return getDerivativeMVMCollection;
        }


        /// <summary>
        /// Reads only the CODE and OPERATION columns of the exchange table into the second
        /// collection of the load result.
        /// </summary>
        private List<Model.getExchangemaster> exchangemasterE(System.Data.DataTable pDataTable)
		{ List<Model.getExchangemaster> exchangemasterCollection = null;
            try
            {
                exchangemasterCollection = pDataTable.Rows.Cast<DataRow>().Select(c => new getExchangemaster
                {
                    CODE = bllBase.String(c["CODE"], true),
                    OPERATION = bllBase.String(c["OPERATION"], true)
                }).ToList();
            }
            finally
            {
            }
		  		 return exchangemasterCollection;
		}



        /// <summary>
        /// Returns one compressed list rather than a container, holding only code and name for each
        /// matching security.
        /// </summary>
        public Model.clsZipFile getCompanyName(string SearchFilter)
        {
            DataSet vDataSet = new dalDerivativeMVM(currUserobj).getCompanyName(SearchFilter);
	
			List<GetDerivativeMVM> getDerivativeMVMCollection = CompanyName(vDataSet.Tables[0]);
            return Compressor.Execute(getDerivativeMVMCollection);
        }

        /// <summary>
        /// Only SecurityCode and SecurityName are filled, from the scripcode and sc_name columns;
        /// every other field keeps its default.
        /// </summary>
        private List<Model.GetDerivativeMVM> CompanyName(DataTable pDataTable)
        {
            List<Model.GetDerivativeMVM> getDerivativeMVMCollection = new List<Model.GetDerivativeMVM>();

            try
            {
                Model.GetDerivativeMVM obj = new Model.GetDerivativeMVM();
                getDerivativeMVMCollection = pDataTable.Rows.Cast<DataRow>().Select(c => new GetDerivativeMVM
                {
                    SecurityCode = bllBase.String(c["scripcode"], true),
                    SecurityName = bllBase.String(c["sc_name"], true)
                }).ToList();

            }
            finally
            {
            }

            return getDerivativeMVMCollection;
        }

        /// <summary>
        /// The DAL status string is returned unchanged, null included, unless ErrorHelper finds an
        /// error in it, in which case its message is thrown as an Exception.
        /// </summary>
        public string SetDerivativeMVMMarginOpr(string exchange, string securitycode, DateTime appdate, double margin, double AdditionalLong, double AdditionalShort, double SpecialLong, double SpecialShort, DateTime ExpiryDate, double ctxtASMmar, string OptionName, string UserAction)
		{            
            string eMessage = string.Empty;
            string opstatus = new dalDerivativeMVM(currUserobj).SetdalDerivativeMVMMarginOpr(exchange, securitycode, appdate, margin, AdditionalLong, AdditionalShort, SpecialLong, SpecialShort, ExpiryDate, ctxtASMmar, OptionName, UserAction);
            
            if (opstatus != null)
            {
                if (ErrorHelper.HasError(opstatus, out eMessage))
                {
                    throw new Exception(eMessage);
                }
            }
            return opstatus;
        }

        /// <summary>
        /// ctxtFilename must hold a '~' followed by text containing a '|': for "rep~A|B",
        /// strfilename[0] is "rep", giving "rep.prn", and "A" and "B" go to PrintBody. Both splits
        /// run before the output type is checked, so the EXCEL path also throws without that shape.
        /// </summary>
        public clsZipFile getMVMDosFile(string ctxtFilename, string p_OutputType, int tnCopies, string companyName)
        {
            string StrOption = "Derivative MVM DOS";
            string actionType = "View";
            int nDept = 1009;
            new dalLDClassLibrary(currUserobj).OptionHistory(actionType, StrOption, nDept, "", "", "", 0, true, 1);

            string[] strfilename = ctxtFilename.Split(new char[] { '~' });
            string[] splitfilename = strfilename[1].Split(new char[] { '|' });
            
            System.Data.DataSet lcCursor;
            int vcount;

            // Loads every record (no record number, all records); the count output is not used
            // here.
            lcCursor = new dalDerivativeMVM(currUserobj).GetdalDerivativeMVMLoad(null, true, out vcount);

            // EXCEL writes the first table to an XML file named by a new GUID and zips it; an
            // empty or missing result returns null.
            if (p_OutputType == "EXCEL")
            {
                if ((lcCursor != null) && lcCursor.Tables[0].Rows.Count != 0)
                {
                    string fileName = "";
                    fileName = Guid.NewGuid().ToString();
                    XmlFileWriter.DataTableToXml(lcCursor.Tables[0].DefaultView.ToTable(), fileName, true);
                    p_OutputType = fileName;
                    return ServerZip.fnZipData(fileName);
                }
                else
                    return null;
            }
            else
            {
                Reports.ReportHolder.TransactionReport objReport = new Reports.ReportHolder.TransactionReport();
                objReport.tcReportselect = p_OutputType;
                // A blank part before '~' falls back to a generated name from
                // bllBase.getFileName(), and ".prn" is appended in both cases.
                objReport.tcOutputfile = (string.IsNullOrWhiteSpace(strfilename[0])) ? bllBase.getFileName() + ".prn" : strfilename[0] + ".prn";
                objReport.tnTotcopies = tnCopies;
                // Entire exchange is set to 0, while financial year and firm name come from the
                // current user and the companyName argument.
                objReport.tnEntireexchange = 0;
                objReport.gcFinancialyear = currUserobj.FinancialYear;
                objReport.gcFirmname = companyName;
                objReport.PrintBody(lcCursor.Tables[0], splitfilename[0], splitfilename[1]);
                return ServerZip.fnZipData(objReport.tcOutputfile);
            }
        }

        /// <summary>
        /// Returns the raw first table of the full load without mapping, history entry or role
        /// check.
        /// </summary>
        public DataTable getMVMDetailsForPrinting()
        {
            int vcount;

            DataSet lcCursor = new dalDerivativeMVM(currUserobj).GetdalDerivativeMVMLoad(null, true, out vcount) ;
            return lcCursor.Tables[0];
        }

        /// <summary>
        /// Looks up securities by code and returns the compressed list of code and name pairs.
        /// </summary>
        public clsZipFile getSecurityName(string SecurityCode)
        {
            DataSet vDataSet = new dalDerivativeMVM(currUserobj).getSecurityName(SecurityCode);

            List<GetDerivativeMVM> getDerivativeMVMCollection = SecurityName(vDataSet.Tables[0]);
            return Compressor.Execute(getDerivativeMVMCollection);
        }

        /// <summary>
        /// Reads the Sc_name and Scrip_code columns, named differently from those read by
        /// CompanyName; all other fields keep their defaults.
        /// </summary>
        private List<Model.GetDerivativeMVM> SecurityName(DataTable pDataTable)
        {
            List<Model.GetDerivativeMVM> getDerivativeMVMCollection = new List<Model.GetDerivativeMVM>();

            try
            {
                Model.GetDerivativeMVM obj = new Model.GetDerivativeMVM();
                getDerivativeMVMCollection = pDataTable.Rows.Cast<DataRow>().Select(c => new GetDerivativeMVM
                {
                    SecurityName = bllBase.String(c["Sc_name"], true),
                    SecurityCode = bllBase.String(c["Scrip_code"], true)
                }).ToList();

            }
            finally
            {
            }

            return getDerivativeMVMCollection;
        }
	}
}
