/*
 * The round: started from the battle button, played with the joystick and the equipped guns,
 * ended by the tank's death with the coin panel; kills to the boss, the last bosses, the special
 * enemies, the knockback and devil guns, the supply box and the spawn boost.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test builds on Play: its constructor gives each test instance a fresh data folder and
/// scene. Its Dispose fails the test on any exception the game's callbacks threw, so a test also
/// checks that nothing threw along the way. The tests drive the game through Act lines ("tap",
/// "run", "seconds", "joystick", "release") and read the results from singletons and on-screen
/// texts.
/// </summary>
public class RoundTests : Play
{
    /// <summary>
    /// Instance is read on every access, so after Restart these return whatever instance the
    /// rebuilt scene holds then.
    /// </summary>
    static TankManager Tank => TankManager.Instance;
    static MonsterSpawnManager Spawner => MonsterSpawnManager.Instance;
    /// <summary>
    /// Only units whose game objects are active in the hierarchy are counted, so pooled units that
    /// have been switched off don't count.
    /// </summary>
    static int Active<T>() where T : Component => Host.FindAll<T>().Count(c => c.gameObject.activeInHierarchy);

    /// <summary>
    /// The default taps AutoSetBtn to equip guns. Passing "run 1" instead just runs a frame and
    /// keeps the current equipment, as after Arm or in a second round. The round starts after a
    /// delay, so the loop steps one frame at a time, for at most 300 frames, until isOnGame turns
    /// on.
    /// </summary>
    static void StartRound(string weapons = "tap AutoSetBtn")
    {
        Act(weapons);
        Act("tap BattleBtn");
        for (int i = 0; i < 300 && !Tank.isOnGame; i++)
            Act("run 1");
        Assert.True(Tank.isOnGame);
    }

    /// <summary>
    /// The position is set before Init, and Init takes the spawner's current stage. Tests that set
    /// CurrentStageIndex therefore do it before calling Spawn.
    /// </summary>
    static IngameEnemy Spawn(int type, Vector3 pos)
    {
        IngameEnemy enemy = ResourceManager.Instance.GetEnemyFromPool(type);
        enemy.transform.position = pos;
        enemy.Init(Spawner.CurrentStageIndex);
        return enemy;
    }

    /// <summary>Runs until the unit goes back to its pool (it may be reused right after).</summary>
    static bool Removed(Component unit, int frames = 8)
    {
        // The check comes before each frame, so a unit that is already inactive returns true
        // without running any frame. Each later check follows one more "run 1".
        for (int i = 0; i < frames; i++, Act("run 1"))
            if (!unit.gameObject.activeInHierarchy)
                return true;
        return false;
    }

    /// <summary>
    /// The tank takes its whole current HP as damage, so a test reaches the round's end without
    /// waiting for enemies.
    /// </summary>
    static void Die() => IngameTank.Instance.Damaged(IngameTank.Instance.Current_Hp);

    /// <summary>
    /// The round starts neither at once nor within 30 frames, but within the next 3 seconds. Once
    /// it does, the camera zooms out to 8, while the lobby uses 5.
    /// </summary>
    [Fact]
    public void BattleButtonStartsARoundWhoseGunKillsZombies()
    {
        Act("tap AutoSetBtn");
        Act("tap BattleBtn");
        Assert.False(Tank.isOnGame);
        Act("run 30");
        Assert.False(Tank.isOnGame);
        Act("seconds 3");
        Assert.True(Tank.isOnGame);
        Assert.Equal(8f, Camera.main.orthographicSize);
        Assert.Equal(StringNumber.ToStringInt(1000), Text("HpText"));
        Assert.Equal("WAVE : 1 / 70", Text("WaveText"));
        Act("seconds 6");
        Assert.True(Spawner.ingameEnemies.Count > 10);
        Assert.True(Active<BaseBullet>() > 0);
        // Each kill gives 10 points and 5 coins. For example, 4 kills give a score of 40 and 20
        // reward coins, and the first slot's gun has dealt at least 40 damage.
        int kills = Spawner.CurrentDestroyNumber;
        Assert.True(kills > 2);
        Assert.Equal(kills * 10, ScoreCalculator.Instance.CurrentScore);
        Assert.Equal(kills * 5, CoinCalculator.Instance.RewardCoinFromGame);
        Assert.True(Tank.TankSlotList[0].item.TotalDamageFromCurrentGame >= kills * 10);
    }

    /// <summary>
    /// Before the round, the joystick is ignored and the tank stays where it started.
    /// </summary>
    [Fact]
    public void JoystickMovesAndTurnsTheTankOnlyInARound()
    {
        Vector3 start = Tank.transform.position;
        Act("joystick 1 0");
        Act("run 20");
        Assert.Equal(start, Tank.transform.position);
        Act("release");

        StartRound();
        Act("joystick 1 0");
        Act("run 20");
        Assert.True(Tank.transform.position.x > start.x + 0.1f);
        // An up vector with x above 0.9 means the turret part named "Controlling" faces right, the
        // way the joystick pushes.
        Assert.True(Host.Find("Controlling").transform.up.x > 0.9f);
        Act("release");
        Vector3 stopped = Tank.transform.position;
        Act("run 20");
        Assert.Equal(stopped, Tank.transform.position);
        // Held toward the upper right, it turns back at the edges.
        Act("joystick 1 0.3");
        Act("seconds 20");
        // Viewport point (0.95, 0.9) is the upper-right limit in world units. The 0.3 is slack for
        // the turn at the edge.
        Vector3 limit = Camera.main.ViewportToWorldPoint(new Vector3(0.95f, 0.9f));
        Assert.InRange(Tank.transform.position.x, 0, limit.x + 0.3f);
        Assert.InRange(Tank.transform.position.y, 0, limit.y + 0.3f);
    }

    /// <summary>
    /// A zombie that touches the tank is removed and costs the tank 10 HP (1000 to 990). It pays no
    /// coins, because it wasn't shot.
    /// </summary>
    [Fact]
    public void EnemiesWearTheTankDownToTheGameOverPanelAndItsCoinsArePaid()
    {
        StartRound();
        IngameEnemy zombie = Spawn(0, Tank.transform.position);
        Assert.True(Removed(zombie));
        Assert.Equal("990", Text("HpText"));
        Assert.Equal(0, CoinCalculator.Instance.RewardCoinFromGame);

        // Waits at most 120 seconds, one second per step, for the zombies to bring the HP to zero.
        for (int i = 0; i < 120 && IngameTank.Instance.Current_Hp > 0; i++)
            Act("seconds 1");
        Assert.Equal("0", Text("HpText"));
        Assert.True(Host.Find("GameOverPanel").activeInHierarchy);
        double coins = CoinCalculator.Instance.GetCoinFromThisGame();
        Assert.True(coins > 0);
        Assert.Equal(StringNumber.ToStringInt(coins), Text("RewardCoinText"));
        Assert.Equal(StringNumber.ToStringInt(ScoreCalculator.Instance.CurrentScore), Text("RoundScoreText"));
        Assert.Equal(Text("RoundScoreText"), Text("BestScoreText"));
        // A first round always beats the best score: the luck is x4.
        Assert.Equal("x4", Text("LuckTimeText"));
        // Once the game-over panel is up, the kill count and the wave text are already back at the
        // round's start.
        Assert.Equal(0, Spawner.CurrentDestroyNumber);
        Assert.Equal("WAVE : 1 / 70", Text("WaveText"));
        Act("seconds 2");
        Assert.Equal(0, Active<IngameEnemy>());
        Assert.Equal(0, Active<BaseBullet>());

        // GetCoinBtn pays exactly the shown coins and, within 4 seconds, returns to the lobby: the
        // tank is back at (0, -2, 0) and the camera at 5.
        Act("tap GetCoinBtn");
        Act("seconds 4");
        Assert.False(Host.Find("GameOverPanel").activeInHierarchy);
        Assert.False(Tank.isOnGame);
        Assert.Equal(coins, Tank.Coin);
        Assert.Equal(new Vector3(0, -2, 0), Tank.transform.position);
        Assert.Equal(5f, Camera.main.orthographicSize);
    }

    [Fact]
    public void LuckButtonPaysTheLuckMultiple()
    {
        StartRound();
        // Three seconds of play before dying give the round a coin total to multiply.
        Act("seconds 3");
        Die();
        Act("run 2");
        double luck = CoinCalculator.Instance.GetLuckCoin();
        Assert.Equal(4 * CoinCalculator.Instance.GetCoinFromThisGame(), luck);
        Act("tap LuckBtn");
        Act("seconds 4");
        Assert.Equal(luck, Tank.Coin);
    }

    [Fact]
    public void DoubleSwitchAndPiggyBankRaiseTheRoundsCoins()
    {
        // Owning drone 0 lets AutoSetBtn put the piggy bank into slot 2. The coin double is
        // switched on in the save before the round starts.
        PlayerDataSaveManager.Instance.PlayerData.droneDatas[0].currentObtainCount = 1;
        PlayerDataSaveManager.Instance.PlayerData.IsCoinDouble = true;
        StartRound();
        Assert.Equal("Piggy bank", Tank.TankSlotList[2].item.GetItemData().itemName);
        // The reward is set directly, so the product doesn't depend on how many kills the gun
        // made.
        CoinCalculator.Instance.RewardCoinFromGame = 1005;
        Die();
        // 1005 x 2 x (1 + 20%) = 2412.
        Assert.Equal(2412, CoinCalculator.Instance.GetCoinFromThisGame());

        // Past the int range, the whole reward is paid.
        Act("tap GetCoinBtn");
        Act("seconds 4");
        // The second round keeps the first round's equipment, so the piggy bank's 20% still
        // applies.
        StartRound("run 1");
        CoinCalculator.Instance.RewardCoinFromGame = 2e9;
        Die();
        // 2e9 doubled is 4e9, past the int maximum of 2,147,483,647. 1.2f widened to double is
        // about 1.2000000477, so the expected value is floor(4,800,000,190.73) = 4,800,000,190.
        Assert.Equal(System.Math.Floor(4e9 * 1.2f), CoinCalculator.Instance.GetCoinFromThisGame());
    }

    [Fact]
    public void BestScoreAndStageAreKeptAcrossStartsAndOnlyRise()
    {
        StartRound();
        Act("seconds 8");
        // The stage is raised directly, so the best stage saved at death is 2.
        Spawner.CurrentStageIndex = 2;
        double score = ScoreCalculator.Instance.CurrentScore;
        Assert.True(score > 0);
        Die();
        Act("tap GetCoinBtn");
        Act("seconds 4");

        // Restart keeps the save, so the best score and stage must come back from it.
        Restart();
        Assert.Equal(score, ScoreCalculator.Instance.BestScore);
        Assert.Equal(2, ScoreCalculator.Instance.BestStageIndex);
        // This round dies at once with a score of 0. The best score and stage stay at the first
        // round's values.
        StartRound("run 1");
        Die();
        Assert.Equal(0, ScoreCalculator.Instance.CurrentScore);
        Assert.Equal(StringNumber.ToStringInt(score), Text("BestScoreText"));
        Assert.Equal(2, ScoreCalculator.Instance.BestStageIndex);
    }

    [Fact]
    public void HundredKillsBringTheBossWhoseKillAdvancesTheStage()
    {
        StartRound();
        // Stage 9's boss is an ordinary one: the normal set's last boss stands at its end (59).
        Spawner.CurrentStageIndex = 9;
        // One more kill makes 100, the count that calls the boss. The zombie is spawned away from
        // the tank and killed by damage, so it counts as a kill and not as a contact.
        Spawner.CurrentDestroyNumber = 99;
        Spawn(0, Tank.transform.position + new Vector3(4, 4, 0)).Damaged(double.MaxValue);
        // At most 500 frames are allowed for the boss to appear.
        for (int i = 0; i < 500 && Spawner.CurrentBoss == null; i++)
            Act("run 1");
        IngameBoss boss = Spawner.CurrentBoss;
        Assert.IsType<IngameBoss>(boss);
        Assert.True(Host.Find("BossText").activeInHierarchy);
        Assert.True(Host.Find("WarningBackTOP").activeInHierarchy);
        Assert.True(Active<ArrowWarning>() > 0);
        // At stage 9, the enemy text starts with the boss's HP of 5500.
        Assert.StartsWith(StringNumber.ToStringInt(5500), Text("EnemyText"));

        double score = ScoreCalculator.Instance.CurrentScore;
        // Exactly 5500 damage kills the boss. It adds 380 to the score and moves the stage from 9
        // to 10, which the wave text shows as 11 (index + 1).
        boss.Damaged(5500);
        Assert.Equal(score + 380, ScoreCalculator.Instance.CurrentScore);
        Assert.Equal(10, Spawner.CurrentStageIndex);
        Assert.Equal("WAVE : 11 / 70", Text("WaveText"));
        // Within 6 frames the boss is cleared and the kill count is reset, while the round goes
        // on.
        Act("run 6");
        Assert.Null(Spawner.CurrentBoss);
        Assert.Equal(0, Spawner.CurrentDestroyNumber);
        Assert.True(Tank.isOnGame);
    }

    [Theory]
    [InlineData(60, typeof(LastBoss0))]
    [InlineData(61, typeof(LastBoss1))]
    [InlineData(59, typeof(LastBoss3))]
    [InlineData(62, typeof(LastBoss2))]
    public void LastBossesRunTheirPatternsAndGrowMad(int stage, System.Type type)
    {
        // A tank of a late level, as a player who reaches these stages has, lives through the test.
        PlayerDataSaveManager.Instance.PlayerData.tankDatas[0].currentLevel = 40;
        // Setting the kill count to 100 calls the stage's boss without any kill.
        StartRound();
        Spawner.CurrentStageIndex = stage;
        Spawner.CurrentDestroyNumber = 100;
        Act("run 2");
        // Stage 59's boss comes with its cut-scene, in frozen time.
        for (int i = 0; i < 200 && Time.timeScale == 0; i++)
            Act("run 1");
        // The cast throws, failing the test, if the current boss isn't a LastIngameBoss.
        var boss = (LastIngameBoss)Spawner.CurrentBoss;
        Assert.IsType(type, boss);
        Assert.Equal(EBossState.Idle, boss.BossState);
        // A short rage time, as a scene may set it, so the states turn within the tank's life.
        GameScene.Set(boss, "timeToBecomeMad", 1.5f);
        // 1.6 s is just past the 1.5 s rage time, giving AlmostMad. After another 1.5 s (3.1 s in
        // all) the boss is Mad.
        Act("seconds 1.6");
        Assert.Equal(EBossState.AlmostMad, boss.BossState);
        Act("seconds 1.5");
        Assert.Equal(EBossState.Mad, boss.BossState);
        Assert.Equal(ConstValue.bossMadStateMsg, Text("LastBossStatusText"));
        // Mad, a pattern starts every 2 s.
        Act("seconds 6");
        // After three patterns, the same boss is still the current one. Dispose then checks that
        // none of the patterns threw.
        Assert.Same(boss, Spawner.CurrentBoss);
    }

    [Fact]
    public void ALastBossComesWithItsCutSceneAndItsKillClearsThePlanetAndEndsTheRound()
    {
        StartRound();
        Spawner.CurrentStageIndex = 59;
        Spawner.CurrentDestroyNumber = 100;
        Act("run 2");
        // The boss comes with its cut-scene, time frozen: the zombies and the tank stand still.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Host.Find("LastBossCutScene").activeInHierarchy);
        IngameEnemy zombie = Spawn(0, Tank.transform.position + new Vector3(3, 0, 0));
        // Positions are taken after the spawn, while time is frozen.
        Vector3 zombieAt = zombie.transform.position, tankAt = Tank.transform.position, bossAt = Spawner.CurrentBoss.transform.position;
        Act("joystick 1 0");
        Act("run 100");
        // The tuple comparison checks all three positions at once: nothing moved in 100 frames of
        // frozen time, even with the joystick held.
        Assert.Equal((zombieAt, tankAt, bossAt), (zombie.transform.position, Tank.transform.position, Spawner.CurrentBoss.transform.position));
        // After the clip's three seconds it hides and the round plays on with the boss.
        Act("run 50");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Host.Find("LastBossCutScene").activeInHierarchy);
        Act("run 10");
        Assert.NotEqual(zombieAt, zombie.transform.position);
        Assert.NotEqual(tankAt, Tank.transform.position);
        Assert.NotEqual(bossAt, Spawner.CurrentBoss.transform.position);
        Spawner.CurrentBoss.Damaged(double.MaxValue);
        Act("run 6");
        // Killing the last boss clears planet 1 and ends the round with the game-over panel,
        // unlike ordinary bosses.
        Assert.Equal(1, Tank.BestPlanetIndex);
        Assert.True(Host.Find("GameOverPanel").activeInHierarchy);
        // The boss kill moved on to stage 60 before the round ended.
        Assert.Equal(60, ScoreCalculator.Instance.BestStageIndex);
        Assert.Equal(0, Spawner.CurrentStageIndex);
    }

    [Fact]
    public void HellspitalSetStartsAtStageSixtyAndOnlyItsLastBossEndsIt()
    {
        // Restart rebuilds the scene with the late stage set, as a fresh start would.
        Restart(hellspital: true);
        StartRound();
        Assert.Equal(60, Spawner.CurrentStageIndex);
        // In this set, stage index 60 is shown as wave 1 of 10.
        Assert.Equal("WAVE : 1 / 10", Text("WaveText"));
        Act("seconds 3");
        Assert.True(Spawner.ingameEnemies.Count > 10);
        Spawner.CurrentDestroyNumber = 100;
        Act("run 2");
        Assert.IsType<LastBoss0>(Spawner.CurrentBoss);
        Spawner.CurrentBoss.Damaged(double.MaxValue);
        Act("run 6");
        // In this set, killing stage 60's boss only moves the round on to 61. The round ends only
        // at the set's last boss, stage 69.
        Assert.Equal(61, Spawner.CurrentStageIndex);
        Assert.True(Tank.isOnGame);

        Spawner.CurrentStageIndex = 69;
        Spawner.CurrentDestroyNumber = 100;
        Act("run 2");
        Assert.IsType<LastBoss3>(Spawner.CurrentBoss).Damaged(double.MaxValue);
        Act("run 6");
        Assert.Equal(1, Tank.BestPlanetIndex);
        Assert.True(Host.Find("GameOverPanel").activeInHierarchy);
    }

    [Fact]
    public void LastBossShotsFlyIntoTheTankAndTheLaserReachesIt()
    {
        StartRound();
        Vector3 at = Tank.transform.position;
        // Enemy attacks 2 and 4 come from the pool. The bullet starts 2 units right of the tank
        // and flies left into it. The spit is placed 2 units left.
        var bullet = ObjectPoolManager.Instance.GetIngameEnemyAttack(2).GetComponent<ZombieBullet>();
        bullet.SetPos(at + new Vector3(2, 0, 0));
        bullet.SetShootDir(Vector3.left);
        bullet.Init(0);
        var spit = ObjectPoolManager.Instance.GetIngameEnemyAttack(4).GetComponent<BossSpit>();
        spit.transform.position = at + new Vector3(-2, 0, 0);
        spit.Init(0);
        // Because of &&, the spit is waited for only after the bullet is removed. Each gets up to
        // 50 frames.
        Assert.True(Removed(bullet, 50) && Removed(spit, 50));
        Assert.True(IngameTank.Instance.Current_Hp < Tank.TankMaxHp);

        // LastBoss3 stops 1.5 units from the tank, facing it, and fires its laser.
        Spawner.CurrentStageIndex = 59;
        Spawner.CurrentDestroyNumber = 100;
        Act("run 2");
        IngameBoss boss = Spawner.CurrentBoss;
        // The boss is placed 1.5 units above the tank, facing down, as this pattern expects.
        boss.transform.position = Tank.transform.position + new Vector3(0, 1.5f, 0);
        boss.transform.up = Vector3.down;
        // The private pattern is called by reflection with index 0, so the laser fires at once
        // instead of waiting for the pattern timer.
        typeof(LastBoss3).GetMethod("PatternAttackByIndex", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(boss, new object[] { 0 });
        Collider2D laser = boss.transform.Find("animationHelpers4/layser").GetComponent<Collider2D>();
        Assert.True(laser.enabled);
        Act("run 2");
        // A hit turns the laser's collider off for a second.
        Assert.False(laser.enabled);
    }

    [Fact]
    public void DogsHitWithoutDyingAndChargeOtherZombiesDieOnContact()
    {
        StartRound();
        Vector3 at = Tank.transform.position;
        // Enemy type 5, the dog, placed on the tank, costs it 10 HP. It survives with 20 HP,
        // unlike the zombie in the contact test.
        IngameEnemy dog = Spawn(5, at);
        Act("run 3");
        Assert.Equal("990", Text("HpText"));
        Assert.True(dog.gameObject.activeInHierarchy);
        Assert.Equal(20, dog.Current_Hp);
        dog.transform.position = at + new Vector3(3, 3, 0);
        // After 4.2 s the dog's position is taken. It stays exactly there for the next 2 s.
        Act("seconds 4.2");
        Vector3 aimed = dog.transform.position;
        Act("seconds 2");
        Assert.Equal(aimed, dog.transform.position);
    }

    [Fact]
    public void SpitZombieSpitsAtTheTank()
    {
        StartRound();
        // Set before Spawn, stage 30 gives the spitter that stage's power.
        Spawner.CurrentStageIndex = 30;
        IngameEnemy spitter = Spawn(2, Tank.transform.position + new Vector3(4, 0, 0));
        Act("seconds 1.2");
        // At 4 units from the tank the spitter stops (speed 0) after 1.2 s, and within 0.2 s more
        // one attack is out.
        Assert.Equal(0, spitter.move_speed);
        Act("seconds 0.2");
        Assert.Equal(1, Active<IngameEnemyAttack>());
        Act("seconds 1.5");
        // The spit deals a tenth of the stage's power (40).
        Assert.Equal(StringNumber.ToStringInt(996), Text("HpText"));
    }

    [Fact]
    public void ExplosionZombieExplodesWhereItDies()
    {
        StartRound();
        // The bomber (type 3) is placed 0.6 units from the tank and killed at once by 1000 damage.
        IngameEnemy bomber = Spawn(3, Tank.transform.position + new Vector3(0.6f, 0, 0));
        bomber.Damaged(1000);
        // Single fails unless exactly one explosion is active. Only x and y are compared.
        var blast = Host.FindAll<InGameExplosionByZombie>().Single(b => b.gameObject.activeInHierarchy);
        Assert.Equal((Vector2)bomber.transform.position, (Vector2)blast.transform.position);
        Act("run 3");
        // The blast costs the tank 1 HP (1000 to 999).
        Assert.Equal("999", Text("HpText"));
    }

    static void Arm(int subGun)
    {
        // Owning the sub gun lets AutoSetBtn place it. The tests then read the gun from slot 1.
        PlayerDataSaveManager.Instance.PlayerData.subGunDatas[subGun].currentObtainCount = 1;
        Act("tap AutoSetBtn");
        // Slot 0's gun is taken off, so its shots don't kill the zombie before the effect shows.
        Tank.TankSlotList[0].UnEquipItem();
    }

    [Fact]
    public void KnockbackGunPushesZombiesBack()
    {
        Arm(0);
        StartRound("run 1");
        Spawner.CurrentStageIndex = 10;
        Vector3 gun = Tank.TankSlotList[1].transform.position;
        IngameEnemy zombie = Spawn(0, gun + new Vector3(0, 3, 0));
        float nearest = 9;
        bool pushed = false;
        // nearest keeps the lowest y seen so far. A rise of more than 0.3 above it counts as a
        // push back.
        for (int i = 0; i < 150; i++)
        {
            Act("run 1");
            float y = zombie.transform.position.y;
            pushed |= y > nearest + 0.3f;
            nearest = Mathf.Min(nearest, y);
        }
        Assert.True(pushed);
    }

    [Fact]
    public void DevilGunSlowsZombiesAndPassesThroughThem()
    {
        Arm(1);
        StartRound("run 1");
        Spawner.CurrentStageIndex = 10;
        Vector3 gun = Tank.TankSlotList[1].transform.position;
        // Two zombies are lined up 0.6 apart in front of the gun. Both losing HP shows the shot
        // passes through the near one.
        IngameEnemy near = Spawn(0, gun + new Vector3(0, 2, 0));
        IngameEnemy far = Spawn(0, gun + new Vector3(0, 2.6f, 0));
        Act("seconds 1.2");
        Assert.True(near.Current_Hp < 60 && far.Current_Hp < 60);
        // The devil gun's rate (0.1) holds the speed at a tenth for the slow's time.
        Assert.Equal(0.1f, near.move_speed, 4);
        Assert.Equal(0.1f, far.move_speed, 4);
        // Killed while slowed, the zombie is slowed again when the pool hands it out anew.
        near.Damaged(near.Current_Hp);
        // The same pooled object is reused right after: it is activated, given Init and slowed by
        // hand.
        Assert.True(Removed(near));
        near.gameObject.SetActive(true);
        near.Init(Spawner.CurrentStageIndex);
        near.Slow(0.5f, 1);
        Act("run 1");
        Assert.Equal(0.5f, near.move_speed, 4);
    }

    [Fact]
    public void SupplyBoxPaysCoinsAndTakesTheZombiesHits()
    {
        // The drop time is the scene's value (30 s); a shorter one keeps the test short.
        SupplierManager.Instance.spawnDelay = 3;
        // The shorter delay is set before the round starts. No box appears at 2.9 s, and one does
        // at 3.1 s.
        StartRound();
        Act("seconds 2.9");
        Assert.Equal(0, Active<SupplyBox>());
        Act("seconds 0.2");
        SupplyBox box = Host.FindAll<SupplyBox>().Single(b => b.gameObject.activeInHierarchy);
        double coins = CoinCalculator.Instance.RewardCoinFromGame;
        Act("seconds 2.1");
        // Within 2.1 s the box has paid between 4000 and 4100 coins.
        Assert.InRange(CoinCalculator.Instance.RewardCoinFromGame - coins, 4000, 4100);
        // A zombie on the box is removed, and the box loses at least 10 HP.
        IngameEnemy zombie = Spawn(0, box.transform.position);
        double hp = box.Current_Hp;
        Assert.True(Removed(zombie));
        Assert.True(box.Current_Hp <= hp - 10);
        // The next crate lands on the same point beside this one; crates don't touch each other.
        Act("seconds 0.8");
        Assert.Equal(2, Active<SupplyBox>());
        // Death clears every active box within 2 frames.
        Die();
        Act("run 2");
        Assert.Equal(0, Active<SupplyBox>());
    }

    [Fact]
    public void SpawnBoostDoublesTheSpawnsUntilTheBestStageIsReached()
    {
        // A best stage above the start makes BattleBtn ask about the boost. AlertYesBtn accepts
        // it.
        ScoreCalculator.Instance.BestStageIndex = 3;
        Act("tap AutoSetBtn");
        Act("tap BattleBtn");
        Act("tap AlertYesBtn");
        for (int i = 0; i < 300 && !Tank.isOnGame; i++)
            Act("run 1");
        int before = Spawner.ingameEnemies.Count;
        Act("seconds 1");
        // With the boost, 8 to 10 enemies come in the first second.
        Assert.InRange(Spawner.ingameEnemies.Count - before, 8, 10);
        Spawner.CurrentStageIndex = 2;
        Spawner.CurrentDestroyNumber = 100;
        Act("run 2");
        // Killing stage 2's boss reaches stage 3, the best stage. The spawn delay is then 0.2.
        Spawner.CurrentBoss.Damaged(double.MaxValue);
        Assert.Equal(3, Spawner.CurrentStageIndex);
        Assert.Equal(0.2f, Spawner.EnemyMakeDelay, 4);
    }
}
