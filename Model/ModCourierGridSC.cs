/*
 * Carries one row of courier data in which every field, DeleteFlag included, is a string.
 */
using System;

namespace Model
{
    /// <summary>ModCourierGridSC: the values DAL and BLL set and read on it.</summary>
    public class ModCourierGridSC
    {
        public string DeleteFlag { get; set; }
        public string CCOURIERCODE { get; set; }
        /// <summary>
        /// NDOCUMENTNUMBER and DCOURIERDATE are strings, so no number or date parsing happens on
        /// assignment and any text, including an empty one, is kept as given.
        /// </summary>
        public string NDOCUMENTNUMBER { get; set; }
        public string DCOURIERDATE { get; set; }
        public string OOWNCODE { get; set; }
        public string CDOCUMENTCONTENTS { get; set; }
        public string CCOURIERSTATUS { get; set; }
        public string CSMSMESSAGE { get; set; }
        public string CPICKUPPERSON { get; set; }
        public string CPICKUPMOBILENUMBER { get; set; }
    }
}
