// Stand-in for DevExpress MVVM (DevExpress.Mvvm.dll), written for this project from how its code calls it:
// ViewModelSource makes the POCO subclass of a view model at run time (System.Reflection.Emit).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;

namespace DevExpress.Mvvm.POCO
{
    /// <summary>
    /// Creates view models through a generated subclass that: raises PropertyChanged from the setters
    /// of virtual properties; answers virtual get-only service properties ([ServiceProperty], or an
    /// interface type named …Service) with GetService; exposes each public void method with at most
    /// one parameter as the "…Command" property (enabled by a "Can…" method when there is one); and
    /// implements INotifyPropertyChanged, ISupportServices and ISupportParentViewModel where the
    /// class does not already.
    /// </summary>
    public static class ViewModelSource
    {
        static readonly Dictionary<Type, Type> pocoTypes = new Dictionary<Type, Type>();
        static ModuleBuilder module;

        public static T Create<T>() where T : class { return (T)Create(typeof(T)); }
        public static object Create(Type type) { return Activator.CreateInstance(GetPOCOType(type)); }

        /// <summary>Runs the constructor call of the expression (with its arguments and initializers) on the POCO type.</summary>
        public static T Create<T>(Expression<Func<T>> constructorExpression) where T : class
        {
            Expression body = constructorExpression.Body;
            NewExpression newExpression = body as NewExpression ?? (body as MemberInitExpression)?.NewExpression;
            if (newExpression == null) throw new ArgumentException("The expression must be a constructor call: () => new T(...).", nameof(constructorExpression));
            Type[] parameterTypes = newExpression.Constructor.GetParameters().Select(p => p.ParameterType).ToArray();
            Expression create = Expression.New(GetPOCOType(newExpression.Type).GetConstructor(parameterTypes), newExpression.Arguments);
            if (body is MemberInitExpression init) create = Expression.MemberInit((NewExpression)create, init.Bindings);
            return Expression.Lambda<Func<T>>(create).Compile()();
        }

        public static Type GetPOCOType(Type type)
        {
            lock (pocoTypes)
            {
                if (!pocoTypes.TryGetValue(type, out Type poco)) pocoTypes[type] = poco = Build(type);
                return poco;
            }
        }

        static Type Build(Type baseType)
        {
            if (module == null)
                module = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("DevExpress.Mvvm.POCO.Runtime"), AssemblyBuilderAccess.Run).DefineDynamicModule("POCO");
            TypeBuilder tb = module.DefineType(baseType.FullName + "_" + pocoTypes.Count, TypeAttributes.Public | TypeAttributes.Class, baseType);

            foreach (ConstructorInfo ctor in baseType.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Where(c => c.IsPublic || c.IsFamily || c.IsFamilyOrAssembly))
            {
                Type[] types = ctor.GetParameters().Select(p => p.ParameterType).ToArray();
                ILGenerator il = tb.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, types).GetILGenerator();
                for (int i = 0; i <= types.Length; i++) il.Emit(OpCodes.Ldarg, i);
                il.Emit(OpCodes.Call, ctor);
                il.Emit(OpCodes.Ret);
            }

            if (!typeof(INotifyPropertyChanged).IsAssignableFrom(baseType))
            {
                tb.AddInterfaceImplementation(typeof(INotifyPropertyChanged));
                EventInfo changed = typeof(INotifyPropertyChanged).GetEvent(nameof(INotifyPropertyChanged.PropertyChanged));
                Implement(tb, changed.GetAddMethod(), nameof(POCOHelper.AddPropertyChanged));
                Implement(tb, changed.GetRemoveMethod(), nameof(POCOHelper.RemovePropertyChanged));
            }
            if (!typeof(ISupportServices).IsAssignableFrom(baseType))
            {
                tb.AddInterfaceImplementation(typeof(ISupportServices));
                Implement(tb, typeof(ISupportServices).GetProperty(nameof(ISupportServices.ServiceContainer)).GetGetMethod(), nameof(POCOHelper.GetServiceContainer));
            }
            if (!typeof(ISupportParentViewModel).IsAssignableFrom(baseType))
            {
                tb.AddInterfaceImplementation(typeof(ISupportParentViewModel));
                PropertyInfo parent = typeof(ISupportParentViewModel).GetProperty(nameof(ISupportParentViewModel.ParentViewModel));
                Implement(tb, parent.GetGetMethod(), nameof(POCOHelper.GetParentViewModel));
                Implement(tb, parent.GetSetMethod(), nameof(POCOHelper.SetParentViewModel));
            }

            var names = new HashSet<string>();
            foreach (PropertyInfo property in baseType.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                MethodInfo getter = property.GetGetMethod(true), setter = property.GetSetMethod(true);
                if (!names.Add(property.Name) || property.GetIndexParameters().Length > 0 || !Overridable(getter)) continue;
                ServicePropertyAttribute service = property.GetCustomAttribute<ServicePropertyAttribute>();
                if (setter == null && property.PropertyType.IsInterface && (service != null || property.PropertyType.Name.EndsWith("Service")))
                {
                    ILGenerator il = Override(tb, getter).GetILGenerator();
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldc_I4, (int)(service?.SearchMode ?? ServiceSearchMode.PreferLocal));
                    il.Emit(OpCodes.Call, typeof(POCOHelper).GetMethod(nameof(POCOHelper.GetService)).MakeGenericMethod(property.PropertyType));
                    il.Emit(OpCodes.Ret);
                }
                else if (Overridable(setter))
                {
                    // After storing the value, this setter only raises PropertyChanged. DevExpress
                    // POCO setters also call a matching On<Property>Changed or
                    // On<Property>Changing method when the view model declares one, which this
                    // generated setter never does.
                    ILGenerator il = Override(tb, setter).GetILGenerator();
                    Label done = il.DefineLabel();
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Call, getter);
                    il.Emit(OpCodes.Ldarg_1);
                    il.Emit(OpCodes.Call, typeof(POCOHelper).GetMethod(nameof(POCOHelper.AreEqual)).MakeGenericMethod(property.PropertyType));
                    il.Emit(OpCodes.Brtrue, done);
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldarg_1);
                    il.Emit(OpCodes.Call, setter);
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldstr, property.Name);
                    il.Emit(OpCodes.Call, typeof(POCOHelper).GetMethod(nameof(POCOHelper.RaisePropertyChanged)));
                    il.MarkLabel(done);
                    il.Emit(OpCodes.Ret);
                }
            }

            foreach (MethodInfo method in baseType.GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                string name = method.Name + "Command";
                // Only void methods become commands here. DevExpress also turns public methods
                // that return Task into AsyncCommand properties, but this stub skips them.
                if (method.IsSpecialName || method.IsGenericMethodDefinition || method.ReturnType != typeof(void)
                    || method.DeclaringType == typeof(object) || method.DeclaringType.Assembly == typeof(POCOHelper).Assembly
                    || method.GetParameters().Length > 1 || method.GetParameters().Any(p => p.ParameterType.IsByRef)
                    || !names.Add(name) || baseType.GetMember(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Length > 0) continue;
                MethodBuilder get = tb.DefineMethod("get_" + name, MethodAttributes.Public | MethodAttributes.HideBySig | MethodAttributes.SpecialName, typeof(ICommand), Type.EmptyTypes);
                ILGenerator il = get.GetILGenerator();
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldc_I4, POCOHelper.AddCommandMethod(method));
                il.Emit(OpCodes.Call, typeof(POCOHelper).GetMethod(nameof(POCOHelper.GetCommand)));
                il.Emit(OpCodes.Ret);
                tb.DefineProperty(name, PropertyAttributes.None, typeof(ICommand), Type.EmptyTypes).SetGetMethod(get);
            }
            return tb.CreateType();
        }

        static bool Overridable(MethodInfo method)
        {
            return method != null && method.IsVirtual && !method.IsFinal && (method.IsPublic || method.IsFamily || method.IsFamilyOrAssembly);
        }
        static MethodBuilder Override(TypeBuilder tb, MethodInfo method)
        {
            MethodAttributes access = method.IsPublic ? MethodAttributes.Public : MethodAttributes.Family;
            return tb.DefineMethod(method.Name, access | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.SpecialName,
                method.ReturnType, method.GetParameters().Select(p => p.ParameterType).ToArray());
        }
        /// <summary>Explicit implementation of an interface method that hands this and its arguments to a POCOHelper method.</summary>
        static void Implement(TypeBuilder tb, MethodInfo interfaceMethod, string helper)
        {
            Type[] types = interfaceMethod.GetParameters().Select(p => p.ParameterType).ToArray();
            MethodBuilder mb = tb.DefineMethod(interfaceMethod.DeclaringType.FullName + "." + interfaceMethod.Name,
                MethodAttributes.Private | MethodAttributes.HideBySig | MethodAttributes.NewSlot | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.SpecialName,
                interfaceMethod.ReturnType, types);
            ILGenerator il = mb.GetILGenerator();
            for (int i = 0; i <= types.Length; i++) il.Emit(OpCodes.Ldarg, i);
            il.Emit(OpCodes.Call, typeof(POCOHelper).GetMethod(helper));
            il.Emit(OpCodes.Ret);
            tb.DefineMethodOverride(mb, interfaceMethod);
        }
    }

    public static class POCOViewModelExtensions
    {
        public static T GetService<T>(this object viewModel, ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal) where T : class
        {
            return Services(viewModel).GetService<T>(searchMode);
        }
        public static T GetService<T>(this object viewModel, string key, ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal) where T : class
        {
            return Services(viewModel).GetService<T>(key, searchMode);
        }
        public static void RaisePropertyChanged<T, TProperty>(this T viewModel, Expression<Func<T, TProperty>> propertyExpression)
        {
            POCOHelper.RaisePropertyChanged(viewModel, GetPropertyName(propertyExpression));
        }

        static IServiceContainer Services(object viewModel)
        {
            return (viewModel as ISupportServices ?? throw new InvalidOperationException("The view model is not made by ViewModelSource.Create and has no services.")).ServiceContainer;
        }
        internal static string GetPropertyName(LambdaExpression expression)
        {
            Expression body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            return (body as MemberExpression)?.Member.Name ?? throw new ArgumentException("The expression must name a property: x => x.Property.");
        }
    }
}

namespace DevExpress.Mvvm.Native
{
    /// <summary>What the generated POCO types call; their per-instance state lives here.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class POCOHelper
    {
        class State
        {
            public PropertyChangedEventHandler PropertyChanged;
            public IServiceContainer Services;
            public object Parent;
            public readonly Dictionary<int, ICommand> Commands = new Dictionary<int, ICommand>();
        }
        static readonly ConditionalWeakTable<object, State> states = new ConditionalWeakTable<object, State>();
        static readonly List<MethodInfo> commandMethods = new List<MethodInfo>();

        public static void AddPropertyChanged(object vm, PropertyChangedEventHandler handler) { states.GetOrCreateValue(vm).PropertyChanged += handler; }
        public static void RemovePropertyChanged(object vm, PropertyChangedEventHandler handler) { states.GetOrCreateValue(vm).PropertyChanged -= handler; }
        public static void RaisePropertyChanged(object vm, string propertyName)
        {
            if (vm is BindableBase bindable) bindable.RaisePropertyChangedInternal(propertyName);
            else if (states.TryGetValue(vm, out State state)) state.PropertyChanged?.Invoke(vm, new PropertyChangedEventArgs(propertyName));
        }
        public static bool AreEqual<T>(T oldValue, T newValue) { return EqualityComparer<T>.Default.Equals(oldValue, newValue); }

        public static IServiceContainer GetServiceContainer(object vm)
        {
            State state = states.GetOrCreateValue(vm);
            return state.Services ?? (state.Services = new ServiceContainer(vm));
        }
        public static T GetService<T>(object vm, int searchMode) where T : class
        {
            return ((ISupportServices)vm).ServiceContainer.GetService<T>((ServiceSearchMode)searchMode);
        }
        public static object GetParentViewModel(object vm) { return states.GetOrCreateValue(vm).Parent; }
        public static void SetParentViewModel(object vm, object parent) { states.GetOrCreateValue(vm).Parent = parent; }

        internal static int AddCommandMethod(MethodInfo method)
        {
            commandMethods.Add(method);
            return commandMethods.Count - 1;
        }
        /// <summary>The command of a method (made once per view model): DelegateCommand, or DelegateCommand&lt;T&gt; for a method with a parameter.</summary>
        public static ICommand GetCommand(object vm, int methodIndex)
        {
            State state = states.GetOrCreateValue(vm);
            if (state.Commands.TryGetValue(methodIndex, out ICommand command)) return command;
            MethodInfo method = commandMethods[methodIndex];
            Type[] types = method.GetParameters().Select(p => p.ParameterType).ToArray();
            MethodInfo can = vm.GetType().GetMethod("Can" + method.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, types, null);
            if (can != null && can.ReturnType != typeof(bool)) can = null;
            if (types.Length == 0)
                command = new DelegateCommand((Action)Delegate.CreateDelegate(typeof(Action), vm, method), can == null ? null : (Func<bool>)Delegate.CreateDelegate(typeof(Func<bool>), vm, can));
            else
                command = (ICommand)typeof(POCOHelper).GetMethod(nameof(CreateCommand), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(types).Invoke(null, new object[] { vm, method, can });
            return state.Commands[methodIndex] = command;
        }
        static ICommand CreateCommand<T>(object vm, MethodInfo method, MethodInfo can)
        {
            return new DelegateCommand<T>((Action<T>)Delegate.CreateDelegate(typeof(Action<T>), vm, method), can == null ? null : (Func<T, bool>)Delegate.CreateDelegate(typeof(Func<T, bool>), vm, can));
        }
    }
}
