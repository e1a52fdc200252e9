/*
 * Exposes an EMA/VWAP strategy to the ATAS chart host as a set of editable properties and hands
 * the trading logic to an EmaVwapEngine. The overrides below give the base class GBAtasStrategy
 * three things: a fixed intrabar-signal flag, a new engine from CreateEngine, and a snapshot of
 * all 23 properties from ReadSettings. Each property lands in a ZenvoTra.Settings under a key
 * spelled exactly like the property's name.
 */
namespace Fenrero.Atas;

using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ATAS.Strategies.Chart;
using ZenvoTra;

[Category("Fenrero")]
[DisplayName("Fenrero EMA / VWAP")]
public sealed class GBEmaVwap : GBAtasStrategy
{
    /// <summary>
    /// Every property shares the "EMA / VWAP" group and is ordered 0 to 22 by Display.Order. The
    /// Range here marks zero and negative quantities as outside the allowed range.
    /// </summary>
    [Display(Name = "OrderQuantity", GroupName = "EMA / VWAP", Order = 0)]
    [Range(1, int.MaxValue)]
    public int OrderQuantity { get; set; } = 1;

    [Display(Name = "EnableLongs", GroupName = "EMA / VWAP", Order = 1)]
    public bool EnableLongs { get; set; } = true;

    [Display(Name = "EnableShorts", GroupName = "EMA / VWAP", Order = 2)]
    public bool EnableShorts { get; set; } = true;

    [Display(Name = "EnableCrossReArmFilter", GroupName = "EMA / VWAP", Order = 3)]
    public bool EnableCrossReArmFilter { get; set; } = true;

    /// <summary>
    /// The minimum of 1 means a separation of zero ticks is outside the declared range.
    /// </summary>
    [Display(Name = "ReArmSeparationTicks", GroupName = "EMA / VWAP", Order = 4)]
    [Range(1, int.MaxValue)]
    public int ReArmSeparationTicks { get; set; } = 4;

    [Display(Name = "EnablePostLossCooldown", GroupName = "EMA / VWAP", Order = 5)]
    public bool EnablePostLossCooldown { get; set; } = true;

    /// <summary>
    /// Unlike the tick separation, zero is allowed here, so a cooldown of 0 seconds is within
    /// range.
    /// </summary>
    [Display(Name = "PostLossCooldownSeconds", GroupName = "EMA / VWAP", Order = 6)]
    [Range(0, int.MaxValue)]
    public int PostLossCooldownSeconds { get; set; } = 120;

    /// <summary>
    /// Using double.Epsilon as the lower bound excludes zero while admitting any positive value.
    /// The InitialStopUnits default of 0.333… is one third of the default TargetUnits of 1.0.
    /// </summary>
    [Display(Name = "TargetUnits", GroupName = "EMA / VWAP", Order = 7)]
    [Range(double.Epsilon, double.MaxValue)]
    public double TargetUnits { get; set; } = 1.0;

    [Display(Name = "InitialStopUnits", GroupName = "EMA / VWAP", Order = 8)]
    [Range(double.Epsilon, double.MaxValue)]
    public double InitialStopUnits { get; set; } = 0.3333333333333333;

    [Display(Name = "EnableInternalTrail", GroupName = "EMA / VWAP", Order = 9)]
    public bool EnableInternalTrail { get; set; } = true;

    /// <summary>
    /// Both trail values accept 0, unlike the target and initial stop above.
    /// </summary>
    [Display(Name = "TrailActivationUnits", GroupName = "EMA / VWAP", Order = 10)]
    [Range(0, double.MaxValue)]
    public double TrailActivationUnits { get; set; } = 0.3333333333333333;

    [Display(Name = "TrailDistanceUnits", GroupName = "EMA / VWAP", Order = 11)]
    [Range(0, double.MaxValue)]
    public double TrailDistanceUnits { get; set; } = 0.3333333333333333;

    [Display(Name = "EnableProgressiveProfitLock", GroupName = "EMA / VWAP", Order = 12)]
    public bool EnableProgressiveProfitLock { get; set; } = true;

    /// <summary>
    /// The default tiers pair triggers 0.2, 0.35, 0.5 and 0.75 with locks 0, 0.1, 0.25 and 0.5, so
    /// each lock sits below its own trigger. For example, tier 3 pairs 0.5 with 0.25. No code in
    /// this class checks how the tiers relate to one another.
    /// </summary>
    [Display(Name = "ProfitLock1TriggerUnits", GroupName = "EMA / VWAP", Order = 13)]
    [Range(0, double.MaxValue)]
    public double ProfitLock1TriggerUnits { get; set; } = 0.2;

    [Display(Name = "ProfitLock1Units", GroupName = "EMA / VWAP", Order = 14)]
    [Range(0, double.MaxValue)]
    public double ProfitLock1Units { get; set; } = 0;

    [Display(Name = "ProfitLock2TriggerUnits", GroupName = "EMA / VWAP", Order = 15)]
    [Range(0, double.MaxValue)]
    public double ProfitLock2TriggerUnits { get; set; } = 0.35;

    [Display(Name = "ProfitLock2Units", GroupName = "EMA / VWAP", Order = 16)]
    [Range(0, double.MaxValue)]
    public double ProfitLock2Units { get; set; } = 0.1;

    [Display(Name = "ProfitLock3TriggerUnits", GroupName = "EMA / VWAP", Order = 17)]
    [Range(0, double.MaxValue)]
    public double ProfitLock3TriggerUnits { get; set; } = 0.5;

    [Display(Name = "ProfitLock3Units", GroupName = "EMA / VWAP", Order = 18)]
    [Range(0, double.MaxValue)]
    public double ProfitLock3Units { get; set; } = 0.25;

    [Display(Name = "ProfitLock4TriggerUnits", GroupName = "EMA / VWAP", Order = 19)]
    [Range(0, double.MaxValue)]
    public double ProfitLock4TriggerUnits { get; set; } = 0.75;

    [Display(Name = "ProfitLock4Units", GroupName = "EMA / VWAP", Order = 20)]
    [Range(0, double.MaxValue)]
    public double ProfitLock4Units { get; set; } = 0.5;

    /// <summary>
    /// The default final trigger of 0.9 lies above the last lock trigger of 0.75, and the 0.1 final
    /// distance is smaller than the 0.333… internal trail distance.
    /// </summary>
    [Display(Name = "FinalTrailTriggerUnits", GroupName = "EMA / VWAP", Order = 21)]
    [Range(0, double.MaxValue)]
    public double FinalTrailTriggerUnits { get; set; } = 0.9;

    [Display(Name = "FinalTrailDistanceUnits", GroupName = "EMA / VWAP", Order = 22)]
    [Range(0, double.MaxValue)]
    public double FinalTrailDistanceUnits { get; set; } = 0.1;

    protected override bool UseIntrabarSignals => true;

    /// <summary>
    /// Each call constructs a new engine, and no instance is cached on this class.
    /// </summary>
    protected override IEngine CreateEngine() => new EmaVwapEngine();

    /// <summary>
    /// The values are read when the method runs, so a later call reflects any property edits made
    /// since. The keys are string literals rather than derived from the properties. Renaming a
    /// property leaves its key unchanged, so each key must stay matched to whatever name the engine
    /// reads it by.
    /// </summary>
    protected override ZenvoTra.Settings ReadSettings() =>
        new()
        {
            ["OrderQuantity"] = OrderQuantity,
            ["EnableLongs"] = EnableLongs,
            ["EnableShorts"] = EnableShorts,
            ["EnableCrossReArmFilter"] = EnableCrossReArmFilter,
            ["ReArmSeparationTicks"] = ReArmSeparationTicks,
            ["EnablePostLossCooldown"] = EnablePostLossCooldown,
            ["PostLossCooldownSeconds"] = PostLossCooldownSeconds,
            ["TargetUnits"] = TargetUnits,
            ["InitialStopUnits"] = InitialStopUnits,
            ["EnableInternalTrail"] = EnableInternalTrail,
            ["TrailActivationUnits"] = TrailActivationUnits,
            ["TrailDistanceUnits"] = TrailDistanceUnits,
            ["EnableProgressiveProfitLock"] = EnableProgressiveProfitLock,
            ["ProfitLock1TriggerUnits"] = ProfitLock1TriggerUnits,
            ["ProfitLock1Units"] = ProfitLock1Units,
            ["ProfitLock2TriggerUnits"] = ProfitLock2TriggerUnits,
            ["ProfitLock2Units"] = ProfitLock2Units,
            ["ProfitLock3TriggerUnits"] = ProfitLock3TriggerUnits,
            ["ProfitLock3Units"] = ProfitLock3Units,
            ["ProfitLock4TriggerUnits"] = ProfitLock4TriggerUnits,
            ["ProfitLock4Units"] = ProfitLock4Units,
            ["FinalTrailTriggerUnits"] = FinalTrailTriggerUnits,
            ["FinalTrailDistanceUnits"] = FinalTrailDistanceUnits,
        };
}
