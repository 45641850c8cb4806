// Stand-in for the Unity engine: the built-in components the scripts use.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public void MovePosition(Vector2 target) => position = target;
    }

    // Every collider is a trigger circle of this radius in the stand-in's physics.
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    public class Animator : Behaviour
    {
        private int stateHash;

        public float speed { get; set; } = 1f;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => stateHash = StringToHash(stateName);
        public void CrossFade(string stateName, float normalizedTransitionDuration) => stateHash = StringToHash(stateName);

        // There is no animator controller here, so parameters drive no transitions.
        public void SetBool(string name, bool value)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { fullPathHash = stateHash };
        public static int StringToHash(string name) => name.GetHashCode();
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
    }
}
