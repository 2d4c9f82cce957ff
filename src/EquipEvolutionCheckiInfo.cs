/// <summary>
/// Result of an equipment evolution check, holding a count and a status code.
/// </summary>
public class EquipEvolutionCheckiInfo {
	public EquipEvolutionCheckiInfo() {

	}


	public int count { set; get; }
	public int status { set; get; }
};
