/*
 * Which of the two players owns a field or piece.
 */
namespace Altevel
{
    public enum TypeOfOwnership { Player1, Player2 }
}
