/*
 * Holds the tag strings shared across the game. Other code compares them with GameObject tags or
 * passes them to tag lookups: TankNode checks entering colliders against TurretTag and TankTag,
 * TankController passes the wheel tags to its motor controller, and TouchScroller finds its
 * listeners by TouchListenerTag. Each string must match a tag defined in the Unity project
 * exactly, spelling included.
 */
using UnityEngine;

/// <summary>
/// The fields are static and not readonly, so assigning one at runtime changes every lookup that
/// reads it afterwards.
/// </summary>
public class Tags
{
    public static string MainMenuTag = "MainMenu";
    public static string RobotTag = "Robot";
    public static string SettingsMenuTag = "SettingsMenu";
    public static string OptionsMenuTag = "OptionsMenu";
    public static string ProjecileLauncherTag = "ProjecileLauncher";
    public static string GameManagerTag = "GameManager";
    public static string MainCameraTag = "MainCamera";
    public static string HelpTag = "Help";
    public static string TargetTag = "Target";
    public static string TargetGunTag = "TargetGun";
    public static string ProjectileTag = "Projectile";
    public static string EnemyTag = "Enemy";
    public static string HeroPartTag = "HeroPart";
    public static string HeroLivingPartTag = "HeroLivingPart";
    public static string TankTag = "Tank";
    public static string TouchListenerTag = "TouchListener";
    public static string TurretTag = "Turret";
    public static string AirCraftTag = "AirCraft";
    public static string NextLevelLoaderTag = "NextLevelLoader";
    public static string AirCraftDestroyerTag = "AirCraftDestroyer";
    public static string GameOverExplosionTag = "GameOverExplosion";
    public static string ExplosionObjectTag = "ExplosionObject";
    public static string NavyShipTag = "NavyShip";
    public static string TransportTag = "Transport";
    public static string SoliderTag = "Solider";
    public static string ParachuteTag = "Parachute";
    public static string MustBeDestroyedObjectTag = "MustBeDestroyedObject";
    public static string FrontWheelTag = "FrontWheel";
    public static string BackWheelTag = "BackWheel";
    public static string LifeInDistanceWatchedTag = "LifeInDistanceWatched";
    /// <summary>
    /// The field name and the string differ here; lookups use the string "LaunchingBaseStarter".
    /// </summary>
    public static string LaunchingStarterTag = "LaunchingBaseStarter";
    public static string SoliderCreatorStarterTag = "SoliderCreatorStarter";
    public static string TerrainTag = "Terrain";
    public static string EnemyBodyColliderTag = "EnemyBodyCollider";
    public static string NodeTag = "Node";
    public static string EnemyLivingTag = "EnemyLiving";
}
