/*
 * Draws a floating health and mana bar that tracks a fighter and appears only briefly after a
 * change. Init reads the fighter's stats, places the bar and hides it. AnimateBarHealth and
 * AnimateMana show the bar, run a DOTween sequence and hide it when the sequence ends. Only one
 * sequence is kept in _activeSequence, and Show and Hide complete it first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WarriorStatusBar : MonoBehaviour
{
	private const float BAR_ANIMATION_SPEED = 0.2f;
	private const int TOTAL_MANA_SLOTS = 1;
	
	[SerializeField]
	private Image transitionBar;
	[SerializeField]
	private Image bar;
	[SerializeField]
	private Image barBG;
	[SerializeField]
	private Text levelText;
	[SerializeField]
	private Vector2 followOffset;
	[SerializeField]
	private Image[] manaSpots;
	[SerializeField]
	private Sprite fullManaSprite;
	[SerializeField]
	private Sprite emptyManaSprite;
	[SerializeField]
	private HorizontalLayoutGroup manaGroupContainer;
	private Transform _target;
	private RectTransform _rectTransform;
	private WarriorView _warriorView;

	private float _currentHealth;
	private int _currentMana;

	private Sequence _activeSequence;

	public void Init ( bool isPlayer, WarriorView warriorView )
	{
		levelText.text = warriorView.Stats.Level.ToString();
		_warriorView = warriorView;
		_target = warriorView.transform;
		_rectTransform = GetComponent<RectTransform>();
		_currentMana = warriorView.Stats.Mana;

		if ( !isPlayer )
		{
			manaGroupContainer.gameObject.SetActive( false );
		}

		// Health is held as a 0 to 1 fraction and used directly as the bar's x scale; for example,
		// 30 of 120 gives 0.25.
		_currentHealth = (float)_warriorView.Stats.Health/_warriorView.Stats.MaxHealth;

		SetHealthBarPositions( _currentHealth, _currentHealth );
		SetManaPoints( _currentMana );
		UpdateBarPosition();
		Hide();
	}

	public void UpdateBarPosition()
	{
		Vector2 target = _target.transform.position;
		target += followOffset;

		// Setting both anchors to the viewport point pins the bar to the fighter plus followOffset
		// at any screen size.
		Vector2 position = Camera.main.WorldToViewportPoint(target);
		_rectTransform.anchorMin = position;
		_rectTransform.anchorMax = position;
	}

	public void AnimateBarHealth( int healthChange )
	{
		Show();

		// A positive healthChange is damage: with 120 max health and a current fraction of 0.5, a
		// change of 30 subtracts 0.25 and leaves 0.25.
		float health = (float)healthChange/_warriorView.Stats.MaxHealth;

		_currentHealth = Mathf.Clamp( _currentHealth - health, 0, 1);
		// The solid bar jumps to the new value, while transitionBar starts at the old value and
		// shrinks to it, leaving a trailing strip.
		SetHealthBarPositions(bar.transform.localScale.x, _currentHealth);

		_activeSequence = DOTween.Sequence();
		_activeSequence.Append( transitionBar.transform.DOScaleX(_currentHealth, BAR_ANIMATION_SPEED));
		_activeSequence.AppendInterval(0.5f);
		_activeSequence.AppendCallback(()=>
		{
			_activeSequence = null;
			Hide();
		});
		_activeSequence.Play();
	}

	public void AnimateMana()
	{
		if ( _warriorView.Stats.Mana == _currentMana )
		{
			return;
		}
		
		_currentMana = _warriorView.Stats.Mana;

		SetManaPoints( _currentMana );

		_activeSequence = DOTween.Sequence();
		_activeSequence.AppendInterval(1.0f);
		_activeSequence.AppendCallback(()=>
		{
			_activeSequence = null;
			Hide();
		});
		_activeSequence.Play();
	}

	public void Show ( WarriorView selectedTarget = null )
	{
		FinishExistingAnimation();
		gameObject.SetActive( true );
		AnimateMana();
	}

	public void Hide ()
	{
		FinishExistingAnimation();
		gameObject.SetActive( false );
	}

	void FinishExistingAnimation()
	{
		if (_activeSequence != null)
		{
			_activeSequence.Complete();
		}
	}

	void SetHealthBarPositions( float transitionPosition, float healthPosition)
	{
		transitionBar.transform.localScale = new Vector2 ( transitionPosition, 1);
		bar.transform.localScale = new Vector3 ( healthPosition, 1, 1);
	}

	void SetManaPoints( int mana )
	{
		for ( int i = 0; i < TOTAL_MANA_SLOTS; i++ )
		{
			manaSpots[i].sprite = ((i < mana) ? fullManaSprite : emptyManaSprite);
		}
	}
}
