/// <summary>
/// Request payload for raising one equipment piece to a target level and experience.
/// </summary>
internal class TempImprove
{
	public double id_equipment;
	public int level_desired;
	public double current_experience_desired;
}
/// <summary>
/// Request payload for fusing one piece with two sacrificed ones.
/// </summary>
internal class TempFuse
{
	public double id_equipment_to_fuse;
	public double id_equipment_to_sacrifice_1;
	public double id_equipment_to_sacrifice_2;
}
internal class TempEquip
{
	public double id_equipment;
	public int id_equipment_type;
}
