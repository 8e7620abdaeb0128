using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using System.Text.Json;
using System.Threading.Tasks;
using galneTra.Platform.Standard.Models;
using Humanizer;
using Microsoft.CSharp.RuntimeBinder;

namespace galneTra.Platform.Standard.Extensions
{
    /// <summary>
    /// Reflection helpers shared by the platform: display names and descriptions, attribute scans,
    /// method invocation with arguments taken from a service container, and conversion of values to
    /// and from a PersistedObject text record.
    /// </summary>
    public static class ReflectionExtensions
    {
        public static bool IsGenericList(this object o)
        {
            var oType = o.GetType();
            return oType.IsGenericType && (oType.GetGenericTypeDefinition() == typeof(List<>));
        }

        public static string GetAssemblyName(this Type type) => type.Assembly.GetName().Name;

        public static string GetTypeName(this Type type) => type.FullName;

        /// <summary>
        /// Gets the property idnetity.
        /// </summary>
        /// <param name="memberInfo">The member information.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">memberInfo</exception>
        public static (string name, Type type, string typeDefinition, string assemblyName) GetPropertyIdentity(this MemberInfo memberInfo)
        {
            Type propType;
            switch (memberInfo)
            {
                case PropertyInfo propertyInfo:
                    propType = propertyInfo.PropertyType;
                    break;

                case FieldInfo fieldInfo:
                    propType = fieldInfo.FieldType;
                    break;
                default:
                    // Only properties and fields are supported.
                    throw new ArgumentOutOfRangeException(nameof(memberInfo));
            }

            if (propType.IsGenericType)
            {
                var baseDefinition = propType.GetGenericTypeDefinition();
                var genericArguments = propType.GetGenericArguments();
                // Generic arguments are written by full name, separated by commas. For a property
                // of type List<int>, typeDefinition is
                // "System.Collections.Generic.List`1<System.Int32>" and type is List<>.
                var genericArgumentsDefinition = string.Join(",", genericArguments.Select(e => e.FullName));
                return (
                    PropertyName(memberInfo),
                    baseDefinition,
                    $"{baseDefinition.FullName}<{genericArgumentsDefinition}>",
                    GetAssemblyName(baseDefinition)
                );
            }

            // For arrays, the element type is returned rather than the array type. An int[]
            // property gives "System.Int32[]".
            if (propType.IsArray)
            {
                var element = propType.GetElementType();
                return (PropertyName(memberInfo), element, $"{element?.FullName}[]", GetAssemblyName(element));
            }

            // Nullable<T> is generic, so the generic branch above already catches it. This branch
            // is therefore never reached. An int? property yields
            // "System.Nullable`1<System.Int32>".
            if (propType.IsGenericType && propType.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                var element = propType.GetGenericArguments()[0];
                return (PropertyName(memberInfo), element, $"{element.FullName}?", GetAssemblyName(element));
            }

            return (PropertyName(memberInfo), propType, propType.FullName, GetAssemblyName(propType));
        }

        /// <summary>
        /// Properties the name.
        /// </summary>
        /// <param name="memberInfo">The member information.</param>
        public static string PropertyName(this MemberInfo memberInfo)
        {
            try
            {
                var displayAttribute = memberInfo.GetCustomAttribute<DisplayAttribute>();
                // The precedence is Display.Name, then Display.Description, then the member name
                // humanized by Humanizer. Errors such as a missing resource for a localized
                // display fall back to the humanized name.
                return displayAttribute?.GetName() ?? displayAttribute?.GetDescription() ?? memberInfo.Name.Humanize();
            }
            catch (Exception exc)
            {
                Console.Error.WriteLine(exc);
                return memberInfo.Name.Humanize();
            }
        }

        public static string PropertyName(this Type type, string propertyName)
        {
            // If there is no public property with that name, the raw name is humanized instead.
            return type.GetProperty(propertyName)?.PropertyName() ?? propertyName.Humanize();
        }

        public static string? GetDescription(this MemberInfo memberInfo)
        {
            try
            {
                var displayAttribute = memberInfo.GetCustomAttribute<DisplayAttribute>();
                return displayAttribute?.GetDescription();
            }
            catch (Exception exc)
            {
                Console.Error.WriteLine(exc);
                return null;
            }
        }

        /// <summary>
        /// Properties the name.
        /// </summary>
        /// <typeparam name="TProp">The type of the property.</typeparam>
        /// <param name="propertyExpression">The property expression.</param>
        public static string PropertyName<TProp>(this Expression<Func<TProp, bool>> propertyExpression)
        {
            // Only a direct member access body is recognized. Any other body returns null.
            if (propertyExpression.Body is not MemberExpression memberExpression) return null;
            return memberExpression.Member.PropertyName();
        }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <typeparam name="TProp">The type of the property.</typeparam>
        /// <param name="propertyExpression">The property expression.</param>
        public static string GetPropertyName<TProp>(this Expression<Func<TProp, bool>> propertyExpression)
        {
            var memberExpression = propertyExpression.Body as MemberExpression;
            return memberExpression?.Member.Name;
        }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <typeparam name="TModel">The type of the model.</typeparam>
        /// <typeparam name="TProperty">The type of the property.</typeparam>
        /// <param name="propertyGetterExpression">The property getter expression.</param>
        public static string GetPropertyName<TModel, TProperty>(this Expression<Func<TModel, TProperty>> propertyGetterExpression)
        {
            var memberExpression = propertyGetterExpression.Body as MemberExpression;
            return memberExpression?.Member.Name;
        }

        /// <summary>
        /// Gets the types with attribute.
        /// </summary>
        /// <typeparam name="TAttribute">The type of the attribute.</typeparam>
        /// <param name="assembly">The assembly.</param>
        public static IEnumerable<Type> GetTypesWithAttribute<TAttribute>(this Assembly assembly)
        {
            // Inherited attributes count here. The AppDomain and assembly-list overloads below
            // check only attributes declared on the type itself.
            return assembly.GetTypes().Where(e => e.GetCustomAttributes(typeof(TAttribute), true).Length > 0);
        }

        /// <summary>
        /// Gets the types with attribute.
        /// </summary>
        /// <typeparam name="TAttribute">The type of the attribute.</typeparam>
        /// <param name="assemblyLoadContext">The assembly load context.</param>
        public static IEnumerable<Type> GetTypesWithAttribute<TAttribute>(this AssemblyLoadContext assemblyLoadContext)
        {
            // Dynamic assemblies are skipped before their types are read.
            return assemblyLoadContext.Assemblies.Where(e => !e.IsDynamic).SelectMany(e => e.GetTypesWithAttribute<TAttribute>());
        }

        /// <summary>
        /// Converts to expression.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="predicate">The predicate.</param>
        public static Expression<Func<T, bool>> ToExpression<T>(this Func<T, bool> predicate)
        {
            var parameterExpression = Expression.Parameter(typeof(T), "e");
            // The compiled delegate is embedded as a constant inside an Invoke node. The resulting
            // expression can run in memory, but a query provider cannot translate it.
            return Expression.Lambda<Func<T, bool>>(Expression.Invoke(Expression.Constant(predicate), parameterExpression), parameterExpression);
        }

        /// <summary>
        /// Determines whether the specified type is dictionary.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        ///   <c>true</c> if the specified type is dictionary; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsDictionary(this Type type)
        {
            return type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Dictionary<,>));
        }

        /// <summary>
        /// Determines whether the specified type is dictionary.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="keyType">Type of the key.</param>
        /// <param name="valueType">Type of the value.</param>
        /// <returns>
        ///   <c>true</c> if the specified type is dictionary; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsDictionary(this Type type, out Type keyType, out Type valueType)
        {
            if (!type.IsDictionary())
            {
                keyType = null;
                valueType = null;
                return false;
            }
            var dictionaryTypes = type.GetGenericArguments();
            keyType = dictionaryTypes[0];
            valueType = dictionaryTypes[1];
            return true;
        }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <typeparam name="TEntity">The type of the entity.</typeparam>
        /// <typeparam name="TProperty">The type of the property.</typeparam>
        /// <param name="property">The property.</param>
        public static string PropertyName<TEntity, TProperty>(this Expression<Func<TEntity, TProperty>> property)
        {
            var lambda = (LambdaExpression)property;
            MemberExpression memberExpression;
            // Value-type members that are converted to object arrive wrapped in a Convert node,
            // which is unwrapped here. Anything that is not a property access throws an
            // InvalidCastException.
            if (lambda.Body is UnaryExpression unaryExpression)
            {
                memberExpression = (MemberExpression)(unaryExpression.Operand);
            }
            else
            {
                memberExpression = (MemberExpression)(lambda.Body);
            }

            return ((PropertyInfo)memberExpression.Member).Name;
        }

        /// <summary>
        /// Gets the property information from the specified property.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="TProperty">The type of the property.</typeparam>
        /// <param name="property">The property.</param>
        /// <exception cref="System.ArgumentException">Expression is not a property</exception>
        public static PropertyInfo GetPropertyInfo<T, TProperty>(this Expression<Func<T, TProperty>> property)
        {
            // A field access does not throw here; it returns null because of the "as" cast.
            return property.Body is MemberExpression memberExpression ? memberExpression.Member as PropertyInfo : throw new ArgumentException("Expression is not a property", nameof(property));
        }

        /// <summary>
        /// Runs the specified action.
        /// </summary>
        /// <param name="action">The action.</param>
        public static async Task Run(this Action action)
        {
            try
            {
                // A null action is a no-op.
                if (action == null) return;

                // Async lambdas bound to an Action are async void. Task.Run only waits until the
                // first await, not until the action completes. Exceptions from either path are
                // swallowed.
                if (action.IsAsync())
                {
                    await Task.Run(action);
                }
                else
                {
                    action();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Determines whether the specified action is asynchronous.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <returns>
        ///   <c>true</c> if the specified action is asynchronous; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsAsync(this Action action)
        {
            var method = action.Method;

            // Only detects async lambdas and methods, by their state machine attribute.
            return method.IsDefined(typeof(AsyncStateMachineAttribute), inherit: false);
        }

        /// <summary>
        /// Determines whether the specified type is nullable.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        ///   <c>true</c> if the specified type is nullable; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsNullable(this Type type)
        {
            return IsGenericType(type, typeof(Nullable<>));
        }

        /// <summary>
        /// Determines whether this instance is generic type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="genericType">Type of the generic.</param>
        /// <returns>
        ///   <c>true</c> if the specified type is generic type; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsGenericType(this Type type, Type genericType)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == genericType;
        }

        /// <summary>
        /// Gets the attribute.
        /// </summary>
        /// <typeparam name="TAttribute">The type of the attribute.</typeparam>
        /// <param name="value">The value.</param>
        public static TAttribute GetAttribute<TAttribute>(this object value)
            where TAttribute : Attribute
        {
            var type = value.GetType();
            return (TAttribute)type.GetCustomAttribute<TAttribute>();
        }

        /// <summary>
        /// Gets the attribute.
        /// </summary>
        /// <typeparam name="TAttribute">The type of the attribute.</typeparam>
        /// <param name="value">The value.</param>
        public static TAttribute GetAttribute<TAttribute>(this Type value)
            where TAttribute : Attribute
        {
            return (TAttribute)value.GetCustomAttribute<TAttribute>();
        }

        /// <summary>
        /// Gets the display.
        /// </summary>
        /// <param name="type">The type.</param>
        public static (string name, string description) GetDisplay(this Type type)
        {
            try
            {
                var displayAttribute = type.GetAttribute<DisplayAttribute>();
                // Without a Display name, the plain CLR type name is used. It is not humanized,
                // unlike member names.
                var name = displayAttribute?.GetName() ?? type.Name;
                var description = displayAttribute?.GetDescription();
                return (name, description);
            }
            catch (Exception exception)
            {
                // Break is ignored when no debugger is attached.
                Debugger.Break();
                Console.Error.WriteLine(exception);
                return (type.Name, null);
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <param name="type">The type.</param>
        public static string GetName(this Type type)
        {
            return type.GetDisplay().name;
        }

        /// <summary>
        /// Gets the field value.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="fieldName">Name of the field.</param>
        public static object GetFieldValue(this object instance, string fieldName)
        {
            // Searches static and non-public fields too, but only on the runtime type itself.
            // Private fields declared on a base class are not found.
            var field = instance.GetType().GetField(fieldName, BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return field != null ? field.GetValue(instance) : null;
        }

        public static IEnumerable<(string propertyName, TProperty value)> GetProperties<TProperty>(this object instance)
            where TProperty : class
        {
            var instanceType = instance.GetType();
            // DeclaredOnly leaves out inherited properties.
            var properties = instanceType.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);

            foreach (var property in properties)
            {
                // Only properties whose declared type can be assigned to TProperty are yielded.
                if (!property.PropertyType.Implement<TProperty>()) continue;

                yield return (property.Name, (TProperty)property.GetValue(instance));
            }
        }

        public static object DefaultValue(this Type type)
        {
            // A value type gets its zeroed default; every other type gets null.
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        public static IEnumerable<Type> GetTypesWithAttribute<TAttribute>(this AppDomain domain)
        {
            return domain.GetAssemblies().SelectMany(assembly => assembly.GetTypes(), (assembly, type) => new { assembly, type }).Where(t => t.type.GetCustomAttributes(typeof(TAttribute), false).Any()).Select(t => t.type);
        }

        public static IEnumerable<Type> GetTypesWithAttribute<TAttribute>(this IEnumerable<Assembly> assemblies)
        {
            return assemblies.SelectMany(assembly => assembly.GetTypes(), (assembly, type) => new { assembly, type }).Where(t => t.type.GetCustomAttributes(typeof(TAttribute), false).Any()).Select(t => t.type);
        }

        public static bool Implement<T>(this Type implementedType)
            where T : class
        {
            var interfaceType = typeof(T);
            return interfaceType.IsAssignableFrom(implementedType);
        }

        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <typeparam name="TValue">The type of the value.</typeparam>
        /// <param name="instance">The instance.</param>
        /// <param name="propertyName">Name of the property.</param>
        public static TValue GetPropertyValue<TValue>(this object instance, string propertyName)
        {
            try
            {
                // A missing property, or a value that cannot be cast, both produce default instead
                // of an error.
                return (TValue)instance.GetPropertyValue(propertyName) ?? default;
            }
            catch
            {
                return default;
            }
        }

        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="propertyName">Name of the property.</param>
        public static object GetPropertyValue(this object instance, string propertyName)
        {
            try
            {
                var property = instance.GetType().GetProperty(propertyName);
                return property?.GetValue(instance, null);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Sets the property value.
        /// </summary>
        /// <typeparam name="TValue">The type of the value.</typeparam>
        /// <param name="instance">The instance.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        public static void SetPropertyValue<TValue>(this object instance, string propertyName, TValue value)
        {
            // When the property is missing, the call does nothing. A type mismatch throws from
            // SetValue.
            instance.GetType().GetProperty(propertyName)?.SetValue(instance, value);
        }

        /// <summary>
        /// Determines whether this instance is override.
        /// </summary>
        /// <param name="methodInfo">The method information.</param>
        /// <returns>
        ///   <c>true</c> if the specified method information is override; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsOverride(this MethodInfo methodInfo)
        {
            // True for any override, because the base definition is declared on an ancestor. A new
            // slot or a non-virtual method compares equal and returns false.
            return methodInfo.GetBaseDefinition().DeclaringType != methodInfo.DeclaringType;
        }

        private static object Run(this MethodInfo methodInfo, object instance, params object[] parameters)
        {
            if (methodInfo.ReturnType == typeof(void))
            {
                // A void method is invoked without DoNotWrapExceptions, so its exceptions arrive
                // wrapped in TargetInvocationException. Non-void methods throw the original
                // exception.
                methodInfo.Invoke(instance, parameters);
                return null;
            }

            return methodInfo.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, parameters, null);
        }

        public static async Task InvokeAsync(this MethodInfo methodInfo, object instance, params object[] parameters)
        {
            // A synchronous method is invoked with the default flags, so its exceptions arrive
            // wrapped. The async branch passes them through unwrapped.
            if (!methodInfo.IsAsync()) methodInfo.Invoke(instance, parameters);
            else
            {
                dynamic task = methodInfo.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, parameters, null);
                // A null task is skipped rather than awaited.
                if (task != null) await task.ConfigureAwait(false);
            }
        }

        public static async Task<TReturn> InvokeAsync<TReturn>(this MethodInfo methodInfo, object instance, params object[] parameters)
        {
            ArgumentNullException.ThrowIfNull(methodInfo);

            if (!methodInfo.IsAsync())
            {
                // Synchronous methods go through Run, which handles void returns and otherwise
                // passes exceptions through unwrapped.
                var result = methodInfo.Run(instance, parameters);
                return (TReturn)result;
            }

            if (methodInfo.ReturnType == typeof(void))
            {
                // An async void method has no result to return
                await methodInfo.InvokeAsync(instance, parameters);
                // Async void cannot be awaited for completion. The call starts the method and
                // returns default for TReturn.
                return await Task.FromResult<TReturn>(default);
            }

            dynamic taskResult;
            // Only a generic method definition is closed. It is closed over its own generic
            // parameters.
            if (methodInfo.IsGenericMethod && methodInfo.IsGenericMethodDefinition)
            {
                var genericArgs = methodInfo.GetGenericArguments();
                taskResult = methodInfo.MakeGenericMethod(genericArgs).Invoke(instance, BindingFlags.DoNotWrapExceptions, null, parameters, null);
            }
            else
            {
                taskResult = methodInfo.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, parameters, null);
            }

            // A non-void async method that hands back a null task is reported here as an
            // ArgumentNullException, instead of failing when it is awaited.
            ArgumentNullException.ThrowIfNull(taskResult);

            // The result is dynamic, so awaiting it works for any awaitable. The Result property
            // is then read by name; a plain Task has no generic result, so this returns default.
            await taskResult.ConfigureAwait(false);
            if (!methodInfo.ReturnType.IsGenericType) return default;
            return (TReturn)taskResult.GetType().GetProperty("Result")?.GetValue(taskResult);
        }

        // Called, when we are sure, that the method is a fast method and returns is void type
        public static void Invoke(this IServiceProvider serviceProvider, MethodInfo methodInfo, object instance, params object[] objects)
        {
            if (methodInfo == null) return;

            // The method gets its arguments from the caller's objects first, then from the
            // container.
            var methodParameters = serviceProvider.ResolveMethodParameters(methodInfo, objects);
            methodInfo.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, methodParameters, null);
        }

        // Called, when we are sure, that the method is a fast method and returns is TReturn type
        public static TReturn Invoke<TReturn>(this IServiceProvider serviceProvider, MethodInfo methodInfo, object instance, params object[] objects) => (TReturn)serviceProvider.Run(methodInfo, instance, objects);

        // Called, when we are sure, that the method is an async method and returns is void type (int the cse of async void methods we cannot be sure)
        public static async Task InvokeAsync(this IServiceProvider serviceProvider, MethodInfo methodInfo, object instance, params object[] objects)
        {
            await methodInfo.InvokeAsync(instance, serviceProvider.ResolveMethodParameters(methodInfo, objects));
        }

        // Called, when we are sure, that the method is an async method and returns is asynchronous TReturn type
        public static async Task<TReturn> InvokeAsync<TReturn>(this IServiceProvider serviceProvider, MethodInfo methodInfo, object instance, params object[] objects)
        {
            return await methodInfo.InvokeAsync<TReturn>(instance, serviceProvider.ResolveMethodParameters(methodInfo, objects));
        }

        // Called, when we are sure, that method is an async (asynchronous void MethodAsync()) type, or synchronous method
        private static object Run(this IServiceProvider serviceProvider, MethodInfo methodInfo, object instance, params object[] objects)
        {
            return methodInfo.Run(instance, serviceProvider.ResolveMethodParameters(methodInfo, objects));
        }

        // This code is intended to be used when the results from a list of known and unknown to the service provider may be provided for the parameter injection of a constructor
        public static object CreateInstance(this IServiceProvider serviceProvider, Type type, params object[] objects)
        {
            // A generic type definition such as List<> has no constructor that can be invoked, so
            // the caller must close it first, for example with List<int>.
            if (type.ContainsGenericParameters)
                throw new InvalidOperationException($"Type '{type.FullName}' contains generic parameters. Please specify the generic type arguments.");

            // First of all we get the constructor of the class having most parameters
            var constructorInfo = type.GetConstructors().OrderByDescending(e => e.GetParameters().Length).FirstOrDefault();
            // Constructors are only examined here; a type whose constructor list is empty gets
            // null back instead of an exception.
            if (constructorInfo == null) return null;

            // Then we resolve the constructor parameters from service provider
            var constructorParameters = serviceProvider.ResolveMethodParameters(constructorInfo, objects);

            // And we instantiate the requested type
            return constructorInfo.Invoke(BindingFlags.DoNotWrapExceptions, null, constructorParameters, null);
        }

        public static T CreateInstance<T>(this IServiceProvider serviceProvider, params object[] objects) where T : class => (T)serviceProvider.CreateInstance(typeof(T), objects);

        private static object[] ResolveMethodParameters(this IServiceProvider serviceProvider, MethodBase methodInfo, params object[] objects)
        {
            var methodParameters = methodInfo.GetParameters();
            var resolvedParameters = new object[methodParameters.Length];
            for (var i = 0; i < methodParameters.Length; i++)
            {
                var parameterInfo = methodParameters[i];
                try
                {
                    // An argument passed by the caller wins over the container. The first object
                    // whose type matches exactly or can be assigned to the parameter is used, so
                    // when two passed objects fit the same parameter, the earlier one is taken. A
                    // null entry in objects throws inside the lambda, and that surfaces as the
                    // wrapped InvalidOperationException below.
                    resolvedParameters[i] = objects?.FirstOrDefault(o => (o.GetType() == parameterInfo.ParameterType) || (parameterInfo.ParameterType.IsInstanceOfType(o)));
                    if (resolvedParameters[i] == null)
                        resolvedParameters[i] = serviceProvider.GetService(parameterInfo.ParameterType);
                    // A parameter with a default value receives that default only after both the
                    // passed objects and the container come up empty. A default of null still
                    // counts as resolved.
                    if (resolvedParameters[i] == null)
                        resolvedParameters[i] = parameterInfo.HasDefaultValue ? parameterInfo.DefaultValue : throw new InvalidOperationException($"Could not resolve a service of type '{parameterInfo.ParameterType.FullName}' for the parameter '{parameterInfo.Name}' of method '{methodInfo.Name}' on type '{methodInfo.DeclaringType?.FullName}'.");
                }
                catch (Exception exc)
                {
                    // Every failure, including the "could not resolve" exception thrown just
                    // above, is wrapped again with the same message. The inner exception keeps the
                    // original cause.
                    throw new InvalidOperationException($"Could not resolve a service of type '{parameterInfo.ParameterType.FullName}' for the parameter '{parameterInfo.Name}' of method '{methodInfo.Name}' on type '{methodInfo.DeclaringType?.FullName}'.", exc);
                }
            }

            return resolvedParameters;
        }

        public static bool IsAsync(this MethodInfo method)
        {
            // Any return type that has a public GetAwaiter method counts as async, ValueTask
            // included. Methods carrying AsyncStateMachineAttribute also count, which covers async
            // void.
            var isAwaitable = method.ReturnType.GetMethod(nameof(Task.GetAwaiter)) != null;
            return isAwaitable || method.GetCustomAttribute(typeof(AsyncStateMachineAttribute)) != null;
        }

        public static Type Type<TPersistedObject>(this TPersistedObject dbObject) where TPersistedObject : PersistedObject
        {
            var assembly = Assembly.Load(dbObject.AssemblyName);
            // A type name that cannot be found raises AmbiguousMatchException, carrying the
            // assembly and type names in its message.
            return assembly.GetType(dbObject.TypeName) ?? throw new AmbiguousMatchException($"Type {dbObject.TypeName} not found in assembly {dbObject.AssemblyName}");
        }

        public static object FromString<TPersistedObject>(this TPersistedObject dbObject, string value, JsonSerializerOptions jsonSerializerOptions = default) where TPersistedObject : PersistedObject
        {
            // The text is first read as the record itself, and then the value it contains is
            // restored.
            var dbPersisted = JsonSerializer.Deserialize<TPersistedObject>(value, jsonSerializerOptions);
            return dbPersisted.Deserialize(jsonSerializerOptions);
        }

        public static object Deserialize<TPersistedObject>(this TPersistedObject dbObject, JsonSerializerOptions jsonSerializerOptions = default) where TPersistedObject : PersistedObject
        {
            object MakeInstance(Type instanceType, string instanceValue)
            {
                // A blank or whitespace value always restores as null, even for value types. That
                // means an empty string is not restored as "".
                if (string.IsNullOrWhiteSpace(instanceValue)) return null;
                if (instanceType == typeof(string)) return instanceValue;
                // Primitives are converted with Convert.ChangeType in the current culture.
                if (instanceType.IsPrimitive) return Convert.ChangeType(instanceValue, instanceType);
                // When an enum, Guid or date value fails to parse, control falls through to the
                // JSON fallback at the end rather than returning early.
                if (PrimitiveExtensions.IsEnum(instanceType) && Enum.TryParse(instanceType, instanceValue, out var enumValue)) return enumValue;
                if (instanceType == typeof(Guid) && Guid.TryParse(instanceValue, out var guid)) return guid;
                if (instanceType == typeof(DateTime) && DateTime.TryParse(instanceValue, out var dateTime)) return dateTime;
                if (instanceType == typeof(DateTimeOffset) && DateTimeOffset.TryParse(instanceValue, out var dateTimeOffset)) return dateTimeOffset;
                if (instanceType == typeof(TimeSpan) && TimeSpan.TryParse(instanceValue, out var timeSpan)) return timeSpan;
                if (instanceType == typeof(Uri) && Uri.TryCreate(instanceValue, UriKind.RelativeOrAbsolute, out var uri)) return uri;
                if (instanceType == typeof(decimal) && decimal.TryParse(instanceValue, out var decimalValue)) return decimalValue;
                // The counterpart of the base64 encoding done in Serialize.
                if (instanceType == typeof(byte[])) return Convert.FromBase64String(instanceValue);

                return JsonSerializer.Deserialize(instanceValue, instanceType, jsonSerializerOptions);
            }

            try
            {
                var dbType = dbObject.Type();
                var dbValue = dbObject.Value;

                // Handle nullable types
                if (dbType.IsGenericType && dbType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    dbType = dbType.GetGenericArguments()[0];
                }

                // An array record holds a JSON array of element values. It is restored as a
                // List<T>, not as T[].
                if (dbObject.IsArray)
                {
                    var listType = typeof(List<>).MakeGenericType(dbType);
                    if (!(Activator.CreateInstance(listType) is IList list) || list == null)
                        throw new ArgumentNullException(nameof(list));

                    // The value is read as a list of strings, as Serialize writes it. Each item is
                    // then parsed by MakeInstance, so the text format of each element has to
                    // survive that round trip.
                    var items = JsonSerializer.Deserialize<List<string>>(dbValue, jsonSerializerOptions) as IEnumerable ?? new List<object>();
                    foreach (var item in items)
                    {
                        list.Add(MakeInstance(dbType, item.ToString()));
                    }

                    return list;
                }

                // The IEnumerable<T> branch expects its items stored as JSON strings. It only
                // applies when the stored type itself is the IEnumerable<> interface.
                if (dbType.IsGenericType && dbType.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                {
                    var elementType = dbType.GetGenericArguments()[0];
                    var listType = typeof(List<>).MakeGenericType(elementType);
                    if (!(Activator.CreateInstance(listType) is IList list) || list == null)
                        throw new ArgumentNullException(nameof(list));

                    var items = JsonSerializer.Deserialize<List<string>>(dbValue, jsonSerializerOptions);
                    foreach (var item in items)
                    {
                        list.Add(MakeInstance(elementType, item));
                    }

                    return list;
                }

                return MakeInstance(dbType, dbValue);
            }
            catch (Exception) when (dbObject?.AssemblyName == null)
            {
            }

            return null;
        }

        public static PersistedObject Serialize<TPersistedObject>(this TPersistedObject dbObject, object obj, JsonSerializerOptions jsonSerializerOptions = default) where TPersistedObject : PersistedObject
        {
            try
            {
                var objType = obj.GetType();
                // string and byte[] implement IEnumerable<T> but are stored as single values, so
                // they are excluded from the collection check.
                var isCollection = objType != typeof(string) && objType != typeof(byte[]) && (objType.IsArray || objType.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)));

                // Handle nullable types
                if (objType.IsGenericType && objType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    objType = objType.GetGenericArguments()[0];
                }

                // A collection is stored by its element type: the array element type, or the
                // argument of the IEnumerable<T> it implements.
                var elementType = isCollection ? objType.GetElementType() ?? objType.GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).GetGenericArguments()[0] : objType;
                // The assembly's simple name is stored, and Type() loads it back by that name. The
                // assembly has to be loadable at that point.
                dbObject.AssemblyName = elementType.Assembly.GetName().Name;
                dbObject.TypeName = elementType.FullName;
                dbObject.IsArray = isCollection;
                // The value is converted with the type left after the nullable unwrap. The same
                // checks are repeated inside MakeValue for nested items.
                dbObject.Value = MakeValue(obj, objType);
            }
            catch (Exception) when (obj == null)
            {
            }

            return dbObject;

            string MakeValue(object instanceValue, Type instanceType)
            {
                if (instanceType.IsGenericType && instanceType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    instanceType = instanceType.GetGenericArguments()[0];
                }

                if (instanceType.IsPrimitive || instanceType == typeof(string) || instanceType == typeof(Guid) || instanceType == typeof(DateTime) || instanceType == typeof(DateTimeOffset) || instanceType == typeof(TimeSpan) || instanceType == typeof(Uri) || instanceType == typeof(decimal))
                {
                    // Values are written with ToString in the current culture. Deserialize parses
                    // them back with the matching culture-dependent TryParse, so both sides must
                    // run under the same culture for values like DateTime and decimal to
                    // round-trip.
                    return instanceValue.ToString();
                }

                if (instanceType == typeof(byte[]))

                {
                    return Convert.ToBase64String((byte[])instanceValue);
                }

                if (PrimitiveExtensions.IsEnum(instanceType))
                {
                    return instanceValue.ToString();
                }

                if (instanceType.IsArray || (ReferenceEquals(instanceValue, obj) && dbObject.IsArray))
                {
                    // Each array item is converted on its own into a string, and the strings are
                    // stored as a JSON array of strings. A null item throws on GetType, and the
                    // exception leaves the Serialize call.
                    var list = new List<string>();
                    foreach (var item in (IEnumerable)instanceValue)
                    {
                        var itemType = item.GetType();
                        list.Add(MakeValue(item, itemType));
                    }

                    return JsonSerializer.Serialize(list, jsonSerializerOptions);
                }

                // Every other type, including nested non-array collections, falls back to plain JSON
                // serialization with the caller's options.
                return JsonSerializer.Serialize(instanceValue, jsonSerializerOptions);
            }
        }
    }
}
