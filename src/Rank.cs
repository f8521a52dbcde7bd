/// <summary>
/// Player ranks in rising order, numbered 1 for CabinBoy to 4 for Admiral.
/// </summary>
public enum Rank { CabinBoy = 1, Sailor, WarrantOfficer, Admiral }
