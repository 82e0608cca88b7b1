/*
 * Holds one slice of a per-client result: ClientCode plus fifty string slots. The class has no
 * logic linking a slot to a column list, so nothing here checks that a slot received the column it
 * is numbered for.
 */
namespace Model
{
    /// <summary>GetClientQueryDataDynamic_1_50: one client's row of the client query, columns 1 to 50 of the query's result as text, by position (v1 ... v50).</summary>
    public class GetClientQueryDataDynamic_1_50
    {
        /// <summary>
        /// ClientCode is the one member that every range class shares; it is stored unchecked and
        /// is null until set.
        /// </summary>
        public string ClientCode { get; set; }
        /// <summary>
        /// Each slot is a string, whatever the source column held, so numbers and dates arrive as
        /// text and must be parsed before use; an unset slot is null.
        /// </summary>
        public string v1 { get; set; }
        public string v2 { get; set; }
        public string v3 { get; set; }
        public string v4 { get; set; }
        public string v5 { get; set; }
        public string v6 { get; set; }
        public string v7 { get; set; }
        public string v8 { get; set; }
        public string v9 { get; set; }
        public string v10 { get; set; }
        public string v11 { get; set; }
        public string v12 { get; set; }
        public string v13 { get; set; }
        public string v14 { get; set; }
        public string v15 { get; set; }
        public string v16 { get; set; }
        public string v17 { get; set; }
        public string v18 { get; set; }
        public string v19 { get; set; }
        public string v20 { get; set; }
        public string v21 { get; set; }
        public string v22 { get; set; }
        public string v23 { get; set; }
        public string v24 { get; set; }
        public string v25 { get; set; }
        public string v26 { get; set; }
        public string v27 { get; set; }
        public string v28 { get; set; }
        public string v29 { get; set; }
        public string v30 { get; set; }
        public string v31 { get; set; }
        public string v32 { get; set; }
        public string v33 { get; set; }
        public string v34 { get; set; }
        public string v35 { get; set; }
        public string v36 { get; set; }
        public string v37 { get; set; }
        public string v38 { get; set; }
        public string v39 { get; set; }
        public string v40 { get; set; }
        public string v41 { get; set; }
        public string v42 { get; set; }
        public string v43 { get; set; }
        public string v44 { get; set; }
        public string v45 { get; set; }
        public string v46 { get; set; }
        public string v47 { get; set; }
        public string v48 { get; set; }
        public string v49 { get; set; }
        /// <summary>
        /// v50 is the last slot here; column 30, for example, lands in v30, while column 101 goes
        /// to GetClientQueryDataDynamic_101_150.v101.
        /// </summary>
        public string v50 { get; set; }
    }
}
