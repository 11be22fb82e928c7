namespace StaRTS.GameBoard
{
	/// <summary>
	/// One tile of the board; paths are made of them.
	/// </summary>
	public class BoardCell
	{
		public BoardCell(int x, int z)
		{
			this.X = x;
			this.Z = z;
		}

		public int X { get; private set; }

		public int Z { get; private set; }
	}
}
