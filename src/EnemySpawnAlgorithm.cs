using System;
using System.Collections.Generic;
using System.Globalization;
using AutoGenerator;
using DatabaseExporter;
using UnityEngine;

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
    /// <summary>
    /// One air enemy to come, at Time seconds after the start.
    /// </summary>
    protected class AirSpawn
    {
        public float Time;
        public AirEnemyData Data;
        public int GroupCount;
        public int Index;
    }

    protected List<List<CommonEnemyData>> Waves = new List<List<CommonEnemyData>>();
    protected List<float> WaveIntervals = new List<float>();
    protected List<int> SpecialWaves = new List<int>();
    protected List<AirSpawn> AirSpawns = new List<AirSpawn>();
    /// <summary>
    /// Routes handed out in the wave spawning now; they go back to RouteWayPoint when it is spawned.
    /// </summary>
    protected List<RouteWayPoint.RouteWayInfo> WaveRoutes = new List<RouteWayPoint.RouteWayInfo>();

    protected float StartTime;
    protected int CurrentWave;
    protected int CurrentOrder;
    protected float SpawnTimer;
    protected int Spawned;
    protected int _totalCommonEnemy;

    public void SetSceneInfo(SceneCfgData config)
    {
        CultureInfo inv = CultureInfo.InvariantCulture;
        foreach (string wave in Split(config.CommonEnemy, ';'))
        {
            List<CommonEnemyData> list = new List<CommonEnemyData>();
            foreach (string pair in Split(wave, '|'))
            {
                string[] idCount = pair.Split(':');
                SoldierID id = (SoldierID)Enum.Parse(typeof(SoldierID), idCount[0].Trim());
                CommonEnemyData data = DataBaseManager.Instance.CommonEnemyDataRecords.Find(item => item.ID == id);
                for (int i = 0, count = int.Parse(idCount[1]); i < count; i++)
                {
                    list.Add(data);
                }
            }
            _totalCommonEnemy += list.Count;
            Waves.Add(list);
        }
        foreach (string interval in Split(config.CommonEnemyOrder, ';'))
        {
            WaveIntervals.Add(float.Parse(interval, inv));
        }
        foreach (string wave in Split(config.SpecialEnemy, ';'))
        {
            SpecialWaves.Add(int.Parse(wave));
        }
        foreach (string group in Split(config.AirEnemy, ';'))
        {
            string[] timeEnemy = group.Split('@');
            string[] typeCount = timeEnemy[1].Split(':');
            AirForceType type = (AirForceType)Enum.Parse(typeof(AirForceType), typeCount[0].Trim());
            AirEnemyData data = DataBaseManager.Instance.AirEnemyDataRecords.Find(item => item.Type == type);
            int count = int.Parse(typeCount[1]);
            for (int i = 0; i < count; i++)
            {
                AirSpawns.Add(new AirSpawn() { Time = float.Parse(timeEnemy[0], inv), Data = data, GroupCount = count, Index = i });
            }
        }
        AirSpawns.Sort((a, b) => a.Time.CompareTo(b.Time));
    }

    private static string[] Split(string cell, char separator)
    {
        return string.IsNullOrEmpty(cell) ? new string[0] : cell.Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// The game time the level starts at; air enemies come at times counted from it.
    /// </summary>
    public void SetStartTimer(float timeFromStart)
    {
        StartTime = timeFromStart;
    }

    public bool IsCommonEnemyAndAirEnemyGeneratFinished()
    {
        return CurrentWave >= Waves.Count && AirSpawns.Count == 0;
    }

    /// <summary>
    /// Gives the air enemy due by timeFromStart, or null; waveCount is the size of its group and
    /// index its place in the group.
    /// </summary>
    public void GenerateAirEnemy(out AirEnemyData data, out int waveCount, out int index, float timeFromStart)
    {
        data = null;
        waveCount = 0;
        index = 0;
        if (AirSpawns.Count > 0 && timeFromStart - StartTime >= AirSpawns[0].Time)
        {
            AirSpawn spawn = AirSpawns[0];
            AirSpawns.RemoveAt(0);
            data = spawn.Data;
            waveCount = spawn.GroupCount;
            index = spawn.Index;
        }
    }

    /// <summary>
    /// Gives the ground enemy due after deltaTime more, or null data; isWaveOver is true with the
    /// last enemy of its wave. The route comes from RouteWayPoint.GetWayInfo. Waves count from 1.
    /// </summary>
    public void GenerateCommonEnemy(out int wave, out int order, out bool isWaveOver, out CommonEnemyData data, out RouteWayPoint.RouteWayInfo route, float deltaTime)
    {
        wave = CurrentWave + 1;
        order = CurrentOrder;
        isWaveOver = false;
        data = null;
        route = null;
        if (CurrentWave >= Waves.Count)
        {
            return;
        }
        SpawnTimer += deltaTime;
        if (SpawnTimer < WaveIntervals[Mathf.Min(CurrentWave, WaveIntervals.Count - 1)])
        {
            return;
        }
        SpawnTimer = 0f;
        List<CommonEnemyData> list = Waves[CurrentWave];
        data = list[CurrentOrder];
        bool special = IsSpecialWave(wave);
        route = RouteWayPoint.Instance.GetWayInfo(CurrentOrder, wave, special);
        WaveRoutes.Add(route);
        Spawned++;
        CurrentOrder++;
        if (CurrentOrder >= list.Count)
        {
            isWaveOver = true;
            // The wave's routes are free again for the next wave.
            foreach (RouteWayPoint.RouteWayInfo info in WaveRoutes)
            {
                RouteWayPoint.Instance.AddWayInfo(info, wave, special);
            }
            WaveRoutes.Clear();
            CurrentOrder = 0;
            CurrentWave++;
            RouteWayPoint.Instance.OnAllWaveEnemySpawnFinish(wave);
        }
    }

    /// <summary>
    /// A special wave comes by the level's vehicle or UFO.
    /// </summary>
    public bool IsSpecialWave(int wave)
    {
        return SpecialWaves.Contains(wave);
    }

    public int TotalCommonEnemy
    {
        get { return _totalCommonEnemy; }
    }

    public int TotalGroundEnemyWave
    {
        get { return Waves.Count; }
    }

    /// <summary>
    /// Ground enemies of the level not spawned yet.
    /// </summary>
    public int UnspawnEnemyCount
    {
        get { return _totalCommonEnemy - Spawned; }
    }
}
