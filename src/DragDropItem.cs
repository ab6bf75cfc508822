using UnityEngine;

/// <summary>
/// This script makes it possible to create a drag & drop contained UI item.
/// </summary>
public class DragDropItem : MonoBehaviour
{
	protected Transform mTrans;
	protected Transform mParent;
	protected Collider mCollider;
	protected UIRoot mRoot;
	protected UIGrid mGrid;
	protected UITable mTable;
	protected float mPressTime;
    protected UIDragScrollView mDragScrollView;
    /// <summary>
    /// int.MinValue means no touch owns the drag; only the owning touch may move or release it.
    /// </summary>
    protected int mTouchID = int.MinValue;
	
	/// <summary>
	/// Setup -yupp-
	/// </summary>
	protected virtual void Start ()
    {
		mTrans = transform;
		mCollider = collider;
		mDragScrollView = GetComponent<UIDragScrollView>();
	}

	private void OnPress (bool isPressed)
    {
		if (isPressed) mPressTime = RealTime.time;
	}
	
    /// <summary>
    /// Only returns early; it never calls OnDragDropStart, so mTouchID and mRoot stay unset and
    /// OnDrag ignores other touches.
    /// </summary>
    private void OnDragStart()
	{
        if (!enabled || mTouchID != int.MinValue) return;
    }
	
	private void OnDrag (Vector2 delta)
	{
		if (!enabled || mTouchID != UICamera.currentTouchID) return;
		// Screen delta is scaled by the root pixel adjustment so movement follows the pointer at
		// any UI scale.
		OnDragDropMove((Vector3)delta * mRoot.pixelSizeAdjustment);
	}
	
	private void OnDragEnd ()
	{
		if (!enabled || mTouchID != UICamera.currentTouchID) return;
		OnDragDropRelease(UICamera.hoveredObject);
	}
	
	/// <summary>
	/// Drag event started.
	/// </summary>
	protected virtual void OnDragDropStart ()
	{
		// Cancel scrolling
		if (mDragScrollView != null)
			mDragScrollView.enabled = false;
		
		// Disable the collider so that it doesn't intercept events
		if (mCollider != null)
			mCollider.enabled = false;

		// Remember the touch
		mTouchID = UICamera.currentTouchID;

		// Remember some values
		mParent = mTrans.parent;
		// Parents are looked up before re-parenting, while the item still sits under its grid or
		// table.
		mRoot = NGUITools.FindInParents<UIRoot>(mParent);
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);
		
		// Re-parent this widget such that it doesn't get scissor-clipped and appears on top of everything else
		if (UIDragDropRoot.root != null)
			mTrans.parent = UIDragDropRoot.root;
		
		// Don't let this object be dragged beyond a parent's panel bounds just yet
		Vector3 pos = mTrans.localPosition;
		// Flattening z keeps the dragged widget in the same depth plane as the drag root.
		pos.z = 0f;
		mTrans.localPosition = pos;
		NGUITools.MarkParentAsChanged(gameObject);

		// Update the table and grid positions
		if (mTable != null) mTable.repositionNow = true;
		// The grid closes the gap left by the removed item.
		if (mGrid != null) mGrid.repositionNow = true;
	}
	
	/// <summary>
	/// Drag event moved.
	/// </summary>
	protected virtual void OnDragDropMove (Vector3 delta)
	{
		mTrans.localPosition += delta;
	}
	
	/// <summary>
	/// Drag event released.
	/// </summary>
	protected virtual void OnDragDropRelease (GameObject surface)
	{
		// Releasing always destroys the dragged copy, whatever the surface.
		NGUITools.Destroy(gameObject);
	}

	public void MatchFound(bool status)
    {
		// Full opacity marks a match and half opacity marks no match.
		float alpha = status == true ? 1 : 0.5f;
		GetComponent<UISprite>().alpha = alpha;
	}
}
