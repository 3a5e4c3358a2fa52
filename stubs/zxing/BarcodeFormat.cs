// Stand-in for com.google.zxing.BarcodeFormat of the old C# port of ZXing (not on the package registry):
// the formats Print_GJCard asks for, each naming the ZXing.Net format that does the work.
namespace com.google.zxing
{
    public sealed class BarcodeFormat
    {
        public static readonly BarcodeFormat QR_CODE = new BarcodeFormat(global::ZXing.BarcodeFormat.QR_CODE);

        internal readonly global::ZXing.BarcodeFormat Format;

        private BarcodeFormat(global::ZXing.BarcodeFormat format)
        {
            Format = format;
        }
    }
}
