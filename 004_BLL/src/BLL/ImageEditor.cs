/*
 * Converts images between byte arrays and System.Drawing images, and rescales them to fit a box
 * while keeping their aspect ratio. getResizeImageInBytes chains decode, resize and encode, and
 * always outputs GIF bytes. Protector turns text into Base64 of its UTF-16 bytes and back.
 */
using System.IO;
using System.Drawing;


namespace BLL 
{
    public class ImageEditor : BllDisposable
    {
        public ImageEditor()
        { }


        public static byte[] getResizeImageInBytes(byte[] oImage, int Width, int Height)
        {
            // Both the decoded and the resized image are disposed once their bytes have been
            // copied out.
            using (Image img = byteArrayToImage(oImage))
            using (Image imgOut = getResizeImage(img, Width, Height))
            {
                byte[] bytes = imageToByteArray(imgOut);
                return bytes;
            }
        }
        public static System.Drawing.Image getResizeImage(System.Drawing.Image imgToResize, int newWidth, int newHeight)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;
            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;
            nPercentW = ((float)newWidth / (float)sourceWidth);
            nPercentH = ((float)newHeight / (float)sourceHeight);
            // The smaller ratio is used so that both sides fit. For example, 400x200 into 100x100
            // gives ratios 0.25 and 0.5, so 0.25 is chosen and the result is 100x50.
            if (nPercentH < nPercentW)
                nPercent = nPercentH;
            else
                nPercent = nPercentW;
            // The int cast truncates, so 333x100 scaled by 0.5 becomes 166x50.
            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);
            Bitmap b = new Bitmap(destWidth, destHeight);
            Graphics g = Graphics.FromImage(b);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
            g.Dispose();
            return b;
        }

        public static Image byteArrayToImage(byte[] byteArrayIn)
        {
            // The stream is not disposed here because GDI+ needs the source stream to stay open
            // for the lifetime of the image.
            MemoryStream ms = new MemoryStream(byteArrayIn);
            Image returnImage = Image.FromStream(ms);
            return returnImage;
        }

        public static byte[] imageToByteArray(System.Drawing.Image imageIn)
        {
            MemoryStream ms = new MemoryStream();
            // The output is always GIF, whatever the input format was.
            imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
            return ms.ToArray();
        }
    }

    public class Protector : BllDisposable
    {
        public Protector()
        { }

        public static string EncodeData(string plainText)
        {
            // Encoding.Unicode is UTF-16 little-endian, so "A" becomes bytes 41 00 and then
            // "QQA=". Anyone can reverse this, since no key is involved.
            byte[] plainTextBytes = System.Text.Encoding.Unicode.GetBytes(plainText);
            string encodedText = System.Convert.ToBase64String(plainTextBytes);
            return encodedText;
        }
        public static string DeCodeData(string encryptedText)
        {
            // FromBase64String throws FormatException for input that is not valid Base64. The
            // bytes must be read back with the same UTF-16 encoding used by EncodeData.
            byte[] encryptedTextBytes = System.Convert.FromBase64String(encryptedText);
            string decodedText = System.Text.Encoding.Unicode.GetString(encryptedTextBytes);
            return decodedText;

        }
    }
}
