// Part of the stand-in for the NailsFramework (outside code, not served): see Nails.cs.
using System;

namespace NailsFramework.IoC
{
    /// <summary>A class that Nails registers in its container under its interfaces.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class LemmingAttribute : Attribute
    {
        public bool Singleton { get; set; }
    }

    /// <summary>A property that Nails sets from its container.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class InjectAttribute : Attribute
    {
    }
}
