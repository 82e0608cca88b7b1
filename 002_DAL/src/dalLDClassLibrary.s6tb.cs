using System.Data;

namespace DAL
{
    /// <summary>
    /// The sample file lookups the import screens call, written as the members beside them in
    /// dalLDClassLibrary.Members.cs: the procedure under the member's own name, the caller's value
    /// as its parameter.
    /// </summary>
    public partial class dalLDClassLibrary
    {
        /// <summary>The fields of the sample file kept under the name given.</summary>
        public DataTable getSampleFileFields(string tcSamplename)
        {
            return ProcedureTable("getSampleFileFields", "tcSamplename", tcSamplename);
        }

        /// <summary>The sample file types kept for the exchanges given.</summary>
        public DataTable getSampleFileType(string tcExchanges)
        {
            return ProcedureTable("getSampleFileType", "tcExchanges", tcExchanges);
        }
    }
}
