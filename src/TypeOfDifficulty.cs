/// <summary>
/// Difficulty levels, plus a separate Tutorial mode.
/// </summary>
public enum TypeOfDifficulty { Easy, Normal, Hard, Nightmare, Tutorial }
