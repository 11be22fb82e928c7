using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Utils.Json;

namespace StaRTS.Externals.Manimal.TransferObjects.Request
{
	/// <summary>
	/// A server action with its arguments and the response its reply is read into. On success the
	/// response reads the result, OnSuccess runs, then the success callbacks; on failure OnFailure
	/// runs with the status. Callbacks get Context as their cookie.
	/// </summary>
	public abstract class AbstractCommand<TRequest, TResponse> : ICommand where TRequest : PlayerIdRequest where TResponse : AbstractResponse
	{
		public delegate void OnSuccessCallback(TResponse response, object cookie);

		public delegate void OnFailureCallback(uint status, object cookie);

		private OnSuccessCallback onSuccess;

		private OnFailureCallback onFailure;

		protected AbstractCommand(string action, TRequest request, TResponse response)
		{
			this.Action = action;
			this.RequestArgs = request;
			this.ResponseResult = response;
		}

		public string Action { get; private set; }

		public TRequest RequestArgs { get; private set; }

		public TResponse ResponseResult { get; private set; }

		public uint Id { get; set; }

		public object Context { get; set; }

		public void AddSuccessCallback(OnSuccessCallback callback)
		{
			this.onSuccess += callback;
		}

		public void AddFailureCallback(OnFailureCallback callback)
		{
			this.onFailure += callback;
		}

		public string ToJson()
		{
			return Serializer.Start().AddString("action", this.Action).Add<uint>("requestId", this.Id).Add("args", this.RequestArgs.ToJson()).End().ToString();
		}

		public OnCompleteAction OnComplete(Data data)
		{
			if (data.Status != 0u)
			{
				return this.OnFailure(data.Status, data.Result);
			}
			this.ResponseResult.FromObject(data.Result);
			this.OnSuccess();
			if (this.onSuccess != null)
			{
				this.onSuccess(this.ResponseResult, this.Context);
			}
			return OnCompleteAction.Ok;
		}

		public abstract void OnSuccess();

		public abstract OnCompleteAction OnFailure(uint status, object data);

		protected void RunFailureCallbacks(uint status)
		{
			if (this.onFailure != null)
			{
				this.onFailure(status, this.Context);
			}
		}
	}
}
