/*
 * Hands out the routes that enemies follow. Awake reads ground start and end positions from the
 * children of the point roots into pools, and builds one Catmull-Rom spline per air path.
 * GetWayInfo gives ground enemies begin/end pairs, either drawn from the free pools or taken from
 * the fixed lists, and removes whatever it hands out. AddWayInfo puts routes into those lists.
 * SpawnAirEnemy asks GetAirWayPoint for a spline and timing, and GetAirWayPoint forwards to the
 * double or triple picker chosen in Awake. Subclasses react to wave, pause and resume events
 * through the virtual hooks.
 */
using UnityEngine;
using System.Collections.Generic;
using AutoGenerator;
/// <summary>
/// The point that impicity the enemy route direction
/// </summary>
public class RouteWayPoint : MonoBehaviour
{
    /// <summary>
    /// A begin/end pair plus a fixed flag. AddWayInfo keeps a fixed route whole in a fixed list,
    /// and splits a free route into the separate start and end pools.
    /// </summary>
    public class RouteWayInfo
    {
        protected Vector3 _begin;
        protected Vector3 _end;
        protected bool _isFixed;
        public virtual Vector3 Begin
        {
            get { return _begin; }
        }
        public virtual Vector3 End
        {
            get { return _end; }
        }

        public virtual bool IsFixed
        {
            get { return _isFixed; }
        }

        public void SetInfo(Vector3 begin, Vector3 end, bool isFix)
        {
            _begin = begin;
            _end = end;
            _isFixed = isFix;
        }
    }
    /// <summary>
    /// Children of Root1 fill the ordinary pools and children of Root2 fill the pools used when
    /// isSpecialPoint is true. Awake skips the Root2 roots when they are null, but it requires both
    /// Root1 roots.
    /// </summary>
    public Transform StartPointRoot1;
    public Transform EndPointRoot1;

    public Transform StartPointRoot2;
    public Transform EndPointRoot2;


    /// <summary>
    /// The enum values are used as indices into CrsLines and AirLinePath (Left 0, Right 1, Middle
    /// 2). The timing read from AirLinePath[(int)dir] only matches the spline in CrsLines when the
    /// inspector array is ordered Left, Right, Middle.
    /// </summary>
    protected enum AirLineDir
    {
        Left,
        Right,
        Middle
    }

    public iTweenPath[] AirLinePath;

    public Transform DogTutorailPt;

    public Transform AoePlaneBegin;

    public Transform AoePlaneEnd;

    public float AoeDelayTime;

    public float AoeInterval;

    public Transform BuffBegin;

    public Transform BuffEnd;

    public Transform BossErase;

    public Transform PoliceDogBeginPosition;

    /// <summary>
    /// Filled in Awake by the direction parsed from each path's name, not by the path's position in
    /// AirLinePath.
    /// </summary>
    protected iTween.CRSpline[] CrsLines = new iTween.CRSpline[3];

    /// <summary>
    /// World positions captured once in Awake. Free routes draw an entry from these lists and
    /// remove it, so each marker is used at most once unless AddWayInfo puts it back.
    /// </summary>
    protected List<Vector3> StartPos1 = new List<Vector3>();
    protected List<Vector3> EndPos1 = new List<Vector3>();

    protected List<Vector3> StartPos2 = new List<Vector3>();
    protected List<Vector3> EndPos2 = new List<Vector3>();

    /// <summary>
    /// Fixed routes keep their exact begin/end pairing. Only GetWayInfo consumes them, and only for
    /// orders of three and above.
    /// </summary>
    public List<RouteWayInfo> FixedRouteWayInfo1 = new List<RouteWayInfo>();

    public List<RouteWayInfo> FixedRouteWayInfo2 = new List<RouteWayInfo>();

    delegate void GetAirWayPointMethod(int waveTotalCount, int curIdx, out iTween.CRSpline line, out float totalFlyTime, out float beginAttackTime, out float endAttackTime, out AnimationCurve curve);

    /// <summary>
    /// Assigned in Awake. Until then GetAirWayPoint throws.
    /// </summary>
    GetAirWayPointMethod AirLineRouteMethod;


    protected static RouteWayPoint _inst = null;
    /// <summary>
    /// unsafe singleton
    /// </summary>
    public static RouteWayPoint Instance
    {
        get
        {
            if( _inst == null)
            {
                _inst = FindObjectOfType<RouteWayPoint>();

                if(_inst == null)
                {
                    throw new System.Exception("The enemy route point is not found in the scene plz check it out");
                }
            }
            return _inst;
        }

    }


    /// <summary>
    /// The most recently enabled instance replaces any cached one. After OnDisable clears it, the
    /// next Instance access searches the scene again.
    /// </summary>
    void OnEnable()
    {
        _inst = this;
    }



    void OnDisable()
    {
        _inst = null;
    }

    protected virtual void Awake()
    {
        // When the current level has a boss id above zero, the BossErase object is hidden.
        if(BossErase != null && EnemyController.GetBossId(SceneLoader.Instance.CurrentLevel) > 0)
        {
            BossErase.gameObject.SetActive(false);
        }


        // Positions are copied at Awake, so moving the marker children later has no effect on the
        // routes.
        for (int i = 0, iMax = StartPointRoot1.childCount; i < iMax; i++)
        {
            StartPos1.Add(StartPointRoot1.GetChild(i).position);
        }

        for (int i = 0, iMax = EndPointRoot1.childCount; i < iMax; i++)
        {
            EndPos1.Add(EndPointRoot1.GetChild(i).position);
        }

        // The roots are deactivated after their positions are read so the markers do not stay
        // active in the scene.
        StartPointRoot1.gameObject.SetActive(false);
        EndPointRoot1.gameObject.SetActive(false);


        if (StartPointRoot2 != null)
        {
            for (int i = 0, iMax = StartPointRoot2.childCount; i < iMax; i++)
            {
                StartPos2.Add(StartPointRoot2.GetChild(i).position);
            }

            StartPointRoot2.gameObject.SetActive(false);
        }

        if (EndPointRoot2 != null)
        {
            for (int i = 0, iMax = EndPointRoot2.childCount; i < iMax; i++)
            {
                EndPos2.Add(EndPointRoot2.GetChild(i).position);
            }

            EndPointRoot2.gameObject.SetActive(false);
        }

        // Exactly three paths select the triple picker. Any other count selects the double picker,
        // which only ever uses indices 0 and 1.
        if (AirLinePath.Length == 3)
        {
            AirLineRouteMethod = GetTripleWayPoint;
        }
        else
        {
            AirLineRouteMethod = GetDoubleWayPoint;
        }



        iTweenPath path;
        List<Vector3> vecList = new List<Vector3>();
        for(int i = 0, imax = AirLinePath.Length ; i < imax; i++)
        {
            path = AirLinePath[i];

            vecList.Clear();
            vecList.AddRange(path.nodes);

            // Each path needs at least two nodes. Extra end points are added because the spline
            // does not pass through its first and last points. For nodes at x = 0, 1, 2 the added
            // points are at x = -1 and x = 3.
            vecList.Insert(0, vecList[0] + (vecList[0] - vecList[1]));


            vecList.Add(vecList[vecList.Count - 1] + (vecList[vecList.Count - 1] - vecList[vecList.Count - 2]));


            // Nodes are in the path's local space. Padding before the transform is equivalent to
            // padding after it, because an affine matrix maps 2a−b to 2M(a)−M(b).
            for(int it = 0, iMax = vecList.Count; it < iMax; it++)
            {
                vecList[it] = path.transform.localToWorldMatrix.MultiplyPoint(vecList[it]);
            }

            // The name decides the slot. Two paths with the same name overwrite one slot, and an
            // unrecognised name throws.
            AirLineDir dir = GetDirFromName(path.pathName);

            CrsLines[(int)dir] = new iTween.CRSpline(vecList.ToArray());
        }



       

        // The AOE and buff controllers must be reachable through their Instance properties by the
        // time this Awake runs.
        AoeController.Instance.SetAoeFlyInfo(AoePlaneBegin.position, AoePlaneEnd.position);

        AoeController.Instance.SetAoeDelayInfo(AoeDelayTime, AoeInterval);

        BuffController.Instance.SetFlyInfo(BuffBegin.position, BuffEnd.position);
    }

    AirLineDir GetDirFromName(string  objName)
    {
        // Lower-casing lets names such as "Left" or "MIDDLE" match.
        objName = objName.ToLower();
        switch(objName)
        {
            case "left":
                return AirLineDir.Left;

            case "right":
                return AirLineDir.Right;

            case "middle":
                return AirLineDir.Middle;

            default:
                throw new System.Exception("the dirction can not be recognize " + objName);
        }
    }

    /// <summary>
    /// Generates the enemy on the ground with all the info
    /// </summary>
    /// <returns>The enemy ground.</returns>
    public virtual GroundEnemyAIBase GenerateEnemyGround(CommonEnemyData enemydata, RouteWayInfo route, int wave)
    {
        // Builds a bare object under EnemyController, places it at the route's begin point and
        // tags it. AlienBoss data gets an AlienBossAI and every other type gets the base AI. Data
        // and wave are assigned first, then ResetEnemyData runs, then BeginRoute starts the walk.
        GameObject obj = new GameObject();

        obj.transform.parent = EnemyController.Instance.transform;

        obj.transform.position = route.Begin;
        obj.transform.localScale = Vector3.one;
        obj.transform.localRotation = Quaternion.identity;

        obj.tag = "CommonEnemy";

        GroundEnemyAIBase ai;

        if (enemydata.Type == SoldierType.AlienBoss)
        {
            ai = obj.AddComponent<AlienBossAI>();
        }
        else
        {
            ai = obj.AddComponent<GroundEnemyAIBase>();
        }

        ai.EnemyData = enemydata;
        ai.Wave = wave;


        ai.ResetEnemyData();

        ai.BeginRoute(route);

        return ai;
    }

    public void GetAirWayPoint(int waveTotalCount, int curIdx, out iTween.CRSpline line, out float totalFlyTime, out float beginAttackTime, out float endAttackTime, out AnimationCurve curve)
    {
        if (AirLineRouteMethod != null)
        {
            AirLineRouteMethod(waveTotalCount, curIdx, out line, out totalFlyTime, out beginAttackTime, out endAttackTime, out curve);
        }
        else
        {
            throw new System.Exception("the route way point is not illegal");
        }
    }

    public void GetDoubleWayPoint(int waveTotalCount, int curIdx, out iTween.CRSpline line, out float totalFlyTime, out float beginAttackTime, out float endAttackTime, out AnimationCurve curve)
    {
        // Alternates by index parity, so curIdx 0 gives Right, 1 gives Left and 2 gives Right.
        // waveTotalCount does not affect the choice.
        AirLineDir dir = (curIdx % 2 != 0) ? AirLineDir.Left : AirLineDir.Right;

        iTweenPath path = AirLinePath[(int)dir];

        totalFlyTime = path.TotalFlyTime;
        beginAttackTime = path.BeginAttackTime;
        endAttackTime = path.EndAttackTime;
        curve = path.MoveCurve;
        line = CrsLines[(int)dir]; 
    }

    public void GetTripleWayPoint(int waveTotalCount, int curIdx, out iTween.CRSpline line, out float totalFlyTime, out float beginAttackTime, out float endAttackTime, out AnimationCurve curve)
    {
        // Left is the fallback. A negative curIdx gives a negative remainder in C# that matches no
        // case, so such an index stays Left.
        AirLineDir dir = AirLineDir.Left;

        // With three or more enemies the index cycles Middle, Left, Right: curIdx 0 gives Middle,
        // 1 Left, 2 Right, 3 Middle. A single enemy flies the middle path. Counts of 2, 0 or less
        // use the same parity rule as GetDoubleWayPoint.
        if(waveTotalCount >= 3)
        {
            switch (curIdx % 3)
            {
                case 0:
                    dir = AirLineDir.Middle;
                    break;

                case 1:
                    dir = AirLineDir.Left;
                    break;

                case 2:
                    dir = AirLineDir.Right;
                    break;
            }
        }
        else if(waveTotalCount == 1)
        {
            dir = AirLineDir.Middle;
        }
        else
        {
            dir = (curIdx % 2 != 0) ? AirLineDir.Left : AirLineDir.Right;
        }


        iTweenPath path = AirLinePath[(int)dir];

        totalFlyTime = path.TotalFlyTime;
        beginAttackTime = path.BeginAttackTime;
        endAttackTime = path.EndAttackTime;
        curve = path.MoveCurve;
        line = CrsLines[(int)dir];
    }

    public virtual void SpawnAirEnemy(int waveCount, int currIdx, AirEnemyData air)
	{
		// Creates the air enemy under EnemyController and runs OnSpawn before its flight line is
		// assigned. The line and timing come from whichever picker Awake selected, using the wave
		// size and this enemy's index.
		GameObject fly = new GameObject();

        fly.name = air.Name;

		fly.tag = "AirEnemy";

		fly.transform.parent = EnemyController.Instance.transform;
        fly.transform.rotation = Quaternion.identity;
        fly.transform.localScale = Vector3.one;



		AirEnemyInstance airEnemy = fly.AddComponent<AirEnemyInstance>();

        airEnemy.EnemyData = air;

        airEnemy.OnSpawn();

        iTween.CRSpline line;

        AnimationCurve curve;

        float totalTime;

        float beginAttackTime;

        float endAttackTime;


        GetAirWayPoint(waveCount, currIdx, out line, out totalTime, out beginAttackTime, out endAttackTime, out curve);

        airEnemy.SetAirLine(line, totalTime, beginAttackTime, endAttackTime, curve, MovePath.TowardsControlType.TowardsMoveFront);
	}

    /// <summary>
    /// A non-fixed route is split into the separate start and end pools, so its original pairing is
    /// lost and a later draw may combine its begin with a different end.
    /// </summary>
    public void AddWayInfo(RouteWayInfo info, int wave, bool isSpecialPoint)
    {
        if (info.IsFixed)
        {
            if (isSpecialPoint)
            {
                FixedRouteWayInfo2.Add(info);
            }
            else
            {
                FixedRouteWayInfo1.Add(info);
            }
        }
        else
        {
            if(isSpecialPoint)
            {
                StartPos2.Add(info.Begin);
                EndPos2.Add(info.End);
            }
            else
            {
                StartPos1.Add(info.Begin);
                EndPos1.Add(info.End);
            }
        }
    }

    /// <summary>
    /// Gives the range for the draw in GetWayInfo: fixed routes occupy the low indices and free
    /// start points occupy the rest. The end pool size is not counted.
    /// </summary>
    protected int GetTotalWayLeft(int wave, bool isSpecialPoint)
    {
        if (isSpecialPoint)
        {
            return FixedRouteWayInfo2.Count + StartPos2.Count;
        }
        else
        {
            return FixedRouteWayInfo1.Count + StartPos1.Count;
        }
    }
    /// <summary>
    /// Empty base hook. The UFO and vehicle subclasses override it to time their arrivals.
    /// </summary>
    public virtual void OnWaveEnemyAllDead(int wave)
    {
        
    }

    protected int GetFixedRouteWayCount(int wave, bool isSpecialPoint)
    {
        if (isSpecialPoint)
        {
            return FixedRouteWayInfo2.Count;
        }
        else
        {
            return FixedRouteWayInfo1.Count;
        }
    }


    public RouteWayInfo GetWayInfo(int order, int wave, bool isSpecialPoint)
    {
        // Orders 0, 1 and 2 always get a free route. Later orders draw r in [0, fixed + starts).
        // For example, with 2 fixed routes and 4 starts, r is 0–5, and r of 0 or 1 takes and
        // removes that fixed route (2 chances in 6); otherwise a free route is built.
        if(order < 3)
        {
            return GetFreeRouteWayInfo(wave, isSpecialPoint);
        }
        else
        {
            RouteWayInfo info = null;

            int rdValue = Random.Range(0, GetTotalWayLeft(wave, isSpecialPoint));

            if (rdValue < GetFixedRouteWayCount(wave, isSpecialPoint) )
            {
                if(isSpecialPoint)
                {
                    info = FixedRouteWayInfo2[rdValue];
                    FixedRouteWayInfo2.RemoveAt(rdValue);
                }
                else
                {
                    info = FixedRouteWayInfo1[rdValue];
                    FixedRouteWayInfo1.RemoveAt(rdValue);
                }
            }
            else
            {
                info = GetFreeRouteWayInfo(wave, isSpecialPoint);
            }

            return info;
        }
    }

    protected RouteWayInfo GetFreeRouteWayInfo(int wave, bool isSpecialPoint)
    {
        // Start and end are drawn independently and both are removed. Both pools must be
        // non-empty, because Random.Range(0, 0) returns 0 and indexing an empty list throws.
        RouteWayInfo info = new RouteWayInfo();

        if(isSpecialPoint)
        {
            int startIdx = Random.Range(0, StartPos2.Count);
            int endIdx = Random.Range(0, EndPos2.Count);

            info.SetInfo(StartPos2[startIdx], EndPos2[endIdx], false);

            StartPos2.RemoveAt(startIdx);
            EndPos2.RemoveAt(endIdx);


            return info;
        }
        else
        {
            int startIdx = Random.Range(0, StartPos1.Count);
            int endIdx = Random.Range(0, EndPos1.Count);

            info.SetInfo(StartPos1[startIdx], EndPos1[endIdx], false);

            StartPos1.RemoveAt(startIdx);
            EndPos1.RemoveAt(endIdx);

            return info;
        }
    }




  

    /// <summary>
    /// Hooks for subclasses; overrides call base first.
    /// </summary>
    public virtual void OnAllWaveEnemySpawnFinish(int wave)
    {
        // The tutorial level teaches the air strike once its fourth wave is out.
        if (wave == 4)
        {
            // The coroutine runs on UIBattleManager, so its lifetime follows that object rather
            // than this one.
            UIBattleManager.Instance.StartCoroutine(UIBattleManager.Instance.aoeTutorialHandler());
        }
    }


    /// <summary>
    /// Empty base hooks. Subclasses freeze and restore their animation speeds here.
    /// </summary>
    public virtual void OnPause()
    {
        
    }

    public virtual void OnResume()
    {
        
    }
}
