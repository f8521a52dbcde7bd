/// <summary>
/// A marker interface that declares no members.
/// </summary>
public interface INetworkSync
{
}
