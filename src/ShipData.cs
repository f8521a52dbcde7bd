using System;
using Altevel;

[Serializable]
public struct ShipData
{
    /// <summary>
    /// Coordinates and deck count are stored as bytes, so values must stay within 0 to 255. The
    /// casts in the constructor wrap larger values, so 256 becomes 0.
    /// </summary>
    public byte X;
	public byte Y;
	public byte Decks;
	public ShipOrientation Dir; // Can't use bool, because json serializer casts bool to string

    /// <summary>
    /// Position comes from the first part. The ship must be placed and have at least one part.
    /// </summary>
    public ShipData(Ship ship)
    {
		Decks = (byte)ship.Decks;
		X = (byte)ship.Parts[0].Position.X;
		Y = (byte)ship.Parts[0].Position.Y;
		Dir = ship.IsHorizontal ? ShipOrientation.Horizontal : ShipOrientation.Vertical;
    }

	public bool IsHorizontal
	{
		get { return Dir == ShipOrientation.Horizontal; }
	}
}
