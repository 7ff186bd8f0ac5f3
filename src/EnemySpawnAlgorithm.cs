using System;
using AutoGenerator;

/// <summary>
/// Decides from a level's SceneCfgData which ground enemies come in which wave and on which route,
/// and when the air enemies come. EnemyController asks it every frame.
/// The level's cells (tables/SceneCfgData.tsv):
/// CommonEnemy: ground waves split by ';', each SoldierID:count pairs split by '|', spawned in that
///   order, e.g. "Rifleman:3|Grenadier:1;Rifleman:4". At most 6 a wave, 3 on a special wave.
/// CommonEnemyOrder: seconds between two ground spawns, one number a wave, e.g. "2;2;1.5".
/// SpecialEnemy: 1-based numbers (from 2) of the waves that come by the vehicle or the UFO, ';'-split.
/// AirEnemy: groups split by ';', each seconds@AirForceType:count, seconds from the level's start,
///   e.g. "25@Helicopter:1;60@Helicopter:2"; empty for none.
/// DynamicObj: animals as Model:count split by '|'; empty for none.
/// </summary>
public class EnemySpawnAlgorithm
{
    public void SetSceneInfo(SceneCfgData config)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The game time the level starts at; air enemies come at times counted from it.
    /// </summary>
    public void SetStartTimer(float timeFromStart)
    {
        throw new NotImplementedException();
    }

    public bool IsCommonEnemyAndAirEnemyGeneratFinished()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Gives the air enemy due by timeFromStart, or null; waveCount is the size of its group and
    /// index its place in the group.
    /// </summary>
    public void GenerateAirEnemy(out AirEnemyData data, out int waveCount, out int index, float timeFromStart)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Gives the ground enemy due after deltaTime more, or null data; isWaveOver is true with the
    /// last enemy of its wave. The route comes from RouteWayPoint.GetWayInfo.
    /// </summary>
    public void GenerateCommonEnemy(out int wave, out int order, out bool isWaveOver, out CommonEnemyData data, out RouteWayPoint.RouteWayInfo route, float deltaTime)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// A special wave comes by the level's vehicle or UFO.
    /// </summary>
    public bool IsSpecialWave(int wave)
    {
        throw new NotImplementedException();
    }

    public int TotalCommonEnemy
    {
        get { throw new NotImplementedException(); }
    }

    public int TotalGroundEnemyWave
    {
        get { throw new NotImplementedException(); }
    }

    /// <summary>
    /// Ground enemies of the level not spawned yet.
    /// </summary>
    public int UnspawnEnemyCount
    {
        get { throw new NotImplementedException(); }
    }
}
