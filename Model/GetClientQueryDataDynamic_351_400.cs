/*
 * Holds one slice of a per-client result: ClientCode plus fifty string slots. The class only
 * stores values, so it neither checks that a slot matches its numbered column nor that the slice
 * is complete.
 */
namespace Model
{
    /// <summary>GetClientQueryDataDynamic_351_400: one client's row of the client query, columns 351 to 400 of the query's result as text, by position (v351 ... v400).</summary>
    public class GetClientQueryDataDynamic_351_400
    {
        /// <summary>
        /// ClientCode is shared by every range class and is the single unnumbered member; it is
        /// taken as given and is null until assigned.
        /// </summary>
        public string ClientCode { get; set; }
        /// <summary>
        /// All slots are strings, so numbers and dates from the result arrive as text and must be
        /// parsed by the reader; any unassigned slot reads as null.
        /// </summary>
        public string v351 { get; set; }
        public string v352 { get; set; }
        public string v353 { get; set; }
        public string v354 { get; set; }
        public string v355 { get; set; }
        public string v356 { get; set; }
        public string v357 { get; set; }
        public string v358 { get; set; }
        public string v359 { get; set; }
        public string v360 { get; set; }
        public string v361 { get; set; }
        public string v362 { get; set; }
        public string v363 { get; set; }
        public string v364 { get; set; }
        public string v365 { get; set; }
        public string v366 { get; set; }
        public string v367 { get; set; }
        public string v368 { get; set; }
        public string v369 { get; set; }
        public string v370 { get; set; }
        public string v371 { get; set; }
        public string v372 { get; set; }
        public string v373 { get; set; }
        public string v374 { get; set; }
        public string v375 { get; set; }
        public string v376 { get; set; }
        public string v377 { get; set; }
        public string v378 { get; set; }
        public string v379 { get; set; }
        public string v380 { get; set; }
        public string v381 { get; set; }
        public string v382 { get; set; }
        public string v383 { get; set; }
        public string v384 { get; set; }
        public string v385 { get; set; }
        public string v386 { get; set; }
        public string v387 { get; set; }
        public string v388 { get; set; }
        public string v389 { get; set; }
        public string v390 { get; set; }
        public string v391 { get; set; }
        public string v392 { get; set; }
        public string v393 { get; set; }
        public string v394 { get; set; }
        public string v395 { get; set; }
        public string v396 { get; set; }
        public string v397 { get; set; }
        public string v398 { get; set; }
        public string v399 { get; set; }
        /// <summary>
        /// v400 ends this range; column 377, for example, lands in v377 here, while column 401 goes
        /// to GetClientQueryDataDynamic_401_450.v401.
        /// </summary>
        public string v400 { get; set; }
    }
}
