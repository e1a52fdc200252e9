/*
 * Contract each engine implements: planning per event, protection, and close notification.
 */
namespace ZenvoTra;

public interface IEngine { Plan Update(MarketEvent e, Settings c); double Protect(TradePosition p, MarketEvent e, Settings c); void Closed(TradePosition p, double pnl, MarketEvent e, Settings c); }
