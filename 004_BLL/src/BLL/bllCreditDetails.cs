/*
 * Builds the credit-details screen data and its export. One method loads product and client lookup
 * lists and packs both into one compressed payload. The other records the export in option
 * history, has the data layer write an .xls file, and returns that file zipped. Every data-layer
 * object here is created with the user given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DAL;
using Model;

namespace BLL
{
	public class bllCreditDetails : BllDisposable
    {
		public bllCreditDetails(modUser vCurruserObj)
        {
			CurrUserObj = vCurruserObj;
		}

        private modUser CurrUserObj { get; set; }

        /// <summary>
        /// Products are queried with lookup id 1 and clients with lookup id 3 and norm group code
        /// DIC. Each list is serialised on its own, and the array order (products, then clients)
        /// fixes where each sits in the container list.
        /// </summary>
        public clsZipFile GetCreditDetailsMaster()
        {
			var lnLookUpId = 1;
			var lnId = 0;
			string lcOption = string.Empty;
			string lcUsercode = String.Empty;
			string lcFilter = string.Empty;
			string lcFilterValues = String.Empty;
		
			DataTable dtRes = null;
			dtRes = new dalLDClassLibrary(CurrUserObj).GetProductMaster(lnLookUpId, lnId, lcOption, lcUsercode, lcFilter);
			List<GetProductMaster> productList = bllCommon.FillGetProductMasterSC(dtRes);

			lnLookUpId = 3;
			string lcNormgroupcode = "DIC";
			DataTable getResult = new dalLDClassLibrary(CurrUserObj).getClientlisttable(lnLookUpId, lnId, lcOption, lcFilterValues, "V", lcFilter, lcNormgroupcode, "");
			List<getClientlisttable> ListClient = bllCommon.FillgetClientListTableSC(getResult);

			List<ListContainer> lstProducts = new List<ListContainer>();
			lstProducts = Compressor.AddCollection(new Byte[][]
					{
						Compressor.ExeByte<List<GetProductMaster>>(productList),
						Compressor.ExeByte<List<getClientlisttable>>(ListClient),
					});
			return Compressor.Execute<List<ListContainer>>(lstProducts);
		}
		/// <summary>
		/// tcOption is compared case-sensitively with four fixed values. An unmatched option leaves
		/// the header suffix and history option empty and the history id at zero, but the export
		/// still runs.
		/// </summary>
		public clsZipFile ExportCreditDetails(CreditDetailsParam mMappingParamSC, string tcOption)
        {
			string lcModuleanalysisstring = String.Empty;
			string lcfilename = String.Empty;
			string lcResult = String.Empty;
			string lcHeaderTextRTF = String.Empty;
			string lcHistoryoption = String.Empty;
			int lnHistoryID = 0;
			clsZipFile vFileDetail = new clsZipFile();
			if (tcOption == "Client")
			{
				lcHeaderTextRTF = ", Client";
				lcHistoryoption = " Col+10 Code, Cli-Code , Cli-Name, Add-1, Add-2 , Add-3 , Add-4, Add-5";
				lnHistoryID = 1811;
			}
			if (tcOption == "CoBr")
			{
				lcHeaderTextRTF = ", Co-Branch";
				lcHistoryoption = " Col+10 Code, Cl-Branch-CP-Code , Cl-Branch-CP-Name, Add-1, Add-2 , Add-3 , Add-4, Add-5";
				lnHistoryID = 1798;
			}
			if (tcOption == "Exreporting")
			{
				lcHistoryoption = "DispDet";
				lnHistoryID = 2005;
			}
			if (tcOption == "RepDetails")
			{
				lcHistoryoption = "Dexport";
				lnHistoryID = 2004;
			}
			new dalLDClassLibrary(this.CurrUserObj).OptionHistory("RepEntry", lcHistoryoption, lnHistoryID, "Export", "", "", 0, true, 1);
			
			// For a product description of "Gold Loan" and option Client, the name is "goldloan,
			// Client", then the current date as ddMMyy, then ".xls". The data layer receives this
			// name through cFileName.
			lcModuleanalysisstring = String.Format("{0}{1}{2}.xls", mMappingParamSC.cProductDescription.ToLower().Replace(" ", ""), lcHeaderTextRTF, System.DateTime.Now.ToString("ddMMyy"));
			mMappingParamSC.cFileName = lcModuleanalysisstring;
			lcResult = new dalCreditDetails(this.CurrUserObj).ExportCreditDetails(mMappingParamSC,bllCommon.filedirectory(CurrUserObj));

			// The export is aborted with the helper's message only when the reply is not the
			// success text and ErrorHelper finds an error in it.
			if (lcResult != "File Downloaded Successfully!" && DAL.ErrorHelper.HasError(lcResult, out string lsErrorMEssage))
            {
                throw new Exception(lsErrorMEssage);
            }
			// The zip is named after the file without ".xls" and holds only that file, taken from
			// the download path.
			vFileDetail = Compressor.createZip(lcModuleanalysisstring.Replace(".xls", ""), new String[]
						{
							bllBase.getDownloadPath() + lcModuleanalysisstring
						});
			return vFileDetail;
		}
	}
}
