/*
 * Enumerations for the namespace's entity-event removal, log colours, HUD placement and
 * billboarding, and asset source.
 */
namespace Zensator
{
    public enum eEntityEventAutoRemove
    {
        Never,
        Disable,
        Destroy,
    }

    /// <summary>
    /// JLogger.ColorWrite lowercases these names into a rich-text color tag, so each name must be a
    /// colour that tag accepts.
    /// </summary>
    public enum eLogColor
    {
        BLUE,
        CYAN,
    }

    public enum eHudType
    {
        Overlay2D,
        World3D,
    }

    public enum eHudBillboardType
    {
        None,
        RotationY,
        Max,
    }

    public enum eAssetType
    {
        UnityResources,
    }
}
