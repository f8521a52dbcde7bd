/*
 * The AI's stage, from searching to hitting to recognising a ship.
 */
namespace Altevel
{
    public enum TypeOfAiState { SeekShip, ShipHited, ShipRecognized }
}
