using UnityEngine.InputSystem;

/// <summary>
/// The input actions of the game, as Unity's Input System generates them from the project's
/// action asset: one map, Player, with the bindings the game tells the player about.
/// </summary>
public class InputSystem_Actions
{
    public PlayerActions Player { get; } = new PlayerActions();

    public class PlayerActions
    {
        public InputAction Move { get; } = new InputAction("Move", InputActionType.Value);
        public InputAction Look { get; } = new InputAction("Look", InputActionType.Value, "<Mouse>/delta");
        public InputAction Sprint { get; } = new InputAction("Sprint", InputActionType.Button, "<Keyboard>/leftShift");
        public InputAction Crouch { get; } = new InputAction("Crouch", InputActionType.Button, "<Keyboard>/c");
        public InputAction Reparer { get; } = new InputAction("Reparer", InputActionType.Button, "<Keyboard>/2");
        public InputAction Taser { get; } = new InputAction("Taser", InputActionType.Button, "<Keyboard>/1");
        public InputAction Interact { get; } = new InputAction("Interact", InputActionType.Button, "<Keyboard>/e");
        public InputAction LeftClick { get; } = new InputAction("LeftClick", InputActionType.Button, "<Mouse>/leftButton");

        public PlayerActions()
        {
            Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
        }

        private InputAction[] All => new[] { Move, Look, Sprint, Crouch, Reparer, Taser, Interact, LeftClick };

        public void Enable()
        {
            foreach (InputAction action in All) { action.Enable(); }
        }

        public void Disable()
        {
            foreach (InputAction action in All) { action.Disable(); }
        }
    }
}
