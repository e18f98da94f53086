/*
 * Drives one pooled obstacle from spawn to removal, covering its growth animation, motion,
 * collider toggling, scoring when it explodes, and fading out. spawn resets every per-use field
 * from a SpawnParam, enables one shape component, and starts the object at a tiny scale. Update
 * then grows it to actualScale, and only when growth finishes does initCollider give it physics.
 * After that, outside the daily mode, checkWithinPlayerRange switches the collider on and off with
 * distance. The static references are found by scene name once and shared by every instance, and
 * the global events pause the obstacle on player death and resume it on an extra life.
 */
using UnityEngine;


public class Obstacle : MonoBehaviour
{
    /// <summary>
    /// Incremented by each spawn and used as the sprite sorting order, so a later spawn draws above
    /// an earlier one.
    /// </summary>
    public static int zSort = 0;
    public bool rotate;
    public bool middle;
    public int mId = -1;
    Vector2 movementLength;
    Vector2 movementSpeed;
    float localAngle;
    float tempAngle;
    float mRot;
    /// <summary>
    /// A negative value means the daily expiry countdown has not started. A positive value is the
    /// seconds left, and zero means it has run out.
    /// </summary>
    float timeUntilExpires = -1f;
    float rotationalVelocity;
    /// <summary>
    /// This and the other static component references are looked up once by GameObject name and
    /// then shared by every Obstacle instance.
    /// </summary>
    static DailyChallengeLevel dailyChallenge = null;


    public bool needsPhysicsReset;
    public bool isSuperBlack;
    public bool playerTouching;
    public bool allBlack;
    /// <summary>
    /// The spawn angle minus the player's angle at spawn time. In daily mode Update uses it to
    /// decide when the player has passed this obstacle.
    /// </summary>
    float spawnPlayerAngleDiff;
    public bool suckedIn;

    public bool gravityEffected;
    bool forceColliderEnabled;

    public float angle;
    bool extraPoints;

    public bool playerDied;
    bool isVisibleByCamera = true;
    /// <summary>
    /// A distance from the world origin. Beyond it, an obstacle the camera cannot see is marked for
    /// deletion.
    /// </summary>
    const float MAX_DISTANCE = 70.0f;

    bool readyForDelete;
    public bool leftGravityField;
    float rotZ;
    public float dist;
    public bool isGrowing = true;
    float timeAlive = 0;
    Vector3 velocity;
    public float timeSincePlayerContact = 0.0f;
    static CirclePath circlePath = null;
    private bool isColliderEnabled = true;
    public bool isSpecial;
    static ObstacleManager obstacleManager;
    public SpawnParam.ObstacleType currentType;
    static Player player = null;
    GameObject innerCircle;
    bool active = false;


    public bool isDestroyer;
    public float actualScale = 1f;
    public float alpha = 1f;
    /// <summary>
    /// The scale shown during the growth animation. It starts at 0.001 and climbs to actualScale in
    /// Update.
    /// </summary>
    float tempScale = 0.001f;
    public bool velocityEffectedByGravity;
    float rotationalVelocityAroundPath;

    static GravityEffect gravityEffect = null;
    /// <summary>
    /// Saved by OnPlayerDied so that OnEarnedExtraLife can restore the motion that was zeroed.
    /// </summary>
    Vector3 velocityBeforePlayerDied;


     SpriteRenderer sprite;
    Rigidbody2D rb;

    void Awake()
    {
        // Marks the obstacle as having no spawn id until spawn assigns p.id.
        mId = -1;
    }

	// Use this for initialization
	void Start ()
	{
        // Each lookup runs only while the shared static is still null, so the scene search happens
        // once for all instances.
        if (!dailyChallenge)
        {
            dailyChallenge = GameObject.Find("Main").GetComponent<DailyChallengeLevel>();
        }
        rb = gameObject.GetComponent<Rigidbody2D>();
        if (!gravityEffect)
        {
            gravityEffect = GameObject.Find("GravityBoundingCircle").GetComponent<GravityEffect>();
        }
        if (!obstacleManager)
        {
            obstacleManager = GameObject.Find("Main").GetComponent<ObstacleManager>();
        }
        velocityBeforePlayerDied = Vector3.zero;
        if (!player)
        {
            player = GameObject.Find("Player").GetComponent<Player>();
        }
        if (!circlePath)
        {
            circlePath = GameObject.Find("CirclePath").GetComponent<CirclePath>();
        }
        sprite = gameObject.GetComponent<SpriteRenderer>();
        // The listeners are registered in Start, so a pooled object that is later re-enabled keeps
        // the same registrations without adding new ones.
        EventManager.Instance.AddListener<GameEventType.FinishedComboEvent>(OnFinishedCombo);
         EventManager.Instance.AddListener<GameEventType.JumpStarted>(OnJumpStarted);
        EventManager.Instance.AddListener<GameEventType.ShieldStatusChanged>(OnShieldChanged);
        EventManager.Instance.AddListener<GameEventType.PowerupCollectedEvent>(OnPowerupCollected);
        EventManager.Instance.AddListener<GameEventType.ScoreIncreasedEvent>(OnScoreIncreased);
        EventManager.Instance.AddListener<GameEventType.EarnedExtraLife>(OnEarnedExtraLife);
        EventManager.Instance.AddListener<GameEventType.PlayerDiedEvent>(OnPlayerDied);
        velocityBeforePlayerDied = Vector3.zero;
    
    }

    void OnEarnedExtraLife(GameEventType.EarnedExtraLife e)
    {
        // A sleeping body would not move with the restored velocity, so it is woken first.
        if(rb.IsSleeping())
        {
            rb.WakeUp();
        }
        rb.velocity = velocityBeforePlayerDied;
   
        playerDied = false;
    }

    void OnPlayerDied(GameEventType.PlayerDiedEvent e)
    {
        playerDied = true;
        // The velocity is stored before being zeroed; without this order the extra-life handler
        // would restore zero.
        velocityBeforePlayerDied = rb.velocity;
        rb.velocity = Vector3.zero;
    }

    void OnScoreIncreased(GameEventType.ScoreIncreasedEvent e)
    {
        // Only applies to obstacles faded by spawn with alphaOnly (0.25) that have lived more than
        // half a second. Any score increase makes them fully opaque.
        if (alpha < 0.5f && timeAlive > 0.5f)
        {
            alpha = 1f;
            GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        }

    }
  
    void OnPowerupCollected(GameEventType.PowerupCollectedEvent e)
    {

    }

    void OnShieldChanged(GameEventType.ShieldStatusChanged e)
    {

    }

    void determineSwitch()
    {
      
    }

    void OnFinishedCombo(GameEventType.FinishedComboEvent e)
    {
        // Pooled obstacles that are inactive still receive events, so they return here.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

    }

    void OnJumpStarted(GameEventType.JumpStarted e)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

    }

    void removeInnerCircle()
    {
        // The ring is hidden and unparented so it stops following this obstacle. Clearing the
        // reference makes later calls do nothing.
        if (extraPoints && innerCircle != null)
        {
            innerCircle.SetActive(false);
            innerCircle.transform.SetParent(null);
            innerCircle = null;
        }
    }

    public void Explode(bool earnPoints = true)
    {
        // An inactive obstacle neither scores nor spawns effects, which keeps a second Explode
        // call from counting twice.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        removeInnerCircle();


        GameObject sprExplosion = null;

        // A ring of explosion sprites is taken from a pool and sized to this obstacle's current x
        // scale. It is black for super-black obstacles and white otherwise.
        if (PoolManager.spriteExplosionPool.TryGetNextObject(transform.position, Quaternion.identity, out sprExplosion))
        {
            if (sprExplosion)
            {
                sprExplosion.SetActive(true);
                sprExplosion.GetComponent<ExplosionSprite>().setScale( gameObject.transform.localScale.x);
                if (isSuperBlack)
                {
                    sprExplosion.GetComponent<ExplosionSprite>().setColor(new Color(0, 0, 0, 1));
                }
                else
                {
                    sprExplosion.GetComponent<ExplosionSprite>().setColor(new Color(1, 1, 1, 1));
                }
            }
        }



        if (earnPoints)
        {
            // The base is 1 point, or 5 for a non-super-black obstacle with an extra-points ring,
            // and then it is multiplied by the player's multiplier. For example, a ring obstacle
            // with a multiplier of 2 earns 10.
            int retPoints = 0;
            if (isSuperBlack)
            {
                retPoints = 1;
            }
            else
            {
                retPoints = 1;
                if (extraPoints)
                {
                    retPoints = 5;
                    if (GameManager.playingDaily)
                    {
                        player.addTinyBlast();
                    }
                }
            }
            retPoints *= player.getScoreMultiplier();

            player.increaseScore(retPoints);
            float playerDistance = (player.transform.position - this.transform.position).magnitude;

            // The event carries the obstacle's angle, distance, points and position, so listeners
            // such as OnScoreIncreased on other obstacles can react.
            EventManager.Instance.TriggerEvent(new GameEventType.ScoreIncreasedEvent(angle, dist, retPoints, isSuperBlack, playerDistance, this.transform.position, extraPoints));
        }


        GameObject explosion = null;
        if (PoolManager.obstacleExplosionPool.TryGetNextObject(transform.position, Quaternion.identity, out explosion))
        {
            if (explosion)
            {
                ParticleSystem ps = explosion.GetComponent<ParticleSystem>();
                ps.Play();
            }
        }


        // Outside daily mode the manager is called directly. In daily mode the explosion is
        // broadcast as an event instead.
        if (!GameManager.playingDaily)
        {
            obstacleManager.ObstacleExploded(gameObject, earnPoints);
        }
        else
        {
            EventManager.Instance.TriggerEvent(new GameEventType.ObstacleExploded(gameObject));
        }


    }

    void OnTriggerEnter2D(Collider2D other)
    {
    }


    /// <summary>
    /// Every shape component is fetched without a null check, so the prefab must carry all four.
    /// Only the enabled ones are told to disable.
    /// </summary>
    void DisableObstacleTypes()
    {
        if(gameObject.GetComponent<CircleObstacle>().enabled)
        {
            gameObject.GetComponent<CircleObstacle>().DisableObstacleType();
        }

        if (gameObject.GetComponent<RectObstacle>().enabled)
        {
            gameObject.GetComponent<RectObstacle>().DisableObstacleType();
        }
        if (gameObject.GetComponent<TriangleObstacle>().enabled)
        {
            gameObject.GetComponent<TriangleObstacle>().DisableObstacleType();
        }
        if (gameObject.GetComponent<TubeObstacle>().enabled)
        {
            gameObject.GetComponent<TubeObstacle>().DisableObstacleType();
        }
    }

    /// <summary>
    /// Returns the object to its pooled state: untyped, no shape enabled, and inactive until spawn
    /// is called.
    /// </summary>
    public void init()
    {
        tag = "Obstacle";
        active = false;
        DisableObstacleTypes();
        currentType = SpawnParam.ObstacleType.NONE;
        gameObject.SetActive(false);
    }


    void onGravityEffectExpired()
    {
       
    }


    void resetRigidBody()
    {
        
        // Super-black obstacles are kinematic, so physics forces do not move them. Every other
        // obstacle is dynamic.
        if (isSuperBlack)
        {
            rb.isKinematic = true;

        }
        else
        {
            rb.isKinematic = false;
        }
      

    
        // Clears any motion and drag left from a previous use and turns off gravity before
        // initCollider applies the spawn velocity.
        rb.velocity = Vector2.zero;
        rb.angularVelocity = 0.0f;
        rb.inertia = 0;
        rb.angularDrag = 0;
        rb.gravityScale = 0;

        if (rb.IsSleeping()){
            rb.WakeUp();
        }
    }

    void setColliderEnabled(bool enabled)
    {
        // The cached flag skips redundant calls. It must match the real collider state, or a
        // change could be silently ignored.
        if (isColliderEnabled == enabled)
        {
            return;
        }
        isColliderEnabled = enabled;
        // Forwards to whichever shape component currentType names. NONE, or any other type,
        // changes only the cached flag.
        if (currentType == SpawnParam.ObstacleType.CIRCLE)
        {
            gameObject.GetComponent<CircleObstacle>().EnableCollider(enabled);
        }
        else if(currentType == SpawnParam.ObstacleType.SQUARE)
        {
            gameObject.GetComponent<RectObstacle>().EnableCollider(enabled);
        }
        else if(currentType == SpawnParam.ObstacleType.TRIANGLE)
        {
            gameObject.GetComponent<TriangleObstacle>().EnableCollider(enabled);
        }
        else if(currentType == SpawnParam.ObstacleType.TUBE)
        {
        
            gameObject.GetComponent<TubeObstacle>().EnableCollider(enabled);
        }
    }

    void initCollider()
    {
        // The cache is cleared first so that setColliderEnabled(true) passes its early-return
        // guard and really enables the shape's collider.
        isColliderEnabled = false;
        setColliderEnabled(true);
        resetRigidBody();
        // The rotation is the negated spawn angle, matching the Euler rotation set in spawn. In
        // daily mode an obstacleAngle between 0 and 360 overrides it.
        rb.rotation = -angle;
        if (GameManager.playingDaily)
        {
            if (localAngle >= 0.0f && localAngle <= 360.0f)
            {
                rb.rotation = localAngle;
            }
        }

        rb.velocity = velocity;

        // mRot is seeded from the body's rotation so that the per-frame spinning in Update
        // continues from the rotation set here.
        mRot = rb.rotation;

    }

    /// <summary>
    /// Angles are measured clockwise from the +Y axis. For example, angle 90 with distance 10 gives
    /// about (10, 0), and angle 0 gives (0, 10).
    /// </summary>
    public void setPos(float newAngle, float _distance)
    {
        float xPos = Mathf.Sin(Mathf.Deg2Rad * newAngle) * _distance;
        float yPos = Mathf.Cos(Mathf.Deg2Rad * newAngle) * _distance;


        rb.MovePosition(new Vector2(xPos, yPos));
    }

    public void spawn(SpawnParam p, bool alphaOnly)
    {
        if (!player)
        {
            player = GameObject.Find("Player").GetComponent<Player>();
        }
        // Only daily mode uses the spawn's spin rate. Other modes reset it to zero, and Update
        // spins only tubes there.
        if (GameManager.playingDaily)
        {
            rotationalVelocity = p.angularVelocity.z;
        }
        else
        {
            rotationalVelocity = 0f;
        }


        movementLength = p.movementLength;
        movementSpeed = p.movementSpeed;





        if (p.lineObject != null)
        {
            p.lineObject.obstacle = gameObject;
        }
        tempAngle = 0f;
        timeUntilExpires = -1f;
        if (GameManager.playingDaily)
        {
            // Wraps the angle once and then clamps it to at least 1. For example, 370 becomes 10,
            // and 0.5 becomes 1.
            if (p.spawnAngle >= 360f)
            {
                p.spawnAngle -= 360f;
            }
            if (p.spawnAngle < 1)
            {
                p.spawnAngle = 1f;
            }

            spawnPlayerAngleDiff = p.spawnAngle - player.playerAngle;
            // A player only slightly ahead (a difference between -0.25 and 0) is treated as level.
            // The difference then counts as zero, so Update can start the expiry once the player
            // passes.
            if (spawnPlayerAngleDiff > -0.25f && spawnPlayerAngleDiff < 0.0f)
            {
                spawnPlayerAngleDiff = 0.0f;
            }
        }
        Debug.Log("spawnPlayerdiff = " + spawnPlayerAngleDiff);

        // Every field a previous use may have changed is reset here, because the same pooled
        // object is spawned many times.
        mId = p.id;
        allBlack = p.allBlack;
        suckedIn = false;
        gravityEffected = false;
        forceColliderEnabled = false;
        isColliderEnabled = true;
        playerDied = false;
        leftGravityField = false;
        velocityEffectedByGravity = false;
        isGrowing = true;
        active = true;
        velocityBeforePlayerDied = Vector3.zero;
        readyForDelete = false;
        velocity = p.velocity;
        rotZ = p.rotZ;
        timeAlive = 0;
        isSuperBlack = p.superBlack;
        innerCircle = null;
        extraPoints = false;
        // Extra points need a score of at least 10 or a daily spawn forced to be worth extra, and
        // they apply only to non-super-black circles.
        if (player.getScore() >= 10 || (GameManager.playingDaily && p.forceWorthExtra))
        {
            if (!isSuperBlack && p.type == SpawnParam.ObstacleType.CIRCLE)
            {
                Debug.Log(" 1) " + p.forceWorthExtra);
                if (!GameManager.playingDaily)
                {
                    // Random.Range on integers returns 0 to 99, so only 91 to 99 pass. That is 9
                    // values in 100.
                    extraPoints = (Random.Range(0, 100) > 90);
                }
                else
                {
                    Debug.Log(" 2) " + (dailyChallenge != null));
                    if (!dailyChallenge)
                    {
                        dailyChallenge = GameObject.Find("Main").GetComponent<DailyChallengeLevel>();
                    }
                    if (dailyChallenge)
                    {
                        Debug.Log(" 3) " + p.forceWorthExtra);
                        if (p.forceWorthExtra)
                        {
                            extraPoints = true;
                        }
                        else
                        {
                            extraPoints = dailyChallenge.decideExtraPoints();
                        }

                    }


                }


                if (extraPoints)
                {
                    // If the pool gives no ring, extraPoints is cleared so scoring and scaling do
                    // not treat this obstacle as special.
                    if (PoolManager.extraPointCirclePool.TryGetNextObject(transform.position, Quaternion.identity, out innerCircle))
                    {
                        if (innerCircle)
                        {
                            // The parent is set to unit scale before the ring is attached, so its
                            // local scale of 0.6 is measured against a normal-sized parent. Both
                            // then shrink together when the parent is set to 0.001 below.
                            transform.localScale = new Vector3(1, 1, 1);
                            innerCircle.transform.SetParent(gameObject.transform);

                            if (GameManager.playingDaily)
                            {
                                innerCircle.GetComponent<SpriteRenderer>().sprite = GenericSingleton<SpriteManager>.Instance.ShortBlast;
                            }
                            innerCircle.transform.localScale = new Vector3(0.6f, 0.6f,1f);
                        }
                        else
                        {
                            extraPoints = false;
                        }
                    }
                    else
                    {
                        extraPoints = false;
                    }


                }//end if extra point


            }//end if not super black

        }//end if player high enough score


        currentType = p.type;
        // All shape components are switched off before exactly one matching type is enabled. Only
        // the circle gets its own spawn call.
        DisableObstacleTypes();

        if (p.type == SpawnParam.ObstacleType.CIRCLE)
        {
            gameObject.GetComponent<CircleObstacle>().enabled = true;
            gameObject.GetComponent<CircleObstacle>().spawn();
        }

        else if (p.type == SpawnParam.ObstacleType.SQUARE)
        {
            gameObject.GetComponent<RectObstacle>().enabled = true;
        }

        else if (p.type == SpawnParam.ObstacleType.TRIANGLE)
        {
            gameObject.GetComponent<TriangleObstacle>().enabled = true;
        }

        else if (p.type == SpawnParam.ObstacleType.TUBE)
        {
            gameObject.GetComponent<TubeObstacle>().enabled = true;
        }


        isSpecial = false;
        timeSincePlayerContact = 0.0f;
        playerTouching = false;
        tempScale = 0.001f;
        // Tells other code to reinitialize physics for the new spawn.
        needsPhysicsReset = true;
        gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        gameObject.layer = LayerMask.NameToLayer("ObstacleLayer");
        if (isSuperBlack)
        {
            GetComponent<SpriteRenderer>().sortingLayerName = "BlackObstacleLayer"; // set the layer
        }
        else
        {
            GetComponent<SpriteRenderer>().sortingLayerName = "ObstacleLayer"; // set the layer
        }

        isDestroyer = p.isDestroyer;

        actualScale = p.scale.x;
        if (extraPoints)
        {
            actualScale = 1f;



        }
        // The growth animation in Update starts from this near-zero scale. The collider stays off
        // until the scale reaches actualScale.
        transform.localScale = new Vector3(0.001f, 0.001f, 1);
        transform.position = p.pos;
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, -(p.spawnAngle)));


        localAngle = p.obstacleAngle;
        if (GameManager.playingDaily && localAngle >= 0.0f && localAngle <= 360.0f)
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, -localAngle));
        }

        angle = p.spawnAngle;
        dist = p.distance;

        rotationalVelocityAroundPath = p.rotationalVelocityAroundPath;

        if (alphaOnly)
        {
            alpha = 0.25f;
            GetComponent<SpriteRenderer>().color = new Color(p.color.r, p.color.g, p.color.b, 0.25f);
        }
        else
        {
            alpha = 1f;
            GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        }



        if (!isSuperBlack)
        {
            if (!circlePath)
            {
                circlePath = GameObject.Find("CirclePath").GetComponent<CirclePath>();
            }
            // The distance outside the circle path is clamped to 1–12, or 40–60 in daily mode.
            // convertToRange then maps it between the 1.5 and 0.8 scale ends.
            float mag = this.transform.position.magnitude - circlePath.getRadius() ;

            float minDist = 1f;
            float maxDist = 12f;
            if (GameManager.playingDaily)
            {
                minDist = 40f;
                maxDist = 60f;
            }

            if (mag < minDist)
            {
                mag = minDist;
            }
            else if (mag > maxDist)
            {
                mag = maxDist;
            }


            actualScale = mag. convertToRange(minDist, maxDist, 1.5f, 0.8f);

        
        }

        // A ring obstacle has a fixed size of 1.75 that overrides both earlier scale values.
        if (extraPoints)
        {
            actualScale = 1.75f;
        }

        GetComponent<SpriteRenderer>().sortingOrder = zSort++;

    }

    /// <summary>
    /// Returns the shorter gap between two angles in degrees. For example, 350 and 10 give |10−350|
    /// = 340 and then 360 − 340 = 20.
    /// </summary>
    int distance(int alpha, int beta)
    {
        int phi = Mathf.Abs(beta - alpha) % 360;       // This is either the distance or 360 - distance
        int distance = phi > 180 ? 360 - phi : phi;
        return distance;
    }

    void checkWithinPlayerRange()
    {
        // A normal obstacle that the camera cannot see has no collider.
        if(!isVisibleByCamera && !isSuperBlack)
        {
            if(isColliderEnabled)
            {
                setColliderEnabled(false);
            }
            return;
        }

        float playerDist = (player.transform.position - gameObject.transform.position).sqrMagnitude;

        // Because && binds tighter than ||, Player.blackHole alone is enough to enter this branch.
        // When it is entered, a squared distance under 1000 forces the collider on.
        if (isSuperBlack && Player.framesSinceExplosion >= 0 && forceColliderEnabled == false || Player.blackHole == true)
        {
            if (playerDist < 1000)
            {
                forceColliderEnabled = true;
                if(isColliderEnabled == false)
                {
                    setColliderEnabled(true);
                }
            }
        }

        if(forceColliderEnabled)
        {
            // The forced state lasts only while spikes exist or the black hole is active. Until
            // then the distance checks below are skipped.
            if (Spike.spikesInScene <= 0 &&  !Player.blackHole)
            {
                forceColliderEnabled = false;
            }
            else
            {
                return;
            }
        }


        if(!isVisibleByCamera && !forceColliderEnabled)
        {
            if(isColliderEnabled)
            {
                setColliderEnabled(false);
            }
            return;
        }


        // These are compared with a squared distance, so 30 and 60 are about 5.5 and 7.7 world
        // units. A magnet widens the band for normal obstacles, and tubes always use 100 and 150.
        float minColliderDistance = 30;
        float maxColliderDistance = 60;

        if (!isSuperBlack)
        {
            if(Player.magnetEnabled)
            {
                minColliderDistance = 80;
                maxColliderDistance = 100;
            }
        }

       if(currentType == SpawnParam.ObstacleType.TUBE)
        {
            minColliderDistance = 100;
            maxColliderDistance = 150;
        }

        // The gap between the two thresholds gives hysteresis. Inside the band the collider keeps
        // its current state instead of flickering.
        if (!isColliderEnabled && playerDist < minColliderDistance)
        {
            setColliderEnabled(true);
        }
        else if (isColliderEnabled && playerDist > maxColliderDistance)
        {
            setColliderEnabled(false);
        }


    }

    void OnBecameVisible()
    {
        isVisibleByCamera = true;
    }

    void OnBecameInvisible()
    {
       
        isVisibleByCamera = false;
        // In daily mode, an obstacle whose expiry countdown is running is deactivated as soon as
        // it leaves the view, without the fade.
        if (GameManager.playingDaily && timeUntilExpires > 0f)
        {
            removeInnerCircle();
            obstacleManager.SetObstacleInactive(gameObject);
        }
        
    }

	void Update () 
	{
        if (!active)
        {
            return;
        }

        // While the player is dead the obstacle freezes: no motion, timers or growth until
        // OnEarnedExtraLife clears the flag.
        if(playerDied)
        {
            return;
        }

        if(GameManager.playingDaily)
        {
            if (!suckedIn)
            {
                if (rotationalVelocity != 0.0f)
                {
                    // Multiplying by 60 keeps rotationalVelocity in degrees per 60 Hz frame,
                    // whatever the actual frame rate.
                    mRot -= rotationalVelocity * Time.smoothDeltaTime * 60.0f;
                    rb.MoveRotation(mRot);
                }
                
               
            }
            if (movementLength.y > 0)
            {
                // tempAngle is a phase in radians for Mathf.Sin. The distance swings between dist
                // − movementLength.y and dist + movementLength.y.
                tempAngle += (movementSpeed.y * Time.smoothDeltaTime * 60.0f);

                setPos(angle, dist + (movementLength.y * Mathf.Sin(tempAngle)));
            }
        }
        else
        {
            if (!suckedIn)
            {
                if (currentType == SpawnParam.ObstacleType.TUBE)
                {
                    mRot -= 1.0f * Time.deltaTime * 60.0f;
                    rb.MoveRotation(mRot);
                }
            }

        }

        if(GameManager.playingDaily)
        {
            // The countdown starts once a player who began behind or level passes this obstacle's
            // angle. A player still ahead refreshes the stored difference instead.
            if (timeUntilExpires < 0.0f && spawnPlayerAngleDiff >= 0.0f && player.playerAngle > angle)
            {
                timeUntilExpires = 6.0f;
            }
            else if(timeUntilExpires < 0.0f && spawnPlayerAngleDiff <= 0.0f && player.playerAngle < angle)
            {               
                spawnPlayerAngleDiff = angle - player.playerAngle;         
            }
        }
   
        if (GameManager.playingDaily && timeUntilExpires > 0.0f)
        {
            timeUntilExpires -= Time.deltaTime;
            if (timeUntilExpires <= 0.0f)
            {
                timeUntilExpires = 0f;
                readyForDelete = true;
            }
        }

        if (gameObject.activeInHierarchy)
        {
            if (transform.position.magnitude > MAX_DISTANCE && !isVisibleByCamera)
            {
                readyForDelete = true;
            }
            if (!Player.blackHole && suckedIn)
            {
                readyForDelete = true;
            }
            
            if(readyForDelete)
            {
                removeInnerCircle();
                // Each frame multiplies alpha by 0.85. From 1, about 19 frames pass before it
                // drops below 0.05 and the obstacle is returned to the manager.
                sprite.color = new Color(1f, 1f, 1f, sprite.color.a * 0.85f);
                if(sprite.color.a < 0.05f)
                {
                    obstacleManager.SetObstacleInactive(gameObject);
                }
                
            }
        }


        if (!isSuperBlack)
        {
            

            if (velocityEffectedByGravity)
            {
                if (!gravityEffect.enabled || leftGravityField)
                {
                    // After leaving the gravity field, or when gravity is off, the speed decays by
                    // 2.5 percent per frame. Once the speed falls below 2 (a squared value of 4),
                    // the obstacle stops being treated as pushed by gravity.
                    if (rb.velocity.sqrMagnitude > 4f)
                    {
                        rb.velocity *= 0.975f;
                        if (rb.velocity.sqrMagnitude < 4f)
                        {
                            velocityEffectedByGravity = false;
                        }
                    }

                }
            }
        }


        timeAlive += Time.deltaTime;

        timeSincePlayerContact += Time.deltaTime;

        if (isGrowing)
        {
            if (tempScale < actualScale && !readyForDelete)
            {
                // At 60 units per second this grows 4.5 scale per second in daily mode and 1.8
                // otherwise. It uses unscaled time, so time-scale changes do not slow it. For
                // example, reaching 1.5 outside daily mode takes about 0.83 s.
                float speed = .075f;
                if (!GameManager.playingDaily)
                {
                    speed = .03f;
                }
                if (GameManager.tutorialModeOn())
                {
                    tempScale += speed * Time.unscaledDeltaTime * 60.0f;
                }
                else
                {
                    tempScale += speed * Time.unscaledDeltaTime * 60.0f;
                }

                // The scale is clamped to the exact target, and the collider and rigidbody are set
                // up only now, so a growing obstacle cannot be hit.
                if (tempScale >= actualScale)
                {
                    tempScale = actualScale;
                    initCollider();
                    isGrowing = false;
                }

                transform.localScale = new Vector3(tempScale, tempScale, 1);
                // Opacity rises with the scale, from 0 at zero size to 1 at actualScale. Any alpha
                // set by spawn is overwritten while the obstacle grows.
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, ExtensionMethods.convertToRange(tempScale, 0f, actualScale, 0f, 1f));
            }


        }
        else
        {
            // The distance-based collider toggling runs only after growth and only outside daily
            // mode.
            if (!GameManager.playingDaily)
            {
                checkWithinPlayerRange();
            }
        }

	}
}
