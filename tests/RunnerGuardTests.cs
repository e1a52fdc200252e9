using System.Globalization;
using System.Text.RegularExpressions;
using ATAS.DataFeedsCore;
using ATAS.Indicators;
using Xunit;

namespace Fenrero.Atas.Tests;

public class RunnerGuardTests
{
	private static List<IndicatorCandle> Setup(int d) =>
		Replay.Legs(Replay.Open, (60, -0.5 * d, -5 * d), (15, 3 * d, 60 * d), (20, 2 * d, 20 * d), (20, -3 * d, -20 * d));

	private static (double Close, double Stop, ZenvoTra.Indicators Ind) Entry(List<IndicatorCandle> candles, Action<GBRunnerGuard> configure,
		string code = "ES", decimal balance = 100000, int history = 0)
	{
		var strategy = Replay.Create<GBRunnerGuard>(code: code);
		strategy.Portfolio!.Balance = balance;
		configure(strategy);
		var log = Replay.Run(strategy, candles, history, () => strategy.TradingManager.Orders.Count > 0);
		var closed = candles.Take(strategy.CurrentBar - 1).Select(c => new ZenvoTra.Bar
		{
			Time = c.Time, Open = (double)c.Open, High = (double)c.High, Low = (double)c.Low, Close = (double)c.Close, Volume = (double)c.Volume, Delta = (double)c.Delta
		}).ToList();
		var stop = double.Parse(Regex.Match(log, @"stop ([-\d.E]+)").Groups[1].Value, CultureInfo.InvariantCulture);
		return (closed[^1].Close, stop, ZenvoTra.M.Ind(closed, 14, 8));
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
		Assert.True(d * (fills[1].FillPrice - fills[0].FillPrice) > 0);
		Assert.Equal(0, strategy.CurrentPosition);
	}

	[Fact]
	public void StopDistanceFollowsAtrInverseRiskAndContext()
	{
		var candles = Setup(1);
		var (close, _, ind) = Entry(candles, _ => { });
		var atr = ind.Atr[^1];
		double Distance(Action<GBRunnerGuard> configure, string code = "ES", decimal balance = 100000)
		{
			var entry = Entry(candles, configure, code, balance);
			return entry.Close - entry.Stop;
		}
		double Inverse(double budget)
		{
			var ratio = 0.45 * atr / budget;
			return atr * (ratio <= 0.25 ? 3 : ratio >= 1 ? 0.6 : 3 + (ratio - 0.25) / 0.75 * (0.6 - 3));
		}
		Assert.Equal(2 * atr, Distance(s => { s.UseInverseAtrRisk = false; s.UseContextRiskScaling = false; s.AtrMultiplier = 2; }), 6);
		Assert.Equal(Inverse(1), Distance(s => s.UseContextRiskScaling = false), 6);
		Assert.Equal(Inverse(2), Distance(s => s.UseContextRiskScaling = false, "MNQ"), 6);
		Assert.Equal(3 * atr, Distance(s => s.UseContextRiskScaling = false, balance: 10_000_000), 6);
		Assert.Equal(0.6 * atr, Distance(s => s.UseContextRiskScaling = false, balance: 1000), 6);
		var volatility = atr / ind.Atr.TakeLast(50).Average();
		Assert.Equal(Inverse(1) * Math.Clamp(volatility, 0.8, 1.3), Distance(s => s.UseTrendRiskFactor = s.UseOrderFlowRiskFactor = false), 6);
		Assert.Equal(Inverse(1) * 0.8, Distance(s => s.UseVolatilityRiskFactor = s.UseOrderFlowRiskFactor = false), 6);
		Assert.Equal(Inverse(1) * 1.3, Distance(s => s.UseVolatilityRiskFactor = s.UseTrendRiskFactor = false), 6);
		Assert.Equal(Inverse(1) * Math.Clamp(volatility * 0.8 * 1.3, 0.8, 1.3), Distance(_ => { }), 6);
		var rising = Replay.Legs(Replay.Open.AddHours(-10), [(600, 0.5, 0), (60, -0.5, 0), (15, 3, 60), (20, 2, 20)]);
		var trend = Entry(rising, s => s.UseInverseAtrRisk = s.UseVolatilityRiskFactor = s.UseOrderFlowRiskFactor = false, history: 600);
		Assert.Equal(4 * 1.3 * trend.Ind.Atr[^1], trend.Close - trend.Stop, 6);
	}
}
