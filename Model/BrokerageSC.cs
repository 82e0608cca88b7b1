/*
 * Holds four groups of four strings, prefixed J, D, E and T, each with exchange, book type, a
 * third value and a product description. In the E group the third member is named Zalrifenage
 * rather than following the prefix pattern.
 */
namespace Model
{
    public class BrokerageSC
    {
        public string Jexchange { get; set; }
        public string Jbookttype { get; set; }
        public string Jbrokerage { get; set; }
        public string Jproddesc { get; set; }
        public string Dexchange { get; set; }
        public string Dbookttype { get; set; }
        public string Dbrokerage { get; set; }
        public string Dproddesc { get; set; }
        public string Eexchange { get; set; }
        public string Ebookttype { get; set; }
        /// <summary>
        /// Zalrifenage sits in the E group's third slot, so code that walks the groups by prefix
        /// must name it explicitly.
        /// </summary>
        public string Zalrifenage { get; set; }
        public string Eproddesc { get; set; }
        public string Texchange { get; set; }
        public string Tbookttype { get; set; }
        public string Tbrokerage { get; set; }
        public string Tproddesc { get; set; }
    }
}
