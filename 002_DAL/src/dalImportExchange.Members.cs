// src/dalImportExchange.SettleMastExposureMargin.cs names three of dalImportExchange's fields by obfuscated names that no file
// declares; its older and newer siblings (dalImportExchange.IlliquidNavImportOtherVersion.cs beside .5.2.cs) show they are the fields
// that src/dalImportExchange.cs declares: the database DB, the session m_DALInitconnection and the
// message lcErrormessage. These three names point at those fields, and so do the names the older
// src/dalImportExchange.BenPoolTransactions.cs gives them (lDatabase, ldLibrary, lcErrormsg), which no file declares.
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalImportExchange
    {
        private Database c4a0177da92d6da3df93c3550f5ceb15f { get { return DB; } set { DB = value; } }
        private Database lDatabase { get { return DB; } set { DB = value; } }
        private Ldcommon.ldclasslibrary ldLibrary { get { return m_DALInitconnection; } set { m_DALInitconnection = value; } }
        private string lcErrormsg { get { return lcErrormessage; } set { lcErrormessage = value; } }
    }
}
