/*
 * Declares shared contracts for the Grand namespace. Objects save and load themselves through
 * binary reader and writer interfaces, or build and read XML nodes. It also defines beam type
 * codes that fit in one byte and bit-flag token kinds for operators, brackets, numbers and names.
 * The rest are interfaces for 2D linear geometry and for indexed point and vertex arrays.
 */
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel.Design.Serialization;

using Grand.File;
using System.Collections.Concurrent;

namespace Grand
{
    /// <summary>
    /// 三个整数的结构
    /// </summary>
    public struct ThreeInt32
    {
        private int mValue1;
        private int mValue2;
        private int mValue3;
    }

    /// <summary>
    /// Implementers write their own state to an IWriteObject and restore it from an IReadObject.
    /// </summary>
    public interface IFileObject
    {
        void Write(IWriteObject f);
        void Read(IReadObject f);
    }

    public interface IReadObject
    {
        int ReadByte();
        ushort ReadUInt16();
        uint ReadUInt32();
        short ReadInt16();
        int ReadInt32();
        float ReadFloat();
        double ReadDouble();
        bool ReadBool();
        /// <summary>
        /// The caller supplies the encoding, so text is read back with the same Encoding that was
        /// given to WriteText.
        /// </summary>
        string ReadText(Encoding e);
        /// <summary>
        /// The new() constraint lets an implementation create an empty T before filling it from the
        /// stream.
        /// </summary>
        T ReadObject<T>() where T : IFileObject, new();
    }

    public interface IWriteObject
    {
        void WriteByte(byte value);
        void WriteUInt16(ushort value);
        void WriteUInt32(uint value);
        void WriteInt16(short value);
        void WriteInt32(int value);
        void WriteFloat(float value);
        void WriteDouble(double value);
        void WriteBool(bool value);
        void WriteText(string s, Encoding e);
        void WriteObject<T>(T value) where T : IFileObject, new();
    }

    public interface IXmlFileObject
    {
        /// <summary>
        /// Writing returns a node that the caller places, instead of writing into a stream passed
        /// in.
        /// </summary>
        XmlWriteNode Write();
        void Read(XmlReadNode f);
    }

    // 构件类型
    public enum BeamType : byte
    {
        Unknown = 0,
        // 柱梁板
        L = 1,
        Lg = 2,
        KL = 3,
        XL = 4,
        WKL = 5,
        KBL = 6,
        KZL = 7,
        TZL = 8,
        JZL = 9,
        JZLg = 10,
        LL = 11,
        LLK = 12,
        AL = 13,
        BKL = 14,
        TL = 15,
        JL = 16,
        JCL = 17,
        JLL = 18,

        CTL = 19,
        TJL = 20,

        Other = 255,
    }

    // 构件类型时需要区别平法类型
    public enum BeamYeType : byte
    {
        Y = 0, 
        PY = 1, 
    }

    /// <summary>
    /// Receives the changed key and its new value, boxed as object.
    /// </summary>
    public delegate void ConfigKeeperValueChange(string key, object value);

    /// <summary>
    /// Each kind below NO and END sits on its own bit, so kinds can be OR-ed into a mask and tested
    /// with &amp;. For example, OperLE | OperGE is 2 | 4 = 6.
    /// </summary>
    internal enum CodeType : uint
    {
        NO = 0,
        OperLE = (0x1 << 1),   // <=
        OperGE = (0x1 << 2),   // >=
        OperNEQ = (0x1 << 3),  // <>   !=
        OperEQ = (0x1 << 4),   // ==   =
        OperLT = (0x1 << 5),   // <
        OperGT = (0x1 << 6),   // >
        OperAdd = (0x1 << 7),   // +
        OperSub = (0x1 << 8),  // -
        OperMul = (0x1 << 9),  // *
        OperDiv = (0x1 << 10),  // /
        OperPow = (0x1 << 11),  // ^
        OperAnd = (0x1 << 12),  // & &&
        OperOr = (0x1 << 13),  // | ||
        OperXor = (0x1 << 14),  // ^
        OperAssign = (0x1 << 15),

        SymBO = (0x1 << 16),  // (
        SymBC = (0x1 << 17),  // )
        SymSEP = (0x1 << 18),  // ,

        Number = (0x1 << 19),  // 123, 3.25, 
        Letter = (0x1 << 20),  // aaa, bbb
        
        /// <summary>
        /// All 32 bits are set, so END &amp; any other kind except NO is nonzero.
        /// </summary>
        END = 0xFFFFFFFF,   // 结尾符
    }

    public interface Linear2d
    {
        /// <summary>
        /// An array is returned because an intersection may yield no point or several.
        /// </summary>
        Point2d[] IntersectPoint(Line2d L);
        Point2d[] IntersectPoint(Linear2d L);
        
        /// <summary>
        /// The bool is marshaled as a single byte when the method is called across interop.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        bool isParallel(Linear2d L, double tol);
        double Length();
        Point2d DistLatelyPoint(Point2d pt);
    }

    public interface IPointfArray
    {
        /// <summary>
        /// Length bounds the indexes passed to GetAt and SetAt.
        /// </summary>
        int Length { get; }
        Pointf GetAt(int i);
        void SetAt(int i, Pointf value);
    }

    public interface IVertexFArray
    {
        int Length { get; }
        VertexF GetAt(int i);
        void SetAt(int i, VertexF value);
    }
}
