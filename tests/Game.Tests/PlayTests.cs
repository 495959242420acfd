/*
 * Plays runs of the snake game through the GameTest harness. Play opens the menu, waits for ads,
 * clicks PlayGame and keeps the Snake for later checks. Helpers spawn pooled objects relative to
 * the snake head by pool index. They also read the private pools dictionary and count active boxes
 * in a five-box row. Tests set positions, box values or fields directly, advance time with Run,
 * and check segments, score, prefs, Screen text and the generator's black-hole state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>
    /// Set by Play. Spawn reads its position, so Play must run before any spawn.
    /// </summary>
    Snake snake;

    // The menu runs long enough for its ads to load, then a run starts.
    Snake Play()
    {
        Start();
        Run("wait 1.2", "click GameMenu.PlayGame", "wait 0.1");
        return snake = Find<Snake>();
    }

    GameObject Spawn(int index, float x = 0, float y = 1)
    {
        // Offsets are relative to the snake head and default to one unit above it. The object is
        // placed in the snake's path, so it is reached within the next short waits.
        return Find<ObjectPools>().GetPooledObject(index, snake.transform.position + new Vector3(x, y, 0), Quaternion.identity);
    }

    // The box straight ahead in the first row.
    BoxController BoxAhead()
    {
        return Find<StyleBoxFull>().transform.GetChild(2).GetComponent<BoxController>();
    }

    List<GameObject> Pool(int index)
    {
        // The pools dictionary is private, so Field reads it by reflection. In these tests, index
        // 0 holds the box rows.
        return ((Dictionary<int, List<GameObject>>)Field(Find<ObjectPools>(), "pools"))[index];
    }

    static int ActiveBoxes(GameObject row)
    {
        // Counts how many of the row's five box children, indices 0 to 4, are still active.
        return Enumerable.Range(0, 5).Count(i => row.transform.GetChild(i).gameObject.activeSelf);
    }

    void Die()
    {
        // The run starts with two segments, so a box worth 10 cannot be paid for. Hitting it ends
        // the run, and the two-second wait lets the game-over panel appear.
        BoxAhead().indext = 10;
        Run("wait 2");
    }

    [Fact]
    public void J11_RunStartsWithTheChosenSkinAndItsPowerUpButtons()
    {
        // Shop index 4 gives indexSnake 5 and the Tail5 sprite. This skin offers the bomb and
        // power buttons but no rocket.
        PlayerPrefs.SetInt("ButtonIndexShop", 4);
        Play();
        Assert.Equal(5, snake.indexSnake);
        Assert.Equal("Tail5", snake.listGameObject[0].GetComponent<SpriteRenderer>().sprite.name);
        Assert.Contains("ButtonBoomb", Screen);
        Assert.Contains("ButtonPower", Screen);
        Assert.DoesNotContain("ButtonRocket", Screen);
        Assert.Contains("Length | \"2\"", Screen);
    }

    [Fact]
    public void J12_SnakeClimbsSteersAndTheMapIsMadeAheadAndRecycledBehind()
    {
        PlayerPrefs.SetInt("Stars", 70);
        Play();
        // Dragging from 540 to 800 screen pixels steers the head right, past x = 1.5.
        Run("touch 540", "move 800", "release");
        Assert.True(snake.transform.position.x > 1.5f);
        Run("click GameManager.ClickPower", "wait 5");
        float y = snake.transform.position.y;
        Assert.True(y > 30);
        // The camera follows 4 units above the head.
        Assert.Equal(y + 4, Camera.main.transform.position.y, 3);
        List<GameObject> rows = Pool(0);
        // Rows are laid out more than 16 units ahead and switched off once 9 units behind. Because
        // rows are reused, the pool stays under 12 rows even after a climb past y = 30.
        Assert.Contains(rows, r => r.activeSelf && r.transform.position.y > y + 16);
        Assert.All(rows.Where(r => r.transform.position.y + 9 < y), r => Assert.False(r.activeSelf));
        Assert.True(rows.Count < 12);
    }

    [Fact]
    public void SpeedBandsCountTheDefaultMapOnlyAndFireOnce()
    {
        Play();
        Find<ObjectGenerator>().numberSnakeBlackHoleDistance = 20;
        snake.transform.position = new Vector3(0, 60, -4);
        Run("wait 0.1");
        // The speedDefault checks expect 5 at y = 60, 6 at y = 74 and 7 at y = 204.
        Assert.Equal(5f, Field(snake, "speedDefault"));
        snake.transform.position = new Vector3(0, 74, -4);
        Run("wait 0.2");
        Assert.Equal(6f, Field(snake, "speedDefault"));
        snake.transform.position = new Vector3(0, 204, -4);
        Run("wait 0.1");
        Assert.Equal(7f, Field(snake, "speedDefault"));
    }

    [Fact]
    public void TrailLaysSegmentsOneOffsetApart()
    {
        Play();
        // The one-second wait lets the four new segments trail out. The loop then checks each
        // neighbouring pair, head included, to be y_Offset apart, to three decimals.
        snake.AddTail(4);
        Run("wait 1");
        Vector3[] points = new[] { snake.transform.position }.Concat(snake.listGameObject.Select(o => o.transform.position)).ToArray();
        for (int i = 1; i < points.Length; i++)
        {
            Assert.Equal(snake.y_Offset, Vector3.Distance(points[i - 1], points[i]), 3);
        }
    }

    [Fact]
    public void J13_FoodGrowsTheSnake()
    {
        Play();
        GameObject food = Spawn(4);
        // Food worth 3 adds three segments to the starting two: 2 + 3 = 5.
        food.GetComponent<Food>().index = 3;
        Run("wait 0.3");
        Assert.False(food.activeSelf);
        Assert.Equal(5, snake.listGameObject.Count);
        Assert.Contains("Length | \"5\"", Screen);
    }

    [Fact]
    public void J14_BoxCostsASegmentPerPointAndBreaks()
    {
        Play();
        // With 42 segments, the snake can pay for any box here. Each point costs one segment and
        // scores one, so the expected length is 42 - value and the score is value.
        snake.AddTail(40);
        BoxController box = BoxAhead();
        int value = (int)box.indext;
        Run("wait 1.3");
        // Steps up to 600 × 0.02 s = 12 s, stopping as soon as the box is gone.
        for (int i = 0; i < 600 && box.gameObject.activeSelf; i++)
        {
            Run("wait 0.02");
        }
        Assert.False(box.gameObject.activeSelf);
        Assert.Equal(42 - value, snake.listGameObject.Count);
        Assert.Equal(value, Find<GameManager>().score);
        Assert.Contains("TextScore | \"" + value + "\"", Screen);
    }

    [Fact]
    public void BoxWearAndValueBandsPickTheSprites()
    {
        Play();
        BoxController box = BoxAhead();
        Sprite Sprite() { return box.GetComponent<SpriteRenderer>().sprite; }
        // A box worth 20 gets effect 14 and the sprite Box2-0. Wearing it down to 12 gives Box2-1,
        // and down to 9 gives Box2-2.
        box.indext = box.indextDefault = 20;
        box.GetTheSprite();
        Assert.Equal(14, box.indextEffect);
        Assert.Equal("Box2-0", Sprite().name);
        box.indext = 12;
        box.updateImageForBox();
        Assert.Equal("Box2-1", Sprite().name);
        box.indext = 9;
        box.updateImageForBox();
        Assert.Equal("Box2-2", Sprite().name);
        // Values 5, 30, 40 and 50 give effects 13, 15, 16 and 17. The last value leaves the sprite
        // Box5-0.
        int[] effects = new[] { 5f, 30f, 40f, 50f }.Select(v => { box.indext = v; box.GetTheSprite(); return box.indextEffect; }).ToArray();
        Assert.Equal(new[] { 13, 15, 16, 17 }, effects);
        Assert.Equal("Box5-0", Sprite().name);
    }

    [Fact]
    public void J15_StarsMagnetBombPowerAndRocketItems()
    {
        Play();
        Spawn(5);
        Run("wait 0.3");
        Assert.Equal(1, PlayerPrefs.GetInt("Stars"));
        Spawn(6);
        // This star sits 3.6 units to the side, outside the path. It is only collected because the
        // magnet spawned just before pulls it in.
        GameObject star = Spawn(5, 3.6f, 2.5f);
        Run("wait 0.3");
        Assert.True(snake.isMagnet);
        Assert.False(star.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("Stars"));
        GameObject row = Find<StyleBoxFull>().gameObject;
        Spawn(7);
        Run("wait 0.3");
        Assert.Equal(0, ActiveBoxes(row));
        Spawn(11);
        Run("wait 0.3");
        Assert.Equal(7.5f, Field(snake, "speed"));
        Spawn(10);
        Run("wait 0.1");
        Assert.Contains("Rocket(Clone)", Screen);
    }

    [Fact]
    public void J16_PowerUpButtonsSpendSavedStarsAndCoolDown()
    {
        PlayerPrefs.SetInt("Stars", 160);
        Play();
        GameObject row = Find<StyleBoxFull>().gameObject;
        // Starting from 160 stars, using the rocket, bomb and power leaves 10. After 0.5 s, the
        // cooldown fill has dropped to 0.9.
        Run("click GameManager.ClickButtonRocket", "wait 0.5");
        Assert.Contains("Rocket(Clone)", Screen);
        Assert.Matches("Cooldown \\| fill 0\\.9", Screen);
        Run("click GameManager.ClickBoomb", "wait 0.1");
        Assert.Equal(0, ActiveBoxes(row));
        Run("click GameManager.ClickPower", "wait 0.1");
        Assert.Equal(7.5f, Field(snake, "speed"));
        Assert.Contains("TextStars | \"10\"", Screen);
        // A second power click with only 10 stars does not spend them, and the menu shows the same
        // 10.
        Run("click GameManager.ClickPower", "click GameManager.BackMenu", "wait 0.1");
        Assert.Contains("TextStars | \"10\"", Screen);
    }

    [Fact]
    public void J17_BlackHolesSwitchToTheBlackHoleMapAndBack()
    {
        Play();
        ObjectGenerator generator = Find<ObjectGenerator>();
        // A hole made in a default row takes its slot out of the numbering, so a box the snake can
        // pay for stays in view.
        StyleBoxFull ahead = Pool(0).OrderBy(r => r.transform.position.y).Last().GetComponent<StyleBoxFull>();
        ahead.Reset();
        BoxController[] boxes = Enumerable.Range(0, 5).Select(i => ahead.transform.GetChild(i).GetComponent<BoxController>()).ToArray();
        foreach (BoxController box in boxes) box.indext = 0;
        // Moving the counter one step short of indextGeneratorBackHole makes the next
        // GeneratorBox_Style call place a hole in the row.
        generator.indextBackHole = generator.indextGeneratorBackHole - 1;
        ahead.GeneratorBox_Style();
        // Exactly one box is switched off for the hole, and its value is left at 0.
        Assert.Equal(0, boxes.Single(b => !b.gameObject.activeSelf).indext);
        Assert.Contains(boxes, b => b.gameObject.activeSelf && b.indext < snake.listGameObject.Count);
        Spawn(21, 0, 1.2f);
        Run("wait 0.1");
        Assert.True(generator.checkBlackHole);
        Assert.DoesNotContain("ButtonRocket", Screen);
        StyleBoxFull wall = Find<StyleBoxFull>();
        // The black-hole map starts with a wall of four active boxes worth 100, and the rocket
        // button is hidden.
        Assert.Equal(4, Enumerable.Range(0, 5).Count(i => wall.transform.GetChild(i).GetComponent<BoxController>().indext == 100 && wall.transform.GetChild(i).gameObject.activeSelf));
        Run("wait 0.5");
        // A second hole returns to the default map. The distance counter has grown past 2, the
        // rocket is back, and the next row is worth less than 100.
        Spawn(21, 0, 1.2f);
        Run("wait 0.1");
        Assert.False(generator.checkBlackHole);
        Assert.True(generator.numberSnakeBlackHoleDistance > 2);
        Assert.Contains("ButtonRocket", Screen);
        Assert.True(Find<StyleBoxFull>().transform.GetChild(0).GetComponent<BoxController>().indext < 100);
    }

    [Fact]
    public void J18_GameOverCountsDownSavesTheHighScoreAndGoesBackToTheMenu()
    {
        Play();
        Die();
        Assert.Contains("PanelGameOver", Screen);
        Assert.Matches("TextDelay \\| \"[1-5]\"", Screen);
        // A score of 2 beats the empty saved score, so it is saved and submitted with
        // Config.LEADER_ID.
        Assert.Equal(2, PlayerPrefs.GetInt("HightScore"));
        Assert.Contains("android: com.helper.GameHelper.SubmitScore(2, " + Config.LEADER_ID + ")", Output.ToString());
        // After the countdown of up to 5 s, the menu returns showing the new high score.
        Run("wait 5");
        Assert.Contains("\"Hight Score: 2\"", Screen);
    }

    [Fact]
    public void HighScoreIsWrittenOnlyWhenBeaten()
    {
        // A saved score of 3 is above the run's 2, so the pref keeps 3 and no submit call is
        // logged.
        PlayerPrefs.SetInt("HightScore", 3);
        Play();
        Die();
        Assert.Equal(3, PlayerPrefs.GetInt("HightScore"));
        Assert.DoesNotContain("SubmitScore", Output.ToString());
    }

    [Fact]
    public void J19_RewardedVideoRevivesTheSnake()
    {
        Play();
        Die();
        // The rewarded video closes the game-over panel, brings the snake back with 3 segments and
        // restores timeScale to 1. The run is still going 6 s later.
        Run("click GameManager.ShowReward", "wait 0.1");
        Assert.Contains("ad: ", Output.ToString());
        Assert.DoesNotContain("PanelGameOver", Screen);
        Assert.Equal(3, snake.listGameObject.Count);
        Assert.Equal(1, Time.timeScale);
        Run("wait 6");
        Assert.NotNull(Find<GameManager>());
    }

    [Fact]
    public void J20_PauseContinueSoundTogglesAndBackToMenu()
    {
        Play();
        // While paused, the head does not move over a full second of waiting.
        Run("click GameManager.Pause");
        float y = snake.transform.position.y;
        Run("wait 1");
        Assert.Equal(y, snake.transform.position.y);
        Run("click GameManager.ClickButtonMusic", "click GameManager.ClickButtonSound");
        Assert.Contains("ButtonMusic | sprite MusicOff", Screen);
        Assert.Contains("ButtonSound | sprite SoundOff", Screen);
        Run("click GameManager.Continue_Pause", "wait 0.2");
        Assert.DoesNotContain("PanelPause", Screen);
        Assert.True(snake.transform.position.y > y);
        // The music and sound toggles set in the pause panel carry over, so the menu plays both at
        // volume 0.
        Run("click GameManager.BackMenu", "wait 0.1");
        Assert.Contains("Music | volume 0", Screen);
        Assert.Contains("Effect | volume 0", Screen);
        Assert.NotNull(Find<GameMenu>());
    }
}
