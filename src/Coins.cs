/// <summary>
/// Four coin placements; left is 0, the default value.
/// </summary>
public enum Coins { left, right, lefttoright, righttoleft }
