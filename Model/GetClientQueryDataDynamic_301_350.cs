/*
 * Holds one slice of a per-client result: ClientCode plus fifty string slots. Nothing in the class
 * links a slot to its source column or checks what it holds, so alignment depends entirely on
 * whatever assigns the slots.
 */
namespace Model
{
    /// <summary>GetClientQueryDataDynamic_301_350: one client's row of the client query, columns 301 to 350 of the query's result as text, by position (v301 ... v350).</summary>
    public class GetClientQueryDataDynamic_301_350
    {
        /// <summary>
        /// ClientCode is the member repeated across the range classes and the only one without a
        /// number; it is stored unchecked and starts as null.
        /// </summary>
        public string ClientCode { get; set; }
        /// <summary>
        /// Each slot is a string regardless of the column's own type, so numeric and date values
        /// must be parsed before use; a slot never assigned is null.
        /// </summary>
        public string v301 { get; set; }
        public string v302 { get; set; }
        public string v303 { get; set; }
        public string v304 { get; set; }
        public string v305 { get; set; }
        public string v306 { get; set; }
        public string v307 { get; set; }
        public string v308 { get; set; }
        public string v309 { get; set; }
        public string v310 { get; set; }
        public string v311 { get; set; }
        public string v312 { get; set; }
        public string v313 { get; set; }
        public string v314 { get; set; }
        public string v315 { get; set; }
        public string v316 { get; set; }
        public string v317 { get; set; }
        public string v318 { get; set; }
        public string v319 { get; set; }
        public string v320 { get; set; }
        public string v321 { get; set; }
        public string v322 { get; set; }
        public string v323 { get; set; }
        public string v324 { get; set; }
        public string v325 { get; set; }
        public string v326 { get; set; }
        public string v327 { get; set; }
        public string v328 { get; set; }
        public string v329 { get; set; }
        public string v330 { get; set; }
        public string v331 { get; set; }
        public string v332 { get; set; }
        public string v333 { get; set; }
        public string v334 { get; set; }
        public string v335 { get; set; }
        public string v336 { get; set; }
        public string v337 { get; set; }
        public string v338 { get; set; }
        public string v339 { get; set; }
        public string v340 { get; set; }
        public string v341 { get; set; }
        public string v342 { get; set; }
        public string v343 { get; set; }
        public string v344 { get; set; }
        public string v345 { get; set; }
        public string v346 { get; set; }
        public string v347 { get; set; }
        public string v348 { get; set; }
        public string v349 { get; set; }
        /// <summary>
        /// v350 is the last slot here; column 342, for example, lands in v342, and column 351
        /// continues in GetClientQueryDataDynamic_351_400.v351.
        /// </summary>
        public string v350 { get; set; }
    }
}
