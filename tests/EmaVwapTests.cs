/*
 * Replays GBEmaVwap over Crosses, also used by BridgeTests, and checks a long and a short round
 * trip, plus no orders when replay orders or the account rule them out.
 */
using ATAS.DataFeedsCore;
using Xunit;

namespace Fenrero.Atas.Tests;

public class EmaVwapTests
{
	internal static readonly List<ATAS.Indicators.IndicatorCandle> Crosses = Replay.Candles(Replay.Wave(70, 10, 40));

	[Fact]
	public void CrossesEnterLongThenShortAndCloseEachBackToFlat()
	{
		var strategy = Replay.Create<GBEmaVwap>();
		var log = Replay.Run(strategy, Crosses);
		var fills = strategy.Fills();
		// Buy opens the long, Sell closes it, Sell opens the short and Buy closes it.
		Assert.Equal([OrderDirections.Buy, OrderDirections.Sell, OrderDirections.Sell, OrderDirections.Buy], fills.Take(4).Select(order => order.Direction));
		Assert.Matches("Replay exit \\| (STOP|TARGET)", log);
		Assert.Equal(0, strategy.CurrentPosition);
	}

	[Theory]
	[InlineData(false, "Replay")]
	[InlineData(true, "Sim101")]
	public void SignalsPlaceNoOrderWithoutReplayOrdersOrAccount(bool enabled, string account)
	{
		var strategy = Replay.Create<GBEmaVwap>(account);
		strategy.EnableReplayOrders = enabled;
		var log = Replay.Run(strategy, Crosses);
		Assert.Contains("GBEmaVwap long", log);
		Assert.Empty(strategy.TradingManager.Orders);
	}
}
