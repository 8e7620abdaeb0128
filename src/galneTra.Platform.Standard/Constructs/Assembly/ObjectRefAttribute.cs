/*
 * Generic attribute classes that let a class name the types it refers to as type arguments, with
 * one attribute class for each arity from one to five and from fifteen to nineteen. Each is
 * limited to classes. None of them stores anything, so the referenced types can only be read back
 * from the attribute's generic type arguments through reflection.
 */
using System;
using System.Reflection;

namespace galneTra.Platform.Standard.Constructs.Assembly
{
    /// <summary>
    /// Marks a class with the types it refers to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ObjectRefAttribute<T>() : Attribute
    {
    }

    /// <summary>
    /// Each arity is its own attribute class, so a class uses the one that matches how many types
    /// it references.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ObjectRefAttribute<T,T2>() : Attribute
    {
    }
    
    [AttributeUsage(AttributeTargets.Class)]
    public class ObjectRefAttribute<T,T2,T3>() : Attribute
    {
    }
    
    [AttributeUsage(AttributeTargets.Class)]
    public class ObjectRefAttribute<T,T2,T3,T4>() : Attribute
    {
    }
    
     [AttributeUsage(AttributeTargets.Class)]
    public class ObjectRefAttribute<T,T2,T3,T4,T5>() : Attribute
    {
    }
    /// <summary>
    /// The larger arities also take a params array of Type in the constructor, so further types can
    /// be passed as arguments, though no member exposes them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ObjectRefAttribute<T,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11,T12,T13,T14,T15,T16,T17,T18>(params Type[] types) : Attribute
    {
    }
    [AttributeUsage(AttributeTargets.Class)]
    public class ObjectRefAttribute<T,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11,T12,T13,T14,T15>(params Type[] types) : Attribute
    {
    }
       [AttributeUsage(AttributeTargets.Class)]
    public class ObjectRefAttribute<T,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11,T12,T13,T14,T15,T16>(params Type[] types) : Attribute
    {
    }
       [AttributeUsage(AttributeTargets.Class)]
    public class ObjectRefAttribute<T,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11,T12,T13,T14,T15,T16,T17>(params Type[] types) : Attribute
    {
    }
       [AttributeUsage(AttributeTargets.Class)]
    public class ObjectRefAttribute<T,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11,T12,T13,T14,T15,T16,T17,T18,T19>(params Type[] types) : Attribute
    {
    }
}
