namespace DAL
{
    // Values not in the source, written for this build: the date format the data layer writes dates to the
    // database in (the dd-MMM-yyyy the given code uses for them); a finished job's status is the data
    // layer's own success status.
    public partial class bllBase
    {
        public const string CS_DBDATEFORMAT = "dd-MMM-yyyy";
        public const string CS_NORECORD = "00";
    }
}
