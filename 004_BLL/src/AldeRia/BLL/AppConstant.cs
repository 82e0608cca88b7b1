namespace AldeRia.BLL
{
    // Values not in the source, written for this build: the import's success flag is the "SUCCESS" the given import pieces set a good file's ErrorFlag to; the NSCCL span exchange is exchange code 30, the code the span import (BLLIequateScheduler.InsertEquateSpanfiledetails) takes several file names for.
    public static class AppConstant
    {
        public const string QueryExecuted = "SUCCESS";
        public const string NSCCLSPAN = "30";
    }
}
