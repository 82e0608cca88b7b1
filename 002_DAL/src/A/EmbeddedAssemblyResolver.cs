/*
 * Lets the current app domain find an assembly carried as a manifest resource of the executing
 * assembly. The static constructor hooks the resource and assembly resolve events, then loads that
 * assembly by its built name. OnAssemblyResolve answers requests starting with that name by
 * turning the same-named resource into bytes and loading them. Calling the empty Initialize method
 * runs the static constructor.
 */
namespace A
{
  using System;
  using System.IO;
  using System.Reflection;
  
  internal class EmbeddedAssemblyResolver
    {
        
        private static readonly Assembly embeddedAssembly;

        static EmbeddedAssemblyResolver()
        {
            // Both handlers are registered before Assembly.Load, so that load can be routed to
            // OnAssemblyResolve.
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);

            var assembly = Assembly.GetExecutingAssembly();
            var name = GetEmbeddedName(assembly);
            embeddedAssembly = Assembly.Load(name);
        }

        public EmbeddedAssemblyResolver()
        { }

        internal static void Initialize()
        { }

        private static Assembly OnAssemblyResolve(Object sender, ResolveEventArgs e)
        {
            Assembly current = Assembly.GetExecutingAssembly();
            string name = GetEmbeddedName(current);

            if (e.Name.StartsWith(name))
            {
                Stream resStream = current.GetManifestResourceStream(name);
                byte[] x = cd52b84ff5a6efe3f55f76556918f4a91.c704a46e1f3ef46b4cd072a430b8e390e(97L, resStream);
                return Assembly.Load(x);
            }

            return null;
        }

        private static string GetEmbeddedName(Assembly assembly)
        {
            var siginiture = assembly.FullName;
            var indexOfComa = siginiture.IndexOf(',');
            if (indexOfComa >= 0)
                siginiture = siginiture.Substring(0, indexOfComa);

            return siginiture + '&';
        }

        private static Assembly OnResourceResolve(Object sender, ResolveEventArgs e)
        {
            // Returns the embedded assembly only when it has a resource of exactly the requested
            // name; until it is loaded, null is returned.
            if (embeddedAssembly != null)
            {
                foreach (var resource in embeddedAssembly.GetManifestResourceNames())
                    if (resource == e.Name)
                        return embeddedAssembly;
                return null;
            }

            return embeddedAssembly;
        }

    }
}
