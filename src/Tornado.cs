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
        OK = false;
        y = transform.position.y;
        // path[0] is the start point, so the first target is index 1.
        i = 1;

        givenSpeed = 20;
        givenTime = 3;
        // Chosen so the sideways push sums to zero over each leg. Speed 20 falls at 13.33 per
        // second, ending at -20 after 3 s. The tornado swings out up to 15 units at 1.5 s and is
        // back on the straight line on arrival.
        acc = -givenSpeed / givenTime * 2;

        WaitForNextFunc(1, WaitToGo);

        renderObj.SetActive(false);
	}

    float givenSpeed;
    float givenTime;

    int i;

    float y;

    float acc;
    int dirToPath;
    Vector2 v1;
    Vector2 v2;
    float tmpTime;
    float tmpTime2;
    float appearTime;
    float appearSpeed;
    Color tmpColor;

    float speed1;
    float speed2;
    bool OK;
    bool isAppear;

    void WaitToGo()
    {
        AudioManager.Instance.PlayClip("boss2_01", AudioManager.AudioType.sfx, true, 1.0f, false);
        renderObj.SetActive(true);
        transform.position = new Vector3(path[0].x, y, path[0].z);
        dirToPath = 0;
        // The toggle inside flips dirToPath to 1 before the first leg, so the first swing uses the
        // second side. Later legs alternate sides.
        AtPathPoint();
        OK = true;
        isAppear = true;

        tmpTime2 = 0;
        appearTime = 5;
        appearSpeed = 1 / appearTime;
        // The fade adds to this starting alpha. At 0.2 per second it rises by 1 over the 5 s.
        tmpColor = renderObj.renderer.material.GetColor("_Color");
    }

    void ZheDang()
    {
        // Stops movement while the effect and boss spawn run on timers.
        OK = false;

        Vector3 pos = BossData.Instance.ZheDang.transform.position;
        Quaternion q = BossData.Instance.ZheDang.transform.rotation;

        // Parented to the camera so the effect stays in view.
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
        // After the last point, the leg ends and the finale starts instead.
        if (i == path.Length)
        {
            ZheDang();
            return;
        }
        v1 = new Vector2(path[i].x - transform.position.x, path[i].z - transform.position.z);
        // Forward speed that covers the leg's straight distance in exactly givenTime.
        speed1 = v1.magnitude / givenTime;
        v1.Normalize();

        dirToPath ^= 1;
        if (dirToPath == 0)
        {
            v2.x = v1.y;
            v2.y = -v1.x;
        }
        else
        {
            v2.x = -v1.y;
            v2.y = v1.x;
        }
        v1 *= speed1;

        speed2 = givenSpeed;

        tmpTime = 0;
        i++;
    }

	// Update is called once per frame
	void Update () {
        if (GameTimer.Instance.Pause)
            return;
        // Spins 180 degrees per second, also before it appears.
        transform.Rotate(Vector3.up * 180 * Time.deltaTime);
        CprToWaitTime();
        if (OK)
        {
            if (isAppear)
            {
                tmpTime2 += Time.deltaTime;
                tmpColor.a += Time.deltaTime * appearSpeed;
                renderObj.renderer.material.SetColor("_Color", tmpColor);
                if (tmpTime2 > appearTime)
                {
                    isAppear = false;
                }
            }
            transform.Translate(v1.x * Time.deltaTime, 0, v1.y * Time.deltaTime, Space.World);
            transform.Translate(v2.x * speed2 * Time.deltaTime, 0, v2.y * speed2 * Time.deltaTime, Space.World);
            speed2 += acc * Time.deltaTime;
            tmpTime += Time.deltaTime;
            if (tmpTime > givenTime)
            {
                AtPathPoint();
            }
        }
	}
}
