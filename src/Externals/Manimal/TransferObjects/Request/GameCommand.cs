using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Utils.Core;
using StaRTS.Utils.Diagnostics;

namespace StaRTS.Externals.Manimal.TransferObjects.Request
{
	/// <summary>
	/// A game action. Commands override OnFailure(uint) or OnFailure(uint, object); the second
	/// hands on to the first, whose base runs the failure callbacks.
	/// </summary>
	public class GameCommand<TRequest, TResponse> : AbstractCommand<TRequest, TResponse> where TRequest : PlayerIdRequest where TResponse : AbstractResponse
	{
		public GameCommand(string action, TRequest request, TResponse response) : base(action, request, response)
		{
		}

		public override void OnSuccess()
		{
			Service.Get<Logger>().Debug(base.Action + " done");
		}

		public override OnCompleteAction OnFailure(uint status, object data)
		{
			return this.OnFailure(status);
		}

		public virtual OnCompleteAction OnFailure(uint status)
		{
			base.RunFailureCallbacks(status);
			return OnCompleteAction.Ok;
		}
	}
}
