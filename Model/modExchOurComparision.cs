/*
 * Holds one row of turnover comparison figures for a transaction date. There are fifteen numbered
 * groups of three values, then "other" and total groups. All figures are nullable doubles, so null
 * stays distinct from zero, and no figure is computed here.
 */
namespace Model
{
    public class modExchOurComparision
    {
        public string DateofTran { get; set; }
        /// <summary>
        /// Each index n has ExchOurTurn n, ExchTurn n and ExchOurPer n; nothing here derives the
        /// third value from the first two.
        /// </summary>
        public double? ExchOurTurn1 { get; set; }
        public double? ExchTurn1 { get; set; }
        public double? ExchOurPer1 { get; set; }
        public double? ExchOurTurn2 { get; set; }
        public double? ExchTurn2 { get; set; }
        public double? ExchOurPer2 { get; set; }
        public double? ExchOurTurn3 { get; set; }
        public double? ExchTurn3 { get; set; }
        public double? ExchOurPer3 { get; set; }
        public double? ExchOurTurn4 { get; set; }
        public double? ExchTurn4 { get; set; }
        public double? ExchOurPer4 { get; set; }
        public double? ExchOurTurn5 { get; set; }
        public double? ExchTurn5 { get; set; }
        public double? ExchOurPer5 { get; set; }
        public double? ExchOurTurn6 { get; set; }
        public double? ExchTurn6 { get; set; }
        public double? ExchOurPer6 { get; set; }
        public double? ExchOurTurn7 { get; set; }
        public double? ExchTurn7 { get; set; }
        public double? ExchOurPer7 { get; set; }
        public double? ExchOurTurn8 { get; set; }
        public double? ExchTurn8 { get; set; }
        public double? ExchOurPer8 { get; set; }
        public double? ExchOurTurn9 { get; set; }
        public double? ExchTurn9 { get; set; }
        public double? ExchOurPer9 { get; set; }
        public double? ExchOurTurn10 { get; set; }
        public double? ExchTurn10 { get; set; }
        public double? ExchOurPer10 { get; set; }
        public double? ExchOurTurn11 { get; set; }
        public double? ExchTurn11 { get; set; }
        public double? ExchOurPer11 { get; set; }
        public double? ExchOurTurn12 { get; set; }
        public double? ExchTurn12 { get; set; }
        public double? ExchOurPer12 { get; set; }
        public double? ExchOurTurn13 { get; set; }
        public double? ExchTurn13 { get; set; }
        public double? ExchOurPer13 { get; set; }
        public double? ExchOurTurn14 { get; set; }
        public double? ExchTurn14 { get; set; }
        public double? ExchOurPer14 { get; set; }
        public double? ExchOurTurn15 { get; set; }
        public double? ExchTurn15 { get; set; }
        public double? ExchOurPer15 { get; set; }
        /// <summary>
        /// The Oth and Tot values are stored on their own; nothing adds the numbered groups to
        /// produce them.
        /// </summary>
        public double? ExchOurTurnOth { get; set; }
        public double? ExchTurnOth { get; set; }
        public double? ExchOurTurnTot { get; set; }
        public double? ExchTurnTot { get; set; }
        /// <summary>
        /// TotPer and the percent fields below are independent nullable values that the caller must
        /// fill consistently.
        /// </summary>
        public double? TotPer { get; set; }
        public double? ourExchPerOth { get; set; }
        public double? ExOthPerCent { get; set; }
        public double? OurExpercent { get; set; }
        public double? ExchPerTot { get; set; }
    }
}
