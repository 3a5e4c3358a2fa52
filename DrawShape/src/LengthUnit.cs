namespace DrawShape
{
    /// <summary>
    /// 尺寸单位
    /// </summary>
    public enum LengthUnit
    {
        Millimeter,
        /// <summary>
        /// Explicit 2 skips 1, so Meter is 3 and Micrometer 4.
        /// </summary>
        Centimeter=2,
        Meter,
        Micrometer//微米
    }
}
