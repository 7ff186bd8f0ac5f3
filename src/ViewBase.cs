/*
 * Base for the UI views. Start registers the view with UIManagerBase and calls OnInit, which hides
 * it, unless initOnCreate already ran; OnStart comes after that. Subclasses show themselves
 * through ShowView. CloseView does nothing while AnimationFinished is false; otherwise it
 * deactivates the object and then calls OnClose.
 */
using UnityEngine;

/// <summary>
/// 所有子UI的基类
/// </summary>
public abstract class ViewBase : MonoBehaviour
{
     /// <summary>
     /// Set by initOnCreate. Start checks it so that a view set up early by a direct initOnCreate
     /// call is not registered and hidden a second time.
     /// </summary>
     protected bool isInitOnCreate = false;

     abstract public ViewType TypeDefine { get; }

     /// <summary>
     /// 动画是否播放完毕
     /// </summary>
     protected bool AnimationFinished = true;

     /// <summary>
     /// 判断动画是否播放完毕
     /// </summary>
     public bool IsAnimationFinished()
     {
          return AnimationFinished;
     }

     /// <summary>
     /// 初始化UI
     /// </summary>
     protected virtual void OnInit()
     {
          // 设为不可见
          gameObject.SetActive(false);
     }

     protected virtual void ShowView()
     {
          gameObject.SetActive(true);
     }

     public virtual void CloseView()
     {
          // Subclasses that clear AnimationFinished must set it back to true, or this view can
          // never close.
          if (!AnimationFinished)
          {
               return;
          }
          gameObject.SetActive(false);
          OnClose();
     }

     /// <summary>
     /// 销毁UI
     /// </summary>
     protected virtual void OnClose()
     {
     }

     protected void Start()
     {
          if (!isInitOnCreate)
          {
               initOnCreate();
          }
          OnStart();
     }

     protected virtual void OnStart()
     { }


     /// <summary>
     /// UI是否显示中
     /// </summary>
     /// <returns>是否正在显示中</returns>
     public virtual bool IsVisible()
     {
          return gameObject.activeSelf;
     }

     /// <summary>
     /// 初始化
     /// </summary>
     public void initOnCreate()
     {
          isInitOnCreate = true;
          // Registration comes before OnInit, and OnInit deactivates the object. Overrides that
          // search children therefore run while the view is already inactive.
          UIManagerBase.RegistView(this);
          OnInit();
     }
}
