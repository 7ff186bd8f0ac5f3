/*
 * Spins a tornado that fades in and zigzags along four points read from a loaded prefab, then
 * hands off to the boss. Start reads the points and schedules WaitToGo; WaitToGo places the
 * tornado at the first point and calls AtPathPoint to set up a leg. Update moves it every frame
 * and calls AtPathPoint again once a leg's time runs out. After the last point, ZheDang stops
 * movement and chains timed calls to InitBoss and then Des.
 */
using UnityEngine;

public class Tornado : WaitTimeBase {

    GameObject TornadoPath;

    Vector3[] path = new Vector3[4];

    GameObject pBoss;
    GameObject Boss;


    public GameObject renderObj;

    BossData sBossData;
    

    Transform cam;
	void Start () {
        cam = Camera.main.transform;
        TornadoPath = Resources.Load <GameObject>("Boss1/TornadoPath");
        for (int i = 1; i <= 4; i ++)
        {
            path[i - 1] = TornadoPath.transform.Find(i.ToString()).position;
        }
        isMoving = false;
        y = transform.position.y;
        pathIdx = 1;

        givenSpeed = 20;
        givenTime = 3;
        // The side speed falls from 20 at about -13.33 per second, so it goes from 20 to -20 over
        // a 3 s leg. The net sideways distance is then 20*3 - 0.5*13.33*9 = 0, so each leg ends
        // back on the straight line to its target.
        acc = -givenSpeed / givenTime * 2;

        WaitForNextFunc(1, WaitToGo);

        renderObj.SetActive(false);
	}

    float givenSpeed;
    float givenTime;

    int pathIdx;

    float y;

    float acc;
    int dirToPath;
    Vector2 forwardVelocity;
    Vector2 sideDir;
    float legTime;
    float appearTimePassed;
    float appearTime;
    float appearSpeed;
    Color fadeColor;

    float forwardSpeed;
    float sideSpeed;
    bool isMoving;
    bool isAppear;

    void WaitToGo()
    {
        AudioManager.Instance.PlayClip("boss2_01", AudioManager.AudioType.sfx, true, 1.0f, false);
        renderObj.SetActive(true);
        transform.position = new Vector3(path[0].x, y, path[0].z);
        dirToPath = 0;
        AtPathPoint();
        isMoving = true;
        isAppear = true;

        appearTimePassed = 0;
        appearTime = 5;
        appearSpeed = 1 / appearTime;
        fadeColor = renderObj.renderer.material.GetColor("_Color");
    }

    void ZheDang()
    {
        isMoving = false;

        Vector3 pos = BossData.Instance.ZheDang.transform.position;
        Quaternion q = BossData.Instance.ZheDang.transform.rotation;

        // The world pose taken before reparenting is reapplied as local values, so the object sits
        // at camera-relative offsets equal to its former world coordinates.
        BossData.Instance.ZheDang.transform.parent = Camera.main.transform;
        BossData.Instance.ZheDang.transform.localPosition = pos;
        BossData.Instance.ZheDang.transform.localRotation = q;
        BossData.Instance.ZheDang.particleSystem.Play(true);

        WaitForNextFunc(4, InitBoss);
    }

    void InitBoss()
    {
        BossBase.Instance.FromOutSide();

        WaitForNextFunc(1, Des);
    }

    void Des()
    {
        Destroy(gameObject);
    }

    void AtPathPoint()
    {
        // pathIdx starts at 1 because the start is path[0]; it reaches 4 after three legs.
        if (pathIdx == path.Length)
        {
            ZheDang();
            return;
        }
        forwardVelocity = new Vector2(path[pathIdx].x - transform.position.x, path[pathIdx].z - transform.position.z);
        // This speed covers the leg's straight distance in givenTime seconds.
        forwardSpeed = forwardVelocity.magnitude / givenTime;
        forwardVelocity.Normalize();

        // WaitToGo resets this to 0, so the first leg bows to one side and each later leg to the
        // other.
        dirToPath ^= 1;
        if (dirToPath == 0)
        {
            sideDir.x = forwardVelocity.y;
            sideDir.y = -forwardVelocity.x;
        }
        else
        {
            sideDir.x = -forwardVelocity.y;
            sideDir.y = forwardVelocity.x;
        }
        forwardVelocity *= forwardSpeed;

        sideSpeed = givenSpeed;

        legTime = 0;
        pathIdx++;
    }

	// Update is called once per frame
	void Update () {
        if (GameTimer.Instance.Pause)
            return;
        transform.Rotate(Vector3.up * 180 * Time.deltaTime);
        CprToWaitTime();
        if (isMoving)
        {
            if (isAppear)
            {
                appearTimePassed += Time.deltaTime;
                // Over the 5 s fade, alpha rises by about 1 from its starting value, and the fade
                // continues across leg changes.
                fadeColor.a += Time.deltaTime * appearSpeed;
                renderObj.renderer.material.SetColor("_Color", fadeColor);
                if (appearTimePassed > appearTime)
                {
                    isAppear = false;
                }
            }
            transform.Translate(forwardVelocity.x * Time.deltaTime, 0, forwardVelocity.y * Time.deltaTime, Space.World);
            transform.Translate(sideDir.x * sideSpeed * Time.deltaTime, 0, sideDir.y * sideSpeed * Time.deltaTime, Space.World);
            sideSpeed += acc * Time.deltaTime;
            legTime += Time.deltaTime;
            if (legTime > givenTime)
            {
                AtPathPoint();
            }
        }
	}
}
