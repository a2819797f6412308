/*
 * Builds and tracks a square grid of city blocks. A new game fills the grid with random buildings
 * and resources, and a loaded game rebuilds its lists from the saved grid. Every cell of a
 * multi-cell building holds the same MapSquare object, whose ID stores its anchor cell as
 * x*1000+y. Three lists stay in step: held squares, border squares (held squares next to non-held
 * ones) and adjoin squares (non-held squares next to the border). Occupying or losing a square
 * recomputes them and adds or removes that square's food, population and happiness effects in
 * GameData. Other methods answer grid queries for spawning, distance, pathing, survivors and
 * hospital missions, and all of them assume InitMap has already run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The whole instance is serialized into the save through Save(). cfgManager is marked
/// NonSerialized, so InitMap has to fetch it again after a load.
/// </summary>
[Serializable]
public class MapSquareManager
{
	/// <summary>
	/// Empties the lists, or creates them if they are null, and then picks a path. A non-null
	/// loadData means the grid was already restored and only derived state is rebuilt; a null
	/// loadData generates a fresh map.
	/// </summary>
	public void InitMap(Save loadData)
	{
		// totalBuilds is only cleared, never created here. The TotalBuilds getter rebuilds it
		// whenever it is null or empty, so clearing it forces a recount for the new grid.
		if (this.totalBuilds != null)
		{
			this.totalBuilds.Clear();
		}
		if (this.m_listHaveSquare != null)
		{
			this.m_listHaveSquare.Clear();
		}
		else
		{
			this.m_listHaveSquare = new List<MapSquare>();
		}
		if (this.m_listBorderSquare != null)
		{
			this.m_listBorderSquare.Clear();
		}
		else
		{
			this.m_listBorderSquare = new List<MapSquare>();
		}
		// This must come before NewInitMap, which reads cfgManager for every template lookup, and
		// after a load it is still null because the field is not serialized.
		this.cfgManager = GameManager.GetGameManager().m_cfgManager;
		if (this.m_listAdjoinSquare != null)
		{
			this.m_listAdjoinSquare.Clear();
		}
		else
		{
			this.m_listAdjoinSquare = new List<MapSquare>();
		}
		if (loadData != null)
		{
			this.LoadInitMap(loadData);
		}
		else
		{
			this.NewInitMap();
		}
	}

	/// <summary>
	/// Stores a reference to this manager, not a copy, so any change made after this call still
	/// shows in the save object until it is written.
	/// </summary>
	public void Save(Save tSave)
	{
		tSave.m_listMap = this;
	}

	/// <summary>
	/// Restores each square's size multiplier, which is not saved, from its template, then
	/// rebuilds the held and border lists from the restored grid's states. The max-people and
	/// minimum-happiness contributions of held squares are re-added, since they live in GameData
	/// and are not saved here. Every grid cell is expected to be non-null.
	/// </summary>
	private void LoadInitMap(Save loadData)
	{
		for (int i = 0; i < this.mapSquares.GetLength(0); i++)
		{
			for (int j = 0; j < this.mapSquares.GetLength(1); j++)
			{
				MapSquare mapSquare = this.mapSquares[i, j];
				mapSquare.m_iSizeMultiplier = new Vector2Int(mapSquare.m_TemplateData.wide, mapSquare.m_TemplateData.high);
				// A multi-cell building fills several cells with one object, so without the
				// Contains check a 2×2 building would enter the held list four times.
				if (mapSquare.m_state == MapSquare.MapSquareState.MapSquareState_Have && !this.m_listHaveSquare.Contains(mapSquare))
				{
					this.m_listHaveSquare.Add(mapSquare);
				}
			}
		}
		foreach (MapSquare haveSquare in this.m_listHaveSquare)
		{
			int x;
			int y;
			// The ID gives the anchor cell, the smallest x and y of the footprint, and
			// GetAroundPos works outward from that cell.
			this.GetPointBySquareID(haveSquare.m_iSquareID, out x, out y);
			List<MapSquareManager.MapPoint> aroundPos = this.GetAroundPos(x, y);
			if (haveSquare.m_TemplateData.live > 0)
			{
				GameData.G_iMaxPeople += haveSquare.m_TemplateData.live;
			}
			if (haveSquare.m_SquareType == MapSquare.MapSquareType.MspSquareType_Church || haveSquare.m_SquareType == MapSquare.MapSquareType.MapSquareType_Bar)
			{
				GameData.UpdateMinHappiness(5);
			}
			for (int i = 0; i < aroundPos.Count; i++)
			{
				MapSquare aroundSquare = this.mapSquares[aroundPos[i].x, aroundPos[i].y];
				// The first neighbour found that is not held and not already in the border list
				// causes haveSquare to be added to the border list. The break keeps that to a
				// single addition per held square.
				if (aroundSquare.m_state != MapSquare.MapSquareState.MapSquareState_Have && !this.m_listBorderSquare.Contains(aroundSquare))
				{
					this.m_listBorderSquare.Add(haveSquare);
					break;
				}
			}
		}
		// Passes false so the adjoin list is rebuilt without rewriting any states, because the
		// loaded grid already holds its scouting states.
		this.CalculateAdjoinSquares(false);
	}

	private void NewInitMap()
	{
		// The grid is square, so G_City_Size sets both dimensions, and GetPointBySquareID needs it
		// to stay below 1000.
		this.m_MaxMapSize = GameData.G_City_Size;
		this.mapSquares = new MapSquare[this.m_MaxMapSize, this.m_MaxMapSize];
		// For example, size 10 gives center 5, so the starting block covers (4,4), (4,5), (5,4) and
		// (5,5). InitHaveSquares occupies the same four cells.
		int center = this.m_MaxMapSize / 2;
		// Uses the size-and-type overload, which sets every resource count to zero, so the four
		// starting blocks hold no survivors, zombies, food or equipment.
		this.CreateBuild(center - 1, center - 1, 1, 1, MapSquare.MapSquareType.MapSquareType_Farm);
		this.CreateBuild(center - 1, center, 1, 1, MapSquare.MapSquareType.MapSquareType_Apartment);
		this.CreateBuild(center, center - 1, 1, 1, MapSquare.MapSquareType.MapSquareType_House);
		this.CreateBuild(center, center, 1, 1, MapSquare.MapSquareType.MapSquareType_Police);
		BuildItem build = this.cfgManager.GetBuildByType(MapSquare.MapSquareType.MapSquareType_TownHall);
		// Random.Range with int arguments excludes its upper bound. With size 10 the town hall
		// anchor x is 7 or 8 and y is from 0 to 8. TryCreateBuild returns (-1,-1) if no spot is
		// found.
		Vector2Int buildPos = this.TryCreateBuild(this.m_MaxMapSize - 3, this.m_MaxMapSize - 1, 0, this.m_MaxMapSize - 1, build);
		this.CreateBuild(buildPos.x, buildPos.y, build);
		build = this.cfgManager.GetBuildBySizeAndType(1, 2, MapSquare.MapSquareType.MapSquareType_GraveYard);
		// The 1×2 graveyard anchor is drawn with x from 0 to 2 and y from 0 to size-2.
		buildPos = this.TryCreateBuild(0, 3, 0, this.m_MaxMapSize - 1, build);
		this.CreateBuild(buildPos.x, buildPos.y, build);
		build = this.cfgManager.GetBuildByType(MapSquare.MapSquareType.MapSquareType_AirPort);
		// The airport anchor is drawn with x from 3 up to size-4 and y from 0 to 2, so for size 10
		// x ranges over 3..6.
		buildPos = this.TryCreateBuild(3, this.m_MaxMapSize - 3, 0, 3, build);
		this.CreateBuild(buildPos.x, buildPos.y, build);
		// schoolCount and researchCount count schools and research buildings. Each is capped at
		// three, because the count is tested with "> 2" before placing.
		int schoolCount = 0;
		int researchCount = 0;
		// Fills the remaining empty cells in row order. A multi-cell building placed earlier
		// already fills its later cells, so the null test skips them. k counts only rejected
		// positions, and after 100 rejections the cell is left empty.
		for (int i = 0; i < this.m_MaxMapSize; i++)
		{
			for (int j = 0; j < this.m_MaxMapSize; j++)
			{
				if (this.mapSquares[i, j] == null)
				{
					int k = 0;
					while (k < 100)
					{
						BuildItem randomBuild = this.cfgManager.GetRandomBuild();
						if (randomBuild.type == (int)MapSquare.MapSquareType.MapSquareType_School && schoolCount > 2)
						{
							continue;
						}
						if (randomBuild.type == (int)MapSquare.MapSquareType.MapSquareType_Research && researchCount > 2)
						{
							continue;
						}
						if (this.CheckPosition(i, j, randomBuild.wide, randomBuild.high, randomBuild))
						{
							this.CreateBuild(i, j, randomBuild);
							if (randomBuild.type == (int)MapSquare.MapSquareType.MapSquareType_School)
							{
								schoolCount++;
							}
							if (randomBuild.type == (int)MapSquare.MapSquareType.MapSquareType_Research)
							{
								researchCount++;
							}
							break;
						}
						k++;
					}
				}
			}
		}
		float zombieTotal = 0f;
		float foodTotal = 0f;
		int survivorTotal = 0;
		List<MapSquare> buildings = new List<MapSquare>();
		// OfType flattens the 2D array and drops null cells. Distinct then merges the repeated
		// references of multi-cell buildings, so each building is counted and scaled once.
		buildings.AddRange(this.mapSquares.OfType<MapSquare>());
		buildings = buildings.Distinct<MapSquare>().ToList<MapSquare>();
		foreach (MapSquare mapSquare in buildings)
		{
			foodTotal += mapSquare.m_iNumFoods;
			survivorTotal += mapSquare.m_iNumSurvivor;
			// Squares with more than maxZombiesPerSquare zombies are left out of the zombie total
			// and are not rescaled below, so their zombie and food counts stay as drawn.
			if (mapSquare.m_iNumZombies <= GameData.maxZombiesPerSquare)
			{
				zombieTotal += mapSquare.m_iNumZombies;
			}
		}
		// The factors rescale the totals toward the start targets. For example, a zombie total of
		// 200 against startMaxZombies 100 gives 0.5, so a square with 6 zombies ends with 3.
		float zombieScale = GameData.startMaxZombies / zombieTotal;
		float foodScale = GameData.startMapFoods / foodTotal;
		foreach (MapSquare mapSquare in buildings)
		{
			if (mapSquare.m_iNumZombies <= GameData.maxZombiesPerSquare)
			{
				mapSquare.m_iNumZombies = Mathf.RoundToInt(mapSquare.m_iNumZombies * zombieScale);
				mapSquare.m_iNumFoods = Mathf.RoundToInt(mapSquare.m_iNumFoods * foodScale);
				// Food that rounds down to 1 is raised to 2, while zero stays zero. For example, 3
				// food scaled by 0.4 gives 1.2, which rounds to 1 and then becomes 2.
				if (mapSquare.m_iNumFoods != 0 && mapSquare.m_iNumFoods < 2)
				{
					mapSquare.m_iNumFoods = 2;
				}
			}
		}
		// Moves the survivor total toward startSurvivorCount one survivor at a time. survivorTotal
		// is not updated inside the loop, so the number of steps is fixed at the start. For example,
		// a target of 10 against 7 gives 3 additions. Additions stop at 2 per square and removals
		// at 0, and l-- retries with another random square when the picked one cannot change.
		for (int l = 0; l < Math.Abs(GameData.startSurvivorCount - survivorTotal); l++)
		{
			// The int overload of Random.Range excludes its maximum, so the index is always a
			// valid position in buildings.
			MapSquare randomSquare = buildings[UnityEngine.Random.Range(0, buildings.Count)];
			if (GameData.startSurvivorCount - survivorTotal > 0)
			{
				if (randomSquare.m_iNumSurvivor < 2)
				{
					randomSquare.m_iNumSurvivor++;
				}
				else
				{
					l--;
				}
			}
			else if (randomSquare.m_iNumSurvivor > 0)
			{
				randomSquare.m_iNumSurvivor--;
			}
			else
			{
				l--;
			}
		}
		// Occupation comes after resource scaling, so the starting blocks' buffs are applied to
		// squares that already carry their final counts.
		this.InitHaveSquares();
	}

	/// <summary>
	/// Occupies the same four central cells that NewInitMap filled. Passing true marks every
	/// non-held neighbour as Spy, so the area around the start is scouted from the first turn.
	/// </summary>
	private void InitHaveSquares()
	{
		int x = this.m_MaxMapSize / 2 - 1;
		int y = this.m_MaxMapSize / 2 - 1;
		this.OnOccupySquares(this.mapSquares[x, y], true);
		this.OnOccupySquares(this.mapSquares[x, y + 1], true);
		this.OnOccupySquares(this.mapSquares[x + 1, y], true);
		this.OnOccupySquares(this.mapSquares[x + 1, y + 1], true);
	}

	/// <summary>
	/// Draws anchors in [xstart,xend) × [ystart,yend) until CheckPosition accepts one. After 101
	/// rejected draws it logs and returns (-1,-1). Callers pass that value straight to CreateBuild.
	/// </summary>
	private Vector2Int TryCreateBuild(int xstart, int xend, int ystart, int yend, BuildItem build)
	{
		int x = UnityEngine.Random.Range(xstart, xend);
		int y = UnityEngine.Random.Range(ystart, yend);
		int tries = 0;
		while (!this.CheckPosition(x, y, build.wide, build.high, build))
		{
			tries++;
			x = UnityEngine.Random.Range(xstart, xend);
			y = UnityEngine.Random.Range(ystart, yend);
			if (tries > 100)
			{
				GuiLog.Log("未能在合适的位置生成市政厅");
				return Vector2Int.one * -1;
			}
		}
		return new Vector2Int(x, y);
	}

	/// <summary>
	/// Creates the square at anchor (i,j) from a template and draws its survivors, equipment,
	/// zombies and food from the template's drop table. GameData.extraSquareStartingZombies is
	/// added to the drawn zombie count.
	/// </summary>
	private void CreateBuild(int i, int j, BuildItem buildItem)
	{
		if (buildItem == null)
		{
			GuiLog.Log("找不到指定建筑");
			return;
		}
		this.mapSquares[i, j] = new MapSquare();
		// Encodes the anchor as i*1000+j, for example (7,12) becomes 7012, and GetPointBySquareID
		// reverses it.
		this.mapSquares[i, j].m_iSquareID = i * 1000 + j;
		this.mapSquares[i, j].m_SquareType = (MapSquare.MapSquareType)buildItem.type;
		MapSquare.SquareElement squareDropElement = this.GetSquareDropElement(buildItem);
		this.mapSquares[i, j].m_iNumSurvivor = squareDropElement.m_iNumSurvivor;
		this.mapSquares[i, j].m_iNumEquip = squareDropElement.m_iNumEquip;
		this.mapSquares[i, j].m_state = MapSquare.MapSquareState.MapSquareState_NoSpy;
		this.mapSquares[i, j].m_TemplateData = buildItem;
		this.mapSquares[i, j].m_iSizeMultiplier = new Vector2Int(buildItem.wide, buildItem.high);
		this.mapSquares[i, j].m_iNumZombies = squareDropElement.m_iNumZombies + GameData.extraSquareStartingZombies;
		this.mapSquares[i, j].m_iNumFoods = squareDropElement.m_iNumFoods;
		// Writes the same reference into every cell of the footprint, overwriting whatever was
		// there. Callers check the footprint with CheckPosition first.
		if (buildItem.wide != 1 || buildItem.high != 1)
		{
			for (int dx = 0; dx < buildItem.wide; dx++)
			{
				for (int dy = 0; dy < buildItem.high; dy++)
				{
					this.mapSquares[i + dx, j + dy] = this.mapSquares[i, j];
				}
			}
		}
	}

	/// <summary>
	/// Draws one random entry from each of the drop entry's four lists. If the template has no drop
	/// entry it logs and returns the default struct, which gives zero of everything.
	/// </summary>
	private MapSquare.SquareElement GetSquareDropElement(BuildItem build)
	{
		BuildDropItem dropItem = ConfigManager.Instance.BuildDropCfg.GetItemById(build.itemDropId);
		if (dropItem == null)
		{
			GuiLog.Log("错误：未找到指定建筑类型的掉落数据");
			return default(MapSquare.SquareElement);
		}
		return new MapSquare.SquareElement
		{
			m_iNumSurvivor = this.GetRandomItemInList<int>(dropItem.survivor),
			m_iNumZombies = this.GetRandomItemInList<int>(dropItem.Zombies),
			m_iNumFoods = this.GetRandomItemInList<int>(dropItem.foods),
			m_iNumEquip = this.GetRandomItemInList<int>(dropItem.equips)
		};
	}

	/// <summary>
	/// Returns default(T), which is 0 for the int lists used here, when the list is null or empty,
	/// so a missing drop list simply yields zero.
	/// </summary>
	private T GetRandomItemInList<T>(List<T> list)
	{
		if (list == null || list.Count == 0)
		{
			GuiLog.Log("错误：无法对一个空数组进行成员随机");
			return default(T);
		}
		int index = UnityEngine.Random.Range(0, list.Count);
		return list[index];
	}

	/// <summary>
	/// Looks the template up by size and type and then zeroes all resource counts, unlike the
	/// BuildItem overload. The size multiplier comes from the width and height arguments, not from
	/// the template.
	/// </summary>
	private void CreateBuild(int i, int j, int width, int heigth, MapSquare.MapSquareType type)
	{
		BuildItem buildBySizeAndType = this.cfgManager.GetBuildBySizeAndType(width, heigth, type);
		if (buildBySizeAndType == null)
		{
			GuiLog.Log("找不到指定建筑" + type);
			return;
		}
		this.mapSquares[i, j] = new MapSquare();
		this.mapSquares[i, j].m_iSquareID = i * 1000 + j;
		this.mapSquares[i, j].m_SquareType = type;
		MapSquare.SquareElement squareDropElement = this.GetSquareDropElement(buildBySizeAndType);
		this.mapSquares[i, j].m_iNumSurvivor = 0;
		this.mapSquares[i, j].m_iNumEquip = 0;
		this.mapSquares[i, j].m_state = MapSquare.MapSquareState.MapSquareState_NoSpy;
		this.mapSquares[i, j].m_TemplateData = buildBySizeAndType;
		this.mapSquares[i, j].m_iNumZombies = 0;
		this.mapSquares[i, j].m_iNumFoods = 0;
		this.mapSquares[i, j].m_iSizeMultiplier = new Vector2Int(width, heigth);
		if (buildBySizeAndType.wide != 1 || buildBySizeAndType.high != 1)
		{
			for (int dx = 0; dx < buildBySizeAndType.wide; dx++)
			{
				for (int dy = 0; dy < buildBySizeAndType.high; dy++)
				{
					this.mapSquares[i + dx, j + dy] = this.mapSquares[i, j];
				}
			}
		}
	}

	/// <summary>
	/// A position is valid when the footprint is inside the map and empty. Extra checks keep
	/// two-cell buildings from sitting against certain neighbouring two-cell buildings. Except for
	/// farms, a building may not touch another of the same type in any direction, diagonals
	/// included.
	/// </summary>
	private bool CheckPosition(int posX, int posY, int width, int height, BuildItem build)
	{
		// Only upper bounds are checked here. For example, with size 10 a 2-wide building at x 9
		// reaches 10 and is rejected, while x 8 fits.
		if (posX + width - 1 >= this.m_MaxMapSize || posY + height - 1 >= this.m_MaxMapSize)
		{
			return false;
		}
		for (int i = 0; i < width; i++)
		{
			for (int j = 0; j < height; j++)
			{
				if (this.mapSquares[posX + i, posY + j] != null)
				{
					return false;
				}
			}
		}
		if (build.wide == 2 || build.high == 2)
		{
			// Rejects when the cell at (posX, posY+1) holds a building whose template is two cells
			// high.
			if (posY + 1 <= this.m_MaxMapSize - 1 && this.mapSquares[posX, posY + 1] != null && this.mapSquares[posX, posY + 1].m_TemplateData.high == 2)
			{
				return false;
			}
		}
		if (build.wide == 2)
		{
			// For two-wide buildings, also rejects a two-cell neighbour at the diagonal (posX+1,
			// posY-1) and a two-high neighbour at (posX, posY+1).
			if (posY - 1 >= 0 && posX + 1 <= this.m_MaxMapSize - 1 && this.mapSquares[posX + 1, posY - 1] != null && (this.mapSquares[posX + 1, posY - 1].m_TemplateData.high == 2 || this.mapSquares[posX + 1, posY - 1].m_TemplateData.wide == 2))
			{
				return false;
			}
			if (posY + 1 <= this.m_MaxMapSize - 1 && this.mapSquares[posX, posY + 1] != null && this.mapSquares[posX, posY + 1].m_TemplateData.high == 2)
			{
				return false;
			}
		}
		// For two-high buildings, rejects a two-wide building sitting two cells along y, at (posX,
		// posY+2).
		if (build.high == 2 && posY + 2 <= this.m_MaxMapSize - 1 && this.mapSquares[posX, posY + 2] != null && this.mapSquares[posX, posY + 2].m_TemplateData.wide == 2)
		{
			return false;
		}
		if (build.type == (int)MapSquare.MapSquareType.MapSquareType_Farm)
		{
			return true;
		}
		// Scans from -1 to width and from -1 to height, which covers the footprint plus a one-cell
		// ring. For example, a 1×1 at (3,3) checks every cell from (2,2) to (4,4), and cells
		// outside the map are skipped. Template types are compared, not square types.
		for (int i = -1; i < width + 1; i++)
		{
			for (int j = -1; j < height + 1; j++)
			{
				if (posX + i >= 0 && posX + i < this.m_MaxMapSize && posY + j >= 0 && posY + j < this.m_MaxMapSize)
				{
					if (this.mapSquares[posX + i, posY + j] != null)
					{
						if (this.mapSquares[posX + i, posY + j].m_TemplateData.type == build.type)
						{
							return false;
						}
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Collects the 4-neighbours of (x,y) with coordinates clamped into the map. Neighbours inside
	/// the same building are expanded one step further. For a 1×2 building anchored at (x,y) this
	/// yields all six surrounding cells. At a map edge the clamped point falls back onto the
	/// building itself and is expanded again, so the result can hold duplicate points.
	/// </summary>
	private List<MapSquareManager.MapPoint> GetAroundPos(int x, int y)
	{
		MapSquare mapSquare = this.mapSquares[x, y];
		int[] dx = new int[]
		{
			-1,
			1,
			0,
			0
		};
		int[] dy = new int[]
		{
			0,
			0,
			-1,
			1
		};
		List<MapSquareManager.MapPoint> list = new List<MapSquareManager.MapPoint>();
		List<MapSquareManager.MapPoint> samePoints = new List<MapSquareManager.MapPoint>();
		for (int i = 0; i < 4; i++)
		{
			MapSquareManager.MapPoint mapPoint = default(MapSquareManager.MapPoint);
			mapPoint.x = x + dx[i];
			mapPoint.y = y + dy[i];
			mapPoint.x = ((mapPoint.x < 0) ? 0 : mapPoint.x);
			mapPoint.x = ((mapPoint.x >= this.m_MaxMapSize) ? (this.m_MaxMapSize - 1) : mapPoint.x);
			mapPoint.y = ((mapPoint.y < 0) ? 0 : mapPoint.y);
			mapPoint.y = ((mapPoint.y >= this.m_MaxMapSize) ? (this.m_MaxMapSize - 1) : mapPoint.y);
			MapSquare aroundSquare = this.mapSquares[mapPoint.x, mapPoint.y];
			if (aroundSquare == mapSquare)
			{
				samePoints.Add(mapPoint);
			}
			else
			{
				list.Add(mapPoint);
			}
		}
		foreach (MapSquareManager.MapPoint mapPoint in samePoints)
		{
			for (int i = 0; i < 4; i++)
			{
				MapSquareManager.MapPoint item = default(MapSquareManager.MapPoint);
				item.x = mapPoint.x + dx[i];
				item.y = mapPoint.y + dy[i];
				item.x = ((item.x < 0) ? 0 : item.x);
				item.x = ((item.x >= this.m_MaxMapSize) ? (this.m_MaxMapSize - 1) : item.x);
				item.y = ((item.y < 0) ? 0 : item.y);
				item.y = ((item.y >= this.m_MaxMapSize) ? (this.m_MaxMapSize - 1) : item.y);
				MapSquare aroundSquare = this.mapSquares[item.x, item.y];
				if (mapSquare != aroundSquare)
				{
					list.Add(item);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Marks the square as held and adds it to the held and border lists once each. It then drops
	/// from the border list every square whose surrounding points are all held. Finally it rebuilds
	/// the adjoin list, applies buffs and handles special square types.
	/// </summary>
	public void OnOccupySquares(MapSquare mapSquare, bool isSpyAround = false)
	{
		mapSquare.m_state = MapSquare.MapSquareState.MapSquareState_Have;
		mapSquare.m_iDistanceFromFort = 0;
		if (!this.m_listHaveSquare.Contains(mapSquare))
		{
			this.m_listHaveSquare.Add(mapSquare);
		}
		if (!this.m_listBorderSquare.Contains(mapSquare))
		{
			this.m_listBorderSquare.Add(mapSquare);
		}
		// The new square can be the last non-held neighbour of older border squares, so the whole
		// border list is checked again. The i-- after RemoveAt keeps the loop from skipping the
		// element that moves into slot i.
		for (int i = 0; i < this.m_listBorderSquare.Count; i++)
		{
			MapSquare borderSquare = this.m_listBorderSquare[i];
			int x = 0;
			int y = 0;
			this.GetPointBySquareID(borderSquare.m_iSquareID, out x, out y);
			List<MapSquareManager.MapPoint> aroundPos = this.GetAroundPos(x, y);
			bool allAroundHave = true;
			foreach (MapSquareManager.MapPoint mapPoint in aroundPos)
			{
				if (this.mapSquares[mapPoint.x, mapPoint.y].m_state != MapSquare.MapSquareState.MapSquareState_Have)
				{
					allAroundHave = false;
					break;
				}
			}
			if (allAroundHave)
			{
				this.m_listBorderSquare.RemoveAt(i);
				i--;
			}
		}
		// The adjoin list is built from the border list, so it has to be rebuilt after the border
		// list is pruned, or it would list squares next to interior ones.
		this.CalculateAdjoinSquares(isSpyAround);
		this.UpdateSquareBuff(mapSquare, true);
		if (mapSquare.m_SquareType == MapSquare.MapSquareType.MspSquareType_Church || mapSquare.m_SquareType == MapSquare.MapSquareType.MapSquareType_Bar)
		{
			// This raises current happiness by 5. UpdateSquareBuff, called above, has already
			// raised minimum happiness by 5 for the same types.
			GameData.UpdateHappiness(5);
		}
		else if (mapSquare.m_SquareType == MapSquare.MapSquareType.MapSquareType_AirPort)
		{
			// An occupied airport becomes a BrokenAirport at once. ReBuildSquare accepts the
			// change because the state was set to Have at the top of this method. The ReBuild
			// event then carries the anchor coordinates.
			this.ReBuildSquare(mapSquare, MapSquare.MapSquareType.MapSquareType_BrokenAirport);
			int posy = -1;
			int posx;
			GameManager.GetMapSquareManager().GetSquaresPos(mapSquare, out posx, out posy);
			MapEventManager.Instance.Dispatch<int, int>(EventId.ReBuild, posx, posy);
			AirportPlotMger.Instance.UpdateActionState(AirportPlotMger.AirportAction.HaveAirPort, true);
		}
		else if (mapSquare.m_SquareType == MapSquare.MapSquareType.MapSquareType_BrokenAirport)
		{
			AirportPlotMger.Instance.UpdateActionState(AirportPlotMger.AirportAction.HaveAirPort, true);
		}
		// The share is re-read after every occupation. Idle, meaning under 25 percent, notifies
		// nothing.
		OccupationMger.OccupationType occupationType = this.OccupationType;
		if (occupationType == OccupationMger.OccupationType.Idle)
		{
			return;
		}
		OccupationMger.Instance.OnSquareOccupationCall(occupationType);
	}

	/// <summary>
	/// The share is the number of held buildings divided by the number of distinct buildings, and
	/// the cast forces float division. For example, 30 of 100 gives 0.3, which is Quarter, and 75
	/// of 100 gives ThreeQuarters.
	/// </summary>
	public OccupationMger.OccupationType OccupationType
	{
		get
		{
			OccupationMger.OccupationType result = OccupationMger.OccupationType.Idle;
			float share = (float)this.m_listHaveSquare.Count / this.TotalBuilds.Count;
			if (share >= 1f)
			{
				result = OccupationMger.OccupationType.All;
			}
			else if (share >= 0.75f)
			{
				result = OccupationMger.OccupationType.ThreeQuarters;
			}
			else if (share >= 0.5f)
			{
				result = OccupationMger.OccupationType.Half;
			}
			else if (share >= 0.25f)
			{
				result = OccupationMger.OccupationType.Quarter;
			}
			return result;
		}
	}

	/// <summary>
	/// Rebuilds the adjoin list from scratch out of every non-held point around each border square,
	/// adding each square once. With isSpyAround true, those squares are also set to Spy, including
	/// ones that were Spy already.
	/// </summary>
	public void CalculateAdjoinSquares(bool isSpyAround = false)
	{
		this.m_listAdjoinSquare.Clear();
		for (int i = 0; i < this.m_listBorderSquare.Count; i++)
		{
			MapSquare mapSquare = this.m_listBorderSquare[i];
			int x = 0;
			int y = 0;
			this.GetPointBySquareID(mapSquare.m_iSquareID, out x, out y);
			List<MapSquareManager.MapPoint> aroundPos = this.GetAroundPos(x, y);
			foreach (MapSquareManager.MapPoint mapPoint in aroundPos)
			{
				if (this.mapSquares[mapPoint.x, mapPoint.y].m_state != MapSquare.MapSquareState.MapSquareState_Have)
				{
					if (isSpyAround)
					{
						this.mapSquares[mapPoint.x, mapPoint.y].m_state = MapSquare.MapSquareState.MapSquareState_Spy;
					}
					if (!this.m_listAdjoinSquare.Contains(this.mapSquares[mapPoint.x, mapPoint.y]))
					{
						this.m_listAdjoinSquare.Add(this.mapSquares[mapPoint.x, mapPoint.y]);
					}
				}
			}
		}
	}

	/// <summary>
	/// Removes the square from the held and border lists. Its held neighbours now touch a non-held
	/// square, so they join the border list, and RemoveAll first drops those already listed to
	/// avoid duplicates. The lost square becomes Spy with 2 zombies.
	/// </summary>
	public void OnLoseSquares(MapSquare mapSquare)
	{
		this.m_listHaveSquare.Remove(mapSquare);
		this.m_listBorderSquare.Remove(mapSquare);
		int x = 0;
		int y = 0;
		this.GetPointBySquareID(mapSquare.m_iSquareID, out x, out y);
		List<MapSquareManager.MapPoint> aroundPos = this.GetAroundPos(x, y);
		List<MapSquare> haveNeighbours = new List<MapSquare>();
		foreach (MapSquareManager.MapPoint mapPoint in aroundPos)
		{
			if (this.mapSquares[mapPoint.x, mapPoint.y].m_state == MapSquare.MapSquareState.MapSquareState_Have && !haveNeighbours.Contains(this.mapSquares[mapPoint.x, mapPoint.y]))
			{
				haveNeighbours.Add(this.mapSquares[mapPoint.x, mapPoint.y]);
			}
		}
		haveNeighbours.RemoveAll((MapSquare p) => this.m_listBorderSquare.Contains(p));
		this.m_listBorderSquare.AddRange(haveNeighbours);
		// The state is changed before CalculateAdjoinSquares runs, so the lost square is picked up
		// as an adjoin square of its neighbours.
		mapSquare.m_state = MapSquare.MapSquareState.MapSquareState_Spy;
		mapSquare.m_iNumZombies = 2;
		this.CalculateAdjoinSquares(false);
		this.UpdateSquareBuff(mapSquare, false);
		if (mapSquare.m_currentMission != null)
		{
			mapSquare.m_currentMission.LostThisSquare = true;
		}
		if (mapSquare.m_SquareType == MapSquare.MapSquareType.MapSquareType_BrokenAirport)
		{
			AirportPlotMger.Instance.UpdateActionState(AirportPlotMger.AirportAction.HaveAirPort, false);
		}
	}

	/// <summary>
	/// Swaps a held square's template for one of the same footprint with the new type. The order
	/// matters because UpdateSquareBuff reads m_TemplateData: the old effects are removed before
	/// the swap and the new effects are added after it. If the lookup returns null, the second
	/// UpdateSquareBuff does nothing because it returns early on a null template.
	/// </summary>
	public void ReBuildSquare(MapSquare square, MapSquare.MapSquareType targetType)
	{
		if (square == null)
		{
			return;
		}
		if (targetType == square.m_SquareType)
		{
			return;
		}
		if (square.m_state != MapSquare.MapSquareState.MapSquareState_Have)
		{
			GuiLog.Log("错误：目标区域未被占领，不能改建");
			return;
		}
		this.UpdateSquareBuff(square, false);
		BuildItem buildBySizeAndType = ConfigManager.Instance.GetBuildBySizeAndType(square.m_TemplateData.wide, square.m_TemplateData.high, targetType);
		square.m_SquareType = targetType;
		square.m_TemplateData = buildBySizeAndType;
		this.UpdateSquareBuff(square, true);
	}

	/// <summary>
	/// With gotOrLost true the square's effects are added, and with false they are subtracted. The
	/// fertilizer flag is read at call time and adds 1 per producing square, so a template food of
	/// 3 gives 4.
	/// </summary>
	private void UpdateSquareBuff(MapSquare square, bool gotOrLost)
	{
		if (square == null || square.m_TemplateData == null)
		{
			return;
		}
		int food = square.m_TemplateData.food;
		if (food > 0)
		{
			if (ScienceManager.TECH_FOOD_FERTILIZER)
			{
				food++;
			}
			GameData.UpdateDailyFoodOutPut(gotOrLost ? food : (-food));
		}
		if (square.m_TemplateData.live > 0)
		{
			int outputPopulation = gotOrLost ? square.m_TemplateData.live : (-square.m_TemplateData.live);
			GameData.UpdatePopulation(outputPopulation);
		}
		if (square.m_SquareType == MapSquare.MapSquareType.MspSquareType_Church || square.m_SquareType == MapSquare.MapSquareType.MapSquareType_Bar)
		{
			GameData.UpdateMinHappiness(gotOrLost ? 5 : (-5));
		}
	}

	/// <summary>
	/// Sends a show or hide notice to the anchor of each held square of the type that has no
	/// mission. Graveyards whose width plus height is 2, meaning 1×1, are removed first, so only
	/// larger graveyards get notices.
	/// </summary>
	public void ActiveTypeSquareNotice(MapSquare.MapSquareType type, bool active)
	{
		List<MapSquare> typeSquare = this.GetTypeSquare(type, true);
		if (Tools.IsListNullOrEmpty<MapSquare>(typeSquare))
		{
			return;
		}
		if (type == MapSquare.MapSquareType.MapSquareType_GraveYard)
		{
			typeSquare.RemoveAll((MapSquare item) => item.m_TemplateData.high + item.m_TemplateData.wide == 2);
		}
		EventId e = active ? EventId.ShowSquareNotice : EventId.HideSquareNotice;
		for (int i = 0; i < typeSquare.Count; i++)
		{
			int posx = 0;
			int posy = 0;
			this.GetSquaresPos(typeSquare[i], out posx, out posy);
			MapEventManager.Instance.Dispatch<int, int>(e, posx, posy);
		}
	}

	/// <summary>
	/// Reverses the i*1000+j encoding, for example 7012 gives (7,12). This holds only while y stays
	/// below 1000.
	/// </summary>
	private void GetPointBySquareID(int squareID, out int posx, out int posy)
	{
		posx = squareID / 1000;
		posy = squareID % 1000;
	}

	public void GetSquaresPos(MapSquare mapSquare, out int posx, out int posy)
	{
		this.GetPointBySquareID(mapSquare.m_iSquareID, out posx, out posy);
	}

	/// <summary>
	/// Returns 0 for a held square and 1 for one in the adjoin list. Otherwise it returns the
	/// smallest Manhattan distance between anchors and any border square, for example (5,2) against
	/// (3,3) gives 3. It returns 999 when the border list is empty, and it also writes the result
	/// to m_iDistanceFromFort.
	/// </summary>
	public int OnSquaresDistance(MapSquare mapSquare)
	{
		if (mapSquare.m_state == MapSquare.MapSquareState.MapSquareState_Have)
		{
			mapSquare.m_iDistanceFromFort = 0;
			return mapSquare.m_iDistanceFromFort;
		}
		mapSquare.m_iDistanceFromFort = 999;
		foreach (MapSquare adjoinSquare in this.m_listAdjoinSquare)
		{
			if (adjoinSquare == mapSquare)
			{
				mapSquare.m_iDistanceFromFort = 1;
				return mapSquare.m_iDistanceFromFort;
			}
		}
		int c = 0;
		int r = 0;
		this.GetPointBySquareID(mapSquare.m_iSquareID, out c, out r);
		foreach (MapSquare borderSquare in this.m_listBorderSquare)
		{
			int borderX = 0;
			int borderY = 0;
			this.GetPointBySquareID(borderSquare.m_iSquareID, out borderX, out borderY);
			int dx = Math.Abs(borderX - c);
			int dy = Math.Abs(borderY - r);
			if (mapSquare.m_iDistanceFromFort > dx + dy)
			{
				mapSquare.m_iDistanceFromFort = dx + dy;
			}
		}
		return mapSquare.m_iDistanceFromFort;
	}

	/// <summary>
	/// Returns true if any of the four neighbours of the anchor is not NoSpy. At a map edge the
	/// clamped neighbour is the anchor cell, so the square's own state counts in that direction.
	/// </summary>
	public bool IsCanSpySquares(MapSquare mapSquare)
	{
		int posx = 0;
		int posy = 0;
		this.GetPointBySquareID(mapSquare.m_iSquareID, out posx, out posy);
		int x = (posx - 1 >= 0) ? (posx - 1) : 0;
		int y = posy;
		if (this.mapSquares[x, y].m_state != MapSquare.MapSquareState.MapSquareState_NoSpy)
		{
			return true;
		}
		x = ((posx + 1 < this.m_MaxMapSize) ? (posx + 1) : (this.m_MaxMapSize - 1));
		y = posy;
		if (this.mapSquares[x, y].m_state != MapSquare.MapSquareState.MapSquareState_NoSpy)
		{
			return true;
		}
		x = posx;
		y = ((posy - 1 >= 0) ? (posy - 1) : 0);
		if (this.mapSquares[x, y].m_state != MapSquare.MapSquareState.MapSquareState_NoSpy)
		{
			return true;
		}
		x = posx;
		y = ((posy + 1 < this.m_MaxMapSize) ? (posy + 1) : (this.m_MaxMapSize - 1));
		return this.mapSquares[x, y].m_state != MapSquare.MapSquareState.MapSquareState_NoSpy;
	}

	/// <summary>
	/// Finds the nearest footprint cell of any border square by Manhattan distance, keeping the
	/// first one found on ties. If that cell is one step away it is the result. Otherwise the
	/// result is the around point closest to it, with ties broken at random. The output stays at
	/// the old position when the input is off the map or the border list is empty.
	/// </summary>
	public void FindNextPosToHaveSquare(int oldPosX, int oldPosY, out int nextPosX, out int nextPosY, int nextStep)
	{
		nextPosX = oldPosX;
		nextPosY = oldPosY;
		if (oldPosX < 0 || oldPosX >= this.m_MaxMapSize)
		{
			return;
		}
		if (oldPosY < 0 || oldPosY >= this.m_MaxMapSize)
		{
			return;
		}
		int minDistance = 999;
		MapSquare nearestSquare = null;
		int targetX = 0;
		int targetY = 0;
		foreach (MapSquare borderSquare in this.m_listBorderSquare)
		{
			int borderX = 0;
			int borderY = 0;
			this.GetPointBySquareID(borderSquare.m_iSquareID, out borderX, out borderY);
			for (int i = 0; i < borderSquare.m_TemplateData.wide; i++)
			{
				for (int j = 0; j < borderSquare.m_TemplateData.high; j++)
				{
					int dx = Math.Abs(borderX + i - oldPosX);
					int dy = Math.Abs(borderY + j - oldPosY);
					int distance = dx + dy;
					if (distance < minDistance)
					{
						minDistance = distance;
						nearestSquare = borderSquare;
						targetX = borderX + i;
						targetY = borderY + j;
					}
				}
			}
		}
		if (nearestSquare == null)
		{
			return;
		}
		// For example, from (2,2) with target (5,2) the around points score (1,2)=4, (3,2)=2,
		// (2,1)=4 and (2,3)=4, so the step is (3,2).
		if (Math.Abs(targetX - oldPosX) + Math.Abs(targetY - oldPosY) == 1)
		{
			nextPosX = targetX;
			nextPosY = targetY;
			return;
		}
		List<MapSquareManager.MapPoint> aroundPos = this.GetAroundPos(oldPosX, oldPosY);
		minDistance = 999;
		List<MapSquareManager.MapPoint> nearestPoints = new List<MapSquareManager.MapPoint>();
		foreach (MapSquareManager.MapPoint mapPoint in aroundPos)
		{
			int dx = Mathf.Abs(mapPoint.x - targetX);
			int dy = Mathf.Abs(mapPoint.y - targetY);
			int distance = dx + dy;
			if (distance < minDistance)
			{
				nearestPoints.Clear();
				minDistance = distance;
				nearestPoints.Add(mapPoint);
			}
			else if (distance == minDistance)
			{
				nearestPoints.Add(mapPoint);
			}
		}
		MapSquareManager.MapPoint nextPoint = nearestPoints[UnityEngine.Random.Range(0, nearestPoints.Count)];
		nextPosX = nextPoint.x;
		nextPosY = nextPoint.y;
	}

	/// <summary>
	/// Starts from the square's anchor and returns the square at the chosen step. Because the int
	/// overload leaves the position unchanged when it finds nothing, the result can be the same
	/// square.
	/// </summary>
	public MapSquare FindNextPosToHaveSquare(MapSquare square, int nexStep)
	{
		int posx = 0;
		int posy = 0;
		this.GetSquaresPos(square, out posx, out posy);
		int nextPosX = 0;
		int nextPosY = 0;
		this.FindNextPosToHaveSquare(posx, posy, out nextPosX, out nextPosY, nexStep);
		if (nextPosX < 0 || nextPosX >= this.m_MaxMapSize)
		{
			return null;
		}
		if (nextPosY < 0 || nextPosY >= this.m_MaxMapSize)
		{
			return null;
		}
		return this.mapSquares[nextPosX, nextPosY];
	}

	/// <summary>
	/// Returns null for coordinates outside the grid instead of throwing.
	/// </summary>
	public MapSquare GetMapSquare(int posx, int posy)
	{
		if (posx < 0 || posx >= this.m_MaxMapSize)
		{
			return null;
		}
		if (posy < 0 || posy >= this.m_MaxMapSize)
		{
			return null;
		}
		return this.mapSquares[posx, posy];
	}

	public MapSquare GetMapSquare(int squareID)
	{
		int posx;
		int posy;
		this.GetPointBySquareID(squareID, out posx, out posy);
		return this.GetMapSquare(posx, posy);
	}

	/// <summary>
	/// Gathers up to count squares for a loss, starting with the square at (posx,posy) whatever its
	/// state. Each of up to 5 rounds adds new held 4-neighbours of the current position until count
	/// is reached. The next round then starts from the anchor of the last added square, which stays
	/// the same if nothing was added.
	/// </summary>
	public List<MapSquare> GetMapLoseSquare(int posx, int posy, int count)
	{
		List<MapSquare> list = new List<MapSquare>();
		if (posx < 0 || posx >= this.m_MaxMapSize)
		{
			return list;
		}
		if (posy < 0 || posy >= this.m_MaxMapSize)
		{
			return list;
		}
		list.Add(this.mapSquares[posx, posy]);
		for (int i = 0; i < 5; i++)
		{
			List<MapSquare> mapSquaresHaveRound = this.GetMapSquaresHaveRound(posx, posy);
			for (int j = 0; j < mapSquaresHaveRound.Count; j++)
			{
				bool isNew = true;
				foreach (MapSquare mapSquare in list)
				{
					if (mapSquare == mapSquaresHaveRound[j])
					{
						isNew = false;
						break;
					}
				}
				if (isNew)
				{
					if (list.Count >= count)
					{
						break;
					}
					list.Add(mapSquaresHaveRound[j]);
				}
			}
			if (list.Count >= count)
			{
				break;
			}
			this.GetPointBySquareID(list[list.Count - 1].m_iSquareID, out posx, out posy);
		}
		return list;
	}

	/// <summary>
	/// Returns the held squares among the four clamped neighbours. At an edge the clamped cell is
	/// (posx,posy) itself, and a multi-cell neighbour can appear twice.
	/// </summary>
	private List<MapSquare> GetMapSquaresHaveRound(int posx, int posy)
	{
		List<MapSquare> list = new List<MapSquare>();
		int x = (posx - 1 >= 0) ? (posx - 1) : 0;
		int y = posy;
		if (this.mapSquares[x, y].m_state == MapSquare.MapSquareState.MapSquareState_Have)
		{
			list.Add(this.mapSquares[x, y]);
		}
		x = ((posx + 1 >= this.m_MaxMapSize) ? (this.m_MaxMapSize - 1) : (posx + 1));
		y = posy;
		if (this.mapSquares[x, y].m_state == MapSquare.MapSquareState.MapSquareState_Have)
		{
			list.Add(this.mapSquares[x, y]);
		}
		x = posx;
		y = ((posy - 1 >= 0) ? (posy - 1) : 0);
		if (this.mapSquares[x, y].m_state == MapSquare.MapSquareState.MapSquareState_Have)
		{
			list.Add(this.mapSquares[x, y]);
		}
		x = posx;
		y = ((posy + 1 >= this.m_MaxMapSize) ? (this.m_MaxMapSize - 1) : (posy + 1));
		if (this.mapSquares[x, y].m_state == MapSquare.MapSquareState.MapSquareState_Have)
		{
			list.Add(this.mapSquares[x, y]);
		}
		return list;
	}

	/// <summary>
	/// Lists cells that are not held, have no mission, are not an airport or town hall, and had
	/// zombies cleared more than 2 days ago, for example cleared on day 10 gives eligibility from
	/// day 13. It loops over cells, so a multi-cell building appears once per cell.
	/// </summary>
	public List<MapSquare> spawnSquares()
	{
		List<MapSquare> list = new List<MapSquare>();
		for (int i = 0; i < this.mapSquares.GetLength(0); i++)
		{
			for (int j = 0; j < this.mapSquares.GetLength(1); j++)
			{
				MapSquare mapSquare = this.mapSquares[i, j];
				if (mapSquare.m_state != MapSquare.MapSquareState.MapSquareState_Have && mapSquare.m_currentMission == null && GameData.G_iDay > mapSquare.m_iClearZombiesDay + 2 && mapSquare.m_SquareType != MapSquare.MapSquareType.MapSquareType_AirPort && mapSquare.m_SquareType != MapSquare.MapSquareType.MapSquareType_TownHall)
				{
					list.Add(mapSquare);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Applies the same tests as spawnSquares, then drops squares at distance 0 or 1 from held
	/// land. Short-circuiting means OnSquaresDistance, which writes m_iDistanceFromFort, runs only
	/// on squares that pass the earlier tests.
	/// </summary>
	public List<MapSquare> ZombifiedSquares()
	{
		List<MapSquare> list = new List<MapSquare>();
		for (int i = 0; i < this.mapSquares.GetLength(0); i++)
		{
			for (int j = 0; j < this.mapSquares.GetLength(1); j++)
			{
				MapSquare mapSquare = this.mapSquares[i, j];
				if (mapSquare.m_state != MapSquare.MapSquareState.MapSquareState_Have && mapSquare.m_currentMission == null && GameData.G_iDay > mapSquare.m_iClearZombiesDay + 2 && mapSquare.m_SquareType != MapSquare.MapSquareType.MapSquareType_AirPort && mapSquare.m_SquareType != MapSquare.MapSquareType.MapSquareType_TownHall && this.OnSquaresDistance(mapSquare) > 1)
				{
					list.Add(mapSquare);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Lists non-held cells whose OnSquaresDistance lies within minRange to maxRange inclusive.
	/// Multi-cell buildings appear once per cell.
	/// </summary>
	public List<MapSquare> SpawnSquares(int minRange, int maxRange)
	{
		List<MapSquare> list = new List<MapSquare>();
		for (int i = 0; i < this.mapSquares.GetLength(0); i++)
		{
			for (int j = 0; j < this.mapSquares.GetLength(1); j++)
			{
				MapSquare mapSquare = this.mapSquares[i, j];
				if (mapSquare.m_state != MapSquare.MapSquareState.MapSquareState_Have)
				{
					int distance = this.OnSquaresDistance(mapSquare);
					if (distance >= minRange && distance <= maxRange)
					{
						list.Add(mapSquare);
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Lazily caches the distinct buildings in the grid. Rebuilding a square keeps the same object,
	/// so the cached count stays valid until InitMap clears it.
	/// </summary>
	public List<MapSquare> TotalBuilds
	{
		get
		{
			if (Tools.IsListNullOrEmpty<MapSquare>(this.totalBuilds))
			{
				this.totalBuilds = new List<MapSquare>();
				for (int i = 0; i < this.mapSquares.GetLength(0); i++)
				{
					for (int j = 0; j < this.mapSquares.GetLength(1); j++)
					{
						MapSquare mapSquare = this.mapSquares[i, j];
						if (!this.totalBuilds.Contains(mapSquare))
						{
							this.totalBuilds.Add(mapSquare);
						}
					}
				}
			}
			return this.totalBuilds;
		}
	}

	/// <summary>
	/// Returns the distinct squares around the given square that are not held, deduplicating the
	/// repeated points GetAroundPos can return.
	/// </summary>
	private List<MapSquare> GetRoundMapSquares(MapSquare square)
	{
		int x;
		int y;
		this.GetPointBySquareID(square.m_iSquareID, out x, out y);
		List<MapSquareManager.MapPoint> aroundPos = this.GetAroundPos(x, y);
		List<MapSquare> list = new List<MapSquare>();
		foreach (MapSquareManager.MapPoint mapPoint in aroundPos)
		{
			if (!list.Contains(this.mapSquares[mapPoint.x, mapPoint.y]))
			{
				list.Add(this.mapSquares[mapPoint.x, mapPoint.y]);
			}
		}
		return list.FindAll((MapSquare p) => p.m_state != MapSquare.MapSquareState.MapSquareState_Have);
	}

	/// <summary>
	/// Moves every survivor into the non-held neighbouring squares. Each neighbour gets an equal
	/// share and the last gets what remains, for example 7 survivors over 3 neighbours gives 2, 2
	/// and 3. If there are fewer survivors than neighbours the share is 0, so the last neighbour
	/// takes them all.
	/// </summary>
	public void MoveSurivers(MapSquare mapSquare)
	{
		if (mapSquare == null)
		{
			Tools.LogError("错误：区域为空");
			return;
		}
		if (mapSquare.m_iNumSurvivor == 0)
		{
			return;
		}
		List<MapSquare> roundMapSquares = this.GetRoundMapSquares(mapSquare);
		if (Tools.IsListNullOrEmpty<MapSquare>(roundMapSquares))
		{
			Tools.Log("没有相邻区域,无法移动幸存者");
			return;
		}
		int share = mapSquare.m_iNumSurvivor / roundMapSquares.Count;
		for (int i = 0; i < roundMapSquares.Count; i++)
		{
			// mapSquare.m_iNumSurvivor has already been reduced by the earlier shares, so on the
			// last pass it holds exactly the remainder.
			int moved = (i != roundMapSquares.Count - 1) ? share : mapSquare.m_iNumSurvivor;
			mapSquare.m_iNumSurvivor -= moved;
			if (moved > 0)
			{
				roundMapSquares[i].m_iNumSurvivor += moved;
				int posy = -1;
				int posx;
				GameManager.GetMapSquareManager().GetSquaresPos(roundMapSquares[i], out posx, out posy);
				MapEventManager.Instance.Dispatch<int, int>(EventId.UpdateResources, posx, posy);
			}
		}
	}

	/// <summary>
	/// A cell can be clicked when it is not NoSpy, or when any cell in its template footprint plus
	/// a one-cell ring is not NoSpy. The ring is measured from (x,y), so for a 1×1 at (4,4) the
	/// cells (3,3) through (5,5) are checked.
	/// </summary>
	public bool CanClick(int x, int y)
	{
		if (this.mapSquares[x, y].m_state != MapSquare.MapSquareState.MapSquareState_NoSpy)
		{
			return true;
		}
		int size = this.mapSquares.GetLength(0);
		int wide = this.mapSquares[x, y].m_TemplateData.wide;
		int high = this.mapSquares[x, y].m_TemplateData.high;
		for (int i = -1; i <= wide; i++)
		{
			for (int j = -1; j <= high; j++)
			{
				if (x + i < size && x + i >= 0 && y + j < size && y + j >= 0)
				{
					if (this.mapSquares[x + i, y + j].m_state != MapSquare.MapSquareState.MapSquareState_NoSpy)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the coordinates of every held cell, so a multi-cell building gives one entry per
	/// cell. The length of dimension 0 is used for both axes because the grid is square.
	/// </summary>
	public List<Vector2Int> GetRecoverAreasIndex()
	{
		List<Vector2Int> list = new List<Vector2Int>();
		int length = this.mapSquares.GetLength(0);
		for (int i = 0; i < length; i++)
		{
			for (int j = 0; j < length; j++)
			{
				if (this.mapSquares[i, j].m_state == MapSquare.MapSquareState.MapSquareState_Have)
				{
					list.Add(new Vector2Int(i, j));
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Returns every Spy cell in the same per-cell way, using the same square-grid assumption.
	/// </summary>
	public List<Vector2Int> GetSearchAreasIndex()
	{
		List<Vector2Int> list = new List<Vector2Int>();
		int length = this.mapSquares.GetLength(0);
		for (int i = 0; i < length; i++)
		{
			for (int j = 0; j < length; j++)
			{
				if (this.mapSquares[i, j].m_state == MapSquare.MapSquareState.MapSquareState_Spy)
				{
					list.Add(new Vector2Int(i, j));
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Compares m_SquareType, not the template type, so a rebuilt square counts as its new type.
	/// </summary>
	public bool HaveThisTypeSquare(MapSquare.MapSquareType type)
	{
		if (Tools.IsListNullOrEmpty<MapSquare>(this.m_listHaveSquare))
		{
			return false;
		}
		for (int i = 0; i < this.m_listHaveSquare.Count; i++)
		{
			if (type == this.m_listHaveSquare[i].m_SquareType)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns null, not an empty list, when nothing is held, so callers have to check for null.
	/// With noMission true, squares that already have a mission are skipped.
	/// </summary>
	public List<MapSquare> GetTypeSquare(MapSquare.MapSquareType type, bool noMission = true)
	{
		if (Tools.IsListNullOrEmpty<MapSquare>(this.m_listHaveSquare))
		{
			return null;
		}
		List<MapSquare> list = new List<MapSquare>();
		for (int i = 0; i < this.m_listHaveSquare.Count; i++)
		{
			if (type == this.m_listHaveSquare[i].m_SquareType)
			{
				if (noMission)
				{
					if (this.m_listHaveSquare[i].m_currentMission != null)
					{
						continue;
					}
				}
				if (!list.Contains(this.m_listHaveSquare[i]))
				{
					list.Add(this.m_listHaveSquare[i]);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Collects held hospitals, houses and apartments, optionally only those without a mission, and
	/// sorts hospitals to the front. List.Sort is not stable, so the order among the other squares
	/// is not kept.
	/// </summary>
	public List<MapSquare> GetRecoverySquare(bool noMission = true)
	{
		if (Tools.IsListNullOrEmpty<MapSquare>(this.m_listHaveSquare))
		{
			return null;
		}
		MapSquare.MapSquareType[] recoveryTypes = new MapSquare.MapSquareType[]
		{
			MapSquare.MapSquareType.MapSquareType_Hospital,
			MapSquare.MapSquareType.MapSquareType_House,
			MapSquare.MapSquareType.MapSquareType_Apartment
		};
		List<MapSquare> list = new List<MapSquare>();
		for (int i = 0; i < this.m_listHaveSquare.Count; i++)
		{
			if (recoveryTypes.Contains(this.m_listHaveSquare[i].m_SquareType))
			{
				if (!noMission || this.m_listHaveSquare[i].m_currentMission == null)
				{
					list.Add(this.m_listHaveSquare[i]);
				}
			}
		}
		if (list.Count > 0)
		{
			list.Sort(delegate(MapSquare a, MapSquare b)
			{
				bool aIsHospital = a.m_SquareType == MapSquare.MapSquareType.MapSquareType_Hospital;
				bool bIsHospital = b.m_SquareType == MapSquare.MapSquareType.MapSquareType_Hospital;
				int result;
				if (aIsHospital && bIsHospital)
				{
					result = 0;
				}
				else if (aIsHospital)
				{
					result = -1;
				}
				else if (bIsHospital)
				{
					result = 1;
				}
				else
				{
					result = 0;
				}
				return result;
			});
		}
		return list;
	}

	/// <summary>
	/// Pairs the i-th injured player with the i-th recovery square, one player per square. It
	/// returns false when there are fewer squares than players, for example 3 players and 2 squares
	/// gives placed = 2 and false. Missions already started are not undone.
	/// </summary>
	public bool TryAddInjuredMission(List<Player> injuredPlayers)
	{
		if (Tools.IsListNullOrEmpty<Player>(injuredPlayers))
		{
			return true;
		}
		int count = injuredPlayers.Count;
		List<MapSquare> recoverySquare = this.GetRecoverySquare(true);
		if (Tools.IsListNullOrEmpty<MapSquare>(recoverySquare))
		{
			return false;
		}
		int placed = 0;
		for (int i = 0; i < recoverySquare.Count; i++)
		{
			if (count <= i)
			{
				return true;
			}
			if (!this.AddSqureInjuredMission(recoverySquare[i], injuredPlayers[i]))
			{
				return false;
			}
			placed = i + 1;
		}
		return placed >= count;
	}

	/// <summary>
	/// Sends the single player to the first recovery square, which is a hospital whenever a free
	/// one is held.
	/// </summary>
	public bool TryAddInjuredMission(Player injuredPlayer)
	{
		if (injuredPlayer == null)
		{
			return true;
		}
		List<MapSquare> recoverySquare = this.GetRecoverySquare(true);
		if (Tools.IsListNullOrEmpty<MapSquare>(recoverySquare))
		{
			return false;
		}
		return this.AddSqureInjuredMission(recoverySquare[0], injuredPlayer);
	}

	/// <summary>
	/// Builds a hospital mission on the square using the hospital mission template. The player's
	/// current mission is released before the player is added as executor, and only then does the
	/// mission begin.
	/// </summary>
	private bool AddSqureInjuredMission(MapSquare square, Player player)
	{
		if (square == null || player == null)
		{
			Tools.Log("添加医疗任务失败：区域或角色无效");
			return false;
		}
		MissionHospital missionHospital = new MissionHospital();
		missionHospital.SetMapSquare(square);
		BuildMenuItem missionTemplate = ConfigManager.Instance.BuildMenuConfig.GetItemById((int)BaseMission.MissionType.MissionType_Hospital);
		missionHospital.SetMissionTemplate(missionTemplate);
		player.ReleaseMission();
		missionHospital.AddExecutor(player);
		missionHospital.MissionBegin();
		return true;
	}

	/// <summary>
	/// The held buildings, each listed once.
	/// </summary>
	public List<MapSquare> m_listHaveSquare;

	/// <summary>
	/// The held squares that still have a non-held square among their around points.
	/// </summary>
	public List<MapSquare> m_listBorderSquare;

	/// <summary>
	/// The non-held squares next to the border, rebuilt by CalculateAdjoinSquares and used by
	/// OnSquaresDistance as distance 1.
	/// </summary>
	public List<MapSquare> m_listAdjoinSquare;

	/// <summary>
	/// Cache behind TotalBuilds, holding each distinct building once.
	/// </summary>
	private List<MapSquare> totalBuilds;

	/// <summary>
	/// Indexed [x, y]. Every cell of a multi-cell building refers to the same MapSquare object.
	/// </summary>
	public MapSquare[,] mapSquares;

	/// <summary>
	/// Side length of the square grid. It must stay below 1000 for the square ID encoding to decode
	/// correctly.
	/// </summary>
	public int m_MaxMapSize;

	[NonSerialized]
	private ConfigManager cfgManager;

	/// <summary>
	/// A grid coordinate produced by GetAroundPos and always clamped inside the map.
	/// </summary>
	public struct MapPoint
	{
		public int x;

		public int y;
	}
}
