using AutoGenerator;
using UnityEngine;

/// <summary>
/// One page of the level select: three level buttons with name, lock, stars and selection.
/// A locked level of a later chapter tells that the chapter is not open yet.
/// </summary>
public class LevelGroupWidget : MonoBehaviour
{
    public const int LevelsPerPage = 3;

    /// <summary>
    /// Per level of the page, in order.
    /// </summary>
    public GameObject[] LevelButtons;
    public UILabel[] LevelNames;
    public GameObject[] Locks;
    public GameObject[] Selects;
    /// <summary>
    /// Three stars per level: level i owns Stars[3i] to Stars[3i+2].
    /// </summary>
    public GameObject[] Stars;

    protected int Page;

    protected int GetLevel(int idx)
    {
        return Page * LevelsPerPage + idx + 1;
    }

    public void FillData(int page, bool tutorial, GameObject[] blackSprites)
    {
        Page = page;
        int levelCount = Player.GetMaxLevelCountByChapter();
        for (int i = 0; i < LevelsPerPage; i++)
        {
            int level = GetLevel(i);
            LevelButtons[i].SetActive(level <= levelCount);
            if (level > levelCount)
            {
                continue;
            }
            LevelNames[i].text = SceneLoader.GetSceneCfgData(level).Name;
            LevelArchiveData data = Player.Instance.GetLevelData(level);
            Locks[i].SetActive(data == null);
            for (int s = 0; s < 3; s++)
            {
                Stars[i * 3 + s].SetActive(data != null && s < data.Stars);
            }
        }
        RefreshSelected();

        // The tutorial points at the newest open level when it is on this page.
        int newest = Player.Instance.GetMaxLevelUnlock() - Page * LevelsPerPage - 1;
        if (tutorial && newest >= 0 && newest < LevelsPerPage)
        {
            GameObject button = LevelButtons[newest];
            TutorialTarget target = new TutorialTarget(blackSprites, button, button, button.GetComponentsInChildren<UIWidget>(true), new GameObject[0], true, false);
            ViewTutorialRoot.Instance.TargetDictionary[NodeCheckTarget.LevelIcon] = target;
        }
    }

    /// <summary>
    /// Marks the level the level select holds as chosen.
    /// </summary>
    public void RefreshSelected()
    {
        ViewLevelSelect view = UIMainMenuManager.Instance.GetView(ViewType.LevelSelect) as ViewLevelSelect;
        for (int i = 0; i < LevelsPerPage; i++)
        {
            Selects[i].SetActive(GetLevel(i) == view.CurrentLevelSelected);
        }
    }

    public void OnLevel1Clicked()
    {
        OnLevelClicked(0);
    }

    public void OnLevel2Clicked()
    {
        OnLevelClicked(1);
    }

    public void OnLevel3Clicked()
    {
        OnLevelClicked(2);
    }

    protected void OnLevelClicked(int idx)
    {
        int level = GetLevel(idx);
        if (Player.Instance.GetLevelData(level) == null)
        {
            int chapter = SceneLoader.GetSceneCfgData(level).Chapter;
            if (chapter > SceneLoader.GetSceneCfgData(Player.Instance.GetMaxLevelUnlock()).Chapter)
            {
                ViewTrailerManager.Instance.showTrailerForChapter(chapter, null);
            }
            return;
        }
        ViewLevelSelect view = UIMainMenuManager.Instance.GetView(ViewType.LevelSelect) as ViewLevelSelect;
        view.OnLevelSelected(level);
    }
}
