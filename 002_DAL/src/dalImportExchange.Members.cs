// The older src/dalImportExchange.BenPoolTransactions.cs names three of dalImportExchange's fields by
// names that no file declares (lDatabase, ldLibrary, lcErrormsg); they are the fields that
// src/dalImportExchange.cs declares: the database DB, the session m_DALInitconnection and the
// message lcErrormessage. These three names point at those fields.
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalImportExchange
    {
        private Database lDatabase { get { return DB; } set { DB = value; } }
        private Ldcommon.ldclasslibrary ldLibrary { get { return m_DALInitconnection; } set { m_DALInitconnection = value; } }
        private string lcErrormsg { get { return lcErrormessage; } set { lcErrormessage = value; } }
    }
}
