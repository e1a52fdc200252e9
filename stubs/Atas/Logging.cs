// Stands in for ATAS (Utils.Common.Logging): the platform's log, printed to the console.
namespace Utils.Common.Logging;

public static class LoggerHelper
{
	public static void LogInfo(object source, string message) => Console.WriteLine($"[info] {message}");

	public static void LogError(object source, string message, Exception error) =>
		Console.WriteLine($"[error] {message} {error.GetType().Name}: {error.Message}");
}
