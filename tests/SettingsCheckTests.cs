/*
 * Checks two things. A bad setting stops Start with a matching message and leaves the strategy
 * placing no orders afterwards. Every concrete strategy also starts on its defaults.
 */
using Xunit;

namespace Fenrero.Atas.Tests;

public class SettingsCheckTests
{
	[Theory]
	[InlineData("GBBuilder", "SlowPeriod=0", "SlowPeriod must be positive")]
	[InlineData("GBConfluenceEdge", "PullbackLookback=-1", "PullbackLookback must be positive")]
	[InlineData("GBRunnerGuard", "RsiLookback=0", "RsiLookback must be positive")]
	[InlineData("GBMeeks", "AsiaLongMaxLoss=0", "AsiaLongMaxLoss must be positive")]
	[InlineData("GBEmaVwap", "TargetUnits=NaN", "Invalid numeric setting: TargetUnits")]
	[InlineData("GBMeeks", "OrbSeed=HMM:1", "Invalid MEEKS seed: HMM:1")]
	[InlineData("GBMeeks", "OrbSeed=MARKOV:71760", "Invalid MARKOV seed")]
	[InlineData("GBMeeks", "OrbSeed=CRT:480", "Invalid CRT seed")]
	[InlineData("GBMeeks", "EntryMode=Stop", "EntryMode must be Market or Limit")]
	[InlineData("GBMeeks", "StartFilter=someday", "someday")]
	public void AnInvalidSettingStopsTheStartWithItsError(string name, string settings, string message)
	{
		var strategy = Replay.Create(name).With(settings);
		strategy.Load([]);
		Assert.Contains(message, Assert.ThrowsAny<Exception>(strategy.Start).Message);
		// Candles fed after the failed Start must not produce orders; their console output is
		// discarded.
		Replay.Capture(() => Replay.Legs(Replay.Open, (60, 0, 0), (40, -1.5, 0), (70, 1.5, 0)).ForEach(strategy.Add));
		Assert.Empty(strategy.TradingManager.Orders);
	}

	[Fact]
	public void EveryStrategyStartsWithItsDefaults()
	{
		var names = typeof(GBAtasStrategy).Assembly.GetTypes().Where(type => type.IsSubclassOf(typeof(GBAtasStrategy)) && !type.IsAbstract).Select(type => type.Name).ToList();
		// The count pins the number of concrete subclasses, so adding or removing one changes this
		// test.
		Assert.Equal(19, names.Count);
		foreach (var strategy in names.Select(name => Replay.Create(name)))
			Replay.Run(strategy, []);
	}
}
