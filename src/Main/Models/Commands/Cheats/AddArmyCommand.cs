/*
 * Builds cheat commands that carry an AddArmyRequest under either the special-attack or the troop
 * action name, each expecting a DefaultResponse. The constructor is private, so the two factory
 * methods are the only way to create one.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Cheats
{
	public class AddArmyCommand : GameCommand<AddArmyRequest, DefaultResponse>
	{
		private AddArmyCommand(string action, AddArmyRequest request) : base(action, request, new DefaultResponse())
		{
		}

		public static AddArmyCommand AddSpecialAttacks(string uid, int amount)
		{
			return new AddArmyCommand("cheats.addSpecialAttacks", new AddArmyRequest(uid, amount));
		}

		public static AddArmyCommand AddTroops(string uid, int amount)
		{
			return new AddArmyCommand("cheats.addTroops", new AddArmyRequest(uid, amount));
		}

		public const string SPECIAL_ATTACK_ACTION = "cheats.addSpecialAttacks";

		public const string TROOP_ACTION = "cheats.addTroops";
	}
}
