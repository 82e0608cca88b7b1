/*
 * Records a change to delivery rules as plain properties. The address and two domicile countries
 * are old/new strings. Each of four report kinds has old/new flags for client, family and scb.
 */
namespace Model
{
    public class Auditruletodeliver
    {
        public string machineip { get; set; }
        public string moddate { get; set; }
        public string newaddress { get; set; }
        public string oldaddress { get; set; }
        public string newfamilydomicilecountry { get; set; }
        public string oldfamilydomicilecountry { get; set; }
        /// <summary>
        /// Unset flags are false. A row whose flags were never filled therefore reads as all
        /// deliveries off on both sides, which looks the same as an unchanged rule.
        /// </summary>
        public bool newfiixlstoclient { get; set; }
        public bool oldfiixlstoclient { get; set; }
        public bool newfiixlstofamily { get; set; }
        public bool oldfiixlstofamily { get; set; }
        public bool newfiixlstoscb { get; set; }
        public bool oldfiixlstoscb { get; set; }
        public bool newpetratoclient { get; set; }
        public bool oldpetratoclient { get; set; }
        public bool newpetratofamily { get; set; }
        public bool oldpetratofamily { get; set; }
        public bool newpetratoscb { get; set; }
        public bool oldpetratoscb { get; set; }
        public string newsubgroupdomicilecountry { get; set; }
        public string oldsubgroupdomicilecountry { get; set; }
        public bool newusukreporttoclient { get; set; }
        public bool oldusukreporttoclient { get; set; }
        public bool newusukreporttofamily { get; set; }
        public bool oldusukreporttofamily { get; set; }
        public bool newusukreporttoscb { get; set; }
        public bool oldusukreporttoscb { get; set; }
        public bool newvertconttoclient { get; set; }
        public bool oldvertconttoclient { get; set; }
        public bool newvertconttofamily { get; set; }
        public bool oldvertconttofamily { get; set; }
        public bool newvertconttoscb { get; set; }
        public bool oldvertconttoscb { get; set; }
        public string username { get; set; }
    }
}
