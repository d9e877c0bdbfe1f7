/// <summary>
/// The bonus forms a run can take; none is 0, the default value.
/// </summary>
public enum Bonus { none, venom, goblin, electro }
