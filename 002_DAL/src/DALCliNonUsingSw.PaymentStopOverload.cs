/*
 * Returns either a client-level non-usage table or a payment-stop table, chosen by tcOptionType,
 * after logging the matching option to history. Any error message left in lcLdclass becomes an
 * exception, and the connection is released in every case.
 */
using System;
using System.Data;
using genericfunctions;

namespace DAL;

public partial class DALCliNonUsingSw : DalDispose
{


	private string strError = string.Empty;


	public DataTable getClientLevelnonusage(int lnEntireBranch, string lcBranchFilter, int lnEntireZone, string lcZoneFilter, int lnEntireRegion, string lcRegionFilter, int lnEntireDate, DateTime tdStartDate, DateTime tdEndDate, string tcOptionType)
	{
		DataTable lcTable = new DataTable();
		string lcModule = "Level Report";
		string lcOptionName = "Client Level Non Usage";
		int lnOptionNumber = 1812;
		// Only "O" selects the payment-stop option; any other value keeps the non-usage name and
		// number.
		if (tcOptionType == "O")
		{
			lcModule = "Level Report";
			lcOptionName = "Payment Stop Details";
			lnOptionNumber = 3064;
		}
		new dalLDClassLibrary(CurrUserObj).OptionHistory(lcModule, lcOptionName, lnOptionNumber, "D", "", "", 0, blnEntireoption: true, 1);
		try
		{
			using genfunction genfunction = new genfunction();
			// The dates reach only the payment-stop call; the branch, zone and region filters
			// reach only the non-usage call.
			lcTable = ((!(tcOptionType == "O")) ? genfunction.getClientLevelnonusage(1, lcLdclass, lnEntireBranch, lcBranchFilter, lnEntireRegion, lcRegionFilter, lnEntireZone, lcZoneFilter) : genfunction.getPaymentstopdetails(tdStartDate, tdEndDate, 1, lcLdclass));
			strError = lcLdclass.gcErrormessage;
			if (ErrorHelper.HasError(strError))
			{
				throw new Exception(strError);
			}
			return lcTable;
		}
		finally
		{
			// Runs whether the table is returned or the error is thrown.
			DBConnection.Kill(lcLdclass);
		}
	}
}
