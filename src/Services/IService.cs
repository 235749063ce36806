namespace Services
{
    /// <summary>
    /// Marks a class that the ServiceLocator can bind.
    /// </summary>
    public interface IService
    {
    }
}
