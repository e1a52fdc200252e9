/*
 * Keeps a rolling list of incoming bars, capped at 40000, and folds the bars into higher-timeframe
 * buckets. It hands both lists to strategies through a MarketEvent. A bucket is closed once time
 * passes its end, which Add checks for each new bar and Event checks at the event's time.
 */
using ZenvoTra;

namespace Fenrero.Atas;

internal sealed class AtasBarHistory
{
    const int HistoryLimit = 40000;
    readonly List<Bar> higher = [], bars = [];
    Bar? bucket;
    int offset;
    TimeSpan interval;

    public List<Bar> Bars => bars;

    public void Clear()
    {
        bars.Clear();
        higher.Clear();
        bucket = null;
        offset = 0;
    }

    public void Add(Bar bar, DateTime start, DateTime end, int minutes)
    {
        bars.Add(bar);
        if (bars.Count > HistoryLimit)
        {
            bars.RemoveAt(0);
            // Offset counts the dropped bars, so Offset plus a list index stays an absolute bar
            // number.
            offset++;
        }

        if (minutes == 0) return;
        interval = TimeSpan.FromMinutes(minutes);
        // Floors the start to the interval. With 15 minutes, a start of 10:07 gives 10:00, and a
        // bar that ends at or after 10:15 is not folded in.
        var bucketStart = new DateTime(start.Ticks - start.Ticks % interval.Ticks, DateTimeKind.Utc);
        Complete(bucketStart);
        if (end >= bucketStart + interval) return;

        bucket ??= new() { Time = bucketStart, Open = bar.Open, High = bar.High, Low = bar.Low };
        bucket.High = Math.Max(bucket.High, bar.High);
        bucket.Low = Math.Min(bucket.Low, bar.Low);
        bucket.Close = bar.Close;
        bucket.Volume += bar.Volume;
    }

    public MarketEvent Event(DateTime time, double price, double tick)
    {
        Complete(time);
        // The event holds these same list instances, so bars added later also appear in events
        // already handed out.
        return new MarketEvent { Time = time, Price = price, Tick = tick, Bars = bars, Htf = higher, Offset = offset };
    }

    void Complete(DateTime time)
    {
        if (bucket == null || time < bucket.Time + interval) return;
        higher.Add(bucket);
        if (higher.Count > 1_000) higher.RemoveAt(0);
        bucket = null;
    }
}
