/*
 * Holds one slice of a per-client result: ClientCode plus fifty string slots. No member is
 * computed or validated, so a slot keeps whatever text it was given, even if it came from a
 * different column than its number implies.
 */
namespace Model
{
    /// <summary>GetClientQueryDataDynamic_151_200: one client's row of the client query, columns 151 to 200 of the query's result as text, by position (v151 ... v200).</summary>
    public class GetClientQueryDataDynamic_151_200
    {
        /// <summary>
        /// ClientCode repeats in each range class and is the only member that is not numbered; it
        /// defaults to null and is never checked for being set.
        /// </summary>
        public string ClientCode { get; set; }
        /// <summary>
        /// Slots are typed string regardless of the source data, so numeric or date content must be
        /// converted by the reader, and a slot that was never assigned stays null.
        /// </summary>
        public string v151 { get; set; }
        public string v152 { get; set; }
        public string v153 { get; set; }
        public string v154 { get; set; }
        public string v155 { get; set; }
        public string v156 { get; set; }
        public string v157 { get; set; }
        public string v158 { get; set; }
        public string v159 { get; set; }
        public string v160 { get; set; }
        public string v161 { get; set; }
        public string v162 { get; set; }
        public string v163 { get; set; }
        public string v164 { get; set; }
        public string v165 { get; set; }
        public string v166 { get; set; }
        public string v167 { get; set; }
        public string v168 { get; set; }
        public string v169 { get; set; }
        public string v170 { get; set; }
        public string v171 { get; set; }
        public string v172 { get; set; }
        public string v173 { get; set; }
        public string v174 { get; set; }
        public string v175 { get; set; }
        public string v176 { get; set; }
        public string v177 { get; set; }
        public string v178 { get; set; }
        public string v179 { get; set; }
        public string v180 { get; set; }
        public string v181 { get; set; }
        public string v182 { get; set; }
        public string v183 { get; set; }
        public string v184 { get; set; }
        public string v185 { get; set; }
        public string v186 { get; set; }
        public string v187 { get; set; }
        public string v188 { get; set; }
        public string v189 { get; set; }
        public string v190 { get; set; }
        public string v191 { get; set; }
        public string v192 { get; set; }
        public string v193 { get; set; }
        public string v194 { get; set; }
        public string v195 { get; set; }
        public string v196 { get; set; }
        public string v197 { get; set; }
        public string v198 { get; set; }
        public string v199 { get; set; }
        /// <summary>
        /// v200 closes this range; column 180, for example, lands in v180 here, and column 201
        /// continues in GetClientQueryDataDynamic_201_250.v201.
        /// </summary>
        public string v200 { get; set; }
    }
}
