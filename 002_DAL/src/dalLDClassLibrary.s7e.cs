using System.Data;

namespace DAL
{
    /// <summary>
    /// Call forms of dalLDClassLibrary members that BLL callers use and no piece holds; each hands
    /// on to the written member.
    /// </summary>
    public partial class dalLDClassLibrary
    {
        /// <summary>
        /// The six-argument form bllMarginStatus calls: no exchange code or operation, as the
        /// eight-argument callers pass when they want every exchange.
        /// </summary>
        public DataTable getExchangeparameter(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, string tcBackend, string tcDbfalias)
        {
            return getExchangeparameter(tnAngleselection, tnDatasessionid, tcMainstring, tcSubstring, tcBackend, tcDbfalias, "", "");
        }
    }
}
