/*
 * Byte codes mixing online state with game-manager state, numbered 0 to 3 in order.
 */
namespace Common
{
    public enum UserState : byte
    {
        OffLineState,

        OnLineState,

        isGameManager,

        notGameManager
    }
}
