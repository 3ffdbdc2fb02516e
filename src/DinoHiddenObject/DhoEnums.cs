namespace Zensator.DinoHiddenObject
{
    // DhoWindow_MainGame.InitGameMode indexes GameModeWindow.Roots by this order, and ClearSlot/AddSlot
    // rely on Normal < Interactive < the rest.
    public enum eGameMode
    {
        Normal,
        Interactive,
        Patrol,
        Match,
        DualScreen,
        Silhouette,
        ColorPalette,
    }

    public enum eGameState
    {
        Pause,
        Playing,
        Result,
    }

    // Indexes DhoStageGameScreen's default HUDs: O and Succeed use Hud_O, X uses Hud_X.
    public enum eHeadUpDisplayType
    {
        O,
        X,
        Succeed,
    }

    public enum eAnimationState
    {
        Idle,
        Open,
        Close,
        Max,
    }

    public enum eItemType
    {
        Item01,
    }
}
