/*
 * Builds at most one entry plan per bar from a named profile and trails the stop of an open trade.
 * Update computes an EMA, a simple ATR and the profile's entry rule, then sets stop and target
 * from ATR multiples. Protect only ever tightens the stop.
 */
namespace ZenvoTra;

public sealed class LegacyFenreroEngine : IEngine
{
    private readonly string profile;
    /// <summary>
    /// Holds the absolute index of the last bar that produced a plan. It starts at -1 so the first
    /// bar can signal.
    /// </summary>
    private int lastSignalIndex = -1;

    public LegacyFenreroEngine(string profileName)
    {
        profile = profileName ?? throw new ArgumentNullException(nameof(profileName));
    }

    static double Ema(IList<Bar> bars, int period)
    {
        // Uses only the last max(4·period, period+1) bars, seeded with the first of them. For
        // example, period 20 over 500 bars starts at index 420.
        var start = Math.Max(0, bars.Count - Math.Max(period * 4, period + 1));
        var value = bars[start].Close;
        var multiplier = 2.0 / (period + 1.0);
        for (var i = start + 1; i < bars.Count; i++) value += multiplier * (bars[i].Close - value);
        return value;
    }

    static double Atr(IList<Bar> bars, int period)
    {
        // Takes an unsmoothed average of true range over the last period bars. It starts at index
        // 1 so each bar has a previous close; with 100 bars and period 14 it starts at 86.
        var start = Math.Max(1, bars.Count - period);
        var sum = 0.0;
        var count = 0;
        for (var i = start; i < bars.Count; i++)
        {
            var b = bars[i];
            var o = bars[i - 1];
            sum += Math.Max(b.High - b.Low, Math.Max(Math.Abs(b.High - o.Close), Math.Abs(b.Low - o.Close)));
            count++;
        }
        return count == 0 ? 0 : sum / count;
    }

    static double Rsi(IList<Bar> bars, int period)
    {
        var start = Math.Max(1, bars.Count - period);
        var gains = 0.0;
        var losses = 0.0;
        for (var i = start; i < bars.Count; i++)
        {
            var delta = bars[i].Close - bars[i - 1].Close;
            if (delta > 0) gains += delta; else losses -= delta;
        }
        // Sums raw gains and losses over the window. A flat window gives 50, and a window with no
        // losses gives 100.
        if (gains + losses == 0) return 50;
        if (losses == 0) return 100;
        return 100.0 - 100.0 / (1.0 + gains / losses);
    }

    static bool IsFutures(string name) => name is "FuturesGrid" or "BuilderFutures" or "MarketMakerFutures" or "StepGridHedge" or "SgsFutures" or "Tenkan";
    static bool IsMarketMaker(string name) => name is "MarketMaker" or "MarketMakerFutures";

    public Plan? Update(MarketEvent e, Settings c)
    {
        var bars = e.Bars;
        var slow = Math.Max(5, c.I("SlowPeriod"));
        // Every setting read below must exist, or Settings throws. Comparing absolute indexes
        // stops repeat calls on the same bar from making a second plan, even after old bars are
        // trimmed.
        if (e.Active || bars.Count < slow + 2 || lastSignalIndex == e.Offset + bars.Count - 1) return null;

        var bar = bars[^1];
        var previous = bars[^2];
        var slowAverage = Ema(bars, slow);
        var atr = Atr(bars, Math.Max(2, c.I("AtrPeriod")));
        if (!M.Finite(atr) || atr <= 0 || bar.Close <= 0) return null;

        var signal = 0;
        var tag = profile;

        if (profile == "Tenkan")
        {
            var fastLine = Math.Max(2, c.I("TenkanPeriod"));
            var slowLine = Math.Max(fastLine + 1, c.I("KijunPeriod"));
            if (bars.Count < slowLine + 2) return null;
            var line = Midpoint(bars, fastLine);
            var baseLine = Midpoint(bars, slowLine);
            // The previous lines are measured on a copy without the newest bar. A cross therefore
            // needs the fast line at or below base one bar earlier and past it now.
            var previousLine = Midpoint(bars.Take(bars.Count - 1).ToList(), fastLine);
            var previousBase = Midpoint(bars.Take(bars.Count - 1).ToList(), slowLine);
            if (previousLine <= previousBase && line > baseLine) signal = 1;
            else if (previousLine >= previousBase && line < baseLine) signal = -1;
            tag += "_ICHIMOKU_CROSS";
        }
        else if (profile is "Builder" or "BuilderFutures")
        {
            var rsi = Rsi(bars, Math.Max(2, c.I("RsiPeriod")));
            if (rsi <= c.N("BuyRsi") && bar.Close < slowAverage) signal = 1;
            else if (profile == "BuilderFutures" && rsi >= c.N("SellRsi") && bar.Close > slowAverage) signal = -1;
            tag += "_BUILDER_SIGNAL";
        }
        else if (IsMarketMaker(profile))
        {
            // Gives the percent distance from the slow average. For example, close 99 against 100
            // gives -1, which is a long when EntryDeviationPercent is 1.
            var deviation = (bar.Close - slowAverage) / slowAverage * 100.0;
            if (deviation <= -c.N("EntryDeviationPercent")) signal = 1;
            else if (IsFutures(profile) && deviation >= c.N("EntryDeviationPercent")) signal = -1;
            tag += "_INVENTORY_QUOTE";
        }
        else
        {
            // Any other profile lands here, and only the futures names may short. The threshold is
            // the larger of the percent band and the ATR band; average 100, 0.5 percent and ATR
            // 0.4 times 2 give 0.8. The second test skips a bar that fell three ATR or more below
            // the previous close.
            var threshold = Math.Max(c.N("EntryDeviationPercent") / 100.0 * slowAverage, atr * c.N("EntryAtrMultiple"));
            if (bar.Close <= slowAverage - threshold && bar.Close > previous.Close - atr * 3.0) signal = 1;
            else if (IsFutures(profile) && bar.Close >= slowAverage + threshold && bar.Close < previous.Close + atr * 3.0) signal = -1;
            tag += "_GRID_STEP";
        }

        if (signal == 0 || signal > 0 && !c.B("EnableLongs") || signal < 0 && !c.B("EnableShorts")) return null;

        // Both distances are floored at one tick.
        var stopDistance = Math.Max(e.Tick, atr * c.N("StopAtrMultiple"));
        var targetDistance = Math.Max(e.Tick, atr * c.N("TargetAtrMultiple"));
        var limitPrice = double.NaN;
        if (IsMarketMaker(profile))
        {
            // Market-maker entries sit one tick better than the close: below it for longs and
            // above it for shorts.
            limitPrice = signal > 0 ? bar.Close - e.Tick : bar.Close + e.Tick;
        }

        lastSignalIndex = e.Offset + bars.Count - 1;
        return new Plan
        {
            Direction = signal,
            Quantity = Math.Max(1, c.I("OrderQuantity")),
            EntryIndex = lastSignalIndex,
            Stop = bar.Close - signal * stopDistance,
            Target = bar.Close + signal * targetDistance,
            LimitPrice = limitPrice,
            EntryAtr = atr,
            Reason = tag,
            Risk = new Risk()
        };
    }

    static double Midpoint(IList<Bar> bars, int period)
    {
        var window = bars.Skip(Math.Max(0, bars.Count - period));
        return (window.Max(b => b.High) + window.Min(b => b.Low)) / 2.0;
    }

    public double Protect(TradePosition p, MarketEvent e, Settings c)
    {
        if (p == null || e.Bars.Count < 2) return p == null ? double.NaN : p.Stop;
        var atr = Atr(e.Bars, Math.Max(2, c.I("AtrPeriod")));
        p.Best = M.Tight(p.Direction, p.Best, e.Price);
        // Trailing starts once the favourable move reaches TrailStartAtr ATRs. A long from 100
        // with best 103, ATR 1, start 2 and distance 1.5 gives 101.5, which is kept only if it is
        // above the current stop.
        if (c.B("EnableTrailing") && p.Direction * (p.Best - p.Entry) >= atr * c.N("TrailStartAtr"))
        {
            var next = p.Best - p.Direction * atr * c.N("TrailDistanceAtr");
            p.Stop = M.Tight(p.Direction, p.Stop, next);
        }
        return p.Stop;
    }

    public void Closed(TradePosition p, double pnl, MarketEvent e, Settings c)
    {
    }
}
