/*
 * Drives the game from text commands. Start registers GameScene.Build as the "Main" scene, loads
 * it and runs one frame. Execute splits each line on spaces and dispatches on the first word,
 * either to the engine or to Call, Set and Show. Find resolves the names or ids those commands
 * take, and the ids are the ones Show prints. Program calls Start once, then passes each input
 * line to Execute.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using AppAdvisory.SharingSystem;
using GooglePlayGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The host's part: builds the scene, runs frames and carries out the typed commands. What the device would show
/// goes to Engine.Print.
/// </summary>
public static class Host
{
    public static void Start()
    {
        Engine.AddScene("Main", GameScene.Build);
        Engine.LoadScene("Main");
        Engine.Frame();
    }

    public static void Execute(string line)
    {
        // RemoveEmptyEntries lets words be separated by any run of spaces. A blank line, or one
        // whose first word starts with #, does nothing. Each command reads its arguments by index,
        // so a missing one throws IndexOutOfRangeException.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        switch (w[0])
        {
            case "frames":
                // For example, "frames 3" runs three frames; a count of zero or less runs none.
                for (int i = int.Parse(w[1]); i > 0; i--) Engine.Frame();
                break;
            case "tap": Engine.Tap(); break;
            case "back": Engine.Back(); break;
            case "focus": Engine.Focus(bool.Parse(w[1])); break;
            case "pause": Engine.Pause(bool.Parse(w[1])); break;
            case "call": Call(w[1], w[2], w.Length > 3 ? w[3] : null); break;
            case "hit":
                // Both objects are resolved with Find; "no contact" is printed when the engine
                // reports no contact between them.
                if (!Engine.Hit(Find(w[1]), Find(w[2]))) Engine.Print("no contact");
                break;
            case "set": Set(w[1], w[2]); break;
            case "show": Show(); break;
            default: Engine.Print("unknown command: " + line); break;
        }
    }

    /// <summary>An object by the id that show prints, or by name, active ones first (a button may call a hidden menu).</summary>
    public static GameObject Find(string nameOrId) =>
        int.TryParse(nameOrId, out int id)
            ? Engine.Objects.FirstOrDefault(g => g.GetInstanceID() == id)
            : GameObject.Find(nameOrId) ?? Engine.Objects.FirstOrDefault(g => g.name == nameOrId);

    /// <summary>The store's answers to a purchase: only billing gives them, no tap or message.</summary>
    static readonly string[] StoreAnswers = { "Purchaser.GrantItem", "Purchaser.PurcahseFailed" };

    /// <summary>
    /// The target is a component type name and a method name, e.g.
    /// "AdManager.OnRewardedVideoResult" on the object Main. The first component whose simple type
    /// name matches is taken. An unknown object, component or method, or any name in StoreAnswers,
    /// prints "cannot call".
    /// </summary>
    static void Call(string objectName, string target, string arg)
    {
        GameObject go = Find(objectName);
        string[] parts = target.Split('.');
        Component c = go ? go.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == parts[0]) : null;
        MethodInfo m = c?.GetType().GetMethod(parts[1], BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
        if (m == null || StoreAnswers.Contains(target))
        {
            Engine.Print("cannot call " + objectName + " " + target);
            return;
        }
        ParameterInfo[] ps = m.GetParameters();
        // Only the first parameter takes the given word, converted with the invariant culture. So
        // "call Main AdManager.OnRewardedVideoResult watched" passes the string "watched", and
        // "1.5" becomes the float 1.5 for a float parameter. The other parameters get their
        // declared defaults.
        object[] args = ps.Select((p, i) => i == 0 && arg != null
            ? Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)
            : p.DefaultValue).ToArray();
        // A static method is invoked with no target; an instance method is invoked on the matched
        // component.
        m.Invoke(m.IsStatic ? null : c, args);
    }

    static void Set(string what, string value)
    {
        switch (what)
        {
            case "signin": PlayGamesPlatform.AccountPresent = bool.Parse(value); break;
            // Any value other than "watched" sets the flag false.
            case "video": AdsBridge.videoWatched = value == "watched"; break;
            case "online": Application.online = bool.Parse(value); break;
            case "screen":
                // The value is width x height: "1080x1920" sets width 1080 and height 1920.
                string[] size = value.Split('x');
                Screen.width = int.Parse(size[0]);
                Screen.height = int.Parse(size[1]);
                break;
            default: Engine.Print("unknown setting: " + what); break;
        }
    }

    public static void Show()
    {
        // Found through GameObject.Find, so the player lines appear only when that lookup finds
        // the Player object.
        Player player = GameObject.Find("Player")?.GetComponent<Player>();
        Engine.Print(string.Format(CultureInfo.InvariantCulture, "time scale {0}", Time.timeScale));
        if (player)
        {
            Engine.Print(string.Format(CultureInfo.InvariantCulture,
                "player: playing {0}, angle {1:0.0}, score {2}, multiplier x{3}, best {4}, day's best {5}, highest leap {6}, highest multiplier x{7}",
                player.isPlaying(), player.playerAngle, player.getScore(), player.getScoreMultiplier(), player.getHighestScore(),
                player.getHighestScoreDaily(), player.getHighestDistanceAllTime(), player.getHighestMultiplierAllTime()));
            Engine.Print(string.Format(CultureInfo.InvariantCulture,
                "effects: [{0}] shield {1}, invincible {2}, frames since explosion {3}, spikes {4}, magnet {5}, black hole {6}, gravity {7}",
                string.Join(" ", player.GetComponents<PickupBehavior>().Select(b => b.GetType().Name)),
                player.GetComponent<MarioMushroom>()?.hasShield() == true, player.GetComponent<Blast>()?.isInvincible() == true,
                Player.framesSinceExplosion, Spike.spikesInScene, Player.magnetEnabled, Player.blackHole,
                GameObject.Find("GravityBoundingCircle")?.GetComponent<GravityEffect>().enabled == true));
        }
        foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            Vector3 p = g.transform.position, s = g.transform.localScale;
            var line = new StringBuilder(string.Format(CultureInfo.InvariantCulture,
                "#{0} {1} ({2:0.0}, {3:0.0}) scale ({4:0.00}, {5:0.00})", g.GetInstanceID(), g.name, p.x, p.y, s.x, s.y));
            float turn = g.transform.localEulerAngles.z;
            // Rotation is added only when the z angle is not zero.
            if (turn != 0) line.Append(string.Format(CultureInfo.InvariantCulture, " rotation {0:0.0}", turn));
            string text = g.GetComponent<TextMeshProUGUI>()?.text ?? g.GetComponent<Text>()?.text;
            // Newlines are escaped so each object stays on one printed line.
            if (!string.IsNullOrEmpty(text)) line.Append(" text \"" + text.Replace("\n", "\\n") + "\"");
            Sprite sprite = g.GetComponent<SpriteRenderer>()?.sprite ?? g.GetComponent<Image>()?.sprite;
            if (sprite) line.Append(" sprite " + sprite.name);
            MeshRenderer mesh = g.GetComponent<MeshRenderer>();
            if (mesh) line.Append(mesh.enabled ? " material " + mesh.material?.name : " renderer off");
            // Alpha comes from the first source present, in order: CanvasGroup, SpriteRenderer,
            // any Graphic, then the material of an enabled MeshRenderer. A popup holding an Image
            // therefore reports its CanvasGroup alpha, not the image's.
            float? alpha = g.GetComponent<CanvasGroup>()?.alpha ?? g.GetComponent<SpriteRenderer>()?.color.a ?? g.GetComponent<Graphic>()?.color.a
                ?? (mesh && mesh.enabled ? mesh.material?.color.a : null);
            if (alpha != null) line.Append(string.Format(CultureInfo.InvariantCulture, " alpha {0:0.00}", alpha));
            CameraMotionBlur blur = g.GetComponent<CameraMotionBlur>();
            if (blur) line.Append(blur.enabled ? " motion blur on" : " motion blur off");
            Engine.Print(line.ToString());
        }
    }
}
