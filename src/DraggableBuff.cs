/*
 * Lets a power-up icon be pressed, clicked or dragged, and hands the drag itself to the static
 * BuffDragHandler. A press enlarges the icon. A drag start registers this icon with
 * BuffDragHandler only if no other drag is running. Each move then moves the icon with the pointer
 * and reports the world position, and the release reports the drop point. A plain click shows the
 * localized tooltip instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class DraggableBuff : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler {
	/// <summary>
	/// These status types make a buff count as offensive; any other status counts only through
	/// damage.
	/// </summary>
	private List<StatusEffect> OFFENSIVE_STATUSES = new List<StatusEffect>() { StatusEffect.FROZEN, StatusEffect.POISONED };
	
	[SerializeField]
	private BuffStruct buffValues;
	[SerializeField]
	private string tooltipLabel;
	[SerializeField]
	private string unlockedAfterNodeId;

	private Button _button;

	private bool _dragging;

	public BuffStruct BuffValues
    {
        get
        {
            return buffValues;
        }
    }

    public string TooltipLabel
    {
        get
        {
            return tooltipLabel;
        }
    }

    void Awake()
    {
        _button = GetComponent<Button>();
        _button.onClick.AddListener(OnBuffClick);
    }

	public void OnPointerDown(PointerEventData eventData)
	{
		if ( _button.interactable && _button.enabled )
		{
			transform.DOScale(new Vector3(1.4f, 1.4f, 0f), 0.1f);
		}
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		// The shrink is skipped while any drag is running, so a dragged icon stays enlarged.
		if ( !BuffDragHandler.IsDragging && _button.interactable && _button.enabled )
		{
			transform.DOScale(new Vector3(1f, 1f, 0f), 0.1f);
		}
	}

	public bool isAvailable {
		get {
			return (unlockedAfterNodeId == string.Empty || GameModel.CompletedMapNodes.Contains( unlockedAfterNodeId ));
		}
	}

	public void OnBeginDrag(PointerEventData eventData) 
	{
		if ( !BuffDragHandler.IsDragging && _button.interactable && _button.enabled )
		{
			_dragging = true;
			BuffDragHandler.StartDraggingBuff(this);
		}
	}

	public void OnDrag(PointerEventData eventData) 
	{
		// With Time.timeScale at zero, as when paused, the icon stays put even though the drag is
		// still running.
		if (_dragging && Time.timeScale > 0f) 
		{
			transform.position = Input.mousePosition;
			BuffDragHandler.Update ( Camera.main.ScreenToWorldPoint ( eventData.position ) );
		}
	}

	public void OnEndDrag(PointerEventData eventData) 
	{
		if (_dragging) 
		{
			_dragging = false;

			Vector2 pos = Camera.main.ScreenToWorldPoint ( eventData.position );
			BuffDragHandler.OnBuffRelease ( pos );
		}
	}

	public void SetEnabled ( bool value )
    {
        _button.interactable = value;
    }

	public bool IsOffensiveBuff()
	{
		bool offensive = false;

		foreach( StatusEffectValues sev in buffValues.statusEffect )
		{
			if ( OFFENSIVE_STATUSES.Contains(sev.type) )
			{
				offensive = true;
			}
		}

		// A buff with zero damage and no FROZEN or POISONED entry stays non-offensive.
		if ( buffValues.damageAmount > 0 )
		{
			offensive = true;
		}

		return offensive;
	}

	public void StopDragging()
	{
		_dragging = false;
	}

	void OnBuffClick()
	{
		if ( !_dragging )
		{
			// The description view is looked up from the parent upward, so the icon must sit
			// beneath a BattleUIView.
			transform.parent.GetComponentInParent<BattleUIView>()
	    		.ShowBuffDescription(LocalizationManager.GetText(tooltipLabel));
		}
	}
}
