// The user and constructor of BLLFTOdinMarginUpload.OtherVersion.cs, which stays out (another version),
// copied unchanged so the screen is made as its siblings are; when that file comes in, this piece goes.
namespace BLL
{
    public partial class BLLFTOdinMarginUpload : BllDisposable
    {
        private Model.modUser CurrUserObj { get; set; }
        public BLLFTOdinMarginUpload(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
    }
}
