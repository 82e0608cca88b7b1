namespace BLL
{
    // Values not in the source, written for this build: the application and branch-master kinds the
    // client master export screen logs its option use and reads the branch master under, numbered in order.
    public static class modGlobal
    {
        public enum enmApp
        {
            FT = 0
        }

        public enum enmELTALIOBranchMasterSeg
        {
            CLS_CLMASTER_EXPORT = 0
        }
    }
}
