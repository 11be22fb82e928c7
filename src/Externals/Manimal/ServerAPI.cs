using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Bootstrap;
using StaRTS.Main.Controllers.ServerMessages;
using StaRTS.Main.Utils.Events;
using StaRTS.Utils.Core;
using StaRTS.Utils.Diagnostics;
using StaRTS.Utils.Json;
using StaRTS.Utils.Scheduling;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace StaRTS.Externals.Manimal
{
	/// <summary>
	/// Sends commands to the game server and hands each reply entry to the command with its
	/// request id. Sync sends one command at once; Enqueue holds commands in the Queue, which is
	/// sent from the frame once it is ready. ServerTime is the clock of the last reply (the
	/// device's before the first), run on by play time since. The squad events a reply carries
	/// for the player are sent as EventId.SquadMessage.
	/// </summary>
	public class ServerAPI : IViewFrameTimeObserver
	{
		private readonly string url;

		private readonly Queue queue = new Queue();

		private uint lastRequestId;

		private uint replyServerTime;

		private float replyPlayTime;

		public ServerAPI(string url)
		{
			Service.Set<ServerAPI>(this);
			this.url = url;
			// Until the server first answers, its clock is taken to be the device's.
			this.replyServerTime = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			this.replyPlayTime = Time.time;
			Service.Get<ViewTimeEngine>().RegisterFrameTimeObserver(this);
		}

		public uint ServerTime
		{
			get
			{
				return this.replyServerTime + (uint)(Time.time - this.replyPlayTime);
			}
		}

		public void Sync(ICommand command)
		{
			this.Send(new Batch
			{
				Commands = new List<ICommand>
				{
					command
				}
			});
		}

		public void Enqueue(ICommand command)
		{
			this.queue.Add(command, this.ServerTime);
		}

		public void OnViewFrameTime(float dt)
		{
			if (this.queue.IsReady(this.ServerTime))
			{
				Batch batch = this.queue.ToBatch();
				this.queue.Reset();
				this.Send(batch);
			}
		}

		private void Send(Batch batch)
		{
			foreach (ICommand command in batch.Commands)
			{
				command.Id = ++this.lastRequestId;
			}
			Service.Get<Engine>().StartCoroutine(this.Post(batch));
		}

		private IEnumerator Post(Batch batch)
		{
			WWW www = new WWW(this.url, Encoding.UTF8.GetBytes(batch.ToJson()));
			yield return www;
			Dictionary<string, object> reply = www.error == null ? new JsonParser(www.text).Parse() as Dictionary<string, object> : null;
			www.Dispose();
			if (reply == null)
			{
				Service.Get<Logger>().Error("No reply from the server at " + this.url + ": " + (www.error ?? www.text));
				yield break;
			}
			this.replyServerTime = Convert.ToUInt32(reply["serverTime"]);
			this.replyPlayTime = Time.time;
			foreach (object entry in (List<object>)reply["data"])
			{
				Data data = new Data();
				data.FromObject(entry);
				ICommand command = batch.Commands.Find(c => c.Id == data.RequestId);
				if (command.OnComplete(data) == OnCompleteAction.Ok && data.Status != 0u)
				{
					Service.Get<Logger>().Warn(command.Action + " failed with status " + data.Status);
				}
			}
			object messages;
			if (reply.TryGetValue("messages", out messages))
			{
				foreach (object message in (List<object>)messages)
				{
					Service.Get<EventManager>().SendEvent(EventId.SquadMessage, new GuildMessage().FromObject(message));
				}
			}
		}
	}
}
