/*
 * Tests entity systems on hand-built entities. Add puts components on a fresh SmartEntity and
 * registers it, so node lists pick it up as soon as it has the right components. Follower links a
 * scout follower to a leader in both directions. The companion tests push or queue paths through
 * CompanionController and run frames to see the follower take them after its delay, leave when the
 * leader loses its transform, and pop or trim paths. The file also checks attack-state timing and
 * that node lists survive removal while iterating.
 */
using System.Collections.Generic;
using Net.RichardLord.Ash.Core;
using StaRTS.GameBoard;
using StaRTS.GameBoard.Pathfinding;
using StaRTS.Main.Controllers;
using StaRTS.Main.Controllers.Entities.StateMachines.Attack;
using StaRTS.Main.Models.Entities;
using StaRTS.Main.Models.Entities.Components;
using StaRTS.Main.Models.Entities.Nodes;
using StaRTS.Main.Models.Entities.Shared;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Utils.Core;
using Xunit;

namespace StaRTS.Tests
{
    public class EntitiesTests
    {
        /// <summary>
        /// Three cells: A at (0,0), B at (0,1) and C at (1,1).
        /// </summary>
        private static readonly BoardCell A = new BoardCell(0, 0), B = new BoardCell(0, 1), C = new BoardCell(1, 1);

        private static TroopTypeVO Troop(string uid)
        {
            return Service.Get<IDataController>().Get<TroopTypeVO>(uid);
        }

        private static SmartEntity Add(params object[] components)
        {
            SmartEntity entity = new SmartEntity();
            foreach (object component in components)
            {
                entity.Add(component);
            }
            Service.Get<EntityController>().AddEntity(entity);
            return entity;
        }

        private static SmartEntity Follower(SmartEntity leader)
        {
            // The follower starts out Moving and points at its leader; the leader then gets a
            // component pointing back.
            SmartEntity follower = Add(new CompanionComponent(leader), new WalkerComponent(Troop("troopRebelScout1")), new StateComponent { CurState = EntityState.Moving });
            leader.Add(new FollowerComponent(follower));
            return follower;
        }

        [Fact]
        public void CompanionSystemGivesTheFollowerItsQueuedPathAfterTheDelay()
        {
            Game.Start();
            SmartEntity leader = Add(new TransformComponent());
            SmartEntity follower = Follower(leader);
            CompanionComponent companion = follower.Get<CompanionComponent>();
            // An empty path is queued before the two pushes; afterwards the queue holds two paths,
            // the delay is 500 ms, and the follower is set Idle.
            companion.Paths.Enqueue(new Path());
            Path path = new Path(A, B, C);
            CompanionController controller = Service.Get<CompanionController>();
            controller.PushPathToFollower(leader, leader.Get<FollowerComponent>(), new Path(A));
            controller.PushPathToFollower(leader, leader.Get<FollowerComponent>(), path);
            Assert.Equal(2, companion.Paths.Count);
            Assert.Equal(500u, companion.Delay);
            Assert.Equal(EntityState.Idle, follower.Get<StateComponent>().CurState);
            // At 0.4 seconds the follower has no pathing yet; by 0.6 seconds, past the 500 ms
            // delay, it is moving along the three-cell path, starting at A, with its queue
            // emptied.
            Game.Run(0.4f);
            Assert.Null(follower.Get<PathingComponent>());
            Game.Run(0.2f);
            PathingComponent pathing = follower.Get<PathingComponent>();
            Assert.Same(path, pathing.CurrentPath);
            Assert.Equal(5, pathing.MaxSpeed);
            Assert.Same(A, pathing.GetNextTile());
            Assert.Equal(EntityState.Moving, follower.Get<StateComponent>().CurState);
            Assert.Empty(companion.Paths);
        }

        [Fact]
        public void CompanionOfAGoneLeaderLeavesAtOnceAndIsDestroyedAfterTheFade()
        {
            Game.Start();
            SmartEntity leader = Add(new TransformComponent());
            SmartEntity follower = Follower(leader);
            follower.Add(new PathingComponent(new TroopTypeVO(), follower));
            EntityController entities = Service.Get<EntityController>();
            NodeList<CompanionNode> companions = entities.GetNodeList<CompanionNode>();
            NodeList<MovementNode> movers = entities.GetNodeList<MovementNode>();
            Assert.Same(follower, companions.Head.Entity);
            // Removing the leader's transform drops the follower from the companion list within
            // one frame. It stays a mover at 1.2 seconds and is gone by 1.35 seconds.
            leader.Remove<TransformComponent>();
            Game.Run(Game.Frame);
            Assert.Null(companions.Head);
            Game.Run(1.2f);
            Assert.Same(follower, movers.Head.Entity);
            Game.Run(0.15f);
            Assert.Null(movers.Head);
        }

        [Fact]
        public void MarkLastPathAndPopPathForAMovementNode()
        {
            Game.Start();
            CompanionController controller = Service.Get<CompanionController>();
            // The leader has pathing but no StateComponent, so only the follower enters the
            // movement list.
            SmartEntity leader = Add(new TransformComponent(), new PathingComponent(new TroopTypeVO(), null));
            SmartEntity follower = Follower(leader);
            follower.Add(new PathingComponent(new TroopTypeVO(), follower));
            MovementNode node = Service.Get<EntityController>().GetNodeList<MovementNode>().Head;
            Assert.Same(follower, node.Entity);
            PathingComponent leaderPath = leader.Get<PathingComponent>();
            leaderPath.CurrentPath = new Path(A, B, C);
            leaderPath.InitializePathView();

            // The empty path is popped first, setting the follower Moving. Marking then leaves the
            // follower with no current path and the leader's three cells untouched.
            follower.Get<CompanionComponent>().Paths.Enqueue(new Path());
            follower.Get<CompanionComponent>().Paths.Enqueue(new Path(A, C));
            Assert.True(controller.PopPathForFollower(node));
            Assert.Equal(EntityState.Moving, node.State.CurState);
            controller.MarkLastPath(leader, leader.Get<FollowerComponent>());
            Assert.Null(node.Path.CurrentPath);
            Assert.Equal(3, leaderPath.CurrentPath.CellCount);

            follower.Get<CompanionComponent>().Paths.Enqueue(new Path(B, C));
            // The second pop and mark leave the follower on a two-cell path and trim the leader's
            // path to one cell.
            Assert.True(controller.PopPathForFollower(node));
            controller.MarkLastPath(leader, leader.Get<FollowerComponent>());
            Assert.Equal(2, node.Path.CurrentPath.CellCount);
            Assert.Equal(1, leaderPath.CurrentPath.CellCount);

            // With nothing left to pop, the call returns false and the follower goes Idle.
            Assert.False(controller.PopPathForFollower(node));
            Assert.Equal(EntityState.Idle, node.State.CurState);
        }

        [Fact]
        public void ActivateStateLocksForTheArmingDelayAndNotAttackingNeverLocks()
        {
            Game.Start();
            AttackFSM fsm = new AttackFSM(Add(new ShooterComponent(Troop("heroEmpireSiegeTank1")), new StateComponent { CurState = EntityState.Moving }));
            ActivateState activate = new ActivateState(fsm);
            // The siege tank's arming delay is 400 ms. Entering the state sets Idle and forces an
            // animation update, and the state is still locked at 0.35 seconds and unlocked by
            // 0.45.
            Assert.Equal(400u, activate.GetDuration());
            activate.OnEnter();
            Assert.Equal(EntityState.Idle, fsm.StateComponent.CurState);
            Assert.True(fsm.StateComponent.ForceUpdateAnimation);
            Game.Run(0.35f);
            Assert.False(activate.IsUnlocked());
            Game.Run(0.1f);
            Assert.True(activate.IsUnlocked());

            NotAttackingState notAttacking = new NotAttackingState(fsm);
            // Entering the not-attacking state resets even the largest unlock time to zero, so it
            // is unlocked at once.
            notAttacking.NextUnlockTime = uint.MaxValue;
            notAttacking.OnEnter();
            Assert.Equal(0u, notAttacking.NextUnlockTime);
            Assert.True(notAttacking.IsUnlocked());
        }

        [Fact]
        public void NodeListsFollowComponentsAndSurviveRemovalWhileIterating()
        {
            Game.Start();
            NodeList<MovementNode> movers = Service.Get<EntityController>().GetNodeList<MovementNode>();
            // A movement node needs both state and pathing; the entity joins on gaining pathing,
            // and replacing its state updates the node in place.
            SmartEntity late = Add(new StateComponent());
            Assert.Null(movers.Head);
            PathingComponent pathing = new PathingComponent(new TroopTypeVO(), late);
            late.Add(pathing);
            Assert.Same(pathing, movers.Head.Path);
            StateComponent state = new StateComponent();
            late.Add(state);
            Assert.Same(state, movers.Head.State);

            List<Entity> all = new List<Entity> { late, Add(new StateComponent(), new PathingComponent(new TroopTypeVO(), null)), Add(new StateComponent(), new PathingComponent(new TroopTypeVO(), null)) };
            List<Entity> seen = new List<Entity>();
            MovementNode next;
            for (MovementNode node = movers.Head; node != null; node = next)
            {
                // The next node is saved before the body, because each pass removes pathing from
                // all three entities. All three are still visited in order, and the list is empty
                // afterwards.
                next = node.Next;
                seen.Add(node.Entity);
                all.ForEach(e => e.Remove<PathingComponent>());
            }
            Assert.Equal(all, seen);
            Assert.Null(movers.Head);
        }
    }
}
