using System;
using System.Reflection;
using System.Reflection.Emit;


namespace Devart.ComponentModel.Reflection
{
  /// <summary>
  /// Represents a property, and provides dynamic access to property metadata information and getter and setter access.
  /// </summary>
  public class FastPropertyInfo
  {
    private delegate object GetHandler(object obj);
    private delegate void SetHandler(object obj, object value);

    private readonly SetHandler setHandler;
    private readonly GetHandler getHandler;
    private readonly string name;

    /// <summary>
    /// Initializes a new instance of the <see cref="FastPropertyInfo"/> class.
    /// </summary>
    /// <param name="propInfo">Reflection PropertyInfo instance to create FastPropertyInfo from.</param>
    /// <param name="wrapGetter">If true, wraps getter into fast invoker.</param>
    /// <param name="wrapSetter">If true, wraps setter into fast invoker.</param>
    public FastPropertyInfo(PropertyInfo propInfo, bool wrapGetter = true, bool wrapSetter = true)
    {
      // A property without a getter, or with wrapGetter false, leaves the handler null and CanRead
      // false, so GetValue throws.
      if (wrapGetter && propInfo.CanRead)
        getHandler = CreateGetter(propInfo);
      if (wrapSetter && propInfo.CanWrite)
        setHandler = CreateSetter(propInfo);
      name = propInfo.Name;
    }

    /// <summary>
    /// Gets property name.
    /// </summary>
    public string Name
    {
      get { return name; }
    }

    /// <summary>
    /// Gets whether the property has public getter.
    /// </summary>
    public bool CanRead
    {
      get { return getHandler != null; }
    }

    /// <summary>
    /// Gets whether the property has public setter.
    /// </summary>
    public bool CanWrite
    {
      get { return setHandler != null; }
    }

    /// <summary>
    /// Gets a value of property at the specified object.
    /// </summary>
    /// <param name="obj">Object to retrieve property value from.</param>
    public object GetValue(object obj)
    {
      if (!CanRead)
        throw new InvalidOperationException("Property getter is not initialized.");
      return getHandler(obj);
    }

    /// <summary>
    /// Sets a property value with specified value.
    /// </summary>
    /// <param name="obj">Object to set property value at.</param>
    /// <param name="value">Value to be set.</param>
    public void SetValue(object obj, object value)
    {
      if (!CanWrite)
        throw new InvalidOperationException("Property setter is not initialized.");
      setHandler(obj, value);
    }

    private static GetHandler CreateGetter(PropertyInfo prop)
    {
      // A dynamic method cannot be owned by an interface, so interface properties attach to this
      // class instead; skipping visibility checks lets nonpublic accessors be called.
      DynamicMethod dm = new DynamicMethod(string.Empty, typeof(object),
        new Type[] { typeof(object) }, prop.DeclaringType.IsInterface ? typeof(FastPropertyInfo) : prop.DeclaringType, true);
      ILGenerator il = dm.GetILGenerator();

      il.Emit(OpCodes.Ldarg_0);
      // The target arrives as object and must be cast to the declaring type before the accessor
      // call verifies.
      if (prop.DeclaringType.IsValueType)
        il.Emit(OpCodes.Unbox, prop.DeclaringType);
      else
        il.Emit(OpCodes.Castclass, prop.DeclaringType);

      MethodInfo getter = prop.GetGetMethod(nonPublic: true);
      // Virtual accessors need callvirt so overrides and interface implementations are dispatched.
      il.Emit(getter.IsVirtual && !prop.DeclaringType.IsValueType ? OpCodes.Callvirt : OpCodes.Call, getter);

      // Value-type results must be boxed to match the object return type.
      if (prop.PropertyType.IsValueType)
        il.Emit(OpCodes.Box, prop.PropertyType);

      il.Emit(OpCodes.Ret);

      return (GetHandler)dm.CreateDelegate(typeof(GetHandler));
    }

    private static SetHandler CreateSetter(PropertyInfo prop)
    {
      DynamicMethod dm = new DynamicMethod(string.Empty, null,
        new Type[] { typeof(object), typeof(object) }, prop.DeclaringType.IsInterface ? typeof(FastPropertyInfo) : prop.DeclaringType, true);
      ILGenerator il = dm.GetILGenerator();

      if (prop.CanWrite)
      {
        Label noNullValueTypeValue = il.DefineLabel();
        // Assigning null to a non-nullable value type jumps straight to return, so the setter is
        // silently skipped instead of throwing.
        if (prop.PropertyType.IsValueType && Nullable.GetUnderlyingType(prop.PropertyType) == null)
        {
          il.Emit(OpCodes.Ldarg_1);
          il.Emit(OpCodes.Brfalse_S, noNullValueTypeValue);
        }

        il.Emit(OpCodes.Ldarg_0);
        if (prop.DeclaringType.IsValueType)
          il.Emit(OpCodes.Unbox, prop.DeclaringType);
        else
          il.Emit(OpCodes.Castclass, prop.DeclaringType);
        il.Emit(OpCodes.Ldarg_1);
        il.Emit(OpCodes.Castclass, prop.PropertyType);
        if (prop.PropertyType.IsValueType)
        {
          // Unbox gives an address; ldobj loads the actual value the setter expects.
          il.Emit(OpCodes.Unbox, prop.PropertyType);
          il.Emit(OpCodes.Ldobj, prop.PropertyType);
        }
        else
          il.Emit(OpCodes.Castclass, prop.PropertyType);

        MethodInfo setter = prop.GetSetMethod(nonPublic: true);
        il.Emit(setter.IsVirtual && !prop.DeclaringType.IsValueType ? OpCodes.Callvirt : OpCodes.Call, setter);
        il.MarkLabel(noNullValueTypeValue);
      }

      il.Emit(OpCodes.Ret);

      return (SetHandler)dm.CreateDelegate(typeof(SetHandler));
    }
  }
}
