/// <summary>
/// A task that DownloadController queues and starts.
/// </summary>
public interface IDispatchableTask
{
}
