/*
 * Turns a per-bar feed into trade plans for eight session windows. Each window has a seed string
 * that is decoded into either a Markov regime-transition model or a candle-range sweep (CRT)
 * model. Update runs once per new bar: it resets daily state on a new Chicago day, picks the
 * window flow, runs that seed's model for a direction and delays the direction through a
 * three-slot history. It then checks arming, daily limits, time filters and loss allowances before
 * returning a Plan. PendingInvalid and Protect read state left by the latest Update, and Closed
 * feeds realized P&L, exit bar and exit reason back into later gating.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZenvoTra;

/// <summary>Markov and CRT seed signals traded in the session flows.</summary>
public sealed class MeeksEngine : IEngine
{
    /// <summary>
    /// Names and the rows of Windows pair up by index. WindowFlow takes the first enabled match, so
    /// this order also sets priority when windows overlap.
    /// </summary>
    private static readonly string[] Names = ["Asia","London","PreMarket","EarlyScalp","Orb","Midday","Afternoon","PowerHour"];
    private static readonly int[,] Windows = {{1080,1380},{60,420},{420,510},{510,525},{525,660},{660,780},{780,870},{870,900}};
    /// <summary>
    /// Markov seeds fill Lookback, Threshold, Stride, Aligned, Entry and Exit, and CRT seeds fill
    /// Htf, Setup, Rr and BreakTicks. Direction 1 blocks shorts and 2 blocks longs, while Delay
    /// indexes the signal history.
    /// </summary>
    public sealed class SeedSpec
    {
        public string Normalized;
        public string Engine;
        public string Setup;
        public int Id, Delay, Direction, Lookback, Stride, Htf, BreakTicks;
        public double Exit, Threshold, Entry, Rr;
        public bool Aligned;
    }
    private sealed class FlowSide { public bool Enabled; public int Start; public int End; public int Quantity; public Risk Risk; }
    private sealed class Flow
    {
        public int Index, MinimumBars;
        public bool Enabled, Same, BlockProtective;
        public string Name, Days;
        public SeedSpec Seed;
        public double Profit, Loss;
        public FlowSide Long, Short;
    }
    /// <summary>
    /// Counts is a 3x3 transition table flattened as from*3+to, with regimes 0 flat, 1 up and 2
    /// down. Live keeps at most 50 regimes seen live in the current flow.
    /// </summary>
    private sealed class MarkovState
    {
        public int Seed = -1, Flow = -1, Direction;
        public DateTime Day;
        public int[] Counts = new int[9];
        public List<int> Live = [];
    }
    private sealed class Record { public DateTime Day; public int Dow, Flow, Regime; }
    /// <summary>
    /// High and Low track the current higher-timeframe bucket, and PreviousHigh and PreviousLow
    /// hold the one before. Sweep is 1 after a sweep above the previous high and -1 after one below
    /// the previous low, with Extreme holding the swept price that becomes the stop.
    /// </summary>
    private sealed class CrtState
    {
        public string Seed;
        public DateTime Day;
        public int Flow, Direction, EntryIndex, Sweep;
        public long Bucket = long.MinValue;
        public double High, Low, PreviousHigh = double.NaN, PreviousLow = double.NaN, Extreme = double.NaN, PivotHigh = double.NaN, PivotLow = double.NaN, Stop, Target;
        public bool Found;
        public Bar Prior, TwoBack;
        public List<Bar> Window = [];
    }
    /// <summary>
    /// Example MARKOV:1000 is below 1560, so look=1000, giving Lookback 400, Threshold .002, Stride
    /// 50, Aligned false, Entry .16 and Exit .04. Example CRT:10050 gives look 5, delay 2 and
    /// direction 1, so Htf 15, FVG, Rr .5 and BreakTicks 12.
    /// </summary>
    public static SeedSpec DecodeSeed(string text)
    {
        // Stripping spaces and upper-casing lets "markov: 12" match, and this normalized text is
        // also stored as Normalized.
        string value = text.Replace(" ", "").ToUpperInvariant();
        Match m = Regex.Match(value, @"^(MARKOV|CRT):(\d+)$");
        // The pattern admits only digits, so the id is never negative; a digit string too long for
        // int fails TryParse and is rejected.
        if (!m.Success || !int.TryParse(m.Groups[2].Value, out int id)) throw new ArgumentException("Invalid MEEKS seed: " + text);
        string engine = m.Groups[1].Value;
        if (engine == "MARKOV")
        {
            // Ids from 1560 up encode delay (a%3), exit rung (a/3%5) and direction (a/15%3) over a
            // base look of a/45; the cap 71759 keeps look at 1559 or below.
            if (id > 71759) throw new ArgumentException("Invalid MARKOV seed");
            int a = id - 1560;
            int look = id < 1560 ? id : a / 45, delay = id < 1560 ? 0 : a % 3, direction = id < 1560 ? 0 : a / 15 % 3, exitRung = id < 1560 ? 1 : a / 3 % 5;
            return new SeedSpec { Normalized=value, Engine=engine, Id=id, Delay=delay, Direction=direction,
                Lookback=(look/312+1)*100, Threshold=(.2+look/78%4*.1)/100,
                Stride=new[]{10,25,50}[look/26%3], Aligned=look/13%2==1,
                Exit=.02+exitRung*.02, Entry=.04+look%13*.01 };
        }
        // CRT accepts 0..479 as plain looks, or 10000..15399, where a/9 yields looks 0..599 so
        // that look/120 stays inside the five Htf choices.
        if (id >= 480 && (id < 10000 || id > 15399)) throw new ArgumentException("Invalid CRT seed");
        {
            int look = id < 480 ? id : (id - 10000) / 9, delay = id < 480 ? 0 : (id - 10000) % 3, direction = id < 480 ? 0 : (id - 10000) / 3 % 3;
            return new SeedSpec { Normalized=value, Engine=engine, Id=id, Delay=delay, Direction=direction,
                Htf=new[]{15,30,60,120,240}[look/120],
                Setup=new[]{"FVG","MSS","Both"}[look/40%3],
                Rr=.5+look/8%5*.5,
                BreakTicks=new[]{0,1,2,4,8,12,16,20}[look%8] };
        }
    }
    /// <summary>
    /// Quantity is at least one contract times the size factor, capped by
    /// MaxEffectiveContractsPerEntry and truncated to int; for example 2 contracts at size 1.5
    /// gives 3, or 2 under a cap of 2.
    /// </summary>
    private FlowSide Side(Settings c, string prefix, double size) => new()
    {
        Enabled=c.B(prefix+"Enabled"), Start=M.HHMM(c.I(prefix+"Start")), End=M.HHMM(c.I(prefix+"End")),
        Quantity=(int)Math.Min(c.I("MaxEffectiveContractsPerEntry"), Math.Max(1, c.I(prefix+"Contracts"))*size),
        Risk=new(){MaxLoss=c.N(prefix+"MaxLoss"),MaxWin=c.N(prefix+"MaxWin"),BreakevenTrigger=c.N(prefix+"BreakevenTrigger"),BreakevenOffset=c.N(prefix+"BreakevenOffset"),AutoTrailStart=c.N(prefix+"AutoTrailStart"),AutoTrailGiveback=c.N(prefix+"AutoTrailGiveback")}
    };
    /// <summary>
    /// All flows are rebuilt on every call, so an invalid seed in any flow, enabled or not, makes
    /// DecodeSeed throw here.
    /// </summary>
    private Flow[] Flows(Settings c)
    {
        double size = c.B("EnablePositionSizingGovernor") ? Math.Max(1,c.N("PositionSizeMultiplier")) : 1;
        return Names.Select((name,i) => new Flow{ Name=name,Index=i,Enabled=c.B(name+"Enabled"),Seed=DecodeSeed(c.S(name+"Seed")),
            Days=c.S(name+"TradeDays"),Profit=c.N(name+"DailyProfitLimit")*(c.B("ScaleFlowDailyLimitsWithSize")?size:1),
            Loss=c.N(name+"DailyLossLimit")*(c.B("ScaleFlowDailyLimitsWithSize")?size:1),MinimumBars=c.I(name+"MinimumBarsToNextTrade"),
            Same=c.B(name+"AllowSameDirection"),BlockProtective=c.B(name+"BlockSameDirectionAfterProtectiveExit"),
            Long=Side(c,name+"Long",size),Short=Side(c,name+"Short",size)}).ToArray();
    }
    /// <summary>
    /// Returns the index of the first enabled flow whose Windows row passes M.Window for this
    /// minute, or -1 when none does.
    /// </summary>
    private int WindowFlow(int minute, Flow[] flows)
    {
        for (int i=0;i<Names.Length;i++) if (flows[i].Enabled && M.Window(minute,Windows[i,0],Windows[i,1])) return i;
        return -1;
    }
    /// <summary>
    /// Per-flow realized P&amp;L for the current day; Closed adds to it, and Update replaces it on
    /// a day change.
    /// </summary>
    private double[] realized = new double[Names.Length];
    private bool[] locked = new bool[Names.Length];
    private DateTime lastBar;
    private DateTime day;
    private bool globalLocked, protectiveBlock, longArmed, shortArmed, flatArmed, configuredActive;
    /// <summary>
    /// lastExitIndex starts far below zero so the minimum-bars gap never blocks entries before the
    /// first exit.
    /// </summary>
    private int previousDirection, longFlow = -1, shortFlow = -1, lastExitIndex = -1000000, exitMinimumBars, lastDirection, lastWindow = -1;
    /// <summary>
    /// Slot 0 holds this bar's model direction and slots 1 and 2 the two previous bars;
    /// SeedSpec.Delay picks the slot used for trading.
    /// </summary>
    private int[] signals = new int[3];
    private MarkovState markov = new();
    private CrtState crt = new();
    /// <summary>
    /// Classifies the log return over Lookback bars: 1 at or above Threshold, 2 at or below its
    /// negative, otherwise 0. Too little history or a non-positive close also gives 0. Example: 100
    /// to 100.3 gives about .003, so up at .002.
    /// </summary>
    private int Regime(List<Bar> bars, int i, SeedSpec spec)
    {
        if (i < spec.Lookback || bars[i-spec.Lookback].Close <= 0 || bars[i].Close <= 0) return 0;
        double delta = Math.Log(bars[i].Close / bars[i-spec.Lookback].Close);
        return delta >= spec.Threshold ? 1 : delta <= -spec.Threshold ? 2 : 0;
    }
    /// <summary>
    /// On a seed or day change, counts are rebuilt from up to 35,000 earlier bars. Only
    /// same-weekday transitions from earlier days, Stride window records apart and within one day
    /// and flow, are counted; live bars are added afterwards.
    /// </summary>
    private int Markov(List<Bar> bars, SeedSpec spec, int flow, ChicagoTime ct, Flow[] flows)
    {
        int last = bars.Count - 1;
        if (markov.Seed != spec.Id || markov.Day != ct.Day)
        {
            markov = new MarkovState{Seed=spec.Id,Day=ct.Day};
            List<Record> history = [];
            for (int i = Math.Max(0,last-35_000); i < last; i++)
            {
                ChicagoTime t = M.Chicago(bars[i].Time); int wf = WindowFlow(t.Minute, flows);
                if (wf >= 0) history.Add(new Record{Day=t.Day,Dow=t.Dow,Flow=wf,Regime=Regime(bars,i,spec)});
            }
            for (int i = spec.Stride; i < history.Count; i++)
            {
                Record a = history[i-spec.Stride], b = history[i];
                if (b.Day != ct.Day && b.Dow == ct.Dow && a.Day == b.Day && a.Flow == b.Flow) markov.Counts[a.Regime*3+b.Regime]++;
            }
        }
        // Switching flow clears the live regime list and the held direction but keeps the learned
        // counts.
        if (markov.Flow != flow) { markov.Live.Clear(); markov.Direction=0; markov.Flow=flow; }
        int rg = flow >= 0 ? Regime(bars,last,spec) : 0;
        if (flow >= 0)
        {
            // Live transitions feed the same table, so today's bars influence later probabilities.
            if (markov.Live.Count >= spec.Stride) markov.Counts[markov.Live[^spec.Stride]*3+rg]++;
            markov.Live.Add(rg); if (markov.Live.Count > 50) markov.Live.RemoveAt(0);
        }
        int n = markov.Counts.Skip(rg*3).Take(3).Sum();
        double flat=n>0?(double)markov.Counts[rg*3]/n:1.0/3, up=n>0?(double)markov.Counts[rg*3+1]/n:1.0/3,down=n>0?(double)markov.Counts[rg*3+2]/n:1.0/3;
        double difference=up-down;
        // Needs at least 10 samples plus a gap scaled by min(n/20,1) of at least .08; at n=10 a .2
        // gap scores .1 and passes, but .15 scores .075 and fails.
        bool enough=n>=10 && Math.Abs(difference)*Math.Min(n/20d,1)>=.08;
        bool wantsLong=spec.Direction!=2 && enough && difference>spec.Entry && (!spec.Aligned || rg==1 && up>down && up>flat);
        bool wantsShort=spec.Direction!=1 && enough && difference<-spec.Entry && (!spec.Aligned || rg==2 && down>up && down>flat);
        // A held direction persists until the opposite side qualifies, confidence drops, or the
        // up-down gap falls back to the Exit level.
        if (flow < 0) markov.Direction = 0;
        else if (markov.Direction == 0) markov.Direction = wantsLong ? 1 : wantsShort ? -1 : 0;
        else if (markov.Direction > 0 && (wantsShort || !enough || difference<=spec.Exit)) markov.Direction = 0;
        else if (markov.Direction < 0 && (wantsLong || !enough || difference>=-spec.Exit)) markov.Direction = 0;
        return markov.Direction;
    }
    private int Crt(List<Bar> bars, SeedSpec spec, int flow, ChicagoTime ct, bool canLong, bool canShort, double tick, int offset)
    {
        Bar bar=M.Last(bars); int index=bars.Count-1+offset;
        // Any change of seed, day or flow, including entering or leaving every window, discards
        // the range, sweep, pivots and held trade.
        if (crt.Seed!=spec.Normalized || crt.Day!=ct.Day || crt.Flow!=flow) crt=new CrtState{Seed=spec.Normalized,Day=ct.Day,Flow=flow};
        if (flow<0) { crt.Direction=0; return 0; }
        // The entry bar itself is skipped, and later bars end the held direction on touching
        // either the stop or the target.
        if (crt.Direction!=0 && index>crt.EntryIndex && (crt.Direction>0 ? bar.Low<=crt.Stop || bar.High>=crt.Target : bar.High>=crt.Stop || bar.Low<=crt.Target)) crt.Direction=0;
        // Integer division of local minutes by Htf groups bars into buckets; with Htf 15, bars in
        // the same 15-minute span share one bucket.
        long bucket=ct.Local.Ticks/TimeSpan.TicksPerMinute/spec.Htf;
        // The first bucket after a reset leaves the previous range NaN, which blocks sweeps and
        // entries until a second bucket starts.
        if (bucket!=crt.Bucket) { crt.PreviousHigh=crt.Bucket==long.MinValue?double.NaN:crt.High; crt.PreviousLow=crt.Bucket==long.MinValue?double.NaN:crt.Low; crt.High=bar.High;crt.Low=bar.Low;crt.Bucket=bucket;crt.Sweep=0;crt.Found=false; }
        else { crt.High=Math.Max(crt.High,bar.High); crt.Low=Math.Min(crt.Low,bar.Low); }
        Bar prior=crt.Prior;
        if (M.Finite(crt.PreviousHigh) && prior!=null)
        {
            // Example: with a previous high of 100, tick .25 and BreakTicks 4, the prior bar must
            // reach at least 101 and close below 100.
            if (prior.High>crt.PreviousHigh && prior.Close<crt.PreviousHigh && crt.Sweep!=1 && prior.High-crt.PreviousHigh>=spec.BreakTicks*tick) { crt.Sweep=1;crt.Extreme=prior.High;crt.Found=false; }
            if (prior.Low<crt.PreviousLow && prior.Close>crt.PreviousLow && crt.Sweep!=-1 && crt.PreviousLow-prior.Low>=spec.BreakTicks*tick) { crt.Sweep=-1;crt.Extreme=prior.Low;crt.Found=false; }
        }
        // A seven-bar window confirms a pivot three bars after it, when the middle bar is strictly
        // higher or lower than all six neighbours.
        crt.Window.Add(bar); if (crt.Window.Count>7) crt.Window.RemoveAt(0);
        if (crt.Window.Count==7)
        {
            Bar center=crt.Window[3];
            var others=crt.Window.Where((_,i)=>i!=3);
            if (others.All(x=>center.High>x.High)) crt.PivotHigh=center.High;
            if (others.All(x=>center.Low<x.Low)) crt.PivotLow=center.Low;
        }
        // Found limits entries to one per bucket or per new sweep, since both reset it.
        if (crt.Direction==0 && !crt.Found && M.Finite(crt.PreviousHigh) && prior!=null)
        {
            foreach (int side in new[]{1,-1})
            {
                // A fair value gap means this bar clears the bar two back, while the prior candle
                // closed in the trade's direction.
                bool fvg=crt.TwoBack!=null && (side>0 ? bar.Low>crt.TwoBack.High && prior.Close>prior.Open : bar.High<crt.TwoBack.Low && prior.Close<prior.Open);
                // A NaN pivot makes these comparisons false, so no structure shift fires before a
                // pivot is confirmed.
                bool mss=side>0 ? bar.Close>crt.PivotHigh && prior.Close<=crt.PivotHigh : bar.Close<crt.PivotLow && prior.Close>=crt.PivotLow;
                bool setup=spec.Setup=="FVG"?fvg:spec.Setup=="MSS"?mss:fvg||mss;
                bool allowed=side>0 ? canLong && spec.Direction!=2 : canShort && spec.Direction!=1;
                double target=side>0?crt.PreviousHigh:crt.PreviousLow;
                double risk=side*(bar.Close-crt.Extreme), reward=side*(target-bar.Close);
                // A long needs a sweep below the previous low and targets the previous high.
                // Example: close 100, extreme 99 and target 101 give risk 1, reward 1 and ratio 1,
                // which clears Rr .5.
                if (allowed && crt.Sweep==-side && setup && risk>0 && reward>0 && reward/risk>=spec.Rr)
                {
                    crt.Found=true;crt.Direction=side;crt.Stop=crt.Extreme;crt.Target=target;crt.EntryIndex=index;break;
                }
            }
        }
        crt.TwoBack=prior;crt.Prior=bar;
        return crt.Direction;
    }
    /// <summary>
    /// Parses the filter text with the invariant culture and throws if it is not a valid date.
    /// </summary>
    private DateTime Filter(string value) => DateTime.Parse(value,CultureInfo.InvariantCulture,DateTimeStyles.None);
    public Plan Update(MarketEvent e, Settings c)
    {
        if (e.Bars.Count==0) return null;
        Bar latest=M.Last(e.Bars);
        // Repeated calls for the same last bar return nothing, so the models and signal history
        // advance once per bar.
        if (lastBar==latest.Time) return null;
        lastBar=latest.Time;
        int index=e.Bars.Count-1+e.Offset;
        ChicagoTime ct=M.Chicago(latest.Time);
        Flow[] flows=Flows(c);
        if (day!=ct.Day)
        {
            // Only limits, locks and protective-exit memory reset daily; arming flags, signals and
            // the last exit index carry across days.
            day=ct.Day; realized=new double[Names.Length]; locked=new bool[Names.Length]; globalLocked=false; previousDirection=0; protectiveBlock=false;
        }
        int actionable=WindowFlow(ct.Minute,flows);
        var longCandidate=flows.FirstOrDefault(f=>f.Enabled && f.Long.Enabled && f.Days.Contains(ct.Dow.ToString()) && M.Window(ct.Minute,f.Long.Start,f.Long.End));
        var shortCandidate=flows.FirstOrDefault(f=>f.Enabled && f.Short.Enabled && f.Days.Contains(ct.Dow.ToString()) && M.Window(ct.Minute,f.Short.Start,f.Short.End));
        // An open position keeps its own flow's seed; otherwise the active window's seed is used,
        // falling back to flow 0.
        SeedSpec spec=flows[e.Position!=null?e.Position.Plan.FlowIndex:actionable>=0?actionable:0].Seed;
        int direction=spec.Engine=="MARKOV"
            ? Markov(e.Bars,spec,actionable,ct,flows)
            : Crt(e.Bars,spec,actionable,ct,longCandidate!=null,shortCandidate!=null,e.Tick,e.Offset);
        // Running any other engine discards CRT state, so CRT always restarts cleanly when it is
        // used again.
        if (spec.Engine!="CRT") crt=new CrtState();
        signals=[direction,signals[0],signals[1]];
        int delayed=signals[spec.Delay];
        lastDirection=delayed; lastWindow=actionable;
        // A side is armed only by a flat delayed signal while its candidate exists, and a change
        // of candidate flow disarms it. This stops an entry on a signal already running when a
        // window opens.
        if (longFlow != (longCandidate?.Index ?? -1L)) longArmed=false;
        if (shortFlow != (shortCandidate?.Index ?? -1L)) shortArmed=false;
        if (delayed == 0)
        {
            if (longCandidate!=null) longArmed=true;
            if (shortCandidate!=null) shortArmed=true;
            flatArmed=true;
            if (actionable>=0 && flows[actionable].Same && flows[actionable].BlockProtective)
            {
                protectiveBlock=false;
                previousDirection=0;
            }
        }
        else if (!configuredActive && (longCandidate!=null || shortCandidate!=null)) flatArmed=false;
        longFlow=longCandidate?.Index??-1; shortFlow=shortCandidate?.Index??-1; configuredActive=longCandidate!=null||shortCandidate!=null;
        double size=c.B("EnablePositionSizingGovernor")?Math.Max(1,c.N("PositionSizeMultiplier")):1;
        double limitScale=c.B("ScaleGlobalDailyLimitsWithSize")?size:1;
        // The open position's unrealized P&L counts toward its own flow and the global total.
        double[] flowPnl=realized.Select((v,i)=>v+(e.Position!=null&&e.Position.Plan.FlowIndex==i?e.OpenPnl:0)).ToArray();
        double global=flowPnl.Sum();
        // Global and flow locks only ever get set here and clear only on the daily reset.
        if ((c.N("GlobalDailyLossLimit")>0 && global<=-c.N("GlobalDailyLossLimit")*limitScale) || (c.N("GlobalDailyProfitLimit")>0 && global>=c.N("GlobalDailyProfitLimit")*limitScale)) globalLocked=true;
        for (int i=0;i<Names.Length;i++) if ((flows[i].Loss>0 && flowPnl[i]<=-flows[i].Loss)||(flows[i].Profit>0 && flowPnl[i]>=flows[i].Profit)) locked[i]=true;
        bool flatten=c.B("EnableFlattenAll") && M.HHMM(c.I("FlattenAllTime"))<1020 && ct.Minute>=M.HHMM(c.I("FlattenAllTime")) && ct.Minute<1020;
        bool ended=ct.Local>Filter(c.S("EndFilter"));
        if (e.Position!=null)
        {
            // The position is flagged to exit on flatten, a lock, the end filter, or when its own
            // window's delayed signal differs from its direction, including going flat.
            if (flatten || globalLocked || locked[e.Position.Plan.FlowIndex] || ended || (actionable==e.Position.Plan.FlowIndex && delayed!=e.Position.Direction)) e.Position.ExitReason="MEEKS_SESSION_OR_SIGNAL_EXIT";
            return null;
        }
        Flow active=delayed>0?longCandidate:shortCandidate;
        if (delayed==0 || active==null || e.Active || flatten || ended || globalLocked || locked[active.Index] || !flatArmed ||
            (delayed>0 && (!c.B("AllowLongs") || !longArmed)) || (delayed<0 && (!c.B("AllowShorts") || !shortArmed)) ||
            (!active.Same && delayed==previousDirection) || (active.Same && active.BlockProtective && protectiveBlock && delayed==previousDirection) ||
            index < lastExitIndex + exitMinimumBars || ct.Local<Filter(c.S("StartFilter")))
            return null;
        FlowSide side=delayed>0?active.Long:active.Short;
        Risk r=side.Risk;
        // Example: a flow Loss of 500 with flow P&L at -300 leaves 200, and MaxLoss 150 on 2
        // contracts expects 300, so no plan is made.
        double expected=r.MaxLoss*side.Quantity;
        double flowAllowance=active.Loss>0?Math.Max(0,active.Loss+flowPnl[active.Index]):double.PositiveInfinity;
        double globalAllowance=c.N("GlobalDailyLossLimit")>0?Math.Max(0,c.N("GlobalDailyLossLimit")*limitScale+global):double.PositiveInfinity;
        if (expected>flowAllowance || expected>globalAllowance) return null;
        if (c.B("UseBrokerMarginCheck") && e.Equity<side.Quantity*c.N("BrokerMarginPerContract")) return null;
        // Clearing flatArmed means each further entry first needs another flat delayed signal.
        flatArmed=false;
        return new Plan{Direction=delayed,Quantity=side.Quantity,Risk=r,FlowIndex=active.Index,MinimumBars=active.MinimumBars,
            LimitPrice=c.S("EntryMode")=="Limit"?M.Round(latest.Close-delayed*c.N("LimitOffsetTicks")*e.Tick,e.Tick):double.NaN,
            Stop=latest.Close-delayed*r.MaxLoss/e.PointValue,Target=r.MaxWin>0?latest.Close+delayed*r.MaxWin/e.PointValue:double.NaN,
            EntryIndex=index,Reason=spec.Normalized};
    }
    /// <summary>
    /// Compares the plan with the lastDirection and lastWindow saved by the most recent Update, so
    /// it relies on Update having run for the current bar.
    /// </summary>
    public bool PendingInvalid(Plan p,MarketEvent e,Settings c)
    {
        ChicagoTime t=M.Chicago(e.Time); Flow f=Flows(c)[p.FlowIndex]; FlowSide s=p.Direction>0?f.Long:f.Short;
        bool flatten=c.B("EnableFlattenAll") && M.HHMM(c.I("FlattenAllTime"))<1020 && t.Minute>=M.HHMM(c.I("FlattenAllTime")) && t.Minute<1020;
        return lastDirection!=p.Direction||lastWindow!=p.FlowIndex||globalLocked||locked[p.FlowIndex]||!f.Enabled||!s.Enabled||!f.Days.Contains(t.Dow.ToString())||!M.Window(t.Minute,s.Start,s.End)||flatten||t.Local>Filter(c.S("EndFilter"));
    }
    public double Protect(TradePosition p,MarketEvent e,Settings c)
    {
        // Gain is the best favorable move converted to money by the point value, never below zero.
        Risk r=p.Plan.Risk; double pv=e.PointValue; p.Best=M.Tight(p.Direction,p.Best,e.Price);
        double gain=Math.Max(0,p.Direction*(p.Best-p.Entry)*pv), stop=p.Entry-p.Direction*r.MaxLoss/pv;
        double factor=1;
        if (c.B("EnableEarlyProtectionGovernor") && (!c.B("EarlyProtectionScaledPositionsOnly") || c.B("EnablePositionSizingGovernor") && c.N("PositionSizeMultiplier")>1))
            factor=M.Clamp(c.N(p.Direction>0?"LongBreakevenTriggerFactor":"ShortBreakevenTriggerFactor"),.05,1);
        double minimumOffset=Math.Max(pv*e.Tick,1e-7);
        // Example: point value 50 and tick .25 give a tick worth 12.5, and an offset of 10 becomes
        // two ticks, 25. An offset of zero still yields one tick.
        double offsetTicks=Math.Ceiling(Math.Max(r.BreakevenOffset,0)/minimumOffset-1e-10)+1;
        double effectiveOffset=offsetTicks*minimumOffset;
        double adjustedTrigger=r.BreakevenTrigger*factor;
        double absoluteFloor=Math.Max(0,c.N("EarlyProtectionMinimumTriggerPerContract"));
        double actualTrigger=Math.Max(adjustedTrigger,Math.Max(absoluteFloor,effectiveOffset));
        // Example: a trigger of 30 with 12.5 per tick floors to 25, but never below the effective
        // offset.
        double moveableTrigger=Math.Max(effectiveOffset,
            Math.Floor((actualTrigger+minimumOffset*1e-9)/minimumOffset)*minimumOffset);
        // Breakeven and trail flags stay set on the position once reached.
        if (r.BreakevenTrigger>0 && gain>=moveableTrigger) p.Breakeven=true;
        if (r.AutoTrailStart>0 && gain>=r.AutoTrailStart) p.AutoTrail=true;
        // The breakeven stop uses the configured offset, not the rounded effectiveOffset used only
        // for the trigger.
        if (p.Breakeven) stop=M.Tight(p.Direction,stop,p.Entry+p.Direction*r.BreakevenOffset/pv);
        if (p.AutoTrail) stop=M.Tight(p.Direction,stop,p.Entry+p.Direction*(gain-r.AutoTrailGiveback)/pv);
        return M.Tight(p.Direction,p.Stop,M.Round(stop,e.Tick));
    }
    public void Closed(TradePosition p,double pnl,MarketEvent e,Settings c)
    {
        // The exit bar uses the same offset-adjusted index as Update, so the flow's MinimumBars
        // gap is counted in the same terms.
        realized[p.Plan.FlowIndex]+=pnl; previousDirection=p.Direction; lastExitIndex=e.Bars.Count-1+e.Offset; exitMinimumBars=p.Plan.MinimumBars;
        // Only these exit reasons set the block that Update applies to re-entering the same
        // direction in flows with BlockProtective.
        protectiveBlock=new[]{"STOP","MAX_LOSS","BREAKEVEN","AUTO_TRAIL"}.Contains(p.ExitReason);
    }
}
