/// <summary>
/// A coin side, with none as 0, the default value.
/// </summary>
public enum PosCoin { none, left, right }
