namespace RalsaVik.DataObjects.Global
{
    /// <summary>
    /// Common base of the service contracts; it declares no operations of its own.
    /// </summary>
    public interface IProService
    {
    }
}
