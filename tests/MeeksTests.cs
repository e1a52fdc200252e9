/*
 * Replays GBMeeks with chosen sessions and checks where its Markov and CRT seeds enter and leave.
 * Mornings builds minute candles from the given weeks before Replay.Open to 20 minutes after it.
 * Each Chicago day sits 30 points per day apart from the open's day. Within each day, the close
 * rises 2 points a minute while time.Minute goes from 510 to 525.
 */
using System.Text.RegularExpressions;
using ATAS.DataFeedsCore;
using ATAS.Indicators;
using Xunit;

namespace Fenrero.Atas.Tests;

public class MeeksTests
{
	private static List<IndicatorCandle> Mornings(int weeks)
	{
		var start = Replay.Open.AddDays(-7 * weeks).AddHours(-14);
		var closes = Enumerable.Range(0, (int)(Replay.Open.AddMinutes(20) - start).TotalMinutes).Select(i =>
		{
			var time = ZenvoTra.M.Chicago(start.AddMinutes(i));
			// On the open's day, Minute 513 closes at 5006 and Minute 525 onward at 5030; the day
			// before sits 30 lower.
			return 5000 + 30 * (time.Day - Replay.Open.Date).TotalDays + 2 * Math.Clamp(time.Minute - 510, 0, 15);
		});
		return Replay.Candles(closes, start);
	}

	private static GBMeeks EarlyScalpOnly(string settings) => Replay.Create<GBMeeks>().With(
		"AsiaEnabled=false;LondonEnabled=false;PreMarketEnabled=false;OrbEnabled=false;MiddayEnabled=false;AfternoonEnabled=false;PowerHourEnabled=false;" + settings);

	/// <summary>
	/// Three weeks give a 2-lot buy at 5006 and one week gives none. Flattening at 830 leaves no
	/// trade, while 834 exits at 5010. Either loss limit of 1000 blocks entry, and a 200 profit
	/// limit exits at 5008.
	/// </summary>
	[Theory]
	[InlineData(3, "", 5018)]
	[InlineData(1, "", 0)]
	[InlineData(3, "FlattenAllTime=830", 0)]
	[InlineData(3, "FlattenAllTime=834", 5010)]
	[InlineData(3, "GlobalDailyLossLimit=1000", 0)]
	[InlineData(3, "EarlyScalpDailyLossLimit=1000", 0)]
	[InlineData(3, "GlobalDailyProfitLimit=200", 5008)]
	public void MarkovSeedEntersInItsWindowFromWeeksOfHistoryAndLeavesOnItsSessionRules(int weeks, string settings, double exit)
	{
		var candles = Mornings(weeks);
		var strategy = EarlyScalpOnly(settings);
		var log = Replay.Run(strategy, candles, candles.Count - 60);
		var fills = strategy.Fills();
		Assert.Equal(exit == 0 ? [] : [OrderDirections.Buy, OrderDirections.Sell], fills.Select(order => order.Direction));
		if (exit == 0) return;
		Assert.Equal((2, 5006m, (decimal)exit), (fills[0].QuantityToFill, fills[0].FillPrice, fills[1].FillPrice));
		Assert.Equal("MEEKS_SESSION_OR_SIGNAL_EXIT", Replay.Exits(log).Single());
	}

	[Fact]
	public void ALimitEntryIsCancelledOnceItsSignalIsGone()
	{
		var candles = Mornings(3);
		var strategy = EarlyScalpOnly("EntryMode=Limit");
		Replay.Run(strategy, candles, candles.Count - 60);
		var order = strategy.TradingManager.Orders.Single();
		// The limit entry rests at 5004 and is cancelled unfilled.
		Assert.Equal((OrderTypes.Limit, 5004m, OrderStatus.Canceled), (order.Type, order.Price, order.Status()));
	}

	[Theory]
	[InlineData(4997, 2)]
	[InlineData(5000.25, 0)]
	public void CrtSeedEntersOnASweepAndFairValueGapInItsWindow(double sweep, int fills)
	{
		// The bars are five flat ones, a 5000 to 5014 bar, fourteen flat ones, then the sweep bar.
		// A sweep low of 4997 dips under 5000 and gives an entry and an exit fill; 5000.25 gives
		// none. The bar after the jump leaves a gap: its low of 5002.5 is above the sweep bar's
		// high of 5002.25.
		var flat = (5002.0, 5002.25, 5001.75, 5002.0);
		List<(double Open, double High, double Low, double Close)> bars =
		[
			.. Enumerable.Repeat(flat, 5), (5002, 5014, 5000, 5002), .. Enumerable.Repeat(flat, 14),
			(5002, 5002.25, sweep, 5001), (5001, 5006, 5000.75, 5005.75), (5005.75, 5007, 5002.5, 5006),
			.. Enumerable.Range(0, 10).Select(i => (5006.0 + i, 5007.25 + i, 5005.75 + i, 5007.0 + i))
		];
		// Bid equals Ask, so each candle's Delta is 0.
		var candles = bars.Select((bar, i) => new IndicatorCandle
		{
			Time = Replay.Open.AddMinutes(10 + i), LastTime = Replay.Open.AddMinutes(10 + i).AddSeconds(59),
			Open = (decimal)bar.Open, High = (decimal)bar.High, Low = (decimal)bar.Low, Close = (decimal)bar.Close, Volume = 100, Bid = 50, Ask = 50
		}).ToList();
		var strategy = Replay.Create<GBMeeks>().With("OrbSeed=CRT:0;OrbTradeDays=2");
		var log = Replay.Run(strategy, candles);
		Assert.Equal(fills, strategy.Fills().Count);
		// Each round trip logs a long at 5007, followed by the session-or-signal exit.
		Assert.Equal(fills / 2, Regex.Matches(log, @"GBMeeks long \| price 5007 .* Replay exit \| MEEKS_SESSION_OR_SIGNAL_EXIT", RegexOptions.Singleline).Count);
	}
}
