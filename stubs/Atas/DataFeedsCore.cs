// Stands in for ATAS (ATAS.DataFeedsCore): the order, portfolio and instrument types that a strategy trades with.
namespace ATAS.DataFeedsCore;

public enum OrderDirections { Buy, Sell }

public enum OrderTypes { Market, Limit }

public enum OrderStates { None, Active, Done, Failed }

public enum OrderStatus { None, Placed, PartlyFilled, Filled, Canceled }

public sealed class Portfolio
{
	public string AccountID { get; set; } = "";
	public bool IsRealAccount { get; set; }
	public decimal Balance { get; set; }
}

public sealed class Security
{
	public string Code { get; set; } = "";
	public decimal TickCost { get; set; }
}

public sealed class Order
{
	public Portfolio Portfolio { get; set; } = null!;
	public Security Security { get; set; } = null!;
	public OrderDirections Direction { get; set; }
	public OrderTypes Type { get; set; }
	public decimal Price { get; set; }
	public decimal QuantityToFill { get; set; }
	public decimal Unfilled { get; set; }
	public OrderStates State { get; set; }
	public bool Canceled { get; set; }
	public decimal FillPrice { get; set; }
}

public static class OrderExtensions
{
	public static OrderStatus Status(this Order order) => order.State switch
	{
		OrderStates.Active => order.Unfilled == order.QuantityToFill ? OrderStatus.Placed : OrderStatus.PartlyFilled,
		OrderStates.Done when order.Canceled => OrderStatus.Canceled,
		OrderStates.Done => order.Unfilled == 0 ? OrderStatus.Filled : OrderStatus.PartlyFilled,
		_ => OrderStatus.None
	};
}

public sealed class Position
{
	public decimal Volume { get; set; }
}

public sealed class TradingManager
{
	public Position Position { get; } = new();
	public List<Order> Orders { get; } = [];
}
