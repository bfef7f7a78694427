using UnityEngine;

/// <summary>
/// One daily quest with its progress and rewards.
/// </summary>
[System.Serializable]
public class DailyQuestModel
{
    public int id;
    public string name;
    public string description;
    public int progress_counter;
    public int min_progress_counter;
    public bool is_completed;
    public bool is_reclaimed;
    public int reward_experience;
    public int reward_magatamas;
}
