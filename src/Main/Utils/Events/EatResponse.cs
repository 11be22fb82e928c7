namespace StaRTS.Main.Utils.Events
{
    /// <summary>
    /// An observer that eats an event stops it from reaching the observers after it.
    /// </summary>
    public enum EatResponse
    {
        NotEaten,
        Eaten
    }
}
