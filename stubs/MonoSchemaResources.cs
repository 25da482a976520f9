/*
 * Stand-in for a part of Mono, not part of the data layer: Debian's Mono System.Data.Entity.dll
 * ships without its EDM schema resources (System.Data.Resources.*.xsd), so no model can load.
 * This answers the AppDomain's ResourceResolve event for those names with EntityFramework.dll
 * from the EntityFramework package, which carries the same resources under the same names.
 */
namespace MessageBoard.Stubs
{
    using System;
    using System.IO;
    using System.Reflection;

    public static class MonoSchemaResources
    {
        public static void Install()
        {
            string dll = Path.Combine(Path.GetDirectoryName(typeof(MonoSchemaResources).Assembly.Location), "EntityFramework.dll");
            AppDomain.CurrentDomain.ResourceResolve += (sender, e) =>
                e.Name.StartsWith("System.Data.Resources.") && e.Name.EndsWith(".xsd") ? Assembly.LoadFrom(dll) : null;
        }
    }
}
