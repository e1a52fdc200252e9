/*
 * Turns a stream of bar events into entry plans and stop updates. Update records, per side, the
 * bar of the latest RSI cross of 50, DI cross and order-flow impulse, then scores how many are
 * still fresh. It returns a Plan only if the winning side clears the threshold and every enabled
 * filter. Protect builds the stop from MFE retention, an ATR runner trail, a profit lock,
 * structure and a step trail. Closed books realized PnL and per-side losses, which Update's
 * filters read; Day resets them when the Chicago day changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvoTra;

/// <summary>Signal-score entries with an ATR runner, MFE retention and step trail.</summary>
public sealed class RunnerGuardEngine : IEngine
{
    /// <summary>
    /// Marks a signal that never happened. Half of int.MinValue keeps index - Never from
    /// overflowing (about 1.07 billion for index 500), so Score's freshness tests come out false.
    /// </summary>
    private const int Never = int.MinValue / 2;
    /// <summary>
    /// Each pair is indexed by Side: slot 0 is long and slot 1 is short. The *At arrays hold the
    /// bar index of the latest signal. failures counts consecutive losses.
    /// </summary>
    private readonly int[] rsiAt = [Never, Never], diAt = [Never, Never], flowAt = [Never, Never], failures = new int[2];
    private readonly DateTime[] lossAt = new DateTime[2];
    private readonly bool[] locked = new bool[2];
    private DateTime lastBar, session, indicatorBar;
    private Indicators indicators;
    private double realized;
    private bool lostToday;
    /// <summary>
    /// bias becomes +1 or -1 after a persistent CVD run and blocks the opposite direction while
    /// index &lt; biasUntil. A later mixed run does not clear it; it only expires.
    /// </summary>
    private int bias, biasUntil = Never;

    private static int Side(int d) => d > 0 ? 0 : 1;
    /// <summary>
    /// When M.Finite rejects the recorded delta, it is estimated from where the close sits in the
    /// range. A close at the high gives +Volume, at the low -Volume, and at mid 0; a zero-range bar
    /// gives 0.
    /// </summary>
    private static double Delta(Bar b) => M.Finite(b.Delta) ? b.Delta : b.High == b.Low ? 0 : b.Volume * (2 * (b.Close - b.Low) / (b.High - b.Low) - 1);
    /// <summary>
    /// Population z-score of the last value. For [1, 2, 3] the mean is 2, the std is 0.816 and the
    /// result is 1.22. A flat series gives 0.
    /// </summary>
    private static double Z(IList<double> xs)
    {
        double mean = M.Mean(xs), std = Math.Sqrt(xs.Sum(x => (x - mean) * (x - mean)) / xs.Count);
        return std == 0 ? 0 : (M.Last(xs) - mean) / std;
    }
    /// <summary>
    /// Recomputes only when the last bar's time changes, so Update and Protect on one bar share a
    /// result built with the lookbacks of the first caller.
    /// </summary>
    private Indicators Ind(MarketEvent e, Settings c)
    {
        if (indicators == null || indicatorBar != M.Last(e.Bars).Time) { indicators = M.Ind(e.Bars, c.I("RsiLookback"), c.I("AdxLookback")); indicatorBar = M.Last(e.Bars).Time; }
        return indicators;
    }
    /// <summary>
    /// Clears realized PnL, the post-loss flag, failure counts and side locks. lossAt is kept, so a
    /// cooldown can reach across days.
    /// </summary>
    private void Day(DateTime time)
    {
        var day = M.Chicago(time).Day;
        if (day == session) return;
        session = day; realized = 0; lostToday = false; Array.Clear(failures); Array.Clear(locked);
    }
    public Plan Update(MarketEvent e, Settings c)
    {
        var bars = e.Bars;
        int trend = c.I("CvdTrendBars"), norm = c.I("CvdNormalizationBars"), sequence = c.I("PersistentCvdSequenceBars");
        // For example, trend 10, norm 20 and sequence 3 need at least 35 bars when the indicator
        // lookbacks are smaller.
        if (bars.Count < Math.Max(Math.Max(c.I("RsiLookback"), c.I("AdxLookback")), trend + norm + sequence) + 2) return null;
        var last = M.Last(bars);
        // lastBar is set before any filter, so a rejected bar is not evaluated again by later
        // events within it.
        if (last.Time == lastBar) return null;
        lastBar = last.Time;
        Day(e.Time);
        // One bar numbering is shared by the signal indices, biasUntil and the plan's EntryIndex.
        // Protect rebuilds it the same way for its soft-exit bar count.
        int index = bars.Count - 1 + e.Offset;
        var ind = Ind(e, c);
        double atr = M.Last(ind.Atr);
        double rsi = M.Last(ind.Rsi), priorRsi = ind.Rsi[^2];
        if (priorRsi <= 50 && rsi > 50) rsiAt[0] = index;
        if (priorRsi >= 50 && rsi < 50) rsiAt[1] = index;
        if (ind.Plus[^2] <= ind.Minus[^2] && M.Last(ind.Plus) > M.Last(ind.Minus)) diAt[0] = index;
        if (ind.Minus[^2] <= ind.Plus[^2] && M.Last(ind.Minus) > M.Last(ind.Plus)) diAt[1] = index;
        var deltas = M.Tail(bars, trend + norm + sequence).Select(Delta).ToList();
        var cvd = new List<double>();
        foreach (var delta in deltas) cvd.Add((cvd.Count == 0 ? 0 : M.Last(cvd)) + delta);
        // Z-score of the last norm CVD changes over trend bars, ending at index end. With trend
        // 10, norm 20 and sequence 3 the window has 33 values. The earliest call, TrendZ(30),
        // reads k = 11..30 and k - trend = 1..20, so it never goes below zero.
        double TrendZ(int end) => Z(Enumerable.Range(end - norm + 1, norm).Select(k => cvd[k] - cvd[k - trend]).ToList());
        var impulse = Z(deltas.Skip(deltas.Count - norm).ToList());
        if (impulse >= c.N("MinDeltaImpulseZ")) flowAt[0] = index;
        if (impulse <= -c.N("MinDeltaImpulseZ")) flowAt[1] = index;
        var z = TrendZ(cvd.Count - 1);
        if (c.B("UsePersistentCvdBias"))
        {
            var run = Enumerable.Range(cvd.Count - sequence, sequence).Select(TrendZ).ToList();
            int way = run.All(x => x >= c.N("PersistentCvdSequenceZ")) ? 1 : run.All(x => x <= -c.N("PersistentCvdSequenceZ")) ? -1 : 0;
            if (way != 0) { bias = way; biasUntil = index + c.I("PersistentCvdBiasBars"); }
        }
        // Counts the RSI, DI and (when enabled) order-flow signals on one side that happened fewer
        // than their valid bars ago. With a validity of 3, a cross counts on its own bar and the
        // next two. The score ranges from 0 to 3; a 0-0 tie below gives no direction.
        int Score(int d) => (index - rsiAt[Side(d)] < c.I("RsiSignalValidBars") ? 1 : 0) + (index - diAt[Side(d)] < c.I("DiSignalValidBars") ? 1 : 0) +
            (c.B("UseOrderFlow") && index - flowAt[Side(d)] < c.I("OrderFlowValidBars") ? 1 : 0);
        int longScore = Score(1), shortScore = Score(-1);
        if (e.Active || longScore == shortScore) return null;
        int direction = longScore > shortScore ? 1 : -1, score = Math.Max(longScore, shortScore);
        int needed = c.I("ScoreThreshold") + (c.B("UsePostLossQualityEscalation") && lostToday ? 1 : 0);
        var ct = M.Chicago(e.Time);
        // direction * z turns the CVD z-score into agreement with the trade. The filter rejects
        // clear opposition, and the confirmation demands clear support. The drawdown check counts
        // open PnL: at 2 percent of 50000, entries stop once realized plus open reach -1000.
        if (score < needed ||
            (c.B("UseNormalizedCvdFilter") && direction * z <= -c.N("MinCvdTrendZ")) ||
            (c.B("RequireNormalizedCvdConfirmation") && direction * z < c.N("MinCvdTrendZ")) ||
            (c.B("UsePersistentCvdBias") && bias == -direction && index < biasUntil) ||
            (c.B("UseSetupLifecycleGovernor") && (locked[Side(direction)] || e.Time < lossAt[Side(direction)].AddMinutes(c.N("SameDirectionLossCooldownMinutes")))) ||
            (c.B("UseTimeOfDayEntryFilter") && (!M.Window(ct.Minute, M.HHMM(c.I("EntryStartTimeCt")), M.HHMM(c.I("EntryEndTimeCt"))) || !c.S("EntryTradeDaysCt").Contains(ct.Dow.ToString()))) ||
            (c.B("UseDailyDrawdownLockout") && realized + e.OpenPnl <= -c.N("MaxDailyDrawdownPercent") / 100 * e.Equity))
            return null;
        int quantity = c.I("BaseQuantity");
        // Only a score above the required one upsizes. Base 2 with multiplier 1.5 gives 3, and Max
        // never goes below the base.
        if (c.B("UseHighConfidenceSizing") && score > needed) quantity = Math.Max(quantity, (int)Math.Round(quantity * c.N("HighConfMultiplier")));
        double distance = atr * c.N("AtrMultiplier");
        if (c.B("UseInverseAtrRisk"))
        {
            var symbol = (e.Symbol ?? "").ToUpperInvariant();
            var fraction = symbol.StartsWith("NQ") || symbol.StartsWith("MNQ") ? c.N("NasdaqInitialRiskFraction") :
                symbol.StartsWith("ES") || symbol.StartsWith("MES") ? c.N("EsInitialRiskFraction") : c.N("OtherInitialRiskFraction");
            double budget = e.Equity * fraction / (quantity * e.PointValue), ratio = c.N("AtrRiskScale") * atr / budget;
            double low = c.N("InverseLowVolatilityRatio"), high = c.N("InverseExtremeVolatilityRatio");
            // budget is the price move that the equity fraction pays for at this quantity. The ATR
            // multiple is interpolated linearly between the two multiples: with low 0.5, high 1.5
            // and multiples 2 and 1, a ratio of 1 gives 1.5 ATR.
            distance = atr * (ratio <= low ? c.N("InverseLowAtrMultiple") : ratio >= high ? c.N("InverseExtremeAtrMultiple") :
                c.N("InverseLowAtrMultiple") + (ratio - low) / (high - low) * (c.N("InverseExtremeAtrMultiple") - c.N("InverseLowAtrMultiple")));
        }
        if (c.B("UseContextRiskScaling"))
        {
            double factor = 1, min = c.N("ContextRiskMinFactor"), max = c.N("ContextRiskMaxFactor");
            if (c.B("UseVolatilityRiskFactor")) factor *= atr / M.Mean(M.Tail(ind.Atr, c.I("AtrRegimeLookback")));
            if (c.B("UseTrendRiskFactor"))
            {
                var htf = M.Ind(e.Htf);
                factor *= e.Htf.Count > 0 && direction * (M.Last(htf.Ema34) - M.Last(htf.Ema89)) > 0 ? max : min;
            }
            if (c.B("UseOrderFlowRiskFactor") && direction * z >= c.N("MinCvdTrendZ")) factor *= max;
            distance *= M.Clamp(factor, min, max);
        }
        // EntryRiskUnit keeps the stop distance for Protect's step trail.
        return new Plan { Direction = direction, Quantity = quantity, Stop = last.Close - direction * distance, EntryAtr = atr, EntryRiskUnit = distance, EntryIndex = index, Reason = "RUNNER_GUARD" };
    }
    /// <summary>
    /// Starts from the current stop and combines each enabled rule's level through M.Tight.
    /// Distances use the ATR saved at entry. It may also set p.ExitReason.
    /// </summary>
    public double Protect(TradePosition p, MarketEvent e, Settings c)
    {
        if (e.Bars.Count == 0) return p.Stop;
        int d = p.Direction;
        var last = M.Last(e.Bars);
        var ind = Ind(e, c);
        double atr = p.Plan.EntryAtr, tick = e.Tick;
        p.Best = M.Tight(d, p.Best, e.Price);
        // A long with entry 100, best 106 and ATR 2 gives mfe 6 and mfeAtr 3.
        double mfe = d * (p.Best - p.Entry), mfeAtr = mfe / atr, result = p.Stop;
        bool runner = mfeAtr >= c.N("RunnerActivationMfeAtr"), retained = c.B("UseMfeProfitRetention") && mfeAtr >= c.N("MfeRetentionActivationAtr");
        if (retained)
        {
            // Keeps a percentage of the MFE: 50 percent of 6 above entry 100 is 103. The failsafe
            // fires once price is the buffer ticks past that level against the trade; with 4 ticks
            // of 0.25, that is at 102 or lower.
            var level = p.Entry + d * mfe * c.N("MfeRetentionPercent") / 100;
            result = M.Tight(d, result, level);
            if (c.B("UseMfeRetentionFailsafe") && d * (level - e.Price) >= c.N("MfeFailsafeBufferTicks") * tick) p.ExitReason = "MFE_RETENTION_FAILSAFE";
        }
        if (runner)
        {
            double trail = c.N("RunnerTrailAtr") * atr;
            if (mfeAtr >= c.N("ExtendedRunnerMfeAtr"))
            {
                trail = c.N("ExtendedRunnerTrailAtr") * atr;
                if (d * (last.Close - M.Last(ind.Ema34)) > 0) trail *= c.N("MatureEmaTightenFactor");
            }
            if (retained && c.B("UseMfeLockTrailTightening")) trail *= c.N("MfeLockTrailTightenFactor");
            if (retained && c.B("UseMfeLockTrailCap")) trail = Math.Min(trail, c.N("MfeLockTrailAtr") * atr);
            if (c.B("UseAtrTrail")) result = M.Tight(d, result, p.Best - d * trail);
            if (c.B("EnableRunnerProfitLock")) result = M.Tight(d, result, p.Entry + d * c.N("RunnerProfitLockAtr") * atr);
            if (c.B("UseStructureTightening"))
            {
                var structure = M.Tail(e.Bars, c.I("StructureLookbackBars"));
                result = M.Tight(d, result, d > 0 ? structure.Min(b => b.Low) - c.N("StructureBufferTicks") * tick : structure.Max(b => b.High) + c.N("StructureBufferTicks") * tick);
            }
        }
        if (c.B("UsePercentStepTrail"))
        {
            if (p.StepReference == 0) p.StepReference = p.Entry;
            var percent = c.B("UseAtrPercentAdaptiveStep")
                ? M.Clamp(M.Last(ind.Atr) / e.Price * 100 * c.N("AtrPercentStepFactor"), c.N("MinAdaptiveTrailStepPercent"), c.N("MaxAdaptiveTrailStepPercent"))
                : c.N("TrailStepPercent");
            // StepReference 0 means unset, so it starts at entry. The loop moves it in whole steps
            // in the trade direction: from 5000 with a step of 5, price 5012 gives 5010. step > 0
            // stops an endless loop.
            var step = e.Price * percent / 100;
            while (step > 0 && d * (e.Price - p.StepReference) >= step) p.StepReference += d * step;
            result = M.Tight(d, result, p.StepReference - d * p.Plan.EntryRiskUnit);
        }
        // Evaluated once per bar. Inside the window, one close against EMA34 arms the exit, a
        // second consecutive one sets the exit reason, and a close on the trade side disarms it.
        if (c.B("UseEmaSoftExit") && p.LastProtectionBar != last.Time)
        {
            p.LastProtectionBar = last.Time;
            if (e.Bars.Count - 1 + e.Offset - p.Plan.EntryIndex >= c.N("MinBarsBeforeSoftExit") && (e.Time - p.EntryTime).TotalMinutes <= c.N("EmaExitWindowMinutes"))
            {
                if (d * (last.Close - M.Last(ind.Ema34)) >= 0) p.SoftExitArmed = false;
                else if (p.SoftExitArmed) p.ExitReason = "EMA_SOFT_EXIT";
                else p.SoftExitArmed = true;
            }
        }
        result = M.Tight(d, p.Stop, M.Round(result, tick));
        // With the governor on, a change below the minimum ticks, or one sooner than the minimum
        // interval, keeps the old stop.
        if (c.B("UseStopChangeGovernor") && (d * (result - p.Stop) < c.N("StopMinImprovementTicks") * tick ||
            (e.Time - p.LastStopTime).TotalMilliseconds < c.N("StopMinUpdateMilliseconds"))) return p.Stop;
        if (result != p.Stop) p.LastStopTime = e.Time;
        return result;
    }
    /// <summary>
    /// Day runs first, so a close on a new day counts toward that day. A non-negative PnL resets
    /// the side's failures. A loss marks the day, starts the side's cooldown and locks the side
    /// once failures reach the limit.
    /// </summary>
    public void Closed(TradePosition p, double pnl, MarketEvent e, Settings c)
    {
        Day(e.Time);
        realized += pnl;
        int side = Side(p.Direction);
        if (pnl >= 0) { failures[side] = 0; return; }
        lostToday = true;
        lossAt[side] = e.Time;
        if (++failures[side] >= c.I("FailuresBeforeDirectionLock")) locked[side] = true;
    }
}
