namespace BLL
{
    /// <summary>
    /// Values not in the source, written for this build: _blank_img, the image a payment without
    /// one shows, is a data URI of no bytes in the form the payment screen writes its images in
    /// ("data:image;base64," and the bytes).
    /// </summary>
    public static class BLLLocal
    {
        public const string _blank_img = "data:image;base64,";
    }
}
