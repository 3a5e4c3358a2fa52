/*
 * Hooks the current application domain's AssemblyResolve event to OnAssemblyResolve. A static flag
 * lets Initialize subscribe only on its first call.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace AssemblyResolution
{
    internal partial class AssemblyResolver
    {
        private static Hashtable assemblyCache = new Hashtable();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
            if (!initialized)
            {
                // The flag is set before subscribing, so later calls skip this block instead of
                // adding a second subscription.
                initialized = true;
                AppDomain current = AppDomain.CurrentDomain;
                current.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
            }
        }
        /// <summary>
        /// Keeps the trimmed text before the first comma, so " Foo, Culture=neutral" gives "Foo"; a
        /// name without a comma comes back whole, only trimmed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetSimpleAssemblyName(string fullName)
        {
            string name = fullName.Trim();
            int commaIndex = name.IndexOf(',');
            if (commaIndex >= 0)
            {
                name = name.Substring(0, commaIndex);
            }
            return name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AssemblyResolver()
        {
        }

        private static bool initialized = false;
    }
}
