/*
 * Checks two pieces of the libraries. First, FStream's binary writer and reader, round-tripping
 * each value type, GBK text and a nested IFileObject. Second, AssemblyResolver's private
 * OnAssemblyResolve handler, which is invoked by reflection against a dll built and saved beside
 * the resolver at run time.
 */
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using AssemblyResolution;
using Grand;
using Xunit;

namespace Etable.Tests
{
    public class GrandTests
    {
        /// <summary>
        /// A minimal IFileObject whose Read must take the fields in the same order Write put them.
        /// </summary>
        private class Pair : IFileObject
        {
            public int A;
            public string B;
            public void Write(IWriteObject f) { f.WriteInt32(A); f.WriteText(B, Encoding.UTF8); }
            public void Read(IReadObject f) { A = f.ReadInt32(); B = f.ReadText(Encoding.UTF8); }
        }

        [Fact]
        public void FStreamReadsBackEveryValueType()
        {
            // Code page 936 is used so the text goes through a multi-byte encoding other than
            // UTF-8.
            Encoding gbk = Encoding.GetEncoding(936);
            FStream w = new FStream();
            w.WriteByte(11);
            w.WriteUInt16(65535);
            w.WriteUInt32(4000000000);
            w.WriteInt16(-2);
            w.WriteInt32(-123456);
            w.WriteFloat(1.5f);
            w.WriteDouble(-2.25);
            w.WriteBool(true);
            w.WriteText("钢筋配料", gbk);
            w.WriteObject(new Pair { A = 7, B = "节头" });
            byte[] data = w.ToArray();
            // The first three bytes show that values are packed without padding, with the UInt16
            // 65535 written as two bytes of 255.
            Assert.Equal(new byte[] { 11, 255, 255 }, new[] { data[0], data[1], data[2] });

            FStream r = new FStream(data);
            Assert.Equal(11, r.ReadByte());
            Assert.Equal(65535, r.ReadUInt16());
            Assert.Equal(4000000000u, r.ReadUInt32());
            Assert.Equal(-2, r.ReadInt16());
            Assert.Equal(-123456, r.ReadInt32());
            Assert.Equal(1.5f, r.ReadFloat());
            Assert.Equal(-2.25, r.ReadDouble());
            Assert.True(r.ReadBool());
            Assert.Equal("钢筋配料", r.ReadText(gbk));
            Pair p = r.ReadObject<Pair>();
            Assert.Equal(7, p.A);
            Assert.Equal("节头", p.B);
            // Reading past the last value throws EndOfStreamException rather than returning a
            // default.
            Assert.Throws<EndOfStreamException>(() => r.ReadByte());
        }

        [Fact]
        public void FailedLoadIsResolvedFromAnAssemblyBesideTheExe()
        {
            // The probe dll is saved into the resolver assembly's own folder.
            string dir = Path.GetDirectoryName(typeof(AssemblyResolver).Assembly.Location);
            string name = "ResolverProbe" + Guid.NewGuid().ToString("N");
            AssemblyBuilder ab = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Save, dir);
            ab.DefineDynamicModule(name, name + ".dll").DefineType("Probe", TypeAttributes.Public).CreateType();
            ab.Save(name + ".dll");
            try
            {
                MethodInfo resolve = typeof(AssemblyResolver).GetMethod("OnAssemblyResolve", BindingFlags.NonPublic | BindingFlags.Static);
                ResolveEventArgs args = new ResolveEventArgs(name + ", Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
                Assembly found = (Assembly)resolve.Invoke(null, new object[] { null, args });
                Assert.NotNull(found.GetType("Probe"));
                // A second request returns the very same Assembly object.
                Assert.Same(found, resolve.Invoke(null, new object[] { null, args }));
                // An unknown name yields null.
                Assert.Null(resolve.Invoke(null, new object[] { null, new ResolveEventArgs("NoSuchAssembly, Version=1.0.0.0") }));
            }
            finally
            {
                // The probe dll is deleted even when an assertion fails.
                File.Delete(Path.Combine(dir, name + ".dll"));
            }
        }
    }
}
