/*
 * Banner placement; BOTTOM_CENTER is zero and the default, TOP_CENTER is one.
 */
namespace MATSDK
{
    using UnityEngine;

    public enum MATBannerPosition
    {
        BOTTOM_CENTER = 0,
        TOP_CENTER
    }
}
