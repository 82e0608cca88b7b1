using System.Data;
using Ldcommon;

namespace DAL
{
    /// <summary>
    /// The firm library dalAppendInformation creates a firm through, which no file holds: it hands
    /// the firm's values to the database procedure of its own name through the session
    /// (ldclasslibrary.Ld_Procedure), which leaves its status in gcErrormessage.
    /// </summary>
    public class Firmdetails
    {
        public bool CreateFirm(ldclasslibrary loLdcommon, string CFIRMCODE, string CFIRMNAME, string CUSERFIRMCODE, string CADDRESS1,
            string CADDRESS2, string CADDRESS3, string CBACKUPREMINDER, string CSTARTFY, string CENDFY,
            string CCONNECTION, string CDATASOURCENAME, string CDATASTORE, string CSHORTNAME, string CCORRADDRESS1,
            string CCORRADDRESS2, string CCORRADDRESS3, int NCOMMODITY, string CEMAILID, string CFAXNUMBER,
            string CTELENUMBER, string CCOMPLIANCEOFFICER, string CCOMPLIANCEEMAILID, string CCOMPLIANCECONTACT)
        {
            loLdcommon.Ld_Procedure("CreateFirm", new string[0], "CFIRMCODE", CFIRMCODE, "CFIRMNAME", CFIRMNAME,
                "CUSERFIRMCODE", CUSERFIRMCODE, "CADDRESS1", CADDRESS1, "CADDRESS2", CADDRESS2, "CADDRESS3", CADDRESS3,
                "CBACKUPREMINDER", CBACKUPREMINDER, "CSTARTFY", CSTARTFY, "CENDFY", CENDFY, "CCONNECTION", CCONNECTION,
                "CDATASOURCENAME", CDATASOURCENAME, "CDATASTORE", CDATASTORE, "CSHORTNAME", CSHORTNAME,
                "CCORRADDRESS1", CCORRADDRESS1, "CCORRADDRESS2", CCORRADDRESS2, "CCORRADDRESS3", CCORRADDRESS3,
                "NCOMMODITY", NCOMMODITY, "CEMAILID", CEMAILID, "CFAXNUMBER", CFAXNUMBER, "CTELENUMBER", CTELENUMBER,
                "CCOMPLIANCEOFFICER", CCOMPLIANCEOFFICER, "CCOMPLIANCEEMAILID", CCOMPLIANCEEMAILID, "CCOMPLIANCECONTACT", CCOMPLIANCECONTACT);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }
    }
}
