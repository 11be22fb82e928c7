using StaRTS.Main.Models.Entities.Components;
using System.Collections.Generic;

namespace StaRTS.GameBoard.Pathfinding
{
	public class Path
	{
		private readonly List<BoardCell> cells;

		public Path(params BoardCell[] cells)
		{
			this.cells = new List<BoardCell>(cells);
		}

		public int CellCount
		{
			get
			{
				return this.cells.Count;
			}
		}

		public BoardCell GetCell(int index)
		{
			return this.cells[index];
		}

		/// <summary>
		/// Makes the tile the walker is heading for the last one: the cells after it are dropped.
		/// </summary>
		public void EndCurrentPath(PathingComponent pathing)
		{
			int count = this.cells.IndexOf(pathing.GetNextTile()) + 1;
			this.cells.RemoveRange(count, this.cells.Count - count);
		}
	}
}
