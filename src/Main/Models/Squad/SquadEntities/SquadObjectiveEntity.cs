/*
 * Holds a squad objective's title, description and point progress; the constructor fills fixed
 * text and 15 of 50 points.
 */
using UnityEngine;
namespace StaRTS.Main.Models.Squad.SquadEntities
{
	public class SquadObjectiveEntity
	{
		public string Title
		{
			get;
			set;
		}
		public string Desc
		{
			get;
			set;
		}
		public int PointsEarned
		{
			get;
			set;
		}
		public int TotalPointsToComplete
		{
			get;
			set;
		}
		public SquadObjectiveEntity()
		{
			this.Title = "Squad Attack Objective:";
			this.Desc = "Destroy all of the bases!";
			this.PointsEarned = 15;
			this.TotalPointsToComplete = 50;
		}
	}
}
