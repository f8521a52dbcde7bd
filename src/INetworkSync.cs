public interface INetworkSync
{
    string GetTargetID();
    string Invoke(SBNetMessage message);
    string Invoke(string json);
}
