/*
 * Holds string constants whose values are exactly their own identifiers. Code can use them as
 * column keys and get compile-time checking in place of bare literals. There is no logic here,
 * only names.
 */
namespace BLL
{
    /// <summary>
    /// Column names of the third nominee's details (bllClientInformation.ThirdNominee), a table that comes
    /// from the database: each holds its own member name (the build's rule for names whose values
    /// no file shows).
    /// </summary>
    public static class AppMsg
    {
        /// <summary>
        /// Each value must stay identical to the column name it keys. Changing a value, even its
        /// letter case, changes which column a lookup by that key reaches.
        /// </summary>
        public const string ColNomineeAddress1 = "ColNomineeAddress1";
        public const string ColNomineeAddress2 = "ColNomineeAddress2";
        public const string ColNomineeAddress3 = "ColNomineeAddress3";
        public const string ColNomineeCity = "ColNomineeCity";
        public const string ColNomineeCountryID = "ColNomineeCountryID";
        public const string ColNomineeDob = "ColNomineeDob";
        public const string ColNomineeEmailid = "ColNomineeEmailid";
        public const string ColNomineeFaxNo = "ColNomineeFaxNo";
        public const string ColNomineeIDProof = "ColNomineeIDProof";
        public const string ColNomineeIDProofDesc = "ColNomineeIDProofDesc";
        public const string ColNomineeIDProofNo = "ColNomineeIDProofNo";
        public const string ColNomineeMinorFlag = "ColNomineeMinorFlag";
        public const string ColNomineeMobile = "ColNomineeMobile";
        public const string ColNomineeName = "ColNomineeName";
        public const string ColNomineePANNo = "ColNomineePANNo";
        public const string ColNomineePager = "ColNomineePager";
        public const string ColNomineePin = "ColNomineePin";
        public const string ColNomineePrefix = "ColNomineePrefix";
        public const string ColNomineeRelationShipCode = "ColNomineeRelationShipCode";
        public const string ColNomineeRelationship = "ColNomineeRelationship";
        public const string ColNomineeState = "ColNomineeState";
        public const string ColNomineeTel = "ColNomineeTel";
        public const string ColNomineeTel2 = "ColNomineeTel2";
        public const string ColNomineeTel3 = "ColNomineeTel3";
        public const string ColNomineeVID = "ColNomineeVID";
        /// <summary>
        /// The lower-case "sharepercentage" is part of the value and of the key it names, so it
        /// must not be recased to match the other constants.
        /// </summary>
        public const string ColNomineesharepercentage = "ColNomineesharepercentage";
    }
}
