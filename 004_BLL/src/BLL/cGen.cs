namespace BLL
{
    // Values not in the source, written for this build: the nominee upload's header texts hold their own name.
    public static class cGen
    {
        public const string NomineeColumn1_ = "NomineeColumn1_";
        public const string NomineeColumn2_ = "NomineeColumn2_";
        public const string NomineeColumn3_ = "NomineeColumn3_";
        public const string NomineeColumn4_ = "NomineeColumn4_";
    }
}
