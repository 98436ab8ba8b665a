namespace System.Reflection
{
    public static class AssemblyExtensions
    {
        /// <summary>
        /// The simple name, e.g. "JalleRio.Windows.Core", as the own assembly names are listed.
        /// </summary>
        public static string GetAssemblyName(this Assembly assembly)
        {
            return assembly.GetName().Name;
        }
    }
}
