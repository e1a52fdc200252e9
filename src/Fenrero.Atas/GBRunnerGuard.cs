/*
 * Holds a trading strategy's configuration as properties, gives each one a default, and hands the
 * whole set to an engine. The constructor assigns every setting. ReadSettings then copies each
 * one, public or private, into a fresh Settings object under a string key spelled like the
 * property. CreateEngine supplies a new RunnerGuardEngine. The inherited GBAtasStrategy decides
 * when these overrides run and what reads the Settings. Public properties carry Display metadata
 * for editing, while the private ones keep their constructor values and still travel in the
 * Settings.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ZenvoTra;

namespace Fenrero.Atas;

/// <summary>
/// DisplayName and Category are System.ComponentModel attributes that component-model tooling reads
/// for the class's label and grouping. Their strings stay as written if the class itself is
/// renamed.
/// </summary>
[DisplayName("Fenrero Runner Guard")]
[Category("Fenrero")]
public sealed class GBRunnerGuard : GBAtasStrategy
{
    /// <summary>
    /// Every public setting follows this pattern. The Display Name repeats the property name,
    /// GroupName files it under Strategy or Optional GEX, and Order sorts it for any UI that
    /// honours DataAnnotations ordering. ReadSettings writes its keys as string literals, so
    /// renaming a property with a refactoring tool leaves the Display Name and the key unchanged;
    /// edit all three together.
    /// </summary>
    [Display(Name = "ScoreThreshold", GroupName = "Strategy", Order = 0)]
    public int ScoreThreshold { get; set; }

    [Display(Name = "RsiLookback", GroupName = "Strategy", Order = 1)]
    public int RsiLookback { get; set; }

    [Display(Name = "AdxLookback", GroupName = "Strategy", Order = 2)]
    public int AdxLookback { get; set; }

    [Display(Name = "UseOrderFlow", GroupName = "Strategy", Order = 3)]
    public bool UseOrderFlow { get; set; }

    /// <summary>
    /// RsiSignalValidBars, DiSignalValidBars and OrderFlowValidBars are separate int bar counts,
    /// defaulting to 5, 5 and 3. This class passes them on exactly as set, including zero or
    /// negative values.
    /// </summary>
    [Display(Name = "RsiSignalValidBars", GroupName = "Strategy", Order = 4)]
    public int RsiSignalValidBars { get; set; }

    [Display(Name = "DiSignalValidBars", GroupName = "Strategy", Order = 5)]
    public int DiSignalValidBars { get; set; }

    [Display(Name = "OrderFlowValidBars", GroupName = "Strategy", Order = 6)]
    public int OrderFlowValidBars { get; set; }

    [Display(Name = "UseNormalizedCvdFilter", GroupName = "Strategy", Order = 7)]
    public bool UseNormalizedCvdFilter { get; set; }

    /// <summary>
    /// This is a separate flag from UseNormalizedCvdFilter, and both default to true. Each goes out
    /// under its own key, so turning one off leaves the other's value in the Settings unchanged.
    /// </summary>
    [Display(Name = "RequireNormalizedCvdConfirmation", GroupName = "Strategy", Order = 8)]
    public bool RequireNormalizedCvdConfirmation { get; set; }

    [Display(Name = "CvdTrendBars", GroupName = "Strategy", Order = 9)]
    public int CvdTrendBars { get; set; }

    [Display(Name = "CvdNormalizationBars", GroupName = "Strategy", Order = 10)]
    public int CvdNormalizationBars { get; set; }

    /// <summary>
    /// The Z thresholds are doubles so that fractional values such as the 0.35 and 1.25 defaults
    /// survive. The two bar windows before them, 5 and 20, are ints.
    /// </summary>
    [Display(Name = "MinCvdTrendZ", GroupName = "Strategy", Order = 11)]
    public double MinCvdTrendZ { get; set; }

    [Display(Name = "MinDeltaImpulseZ", GroupName = "Strategy", Order = 12)]
    public double MinDeltaImpulseZ { get; set; }

    [Display(Name = "UsePersistentCvdBias", GroupName = "Strategy", Order = 13)]
    public bool UsePersistentCvdBias { get; set; }

    /// <summary>
    /// The PersistentCvd values (4 bars, 0.75 and 15 bars) sit beside UsePersistentCvdBias by name
    /// only. Nothing in this class ties them to the flag, and each is copied into the Settings on
    /// its own.
    /// </summary>
    [Display(Name = "PersistentCvdSequenceBars", GroupName = "Strategy", Order = 14)]
    public int PersistentCvdSequenceBars { get; set; }

    [Display(Name = "PersistentCvdSequenceZ", GroupName = "Strategy", Order = 15)]
    public double PersistentCvdSequenceZ { get; set; }

    [Display(Name = "PersistentCvdBiasBars", GroupName = "Strategy", Order = 16)]
    public int PersistentCvdBiasBars { get; set; }

    [Display(Name = "UseSetupLifecycleGovernor", GroupName = "Strategy", Order = 17)]
    public bool UseSetupLifecycleGovernor { get; set; }

    /// <summary>
    /// The cooldown is typed double, so fractional minutes such as 1.5 can be entered; the default
    /// is 3. FailuresBeforeDirectionLock after it is a whole-number count defaulting to 2.
    /// </summary>
    [Display(Name = "SameDirectionLossCooldownMinutes", GroupName = "Strategy", Order = 18)]
    public double SameDirectionLossCooldownMinutes { get; set; }

    [Display(Name = "FailuresBeforeDirectionLock", GroupName = "Strategy", Order = 19)]
    public int FailuresBeforeDirectionLock { get; set; }

    [Display(Name = "UsePostLossQualityEscalation", GroupName = "Strategy", Order = 20)]
    public bool UsePostLossQualityEscalation { get; set; }

    [Display(Name = "BaseQuantity", GroupName = "Strategy", Order = 21)]
    public int BaseQuantity { get; set; }

    [Display(Name = "UseHighConfidenceSizing", GroupName = "Strategy", Order = 22)]
    public bool UseHighConfidenceSizing { get; set; }

    /// <summary>
    /// UseHighConfidenceSizing defaults to false, yet HighConfMultiplier keeps its 1.5 default. The
    /// multiplier's key is sent in the Settings whichever way the flag is set.
    /// </summary>
    [Display(Name = "HighConfMultiplier", GroupName = "Strategy", Order = 23)]
    public double HighConfMultiplier { get; set; }

    [Display(Name = "AtrMultiplier", GroupName = "Strategy", Order = 24)]
    public double AtrMultiplier { get; set; }

    [Display(Name = "UseInverseAtrRisk", GroupName = "Strategy", Order = 25)]
    public bool UseInverseAtrRisk { get; set; }

    /// <summary>
    /// There are three initial risk fractions, one per name group. The defaults are 0.001 for
    /// Nasdaq and 0.0005 each for Es and Other, so the first is twice each of the other two.
    /// </summary>
    [Display(Name = "NasdaqInitialRiskFraction", GroupName = "Strategy", Order = 26)]
    public double NasdaqInitialRiskFraction { get; set; }

    [Display(Name = "EsInitialRiskFraction", GroupName = "Strategy", Order = 27)]
    public double EsInitialRiskFraction { get; set; }

    [Display(Name = "OtherInitialRiskFraction", GroupName = "Strategy", Order = 28)]
    public double OtherInitialRiskFraction { get; set; }

    /// <summary>
    /// The Inverse settings form two pairs. The Low pair defaults to a multiple of 3 and a ratio of
    /// 0.25, and the Extreme pair to a multiple of 0.6 and a ratio of 1. With the defaults, the Low
    /// ratio sits below the Extreme ratio while the Low multiple sits above the Extreme multiple.
    /// </summary>
    [Display(Name = "InverseLowAtrMultiple", GroupName = "Strategy", Order = 29)]
    public double InverseLowAtrMultiple { get; set; }

    [Display(Name = "InverseExtremeAtrMultiple", GroupName = "Strategy", Order = 30)]
    public double InverseExtremeAtrMultiple { get; set; }

    [Display(Name = "InverseLowVolatilityRatio", GroupName = "Strategy", Order = 31)]
    public double InverseLowVolatilityRatio { get; set; }

    [Display(Name = "InverseExtremeVolatilityRatio", GroupName = "Strategy", Order = 32)]
    public double InverseExtremeVolatilityRatio { get; set; }

    [Display(Name = "AtrRiskScale", GroupName = "Strategy", Order = 33)]
    public double AtrRiskScale { get; set; }

    [Display(Name = "UseContextRiskScaling", GroupName = "Strategy", Order = 34)]
    public bool UseContextRiskScaling { get; set; }

    [Display(Name = "AtrRegimeLookback", GroupName = "Strategy", Order = 35)]
    public int AtrRegimeLookback { get; set; }

    /// <summary>
    /// ContextRiskMinFactor and ContextRiskMaxFactor are a bounds pair whose defaults, 0.8 and 1.3,
    /// keep min below max. This class copies both as entered and does not reorder them if a user
    /// swaps them. AtrRegimeLookback before them is a bar count defaulting to 50.
    /// </summary>
    [Display(Name = "ContextRiskMinFactor", GroupName = "Strategy", Order = 36)]
    public double ContextRiskMinFactor { get; set; }

    [Display(Name = "ContextRiskMaxFactor", GroupName = "Strategy", Order = 37)]
    public double ContextRiskMaxFactor { get; set; }

    /// <summary>
    /// The volatility, trend and order-flow risk-factor flags all default to true. The gamma
    /// counterpart below is private, so it is not among the editable flags.
    /// </summary>
    [Display(Name = "UseVolatilityRiskFactor", GroupName = "Strategy", Order = 38)]
    public bool UseVolatilityRiskFactor { get; set; }

    [Display(Name = "UseTrendRiskFactor", GroupName = "Strategy", Order = 39)]
    public bool UseTrendRiskFactor { get; set; }

    [Display(Name = "UseOrderFlowRiskFactor", GroupName = "Strategy", Order = 40)]
    public bool UseOrderFlowRiskFactor { get; set; }

    /// <summary>
    /// Being private, this is not a public property, so it has no Display attribute and Order 41 is
    /// left unused. Only the constructor assigns it, and ReadSettings still sends its false default
    /// under "UseGammaRiskFactor".
    /// </summary>
    private bool UseGammaRiskFactor { get; set; }

    [Display(Name = "UseEmaSoftExit", GroupName = "Strategy", Order = 42)]
    public bool UseEmaSoftExit { get; set; }

    /// <summary>
    /// This bar threshold is typed double with a default of 2. Fractional entries therefore pass
    /// through unrounded.
    /// </summary>
    [Display(Name = "MinBarsBeforeSoftExit", GroupName = "Strategy", Order = 43)]
    public double MinBarsBeforeSoftExit { get; set; }

    [Display(Name = "EmaExitWindowMinutes", GroupName = "Strategy", Order = 44)]
    public double EmaExitWindowMinutes { get; set; }

    [Display(Name = "UseAtrTrail", GroupName = "Strategy", Order = 45)]
    public bool UseAtrTrail { get; set; }

    [Display(Name = "UsePercentStepTrail", GroupName = "Strategy", Order = 46)]
    public bool UsePercentStepTrail { get; set; }

    [Display(Name = "TrailStepPercent", GroupName = "Strategy", Order = 47)]
    public double TrailStepPercent { get; set; }

    /// <summary>
    /// TrailStepPercent defaults to 0.15, which lies outside the 0.01 to 0.10 span of the Min and
    /// Max adaptive step settings below. All of these are independent keys, and nothing here
    /// relates them.
    /// </summary>
    [Display(Name = "UseAtrPercentAdaptiveStep", GroupName = "Strategy", Order = 48)]
    public bool UseAtrPercentAdaptiveStep { get; set; }

    [Display(Name = "AtrPercentStepFactor", GroupName = "Strategy", Order = 49)]
    public double AtrPercentStepFactor { get; set; }

    [Display(Name = "MinAdaptiveTrailStepPercent", GroupName = "Strategy", Order = 50)]
    public double MinAdaptiveTrailStepPercent { get; set; }

    [Display(Name = "MaxAdaptiveTrailStepPercent", GroupName = "Strategy", Order = 51)]
    public double MaxAdaptiveTrailStepPercent { get; set; }

    [Display(Name = "UseStopChangeGovernor", GroupName = "Strategy", Order = 52)]
    public bool UseStopChangeGovernor { get; set; }

    /// <summary>
    /// The governor's two thresholds use different units: ticks (default 2) and milliseconds
    /// (default 250, a quarter second). Both are ints.
    /// </summary>
    [Display(Name = "StopMinImprovementTicks", GroupName = "Strategy", Order = 53)]
    public int StopMinImprovementTicks { get; set; }

    [Display(Name = "StopMinUpdateMilliseconds", GroupName = "Strategy", Order = 54)]
    public int StopMinUpdateMilliseconds { get; set; }

    /// <summary>
    /// The runner settings come in two stages. Activation 0.67 pairs with trail 2, and the extended
    /// stage 2.5 pairs with trail 1.5. By default, the later stage therefore has the larger
    /// activation value and the smaller trail value.
    /// </summary>
    [Display(Name = "RunnerActivationMfeAtr", GroupName = "Strategy", Order = 55)]
    public double RunnerActivationMfeAtr { get; set; }

    [Display(Name = "RunnerTrailAtr", GroupName = "Strategy", Order = 56)]
    public double RunnerTrailAtr { get; set; }

    [Display(Name = "ExtendedRunnerMfeAtr", GroupName = "Strategy", Order = 57)]
    public double ExtendedRunnerMfeAtr { get; set; }

    [Display(Name = "ExtendedRunnerTrailAtr", GroupName = "Strategy", Order = 58)]
    public double ExtendedRunnerTrailAtr { get; set; }

    [Display(Name = "EnableRunnerProfitLock", GroupName = "Strategy", Order = 59)]
    public bool EnableRunnerProfitLock { get; set; }

    [Display(Name = "RunnerProfitLockAtr", GroupName = "Strategy", Order = 60)]
    public double RunnerProfitLockAtr { get; set; }

    [Display(Name = "UseMfeProfitRetention", GroupName = "Strategy", Order = 61)]
    public bool UseMfeProfitRetention { get; set; }

    [Display(Name = "MfeRetentionPercent", GroupName = "Strategy", Order = 62)]
    public double MfeRetentionPercent { get; set; }

    /// <summary>
    /// This setting shares the 0.67 default of RunnerActivationMfeAtr, but it is a separate key.
    /// Changing one leaves the other's value untouched.
    /// </summary>
    [Display(Name = "MfeRetentionActivationAtr", GroupName = "Strategy", Order = 63)]
    public double MfeRetentionActivationAtr { get; set; }

    [Display(Name = "UseMfeRetentionFailsafe", GroupName = "Strategy", Order = 64)]
    public bool UseMfeRetentionFailsafe { get; set; }

    [Display(Name = "MfeFailsafeBufferTicks", GroupName = "Strategy", Order = 65)]
    public int MfeFailsafeBufferTicks { get; set; }

    [Display(Name = "UseMfeLockTrailTightening", GroupName = "Strategy", Order = 66)]
    public bool UseMfeLockTrailTightening { get; set; }

    [Display(Name = "MfeLockTrailTightenFactor", GroupName = "Strategy", Order = 67)]
    public double MfeLockTrailTightenFactor { get; set; }

    /// <summary>
    /// Of the two MFE-lock trail flags, only tightening defaults to true and the cap defaults to
    /// false. MfeLockTrailAtr is still sent with its 1.0 default either way.
    /// </summary>
    [Display(Name = "UseMfeLockTrailCap", GroupName = "Strategy", Order = 68)]
    public bool UseMfeLockTrailCap { get; set; }

    [Display(Name = "MfeLockTrailAtr", GroupName = "Strategy", Order = 69)]
    public double MfeLockTrailAtr { get; set; }

    /// <summary>
    /// This flag is private like UseGammaRiskFactor, which leaves Order 70 unused, and the
    /// constructor fixes it at false. The two GammaWall values below stay public and editable even
    /// though this flag is not.
    /// </summary>
    private bool UseGammaWallTrailTightening { get; set; }

    [Display(Name = "GammaWallTrailDistanceAtr", GroupName = "Optional GEX", Order = 71)]
    public double GammaWallTrailDistanceAtr { get; set; }

    [Display(Name = "GammaWallMinTrailFactor", GroupName = "Optional GEX", Order = 72)]
    public double GammaWallMinTrailFactor { get; set; }

    /// <summary>
    /// MatureEmaTightenFactor defaults to 0.75. The structure settings after it mix units: the
    /// lookback is 3 bars and the buffer is 2 ticks.
    /// </summary>
    [Display(Name = "MatureEmaTightenFactor", GroupName = "Strategy", Order = 73)]
    public double MatureEmaTightenFactor { get; set; }

    [Display(Name = "UseStructureTightening", GroupName = "Strategy", Order = 74)]
    public bool UseStructureTightening { get; set; }

    [Display(Name = "StructureLookbackBars", GroupName = "Strategy", Order = 75)]
    public int StructureLookbackBars { get; set; }

    [Display(Name = "StructureBufferTicks", GroupName = "Strategy", Order = 76)]
    public int StructureBufferTicks { get; set; }

    [Display(Name = "UseDailyDrawdownLockout", GroupName = "Strategy", Order = 77)]
    public bool UseDailyDrawdownLockout { get; set; }

    /// <summary>
    /// The drawdown limit is a double defaulting to 2, while its lockout flag above defaults to
    /// false. The limit is sent whether or not the lockout is on.
    /// </summary>
    [Display(Name = "MaxDailyDrawdownPercent", GroupName = "Strategy", Order = 78)]
    public double MaxDailyDrawdownPercent { get; set; }

    [Display(Name = "UseTimeOfDayEntryFilter", GroupName = "Strategy", Order = 79)]
    public bool UseTimeOfDayEntryFilter { get; set; }

    /// <summary>
    /// The entry start and end times are doubles, and the trade-day setting below is a string. This
    /// class never parses any of them, so whatever reads the Settings defines their format.
    /// </summary>
    [Display(Name = "EntryStartTimeCt", GroupName = "Strategy", Order = 80)]
    public double EntryStartTimeCt { get; set; }

    [Display(Name = "EntryEndTimeCt", GroupName = "Strategy", Order = 81)]
    public double EntryEndTimeCt { get; set; }

    [Display(Name = "EntryTradeDaysCt", GroupName = "Strategy", Order = 82)]
    public string EntryTradeDaysCt { get; set; }

    /// <summary>
    /// This is private with a constructor default of false, so Order 83 is skipped. The weight and
    /// bias settings that follow stay editable in the Optional GEX group.
    /// </summary>
    private bool UseGammaConfluence { get; set; }

    [Display(Name = "GammaScoreWeight", GroupName = "Optional GEX", Order = 84)]
    public int GammaScoreWeight { get; set; }

    /// <summary>
    /// The defaults put GammaFullScoreBias at 35, below GammaStrongOppositionBias at 60, and
    /// GammaMinConfidenceToBlock at 55. No code here keeps those relations if a user changes one of
    /// them.
    /// </summary>
    [Display(Name = "GammaFullScoreBias", GroupName = "Optional GEX", Order = 85)]
    public double GammaFullScoreBias { get; set; }

    [Display(Name = "GammaStrongOppositionBias", GroupName = "Optional GEX", Order = 86)]
    public double GammaStrongOppositionBias { get; set; }

    [Display(Name = "GammaMinConfidenceToBlock", GroupName = "Optional GEX", Order = 87)]
    public double GammaMinConfidenceToBlock { get; set; }

    /// <summary>
    /// Unlike the gamma thresholds around it, this flag is filed under the Strategy group; it
    /// defaults to true.
    /// </summary>
    [Display(Name = "BlockStrongGammaOpposition", GroupName = "Strategy", Order = 88)]
    public bool BlockStrongGammaOpposition { get; set; }

    /// <summary>
    /// The connection and mapping settings from here down are private, which is why Orders 89 to 94
    /// and 97 to 100 have no entries. The constructor is the only code that gives them values, and
    /// ReadSettings forwards each under its own key.
    /// </summary>
    private string GexBaseUrl { get; set; }

    private string GexTicker { get; set; }

    private string GexCategory { get; set; }

    private int GexRefreshSeconds { get; set; }

    private int GexStaleSeconds { get; set; }

    private double GexProximityPoints { get; set; }

    /// <summary>
    /// These two public settings sit between the private ones and keep Orders 95 and 96. They
    /// default to 2 points and 15 seconds.
    /// </summary>
    [Display(Name = "GammaZeroBufferPoints", GroupName = "Optional GEX", Order = 95)]
    public double GammaZeroBufferPoints { get; set; }

    [Display(Name = "GammaMomentumLookbackSeconds", GroupName = "Optional GEX", Order = 96)]
    public int GammaMomentumLookbackSeconds { get; set; }

    private double GexPriceMultiplier { get; set; }

    private double GexPriceOffset { get; set; }

    private string GexMode { get; set; }

    private string GexApiKey { get; set; }

    /// <summary>
    /// This is fixed at 60 and has no Settings entry. It cannot be changed through the editable
    /// properties or through ReadSettings.
    /// </summary>
    protected override int HigherTimeframeMinutes => 60;

    /// <summary>
    /// This returns a new RunnerGuardEngine on every call, so no engine instance is shared across
    /// calls through this method. The constructor takes no arguments, so settings reach the engine
    /// by some path other than this call.
    /// </summary>
    protected override IEngine CreateEngine()
    {
        return new RunnerGuardEngine();
    }

    /// <summary>
    /// Sets every setting, public and private, to its starting value. The private ones are assigned
    /// nowhere else in the class, so the values set here are the ones ReadSettings sends for them.
    /// </summary>
    public GBRunnerGuard()
    {
        ScoreThreshold = 3;
        RsiLookback = 14;
        AdxLookback = 8;
        UseOrderFlow = true;
        RsiSignalValidBars = 5;
        DiSignalValidBars = 5;
        OrderFlowValidBars = 3;
        UseNormalizedCvdFilter = true;
        RequireNormalizedCvdConfirmation = true;
        CvdTrendBars = 5;
        CvdNormalizationBars = 20;
        MinCvdTrendZ = 0.35d;
        MinDeltaImpulseZ = 1.25d;
        UsePersistentCvdBias = true;
        PersistentCvdSequenceBars = 4;
        PersistentCvdSequenceZ = 0.75d;
        PersistentCvdBiasBars = 15;
        UseSetupLifecycleGovernor = true;
        SameDirectionLossCooldownMinutes = 3d;
        FailuresBeforeDirectionLock = 2;
        UsePostLossQualityEscalation = true;
        BaseQuantity = 1;
        UseHighConfidenceSizing = false;
        HighConfMultiplier = 1.5d;
        AtrMultiplier = 4d;
        UseInverseAtrRisk = true;
        NasdaqInitialRiskFraction = 0.001d;
        EsInitialRiskFraction = 0.0005d;
        OtherInitialRiskFraction = 0.0005d;
        InverseLowAtrMultiple = 3d;
        InverseExtremeAtrMultiple = 0.6d;
        InverseLowVolatilityRatio = 0.25d;
        InverseExtremeVolatilityRatio = 1d;
        AtrRiskScale = 0.45d;
        UseContextRiskScaling = true;
        AtrRegimeLookback = 50;
        ContextRiskMinFactor = 0.8d;
        ContextRiskMaxFactor = 1.3d;
        UseVolatilityRiskFactor = true;
        UseTrendRiskFactor = true;
        UseOrderFlowRiskFactor = true;
        // The gamma-related private flags are all set to false in this constructor, here and
        // below.
        UseGammaRiskFactor = false;
        UseEmaSoftExit = false;
        MinBarsBeforeSoftExit = 2d;
        EmaExitWindowMinutes = 10d;
        UseAtrTrail = true;
        UsePercentStepTrail = true;
        TrailStepPercent = 0.15d;
        UseAtrPercentAdaptiveStep = true;
        AtrPercentStepFactor = 1.25d;
        MinAdaptiveTrailStepPercent = 0.01d;
        MaxAdaptiveTrailStepPercent = 0.10d;
        UseStopChangeGovernor = true;
        StopMinImprovementTicks = 2;
        StopMinUpdateMilliseconds = 250;
        RunnerActivationMfeAtr = 0.67d;
        RunnerTrailAtr = 2d;
        ExtendedRunnerMfeAtr = 2.5d;
        ExtendedRunnerTrailAtr = 1.5d;
        EnableRunnerProfitLock = true;
        RunnerProfitLockAtr = 0.1d;
        UseMfeProfitRetention = true;
        // The retention value is written as 72.5 here, while the trail step percents below use
        // values such as 0.15 and 0.01. Enter each new value in the same form as its own default.
        MfeRetentionPercent = 72.5d;
        MfeRetentionActivationAtr = 0.67d;
        UseMfeRetentionFailsafe = true;
        MfeFailsafeBufferTicks = 2;
        UseMfeLockTrailTightening = true;
        MfeLockTrailTightenFactor = 0.5d;
        UseMfeLockTrailCap = false;
        MfeLockTrailAtr = 1.0d;
        UseGammaWallTrailTightening = false;
        GammaWallTrailDistanceAtr = 3d;
        GammaWallMinTrailFactor = 0.55d;
        MatureEmaTightenFactor = 0.75d;
        UseStructureTightening = true;
        StructureLookbackBars = 3;
        StructureBufferTicks = 2;
        UseDailyDrawdownLockout = false;
        MaxDailyDrawdownPercent = 2d;
        UseTimeOfDayEntryFilter = false;
        EntryStartTimeCt = 845d;
        EntryEndTimeCt = 1430d;
        EntryTradeDaysCt = "23456";
        UseGammaConfluence = false;
        GammaScoreWeight = 1;
        GammaFullScoreBias = 35d;
        GammaStrongOppositionBias = 60d;
        GammaMinConfidenceToBlock = 55d;
        BlockStrongGammaOpposition = true;
        GexBaseUrl = "https://api.gex.bot/v2";
        GexTicker = "ES_SPX";
        GexCategory = "gex_full";
        GexRefreshSeconds = 1;
        GexStaleSeconds = 10;
        GexProximityPoints = 8d;
        GammaZeroBufferPoints = 2d;
        GammaMomentumLookbackSeconds = 15;
        GexPriceMultiplier = 1d;
        GexPriceOffset = 0d;
        GexMode = "AutoNyRth";
        GexApiKey = "";
    }

    /// <summary>
    /// Builds the Settings with index initializers: each entry assigns through Settings' string
    /// indexer, which here takes int, double, bool and string values alike. Every property of the
    /// class except HigherTimeframeMinutes gets an entry.
    /// </summary>
    protected override Settings ReadSettings()
    {
        // Each key's value is read from its property at the moment of this call. A later change to
        // a property therefore does not alter a Settings object already returned.
        return new Settings
        {
            ["ScoreThreshold"] = ScoreThreshold,
            ["RsiLookback"] = RsiLookback,
            ["AdxLookback"] = AdxLookback,
            ["UseOrderFlow"] = UseOrderFlow,
            ["RsiSignalValidBars"] = RsiSignalValidBars,
            ["DiSignalValidBars"] = DiSignalValidBars,
            ["OrderFlowValidBars"] = OrderFlowValidBars,
            ["UseNormalizedCvdFilter"] = UseNormalizedCvdFilter,
            ["RequireNormalizedCvdConfirmation"] = RequireNormalizedCvdConfirmation,
            ["CvdTrendBars"] = CvdTrendBars,
            ["CvdNormalizationBars"] = CvdNormalizationBars,
            ["MinCvdTrendZ"] = MinCvdTrendZ,
            ["MinDeltaImpulseZ"] = MinDeltaImpulseZ,
            ["UsePersistentCvdBias"] = UsePersistentCvdBias,
            ["PersistentCvdSequenceBars"] = PersistentCvdSequenceBars,
            ["PersistentCvdSequenceZ"] = PersistentCvdSequenceZ,
            ["PersistentCvdBiasBars"] = PersistentCvdBiasBars,
            ["UseSetupLifecycleGovernor"] = UseSetupLifecycleGovernor,
            ["SameDirectionLossCooldownMinutes"] = SameDirectionLossCooldownMinutes,
            ["FailuresBeforeDirectionLock"] = FailuresBeforeDirectionLock,
            ["UsePostLossQualityEscalation"] = UsePostLossQualityEscalation,
            ["BaseQuantity"] = BaseQuantity,
            ["UseHighConfidenceSizing"] = UseHighConfidenceSizing,
            ["HighConfMultiplier"] = HighConfMultiplier,
            ["AtrMultiplier"] = AtrMultiplier,
            ["UseInverseAtrRisk"] = UseInverseAtrRisk,
            ["NasdaqInitialRiskFraction"] = NasdaqInitialRiskFraction,
            ["EsInitialRiskFraction"] = EsInitialRiskFraction,
            ["OtherInitialRiskFraction"] = OtherInitialRiskFraction,
            ["InverseLowAtrMultiple"] = InverseLowAtrMultiple,
            ["InverseExtremeAtrMultiple"] = InverseExtremeAtrMultiple,
            ["InverseLowVolatilityRatio"] = InverseLowVolatilityRatio,
            ["InverseExtremeVolatilityRatio"] = InverseExtremeVolatilityRatio,
            ["AtrRiskScale"] = AtrRiskScale,
            ["UseContextRiskScaling"] = UseContextRiskScaling,
            ["AtrRegimeLookback"] = AtrRegimeLookback,
            ["ContextRiskMinFactor"] = ContextRiskMinFactor,
            ["ContextRiskMaxFactor"] = ContextRiskMaxFactor,
            ["UseVolatilityRiskFactor"] = UseVolatilityRiskFactor,
            ["UseTrendRiskFactor"] = UseTrendRiskFactor,
            ["UseOrderFlowRiskFactor"] = UseOrderFlowRiskFactor,
            ["UseGammaRiskFactor"] = UseGammaRiskFactor,
            ["UseEmaSoftExit"] = UseEmaSoftExit,
            ["MinBarsBeforeSoftExit"] = MinBarsBeforeSoftExit,
            ["EmaExitWindowMinutes"] = EmaExitWindowMinutes,
            ["UseAtrTrail"] = UseAtrTrail,
            ["UsePercentStepTrail"] = UsePercentStepTrail,
            ["TrailStepPercent"] = TrailStepPercent,
            ["UseAtrPercentAdaptiveStep"] = UseAtrPercentAdaptiveStep,
            ["AtrPercentStepFactor"] = AtrPercentStepFactor,
            ["MinAdaptiveTrailStepPercent"] = MinAdaptiveTrailStepPercent,
            ["MaxAdaptiveTrailStepPercent"] = MaxAdaptiveTrailStepPercent,
            ["UseStopChangeGovernor"] = UseStopChangeGovernor,
            ["StopMinImprovementTicks"] = StopMinImprovementTicks,
            ["StopMinUpdateMilliseconds"] = StopMinUpdateMilliseconds,
            ["RunnerActivationMfeAtr"] = RunnerActivationMfeAtr,
            ["RunnerTrailAtr"] = RunnerTrailAtr,
            ["ExtendedRunnerMfeAtr"] = ExtendedRunnerMfeAtr,
            ["ExtendedRunnerTrailAtr"] = ExtendedRunnerTrailAtr,
            ["EnableRunnerProfitLock"] = EnableRunnerProfitLock,
            ["RunnerProfitLockAtr"] = RunnerProfitLockAtr,
            ["UseMfeProfitRetention"] = UseMfeProfitRetention,
            ["MfeRetentionPercent"] = MfeRetentionPercent,
            ["MfeRetentionActivationAtr"] = MfeRetentionActivationAtr,
            ["UseMfeRetentionFailsafe"] = UseMfeRetentionFailsafe,
            ["MfeFailsafeBufferTicks"] = MfeFailsafeBufferTicks,
            ["UseMfeLockTrailTightening"] = UseMfeLockTrailTightening,
            ["MfeLockTrailTightenFactor"] = MfeLockTrailTightenFactor,
            ["UseMfeLockTrailCap"] = UseMfeLockTrailCap,
            ["MfeLockTrailAtr"] = MfeLockTrailAtr,
            ["UseGammaWallTrailTightening"] = UseGammaWallTrailTightening,
            ["GammaWallTrailDistanceAtr"] = GammaWallTrailDistanceAtr,
            ["GammaWallMinTrailFactor"] = GammaWallMinTrailFactor,
            ["MatureEmaTightenFactor"] = MatureEmaTightenFactor,
            ["UseStructureTightening"] = UseStructureTightening,
            ["StructureLookbackBars"] = StructureLookbackBars,
            ["StructureBufferTicks"] = StructureBufferTicks,
            ["UseDailyDrawdownLockout"] = UseDailyDrawdownLockout,
            ["MaxDailyDrawdownPercent"] = MaxDailyDrawdownPercent,
            ["UseTimeOfDayEntryFilter"] = UseTimeOfDayEntryFilter,
            ["EntryStartTimeCt"] = EntryStartTimeCt,
            ["EntryEndTimeCt"] = EntryEndTimeCt,
            ["EntryTradeDaysCt"] = EntryTradeDaysCt,
            ["UseGammaConfluence"] = UseGammaConfluence,
            ["GammaScoreWeight"] = GammaScoreWeight,
            ["GammaFullScoreBias"] = GammaFullScoreBias,
            ["GammaStrongOppositionBias"] = GammaStrongOppositionBias,
            ["GammaMinConfidenceToBlock"] = GammaMinConfidenceToBlock,
            ["BlockStrongGammaOpposition"] = BlockStrongGammaOpposition,
            ["GexBaseUrl"] = GexBaseUrl,
            ["GexTicker"] = GexTicker,
            ["GexCategory"] = GexCategory,
            ["GexRefreshSeconds"] = GexRefreshSeconds,
            ["GexStaleSeconds"] = GexStaleSeconds,
            ["GexProximityPoints"] = GexProximityPoints,
            ["GammaZeroBufferPoints"] = GammaZeroBufferPoints,
            ["GammaMomentumLookbackSeconds"] = GammaMomentumLookbackSeconds,
            ["GexPriceMultiplier"] = GexPriceMultiplier,
            ["GexPriceOffset"] = GexPriceOffset,
            ["GexMode"] = GexMode,
            ["GexApiKey"] = GexApiKey
        };
    }
}
