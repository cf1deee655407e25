using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Cell = StageManager.eStageObjectsInfo;

namespace Game.Tests
{
    // The rules the jobs rest on: placement, grid writes, landing, gimmick records, save defaults,
    // lateness and the result text. Each test reaches its state through the game, then asks the
    // game's public methods directly.
    public class RuleTests : GameTest
    {
        static Vector3 V(int x, int y)
        {
            return new Vector3(x, y, 0);
        }

        static Cell At(int x, int y)
        {
            return SM.StageObjectsInfo[y][x];
        }

        static int SlotOf(eGimmick kind)
        {
            return Array.IndexOf(SM.SlotGimmick, kind);
        }

        // Stage 1: 1-high step at x=4, wall at x=8 (rows 1-2). Stage 2: pit at x=9..11 in row 0.
        [Theory]
        [InlineData(2, 5, 0, eGimmick.BOX, false)]       // row 0
        [InlineData(2, 5, 7, eGimmick.BOX, false)]       // too high
        [InlineData(2, 1, 1, eGimmick.BOX, false)]       // over the start tile
        [InlineData(2, 20, 1, eGimmick.BOX, false)]      // within 4 of the goal
        [InlineData(1, 4, 1, eGimmick.BOX, false)]       // the cell holds a block
        [InlineData(2, 10, 1, eGimmick.BOX, false)]      // no floor below (pit)
        [InlineData(2, 6, 1, eGimmick.CAR, false)]       // car: no floor under x+3 (pit at 9)
        [InlineData(1, 4, 2, eGimmick.BOX, true)]        // 1 cell, standing on a block
        [InlineData(2, 5, 1, eGimmick.HOPPING, true)]    // 1x2
        [InlineData(2, 5, 1, eGimmick.BALL, true)]       // 2x2 (ball, bicycle)
        [InlineData(2, 5, 1, eGimmick.CAR, true)]        // 4x2, floor under 6..8
        [InlineData(2, 5, 1, eGimmick.IRONBAR, true)]    // 2x3
        public void CheckGimmickPut_RefusalsAndFootprints(int stage, int x, int y, eGimmick kind, bool expected)
        {
            PlayStage(stage);
            Assert.Equal(expected, SM.CheckGimmickPut(V(x, y), kind));
        }

        // Only a box is barred from the cell the OL stands on.
        [Fact]
        public void CheckGimmickPut_RefusesBoxOnTheOLsCell()
        {
            PlayStage(2);
            Run("click GameManager OnChangeOLSwitch", "wait 1", "click GameManager OnChangeOLSwitch", "wait 1");
            Vector3 ol = StageManager.RoundPosition(GM.OLObj.transform.position);
            Assert.True(ol.x > 1 && ol.x < 9 && ol.y == 1, "OL at " + ol);
            Assert.False(SM.CheckGimmickPut(ol, eGimmick.BOX));
            Assert.True(SM.CheckGimmickPut(ol, eGimmick.JUMPROPE));
        }

        // Stage 13 (box, ball): a box and its fire, a ball put over that fire, then lifted.
        [Fact]
        public void UpdateStageObjectInfo_LiftingKeepsTheNeighboursFire()
        {
            PlayStage(13);
            PutFromSlot(SlotOf(eGimmick.BOX), 7, 1);
            GameObject box = GameObject.Find("Box(Clone)");
            Assert.NotNull(box);
            Assert.Equal(Cell.GIMMICK_BOX, At(7, 1));
            Assert.Equal(Cell.GIMMICK_BOX_FIRE, At(6, 1));

            PutFromSlot(SlotOf(eGimmick.BALL), 5, 1);
            GameObject ball = GameObject.Find("Ball(Clone)");
            Assert.NotNull(ball);
            Assert.Equal(Cell.GIMMICK_BALL, At(6, 1));
            Assert.Equal(Cell.GIMMICK_BALL, At(5, 2));

            // Lifted, the ball's cell left of the box becomes the box's fire again, the rest SPACE.
            SM.UpdateStageObjectInfo(ball, V(5, 1), true);
            Assert.Equal(Cell.GIMMICK_BOX_FIRE, At(6, 1));
            Assert.Equal(Cell.SPACE, At(5, 1));
            Assert.Equal(Cell.SPACE, At(5, 2));
            Assert.Equal(Cell.SPACE, At(6, 2));

            // Lifted, the box clears its cell (a block to its right) and its own fire.
            SM.UpdateStageObjectInfo(box, V(7, 1), true);
            Assert.Equal(Cell.SPACE, At(7, 1));
            Assert.Equal(Cell.SPACE, At(6, 1));
        }

        // Offsets outside the grid fail instead of reading past it; a normal step passes.
        [Fact]
        public void CheckGimmickFire_GridEdges()
        {
            PlayStage(1);
            Assert.True(SM.CheckGimmickFire(V(4, 1), eGimmick.BOX));              // step at x=4, space above
            Assert.False(SM.CheckGimmickFire(V(SM.StageWidth - 1, 1), eGimmick.BICYCLE)); // space (1,2) past the right edge
            Assert.False(SM.CheckGimmickFire(V(5, 0), eGimmick.JUMPROPE));        // block (0,-1) below row 0
        }

        [Theory]
        [InlineData(2, eGimmick.JUMPROPE, 12, 1)]  // over the pit 9..11 to the first floor
        [InlineData(5, eGimmick.BICYCLE, 22, 1)]   // two at a time over holes 11,13,15; the goal tile stops her
        [InlineData(1, eGimmick.BOX, 8, 2)]        // plain: one offset, (0,1)
        public void ArrivePosition_FromEight(int stage, eGimmick kind, int x, int y)
        {
            PlayStage(stage);
            Assert.Equal(V(x, y), SM.ArrivePosition(V(8, 1), kind));
        }

        [Fact]
        public void GimmickInfos_ContinuousAndPlainRecords()
        {
            PlayStage(1, false);
            GimmickInfo[] infos = GimmickManager.Instance.GimmickInfos;

            GimmickInfo rope = infos[(int)eGimmick.JUMPROPE];
            Assert.True(rope.isContinuous);
            Assert.Equal(new Vector2(1, 0), rope.continuous_arrive_pos);
            Assert.Equal(new[] { new Vector2(0, -1), new Vector2(1, 0) }, rope.continuous_space_pos);
            Assert.Null(rope.continuous_block_pos);

            GimmickInfo bike = infos[(int)eGimmick.BICYCLE];
            Assert.True(bike.isContinuous);
            Assert.Equal(new Vector2(2, 0), bike.continuous_arrive_pos);
            Assert.Equal(new[] { new Vector2(1, 0), new Vector2(2, 0) }, bike.continuous_space_pos);
            Assert.Equal(new[] { new Vector2(2, -1) }, bike.continuous_block_pos);

            GimmickInfo box = infos[(int)eGimmick.BOX];
            Assert.False(box.isContinuous);
            Assert.Null(box.continuous_space_pos);
            Assert.Null(box.continuous_block_pos);
            Assert.Equal(new Vector2(0, 1), box.arrive_pos);

            // Every record in step: the gauge line closes each of the eight.
            int[] gauge = { 10, 20, 10, 30, 10, 20, 40, 50 };
            for (int i = 0; i < 8; i++)
            {
                Assert.Equal(i + 1, infos[i].no);
                Assert.Equal(gauge[i], infos[i].ex_gauge);
            }
        }

        [Fact]
        public void SaveData_FirstRunDefaultsThenReadBackAfterRestart()
        {
            SaveDataManager save = SaveDataManager.Instance;
            Assert.Equal(1, save.stageClearInfo(1));
            for (int n = 2; n <= 50; n++)
            {
                Assert.Equal(0, save.stageClearInfo(n));
            }
            for (int n = 1; n <= 50; n++)
            {
                Assert.Equal(0, save.stagePerformance1(n) + save.stagePerformance2(n) + save.stagePerformance3(n));
            }
            Assert.True(save.SaveBGMOnOff);
            Assert.True(save.SaveSEOnOff);

            // All stages opened, then BGM and SE switched off, from the option panel.
            Run("wait 0.5", "click UI/Canvas/SettingButton", "wait 0.5", "click UI/Canvas/OptionPanel/OpenAllButton SaveDataAllUpdate",
                "click UI/Canvas/OptionPanel/BGMButton", "click UI/Canvas/OptionPanel/SEButton");
            Start();
            save = SaveDataManager.Instance;
            Assert.Equal(2, save.stageClearInfo(1));
            Assert.Equal(2, save.stageClearInfo(50));
            Assert.Equal(1, save.stagePerformance1(7));
            Assert.Equal(1, save.stagePerformance3(50));
            Assert.False(save.SaveBGMOnOff);
            Assert.False(save.SaveSEOnOff);
        }

        [Fact]
        public void ExtremeGauge_ClampsToZeroAndStageMax()
        {
            PlayStage(2);
            Assert.Equal(100, GM.CurrentStageInfo.extreme_gauge_max);
            Assert.Equal(100f, GM.ExtremeGauge);   // stages 1-5 start from 1000, clamped
            GM.ExtremeGauge = -5f;
            Assert.Equal(0f, GM.ExtremeGauge);
            GM.ExtremeGauge = 40f;
            Assert.Equal(40f, GM.ExtremeGauge);
        }

        // Stage 1 opens tutorial 1: the margin holds while it is open, then falls a minute per 3 s.
        [Fact]
        public void Lateness_OneMinutePerThreeSecondsOutsideTutorial()
        {
            PlayStage(1);
            Assert.True(GM.IsGoingToWork);
            Assert.True(GM.IsPlayingTutorial);
            Run("wait 9");
            Assert.Equal(0, GM.MinutesEarlyTime);
            Assert.True(GM.IsGoalWithinLimitTime);

            Run("click Tutorial", "wait 2.9");
            Assert.Equal(0, GM.MinutesEarlyTime);
            Assert.True(GM.IsGoalWithinLimitTime);
            Run("wait 0.2");
            Assert.Equal(-1, GM.MinutesEarlyTime);
            Assert.False(GM.IsGoalWithinLimitTime);
            Run("wait 6");
            Assert.Equal(-3, GM.MinutesEarlyTime);
        }

        // Stage 10 (hopping template) ends area 1: its number within the area is 10, not 0.
        [Fact]
        public void ResultStageText_ForAStageThatEndsAnArea()
        {
            PlayStage(10);
            PutFromSlot(SlotOf(eGimmick.HOPPING), 8, 1);
            Run("click GameManager OnChangeOLSwitch", "wait 15");
            Assert.True(GM.IsGoal);
            Text text = (Text)Field(UnityEngine.Object.FindObjectOfType<ResultManager>(), "stageText");
            Assert.Equal("勤務先 1 - 10", text.text);
        }
    }
}
