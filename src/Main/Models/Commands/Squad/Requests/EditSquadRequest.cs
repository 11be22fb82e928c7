/*
 * Serializes a squad's settings for the server. ToJson asks the virtual StartSerializer for an
 * opened serializer and then appends the four settings, so a subclass can put its own keys first
 * by overriding that hook.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Squad.Requests
{
    public class EditSquadRequest : PlayerIdRequest
    {
        public string Desc
        {
            get;
            set;
        }

        public string Icon
        {
            get;
            set;
        }

        public bool OpenSquad
        {
            get;
            set;
        }

        public int MinTrophy
        {
            get;
            set;
        }

        /// <summary>
        /// The keys are those of the squad details the server answers with.
        /// </summary>
        public override string ToJson()
        {
            Serializer serializer = StartSerializer();
            serializer.AddString("description", Desc);
            serializer.AddString("icon", Icon);
            serializer.Add("minScoreAtEnrollment", MinTrophy);
            serializer.AddBool("openEnrollment", OpenSquad);
            return serializer.End().ToString();
        }

        /// <summary>
        /// Opens the object with playerId. Overrides call this base version first, so playerId
        /// stays the first key.
        /// </summary>
        protected virtual Serializer StartSerializer()
        {
            return Serializer.Start().AddString("playerId", PlayerId);
        }
    }
}
