/*
 * Drives the newbie tutorial as a list of pending nodes loaded from Player. A trigger or UI check
 * picks the first pending node whose condition matches and whose predecessor Player reports
 * finished. Executing that node records it, pauses the game and shows its animation through
 * ViewTutorialManager, as the node's settings ask. finishCurrentNode undoes the pause, removes the
 * node and chains straight into a ClickButton node that follows it. When the list empties the
 * tutorial is marked finished, and the shoot and AoE flags tell callers whether the nodes with
 * event 100 or 500 are still pending.
 */
using UnityEngine;
using System.Collections.Generic;
using AutoGenerator;

public class NewbieTutorialManager
{
    // ------------ Singleton --------------
    protected static NewbieTutorialManager _Instance = null;
    public static NewbieTutorialManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new NewbieTutorialManager();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Nodes not yet completed; entries are removed as they finish, and an empty list means the
    /// tutorial is done.
    /// </summary>
    protected List<AutoGenerator.TutorialData> NeedtuTutorialDatas;
    protected bool _Finish;
    public bool Finish
    {
        get { return _Finish; }
    }

    protected bool _NeedShowShootTutorial;
    public bool NeedShowShootTutorial
    {
        get { return _NeedShowShootTutorial; }
    }

    protected bool _NeedShowAoeTutorial;
    public bool NeedShowAoeTutorial
    {
        get { return _NeedShowAoeTutorial; }
    }

    public bool NeedLoadTutorialLevel
    {
        get { return _NeedShowShootTutorial || _NeedShowAoeTutorial; }
    }

    protected AutoGenerator.TutorialData _CurrentData;
    public AutoGenerator.TutorialData CurrentData
    {
        get { return _CurrentData; }
        set { _CurrentData = value; }
    }

    protected TutorialTarget _CurrentCheckTarget;

    protected NewbieTutorialManager()
    {
        NeedtuTutorialDatas = Player.Instance.InitTutorialDatas();
        refreshTutorialState();
    }

    private void refreshTutorialState()
    {
        _Finish = NeedtuTutorialDatas.Count == 0;

        if (_Finish)
        {
            _NeedShowAoeTutorial = false;
            _NeedShowShootTutorial = false;
            return;
        }
        // Event 100 marks shoot nodes and 500 AoE nodes; either one still pending makes
        // NeedLoadTutorialLevel true.
        _NeedShowShootTutorial = null != NeedtuTutorialDatas.Find(tempData => tempData.EventID == 100);
        _NeedShowAoeTutorial = null != NeedtuTutorialDatas.Find(tempData => tempData.EventID == 500);
    }

    public bool checkTutorial(NodeTriggerCondition triggerCondition)
    {
        if (!_Finish)
        {
            // A running police dog node blocks new triggers; any other current node is dropped
            // before the scan.
            if (CurrentData != null && CurrentData.AnimationType == NodeAnimationType.PoliceDogAnim)
            {
                return false;
            }
            CurrentData = null;
            int tempCount = NeedtuTutorialDatas.Count;
            // List order decides ties: the first matching node whose predecessor is finished wins
            // and runs at once.
            for (int i = 0; i < tempCount; i++)
            {
                AutoGenerator.TutorialData tempData = NeedtuTutorialDatas[i];
                if (tempData.TriggerCondition == triggerCondition && Player.Instance.tutorialNodeIsFinish(tempData.PrevEventID, tempData.PrevNodeID))
                {
                    CurrentData = tempData;
                    executeCurrentNode();
                    return true;
                }
            }
        }
        return false;
    }

    public bool needShowMainUI()
    {
        if (_Finish)
        {
            return false;
        }

        // True when some pending ToMainMenu node has its predecessor finished.
        return !(null == NeedtuTutorialDatas.Find(tempData => tempData.TriggerCondition == NodeTriggerCondition.ToMainMenu && Player.Instance.tutorialNodeIsFinish(tempData.PrevEventID, tempData.PrevNodeID)));
    }

    private void executeCurrentNode()
    {
        // Record nodes are saved as soon as they start; other nodes are saved in
        // finishCurrentNode, and only when no chained node follows.
        if (CurrentData.IsRecordNode)
        {
            Player.Instance.updateTutorialData(CurrentData.EventID, CurrentData.NodeID);
        }

        // Null when no target is registered for this key; ClickAnim nodes take their hint position
        // from its collider.
        _CurrentCheckTarget = getCheckTargetForType(_CurrentData.CheckTarget);

        // finishCurrentNode resumes only for the same node, so CurrentData must stay set between
        // the two calls to keep pause and resume paired.
        if (CurrentData.PauseGame)
        {
            GameTimer.Instance.OnPause();
        }

        switch (CurrentData.AnimationType)
        {
            case AutoGenerator.NodeAnimationType.HorizontalSlideAnim:
            case AutoGenerator.NodeAnimationType.VerticalSlideAnim:
                ViewTutorialManager.Instance.showNodeTutorial(CurrentData.AnimationType, Vector3.zero, string.Empty, string.Empty, string.Empty, TipMMPosition.LeftCenter, null);
                break;
            case AutoGenerator.NodeAnimationType.ClickAnim:
                // The AoE button is revealed first so the click hint points at a visible target.
                if (CurrentData.CheckTarget == NodeCheckTarget.AoeButton && UIBattleManager.Instance != null)
                {
                    UIBattleManager.Instance.showAoeButton();
                }
                ViewTutorialManager.Instance.showNodeTutorial(CurrentData.AnimationType, _CurrentCheckTarget.getColliderPosition(), CurrentData.LabelText, CurrentData.TipText, CurrentData.DefinePosition, CurrentData.MMPosition, _CurrentCheckTarget);
                break;
            case AutoGenerator.NodeAnimationType.PoliceDogAnim:
                ViewTutorialManager.Instance.showNodeTutorial(CurrentData.AnimationType, Vector3.zero, string.Empty, string.Empty, string.Empty, TipMMPosition.LeftCenter, null);
                break;
        }
    }

    public void finishCurrentNode()
    {
        if (CurrentData.PauseGame)
        {
            GameTimer.Instance.OnResume();
        }

        if (CurrentData.AnimationType == AutoGenerator.NodeAnimationType.ClickAnim)
        {
            _CurrentCheckTarget.stopTutorial();
        }

        // Finishing event 200 sets tutorialOpenLevelUp on the main menu view, if that view exists.
        if (CurrentData.EventID == 200)
        {
            ViewMain mainMenu = UIMainMenuManager.Instance.GetView(ViewType.Main) as ViewMain;
            if (mainMenu != null)
            {
                mainMenu.tutorialOpenLevelUp = true;
            }
        }

        // 触发第二步教学
        NeedtuTutorialDatas.Remove(CurrentData);
        if (NeedtuTutorialDatas.Count == 0)
        {
            finishTutorial();
        }
        else
        {
            // CurrentData still holds the removed node here, so the lookup finds a ClickButton
            // node chained to it, e.g. one with Prev 3/1 after node 3/1, and runs it without
            // waiting for a trigger.
            AutoGenerator.TutorialData tempData = NeedtuTutorialDatas.Find(tempTutorialData => tempTutorialData.TriggerCondition == AutoGenerator.NodeTriggerCondition.ClickButton && tempTutorialData.PrevEventID == CurrentData.EventID && tempTutorialData.PrevNodeID == CurrentData.NodeID);
            if (tempData == null)
            {
                if (!CurrentData.IsRecordNode)
                {
                    Player.Instance.updateTutorialData(CurrentData.EventID, CurrentData.NodeID);
                }
                CurrentData = null;
                refreshTutorialState();
            }
            else
            {
                CurrentData = tempData;
                executeCurrentNode();
            }
        }
    }

    private void finishTutorial()
    {
        // The last node is recorded even if it was already saved as a record node.
        Player.Instance.updateTutorialData(CurrentData.EventID, CurrentData.NodeID);
        CurrentData = null;
        _Finish = true;
        refreshTutorialState();
    }

    public TutorialTarget getCheckTargetForType(NodeCheckTarget checkTarget)
    {
        TutorialTarget tempTutorialTarget = null;
        // Returns null instead of throwing when the key is not in
        // ViewTutorialRoot.TargetDictionary.
        if (ViewTutorialRoot.Instance.TargetDictionary.ContainsKey(checkTarget))
        {
            tempTutorialTarget = ViewTutorialRoot.Instance.TargetDictionary[checkTarget];
        }
        return tempTutorialTarget;
    }

    public bool needSelectLevelTutorial()
    {
        // Ignores predecessors: any pending LevelIcon node counts, and an empty list yields false.
        return null != NeedtuTutorialDatas.Find(tempData => tempData.CheckTarget == NodeCheckTarget.LevelIcon);
    }
}
