/*
 * Where a banner is placed on screen: bottom or top.
 */
namespace Altevel
{
    public enum TypeOfBannerPosition { Bottom, Top }
}
