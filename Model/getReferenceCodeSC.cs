/*
 * Holds reference and referred codes and names as strings, plus two property names as text.
 */
namespace Model
{
    public class getReferenceCodeSC
    {
        public string ReferredCode { get; set; }
        public string ReferredName { get; set; }
        public string CReferenceCode { get; set; }
        /// <summary>
        /// Only CReferenceCode and CReferenceName have constants here; ReferredCode and
        /// ReferredName have none.
        /// </summary>
        public static class DataPropertyName
        {
            public const string CReferenceCode = "CReferenceCode";
            public const string CReferenceName = "CReferenceName";
        }
        public string CReferenceName { get; set; }
    }
}
