/// <summary>
/// The game's shared components: the one registered AudioManager.
/// </summary>
public static class GC
{
    public static AudioManager C_AudioManager;
}
