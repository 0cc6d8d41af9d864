/*
 * Finds a type's public methods that carry a CustomButtonAttribute and caches each method with its
 * attribute, per type. Later lookups for the same type return the cached dictionary without
 * reflecting again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System;

public static class EditorHelper
{
    private static Dictionary<Type, Dictionary<MethodInfo, CustomButtonAttribute>> typeMethods { get; set; }

    public static Dictionary<MethodInfo, CustomButtonAttribute> ReflectCustomButtons(Type type)
    {
        if (typeMethods == null)
        {
            typeMethods = new Dictionary<Type, Dictionary<MethodInfo, CustomButtonAttribute>>();
        }

        if (typeMethods.ContainsKey(type))
        {
            return typeMethods[type];
        }

        // GetMethods returns public methods only, inherited ones included. Inherited attributes
        // count too, and a method with several matching attributes keeps the first.
        typeMethods.Add(type,
            type.GetMethods()
                .Where(method => method.GetCustomAttributes(true).OfType<CustomButtonAttribute>().Any())
                .ToDictionary(x => x, y => y.GetCustomAttributes(true).OfType<CustomButtonAttribute>().First()));

        return typeMethods[type];
    }
}
