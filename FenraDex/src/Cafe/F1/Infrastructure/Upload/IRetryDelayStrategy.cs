/*
 * Maps an integer attempt count to a delay as a TimeSpan.
 */
namespace Cafe.F1.Infrastructure.Upload;

public interface IRetryDelayStrategy
{
    TimeSpan GetDelay(int attemptCount);
}
