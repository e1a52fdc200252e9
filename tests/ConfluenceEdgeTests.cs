/*
 * Replays GBConfluenceEdge over candles built by Trend. It checks the long entry, ATR stop and
 * target, exits, entry filters, blackout parsing and daily loss limits. Trend repeats the legs
 * (10, up, 20) and (5, -0.75, -20) per cycle, starting five hours before Replay.Open, then appends
 * the given legs.
 */
using ATAS.DataFeedsCore;
using ATAS.Indicators;
using Xunit;

namespace Fenrero.Atas.Tests;

public class ConfluenceEdgeTests
{
	private static List<IndicatorCandle> Trend(int cycles, double up, params (int, double, double)[] after) =>
		Replay.Legs(Replay.Open.AddHours(-5), [.. Enumerable.Range(0, cycles).SelectMany(_ => new[] { (10, up, 20.0), (5, -0.75, -20.0) }), .. after]);

	[Theory]
	[InlineData(-1.5, "STOP")]
	[InlineData(1.5, "TARGET")]
	[InlineData(0, "TIME_STOP")]
	public void PullbackInAFiveMinuteUptrendEntersLongWithAtrStopAndTarget(double step, string exit)
	{
		// The last leg's step picks the exit: falling hits the stop, rising hits the target, and
		// flat leaves only the time stop.
		var candles = Trend(20, 1, (3, -0.75, 20), (12, step, 20 * step));
		var strategy = Replay.Create<GBConfluenceEdge>();
		var (log, index) = Replay.Entry(strategy, candles, 280, whole: true);
		var closed = Replay.Bars(candles.Take(index));
		var atr = ZenvoTra.M.Ind(closed, 14, 14, 14).Atr[^1];
		Assert.Equal(OrderDirections.Buy, strategy.Fills()[0].Direction);
		// The stop distance is 1.2 ATR capped at 200 / 50 = 4 points, so ATR 5 gives 4. The target
		// is not capped.
		Assert.Equal(closed[^1].Close - Math.Min(1.2 * atr, 200.0 / 50), Replay.Logged(log, "stop"), 6);
		Assert.Equal(closed[^1].Close + 1.2 * atr, Replay.Logged(log, "target"), 6);
		Assert.Equal(exit, Replay.Exits(log)[0]);
	}

	/// <summary>
	/// The base setup enters. A negative-delta pullback gives no entry, even with
	/// RequireDivergenceOrSweep off, unless ConfluenceThreshold is also 40 (70 still blocks). Fewer
	/// cycles or a weaker rise give none. A blackout window blocks entry unless
	/// EnableEconomicBlackout is false.
	/// </summary>
	[Theory]
	[InlineData(20, 1, 20, "", 1)]
	[InlineData(20, 1, -20, "RequireDivergenceOrSweep=false", 0)]
	[InlineData(20, 1, -20, "", 0)]
	[InlineData(20, 1, -20, "RequireDivergenceOrSweep=false;ConfluenceThreshold=40", 1)]
	[InlineData(20, 1, -20, "RequireDivergenceOrSweep=false;ConfluenceThreshold=70", 0)]
	[InlineData(17, 1, 20, "", 0)]
	[InlineData(20, 0.25, 20, "", 0)]
	[InlineData(20, 1, 20, "BlackoutWindowsUtc=2026-03-02T14:00Z/2026-03-02T15:00Z", 0)]
	[InlineData(20, 1, 20, "BlackoutWindowsUtc=2026-03-02T14:00Z/2026-03-02T15:00Z;EnableEconomicBlackout=false", 1)]
	public void EntryNeedsTheHigherTimeframeTrendAConfluenceScoreAndNoBlackout(int cycles, double up, double delta, string settings, int entries)
	{
		var strategy = Replay.Create<GBConfluenceEdge>().With(settings);
		var log = Replay.Run(strategy, Trend(cycles, up, (3, -0.75, delta), (12, 0, 0)), 280);
		Assert.Equal(entries, strategy.Fills().Count(order => order.Direction == OrderDirections.Buy));
	}

	[Fact]
	public void AnInvalidBlackoutWindowIsAnErrorThatNamesIt()
	{
		var strategy = Replay.Create<GBConfluenceEdge>().With("BlackoutWindowsUtc=2026-03-02T14:00Z/soon");
		var error = Assert.Throws<ArgumentException>(() => Replay.Run(strategy, Trend(20, 1, (3, -0.75, 20)), 280));
		Assert.Contains("2026-03-02T14:00Z/soon", error.Message);
	}

	[Theory]
	[InlineData("", 2)]
	[InlineData("MaxLossesPerDay=1", 1)]
	[InlineData("MaxDrawdownDollars=50", 1)]
	public void LossesOfTheDayStopNewEntries(string settings, int entries)
	{
		// The (6, -1.5, -20) leg after the first entry makes a loss, confirmed by ClosedPnL < 0.
		// Either limit then keeps the later pullback from entering.
		var candles = Trend(20, 1, [(3, -0.75, 20), (6, -1.5, -20), .. Enumerable.Range(0, 4).SelectMany(_ => new[] { (10, 1, 20.0), (5, -0.75, -20.0) }), (12, -0.75, 20), (12, 0, 0)]);
		var strategy = Replay.Create<GBConfluenceEdge>().With(settings);
		Replay.Run(strategy, candles, 280);
		Assert.True(strategy.ClosedPnL < 0);
		Assert.Equal(entries, strategy.Fills().Count(order => order.Direction == OrderDirections.Buy));
	}
}
