/*
 * Snaps a ScrollRect to evenly spaced child positions in normalized space. Child i of n sits at
 * i/(n-1). Starting a drag suspends snapping. Ending a drag rounds the current position to the
 * nearest index and sets that as the target. OnCenter sets the target straight from an index.
 * Update then eases normalizedPosition toward the target each frame until it is close enough, and
 * then sets it exactly.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// ScrollRectの各Childをタップした場合、中央にスナップさせるComponent
/// </summary>
[RequireComponent( typeof( ScrollRect ) )]
public class ScrollSnapSelector : MonoBehaviour, IBeginDragHandler, IEndDragHandler {
	/// <summary>
	/// This is a squared distance, so it equals a gap of 0.0005 in normalized units.
	/// </summary>
	private const float SLEEP_MOVE_THRESHOLD = 0.00000025f;

	#region プロパティ
	public int CurrentIndex { get; private set; }
	public int ChildCount { get { return _scrollRect.content.childCount; } }
	/// <summary>
	/// The fraction of the remaining gap closed each frame is strength times deltaTime. At 10 and
	/// 60 fps that is about 0.17 per frame. Lerp clamps the fraction, so values of 1 or more jump
	/// straight to the target.
	/// </summary>
	public float _strength = 10;

	/// <summary>
	/// For example, 5 children give steps of 0.25. With 1 child this divides by zero, which is why
	/// GetSnapPosition checks ChildCount &gt; 1.
	/// </summary>
	float PerPage { get { return 1f / ( ChildCount - 1 ); } }
	#endregion

	#region 自分用クラス
	private ScrollRect _scrollRect;
	private Vector2 _targetPosition;
	private bool _isLerp = false;
	private bool _isDragging;
	#endregion

	private Vector2 NormalizedPosition
	{
        get
        {
            return _scrollRect.normalizedPosition;
        }
        set
        {
            _scrollRect.normalizedPosition = value;
        }
	}

	void Start() {
		// ChildCount and the snap logic read _scrollRect, so they need Start to have run first.
		this._scrollRect = GetComponent<ScrollRect>();
	}

	void Update() {
		// Easing is held back during a drag so it does not fight the user's finger.
		if( !_isDragging && _isLerp ) {
			this.NormalizedPosition = Vector2.Lerp( this.NormalizedPosition, this._targetPosition, this._strength * Time.deltaTime );

			if( ( this.NormalizedPosition - this._targetPosition ).sqrMagnitude < SLEEP_MOVE_THRESHOLD ) {
				this.NormalizedPosition = this._targetPosition;
				this._isLerp = false;
			}
		}
	}

	// Indexを更新
	void UpdateIndex() {
		int index = -1;

		// With zero children, CurrentIndex is left at its previous value.
		if( 0 < ChildCount ) {
			float currentPos = 0;

			// Horizontal
			if( _scrollRect.horizontal ) {
				currentPos = NormalizedPosition.x;
			}
			// Vertical
			else if( _scrollRect.vertical ) {
				// When neither axis scrolls, currentPos stays 0 and the index becomes 0.
				currentPos = NormalizedPosition.y;
			}

			// For example, 5 children at x = 0.6 give 0.6 / 0.25 = 2.4, which rounds to 2. The
			// clamp catches overscroll past 0 or 1.
			index = Mathf.RoundToInt( currentPos / PerPage );
			index = Mathf.Clamp( index, 0, ChildCount - 1 );

			CurrentIndex = index;
		}
	}

	// 指定したオブジェクトがScreenを画面の左一杯にいるPosition
	Vector2 GetSnapPosition( int index ) {
		// Only the scrolling axis is moved; the other axis keeps its current normalized value. A
		// single child has no spacing, so it keeps its current value too.
		float normalizedPositionX = _scrollRect.horizontal && ChildCount > 1 ? index * PerPage : _scrollRect.normalizedPosition.x;
		float normalizedPositionY = _scrollRect.vertical && ChildCount > 1 ? index * PerPage : _scrollRect.normalizedPosition.y;

		return new Vector2( normalizedPositionX, normalizedPositionY );
	}

	// ボタンクリック用
	public void OnCenter( int index ) {
		index = Mathf.Clamp( index, 0, ChildCount - 1 );
		CurrentIndex = index;
		// The index is clamped first so the target stays inside the range of children.
		this._targetPosition = GetSnapPosition( index );
		_isLerp = true;
	}
	
	// 以下UGUIのインターフェース IBeginDragHandler、IEndDragHandler
	public void OnBeginDrag( PointerEventData eventData )
	{
		_isDragging = true;
	}
	
	public void OnEndDrag( PointerEventData eventData )
	{
		UpdateIndex();
		// UpdateIndex must run before this line so that the snap targets the index nearest the
		// point where the drag was released.
		this._targetPosition = GetSnapPosition( CurrentIndex );
		_isDragging = false;
		_isLerp = true;
	}
}
