/*
 * Builds and drives strategies for replay tests. Create makes a strategy subclass from its type
 * name with a fixed account, instrument and tick size, and With applies settings written as text.
 * Run and Entry load history, start the strategy and feed candles, and everything written to the
 * console is captured. Wave and Legs build the price paths, and both end in Candles. Capture swaps
 * the process-wide Console.Out, so the assembly attribute turns off parallel test runs.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using ATAS.DataFeedsCore;
using ATAS.Indicators;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Fenrero.Atas.Tests;

internal static class Replay
{
	/// <summary>
	/// Fixed UTC start that Candles uses when no start is given.
	/// </summary>
	public static readonly DateTime Open = new(2026, 3, 2, 14, 30, 0, DateTimeKind.Utc);

	public static T Create<T>(string account = "Replay", string code = "ES") where T : GBAtasStrategy => (T)Create(typeof(T).Name, account, code);

	public static GBAtasStrategy Create(string name, string account = "Replay", string code = "ES")
	{
		// Single throws unless exactly one type in the strategy assembly has this name.
		var strategy = (GBAtasStrategy)Activator.CreateInstance(typeof(GBAtasStrategy).Assembly.GetTypes().Single(type => type.Name == name))!;
		strategy.EnableReplayOrders = true;
		strategy.Portfolio = new Portfolio { AccountID = account, Balance = 100000 };
		strategy.Security = new Security { Code = code, TickCost = 12.5m };
		strategy.InstrumentInfo = new InstrumentInfo { TickSize = 0.25m };
		return strategy;
	}

	public static T With<T>(this T strategy, string settings) where T : GBAtasStrategy
	{
		// Settings are Name=Value pairs separated by semicolons, and empty pairs are skipped. An
		// unknown name makes GetProperty return null, so the next line throws.
		foreach (var pair in settings.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(pair => pair.Split('=')))
		{
			var property = strategy.GetType().GetProperty(pair[0])!;
			property.SetValue(strategy, Convert.ChangeType(pair[1], property.PropertyType, CultureInfo.InvariantCulture));
		}
		return strategy;
	}

	public static string Run(GBAtasStrategy strategy, IEnumerable<IndicatorCandle> candles, int history = 0, Func<bool>? until = null) => Capture(() =>
	{
		strategy.Load(candles.Take(history));
		strategy.Start();
		// until is checked before each candle, so it sees the state left by the previous Add. When
		// it returns true the feed stops without adding that candle.
		foreach (var candle in candles.Skip(history).TakeWhile(_ => until?.Invoke() != true))
			strategy.Add(candle);
	});

	public static string Capture(Action run)
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try
		{
			run();
		}
		finally
		{
			// Restored in finally so a throwing run cannot leave the console redirected for later
			// tests.
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static (string Log, int Index) Entry(GBAtasStrategy strategy, List<IndicatorCandle> candles, int history = 0, bool whole = false)
	{
		var index = -1;
		var log = Run(strategy, candles, history, () =>
		{
			// Records the bar before CurrentBar when the first order appears. Without whole,
			// returning true ends the feed there.
			if (index < 0 && strategy.TradingManager.Orders.Count > 0) index = strategy.CurrentBar - 1;
			return index >= 0 && !whole;
		});
		return (log, index);
	}

	/// <summary>
	/// If nothing matches, the group is empty and double.Parse throws.
	/// </summary>
	public static double Logged(string log, string name) =>
		double.Parse(Regex.Match(log, name + @" ([-\d.E]+)").Groups[1].Value, CultureInfo.InvariantCulture);

	public static List<string> Exits(string log) => Regex.Matches(log, @"Replay exit \| (\w+)").Select(match => match.Groups[1].Value).ToList();

	public static List<ZenvoTra.Bar> Bars(IEnumerable<IndicatorCandle> candles) => candles.Select(c => new ZenvoTra.Bar
	{
		Time = c.Time, Open = (double)c.Open, High = (double)c.High, Low = (double)c.Low, Close = (double)c.Close, Volume = (double)c.Volume, Delta = (double)c.Delta
	}).ToList();

	public static List<IndicatorCandle> Candles(IEnumerable<double> closes, DateTime? start = null, Func<int, double>? delta = null)
	{
		var list = new List<IndicatorCandle>();
		foreach (var close in closes)
		{
			// Each candle opens at the previous close, and the first opens at its own close.
			var open = list.Count == 0 ? (decimal)close : list[^1].Close;
			var time = (start ?? Open).AddMinutes(list.Count);
			// Ask minus Bid equals the delta: a delta of 20 gives Bid 40 and Ask 60 out of Volume
			// 100.
			var flow = (decimal)(delta?.Invoke(list.Count) ?? 0);
			list.Add(new IndicatorCandle
			{
				Time = time, LastTime = time.AddSeconds(59), Open = open, Close = (decimal)close,
				High = Math.Max(open, (decimal)close) + 0.25m, Low = Math.Min(open, (decimal)close) - 0.25m,
				Volume = 100, Bid = 50 - flow / 2, Ask = 50 + flow / 2
			});
		}
		return list;
	}

	/// <summary>
	/// A sine around level, rounded to quarter points; level 5000, amplitude 10 and period 40 give
	/// 5010 at i = 10.
	/// </summary>
	public static IEnumerable<double> Wave(int count, double amplitude, double period, double level = 5000) =>
		Enumerable.Range(0, count).Select(i => Math.Round((level + amplitude * Math.Sin(i * 2 * Math.PI / period)) * 4) / 4);

	public static List<IndicatorCandle> Legs(DateTime start, params (int Count, double Step, double Delta)[] legs)
	{
		var closes = new List<double>();
		var deltas = new List<double>();
		var price = 5000.0;
		foreach (var (count, step, delta) in legs)
			for (var i = 0; i < count; i++)
			{
				price += step;
				// Rounded to a quarter, with 0.25 added to every second close so a flat leg still
				// alternates.
				closes.Add(Math.Round(price * 4) / 4 + closes.Count % 2 * 0.25);
				// Uses the count after the add, so the delta ripples 0, +3, -3 around the leg's
				// value.
				deltas.Add(delta + closes.Count % 3 * 3 - 3);
			}
		return Candles(closes, start, i => deltas[i]);
	}

	public static List<Order> Fills(this GBAtasStrategy strategy) =>
		strategy.TradingManager.Orders.Where(order => order.Status() == OrderStatus.Filled).ToList();
}
