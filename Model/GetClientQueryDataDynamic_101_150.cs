/*
 * Holds one slice of a per-client result: ClientCode plus fifty string slots. The class has no
 * logic linking a slot to a column list, so nothing here checks that a slot received the column it
 * is numbered for.
 */
namespace Model
{
    /// <summary>GetClientQueryDataDynamic_101_150: one client's row of the client query, columns 101 to 150 of the query's result as text, by position (v101 ... v150).</summary>
    public class GetClientQueryDataDynamic_101_150
    {
        /// <summary>
        /// ClientCode is the one member that every range class shares; it is stored unchecked and
        /// is null until set.
        /// </summary>
        public string ClientCode { get; set; }
        /// <summary>
        /// Every slot is a string, whatever the source column held, so numbers and dates arrive as
        /// text and must be parsed before use; an unset slot is null.
        /// </summary>
        public string v101 { get; set; }
        public string v102 { get; set; }
        public string v103 { get; set; }
        public string v104 { get; set; }
        public string v105 { get; set; }
        public string v106 { get; set; }
        public string v107 { get; set; }
        public string v108 { get; set; }
        public string v109 { get; set; }
        public string v110 { get; set; }
        public string v111 { get; set; }
        public string v112 { get; set; }
        public string v113 { get; set; }
        public string v114 { get; set; }
        public string v115 { get; set; }
        public string v116 { get; set; }
        public string v117 { get; set; }
        public string v118 { get; set; }
        public string v119 { get; set; }
        public string v120 { get; set; }
        public string v121 { get; set; }
        public string v122 { get; set; }
        public string v123 { get; set; }
        public string v124 { get; set; }
        public string v125 { get; set; }
        public string v126 { get; set; }
        public string v127 { get; set; }
        public string v128 { get; set; }
        public string v129 { get; set; }
        public string v130 { get; set; }
        public string v131 { get; set; }
        public string v132 { get; set; }
        public string v133 { get; set; }
        public string v134 { get; set; }
        public string v135 { get; set; }
        public string v136 { get; set; }
        public string v137 { get; set; }
        public string v138 { get; set; }
        public string v139 { get; set; }
        public string v140 { get; set; }
        public string v141 { get; set; }
        public string v142 { get; set; }
        public string v143 { get; set; }
        public string v144 { get; set; }
        public string v145 { get; set; }
        public string v146 { get; set; }
        public string v147 { get; set; }
        public string v148 { get; set; }
        public string v149 { get; set; }
        /// <summary>
        /// v150 ends this range; for example, column 125 of a result lands in v125 here, while
        /// column 151 goes to GetClientQueryDataDynamic_151_200.v151.
        /// </summary>
        public string v150 { get; set; }
    }
}
