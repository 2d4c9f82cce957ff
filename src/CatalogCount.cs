/// <summary>
/// A catalogue number with a count, e.g. how many of an item.
/// </summary>
public class CatalogCount : CatalogNo {
	public int count { set; get; }
}
