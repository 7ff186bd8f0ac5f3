/*
 * Shows a weapon model that the player turns by dragging across the middle of the screen and that
 * spins slowly on its own when no finger is down. Two holder transforms take turns: ExchangeWeapon
 * slides the current holder out, flips CurrentIdx and slides the other in with a new model, and
 * OnModelTweenFinished frees the old model and tells the main view. Show resets to holder 0 and
 * rebuilds the model; RefreshWeapon re-tints the current model in place. God laser models are
 * drawn normally when unlocked and black otherwise.
 */
using UnityEngine;

public class ViewWeaponDisplay : ViewBase
{
    /// <summary>
    /// The two holders; at least two are needed, since CurrentIdx alternates between 0 and 1.
    /// </summary>
    public Transform[] CachedTransfrom;
    protected Spin[] CachedSpin;

    protected int CurrentIdx;

    protected Material _black;

    /// <summary>
    /// WeaponModel is the shown model; WeaponModelAvatar is the incoming one during a slide,
    /// promoted when it ends.
    /// </summary>
    protected ResourcePaire WeaponModel;
    protected ResourcePaire WeaponModelAvatar;

    public override ViewType TypeDefine
    {
        get
        {
            return ViewType.WeaponDisplay;
        }
    }

    public Transform RotateTrans
    {
        get
        {
            return CachedTransfrom[CurrentIdx];
        }
    }

    /// <summary>
    /// Adds a Spin to both holders on first use, turning -0.03 rotations per second about y (about
    /// 10.8 degrees each second), and returns the one for the current holder.
    /// </summary>
    protected Spin AutoSpin
    {
        get
        {
            if(CachedSpin == null)
            {
                CachedSpin = new Spin[2];

                CachedSpin[0] = CachedTransfrom[0].gameObject.AddComponent<Spin>();
                CachedSpin[0].rotationsPerSecond = new Vector3(0.0f, -0.03f, 0.0f);

                CachedSpin[1] = CachedTransfrom[1].gameObject.AddComponent<Spin>();
                CachedSpin[1].rotationsPerSecond = new Vector3(0.0f, -0.03f, 0.0f);
            }

            return CachedSpin[CurrentIdx];
        }
    }

    public Material Black
    {
        get
        {
            // The engine's bool test also treats a destroyed material as missing, so it is rebuilt
            // then.
            if(!_black)
            {
                _black = new Material(Shader.Find("Diffuse"));
                _black.color = Color.black;
            }


            return _black;
        }
    }

    private void Update()
    {
        ProcessTouch();
    }

    protected void ProcessTouch()
    {
        if (Input.touchCount > 0)
        {            
            Touch touch = Input.GetTouch(0);

            if (IsInTouchRange(touch.position))
            {                
                if (touch.deltaPosition.SqrMagnitude() > 0f && touch.phase == TouchPhase.Moved)
                {
					// Scales the touch delta to this frame: a 16 ms frame with a 32 ms touch gives
					// 0.5, halving a 20 pixel move to 10. A zero touch time yields NaN or
					// infinity, so the move is then taken whole.
					float frameFeedRate = Time.deltaTime / touch.deltaTime;
					if(float.IsNaN(frameFeedRate) || float.IsInfinity(frameFeedRate))
					{
						frameFeedRate = 1f;
					}

					float deltaPixels = touch.deltaPosition.x * frameFeedRate;
                    // Pixels become centimetres times Sensitivity, used as degrees, and the sign
                    // is flipped so dragging right lowers the y angle.
                    float deltaUnits = OperationController.Convert(deltaPixels, OperationController.DistanceUnit.Pixels, OperationController.DistanceUnit.Centimeters) * Sensitivity;

                    float lerp = -deltaUnits;

                    Vector3 currentRotate = RotateTrans.eulerAngles;
                    // Both Lerp ends are the same value, so this just comes to NormalizeAngle(y +
                    // lerp).
                    currentRotate.y = Mathf.Lerp(OperationController.NormalizeAngle(currentRotate.y + lerp), OperationController.NormalizeAngle(currentRotate.y + lerp), Time.deltaTime * 40.0f);

                    // Only the target is set here; the turn itself eases toward it below.
                    ideaAngle = currentRotate.y;
                }
            }

            // Each frame eases the holder a fraction deltaTime times SmoothSpeed of the way to
            // ideaAngle, the short way round; with no finger down this step is skipped and the
            // spin takes over.
            if (Mathf.Abs(RotateTrans.eulerAngles.y - ideaAngle) > 0.001f )
            {                
                RotateTrans.eulerAngles = new Vector3(0, Mathf.LerpAngle(RotateTrans.eulerAngles.y, ideaAngle, Time.deltaTime * SmoothSpeed), 0);
            }
        }
        else
        {
            AutoSpin.enabled = true;
        }
    }

    public float ideaAngle;
    public float Sensitivity = 360.0f;
    public float SmoothSpeed = 10.0f;

    /// <summary>
    /// Accepts the middle band only: on a 1000 by 800 screen, x from 100 to 900 and y from 240 to
    /// 640.
    /// </summary>
    public bool IsInTouchRange(Vector2 touchPos)
    {
        // 触摸点应该在画布的中间区域
        if (touchPos.x < Screen.width * 0.1f || touchPos.x > Screen.width * 0.9f)
            return false;

        if (touchPos.y < Screen.height * 0.3f || touchPos.y > Screen.height * 0.8f)
            return false;

        return true;
    }


    public void Show(WeaponArchiveData weapon)
    {
        ShowView();

        CurrentIdx = 0;

        // A slide still running when the view opens again is stopped, so it does not move the new
        // model away or free it when it ends.
        foreach (Transform holder in CachedTransfrom)
        {
            TweenPosition slide = holder.GetComponent<TweenPosition>();
            if (slide != null)
            {
                slide.enabled = false;
            }
        }

        // Resetting ideaAngle with the rotation keeps the easing step from swinging the holder
        // back to its old angle.
        RotateTrans.localRotation = Quaternion.identity;
        RotateTrans.localPosition = Vector3.zero;
        ideaAngle = 0.0f;

        // Both the shown and any incoming model are freed before the new one is built.
        if (WeaponModel != null)
        {
            ResourceRecycler.Instance.SafeDestroyUIModel(ref WeaponModel);
        }

        if(WeaponModelAvatar != null)
        {
            ResourceRecycler.Instance.SafeDestroyUIModel(ref WeaponModelAvatar);
        }

        WeaponModel = ResourceRecycler.Instance.CreateUIModel(weapon.PrototypeData.Model,
            Vector3.zero,
            Quaternion.identity,
            Vector3.one, true, RotateTrans);

        if (weapon.Type == AutoGenerator.WeaponType.GodLaser)
        {
            // The render is added only when it is missing, so repeated calls reuse one component.
            // The engine's == sees a missing component's placeholder as null, where ?? would not.
            GodWeaponRender render = WeaponModel.GameObj.GetComponent<GodWeaponRender>();
            if (render == null)
            {
                render = WeaponModel.GameObj.AddComponent<GodWeaponRender>();
            }

            if (weapon.Unlocked)
            {                
                render.SetOrigin();
            }
            else
            {
                render.SetBlack();
            }
        }
    }

    /// <summary>
    /// Expects Show to have run, since it re-tints WeaponModel without a null check.
    /// </summary>
    public void RefreshWeapon(WeaponArchiveData cachedData)
    {
        if (cachedData.Type == AutoGenerator.WeaponType.GodLaser)
        {
            GodWeaponRender render = WeaponModel.GameObj.GetComponent<GodWeaponRender>();
            if (render == null)
            {
                render = WeaponModel.GameObj.AddComponent<GodWeaponRender>();
            }

            if(cachedData.Unlocked)
            {
                render.SetOrigin();
            }
            else
            {
                render.SetBlack();
            }
        }
    }

    public void ExchangeWeapon(bool isRight, 
        string model, 
        WeaponArchiveData cachedData)
    {
        // The outgoing holder's spin is stopped, so it does not turn while sliding away.
        AutoSpin.enabled = false;

        // pos is begun on the outgoing holder before CurrentIdx flips; later RotateTrans calls
        // address the incoming holder.
        TweenPosition pos = UITweener.Begin<TweenPosition>(RotateTrans.gameObject, 0.5f);
        pos.method = UITweener.Method.EaseOut;
        pos.onFinished.Clear();

        CurrentIdx++;
        CurrentIdx %= 2;        

        RotateTrans.localRotation = Quaternion.identity;
        ideaAngle = 0.0f;

        WeaponModelAvatar = ResourceRecycler.Instance.CreateUIModel(model,
            Vector3.zero,
            Quaternion.identity,
            Vector3.one, true, RotateTrans);

        if(cachedData.Type == AutoGenerator.WeaponType.GodLaser)
        {
            GodWeaponRender render = WeaponModelAvatar.GameObj.GetComponent<GodWeaponRender>();
            if (render == null)
            {
                render = WeaponModelAvatar.GameObj.AddComponent<GodWeaponRender>();
            }

            if (cachedData.Unlocked)
            {                
                render.SetOrigin();
            }
            else
            {
                render.SetBlack();
            }
        }

        TweenPosition newPos = UITweener.Begin<TweenPosition>(RotateTrans.gameObject, 0.5f);
        newPos.method = UITweener.Method.EaseOut;
        newPos.onFinished.Clear();

        EventDelegate.Add(newPos.onFinished, OnModelTweenFinished);

        // isRight sends the old holder 600 units left and brings the new one in from 600 right;
        // otherwise the mirror. Setting value places the new holder at its start at once.
        if (isRight)
        {
            pos.from = Vector3.zero;
            pos.to = new Vector3(-600, 0);

            newPos.from = new Vector3(600, 0);
            newPos.to = Vector3.zero;

            newPos.value = new Vector3(600, 0);
        }
        else
        {            
            pos.from = Vector3.zero;
            pos.to = new Vector3(600, 0);

            newPos.from = new Vector3(-600, 0);
            newPos.to = Vector3.zero;

            newPos.value = new Vector3(-600, 0);
        }
    }

    /// <summary>
    /// Runs when the incoming slide ends: frees the old model, makes the incoming one current and
    /// lets the main view react.
    /// </summary>
    private void OnModelTweenFinished()
    {
        ResourceRecycler.Instance.SafeDestroyUIModel(ref WeaponModel);
        WeaponModel = WeaponModelAvatar;
        WeaponModelAvatar = null;


        ViewMain viewMain = UIMainMenuManager.Instance.GetView(ViewType.Main) as ViewMain;
        viewMain.WeaponExchangeFinish();
    }
}
