/*
 * Wraps a data-access object for audit general details, optionally scoping it to a company ID
 * passed at construction.
 */
using System.Data;
using DAL;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
		public DalAuditAcGeneralDtls DAL = new DalAuditAcGeneralDtls();
		public bllAuditAcGeneralDtls(string CompID)
        {
			DAL.CompID = CompID;
		}

		/// <summary>
		/// This constructor leaves the data-access object's CompID at its own default.
		/// </summary>
		public bllAuditAcGeneralDtls() { }

		private sealed partial class AuditGeneralRowMapper
		{
			public DataTable Table;

			public AuditGeneralRowMapper()
			{
			}
		}
    }
}
