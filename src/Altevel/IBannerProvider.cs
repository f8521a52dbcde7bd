/*
 * Banner control that AdManager looks up on its own object.
 */
namespace Altevel
{
    public interface IBannerProvider
    {
        void ShowBanner(TypeOfBannerPosition position);
        void HideBanner();
    }
}
