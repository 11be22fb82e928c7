/*
 * Declares an empty interface, so implementing it requires no members.
 */
namespace StaRTS.Utils.State
{
    public interface IState
    {
    }
}
