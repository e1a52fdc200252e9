/*
 * Replay tests that check a losing trade and its cooldown, and that stopping a strategy either
 * cancels its working order or warns of an open position.
 */
using ATAS.DataFeedsCore;
using Xunit;

namespace Fenrero.Atas.Tests;

public class ReplayExecutionTests
{
	[Theory]
	[InlineData("", 1)]
	[InlineData("EnablePostLossCooldown=false", 2)]
	public void ALossReachesTheEngineAndItsCooldownHoldsTheNextCross(string settings, int trades)
	{
		// This first run only finds the bar on which the strategy first places an order. The wave
		// below is sized to end there before the scripted moves are appended.
		var (_, index) = Replay.Entry(Replay.Create<GBEmaVwap>(), EmaVwapTests.Crosses);
		var closes = Replay.Wave(index + 1, 10, 40).ToList();
		foreach (var move in new[] { -1.5, -1.5, -1.5, -1.5, 3, -9, -3, -2, -1, -1, -1, -1, 0, 0 })
			closes.Add(closes[^1] + move);
		var strategy = Replay.Create<GBEmaVwap>().With(settings);
		var log = Replay.Run(strategy, Replay.Candles(closes));
		// The second fill is below the first. With the post-loss cooldown on there is one exit;
		// turning it off allows two.
		Assert.True(strategy.Fills()[1].FillPrice < strategy.Fills()[0].FillPrice);
		Assert.Equal(trades, Replay.Exits(log).Count);
	}

	[Fact]
	public void StoppingCancelsTheWorkingOrderAndWarnsOfAnOpenPosition()
	{
		var quoting = Replay.Create("GBMarketMaker");
		var candles = Replay.Legs(Replay.Open, (60, 0, 0), (1, -30, 0), (10, 3, 0));
		// Feeding stops at the first order, so the quote is still working when Stop runs.
		Replay.Entry(quoting, candles);
		var notice = Replay.Capture(quoting.Stop);
		Assert.Equal(OrderStatus.Canceled, quoting.TradingManager.Orders.Single().Status());
		Assert.Contains("GBMarketMaker stopped", notice);

		var holding = Replay.Create("GBGridBot");
		Replay.Entry(holding, Replay.Legs(Replay.Open, (60, 0, 0), (40, -1.5, 0)));
		Assert.NotEqual(0, holding.CurrentPosition);
		Assert.Contains("flatten any remaining position", Replay.Capture(holding.Stop));
	}
}
