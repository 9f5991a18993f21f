/*
 * Creates a full-screen Image on the scene's Canvas and fades its alpha each frame toward a
 * target, calling back once the target is reached. Create builds the object and starts a fade in.
 * FadeOut reuses the speed set by that fade in, so FadeIn must run first. Update changes alpha by
 * a fixed step per frame, not per second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A screen fader.
/// </summary>
public class ScreenFader : MonoBehaviour
{
    /// <summary>
    /// Indicates if the fader is animating.
    /// </summary>
    private bool _animating;

    /// <summary>
    /// Holds the screen fader image.
    /// </summary>
    private Image _image;
    private Color _color;

    /// <summary>
    /// Set only by FadeIn; FadeOut uses its negative as the step.
    /// </summary>
    private float _transitionSpeed;
    private float _alphaIncrement;
    private float _alphaTarget;
    private float _alphaMax;

	private System.Action _onTransitionComplete;

    /// <summary>
    /// Creates a new screen fader. It is parented to the main canvas and will persist.
    /// </summary>
    /// <param name="onFadeInComplete">Delegate called when the fade in is complete.</param>
    public static void Create(System.Action<ScreenFader> onFadeInComplete, bool skipFadeIn = false, float speed = 0.04f, Color fadeColor = default(Color), float targetAlpha = 1f)
	{
        var gameObject = new GameObject("ScreenFader");
        gameObject.AddComponent<CanvasRenderer>();
        Image img = gameObject.AddComponent<Image>();
        // With skipFadeIn the fader starts fully opaque, so a fade in to a target of 1 ends on the
        // first frame. The default Color is (0,0,0,0), which gives a black fader.
        fadeColor.a = skipFadeIn ? 1 : 0;
        img.color = fadeColor;

        // Requires an object named "Canvas" in the scene.
        GameObject canvas = GameObject.Find( "Canvas" );
        gameObject.transform.SetParent(canvas.transform, false);
		// As the last sibling, the fader draws over the canvas's other children.
		gameObject.transform.SetAsLastSibling();
		// Anchoring to (0,0) and (1,1) stretches the image over the whole canvas.
		gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
		gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 1f);

        DontDestroyOnLoad(gameObject);
        ScreenFader screenFader = gameObject.AddComponent<ScreenFader>();
        // AddComponent runs Awake straight away, so _image is already set when FadeIn runs.
        screenFader.FadeIn(onFadeInComplete, speed, fadeColor, targetAlpha);
    }

	private void Awake()
	{
		_image = GetComponent<Image>();
	}

    public void FadeIn(System.Action<ScreenFader> onFadeInComplete, float speed, Color color, float targetAlpha)
    {
        _color = color; 

        _animating = true;
        _transitionSpeed = speed;
        _alphaIncrement = _transitionSpeed;
        _alphaMax = targetAlpha;
        _alphaTarget = targetAlpha;
        // The wrapper passes this fader to the caller so it can later call FadeOut on it; a null
        // callback is allowed.
        _onTransitionComplete = () => { if( onFadeInComplete != null ) { onFadeInComplete( this ); } };
    }

    public void FadeOut(System.Action<ScreenFader> onFadeOutComplete)
    {
        _animating = true;
		_alphaIncrement = -_transitionSpeed;
		_alphaTarget = 0f;
		_onTransitionComplete = () => { if( onFadeOutComplete != null ) { onFadeOutComplete( this ); } };
    }

	private void Update()
	{
		if (_animating)
		{
            // Alpha moves one step per frame and is clamped to the range 0 to _alphaMax. At the
            // default step of 0.04, going from 0 to 1 takes 25 frames.
            _color.a = Mathf.Clamp(_color.a + _alphaIncrement, 0, _alphaMax);
            _image.color = _color;

			// The exact comparison works because Clamp returns the bound itself once a step
			// overshoots it.
			if (_image.color.a == _alphaTarget)
			{
				_animating = false;
				_onTransitionComplete();
			}
		}
	}
}
