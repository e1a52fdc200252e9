/*
 * Replays candles from a CSV file through a strategy class chosen by name from the assembly of
 * GBAtasStrategy, then prints its orders and final position. Arguments after the two positional
 * ones set the instrument code, the numeric account and instrument options, or public writable
 * strategy properties given as Name=Value. Portfolio, Security and InstrumentInfo are assigned
 * before Load and Start, and candles are then fed in file order through Add. Usage and input
 * errors exit with 2, a completed run with 0.
 */
using System.Globalization;
using ATAS.DataFeedsCore;
using ATAS.Indicators;
using Fenrero.Atas;

if (args.Length < 2)
{
	Console.Error.WriteLine("usage: Replay <StrategyClass> <candles.csv> [Name=Value ...] [--code ES] [--tick-size 0.25] [--tick-cost 12.5] [--balance 100000]");
	return 2;
}

// The class name must match exactly, including case, and the class must be a concrete subclass of
// GBAtasStrategy.
var type = typeof(GBAtasStrategy).Assembly.GetTypes()
	.FirstOrDefault(t => t.Name == args[0] && t.IsSubclassOf(typeof(GBAtasStrategy)) && !t.IsAbstract);
if (type is null)
{
	Console.Error.WriteLine($"Unknown strategy class: {args[0]}");
	return 2;
}

var strategy = (GBAtasStrategy)Activator.CreateInstance(type)!;
var code = "ES";
var options = new Dictionary<string, decimal> { ["--tick-size"] = 0.25m, ["--tick-cost"] = 12.5m, ["--balance"] = 100000 };
// A flag consumes the next argument as its value. A flag given as the last argument falls through
// to the Name=Value branch and fails there as an unknown setting.
for (var i = 2; i < args.Length; i++)
{
	if (args[i] == "--code" && i + 1 < args.Length)
	{
		code = args[++i];
		continue;
	}
	if (options.ContainsKey(args[i]) && i + 1 < args.Length)
	{
		var name = args[i++];
		// A zero or negative balance, tick size or tick cost is rejected.
		if (!decimal.TryParse(args[i], NumberStyles.Float, CultureInfo.InvariantCulture, out var number) || number <= 0)
			return Fail($"Bad value for {name}: {args[i]}");
		options[name] = number;
		continue;
	}
	// The split is limited to two parts, so "Note=a=b" assigns "a=b".
	var pair = args[i].Split('=', 2);
	var property = type.GetProperty(pair[0]);
	if (pair.Length != 2 || property is not { CanWrite: true } || property.SetMethod is not { IsPublic: true })
		return Fail($"Unknown setting: {args[i]}");
	try
	{
		property.SetValue(strategy, Convert.ChangeType(pair[1], property.PropertyType, CultureInfo.InvariantCulture));
	}
	catch (Exception error) when (error is FormatException or InvalidCastException or OverflowException or ArgumentException)
	{
		return Fail($"Bad value for {pair[0]}: {pair[1]}");
	}
}

strategy.Portfolio = new Portfolio { AccountID = "Replay", IsRealAccount = false, Balance = options["--balance"] };
strategy.Security = new Security { Code = code, TickCost = options["--tick-cost"] };
strategy.InstrumentInfo = new InstrumentInfo { TickSize = options["--tick-size"] };

var candles = new List<IndicatorCandle>();
foreach (var line in File.ReadLines(args[1]))
{
	var fields = line.Split(',');
	// Rows with fewer than eight fields or an unparsable time in the first column are skipped,
	// which also drops a header row. Times are read as UTC.
	if (fields.Length < 8 || !DateTime.TryParse(fields[0], CultureInfo.InvariantCulture,
			DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var time)) continue;
	// Columns one to seven hold open, high, low, close, volume, bid and ask.
	var values = fields[1..8].Select(field => decimal.Parse(field, NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();
	candles.Add(new IndicatorCandle
	{
		Time = time, Open = values[0], High = values[1], Low = values[2], Close = values[3], Volume = values[4], Bid = values[5], Ask = values[6]
	});
}
// The first two candles set the bar length for all. With 1-minute bars, a 09:30 candle gets a
// LastTime of 09:30:59.
var interval = candles.Count > 1 ? candles[1].Time - candles[0].Time : TimeSpan.FromMinutes(1);
foreach (var candle in candles)
	candle.LastTime = candle.Time + interval - TimeSpan.FromSeconds(1);

strategy.Load([]);
try
{
	strategy.Start();
	foreach (var candle in candles)
		strategy.Add(candle);
}
catch (Exception error) when (error is ArgumentException or FormatException)
{
	return Fail($"{type.Name} stopped on an error: {error.Message}");
}
Thread.Sleep(TimeSpan.FromSeconds(2));
strategy.Stop();
strategy.Dispose();

Console.WriteLine($"{type.Name} on {code}: {candles.Count} candles");
// Limit orders also show their price, and filled orders their fill price.
foreach (var order in strategy.TradingManager.Orders)
	Console.WriteLine($"order {order.Direction} {order.Type} {order.QuantityToFill}" +
		(order.Type == OrderTypes.Limit ? $" @ {order.Price}" : "") +
		$" {order.Status()}" + (order.Status() == OrderStatus.Filled ? $" fill {order.FillPrice}" : ""));
Console.WriteLine($"position {strategy.CurrentPosition} average {strategy.AveragePrice} closed PnL {strategy.ClosedPnL}");
return 0;

static int Fail(string message)
{
	Console.Error.WriteLine(message);
	return 2;
}
