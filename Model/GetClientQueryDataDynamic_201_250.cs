/*
 * Holds one slice of a per-client result: ClientCode plus fifty string slots. The class stores
 * values only, so nothing ties a slot to the column it is numbered for or checks that all fifty
 * were filled.
 */
namespace Model
{
    /// <summary>GetClientQueryDataDynamic_201_250: one client's row of the client query, columns 201 to 250 of the query's result as text, by position (v201 ... v250).</summary>
    public class GetClientQueryDataDynamic_201_250
    {
        /// <summary>
        /// ClientCode is the member shared by all the range classes and the only one without a
        /// number; it is kept as given and is null by default.
        /// </summary>
        public string ClientCode { get; set; }
        /// <summary>
        /// Every slot is a string, so numeric or date columns come through as text and need parsing
        /// before use; any slot left unassigned reads as null.
        /// </summary>
        public string v201 { get; set; }
        public string v202 { get; set; }
        public string v203 { get; set; }
        public string v204 { get; set; }
        public string v205 { get; set; }
        public string v206 { get; set; }
        public string v207 { get; set; }
        public string v208 { get; set; }
        public string v209 { get; set; }
        public string v210 { get; set; }
        public string v211 { get; set; }
        public string v212 { get; set; }
        public string v213 { get; set; }
        public string v214 { get; set; }
        public string v215 { get; set; }
        public string v216 { get; set; }
        public string v217 { get; set; }
        public string v218 { get; set; }
        public string v219 { get; set; }
        public string v220 { get; set; }
        public string v221 { get; set; }
        public string v222 { get; set; }
        public string v223 { get; set; }
        public string v224 { get; set; }
        public string v225 { get; set; }
        public string v226 { get; set; }
        public string v227 { get; set; }
        public string v228 { get; set; }
        public string v229 { get; set; }
        public string v230 { get; set; }
        public string v231 { get; set; }
        public string v232 { get; set; }
        public string v233 { get; set; }
        public string v234 { get; set; }
        public string v235 { get; set; }
        public string v236 { get; set; }
        public string v237 { get; set; }
        public string v238 { get; set; }
        public string v239 { get; set; }
        public string v240 { get; set; }
        public string v241 { get; set; }
        public string v242 { get; set; }
        public string v243 { get; set; }
        public string v244 { get; set; }
        public string v245 { get; set; }
        public string v246 { get; set; }
        public string v247 { get; set; }
        public string v248 { get; set; }
        public string v249 { get; set; }
        /// <summary>
        /// v250 ends this range; column 233, for example, lands in v233 here, and column 251
        /// continues in GetClientQueryDataDynamic_251_300.v251.
        /// </summary>
        public string v250 { get; set; }
    }
}
