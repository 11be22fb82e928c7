namespace StaRTS.Audio
{
    /// <summary>
    /// The kinds of sound; each plays on its own source with its own volume.
    /// </summary>
    public enum AudioCategory
    {
        Effect,
        Music
    }
}
