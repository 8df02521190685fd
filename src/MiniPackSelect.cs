/*
 * Implements a pack button. A touch, or a MiniOnSelectPack broadcast with this packIndex, makes it
 * the selected pack; a touch also broadcasts MiniOnClickPack with the index. The static
 * _selectionButton is shared by all instances, so a new selection restores the previous button's
 * renderer and child scale.
 */
using FullInspector;
using System;
using UnityEngine;

public class MiniPackSelect : ButtonWidget
{
	[FullInspector.InspectorHeader("Параметры MiniPack Select")]
	[InspectorMargin(16)]
	[InspectorCategory("Action")]
	public Vector3 scaleSelectionBtn = new Vector3(1.2f, 1.2f, 1f);

	[InspectorCategory("Action")]
	public int packIndex;

	private static GameObject _selectionButton;

	private AppState _appState;

	protected override void DoAwake()
	{
		_appState = GlobalSingletonBehaviour<AppState>.Instance;
		Messenger.AddListener<int>("MiniOnSelectPack", OnSelectPack);
	}

	protected override bool DoBreakTouch()
	{
		// A hidden renderer marks the selected button, so the current selection can't be touched
		// again, and moving packs also block touches.
		return !GetComponent<Renderer>().enabled || _appState.IsShowUIView || MiniGalleryController.isMovingPack;
	}

	protected override void DoTouch()
	{
		if (_appState.IsShowUIView)
		{
			return;
		}
		DoSelectPack();
		if (Messenger.eventTable.ContainsKey("MiniOnClickPack"))
		{
			Messenger.Broadcast<int, int>("MiniOnClickPack", packIndex, 0);
		}
	}

	private void OnDestroy()
	{
		if (Messenger.eventTable.ContainsKey("MiniOnSelectPack"))
		{
			Messenger.RemoveListener<int>("MiniOnSelectPack", OnSelectPack);
		}
	}

	private void OnSelectPack(int index)
	{
		if (index == packIndex && !MiniGalleryController.isMovingPack)
		{
			DoSelectPack();
		}
	}

	private void DoSelectPack()
	{
		if (!GetComponent<Renderer>().enabled)
		{
			return;
		}
		if (_selectionButton)
		{
			// The previous selection is put back to normal: its child returns to unit scale and
			// its renderer shows again.
			_selectionButton.transform.GetChild(0).localScale = Vector3.one;
			_selectionButton.GetComponent<Renderer>().enabled = true;
		}
		_selectionButton = base.gameObject;
		GetComponent<Renderer>().enabled = false;
		Transform child = base.transform.GetChild(0);
		child.localScale = scaleSelectionBtn;
	}
}
