/*
 * Holds prefab references assigned in the inspector and turns them into shared object pools when a
 * game starts. Awake subscribes to the game-started event, so the pools exist only after that
 * event has fired, and any code that reads the static fields before then finds them unassigned.
 * Each pool lives in a static field, which lets every script reach it through the class name. Each
 * creation is guarded, so a later game-started event keeps the pools built earlier.
 */
using UnityEngine;

public class PoolManager : MonoBehaviour {

    public GameObject ExplosionSpritePrefab;
    public GameObject ObstacleExplosionPrefab;
    public GameObject PointsPrefab;
    public GameObject RadialGradientPrefab;
    public GameObject ExtraPointCirclePrefab;
    public GameObject BokehPrefab;
    public GameObject ObstaclePrefab;
    public GameObject SpikePrefab;
    public GameObject PickupPrefab;
    public GameObject LinePrefab;

    /// <summary>
    /// Static so gameplay scripts can take pooled objects without holding a reference to this
    /// component; they stay unassigned until createPools runs.
    /// </summary>
    public static EZObjectPools.EZObjectPool spriteExplosionPool;
    public static EZObjectPools.EZObjectPool obstacleExplosionPool;
    public static EZObjectPools.EZObjectPool pointsPool;
    public static EZObjectPools.EZObjectPool lightPool;
    public static EZObjectPools.EZObjectPool extraPointCirclePool;
    public static EZObjectPools.EZObjectPool bokehPool;
    public static EZObjectPools.EZObjectPool obstaclePool;
    public static EZObjectPools.EZObjectPool spikePool;
    public static EZObjectPools.EZObjectPool pickupPool;
    public static EZObjectPools.EZObjectPool linePool;

    private static PoolManager instanceRef = null;

    void Awake() {
        // Registered in Awake, which Unity runs before the Start methods of objects loaded with
        // it, so a game-started event raised from one of those Start methods is not missed.
        EventManager.Instance.AddListener<GameEventType.GameStartedEvent>(OnGameStarted);
    }

    void OnGameStarted(GameEventType.GameStartedEvent e) {
        createPools();
    }

    void createPools() {
        // Initialize obstacle pool
        if (!obstaclePool) {
            // Obstacles get the largest size, 200; the four bool arguments are passed identically
            // for every pool in this method.
            obstaclePool = EZObjectPools.EZObjectPool.CreateObjectPool(
                ObstaclePrefab,
                "ObstaclePool",
                200,
                false,
                true,
                true,
                false
                );
        }

        // The sizes vary per prefab: spikes and lines get 50 each, extra-point circles 15, pickups
        // 12, and the two explosion pools, the points text pool and the light pool 10 each.
        if (!spriteExplosionPool) {
            spriteExplosionPool = EZObjectPools.EZObjectPool.CreateObjectPool(
                ExplosionSpritePrefab,
                "ObstacleExplosionSprite",
                10,
                false,
                true,
                true,
                false
                );
        }

        if (!obstacleExplosionPool) {
            obstacleExplosionPool = EZObjectPools.EZObjectPool.CreateObjectPool(
                ObstacleExplosionPrefab,
                "ObstacleExplosionPS",
                10,
                false,
                true,
                true,
                false
                );
        }

        if (!pointsPool) {
            pointsPool = EZObjectPools.EZObjectPool.CreateObjectPool(
                PointsPrefab,
                "PointsText",
                10,
                false,
                true,
                true,
                false
                );
        }

        if (!lightPool) {
            lightPool = EZObjectPools.EZObjectPool.CreateObjectPool(
                RadialGradientPrefab,
                "RadialGradientSpritePrefabs",
                10,
                false,
                true,
                true,
                false
                );
        }

        if (!extraPointCirclePool) {
            extraPointCirclePool = EZObjectPools.EZObjectPool.CreateObjectPool(
                ExtraPointCirclePrefab,
                "extraPointsCirclePool",
                15,
                false,
                true,
                true,
                false
                );
        }

        if (!spikePool) {
            spikePool = EZObjectPools.EZObjectPool.CreateObjectPool(
                SpikePrefab,
                "spikesPool",
                50,
                false,
                true,
                true,
                false
                );
        }

        if (!pickupPool) {
            pickupPool = EZObjectPools.EZObjectPool.CreateObjectPool(
                PickupPrefab,
                "pickupPool",
                12,
                false,
                true,
                true,
                false
                );
        }

        if (!linePool) {
            linePool = EZObjectPools.EZObjectPool.CreateObjectPool(
                LinePrefab,
                "linePool",
                50,
                false,
                true,
                true,
                false
                );
        }
    }

    void Start() {

    }
}
