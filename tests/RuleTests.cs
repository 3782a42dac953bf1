/*
 * Each test loads the demo level, drives the player through the GameTest helpers (Stick, Press,
 * Click, Place), advances frames with Step, and checks the resulting position, velocity,
 * inventory, health, printed messages or door rotation.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void StickDeadZoneGivesNothingBelow03AndFullSpeedFromIt()
    {
        Load("DemoLevel");
        // 0.29 sits below the dead zone, so the player stays at x = 0; 0.3 already gives the full
        // 2.5 units over 30 frames.
        Stick(0.29f, 0);
        Step(30);
        Assert.Equal(0f, Player.transform.position.x);
        Stick(0.3f, 0);
        Step(30);
        Assert.Equal(2.5f, Player.transform.position.x, 1);
        // Reversing at the same magnitude returns the player to 0, so the speed is equal in both
        // directions.
        Stick(-0.3f, 0);
        Step(30);
        Assert.Equal(0f, Player.transform.position.x, 1);
    }

    [Fact]
    public void CoyoteTimeAllowsAGroundJumpOnlyJustAfterLeavingTheGround()
    {
        Load("DemoLevel");
        Rigidbody body = Player.GetComponent<Rigidbody>();
        Player.transform.position = new Vector3(0, 5, 0);
        Step(10);
        Press("buttonSouth");
        Assert.Equal((6f, true), (body.velocity.y, Movement.canDoubleJump));
        // After 10 falling frames the press still counts as a ground jump (speed 6, double jump
        // kept); after 30 frames it becomes the double jump (speed 5, flag cleared).
        Step(180);
        Player.transform.position = new Vector3(0, 5, 0);
        Step(30);
        Press("buttonSouth");
        Assert.Equal((5f, false), (body.velocity.y, Movement.canDoubleJump));
    }

    [Fact]
    public void AddItemStacksUpToTheMaximumAndGivesBackWhatDoesNotFit()
    {
        Load("DemoLevel");
        Assert.Equal(0, Inventory.AddItem("Potion", 4, null, ""));
        Assert.Equal(0, Inventory.AddItem("Potion", 2, null, ""));
        Assert.Equal(0, Inventory.AddItem("Rock", 9, null, ""));
        // With three items per slot, the first two potion adds take two slots and rock takes
        // three; the sixth slot takes 3 of these 5 potions, so 2 come back.
        Assert.Equal(2, Inventory.AddItem("Potion", 5, null, ""));
        Assert.Equal(new[] { 3, 3, 3, 3, 3, 3 }, Inventory.itemSlot.Select(s => s.quantity));
        Place(55, 0.9f, 0);
        Stick(1, 0);
        Step(20);
        Assert.NotNull(GameObject.Find("Potions"));
    }

    [Fact]
    public void ReorganizeInventoryMovesItemsIntoTheEmptySlotsBeforeThem()
    {
        Load("DemoLevel");
        Inventory.itemSlot[1].AddItem("A", 1, null, "");
        Inventory.itemSlot[2].AddItem("B", 2, null, "");
        // Slot 0 is empty, so A and B each move down one slot and slot 2 is left empty.
        Inventory.ReorganizeInventory();
        Assert.Equal(new[] { ("A", 1), ("B", 2), ("", 0) }, Inventory.itemSlot.Take(3).Select(s => (s.itemName, s.quantity)));
    }

    [Fact]
    public void ItemsThatCannotApplyStayInTheirSlot()
    {
        Load("DemoLevel");
        Inventory.AddItem("Potion", 1, null, "");
        Inventory.AddItem("Heart Container", 1, null, "");
        Health.numOfHearts = 5;
        Health.health = 5;
        Press("select");
        Click("Slot1");
        // The second click on a slot is the one whose printed message is checked.
        Assert.Contains("La salud ya está al máximo.", Printed(() => Click("Slot1")));
        Click("Slot2");
        Assert.Contains("Ya tienes el número máximo de corazones.", Printed(() => Click("Slot2")));
        // Neither refusal uses up the item or changes health.
        Assert.Equal(new[] { 1, 1 }, Inventory.itemSlot.Take(2).Select(s => s.quantity));
        Assert.Equal((5, 5), (Health.health, Health.numOfHearts));
    }

    [Fact]
    public void EnemyAtOneHeartTakesTheLastHeartWithoutKnockBack()
    {
        Load("DemoLevel");
        Health.health = 1;
        Place(8, 0.9f, 0);
        Stick(1, 0);
        Step(20);
        Assert.Equal(0, Health.health);
        Assert.Equal(0f, Player.GetComponent<Rigidbody>().velocity.x);
        Assert.True(Player.GetComponent<Animator>().GetBool("hasDied"));
    }

    [Fact]
    public void DoorOpensOnlyOnce()
    {
        Load("DemoLevel");
        Door door = Get<Door>("Door");
        door.ToggleDoor();
        Step(60);
        Quaternion open = door.door.transform.rotation;
        // Toggling the open door again leaves its rotation unchanged.
        door.ToggleDoor();
        Step(60);
        Assert.Equal(open, door.door.transform.rotation);
    }
}
