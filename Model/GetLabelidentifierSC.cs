/*
 * Holds a client type code and four identifier strings, plus a label's number (int), identifier
 * and data type.
 */
namespace Model
{
    public class GetLabelidentifierSC
    {
        public string Cclienttypecode { get; set; }
        public string Cidentifier1 { get; set; }
        public string Cidentifier2 { get; set; }
        public string Cidentifier3 { get; set; }
        public string Cidentifier4 { get; set; }
        /// <summary>
        /// Nlabelnumber is an int defaulting to 0, while Labeldatatype is free text.
        /// </summary>
        public int Nlabelnumber { get; set; }
        public string Labelidentifier { get; set; }
        public string Labeldatatype { get; set; }
    }
}
