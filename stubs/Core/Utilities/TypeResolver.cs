// Stand-in for the maker's framework (Fensanix.Foundation): finds a type by the name the extension registry stores.
using System;
using System.Reflection;

namespace Fensanix.Foundation.Utilities
{
    public static class TypeResolver
    {
        /// <summary>
        /// Resolves an assembly-qualified name, or a full or plain class name searched across the loaded assemblies.
        /// Returns null when nothing matches, unless throwOnError is set.
        /// </summary>
        public static Type GetType(string typeName, bool throwOnError)
        {
            Type type = string.IsNullOrEmpty(typeName) ? null : Type.GetType(typeName, false);
            if (type == null && !string.IsNullOrEmpty(typeName))
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = assembly.GetType(typeName, false);
                    if (type == null && typeName.IndexOf('.') < 0)
                    {
                        try
                        {
                            type = Array.Find(assembly.GetTypes(), t => t.Name == typeName);
                        }
                        catch (ReflectionTypeLoadException e)
                        {
                            type = Array.Find(e.Types, t => t != null && t.Name == typeName);
                        }
                    }
                    if (type != null)
                    {
                        break;
                    }
                }
            }
            if (type == null && throwOnError)
            {
                throw new TypeLoadException("The type '" + typeName + "' can not be found.");
            }
            return type;
        }
    }
}
