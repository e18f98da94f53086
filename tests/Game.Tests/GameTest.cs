using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as a fresh install: the engine reset, the statics of the game and the stand-ins put
/// back to their first values (the engine keeps statics across scenes, the test run across tests), then the start's
/// scene built and its commands run as the example runs them.
/// </summary>
public abstract class GameTest
{
    static List<(FieldInfo field, object value)> firstValues;
    protected readonly List<string> output = new List<string>();

    protected GameTest()
    {
        Engine.Reset();
        foreach ((FieldInfo field, object value) in FirstValues())
        {
            object live = field.GetValue(null);
            if (value is IEnumerable && !(value is string)) live?.GetType().GetMethod("Clear", Type.EmptyTypes)?.Invoke(live, null);
            else field.SetValue(null, value);
        }
        Engine.Printer = output.Add;
        Host.Start();
    }

    /// <summary>
    /// The static fields of plain values as a freshly loaded copy of the assemblies holds them, and the static
    /// collections that start empty.
    /// </summary>
    static List<(FieldInfo, object)> FirstValues()
    {
        if (firstValues != null) return firstValues;
        firstValues = new List<(FieldInfo, object)>();
        var fresh = new AssemblyLoadContext("fresh", true);
        foreach (Assembly live in new[] { typeof(Engine).Assembly, typeof(GameManager).Assembly })
        {
            Assembly copy = fresh.LoadFromAssemblyPath(live.Location);
            foreach (Type type in copy.GetTypes().Where(t => !t.ContainsGenericParameters))
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsLiteral || f.IsInitOnly) continue;
                    object value = f.GetValue(null);
                    bool emptyCollection = value is IEnumerable items && !(value is string) && !items.GetEnumerator().MoveNext();
                    if (value != null && !(value is string) && !value.GetType().IsPrimitive && !value.GetType().IsEnum && !emptyCollection) continue;
                    FieldInfo target = live.GetType(type.FullName)?.GetField(f.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                    if (target != null) firstValues.Add((target, value));
                }
        }
        return firstValues;
    }

    /// <summary>The start again on an install whose tutorial was played before, so play is a classic round.</summary>
    protected static void TutorialPlayedBefore()
    {
        PlayerPrefs.SetInt("tutorial", 1);
        Engine.LoadScene("Main");
        Engine.Frame();
    }

    protected void Run(params string[] commands)
    {
        foreach (string c in commands) Host.Execute(c);
    }

    protected static GameObject Find(string name) => Host.Find(name);
    protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    protected static Player Player => Get<Player>("Player");
    protected static bool Shown(string name) => GameObject.Find(name);

    protected static float Radius => Get<CirclePath>("CirclePath").getRadius();

    /// <summary>
    /// An obstacle from the pool through Obstacle.spawn, as ObstacleManager and the daily level spawn them: `ahead`
    /// degrees in front of the player, `outside` units outside the path.
    /// </summary>
    protected static Obstacle Spawn(float ahead, float outside = 1, bool black = false, SpawnParam.ObstacleType type = SpawnParam.ObstacleType.SQUARE,
        bool extra = false, float spin = 0, float swing = 0)
    {
        float a = Player.playerAngle + ahead, r = Radius + outside;
        var p = new SpawnParam { spawnAngle = a, distance = r, type = type, superBlack = black, allBlack = black, forceWorthExtra = extra,
            angularVelocity = new Vector3(0, 0, spin), movementLength = new Vector2(0, swing), movementSpeed = new Vector2(0, 0.05f),
            scale = Vector3.one, color = Color.white, rot = Quaternion.identity,
            pos = new Vector3(Mathf.Sin(a * Mathf.Deg2Rad), Mathf.Cos(a * Mathf.Deg2Rad), 0) * r };
        Assert.True(PoolManager.obstaclePool.TryGetNextObject(p.pos, p.rot, out GameObject go));
        go.GetComponent<Obstacle>().spawn(p, false);
        return go.GetComponent<Obstacle>();
    }

    /// <summary>A black obstacle spawned on the path ahead, and the player run into it.</summary>
    protected void Die()
    {
        Obstacle black = Spawn(26, black: true);
        for (int i = 0; i < 120 && Player.isPlaying(); i++) Run("frames 1", "hit Player " + black.gameObject.GetInstanceID());
        Assert.False(Player.isPlaying());
    }

    /// <summary>The active objects that carry a component of this type.</summary>
    protected static List<T> Active<T>() where T : Component =>
        Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null).ToList();
}
