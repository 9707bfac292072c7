/*
 * Actor layer 8 and its one-bit layer mask, 1 << 8 = 256.
 */
namespace Undying.Constants
{
    public static class GameConstants
    {
        public const int ACTOR_LAYER = 8;
        public const int ACTOR_LAYER_MASK = 1 << ACTOR_LAYER;
    }
}
