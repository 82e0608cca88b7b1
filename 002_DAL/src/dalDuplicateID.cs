/*
 * Records an option-history entry and then returns the duplicate-ID report built on a connection
 * opened in the constructor. Any error left in gcErrormessage becomes an exception, trimmed when
 * p_OutputType is "Y". Kill closes the connection on every exit.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DAL;

public class dalDuplicateID : DalDispose
{
	private Model.modUser CurrUserObj;

	private string strError;

	private Ldcommon.ldclasslibrary objLd = null;

	public dalDuplicateID(Model.modUser vCurrUserObj)
	{
		objLd = new Ldcommon.ldclasslibrary();
		CurrUserObj = vCurrUserObj;
		string empty = DBConnection.Initconnection(CurrUserObj, objLd, "");
	}

	public DataTable GetDuplicateID(int tnAngleselection, int lnentireBranch, string lcBranchcode, int lnentireFamily, string lcfamily, string p_OutputType)
	{
		DataTable result = null;
		try
		{
			using duplicatedetails.duplicate duplicate = new duplicatedetails.duplicate();
			new dalLDClassLibrary(CurrUserObj).OptionHistory("Level Report", "Duplicate ID", 1356, "D", "", "", 0, blnEntireoption: true, 1);
			result = duplicate.getDuplicateid(tnAngleselection, lnentireBranch, lcBranchcode, lnentireFamily, lcfamily, objLd);
			strError = objLd.gcErrormessage;
			if (ErrorHelper.HasError(strError))
			{
				// Only "Y" drops the first three characters of the message. Every other value,
				// null included, throws the full text.
				if (!(p_OutputType == "Y"))
				{
					throw new Exception(strError);
				}
				throw new Exception(strError.Substring(3));
			}
			return result;
		}
		finally
		{
			DBConnection.Kill(objLd);
		}
	}
}
