/*
 * Groups TrailerData records from DataBaseManager into one TrailerFormatData per trailer ID, each
 * holding its lines sorted by dialog code. checkTrailer finds a group by level and start/end flag
 * and passes it to ViewTrailerManager, or runs the callback at once when none matches. The lazy
 * singleton reads the records on first access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DatabaseExporter;
using AutoGenerator;

public class TrailerManager
{
	private List<TrailerFormatData> dataList = new List<TrailerFormatData>();

	public TrailerManager()
	{
		List<AutoGenerator.TrailerData> list = DataBaseManager.Instance.TrailerDataRecords;
		int listCount = list.Count;
		for (int i = 0; i < listCount; i++)
		{
			AutoGenerator.TrailerData tempData = list[i];
			// Linear search of the groups built so far; a later record with a known ID joins that
			// group.
			TrailerFormatData formatData = dataList.Find(item => item.trailerID == tempData.TrailerID);

			if (formatData == null)
			{
				dataList.Add(new TrailerFormatData(tempData));
			}
			else
			{
				formatData.addTrailerData(tempData);
			}
		}
	}

	/// <summary>
	/// 检查指定关卡是否需要预播放预告片
	/// </summary>
	/// <param name="levelID"></param>
	/// <param name="atStart"></param>
	public void checkTrailer(int levelID, bool atStart = true, Action trailerFinishBackcall = null)
	{
		// The first group matching both level and start flag wins.
		TrailerFormatData formatData = dataList.Find(item => item.levelID == levelID && item.atStart == atStart);

		if (formatData == null)
		{
			// With no trailer the callback still runs, so callers continue either way.
			if (trailerFinishBackcall != null)
			{
				trailerFinishBackcall();
			}
		}
		else
		{
			ViewTrailerManager.Instance.showTrailer(formatData, trailerFinishBackcall, true);
		}
	}

	#region 单例
	protected static TrailerManager _Instance = null;
	public static TrailerManager Instance
	{
		get
		{
			if (null == _Instance)
			{
				_Instance = new TrailerManager();
			}
			return _Instance;
		}
	}
	#endregion
}

public class TrailerFormatData
{
	public int trailerID;
	public int levelID;
	public bool atStart;
	public bool pauseGame; // 是否暂停游戏
	public bool NpcAtRight;// Npc是否在右侧
	public bool needShowBg;// 是否需要弹框背景
	public int textSpaceY; // 文字纵向间距
	public List<AutoGenerator.TrailerData> dataList = new List<AutoGenerator.TrailerData>();

	public TrailerFormatData(AutoGenerator.TrailerData data)
	{
		trailerID = data.TrailerID;
		levelID = data.BelongLevelID;
		atStart = data.PlayAtStart;
		// These display settings take fixed defaults, not values from the record.
		pauseGame = true;
		NpcAtRight = true;
		needShowBg = false;
		textSpaceY = 0;

		addTrailerData(data);
	}

	public void addTrailerData(AutoGenerator.TrailerData data)
	{
		bool isFind = false;

		// 按对白顺序添加
		for (int i = dataList.Count - 1; i > -1; i--)
		{
			// Scans from the end for the last smaller code; e.g. adding 2 to [1,3] inserts at
			// index 1, and an equal code goes before the existing ones.
			if (data.DialogCode > dataList[i].DialogCode)
			{
				dataList.Insert(i + 1, data);
				isFind = true;
				break;
			}
		}
		if (isFind == false)
		{
			// No smaller code was found, or the list is empty, so the line goes first.
			dataList.Insert(0, data);
		}
	}

}
