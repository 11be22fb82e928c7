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
	// Token: 0x020007C5 RID: 1989
	public class CompanionController : IEventObserver
	{
		// Token: 0x0600383F RID: 14399 RVA: 0x001444AD File Offset: 0x001428AD
		public CompanionController()
		{
			// Registers itself so CompanionSystem can fetch it with Service.Get.
			Service.Set<CompanionController>(this);
			this.entityFader = new EntityFader();
		}

		// Token: 0x06003840 RID: 14400 RVA: 0x001444C8 File Offset: 0x001428C8
		public void MarkLastPath(Entity master, FollowerComponent followerComp)
		{
			PathingComponent followerPathing = followerComp.Child.Get<PathingComponent>();
			PathingComponent masterPathing = master.Get<PathingComponent>();
			// With no leader path there is nothing to compare against, so nothing is changed.
			if (masterPathing == null || masterPathing.CurrentPath == null)
			{
				return;
			}
			// A follower already heading to the leader's next tile drops its own path; otherwise
			// the leader's current path is ended instead.
			if (followerPathing != null && followerPathing.CurrentPath != null && followerPathing.GetNextTile() == masterPathing.GetNextTile())
			{
				followerPathing.CurrentPath = null;
				return;
			}
			masterPathing.CurrentPath.EndCurrentPath(masterPathing);
		}

		// Token: 0x06003841 RID: 14401 RVA: 0x00144524 File Offset: 0x00142924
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
				// Paths with zero cells are dequeued and thrown away, not requeued.
				while (companionComponent.Paths.Count > 0 && (path == null || path.CellCount == 0))
				{
					path = companionComponent.Paths.Dequeue();
				}
			}
			// True and Moving only when a non-empty path was found; otherwise the entity is set
			// Idle.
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

		// Token: 0x06003842 RID: 14402 RVA: 0x001445DC File Offset: 0x001429DC
		public void PopPathForFollower(CompanionNode node)
		{
			Path path = null;
			// Delay is reset before searching, so CompanionSystem waits another 500 before the
			// next pop even when the queue held nothing usable.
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
			// The pathing component is created on first use, with speed taken from the walker
			// type.
			if (pathingComponent == null)
			{
				pathingComponent = new PathingComponent(walker.WalkerType, (SmartEntity)node.Entity);
				node.Entity.Add(pathingComponent);
			}
			// A path already in progress is left running; the path just dequeued is not used.
			if (pathingComponent.CurrentPath == null)
			{
				pathingComponent.Reset();
				pathingComponent.MaxSpeed = walker.WalkerType.MaxSpeed;
				pathingComponent.CurrentPath = path;
				pathingComponent.InitializePathView();
			}
			node.State.CurState = EntityState.Moving;
		}

		// Token: 0x06003843 RID: 14403 RVA: 0x001446B8 File Offset: 0x00142AB8
		public void PushPathToFollower(Entity master, FollowerComponent followerComp, Path path)
		{
			// Paths of 0 or 1 cells are ignored and never queued.
			if (path.CellCount <= 1)
			{
				return;
			}
			Entity child = followerComp.Child;
			// The child must carry CompanionComponent and StateComponent; these are used without
			// null checks.
			CompanionComponent companionComponent = child.Get<CompanionComponent>();
			PathingComponent pathingComponent = child.Get<PathingComponent>();
			StateComponent stateComponent = child.Get<StateComponent>();
			// An idle follower gets a 500 delay before its first queued path starts; a moving one
			// just keeps its queue.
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

		// Token: 0x06003844 RID: 14404 RVA: 0x00144719 File Offset: 0x00142B19
		public void DestroyCompanion(CompanionNode companion)
		{
			// Removing the component first takes the entity out of the CompanionNode list, so
			// CompanionSystem cannot destroy it again while it fades.
			companion.Entity.Remove<CompanionComponent>();
			// The fade starts after 0.5 and lasts 0.8; the entity is destroyed only in the
			// completion callback.
			this.entityFader.FadeOut(companion.Entity, FADE_OUT_DELAY, FADE_OUT_TIME, new EntityFadeOutCompleteDelegate(this.OnFadeOutComplete));
		}

		// Token: 0x06003845 RID: 14405 RVA: 0x00144754 File Offset: 0x00142B54
		private void OnFadeOutComplete(Entity entity)
		{
			Service.Get<EntityFactory>().DestroyEntity(entity, true, false);
		}

		// Token: 0x06003846 RID: 14406 RVA: 0x000105D8 File Offset: 0x0000E9D8
		public virtual EatResponse OnEvent(EventId id, object cookie)
		{
			return EatResponse.NotEaten;
		}

		// Token: 0x04002843 RID: 10307
		private const float FADE_OUT_DELAY = 0.5f;

		// Token: 0x04002844 RID: 10308
		private const float FADE_OUT_TIME = 0.8f;

		// Token: 0x04002845 RID: 10309
		private const uint FOLLOWER_DELAY = 500u;

		// Token: 0x04002846 RID: 10310
		private EntityFader entityFader;
	}
}
