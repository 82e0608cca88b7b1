/*
 * Combines three blocks in one flat record, all as auto-properties with no logic: a client and
 * scrip row with string-typed pf values, a set of template field and text-style settings, and a
 * set of numeric template limits.
 */
namespace Model
{
    public class ClientSpecificTemplateMasterSC
    {
        public string own_code { get; set; }
        public string own_alise { get; set; }
        public string own_name { get; set; }
        public string segment { get; set; }
        public string sub_segment { get; set; }
        public string exchange { get; set; }
        public string script_code { get; set; }
        public string script { get; set; }
        public string stockpf { get; set; }
        public string peakpf { get; set; }
        public string optionpf { get; set; }
        public string r_state { get; set; }
        /// <summary>
        /// The members from TemplateLinkID to Cust_ForecolorB describe a template field and its
        /// text style. The four bool style flags are independent, so any mix of bold, italic,
        /// underline and strikeout can be set, and each defaults to false.
        /// </summary>
        public int TemplateLinkID { get; set; }
        public string FieldName { get; set; }
        public string TemplateNameFieldValue { get; set; }
        public string LDFieldName { get; set; }
        public string ValueFieldValue { get; set; }
        public bool IsVariableToValue { get; set; }
        public string VariableFieldValue { get; set; }
        public string ToValueFieldValue { get; set; }
        public string AddFieldNameFieldValue { get; set; }
        public string InvModeVariableMode { get; set; }
        public bool IsBoldFieldValue { get; set; }
        public bool IsItalicFieldValue { get; set; }
        public bool IsUnderlineFieldValue { get; set; }
        public bool IsStrikeoutFieldValue { get; set; }
        public string ConstFontFamilyFieldValue { get; set; }
        public bool IsNumericClientCodeFieldValue { get; set; }
        public int Cust_FontSize { get; set; }
        /// <summary>
        /// The four Cust_Forecolor ints are stored separately with no range check here, and an
        /// unset one reads as 0.
        /// </summary>
        public int Cust_ForecolorA { get; set; }
        public int Cust_ForecolorR { get; set; }
        public int Cust_ForecolorG { get; set; }
        public int Cust_ForecolorB { get; set; }
        public string CTEMPLATECODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public string CGROUPCODE { get; set; }
        /// <summary>
        /// Unlike the string copies in ClientSpecificTemplateMasterSCdetail, these limit values are
        /// typed as double and int, so an unset one reads as 0 rather than null.
        /// </summary>
        public double NADDVALFACT { get; set; }
        public double NVALFACTOR { get; set; }
        public int NMAXPOS { get; set; }
        public double NABSVALUE { get; set; }
        public int NADVTIMES { get; set; }
        public double NCPMPANYVALFACT { get; set; }
        public int NCOMPANYMAXLIMIT { get; set; }
        public int NMTFMAXPSLIMIT { get; set; }
        public int nrownum { get; set; }
    }
}
