/*
 * Actions a newspaper entry button can run; Nothing means none.
 */
namespace StaRTS.Main.Models
{
	public enum NewspaperAction
	{
		Nothing,
		Adcolony,
		Store,
		Campaign,
		Tournament,
		External,
		Tapjoy
	}
}
