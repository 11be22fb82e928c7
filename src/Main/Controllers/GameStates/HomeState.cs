using StaRTS.Utils.State;

namespace StaRTS.Main.Controllers.GameStates
{
    /// <summary>
    /// The player is at home, in their own base.
    /// </summary>
    public class HomeState : IState
    {
    }
}
