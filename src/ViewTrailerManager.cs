/*
 * Shows a trailer as a dialog panel. showTrailer sets the sides, role and spacing, then
 * toNextDialog walks the lines while Update types each one out a character per intervalTime. The
 * skip button first completes a line, then advances. After the last line the panel hides, the game
 * resumes if paused and the callback runs. The instance is built from a Resources prefab under
 * ViewTutorialRoot on first use.
 */
using UnityEngine;
using System;

public class ViewTrailerManager : MonoBehaviour
{
	public UILabel DialogText;
	public UIAnchor NpcAnchor;
	public GameObject Npc;
	public UIAnchor RoleAnchor;
	public GameObject[] RoleList;
	public GameObject trailerBg; // 弹窗背景

	#region 单例
	protected static ViewTrailerManager _Instance = null;
	public static ViewTrailerManager Instance
	{
		get
		{
			if (null == _Instance)
			{
				// 创建一个
				GameObject pre = Resources.Load("UI/Gwp/ViewTrailer") as GameObject;
				GameObject obj = GameObject.Instantiate(pre) as GameObject;
				// Reparenting keeps the world position, so the prefab's local position is saved
				// and restored, and its scale is reset to one.
				Vector3 localPosition = obj.transform.localPosition;
				obj.transform.parent = ViewTutorialRoot.Instance.transform;
				obj.transform.localPosition = localPosition;
				obj.transform.localScale = Vector3.one;
				_Instance = obj.GetComponent<ViewTrailerManager>();
			}
			return _Instance;
		}
	}

	protected void OnDestroy()
	{
		// Only the live instance clears the field, so destroying another copy leaves it intact.
		if (this == _Instance)
		{
			_Instance = null;
		}
	}
	#endregion



	/// <summary>
	/// Static, so other code can read it without going through Instance and creating the panel.
	/// </summary>
	private static bool showViewTrailer; // 是否显示预告片界面
	public static bool ShowViewTrailer
	{
		get { return showViewTrailer; }
	}


	private TrailerFormatData trailerFormatData;
	private Action trailerFinishBackcall;
	public float intervalTime = 0.2f;

	private GameObject currentRole; // 当前玩家显示role
	private int dialogIndex;
	private string currentDialogText = string.Empty;
	private char[] tipTextArr;
	private bool showTextAnim;
	private int currentTextIndex;
	private float currentTextAnimTime;

	/// <summary>
	/// 预告片播放
	/// </summary>
	/// <param name="trailerFormatData"></param>
	/// <param name="trailerFinishBackcall"></param>
	/// <param name="showState">是否显示该界面，默认显示(true)，该参数主要用于更新章节标题时避免该界面被隐藏</param>
	public void showTrailer(TrailerFormatData trailerFormatData, Action trailerFinishBackcall, bool showState)
	{
		// A pause here is matched by the resume in toNextDialog after the last line.
		if (trailerFormatData.pauseGame)
		{
			GameTimer.Instance.OnPause();
		}
		showViewTrailer = showState;
		trailerBg.SetActive(trailerFormatData.needShowBg);
		stopTipAnimation();
		this.trailerFormatData = trailerFormatData;
		this.trailerFinishBackcall = trailerFinishBackcall;
		// Role 1 for VIP players and 0 otherwise, so RoleList needs at least two entries for VIP
		// use.
		int i = Player.Instance.IsVip() ? 1 : 0;
		currentRole = RoleList[i];
		dialogIndex = 0;
		Npc.SetActive(false);
		for (i = 0; i < RoleList.Length; i++)
		{
			RoleList[i].SetActive(false);
		}
		if (trailerFormatData.NpcAtRight)
		{
			NpcAnchor.side = UIAnchor.Side.Right;
			RoleAnchor.side = UIAnchor.Side.Left;
			Npc.transform.localScale = Vector3.one;
			currentRole.transform.localScale = Vector3.one;
		}
		else
		{
			NpcAnchor.side = UIAnchor.Side.Left;
			RoleAnchor.side = UIAnchor.Side.Right;
			// With the NPC on the left, both figures are mirrored by a negative x scale.
			Npc.transform.localScale = new Vector3(-1, 1, 1);
			currentRole.transform.localScale = new Vector3(-1, 1, 1);
		}
		NpcAnchor.resetAnchor();
		RoleAnchor.resetAnchor();
		DialogText.spacingY = trailerFormatData.textSpaceY;
		gameObject.SetActive(true);
		// dialogIndex goes from 0 to 1, showing the first line.
		toNextDialog();
	}

	/// <summary>
	/// 显示弹窗告知玩家当前章节未开放
	/// </summary>
	/// <param name="chapter"></param>
	public void showTrailerForChapter(int chapter, Action trailerFinishBackcall)
	{
		string chapterName = string.Empty;
		bool npcAtRight = true;

		// Only chapters 2 and 3 have names here; chapter 3 also puts the NPC on the left.
		switch (chapter)
		{
			case 2: chapterName = "北欧港口";
				break;

			case 3: chapterName = "阿拉伯";
				npcAtRight = false;
				break;
		}

		string text = string.Format("您好，本章尚未开启。\n您需要通关上一章“{0}”的所有关卡后，才能开启本章。", chapterName);

		// No pause and no background, and a false showState leaves ShowViewTrailer false.
		showTrailerForChapter(text, false, npcAtRight, false, trailerFinishBackcall, false);
	}

	/// <summary>
	/// 显示弹窗告知玩家当前章节未开放
	/// </summary>
	public void showTrailerForChapter(string dialogText, bool pauseGame, bool npcAtRight, bool needShowBg, Action trailerFinishBackcall, bool showState)
	{
		AutoGenerator.TrailerData data = new AutoGenerator.TrailerData();
		data.TrailerID = 999;
		data.BelongLevelID = 0;
		data.PlayAtStart = true;
		data.IsPlayerTalk = false;
		data.DialogText = dialogText;
		// The constructor's defaults are then overridden by the arguments, and line spacing is set
		// to 10.
		trailerFormatData = new TrailerFormatData(data);
		trailerFormatData.pauseGame = pauseGame;
		trailerFormatData.NpcAtRight = npcAtRight;
		trailerFormatData.needShowBg = needShowBg;
		trailerFormatData.textSpaceY = 10;
		showTrailer(trailerFormatData, trailerFinishBackcall, showState);
	}

	private void toNextDialog()
	{
		stopTipAnimation();
		dialogIndex++;
		// dialogIndex counts from 1, so passing Count ends the trailer. The panel hides, the
		// game resumes and the flag is cleared before the callback runs, which may show another.
		if (dialogIndex > trailerFormatData.dataList.Count)
		{
			gameObject.SetActive(false);
			if (trailerFormatData.pauseGame)
			{
				GameTimer.Instance.OnResume();
			}
			showViewTrailer = false;
			if (trailerFinishBackcall != null)
			{
				trailerFinishBackcall();
			}
		}
		else
		{
			AutoGenerator.TrailerData data = trailerFormatData.dataList[dialogIndex - 1];
			Npc.SetActive(!data.IsPlayerTalk);
			currentRole.SetActive(data.IsPlayerTalk);
			tipTextArr = data.DialogText.ToCharArray();
			showTextAnim = true;
		}
	}

	protected void Update()
	{
		if (showTextAnim)
		{
			// Uses RealTime rather than the game timer; e.g. at 0.2 seconds each, a 10-character
			// line takes about 2 seconds.
			currentTextAnimTime += RealTime.deltaTime;
			if (currentTextAnimTime >= intervalTime)
			{
				// Resetting to 0 drops any overshoot, so at most one character appears per frame.
				currentTextAnimTime = 0;

				currentDialogText += tipTextArr[currentTextIndex++];
				if (currentTextIndex >= tipTextArr.Length)
				{
					showTextAnim = false;
				}
				DialogText.text = currentDialogText;
			}
		}
	}

	public void stopTipAnimation()
	{
		// Also rewinds the index to 0, so a new line types from its first character.
		showTextAnim = false;
		DialogText.text = string.Empty;
		currentDialogText = string.Empty;
		currentTextIndex = 0;
		currentTextAnimTime = 0;
	}

	public void OnClickSkipButton()
	{
		// When typing is finished this advances; otherwise the full line shows at once and the
		// index moves to the end, so the next click advances.
		if (currentTextIndex >= tipTextArr.Length)
		{
			toNextDialog();
		}
		else
		{
			stopTipAnimation();
			DialogText.text = trailerFormatData.dataList[dialogIndex - 1].DialogText;
			currentTextIndex = tipTextArr.Length;
		}
	}
}
