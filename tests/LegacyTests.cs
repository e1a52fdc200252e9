/*
 * Replays the grid, builder, market-maker and Tenkan profiles over Swing, four legs from
 * Replay.Open. It checks their entry rules, ATR stops and targets, limit quoting, expiry and
 * trailing.
 */
using ATAS.DataFeedsCore;
using ATAS.Indicators;
using Xunit;

namespace Fenrero.Atas.Tests;

public class LegacyTests
{
	private static readonly List<IndicatorCandle> Swing = Replay.Legs(Replay.Open, (60, 0, 0), (40, -1.5, 0), (70, 1.5, 0), (30, -1.5, 0));

	[Theory]
	[InlineData("GBGridBot", false)]
	[InlineData("GBGridBotAdvanced", false)]
	[InlineData("GBSpotGrid", false)]
	[InlineData("GBSpotGridAdvanced", false)]
	[InlineData("GBStepGrid", false)]
	[InlineData("GBStepGridHybrid", false)]
	[InlineData("GBStepGridScalp", false)]
	[InlineData("GBFuturesGrid", true)]
	[InlineData("GBStepGridHedge", true)]
	[InlineData("GBSgsFutures", true)]
	public void GridProfilesEnterAThresholdFromTheSlowEmaWithAtrStopAndTarget(string profile, bool shorts)
	{
		var strategy = Replay.Create(profile);
		var (log, index) = Replay.Entry(strategy, Swing, whole: true);
		var closed = Replay.Bars(Swing.Take(index));
		// ATR here is the plain mean of the 14 true ranges before the entry bar. Each range uses
		// the bar's high and low and the previous close.
		var atr = Enumerable.Range(index - 14, 14).Average(i => Math.Max(closed[i].High, closed[i - 1].Close) - Math.Min(closed[i].Low, closed[i - 1].Close));
		var slow = ZenvoTra.M.Ema(closed.Select(bar => bar.Close).TakeLast(200).ToList(), 50)[^1];
		Assert.Equal(OrderDirections.Buy, strategy.Fills()[0].Direction);
		// The entry close must be at least the larger of 0.5 percent of the slow EMA and half an
		// ATR below it. With slow 5000 and ATR 4 that is 25 points, so the close must be 4975 or
		// lower.
		Assert.True(closed[^1].Close <= slow - Math.Max(0.005 * slow, 0.5 * atr));
		Assert.Equal(closed[^1].Close - 2 * atr, Replay.Logged(log, "stop"), 6);
		Assert.Equal(closed[^1].Close + atr, Replay.Logged(log, "target"), 6);
		// Only the profiles marked true may log a short.
		Assert.Equal(shorts, log.Contains($"{profile} short"));
		Assert.Contains("Replay exit", log);
	}

	[Fact]
	public void GridTrailFollowsTheBestPriceByItsAtrDistance()
	{
		// A 100-ATR target is out of reach, so the exit must come from the trail. The last fill
		// closes more than 10 points above the fill before it.
		var strategy = Replay.Create("GBGridBot").With("TargetAtrMultiple=100");
		var log = Replay.Run(strategy, Swing);
		var fills = strategy.Fills();
		Assert.Equal("STOP", Replay.Exits(log)[^1]);
		Assert.True(fills[^1].FillPrice > fills[^2].FillPrice + 10);
	}

	[Theory]
	[InlineData("GBBuilder", false)]
	[InlineData("GBBuilderFutures", true)]
	public void BuilderBuysALowRsiUnderTheSlowEmaAndOnlyFuturesSellAHighOne(string profile, bool shorts)
	{
		var strategy = Replay.Create(profile);
		var (log, index) = Replay.Entry(strategy, Swing, whole: true);
		var closes = Swing.Take(index).Select(candle => (double)candle.Close).ToList();
		Assert.Equal(OrderDirections.Buy, strategy.Fills()[0].Direction);
		Assert.True(closes[^1] < ZenvoTra.M.Ema(closes.TakeLast(200).ToList(), 50)[^1]);
		Assert.Equal(shorts, log.Contains($"{profile} short"));
	}

	[Theory]
	[InlineData("GBMarketMaker", false)]
	[InlineData("GBMarketMakerFutures", true)]
	public void MarketMakerQuotesOneTickInsideTheCloseAndFillsWhenTradedThrough(string profile, bool shorts)
	{
		var strategy = Replay.Create(profile);
		var (_, index) = Replay.Entry(strategy, Swing, whole: true);
		var quote = strategy.TradingManager.Orders[0];
		// The quote is a buy limit 0.25 below the close of the bar before the entry index, and it
		// fills at its own price.
		Assert.Equal((OrderTypes.Limit, OrderDirections.Buy, Swing[index - 1].Close - 0.25m), (quote.Type, quote.Direction, quote.Price));
		Assert.Equal((OrderStatus.Filled, quote.Price), (quote.Status(), quote.FillPrice));
		Assert.Equal(shorts, strategy.TradingManager.Orders.Any(order => order is { Type: OrderTypes.Limit, Direction: OrderDirections.Sell }));
	}

	[Fact]
	public void AnUnfilledQuoteIsCancelledOnceItsExpirationPasses()
	{
		// The quote is still Placed after one more bar and Canceled after the second.
		var candles = Replay.Legs(Replay.Open, (60, 0, 0), (1, -30, 0), (10, 3, 0));
		var strategy = Replay.Create("GBMarketMaker");
		var (_, index) = Replay.Entry(strategy, candles);
		var quote = strategy.TradingManager.Orders.Single();
		strategy.Add(candles[index + 1]);
		Assert.Equal(OrderStatus.Placed, quote.Status());
		strategy.Add(candles[index + 2]);
		Assert.Equal(OrderStatus.Canceled, quote.Status());
	}

	[Fact]
	public void TenkanTradesTheKijunCrossBothWays()
	{
		var strategy = Replay.Create("GBTenkan");
		var log = Replay.Run(strategy, Swing);
		Assert.Contains("GBTenkan long", log);
		Assert.Contains("GBTenkan short", log);
		// Exactly four fills: a long round trip, then a short one.
		Assert.Equal([OrderDirections.Buy, OrderDirections.Sell, OrderDirections.Sell, OrderDirections.Buy], strategy.Fills().Select(order => order.Direction));
	}
}
