/// <summary>
/// The kinds of battle: single player, hotseat or network.
/// </summary>
public enum TypeOfGame { Single, Hotseat, Network }
