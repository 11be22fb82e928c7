/*
 * Keeps every entity and a lazily built node list per node type, keeping each list in step with
 * component changes, and turns frame time into whole-millisecond simulation steps for the added
 * systems.
 */
using Net.RichardLord.Ash.Core;
using StaRTS.Main.Controllers.Entities.Systems;
using StaRTS.Utils.Core;
using StaRTS.Utils.Scheduling;
using System;
using System.Collections.Generic;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// Holds the entities in the game and their node lists, and steps the simulation systems
	/// once a frame.
	/// </summary>
	public class EntityController : IGame, IViewFrameTimeObserver
	{
		private readonly List<Entity> entities = new List<Entity>();
		private readonly Dictionary<Type, INodeList> nodeLists = new Dictionary<Type, INodeList>();
		private readonly List<SimSystemBase> simSystems = new List<SimSystemBase>();
		/// <summary>
		/// Fraction of a millisecond not yet stepped, always below one after each frame.
		/// </summary>
		private float unsteppedMs;

		public EntityController()
		{
			Service.Set<EntityController>(this);
			Service.Get<ViewTimeEngine>().RegisterFrameTimeObserver(this);
		}

		/// <summary>
		/// Milliseconds of simulation run so far.
		/// </summary>
		public uint SimTime { get; private set; }

		public void AddEntity(Entity entity)
		{
			this.entities.Add(entity);
			entity.ComponentsChanged += this.OnComponentsChanged;
			// Runs the change handler once so the new entity enters each node list that already
			// exists.
			this.OnComponentsChanged(entity);
		}

		public void RemoveEntity(Entity entity)
		{
			this.entities.Remove(entity);
			entity.ComponentsChanged -= this.OnComponentsChanged;
			foreach (INodeList nodeList in this.nodeLists.Values)
			{
				nodeList.Remove(entity);
			}
		}

		public NodeList<T> GetNodeList<T>() where T : Node<T>, new()
		{
			INodeList nodeList;
			if (!this.nodeLists.TryGetValue(typeof(T), out nodeList))
			{
				nodeList = new NodeList<T>();
				this.nodeLists.Add(typeof(T), nodeList);
				// A list made late is filled from every entity already held, so it matches lists
				// made earlier.
				this.entities.ForEach(nodeList.Update);
			}
			return (NodeList<T>)nodeList;
		}

		public void AddSimSystem(SimSystemBase system)
		{
			this.simSystems.Add(system);
			system.AddToGame(this);
		}

		public void OnViewFrameTime(float dt)
		{
			// Whole milliseconds are stepped; the rest is carried to the next frame.
			this.unsteppedMs += dt * 1000f;
			uint step = (uint)this.unsteppedMs;
			this.unsteppedMs -= step;
			this.SimTime += step;
			// A copy is iterated so a system added during a step doesn't break the loop.
			foreach (SimSystemBase system in this.simSystems.ToArray())
			{
				system.Step(step);
			}
		}

		private void OnComponentsChanged(Entity entity)
		{
			foreach (INodeList nodeList in this.nodeLists.Values)
			{
				nodeList.Update(entity);
			}
		}
	}
}
