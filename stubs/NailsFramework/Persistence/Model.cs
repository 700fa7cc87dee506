namespace NailsFramework.Persistence
{
    /// <summary>The base of the persisted entities.</summary>
    public abstract class Model<T> where T : class
    {
    }
}
