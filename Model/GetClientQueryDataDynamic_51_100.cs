/*
 * Holds one record as fifty-one text values: ClientCode plus v51 through v100. All are
 * auto-properties with no logic. Every value is a string, so a number or date in any slot arrives
 * and leaves as text, and whoever reads it must parse it. Nothing is validated or defaulted, so an
 * unset slot stays null and every reader must allow for null.
 */
namespace Model
{
    /// <summary>GetClientQueryDataDynamic_51_100: one client's row of the client query, columns 51 to 100 of the query's result as text, by position (v51 ... v100).</summary>
    public class GetClientQueryDataDynamic_51_100
    {
        /// <summary>
        /// ClientCode is the one property outside the numbered sequence.
        /// </summary>
        public string ClientCode { get; set; }
        /// <summary>
        /// The numbering starts at 51, not 1. Position 51 maps to v51 and position 100 to v100,
        /// giving fifty slots with no gap. Code that builds a property name from an index must stay
        /// within 51 to 100.
        /// </summary>
        public string v51 { get; set; }
        public string v52 { get; set; }
        public string v53 { get; set; }
        public string v54 { get; set; }
        public string v55 { get; set; }
        public string v56 { get; set; }
        public string v57 { get; set; }
        public string v58 { get; set; }
        public string v59 { get; set; }
        public string v60 { get; set; }
        public string v61 { get; set; }
        public string v62 { get; set; }
        public string v63 { get; set; }
        public string v64 { get; set; }
        public string v65 { get; set; }
        public string v66 { get; set; }
        public string v67 { get; set; }
        public string v68 { get; set; }
        public string v69 { get; set; }
        public string v70 { get; set; }
        public string v71 { get; set; }
        public string v72 { get; set; }
        public string v73 { get; set; }
        public string v74 { get; set; }
        public string v75 { get; set; }
        public string v76 { get; set; }
        public string v77 { get; set; }
        public string v78 { get; set; }
        public string v79 { get; set; }
        public string v80 { get; set; }
        public string v81 { get; set; }
        public string v82 { get; set; }
        public string v83 { get; set; }
        public string v84 { get; set; }
        public string v85 { get; set; }
        public string v86 { get; set; }
        public string v87 { get; set; }
        public string v88 { get; set; }
        public string v89 { get; set; }
        public string v90 { get; set; }
        public string v91 { get; set; }
        public string v92 { get; set; }
        public string v93 { get; set; }
        public string v94 { get; set; }
        public string v95 { get; set; }
        public string v96 { get; set; }
        public string v97 { get; set; }
        public string v98 { get; set; }
        public string v99 { get; set; }
        public string v100 { get; set; }
    }
}
