namespace DAL
{
    // Values not in the source, written for this build: the date format the data layer writes dates to the
    // database in (the dd-MMM-yyyy the given code uses for them); a finished job's status is the data
    // layer's own success status; the bill batch's success message is the status its older copy clears.
    public partial class bllBase
    {
        public const string CS_DBDATEFORMAT = "dd-MMM-yyyy";
        public const string CS_NORECORD = "00";
        public const string strSuccessMessage = "750";
    }
}
