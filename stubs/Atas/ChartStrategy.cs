// Stands in for ATAS (ATAS.Strategies.Chart): the chart strategy base, playing Market Replay on the candles a host
// hands it. History runs through OnRecalculate, OnCalculate for each candle and OnFinishRecalculate; Start calls
// OnStarted; each added candle first fills the resting limit orders it trades through, then calls OnCalculate.
using ATAS.DataFeedsCore;
using ATAS.Indicators;

namespace ATAS.Strategies.Chart;

public abstract class ChartStrategy : IDisposable
{
	private readonly List<IndicatorCandle> candles = [];

	protected ChartStrategy(bool useCandles = false)
	{
	}

	public Portfolio? Portfolio { get; set; }
	public Security? Security { get; set; }
	public InstrumentInfo? InstrumentInfo { get; set; }
	public TradingManager TradingManager { get; } = new();
	public decimal CurrentPosition { get; private set; }
	public decimal AveragePrice { get; private set; }
	public decimal ClosedPnL { get; private set; }
	public int CurrentBar => candles.Count;

	public IndicatorCandle GetCandle(int bar) => candles[bar];

	protected bool CanProcess(int bar) => bar == candles.Count - 1;

	public void Load(IEnumerable<IndicatorCandle> history)
	{
		candles.AddRange(history);
		OnRecalculate();
		for (var bar = 0; bar < candles.Count; bar++)
			OnCalculate(bar, candles[bar].Close);
		OnFinishRecalculate();
	}

	public void Start() => OnStarted();

	public void Add(IndicatorCandle candle)
	{
		candles.Add(candle);
		foreach (var order in TradingManager.Orders.Where(order => order.State == OrderStates.Active).ToList())
			if (order.Direction == OrderDirections.Buy ? candle.Low < order.Price : candle.High > order.Price)
				Fill(order, order.Price);
		OnCalculate(candles.Count - 1, candle.Close);
	}

	public void Stop() => OnStopping();

	public void Dispose() => OnDispose();

	/// <summary>
	/// Market orders fill at once, in full, at the last candle's close. Limit orders fill only when
	/// a later Add trades strictly through their price. In ATAS, fills arrive later from the
	/// connected feed or simulator.
	/// </summary>
	protected Task OpenOrderAsync(Order order)
	{
		order.State = OrderStates.Active;
		order.Unfilled = order.QuantityToFill;
		TradingManager.Orders.Add(order);
		if (order.Type == OrderTypes.Market)
			Fill(order, candles[^1].Close);
		else
			OnOrderChanged(order);
		return Task.CompletedTask;
	}

	protected Task CancelOrderAsync(Order order)
	{
		if (order.State == OrderStates.Active)
		{
			order.State = OrderStates.Done;
			order.Canceled = true;
			OnOrderChanged(order);
		}
		return Task.CompletedTask;
	}

	/// <summary>
	/// This stub writes the message to the console, whereas ATAS shows a platform notification.
	/// </summary>
	protected void RaiseShowNotification(string message) => Console.WriteLine($"[notification] {message}");

	private void Fill(Order order, decimal price)
	{
		var quantity = order.Unfilled;
		var signed = order.Direction == OrderDirections.Buy ? quantity : -quantity;
		var held = Math.Abs(CurrentPosition);
		if (CurrentPosition == 0 || Math.Sign(CurrentPosition) == Math.Sign(signed))
			AveragePrice = (AveragePrice * held + price * quantity) / (held + quantity);
		else
		{
			var closed = Math.Min(held, quantity);
			ClosedPnL += (price - AveragePrice) * Math.Sign(CurrentPosition) * closed * Security!.TickCost / InstrumentInfo!.TickSize;
			AveragePrice = quantity > held ? price : quantity == held ? 0 : AveragePrice;
		}
		CurrentPosition += signed;
		TradingManager.Position.Volume = CurrentPosition;
		order.Unfilled = 0;
		order.FillPrice = price;
		order.State = OrderStates.Done;
		OnOrderChanged(order);
		OnCurrentPositionChanged();
	}

	protected virtual void OnStarted()
	{
	}

	protected virtual void OnStopping()
	{
	}

	protected virtual void OnRecalculate()
	{
	}

	protected virtual void OnFinishRecalculate()
	{
	}

	protected abstract void OnCalculate(int bar, decimal value);

	protected virtual void OnOrderChanged(Order order)
	{
	}

	protected virtual void OnCurrentPositionChanged()
	{
	}

	protected virtual void OnDispose()
	{
	}
}
