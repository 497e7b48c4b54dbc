/*
 * Builds game objects by hand, without a scene, to drive the shark, weapon, pool, recoil, aim-box
 * and level-manager scripts over simulated frames. Templates are created inactive; the ones that
 * run are activated only after their fields are set, so they start up with those fields in place.
 * Each test steps or waits the engine, then checks positions, active flags or the logged boxes,
 * and most end by checking that no script threw.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UnusedPartsTests : GameTest
{
    // An inactive template, as pools' prefabs are.
    static T Template<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Counts objects that are active in the whole hierarchy and carry T, so pooled copies parked
    /// inactive are not counted.
    /// </summary>
    static int Live<T>() where T : Component { return Engine.Live().Count(g => g.activeInHierarchy && g.GetComponent<T>() != null); }

    // A boat with the player aboard at the origin, and a SharkMovement shark that far behind it.
    static GameObject SwimmingShark(float z)
    {
        GameObject boat = new GameObject("Boat");
        boat.AddComponent<Renderer>();
        // The boat's collider is 200 wide along x, so the boat spans far more than the sideways
        // swing the shark test checks for.
        boat.AddComponent<BoxCollider>().size = new Vector3(200, 10, 4);
        // SetParent with false keeps the player's local origin, placing it at the boat's position.
        new GameObject("Player") { tag = "Player" }.transform.SetParent(boat.transform, false);
        GameObject shark = new GameObject("Shark");
        shark.AddComponent<BoxCollider>();
        shark.transform.position = new Vector3(0, 0, z);
        shark.AddComponent<SharkMovement>();
        return shark;
    }

    [Fact] // SharkMovement curves in toward the boat and turns back when it meets it.
    public void SharkMovementCurvesToTheBoatAndTurnsBackOnMeetingIt()
    {
        GameObject shark = SwimmingShark(-150);
        float side = 0;
        // Over 250 frames the loop records the widest sideways distance the shark reaches, which
        // shows its path curved rather than running straight along z.
        for (int i = 0; i < 250; i++)
        {
            Engine.Step();
            side = Mathf.Max(side, System.Math.Abs(shark.transform.position.x));
        }
        // Starting at -150, the shark is now within 40 of the boat.
        Assert.True(shark.transform.position.z > -40);
        Assert.True(side > 10);
        Engine.Wait(5);
        // Five seconds later it has turned and swum back beyond -50.
        Assert.True(shark.transform.position.z < -50);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact] // Far from the boat a shark keeps curving; the hit attack, which first holds it still, is rare.
    public void FarSharkKeepsCurving()
    {
        GameObject shark = SwimmingShark(-300);
        Vector3 last = shark.transform.position;
        int still = 0;
        // A run of 25 unchanged frames counts as the shark held still; the loop stops early on
        // such a run, and the assertion expects none within 500 frames.
        for (int i = 0; i < 500 && still < 25; i++)
        {
            Engine.Step();
            still = shark.transform.position == last ? still + 1 : 0;
            last = shark.transform.position;
        }
        Assert.True(still < 25);
    }

    [Fact] // PoolHandler's pools; rockets fly straight or home on an enemy; the ship fires until the player is dead; gun recoil.
    public void WeaponsFlyHomeFireAndRecoil()
    {
        PoolHandler pools = Template<PoolHandler>("Pools");
        pools.rocketPrefab = Template<RocketScript>("Rocket");
        pools.rocketPrefab.movementSpeed = 10;
        pools.shipRocketPrefab = Template<ShipRocketScript>("ShipRocket");
        pools.shipRocketPrefab.movementSpeed = 10;
        pools.fireEffectPrefab = Template<FireEffectParticleScript>("Fire");
        // Both pools hold 2 objects; every field is set while the pools object is inactive, before
        // it is activated.
        pools.rocketQuantity = pools.fireEffectQuantity = 2;
        pools.gameObject.SetActive(true);
        Assert.True(pools.getFireEffect(Vector3.one).gameObject.activeSelf);
        RocketScript rocket = pools.getRocket(Vector3.zero);
        // Fired with no target, the rocket flies along +z at its speed of 10, so after one second
        // it sits at (0, 0, 10) within three decimals.
        rocket.fire(5);
        Engine.Wait(1);
        Assert.Equal(0, Vector3.Distance(new Vector3(0, 0, 10), rocket.transform.position), 3);

        GameObject enemy = new GameObject("Enemy") { tag = "enemy" };
        enemy.transform.position = new Vector3(30, 0, 0);
        PlayerRocketScript homing = Template<PlayerRocketScript>("PlayerRocket");
        homing.movementSpeed = 10;
        homing.rotationSpeed = 5;
        // A one-object pool is enough; Spawn returns the pooled copy, which then steers toward the
        // object tagged enemy, 30 units to the side.
        ObjectPool.CreatePool(homing, 1);
        homing = homing.Spawn(Vector3.zero);
        homing.fire(1, 0);
        Engine.Wait(2);
        Assert.InRange(Vector3.Distance(homing.transform.position, enemy.transform.position), 0, 15);
        // With its target inactive, the homing rocket is expected to deactivate on the next frame.
        enemy.SetActive(false);
        Engine.Step();
        Assert.False(homing.gameObject.activeSelf);

        HudScript hud = Template<HudScript>("Hud");
        hud.HealthBar = new GameObject("HealthBar");
        PlayerScript player = Template<PlayerScript>("Player");
        player.tag = "Player";
        player.hud = hud;
        player.hitSprite = new GameObject("Hit");
        // The player stands 60 ahead on z as the ship rockets' target.
        player.transform.position = new Vector3(0, 0, 60);
        player.gameObject.SetActive(true);
        player.setHealth(100);
        ShipFireScript ship = Template<ShipFireScript>("Ship");
        ship.Muzzle = new GameObject("Muzzle");
        ship.fireRate = 1;
        ship.gameObject.SetActive(true);
        ship.startFiring();
        Engine.Step();
        ShipRocketScript first = Engine.Live().Select(g => g.GetComponent<ShipRocketScript>()).First(r => r != null && r.gameObject.activeSelf);
        Engine.Wait(1);
        // The ship's first rocket climbs above y 8 in its first second, and by 3.5 seconds it
        // points at the player within a dot product of 0.99.
        Assert.True(first.transform.position.y > 8);
        Engine.Wait(2.5f);
        Vector3 toPlayer = (player.transform.position - first.transform.position).normalized;
        Assert.True(Vector3.Dot(first.transform.forward, toPlayer) > 0.99f);
        // Killing the player stops the firing: four ship rockets are live at that moment and still
        // four three seconds later.
        player.setDamage(100, false);
        Assert.Equal(4, Live<ShipRocketScript>());
        Engine.Wait(3);
        Assert.Equal(4, Live<ShipRocketScript>());

        GunAnimScript guns = new GameObject("Guns").AddComponent<GunAnimScript>();
        guns.Gun1Parent = new GameObject("Gun1");
        guns.Gun2Parent = new GameObject("Gun2");
        // Gun 2 rests at z 1.9; both guns recoil backward within 0.12 s and are back at exactly
        // their rest positions after 0.6 s more.
        guns.Gun2Parent.transform.localPosition = new Vector3(0, 0, 1.9f);
        guns.Gun1Call();
        guns.Gun2Call();
        Engine.Wait(0.12f);
        Assert.True(guns.Gun1Parent.transform.localPosition.z < -0.01f && guns.Gun2Parent.transform.localPosition.z < 1.86f);
        Engine.Wait(0.6f);
        Assert.Equal(0f, guns.Gun1Parent.transform.localPosition.z);
        Assert.Equal(1.9f, guns.Gun2Parent.transform.localPosition.z);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact] // RectScript's box tells whether the cube is in the aim box; TempScript builds level 50's manager.
    public void AimBoxAndLevel50()
    {
        new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        GameObject cube = new GameObject("Cube");
        cube.transform.position = new Vector3(0, 0, 10);
        RectScript rect = new GameObject("Rect").AddComponent<RectScript>();
        // With a 100 by 100 box, the cube straight ahead is reported inside it, and the same cube
        // 3 units to the side at depth 10 is not; each frame logs exactly one box.
        rect.width = rect.height = 100;
        rect.cubePos = cube;
        Engine.Step();
        Assert.Equal("Box In Rect", Engine.Boxes.Single().Value);
        cube.transform.position = new Vector3(3, 0, 10);
        Engine.Step();
        Assert.Equal("This is a title", Engine.Boxes.Single().Value);
        // Adding TempScript and stepping must not throw; the level 50 manager is then expected to
        // hold 25 enemies.
        new GameObject("Temp").AddComponent<TempScript>();
        Engine.Step();
        Assert.Equal(25, new AsLevelManager(50).getTotalEnemies());
        Assert.Empty(Engine.Exceptions);
    }
}
