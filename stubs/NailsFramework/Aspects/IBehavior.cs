// Part of the stand-in for the NailsFramework (outside code, not served): see Nails.cs.
using System;
using System.Reflection;
using Castle.DynamicProxy;

namespace NailsFramework.Aspects
{
    /// <summary>A behavior that Nails applies around each call of the objects it is applied to.</summary>
    public interface IBehavior : IInterceptor
    {
    }

    /// <summary>Behaviors apply to methods, not to property accessors.</summary>
    [Serializable]
    internal class BehaviorHook : AllMethodsHook
    {
        public override bool ShouldInterceptMethod(Type type, MethodInfo methodInfo)
        {
            return !methodInfo.IsSpecialName && base.ShouldInterceptMethod(type, methodInfo);
        }
    }
}
