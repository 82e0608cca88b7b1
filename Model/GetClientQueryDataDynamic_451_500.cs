/*
 * Holds one slice of a per-client result: ClientCode plus fifty string slots. It carries data
 * only, with no check that the slots match their numbered columns or that any were filled.
 */
namespace Model
{
    /// <summary>GetClientQueryDataDynamic_451_500: one client's row of the client query, columns 451 to 500 of the query's result as text, by position (v451 ... v500).</summary>
    public class GetClientQueryDataDynamic_451_500
    {
        /// <summary>
        /// ClientCode recurs in each range class as the sole unnumbered member; it is stored
        /// exactly as set and is null by default.
        /// </summary>
        public string ClientCode { get; set; }
        /// <summary>
        /// Every slot is a string, so numbers and dates from the result must be parsed by whoever
        /// reads them; a slot left unassigned is null.
        /// </summary>
        public string v451 { get; set; }
        public string v452 { get; set; }
        public string v453 { get; set; }
        public string v454 { get; set; }
        public string v455 { get; set; }
        public string v456 { get; set; }
        public string v457 { get; set; }
        public string v458 { get; set; }
        public string v459 { get; set; }
        public string v460 { get; set; }
        public string v461 { get; set; }
        public string v462 { get; set; }
        public string v463 { get; set; }
        public string v464 { get; set; }
        public string v465 { get; set; }
        public string v466 { get; set; }
        public string v467 { get; set; }
        public string v468 { get; set; }
        public string v469 { get; set; }
        public string v470 { get; set; }
        public string v471 { get; set; }
        public string v472 { get; set; }
        public string v473 { get; set; }
        public string v474 { get; set; }
        public string v475 { get; set; }
        public string v476 { get; set; }
        public string v477 { get; set; }
        public string v478 { get; set; }
        public string v479 { get; set; }
        public string v480 { get; set; }
        public string v481 { get; set; }
        public string v482 { get; set; }
        public string v483 { get; set; }
        public string v484 { get; set; }
        public string v485 { get; set; }
        public string v486 { get; set; }
        public string v487 { get; set; }
        public string v488 { get; set; }
        public string v489 { get; set; }
        public string v490 { get; set; }
        public string v491 { get; set; }
        public string v492 { get; set; }
        public string v493 { get; set; }
        public string v494 { get; set; }
        public string v495 { get; set; }
        public string v496 { get; set; }
        public string v497 { get; set; }
        public string v498 { get; set; }
        public string v499 { get; set; }
        /// <summary>
        /// v500 ends this range; column 475 of a result, for example, lands in v475 here.
        /// </summary>
        public string v500 { get; set; }
    }
}
