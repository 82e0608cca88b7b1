/*
 * Returns one of six report tables, chosen by an exact match on the option name. All reports share
 * one ldclasslibrary, whose connection the constructor opens through DBConnection.Initconnection.
 * After the report call, gcErrormessage is checked and any error is rethrown as an exception.
 * DBConnection.Kill in finally closes the connection on every exit.
 */
using System;
using System.Data;
using genericfunctions;

namespace DAL;

public class DALLienFund : DalDispose
{
	private string strError = string.Empty;

	private Model.modUser CurrUser;

	private Ldcommon.ldclasslibrary objLd = new Ldcommon.ldclasslibrary();

	private string LogDetails = string.Empty;

	private int intOptionHistory = 0;

	public DALLienFund(Model.modUser User)
	{
		CurrUser = User;
		string connMessage = DBConnection.Initconnection(CurrUser, objLd, "");
	}

	public DataTable getLienFundTransfer(int lnEntireDate, DateTime ldStartDate, DateTime ldEndDate, string lcOptionName, int MissingPan, int tnAcrosssegment)
	{
		DataTable loReport = new DataTable();
		try
		{
			using genfunction genfunction = new genfunction();
			// An option name that matches none of these branches leaves loReport empty, and that
			// empty table is still returned.
			if (lcOptionName == "Clients Lien Statistics")
			{
				// Every date-range branch writes the range as dd/MM/yyyy values joined by " to ".
				LogDetails = "Trade Date:" + ldStartDate.ToString("dd/MM/yyyy") + " to " + ldEndDate.ToString("dd/MM/yyyy") + "";
				intOptionHistory = 1812;
				loReport = genfunction.getLiendetails(lnEntireDate, ldStartDate, ldEndDate, 1, objLd, 1, string.Empty, 1, string.Empty, 1, string.Empty);
			}
			else if (lcOptionName == "Clients Internal Trades")
			{
				LogDetails = "Trade Date:" + ldStartDate.ToString("dd/MM/yyyy") + " to " + ldEndDate.ToString("dd/MM/yyyy") + "";
				intOptionHistory = 1333;
				loReport = genfunction.getClientInternalTrades(ldStartDate, ldEndDate, objLd);
			}
			else if (lcOptionName == "Client POA HDFC Verification")
			{
				// This branch ignores both dates and only passes the fixed value 1 together with
				// the shared connection object.
				LogDetails = "Manage Clients POA";
				intOptionHistory = 3120;
				loReport = genfunction.Apdetailsverification(1, objLd);
			}
			else if (lcOptionName == "Trading Status Statistics")
			{
				LogDetails = "Trade Date:" + ldStartDate.ToString("dd/MM/yyyy") + " to " + ldEndDate.ToString("dd/MM/yyyy") + "";
				intOptionHistory = 1317;
				loReport = genfunction.TradingStatistics(ldStartDate, ldEndDate, 1, "0", string.Empty, objLd, tnAcrosssegment);
			}
			else if (lcOptionName == "Missing PAN Details")
			{
				LogDetails = "Trade Date:" + ldStartDate.ToString("dd/MM/yyyy") + " to " + ldEndDate.ToString("dd/MM/yyyy") + "";
				intOptionHistory = 1316;
				loReport = genfunction.MissingPan(ldStartDate, ldEndDate, 1, "0", string.Empty, objLd, MissingPan);
			}
			else if (lcOptionName == "DPID DOB Creation")
			{
				LogDetails = "Trade Date:" + ldStartDate.ToString("dd/MM/yyyy") + " to " + ldEndDate.ToString("dd/MM/yyyy") + "";
				intOptionHistory = 1847;
				loReport = genfunction.getClientDPIDCreation(ldStartDate, ldEndDate, objLd);
			}
			// HasError replaces strError through its out parameter with the text that is thrown.
			strError = objLd.gcErrormessage;
			if (ErrorHelper.HasError(strError, out strError))
			{
				throw new Exception(strError);
			}
			// The return value is fixed here, but the finally block still runs Kill before the
			// caller receives it.
			return loReport;
		}
		finally
		{
			DBConnection.Kill(objLd);
		}
	}
}
