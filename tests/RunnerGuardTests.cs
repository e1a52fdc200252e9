/*
 * Replays GBRunnerGuard on scripted legs and checks entries, stop distances and exits against
 * values the test recomputes from the same candles. Trade runs a strategy up to its first order.
 * It returns the log, the entry index, the last close before entry, the number logged after "stop"
 * and the Indicators value built from the bars before entry. The stop and exit expectations are
 * built from these.
 */
using System.Text.RegularExpressions;
using ATAS.DataFeedsCore;
using ATAS.Indicators;
using Xunit;

namespace Fenrero.Atas.Tests;

public class RunnerGuardTests
{
	/// <summary>
	/// d mirrors the path. With d = 1 it gives a slow fall with selling delta, a sharp rally with
	/// strong buying delta, a weaker rise and a pullback; d = -1 gives the same in reverse.
	/// </summary>
	private static List<IndicatorCandle> Setup(int d) =>
		Replay.Legs(Replay.Open, (60, -0.5 * d, -5 * d), (15, 3 * d, 60 * d), (20, 2 * d, 20 * d), (20, -3 * d, -20 * d));

	/// <summary>
	/// Turns off the retention, failsafe, step trail, profit lock, structure and governor stop
	/// features so one test case can switch on just one of them.
	/// </summary>
	private const string Isolated = "UseMfeProfitRetention=false;UseMfeRetentionFailsafe=false;UsePercentStepTrail=false;" +
		"EnableRunnerProfitLock=false;UseStructureTightening=false;UseStopChangeGovernor=false;";

	private sealed record Traded(GBRunnerGuard Strategy, string Log, int Index, double Close, double Stop, ZenvoTra.Indicators Ind);

	private static Traded Trade(List<IndicatorCandle> candles, string settings = "", string code = "ES", decimal balance = 100000, int history = 0, bool whole = false)
	{
		var strategy = Replay.Create<GBRunnerGuard>(code: code).With(settings);
		strategy.Portfolio!.Balance = balance;
		var (log, index) = Replay.Entry(strategy, candles, history, whole);
		// Only bars before the entry index are converted, so Close and Ind come from the bars that
		// closed before entry.
		var closed = Replay.Bars(candles.Take(index));
		return new(strategy, log, index, closed[^1].Close, Replay.Logged(log, "stop"), ZenvoTra.M.Ind(closed, 14, 8));
	}

	[Theory]
	[InlineData(1)]
	[InlineData(-1)]
	public void SetupEntersAndTheRunnerTrailExitsInProfit(int d)
	{
		var strategy = Replay.Create<GBRunnerGuard>();
		var log = Replay.Run(strategy, Setup(d));
		var fills = strategy.Fills();
		Assert.Equal(d > 0 ? OrderDirections.Buy : OrderDirections.Sell, fills[0].Direction);
		Assert.Contains("Replay exit | STOP", log);
		Assert.Equal(fills[0].Direction == OrderDirections.Buy ? OrderDirections.Sell : OrderDirections.Buy, fills[1].Direction);
		// d times the move from entry fill to exit fill is positive in both directions, so each
		// trade ends in profit.
		Assert.True(d * (fills[1].FillPrice - fills[0].FillPrice) > 0);
	}

	[Fact]
	public void StopDistanceFollowsAtrInverseRiskAndContext()
	{
		var candles = Setup(1);
		var ind = Trade(candles).Ind;
		var atr = ind.Atr[^1];
		double Distance(string settings, string code = "ES", decimal balance = 100000)
		{
			var entry = Trade(candles, settings, code, balance);
			return entry.Close - entry.Stop;
		}
		// Expected ATR multiple for a risk budget: 3 while 0.45 × ATR / budget is at most 0.25,
		// 0.6 from 1 upward, and linear in between. A ratio of 0.625 gives 3 - 0.5 × 2.4 = 1.8.
		double Inverse(double budget)
		{
			var ratio = 0.45 * atr / budget;
			return atr * (ratio <= 0.25 ? 3 : ratio >= 1 ? 0.6 : 3 + (ratio - 0.25) / 0.75 * (0.6 - 3));
		}
		Assert.Equal(2 * atr, Distance("UseInverseAtrRisk=false;UseContextRiskScaling=false;AtrMultiplier=2"), 6);
		Assert.Equal(Inverse(1), Distance("UseContextRiskScaling=false"), 6);
		Assert.Equal(Inverse(2), Distance("UseContextRiskScaling=false", "MNQ"), 6);
		// A very large balance and a very small one pin the multiple at its bounds of 3 and 0.6.
		Assert.Equal(3 * atr, Distance("UseContextRiskScaling=false", balance: 10_000_000), 6);
		Assert.Equal(0.6 * atr, Distance("UseContextRiskScaling=false", balance: 1000), 6);
		// The last Atr value over the average of its last 50 values; the assertion below clamps
		// this to 0.8..1.3.
		var volatility = atr / ind.Atr.TakeLast(50).Average();
		Assert.Equal(Inverse(1) * Math.Clamp(volatility, 0.8, 1.3), Distance("UseTrendRiskFactor=false;UseOrderFlowRiskFactor=false"), 6);
		Assert.Equal(Inverse(1) * 0.8, Distance("UseVolatilityRiskFactor=false;UseOrderFlowRiskFactor=false"), 6);
		Assert.Equal(Inverse(1) * 1.3, Distance("UseVolatilityRiskFactor=false;UseTrendRiskFactor=false"), 6);
		// With all three context factors on, their product is clamped as a whole rather than
		// factor by factor.
		Assert.Equal(Inverse(1) * Math.Clamp(volatility * 0.8 * 1.3, 0.8, 1.3), Distance(""), 6);
		// The 600 rising bars load as history, and the test expects a multiple of 4 raised by the
		// trend factor of 1.3.
		var rising = Replay.Legs(Replay.Open.AddHours(-10), [(600, 0.5, 0), (60, -0.5, 0), (15, 3, 60), (20, 2, 20)]);
		var trend = Trade(rising, "UseInverseAtrRisk=false;UseVolatilityRiskFactor=false;UseOrderFlowRiskFactor=false", history: 600);
		Assert.Equal(4 * 1.3 * trend.Ind.Atr[^1], trend.Close - trend.Stop, 6);
	}

	[Theory]
	[InlineData("setup", "ScoreThreshold=4", 0)]
	[InlineData("setup", "UseOrderFlow=false", 0)]
	[InlineData("setup", "UseHighConfidenceSizing=true;ScoreThreshold=0", 1, 2)]
	[InlineData("setup", "MinCvdTrendZ=-9", 0)]
	[InlineData("setup", "UseNormalizedCvdFilter=false;MinCvdTrendZ=9", 0)]
	[InlineData("setup", "UseTimeOfDayEntryFilter=true", 1)]
	[InlineData("setup", "UseTimeOfDayEntryFilter=true;EntryStartTimeCt=1000", 0)]
	[InlineData("setup", "UseTimeOfDayEntryFilter=true;EntryTradeDaysCt=3456", 0)]
	[InlineData("setup", "UseDailyDrawdownLockout=true;MaxDailyDrawdownPercent=0", 0)]
	[InlineData("loss", "", 1)]
	[InlineData("loss", "UsePostLossQualityEscalation=false", 2)]
	[InlineData("loss", "UsePostLossQualityEscalation=false;SameDirectionLossCooldownMinutes=60", 1)]
	[InlineData("loss", "UsePostLossQualityEscalation=false;FailuresBeforeDirectionLock=1", 1)]
	public void EntryFiltersAndGovernors(string scenario, string settings, int entries, int quantity = 1)
	{
		// The loss path rallies briefly and drops to lose the first trade. It then drifts and
		// rallies again to give a second setup.
		var candles = scenario == "setup" ? Setup(1) :
			Replay.Legs(Replay.Open, (60, -0.5, -5), (4, 3, 60), (6, -3, -5), (14, -0.5, -5), (15, 3, 60), (10, 2, 20));
		var strategy = Replay.Create<GBRunnerGuard>().With(settings);
		var log = Replay.Run(strategy, candles);
		Assert.Equal(entries, Regex.Matches(log, "GBRunnerGuard long").Count);
		// DefaultIfEmpty(1) lets a run with no fills match the default quantity of 1.
		Assert.Equal(quantity, strategy.Fills().Select(order => order.QuantityToFill).DefaultIfEmpty(1).Max());
	}

	[Fact]
	public void PersistentCvdBiasHoldsBackAnEntryAgainstIt()
	{
		var candles = Replay.Legs(Replay.Open, (40, -0.5, -5), (8, -0.5, -40), (15, 3, 60), (20, 2, 5));
		var free = Replay.Create<GBRunnerGuard>().With("UsePersistentCvdBias=false");
		var held = Replay.Create<GBRunnerGuard>();
		Replay.Run(free, candles);
		Replay.Run(held, candles);
		// The candles keep rising after the free run's entry, so holding back the entry shows as a
		// higher first fill.
		Assert.True(held.Fills()[0].FillPrice > free.Fills()[0].FillPrice);
	}

	[Theory]
	[InlineData(Isolated, "best", -1.5 * 0.75)]
	[InlineData(Isolated + "MatureEmaTightenFactor=1", "best", -1.5)]
	[InlineData(Isolated + "ExtendedRunnerMfeAtr=100", "best", -2)]
	[InlineData(Isolated + "UseAtrTrail=false;EnableRunnerProfitLock=true", "entry", 0.1)]
	[InlineData(Isolated + "UseAtrTrail=false;UseMfeProfitRetention=true", "entry", 0, 0.725)]
	[InlineData(Isolated + "UseMfeProfitRetention=true", "best", -1.5 * 0.75 * 0.5)]
	[InlineData(Isolated + "UseMfeProfitRetention=true;UseMfeLockTrailCap=true;MfeLockTrailAtr=0.25", "best", -0.25)]
	[InlineData(Isolated + "UseAtrTrail=false;UseStructureTightening=true", "structure", 0)]
	[InlineData(Isolated + "UseAtrTrail=false;UsePercentStepTrail=true;UseAtrPercentAdaptiveStep=false;TrailStepPercent=0.05", "step", 0, 0.05)]
	[InlineData(Isolated + "UseAtrTrail=false;UsePercentStepTrail=true;MinAdaptiveTrailStepPercent=0.05", "step", 0, 0.05)]
	[InlineData(Isolated + "UseStopChangeGovernor=true;StopMinImprovementTicks=1000", "initial", 0)]
	[InlineData(Isolated + "UseStopChangeGovernor=true;StopMinUpdateMilliseconds=3600000", "first", -2)]
	public void RunnerRetentionStepTrailAndGovernorSetTheExit(string settings, string anchor, double atrs, double share = 0)
	{
		var candles = Replay.Legs(Replay.Open, (60, -0.5, -5), (4, 3, 60), (6, 2, 20), (80, -0.25, 0));
		var trade = Trade(candles, settings, whole: true);
		var fills = trade.Strategy.Fills();
		double entry = (double)fills[0].FillPrice, atr = trade.Ind.Atr[^1];
		// Closes from the entry bar onward; best is the highest of them.
		var held = candles.Skip(trade.Index).Select(c => (double)c.Close).ToList();
		var best = held.Max();
		// Step size as a percent of entry. Entry 5000 with share 0.05 gives 2.5, so a best close
		// 12 points above entry raises the stop by floor(12 / 2.5) × 2.5 = 10.
		var step = entry * share / 100;
		// best adds atrs ATRs to the best close, and structure takes the highest three-bar low
		// seen during the trade less two ticks. initial rounds the entry stop distance up to whole
		// ticks, and first starts from the first close at least 0.67 ATR in profit. The default
		// adds share of the best excursion to entry plus atrs ATRs.
		var expected = anchor switch
		{
			"best" => best + atrs * atr,
			"structure" => Enumerable.Range(trade.Index + 1, held.Count - 1).Max(k => candles.Skip(k - 3).Take(3).Min(c => (double)c.Low)) - 0.5,
			"initial" => entry - Math.Ceiling((trade.Close - trade.Stop) / 0.25) * 0.25,
			"first" => held.First(close => close - entry >= 0.67 * atr) + atrs * atr,
			"step" => entry - (trade.Close - trade.Stop) + Math.Floor((best - entry) / step) * step,
			_ => entry + atrs * atr + share * (best - entry)
		};
		Assert.Contains("Replay exit | STOP", trade.Log);
		// The exit fill may land up to 2.5 ticks below the expected stop or half a tick above it.
		Assert.InRange((double)fills[1].FillPrice, expected - 0.625, expected + 0.125);
	}

	[Theory]
	[InlineData("dip", "UseEmaSoftExit=true", "EMA_SOFT_EXIT")]
	[InlineData("dip", "UseEmaSoftExit=true;EmaExitWindowMinutes=1", null)]
	[InlineData("dip", "UseEmaSoftExit=true;MinBarsBeforeSoftExit=30", null)]
	[InlineData("wiggle", Isolated + "UseAtrTrail=false;UseEmaSoftExit=true", null)]
	[InlineData("gap", "", "MFE_RETENTION_FAILSAFE")]
	[InlineData("gap", "UseMfeRetentionFailsafe=false", "STOP")]
	public void SoftExitAndFailsafeCloseTheTrade(string path, string settings, string? reason)
	{
		var legs = new Dictionary<string, (int, double, double)[]>
		{
			["dip"] = [(1, 0, 0), (3, -1.5, 0), (10, 0, 0)],
			["wiggle"] = [(1, 0, 0), (1, -4.5, 0), (1, 6, 0), (1, -6, 0), (10, 2, 0)],
			["gap"] = [(6, 2, 20), (1, -8, 0), (10, 0, 0)]
		};
		var candles = Replay.Legs(Replay.Open, [(60, -0.5, -5), (4, 3, 60), .. legs[path]]);
		// A wide fixed stop of 6 ATRs with no step trail leaves the exit to the soft-exit and
		// failsafe settings under test.
		var log = Replay.Run(Replay.Create<GBRunnerGuard>().With("UseInverseAtrRisk=false;UseContextRiskScaling=false;AtrMultiplier=6;UsePercentStepTrail=false;" + settings), candles);
		Assert.Contains("GBRunnerGuard long", log);
		// A null reason expects no exit in the log, since FirstOrDefault then returns null.
		Assert.Equal(reason, Replay.Exits(log).FirstOrDefault());
	}
}
