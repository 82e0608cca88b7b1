using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Diagnostics;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
	/// <summary>
	/// Data access for cheque-return memos. The constructor opens the connection held in
	/// chqRet, and each of the three data methods kills it in its finally block.
	/// </summary>
	public partial class dalChqRetDetails : DalDispose
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Model.modUser _CurruserObj;
		string _errormsg;





        //Public Properties











		/// <summary>
		/// Maps null to DBNull.Value so the provider binds a SQL NULL.
		/// </summary>
		private static object DbValue(object value)
		{
			return value ?? DBNull.Value;
		}

	}
}
