/// <summary>
/// Delegate taking three optional flags; only showWaitForm defaults to true.
/// </summary>
public delegate void FillDataDelegate(bool forceItems = false, bool includeActiveFilters = false, bool showWaitForm = true);
