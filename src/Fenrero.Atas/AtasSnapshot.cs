/*
 * Immutable records that nest a position, signals and orders into one snapshot value.
 */
using System;

namespace Fenrero.Atas;

/// <summary>
/// Protocol is computed and always 1; Strategy and Sequence stay null and 0 unless set in an
/// initializer.
/// </summary>
internal sealed record AtasSnapshot(string Id, string Instrument, string State, bool Replay, bool OrdersEnabled, AtasPosition Position, AtasSignal[] Signals, AtasOrder[] Orders) { public string? Strategy { get; init; } public int Protocol => 1; public long Sequence { get; init; } }
internal sealed record AtasPosition(decimal Quantity, decimal AveragePrice);
internal sealed record AtasSignal(DateTime Time, string Side, double Price, double Stop, double? Target);
internal sealed record AtasOrder(string Id, string Side, string Intent, string Status, decimal Quantity, decimal Filled);
