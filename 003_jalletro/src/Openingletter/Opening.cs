using System;
using System.Data;
using Ldcommon;

namespace Openingletter
{
    /// <summary>
    /// The account-opening letter library DAL runs (letters, client lists, closed segments, client
    /// passwords): no file holds it, so each job hands its values to the database procedure of its
    /// own name through the session (ldclasslibrary.Ld_Procedure) and gives back the rows it
    /// answers. The status is left in gcErrormessage.
    /// </summary>
    public class Opening
    {
        /// <summary>
        /// The letters' tables of the clients opened between the two dates (the client rows first,
        /// as the callers read them by place); the digital-book rows come back as the table after
        /// them.
        /// </summary>
        public DataSet Openingletter(int tnAngleselection, DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon,
            string tcJobexchange, string tcJobbooktypecode, string tcDelexchange, string tcDelbooktypecode, string tcFutjobexchange,
            string tcFutjobbooktypecode, string tcClientfilter, string tcClientnamestartfilter, string tcClientnameendfilter,
            out DataTable tblDigibook, string tcFilepath)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Openingletter", new string[0], "tnAngleselection", tnAngleselection,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcJobexchange", tcJobexchange, "tcJobbooktypecode", tcJobbooktypecode,
                "tcDelexchange", tcDelexchange, "tcDelbooktypecode", tcDelbooktypecode, "tcFutjobexchange", tcFutjobexchange,
                "tcFutjobbooktypecode", tcFutjobbooktypecode, "tcClientfilter", tcClientfilter,
                "tcClientnamestartfilter", tcClientnamestartfilter, "tcClientnameendfilter", tcClientnameendfilter, "tcFilepath", tcFilepath);
            tblDigibook = ldclasslibrary.Ld_Table(loResult, 6);
            return loResult;
        }

        /// <summary>The clients opened between the two dates.</summary>
        public DataTable getClientlisttable(int tnAngleselection, ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate)
        {
            return loLdcommon.Ld_Procedure("getClientlisttable", new string[0], "tnAngleselection", tnAngleselection,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate).Tables[0].Copy();
        }

        /// <summary>The clients whose segments (or accounts) were closed in the period.</summary>
        public DataTable getClosingclients(ldclasslibrary loLdcommon, int tnEntireclient, string tcClientfilter, string tcStartclient,
            string tcEndclient, int tnEntiredate, DateTime tdStartclosedt, DateTime tdEndclosedt, string tcExchfilter, string tcSegmentfilter,
            bool tbAcclosure)
        {
            return loLdcommon.Ld_Procedure("getClosingclients", new string[0], "tnEntireclient", tnEntireclient, "tcClientfilter", tcClientfilter,
                "tcStartclient", tcStartclient, "tcEndclient", tcEndclient, "tnEntiredate", tnEntiredate, "tdStartclosedt", tdStartclosedt,
                "tdEndclosedt", tdEndclosedt, "tcExchfilter", tcExchfilter, "tcSegmentfilter", tcSegmentfilter, "tbAcclosure", tbAcclosure).Tables[0].Copy();
        }

        /// <summary>The clients' generated (or reset) passwords, by the rules given.</summary>
        public DataTable generateclientpassword(ldclasslibrary loLdcommon, int tnEntireclient, string tcStartclient, string tcEndclient,
            int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnResetpwd, int tnClicodeaspwd, string tcClicodeselection,
            int tnPwdlength, int tnLowercasechar, int tnNumericchar, int tnUppercasechar, int tnSpecialchar, string tcClientcodefilter)
        {
            return loLdcommon.Ld_Procedure("generateclientpassword", new string[0], "tnEntireclient", tnEntireclient,
                "tcStartclient", tcStartclient, "tcEndclient", tcEndclient, "tnTimeselection", tnTimeselection, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnResetpwd", tnResetpwd, "tnClicodeaspwd", tnClicodeaspwd, "tcClicodeselection", tcClicodeselection,
                "tnPwdlength", tnPwdlength, "tnLowercasechar", tnLowercasechar, "tnNumericchar", tnNumericchar,
                "tnUppercasechar", tnUppercasechar, "tnSpecialchar", tnSpecialchar, "tcClientcodefilter", tcClientcodefilter).Tables[0].Copy();
        }
    }
}
