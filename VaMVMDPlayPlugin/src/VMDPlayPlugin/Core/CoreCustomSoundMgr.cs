/*
 * Abstract base for sound managers, carrying a playback speed that starts at 1.
 */
namespace VMDPlayPlugin.Core
{
    public abstract class CoreCustomSoundMgr
    {
        public float Speed { get; set; } = 1f;
    }
}
