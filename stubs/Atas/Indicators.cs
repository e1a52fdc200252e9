// Stands in for ATAS (ATAS.Indicators): the candle and instrument data that the chart hands a strategy.
namespace ATAS.Indicators;

public sealed class IndicatorCandle
{
	public DateTime Time { get; set; }
	public DateTime LastTime { get; set; }
	public decimal Open { get; set; }
	public decimal High { get; set; }
	public decimal Low { get; set; }
	public decimal Close { get; set; }
	public decimal Volume { get; set; }
	public decimal Bid { get; set; }
	public decimal Ask { get; set; }
	public decimal Delta => Ask - Bid;
}

public sealed class InstrumentInfo
{
	public decimal TickSize { get; set; }
}
