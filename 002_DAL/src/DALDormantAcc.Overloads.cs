/*
 * Builds dormant, inactive or dormant-account tables for a date and day count, chosen by an option
 * text. The two "Marked" options also write the table to an XML file and hand its name back
 * through an out parameter. UpdateDormantAcc takes such a file name with a remark and returns the
 * save result. Both methods turn an error message left in lcLdclass into an exception and release
 * the connection in a finally block.
 */
using System;
using System.Data;
using genericfunctions;

namespace DAL;

public partial class DALDormantAcc : DalDispose
{


	private string strError = string.Empty;


	public DataTable getDormantaccountdetails(DateTime ldTranDate, int tnTotaldays, int tnIncludepreviousyear, string OptionType, out string tcDormantAccfile, bool tldormant, int tnIncludeInstclient)
	{
		DataTable dataTable = new DataTable();
		// Set first so it stays empty on the branch that writes no file.
		tcDormantAccfile = string.Empty;
		try
		{
			using dalvezo.rel rel = new dalvezo.rel();
			using genfunction genfunction = new genfunction();
			if (OptionType == "Marked Dormant Clients")
			{
				dataTable = rel.Clientmarkdormant(ldTranDate, lcLdclass, tnTotaldays, tldormant, tnIncludeInstclient);
				strError = lcLdclass.gcErrormessage;
				// The out form replaces strError with the message it yields, which becomes the
				// exception text.
				if (ErrorHelper.HasError(strError, out strError))
				{
					throw new Exception(strError);
				}
				// Each column is renamed only if present, so the returned table and the XML file
				// share the renamed headers.
				if (dataTable.Columns.Contains("Entity Code"))
				{
					dataTable.Columns["Entity Code"].ColumnName = "Party Code";
				}
				if (dataTable.Columns.Contains("Entity Status"))
				{
					dataTable.Columns["Entity Status"].ColumnName = "Client Status";
				}
				tcDormantAccfile = bllBase.getFileName();
				// The file receives the same table that is returned, under the name just
				// generated.
				XmlFileWriter.DataTableToXml(dataTable, tcDormantAccfile, true);
			}
			else if (OptionType == "Marked InActive Clients")
			{
				dataTable = genfunction.getIncomedtexprydetails(ldTranDate, 0, lcLdclass, 1, string.Empty, 1, string.Empty, 1, string.Empty, tnTotaldays, tnIncludepreviousyear);
				strError = lcLdclass.gcErrormessage;
				if (ErrorHelper.HasError(strError, out strError))
				{
					throw new Exception(strError);
				}
				tcDormantAccfile = bllBase.getFileName();
				// This branch writes the file as well but renames no columns.
				XmlFileWriter.DataTableToXml(dataTable, tcDormantAccfile, true);
			}
			else
			{
				// Any other option text lands here; the out file name stays empty.
				int tnEntirefirm = 1;
				string tcFilteredFirm = "AND L.sFirm = '0' ";
				new dalLDClassLibrary(CurrUserObj).OptionHistory("Level Report", tcFilteredFirm, 1543, "D", "", "", 0, blnEntireoption: true, 1);
				dataTable = genfunction.getDormantaccountdetails(ldTranDate, tnEntirefirm, lcLdclass, 1, string.Empty, 1, string.Empty, 1, string.Empty, tnTotaldays, tnIncludepreviousyear);
				strError = lcLdclass.gcErrormessage;
				if (ErrorHelper.HasError(strError, out strError))
				{
					throw new Exception(strError);
				}
			}
			return dataTable;
		}
		finally
		{
			DBConnection.Kill(lcLdclass);
		}
	}

	public string UpdateDormantAcc(string tcDormantAccfile, bool tldormant, string tcRemark)
	{
		string lcResult = string.Empty;
		try
		{
			using dalvezo.rel rel = new dalvezo.rel();
			// The returned string is passed on unchanged once lcLdclass reports no error.
			lcResult = rel.Clientmarkdormantsave(tcDormantAccfile, lcLdclass, tldormant, tcRemark);
			string lcError = lcLdclass.gcErrormessage;
			if (ErrorHelper.HasError(lcError))
			{
				throw new Exception(lcError);
			}
			return lcResult;
		}
		finally
		{
			// Released even when the save throws.
			DBConnection.Kill(lcLdclass);
		}
	}
}
