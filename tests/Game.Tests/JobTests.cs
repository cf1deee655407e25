/*
 * Xunit tests that play the game from the title through the host's command strings (click, drag,
 * wait, key, scene), then check the loaded scene, the managers' state, UI sprites, texts and
 * scales, the music and the saved data. Each test gets a fresh engine and prefs file from
 * GameTest's constructor. It reaches a stage with PlayStage or ClearStage1, and moves time on
 * either with wait commands or with Until, which steps frames until a condition holds or its
 * seconds run out. Private fields such as the BGM source and the result texts are read by
 * reflection through Field. Stage cells are given as (x, y) and turned into screen pixels by
 * Screen, at 60 pixels a cell.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Info = StageManager.eStageObjectsInfo;

namespace Game.Tests
{
    // One test a job, from the title as the player goes.
    public class JobTests : GameTest
    {
        /// <summary>
        /// Reads SoundManager's field BGMsource by reflection through the base class's Field
        /// helper, so the tests can see the music source.
        /// </summary>
        static AudioSource Bgm { get { return (AudioSource)Field(SoundManager.Instance, "BGMsource"); } }
        static SaveDataManager Save { get { return SaveDataManager.Instance; } }

        // Stage 1 as README's example plays it: the tutorial closed, the box put in front of the wall, the
        // OL walking to the office, and `after` seconds more.
        void ClearStage1(bool fromTitle = true, float after = 3f)
        {
            // False after a retry, when the stage is already loaded.
            if (fromTitle)
            {
                // openAll is false: stage 1 is open on fresh save data, as the reset test shows,
                // so the options' debug button is not needed.
                PlayStage(1, false);
            }
            Run("click Tutorial");
            // Slot 0 sits at screen (76, 60) and the pointer goes to Screen(7, 0) = 388 140, so
            // the box lands on cell (7, 1).
            PutFromSlot(0, 7, 1);
            // The click starts her walking. Until then steps frames, 30 seconds at most by
            // default, and the assert fails if the goal is never reached.
            Run("click GameManager OnChangeOLSwitch");
            Assert.True(Until(() => GM.IsGoal));
            Engine.Run(after);
        }

        [Fact]
        public void Title_comes_up_with_its_music_and_start_fades_to_the_stage_select()
        {
            // Half a second of frames lets the title's managers start before they are read.
            Run("wait 0.5");
            Assert.NotNull(GM);
            Assert.NotNull(SM);
            Assert.Equal("Title", Bgm.clip.name);
            Assert.True(Bgm.isPlaying);

            // At 0.1 s the fade has begun but the scene is still the title. One second later the
            // stage select is loaded and the fade object is gone.
            Run("click UI/Canvas/StartButton", "wait 0.1");
            Assert.Equal("Title", Application.loadedLevelName);
            Assert.True(GameObject.Find("UI/Canvas/FadeObject").GetComponent<RawImage>().color.a > 0f);
            Run("wait 1");
            Assert.Equal("StageSelect", Application.loadedLevelName);
            Assert.Equal("StageSelect", Bgm.clip.name);
            Assert.Null(GameObject.Find("UI/Canvas/FadeObject"));
        }

        [Fact]
        public void Options_switch_bgm_and_se_and_keep_them_after_a_restart()
        {
            Run("wait 0.5", "click UI/Canvas/SettingButton", "wait 0.5");
            Assert.True(Commands.Find("UI/Canvas/OptionPanel").activeInHierarchy);
            Assert.Equal(Vector3.one, Commands.Find("UI/Canvas/OptionPanel").transform.localScale);

            // Each button toggles its setting once. With BGM off the music stops and the button
            // shows its off sprite.
            Run("click UI/Canvas/OptionPanel/BGMButton", "click UI/Canvas/OptionPanel/SEButton");
            Assert.False(SoundManager.Instance.BgmOnOff);
            Assert.False(SoundManager.Instance.SeOnOff);
            Assert.False(Bgm.isPlaying);
            Assert.Equal("BGM_Off", Get<Image>("UI/Canvas/OptionPanel/BGMButton").sprite.name);

            // Going back hides both the option panel and BGPanel.
            Run("click UI/Canvas/OptionPanel/BackButton", "wait 0.5");
            Assert.False(Commands.Find("UI/Canvas/OptionPanel").activeSelf);
            Assert.False(Commands.Find("UI/Canvas/BGPanel").activeSelf);

            // Start() restarts on the same prefs file, so both switches come back off and the
            // title music stays silent.
            Start();
            Run("wait 0.5");
            Assert.False(SoundManager.Instance.BgmOnOff);
            Assert.False(SoundManager.Instance.SeOnOff);
            Assert.False(Bgm.isPlaying);

            // Turning BGM back on starts the title music again.
            Run("click UI/Canvas/SettingButton", "wait 0.5", "click UI/Canvas/OptionPanel/BGMButton");
            Assert.True(Bgm.isPlaying);
            Assert.Equal("Title", Bgm.clip.name);
        }

        [Fact]
        public void Credits_open_from_the_options_and_close()
        {
            // While the credits are open, the option panel is scaled to zero width and the credit
            // panel is at full scale.
            Run("wait 0.5", "click UI/Canvas/SettingButton", "wait 0.5", "click UI/Canvas/OptionPanel/CreditButton", "wait 1");
            Assert.True(Commands.Find("UI/Canvas/CreditPanel").activeSelf);
            Assert.Equal(Vector3.one, Commands.Find("UI/Canvas/CreditPanel").transform.localScale);
            Assert.Equal(0f, Commands.Find("UI/Canvas/OptionPanel").transform.localScale.x);

            // After closing, the credit roll text is back at local y = -600 and BGPanel is hidden.
            Run("click UI/Canvas/CreditPanel/CloseButton", "wait 0.5");
            Assert.False(Commands.Find("UI/Canvas/CreditPanel").activeSelf);
            Assert.False(Commands.Find("UI/Canvas/BGPanel").activeSelf);
            Assert.Equal(-600f, Commands.Find("UI/Canvas/CreditPanel/RollText").transform.localPosition.y);
        }

        [Fact]
        public void Save_data_debug_resets_opens_all_and_opens_three_areas()
        {
            // Clear info 2, 1 and 0 match the cleared, new and locked sprites in the stage-select
            // test. Opening three areas clears stage 30 with its third rating and leaves 31
            // locked.
            Run("wait 0.5", "click UI/Canvas/SettingButton", "wait 0.5", "click UI/Canvas/OptionPanel/Open3AreaButton SaveData3AreaUpdate");
            Assert.Equal(2, Save.stageClearInfo(30));
            Assert.Equal(1, Save.stagePerformance3(30));
            Assert.Equal(0, Save.stageClearInfo(31));

            // Opening all reaches stage 50.
            Run("click UI/Canvas/OptionPanel/OpenAllButton SaveDataAllUpdate");
            Assert.Equal(2, Save.stageClearInfo(50));
            Assert.Equal(1, Save.stagePerformance2(50));

            // Reset leaves stage 1 open (1), stage 2 locked and the ratings gone.
            Run("click UI/Canvas/OptionPanel/ResetButton SaveDataAllReset");
            Assert.Equal(1, Save.stageClearInfo(1));
            Assert.Equal(0, Save.stageClearInfo(2));
            Assert.Equal(0, Save.stagePerformance1(30));
        }

        [Fact]
        public void Stage_select_shows_locked_new_and_cleared_stages_their_ratings_and_open_areas()
        {
            // Cleared with 3 seconds more, so she is late.
            ClearStage1();
            Run("click UI/Canvas/ResultPanel/StageSelectButton", "wait 1");
            Assert.Equal("ClearStage", Get<Image>("UI/Canvas/Scroll/Area1/1").sprite.name);
            Assert.Equal("NewStage", Get<Image>("UI/Canvas/Scroll/Area1/2").sprite.name);
            Assert.Equal("NotOpenStage", Get<Image>("UI/Canvas/Scroll/Area1/3").sprite.name);
            Assert.False(Get<Button>("UI/Canvas/Scroll/Area1/3").interactable);
            // Late, so only the first rating.
            Assert.Equal(1f, Get<Image>("UI/Canvas/Scroll/Area1/1/Performance1").color.a);
            Assert.Equal(0f, Get<Image>("UI/Canvas/Scroll/Area1/1/Performance2").color.a);
            Assert.False(Commands.Find("UI/Canvas/Scroll/Area2").activeSelf);

            // A locked stage's button is not interactable: the click is only logged and the scene
            // stays.
            Run("click UI/Canvas/Scroll/Area1/3");
            Assert.Contains("UI/Canvas/Scroll/Area1/3 is not interactable", Log);
            Assert.Equal("StageSelect", Application.loadedLevelName);

            // With stages up to 30 cleared, stage 31 opens, in area (31 - 1) / 10 + 1 = 4, so four
            // areas show and the fifth stays hidden.
            Run("click UI/Canvas/TitleButton", "wait 1", "click UI/Canvas/SettingButton", "wait 0.5",
                "click UI/Canvas/OptionPanel/Open3AreaButton SaveData3AreaUpdate", "click UI/Canvas/StartButton", "wait 1");
            Assert.True(Commands.Find("UI/Canvas/Scroll/Area4").activeSelf);
            Assert.False(Commands.Find("UI/Canvas/Scroll/Area5").activeSelf);
        }

        [Fact]
        public void Stage_select_opens_at_the_last_played_page_and_the_title_button_stores_its_first_stage()
        {
            // Stage 23 is in Area3, since (23 - 1) / 10 + 1 = 3. That is the third page, which
            // CurrentPage counts from 0 as 2.
            PlayStage(23);
            Run("click UI/Canvas/BackButton", "wait 1");
            ScrollRect scroll = Get<ScrollRect>("UI/Canvas/Scroll");
            Assert.Equal(2, Get<ScrollRectSnap>("UI/Canvas/Scroll").CurrentPage);
            // The asserted positions fit page / 4: page 2 gives 0.5 and page 3 gives 0.75.
            Assert.Equal(0.5f, scroll.horizontalNormalizedPosition);

            // A 400-pixel drag to the left moves one page on.
            Run("drag UI/Canvas/Scroll 800 400 400 400");
            Assert.Equal(3, Get<ScrollRectSnap>("UI/Canvas/Scroll").CurrentPage);
            Assert.Equal(0.75f, scroll.horizontalNormalizedPosition);
            Run("click UI/Canvas/TitleButton", "wait 1");
            // Page 3 holds Area4, whose first stage is 3 * 10 + 1 = 31.
            Assert.Equal(31, SM.PrevPlayStageNo);
            Run("click UI/Canvas/StartButton", "wait 1");
            Assert.Equal(3, Get<ScrollRectSnap>("UI/Canvas/Scroll").CurrentPage);
        }

        [Fact]
        public void Choosing_a_stage_builds_it_from_its_files()
        {
            PlayStage(1, false);
            Assert.Equal(26, SM.StageWidth);
            Assert.Equal(new Vector2(1, 0), SM.StartPosition);
            Assert.Equal(new Vector2(24, 0), SM.GoalPosition);
            // StageObjectsInfo is indexed by row, then column: the start (1, 0) is [0][1] and the
            // goal (24, 0) is [0][24].
            Assert.Equal(Info.START, SM.StageObjectsInfo[0][1]);
            Assert.Equal(Info.GOAL, SM.StageObjectsInfo[0][24]);
            Assert.Equal(Info.BLOCK, SM.StageObjectsInfo[2][8]);
            Assert.Equal(Info.SPACE, SM.StageObjectsInfo[3][8]);
            // The OL stands one row above the start cell, at (1, 1).
            Assert.Equal(new Vector3(1, 1, 0), GM.OLObj.transform.position);
            Assert.Equal(OL.eState.IDLE, Ol.State);
            Assert.Equal(eGimmick.BOX, SM.SlotGimmick[0]);
            // Seven slots. Only the first holds a piece, one box.
            Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0 }, SM.SlotGimmickNum);
            Assert.Equal("1", Get<Text>("UI/Canvas/GimmickSlot/Bar/Slot0/Num").text);
            // Stages 1 to 5 start with a full gauge.
            Assert.Equal(100f, GM.ExtremeGauge);
            Assert.True(Commands.Find("Tutorial/Page1").activeSelf);
            Assert.True(GM.IsPlayingTutorial);

            // Seven granted kinds fill the seven slots; the eighth kind, at zero, has none left.
            SM.StagesInfo[0].gimmick_num = new[] { 1, 2, 3, 4, 5, 6, 7, 0 };
            SM.LoadSlotInfo(1);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, SM.SlotGimmickNum);
        }

        [Fact]
        public void Pieces_go_from_a_slot_onto_the_stage_a_refused_drop_goes_back_and_a_put_piece_moves()
        {
            PlayStage(1, false);
            Run("click Tutorial");
            // Dropped on (8, 1) the box is refused: the slot keeps its one piece, no box is made
            // and the drag has ended.
            PutFromSlot(0, 8, 1);
            Assert.Equal(1, SM.SlotGimmickNum[0]);
            Assert.Null(GameObject.Find("Box(Clone)"));
            Assert.False(GM.IsDragging);

            // On (7, 1) it is taken: the slot is empty, the box's cell is marked GIMMICK_BOX and
            // the cell to its left GIMMICK_BOX_FIRE.
            PutFromSlot(0, 7, 1);
            Assert.Equal(0, SM.SlotGimmickNum[0]);
            Assert.Equal(new Vector3(7, 1, 0), GameObject.Find("Box(Clone)").transform.position);
            Assert.Equal(Info.GIMMICK_BOX, SM.StageObjectsInfo[1][7]);
            Assert.Equal(Info.GIMMICK_BOX_FIRE, SM.StageObjectsInfo[1][6]);

            // Dragging the put box from its own cell to Screen(6, 0) moves it to (6, 1), again one
            // row above the pointer. Both marks shift one column left, freeing [1][7].
            Run("drag Box(Clone)/Gimmick " + Screen(7, 1) + " " + Screen(6, 0));
            Assert.Equal(new Vector3(6, 1, 0), GameObject.Find("Box(Clone)").transform.position);
            Assert.Equal(Info.SPACE, SM.StageObjectsInfo[1][7]);
            Assert.Equal(Info.GIMMICK_BOX, SM.StageObjectsInfo[1][6]);
            Assert.Equal(Info.GIMMICK_BOX_FIRE, SM.StageObjectsInfo[1][5]);
        }

        [Fact]
        public void The_OL_falls_into_a_hole_walks_climbs_turns_at_a_wall_and_stops()
        {
            // Stage 2 with no piece put: she dies once within 10 seconds. Two seconds later she is
            // back at (1, 1), idle, with a balloon shown.
            PlayStage(2);
            Run("click GameManager OnChangeOLSwitch");
            Assert.True(Until(() => Ol.DeadCount == 1, 10f));
            Run("wait 2");
            Assert.Equal(new Vector3(1, 1, 0), GM.OLObj.transform.position);
            Assert.Equal(OL.eState.IDLE, Ol.State);
            Assert.NotNull(GameObject.Find("Balloon(Clone)"));

            Run("click UI/Canvas/BackButton", "wait 1");
            PlayStage(1);
            Run("click Tutorial", "click GameManager OnChangeOLSwitch", "wait 0.5");
            Assert.Equal(OL.eState.MOVE, Ol.State);
            // A second click stops her. Within a second she rests on a whole column, so x equals
            // its own rounding.
            Run("click GameManager OnChangeOLSwitch");
            Assert.True(Until(() => Ol.State == OL.eState.IDLE, 1f));
            Assert.Equal(Mathf.Round(GM.OLObj.transform.position.x), GM.OLObj.transform.position.x);

            // A third click sets her walking again, while the highest y she reaches and any
            // leftward move are recorded until she stands idle, out of walk mode, after turning.
            Run("click GameManager OnChangeOLSwitch");
            float highest = 0f;
            bool turned = false;
            Until(() =>
            {
                highest = Mathf.Max(highest, GM.OLObj.transform.position.y);
                turned |= Ol.MoveDir < 0f;
                return turned && Ol.State == OL.eState.IDLE && !Ol.IsWalkMode;
            }, 15f);
            // She climbs exactly one row, to y = 2.
            Assert.Equal(2f, highest);
            Assert.True(turned);
            // Turned at the wall met at x = 7, she stops three columns back, on the step, facing right.
            Assert.Equal(new Vector3(4, 2, 0), GM.OLObj.transform.position);
            Assert.Equal(1f, Ol.MoveDir);
            // Negative early minutes mean she is late, and the goal-within-time flag agrees.
            Assert.True(GM.MinutesEarlyTime < 0);
            Assert.False(GM.IsGoalWithinLimitTime);

        }

        [Theory]
        [InlineData(2, 12, 1)]  // jump rope across the pit
        [InlineData(3, 10, 1)]  // jump box over the hole
        [InlineData(4, 9, 4)]   // hopping onto the high wall
        [InlineData(5, 22, 1)]  // bicycle over the holes
        [InlineData(6, 12, 1)]  // iron bar across the pit
        public void Each_gimmick_she_acts_on_carries_her_to_its_arrival(int stage, int arriveX, int arriveY)
        {
            // Stage 4 takes its piece from slot 1 and the others from slot 0, each put on cell (8,
            // 1).
            PlayStage(stage);
            PutFromSlot(stage == 4 ? 1 : 0, 8, 1);
            Run("click GameManager OnChangeOLSwitch");
            // When ACTION is first seen she already stands on the arrival cell given by the data
            // row.
            Assert.True(Until(() => Ol.State == OL.eState.ACTION, 10f));
            Assert.Equal(new Vector3(arriveX, arriveY, 0), GM.OLObj.transform.position);
            Assert.True(Until(() => GM.IsGoal, 20f));
            Assert.Equal(0, Ol.DeadCount);
        }

        [Fact]
        public void A_success_adds_its_points_with_the_combo_rate()
        {
            // Stage 10 takes two pieces, on (4, 1) and (8, 1).
            PlayStage(10);
            PutFromSlot(0, 4, 1);
            PutFromSlot(1, 8, 1);
            Run("click GameManager OnChangeOLSwitch");
            Assert.True(Until(() => Ol.Combo == 1, 10f));
            // The first success's +30 leaves the gauge at 30, so this stage started it empty.
            Assert.Equal(30f, GM.ExtremeGauge);
            Assert.Equal("+30", Object.FindObjectOfType<EXPointText>().GetComponent<TextMesh>().text);
            // The second success is raised by half.
            Assert.True(Until(() => Ol.Combo == 2, 10f));
            // The gauge reads 90 after the second success, and AddExRate then reads 1.
            Assert.Equal(90f, GM.ExtremeGauge);
            Assert.Equal(1f, Ol.AddExRate);
        }

        [Fact]
        public void A_side_hit_costs_the_points_and_she_falls_and_lands()
        {
            // Stage 4 starts with a full gauge of 100. The side hit from slot 0's piece on (8, 1)
            // costs 30, leaving 70.
            PlayStage(4);
            PutFromSlot(0, 8, 1);
            Run("click GameManager OnChangeOLSwitch");
            Assert.True(Until(() => GM.ExtremeGauge < 100f, 10f));
            Assert.Equal(70f, GM.ExtremeGauge);
            Assert.Equal("-30", Object.FindObjectOfType<EXPointText>().GetComponent<TextMesh>().text);
            Assert.NotNull(Object.FindObjectOfType<HitAnim>());
            // Within 5 seconds she has landed at (8, 1), idle and out of walk mode, and the hit
            // animation is gone.
            Assert.True(Until(() => Ol.State == OL.eState.IDLE, 5f));
            Assert.Equal(new Vector3(8, 1, 0), GM.OLObj.transform.position);
            Assert.False(Ol.IsWalkMode);
            Assert.Null(Object.FindObjectOfType<HitAnim>());
        }

        [Fact]
        public void A_continuous_gimmicks_loop_ends_at_its_target()
        {
            PlayStage(5);
            PutFromSlot(0, 8, 1);
            Run("click GameManager OnChangeOLSwitch");
            // Each new x of the object she acts on is recorded, once, until ACTION ends.
            Assert.True(Until(() => Ol.State == OL.eState.ACTION, 10f));
            List<float> steps = new List<float>();
            Until(() =>
            {
                if (Ol.ActionObj != null && !steps.Contains(Ol.ActionObj.transform.position.x))
                {
                    steps.Add(Ol.ActionObj.transform.position.x);
                }
                return Ol.State != OL.eState.ACTION;
            }, 10f);
            // Seven steps two columns apart, 8 to 20. She then walks on from (22, 1), the
            // bicycle's arrival in the theory above.
            Assert.Equal(new float[] { 8, 10, 12, 14, 16, 18, 20 }, steps);
            Assert.Equal(OL.eState.MOVE, Ol.State);
            Assert.Equal(new Vector3(22, 1, 0), StageManager.RoundPosition(GM.OLObj.transform.position));
        }

        [Fact]
        public void The_cameras_pan_at_the_start_follow_her_and_are_dragged_within_bounds()
        {
            PlayStage(2, true);
            // The pan is over: the demo camera is gone and the main camera is back at its start.
            Assert.Equal("Main Camera", Camera.main.name);
            Assert.Null(GameObject.Find("DemoCamera(Clone)"));
            Transform cam = Camera.main.transform;
            Assert.Equal(FixedParameter.INIT_CAMERA_POS, cam.position);

            // Long drags each way stop at this stage's camera bounds on x, 15 and 10.
            Run("drag - 900 400 100 400");
            Assert.Equal(15f, cam.position.x);
            Run("drag - 100 400 900 400");
            Assert.Equal(10f, cam.position.x);

            Run("click UI/Canvas/BackButton", "wait 1");
            PlayStage(5, false);
            cam = Camera.main.transform;
            PutFromSlot(0, 8, 1);
            Run("click GameManager OnChangeOLSwitch");
            // On stage 5 the main camera's x passing 12 shows it following her.
            Assert.True(Until(() => cam.position.x > 12f, 10f));
        }

        [Fact]
        public void Pause_holds_her_and_the_clock_and_resume_lets_them_go()
        {
            // Paused while the stage's opening is still running: two seconds later she is still in
            // START.
            Run("wait 0.5", "click UI/Canvas/StartButton", "wait 1", "click UI/Canvas/Scroll/Area1/1", "wait 0.5", "click GameManager Pause", "wait 2");
            Assert.True(GM.IsPause);
            Assert.Equal(OL.eState.START, Ol.State);
            Run("click GameManager Resume", "wait 1.5", "click Tutorial", "click GameManager OnChangeOLSwitch", "wait 0.5");
            Assert.Equal(OL.eState.MOVE, Ol.State);

            // Paused mid-walk: over 4 seconds her position and the early minutes stay the same,
            // and she reads IDLE, out of walk mode.
            Run("click GameManager Pause", "wait 0.5");
            int minutes = GM.MinutesEarlyTime;
            Vector3 at = GM.OLObj.transform.position;
            Run("wait 4");
            Assert.Equal(OL.eState.IDLE, Ol.State);
            Assert.False(Ol.IsWalkMode);
            Assert.Equal(at, GM.OLObj.transform.position);
            Assert.Equal(minutes, GM.MinutesEarlyTime);

            // 3.2 seconds after resuming, the clock has moved on exactly one minute.
            Run("click GameManager Resume", "wait 3.2");
            Assert.False(GM.IsPause);
            Assert.Equal(minutes - 1, GM.MinutesEarlyTime);
        }

        [Fact]
        public void At_the_goal_the_result_saves_the_ratings_and_opens_the_next_stage()
        {
            ClearStage1();
            Assert.Equal(OL.eState.GOAL, Ol.State);
            // The fanfare plays on the first SE source and the music clip is cleared.
            Assert.Equal("FANFARE_01", ((AudioSource[])Field(SoundManager.Instance, "SEsources"))[0].clip.name);
            Assert.Null(Bgm.clip);
            ResultManager result = Object.FindObjectOfType<ResultManager>();
            // The stage label and the minutes shown come from private ResultManager fields read by
            // reflection. The early-minutes text stays hidden, at alpha 0, because she was late.
            Assert.Equal("勤務先 1 - 1", ((Text)Field(result, "stageText")).text);
            Assert.Equal((-GM.MinutesEarlyTime).ToString(), ((Text)Field(result, "timetxt2")).text);
            Assert.Equal(0f, ((Text)Field(result, "timetxtEary")).color.a);
            Assert.True(Commands.Find("UI/Canvas/ResultPanel").transform.localScale.x >= 1f);
            // Late, so only the first rating is saved. Stage 1 becomes cleared (2) and stage 2 new
            // (1).
            Assert.Equal(1, Save.stagePerformance1(1));
            Assert.Equal(0, Save.stagePerformance2(1));
            Assert.Equal(0, Save.stagePerformance3(1));
            Assert.Equal(2, Save.stageClearInfo(1));
            Assert.Equal(1, Save.stageClearInfo(2));
        }

        [Fact]
        public void The_result_buttons_go_to_the_next_stage_retry_go_back_and_post()
        {
            // No extra time after the goal, so the result buttons are used while the goal's music
            // still fades.
            ClearStage1(true, 0f);
            Run("click UI/Canvas/ResultPanel/PostButton");
            Assert.Contains(Log, l => l.StartsWith("OpenURL: http://twitter.com/intent/tweet?text=Extreme"));

            // Retried while the goal's music still fades out: the stage's music plays on at full volume.
            Run("click UI/Canvas/ResultPanel/RetryButton", "wait 5");
            Assert.Equal("GimmickPutting_test", Application.loadedLevelName);
            Assert.Equal("MainGame", Bgm.clip.name);
            Assert.True(Bgm.isPlaying);
            Assert.Equal(1f, Bgm.volume);
            // The retry reloads stage 1 with its slot count back to 1.
            Assert.Equal(1, GM.CurrentStageInfo.no);
            Assert.Equal(1, SM.SlotGimmickNum[0]);
            // fromTitle is false: the stage is already on screen after the retry.
            ClearStage1(false);

            // Next loads stage 2, whose first slot holds the jump rope.
            Run("click UI/Canvas/ResultPanel/NextButton", "wait 5");
            Assert.Equal("MainGame", Application.loadedLevelName);
            Assert.Equal(2, GM.CurrentStageInfo.no);
            Assert.Equal(eGimmick.JUMPROPE, SM.SlotGimmick[0]);

            Run("click UI/Canvas/ResultPanel/StageSelectButton", "wait 1");
            Assert.Equal("StageSelect", Application.loadedLevelName);
        }

        [Fact]
        public void Debug_tiles_show_the_grid_with_d_and_with_the_button()
        {
            PlayStage(1, false);
            Run("key D");
            GameObject tiles = GameObject.Find("DebugViewer/DebugTipParent");
            // 260 tiles are 26 columns by 10 rows; stage 1's width is 26, as the stage-building
            // test asserts.
            Assert.Equal(260, tiles.transform.childCount);
            // Child 9 * 26 + 24 = 258 is at column 24, the goal's column, in the tenth row of 26.
            // Its colour is the table entry for GOAL.
            SpriteRenderer goalTip = tiles.transform.GetChild(9 * 26 + 24).GetComponent<SpriteRenderer>();
            Assert.Equal(FixedParameter.DEBUG_STAGE_OBJECT_INFO_COLOR[(int)Info.GOAL], goalTip.color);
            Run("key D");
            Assert.False(tiles.activeSelf);
            // The viewer's button shows the tiles again after D hid them.
            Run("click DebugViewer OnDebugButtonDown");
            Assert.True(tiles.activeSelf);
        }

        [Fact]
        public void The_test_scenes_reload_with_r_and_go_straight_to_the_result()
        {
            PlayStage(2);
            Run("click UI/Canvas/ResultPanel/RetryButton", "wait 5");
            GameObject ol = GM.OLObj;
            // R reloads the GimmickPutting_test scene. The OL from before compares equal to null,
            // and stage 2 is still the current stage.
            Run("key R", "wait 0.1");
            Assert.Equal("GimmickPutting_test", Application.loadedLevelName);
            Assert.True(ol == null);
            Assert.Equal(2, GM.CurrentStageInfo.no);

            Run("scene Result_test", "wait 2");
            // Straight to the goal on time: every rating of stage 1, the early minutes shown.
            ResultManager result = Object.FindObjectOfType<ResultManager>();
            Assert.Equal("0", ((Text)Field(result, "timetxt1")).text);
            Assert.Equal(1, Save.stagePerformance2(1));
            Assert.Equal(1, Save.stagePerformance3(1));
        }
    }
}
