/*
 * Gives string constants for the columns of the GenOptionVSC table, each equal to its identifier,
 * for any caller that reads or writes a row by name. Because the values are const, they are baked
 * into calling assemblies at compile time, and a changed value needs those callers rebuilt.
 */
namespace LDentity
{
    /// <summary>
    /// Column names of the GenOptionVSC rows (bllBackOffice), a table that comes from the database:
    /// each holds its own member name (the build's rule for names whose values no file shows).
    /// </summary>
    public static class GenOptionVSC
    {
        /// <summary>
        /// Bank details are spread over several separate columns: CBANACTNO, CBANKMICRCODE,
        /// CBANKNAME, CIFSCCODE and NBANKACTTYPE. Each one is read through its own key.
        /// </summary>
        public const string CBANACTNO = "CBANACTNO";
        public const string CBANKMICRCODE = "CBANKMICRCODE";
        public const string CBANKNAME = "CBANKNAME";
        public const string CBRANCHCODE = "CBRANCHCODE";
        public const string CBUYTRADES = "CBUYTRADES";
        public const string CCASHMARGINAC = "CCASHMARGINAC";
        public const string CCHARGECARRYFORWARD = "CCHARGECARRYFORWARD";
        public const string CCHARGEEXTRASPANMARGIN = "CCHARGEEXTRASPANMARGIN";
        public const string CCHARGEMTMMARGIN = "CCHARGEMTMMARGIN";
        public const string CCLIENTMAPINID = "CCLIENTMAPINID";
        /// <summary>
        /// CCONTRACTWISZALRIFENAGE is used exactly as written; its value matches the member name
        /// character for character.
        /// </summary>
        public const string CCONTRACTWISZALRIFENAGE = "CCONTRACTWISZALRIFENAGE";
        public const string CDEFAULTMODE = "CDEFAULTMODE";
        public const string CECONFIRMATION = "CECONFIRMATION";
        public const string CENABLEEXCHMARGINRULES = "CENABLEEXCHMARGINRULES";
        public const string CENABLEWRITERBROKERAGE = "CENABLEWRITERBROKERAGE";
        public const string CEXASAPPLYDELBROKERAGE = "CEXASAPPLYDELBROKERAGE";
        public const string CIFSCCODE = "CIFSCCODE";
        public const string CINTERNETTRADINGCLIENT = "CINTERNETTRADINGCLIENT";
        public const string CLASCLIENT = "CLASCLIENT";
        public const string COPTIONCONTRACTBROKERAGE = "COPTIONCONTRACTBROKERAGE";
        public const string CPAYOUTSTATUSQUO = "CPAYOUTSTATUSQUO";
        /// <summary>
        /// CPOAGIVEN has the same value as GenOptionIISC.CPOAGIVEN, so both constants give the same
        /// string, whichever table the caller reads.
        /// </summary>
        public const string CPOAGIVEN = "CPOAGIVEN";
        public const string CPOSTTOMARGINACCOUNT = "CPOSTTOMARGINACCOUNT";
        public const string CPRODDESC = "CPRODDESC";
        public const string CRTGSNAME = "CRTGSNAME";
        public const string CSALETRADES = "CSALETRADES";
        public const string CSTORENETRATEIN4DIGIT = "CSTORENETRATEIN4DIGIT";
        public const string NBANKACTTYPE = "NBANKACTTYPE";
        public const string NCASHPERCENTAGERATIO = "NCASHPERCENTAGERATIO";
        public const string NINTERNETSOFTWAREPROVIDER = "NINTERNETSOFTWAREPROVIDER";
        public const string NTRADINGMEMBER = "NTRADINGMEMBER";
        public const string NTRANNUMBER = "NTRANNUMBER";
        public const string NVARPERCENTAGE = "NVARPERCENTAGE";
    }
}
