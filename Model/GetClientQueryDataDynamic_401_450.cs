/*
 * Holds one slice of a per-client result: ClientCode plus fifty string slots. No member is
 * computed or validated, so the class does not guard against a slot holding a column other than
 * its number.
 */
namespace Model
{
    /// <summary>GetClientQueryDataDynamic_401_450: one client's row of the client query, columns 401 to 450 of the query's result as text, by position (v401 ... v450).</summary>
    public class GetClientQueryDataDynamic_401_450
    {
        /// <summary>
        /// ClientCode is the one member found in every range class and the only one not numbered;
        /// it is never checked and defaults to null.
        /// </summary>
        public string ClientCode { get; set; }
        /// <summary>
        /// Slots are strings whatever their column held, so numeric or date content must be
        /// converted before use, and a slot not assigned remains null.
        /// </summary>
        public string v401 { get; set; }
        public string v402 { get; set; }
        public string v403 { get; set; }
        public string v404 { get; set; }
        public string v405 { get; set; }
        public string v406 { get; set; }
        public string v407 { get; set; }
        public string v408 { get; set; }
        public string v409 { get; set; }
        public string v410 { get; set; }
        public string v411 { get; set; }
        public string v412 { get; set; }
        public string v413 { get; set; }
        public string v414 { get; set; }
        public string v415 { get; set; }
        public string v416 { get; set; }
        public string v417 { get; set; }
        public string v418 { get; set; }
        public string v419 { get; set; }
        public string v420 { get; set; }
        public string v421 { get; set; }
        public string v422 { get; set; }
        public string v423 { get; set; }
        public string v424 { get; set; }
        public string v425 { get; set; }
        public string v426 { get; set; }
        public string v427 { get; set; }
        public string v428 { get; set; }
        public string v429 { get; set; }
        public string v430 { get; set; }
        public string v431 { get; set; }
        public string v432 { get; set; }
        public string v433 { get; set; }
        public string v434 { get; set; }
        public string v435 { get; set; }
        public string v436 { get; set; }
        public string v437 { get; set; }
        public string v438 { get; set; }
        public string v439 { get; set; }
        public string v440 { get; set; }
        public string v441 { get; set; }
        public string v442 { get; set; }
        public string v443 { get; set; }
        public string v444 { get; set; }
        public string v445 { get; set; }
        public string v446 { get; set; }
        public string v447 { get; set; }
        public string v448 { get; set; }
        public string v449 { get; set; }
        /// <summary>
        /// v450 closes this range; column 419, for example, lands in v419 here, and column 451
        /// continues in GetClientQueryDataDynamic_451_500.v451.
        /// </summary>
        public string v450 { get; set; }
    }
}
