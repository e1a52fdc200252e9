/*
 * Holds the data types that pass between the bar feed and the trading engines, plus a settings
 * dictionary with typed readers. M supplies math helpers, Chicago session time and indicator
 * series. Ind walks the bars once to build ATR, RSI, directional and ADX lists aligned with the
 * bars. It then derives two EMAs and a 200-bar mean from the closes.
 */
namespace ZenvoTra;

public sealed class Settings : Dictionary<string, object?> {
    public double N(string key) => Convert.ToDouble(this[key], System.Globalization.CultureInfo.InvariantCulture);
    public int I(string key) => (int)N(key);
    public bool B(string key) => Convert.ToBoolean(this[key]);
    public string S(string key) => Convert.ToString(this[key], System.Globalization.CultureInfo.InvariantCulture)!;
}
public sealed class Bar { public DateTime Time; public double Open, High, Low, Close, Volume, Delta = double.NaN; }
public sealed class Risk { public double MaxLoss, MaxWin, BreakevenTrigger, BreakevenOffset, AutoTrailStart, AutoTrailGiveback; }
public sealed class Plan {
    public int Direction, Quantity, EntryIndex, FlowIndex, MinimumBars;
    public double Stop, Target = double.NaN, LimitPrice = double.NaN, EntryAtr, EntryRiskUnit, Cross, Unit;
    public Risk? Risk;
    public string? Reason;
    /// <summary>
    /// The copy is shallow, so it shares the same Risk instance.
    /// </summary>
    public Plan Copy() => (Plan)MemberwiseClone();
}
public sealed class TradePosition {
    public Plan? Plan;
    public double Entry, Best, Stop, Target, StepReference;
    public int Direction => Plan!.Direction;
    public DateTime EntryTime, LastStopTime, LastProtectionBar;
    public bool Breakeven, AutoTrail, SoftExitArmed;
    public string? ExitReason;
}
public sealed class MarketEvent {
    public DateTime Time; public double Price, Tick, PointValue, Equity, OpenPnl, Ema9, Vwap;
    public int Offset; public bool Active; public string? Symbol;
    public TradePosition? Position;
    public double High, Low;
    public List<Bar> Bars = [], Htf = [];
    public GammaSnapshot? Gamma;
}
public sealed class ChicagoTime { public DateTime Local, Day; public int Minute, Dow; }
public sealed class Indicators {
    public List<double> Ema34 = null!, Ema89 = null!;
    public double Sma200;
    public List<double> Close = [], Atr = [], Rsi = [], Plus = [], Minus = [], Adx = [];
}
public static class M {
    private static readonly TimeZoneInfo ChicagoZone = TimeZoneInfo.FindSystemTimeZoneById(
        Environment.OSVersion.Platform == PlatformID.Win32NT ? "Central Standard Time" : "America/Chicago");
    public static double Clamp(double x, double lo, double hi) => Math.Max(lo, Math.Min(hi, x));
    /// <summary>
    /// For longs this keeps the larger value and otherwise the smaller. For example, a long stop of
    /// 99 against 101 keeps 101.
    /// </summary>
    public static double Tight(int d, double a, double b) => d > 0 ? Math.Max(a, b) : Math.Min(a, b);
    public static T Last<T>(IList<T> xs) => xs[^1];
    public static IEnumerable<T> Tail<T>(IList<T> xs, int n) => xs.Skip(Math.Max(0, xs.Count - n));
    public static double Mean(IEnumerable<double> xs) { var a = xs.ToArray(); return a.Length == 0 ? double.NaN : a.Average(); }
    /// <summary>
    /// Rounds to the nearest tick multiple. For example, 100.13 with tick 0.25 gives 400.52, plus
    /// 0.5 floored to 401, so 100.25.
    /// </summary>
    public static double Round(double price, double tick) => Math.Floor(price / tick + 0.5) * tick;
    public static bool Finite(double x) => !double.IsNaN(x) && !double.IsInfinity(x);
    /// <summary>
    /// Turns an hhmm integer into minutes after midnight, so 930 gives 570.
    /// </summary>
    public static int HHMM(int x) { return x / 100 * 60 + x % 100; }
    /// <summary>
    /// When start exceeds end the window wraps past midnight. For example, 1020 to 60 contains 1100
    /// and 30 but not 500.
    /// </summary>
    public static bool Window(int t, int start, int end) { return start > end ? t >= start || t < end : t >= start && t < end; }
    public static ChicagoTime Chicago(DateTime utc) {
        var local = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utc, DateTimeKind.Utc), ChicagoZone);
        // Adding seven hours moves local times from 17:00 onward into the next calendar day. Dow
        // runs from 1 for Sunday to 7 for Saturday.
        var day = local.AddHours(7).Date; return new() { Local=local, Day=day, Minute=local.Hour*60+local.Minute, Dow=(int)day.DayOfWeek+1 };
    }
    /// <summary>
    /// Seeds with xs[0] rather than an average, so the first output equals it. The weight is
    /// 2/(period+1), which is 2/35 for period 34.
    /// </summary>
    public static List<double> Ema(IList<double> xs, int period) { var list = new List<double>(); if (xs.Count == 0) return list; var result = xs[0]; foreach(var x in xs) { result = result + 2.0/(period+1)*(x-result); list.Add(result); } return list; }
    public static Indicators Ind(IList<Bar> bars, int rp = 14, int dp = 14, int ap = 14) {
        var r = new Indicators(); double up = 0, dn = 0; double tr = 0, plus = 0, minus = 0;
        for(var i=0;i<bars.Count;i++) {
            var b=bars[i]; var p=bars[Math.Max(0,i-1)]; var trueRange=Math.Max(b.High-b.Low,Math.Max(Math.Abs(b.High-p.Close),Math.Abs(b.Low-p.Close)));
            // Takes a plain running mean of true range over the first ap bars, then applies Wilder
            // smoothing. Bar 0 is its own previous bar, so its range is High minus Low.
            var n=Math.Min(i+1,ap); r.Atr.Add(i==0 ? trueRange : ((n-1)*Last(r.Atr)+trueRange)/n);
            var rn=Math.Min(Math.Max(i,1),rp); up=((rn-1)*up+Math.Max(b.Close-p.Close,0))/rn; dn=((rn-1)*dn+Math.Max(p.Close-b.Close,0))/rn; r.Rsi.Add(dn==0 ? up==0?50:100 : 100-100/(1+up/dn));
            var hm=b.High-p.High; var lm=p.Low-b.Low; var pdm=hm>lm&&hm>0?hm:0; var mdm=lm>hm&&lm>0?lm:0;
            // The directional sums add up raw over the first dp bars and then decay by 1/dp each
            // bar. ADX starts at 50 and averages DX the same way.
            if(i<dp){tr+=trueRange;plus+=pdm;minus+=mdm;}else{tr=tr-tr/dp+trueRange;plus=plus-plus/dp+pdm;minus=minus-minus/dp+mdm;}
            var pdi=tr==0?0:100*plus/tr; var mdi=tr==0?0:100*minus/tr; r.Plus.Add(pdi); r.Minus.Add(mdi); var dx=pdi+mdi==0?0:100*Math.Abs(pdi-mdi)/(pdi+mdi); var dn2=Math.Min(i+1,dp); r.Adx.Add(i==0?50:((dn2-1)*Last(r.Adx)+dx)/dn2); r.Close.Add(b.Close);
        }
        r.Ema34=Ema(r.Close,34); r.Ema89=Ema(r.Close,89); r.Sma200=Mean(Tail(r.Close,200)); return r;
    }
}
public sealed class GammaSnapshot {
    public DateTime Time; public double Pos,Neg,Zero,Net,Bias,Confidence,PosVelocity,NegVelocity;
    public bool Transition; public string? Regime;
}
