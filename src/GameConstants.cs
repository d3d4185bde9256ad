/// <summary>
/// Values the scenes share: the selection screen hands them to the gameplay scene, and the
/// gameplay scripts raise their results through the flags.
/// </summary>
public static class GameConstants
{
    // 1 is the free car, so a player who never taps a car still gets one.
    public static int carIndex = 1;
    public static int carTexture;
    public static bool IsFreeMode;
    public static int currentLevelTime;
    public static int currentLevelCash;
    public static bool IsTimerStop;
    public static bool IsLevelFailed;
    public static bool IsLevelCompleted;
    public static bool IsCustomerTimerStart;
    public static bool IsToPick;
    public static int passengerIndex;
    public static int consectiveLeveComplete;
}
