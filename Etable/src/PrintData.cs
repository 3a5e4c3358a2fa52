using System.Collections.Generic;

namespace Etable
{
    /// <summary>
    /// One printed page: the grid rows on it, its page number and, where pages differ in height, its height.
    /// </summary>
    public class PrintData
    {
        public List<int> Row { get; set; }
        public int Page { get; set; }
        public int Height { get; set; }
    }
}
