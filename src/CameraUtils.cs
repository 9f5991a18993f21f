/*
 * Static control of the main camera, built on DOTween. Awake sets the default orthographic size
 * from a target width plus padding; zoom calls set a shared zoomed flag and shrink the size, and
 * ResetToDefaultPosition uses that flag to either tween or snap back to the origin and the default
 * size. Movement and several tween completions set DOTween's global default ease, which also
 * affects tweens created elsewhere afterwards.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class CameraUtils : MonoBehaviour
{
    const float CAMERA_SPEED = 0.5f;
    public float padding = 100;
    static float _defaultZoom;
    static bool _isZoomed;
    static float CAMERA_ZOOM = 120f;
    static float targetWindowWidth = 1692;

    void Awake()
    {
        UpdateCameraPadding(padding);
    }

    public static void ZoomInOnPosition (Vector3 position)
    {
        _isZoomed = true;

        MoveToPosition (position, true, null, CAMERA_SPEED);

        // Subtracts from the size at call time, so a second zoom before a reset goes 120 further,
        // e.g. 504 to 384 to 264.
        DOTween.To(()=> Camera.main.orthographicSize, x=> Camera.main.orthographicSize = x, Camera.main.orthographicSize - CAMERA_ZOOM, 0.5f)
            .OnComplete(()=>
        {
            DOTween.defaultEaseType = Ease.InOutQuart;
        });
    }

    public static void ZoomIn(Vector3 position) 
    {
        _isZoomed = true;

        // The target is a third of the given point at a fixed camera depth, e.g. (300, 150)
        // becomes (100, 50, -10).
        MoveToPosition(new Vector3(position.x / 3, position.y / 3, -10), true, null, CAMERA_SPEED);

        DOTween.To(()=> Camera.main.orthographicSize, x=> Camera.main.orthographicSize = x, Camera.main.orthographicSize - CAMERA_ZOOM, 0.5f)
            .OnComplete(()=>
                {
                    DOTween.defaultEaseType = Ease.InOutQuart;
                });
    }

    /// <summary>
    /// onComplete is invoked unchecked on both paths, so it must not be null.
    /// </summary>
    public static void ResetToDefaultPosition(Action onComplete)
    {
        if(_isZoomed)
        {       
            MoveToPosition (new Vector3(0, 0, -10), true, null, CAMERA_SPEED);

            DOTween.To(()=> Camera.main.orthographicSize, x=> Camera.main.orthographicSize = x, _defaultZoom, 0.5f)
                .OnComplete(()=>
            {
                DOTween.defaultEaseType = Ease.InOutQuart;

                _isZoomed = false;

                onComplete();
            });
        }
        else
        {
            Camera.main.orthographicSize = _defaultZoom;
            Camera.main.transform.position = new Vector3(0, 0, -10);

            onComplete();
        }
    }

    public static void MoveToPosition(Vector3 position, bool transition = true, Action onCompleteCallback = null, float speed = CAMERA_SPEED)
    {
        if(transition)
        {
            DOTween.defaultEaseType = Ease.InOutQuart;

            // Already in place: the callback runs synchronously and no tween is made.
            if(Vector3.Distance(Camera.main.transform.position, position) == 0)
            {
                if(onCompleteCallback != null)
                {
                    onCompleteCallback();
                }
            }
            else
            {
                Camera.main.transform.DOMove(position, speed).OnComplete(()=> 
                {
                    if(onCompleteCallback != null) 
                    {
                        onCompleteCallback();
                    }
                });
            }
        }
        else
        {
            Camera.main.transform.position = position;

            if(onCompleteCallback != null)
            {
                onCompleteCallback();
            }
        }
    }

    public static void ShakeCamera(CameraShakeSettings settings)
    {
        Camera.main.DOShakePosition(settings.duration, settings.strength, settings.vibrato, settings.randomness);
    }

    public static void UpdateCameraPadding(float value)
    {
        var cameraWidth = targetWindowWidth + value;

        // The multiplication runs before the division by the integer width, so nothing truncates;
        // e.g. padding 100 on 1920x1080 gives 1792 * 1080 / 1920 * 0.5 = 504, which makes the
        // visible width 1792 units.
        Camera.main.orthographicSize = cameraWidth * Screen.height/Screen.width * 0.5f;
        _defaultZoom = Camera.main.orthographicSize;
    }
}
