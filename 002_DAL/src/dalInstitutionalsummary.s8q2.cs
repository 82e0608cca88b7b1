// The fields dalInstitutionalsummary.7.cs reads under its own version's names, whose declaring
// file no copy holds: db and ObjLdCommon point at the built class's own database and session
// (objDatabase and dcLib in dalInstitutionalsummary.15.cs); errormsg is its working message field.
// dalInstitutionalsummary.2.cs names the same database and session oDatabase and oldclasslibrary.
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalInstitutionalsummary
    {
        private Database db { get => objDatabase; set => objDatabase = value; }
        private ldclasslibrary ObjLdCommon => dcLib;
        private string errormsg;
        private Database oDatabase { get => objDatabase; set => objDatabase = value; }
        private ldclasslibrary oldclasslibrary => dcLib;
    }
}
