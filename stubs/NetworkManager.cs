// Stand-in for the game's sign-in and record server client, which is not rebuilt here: Login signs in
// a registered (non-guest) user at once, and StageClear only logs the report.
using UnityEngine;

public static class NetworkManager
{
    public static bool isLogin;
    public static bool isGuestLogin;

    public static void Login()
    {
        isLogin = true;
        isGuestLogin = false;
        Debug.Log("[NetworkManager] Login");
    }

    public static void StageClear(int userIndex, int stage, int level)
    {
        Debug.Log($"[NetworkManager] StageClear {stage}-{level}");
    }
}
