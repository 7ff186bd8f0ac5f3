using System;
using AutoGenerator;

/// <summary>
/// Decides from a level's SceneCfgData which ground enemies come in which wave and on which route,
/// and when the air enemies come. EnemyController asks it every frame.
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
