/// <summary>
/// Plain data holder for one fight's counters and flags: whether and how the player died, the last
/// enemy's id and level, swipe, block and counter tallies by kind, remaining health share, items
/// used and a price value.
/// </summary>
public class AnalyticsData
{
	public bool is_player_killed;
	public bool is_killed_by_enemy;
	public bool is_boss_last_enemy;
    public int id_last_enemy;
    public int level_last_enemy;
    public int fast_swipe_count;
    public int medium_swipe_count;
    public int slow_swipe_count;
    public int successful_fast_swipe_count;
    public int successful_medium_swipe_count;
    public int successful_slow_swipe_count;
    public float hp_percentage;
    public int fullcounter_count;
    public int block_count;
	public int successful_block_count;
    public int counter_player_to_enemy_count;
    public int counter_enemy_to_player_count;
    public int used_usable_item;

    public double improve_price;
}
