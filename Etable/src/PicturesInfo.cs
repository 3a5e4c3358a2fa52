namespace Etable
{
    /// <summary>
    /// A picture found in an Excel sheet: the cell its top-left corner is anchored to and the picture's bytes.
    /// </summary>
    public class PicturesInfo
    {
        public PicturesInfo(int minRow, int minCol, byte[] pictureData)
        {
            MinRow = minRow;
            MinCol = minCol;
            PictureData = pictureData;
        }

        public int MinRow { get; }
        public int MinCol { get; }
        public byte[] PictureData { get; }
    }
}
