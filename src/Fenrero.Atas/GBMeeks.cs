/*
 * Declares a trading strategy whose settings are shown through System.ComponentModel and
 * DataAnnotations attributes, pairing a ZenvoTra.MeeksEngine with 247 editable properties. The
 * constructor gives every property a default. The Display attributes lay the properties out as a
 * global group plus eight session groups. ReadSettings copies every current value into a
 * ZenvoTra.Settings, keyed by a string spelled like the property's name. CreateEngine hands back a
 * fresh engine. What the base type does with that engine and those settings is defined in
 * GBAtasStrategy, so this class holds configuration only and no trading logic.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Fenrero.Atas
{
    /// <summary>
    /// The class is sealed, so no subclass can change these defaults or this key set; a variant
    /// would have to derive from GBAtasStrategy itself. DisplayName sets the text shown for the
    /// strategy, and Category places it under the Fenrero heading. Neither attribute affects the
    /// values handed to the engine.
    /// </summary>
    [DisplayName("Fenrero Meeks")]
    [Category("Fenrero")]
    public sealed class GBMeeks : GBAtasStrategy
    {
        /// <summary>
        /// Each call constructs a new MeeksEngine and keeps no reference to it, so two calls yield
        /// two independent engines that share no state through this class. This is the only line
        /// tying the strategy to the Meeks engine. Changing the type here changes the trading logic
        /// but leaves every setting, key and default below untouched, so a replacement engine must
        /// read the same keys.
        /// </summary>
        protected override ZenvoTra.IEngine CreateEngine() => new ZenvoTra.MeeksEngine();

        /// <summary>
        /// Assigns a default to each of the 247 properties, one line per property, in the same
        /// order as their declarations. Without these lines the auto-properties would start at
        /// false, 0 or null, and ReadSettings would pass those values on, including null for every
        /// seed, trade-day string and filter. Any value assigned after construction, such as an
        /// edit made through the displayed properties, replaces the value given here.
        /// </summary>
        public GBMeeks()
        {
            // These two global switches are separate from the per-session LongEnabled and
            // ShortEnabled flags below. This class never combines the two layers: it forwards both
            // as independent keys, so AllowLongs and AsiaLongEnabled, for example, reach the
            // settings side by side.
            AllowLongs = true;
            AllowShorts = true;
            // Sizing defaults: the governor flag starts off, the multiplier starts at 1, and both
            // Scale flags start on. All four are forwarded unchanged under their own keys, whether
            // or not the governor flag is on.
            EnablePositionSizingGovernor = false;
            PositionSizeMultiplier = 1;
            ScaleFlowDailyLimitsWithSize = true;
            ScaleGlobalDailyLimitsWithSize = true;
            // The default of 2 equals the largest per-side contract count set below. EarlyScalp
            // and Orb use 2 contracts on each side, and every other session uses 1. If a session's
            // Contracts default is raised above this value, the two keys disagree, and this class
            // does nothing to reconcile them.
            MaxEffectiveContractsPerEntry = 2;
            // Early-protection defaults: the governor is on and is not limited to scaled
            // positions, since EarlyProtectionScaledPositionsOnly is false. The long and short
            // trigger factors differ, 0.8 against 0.5, and the per-contract minimum is 150. All of
            // these are plain numbers copied into the settings; no arithmetic on them happens in
            // this class.
            EnableEarlyProtectionGovernor = true;
            EarlyProtectionScaledPositionsOnly = false;
            LongBreakevenTriggerFactor = 0.8;
            // In every session's defaults below, the short breakeven trigger is equal to or higher
            // than the long one. It is equal in Asia and Midday and higher in the other six
            // sessions, for example 600 against 300 in Orb.
            ShortBreakevenTriggerFactor = 0.5;
            EarlyProtectionMinimumTriggerPerContract = 150;
            // FlattenAllTime uses the same integer form as the session Start and End values, and
            // every such default keeps its last two digits below 60. Its default of 1445 lies
            // inside both PowerHour windows, which run from 1430 to 1449, so those windows end a
            // numeric 4 after it.
            EnableFlattenAll = true;
            FlattenAllTime = 1445;
            // The global limits are larger than the per-session limits added together. The session
            // profit limits below sum to 4000 + 1250 + 2000 + 4250 + 7000 + 1250 + 0 + 0 = 19750.
            // The session loss limits sum to 1500 + 2500 + 750 + 2250 + 3500 + 500 + 1250 + 1000 =
            // 13250. The global defaults here are 25000 and 15000.
            GlobalDailyProfitLimit = 25000;
            GlobalDailyLossLimit = 15000;
            // Limit-order parameters: an offset of 0 ticks and an expiry of 1800 seconds, which is
            // 30 minutes. Both are forwarded under their own keys whatever EntryMode holds, so
            // they still reach the settings with these values under the default EntryMode of
            // Market.
            LimitOffsetTicks = 0;
            LimitExpirationSeconds = 1800;
            // The margin check starts enabled, with a per-contract figure of 100 stored as a
            // double. This class runs no check itself; it only passes both values on.
            UseBrokerMarginCheck = true;
            BrokerMarginPerContract = 100;
            // Start of the first session block. Each of the eight sessions (Asia, London,
            // PreMarket, EarlyScalp, Orb, Midday, Afternoon and PowerHour) gets the same 28
            // settings in the same order. Eight are session-wide: enabled flag, seed, daily profit
            // and loss limits, minimum bars, two same-direction flags and trade days. Ten
            // long-side and ten short-side values follow. The same order holds in the constructor,
            // in ReadSettings and in the declarations, so comparing blocks shows at once if one
            // entry was skipped.
            AsiaEnabled = true;
            // Seeds are plain strings made of a prefix, a colon and a number, and nothing here
            // splits or checks them, so any text reaches the settings as is. Some sessions share a
            // seed value: PreMarket and Afternoon use the same text, and so do EarlyScalp and Orb.
            AsiaSeed = "MARKOV:35000";
            // Asia's profit limit of 4000 is above its loss limit of 1500, as in five of the eight
            // sessions. London is the one session with a nonzero profit limit below its loss
            // limit, 1250 against 2500. Afternoon and PowerHour set their profit limit to 0.
            AsiaDailyProfitLimit = 4000;
            AsiaDailyLossLimit = 1500;
            // Minimum bars is a double even though the default is the whole number 1, the same in
            // every session. A fractional value is accepted and forwarded unchanged.
            AsiaMinimumBarsToNextTrade = 1;
            // Both same-direction flags default to true in every session. They are forwarded as
            // two separate keys, and this class does not derive one from the other.
            AsiaAllowSameDirection = true;
            AsiaBlockSameDirectionAfterProtectiveExit = true;
            // Trade days are a string of digits rather than a list or flags value, and nothing
            // here validates the characters. Defaults differ per session: Asia and London share
            // one five-digit set, PowerHour has a different five-digit set, EarlyScalp and
            // Afternoon use six digits, PreMarket four, Orb two and Midday one.
            AsiaTradeDays = "12456";
            // In every session the long and short sides have identical Start and End defaults.
            // Moving a session's window therefore means changing four lines, two in the long block
            // and two in the short block.
            AsiaLongEnabled = true;
            AsiaLongStart = 1800;
            AsiaLongEnd = 2300;
            AsiaLongContracts = 1;
            // Worked ladder for Asia long: maximum loss 1000, breakeven trigger 300 with an offset
            // of 100, auto-trail starting at 550 with a giveback of 250, maximum win 1500. Across
            // all sixteen long and short defaults the values keep this order: offset < breakeven
            // trigger < auto-trail start < maximum win, and giveback < auto-trail start. Nothing
            // in this class enforces that order, so an edit can break it without any error here.
            AsiaLongMaxLoss = 1000;
            AsiaLongMaxWin = 1500;
            AsiaLongBreakevenTrigger = 300;
            AsiaLongBreakevenOffset = 100;
            AsiaLongAutoTrailStart = 550;
            AsiaLongAutoTrailGiveback = 250;
            // Asia's short side keeps the long side's window and 1500 win cap. It halves the
            // maximum loss to 500 and starts the trail later, at 800 with a giveback of 550,
            // against 550 and 250 on the long side.
            AsiaShortEnabled = true;
            AsiaShortStart = 1800;
            AsiaShortEnd = 2300;
            AsiaShortContracts = 1;
            AsiaShortMaxLoss = 500;
            AsiaShortMaxWin = 1500;
            AsiaShortBreakevenTrigger = 300;
            AsiaShortBreakevenOffset = 100;
            AsiaShortAutoTrailStart = 800;
            AsiaShortAutoTrailGiveback = 550;
            // London runs from 100 to 700. From London onward, consecutive session windows share
            // endpoints: London ends at 700 where PreMarket starts, PreMarket ends at 830 where
            // EarlyScalp starts, and so on up to 1430, where Afternoon ends and PowerHour starts.
            // Whether a bar at a shared endpoint counts for one session or both depends on how
            // Start and End are compared by the code reading these keys.
            LondonEnabled = true;
            LondonSeed = "MARKOV:1397";
            LondonDailyProfitLimit = 1250;
            LondonDailyLossLimit = 2500;
            LondonMinimumBarsToNextTrade = 1;
            LondonAllowSameDirection = true;
            LondonBlockSameDirectionAfterProtectiveExit = true;
            LondonTradeDays = "12456";
            LondonLongEnabled = true;
            LondonLongStart = 100;
            LondonLongEnd = 700;
            LondonLongContracts = 1;
            LondonLongMaxLoss = 750;
            LondonLongMaxWin = 1250;
            LondonLongBreakevenTrigger = 300;
            LondonLongBreakevenOffset = 100;
            LondonLongAutoTrailStart = 600;
            LondonLongAutoTrailGiveback = 250;
            LondonShortEnabled = true;
            LondonShortStart = 100;
            LondonShortEnd = 700;
            LondonShortContracts = 1;
            LondonShortMaxLoss = 750;
            LondonShortMaxWin = 1250;
            // London short has the largest gap between breakeven trigger and auto-trail start
            // among all sixteen ladders: 450 to 1200, which is 750. Its trail start sits only 50
            // below its maximum win of 1250.
            LondonShortBreakevenTrigger = 450;
            LondonShortBreakevenOffset = 100;
            LondonShortAutoTrailStart = 1200;
            LondonShortAutoTrailGiveback = 400;
            // PreMarket spans 700 to 830. Its daily loss limit of 750 is the second smallest after
            // Midday's 500, and it equals the maximum loss of a single PreMarket trade on either
            // side.
            PreMarketEnabled = true;
            PreMarketSeed = "MARKOV:40170";
            PreMarketDailyProfitLimit = 2000;
            PreMarketDailyLossLimit = 750;
            PreMarketMinimumBarsToNextTrade = 1;
            PreMarketAllowSameDirection = true;
            PreMarketBlockSameDirectionAfterProtectiveExit = true;
            PreMarketTradeDays = "3456";
            PreMarketLongEnabled = true;
            PreMarketLongStart = 700;
            PreMarketLongEnd = 830;
            PreMarketLongContracts = 1;
            // PreMarket is the only session whose defaults set the maximum win equal to the
            // maximum loss, 750 and 750, and it does so on both sides.
            PreMarketLongMaxLoss = 750;
            PreMarketLongMaxWin = 750;
            PreMarketLongBreakevenTrigger = 300;
            // A breakeven offset of 75 appears only on the long side, in PreMarket, Midday,
            // Afternoon and PowerHour. Every short side uses 100, as do the long sides of Asia,
            // London, EarlyScalp and Orb.
            PreMarketLongBreakevenOffset = 75;
            PreMarketLongAutoTrailStart = 450;
            PreMarketLongAutoTrailGiveback = 200;
            PreMarketShortEnabled = true;
            PreMarketShortStart = 700;
            PreMarketShortEnd = 830;
            PreMarketShortContracts = 1;
            PreMarketShortMaxLoss = 750;
            PreMarketShortMaxWin = 750;
            PreMarketShortBreakevenTrigger = 400;
            PreMarketShortBreakevenOffset = 100;
            PreMarketShortAutoTrailStart = 700;
            PreMarketShortAutoTrailGiveback = 400;
            // EarlyScalp covers the narrow span from 830 to 845, numerically 15 apart. Its profit
            // limit of 4250 is the second largest after Orb's 7000. Its loss limit of 2250 ranks
            // third, after Orb's 3500 and London's 2500.
            EarlyScalpEnabled = true;
            EarlyScalpSeed = "MARKOV:1700";
            EarlyScalpDailyProfitLimit = 4250;
            EarlyScalpDailyLossLimit = 2250;
            EarlyScalpMinimumBarsToNextTrade = 1;
            EarlyScalpAllowSameDirection = true;
            EarlyScalpBlockSameDirectionAfterProtectiveExit = true;
            EarlyScalpTradeDays = "123456";
            EarlyScalpLongEnabled = true;
            EarlyScalpLongStart = 830;
            EarlyScalpLongEnd = 845;
            // This value of 2 matches MaxEffectiveContractsPerEntry exactly. ReadSettings copies
            // it directly, so none of the global sizing settings alters it before it is forwarded.
            EarlyScalpLongContracts = 2;
            EarlyScalpLongMaxLoss = 750;
            EarlyScalpLongMaxWin = 1500;
            EarlyScalpLongBreakevenTrigger = 250;
            EarlyScalpLongBreakevenOffset = 100;
            EarlyScalpLongAutoTrailStart = 450;
            EarlyScalpLongAutoTrailGiveback = 200;
            EarlyScalpShortEnabled = true;
            EarlyScalpShortStart = 830;
            EarlyScalpShortEnd = 845;
            EarlyScalpShortContracts = 2;
            // EarlyScalp's short side risks more than its long side, 1000 against 750, and arms
            // its breakeven later, 500 against 250. Both sides cap the win at 1500.
            EarlyScalpShortMaxLoss = 1000;
            EarlyScalpShortMaxWin = 1500;
            EarlyScalpShortBreakevenTrigger = 500;
            EarlyScalpShortBreakevenOffset = 100;
            EarlyScalpShortAutoTrailStart = 1100;
            EarlyScalpShortAutoTrailGiveback = 450;
            // Orb has the largest daily limits of any session, 7000 profit and 3500 loss. It
            // trades only on the days in its two-digit string and reuses EarlyScalp's seed text.
            // Its window, 845 to 1100, starts where EarlyScalp ends.
            OrbEnabled = true;
            OrbSeed = "MARKOV:1700";
            OrbDailyProfitLimit = 7000;
            OrbDailyLossLimit = 3500;
            OrbMinimumBarsToNextTrade = 1;
            OrbAllowSameDirection = true;
            OrbBlockSameDirectionAfterProtectiveExit = true;
            OrbTradeDays = "45";
            OrbLongEnabled = true;
            OrbLongStart = 845;
            OrbLongEnd = 1100;
            OrbLongContracts = 2;
            OrbLongMaxLoss = 750;
            // Orb's MaxWin of 1750 on both sides is the largest win cap among the defaults. The
            // Orb profit limit of 7000 equals four such wins.
            OrbLongMaxWin = 1750;
            OrbLongBreakevenTrigger = 300;
            OrbLongBreakevenOffset = 100;
            OrbLongAutoTrailStart = 550;
            OrbLongAutoTrailGiveback = 250;
            OrbShortEnabled = true;
            OrbShortStart = 845;
            OrbShortEnd = 1100;
            OrbShortContracts = 2;
            OrbShortMaxLoss = 1000;
            OrbShortMaxWin = 1750;
            // Orb short has the highest breakeven trigger (600) and the highest auto-trail start
            // (1250) among all sixteen sides. The trail start is 500 below the 1750 maximum win.
            OrbShortBreakevenTrigger = 600;
            OrbShortBreakevenOffset = 100;
            OrbShortAutoTrailStart = 1250;
            OrbShortAutoTrailGiveback = 550;
            // Midday, 1100 to 1300, trades only on the single digit in its trade-day string. It
            // has the smallest daily loss limit of all sessions, 500, which equals the maximum
            // loss of one Midday trade on either side.
            MiddayEnabled = true;
            MiddaySeed = "MARKOV:44985";
            MiddayDailyProfitLimit = 1250;
            MiddayDailyLossLimit = 500;
            MiddayMinimumBarsToNextTrade = 1;
            MiddayAllowSameDirection = true;
            MiddayBlockSameDirectionAfterProtectiveExit = true;
            MiddayTradeDays = "5";
            MiddayLongEnabled = true;
            MiddayLongStart = 1100;
            MiddayLongEnd = 1300;
            MiddayLongContracts = 1;
            // Midday's long and short ladders are identical except for the breakeven offset: loss
            // 500, win 750, trigger 250, trail start 500, giveback 200. The long offset is 75 and
            // the short offset is 100.
            MiddayLongMaxLoss = 500;
            MiddayLongMaxWin = 750;
            MiddayLongBreakevenTrigger = 250;
            MiddayLongBreakevenOffset = 75;
            MiddayLongAutoTrailStart = 500;
            MiddayLongAutoTrailGiveback = 200;
            MiddayShortEnabled = true;
            MiddayShortStart = 1100;
            MiddayShortEnd = 1300;
            MiddayShortContracts = 1;
            MiddayShortMaxLoss = 500;
            MiddayShortMaxWin = 750;
            MiddayShortBreakevenTrigger = 250;
            MiddayShortBreakevenOffset = 100;
            MiddayShortAutoTrailStart = 500;
            MiddayShortAutoTrailGiveback = 200;
            // Afternoon and PowerHour set their daily profit limit to 0 while keeping a positive
            // loss limit. This class gives 0 no special meaning and forwards it like any other
            // number; whatever reads the key decides how a zero limit behaves.
            AfternoonEnabled = true;
            AfternoonSeed = "MARKOV:40170";
            AfternoonDailyProfitLimit = 0;
            AfternoonDailyLossLimit = 1250;
            AfternoonMinimumBarsToNextTrade = 1;
            AfternoonAllowSameDirection = true;
            AfternoonBlockSameDirectionAfterProtectiveExit = true;
            AfternoonTradeDays = "123456";
            AfternoonLongEnabled = true;
            // Afternoon spans 1300 to 1430 and uses the same six trade-day digits as EarlyScalp.
            AfternoonLongStart = 1300;
            AfternoonLongEnd = 1430;
            AfternoonLongContracts = 1;
            AfternoonLongMaxLoss = 750;
            AfternoonLongMaxWin = 1250;
            AfternoonLongBreakevenTrigger = 300;
            AfternoonLongBreakevenOffset = 75;
            AfternoonLongAutoTrailStart = 550;
            AfternoonLongAutoTrailGiveback = 250;
            AfternoonShortEnabled = true;
            AfternoonShortStart = 1300;
            AfternoonShortEnd = 1430;
            AfternoonShortContracts = 1;
            AfternoonShortMaxLoss = 750;
            AfternoonShortMaxWin = 1250;
            // Afternoon's short side triggers breakeven and starts its trail later than the long
            // side: trigger 400 against 300, trail start 900 against 550. Both sides share the 750
            // loss cap and 1250 win cap.
            AfternoonShortBreakevenTrigger = 400;
            AfternoonShortBreakevenOffset = 100;
            AfternoonShortAutoTrailStart = 900;
            AfternoonShortAutoTrailGiveback = 400;
            // PowerHour spans 1430 to 1449. 1449 is the only window end whose last two digits are
            // not 00, 30 or 45, and the global FlattenAllTime of 1445 falls inside this window.
            PowerHourEnabled = true;
            PowerHourSeed = "MARKOV:100";
            PowerHourDailyProfitLimit = 0;
            PowerHourDailyLossLimit = 1000;
            PowerHourMinimumBarsToNextTrade = 1;
            PowerHourAllowSameDirection = true;
            PowerHourBlockSameDirectionAfterProtectiveExit = true;
            PowerHourTradeDays = "12345";
            PowerHourLongEnabled = true;
            PowerHourLongStart = 1430;
            PowerHourLongEnd = 1449;
            PowerHourLongContracts = 1;
            PowerHourLongMaxLoss = 1000;
            PowerHourLongMaxWin = 1500;
            PowerHourLongBreakevenTrigger = 300;
            PowerHourLongBreakevenOffset = 75;
            PowerHourLongAutoTrailStart = 600;
            PowerHourLongAutoTrailGiveback = 250;
            PowerHourShortEnabled = true;
            PowerHourShortStart = 1430;
            PowerHourShortEnd = 1449;
            PowerHourShortContracts = 1;
            PowerHourShortMaxLoss = 1000;
            PowerHourShortMaxWin = 1500;
            // PowerHour short has exactly the same ladder as EarlyScalp short: maximum loss 1000,
            // maximum win 1500, trigger 500, offset 100, trail start 1100, giveback 450.
            PowerHourShortBreakevenTrigger = 500;
            PowerHourShortBreakevenOffset = 100;
            PowerHourShortAutoTrailStart = 1100;
            PowerHourShortAutoTrailGiveback = 450;
            // EntryMode is free text rather than an enum, so any spelling reaches the settings;
            // the default is Market. StartFilter and EndFilter are also strings, written in an ISO
            // 8601-style date-and-time layout. Nothing here parses them, so malformed text passes
            // through this class unchanged.
            EntryMode = "Market";
            StartFilter = "2026-01-01T18:00:00";
            EndFilter = "2099-01-01T12:00:00";
        }

        /// <summary>
        /// Builds a new Settings on every call through a target-typed object initializer whose
        /// entries are indexer assignments, run in the listed order. Keys are string literals
        /// spelled like the properties, so renaming a property does not rename its key. A newly
        /// added property is not included until a line is written here. Values are bools, ints,
        /// doubles and strings; the first three are copied and strings are immutable, so the
        /// returned object is a snapshot that later property edits leave unchanged. All 247
        /// properties appear once each, in declaration order.
        /// </summary>
        protected override ZenvoTra.Settings ReadSettings() => new()
        {
            ["AllowLongs"] = AllowLongs,
            ["AllowShorts"] = AllowShorts,
            ["EnablePositionSizingGovernor"] = EnablePositionSizingGovernor,
            ["PositionSizeMultiplier"] = PositionSizeMultiplier,
            ["ScaleFlowDailyLimitsWithSize"] = ScaleFlowDailyLimitsWithSize,
            ["ScaleGlobalDailyLimitsWithSize"] = ScaleGlobalDailyLimitsWithSize,
            ["MaxEffectiveContractsPerEntry"] = MaxEffectiveContractsPerEntry,
            ["EnableEarlyProtectionGovernor"] = EnableEarlyProtectionGovernor,
            ["EarlyProtectionScaledPositionsOnly"] = EarlyProtectionScaledPositionsOnly,
            ["LongBreakevenTriggerFactor"] = LongBreakevenTriggerFactor,
            ["ShortBreakevenTriggerFactor"] = ShortBreakevenTriggerFactor,
            ["EarlyProtectionMinimumTriggerPerContract"] = EarlyProtectionMinimumTriggerPerContract,
            ["EnableFlattenAll"] = EnableFlattenAll,
            ["FlattenAllTime"] = FlattenAllTime,
            ["GlobalDailyProfitLimit"] = GlobalDailyProfitLimit,
            ["GlobalDailyLossLimit"] = GlobalDailyLossLimit,
            ["LimitOffsetTicks"] = LimitOffsetTicks,
            ["LimitExpirationSeconds"] = LimitExpirationSeconds,
            ["UseBrokerMarginCheck"] = UseBrokerMarginCheck,
            ["BrokerMarginPerContract"] = BrokerMarginPerContract,
            ["AsiaEnabled"] = AsiaEnabled,
            ["AsiaSeed"] = AsiaSeed,
            ["AsiaDailyProfitLimit"] = AsiaDailyProfitLimit,
            ["AsiaDailyLossLimit"] = AsiaDailyLossLimit,
            ["AsiaMinimumBarsToNextTrade"] = AsiaMinimumBarsToNextTrade,
            ["AsiaAllowSameDirection"] = AsiaAllowSameDirection,
            ["AsiaBlockSameDirectionAfterProtectiveExit"] = AsiaBlockSameDirectionAfterProtectiveExit,
            ["AsiaTradeDays"] = AsiaTradeDays,
            ["AsiaLongEnabled"] = AsiaLongEnabled,
            ["AsiaLongStart"] = AsiaLongStart,
            ["AsiaLongEnd"] = AsiaLongEnd,
            ["AsiaLongContracts"] = AsiaLongContracts,
            ["AsiaLongMaxLoss"] = AsiaLongMaxLoss,
            ["AsiaLongMaxWin"] = AsiaLongMaxWin,
            ["AsiaLongBreakevenTrigger"] = AsiaLongBreakevenTrigger,
            ["AsiaLongBreakevenOffset"] = AsiaLongBreakevenOffset,
            ["AsiaLongAutoTrailStart"] = AsiaLongAutoTrailStart,
            ["AsiaLongAutoTrailGiveback"] = AsiaLongAutoTrailGiveback,
            ["AsiaShortEnabled"] = AsiaShortEnabled,
            ["AsiaShortStart"] = AsiaShortStart,
            ["AsiaShortEnd"] = AsiaShortEnd,
            ["AsiaShortContracts"] = AsiaShortContracts,
            ["AsiaShortMaxLoss"] = AsiaShortMaxLoss,
            ["AsiaShortMaxWin"] = AsiaShortMaxWin,
            ["AsiaShortBreakevenTrigger"] = AsiaShortBreakevenTrigger,
            ["AsiaShortBreakevenOffset"] = AsiaShortBreakevenOffset,
            ["AsiaShortAutoTrailStart"] = AsiaShortAutoTrailStart,
            ["AsiaShortAutoTrailGiveback"] = AsiaShortAutoTrailGiveback,
            ["LondonEnabled"] = LondonEnabled,
            ["LondonSeed"] = LondonSeed,
            ["LondonDailyProfitLimit"] = LondonDailyProfitLimit,
            ["LondonDailyLossLimit"] = LondonDailyLossLimit,
            ["LondonMinimumBarsToNextTrade"] = LondonMinimumBarsToNextTrade,
            ["LondonAllowSameDirection"] = LondonAllowSameDirection,
            ["LondonBlockSameDirectionAfterProtectiveExit"] = LondonBlockSameDirectionAfterProtectiveExit,
            ["LondonTradeDays"] = LondonTradeDays,
            ["LondonLongEnabled"] = LondonLongEnabled,
            ["LondonLongStart"] = LondonLongStart,
            ["LondonLongEnd"] = LondonLongEnd,
            ["LondonLongContracts"] = LondonLongContracts,
            ["LondonLongMaxLoss"] = LondonLongMaxLoss,
            ["LondonLongMaxWin"] = LondonLongMaxWin,
            ["LondonLongBreakevenTrigger"] = LondonLongBreakevenTrigger,
            ["LondonLongBreakevenOffset"] = LondonLongBreakevenOffset,
            ["LondonLongAutoTrailStart"] = LondonLongAutoTrailStart,
            ["LondonLongAutoTrailGiveback"] = LondonLongAutoTrailGiveback,
            ["LondonShortEnabled"] = LondonShortEnabled,
            ["LondonShortStart"] = LondonShortStart,
            ["LondonShortEnd"] = LondonShortEnd,
            ["LondonShortContracts"] = LondonShortContracts,
            ["LondonShortMaxLoss"] = LondonShortMaxLoss,
            ["LondonShortMaxWin"] = LondonShortMaxWin,
            ["LondonShortBreakevenTrigger"] = LondonShortBreakevenTrigger,
            ["LondonShortBreakevenOffset"] = LondonShortBreakevenOffset,
            ["LondonShortAutoTrailStart"] = LondonShortAutoTrailStart,
            ["LondonShortAutoTrailGiveback"] = LondonShortAutoTrailGiveback,
            ["PreMarketEnabled"] = PreMarketEnabled,
            ["PreMarketSeed"] = PreMarketSeed,
            ["PreMarketDailyProfitLimit"] = PreMarketDailyProfitLimit,
            ["PreMarketDailyLossLimit"] = PreMarketDailyLossLimit,
            ["PreMarketMinimumBarsToNextTrade"] = PreMarketMinimumBarsToNextTrade,
            ["PreMarketAllowSameDirection"] = PreMarketAllowSameDirection,
            ["PreMarketBlockSameDirectionAfterProtectiveExit"] = PreMarketBlockSameDirectionAfterProtectiveExit,
            ["PreMarketTradeDays"] = PreMarketTradeDays,
            ["PreMarketLongEnabled"] = PreMarketLongEnabled,
            ["PreMarketLongStart"] = PreMarketLongStart,
            ["PreMarketLongEnd"] = PreMarketLongEnd,
            ["PreMarketLongContracts"] = PreMarketLongContracts,
            ["PreMarketLongMaxLoss"] = PreMarketLongMaxLoss,
            ["PreMarketLongMaxWin"] = PreMarketLongMaxWin,
            ["PreMarketLongBreakevenTrigger"] = PreMarketLongBreakevenTrigger,
            ["PreMarketLongBreakevenOffset"] = PreMarketLongBreakevenOffset,
            ["PreMarketLongAutoTrailStart"] = PreMarketLongAutoTrailStart,
            ["PreMarketLongAutoTrailGiveback"] = PreMarketLongAutoTrailGiveback,
            ["PreMarketShortEnabled"] = PreMarketShortEnabled,
            ["PreMarketShortStart"] = PreMarketShortStart,
            ["PreMarketShortEnd"] = PreMarketShortEnd,
            ["PreMarketShortContracts"] = PreMarketShortContracts,
            ["PreMarketShortMaxLoss"] = PreMarketShortMaxLoss,
            ["PreMarketShortMaxWin"] = PreMarketShortMaxWin,
            ["PreMarketShortBreakevenTrigger"] = PreMarketShortBreakevenTrigger,
            ["PreMarketShortBreakevenOffset"] = PreMarketShortBreakevenOffset,
            ["PreMarketShortAutoTrailStart"] = PreMarketShortAutoTrailStart,
            ["PreMarketShortAutoTrailGiveback"] = PreMarketShortAutoTrailGiveback,
            ["EarlyScalpEnabled"] = EarlyScalpEnabled,
            ["EarlyScalpSeed"] = EarlyScalpSeed,
            ["EarlyScalpDailyProfitLimit"] = EarlyScalpDailyProfitLimit,
            ["EarlyScalpDailyLossLimit"] = EarlyScalpDailyLossLimit,
            ["EarlyScalpMinimumBarsToNextTrade"] = EarlyScalpMinimumBarsToNextTrade,
            ["EarlyScalpAllowSameDirection"] = EarlyScalpAllowSameDirection,
            ["EarlyScalpBlockSameDirectionAfterProtectiveExit"] = EarlyScalpBlockSameDirectionAfterProtectiveExit,
            ["EarlyScalpTradeDays"] = EarlyScalpTradeDays,
            ["EarlyScalpLongEnabled"] = EarlyScalpLongEnabled,
            ["EarlyScalpLongStart"] = EarlyScalpLongStart,
            ["EarlyScalpLongEnd"] = EarlyScalpLongEnd,
            ["EarlyScalpLongContracts"] = EarlyScalpLongContracts,
            ["EarlyScalpLongMaxLoss"] = EarlyScalpLongMaxLoss,
            ["EarlyScalpLongMaxWin"] = EarlyScalpLongMaxWin,
            ["EarlyScalpLongBreakevenTrigger"] = EarlyScalpLongBreakevenTrigger,
            ["EarlyScalpLongBreakevenOffset"] = EarlyScalpLongBreakevenOffset,
            ["EarlyScalpLongAutoTrailStart"] = EarlyScalpLongAutoTrailStart,
            ["EarlyScalpLongAutoTrailGiveback"] = EarlyScalpLongAutoTrailGiveback,
            ["EarlyScalpShortEnabled"] = EarlyScalpShortEnabled,
            ["EarlyScalpShortStart"] = EarlyScalpShortStart,
            ["EarlyScalpShortEnd"] = EarlyScalpShortEnd,
            ["EarlyScalpShortContracts"] = EarlyScalpShortContracts,
            ["EarlyScalpShortMaxLoss"] = EarlyScalpShortMaxLoss,
            ["EarlyScalpShortMaxWin"] = EarlyScalpShortMaxWin,
            ["EarlyScalpShortBreakevenTrigger"] = EarlyScalpShortBreakevenTrigger,
            ["EarlyScalpShortBreakevenOffset"] = EarlyScalpShortBreakevenOffset,
            ["EarlyScalpShortAutoTrailStart"] = EarlyScalpShortAutoTrailStart,
            ["EarlyScalpShortAutoTrailGiveback"] = EarlyScalpShortAutoTrailGiveback,
            ["OrbEnabled"] = OrbEnabled,
            ["OrbSeed"] = OrbSeed,
            ["OrbDailyProfitLimit"] = OrbDailyProfitLimit,
            ["OrbDailyLossLimit"] = OrbDailyLossLimit,
            ["OrbMinimumBarsToNextTrade"] = OrbMinimumBarsToNextTrade,
            ["OrbAllowSameDirection"] = OrbAllowSameDirection,
            ["OrbBlockSameDirectionAfterProtectiveExit"] = OrbBlockSameDirectionAfterProtectiveExit,
            ["OrbTradeDays"] = OrbTradeDays,
            ["OrbLongEnabled"] = OrbLongEnabled,
            ["OrbLongStart"] = OrbLongStart,
            ["OrbLongEnd"] = OrbLongEnd,
            ["OrbLongContracts"] = OrbLongContracts,
            ["OrbLongMaxLoss"] = OrbLongMaxLoss,
            ["OrbLongMaxWin"] = OrbLongMaxWin,
            ["OrbLongBreakevenTrigger"] = OrbLongBreakevenTrigger,
            ["OrbLongBreakevenOffset"] = OrbLongBreakevenOffset,
            ["OrbLongAutoTrailStart"] = OrbLongAutoTrailStart,
            ["OrbLongAutoTrailGiveback"] = OrbLongAutoTrailGiveback,
            ["OrbShortEnabled"] = OrbShortEnabled,
            ["OrbShortStart"] = OrbShortStart,
            ["OrbShortEnd"] = OrbShortEnd,
            ["OrbShortContracts"] = OrbShortContracts,
            ["OrbShortMaxLoss"] = OrbShortMaxLoss,
            ["OrbShortMaxWin"] = OrbShortMaxWin,
            ["OrbShortBreakevenTrigger"] = OrbShortBreakevenTrigger,
            ["OrbShortBreakevenOffset"] = OrbShortBreakevenOffset,
            ["OrbShortAutoTrailStart"] = OrbShortAutoTrailStart,
            ["OrbShortAutoTrailGiveback"] = OrbShortAutoTrailGiveback,
            ["MiddayEnabled"] = MiddayEnabled,
            ["MiddaySeed"] = MiddaySeed,
            ["MiddayDailyProfitLimit"] = MiddayDailyProfitLimit,
            ["MiddayDailyLossLimit"] = MiddayDailyLossLimit,
            ["MiddayMinimumBarsToNextTrade"] = MiddayMinimumBarsToNextTrade,
            ["MiddayAllowSameDirection"] = MiddayAllowSameDirection,
            ["MiddayBlockSameDirectionAfterProtectiveExit"] = MiddayBlockSameDirectionAfterProtectiveExit,
            ["MiddayTradeDays"] = MiddayTradeDays,
            ["MiddayLongEnabled"] = MiddayLongEnabled,
            ["MiddayLongStart"] = MiddayLongStart,
            ["MiddayLongEnd"] = MiddayLongEnd,
            ["MiddayLongContracts"] = MiddayLongContracts,
            ["MiddayLongMaxLoss"] = MiddayLongMaxLoss,
            ["MiddayLongMaxWin"] = MiddayLongMaxWin,
            ["MiddayLongBreakevenTrigger"] = MiddayLongBreakevenTrigger,
            ["MiddayLongBreakevenOffset"] = MiddayLongBreakevenOffset,
            ["MiddayLongAutoTrailStart"] = MiddayLongAutoTrailStart,
            ["MiddayLongAutoTrailGiveback"] = MiddayLongAutoTrailGiveback,
            ["MiddayShortEnabled"] = MiddayShortEnabled,
            ["MiddayShortStart"] = MiddayShortStart,
            ["MiddayShortEnd"] = MiddayShortEnd,
            ["MiddayShortContracts"] = MiddayShortContracts,
            ["MiddayShortMaxLoss"] = MiddayShortMaxLoss,
            ["MiddayShortMaxWin"] = MiddayShortMaxWin,
            ["MiddayShortBreakevenTrigger"] = MiddayShortBreakevenTrigger,
            ["MiddayShortBreakevenOffset"] = MiddayShortBreakevenOffset,
            ["MiddayShortAutoTrailStart"] = MiddayShortAutoTrailStart,
            ["MiddayShortAutoTrailGiveback"] = MiddayShortAutoTrailGiveback,
            ["AfternoonEnabled"] = AfternoonEnabled,
            ["AfternoonSeed"] = AfternoonSeed,
            ["AfternoonDailyProfitLimit"] = AfternoonDailyProfitLimit,
            ["AfternoonDailyLossLimit"] = AfternoonDailyLossLimit,
            ["AfternoonMinimumBarsToNextTrade"] = AfternoonMinimumBarsToNextTrade,
            ["AfternoonAllowSameDirection"] = AfternoonAllowSameDirection,
            ["AfternoonBlockSameDirectionAfterProtectiveExit"] = AfternoonBlockSameDirectionAfterProtectiveExit,
            ["AfternoonTradeDays"] = AfternoonTradeDays,
            ["AfternoonLongEnabled"] = AfternoonLongEnabled,
            ["AfternoonLongStart"] = AfternoonLongStart,
            ["AfternoonLongEnd"] = AfternoonLongEnd,
            ["AfternoonLongContracts"] = AfternoonLongContracts,
            ["AfternoonLongMaxLoss"] = AfternoonLongMaxLoss,
            ["AfternoonLongMaxWin"] = AfternoonLongMaxWin,
            ["AfternoonLongBreakevenTrigger"] = AfternoonLongBreakevenTrigger,
            ["AfternoonLongBreakevenOffset"] = AfternoonLongBreakevenOffset,
            ["AfternoonLongAutoTrailStart"] = AfternoonLongAutoTrailStart,
            ["AfternoonLongAutoTrailGiveback"] = AfternoonLongAutoTrailGiveback,
            ["AfternoonShortEnabled"] = AfternoonShortEnabled,
            ["AfternoonShortStart"] = AfternoonShortStart,
            ["AfternoonShortEnd"] = AfternoonShortEnd,
            ["AfternoonShortContracts"] = AfternoonShortContracts,
            ["AfternoonShortMaxLoss"] = AfternoonShortMaxLoss,
            ["AfternoonShortMaxWin"] = AfternoonShortMaxWin,
            ["AfternoonShortBreakevenTrigger"] = AfternoonShortBreakevenTrigger,
            ["AfternoonShortBreakevenOffset"] = AfternoonShortBreakevenOffset,
            ["AfternoonShortAutoTrailStart"] = AfternoonShortAutoTrailStart,
            ["AfternoonShortAutoTrailGiveback"] = AfternoonShortAutoTrailGiveback,
            ["PowerHourEnabled"] = PowerHourEnabled,
            ["PowerHourSeed"] = PowerHourSeed,
            ["PowerHourDailyProfitLimit"] = PowerHourDailyProfitLimit,
            ["PowerHourDailyLossLimit"] = PowerHourDailyLossLimit,
            ["PowerHourMinimumBarsToNextTrade"] = PowerHourMinimumBarsToNextTrade,
            ["PowerHourAllowSameDirection"] = PowerHourAllowSameDirection,
            ["PowerHourBlockSameDirectionAfterProtectiveExit"] = PowerHourBlockSameDirectionAfterProtectiveExit,
            ["PowerHourTradeDays"] = PowerHourTradeDays,
            ["PowerHourLongEnabled"] = PowerHourLongEnabled,
            ["PowerHourLongStart"] = PowerHourLongStart,
            ["PowerHourLongEnd"] = PowerHourLongEnd,
            ["PowerHourLongContracts"] = PowerHourLongContracts,
            ["PowerHourLongMaxLoss"] = PowerHourLongMaxLoss,
            ["PowerHourLongMaxWin"] = PowerHourLongMaxWin,
            ["PowerHourLongBreakevenTrigger"] = PowerHourLongBreakevenTrigger,
            ["PowerHourLongBreakevenOffset"] = PowerHourLongBreakevenOffset,
            ["PowerHourLongAutoTrailStart"] = PowerHourLongAutoTrailStart,
            ["PowerHourLongAutoTrailGiveback"] = PowerHourLongAutoTrailGiveback,
            ["PowerHourShortEnabled"] = PowerHourShortEnabled,
            ["PowerHourShortStart"] = PowerHourShortStart,
            ["PowerHourShortEnd"] = PowerHourShortEnd,
            ["PowerHourShortContracts"] = PowerHourShortContracts,
            ["PowerHourShortMaxLoss"] = PowerHourShortMaxLoss,
            ["PowerHourShortMaxWin"] = PowerHourShortMaxWin,
            ["PowerHourShortBreakevenTrigger"] = PowerHourShortBreakevenTrigger,
            ["PowerHourShortBreakevenOffset"] = PowerHourShortBreakevenOffset,
            ["PowerHourShortAutoTrailStart"] = PowerHourShortAutoTrailStart,
            ["PowerHourShortAutoTrailGiveback"] = PowerHourShortAutoTrailGiveback,
            ["EntryMode"] = EntryMode,
            ["StartFilter"] = StartFilter,
            ["EndFilter"] = EndFilter
        };

        /// <summary>
        /// Every Display attribute sets Name to the property's own name, so the displayed label
        /// matches the key written in ReadSettings. GroupName sorts each property into Global
        /// settings or a session group. Order runs from 0 to 246 with each value used once, in
        /// declaration order.
        /// </summary>
        [Display(Name = "AllowLongs", GroupName = "Global settings", Order = 0)]
        public bool AllowLongs { get; set; }

        [Display(Name = "AllowShorts", GroupName = "Global settings", Order = 1)]
        public bool AllowShorts { get; set; }

        [Display(Name = "EnablePositionSizingGovernor", GroupName = "Global settings", Order = 2)]
        public bool EnablePositionSizingGovernor { get; set; }

        /// <summary>
        /// An int, so only whole multipliers can be entered. No Range or other validation attribute
        /// is applied, so 0 or a negative number is accepted by the setter and forwarded as is.
        /// </summary>
        [Display(Name = "PositionSizeMultiplier", GroupName = "Global settings", Order = 3)]
        public int PositionSizeMultiplier { get; set; }

        [Display(Name = "ScaleFlowDailyLimitsWithSize", GroupName = "Global settings", Order = 4)]
        public bool ScaleFlowDailyLimitsWithSize { get; set; }

        [Display(Name = "ScaleGlobalDailyLimitsWithSize", GroupName = "Global settings", Order = 5)]
        public bool ScaleGlobalDailyLimitsWithSize { get; set; }

        [Display(Name = "MaxEffectiveContractsPerEntry", GroupName = "Global settings", Order = 6)]
        public int MaxEffectiveContractsPerEntry { get; set; }

        [Display(Name = "EnableEarlyProtectionGovernor", GroupName = "Global settings", Order = 7)]
        public bool EnableEarlyProtectionGovernor { get; set; }

        [Display(Name = "EarlyProtectionScaledPositionsOnly", GroupName = "Global settings", Order = 8)]
        public bool EarlyProtectionScaledPositionsOnly { get; set; }

        /// <summary>
        /// The trigger factors are doubles, so fractional defaults such as 0.8 and 0.5 are kept; an
        /// int here would truncate both to 0.
        /// </summary>
        [Display(Name = "LongBreakevenTriggerFactor", GroupName = "Global settings", Order = 9)]
        public double LongBreakevenTriggerFactor { get; set; }

        [Display(Name = "ShortBreakevenTriggerFactor", GroupName = "Global settings", Order = 10)]
        public double ShortBreakevenTriggerFactor { get; set; }

        [Display(Name = "EarlyProtectionMinimumTriggerPerContract", GroupName = "Global settings", Order = 11)]
        public double EarlyProtectionMinimumTriggerPerContract { get; set; }

        [Display(Name = "EnableFlattenAll", GroupName = "Global settings", Order = 12)]
        public bool EnableFlattenAll { get; set; }

        /// <summary>
        /// FlattenAllTime is an int like the session Start and End properties, so a time is entered
        /// as a single number such as 1445 rather than as a TimeSpan or DateTime.
        /// </summary>
        [Display(Name = "FlattenAllTime", GroupName = "Global settings", Order = 13)]
        public int FlattenAllTime { get; set; }

        /// <summary>
        /// The global limits are doubles, like every per-session limit and ladder value, so
        /// fractional amounts can be entered. Only the multiplier, contract counts, times, the tick
        /// offset and the expiry seconds use int.
        /// </summary>
        [Display(Name = "GlobalDailyProfitLimit", GroupName = "Global settings", Order = 14)]
        public double GlobalDailyProfitLimit { get; set; }

        [Display(Name = "GlobalDailyLossLimit", GroupName = "Global settings", Order = 15)]
        public double GlobalDailyLossLimit { get; set; }

        [Display(Name = "LimitOffsetTicks", GroupName = "Global settings", Order = 16)]
        public int LimitOffsetTicks { get; set; }

        /// <summary>
        /// Seconds as an int; the default of 1800 is half an hour. A value changed here is neither
        /// converted nor bounded before it is forwarded.
        /// </summary>
        [Display(Name = "LimitExpirationSeconds", GroupName = "Global settings", Order = 17)]
        public int LimitExpirationSeconds { get; set; }

        [Display(Name = "UseBrokerMarginCheck", GroupName = "Global settings", Order = 18)]
        public bool UseBrokerMarginCheck { get; set; }

        [Display(Name = "BrokerMarginPerContract", GroupName = "Global settings", Order = 19)]
        public double BrokerMarginPerContract { get; set; }

        /// <summary>
        /// Asia group: Order values 20 through 47, the 28 properties of one session block. The
        /// GroupName text must match exactly across a block, because a differently spelled name
        /// forms a group of its own.
        /// </summary>
        [Display(Name = "AsiaEnabled", GroupName = "Asia", Order = 20)]
        public bool AsiaEnabled { get; set; }

        /// <summary>
        /// Seed properties are strings. A null assigned after construction is forwarded as null,
        /// since ReadSettings copies the value without checking it.
        /// </summary>
        [Display(Name = "AsiaSeed", GroupName = "Asia", Order = 21)]
        public string AsiaSeed { get; set; }

        [Display(Name = "AsiaDailyProfitLimit", GroupName = "Asia", Order = 22)]
        public double AsiaDailyProfitLimit { get; set; }

        [Display(Name = "AsiaDailyLossLimit", GroupName = "Asia", Order = 23)]
        public double AsiaDailyLossLimit { get; set; }

        /// <summary>
        /// Declared as a double, unlike the int Start, End and Contracts properties in the same
        /// block.
        /// </summary>
        [Display(Name = "AsiaMinimumBarsToNextTrade", GroupName = "Asia", Order = 24)]
        public double AsiaMinimumBarsToNextTrade { get; set; }

        [Display(Name = "AsiaAllowSameDirection", GroupName = "Asia", Order = 25)]
        public bool AsiaAllowSameDirection { get; set; }

        [Display(Name = "AsiaBlockSameDirectionAfterProtectiveExit", GroupName = "Asia", Order = 26)]
        public bool AsiaBlockSameDirectionAfterProtectiveExit { get; set; }

        /// <summary>
        /// A digit string rather than a collection, so it is edited and stored as one text value
        /// and any characters are accepted.
        /// </summary>
        [Display(Name = "AsiaTradeDays", GroupName = "Asia", Order = 27)]
        public string AsiaTradeDays { get; set; }

        [Display(Name = "AsiaLongEnabled", GroupName = "Asia", Order = 28)]
        public bool AsiaLongEnabled { get; set; }

        /// <summary>
        /// Start and End are ints in the same form as FlattenAllTime. The two properties are
        /// independent and nothing here requires Start to be below End, though every default keeps
        /// it below.
        /// </summary>
        [Display(Name = "AsiaLongStart", GroupName = "Asia", Order = 29)]
        public int AsiaLongStart { get; set; }

        [Display(Name = "AsiaLongEnd", GroupName = "Asia", Order = 30)]
        public int AsiaLongEnd { get; set; }

        /// <summary>
        /// Contracts per entry as an int. The defaults are 1, except in EarlyScalp and Orb, which
        /// use 2 on both sides.
        /// </summary>
        [Display(Name = "AsiaLongContracts", GroupName = "Asia", Order = 31)]
        public int AsiaLongContracts { get; set; }

        /// <summary>
        /// MaxLoss and MaxWin are doubles, and every default is positive, losses included. No value
        /// in this class is negative.
        /// </summary>
        [Display(Name = "AsiaLongMaxLoss", GroupName = "Asia", Order = 32)]
        public double AsiaLongMaxLoss { get; set; }

        [Display(Name = "AsiaLongMaxWin", GroupName = "Asia", Order = 33)]
        public double AsiaLongMaxWin { get; set; }

        [Display(Name = "AsiaLongBreakevenTrigger", GroupName = "Asia", Order = 34)]
        public double AsiaLongBreakevenTrigger { get; set; }

        [Display(Name = "AsiaLongBreakevenOffset", GroupName = "Asia", Order = 35)]
        public double AsiaLongBreakevenOffset { get; set; }

        [Display(Name = "AsiaLongAutoTrailStart", GroupName = "Asia", Order = 36)]
        public double AsiaLongAutoTrailStart { get; set; }

        [Display(Name = "AsiaLongAutoTrailGiveback", GroupName = "Asia", Order = 37)]
        public double AsiaLongAutoTrailGiveback { get; set; }

        [Display(Name = "AsiaShortEnabled", GroupName = "Asia", Order = 38)]
        public bool AsiaShortEnabled { get; set; }

        [Display(Name = "AsiaShortStart", GroupName = "Asia", Order = 39)]
        public int AsiaShortStart { get; set; }

        [Display(Name = "AsiaShortEnd", GroupName = "Asia", Order = 40)]
        public int AsiaShortEnd { get; set; }

        [Display(Name = "AsiaShortContracts", GroupName = "Asia", Order = 41)]
        public int AsiaShortContracts { get; set; }

        [Display(Name = "AsiaShortMaxLoss", GroupName = "Asia", Order = 42)]
        public double AsiaShortMaxLoss { get; set; }

        [Display(Name = "AsiaShortMaxWin", GroupName = "Asia", Order = 43)]
        public double AsiaShortMaxWin { get; set; }

        [Display(Name = "AsiaShortBreakevenTrigger", GroupName = "Asia", Order = 44)]
        public double AsiaShortBreakevenTrigger { get; set; }

        [Display(Name = "AsiaShortBreakevenOffset", GroupName = "Asia", Order = 45)]
        public double AsiaShortBreakevenOffset { get; set; }

        [Display(Name = "AsiaShortAutoTrailStart", GroupName = "Asia", Order = 46)]
        public double AsiaShortAutoTrailStart { get; set; }

        [Display(Name = "AsiaShortAutoTrailGiveback", GroupName = "Asia", Order = 47)]
        public double AsiaShortAutoTrailGiveback { get; set; }

        /// <summary>
        /// London group: Order 48 through 75. Each session block starts 28 above the previous one,
        /// so block k (counting Asia as 0) starts at 20 + 28k; London is 20 + 28 = 48.
        /// </summary>
        [Display(Name = "LondonEnabled", GroupName = "London", Order = 48)]
        public bool LondonEnabled { get; set; }

        [Display(Name = "LondonSeed", GroupName = "London", Order = 49)]
        public string LondonSeed { get; set; }

        [Display(Name = "LondonDailyProfitLimit", GroupName = "London", Order = 50)]
        public double LondonDailyProfitLimit { get; set; }

        [Display(Name = "LondonDailyLossLimit", GroupName = "London", Order = 51)]
        public double LondonDailyLossLimit { get; set; }

        [Display(Name = "LondonMinimumBarsToNextTrade", GroupName = "London", Order = 52)]
        public double LondonMinimumBarsToNextTrade { get; set; }

        [Display(Name = "LondonAllowSameDirection", GroupName = "London", Order = 53)]
        public bool LondonAllowSameDirection { get; set; }

        [Display(Name = "LondonBlockSameDirectionAfterProtectiveExit", GroupName = "London", Order = 54)]
        public bool LondonBlockSameDirectionAfterProtectiveExit { get; set; }

        [Display(Name = "LondonTradeDays", GroupName = "London", Order = 55)]
        public string LondonTradeDays { get; set; }

        [Display(Name = "LondonLongEnabled", GroupName = "London", Order = 56)]
        public bool LondonLongEnabled { get; set; }

        [Display(Name = "LondonLongStart", GroupName = "London", Order = 57)]
        public int LondonLongStart { get; set; }

        [Display(Name = "LondonLongEnd", GroupName = "London", Order = 58)]
        public int LondonLongEnd { get; set; }

        [Display(Name = "LondonLongContracts", GroupName = "London", Order = 59)]
        public int LondonLongContracts { get; set; }

        [Display(Name = "LondonLongMaxLoss", GroupName = "London", Order = 60)]
        public double LondonLongMaxLoss { get; set; }

        [Display(Name = "LondonLongMaxWin", GroupName = "London", Order = 61)]
        public double LondonLongMaxWin { get; set; }

        [Display(Name = "LondonLongBreakevenTrigger", GroupName = "London", Order = 62)]
        public double LondonLongBreakevenTrigger { get; set; }

        [Display(Name = "LondonLongBreakevenOffset", GroupName = "London", Order = 63)]
        public double LondonLongBreakevenOffset { get; set; }

        [Display(Name = "LondonLongAutoTrailStart", GroupName = "London", Order = 64)]
        public double LondonLongAutoTrailStart { get; set; }

        [Display(Name = "LondonLongAutoTrailGiveback", GroupName = "London", Order = 65)]
        public double LondonLongAutoTrailGiveback { get; set; }

        [Display(Name = "LondonShortEnabled", GroupName = "London", Order = 66)]
        public bool LondonShortEnabled { get; set; }

        [Display(Name = "LondonShortStart", GroupName = "London", Order = 67)]
        public int LondonShortStart { get; set; }

        [Display(Name = "LondonShortEnd", GroupName = "London", Order = 68)]
        public int LondonShortEnd { get; set; }

        [Display(Name = "LondonShortContracts", GroupName = "London", Order = 69)]
        public int LondonShortContracts { get; set; }

        [Display(Name = "LondonShortMaxLoss", GroupName = "London", Order = 70)]
        public double LondonShortMaxLoss { get; set; }

        [Display(Name = "LondonShortMaxWin", GroupName = "London", Order = 71)]
        public double LondonShortMaxWin { get; set; }

        [Display(Name = "LondonShortBreakevenTrigger", GroupName = "London", Order = 72)]
        public double LondonShortBreakevenTrigger { get; set; }

        [Display(Name = "LondonShortBreakevenOffset", GroupName = "London", Order = 73)]
        public double LondonShortBreakevenOffset { get; set; }

        [Display(Name = "LondonShortAutoTrailStart", GroupName = "London", Order = 74)]
        public double LondonShortAutoTrailStart { get; set; }

        [Display(Name = "LondonShortAutoTrailGiveback", GroupName = "London", Order = 75)]
        public double LondonShortAutoTrailGiveback { get; set; }

        /// <summary>
        /// PreMarket group: Order 76 through 103, which is 20 + 28 × 2 onward.
        /// </summary>
        [Display(Name = "PreMarketEnabled", GroupName = "PreMarket", Order = 76)]
        public bool PreMarketEnabled { get; set; }

        [Display(Name = "PreMarketSeed", GroupName = "PreMarket", Order = 77)]
        public string PreMarketSeed { get; set; }

        [Display(Name = "PreMarketDailyProfitLimit", GroupName = "PreMarket", Order = 78)]
        public double PreMarketDailyProfitLimit { get; set; }

        [Display(Name = "PreMarketDailyLossLimit", GroupName = "PreMarket", Order = 79)]
        public double PreMarketDailyLossLimit { get; set; }

        [Display(Name = "PreMarketMinimumBarsToNextTrade", GroupName = "PreMarket", Order = 80)]
        public double PreMarketMinimumBarsToNextTrade { get; set; }

        [Display(Name = "PreMarketAllowSameDirection", GroupName = "PreMarket", Order = 81)]
        public bool PreMarketAllowSameDirection { get; set; }

        [Display(Name = "PreMarketBlockSameDirectionAfterProtectiveExit", GroupName = "PreMarket", Order = 82)]
        public bool PreMarketBlockSameDirectionAfterProtectiveExit { get; set; }

        [Display(Name = "PreMarketTradeDays", GroupName = "PreMarket", Order = 83)]
        public string PreMarketTradeDays { get; set; }

        [Display(Name = "PreMarketLongEnabled", GroupName = "PreMarket", Order = 84)]
        public bool PreMarketLongEnabled { get; set; }

        [Display(Name = "PreMarketLongStart", GroupName = "PreMarket", Order = 85)]
        public int PreMarketLongStart { get; set; }

        [Display(Name = "PreMarketLongEnd", GroupName = "PreMarket", Order = 86)]
        public int PreMarketLongEnd { get; set; }

        [Display(Name = "PreMarketLongContracts", GroupName = "PreMarket", Order = 87)]
        public int PreMarketLongContracts { get; set; }

        [Display(Name = "PreMarketLongMaxLoss", GroupName = "PreMarket", Order = 88)]
        public double PreMarketLongMaxLoss { get; set; }

        [Display(Name = "PreMarketLongMaxWin", GroupName = "PreMarket", Order = 89)]
        public double PreMarketLongMaxWin { get; set; }

        [Display(Name = "PreMarketLongBreakevenTrigger", GroupName = "PreMarket", Order = 90)]
        public double PreMarketLongBreakevenTrigger { get; set; }

        [Display(Name = "PreMarketLongBreakevenOffset", GroupName = "PreMarket", Order = 91)]
        public double PreMarketLongBreakevenOffset { get; set; }

        [Display(Name = "PreMarketLongAutoTrailStart", GroupName = "PreMarket", Order = 92)]
        public double PreMarketLongAutoTrailStart { get; set; }

        [Display(Name = "PreMarketLongAutoTrailGiveback", GroupName = "PreMarket", Order = 93)]
        public double PreMarketLongAutoTrailGiveback { get; set; }

        [Display(Name = "PreMarketShortEnabled", GroupName = "PreMarket", Order = 94)]
        public bool PreMarketShortEnabled { get; set; }

        [Display(Name = "PreMarketShortStart", GroupName = "PreMarket", Order = 95)]
        public int PreMarketShortStart { get; set; }

        [Display(Name = "PreMarketShortEnd", GroupName = "PreMarket", Order = 96)]
        public int PreMarketShortEnd { get; set; }

        [Display(Name = "PreMarketShortContracts", GroupName = "PreMarket", Order = 97)]
        public int PreMarketShortContracts { get; set; }

        [Display(Name = "PreMarketShortMaxLoss", GroupName = "PreMarket", Order = 98)]
        public double PreMarketShortMaxLoss { get; set; }

        [Display(Name = "PreMarketShortMaxWin", GroupName = "PreMarket", Order = 99)]
        public double PreMarketShortMaxWin { get; set; }

        [Display(Name = "PreMarketShortBreakevenTrigger", GroupName = "PreMarket", Order = 100)]
        public double PreMarketShortBreakevenTrigger { get; set; }

        [Display(Name = "PreMarketShortBreakevenOffset", GroupName = "PreMarket", Order = 101)]
        public double PreMarketShortBreakevenOffset { get; set; }

        [Display(Name = "PreMarketShortAutoTrailStart", GroupName = "PreMarket", Order = 102)]
        public double PreMarketShortAutoTrailStart { get; set; }

        [Display(Name = "PreMarketShortAutoTrailGiveback", GroupName = "PreMarket", Order = 103)]
        public double PreMarketShortAutoTrailGiveback { get; set; }

        /// <summary>
        /// EarlyScalp group: Order 104 through 131, which is 20 + 28 × 3 onward.
        /// </summary>
        [Display(Name = "EarlyScalpEnabled", GroupName = "EarlyScalp", Order = 104)]
        public bool EarlyScalpEnabled { get; set; }

        [Display(Name = "EarlyScalpSeed", GroupName = "EarlyScalp", Order = 105)]
        public string EarlyScalpSeed { get; set; }

        [Display(Name = "EarlyScalpDailyProfitLimit", GroupName = "EarlyScalp", Order = 106)]
        public double EarlyScalpDailyProfitLimit { get; set; }

        [Display(Name = "EarlyScalpDailyLossLimit", GroupName = "EarlyScalp", Order = 107)]
        public double EarlyScalpDailyLossLimit { get; set; }

        [Display(Name = "EarlyScalpMinimumBarsToNextTrade", GroupName = "EarlyScalp", Order = 108)]
        public double EarlyScalpMinimumBarsToNextTrade { get; set; }

        [Display(Name = "EarlyScalpAllowSameDirection", GroupName = "EarlyScalp", Order = 109)]
        public bool EarlyScalpAllowSameDirection { get; set; }

        [Display(Name = "EarlyScalpBlockSameDirectionAfterProtectiveExit", GroupName = "EarlyScalp", Order = 110)]
        public bool EarlyScalpBlockSameDirectionAfterProtectiveExit { get; set; }

        [Display(Name = "EarlyScalpTradeDays", GroupName = "EarlyScalp", Order = 111)]
        public string EarlyScalpTradeDays { get; set; }

        [Display(Name = "EarlyScalpLongEnabled", GroupName = "EarlyScalp", Order = 112)]
        public bool EarlyScalpLongEnabled { get; set; }

        [Display(Name = "EarlyScalpLongStart", GroupName = "EarlyScalp", Order = 113)]
        public int EarlyScalpLongStart { get; set; }

        [Display(Name = "EarlyScalpLongEnd", GroupName = "EarlyScalp", Order = 114)]
        public int EarlyScalpLongEnd { get; set; }

        [Display(Name = "EarlyScalpLongContracts", GroupName = "EarlyScalp", Order = 115)]
        public int EarlyScalpLongContracts { get; set; }

        [Display(Name = "EarlyScalpLongMaxLoss", GroupName = "EarlyScalp", Order = 116)]
        public double EarlyScalpLongMaxLoss { get; set; }

        [Display(Name = "EarlyScalpLongMaxWin", GroupName = "EarlyScalp", Order = 117)]
        public double EarlyScalpLongMaxWin { get; set; }

        [Display(Name = "EarlyScalpLongBreakevenTrigger", GroupName = "EarlyScalp", Order = 118)]
        public double EarlyScalpLongBreakevenTrigger { get; set; }

        [Display(Name = "EarlyScalpLongBreakevenOffset", GroupName = "EarlyScalp", Order = 119)]
        public double EarlyScalpLongBreakevenOffset { get; set; }

        [Display(Name = "EarlyScalpLongAutoTrailStart", GroupName = "EarlyScalp", Order = 120)]
        public double EarlyScalpLongAutoTrailStart { get; set; }

        [Display(Name = "EarlyScalpLongAutoTrailGiveback", GroupName = "EarlyScalp", Order = 121)]
        public double EarlyScalpLongAutoTrailGiveback { get; set; }

        [Display(Name = "EarlyScalpShortEnabled", GroupName = "EarlyScalp", Order = 122)]
        public bool EarlyScalpShortEnabled { get; set; }

        [Display(Name = "EarlyScalpShortStart", GroupName = "EarlyScalp", Order = 123)]
        public int EarlyScalpShortStart { get; set; }

        [Display(Name = "EarlyScalpShortEnd", GroupName = "EarlyScalp", Order = 124)]
        public int EarlyScalpShortEnd { get; set; }

        [Display(Name = "EarlyScalpShortContracts", GroupName = "EarlyScalp", Order = 125)]
        public int EarlyScalpShortContracts { get; set; }

        [Display(Name = "EarlyScalpShortMaxLoss", GroupName = "EarlyScalp", Order = 126)]
        public double EarlyScalpShortMaxLoss { get; set; }

        [Display(Name = "EarlyScalpShortMaxWin", GroupName = "EarlyScalp", Order = 127)]
        public double EarlyScalpShortMaxWin { get; set; }

        [Display(Name = "EarlyScalpShortBreakevenTrigger", GroupName = "EarlyScalp", Order = 128)]
        public double EarlyScalpShortBreakevenTrigger { get; set; }

        [Display(Name = "EarlyScalpShortBreakevenOffset", GroupName = "EarlyScalp", Order = 129)]
        public double EarlyScalpShortBreakevenOffset { get; set; }

        [Display(Name = "EarlyScalpShortAutoTrailStart", GroupName = "EarlyScalp", Order = 130)]
        public double EarlyScalpShortAutoTrailStart { get; set; }

        [Display(Name = "EarlyScalpShortAutoTrailGiveback", GroupName = "EarlyScalp", Order = 131)]
        public double EarlyScalpShortAutoTrailGiveback { get; set; }

        /// <summary>
        /// Orb group: Order 132 through 159, which is 20 + 28 × 4 onward.
        /// </summary>
        [Display(Name = "OrbEnabled", GroupName = "Orb", Order = 132)]
        public bool OrbEnabled { get; set; }

        [Display(Name = "OrbSeed", GroupName = "Orb", Order = 133)]
        public string OrbSeed { get; set; }

        [Display(Name = "OrbDailyProfitLimit", GroupName = "Orb", Order = 134)]
        public double OrbDailyProfitLimit { get; set; }

        [Display(Name = "OrbDailyLossLimit", GroupName = "Orb", Order = 135)]
        public double OrbDailyLossLimit { get; set; }

        [Display(Name = "OrbMinimumBarsToNextTrade", GroupName = "Orb", Order = 136)]
        public double OrbMinimumBarsToNextTrade { get; set; }

        [Display(Name = "OrbAllowSameDirection", GroupName = "Orb", Order = 137)]
        public bool OrbAllowSameDirection { get; set; }

        [Display(Name = "OrbBlockSameDirectionAfterProtectiveExit", GroupName = "Orb", Order = 138)]
        public bool OrbBlockSameDirectionAfterProtectiveExit { get; set; }

        [Display(Name = "OrbTradeDays", GroupName = "Orb", Order = 139)]
        public string OrbTradeDays { get; set; }

        [Display(Name = "OrbLongEnabled", GroupName = "Orb", Order = 140)]
        public bool OrbLongEnabled { get; set; }

        [Display(Name = "OrbLongStart", GroupName = "Orb", Order = 141)]
        public int OrbLongStart { get; set; }

        [Display(Name = "OrbLongEnd", GroupName = "Orb", Order = 142)]
        public int OrbLongEnd { get; set; }

        [Display(Name = "OrbLongContracts", GroupName = "Orb", Order = 143)]
        public int OrbLongContracts { get; set; }

        [Display(Name = "OrbLongMaxLoss", GroupName = "Orb", Order = 144)]
        public double OrbLongMaxLoss { get; set; }

        [Display(Name = "OrbLongMaxWin", GroupName = "Orb", Order = 145)]
        public double OrbLongMaxWin { get; set; }

        [Display(Name = "OrbLongBreakevenTrigger", GroupName = "Orb", Order = 146)]
        public double OrbLongBreakevenTrigger { get; set; }

        [Display(Name = "OrbLongBreakevenOffset", GroupName = "Orb", Order = 147)]
        public double OrbLongBreakevenOffset { get; set; }

        [Display(Name = "OrbLongAutoTrailStart", GroupName = "Orb", Order = 148)]
        public double OrbLongAutoTrailStart { get; set; }

        [Display(Name = "OrbLongAutoTrailGiveback", GroupName = "Orb", Order = 149)]
        public double OrbLongAutoTrailGiveback { get; set; }

        [Display(Name = "OrbShortEnabled", GroupName = "Orb", Order = 150)]
        public bool OrbShortEnabled { get; set; }

        [Display(Name = "OrbShortStart", GroupName = "Orb", Order = 151)]
        public int OrbShortStart { get; set; }

        [Display(Name = "OrbShortEnd", GroupName = "Orb", Order = 152)]
        public int OrbShortEnd { get; set; }

        [Display(Name = "OrbShortContracts", GroupName = "Orb", Order = 153)]
        public int OrbShortContracts { get; set; }

        [Display(Name = "OrbShortMaxLoss", GroupName = "Orb", Order = 154)]
        public double OrbShortMaxLoss { get; set; }

        [Display(Name = "OrbShortMaxWin", GroupName = "Orb", Order = 155)]
        public double OrbShortMaxWin { get; set; }

        [Display(Name = "OrbShortBreakevenTrigger", GroupName = "Orb", Order = 156)]
        public double OrbShortBreakevenTrigger { get; set; }

        [Display(Name = "OrbShortBreakevenOffset", GroupName = "Orb", Order = 157)]
        public double OrbShortBreakevenOffset { get; set; }

        [Display(Name = "OrbShortAutoTrailStart", GroupName = "Orb", Order = 158)]
        public double OrbShortAutoTrailStart { get; set; }

        [Display(Name = "OrbShortAutoTrailGiveback", GroupName = "Orb", Order = 159)]
        public double OrbShortAutoTrailGiveback { get; set; }

        /// <summary>
        /// Midday group: Order 160 through 187, which is 20 + 28 × 5 onward.
        /// </summary>
        [Display(Name = "MiddayEnabled", GroupName = "Midday", Order = 160)]
        public bool MiddayEnabled { get; set; }

        [Display(Name = "MiddaySeed", GroupName = "Midday", Order = 161)]
        public string MiddaySeed { get; set; }

        [Display(Name = "MiddayDailyProfitLimit", GroupName = "Midday", Order = 162)]
        public double MiddayDailyProfitLimit { get; set; }

        [Display(Name = "MiddayDailyLossLimit", GroupName = "Midday", Order = 163)]
        public double MiddayDailyLossLimit { get; set; }

        [Display(Name = "MiddayMinimumBarsToNextTrade", GroupName = "Midday", Order = 164)]
        public double MiddayMinimumBarsToNextTrade { get; set; }

        [Display(Name = "MiddayAllowSameDirection", GroupName = "Midday", Order = 165)]
        public bool MiddayAllowSameDirection { get; set; }

        [Display(Name = "MiddayBlockSameDirectionAfterProtectiveExit", GroupName = "Midday", Order = 166)]
        public bool MiddayBlockSameDirectionAfterProtectiveExit { get; set; }

        [Display(Name = "MiddayTradeDays", GroupName = "Midday", Order = 167)]
        public string MiddayTradeDays { get; set; }

        [Display(Name = "MiddayLongEnabled", GroupName = "Midday", Order = 168)]
        public bool MiddayLongEnabled { get; set; }

        [Display(Name = "MiddayLongStart", GroupName = "Midday", Order = 169)]
        public int MiddayLongStart { get; set; }

        [Display(Name = "MiddayLongEnd", GroupName = "Midday", Order = 170)]
        public int MiddayLongEnd { get; set; }

        [Display(Name = "MiddayLongContracts", GroupName = "Midday", Order = 171)]
        public int MiddayLongContracts { get; set; }

        [Display(Name = "MiddayLongMaxLoss", GroupName = "Midday", Order = 172)]
        public double MiddayLongMaxLoss { get; set; }

        [Display(Name = "MiddayLongMaxWin", GroupName = "Midday", Order = 173)]
        public double MiddayLongMaxWin { get; set; }

        [Display(Name = "MiddayLongBreakevenTrigger", GroupName = "Midday", Order = 174)]
        public double MiddayLongBreakevenTrigger { get; set; }

        [Display(Name = "MiddayLongBreakevenOffset", GroupName = "Midday", Order = 175)]
        public double MiddayLongBreakevenOffset { get; set; }

        [Display(Name = "MiddayLongAutoTrailStart", GroupName = "Midday", Order = 176)]
        public double MiddayLongAutoTrailStart { get; set; }

        [Display(Name = "MiddayLongAutoTrailGiveback", GroupName = "Midday", Order = 177)]
        public double MiddayLongAutoTrailGiveback { get; set; }

        [Display(Name = "MiddayShortEnabled", GroupName = "Midday", Order = 178)]
        public bool MiddayShortEnabled { get; set; }

        [Display(Name = "MiddayShortStart", GroupName = "Midday", Order = 179)]
        public int MiddayShortStart { get; set; }

        [Display(Name = "MiddayShortEnd", GroupName = "Midday", Order = 180)]
        public int MiddayShortEnd { get; set; }

        [Display(Name = "MiddayShortContracts", GroupName = "Midday", Order = 181)]
        public int MiddayShortContracts { get; set; }

        [Display(Name = "MiddayShortMaxLoss", GroupName = "Midday", Order = 182)]
        public double MiddayShortMaxLoss { get; set; }

        [Display(Name = "MiddayShortMaxWin", GroupName = "Midday", Order = 183)]
        public double MiddayShortMaxWin { get; set; }

        [Display(Name = "MiddayShortBreakevenTrigger", GroupName = "Midday", Order = 184)]
        public double MiddayShortBreakevenTrigger { get; set; }

        [Display(Name = "MiddayShortBreakevenOffset", GroupName = "Midday", Order = 185)]
        public double MiddayShortBreakevenOffset { get; set; }

        [Display(Name = "MiddayShortAutoTrailStart", GroupName = "Midday", Order = 186)]
        public double MiddayShortAutoTrailStart { get; set; }

        [Display(Name = "MiddayShortAutoTrailGiveback", GroupName = "Midday", Order = 187)]
        public double MiddayShortAutoTrailGiveback { get; set; }

        /// <summary>
        /// Afternoon group: Order 188 through 215, which is 20 + 28 × 6 onward.
        /// </summary>
        [Display(Name = "AfternoonEnabled", GroupName = "Afternoon", Order = 188)]
        public bool AfternoonEnabled { get; set; }

        [Display(Name = "AfternoonSeed", GroupName = "Afternoon", Order = 189)]
        public string AfternoonSeed { get; set; }

        [Display(Name = "AfternoonDailyProfitLimit", GroupName = "Afternoon", Order = 190)]
        public double AfternoonDailyProfitLimit { get; set; }

        [Display(Name = "AfternoonDailyLossLimit", GroupName = "Afternoon", Order = 191)]
        public double AfternoonDailyLossLimit { get; set; }

        [Display(Name = "AfternoonMinimumBarsToNextTrade", GroupName = "Afternoon", Order = 192)]
        public double AfternoonMinimumBarsToNextTrade { get; set; }

        [Display(Name = "AfternoonAllowSameDirection", GroupName = "Afternoon", Order = 193)]
        public bool AfternoonAllowSameDirection { get; set; }

        [Display(Name = "AfternoonBlockSameDirectionAfterProtectiveExit", GroupName = "Afternoon", Order = 194)]
        public bool AfternoonBlockSameDirectionAfterProtectiveExit { get; set; }

        [Display(Name = "AfternoonTradeDays", GroupName = "Afternoon", Order = 195)]
        public string AfternoonTradeDays { get; set; }

        [Display(Name = "AfternoonLongEnabled", GroupName = "Afternoon", Order = 196)]
        public bool AfternoonLongEnabled { get; set; }

        [Display(Name = "AfternoonLongStart", GroupName = "Afternoon", Order = 197)]
        public int AfternoonLongStart { get; set; }

        [Display(Name = "AfternoonLongEnd", GroupName = "Afternoon", Order = 198)]
        public int AfternoonLongEnd { get; set; }

        [Display(Name = "AfternoonLongContracts", GroupName = "Afternoon", Order = 199)]
        public int AfternoonLongContracts { get; set; }

        [Display(Name = "AfternoonLongMaxLoss", GroupName = "Afternoon", Order = 200)]
        public double AfternoonLongMaxLoss { get; set; }

        [Display(Name = "AfternoonLongMaxWin", GroupName = "Afternoon", Order = 201)]
        public double AfternoonLongMaxWin { get; set; }

        [Display(Name = "AfternoonLongBreakevenTrigger", GroupName = "Afternoon", Order = 202)]
        public double AfternoonLongBreakevenTrigger { get; set; }

        [Display(Name = "AfternoonLongBreakevenOffset", GroupName = "Afternoon", Order = 203)]
        public double AfternoonLongBreakevenOffset { get; set; }

        [Display(Name = "AfternoonLongAutoTrailStart", GroupName = "Afternoon", Order = 204)]
        public double AfternoonLongAutoTrailStart { get; set; }

        [Display(Name = "AfternoonLongAutoTrailGiveback", GroupName = "Afternoon", Order = 205)]
        public double AfternoonLongAutoTrailGiveback { get; set; }

        [Display(Name = "AfternoonShortEnabled", GroupName = "Afternoon", Order = 206)]
        public bool AfternoonShortEnabled { get; set; }

        [Display(Name = "AfternoonShortStart", GroupName = "Afternoon", Order = 207)]
        public int AfternoonShortStart { get; set; }

        [Display(Name = "AfternoonShortEnd", GroupName = "Afternoon", Order = 208)]
        public int AfternoonShortEnd { get; set; }

        [Display(Name = "AfternoonShortContracts", GroupName = "Afternoon", Order = 209)]
        public int AfternoonShortContracts { get; set; }

        [Display(Name = "AfternoonShortMaxLoss", GroupName = "Afternoon", Order = 210)]
        public double AfternoonShortMaxLoss { get; set; }

        [Display(Name = "AfternoonShortMaxWin", GroupName = "Afternoon", Order = 211)]
        public double AfternoonShortMaxWin { get; set; }

        [Display(Name = "AfternoonShortBreakevenTrigger", GroupName = "Afternoon", Order = 212)]
        public double AfternoonShortBreakevenTrigger { get; set; }

        [Display(Name = "AfternoonShortBreakevenOffset", GroupName = "Afternoon", Order = 213)]
        public double AfternoonShortBreakevenOffset { get; set; }

        [Display(Name = "AfternoonShortAutoTrailStart", GroupName = "Afternoon", Order = 214)]
        public double AfternoonShortAutoTrailStart { get; set; }

        [Display(Name = "AfternoonShortAutoTrailGiveback", GroupName = "Afternoon", Order = 215)]
        public double AfternoonShortAutoTrailGiveback { get; set; }

        /// <summary>
        /// PowerHour group: Order 216 through 243, the last session block at 20 + 28 × 7. The next
        /// Order value, 244, returns to the Global settings group.
        /// </summary>
        [Display(Name = "PowerHourEnabled", GroupName = "PowerHour", Order = 216)]
        public bool PowerHourEnabled { get; set; }

        [Display(Name = "PowerHourSeed", GroupName = "PowerHour", Order = 217)]
        public string PowerHourSeed { get; set; }

        [Display(Name = "PowerHourDailyProfitLimit", GroupName = "PowerHour", Order = 218)]
        public double PowerHourDailyProfitLimit { get; set; }

        [Display(Name = "PowerHourDailyLossLimit", GroupName = "PowerHour", Order = 219)]
        public double PowerHourDailyLossLimit { get; set; }

        [Display(Name = "PowerHourMinimumBarsToNextTrade", GroupName = "PowerHour", Order = 220)]
        public double PowerHourMinimumBarsToNextTrade { get; set; }

        [Display(Name = "PowerHourAllowSameDirection", GroupName = "PowerHour", Order = 221)]
        public bool PowerHourAllowSameDirection { get; set; }

        [Display(Name = "PowerHourBlockSameDirectionAfterProtectiveExit", GroupName = "PowerHour", Order = 222)]
        public bool PowerHourBlockSameDirectionAfterProtectiveExit { get; set; }

        [Display(Name = "PowerHourTradeDays", GroupName = "PowerHour", Order = 223)]
        public string PowerHourTradeDays { get; set; }

        [Display(Name = "PowerHourLongEnabled", GroupName = "PowerHour", Order = 224)]
        public bool PowerHourLongEnabled { get; set; }

        [Display(Name = "PowerHourLongStart", GroupName = "PowerHour", Order = 225)]
        public int PowerHourLongStart { get; set; }

        [Display(Name = "PowerHourLongEnd", GroupName = "PowerHour", Order = 226)]
        public int PowerHourLongEnd { get; set; }

        [Display(Name = "PowerHourLongContracts", GroupName = "PowerHour", Order = 227)]
        public int PowerHourLongContracts { get; set; }

        [Display(Name = "PowerHourLongMaxLoss", GroupName = "PowerHour", Order = 228)]
        public double PowerHourLongMaxLoss { get; set; }

        [Display(Name = "PowerHourLongMaxWin", GroupName = "PowerHour", Order = 229)]
        public double PowerHourLongMaxWin { get; set; }

        [Display(Name = "PowerHourLongBreakevenTrigger", GroupName = "PowerHour", Order = 230)]
        public double PowerHourLongBreakevenTrigger { get; set; }

        [Display(Name = "PowerHourLongBreakevenOffset", GroupName = "PowerHour", Order = 231)]
        public double PowerHourLongBreakevenOffset { get; set; }

        [Display(Name = "PowerHourLongAutoTrailStart", GroupName = "PowerHour", Order = 232)]
        public double PowerHourLongAutoTrailStart { get; set; }

        [Display(Name = "PowerHourLongAutoTrailGiveback", GroupName = "PowerHour", Order = 233)]
        public double PowerHourLongAutoTrailGiveback { get; set; }

        [Display(Name = "PowerHourShortEnabled", GroupName = "PowerHour", Order = 234)]
        public bool PowerHourShortEnabled { get; set; }

        [Display(Name = "PowerHourShortStart", GroupName = "PowerHour", Order = 235)]
        public int PowerHourShortStart { get; set; }

        [Display(Name = "PowerHourShortEnd", GroupName = "PowerHour", Order = 236)]
        public int PowerHourShortEnd { get; set; }

        [Display(Name = "PowerHourShortContracts", GroupName = "PowerHour", Order = 237)]
        public int PowerHourShortContracts { get; set; }

        [Display(Name = "PowerHourShortMaxLoss", GroupName = "PowerHour", Order = 238)]
        public double PowerHourShortMaxLoss { get; set; }

        [Display(Name = "PowerHourShortMaxWin", GroupName = "PowerHour", Order = 239)]
        public double PowerHourShortMaxWin { get; set; }

        [Display(Name = "PowerHourShortBreakevenTrigger", GroupName = "PowerHour", Order = 240)]
        public double PowerHourShortBreakevenTrigger { get; set; }

        [Display(Name = "PowerHourShortBreakevenOffset", GroupName = "PowerHour", Order = 241)]
        public double PowerHourShortBreakevenOffset { get; set; }

        [Display(Name = "PowerHourShortAutoTrailStart", GroupName = "PowerHour", Order = 242)]
        public double PowerHourShortAutoTrailStart { get; set; }

        [Display(Name = "PowerHourShortAutoTrailGiveback", GroupName = "PowerHour", Order = 243)]
        public double PowerHourShortAutoTrailGiveback { get; set; }

        /// <summary>
        /// EntryMode belongs to Global settings by GroupName but is declared after the session
        /// blocks with Order 244. Sorting by Order therefore places it after the twenty global
        /// settings at 0 through 19. A session block inserted before it would need Order values
        /// that do not collide with 244 through 246.
        /// </summary>
        [Display(Name = "EntryMode", GroupName = "Global settings", Order = 244)]
        public string EntryMode { get; set; }

        /// <summary>
        /// StartFilter is a string, not a DateTime, so its format is whatever text is entered;
        /// ReadSettings forwards it without conversion.
        /// </summary>
        [Display(Name = "StartFilter", GroupName = "Global settings", Order = 245)]
        public string StartFilter { get; set; }

        /// <summary>
        /// EndFilter closes the declarations at Order 246, the highest value in use. A property
        /// added after it would take 247 onward, and it needs a constructor default and a
        /// ReadSettings entry like every property above.
        /// </summary>
        [Display(Name = "EndFilter", GroupName = "Global settings", Order = 246)]
        public string EndFilter { get; set; }
    }
}
