/*
 * Names the events that EventManager keys its observer lists by; SendEvent carries one of these
 * ids with an untyped cookie to the observers registered for it.
 */
namespace StaRTS.Main.Utils.Events
{
    /// <summary>
    /// Members take implicit values from their order, so inserting one shifts the numbers of all
    /// that follow.
    /// </summary>
    public enum EventId
    {
        AdColonyOpen,
        BackButtonClicked,
        HeroMobilized,
        InfoButtonClicked,
        InitiatedBuyout,
        NewspaperItemSelected,
        PlayerIdSet,
        SquadMessage,
        StarshipMobilized,
        StoryChainCompleted,
        TapjoyOfferWallSelect,
        TournamentRedeemed,
        TournamentRedeeming,
        UIAttackScreenSelection,
        UILeaderboardExpand,
        UILeaderboardFriendsTabShown,
        UILeaderboardInfo,
        UILeaderboardPlayersTabShown,
        UILeaderboardSquadTabShown,
        UILeaderboardVisit,
        VisitPlayer
    }
}
