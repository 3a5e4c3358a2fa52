/*
 * Holds two integers in public, writable fields, both set by a single constructor.
 */
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Runtime.CompilerServices;

namespace Etable
{
  public class ColumnArray
  {
    public int Column1;
    public int Column2;

    /// <summary>
    /// Tells the JIT never to inline this constructor into its callers.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public ColumnArray(int c1, int c2)
    {
      this.Column1 = c1;
      this.Column2 = c2;
    }
  }
}
