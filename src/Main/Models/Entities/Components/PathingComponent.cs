using StaRTS.GameBoard;
using StaRTS.GameBoard.Pathfinding;
using StaRTS.Main.Models.ValueObjects;

namespace StaRTS.Main.Models.Entities.Components
{
	/// <summary>
	/// The path an entity walks and the tile it is heading for.
	/// </summary>
	public class PathingComponent : ComponentBase
	{
		private BoardCell nextTile;

		public PathingComponent(TroopTypeVO walkerType, SmartEntity entity)
		{
			this.MaxSpeed = walkerType.MaxSpeed;
		}

		public Path CurrentPath { get; set; }

		public int MaxSpeed { get; set; }

		public BoardCell GetNextTile()
		{
			return this.nextTile;
		}

		public void Reset()
		{
			this.CurrentPath = null;
			this.nextTile = null;
		}

		/// <summary>
		/// Starts the walk along CurrentPath: the entity heads for its first cell.
		/// </summary>
		public void InitializePathView()
		{
			this.nextTile = this.CurrentPath.GetCell(0);
		}
	}
}
