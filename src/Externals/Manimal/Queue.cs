/*
 * Collects commands into a batch and decides when it may go out. IsReady needs at least one
 * command plus one of three things: a ready mark, five commands, or three time units since the
 * first timed command. ToBatch hands over the list itself, so Reset is needed before more Add
 * calls to keep new commands out of a batch already taken.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using System.Collections.Generic;

namespace StaRTS.Externals.Manimal
{
	public class Queue
	{
		public Queue()
		{
			this.Reset();
		}

		public bool MarkedAsReady { get; set; }

		public void Reset()
		{
			this.commands = new List<ICommand>();
			this.startTime = 0u;
			this.MarkedAsReady = false;
		}

		public void Add(ICommand command, uint commandTime)
		{
			// A zero commandTime never starts the clock, so the wait runs from the first nonzero
			// time given.
			if (this.startTime == 0u && commandTime > 0u)
			{
				this.startTime = commandTime;
			}
			this.commands.Add(command);
		}

		public bool IsReady(uint serverTime)
		{
			// Example: startTime 100 and serverTime 103 give 3 >= MAX_WAIT_TIME, so the queue is
			// ready. With startTime still 0, any serverTime of 3 or more passes.
			return this.commands.Count != 0 && (this.MarkedAsReady || this.commands.Count >= MAX_SIZE || serverTime - this.startTime >= MAX_WAIT_TIME);
		}

		public Batch ToBatch()
		{
			return new Batch
			{
				Commands = this.commands
			};
		}

		private const int MAX_SIZE = 5;

		private const uint MAX_WAIT_TIME = 3u;

		private uint startTime;

		private List<ICommand> commands;
	}
}
