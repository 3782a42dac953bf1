// The engine's part of the start: makes the MainMenu and DemoLevel scenes from the game's scripts,
// with their fields set as the scenes would set them. Art and sounds are named blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside EngineHost.Load with loading set, so here scripts are only created and
/// their fields filled; Awake, OnEnable and Start come after the whole scene exists.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// This is the ground's layer index; CharacterMovement gets the mask 1 &lt;&lt; 3 = 8, which
    /// selects this layer alone.
    /// </summary>
    const int GroundLayer = 3;

    public static void Register()
    {
        // The host only loads names registered here; any other name prints a message and loads
        // nothing.
        EngineHost.RegisterScene("MainMenu", BuildMainMenu);
        EngineHost.RegisterScene("DemoLevel", BuildDemoLevel);
    }

    /// <summary>
    /// Position is local to the parent, so GroundCheck at y -0.9 under the player at y 0.9 sits at
    /// world y 0; shown false makes the object start inactive.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool shown = true)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.transform.localPosition = new Vector3(x, y, z);
        o.SetActive(shown);
        return o;
    }

    /// <summary>
    /// Size is in the object's local units around its position; the GameObject is returned so calls
    /// can chain into AddComponent, layer or tag.
    /// </summary>
    static GameObject Box(GameObject o, float sizeX, float sizeY, float sizeZ, bool trigger = false)
    {
        BoxCollider box = o.AddComponent<BoxCollider>();
        box.size = new Vector3(sizeX, sizeY, sizeZ);
        box.isTrigger = trigger;
        return o;
    }

    /// <summary>
    /// A blank asset that has only a name, which is enough for Status, since it checks heart
    /// sprites by name.
    /// </summary>
    static T Named<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    /// <summary>
    /// Adds a child holding a Button whose onClick calls the given method, and that is what a click
    /// NAME command reaches.
    /// </summary>
    static void Button(GameObject parent, string name, Action onClick) => Obj(name, parent).AddComponent<Button>().onClick.AddListener(onClick);

    /// <summary>
    /// A label 2.5 above its parent with its renderer off, so it is hidden and left out of the
    /// status signs until a script enables the renderer.
    /// </summary>
    static GameObject Sign(string name, GameObject parent)
    {
        GameObject sign = Obj(name, parent, 0, 2.5f, 0);
        sign.AddComponent<MeshRenderer>().enabled = false;
        return sign;
    }

    /// <summary>Sets a serialized field, private or public, as a scene load does.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    static void BuildMainMenu()
    {
        GameObject canvas = Obj("Canvas");
        MainMenu menu = Obj("Menu").AddComponent<MainMenu>();
        menu.mainMenu = Obj("MainMenuPanel", canvas);
        // Only the how-to-play panel starts hidden; its Back button calls ExitToMainMenu.
        menu.howDoesItWork = Obj("HowToPlayPanel", canvas, shown: false);
        menu.author = Obj("AuthorPanel", canvas);
        menu.tutor = Obj("TutorPanel", canvas);
        Button(menu.mainMenu, "NewGameButton", menu.NewGame);
        Button(menu.mainMenu, "HowToPlayButton", menu.HowToPlay);
        Button(menu.mainMenu, "ExitButton", menu.Exit);
        Button(menu.howDoesItWork, "BackButton", menu.ExitToMainMenu);
        Obj("Persistence").AddComponent<PersistenceScript>();
    }

    static void BuildDemoLevel()
    {
        // One blank sprite serves every slot, both as its starting image and as the emptySprite
        // that EmptySlot puts back.
        Sprite emptySprite = Named<Sprite>("empty");
        GameObject canvas = Obj("Canvas");
        GameObject hud = Obj("HUD", canvas);
        // Every panel from here on starts inactive, so Status lists only HUD until a script opens
        // one.
        GameObject pausePanel = Obj("PausePanel", canvas, shown: false);
        GameObject optionsPanel = Obj("OptionsPanel", canvas, shown: false);
        GameObject deathScreen = Obj("DeathScreen", canvas, shown: false);
        GameObject victoryScreen = Obj("VictoryScreen", canvas, shown: false);
        GameObject inventoryMenu = Obj("InventoryMenu", canvas, shown: false);
        GameObject dialogue = Obj("DialoguePanel", canvas, shown: false);
        // DialogueText and DescriptionText are shared: all three NPCs write into the first, and
        // every slot writes into the second.
        TextMeshProUGUI dialogueText = Obj("DialogueText", dialogue).AddComponent<TextMeshProUGUI>();
        TextMeshProUGUI descriptionText = Obj("DescriptionText", inventoryMenu).AddComponent<TextMeshProUGUI>();

        GameObject audio = Obj("Audio");
        // Tagged so that FindWithTag("Audio") can reach the manager.
        audio.tag = "Audio";
        AudioManagerScript audioManager = audio.AddComponent<AudioManagerScript>();
        // The sources and sliders are private serialized fields, so they go through Set, while the
        // clips below are public and assigned directly.
        Set(audioManager, "musicSource", Obj("Music", audio).AddComponent<AudioSource>());
        Set(audioManager, "SFXSource", Obj("Effects", audio).AddComponent<AudioSource>());
        Set(audioManager, "musicSlider", Obj("MusicSlider", optionsPanel).AddComponent<Slider>());
        Set(audioManager, "sfxSlider", Obj("EffectsSlider", optionsPanel).AddComponent<Slider>());
        audioManager.background = Named<AudioClip>("background");
        audioManager.running = Named<AudioClip>("running");
        audioManager.jump = Named<AudioClip>("jump");
        audioManager.pause = Named<AudioClip>("pause");
        audioManager.unpause = Named<AudioClip>("unpause");

        // The player: only its own body is tagged Player.
        GameObject player = Box(Obj("Player", null, 0, 0.9f, 0), 0.8f, 1.8f, 0.8f);
        player.tag = "Player";
        Rigidbody body = player.AddComponent<Rigidbody>();
        player.AddComponent<Animator>();
        CharacterMovement movement = player.AddComponent<CharacterMovement>();
        movement.groundCheck = Obj("GroundCheck", player, 0, -0.9f, 0).transform;
        movement.groundLayer = 1 << GroundLayer;
        movement.deathCanvas = deathScreen;
        HealthManager health = player.AddComponent<HealthManager>();
        health.player = player;
        // Health starts full at three of three hearts, while five heart images are made.
        health.health = 3;
        health.numOfHearts = 3;
        health.hearts = Enumerable.Range(1, 5).Select(i => Obj("Heart" + i, hud).AddComponent<Image>()).ToArray();
        health.fullHeart = Named<Sprite>("fullHeart");
        health.emptyHeart = Named<Sprite>("emptyHeart");
        WinningScript winning = player.AddComponent<WinningScript>();
        winning.player = player;
        winning.victory = victoryScreen;
        winning.enemies = 3;
        // The stomp trigger sits under the feet: its centre is 0.95 below the body's centre and it
        // is 0.3 tall, so it spans 0.8 to 1.1 below, reaching 0.2 past the body's bottom; it gets
        // the player's Rigidbody.
        Box(Obj("StompZone", player, 0, -0.95f, 0), 0.6f, 0.3f, 0.6f, true).AddComponent<CharacterKillingZone>().player = body;
        // A trigger just larger than the body (1 × 1.9 × 1 against 0.8 × 1.8 × 0.8), centred on
        // it.
        EnemyCheck enemyCheck = Box(Obj("HitZone", player), 1f, 1.9f, 1f, true).AddComponent<EnemyCheck>();
        enemyCheck.player = player;
        enemyCheck.mesh = Obj("Mesh", player);

        // The camera starts at the player's position plus offsetX: (0, 0.9, 0) + (0, 3, -10) = (0,
        // 3.9, -10).
        CameraFollow cameraFollow = Obj("Camera", null, 0, 3.9f, -10).AddComponent<CameraFollow>();
        cameraFollow.player = player.transform;
        cameraFollow.offsetX = new Vector3(0, 3, -10);
        cameraFollow.offsetZ = new Vector3(10, 3, 0);

        // Centred at x 40 and y -0.5 with size 120 × 1 × 60, the ground's top is at y 0 and it
        // covers x -20 to 100 and z -30 to 30; every box in the level is placed with its bottom at
        // y 0.
        Box(Obj("Ground", null, 40, -0.5f, 0), 120, 1, 60).layer = GroundLayer;

        // PauseMenu and OptionsScript share this object and both get the pause and options panels;
        // WinningScript and InventoryManager are handed this same object.
        GameObject pauseObject = Obj("PauseMenu");
        PauseMenu pauseMenu = pauseObject.AddComponent<PauseMenu>();
        pauseMenu.pauseMenuUi = pausePanel;
        pauseMenu.optionsMenuUi = optionsPanel;
        pauseMenu.player = player;
        OptionsScript options = pauseObject.AddComponent<OptionsScript>();
        options.pauseMenuUi = pausePanel;
        options.optionsMenuUi = optionsPanel;
        winning.pause = pauseObject;
        Button(pausePanel, "ResumeButton", pauseMenu.Resume);
        Button(pausePanel, "OptionsButton", pauseMenu.Options);
        Button(pausePanel, "QuitButton", pauseMenu.Quit);
        Button(optionsPanel, "OptionsBackButton", options.Back);
        DeathMenu deathMenu = deathScreen.AddComponent<DeathMenu>();
        Button(deathScreen, "RestartButton", deathMenu.RestartScene);
        Button(deathScreen, "MainMenuButton", deathMenu.GoMainMenu);

        // One key asset is given to NPC1 and also listed among the inventory's itemSOs; its keyID
        // 1 is the one the door requires.
        KeySO key = new KeySO { itemName = "Key", keyID = 1, keyIcon = Named<Sprite>("key"), description = "Opens the door." };
        GameObject inventoryObject = Obj("Inventory");
        InventoryManager inventory = inventoryObject.AddComponent<InventoryManager>();
        inventory.inventoryMenu = inventoryMenu;
        inventory.pauseMenu = pauseObject;
        inventory.player = player;
        // The first two names match the itemName of the pickups below, which is the name a slot
        // passes to UseItem.
        inventory.itemSOs = new[]
        {
            new ItemSO { itemName = "Potion", statToChange = ItemSO.StatToChange.health, amountToChangeStat = 1 },
            new ItemSO { itemName = "Heart Container", statToChange = ItemSO.StatToChange.hearts, amountToChangeStat = 1 },
            key
        };
        // Six slots hold at most 3 items each: AddItem on an empty slot with the 4 potions keeps
        // 3, marks the slot full and returns the 1 left over.
        inventory.itemSlot = Enumerable.Range(1, 6).Select(i =>
        {
            GameObject o = Obj("Slot" + i, inventoryMenu);
            ItemSlot slot = o.AddComponent<ItemSlot>();
            slot.itemImage = o.AddComponent<Image>();
            slot.itemImage.sprite = emptySprite;
            slot.emptySprite = emptySprite;
            slot.quantityText = o.AddComponent<TextMeshProUGUI>();
            // The count stays hidden until AddItem shows it, and EmptySlot hides it again.
            slot.quantityText.enabled = false;
            slot.itemDescriptionText = descriptionText;
            // An inactive child that a slot's first click switches on to mark it selected.
            slot.selectedShader = Obj("Slot" + i + "Selected", o, shown: false);
            Set(slot, "maxNumberOfItems", 3);
            return slot;
        }).ToArray();

        // Each NPC is a 2.5 × 3 × 2 trigger with a hidden sign above it; NPC1 stands at x 4,
        // before the enemies.
        NPC1Script npc1 = Box(Obj("NPC1", null, 4, 1.5f, 0), 2.5f, 3, 2, true).AddComponent<NPC1Script>();
        npc1.player = player;
        npc1.dialogue = dialogue;
        npc1.message = Sign("NPC1Sign", npc1.gameObject);
        npc1.textComponent = dialogueText;
        npc1.lines = new[] { "Three enemies walk this road.", "Stomp on them all, then come back." };
        npc1.linesCompleted = new[] { "Thank you! My friends need help too." };
        npc1.linesFinished = new[] { "You helped everyone. Take this key." };
        npc1.textSpeed = 0.02f;
        npc1.key = key;

        for (int i = 1; i <= 3; i++)
        {
            // Enemies stand at x 4 + 6i, that is 10, 16 and 22, three of them as winning.enemies
            // starts at 3.
            GameObject enemy = Box(Obj("Enemy" + i, null, 4 + 6 * i, 0.5f, 0), 1, 1, 1);
            enemy.AddComponent<Rigidbody>();
            enemy.AddComponent<Animator>();
            enemy.AddComponent<EnemyBody>();
            EnemyMovement enemyMovement = enemy.AddComponent<EnemyMovement>();
            // The head trigger spans 0.5 to 0.8 above the enemy's centre, so it rests on the
            // cube's top face, and it is wider than the body (1.2 against 1).
            HeadCheck head = Box(Obj("Enemy" + i + "Head", enemy, 0, 0.65f, 0), 1.2f, 0.3f, 1.2f, true).AddComponent<HeadCheck>();
            head.player = player;
            head.enemy = enemy;
            // The head is given as killingZone and the enemy's own object as dangerZone.
            enemyMovement.killingZone = head.gameObject;
            enemyMovement.dangerZone = enemy;
        }
        // The turtle at x 30 is built like an enemy but with TurtleEnemy, and has no head and no
        // EnemyMovement.
        GameObject turtle = Box(Obj("Turtle", null, 30, 0.4f, 0), 1, 0.8f, 1);
        turtle.AddComponent<Rigidbody>();
        turtle.AddComponent<Animator>();
        turtle.AddComponent<EnemyBody>();
        turtle.AddComponent<TurtleEnemy>();

        // The mushroom lies at x 34, just before NPC3 at x 38, whose lines ask for it.
        Box(Obj("Mushroom", null, 34, 0.3f, 0), 0.6f, 0.6f, 0.6f, true).AddComponent<MushroomScript>().player = player;
        NPC3Script npc3 = Box(Obj("NPC3", null, 38, 1.5f, 0), 2.5f, 3, 2, true).AddComponent<NPC3Script>();
        npc3.player = player;
        npc3.npc = npc3.gameObject;
        npc3.dialogue = dialogue;
        npc3.message = Sign("NPC3Sign", npc3.gameObject);
        npc3.textComponent = dialogueText;
        npc3.lines = new[] { "I lost my mushroom somewhere back there." };
        npc3.linesCompleted = new[] { "My mushroom! Thank you." };
        npc3.textSpeed = 0.02f;

        NPC2Script npc2 = Box(Obj("NPC2", null, 44, 1.5f, 0), 2.5f, 3, 2, true).AddComponent<NPC2Script>();
        npc2.player = player;
        npc2.npc = npc2.gameObject;
        npc2.dialogue = dialogue;
        npc2.message = Sign("NPC2Sign", npc2.gameObject);
        npc2.textComponent = dialogueText;
        npc2.lines = new[] { "Show me a double jump in the zone ahead." };
        npc2.linesCompleted = new[] { "What a double jump!" };
        npc2.textSpeed = 0.02f;
        // The double-jump trigger at x 50 is 8 tall, reaching from the ground to y 8.
        Box(Obj("DoubleJumpZone", null, 50, 4, 0), 4, 8, 2, true).AddComponent<DoubleJumpVerificator>().player = player;

        // Pickup fields are private serialized, so they are filled through Set; these boxes are
        // solid, not triggers.
        Item potions = Box(Obj("Potions", null, 56, 0.25f, 0), 0.5f, 0.5f, 0.5f).AddComponent<Item>();
        Set(potions, "itemName", "Potion");
        Set(potions, "quantity", 4);
        Set(potions, "sprite", Named<Sprite>("potion"));
        Set(potions, "itemDescription", "Heals one heart.");
        Item heartContainer = Box(Obj("HeartContainer", null, 59, 0.25f, 0), 0.5f, 0.5f, 0.5f).AddComponent<Item>();
        Set(heartContainer, "itemName", "Heart Container");
        Set(heartContainer, "quantity", 1);
        Set(heartContainer, "sprite", Named<Sprite>("heartContainer"));
        Set(heartContainer, "itemDescription", "Adds one heart.");

        // At x 66 the switch holds the X and Z labels; the door lies 10 along z from it and the
        // finish 14 along z, while the exit goes on along x to 74.
        GameObject axisSwitch = Box(Obj("AxisSwitch", null, 66, 1.5f, 0), 2, 3, 2, true);
        TriggerImageDisplay display = axisSwitch.AddComponent<TriggerImageDisplay>();
        display.player = player;
        display.message1 = Sign("LabelX", axisSwitch);
        display.message2 = Sign("LabelZ", axisSwitch);

        Door door = Box(Obj("Door", null, 66, 1.5f, 10), 4, 3, 4, true).AddComponent<Door>();
        door.requiredKeyID = 1;
        // The solid DoorPanel, 3 × 3 × 0.4, sits inside the door's 4 × 3 × 4 trigger.
        door.door = Box(Obj("DoorPanel", door.gameObject), 3, 3, 0.4f);
        door.inventory = inventoryObject;
        Box(Obj("Finish", null, 66, 1, 14), 2, 2, 2, true).tag = "Finish";
        // The exit loads DemoLevel, so walking into it builds this same level again.
        Box(Obj("LevelExit", null, 74, 1.5f, 0), 1, 3, 3, true).AddComponent<ChangeLevel>().levelName = "DemoLevel";
    }
}
