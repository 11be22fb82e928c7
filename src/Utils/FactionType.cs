namespace StaRTS.Utils
{
    public enum FactionType
    {
        Empire,
        Rebel,
        Neutral
    }
}
