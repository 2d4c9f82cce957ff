/// <summary>
/// A catalogue number: the key of one row of a master table.
/// </summary>
public class CatalogNo {
	public int cn { set; get; }
}
