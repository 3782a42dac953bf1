using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>One short test a job of shared/JOBS.md.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void J1_NewGameLoadsDemoLevelWithHealthAndHeartsReset()
    {
        Load("MainMenu");
        // Stores a state of 1 and 5 first, so the expected (3, 3) shows that New Game does not
        // carry that saved state into the level.
        PersistenceScript.instance.SavePlayerState(1, 5);
        Click("NewGameButton");
        Step(2);
        Assert.Equal("DemoLevel", SceneManager.GetActiveScene().name);
        Assert.Equal((3, 3), (Health.health, Health.numOfHearts));
    }

    [Fact]
    public void J2_HowToPlayShowsItsPanelAndBackRestoresTheOthers()
    {
        Load("MainMenu");
        Click("HowToPlayButton");
        // Select(Shown) maps each panel name, in the order listed, to whether an active object of
        // that name exists.
        Assert.Equal(new[] { false, true, false, false }, new[] { "MainMenuPanel", "HowToPlayPanel", "AuthorPanel", "TutorPanel" }.Select(Shown));
        Click("BackButton");
        // Back restores the main menu, author and tutor panels and hides How to Play.
        Assert.Equal(new[] { true, false, true, true }, new[] { "MainMenuPanel", "HowToPlayPanel", "AuthorPanel", "TutorPanel" }.Select(Shown));
    }

    [Fact]
    public void J3_ExitQuits()
    {
        Load("MainMenu");
        Click("ExitButton");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void J4_WalkAndRunAlongTheActiveAxis()
    {
        Load("DemoLevel");
        Stick(1, 0);
        // Thirty frames of stick right must leave x near 2.5 and the player facing +x; precision 1
        // compares both values rounded to one decimal.
        string sounds = Printed(() => Step(30));
        Assert.Equal(2.5f, Player.transform.position.x, 1);
        Assert.Equal(Quaternion.LookRotation(new Vector3(1, 0, 0)), Player.transform.rotation);
        // Splitting the captured text on the sound line gives one more piece than there are
        // occurrences, hence the minus 1.
        Assert.Equal(2, sounds.Split("sound: running").Length - 1);
        // Holding West sprints: the next 30 frames must carry x from 2.5 to about 6 with
        // isSprinting set.
        EngineHost.SetControl("<Gamepad>/buttonWest", true);
        Step(30);
        Assert.Equal(6f, Player.transform.position.x, 1);
        Assert.True(Player.GetComponent<Animator>().GetBool("isSprinting"));
        // With xAxis off, the stick's x drives z: pushing left keeps x at 6 and takes z to about
        // -3.5.
        Movement.xAxis = false;
        Stick(-1, 0);
        Step(30);
        Assert.Equal(6f, Player.transform.position.x, 1);
        Assert.Equal(-3.5f, Player.transform.position.z, 1);
        Stick(0, 0);
        // isRunning stays on for at least 3 frames after the stick is released and is off by frame
        // 8.
        Step(3);
        Assert.True(Player.GetComponent<Animator>().GetBool("isRunning"));
        Step(5);
        Assert.False(Player.GetComponent<Animator>().GetBool("isRunning"));
    }

    [Fact]
    public void J5_JumpDoubleJumpAndLandingRefillsIt()
    {
        Load("DemoLevel");
        Rigidbody body = Player.GetComponent<Rigidbody>();
        // The first press must play the jump sound; 30 frames later the player is in the air with
        // isJumping set.
        Assert.Contains("sound: jump", Printed(() => Press("buttonSouth")));
        Step(30);
        Assert.True(Player.GetComponent<Animator>().GetBool("isJumping"));
        Press("buttonSouth");
        // The second press in the air sets the vertical speed to exactly 5 and uses up the double
        // jump.
        Assert.Equal((5f, false), (body.velocity.y, Movement.canDoubleJump));
        Step(40);
        Assert.True(Player.GetComponent<Animator>().GetBool("isFalling"));
        // A third press while falling plays no jump sound because the double jump is spent; after
        // landing, y is 0.9 to two decimals and the double jump is back.
        Assert.DoesNotContain("sound: jump", Printed(() => Press("buttonSouth")));
        Step(90);
        Assert.Equal(0.9f, Player.transform.position.y, 2);
        Assert.True(Movement.canDoubleJump);
        Assert.False(Player.GetComponent<Animator>().GetBool("isFalling"));
    }

    [Fact]
    public void J6_CameraFollowsAndSwingsToTheOtherOffset()
    {
        Load("DemoLevel");
        Stick(1, 0);
        Step(30);
        CameraFollow follow = Get<CameraFollow>("Camera");
        // While following on the x axis, the camera sits exactly at the player's position plus
        // offsetX.
        Assert.Equal(Player.transform.position + follow.offsetX, follow.transform.position);
        Stick(0, 0);
        Movement.xAxis = false;
        // Sixty frames after the axis turns to z, the offset lies between the two; 1200 frames
        // later it must equal offsetZ exactly.
        Step(60);
        Vector3 swinging = follow.transform.position - Player.transform.position;
        Assert.NotEqual(follow.offsetX, swinging);
        Assert.NotEqual(follow.offsetZ, swinging);
        Step(20 * 60);
        Assert.Equal(Player.transform.position + follow.offsetZ, follow.transform.position);
    }

    [Fact]
    public void J7_AxisSwitchFlipsOncePerPushAndShowsTheActiveLabel()
    {
        Load("DemoLevel");
        // The player is placed at x 66 on the axis switch with X active, so only LabelX is shown.
        Place(66, 0.9f, 0);
        Assert.Equal((true, true, false), (Movement.xAxis, Get<MeshRenderer>("LabelX").enabled, Get<MeshRenderer>("LabelZ").enabled));
        Stick(0, 1);
        // Holding the stick up for ten frames flips the axis once, not once per frame.
        Step(10);
        Assert.Equal((false, false, true), (Movement.xAxis, Get<MeshRenderer>("LabelX").enabled, Get<MeshRenderer>("LabelZ").enabled));
        Stick(0, 0);
        // Releasing for one frame and pushing again flips it back, so each new push counts.
        Step();
        Stick(0, 1);
        Step();
        Assert.True(Movement.xAxis);
        Stick(1, 0);
        // Walking right for 60 frames from 66 ends near 71, where LabelX is off although X is the
        // active axis.
        Step(60);
        Assert.Equal(71f, Player.transform.position.x, 1);
        Assert.False(Get<MeshRenderer>("LabelX").enabled);
    }

    [Fact]
    public void J8_EnemiesPatrolAndOnlyTheWalkingOnePauses()
    {
        Load("DemoLevel");
        Transform enemy = GameObject.Find("Enemy1").transform, turtle = GameObject.Find("Turtle").transform;
        // After 180 frames Enemy1 stands at 8.5 and stays there for the next 60 while Turtle goes
        // from 25.5 to 27; 120 frames later Enemy1 has moved on to 9.
        Step(180);
        Assert.Equal(8.5f, enemy.position.x, 1);
        Assert.Equal(25.5f, turtle.position.x, 1);
        Step(60);
        Assert.Equal(8.5f, enemy.position.x, 1);
        Assert.Equal(27f, turtle.position.x, 1);
        Step(120);
        Assert.Equal(9f, enemy.position.x, 1);
    }

    [Fact]
    public void J9_StompBouncesKillsTheEnemyAndCountsOnce()
    {
        Load("DemoLevel");
        // The player is dropped from y 3 over Enemy1 at x 10; within 30 frames the stomp marks it
        // dead, bounces the player upward and costs no health.
        Player.transform.position = new Vector3(10, 3, 0);
        Step(30);
        Assert.Equal(2f, Winning.enemies);
        Assert.True(GameObject.Find("Enemy1").GetComponent<Animator>().GetBool("hasDied"));
        Assert.True(Player.GetComponent<Rigidbody>().velocity.y > 0);
        Assert.Equal(3, Health.health);
        Step(60);
        // The dead enemy can still be found for 60 more frames and is gone by 80; enemies still
        // reads 2 after that, so the stomp is counted once.
        Assert.NotNull(GameObject.Find("Enemy1"));
        Step(20);
        Assert.Null(GameObject.Find("Enemy1"));
        Step(60);
        Assert.Equal(2f, Winning.enemies);
    }

    [Fact]
    public void J10_TouchingAnEnemyCostsAHeartAndKnocksBack()
    {
        Load("DemoLevel");
        // Walking right from x 8 into Enemy1 costs one heart within 20 frames; 10 frames later the
        // player is pushed back left of 8 and Move reads zero, so input is held off.
        Place(8, 0.9f, 0);
        Stick(1, 0);
        Step(20);
        Assert.Equal(2, Health.health);
        Step(10);
        Assert.True(Player.transform.position.x < 8);
        Assert.Equal(default(Vector2), Movement.playerInputs.PlayerActions.Move.ReadValue<Vector2>());
        bool blinked = false;
        // The loop steps one frame per pass; Mesh counts as blinked if it is inactive on any of
        // the 30 frames.
        for (int i = 0; i < 30; i++, Step())
        {
            blinked |= !Shown("Mesh");
        }
        Assert.True(blinked);
        // Twenty frames later Move reads the held stick again, and health is still 2.
        Step(20);
        Assert.Equal(1f, Movement.playerInputs.PlayerActions.Move.ReadValue<Vector2>().x);
        Assert.Equal(2, Health.health);
    }

    [Fact]
    public void J11_HeartsHudAndDeathScreen()
    {
        Load("DemoLevel");
        Health.ChangeHealth(-1);
        Step();
        // Only enabled heart images are counted, in order: at 2 of 3 health the third one shows
        // the empty sprite.
        Assert.Equal(new[] { "fullHeart", "fullHeart", "emptyHeart" }, Health.hearts.Where(h => h.enabled).Select(h => h.sprite.name));
        Health.ChangeHealth(-2);
        // Going from 2, losing 2 more sets hasDied within 115 frames, and the death screen appears
        // only between frames 116 and 125.
        Step(115);
        Assert.True(Player.GetComponent<Animator>().GetBool("hasDied"));
        Assert.False(Shown("DeathScreen"));
        Step(10);
        Assert.True(Shown("DeathScreen"));
    }

    [Fact]
    public void J12_DeathScreenRestartsOrGoesToTheMainMenu()
    {
        Load("DemoLevel");
        GameObject firstPlayer = Player;
        // Setting health to 0 directly is enough to bring up the death screen within 125 frames.
        Health.health = 0;
        Step(125);
        Click("RestartButton");
        Step(2);
        // After Restart the first player compares equal to null because the reload destroyed it;
        // the new player starts at 3 health.
        Assert.True(firstPlayer == null);
        Assert.Equal(3, Health.health);
        Health.health = 0;
        Step(125);
        Click("MainMenuButton");
        Step();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J13_PauseOptionsResumeAndQuit()
    {
        Load("DemoLevel");
        string printed = Printed(() => Press("start"));
        Assert.Contains("sound: pause", printed);
        Assert.Contains("music: background paused", printed);
        Assert.Equal((0f, true), (Time.timeScale, Shown("PausePanel")));
        // With timeScale at 0, ten frames of stick right leave x at exactly 0.
        Stick(1, 0);
        Step(10);
        Assert.Equal(0f, Player.transform.position.x);
        Click("OptionsButton");
        Assert.Equal((false, true), (Shown("PausePanel"), Shown("OptionsPanel")));
        Click("OptionsBackButton");
        Assert.Equal((true, false), (Shown("PausePanel"), Shown("OptionsPanel")));
        Assert.Contains("music: background resumed", Printed(() => Press("start")));
        Step(10);
        Assert.Equal((1f, false), (Time.timeScale, Shown("PausePanel")));
        Assert.True(Player.transform.position.x > 0);
        Press("start");
        // Pressing Start while Options is open closes it and resumes, leaving neither panel shown.
        Click("OptionsButton");
        Press("start");
        Assert.Equal((1f, false), (Time.timeScale, Shown("OptionsPanel")));
        Press("start");
        // Quit on the pause panel loads the menu and sets timeScale back to 1.
        Click("QuitButton");
        Step();
        Assert.Equal(("MainMenu", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
    }

    [Fact]
    public void J14_MusicPlaysAndTheSlidersSetTheVolumes()
    {
        Assert.Contains("music: background", Printed(() => Load("DemoLevel")));
        Press("start");
        Click("OptionsButton");
        // Setting value calls the stub slider's listeners, which must pass the values on to the
        // Music and Effects sources.
        Get<UnityEngine.UI.Slider>("MusicSlider").value = 0.25f;
        Get<UnityEngine.UI.Slider>("EffectsSlider").value = 0.5f;
        Assert.Equal((0.25f, 0.5f), (Get<AudioSource>("Music").volume, Get<AudioSource>("Effects").volume));
    }

    [Fact]
    public void J15_InventoryButtonOpensAndClosesTheMenu()
    {
        Load("DemoLevel");
        // Select opens the inventory and pauses the game; Start is ignored while it is open, and
        // Move reads zero.
        Press("select");
        Assert.Equal((0f, true), (Time.timeScale, Shown("InventoryMenu")));
        Press("start");
        Assert.False(Shown("PausePanel"));
        Assert.Equal(default(Vector2), Movement.playerInputs.PlayerActions.Move.ReadValue<Vector2>());
        Press("select");
        Assert.Equal((1f, false), (Time.timeScale, Shown("InventoryMenu")));
        // Once the inventory is closed, Start opens the pause panel again.
        Press("start");
        Assert.True(Shown("PausePanel"));
    }

    [Fact]
    public void J16_TouchedItemsStackIntoTheSlots()
    {
        Load("DemoLevel");
        Place(55, 0.9f, 0);
        Stick(1, 0);
        Step(20);
        // itemName ?? "" turns an empty slot's null name into "" so the tuples compare; the pickup
        // fills the first slot with 3 potions and the second with 1, and its object is gone.
        Assert.Equal(new[] { ("Potion", 3), ("Potion", 1), ("", 0) }, Inventory.itemSlot.Take(3).Select(s => (s.itemName ?? "", s.quantity)));
        Assert.Null(GameObject.Find("Potions"));
    }

    [Fact]
    public void J17_ClickingSelectsThenUsesTheItem()
    {
        Load("DemoLevel");
        Inventory.AddItem("Potion", 1, null, "Heals one heart.");
        Inventory.AddItem("Heart Container", 1, null, "Adds one heart.");
        // Health drops to 2 so that the potion's heal shows as a return to 3.
        Health.ChangeHealth(-1);
        Press("select");
        Click("Slot1");
        Assert.Equal((true, "Heals one heart."), (Shown("Slot1Selected"), Get<TMPro.TMP_Text>("DescriptionText").text));
        // Clicking the selected slot uses the item; once the potion slot is empty, the Heart
        // Container moves into the first slot.
        Click("Slot1");
        Assert.Equal(3, Health.health);
        Assert.Equal(("Heart Container", 1), (Inventory.itemSlot[0].itemName, Inventory.itemSlot[0].quantity));
        // One more click uses the Heart Container, raising the hearts to 4 and leaving the first
        // slot at quantity 0.
        Click("Slot1");
        Assert.Equal(4, Health.numOfHearts);
        Assert.Equal(0, Inventory.itemSlot[0].quantity);
    }

    [Fact]
    public void J18_TheKeyOpensTheMatchingDoorOnlyNearIt()
    {
        Load("DemoLevel");
        // itemSOs[2] must be a KeySO for this cast to succeed.
        Inventory.AddKey((KeySO)Inventory.itemSOs[2]);
        Press("select");
        // Using the key far from the door leaves it in the slot at quantity 1.
        Click("Slot1");
        Click("Slot1");
        Assert.Equal(("Key", 1), (Inventory.itemSlot[0].itemName, Inventory.itemSlot[0].quantity));
        Press("select");
        Movement.xAxis = false;
        // With the z axis active, the player is put by the door at z 8.5, where using the key
        // consumes it and turns off DoorPanel's collider.
        Place(66, 0.9f, 8.5f);
        Quaternion closed = GameObject.Find("DoorPanel").transform.rotation;
        Press("select");
        Click("Slot1");
        Assert.Equal(0, Inventory.itemSlot[0].quantity);
        Assert.False(Get<BoxCollider>("DoorPanel").enabled);
        Press("select");
        Stick(1, 0);
        // Stick x now drives z: the door has turned and the player has passed through to beyond z
        // 11.
        Step(60);
        Assert.NotEqual(closed, GameObject.Find("DoorPanel").transform.rotation);
        Assert.True(Player.transform.position.z > 11);
    }

    [Fact]
    public void J19_Npc1TalksByCaseAndGivesTheKey()
    {
        Load("DemoLevel");
        Place(4, 0.9f, 0);
        Assert.True(Get<MeshRenderer>("NPC1Sign").enabled);
        Stick(0, 1);
        // Three frames after pushing up in NPC1's trigger the text has only begun, and Move reads
        // zero during the dialogue.
        Step(3);
        Stick(0, 0);
        Assert.StartsWith("Th", Get<TMPro.TMP_Text>("DialogueText").text);
        Assert.Equal(default(Vector2), Movement.playerInputs.PlayerActions.Move.ReadValue<Vector2>());
        // A Jump press shows the whole first line, and the next press moves on to a line starting
        // with S.
        Press("buttonSouth");
        Assert.Equal("Three enemies walk this road.", Get<TMPro.TMP_Text>("DialogueText").text);
        Press("buttonSouth");
        Assert.Equal("S", Get<TMPro.TMP_Text>("DialogueText").text.Substring(0, 1));
        Talk();
        Assert.False(Winning.mission1);
        // Mission 1 is refused while enemies is above 0 and granted once it is 0; with missions 2
        // and 3 also set, the next talk puts the Key in the first slot.
        Winning.enemies = 0;
        Talk();
        Assert.True(Winning.mission1);
        Winning.mission2 = Winning.mission3 = true;
        Talk();
        Assert.Equal("Key", Inventory.itemSlot[0].itemName);
    }

    [Fact]
    public void J20_Npc3SetsMission2OnceTheMushroomIsPicked()
    {
        Load("DemoLevel");
        Place(38, 0.9f, 0);
        // Talking before the mushroom is picked does not set mission 2.
        Talk();
        Assert.False(Winning.mission2);
        // Standing at x 34 picks the mushroom and removes its object.
        Place(34, 0.9f, 0);
        Assert.True(Winning.mushroom);
        Assert.Null(GameObject.Find("Mushroom"));
        Place(38, 0.9f, 0);
        Talk();
        Assert.True(Winning.mission2);
    }

    [Fact]
    public void J21_Npc2SetsMission3AfterADoubleJumpInTheZone()
    {
        Load("DemoLevel");
        Place(50, 0.9f, 0);
        // A double jump in the zone before NPC2 starts the mission is not counted.
        DoubleJump();
        Assert.False(Winning.doubleJumpDone);
        Place(44, 0.9f, 0);
        Talk();
        Assert.True(Winning.mission3hasStarted);
        Assert.False(Winning.mission3);
        Place(50, 0.9f, 0);
        // Once the talk has started the mission, the same double jump sets doubleJumpDone, and the
        // next talk sets mission 3.
        DoubleJump();
        Assert.True(Winning.doubleJumpDone);
        Place(44, 0.9f, 0);
        Talk();
        Assert.True(Winning.mission3);
    }

    [Fact]
    public void J22_HealthAndHeartsCarryOverThroughThePersistentObject()
    {
        Load("MainMenu");
        PersistenceScript persistent = PersistenceScript.instance;
        Click("NewGameButton");
        Step(2);
        // Gaining a heart and losing 2 health leaves (1, 4), which the reloaded level must keep.
        Health.ChangeHearts(1);
        Health.ChangeHealth(-2);
        Load("DemoLevel");
        Assert.Equal((1, 4), (Health.health, Health.numOfHearts));
        Load("MainMenu");
        Step();
        // Back at the menu, the persistent object is the same live instance, not a second one.
        Assert.True(persistent == PersistenceScript.instance && persistent != null);
        Click("NewGameButton");
        // A second New Game resets health to 3; one enemy hit leaves 2, which carries into the
        // reload.
        Step(2);
        Place(8, 0.9f, 0);
        Stick(1, 0);
        Step(20);
        Load("DemoLevel");
        Assert.Equal((2, 3), (Health.health, Health.numOfHearts));
    }

    [Fact]
    public void J23_LevelChangeTriggerLoadsItsScene()
    {
        Load("DemoLevel");
        GameObject firstPlayer = Player;
        // Walking right from x 73 into the level-change trigger reloads DemoLevel: the old player
        // is destroyed and the new one starts left of 70.
        Place(73, 0.9f, 0);
        Stick(1, 0);
        Step(20);
        Assert.True(firstPlayer == null);
        Assert.Equal("DemoLevel", SceneManager.GetActiveScene().name);
        Assert.True(Player.transform.position.x < 70);
    }

    [Fact]
    public void J24_FinishShowsVictoryAndStopsInput()
    {
        Load("DemoLevel");
        Movement.xAxis = false;
        // The door's collider is turned off so the player can walk from z 11.5 to the finish
        // without the key.
        GameObject.Find("DoorPanel").GetComponent<BoxCollider>().enabled = false;
        Place(66, 0.9f, 11.5f);
        Stick(1, 0);
        Step(30);
        Assert.True(Shown("VictoryScreen"));
        // At victory Move reads zero, and Start no longer opens the pause panel.
        Assert.Equal(default(Vector2), Movement.playerInputs.PlayerActions.Move.ReadValue<Vector2>());
        Press("start");
        Assert.False(Shown("PausePanel"));
    }
}
