using System;
using System.Data;
using System.IO;
using Ldcommon;

namespace ClientQuery
{
    /// <summary>
    /// The client query library, which no file holds: each job hands its values to the database
    /// procedure of its own name through the session (ldclasslibrary.Ld_Procedure) and gives back
    /// the rows it answers; the status is left in the session's gcErrormessage. The list of fields
    /// the user chose goes in as the XML text of its table.
    /// </summary>
    public class clsClientQuery : IDisposable
    {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable getClientQuery(string tcCountryname, ldclasslibrary loLdcommon)
        {
            return loLdcommon.Ld_Procedure("getClientQuery", new string[0], "tcCountryname", tcCountryname).Tables[0].Copy();
        }

        public DataTable getQueryDetails(DataTable toListtable, int tnChkbranch, string tcBranchcode, int tnChkclientcode,
            string tcFromclient, string tcToclient, string tcFirmnumber, ldclasslibrary loLdcommon, int tnEntireZone,
            string tcZonefilter, int tnEntireregion, string tcRegionfilter, string tcImportclientlist, int tnEntireDate,
            DateTime tdStartDate, DateTime tdEndDate, int tnEntirefamily, string tcStartfamilycode, string tcEndFamilycode)
        {
            return loLdcommon.Ld_Procedure("getQueryDetails", new string[0], "tcListxml", Xmltext(toListtable),
                "tnChkbranch", tnChkbranch, "tcBranchcode", tcBranchcode, "tnChkclientcode", tnChkclientcode,
                "tcFromclient", tcFromclient, "tcToclient", tcToclient, "tcFirmnumber", tcFirmnumber,
                "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tcImportclientlist", tcImportclientlist, "tnEntireDate", tnEntireDate,
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tnEntirefamily", tnEntirefamily,
                "tcStartfamilycode", tcStartfamilycode, "tcEndFamilycode", tcEndFamilycode).Tables[0].Copy();
        }

        private static string Xmltext(DataTable toTable)
        {
            if (toTable == null)
                return null;
            if (string.IsNullOrEmpty(toTable.TableName))
                toTable.TableName = "Fields";
            using (StringWriter loWriter = new StringWriter())
            {
                toTable.WriteXml(loWriter);
                return loWriter.ToString();
            }
        }
    }
}
