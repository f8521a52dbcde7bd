/*
 * A marker interface that declares no members.
 */
namespace Altevel
{
    public interface IAdProvider
    {
    }
}
