/*
 * Computes retry delays that double with each failed attempt from an initial delay, are capped at
 * a maximum, and are scaled by a random factor.
 */
namespace Cafe.F1.Infrastructure.Upload;

public sealed class ExponentialJitterRetryDelayStrategy : IRetryDelayStrategy
{
    private readonly TimeSpan _initialDelay;
    private readonly TimeSpan _maximumDelay;
    private readonly Func<double> _nextDouble;

    public ExponentialJitterRetryDelayStrategy(
        TimeSpan? initialDelay = null,
        TimeSpan? maximumDelay = null,
        Func<double>? nextDouble = null)
    {
        _initialDelay = initialDelay ?? TimeSpan.FromSeconds(2);
        _maximumDelay = maximumDelay ?? TimeSpan.FromMinutes(5);
        _nextDouble = nextDouble ?? Random.Shared.NextDouble;

        if (_initialDelay <= TimeSpan.Zero)
        {
            throw new ArgumentOutOfRangeException(nameof(initialDelay));
        }

        if (_maximumDelay < _initialDelay)
        {
            throw new ArgumentOutOfRangeException(nameof(maximumDelay));
        }
    }

    public TimeSpan GetDelay(int attemptCount)
    {
        // Attempt count is the number that has already failed, so the base
        // sequence is 2s, 4s, 8s, ... capped at the configured maximum.
        var exponent = Math.Clamp(attemptCount - 1, 0, 30);
        var deterministicMilliseconds = Math.Min(
            _initialDelay.TotalMilliseconds * Math.Pow(2, exponent),
            _maximumDelay.TotalMilliseconds);
        // Factor ranges 0.75 to 1.25: with defaults, attemptCount 3 gives 2000 × 4 = 8000 ms, and
        // nextDouble 0.25 gives 0.875, so 7000 ms. Capping again keeps delays near the limit
        // between 0.75 × maximum and maximum.
        var jitterFactor = 0.75 + (Math.Clamp(_nextDouble(), 0, 1) * 0.5);
        return TimeSpan.FromMilliseconds(
            Math.Min(
                deterministicMilliseconds * jitterFactor,
                _maximumDelay.TotalMilliseconds));
    }
}
