/*
 * Base of the windows the WindowManager opens. Show scales the window in and then calls
 * OnShowComplete; Hide scales it out, then calls OnHideComplete and raises OnHidden (the manager
 * subscribes right after calling Hide, so the end always comes on a later frame).
 */
using System;
using DG.Tweening;
using UnityEngine;

public class UIWindow : MonoBehaviour
{
    private const float TRANSITION_TIME = 0.2f;

    public event Action OnHidden;

    public string WindowName { get; protected set; }

    protected WindowManager WindowManager
    {
        get { return SystemModel.WindowManager; }
    }

    protected virtual void Awake()
    {
        WindowName = name;
    }

    protected virtual void Update()
    {
    }

    public virtual void Show()
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, TRANSITION_TIME).SetUpdate(true).OnComplete(OnShowComplete);
    }

    public virtual void OnShowComplete()
    {
        Debug.Log("window shown: " + WindowName);
    }

    public void Hide()
    {
        transform.DOScale(Vector3.zero, TRANSITION_TIME).SetUpdate(true).OnComplete(() =>
        {
            OnHideComplete();
            if (OnHidden != null)
            {
                OnHidden();
            }
        });
    }

    public virtual void OnHideComplete()
    {
        Debug.Log("window hidden: " + WindowName);
    }
}
