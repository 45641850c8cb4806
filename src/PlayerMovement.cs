/*
 * Moves the player from WASD input and switches its animation between run and idle. Start builds
 * and enables a keyboard composite input action. Each Update reads that action for movement and
 * facing, while the run/idle choice uses direct key checks and is skipped while an attack or guard
 * state plays. CanMove stops both movement and animation, and CanAnimateMovement stops only the
 * animation switching.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerMovement : MonoBehaviour
{
    [SerializeField] private float moveSpeed = 5f;

    private InputAction moveAction;
    private Animator animator;
    private SpriteRenderer spriteRenderer;
    private bool isMoving;

    /// <summary>
    /// When false, Update returns before reading input, so the player neither moves, turns nor
    /// changes animation.
    /// </summary>
    public bool CanMove { get; set; } = true;
    public bool CanAnimateMovement { get; set; } = true;

    private void Start()
    {
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();

        // Create WASD input action
        moveAction = new InputAction("move");
        // Only W, A, S and D are bound, and the composite combines them into one 2D vector that is
        // read each frame.
        moveAction.AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/w")
            .With("Down", "<Keyboard>/s")
            .With("Left", "<Keyboard>/a")
            .With("Right", "<Keyboard>/d");
        moveAction.Enable();

        Debug.Log("PlayerMovement: WASD input action created and enabled");
    }

    private void Update()
    {
        if (!CanMove) return;

        Vector2 input = moveAction.ReadValue<Vector2>();

        // Check keyboard directly for animation (bypasses input actions issue)
        bool wPressed = Keyboard.current != null && Keyboard.current.wKey.isPressed;
        bool aPressed = Keyboard.current != null && Keyboard.current.aKey.isPressed;
        bool sPressed = Keyboard.current != null && Keyboard.current.sKey.isPressed;
        bool dPressed = Keyboard.current != null && Keyboard.current.dKey.isPressed;
        bool keyboardMoving = wPressed || aPressed || sPressed || dPressed;

        if (CanAnimateMovement && animator != null)
        {
            // Direct movement and animation control
            isMoving = keyboardMoving;

            var currentState = animator.GetCurrentAnimatorStateInfo(0);
            int runHash = Animator.StringToHash("Base Layer.Warrior_Run_Blue");
            int idleHash = Animator.StringToHash("Base Layer.Warrior_Idle_Blue");
            int attackHash = Animator.StringToHash("Base Layer.Warrior_Attack_Blue");
            int attack2Hash = Animator.StringToHash("Base Layer.Warrior_Attack2_Blue");
            int guardHash = Animator.StringToHash("Base Layer.Warrior_Guard_Blue");

            // Don't interrupt attack or block animations
            bool isActing = currentState.fullPathHash == attackHash ||
                           currentState.fullPathHash == attack2Hash ||
                           currentState.fullPathHash == guardHash;

            if (!isActing)
            {
                // Play restarts the state at time 0, so it is called only when the current state
                // differs; otherwise run or idle would restart every frame.
                if (isMoving && currentState.fullPathHash != runHash)
                {
                    animator.Play("Base Layer.Warrior_Run_Blue", 0, 0f);
                }
                else if (!isMoving && currentState.fullPathHash != idleHash)
                {
                    animator.Play("Base Layer.Warrior_Idle_Blue", 0, 0f);
                }
            }
        }
        else
        {
            isMoving = keyboardMoving;
        }

        // Flip sprite based on horizontal direction
        if (spriteRenderer != null && input.x != 0)
        {
            spriteRenderer.flipX = input.x < 0;
        }

        Vector3 movement = new Vector3(input.x, input.y, 0f);
        // Scaling by deltaTime makes the speed per second: at the default of 5 and 60 frames per
        // second, each frame moves about 0.083 units.
        transform.Translate(movement * Time.deltaTime * moveSpeed);
    }

    private void OnDestroy()
    {
        moveAction?.Dispose();
    }
}
