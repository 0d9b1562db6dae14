// Stand-in for the CALRIBEX.ASF framework: extension methods on BCL types that the product calls.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Reflection
{
    public static class MemberInfoExtensionHelper
    {
        public static bool IsDefined<T>(this MemberInfo member, bool inherit) where T : Attribute
        {
            return member.IsDefined(typeof(T), inherit);
        }

        public static bool IsDefinedInChain<T>(this PropertyInfo property) where T : Attribute
        {
            if (property.IsDefined(typeof(T), true)) return true;
            for (var t = property.DeclaringType.BaseType; t != null; t = t.BaseType)
            {
                var p = t.GetProperty(property.Name);
                if (p != null && p.IsDefined(typeof(T), true)) return true;
            }
            return false;
        }

        /// <summary>The simple name of the assembly, the segment used in resource URLs.</summary>
        public static string GetFullName(this Assembly assembly)
        {
            return assembly.GetName().Name;
        }

        public static string GetQuickName(this Assembly assembly)
        {
            return assembly.GetName().Name;
        }

        public static DateTime GetBuildDate(this Assembly assembly)
        {
            return File.GetLastWriteTimeUtc(assembly.Location);
        }

        public static DateTime? GetLastModifiedDate(this Assembly assembly)
        {
            if (string.IsNullOrEmpty(assembly.Location) || !File.Exists(assembly.Location)) return null;
            return File.GetLastWriteTimeUtc(assembly.Location);
        }

        /// <summary>Reads "{simple name}.{dotted name}" from the assembly; null when absent.</summary>
        public static Stream GetEmbeddedResource(this Assembly assembly, string name)
        {
            return assembly.GetManifestResourceStream(assembly.GetName().Name + "." + name);
        }
    }
}

namespace CALRIBEX
{
    using System;

    public static class TypeExtensions
    {
        public static bool Inherits<T>(this Type type)
        {
            return type.Inherits(typeof(T));
        }

        public static bool Inherits(this Type type, Type other)
        {
            return type != null && other != null && other.IsAssignableFrom(type);
        }

        /// <summary>Steps from the type up to the ancestor; interfaces count as one above the class chain.</summary>
        public static int AmountOfBaseClasses(this Type type, Type ancestor)
        {
            int count = 0;
            for (var t = type; t != null; t = t.BaseType, count++)
            {
                if (t == ancestor) return count;
            }
            return count;
        }
    }
}

namespace System.Drawing
{
    public static class ColorExtensions
    {
        public static Color Lighten(this Color color, float fraction)
        {
            return Color.FromArgb(color.A,
                (int)(color.R + (255 - color.R) * fraction),
                (int)(color.G + (255 - color.G) * fraction),
                (int)(color.B + (255 - color.B) * fraction));
        }

        public static Color Darken(this Color color, float fraction)
        {
            return Color.FromArgb(color.A,
                (int)(color.R * (1 - fraction)),
                (int)(color.G * (1 - fraction)),
                (int)(color.B * (1 - fraction)));
        }

        public static string ToHtmlColor(this Color color)
        {
            return $"#{color.R:x2}{color.G:x2}{color.B:x2}";
        }
    }
}
