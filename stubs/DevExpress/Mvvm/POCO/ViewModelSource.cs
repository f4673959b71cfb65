// Stand-in for DevExpress.Mvvm.POCO.ViewModelSource (DevExpress MVVM framework, not served): makes a POCO view model,
// an instance of a subclass whose public virtual properties announce their changes. Setting such a property to a new
// value raises PropertyChanged (through the view model's own RaisePropertyChanged(string), or an event the subclass
// adds) and calls its On<Property>Changed() when the view model has one; a setter that announces the change itself
// (calls a SetProperty.../...PropertyChanged method) is left as it is. A type that cannot be subclassed (not public,
// sealed, no public or protected constructor for the arguments) is made as it is.
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace DevExpress.Mvvm.POCO
{
	public static class ViewModelSource
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private static readonly ConcurrentDictionary<Type, Type> types = new ConcurrentDictionary<Type, Type>();
		private static ModuleBuilder module;

		public static object Create (Type type, params object[] arguments)
		{
			Type poco = GetPOCOType(type);
			return Activator.CreateInstance(poco, Members, null, arguments ?? new object[0], null);
		}

		public static Type GetPOCOType (Type type)
		{
			// A type that cannot be subclassed is cached and returned as itself. DevExpress raises
			// a ViewModelSourceException for such a type, for example a sealed class.
			return types.GetOrAdd(type, t => CanSubclass(t) ? Build(t) : t);
		}

		private static bool CanSubclass (Type type)
		{
			return type.IsClass && type.IsPublic && !type.IsSealed && !type.IsAbstract && !type.ContainsGenericParameters
				&& type.GetProperties(BindingFlags.Instance | BindingFlags.Public).Any(IsBindable);
		}

		private static bool IsBindable (PropertyInfo property)
		{
			MethodInfo getter = property.GetGetMethod();
			MethodInfo setter = property.GetSetMethod(true);
			return getter != null && setter != null && setter.IsVirtual && !setter.IsFinal && (setter.IsPublic || setter.IsFamily || setter.IsFamilyOrAssembly)
				&& property.GetIndexParameters().Length == 0 && !Notifies(setter);
		}

		/// <summary>The setter calls a method that announces a change (its call instructions are read).</summary>
		private static bool Notifies (MethodInfo setter)
		{
			byte[] il = setter.GetMethodBody()?.GetILAsByteArray() ?? new byte[0];
			for (int i = 0; i + 4 < il.Length; i++)
			{
				if (il[i] != 0x28 && il[i] != 0x6F)
					continue;
				try
				{
					MethodBase called = setter.Module.ResolveMethod(BitConverter.ToInt32(il, i + 1), setter.DeclaringType.GetGenericArguments(), null);
					if (called.Name.Contains("PropertyChanged") || called.Name.StartsWith("SetProperty", StringComparison.Ordinal))
						return true;
				}
				catch (ArgumentException)
				{
				}
			}
			return false;
		}

		private static Type Build (Type type)
		{
			lock (types)
			{
				if (module == null)
					module = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("DevExpress.Mvvm.POCO.Proxies"), AssemblyBuilderAccess.Run).DefineDynamicModule("Proxies");
				TypeBuilder builder = module.DefineType(type.FullName + "_" + Guid.NewGuid().ToString("N"), TypeAttributes.Public | TypeAttributes.Class, type);
				foreach (ConstructorInfo constructor in type.GetConstructors(Members).Where(c => c.IsPublic || c.IsFamily || c.IsFamilyOrAssembly))
				{
					Type[] parameters = constructor.GetParameters().Select(p => p.ParameterType).ToArray();
					ILGenerator il = builder.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, parameters).GetILGenerator();
					il.Emit(OpCodes.Ldarg_0);
					for (int i = 0; i < parameters.Length; i++)
						il.Emit(OpCodes.Ldarg, i + 1);
					il.Emit(OpCodes.Call, constructor);
					il.Emit(OpCodes.Ret);
				}
				MethodInfo raise = RaiseMethod(type, builder);
				// Only property setters are overridden. No commands are generated for public
				// methods, unlike DevExpress POCO view models, which expose a <Method>Command
				// property for each such method.
				foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(IsBindable))
					OverrideSetter(builder, type, property, raise);
				return builder.CreateType();
			}
		}

		/// <summary>The view model's RaisePropertyChanged(string), or one over a PropertyChanged event the subclass adds.</summary>
		private static MethodInfo RaiseMethod (Type type, TypeBuilder builder)
		{
			MethodInfo own = type.GetMethods(Members).FirstOrDefault(m => m.Name == "RaisePropertyChanged" && !m.IsPrivate && !m.IsAssembly
				&& m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(string));
			if (own != null || typeof(INotifyPropertyChanged).IsAssignableFrom(type))
				return own;
			builder.AddInterfaceImplementation(typeof(INotifyPropertyChanged));
			FieldBuilder field = builder.DefineField("propertyChanged", typeof(PropertyChangedEventHandler), FieldAttributes.Private);
			EventBuilder @event = builder.DefineEvent("PropertyChanged", EventAttributes.None, typeof(PropertyChangedEventHandler));
			const MethodAttributes accessor = MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.NewSlot | MethodAttributes.SpecialName;
			foreach (string name in new[] { "add", "remove" })
			{
				MethodBuilder method = builder.DefineMethod(name + "_PropertyChanged", accessor, typeof(void), new[] { typeof(PropertyChangedEventHandler) });
				ILGenerator il = method.GetILGenerator();
				il.Emit(OpCodes.Ldarg_0);
				il.Emit(OpCodes.Ldarg_0);
				il.Emit(OpCodes.Ldfld, field);
				il.Emit(OpCodes.Ldarg_1);
				il.Emit(OpCodes.Call, typeof(Delegate).GetMethod(name == "add" ? "Combine" : "Remove", new[] { typeof(Delegate), typeof(Delegate) }));
				il.Emit(OpCodes.Castclass, typeof(PropertyChangedEventHandler));
				il.Emit(OpCodes.Stfld, field);
				il.Emit(OpCodes.Ret);
				if (name == "add")
					@event.SetAddOnMethod(method);
				else
					@event.SetRemoveOnMethod(method);
				builder.DefineMethodOverride(method, typeof(INotifyPropertyChanged).GetMethod(name + "_PropertyChanged"));
			}
			MethodBuilder raise = builder.DefineMethod("RaisePropertyChanged", MethodAttributes.Family | MethodAttributes.HideBySig, typeof(void), new[] { typeof(string) });
			ILGenerator ril = raise.GetILGenerator();
			Label none = ril.DefineLabel();
			ril.Emit(OpCodes.Ldarg_0);
			ril.Emit(OpCodes.Ldfld, field);
			ril.Emit(OpCodes.Brfalse_S, none);
			ril.Emit(OpCodes.Ldarg_0);
			ril.Emit(OpCodes.Ldfld, field);
			ril.Emit(OpCodes.Ldarg_0);
			ril.Emit(OpCodes.Ldarg_1);
			ril.Emit(OpCodes.Newobj, typeof(PropertyChangedEventArgs).GetConstructor(new[] { typeof(string) }));
			ril.Emit(OpCodes.Callvirt, typeof(PropertyChangedEventHandler).GetMethod("Invoke"));
			ril.MarkLabel(none);
			ril.Emit(OpCodes.Ret);
			return raise;
		}

		private static void OverrideSetter (TypeBuilder builder, Type type, PropertyInfo property, MethodInfo raise)
		{
			MethodInfo getter = property.GetGetMethod();
			MethodInfo setter = property.GetSetMethod(true);
			// Only a parameterless On<Property>Changed is found. DevExpress also calls one that
			// takes the old value, and it calls On<Property>Changing before the value is set.
			MethodInfo changed = type.GetMethod("On" + property.Name + "Changed", Members, null, Type.EmptyTypes, null);
			if (changed != null && (changed.IsPrivate || changed.IsAssembly))
				changed = null;
			MethodBuilder method = builder.DefineMethod(setter.Name, (setter.Attributes & MethodAttributes.MemberAccessMask) | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.SpecialName, typeof(void), new[] { property.PropertyType });
			ILGenerator il = method.GetILGenerator();
			LocalBuilder old = il.DeclareLocal(property.PropertyType);
			Label end = il.DefineLabel();
			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Call, getter);
			il.Emit(OpCodes.Stloc, old);
			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Ldarg_1);
			il.Emit(OpCodes.Call, setter);
			il.Emit(OpCodes.Ldloc, old);
			if (property.PropertyType.IsValueType)
				il.Emit(OpCodes.Box, property.PropertyType);
			il.Emit(OpCodes.Ldarg_1);
			if (property.PropertyType.IsValueType)
				il.Emit(OpCodes.Box, property.PropertyType);
			il.Emit(OpCodes.Call, typeof(object).GetMethod("Equals", new[] { typeof(object), typeof(object) }));
			il.Emit(OpCodes.Brtrue, end);
			if (raise != null)
			{
				il.Emit(OpCodes.Ldarg_0);
				il.Emit(OpCodes.Ldstr, property.Name);
				il.Emit(raise is MethodBuilder ? OpCodes.Call : (raise.IsVirtual ? OpCodes.Callvirt : OpCodes.Call), raise);
			}
			if (changed != null)
			{
				il.Emit(OpCodes.Ldarg_0);
				il.Emit(OpCodes.Callvirt, changed);
			}
			il.MarkLabel(end);
			il.Emit(OpCodes.Ret);
			builder.DefineMethodOverride(method, setter);
		}
	}
}
