namespace StaRTS.Utils.Core
{
    /// <summary>
    /// Game-wide tuning values.
    /// </summary>
    public static class GameConstants
    {
        public static int SQUAD_MEMBER_LIMIT = 50;
        public static int MAX_PER_USER_TROOP_DONATION = 5;
        public static int SQUAD_TROOP_REQUEST_THROTTLE_MINUTES = 20;
    }
}
