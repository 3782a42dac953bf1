/*
 * The game's input actions: one map, PlayerActions, read from the gamepad. Each instance owns its
 * actions, so a script that turns its own input off leaves the other scripts' instances working.
 */
using UnityEngine.InputSystem;

public class PlayerInputs
{
    public readonly Actions PlayerActions = new Actions();

    public void Enable()
    {
        foreach (InputAction action in PlayerActions.All)
        {
            action.Enable();
        }
    }

    public void Disable()
    {
        foreach (InputAction action in PlayerActions.All)
        {
            action.Disable();
        }
    }

    public class Actions
    {
        public readonly InputAction Move = new InputAction("Move", InputActionType.Value, "<Gamepad>/leftStick");
        public readonly InputAction Jump = new InputAction("Jump", InputActionType.Button, "<Gamepad>/buttonSouth");
        public readonly InputAction Run = new InputAction("Run", InputActionType.Button, "<Gamepad>/buttonWest");
        public readonly InputAction Pause = new InputAction("Pause", InputActionType.Button, "<Gamepad>/start");
        public readonly InputAction Inventory = new InputAction("Inventory", InputActionType.Button, "<Gamepad>/select");

        public InputAction[] All => new[] { Move, Jump, Run, Pause, Inventory };
    }
}
