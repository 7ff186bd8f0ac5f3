/*
 * Fills a 20-row leaderboard grid and slots the player's own rank into its ordered place among the
 * ranked entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class ViewRank : ViewBase {

    public Transform AnimRoot;
    public UIGrid GridRoot;

    public UIScrollView ClipPanel;

    protected RankWidget[] Widgets;

    public override ViewType TypeDefine { get { return ViewType.Rank; } }

    
    public void Show() {
        ShowView();
        RefreshRank();
    }

    public void RefreshRank() {
        if (Widgets == null) {
            // The widget array is built on the first refresh only, from the grid's first 20
            // children, so the grid needs at least 20.
            Widgets = new RankWidget[20];
            List<Transform> list = GridRoot.GetChildList();
            for (int lp = 0; lp < 20; lp++) {
                Widgets[lp] = list[lp].GetComponent<RankWidget>();
            }

        }
        List<RankArchive> rankList = Player.Instance.RankList;
        RankArchive selfRank = Player.Instance.SelfRank;
        if (selfRank.Rank <= 9) {
            // For ranks 1 to 9 the scroll position is (rank-1)/20, so rank 1 gives 0 and rank 9
            // gives 0.4; lower ranks are centred at 0.5.
            ClipPanel.SetDragAmount(0.5f, (selfRank.Rank - 1) / 20f, false);
        }
        else {
            ClipPanel.SetDragAmount(0.5f, 0.5f, false);
        }
        // The loop reads 19 entries. For self rank 3 with entries ranked 1, 2, 4 and so on: rows
        // 0-1 hold ranks 1-2, row 2 holds self, and each later entry moves down one row.
        for (int lp = 0; lp < 19; lp++) {
            if (rankList[lp].Rank == selfRank.Rank + 1) {
                Widgets[lp].FillData(selfRank, true);
                Widgets[lp + 1].FillData(rankList[lp], false);
            }
            else if (rankList[lp].Rank > selfRank.Rank) {
                Widgets[lp + 1].FillData(rankList[lp], false);

            }
            else {
                Widgets[lp].FillData(rankList[lp], false);
            }
        }

        
    }

}
