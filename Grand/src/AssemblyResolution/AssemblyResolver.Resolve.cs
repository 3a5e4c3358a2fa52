using System;
using System.IO;
using System.Reflection;

namespace AssemblyResolution
{
    internal partial class AssemblyResolver
    {
        /// <summary>
        /// Answers a load that normal probing failed: from the cache, else from an assembly embedded in
        /// the exe, else from one lying beside it; null when none is found.
        /// </summary>
        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            // The cache key is whatever GetSimpleAssemblyName makes of the full requested name, so
            // requests that give it the same result share one cached assembly.
            string name = GetSimpleAssemblyName(args.Name);
            // Holding the lock across lookup, load and store means concurrent requests for one
            // name load it once and all get the same Assembly.
            lock (assemblyCache)
            {
                Assembly assembly = (Assembly)assemblyCache[name];
                if (assembly != null)
                {
                    return assembly;
                }
                Assembly self = typeof(AssemblyResolver).Assembly;
                foreach (string resource in self.GetManifestResourceNames())
                {
                    // The first resource whose name ends in the file name wins; the loop stops
                    // there.
                    if (resource.EndsWith(name + ".dll", StringComparison.OrdinalIgnoreCase))
                    {
                        using (Stream s = self.GetManifestResourceStream(resource))
                        {
                            byte[] data = new byte[s.Length];
                            s.Read(data, 0, data.Length);
                            assembly = Assembly.Load(data);
                        }
                        break;
                    }
                }
                if (assembly == null)
                {
                    string path = Path.Combine(Path.GetDirectoryName(self.Location), name + ".dll");
                    if (File.Exists(path))
                    {
                        assembly = Assembly.LoadFrom(path);
                    }
                }
                // Only successes are cached, so a name that was not found is searched again on its
                // next request.
                if (assembly != null)
                {
                    assemblyCache[name] = assembly;
                }
                return assembly;
            }
        }
    }
}
