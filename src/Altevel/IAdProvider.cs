namespace Altevel
{
    public interface IAdProvider
    {
        TypeOfAdNetwork AdNetwork { get; }
        bool HasAd(TypeOfAd adType);
        void CacheAd(TypeOfAd adType);
        bool ShowAd(TypeOfAd adType);
    }
}
