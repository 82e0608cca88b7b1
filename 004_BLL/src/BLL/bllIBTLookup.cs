using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
	/// <summary>
	/// IBT Lookup details - BLL Class
	/// </summary>
	public class bllIBTLookup : BllDisposable
	{
		#region Constructors

		public bllIBTLookup(modUser vCurrUserObj)
		{
			currUserobj = vCurrUserObj;
		}

		#endregion

		#region Fields

		public modUser currUserobj { get; set; }

		#endregion

		/// <summary>
		///IBT Lookup list retrieve from BLL method
		/// </summary>
		/// <returns>compressed list object</returns>
		public clsZipFile GetIBTLookup()
		{
			List<ScIBTLookup> lstIbtLookup;
			// Only the first table of the returned DataSet is read; any further tables are
			// ignored.
			DataSet dsIbtLookup = new dalIBTlookup(currUserobj).GetIBTLookup();
			lstIbtLookup = ConvertDataTableToIBTLookup(dsIbtLookup.Tables[0]);
			return Compressor.Execute(lstIbtLookup);
		}
		private List<ScIBTLookup> ConvertDataTableToIBTLookup(DataTable dInbuts)
		{
			List<ScIBTLookup> lstIBT = null;
			try
			{
				// Each row yields one item with all three columns mapped as strings, so an empty
				// table gives an empty list rather than null.
				lstIBT = (from rw in dInbuts.Rows.Cast<DataRow>()
						  select new ScIBTLookup()
						  {
							  ExchangeOperation = bllBase.String(rw["exchange_operation"], true),
							  ELTALIOTerminalID = BLLConverter.GetString(rw, "ELTALIOTerminalID"),
							  NROWNUMBER = BLLConverter.GetString(rw, "NROWNUMBER"),
						  }).ToList();
			}
			finally
			{
			}
			return lstIBT;
		}
		/// <summary>
		/// Update IBT details based on parameter and returns string object
		/// </summary>
		public string UpdateIBT(ScIBTLookup vIBT)
		{
			// The data layer's result string is passed back unchanged, with no error check here.
			string result = new dalIBTlookup(currUserobj).UpdateIBT(vIBT);
			return result;
		}
	}
}
