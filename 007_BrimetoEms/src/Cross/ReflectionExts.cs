/*
 * Finds members by name through TypeInfo's declared-member lookups, which see only members
 * declared on the type itself, of any visibility. The single-member lookups recurse into BaseType
 * only when flags include FlattenHierarchy. Other flag bits have no effect, and the collection
 * methods ignore flags entirely.
 */
namespace Brimeto.Ems.Cross {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Reflection;

  /// <summary>
  /// A reflection extended utility class to be used by Enterprise Component
  /// </summary>
  [Code(Developers.Peter)]
  public static class ReflectionExts {
    public static FieldInfo GetField(this Type This, string name, BindingFlags flags = BindingFlags.Default) {
      var myType = This.GetTypeInfo();
      var field = myType.GetDeclaredField(name);

      // Returns the member if found. Otherwise it returns null when hierarchy walking was not
      // requested or no base type remains.
      if (field != null || !flags.HasFlag(BindingFlags.FlattenHierarchy) || myType.BaseType == null)
        return field;

      // The same flags are passed down, so the search continues up the chain until a match or the
      // root type.
      return GetField(myType.BaseType, name, flags);
    }

    public static MethodInfo GetMethod(this Type This, string name, BindingFlags flags = BindingFlags.Default) {
      var myType = This.GetTypeInfo();
      // The match is by name alone; the paramTypes overload below selects among overloads by
      // signature.
      var method = myType.GetDeclaredMethod(name);

      if (method != null || !flags.HasFlag(BindingFlags.FlattenHierarchy) || myType.BaseType == null)
        return method;

      return GetMethod(myType.BaseType, name, flags);
    }

    public static PropertyInfo GetProperty(this Type This, string name, BindingFlags flags = BindingFlags.Default) {
      var myType = This.GetTypeInfo();
      var prop = myType.GetDeclaredProperty(name);

      if (prop != null || !flags.HasFlag(BindingFlags.FlattenHierarchy) || myType.BaseType == null)
        return prop;

      return GetProperty(myType.BaseType, name, flags);
    }

    public static EventInfo GetEvent(this Type This, string name, BindingFlags flags = BindingFlags.Default) {
      var myType = This.GetTypeInfo();
      var ev = myType.GetDeclaredEvent(name);

      if (ev != null || !flags.HasFlag(BindingFlags.FlattenHierarchy) || myType.BaseType == null)
        return ev;

      return GetEvent(myType.BaseType, name, flags);
    }

    public static IEnumerable<PropertyInfo> GetProperties(this Type This, BindingFlags flags = BindingFlags.Default) {
      // Base-class properties are not included.
      return This.GetTypeInfo().DeclaredProperties;
    }

    public static IEnumerable<FieldInfo> GetFields(this Type This, BindingFlags flags = BindingFlags.Default) {
      // Only fields declared on this type are returned, whatever the flags.
      return This.GetTypeInfo().DeclaredFields;
    }

    public static MethodInfo GetMethod(this Type This, string methodName, Type[] paramTypes, BindingFlags flags = BindingFlags.Default) {
      var myType = This.GetTypeInfo();
      var functions = myType.GetDeclaredMethods(methodName);
      // A match requires exactly the given parameter types in order, e.g. {typeof(int)} matches
      // M(int) but not M(long) or M(object); an empty array matches a parameterless method.
      var result = functions.FirstOrDefault(x => x.GetParameters().Length == paramTypes.Length
        && paramTypes.Zip(x.GetParameters().Select(y => y.ParameterType), (l, r) => l == r)
        .All(y => y));

      if (result != null || !flags.HasFlag(BindingFlags.FlattenHierarchy) || myType.BaseType == null)
        return result;

      return GetMethod(myType.BaseType, methodName, paramTypes, flags);
    }

    public static IEnumerable<MethodInfo> GetMethods(this Type This) {
      // Inherited methods are not included.
      return This.GetTypeInfo().DeclaredMethods;
    }

    public static IEnumerable<object> GetCustomAttributes(this Type This, Type attributeType, bool inherit) {
      // The inherit argument is passed through to TypeInfo, which controls whether base-class
      // attributes are returned.
      return This.GetTypeInfo().GetCustomAttributes(attributeType, inherit);
    }
  }
}
