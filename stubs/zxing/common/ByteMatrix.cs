// Stand-in for com.google.zxing.common.ByteMatrix of the old C# port of ZXing (not on the package registry):
// the greyscale matrix the old writer returned, 0 for a black module and 255 for white, which reads as -1
// through sbyte; built here from ZXing.Net's BitMatrix.
using ZXing.Common;

namespace com.google.zxing.common
{
    public sealed class ByteMatrix
    {
        private readonly sbyte[][] bytes;

        internal ByteMatrix(BitMatrix bits)
        {
            Width = bits.Width;
            Height = bits.Height;
            bytes = new sbyte[bits.Height][];
            for (int y = 0; y < bits.Height; y++)
            {
                bytes[y] = new sbyte[bits.Width];
                for (int x = 0; x < bits.Width; x++) bytes[y][x] = bits[x, y] ? (sbyte)0 : (sbyte)-1;
            }
        }

        public int Width { get; }

        public int Height { get; }

        public sbyte get_Renamed(int x, int y)
        {
            return bytes[y][x];
        }
    }
}
