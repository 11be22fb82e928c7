/*
 * Moves companion entities along paths taken from a master entity and removes them when their
 * parent is gone. PushPathToFollower queues a master's path on the child's CompanionComponent. The
 * companion system counts down Delay and then calls the CompanionNode overload of
 * PopPathForFollower, which dequeues the first path with cells and starts walking it.
 * DestroyCompanion strips the companion component and fades the entity out, then destroys it once
 * the fade completes. The controller registers itself as a service when it is constructed.
 */
using Net.RichardLord.Ash.Core;
using StaRTS.GameBoard.Pathfinding;
using StaRTS.Main.Controllers.Entities;
using StaRTS.Main.Models.Entities;
using StaRTS.Main.Models.Entities.Components;
using StaRTS.Main.Models.Entities.Nodes;
using StaRTS.Main.Models.Entities.Shared;
using StaRTS.Main.Utils.Events;
using StaRTS.Main.Views.Entities;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using StaRTS.Utils.Diagnostics;

namespace StaRTS.Main.Controllers
{
	public class CompanionController : IEventObserver
	{
		public CompanionController()
		{
			Service.Set<CompanionController>(this);
			this.entityFader = new EntityFader();
		}

		/// <summary>
		/// Returns at once if the master has no path. If the follower is heading for the same next
		/// tile as the master, only the follower's path is cleared. Otherwise the master's current
		/// path is ended.
		/// </summary>
		public void MarkLastPath(Entity master, FollowerComponent followerComp)
		{
			PathingComponent followerPathing = followerComp.Child.Get<PathingComponent>();
			PathingComponent masterPathing = master.Get<PathingComponent>();
			if (masterPathing == null || masterPathing.CurrentPath == null)
			{
				return;
			}
			if (followerPathing != null && followerPathing.CurrentPath != null && followerPathing.GetNextTile() == masterPathing.GetNextTile())
			{
				followerPathing.CurrentPath = null;
				return;
			}
			masterPathing.CurrentPath.EndCurrentPath(masterPathing);
		}

		/// <summary>
		/// Returns false without touching state when the entity has no CompanionComponent.
		/// Otherwise it dequeues until a path with cells appears, discarding empty ones. With such
		/// a path it resets pathing, installs the path, sets Moving and returns true; if none is
		/// found it sets Idle and returns false.
		/// </summary>
		public bool PopPathForFollower(MovementNode node)
		{
			CompanionComponent companionComponent = node.Entity.Get<CompanionComponent>();
			if (companionComponent == null)
			{
				return false;
			}
			Path path = null;
			if (companionComponent != null)
			{
				while (companionComponent.Paths.Count > 0 && (path == null || path.CellCount == 0))
				{
					path = companionComponent.Paths.Dequeue();
				}
			}
			if (path != null && path.CellCount > 0)
			{
				node.Path.Reset();
				node.Path.CurrentPath = path;
				if (node.Path.CurrentPath != null)
				{
					node.Path.InitializePathView();
				}
				node.State.CurState = EntityState.Moving;
				return true;
			}
			node.State.CurState = EntityState.Idle;
			return false;
		}

		public void PopPathForFollower(CompanionNode node)
		{
			Path path = null;
			// Delay is reset on every call, even when no path is found, so the companion system
			// counts down again before the next pop.
			node.Companion.Delay = FOLLOWER_DELAY;
			while (node.Companion.Paths.Count > 0 && (path == null || path.CellCount == 0))
			{
				path = node.Companion.Paths.Dequeue();
			}
			if (path == null || path.CellCount == 0)
			{
				return;
			}
			PathingComponent pathingComponent = node.Entity.Get<PathingComponent>();
			WalkerComponent walker = node.Walker;
			// A pathing component is created on first use, from the walker's type.
			if (pathingComponent == null)
			{
				pathingComponent = new PathingComponent(walker.WalkerType, (SmartEntity)node.Entity);
				node.Entity.Add(pathingComponent);
			}
			// A path already in progress is kept and the dequeued one goes unused. The state is
			// set to Moving in either case.
			if (pathingComponent.CurrentPath == null)
			{
				pathingComponent.Reset();
				pathingComponent.MaxSpeed = walker.WalkerType.MaxSpeed;
				pathingComponent.CurrentPath = path;
				pathingComponent.InitializePathView();
			}
			node.State.CurState = EntityState.Moving;
		}

		public void PushPathToFollower(Entity master, FollowerComponent followerComp, Path path)
		{
			// Paths of zero or one cell are not queued.
			if (path.CellCount <= 1)
			{
				return;
			}
			Entity child = followerComp.Child;
			CompanionComponent companionComponent = child.Get<CompanionComponent>();
			PathingComponent pathingComponent = child.Get<PathingComponent>();
			StateComponent stateComponent = child.Get<StateComponent>();
			// With no active path the companion goes idle and gets a fresh delay before the queued
			// path is popped; otherwise it stays Moving.
			if (pathingComponent == null || pathingComponent.CurrentPath == null)
			{
				companionComponent.Delay = FOLLOWER_DELAY;
				stateComponent.CurState = EntityState.Idle;
			}
			else
			{
				stateComponent.CurState = EntityState.Moving;
			}
			companionComponent.Paths.Enqueue(path);
		}

		public void DestroyCompanion(CompanionNode companion)
		{
			companion.Entity.Remove<CompanionComponent>();
			// The CompanionComponent is removed before the fade starts. The entity itself is
			// destroyed later, in OnFadeOutComplete.
			this.entityFader.FadeOut(companion.Entity, FADE_OUT_DELAY, FADE_OUT_TIME, new EntityFadeOutCompleteDelegate(this.OnFadeOutComplete));
		}

		private void OnFadeOutComplete(Entity entity)
		{
			Service.Get<EntityFactory>().DestroyEntity(entity, true, false);
		}

		/// <summary>
		/// Handles no events and reports each one as not eaten.
		/// </summary>
		public virtual EatResponse OnEvent(EventId id, object cookie)
		{
			return EatResponse.NotEaten;
		}

		private const float FADE_OUT_DELAY = 0.5f;

		private const float FADE_OUT_TIME = 0.8f;

		/// <summary>
		/// Countdown before a queued path is popped, in the same units as the dt the companion
		/// system subtracts.
		/// </summary>
		private const uint FOLLOWER_DELAY = 500u;

		private EntityFader entityFader;
	}
}
