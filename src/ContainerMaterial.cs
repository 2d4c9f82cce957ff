/// <summary>
/// A material and how many of it, e.g. what an equipment recipe consumes.
/// </summary>
public class ContainerMaterial {
	public int material_cn { set; get; }
	public int count { set; get; }
}
