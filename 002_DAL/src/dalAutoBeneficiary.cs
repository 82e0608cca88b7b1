/*
 * Wraps the Autobendemat calculations for automatic beneficiary transfer. Each public method
 * passes its arguments to Autobendemat together with the shared goLdclasslibrary object, reads the
 * error text back from that object, and throws if ErrorHelper reports an error. The two
 * calculation methods also save their result, with its schema, as an XML file in the download
 * folder under a GUID-based name. SaveAutobentransfer posts a saved XML file and returns a
 * transaction number. The constructor opens the connection on goLdclasslibrary, and every method
 * runs DBConnection.Kill on it in a finally block, whether the call succeeded or threw.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;

using Model;

using Ldcommon;
using Autobeneficiary;

namespace DAL
{
	using A = global::A.Strings;

	public partial class dalAutoBeneficiary
	{
		/// <summary>
		/// Holds the error text copied from goLdclasslibrary after each Autobendemat call.
		/// </summary>
		private string gcErrormessage;
		
		/// <summary>
		/// Carries the connection opened in the constructor and is handed to every Autobendemat
		/// call; each method then reads gcErrormessage from it.
		/// </summary>
		Ldcommon.ldclasslibrary goLdclasslibrary = null;
		/// <summary>
		/// User passed to the constructor; SaveAutobentransfer sends its cLoginComputer value along
		/// with the save.
		/// </summary>
		private modUser myUser = null;
		
		/// <summary>
		/// Initconnection receives the new library object, so that object must be created before
		/// the call.
		/// </summary>
		public dalAutoBeneficiary(modUser currUser)
		{
			
			goLdclasslibrary = new Ldcommon.ldclasslibrary();
			myUser = currUser;
			DBConnection.Initconnection(currUser, goLdclasslibrary, "");
			
		}

		/// <summary>
		/// Runs the transfer calculation for one exchange and returns its table; vXmlFileName
		/// returns the path of the XML copy written next to it.
		/// </summary>
		public DataTable Autobentransfer(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, 
			int tnAngleselection, DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount,
			string tcDematsettlementfilter, string tcBackend, short tnDisplayledgerbalances, short tnClearbalance, 
			short tnIgnorefirmnumber, string tcFirmfilter, short tnIncludefobal, string tcBranchFilter,
			string tcDematdetails, int tnIncludemargin, string tcCashsettlementfilter, int tnPoaAccounttransfer, out string vXmlFileName,
			int tnSipformula, string tcBranchxmlfile, int tnHoldLasclient, int tnTransfermodeclearance, int tnPledgetransfer)
		{
			try
			{
				DataTable dtbl = new DataTable();
				Autobendemat voAutobendemat = new Autobendemat();
				// Two library objects are passed: goLdclasslibrary, whose gcErrormessage is
				// checked next, and a fresh instance created only for this call.
				dtbl = voAutobendemat.Autobentransfer(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, 
					tnAngleselection, tdEffectivedate, tdFinupto, tnIgnoreamount, tcDematsettlementfilter, tcBackend, 
					tnDisplayledgerbalances, tnClearbalance, tnIgnorefirmnumber, tcFirmfilter, tnIncludefobal, tcBranchFilter,
					goLdclasslibrary, tcDematdetails, tnIncludemargin, tcCashsettlementfilter, new Ldcommon.ldclasslibrary(),
					tnPoaAccounttransfer, tnSipformula, tcBranchxmlfile, tnHoldLasclient, tnTransfermodeclearance, tnPledgetransfer);
				gcErrormessage = goLdclasslibrary.gcErrormessage;

				// A message that begins with "OK" counts as success even when ErrorHelper.HasError
				// would flag it; any other flagged message aborts before the file is written.
				if (!gcErrormessage.StartsWith("OK") && ErrorHelper.HasError(gcErrormessage))
				{
					throw new Exception(gcErrormessage);
				}
			
				dtbl.TableName = A.S822;
				// The name joins the download path, the trimmed exchange code, a new GUID and
				// A.S314 with no separator; for exchange code " AB " the code part becomes "AB".
				// The GUID keeps repeated runs from overwriting each other.
				vXmlFileName = @Convert.ToString(bllBase.getDownloadPath()) + tcExchangecode.Trim() + @Convert.ToString(System.Guid.NewGuid()) + A.S314;
				// WriteSchema stores the column types in the same file, so the table can be read
				// back with its structure.
				dtbl.WriteXml(vXmlFileName, XmlWriteMode.WriteSchema);
			
				return dtbl;
			}
			finally
			{
				// Runs on success and on exception, so the connection held by goLdclasslibrary is
				// ended in both cases.
				DBConnection.Kill(goLdclasslibrary);
			}

		}

		public DataSet Autobenformula(int tnDatasessionid, int tnAngleselection, DateTime tdTransactiondate,
			DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, string tcDematsettlementfilter, 
			string tcBackend, short tnDisplayledgerbalances, short tnClearbalance, short tnIgnorefirmnumber, 
			string tcFirmfilter, short tnIncludefobal, string tcBranchFilter, string tcDematdetails, int tnIncludemargin, 
			string tcCashsettlementfilter, string tcXmlFile, int tnIgnorePartialdelivery, int tnPoaEffectivedate,
			DateTime tdPoaEffectivedate, double tnHaircut, int tnIgnorevalfactor, int StockValue, DateTime tdPoadate,
			int tnAddPurchasehaircut, int tnIgnoreOspurchases, double tnOssalesper, double tnIgnorePoaamount,
			DateTime tdSpandate, int tnTransfermodeclearance, double tnAdditionalfinper, 
			double tnAdditionalspanper, int tnIgnoreSebiMTF, int tnPoaaccounttransfer)
		{
			try
			{
				
				DataSet dsds = new DataSet();
				Ldcommon.ldclasslibrary goldclass = new Ldcommon.ldclasslibrary();
				Autobendemat voAutobendemat = new Autobendemat();
				// The caller's settlement filter is overwritten here, so the call receives
				// tcDematdetails as both the filter and the demat details.
				tcDematsettlementfilter = tcDematdetails;
				dsds = voAutobendemat.Autobenformula(tnDatasessionid, tnAngleselection, tdTransactiondate, tdEffectivedate,
					tdFinupto, tnIgnoreamount, tcDematsettlementfilter, tcBackend, tnDisplayledgerbalances, tnClearbalance,
					tnIgnorefirmnumber, tcFirmfilter, tnIncludefobal, tcBranchFilter, goLdclasslibrary, tcDematdetails, tnIncludemargin,
					tcCashsettlementfilter, goldclass, tnHaircut, tnIgnorevalfactor, tcXmlFile, tnIgnorePartialdelivery, 
					tnPoaEffectivedate, tdPoaEffectivedate, StockValue, tdPoadate, tnAddPurchasehaircut, tnIgnoreOspurchases,
					tnOssalesper, tnIgnorePoaamount, tdSpandate, tnTransfermodeclearance, tnAdditionalfinper, 
					tnAdditionalspanper, tnIgnoreSebiMTF, tnPoaaccounttransfer);
				gcErrormessage = goLdclasslibrary.gcErrormessage;

				// Unlike Autobentransfer, no "OK" prefix is exempted: any message that ErrorHelper
				// flags throws.
				if (ErrorHelper.HasError(gcErrormessage))
				{
					throw new Exception(gcErrormessage);
				}

				// This name has no exchange code, only the download path, a new GUID and A.S314.
				// The path is not returned; callers get only the DataSet.
				string vXmlFileName = @Convert.ToString(bllBase.getDownloadPath()) + @Convert.ToString(System.Guid.NewGuid()) + A.S314;
				dsds.WriteXml(vXmlFileName, XmlWriteMode.WriteSchema);
			
				return dsds;
			}
			finally
			{
				DBConnection.Kill(goLdclasslibrary);
			}
		}

		public string SaveAutobentransfer(string tcXmlFilename, DateTime tdTransactiondate, string ExchBooktypeFilter,
			int tnPledgetransfer, string tcPledgeedpcode, string tcPledgeedpid, string tcEntrydoneat)
		{
			try
			{
				Autobendemat voAutobendemat = new Autobendemat();
				// Every occurrence of A.S823 in the filter is replaced by A.S824 before the save
				// call sees it.
				ExchBooktypeFilter = ExchBooktypeFilter.Replace(A.S823, A.S824);
				// Returns the transaction number produced by Autobendemat, but only after the
				// error check below passes.
				string lcTransacnum = voAutobendemat.SaveAutobentransfer(goLdclasslibrary, tcXmlFilename,
					tdTransactiondate, ExchBooktypeFilter, tnPledgetransfer, tcEntrydoneat, myUser.cLoginComputer);

				gcErrormessage = goLdclasslibrary.gcErrormessage;
				if (ErrorHelper.HasError(gcErrormessage))
				{
					throw new Exception(gcErrormessage);
				}
				return lcTransacnum;
			}
			finally
			{
				DBConnection.Kill(goLdclasslibrary);
			}
		}
	}
}
