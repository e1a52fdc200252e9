/*
 * Registers a strategy that runs a ZenvoTra.ConfluenceEdgeEngine: CreateEngine supplies the
 * engine, and ReadSettings copies the current property values into a ZenvoTra.Settings under fixed
 * string keys, the same Settings type that IEngine methods take. The constructor seeds every
 * property with a default. Most properties are public and carry Display attributes in the
 * "Strategy" group; EnableLiveOrders and RequireSimAccount are private. The two overridden base
 * properties set a closing-timestamp mode and a five-minute higher timeframe. When these overrides
 * are called, and in what order, is decided by the inherited GBAtasStrategy.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Fenrero.Atas;

[DisplayName("Fenrero Confluence Edge")]
[Category("Fenrero")]
public sealed class GBConfluenceEdge : GBAtasStrategy
{
    /// <summary>
    /// Overrides the base setting to true; the legacy strategies in this namespace do not override
    /// it.
    /// </summary>
    protected override bool UseClosingTimestamp => true;
    /// <summary>
    /// Five minutes for this strategy only; the legacy strategies do not override this value.
    /// </summary>
    protected override int HigherTimeframeMinutes => 5;

    /// <summary>
    /// Each call builds a new engine instance, so no engine object is shared between two calls.
    /// </summary>
    protected override ZenvoTra.IEngine CreateEngine() => new ZenvoTra.ConfluenceEdgeEngine();

    /// <summary>
    /// Every property set here is also listed in ReadSettings. A new setting has to be added in
    /// three places: here, as a property, and in the initializer. If it is missing from
    /// ReadSettings, the engine never receives it.
    /// </summary>
    public GBConfluenceEdge()
    {
        AtrPeriod = 14;
        AtrMultiplier = 1.2;
        ProfitTargetAtrMultiple = 1.2;
        BreakevenAtrTrigger = 0.0;
        BreakevenOffsetTicks = 1;
        TimeStopBars = 8;
        MaxLossPerTradeDollars = 200.0;
        UseVolumetricDelta = true;
        DeltaLookback = 10;
        PivotStrength = 5;
        SrLookback = 300;
        ZoneMergeTicks = 8;
        ZoneProximityTicks = 10;
        FreshExtremeLookback = 35;
        PullbackLookback = 12;
        VpLookback = 300;
        StrategyValueAreaPercent = 70.0;
        AdxPeriod = 14;
        AdxThreshold = 20.0;
        ConfluenceThreshold = 75.0;
        EnableSessionFilter = false;
        // The four session bounds are sent to the engine as plain ints, whether or not their
        // filter flags are enabled.
        SessionStart = 180;
        SessionEnd = 720;
        EnableSessionFilter2 = false;
        Session2Start = 780;
        Session2End = 840;
        MinBarsBetweenSignals = 45.0;
        MinSwingAtrMultiple = 2.2;
        RequireDivergenceOrSweep = true;
        EnableLongs = true;
        EnableDailyLossLimit = true;
        MaxLossesPerDay = 2;
        // These two values are final: both properties are private, and nothing else in the class
        // assigns them. They still reach the engine through ReadSettings.
        EnableLiveOrders = false;
        Contracts = 1;
        MaxDrawdownDollars = 1500.0;
        RequireSimAccount = true;
        EnableEconomicBlackout = true;
        BlackoutWindowsUtc = "";
    }

    /// <summary>
    /// Builds a new Settings object on each call, so it snapshots the property values at call time.
    /// The string keys, not the property names, are what the engine sees: renaming a property
    /// leaves the key alone, but editing a key string changes what the engine receives.
    /// </summary>
    protected override ZenvoTra.Settings ReadSettings() => new()
    {
        { "AtrPeriod", AtrPeriod },
        { "AtrMultiplier", AtrMultiplier },
        { "ProfitTargetAtrMultiple", ProfitTargetAtrMultiple },
        { "BreakevenAtrTrigger", BreakevenAtrTrigger },
        { "BreakevenOffsetTicks", BreakevenOffsetTicks },
        { "TimeStopBars", TimeStopBars },
        { "MaxLossPerTradeDollars", MaxLossPerTradeDollars },
        { "UseVolumetricDelta", UseVolumetricDelta },
        { "DeltaLookback", DeltaLookback },
        { "PivotStrength", PivotStrength },
        { "SrLookback", SrLookback },
        { "ZoneMergeTicks", ZoneMergeTicks },
        { "ZoneProximityTicks", ZoneProximityTicks },
        { "FreshExtremeLookback", FreshExtremeLookback },
        { "PullbackLookback", PullbackLookback },
        { "VpLookback", VpLookback },
        { "ValueAreaPercent", StrategyValueAreaPercent },
        { "AdxPeriod", AdxPeriod },
        { "AdxThreshold", AdxThreshold },
        { "ConfluenceThreshold", ConfluenceThreshold },
        { "EnableSessionFilter", EnableSessionFilter },
        { "SessionStart", SessionStart },
        { "SessionEnd", SessionEnd },
        { "EnableSessionFilter2", EnableSessionFilter2 },
        { "Session2Start", Session2Start },
        { "Session2End", Session2End },
        { "MinBarsBetweenSignals", MinBarsBetweenSignals },
        { "MinSwingAtrMultiple", MinSwingAtrMultiple },
        { "RequireDivergenceOrSweep", RequireDivergenceOrSweep },
        { "EnableLongs", EnableLongs },
        { "EnableDailyLossLimit", EnableDailyLossLimit },
        { "MaxLossesPerDay", MaxLossesPerDay },
        { "EnableLiveOrders", EnableLiveOrders },
        { "Contracts", Contracts },
        { "MaxDrawdownDollars", MaxDrawdownDollars },
        { "RequireSimAccount", RequireSimAccount },
        { "EnableEconomicBlackout", EnableEconomicBlackout },
        { "BlackoutWindowsUtc", BlackoutWindowsUtc }
    };

    /// <summary>
    /// Display Order runs 0 to 37 within the "Strategy" group. Orders 32 and 35 are unused because
    /// the two private properties have no Display attribute.
    /// </summary>
    [Display(Name = "AtrPeriod", GroupName = "Strategy", Order = 0)]
    public int AtrPeriod { get; set; }

    [Display(Name = "AtrMultiplier", GroupName = "Strategy", Order = 1)]
    public double AtrMultiplier { get; set; }

    [Display(Name = "ProfitTargetAtrMultiple", GroupName = "Strategy", Order = 2)]
    public double ProfitTargetAtrMultiple { get; set; }

    [Display(Name = "BreakevenAtrTrigger", GroupName = "Strategy", Order = 3)]
    public double BreakevenAtrTrigger { get; set; }

    [Display(Name = "BreakevenOffsetTicks", GroupName = "Strategy", Order = 4)]
    public int BreakevenOffsetTicks { get; set; }

    [Display(Name = "TimeStopBars", GroupName = "Strategy", Order = 5)]
    public int TimeStopBars { get; set; }

    [Display(Name = "MaxLossPerTradeDollars", GroupName = "Strategy", Order = 6)]
    public double MaxLossPerTradeDollars { get; set; }

    [Display(Name = "UseVolumetricDelta", GroupName = "Strategy", Order = 7)]
    public bool UseVolumetricDelta { get; set; }

    [Display(Name = "DeltaLookback", GroupName = "Strategy", Order = 8)]
    public int DeltaLookback { get; set; }

    [Display(Name = "PivotStrength", GroupName = "Strategy", Order = 9)]
    public int PivotStrength { get; set; }

    [Display(Name = "SrLookback", GroupName = "Strategy", Order = 10)]
    public int SrLookback { get; set; }

    [Display(Name = "ZoneMergeTicks", GroupName = "Strategy", Order = 11)]
    public int ZoneMergeTicks { get; set; }

    [Display(Name = "ZoneProximityTicks", GroupName = "Strategy", Order = 12)]
    public int ZoneProximityTicks { get; set; }

    [Display(Name = "FreshExtremeLookback", GroupName = "Strategy", Order = 13)]
    public int FreshExtremeLookback { get; set; }

    [Display(Name = "PullbackLookback", GroupName = "Strategy", Order = 14)]
    public int PullbackLookback { get; set; }

    [Display(Name = "VpLookback", GroupName = "Strategy", Order = 15)]
    public int VpLookback { get; set; }

    /// <summary>
    /// The property name carries a "Strategy" prefix, but both the Display name and the
    /// ReadSettings key are "ValueAreaPercent", so the UI and the engine both use the shorter name.
    /// </summary>
    [Display(Name = "ValueAreaPercent", GroupName = "Strategy", Order = 16)]
    public double StrategyValueAreaPercent { get; set; }

    [Display(Name = "AdxPeriod", GroupName = "Strategy", Order = 17)]
    public int AdxPeriod { get; set; }

    [Display(Name = "AdxThreshold", GroupName = "Strategy", Order = 18)]
    public double AdxThreshold { get; set; }

    [Display(Name = "ConfluenceThreshold", GroupName = "Strategy", Order = 19)]
    public double ConfluenceThreshold { get; set; }

    [Display(Name = "EnableSessionFilter", GroupName = "Strategy", Order = 20)]
    public bool EnableSessionFilter { get; set; }

    [Display(Name = "SessionStart", GroupName = "Strategy", Order = 21)]
    public int SessionStart { get; set; }

    [Display(Name = "SessionEnd", GroupName = "Strategy", Order = 22)]
    public int SessionEnd { get; set; }

    [Display(Name = "EnableSessionFilter2", GroupName = "Strategy", Order = 23)]
    public bool EnableSessionFilter2 { get; set; }

    [Display(Name = "Session2Start", GroupName = "Strategy", Order = 24)]
    public int Session2Start { get; set; }

    [Display(Name = "Session2End", GroupName = "Strategy", Order = 25)]
    public int Session2End { get; set; }

    [Display(Name = "MinBarsBetweenSignals", GroupName = "Strategy", Order = 26)]
    public double MinBarsBetweenSignals { get; set; }

    [Display(Name = "MinSwingAtrMultiple", GroupName = "Strategy", Order = 27)]
    public double MinSwingAtrMultiple { get; set; }

    [Display(Name = "RequireDivergenceOrSweep", GroupName = "Strategy", Order = 28)]
    public bool RequireDivergenceOrSweep { get; set; }

    [Display(Name = "EnableLongs", GroupName = "Strategy", Order = 29)]
    public bool EnableLongs { get; set; }

    [Display(Name = "EnableDailyLossLimit", GroupName = "Strategy", Order = 30)]
    public bool EnableDailyLossLimit { get; set; }

    [Display(Name = "MaxLossesPerDay", GroupName = "Strategy", Order = 31)]
    public int MaxLossesPerDay { get; set; }

    /// <summary>
    /// Private and without a Display attribute, so it is not exposed as a public parameter. It
    /// keeps the false set in the constructor and is still sent under the "EnableLiveOrders" key.
    /// </summary>
    private bool EnableLiveOrders { get; set; }

    [Display(Name = "Contracts", GroupName = "Strategy", Order = 33)]
    public int Contracts { get; set; }

    [Display(Name = "MaxDrawdownDollars", GroupName = "Strategy", Order = 34)]
    public double MaxDrawdownDollars { get; set; }

    /// <summary>
    /// Private like EnableLiveOrders, so it stays at the constructor's true and is sent under the
    /// "RequireSimAccount" key.
    /// </summary>
    private bool RequireSimAccount { get; set; }

    [Display(Name = "EnableEconomicBlackout", GroupName = "Strategy", Order = 36)]
    public bool EnableEconomicBlackout { get; set; }

    /// <summary>
    /// Passed to the engine as the raw string; this class does no parsing or checking of its
    /// contents.
    /// </summary>
    [Display(Name = "BlackoutWindowsUtc", GroupName = "Strategy", Order = 37)]
    public string BlackoutWindowsUtc { get; set; }
}
