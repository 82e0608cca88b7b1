// The values of these codes are not in the source; they were written for this build (the residential status codes of bllReferenceMaster, else the code's own name).
namespace BLL
{
    public static class ConstRIValue
    {
        public const string ROI = "ROI";
        public const string NRI = "NRI";
    }
}
