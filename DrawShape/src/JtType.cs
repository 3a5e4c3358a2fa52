/*
 * Lists thirteen named kinds, implicitly numbered 0 through 12 in declaration order.
 */
using System.Windows.Forms;
using Grand;

namespace DrawShape
{
    public enum JtType
    {
        套,
        反,
        长,
        搭,
        单,
        双,
        对,
        竖,
        机,
        丝,
        反丝,
        长丝,
        界线
    }
}
