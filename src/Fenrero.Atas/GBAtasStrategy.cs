/*
 * Abstract ATAS chart strategy that feeds chart candles to a ZenvoTra engine, turns the engine's
 * plans into Market Replay orders, and publishes its state through an AtasBridge. OnCalculate
 * calls Calculate under the lock. Calculate first commits every closed bar to the bar history or
 * the engine, then builds a market event for the live bar, reconciles the pending order with the
 * position, and asks the engine for a plan or a protective stop. Any Execution it reserves is
 * submitted outside the lock by SubmitAsync. All mutable fields are guarded by gate because chart
 * callbacks and the async submit and cancel continuations share them.
 */
using ATAS.DataFeedsCore;
using ATAS.Indicators;
using ATAS.Strategies.Chart;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Threading.Tasks;
using Utils.Common.Logging;
using Fenrero.Atas;
using ZenvoTra;

namespace Fenrero.Atas;

public abstract class GBAtasStrategy : ChartStrategy
{
	private readonly object gate = new();
	/// <summary>
	/// Identifies this instance in every snapshot sent through the bridge.
	/// </summary>
	private readonly string bridgeId = Guid.NewGuid().ToString("N");
	private readonly AtasBridge bridge = new();
	/// <summary>
	/// Capped at 50 entries in Calculate, oldest dropped first.
	/// </summary>
	private readonly Queue<AtasSignal> signals = [];
	/// <summary>
	/// Capped at 100 entries in Reserve; these are the orders shown in telemetry.
	/// </summary>
	private readonly Queue<Execution> orders = [];
	private readonly AtasBarHistory history = new();
	/// <summary>
	/// Incremented in Reserve, so execution ids run "1", "2", "3" and so on.
	/// </summary>
	private long orderId;
	/// <summary>
	/// Environment.TickCount64 milliseconds; OnCalculate refreshes telemetry once at least 1000 ms
	/// have passed.
	/// </summary>
	private long telemetryUpdatedAt;
	private bool disposed;
	private bool telemetryDirty;
	/// <summary>
	/// committedBar value for which the engine last ran Update; in bar-close mode the engine then
	/// runs once per newly closed bar.
	/// </summary>
	private int lastEvaluated = -1;
	/// <summary>
	/// Index of the last closed bar already given to the history or the engine; -1 means none.
	/// </summary>
	private int committedBar = -1;
	/// <summary>
	/// Starts true, so no live processing happens until OnStarted.
	/// </summary>
	private bool stopped = true;
	private bool recalculating;
	private ZenvoTra.IEngine? engine;
	private ZenvoTra.Settings? settings;
	private DateTime vwapSession;
	/// <summary>
	/// Running state for Observe: the EMA plus the VWAP sums of price times volume and of volume
	/// for the current session.
	/// </summary>
	private double ema, weightedPrice, volume;
	/// <summary>
	/// The first live call after a start or recalculation only warms up; ready becomes true from
	/// the second one.
	/// </summary>
	private bool liveSeen;
	/// <summary>
	/// Set on stop with exposure, on failed submit or cancel, and on an unfilled exit. Nothing here
	/// resets it, so it keeps the market Active and blocks Replay exits from then on.
	/// </summary>
	private bool orderUncertain;
	private Execution? pending;
	private ZenvoTra.TradePosition? trade;
	/// <summary>
	/// ClosedPnL when the entry was reserved; Reconcile passes the difference to engine.Closed as
	/// the trade's result.
	/// </summary>
	private decimal initialClosedPnl;
	/// <summary>
	/// First exit reason seen for the open trade, latched until Reconcile closes the trade.
	/// </summary>
	private string? exitReason;
	[Display(Name = "Starting equity if unavailable from Replay", GroupName = "Execution"),
	 Range(1, double.MaxValue)] public double StartingEquity { get; set; } = 100000;

	protected abstract ZenvoTra.IEngine CreateEngine();
	protected abstract ZenvoTra.Settings ReadSettings();
	protected virtual bool UseIntrabarSignals => false;
	protected virtual int HigherTimeframeMinutes => 0;
	protected virtual bool UseClosingTimestamp => false;
	[Display(Name = "Send orders in Market Replay", GroupName = "Execution")]
	public bool EnableReplayOrders { get; set; }
	[Display(Name = "Point value override (0 = instrument tick cost / tick size)", GroupName = "Execution"),
	 Range(0, double.MaxValue)] public double PointValueOverride { get; set; }

	protected GBAtasStrategy() : base(true)
	{
	}

	/// <summary>
	/// Settings are re-read only when nothing is pending and no trade is open, so a restart keeps
	/// the settings an open trade began under. ValidateSettings throws before assignment, which
	/// leaves the previous settings in place.
	/// </summary>
	protected override void OnStarted()
	{
		base.OnStarted();
		lock (gate)
		{
			if (pending is null && trade is null)
			{
				var next = ReadSettings();
				ValidateSettings(next);
				settings = next;
			}
			stopped = false;
			liveSeen = false;
			exitReason = null;
			CaptureTelemetry();
		}
	}

	protected override void OnStopping()
	{
		Order? open;
		bool flatten;
		lock (gate)
		{
			stopped = true;
			// Any open position or pending order counts as exposure. It is flagged uncertain, and
			// the cancel and the notice happen outside the lock.
			flatten = CurrentPosition != 0 || pending is not null;
			open = pending?.Order;
			orderUncertain |= flatten;
			CaptureTelemetry();
		}
		if (open is not null && open.State == OrderStates.Active)
			_ = CancelAsync(open);
		if (flatten)
			RaiseShowNotification($"{GetType().Name} stopped. Check the Replay orders and flatten any remaining position before using a new instance.");
		base.OnStopping();
	}

	/// <summary>
	/// Engine and settings are dropped only when stopped and flat. All bar state is reset so the
	/// next OnCalculate recommits every closed bar from index 0. Live processing stays off until
	/// OnFinishRecalculate.
	/// </summary>
	protected override void OnRecalculate()
	{
		base.OnRecalculate();
		lock (gate)
		{
			if (trade is null && pending is null && stopped)
			{
				engine = null;
				settings = null;
			}
			history.Clear();
			lastEvaluated = -1;
			recalculating = true;
			committedBar = -1;
			vwapSession = default;
			ema = weightedPrice = volume = 0;
			liveSeen = false;
		}
	}

	protected override void OnFinishRecalculate()
	{
		base.OnFinishRecalculate();
		lock (gate) recalculating = false;
	}

	protected override void OnCalculate(int bar, decimal value)
	{
		Execution? execution;
		lock (gate)
		{
			// Calculate decides under the lock. SubmitAsync takes the lock again itself, so the
			// submission runs after this lock is released.
			execution = Calculate(bar);
			if (telemetryDirty || (!stopped && CanProcess(bar) && Environment.TickCount64 - telemetryUpdatedAt >= 1000))
				CaptureTelemetry();
		}
		if (execution is not null)
			_ = SubmitAsync(execution);
	}

	protected override void OnOrderChanged(Order order)
	{
		base.OnOrderChanged(order);
		lock (gate)
		{
			// Only orders that this strategy reserved trigger a refresh.
			if (!stopped && orders.Any(execution => execution.Order == order))
				CaptureTelemetry();
		}
	}

	protected override void OnCurrentPositionChanged()
	{
		base.OnCurrentPositionChanged();
		lock (gate)
		{
			if (!stopped)
				CaptureTelemetry();
		}
	}

	protected override void OnDispose()
	{
		lock (gate)
		{
			disposed = true;
			bridge.Dispose();
		}
		base.OnDispose();
	}

	private static void ValidateSettings(ZenvoTra.Settings config)
	{
		foreach (var (key, value) in config)
		{
			if (value is double number && !M.Finite(number)) throw new ArgumentException($"Invalid numeric setting: {key}");
			if ((key.Contains("Lookback") || key.EndsWith("Period") || key.EndsWith("MaxLoss")) &&
				Convert.ToDouble(value, CultureInfo.InvariantCulture) <= 0)
				throw new ArgumentException($"{key} must be positive");
			if (key.EndsWith("Seed")) MeeksEngine.DecodeSeed(config.S(key));
		}
		if (config.ContainsKey("EntryMode"))
		{
			var mode = config.S("EntryMode");
			if (mode is not ("Market" or "Limit")) throw new ArgumentException("EntryMode must be Market or Limit");
			DateTime.Parse(config.S("StartFilter"), CultureInfo.InvariantCulture);
			DateTime.Parse(config.S("EndFilter"), CultureInfo.InvariantCulture);
		}
	}

	private bool IsReplay => Portfolio is { IsRealAccount: false, AccountID: "Replay" };

	/// <summary>
	/// Skipped after disposal or when the security has no code. The position and order list are
	/// published only in Replay.
	/// </summary>
	private void CaptureTelemetry()
	{
		if (disposed || Security?.Code is not { Length: > 0 } symbol) return;
		var replay = IsReplay;
		var position = CurrentPosition;
		bridge.Update(new AtasSnapshot(
			bridgeId,
			symbol,
			stopped ? "Stopped" : "Running",
			replay,
			replay && EnableReplayOrders,
			replay && position != 0 ? new AtasPosition(position, AveragePrice) : null,
			signals.ToArray(),
			replay ? orders.Select(ToTelemetry).ToArray() : Array.Empty<AtasOrder>()) { Strategy = GetType().Name });
		telemetryUpdatedAt = Environment.TickCount64;
		telemetryDirty = false;
	}

	private static AtasOrder ToTelemetry(Execution execution)
	{
		var order = execution.Order;
		var status = order.Status();
		var quantity = order.QuantityToFill;
		// Canceled or partial orders report QuantityToFill minus Unfilled, clamped to the order
		// size. For example, a size of 3 with 1 unfilled gives 2.
		var filled = status switch
		{
			OrderStatus.Filled => quantity,
			OrderStatus.PartlyFilled or OrderStatus.Canceled => Math.Clamp(quantity - order.Unfilled, 0, quantity),
			_ => 0
		};
		// Failed takes precedence. A status of None reads "Not sent" once SubmitAsync has
		// finished, and "Submitting" before that.
		var state = order.State == OrderStates.Failed ? "Failed" :
			status == OrderStatus.None ? execution.RequestFinished ? "Not sent" : "Submitting" : status.ToString();
		return new AtasOrder(
			execution.Id,
			order.Direction.ToString(),
			execution.Entry is null ? "Exit" : "Entry",
			state,
			quantity,
			filled);
	}

	private Execution? Calculate(int bar)
	{
		var tick = (double?)InstrumentInfo?.TickSize ?? 0;
		// Without a tick size nothing can be priced. Bars before committedBar are already
		// committed.
		if (tick <= 0 || bar < committedBar) return null;
		var config = settings ?? (settings = ReadSettings());
		var currentEngine = engine ?? (engine = CreateEngine());
		// Commits every closed bar before the live one. For example, committedBar 9 and bar 12
		// commit bars 10 and 11.
		for (var previous = committedBar + 1; previous < bar; previous++)
		{
			var old = GetCandle(previous);
			if (UseIntrabarSignals)
			{
				// Intrabar mode commits the EMA and VWAP state and feeds the bar to the engine
				// marked Active.
				var observed = Observe(old.Time, old.High, old.Low, old.Close, old.Volume, tick, true);
				observed.Active = true;
				currentEngine.Update(observed, config);
			}
			else
				history.Add(new ZenvoTra.Bar
				{
					Time = UseClosingTimestamp ? old.LastTime : old.Time,
					Open = (double)old.Open,
					High = (double)old.High,
					Low = (double)old.Low,
					Close = (double)old.Close,
					Volume = (double)old.Volume,
					Delta = old.Bid != 0 || old.Ask != 0 ? (double)old.Delta : double.NaN
				}, old.Time, old.LastTime, HigherTimeframeMinutes);
			committedBar = previous;
		}
		// Closed bars are committed even while stopped or recalculating, so history stays
		// complete. Only the live evaluation is skipped.
		if (stopped || recalculating || !CanProcess(bar)) return null;
		var candle = GetCandle(bar);
		var market = UseIntrabarSignals
			? Observe(candle.LastTime, candle.High, candle.Low, candle.Close, candle.Volume, tick, false)
			: history.Event(candle.LastTime, (double)candle.Close, tick);
		market.Symbol = Security?.Code ?? "";
		// Without an override, this is tick cost per tick. For example, TickCost 12.5 with tick
		// 0.25 gives 50.
		market.PointValue = PointValueOverride > 0 ? PointValueOverride : (double)(Security?.TickCost ?? 0) / tick;
		market.Equity = IsReplay && Portfolio is { Balance: > 0 } portfolio ? (double)portfolio.Balance : StartingEquity;
		if (!UseIntrabarSignals && (!M.Finite(market.PointValue) || market.PointValue <= 0)) return null;
		Reconcile(market, config);
		// Intrabar mode also requires bar index 19 or higher, that is, at least 20 bars on the
		// chart.
		var ready = liveSeen && (!UseIntrabarSignals || bar >= 19);
		liveSeen = true;
		// An Active market never yields a new entry; see the plan check further down.
		market.Active = !ready || trade is not null || pending is not null || CurrentPosition != 0 || orderUncertain;
		market.Position = trade;
		// Example: long at 100, price 101, position 2, point value 50 gives OpenPnl 100.
		market.OpenPnl = trade is null ? 0 :
			trade.Direction * (market.Price - trade.Entry) * (double)Math.Abs(CurrentPosition) * market.PointValue;
		Plan? plan = null;
		if (UseIntrabarSignals || lastEvaluated != committedBar)
		{
			lastEvaluated = committedBar;
			plan = currentEngine.Update(market, config);
		}
		if (trade is not null)
		{
			// Exit reasons are latched in this priority: the engine's own reason, an invalid stop,
			// the stop touched, then the target touched. The tick * 1e-6 tolerance absorbs
			// floating-point error.
			trade.Stop = currentEngine.Protect(trade, market, config);
			if (exitReason is null) exitReason = trade.ExitReason;
			if (!M.Finite(trade.Stop) && exitReason is null) exitReason = "INVALID_STOP";
			if (trade.Direction * (market.Price - trade.Stop) <= tick * 0.000001 && exitReason is null) exitReason = "STOP";
			if (trade.Direction * (trade.Target - market.Price) <= tick * 0.000001 && exitReason is null) exitReason = "TARGET";
			CancelExpiredEntry(market, config, currentEngine);
			// An exit is sent only when nothing is in flight, the state is certain, the position
			// is on the trade's side, and the trading manager's volume agrees with
			// CurrentPosition.
			if (exitReason is not null && IsReplay && pending is null && !orderUncertain &&
				CurrentPosition * trade.Direction > 0 &&
				TradingManager?.Position?.Volume == CurrentPosition)
			{
				LoggerHelper.LogInfo(this, $"{GetType().Name} Replay exit | {exitReason} | price {market.Price} | volume {Math.Abs(CurrentPosition)}");
				trade.ExitReason = exitReason;
				return Reserve(-trade.Direction, Math.Abs(CurrentPosition), null, market);
			}
			return null;
		}
		CancelExpiredEntry(market, config, currentEngine);
		if (plan is null || market.Active || plan.Quantity <= 0 || !M.Finite(plan.Stop)) return null;
		var entry = M.Finite(plan.LimitPrice) ? M.Round(plan.LimitPrice, tick) : market.Price;
		// The entry must sit at least half a tick beyond the stop, and a finite target at least
		// half a tick beyond the entry.
		if (!M.Finite(entry) || plan.Direction * (entry - plan.Stop) < tick * 0.5 ||
			(M.Finite(plan.Target) && plan.Direction * (plan.Target - entry) < tick * 0.5)) return null;
		LoggerHelper.LogInfo(this, $"{GetType().Name} {(plan.Direction > 0 ? "long" : "short")} | price {market.Price} | stop {plan.Stop} | target {plan.Target}");
		signals.Enqueue(new AtasSignal(
			DateTime.SpecifyKind(market.Time, DateTimeKind.Utc),
			plan.Direction > 0 ? "Buy" : "Sell",
			market.Price,
			plan.Stop,
			M.Finite(plan.Target) ? plan.Target : null));
		if (signals.Count > 50) signals.Dequeue();
		telemetryDirty = true;
		// The signal is recorded even when no order follows. Orders require Replay with sending
		// enabled, a flat manager position, and no active orders.
		if (!EnableReplayOrders || !IsReplay || TradingManager is null ||
			(TradingManager.Position?.Volume ?? 0) != 0 || TradingManager.Orders.Any(order => order.State == OrderStates.Active))
			return null;
		initialClosedPnl = ClosedPnL;
		return Reserve(plan.Direction, plan.Quantity, plan, market);
	}

	/// <summary>
	/// Acts only on a limit entry whose submission has finished, whose order is still active, and
	/// which has no cancel requested yet. Setting CancelRequested makes the cancel go out once.
	/// </summary>
	private void CancelExpiredEntry(ZenvoTra.MarketEvent market, ZenvoTra.Settings config, ZenvoTra.IEngine currentEngine)
	{
		if (pending is not { Entry: { } waiting } ||
			!pending.RequestFinished || pending.CancelRequested ||
			!M.Finite(waiting.LimitPrice) ||
			pending.Order.State != OrderStates.Active) return;
		// Expiry is either LimitExpirationSeconds elapsed since submission or a differing
		// M.Chicago day between the event and the submission. A latched exit reason also cancels
		// the entry.
		var expired = (market.Time - pending.SubmittedAt).TotalSeconds >= config.N("LimitExpirationSeconds") ||
			M.Chicago(market.Time).Day != M.Chicago(pending.SubmittedAt).Day;
		var invalidated = exitReason is null && currentEngine is MeeksEngine meeks && meeks.PendingInvalid(waiting, market, config);
		if (exitReason is null && !expired && !invalidated) return;
		pending.CancelRequested = true;
		_ = CancelAsync(pending.Order);
	}

	/// <summary>
	/// Builds an event with an EMA using factor 0.2 and a session VWAP of typical price. For
	/// example, EMA 100 and close 105 give 101. The first bar seeds the EMA with its close. Only
	/// commit=true stores the new state; otherwise the result is a preview.
	/// </summary>
	private ZenvoTra.MarketEvent Observe(DateTime time, decimal high, decimal low, decimal close,
		decimal candleVolume, double tick, bool commit)
	{
		var day = M.Chicago(time).Day;
		var nextEma = committedBar < 0 ? (double)close : ema + 0.2 * ((double)close - ema);
		var nextVolume = (day == vwapSession ? volume : 0) + (double)candleVolume;
		var nextWeighted = (day == vwapSession ? weightedPrice : 0) +
			((double)high + (double)low + (double)close) / 3 * (double)candleVolume;
		if (commit)
		{
			ema = nextEma;
			vwapSession = day;
			volume = nextVolume;
			weightedPrice = nextWeighted;
		}
		return new ZenvoTra.MarketEvent
		{
			Time = time,
			High = (double)high,
			Low = (double)low,
			Price = (double)close,
			Tick = tick,
			Ema9 = nextEma,
			Vwap = nextVolume > 0 ? nextWeighted / nextVolume : (double)close
		};
	}

	private Execution Reserve(int direction, decimal quantity, Plan? plan, ZenvoTra.MarketEvent market)
	{
		var limit = plan is not null && M.Finite(plan.LimitPrice);
		var order = new Order
		{
			Portfolio = Portfolio!,
			Security = Security!,
			Direction = direction > 0 ? OrderDirections.Buy : OrderDirections.Sell,
			Type = limit ? OrderTypes.Limit : OrderTypes.Market,
			Price = limit ? (decimal)M.Round(plan!.LimitPrice, market.Tick) : 0,
			QuantityToFill = quantity
		};
		// SignalClose is the event price in intrabar mode, or else the last committed bar's close.
		// Reconcile measures stop and target distances from it.
		pending = new Execution((++orderId).ToString(CultureInfo.InvariantCulture), order, plan, CurrentPosition, direction,
			market.Time, UseIntrabarSignals || history.Bars.Count == 0 ? market.Price : history.Bars[^1].Close);
		orders.Enqueue(pending);
		if (orders.Count > 100) orders.Dequeue();
		telemetryDirty = true;
		return pending;
	}

	/// <summary>
	/// In bar-close mode the entry's stop and target distances from the signal close are rounded up
	/// to whole ticks, at least one tick, and re-anchored on the average fill price. For example:
	/// long, signal close 100, stop 99.1, tick 0.25 gives a distance of 4 ticks (1.0), so a fill at
	/// 100.25 gets a stop of 99.25.
	/// </summary>
	private void Reconcile(ZenvoTra.MarketEvent market, ZenvoTra.Settings settings)
	{
		if (pending is { Entry: { } waiting } && CurrentPosition * waiting.Direction > 0)
		{
			trade ??= new ZenvoTra.TradePosition
			{
				Plan = waiting,
				EntryTime = market.Time,
				Best = (double)AveragePrice,
				Stop = waiting.Stop,
				Target = waiting.Target
			};
			var average = (double)AveragePrice;
			if (!UseIntrabarSignals && average != trade.Entry)
			{
				var stop = average - waiting.Direction * Math.Max(market.Tick,
					Math.Ceiling(waiting.Direction * (pending.SignalClose - waiting.Stop) / market.Tick) * market.Tick);
				trade.Stop = trade.Entry == 0 ? stop : M.Tight(trade.Direction, trade.Stop, stop);
				trade.Target = average + waiting.Direction * Math.Max(market.Tick,
					Math.Ceiling(waiting.Direction * (waiting.Target - pending.SignalClose) / market.Tick) * market.Tick);
			}
			trade.Entry = average;
		}
		if (pending is not { RequestFinished: true }) return;
		var order = pending.Order;
		var status = order.Status();
		var filled = status switch
		{
			OrderStatus.Filled => order.QuantityToFill,
			OrderStatus.Canceled => order.QuantityToFill - order.Unfilled,
			OrderStatus.None => 0m,
			_ when order.State == OrderStates.Failed => 0m,
			_ => (decimal?)null
		};
		// Partial fills map to null and keep waiting. The order is settled only when the position
		// equals the starting position plus the direction times the filled quantity.
		if (filled is null || CurrentPosition != pending.StartingPosition + pending.Direction * filled.Value) return;
		var finished = pending;
		pending = null;
		if (filled == 0 && finished.Entry is null)
		{
			orderUncertain = true;
			RaiseShowNotification($"{GetType().Name} exit was not filled. Check the Replay position and close it manually.");
		}
		// Only a completed exit that leaves the position flat closes the trade and reports its
		// realized PnL to the engine.
		if (finished.Entry is null && CurrentPosition == 0 && trade is not null)
		{
			engine!.Closed(trade, (double)(ClosedPnL - initialClosedPnl), market, settings);
			trade = null;
			exitReason = null;
		}
	}

	private async Task SubmitAsync(Execution execution)
	{
		try
		{
			Task submission;
			lock (gate)
			{
				// Rechecks under the lock that the strategy is still running in Replay, on the
				// portfolio and security the order was built for. The order is started under the
				// lock and awaited outside it.
				if (stopped || !IsReplay || execution.Order.Portfolio != Portfolio || execution.Order.Security != Security) return;
				submission = OpenOrderAsync(execution.Order);
			}
			await submission;
		}
		catch (Exception error)
		{
			lock (gate) orderUncertain = true;
			LoggerHelper.LogError(this, $"{GetType().Name} order failed. Check Replay orders and positions before restarting.", error);
		}
		finally
		{
			lock (gate)
			{
				// Reconcile and CancelExpiredEntry wait for this flag, whether the submission
				// succeeded, failed or was skipped.
				execution.RequestFinished = true;
				if (!stopped)
					CaptureTelemetry();
			}
		}
	}

	private async Task CancelAsync(Order order)
	{
		try
		{
			// Only Replay orders are cancelled. A failure marks the state uncertain.
			if (order.Portfolio is { IsRealAccount: false, AccountID: "Replay" })
				await CancelOrderAsync(order);
		}
		catch (Exception error)
		{
			lock (gate) orderUncertain = true;
			LoggerHelper.LogError(this, $"{GetType().Name} could not cancel the Replay order.", error);
		}
	}

	/// <summary>
	/// Entry is null for exit orders. StartingPosition and Direction let Reconcile check the
	/// resulting position.
	/// </summary>
	private sealed record Execution(string Id, Order Order, Plan? Entry, decimal StartingPosition, int Direction, DateTime SubmittedAt, double SignalClose)
	{
		public bool RequestFinished { get; set; }
		public bool CancelRequested { get; set; }
	}
}
