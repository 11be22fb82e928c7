/*
 * Brings the local inventory in line with the server's. FromObject follows playerModel, inventory
 * and storage through nested response dictionaries, and returns unchanged if any level is missing.
 * Otherwise it adds the difference between each stored item's server amount and its local amount.
 */
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Player.Store;
using StaRTS.Utils.Core;
using StaRTS.Utils.Diagnostics;
using StaRTS.Utils.Json;
using System.Collections.Generic;

namespace StaRTS.Main.Models.Commands.Player
{
    public class RefreshPlayerCurrenciesResponse : AbstractResponse
    {
        public RefreshPlayerCurrenciesResponse()
        {
        }
        public object Result { get; protected set; }
        public uint Status { get; protected set; }
        public List<Data> DataList { get; protected set; }

        public override ISerializable FromObject(object obj)
        {
            CurrentPlayer currentPlayer = Service.Get<CurrentPlayer>();
            // obj must be a dictionary, and each nested level that is present must be a dictionary
            // too.
            Dictionary<string, object> response = obj as Dictionary<string, object>;
            if (!response.ContainsKey("playerModel"))
            {
                return this;
            }
            Dictionary<string, object> playerModel = response["playerModel"] as Dictionary<string, object>;
            if (!playerModel.ContainsKey("inventory"))
            {
                return this;
            }
            Dictionary<string, object> inventory = playerModel["inventory"] as Dictionary<string, object>;
            if (!inventory.ContainsKey("storage"))
            {
                return this;
            }
            Dictionary<string, object> storage = inventory["storage"] as Dictionary<string, object>;
            // One entry object is refilled for each storage item.
            InventoryEntry inventoryEntry = new InventoryEntry();
            foreach (KeyValuePair<string, object> item in storage)
            {
                inventoryEntry.FromObject(item.Value);
                int itemAmount = currentPlayer.Inventory.GetItemAmount(item.Key);
                // Server amount minus local amount: server 12 and local 10 give 2, so 2 is added,
                // and equal amounts change nothing.
                int difference = inventoryEntry.Amount - itemAmount;
                Service.Get<Logger>().Debug(item.Key + ":" + difference);
                if (difference != 0)
                {
                    currentPlayer.Inventory.ModifyItemAmount(item.Key, difference);
                }
            }
            return this;
        }
    }
}
