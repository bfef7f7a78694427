/*
 * Serializable records for daily tasks, missions and rewards. Each class only holds public fields
 * that Unity can save and show in the inspector. Daily and Misions each carry reward amounts, a
 * Needed and an Act count, a type, and completion flags.
 */
using UnityEngine;
using System;


[Serializable]
public class Daily
{
    public int ID;
    public string Title;
    public string Description;
    public int XP;
    public int Energy;
    public int Magatama;
    public int Tickets;
    public int Needed;
    public int Act;
    public bool Quest;
    public DailyType Type;
    public bool Completed;
    public bool Reclamed;

}
/// <summary>
/// Unlike Daily, this record has Mons and Omamoris amounts, an integer QuestType, and no Reclamed
/// flag.
/// </summary>
[Serializable]
public class Misions
{
	public int ID;
	public string Title;
	public string Description;
	public int XP;
	public int Energy;
	public int Mons;
	public int Magatama;
	public int Omamoris;
	public int Needed;
	public int Act;
	public bool Quest;
	public MisionType Type;
	public bool Completed;
    public int QuestType;
}
[Serializable]
public class Reward
{
    
    public int Quantity;
    public RewardQuestType Type;
}
