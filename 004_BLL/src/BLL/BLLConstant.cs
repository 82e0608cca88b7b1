namespace BLL
{
    // Its values are not in the source and were written for this build: the column names the rows are read by (as the given code names them beside), the status texts their responses are compared with, and a file name after its member.
    public static class BLLConstant
    {
        public const string cclientcode = "CCLIENTCODE";
        public const string cclientname = "CCLIENT_NAME";
        public const string iMessage = "iMessage";
        public const string iClientcode = "iClientcode";
        public const string uccSegmentno = "uccSegmentno";
        public const string iStatus = "iStatus";
        public const string success = "SUCCESS";
        public const string responseCode = "SUCCESS";
        public const string errorResponse = "ERROR";
        public const string statuscode = "statuscode";
        public const string uccStatus = "SUCCESS";
        public const string returnmessage = "returnmessage";
        public const string dtCVLCSV = "dtCVLCSV.xml";
    }
}
