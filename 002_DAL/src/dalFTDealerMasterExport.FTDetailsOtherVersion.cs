/*
 * Exports client data by logging the chosen option and passing the request to one of four exporter
 * classes, picked by OptionTyp, then returning the customer table that exporter builds. The FTCL,
 * Bolt and default branches also fill tblFTDelMast. TLabs instead returns the client and bank
 * master file names through the two out strings. Failures come back as exceptions with the first
 * three characters of their message removed.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using boltonweb;

namespace DAL {
    public partial class dalFTDealerMasterExport : DalDispose {
        DbCommand lcDBCmd = null;
        Ldcommon.ldclasslibrary leddcon = null;

        /// <summary>
        /// Wraps the first cell of the first row in a GetDirPath; an empty table makes Rows[0]
        /// throw.
        /// </summary>
        private Model.GetDirPath PopulateDirPath(DataTable pDt1) 
		{
			GetDirPath pup = new GetDirPath();
			pup.DirPath = pDt1.Rows[0][0].ToString();
			return pup;
        }

		/// <summary>
		/// Each exporter receives only some of these arguments: tnDealerHomapping reaches only the
		/// default branch, while tnOnlyFileexport is passed only there but is also checked after
		/// every branch.
		/// </summary>
		public DataTable getFTDetails(int tnEntireclients, string tcClientcode, int tnIgnoreInternetclients, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, string tcFilepath, string tcFilename, out DataTable tblFTDelMast, DateTime tdTodaydate, int tnExportactiveclients, int tnMapclientacrossdealers, string tcExportdatafor, string tcFirmfilter, int tnCntDealermapping, int tnIgnoreprovider, int tnDealerHomapping, string OptionTyp, int tnOnlyFileexport, out string tcClientmasterfile,out string tcBankmasterfile, string tcVersionnumber, int tnOnlymodified, int tncodefilter)
		{
			DataTable tblFTCust = new DataTable();
			// The out values are set before branching so each path returns defined values; TLabs
			// leaves this table empty, and the other branches leave both file-name strings empty.
			tblFTDelMast = new DataTable();
			tcClientmasterfile = string.Empty;
			tcBankmasterfile = string.Empty;
			try
			{
				// Exact, case-sensitive matching: "FTCL" and "Bolt" get their own descriptions,
				// and anything else, "TLabs" included, is logged as the FT demat export.
				string tcOptiondesc = OptionTyp.Equals("FTCL") ? "Money Maker Client Export" : OptionTyp.Equals("Bolt") ? "Bolt Client Export" : "FT demat Client Export";
				dalLDClassLibrary dalalderia = new dalLDClassLibrary(mCurrUser);
				// The option id follows the description: 2523 for FTCL, 2497 for Bolt, 1414
				// otherwise.
				dalalderia.OptionHistory(ModuleSegment.Settings.ToString(), tcOptiondesc, OptionTyp.Equals("FTCL") ? 2523 : OptionTyp.Equals("Bolt") ? 2497 : 1414, ModuleSegment.Export.ToString(), "", "", 0, true, 1);
				// Fixed at 1 and passed first to the three dealermapping calls.
				int lnSegment = 1;
                string tcErrormsg = string.Empty;
				if (OptionTyp.Equals("FTCL"))
				{
					melnorio.moneyctclexport money = new melnorio.moneyctclexport();
                    tblFTCust = money.dealermapping(lnSegment, tnEntireclients, tcClientcode, tnIgnoreInternetclients, tnTimeselection, tdStartdate, tdEnddate,
											   tcFilepath, tcFilename, oLdCommon, out tblFTDelMast, tdTodaydate, tnExportactiveclients,
											   tnMapclientacrossdealers, tcExportdatafor,tcFirmfilter, tnCntDealermapping);
					tcErrormsg = oLdCommon.gcErrormessage;
				}
				else if (OptionTyp.Equals("TLabs"))
				{
					tradelabs.tradelabs_frontend tradelabs = new tradelabs.tradelabs_frontend();
					// This exporter takes bllBase.getDownloadPath() rather than tcFilepath and
					// tcFilename.
					tblFTCust = tradelabs.Clientexportenabled(bllBase.getDownloadPath(),
							oLdCommon, tnEntireclients, tcClientcode, tnExportactiveclients, tcFirmfilter,out tcClientmasterfile, out tcBankmasterfile,
							tcVersionnumber,tnTimeselection,tdStartdate,tdEnddate,tnOnlymodified, tncodefilter,tnIgnoreprovider);
					tcErrormsg = oLdCommon.gcErrormessage;
					tradelabs.Dispose();
					tradelabs = null;
				}
				else if (OptionTyp.Equals("Bolt"))
				{
					boltfreectcl bolt = new boltfreectcl();
					tblFTCust = bolt.dealermapping(lnSegment, tnEntireclients, tcClientcode, tnIgnoreInternetclients, tnTimeselection, tdStartdate, tdEnddate,
											   tcFilepath, tcFilename, oLdCommon, out tblFTDelMast, tdTodaydate, tnExportactiveclients,
											   tnMapclientacrossdealers, tcExportdatafor, tcFirmfilter, tnCntDealermapping,tnIgnoreprovider);
					tcErrormsg = oLdCommon.gcErrormessage;
					bolt.Dispose();
					bolt = null;
				}
				else
				{				
					Veldevio.clientdetail ftm = new Veldevio.clientdetail();
					tblFTCust = ftm.dealermapping(lnSegment, tnEntireclients, tcClientcode, tnIgnoreInternetclients, tnTimeselection, tdStartdate, tdEnddate,
											   tcFilepath, tcFilename, oLdCommon, out tblFTDelMast, tdTodaydate, tnExportactiveclients,
											   tnMapclientacrossdealers, tcExportdatafor, tcFirmfilter, tnCntDealermapping,tnDealerHomapping, tnOnlyFileexport);
					tcErrormsg = oLdCommon.gcErrormessage;
					ftm.Dispose();
					ftm = null;
				}
				// The exporters report failure through oLdCommon.gcErrormessage rather than by
				// throwing, so this check must follow the export call and come before the
				// empty-result check.
				if (ErrorHelper.HasError(tcErrormsg)) throw new Exception(tcErrormsg);
				// With tnOnlyFileexport nonzero, a null or empty table is returned without raising
				// NoRecordsFound.
				if (tnOnlyFileexport == 0)
				{
					if ((tblFTCust == null) || (!(tblFTCust.Rows.Count > 0))) throw new Exception(Information.NoRecordsFound);
				}
				return tblFTCust;
			}
			catch(Exception e)
			{
				// A message shorter than three characters makes Substring throw
				// ArgumentOutOfRangeException here instead.
				throw new Exception(e.Message.Substring(3).ToString());
			}
			finally
			{
				// Runs on success and failure alike, so this instance's connection is finished
				// after one export call; a second call on the same object reuses the killed
				// oLdCommon.
				DBConnection.Kill(oLdCommon);
			}
		}
		
		//--Intellect Integration
	}
}
