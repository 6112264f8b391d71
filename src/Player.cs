using System.Collections.Generic;
using DarkTonic.CoreGameKit;
using SausageRun;
using SausageRun.Data;
using SausageRun.DeathUtilities;
using SausuageRun.Data;
using UnityEngine;

/// <summary>
/// The sausage. GameplayUI drives it each frame: holding the screen runs, letting go walks. It
/// moves along +x, turns distance into score, picks up items, dies on obstacles and wins levels.
/// </summary>
public class Player : Singleton<Player>
{
    [Header("Body")]
    public List<BodyType> bodies;
    public GameObject model;
    public Rigidbody2D rigidbody;
    public Splatter splatter;

    [Header("Debug")]
    public bool UseCheatMod;
    public bool isGodMode;

    [HideInInspector] public bool isAlive = true;
    [HideInInspector] public bool lockMovement;
    [HideInInspector] public bool firstDeath = true;
    [HideInInspector] public bool usedRewardCoins;
    [HideInInspector] public int localCoins;
    [HideInInspector] public float berserkTimer;
    [HideInInspector] public bool isFridgeActive;
    [HideInInspector] public bool isScaleActive;
    [HideInInspector] public bool hasArmor;

    [HideInInspector] public Character character;
    [HideInInspector] public SausageType playerType;
    [HideInInspector] public SkinType skinType;

    public BodyType CurrentBody { get; private set; }
    public bool WinSequenceActive { get; set; }
    public float StartSpeedLevelModifier { get; set; }
    public float EndLevelSpeedModifier { get; set; }
    public float WalkSpeedCurrent { get; private set; }
    public float RunSpeedCurrent { get; private set; }
    public float WalkSpeedMax { get; private set; }
    public bool IsRunning { get; private set; }
    public bool OnWater { get; set; }
    public Vector3 startPos { get; private set; }

    /// <summary>
    /// The body's lean in degrees, backwards when positive; see bend.
    /// </summary>
    public float Lean { get; private set; }

    /// <summary>
    /// The walking height; Sink puts the player back on it when the water lets go.
    /// </summary>
    public float OriginalY
    {
        get { return startPos.y; }
    }

    /// <summary>
    /// In the run: alive, the game in play and not in the win sequence. A countdown or the
    /// tutorial's wait for the first touch counts too, though they lock movement.
    /// </summary>
    public bool isActive
    {
        get { return isAlive && !WinSequenceActive && Singleton<GameplayUI>.Instance.CurrentState == GameState.InGame; }
    }

    public float PositionX
    {
        get { return transform.position.x; }
    }

    private SausageInformation information;
    private bool levelWon;
    private ItemType powerUp = ItemType.None;
    private float powerUpDuration;
    private float powerUpTimer;
    private ParticleSystem freezeParticles;
    private float leanVelocity;
    private float lastSpeed;
    private ObstacleAttack bunBreaker;
    private int bunBreakerContacts;

    private float Speed
    {
        get
        {
            float speed = IsRunning ? RunSpeedCurrent : WalkSpeedCurrent;
            if (OnWater)
            {
                speed *= SausageData.GetOnWaterSpeed(IsRunning);
            }
            return speed * (1f + EndLevelSpeedModifier);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        startPos = transform.position;
        foreach (BodyType body in bodies)
        {
            body.initialize();
        }
    }

    public bool GetTouch()
    {
        return Input.GetMouseButton(0) || Input.touchCount > 0;
    }

    /// <summary>
    /// Reads the input, runs the power-up timer and poses the body; refresh only poses it, as
    /// after a new skin.
    /// </summary>
    public void OnUpdate(bool refresh = false)
    {
        if (!isAlive)
        {
            return;
        }
        if (!refresh)
        {
            IsRunning = !lockMovement && (WinSequenceActive || GetTouch());
            // Running without a break feeds GameManager's berserk wave.
            berserkTimer = IsRunning ? berserkTimer + Time.deltaTime : 0f;
            if (!lockMovement)
            {
                updatePowerUp();
            }
        }
        // The limbs play at 1 at the sausage's start walk, faster as it goes faster.
        float animationSpeed = lockMovement ? 0f : Speed / information.WalkSpeedStart;
        setFloat(CurrentBody.currentArms, StringHelper.speed, animationSpeed);
        setFloat(CurrentBody.currentLegs, StringHelper.speed, animationSpeed);
        CurrentBody.updateBody();
    }

    /// <summary>
    /// Moves the player on and adds the distance to the score.
    /// </summary>
    public void OnFixedUpdate()
    {
        if (!isAlive || lockMovement)
        {
            return;
        }
        float distance = Speed * Time.deltaTime;
        transform.position += Vector3.right * distance;
        if (!WinSequenceActive)
        {
            UserState.score += distance / ConfigManager.config.distancePerScore;
        }
        bend(Speed);
    }

    /// <summary>
    /// The body leans against its change of speed, back as it speeds up and forward as it slows
    /// down: the change pushes the lean at InnertiaAcceleration degrees a second per unit of
    /// speed. It bends at BendingVelocity at most and up to MaxBending; AngularDragK slows the
    /// bending, RestitutionK springs it back and AngleDecay lets it fade, so it comes upright
    /// again. The body bends at its first joint and the bones above follow straight along the
    /// lean.
    /// </summary>
    private void bend(float speed)
    {
        Bending bending = character.bending;
        float deltaTime = Time.deltaTime;
        leanVelocity += (speed - lastSpeed) * bending.innertiaAcceleration;
        lastSpeed = speed;
        leanVelocity -= (Lean * bending.restitutionK + leanVelocity * bending.angularDragK) * deltaTime;
        Lean += Mathf.Clamp(leanVelocity, -bending.bendingVelocity, bending.bendingVelocity) * deltaTime;
        Lean = Mathf.Clamp(Lean - Lean * bending.angleDecay * deltaTime, -bending.maxBending, bending.maxBending);

        // Scaled as the player is, since the bone distances were taken at scale 1.
        Vector3 direction = Quaternion.AngleAxis(Lean, Vector3.forward) * Vector3.up * transform.localScale.y;
        for (int i = 1; i < CurrentBody.boneTransform.Length; i++)
        {
            CurrentBody.updateBone(i, i == 1 ? Lean : 0f, direction);
        }
    }

    /// <summary>
    /// One step of speed per obstacle passed, up to the sausage's maximum.
    /// </summary>
    public void increaseVelocity()
    {
        WalkSpeedCurrent = Mathf.Min(WalkSpeedCurrent + character.slowSpeed.increase, WalkSpeedMax);
        RunSpeedCurrent = Mathf.Min(RunSpeedCurrent + character.fastSpeed.increase, information.RunSpeedMax);
    }

    /// <summary>
    /// Takes the current sausage and skin: its tuning, its body and the skin's pieces on it.
    /// </summary>
    public void Reload()
    {
        playerType = ItemManager.CurrentSausageType;
        skinType = ItemManager.CurrentSkinType;
        character = ConfigManager.getCharacter(playerType);
        information = SausageData.Instance.GetInfo(playerType);
        WalkSpeedMax = information.WalkSpeedMax;

        SausageType size = BodySize(playerType);
        foreach (BodyType body in bodies)
        {
            body.model.SetActiveCustom(body.type == size);
            if (body.type == size)
            {
                CurrentBody = body;
            }
        }
        CurrentBody.loadSkin(skinType);
        Legs legs = CurrentBody.currentLegs.GetComponent<Legs>();
        if (legs != null)
        {
            legs.BootParts.SetActiveCustom(information.StartWithBoots);
            legs.FlipperParts.SetActiveCustom(information.StartWithFlippers);
        }
        showBun(hasArmor);
    }

    /// <summary>
    /// A fresh run: alive, start speeds, no items, the body whole again; toStart also puts the
    /// player back on its start position.
    /// </summary>
    public void Reset(bool toStart)
    {
        LeanTween.cancel(gameObject);
        gameObject.SetActiveCustom(true);
        if (toStart)
        {
            transform.position = startPos;
        }
        restoreBody();
        setPlayerScale(1f);
        endPowerUp();

        isAlive = true;
        IsRunning = false;
        OnWater = false;
        WinSequenceActive = false;
        levelWon = false;
        firstDeath = true;
        usedRewardCoins = false;
        localCoins = 0;
        berserkTimer = 0f;
        WalkSpeedCurrent = information.WalkSpeedStart + StartSpeedLevelModifier;
        RunSpeedCurrent = information.RunSpeedStart + StartSpeedLevelModifier;
        hasArmor = information.StartWithBun;
        showBun(hasArmor);
        splatter.gameObject.SetActiveCustom(false);
        Singleton<GameManager>.Instance.bestScoreMark.transform.position = new Vector3(UserState.bestScorePosition, 0f, 0f);
    }

    /// <summary>
    /// Back to life where the player died, after a revive video; a later death is no longer the
    /// run's first.
    /// </summary>
    public void revive()
    {
        gameObject.SetActiveCustom(true);
        transform.position = new Vector3(transform.position.x, OriginalY, transform.position.z);
        restoreBody();
        isAlive = true;
        OnWater = false;
        firstDeath = false;
        splatter.gameObject.SetActiveCustom(false);
    }

    public void resetColor()
    {
        CurrentBody.resetColor();
    }

    /// <summary>
    /// Makes the freeze particles the Fridge shows, once.
    /// </summary>
    public void loadParticles()
    {
        if (freezeParticles == null)
        {
            freezeParticles = Singleton<CameraManager>.Instance.createFreezeParticles();
            freezeParticles.Stop();
        }
    }

    public void setPlayerScale(float scale)
    {
        transform.localScale = VectorHelper.createVector3(scale);
    }

    public void setFloat(Animator animator, string name, float value)
    {
        if (animator != null)
        {
            animator.SetFloat(name, value);
        }
    }

    /// <summary>
    /// Touching the win mark; the player's colliders may all report it, so it counts once a run.
    /// </summary>
    public void proccessWin()
    {
        if (levelWon)
        {
            return;
        }
        levelWon = true;
        WinSequenceActive = true;
        // The sausage runs off the frozen screen a half faster.
        EndLevelSpeedModifier = 0.5f;
        GameStatistics.ReportScoreInCurrentRun(UserState.score);
        Singleton<GameManager>.Instance.LevelIsWon();
        Singleton<GameplayUI>.Instance.ShowLevelWon();
    }

    public void toggleGodMode()
    {
        isGodMode = !isGodMode;
    }

    public void debugAddCoins(int coins)
    {
        localCoins += coins;
        UserState.coins += coins;
        Singleton<GameplayUI>.Instance.showCoinAnimation();
    }

    public void debugAddScore(float score)
    {
        UserState.score += score;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!isAlive)
        {
            return;
        }
        Item item = other.GetComponent<Item>();
        if (item != null)
        {
            pickItem(item);
            return;
        }
        ObstacleAttack attack = other.GetComponent<ObstacleAttack>();
        if (attack != null)
        {
            hit(attack);
            return;
        }
        if (other.GetComponent<DrownTag>() != null && !isGodMode)
        {
            die(other.GetComponentInParent<ObstacleParent>().type, DeathType.Drown, null);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (bunBreaker != null && other.GetComponent<ObstacleAttack>() == bunBreaker && --bunBreakerContacts == 0)
        {
            bunBreaker = null;
        }
    }

    private void pickItem(Item item)
    {
        ItemType type = item.type;
        Vector3 position = item.transform.position;
        PoolBoss.Despawn(item.transform);
        GameStatistics.IncrementPickupTotalCount(type);
        if (type == ItemType.CoinSpecial || type == ItemType.Enlarge || type == ItemType.Fridge)
        {
            GameStatistics.IncrementItemPickedUpInRun(type);
        }
        if (type != ItemType.Coin)
        {
            LogDNA.powerUpUsed(type);
        }
        if (Singleton<AudioManager>.Instance != null)
        {
            Singleton<AudioManager>.Instance.playGetItem(type);
        }

        if (type == ItemType.Coin || type == ItemType.CoinSpecial)
        {
            int value = ConfigManager.getCoin(type).value * PiggyBankManager.Multiplier;
            localCoins += value;
            Singleton<ParticleManager>.Instance.playCoinCollect(position);
            // getMultipleCoins adds a coin at a time and only for more than one.
            if (value > 1)
            {
                Singleton<GameplayUI>.Instance.getMultipleCoins(value);
            }
            else
            {
                UserState.coins += value;
                Singleton<GameplayUI>.Instance.showCoinAnimation();
            }
            return;
        }

        Singleton<ParticleManager>.Instance.playPickItem(position);
        Modifier modifier = ConfigManager.getModifier(type);
        switch (type)
        {
            case ItemType.Bun:
                hasArmor = true;
                showBun(true);
                break;
            case ItemType.Fridge:
                isFridgeActive = true;
                loadParticles();
                freezeParticles.Play();
                startPowerUp(type, modifier.duration);
                break;
            case ItemType.Enlarge:
            case ItemType.Shrink:
                isScaleActive = true;
                LeanTween.value(gameObject, setPlayerScale, transform.localScale.x, modifier.scale, 0.3f);
                Singleton<ParticleManager>.Instance.playPowerupScale(type, transform);
                startPowerUp(type, modifier.duration);
                break;
        }
        Singleton<GameplayUI>.Instance.showPowerUpText(type);
    }

    private void startPowerUp(ItemType type, float duration)
    {
        powerUp = type;
        powerUpDuration = duration;
        powerUpTimer = duration;
    }

    private void updatePowerUp()
    {
        if (powerUp == ItemType.None)
        {
            return;
        }
        powerUpTimer -= Time.deltaTime;
        if (powerUpTimer > 0f)
        {
            Singleton<GameplayUI>.Instance.updatePowerUpTimer(powerUpDuration, powerUpTimer);
            return;
        }
        if (powerUp == ItemType.Enlarge || powerUp == ItemType.Shrink)
        {
            LeanTween.value(gameObject, setPlayerScale, transform.localScale.x, 1f, 0.3f);
        }
        endPowerUp();
        Singleton<GameplayUI>.Instance.hidePowerUpText();
    }

    private void endPowerUp()
    {
        if (isFridgeActive)
        {
            freezeParticles.Stop();
        }
        isFridgeActive = false;
        isScaleActive = false;
        powerUp = ItemType.None;
        powerUpTimer = 0f;
    }

    /// <summary>
    /// A strike: god mode and the sausage's immunities ignore it, armour takes it, otherwise the
    /// player dies of it. The strike the bun took harms no other bone until it has left them all.
    /// </summary>
    private void hit(ObstacleAttack attack)
    {
        if (attack == bunBreaker)
        {
            bunBreakerContacts++;
            return;
        }
        if (isGodMode)
        {
            return;
        }
        ObstacleType type = attack.type;
        SausageImmunity immunity = information.ImmunityList.Find(element => element.Obstacle == type);
        if (immunity != null)
        {
            if (Singleton<AudioManager>.Instance != null)
            {
                Singleton<AudioManager>.Instance.PlaySound(immunity.SoundEffect);
            }
            return;
        }
        if (hasArmor)
        {
            bunBreaker = attack;
            bunBreakerContacts = 1;
            hasArmor = false;
            showBun(false);
            Singleton<ParticleManager>.Instance.playShieldDestroy(transform.position);
            if (Singleton<AudioManager>.Instance != null)
            {
                Singleton<AudioManager>.Instance.playBunDestroyed();
            }
            Singleton<GameplayUI>.Instance.shieldAnimator.gameObject.SetActiveCustom(false);
            return;
        }
        die(type, GetDeathType(type), attack);
    }

    private void die(ObstacleType type, DeathType deathType, ObstacleAttack attack)
    {
        isAlive = false;
        IsRunning = false;
        Vector3 position = transform.position;

        ParticleManager.PlayPlayerDeath(skinType, playerType, deathType, position);
        if (Singleton<AudioManager>.Instance != null)
        {
            if (deathType == DeathType.Drown || deathType == DeathType.WaterStream)
            {
                Singleton<AudioManager>.Instance.PlayDrown();
            }
            else
            {
                Singleton<AudioManager>.Instance.playDeath(playerType);
            }
        }
        switch (deathType)
        {
            case DeathType.Burned:
                CurrentBody.burn();
                CurrentBody.setRagdoll(true);
                break;
            case DeathType.Hooked:
                HookSausage.Perform(this, attack);
                break;
            case DeathType.Drown:
            case DeathType.WaterStream:
                break;
            default:
                // The death particles are the pieces; the splatter stays on the floor.
                model.SetActiveCustom(false);
                splatter.transform.position = new Vector3(position.x, splatter.transform.position.y, splatter.transform.position.z);
                splatter.gameObject.SetActiveCustom(true);
                splatter.activate();
                break;
        }

        GameStatistics.IncrementDeathCount();
        GameStatistics.IncrementSessionDeathCount();
        GameStatistics.UpdateLastDeathCause(type);
        GameStatistics.IncrementObstacleDeathTotal(type);
        GameStatistics.ReportScoreInCurrentRun(UserState.score);
        RunData.Killer = type;
        LogDNA.missionObstacleKill(type.ToString());
        Singleton<GameplayUI>.Instance.showGameOver();
    }

    private static DeathType GetDeathType(ObstacleType type)
    {
        switch (type)
        {
            case ObstacleType.Burner:
            case ObstacleType.DoubleBurner:
            case ObstacleType.TripleBurner:
                return DeathType.Burned;
            case ObstacleType.Dicer:
                return DeathType.Diced;
            case ObstacleType.VerticalSaw:
            case ObstacleType.InvertedVerticalSaw:
            case ObstacleType.DoubleVerticalSaw:
            case ObstacleType.InvertedDoubleVerticalSaw:
                return DeathType.Sawed;
            case ObstacleType.Hammer:
                return DeathType.Squashed;
            case ObstacleType.Hook:
                return DeathType.Hooked;
            case ObstacleType.TripleGuillotine:
            case ObstacleType.Cat:
                return DeathType.Sliced3;
            case ObstacleType.Sink:
            case ObstacleType.Sink3:
            case ObstacleType.Sink4:
            case ObstacleType.Sink5:
            case ObstacleType.Sink6:
                return DeathType.WaterStream;
            default:
                return DeathType.Sliced;
        }
    }

    /// <summary>
    /// HoneyBun, GillFin and FireBoots wear the bodies of Smoked, Weisswurst and Blutwurst.
    /// </summary>
    private static SausageType BodySize(SausageType type)
    {
        switch (type)
        {
            case SausageType.HoneyBun:
                return SausageType.Smoked;
            case SausageType.GillFin:
                return SausageType.Weisswurst;
            case SausageType.FireBoots:
                return SausageType.Blutwurst;
            default:
                return type;
        }
    }

    /// <summary>
    /// Takes the model back from a hook, and the body whole, upright and at rest again.
    /// </summary>
    private void restoreBody()
    {
        Lean = 0f;
        leanVelocity = 0f;
        lastSpeed = 0f;
        bunBreaker = null;
        rigidbody.isKinematic = true;
        model.transform.parent = transform;
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        model.SetActiveCustom(true);
        CurrentBody.cutTransform.parent = CurrentBody.originalCutParent;
        CurrentBody.reset();
    }

    private void showBun(bool visible)
    {
        CurrentBody.bunFront.SetActiveCustom(visible);
        CurrentBody.bunBack.SetActiveCustom(visible);
    }
}
