namespace FashionApp
{
    /// <summary>
    /// Contract with one method to start a foreground service.
    /// </summary>
    public interface IStartService
    {
       void StartForegroundServiceCompat();
    }
}
