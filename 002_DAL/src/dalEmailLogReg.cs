/*
 * Builds the email register for a date range and the filters in modSMSDetailReportparam, on a
 * connection the constructor opens. It records an option-history entry before the report call and
 * checks gcErrormessage afterwards. Kill runs in finally.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DAL;

public class dalEmailLogReg : DalDispose
{
	private Microsoft.Practices.EnterpriseLibrary.Data.Database objLDDatabase;

	public Model.modUser CurrUserObj { get; set; }

	private string strError;

	private Ldcommon.ldclasslibrary objLd = null;

	public dalEmailLogReg(Model.modUser vCurrUserObj)
	{
		CurrUserObj = vCurrUserObj;
		objLDDatabase = DBHelper.GetDatabase(CurrUserObj);
		objLd = new Ldcommon.ldclasslibrary();
		string empty = DBConnection.Initconnection(vCurrUserObj, objLd, "");
	}

	public DataTable getEmailregister(Model.modSMSDetailReportparam param)
	{
		DataTable result = new DataTable();
		try
		{
			using commonregister.Register register = new commonregister.Register();
			new dalLDClassLibrary(CurrUserObj).OptionHistory("Client", "Email Register", 2683, "D", "", "", 0, blnEntireoption: true, 1);
			// A filter list travels only when its Int16-converted flag is 0; a nonzero flag sends
			// an empty string. cFirm is sent only when it differs from CurrUserObj.FirmNumber.
			result = register.getEmailregister(0, Convert.ToDateTime(param.FromDate), Convert.ToDateTime(param.ToDate), objLd, Convert.ToInt16(param.nEntireClient), (Convert.ToInt16(param.nEntireClient) != 0) ? string.Empty : param.cClients, Convert.ToInt16(param.nEntireBranch), (Convert.ToInt16(param.nEntireBranch) != 0) ? string.Empty : param.FilteredBranch, Convert.ToInt16(param.nEntireregion), (Convert.ToInt16(param.nEntireregion) != 0) ? string.Empty : param.cRegion, Convert.ToInt16(param.nEntirezone), (Convert.ToInt16(param.nEntirezone) != 0) ? string.Empty : param.cZone, (!(param.cFirm != CurrUserObj.FirmNumber)) ? string.Empty : param.cFirm);
			strError = objLd.gcErrormessage;
			if (ErrorHelper.HasError(strError))
			{
				throw new Exception(strError);
			}
			return result;
		}
		catch (Exception ex)
		{
			// Every exception from the try block lands here. When HasError accepts the message,
			// the text from its out parameter is rethrown. Otherwise the exception is dropped and
			// the method returns result below.
			if (ErrorHelper.HasError(ex.Message, out strError))
			{
				throw new Exception(strError);
			}
		}
		finally
		{
			DBConnection.Kill(objLd);
		}
		// Reached only after a swallowed exception. It returns the empty table or whatever the
		// report had assigned before the failure.
		return result;
	}
}
