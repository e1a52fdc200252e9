/*
 * Defines a shared base for fifteen sealed strategies that all run on LegacyFenreroEngine and
 * differ only by a profile string. Each subclass overrides LegacyProfile. The base uses that
 * string in three places: it passes it to the engine in CreateEngine, sends it as the "Profile"
 * setting in ReadSettings, and reads it in its constructor to decide whether shorts are enabled by
 * default. Every other parameter, default, display group and Range bound is shared by all
 * profiles.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Fenrero.Atas;

public abstract class GBLegacyStrategyBase : GBAtasStrategy
{
    /// <summary>
    /// The profile is read inside the base constructor, before any subclass constructor body runs.
    /// An override must therefore return a value that needs no subclass field or constructor; every
    /// one shown returns a string literal.
    /// </summary>
    protected abstract string LegacyProfile { get; }

    /// <summary>
    /// The same profile string goes to the engine constructor. A new engine is built on each call.
    /// </summary>
    protected override ZenvoTra.IEngine CreateEngine() => new ZenvoTra.LegacyFenreroEngine(LegacyProfile);

    protected GBLegacyStrategyBase()
    {
        OrderQuantity = 1;
        EnableLongs = true;
        // Example: GBTenkan gets EnableShorts true, because "Tenkan" is in the list below;
        // GBSpotGrid gets false. Users can still change it afterwards.
        EnableShorts = IsFuturesProfile();
        FastPeriod = 20;
        SlowPeriod = 50;
        AtrPeriod = 14;
        RsiPeriod = 14;
        BuyRsi = 35.0;
        SellRsi = 65.0;
        EntryDeviationPercent = 0.5;
        EntryAtrMultiple = 0.5;
        StopAtrMultiple = 2.0;
        TargetAtrMultiple = 1.0;
        EnableTrailing = true;
        TrailStartAtr = 1.0;
        TrailDistanceAtr = 1.0;
        TenkanPeriod = 9;
        KijunPeriod = 26;
        LimitExpirationSeconds = 120.0;
    }

    /// <summary>
    /// Uses an exact, case-sensitive string match against six profile names. Any profile not listed
    /// here, including a newly added one, starts with shorts disabled.
    /// </summary>
    private bool IsFuturesProfile()
    {
        return LegacyProfile is "FuturesGrid" or "BuilderFutures" or "MarketMakerFutures" or "StepGridHedge" or "SgsFutures" or "Tenkan";
    }

    /// <summary>
    /// Sends "Profile" alongside the shared parameters, so the engine receives both the profile
    /// name and the settings. As in the other strategies, the key strings are what the engine looks
    /// up.
    /// </summary>
    protected override ZenvoTra.Settings ReadSettings() => new()
    {
        { "Profile", LegacyProfile },
        { "OrderQuantity", OrderQuantity },
        { "EnableLongs", EnableLongs },
        { "EnableShorts", EnableShorts },
        { "FastPeriod", FastPeriod },
        { "SlowPeriod", SlowPeriod },
        { "AtrPeriod", AtrPeriod },
        { "RsiPeriod", RsiPeriod },
        { "BuyRsi", BuyRsi },
        { "SellRsi", SellRsi },
        { "EntryDeviationPercent", EntryDeviationPercent },
        { "EntryAtrMultiple", EntryAtrMultiple },
        { "StopAtrMultiple", StopAtrMultiple },
        { "TargetAtrMultiple", TargetAtrMultiple },
        { "EnableTrailing", EnableTrailing },
        { "TrailStartAtr", TrailStartAtr },
        { "TrailDistanceAtr", TrailDistanceAtr },
        { "TenkanPeriod", TenkanPeriod },
        { "KijunPeriod", KijunPeriod },
        { "LimitExpirationSeconds", LimitExpirationSeconds }
    };

    /// <summary>
    /// The Range attributes declare bounds for the UI metadata. Every constructor default lies
    /// inside its bounds; for example, SlowPeriod 50 is inside 3 to 1000.
    /// </summary>
    [Range(1, 1000)]
    [Display(Name = "Order quantity", GroupName = "Risk", Order = 0)]
    public int OrderQuantity { get; set; }

    [Display(Name = "Enable longs", GroupName = "Direction", Order = 0)]
    public bool EnableLongs { get; set; }

    [Display(Name = "Enable shorts", GroupName = "Direction", Order = 1)]
    public bool EnableShorts { get; set; }

    [Range(2, 500)]
    [Display(Name = "Fast period", GroupName = "Signal", Order = 0)]
    public int FastPeriod { get; set; }

    [Range(3, 1000)]
    [Display(Name = "Slow period", GroupName = "Signal", Order = 1)]
    public int SlowPeriod { get; set; }

    [Range(2, 500)]
    [Display(Name = "ATR period", GroupName = "Signal", Order = 2)]
    public int AtrPeriod { get; set; }

    [Range(2, 500)]
    [Display(Name = "RSI period", GroupName = "Builder", Order = 0)]
    public int RsiPeriod { get; set; }

    [Range(0, 100)]
    [Display(Name = "Buy RSI", GroupName = "Builder", Order = 1)]
    public double BuyRsi { get; set; }

    [Range(0, 100)]
    [Display(Name = "Sell RSI", GroupName = "Builder", Order = 2)]
    public double SellRsi { get; set; }

    [Range(0, 100)]
    [Display(Name = "Entry deviation %", GroupName = "Signal", Order = 3)]
    public double EntryDeviationPercent { get; set; }

    [Range(0, 100)]
    [Display(Name = "Entry ATR multiple", GroupName = "Signal", Order = 4)]
    public double EntryAtrMultiple { get; set; }

    [Range(0.01, 100.0)]
    [Display(Name = "Stop ATR multiple", GroupName = "Risk", Order = 1)]
    public double StopAtrMultiple { get; set; }

    [Range(0.01, 100.0)]
    [Display(Name = "Target ATR multiple", GroupName = "Risk", Order = 2)]
    public double TargetAtrMultiple { get; set; }

    [Display(Name = "Enable trailing", GroupName = "Risk", Order = 3)]
    public bool EnableTrailing { get; set; }

    [Range(0, 100)]
    [Display(Name = "Trail start ATR", GroupName = "Risk", Order = 4)]
    public double TrailStartAtr { get; set; }

    [Range(0.01, 100.0)]
    [Display(Name = "Trail distance ATR", GroupName = "Risk", Order = 5)]
    public double TrailDistanceAtr { get; set; }

    /// <summary>
    /// The Tenkan and Kijun periods, with defaults 9 and 26, are sent for every profile, not only
    /// for GBTenkan.
    /// </summary>
    [Range(2, 500)]
    [Display(Name = "Tenkan period", GroupName = "Tenkan", Order = 0)]
    public int TenkanPeriod { get; set; }

    [Range(3, 1000)]
    [Display(Name = "Kijun period", GroupName = "Tenkan", Order = 1)]
    public int KijunPeriod { get; set; }

    /// <summary>
    /// Alone in the "Execution" group. The upper bound of 86400 is one day in seconds, and the
    /// default of 120 lies well inside the range.
    /// </summary>
    [Range(1, 86400)]
    [Display(Name = "Limit expiration seconds", GroupName = "Execution", Order = 8)]
    public double LimitExpirationSeconds { get; set; }
}

/// <summary>
/// Each subclass only names its profile. The string must match one of IsFuturesProfile's names
/// exactly for shorts to default on.
/// </summary>
[DisplayName("Fenrero Builder")]
[Category("Fenrero")]
public sealed class GBBuilder : GBLegacyStrategyBase
{
    protected override string LegacyProfile => "Builder";
}

[DisplayName("Fenrero BuilderFutures")]
[Category("Fenrero")]
public sealed class GBBuilderFutures : GBLegacyStrategyBase
{
    protected override string LegacyProfile => "BuilderFutures";
}

[DisplayName("Fenrero FuturesGrid")]
[Category("Fenrero")]
public sealed class GBFuturesGrid : GBLegacyStrategyBase
{
    protected override string LegacyProfile => "FuturesGrid";
}

[DisplayName("Fenrero GridBot")]
[Category("Fenrero")]
public sealed class GBGridBot : GBLegacyStrategyBase
{
    protected override string LegacyProfile => "GridBot";
}

[DisplayName("Fenrero GridBotAdvanced")]
[Category("Fenrero")]
public sealed class GBGridBotAdvanced : GBLegacyStrategyBase
{
    protected override string LegacyProfile => "GridBotAdvanced";
}

[DisplayName("Fenrero MarketMaker")]
[Category("Fenrero")]
public sealed class GBMarketMaker : GBLegacyStrategyBase
{
    protected override string LegacyProfile => "MarketMaker";
}

[DisplayName("Fenrero MarketMakerFutures")]
[Category("Fenrero")]
public sealed class GBMarketMakerFutures : GBLegacyStrategyBase
{
    protected override string LegacyProfile => "MarketMakerFutures";
}

[DisplayName("Fenrero SgsFutures")]
[Category("Fenrero")]
public sealed class GBSgsFutures : GBLegacyStrategyBase
{
    protected override string LegacyProfile => "SgsFutures";
}

[DisplayName("Fenrero SpotGrid")]
[Category("Fenrero")]
public sealed class GBSpotGrid : GBLegacyStrategyBase
{
    protected override string LegacyProfile => "SpotGrid";
}

[DisplayName("Fenrero SpotGridAdvanced")]
[Category("Fenrero")]
public sealed class GBSpotGridAdvanced : GBLegacyStrategyBase
{
    protected override string LegacyProfile => "SpotGridAdvanced";
}

[DisplayName("Fenrero StepGrid")]
[Category("Fenrero")]
public sealed class GBStepGrid : GBLegacyStrategyBase
{
    protected override string LegacyProfile => "StepGrid";
}

[DisplayName("Fenrero StepGridHedge")]
[Category("Fenrero")]
public sealed class GBStepGridHedge : GBLegacyStrategyBase
{
    protected override string LegacyProfile => "StepGridHedge";
}

[DisplayName("Fenrero StepGridHybrid")]
[Category("Fenrero")]
public sealed class GBStepGridHybrid : GBLegacyStrategyBase
{
    protected override string LegacyProfile => "StepGridHybrid";
}

[DisplayName("Fenrero StepGridScalp")]
[Category("Fenrero")]
public sealed class GBStepGridScalp : GBLegacyStrategyBase
{
    protected override string LegacyProfile => "StepGridScalp";
}

/// <summary>
/// One of the six profiles that start with EnableShorts true.
/// </summary>
[DisplayName("Fenrero Tenkan")]
[Category("Fenrero")]
public sealed class GBTenkan : GBLegacyStrategyBase
{
    protected override string LegacyProfile => "Tenkan";
}
