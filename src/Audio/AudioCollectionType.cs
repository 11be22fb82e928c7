namespace StaRTS.Audio
{
    /// <summary>
    /// Battle sounds that play once a battle: a flag marks each as played.
    /// </summary>
    public enum AudioCollectionType
    {
        Deploy,
        Victory,
        Defeat
    }
}
