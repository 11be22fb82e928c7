using StaRTS.Utils.Core;
using StaRTS.Utils.State;

namespace StaRTS.Main.Controllers.GameStates
{
    /// <summary>
    /// Holds the state the game is in.
    /// </summary>
    public class GameStateMachine
    {
        public IState CurrentState { get; private set; }

        public GameStateMachine()
        {
            Service.Set<GameStateMachine>(this);
        }

        public void SetState(IState state)
        {
            this.CurrentState = state;
        }
    }
}
