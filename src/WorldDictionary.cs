/*
 * Builds static lookup tables from MasterData.World that map cn values to worlds, regions, areas
 * and locations. Each wrapper keeps a link to its parent, so a location can reach its area, region
 * and world. It also groups locations by their unlock cn and maps each quest cn to the location
 * that lists it. Every Find method calls Init first, so the tables are built on first use. Each
 * returns null for an unknown cn.
 */
using UnityEngine;
using System.Collections.Generic;
using Master;

public class WorldDictionary
{
	private static bool isInit = false;
	private static Dictionary<int, WorldList> dicWorld =
		new Dictionary<int, WorldList> ();
	private static Dictionary<int, Region> dicRegion =
		new Dictionary<int, Region> ();
	private static Dictionary<int, Area> dicArea =
		new Dictionary<int, Area> ();
	private static Dictionary<int, Location> dicLocation =
		new Dictionary<int, Location> ();
	private static Dictionary<int, List<Location>> dicUnlock =
		new Dictionary<int, List<Location>> ();
	private static Dictionary<int, Location> dicQuest =
		new Dictionary<int, Location> ();

	public class Region
	{
		public Region(WorldList _world, RegionInfo _info)
		{
			world = _world;
			info = _info;
		}
		public WorldList world {get; set;}
		public RegionInfo info {get; set;}
	}

	public class Area
	{
		public Area(Region _region, AreaInfo _info)
		{
			region = _region;
			info = _info;
		}
		public Region region {get; set;}
		public AreaInfo info {get; set;}
	}

	public class Location
	{
		public Location(Area _area, LocationInfo _info)
		{
			area = _area;
			info = _info;
		}
		public Area area {get; set;}
		public LocationInfo info {get; set;}
	}

	public static void Init(bool bForceUpdate=false)
	{
		if (MasterData.World == null || MasterData.World.list == null)
		{
			// With no master data loaded, the tables stay as they are and isInit stays false, so a
			// later lookup tries again.
			return;
		}
		if (isInit && !bForceUpdate)
		{
			return;
		}
		// The tables are cleared first, so a forced rebuild does not meet a cn from the previous build.
		isInit = true;
		dicWorld.Clear();
		dicRegion.Clear();
		dicArea.Clear();
		dicLocation.Clear();
		dicUnlock.Clear();
		dicQuest.Clear();

		foreach (var world in MasterData.World.list)
		{
			// Dictionary.Add throws on a repeated key, so world, region, area and location cn
			// values must each be unique within their table.
			dicWorld.Add(world.cn, world);

			foreach (var reg in world.region)
			{
				var region = new Region(world, reg);
				dicRegion.Add(reg.cn, region);

				foreach (var are in reg.area)
				{
					var area = new Area(region, are);
					dicArea.Add(are.cn, area);

					foreach (var loc in are.location)
					{
						var location = new Location(area, loc);
						dicLocation.Add(loc.cn, location);

						// Several locations may share an unlock cn; they are collected in master
						// order in one list.
						if (!dicUnlock.ContainsKey(loc.unlock_cn))
							dicUnlock.Add(loc.unlock_cn, new List<Location>());
						dicUnlock[loc.unlock_cn].Add(location);

						foreach (var quest in loc.quest)
						{
							// Indexer assignment, not Add: a quest listed by more than one
							// location maps to the last one visited.
							dicQuest[quest.cn] = location;
						}
					}
				}
			}
		}
	}

	public static Location FindLocation(int cn)
	{
		Init();
		if (!dicLocation.ContainsKey(cn))
		{
			return null;
		}
		return dicLocation[cn];
	}

	public static Area FindArea(int cn)
	{
		Init();
		if (!dicArea.ContainsKey(cn))
		{
			return null;
		}
		return dicArea[cn];
	}

	public static Region FinRegion(int cn)
	{
		Init();
		if (!dicRegion.ContainsKey(cn))
		{
			return null;
		}
		return dicRegion[cn];
	}

	public static WorldList FindWorld(int cn)
	{
		Init();
		if (!dicWorld.ContainsKey(cn))
		{
			return null;
		}
		return dicWorld[cn];
	}

	public static List<Location> FindUnlock(int cn)
	{
		Init();
		if (!dicUnlock.ContainsKey(cn))
		{
			return null;
		}
		return dicUnlock[cn];
	}

	public static Location FindQuest(int cn)
	{
		Init();
		if (!dicQuest.ContainsKey(cn))
		{
			return null;
		}
		return dicQuest[cn];
	}
}
