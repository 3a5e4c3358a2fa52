// Stand-in for com.google.zxing.MultiFormatWriter of the old C# port of ZXing (not on the package registry):
// encode hands the work to ZXing.Net's MultiFormatWriter and returns its matrix as the old port's ByteMatrix.
// Text is encoded as UTF-8, so Chinese card texts come back from a reader unchanged.
using System.Collections.Generic;
using com.google.zxing.common;
using ZXing;

namespace com.google.zxing
{
    public class MultiFormatWriter
    {
        public ByteMatrix encode(string contents, BarcodeFormat format, int width, int height)
        {
            Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>
            {
                { EncodeHintType.CHARACTER_SET, "UTF-8" }
            };
            return new ByteMatrix(new global::ZXing.MultiFormatWriter().encode(contents, format.Format, width, height, hints));
        }
    }
}
