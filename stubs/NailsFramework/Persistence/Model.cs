// Part of the stand-in for the NailsFramework (outside code, not served): see Nails.cs.
namespace NailsFramework.Persistence
{
    /// <summary>The base of the persisted entities.</summary>
    public abstract class Model<T> where T : class
    {
    }
}
