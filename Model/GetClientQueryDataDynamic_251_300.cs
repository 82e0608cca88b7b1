/*
 * Holds one slice of a per-client result: ClientCode plus fifty string slots. No logic lives here,
 * so the class does not check that slots line up with columns or that any slot was set.
 */
namespace Model
{
    /// <summary>GetClientQueryDataDynamic_251_300: one client's row of the client query, columns 251 to 300 of the query's result as text, by position (v251 ... v300).</summary>
    public class GetClientQueryDataDynamic_251_300
    {
        /// <summary>
        /// ClientCode appears in every range class and is the only unnumbered member; it is neither
        /// validated nor defaulted beyond null.
        /// </summary>
        public string ClientCode { get; set; }
        /// <summary>
        /// Slots are plain strings whatever the source held, so a number or date must be parsed by
        /// the reader, and an unassigned slot stays null.
        /// </summary>
        public string v251 { get; set; }
        public string v252 { get; set; }
        public string v253 { get; set; }
        public string v254 { get; set; }
        public string v255 { get; set; }
        public string v256 { get; set; }
        public string v257 { get; set; }
        public string v258 { get; set; }
        public string v259 { get; set; }
        public string v260 { get; set; }
        public string v261 { get; set; }
        public string v262 { get; set; }
        public string v263 { get; set; }
        public string v264 { get; set; }
        public string v265 { get; set; }
        public string v266 { get; set; }
        public string v267 { get; set; }
        public string v268 { get; set; }
        public string v269 { get; set; }
        public string v270 { get; set; }
        public string v271 { get; set; }
        public string v272 { get; set; }
        public string v273 { get; set; }
        public string v274 { get; set; }
        public string v275 { get; set; }
        public string v276 { get; set; }
        public string v277 { get; set; }
        public string v278 { get; set; }
        public string v279 { get; set; }
        public string v280 { get; set; }
        public string v281 { get; set; }
        public string v282 { get; set; }
        public string v283 { get; set; }
        public string v284 { get; set; }
        public string v285 { get; set; }
        public string v286 { get; set; }
        public string v287 { get; set; }
        public string v288 { get; set; }
        public string v289 { get; set; }
        public string v290 { get; set; }
        public string v291 { get; set; }
        public string v292 { get; set; }
        public string v293 { get; set; }
        public string v294 { get; set; }
        public string v295 { get; set; }
        public string v296 { get; set; }
        public string v297 { get; set; }
        public string v298 { get; set; }
        public string v299 { get; set; }
        /// <summary>
        /// v300 closes this range; column 260, for example, lands in v260 here, while column 301
        /// goes to GetClientQueryDataDynamic_301_350.v301.
        /// </summary>
        public string v300 { get; set; }
    }
}
