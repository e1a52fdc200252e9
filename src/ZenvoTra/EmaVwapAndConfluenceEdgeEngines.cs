/*
 * Two trade-signal engines share one cycle: Update turns each market event into an entry Plan or
 * null, Protect returns the stop price for an open position, and Closed feeds each trade's result
 * back into the engine's own state. The EMA/VWAP engine trades where Ema9 crosses Vwap, with stop
 * and target measured in units from that cross to the session extreme. The confluence engine acts
 * once per new bar and scores long-only pullbacks from pivot and volume-profile zones, order flow,
 * ADX and ATR, gated by drawdown, loss-count and spacing limits. Both keep state across calls, so
 * an instance should see events in time order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvoTra
{
    public sealed class EmaVwapEngine : IEngine
    {
        /// <summary>
        /// session holds the day value last seen; cooldown is the time before which a loss keeps
        /// the engine disarmed.
        /// </summary>
        private DateTime session, cooldown;
        /// <summary>
        /// low and high are the session's extremes so far; the prior fields are the previous
        /// event's values, used to find the cross.
        /// </summary>
        private double low, high, priorEma, priorVwap, priorDiff;
        /// <summary>
        /// Armed allows one signal; taking a signal disarms it until the spread separates again.
        /// </summary>
        private bool armed;
        public Plan Update(MarketEvent e, Settings c)
        {
            if (!M.Finite(e.Ema9) || !M.Finite(e.Vwap) || !M.Finite(e.High) || !M.Finite(e.Low) || e.Tick <= 0) return null;
            var day = M.Chicago(e.Time).Day;
            var diff = e.Ema9 - e.Vwap;
            if (session != day)
            {
                // The first event of a new day only seeds state and never trades, so a cross
                // cannot be measured across two sessions.
                session = day; low = e.Low; high = e.High; priorEma = e.Ema9; priorVwap = e.Vwap; priorDiff = diff; armed = true; cooldown = DateTime.MinValue; return null;
            }
            low = Math.Min(low, e.Low); high = Math.Max(high, e.High);
            // Re-arming needs no position, an expired cooldown and an EMA/VWAP gap of at least
            // max(1, ReArmSeparationTicks) ticks.
            if (!armed && !e.Active && e.Time >= cooldown && Math.Abs(diff) >= Math.Max(1, c.N("ReArmSeparationTicks")) * e.Tick) armed = true;
            var bullish = priorDiff < 0 && diff >= 0; var bearish = priorDiff > 0 && diff <= 0;
            // Linear interpolation of where diff reached zero: priorDiff -2 and diff 2 give
            // fraction 0.5; equal diffs fall back to 1.
            var fraction = Math.Abs(diff - priorDiff) < 1e-12 ? 1 : M.Clamp(-priorDiff / (diff - priorDiff), 0, 1);
            // The cross price is the mean of the EMA and VWAP, each interpolated to that fraction.
            var cross = (priorEma + fraction * (e.Ema9 - priorEma) + priorVwap + fraction * (e.Vwap - priorVwap)) / 2;
            // Prior values advance before every later return, so the next event always compares
            // against this one.
            priorEma = e.Ema9; priorVwap = e.Vwap; priorDiff = diff;
            if ((!bullish && !bearish) || e.Active || (bullish ? !c.B("EnableLongs") : !c.B("EnableShorts"))) return null;
            if (c.B("EnableCrossReArmFilter")) { if (!armed || (c.B("EnablePostLossCooldown") && e.Time < cooldown)) return null; armed = false; }
            int direction = bullish ? 1 : -1;
            // One unit is the distance from the cross to the session low for longs or the session
            // high for shorts; the cross sitting at or beyond that extreme yields no trade.
            var unit = bullish ? cross - low : high - cross;
            if (unit <= 0) return null;
            var entry = M.Round(cross, e.Tick);
            var stop = M.Round(cross - direction * c.N("InitialStopUnits") * unit, e.Tick);
            var target = M.Round(cross + direction * c.N("TargetUnits") * unit, e.Tick);
            // If rounding to the tick leaves the stop or target on the wrong side of entry, it is
            // pushed one tick away.
            if (direction * (entry - stop) <= 0) stop = entry - direction * e.Tick;
            if (direction * (target - entry) <= 0) target = entry + direction * e.Tick;
            return new Plan { Direction = direction, Cross = cross, Unit = unit, Stop = stop, Target = target, Quantity = c.I("OrderQuantity"), Reason = "EMA_VWAP_CROSS" };
        }
        public double Protect(TradePosition p, MarketEvent e, Settings c)
        {
            if (!c.B("EnableInternalTrail")) return p.Stop;
            p.Best = M.Tight(p.Direction, p.Best, e.Price);
            // Favorable move past the cross in units: a long with cross 100, unit 2 and Best 104
            // is at 2 units.
            var favorableUnits = p.Direction * (p.Best - p.Plan.Cross) / p.Plan.Unit;
            var result = p.Stop;
            if (c.B("EnableProgressiveProfitLock"))
            {
                // Every profit-lock level whose trigger is reached offers a candidate stop at
                // cross plus its lock units, each merged into result in turn.
                for (int i = 1; i <= 4; i++) if (favorableUnits >= c.N("ProfitLock" + i + "TriggerUnits")) result = M.Tight(p.Direction, result, M.Round(p.Plan.Cross + p.Direction * c.N("ProfitLock" + i + "Units") * p.Plan.Unit, e.Tick));
                if (favorableUnits >= c.N("FinalTrailTriggerUnits")) result = M.Tight(p.Direction, result, M.Round(p.Best - p.Direction * c.N("FinalTrailDistanceUnits") * p.Plan.Unit, e.Tick));
            }
            else if (favorableUnits >= c.N("TrailActivationUnits")) result = M.Tight(p.Direction, result, M.Round(p.Best - p.Direction * c.N("TrailDistanceUnits") * p.Plan.Unit, e.Tick));
            return result;
        }
        /// <summary>
        /// A losing trade with a positive cooldown disarms the engine; re-arming then waits for
        /// both the cooldown and the separation rule.
        /// </summary>
        public void Closed(TradePosition p, double pnl, MarketEvent e, Settings c)
        {
            if (pnl < 0 && c.B("EnablePostLossCooldown") && c.N("PostLossCooldownSeconds") > 0) { cooldown = e.Time.AddSeconds(c.N("PostLossCooldownSeconds")); armed = false; }
        }
    }

    public sealed class ConfluenceEdgeEngine : IEngine
    {
        /// <summary>
        /// Profile zones come from the volume profile, the rest from pivots; Index is the absolute
        /// bar number of the last addition.
        /// </summary>
        private sealed class Zone { public double Low, High, Center, Volume; public bool Support, Profile; public int Index, Touches; }
        private List<Zone> zones = new();
        private DateTime lastBar, session;
        /// <summary>
        /// The large negative start lets the first signal pass the bar-spacing check.
        /// </summary>
        private int lastSignal = -1000000, losses;
        private double realized, peak;
        /// <summary>
        /// Halted is only ever set here, so a drawdown breach stops new signals for the rest of
        /// this instance's life.
        /// </summary>
        private bool halted;
        public double Score { get; private set; }
        private void Add(double lo, double hi, bool support, double volume, bool profile, int index, Settings c, double tick)
        {
            var center = (lo + hi) / 2;
            // A new level merges into the first zone of the same kind whose center lies within
            // ZoneMergeTicks; the merged zone widens, re-centers, gains a touch and volume, and
            // keeps its original Support flag.
            var z = zones.FirstOrDefault(x => x.Profile == profile && Math.Abs(x.Center - center) <= c.N("ZoneMergeTicks") * tick);
            if (z != null){ z.Low=Math.Min(z.Low,lo); z.High=Math.Max(z.High,hi); z.Center=(z.Low+z.High)/2; z.Touches++; z.Volume+=volume; z.Index=index; }
            else zones.Add(new Zone{Low=lo,High=hi,Center=center,Support=support,Volume=volume,Profile=profile,Index=index,Touches=1});
        }
        private void BuildZones(List<Bar> bars, MarketEvent e, Settings c)
        {
            var i=bars.Count-1; int absolute=i+e.Offset, p=c.I("PivotStrength");
            // Skip(i-2p) yields the 2p+1 bars around the candidate, including itself, so a pivot
            // needs no neighbor within p bars to exceed it; ties still count.
            if(i>=2*p+1){var candidate=bars[i-p]; var right=bars.Skip(i-2*p);
            if(right.All(b=>b.High<=candidate.High))Add(candidate.High,candidate.High,false,candidate.Volume,false,absolute,c,e.Tick);
            if(right.All(b=>b.Low>=candidate.Low))Add(candidate.Low,candidate.Low,true,candidate.Volume,false,absolute,c,e.Tick);}
            // Pivot zones older than SrLookback absolute bars are dropped; profile zones are
            // replaced wholesale instead.
            zones=zones.Where(z=>z.Profile || absolute-z.Index<=c.I("SrLookback")).ToList();
            // The profile is rebuilt only on every tenth absolute bar.
            if(absolute%10!=0)return;
            var profile=new Dictionary<double,double>(); var bin=e.Tick*4;
            // Each bar's volume goes to its typical price, rounded to four-tick bins.
            foreach(var b in M.Tail(bars,Math.Min(c.I("VpLookback"),i))){var price=M.Round((b.High+b.Low+b.Close)/3,bin);double v=profile.TryGetValue(price,out var old)?old:0;profile[price]=v+b.Volume;}
            if(profile.Count==0)return; var prices=profile.Keys.OrderBy(x=>x).ToList(); double poc=profile.OrderByDescending(x=>x.Value).First().Key;
            int pi=prices.IndexOf(poc),ti=pi; double value=profile[poc],total=profile.Values.Sum(),target=total*c.N("ValueAreaPercent")/100;
            while(value<target&&(pi>0||ti<prices.Count-1)){double above=ti<prices.Count-1?profile[prices[ti+1]]:-1,below=pi>0?profile[prices[pi-1]]:-1;
            if(above>=below)value+=profile[prices[++ti]];else value+=profile[prices[--pi]];}
            zones.RemoveAll(z=>z.Profile);
            // The point-of-control zone counts as support only when the last close is above it;
            // the value-area edges are added after it and may merge into it.
            Add(poc-e.Tick,poc+e.Tick,M.Last(bars).Close>poc,total,true,absolute,c,e.Tick);
            Add(prices[ti]-e.Tick,prices[ti]+e.Tick,false,total*.5,true,absolute,c,e.Tick);
            Add(prices[pi]-e.Tick,prices[pi]+e.Tick,true,total*.5,true,absolute,c,e.Tick);
        }
        public Plan Update(MarketEvent e, Settings c)
        {
            var bars=e.Bars; if(bars.Count==0)return null; var last=M.Last(bars);int index=bars.Count-1;
            var day=M.Chicago(e.Time).Day; if(day!=session){session=day;losses=0;}
            // Drawdown is checked on every event, before the new-bar gate, against the peak of
            // realized plus open profit.
            var open=realized+e.OpenPnl;peak=Math.Max(peak,open);if(c.N("MaxDrawdownDollars")>0&&peak-open>=c.N("MaxDrawdownDollars"))halted=true;
            // Everything below runs once per bar, keyed on the last bar's time.
            if(last.Time==lastBar)return null;lastBar=last.Time;
            if(index<Math.Max(c.I("FreshExtremeLookback"),Math.Max(c.I("AdxPeriod"),c.I("AtrPeriod")))+5||e.Htf.Count<56)return null;
            if(index<Math.Max(c.I("DeltaLookback"), c.I("PullbackLookback")))return null;
            var delta=c.B("UseVolumetricDelta");if(delta&&M.Tail(bars,c.I("DeltaLookback")).Any(x=>!M.Finite(x.Delta)))return null;
            // BuildZones runs only past this warm-up and filtering, so pivots are detected only on
            // bars that reach here.
            var ind=M.Ind(bars,14,c.I("AdxPeriod"),c.I("AtrPeriod"));var atr=M.Last(ind.Atr);BuildZones(bars,e,c);
            // Only longs are produced, and only while the higher-timeframe 20 EMA is above its 50
            // EMA.
            var htfClose=e.Htf.Select(x=>x.Close).ToList();if(M.Last(M.Ema(htfClose,20))<=M.Last(M.Ema(htfClose,50))||!c.B("EnableLongs"))return null;
            var window=M.Tail(bars,c.I("FreshExtremeLookback"));if(c.N("MinSwingAtrMultiple")>0&&window.Max(x=>x.High)-window.Min(x=>x.Low)<atr*c.N("MinSwingAtrMultiple"))return null;
            // The last low must be within ZoneProximityTicks of the lowest low of the pullback
            // window.
            if(last.Low>M.Tail(bars,c.I("PullbackLookback")).Min(x=>x.Low)+c.N("ZoneProximityTicks")*e.Tick)return null;
            // Without volumetric delta, flow is estimated from the close's place in the range:
            // high 10, low 8, close 9.5, volume 100 gives 50.
            double sum=M.Tail(bars,c.I("DeltaLookback")).Sum(x=>delta?x.Delta:(x.High==x.Low?0:x.Volume*(2*(x.Close-x.Low)/(x.High-x.Low)-1)));
            bool divergence=last.Close<bars[index-c.I("DeltaLookback")].Close && sum>0;
            var z=zones.Where(z=>last.Close>=z.Low-c.N("ZoneProximityTicks")*e.Tick&&last.Close<=z.High+c.N("ZoneProximityTicks")*e.Tick)
                .OrderBy(z=>Math.Abs(z.Center-last.Close)).ThenByDescending(z=>z.Touches+z.Volume).FirstOrDefault();
            // With no nearby zone, the sweep level is the lowest low of the PullbackLookback bars
            // before the last bar.
            var sweepLevel=z?.Low ?? bars.Skip(Math.Max(0,bars.Count-c.I("PullbackLookback")-1)).Take(Math.Min(c.I("PullbackLookback"),bars.Count-1)).Min(x=>x.Low);
            bool sweep=last.Low<sweepLevel && last.Close>sweepLevel;
            // Points: positive flow 30 plus 15 for divergence, ADX 25 or 5, support zone min(20,
            // 8+4*touches), sweep 15, ATR within twice its 20-bar mean 10; the sum can reach 115,
            // hence the cap.
            Score=Math.Min(100,(sum>0?30+(divergence?15:0):0)+(M.Last(ind.Adx)>=c.N("AdxThreshold")?25:5)+(z!=null&&z.Support?Math.Min(20,8+z.Touches*4):0)+(sweep?15:0)+(atr<=M.Mean(M.Tail(ind.Atr,20))*2?10:0));
            int minute=M.Chicago(last.Time).Minute;
            // The session windows are exclusions: a minute inside either inclusive range blocks
            // the signal.
            if((c.B("RequireDivergenceOrSweep")&&!divergence&&!sweep)||(c.B("EnableSessionFilter")&&minute>=c.I("SessionStart")&&minute<=c.I("SessionEnd"))||(c.B("EnableSessionFilter2")&&minute>=c.I("Session2Start")&&minute<=c.I("Session2End")))return null;
            // Every window is parsed on each evaluation, so a malformed entry throws even when the
            // blackout is disabled.
            foreach(var w in c.S("BlackoutWindowsUtc").Split(';',StringSplitOptions.RemoveEmptyEntries)){var p=w.Split('/');if(p.Length!=2||!DateTime.TryParse(p[0],null,System.Globalization.DateTimeStyles.AdjustToUniversal|System.Globalization.DateTimeStyles.AssumeUniversal,out var st)||!DateTime.TryParse(p[1],null,System.Globalization.DateTimeStyles.AdjustToUniversal|System.Globalization.DateTimeStyles.AssumeUniversal,out var en))throw new ArgumentException("Invalid UTC blackout window: "+w);if(c.B("EnableEconomicBlackout")&&last.Time>=st&&last.Time<=en)return null;}
            if(e.Active||halted||Score<c.N("ConfluenceThreshold")||index+e.Offset-lastSignal<c.I("MinBarsBetweenSignals")||(c.B("EnableDailyLossLimit")&&losses>=c.I("MaxLossesPerDay")))return null;
            int quantity=c.I("Contracts");if(quantity<=0)throw new ArgumentException("Contracts must be positive");
            // The ATR stop is capped by the dollar limit: 500 dollars, 2 contracts and point value
            // 50 allow at most 5 points.
            double stopDistance=c.N("MaxLossPerTradeDollars")>0?Math.Min(atr*c.N("AtrMultiplier"),c.N("MaxLossPerTradeDollars")/(quantity*e.PointValue)):atr*c.N("AtrMultiplier");
            lastSignal=index+e.Offset;
            return new Plan{Direction=1,Quantity=quantity,Stop=last.Close-stopDistance,Target=c.N("ProfitTargetAtrMultiple")>0?last.Close+atr*c.N("ProfitTargetAtrMultiple"):double.NaN,EntryAtr=atr,EntryIndex=lastSignal,Reason="CONFLUENCE_PULLBACK"};
        }
        public double Protect(TradePosition p,MarketEvent e,Settings c)
        {
            // Protection updates once per bar; repeated events within a bar return the stored
            // stop.
            if(e.Bars.Count==0)return p.Stop;var last=M.Last(e.Bars);if(p.LastProtectionBar==last.Time)return p.Stop;p.LastProtectionBar=last.Time;
            double atr=M.Last(M.Ind(e.Bars,14,c.I("AdxPeriod"),c.I("AtrPeriod")).Atr);var result=M.Tight(p.Direction,p.Stop,last.Close-p.Direction*atr*c.N("AtrMultiplier"));
            // Breakeven triggers on a favorable move of EntryAtr times BreakevenAtrTrigger and
            // places the candidate BreakevenOffsetTicks beyond entry.
            if(c.N("BreakevenAtrTrigger")>0&&p.Direction*(last.Close-p.Entry)>=p.Plan.EntryAtr*c.N("BreakevenAtrTrigger"))result=M.Tight(p.Direction,result,p.Entry+p.Direction*c.N("BreakevenOffsetTicks")*e.Tick);
            // The time stop only marks ExitReason when the trade is not in profit after
            // TimeStopBars; it does not move the stop.
            if(c.I("TimeStopBars")>0&&e.Bars.Count-1+e.Offset-p.Plan.EntryIndex>=c.I("TimeStopBars")&&p.Direction*(last.Close-p.Entry)<=0)p.ExitReason="TIME_STOP";
            return result;
        }
        /// <summary>
        /// Realized profit feeds the drawdown check in Update, and losses count toward the daily
        /// limit, reset when the day changes.
        /// </summary>
        public void Closed(TradePosition p,double pnl,MarketEvent e,Settings c){realized+=pnl;if(pnl<0)losses++;}
    }
}
