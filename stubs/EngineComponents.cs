// Stand-in for the game engine's components: a 2D body that keeps its values and moves by its velocity (no
// solver), colliders that are only switched on and off, renderers, UI and text widgets holding what they show,
// scenes, and the social platform interface. Sprites, materials and textures are blank placeholders with names.
using System;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public float inertia;
        public float angularDrag;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool freezeRotation;

        public float rotation
        {
            get => transform.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0, 0, value);
        }
        /// <summary>
        /// Sets the position at once here, unlike Unity, which moves the body during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector2 p) => transform.position = new Vector3(p.x, p.y, transform.position.z);
        public void MoveRotation(float angle) => rotation = angle;
        /// <summary>
        /// Force mode changes velocity at once by force times Time.deltaTime over mass here, unlike
        /// Unity, which applies the force during the next physics step using the fixed time step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force * (mode == ForceMode2D.Impulse ? 1f : Time.deltaTime) / mass;
        /// <summary>
        /// Always false here, unlike Unity, where a body at rest can sleep; WakeUp likewise does
        /// nothing.
        /// </summary>
        public bool IsSleeping() => false;
        public void WakeUp() { }

        /// <summary>
        /// Moves only by velocity and angular velocity: gravityScale and angularDrag are held but
        /// never applied, and colliders stop nothing, unlike Unity's physics solver.
        /// </summary>
        internal void Step(float dt)
        {
            if (velocity != Vector2.zero) transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0 && !freezeRotation) rotation += angularVelocity * dt;
        }
    }

    public class Collider2D : Behaviour { }
    public class CircleCollider2D : Collider2D { }
    public class BoxCollider2D : Collider2D { }
    public class PolygonCollider2D : Collider2D { }
    public class CapsuleCollider2D : Collider2D { }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }
    public class Material : Object
    {
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
    }
    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { name = "Texture2D"; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }
    public class MeshRenderer : Renderer
    {
        public Material material;
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor = Color.black;
        /// <summary>
        /// Returns whatever Camera is found, unlike Unity, which returns the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => (Camera)FindObjectOfType(typeof(Camera));
    }

    public class CanvasGroup : Behaviour
    {
        float opacity = 1f;
        // The engine keeps a group's opacity within 0 to 1.
        public float alpha { get { return opacity; } set { opacity = Mathf.Clamp(value, 0f, 1f); } }
    }

    /// <summary>Hands its calls to the active platform, set by the platform's Activate.</summary>
    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active;
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void LoadAchievements(Action<SocialPlatforms.IAchievement[]> callback) => Active.LoadAchievements(callback);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
    }
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string id { get; }
    }
    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }
    public class Text : Graphic
    {
        public string text = "";
    }
    public class Image : Graphic
    {
        public Sprite sprite;
    }
    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace TMPro
{
    public enum TextAlignmentOptions { Center }

    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
        public TextAlignmentOptions alignment = TextAlignmentOptions.Center;
        public bool raycastTarget = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// A scene this code holds is replaced before the next frame; one it does not hold is only reported as asked for.
    /// </summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single && Engine.HasScene(sceneName)) Engine.RequestScene(sceneName);
            else Engine.Print("scene asked for: " + sceneName + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
        }
    }
}
